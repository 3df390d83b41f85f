/*
 * Shows the running version number and one of three registration images. The image depends on
 * which public _init_ method the caller invokes after construction. If none is called, the text
 * and image keep their XAML values.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class AppVersionInfoWindow : Window
    {
        public AppVersionInfoWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 로컬 버젼 정보 가져오기
        /// </summary>
        public void _init_LocalVersion()
        {
            _init_process_version_info("local");
        }
        /// <summary>
        /// 무료 버젼 정보 가져오기
        /// </summary>
        public void _init_LocalFreeVersion()
        {
            _init_process_version_info("localfree");
        }

        public void _init_NewWorkVersion()
        {
            // Selects the network registration image. The other two public methods pass "local"
            // and "localfree".
            _init_process_version_info("net");
        }
        /// <summary>
        /// 버젼 정보의 따른 이미지  설정
        /// </summary>
        /// <param name="argVersion"></param>
        private void _init_process_version_info(string argVersion)
        {
            // The version number is the same for every variant; only the image changes.
            this.textVersion_No.Text = App.ThisVersionNo.ToString();

            // 버젼 정보
            ImageSourceConverter c = new ImageSourceConverter();

            switch (argVersion)
            {
                case "net":
                    image_Version.Source = (ImageSource)c.ConvertFromString("pack://application:,,,/Resource/Images/registration_network.png");
                    break;

                case "localfree":
                    image_Version.Source = (ImageSource)c.ConvertFromString("pack://application:,,,/Resource/Images/registration_local_Freev1.png");
                    break;

                // The default branch covers "local" and any unrecognized key, so an unknown key
                // still shows the standard local image.
                default:
                    image_Version.Source = (ImageSource)c.ConvertFromString("pack://application:,,,/Resource/Images/registration_local_v1.png");
                    break;
            }
        }

     
    }
}
