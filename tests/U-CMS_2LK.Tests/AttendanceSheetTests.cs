/*
 * Tests the per-date attendance sheet against the shared fixture database. Each test inserts a
 * member, reads that member's sheet row for one date through Sheet, changes an attendance flag,
 * and saves it through Save. Save inserts the row when CAH_LV_SEQ is empty and updates it
 * otherwise. AttendanceTests helpers create worship-check rows beside the sheet rows, and
 * AssertChecked confirms that saving the sheet leaves those check rows as they were. Member names
 * differ between tests so that name searches in the shared database return only the current test's
 * member.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 출석부(_100201_Christ_Attendance_Y18): 날짜 하나의 출석부를 읽고, 바뀐 행 중 처음 체크한 행은 등록, 이미 있는 행은 수정한다
    [Collection(DbFixture.Name)]
    public class AttendanceSheetTests
    {
        /// <summary>
        /// Fills a CHRIST_MEMBER row with the name, the current time and the five flags set to
        /// false, then inserts it. The returned key is ignored by these tests, which find the
        /// member again by name.
        /// </summary>
        static long InsertMember(string name)
        {
            DataRow drChrist = new DsUCMS().CHRIST_MEMBER.NewRow();
            drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            drChrist["CM_NAME"] = name;
            drChrist["CM_AGREE_EMAIL"] = drChrist["CM_AGREE_SMS"] = drChrist["CM_IS_MANAGER"] = drChrist["CM_IS_DELETED"] = drChrist["CM_ISCHRIST"] = false;
            return App.dbCmdHelper.fChristMemberInsert(drChrist);
        }

        // 화면의 mUser_Attend_Select: 날짜(yyyy-MM-dd) 하나, 이름 검색어, 조직 없음; 출석 체크가 남긴 행은 교인마다 한 행으로
        static DataRow Sheet(DateTime date, string name)
        {
            DsUCMS dsUcms = new DsUCMS();
            // The date goes in as a one-element list of yyyy-MM-dd strings and the name as the
            // search term; the organisation arguments are null.
            App.dbCmdHelper.mChrist_Attend_Select(dsUcms, null, new ArrayList { date.ToString("yyyy-MM-dd") }, name, null, null, null);
            DataTable dtlAttend = dsUcms.CHRIST_ATTEND_HISTORY;
            // Rows that carry a worship type are check rows. Each is either removed or blanked, so
            // at most one row per member survives.
            foreach (DataRow dr in dtlAttend.Select("CAH_WORWHIP_TYPE IS NOT NULL"))
            {
                // DataTable.Select skips rows already marked Deleted, so the count shrinks as
                // duplicates go. With two check rows for the date, the first sees a count of 2 and
                // is deleted; the second then sees 1 and is blanked. Once a sheet row exists, both
                // check rows see a count above 1 and are deleted, so the sheet row survives.
                if (dtlAttend.Select("CAH_CM_SEQ = " + dr["CAH_CM_SEQ"]).Length > 1)
                {
                    dr.Delete();
                    continue;
                }
                foreach (DataColumn dc in dtlAttend.Columns)
                {
                    if (dc.ColumnName.StartsWith("CAH_") && dc.ColumnName != "CAH_CM_SEQ" && dc.ColumnName != "CAH_CM_NAME" && dc.ColumnName != "CAH_ORG_NAME")
                    {
                        // Bool columns become false and all other CAH_ columns become DBNull,
                        // except member seq, member name and org name. The blanked check row then
                        // has an empty CAH_LV_SEQ, which sends Save down its insert path, as the
                        // test expects before its first save.
                        dr[dc] = dc.DataType == typeof(bool) ? (object)false : DBNull.Value;
                    }
                }
            }
            // AcceptChanges drops the rows marked Deleted and marks the rest Unchanged.
            // Assert.Single then counts only the survivor, and later edits are that row's only
            // changes.
            dsUcms.CHRIST_ATTEND_HISTORY.AcceptChanges();
            return Assert.Single(dsUcms.CHRIST_ATTEND_HISTORY.Rows.Cast<DataRow>());
        }

        // 화면의 mUser_Attend_InsertUpdate 가 바뀐 행 하나에 하는 일
        static void Save(DataRow dr, DateTime date)
        {
            // DBNull.ToString() is empty, so a row never saved from the sheet takes the insert
            // path. The returned number is written back into the row, so a second Save on the same
            // DataRow performs an update.
            if (String.IsNullOrWhiteSpace(dr["CAH_LV_SEQ"].ToString()))
            {
                dr["CAH_ACCEPT_YEAR"] = date.Year;
                dr["CAH_ACCEPT_DATE"] = date;
                dr["CAH_REG_ADMIN_SEQ"] = 0;
                dr["CAH_LV_SEQ"] = App.dbCmdHelper.mChrist_Attend_Insert(dr);
            }
            else
            {
                App.dbCmdHelper.mChrist_Attend_Update(dr);
            }
        }

        // 출석 체크(_100203)가 예배마다 남긴 행: 날짜, 예배, 출석(CAH_CHK_ATTEND_7)
        static void AssertChecked(DataRow worship, DateTime date, string name = "출석부성도")
        {
            // Reads the check list for that worship and date, which must hold exactly one row.
            // That row must still be checked, and its CAH_CHK_ATTEND_2 must be false, meaning the
            // sheet's edit did not reach it.
            DataRow dr = AttendanceTests.One(AttendanceTests.AttendList(date, worship, name));
            Assert.Equal(true, dr["CAH_CHK_ATTEND_7"]);
            Assert.Equal(false, dr["CAH_CHK_ATTEND_2"]);
        }

        [Fact]
        public void AttendanceOfADateIsSavedAndReadBack()
        {
            InsertMember("출석부성도");
            DateTime sunday = new DateTime(2024, 3, 3);

            // 출석 체크: 그 날 두 예배, 다음 주 한 예배
            DataRow first = AttendanceTests.AddWorship("출석부 1부예배", sunday), second = AttendanceTests.AddWorship("출석부 2부예배", sunday);
            DataRow next = AttendanceTests.AddWorship("출석부 다음주예배", sunday.AddDays(7));
            AttendanceTests.Check(AttendanceTests.One(AttendanceTests.AttendList(sunday, first, "출석부성도")), first, sunday, true);
            AttendanceTests.Check(AttendanceTests.One(AttendanceTests.AttendList(sunday, second, "출석부성도")), second, sunday, true);
            AttendanceTests.Check(AttendanceTests.One(AttendanceTests.AttendList(sunday.AddDays(7), next, "출석부성도")), next, sunday.AddDays(7), true);

            // Before any sheet save, the surviving row is a blanked check row: empty number and
            // CAH_CHK_ATTEND_7 false.
            DataRow dr = Sheet(sunday, "출석부성도");
            Assert.Equal(DBNull.Value, dr["CAH_LV_SEQ"]);
            Assert.False((bool)dr["CAH_CHK_ATTEND_7"]);
            dr["CAH_CHK_ATTEND_2"] = true;
            Save(dr, sunday);

            AssertChecked(first, sunday);
            AssertChecked(second, sunday);
            AssertChecked(next, sunday.AddDays(7));
            dr = Sheet(sunday, "출석부성도");
            // The sheet row saved for this date is expected to be numbered 8.
            Assert.Equal(8, dr["CAH_LV_SEQ"]);
            Assert.True((bool)dr["CAH_CHK_ATTEND_2"]);
            Assert.False((bool)dr["CAH_CHK_ATTEND_1"]);

            dr["CAH_CHK_ATTEND_2"] = false;
            dr["CAH_CHK_ATTEND_12"] = true;
            // The re-read row carries its number, so this Save goes through the update path.
            Save(dr, sunday);

            dr = Sheet(sunday, "출석부성도");
            Assert.False((bool)dr["CAH_CHK_ATTEND_2"]);
            Assert.True((bool)dr["CAH_CHK_ATTEND_12"]);
            // Next week's sheet still has no saved row, so saving this Sunday's sheet created no
            // row for another date.
            Assert.Equal(DBNull.Value, Sheet(sunday.AddDays(7), "출석부성도")["CAH_LV_SEQ"]);
            AssertChecked(first, sunday);
            AssertChecked(second, sunday);
            AssertChecked(next, sunday.AddDays(7));
        }

        // 등록은 교인마다 번호(CAH_LV_SEQ)를 하나씩 늘리고, 수정은 (번호, 교인)으로 그 날짜의 행만 바꾼다
        [Fact]
        public void EachDateOfAMemberIsItsOwnRow()
        {
            InsertMember("두날성도");
            DateTime first = new DateTime(2024, 4, 7), second = new DateTime(2024, 4, 14);

            DataRow dr = Sheet(first, "두날성도");
            dr["CAH_CHK_ATTEND_3"] = true;
            Save(dr, first);
            dr = Sheet(second, "두날성도");
            dr["CAH_CHK_ATTEND_3"] = true;
            Save(dr, second);
            // dr holds the number Save wrote back: 2, the member's second sheet row.
            Assert.Equal(2, dr["CAH_LV_SEQ"]);

            dr["CAH_CHK_ATTEND_3"] = false;
            // An update on the second date. The next asserts show the first date's row kept its
            // flag.
            Save(dr, second);

            Assert.True((bool)Sheet(first, "두날성도")["CAH_CHK_ATTEND_3"]);
            Assert.False((bool)Sheet(second, "두날성도")["CAH_CHK_ATTEND_3"]);
        }

        // 출석부의 일곱째 날 행은 번호가 7 이라 출석 체크의 행(늘 7)과 같다: 출석부 저장은 그래도 제 행만 바꾼다
        [Fact]
        public void SavingTheSeventhDateLeavesCheckedRows()
        {
            InsertMember("일곱째성도");
            DateTime sunday = new DateTime(2024, 6, 2);
            DataRow dr = null;
            // i runs from 6 down to 0, so the dates go from six weeks before sunday up to sunday
            // itself. The last save, on sunday, gets number 7, and dr is left holding that row.
            for (int i = 6; i >= 0; i--)
            {
                dr = Sheet(sunday.AddDays(-7 * i), "일곱째성도");
                dr["CAH_CHK_ATTEND_1"] = true;
                Save(dr, sunday.AddDays(-7 * i));
            }
            Assert.Equal(7, dr["CAH_LV_SEQ"]);
            // The check row is created for the week after sunday, so it does not collide with the
            // sheet row of sunday's date.
            DataRow worship = AttendanceTests.AddWorship("일곱째 주일예배", sunday.AddDays(7));
            AttendanceTests.Check(AttendanceTests.One(AttendanceTests.AttendList(sunday.AddDays(7), worship, "일곱째성도")), worship, sunday.AddDays(7), true);

            // This updates the sheet row numbered 7. AssertChecked then confirms that the check
            // row kept CAH_CHK_ATTEND_2 false and stayed checked.
            dr["CAH_CHK_ATTEND_2"] = true;
            Save(dr, sunday);

            AssertChecked(worship, sunday.AddDays(7), "일곱째성도");
            Assert.True((bool)Sheet(sunday, "일곱째성도")["CAH_CHK_ATTEND_2"]);
        }
    }
}
