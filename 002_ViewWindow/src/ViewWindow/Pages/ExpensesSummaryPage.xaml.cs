/*
 * A page that shows yearly outgoing-money statistics: a month-by-month grid, half-year, quarter
 * and month totals, and the budget compared with the amount spent, with Excel export and a
 * quarterly print form. The constructor calls fUserInitControl, which binds an emptied table to
 * the grid, sets the search dates, then runs mUser_Statics_Select and mUser_Summary_Select. That
 * order matters because the summary reads summaryData, which the statics step fills. The search
 * buttons re-run the same two steps. The grid table and both hashtables stay in fields so the
 * print button can hand the last results to the report form.
 */
namespace ChurchManager.ViewWindow.Pages
{
    using ChurchManager.Library;
    using ChurchManager.ViewWindow.PrintTemplate;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;
    using DevExpress.XtraPrinting;
    using Microsoft.Win32;
    using Popbill;
    using System;
    using System.Collections;
    using System.Data;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.InteropServices.Expando;
    using System.Runtime.Versioning;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    /// <summary>
    /// ExpensesSummaryPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ExpensesSummaryPage : UserControl
    {
        /// <summary>
        /// Grid source: its schema comes from mFinance_Statics_MonthIn_DataSet, and each search
        /// refills it in place, so the bound DefaultView updates without rebinding.
        /// </summary>
        System.Data.DataTable dt_List;
        /// <summary>
        /// Totals for the start–end date range, or null before the first mUser_Statics_Select; only
        /// index 3 is read, as the spent amount in the budget comparison.
        /// </summary>
        private decimal[] summaryData;
        /// <summary>
        /// Created on first use in mUser_Summary_Select and then reused; the budget select fills
        /// its BUDGET_MASTER table.
        /// </summary>
        ChurchManager.Library.DsUCMS dsUcms;
        DbCmdHelper_Budget dbCmdBudget;
        /// <summary>
        /// Holds decimal values under keys h1–h2, q1–q4 and m1–m12; replaced on each summary and
        /// passed to the print form.
        /// </summary>
        System.Collections.Hashtable getData;
        /// <summary>
        /// Holds the "budget", "left" and "rate" values for the print form.
        /// </summary>
        System.Collections.Hashtable getBudgetData;

        public ExpensesSummaryPage()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because it sets properties on controls
            // declared in the XAML.
            this.fUserInitControl();
        }

        private void fUserInitControl()
        {
            this.textEditSettings_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_budget_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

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

            // Clear keeps only the columns, so the grid starts empty until mUser_Summary_Select
            // fills the rows.
            this.dt_List = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            this.dt_List.Clear();
            this.finance_Report_GridControl.ItemsSource = this.dt_List.DefaultView;

            this.mUser_SearchField_Init();

            this.mUser_Statics_Select();

            this.mUser_Summary_Select();
        }

        private void mUser_SearchField_Init()
        {
            // Refreshes the shared App.appDateTimeNowInit from the database before the range is
            // computed.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            // Element 0 is the range start and element 1 is the range end; both are built from the
            // year editor's current date.
            string[] dt = CommUtility.fConvert_ToDayTo_XX("ToYear", this.dateEdit_Search_Year.DateTime);
            this.dateEdit_Search_Start_IN_DATE.EditValue = dt[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = dt[1];
            // Keeps the year editor on the range's year, because mUser_Summary_Select reads its
            // year.
            this.dateEdit_Search_Year.DateTime = this.dateEdit_Search_Start_IN_DATE.DateTime;

            this.textBlock_Search_Budget_Balance_Out.Text = "";
        }

        private void mUser_Statics_Select()
        {
            string periodFrom = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            string periodTo = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            // Whatever this returns, including null, replaces summaryData, so the budget
            // comparison always uses the latest range.
            decimal[] sumData = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(periodFrom, periodTo);
            this.summaryData = sumData;
        }

        private void mUser_Summary_Select()
        {
            #region 1. 합계(월별 / 분기별 / 하기별)

            string findSize = this.dateEdit_Search_Year.DateTime.Year.ToString();
            int yearNow = this.dateEdit_Search_Year.DateTime.Year;
            // Refills dt_List in place for the chosen year; the flag and null arguments are passed
            // exactly as given here.
            App.dbCmdHelper.mFinance_Statics_MonthOut(dt_List, false, findSize, null, null);

            if (this.getData != null)
            {
                this.getData.Clear();
                this.getData = null;
            }

            this.getData = App.dbCmdHelper.mFinance_Statics_MonthOut_Summary(false, findSize, null, null);

            // Each unboxing cast throws if its key is missing or does not hold a decimal.
            this.textBlock_h01.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["h1"]);
            this.textBlock_h02.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["h2"]);

            this.textBlock_q01.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q1"]);
            this.textBlock_q02.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q2"]);
            this.textBlock_q03.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q3"]);
            this.textBlock_q04.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)getData["q4"]);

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

            #endregion

            //예산
            if (this.dbCmdBudget == null)
            {
                this.dbCmdBudget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            }

            if (this.dsUcms == null)
            {
                this.dsUcms = new ChurchManager.Library.DsUCMS();
            }

            decimal totalBudget = 0.00M;
            decimal leftBudget = 0.00M;
            decimal budgetRate = 0.00M;

            System.Collections.ArrayList paramList = new ArrayList();
            // The same year is supplied for both parameters of the budget select.
            paramList.Add(yearNow);
            paramList.Add(yearNow);

            System.Data.DataTable dt = this.dsUcms.Tables["BUDGET_MASTER"];
            // Cleared first so that row 0 after the select belongs to this search.
            dt.Clear();

            this.dbCmdBudget.mBudget_Select(this.dsUcms, false, paramList);

            if (dt.Rows.Count > 0)
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET"].ToString(), out totalBudget);

            decimal amount = 0.00M;
            if (this.summaryData != null)
            {
                amount = summaryData[3];
            }

            // Goes negative when spending exceeds the budget, e.g. budget 1,000,000 and amount
            // 1,200,000 gives -200,000 left and a rate of 120.
            leftBudget = totalBudget - amount;

            // A zero budget would divide by zero, so the rate is forced to 0.
            if (totalBudget == 0)
                budgetRate = 0;
            else
                budgetRate = amount / totalBudget * 100;
            
            if (this.getBudgetData != null)
            {
                this.getBudgetData.Clear();
                this.getBudgetData = null;
            }

            this.getBudgetData = new System.Collections.Hashtable();
            this.getBudgetData.Add("budget", totalBudget);
            this.getBudgetData.Add("left", leftBudget);
            this.getBudgetData.Add("rate", budgetRate);

            this.textBlock_Search_Budget.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(totalBudget);
            // With no budget, the balance shows -amount and no label, e.g. amount 50,000 shows
            // -50,000.
            if (totalBudget == 0.00M)
            {
                this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(leftBudget);
                this.textBlock_Search_Budget_Balance_Out.Text = "";
            }
            else if (totalBudget >= amount) 
            {
                this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(leftBudget);
                this.textBlock_Search_Budget_Balance_Out.Text = "미만";
            }
            else
            {
                // Negated so an overspend shows as a positive excess, e.g. -200,000 left is
                // displayed as 200,000 with the 초과 label.
                this.textBlock_Search_Budget_Balance.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(-leftBudget);
                this.textBlock_Search_Budget_Balance_Out.Text = "초과";
            }
            // The format rounds to a whole number, e.g. a rate of 87.6 is shown as 88%.
            this.textBlock_Search_Budget_Rate.Text = budgetRate.ToString("#,##0") +"%";
            this.textBlock_Search_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amount);
        }

        /// <summary>
        /// Returns one summed amount for a date range: "in" and "out" choose the query, and any
        /// other value leaves dt empty and returns 0. A blank TOT_AMOUNT_SUM also returns 0, while
        /// non-numeric text makes decimal.Parse throw.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, System.Data.DataTable dt, string dayStart, string dayEnd)
        {
            dt.Clear();
            decimal result = 0.00M;
            switch (inout)
            {
                case "in": App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, null, null, dayStart, dayEnd, null); break;
                case "out": App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null); break;
            }

            if (dt.Rows.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()) == false)
                    result = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }

            return result;
        }

        private void button_Default_ExcelOut_Click(object sender, RoutedEventArgs e)
        {
            // Create a SaveFileDialog to request a path and file name to save to.
            SaveFileDialog saveFile1 = new SaveFileDialog();

            // Initialize the SaveFileDialog to specify the XLS extension for the file.
            saveFile1.FileName = "NewReport_In_" + DateTime.Now.ToShortDateString();
            saveFile1.DefaultExt = ".xls";

            // Determine whether the user selected a file name from the saveFileDialog.
            bool? result = saveFile1.ShowDialog();
            // Cancelling or closing the dialog ends the export without writing a file.
            if (result != true) return;
            // Set the path.
            string filePath = @"C:\report00";
            if (result == true)
                filePath = saveFile1.FileName;

            // Exports what the grid's table view shows, with TextExportMode.Text.
            finance_Report_TableView.ExportToXls(filePath, new XlsExportOptions() { TextExportMode = TextExportMode.Text });
        }

        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            // CommandParameter holds the range keyword for fConvert_ToDayTo_XX, and a blank
            // keyword does nothing.
            string Command = (sender as Button).CommandParameter.ToString();
            if (string.IsNullOrWhiteSpace(Command) == true) return;

            this.m_SearchDay_Run(Command, true);
        }

        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            // If the start date is empty, all three editors are set to today so the calculation
            // below has a base date.
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_IN_DATE.Text) == true)
            {
                this.dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit;
            }

            // The range is computed from the end date, not the start date.
            System.DateTime selectedDay = this.dateEdit_Search_END_IN_DATE.DateTime;
            string[] DayArr = CommUtility.fConvert_ToDayTo_XX(arg_Command, selectedDay);
            // SearchYear ignores the computed range and uses January 1 to December 31 of the year
            // editor's year.
            if (arg_Command == "SearchYear")     // 검색 : 고른 해의 1월 1일 ~ 12월 31일
            {
                ChurchManager.Library.YearOfMoveYearInfo pickedYear = new ChurchManager.Library.YearOfMoveYearInfo(this.dateEdit_Search_Year.DateTime.Year, 0);
                DayArr = new string[] { pickedYear.getYearStartDate("-"), pickedYear.getYearEndDate("-") };
            }
            this.dateEdit_Search_Start_IN_DATE.EditValue = DayArr[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = DayArr[1];
            // Syncs the year editor to the new start date, which sets the year
            // mUser_Summary_Select uses.
            this.dateEdit_Search_Year.DateTime = this.dateEdit_Search_Start_IN_DATE.DateTime;

            // With false, only the date fields change and nothing is queried.
            if (arg_is_Search == true)
            {
                this.mUser_Statics_Select();
                this.mUser_Summary_Select();
            }
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            // Re-runs the whole initialization: a new, empty table is bound to the grid, the dates
            // are reset and both queries run again.
            this.fUserInitControl();
        }


        private void button_Prn_b_Click(object sender, RoutedEventArgs e)
        {
            // The free edition is stopped here, before any print form is created.
            if (App.ThisVersion == SystemVersion.CMS2FREE)
            {
                MessageBox.Show("무료버전은 이용하실수 없습니다.",
                    "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            string outQtr = ((Button)sender).CommandParameter.ToString();
            // The quarter label comes from the button's CommandParameter; a parameter of 2 gives
            // the year followed by 년 2분기.
            string viewSize = this.dateEdit_Search_Year.DateTime.Year.ToString() + "년 " + outQtr.ToString() + "분기";

            ChurchManager.ViewWindow.PrintTemplate.f20_1308_ExpensesReport frm = new ChurchManager.ViewWindow.PrintTemplate.f20_1308_ExpensesReport();
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Data must be set before fUserInitControl, and the form receives the same table and
            // hashtables as the last summary, so it prints that search.
            frm.fUser_SetData(viewSize, this.dt_List, this.getData, this.getBudgetData, outQtr, true);
            frm.fUserInitControl();
            // Modal, so the page waits until the report window is closed.
            frm.ShowDialog();
        }
    }
}
