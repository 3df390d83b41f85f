/*
 * Shows an embedded web browser that opens the portal's home page when the page is built. Buttons
 * then switch it to one of several portal pages, chosen by the clicked button's CommandParameter.
 * Every navigation is sent through the dispatcher at SystemIdle priority.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// AppMainPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AppMainPage : UserControl
    {
        public AppMainPage()
        {
            InitializeComponent();
            // InitializeComponent must run first, because webBrowser exists only after the XAML is
            // loaded.
            this.Dispatcher.Invoke((ThreadStart)(()=> { this.webBrowser.Source = new Uri("https://vendor-portal.example"); }),System.Windows.Threading.DispatcherPriority.SystemIdle);

        }

        private void button_UrlGo_Click(object sender, RoutedEventArgs e)
        {

            if (sender == null) return;
            // A sender that is not a Button would fail this cast.
            object argCm = ((Button)sender).CommandParameter;
            this.Dispatcher.Invoke((ThreadStart)delegate
            {
                // The parameter is matched by its string form. An unmatched value falls to default
                // and leaves the current page in place.
                switch (argCm.ToString())
                {
                    case "01":
                        webBrowser.Source = new Uri("https://vendor-portal.example/bbs/board.php?bo_table=update");
                        break;
                    case "02":
                        webBrowser.Source = new Uri("https://vendor-portal.example/bbs/board.php?bo_table=application");
                        break;

                    case "03":
                        webBrowser.Source = new Uri("https://vendor-portal.example/bbs/board.php?bo_table=qa");
                        break;
                    case "cms1":
                        webBrowser.Source = new Uri("https://vendor-portal.example/bbs/page.php?hid=cms01");
                        break;
                    case "cms2":
                        webBrowser.Source = new Uri("https://vendor-portal.example/bbs/page.php?hid=cms02");
                        break;
                    default:
                        break; 
                }
            },
            System.Windows.Threading.DispatcherPriority.SystemIdle
            );
        }

        private void webBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

    

      
    }
}
