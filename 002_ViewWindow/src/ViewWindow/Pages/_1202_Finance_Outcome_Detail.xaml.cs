/*
 * Edits or deletes one expense row picked from a list. The host calls m_Init_Data to fill the
 * account lookup, then m_Init_ControlValue with the list table and the row. That call sets the
 * editors from the row and keeps both in fields, and the update and delete buttons act on that
 * stored row. An update writes the editor values into the row inside BeginEdit, sends it through
 * the database helper and reloads the summary grid on page_1203, with CancelEdit on any failure.
 * Closing hides the parent frame, or this control when no parent was given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ChurchManager.Library;
using ChurchManager.ViewWindow.Pages;

namespace ChurchManager.ViewWindow.Pages {
    public partial class _1202_Finance_Outcome_Detail : System.Windows.Controls.UserControl {

        /// <summary>
        /// Host container. When set, button_Modify_Close_Click casts it to a DevExpress
        /// NavigationFrame, so any non-null value passed in must be that type.
        /// </summary>
        private Object obj_Parent;

        /// <summary>
        /// List that tbl_Row belongs to, used only to drop the row after a delete. Both fields are
        /// set by m_Init_ControlValue and cleared by DXWindow_Closing.
        /// </summary>
        private DataTable tbl_List;
        private DataRow tbl_Row;

        /// <summary>
        /// A null parent leaves obj_Parent null, so closing then collapses this control instead of
        /// a frame.
        /// </summary>
        public _1202_Finance_Outcome_Detail(Object argParent) {
            InitializeComponent();

            if (argParent != null) {
                this.obj_Parent = argParent;
            } else {
                argParent = null;
            }

        }

        /// <summary>
        /// When the caller passes no account table, a table is taken from a new DsUCMS set and
        /// filled by the helper's tree select. Otherwise the caller's table is bound as it is.
        /// </summary>
        internal void m_Init_Data(System.Data.DataTable arg_dtOutAccount) {
            this.textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            // decimal.Parse throws if App._CurrencyPoint is not a decimal string, so the amount
            // editor's default depends on that setting.
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);

            //데이터 로드
            System.Data.DataTable tbl_Account_TAble = arg_dtOutAccount;
            if (tbl_Account_TAble == null) {
                var dataSource = new ChurchManager.Library.DsUCMS();
                tbl_Account_TAble = dataSource.Tables["CHRIST_CODE"];

                App.dbCmdHelper.mChristCode_TreeSelect(tbl_Account_TAble, false, true, false, 20);
            }

            this.lookUpEditAccount.ItemsSource = tbl_Account_TAble.DefaultView;
            // Clears the selection so no account shows until m_Init_ControlValue sets FO_ACCOUNT.
            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditAccount.Text = null;
        }

        /// <summary>
        /// Resets every editor to its default: the date takes the first element returned for
        /// "ToWeek" from the app date, the account is cleared, the amount comes from
        /// App._CurrencyPoint and the comment is emptied.
        /// </summary>
        internal void m_Init_Control() {

            //날짜 초기화
            string[] arrDate = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            this.dateEdit_IN_DATE.EditValue = arrDate[0];

            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditAccount.Text = null;
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            this.textEdit_FO_COMMENT.Text = "";

            this.dateEdit_IN_DATE.Focus();
        }

        /// <summary>
        /// A null row shows a notice and closes the view, and the stored list and row stay as they
        /// were.
        /// </summary>
        internal void m_Init_ControlValue(DataTable arg_ListTable, DataRow arg_ItemTableRow) {

            if (arg_ItemTableRow == null) {
                MessageBox.Show("수정할 데이터가 없습니다.", "안내", MessageBoxButton.OK, MessageBoxImage.Information);
                button_Modify_Close_Click(null, null);
                return;
            }

            this.tbl_List = arg_ListTable;
            this.tbl_Row = arg_ItemTableRow;

            //데이터에 따른 컨트롤 초기화
            this.dateEdit_IN_DATE.EditValue = tbl_Row["FO_OUT_DATE"] as DateTime?;
            this.lookUpEditAccount.EditValue = tbl_Row["FO_ACCOUNT"] as int?;
            this.textEdit_AMOUNT.EditValue = tbl_Row["FO_AMOUNT"] as decimal?;
            this.textEdit_FO_COMMENT.Text = tbl_Row["FO_COMMENT"].ToString();

        }

        /// <summary>
        /// An empty FO_SEQ throws before any database call. A negative helper result maps to false
        /// and any other result maps to true.
        /// </summary>
        private Boolean mUser_Import_Delete() {

            if (string.IsNullOrWhiteSpace(tbl_Row["FO_SEQ"].ToString())) {
                throw new Exception("[번호를 확인할수 없습니다.]\n 삭제할수 없는 데이터입니다.\n재 조회후 다시 시도하여 주세요.\n");
            }

            int iResult = -1;

            iResult = App.dbCmdHelper.mFinance_Expense_Delete(tbl_Row["FO_SEQ"].ToString().Trim().Replace("'", ""), true);

            if (iResult < 0) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true or throws; it never returns false. Opening the edit first lets any failure,
        /// including a negative update result, reach the catch, where CancelEdit restores the row's
        /// earlier values before the error is rethrown.
        /// </summary>
        private Boolean mUser_Expense_Update() {
            long iResult = -1;

            // Refreshes the shared app date from the database clock. It becomes the modification
            // timestamp below.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            this.tbl_Row.BeginEdit();

            try {

                //Set_up_Basic
                tbl_Row["FO_OUT_DATE"] = this.dateEdit_IN_DATE.DateTime;

                // An empty amount is saved as 0.00 rather than DBNull.
                if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())) {
                    tbl_Row["FO_AMOUNT"] = 0.00M;
                } else {
                    // The direct cast needs EditValue to be a boxed decimal. Any other boxed type
                    // throws InvalidCastException, which the catch turns into a rolled-back edit.
                    tbl_Row["FO_AMOUNT"] = (decimal)this.textEdit_AMOUNT.EditValue;
                }
                
                tbl_Row["FO_COMMENT"] = this.textEdit_FO_COMMENT.Text.Trim().Replace("'", "");


                // Any sign of no selection clears both the account key and its display text, so
                // the two columns never disagree.
                if (this.lookUpEditAccount.SelectedItem == null || this.lookUpEditAccount.Text == null || string.IsNullOrWhiteSpace(lookUpEditAccount.Text.ToString()) || this.lookUpEditAccount.SelectedIndex < 0) {

                    //Set_up_Base_Sequence
                    tbl_Row["FO_ACCOUNT"] = DBNull.Value;
                    tbl_Row["EXT_FO_ACCOUNT_FULL_TEXT"] = DBNull.Value;

                } else {
                    // The lookup is bound to a DataView in m_Init_Data, so the selected item is a
                    // DataRowView, and its Row supplies CD_SEQ and EXT_CD_TEXT.
                    DataRow dataRowView = ((DataRowView)this.lookUpEditAccount.SelectedItem).Row;

                    //Set_up_Base_Sequence
                    tbl_Row["FO_ACCOUNT"] = dataRowView["CD_SEQ"];

                    //Text_View
                    string strExt_FO_ACCOUNT_FULL_TEXT = "";
                    // A missing account text is stored as an empty string, not DBNull.
                    if (dataRowView["EXT_CD_TEXT"] != null && dataRowView["EXT_CD_TEXT"] != DBNull.Value) {
                        strExt_FO_ACCOUNT_FULL_TEXT = dataRowView["EXT_CD_TEXT"].ToString();
                    }
                    tbl_Row["EXT_FO_ACCOUNT_FULL_TEXT"] = strExt_FO_ACCOUNT_FULL_TEXT;

                }

                tbl_Row["FO_MOD_TIMESTAMP"] = App.appDateTimeNowInit;
                // The admin sequence and expense type are written as fixed values on every update.
                tbl_Row["FO_MOD_ADM_SEQ"] = 0;

                tbl_Row["FO_EXPENSE_TYPE"] = 742;



                iResult = App.dbCmdHelper.mFinance_Expenset_Update(tbl_Row);
                if (iResult < 0) {
                    throw new Exception("데이터를 수정하지 못하였습니다. [NE001]");
                }

                // Commits the row only after the helper returns a non-negative result.
                this.tbl_Row.EndEdit();

                //그리드 재조회
                App.Get_App_MainFrameWindow().page_1203.m_GridList_Summary_Reload();

            } catch (Exception err) {
                this.tbl_Row.CancelEdit();
                // Keeps the original message for the caller's dialog and attaches the original
                // exception as the inner one.
                throw new Exception(err.Message, err);
            }
            return true;
        }



        /// <summary>
        /// After this, m_Init_ControlValue must run again before update or delete can use a row.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            this.tbl_List = null;
            this.tbl_Row = null;

        }

        /// <summary>
        /// Asks for confirmation with No as the default. On success the row is removed from the
        /// list table when the list has rows, and the view closes. A false result or an exception
        /// only shows a message and keeps the view open.
        /// </summary>
        private void button_Delete_Click(object sender, RoutedEventArgs e) {
            MessageBoxResult msgResult = MessageBox.Show("삭제하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (msgResult != MessageBoxResult.Yes) {
                return;
            }

            // Invoke runs the delegate synchronously, so the delete finishes before this handler
            // returns.
            Dispatcher.Invoke(new ThreadStart(delegate {
                try {
                    Boolean blResult = this.mUser_Import_Delete();

                    if (blResult) {
                        MessageBox.Show("삭제되었습니다.", "완료", MessageBoxButton.OK, MessageBoxImage.None);

                        if (this.tbl_List != null && this.tbl_List.Rows.Count > 0 && this.tbl_Row != null) {
                            this.tbl_List.Rows.Remove(this.tbl_Row);
                        }

                        button_Modify_Close_Click(null, null);
                    } else {
                        MessageBox.Show("실패하였습니다.\n내용을 확인후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    }

                } catch (Exception err) {
                    MessageBox.Show("실패하였습니다.\n에러를 확인 하신후 다시 시도하여 주세요.\n\n" + err.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }


            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Checks the date, then the account, then the amount. The first empty one gets a warning
        /// and focus, and the rest are not checked.
        /// </summary>
        private Boolean fm_CheckValide_Update() {

            if (String.IsNullOrWhiteSpace(this.dateEdit_IN_DATE.Text)) {
                MessageBox.Show("지출일자를 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.dateEdit_IN_DATE.Focus();
                return false;
            }


            if (this.lookUpEditAccount.Text == null || string.IsNullOrWhiteSpace(this.lookUpEditAccount.Text.ToString()) || this.lookUpEditAccount.SelectedIndex < 0) {
                MessageBox.Show("지출계정을 선택하여 주세요", "[계정선택]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.lookUpEditAccount.Focus();
                return false;
            }

            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())) {
                MessageBox.Show("금액을 입력하여 주세요");
                this.textEdit_AMOUNT.Focus();
                return false;
            }

            return true;
        }


        #region "입력 컨트롤 이벤트"
        /// <summary>
        /// Escape clears the account only while the dropdown is closed and the key state is not
        /// just Toggled.
        /// </summary>
        private void lookUpEditAccount_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled && this.lookUpEditAccount.IsPopupOpen == false) {
                this.lookUpEditAccount.EditValue = null;
            }
        }

        private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e) {
            this.lookUpEditAccount.Text = null;
        }

        /// <summary>
        /// Adds the button's CommandParameter to the amount. An empty amount becomes 0.00 with
        /// nothing added, and a zero or missing parameter resets the amount to 0. For example, 5000
        /// plus a parameter of 10000 gives 15000. A sum at or above 1,000,000,000,000,000.00 is
        /// dropped, leaving the amount unchanged.
        /// </summary>
        private void button_add_Amount(object sender, RoutedEventArgs e) {
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString())) {
                this.textEdit_AMOUNT.EditValue = 0.00M;
                return;
            }

            decimal dc_CurrentAmount = decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());
            decimal dc_AddAmount = 0.00M;

            object addCommandParameter = ((Button)sender).CommandParameter;
            if (addCommandParameter != null) {
                dc_AddAmount = decimal.Parse(((Button)sender).CommandParameter.ToString());
            }

            if (dc_AddAmount == 0.00M) {
                this.textEdit_AMOUNT.EditValue = dc_AddAmount;
                return;
            }

            dc_CurrentAmount += dc_AddAmount;
            if (dc_CurrentAmount >= 1000000000000000.00M) {
                return;
            }
            this.textEdit_AMOUNT.EditValue = dc_CurrentAmount;

        }

        /// <summary>
        /// Return runs the same validation and update as the update button.
        /// </summary>
        private void textEdit_AMOUNT_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled) {
                button_Update_Click(null, null);
            }
        }

        #endregion
        private void button_Close(object sender, RoutedEventArgs e) {
            button_Modify_Close_Click(null, null);
        }
        /// <summary>
        /// Only hides the view. The editors and the stored row are not reset.
        /// </summary>
        private void button_Modify_Close_Click(object sender, RoutedEventArgs e) {
            if (this.obj_Parent == null) {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            DevExpress.Xpf.WindowsUI.NavigationFrame frame = (DevExpress.Xpf.WindowsUI.NavigationFrame)this.obj_Parent;
            frame.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Validation runs before the dispatcher call, and the update runs only when it passes.
        /// Errors are shown in a dialog and not rethrown, and the view stays open after success.
        /// </summary>
        private void button_Update_Click(object sender, RoutedEventArgs e) {

            if (!fm_CheckValide_Update()) {
                return;
            }

            Dispatcher.Invoke(new ThreadStart(delegate {
                try {

                    Boolean blResult = this.mUser_Expense_Update();
                    if (blResult) {
                        MessageBox.Show("수정되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    } else {
                        MessageBox.Show("실패하였습니다.\n내용을 확인후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.None);
                    }

                } catch (Exception err) {
                    MessageBox.Show("실패하였습니다.\n에러를 확인 하신후 다시 시도하여 주세요.\n\n" + err.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                }


            }), System.Windows.Threading.DispatcherPriority.Normal);
        }


        /// <summary>
        /// Resets the editors to their defaults and reloads them from the stored row, discarding
        /// unsaved edits. The finally block re-enables the control even when reloading throws. A
        /// null stored row closes the view through m_Init_ControlValue.
        /// </summary>
        private void button_c_reflash_In_Click(object sender, RoutedEventArgs e) {

            try {
                this.IsEnabled = false;

                this.Dispatcher.BeginInvoke(new ThreadStart(delegate {
                    return;

                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);


                this.m_Init_Control();
                this.m_Init_ControlValue(this.tbl_List, tbl_Row);

            } catch (Exception err) {
                throw err;
            } finally {
                this.IsEnabled = true;
            }
        }
    }
}
