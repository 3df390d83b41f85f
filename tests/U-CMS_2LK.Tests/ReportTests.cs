using System;
using System.Collections;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 보고서 화면(R1 교인현황 1310, R2 재정보고서 1302, R3 수입 1307, R4 지출 1308)이 부르는 데이터 계층.
    // 각 테스트는 다른 테스트가 쓰지 않는 해(2032~2034)에 자기 계정과 전표를 넣는다.
    [Collection(DbFixture.Name)]
    public class ReportTests
    {
        // 재정 설정 화면처럼 계정(관) 하나를 넣는다: 18 헌금, 20 지출
        internal static int Account(int cddSeq, string text)
        {
            DataRow row = new DsUCMS().CHRIST_CODE.NewRow();
            row["CD_TEXT"] = text;
            row["CD_CDD_FK"] = cddSeq;
            row["CD_TREE_DEPTH"] = 1;
            row["CD_USED"] = true;
            row["CD_DELETED"] = false;
            return App.dbCmdHelper.mChristCode_Insert(row, "RP");
        }

        // 헌금(733)/수입(734) 입력 화면처럼 전표를 넣는다
        internal static void Income(int importType, string day, int account, decimal amount, object debtor = null)
        {
            DataRow row = new DsUCMS().FINANCE_IMPORT.NewRow();
            row["FI_IN_DATE"] = DateTime.Parse(day);
            row["FI_REG_ADM_SEQ"] = 0;
            row["FI_IMPORT_TYPE"] = importType;
            row["FI_AMOUNT"] = amount;
            row["FI_ACCOUNT"] = account;
            row["FI_DEBTOR_CM_SEQ"] = debtor ?? DBNull.Value;
            row["FI_USED"] = true;
            row["FI_DEELTED"] = false;
            App.dbCmdHelper.mFinance_Import_Insert(row);
        }

        // 지출 입력 화면처럼 전표를 넣는다
        internal static void Expense(string day, int account, decimal amount)
        {
            DataRow row = new DsUCMS().FINANCE_EXPENSE.NewRow();
            row["FO_OUT_DATE"] = DateTime.Parse(day);
            row["FO_REG_ADM_SEQ"] = 0;
            row["FO_AMOUNT"] = amount;
            row["FO_ACCOUNT"] = account;
            row["FO_USED"] = true;
            row["FO_DEELTED"] = false;
            App.dbCmdHelper.mFinance_Expensee_Insert(row);
        }

        // 예산 화면처럼 계정 예산을 넣고 그 해 예산 합계를 고친다 (io 1 = 지출 예산 BM_TOTAL_BUDGET, 0 = 수입 예산 BM_TOTAL_BUDGET_IN)
        static void Budget(int year, int account, decimal amount, int io)
        {
            DbCmdHelper_Budget budget = new DbCmdHelper_Budget(App.dbConnectDataHelper);
            DataRow row = new DsUCMS().BUDGET_ACCOUNT.NewRow();
            row["BA_YEAR"] = year;
            row["BA_ACCOUNT"] = account;
            row["BA_AMOUNT"] = amount;
            row["BA_ACCOUNT_IO_TYPE"] = io;
            budget.mBudget_Account_Update(row);
            budget.mBudget_Update(year);
        }

        static DataRow BudgetOf(int year)
        {
            DsUCMS ds = new DsUCMS();
            new DbCmdHelper_Budget(App.dbConnectDataHelper).mBudget_Select(ds, false, new ArrayList { year, year });
            return ds.BUDGET_MASTER.Rows[0];
        }

        static int Count(DataTable chart, string account)
        {
            return chart.Select("TOT_ACCOUNT = '" + account + "'").Select(r => Convert.ToInt32(r["TOT_COUNT"])).Sum();
        }

        [Fact]
        public void DashboardCountsMembersAndSumsTheFinancesAndBudget()
        {
            // 차트: 남성 연령대(bar2DSeries2D_1 = Christ_Gender_Acount3), 직분(Christ_Duty_Account)
            DataTable male = new DsChartControl().Tables["Christ_Gender_Acount3"];
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(male, "남성");
            int before = Count(male, "30대");
            // 금주 생일: 1310 은 (양력 시작 MMdd, 양력 끝, 음력 시작, 음력 끝) 으로 부른다
            int birthdays = App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0101", "0107", "1201", "1207");

            DataRow member = new DsUCMS().CHRIST_MEMBER.NewRow();
            member["CM_REGISTER_DATETIME"] = DateTime.Now;
            member["CM_NAME"] = "현황남";
            member["CM_GENDER"] = "남성";
            member["CM_BIRTHDAYN"] = (DateTime.Today.Year - 34) * 10000 + 103;
            member["CM_BIRTHDAY_CODE"] = 5;     // 양력 (BT10010)
            member["CM_AGREE_EMAIL"] = member["CM_AGREE_SMS"] = member["CM_IS_MANAGER"] = member["CM_IS_DELETED"] = member["CM_ISCHRIST"] = false;
            App.dbCmdHelper.fChristMemberInsert(member);

            male.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(male, "남성");
            Assert.Equal(before + 1, Count(male, "30대"));
            Assert.Equal(birthdays + 1, App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0101", "0107", "1201", "1207"));
            // 차트 대역은 첫 글자 열을 인수, 첫 숫자 열을 값으로 그린다
            Assert.Equal(typeof(string), male.Columns["TOT_ACCOUNT"].DataType);
            Assert.Equal(typeof(long), male.Columns["TOT_COUNT"].DataType);

            DataTable all = new DsChartControl().Tables["Christ_Member_AllCount"];
            App.dbCmdHelper.mChrist_Get_AllMember(all);
            Assert.True(Convert.ToInt32(all.Rows[0]["TOT_COUNT"]) >= 1);

            // 수입/지출 합계: 1310 은 (dt, null, null, 시작, 끝) 과 (dt, null, 시작, 끝) 로 부른다
            int account = Account(18, "현황헌금");
            Income(733, "2032-03-02", account, 10000m);
            Income(734, "2032-03-30", account, 5000m);
            Income(733, "2032-04-01", account, 9000m);
            Expense("2032-03-10", account, 3000m);

            DataTable income = new DsChartControl().Tables["FinanceIncome_AccountOfYear"];
            App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(income, null, null, "2032-03-01", "2032-03-31");
            Assert.Equal(15000m, Convert.ToDecimal(income.Rows[0]["TOT_AMOUNT_SUM"]));
            DataTable expose = new DsChartControl().Tables["FinanceExpose_AccountOfYear"];
            App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(expose, null, "2032-03-01", "2032-03-31");
            Assert.Equal(3000m, Convert.ToDecimal(expose.Rows[0]["TOT_AMOUNT_SUM"]));

            // 예산: mBudget_Select(ds, false, [회계년도])
            Budget(2032, account, 100000m, 1);
            Assert.Equal(100000m, Convert.ToDecimal(BudgetOf(2032)["BM_TOTAL_BUDGET"]));
        }

        [Fact]
        public void IncomeExpenseReportListsAccountsAndTotals()
        {
            int offering = Account(18, "보고헌금");
            int spend = Account(20, "보고지출");
            Income(733, "2032-05-03", offering, 20000m);
            Income(734, "2032-05-04", offering, 7000m);
            Expense("2032-05-05", spend, 4000m);

            DsDataReport dsReport = new DsDataReport();
            App.dbCmdHelper.mFinance_Statics_InOut(dsReport, "2032-05-01", "2032-05-31");

            // 1302 의 합계: 헌금(in_ex_type 733), 수입(734), 그리고 SUM 줄
            DataTable report = dsReport.Finance_InOut_Static;
            Assert.Equal(20000m, new DataView(report, " in_ex_type='733'", "", DataViewRowState.CurrentRows).Cast<DataRowView>().Sum(r => Convert.ToDecimal(r["in_ex_Amount"])));
            Assert.Equal(7000m, new DataView(report, " in_ex_type='734'", "", DataViewRowState.CurrentRows).Cast<DataRowView>().Sum(r => Convert.ToDecimal(r["in_ex_Amount"])));
            DataRowView sum = new DataView(report, " column_type='SUM'", "", DataViewRowState.CurrentRows)[0];
            Assert.Equal(27000m, sum["in_ex_Amount"]);
            Assert.Equal(4000m, sum["out_ex_Amount"]);
            Assert.Equal("보고헌금", report.Rows[0]["in_c1_text"]);
            Assert.Equal("보고지출", report.Rows[0]["out_c1_text"]);
        }

        [Fact]
        public void IncomeReportGivesTheQuarterPrintItsData()
        {
            int account = Account(18, "분기헌금");
            Income(733, "2033-02-06", account, 12000m);
            Income(733, "2033-08-07", account, 8000m);
            Budget(2033, account, 50000m, 0);

            // 1307: mFinance_Statics_MonthIn(dt_List, false, 해, null, null) 과 ..._Summary(false, 해, null, null)
            DataTable list = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            App.dbCmdHelper.mFinance_Statics_MonthIn(list, false, "2033", null, null);
            Hashtable summary = App.dbCmdHelper.mFinance_Statics_MonthIn_Summary(false, "2033", null, null);
            decimal[] sums = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2033-01-01", "2033-12-31");

            // f20_1308_ExpensesReport.fUser_SetData(제목, list, summary, 예산, "1", false) 가 읽는 칸
            DataRow row = list.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "분기헌금", 12000m, 8000m, 20000m, 50000m, 40 },
                new[] { "c1", "m2", "m8", "total_amount", "budget_amount", "rate" }.Select(c => row[c]));
            Assert.Equal(new[] { 12000m, 8000m, 12000m, 8000m }, new[] { "q1", "q3", "h1", "h2" }.Select(k => (decimal)summary[k]));
            Assert.Equal(20000m, sums[0]);
            Assert.Equal(50000m, Convert.ToDecimal(BudgetOf(2033)["BM_TOTAL_BUDGET_IN"]));
        }

        [Fact]
        public void ExpenseReportGivesTheQuarterPrintItsData()
        {
            int account = Account(20, "분기지출");
            Expense("2034-11-08", account, 6000m);

            // 1308: mFinance_Statics_MonthOut(dt_List, false, 해, null, null) 과 ..._Summary(false, 해, null, null)
            DataTable list = App.dbCmdLocalHelper.mFinance_Statics_MonthIn_DataSet();
            App.dbCmdHelper.mFinance_Statics_MonthOut(list, false, "2034", null, null);
            Hashtable summary = App.dbCmdHelper.mFinance_Statics_MonthOut_Summary(false, "2034", null, null);

            DataRow row = list.Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "분기지출", 6000m, 6000m }, new[] { "c1", "m11", "total_amount" }.Select(c => row[c]));
            Assert.Equal(6000m, (decimal)summary["q4"]);
            Assert.Equal(6000m, App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2034-01-01", "2034-12-31")[3]);
        }

        [Fact]
        public void YearReportsNeedAYear()
        {
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.mFinance_Statics_MonthIn(App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet(), false, "", null, null));
            Assert.Contains("0100", e.Message);
            Assert.Throws<Exception>(() => App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("", "2034-12-31"));
        }
    }
}
