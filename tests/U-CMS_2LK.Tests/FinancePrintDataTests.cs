using System.Data;
using System.Linq;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 인쇄창이 받는 자료: R5 PrintOutConditions → f20_0713_ConditionsReport.fUser_SetData(dataList, dataHash),
    // R6/R7 FinanceCdvReportPage, _1312_Prn_Out_Expose_CDV → f20_1312_ExpenseCDV_Report.fUser_SetData(.., total, dataList, isExpense)
    [Collection(DbFixture.Name)]
    public class FinancePrintDataTests
    {
        const string From = "2003-07-07", To = "2003-07-13";     // 2003년 7월 2주차 (다른 테스트가 쓰지 않는 기간)

        public FinancePrintDataTests(DbFixture db)
        {
            using (var conn = new FbConnection(db.ConnectionString))
            {
                conn.Open();
                if ((long)new FbCommand("select count(*) from christ_code where cd_seq = 90001", conn).ExecuteScalar() > 0) return;
                foreach (string sql in new[]
                {
                    "insert into christ_code (cd_seq, cd_text, cd_tree_depth, cd_sort_no, cd_d1) values (90001, '헌금', 1, 1, 90001)",
                    "insert into christ_code (cd_seq, cd_text, cd_tree_depth, cd_sort_no, cd_d1, cd_d2) values (90002, '주일헌금', 2, 1, 90001, 90002)",
                    "insert into christ_code (cd_seq, cd_text, cd_tree_depth, cd_sort_no, cd_d1, cd_d2, cd_d3) values (90003, '1부', 3, 1, 90001, 90002, 90003)",
                    "insert into finance_import (fi_seq, fi_in_date, fi_amount, fi_account) values (next value for seq_finance_import, '2003-07-08', 10000, 90003)",
                    "insert into finance_import (fi_seq, fi_in_date, fi_amount, fi_account) values (next value for seq_finance_import, '2003-07-13', 5000, 90003)",
                    "insert into finance_import (fi_seq, fi_in_date, fi_amount, fi_account) values (next value for seq_finance_import, '2003-07-14', 7000, 90003)",
                    "insert into finance_expense (fo_seq, fo_out_date, fo_amount, fo_account) values (next value for seq_finance_expense, '2003-07-10', 3000, 90003)",
                })
                    new FbCommand(sql, conn).ExecuteNonQuery();
            }
        }

        [Fact]
        public void StatementPrintGetsTheWeeksAccountsAndSums()
        {
            decimal[] dataMonth = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(From, To);
            Assert.Equal(15000m, dataMonth[0]);     // b1
            Assert.Equal(3000m, dataMonth[3]);      // c1

            DsDataReport dsReport = new DsDataReport();
            App.dbCmdHelper.mFinance_Statics_InOut(dsReport, From, To);
            DataTable dataList = dsReport.Tables["Finance_InOut_Static"];

            DataRow sum = dataList.Select("column_type = 'SUM'").Single();
            Assert.Equal(15000m, (decimal)sum["in_ex_Amount"]);        // sumIn
            Assert.Equal(3000m, (decimal)sum["out_ex_Amount"]);        // sumOut
            DataRow row = dataList.Select("column_type = 'ACCOUNT'").Single();
            Assert.Equal(new object[] { "헌금", "주일헌금", "1부", 15000m, "헌금", "주일헌금", "1부", 3000m },
                new[] { "in_c1_text", "in_c2_text", "in_c3_text", "in_ex_Amount", "out_c1_text", "out_c2_text", "out_c3_text", "out_ex_Amount" }.Select(c => row[c]));
        }

        [Fact]
        public void IncomeVoucherPrintGetsTheWeeksAccounts()
        {
            DataTable dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            App.dbCmdHelper.mFinance_Statics_MonthIn(dataList, false, "2003", From, To);

            DataRow row = dataList.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "헌금", "주일헌금", "1부", 15000m }, new[] { "c1", "c2", "c3", "total_amount" }.Select(c => row[c]));
        }

        [Fact]
        public void ExpenseVoucherPrintGetsTheWeeksAccounts()
        {
            DataTable dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            App.dbCmdHelper.mFinance_Statics_MonthOut(dataList, false, "2003", From, To);

            DataRow row = dataList.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "헌금", "주일헌금", "1부", 3000m }, new[] { "c1", "c2", "c3", "total_amount" }.Select(c => row[c]));
        }
    }
}
