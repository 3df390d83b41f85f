/*
 * Shows an income and expense report for a chosen date range, plus a summary panel that compares
 * this year's, month's and week's totals against the current year's budget. fUserInitControl runs
 * at construction and on refresh. It sets the amount masks, creates a fresh report dataset bound
 * to the grid, resets the search range with mUser_SearchField_Init, and then calls
 * mUser_Statics_Select and mUser_Summary_Select. The date navigation buttons rewrite the two date
 * editors and then reload data, so every range query reads whatever those editors hold at that
 * moment. The budget helper, the budget dataset and the two chart summary tables are created
 * lazily once and reused across reloads, whereas dsReport is replaced on every full
 * initialization.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Threading;
using System.Data.OleDb;

using System.Data;
using System.Collections;
using DevExpress.Xpf;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;

using System.Runtime.ExceptionServices;


namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1302_Report_IncomExpense.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1302_Report_IncomExpense : UserControl
    {

        //##############################################
        // Declare
        //##############################################

        ChurchManager.Library.DsDataReport dsReport;
        /// <summary>
        /// Alias for dsReport.Finance_InOut_Static, reassigned each time fUserInitControl creates a
        /// new dsReport.
        /// </summary>
        System.Data.DataTable dsInOutReport;

        /// <summary>
        /// Holds the BUDGET_MASTER table that dbCmdBudget fills; created on the first summary load
        /// and kept afterwards.
        /// </summary>
        ChurchManager.Library.DsUCMS dsUcms;
        /// <summary>
        /// Budget query helper built on App.dbConnectDataHelper, created lazily in
        /// mUser_Summary_Select.
        /// </summary>
        DbCmdHelper_Budget dbCmdBudget;

        /// <summary>
        /// Source of the two scratch tables that receive the year, month and week totals.
        /// </summary>
        ChurchManager.Library.DsChartControl dsChartSummary;
        /// <summary>
        /// Expense total table; it is cleared and refilled for the year, month and week queries in
        /// turn, so after a summary load it holds only the week result.
        /// </summary>
        System.Data.DataTable dtChartSummary_Expose;
        /// <summary>
        /// Income total table, reused for the three period queries in the same way as the expense
        /// table.
        /// </summary>
        System.Data.DataTable dtChartSummary_Incom;

        //##############################################
        // Initialize Method
        //##############################################
        #region < Initialize Method > 

        //------------- 생성자---------------
        public _1302_Report_IncomExpense()
        {
            // Must run before fUserInitControl, because that method writes to the named XAML
            // controls and the grid.
            InitializeComponent();

            ///전체 사용자 컨트롤 초기화 펑션
            fUserInitControl();
        }

        // ----------- 폼 전체 ---------------
        // 사용자 컨트롤 공통 함수
        private void fUserInitControl()
        {

            // Both amount columns take the same currency mask, which CommUtility supplies.
            textEditSettings_IN_AMOUNT.Mask = (string)CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            textEditSettings_OUT_AMOUNT.Mask = (string)CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            // A new dataset on every call discards the previous rows; because the grid is rebound
            // to this new table below, rebinding before this line would leave the grid showing the
            // old dataset.
            dsReport = new ChurchManager.Library.DsDataReport();
            dsInOutReport = dsReport.Finance_InOut_Static;


            ///검색용 데이트 폼등 초기화
            mUser_SearchField_Init();

            // Binding to DefaultView lets the grid follow the Clear and refill done in
            // mUser_Statics_Select without rebinding.
            finance_Report_GridControl.ItemsSource = dsReport.Finance_InOut_Static.DefaultView;

            // The over/under labels start blank; mUser_Summary_Select sets them again only when a
            // budget exists.
            textBlock_a021_over.Text = "";
            textBlock_b021_over.Text = "";


            ////Staitc 데이터 가져오기
            mUser_Statics_Select();

            // Runs even when mUser_Statics_Select returned false, since that return value is
            // ignored here; it takes its periods from the database date, not from the date
            // editors.
            mUser_Summary_Select();
                        

        }




        #endregion

        //##############################################
        // User Method
        //##############################################
        #region < User Method >     


        private void mUser_SearchField_Init()
        {

            // Overwrites the app-wide date with the local clock, whereas mUser_Summary_Select and
            // m_SearchDay_Run replace it with the database date.
            App.appDateTimeNowInit = System.DateTime.Now;

            // The first two elements of the returned array are used as the start and end of the
            // "ToMonth" range for this date.
            string[] arrDate = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);

            dateEdit_Search_Start_IN_DATE.EditValue = arrDate[0];
            dateEdit_Search_END_IN_DATE.EditValue = arrDate[1];



        }



        //재정 정보 
        private bool mUser_Statics_Select()
        {
            // Validation works on the editors' text; on a blank date the method returns before
            // clearing anything, so the grid keeps its previous rows.
            if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text) || string.IsNullOrWhiteSpace(dateEdit_Search_END_IN_DATE.Text))
            {
                System.Windows.MessageBox.Show("검색일자를 입력하여 주세요.","", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Any exception from the query or from decimal.Parse below is reported in a message
            // box and turned into a false return.
            try
            {
                // All three report tables are emptied first, so repeated searches do not stack
                // rows from earlier ranges.
                dsReport.Finance_In_Static.Clear();
                dsReport.Finance_Out_Static.Clear();
                dsReport.Finance_InOut_Static.Clear();

                // The totals are reset to App._CurrencyPoint so that a failed query or a missing
                // SUM row does not leave the previous range's figures on screen.
                textBlock_Summary_Total_IN.Text = App._CurrencyPoint.ToString();
                textBlock_Summary_Total_Out.Text = App._CurrencyPoint.ToString();
                textBlock_Summary_Total_Sum.Text = App._CurrencyPoint.ToString();

                textBlock_Total_Offering_IN.Text = App._CurrencyPoint.ToString();
                textBlock_Total_Income_IN.Text = App._CurrencyPoint.ToString();

                // The dates are taken from the editors' DateTime values and formatted as
                // yyyy-MM-dd, independent of how the editors display them.
                App.dbCmdHelper.mFinance_Statics_InOut(
                                             dsReport,
                                             dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd"),
                                             dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd")
                                            );


                // 합계
                System.Data.DataView dv_OfferingSum = new System.Data.DataView(dsReport.Finance_InOut_Static, " in_ex_type='733'", "", System.Data.DataViewRowState.CurrentRows);
                // Sums the in_ex_Amount of the rows whose in_ex_type is '733', read through a
                // filtered DataView of the current rows.
                decimal dOfferingSum = 0.00M;
                decimal dOfferingSum_temp = 0.00M;

                foreach (System.Data.DataRowView drv in dv_OfferingSum)
                {
                    // TryParse sets the temporary value to 0 on failure, so blank or non-numeric
                    // amounts add nothing; for example, "1000", "" and "250.5" sum to 1250.5.
                    decimal.TryParse(drv["in_ex_Amount"].ToString(), out dOfferingSum_temp);
                    dOfferingSum += dOfferingSum_temp;
                }
                textBlock_Total_Offering_IN.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dOfferingSum);


                // Same summation for the rows whose in_ex_type is '734'.
                System.Data.DataView dv_IncomSum = new System.Data.DataView(dsReport.Finance_InOut_Static, " in_ex_type='734'", "", System.Data.DataViewRowState.CurrentRows);
                decimal dIncomSum = 0.00M;
                decimal dIncomSum_temp = 0.00M;

                foreach (System.Data.DataRowView drv in dv_IncomSum)
                {
                    decimal.TryParse(drv["in_ex_Amount"].ToString(), out dIncomSum_temp);
                    dIncomSum += dIncomSum_temp;
                }
                textBlock_Total_Income_IN.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dIncomSum);


                // 전체 입력된 컬럼 합계    
                System.Data.DataView dv_SumOf = new System.Data.DataView(dsReport.Finance_InOut_Static, " column_type='SUM'", "", System.Data.DataViewRowState.CurrentRows);

                // Only the first row with column_type 'SUM' is read; if there is none, the three
                // summary totals keep the reset values set above.
                if (dv_SumOf.Count > 0)
                {
                    decimal dSumOfIN = 0.00M;
                    decimal dSumOfOUT = 0.00M;
                    decimal dSumOf = 0.00M;

                    // The null, DBNull and blank checks avoid decimal.Parse on empty text;
                    // non-blank text that does not parse still throws and ends in the catch.
                    if (dv_SumOf[0]["in_ex_Amount"] != null && dv_SumOf[0]["in_ex_Amount"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv_SumOf[0]["in_ex_Amount"].ToString()))
                    {
                        dSumOfIN = decimal.Parse(dv_SumOf[0]["in_ex_Amount"].ToString());
                    }
                    if (dv_SumOf[0]["out_ex_Amount"] != null && dv_SumOf[0]["out_ex_Amount"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv_SumOf[0]["out_ex_Amount"].ToString()))
                    {
                        dSumOfOUT = decimal.Parse(dv_SumOf[0]["out_ex_Amount"].ToString());
                    }

                    // Net figure is income minus expense; for example, 5,000 in and 7,000 out
                    // shows -2,000.
                    dSumOf = dSumOfIN - dSumOfOUT;


                    textBlock_Summary_Total_IN.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dSumOfIN);
                    textBlock_Summary_Total_Out.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dSumOfOUT);
                    textBlock_Summary_Total_Sum.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dSumOf);
                } 
                
          
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show("데이터 조회에 실패하였습니다.\n\n" + Ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

           



            return true;
        }

        /// <summary>
        /// Clears dt, fills it with the income ("in") or expense ("out") summary for the range, and
        /// returns TOT_AMOUNT_SUM from the first row, or 0 when there are no rows or the value is
        /// blank. Any other inout value runs no query and returns 0. Parse errors are not caught
        /// here and reach the caller.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, System.Data.DataTable dt, string dayStart, string dayEnd)
        { 
            // The same table is reused for the year, month and week periods, so clearing it makes
            // Rows[0] belong to this query and not to a previous period.
            dt.Clear();
            decimal getSum = 0.00M;

            switch (inout)
            {
                case "in":
                    //전체 수입    
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt,
                                                  null,
                                                  null,
                                                  dayStart,
                                                  dayEnd, null);

                    break;
                case "out":
                    //전체 지출    
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt,
                                                  null,
                                                   dayStart,
                                                  dayEnd, null);

                    break;
            }

            // An empty result leaves the sum at 0.
            if (dt.Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
                {
                    getSum = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
                }
            }

            return getSum;
        }

        /// <summary>
        /// Fills the summary panel. It gets income and expense totals for the year, month and week
        /// around the database date, reads the current year's budget, and then shows the remaining
        /// amount, the percentage used and an under/over label for both income and expense.
        /// </summary>
        private void mUser_Summary_Select()
        {
            // These objects are created only on the first call and then reused by every later
            // refresh.
            if (dbCmdBudget == null)
            {
                dbCmdBudget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            }

            if (dsUcms == null)
            {
                dsUcms = new ChurchManager.Library.DsUCMS();
            }

            if (dsChartSummary == null)
            {
                dsChartSummary = new ChurchManager.Library.DsChartControl();
            }

            if (dtChartSummary_Incom == null)
            {
                dtChartSummary_Incom = dsChartSummary.Tables["FinanceIncome_AccountOfYear"];
            }

            if (dtChartSummary_Expose == null)
            {
                dtChartSummary_Expose = dsChartSummary.Tables["FinanceExpose_AccountOfYear"];
            }

            // Periods are based on the database's current date, so they follow the server clock
            // rather than the local one.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            decimal dOutSum_Year = 0.00M;
            decimal dOutSum_Month = 0.00M;
            decimal dOutSum_Week = 0.00M;

            decimal dInSum_Year = 0.00M;
            decimal dInSum_Month = 0.00M;
            decimal dInSum_Week = 0.00M;

            string[] arrDate ;
            // Three ranges are built from the same date: "ToYear", "ToMonth" and "ToWeek", each
            // giving its start and end as the first two array elements.
            arrDate = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
            
            string[] arrDatebbb = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
            string[] arrDateaaa = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);

            // Each call clears and refills the shared table, so the calls must stay sequential;
            // the results survive only in the returned decimals.
            dInSum_Year = mUser_Summary_Date_Import_Select("in",dtChartSummary_Incom,arrDate[0], arrDate[1]);  
            dInSum_Month = mUser_Summary_Date_Import_Select("in",dtChartSummary_Incom, arrDatebbb[0], arrDatebbb[1]);
            dInSum_Week = mUser_Summary_Date_Import_Select("in",dtChartSummary_Incom, arrDateaaa[0], arrDateaaa[1]);

            dOutSum_Year = mUser_Summary_Date_Import_Select("out",dtChartSummary_Expose, arrDate[0], arrDate[1]);
            dOutSum_Month = mUser_Summary_Date_Import_Select("out",dtChartSummary_Expose, arrDatebbb[0], arrDatebbb[1]);
            dOutSum_Week = mUser_Summary_Date_Import_Select("out",dtChartSummary_Expose, arrDateaaa[0], arrDateaaa[1]);

            textBlock_a010.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dInSum_Year);
            textBlock_a020.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dInSum_Month);
            textBlock_a030.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dInSum_Week);

            textBlock_b010.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dOutSum_Year);
            textBlock_b020.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dOutSum_Month);
            textBlock_b030.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dOutSum_Week);


            // dBudget receives BM_TOTAL_BUDGET_IN and is compared with income, while dExpenses
            // receives BM_TOTAL_BUDGET and is compared with expense.
            decimal dBudget = 0.00M;
            decimal dExpenses = 0.00M;

            decimal difBudgetMoney = 0.00M;
            decimal difExpensesMoney = 0.00M;
            decimal getPer_Budget = 0.00M;
            decimal getPer_Expenses = 0.00M;

            // Both parameters are the current year from the database date; mBudget_Select decides
            // how they are used.
            System.Collections.ArrayList parms = new System.Collections.ArrayList();
            parms.Add(App.appDateTimeNowInit.Year);
            parms.Add(App.appDateTimeNowInit.Year);

            // Clearing first means that a year with no budget row leaves both budgets at 0.
            System.Data.DataTable dt = dsUcms.Tables["BUDGET_MASTER"];
            dt.Clear();

            dbCmdBudget.mBudget_Select(dsUcms, false, parms);

            if (dt.Rows.Count > 0)
            {
                // TryParse leaves 0 when the column is blank or not numeric.
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET"].ToString(), out dExpenses);
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET_IN"].ToString(), out dBudget);
            }

            // Remaining amount is budget minus actual; for example, a budget of 10,000 with income
            // of 12,000 gives -2,000.
            difBudgetMoney = (dBudget - dInSum_Year);
            difExpensesMoney = (dExpenses - dOutSum_Year);

            // A zero budget would cause a DivideByZeroException in the decimal division, so the
            // percentage is shown as 0 instead.
            if (dBudget == 0.00M)
            {
                getPer_Budget = 0.00M;
            }
            else
            {
                // For example, 2,500 of 10,000 gives 25; the "#,##0" format below rounds, so 33.33
                // is shown as "33%".
                getPer_Budget = (dInSum_Year / dBudget) * 100;
            }

            if (dExpenses == 0.00M)
            {
                getPer_Expenses = 0.00M;
            }
            else
            { 
                getPer_Expenses = (dOutSum_Year / dExpenses) * 100;
            }

            textBlock_a011.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dBudget);
            textBlock_a031.Text = getPer_Budget.ToString("#,##0") + "%";

            // With no budget, the signed difference is shown without a label. Otherwise the amount
            // is shown as a positive number, labelled 미만 (under) when the budget covers the actual
            // and 초과 (over) when it does not; for example, -2,000 is shown as 2,000 with 초과.
            if (dBudget == 0.00M)
            {
                textBlock_a021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difBudgetMoney);
                textBlock_a021_over.Text = "";
            }
            else
            {
                if (dBudget >= dInSum_Year)
                {
                    textBlock_a021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difBudgetMoney);
                    textBlock_a021_over.Text = "미만";
                }
                else
                {
                    textBlock_a021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difBudgetMoney * -1.0M);
                    textBlock_a021_over.Text = "초과";
                }
            }


            // Expense budget display follows the same rules as income: positive amount, percentage
            // of budget used, and an under/over label only when a budget exists.
            textBlock_b011.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dExpenses);
            textBlock_b031.Text = getPer_Expenses.ToString("#,##0") + "%";

            // A zero expense budget shows the signed difference unlabelled; otherwise the negative
            // difference is flipped to positive for the over case.
            if (dExpenses == 0.00M)
            {
                textBlock_b021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difExpensesMoney);
                textBlock_b021_over.Text = "";
            }
            else
            {
                if (dExpenses >= dOutSum_Year)
                {
                    textBlock_b021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difExpensesMoney);
                    textBlock_b021_over.Text = "미만";
                }
                else
                {
                    textBlock_b021.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(difExpensesMoney * -1.0M);
                    textBlock_b021_over.Text = "초과";
                }
            }
           
           

        }


        // 검색용 날짜폼에서 주 이동, 월이동, 연 이동 시 사용됩니다.
        private void button_Search_MoveWeek_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the local clock for the Today and Now buttons. The sender is cast to Image, so
            // this handler expects to be wired to Image elements whose names select the action.
            App.appDateTimeNowInit = System.DateTime.Now;

            //이동형 날짜버튼 펑션
            string search_movebutton_name = "";
            search_movebutton_name = ((Image)sender).Name.ToString();


            //1.오늘
            if (search_movebutton_name.Equals("button_Search_MoveWeek_ToDay"))
            {
                // Today sets a single-day range and skips the week calculation below.
                dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
            }
            else
            {
                //2.이번주
                if (search_movebutton_name.Equals("button_Search_MoveWeek_Now"))
                {
                    // Now first sets the start to today so that the default case below (offset 0)
                    // expands it to the week containing today.
                    dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                    dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                }
                else
                {
                    //0. 입력된 날짜 예외값처리
                    if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text))
                    {
                        // A blank start resets both dates to today; a blank end alone resets only
                        // the end.
                        dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                        dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                    }
                    if (string.IsNullOrWhiteSpace(dateEdit_Search_END_IN_DATE.Text))
                    {
                        dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                    }
                }


                // 날짜 체크
                string dt_compare = dateEdit_Search_Start_IN_DATE.DateTime.ToShortDateString();
                // Aborts without searching if the formatted start date comes out blank.
                if (string.IsNullOrWhiteSpace(dt_compare))
                {
                    System.Windows.MessageBox.Show("검색일자가 잘못되었습니다. 일자를 확인하신후\n다시 시도하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                DateTime baseDt = dateEdit_Search_Start_IN_DATE.DateTime;
                string BASE_DATE = baseDt.ToString("yyyyMMdd");
                ChurchManager.Library.DayOfMoveWeekInfo mxWeeks;

                //다음주로 이동
                switch (search_movebutton_name)
                {
                    // Next and Last shift the week by +1 and -1 from the start date (passed as
                    // yyyyMMdd); the default case, reached by Now and any other name, keeps the
                    // week containing the start date.
                    case "button_Search_MoveWeek_Next":
                        DateTime NEXT_DATE = dateEdit_Search_Start_IN_DATE.DateTime;
                        mxWeeks = new ChurchManager.Library.DayOfMoveWeekInfo(NEXT_DATE.ToString("yyyyMMdd"), 1,true);
                        break;
                    //2. 이전으로 이동
                    case "button_Search_MoveWeek_Last":
                        DateTime LAST_DATE = dateEdit_Search_Start_IN_DATE.DateTime;
                        mxWeeks = new ChurchManager.Library.DayOfMoveWeekInfo(LAST_DATE.ToString("yyyyMMdd"), -1, true);
                        break;

                    default:
                        //날짜변환 유틸클래스--------------------------
                        mxWeeks = new ChurchManager.Library.DayOfMoveWeekInfo(dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyyMMdd"), 0, true);
                        break;

                }//end switch
                // The editors receive the week's start and end as strings, with "-" passed as the
                // separator.
                dateEdit_Search_Start_IN_DATE.EditValue = mxWeeks.getWeekStartDate("-");
                dateEdit_Search_END_IN_DATE.EditValue = mxWeeks.getWeekEndDate("-");
            }


            // Every week button, Today included, ends with the full search handler, which reloads
            // both the report and the summary panel.
            button_Search_Expense_List_Click(button_Search_Expense_List, null);

        }

        /// <summary>
        /// Handles the month navigation images: Now picks the current month from the local clock,
        /// Next and Last move one month from the start date's year and month, and any other name
        /// keeps that month. Unlike the week handler, it reloads only the report and not the
        /// summary panel.
        /// </summary>
        private void button_Search_MoveMonth_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ////날짜변환 유틸클래스--------------------------
            App.appDateTimeNowInit = System.DateTime.Now;

            //이동형 날짜버튼 펑션
            string search_movebutton_name = "";
            search_movebutton_name = ((Image)sender).Name.ToString();


            if (search_movebutton_name.Equals("button_Search_MoveMonth_Now"))
            {
                // Offset 0 selects the month of the given year and month.
                ChurchManager.Library.MonthOfMoveMonthInfo mxMonth = new ChurchManager.Library.MonthOfMoveMonthInfo(App.appDateTimeNowInit.Year, App.appDateTimeNowInit.Month, 0, true);

                dateEdit_Search_Start_IN_DATE.EditValue = mxMonth.getMonthStartDate("-");
                dateEdit_Search_END_IN_DATE.EditValue = mxMonth.getMonthEndDate("-");
            }
            else
            {
                //0. 입력된 날짜 예외값처리
                if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text) || string.IsNullOrWhiteSpace(dateEdit_Search_END_IN_DATE.Text))
                {
                    // A blank start or end resets both to today before the month is computed.
                    dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                    dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                }

                string dt_compare = dateEdit_Search_Start_IN_DATE.DateTime.ToShortDateString();
                // 날짜 체크
                if (string.IsNullOrWhiteSpace(dt_compare))
                {
                    System.Windows.MessageBox.Show("검색일자가 잘못되었습니다. 일자를 확인하신후\n다시 시도하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                ChurchManager.Library.MonthOfMoveMonthInfo mxMonth;

                //다음주로 이동
                switch (search_movebutton_name)
                {
                    // Next and Last shift by +1 and -1 months relative to the month of the current
                    // start date.
                    case "button_Search_MoveMonth_Next":
                        mxMonth = new ChurchManager.Library.MonthOfMoveMonthInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, dateEdit_Search_Start_IN_DATE.DateTime.Month, 1, true);
                        break;
                    //2. 이전으로 이동
                    case "button_Search_MoveMonth_Last":
                        mxMonth = new ChurchManager.Library.MonthOfMoveMonthInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, dateEdit_Search_Start_IN_DATE.DateTime.Month, -1, true);
                        break;

                    default:
                        //날짜변환 유틸클래스--------------------------
                        mxMonth = new ChurchManager.Library.MonthOfMoveMonthInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, dateEdit_Search_Start_IN_DATE.DateTime.Month, 0, true);
                        break;

                }//end switch     


                // The month's start and end are written with "-" as the separator and then used as
                // the new search range.
                dateEdit_Search_Start_IN_DATE.EditValue = mxMonth.getMonthStartDate("-");
                dateEdit_Search_END_IN_DATE.EditValue = mxMonth.getMonthEndDate("-");

            }


            try
            {
                // Disables the control while the query runs; the finally block re-enables it even
                // when the query throws.
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);



                // Only the report is reloaded here; mUser_Statics_Select handles its own query
                // errors and returns false.
                mUser_Statics_Select();
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message);
            }
            finally
            {
                this.IsEnabled = true;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }

        }


        /// <summary>
        /// Handles the year navigation images in the same pattern as months, using
        /// YearOfMoveYearInfo with offsets 0, +1 and -1. It reloads only the report, without
        /// disabling the control or a surrounding try block.
        /// </summary>
        private void button_Search_MoveYear_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ////날짜변환 유틸클래스--------------------------
            App.appDateTimeNowInit = System.DateTime.Now;

            //이동형 날짜버튼 펑션
            string search_movebutton_name = "";
            search_movebutton_name = ((Image)sender).Name.ToString();

            if (search_movebutton_name.Equals("button_Search_MoveYear_Now"))
            {
                // Now uses the local clock's year with offset 0.
                ChurchManager.Library.YearOfMoveYearInfo mxYear = new ChurchManager.Library.YearOfMoveYearInfo(App.appDateTimeNowInit.Year, 0);

                dateEdit_Search_Start_IN_DATE.EditValue = mxYear.getYearStartDate("-");
                dateEdit_Search_END_IN_DATE.EditValue = mxYear.getYearEndDate("-");
            }
            else
            {
                //0. 입력된 날짜 예외값처리
                if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text) || string.IsNullOrWhiteSpace(dateEdit_Search_END_IN_DATE.Text))
                {
                    dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                    dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit.ToShortDateString();
                }

                string dt_compare = dateEdit_Search_Start_IN_DATE.DateTime.ToShortDateString();
                // 날짜 체크
                if (string.IsNullOrWhiteSpace(dt_compare))
                {
                    System.Windows.MessageBox.Show("검색일자가 잘못되었습니다. 일자를 확인하신후\n다시 시도하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }


                ChurchManager.Library.YearOfMoveYearInfo mxYear;
                //다음주로 이동
                switch (search_movebutton_name)
                {
                    // Next and Last move one year from the year of the current start date.
                    case "button_Search_MoveYear_Next":
                        mxYear = new ChurchManager.Library.YearOfMoveYearInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, 1);
                        break;
                    //2. 이전으로 이동
                    case "button_Search_MoveYear_Last":
                        mxYear = new ChurchManager.Library.YearOfMoveYearInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, -1);
                        break;

                    default:
                        //날짜변환 유틸클래스--------------------------
                        mxYear = new ChurchManager.Library.YearOfMoveYearInfo(dateEdit_Search_Start_IN_DATE.DateTime.Year, 0);
                        break;

                }//end switch     

                dateEdit_Search_Start_IN_DATE.EditValue = mxYear.getYearStartDate("-");
                dateEdit_Search_END_IN_DATE.EditValue = mxYear.getYearEndDate("-");
            }



            // Any exception escaping here is not caught by this handler, although
            // mUser_Statics_Select catches its own query and parse errors.
            mUser_Statics_Select();

        }



        /// <summary>
        /// Resets the range with mUser_SearchField_Init and runs a full search.
        /// </summary>
        private void button_DefaultTop_Christ_ReSelect_Click(object sender, RoutedEventArgs e)
        {
            mUser_SearchField_Init();

            button_Search_Expense_List_Click(button_Search_Expense_List, null);
            return;
        }

        /// <summary>
        /// Central search used by several handlers, which call it directly with a null event
        /// argument, so it must not read e. It reloads the report for the editors' range and then
        /// the summary panel, which uses the database date rather than the editors.
        /// </summary>
        private void button_Search_Expense_List_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);



                // Order matters only for the display; a false return from the report load does not
                // stop the summary load.
                mUser_Statics_Select();
                mUser_Summary_Select();
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message);
            }
            finally
            {
                this.IsEnabled = true;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }



        }



        /// <summary>
        /// Exports the grid to an XLS file the user chooses; cancelling the dialog returns without
        /// exporting.
        /// </summary>
        private void button_Default_ExcelOut_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog sd = new SaveFileDialog();
            sd.FileName = "NewReport_" + DateTime.Now.ToShortDateString();
            // DefaultExt is appended when the user leaves the extension off the file name.
            sd.DefaultExt = ".xls";

            bool? result = sd.ShowDialog();

            string sPath = "C:\\report00";

            if (result == true)
            {
                sPath = sd.FileName;
            }
            else
            {
                return;
            }

            // TextExportMode.Text writes cells as their displayed text rather than as raw typed
            // values.
            finance_Report_TableView.ExportToXls(sPath, new DevExpress.XtraPrinting.XlsExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text });
        }



        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Reruns the whole initialization: new dataset, rebinding, current-month range and both
        /// queries.
        /// </summary>
        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            fUserInitControl();

            return;

        }


        ///<summary>
        ///월, 주, 일 조회 클릭시
        /// </summary>
        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter is the period keyword passed to fConvert_ToDayTo_XX; a
            // blank value leaves the range unchanged.
            string strCommandParameter = (sender as Button).CommandParameter.ToString();
            if (string.IsNullOrWhiteSpace(strCommandParameter))
            {
                return;
            }
            
            m_SearchDay_Run(strCommandParameter, true);
        }
        /// <summary>
        /// Rebuilds the range for the period keyword, anchored on the end date; when the start is
        /// blank, both editors are first set to the database date. With arg_is_Search false, only
        /// the editors change and no query runs.
        /// </summary>
        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {

            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text))
            {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
                dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
                dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit;

            }
            // The end date is the anchor, so with a range of Jan 1 to Mar 31 the new period is
            // computed from Mar 31.
            DateTime dt = dateEdit_Search_END_IN_DATE.DateTime;

            string[] arrDate = CommUtility.fConvert_ToDayTo_XX(arg_Command, dt);

            // Writes the converted range's first two elements back as the new start and end.
            dateEdit_Search_Start_IN_DATE.EditValue = arrDate[0];
            dateEdit_Search_END_IN_DATE.EditValue = arrDate[1];

            if (arg_is_Search)
            {
                button_Search_Expense_List_Click(button_Search_Expense_List, null);
            }
        }




        /// <summary>
        /// Same as the reselect button: resets to the initial range and runs a full search.
        /// </summary>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            mUser_SearchField_Init();

            button_Search_Expense_List_Click(button_Search_Expense_List, null);
        }


        /// <summary>
        /// Full reinitialization wrapped so the control is disabled during the load and re-enabled
        /// afterwards, with any exception shown in a message box instead of escaping the handler.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {


            //조회시 타이머가 멈춤현상이 발생 쓰레딩 추가
            try
            {
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);



                fUserInitControl();
            }
            catch (Exception Ex)
            {
                System.Windows.MessageBox.Show(Ex.Message);
            }
            finally
            {
                this.IsEnabled = true;
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }

        }








        #endregion

        /// <summary>
        /// Pressing Enter in a date editor wired to this handler runs the full search with the
        /// editors' current values; other keys are ignored.
        /// </summary>
        private void dateEdit_Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                button_Search_Expense_List_Click(button_Search_Expense_List, null);
            }
        }

    }
}
