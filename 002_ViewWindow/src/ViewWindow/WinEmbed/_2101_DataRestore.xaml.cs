/*
 * Restores the database from a chosen backup file and then shuts the program down for a restart.
 * The search button opens a file dialog in the backup folder, filtered to .fbk files, and writes
 * the chosen path into the text box. The restore button reads that text box, so a typed path works
 * as well. It checks that the file exists and asks for confirmation, then runs the restore on the
 * UI thread while the window is disabled and a progress panel shows. Only when the restore
 * succeeds does it set the restart flags and call the shutdown helper.
 */
using System;
using System.Windows;
using System.IO;

namespace ChurchManager.ViewWindow.WinEmbed
{
    /// <summary>
    /// 데이터 복원 창 입니다. 백업(cms2_*.fbk)으로 DB를 복원하고 프로그램을 다시 실행합니다.
    /// </summary>
    public partial class _2101_DataRestore : Window
    {
        #region :: 생성자 ::
        public _2101_DataRestore()
        {
            InitializeComponent();
        }
        #endregion

        #region :: 백업 파일 찾기 :: button_Restore_File_Search_Click ::
        private void button_Restore_File_Search_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog _fd = new System.Windows.Forms.OpenFileDialog();

            _fd.CheckFileExists = true;
            _fd.Title = "복원할 백업 파일 선택";
            _fd.Filter = "백업 파일(cms2_*.fbk)|cms2_*.fbk|모든 백업 파일(*.fbk)|*.fbk";
            _fd.InitialDirectory = App.ThisBackupUrls;

            if (_fd.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            this.textBox_Restore_File.Text = _fd.FileName;
        }
        #endregion

        #region :: 복원 버튼 클릭시 :: button_Restore_Click ::
        // (1) 백업 파일 확인
        // (2) 복원 실행
        // (3) 프로그램 다시 실행
        private void button_Restore_Click(object sender, RoutedEventArgs e)
        {
            string _fileBackup = this.textBox_Restore_File.Text.Trim();

            if (string.IsNullOrWhiteSpace(_fileBackup) || File.Exists(_fileBackup) == false)
            {
                MessageBox.Show("잘못된 파일 입니다. 백업 파일을 다시 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // No is the default answer, so pressing Enter does not start the restore.
            MessageBoxResult _r = MessageBox.Show("지금의 데이터가 모두 백업한 때의 데이터로 바뀝니다.\n\nDB 복원을 진행하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
            if (_r != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // 화면 정지
                this.IsEnabled = false;

                this.stackPanel_Info_Proc.Visibility = Visibility.Visible;
                // Waits on an empty delegate at ApplicationIdle priority so that pending layout
                // and rendering run first. This draws the disabled window and the progress panel
                // before the restore blocks this thread.
                Dispatcher.Invoke(new System.Threading.ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // DB 복원
                App.dbCmdHelper.mSystem_DB_Restore(_fileBackup);
            }
            catch (Exception ex)
            {
                MessageBox.Show("DB 복원에 실패하였습니다.\n백업 파일을 확인하신후 다시 진행하여 주세요" + "\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                // The finally block still runs after this return, so the window is enabled again
                // and the user can pick another file.
                return;
            }
            finally
            {
                this.stackPanel_Info_Proc.Visibility = Visibility.Collapsed;
                // 화면 재동작
                this.IsEnabled = true;
            }

            MessageBox.Show("DB 복원을 완료하였습니다.\n프로그램이 다시 실행됩니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

            // Reached only when mSystem_DB_Restore returned without throwing.
            App.ThisDeEnd = false;
            App.ThisReStart = true;
            CommUtility.f_App_Terminate_Shutdown();
        }
        #endregion

        #region :: 닫기 버튼 클릭시 :: button_Close_Click ::
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
