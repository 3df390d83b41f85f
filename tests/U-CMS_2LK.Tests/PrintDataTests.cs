/*
 * Checks the data each print window receives by calling the same data-layer methods its screen
 * calls and asserting the values that would be handed to fUser_SetData or a print constructor.
 * Members are inserted through Member, optionally under a family master, and Grade records a
 * baptism history row and applies its date, church and pastor to the member. Finance entries go
 * through the ReportTests helpers Account, Income and Expense, in the years 2035 to 2038. The
 * assertions expect exact week and year totals, so those periods must hold no entries except the
 * ones each test adds.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 인쇄창이 받는 자료: 화면이 부르는 데이터 계층의 결과가 fUser_SetData/생성자에 넘어간다. 프린터는 보지 않는다.
    // (교인 조회, 사진, 직분, 교회 정보의 저장/읽기 자체는 MemberTests, SettingsTests 가 본다.)
    [Collection(DbFixture.Name)]
    public class PrintDataTests
    {
        // 교인 등록 화면처럼 교인을 넣는다 (가장이 없으면 자기 자신이 가장)
        static long Member(string name, object familyMaster = null)
        {
            // A fresh DsUCMS row supplies the CHRIST_MEMBER schema; only the row's values reach
            // the insert.
            DataRow row = new DsUCMS().CHRIST_MEMBER.NewRow();
            row["CM_REGISTER_DATETIME"] = DateTime.Now;
            row["CM_NAME"] = name;
            // A null familyMaster is stored as DBNull; Family later converts this column to a
            // number, and the tests only call Family for members created with a master.
            row["CM_FAMILY_MASTER_CM_SEQ"] = familyMaster ?? DBNull.Value;
            // Every boolean flag starts false, so the new member is neither a manager nor deleted.
            row["CM_AGREE_EMAIL"] = row["CM_AGREE_SMS"] = row["CM_IS_MANAGER"] = row["CM_IS_DELETED"] = row["CM_ISCHRIST"] = false;
            // The returned CM_SEQ serves as a later member's family master and as the key for
            // Select, Grade and the donor sums.
            return App.dbCmdHelper.fChristMemberInsert(row);
        }

        // 인쇄창처럼 교인 한 명(ChristSEQ)과 그 가족(가장 번호, DetailFilter)을 읽는다
        static DataRow Select(long cmSeq)
        {
            DataRow row = new DsUCMS().CHRIST_MEMBER.NewRow();
            // The ChristSEQ filter fills the given row with the member whose CM_SEQ equals cmSeq;
            // the dataset argument is null because the result goes into row.
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, cmSeq, row, null);
            return row;
        }

        static DataTable Family(DataRow member)
        {
            DsUCMS ds = new DsUCMS();
            ChristListSearchKey key = new ChristListSearchKey();
            // The family is looked up by the master's number alone, so the master's own row and
            // each member pointing at it come back together, as the family print test asserts for
            // both names.
            key.ar_CM_FAMILY.Add(Convert.ToInt64(member["CM_FAMILY_MASTER_CM_SEQ"]));
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            return ds.CHRIST_MEMBER;
        }

        // 교인 상세 화면의 신급 적용처럼 세례 이력과 교인의 신급일/교회/목사를 넣는다
        static void Grade(long cmSeq, string text, DateTime day, string church, string pastor)
        {
            // Account with cddSeq 10 creates the code whose CD_SEQ identifies the grade; its text
            // is read back later as cg_txt.
            object code = ReportTests.Account(10, text)["CD_SEQ"];
            DataTable grades = new DsUCMS().CHRIST_GRADE;
            DataRow g = grades.NewRow();
            g["cg_sort"] = 1; g["cg_cm_fk"] = cmSeq; g["cg_fk"] = code; g["cg_date"] = day; g["cg_place"] = church; g["cg_host"] = pastor;
            g["cg_deleted"] = false; g["cg_reg_date"] = DateTime.Now; g["cg_reg_admin"] = "admin";
            grades.Rows.Add(g);
            // The ArrayList carries, in order, code, text, date, an empty slot, church, another
            // empty slot and pastor; the certificate test reads date, church and pastor back from
            // the member's CM_GRADE_DATE, CM_GRADE_CHURCH and CM_GRADE_CHRIST.
            App.dbCmdHelper.fChristGrade_Update(grades, cmSeq, new ArrayList { code, text, day, DBNull.Value, church, DBNull.Value, pastor });
        }

        [Fact]
        public void StatementPrintGetsTheWeekAndTheYearToDate()
        {
            DataRow account = ReportTests.Account(18, "주간헌금");
            ReportTests.Income(733, "2035-02-01", account, 4000m);
            ReportTests.Income(733, "2035-06-04", account, 10000m);
            ReportTests.Expense("2035-06-05", account, 2000m);

            // PrintOutConditions 주간(2035-06-03 ~ 09) → f20_0713_ConditionsReport.fUser_SetData(dataList, dataHash):
            // 제목(month, week), 주 합계(b1, c1), 해 누계(b2, c2), 목록(SUM 줄은 sumIn/sumOut 으로 빠진다)
            Hashtable week = CommUtility.fConvert_ToDayTo_MonthInWeeks(null, 2035, 6, 3);
            // 2035-06-03 maps to month 6, week 1, which the print uses as its title.
            Assert.Equal("6월 1주간", week["month"] + "월 " + week["week"] + "주간");
            // Index 0 of the result is the income sum and index 3 the expense sum; the week 06-03
            // to 06-09 holds the 10000 offering and the 2000 expense.
            decimal[] dataMonth = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2035-06-03", "2035-06-09");
            // The year adds the February 4000: 4000 + 10000 = 14000 income, while expense stays
            // 2000.
            decimal[] dataYear = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2035-01-01", "2035-12-31");
            Assert.Equal(new[] { 10000m, 2000m, 14000m, 2000m }, new[] { dataMonth[0], dataMonth[3], dataYear[0], dataYear[3] });

            DsDataReport dsReport = new DsDataReport();
            App.dbCmdHelper.mFinance_Statics_InOut(dsReport, "2035-06-03", "2035-06-09");
            DataTable dataList = dsReport.Tables["Finance_InOut_Static"];
            // The SUM row repeats the week's 10000 and 2000; once it is removed only one account
            // row is left, since the February entry lies outside the week.
            DataRow[] rows = dataList.Select("column_type = 'SUM'");
            Assert.Equal(new[] { 10000m, 2000m }, new[] { (decimal)rows[0]["in_ex_Amount"], (decimal)rows[0]["out_ex_Amount"] });
            dataList.Rows.Remove(rows[0]);
            Assert.Equal("주간헌금", dataList.Rows.Cast<DataRow>().Single()["in_c1_text"]);
        }

        [Fact]
        public void IncomeVoucherTotalIsTheWeeksIncome()
        {
            DataRow account = ReportTests.Account(18, "결의헌금");
            ReportTests.Income(733, "2036-03-03", account, 3000m);
            ReportTests.Income(734, "2036-03-08", account, 2000m);

            // FinanceCdvReportPage → f20_1312_ExpenseCDV_Report.fUser_SetData(제목, 작성일, 합계 = DateFrom_InOut[0], 목록 = MonthIn(.., 해, 시작, 끝), false)
            DataTable dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            // The range 03-02 to 03-08 takes both the 3000 of type 733 and the 2000 of type 734 on
            // the same account, and Single shows they are combined in one row of 5000.
            App.dbCmdHelper.mFinance_Statics_MonthIn(dataList, false, "2036", "2036-03-02", "2036-03-08");
            // The voucher total handed to the print equals the total of the list rows.
            Assert.Equal(5000m, App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2036-03-02", "2036-03-08")[0]);
            Assert.Equal(5000m, dataList.Rows.Cast<DataRow>().Single()["total_amount"]);
        }

        [Fact]
        public void ExpenseVoucherTotalIsTheWeeksExpense()
        {
            DataRow account = ReportTests.Account(20, "결의지출");
            ReportTests.Expense("2036-03-10", account, 1500m);

            // _1312_Prn_Out_Expose_CDV → fUser_SetData(.., 합계 = DateFrom_InOut[3], 목록 = MonthOut(..), true)
            DataTable dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            // MonthOut fills the same table shape from expenses; the 1500 on 03-10 falls in the
            // week 03-09 to 03-15.
            App.dbCmdHelper.mFinance_Statics_MonthOut(dataList, false, "2036", "2036-03-09", "2036-03-15");
            Assert.Equal(1500m, App.dbCmdHelper.mFinance_Statics_DateFrom_InOut("2036-03-09", "2036-03-15")[3]);
            Assert.Equal(1500m, dataList.Rows.Cast<DataRow>().Single()["total_amount"]);
        }

        [Fact]
        public void MemberPrintGetsTheFamilyAndTheGradeTable()
        {
            // Created without a master, then used as master for the next member.
            long master = Member("인쇄가장");
            long cmSeq = Member("인쇄교인", master);
            Grade(cmSeq, "인쇄세례", new DateTime(2001, 5, 6), "인쇄교회", "인쇄목사");

            // PopChristianPrint(cmSeq): 가족 표([[fc1..]])와 신급 표([[g_t1]] [[g_d1]] [[g_c1]] [[g_m1]])
            Assert.Equal(new[] { "인쇄가장", "인쇄교인" }, Family(Select(cmSeq)).Rows.Cast<DataRow>().Select(r => (string)r["CM_NAME"]).OrderBy(n => n));
            DataTable grades = new DsUCMS().CHRIST_GRADE;
            // Grade rows are read back by member; cg_txt comes from the code text given to Grade.
            App.dbCmdHelper.fChristGrade_Select(grades, cmSeq);
            Assert.Equal(new object[] { "인쇄세례", new DateTime(2001, 5, 6), "인쇄교회", "인쇄목사" }, new[] { "cg_txt", "cg_date", "cg_place", "cg_host" }.Select(c => grades.Rows[0][c]));
        }

        [Fact]
        public void BaptismCertificateGetsTheGradeDateAndPastor()
        {
            long cmSeq = Member("세례교인");
            Grade(cmSeq, "증서세례", new DateTime(1999, 12, 25), "증서교회", "증서목사");

            // PopPrint_Certificate_Baptism: 화면의 교인 행에서 세례일((DateTime)CM_GRADE_DATE), 교회, 목사
            DataRow member = Select(cmSeq);
            // The certificate reads these from the member row itself, not from CHRIST_GRADE, so
            // Grade must have applied them to the member.
            Assert.Equal(new object[] { new DateTime(1999, 12, 25), "증서교회", "증서목사" }, new[] { "CM_GRADE_DATE", "CM_GRADE_CHURCH", "CM_GRADE_CHRIST" }.Select(c => member[c]));
        }

        [Fact]
        public void DonationReceiptSumsTheYearsOfferingsOfTheDonorAndFamily()
        {
            long master = Member("기부가장");
            long cmSeq = Member("기부교인", master);
            DataRow account = ReportTests.Account(18, "기부헌금");
            // In 2037 the donor has 30000 of type 733; the master has 20000 of type 733 and 9000
            // of type 734; the 7000 falls in 2038.
            ReportTests.Income(733, "2037-04-05", account, 30000m, cmSeq);
            ReportTests.Income(733, "2037-05-05", account, 20000m, master);
            ReportTests.Income(734, "2037-05-06", account, 9000m, master);
            ReportTests.Income(733, "2038-01-02", account, 7000m, cmSeq);

            // PopChristian_OfferingCertificate_Print: 기부자 본인과 가족(가장 번호로 찾은 나머지)의 그 해 헌금(733) 합계
            ChristListSearchKey self = new ChristListSearchKey();
            self.ar_CM_SEQ.Add(cmSeq);
            ChristListSearchKey others = new ChristListSearchKey();
            // Others are the family rows minus the donor, here only the master.
            foreach (DataRow r in Family(Select(cmSeq)).Rows.Cast<DataRow>().Where(r => (long)r["CM_SEQ"] != cmSeq)) others.ar_CM_SEQ.Add((long)r["CM_SEQ"]);
            // Index 1 holds the sum: only the donor's 30000 from 2037 counts, so the 2038 entry of
            // 7000 is left out.
            Assert.Equal(30000m, (decimal)App.dbCmdHelper.mFinance_Import_Christ_AmountSum(self, 2037, null, null)[1]);
            // The master's 20000 of type 733; the 9000 of type 734 is not counted.
            Assert.Equal(20000m, (decimal)App.dbCmdHelper.mFinance_Import_Christ_AmountSum(others, 2037, null, null)[1]);
        }
    }
}
