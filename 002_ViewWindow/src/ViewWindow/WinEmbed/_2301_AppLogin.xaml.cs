/*
 * Login window that shows the version and any remembered customer ID, validates the typed ID and
 * password, and checks them against customer records through App.dbCmdHelper. The stored encoding
 * type decides whether the password is hashed with fConvertMD5 or fConvertSHA_5 before the
 * comparison. When that type is not SHA5_Add, a successful login rewrites the stored password with
 * the SHA_5 hash. On success it sets App's login flags, saves the auto-login choice and closes.
 * The button and Enter both go through mUser_Login_Process, and any exception is shown in a
 * message box.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ChurchManager.ViewWindow.WinEmbed
{
    public partial class _2301_AppLogin : Window
    {

        public _2301_AppLogin()
        {
            InitializeComponent();
            textBlock_Version.Text = App.ThisVersionNo;
            if (!String.IsNullOrWhiteSpace(App.customerID))
            {
                textbox_C_EMAIL.Text = App.customerID;
            }
        }

      

        /// <summary>
        /// Returns true only when the ID exists and the hashed password matches. Quotes are removed
        /// from the ID before lookup, so "ab'c" is checked as "abc", while the password is hashed
        /// exactly as typed.
        /// </summary>
        private bool mUser_LoginProc()
        {
            String id = textbox_C_EMAIL.Text.Trim().Replace("'","");
            String password = passwordBox_C_PASSWD.Password;            
            String ipSearch = CommUtility.fGet_LocalIP();
            Boolean bReturn = false;
            Boolean isIdExist = false;
            
            isIdExist = App.dbCmdHelper.mCustomer_Master_CheckID(id);

            if(isIdExist == true)
            {
                // 먼저 sha5와 md5를 찾자
                EmTextEncodingType encodeType = App.dbCmdHelper.mCustomer_PWD_TextIncodingType();
                String encodePassword;
                if(encodeType == EmTextEncodingType.MD5_Old)
                {
                    encodePassword = CommUtility.fConvertMD5(password);
                }
                else
                {
                    encodePassword = CommUtility.fConvertSHA_5(password);
                }

                Boolean isOk = App.dbCmdHelper.mCustomer_Master_CheckID_PWD(id, encodePassword);

                if(isOk == true)
                {
                    // SHA5 방식이 아니면 비밀번호를 SHA5로 갱신
                    if(encodeType != EmTextEncodingType.SHA5_Add)
                    {
                        // The plain password is at hand here, so the stored hash is converted on
                        // the first successful login under the older encoding.
                        App.dbCmdHelper.mCustomer_Master_PWD_Update(CommUtility.fConvertSHA_5(password));
                    }
                    App.IsMemberLogin = true;
                    App.MemberLogin_ID = id;
                    // Every successful login also sets the S_Admin flag.
                    App.IsMemberLogin_S_Admin = true;
                    bReturn = true;
                    // The auto-login choice is saved on every successful login, so an unchecked
                    // box turns it off for the next start.
                    if (this.checkBoxAutoLogin != null && this.checkBoxAutoLogin.IsChecked == true)
                    {
                        App.dbCmdHelper.mCustomer_AutoLogin(true);
                        App.IsMemberAutoLogin = true;
                    }else
                    {
                        App.dbCmdHelper.mCustomer_AutoLogin(false);
                        App.IsMemberAutoLogin = false;
                    }                            

                }
                else // 사번은 있었으나 비번이 잘못 됨.
                {
                    App.IsMemberLogin = false;

                    MessageBox.Show("패스워드가 다릅니다. 패스워드를 확인하시고 다시 시도하여주세요");
                    bReturn = false;
                }
            } // End of id exists..
            else // 사번이 없다.
            {
                MessageBox.Show("ID가 다릅니다. ID를 확인하시고 다시 시도하여주세요");
            }

            return bReturn;
        } // End of mUser_LoginProc

        private void mUser_Login_Process()
        {
            // Checks run in this order and each failure stops with a message: ID empty after
            // removing quotes, ID under 4 characters, password empty, password under 4. The ID
            // length is taken from the raw text, so "ab'c" passes as 4 characters but is looked up
            // as "abc".
            if (String.IsNullOrEmpty(textbox_C_EMAIL.Text.Replace("'", "")))
            {
                System.Windows.MessageBox.Show("이메일 주소를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (textbox_C_EMAIL.Text.Length < 4)
            {
                System.Windows.MessageBox.Show("이메일 주소를 4글자이상 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            } // End of If
           
            if (String.IsNullOrEmpty(passwordBox_C_PASSWD.Password))
            {
                System.Windows.MessageBox.Show("패스워드를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (passwordBox_C_PASSWD.Password.Length < 4 )
            {
                System.Windows.MessageBox.Show("패스워드는 4글자 이상 입력하셔야 합니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            } // End of If

            Boolean getBool = false;
            getBool = mUser_LoginProc();

            if (getBool == false)
            {
                return;
            } // End of If 로그인성공여부판단

        
            // The window closes only after a successful login; a failed attempt leaves it open for
            // another try.
            this.Close();


        }

        private void button_Login_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                mUser_Login_Process();
            }
            catch (Exception error)
            {
                System.Windows.MessageBox.Show(error.Message, "", MessageBoxButton.OK, MessageBoxImage.Error );
            }
        } // End of button_Login_Click
        

        private void textbox_Login_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Marking Enter as handled stops it reaching the focused control, and login then
                // runs with the same error handling as the button.
                e.Handled = true;
                try
                {
                    mUser_Login_Process();
                }
                catch (Exception error)
                {
                    System.Windows.MessageBox.Show(error.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

      

        private void button_DbRestore_Click(object sender, RoutedEventArgs e)
        {
            WinEmbed._2101_DataRestore openWin = new _2101_DataRestore(); 
            openWin.ShowDialog();

         
        } // End of button_DbRestore_Click

        private void button_InfoView_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://support.example/bbs/board.php?bo_table=faq&wr_id=18");
        }
    }

  
}
