/*
 * Registers a new user from a WPF window. The window collects login, church, manager and
 * dashboard-site details, checks them locally, sends them to a remote WCF service, and then writes
 * them to the local database. The register button drives the flow in this order: agreement check,
 * m_ChristInfo_UpdateValide, mf_IsRegistedID for the duplicate-ID check, then mf_Regist_DB_Insert.
 * mf_Regist_DB_Insert builds a Hashtable of column values, calls mf_Regist_Customer and
 * mf_Customer_Info_Update, and finally runs the local master update. Every remote call
 * re-initialises, opens and closes a WcfService_CMS_M8 proxy. The field instance is shared by the
 * duplicate check and the registration call, while the info update creates its own.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.IO;

using ChurchManager.Library;
using ChurchManager.ViewWindow.WinEmbed;
using ChurchManager.ViewWindow.WinNetwork;
using ChurchWebServiceOldLibary;
using ServiceReference_CMS_Auth_M8 = ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8;
using System.Windows.Media.Imaging;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class _2501_AppRegistration : Window
    {
        /// <summary>
        /// Created on first use by mf_IsRegistedID or mf_Regist_Customer and reused after that.
        /// Each of those methods calls mInit_Proxy, opens _proxy and closes it again in a finally,
        /// so no proxy stays open between calls.
        /// </summary>
        WcfService_CMS_M8 wcf_cms_M8;

        /// <summary>
        /// Shows the version number, fills the licence box from an RTF file if one exists, and then
        /// clears every input field.
        /// </summary>
        public _2501_AppRegistration()
        {
            InitializeComponent();

            // 버전정보 표시
            textVersion_No.Text = App.ThisVersionNo.ToString();


            // 라이센스
            System.Windows.Documents.TextRange range;
            FileStream fStream;
            // The path is built from the process's current working directory, not the executable's
            // folder. If the program starts with a different working directory, the file is not
            // found and the licence box stays empty.
            if (File.Exists(System.IO.Directory.GetCurrentDirectory() + "\\licence.rtf"))
            {
                range = new System.Windows.Documents.TextRange(rtf_text.Document.ContentStart, rtf_text.Document.ContentEnd);
                fStream = new FileStream(System.IO.Directory.GetCurrentDirectory() + "\\licence.rtf", FileMode.OpenOrCreate);
                // TextRange.Load with DataFormats.Rtf replaces everything between ContentStart and
                // ContentEnd with the parsed RTF content.
                range.Load(fStream, System.Windows.DataFormats.Rtf);
                fStream.Close();
            }

            // Runs after InitializeComponent because it writes to the named controls that
            // InitializeComponent creates.
            m_Init_Data();
        }
        private void button_database_restore_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this window until the restore window closes.
            _2101_DataRestore win = new _2101_DataRestore();
            win.ShowDialog();
        }

        private void button_regist_Click(object sender, RoutedEventArgs e)
        {
            // 라이센스 동의 확인
            if (this.checkBox_Agree_register.IsChecked == false || this.checkBox_Agree_register.IsChecked == null)
            {
                // IsChecked is a nullable bool, so both the unchecked state (false) and the
                // indeterminate state (null) stop registration here.
                MessageBox.Show("이용약관에 동의해주세요.",
                        "약관동의", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                this.checkBox_Agree_register.Focus();
                return;
            }

            // 각 정보 값 유효성  체크
            if (!m_ChristInfo_UpdateValide())
            { // 사용자 정보 유효성 체크
                // The validator has already shown its own message and moved focus to the failing
                // field.
                return;
            }

            try
            {
                // Disabled while the network calls run so a second click cannot start a parallel
                // registration. The finally re-enables it on every exit path, including the early
                // returns.
                this.button_Regist_Go.IsEnabled = false;

                // 가입 아이디 중복 다시 확인
                if (!mf_IsRegistedID()) return;

                // 버전 및 데이터 서버 설정
                App.ThisVersion = SystemVersion.CMS2DEMO;
                // Set before mf_Regist_DB_Insert because that method reads App.ThisVersion into
                // C_DUTY and C_VERSION_CODE. Nothing here resets these values if a later step
                // fails.
                App.ThisDataServerType = DataServerType.FbEmbed;

                // mf_Regist_DB_Insert shows its own error message before returning false, so
                // nothing more is reported here.
                if (!mf_Regist_DB_Insert())
                { // CMS서버 회원가입
                    return;
                }

                // 나눔터 글자를 지움
                App.Get_App_MainFrameWindow().mSystem_DB_User_Check_Udate();

                // 2019.2.9 CMS 회원여부 확인
                Auth_LiteM8_Certification cmsM8_Certi = new Auth_LiteM8_Certification();
                // Runs only after both the remote registration and the local master update
                // succeeded. The certification object is passed by ref so the main window can fill
                // it in or replace it.
                App.Get_App_MainFrameWindow().mSystem_DB_User_M8_Certi_CheckUp(ref cmsM8_Certi);

                MessageBox.Show("사용자 등록이 완료 되엇습니다.\n\n" +
                "valvitia 교회관리 프로그램을\n이용하여 주셔서 감사합니다",
                "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // The window closes only on the success path. Every failure leaves it open with
                // the entered values still in place.
                this.Close();

            }
            catch (Exception ex)
            {
                // Reports whatever escapes the steps above, such as exceptions from the
                // main-window calls. The helper methods catch most of their own errors.
                MessageBox.Show("사용자 등록중 에러가 발생하였습니다.\n\n" + ex.Message,
                    "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.button_Regist_Go.IsEnabled = true;
            }
        }
        private void button_network_setup_Click(object sender, RoutedEventArgs e)
        {
            // Opens the admin login window with SystemVersion.NONE and an empty string, centred
            // and activated, and waits for it to close.
            _201_WinAdminLogin win = new _201_WinAdminLogin();
            win.mf_initialize(SystemVersion.NONE, false, "");
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            win.ShowActivated = true;
            win.ShowDialog();

            // If that window set App.IsMemberJoin, membership was settled there, so this
            // registration window is no longer needed.
            if (App.IsMemberJoin) this.Close();
        }

        /// <summary>
        /// Resets every input to empty and clears the image preview. It is called once, from the
        /// constructor.
        /// </summary>
        private void m_Init_Data()
        {
            // 2019.4.6 사용자정보 초기화
            this.textbox_C_ID.Text = "";
            this.passwordBox_C_PASSWD.Password = "";
            this.passwordBox_NEWRE_PASSWD.Password = "";
            this.textEdit_reg_mName.Text = "";
            this.textEdit_reg_mTel.Text = "";
            this.textEdit_reg_cEmail.Text = "";
            this.textEdit_reg_CropName.Text = "";
            this.textEdit_reg_CropNumber.Text = "";
            this.textEdit_reg_CeoName.Text = "";
            this.textEdit_reg_BizType.Text = "";
            this.textEdit_reg_BizClass.Text = "";
            this.textEdit_reg_Addr.Text = "";
            this.textEdit_reg_Tel.Text = "";
            this.textBox_reg_CropRegPic_Url.Text = "";
            // The preview is only filled later, when mf_Regist_DB_Insert loads the chosen file.
            this.image_CropRegPic.Source = null;

            // 대쉬보드 사이트 아이디
            this.textEdit_UCMS_Site_ID.Text = "";
            this.passwordBox_UCMS_Site_Pass.Password = "";
        }

        private void button_reg_CropRegPic_Attach_Click(object sender, RoutedEventArgs e)
        {
            // Uses a Windows Forms file dialog from WPF. Only the chosen path is stored here; the
            // image file itself is not read until registration.
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.AutoUpgradeEnabled = true;
            dlg.AddExtension = true;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "jpg";
            dlg.Title = "사업자(고유번호) 사본 이미지 선택";
            dlg.Filter = "이미지 파일(*.jpg; *.jpeg; *.gif; *.bmp; *.png)|*.jpg;*.jpeg;*.gif;*.bmp;*.png";
            dlg.SupportMultiDottedExtensions = false;
            dlg.Multiselect = false;

            // The whole window is disabled while the dialog is open. The re-enable sits after the
            // try/catch, so a dialog exception cannot leave the window disabled.
            this.IsEnabled = false;
            try
            {
                dlg.ShowDialog();
                // The dialog's result is not examined. On Cancel a new dialog's FileName is still
                // empty, so the previously chosen path is kept.
                if (String.IsNullOrWhiteSpace(dlg.FileName))
                {

                }
                else
                { // 이미지 읽기
                    this.textBox_reg_CropRegPic_Url.Text = dlg.FileName;
                }
            }
            catch
            {
            }
            this.IsEnabled = true;
        }

        /// <summary>
        /// 유효성 검사
        /// </summary>
        bool m_ChristInfo_UpdateValide()
        {
            // 아이디 유효성 6글자 이상 20글자 이하
            string sId = this.textbox_C_ID.Text.Trim().Replace("'", "");
            // The ID is trimmed and stripped of single quotes before every check, the same way it
            // is later sent. For example, "ab'cdef" becomes "abcdef", whose length of 6 passes.
            if (String.IsNullOrWhiteSpace(sId))
            {
                MessageBox.Show("아이디를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textbox_C_ID.Focus();
                return false;
            }
            // The accepted ID length is 6 to 20 characters inclusive, counted after trimming and
            // quote removal.
            if (sId.Length < 6)
            {
                MessageBox.Show("아이디를 6글자이상 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.textbox_C_ID.Focus();
                return false;
            }
            if (sId.Length > 20)
            {
                MessageBox.Show("아이디를 20글자 미만으로 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                this.textbox_C_ID.Focus();
                return false;
            }

            // 비밀번호 6글자 이상
            if (String.IsNullOrWhiteSpace(this.passwordBox_C_PASSWD.Password))
            { // 패스워드 빈문자
                // Password checks use the raw password with no trimming. "  abc " is not all
                // whitespace and has length 6, so it passes.
                MessageBox.Show("비밀번호를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.passwordBox_C_PASSWD.Focus();
                return false;
            }
            if (this.passwordBox_C_PASSWD.Password.Length < 6)
            { // 패스워드 6글자 이상
                MessageBox.Show("비밀번호를 6글자 이상 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.passwordBox_C_PASSWD.Focus();
                return false;
            }
            if (String.IsNullOrWhiteSpace(this.passwordBox_NEWRE_PASSWD.Password))
            { // 패스워드 재확인 빈문자
                MessageBox.Show("비밀번호 확인을 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.passwordBox_NEWRE_PASSWD.Focus();
                return false;
            }
            // The comparison is exact and case-sensitive. On a mismatch, focus returns to the
            // first password box rather than the confirmation box.
            if (this.passwordBox_NEWRE_PASSWD.Password != this.passwordBox_C_PASSWD.Password)
            { // 패스워드 일치 확인
                MessageBox.Show("비밀번호와 비밀번호확인 다릅니다.\n비밀번호를 확인하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.passwordBox_C_PASSWD.Focus();
                return false;
            }

            // 2019.6.3 교회정보 입력 빈문자 체크 추가 
            if (this.textEdit_reg_mName.Text.Trim().Length < 1)
            {
                // Minimum trimmed lengths: manager name 1, manager phone 6, church email 4, church
                // name 2, CEO name 2, address 8, phone 6. Email is checked only by length, so
                // "a@b." passes.
                MessageBox.Show("담당자 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_mName.Focus();
                return false;
            }
            if (this.textEdit_reg_mTel.Text.Trim().Length < 6)
            {
                MessageBox.Show("담당자 연락처 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_mTel.Focus();
                return false;
            }
            if (this.textEdit_reg_cEmail.Text.Trim().Length < 4)
            {
                MessageBox.Show("교회 이메일을 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_cEmail.Focus();
                return false;
            }

            // 2019.5.20 교회관리사이트 사이트 정보
            string str_site_id = this.textEdit_UCMS_Site_ID.Text.Trim();
            // No rule applies to the dashboard site ID or password. Empty values pass and are sent
            // as empty strings.
            string str_site_pass = this.passwordBox_UCMS_Site_Pass.Password;

            if (this.textEdit_reg_CropName.Text.Trim().Length < 2)
            {
                MessageBox.Show("교회명(상호)을 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_CropName.Focus();
                return false;
            }
            // Two conditions apply: Text with quotes removed must not be blank, and the string
            // form of EditValue must have at least 10 characters.
            if (String.IsNullOrWhiteSpace(this.textEdit_reg_CropNumber.Text.Replace("'", "")) || this.textEdit_reg_CropNumber.EditValue.ToString().Length < 10)
            {
                MessageBox.Show("사업자(고유) 번호를 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_CropNumber.Focus();
                return false;
            }
            if (this.textEdit_reg_CeoName.Text.Trim().Length < 2)
            {
                MessageBox.Show("대표자명을 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_CeoName.Focus();
                return false;
            }
            if (this.textEdit_reg_Addr.Text.Trim().Length <8)
            {
                MessageBox.Show("주소를 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_Addr.Focus();
                return false;
            }
            if (this.textEdit_reg_Tel.Text.Trim().Length < 6)
            {
                MessageBox.Show("전화번호 정확히 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_reg_Tel.Focus();
                return false;
            }
            // True only when every check above passes. Business type and business class are never
            // required.
            return true;
        }

        /// <summary>
        /// 사용자 가입 정보 DB 맵핑
        /// </summary>
        /// DB 필드명 : 
        ///             C_EMAIL, C_NAME, C_ADDRESS, C_STREET, C_MANAGER, 
        ///             C_DUTY, C_TEL_NO, C_TO_EMAIL, C_PASSWD, C_IP, 
        ///             C_NUMBER, C_CEO, C_BIZ_TYPE, C_BIZ_CLASS, C_M_TEL, 
        ///             C_M_EMAIL, C_M_DUTY, C_INFO_VERSION, C_INFO_VERSION_NUM, C_VERSION_CODE;
        bool mf_Regist_DB_Insert()
        {
            // Each key is added once with DBNull because Hashtable.Add throws on a duplicate key.
            // Later indexer assignments replace values, so any key left unassigned stays DBNull,
            // as C_STREET does.
            try
            {
                Hashtable cms_regist = new Hashtable();
                cms_regist.Add("C_EMAIL", DBNull.Value);
                cms_regist.Add("C_NAME", DBNull.Value);
                cms_regist.Add("C_ADDRESS", DBNull.Value);
                cms_regist.Add("C_STREET", DBNull.Value);
                cms_regist.Add("C_MANAGER", DBNull.Value);
                cms_regist.Add("C_DUTY", DBNull.Value);
                cms_regist.Add("C_TEL_NO", DBNull.Value);
                cms_regist.Add("C_TO_EMAIL", DBNull.Value);
                cms_regist.Add("C_PASSWD", DBNull.Value);
                cms_regist.Add("C_IP", DBNull.Value);
                cms_regist.Add("C_NUMBER", DBNull.Value);
                cms_regist.Add("C_CEO", DBNull.Value);
                cms_regist.Add("C_BIZ_TYPE", DBNull.Value);
                cms_regist.Add("C_BIZ_CLASS", DBNull.Value);
                cms_regist.Add("C_M_TEL", DBNull.Value);
                cms_regist.Add("C_M_EMAIL", DBNull.Value);
                cms_regist.Add("C_M_DUTY", DBNull.Value);
                cms_regist.Add("C_INFO_VERSION", DBNull.Value);
                cms_regist.Add("C_INFO_VERSION_NUM", DBNull.Value);
                cms_regist.Add("C_VERSION_CODE", DBNull.Value);

                cms_regist.Add("C_SITE_ID", DBNull.Value);
                cms_regist.Add("C_SITE_PASS", DBNull.Value);

                // 회원가입 정보 DB 맵핑
                string temp_pass = CommUtility.fConvertSHA_5(passwordBox_C_PASSWD.Password);
                // The account password goes into the table only as the string returned by
                // CommUtility.fConvertSHA_5. The local IP is captured once for C_IP.
                string tempIP = CommUtility.fGet_LocalIP();

                // C_EMAIL holds the login ID from textbox_C_ID, trimmed and quote-stripped just as
                // in validation and the duplicate check. The church email is stored separately in
                // C_TO_EMAIL.
                cms_regist["C_EMAIL"] = textbox_C_ID.Text.Trim().Replace("'", "");
                cms_regist["C_NAME"] = textEdit_reg_CropName.Text.Trim().Replace("'", "");
                // Newlines in the address become spaces, so "Line1\nLine2" is stored as "Line1
                // Line2". Quotes are not stripped from this field.
                cms_regist["C_ADDRESS"] = textEdit_reg_Addr.Text.Trim().Replace("\n"," ");
                cms_regist["C_STREET"] = DBNull.Value;
                cms_regist["C_TEL_NO"] = textEdit_reg_Tel.Text.Trim().Replace("'", "");
                cms_regist["C_TO_EMAIL"] = textEdit_reg_cEmail.Text.Trim().Replace("'", "");
                cms_regist["C_NUMBER"] = textEdit_reg_CropNumber.Text.Trim().Replace("'", "");
                cms_regist["C_CEO"] = textEdit_reg_CeoName.Text.Trim();
                cms_regist["C_BIZ_TYPE"] = textEdit_reg_BizType.Text.Trim();
                cms_regist["C_BIZ_CLASS"] = textEdit_reg_BizClass.Text.Trim();
                cms_regist["C_MANAGER"] = textEdit_reg_mName.Text.Trim();
                // Joins version, version code and version number with single spaces. With the
                // caller's setting this starts with "CMS2DEMO ".
                cms_regist["C_DUTY"] = App.ThisVersion.ToString().Trim() + " " + App.ThisVersionCode.ToString().Trim() + " " + App.ThisVersionNo.ToString().Trim();
                cms_regist["C_M_TEL"] = textEdit_reg_mTel.Text.Trim().Replace("'", "");
                // The form has no manager email or duty inputs, so both are sent as empty strings.
                cms_regist["C_M_EMAIL"] = "";
                cms_regist["C_M_DUTY"] = "";
                cms_regist["C_PASSWD"] = temp_pass;
                cms_regist["C_IP"] = tempIP;
                cms_regist["C_INFO_VERSION"] = App.ThisVersionCode.ToString().Trim();
                cms_regist["C_INFO_VERSION_NUM"] = App.ThisVersionNo.ToString().Trim();
                cms_regist["C_VERSION_CODE"] = App.ThisVersion.ToString().Trim();
                cms_regist["C_SITE_ID"] = textEdit_UCMS_Site_ID.Text.Trim().Replace("'", ""); // 사이트ID
                // The site password is stored exactly as typed, without conversion.
                cms_regist["C_SITE_PASS"] = passwordBox_UCMS_Site_Pass.Password.ToString();   // 사이트 PASS

                // 사용자 가입
                App_Member_SiteInfo site_info = new App_Member_SiteInfo();
                // Every value read back here was assigned a string above, so each ToString call
                // returns that string.
                site_info.c_site_id = cms_regist["C_SITE_ID"].ToString();
                site_info.c_site_pass = cms_regist["C_SITE_PASS"].ToString();

                // 사용자 정보
                App_Member_CropInfo crop_info = new App_Member_CropInfo();
                crop_info.c_name = cms_regist["C_NAME"].ToString();
                crop_info.c_address = cms_regist["C_ADDRESS"].ToString();
                crop_info.Telephone = cms_regist["C_TEL_NO"].ToString();
                crop_info.c_email = cms_regist["C_TO_EMAIL"].ToString();
                crop_info.c_number = cms_regist["C_NUMBER"].ToString();
                crop_info.CeoName = cms_regist["C_CEO"].ToString();
                crop_info.c_bizType = cms_regist["C_BIZ_TYPE"].ToString();
                crop_info.c_bizClass = cms_regist["C_BIZ_CLASS"].ToString();
                // By default no image is sent. Both fields change only when the chosen file is
                // encoded successfully below.
                crop_info.c_image_bm = null;
                crop_info.c_image_bm_update = false;

                // 이미지 처리
                if (this.textBox_reg_CropRegPic_Url.Text.Length > 0)
                {
                    try
                    {
                        // Loads the chosen file through an absolute-path Uri and shows it as the
                        // preview. The image is then re-encoded as a single JPEG frame whatever
                        // its original format, so a PNG is sent as JPEG bytes.
                        this.image_CropRegPic.Source = new BitmapImage(new Uri(this.textBox_reg_CropRegPic_Url.Text));
                        BitmapImage bm = this.image_CropRegPic.Source as BitmapImage;

                        // png, jpeg, jpg
                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(bm));
                        using (MemoryStream ms = new MemoryStream())
                        {
                            encoder.Save(ms);
                            // ToArray copies the encoded bytes out, so they remain valid after the
                            // using block disposes the stream.
                            crop_info.c_image_bm = ms.ToArray();
                            crop_info.c_image_bm_update = true;
                        }
                    }
                    catch (Exception ex_Img)
                    {
                        MessageBox.Show("사업자사본 이미지 등록중 에러가 발생하였습니다. 다시 시도하여 주세요.\n\n" + ex_Img.Message,
                            "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                        // An image failure aborts before any remote call, so nothing has been
                        // registered yet.
                        return false;
                    }
                }

                // 담당자 정보
                App_Member_ManagerInfo manager_info = new App_Member_ManagerInfo();
                // Manager data is copied out of the table so that the remote update and the local
                // update receive the same values.
                manager_info.m_name = cms_regist["C_MANAGER"].ToString();
                manager_info.Telephone = cms_regist["C_M_TEL"].ToString();
                manager_info.m_duty = cms_regist["C_M_DUTY"].ToString();
                manager_info.m_email = cms_regist["C_M_EMAIL"].ToString();


                // CMS 가입
                bool result = false;
                // Remote registration must succeed first. The remote info update and the local
                // master update run only after it.
                result = mf_Regist_Customer(cms_regist);
                if (result == false)
                {// CMS 괌리자망에 가입에 실패하면 중단
                    return false;
                }

                // 고객정보 입력
                mf_Customer_Info_Update(cms_regist, crop_info, manager_info, site_info);

                // 2019.5.15 상세정보 업데이트
                bool? fExecuteCont = false;
                // mf_Customer_Info_Update's return value is not checked. An exception thrown there
                // skips this local update, reaches the catch below, and makes this method return
                // false even though the remote registration already succeeded.
                App.dbCmdHelper.mCustomer_Master_Update(crop_info, manager_info, site_info, cms_regist["C_EMAIL"].ToString(), 
                                                        cms_regist["C_PASSWD"].ToString(), null, fExecuteCont, true, true); // 교패문 보이기, 과목관리 보이기

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message,
                    "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                // Any exception is shown with its message and reported as failure. The caller
                // stops without closing the window.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 신청정보 셋팅 후 CMS 서버에 등록을 신청
        /// - Hashtable 로 내용을 전송하고, 등록 성공여부를 반환
        /// </summary>
        /// <param name="arg_cms_reg">가입 정보</param>
        /// <remarks>
        /// 2019.3.19 CMS 이관
        /// </remarks>
        private bool mf_Regist_Customer(Hashtable arg_cms_reg)
        {
            // Creates the shared proxy wrapper if needed, re-initialises it, and opens it unless
            // it is already Opened. Only account and version keys are copied into the request;
            // business, manager and site fields are sent later by mf_Customer_Info_Update.
            try
            {
                if (wcf_cms_M8 == null)
                {
                    wcf_cms_M8 = new WcfService_CMS_M8();
                }
                wcf_cms_M8.mInit_Proxy();  // 2019.6.9 Proxy Close 추가
                // Open the service
                if (wcf_cms_M8._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    wcf_cms_M8._proxy.Open();
                }

                // CMS 관리자망 등록
                ServiceReference_CMS_Auth_M8.CMS_Auth_Regist newInfo = wcf_cms_M8._proxy.NewClass_CMS_Auth_Regist();
                // Both objects come from the proxy's factory method. The one held in getInfo is
                // replaced by the service response.
                ServiceReference_CMS_Auth_M8.CMS_Auth_Regist getInfo = wcf_cms_M8._proxy.NewClass_CMS_Auth_Regist();

                newInfo._Auth_Info_Table["C_EMAIL"] = arg_cms_reg["C_EMAIL"];
                newInfo._Auth_Info_Table["C_NAME"] = arg_cms_reg["C_NAME"];
                newInfo._Auth_Info_Table["C_ADDRESS"] = arg_cms_reg["C_ADDRESS"];
                newInfo._Auth_Info_Table["C_STREET"] = arg_cms_reg["C_STREET"];
                newInfo._Auth_Info_Table["C_MANAGER"] = arg_cms_reg["C_MANAGER"];
                newInfo._Auth_Info_Table["C_DUTY"] = arg_cms_reg["C_DUTY"];
                newInfo._Auth_Info_Table["C_TEL_NO"] = arg_cms_reg["C_TEL_NO"];
                newInfo._Auth_Info_Table["C_TO_EMAIL"] = arg_cms_reg["C_TO_EMAIL"];
                newInfo._Auth_Info_Table["C_PASSWD"] = ""; // 2019.5.23 암호화는 M8 라이브러리에서 자동으로 진행
                newInfo._Auth_Info_Table["C_IP"] = arg_cms_reg["C_IP"];
                newInfo._Auth_Info_Table["C_INFO_VERSION"] = arg_cms_reg["C_INFO_VERSION"];
                newInfo._Auth_Info_Table["C_INFO_VERSION_NUM"] = arg_cms_reg["C_INFO_VERSION_NUM"];
                newInfo._Auth_Info_Table["C_VERSION_CODE"] = arg_cms_reg["C_VERSION_CODE"];

                getInfo = wcf_cms_M8._proxy.CMS_Auth_Regist(newInfo);

                // 2018.3.21 M8 정식버전 값을 가져옴
                if (!String.IsNullOrWhiteSpace(getInfo._Auth_Regist_UID))
                {
                    // Any non-blank UID the service returns is stored in App.ThisVersionUid before
                    // the result flag is checked.
                    App.ThisVersionUid = getInfo._Auth_Regist_UID;
                }

                // CMS 등록에 실패하면 다시 설정해 주세요
                if (getInfo == null || getInfo.process_Result._ResultComplate == false)
                {
                    // A false _ResultComplate counts as failure. The message includes the
                    // service's _ResultMessage, and focus returns to the ID box.
                    MessageBox.Show("사용자 가입에 실패하였습니다.\n" +
                        "통신상태를 확인하신후 다시 시도하여 주세요\n\n" + getInfo.process_Result._ResultMessage);
                    this.textbox_C_ID.Focus();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from opening the proxy or from the call get the same failure message,
                // followed by the exception text.
                MessageBox.Show("사용자 가입에 실패하였습니다.\n통신상태를 확인하신후 다시 시도하여 주세요., \n\n" + ex.Message);
                this.textbox_C_ID.Focus();
                return false;
            }
            finally
            {
                // The finally closes the proxy on every path unless its state is already Closed.
                if (wcf_cms_M8._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    wcf_cms_M8._proxy.Close();
                }
            }

            // Reached only when the service reported success.
            return true;
        }

        /// <summary>
        /// 사용여부 체크
        /// </summary>
        private bool mf_IsRegistedID()
        {
            // Returns true only when the service reports success and also says the ID is not
            // registered. Any other response, including a failed result, shows the "already in
            // use" message and returns false.
            try
            {
                if (wcf_cms_M8 == null)
                {
                    wcf_cms_M8 = new WcfService_CMS_M8();
                }
                wcf_cms_M8.mInit_Proxy();  // 2019.6.9 Proxy Close 추가
                // Open the service
                if (wcf_cms_M8._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    wcf_cms_M8._proxy.Open();
                }

                // CMS 관리자망 아이디 중복 확인
                ServiceReference_CMS_Auth_M8.CMS_Auth_RegistedID getInfo = wcf_cms_M8._proxy.NewClass_CMS_Auth_RegistedID();
                ServiceReference_CMS_Auth_M8.CMS_Auth_RegistedID setInfo = wcf_cms_M8._proxy.NewClass_CMS_Auth_RegistedID();

                // The ID is normalised exactly as in validation and C_EMAIL, so the ID being
                // checked is the same one that gets registered.
                setInfo._Auth_Id = textbox_C_ID.Text.Trim().Replace("'", "");

                getInfo = wcf_cms_M8._proxy.CMS_Auth_RegistedID(setInfo);

                if (getInfo == null)
                {
                    MessageBox.Show("사용자설정 처리에 실패하였습니다. 인터넷접속 상태를 확인 하신후 다시 시도하여 주세요");
                    return false;
                }

                if (getInfo.process_Result._ResultComplate && getInfo._Auth_Is_RegistedID == false)
                { // 중복ID 아님
                    return true;
                }
                else
                { // 중복ID
                    // This branch also covers the case where _ResultComplate is false, not only a
                    // genuine duplicate.
                    MessageBox.Show("이미 사용중인 아이디 입니다. 다른 아이디를 입력하여 주세요.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // After an exception, execution falls through to the final return false, so the
                // caller stops the registration.
                MessageBox.Show("사용자 설정에 실패하였습니다.\n인터넷 상태를 확인하신후 다시 시도하여 주세요., \n\n" + ex.Message);
                this.textbox_C_ID.Focus();
            }
            finally
            {
                if (wcf_cms_M8._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    wcf_cms_M8._proxy.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// 홈피로 이동 -  교회관리
        /// </summary>
        private void Button_Homepage_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to the main frame window's home page opener.
            App.Get_App_MainFrameWindow().fn_App_HomePage_Open();
        }

        /// <summary>
        /// 관리자 망에 사용자 정보 DB CRUD
        /// </summary>
        /// <remarks>
        /// 2019.3.26 CMS 이관
        /// </remarks>
        private bool mf_Customer_Info_Update(Hashtable arg_cms_reg, App_Member_CropInfo arg_cropInfo, App_Member_ManagerInfo arg_managerInfo, App_Member_SiteInfo arg_SiteInfo)
        {
            // Sends three separate updates in sequence: version policy, site info, then church and
            // manager info. Each update is keyed by the login ID with a null UID and uses its own
            // open-call-close cycle on a proxy instance local to this method. None of the blocks
            // catches exceptions, so a failure skips the remaining updates and propagates to the
            // caller.
            WcfService_CMS_M8 wcf_CMS_M8 = new WcfService_CMS_M8();

            try
            {
                wcf_CMS_M8.mInit_Proxy();
                // Open the service
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    wcf_CMS_M8._proxy.Open();
                }

                // 2019.5.12 - 정책관리 업데이트

                ServiceReference_CMS_Auth_M8.CMS2_Auth_Version _newInfo = wcf_CMS_M8._proxy.NewClass_CMS2_Auth_Version();
                ServiceReference_CMS_Auth_M8.CMS2_Auth_Version _getInfo = wcf_CMS_M8._proxy.NewClass_CMS2_Auth_Version();

                _newInfo._Auth_Id = arg_cms_reg["C_EMAIL"].ToString();
                _newInfo._Auth_Uid = null;
                _newInfo._Auth_Group = App.ThisVersionCode.ToString();
                // The group and version are the App-wide values the register button set before
                // registration.
                _newInfo._Auth_Version = App.ThisVersion.ToString();

                
                wcf_CMS_M8._proxy.CMS2_Auth_Version_Update(_newInfo);
            }
            finally
            {
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    wcf_CMS_M8._proxy.Close();
                }

            }
            try
            {
                // mInit_Proxy is called again because the previous block's finally closed the
                // proxy, and a closed WCF communication object cannot be opened again.
                wcf_CMS_M8.mInit_Proxy();
                // Open the service
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    wcf_CMS_M8._proxy.Open();
                }

                // 2019.3.26 사이트 정보 전송
                ServiceReference_CMS_Auth_M8.CMS2_Auth_SiteInfo _newInfo = wcf_CMS_M8._proxy.NewClass_CMS2_Auth_SiteInfo();
                ServiceReference_CMS_Auth_M8.CMS2_Auth_SiteInfo _getInfo = wcf_CMS_M8._proxy.NewClass_CMS2_Auth_SiteInfo();

                _newInfo._Auth_Id = arg_cms_reg["C_EMAIL"].ToString();
                _newInfo._Auth_Uid = null;

                _newInfo.site_info["C_S_ID"] = arg_SiteInfo.c_site_id;
                // The site password goes out exactly as typed in the form, and the ID as trimmed
                // and quote-stripped.
                _newInfo.site_info["C_S_PASS"] = arg_SiteInfo.c_site_pass;

                wcf_CMS_M8._proxy.CMS2_Auth_SiteInfo_Update(_newInfo);
            }
            finally
            {
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    wcf_CMS_M8._proxy.Close();
                }

            }
            try
            {
                // This third cycle follows the same re-initialise, open, call and close pattern as
                // the two before it.
                wcf_CMS_M8.mInit_Proxy();
                // Open the service
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    wcf_CMS_M8._proxy.Open();
                }

                // CMS 관리자망 사용자 정보 업데이트
                ServiceReference_CMS_Auth_M8.CMS_Auth_CropInfo _newInfo = wcf_CMS_M8._proxy.NewClass_CMS_Auth_CropInfo();
                ServiceReference_CMS_Auth_M8.CMS_Auth_CropInfo _getInfo = wcf_CMS_M8._proxy.NewClass_CMS_Auth_CropInfo();

                _newInfo._Auth_Id = arg_cms_reg["C_EMAIL"].ToString();
                _newInfo._Auth_Uid = null;

                _newInfo.crop_info["C_NAME"] = arg_cropInfo.c_name;
                _newInfo.crop_info["C_ADDRESS"] = arg_cropInfo.c_address;
                // C_STREET is sent here as an empty string, while the registration call sent it as
                // DBNull.
                _newInfo.crop_info["C_STREET"] = "";
                _newInfo.crop_info["C_TEL_NO"] = arg_cropInfo.Telephone;
                _newInfo.crop_info["C_TO_EMAIL"] = arg_cropInfo.c_email;
                _newInfo.crop_info["C_NUMBER"] = arg_cropInfo.c_number;
                _newInfo.crop_info["C_CEO"] = arg_cropInfo.CeoName;
                _newInfo.crop_info["C_BIZ_TYPE"] = arg_cropInfo.c_bizType;
                _newInfo.crop_info["C_BIZ_CLASS"] = arg_cropInfo.c_bizClass;

                // The manager duty and email values are the empty strings set in
                // mf_Regist_DB_Insert.
                _newInfo.manager_info["C_MANAGER"] = arg_managerInfo.m_name;
                _newInfo.manager_info["C_M_DUTY"] = arg_managerInfo.m_duty;
                _newInfo.manager_info["C_M_TEL"] = arg_managerInfo.Telephone;
                _newInfo.manager_info["C_M_EMAIL"] = arg_managerInfo.m_email;

                wcf_CMS_M8._proxy.CMS_Auth_CropInfo_Update(_newInfo);
            }
            finally
            {
                if (wcf_CMS_M8._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    wcf_CMS_M8._proxy.Close();
                }

            }
            
            // Returns true whenever all three calls complete without throwing. A failure always
            // surfaces as an exception rather than as false.
            return true;
        }

    }
}
