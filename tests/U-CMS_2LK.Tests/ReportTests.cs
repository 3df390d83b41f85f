/*
 * Covers the data-layer calls behind the dashboard and the finance report screens. Account, Income
 * and Expense are shared helpers, also called by PrintDataTests, that create an account code and
 * enter income or expense vouchers through the FinanceIncomeTests and FinanceExpenseTests helpers.
 * Each finance test then reads monthly, quarterly and yearly totals back and checks them against
 * the amounts it entered. The dashboard test compares counts before and after inserting one
 * member, since other members may already exist in the shared database.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 보고서 화면(교인현황 1310, 재정보고서 1302, 수입 1307, 지출 1308)이 부르는 데이터 계층.
    // 각 테스트는 다른 테스트가 쓰지 않는 해(2032~2034)에 자기 계정과 전표를 넣는다.
    // (1310/1302 의 연/월/주 수입·지출 합계 호출 모양은 BudgetTests 가 본다.)
    [Collection(DbFixture.Name)]
    public class ReportTests
    {
        /// <summary>
        /// cddSeq 20 creates an EX account; any other value creates an OF account.
        /// </summary>
        internal static DataRow Account(int cddSeq, string text) => AccountConfigTests.AddAccount(cddSeq, cddSeq == 20 ? "EX" : "OF", text);

        /// <summary>
        /// importType selects the voucher type (733 offering, 734 income, as the report test's
        /// comment puts it); debtor ties the entry to a member for donor sums and is stored as
        /// DBNull when omitted.
        /// </summary>
        internal static void Income(int importType, string day, DataRow account, decimal amount, object debtor = null) =>
            FinanceIncomeTests.ImportRow(importType, DateTime.Parse(day), account, amount, r => r["FI_DEBTOR_CM_SEQ"] = debtor ?? DBNull.Value);

        internal static void Expense(string day, DataRow account, decimal amount) => FinanceExpenseTests.ExpenseRow(DateTime.Parse(day), account, amount, null);

        /// <summary>
        /// Sums TOT_COUNT over every row with that label and gives 0 when none match, so a bucket
        /// absent before the insert does not throw.
        /// </summary>
        static int Count(DataTable chart, string account) => chart.Select("TOT_ACCOUNT = '" + account + "'").Sum(r => Convert.ToInt32(r["TOT_COUNT"]));

        [Fact]
        public void DashboardChartsAndBirthdaysCountTheNewMember()
        {
            // 1310: 남성 연령대 차트(bar2DSeries2D_1 = Christ_Gender_Acount3)와 금주 생일 (양력 MMdd 시작/끝, 음력 MMdd 시작/끝)
            DataTable male = new DsChartControl().Tables["Christ_Gender_Acount3"];
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(male, "남성");
            // These counts are baselines; the assertions check only an increase of one.
            int before = Count(male, "30대");
            // The arguments are the solar MMdd start and end, then the lunar start and end.
            int birthdays = App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0101", "0107", "1201", "1207");

            DataRow member = new DsUCMS().CHRIST_MEMBER.NewRow();
            member["CM_REGISTER_DATETIME"] = DateTime.Now;
            member["CM_NAME"] = "현황남";
            member["CM_GENDER"] = "남성";
            // yyyyMMdd for 3 January, 34 years before the current year, so the member is 33 or 34
            // and the test expects them in the 30대 bucket; 0103 also lies inside the solar window
            // 0101 to 0107.
            member["CM_BIRTHDAYN"] = (DateTime.Today.Year - 34) * 10000 + 103;
            // The BT10010 code marks the birthday as solar, so it counts in the solar window.
            member["CM_BIRTHDAY_CODE"] = App.dsUcmsSys.Tables["CHRIST_CODE"].Select("CD_CODE = 'BT10010'")[0]["CD_SEQ"];     // 양력
            member["CM_AGREE_EMAIL"] = member["CM_AGREE_SMS"] = member["CM_IS_MANAGER"] = member["CM_IS_DELETED"] = member["CM_ISCHRIST"] = false;
            App.dbCmdHelper.fChristMemberInsert(member);

            // Cleared before refilling so the new counts are not added to the rows already there.
            male.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(male, "남성");
            Assert.Equal(before + 1, Count(male, "30대"));
            Assert.Equal(birthdays + 1, App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0101", "0107", "1201", "1207"));
            // 차트 대역은 첫 글자 열을 인수, 첫 숫자 열을 값으로 그린다
            Assert.Equal(new[] { typeof(string), typeof(long) }, new[] { male.Columns["TOT_ACCOUNT"].DataType, male.Columns["TOT_COUNT"].DataType });

            DataTable all = new DsChartControl().Tables["Christ_Member_AllCount"];
            App.dbCmdHelper.mChrist_Get_AllMember(all);
            // At least the member just inserted must be counted.
            Assert.True(Convert.ToInt32(all.Rows[0]["TOT_COUNT"]) >= 1);
        }

        [Fact]
        public void IncomeExpenseReportListsAccountsAndTotals()
        {
            DataRow offering = Account(18, "보고헌금");
            DataRow spend = Account(20, "보고지출");
            Income(733, "2032-05-03", offering, 20000m);
            Income(734, "2032-05-04", offering, 7000m);
            Expense("2032-05-05", spend, 4000m);

            DsDataReport dsReport = new DsDataReport();
            // Fills Finance_InOut_Static for May 2032 with account rows and a SUM row.
            App.dbCmdHelper.mFinance_Statics_InOut(dsReport, "2032-05-01", "2032-05-31");

            // 1302 의 합계: 헌금(in_ex_type 733), 수입(734), 그리고 SUM 줄
            DataTable report = dsReport.Finance_InOut_Static;
            // Sums one column over the rows that match a RowFilter expression.
            Func<string, string, decimal> sum = (filter, column) => new DataView(report, filter, "", DataViewRowState.CurrentRows).Cast<DataRowView>().Sum(r => Convert.ToDecimal(r[column]));
            Assert.Equal(new[] { 20000m, 7000m, 27000m, 4000m },
                new[] { sum(" in_ex_type='733'", "in_ex_Amount"), sum(" in_ex_type='734'", "in_ex_Amount"), sum(" column_type='SUM'", "in_ex_Amount"), sum(" column_type='SUM'", "out_ex_Amount") });
            // The first row holds the income account and the expense account side by side.
            Assert.Equal(new object[] { "보고헌금", "보고지출" }, new[] { report.Rows[0]["in_c1_text"], report.Rows[0]["out_c1_text"] });
        }

        [Fact]
        public void IncomeReportGivesTheQuarterPrintItsData()
        {
            DataRow account = Account(18, "분기헌금");
            Income(733, "2033-02-06", account, 12000m);
            Income(733, "2033-08-07", account, 8000m);
            DbCmdHelper_Budget budget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            DataRow budgetRow = new DsUCMS().BUDGET_ACCOUNT.NewRow();
            // An income-side budget of 50000 for the account; mBudget_Update(2033) then yields the
            // 50000 read back from BUDGET_MASTER as BM_TOTAL_BUDGET_IN.
            budgetRow["BA_YEAR"] = 2033; budgetRow["BA_ACCOUNT"] = account["CD_SEQ"]; budgetRow["BA_AMOUNT"] = 50000m; budgetRow["BA_ACCOUNT_IO_TYPE"] = 0;
            budget.mBudget_Account_Update(budgetRow);
            budget.mBudget_Update(2033);

            // 1307 (조회 = 고른 해): MonthIn(dt_List, false, 해, null, null), ..._Summary(false, 해, null, null), 예산 mBudget_Select(ds, false, [해, 해])
            DataTable list = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            // With null start and end dates the whole year is read.
            App.dbCmdHelper.mFinance_Statics_MonthIn(list, false, "2033", null, null);
            Hashtable summary = App.dbCmdHelper.mFinance_Statics_MonthIn_Summary(false, "2033", null, null);
            DsUCMS ds = new DsUCMS();
            budget.mBudget_Select(ds, false, new ArrayList { 2033, 2033 });

            // f20_1308_ExpensesReport.fUser_SetData(제목, list, summary, 예산, 분기, false) 가 읽는 칸
            DataRow row = list.Rows.Cast<DataRow>().Single();
            // rate is the total against the budget: 20000 / 50000 = 40 percent.
            Assert.Equal(new object[] { "분기헌금", 12000m, 8000m, 20000m, 50000m, 40 },
                new[] { "c1", "m2", "m8", "total_amount", "budget_amount", "rate" }.Select(c => row[c]));
            // February falls in q1 and h1 and August in q3 and h2, so each of these holds a single
            // entry.
            Assert.Equal(new[] { 12000m, 8000m, 12000m, 8000m }, new[] { "q1", "q3", "h1", "h2" }.Select(k => (decimal)summary[k]));
            Assert.Equal(20000m, App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2033-01-01", "2033-12-31")[0]);
            Assert.Equal(50000m, ds.BUDGET_MASTER.Rows[0]["BM_TOTAL_BUDGET_IN"]);
        }

        [Fact]
        public void ExpenseReportGivesTheQuarterPrintItsData()
        {
            DataRow account = Account(20, "분기지출");
            Expense("2034-11-08", account, 6000m);

            // 1308: MonthOut(dt_List, false, 해, null, null) 과 ..._Summary(false, 해, null, null)
            DataTable list = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            App.dbCmdHelper.mFinance_Statics_MonthOut(list, false, "2034", null, null);
            Hashtable summary = App.dbCmdHelper.mFinance_Statics_MonthOut_Summary(false, "2034", null, null);

            DataRow row = list.Rows.Cast<DataRow>().Single();
            // The November expense lands in m11 and, in the summary, in q4.
            Assert.Equal(new object[] { "분기지출", 6000m, 6000m }, new[] { "c1", "m11", "total_amount" }.Select(c => row[c]));
            Assert.Equal(6000m, (decimal)summary["q4"]);
            Assert.Equal(6000m, App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2034-01-01", "2034-12-31")[3]);
        }

        [Fact]
        public void YearReportsNeedAYearAndPeriod()
        {
            // An empty year is refused with an Exception whose message contains 0100, as is an
            // empty start date in the next call.
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.mFinance_Statics_MonthIn(App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet(), false, "", null, null));
            Assert.Contains("0100", e.Message);
            e = Assert.Throws<Exception>(() => App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("", "2034-12-31"));
            Assert.Contains("0100", e.Message);
        }
    }
}
