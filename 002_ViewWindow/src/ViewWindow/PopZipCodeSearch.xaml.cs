/*
 * Shows a postcode search web page in the wpost browser control and returns the chosen address
 * through the object the caller passed in. The page calls into ScriptingHelper_DaumPost, which
 * hands the picked address to activePost; activePost copies the fields into the caller's object
 * and closes the window. activeClose and navigation errors close the window without copying, so
 * the caller's object keeps its prior values, including isEmpty.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ChurchManager.ViewWindow
{
    /// <summary>
    /// Interaction logic for PopZipCodeSearch.xaml
    /// </summary>
    public partial class PopZipCodeSearch : Window, i_ScriptingHelper_DaumPost_CallBack
    {
        private ScriptingHelper_DaumPost script_DaumPost;
        private ScriptingHelper_DaumPost_Address daumPost_Address;

        public PopZipCodeSearch(ref ScriptingHelper_DaumPost_Address argAddress)
        {
            InitializeComponent();

            // Keeps the caller's instance rather than a copy, so fields written in activePost are
            // visible to the caller after the window closes.
            this.daumPost_Address = argAddress;
            this.script_DaumPost = new ScriptingHelper_DaumPost(this);
            // Set before Navigate so the loaded page can reach the helper when it calls back.
            this.wpost.ObjectForScripting = this.script_DaumPost;
            this.wpost.Navigate(App.Post_DaumAddress_URL);
        }

        private void axBrowser_NavigateError(object pDisp, ref object URL, ref object Frame, ref object StatusCode, ref bool Cancel)
        {
            if (StatusCode.ToString() == "404")
                MessageBox.Show("인터넷 접속이 원활하지 않거나 페이지가 없습니다.\n인터넷 연결을 확인 하신후 다시 시도하여 주세요.");
            else
               MessageBox.Show("인터넷 접속이 원활하지 않습니다.\n인터넷 연결을 확인 하신후 다시 시도하여 주세요.");

            this.Close();
        }

        private void axBrowser_NavigateComplete2(object pDisp, ref object URL)
        {
           wpost.Focus();
        }

        public void activePost(ScriptingHelper_DaumPost_Address _CallBAck_Data)
        {
            _CallBAck_Data.isEmpty = false;

            daumPost_Address.isEmpty = _CallBAck_Data.isEmpty;
            daumPost_Address.zonecode = _CallBAck_Data.zonecode;
            daumPost_Address.postcode1 = _CallBAck_Data.postcode1;
            daumPost_Address.postcode2 = _CallBAck_Data.postcode2;
            daumPost_Address.fullRoadAddr = _CallBAck_Data.fullRoadAddr;
            daumPost_Address.jibunAddress = _CallBAck_Data.jibunAddress;

            this.Close();
            return;

        }

        public void activeClose()
        {
            this.Close();
            return;
        }
    }
}
