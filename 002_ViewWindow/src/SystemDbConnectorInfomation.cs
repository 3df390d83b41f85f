namespace ChurchManager
{
    using System;

    /// <summary>
    /// 네트워크 DB 접속정보 : 인증서버에서 받아 CODE_DEFINE 'NT2CONINFO' 에 BinaryFormatter 로 보관한다 (DbCmdHelper_CodeDefine)
    /// </summary>
    [Serializable]
    public class SystemDbConnectorInfomation
    {
        public bool IsRemoteConnect;
        public String strDesKey;
        public String strDbSourceIP;
        public int strPort;
        public String strDbDbName;
        public String strDbID;
        public String strDbPwd;
        public int limitedUser;         // 동시 접속 관리자 수
        public String strUserID;
    }

    /// <summary>
    /// DB 접속 시험 결과 (mSystem_Db_IsConnection)
    /// </summary>
    public class SystemDbConnectionTestInfo
    {
        public bool isConnected;
        public String strConnectedError;
        public int errorCode;
    }

    /// <summary>
    /// 접속정보 확인 결과 (DbConnectorHelper.fbConnectInfoCheck)
    /// </summary>
    public class SystemDbConnectionDataCheck
    {
        public bool isComplate;
        public String errorString;
    }
}
