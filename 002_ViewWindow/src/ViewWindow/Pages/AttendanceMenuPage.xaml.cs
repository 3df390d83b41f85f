/*
 * Attendance menu page where each button sends the main frame window to a page code chosen from
 * that button's CommandParameter. Write-only properties let the host set button captions and bold
 * the button for the current page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// 출석관리위한 상위 categories을 정의
    /// </summary>
    public partial class AttendanceMenuPage : UserControl
    {
        public AttendanceMenuPage()
        {
            InitializeComponent();
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Every button wired to this handler needs a CommandParameter, or ToString throws;
            // values other than a1 to a4 fall through without navigating.
            string tmpCommand = ((Button)sender).CommandParameter.ToString();

            switch (tmpCommand)
            {
                case "a1":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("100203"); 
                    break;
                case "a2":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("100202");
                    break;
                case "a3":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("100204");
                    break;
                case "a4":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("100201");
                    break;
            }
        }

        public string m_focuse
        {
            set
            {
                // Only sets Bold and never resets other buttons, so setting it twice can leave two
                // buttons bold; "a3" and unknown values change nothing.
                switch(value)
                {
                    case "a1":
                        FirstButton.FontWeight = FontWeights.Bold;
                        break;
                    case "a2":
                        SecondButton.FontWeight = FontWeights.Bold;
                        break;
                    case "a4":
                        FourthButton.FontWeight = FontWeights.Bold;
                        break;
                }   //switch end
            }
        }
        
        /// <summary>
        /// Captions are write-only, and FourthButton has no caption setter here.
        /// </summary>
        public string m1_text { set { FirstButton.Content = value; } }

        public string m2_text { set { SecondButton.Content = value; } }       

        public string m3_text { set { ThirdButton.Content = value; } }       
    }
}
