/*
 * Drives a worship-attendance screen: the user picks a date, the worships for that date's week are
 * loaded into a list, and choosing one loads the attendance rows for that date and worship into a
 * grid, optionally narrowed by a text filter and a group code. Toggling a row's attendance flag,
 * by cell edit, mouse click or the select-all checkbox, restamps its check type and worship and
 * writes that row to the database at once; Save writes every row and Delete removes the focused
 * one. The fields dtlAttend, dtlWorship and setWorship are shared by the handlers, and setWorship
 * must be set by a worship button before attendance can load. The flag is_InitializeComponent
 * keeps the date and group handlers inert until the constructor has finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class _100203_Christ_Attendance : UserControl
    {
        /// <summary>
        /// The worship row chosen by rbt_worship_Click, cleared whenever the worship list is
        /// reloaded; mUser_Attend_Select and f_CheckedRow(dr, isCheck) read its CWS_CODE and
        /// CD_TEXT.
        /// </summary>
        private DataRow setWorship = null;
        DsUCMS dsUcms;

        /// <summary>
        /// Attendance rows bound to the grid through their DefaultView; the counters and the save
        /// paths read this same table.
        /// </summary>
        DataTable dtlAttend;
        /// <summary>
        /// Worships of the selected week, bound to listBox_Worship; rbt_worship_Click looks rows up
        /// here by CD_SEQ.
        /// </summary>
        DataTable dtlWorship;

        /// <summary>
        /// Order matters: tables and bindings must exist before m_Data_Init resets the controls,
        /// and the worship list for the current date is loaded before is_InitializeComponent is
        /// cleared, so the guarded handlers do not run queries during setup.
        /// </summary>
        public _100203_Christ_Attendance()
        {
            InitializeComponent();

            mUser_Collection_Init();

            m_Data_Init();

            button_DateSelect_Today_Click(null, null);

            grid_init_WeekDay();

            this.is_InitializeComponent = false;
        }

        /// <summary>
        /// Builds a fresh dataset and rebinds the grid, the worship list and the group combo, so
        /// the controls point at new, empty tables; the combo comes from code group 15 with a
        /// header item at index 0. The refresh button runs this again.
        /// </summary>
        private void mUser_Collection_Init()
        {
            setWorship = null;
            dsUcms = new DsUCMS();

            //Christ 정보 DB 연결
            App.dbCmdHelper.mChristCode_Fill(dsUcms);

            // References to the two code tables, used below to empty and refill them after the
            // combo has been built from the first fill.
            DataTable dtl_bag01 = dsUcms.Tables["CHRIST_CODE"];
            DataTable dtl_bag02 = dsUcms.Tables["CHRIST_CODE_DEFINE"];

            // 출력 데이터
            this.dtlAttend = App.dbCmdHelper.fWorship_AttendHistory_Tbl();
            // Cleared so the grid starts empty; rows arrive later from mUser_Attend_Select.
            this.dtlAttend.Clear();
            ((GridControl)this.AttendList_GridControl).ItemsSource = this.dtlAttend.DefaultView;

            // 예배 선택
            this.dtlWorship = App.dbCmdHelper.fWorship_Sys_Tbl();
            this.dtlWorship.Clear();
            listBox_Worship.ItemsSource = dtlWorship.DefaultView;

            // Marks Monday to Friday as the date navigator's workdays.
            dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Monday);
            dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Tuesday);
            dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Wednesday);
            dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Thursday);
            dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Friday);

            ((ComboBoxEdit)this.comboBox_Search_CM_TYPE_SUB).ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 15, true, "조직선택");
            ((ComboBoxEdit)this.comboBox_Search_CM_TYPE_SUB).SelectedIndex = 0;

            // The code tables are emptied and filled again; a failure is reported but not
            // rethrown, so construction continues with whatever the tables hold.
            try
            {
                dtl_bag01.Clear();
                dtl_bag02.Clear();

                App.dbCmdHelper.mChristCode_Fill(dsUcms);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. \n 다시 시도하여 주세요 \n" + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Takes today's date from the database helper rather than the local clock, pushes it to
        /// the navigator and the date editor, then resets the worship and counter displays.
        /// </summary>
        private void m_Data_Init()
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            dateNavigator_AttendDay.FocusedDate = App.appDateTimeNowInit;

            dateEdit_CAH_ACCEPT_DATE.EditValue = App.appDateTimeNowInit;
            //모든 컨트롤 초기화 및 조회

            m_Data_Regist_Init();
        }

        /// <summary>
        /// Resets the worship selection, the search inputs and the counters to empty and zero;
        /// dtlAttend and setWorship are not touched.
        /// </summary>
        private void m_Data_Regist_Init()
        {
            //초기회
            listBox_Worship.SelectedIndex = -1;

            this.textEdit_ChristSearch_Filter.Text = "";
            // Index 0 is the header item, which mUser_Attend_Select treats as no group selected.
            comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;

            this.textBlock_SelectWorship.Text = "";

            this.textblock_w_date.Text = "";
            this.textblock_w_week.Text = "";
            this.textblock_w_reday.Text = "";
            this.textblock_w_time.Text = "";
            this.textBlock_CheckWorship.Text = "0";
            this.textBlock_Christ_Cnt.Text = "0";
            this.textBlock_MaxChrist.Text = "0";
        }

        /// <summary>
        /// Loads the worships for the week that SetDateToWeek derives from arg_time into
        /// dtlWorship, unpaged. setWorship is cleared first because the row it pointed at belongs
        /// to the old list. Returns false after a message if the query throws.
        /// </summary>
        private bool mUser_Worship_Select(DateTime arg_time)
        {
            setWorship = null;

            fWorship_Sys_Search filter = new fWorship_Sys_Search();
            filter.page_IsPageing = false;
            filter.f_cws_date = arg_time;
            filter.SetDateToWeek();

            try
            {
                App.dbCmdHelper.fWorship_Sys_Select(this.dtlWorship, null, true, filter);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("예배정보 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }

        private bool mUser_Attend_Select()
        {
            int tmp_int_type = 0;
            // Needs a chosen worship whose CWS_CODE parses as an int, e.g. "3" gives 3; a null
            // worship or a non-numeric code stops here with a message and leaves the grid as it
            // was.
            if (setWorship == null || !int.TryParse(setWorship["CWS_CODE"].ToString(), out tmp_int_type))
            {
                System.Windows.MessageBox.Show("예배를 선택하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);

                return false;
            }

            string tmp_str_filter = "";
            string tmp_str_cm_type_sub = null;

            // Trims, then drops single quotes, e.g. "ab'c " becomes "abc".
            tmp_str_filter = this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");

            // The group code is sent only when a real item is selected, meaning index above 0 and
            // non-blank text; otherwise null is passed.
            if (this.comboBox_Search_CM_TYPE_SUB.SelectedItem != null
                && ((ComboBoxEdit)this.comboBox_Search_CM_TYPE_SUB).SelectedIndex > 0
                && !String.IsNullOrWhiteSpace(((ComboBoxEdit)this.comboBox_Search_CM_TYPE_SUB).Text.Trim().Replace("'", "")))
            {
                tmp_str_cm_type_sub = this.comboBox_Search_CM_TYPE_SUB.EditValue.ToString();
            }

            try
            {
                this.dtlAttend.Clear();

                // Rows are requested for the date in dateEdit_CAH_ACCEPT_DATE and the chosen
                // worship code, with the text and group values above.
                App.dbCmdHelper.fWorship_Attend_Select(dtlAttend, null, true
                    , dateEdit_CAH_ACCEPT_DATE.DateTime, tmp_int_type, null, null, tmp_str_filter, null, tmp_str_cm_type_sub, null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("출석정보 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            foreach (DataRowView dr in this.dtlAttend.DefaultView)
            {
                DataRow drow = dr.Row;
                // Normalises the attendance flag: anything that is not a boxed true, DBNull
                // included, becomes false, so the checkbox column and m_attend_count only see true
                // or false.
                if (!(drow["CAH_CHK_ATTEND_7"] as Nullable<bool>).GetValueOrDefault(false))
                {
                    drow["CAH_CHK_ATTEND_7"] = false;
                }

                // A blank CAH_LV_SEQ is the same test the save methods use to fill the registering
                // rather than the modifying admin field, so these are rows not yet registered;
                // they get default check fields (user WAU02 with its display text, no check type)
                // and the chosen worship, the selected date and its year, which the save checks
                // require.
                if (String.IsNullOrWhiteSpace(drow["CAH_LV_SEQ"].ToString()))
                {
                    drow["CAH_CHECK_TYPE_TXT"] = "";
                    drow["CAH_CHECK_USER_TXT"] = "관리자";
                    drow["CAH_CHECK_TYPE"] = DBNull.Value;
                    drow["CAH_CHECK_USER"] = "WAU02";

                    drow["CAH_WORWHIP_TYPE"] = this.setWorship["CWS_CODE"];
                    drow["CAH_WORWHIP_TYPE_NAME"] = this.setWorship["CD_TEXT"];

                    drow["CAH_ACCEPT_YEAR"] = dateEdit_CAH_ACCEPT_DATE.DateTime.Year;
                    drow["CAH_ACCEPT_DATE"] = dateEdit_CAH_ACCEPT_DATE.DateTime;
                }
            }

            if (this.dtlAttend != null)
            {
                // Row total with thousands separators, e.g. 1234 shows as 1,234.
                this.textBlock_Christ_Cnt.Text = this.dtlAttend.Rows.Count.ToString("#,##0");
            }
            else
            {
                this.textBlock_Christ_Cnt.Text = "0";
            }

            // The attended counter and the maximum are refreshed only after a successful load.
            m_attend_count("CAH_CHK_ATTEND_7");

            mUser_Summary_Select();

            return true;
        }

        /// <summary>
        /// Shows the value returned by mChrist_MaxCount, which is called with no worship, date or
        /// filter argument.
        /// </summary>
        private void mUser_Summary_Select()
        {
            // MAX 인원수 조회
            int tmp_int_count = App.dbCmdHelper.mChrist_MaxCount();

            this.textBlock_MaxChrist.Text = tmp_int_count.ToString("#,##0");

        }

        /// <summary>
        /// Saves every row of dtlAttend one at a time. Each row needs a member and a worship; the
        /// first row failing that ends the run with a message, by which point the rows before it
        /// have already been written. An exception also stops the loop and returns false.
        /// </summary>
        private bool mUser_Attend_InsertUpdate()
        {
            if (this.dtlAttend == null || this.dtlAttend.Rows.Count == 0)
            {
                System.Windows.MessageBox.Show("저장할 데이터가 없습니다. 출석할 성도를 선택하여 주세요.");

                return false;
            }

            try
            {
                DataRow dr;

                for (int ii = 0; ii < this.dtlAttend.Rows.Count; ii++)
                {
                    dr = this.dtlAttend.Rows[ii];

                    if (dr["CAH_CM_SEQ"] == null || dr["CAH_CM_SEQ"] == DBNull.Value || String.IsNullOrWhiteSpace(dr["CAH_CM_SEQ"].ToString()))
                    {
                        System.Windows.MessageBox.Show("출석 > 성도가 없습니다. 새로고침후 다시 시도하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return false;
                    }

                    if (dr["CAH_WORWHIP_TYPE"] == null || dr["CAH_WORWHIP_TYPE"] == DBNull.Value || String.IsNullOrWhiteSpace(dr["CAH_WORWHIP_TYPE"].ToString()))
                    {
                        System.Windows.MessageBox.Show("출석 > 예배가 없습니다. 새로고침후 다시 시도하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return false;
                    }

                    // WAU01 rows are the ones f_CheckedRow refuses to edit, and neither this
                    // method nor its single-row overload writes them.
                    if (dr["CAH_CHECK_USER"].ToString() == "WAU01")
                    {
                        continue;
                    }
                    else
                    {
                        // A blank flag is saved as false rather than left empty.
                        if (String.IsNullOrWhiteSpace(dr["CAH_CHK_ATTEND_7"].ToString()))
                        {
                            dr["CAH_CHK_ATTEND_7"] = false;
                        }

                        // A blank CAH_LV_SEQ sets the registering admin field to 0, otherwise the
                        // modifying admin field is set; the helper call then writes the row.
                        if (String.IsNullOrWhiteSpace(dr["CAH_LV_SEQ"].ToString()))
                        {
                            dr["CAH_REG_ADMIN_SEQ"] = 0;
                        }
                        else
                        {
                            dr["CAH_MOD_ADMIN_SEQ"] = 0;
                        }

                        App.dbCmdHelper.mChrist_Attend_UpateToInsert(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("출석정보 저장에 실패하였습니다. 확인후 다시 시도하여 주세요 \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Single-row version called right after each toggle, with the same member, worship, WAU01
        /// and flag rules; a WAU01 row returns false without a message, and nothing is reloaded
        /// afterward, so the grid keeps its edited values.
        /// </summary>
        private bool mUser_Attend_InsertUpdate(DataRow drMody)
        {
            if (drMody == null)
            {
                System.Windows.MessageBox.Show("출석할 성도 데이터가 없습니다. 새로고침후 다시 시도하여 주세요.");
                return false;
            }

            try
            {
                if (drMody["CAH_CM_SEQ"] == null || drMody["CAH_CM_SEQ"] == DBNull.Value || String.IsNullOrWhiteSpace(drMody["CAH_CM_SEQ"].ToString()))
                {
                    System.Windows.MessageBox.Show("출석 > 성도가 없습니다. 새로고침후 다시 시도하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return false;
                }

                if (drMody["CAH_WORWHIP_TYPE"] == null || drMody["CAH_WORWHIP_TYPE"] == DBNull.Value || String.IsNullOrWhiteSpace(drMody["CAH_WORWHIP_TYPE"].ToString()))
                {
                    System.Windows.MessageBox.Show("출석 > 예배가 없습니다. 새로고침후 다시 시도하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return false;
                }

                if (drMody["CAH_CHECK_USER"].ToString() == "WAU01")
                {
                    return false;
                }
                else
                {
                    if (String.IsNullOrWhiteSpace(drMody["CAH_CHK_ATTEND_7"].ToString()))
                    {
                        drMody["CAH_CHK_ATTEND_7"] = false;
                    }

                    if (String.IsNullOrWhiteSpace(drMody["CAH_LV_SEQ"].ToString()))
                    {
                        drMody["CAH_REG_ADMIN_SEQ"] = 0;
                    }
                    else
                    {
                        drMody["CAH_MOD_ADMIN_SEQ"] = 0;
                    }

                    App.dbCmdHelper.mChrist_Attend_UpateToInsert(drMody);
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("출석정보 저장에 실패하였습니다. 확인후 다시 시도하여 주세요 \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies a toggle to an editable row: checked sets check type WAT01 with its display
        /// text, unchecked clears both. Either way the row is restamped with setWorship's code and
        /// name, so setWorship must be set. A null or WAU01 row returns false with nothing changed.
        /// </summary>
        private bool f_CheckedRow(DataRow dr, bool isCheck)
        {
            if (dr == null)
            {
                return false;
            }

            if (!f_CheckedRow(dr))
            {
                return false;
            }

            if (isCheck)
            {
                dr["CAH_CHECK_TYPE_TXT"] = "현장출석";
                dr["CAH_CHECK_TYPE"] = "WAT01";
            }
            else
            {
                dr["CAH_CHECK_TYPE_TXT"] = "";
                dr["CAH_CHECK_TYPE"] = null;
            }

            dr["CAH_WORWHIP_TYPE"] = this.setWorship["CWS_CODE"];
            dr["CAH_WORWHIP_TYPE_NAME"] = this.setWorship["CD_TEXT"];

            return true;
        }

        /// <summary>
        /// Editability test used by the cell, mouse and select-all paths: a row is editable unless
        /// it is null or its CAH_CHECK_USER is WAU01.
        /// </summary>
        private bool f_CheckedRow(DataRow dr)
        {
            if (dr == null)
            {
                return false;
            }

            if (dr["CAH_CHECK_USER"].ToString() == "WAU01")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs as a grid cell changes. A non-editable row has its edit cancelled; otherwise the
        /// attendance column's new value restamps the row, the edit is committed so the counter
        /// reads the new value, and the row is saved at once.
        /// </summary>
        private void AttendList_TreeView_CellValueChanging(object sender, CellValueChangedEventArgs e) // CellValueChangedEventHandler
        {
            DataRow dr = ((e.Row as DataRowView).Row);

            if (dr == null)
            {
                e.Handled = false;
                return;
            }

            if (!this.f_CheckedRow(dr))
            {
                e.Handled = true;
                this.AttendList_TreeView.CancelRowEdit();
                return;
            }

            switch (e.Column.Name)
            {
                case "grdColumn_Attend7":
                    // The cast expects the attendance column to yield a bool.
                    this.f_CheckedRow(dr, (bool)e.Value);
                    break;
            }

            this.AttendList_TreeView.CommitEditing();
            m_attend_count("CAH_CHK_ATTEND_7");
            mUser_Attend_InsertUpdate(dr);
        }

        /// <summary>
        /// Toggles attendance when the attendance column is clicked on the focused row, then
        /// restamps, commits, recounts and saves that row the same way the cell handler does.
        /// </summary>
        private void AttendList_TreeView_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TableView tmp_tableview = (sender as TableView);

            tmp_tableview.GetRowHandleByMouseEventArgs(e);
            ColumnBase tmp_col = tmp_tableview.GetColumnByMouseEventArgs(e);

            if (tmp_col == null)
            {
                return;
            }

            if (this.AttendList_GridControl.GetFocusedRow() == null ||
                this.dtlAttend.Rows.Count == 0)
            {
                return;
            }

            DataRowView dr = (this.AttendList_GridControl.GetFocusedRow() as DataRowView);
            DataRow drow = dr.Row;

            if (!this.f_CheckedRow(drow))
            {
                this.AttendList_TreeView.CancelRowEdit();
                return;
            }

            switch (tmp_col.Name)
            {
                case "grdColumn_Attend7":
                    // A null or DBNull flag becomes false, not true, on this click; otherwise its
                    // string form is parsed and inverted, e.g. "True" parses to true and is stored
                    // as false.
                    if (dr["CAH_CHK_ATTEND_7"] == null || dr["CAH_CHK_ATTEND_7"] == DBNull.Value)
                    {
                        dr.Row["CAH_CHK_ATTEND_7"] = false;
                    }
                    else
                    {
                        bool tmp_check = false;
                        bool.TryParse(dr["CAH_CHK_ATTEND_7"].ToString(), out tmp_check);

                        if (!tmp_check)
                        {
                            dr["CAH_CHK_ATTEND_7"] = true;
                        }
                        else
                        {
                            dr["CAH_CHK_ATTEND_7"] = false;
                        }
                    }

                    // Both branches above leave a bool in the flag, which this cast relies on.
                    this.f_CheckedRow(drow, (bool)dr["CAH_CHK_ATTEND_7"]);

                    this.AttendList_TreeView.CommitEditing();
                    m_attend_count("CAH_CHK_ATTEND_7");
                    mUser_Attend_InsertUpdate(drow);
                    break;

            }
        }

        private void AttendList_TreeView_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Up:
                case System.Windows.Input.Key.Down:

                    break;
            }
        }

        /// <summary>
        /// The target column name comes from the checkbox's CommandParameter; a missing or blank
        /// one does nothing.
        /// </summary>
        private void checkBox_Chk_Attend_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (((CheckBox)sender).CommandParameter == null)
            {
                return;
            }

            string tmp_str_column = ((CheckBox)sender).CommandParameter.ToString();

            if (String.IsNullOrWhiteSpace(tmp_str_column))
            {
                return;
            }

            this.checkBox_Check_Control(true, tmp_str_column);
        }

        /// <summary>
        /// Same checks as the Checked handler, passing false.
        /// </summary>
        private void checkBox_Chk_Attend_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (((CheckBox)sender).CommandParameter == null)
            {
                return;
            }

            string tmp_str_column = ((CheckBox)sender).CommandParameter.ToString();

            if (String.IsNullOrWhiteSpace(tmp_str_column))
            {
                return;
            }

            this.checkBox_Check_Control(false, tmp_str_column);
        }

        /// <summary>
        /// Sets the attendance flag of each editable row in the view to isCheck, restamping and
        /// saving each row separately. The flag written is CAH_CHK_ATTEND_7 whatever argColumn
        /// says; argColumn only picks the column m_attend_count tallies. An empty table returns
        /// before any work.
        /// </summary>
        private void checkBox_Check_Control(bool isCheck, string argColumn)
        {
            if (dtlAttend == null || dtlAttend.Rows.Count == 0)
            {
                return;
            }

            foreach (DataRowView dr in this.dtlAttend.DefaultView)
            {
                DataRow drow = dr.Row;

                if (this.f_CheckedRow(drow))
                {
                    dr["CAH_CHK_ATTEND_7"] = isCheck;
                    this.f_CheckedRow(drow, (bool)dr["CAH_CHK_ATTEND_7"]);
                    // The return value is ignored, so a row that fails to save shows its own
                    // message and the loop moves on to the next row.
                    this.mUser_Attend_InsertUpdate(drow);
                }
            }

            this.m_attend_count(argColumn);
        }

        private void button_Default_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// True until the constructor ends; the date and group handlers return while it is set, so
        /// events raised during setup do not trigger queries.
        /// </summary>
        bool is_InitializeComponent = true;

        /// <summary>
        /// Reloads the worship list for the week of the editor's date and empties the attendance
        /// grid, whose rows belong to the previous worship selection.
        /// </summary>
        private void grid_init_WeekDay()
        {
            DateTime tmp_date = dateEdit_CAH_ACCEPT_DATE.DateTime;
            DateTime tmp_stime = tmp_date;

            this.mUser_Worship_Select(tmp_stime);

            this.dtlAttend.Clear();
        }
        /// <summary>
        /// Copies the navigator's focused date into the date editor and label, clears both tables
        /// and reloads that week's worships; attendance stays empty until a worship is chosen
        /// again.
        /// </summary>
        private void dateNavigator_AttendDay_SelectedDatesChanged(object sender, EventArgs e)
        {
            if (sender == null || this.AttendList_GridControl == null || this.is_InitializeComponent == true)
            {
                return;
            }

            this.dateEdit_CAH_ACCEPT_DATE.EditValue = this.dateNavigator_AttendDay.FocusedDate;
            this.textBlock_SelectedDate.Text = dateEdit_CAH_ACCEPT_DATE.DateTime.ToShortDateString();

            this.dtlWorship.Clear();

            this.dtlAttend.Clear();

            this.grid_init_WeekDay();
        }

        /// <summary>
        /// Only resets the date editor to the database's today; the navigator, worship list and
        /// grid are not reloaded here.
        /// </summary>
        private void button_DateSelect_Today_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateEdit_CAH_ACCEPT_DATE.DateTime = App.appDateTimeNowInit;
        }

        private void listBox_Worship_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            ListBox tmp_listbox = (ListBox)sender;

            if (tmp_listbox.SelectedItem != null)
            {

            }
        }
        /// <summary>
        /// Counts rows whose arg_column is true, with DBNull and false both counted as not
        /// attended. The result uses thousands separators, e.g. 1234 shows as 1,234 and 0 as 0.
        /// </summary>
        private void m_attend_count(string arg_column)
        {
            this.textBlock_CheckWorship.Text = "0";

            int tmp_int = 0;

            // The grid's ItemsSource is the view that mUser_Collection_Init bound,
            // dtlAttend.DefaultView.
            DataView dv = ((DataControlBase)this.AttendList_GridControl).ItemsSource as DataView;

            foreach (DataRowView dr in dv)
            {
                if ((dr[arg_column] as Nullable<bool>).GetValueOrDefault(false) == true)
                {
                    tmp_int++;
                }
            }

            this.textBlock_CheckWorship.Text = tmp_int.ToString("###,##0");
        }

        private void button_Christinfo_Search_Click(object sender, RoutedEventArgs e)
        {
            mUser_Attend_Select();
        }

        /// <summary>
        /// Enter or Return runs the search and puts focus back in the box; Escape only clears the
        /// text and does not search again.
        /// </summary>
        private void textEdit_ChristSearch_Filter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                mUser_Attend_Select();

                this.textEdit_ChristSearch_Filter.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.textEdit_ChristSearch_Filter.Text = "";
            }
        }

        /// <summary>
        /// A group change reloads attendance at once, which shows the worship-selection message
        /// when no worship has been chosen.
        /// </summary>
        private void comboBox_Search_CM_TYPE_SUB_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (sender == null || this.AttendList_GridControl == null || this.is_InitializeComponent == true)
            {
                return;
            }

            this.mUser_Attend_Select();
        }

        /// <summary>
        /// Writes all rows, then reloads from the database so the grid shows stored values; a
        /// failed save skips the reload.
        /// </summary>
        private void button_Default_Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mUser_Attend_InsertUpdate())
            {
                return;
            }

            mUser_Attend_Select();
            System.Windows.MessageBox.Show("출석정보가 저장되었습니다.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Repeats the constructor's setup to rebuild tables, bindings and the date, with the
        /// control disabled meanwhile and re-enabled in finally even when an error propagates.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                // BeginInvoke only queues an empty action at idle priority and returns at once; it
                // does not wait for it.
                this.Dispatcher.BeginInvoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                mUser_Collection_Init();
                m_Data_Init();

                button_DateSelect_Today_Click(null, null);

                grid_init_WeekDay();

                // The flag was not set back to true before the reload, so handlers guarded by it
                // stay live during the steps above.
                this.is_InitializeComponent = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Picks a worship using the radio button's CommandParameter, matched against CD_SEQ in
        /// dtlWorship. A match becomes setWorship, fills the worship labels and reloads attendance;
        /// no match clears the grid and shows an error. A missing parameter shows a different error
        /// and leaves the grid untouched.
        /// </summary>
        private void rbt_worship_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            setWorship = null;

            object obj_Cws = ((RadioButton)sender).CommandParameter;
            if (obj_Cws == null)
            {
                System.Windows.MessageBox.Show("예배설정이 잘못 되었습니다. 새로고침후 다시 시도하여 주세요. 501");
                return;
            }

            // The parameter goes straight into the filter expression, e.g. 12 gives CD_SEQ = 12;
            // the first match is used.
            DataRow[] dr = this.dtlWorship.Select(" CD_SEQ = " + obj_Cws.ToString());

            if (dr.Count() > 0)
            {
                setWorship = dr[0];
                this.textBlock_SelectWorship.Text = dr[0]["CD_TEXT"].ToString();

                String tmp_CWS_DATE_TXT = dr[0]["CWS_DATE_TXT"].ToString();
                // Adds spaces around the tilde and breaks the line after it, e.g. A~B shows as "A
                // ~" on one line and "B" on the next.
                tmp_CWS_DATE_TXT = tmp_CWS_DATE_TXT.Replace("~", " ~ \n");

                this.textblock_w_date.Text = tmp_CWS_DATE_TXT;
                this.textblock_w_week.Text = dr[0]["CWS_WM_TXT"].ToString();
                this.textblock_w_reday.Text = dr[0]["CWS_TIME_READY_TXT"].ToString();
                this.textblock_w_time.Text = dr[0]["CWS_TIME_TXT"].ToString();

                this.dtlAttend.Clear();

                mUser_Attend_Select();

                return;
            }

            this.dtlAttend.Clear();

            System.Windows.MessageBox.Show("예배설정이 잘못 되었습니다. 새로고침후 다시 시도하여 주세요. 502");
        }

        /// <summary>
        /// Deletes the focused row's attendance, keyed by its accept date, worship type and member
        /// sequence, after an OK/Cancel prompt that defaults to Cancel and names the check type,
        /// check user and member. Success reloads the grid before the confirmation.
        /// </summary>
        private void button_Delete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.dtlAttend == null || this.dtlAttend.Rows.Count < 1 || this.AttendList_GridControl.GetFocusedRow() == null)
            {
                System.Windows.MessageBox.Show("취소할 출석을 선택하여 주세요.");
                return;
            }

            DataRowView dr = (this.AttendList_GridControl.GetFocusedRow() as DataRowView);
            DataRow drow = dr.Row;

            if (System.Windows.MessageBox.Show(String.Format("해당 출석을 취소 하시겠습니까?\n {0} {1} {2}"
                , drow["CAH_CHECK_TYPE_TXT"].ToString()
                , drow["CAH_CHECK_USER_TXT"].ToString()
                , drow["CAH_CM_NAME"].ToString()
               ), "", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel) != System.Windows.MessageBoxResult.OK)
            {
                return;
            }


            try
            {
                // A failed delete shows the error and skips the reload.
                App.dbCmdHelper.mChrist_Attend_Delete(drow["CAH_ACCEPT_DATE"], drow["CAH_WORWHIP_TYPE"], drow["CAH_CM_SEQ"]);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("취소가 실패하였습니다.\n\n" + ex.Message);
                return;
            }

            mUser_Attend_Select();
            System.Windows.MessageBox.Show("삭제되었습니다.");
        }
    }
}
