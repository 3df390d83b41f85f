using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ChurchManager.Library;
using ChurchManager.ViewWindow;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using Xunit;

namespace ChurchManager.Tests
{
    /// <summary>
    /// 테스트 실행 한 번에 DB 하나: 이 기계의 Firebird 서버(UCMS_TEST_FB_HOST/USER/PASSWORD)에 새 파일을 만들고
    /// 제품과 함께 나가는 스키마(002_ViewWindow/fdb/FBUCMSDATA.sql)를 실행한 뒤, MainFrameWindow 처럼
    /// DbConnectorHelper/DbCmdHelper 를 App 에 두고 시작 단계(WindowLoaded_FirebirdSql)를 차례대로 돌린다.
    /// 프로그램은 설정 UCMS_FB_HOST/DATABASE/USER/PASSWORD 로 내장 DB 파일 대신 이 서버의 새 파일을 쓴다.
    /// 쓰는 쪽: [Collection(DbFixture.Name)] 를 단 테스트 클래스에서 App.dbCmdHelper 등을 그대로 부른다.
    /// </summary>
    public sealed class DbFixture : IDisposable
    {
        public const string Name = "U-CMS DB";

        // MainFrameWindow.WindowLoaded_FirebirdSql 가 부르는 순서 (f_Changed_DataVersion 은 늘 true)
        static readonly string[] StartUpSteps =
        {
            "mSystem_DateTime_MakeRow_Check", "mSystem_DB_Table_Check_Update", "mSystem_DB_SysteCode_Check_Update",
            "mSystem_DB_Budget_CHeck_Update", "mSystem_DB_CurrencyPoint_CHeck_Update", "mSystem_DB_LiteM8Certi_CHeck_Update_Select",
            "mSystem_LocalDB_ChristMemberSEQ_Check_Udate", "f_Change_DataVersion_Update",
        };

        public string ConnectionString { get; }

        public DbFixture()
        {
            var csb = new FbConnectionStringBuilder
            {
                DataSource = Environment.GetEnvironmentVariable("UCMS_TEST_FB_HOST") ?? "localhost",
                UserID = Environment.GetEnvironmentVariable("UCMS_TEST_FB_USER") ?? "SYSDBA",
                Password = Environment.GetEnvironmentVariable("UCMS_TEST_FB_PASSWORD") ?? throw new InvalidOperationException("UCMS_TEST_FB_PASSWORD 가 없습니다"),
                Database = Path.Combine(Path.GetTempPath(), "ucms_test_" + Guid.NewGuid().ToString("N") + ".fdb"),
                Charset = "UTF8",
                Dialect = 3,
            };
            ConnectionString = csb.ToString();

            // Page size 16384, forced writes off, and any existing file is overwritten.
            FbConnection.CreateDatabase(ConnectionString, 16384, false, true);
            using (var connection = new FbConnection(ConnectionString))
            {
                var script = new FbScript(File.ReadAllText(SchemaFile()));
                script.Parse();
                var batch = new FbBatchExecution(connection);
                batch.AppendSqlStatements(script);
                batch.Execute();
            }

            // These variables must be set before StartUp, because the program reads them to reach
            // this server instead of its embedded file.
            Environment.SetEnvironmentVariable("UCMS_FB_HOST", csb.DataSource);
            Environment.SetEnvironmentVariable("UCMS_FB_DATABASE", csb.Database);
            Environment.SetEnvironmentVariable("UCMS_FB_USER", csb.UserID);
            Environment.SetEnvironmentVariable("UCMS_FB_PASSWORD", csb.Password);
            StartUp();
        }

        /// <summary>
        /// MainFrameWindow 생성자처럼 접속을 만들고 시작 단계를 돌린다 (다시 부르면 프로그램을 다시 켠 것과 같다).
        /// </summary>
        public static void StartUp()
        {
            // App.Application_Startup
            typeof(App).GetField("dsUcmsApp", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DsUCMS());
            App.appDateTimeNowInit = DateTime.Now;

            App.ThisDataServerType = DataServerType.FbEmbed;
            App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
            App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);
            App.dbConnectLocalDataHelper = new DbConnectorHelper(DataServerType.FbEmbed);
            App.dbCmdLocalHelper = new DbCmdHelper(App.dbConnectLocalDataHelper);

            // 시작 단계는 창의 private 메서드다: 창을 띄우지 않고 그 메서드들만 부른다
            object window = RuntimeHelpers.GetUninitializedObject(typeof(MainFrameWindow));
            foreach (string step in StartUpSteps)
            {
                try
                {
                    typeof(MainFrameWindow).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps the step's exception. It is unwrapped here and labeled with
                    // the step's name.
                    throw new InvalidOperationException(step + ": " + e.InnerException.Message, e.InnerException);
                }
            }
        }

        static string SchemaFile()
        {
            // Walks up from the output folder until it finds the schema file.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string file = Path.Combine(dir.FullName, "002_ViewWindow", "fdb", "FBUCMSDATA.sql");
                if (File.Exists(file)) return file;
            }
            throw new FileNotFoundException("002_ViewWindow/fdb/FBUCMSDATA.sql");
        }

        public void Dispose()
        {
            // Pooled connections keep the database attached, and the drop fails while any
            // attachment remains.
            FbConnection.ClearAllPools();
            FbConnection.DropDatabase(ConnectionString);
        }
    }

    /// <summary>
    /// Every class marked with this collection shares one fixture, and their tests do not run in
    /// parallel.
    /// </summary>
    [CollectionDefinition(DbFixture.Name)]
    public class DbCollection : ICollectionFixture<DbFixture> { }
}
