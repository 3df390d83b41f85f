/*
 * Hosts two settings panels, church information and finance, and shows one of them at a time by
 * name. The constructor defers building the child pages until the dispatcher is idle, places each
 * page in its panel, then shows the church panel. Each child page receives this host in its
 * constructor, and f_move_contents switches which panel is visible.
 */
using ChurchManager.Library;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow.Pages
{
    // 15. 환경설정
    // 목회자 정보 {인사정보의 목회자 임}
    // 재정 정보
    public partial class AccountConfigPage : UserControl
    {
        private _1501_01_Config_Christ config_Christ;      // 교회 정보
        private FinanceConfigPage config_Finance;    // 재정 정보

        public AccountConfigPage()
        {
            InitializeComponent();  // Window

            // 최초 Starting후에 내부 Class들 Load (BeginInvoke)
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(delegate
            {
                Initial_Class();

                f_move_contents("c_Christ");
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }

        // 클래스 정의
        private void Initial_Class()
        {
            // 교회 정보
            config_Christ = new _1501_01_Config_Christ(this);

            // 재정 정보
            config_Finance = new FinanceConfigPage(this);

            //  Class Module -->Document...
            ChristPanel.Content = config_Christ;
            // Children must be assigned before a panel is made visible, or the shown panel would
            // be empty.
            FinancePanel.Content = config_Finance;
        }

        // LayoutItem Visible 제어
        public void f_move_contents(String argName)
        {
            // A known name leaves exactly one panel visible; any other name leaves both
            // visibilities unchanged.
            switch (argName)
            {
                case "c_Christ":
                    ChristPanel.Visibility = Visibility.Visible;
                    FinancePanel.Visibility = Visibility.Collapsed;
                    break;
                case "c_Finance":
                    ChristPanel.Visibility = Visibility.Collapsed;
                    FinancePanel.Visibility = Visibility.Visible;
                    break;
            }
        }

        // Focus - false
        public void f_move_focus_account(String argName)
        {
            switch (argName)
            {
                case "worship":
                    break;
                case "offering":
                    break;
                case "import":
                    break;
                case "outcome":
                    break;
            }
        }
    }
}
