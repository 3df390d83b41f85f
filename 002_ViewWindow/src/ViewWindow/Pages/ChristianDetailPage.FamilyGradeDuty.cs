/*
 * Lets the user switch the page to another family member, record a grade (신급) or a duty (직급) for
 * the current member, check and delete grade and duty rows, save inline grid edits, reload the
 * page, and show or hide the hosting navigation frame. The apply methods read the editors into a
 * positional ArrayList and match it by code against dtChristGrade or dtChristDuty. They then
 * update the matching row or add a new one and hand the whole table, with the member key, to
 * App.dbCmdHelper. drParentChrist, lgParentChrist, dtParentChrist and pageActMode are shared with
 * the rest of the partial class. The button, delete and grid-edit handlers read CM_SEQ from
 * drParentChrist, so a member must be loaded before they run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.OleDb;
using System.Data.SqlClient;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Collections;
using System.Threading;
using System.Windows.Threading;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ChristianDetailPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristianDetailPage : UserControl
    {
        /// <summary>
        /// Makes the focused family-grid row the page's current member. It finds that member's row
        /// in dtParentChrist, then re-initialises the whole page for it.
        /// </summary>
        private void mUser_Change_FamilyUser()
        {
            // With no selection the method does nothing. The row itself is read through
            // GetFocusedRow.
            if (this.christFamilyList_GridControl.SelectedItem == null) { return; }

            // The grid must be bound to a DataTable view, because the focused row is cast to
            // DataRowView.
            System.Data.DataRow drSelect = ((System.Data.DataRowView)this.christFamilyList_GridControl.GetFocusedRow()).Row;
            string tmpSeq = drSelect["CM_SEQ"].ToString();

            // A DBNull CM_SEQ turns into an empty string through ToString, so it also stops here
            // with the warning.
            if (string.IsNullOrWhiteSpace(tmpSeq))
            {
                MessageBox.Show("검색할 필수 정보가 부족합니다.", "[E3060]", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Both fields are cleared first, so a member from an earlier selection cannot survive
            // when no row matches below.
            this.drParentChrist = null;      //세대주 리셋
            this.lgParentChrist = null;
            // Keys are compared as strings, so a stored 12 matches "12". Only rows visible through
            // DefaultView are searched. The loop does not break, so if keys repeat, the last match
            // wins.
            foreach (System.Data.DataRowView dr in this.dtParentChrist.DefaultView)
            {
                if (dr["CM_SEQ"] != null && dr["CM_SEQ"] != DBNull.Value && dr["CM_SEQ"].ToString() == tmpSeq)
                {
                    this.drParentChrist = dr.Row;
                    this.lgParentChrist = long.Parse(dr["CM_SEQ"].ToString());
                }
            }
            // When dtParentChrist has no match, drParentChrist stays null and only the key is set.
            if (!this.lgParentChrist.HasValue)
            {
                // The `as long?` conversion gives a value only when the cell holds a boxed long.
                // Any other stored type gives null.
                this.lgParentChrist = drSelect["CM_SEQ"] as long?;
            }
            // View mode is kept as it is. Every other mode is switched to Mody before the re-init.
            if (this.pageActMode != EmPageActMove.View) { this.pageActMode = EmPageActMove.Mody; }
            // Passes null as the last argument. The refresh button passes christFamilyKey in the
            // same position.
            this.ChristianDetail_Re_Init(this.pageActMode, this.lgParentChrist, this.dtParentChrist, this.drParentChrist, null);
        }

        private void christFamilyList_TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.mUser_Change_FamilyUser();
        }

        /// <summary>
        /// Brings tab 4 forward, then applies the grade with the message box and the list-based
        /// update both enabled.
        /// </summary>
        private void button_Apply_Grade_Click(object sender, RoutedEventArgs e)
        {
            this.dXTabControl_Info.SelectedIndex = 4;
            // The cast needs drParentChrist to be set and its CM_SEQ to be a boxed long. Any other
            // type makes the unboxing throw.
            this.mUser_Apply_Grade(true ,true, (long)this.drParentChrist["CM_SEQ"]);
        }
        /// <summary>
        /// 신급 처리
        /// </summary>
        /// <param name="isCheck">저장 메시지박스 띄울지 여부</param>
        /// <param name="isChristUpdate">신급 디비 자동업데이트 여부</param>
        /// <param name="argCmCode">교적 아이디</param>
        private void mUser_Apply_Grade(bool isCheck, bool isChristUpdate, long argCmCode)
        {
            // Slot layout: 0 grade code, 1 grade text, 2 date, 3 always DBNull, 4 place, 5 always
            // DBNull, 6 host. The update helper receives this same list when isChristUpdate is
            // true, so the order matters.
            ArrayList arrSawonInfo = new ArrayList(7);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            
            // Text is trimmed and single quotes are stripped before use, so " O'Neil " becomes
            // "ONeil". If either the value or the text is blank, both the code and the text slots
            // stay DBNull.
            if (this.ComboBoxEdit_CM_GRADE.EditValue == null || string.IsNullOrWhiteSpace(this.ComboBoxEdit_CM_GRADE.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[0] = DBNull.Value;
                arrSawonInfo[1] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[0] = this.ComboBoxEdit_CM_GRADE.EditValue;
                arrSawonInfo[1] = this.ComboBoxEdit_CM_GRADE.Text.Trim().Replace("'", "");
            }

            // The date comes from the DateTime property, but only when the editor has a value and
            // shows text.
            if (this.dateEdit_CM_GRADE_DATE.EditValue == null || string.IsNullOrWhiteSpace(this.dateEdit_CM_GRADE_DATE.Text))
            {
                arrSawonInfo[2] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[2] = this.dateEdit_CM_GRADE_DATE.DateTime;
            }

            arrSawonInfo[3] = DBNull.Value;
            
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[4] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[4] = this.textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", "");
            }

            arrSawonInfo[5] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[6] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[6] = this.textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", "");
            }

            // The required-grade check applies only when isCheck is true. With isCheck false and
            // no grade chosen, the code stays DBNull, which prints as an empty string. No row
            // matches that below, so a new row with a null cg_fk is added.
            if (arrSawonInfo[0] == null || arrSawonInfo[0] == DBNull.Value || string.IsNullOrWhiteSpace(arrSawonInfo[0].ToString().Trim()))
            {
                if (isCheck) { System.Windows.MessageBox.Show("신급을 입력하여 주세요"); return; }
            }

            DataRow drGrade = null;
            // Rows with a blank cg_fk are skipped, and the first row whose code string matches
            // wins. This keeps one row per grade code: applying code "3" twice edits the existing
            // row instead of adding a second one.
            foreach (System.Data.DataRowView dr in this.dtChristGrade.DefaultView)
            {
                if (dr["cg_fk"] != null && dr["cg_fk"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["cg_fk"].ToString()))
                {
                    if (arrSawonInfo[0].ToString() == dr["cg_fk"].ToString())
                    {
                        drGrade = dr.Row;
                        break;
                    }
                }
            }
            
            // No row has this grade yet, so a new one is built with every column set explicitly.
            if (drGrade == null)
            {
                drGrade = this.dtChristGrade.NewRow();

                drGrade["cg_grid_checked"] = false;
                // Sort order is one past the table's row count, not the view's count. With three
                // rows, the new row gets 4.
                drGrade["cg_sort"] = this.dtChristGrade.Rows.Count + 1;
                drGrade["cg_cm_fk"] = argCmCode;
                
                drGrade["cg_fk"] = arrSawonInfo[0];
                drGrade["cg_sub_fk"] = DBNull.Value;
                drGrade["cg_date"] = arrSawonInfo[2];
                drGrade["cg_place"] = arrSawonInfo[4];
                drGrade["cg_host"] = arrSawonInfo[6];

                drGrade["cg_deleted"] = false;
                // Registration stamps are written only for new rows. The update branch below
                // leaves them alone and writes the modification stamps instead.
                drGrade["cg_reg_date"] = DateTime.Now;
                drGrade["cg_reg_admin"] = App.MemberLogin_ID;
                drGrade["cg_mod_date"] = DBNull.Value;
                drGrade["cg_mod_admin"] = DBNull.Value;
                drGrade["cg_txt"] = arrSawonInfo[1];
                drGrade["cg_sub_txt"] = DBNull.Value;

                this.dtChristGrade.Rows.Add(drGrade);
            }
            else
            {
                // Re-applying an existing grade moves it to argCmCode, clears cg_deleted and
                // overwrites the date, place, host and text with the editor values, including
                // DBNull.
                drGrade["cg_cm_fk"] = argCmCode;

                drGrade["cg_fk"] = arrSawonInfo[0];
                drGrade["cg_sub_fk"] = DBNull.Value;
                drGrade["cg_date"] = arrSawonInfo[2];
                drGrade["cg_place"] = arrSawonInfo[4];
                drGrade["cg_host"] = arrSawonInfo[6];

                drGrade["cg_deleted"] = false;
                drGrade["cg_mod_date"] = DateTime.Now;
                drGrade["cg_mod_admin"] = App.MemberLogin_ID;
                drGrade["cg_txt"] = arrSawonInfo[1];
                drGrade["cg_sub_txt"] = DBNull.Value;
            }

            // Failures are shown in a message box and not rethrown. The in-memory row keeps its
            // changes either way.
            try
            {
                if (isChristUpdate)
                {
                    // The two branches differ only in whether the positional list is passed to the
                    // helper as well as the table.
                    App.dbCmdHelper.fChristGrade_Update(this.dtChristGrade, argCmCode, arrSawonInfo);
                }
                else
                {
                    App.dbCmdHelper.fChristGrade_Update(this.dtChristGrade, argCmCode, null);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("신급이 잘못되었습니다." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Brings tab 5 forward and applies the duty. The CM_SEQ cast has the same long-type
        /// requirement as the grade button.
        /// </summary>
        private void button_Apply_Duty_Click(object sender, RoutedEventArgs e)
        {
            this.dXTabControl_Info.SelectedIndex = 5;
            this.mUser_Apply_Duty(true, true, (long)this.drParentChrist["CM_SEQ"]);
        }

        /// <summary>
        /// 직급 처리
        /// </summary>
        /// <param name="isCheck">저장 메시지박스 띄울지 여부</param>
        /// <param name="isChristUpdate">직급 디비 자동업데이트 여부</param>
        /// <param name="argCmCode">교적 아이디</param>
        private void mUser_Apply_Duty(bool isCheck, bool isChristUpdate, long argCmCode)
        {
            // Slot layout: 0 duty code, 1 duty text, 2 position code, 3 position text, 4 date, 5
            // always DBNull, 6 place, 7 always DBNull, 8 host. The list goes to fChristDuty_Update
            // when isChristUpdate is true.
            ArrayList arrSawonInfo = new ArrayList(9);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);
            arrSawonInfo.Add(DBNull.Value);

            // Unlike the grade editor, the duty and position combos are tested by SelectedItem.
            // The stored code is still read from EditValue.
            if (this.comboBoxEdit_CM_DUTY.SelectedItem == null || string.IsNullOrWhiteSpace(this.comboBoxEdit_CM_DUTY.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[0] = DBNull.Value;
                arrSawonInfo[1] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[0] = this.comboBoxEdit_CM_DUTY.EditValue;
                arrSawonInfo[1] = this.comboBoxEdit_CM_DUTY.Text.Trim().Replace("'", "");
            }

            if (this.comboBoxEdit_CM_POSITION.SelectedItem == null || string.IsNullOrWhiteSpace(this.comboBoxEdit_CM_POSITION.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[2] = DBNull.Value;
                arrSawonInfo[3] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[2] = this.comboBoxEdit_CM_POSITION.EditValue;
                arrSawonInfo[3] = this.comboBoxEdit_CM_POSITION.Text.Trim().Replace("'", "");
            }

            // The duty date is tested only by the editor's text, not by its EditValue.
            if (string.IsNullOrWhiteSpace(this.dateEdit_DUTY_DATE.Text))
            {
                arrSawonInfo[4] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[4] = this.dateEdit_DUTY_DATE.DateTime;
            }

            arrSawonInfo[5] = DBNull.Value;

            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[6] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[6] = this.textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", "");
            }

            arrSawonInfo[7] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", "")))
            {
                arrSawonInfo[8] = DBNull.Value;
            }
            else
            {
                arrSawonInfo[8] = this.textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", "");
            }
            
            // The empty-code case works the same as for grades: with isCheck false, a duty row
            // with a null code can be added.
            if (arrSawonInfo[0] == null || arrSawonInfo[0] == DBNull.Value || string.IsNullOrWhiteSpace(arrSawonInfo[0].ToString().Trim()))
            {
                if (isCheck) { System.Windows.MessageBox.Show("직급을 입력하여 주세요"); return; }
            }

            DataRow drGrade = null;
            // Duties are matched on cd_fk alone. The same duty with a different position therefore
            // updates the existing row, replacing its cd_sub_fk.
            foreach (System.Data.DataRowView dr in this.dtChristDuty.DefaultView)
            {
                if (dr["cd_fk"] != null && dr["cd_fk"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["cd_fk"].ToString()))
                {
                    if (arrSawonInfo[0].ToString() == dr["cd_fk"].ToString())
                    {
                        drGrade = dr.Row;
                        break;
                    }
                }
            }

            if (drGrade == null)
            {
                drGrade = this.dtChristDuty.NewRow();

                drGrade["cd_grid_checked"] = false;
                // Sort order is the table's row count plus one, so a table holding five duties
                // gives 6.
                drGrade["cd_sort"] = this.dtChristDuty.Rows.Count + 1;
                drGrade["cd_cm_fk"] = argCmCode;

                drGrade["cd_fk"] = arrSawonInfo[0];
                drGrade["cd_sub_fk"] = arrSawonInfo[2];
                drGrade["cd_date"] = arrSawonInfo[4];
                // The out date is cleared on both insert and update, so re-applying a duty wipes
                // any out date it had.
                drGrade["cd_out_date"] = DBNull.Value;
                drGrade["cd_place"] = arrSawonInfo[6];
                drGrade["cd_host"] = arrSawonInfo[8];

                drGrade["cd_deleted"] = false;
                drGrade["cd_reg_date"] = DateTime.Now;
                drGrade["cd_reg_admin"] = App.MemberLogin_ID;
                drGrade["cd_mod_date"] = DBNull.Value;
                drGrade["cd_mod_admin"] = DBNull.Value;
                drGrade["cd_txt"] = arrSawonInfo[1];
                drGrade["cd_sub_txt"] = arrSawonInfo[3];

                this.dtChristDuty.Rows.Add(drGrade);
            }
            else
            {
                drGrade["cd_cm_fk"] = argCmCode;

                drGrade["cd_fk"] = arrSawonInfo[0];
                drGrade["cd_sub_fk"] = arrSawonInfo[2];
                drGrade["cd_date"] = arrSawonInfo[4];
                drGrade["cd_out_date"] = DBNull.Value;
                drGrade["cd_place"] = arrSawonInfo[6];
                drGrade["cd_host"] = arrSawonInfo[8];
                
                drGrade["cd_deleted"] = false;
                drGrade["cd_mod_date"] = DateTime.Now;
                drGrade["cd_mod_admin"] = App.MemberLogin_ID;
                drGrade["cd_txt"] = arrSawonInfo[1];
                drGrade["cd_sub_txt"] = arrSawonInfo[3];
            }

            try
            {
                if (isChristUpdate)
                {
                    App.dbCmdHelper.fChristDuty_Update(this.dtChristDuty, argCmCode, arrSawonInfo);
                }
                else
                {
                    App.dbCmdHelper.fChristDuty_Update(this.dtChristDuty, argCmCode, null);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("직급이 잘못되었습니다." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Ticks every row visible through the view. Rows hidden by a filter are not touched.
        /// </summary>
        private void button_Grid_Grade_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            foreach (System.Data.DataRowView dr in dtChristGrade.DefaultView)
            {
                dr["cg_grid_checked"] = true;
            }
        }

        private void button_Grid_Duty_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            foreach (System.Data.DataRowView dr in dtChristDuty.DefaultView)
            {
                dr["cd_grid_checked"] = true;
            }
        }

        /// <summary>
        /// First checks whether any row is ticked. The confirmation only appears when one is, and
        /// No is the default answer.
        /// </summary>
        private void button_Grade_del_Click(object sender, RoutedEventArgs e)
        {
            bool isCheck = false;
            foreach (System.Data.DataRowView dr in dtChristGrade.DefaultView)
            {
                if (dr["cg_grid_checked"] != null && dr["cg_grid_checked"] != DBNull.Value
                    && (bool)dr["cg_grid_checked"])
                {
                    isCheck = true;
                    break;
                }
            }
            // When nothing is ticked, no prompt is shown, nothing is removed and the table is
            // still passed to the helper.
            if (isCheck && MessageBox.Show("정말 삭제하시겠습니까?\n삭제된 데이터는 복구하실수 없습니다.", "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return;
            }

            foreach (System.Data.DataRowView dr in dtChristGrade.DefaultView)
            {
                if (dr["cg_grid_checked"] != null && dr["cg_grid_checked"] != DBNull.Value && (bool)dr["cg_grid_checked"])
                {
                    // Ticked rows are taken out of dtChristGrade entirely with Rows.Remove, not
                    // marked as deleted.
                    dtChristGrade.Rows.Remove(dr.Row);
                }
            }

            try
            {
                // Here the member key comes from parsing CM_SEQ as a string, so any numeric cell
                // type works. The apply buttons instead need a boxed long.
                App.dbCmdHelper.fChristGrade_Update(dtChristGrade, long.Parse(drParentChrist["CM_SEQ"].ToString()), null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("신급이 잘못되었습니다." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Same flow as the grade delete, applied to dtChristDuty and its cd_grid_checked column.
        /// </summary>
        private void button_Duty_Del_Click(object sender, RoutedEventArgs e)
        {
            bool isCheck = false;
            foreach (System.Data.DataRowView dr in dtChristDuty.DefaultView)
            {
                if (dr["cd_grid_checked"] != null && dr["cd_grid_checked"] != DBNull.Value
                    && (bool)dr["cd_grid_checked"])
                {
                    isCheck = true;
                    break;
                }
            }

            if (isCheck && MessageBox.Show("정말 삭제하시겠습니까?\n삭제된 데이터는 복구하실수 없습니다.", "", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
            {
                return;
            }

            foreach (System.Data.DataRowView dr in dtChristDuty.DefaultView)
            {
                if (dr["cd_grid_checked"] != null && dr["cd_grid_checked"] != DBNull.Value && (bool)dr["cd_grid_checked"])
                {
                    dtChristDuty.Rows.Remove(dr.Row);
                }
            }

            try
            {
                App.dbCmdHelper.fChristDuty_Update(dtChristDuty, long.Parse(drParentChrist["CM_SEQ"].ToString()), null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("직급이 잘못되었습니다." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }            
        }

        /// <summary>
        /// Saves the whole grade table after any cell edit, then commits the edit in the view.
        /// </summary>
        private void tableView_Grade_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // Changes to the tick-box column are ignored, so ticking rows for deletion does not
            // trigger a save.
            if (e.Column.Name == "gridColumn_Grade_CHECKED") { return; }

            try
            {
                App.dbCmdHelper.fChristGrade_Update(dtChristGrade, long.Parse(drParentChrist["CM_SEQ"].ToString()), null);
                this.tableView_Grade.CommitEditing();
            }
            catch (Exception ex)
            {
                // On failure the edit is marked handled and the row edit is cancelled before the
                // error is shown.
                e.Handled = true;//edit 처리완료
                this.tableView_Grade.CancelRowEdit();//수정 취소
                System.Windows.MessageBox.Show("수정에 실패하였습니다. 화면을 닫으신후 다시 시도하여 주세요." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            
        }

        /// <summary>
        /// Duty counterpart of the grade cell handler. It skips the CD_GRID_CHECKED column.
        /// </summary>
        private void tableView_duty_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            if (e.Column.Name == "CD_GRID_CHECKED") { return; }

            try
            {
                App.dbCmdHelper.fChristDuty_Update(dtChristDuty, long.Parse(drParentChrist["CM_SEQ"].ToString()), null);
                tableView_duty.CommitEditing();
            }
            catch (Exception ex)
            {
                e.Handled = true;//edit 처리완료
                this.tableView_duty.CancelRowEdit();//수정 취소
                System.Windows.MessageBox.Show("수정에 실패하였습니다. 화면을 닫으신후 다시 시도하여 주세요." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Disables the page while it reloads the current member, passing christFamilyKey as well.
        /// The finally block re-enables it even when the re-init throws.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                // BeginInvoke only queues the empty delegate at ApplicationIdle priority and
                // returns at once. The re-init below then runs synchronously on the UI thread.
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate { }), DispatcherPriority.ApplicationIdle);
                
                this.ChristianDetail_Re_Init(this.pageActMode, this.lgParentChrist, this.dtParentChrist, this.drParentChrist, this.christFamilyKey);
            }
            catch (Exception ex)
            {
                // The exception is rethrown after finally runs, so the caller sees the same
                // failure.
                throw ex;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }
        /// <summary>
        /// Hides the hosting frame by collapsing it. Without a parent, nothing happens.
        /// </summary>
        internal void button_Close(object sender, System.Windows.RoutedEventArgs e)
        {
            if (obj_Parent == null) { return; }
            try
            {
                // obj_Parent must be a DevExpress NavigationFrame, because any other type makes
                // this cast throw.
                DevExpress.Xpf.WindowsUI.NavigationFrame frame = ((DevExpress.Xpf.WindowsUI.NavigationFrame)obj_Parent);
                frame.Visibility = System.Windows.Visibility.Collapsed;
            }
            finally
            {
                // The page is re-enabled whether or not the cast succeeded.
                this.IsEnabled = true;
            }
        }
        /// <summary>
        /// Counterpart of button_Close. It makes the same frame visible again and re-enables the
        /// page in its finally block.
        /// </summary>
        internal void button_Show(object sender, System.Windows.RoutedEventArgs e)
        {
            if (obj_Parent == null) { return; }
            try
            {
                DevExpress.Xpf.WindowsUI.NavigationFrame frame = ((DevExpress.Xpf.WindowsUI.NavigationFrame)obj_Parent);
                frame.Visibility = System.Windows.Visibility.Visible;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }
    }
}
