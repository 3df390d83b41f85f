/*
 * Tests worship attendance checking, listing and cancelling against the fixture database.
 * AddWorship registers a worship and reads it back from the week's worship list. AttendList
 * queries attendance rows for one date and worship code, filtered by name. Check fills a row the
 * way the check screen does and saves it. AttendanceSheetTests and other classes reuse One,
 * AddWorship, AttendList and Check. Each test here uses its own 2031 date and member names, so
 * single-row assertions see only that test's rows.
 */
using System;
using System.Data;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 출석 체크(_100203_Christ_Attendance), 출석 조회/취소(ChristAttendanceList)
    [Collection(DbFixture.Name)]
    public class AttendanceTests
    {
        readonly DbFixture fixture;
        public AttendanceTests(DbFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Fails unless the table has exactly one row, and returns it.
        /// </summary>
        internal static DataRow One(DataTable dt) => (DataRow)Assert.Single(dt.Rows);

        /// <summary>
        /// Same insert as the sheet test's helper, but the returned member key is used by
        /// UncheckingUpdatesTheSameRow to count its rows directly.
        /// </summary>
        internal static long AddMember(string name)
        {
            DataRow drChrist = new DsUCMS().CHRIST_MEMBER.NewRow();
            drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            drChrist["CM_NAME"] = name;
            drChrist["CM_AGREE_EMAIL"] = drChrist["CM_AGREE_SMS"] = drChrist["CM_IS_MANAGER"] = drChrist["CM_IS_DELETED"] = drChrist["CM_ISCHRIST"] = false;
            return App.dbCmdHelper.fChristMemberInsert(drChrist);
        }

        // 예배 설정(_100204_Christ_Attendance_Config.mUser_Worship_InsertUpdate)처럼 예배를 등록하고,
        // 출석 화면(mUser_Worship_Select)처럼 그 날의 예배 목록에서 찾는다
        internal static DataRow AddWorship(string name, DateTime date)
        {
            DataTable dtlWorship = App.dbCmdHelper.fWorship_Sys_Tbl();
            DataRow dr = dtlWorship.NewRow();
            dr["CD_TEXT"] = name;
            dr["CWS_DEPART"] = DBNull.Value;
            // The worship stays valid from seven days before to seven days after the given date.
            dr["CWS_DATE_FROM"] = date.AddDays(-7);
            dr["CWS_YEAR"] = date.Year;
            dr["CWS_DATE_TO"] = date.AddDays(7);
            dr["CWS_TIME_FROM"] = new TimeSpan(11, 0, 0);
            App.dbCmdHelper.fWorship_Sys_Update(dr);

            fWorship_Sys_Search filter = new fWorship_Sys_Search();
            filter.f_cws_date = date;
            filter.SetDateToWeek();
            App.dbCmdHelper.fWorship_Sys_Select(dtlWorship, null, true, filter);
            // The name is concatenated into a filter expression and must match exactly one worship
            // in the list, so callers pass unique names without single quotes.
            return Assert.Single(dtlWorship.Select("CD_TEXT = '" + name + "'"));
        }

        // 화면의 출석 목록 (mUser_Attend_Select): 출석 체크는 argWithAttend = null, 출석 조회는 true 와 출석유형
        internal static DataTable AttendList(DateTime date, DataRow worship, string name, bool? withAttend = null, string checkType = null)
        {
            DataTable dtlAttend = App.dbCmdHelper.fWorship_AttendHistory_Tbl();
            // CWS_CODE is cast to int for the call. withAttend and checkType stay null for the
            // check screen; the list screen passes true and a check type.
            App.dbCmdHelper.fWorship_Attend_Select(dtlAttend, null, true, date, (int)worship["CWS_CODE"], null, withAttend, name, null, null, checkType);
            return dtlAttend;
        }

        // 출석 칸을 누른 것: 새 행에 화면이 넣는 값, f_CheckedRow, mUser_Attend_InsertUpdate(DataRow)
        internal static void Check(DataRow dr, DataRow worship, DateTime date, bool isCheck)
        {
            // A row without a number gets the check user, accept year, accept date and registering
            // admin; an existing row gets only the modifying admin. The flag, type and worship
            // code are then set in both cases, and unchecking clears the type to null.
            if (string.IsNullOrWhiteSpace(dr["CAH_LV_SEQ"].ToString()))
            {
                dr["CAH_CHECK_USER"] = "WAU02";
                dr["CAH_ACCEPT_YEAR"] = date.Year;
                dr["CAH_ACCEPT_DATE"] = date;
                dr["CAH_REG_ADMIN_SEQ"] = 0;
            }
            else
            {
                dr["CAH_MOD_ADMIN_SEQ"] = 0;
            }
            dr["CAH_CHK_ATTEND_7"] = isCheck;
            dr["CAH_CHECK_TYPE"] = isCheck ? "WAT01" : null;
            dr["CAH_WORWHIP_TYPE"] = worship["CWS_CODE"];
            App.dbCmdHelper.mChrist_Attend_UpateToInsert(dr);
        }

        [Fact]
        public void AttendanceIsChecked()
        {
            DateTime date = new DateTime(2031, 5, 4);
            DataRow worship = AddWorship("출석체크 주일예배", date);
            AddMember("출석체크교인");

            Check(One(AttendList(date, worship, "출석체크교인")), worship, date, true);

            DataRow dr = One(AttendList(date, worship, "출석체크교인"));
            Assert.Equal(true, dr["CAH_CHK_ATTEND_7"]);
            // The list returns display text for the WAT01 type and the WAU02 user set by Check.
            Assert.Equal("현장출석", dr["CAH_CHECK_TYPE_TXT"]);
            Assert.Equal("관리자", dr["CAH_CHECK_USER_TXT"]);
        }

        [Fact]
        public void UncheckingUpdatesTheSameRow()
        {
            DateTime date = new DateTime(2031, 5, 11);
            DataRow worship = AddWorship("출석해제 주일예배", date);
            long cmSeq = AddMember("출석해제교인");
            DataRow dr = One(AttendList(date, worship, "출석해제교인"));

            Check(dr, worship, date, true);
            Check(dr, worship, date, false);

            Assert.Equal(false, One(AttendList(date, worship, "출석해제교인"))["CAH_CHK_ATTEND_7"]);
            // Counts the member's history rows with raw SQL. Exactly one row after checking and
            // unchecking the same DataRow shows that the second call added no row.
            using (var cn = new FbConnection(fixture.ConnectionString))
            {
                cn.Open();
                var cmd = new FbCommand("select count(*) from christ_attend_history where cah_cm_seq = " + cmSeq, cn);
                Assert.Equal(1, Convert.ToInt32(cmd.ExecuteScalar()));
            }
        }

        [Fact]
        public void AttendanceIsListedAndCanceled()
        {
            DateTime date = new DateTime(2031, 5, 18);
            DataRow worship = AddWorship("출석취소 주일예배", date);
            AddMember("출석취소교인");
            AddMember("출석취소미출석");
            Check(One(AttendList(date, worship, "출석취소교인")), worship, date, true);

            // The search term matches both members, but withAttend true plus type WAT01 leaves
            // only the checked one.
            DataRow dr = One(AttendList(date, worship, "출석취소", true, "WAT01"));
            Assert.Equal("출석취소교인", dr["CAH_CM_NAME"]);

            // The delete is keyed by accept date, worship type and member seq, and reports one
            // affected row.
            Assert.Equal(1, App.dbCmdHelper.mChrist_Attend_Delete(dr["CAH_ACCEPT_DATE"], dr["CAH_WORWHIP_TYPE"], dr["CAH_CM_SEQ"]));
            Assert.Empty(AttendList(date, worship, "출석취소", true).Rows);
            // 이미 취소된 출석: 0 건 (화면은 "삭제에 실폐하였습니다")
            Assert.Equal(0, App.dbCmdHelper.mChrist_Attend_Delete(dr["CAH_ACCEPT_DATE"], dr["CAH_WORWHIP_TYPE"], dr["CAH_CM_SEQ"]));
        }
    }
}
