/*
 * Builds and keeps a Firebird connection string for one server type and hands out new connections
 * made from it. The constructor calls fbConnectInfoCheck and ignores its result, so a caller that
 * needs to know whether setup worked must call it again and test isComplate. The network branch
 * reads its server details through a second instance built for embedded mode. That does not
 * recurse, because the embedded branch never builds another helper.
 */
namespace ChurchManager
{
    using System;
    using System.Data;
    using System.IO;
    using FirebirdSql.Data.FirebirdClient;

    /// <summary>
    /// Firebird 데이터베이스 접속을 만든다.
    /// FbEmbed : 프로그램 옆의 내장 DB 파일 fdb\FBUCMSDATA.FDB
    /// FbNetwork : 로컬 DB 의 CODE_DEFINE 'NT2CONINFO' 에 저장된 서버 접속정보 (SystemDbConnectorInfomation)
    /// 선택 설정(환경변수) UCMS_FB_HOST / UCMS_FB_DATABASE / UCMS_FB_USER / UCMS_FB_PASSWORD 를 주면
    /// FbEmbed 대신 그 서버와 파일을 쓴다. 비워두면 프로그램의 내장 DB 파일이다.
    /// </summary>
    public class DbConnectorHelper
    {
        /// <summary>
        /// This is set at the start of every fbConnectInfoCheck call, before any check. After a
        /// failed check it names the new type while the connection string still holds the earlier
        /// value or null.
        /// </summary>
        private DataServerType _databaseServerType;
        private string _connectionString;

        public DbConnectorHelper(DataServerType argServerType)
        {
            this.fbConnectInfoCheck(argServerType);
        }

        protected internal DataServerType databaseServerType
        {
            get { return _databaseServerType; }
        }

        /// <summary>
        /// 닫힌 접속을 새로 만든다. 여는것과 닫는것은 부르는 쪽에서 한다.
        /// </summary>
        protected internal IDbConnection fGetSqlConnion()
        {
            return new FbConnection(this._connectionString);
        }

        /// <summary>
        /// 접속정보를 (다시) 읽어 이 접속을 만든다. 정보가 없거나 모자라면 isComplate = false
        /// </summary>
        protected internal SystemDbConnectionDataCheck fbConnectInfoCheck(DataServerType argServerType)
        {
            SystemDbConnectionDataCheck dataCheck = new SystemDbConnectionDataCheck();
            this._databaseServerType = argServerType;
            FbConnectionStringBuilder csb = new FbConnectionStringBuilder();
            // Charset and dialect are set once here and apply to both branches.
            csb.Charset = "UTF8";
            csb.Dialect = 3;

            try
            {
                if (argServerType == DataServerType.FbNetwork)
                {
                    DbCmdHelper_CodeDefine cmdHelper = new DbCmdHelper_CodeDefine(new DbConnectorHelper(DataServerType.FbEmbed));
                    SystemDbConnectorInfomation conInfo = cmdHelper.fSystem_Db_ConnectionInfo_Select();

                    // A missing address or database name returns early without touching the
                    // connection string. Port, user and password are taken as they are.
                    if (conInfo == null || string.IsNullOrWhiteSpace(conInfo.strDbSourceIP) || string.IsNullOrWhiteSpace(conInfo.strDbDbName))
                    {
                        dataCheck.isComplate = false;
                        dataCheck.errorString = "서버 접속정보가 없습니다. 계정인증 후 다시 실행하여 주세요.";
                        return dataCheck;
                    }

                    csb.DataSource = conInfo.strDbSourceIP;
                    csb.Port = conInfo.strPort;
                    csb.Database = conInfo.strDbDbName;
                    csb.UserID = conInfo.strDbID;
                    csb.Password = conInfo.strDbPwd;
                }
                else
                {
                    // Each setting falls back on its own. An unset database variable gives the fdb
                    // folder beside the program, and an unset user or password gives the fixed
                    // values shown. Only an empty host switches to embedded mode with the fbclient
                    // library.
                    string host = Environment.GetEnvironmentVariable("UCMS_FB_HOST");
                    csb.Database = Environment.GetEnvironmentVariable("UCMS_FB_DATABASE") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fdb", "FBUCMSDATA.FDB");
                    csb.UserID = Environment.GetEnvironmentVariable("UCMS_FB_USER") ?? "SYSDBA";
                    csb.Password = Environment.GetEnvironmentVariable("UCMS_FB_PASSWORD") ?? "";

                    if (string.IsNullOrWhiteSpace(host))
                    {
                        csb.ServerType = FbServerType.Embedded;
                        csb.ClientLibrary = "fbclient";
                    }
                    else
                    {
                        csb.DataSource = host;
                    }
                }

                this._connectionString = csb.ToString();
                dataCheck.isComplate = true;
                dataCheck.errorString = "";
            }
            catch (Exception ex)
            {
                // Exceptions raised while reading the stored server details or building the string
                // become a failed result and are not thrown.
                dataCheck.isComplate = false;
                dataCheck.errorString = "서버 접속정보를 읽을수 없습니다.\n" + ex.Message;
            }

            return dataCheck;
        }
    }
}
