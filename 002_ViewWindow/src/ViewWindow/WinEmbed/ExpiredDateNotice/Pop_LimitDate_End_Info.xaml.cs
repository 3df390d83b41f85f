/*
 * Informational window whose only behavior is a button that opens the vendor's website through
 * Process.Start; the window stays open after the button is used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Resources;

namespace ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice
{
    /// <summary>
    /// Pop_LimitDate_End_Info.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Pop_LimitDate_End_Info : Window
    {
        public Pop_LimitDate_End_Info()
        {
            InitializeComponent();
        }

        #region 버튼

        private void button_Excute_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.vendor.example");
        }

        #endregion



    }
}
