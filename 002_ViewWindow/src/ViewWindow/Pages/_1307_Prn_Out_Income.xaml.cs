/*
 * Builds a yearly statistics page: a month-by-month table in a grid, half-year, quarter and month
 * totals in text blocks, and a budget comparison against a total for the search date range.
 * Construction, refresh and the search buttons all run the same two queries in a fixed order:
 * mUser_Statics_Select stores the date-range totals in summaryData, then mUser_Summary_Select
 * fills the grid and labels and reads summaryData[0] as the actual amount. The grid table and both
 * hashtables stay in fields so the print button can hand them to a report window. The grid can
 * also be exported to an .xls file.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using ChurchManager.Library;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using ChurchManager.ViewWindow;
using ChurchManager.ViewWindow.PrintTemplate;
using System.Windows.Threading;

using DevExpress.XtraPrinting;


namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1307_Prn_Out_Income.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1307_Prn_Out_Income : UserControl
    {
        /// <summary>
        /// Its schema comes from mFinance_Statics_MonthIn_DataSet, and later queries refill this
        /// same instance. The grid is bound to its DefaultView, so refilling the table updates the
        /// grid without rebinding.
        /// </summary>
        System.Data.DataTable dt_List = null;

        // Start -- U-CMS 2013-05-17 select 통계
        decimal[] summaryData = null; // 합계데이터 set
        /// <summary>
        /// Created on the first summary and then reused; its BUDGET_MASTER table is cleared and
        /// refilled on every summary.
        /// </summary>
        ChurchManager.Library.DsUCMS dsUcms;
        /// <summary>
        /// Created once, from App.dbConnectDataHelper, on the first summary and reused after that.
        /// </summary>
        DbCmdHelper_Budget dbCmdBudget = null;
        /// <summary>
        /// Read with the keys h1, h2, q1 to q4 and m1 to m12, each unboxed to decimal. A missing
        /// key yields null, and that cast throws.
        /// </summary>
        System.Collections.Hashtable getData = null;
        /// <summary>
        /// Rebuilt on every summary with the keys budget, left and rate, and passed to the report
        /// window.
        /// </summary>
        System.Collections.Hashtable getBudgetData = null;


        #region 컨트롤 초기화

        public _1307_Prn_Out_Income()
        {
            InitializeComponent();

            // Masks are set first. Then the table is loaded, the dates are initialised and both
            // queries run, because the queries read the date editors.
            this.fUserInitControl();
        }

        void fUserInitControl()
        {
            textEditSettings_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            textEditSettings_budget_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            this.textEditSettings_m1.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m2.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m3.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m4.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m5.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m6.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m7.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m8.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m9.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m10.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m11.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_m12.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            // Clearing right after the load leaves the grid empty until mUser_Summary_Select
            // refills the table.
            dt_List = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            dt_List.Clear();
            this.finance_Report_GridControl.ItemsSource = this.dt_List.DefaultView;

            this.mUser_SearchField_Init();

            // Must run before mUser_Summary_Select, which uses summaryData[0] to compute the
            // balance and rate.
            mUser_Statics_Select();
            mUser_Summary_Select();
        }





        #endregion

        #region 검색일 초기화

        private void mUser_SearchField_Init() // 검색일 초기화
        {
            // Refreshes the shared "today" value from the database before the range is derived.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            // The "ToYear" command turns the year editor's date into a start and end string;
            // dayList[0] is the start and dayList[1] is the end.
            string[] dayList = CommUtility.fConvert_ToDayTo_XX("ToYear", this.dateEdit_Search_Year.DateTime);

            this.dateEdit_Search_Start_IN_DATE.EditValue = dayList[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = dayList[1];
            // Keeps the year editor in step with the start of the range that was just set.
            this.dateEdit_Search_Year.DateTime = this.dateEdit_Search_Start_IN_DATE.DateTime;

            // Clears the under/over label until the next summary fills it.
            this.textBlock_Search_Budget_Balance_Out.Text = "";
        }

        #endregion

        #region 재정 통합 현황 - 합계

        /// <summary>
        /// 재정 통합 현황 - 합계
        /// </summary>
        void mUser_Statics_Select()
        {
            // Both ends are sent as yyyy-MM-dd strings taken from the two date editors.
            string str_dayStart = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            string str_dayEnd = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");

            decimal[] dt = null;
            dt = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(str_dayStart, str_dayEnd);

            // Only element [0] of this array is read later, as the actual amount in the budget
            // comparison.
            this.summaryData = dt;

        }

        #endregion

        #region 재정 지점별 년/월, 분기, 반기, 예산 현황 가져오기

        // 보통사간앱 년/월 지출 현황
        void mUser_Summary_Select()
        {
            // The year goes to the statistics queries as a string and to the budget query as an
            // int.
            string str_Year = this.dateEdit_Search_Year.DateTime.Year.ToString();
            int str_Year_int = this.dateEdit_Search_Year.DateTime.Year;

            // Refills dt_List in place, which updates the grid through its bound DefaultView.
            App.dbCmdHelper.mFinance_Statics_MonthIn(this.dt_List, false,
                str_Year,
                null,
                null);

            // Start -- U-CMS 2013-05-17 select 통계
            if (getData != null)
            {
                // The previous hashtable is emptied and dropped before the new one is fetched.
                getData.Clear();
                getData = null;
            }

            getData = App.dbCmdHelper.mFinance_Statics_MonthIn_Summary(false,
                str_Year,
                null,
                null);

            // 상,하반기
            this.textBlock_h01.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["h1"]);
            this.textBlock_h02.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["h2"]);
            // 분기별
            this.textBlock_q01.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString( (decimal)getData["q1"]);
            this.textBlock_q02.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q2"]);
            this.textBlock_q03.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q3"]);
            this.textBlock_q04.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q4"]);

            // 월별
            this.textBlock_m01.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m1"]);
            this.textBlock_m02.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m2"]);
            this.textBlock_m03.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m3"]);
            this.textBlock_m04.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m4"]);
            this.textBlock_m05.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m5"]);
            this.textBlock_m06.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m6"]);
            this.textBlock_m07.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m7"]);
            this.textBlock_m08.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m8"]);
            this.textBlock_m09.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m9"]);
            this.textBlock_m10.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m10"]);
            this.textBlock_m11.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m11"]);
            this.textBlock_m12.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["m12"]);

            // 예산 진행률
            if (this.dbCmdBudget == null)
            {
                this.dbCmdBudget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            }

            if (this.dsUcms == null)
            {
                this.dsUcms = new ChurchManager.Library.DsUCMS();
            }

            // These locals start at 0.00, zero with scale 2. Decimal equality ignores scale, so
            // they still compare equal to new decimal(0).
            decimal dtLeftMoney = new decimal(0, 0, 0, false, 2);
            decimal dtBudget = new decimal(0, 0, 0, false, 2);
            decimal dtRate = new decimal(0, 0, 0, false, 2);

            // The budget select receives the same year twice as its parameter list.
            ArrayList list = new ArrayList();
            list.Add(str_Year_int);
            list.Add(str_Year_int);

            DataTable dt = this.dsUcms.Tables["BUDGET_MASTER"];
            // Clearing first means a year with no budget row leaves dtBudget at zero instead of
            // reusing the previous year's row.
            dt.Clear();

            this.dbCmdBudget.mBudget_Select(this.dsUcms, false, list);

            if (dt.Rows.Count > 0)
            {
                // A blank or non-numeric value makes TryParse fail, and dtBudget becomes 0.
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET_IN"].ToString(), out dtBudget);
            }

            decimal sum_amount = new decimal(0, 0, 0, false, 2);

            if (this.summaryData != null)
            {
                // With no summary data the actual amount stays 0.
                sum_amount = this.summaryData[0];
            }

            // Example: a budget of 1,000,000 and an amount of 1,200,000 give a balance of
            // -200,000.
            dtLeftMoney = dtBudget - sum_amount; // 예산잔액

            // The zero check avoids dividing by zero; with no budget the rate shows as 0%.
            if (dtBudget == new decimal(0))
            {
                dtRate = new decimal(0);
            }
            else
            {
                // Example: 250,000 against a budget of 1,000,000 gives 25; 1,200,000 gives 120.
                dtRate = (sum_amount / dtBudget) * 100; // 진행률
            }

            if (this.getBudgetData != null)
            {
                this.getBudgetData.Clear();
                this.getBudgetData = null;
            }

            this.getBudgetData = new Hashtable();
            this.getBudgetData.Add("budget", dtBudget);
            this.getBudgetData.Add("left", dtLeftMoney);
            this.getBudgetData.Add("rate", dtRate);


            this.textBlock_Search_Budget.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dtBudget);

            // With no budget no label is shown, and the balance is 0 minus the amount. For
            // example, an amount of 300 displays as -300.
            if (dtBudget == new decimal(0, 0, 0, false, 2))
            {
                this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dtLeftMoney);
                this.textBlock_Search_Budget_Balance_Out.Text = "";
            }
            else
                if (dtBudget >= sum_amount)
                {
                    this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dtLeftMoney);
                    this.textBlock_Search_Budget_Balance_Out.Text = "미만";
                }
                else
                {
                    // Over budget the sign is flipped to show the overrun as a positive figure.
                    // For example, -200,000 is shown as 200,000 with "초과".
                    this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString( -dtLeftMoney);
                    this.textBlock_Search_Budget_Balance_Out.Text = "초과";
                }
            
            // The "#,##0" format rounds to a whole percent, so 33.33 is shown as "33%".
            this.textBlock_Search_Budget_Rate.Text = dtRate.ToString("#,##0") + "%";
            this.textBlock_Search_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(sum_amount);

        }

        // 보통사간앱 날짜별 상세 리스트
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd) // 보통사간앱 날짜별 상세 리스트
        {
            // The caller's table is cleared and refilled by the query that inout selects. Any
            // value other than "in" or "out" leaves it empty, and 0 is returned.
            dt.Clear();
            
            decimal total = new decimal(0, 0, 0, false, 2);

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, null, null, dayStart, dayEnd, null);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);
                    break;
            }

            if (dt.Rows.Count > 0 &&
                !string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
            {
                // Only the first row's TOT_AMOUNT_SUM is used. A blank value keeps 0.00, while
                // non-numeric text makes decimal.Parse throw.
                total = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }

            return total;
        }
        // End

        #endregion


        // Excel 파일 저장
        private void button_Default_ExcelOut_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "NewReport_In_" + DateTime.Now.ToShortDateString();
            sfd.DefaultExt = ".xls";
            bool? result = sfd.ShowDialog();
            // Cancelling the dialog ends the export before anything is written.
            if (result != true)
                return;
            string Path = "C:\\report00";
            if (result == true)
            {
                Path = sfd.FileName;
            }

            // TextExportMode.Text writes cell values as their displayed text rather than as raw
            // values.
            this.finance_Report_TableView.ExportToXls(Path, new XlsExportOptions { TextExportMode = TextExportMode.Text });
        }

        #region 조회버튼

        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            // The command comes from the button's CommandParameter, and a blank one is ignored.
            string command = (sender as System.Windows.Controls.Button).CommandParameter.ToString();

            if (string.IsNullOrWhiteSpace(command))
                return;

            m_SearchDay_Run(command, true);
        }

        /// <summary>
        /// 컨트롤에 날짜 초기화
        /// </summary>
        /// <param name="arg_Command"></param>
        /// <param name="arg_is_Search">조회할 떄만 초기화 액션을 진행</param>
        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            // If the start editor is empty, all three editors are set to today so that a reference
            // date exists.
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_IN_DATE.Text))
            {
                this.dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit;
            }

            // The end date is the reference date for every command except SearchYear.
            DateTime dt = (DateTime)this.dateEdit_Search_END_IN_DATE.DateTime;

            string[] dayList = CommUtility.fConvert_ToDayTo_XX(arg_Command, dt);
            // For SearchYear the result of fConvert_ToDayTo_XX is replaced by a range built from
            // the year editor's year.
            if (arg_Command == "SearchYear")     // 조회 : 고른 해의 1월 1일 ~ 12월 31일
            {
                YearOfMoveYearInfo pickedYear = new YearOfMoveYearInfo(this.dateEdit_Search_Year.DateTime.Year, 0);
                dayList = new string[] { pickedYear.getYearStartDate("-"), pickedYear.getYearEndDate("-") };
            }

            this.dateEdit_Search_Start_IN_DATE.EditValue = dayList[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = dayList[1];
            this.dateEdit_Search_Year.DateTime = this.dateEdit_Search_Start_IN_DATE.DateTime;

            // When arg_is_Search is false only the editors change and no query runs.
            if (arg_is_Search)
            {
                mUser_Statics_Select();
                mUser_Summary_Select();
            }
        }

        #endregion

        #region Control Method

        /// <summary>
        /// Refresh버튼 액션
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            // Reruns the full initialisation. It loads a fresh table into dt_List, rebinds the
            // grid, resets the dates and requeries.
            fUserInitControl();
        }


        #endregion

        #region 상세보기

        private void button_Prn_b_Click(object sender, RoutedEventArgs e)
        {
            // The free edition is stopped here with a message, and no report window opens.
            if (App.ThisVersion == SystemVersion.CMS2FREE)
            {
                MessageBox.Show("무료버전은 이용하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }

            string command = (sender as Button).CommandParameter.ToString();
            // The title joins the selected year and the button's command, in the form "<year>년
            // <command>분기".
            string optional_title = dateEdit_Search_Year.DateTime.Year.ToString() + "년 " + command.ToString() + "분기";
            

            f20_1308_ExpensesReport window = new f20_1308_ExpensesReport();
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The report receives the current grid table and both hashtables, so it reflects the
            // most recent search; the data is set before the window's init call.
            window.fUser_SetData(optional_title, this.dt_List, this.getData, this.getBudgetData, command, false);
            window.fUserInitControl();
            // Opened modally, so the page waits until the report window closes.
            window.ShowDialog();
        }

        #endregion
    }
}
