/*
 * Runs a detail window for creating, editing and viewing a sub-administrator account, and writes
 * each change straight to the database through DbCmdHelper_Manager. The constructor loads a member
 * lookup list into lookUpEditChrist. The caller must then call adminDetail_Init, which stores the
 * mode, the shared list table _dtAdmin and the row _drAdmin, and switches which button panel and
 * input grids are enabled. On save, the click handlers run the register or update path:
 * mUser_Make_AdminPermission validates the form and copies it into _drAdmin, then the helper
 * writes the row and re-selects it so it matches the database. After a successful save, the
 * button's CommandParameter decides whether to close, reopen in edit mode or start a fresh insert.
 */
using ChurchManager.Library;
using DevExpress.Xpf.Grid.Core;
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// Interaction logic for _1503_Config_Admin_Detail.xaml
    /// </summary>
    /// 로그인 유져의 관한 부규모 관리자 관한 윈도우이다.
    /// 윈도우 형태로 되었으며 Set/Update delete 시 DB와 직접 연동 된다.
    public partial class _1503_Config_Admin_Detail : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Set by adminDetail_Init. mUser_Make_AdminPermission reads it to decide whether an empty
        /// password is allowed (Mody) or rejected (every other mode).
        /// </summary>
        private EmPageActMove pageActMode;
        DsUCMS dsUcms;
        /// <summary>
        /// Filled once in the constructor from the MINI_CHRIST_MEMBER table and bound as the lookup
        /// source. lookUpEditChrist_SelectedIndexChanged reads its columns through the selected
        /// DataRowView.
        /// </summary>
        DataTable christ_mini;
        /// <summary>
        /// Used only to clone the ADMIN_MEMBER schema when the caller passes no list table.
        /// </summary>
        private DsManager dsManager;
        private ChurchManager.Library.DbCmdHelper_Manager _dbManagerHelper;
        /// <summary>
        /// The caller's list table, held by reference. Successful inserts add rows to it and
        /// successful deletes remove rows from it, so the caller's list sees those changes without
        /// reloading.
        /// </summary>
        private DataTable _dtAdmin;
        /// <summary>
        /// The row being shown or edited. The form is bound from it, mUser_Make_AdminPermission
        /// writes into it, and fManager_Select refreshes it after each write. It is null in Insert
        /// mode until mUserDb_AdminPermission_Regist creates it.
        /// </summary>
        private DataRow _drAdmin;
        /// <summary>
        /// 선택된 ID
        /// </summary>
        private string _strMemberId;

        public _1503_Config_Admin_Detail()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the binding step assigns
            // lookUpEditChrist.ItemsSource.
            this.m_Initialize_Binding_Class();
        }

        #region 기본 초기화 기본 메서드

        /// <summary>
        /// Called by adminDetail_Init before every mode switch, so values from the previous record
        /// do not carry into the next one. It resets the ID, password, lookup, duty, phone, comment
        /// and all nine permission checkboxes.
        /// </summary>
        private void mf_Clear_InputField()
        {
            textBox_AdminId.Text = "";
            this.passwordBox_AdminPwd.Password = "";
            this.lookUpEditChrist.SelectedIndex = -1;
            this.textBox_AdminDuty.Text = "";
            this.textBox_AdminTel.Text = "";
            this.textBox_Comment.Text = "";

            this.checkBox_A11.IsChecked = false;
            this.checkBox_A12.IsChecked = false;
            this.checkBox_A13.IsChecked = false;
            this.checkBox_F11.IsChecked = false;
            this.checkBox_F12.IsChecked = false;
            this.checkBox_F13.IsChecked = false;
            this.checkBox_REPORT.IsChecked = false;
            this.checkBox_MESSAGE.IsChecked = false;
            this.checkBox_S11.IsChecked = false;
        }

       

        private void m_Initialize_Binding_Class()
        {
            // Refreshes the application-wide App.appDateTimeNowInit from the database's current
            // date each time this window is constructed.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            
            dsUcms = new DsUCMS();
            dsManager = new DsManager() ;
            
            // The manager helper reuses the connection helper of App.dbCmdHelper, so both run
            // their commands against the same data source.
            _dbManagerHelper = new ChurchManager.Library.DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);

            this.christ_mini = dsUcms.Tables["MINI_CHRIST_MEMBER"];
            // The table is emptied before filling so the lookup holds exactly one copy of each
            // member returned by fChristMemberSelect_Mini.
            this.christ_mini.Clear();
            App.dbCmdHelper.fChristMemberSelect_Mini(christ_mini);

            // Binding to DefaultView lets the lookup show and select the member rows directly. A
            // selected item arrives as a DataRowView.
            this.lookUpEditChrist.ItemsSource = this.christ_mini.DefaultView;

      

            

        }
	
        #endregion

        #region Init Method

        /// <summary>
        /// 어드민 디테일용 함수 
        /// </summary>
        /// <param name="argActMode">신규등록인지 판별</param>
        /// <param name="adminID">선택된 관리자 ID</param>
        /// <param name="argDtChristList">리스트</param>
        /// <param name="argDrChrist">선택된 행</param>
        ///※ Db.Select 후 테이블은 변형 되면 않되며 신규 일시에는 테이블 컬럼헤더만 세부 얻어와야 되며
        ///디테일창 종료되면 Db.Select 된후 기존 반영 dtlblView부분 또한 리로드 하여 반영 할수 있도록 한다.
        public void adminDetail_Init(EmPageActMove argActMode, string adminID, DataTable argDtChristList, DataRow argDrChrist)
        {
            // Only a super administrator may use this window. Anyone else gets a stop message and
            // the window is closed.
            if (App.IsMemberLogin_S_Admin == false)
            {
                MessageBox.Show("총관리자만 접근이 가능합니다.", "", MessageBoxButton.OK, MessageBoxImage.Stop);
                this.Close();
            }
            this.pageActMode = argActMode;

            ////-------- ID 세팅 ---------/////
            if (!string.IsNullOrEmpty(adminID))
            {
                this._strMemberId = adminID;
            }
            else
            {
                this._strMemberId = null;
            }

            ////-------- Permiss List세팅 ---------/////
            this._dtAdmin = argDtChristList;
            this._drAdmin = argDrChrist;

            // With no table supplied, the clone gives an empty table with the ADMIN_MEMBER
            // columns. mUserDb_AdminPermission_Regist can then call NewRow and get every column
            // that mUser_Make_AdminPermission writes.
            if (_dtAdmin == null)
            {
                this._dtAdmin = this.dsManager.ADMIN_MEMBER.Clone();
            }

            //-------- 기본 초기화 ---------//
            this.mf_Clear_InputField();

            switch (argActMode)
            {
                case EmPageActMove.Insert:
                    //▣ 관리자 수를 제한 한다.
                    if (this._dtAdmin.Rows.Count >= App.MaxConnectUserNo)
                    {
                        MessageBox.Show("부관리자 계정은 최대 " + (App.MaxConnectUserNo).ToString() + "개 까지 생상하실수 있습니다.");
                        Close();
                    }
                    this.stack_Regist.Visibility = System.Windows.Visibility.Visible;
                    this.stack_Regist.IsEnabled = true;
                    this.stack_Modify.Visibility = System.Windows.Visibility.Collapsed;
                    this.stack_Modify.IsEnabled = false;

                    this.grid_Contents1.IsEnabled = true;
                    this.grid_Contents2.IsEnabled = true;

                    this.textBox_AdminId.IsEnabled = true;
                    this.textBlock_pass.Text = "비밀번호";
                    // Insert mode never reads an ID from a row. The ID comes only from
                    // textBox_AdminId at save time.
                    this._strMemberId = "";


                    break;

                case EmPageActMove.Mody:
                    this.stack_Regist.Visibility = System.Windows.Visibility.Collapsed;
                    this.stack_Regist.IsEnabled = false;
                    this.stack_Modify.Visibility = Visibility.Visible;
                    this.stack_Modify.IsEnabled = true;

                    this.grid_Contents1.IsEnabled = true;
                    this.grid_Contents2.IsEnabled = true;

                    this.textBox_AdminId.IsEnabled = false;
                    // Mody needs a non-null _drAdmin and takes the ID from its AM_ID column, not
                    // from the adminID argument. That is why the button handlers can pass null for
                    // adminID when reopening in Mody.
                    this._strMemberId = this._drAdmin["AM_ID"].ToString();

                    // Re-reads the row from the database before binding, so the form shows stored
                    // values rather than whatever the caller's row held.
                    this._dbManagerHelper.fManager_Select(this._drAdmin, this._strMemberId);
                    this.textBlock_pass.Text = "비번수정";
                    this.mUser_Init_Binding_Field(); 
                    break;

                case EmPageActMove.View:
                    this.stack_Regist.Visibility = System.Windows.Visibility.Collapsed;
                    this.stack_Regist.IsEnabled = false;
                    this.stack_Modify.Visibility = Visibility.Visible;
                    this.stack_Modify.IsEnabled = false;

                    this.grid_Contents1.IsEnabled = false;
                    this.grid_Contents2.IsEnabled = false;

                    this.textBox_AdminId.IsEnabled = false;
                    this.textBlock_pass.Text = "비밀번호";

                    // Unlike Mody, View looks the row up by _strMemberId, which comes from the
                    // adminID argument.
                    this._dbManagerHelper.fManager_Select(this._drAdmin, this._strMemberId);
                    this.mUser_Init_Binding_Field();
                    break;

                // Any other mode leaves the fields cleared and does not change which panels are
                // enabled.
                default:

                    break;
            }
        }

        #endregion

        #region Attribute

        private void mUser_Init_Binding_Field()
        {
            // With no row there is nothing to bind, so the cleared fields stay as they are.
            if (_drAdmin == null) return;

            textBox_AdminId.Text = (string)_drAdmin["AM_ID"].ToString();
            // The password is never shown. In Mody, leaving it blank keeps the stored password, as
            // handled in mUser_Make_AdminPermission.
            passwordBox_AdminPwd.Password = "";
            // Setting EditValue to the row's AM_CM_SEQ selects the matching member in the lookup
            // by its value.
            lookUpEditChrist.EditValue = _drAdmin["AM_CM_SEQ"] as object ;
            textEdit_Name.Text = _drAdmin["CM_NAME"].ToString();
            textBox_AdminDuty.Text = _drAdmin["CM_DUTY"].ToString();
            textBox_AdminTel.Text = _drAdmin["CM_TEL"].ToString();
            textBox_Comment.Text = _drAdmin["AM_COMMENT"].ToString();

            // Only the detail permission columns are read back. Group columns such as "11" and
            // "12" are derived on save from these checkboxes.
            this.checkBox_A11.IsChecked = mf_GetBool_Conv(_drAdmin["1101"]);
            this.checkBox_A12.IsChecked = mf_GetBool_Conv(_drAdmin["1102"]);
            this.checkBox_A13.IsChecked = mf_GetBool_Conv(_drAdmin["1103"]);
            this.checkBox_F11.IsChecked = mf_GetBool_Conv(_drAdmin["1201"]);
            this.checkBox_F12.IsChecked = mf_GetBool_Conv(_drAdmin["1202"]);
            this.checkBox_F13.IsChecked = mf_GetBool_Conv(_drAdmin["1203"]);
            this.checkBox_REPORT.IsChecked = mf_GetBool_Conv(_drAdmin["13"]);
            this.checkBox_MESSAGE.IsChecked = mf_GetBool_Conv(_drAdmin["14"]);
            this.checkBox_S11.IsChecked = mf_GetBool_Conv(_drAdmin["1501"]);
        }

        private bool mf_GetBool_Conv(object colData)
        {
            
            if (colData != null
                 || (colData != System.DBNull.Value)
                 || !string.IsNullOrWhiteSpace(colData.ToString()))
            {
                // The as-cast yields null for DBNull or any non-bool value, so the result is true
                // only when the column holds a boxed true.
                bool? value = colData as bool?;
                return value == true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 입력 필드 권한 리스트 생성
        /// </summary>
        private bool mUser_Make_AdminPermission()
        {
            // The length check measures the raw text. The blank check uses the text after trimming
            // and removing quotes.
            if (this.textBox_AdminId.Text.Length < 4
                    || string.IsNullOrWhiteSpace(this.textBox_AdminId.Text.ToString().Trim().Replace("'", "")))
            {
                MessageBox.Show("ID를 4글자 이상 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // In Mody a blank password is accepted, because it means "keep the current one", but a
            // non-blank one must be at least 4 characters. For example, "" passes and "abc" is
            // rejected.
            if (this.pageActMode == EmPageActMove.Mody)
            {
                /// 수정모드일때 
                if (this.passwordBox_AdminPwd.Password.Length < 4
                    && !string.IsNullOrWhiteSpace(this.passwordBox_AdminPwd.Password))
                {
                    MessageBox.Show("비밀번호를 4글자 이상 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else
            {
                /// 등록모드일 때
                if (this.passwordBox_AdminPwd.Password.Length < 4
                    || string.IsNullOrWhiteSpace(this.passwordBox_AdminPwd.Password))
                {
                    MessageBox.Show("비밀번호를 4글자 이상 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // AM_ID is stored from the untrimmed text, while the duplicate check in
            // mUser_Is_UniqueID uses the trimmed, quote-free form.
            this._drAdmin["AM_ID"] = this.textBox_AdminId.Text.ToString();

            if (this.pageActMode == EmPageActMove.Mody)
            {
                if (!string.IsNullOrWhiteSpace(this.passwordBox_AdminPwd.Password))
                {
                    this._drAdmin["AM_PWD"] = this.passwordBox_AdminPwd.Password.ToString();
                }
                else
                {
                    /// 수정모드에서 비번 입력이 없을 시에는 DB Update 에서 제외시킨다.
                    this._drAdmin["AM_PWD"] = null;
                }
            }
            else
            {
                this._drAdmin["AM_PWD"] = this.passwordBox_AdminPwd.Password.ToString();
            }

            // No selection, a null value or a blank value all store DBNull. Otherwise the value is
            // parsed as a long, and long.Parse throws FormatException on non-numeric text.
            if (this.lookUpEditChrist.SelectedIndex == -1
                || this.lookUpEditChrist.EditValue == null
                || string.IsNullOrWhiteSpace(this.lookUpEditChrist.EditValue.ToString()))
            {
                this._drAdmin["AM_CM_SEQ"] = System.DBNull.Value;
            }
            else
            {
                this._drAdmin["AM_CM_SEQ"] = long.Parse(this.lookUpEditChrist.EditValue.ToString());
            }

            // Single quotes are removed from every free-text field before it is written to the
            // row.
            this._drAdmin["CM_NAME"] = this.textEdit_Name.Text.Trim().Replace("'", ""); 

            this._drAdmin["CM_DUTY"] = this.textBox_AdminDuty.Text.Trim().Replace("'", "");
            this._drAdmin["CM_TEL"] = this.textBox_AdminTel.Text.Trim().Replace("'", "");
            this._drAdmin["AM_COMMENT"] = this.textBox_Comment.Text.Trim().Replace("'", "");

            // These three columns get fixed values on every save, whatever the row held before.
            this._drAdmin["AM_LEVEL"] = 1011;
            this._drAdmin["AM_SORT_NO"] = System.DBNull.Value;
            this._drAdmin["AM_REG_ADMIN"] = System.DBNull.Value;
            #region [ --- 체크리스트생성 --- ]

            // Group "11" is true when any of A11–A13 is checked. For example, with only A12
            // checked, "11" is true and "1101"/"1103" are false.
            if (this.checkBox_A11.IsChecked == false
                    && this.checkBox_A12.IsChecked == false
                    && this.checkBox_A13.IsChecked == false)
            {
                _drAdmin["11"] = false;
            }
            else
            {
                _drAdmin["11"] = true;
            }
            this._drAdmin["1101"] = this.checkBox_A11.IsChecked;
            this._drAdmin["1102"] = this.checkBox_A12.IsChecked;
            this._drAdmin["1103"] = this.checkBox_A13.IsChecked;

            // Group "12" follows the same any-checked rule over F11–F13.
            if (this.checkBox_F11.IsChecked == false
                        && this.checkBox_F12.IsChecked == false
                        && this.checkBox_F13.IsChecked == false)
            {
                _drAdmin["12"] = false;
            }
            else
            {
                _drAdmin["12"] = true;
            }
            this._drAdmin["1201"] = this.checkBox_F11.IsChecked;
            this._drAdmin["1202"] = this.checkBox_F12.IsChecked;
            this._drAdmin["1203"] = this.checkBox_F13.IsChecked;

            // Both "120101" and "120102" mirror the F11 checkbox.
            this._drAdmin["120101"] = this.checkBox_F11.IsChecked;
            this._drAdmin["120102"] = this.checkBox_F11.IsChecked;

            this._drAdmin["13"] = this.checkBox_REPORT.IsChecked;
            this._drAdmin["14"] = this.checkBox_MESSAGE.IsChecked;
            // S11 drives both "15" and "1501". REPORT and MESSAGE each map to a single column.
            this._drAdmin["15"] = this.checkBox_S11.IsChecked;
            this._drAdmin["1501"] = this.checkBox_S11.IsChecked;
            #endregion

           
            return true;
        }

        /// <summary>
        /// 페이지 사영자 디테일 신규 데이터 등록 및 체크 (필드 체크, ID중복 체크 Check)
        /// </summary>
        /// <returns>false 시 체크로직 , true 시 정상 프로세스 </returns>
        private bool mUserDb_AdminPermission_Regist()
        {

            ////▣▣▣ ID중복 체크 ▣▣▣
            bool IsExistID = this.mUser_Is_UniqueID();
            // mUser_Is_UniqueID returns true when the ID is already taken (it matches
            // App.customerID or exists in the database). In that case focus goes back to the ID
            // box and nothing is saved.
            if (IsExistID)
            {
                this.textBox_AdminId.Focus();
                return false;
            }

            //신규 등록은 초기화.
            if (this._drAdmin == null)
            {
                // The new row is created from _dtAdmin but not added yet. It joins the table only
                // after the insert succeeds and the re-select finds it.
                this._drAdmin = this._dtAdmin.NewRow();
            }

            //▣▣▣ 입력 값 체크 ▣▣▣
            if (!this.mUser_Make_AdminPermission())
            {
                return false;
            }
            //행이 보관,저장 되었을 시점에서 생성된다.
            ////▼ 데이터 저장 프로세스 ▼

            int updateCount = -1;
     
            // A count of -1 is treated as failure. Any count of 0 or more is treated as a
            // successful insert.
            updateCount = this._dbManagerHelper.fManager_Insert(this._drAdmin);

            // 정상적으로 Insert되었을 경우 해당 행을 리스트에 추가 한다.
            if (updateCount > -1)
            {
                // After a successful insert, an empty AM_ID on the row raises an exception instead
                // of adding a bad row to the list.
                if (this._drAdmin["AM_ID"] == null || this._drAdmin["AM_ID"] == System.DBNull.Value || string.IsNullOrWhiteSpace(this._drAdmin["AM_ID"].ToString()))
                {
                    throw (new Exception("데이터가 잘못된 관리자 입니다. 데이터를 확인하여 주세요."));
                }

                //▼▼ 신규 등록된 관리자 리스트를 얻어온다. (중복 데이터를 막기위해 최신 DB정보로 업데이트 한다.) ▼▼
                int dtSelCount = -1;
                // Re-reads the inserted record by its ID so the row holds what the database
                // stored.
                dtSelCount = this._dbManagerHelper.fManager_Select(this._drAdmin, this._drAdmin["AM_ID"].ToString());


                // The row is added to the shared table only when the select found it (count > 0).
                if (dtSelCount > 0)//신규등록을 위한 참조제외(관리자가 동일 테이블위에서 2개 이상이면 문제 발생), 하지만 최초 DataTabel 초기화 신규 시에는 해당 row 가 있어야함(상위에서 필드 파싱을 위한 작업)
                    _dtAdmin.Rows.Add(this._drAdmin);
                return true;
            }
            else
            {
                return false ;
            }
        }

        /// <summary>
        /// 페이지 사영자 디테일 업데이트 (필드 체크, ID중복 체크 Check)
        /// </summary>
        /// <returns>false 시 체크로직 , true 시 정상 프로세스 </returns>
        private bool mUserDb_AdminPermission_Update()
        {
            //행이 보관,저장 되었을 시점에서 생성된다.
            ////▼ 데이터 저장 프로세스 ▼
            if (this._drAdmin == null)
            {
                // Update needs a row loaded by Mody. A null row raises an exception instead of
                // returning false.
                throw (new Exception("수정할 데이터가 없습니다."));
            }
       

            //▣▣▣ 입력 값 체크 ▣▣▣
            if (!this.mUser_Make_AdminPermission())
            {
                return false;
            }

            // The row goes to the database only after validation has copied the form into it.
            bool isOK = this._dbManagerHelper.fManager_Update(this._drAdmin);

            if (isOK)
            {
                // On success the row is refreshed from the database. The password box is cleared
                // so saving again without retyping keeps the stored password.
                this._dbManagerHelper.fManager_Select(this._drAdmin, this._drAdmin["AM_ID"].ToString());
                this.passwordBox_AdminPwd.Password = "";
            }

            return isOK;
        }

        #region [ --- DB AdminPermission Delete --- ]
        private bool mUserDb_AdminPermission_Delete()
        {
            if (this._drAdmin == null)
            {
                // Delete also needs a loaded row and throws when there is none.
                throw (new Exception("삭제할 데이터가 없습니다."));
            }

            // The default button is No, so pressing Enter cancels the delete.
            if (MessageBox.Show("사용자를 삭제 하시겠습니까?\n삭제된 데이터는 복구 하실수 없습니다.\n진행전에 백업을 하여 주세요."
                , "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return false;
            }

            int isUp = -1;
            // The delete is done through fManager_DeletedUpdate, keyed by AM_ID. Only a positive
            // result counts as success.
            isUp = this._dbManagerHelper.fManager_DeletedUpdate(_drAdmin["AM_ID"].ToString()
                , true , true);
            if (isUp > 0)
            {
                if (_dtAdmin != null && _dtAdmin.Rows.Count > 0)
                {
                    // On success the row is removed from the caller's list table, so the list
                    // drops the deleted administrator.
                    _dtAdmin.Rows.Remove(this._drAdmin);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        private bool mUser_Is_UniqueID()
        {
            string id = this.textBox_AdminId.Text;
            // The ID is compared in the same trimmed, quote-free form used by the blank check.
            id = id.Trim().Replace("'", "");

            // An empty ID shows a message and returns false ("not taken"). Registration then goes
            // on to mUser_Make_AdminPermission, which rejects it as shorter than 4 characters.
            if ( id == null 
                || string.IsNullOrWhiteSpace( id))
            {
                MessageBox.Show("ID를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            bool isCheckID = true;
            // ▣▣▣ 교회 아이디 체크
            if (App.customerID == id)
            {
                MessageBox.Show("사용하실수 없는 아이디 입니다.(중복ID)", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return true;
            }

            try
            {
                // The database lookup's result is returned as is: true means the ID already
                // exists.
                isCheckID = this._dbManagerHelper.fManager_IsID_Select(id);

                if (isCheckID)
                {
                    MessageBox.Show("*이미 등록된 아이디 입니다.(중복ID)", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                // Database errors are passed on to the caller of the registration path.
                throw ex;
            }

            return isCheckID;
        }

        
        #endregion

        #region Event

        private void buttonRegist_Click(object sender, RoutedEventArgs e)
        {
            // The handler only acts when the sender is a Button, because it reads the button's
            // CommandParameter.
            if (!(sender is Button))
            {
                return;
            }
            // The CommandParameter is read only after a successful registration. On failure the
            // window stays open with the input intact.
            if (this.mUserDb_AdminPermission_Regist() == false)
            {
                return;
            }

            object tag = ((Button)sender).CommandParameter;//주의 tag 가 아니라 CommandParameter에 항상 값을 넣어야한다.
            switch (tag.ToString())
            {
                case "close":
                    this.Close();
                    break;
                case "regist":
                    // After registering, the window reopens in Mody on the new row. Mody reads the
                    // ID from that row, so null is passed for adminID.
                    this.adminDetail_Init(EmPageActMove.Mody, null , this._dtAdmin, this._drAdmin);
                    break;
                case "new":
                    // Passing a null row makes the next registration create a fresh row. _dtAdmin
                    // now includes the new row, so it counts toward the account limit.
                    this.adminDetail_Init(EmPageActMove.Insert, null, this._dtAdmin, null);
                    break;
                default:
                    this.Close();
                    break;
            }

        }

        private void button_Update_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button))
            {
                return;
            }

            // Any failure in validation or the database update keeps the window open.
            if (this.mUserDb_AdminPermission_Update() == false)
            {
                return;
            }

            object tag = ((Button)sender).CommandParameter;//주의 tag 가 아니라 CommandParameter에 항상 값을 넣어야한다.

            switch (tag.ToString())
            {
                case "close":
                    this.Close();
                    break;
                case "update":
                    // Reloads Mody on the same row, which binds the refreshed values and clears
                    // the password field.
                    this.adminDetail_Init(EmPageActMove.Mody, null, this._dtAdmin, this._drAdmin);
                    break;
                default:
                    this.Close();
                    break;
            }
        } 
        
        //  담당목사님 선택.
        private void lookUpEditChrist_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape clears the chosen member only while the popup is closed, so Escape inside an
            // open popup just closes the popup.
            if (e.Key == Key.Escape && this.lookUpEditChrist.IsPopupOpen == false)
            {
                this.lookUpEditChrist.EditValue = null;
            }
        }

        private void lookUpEditChrist_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Selecting a member fills phone, duty and name from that member's row (EXT_HP_NO,
            // CM_DUTY_TXT, CM_NAME). Clearing the selection empties those three fields.
            if (this.lookUpEditChrist.SelectedIndex >= 0)
            {
                this.textBox_AdminTel.Text = ((DataRowView)this.lookUpEditChrist.SelectedItem).Row["EXT_HP_NO"].ToString();
                this.textBox_AdminDuty.Text = ((DataRowView)this.lookUpEditChrist.SelectedItem).Row["CM_DUTY_TXT"].ToString() ;
                this.textEdit_Name.Text = ((DataRowView)this.lookUpEditChrist.SelectedItem).Row["CM_NAME"].ToString() ; 
            }
            else
            {
                this.textBox_AdminTel.Text = "";
                 this.textBox_AdminDuty.Text = "";
                this.textEdit_Name.Text = "";  
            }
        }

        private void buttonInfo_Clear_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            // 담당목사 초기화.
            this.lookUpEditChrist.SelectedIndex = -1;
            // Clearing both the index and the text removes the chosen member and its displayed
            // text.
            this.lookUpEditChrist.Text = null;
        }

        private void buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            // The search window reports its choice by adding to this list, which is read after the
            // dialog closes.
            ArrayList arrayList = new ArrayList();
            ChristSearchWindow popUp = new ChristSearchWindow(this, arrayList);
            popUp.Owner = Window.GetWindow(this);
            // The owner window is disabled while the dialog is open and re-enabled once ShowDialog
            // returns.
            popUp.Owner.IsEnabled = false;
            popUp.ShowActivated = true;
            popUp.ShowDialog();
            popUp.Owner.IsEnabled = true;
            if (arrayList.Count > 0)
            {
                // The first entry is parsed as a long and set as EditValue, which selects that
                // member in the lookup. An empty list leaves the current selection unchanged.
                this.lookUpEditChrist.EditValue = long.Parse(arrayList[0].ToString());
            }
        }

        private void button_AllCheck_BA_Click(object sender, RoutedEventArgs e)
        {
            // Checks all nine permission boxes. On save this also makes the group columns "11" and
            // "12" true.
            this.checkBox_A11.IsChecked = true;
            this.checkBox_A12.IsChecked = true;
            this.checkBox_A13.IsChecked = true;
            this.checkBox_F11.IsChecked = true;
            this.checkBox_F12.IsChecked = true;
            this.checkBox_F13.IsChecked = true;
            this.checkBox_REPORT.IsChecked = true;
            this.checkBox_MESSAGE.IsChecked = true;
            this.checkBox_S11.IsChecked = true;
        }

        private void button_AllUnCheck_BA_Click(object sender, RoutedEventArgs e)
        {
            // Unchecks all nine permission boxes. On save this makes every permission column,
            // including the groups, false.
            this.checkBox_A11.IsChecked = false;
            this.checkBox_A12.IsChecked = false;
            this.checkBox_A13.IsChecked = false;
            this.checkBox_F11.IsChecked = false;
            this.checkBox_F12.IsChecked = false;
            this.checkBox_F13.IsChecked = false;
            this.checkBox_REPORT.IsChecked = false;
            this.checkBox_MESSAGE.IsChecked = false;
            this.checkBox_S11.IsChecked = false;
        }

       
        #endregion
    }
}
