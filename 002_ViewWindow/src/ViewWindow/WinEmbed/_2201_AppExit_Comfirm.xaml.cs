/*
 * Shows an exit confirmation window that reports the user's choice through a caller-supplied
 * ArrayList, whose element 0 holds a boolean exit flag. The constructor seeds the flag with false.
 * The close button sets it to true and the cancel button sets it to false, and both then close the
 * window. When the window closes with the flag true and automatic backup is on, Window_Closing
 * writes a Firebird backup to the configured folder. The backup button backs up to a folder the
 * user picks, then sets the flag and closes if the user confirms.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;
using System.IO;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace ChurchManager.ViewWindow.WinEmbed
{
    /// <summary>
    /// 응용 프로그램 종료 확인 창 입니다.
    /// </summary>
    public partial class _2201_AppExit_Comfirm : Window
    {
        /// <summary>
        /// This is the caller's own list object, so the caller reads element 0 after the window
        /// closes to learn whether to exit.
        /// </summary>
        private ArrayList IsExitApp;

        #region :: 생성자 ::
        public _2201_AppExit_Comfirm(ArrayList argIsExitApp)
        {
            InitializeComponent();
            this.textBlock_Version.Text = App.ThisVersionNo;
            // Clearing the list before adding makes element 0 the flag even if the list is reused.
            // Closing from the title bar leaves the flag false.
            argIsExitApp.Clear();
            this.IsExitApp = argIsExitApp;
            this.IsExitApp.Add(false);
        }
        #endregion

        #region :: Window_Loaded ::
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The auto-backup notice is shown only when automatic backup is enabled.
            if (App.ThisBackupAutoIs)
            {
                this.stackPanel_AutoBackup_Info.Visibility = Visibility.Visible;
            }
            else
            {
                this.stackPanel_AutoBackup_Info.Visibility = Visibility.Collapsed;
            }
                      
        }
        #endregion

        #region :: Window_Closing ::
        /// <summary>
        /// 창이 닫힐 때 발생
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //창을 닫을 때 백업 설정
            
            // 닫기 버튼 일때만 실행
            if (bool.Parse(this.IsExitApp[0].ToString()) == true)
            {
                // 백업 체크 사용일 경우
                if (App.ThisBackupAutoIs)
                {
                    // 백업장소 체크
                    // 백업할 주소가 없을 경우 경고 메시지 생성
                    if ( string.IsNullOrWhiteSpace(App.ThisBackupUrls) || System.IO.Directory.Exists(App.ThisBackupUrls) == false  )
                    {
                        // If the configured folder is blank or missing, Yes lets the close go
                        // ahead without a backup and No cancels the close.
                        MessageBoxResult dr = MessageBox.Show("백업할 디렉토리가 잘못되었습니다!\n'시스템설정'에서 백업위치를 확인하여 주세요!\n\n프로그램을 종료하시겠습니까? 종료시 백업이 되지 않습니다.\n\n[Not Found BackupUrl]", "", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (dr == MessageBoxResult.Yes)
                        {
                            // 종료
                            return;
                        }
                        else
                        {
                            // Cancelling the close keeps this window open so the user can pick
                            // another button.
                            e.Cancel = true;        // 프로그램 종료 취소
                            return;
                        }
                    }

                    try
                    {
                        // 화면 정지
                        this.IsEnabled = false;

                        // 화면 체크
                        this.stackPanel_Info_Proc.Visibility = Visibility.Visible;
                        // An empty delegate run at ApplicationIdle priority lets pending rendering
                        // finish first. The progress panel and the disabled state then appear
                        // before the blocking backup runs on the UI thread.
                        Dispatcher.Invoke(new System.Threading.ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                        // The connection is used only for its connection string. It is closed and
                        // disposed before the backup starts.
                        FirebirdSql.Data.FirebirdClient.FbConnection _conDB = (App.dbCmdHelper.fCmsGetFbConnection()) as FirebirdSql.Data.FirebirdClient.FbConnection;
                        FbBackup fbBK = new FbBackup();
                        fbBK.ConnectionString = _conDB.ConnectionString;

                        if (_conDB.State != ConnectionState.Closed)
                        {
                            _conDB.Close();
                        }
                        _conDB.Dispose();
                        _conDB = null;

                        // DB 백업
                        string _curDate = "cms2_" + DateTime.Now.ToString("yyyyMMdd_hhmmss");

                        // The backup file is written in the configured folder and named "cms2_"
                        // plus the current timestamp with the .fbk extension.
                        fbBK.BackupFiles.Add(
                            new FbBackupFile(
                                    string.Format(@"{0}\{1}.fbk", App.ThisBackupUrls, _curDate),
                                    2048
                                 )
                         );      // 운영체제의 blocking size의 최고값이 4kb인듯? 영수증 백업
                        fbBK.Verbose = true;
                        // NoGarbageCollect skips garbage collection while the backup reads the
                        // database.
                        fbBK.Options = FbBackupFlags.NoGarbageCollect;
                        // Clearing all pools drops this process's pooled connections before the
                        // backup runs.
                        FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
                        // Execute blocks until the backup ends. Any error goes to the catch below.
                        fbBK.Execute();
                    }
                    catch (Exception ex)
                    {
                        // After a failure only this message is shown. e.Cancel is not set, so the
                        // application still closes without a backup.
                        MessageBox.Show("DB 백업에 실패하였습니다.\n하드 용량을 및 설정을 확인하신후\n다시 시도하여 주세요." + "\n\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    finally
                    {
                        // The finally block restores the panel and re-enables the window whether
                        // the backup succeeded or failed.
                        this.stackPanel_Info_Proc.Visibility = Visibility.Collapsed;
                        // 화면 재동작
                        this.IsEnabled = true;
                        Dispatcher.Invoke(new System.Threading.ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                    }
                }
            }
        }
        #endregion

        #region :: 종료(Close) 버튼 클릭시 :: button_Close_Click ::
        /// <summary>
        /// 종료(Close) 버튼 클릭할 때 발생
        /// </summary>
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // With the flag true, Window_Closing runs the automatic backup before the window
            // closes.
            this.IsExitApp[0] = true;
            this.Close();
        }
        #endregion

        #region :: 종료(Close) 버튼 - [백업 설정]
        // 백업 버튼
        // (1) 폴더 브라우저 선택 갑 얻기
        // (2) 유효성 확인
        // (3) 백업 실행
        private void button_Close_Backup_Click(object sender, RoutedEventArgs e)
        {
            // The folder picker comes from WinForms, because WPF has no folder browser of its own.
            FolderBrowserDialog _fb = new FolderBrowserDialog();

            _fb.ShowNewFolderButton = true;
            string _urlBackup = "";
            // If the user cancels the picker, the method returns without backing up or closing.
            if (_fb.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            if (string.IsNullOrWhiteSpace(_fb.SelectedPath) == false)
            {
                _urlBackup = _fb.SelectedPath;
            }

            // 백업할 위치를 얻지 못하면?
            if ( string.IsNullOrWhiteSpace(_urlBackup) || Directory.Exists(_urlBackup) == false )
            {
                // An invalid folder only produces this message, and the window stays open.
                MessageBox.Show("잘못된 디렉토리 입니다. 디렉토리를 다시 설정하여 주세요" , "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }


            // 백업을 시작하면?
            try
            {
                // 화면 정지
                this.IsEnabled = false;

                // 화면 체크
                this.stackPanel_Info_Proc.Visibility = Visibility.Visible;
                Dispatcher.Invoke(new System.Threading.ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                FirebirdSql.Data.FirebirdClient.FbConnection _conDB = (App.dbCmdHelper.fCmsGetFbConnection()) as FirebirdSql.Data.FirebirdClient.FbConnection;
                FbBackup fbBK = new FbBackup();
                fbBK.ConnectionString = _conDB.ConnectionString;

                if (_conDB.State != ConnectionState.Closed)
                {
                    _conDB.Close();
                }
                _conDB.Dispose();
                _conDB = null;

                // DB 백업
                string _curDate = "cms2_" + DateTime.Now.ToString("yyyyMMdd_hhmmss");

                // The file is named the same way as in the automatic backup, but it goes into the
                // folder the user just selected.
                fbBK.BackupFiles.Add(
                    new FbBackupFile(
                            string.Format(@"{0}\{1}.fbk", _urlBackup, _curDate),
                            2048
                         )
                 );      // 운영체제의 blocking size의 최고값이 4kb인듯? 영수증 백업
                fbBK.Verbose = true;
                fbBK.Options = FbBackupFlags.NoGarbageCollect;
                FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();
                fbBK.Execute();

                // Answering No leaves the window open with the flag unchanged.
                MessageBoxResult _r = MessageBox.Show("DB 백업을 완료하였습니다.\n프로그램을 종료 하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.Yes);
                if (_r == MessageBoxResult.Yes)
                {
                    // 백업완료 후 프로그램 종료 설정
                    this.IsExitApp[0] = true;
                    // This close also triggers Window_Closing with the flag true. If automatic
                    // backup is on, a second backup is written to the configured folder.
                    this.Close();
                }
                
            }
            catch (Exception ex)
            {
                // A failed manual backup reports the error and leaves the window open.
                MessageBox.Show("DB 백업에 실패하였습니다.\n하드 용량및 백업 위치(폴더)를 확인하신후 다시 진행하여 주세요" + "\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.stackPanel_Info_Proc.Visibility = Visibility.Collapsed;
                // 화면 재동작
                this.IsEnabled = true;
                // The empty delegate flushes the restored layout to the screen before the handler
                // returns.
                Dispatcher.Invoke(new System.Threading.ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
        }
        #endregion

        #region :: 취소(Cancel) 버튼 클릭시 :: button_Cancel_Click ::
        /// <summary>
        /// 취소(Cancel) 버튼 클릭할 때 발생
        /// </summary>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // With the flag false, Window_Closing skips the backup and the caller sees that the
            // user chose not to exit.
            this.IsExitApp[0] = false;
            this.Close();
        }
        #endregion
    }
}
