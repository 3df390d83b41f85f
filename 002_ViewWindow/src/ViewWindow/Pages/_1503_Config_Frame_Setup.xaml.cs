/*
 * Settings screen that shows one panel at a time, chosen by the CommandParameter of the clicked
 * menu button. The constructor calls btn_Click with AccountMenuButton, so the panel for that
 * button's parameter is shown at start. The account page is created on its first selection and
 * reused on later clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;

namespace ChurchManager.ViewWindow.Pages
{ /// ===================================================== 
  /// <summary>
  /// _1503_Config_Frame_Setup.xaml에 대한 상호 작용 논리
  /// 설    명 : 환경관리 셋업
  /// </summary>
  /// =====================================================
    public partial class _1503_Config_Frame_Setup : UserControl
    {
        string selected_CmdMenu = "";
        /// <summary>
        /// Created only on the first "a5" selection and kept afterward, so the same page instance
        /// is shown each time.
        /// </summary>
        AccountConfigPage control_1501;

        public _1503_Config_Frame_Setup()
        {
            InitializeComponent();
            m_Initialize_Control();

            //시작버튼 클릭
            btn_Click(AccountMenuButton, null);
        }

        #region 기본 컨버터......
        /// <summary>
        ///  컨트롤 생성 Call
        /// </summary>
        private void m_Initialize_Control()
        {
        }
        #endregion

        /// <summary>
        /// 버튼 클릭에 의한 연관 클릭 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button with a non-null CommandParameter, or this line throws. e
            // is never read, which lets the constructor pass null.
            selected_CmdMenu = ((Button)sender).CommandParameter.ToString();
            // Both panels are hidden and the button is set back to regular weight first, so a
            // parameter that matches no case leaves nothing shown.
            grid_A2.Visibility = Visibility.Collapsed;
            grid_A5.Visibility = Visibility.Collapsed;

            AccountMenuButton.FontWeight = FontWeights.Regular;

            switch (selected_CmdMenu)
            {
                case "a5":
                    grid_A5.Visibility = Visibility.Visible;
                    AccountMenuButton.FontWeight = FontWeights.Bold;
                    if (control_1501 == null)
                    {
                        control_1501 = new AccountConfigPage();
                        AccountDocumentPanel.Content = control_1501;
                    }
                    break;
            }
        }

        #region 새로 고침 버튼 ( 화면 리셋 )......
        /// <summary>
        /// Reflash
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                // BeginInvoke returns without waiting, and the empty delegate runs later on the UI
                // thread.
                this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() => { }), System.Windows.Threading.DispatcherPriority.Normal);

                m_Initialize_Control();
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
    }
    
    
}
