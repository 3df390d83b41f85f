/*
 * Registration dialog that prefills company and contact fields from the stored customer record and
 * validates the ID, business number and passwords the user types. It then submits a join request
 * through msg_popbill. On success it records the new account on msg_linkUser, saves it through
 * auth_LinkUser_Certi_Update and closes with DialogResult true. On any exception it reports the
 * error and stays open.
 */
using ChurchManager.Library;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using ChurchManager.Message;
using DevExpress.Xpf.Core;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1404_01_Win_Popbill_registration.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1404_01_Win_Popbill_registration : DXWindow
    {
        private Message_Popbill msg_popbill;
        private Message_Popbill_LinkUser msg_linkUser;

        public _1404_01_Win_Popbill_registration()
        {
            InitializeComponent();
            // Both message objects are taken from the main frame window's msgServiceLink.
            this.msg_linkUser = App.Get_App_MainFrameWindow().msgServiceLink.msg_LinkUser;
            this.msg_popbill = App.Get_App_MainFrameWindow().msgServiceLink.msg_popBill;

            Page_Initialized();
        }

        private void Page_Initialized()
        {
            // 가입양식은 교회(사업자)와 담당자 정보로 채운다 (_1405 처럼 mCustomer_Info_Select)
            App_Member_CropInfo cropInfo = new App_Member_CropInfo();
            App_Member_ManagerInfo managerInfo = new App_Member_ManagerInfo();
            // mCustomer_Info_Select fills the two new objects in place; their values are then
            // copied into the form, where the user can still edit them before joining.
            App.dbCmdHelper.mCustomer_Info_Select(cropInfo, managerInfo);

            textEdit_reg_CropNum.Text = cropInfo.c_number;
            textEdit_reg_CropName.Text = cropInfo.c_name;
            textEdit_reg_CeoName.Text = cropInfo.CeoName;
            textEdit_reg_BizType.Text = cropInfo.c_bizType;
            textEdit_reg_BizClass.Text = cropInfo.c_bizClass;
            textEdit_reg_Addr.Text = cropInfo.c_address;
            textEdit_reg_cName.Text = managerInfo.m_name;
            textEdit_reg_cTel.Text = managerInfo.Telephone;
            textEdit_reg_cEmail.Text = managerInfo.m_email;
        }

        #region 링크유저 서비스 가입

        private void button_Regist_LinkUser_Click(object sender, RoutedEventArgs e)
        {
            // 이전 : 가입하지 않고 닫는다 (등록, 다음 : 가입)
            if (sender == button_go_a1)
            {
                this.Close();
                return;
            }

            // The ID is trimmed and must be 6 to 50 characters inclusive. The business number has
            // its hyphens removed, so "123-45-67890" becomes "1234567890" and passes the
            // 10-character check, which counts characters and does not test for digits.
            string sId = textEdit_reg_ID.Text.Trim();
            string corpNumber = textEdit_reg_CropNum.Text.Replace("-", "").Trim();

            if (sId.Length < 6 || sId.Length > 50)
            {
                MessageBox.Show("아이디는 6자 이상 50자 미만으로 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (corpNumber.Length != 10)
            {
                MessageBox.Show("사업자(고유) 번호 10자리를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // An empty password is rejected even when both boxes match.
            if (string.IsNullOrEmpty(PasswordBoxEdit_reg_PWD.Password) || PasswordBoxEdit_reg_PWD.Password != PasswordBoxEdit_reg_PWD_Re.Password)
            {
                MessageBox.Show("비밀번호와 비밀번호 확인을 같게 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Popbill.JoinForm joinInfo = new Popbill.JoinForm
            {
                CorpNum = corpNumber, CorpName = textEdit_reg_CropName.Text.Trim(), CEOName = textEdit_reg_CeoName.Text.Trim(),
                BizType = textEdit_reg_BizType.Text.Trim(), BizClass = textEdit_reg_BizClass.Text.Trim(), Addr = textEdit_reg_Addr.Text.Trim(),
                ContactName = textEdit_reg_cName.Text.Trim(), ContactTEL = textEdit_reg_cTel.Text.Trim(), ContactEmail = textEdit_reg_cEmail.Text.Trim(),
                ID = sId, PWD = PasswordBoxEdit_reg_PWD.Password
            };

            try
            {
                // The window is disabled during the blocking JoinMember call and re-enabled in
                // finally whatever the outcome.
                this.IsEnabled = false;
                Popbill.Response response = msg_popbill.JoinMember(joinInfo);

                // 가입되면 _1405 계정연결처럼 연결계정으로 저장한다
                msg_linkUser.CorpNum = corpNumber;
                msg_linkUser.ID = sId;
                msg_linkUser.Is_Registed = true;
                App.dbCmdHelper.auth_LinkUser_Certi_Update(msg_linkUser);

                MessageBox.Show(response.message + "\n문자발송을 이용하실수 있습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                this.DialogResult = true;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("팝빌(문자서비스) 가입에 실패하였습니다.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        #endregion

    }
}
