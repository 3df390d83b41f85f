namespace ChurchManager.ViewWindow.MoviePages
{
    /// <summary>
    /// 홈페이지 연결 안내 창 (MovieBrowserPage.f_movieUrl 에서 띄움)
    /// </summary>
    public partial class SiteConnectWindow : System.Windows.Window
    {
        public SiteConnectWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes only this window, and no result value goes back to the opener.
        /// </summary>
        private void button_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
