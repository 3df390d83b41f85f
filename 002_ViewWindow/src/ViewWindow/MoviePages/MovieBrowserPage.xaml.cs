/*
 * Maps a code string to a page address, opens a separate connection window, and navigates the
 * embedded browser control to that page. Browser events report failed loads in a message box and
 * give the browser focus once a page arrives.
 */
namespace ChurchManager.ViewWindow.MoviePages
{
    public partial class MovieBrowserPage : System.Windows.Controls.UserControl
    {
        public void f_movieUrl(string arg_URL)
        {
            // The window is shown before navigation starts and is not kept or closed here.
            var targetWindow = new SiteConnectWindow { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };
            targetWindow.Show();

            var moveSite = "";

            // Codes "1" to "3" pick fixed pages; any other value, including an empty string, falls
            // back to the site root.
            switch (arg_URL)
            {
                case "1":
                    //업데이트                    
                    moveSite = "https://vendor.example/bbs/board.php?bo_table=update";
                    break;

                case "2":
                    //게시판                    
                    moveSite = "https://vendor.example/bbs/board.php?bo_table=application";
                    break;

                case "3":
                    //쇼핑몰 
                    moveSite = "https://vendor.example/shop/";
                    break;

                default:                    
                    moveSite = "https://vendor.example";
                    break;
            }

            wpost.Navigate(new System.Uri(moveSite));

        }

        private void axBrowser_NavigateError(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel)
        {
            // StatusCode is compared as text, so only a value whose string form is exactly "404"
            // gets the missing-page message.
            if (StatusCode.ToString() == "404")
            {
                System.Windows.MessageBox.Show("인터넷 접속이 원활하지 않거나 페이지가 없습니다.\n인터넷 연결을 확인 하신후 다시 시도하여 주세요.");
            }
            else
            {
                System.Windows.MessageBox.Show("인터넷 접속이 원활하지 않습니다.\n인터넷 연결을 확인 하신후 다시 시도하여 주세요.");
            }
        }

        private void axBrowser_NavigateComplete2(object pDisp, ref object URL)
        {
            wpost.Focus();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Requires the sender to be a Button with a non-null CommandParameter.
            this.f_movieUrl(((System.Windows.Controls.Button)sender).CommandParameter.ToString());

        }

        private void button_Default_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }

        private void button_Default_Reflash_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Refresh always loads page code "1", not the page currently shown.
            this.f_movieUrl("1");
        }

        private void button_Info_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }
    }
}
