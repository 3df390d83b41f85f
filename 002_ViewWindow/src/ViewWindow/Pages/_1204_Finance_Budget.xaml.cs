/*
 * Shows one budget year as two editable grids, expense and income, plus totals for budgeted, used
 * and remaining amounts and usage rates. Construction calls fUserInitControl. It sets the amount
 * masks, reads the period start month and day from the "BGDAYMONTH" code row into
 * App._BudgetDefineDateStart and App._BudgetDefineDateEnd, and binds each grid to the
 * BUDGET_ACCOUNT table of its own DsUCMS set. It then calls mUser_FinanceDate_Init, which builds a
 * 12-month period from the search year, refills both tables through mBudget_AccountDataSet_Cooke
 * and recomputes every summary label. Saving a grid amount writes the row, runs the yearly update
 * and reloads. Saving the period panel writes a new start day and rebuilds the page. Today's date,
 * the period dates and the year offset live in App members that these methods read and write.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ChurchManager.Library;
using System.Threading;
using System.Windows.Threading;
using System.Data;
using DevExpress.Xpf.Charts;
using Microsoft.Win32;
namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1204_Finance_Budget.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1204_Finance_Budget : System.Windows.Controls.UserControl
    {
        #region <및 변수 정의 영역>
        /// <summary>
        /// Expense-side data set; its BUDGET_ACCOUNT table becomes dtExpose, feeds CodegridControl
        /// and is summed for the expense totals.
        /// </summary>
        DsUCMS dsCmsSys;
        /// <summary>
        /// Income-side data set, filled with the income class codes and bound through dtIncome to
        /// CodegridControl_InCome.
        /// </summary>
        DsUCMS dsCmsSys_Incom;

        /// <summary>
        /// Budget data helper; mUser_Collection_Init replaces it with one built on
        /// App.dbConnectDataHelper, so every later budget call goes through that instance.
        /// </summary>
        DbCmdHelper_Budget dbCmdBudget;

        /// <summary>
        /// Chart data set whose "FinanceExpose_AccountOfYear" table receives the yearly used-amount
        /// sum read in mUser_FinanceDate_Init.
        /// </summary>
        DsChartControl dsChartSummary;
        DataTable dtChartSummaryExpose;

        DsChartControl dsChartSummary_Incom;
        /// <summary>
        /// Receives the yearly income sum in mUser_FinanceDate_Init; only the first row's
        /// TOT_AMOUNT_SUM is read from it.
        /// </summary>
        DataTable dtChartSummaryExpose_Incom;

        /// <summary>
        /// Start of the displayed period, set from the search year, the defined month and day and
        /// App._BudgetDefineDiffYear; datetimeBudgetEnd is the day before the same date one year
        /// later.
        /// </summary>
        private DateTime datetimeBudgetStart;
        private DateTime datetimeBudgetEnd;
        #endregion

        #region <전역변수 영역>
        /// <summary>
        /// Same object as dsCmsSys_Incom.BUDGET_ACCOUNT, set in mUser_Collection_Init, so clearing
        /// it empties the income grid's source.
        /// </summary>
        private DataTable dtIncome;
        /// <summary>
        /// Same object as dsCmsSys.BUDGET_ACCOUNT and the source of the expense grid.
        /// </summary>
        private DataTable dtExpose;
        #endregion


        #region <페이지 호출 및 종료 영역>

        /// <summary>
        /// Loads the current period during construction, so the database must be reachable when the
        /// control is created.
        /// </summary>
        public _1204_Finance_Budget()
        {
            InitializeComponent();
            fUserInitControl();
        }


        /// <summary>
        /// Full initialization, also rerun by the refresh button. mUser_Collection_Init must come
        /// before mUser_FinanceDate_Init because it sets App._BudgetDefineDateStart and creates the
        /// dtExpose and dtIncome tables that the later method clears, fills and sums.
        /// </summary>
        private void fUserInitControl()
        {

            // Every amount and balance column editor of both grids gets the same currency mask
            // from CommUtility.
            this.textEditSettings_BA_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_EXT_INCOME_Amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_EXT_INCOME_Balance.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            this.textEditSettings_BA_AMOUNT_InCome.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_EXT_EXPENSE_AmountT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEditSettings_EXT_EXPENSE_Balance.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            this.dbCmdBudget = new DbCmdHelper_Budget(App.dbCmdHelper.DbConDataHelper);


            // The chart tables are created before the first load because mUser_FinanceDate_Init
            // clears and fills them.
            this.dsChartSummary = new DsChartControl();
            this.dtChartSummaryExpose = this.dsChartSummary.Tables["FinanceExpose_AccountOfYear"];

            this.dsChartSummary_Incom = new DsChartControl();
            this.dtChartSummaryExpose_Incom = this.dsChartSummary.Tables["FinanceExpose_AccountOfYear"];

            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            this.datetimeBudgetStart = new DateTime();
            this.datetimeBudgetEnd = new DateTime();

            // Clears the search date and every label; the search date is set back to today below
            // so that the first load uses the current year.
            mUser_InputData_Init();

            // The period-definition panel starts hidden and is opened only by
            // button_Show_BudgetPeriodDefine_Click.
            this.grid_BudgetPeriodDefine.Visibility = System.Windows.Visibility.Collapsed;

            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateEdit_Search_YEAR.DateTime = App.appDateTimeNowInit;
            this.mUser_Collection_Init();
            this.mUser_FinanceDate_Init(true);
        }

        private void mUser_InputData_Init()
        {
            this.dateEdit_Search_YEAR.EditValue = null;
            textBlock_S_ShowDate.Text = "";
            textBlock_E_ShowDate.Text = "";


            this.textBlock_Sum_Total_Top.Text = "";
            this.textBlock_Sum_Total_Using_Top.Text = "";
            this.textBlock_Sum_Total_Available_Top.Text = "";
            this.textBlock_Sum_Total_Available_Top_Over.Text = "";

            this.textBlock_Sum_In_Top.Text = "";
            this.textBlock_Sum_In_Using_Top.Text = "";
            this.textBlock_Sum_In_Available_Top.Text = "";
            this.textBlock_Sum_In_Available_Top_Over.Text = "";

            this.textBlock_Sum_Out_Top.Text = "";
            this.textBlock_Sum_Out_Using_Top.Text = "";
            this.textBlock_Sum_Out_Available_Top.Text = "";
            this.textBlock_Sum_Out_Available_Top_Over.Text = "";

            this.textBlock_rate_total.Text = "";
            this.textBlock_rate_imcome.Text = "";
            this.textBlock_rate_expose.Text = "";

            this.textBlock_BudgetDefYear_Day.Text = "";
            this.textBlock_BudgetDefYear_Month.Text = "";
            this.textBlock_BudgetDefYear_Day_v2.Text = "";
            this.textBlock_BudgetDefYear_Month_v2.Text = "";
            this.textEdit_BudgetDefYear.EditValue = null;
            this.textEdit_BudgetDefMonth.EditValue = null;
        }

        /// <summary>
        /// Creates new data sets on every call, so a refresh discards the previous tables and
        /// rebinds both grids.
        /// </summary>
        private void mUser_Collection_Init()
        {
            this.dsCmsSys = new DsUCMS();
            this.dsCmsSys_Incom = new DsUCMS();



            this.dbCmdBudget = new DbCmdHelper_Budget(App.dbConnectDataHelper);

            DsUCMS.CODE_DEFINEDataTable dtCodeDefine = new DsUCMS.CODE_DEFINEDataTable();
            dtCodeDefine.Clear();
            // Loads the "BGDAYMONTH" code row; only the month and day of its CD_DATE are used.
            App.dbCmdHelper.mCodeDefine_Select(dtCodeDefine, null, "BGDAYMONTH");

            // Needs at least one returned row: with none, Rows[0] throws, and a CD_DATE that is
            // not a date makes DateTime.Parse throw.
            DateTime DefineDate = DateTime.Parse(dtCodeDefine.Rows[0]["CD_DATE"].ToString());
            // Anchors the period in today's year and ends it one day short of 12 months. For
            // example, a CD_DATE of 03-01 in 2024 gives 2024-03-01 to 2025-02-28.
            // App._BudgetDefineDiffYear is left unchanged here.
            App._BudgetDefineDateStart = new DateTime(App.appDateTimeNowInit.Year, DefineDate.Month, DefineDate.Day);
            App._BudgetDefineDateEnd = App._BudgetDefineDateStart.AddMonths(12).AddDays(-1);


            this.dsCmsSys.Tables["CHRIST_CODE"].Clear();
            this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();
            this.dsCmsSys.Tables["BUDGET_MASTER"].Clear();
            this.dsCmsSys.Tables["BUDGET_ACCOUNT"].Clear();

            this.dsCmsSys_Incom.Tables["CHRIST_CODE"].Clear();
            this.dsCmsSys_Incom.Tables["CHRIST_CODE_DEFINE"].Clear();
            this.dsCmsSys_Incom.Tables["BUDGET_MASTER"].Clear();
            this.dsCmsSys_Incom.Tables["BUDGET_ACCOUNT"].Clear();


            // The grids are bound to the DefaultView of these same table objects, so the later
            // Clear and refill calls appear in the grids without rebinding.
            this.dtExpose = this.dsCmsSys.BUDGET_ACCOUNT;
            this.dtExpose.Clear();

            this.dtIncome = this.dsCmsSys_Incom.BUDGET_ACCOUNT;
            this.dtIncome.Clear();

            this.CodegridControl.ItemsSource = dtExpose.DefaultView;
            this.CodegridControl_InCome.ItemsSource = dtIncome.DefaultView;
        }


        /// <summary>
        /// Rebuilds the period from the search year, reloads both grids and recomputes all summary
        /// labels and usage rates.
        /// </summary>
        internal void mUser_FinanceDate_Init(bool arg_BudgetList_Select)
        {
            DateTime dateSTarget = this.dateEdit_Search_YEAR.DateTime;
            if (string.IsNullOrWhiteSpace(dateSTarget.Year.ToString()))
            {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
                this.dateEdit_Search_YEAR.Text = App.appDateTimeNowInit.ToShortDateString();

            }

            // Years under 1200 are refused with a warning, and the grids and labels keep their
            // previous contents.
            if (this.dateEdit_Search_YEAR.DateTime.Year < 1200)
            {
                MessageBox.Show("예산년도를 1200이상 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Both the period editors and the labels show the month ("MM") and then the day ("dd")
            // of App._BudgetDefineDateStart.
            this.textEdit_BudgetDefYear.EditValue = App._BudgetDefineDateStart.ToString("MM");
            this.textEdit_BudgetDefMonth.EditValue = App._BudgetDefineDateStart.ToString("dd");

            this.textBlock_BudgetDefYear_Day.Text = App._BudgetDefineDateStart.ToString("MM");
            this.textBlock_BudgetDefYear_Month.Text = App._BudgetDefineDateStart.ToString("dd");

            this.textBlock_BudgetDefYear_Day_v2.Text = this.textBlock_BudgetDefYear_Day.Text;
            this.textBlock_BudgetDefYear_Month_v2.Text = this.textBlock_BudgetDefYear_Month.Text;

            // Uses the search year plus App._BudgetDefineDiffYear. For example, with a defined
            // 03-01 and search year 2024, offset 0 gives 2024.03.01 to 2025.02.28 and offset -1
            // gives 2023.03.01 to 2024.02.29.
            this.datetimeBudgetStart = new DateTime(this.dateEdit_Search_YEAR.DateTime.Year, App._BudgetDefineDateStart.Month, App._BudgetDefineDateStart.Day).AddYears(App._BudgetDefineDiffYear);
            this.datetimeBudgetEnd = datetimeBudgetStart.AddMonths(12).AddDays(-1);
            textBlock_S_ShowDate.Text = datetimeBudgetStart.ToString("yyyy.MM.dd");
            textBlock_E_ShowDate.Text = datetimeBudgetEnd.ToString("yyyy.MM.dd");

            //==========================
            // Budget DataSet Select
            //--------------------------
            List<string> sCD_Class01 = new List<string>();
            // Class-code list that selects the accounts loaded into the expense set; the income
            // set uses its own two-code list below.
            sCD_Class01.Add("20");
            dtExpose.Clear();
            dbCmdBudget.mBudget_AccountDataSet_Cooke(dsCmsSys, this.dateEdit_Search_YEAR.DateTime.Year, datetimeBudgetStart, datetimeBudgetEnd, sCD_Class01);

            List<string> sCD_Class02 = new List<string>();
            sCD_Class02.Add("18");
            sCD_Class02.Add("28");
            dtIncome.Clear();
            dbCmdBudget.mBudget_AccountDataSet_Cooke(dsCmsSys_Incom, this.dateEdit_Search_YEAR.DateTime.Year, datetimeBudgetStart, datetimeBudgetEnd, sCD_Class02);


            //===============================
            //현황 및 분석에 필요한 계산을 위한 변수 선언 및 조회
            //-------------------------------
            // 이월 이지만 실제 사용금액이 있을수 있으므로 지출쪽만 합계를 가지고 옴.
            this.dtChartSummaryExpose.Clear();
            decimal dTotUsing = 0.00M;
            decimal dTotBudget = 0.00M;
            // Both usage queries receive the period as yyyy-MM-dd strings.
            String sDateS = datetimeBudgetStart.ToString("yyyy-MM-dd");
            String sDateE = datetimeBudgetEnd.ToString("yyyy-MM-dd");
            App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(this.dtChartSummaryExpose, null, sDateS, sDateE);
            // Only the first row's TOT_AMOUNT_SUM is used; no row or a DBNull leaves the used
            // amount at 0.
            if (this.dtChartSummaryExpose.Rows.Count > 0)
            {
                if (this.dtChartSummaryExpose.Rows[0]["TOT_AMOUNT_SUM"] != null &&
                    this.dtChartSummaryExpose.Rows[0]["TOT_AMOUNT_SUM"] != DBNull.Value)
                {
                    dTotUsing = decimal.Parse(this.dtChartSummaryExpose.Rows[0]["TOT_AMOUNT_SUM"].ToString());
                }
            }

            // The budget total sums BA_AMOUNT over the grid's view and skips null, DBNull and
            // empty cells; any other non-numeric text makes decimal.Parse throw.
            foreach (DataRowView dr in dsCmsSys.BUDGET_ACCOUNT.DefaultView)
            {
                if (dr["BA_AMOUNT"] != null && dr["BA_AMOUNT"] != System.DBNull.Value && !string.IsNullOrEmpty(dr["BA_AMOUNT"].ToString()))
                {
                    dTotBudget += decimal.Parse(dr["BA_AMOUNT"].ToString());
                }
            }
            this.textBlock_Sum_Out_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotBudget);
            this.textBlock_Sum_Out_Using_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotUsing);

            decimal dAvl = dTotBudget - dTotUsing;

            // Chooses among three displays. A zero budget or an exact match shows 0 with a blank
            // label. An underspend shows the remainder with "미만". An overspend shows the excess as
            // a positive number with "초과": a budget of 1,000 and usage of 1,200 give dAvl -200,
            // shown as 200. A zero budget with any usage still shows 0.
            if (dTotBudget == 0.00M || dTotBudget == dTotUsing)
            {
                this.textBlock_Sum_Out_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.00M);
                this.textBlock_Sum_Out_Available_Top_Over.Text = "";
            }
            else if (dTotBudget >= dTotUsing)
            {
                this.textBlock_Sum_Out_Available_Top_Over.Text = "미만";
                this.textBlock_Sum_Out_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dAvl);
            }
            else
            {
                this.textBlock_Sum_Out_Available_Top_Over.Text = "초과";
                this.textBlock_Sum_Out_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dAvl * -1);
            }


            //==================
            //수입
            //------------------
            this.dtChartSummaryExpose_Incom.Clear();
            // The income side repeats the expense steps, using mFinance_GetSumarry_TotalToYear and
            // dsCmsSys_Incom.
            decimal dTotUsing_Incom = 0.00M;
            decimal dTotBudget_Incom = 0.00M;
            App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(this.dtChartSummaryExpose_Incom, null, null, sDateS, sDateE);
            if (this.dtChartSummaryExpose_Incom.Rows.Count > 0)
            {
                if (this.dtChartSummaryExpose_Incom.Rows[0]["TOT_AMOUNT_SUM"] != null &&
                    this.dtChartSummaryExpose_Incom.Rows[0]["TOT_AMOUNT_SUM"] != DBNull.Value)
                {
                    dTotUsing_Incom = decimal.Parse(this.dtChartSummaryExpose_Incom.Rows[0]["TOT_AMOUNT_SUM"].ToString());
                }
            }

            foreach (DataRowView dr in dsCmsSys_Incom.BUDGET_ACCOUNT.DefaultView)
            {
                if (dr["BA_AMOUNT"] != null && dr["BA_AMOUNT"] != System.DBNull.Value && !string.IsNullOrEmpty(dr["BA_AMOUNT"].ToString()))
                {
                    dTotBudget_Incom += decimal.Parse(dr["BA_AMOUNT"].ToString());
                }
            }
            this.textBlock_Sum_In_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotBudget_Incom);
            this.textBlock_Sum_In_Using_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotUsing_Incom);

            decimal dAvl_Incom = dTotBudget_Incom - dTotUsing_Incom;

            // Uses the same three-way rule as the expense side: zero or equal, under with "미만",
            // over with "초과".
            if (dTotBudget_Incom == 0.00M || dTotBudget_Incom == dTotUsing_Incom)
            {
                this.textBlock_Sum_In_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.00M);
                this.textBlock_Sum_In_Available_Top_Over.Text = "";
            }
            else if (dTotBudget_Incom >= dTotUsing_Incom)
            {
                this.textBlock_Sum_In_Available_Top_Over.Text = "미만";
                this.textBlock_Sum_In_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dAvl_Incom);
            }
            else
            {
                this.textBlock_Sum_In_Available_Top_Over.Text = "초과";
                this.textBlock_Sum_In_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dAvl_Incom * -1);
            }

            //=======================================
            // 총액
            //---------------------------------------

            decimal dTotSum = dTotBudget_Incom + dTotBudget;
            // The totals add the income and expense figures together, both budgeted and used.
            decimal dTotSum_Used = dTotUsing_Incom + dTotUsing;

            decimal dTotSum_Balance = dTotSum - dTotSum_Used;

            textBlock_Sum_Total_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotSum);
            textBlock_Sum_Total_Using_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotSum_Used);

            // The total branches on the balance, not on the budget. A zero total budget with 300
            // used gives a balance of -300 and shows 300 with "초과".
            if (dTotSum_Balance == 0.00M)
            {
                textBlock_Sum_Total_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.00M);
                textBlock_Sum_Total_Available_Top_Over.Text = "";
            }
            else if (dTotSum >= dTotSum_Used)
            {
                textBlock_Sum_Total_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotSum_Balance);
                textBlock_Sum_Total_Available_Top_Over.Text = "미만";
            }
            else
            {
                textBlock_Sum_Total_Available_Top.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dTotSum_Balance * -1);
                textBlock_Sum_Total_Available_Top_Over.Text = "초과";
            }

            //========================
            // 수입 사용율
            //------------------------
            decimal dTotUsage_In = 0.00M;

            // The rate is used divided by budget times 100, and stays 0 when either amount is
            // zero, which avoids dividing by zero.
            if (dTotUsing_Incom != 0 && dTotBudget_Incom != 0)
            { dTotUsage_In = (dTotUsing_Incom / dTotBudget_Incom) * 100; }

            //지출 사용율
            decimal dTotUsage_Out = 0.00M;

            if (dTotUsing != 0 && dTotBudget != 0)
            { dTotUsage_Out = (dTotUsing / dTotBudget) * 100; }

            //총액 사용율
            decimal dTotUsage = 0.00M;

            decimal dTotUsing2 = dTotUsing_Incom + dTotUsing;
            decimal dTotBudget2 = dTotBudget_Incom + dTotBudget;

            if (dTotUsing2 != 0 && dTotBudget2 != 0)
            { dTotUsage = (dTotUsing2 / dTotBudget2) * 100;}

            // Rounded to one decimal and then formatted with "#,##0", so whole percentages appear:
            // 1,234 used of 2,000 gives 61.7, displayed as "62%".
            textBlock_rate_total.Text = decimal.Round(dTotUsage, 1).ToString("#,##0") + "%";
            textBlock_rate_imcome.Text = decimal.Round(dTotUsage_In, 1).ToString("#,##0") + "%";
            textBlock_rate_expose.Text = decimal.Round(dTotUsage_Out, 1).ToString("#,##0") + "%";
        }

        //지출,수입 송금액 업데이트 
        private void mUser_Finance_Budget_InOut_Update()
        {
            // Passes only the search year to mBudget_Update.
            dbCmdBudget.mBudget_Update(dateEdit_Search_YEAR.DateTime.Year);

        }

        /// <summary>
        /// Returns true when mBudget_Clear returns zero or more, and false for a negative result.
        /// </summary>
        private bool mUser_Finace_Budget_ClearYear(int arg_year)
        {
            int ireturn = dbCmdBudget.mBudget_Clear(arg_year);

            if (ireturn >= 0)
                return true;
            return false;
        }

        #endregion

        /// <summary>
        /// Excel 파일로 출력(DevExpress 제공 기능 사용)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Default_ExcelOut_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            // The suggested name is "NewExcel" plus the current date and time, with .xls as the
            // default extension.
            sfd.FileName = "NewExcel" + DateTime.Now.ToString("yyyy-MM-dd_hhmm");
            sfd.DefaultExt = ".xls";
            var isave = sfd.ShowDialog();

            // A cancelled or closed dialog returns here, so the fallback path below is always
            // replaced by the chosen file name.
            if (isave != true)
                return;

            string sFilePath = @"C:\budget001";
            if (isave == true)
            {
                sFilePath = sfd.FileName;
            }

            #region Grid Excel Export ##1
            // The selected tab decides which grid is exported: dxTabItem_1 exports the income
            // view, and any other tab exports the expense view.
            if (this.dxTabControl.SelectedItem == dxTabItem_1)
                this.CodeList_TableView_InCome.ExportToXls(sFilePath, new DevExpress.XtraPrinting.XlsExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text });
            else
                this.CodeList_TableView.ExportToXls(sFilePath, new DevExpress.XtraPrinting.XlsExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text });
            #endregion


        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reloads using the date currently in the search editor.
        /// </summary>
        private void button_Search_Year_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.mUser_FinanceDate_Init(true);
        }

        /// <summary>
        /// Opens the panel prefilled from App._BudgetDefineDateStart; textEdit_BudgetDefYear holds
        /// the month and textEdit_BudgetDefMonth holds the day.
        /// </summary>
        private void button_Show_BudgetPeriodDefine_Click(object sender, RoutedEventArgs e)
        {
            this.grid_BudgetPeriodDefine.Visibility = System.Windows.Visibility.Visible;
            this.textEdit_BudgetDefYear.Text = App._BudgetDefineDateStart.ToString("MM");
            this.textEdit_BudgetDefMonth.Text = App._BudgetDefineDateStart.ToString("dd");
            this.textEdit_BudgetDefYear.Focus();
        }

        /// <summary>
        /// Throws away the typed values by restoring the saved month and day, then hides the panel.
        /// </summary>
        private void Button_Cancel_BudgetPeriodDefineDay_Click(object sender, RoutedEventArgs e)
        {
            this.textEdit_BudgetDefYear.Text = App._BudgetDefineDateStart.ToString("MM");
            this.textEdit_BudgetDefMonth.Text = App._BudgetDefineDateStart.ToString("dd");
            this.grid_BudgetPeriodDefine.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// After a Yes answer, stores a new period start in the "BGDAYMONTH" code row, recomputes
        /// the App period fields and rebuilds the page.
        /// </summary>
        private void Button_Update_BudgetPeriodDefineDay_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("회계 기준일을 설정 하시겠습니까?", "", MessageBoxButton.YesNo);

            if (result != MessageBoxResult.Yes)
                return;

            // Quote characters are stripped before the emptiness check, so input made only of
            // quotes and spaces counts as empty.
            if (string.IsNullOrWhiteSpace(this.textEdit_BudgetDefYear.Text.Trim().Replace("'", "")))
            {
                MessageBox.Show("회계 기준 월을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_BudgetDefYear.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(this.textEdit_BudgetDefMonth.Text.Trim().Replace("'", "")))
            {
                MessageBox.Show("회계 기준 월을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textEdit_BudgetDefMonth.Focus();
                return;
            }

            // Text that is not a number becomes 0, so the range checks below reject it with the
            // same message as an out-of-range value.
            int month;
            if (!int.TryParse(textEdit_BudgetDefYear.Text.Trim(), out month))
                month = 0;
            int day;
            if (!int.TryParse(textEdit_BudgetDefMonth.Text.Trim(), out day))
                day = 0;

            if (month < 1 || month > 12)
            {
                MessageBox.Show("1월부터 12월까지 입력 가능합니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The day range does not depend on the month. Month 4 with day 31 passes this check,
            // but the DateTime constructor below throws, the catch shows the failure message and
            // nothing is stored.
            if (day < 1 || day > 31)
            {
                MessageBox.Show("1일부터 31일까지 입력 가능합니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                // Built in today's year; only its month and day are read back by
                // mUser_Collection_Init.
                DateTime? dt = new DateTime(App.appDateTimeNowInit.Year, int.Parse(textEdit_BudgetDefYear.Text.ToString()), int.Parse(textEdit_BudgetDefMonth.Text.ToString()));
                App.dbCmdHelper.mCodeDefine_Update("BGDAYMONTH", null, null, null, null, dt, null, null);

                App._BudgetDefineDateStart = new DateTime(dt.Value.Year, dt.Value.Month, dt.Value.Day);
                App._BudgetDefineDateEnd = App._BudgetDefineDateStart.AddMonths(12).AddDays(-1);

                App._BudgetDefineDiffYear = 0;
                // A period that does not start on January 1 ends in the next year, so both ends
                // move back one year and App._BudgetDefineDiffYear becomes -1 for
                // mUser_FinanceDate_Init. For example, 03-01 in 2024 turns 2024-03-01 to
                // 2025-02-28 into 2023-03-01 to 2024-02-29, while 01-01 keeps 2024-01-01 to
                // 2024-12-31 with offset 0.
                if(App._BudgetDefineDateStart.Year < App._BudgetDefineDateEnd.Year)
                {
                    App._BudgetDefineDateStart = App._BudgetDefineDateStart.AddYears(-1);
                    App._BudgetDefineDateEnd = App._BudgetDefineDateEnd.AddYears(-1);
                    App._BudgetDefineDiffYear = -1;
                }
                
                MessageBox.Show("회계기준일이 변경되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

                // The refresh reruns fUserInitControl. That reloads the start and end from the
                // code row without the one-year shift and resets the search year to today, while
                // the offset set here is kept.
                button_c_reflash_Click(button_c_reflash_1, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("회계기간 설정에 실패하였습니다.\n화면을 닫고 다시 시도하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// Cell Value Change 시 
        /// 해당 셀의 금액 체크후 예산을 저장한다.
        /// 그리고, 예산부분도 재계산 하여 뿌려준다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodeList_TableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // When no data row lies behind the edit, the edit is committed and refused with a
            // warning.
            if (e.Row == null)
            {
                CodegridControl.View.CommitEditing();
                MessageBox.Show("수정하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DataRow dr = null;
            try
            {
                dr = ((DataRowView)e.Row).Row;

                // The column is chosen by its Name; only the two budget amount columns lead to a
                // save.
                switch (e.Column.Name)
                {
                    case "gridColumn_BA_AMOUNT":
                    case "gridColumn_BA_AMOUNT_InCome":
                        {
                            decimal amount;

                            // Null, DBNull or non-decimal input puts the old value back into
                            // BA_AMOUNT and returns before any database call.
                            if (e.Value == null || e.Value == DBNull.Value || !decimal.TryParse((e.Value).ToString(), out amount))
                            {
                                MessageBox.Show("금액을 입력하여 주세요");
                                dr["BA_AMOUNT"] = e.OldValue;
                                return;
                            }

                            //===============================
                            // 예산비 항목 저장
                            //-------------------------------
                            dbCmdBudget.mBudget_Account_Update(dr);

                            // 예산사용 항목 저장 : 필요한 경우.
                            dbCmdBudget.mBudget_Used_Process(dr);

                            // 수입 지출 부분 재 계산
                            mUser_Finance_Budget_InOut_Update();

                            // The row update, used-amount processing and yearly update have run
                            // above; the edit is then committed and the whole page reloaded so the
                            // labels show the new amount.
                            CodegridControl.View.CommitEditing();
                            this.mUser_FinanceDate_Init(false);

                            break;
                        }
                    // Edits in any other column are refused with a warning.
                    default:
                        {
                            dr["BA_AMOUNT"] = e.OldValue;
                            MessageBox.Show("예산금액 항목만 수정가능합니다.");
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                // On failure, BA_AMOUNT is restored only when the failing column is
                // gridColumn_BA_AMOUNT; the row edit on CodegridControl's view is then cancelled
                // and the error text shown.
                switch (e.Column.Name)
                {
                    case "gridColumn_BA_AMOUNT":
                        dr["BA_AMOUNT"] = e.OldValue;
                        break;
                }

                CodegridControl.View.CancelRowEdit();
                MessageBox.Show("수정에 실패하였습니다.  잠시후 다시 시도 하여주세요 \n\n" + ex.Message);
            }
        }

        private void dateEdit_Search_YEAR_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the search date reloads the period, except when the key state is Toggled.
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                mUser_FinanceDate_Init(true);
            }
        }

        private void dateEdit_BtnInfo_Reflash_Search_YEAR_Click(object sender, RoutedEventArgs e)
        {
            this.mUser_FinanceDate_Init(true);
        }

        private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter is passed as text to fConvert_ToDayTo_XX with the
            // current search date, and result[0] becomes the new search value; a button without a
            // parameter does nothing.
            object obj = (sender as Button).CommandParameter;
            if (obj == null)
            {
                return;
            }

            DateTime dateOrigine = this.dateEdit_Search_YEAR.DateTime;
            string[] result = CommUtility.fConvert_ToDayTo_XX(obj.ToString(), dateOrigine);
            this.dateEdit_Search_YEAR.EditValue = result[0];


            this.Dispatcher.BeginInvoke(new ThreadStart(delegate
            {

            }), DispatcherPriority.ApplicationIdle);

            try
            {
                // The control is disabled during the reload and re-enabled in finally even when
                // loading throws; errors are shown in a message box.
                this.IsEnabled = false;

                mUser_FinanceDate_Init(true);
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// Reruns the full initialization, which creates new data sets, rebinds both grids and
        /// resets the search year to today.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(delegate
                {

                }), DispatcherPriority.Normal);

                fUserInitControl();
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


    }
}
