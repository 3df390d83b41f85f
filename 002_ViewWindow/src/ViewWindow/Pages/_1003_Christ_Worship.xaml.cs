/*
 * A WPF page that searches LOCALWORSHIP records into a grid, shows weekly summary figures, and
 * lets the user tick rows to delete them, export the grid to Excel, or open the registration and
 * update detail panels. The constructor runs fUserInitControl, which builds fresh datasets and
 * binds the grid to dtLocalWorShip. It then sets the default search dates and runs
 * mUser_LocalWorship_Select, which queries the records and then refreshes the summary. The grid
 * and both detail panels share dtLocalWorShip, and the grid's focused row decides what the update
 * panel shows. App.appDateTimeNowInit is reloaded from the database date in several methods and
 * feeds both the default dates and the summary week.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Windows.Media.Effects;
using FirebirdSql.Data.FirebirdClient;

using ChurchManager.Library;


using DevExpress.Xpf.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1003_Christ_Worship.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1003_Christ_Worship : UserControl
    {
        /// <summary>
        /// Two separate DsUCMS instances are used: one holds the code tables, and the other holds
        /// the LOCALWORSHIP table that the select query fills and that the grid and detail panels
        /// share.
        /// </summary>
        private DsUCMS dsUcms_Code = null;
        private DsUCMS dsUcms_LocalWorship = null;
        private System.Data.DataTable dtCode = null;
        private System.Data.DataTable dtCodeDefine = null;
        private System.Data.DataTable dtLocalWorShip = null;
        private DsUCMS dsUcms;
        private DsChartControl dsChartSummary;
        private System.Data.DataTable dtChartSummary_Incom;
        /// <summary>
        /// Tri-state flag for the check-all button. It is null only before the first select, and
        /// each select sets it to false, so the next check-all click ticks every row.
        /// </summary>
        private bool? bol_grid_Check_All = null;
        
        public _1003_Christ_Worship()
        {
            InitializeComponent();
            fUserInitControl();
        }

        /// <summary>
        /// Creates new datasets on every call, so a refresh replaces the old tables and rebinds the
        /// grid and detail panels to the new one. The database date must be loaded before the
        /// search defaults are set, because those defaults read it.
        /// </summary>
        private void fUserInitControl()
        {
            this.dsUcms_Code = new DsUCMS();
            this.dsUcms_LocalWorship = new DsUCMS();

            this.dtCode = dsUcms_Code.Tables["CHRIST_CODE"];
            this.dtCodeDefine = dsUcms_Code.Tables["CHRIST_CODE_DEFINE"];
            this.dtLocalWorShip = dsUcms_LocalWorship.Tables["LOCALWORSHIP"];

            this.dtCode.Clear();
            this.dtCodeDefine.Clear();
            this.dtLocalWorShip.Clear();
            this.WorShipList_GridControl.ItemsSource = dtLocalWorShip.DefaultView;

            // The registration panel gets the shared table but no row. The update panel starts
            // with neither and receives a row only when the grid focus changes.
            this.ucl_Regist_Detail.m_Set_DataLink(null, this.dtLocalWorShip);
            this.ucl_Regist_Detail.m_Initialize_Class();
            this.ucl_Regist_Detail.m_Initialize_Re_Class();
            this.ucl_Regist_Detail.Visibility = System.Windows.Visibility.Hidden;

            this.ucl_Update_Detail.WorshipAction = WorshipActionMode.Update;
            this.ucl_Update_Detail.m_Set_DataLink(null, null);
            this.ucl_Update_Detail.m_Initialize_Class();
            this.ucl_Update_Detail.Visibility = System.Windows.Visibility.Hidden;

            // Today's date comes from the database rather than the local clock; both the default
            // search range and the summary week are derived from it.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            mUser_Collection_Init();
            mUser_Search_InputData_Init();
            mUser_LocalWorship_Select();
        }

        private void mUser_Collection_Init()
        {
        }

        private void mUser_Search_InputData_Init()
        {
            // Both dates start at today, then m_SearchDay_Run("ToWeek", false) replaces them with
            // the week range without running a query, because the caller queries next.
            this.dateEdit_Search_Start_LW_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
            this.dateEdit_Search_End_LW_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
            this.textEdit_Search_LW_CM_NAME.EditValue = null;
            this.radioButton_LW_STATUS_All.IsChecked = true;


            this.m_SearchDay_Run("ToWeek", false);
        }

        /// <summary>
        /// Reloads the grid for the current filters. A filter list left null means no filter on
        /// that field, so an empty name box or the All status button matches everything.
        /// </summary>
        private void mUser_LocalWorship_Select()
        {
            try
            {
                // Resets the check-all toggle so the next check-all click after a new result set
                // ticks all rows.
                bol_grid_Check_All = false;

                this.dtLocalWorShip.Clear();

                //이름 
                ArrayList alName = null;
                // The name is trimmed and single quotes are stripped before it is sent as the only
                // name filter.
                if (string.IsNullOrWhiteSpace(this.textEdit_Search_LW_CM_NAME.Text) == false)
                {
                    alName = new ArrayList();
                    alName.Add(this.textEdit_Search_LW_CM_NAME.Text.Trim().Replace("'", ""));
                }

                //상태 분류
                ArrayList alStatus = null;
                // Only the two specific status buttons add a status value; when neither is checked
                // the list stays null and no status filter applies.
                if (this.radioButton_LW_STATUS_Approch.IsChecked == true)
                {
                    alStatus = new ArrayList();
                    alStatus.Add("예약");
                }
                else if (this.radioButton_LW_STATUS_Complate.IsChecked == true)
                {
                    alStatus = new ArrayList();
                    alStatus.Add("완료");
                }

                // Dates are taken from the editors' DateTime values in yyyy-MM-dd form, so the
                // query gets the dates regardless of how the editors display them.
                App.dbCmdHelper.mLocalWorShip_Select(dsUcms_LocalWorship, false, null, null
                                    , this.dateEdit_Search_Start_LW_DATE.DateTime.ToString("yyyy-MM-dd")
                                    , this.dateEdit_Search_End_LW_DATE.DateTime.ToString("yyyy-MM-dd")
                                    , alName, null, null, alStatus );

                WorShipList_TableView.MoveFocusedRow(-1);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("심방 내역 불러오는중 에러가 발생하였습니다.\n화면을 닫으신후 다시 시도하여주세요\n\n" + ex.Message
                     , "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Stop);
            }

            // The summary refresh runs after the try/catch, so it runs even when the record query
            // fails, and its own errors are not caught here.
            this.mUser_Summary_Select();
        }

        /// <summary>
        /// Fills the summary text blocks for the current week: total member count, birthdays,
        /// attendance, offering total, and worship registration counts.
        /// </summary>
        private void mUser_Summary_Select()
        {
            //총성도수
            int intAllCount = App.dbCmdHelper.mChrist_MaxCount();
            this.textBlock_Christ_Cnt.Text = intAllCount.ToString("#,##0");

            //(집계)주간금주
            string[] strWeekArray = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            // The week range strings are expected in yyyy-MM-dd form: Substring(5, 5) gives MM-dd,
            // and removing the hyphen leaves MMdd.
            string strStartMonthDay = strWeekArray[0].Substring(5, 5).Replace("-", "");
            string strEndMonthDay = strWeekArray[1].Substring(5, 5).Replace("-", "");

            //(집계)생일
            this.textBlock_BirthdayChrist_Cnt.Text = this.m_Christ_Birthday_Count("ToWeek").ToString("#,##0");

            //(집계)출석자수
            int[] intAttend = App.dbCmdHelper.mChrist_Count_Attend_DateFrom(strWeekArray[0], strWeekArray[1]);
            // Only the first element of the returned attendance array is displayed.
            this.textBlock_ToWeek_Attended.Text = intAttend[0].ToString("#,##0");

            //(집계)헌금
            if (dsUcms == null)
            {
                dsUcms = new DsUCMS();
            }

            if (dsChartSummary == null)
            {
                dsChartSummary = new DsChartControl();
            }

            if (dtChartSummary_Incom == null)
            {
                dtChartSummary_Incom = dsChartSummary.Tables["FinanceIncome_AccountOfYear"];
            }

            decimal decWeekSum = new decimal(0.00);
            // Passing "in" makes the helper query the offering income total for the week.
            decWeekSum = this.mUser_Summary_Date_Import_Select("in", this.dtChartSummary_Incom, strWeekArray[0], strWeekArray[1]);
            this.textBlock_ToWeek_Offering.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decWeekSum);

            //(집계) 예배 출석/등록
            List<long> 출석등록 = App.dbCmdHelper.mLocalWorship_Statics_FromDate_TotalSum(strWeekArray[0], strWeekArray[1]);
            // Elements 1 and 2 of the returned list go to the R and C text blocks; element 0 is
            // not shown.
            this.textBlock_ToWeek_Worship_R.Text = 출석등록[1].ToString("#,##0");
            this.textBlock_ToWeek_Worship_C.Text = 출석등록[2].ToString("#,##0");
        }

        /// <summary>
        /// Counts members whose birthday falls in the period named by argDay, which defaults to
        /// ToWeek when blank. It checks both the solar month-day range and the lunar month-day
        /// range that CommUtility converts from the same start and end dates. It also reloads
        /// App.appDateTimeNowInit from the database. Any failure shows a message and returns 0.
        /// </summary>
        private int m_Christ_Birthday_Count(string argDay)
        {
            if (String.IsNullOrWhiteSpace(argDay))
            {
                argDay = "ToWeek";
            }

            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            //조회 기간
            string[] strWeekArray = CommUtility.fConvert_ToDayTo_XX(argDay, App.appDateTimeNowInit);
            int intBirthDay = 0;

            try
            {
                //양력계산
                string strStartMonthDay = strWeekArray[0].Substring(5, 5).Replace("-", "");
                string strEndMonthDay = strWeekArray[1].Substring(5, 5).Replace("-", "");

                //음력계산
                DateTime dtDayStart = DateTime.Parse(strWeekArray[0]);
                string strLunaDayStart = CommUtility.fConvertLunaToKorea_MonthDay(dtDayStart);
                DateTime dtDayEnd = DateTime.Parse(strWeekArray[1]);
                string strLunaDayEnd = CommUtility.fConvertLunaToKorea_MonthDay(dtDayEnd);

                intBirthDay = App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor(strStartMonthDay, strEndMonthDay, strLunaDayStart, strLunaDayEnd);
            }
            catch (Exception ex)
            {
                MessageBox.Show("생일계산에 실해하였습니다. \n\n" + ex.Message);
            }

            return intBirthDay;
        }

        /// <summary>
        /// Returns the TOT_AMOUNT_SUM value from the first row that the selected finance query
        /// writes into dt. An inout other than "in" or "out" runs no query. No rows or a blank sum
        /// also yield 0.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, System.Data.DataTable dt, string dayStart, string dayEnd)
        {
            // The table is cleared first so that a stale row from an earlier call cannot be read
            // as the result.
            dt.Clear();

            decimal decMoney = new decimal(0.00);

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, ImportType.Offering, null, dayStart, dayEnd, null);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);
                    break;
            }

            if (dt.Rows.Count > 0 && string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()) == false)
            {
                decMoney = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }

            return decMoney;
        }

        /// <summary>
        /// Drives the update panel from the grid focus. With no focused row, the delete button is
        /// disabled and the panel is unlinked and hidden. Otherwise the focused DataRow is linked,
        /// the panel is re-initialized and then shown. The sender and args are not used, so other
        /// code can call this with nulls.
        /// </summary>
        private void WorShipList_TableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            GridControl gridListSelected = this.WorShipList_GridControl;

            if (gridListSelected == null)
            { return; }

            if (gridListSelected.GetFocusedRow() == null)
            {
                this.button_Delete.IsEnabled = false;
                this.ucl_Update_Detail.m_Set_DataLink(null, null);
                this.ucl_Update_Detail.Visibility = System.Windows.Visibility.Hidden;

                return;
            }

            this.button_Delete.IsEnabled = true;

            DataRow dr = ((DataRowView)gridListSelected.GetFocusedRow()).Row;

            this.ucl_Update_Detail.m_Set_DataLink(dr, this.dtLocalWorShip);
            this.ucl_Update_Detail.m_Initialize_Re_Class();
            this.ucl_Update_Detail.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Re-runs the focus handler on a mouse-up over any column, so clicking the already-focused
        /// row shows the update panel again. Clicks outside a column do nothing.
        /// </summary>
        private void WorShipList_TableView_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            //마우스 위치에 따라 그리드 재조회
            GridControl gridListSelected = this.WorShipList_GridControl;

            if (gridListSelected == null)
            { return; }

            TableView tvw = (TableView)sender;

            tvw.GetRowHandleByMouseEventArgs(e);
            ColumnBase col = tvw.GetColumnByMouseEventArgs(e);

            if (col == null)
            { return; }

            // Clicks in the check column are ignored here, so ticking rows for deletion does not
            // reload the update panel.
            if (col.Name == this.grdColumn_Checked.Name)
            { return; }

            WorShipList_TableView_FocusedRowChanged(null, null);
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Exports the grid only when its DataView has rows, and only if the save dialog returns
        /// true. The default file name is offering_ followed by the short date, with an .xls
        /// extension.
        /// </summary>
        private void button_Default_Excel_Click(object sender, RoutedEventArgs e)
        {
            //엑셀로 작성
            if (this.WorShipList_GridControl.ItemsSource == null
                || ((System.Data.DataView)this.WorShipList_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            Microsoft.Win32.SaveFileDialog dlgSaveFile = new Microsoft.Win32.SaveFileDialog();
            dlgSaveFile.FileName = "offering_" + DateTime.Now.ToShortDateString();
            dlgSaveFile.DefaultExt = ".xls";

            Nullable<bool> result = dlgSaveFile.ShowDialog();

            string strSaveFile = "C:\\save001";

            if (result == true)
            {
                strSaveFile = dlgSaveFile.FileName;
                this.WorShipList_TableView.ExportToXls(strSaveFile, new XlsExportOptions() { TextExportMode = TextExportMode.Text });
            }
        }

        /// <summary>
        /// Deletes the ticked rows after confirmation. A first pass only checks that at least one
        /// row has LW_GRID_CHECKED set to true; null or DBNull values count as unticked. The
        /// confirmation dialog defaults to No.
        /// </summary>
        private void button_Worship_Delete_Click(object sender, RoutedEventArgs e)
        {
            bool bolDel = false;

            foreach (DataRowView drvLW in this.dtLocalWorShip.DefaultView)
            {
                if (drvLW["LW_GRID_CHECKED"] != null && drvLW["LW_GRID_CHECKED"] != System.DBNull.Value
                        && (bool)drvLW["LW_GRID_CHECKED"] == true)
                {
                    bolDel = true;
                    break;
                }
            }

            if (bolDel == false)
            {
                System.Windows.MessageBox.Show("삭대할 항목이 선택되지 않았습니다."
                         , "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            MessageBoxResult dlgResult = System.Windows.MessageBox.Show("삭제 처리한 자료는 복구할수 없습니다.\n또한 이전 입력하신 데이터에 영향을 미칠수 있습니다.\n\n정말 삭제하시겠습니까?"
                                    , "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);

            if (dlgResult != MessageBoxResult.Yes)
            {
                return;
            }

            int intUpdate;
            try
            {
                foreach (DataRowView drvLW in this.dtLocalWorShip.DefaultView)
                {
                    if (drvLW["LW_GRID_CHECKED"] != null && drvLW["LW_GRID_CHECKED"] != System.DBNull.Value
                        && (bool)drvLW["LW_GRID_CHECKED"] == true)
                    {
                        // Each ticked row is deleted in the database by LW_NO. A result below 1
                        // throws, which stops the loop at that row. Rows deleted before that point
                        // stay deleted and are already removed from the table.
                        intUpdate = -1;
                        intUpdate = App.dbCmdHelper.mLocalWorShip_Delete(drvLW["LW_NO"].ToString(), true);

                        if (intUpdate < 1)
                        {
                            throw new Exception(string.Format("심방번호 {0} 데이터를 삭제하지 못하였습니다.", drvLW["LW_NO"].ToString()));
                        }

                        // The row is removed locally only after a successful database delete, so
                        // the grid matches the database without a re-query.
                        this.dtLocalWorShip.Rows.Remove(drvLW.Row);
                    }
                }

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("심방 삭제에 실패하였습니다. 화면을 종료후 다시 시도하여 주세요\n\n" + ex.Message
                        , "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Resets the search inputs to their defaults and re-queries with them.
        /// </summary>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            mUser_Search_InputData_Init();
            mUser_LocalWorship_Select();
        }

        private void button_Search_LW_Click(object sender, RoutedEventArgs e)
        {
            // Both dates are required. The first empty editor receives focus, so the start date is
            // focused when both are blank.
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_LW_DATE.Text) || string.IsNullOrWhiteSpace(this.dateEdit_Search_End_LW_DATE.Text))
            {
                System.Windows.MessageBox.Show("조회 일자를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_LW_DATE.Text))
                {
                    this.dateEdit_Search_Start_LW_DATE.Focus();
                    return;
                }
                this.dateEdit_Search_End_LW_DATE.Focus();

                return;
            }

            mUser_LocalWorship_Select();
        }

        private void radioButton_Search_All_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Enter runs the search and returns focus to the name box. Escape only clears the text and
        /// does not search.
        /// </summary>
        private void textEdit_Search_LW_CM_NAME_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.mUser_LocalWorship_Select();
                this.textEdit_Search_LW_CM_NAME.Focus();

            }
            else if (e.Key == Key.Escape)
            {
                this.textEdit_Search_LW_CM_NAME.Text = "";
            }

        }

        /// <summary>
        /// Pressing Enter in the start date editor runs the search.
        /// </summary>
        private void dateEdit_Search_Start_LW_DATE_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.mUser_LocalWorship_Select();
            }
        }

        /// <summary>
        /// Toggles ticks on all rows in the view. Right after a select the flag is false, so the
        /// first click sets every row to true and the next click clears them. When the table is
        /// empty, the flag is forced to true, so it ends as false.
        /// </summary>
        private void button_grid_Check_Click(object sender, RoutedEventArgs e)
        {
            if (this.bol_grid_Check_All == null)
            {
                this.bol_grid_Check_All = true;
            }

            if (sender == null) { return; }

            if (this.dtLocalWorShip.Rows.Count < 1)
            {
                this.bol_grid_Check_All = true;
            }

            this.bol_grid_Check_All = !this.bol_grid_Check_All;

            if (this.bol_grid_Check_All == true)
            {
                foreach (DataRowView drv in this.dtLocalWorShip.DefaultView)
                {
                    drv.Row["LW_GRID_CHECKED"] = true;
                }
            }
            else
            {
                foreach (DataRowView drv in this.dtLocalWorShip.DefaultView)
                {
                    drv.Row["LW_GRID_CHECKED"] = false;
                }
            }
        }

        private void button_Insert_Worship_Click(object sender, RoutedEventArgs e)
        {

        }

        private void button_InputClear_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The button's CommandParameter holds the period keyword passed to m_SearchDay_Run; a
        /// blank keyword does nothing.
        /// </summary>
        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            string arg_Command = (sender as Button).CommandParameter.ToString();

            if (string.IsNullOrWhiteSpace(arg_Command)) { return; }

            m_SearchDay_Run(arg_Command, true);
        }

        /// <summary>
        /// Sets the search range for a period keyword. If the start date is empty, both editors are
        /// first filled with the database date. The range is then computed by CommUtility from the
        /// end editor's date, not from today, and written into both editors as strings. A query
        /// runs only when arg_is_Search is true.
        /// </summary>
        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_LW_DATE.Text))
            {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
                this.dateEdit_Search_Start_LW_DATE.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_End_LW_DATE.EditValue = App.appDateTimeNowInit;
            }

            DateTime dtSelection = this.dateEdit_Search_End_LW_DATE.DateTime;

            string[] strArrDay = CommUtility.fConvert_ToDayTo_XX(arg_Command, dtSelection);
            this.dateEdit_Search_Start_LW_DATE.EditValue = strArrDay[0];
            this.dateEdit_Search_End_LW_DATE.EditValue = strArrDay[1];
            
            if (arg_is_Search)
            {
                this.mUser_LocalWorship_Select();
            }
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is disabled while everything is rebuilt, and the finally block
                // re-enables it even if the rebuild throws.
                this.IsEnabled = false;

                this.Dispatcher.BeginInvoke(new ThreadStart(() => { }), DispatcherPriority.ApplicationIdle);

                this.fUserInitControl();
            }
            catch (Exception err)
            {
                throw err;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        private void button_Insert_Click(object sender, RoutedEventArgs e)
        {
            // The registration panel is re-initialized only when it is not already visible, so a
            // repeat click keeps what the user has entered.
            if (this.ucl_Regist_Detail.Visibility != System.Windows.Visibility.Visible)
            {
                this.ucl_Regist_Detail.m_Initialize_Re_Class();

                this.ucl_Regist_Detail.Visibility = System.Windows.Visibility.Visible;
            }

            // The update panel is hidden, unless collapsed, so only the registration panel is
            // shown.
            if (this.ucl_Update_Detail.Visibility != System.Windows.Visibility.Collapsed)
            {
                this.ucl_Update_Detail.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        //입력/수정 캔슬시
        internal void button_Close_InsertModyPanel()
        {
            // Each panel is hidden only when it is not collapsed. A collapsed panel stays
            // collapsed, and a visible one becomes Hidden, which keeps its layout space.
            if (this.ucl_Regist_Detail.Visibility != System.Windows.Visibility.Collapsed)
            {
                this.ucl_Regist_Detail.Visibility = System.Windows.Visibility.Hidden;
            }

            if (this.ucl_Update_Detail.Visibility != System.Windows.Visibility.Collapsed)
            {
                this.ucl_Update_Detail.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
