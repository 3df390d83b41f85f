/*
 * Notice window that disables the main frame window while it is shown. Its close button ends the
 * whole application rather than only the window, and a second button opens a web page.
 */
using ChurchManager.Library;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// Interaction logic for Notice_FreeEnding_Info.xaml
    /// </summary>
    public partial class Notice_FreeEnding_Info : Window
    {

        public Notice_FreeEnding_Info()
        {
            InitializeComponent();
            // Nothing here enables the main window again; the close button shuts down the
            // application instead.
            App.Get_App_MainFrameWindow().IsEnabled = false;
        }

        private void button_Select_Close_Click(object sender, RoutedEventArgs e)
        {
            App.ThisDeEnd = false;
            App.ThisReStart = false;
            CommUtility.f_App_Terminate_Shutdown();
        }

        private void button_GoHomepage_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example");
        }
    }
}
