// 대역 (stand-in): 팝빌(Popbill) 문자/과금 서비스 .NET SDK 를 대신한다. 호출부(C_Message_Popbill.cs)가 쓰는 형식과 멤버만 둔다.
// 아무것도 보내지 않고(밖으로 나가는 통신 없음) 미가입/미결제로 답한다: 가입된 사업자가 없으므로 사업자에 관한 요청은
// "요청한 고유번호에 해당하는 사용자정보가 존재하지 않습니다." 로 거절된다 (호출부는 이를 "미가입된 회원" 으로 보인다).
// 가입 사업자, 잔여포인트, 단가, 발신번호는 테스트가 아래 정적 멤버를 직접 채울 때만 생긴다. 설정이나 시작은 이를 바꾸지 않는다.
// 그때 "발송" 은 (SenderNumbers 에 있는 발신번호만 받아) 포인트를 빼고 접수번호를 주며 Sent 에 남길 뿐이다.
namespace Popbill
{
    using System;

    public class PopbillException : Exception
    {
        public long code { get; private set; }
        public PopbillException(long code, string Message) : base(Message) { this.code = code; }
    }

    public class Response
    {
        public long code { get; set; }
        public string message { get; set; }
    }

    public class CorpInfo { public string corpName { get; set; } }
    public class Contact { public string id { get; set; } }
    public class JoinForm
    {
        public string CorpNum { get; set; } public string CorpName { get; set; } public string CEOName { get; set; }
        public string BizType { get; set; } public string BizClass { get; set; } public string Addr { get; set; }
        public string ContactName { get; set; } public string ContactTEL { get; set; } public string ContactEmail { get; set; }
        public string ID { get; set; } public string PWD { get; set; }
    }
    public class ChargeInfo { public string unitCost { get; set; } }
}

namespace Popbill.Message
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public enum MessageType { SMS, LMS, MMS }

    public class SenderNumber
    {
        public string number { get; set; }
        public bool? representYN { get; set; }
        public int state { get; set; }
    }

    public class Message
    {
        public string sendNum { get; set; }
        public string receiveNum { get; set; }
        public string receiveName { get; set; }
        public string subject { get; set; }
        public string content { get; set; }
    }

    public class MessageResult : Message
    {
        public string receiptNum { get; set; }
        public string requestNum { get; set; }
        public string receiptDT { get; set; }
        public DateTime? reserveDT { get; set; }
        public MessageType type { get; set; }
    }

    public class MessageState { public string receiptNum { get; set; } }
    public class AutoDeny { public string number { get; set; } }
    public class MSGSearchResult { public long total { get; set; } public List<MessageResult> list { get; set; } }

    /// <summary>
    /// Every instance shares the static members below, so one Balance and one SenderNumbers list
    /// serve all corporation numbers, whereas the Popbill SDK keeps points and sender numbers per
    /// member on the Popbill service.
    /// </summary>
    public class MessageService
    {
        // ---- 테스트만 채우는 상태 (기본: 가입 사업자 없음, 포인트 0, 단가 없음, 발신번호 없음) ----
        public static readonly Dictionary<string, string> Members = new Dictionary<string, string>();   // 사업자번호 -> 아이디
        public static double Balance;
        public static readonly Dictionary<MessageType, float> UnitCosts = new Dictionary<MessageType, float>();
        public static readonly List<SenderNumber> SenderNumbers = new List<SenderNumber>();
        public static readonly List<MessageResult> Sent = new List<MessageResult>();
        static readonly Dictionary<string, CorpInfo> corpInfos = new Dictionary<string, CorpInfo>();
        static readonly Dictionary<string, List<Contact>> contacts = new Dictionary<string, List<Contact>>();
        static int seq;

        const string LoginURL = "https://www.popbill.com/Member/Login";

        /// <summary>
        /// IsTest changes nothing in this stub, while in the Popbill SDK it selects the test server
        /// instead of the live one.
        /// </summary>
        public bool IsTest { get; set; }

        /// <summary>
        /// LinkID and SecretKey are ignored in this stub, while the Popbill SDK uses them to obtain
        /// access tokens for its API calls.
        /// </summary>
        public MessageService(string LinkID, string SecretKey) { }

        static void Check(string CorpNum)
        {
            if (CorpNum == null || !Members.ContainsKey(CorpNum))
                throw new PopbillException(-11000001, "요청한 고유번호에 해당하는 사용자정보가 존재하지 않습니다.");
        }

        static void Check(string CorpNum, string UserID)
        {
            Check(CorpNum);
            if (Members[CorpNum] != UserID)
                throw new PopbillException(-11000002, "인증키와 사용자아이디로 사용자를 식별할 수 없습니다.");
        }

        static Response Ok() { return new Response { code = 1, message = "성공" }; }

        // ---- 회원, 포인트, 단가 ----
        public Response CheckIsMember(string CorpNum, string LinkID)
        {
            return Members.ContainsKey(CorpNum ?? "") ? new Response { code = 1, message = "가입" } : new Response { code = 0, message = "미가입" };
        }
        public Response CheckID(string ID)
        {
            return Members.ContainsValue(ID) ? new Response { code = 1, message = "사용중인 아이디" } : new Response { code = 0, message = "사용가능한 아이디" };
        }
        /// <summary>
        /// This stub always throws here, while the Popbill SDK sends the join form to Popbill to
        /// register a linked member.
        /// </summary>
        public Response JoinMember(JoinForm joinInfo)
        {
            throw new PopbillException(-11000003, "연동회원 가입은 팝빌 홈페이지에서 하여 주세요.");
        }
        public CorpInfo GetCorpInfo(string CorpNum, string UserID)
        {
            Check(CorpNum, UserID);
            return corpInfos.TryGetValue(CorpNum, out CorpInfo info) ? info : new CorpInfo();
        }
        public Response UpdateCorpInfo(string CorpNum, CorpInfo corpInfo, string UserID)
        {
            Check(CorpNum, UserID);
            corpInfos[CorpNum] = corpInfo;
            return Ok();
        }
        public double GetBalance(string CorpNum) { Check(CorpNum); return Balance; }
        /// <summary>
        /// This stub returns the same Balance as GetBalance, while the Popbill SDK reports the
        /// partner's points separately from the member's.
        /// </summary>
        public double GetPartnerBalance(string CorpNum) { Check(CorpNum); return Balance; }
        public float GetUnitCost(string CorpNum, MessageType msgType)
        {
            Check(CorpNum);
            return UnitCosts.TryGetValue(msgType, out float cost) ? cost : 0;
        }
        public ChargeInfo GetChargeInfo(string CorpNum, MessageType msgType, string UserID)
        {
            Check(CorpNum, UserID);
            return new ChargeInfo { unitCost = GetUnitCost(CorpNum, msgType).ToString() };
        }
        public List<SenderNumber> GetSenderNumberList(string CorpNum, string UserID)
        {
            Check(CorpNum, UserID);
            return new List<SenderNumber>(SenderNumbers);
        }
        /// <summary>
        /// This stub always returns an empty list, while the Popbill SDK returns the numbers
        /// registered for automatic refusal.
        /// </summary>
        public List<AutoDeny> GetAutoDenyList(string CorpNum) { Check(CorpNum); return new List<AutoDeny>(); }

        // ---- 담당자 ----
        public Response RegistContact(string CorpNum, Contact contactInfo, string UserID)
        {
            Check(CorpNum, UserID);
            if (!contacts.ContainsKey(CorpNum)) contacts[CorpNum] = new List<Contact>();
            contacts[CorpNum].Add(contactInfo);
            return Ok();
        }
        public List<Contact> ListContact(string CorpNum, string UserID)
        {
            Check(CorpNum, UserID);
            return contacts.TryGetValue(CorpNum, out List<Contact> list) ? new List<Contact>(list) : new List<Contact>();
        }
        public Response UpdateContact(string CorpNum, Contact contactInfo, string UserID)
        {
            List<Contact> list = ListContact(CorpNum, UserID);
            int i = list.FindIndex(c => c.id == contactInfo.id);
            if (i < 0) throw new PopbillException(-11000004, "담당자 정보가 존재하지 않습니다.");
            contacts[CorpNum][i] = contactInfo;
            return Ok();
        }

        // ---- 팝빌 화면 주소: 대역은 일회용 접속 주소를 만들 수 없으므로 가입 사업자에게 로그인 화면을 준다 ----
        public string GetChargeURL(string CorpNum, string UserID) { Check(CorpNum, UserID); return LoginURL; }
        public string GetAccessURL(string CorpNum, string UserID) { Check(CorpNum, UserID); return LoginURL; }
        public string GetPartnerURL(string CorpNum, string TOGO) { Check(CorpNum); return LoginURL; }
        public string GetSentListURL(string CorpNum, string UserID) { Check(CorpNum, UserID); return LoginURL; }
        public string GetSenderNumberMgtURL(string CorpNum, string UserID) { Check(CorpNum, UserID); return LoginURL; }

        // ---- 발송: 가입 사업자이고 발신번호가 등록되어 있고 단가가 있고 포인트가 넉넉할 때만 접수한다 (밖으로는 보내지 않는다) ----
        string Send(string CorpNum, string UserID, MessageType? msgType, string sendNum, string subject, string content,
            List<Message> messages, DateTime? reserveDT, string requestNum)
        {
            Check(CorpNum, UserID);
            // The receipt number is built locally from the current time (yyyyMMddHHmmss) plus a
            // counter, so its first 14 characters double as receiptDT, while the Popbill SDK
            // receives it from the service.
            string receiptNum = DateTime.Now.ToString("yyyyMMddHHmmss") + (++seq).ToString("0000");
            List<MessageResult> accepted = messages.Select(m => new MessageResult
            {
                sendNum = m.sendNum ?? sendNum, receiveNum = m.receiveNum, receiveName = m.receiveName,
                subject = m.subject ?? subject, content = m.content ?? content,
                receiptNum = receiptNum, requestNum = requestNum, receiptDT = receiptNum.Substring(0, 14), reserveDT = reserveDT,
            }).ToList();
            if (accepted.Exists(m => !SenderNumbers.Exists(s => s.number == m.sendNum)))
                throw new PopbillException(-11000007, "등록되지 않은 발신번호입니다.");
            // XMS: 90바이트(한글 2바이트)를 넘으면 장문
            accepted.ForEach(m => m.type = msgType ?? ((m.content ?? "").Sum(c => c < 128 ? 1 : 2) > 90 ? MessageType.LMS : MessageType.SMS));
            double cost = accepted.Sum(m => (double)GetUnitCost(CorpNum, m.type));
            // With no UnitCosts entry the cost is 0 and every send fails with the points error,
            // unlike the Popbill SDK, whose unit costs come from the service.
            if (accepted.Count == 0 || !(cost > 0) || Balance < cost)
                throw new PopbillException(-11000005, "잔여포인트가 부족합니다. 포인트 충전후 이용하여 주세요.");
            Balance -= cost;
            Sent.AddRange(accepted);
            return receiptNum;
        }

        static List<Message> One(string receiveNum, string receiveName)
        {
            return new List<Message> { new Message { receiveNum = receiveNum, receiveName = receiveName } };
        }

        /// <summary>
        /// adsYN is ignored in this stub, while the Popbill SDK passes it on to mark advertising
        /// messages.
        /// </summary>
        public string SendSMS(string CorpNum, string sendNum, string receiveNum, string receiveName, string content, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.SMS, sendNum, null, content, One(receiveNum, receiveName), reserveDT, requestNum); }
        public string SendSMS(string CorpNum, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.SMS, null, null, null, messages, reserveDT, requestNum); }
        public string SendSMS(string CorpNum, string sendNum, string content, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.SMS, sendNum, null, content, messages, reserveDT, requestNum); }

        public string SendLMS(string CorpNum, string sendNum, string receiveNum, string receiveName, string subject, string content, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.LMS, sendNum, subject, content, One(receiveNum, receiveName), reserveDT, requestNum); }
        public string SendLMS(string CorpNum, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.LMS, null, null, null, messages, reserveDT, requestNum); }
        public string SendLMS(string CorpNum, string sendNum, string subject, string content, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.LMS, sendNum, subject, content, messages, reserveDT, requestNum); }

        /// <summary>
        /// mmsfilepath is ignored, so no image is read or attached, while the Popbill SDK uploads
        /// that file with the MMS.
        /// </summary>
        public string SendMMS(string CorpNum, string sender, string receiveNum, string receiveName, string subject, string content, string mmsfilepath, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.MMS, sender, subject, content, One(receiveNum, receiveName), reserveDT, requestNum); }
        public string SendMMS(string CorpNum, string sender, string subject, string content, List<Message> messages, string mmsfilepath, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, MessageType.MMS, sender, subject, content, messages, reserveDT, requestNum); }

        public string SendXMS(string CorpNum, string sendNum, string receiveNum, string receiveName, string subject, string content, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, null, sendNum, subject, content, One(receiveNum, receiveName), reserveDT, requestNum); }
        public string SendXMS(string CorpNum, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, null, null, null, null, messages, reserveDT, requestNum); }
        public string SendXMS(string CorpNum, string sendNum, string subject, string content, List<Message> messages, DateTime? reserveDT, string UserID, string requestNum, bool adsYN)
        { return Send(CorpNum, UserID, null, sendNum, subject, content, messages, reserveDT, requestNum); }

        // ---- 접수 내역 ----
        public List<MessageResult> GetMessageResult(string CorpNum, string receiptNum) { Check(CorpNum); return Sent.FindAll(m => m.receiptNum == receiptNum); }
        public List<MessageResult> GetMessageResultRN(string CorpNum, string requestNum) { Check(CorpNum); return Sent.FindAll(m => m.requestNum == requestNum); }

        /// <summary>
        /// Only the receipt number of each known receipt comes back, while the Popbill SDK fills in
        /// the send state and other status fields from the service.
        /// </summary>
        public List<MessageState> GetStates(string CorpNum, List<string> ReciptNumList, string UserID)
        {
            Check(CorpNum, UserID);
            return ReciptNumList.Where(r => Sent.Exists(m => m.receiptNum == r)).Select(r => new MessageState { receiptNum = r }).ToList();
        }

        /// <summary>
        /// Only SDate and EDate are used as filters, compared as yyyyMMdd text against the receipt
        /// time, along with Page and PerPage, where a Page below 1 counts as 1. State, Item,
        /// ReserveYN, SenderYN, Order and QString are ignored, while the Popbill SDK filters and
        /// sorts by them.
        /// </summary>
        public MSGSearchResult Search(string CorpNum, string SDate, string EDate, string[] State, string[] Item, bool? ReserveYN, bool? SenderYN, string Order, int Page, int PerPage, string QString)
        {
            Check(CorpNum);
            List<MessageResult> found = Sent.FindAll(m => string.CompareOrdinal(m.receiptDT.Substring(0, 8), SDate) >= 0 && string.CompareOrdinal(m.receiptDT.Substring(0, 8), EDate) <= 0);
            return new MSGSearchResult { total = found.Count, list = found.Skip(Math.Max(Page - 1, 0) * PerPage).Take(PerPage).ToList() };
        }

        // 예약 취소: 아직 보낼 때가 되지 않은 예약 문자를 지우고 포인트를 돌려준다
        public Response CancelReserve(string CorpNum, string receiptNum, string UserID) { return Cancel(CorpNum, UserID, m => m.receiptNum == receiptNum); }
        public Response CancelReserveRN(string CorpNum, string requestNum, string UserID) { return Cancel(CorpNum, UserID, m => m.requestNum == requestNum); }

        Response Cancel(string CorpNum, string UserID, Predicate<MessageResult> match)
        {
            Check(CorpNum, UserID);
            List<MessageResult> reserved = Sent.FindAll(m => match(m) && m.reserveDT > DateTime.Now);
            if (reserved.Count == 0) throw new PopbillException(-11000006, "취소할 수 있는 예약문자가 없습니다.");
            reserved.ForEach(m => { Balance += GetUnitCost(CorpNum, m.type); Sent.Remove(m); });
            return Ok();
        }
    }
}
