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
        static long InsertMember(string name)
        {
            DataRow drChrist = new DsUCMS().CHRIST_MEMBER.NewRow();
            drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            drChrist["CM_NAME"] = name;
            drChrist["CM_AGREE_EMAIL"] = drChrist["CM_AGREE_SMS"] = drChrist["CM_IS_MANAGER"] = drChrist["CM_IS_DELETED"] = drChrist["CM_ISCHRIST"] = false;
            return App.dbCmdHelper.fChristMemberInsert(drChrist);
        }

        // 화면의 mUser_Attend_Select: 날짜(yyyy-MM-dd) 하나, 이름 검색어, 조직 없음
        static DataRow Sheet(DateTime date, string name)
        {
            DsUCMS dsUcms = new DsUCMS();
            App.dbCmdHelper.mChrist_Attend_Select(dsUcms, null, new ArrayList { date.ToString("yyyy-MM-dd") }, name, null, null, null);
            dsUcms.CHRIST_ATTEND_HISTORY.AcceptChanges();
            return Assert.Single(dsUcms.CHRIST_ATTEND_HISTORY.Rows.Cast<DataRow>());
        }

        // 화면의 mUser_Attend_InsertUpdate 가 바뀐 행 하나에 하는 일
        static void Save(DataRow dr, DateTime date)
        {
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

        [Fact]
        public void AttendanceOfADateIsSavedAndReadBack()
        {
            InsertMember("출석부성도");
            DateTime sunday = new DateTime(2024, 3, 3);

            DataRow dr = Sheet(sunday, "출석부성도");
            Assert.Equal(DBNull.Value, dr["CAH_LV_SEQ"]);
            dr["CAH_CHK_ATTEND_1"] = true;
            Save(dr, sunday);

            dr = Sheet(sunday, "출석부성도");
            Assert.Equal(1, dr["CAH_LV_SEQ"]);
            Assert.True((bool)dr["CAH_CHK_ATTEND_1"]);
            Assert.False((bool)dr["CAH_CHK_ATTEND_2"]);

            dr["CAH_CHK_ATTEND_1"] = false;
            dr["CAH_CHK_ATTEND_12"] = true;
            Save(dr, sunday);

            dr = Sheet(sunday, "출석부성도");
            Assert.False((bool)dr["CAH_CHK_ATTEND_1"]);
            Assert.True((bool)dr["CAH_CHK_ATTEND_12"]);
            Assert.Equal(DBNull.Value, Sheet(sunday.AddDays(7), "출석부성도")["CAH_LV_SEQ"]);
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
            Assert.Equal(2, dr["CAH_LV_SEQ"]);

            dr["CAH_CHK_ATTEND_3"] = false;
            Save(dr, second);

            Assert.True((bool)Sheet(first, "두날성도")["CAH_CHK_ATTEND_3"]);
            Assert.False((bool)Sheet(second, "두날성도")["CAH_CHK_ATTEND_3"]);
        }
    }
}
