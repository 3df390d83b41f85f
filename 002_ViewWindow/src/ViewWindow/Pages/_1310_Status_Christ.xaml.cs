/*
 * Fills a dashboard with member statistics and with income, expense and budget figures, using
 * database queries to load its charts and text blocks. The constructor and the refresh button both
 * run fUserInitControl. It binds the chart tables, stores the database's current date in shared
 * state, and loads member counts plus the week's birthday, registration and attendance counts. It
 * then loads the income, expense and budget totals. Datasets and tables are created the first time
 * they are needed and kept, so each refresh clears and refills the same tables the charts are
 * already bound to.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// User Control : 1310_Status_Christ (최종 보고서 누계보고)
    /// </summary>
    public partial class _1310_Status_Christ : UserControl
    {
        #region " 내부 변수 정의 "

        /// <summary>
        /// Report dataset. Only its Finance_InOut_Static table is taken, and that goes into
        /// dsInOutReport.
        /// </summary>
        DsDataReport dsReport;

        DataTable dsInOutReport;

        DsUCMS dsUcmsCode;

        /// <summary>
        /// Holds the member chart tables. Each dtChart_* field below is one of its tables, looked
        /// up by name once.
        /// </summary>
        DsChartControl dsChartData;
        DataTable dtChart_All;
        DataTable dtChart_AllAge;
        DataTable dtChart_AllGender;
        DataTable dtChart_Duty;
        DataTable dtChart_Gender1;
        DataTable dtChart_Gender2;

        DsUCMS dsUcms;
        /// <summary>
        /// Budget command helper, created on the first summary load over App.dbConnectDataHelper
        /// and reused on every refresh.
        /// </summary>
        DbCmdHelper_Budget dbCmdBudget;

        /// <summary>
        /// Dataset whose income and expense tables serve as scratch tables: each date-range sum
        /// clears and refills them.
        /// </summary>
        DsChartControl dsChartSummary;
        DataTable dtChartSummary_Expose;
        DataTable dtChartSummary_Incom;
        #endregion


        #region " 윈도우 이벤트 처리 "

        /// <summary>
        /// 메인 유저 컨트롤 생성 처리
        /// </summary>
        public _1310_Status_Christ()
        {
            InitializeComponent();

            fUserInitControl();
        }
        #endregion

        #region " 각종 User Method "


        /// <summary>
        /// 사용자 컨트롤 초기화
        /// </summary>
        void fUserInitControl()
        {
            // A new report dataset is built on every call, so after a refresh dsInOutReport refers
            // to a fresh table.
            dsReport = new DsDataReport();
            dsInOutReport = dsReport.Finance_InOut_Static;

            mUser_Init_ChristData();
            // Must run before the statistics load, because it stores the database's current date
            // in App.appDateTimeNowInit and the weekly range there is derived from that value.
            mUser_SearchField_Init();
            mUser_Statics_Christ_Select();//출력관련
            mUser_Statics_Christ_Select();//출력관련
            mUser_Summary_InExpose_Budget_Select();
        }
       
        /// <summary>
        /// Refreshes the shared current date from the database. It then sets the year editor to the
        /// first value of the "ToYear" range computed from the editor's own current date, not from
        /// the shared date.
        /// </summary>
        private void mUser_SearchField_Init()
        {
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            string[] dates = CommUtility.fConvert_ToDayTo_XX("ToYear", dateEdit_Search_Year.DateTime);
            dateEdit_Search_Year.EditValue = dates[0];
        }

        /// <summary>
        /// Resets the budget, income, expense and weekly-count text blocks to "0" or empty.
        /// </summary>
        private void mUser_ClearView()
        {
            textblock_to_budget_all.Text = "0";
            textblock_to_budget_all_using.Text = "0";
            textblock_to_budget_all_left.Text = "0";
            textblock_to_budget_all_left_Over.Text = "";
            textblock_to_budget_income.Text = "0";
            textblock_to_income.Text = "0";
            textblock_to_budget_income_left.Text = "0";
            textblock_to_budget_income_left_Over.Text = "";
            textblock_to_budget_expose.Text = "0";
            textblock_to_expose.Text = "0";
            textblock_to_expose_left.Text = "0";
            textblock_to_expose_left_Over.Text = "";
            textblock_to_income2.Text = "";
            textblock_to_expose2.Text = "";

            textBlock_to_new.Text = "";
            textBlock_to_birthday.Text = "";
            textBlock_to_attendee.Text = "";

            textblock_to_budget_expose_rate.Text = "";
            textblock_to_budget_income.Text = "";
        }
        /// <summary>
        /// Creates the chart dataset and looks up its tables only while they are null, so repeated
        /// refreshes keep the same table objects. The three bar series are bound to the DefaultView
        /// of their tables. A DataView follows its table, so later Clear and refill calls show up
        /// in the charts without rebinding.
        /// </summary>
        private void mUser_Init_ChristData()
        {
            if (dsUcmsCode == null)
            {
                dsUcmsCode = new DsUCMS();
            }
            if (dsChartData == null)
            {
                dsChartData = new DsChartControl();
            }
            if (dtChart_All == null)
            {
                dtChart_All = dsChartData.Tables["Christ_Member_AllCount"];
            }
            if (dtChart_AllAge == null)
            {
                dtChart_AllAge = dsChartData.Tables["Christ_Gender_Acount1"];
            }
            if (dtChart_AllGender == null)
            {
                dtChart_AllGender = dsChartData.Tables["Christ_Gender_Acount2"];
            }
            if (dtChart_Duty == null)
            {
                dtChart_Duty = dsChartData.Tables["Christ_Duty_Account"];
            }
            if (dtChart_Gender1 == null)
            {
                dtChart_Gender1 = dsChartData.Tables["Christ_Gender_Acount3"];
            }
            if (dtChart_Gender2 == null)
            {
                dtChart_Gender2 = dsChartData.Tables["Christ_Gender_Acount4"];
            }
            bar2DSeries2D_1.DataSource = dtChart_Gender1.DefaultView;
            bar2DSeries2D_2.DataSource = dtChart_Gender2.DefaultView;
            bar2DSeries2D_3.DataSource = dtChart_Duty.DefaultView;


        }
        /// <summary>
        /// Shows the two age-by-gender series and hides the duty series, then clears and refills
        /// every chart table from the database. The two age-by-gender tables get the same query
        /// with a different gender label, and the duty query passes null as its second argument.
        /// </summary>
        private void mUser_Statics_Christ_Select()
        {
            bar2DSeries2D_1.Visible = true;
            bar2DSeries2D_2.Visible = true;
            bar2DSeries2D_3.Visible = false;

            dtChart_All.Clear();
            App.dbCmdHelper.mChrist_Get_AllMember(dtChart_All);

            dtChart_AllGender.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllGender(dtChart_AllGender);

            dtChart_AllAge.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAge(dtChart_AllAge);

            dtChart_Gender1.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(dtChart_Gender1, "남성");

            dtChart_Gender2.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(dtChart_Gender2, "여성");

            dtChart_Duty.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllDuty(dtChart_Duty, null);

            // Shows TOT_COUNT from the first row with thousands separators, so 1234 becomes
            // "1,234". With no row, "0" is shown instead.
            if (dtChart_All.Rows.Count > 0)
            {
                textBlock_cnt_all_christ.Text = string.Format("{0:#,0}", dtChart_All.Rows[0]["TOT_COUNT"]);
            }
            else
            {
                textBlock_cnt_all_christ.Text = "0";
            }

            // Both ends of this week range are later parsed with DateTime.Parse, so the helper
            // must return parseable date strings.
            string[] dates = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            // For a string in yyyy-MM-dd form, characters 5 to 9 are MM-dd, and dropping the dash
            // leaves MMdd. That key goes to the birthday count together with the lunar month-day
            // strings of the same two dates.
            string monthDayStart = dates[0].Substring(5, 5).Replace("-", "");
            string monthDayEnd = dates[1].Substring(5, 5).Replace("-", "");

            DateTime d1 = DateTime.Parse(dates[0]);
            string lunaDate1 = CommUtility.fConvertLunaToKorea_MonthDay(d1);

            DateTime d2 = DateTime.Parse(dates[1]);
            string lunaDate2 = CommUtility.fConvertLunaToKorea_MonthDay(d2);



            int bCnt = App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor(monthDayStart, monthDayEnd, lunaDate1, lunaDate2);
            textBlock_to_birthday.Text = bCnt.ToString("#,##0");

            // The new-registration count uses the full start and end strings of the week, not the
            // MMdd keys.
            int nCnt = App.dbCmdHelper.mChrist_Count_Registed_DateFrom(dates[0], dates[1]);
            textBlock_to_new.Text = nCnt.ToString("#,##0");

            // The attendance query returns an array, and only its first element is displayed.
            int[] attendCnt = App.dbCmdHelper.mChrist_Count_Attend_DateFrom(dates[0], dates[1]);
            textBlock_to_attendee.Text = attendCnt[0].ToString("#,##0");
        }


        /// <summary>
        /// Sums income and expense for the year and the week and shows them with the weekly net. It
        /// then loads the budget row of the current budget year and shows, for income, expense and
        /// both combined, the remaining amount, the usage rate and an under or over label.
        /// </summary>
        private void mUser_Summary_InExpose_Budget_Select()
        {
            if (dbCmdBudget == null)
            {
                dbCmdBudget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            }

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
            if (dtChartSummary_Expose == null)
            {
                dtChartSummary_Expose = dsChartSummary.Tables["FinanceExpose_AccountOfYear"];
            }


            // Rereads the database date so the ranges below are current even when this runs on a
            // later refresh.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            decimal amountExpose = 0;
            decimal amountExpose2 = 0;

            decimal amountIncom = 0;
            decimal amountIncom2 = 0;

            // Each array holds the start and end strings of one range, passed on as dayStart and
            // dayEnd.
            string[] dates1 = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
            string[] dates2 = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
            string[] dates3 = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);

            // 수입 상황 
            amountIncom = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, dates1[0], dates1[1]);
            mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, dates2[0], dates2[1]);
            // The shared income table is cleared by every call, so after these three calls it
            // holds only the week's data. amountIncom keeps the year sum and amountIncom2 the week
            // sum.
            amountIncom2 = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, dates3[0], dates3[1]);

            // 지출 상황 보고
            amountExpose = mUser_Summary_Date_Import_Select("out", dtChartSummary_Expose, dates1[0], dates1[1]);
            mUser_Summary_Date_Import_Select("out", dtChartSummary_Expose, dates2[0], dates2[1]);
            amountExpose2 = mUser_Summary_Date_Import_Select("out", dtChartSummary_Expose, dates3[0], dates3[1]);

            //수입,지출,차이 표시 
            textblock_to_income.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amountIncom);
            textblock_to_income2.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amountIncom2);

            textblock_to_expose.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amountExpose);
            textblock_to_expose2.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amountExpose2);

            // Weekly net is week income minus week expense. For example, 500 in and 320 out shows
            // 180.
            textblock_to_summ.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amountIncom2 - amountExpose2);

            //------------------------------------------------------------------------
            //예산 내역관리 
            //------------------------------------------------------------------------
            decimal totalBudget_Out = 0;
            decimal totalBudget_In = 0;
            decimal remainderBudget_Out = 0;
            decimal remainderBudget_In = 0;

            decimal usingRateBudget_Out = 0;
            decimal usingRateBudget_In = 0;

            //// 금년 입력 예산 설정 ============ 시작
            DateTime date1 = App.appDateTimeNowInit;

            // The budget period starts in this calendar year on the configured month and day,
            // shifted by _BudgetDefineDiffYear years. It ends one day before twelve months later.
            // With month 3, day 1 and a shift of 0, the period ends in February of the next year,
            // so that year's budget row is requested. With month 1, day 1, the period ends in the
            // same year.
            DateTime ddateStart = new DateTime(date1.Year, App._BudgetDefineDateStart.Month, App._BudgetDefineDateStart.Day).AddYears(App._BudgetDefineDiffYear);
            DateTime ddateEnd = ddateStart.AddMonths(12).AddDays(-1);

            ArrayList getYear = new ArrayList();
            getYear.Add(ddateEnd.Year);

            // The table is cleared before filling, so a year with no budget row leaves both totals
            // at zero.
            DataTable dt = dsUcms.Tables["BUDGET_MASTER"];
            dt.Clear();
            dbCmdBudget.mBudget_Select(dsUcms, false, getYear);
            if (dt.Rows.Count > 0)
            {
                // TryParse leaves a total at zero when the column is null or not numeric.
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET"].ToString(), out totalBudget_Out);
                decimal.TryParse(dt.Rows[0]["BM_TOTAL_BUDGET_IN"].ToString(), out totalBudget_In);
            }
            //금년 입력 예산 설정 ============ 끝
            //잔여 예산 
            remainderBudget_In = totalBudget_In - amountIncom;
            // A remainder is positive while under budget and negative once the budget is exceeded.
            // The display code below removes the sign.
            remainderBudget_Out = totalBudget_Out - amountExpose;

            // 예산 사용 율
            if (totalBudget_In == 0)
            {
                usingRateBudget_In = 0;
            }
            else
            {
                // For example, 300 received against a budget of 1200 gives 25. The zero check
                // above avoids the DivideByZeroException that decimal division by zero raises.
                usingRateBudget_In = (amountIncom / totalBudget_In) * 100;
            }

            if (totalBudget_Out == 0)
            {
                usingRateBudget_Out = 0;
            }
            else
            {
                usingRateBudget_Out = (amountExpose / totalBudget_Out) * 100;
            }


            textblock_to_budget_income.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(totalBudget_In);
            // Each budget line has three cases. A zero budget shows 0 with a blank label. Within
            // budget shows the remainder labelled 미만. Over budget negates the remainder and labels
            // it 초과, so a budget of 1000 against 1200 shows 200 with 초과.
            if (totalBudget_In == 0)
            {
                textblock_to_budget_income_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0);
                textblock_to_budget_income_left_Over.Text = "";
            }
            else if (totalBudget_In >= amountIncom)
            {
                textblock_to_budget_income_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget_In);
                textblock_to_budget_income_left_Over.Text = "미만";
            }
            else
            {
                textblock_to_budget_income_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget_In * -1);
                textblock_to_budget_income_left_Over.Text = "초과";
            }
            // The "#,##0" format rounds the rate to a whole number, so 33.33 shows as "33%".
            textblock_to_budget_income_rate.Text = usingRateBudget_In.ToString("#,##0") + "%";


            textblock_to_budget_expose.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(totalBudget_Out);
            if (totalBudget_Out == 0)
            {
                textblock_to_expose_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0);
                textblock_to_expose_left_Over.Text = "";
            }
            else if (totalBudget_Out >= amountExpose)
            {
                textblock_to_expose_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget_Out);
                textblock_to_expose_left_Over.Text = "미만";
            }
            else
            {
                textblock_to_expose_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget_Out * -1);
                textblock_to_expose_left_Over.Text = "초과";
            }
            textblock_to_budget_expose_rate.Text = usingRateBudget_Out.ToString("#,##0") + "%";

            //총예산 , 사용 , 잔여 예산 
            decimal totalBudget = totalBudget_In + totalBudget_Out;
            // The combined figures add the income and expense budgets, and also add the income and
            // expense year totals. For example, budgets of 1000 and 800 with year amounts of 600
            // and 500 give a total of 1800, 1100 used and 700 left, labelled 미만.
            decimal usingBudget = amountIncom + amountExpose;
            decimal remainderBudget = totalBudget - usingBudget;

            textblock_to_budget_all.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(totalBudget);
            textblock_to_budget_all_using.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(usingBudget);

            if (totalBudget == 0)
            {
                textblock_to_budget_all_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0);
                textblock_to_budget_all_left_Over.Text = "";
            }
            else if (totalBudget >= usingBudget)
            {
                textblock_to_budget_all_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget);
                textblock_to_budget_all_left_Over.Text = "미만";
            }
            else
            {
                textblock_to_budget_all_left.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(remainderBudget * -1);
                textblock_to_budget_all_left_Over.Text = "초과";
            }
        }
        /// <summary>
        /// Clears the given table and fills it with the income summary for "in" or the expense
        /// summary for "out" over the range. It then returns TOT_AMOUNT_SUM from the first row. Any
        /// other inout value runs no query and returns 0, as does an empty result or a blank sum. A
        /// non-blank, non-numeric sum makes Decimal.Parse throw a FormatException.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd)
        {
            dt.Clear();

            decimal amount = 0;

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, null, null, dayStart, dayEnd);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd);
                    break;
            }


            if (dt.Rows.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
                {
                    amount = Decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
                }
            }

            return amount;
        }

        /// <summary>
        /// Refresh rebuilds the report dataset and reruns every load, reusing the tables created on
        /// the first load.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            fUserInitControl();
        }

        private void button_Prn_b_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("준비중 입니다.");
        }

        #endregion

       
    }
}
