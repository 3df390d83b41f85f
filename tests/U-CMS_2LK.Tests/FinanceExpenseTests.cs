/*
 * These tests cover expense records in a shared database. ExpenseRow builds and inserts one
 * expense row, SelectExpenses reads rows back by period, account list and memo words, and
 * UpdateExpense stamps and saves an edited row. Each test creates its own uniquely named account
 * and puts its expenses in a year no other test here uses, so the period and account filters see
 * only that test's rows.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    [Collection(DbFixture.Name)]
    public class FinanceExpenseTests
    {
        // 지출 입력(_1203.mUser_Expense_Insert)
        internal static DataRow ExpenseRow(DateTime outDate, DataRow account, decimal amount, string comment)
        {
            // The row comes from a fresh typed table and is never added to it, so it stays
            // detached; only the insert call below stores it.
            DataRow drNew = new DsUCMS().FINANCE_EXPENSE.NewRow();
            drNew["FO_SEQ"] = DBNull.Value;
            drNew["FO_OUT_DATE"] = outDate;
            drNew["FO_REG_ADM_SEQ"] = 0;
            drNew["FO_AMOUNT"] = amount;
            // This chained assignment sets both FO_ORG_SEQ and FO_EXPENSE_TYPE to DBNull.
            drNew["FO_EXPENSE_TYPE"] = drNew["FO_ORG_SEQ"] = DBNull.Value;
            drNew["FO_ACCOUNT"] = account["CD_SEQ"];
            drNew["EXT_FO_ACCOUNT_FULL_TEXT"] = account["EXT_CD_TEXT"];
            drNew["FO_COMMENT"] = comment;
            drNew["FO_USED"] = true;
            drNew["FO_DEELTED"] = false;
            // FO_SEQ starts as DBNull and is replaced by the key the insert returns, so callers
            // can later delete this expense by its FO_SEQ.
            drNew["FO_SEQ"] = App.dbCmdHelper.mFinance_Expensee_Insert(drNew);
            return drNew;
        }

        // 지출 조회(_1203.m_Expense_Select): 기간, 계정, 내용
        static DataTable SelectExpenses(string from, string to, ArrayList accounts, ArrayList memo)
        {
            DsUCMS ds = new DsUCMS();
            // Only the period, the account list and the memo list are passed; every other filter
            // argument is null.
            App.dbCmdHelper.mFinance_Expense_Select(ds, false, null, null, null, null, from, to, null, null, null, null, accounts, null, memo);
            return ds.FINANCE_EXPENSE;
        }

        // 목록의 칸 수정과 수정 화면이 같이 거치는 길 (mUser_Import_Update, mUser_Expense_Update)
        static void UpdateExpense(DataRow row)
        {
            // The modification stamp and admin are written before saving, and every update writes
            // the same fixed FO_EXPENSE_TYPE value.
            row["FO_MOD_TIMESTAMP"] = DateTime.Now;
            row["FO_MOD_ADM_SEQ"] = 0;
            row["FO_EXPENSE_TYPE"] = 742;
            Assert.True(App.dbCmdHelper.mFinance_Expenset_Update(row) >= 0);
        }

        [Fact]
        public void ExpenseIsEnteredAndFound()
        {
            DataRow account = AccountConfigTests.AddAccount(20, "EX", "관리비FE1");
            // A negative amount is accepted and must read back unchanged as -4000.
            ExpenseRow(new DateTime(2047, 1, 3), account, -4000m, "전기요금 환급");

            // Single() fails unless exactly one row in January 2047 has this account and a memo
            // containing the word.
            DataRow saved = SelectExpenses("2047-01-01", "2047-01-31", new ArrayList { account["CD_SEQ"] }, new ArrayList { "환급" }).Rows.Cast<DataRow>().Single();
            Assert.Equal(-4000m, saved["FO_AMOUNT"]);
            Assert.Equal("관리비FE1", saved["EXT_FO_ACCOUNT_FULL_TEXT"]);
        }

        [Fact]
        public void ExpenseListIsEditedSummedAndDeleted()
        {
            DataRow account = AccountConfigTests.AddAccount(20, "EX", "선교비FE2");
            ExpenseRow(new DateTime(2048, 2, 1), account, 1000m, "선교지 후원");
            DataRow second = ExpenseRow(new DateTime(2048, 2, 2), account, 2000m, "교재");

            // The one-day range matches only the 1000 expense, because the 2000 one falls on the
            // next day.
            DataRow row = SelectExpenses("2048-02-01", "2048-02-01", null, null).Rows[0];
            row["FO_AMOUNT"] = 1500m;
            UpdateExpense(row);
            Assert.Equal(1500m, SelectExpenses("2048-02-01", "2048-02-01", null, null).Rows[0]["FO_AMOUNT"]);

            DataTable summary = new DsChartControl().FinanceExpose_OrganOfYear;
            App.dbCmdHelper.mFinance_Expense_Summary_PeriodDate(summary, new DateTime(2048, 2, 1), new DateTime(2048, 2, 28));
            // After the edit, the account's February total is 1500 + 2000 = 3500.
            Assert.Equal(3500m, summary.Select("TOT_ACCOUNT = '선교비FE2'")[0]["TOT_AMOUNT_SUM"]);
            DataTable total = new DsChartControl().FinanceExpose_AccountOfYear;
            App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(total, null, "2048-01-01", "2048-12-31", null);
            Assert.Equal(3500m, total.Rows[0]["TOT_AMOUNT_SUM"]);

            // 삭제(mUser_Import_Delete): 지운 행을 다시 지우면 0 건
            Assert.Equal(1, App.dbCmdHelper.mFinance_Expense_Delete(second["FO_SEQ"].ToString(), true));
            Assert.Equal(0, App.dbCmdHelper.mFinance_Expense_Delete(second["FO_SEQ"].ToString(), true));
            // Only the edited 1500 expense is left in February.
            Assert.Single(SelectExpenses("2048-02-01", "2048-02-28", null, null).Rows);

            // 계정별 합계: 지운 지출은 빼고, 연도 없이 부르면 기간과 부서 조건으로 (기간 밖 지출 하나, 지움 표시 하나)
            ExpenseRow(new DateTime(2048, 3, 1), account, 700m, "다음 달");
            // This inserts a 300 expense inside February and deletes it at once with the flag
            // false; the call must still report one row.
            Assert.Equal(1, App.dbCmdHelper.mFinance_Expense_Delete(ExpenseRow(new DateTime(2048, 2, 20), account, 300m, "취소")["FO_SEQ"].ToString(), false));
            DataTable byDate = new DataTable();
            // The columns are untyped, so the sums below parse each TOT_AMOUNT_SUM from text. The
            // expected 1500 excludes the deleted 2000 and 300 and the March 700.
            foreach (string c in "TOT_DEPTH_NX TOT_DEPTH TOT_ACCOUNT_SEQ TOT_ACCOUNT TOT_YEAR TOT_AMOUNT_SUM".Split(' ')) byDate.Columns.Add(c);
            App.dbCmdHelper.mFinance_OutSumarry_AccountToDate(byDate, null, null, "2048-02-01", "2048-02-28");
            Assert.Equal(1500m, byDate.Rows.Cast<DataRow>().Sum(r => decimal.Parse(r["TOT_AMOUNT_SUM"].ToString())));
            DataTable byYear = new DsChartControl().FinanceExpose_AccountOfYear;
            App.dbCmdHelper.mFinance_Out_Sumarry_AccountToYear(byYear, null, null, "2048-02-01", "2048-02-28", null, null, null);
            Assert.Equal(1500m, byYear.Rows.Cast<DataRow>().Sum(r => decimal.Parse(r["TOT_AMOUNT_SUM"].ToString())));
            // The table is cleared so that the next two calls must add no rows at all.
            byYear.Clear();
            App.dbCmdHelper.mFinance_Out_Sumarry_AccountToYear(byYear, "0", null, "2048-02-01", "2048-02-28", null, null, null);
            App.dbCmdHelper.mFinance_Out_Sumarry_AccountToYear(byYear, null, null, "2048-02-01", "2048-02-28", null, true, null);
            Assert.Empty(byYear.Rows);
        }

        [Fact]
        public void ExpenseIsEditedInDetail()
        {
            DataRow account = AccountConfigTests.AddAccount(20, "EX", "차량비FE3");
            DataRow other = AccountConfigTests.AddAccount(20, "EX", "식비FE3");
            ExpenseRow(new DateTime(2049, 3, 1), account, 100m, "주유");
            DataRow row = SelectExpenses("2049-03-01", "2049-03-01", null, null).Rows[0];

            // 수정 화면(_1202_Finance_Outcome_Detail.mUser_Expense_Update)
            row.BeginEdit();
            row["FO_OUT_DATE"] = new DateTime(2049, 3, 5);
            row["FO_AMOUNT"] = 120m;
            row["FO_COMMENT"] = "점심";
            row["FO_ACCOUNT"] = other["CD_SEQ"];
            UpdateExpense(row);
            row.EndEdit();

            // Filtering on the new date and the new account together proves that both changes were
            // stored.
            DataRow saved = SelectExpenses("2049-03-05", "2049-03-05", new ArrayList { other["CD_SEQ"] }, null).Rows.Cast<DataRow>().Single();
            Assert.Equal(120m, saved["FO_AMOUNT"]);
            Assert.Equal("점심", saved["FO_COMMENT"]);
        }
    }
}
