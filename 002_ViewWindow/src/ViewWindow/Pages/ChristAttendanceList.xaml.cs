/*
 * Looks up attendance records for one worship service on one date. The constructor loads the code
 * tables and binds empty attendance and worship tables to the grid and list box. It then sets the
 * date to the database's today and loads that date's worship services. Picking a service with a
 * radio button stores it in setWorship and runs the attendance query, filtered by name text and
 * two combo boxes. Changing the date reloads the services and empties the grid. Deleting removes
 * the focused record in the database first, then from the bound table.
 */
using ChurchManager.Library;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ChristAttendanceList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristAttendanceList : UserControl
    {
        /*********************
         * ########## 예배 선택 값
         */
        DataRow setWorship = null;
        // 예배 코드 집합
        DsUCMS dsUcms = null;
        // 출석  집합
        DataTable dtlAttend = null;

        // 예배 집합
        DataTable dtlWorship = null;

        /// <summary>
        /// Stays true until the constructor finishes, so the date and combo handlers ignore the
        /// change events the setup code raises.
        /// </summary>
        bool is_InitializeComponent = true;

        public ChristAttendanceList()
        {
            InitializeComponent();
            // The order matters. The collections must exist before grid_init_WeekDay fills
            // dtlWorship and clears dtlAttend, and the date must be set before the worship list is
            // read from the date editor.
            mUser_Collection_Init();
            m_Data_Init();
            button_DateSelect_Today_Click(null, null);
            grid_init_WeekDay();
            is_InitializeComponent = false;
        }
        /// <summary>
        /// 콤보 컬렉션 초기화
        /// </summary>
        void mUser_Collection_Init()
        {

            // Clearing the chosen service means a search before a new radio selection reports that
            // no service is chosen.
            setWorship = null;

            dsUcms = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(dsUcms);
            // 직분 구분
            DataTable dtlPosition = dsUcms.Tables["CHRIST_CODE"];
            DataTable dtcPos = dsUcms.Tables["CHRIST_CODE_DEFINE"];

            // 출석 정보 선언
            dtlAttend = App.dbCmdHelper.fWorship_AttendHistory_Tbl();
            // Clear removes rows but keeps the columns, so the grid binds to the full schema and
            // starts empty.
            dtlAttend.Clear();
            AttendList_GridControl.ItemsSource = dtlAttend.DefaultView;

            // 예배 정보 선언
            dtlWorship = App.dbCmdHelper.fWorship_Sys_Tbl();
            dtlWorship.Clear();
            this.listBox_Worship.ItemsSource = dtlWorship.DefaultView;

            // 주차 이동 설정 월~금 
            this.dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Monday);
            this.dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Tuesday);
            this.dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Wednesday);
            this.dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Thursday);
            this.dateNavigator_AttendDay.Workdays.Add(DayOfWeek.Friday);

            this.comboBox_Search_CM_TYPE_SUB.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 15, true, " 조직선택");
            // Index 0 is the leading prompt item, which mUser_Attend_Select treats as "no filter".
            this.comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;
            DataView pos = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 36, true, " 출석유형");
            // If the type list has more than two rows, its last row is dropped. For example, five
            // rows become four, while a list of two rows stays whole.
            if (pos.Table.Rows.Count > 2)
            {
                pos.Table.Rows.RemoveAt(pos.Table.Rows.Count - 1);
            }

            this.comboBox_Search_CM_CHECK_TYPE.ItemsSource = pos;
            this.comboBox_Search_CM_CHECK_TYPE.SelectedIndex = 0;

            // The code tables are emptied and filled again. A failure only shows a message, and
            // construction carries on.
            try
            {
                dtlPosition.Clear();
                dtcPos.Clear();
                App.dbCmdHelper.mChristCode_Fill(dsUcms);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. \n 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 기준 날짜 초기화
        /// </summary>
        void m_Data_Init()
        {
            // Today's date comes from dbCmdHelper.get_ToDay and is stored in
            // App.appDateTimeNowInit. Both the navigator and the editor are set from it.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateNavigator_AttendDay.FocusedDate = App.appDateTimeNowInit;
            this.dateEdit_CAH_ACCEPT_DATE.EditValue = App.appDateTimeNowInit;
            m_Data_Regist_Init();
        }

        /// <summary>
        /// Resets the selection, the filters and the labels. The count labels go to "0"; setWorship
        /// is left untouched here.
        /// </summary>
        void m_Data_Regist_Init()
        {
            listBox_Worship.SelectedIndex = -1;

            this.textEdit_ChristSearch_Filter.Text = "";
            this.comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;
            this.comboBox_Search_CM_CHECK_TYPE.SelectedIndex = 0;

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
        /// 예배 리스트 조회
        /// </summary>
        /// <param name="arg_time"></param>
        /// <returns></returns>
        bool mUser_Worship_Select(DateTime arg_time)
        {
            // The worship list is about to be reloaded, so any earlier service row no longer
            // applies.
            setWorship = null;
            fWorship_Sys_Search Psearch = new fWorship_Sys_Search();
            Psearch.page_IsPageing = false;
            Psearch.f_cws_date = arg_time;
            // The search object is derived from the date through SetDateToWeek before the query
            // runs.
            Psearch.SetDateToWeek();
            try
            {
                // Fills dtlWorship, which is the list box's source, so the list refreshes in
                // place.
                App.dbCmdHelper.fWorship_Sys_Select(dtlWorship, null, true, Psearch);
            }
            catch (Exception ex)
            {
                MessageBox.Show("예배정보 검색에 실패하였습니다. \n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        bool mUser_Attend_Select()
        {
            int h_id = 0;

            // A service must be chosen and its CWS_CODE must parse as an int, which becomes the
            // service id in the query.
            if (setWorship == null || !int.TryParse(setWorship["CWS_CODE"].ToString(), out h_id))
            {
                MessageBox.Show("예배를 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            string text = "";
            // The filter text is trimmed and single quotes are removed.
            text = this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");

            string checkTypeNo = null;
            // A combo counts as a filter only when an item past the prompt is selected and its
            // text is not blank. The value sent is its EditValue.
            if (this.comboBox_Search_CM_TYPE_SUB.SelectedItem != null && this.comboBox_Search_CM_TYPE_SUB.SelectedIndex > 0
                && !string.IsNullOrWhiteSpace(this.comboBox_Search_CM_TYPE_SUB.Text.Trim().Replace("'", "")))
            {
                checkTypeNo = this.comboBox_Search_CM_TYPE_SUB.EditValue.ToString();
            }

            string checkTypeNo1 = null;
            if (this.comboBox_Search_CM_CHECK_TYPE.SelectedItem != null && this.comboBox_Search_CM_CHECK_TYPE.SelectedIndex > 0
                && !string.IsNullOrWhiteSpace(this.comboBox_Search_CM_CHECK_TYPE.Text.Trim().Replace("'", "")))
            {
                checkTypeNo1 = this.comboBox_Search_CM_CHECK_TYPE.EditValue.ToString();
            }

            // Passes null for isDel and true for isAth to the attendance query.
            bool? isDel = null;

            bool? isAth = true;

            try
            {
                // Clearing first stops the rows of repeated searches from piling up.
                dtlAttend.Clear();

                 App.dbCmdHelper.fWorship_Attend_Select(dtlAttend,null,true
                    ,dateEdit_CAH_ACCEPT_DATE.DateTime,h_id,isDel,isAth,text,null,checkTypeNo,checkTypeNo1);

            }
            catch (Exception ex)
            {
                MessageBox.Show("출석정보 검색에 실패하였습니다. \n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // For each row, columns CAH_CHK_ATTEND_1 to CAH_CHK_ATTEND_12 are checked. When a flag
            // is true, its matching "v" column gets the text "출석"; for example, CAH_CHK_ATTEND_3
            // true fills CAH_CHK_ATTEND_3v. False or DBNull values, which the "as bool?" cast
            // turns into null, leave the column unchanged.
            foreach (DataRowView gr in dtlAttend.DefaultView)
            {
                DataRow dr = gr.Row;
                for (int i_attend = 1; i_attend < 13; i_attend++)
                {
                    bool? hCAH_CHK_ATTEND = dr["CAH_CHK_ATTEND_" + i_attend.ToString()] as bool?;
                    if (hCAH_CHK_ATTEND == true)
                    {
                        dr["CAH_CHK_ATTEND_" + i_attend.ToString() + "v"] = "출석";
                    }
                }
            }

            if (dtlAttend != null)
            {
                // Both labels show the row count with thousands separators, so 1234 rows appear as
                // "1,234".
                textBlock_CheckWorship.Text = dtlAttend.Rows.Count.ToString("#,##0");
                textBlock_Christ_Cnt.Text = dtlAttend.Rows.Count.ToString("#,##0");
            }
            else
            {
                textBlock_Christ_Cnt.Text = "0";
            }

            // The total member count is refreshed only after a successful search.
            mUser_Summary_Select();

            return true;
        }

        void mUser_Summary_Select()
        {
            int cntChrist = App.dbCmdHelper.mChrist_MaxCount();
            this.textBlock_MaxChrist.Text = cntChrist.ToString("#,##0");
        }

        void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        void grid_init_WeekDay()
        {
            // Loads the services for the date in the editor, then empties the attendance grid
            // because no service is chosen yet.
            DateTime hw = dateEdit_CAH_ACCEPT_DATE.DateTime;
            mUser_Worship_Select(hw);

            // 출석리스트 초기화 
            dtlAttend.Clear();
        }

        private void dateNavigator_AttendDay_SelectedDatesChanged(object sender, EventArgs e)
        {
          
            // Ignored during construction and before the grid exists.
            if (sender == null || this.AttendList_GridControl == null || is_InitializeComponent)
                return;

            // The navigator's focused date becomes the query date. Both tables are emptied before
            // the week's services are reloaded.
            this.dateEdit_CAH_ACCEPT_DATE.EditValue = this.dateNavigator_AttendDay.FocusedDate;
            this.textBlock_SelectedDate.Text = this.dateEdit_CAH_ACCEPT_DATE.DateTime.ToShortDateString();
            this.dtlWorship.Clear();
            this.dtlAttend.Clear();
            grid_init_WeekDay();
            
        }

        private void button_DateSelect_Today_Click(object sender, RoutedEventArgs e)
        {
            // The constructor and the refresh also call this with null arguments to reset the
            // editor to the database's today.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateEdit_CAH_ACCEPT_DATE.DateTime = App.appDateTimeNowInit;
        }
        private void button_grid_Check_Click(object sender, RoutedEventArgs e)
        {
            string key = (sender as System.Windows.Controls.Button).CommandParameter.ToString();
            if (dtlAttend.Rows.Count < 0) return;
        }

        private void listBox_Worship_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender == null) return;
            System.Windows.Controls.ListBox lb = (System.Windows.Controls.ListBox)sender;
            if (lb.SelectedItem != null)
            {
            }
        }

        private void button_Christinfo_Search_Click(object sender, RoutedEventArgs e)
        {
            mUser_Attend_Select();
        }

        private void textEdit_ChristSearch_Filter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the search and returns focus to the box. Escape only clears the text,
            // without searching.
            if (e.Key == System.Windows.Input.Key.Return)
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
            // After construction, changing the combo runs the search at once. Without a chosen
            // service this shows the selection message.
            if (sender == null || this.AttendList_GridControl == null || is_InitializeComponent)
                return;
            mUser_Attend_Select();
        }

        private void comboBox_Search_CM_CHECK_TYPE_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (sender == null || this.AttendList_GridControl == null || is_InitializeComponent)
                return;
            mUser_Attend_Select();
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is disabled while the constructor's setup sequence runs again. The
                // finally block enables it again even when setup throws.
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke((ThreadStart)delegate()
                {
                },
                System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                null);

                // Recreates the DsUCMS code set and reloads the dates and the worship list in the
                // same order as the constructor.
                mUser_Collection_Init();
                m_Data_Init();
                button_DateSelect_Today_Click(null, null);
                grid_init_WeekDay();
                is_InitializeComponent = false;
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

        private void rbt_worship_Click(object sender, RoutedEventArgs e)
        {
            // Clearing this first means an invalid click leaves no service selected.
            setWorship = null;
            object k_set = ((RadioButton)sender).CommandParameter;
            if (k_set == null)
            {
                MessageBox.Show("예배설정이 잘못 되었습니다. 새로고침후 다시 시도하여 주세요. 501");
                return;
            }

            // The radio button's CommandParameter holds the service's CD_SEQ. The first row
            // matching the Select filter becomes setWorship.
            DataRow[] wr_set = dtlWorship.Select(" CD_SEQ = " + k_set.ToString());
            if (wr_set.Count() > 0)
            {
                setWorship = wr_set[0];
                this.textBlock_SelectWorship.Text = wr_set[0]["CD_TEXT"].ToString();
                string xx = wr_set[0]["CWS_DATE_TXT"].ToString();
                // Breaks a date range onto two lines; for example, "A~B" becomes "A ~ " followed
                // by a line break and "B".
                xx = xx.Replace("~", " ~ \n");
                this.textblock_w_date.Text = xx;
                this.textblock_w_week.Text = wr_set[0]["CWS_WM_TXT"].ToString();
                this.textblock_w_reday.Text = wr_set[0]["CWS_TIME_READY_TXT"].ToString();
                this.textblock_w_time.Text = wr_set[0]["CWS_TIME_TXT"].ToString();


                dtlAttend.Clear();

                // Picking a valid service runs the attendance query straight away.
                mUser_Attend_Select();
            }
            else
            {
                // With no matching row the grid is emptied, setWorship stays null and message 502
                // is shown.
                dtlAttend.Clear();
                MessageBox.Show("예배설정이 잘못 되었습니다. 새로고침후 다시 시도하여 주세요. 502");
            }
        }

        /// <summary>
        /// 출석정보 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Needs a focused grid row; otherwise a prompt asks the user to select one.
            if (dtlAttend == null || dtlAttend.Rows.Count < 1 || this.AttendList_GridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("취소할 출석을 선택하여 주세요.");
                return;
            }

            DataRowView drView = this.AttendList_GridControl.GetFocusedRow() as DataRowView;
            DataRow dr = drView.Row;
            // The confirmation defaults to Cancel, and anything other than OK aborts.
            MessageBoxResult QueryResult = MessageBox.Show(String.Format("해당 출석을 취소 하시겠습니까?\n {0} {1} {2}", dr["CAH_CM_CODE"].ToString(), dr["CAH_CM_NAME"].ToString(),dr["CAH_CHECK_TYPE_TXT"].ToString()), "", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel);

            if (QueryResult != MessageBoxResult.OK)
            {
                return;
            }
            int res = -1;
            try
            {
                // The record is identified by accept date, worship type and member sequence, taken
                // from the focused row.
                res = App.dbCmdHelper.mChrist_Attend_Delete(dr["CAH_ACCEPT_DATE"]
                    , dr["CAH_WORWHIP_TYPE"], dr["CAH_CM_SEQ"]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("취소가 실패하였습니다.\n\n" + ex.Message);
                return;
            }


            // A positive result removes the row from dtlAttend, so the grid drops it through the
            // bound DefaultView. A result of zero or less leaves the row and shows a failure
            // message.
            if (res > 0)
            {
                dr.Table.Rows.Remove(dr);
                MessageBox.Show("삭제 되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("삭제에 실폐하였습니다. 새로고침후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
