using System;
using System.Data;
using System.Configuration;
using System.Windows;
using System.IO;
using System.Diagnostics;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using System.Linq.Expressions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using ChurchWebServiceOldLibary;
using ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8;
using FirebirdSql.Data;
using DevExpress.Printing.Core;
using System.ServiceModel;
using ChurchManager.ViewWindow.WinNetwork;
using ChurchManager.ViewWindow.WinEmbed.notice;
using System.Windows.Controls;

namespace ChurchManager
{
    /// <summary>
    /// App.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class App : System.Windows.Application
    {
        #region DataBase Class 
        //
        // DataSet 설정
        //
        static DbCmdHelper dbCmdHelperApp = null;
        static DbConnectorHelper dbConnectDataHelperApp = null;
        static DbCmdHelper dbCmdLocalHelperApp = null;
        static DbConnectorHelper dbConnectLocalDataHelperApp = null;

        static DsUCMS dsUcmsApp;
        internal static DsUCMS dsUcmsSys
        {
            get { return App.dsUcmsApp; }
        }

        internal static DbCmdHelper dbCmdHelper
        {
            get
            {
                return dbCmdHelperApp;
            }
            set
            {
                dbCmdHelperApp = value;
            }
        }

        internal static DbConnectorHelper dbConnectDataHelper
        {
            get
            {
                return dbConnectDataHelperApp;
            }
            set
            {
                dbConnectDataHelperApp = value;
            }
        }

        internal static DbCmdHelper dbCmdLocalHelper
        {
            get
            {
                return dbCmdLocalHelperApp;
            }
            set
            {
                dbCmdLocalHelperApp = value;
            }
        }

        internal static DbConnectorHelper dbConnectLocalDataHelper
        {
            get
            {
                return dbConnectLocalDataHelperApp;
            }
            set
            {
                dbConnectLocalDataHelperApp = value;
            }
        }
        #endregion

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try { File.AppendAllText(@"c:\ucms-error.txt", "\n\nDispatcher Exception::\n" + e.Exception.ToString()); }
            catch (Exception) { }
            System.Windows.MessageBox.Show("에러가 발생하였습니다.\n\n" + e.Exception.ToString(), "[ERROR]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            e.Handled = true;
        }

        #region APP Setting Info

        private bool _contentLoaded;

        static bool _thisReStart;
        internal static bool ThisReStart
        {
            get { return _thisReStart; }
            set { _thisReStart = value; }
        }

        static bool _thisDeEnd;
        internal static bool ThisDeEnd
        {
            get { return _thisDeEnd; }
            set { _thisDeEnd = value; }
        }

        static bool _IsSystemShutdown;
        internal static bool IsSystemShutdown
        {
            get { return _IsSystemShutdown; }
            set { _IsSystemShutdown = value; }
        }

        static bool _thisBackupAutoIs = false;
        internal static bool ThisBackupAutoIs
        {
            get { return _thisBackupAutoIs; }
            set { _thisBackupAutoIs = value; }
        }

        static String _thisBackupUrls;
        internal static String ThisBackupUrls
        {
            get { return _thisBackupUrls; }
            set { _thisBackupUrls = value; }
        }

        static bool _thisBackupFlag;
        internal static bool ThisBackupFlag
        {
            get { return _thisBackupFlag; }
            set { _thisBackupFlag = value; }
        }

        static DataServerType _ThisDataServerType;
        internal static DataServerType ThisDataServerType
        {
            get
            {
                return _ThisDataServerType;
            }
            set
            {
                _ThisDataServerType = value;
            }
        }

        static SystemVersion _thisVersion;
        internal static SystemVersion ThisVersion
        {
            get { return _thisVersion; }
            set { _thisVersion = value; }
        }

        static string _thisVersionNo;
        internal static String ThisVersionNo
        {
            get { return _thisVersionNo; }
            set { _thisVersionNo = value; }
        }

        static String _thisVersionCode;
        internal static String ThisVersionCode
        {
            get { return _thisVersionCode; }
            set { _thisVersionCode = value; }
        }

        static String _thisVersionUid;
        internal static String ThisVersionUid
        {
            get { return _thisVersionUid; }
            set { _thisVersionUid = value; }
        }

        static String _thisVersionTitle;
        internal static String ThisVersionTitle
        {
            get { return _thisVersionTitle; }
            set { _thisVersionTitle = value; }
        }

        static String _thisVersionDataDesign;
        internal static String ThisVersionDataDesign
        {
            get { return _thisVersionDataDesign; }
            set { _thisVersionDataDesign = value; }
        }

        static int _MaxConnectUserNo;
        internal static int MaxConnectUserNo
        {
            get { return _MaxConnectUserNo; }
            set { _MaxConnectUserNo = value; }
        }

        static bool _IsMemberJoin = false;
        internal static bool IsMemberJoin
        {
            get { return _IsMemberJoin; }
            set { _IsMemberJoin = value; }
        }

        static bool _IsMemberLogin;
        internal static bool IsMemberLogin
        {
            get { return _IsMemberLogin; }
            set { _IsMemberLogin = value; }
        }

        static bool _IsMemberLogin_S_Admin;
        internal static bool IsMemberLogin_S_Admin
        {
            get { return _IsMemberLogin_S_Admin; }
            set { _IsMemberLogin_S_Admin = value; }
        }

        static string _memberLogin_ID;
        internal static string MemberLogin_ID
        {
            get { return _memberLogin_ID; }
            set { _memberLogin_ID = value; }
        }

        static bool _IsMemberAutoLogin;
        internal static bool IsMemberAutoLogin
        {
            get { return _IsMemberAutoLogin; }
            set { _IsMemberAutoLogin = value; }
        }

        static String _customerID;
        internal static String customerID
        {
            get { return _customerID; }
            set { _customerID = value; }
        }

        static String _customerWebPwd;
        internal static String customerWebPwd
        {
            get { return _customerWebPwd; }
            set { _customerWebPwd = value; }
        }

        static String _customerChurch;
        internal static String customerChurch
        {
            get { return _customerChurch; }
            set { _customerChurch = value; }
        }

        static bool _customerCanUsed = false;
        internal static bool customerCanUsed
        {
            get { return _customerCanUsed; }
            set { _customerCanUsed = value; }
        }

        static String _StrImageUrl;
        internal static String StrImageUrl
        {
            get { return _StrImageUrl; }
            set { _StrImageUrl = value; }
        }

        static String _StrChristianUrl;
        internal static String StrChristianUrl
        {
            get { return _StrChristianUrl; }
            set { _StrChristianUrl = value; }
        }

        static String _StrDocumentUrl;
        internal static String StrDocumentUrl
        {
            get { return _StrDocumentUrl; }
            set { _StrDocumentUrl = value; }
        }

        static DateTime _appDateTimeNowInit;
        internal static DateTime appDateTimeNowInit
        {
            get { return _appDateTimeNowInit; }
            set { _appDateTimeNowInit = value; }
        }

        static String _cusTelNo = "";
        internal static String cusTelNo
        {
            get { return _cusTelNo; }
        }

        static String _cusEmailAddress = "";
        internal static String cusEmailAddress
        {
            get { return _cusEmailAddress; }
        }

        static DateTime _budgetDefineDateStartApp;
        internal static DateTime _BudgetDefineDateStart
        {
            get { return _budgetDefineDateStartApp; }
            set { _budgetDefineDateStartApp = value; }
        }

        static DateTime _budgetDefineDateEndApp;
        internal static DateTime _BudgetDefineDateEnd
        {
            get { return _budgetDefineDateEndApp; }
            set { _budgetDefineDateEndApp = value; }
        }

        static int _budgetDefineDiffYear;
        internal static int _BudgetDefineDiffYear
        {
            get { return _budgetDefineDiffYear; }
            set { _budgetDefineDiffYear = value; }
        }
        static String _currencyPoint;
        internal static String _CurrencyPoint
        {
            get { return _currencyPoint; }
            set { _currencyPoint = value; }
        }

        static String _Post_DaumAddress_URL;
        internal static String Post_DaumAddress_URL
        {
            get { return _Post_DaumAddress_URL; }
            set { _Post_DaumAddress_URL = value; }
        }

        #endregion


        [STAThread]
        private void Application_Startup(object sender, System.Windows.StartupEventArgs e)
        {
            // This event happens on application start

            #region Application_Info

            ThisDeEnd = false;
            ThisReStart = false;

            // ProgramInfo Init
            ThisVersion = SystemVersion.NONE;
            ThisVersionNo = "2020";
            ThisVersionTitle = "UCMS Lite";
            ThisVersionUid = "";

            customerCanUsed = false;   // 메인화면 열리면 true로 변경
            _cusTelNo = "";
            _cusEmailAddress = "";

            // dsUcms 초기화
            dsUcmsApp = new DsUCMS();

            String fileUrlWholePath = Directory.GetCurrentDirectory();
            if (!fileUrlWholePath.EndsWith(@":\"))
                fileUrlWholePath += @"\";

            StrImageUrl = fileUrlWholePath + @"Images\";
            StrChristianUrl = fileUrlWholePath + @"ImagesChristian\"; 
            StrDocumentUrl = fileUrlWholePath + @"Document\";
            ThisDataServerType = DataServerType.None;

            dbConnectLocalDataHelperApp = null;
            dbCmdLocalHelperApp = null;
            dbCmdHelperApp = null;
            dbConnectDataHelperApp = null;

            _IsMemberJoin = false;
            customerID = "";

            IsMemberLogin = false;
            MemberLogin_ID = "";
            IsMemberLogin_S_Admin = false;
            ThisBackupAutoIs = false;
            ThisDeEnd = true;

            // 초기에는 백업위치 있지 않음

            // 프로그램 사용시간임시저장
            appDateTimeNowInit = DateTime.Now;
            Post_DaumAddress_URL = "http://post.example/Korea_DaumPost.htm";

            // IE 문서형태 버전 유지코드
            DefaultRespectDocType dfDocType = new DefaultRespectDocType();
            dfDocType.SetIE_MaxVersion_RegKey();

            #endregion
        }

        internal static ViewWindow.MainFrameWindow Get_App_MainFrameWindow()
        {
            ViewWindow.MainFrameWindow mainWindow = System.Windows.Application.Current.MainWindow as ViewWindow.MainFrameWindow;
            return mainWindow;
        }//

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            FbConnection.ClearAllPools();
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                window.Close();
            }

            if (!ThisDeEnd && ThisReStart)
            {
                System.Diagnostics.Process.Start(System.Windows.Application.ResourceAssembly.Location);
            }

            ThisDeEnd = true;
            System.Environment.Exit(0);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;

            this.Startup += new System.Windows.StartupEventHandler(this.Application_Startup);
            this.Exit += new System.Windows.ExitEventHandler(this.Application_Exit);
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.Application_DispatcherUnhandledException);
            this.StartupUri = new System.Uri("pack://application:,,,/ViewWindow/Frame/MainFrameWindow.xaml", System.UriKind.Absolute);

            Uri resourceLocater = new Uri("/U-CMS_2LK;component/app.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
