// 대역 (stand-in): 제작사 인증/로그인 웹 서비스(WCF) 클라이언트 ChurchWebServiceOldLibary 를 대신한다.
// 호출부가 쓰는 형식과 멤버만 둔다. 서버에 닿지 않으므로 언제나 거절한다:
// 프록시를 열거나 작업을 부르면 연결할 수 없는 끝점(EndpointNotFoundException, CommunicationException)으로 실패하고,
// Close(), Abort() 와 State 는 던지지 않으며, 결과/자료 객체와 그 표는 null 이 아니다 (처리결과는 미완료).
namespace ChurchWebServiceOldLibary
{
    using System.ServiceModel;
    using ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8;

    public class WcfService_CMS_M8
    {
        public CMS_Auth_M8_Client _proxy { get; private set; }

        public WcfService_CMS_M8() { mInit_Proxy(); }

        // 닫힌 프록시를 다시 쓰기 위해 새로 만든다
        public void mInit_Proxy() { _proxy = new CMS_Auth_M8_Client(); }
    }

    public class CMS_Auth_M8_Client
    {
        const string Unreachable = "인증 서비스 끝점에 연결할 수 없습니다. (대역: 인증 서버 없음)";

        public CommunicationState State { get; private set; } = CommunicationState.Created;

        public void Open()
        {
            State = CommunicationState.Faulted;
            throw new EndpointNotFoundException(Unreachable);
        }

        /// <summary>
        /// Close only sets State to Closed, even when State is Faulted after Open threw. A real WCF
        /// client throws CommunicationObjectFaultedException from Close on a faulted channel.
        /// </summary>
        public void Close() { State = CommunicationState.Closed; }

        public void Abort() { State = CommunicationState.Closed; }

        public CMS_Auth_Info NewClass_CMS_Auth_Info() { return new CMS_Auth_Info(); }
        public CMS_Auth_Log_Info NewClass_CMS_Auth_Log_Info() { return new CMS_Auth_Log_Info(); }
        public CMS2_Auth_NetConnectInfo NewClass_CMS2_Auth_NetConnectInfo() { return new CMS2_Auth_NetConnectInfo(); }
        public CMS_Auth_Regist NewClass_CMS_Auth_Regist() { return new CMS_Auth_Regist(); }
        public CMS_Auth_RegistedID NewClass_CMS_Auth_RegistedID() { return new CMS_Auth_RegistedID(); }
        public CMS2_Auth_Version NewClass_CMS2_Auth_Version() { return new CMS2_Auth_Version(); }
        public CMS2_Auth_SiteInfo NewClass_CMS2_Auth_SiteInfo() { return new CMS2_Auth_SiteInfo(); }
        public CMS_Auth_CropInfo NewClass_CMS_Auth_CropInfo() { return new CMS_Auth_CropInfo(); }

        // 작업은 열린 채널이 있어야 하는데 끝점에 닿지 못한다
        public CMS_Auth_Info CMS_Auth_Info(CMS_Auth_Info arg) { throw new EndpointNotFoundException(Unreachable); }
        /// <summary>
        /// In this stub every operation throws whatever the argument, without sending anything. A
        /// real proxy sends the argument to the service and returns the service's reply.
        /// </summary>
        public CMS_Auth_Log_Info CMS_Auth_Login_Out(CMS_Auth_Log_Info arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS2_Auth_NetConnectInfo CMS2_Auth_NetConnectInfo_Select(CMS2_Auth_NetConnectInfo arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS_Auth_Regist CMS_Auth_Regist(CMS_Auth_Regist arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS_Auth_RegistedID CMS_Auth_RegistedID(CMS_Auth_RegistedID arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS2_Auth_Version CMS2_Auth_Version_Update(CMS2_Auth_Version arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS2_Auth_SiteInfo CMS2_Auth_SiteInfo_Update(CMS2_Auth_SiteInfo arg) { throw new EndpointNotFoundException(Unreachable); }
        public CMS_Auth_CropInfo CMS_Auth_CropInfo_Update(CMS_Auth_CropInfo arg) { throw new EndpointNotFoundException(Unreachable); }
    }
}

namespace ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8
{
    using System;
    using System.Collections;

    // 모든 작업 결과에 붙는 처리결과 (기본: 미완료)
    public class CMS_Process_Result
    {
        public bool _ResultComplate { get; set; }
        public int _ResultCode { get; set; }
        public string _ResultMessage { get; set; } = "";
        public DateTime? _ResultDateTime { get; set; }
    }

    public class CMS_Auth_Info
    {
        public string _Auth_Id { get; set; }
        public Hashtable _Auth_User_Table { get; set; } = new Hashtable();
        public CMS_Process_Result process_Result { get; set; } = new CMS_Process_Result();
    }

    public class CMS_Auth_Log_Info
    {
        public bool _Auth_Check_LoginOut { get; set; }
        public Hashtable _Auth_Check_Table { get; set; } = new Hashtable();
        public CMS_Process_Result process_Result { get; set; } = new CMS_Process_Result();
    }

    public class CMS2_Auth_NetConnectInfo
    {
        public string _Auth_Id { get; set; }
        public Hashtable _ConnectInfo { get; set; } = new Hashtable();
        public CMS_Process_Result process_Result { get; set; } = new CMS_Process_Result();
    }

    public class CMS_Auth_Regist
    {
        public Hashtable _Auth_Info_Table { get; set; } = new Hashtable();
        public string _Auth_Regist_UID { get; set; }
        public CMS_Process_Result process_Result { get; set; } = new CMS_Process_Result();
    }

    public class CMS_Auth_RegistedID
    {
        public string _Auth_Id { get; set; }
        public bool _Auth_Is_RegistedID { get; set; }
        public CMS_Process_Result process_Result { get; set; } = new CMS_Process_Result();
    }

    public class CMS2_Auth_Version
    {
        public string _Auth_Id { get; set; }
        public string _Auth_Uid { get; set; }
        public string _Auth_Group { get; set; }
        public string _Auth_Version { get; set; }
    }

    public class CMS2_Auth_SiteInfo
    {
        public string _Auth_Id { get; set; }
        public string _Auth_Uid { get; set; }
        public Hashtable site_info { get; set; } = new Hashtable();
    }

    public class CMS_Auth_CropInfo
    {
        public string _Auth_Id { get; set; }
        public string _Auth_Uid { get; set; }
        public Hashtable crop_info { get; set; } = new Hashtable();
        public Hashtable manager_info { get; set; } = new Hashtable();
    }
}
