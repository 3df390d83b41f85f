/*
 * Checks what start-up leaves in the shared test database and in App. This covers the code rows
 * that screens read from App.dsUcmsSys, code-definition texts, budget dates and the currency
 * setting, and that each typed DataSet table named like a database table has all its columns. It
 * also checks that rerunning start-up adds no code rows. The column test reads Firebird's
 * rdb$relation_fields, so it compares against the live schema rather than a list kept in the test.
 */
using System.Collections.Generic;
using System.Data;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    [Collection(DbFixture.Name)]
    public class StartUpTests
    {
        readonly DbFixture fixture;
        public StartUpTests(DbFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void StartUpLeavesTheCodeTablesThePagesRead()
        {
            // 시작 단계 끝의 mChristCode_Fill 이 App.dsUcmsSys 에 남긴 코드: 차량종류(33), 예배구분(34), 예배조직(35), 출석유형(36), 출석체크자(37)
            DataTable codes = App.dsUcmsSys.Tables["CHRIST_CODE"];
            // There are exactly 11 rows under definition 33, so any code added or lost at start-up
            // changes this count.
            Assert.Equal(11, codes.Select("CD_CDD_FK = 33").Length);
            // Indexing [0] throws when no row matches, so each of these lines checks both that the
            // code exists and what its text is.
            Assert.Equal("정기예배", codes.Select("CD_CODE = 'WT010' AND CD_CDD_FK = 34")[0]["CD_TEXT"]);
            Assert.Equal("조직예배", codes.Select("CD_CODE = 'WD020' AND CD_CDD_FK = 35")[0]["CD_TEXT"]);
            Assert.Equal("현장출석", codes.Select("CD_CODE = 'WAT01' AND CD_CDD_FK = 36")[0]["CD_TEXT"]);
            Assert.Equal("관리자", codes.Select("CD_CODE = 'WAU02' AND CD_CDD_FK = 37")[0]["CD_TEXT"]);

            // A fresh DsUCMS table is filled instead of App's, so the result depends only on this
            // select.
            DataTable defines = new DsUCMS().Tables["CHRIST_CODE_DEFINE"];
            App.dbCmdHelper.mChristCodeDefine_Select(defines, false, false, true);
            Assert.Equal("예배출석체크자", defines.Select("CDD_SEQ = 37")[0]["CDD_TEXT"]);
            Assert.Equal("결혼여부", defines.Select("CDD_SEQ = 6")[0]["CDD_TEXT"]);

            // 예산 회계기준일(BGDAYMONTH 2000-01-01 → 올해 1월 1일부터 1년)과 화폐 소수점(FCPOINT)
            Assert.Equal(App.appDateTimeNowInit.Year, App._BudgetDefineDateStart.Year);
            // The budget year ends one day before the same date a year later, so a start on the
            // first of January ends on the thirty-first of December.
            Assert.Equal(App._BudgetDefineDateStart.AddYears(1).AddDays(-1), App._BudgetDefineDateEnd);
            Assert.Equal("0", App._CurrencyPoint);
        }

        [Fact]
        public void TypedTablesHoldEveryColumnOfTheirDatabaseTable()
        {
            // 손으로 쓴 형식화된 데이터셋의 테이블 중 DB 테이블과 이름이 같은 것은, 생성된 데이터셋처럼 시작 단계 뒤 그 테이블의 컬럼을 모두 가진다
            var missing = new List<string>();
            using (var con = new FbConnection(fixture.ConnectionString))
            {
                con.Open();
                // Each DataSet table name is looked up as a Firebird relation. A table whose name
                // matches no database table returns no rows and adds nothing.
                foreach (DataSet ds in new DataSet[] { new DsUCMS(), new DsManager(), new DsChartControl(), new DsDataReport(), new DsAddressZipCode(), new DsCmdHelper_Db_INIT() })
                    foreach (DataTable dt in ds.Tables)
                    {
                        // trim strips the padding Firebird keeps in system-table name columns,
                        // which would otherwise stop Columns.Contains from matching. Names are
                        // compared as given, so they must match the stored upper-case relation
                        // names.
                        var cmd = new FbCommand("select trim(rdb$field_name) from rdb$relation_fields where rdb$relation_name = @t", con);
                        cmd.Parameters.AddWithValue("@t", dt.TableName);
                        using (FbDataReader r = cmd.ExecuteReader())
                            while (r.Read()) if (!dt.Columns.Contains(r.GetString(0))) missing.Add(dt.TableName + "." + r.GetString(0));
                    }
            }
            // Every gap is collected first, so a failure lists each missing table.column at once.
            Assert.Empty(missing);
        }

        [Fact]
        public void StartingAgainAddsNoCodes()
        {
            DbFixture.StartUp();   // 앞선 테스트가 더한 코드까지 읽어 둔다
            // The count is taken right after a start-up, so the second start-up is the only change
            // between the two counts.
            int codes = App.dsUcmsSys.Tables["CHRIST_CODE"].Rows.Count;
            DbFixture.StartUp();
            Assert.Equal(codes, App.dsUcmsSys.Tables["CHRIST_CODE"].Rows.Count);
        }
    }
}
