/*
 * Updates the program in its working directory: it reads the download location from
 * ApplicationInfo.xml, downloads an archive, unpacks it over the directory and then exits.
 * Window_Loaded queues mUser_Init_Update on the dispatcher. That method starts an asynchronous
 * download, whose progress and completion handlers drive the progress bar. The completion handler
 * extracts the archive, deletes it and shuts the application down. The field str_DonwloadFile is
 * the only state passed from the download step to the extraction step, and closing the window
 * starts U-CMS_2LK.exe from the working directory.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;

namespace CMS_AutoUpdater
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Full path of the downloaded archive. mUser_Init_Update sets it before the download
        /// starts, and WebClient_DownloadFileCompleted reads it to find, extract and delete the
        /// file.
        /// </summary>
        private string str_DonwloadFile = "";

        /// <summary>
        /// Matches the signature of DependencyObject.SetValue, so progressBar1.SetValue can be
        /// wrapped and passed to Dispatcher.Invoke at a chosen priority.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, object value);
        
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both actions are queued at the same Normal priority, so they run in order after this
        /// handler returns: the status text is set first, then the update work starts on the
        /// dispatcher thread.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //업데이트 파일들 다운로드 시작//////////////////////////////////////////////////////////
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                this.textBox_Status.Text = "업데이트 준비 중입니다.\n";
            }));
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                this.mUser_Init_Update();
            }));
        }

        /// <summary>
        /// Runs on the UI thread, so the one-second sleep holds the window for that time.
        /// </summary>
        private void mUser_Init_Update()
        {
            Thread.Sleep(1000);
            // Start empty so that a missing fileurl or filename element leaves them empty and the
            // Uri constructor below throws into the generic catch.
            string str_server_url = "";
            string str_file_name = "";

            try
            {
                //업데이트시작/

                string xmlFilePath = Directory.GetCurrentDirectory() + "\\ApplicationInfo.xml";
                var xdoc = XDocument.Load(xmlFilePath);
                // Every child of ApplicationInfo/AppInfo is visited. If either parent element is
                // missing, Element returns null and the access throws, which lands in the catch
                // below.
                var all_data = from x1 in xdoc.Element("ApplicationInfo").Element("AppInfo").Elements() select x1;

                foreach (var item in all_data)
                {
                    // Element names are matched after trimming and by exact case. Only fileurl and
                    // filename are stored beyond the loop, and unknown names fall to the default
                    // branch.
                    switch (item.Name.ToString().Trim())
                    {
                        case "type":
                            {
                                string str_type = item.Value.ToString().Trim();
                                break;
                            }
                        case "makeday":
                            {
                                string str_makeday = item.Value.ToString().Trim();
                                break;
                            }
                        case "fileurl":
                            {
                                str_server_url = item.Value.ToString().Trim();
                                break;
                            }
                        case "filename":
                            {
                                str_file_name = item.Value.ToString().Trim();
                                break;
                            }
                        case "filesize":
                            {
                                string str_file_size = item.Value.ToString().Trim();
                                break;
                            }
                        case "filetype":
                            {
                                string str_file_type = item.Value.ToString().Trim();
                                break;
                            }
                        default: break;
                    }
                }
            }
            catch
            {
                    // Any failure to load or walk the XML shows an error and ends the application,
                    // so no download is attempted.
                    MessageBox.Show("업데이트 정보가 잘못되었습니다. 업데이트가 종료됩니다."
                            , "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                return;
            }

            //업데이트 파일 다운로드 시작
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                this.textBox_Status.Text = "업데이트 파일을 다운로드 중입니다.\n";
            }));

            try
            {
                // The base URL and the file name are joined with a single slash. For example, a
                // base of "base" and a name of "pkg.zip" gives "base/pkg.zip", so a trailing slash
                // in fileurl would produce a double slash.
                Uri u = new Uri(str_server_url + "/" + str_file_name);
                WebClient client = new WebClient();
                client.Headers.Add("user-agent", "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; rv:11.0) like Gecko");
                client.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                client.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                // The archive is saved under its own name in the working directory, the same
                // folder it is later unpacked into.
                str_DonwloadFile = (Directory.GetCurrentDirectory() + "\\" + str_file_name);
                // Returns at once. WebClient raises the progress and completion events through the
                // synchronization context captured when the call starts, here the dispatcher, so
                // the handlers can update controls directly.
                client.DownloadFileAsync(u, str_DonwloadFile);
            }
            catch (WebException e)
            {
                // ConnectFailure and ConnectionClosed get a connection message. Every other
                // WebException status gets a generic download-failure message, and both paths shut
                // down.
                switch (e.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                    case WebExceptionStatus.ConnectionClosed:
                        {
                            MessageBox.Show("업데이트 서버 연결에 실패하였습니다. 통신상태를 확인후 다시 시도하여 주세요.", "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                            Application.Current.Shutdown();
                            break;
                        }
                    default:
                        {
                            MessageBox.Show("업데이트 다운로드에 실패하였습니다. 통신상태를 확인후 다시 시도하여 주세요."
                            , "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                            Application.Current.Shutdown();
                            break;
                        }
                }
            }
            catch
            {
                MessageBox.Show("업데이트 다운로드에 실패하였습니다. 통신상태를 확인후 다시 시도하여 주세요"
                            , "에러", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
        }

        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage is already an integer from 0 to 100, and it is converted to
            // double for the bar value.
            double bytesIn = double.Parse(e.ProgressPercentage.ToString());
            progressBar1.Value = bytesIn;
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Extraction runs only on a download that was neither cancelled nor faulted. Otherwise
            // the else branch deletes any partial file.
            if (!e.Cancelled && e.Error == null)
            {
                FileInfo fileInfo = new FileInfo(str_DonwloadFile);
                if (!fileInfo.Exists)
                {
                    MessageBox.Show("업데이트 파일이 잘못되었습니다. 프로그램 종료후 다시 실행하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                    // Returns without reaching the shutdown at the end, so the window stays open
                    // after this message.
                    return;
                }
                
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    this.textBox_Status.Text = "업데이트 파일을 설치중입니다.\n";
                }));
                // The bar is reset from download percentage to a count of extracted files on the
                // same 0–100 scale.
                progressBar1.Minimum = 0;
                progressBar1.Maximum = 100;
                progressBar1.Value = 0;
                progressBar1.Foreground = System.Windows.Media.Brushes.DarkBlue;

                UpdateProgressBarDelegate updatePbDelegate = new UpdateProgressBarDelegate(progressBar1.SetValue);

                double dblInPro = 0;

                ZipInputStream s = new ZipInputStream(File.OpenRead(@fileInfo.FullName));
                try
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {

                        // Entry names are resolved to full paths. Any entry whose resolved path is
                        // not under the working directory plus a trailing backslash, for example
                        // "..\x.dll", is skipped.
                        string entryFullPath = Path.GetFullPath(Directory.GetCurrentDirectory() + @"\" + theEntry.Name);
                        if (!entryFullPath.StartsWith(Path.GetFullPath(Directory.GetCurrentDirectory()).TrimEnd('\\') + @"\", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        string directoryName = Path.GetDirectoryName(Directory.GetCurrentDirectory() + @"\" + theEntry.Name);
                        string fileName = Path.GetFileName(Directory.GetCurrentDirectory() + @"\" + theEntry.Name);

                        if (!Directory.Exists(directoryName))
                        {
                            Directory.CreateDirectory(directoryName);
                        }

                        // An empty file name means the entry is a directory, which only gets its
                        // folder created and does not increase the count.
                        if (fileName != String.Empty)
                        {
                            switch (fileName)
                            {
                                // An ApplicationInfo.xml in any folder of the archive is skipped,
                                // so the local copy read above is never replaced.
                                case @"ApplicationInfo.xml":
                                    continue;
                            }
                            // Forward slashes are normalised first, but the comparison is
                            // case-sensitive, so only this exact path is kept from being
                            // overwritten.
                            if (theEntry.Name.Replace('/', '\\') == @"fdb\FBUCMSDATA.FDB")
                            {
                                continue;
                            }
                            // File.Create overwrites an existing file. The entry is copied in
                            // 2048-byte chunks until Read returns 0 at the end of the entry.
                            FileStream streamWriter = File.Create(Directory.GetCurrentDirectory() + @"\" + theEntry.Name);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                            dblInPro++;
                        }
                        // The bar shows the number of files written so far, capped at 100. For
                        // example, after 3 files the value is 3, and after 150 files it is 100.
                        // Directory entries report the current count again.
                        if (dblInPro == 0)
                        {
                            this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background,
                                                    new object[] { System.Windows.Controls.ProgressBar.ValueProperty, 0d });
                        }
                        else if (dblInPro > 99)
                        {
                            this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background,
                                                    new object[] { System.Windows.Controls.ProgressBar.ValueProperty, 100d });
                        }
                        else
                        {
                            this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background,
                                                    new object[] { System.Windows.Controls.ProgressBar.ValueProperty, dblInPro });
                        }
                    }
                }
                catch (Exception exp)
                {
                    // A failure stops extraction partway, leaving any files already written in
                    // place. The archive is still deleted and the shutdown below still runs.
                    MessageBox.Show("업데이트중 에러가 발생하였습니다." + "\n" + "프로그램을 다시 실행하여 주세요" + "\n" + "\n" + exp.Message
                            , "업데이트 실패", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {

                    s.Close();
                    s.Dispose();
                    s = null;
                }
                // The downloaded archive is removed after extraction, whether or not extraction
                // succeeded.
                File.Delete(@fileInfo.FullName);
            }
            else
            {
                FileInfo fileInfo = new FileInfo(str_DonwloadFile);
                if (fileInfo.Exists)
                {
                    File.Delete(@fileInfo.FullName);
                }
                MessageBox.Show("업데이트 파일이 잘못되었습니다. 프로그램 종료후 다시 실행하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
            {
                this.textBox_Status.Text = "업데이트가 완료되었습니다." + "프로그램을 시작합니다.";
            }));
            // Sleeping here blocks the dispatcher, so the queued status text above may not be
            // drawn before shutdown.
            Thread.Sleep(1000);
            Application.Current.Shutdown();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close of the window, so the program is started after a successful
            // update and also after the error paths that shut the application down.
            System.Diagnostics.Process.Start(Directory.GetCurrentDirectory() + "\\U-CMS_2LK.exe");
        }
    }
}
