/*
 * Lets the user link or unlink this program's text-message service to a Popbill account, and shows
 * the point balance and the sender-number state. The constructor takes the shared message service
 * link from the main window, then m_init_Class reloads the customer record, the stored link
 * account and the screen in that order. Connecting first checks the ID and business number against
 * Popbill through GetCorpInfo, then saves the shared link-user object through the database helper.
 * Both connecting and unlinking then rerun m_init_Class and refresh the main window's point
 * display. The remaining buttons switch panels or open Popbill web pages.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;

using ChurchManager.Message;
using ChurchManager.Library;
using System.Threading;
using System.Windows.Threading;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1405_Message_Service_Config.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1405_Message_Service_Config : UserControl
    {

        //팝빌클래스
        Message_Service_Link msg_Service;
        /// <summary>
        /// Popbill client owned by the shared service link, used for points, sender numbers and
        /// web-page URLs.
        /// </summary>
        Message_Popbill msg_popbill;

        /// <summary>
        /// Shared link-user object that is changed in place before saving, so other users of the
        /// service link see the same values.
        /// </summary>
        Message_Popbill_LinkUser msg_LinkUser;
        /// <summary>
        /// Customer record reloaded by m_Init_Church; its c_number becomes the stored CorpNum when
        /// the account is unlinked.
        /// </summary>
        App_Member_CropInfo cropInfo;
        App_Member_ManagerInfo managerInfo;

        public _1405_Message_Service_Config()
        {
            InitializeComponent();
            msg_Service = App.Get_App_MainFrameWindow().msgServiceLink;
            msg_popbill = msg_Service.msg_popBill;
            msg_LinkUser = msg_Service.msg_LinkUser;
            m_init_Class();
        }

        /// <summary>
        /// Customer info must load first, because unlinking in f_LinkHub_Account_Add reads
        /// cropInfo.
        /// </summary>
        internal void m_init_Class()
        {
            m_Init_Church();
            m_init_Account();
            m_init_Data();
        }

        /// <summary>
        /// Starts from the connect panel with empty fields, then shows the registration panel when
        /// no account is linked, or the sending-info panel when the account is linked but has no
        /// sender numbers.
        /// </summary>
        private void m_init_Data()
        {
            grid_Connect_Account.Visibility = Visibility.Visible;
            grid_Regist_Info.Visibility = Visibility.Hidden;
            grid_Sending_Info.Visibility = Visibility.Hidden;


            textEdit_Connect_ID.Text = "";
            textEdit_Connect_CropNum.Text = "";
            textBlock_Point.Text = "______";
            textBlock_Status.Text = "";
            
            if (msg_LinkUser.Is_Registed)
            {
                textEdit_Connect_ID.Text = msg_LinkUser.ID;
                textEdit_Connect_CropNum.Text = msg_LinkUser.CorpNum;
                // Formats the point balance with thousands separators, e.g. 12345 shows as
                // "12,345" and 0 shows as "0".
                textBlock_Point.Text = msg_popbill.u_info.p_point.ToString("###,##0");
                textBlock_Status.Text = "서비스 이용중";

                // The sender-number table is fetched from Popbill only when the cached one is
                // empty, so later visits reuse the service link's copy.
                if (msg_Service.msg_sendNum_DT.Rows.Count < 1)
                {
                    msg_Service.msg_sendNum_DT = msg_popbill.GetSenderNumberList_DataTable();
                }
        
                if (msg_Service.msg_sendNum_DT.Rows.Count < 1)
                {
                    grid_Sending_Info.Visibility = Visibility.Visible;
                    // Returning keeps the sending-info panel on top of the connect panel.
                    return;
                }
            }
            else
            {
                textEdit_Connect_ID.Text = "";
                textEdit_Connect_CropNum.Text = "";
                textBlock_Status.Text = "미사용";
                grid_Regist_Info.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reloads the stored link account, then takes the service's new msg_LinkUser reference,
        /// since m_init_data may replace the object.
        /// </summary>
        private void m_init_Account()
        {
            msg_Service.m_init_data();
            msg_LinkUser = msg_Service.msg_LinkUser;
        }


        // 연결계정 정보 설정 및 업데이트
        private bool f_LinkHub_Account_Add(bool is_connect, string arg_id ,string arg_number)
        {
            if (is_connect)
            {
                msg_LinkUser.CorpNum = arg_number;
                msg_LinkUser.ID = arg_id;
                msg_LinkUser.Is_Registed = true;
            }
            else
            {
                msg_LinkUser.CorpNum = cropInfo.c_number ;
                msg_LinkUser.ID = "";
                msg_LinkUser.Is_Registed = false;
            }

            int result = -1;

            result = App.dbCmdHelper.auth_LinkUser_Certi_Update(msg_LinkUser);

            if (result > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces both records with new objects filled by mCustomer_Info_Select, so no values are
        /// kept from an earlier load.
        /// </summary>
        private void m_Init_Church()
        {
            if(cropInfo != null)
            {
                cropInfo = null;
            }
            if(managerInfo != null)
            {
                managerInfo = null;
            }
            cropInfo = new App_Member_CropInfo();
            managerInfo = new App_Member_ManagerInfo();
            App.dbCmdHelper.mCustomer_Info_Select(cropInfo,managerInfo);
        }


        /// <summary>
        /// Clearing both fields while an account is linked means "unlink" and needs two Yes
        /// answers. Otherwise the input is checked, verified with Popbill and then saved.
        /// </summary>
        private void button_connect_Click(object sender, RoutedEventArgs e)
        {
            string sId = textEdit_Connect_ID.Text.Trim();
            // Hyphens are dropped before the length check, e.g. "123-45-67890" becomes the
            // 10-digit "1234567890".
            string corpNumber = textEdit_Connect_CropNum.Text.Replace("-","").Trim();
            if(msg_LinkUser.Is_Registed && string.IsNullOrEmpty(sId) && string.IsNullOrEmpty(corpNumber))
            {
                MessageBoxResult is_del = MessageBox.Show("계정연결을 해제 하시겠습니까?\n문자발송이 중지됩니다.", "[문자발송]", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.No);
                if(is_del == MessageBoxResult.Yes)
                {
                    MessageBoxResult is_del2 = MessageBox.Show("정말 해제 하시겠습니까?", "[문자발송]", MessageBoxButton.YesNo, MessageBoxImage.Question,MessageBoxResult.No);
                    if(is_del2 == MessageBoxResult.Yes)
                    {
                        try
                        {
                            // The control is disabled while the database update runs; the finally
                            // block enables it again on every path.
                            this.IsEnabled = false;
                            if(f_LinkHub_Account_Add(false,null,null))
                            {
                                m_init_Class();
                                App.Get_App_MainFrameWindow().fn_Message_Point_Reflash();
                                MessageBox.Show("문자서비스 해제가 완료 되었습니다.","",MessageBoxButton.OK,MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show("문자서비스 해제가 실패하였습니다. 다시 시도하여 주세요.\n\n", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            return;
                        }
                        catch(Exception ex)
                        {
                            MessageBox.Show("설정저장 실패하였습니다. 다시 시도하여 주세요.\n\n"+ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        finally
                        {
                            this.IsEnabled = true;
                        }
                    } 
                }
                else
                {
                    return;
                }
            }


            if (string.IsNullOrEmpty(sId))
            {
                MessageBox.Show("아이디를 입력하여 주세요.","",MessageBoxButton.OK,MessageBoxImage.Information);
                return;
            }

            // Accepts IDs of 6 to 50 characters inclusive.
            if (sId.Length < 6 || sId.Length > 50)
            {
                MessageBox.Show("아이디는 6자 이상 50자 미만으로 입력하여 주세요.","",MessageBoxButton.OK,MessageBoxImage.Information);
                return;               
            }

            if (string.IsNullOrEmpty(corpNumber))
            {
                MessageBox.Show("사업자(고유) 번호를 입력하여 주세요.","",MessageBoxButton.OK,MessageBoxImage.Information);
                return;                
            }

            if (corpNumber.Length != 10)
            {
                MessageBox.Show("사업자(고유) 번호 10자리를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            try
            {
                this.IsEnabled = false;
                Popbill.CorpInfo resultCode = null;
                // The returned info is not used. The call only serves as a check: Popbill throws
                // when the ID and number do not identify a user.
                resultCode = msg_popbill.GetCorpInfo(corpNumber, sId);
            }
            catch (Exception ex)
            {
                // This block has no finally, so the control is enabled again here. On success it
                // stays disabled until the save block's finally.
                this.IsEnabled = true;
                switch (ex.Message)
                {
                    // These two exception texts mean the account is not registered with Popbill,
                    // so the user is asked to sign up. Any other message is shown as a generic
                    // verification error.
                    case "요청한 고유번호에 해당하는 사용자정보가 존재하지 않습니다.":
                    case "인증키와 사용자아이디로 사용자를 식별할 수 없습니다.":
                        MessageBox.Show("미가입된 회원입니다.\n팝빌(문자서비스)에 가입후 진행하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                    default:
                        MessageBox.Show("올바른 사용자 여부를 확인 할수 없습니다.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                }
                return;
            }

            try
            {
                this.IsEnabled = false;
                if(f_LinkHub_Account_Add(true, sId, corpNumber))
                {
                    m_init_Class();
                    App.Get_App_MainFrameWindow().fn_Message_Point_Reflash();
                    MessageBox.Show("설정저장 완료 되었습니다.\n문자발송을 이용하실수 있습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("설정저장 실패하였습니다. 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("설정저장 실패하였습니다. 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }


        /// <summary>
        /// Brings the connect panel back to the front from the registration or sending-info panel.
        /// </summary>
        private void button_Connect_Accout_Click(object sender, RoutedEventArgs e)
        {
            grid_Regist_Info.Visibility = Visibility.Hidden;
            grid_Sending_Info.Visibility = Visibility.Hidden;
            grid_Connect_Account.Visibility = Visibility.Visible;
        }
        
        private void button_NewRegist_Click(object sender, RoutedEventArgs e)
        {
            // Dispatcher.Invoke runs the browser launch synchronously on the UI thread.
            Dispatcher.Invoke(new ThreadStart(() =>
            {
                System.Diagnostics.Process.Start("https://www.popbill.com/Member/Form/Link?LinkID=YOUR_LINK_ID");
            }), DispatcherPriority.Normal);
        }


        /// <summary>
        /// Opens the Popbill page for managing sender numbers, using a URL the client requests.
        /// </summary>
        private void button_NewSendingNumber_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(new ThreadStart(() =>
            {
                try
                {
                    string sUrl = msg_Service.msg_popBill.GetSenderNumberMgtURL();
                    System.Diagnostics.Process.Start(sUrl);
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    System.Diagnostics.Process.Start("https://www.popbill.com/Member/Login");
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Opens a Popbill access URL, used here for the point history. On failure it falls back to
        /// the login page in the same way as the sender-number button.
        /// </summary>
        private void button_PointHistory_Click(object sender, RoutedEventArgs e)
        {
            Dispatcher.Invoke(new ThreadStart(() =>
            {
                try
                {
                    string sUrl = msg_Service.msg_popBill.GetAccessURL();
                    System.Diagnostics.Process.Start(sUrl);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    System.Diagnostics.Process.Start("https://www.popbill.com/Member/Login");
                }
            }), DispatcherPriority.Normal);
        }
    }
}
