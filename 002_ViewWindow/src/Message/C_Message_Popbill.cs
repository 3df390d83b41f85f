/*
 * Wraps a Popbill message service client around one linked user's account info, so callers can
 * check balance and prices, list sender numbers, and send, cancel and look up SMS, LMS, MMS and
 * XMS messages. The constructor builds the client from the user's link ID and secret key. Most
 * members then forward to the client, either filling the corporate number and user ID from u_info
 * or taking them as arguments. The balance, unit-price and sender-list methods write results back
 * into u_info, and Proc_Point_To_Cnt reads those stored values, so those setters must run first
 * for it to return non-zero counts.
 */
namespace ChurchManager.Message
{
    //« LifeProjectModel_2013/Message/C_Message_Popbill »
    //( 문자메세지 발송 등을 제공하는 팝빌 API 연동을 하기위한 모듈 clss 모듈 )



    internal class Message_Popbill
    {
        /// <summary>
        /// Created once in the constructor, and every service call in the class goes through it.
        /// Its link ID and secret key stay those given at construction unless the field itself is
        /// replaced.
        /// </summary>
        internal Popbill.Message.MessageService popbill_message;
        /// <summary>
        /// Read only once, in the constructor, to set the client's IsTest. Changing this property
        /// later does not change the client's IsTest.
        /// </summary>
        internal bool is_test_api { get; set; }

        /// <summary>
        /// Shared account state. It supplies CorpNum, ID and the link credentials to calls, and it
        /// receives the balance, unit prices and sender numbers that the Set_ and list methods
        /// write back.
        /// </summary>
        internal Message_Popbill_LinkUser u_info { get; set; }

        public Message_Popbill(Message_Popbill_LinkUser uLinkInfo)
        {
            // A null argument throws on the next line's read of LinkID.
            u_info = uLinkInfo;
            is_test_api = false;

            popbill_message = new Popbill.Message.MessageService(u_info.LinkID, u_info.LinkSecretKey);
            // The client therefore always starts with IsTest false.
            popbill_message.IsTest = this.is_test_api;
        }

        /// <summary>
        /// Stores the remaining point balance in u_info.p_point. The service is asked only for a
        /// registered user; an unregistered user gets 0 with no service call, which also makes
        /// Proc_Point_To_Cnt return all zeros.
        /// </summary>
        public void Set_User_GetBalance()
        {
            if (!u_info.Is_Registed)
            {
                u_info.p_point = 0;
                return;
            }
            u_info.p_point = popbill_message.GetBalance(u_info.CorpNum);
        }

        /// <summary>
        /// Asks the service for the SMS, LMS and MMS unit prices of u_info.CorpNum and stores them.
        /// The XMS price p_xms is not set here. Unlike the balance setter, this runs without
        /// checking Is_Registed.
        /// </summary>
        public void Set_User_GetUnitCost()
        {
            u_info.p_sms = this.GetUnitCost(Popbill.Message.MessageType.SMS);
            u_info.p_lms = this.GetUnitCost(Popbill.Message.MessageType.LMS);
            u_info.p_mms = this.GetUnitCost(Popbill.Message.MessageType.MMS);
        }

        /// <summary>
        /// Turns the stored balance into how many messages of each type it can pay for, in slot
        /// order SMS, LMS, MMS, XMS. It makes no service call and only reads u_info. A slot stays 0
        /// when the price is 0 or less or the balance is below one message's price; otherwise it
        /// holds balance divided by price with the fraction dropped. For example, p_point 100 and
        /// p_sms 8 give 100 / 8 = 12.5, truncated to 12 in slot 0.
        /// </summary>
        public double[] Proc_Point_To_Cnt()
        {
            double[] retValue = null;
            // The four slots exist before any check, so an unregistered user gets a zero-filled
            // array rather than null.
            retValue = new double[4];
            retValue[0] = 0; //SMS
            retValue[1] = 0; //LMS
            retValue[2] = 0; //MMS
            retValue[3] = 0; //XMS

            if (!u_info.Is_Registed) return retValue;

            // The price > 0 test keeps a zero price from dividing into an infinite count.
            if (u_info.p_point >= u_info.p_sms && u_info.p_sms > 0)
            {
                double pCnt = u_info.p_point / u_info.p_sms;
                retValue[0] = System.Math.Truncate(pCnt);
            }

            if (u_info.p_point >= u_info.p_lms && u_info.p_lms > 0)
            {
                double pCnt = u_info.p_point / u_info.p_lms;
                retValue[1] = System.Math.Truncate(pCnt);
            }

            if (u_info.p_point >= u_info.p_mms && u_info.p_mms > 0)
            {
                double pCnt = u_info.p_point / u_info.p_mms;
                retValue[2] = System.Math.Truncate(pCnt);
            }

            // Nothing in this class assigns p_xms, so this slot stays 0 unless other code gives
            // p_xms a positive value.
            if (u_info.p_point >= u_info.p_xms && u_info.p_xms > 0)
            {
                double pCnt = u_info.p_point / u_info.p_xms;
                retValue[3] = System.Math.Truncate(pCnt);
            }
            return retValue;
        }

        /// <summary>
        /// Builds a number/represent/state table of the user's sender numbers and refreshes
        /// u_info.P_SendNums from it. An unregistered user gets the empty table, columns included,
        /// and an emptied P_SendNums, with no service call.
        /// </summary>
        public System.Data.DataTable GetSenderNumberList_DataTable()
        {
            System.Data.DataTable dt = new System.Data.DataTable();

            dt.Columns.Add(new System.Data.DataColumn("number", typeof(string)));
            dt.Columns.Add(new System.Data.DataColumn("represent", typeof(bool)));
            dt.Columns.Add(new System.Data.DataColumn("state", typeof(int)));

            if (!u_info.Is_Registed)
            {
                u_info.P_SendNums.Clear();
                return dt;
            }

            // Exceptions from the service are not caught here and reach the caller.
            System.Collections.Generic.List<Popbill.Message.SenderNumber> result =
                popbill_message.GetSenderNumberList(u_info.CorpNum, u_info.ID);

            System.Data.DataRow dr;
            foreach (Popbill.Message.SenderNumber senderNum in result)
            {
                dr = dt.NewRow();
                dr[0] = senderNum.number;
                // A missing represent flag is stored as DBNull, not as false.
                dr[1] = senderNum.representYN.HasValue ? (object)senderNum.representYN.Value : System.DBNull.Value;
                dr[2] = senderNum.state;
                // Representative numbers go to the top and the rest are appended in service order.
                // For example, service order A, B (representative), C gives rows B, A, C; with two
                // representatives, the later one ends up first.
                if (senderNum.representYN.HasValue && senderNum.representYN.Value)
                {
                    dt.Rows.InsertAt(dr, 0);
                }
                else
                {
                    dt.Rows.Add(dr);
                }
            }
            // DefaultView has no sort or filter set here, so it follows table order and a
            // representative number is added first. Numbers are added to whatever P_SendNums
            // already holds; only the unregistered branch above clears it.
            foreach(System.Data.DataRowView view in dt.DefaultView)
            {
                // Skips empty or whitespace numbers; a DBNull cell becomes an empty string and is
                // skipped too.
                if (view["number"].ToString() != null && !string.IsNullOrWhiteSpace(view["number"].ToString()))
                {
                    u_info.P_SendNums.Add(view["number"].ToString());
                }
            }
            return dt;
        }


        /// <summary>
        /// Returns the balance straight from the service, with no Is_Registed check and without
        /// storing it, unlike Set_User_GetBalance.
        /// </summary>
        private double get_User_GetBalance()
        {
            return this.popbill_message.GetBalance(u_info.CorpNum);
        }

        /// <summary>
        /// From here on, each pair of overloads forwards to the same client call. The shorter form
        /// fills the corporate number and user ID from u_info, and the longer one passes the
        /// caller's values unchanged. Results and exceptions come straight from the client.
        /// </summary>
        public string GetChargeURL()
        {
            return popbill_message.GetChargeURL(u_info.CorpNum, u_info.ID);
        }

        /// <summary>
        /// This form, like GetMessageResult, GetAutoDenyList and Search, fills only u_info.CorpNum,
        /// because the forwarded call has no user ID argument.
        /// </summary>
        public double GetPartnerBalance()
        {

            return popbill_message.GetPartnerBalance(u_info.CorpNum);
        }

        public double GetPartnerBalance(string CorpNum)
        {

            return popbill_message.GetPartnerBalance(CorpNum);
        }

        public string GetPartnerURL(string TOGO)
        {
            return popbill_message.GetPartnerURL(u_info.CorpNum, TOGO);
        }

        public string GetPartnerURL(string CorpNum, string TOGO)
        {
            return popbill_message.GetPartnerURL(CorpNum, TOGO);
        }

        public float GetUnitCost(Popbill.Message.MessageType msgType)
        {
            return popbill_message.GetUnitCost(u_info.CorpNum, msgType);
        }

        public float GetUnitCost(string CorpNum, Popbill.Message.MessageType msgType)
        {
            return popbill_message.GetUnitCost(CorpNum, msgType);
        }

        public Popbill.ChargeInfo GetChargeInfo(Popbill.Message.MessageType msgType)
        {
            return popbill_message.GetChargeInfo(u_info.CorpNum, msgType, u_info.ID);
        }

        public Popbill.ChargeInfo GetChargeInfo(string CorpNum, Popbill.Message.MessageType msgType, string UserID)
        {
            return popbill_message.GetChargeInfo(CorpNum, msgType, UserID);
        }

        /// <summary>
        /// The membership check, ID check and join calls do not read u_info at all and use only
        /// their arguments.
        /// </summary>
        public Popbill.Response CheckIsMember(string CorpNum, string LinkID)
        {
            return popbill_message.CheckIsMember(CorpNum, LinkID);
        }
        public Popbill.Response CheckID(string ID)
        {
            return popbill_message.CheckID(ID);
        }
        public Popbill.Response JoinMember(Popbill.JoinForm joinInfo)
        {
            return popbill_message.JoinMember(joinInfo);
        }

        public string GetAccessURL()
        {
            return popbill_message.GetAccessURL(u_info.CorpNum, u_info.ID);
        }

        public string GetAccessURL(string CorpNum, string UserID)
        {
            return popbill_message.GetAccessURL(CorpNum, UserID);
        }

        public Popbill.CorpInfo GetCorpInfo(string CorpNum, string UserID)
        {
            return popbill_message.GetCorpInfo(CorpNum, UserID);
        }

        public Popbill.Response UpdateCorpInfo(Popbill.CorpInfo corpInfo)
        {
            return popbill_message.UpdateCorpInfo(u_info.CorpNum, corpInfo, u_info.ID);
        }

        public Popbill.Response UpdateCorpInfo(string CorpNum, Popbill.CorpInfo corpInfo, string UserID)
        {
            return popbill_message.UpdateCorpInfo(CorpNum, corpInfo, UserID);
        }

        public Popbill.Response RegistContact(Popbill.Contact contactInfo)
        {
            return popbill_message.RegistContact(u_info.CorpNum, contactInfo, u_info.ID);
        }

        public Popbill.Response RegistContact(string CorpNum, Popbill.Contact contactInfo, string UserID)
        {
            return popbill_message.RegistContact(CorpNum, contactInfo, UserID);
        }

        public System.Collections.Generic.List<Popbill.Contact> ListContact(string CorpNum, string UserID)
        {
            return popbill_message.ListContact(CorpNum, UserID);
        }

        public Popbill.Response UpdateContact(Popbill.Contact contactInfo)
        {
            return popbill_message.UpdateContact(u_info.CorpNum, contactInfo, u_info.ID);
        }

        public Popbill.Response UpdateContact(string CorpNum, Popbill.Contact contactInfo, string UserID)
        {
            return popbill_message.UpdateContact(CorpNum, contactInfo, UserID);
        }


        /// <summary>
        /// 발신번호 목록 확인
        /// - Response 타입 List<SenderNumber>
        ///  + SenderNumber 정보구조 [number -> 발신번호 | representYN -> 대표번호 지정 여부 | state -> 승인상태(0:미승인 1:승인) | reason -> 미승인사유
        /// </summary>
        public System.Collections.Generic.List<Popbill.Message.SenderNumber> GetSenderNumberList()
        {
            // Returns the raw list with no registration check, no table and no P_SendNums update,
            // unlike GetSenderNumberList_DataTable.
            System.Collections.Generic.List<Popbill.Message.SenderNumber> result =
                popbill_message.GetSenderNumberList(u_info.CorpNum, u_info.ID);
            return result;
        }

        /// <summary>
        /// 단문 전송 - SMS전송
        /// - Response 타입 string, 성공시 접수번호 반환
        /// </summary>
        /// <param name="sendNum">발신번호</param>
        /// <param name="receiveNum">수신번호</param>
        /// <param name="receiveName">수신자명</param>
        /// <param name="content">[바이트] 문자내용</param>
        /// <param name="reserveDT">[null -> 즉시전송,  null이 아닐 경우 예약전송(현재시간 이후)]</param>
        /// <param name="requestNum">[전송요청시 할당한 전송요청번호]</param>
        /// <param name="adsYN">[광고문자 전송여부]</param>
        public string SendSMS(
            string sendNum, string receiveNum, string receiveName, string content
            , System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // The returned receipt number is the value that CancelReserve, GetMessageResult and
            // GetStates take later.
            return popbill_message.SendSMS(u_info.CorpNum, sendNum, receiveNum, receiveName, content
                , reserveDT, u_info.ID, requestNum, adsYN);
        }
        public string SendSMS(
            string CorpNum, string sendNum, string receiveNum, string receiveName, string content
            , System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendSMS(CorpNum, sendNum, receiveNum, receiveName, content
                , reserveDT, UserID, requestNum, adsYN);
        }

        /// <param name="messages">[대용량 문자 전송정보 (전송건당 최대 1000건)]</param>
        /// <param name="reserveDT">[null -> 즉시전송 | null 아니면 예약전송(현재시간 이후)]</param>
        /// <param name="requestNum">[전송요청시 할당한 전송요청번호]</param>
        /// <param name="adsYN">[광고문자 전송여부]</param>
        public string SendSMS(System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendSMS(u_info.CorpNum, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }
        public string SendSMS(string CorpNum, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendSMS(CorpNum, messages, reserveDT, UserID, requestNum, adsYN);
        }

        /// <summary>
        /// (대용량 동보 전송, 최대 1000건)
        /// - Response 타입 string,성공시 접수번호 반환
        /// </summary>
        /// <param name="sendNum">[발신번호]</param>
        /// <param name="content">[부가정보]</param>
        /// <param name="messages">[대용량 문자 전송정보 (전송건당 최대 1000건)]</param>
        /// <param name="reserveDT">[null -> 즉시전송 | null이 아닐 경우 예약전송(현재 시간 이후)]</param>
        /// <param name="requestNum">[전송요청시 할당한 전송요청번호]</param>
        /// <param name="adsYN">[광고문자 전송여부]</param>
        public string SendSMS(string sendNum, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // Passes one sender number and content next to the message list, along with
            // u_info.CorpNum and u_info.ID.
            return popbill_message.SendSMS(u_info.CorpNum, sendNum, content, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendSMS(string CorpNum, string sendNum, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendSMS(CorpNum, sendNum, content, messages, reserveDT, UserID, requestNum, adsYN);
        }


        /// <summary>
        /// 단문 전송 - LMS전송
        /// - Response 타입 string, 성공시 접수번호 반환
        /// </summary>
        public string SendLMS(string sendNum, string receiveNum, string receiveName, string subject
            , string content, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // The LMS overloads differ from the SMS ones only in also forwarding a subject.
            return popbill_message.SendLMS(u_info.CorpNum, sendNum, receiveNum, receiveName, subject, content, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendLMS(string CorpNum, string sendNum, string receiveNum, string receiveName, string subject
            , string content, System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendLMS(CorpNum, sendNum, receiveNum, receiveName, subject, content, reserveDT, UserID, requestNum, adsYN);
        }

        /// <summary>
        /// 다량 전송, 최대 1000건
        /// </summary>
        public string SendLMS(System.Collections.Generic.List<Popbill.Message.Message> messages, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendLMS(u_info.CorpNum, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendLMS(string CorpNum, System.Collections.Generic.List<Popbill.Message.Message> messages, System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendLMS(CorpNum, messages, reserveDT, UserID, requestNum, adsYN);
        }

        public string SendLMS(string CorpNum, string sendNum, string subject, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendLMS(CorpNum, sendNum, subject, content, messages, reserveDT, UserID, requestNum, adsYN);
        }

        public string SendLMS(string sendNum, string subject, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendLMS(u_info.CorpNum, sendNum, subject, content, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }

        /// <summary>
        /// 단문 전송 - MMS전송
        /// - Response 타입 string, 성공시 접수번호 반환
        /// </summary>
        public string SendMMS(string sender, string receiveNum, string receiveName, string subject
            , string content, string mmsfilepath, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // The MMS overloads also forward mmsfilepath to the client unchanged; this class
            // neither opens nor checks the file.
            return popbill_message.SendMMS(u_info.CorpNum, sender, receiveNum, receiveName, subject, content, mmsfilepath, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendMMS(string CorpNum, string sender, string receiveNum, string receiveName, string subject
            , string content, string mmsfilepath, System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendMMS(CorpNum, sender, receiveNum, receiveName, subject, content, mmsfilepath, reserveDT, UserID, requestNum, adsYN);
        }

        public string SendMMS(string sender, string subject, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , string mmsfilepath, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendMMS(u_info.CorpNum, sender, subject, content, messages, mmsfilepath, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendMMS(System.Collections.Generic.List<Popbill.Message.Message> messages
            , string mmsfilepath, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // Passes null for sender, subject and content, leaving those to whatever the messages
            // in the list carry.
            return popbill_message.SendMMS(u_info.CorpNum, null, null, null, messages, mmsfilepath, reserveDT, u_info.ID, requestNum, adsYN);
        }


        /// <summary>
        /// 단문 전송 - XMS전송
        /// - Response 타입 string, 성공시 접수번호 반환
        /// </summary>
        public string SendXMS(string sendNum, string receiveNum, string receiveName, string subject
            , string content, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            // The XMS overloads take the same arguments as the LMS ones and map to the client's
            // SendXMS.
            return popbill_message.SendXMS(u_info.CorpNum, sendNum, receiveNum, receiveName, subject, content, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendXMS(string CorpNum, string sendNum, string receiveNum, string receiveName, string subject
            , string content, System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendXMS(CorpNum, sendNum, receiveNum, receiveName, subject, content, reserveDT, UserID, requestNum, adsYN);
        }

        public string SendXMS(System.Collections.Generic.List<Popbill.Message.Message> messages, System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendXMS(u_info.CorpNum, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendXMS(string CorpNum, System.Collections.Generic.List<Popbill.Message.Message> messages, System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendXMS(CorpNum, messages, reserveDT, UserID, requestNum, adsYN);
        }

        public string SendXMS(string sendNum, string subject, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string requestNum, bool adsYN)
        {
            return popbill_message.SendXMS(u_info.CorpNum, sendNum, subject, content, messages, reserveDT, u_info.ID, requestNum, adsYN);
        }

        public string SendXMS(string CorpNum, string sendNum, string subject, string content, System.Collections.Generic.List<Popbill.Message.Message> messages
            , System.Nullable<System.DateTime> reserveDT, string UserID, string requestNum, bool adsYN)
        {
            return popbill_message.SendXMS(CorpNum, sendNum, subject, content, messages, reserveDT, UserID, requestNum, adsYN);
        }

        public Popbill.Response CancelReserve(string receiptNum)
        {
            // Cancels a reserved send by the receipt number a Send call returned. CancelReserveRN
            // below does the same by the requestNum the caller assigned when sending.
            return popbill_message.CancelReserve(u_info.CorpNum, receiptNum, u_info.ID);
        }

        public Popbill.Response CancelReserve(string CorpNum, string receiptNum, string UserID)
        {
            return popbill_message.CancelReserve(CorpNum, receiptNum, UserID);
        }

        public Popbill.Response CancelReserveRN(string requestNum)
        {
            return popbill_message.CancelReserveRN(u_info.CorpNum, requestNum, u_info.ID);
        }

        public Popbill.Response CancelReserveRN(string CorpNum, string receiptNum, string UserID)
        {
            return popbill_message.CancelReserveRN(CorpNum, receiptNum, UserID);
        }

        /// <summary>
        /// Looks up per-recipient results by receipt number; the RN variants below look them up by
        /// requestNum instead.
        /// </summary>
        public System.Collections.Generic.List<Popbill.Message.MessageResult> GetMessageResult(string receiptNum)
        {
            return popbill_message.GetMessageResult(u_info.CorpNum, receiptNum);
        }

        public System.Collections.Generic.List<Popbill.Message.MessageResult> GetMessageResult(string CorpNum, string receiptNum)
        {
            return popbill_message.GetMessageResult(CorpNum, receiptNum);
        }

        public System.Collections.Generic.List<Popbill.Message.MessageResult> GetMessageResultRN(string requestNum)
        {
            return popbill_message.GetMessageResultRN(u_info.CorpNum, requestNum);
        }

        public System.Collections.Generic.List<Popbill.Message.MessageResult> GetMessageResultRN(string CorpNum, string requestNum)
        {
            return popbill_message.GetMessageResultRN(CorpNum, requestNum);
        }

        public System.Collections.Generic.List<Popbill.Message.MessageState> GetStates(System.Collections.Generic.List<string> ReciptNumList)
        {
            // Queries the states of several receipt numbers in one call, with u_info.ID as the
            // user.
            return popbill_message.GetStates(u_info.CorpNum, ReciptNumList, u_info.ID);
        }

        public System.Collections.Generic.List<Popbill.Message.MessageState> GetStates(string CorpNum, System.Collections.Generic.List<string> ReciptNumList, string UserID)
        {
            return popbill_message.GetStates(CorpNum, ReciptNumList, UserID);
        }

        public Popbill.Message.MSGSearchResult Search(string SDate, string EDate, string[] State, string[] Item, System.Nullable<bool> ReserveYN, System.Nullable<bool> SenderYN, string Order, int Page, int PerPage, string QString)
        {
            // Every filter, paging value and query string is forwarded unchanged; dates stay
            // strings, and unset nullable flags go through as null.
            return popbill_message.Search(u_info.CorpNum, SDate, EDate, State, Item, ReserveYN, SenderYN, Order, Page, PerPage, QString);
        }

        public Popbill.Message.MSGSearchResult Search(string CorpNum, string SDate, string EDate, string[] State, string[] Item, System.Nullable<bool> ReserveYN, System.Nullable<bool> SenderYN, string Order, int Page, int PerPage, string QString)
        {
            return popbill_message.Search(CorpNum, SDate, EDate, State, Item, ReserveYN, SenderYN, Order, Page, PerPage, QString);
        }

        public string GetSentListURL()
        {
            // The URL getters return whatever the client returns for the given corporation and
            // user; nothing is cached here.
            return popbill_message.GetSentListURL(u_info.CorpNum, u_info.ID);
        }

        public string GetSentListURL(string CorpNum, string UserID)
        {
            return popbill_message.GetSentListURL(CorpNum, UserID);
        }

        public System.Collections.Generic.List<Popbill.Message.AutoDeny> GetAutoDenyList()
        {
            return popbill_message.GetAutoDenyList(u_info.CorpNum);
        }

        public System.Collections.Generic.List<Popbill.Message.AutoDeny> GetAutoDenyList(string CorpNum)
        {
            return popbill_message.GetAutoDenyList(CorpNum);
        }

        public string GetSenderNumberMgtURL()
        {
            return popbill_message.GetSenderNumberMgtURL(u_info.CorpNum, u_info.ID);
        }

        public string GetSenderNumberMgtURL(string CorpNum, string UserID)
        {
            return popbill_message.GetSenderNumberMgtURL(CorpNum, UserID);
        }

    }






}
