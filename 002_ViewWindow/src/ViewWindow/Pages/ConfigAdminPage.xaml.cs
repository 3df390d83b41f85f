/*
 * Code-behind for a page that lists administrator accounts in a DevExpress grid bound to the
 * ADMIN_MEMBER table of a DsManager dataset. Loading fills that table through DbCmdHelper_Manager.
 * Deletion walks the rows whose GRID_CHECKED column is true, calls the delete update for each, and
 * removes succeeded rows from the table locally without reloading. Insert and edit open the
 * _1503_Config_Admin_Detail dialog modally with that same table, keeping the page disabled until
 * it closes. The current-count label is recomputed from the table's row count after each
 * operation.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;

using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ConfigAdminPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ConfigAdminPage : System.Windows.Controls.UserControl
    {
        private DsManager dsManager;

        /// <summary>
        /// Replaced by a fresh table on every initialization; the grid shows its DefaultView, so
        /// local removals appear in the grid at once.
        /// </summary>
        private DataTable   dtMember        ;
        private DbCmdHelper_Manager dbCmdManagerHelper;
        
        /// <summary>
        /// State of the check-all toggle; it is reset to false on every reload, so the next press
        /// checks all rows.
        /// </summary>
        private bool        grid_Check_Click;

		public ConfigAdminPage()
		{
			this.InitializeComponent();

            // The grid is usable only when more than one connecting user is allowed; with
            // MaxConnectUserNo 1 it stays disabled.
            if (App.MaxConnectUserNo > 1)
            {
                this.grid_Main.IsEnabled = true;
            }
            else
            {
                this.grid_Main.IsEnabled = false;
            }

            // Formats with thousands separators, for example 1500 shows as 1,500.
            this.textBlock_MaxUser.Text = App.MaxConnectUserNo.ToString("#,##0");

            //부관리자를 먼저 첫라인에 표시하고..
            this.m_Initialize_Control();
		}

        private void m_Initialize_Control()
        {
            dsManager           = new DsManager();
            this.dtMember        = dsManager.ADMIN_MEMBER;
            // Built from the connection helper of the application-wide App.dbCmdHelper.
            this.dbCmdManagerHelper    = new DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);
           
            this.UserList_GridControl.ItemsSource     = this.dtMember.DefaultView;
                      
            // The select runs twice in a row; each run clears the table first, so the second
            // result replaces the first.
            this.mUser_Manager_Select();
            this.mUser_Manager_Select();
        }

        /// <summary>
        /// 부관리자 데이터를 모두 읽어온다.
        /// </summary>
        /// <returns></returns>
        private bool mUser_Manager_Select()
        {
            int intRowsAffected;
            try
            {
                // Clearing before the fill keeps a reload from appending duplicate rows, and the
                // check-all toggle starts over as unchecked.
                this.dtMember.Clear();
                this.grid_Check_Click = false;
                
                intRowsAffected = this.dbCmdManagerHelper.fManager_Select(this.dtMember, null);
                // The label counts rows in the table, not the value returned by the select, and it
                // is set before a negative return is turned into false.
                this.textBlock_NowUser.Text     = this.dtMember.Rows.Count.ToString();

                if (intRowsAffected < 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // On error the message is shown and false returned; the table may be left empty
                // because it was cleared first.
                MessageBox.Show("\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            return true;				
        }

        /// <summary>
        /// 부관리자를 삭제한다.
        /// </summary>
        /// <returns></returns>
        private bool mUser_Manager_Delete()
        {
            int intRowsAffected;

            try
            {
                foreach (DataRowView dv in this.dtMember.DefaultView)
                {
                    // Only rows whose GRID_CHECKED text parses as true are deleted; a value that
                    // is not True or False makes bool.Parse throw, which lands in the catch below.
                    if (dv["GRID_CHECKED"] != null && dv["GRID_CHECKED"] != DBNull.Value && bool.Parse(dv["GRID_CHECKED"].ToString()))
                    {
                        intRowsAffected = this.dbCmdManagerHelper.fManager_DeletedUpdate(dv["AM_ID"].ToString(), true, true);
                        // The row leaves the local table only when the delete update reports at
                        // least one affected row; otherwise it stays visible.
                        if (intRowsAffected > 0)
                        {
                            this.dtMember.Rows.Remove(dv.Row); //리부필요없이 바로 삭제해버림..
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The label is refreshed in the catch as well, so it reflects rows already removed
                // before the failure.
                this.textBlock_NowUser.Text = this.dtMember.Rows.Count.ToString();
                MessageBox.Show("\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            this.textBlock_NowUser.Text = this.dtMember.Rows.Count.ToString();
            return true;
        }

        /// <summary>
        /// 신규등록버튼 클릭..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Insert_User_Click(object sender, RoutedEventArgs e)
        {
            // Enforces the account limit against the current row count; with MaxConnectUserNo 3
            // and three rows, the message appears and no dialog opens.
            if (this.dtMember.Rows.Count >= App.MaxConnectUserNo)
            {
                MessageBox.Show("부관리자 계정은 최대 " + App.MaxConnectUserNo.ToString() + "개 까지 생상하실수 있습니다.");
                return;
            }

            _1503_Config_Admin_Detail win = new _1503_Config_Admin_Detail();
            // Opened in Insert mode with no row and the page's table; the count label is refreshed
            // after the dialog closes from whatever rows the table then holds.
            win.adminDetail_Init(EmPageActMove.Insert, null, this.dtMember, null);

            try
            {
                // The page is disabled while the modal dialog is up; the finally block re-enables
                // it and focuses the grid even if ShowDialog throws.
                this.IsEnabled  = false;
                win.ShowDialog();
                this.textBlock_NowUser.Text      = this.dtMember.Rows.Count.ToString();
            }
            finally
            {
                this.IsEnabled = true;
                this.UserList_GridControl.Focus();
            }
        }

        /// <summary>
        /// 수정버튼클릭..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Detail_User_Click(object sender, RoutedEventArgs e)
        {
            if(this.UserList_GridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("수정할 사용자를 선택하여 주세요.",""  , MessageBoxButton.OK,MessageBoxImage.Information);
                return;
            }
            

            _1503_Config_Admin_Detail win = new _1503_Config_Admin_Detail();

            // Opened in Mody mode with the DataRow behind the focused grid row.
            win.adminDetail_Init(EmPageActMove.Mody, null, this.dtMember, ((DataRowView)this.UserList_GridControl.GetFocusedRow()).Row);

            try
            {
                this.IsEnabled  = false;
                win.ShowDialog();
            }
            finally
            {
                this.IsEnabled  = true;
                this.UserList_GridControl.Focus();
            }
        }

        /// <summary>
        /// 삭제버튼 이벤트 ..
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Delete_User_Click(object sender, RoutedEventArgs e)
        {
            bool booSelie = false;
            
            // Stops at the first checked row; only the existence of a checked row matters here.
            foreach (DataRowView dv in this.dtMember.DefaultView)
            {
                string temp = dv["GRID_CHECKED"].ToString();
                // The blank-text test comes before bool.Parse, so an empty value counts as
                // unchecked instead of throwing.
                if (dv["GRID_CHECKED"] != null && dv["GRID_CHECKED"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv["GRID_CHECKED"].ToString()) && bool.Parse(dv["GRID_CHECKED"].ToString()))
                {
                    booSelie = true;
                    break;
                }
            }
            
            if(!booSelie)
            {
                MessageBox.Show("삭제할 사용자를 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            
            // The confirmation defaults to No, so dismissing it does not delete.
            MessageBoxResult result = MessageBox.Show("부관리자를 삭제 하시겠습니까?\n\n삭제된 데이터는 복구 하실수 없습니다.\n실행전에 백업을 하여 주세요." , "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if(result == MessageBoxResult.Yes)
            {
                //삭제..
                bool booDelete = this.mUser_Manager_Delete();
                if(booDelete)
                {
                    MessageBox.Show("삭제되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            // Refreshed whether or not the user confirmed.
            this.textBlock_NowUser.Text      = this.dtMember.Rows.Count.ToString();
        }

        /// <summary>
        /// 엔터키입력 시 수정화면 표출 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserList_TableView_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = false;
                // Enter opens the same edit dialog as the edit button; null sender and arguments
                // are passed because that handler does not read them.
                button_Detail_User_Click(null, null);
            }
        }

        /// <summary>
        /// 그리드 로우 더블클릭시 수정화면 표출 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserList_TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TableView tview = sender as TableView;

            //그리드 로우가 아닐때
            if (tview == null)
            {
                return;
            }
            //더블클릭단계에서는 FocusedRow가 변경되지 않음.
            //지금까지 선택한 row index값을 얻어옴.
            int rowHandle = tview.GetRowHandleByMouseEventArgs(e);
            // The column under the mouse identifies the click target, since the focused row has
            // not changed yet at double-click time.
            ColumnBase columnBase = tview.GetColumnByMouseEventArgs(e);

            //헤더콜럼 및 체크박스 클릭 시
            if (columnBase == null || columnBase.Name == "GRID_CHECKED")
            {
                return;
            }

            // Only clicks on a data column other than the checkbox column reach this point and
            // open the edit dialog.
            button_Detail_User_Click(null, null);

        }

        /// <summary>
        /// 그리드 컨트롤에 따른 수정,삭제 버튼 활성 모드 설정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserList_TableView_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // When the sender is not a GridControl, the method returns without touching the delete
            // button.
            GridControl gridCtl = sender as GridControl;

            //글고치지마!!!!!!!!!!!!!!!!!!!!!!!!!
            // 테이블뷰에 소스연결을 아직 하지 않았을 때 FocusedRow-> null
            if (gridCtl == null)
            {
                return;
            }

            // With no focused row the delete button is disabled; any focused row enables it.
            if (gridCtl.GetFocusedRow() == null)
            {
                this.button_Delete_User.IsEnabled = false;
                return;
            }

            this.button_Delete_User.IsEnabled = true;	// 0개행이상일때 활성.
            
        }


        /// <summary>
        /// 부관리자 각각의 삭제체크박스를 모두 체크하거나 풀어준다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_grid_Check_Click(object sender, RoutedEventArgs e)
        {
            // Flips the shared flag; right after a load it is false, so the first press checks
            // every row and the next unchecks them.
            if (this.grid_Check_Click)
            {
                this.grid_Check_Click = false;
            }else
            {
                this.grid_Check_Click = true;
            }

            // Writes to every row visible in DefaultView, which here covers the whole table.
            foreach (DataRowView dv in dtMember.DefaultView)
            {
                dv["GRID_CHECKED"] = this.grid_Check_Click;
            }
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;

                // Queues an empty delegate at ApplicationIdle priority; BeginInvoke returns
                // without waiting, and the reload runs right after.
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate { }), DispatcherPriority.ApplicationIdle);
                this.m_Initialize_Control();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The page is re-enabled in finally, so a failed reload does not leave it
                // disabled.
                this.IsEnabled = true;
            }
        }

        
    }
}
