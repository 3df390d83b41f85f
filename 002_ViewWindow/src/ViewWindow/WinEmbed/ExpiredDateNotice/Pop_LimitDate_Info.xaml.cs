/*
 * Notice window that shows an expiry date and a day count set by the caller. One button opens a
 * fixed web page through the shell and another closes the window.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace ChurchManager.ViewWindow.WinEmbed.ExpiredDateNotice
{
    /// <summary>
    /// Interaction logic for Pop_LimitDate_Info.xaml
    /// </summary>
    public partial class Pop_LimitDate_Info : Window
    {

        public Pop_LimitDate_Info()
        {
            InitializeComponent();
        }

        public void Set_Limited_day(DateTime argDate , int argDay)
        {
            // #001. 일자 정보
            this.textBlock_Limited_Date.Text = argDate.ToString("yyyy년 MM월 dd일");


            // #002. 일 수 정보
            this.textBlock_Limited_Day.Text = argDay.ToString("#,##0");
        }

       
        private void button_url_move_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://software-vendor.example");
        }

        private void button_confirm_ok_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
