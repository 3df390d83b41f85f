/*
 * Asks whether to exit the application and reports the choice through the caller's ArrayList. The
 * constructor clears that list and fills it with a single false, and the two buttons set element 0
 * to false or true before closing the window.
 */
using System.Collections;
using System.Windows;

namespace ChurchManager.ViewWindow.WinNetwork
{
    public partial class _301_WinAppExit : Window
    {
        ArrayList IsExitApp;
        public _301_WinAppExit(ArrayList argIsExitApp)
        {
            InitializeComponent();
            textBlock_AppName.Text = App.ThisVersionTitle;
            textBlock_Version.Text = "V." + App.ThisVersionNo;

            // 초기화
            argIsExitApp.Clear();

            // 네트워크 사용자 접속 종료시 프로그램 종료 상태 체크
            IsExitApp = argIsExitApp;
            IsExitApp.Add(false);
        }

        private void button_Close_Cancel(object sender, RoutedEventArgs e)
        {
            IsExitApp[0] = false;

            Close();
        }

        private void button_Close_Process(object sender, RoutedEventArgs e)
        {
            IsExitApp[0] = true;

            Close();
        }
    }
}
