/*
 * Exercises the offering and general-income paths of the finance helper against the shared test
 * database. ImportRow and InsertMember create rows the way the entry pages do. SelectOfferings and
 * SelectIncomes read the rows back through the same positional select call that the list pages
 * use. Each test works in its own year and gives its accounts a unique suffixed name, so counts
 * and sums see only the rows that test inserted. Offerings carry either a member link or a
 * free-text donor name, and the tests check filtering, per-account and yearly totals, editing,
 * deletion and the per-donor list built from those rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    /// <summary>
    /// Shares the DbFixture collection with MemberTests, so xUnit runs these classes one after
    /// another rather than in parallel against the same database.
    /// </summary>
    [Collection(DbFixture.Name)]
    public class FinanceIncomeTests
    {
        // 헌금/수입 입력 화면(m_Import_Insert)처럼 새 행을 채워 넣고 번호를 돌려준다
        internal static DataRow ImportRow(int importType, DateTime inDate, DataRow account, decimal amount, Action<DataRow> donor = null)
        {
            // The row comes from a fresh DsUCMS so it has that table's schema; it is never added
            // to the table, only handed to the insert call.
            DataRow newRow = new DsUCMS().FINANCE_IMPORT.NewRow();
            newRow["FI_GRID_CHECKED"] = false;
            newRow["FI_IN_DATE"] = inDate;
            newRow["FI_REG_ADM_SEQ"] = 0;
            newRow["FI_IMPORT_TYPE"] = importType;
            newRow["FI_AMOUNT"] = amount;
            // The account row must supply both its key and its display text, as the rows returned
            // by AccountConfigTests.AddAccount do here.
            newRow["FI_ACCOUNT"] = account["CD_SEQ"];
            newRow["EXT_FI_ACCOUNT_FULL_TEXT"] = account["EXT_CD_TEXT"];
            newRow["FI_USED"] = true;
            newRow["FI_DEELTED"] = false;
            // The donor callback runs after the defaults and before the insert, so the member
            // link, free-text donor name or comment it sets is saved. With no callback the
            // offering has no donor at all, and the donor list later groups it separately.
            donor?.Invoke(newRow);
            // The insert returns the new key, which is written back into FI_SEQ so a test can find
            // or delete this exact row later.
            newRow["FI_SEQ"] = App.dbCmdHelper.mFinance_Import_Insert(newRow);
            return newRow;
        }

        // 헌금 화면의 조회(m_Import_Select): 기간, 헌금(733), 헌금자 이름들, 계정, 헌금자 구분
        static DataTable SelectOfferings(string from, string to, ArrayList names, ArrayList accounts, EmSearchOfferingChristMode? mode)
        {
            DsUCMS ds = new DsUCMS();
            // Only the date range, the type, the donor names, the accounts and the donor mode
            // vary; every other filter is left as null or false.
            App.dbCmdHelper.mFinance_Import_Select(ds, false, null, from, to, 733, null, null, null, null, null, null, null, names, accounts, false, null, null, mode, null);
            return ds.FINANCE_IMPORT;
        }

        // 일반수입 화면의 조회: 기간, 수입(734), 계정, 내용
        static DataTable SelectIncomes(string from, string to, ArrayList memo)
        {
            DsUCMS ds = new DsUCMS();
            // Same select with type 734; besides the date range, the only filter is the memo
            // words, passed last.
            App.dbCmdHelper.mFinance_Import_Select(ds, false, null, from, to, 734, null, null, null, null, null, null, null, null, null, null, null, null, null, memo);
            return ds.FINANCE_IMPORT;
        }

        [Fact]
        public void OfferingIsEnteredWithDonorsAndListed()
        {
            // The name suffix keeps this account distinct from accounts made by other tests in the
            // shared database.
            DataRow account = AccountConfigTests.AddAccount(18, "OF", "감사헌금FI1");
            DataRow member = InsertMember("헌금자일");
            DataRow offering = ImportRow(733, new DateTime(2041, 1, 5), account, 30000m, r => { r["FI_DEBTOR_CM_SEQ"] = member["CM_SEQ"]; r["FI_COMM_GIFTER"] = "가족"; });
            // A second offering on the same day has no member link and uses FI_ADD_VAR1 as the
            // donor name, so allDebtor must return both kinds.
            DataRow visitor = ImportRow(733, new DateTime(2041, 1, 5), account, 20000m, r => r["FI_ADD_VAR1"] = "방문자");

            DataTable list = SelectOfferings("2041-01-05", "2041-01-05", null, null, EmSearchOfferingChristMode.allDebtor);
            // The count is exactly two only because no other test writes offerings in this year.
            Assert.Equal(2, list.Rows.Count);
            DataRow saved = list.Select("FI_SEQ = " + offering["FI_SEQ"])[0];
            Assert.Equal(30000m, saved["FI_AMOUNT"]);
            // ImportRow never sets the member's name, so this checks that the select fills
            // FI_DEBTOR_CM_NAME from the linked member.
            Assert.Equal("헌금자일", saved["FI_DEBTOR_CM_NAME"]);
            Assert.Equal("가족", saved["FI_COMM_GIFTER"]);
            Assert.Equal("감사헌금FI1", saved["EXT_FI_ACCOUNT_FULL_TEXT"]);
            Assert.Equal("방문자", list.Select("FI_SEQ = " + visitor["FI_SEQ"])[0]["FI_ADD_VAR1"]);
        }

        [Fact]
        public void OfferingListIsFilteredSummedAndDeleted()
        {
            DataRow account = AccountConfigTests.AddAccount(18, "OF", "십일조FI2");
            DataRow member = InsertMember("조회성도");
            DataRow byMember = ImportRow(733, new DateTime(2042, 2, 10), account, 10000m, r => r["FI_DEBTOR_CM_SEQ"] = member["CM_SEQ"]);
            DataRow byVisitor = ImportRow(733, new DateTime(2042, 2, 11), account, 5000m, r => r["FI_ADD_VAR1"] = "조회손님");
            // A third offering in a different account is left out by the account filter below but
            // still counts toward the yearly total.
            ImportRow(733, new DateTime(2042, 2, 11), AccountConfigTests.AddAccount(18, "OF", "선교헌금FI2"), 7000m);

            ArrayList accounts = new ArrayList { account["CD_SEQ"] };
            // The account filter keeps the two rows of the first account out of the three
            // inserted.
            Assert.Equal(2, SelectOfferings("2042-02-01", "2042-02-28", null, accounts, EmSearchOfferingChristMode.allDebtor).Rows.Count);
            // Debtor_Christ with the member's name must return only the member-linked row, and
            // Debtor_NotChrist with the visitor's name must return only the free-text row; Single
            // fails if either mode lets the other kind through.
            DataTable christ = SelectOfferings("2042-02-01", "2042-02-28", new ArrayList { "조회성도" }, null, EmSearchOfferingChristMode.Debtor_Christ);
            Assert.Equal(byMember["FI_SEQ"], christ.Rows.Cast<DataRow>().Single()["FI_SEQ"]);
            DataTable visitors = SelectOfferings("2042-02-01", "2042-02-28", new ArrayList { "조회손님" }, null, EmSearchOfferingChristMode.Debtor_NotChrist);
            Assert.Equal(byVisitor["FI_SEQ"], visitors.Rows.Cast<DataRow>().Single()["FI_SEQ"]);

            // 계정별 합계(m_Summary_Select)와 머리의 기간 합계(mUser_Summary_Date_Import_Select "in")
            DataTable summary = new DsChartControl().FinanceIncome_AccountOfYear;
            // Per-account sum over the month: 10000 from the member plus 5000 from the visitor
            // gives 15000 for this account, while the other account gets its own row.
            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(summary, 733, new DateTime(2042, 2, 1), new DateTime(2042, 2, 28));
            Assert.Equal(15000m, summary.Select("TOT_ACCOUNT = '십일조FI2'")[0]["TOT_AMOUNT_SUM"]);
            DataTable total = new DsChartControl().FinanceIncome_AccountOfYear;
            // Yearly total across all offering accounts: 10000 + 5000 + 7000 = 22000, which holds
            // only while this year contains no other offerings.
            App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(total, ImportType.Offering, null, "2042-01-01", "2042-12-31", null);
            Assert.Equal(22000m, total.Rows[0]["TOT_AMOUNT_SUM"]);

            // 삭제(m_Import_Delete): 지운 행을 다시 지우면 0 건
            Assert.Equal(1, App.dbCmdHelper.mFinance_Import_Delete(byVisitor["FI_SEQ"].ToString(), true));
            Assert.Equal(0, App.dbCmdHelper.mFinance_Import_Delete(byVisitor["FI_SEQ"].ToString(), true));
            // Afterwards the account-filtered list keeps only the member's offering, so the select
            // no longer returns the deleted row.
            Assert.Single(SelectOfferings("2042-02-01", "2042-02-28", null, accounts, EmSearchOfferingChristMode.allDebtor).Rows);
        }

        [Fact]
        public void OfferingIsEditedInDetail()
        {
            DataRow account = AccountConfigTests.AddAccount(18, "OF", "주일헌금FI3");
            // A code from a different group, used below as the worship value of the edited
            // offering.
            DataRow worship = AccountConfigTests.AddAccount(26, "WS", "수요예배FI3");
            ImportRow(733, new DateTime(2043, 3, 1), account, 1000m);
            // The row is taken from the select result and edited in place, as the detail page
            // does, so it already carries its key.
            DataRow row = SelectOfferings("2043-03-01", "2043-03-01", null, null, EmSearchOfferingChristMode.allDebtor).Rows[0];

            // 수정 화면(mUser_Offering_Update)
            row.BeginEdit();
            // The date moves by one day, so the read-back below has to select the new day.
            row["FI_IN_DATE"] = new DateTime(2043, 3, 2);
            row["FI_IMPORT_TYPE"] = 733;
            row["FI_AMOUNT"] = 2500m;
            // Clearing both the member key and its name turns the offering into a free-text one;
            // the next line sets the visitor name.
            row["FI_DEBTOR_CM_SEQ"] = row["FI_DEBTOR_CM_NAME"] = DBNull.Value;
            row["FI_ADD_VAR1"] = "수정손님";
            row["FI_WORSHIP_SEQ"] = worship["CD_SEQ"];
            row["FI_MOD_TIMESTAMP"] = App.dbCmdHelper.get_ToDay();
            row["FI_MOD_ADM_SEQ"] = 0;
            // Only a non-negative result is required, not an exact row count.
            Assert.True(App.dbCmdHelper.mFinance_Import_Update(row) >= 0);
            row.EndEdit();

            DataRow saved = SelectOfferings("2043-03-02", "2043-03-02", null, null, EmSearchOfferingChristMode.allDebtor).Rows[0];
            Assert.Equal(2500m, saved["FI_AMOUNT"]);
            Assert.Equal("수정손님", saved["FI_ADD_VAR1"]);
            // The worship key is read back exactly as it was stored.
            Assert.Equal(worship["CD_SEQ"], saved["FI_WORSHIP_SEQ"]);
        }

        [Fact]
        public void IncomeIsEnteredFoundByMemoAndSummed()
        {
            DataRow account = AccountConfigTests.AddAccount(28, "IN", "이자수입FI5");
            // The two comments differ so that the memo filter can tell the two incomes apart.
            ImportRow(734, new DateTime(2044, 4, 1), account, 1200m, r => r["FI_COMMENT"] = "예금 이자");
            ImportRow(734, new DateTime(2044, 4, 2), account, 800m, r => r["FI_COMMENT"] = "임대료");

            // The memo word matches only the first comment, so Single yields the 1200 row; with no
            // memo both rows come back.
            DataTable found = SelectIncomes("2044-04-01", "2044-04-30", new ArrayList { "이자" });
            Assert.Equal(1200m, found.Rows.Cast<DataRow>().Single()["FI_AMOUNT"]);
            Assert.Equal(2, SelectIncomes("2044-04-01", "2044-04-30", null).Rows.Count);

            DataTable summary = new DsChartControl().FinanceIncome_AccountOfYear;
            // Per-account and yearly income totals are both 1200 + 800 = 2000, since this account
            // and this year hold only these two rows.
            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(summary, 734, new DateTime(2044, 4, 1), new DateTime(2044, 4, 30));
            Assert.Equal(2000m, summary.Select("TOT_ACCOUNT = '이자수입FI5'")[0]["TOT_AMOUNT_SUM"]);
            DataTable total = new DsChartControl().FinanceIncome_AccountOfYear;
            App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(total, ImportType.Income, null, "2044-01-01", "2044-12-31", null);
            Assert.Equal(2000m, total.Rows[0]["TOT_AMOUNT_SUM"]);
        }

        [Fact]
        public void IncomeIsEditedInDetail()
        {
            DataRow account = AccountConfigTests.AddAccount(28, "IN", "기타수입FI7");
            ImportRow(734, new DateTime(2045, 5, 1), account, 300m, r => r["FI_COMMENT"] = "바자회");
            DataRow row = SelectIncomes("2045-05-01", "2045-05-01", null).Rows[0];

            // 수입 수정 화면(_1202_Finance_Income_Nomal_Detail.mUser_Offering_Update)
            row.BeginEdit();
            // The date is set to its existing value, so the row stays on the same day for the
            // read-back.
            row["FI_IN_DATE"] = new DateTime(2045, 5, 1);
            row["FI_IMPORT_TYPE"] = 734;
            row["FI_AMOUNT"] = 350m;
            // The new comment contains the word the read-back filters on, so finding the row at
            // all shows that the comment was saved.
            row["FI_COMMENT"] = "바자회 수익";
            // The income is saved with no worship link.
            row["FI_WORSHIP_SEQ"] = DBNull.Value;
            row["FI_MOD_TIMESTAMP"] = App.dbCmdHelper.get_ToDay();
            row["FI_MOD_ADM_SEQ"] = 0;
            // Unlike the offering edit, the return value is not checked; the read-back below is
            // the assertion.
            App.dbCmdHelper.mFinance_Import_Update(row);
            row.EndEdit();

            DataRow saved = SelectIncomes("2045-05-01", "2045-05-01", new ArrayList { "수익" }).Rows[0];
            Assert.Equal(350m, saved["FI_AMOUNT"]);
        }

        [Fact]
        public void DonorListGroupsOfferingsPerDonor()
        {
            DataRow account = AccountConfigTests.AddAccount(18, "OF", "건축헌금FI8");
            DataRow member = InsertMember("명단성도");
            // The member gives twice in different months, and a third offering has neither a
            // member nor a donor name, so it lands in a separate group.
            ImportRow(733, new DateTime(2046, 1, 10), account, 1000m, r => r["FI_DEBTOR_CM_SEQ"] = member["CM_SEQ"]);
            ImportRow(733, new DateTime(2046, 2, 10), account, 2000m, r => r["FI_DEBTOR_CM_SEQ"] = member["CM_SEQ"]);
            ImportRow(733, new DateTime(2046, 2, 11), account, 500m);

            // 헌금자 명단(_1321.m_Import_Select): 페이지가 만드는 gl_DtList
            DataTable list = new DataTable();
            // Columns are added by hand with the names and types this donor list uses; sum_amount
            // holds each donor group's total.
            list.Columns.Add("sum_amount", typeof(decimal));
            list.Columns.Add("count_amount", typeof(decimal));
            foreach (string c in "ext_import_christ_type_code ext_import_christ_type fi_add_var1".Split(' ')) list.Columns.Add(c, typeof(string));
            list.Columns.Add("fi_debtor_cm_seq", typeof(long));
            foreach (string c in "cm_seq cm_code cm_name cm_gender cm_birthday cm_family_parther_cm_name cm_add_var1".Split(' ')) list.Columns.Add(c, typeof(string));
            list.Columns.Add("ext_cm_age", typeof(int));
            // The whole year, passed as a two-item list of start then end.
            List<DateTime> period = new List<DateTime> { new DateTime(2046, 1, 1), new DateTime(2046, 12, 31) };
            App.dbCmdHelper.mFinance_Import_Christ(list, period, null, null, null, null, null, null, null, null, null, null);

            DataRow christ = list.Select("ext_import_christ_type = '성도'").Single();
            // The member's two offerings form one group: 1000 + 2000 = 3000.
            Assert.Equal(3000m, christ["sum_amount"]);
            Assert.Equal("명단성도", christ["cm_name"]);
            // The offering with no donor appears under its own group with its 500.
            Assert.Equal(500m, list.Select("ext_import_christ_type = '무기명'").Single()["sum_amount"]);

            // 행 선택(data_ImportSummary_Select): 월별, 계정별
            DataTable months = App.dbCmdHelper.mFinance_Import_Christ_Detail_GetDataTable();
            // Both detail tables come empty from the helper's factory method.
            DataTable accounts = App.dbCmdHelper.mFinance_Import_Christ_Detail_GetDataTable();
            // Month breakdown for the chosen donor: the two offerings fall in two different
            // months, giving two rows.
            App.dbCmdHelper.mFinance_Import_Christ_Detail_Month(months, period, "1", christ["cm_seq"].ToString(), "명단성도", null);
            // Account breakdown for the same donor: the value column across its rows must add up
            // to 3000 and cnt to 2.
            App.dbCmdHelper.mFinance_Import_Christ_Detail_Account(accounts, period, "1", christ["cm_seq"].ToString(), "명단성도", null);
            Assert.Equal(2, months.Rows.Count);
            Assert.Equal(3000m, accounts.AsEnumerable().Sum(x => x.Field<decimal>("value")));
            Assert.Equal(2L, accounts.AsEnumerable().Sum(x => x.Field<long>("cnt")));
        }

        // 교인 등록(mUsr_Insert_Christian)처럼 헌금자가 될 교인을 넣는다
        static DataRow InsertMember(string name)
        {
            // Only the name, registration time and the five false flags are set; every other
            // column keeps whatever NewRow gives it.
            DataRow drChrist = new DsUCMS().CHRIST_MEMBER.NewRow();
            drChrist["CM_GRID_CHECKED"] = false;
            drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            drChrist["CM_NAME"] = name;
            drChrist["CM_AGREE_EMAIL"] = drChrist["CM_AGREE_SMS"] = drChrist["CM_IS_MANAGER"] = drChrist["CM_IS_DELETED"] = drChrist["CM_ISCHRIST"] = false;
            // The insert returns the new key, stored back so offerings can link to this member.
            drChrist["CM_SEQ"] = App.dbCmdHelper.fChristMemberInsert(drChrist);
            return drChrist;
        }
    }
}
