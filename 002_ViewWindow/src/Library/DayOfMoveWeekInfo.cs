namespace ChurchManager.Library
{
    using System;

    //« 날짜 이동 정보 : 기준일에서 주/월/년 단위로 옮긴 기간의 시작일과 종료일 (CommUtility.fConvert_ToDayTo_XX 등) »

    /// <summary>
    /// 기준일(yyyyMMdd)에서 argMoveWeek 주 옮긴 주간 (argIsSunday : 일요일 시작, 아니면 월요일 시작)
    /// </summary>
    class DayOfMoveWeekInfo
    {
        private DateTime weekStart;

        public DayOfMoveWeekInfo(string argBaseDate, int argMoveWeek, bool argIsSunday)
        {
            // The date must be exactly yyyyMMdd or ParseExact throws FormatException. The week
            // move is applied before aligning to the week start.
            DateTime baseDate = DateTime.ParseExact(argBaseDate, "yyyyMMdd", null).AddDays(7 * argMoveWeek);
            // This counts the days back to the week start; adding 7 keeps the remainder
            // non-negative. With a Monday start, Wednesday gives (3-1+7)%7 = 2 days back and
            // Sunday gives (0-1+7)%7 = 6.
            this.weekStart = baseDate.AddDays(-(((int)baseDate.DayOfWeek - (argIsSunday ? 0 : 1) + 7) % 7));
        }

        public DateTime getWeekStartDate() { return this.weekStart; }
        public DateTime getWeekEndDate() { return this.weekStart.AddDays(6); }
        public string getWeekStartDate(string argSeparator) { return fDateString(this.weekStart, argSeparator); }
        public string getWeekEndDate(string argSeparator) { return fDateString(this.weekStart.AddDays(6), argSeparator); }

        internal static string fDateString(DateTime argDate, string argSeparator)
        {
            // Each part is formatted separately, so the separator is exactly argSeparator and
            // never a culture date separator; "-" gives yyyy-MM-dd.
            return argDate.ToString("yyyy") + argSeparator + argDate.ToString("MM") + argSeparator + argDate.ToString("dd");
        }
    }

    /// <summary>
    /// 년/월에서 argMoveMonth 달 옮긴 달의 1일 ~ 말일 (argIsAllDays : 호출부는 모두 true)
    /// </summary>
    class MonthOfMoveMonthInfo
    {
        private DateTime monthStart;

        public MonthOfMoveMonthInfo(int argYear, int argMonth, int argMoveMonth, bool argIsAllDays)
        {
            // Starting from day 1 means AddMonths never clamps the day, and a negative move
            // crosses into earlier years. argIsAllDays is not used.
            this.monthStart = new DateTime(argYear, argMonth, 1).AddMonths(argMoveMonth);
        }

        public string getMonthStartDate(string argSeparator) { return DayOfMoveWeekInfo.fDateString(this.monthStart, argSeparator); }
        /// <summary>
        /// The end is the first day of the next month minus one, so 28 to 31 day months come out
        /// right.
        /// </summary>
        public string getMonthEndDate(string argSeparator) { return DayOfMoveWeekInfo.fDateString(this.monthStart.AddMonths(1).AddDays(-1), argSeparator); }
    }

    /// <summary>
    /// 년에서 argMoveYear 해 옮긴 해의 1월 1일 ~ 12월 31일
    /// </summary>
    class YearOfMoveYearInfo
    {
        private int year;

        /// <summary>
        /// The sum must be within 1..9999 or the getters throw.
        /// </summary>
        public YearOfMoveYearInfo(int argYear, int argMoveYear) { this.year = argYear + argMoveYear; }

        public string getYearStartDate(string argSeparator) { return DayOfMoveWeekInfo.fDateString(new DateTime(this.year, 1, 1), argSeparator); }
        public string getYearEndDate(string argSeparator) { return DayOfMoveWeekInfo.fDateString(new DateTime(this.year, 12, 31), argSeparator); }
    }

    /// <summary>
    /// 년, 월, 주차("1"~) 의 주간(일요일 시작, yyyyMMdd).
    /// 두 달에 걸친 주는 수요일이 든 달의 주다 (fConvert_ToDayTo_MonthInWeeks 와 같은 규칙: 1일이 일~수요일이면 그 주가 1주)
    /// </summary>
    class MonthWeekInfo
    {
        private DateTime weekStart;

        public MonthWeekInfo(string argYear, string argMonth, string argWeek)
        {
            DateTime firstDay = new DateTime(int.Parse(argYear), int.Parse(argMonth), 1);
            // Steps back to the Sunday of the week that holds the 1st.
            DateTime firstWeek = firstDay.AddDays(-(int)firstDay.DayOfWeek);
            // If that week's Wednesday is still in the previous month, the week belongs to that
            // month, so week 1 starts a week later. For example, a 1st on Thursday puts that
            // Wednesday on the previous day, so week 1 begins on the following Sunday.
            if (firstWeek.AddDays(3).Month != firstDay.Month) firstWeek = firstWeek.AddDays(7);
            // Week "1" adds nothing. The week number is not range-checked, so a large value runs
            // into later months.
            this.weekStart = firstWeek.AddDays(7 * (int.Parse(argWeek) - 1));
        }

        public string getWeekStartDate() { return this.weekStart.ToString("yyyyMMdd"); }
        public string getWeekEndDate() { return this.weekStart.AddDays(6).ToString("yyyyMMdd"); }
        /// <summary>
        /// This is the last week of its month when the next week's Wednesday (start + 10) falls in
        /// a different month than this week's Wednesday (start + 3).
        /// </summary>
        public bool getIsLastWeek() { return this.weekStart.AddDays(10).Month != this.weekStart.AddDays(3).Month; }
    }
}
