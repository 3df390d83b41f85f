/*
 * Each test drives Message_Service_Link the way the messaging screen does: m_init_data loads the
 * linked account, a Popbill send call returns a receipt number or throws, and
 * f_message_list_insert logs the send whatever the outcome, with an empty receipt when the call
 * threw. History then refreshes statuses and finds the logged row by its contents, so each test
 * needs message text that no other row shares. Tests that set MessageService members, balance,
 * unit costs or sender numbers clear them in finally, because that static state is shared by every
 * test in the collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ChurchManager.Message;
using Popbill.Message;
using Xunit;

namespace ChurchManager.Tests
{
    // 문자관리(_1410_Message_Frame): 연결계정으로 팝빌에 보내고 그 결과를 MESSAGE_SEND_RECEIPT 에 남기며, 전송내역을 보고 지운다
    [Collection(DbFixture.Name)]
    public class MessageSendTests
    {
        const string SendNum = "0212345678";

        /// <summary>
        /// Builds a one-recipient list; the two-recipient send concatenates two of these.
        /// </summary>
        static List<Popbill.Message.Message> To(string receiveNum, string receiveName)
        {
            return new List<Popbill.Message.Message> { new Popbill.Message.Message { receiveNum = receiveNum, receiveName = receiveName } };
        }

        // 화면의 mUser_History_Select (1년치)
        static DataRow History(string contents)
        {
            // The status refresh runs before the select so the row reads with its current status
            // text, such as 대기 for a reservation that has not gone out yet.
            App.dbCmdHelper.message_list_update_result();
            // SingleOrDefault returns null when no row has these contents and throws on two, which
            // is why HistoryRowIsDeletedOnce can assert absence after deleting.
            return App.dbCmdHelper.message_list_select(null, null, null, true, null, null, null, null)
                .Select("CONTENTS = '" + contents + "'").SingleOrDefault();
        }

        static Message_Service_Link Link()
        {
            Message_Service_Link link = new Message_Service_Link();
            link.m_init_data();
            return link;
        }

        [Fact]
        public void SmsWithoutALinkedAccountIsRefusedAndLoggedWithoutReceipt()
        {
            Message_Service_Link link = Link();
            // receipt starts empty and stays empty because the lambda's assignment never completes
            // when SendSMS throws; that empty string is what gets logged as RECEPTION_NO.
            string receipt = "";

            Exception e = Assert.ThrowsAny<Exception>(() => receipt = link.msg_popBill.SendSMS(SendNum, "주일 예배 안내", To("01012345678", "홍길동"), null, null, false));
            Assert.Equal("요청한 고유번호에 해당하는 사용자정보가 존재하지 않습니다.", e.Message);
            // Logged even though the send failed; reservation flag false with a null reserve date
            // reads back as SEND_FORM "0" and a DBNull RESERVE_DATE.
            App.dbCmdHelper.f_message_list_insert(receipt, "sms", false, null, SendNum, "", "주일 예배 안내", 1, null);

            DataRow dr = History("주일 예배 안내");
            Assert.Equal("", dr["RECEPTION_NO"]);
            Assert.Equal("sms", dr["SEND_TYPE"]);
            Assert.Equal("0", dr["SEND_FORM"]);
            Assert.Equal(1, dr["SEND_AMT"]);
            Assert.Equal(DBNull.Value, dr["RESERVE_DATE"]);
        }

        // 가입 사업자와 포인트는 테스트만 대역에 준다: 그때 접수번호가 내역에 남고 포인트가 준다
        [Fact]
        public void ReservedLmsOfAPaidAccountIsAcceptedAndLogged()
        {
            // Registering this business number and ID in MessageService is what makes sends under
            // them accepted.
            MessageService.Members["1234567890"] = "churchid";
            MessageService.Balance = 100;
            MessageService.UnitCosts[MessageType.LMS] = 30;
            MessageService.SenderNumbers.Add(new SenderNumber { number = SendNum });
            try
            {
                Message_Service_Link link = Link();
                // The account is set on the loaded link directly rather than stored through
                // auth_LinkUser_Certi_Update, so the stored link in the database is left as it
                // was.
                link.msg_LinkUser.CorpNum = "1234567890";
                link.msg_LinkUser.ID = "churchid";
                link.msg_LinkUser.Is_Registed = true;
                // One day ahead keeps the reservation in the future, so after the status refresh
                // it still reads 대기.
                DateTime reserve = DateTime.Now.AddDays(1);

                string receipt = link.msg_popBill.SendLMS(SendNum, "수련회", "여름 수련회 안내", To("01098765432", "김영희"), reserve, null, true);
                // Reserved flag true with the reserve time reads back as SEND_FORM "1".
                App.dbCmdHelper.f_message_list_insert(receipt, "lms", true, reserve, SendNum, "수련회", "여름 수련회 안내", 1, null);

                DataRow dr = History("여름 수련회 안내");
                Assert.Equal(receipt, dr["RECEPTION_NO"]);
                Assert.Equal("1", dr["SEND_FORM"]);
                Assert.Equal("대기", dr["STATUS_TEXT"]);
                // The balance is fetched again because the send itself does not update p_point:
                // 100 minus the LMS unit cost of 30 for one recipient leaves 70.
                link.msg_popBill.Set_User_GetBalance();
                Assert.Equal(70, link.msg_LinkUser.p_point);
            }
            finally
            {
                MessageService.Members.Clear();
                MessageService.Balance = 0;
                MessageService.UnitCosts.Clear();
                MessageService.SenderNumbers.Clear();
                MessageService.Sent.Clear();
            }
        }

        // 그림을 고르면 화면은 SendMMS 로 보내고 그 그림을 내역에 남긴다; 등록되지 않은 발신번호는 팝빌이 거절하고 접수번호 없이(실패) 남는다
        [Fact]
        public void MmsWithAnImageIsAcceptedAndAnUnregisteredSenderIsRefused()
        {
            MessageService.Members["1234567890"] = "churchid";
            MessageService.Balance = 200;
            MessageService.UnitCosts[MessageType.MMS] = 60;
            MessageService.SenderNumbers.Add(new SenderNumber { number = SendNum });
            try
            {
                Message_Service_Link link = Link();
                link.msg_LinkUser.CorpNum = "1234567890";
                link.msg_LinkUser.ID = "churchid";
                link.msg_LinkUser.Is_Registed = true;
                // The image is read from the Images folder under the output directory; the same
                // path goes to SendMMS and to the log, which stores the file's bytes in ATT_FILE1.
                string image = System.IO.Path.Combine(AppContext.BaseDirectory, "Images", "Certificate_Baptism.jpg");
                List<Popbill.Message.Message> two = To("01012345678", "홍길동").Concat(To("01098765432", "김영희")).ToList();

                string receipt = link.msg_popBill.SendMMS(SendNum, "사진", "성탄절 사진", two, image, null, null, false);
                App.dbCmdHelper.f_message_list_insert(receipt, "mms", false, null, SendNum, "사진", "성탄절 사진", two.Count, image);

                DataRow dr = History("성탄절 사진");
                Assert.Equal(receipt, dr["RECEPTION_NO"]);
                Assert.Equal("mms", dr["SEND_TYPE"]);
                Assert.Equal(2, dr["SEND_AMT"]);
                // The stored attachment type is img.jpg, not the source file's name.
                Assert.Equal("img.jpg", dr["ATT_FILE_TYPE1"]);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, ((byte[])dr["ATT_FILE1"]).Take(2));  // 그림은 JPEG 로 남는다
                link.msg_popBill.Set_User_GetBalance();
                // Two recipients at 60 each: 200 - 120 = 80.
                Assert.Equal(80, link.msg_LinkUser.p_point);

                receipt = "";
                // 0299999999 was never added to SenderNumbers, so Popbill refuses the send.
                Exception e = Assert.ThrowsAny<Exception>(() => receipt = link.msg_popBill.SendSMS("0299999999", "등록 안 된 번호", two, null, null, false));
                Assert.Equal("등록되지 않은 발신번호입니다.", e.Message);
                App.dbCmdHelper.f_message_list_insert(receipt, "sms", false, null, "0299999999", "", "등록 안 된 번호", two.Count, null);

                Assert.Equal("", History("등록 안 된 번호")["RECEPTION_NO"]);
                link.msg_popBill.Set_User_GetBalance();
                // Still 80: the refused send deducted nothing.
                Assert.Equal(80, link.msg_LinkUser.p_point);
            }
            finally
            {
                MessageService.Members.Clear();
                MessageService.Balance = 0;
                MessageService.UnitCosts.Clear();
                MessageService.SenderNumbers.Clear();
                MessageService.Sent.Clear();
            }
        }

        [Fact]
        public void HistoryRowIsDeletedOnce()
        {
            // Inserted directly with an empty receipt; no send is needed to produce a row that can
            // be deleted.
            App.dbCmdHelper.f_message_list_insert("", "sms", false, null, SendNum, "", "지울 내역", 1, null);
            string[] uuid = { History("지울 내역")["UUID"].ToString() };

            // The first delete reports true; the second reports false because the UUID no longer
            // matches any row.
            Assert.True(App.dbCmdHelper.message_list_delete(uuid));
            Assert.Null(History("지울 내역"));
            Assert.False(App.dbCmdHelper.message_list_delete(uuid));
        }
    }
}
