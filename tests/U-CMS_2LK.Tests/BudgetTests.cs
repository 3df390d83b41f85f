/*
 * Tests budgeting against actual figures and the fiscal base date setting. The budget test records
 * a 30000 expense and a 40000 income in 2050 and derives the fiscal period from the startup base
 * date. It then saves a budget amount twice through DbCmdHelper_Budget and checks balance, rate,
 * the stored yearly total and the yearly expense and income sums. The fiscal base date test
 * overwrites BGDAYMONTH, reads it back, and restores the previous value in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    [Collection(DbFixture.Name)]
    public class BudgetTests
    {
        readonly DbFixture fixture;

        public BudgetTests(DbFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void BudgetAmountIsSavedAgainstActuals()
        {
            DataRow account = AccountConfigTests.AddAccount(20, "EX", "교육비B1");
            FinanceExpenseTests.ExpenseRow(new DateTime(2050, 6, 1), account, 30000m, "교재");
            // Income goes to a separate group-18 account, so only the expense counts against the
            // group-20 budget row.
            FinanceIncomeTests.ImportRow(733, new DateTime(2050, 6, 1), AccountConfigTests.AddAccount(18, "OF", "감사헌금B1"), 40000m);

            // 예산/결산(_1204.mUser_FinanceDate_Init): 회계기간과 지출 계정 목록
            DateTime start = new DateTime(2050, App._BudgetDefineDateStart.Month, App._BudgetDefineDateStart.Day).AddYears(App._BudgetDefineDiffYear);
            DateTime end = start.AddMonths(12).AddDays(-1);
            DbCmdHelper_Budget budget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            DsUCMS ds = new DsUCMS();
            budget.mBudget_AccountDataSet_Cooke(ds, 2050, start, end, new List<string> { "20" });
            // Single requires exactly one budget row for the new account.
            DataRow row = ds.BUDGET_ACCOUNT.Select("BA_ACCOUNT = " + account["CD_SEQ"]).Single();
            Assert.Equal(30000m, row["EXT_EXPENSE_Amount"]);

            // 예산금액 칸 수정(CodeList_TableView_CellValueChanged): 처음은 새 행, 다음은 고침
            foreach (decimal amount in new[] { 100000m, 120000m })
            {
                row["BA_AMOUNT"] = amount;
                budget.mBudget_Account_Update(row);
                budget.mBudget_Used_Process(row);
                budget.mBudget_Update(2050);
                budget.mBudget_AccountDataSet_Cooke(ds, 2050, start, end, new List<string> { "20" });
                row = ds.BUDGET_ACCOUNT.Select("BA_ACCOUNT = " + account["CD_SEQ"]).Single();
                Assert.Equal(amount, row["BA_AMOUNT"]);
            }
            // Balance is 120000 − 30000 = 90000, and rate is 30000 / 120000 = 25 percent.
            Assert.Equal(90000m, row["EXT_EXPENSE_Balance"]);
            Assert.Equal(25, row["EXT_EXPENSE_Rate"]);
            using (var connection = new FbConnection(fixture.ConnectionString))
            {
                connection.Open();
                // The 2050 total equals this one account's amount, so the test expects no other
                // 2050 budget in the database.
                Assert.Equal(120000m, new FbCommand("select bm_total_budget from budget_master where bm_year = 2050", connection).ExecuteScalar());
            }

            // 현황: 지출 합계와 수입 합계(수입 구분 없이)
            DataTable used = new DsChartControl().FinanceExpose_AccountOfYear;
            App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(used, null, start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"));
            Assert.Equal(30000m, used.Rows[0]["TOT_AMOUNT_SUM"]);
            // Clearing the table keeps the income sum from sitting after the expense row, because
            // Rows[0] is read.
            used.Clear();
            App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(used, null, null, start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd"));
            Assert.Equal(40000m, used.Rows[0]["TOT_AMOUNT_SUM"]);
        }

        [Fact]
        public void FiscalBaseDateIsSavedAndReadBack()
        {
            // 회계기간 설정(Button_Update_BudgetPeriodDefineDay_Click) 후 화면 초기화(mUser_Collection_Init)가 읽는 값
            DataTable before = new DsUCMS.CODE_DEFINEDataTable();
            // The current row is kept so finally can write back its CD_DATE whether or not the
            // asserts pass.
            App.dbCmdHelper.mCodeDefine_Select(before, null, "BGDAYMONTH");
            try
            {
                App.dbCmdHelper.mCodeDefine_Update("BGDAYMONTH", null, null, null, null, new DateTime(App.appDateTimeNowInit.Year, 3, 1), null, null);
                DataTable after = new DsUCMS.CODE_DEFINEDataTable();
                App.dbCmdHelper.mCodeDefine_Select(after, null, "BGDAYMONTH");
                // CD_DATE is parsed from its string form, and only month and day are compared,
                // since the year comes from the startup time.
                DateTime saved = DateTime.Parse(after.Rows[0]["CD_DATE"].ToString());
                Assert.Equal((3, 1), (saved.Month, saved.Day));
                Assert.Equal("회계기준일", after.Rows[0]["CD_TEXT"]);
            }
            finally
            {
                App.dbCmdHelper.mCodeDefine_Update("BGDAYMONTH", null, null, null, null, (DateTime)before.Rows[0]["CD_DATE"], null, null);
            }
        }
    }
}
