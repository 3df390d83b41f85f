/*
 * Backs a WPF settings panel whose side menu switches between account settings, church
 * registration info, two lazily created sub-pages, and database backup, restore and reset. The
 * constructor shows or hides menu parts by App.ThisDataServerType and App.ThisVersion, loads every
 * section through m_Initialize_Control, then selects the admin tab. Loaders copy values from
 * App.dbCmdHelper and App static properties into the controls. Save handlers validate the
 * controls, write to the local database through App.dbCmdHelper, push some of the same values to
 * the WcfService_CMS_M8 web service, and then reload. The cropInfo and managerInfo fields hold the
 * last church data read by m_Init_Church.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using System.Windows.Threading;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using ChurchManager.Library;
using ChurchWebServiceOldLibary;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1502_Config_Sysetm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1502_Config_Sysetm : UserControl
    {
        //교회기본 가져온 데이터 저장 위치
        App_Member_CropInfo cropInfo;
        //교회 관리자 가져온 데이터 저장 위치
        App_Member_ManagerInfo managerInfo;

        /// <summary>
        /// Holds the CommandParameter of the last menu button passed to btn_Click ("a1" to "a4");
        /// only btn_Click's switch reads it.
        /// </summary>
        string selected_CmdMenu;

        /// <summary>
        /// Created the first time "a2" is selected and kept, so later visits to that tab reuse the
        /// same ConfigAdminPage instead of building a new one.
        /// </summary>
        ConfigAdminPage control_1503;

        /// <summary>
        /// Created the first time "a3" is selected and kept, so later visits to that tab reuse the
        /// same AccountConfigPage.
        /// </summary>
        AccountConfigPage control_1501;

        #region >> m_Init_Admin(), mUser_CustomerInfo_Select(), mUser_CustomerInfo_Update() : 관리자 설정(계정정보)

        /// <summary>
        /// Blanks every account field before mUser_CustomerInfo_Select refills them, so if the
        /// site-info read throws, the site ID and password boxes stay empty instead of keeping old
        /// values.
        /// </summary>
        private void m_Init_Admin()
        {
            textBlock_C_ID.Text = "";
            passwordBox_NEW_PASSWD.Password = "";
            passwordBox_NEWRE_PASSWD.Password = "";
            checkBoxAutoLogin.IsChecked = false;

            //U-CMS Site 아이디/비번
            textEdit_UCMS_Site_ID.Text = "";
            passwordBox_UCMS_Site_Pass.Password = "";

            //고객정보
            mUser_CustomerInfo_Select();
        }

        /// <summary>
        /// 고객정보를 가져온다
        /// </summary>
        private void mUser_CustomerInfo_Select()
        {
            // The two new-password boxes are always cleared on load, so a typed password never
            // survives a reload.
            textBlock_C_ID.Text = App.customerID;
            passwordBox_NEW_PASSWD.Password = "";
            passwordBox_NEWRE_PASSWD.Password = "";
            checkBoxAutoLogin.IsChecked = App.IsMemberAutoLogin;
            
            // siteInfo is passed to mCustomer_SiteInfo_Select and its fields are read afterwards,
            // so the helper fills this object in place.
            App_Member_SiteInfo siteInfo = new App_Member_SiteInfo();

            //DB에서 값얻어오기
            App.dbCmdHelper.mCustomer_SiteInfo_Select(siteInfo);

            textEdit_UCMS_Site_ID.Text = siteInfo.c_site_id;
            passwordBox_UCMS_Site_Pass.Password = siteInfo.c_site_pass;
            
        }

        /// <summary>
        /// Returns the text for the caller to show: an error text for failed checks, "" after an
        /// exception it has already reported itself, or a success text. button_AdminMody_Click
        /// skips blank results, so the user never sees two messages.
        /// </summary>
        private string mUser_CustomerInfo_Update()
        {
            string _customerID = App.customerID.Trim();

            // -- 고객아이디 검사
            if (string.IsNullOrWhiteSpace(_customerID))
            {
                textBlock_C_ID.Focus();
                return "잘못된 접근입니다. 프로그램(ID)가 없습니다.\n" + "프로그램을 재실행후 시도하여 주세요.";
            }

            // -- 신규 패스워드 적용
            string sNEWPASSWD = null;
            // A blank new-password box means "keep the current password"; only a non-blank entry
            // is checked and converted.
            if (!string.IsNullOrWhiteSpace(passwordBox_NEW_PASSWD.Password))
            {
                // Length > 5 means at least six characters: "abc12" (5) is rejected with a focus
                // move, "abc123" (6) is accepted. The blank test here is already guaranteed by the
                // enclosing condition.
                if (!string.IsNullOrWhiteSpace(passwordBox_NEW_PASSWD.Password) && passwordBox_NEW_PASSWD.Password.Length > 5)
                {
                    // The value returned by CommUtility.fConvertSHA_5, not the typed text, is what
                    // gets written to the database.
                    sNEWPASSWD = CommUtility.fConvertSHA_5(passwordBox_NEW_PASSWD.Password);
                }
                else
                {
                    passwordBox_NEW_PASSWD.Focus();
                    return "신규 비밀번호를 확인하여 주세요.\n 비밀번호는 6글자 이상 입력하여 주세요.";
                }
            }


            try
            {
                if (!string.IsNullOrWhiteSpace(sNEWPASSWD))
                {
                    // The password is written before the auto-login flag, so if the flag write
                    // throws, the password change has already been stored while the catch reports
                    // an error.
                    App.dbCmdHelper.mCustomer_Master_PWD_Update(sNEWPASSWD);
                }

                //프로그램 시작시 로그인창 패스여부
                if (checkBoxAutoLogin.IsChecked == true)
                {
                    // The database flag and App.IsMemberAutoLogin are set together so the
                    // in-memory setting matches what was stored.
                    App.dbCmdHelper.mCustomer_AutoLogin(true);
                    App.IsMemberAutoLogin = true;
                }
                else
                {
                    App.dbCmdHelper.mCustomer_AutoLogin(false);
                    App.IsMemberAutoLogin = false;
                }
                
                //정보 다시 가져오기
                this.m_Initialize_Control();
            }
            catch (Exception ex)
            {
                // The error is shown here and "" is returned so the caller's message check shows
                // nothing more.
                MessageBox.Show(ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                return "";
            }

            return "변경되었습니다.";
        }
        #endregion

        /// <summary>
        /// Returns true unconditionally, so the guard in button_AdminMody_Click never stops the
        /// update.
        /// </summary>
        private bool mUser_LoginProc()
        {
            return true;
        }

        private void button_AdminMody_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate check box is turned into an explicit false so the display matches
            // the "off" branch the update takes for anything but true.
            if (checkBoxAutoLogin.IsChecked == null)
            {
                checkBoxAutoLogin.IsChecked = false;
            }
            if (!mUser_LoginProc())
            {
                return;
            }

            // Disables the whole panel during the update to block repeat clicks; the finally
            // re-enables it even if something outside the update's own catch throws.
            this.IsEnabled = false;
            string message;
            try
            {
                message = this.mUser_CustomerInfo_Update();

                // A blank result means the error was already shown inside
                // mUser_CustomerInfo_Update.
                if (!string.IsNullOrWhiteSpace(message))
                {
                    MessageBox.Show(message, "", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            finally
            {
                this.IsEnabled = true;
            }

        }

        #region >> button_HomepageMody_Click() :  U-CMS 홈페이지  수정

        private void button_HomepageMody_Click(object sender, RoutedEventArgs e)
        {
            this.fn_homepageMody_Process();
        }

        /// <summary>
        /// Validates the homepage ID and password, saves them to the local database, then sends
        /// them to the web service. The web step runs even when the local save failed.
        /// </summary>
        private void fn_homepageMody_Process()
        {
            string tmp_id = textEdit_UCMS_Site_ID.Text.Trim();
            string tmp_pass = passwordBox_UCMS_Site_Pass.Password;


            /// 아이디/비번 확인
            if (tmp_id.Length < 3)
            {
                MessageBox.Show("교회관리시스템 홈페이지 아이디를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The password is not trimmed. Empty is rejected here, lengths 1 and 2 by the next
            // check, so three characters is the effective minimum.
            if (tmp_pass.Length < 1)
            {
                MessageBox.Show("교회관리시스템 홈페이지 아이디를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The previous check already returned on empty, so Length > 0 always holds at this
            // point.
            if (tmp_pass.Length > 0 && tmp_pass.Length < 3)
            {
                MessageBox.Show("교회관리시스템 홈페이지 비밀번호를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //정보 입력 준비
            App_Member_SiteInfo v_site = new App_Member_SiteInfo();
            v_site.c_site_id = tmp_id;
            v_site.c_site_pass = tmp_pass;


            try
            {
                // -- 로컬DB에 업데이트 한다
                App.dbCmdHelper.mCustomer_SiteInfo_Update(v_site);
                // Writes the trimmed ID back so the box shows exactly what was saved.
                textEdit_UCMS_Site_ID.Text = tmp_id;
                passwordBox_UCMS_Site_Pass.Password = tmp_pass;

            }
            catch (Exception ex)
            {
                // A local failure is reported but does not return, so the web update below is
                // still attempted.
                MessageBox.Show("수정에 실패하였습니다.\n" + "아래 내용을 확인하여 주세요.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }


            #region --U-CMS 웹에 사이트 정보 적용 --
            // A new proxy wrapper is created per call; mInit_Proxy must run before _proxy is used.
            WcfService_CMS_M8 service = new WcfService_CMS_M8();
            try
            {
                service.mInit_Proxy();
                // Opens the channel only when it is not already open.
                if (service._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    service._proxy.Open();
                }

                ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8.CMS2_Auth_SiteInfo svc_SiteInfo = service._proxy.NewClass_CMS2_Auth_SiteInfo();
                service._proxy.NewClass_CMS2_Auth_SiteInfo();
                svc_SiteInfo._Auth_Id = App.customerID;
                // No UID is sent for the site update, while m_ChurchInfo_Update sends
                // App.ThisVersionUid when it has one.
                svc_SiteInfo._Auth_Uid = null;

                // Values go into the site_info dictionary under the keys C_S_ID and C_S_PASS.
                svc_SiteInfo.site_info["C_S_ID"] = v_site.c_site_id;
                svc_SiteInfo.site_info["C_S_PASS"] = v_site.c_site_pass;

                service._proxy.CMS2_Auth_SiteInfo_Update(svc_SiteInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("수정에 실패하였습니다.\n" + "아래 내용을 확인하여 주세요.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // A faulted channel is aborted; any other state that is not already closed is
                // closed, so the proxy is released on both success and failure.
                if (service._proxy.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    service._proxy.Abort();
                }
                else if (service._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    service._proxy.Close();
                }
            }
            #endregion
        }

        #endregion

        #region >> m_Init_Church() :  교회정보가져오기

        /// <summary>
        /// Replaces cropInfo and managerInfo with new instances, lets mCustomer_Info_Select fill
        /// both, and copies their fields into the church and manager controls.
        /// </summary>
        private void m_Init_Church()
        {
            if (this.cropInfo != null)
            {
                this.cropInfo = null;
            }
            if (this.managerInfo != null)
            {
                this.managerInfo = null;
            }

            this.cropInfo = new App_Member_CropInfo();
            this.managerInfo = new App_Member_ManagerInfo();

            App.dbCmdHelper.mCustomer_Info_Select(this.cropInfo, this.managerInfo);

            textEdit_reg_CropName.Text = this.cropInfo.c_name;
            // The business number stays editable only while none is stored; once the database has
            // a value, the box shows it read-only.
            if (string.IsNullOrEmpty(this.cropInfo.c_number.Trim()))
            {
                textEdit_reg_CropNumber.Text = "";
                textEdit_reg_CropNumber.IsReadOnly = false;
            }
            else
            {
                textEdit_reg_CropNumber.Text = this.cropInfo.c_number;
                textEdit_reg_CropNumber.IsReadOnly = true;
            }
            textEdit_reg_CeoName.Text = this.cropInfo.CeoName;
            textEdit_reg_BizType.Text = this.cropInfo.c_bizType;
            textEdit_reg_BizClass.Text = this.cropInfo.c_bizClass;
            textEdit_reg_Addr.Text = this.cropInfo.c_address;
            textEdit_reg_Tel.Text = this.cropInfo.Telephone;
            textEdit_reg_cEmail.Text = this.cropInfo.c_email;
            // The attachment path is cleared so a reload never re-sends a previously chosen file;
            // the image is saved again only if the user picks a new one.
            textBox_reg_CropRegPic_Url.Text = "";
            if (this.cropInfo.c_image_bm != null)
            {
                // BitmapCacheOption.OnLoad decodes the bytes during EndInit, so the image stays
                // usable after the using block disposes the MemoryStream.
                using (MemoryStream stream = new MemoryStream(this.cropInfo.c_image_bm))
                {
                    BitmapImage src = new BitmapImage();
                    src.BeginInit();
                    src.StreamSource = stream;
                    src.CacheOption = BitmapCacheOption.OnLoad;
                    src.EndInit();

                    this.image_CropRegPic.Source = src;
                }
            }
            else
            {
                // With no stored image bytes, any previously shown image is removed.
                this.image_CropRegPic.Source = null;
            }

            textEdit_reg_mTel.Text = this.managerInfo.Telephone;
            textEdit_reg_mName.Text = this.managerInfo.m_name;

        }

        /// <summary>
        /// Writes to the local database first; a false result throws, and
        /// button_ChristInfo_Update_Click reports the exception text. After a local success, any
        /// web-service failure is swallowed, so the method returns true whenever the local update
        /// succeeded.
        /// </summary>
        private bool m_ChurchInfo_Update(App_Member_CropInfo arg_cropInfo, App_Member_ManagerInfo arg_managerInfo)
        {
            bool result = false;

            result = App.dbCmdHelper.mCustomer_Info_Update(arg_cropInfo, arg_managerInfo);
            
            if (!result)
            {
                throw new Exception("\n정보 변경에 실패하였습니다.");
            }

            #region -- U-CMS 정보 업데이트 --
            // Uses the same per-call proxy pattern as the homepage update: initialize, open if
            // needed, send, close.
            WcfService_CMS_M8 service2 = new WcfService_CMS_M8();
            try
            {
                service2.mInit_Proxy();
                if (service2._proxy.State != System.ServiceModel.CommunicationState.Opened)
                {
                    service2._proxy.Open();
                }

                ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8.CMS_Auth_CropInfo svc_CropInfo = service2._proxy.NewClass_CMS_Auth_CropInfo();
                service2._proxy.NewClass_CMS_Auth_CropInfo();

                svc_CropInfo._Auth_Id = App.customerID;
                // The UID is sent only when App.ThisVersionUid is non-blank; otherwise null is
                // sent.
                if (!string.IsNullOrWhiteSpace(App.ThisVersionUid))
                {
                    svc_CropInfo._Auth_Uid = App.ThisVersionUid;
                }
                else
                {
                    svc_CropInfo._Auth_Uid = null;
                }
                svc_CropInfo.crop_info["C_NAME"] = arg_cropInfo.c_name;
                svc_CropInfo.crop_info["C_ADDRESS"] = arg_cropInfo.c_address;
                // C_STREET is always sent empty; the whole address goes in C_ADDRESS.
                svc_CropInfo.crop_info["C_STREET"] = "";
                svc_CropInfo.crop_info["C_TEL_NO"] = arg_cropInfo.Telephone;
                svc_CropInfo.crop_info["C_TO_EMAIL"] = arg_cropInfo.c_email;
                svc_CropInfo.crop_info["C_NUMBER"] = arg_cropInfo.c_number;
                svc_CropInfo.crop_info["C_CEO"] = arg_cropInfo.CeoName;
                svc_CropInfo.crop_info["C_BIZ_TYPE"] = arg_cropInfo.c_bizType;
                svc_CropInfo.crop_info["C_BIZ_CLASS"] = arg_cropInfo.c_bizClass;

                svc_CropInfo.manager_info["C_MANAGER"] = arg_managerInfo.m_name;
                // m_ChristInfo_Update fills only the manager's Telephone and m_name, so m_duty and
                // m_email are sent as the App_Member_ManagerInfo constructor left them.
                svc_CropInfo.manager_info["C_M_DUTY"] = arg_managerInfo.m_duty;
                svc_CropInfo.manager_info["C_M_TEL"] = arg_managerInfo.Telephone;
                svc_CropInfo.manager_info["C_M_EMAIL"] = arg_managerInfo.m_email;

                // Any exception from the web push falls into the empty catch below, so the caller
                // still sees success from the local save.
                service2._proxy.CMS_Auth_CropInfo_Update(svc_CropInfo);
            }
            catch
            {
            }
            finally
            {
                // Close is attempted whenever the channel is not already closed.
                if (service2._proxy.State != System.ServiceModel.CommunicationState.Closed)
                {
                    service2._proxy.Close();
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Checks the fields in screen order. The first failing field gets a warning and focus, and
        /// the method returns false without checking the rest.
        /// </summary>
        private bool m_ChristInfo_UpdateValide()
        {
            // Lengths are taken from the raw text: "A" is rejected, "AB" is accepted.
            if (textEdit_reg_CropName.Text.Length < 2)
            {
                MessageBox.Show("교회명을 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_CropName.Focus();
                return false;
            }

            // The number must be non-blank once apostrophes are removed, and its EditValue string
            // must be at least nine characters. An eight-character value fails. The length is read
            // from EditValue, not Text.
            if (string.IsNullOrWhiteSpace(textEdit_reg_CropNumber.Text.Replace("'","")) || textEdit_reg_CropNumber.EditValue.ToString().Length < 9)
            {
                MessageBox.Show("사업자(고유) 번호를 정확히 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_CropNumber.Focus();
                return false;
            }

            if (textEdit_reg_CeoName.Text.Length < 2)
            {
                MessageBox.Show("대표자명을 정확히 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_CeoName.Focus();
                return false;
            }

            if (textEdit_reg_BizType.Text.Length < 2)
            {
                MessageBox.Show("업태를 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_BizType.Focus();
                return false;
            }

            if (textEdit_reg_BizClass.Text.Length < 2)
            {
                MessageBox.Show("종목을 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_BizClass.Focus();
                return false;
            }

            // Minimums from here on: email 6, address 8, church phone 6, manager name 1, manager
            // phone 6 characters.
            if (textEdit_reg_cEmail.Text.Length < 6)
            {
                MessageBox.Show("이메일을 6글자 이상 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_cEmail.Focus();
                return false;
            }

            if (textEdit_reg_Addr.Text.Length < 8)
            {
                MessageBox.Show("주소를 8글자 이상 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_Addr.Focus();
                return false;
            }

            if (textEdit_reg_Tel.Text.Length < 6)
            {
                MessageBox.Show("전화번호 6글자 이상 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_Tel.Focus();
                return false;
            }

            if (textEdit_reg_mName.Text.Length < 1)
            {
                MessageBox.Show("담당자를 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_mName.Focus();
                return false;
            }

            if (textEdit_reg_mTel.Text.Length < 6)
            {
                MessageBox.Show("담당자 연락처를 6글자 이상 입력하여주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textEdit_reg_mTel.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Validates, builds new church and manager objects from the trimmed, apostrophe-free
        /// control text, re-encodes a newly attached image if there is one, and hands both objects
        /// to m_ChurchInfo_Update. It returns false on failed validation or image errors.
        /// </summary>
        private bool m_ChristInfo_Update()
        {
            if (!this.m_ChristInfo_UpdateValide())
            {
                return false;
            }

            App_Member_CropInfo v_cropInfo = new App_Member_CropInfo();
            App_Member_ManagerInfo v_managerInfo = new App_Member_ManagerInfo();


            //교회정보준비
            v_cropInfo.c_name = textEdit_reg_CropName.Text.Trim().Replace("'", "");
            v_cropInfo.c_number = textEdit_reg_CropNumber.Text.Trim().Replace("'", "");
            v_cropInfo.CeoName = textEdit_reg_CeoName.Text.Trim().Replace("'", "");
            v_cropInfo.c_bizType = textEdit_reg_BizType.Text.Trim().Replace("'", "");
            v_cropInfo.c_bizClass = textEdit_reg_BizClass.Text.Trim().Replace("'", "");
            v_cropInfo.c_address = textEdit_reg_Addr.Text.Trim().Replace("'", "");
            v_cropInfo.Telephone = textEdit_reg_Tel.Text.Trim().Replace("'", "");
            v_cropInfo.c_email = textEdit_reg_cEmail.Text.Trim().Replace("'", "");
            /// 교회 사업자등록증 사본
            v_cropInfo.c_image_bm_update = false;
            v_cropInfo.c_image_bm = null;
            if (this.textBox_reg_CropRegPic_Url.Text.Length > 0)
            {
                try
                {
                    // Loads the chosen file into the preview, then re-encodes that bitmap as a
                    // single JPEG frame, so gif, bmp and png files are all stored as JPEG bytes.
                    this.image_CropRegPic.Source = new BitmapImage(new Uri(this.textBox_reg_CropRegPic_Url.Text));
                    BitmapImage bi = this.image_CropRegPic.Source as BitmapImage;

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bi));

                    using (MemoryStream stream = new MemoryStream())
                    {
                        encoder.Save(stream);
                        v_cropInfo.c_image_bm = stream.ToArray();
                        v_cropInfo.c_image_bm_update = true;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("사업자사본 이미지 등록중 에러가 발생하였습니다. " + "다시 시도하여 주세요.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returning false makes button_ChristInfo_Update_Click skip both the reload
                    // and the success message.
                    return false;
                }
            }

            // Only the manager's phone and name come from the form; the other manager fields are
            // left as constructed.
            v_managerInfo.Telephone = textEdit_reg_mTel.Text.Trim().Replace("'", "");
            v_managerInfo.m_name = textEdit_reg_mName.Text.Trim().Replace("'", "");

            return this.m_ChurchInfo_Update(v_cropInfo, v_managerInfo);
        }

        private void textEdit_reg_cEmail_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release and rewrites the box trimmed and without apostrophes.
            textEdit_reg_cEmail.Text = textEdit_reg_cEmail.Text.ToString().Trim().Replace("'", "");

            bool result = true;
            result = Regex.IsMatch(textEdit_reg_cEmail.Text, @"^[a-zA-Z0-9,:;<>!@#$%^&*()_+-=]", RegexOptions.IgnoreCase);
            if (!result)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Only records the chosen file path; the image is read and encoded later, when the church
        /// info is saved.
        /// </summary>
        private void button_reg_CropRegPic_Attach_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();

            /// 설정초기화		
            fileDialog.AutoUpgradeEnabled = true;
            fileDialog.AddExtension = true; // 파일명에 확장자명자동붙임.
            fileDialog.CheckFileExists = true; //사용자가 입력한 파일 이름이 해당하는 파일이 이미 있는 지를 확인하는 값
            fileDialog.CheckPathExists = true; // 입력한 경로가 존재하지않을때의 경고표시
            fileDialog.DefaultExt = "jpg";
            fileDialog.Title = "사업자(고유번호) 사본 이미지 선택";
            fileDialog.Filter = "이미지 파일(*.jpg; *.jpeg; *.gif; *.bmp; *.png)|*.jpg;*.jpeg;*.gif;*.bmp;*.png";
            fileDialog.SupportMultiDottedExtensions = false; //파일이름에 점문자열이 포함될수 허용
            fileDialog.Multiselect = false; //여러 파일을 선택할수있도록.

            this.IsEnabled = false;
            try
            {
                // The dialog's result is not checked. A new dialog starts with an empty FileName,
                // so cancelling leaves the path box unchanged.
                fileDialog.ShowDialog();
                if (!string.IsNullOrWhiteSpace(fileDialog.FileName))
                {
                    textBox_reg_CropRegPic_Url.Text = fileDialog.FileName;
                }
            }
            catch
            { }
            // The empty catch swallows every exception, so this re-enable is always reached.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Saves, reloads from the database so the form shows stored values, then confirms. A false
        /// save skips both; thrown exceptions are reported; the finally always re-enables the
        /// panel.
        /// </summary>
        private void button_ChristInfo_Update_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;

                if (!this.m_ChristInfo_Update())
                {
                    return;
                }
                this.m_Init_Church();

                MessageBox.Show("정보가 변경되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            catch (Exception ex)
            {
                MessageBox.Show("정보변경에 실패하였습니다. 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        private void button_ManagerMody_Click(object sender, RoutedEventArgs e)
        {
            // The manager button runs the same full church save. The handler never reads sender or
            // e, so nulls are acceptable.
            this.button_ChristInfo_Update_Click(null, null);
        }

        #endregion


        #region >> _1502_Config_Sysetm() : 컨트롤 초기.

        public _1502_Config_Sysetm()
        {
            InitializeComponent();

            // With a network Firebird server, the backup menu and the network-setup button are
            // hidden; otherwise the network-setup button is shown.
            if (App.ThisDataServerType == DataServerType.FbNetwork)
            {
                BackupSeparator.Visibility = System.Windows.Visibility.Collapsed; 
                BackupMenuButton.Visibility = System.Windows.Visibility.Collapsed;
                button_network_setup.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                button_network_setup.Visibility = System.Windows.Visibility.Visible;
            }

            // The network-change confirmation panel starts hidden until button_network_setup_Click
            // shows it.
            grid_networkChange.Visibility = System.Windows.Visibility.Collapsed;
            // The church menu entry and its separator are shown only for SystemVersion.CMS2NTG.
            if (App.ThisVersion == SystemVersion.CMS2NTG)
            {
                ChurchSeparator.Visibility = System.Windows.Visibility.Visible;
                ChurchMenuButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ChurchSeparator.Visibility = System.Windows.Visibility.Collapsed;
                ChurchMenuButton.Visibility = System.Windows.Visibility.Collapsed;
            }


            // Data is loaded before a tab is chosen. btn_Click is then called directly with
            // AdminMenuButton to open "a1"; its e argument is never read.
            this.m_Initialize_Control();
            
            btn_Click(this.AdminMenuButton, null);
        }

        /// <summary>
        /// Runs the main window's user check first, then the admin, church and backup sections in
        /// that order. It is called from the constructor, after an account or backup save, and from
        /// the refresh button.
        /// </summary>
        private void m_Initialize_Control()
        {
            ////고객정보 가져오기
            App.Get_App_MainFrameWindow().mSystem_DB_User_Check_Udate();

            //(1) 관리자 설정 (관리자, 교회, 홈페이지  정보를 가져옴)
            this.m_Init_Admin();

            //(2) 교회정보 설정 (교회,  홈페이지)
            this.m_Init_Church();

            //(4) DB  최종업데이트 관련.
            this.m_Init_DB();
        }


        private void button_default_versionInfo_Click(object sender, RoutedEventArgs e)
        {
            App.Get_App_MainFrameWindow().fn_App_VersionInfo_Open();
        }

        private void button_default_HomePage_Click(object sender, RoutedEventArgs e)
        {
            App.Get_App_MainFrameWindow().fn_App_HomePage_Open();
        }

        #endregion

        #region >> btn_Click() : 버튼 이벤트 (서부에서 한개만 눌리도록 함)
        /// <summary>
        /// Hides every panel and un-bolds the four menu buttons, then shows and bolds the one
        /// matching CommandParameter: "a1" shows grid_A1, "a2" shows grid_A2, "a3" shows grid_A5,
        /// "a4" shows grid_A4. grid_A7 is only ever hidden, and an unknown parameter leaves all
        /// panels hidden.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // sender must be a Button with a non-null CommandParameter, or the cast or ToString
            // throws.
            this.selected_CmdMenu = ((Button)sender).CommandParameter.ToString();

            grid_A1.Visibility = System.Windows.Visibility.Collapsed;
            grid_A2.Visibility = System.Windows.Visibility.Collapsed;
            grid_A4.Visibility = System.Windows.Visibility.Collapsed;
            grid_A5.Visibility = System.Windows.Visibility.Collapsed;
            grid_A7.Visibility = System.Windows.Visibility.Collapsed;

            AdminMenuButton.FontWeight = FontWeights.Regular;
            ChurchMenuButton.FontWeight = FontWeights.Regular;
            ReservedMenuButton.FontWeight = FontWeights.Regular;
            BackupMenuButton.FontWeight = FontWeights.Regular;

            switch (this.selected_CmdMenu)
            {
                case "a1":
                    this.grid_A1.Visibility = System.Windows.Visibility.Visible;
                    AdminMenuButton.FontWeight = FontWeights.Bold;
                    break;
                case "a2":
                    this.grid_A2.Visibility = System.Windows.Visibility.Visible;
                    ChurchMenuButton.FontWeight = FontWeights.Bold;
                    // The sub-page is placed into its panel only once; later selections just make
                    // the grid visible again.
                    if (this.control_1503 == null)
                    {
                        this.control_1503 = new ConfigAdminPage();
                        this.AdminDocumentPanel.Content = this.control_1503;
                    }
                    break;
                case "a3":
                    this.grid_A5.Visibility = System.Windows.Visibility.Visible;
                    ReservedMenuButton.FontWeight = FontWeights.Bold;
                    if (this.control_1501 == null)
                    {
                        this.control_1501 = new AccountConfigPage();
                        this.AccountDocumentPanel.Content = this.control_1501;
                    }
                    break;
                case "a4":
                    grid_A4.Visibility = System.Windows.Visibility.Visible;
                    BackupMenuButton.FontWeight = FontWeights.Bold;
                    break;
            }
        }
        #endregion

        #region >> button_c_reflash_Click : 정보 다시 가져오기
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;

                // Queues an empty delegate at Normal priority; m_Initialize_Control then runs
                // synchronously in this same handler.
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate { }), DispatcherPriority.Normal);
                this.m_Initialize_Control();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.IsEnabled = true;
            }

        }
        #endregion


        #region >> 네트워크변경


        private void button_network_setup_Click(object sender, RoutedEventArgs e)
        {
            // Only reveals the confirmation panel; the actual change starts from btn_net_Click.
            this.grid_networkChange.Visibility = System.Windows.Visibility.Visible;
        }

        private void btn_net_Click(object sender, RoutedEventArgs e)
        {
            // "y" opens the admin login dialog; any other value just hides the confirmation panel.
            string order = ((Button)sender).CommandParameter.ToString();

            if (order == "y")
            {
                //관리자 암호로 먼저 인증을 받는다
                ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin child = new ChurchManager.ViewWindow.WinNetwork._201_WinAdminLogin(true);

                // mf_initialize is called with SystemVersion.NONE, false and the customer ID
                // before the dialog is shown.
                child.mf_initialize(SystemVersion.NONE, false, App.customerID);
                child.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                bool? result = child.ShowDialog();
                // Whatever the dialog returns, this handler does nothing further, and the
                // confirmation panel stays visible.
                if (result.HasValue && result.Value == true)
                {
                    return;
                }
            }
            else
            {
                this.grid_networkChange.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #endregion


        #region >> m_Init_DB(), mUser_AutoBackup_Update() : DB 설정 다시가져오기, DB 설정저장.

        /// <summary>
        /// 마지막저장 DB위치 및 저장 사용여부를 가져온다
        /// </summary>
        private void m_Init_DB()
        {
            // Reads the auto-backup flag and path from App static properties, not from the
            // database, so the form shows whatever values App holds after m_Initialize_Control's
            // user check.
            if (App.ThisBackupAutoIs)
            {
                checkBox_Backup_IsAutoBackup.IsChecked = true;
            }
            else
            {
                checkBox_Backup_IsAutoBackup.IsChecked = false;
            }

            textEdit_Bakup_Locate.Text = App.ThisBackupUrls;
        }

        /// <summary>
        /// 저장 DB위치 및 저장 사용여부를 업데이트한다
        /// </summary>
        private void mUser_AutoBackup_Update()
        {
            bool isUsed = false;
            // url stays "" when the path box is blank and becomes the box text otherwise; it is
            // passed on as an object.
            object url = "";

            if (!string.IsNullOrWhiteSpace(textEdit_Bakup_Locate.Text))
            {
                url = textEdit_Bakup_Locate.Text.ToString();
            }

            // The directory is checked only when auto backup is on. With it off, the setting is
            // saved with whatever path text is present.
            if (checkBox_Backup_IsAutoBackup.IsChecked.Value == true)
            {
                isUsed = true;

                //url 체크
                if (string.IsNullOrWhiteSpace(textEdit_Bakup_Locate.Text))
                {
                    MessageBox.Show("백업하실 디렉토리를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else if (!Directory.Exists(textEdit_Bakup_Locate.Text))
                {
                    MessageBox.Show("지정하신 디렉토리에 접근할수 없습니다. 다른 디렉토리로 변경하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            try
            {
                // Writes to the first row of the CUSTOMER_MEMBER_SYSTEM table in App.dsUcmsSys,
                // passing 0, the flag and the path, and null for the last four arguments.
                App.dbCmdHelper.mSystem_Master_Update(App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Rows[0]
                    , 0
                    , isUsed
                    , url
                    , null
                    , null
                    , null
                    , null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("설정변경에 실패하였습니다. 잠시후 다시 시도하여주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // After a successful save, the reload refreshes the check box and path from the App
            // values.
            MessageBox.Show("자동백업 설정이 적용되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
            this.m_Initialize_Control();

        }

        #endregion

        #region >> button_Bakup_Locate_Search_Click() : DB백업 디렉토리 검색

        private void button_Bakup_Locate_Search_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog starts with an empty SelectedPath, so cancelling leaves the path box
            // unchanged.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.ShowNewFolderButton = true;

            this.IsEnabled = false;
            dialog.ShowDialog();
            if (!string.IsNullOrWhiteSpace(dialog.SelectedPath))
            {
                textEdit_Bakup_Locate.Text = dialog.SelectedPath;
            }
            this.IsEnabled = true;
        }

        #endregion

        #region >> button_Bakup_Locate_Excute_Click() : DB백업 디렉토리 등록 실행

        private void button_Bakup_Locate_Excute_Click(object sender, RoutedEventArgs e)
        {
            this.mUser_AutoBackup_Update();
        }

        #endregion

        #region >> button_Bakup_User_Search_Click() : DB 특정백업 디렉토리 검색

        private void button_Bakup_User_Search_Click(object sender, RoutedEventArgs e)
        {
            // Same folder-pick pattern as the auto-backup path, but fills the manual backup target
            // box.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.ShowNewFolderButton = true;

            this.IsEnabled = false;
            dialog.ShowDialog();
            if (!string.IsNullOrWhiteSpace(dialog.SelectedPath))
            {
                textEdit_User_Uri.Text = dialog.SelectedPath;
            }
            this.IsEnabled = true;
        }

        #endregion 

        #region >> button_Bakup_User_Excute_Click() : DB 특이백업 실행

        /// <summary>
        /// DB 특정백업
        /// </summary>
        private void button_Bakup_User_Excute_Click(object sender, RoutedEventArgs e)
        {
            // The target must be non-blank and an existing directory before any connection is
            // touched.
            if (string.IsNullOrWhiteSpace(textEdit_User_Uri.Text) || !Directory.Exists(textEdit_User_Uri.Text))
            {
                MessageBox.Show("잘못된 디렉토리 입니다. 디렉토리를 다시 설정하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                // Only the connection string is taken from the helper's connection. That
                // connection is then closed and disposed, and all pools are cleared, so no pooled
                // connection stays open while the backup runs.
                FbConnection conn = App.dbCmdHelper.fCmsGetFbConnection() as FbConnection;

                FbBackup fb_b = new FbBackup();
                fb_b.ConnectionString = conn.ConnectionString;


                //DB 커넥션 해제.
                if (conn.State != System.Data.ConnectionState.Closed)
                {
                    conn.Close();
                }
                conn.Dispose();
                conn = null;

                // The file becomes "<directory>\cms2_<timestamp>.fbk", with the timestamp built
                // from the current local time.
                string fileName = "cms2_" + DateTime.Now.ToString("yyyyMMdd_hhmmss");

                fb_b.BackupFiles.Add(new FbBackupFile(string.Format(@"{0}\{1}.fbk", textEdit_User_Uri.Text, fileName), 2048));
                fb_b.Verbose = true;
                // Verbose output is on, and FbBackupFlags.IgnoreLimbo is the only option set.
                fb_b.Options = FbBackupFlags.IgnoreLimbo;

                FbConnection.ClearAllPools();

                /// 백업 실행한다.
                fb_b.Execute();

                // Execute runs synchronously, so this message appears only after the backup has
                // returned without throwing.
                MessageBox.Show("DB 백업을 완료하였습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

            }
            catch (Exception ex)
            {
                MessageBox.Show("DB 백업에 실패하였습니다.\n하드 용량을 확인하신후 다시 진행하여 주세요\n\n" + ex.Message,"", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        #endregion 

        #region >> button_Bakup_Restore_Excute_Click() : DB 복원 실행

        private void button_Bakup_Restore_Excute_Click(object sender, RoutedEventArgs e)
        {
            ChurchManager.ViewWindow.WinEmbed._2101_DataRestore child = new ChurchManager.ViewWindow.WinEmbed._2101_DataRestore();
            // Opens the restore window modally; nothing on this page is reloaded afterwards.
            child.ShowDialog();
        }

        #endregion 

        #region >> button_Database_SetInit_Click() : DB 초기화 실행

        /// <summary>
        /// DB복원 / 초기화 --> DB초기화
        /// 초기화시 특이백업을 먼저한다.
        /// 특이백업도 없이 초기화시 복구 불가능
        /// </summary>
        private void button_Database_SetInit_Click(object sender, RoutedEventArgs e)
        {
            // The first message is information only; the real confirmation is the Yes/No prompt
            // that follows, which defaults to No.
            MessageBox.Show("DB초기화를 실행하시면 모든 데이터가 삭제됩니다.\n 또한 DB복구를 통하여 DB복원이 가능합니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

            MessageBoxResult result = MessageBox.Show(" DB초기화 전에 현재DB를 백업 하시기 바랍니다.\n\n" +
                                                        " DB초기화를 진행하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);

            // Any answer other than Yes cancels before the database is touched.
            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                App.dbCmdHelper.mSystem_DB_Initialize();
            }
            catch (Exception ex)
            {
                // A failed reset is reported, but the code still falls through to the restart
                // below.
                MessageBox.Show("DB초기화에 실패하였습니다. 프로그램이 다시 실행됩니다.\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // On both success and failure, these App flags are set before
            // CommUtility.f_App_Terminate_Shutdown is called.
            App.ThisDeEnd = false;
            App.ThisReStart = true;
            CommUtility.f_App_Terminate_Shutdown();
        }

        #endregion 
    }
}
