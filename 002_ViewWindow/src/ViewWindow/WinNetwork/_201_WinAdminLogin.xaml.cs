/*
 * Admin login window that works in two stages. First, mf_ConnectInfo_Select takes a connect ID,
 * points the app at the embedded database, runs the main frame window's certification and
 * network-info checks, saves the ID and calls mf_initialize to lay out the login stage for
 * App.ThisVersion. Next, button_Login_Click runs mf_Admin_Login_Process, which switches App to the
 * network database, hashes the password and verifies the ID against the customer master or the
 * manager table. The results are written into App's static fields, and the window closes only on a
 * successful login.
 */
using ChurchManager.Library;
using DevExpress.Xpf.RichEdit;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;
using System.Security.Cryptography;

namespace ChurchManager.ViewWindow.WinNetwork
{
    /// <summary>
    /// _201_WinAdminLogin.xaml에 대한 상호 작용 논리 
    /// </summary>
    public partial class _201_WinAdminLogin : Window
    {
        /// <summary>
        /// Set only by the constructor that takes isValideReStart; when true, a successful account
        /// connection ends with the application flagged to restart and shut down.
        /// </summary>
        private bool flg_ValideReStart;

        #region 초기화작업

        public _201_WinAdminLogin()
        {
            InitializeComponent();
            this.textBlock_AppName.Text = App.ThisVersionTitle;
            this.textBlock_Version.Text = "V." + App.ThisVersionNo;
        }

        public _201_WinAdminLogin(bool isValideReStart)
        {
            InitializeComponent();
            this.textBlock_AppName.Text = App.ThisVersionTitle;
            this.textBlock_Version.Text = "V." + App.ThisVersionNo;
            this.flg_ValideReStart = isValideReStart;
        }

        /// <summary>
        /// Always resets the controls first, then applies the layout for argVersion. NONE enables
        /// only the connect panel. CMS2NTA fixes the type to Admin, prefills the login ID from
        /// argConnectId, applies argIsAutoLogin and focuses the password. CMS2NTG selects SubAdmin,
        /// hides auto-login, clears the ID and focuses it. Any other value keeps the reset state.
        /// </summary>
        internal void mf_initialize(SystemVersion argVersion, bool argIsAutoLogin, string argConnectId)
        {
            mf_initialize_Compoment();
           
            switch (argVersion)
            {
                case SystemVersion.NONE:
                    this.textEdit_Connect_Id.Text = "";
                    this.textEdit_Connect_Id.IsReadOnly = false;
                    this.button_Connect_Id.Visibility = System.Windows.Visibility.Visible;

                    this.stackPanel_Connect.IsEnabled = true;
                    this.stackPanel_Login.IsEnabled = false;
                    break;

                case SystemVersion.CMS2NTA:
                    this.textEdit_Connect_Id.Text = argConnectId;
                    this.textEdit_Connect_Id.IsReadOnly = false;
                    this.button_Connect_Id.Visibility = System.Windows.Visibility.Hidden;

                    // The auto-login checkbox mirrors argIsAutoLogin and is shown only in this
                    // layout.
                    if (argIsAutoLogin)
                    {
                        this.checkBoxAutoLogin.IsChecked = true;
                    }
                    else
                    {
                        this.checkBoxAutoLogin.IsChecked = false;
                    }
                    this.checkBoxAutoLogin.Visibility = System.Windows.Visibility.Visible;

                    this.button_Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

                    this.radioButton_Type_Admin.IsChecked = true;
                    this.radioButton_Type_Admin.IsEnabled = true;

                    this.radioButton_Type_SubAdmin.IsChecked = false;
                    this.radioButton_Type_SubAdmin.IsEnabled = false;
                    // The SubAdmin option is hidden and disabled here, so this layout can only log
                    // in through the Admin option.
                    this.radioButton_Type_SubAdmin.Visibility = Visibility.Hidden;

                    this.stackPanel_Connect.Visibility = System.Windows.Visibility.Visible;
                    this.stackPanel_Login.Visibility = System.Windows.Visibility.Visible;

                    this.stackPanel_Connect.IsEnabled = false;
                    this.stackPanel_Login.IsEnabled = true;

                    this.textEdit_AdminId.Text = argConnectId;
                    this.passwordBox_C_PASSWD.Password = "";
                    this.passwordBox_C_PASSWD.Focus();
                    break;

                case SystemVersion.CMS2NTG:
                    this.textEdit_Connect_Id.Text = argConnectId;
                    this.textEdit_Connect_Id.IsReadOnly = false;
                    this.button_Connect_Id.Visibility = System.Windows.Visibility.Hidden;

                    this.checkBoxAutoLogin.IsChecked = false;
                    this.checkBoxAutoLogin.Visibility = System.Windows.Visibility.Hidden;

                    this.button_Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

                    this.radioButton_Type_Admin.IsChecked = false;
                    this.radioButton_Type_Admin.IsEnabled = true;

                    this.radioButton_Type_SubAdmin.IsChecked = true;
                    this.radioButton_Type_SubAdmin.IsEnabled = true;
                    this.radioButton_Type_SubAdmin.Visibility = Visibility.Visible;

                    this.stackPanel_Connect.Visibility = System.Windows.Visibility.Visible;
                    this.stackPanel_Login.Visibility = System.Windows.Visibility.Visible;

                    this.stackPanel_Connect.IsEnabled = false;
                    this.stackPanel_Login.IsEnabled = true;

                    this.textEdit_AdminId.Text = "";
                    this.passwordBox_C_PASSWD.Password = "";
                    this.textEdit_AdminId.Focus();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 초기화 작업
        /// </summary>
        private void mf_initialize_Compoment()
        {
            this.textEdit_Connect_Id.Text = "";
            this.button_Connect_Id.Visibility = System.Windows.Visibility.Visible;

            // Null clears both radio buttons, so neither login type is selected until a version
            // layout runs.
            this.radioButton_Type_Admin.IsChecked = null;
            this.radioButton_Type_SubAdmin.IsChecked = null;
            this.textEdit_AdminId.Text = "";
            this.passwordBox_C_PASSWD.Password = "";
            this.checkBoxAutoLogin.IsChecked = false;
            this.checkBoxAutoLogin.Visibility = System.Windows.Visibility.Visible;

            this.button_Login.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;

            this.stackPanel_Connect.IsEnabled = true;
            this.stackPanel_Login.IsEnabled = true;
        }

        private bool mf_Valide_Account_Connect()
        {
            return false;
        }

        #endregion

        #region 로그인 프로세스 작업

        private bool mf_Admin_Login_Process()
        {
            // Apostrophes are removed before the emptiness test, so an ID typed only as
            // apostrophes counts as empty; the same removal is applied when LoginIDName is built
            // below.
            if (string.IsNullOrEmpty(this.textEdit_AdminId.Text.Replace("'", "")))
            {
                MessageBox.Show("아이디를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (string.IsNullOrEmpty(this.passwordBox_C_PASSWD.Password))
            {
                MessageBox.Show("비밀번호를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }


            // IsSubAdmin ends up true only when the Admin option is checked; with SubAdmin
            // checked, or neither, it stays false. True routes to the customer master check and
            // false to the manager table check.
            bool IsSubAdmin = false;



            if (this.radioButton_Type_SubAdmin.IsChecked == true)
            {
                IsSubAdmin = false;
            }
            if (this.radioButton_Type_Admin.IsChecked == true)
            {
                IsSubAdmin = true;
            }
            // The global connection and command helpers are replaced with network-server ones
            // before any query. Every dbCmdHelper call below, including the encoding lookup,
            // therefore goes to that server, and the new helpers stay in place whatever the login
            // outcome.
            App.ThisDataServerType = DataServerType.FbNetwork;
            App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
            App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);



            bool RETURN_RESULT = false;
            string LoginIDName = this.textEdit_AdminId.Text.Trim().Replace("'", "");
            string LoginPasswd_First = this.passwordBox_C_PASSWD.Password;

            // The stored password encoding type picks the hash: MD5 when it reports MD5, and
            // fConvertSHA_5 for any other value. The ID/password checks below compare this hashed
            // string, not the raw password.
            EmTextEncodingType tmpCustomerTextEncodingType = App.dbCmdHelper.mCustomer_PWD_TextIncodingType();
            string tmpCtmPasswordInput;
            if (tmpCustomerTextEncodingType == EmTextEncodingType.MD5)
            {
                tmpCtmPasswordInput = CommUtility.fConvertMD5(LoginPasswd_First);
            }
            else
            {
                tmpCtmPasswordInput = CommUtility.fConvertSHA_5(LoginPasswd_First);
            }

            CommUtility.fGet_LocalIP();


            if (IsSubAdmin == true)
            {
                // The ID is checked on its own before the password, so an unknown ID and a wrong
                // password produce different messages.
                bool resultCheckID = App.dbCmdHelper.mCustomer_Master_CheckID(LoginIDName);
                if (resultCheckID == false)
                {
                    MessageBox.Show("등록된 ID가 아닙니다.\nID를 확인하시고 다시 시도하여주세요");
                    return false;
                }
                bool resultCheckPwd = App.dbCmdHelper.mCustomer_Master_CheckID_PWD(LoginIDName, tmpCtmPasswordInput);

                if (resultCheckPwd == false)
                {
                    App.IsMemberLogin = false;
                    MessageBox.Show("패스워드가 다릅니다. 패스워드를 확인하시고 다시 시도하여주세요");
                    return false;
                }


                // Only this branch saves the auto-login choice, both to the database and to
                // App.IsMemberAutoLogin; the other branch leaves them unchanged.
                if (this.checkBoxAutoLogin != null && this.checkBoxAutoLogin.IsChecked == true)
                {
                    App.dbCmdHelper.mCustomer_AutoLogin(true);
                    App.IsMemberAutoLogin = true;
                }
                else
                {
                    App.dbCmdHelper.mCustomer_AutoLogin(false);
                    App.IsMemberAutoLogin = false;
                }
                App.IsMemberLogin = true;
                App.IsMemberLogin_S_Admin = IsSubAdmin;
                App.MemberLogin_ID = LoginIDName;

                RETURN_RESULT = true;
            }
            else
            {
                // The manager helper is built on the same connection helper just created, so both
                // branches query the network server.
                ChurchManager.Library.DbCmdHelper_Manager dbCmdManager = new DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);

                bool isID = dbCmdManager.fManager_IsID_Select(LoginIDName);
                if (isID == false)
                {
                    MessageBox.Show("아이디가 맞지 않습니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    this.textEdit_AdminId.Focus();
                    return false;
                }

                bool isPwd = dbCmdManager.fManager_IsPwd_Select(LoginIDName, tmpCtmPasswordInput);

                if (isPwd == false)
                {
                    MessageBox.Show("패스워드가 맞지 않습니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    this.passwordBox_C_PASSWD.Focus();
                    return false;
                }

                // On success both branches set the same App login fields; IsMemberLogin_S_Admin
                // receives IsSubAdmin, which is false in this branch.
                App.IsMemberLogin = true;
                App.IsMemberLogin_S_Admin = IsSubAdmin;
                App.MemberLogin_ID = LoginIDName;

                RETURN_RESULT = true;
            }

            return RETURN_RESULT;
        }
        #endregion

        #region 로그인 버튼

        private void button_Login_Click(object sender, RoutedEventArgs e)
        {
            // Login is refused while App.ThisVersion is NONE, the state in which mf_initialize
            // leaves only the connect panel enabled.
            if (App.ThisVersion == SystemVersion.NONE)
            {
                MessageBox.Show("계정인증 후 로그인하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            try
            {
                this.IsEnabled = false;
                // Invoking an empty delegate synchronously lets the dispatcher process work
                // already queued at Normal priority or higher before the blocking login call
                // begins.
                this.Dispatcher.Invoke(new ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.Normal, null);

                bool blnResult = mf_Admin_Login_Process();

                if (blnResult)
                {
                    // The window closes only on success; a false result leaves it open with the
                    // message the login process already showed. Exceptions are reported below, and
                    // finally re-enables the window in every case.
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("로그인중 에러가 발생하였습니다.\n에러가 계속되면 고객센터에 연락주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        #endregion

        #region Event


        /// <summary>
        /// Enter in any field wired to this handler triggers the login with null arguments, which
        /// the click handler never reads; Handled stays false so the key continues to other
        /// handlers.
        /// </summary>
        private void input_Event_PreViewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_Login_Click(null, null);
            }
            e.Handled = false;
        }

        private void radioButton_Type_Admin_Checked(object sender, RoutedEventArgs e)
        {
            // Calls with a null sender do nothing; otherwise selecting Admin copies the connect ID
            // into the login ID and moves focus to the password.
            if (sender == null) return;

            this.textEdit_AdminId.Text = this.textEdit_Connect_Id.Text.Trim();
            this.passwordBox_C_PASSWD.Focus();
        }

        private void radioButton_Type_SubAdmin_Checked(object sender, RoutedEventArgs e)
        {
            // Selecting SubAdmin clears the login ID and moves focus to the password; calls with a
            // null sender do nothing.
            if (sender == null) return;

            this.textEdit_AdminId.Text = "";
            this.passwordBox_C_PASSWD.Focus();
        }


        #endregion

        #region 사용자 데이터베이스 정보


        private void button_Connect_Id_Click(object sender, RoutedEventArgs e)
        {
            mf_ConnectInfo_Select();
        }


        private void mf_ConnectInfo_Select()
        {
            try
            {

                this.IsEnabled = false;
                this.Dispatcher.Invoke(new ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.Normal, null);

                string tmpConnectId = this.textEdit_Connect_Id.Text.Trim();

                // An empty ID returns early; the finally block still re-enables the window.
                if (string.IsNullOrEmpty(tmpConnectId))
                {
                    MessageBox.Show("접속계정을 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                //접속에 필요한 건 접속ID밖에 없음... FireBird데이터 연결에 필요한 게 접속ID밖에 없음.
                App.ThisDataServerType = DataServerType.FbEmbed;
                // App is switched to the embedded database and its helpers are rebuilt before
                // customerID is set and any certification query runs; these assignments stay in
                // effect even if a later step fails.
                App.dbConnectDataHelper = new DbConnectorHelper(App.ThisDataServerType);
                App.dbCmdHelper = new DbCmdHelper(App.dbConnectDataHelper);
                App.customerID = tmpConnectId;

                ChurchManager.Library.Auth_LiteM8_Certification dao = new ChurchManager.Library.Auth_LiteM8_Certification();

                // Fresh certification data is initialised and written with
                // auth_LiteM8_Certi_Update before the main frame window checks it; dao is passed
                // by reference, so the check can replace it.
                dao._mInit_Data();

                App.dbCmdHelper.auth_LiteM8_Certi_Update(dao);


                Hashtable result = App.Get_App_MainFrameWindow().mSystem_DB_User_M8_Certi_CheckUp(ref dao);

                // The result tables are read with as bool?, so a missing or non-boolean "error"
                // entry counts as success; only an explicit true stops the connection and shows
                // its message.
                if ((result["error"] as bool?) == true)
                {
                    MessageBox.Show(result["message"].ToString() + "\n다시 시도하여 주세요.", "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                Hashtable nwConInfo_HstResult = App.Get_App_MainFrameWindow().mSystem_DB_NetworkConnectInfo_Select();
                if ((nwConInfo_HstResult["error"] as bool?) == true)
                {
                    MessageBox.Show(nwConInfo_HstResult["message"].ToString() + "\n다시 시도하여 주세요.", "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Once both checks pass, the connect ID is saved to the customer master. The
                // controls are then re-laid out for App.ThisVersion as it stands after those
                // checks.
                App.dbCmdHelper.mCustomer_Master_Update(null, null, null, tmpConnectId, "", "", false, true, true);
                App.Get_App_MainFrameWindow().mSystem_DB_User_Check_Udate();

                this.mf_initialize(App.ThisVersion, false, tmpConnectId);
                App.IsMemberJoin = true;

                MessageBox.Show("계정인증에 성공하였습니다.\n로그인하여 주세요.\n", "", MessageBoxButton.OK, MessageBoxImage.Information);


                // With the restart flag set, the app is marked to restart rather than end and is
                // shut down right after the success message.
                if (flg_ValideReStart)
                {
                    App.ThisDeEnd = false;
                    App.ThisReStart = true;
                    CommUtility.f_App_Terminate_Shutdown();
                }
            }
            catch (Exception ex)
            {
                // Any exception aborts the connection with a warning; state already assigned
                // above, such as the App helpers and customerID, is not rolled back.
                MessageBox.Show("계정인증에 실패하였습니다.\n접속계정을 확인하여 주세요.\n\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }
        #endregion

        #region 버튼

        /// <summary>
        /// Both buttons open the vendor's web pages through Process.Start, the first an application
        /// board page and the second the home page.
        /// </summary>
        private void button_InfoView_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.vendor.example/bbs/board.php?bo_table=application");
        }

        private void button_HomepageView_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.vendor.example");
        }

        #endregion
    }
}
