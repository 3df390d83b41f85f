/*
 * Checks the date shortcut commands of CommUtility.fConvert_ToDayTo_XX by comparing "start~end"
 * strings. R joins the two returned strings, and D formats expected dates the same way. Relative
 * commands are checked against Day. Commands tied to today are checked against the database date
 * from get_ToDay, whatever date is passed. The fiscal year command is checked against the period
 * set at startup.
 */
using System;
using Xunit;

namespace ChurchManager.Tests
{
    // 날짜 바로가기 버튼(CommUtility.fConvert_ToDayTo_XX): 이동 명령은 넘긴 날(2024-03-06, 수)로,
    // 오늘 기준 명령은 함수가 읽는 DB 의 오늘(App.dbCmdHelper.get_ToDay), 회계년도는 시작 단계가 정한 기간으로 확인한다.
    [Collection(DbFixture.Name)]
    public class CommUtilityDateTests
    {
        static readonly DateTime Day = new DateTime(2024, 3, 6);

        /// <summary>
        /// Uses the first two elements of the returned array.
        /// </summary>
        static string R(string command, DateTime date)
        {
            string[] r = CommUtility.fConvert_ToDayTo_XX(command, date);
            return r[0] + "~" + r[1];
        }

        static string D(DateTime s, DateTime e) { return s.ToString("yyyy-MM-dd") + "~" + e.ToString("yyyy-MM-dd"); }

        /// <summary>
        /// Date drops the time, so the expected values are formatted as bare dates.
        /// </summary>
        static DateTime Today() { return App.dbCmdHelper.get_ToDay().Date; }

        [Fact]
        public void Day_commands_move_one_day()
        {
            // Day is Wednesday 2024-03-06, and the Pre and Prev spellings must give the same
            // result.
            Assert.Equal("2024-03-05~2024-03-05", R("PreDay", Day));
            Assert.Equal("2024-03-05~2024-03-05", R("PrevDay", Day));
            Assert.Equal("2024-03-07~2024-03-07", R("NextDay", Day));
        }

        [Fact]
        public void Week_commands_give_sunday_to_saturday()
        {
            // The week before Day runs Sunday 2024-02-25 to Saturday 03-02; the next runs 03-10 to
            // 03-16.
            Assert.Equal("2024-02-25~2024-03-02", R("PrevWeek", Day));
            Assert.Equal("2024-02-25~2024-03-02", R("PreWeek", Day));
            Assert.Equal("2024-03-10~2024-03-16", R("NextWeek", Day));
            // DayOfWeek counts from Sunday as 0. For a Wednesday today (3), this steps back 10
            // days to the previous week's Sunday.
            DateTime lastWeek = Today().AddDays(-7 - (int)Today().DayOfWeek);
            Assert.Equal(D(lastWeek, lastWeek.AddDays(6)), R("LastWeek", Day));
            // ThisWeek and ToWeek are only checked against each other.
            Assert.Equal(R("ToWeek", Day), R("ThisWeek", Day));
        }

        [Fact]
        public void Month_commands_give_first_to_last_day()
        {
            // 2024 is a leap year, so the previous month ends on the 29th.
            Assert.Equal("2024-02-01~2024-02-29", R("PrevMonth", Day));
            Assert.Equal("2024-02-01~2024-02-29", R("PreMonth", Day));
            Assert.Equal("2024-04-01~2024-04-30", R("NextMonth", Day));
            DateTime lastMonth = new DateTime(Today().Year, Today().Month, 1).AddMonths(-1);
            Assert.Equal(D(lastMonth, lastMonth.AddMonths(1).AddDays(-1)), R("LastMonth", Day));
            Assert.Equal(R("ToMonth", Day), R("ThisMonth", Day));
        }

        [Fact]
        public void Quarter_and_half_year_hold_today()
        {
            // Integer division maps months to quarter starts. Month 5 gives (4 / 3) * 3 + 1 = 4,
            // so April 1 through June 30.
            DateTime quarter = new DateTime(Today().Year, (Today().Month - 1) / 3 * 3 + 1, 1);
            DateTime half = new DateTime(Today().Year, Today().Month <= 6 ? 1 : 7, 1);
            Assert.Equal(D(quarter, quarter.AddMonths(3).AddDays(-1)), R("ToQuarter", Day));
            Assert.Equal(D(half, half.AddMonths(6).AddDays(-1)), R("ToHalfYear", Day));
        }

        [Fact]
        public void Year_commands_and_fiscal_year()
        {
            Assert.Equal("2023-01-01~2023-12-31", R("PrevYear", Day));
            Assert.Equal("2023-01-01~2023-12-31", R("PreYear", Day));
            Assert.Equal("2025-01-01~2025-12-31", R("NextYear", Day));
            int year = Today().Year;
            Assert.Equal($"{year}-01-01~{year}-12-31", R("ThisYear", Day));
            Assert.Equal($"{year - 1}-01-01~{year - 1}-12-31", R("LastYear", Day));
            // Compared with the fiscal dates App received during startup.
            Assert.Equal(D(App._BudgetDefineDateStart, App._BudgetDefineDateEnd), R("ToYearExpends", Day));
        }

        [Fact]
        public void Last_n_days_and_months_end_today()
        {
            DateTime today = Today();
            // The ranges end today and reach back one day, seven days or three calendar months.
            Assert.Equal(D(today.AddDays(-1), today), R("1day", Day));
            Assert.Equal(D(today.AddDays(-7), today), R("7day", Day));
            Assert.Equal(D(today.AddMonths(-3), today), R("3month", Day));
        }
    }
}
