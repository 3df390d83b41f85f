/*
 * Notice window of link buttons: each one starts a fixed web address through the shell, which
 * opens it in the default browser, and the last button closes the window.
 */
using ChurchManager.Library;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// Interaction logic for NoticeCms3PayWindow.xaml
    /// </summary>
    public partial class NoticeCms3PayWindow : Window
    {

        public NoticeCms3PayWindow()
        {
            InitializeComponent();

        }

        private void button_Select_LiteOne_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example");
        }

        private void button_Select_Move_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example/bbs/page.php?hid=product_cms");
        }

        /// <summary>
        /// Opens the same product page as button_Select_Move_Click.
        /// </summary>
        private void button_Selesct_Down_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example/bbs/page.php?hid=product_cms");
        }

        /// <summary>
        /// Closes only this window and changes no other application state.
        /// </summary>
        private void button_Show_None_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        
    }
}
