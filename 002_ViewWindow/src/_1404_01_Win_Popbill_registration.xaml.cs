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
            this.msg_linkUser = App.Get_App_MainFrameWindow().msgServiceLink.msg_LinkUser;
            this.msg_popbill = App.Get_App_MainFrameWindow().msgServiceLink.msg_popBill;

            Page_Initialized();
        }

        private void Page_Initialized()
        {
        }

        #region 링크유저 서비스 가입

        private void button_Regist_LinkUser_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion

    }
}
