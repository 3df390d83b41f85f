/*
 * Tests saving a worship and its schedule, finding it by week or by id, counting where it is used,
 * and deleting it, all through App.dbCmdHelper on the shared database. SaveNewWorship fills a row
 * from fWorship_Sys_Tbl and saves it with fWorship_Sys_Update, which writes the new CD_SEQ into
 * that row. Find reloads the table, with an optional week search, and picks that CD_SEQ. Scalar
 * runs raw SQL checks and sets up an offering for the usage count. Each test deletes the worship
 * it made.
 */
using System;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 예배 설정(_100204_Christ_Attendance_Config): 예배(코드 26)와 그 일정(CHRIST_WORSHIP_SYS)을 저장, 사용 건수 확인, 삭제
    [Collection(DbFixture.Name)]
    public class WorshipConfigTests
    {
        readonly DbFixture db;
        public WorshipConfigTests(DbFixture db) { this.db = db; }

        /// <summary>
        /// Returns the first column of the first row, or null for statements with no result set.
        /// </summary>
        object Scalar(string sql)
        {
            using (var connection = new FbConnection(db.ConnectionString))
            {
                connection.Open();
                return new FbCommand(sql, connection).ExecuteScalar();
            }
        }

        // 화면의 mUser_Worship_InsertUpdate 가 새 예배 행에 채우는 값
        static int SaveNewWorship(string name)
        {
            // The row comes from an empty table and is saved without being added to it.
            DataRow dr = App.dbCmdHelper.fWorship_Sys_Tbl().NewRow();
            dr["CD_TEXT"] = name;
            dr["CWS_WT"] = dr["CWS_WD"] = dr["CWS_TYPE"] = "";
            dr["CWS_DEPART"] = DBNull.Value;
            // CWS_WM3 is the only weekday flag set; the date search below is made on a Wednesday,
            // and the row shows as " 수".
            dr["CWS_WM3"] = true;
            dr["CWS_DATE_FROM"] = new DateTime(2024, 1, 1);
            dr["CWS_YEAR"] = 2024;
            dr["CWS_DATE_TO"] = new DateTime(2024, 12, 31);
            // The times are TimeSpan values. The select formats them as text: the ready time as
            // "19:00", and the start and end as " 19:30~21:00" with a leading space.
            dr["CWS_TIME_READY"] = new TimeSpan(19, 0, 0);
            dr["CWS_TIME_FROM"] = new TimeSpan(19, 30, 0);
            dr["CWS_TIME_TO"] = new TimeSpan(21, 0, 0);
            dr["CWS_PLACE"] = "본당";

            // The update returns 1 and leaves the generated key in the row's CD_SEQ, which is read
            // back as text and parsed.
            Assert.Equal(1, App.dbCmdHelper.fWorship_Sys_Update(dr));
            return int.Parse(dr["CD_SEQ"].ToString());
        }

        static DataRow Find(int cdSeq, fWorship_Sys_Search search)
        {
            DataTable dtlWorship = App.dbCmdHelper.fWorship_Sys_Tbl();
            // With a null search the row is still found, so the test can reload it without a date.
            App.dbCmdHelper.fWorship_Sys_Select(dtlWorship, null, true, search);
            // SingleOrDefault gives null once the worship is gone and throws if the CD_SEQ appears
            // twice.
            return dtlWorship.Select("CD_SEQ = " + cdSeq).SingleOrDefault();
        }

        [Fact]
        public void WorshipScheduleIsSavedCountedAndDeleted()
        {
            int cdSeq = SaveNewWorship("수요기도회");

            // 출석 체크 화면처럼 날짜(수요일)로 찾는다
            fWorship_Sys_Search search = new fWorship_Sys_Search { f_cws_date = new DateTime(2024, 5, 8) };
            search.SetDateToWeek();
            DataRow dr = Find(cdSeq, search);
            Assert.Equal(" 수", dr["CWS_WM_TXT"]);
            Assert.Equal("19:00", dr["CWS_TIME_READY_TXT"]);
            Assert.Equal(" 19:30~21:00", dr["CWS_TIME_TXT"]);

            // 목록에서 고른 예배를 고쳐 저장한다 (코드는 수정, 일정은 수정)
            dr = Find(cdSeq, null);
            dr["CWS_PLACE"] = "소예배실";
            Assert.Equal(1, App.dbCmdHelper.fWorship_Sys_Update(dr));
            Assert.Equal("소예배실", Find(cdSeq, null)["CWS_PLACE"]);

            // Every usage count is 0 before the delete; cnt is compared as a long.
            Assert.All(App.dbCmdHelper.fWorship_Sys_Count(cdSeq).Rows.Cast<DataRow>(), r => Assert.Equal(0L, r["cnt"]));
            Assert.Equal(1, App.dbCmdHelper.fWorship_Sys_Delete(cdSeq));

            Assert.Null(Find(cdSeq, null));
            // A raw count shows the schedule rows are removed as well, not just left out of the
            // select.
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from christ_worship_sys where cws_code = " + cdSeq)));
        }

        // 헌금에 쓰인 예배는 건수가 잡힌다 (화면은 이때 삭제하지 않는다)
        [Fact]
        public void OfferingsOfAWorshipAreCounted()
        {
            int cdSeq = SaveNewWorship("새벽예배");
            // The offering uses the negative worship id as its own key, so cleanup can find
            // exactly this row.
            Scalar("insert into finance_import (fi_seq, fi_worship_seq) values (-" + cdSeq + ", " + cdSeq + ")");

            DataTable dtCount = App.dbCmdHelper.fWorship_Sys_Count(cdSeq);
            // The row labelled 헌금 counts the single offering.
            Assert.Equal(1L, dtCount.Select("txt = '헌금'")[0]["cnt"]);

            Scalar("delete from finance_import where fi_seq = -" + cdSeq);
            App.dbCmdHelper.fWorship_Sys_Delete(cdSeq);
        }

        [Fact]
        public void DeletingAWorshipAlreadyGoneFails()
        {
            int cdSeq = SaveNewWorship("금요철야");
            App.dbCmdHelper.fWorship_Sys_Delete(cdSeq);

            // Deleting an id that no longer exists throws a plain Exception rather than returning
            // 0.
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.fWorship_Sys_Delete(cdSeq));
            Assert.Contains("삭제에 실폐 하였습니다. -100", e.Message);
        }
    }
}
