/*
 * Code-behind for a basic notice window: the constructor only builds the XAML-defined content, and
 * the close button's click handler closes the window.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using DevExpress.Xpf.Grid;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// {기본 공지}
    /// </summary>
    public partial class _20170630_notice_Block01 : Window
    {       
        public _20170630_notice_Block01()
        {
            InitializeComponent();
        }

        private void button_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
