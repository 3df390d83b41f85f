using System;
using ChurchManager.Library;
using ChurchManager.Message;
using Popbill.Message;
using Xunit;

namespace ChurchManager.Tests
{
    // 문자설정(_1405) 계정연결: 팝빌에 회원인지 묻고 연결계정을 CODE_DEFINE 'LINKHUB2USER4AUTH' 에 두며, 포인트는 연결계정으로 읽는다
    [Collection(DbFixture.Name)]
    public class MessageLinkTests : IDisposable
    {
        /// <summary>
        /// The second test puts this pair in MessageService.Members. The first test leaves the
        /// member list empty, so the same pair is refused there.
        /// </summary>
        const string CorpNum = "2345678901", Id = "linkchurch";

        static Message_Service_Link Link()
        {
            Message_Service_Link link = new Message_Service_Link();
            link.m_init_data();
            return link;
        }

        // _1405.f_LinkHub_Account_Add 처럼 연결계정을 바꿔 저장한다 (해제는 교회 고유번호, 빈 아이디)
        static int Store(Message_Popbill_LinkUser user, bool is_connect)
        {
            App_Member_CropInfo cropInfo = new App_Member_CropInfo();
            App.dbCmdHelper.mCustomer_Info_Select(cropInfo, new App_Member_ManagerInfo());
            // Unlinking writes the church's own number from the customer info back and clears the
            // ID, so no test pair stays stored with Is_Registed false.
            user.CorpNum = is_connect ? CorpNum : cropInfo.c_number;
            user.ID = is_connect ? Id : "";
            user.Is_Registed = is_connect;
            return App.dbCmdHelper.auth_LinkUser_Certi_Update(user);
        }

        // 대역의 정적 상태를 기본(미가입, 포인트 0)으로 되돌리고 연결을 푼다
        public void Dispose()
        {
            // MessageService state is static and shared across the collection, so each test is put
            // back to no members, zero balance and no unit costs.
            MessageService.Members.Clear();
            MessageService.Balance = 0;
            MessageService.UnitCosts.Clear();
            Store(App.dbCmdHelper.auth_LinkUser_Certi_Select(), false);
        }

        [Fact]
        public void UnregisteredAccountHasNoPointsAndItsLinkIsRefused()
        {
            Message_Service_Link link = Link();
            Assert.Equal(0, link.msg_LinkUser.p_point);
            // With no balance and no unit costs, every slot of the four-count array is 0.
            Assert.Equal(new double[4], link.msg_popBill.Proc_Point_To_Cnt());

            // _1405.button_connect_Click 은 이 답을 "미가입된 회원입니다." 로 보이고 저장하지 않는다
            Exception e = Assert.ThrowsAny<Exception>(() => link.msg_popBill.GetCorpInfo(CorpNum, Id));
            Assert.Equal("요청한 고유번호에 해당하는 사용자정보가 존재하지 않습니다.", e.Message);
            Assert.False(App.dbCmdHelper.auth_LinkUser_Certi_Select().Is_Registed);  // 충전은 "문자설정 계정연결 이후 사용" (G25)
        }

        [Fact]
        public void LinkedAccountIsStoredAndLoadedWithPointCountsThenUnlinked()
        {
            MessageService.Members[CorpNum] = Id;
            MessageService.Balance = 1000;
            MessageService.UnitCosts[MessageType.SMS] = 9.9f;
            MessageService.UnitCosts[MessageType.LMS] = 30;
            MessageService.UnitCosts[MessageType.MMS] = 60;
            Message_Service_Link link = Link();
            Assert.NotNull(link.msg_popBill.GetCorpInfo(CorpNum, Id));

            // The update returns 1 when the linked account is written.
            Assert.Equal(1, Store(link.msg_LinkUser, true));
            Message_Popbill_LinkUser stored = App.dbCmdHelper.auth_LinkUser_Certi_Select();
            Assert.True(stored.Is_Registed);
            Assert.Equal(CorpNum, stored.CorpNum);
            Assert.Equal(Id, stored.ID);

            // 문자메뉴가 다시 만들 때: 연결계정을 읽고 팝빌에 잔여포인트와 단가를 묻는다 (화면 포인트는 p_point)
            link = Link();
            Assert.True(link.msg_LinkUser.Is_Registed);
            Assert.Equal(1000, link.msg_LinkUser.p_point);
            // Each count is the balance divided by a unit cost, truncated: 1000 / 9.9 = 101, 1000
            // / 30 = 33, 1000 / 60 = 16. The fourth slot has no cost set and stays 0.
            Assert.Equal(new double[] { 101, 33, 16, 0 }, link.msg_popBill.Proc_Point_To_Cnt());

            Assert.Equal(1, Store(link.msg_LinkUser, false));
            Assert.False(App.dbCmdHelper.auth_LinkUser_Certi_Select().Is_Registed);
        }
    }
}
