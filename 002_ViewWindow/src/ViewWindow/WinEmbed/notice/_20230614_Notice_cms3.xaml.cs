/*
 * WPF notice window whose three button handlers each pass a web address to Process.Start so the
 * system opens it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// _20230614_Notice_cms3.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _20230614_Notice_cms3 : Window
    {
        public _20230614_Notice_cms3()
        {
            // Loads the XAML-defined controls, which must run before the click handlers wired
            // there can fire.
            InitializeComponent();
        }

        private void button_Select_LiteOne_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://vendor.example");
        }

        private void button_Select_Move_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://vendor.example");
        }

        private void button_Selesct_Down_Click(object sender, RoutedEventArgs e)
        {
            // Same site as the other two buttons, but a specific page chosen by a query parameter.
            System.Diagnostics.Process.Start("https://vendor.example/page.php?hid=cms_product");

        }

    }
}
