/*
 * Lets the user edit or delete one offering record held in a DataRow of a caller-supplied
 * DataTable. The caller fills the account, worship and member lookups with m_Init_Data, resets the
 * editors with m_Init_Control, then loads a row with m_Init_ControlValue, which keeps the list and
 * row in tbl_List and tbl_Row for later save, delete and refresh. Update copies the editor values
 * into that row inside BeginEdit/EndEdit and sends it to App.dbCmdHelper, rolling the row back if
 * anything throws. Delete removes the record through the same helper, drops the row from the list
 * table and closes the page.
 */
using System;
using System.Data;
using System.Collections;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.WindowsUI;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// 헌금 상세 수정 화면에 대한 상호 작용 논리
    /// </summary>
    public partial class FinanceIncomeOfferingDetail : UserControl
    {
        /// <summary>
        /// Host passed to the constructor; when set, closing hides it as a NavigationFrame instead
        /// of hiding this control.
        /// </summary>
        private object obj_Parent = null;
        /// <summary>
        /// Table that owns tbl_Row; a successful delete removes the row from it, and refresh
        /// re-reads from both.
        /// </summary>
        private DataTable tbl_List = null;
        /// <summary>
        /// The row being edited, written in place by mUser_Offering_Update and passed whole to the
        /// update call.
        /// </summary>
        private DataRow tbl_Row = null;

        public FinanceIncomeOfferingDetail(object argParent)
        {
             InitializeComponent();

             // A null argument leaves obj_Parent null, so button_Close_Click collapses this
             // control itself.
             if (argParent != null)
             {
                 this.obj_Parent = argParent;
             }
             else
             {
                 argParent = null;
             }
        }

        /// <summary>
        /// 초기 데이터 셋팅
        /// </summary>
        internal void m_Init_Data(DataTable arg_importCodeTable, DataTable arg_worshipCodeTable, DataTable arg_christ_mini)
        {
            // The mask and the starting value both come from shared app settings, so the amount
            // editor opens formatted and holds a decimal.
            this.textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            //-------------------------------------------
            DataTable tblTempList = arg_importCodeTable;
            // Each of the three lookups uses the table the caller passed only when it has rows;
            // otherwise an empty table with the schema of the shared dataset table is filled from
            // the database.
            if ((tblTempList == null) || (tblTempList.Rows.Count < 1))
            {
                tblTempList = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                tblTempList.Clear();
                // The account and worship lists come from the same tree query and differ only in
                // its last argument.
                App.dbCmdHelper.mChristCode_TreeSelect(tblTempList, false, true, false, 18);
            }
            this.lookUpEditAccount.ItemsSource = tblTempList.DefaultView;
            //-----
            DataTable tblTempList_2 = arg_worshipCodeTable;
            if ((tblTempList_2 == null) || (tblTempList_2.Rows.Count < 1))
            {
                tblTempList_2 = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(tblTempList_2, false, true, false, 26);
            }
            this.lookUpEditWorship.ItemsSource = tblTempList_2.DefaultView;
            //-------------------------------------------
            DataTable tblTempList_3 = arg_christ_mini;
            // Same fallback for the member list, which is later read for CM_SEQ and CM_NAME when
            // saving.
            if ((tblTempList_3 == null) || (tblTempList_3.Rows.Count < 1))
            {
                tblTempList_3 = App.dsUcmsSys.Tables["MINI_CHRIST_MEMBER"].Clone();
                App.dbCmdHelper.fChristMemberSelect_Mini(tblTempList_3);
            }
            this.lookUpEditChrist.ItemsSource = tblTempList_3.DefaultView;
        }

        /// <summary>
        /// 초기 화면 초기화
        /// </summary>
        internal void m_Init_Control()
        {
            // Today's date is taken from the database helper and also stored in the shared App
            // field before it becomes the default entry date.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateEdit_IN_DATE.EditValue = App.appDateTimeNowInit;
            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditWorship.SelectedIndex = -1;
            // Setting the member radio raises radioButton_IsChrist_Checked, which clears the
            // non-member name and shows the member lookup.
            this.radioButton_IsChrist.IsChecked = true;
            this.radioButton_IsNomal.IsChecked = false;
            this.lookUpEditChrist.SelectedIndex = -1;
            this.textEdit_FI_COMM_GIFTER.EditValue = null;
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            this.textEdit_FI_NoChrist.Text = "";
            this.textEdit_FI_COMM_GIFTER.Text = "";
        }

        /// <summary>
        /// 선택한데이터 화면에 보여주기
        /// </summary>
        /// <param name="arg_ItemTableRow"></param>
        internal void m_Init_ControlValue(DataTable arg_ListTable, DataRow arg_ItemTableRow)
        {
            // With no row there is nothing to edit: the page closes and tbl_List and tbl_Row keep
            // whatever they held before.
            if (arg_ItemTableRow == null)
            {
                System.Windows.MessageBox.Show("수정할 데이터가 없습니다.", "안내", MessageBoxButton.OK, MessageBoxImage.Information);
                this.button_Close_Click(null, null);
                return;
            }
            this.tbl_List = arg_ListTable;
            this.tbl_Row = arg_ItemTableRow;
            //---------------------------------------
            this.dateEdit_IN_DATE.EditValue = this.tbl_Row["FI_IN_DATE"] as DateTime?;
            this.lookUpEditAccount.EditValue = this.tbl_Row["FI_ACCOUNT"];
            this.lookUpEditWorship.EditValue = this.tbl_Row["FI_WORSHIP_SEQ"];
            this.lookUpEditChrist.EditValue = this.tbl_Row["FI_DEBTOR_CM_SEQ"];
            this.textEdit_FI_NoChrist.Text = (this.tbl_Row["FI_ADD_VAR1"] as string);
            this.textEdit_FI_COMM_GIFTER.EditValue = this.tbl_Row["FI_COMM_GIFTER"];
            this.textEdit_AMOUNT.EditValue = this.tbl_Row["FI_AMOUNT"];
            //------
            if (this.lookUpEditChrist.SelectedIndex < 0)
            {
                if (string.IsNullOrWhiteSpace(this.textEdit_FI_NoChrist.Text))
                {
                    this.radioButton_IsChrist.IsChecked = true;
                    this.radioButton_IsNomal.IsChecked = false;
                }
                else
                {
                    this.radioButton_IsChrist.IsChecked = false;
                    this.radioButton_IsNomal.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// 헌금 데이터 삭제
        /// </summary>
        /// <returns></returns>
        private bool mUser_Offering_Delete()
        {
            // DBNull converts to an empty string, so a row without FI_SEQ also throws here; the
            // caller shows the message as an error.
            if (String.IsNullOrWhiteSpace(this.tbl_Row["FI_SEQ"].ToString()))
                throw new Exception("[번호를 확인할수 없습니다.]\n" +
                        " 삭제할수 없는 데이터입니다.\n" +
                        "재 조회후 다시 시도하여 주세요.\n");
            //------------------------------
            int lon_Result = -1;
            // Single quotes are stripped from the key before it is sent; a negative result means
            // failure, while zero or more counts as success.
            lon_Result = App.dbCmdHelper.mFinance_Import_Delete(this.tbl_Row["FI_SEQ"].ToString().Trim().Replace("'", ""), true);
            if (lon_Result < 0) 
                return false;
            else
                return true;
        }


        /// <summary>
        /// 헌금 데이터 수정
        /// </summary>
        /// <returns></returns>
        private bool mUser_Offering_Update()
        {
            // Returns true only when the whole update succeeds; every failure path throws instead
            // of returning false.
            long lon_Result = -1;
            // The fresh date fetched here becomes FI_MOD_TIMESTAMP below.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            //------------------------------
            this.tbl_Row.BeginEdit();
            // All column writes happen inside the edit begun above, so CancelEdit in the catch can
            // restore the row's earlier values if a write or the database call fails.
            try
            {
                //----------------------
                this.tbl_Row["FI_IN_DATE"] = this.dateEdit_IN_DATE.DateTime;
                // The import type is always overwritten with this fixed code, whatever the row
                // held.
                this.tbl_Row["FI_IMPORT_TYPE"] = 733;
                //-------
                if ((this.textEdit_AMOUNT.EditValue == null) || (string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())))
                    this.tbl_Row["FI_AMOUNT"] = 00.00M;
                else
                    this.tbl_Row["FI_AMOUNT"] = (decimal) this.textEdit_AMOUNT.EditValue;
                //-------
                if (this.radioButton_IsChrist.IsChecked == true)
                {
                    // In member mode the non-member name column is cleared so a row never keeps
                    // both kinds of giver.
                    this.tbl_Row["FI_ADD_VAR1"] = DBNull.Value;
                    // A member counts as chosen only when an item is selected and the shown text
                    // is still non-empty after trimming and removing single quotes; otherwise both
                    // member columns become DBNull.
                    if ((this.lookUpEditChrist.SelectedItem == null) || (this.lookUpEditChrist.Text == null) || (string.IsNullOrEmpty(this.lookUpEditChrist.Text.Trim().Replace("'", ""))))
                    {
                        this.tbl_Row["FI_DEBTOR_CM_SEQ"] = DBNull.Value;
                        this.tbl_Row["FI_DEBTOR_CM_NAME"] = DBNull.Value;
                    }
                    else
                    {
                        // The lookup items are DataRowViews over the member table, so the key and
                        // name are copied from the underlying row.
                        System.Data.DataRow row_research = ((System.Data.DataRowView)this.lookUpEditChrist.SelectedItem).Row;
                        this.tbl_Row["FI_DEBTOR_CM_SEQ"] = row_research["CM_SEQ"];
                        this.tbl_Row["FI_DEBTOR_CM_NAME"] = row_research["CM_NAME"];
                    }
                }
                else
                {
                    // In non-member mode the member key and name are cleared and the typed name is
                    // saved with surrounding spaces and single quotes removed, or DBNull if
                    // nothing is left.
                    this.tbl_Row["FI_DEBTOR_CM_SEQ"] = DBNull.Value;
                    this.tbl_Row["FI_DEBTOR_CM_NAME"] = DBNull.Value;
                    //-------
                    if ((string.IsNullOrEmpty(this.textEdit_FI_NoChrist.Text)) || (string.IsNullOrEmpty(this.textEdit_FI_NoChrist.Text.Trim().Replace("'", ""))))
                        this.tbl_Row["FI_ADD_VAR1"] = DBNull.Value;
                    else
                        this.tbl_Row["FI_ADD_VAR1"] = this.textEdit_FI_NoChrist.Text.Trim().Replace("'", "");
                }
                //-------
                this.tbl_Row["FI_VERIFICATION_CM_SEQ"] = DBNull.Value;
                // Verification fields and, further down, FI_COMMENT are always reset to DBNull on
                // every save, whatever the row held.
                this.tbl_Row["FI_VERIFICATION_CM_NAME"] = DBNull.Value;
                if (string.IsNullOrWhiteSpace(this.textEdit_FI_COMM_GIFTER.Text))
                    this.tbl_Row["FI_COMM_GIFTER"] = DBNull.Value;
                else
                    this.tbl_Row["FI_COMM_GIFTER"] = this.textEdit_FI_COMM_GIFTER.Text.Trim().Replace("'", "");
                //-------
                if (this.lookUpEditAccount.SelectedItem == null)
                {
                    // With no account selected, both the account key and its cached full text are
                    // cleared.
                    this.tbl_Row["FI_ACCOUNT"] = DBNull.Value;
                    this.tbl_Row["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
                }
                else
                {
                    System.Data.DataRow row_research = ((System.Data.DataRowView)this.lookUpEditAccount.SelectedItem).Row;
                    this.tbl_Row["FI_ACCOUNT"] = row_research["CD_SEQ"];
                    //------
                    String strTemp = "";
                    // The account's display text is copied only when present and not blank;
                    // otherwise the full-text column becomes DBNull.
                    if (row_research["EXT_CD_TEXT"] != null && row_research["EXT_CD_TEXT"] != DBNull.Value)
                        strTemp = row_research["EXT_CD_TEXT"].ToString();
                    if ((strTemp == null) || (string.IsNullOrWhiteSpace(strTemp)))
                        this.tbl_Row["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
                    else
                        this.tbl_Row["EXT_FI_ACCOUNT_FULL_TEXT"] = strTemp;
                }
                //-------
                this.tbl_Row["FI_COMMENT"] =  DBNull.Value;
                //----
                if (this.lookUpEditWorship.SelectedItem == null)
                {
                    this.tbl_Row["FI_WORSHIP_SEQ"] = DBNull.Value;
                }
                else
                {
                    // Only the worship code's CD_SEQ is stored; no worship text column is written.
                    DataRowView drv = (DataRowView)this.lookUpEditWorship.SelectedItem;
                    this.tbl_Row["FI_WORSHIP_SEQ"] = drv["CD_SEQ"];
                }
                //-------
                this.tbl_Row["FI_MOD_TIMESTAMP"] = App.appDateTimeNowInit;
                this.tbl_Row["FI_MOD_ADM_SEQ"] = 0;
                //------------------------------
                lon_Result = App.dbCmdHelper.mFinance_Import_Update(this.tbl_Row);
                if (lon_Result < 0)
                     throw new Exception("데이터를 수정하지 못하였습니다. [NE001]");
                //----
                this.tbl_Row.EndEdit();
            }
            catch (Exception ex)
            {
                // Undoes every column written since BeginEdit, then rethrows with the same message
                // so the button handler can show it.
                this.tbl_Row.CancelEdit();
                throw new Exception(ex.Message, ex);
            }
            //------------------------------
            return true;
        }

        /// <summary>
        /// Drops the references to the list and row so they are not kept once closing starts.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            this.tbl_List = null;
            this.tbl_Row = null;
        }

        /// <summary>
        /// 헌금 데이터 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // The dialog defaults to No; anything other than Yes leaves the record untouched.
            MessageBoxResult result = System.Windows.MessageBox.Show("삭제하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No );
            if (result != MessageBoxResult.Yes)
                return;
            //------
            this.Dispatcher.Invoke(new ThreadStart(delegate
            {
                try
                {
                    // Invoked on the control's own dispatcher, so the delete and its message boxes
                    // run in order before the handler returns.
                    if (this.mUser_Offering_Delete())
                    {
                        System.Windows.MessageBox.Show("삭제되었습니다.", "완료", MessageBoxButton.OK, MessageBoxImage.None);
                        // The row leaves the list table only after the database delete reports
                        // success, so views bound to that table drop it as well.
                        if ((this.tbl_List != null) && (this.tbl_List.Rows.Count > 0) && (this.tbl_Row != null))
                        {
                            this.tbl_List.Rows.Remove(this.tbl_Row); 
                        }
                        //------
                        button_Close_Click(null, null);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("실패하였습니다.\n" +
                           "내용을 확인후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    }

                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show("실패하였습니다.\n" +
                           "에러를 확인 하신후 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal, new object[] { });
        }

        /// <summary>
        /// 헌금 데이터 수정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Update_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs first and shows its own warning, so the update is never attempted
            // with a missing date, missing account or negative amount.
            if (!this.fm_CheckValide_Update())
                return;
            //------
            this.Dispatcher.Invoke(new ThreadStart(delegate
            {
                try
                {
                    // A false result is not produced by the current update path, which throws on
                    // failure; the catch below shows the error text.
                    bool blnResult = this.mUser_Offering_Update();
                    if (blnResult)
                    {
                        System.Windows.MessageBox.Show("수정되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("실패하였습니다.\n" +
                           "내용을 확인후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    }

                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show("실패하였습니다.\n" +
                           "에러를 확인 하신후 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }), System.Windows.Threading.DispatcherPriority.Normal, new object[] { });
        }

        private Boolean fm_CheckValide_Update()
        {
            // Only the date, account and amount are required; worship and member may be left
            // empty.
            if (string.IsNullOrWhiteSpace(this.dateEdit_IN_DATE.Text))
            {
                System.Windows.MessageBox.Show("등록 일자를 선택하여 주세요", "[일자]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.dateEdit_IN_DATE.Focus();
                return false;
            }
            DateTime tempDate = (DateTime)this.dateEdit_IN_DATE.DateTime;
            //------
            if (this.lookUpEditAccount.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("헌금 계정을 선택하여 주세요", "[헌금]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.lookUpEditAccount.Focus();
                return false;
            }
            //------
            if ((this.textEdit_AMOUNT.EditValue == null) || (string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())))
            {
                System.Windows.MessageBox.Show("금액을 입력하여 주세요");
                this.textEdit_AMOUNT.Focus();
                return false;
            }
            // Zero is allowed; only values below zero are rejected.
            if ((decimal)this.textEdit_AMOUNT.EditValue < 00.00M)
            {
                System.Windows.MessageBox.Show("음수는 입력하실수 없습니다.");
                this.textEdit_AMOUNT.Focus();
                return false;
            }
            //------
            return true;
        }

        private void textEdit_AMOUNT_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the amount box saves through the same validation and update path
            // as the update button.
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                button_Update_Click(null, null);
            }
        }

        private void radioButton_IsChrist_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to member mode clears any typed non-member name, so only the lookup value
            // can be saved.
            this.textEdit_FI_NoChrist.Text = "";
            this.lookUpEditChrist.Visibility = Visibility.Visible;
            this.textEdit_FI_NoChrist.Visibility = Visibility.Collapsed;
        }

        private void radioButton_IsNomal_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to non-member mode drops the member selection, so saving writes DBNull for
            // the member columns.
            this.lookUpEditChrist.SelectedIndex = -1;
            this.lookUpEditChrist.Visibility = Visibility.Collapsed;
            this.textEdit_FI_NoChrist.Visibility = Visibility.Visible;
        }

        private void button_add_Amount(object sender, RoutedEventArgs e)
        {
            // A blank amount becomes zero and the button's value is not added.
            if ((this.textEdit_AMOUNT.EditValue == null) || (string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())))
            {
                this.textEdit_AMOUNT.EditValue = 00.00M;
                return;
            }
            //------
            decimal decMoveValue = decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());
            decimal decPlusValue = 00.00M;
            // The button's CommandParameter holds the amount to add; a missing one counts as zero.
            object comPara = ((System.Windows.Controls.Button)sender).CommandParameter;
            if (comPara != null)
            {
                decPlusValue = decimal.Parse(comPara.ToString());
            }
            //------
            if (decPlusValue == 00.00M)
            {
                this.textEdit_AMOUNT.EditValue = decPlusValue;
                return;
            }
            //------
            decMoveValue += decPlusValue;
            // Sums of 10^15 or more are not applied; the amount keeps its previous value.
            if (decMoveValue >= 1000000000000000.00M)
                return;
            //------
            this.textEdit_AMOUNT.EditValue = decMoveValue;
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.obj_Parent == null)
            {
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The parent is cast straight to NavigationFrame, so any non-null parent must be
                // one.
                DevExpress.Xpf.WindowsUI.NavigationFrame np = (NavigationFrame)this.obj_Parent;
                np.Visibility = Visibility.Collapsed;
            }
        }

        private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditAccount.EditValue = null;
        }

        private void buttonInfo_Clear_WorshipEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEditWorship.SelectedIndex = -1;
            this.lookUpEditWorship.EditValue = null;
        }

        private void buttonInfo_Clear_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            // Only the member lookup is cleared; the radio mode stays as it is.
            this.lookUpEditChrist.SelectedIndex = -1;
            this.lookUpEditChrist.Text = null;
        }

        private void buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            // The list is handed to the search window and read after it closes; its first entry,
            // if any, becomes the member key.
            System.Collections.ArrayList arrData = new System.Collections.ArrayList();
            ChurchManager.ViewWindow.Pages.ChristSearchWindow win_ChristSearch = new ChurchManager.ViewWindow.Pages.ChristSearchWindow(arrData, SelectedChristMode.SimpleChristianData);
            win_ChristSearch.Owner = System.Windows.Window.GetWindow(this);
            // The owner window is disabled while the modal search is open and enabled again after
            // ShowDialog returns.
            win_ChristSearch.Owner.IsEnabled = false;
            win_ChristSearch.ShowActivated = true;
            win_ChristSearch.ShowDialog();
            //------
            win_ChristSearch.Owner.IsEnabled = true;
            //-------
            if (arrData.Count > 0)
            {
                // The entry is parsed as Int64, so it must be numeric text or Parse throws.
                this.lookUpEditChrist.EditValue = Int64.Parse(arrData[0].ToString());
            }
            //------
            this.lookUpEditChrist.Focus();
        }

        private void button_Close(object sender, RoutedEventArgs e)
        {
            button_Close_Click(null, null);
        }

        private void button_c_reflash_In_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                    this.IsEnabled = false;
                    //---
                    this.Dispatcher.BeginInvoke(new ThreadStart(delegate { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                    // Refresh resets every editor and reloads them from the stored row, discarding
                    // unsaved edits; with no stored row, m_Init_ControlValue closes the page.
                    this.m_Init_Control();
                    this.m_Init_ControlValue(this.tbl_List, this.tbl_Row);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The control is enabled again even if reloading throws.
                this.IsEnabled = true;
            }
        }

    }
}
