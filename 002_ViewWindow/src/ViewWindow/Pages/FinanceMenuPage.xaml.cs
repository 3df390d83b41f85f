/*
 * Side menu for the finance pages, where six buttons keyed "a1" to "a6" map to page codes 1302,
 * 1307, 1308, 1309, 1311 and 1312. Write-only properties let the host set each button's caption
 * and mark one key in bold. A shared click handler turns a button's CommandParameter into a
 * navigation request on the main frame window.
 */
namespace ChurchManager.ViewWindow.Pages
{
    using ChurchManager.ViewWindow.PrintTemplate;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for FinanceMenuPage
    /// </summary>
    public partial class FinanceMenuPage : System.Windows.Controls.UserControl
    {
        public FinanceMenuPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Write-only. It bolds the button for the given key and never resets the others, so
        /// marking a second key leaves two bold buttons; an unknown key changes nothing.
        /// </summary>
        public String m_focuse
        {
            set
            {
                switch (value)
                {
                    case "a1":
                        this.Page1302Button.FontWeight = FontWeights.Bold;
                        break;
                    case "a2":
                        this.Page1307Button.FontWeight = FontWeights.Bold;
                        break;
                    case "a3":
                        this.Page1308Button.FontWeight = FontWeights.Bold;
                        break;
                    case "a4":
                        this.Page1309Button.FontWeight = FontWeights.Bold;
                        break;
                    case "a5":
                        this.Page1311Button.FontWeight = FontWeights.Bold;
                        break;
                    case "a6":
                        this.Page1312Button.FontWeight = FontWeights.Bold;
                        break;
                }
            }
        }

        /// <summary>
        /// m1_text through m6_text set the button captions in the same order as keys "a1" to "a6".
        /// </summary>
        public String m1_text
        {
            set
            {
                this.Page1302Button.Content = value;
            }
        }

        public String m2_text
        {
            set
            {
                this.Page1307Button.Content = value;
            }
        }

        public String m3_text
        {
            set
            {
                this.Page1308Button.Content = value;
            }
        }

        public String m4_text
        {
            set
            {
                this.Page1309Button.Content = value;
            }
        }

        public String m5_text
        {
            set
            {
                this.Page1311Button.Content = value;
            }
        }

        public String m6_text
        {
            set
            {
                this.Page1312Button.Content = value;
            }
        }

        /// <summary>
        /// Shared by all six buttons: the CommandParameter key selects the page code, so "a4", for
        /// example, navigates to "1309". A key outside "a1" to "a6" does nothing.
        /// </summary>
        private void btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            String _str = ((Button)(sender)).CommandParameter.ToString();

            switch (_str)
            {
                case "a1":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1302");
                    break;
                case "a2":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1307");
                    break;
                case "a3":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1308");
                    break;
                case "a4":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1309");
                    break;
                case "a5":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1311");
                    break;
                case "a6":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1312");
                    break;
            }

        }


    }
}
