/*
 * A WPF window whose button click loads one fixed Excel workbook into the spreadsheet control
 * declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// Win_Convert_Excel_Sample.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Win_Convert_Excel_Sample : Window
    {
        public Win_Convert_Excel_Sample()
        {
            InitializeComponent();
        }    

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The path and Xlsx format are fixed, so each click reloads this same file.
            xlsSheet.LoadDocument(@"c:\\importA021.xlsx", DevExpress.Spreadsheet.DocumentFormat.Xlsx);
        }
    }
}
