/*
 * Tests visit records through App.dbCmdHelper's LocalWorShip calls: registering a visit for a
 * member, listing by date range, name and status, weekly totals, deleting, and updating. Regist
 * inserts a LOCALWORSHIP row, reloads it in place by the returned LW_NO and puts it at the top of
 * the given table. VisitList fills a fresh DsUCMS, and Update passes the edit panel's long
 * argument list. Members come from AttendanceTests.AddMember, and single-row results are taken
 * with AttendanceTests.One. Each test in this class uses its own dates, so the list and total
 * checks see only their own visits.
 */
using System;
using System.Collections;
using System.Data;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 심방 관리(_1003_Christ_Worship)와 등록/수정 패널(_1003_Christ_Worship_Detail)
    [Collection(DbFixture.Name)]
    public class WorshipVisitTests
    {
        // 등록 패널의 m_LocalWorship_Regist: 심방 목록 테이블의 새 행에 입력값을 넣어 등록한 뒤 그 행을 다시 읽는다
        static DataRow Regist(DataTable dtGlWorship, long cmSeq, DateTime date, bool isComplate)
        {
            // LW_NO starts as DBNull because the insert assigns the number and returns it.
            DataRow drInsert = dtGlWorship.NewRow();
            drInsert["LW_NO"] = DBNull.Value;
            drInsert["LW_DATE"] = date;
            drInsert["LW_CM"] = cmSeq;
            drInsert["LW_ADD_VAR2"] = "자택";
            drInsert["LW_ADD_VAR1"] = "대심방";
            drInsert["LW_ORG_NAME"] = "1교구";
            drInsert["LW_MEMBER"] = "담임목사";
            drInsert["LW_DETAIL"] = "가정 심방";
            // A completed visit is stored as 20 with the text 완료, a reserved one as 10 with 예약.
            // The list's status filter matches on that text.
            drInsert["LW_STATUS"] = isComplate ? 20 : 10;
            drInsert["LW_STATUS_TXT"] = isComplate ? "완료" : "예약";
            drInsert["LW_REG_TIMESTAMP"] = DateTime.Now;
            drInsert["LW_USED"] = true;
            drInsert["LW_DELETED"] = false;
            drInsert["LW_REG_ADM_SEQ"] = 0;
            // 화면이 늘 비우는 칸
            foreach (string c in ("LW_ADD_VAR3 LW_PLAYER_TITLE LW_LEADER1 LW_LEADER2 LW_TYPE LW_SECTION LW_BIBLE_OLD LW_BIBLE_OLD_JANG LW_BIBLE_OLD_JUL_START " +
                "LW_BIBLE_OLD_JUL_END LW_BIBLE_NEW LW_BIBLE_NEW_JANG LW_BIBLE_NEW_JUL_START LW_BIBLE_NEW_JUL_END LW_COMMENT LW_MODY_TIMESTAMP LW_REG_CM_SEQ " +
                "LW_MOD_CM_SEQ LW_MOD_ADM_SEQ").Split(' ')) drInsert[c] = DBNull.Value;

            // A positive LW_NO means the insert succeeded.
            int intLwNo = App.dbCmdHelper.mLocalWorShip_Insert(drInsert);
            Assert.True(intLwNo > 0);
            // Given the row and the number, the select refills drInsert in place, adding joined
            // values such as the member name in EXT_LW_CM_NAME.
            App.dbCmdHelper.mLocalWorShip_Select(null, false, drInsert, intLwNo);
            // The row is added to its table only after the reload, at index 0.
            dtGlWorship.Rows.InsertAt(drInsert, 0);
            return drInsert;
        }

        // 목록 화면의 mUser_LocalWorship_Select
        static DataTable VisitList(string from, string to, string name, string status)
        {
            DsUCMS dsUcms = new DsUCMS();
            // A null status means no status filter; otherwise the single text is passed in a list.
            ArrayList alStatus = status == null ? null : new ArrayList { status };
            // Only the date range, a one-name list and the status list are given; every other
            // filter is null.
            App.dbCmdHelper.mLocalWorShip_Select(dsUcms, false, null, null, from, to, new ArrayList { name }, null, null, alStatus);
            return dsUcms.LOCALWORSHIP;
        }

        [Fact]
        public void VisitIsRegistered()
        {
            long cmSeq = AttendanceTests.AddMember("심방등록교인");
            DataRow dr = Regist(new DsUCMS().LOCALWORSHIP, cmSeq, new DateTime(2031, 2, 3), false);

            // LW_NO begins with the visit's year and month as six digits, so a visit in February
            // starts with its year followed by 02.
            Assert.StartsWith("203102", dr["LW_NO"].ToString());
            Assert.Equal("심방등록교인", dr["EXT_LW_CM_NAME"]);
            Assert.Equal("예약", dr["LW_STATUS_TXT"]);
            Assert.Equal("가정 심방", dr["LW_DETAIL"]);
        }

        [Fact]
        public void VisitsAreListedSummedAndDeleted()
        {
            long cmSeq = AttendanceTests.AddMember("심방목록교인");
            DataTable dt = new DsUCMS().LOCALWORSHIP;
            DataRow drReserved = Regist(dt, cmSeq, new DateTime(2031, 1, 6), false);
            Regist(dt, cmSeq, new DateTime(2031, 1, 8), true);

            // Both visits fall in the range, and the status filter keeps only the reserved one.
            Assert.Equal(2, VisitList("2031-01-06", "2031-01-12", "심방목록교인", null).Rows.Count);
            Assert.Equal(drReserved["LW_NO"], AttendanceTests.One(VisitList("2031-01-06", "2031-01-12", "심방목록교인", "예약"))["LW_NO"]);
            // With one reserved and one completed visit in the week, the totals call returns 2, 1,
            // 1.
            Assert.Equal(new long[] { 2, 1, 1 }, App.dbCmdHelper.mLocalWorship_Statics_FromDate_TotalSum("2031-01-06", "2031-01-12"));

            // The delete takes LW_NO as a string and returns the number of rows affected;
            // afterwards only the completed visit is listed.
            Assert.Equal(1, App.dbCmdHelper.mLocalWorShip_Delete(drReserved["LW_NO"].ToString(), true));
            Assert.Equal("완료", AttendanceTests.One(VisitList("2031-01-06", "2031-01-12", "심방목록교인", null))["LW_STATUS_TXT"]);
            // 이미 지운 심방: 0 건 (화면은 "심방번호 … 삭제하지 못하였습니다")
            Assert.Equal(0, App.dbCmdHelper.mLocalWorShip_Delete(drReserved["LW_NO"].ToString(), true));
        }

        // 수정 패널의 m_LocalWorship_Update 가 넘기는 인자
        static int Update(DataRow drWorship, int lwNo, string date, long cmSeq, string status, string detail)
        {
            // The arguments follow mLocalWorShip_Update's parameter order. The date goes as text,
            // and the last three texts replace the organisation and extra fields; the read-back
            // shows the third lands in LW_ADD_VAR2.
            return App.dbCmdHelper.mLocalWorShip_Update(drWorship, lwNo,
                        date, DBNull.Value, status,
                        cmSeq, null, null,
                        null, null, "담임목사, 구역장",
                        null, null, null, null,
                        null, null, null, null,
                        null, null, detail,
                        null, null, null,
                        "2교구", "대심방", "병원", null);
        }

        [Fact]
        public void VisitIsUpdated()
        {
            long cmSeq = AttendanceTests.AddMember("심방수정교인");
            DataRow dr = Regist(new DsUCMS().LOCALWORSHIP, cmSeq, new DateTime(2031, 3, 3), false);
            // LW_NO is read as text and parsed, because the update and the reload take it as an
            // int.
            int intLwNo = int.Parse(dr["LW_NO"].ToString());

            // The update returns 1 for the single changed visit.
            Assert.Equal(1, Update(dr, intLwNo, "2031-03-05", cmSeq, "완료", "병원 심방"));

            // The row is reloaded in place so that the asserts read stored values, not the values
            // passed in.
            App.dbCmdHelper.mLocalWorShip_Select(null, false, dr, intLwNo);
            // The date went in as text and comes back as a DateTime.
            Assert.Equal(new DateTime(2031, 3, 5), dr["LW_DATE"]);
            Assert.Equal("완료", dr["LW_STATUS_TXT"]);
            Assert.Equal("병원 심방", dr["LW_DETAIL"]);
            Assert.Equal("병원", dr["LW_ADD_VAR2"]);
        }

        [Fact]
        public void UpdatingADeletedVisitFails()
        {
            long cmSeq = AttendanceTests.AddMember("심방삭제교인");
            DataRow dr = Regist(new DsUCMS().LOCALWORSHIP, cmSeq, new DateTime(2031, 4, 7), false);
            int intLwNo = int.Parse(dr["LW_NO"].ToString());
            // The visit is deleted first, so the update has no row to change.
            App.dbCmdHelper.mLocalWorShip_Delete(intLwNo.ToString(), true);

            // Unlike the delete, an update that changes nothing throws instead of returning 0.
            Exception e = Assert.Throws<Exception>(() => Update(dr, intLwNo, "2031-04-07", cmSeq, "완료", "병원 심방"));
            Assert.Contains("수정되지 않았습니다", e.Message);
        }
    }
}
