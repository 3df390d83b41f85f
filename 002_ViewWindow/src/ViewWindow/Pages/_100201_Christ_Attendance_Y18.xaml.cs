/*
 * Shows and edits the attendance sheet for one chosen date. The constructor loads code tables,
 * sets the date editor to the database's today, then queries; refresh repeats the same three
 * steps. One DsUCMS table, dtlAttend, is shared by the grid, the query and the save. The query
 * turns worship rows into one sheet row per member. Save writes only the rows the user changed,
 * inserting those without a key and updating the rest, then queries again. The
 * is_InitializeComponent flag stops the date and organization handlers from querying while setup
 * is still running.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// 출석부 (날짜별 출석 1~12 체크)
    /// </summary>
    public partial class _100201_Christ_Attendance_Y18 : UserControl
    {
        DsUCMS dsUcms;

        // 출석 집합
        DataTable dtlAttend;

        /// <summary>
        /// True during construction and refresh so that setting the date and combo values does not
        /// start extra queries before setup is done.
        /// </summary>
        bool is_InitializeComponent = true;

        public _100201_Christ_Attendance_Y18()
        {
            InitializeComponent();

            mUser_Collection_Init();

            m_Data_Init();

            mUser_Attend_Select();

            this.is_InitializeComponent = false;
        }

        private void mUser_Collection_Init()
        {
            // A fresh DsUCMS is built on every call, so a refresh binds the grid to a new table;
            // if filling codes fails, the message is shown and setup goes on with that dataset.
            dsUcms = new DsUCMS();

            try
            {
                App.dbCmdHelper.mChristCode_Fill(dsUcms);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. \n 다시 시도하여 주세요 \n" + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }

            // 출석 데이터
            this.dtlAttend = dsUcms.Tables["CHRIST_ATTEND_HISTORY"];
            // Cleared before binding so the grid stays empty until mUser_Attend_Select fills it.
            this.dtlAttend.Clear();
            this.AttendList_GridControl.ItemsSource = this.dtlAttend.DefaultView;

            this.comboBox_Search_CM_TYPE_SUB.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 15, true, "조직선택");
            // Index 0 is the placeholder item, which the query reads as no organization filter.
            this.comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;
        }

        private void m_Data_Init()
        {
            // The date comes from dbCmdHelper.get_ToDay and is also kept in App.appDateTimeNowInit
            // for other code to read.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            this.dateEdit_CAH_ACCEPT_DATE.EditValue = App.appDateTimeNowInit;

            this.textEdit_ChristSearch_Filter.Text = "";
            this.textBlock_Christ_Cnt.Text = "0";
        }

        /// <summary>
        /// 선택한 날짜의 출석부 조회
        /// </summary>
        private bool mUser_Attend_Select()
        {
            // The search text is trimmed and every single quote removed before it is passed on;
            // for example " O'Neil " becomes "ONeil".
            string tmp_str_filter = this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");
            string tmp_str_cm_type_sub = null;

            // Only a real choice past the placeholder at index 0 gives a value; otherwise null is
            // passed and no organization filter is applied.
            if (this.comboBox_Search_CM_TYPE_SUB.SelectedItem != null && this.comboBox_Search_CM_TYPE_SUB.SelectedIndex > 0)
            {
                tmp_str_cm_type_sub = this.comboBox_Search_CM_TYPE_SUB.EditValue.ToString();
            }

            ArrayList tmp_ary_date = new ArrayList();
            // The query takes a list of dates, but this page always sends exactly one, formatted
            // yyyy-MM-dd.
            tmp_ary_date.Add(this.dateEdit_CAH_ACCEPT_DATE.DateTime.ToString("yyyy-MM-dd"));

            try
            {
                // Cleared first so rows from the previous date or filter do not mix with the new
                // result.
                this.dtlAttend.Clear();

                App.dbCmdHelper.mChrist_Attend_Select(dsUcms, null, tmp_ary_date, tmp_str_filter, null, null, tmp_str_cm_type_sub);

                // 출석 체크(_100203)가 예배별로 남긴 행(CAH_WORWHIP_TYPE 있음)은 출석부 행이 아니다: 교인마다 한 행, 출석부 행이 없으면 빈 행
                foreach (DataRow dr in this.dtlAttend.Select("CAH_WORWHIP_TYPE IS NOT NULL"))
                {
                    // Select skips rows already deleted, so with two worship rows for one member
                    // and no sheet row, the first is deleted because the count is 2 and the
                    // second, now counting 1, is kept and blanked. Blanking also clears
                    // CAH_LV_SEQ, so saving that row inserts a new record.
                    if (this.dtlAttend.Select("CAH_CM_SEQ = " + dr["CAH_CM_SEQ"]).Length > 1)
                    {
                        dr.Delete();
                        continue;
                    }
                    foreach (DataColumn dc in this.dtlAttend.Columns)
                    {
                        if (dc.ColumnName.StartsWith("CAH_") && dc.ColumnName != "CAH_CM_SEQ" && dc.ColumnName != "CAH_CM_NAME" && dc.ColumnName != "CAH_ORG_NAME")
                        {
                            dr[dc] = dc.DataType == typeof(bool) ? (object)false : DBNull.Value;
                        }
                    }
                }

                // Commits the deletions and blanked values so every row starts as Unchanged; save
                // looks only at Modified rows, so only the user's own edits are written.
                this.dtlAttend.AcceptChanges();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("출석정보 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            // Counts the rows left after the rework, with thousands separators, for example 1234
            // shows as 1,234.
            this.textBlock_Christ_Cnt.Text = this.dtlAttend.Rows.Count.ToString("#,##0");

            return true;
        }

        /// <summary>
        /// 바뀐 출석을 등록 또는 수정
        /// </summary>
        private bool mUser_Attend_InsertUpdate()
        {
            if (this.dtlAttend == null || this.dtlAttend.Rows.Count == 0)
            {
                System.Windows.MessageBox.Show("저장할 데이터가 없습니다. 출석할 성도를 선택하여 주세요.");
                return false;
            }

            // Pushes any cell still being edited into its row first; without this the last edit
            // would not mark its row Modified and would be skipped.
            this.AttendList_TableView.CommitEditing();

            // Only the date part is kept, so any time in the editor never reaches the stored date.
            DateTime tmp_date = this.dateEdit_CAH_ACCEPT_DATE.DateTime.Date;

            try
            {
                foreach (DataRow dr in this.dtlAttend.Rows)
                {
                    if (dr.RowState != DataRowState.Modified)
                    {
                        continue;
                    }

                    // A row without CAH_LV_SEQ has no stored record yet, so it gets year, date and
                    // admin 0, and the returned key is written back so the row is known as stored.
                    if (String.IsNullOrWhiteSpace(dr["CAH_LV_SEQ"].ToString()))
                    {
                        dr["CAH_ACCEPT_YEAR"] = tmp_date.Year;
                        dr["CAH_ACCEPT_DATE"] = tmp_date;
                        dr["CAH_REG_ADMIN_SEQ"] = 0;

                        dr["CAH_LV_SEQ"] = App.dbCmdHelper.mChrist_Attend_Insert(dr);
                    }
                    else
                    {
                        App.dbCmdHelper.mChrist_Attend_Update(dr);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("출석정보 저장에 실패하였습니다. 확인후 다시 시도하여 주세요 \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                // Rows saved before the failing one stay saved; the loop stops at the first
                // exception.
                return false;
            }

            return true;
        }

        private void button_Default_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!mUser_Attend_InsertUpdate())
            {
                return;
            }

            // Queries again so the grid shows the stored state with keys and clean row states.
            mUser_Attend_Select();
            System.Windows.MessageBox.Show("출석정보가 저장되었습니다.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }

        private void dateEdit_CAH_ACCEPT_DATE_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Skips the query while setup is running or before the grid exists.
            if (sender == null || this.AttendList_GridControl == null || this.is_InitializeComponent == true)
            {
                return;
            }

            mUser_Attend_Select();
        }

        private void button_DateSelect_Today_Click(object sender, RoutedEventArgs e)
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            // Setting the date goes through the date change handler, which queries when the date
            // differs from the current one.
            this.dateEdit_CAH_ACCEPT_DATE.DateTime = App.appDateTimeNowInit;
        }

        private void button_Christinfo_Search_Click(object sender, RoutedEventArgs e)
        {
            mUser_Attend_Select();
        }

        private void textEdit_ChristSearch_Filter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter queries and gives focus back to the filter; Escape only clears the text and
            // does not query.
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

        private void comboBox_Search_CM_TYPE_SUB_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (sender == null || this.AttendList_GridControl == null || this.is_InitializeComponent == true)
            {
                return;
            }

            mUser_Attend_Select();
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                // Set for the whole reload so the handlers do not query in the middle of it.
                this.is_InitializeComponent = true;
                this.Dispatcher.BeginInvoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                mUser_Collection_Init();
                m_Data_Init();
                mUser_Attend_Select();
            }
            finally
            {
                // Reset in finally so the page is enabled again and the handlers work even when a
                // step throws.
                this.is_InitializeComponent = false;
                this.IsEnabled = true;
            }
        }
    }
}
