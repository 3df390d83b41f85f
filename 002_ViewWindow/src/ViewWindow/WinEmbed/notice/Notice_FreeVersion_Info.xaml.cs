/*
 * A notice window with two buttons: one closes it, and the other passes a fixed web address to
 * Process.Start.
 */
using System.Diagnostics;
using System.Windows;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// Interaction logic for Notice_FreeVersion_Info.xaml (무료버전 이용 안내)
    /// </summary>
    public partial class Notice_FreeVersion_Info : Window
    {

        public Notice_FreeVersion_Info()
        {
            InitializeComponent();
        }

        private void button_Select_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void button_GoHomepage_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example");
        }
    }
}
