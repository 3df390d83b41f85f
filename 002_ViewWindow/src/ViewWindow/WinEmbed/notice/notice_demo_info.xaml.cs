/*
 * Shows a demo-period notice with the days remaining and two actions: opening a shop web page, or
 * switching the customer to the free version through the WCF auth service. The caller fills in the
 * notice through _process_init_notice. A successful switch sets App.ThisReStart and clears
 * App.ThisDeEnd before shutting down, so App.Application_Exit starts a new instance of the
 * program.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ChurchManager.Library;
using Popbill;
using System.Diagnostics;
using ChurchWebServiceOldLibary;
using ChurchWebServiceOldLibary.ServiceReference_CMS_Auth_M8;

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    /// <summary>
    /// Interaction logic for notice_demo_info.xaml
    /// </summary>
    public partial class notice_demo_info : Window 
    {
        public notice_demo_info()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A positive day count shows the counting image and the number with thousands separators,
        /// so 1234 becomes "1,234". Zero or any negative value shows the ended image and "0". Both
        /// branches set the texts red.
        /// </summary>
        internal void _process_init_notice(int argRemainingDay)
        {
            if (argRemainingDay > 0)
            {
                this.image_loading_end.Visibility = System.Windows.Visibility.Hidden;
                this.image_loading_day.Visibility = System.Windows.Visibility.Visible;
                this.textBlock_Remaing_Txt.Foreground = System.Windows.Media.Brushes.Red;
                this.textBlock_Remaing_Day.Foreground = System.Windows.Media.Brushes.Red;
                this.textBlock_Remaing_Day.Text = argRemainingDay.ToString("#,##0");
            }
            else
            {
                this.image_loading_day.Visibility = System.Windows.Visibility.Hidden;
                this.image_loading_end.Visibility = System.Windows.Visibility.Visible;
                this.textBlock_Remaing_Txt.Foreground = System.Windows.Media.Brushes.Red;
                this.textBlock_Remaing_Day.Foreground = System.Windows.Media.Brushes.Red;
                this.textBlock_Remaing_Day.Text = "0";
            }
        }

        private void button_Select_Shop_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(@"https://shop.example");
        }

        private void button_Select_FreeUpdate_Click(object sender, RoutedEventArgs e)
        {
            String fixPasswordMessage = "무료 버전으로 전환 하시겠습니까?\n(무료버전은 성도100명 재정 5000만원 이하 이용가능 합니다.)";
            // The dialog defaults to No, and any answer other than Yes leaves without contacting
            // the service.
            MessageBoxResult resultMsg = System.Windows.MessageBox.Show(fixPasswordMessage, "무료버전 전환", MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, MessageBoxResult.No);
            if (resultMsg != MessageBoxResult.Yes)
                return;


            // The window stays disabled during the service call; the finally block re-enables it
            // on both success and failure.
            this.IsEnabled = false;
            WcfService_CMS_M8 appChurchWcfService = new WcfService_CMS_M8();
            try
            {
                appChurchWcfService.mInit_Proxy();

                if (appChurchWcfService._proxy.State != System.ServiceModel.CommunicationState.Opened)
                    appChurchWcfService._proxy.Open();


                CMS2_Auth_Version cus_newDataVersion = appChurchWcfService._proxy.NewClass_CMS2_Auth_Version();
                CMS2_Auth_Version cus_Data_Ver = appChurchWcfService._proxy.NewClass_CMS2_Auth_Version();

                // The update request carries the stored customer ID and version code from App,
                // with the version set to the CMS2FREE name and the Uid left null.
                cus_newDataVersion._Auth_Id = App.customerID;
                cus_newDataVersion._Auth_Uid = null;
                cus_newDataVersion._Auth_Group = App.ThisVersionCode.ToString();
                cus_newDataVersion._Auth_Version = SystemVersion.CMS2FREE.ToString();

                appChurchWcfService._proxy.CMS2_Auth_Version_Update(cus_newDataVersion);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Each failure shows its message and returns, and the return still runs the
                // finally block, which closes the proxy unless it is already closed.
                System.Windows.MessageBox.Show("신청에 실패 하였습니다.\n인터넷 상태를 확인후 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("신청에 실패 하였습니다.\n에러 내역을 확인후 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            finally
            {
                if (appChurchWcfService._proxy.State != System.ServiceModel.CommunicationState.Closed)
                    appChurchWcfService._proxy.Close();
                this.IsEnabled = true;
            }

            System.Windows.MessageBox.Show("무료버전 신청이 완료되었습니다.\n프로그램이 재시작됩니다.", "" ,MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

            // Shutdown raises App.Application_Exit, where ThisDeEnd being false with ThisReStart
            // true relaunches the program from its assembly location.
            App.ThisReStart = true;
            App.ThisDeEnd = false;
            System.Windows.Application.Current.Shutdown();

            this.Close();
        }


    }
}
