/*
 * Static helpers for the window layer. They cover Korean lunisolar date conversion, named search
 * periods turned into start and end dates, week-of-month numbering, SQL fragment text built from
 * values, renumbering and neighbour lookup in DataTables and DataViews, currency format strings,
 * hashing and AES encryption, machine identifiers and hour or minute lists. The class keeps no
 * fields of its own, but the period, fiscal-range and currency helpers read App-level settings,
 * and fConvert_ToDayTo_XX also writes App.appDateTimeNowInit, so results depend on what App holds
 * when called. The lunar helpers share fGetLunaMonth for leap months, and the currency ToString
 * helpers share one format chooser. The encrypt and decrypt pair must derive key and IV
 * identically, and each SQL builder returns a fragment that starts with a caller-given separator
 * so callers can join fragments into a statement.
 */
namespace ChurchManager
{
	using DevExpress.Xpf.Bars;
	using DevExpress.Xpf.Core;
	using System;
	using System.Collections;
	using System.Data;
    using System.Diagnostics;
    using System.Globalization;
	using System.IO;
	using System.Management;
	using System.Net;
	using System.Net.Sockets;
	using System.Reflection;
	using System.Security.Cryptography;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using ChurchManager.Library;
    using ChurchManager.ViewWindow;
	using FirebirdSql.Data.FirebirdClient;
	using SHDocVw;

	internal static class CommUtility
	{
		public static void fPopAbout()
		{
        }
		public static void fPopSetting()
		{
		}

		/// <summary>
		/// Returns the lunar month and day as four digits, month first; the "0#" format pads single
		/// digits, so month 3 day 7 gives "0307". The month comes from fGetLunaMonth, so a leap
		/// month reports the number of the month it repeats.
		/// </summary>
		public static string fConvertLunaToKorea_MonthDay(DateTime argDate)
		{
			KoreanLunisolarCalendar kcal = new KoreanLunisolarCalendar();

			int nRValue = 0;
			string rValue = string.Empty;

			nRValue = fGetLunaMonth(kcal, argDate);
			rValue = nRValue.ToString("0#") + kcal.GetDayOfMonth(argDate).ToString("0#");

			return rValue;
		}
		/// <summary>
		/// 음력 년 월일 문자로 보내준다..
		/// </summary>
		/// <param name="argDate"></param>
		/// <returns></returns>
		public static string fConvertLunaToKorea_YearMonthDay(DateTime argDate)
		{
			// Builds a yyyyMMdd-shaped string from the lunar year, the leap-adjusted month and the
			// day; "000#" keeps the year at four digits and "0#" keeps month and day at two.
			KoreanLunisolarCalendar kcal = new KoreanLunisolarCalendar();

			int nRValue = 0;
			string rValue = string.Empty;

			nRValue = kcal.GetYear(argDate);
			rValue = nRValue.ToString("000#") + fGetLunaMonth(kcal, argDate).ToString("0#") + kcal.GetDayOfMonth(argDate).ToString("0#");

			return rValue;
		}

		/// <summary>
		/// Maps the lunisolar calendar's month index, which runs to 13 in a leap year, back to the
		/// month number in common use. GetLeapMonth gives the index of the leap month, or 0 when
		/// the year has none, and from that index on each month is shifted down by one. Example:
		/// leap index 5 means index 5 is the leap copy of month 4, so index 5 returns 4, index 6
		/// returns 5, and indexes 1 to 4 are unchanged.
		/// </summary>
		private static int fGetLunaMonth(KoreanLunisolarCalendar kcal, DateTime argDate)
		{
			int nMonth = kcal.GetMonth(argDate);
			int nLeapMonth = kcal.GetLeapMonth(kcal.GetYear(argDate));
			if (nLeapMonth > 0 && nMonth >= nLeapMonth)
			{
				nMonth--;
			}
			return nMonth;
		}
		/// <summary>
		/// 윤달 여부는 봐야 하겠지만 인정하지 않는다...음력 날짜가 양력 3.1일이 된다면 1달 빠른 날짜를 보내준다...
		/// </summary>
		/// <param name="argDateTime"></param>
		/// <returns></returns>
		public static DateTime fConvertLunaYangMum(DateTime argDateTime)
		{
			// Builds the result directly from the lunar year, month and day numbers with the
			// DateTime constructor, which uses the Gregorian calendar, so the returned fields
			// equal the lunar numbers.
			int nYear = 0;
			int nMonth = 0;
			int nDay = 0;

			int nLeafMonth = 0;
			KoreanLunisolarCalendar kcal = new KoreanLunisolarCalendar();

			nYear = kcal.GetYear(argDateTime);          //음력 년도
			nMonth = kcal.GetMonth(argDateTime);        //음력 월
			nDay = kcal.GetDayOfMonth(argDateTime);     //음력 일

			// A year with more than 12 months has a leap month; months at or after its index are
			// shifted down by one, as in fGetLunaMonth, so the leap month takes the number of the
			// month before it.
			if (kcal.GetMonthsInYear(nYear) > 12)           //윤달의 경우 파악
			{
				bool isLeap = kcal.IsLeapMonth(nYear, nMonth);

				nLeafMonth = kcal.GetLeapMonth(nYear);
				if (nMonth >= nLeafMonth)
				{
					nMonth--;            //윤달이 월중 가장 빠른 경우
				}
			}

			// The day is clamped to the length of that Gregorian month, so lunar day 30 in month 2
			// becomes 28 or 29 instead of making the constructor throw
			// ArgumentOutOfRangeException.
			DateTime ChangedDate = new DateTime(nYear, nMonth, Math.Min(nDay, DateTime.DaysInMonth(nYear, nMonth)));         //최종 처리된 양력 날짜

			return ChangedDate;
		}

		/// <summary>
		/// Turns a period keyword into a two-element array of start and end dates formatted
		/// yyyy-MM-dd, start first. The To/This, Last, quarter, half-year and recent-n keywords are
		/// based on today, while the next and previous keywords shift from argDateTime, so paging
		/// forward or back means passing the previous start date back in. An unknown keyword leaves
		/// both elements null.
		/// </summary>
		public static string[] fConvert_ToDayTo_XX(string argMoveDate, DateTime argDateTime)
		{
            // Refreshes the shared App.appDateTimeNowInit from App.dbCmdHelper.get_ToDay() on
            // every call; that value is the today used by all today-based cases, and other readers
            // of the field see it too.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            DateTime ToDay = App.appDateTimeNowInit;
			string[] searchDate = new string[2];

			// Case labels are exact and case-sensitive strings; several spellings map to each
			// period.
			switch (argMoveDate)
			{
				case "ToDay":					
					searchDate[0] = ToDay.ToString("yyyy-MM-dd");
					searchDate[1] = ToDay.ToString("yyyy-MM-dd");
					break;
				case "nDay":
				case "NextDay":
					// Single-day moves give the same date for start and end.
					searchDate[0] = argDateTime.AddDays(1).ToString("yyyy-MM-dd");
					searchDate[1] = argDateTime.AddDays(1).ToString("yyyy-MM-dd");
					break;
				case "pDay":
				case "PreDay":
				case "PrevDay":
					searchDate[0] = argDateTime.AddDays(-1).ToString("yyyy-MM-dd");
					searchDate[1] = argDateTime.AddDays(-1).ToString("yyyy-MM-dd");
					break;
				case "ToWeek":
				case "ThisWeek":
					// The week, month and year helpers are given an offset argument: 0 for the
					// current-period labels, 1 for the next ones and -1 for the previous ones, and
					// their start and end come back as strings joined with "-".
					DayOfMoveWeekInfo toWeekInfo = new DayOfMoveWeekInfo(ToDay.ToString("yyyyMMdd"), 0, true);					
					searchDate[0] = toWeekInfo.getWeekStartDate("-");
					searchDate[1] = toWeekInfo.getWeekEndDate("-"); ;
					break;
				case "nWeek":
				case "NextWeek":
					DayOfMoveWeekInfo nWeekInfo = new DayOfMoveWeekInfo(argDateTime.ToString("yyyyMMdd"), 1, true);
					searchDate[0] = nWeekInfo.getWeekStartDate("-");
					searchDate[1] = nWeekInfo.getWeekEndDate("-"); ;
					break;
				case "pWeek":
				case "PreWeek":
				case "PrevWeek":
					DayOfMoveWeekInfo pWeekInfo = new DayOfMoveWeekInfo(argDateTime.ToString("yyyyMMdd"), -1, true);
					searchDate[0] = pWeekInfo.getWeekStartDate("-");
					searchDate[1] = pWeekInfo.getWeekEndDate("-"); ;
					break;
				case "ToMonth":
				case "ThisMonth":
					// The month helper takes year and month numbers rather than a yyyyMMdd string.
					MonthOfMoveMonthInfo toMonthInfo = new MonthOfMoveMonthInfo(ToDay.Year, ToDay.Month, 0, true);
					searchDate[0] = toMonthInfo.getMonthStartDate("-");
					searchDate[1] = toMonthInfo.getMonthEndDate("-"); ;
					break;
				case "nMonth":
				case "NextMonth":
					MonthOfMoveMonthInfo nMonthInfo = new MonthOfMoveMonthInfo(argDateTime.Year, argDateTime.Month, 1, true);
					searchDate[0] = nMonthInfo.getMonthStartDate("-");
					searchDate[1] = nMonthInfo.getMonthEndDate("-"); ;
					break;
				case "pMonth":
				case "PreMonth":
				case "PrevMonth":
					MonthOfMoveMonthInfo pMonthInfo = new MonthOfMoveMonthInfo(argDateTime.Year, argDateTime.Month, -1, true);
					searchDate[0] = pMonthInfo.getMonthStartDate("-");
					searchDate[1] = pMonthInfo.getMonthEndDate("-");
					break;
				case "ToYear":
				case "ThisYear":
					YearOfMoveYearInfo toYearInfo = new YearOfMoveYearInfo(ToDay.Year, 0);
					searchDate[0] = toYearInfo.getYearStartDate("-");
					searchDate[1] = toYearInfo.getYearEndDate("-");
					break;
				case "nYear":
				case "NextYear":
					YearOfMoveYearInfo nYearInfo = new YearOfMoveYearInfo(argDateTime.Year, 1);
					searchDate[0] = nYearInfo.getYearStartDate("-");
					searchDate[1] = nYearInfo.getYearEndDate("-");
					break;
				case "pYear":
				case "PreYear":
				case "PrevYear":
					YearOfMoveYearInfo pYearInfo = new YearOfMoveYearInfo(argDateTime.Year, -1);
					searchDate[0] = pYearInfo.getYearStartDate("-");
					searchDate[1] = pYearInfo.getYearEndDate("-");
					break;
				// 지난주/지난달/작년 : 오늘의 이전 기간
				case "LastWeek": argDateTime = ToDay; goto case "pWeek";
				case "LastMonth": argDateTime = ToDay; goto case "pMonth";
				case "LastYear": argDateTime = ToDay; goto case "pYear";
				// 분기/반기 : 오늘이 든 3개월, 6개월
				case "ToQuarter":
				case "ToHalfYear":
					// A quarter is taken as a block of 3 months and a half-year as a block of 6,
					// both aligned to the start of the calendar year.
					int nMonths = argMoveDate == "ToQuarter" ? 3 : 6;
					// Integer division rounds the month down to the first month of its block:
					// month 8 with 3 gives (7/3)*3+1 = 7, month 8 with 6 gives (7/6)*6+1 = 7, and
					// month 5 with 3 gives 4.
					DateTime periodStart = new DateTime(ToDay.Year, (ToDay.Month - 1) / nMonths * nMonths + 1, 1);
					searchDate[0] = periodStart.ToString("yyyy-MM-dd");
					// The end is the day before the first day of the next block, so a three-month
					// block starting in month 7 ends on the last day of month 9.
					searchDate[1] = periodStart.AddMonths(nMonths).AddDays(-1).ToString("yyyy-MM-dd");
					break;
				// 회계년도 : 예산 회계기준일(BGDAYMONTH)로 정한 기간
				case "ToYearExpends":
					// The fiscal range is copied from App._BudgetDefineDateStart and
					// App._BudgetDefineDateEnd as already set on App; nothing is computed here.
					searchDate[0] = App._BudgetDefineDateStart.ToString("yyyy-MM-dd");
					searchDate[1] = App._BudgetDefineDateEnd.ToString("yyyy-MM-dd");
					break;
				// 최근 n일, n개월 : 오늘까지
				case "1day":
				case "3day":
				case "7day":
					// The count is parsed from the keyword after removing "day", so "7day" starts
					// seven days before today and ends today, eight calendar days inclusive. A new
					// keyword added here must keep that number-plus-suffix shape or int.Parse
					// throws.
					searchDate[0] = ToDay.AddDays(-int.Parse(argMoveDate.Replace("day", ""))).ToString("yyyy-MM-dd");
					searchDate[1] = ToDay.ToString("yyyy-MM-dd");
					break;
				case "1month":
				case "3month":
				case "6month":
					// Same pattern with months: "3month" starts three calendar months before
					// today, and AddMonths clamps the day, so a day 31 lands on the last day of a
					// shorter month.
					searchDate[0] = ToDay.AddMonths(-int.Parse(argMoveDate.Replace("month", ""))).ToString("yyyy-MM-dd");
					searchDate[1] = ToDay.ToString("yyyy-MM-dd");
					break;
			}
			return searchDate;
		}
		/// <summary>
		/// Works out which week of which month contains the given date and returns it in a
		/// Hashtable under "year", "month" and "week", with the date itself and its week start and
		/// end. A week spanning two months is counted as week 1 of the later month when that
		/// month's first day falls Sunday to Wednesday, otherwise in the earlier month.
		/// arg_StartDayOfWeek defaults to Sunday and is used only for GetWeekOfYear; the week
		/// boundaries themselves come from DayOfMoveWeekInfo.
		/// </summary>
		public static Hashtable fConvert_ToDayTo_MonthInWeeks(DayOfWeek? arg_StartDayOfWeek, int year, int month, int day)
		{
			DayOfWeek iStartDayOfWeek = DayOfWeek.Sunday;
			if (arg_StartDayOfWeek.HasValue)
			{
				iStartDayOfWeek = (DayOfWeek)arg_StartDayOfWeek;
			}
			Hashtable rHt = new Hashtable();
			DateTime nextDate = new DateTime(year, month, day);                       //pure DateTime
			DayOfMoveWeekInfo WeekInfo = new DayOfMoveWeekInfo(nextDate.ToString("yyyyMMdd"), 0, true);						//주의 날짜 정보
			DateTime sDate_InWeek = WeekInfo.getWeekStartDate();                     //Date_StartDate
			DateTime eDate_InWeek = WeekInfo.getWeekEndDate();

			int intRYear = 0;
			int intRMonth = 0;
			int intRWeek = 0;

            // The current culture's calendar supplies day-of-week and week-of-year values;
            // CalendarWeekRule.FirstDay makes week numbers change exactly on iStartDayOfWeek.
            System.Globalization.Calendar cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;

            // Week wholly inside one month: the number is the count of week boundaries between the
            // month's first day and the week start, plus 1 when the month's first partial week
            // counts as week 1.
            if (sDate_InWeek.Month == eDate_InWeek.Month)
			{
                var nextDate_S = new DateTime(sDate_InWeek.Year, sDate_InWeek.Month, sDate_InWeek.Day);
                var startDate_S = new DateTime(sDate_InWeek.Year, sDate_InWeek.Month, 1);

                int pDayOfWeek = 0;
                DateTime iStartDate_S = new DateTime(nextDate_S.Year, nextDate_S.Month, 1);
                DayOfWeek gDayOfWeek = cal.GetDayOfWeek(iStartDate_S);
                // The first partial week counts only when the 1st falls Sunday to Wednesday,
                // regardless of iStartDayOfWeek. Example with Sunday weeks: if the 1st is a
                // Tuesday, the week starting on the 6th is one week-of-year after the 1st, plus 1,
                // giving week 2; if the 1st is a Thursday, the week starting on the 4th gives 1 +
                // 0, week 1.
                switch (gDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                    case DayOfWeek.Monday:
                    case DayOfWeek.Tuesday:
                    case DayOfWeek.Wednesday:
                        pDayOfWeek = 1;
                        break;
                }

				intRYear = sDate_InWeek.Year;
				intRMonth = sDate_InWeek.Month;
                intRWeek = (cal.GetWeekOfYear(nextDate_S, System.Globalization.CalendarWeekRule.FirstDay, iStartDayOfWeek) - cal.GetWeekOfYear(startDate_S, System.Globalization.CalendarWeekRule.FirstDay, iStartDayOfWeek)) + pDayOfWeek;
			}
			else
			{
                bool bVal = false;
                // Week crossing a month boundary: the later month's first day decides; Sunday to
                // Wednesday assigns the week to the later month as its week 1.
                DayOfWeek gDayOfWeek = cal.GetDayOfWeek(new DateTime(eDate_InWeek.Year, eDate_InWeek.Month, 1));
                switch (gDayOfWeek)
                {
                    case DayOfWeek.Sunday:
                    case DayOfWeek.Monday:
                    case DayOfWeek.Tuesday:
                    case DayOfWeek.Wednesday:
                        bVal = true;
                        break;
                }

                if (bVal)
				{
					intRYear = eDate_InWeek.Year;
					intRMonth = eDate_InWeek.Month;
					intRWeek = 1;
				}
				else
				{
                    // Otherwise the week stays with the earlier month and is numbered from that
                    // month's 1st exactly as in the single-month branch, using the week start,
                    // which lies in the earlier month.
                    var nextDate_SE = new DateTime(sDate_InWeek.Year, sDate_InWeek.Month, sDate_InWeek.Day);
                    var startDate_SE = new DateTime(sDate_InWeek.Year, sDate_InWeek.Month, 1);

                    int pDayOfWeek = 0;
                    DateTime SE_iStartDate_S = new DateTime(nextDate_SE.Year, nextDate_SE.Month, 1);
                    DayOfWeek SE_gDayOfWeek = cal.GetDayOfWeek(SE_iStartDate_S);
                    switch (SE_gDayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                        case DayOfWeek.Monday:
                        case DayOfWeek.Tuesday:
                        case DayOfWeek.Wednesday:
                            pDayOfWeek = 1;
                            break;
                    }

                    intRYear = sDate_InWeek.Year;
					intRMonth = sDate_InWeek.Month;
                    intRWeek = (cal.GetWeekOfYear(nextDate_SE, System.Globalization.CalendarWeekRule.FirstDay, iStartDayOfWeek) - cal.GetWeekOfYear(startDate_SE, System.Globalization.CalendarWeekRule.FirstDay, iStartDayOfWeek)) + pDayOfWeek;
                }
			}

			// year and month may differ from the input date's own month: a date early in a month
			// can report the previous month's last week.
			rHt.Add("year", intRYear);
			rHt.Add("month", intRMonth);
			rHt.Add("week", intRWeek);
			rHt.Add("wWeekDate_T", nextDate);
			rHt.Add("wWeekDate_S", sDate_InWeek);
			rHt.Add("wWeekDate_E", eDate_InWeek);
			return rHt;
		}
		public static void fConvert_ToYearInDays_Info(int year, int base_Fmonth, int base_Fday)
		{

		}

        
        /// <summary>
        /// Asks the running WPF Application to shut down through its normal path; nothing happens
        /// when Application.Current is null.
        /// </summary>
        public static void f_App_Terminate_Shutdown()
        {
            if (Application.Current != null)
            {
                Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// Ends the process at once with exit code 0, without going through the WPF Application
        /// shutdown.
        /// </summary>
        public static void f_App_Terminate_Exit()
        {
            Environment.Exit(0);
        }
		/// <summary>
		/// Returns one slot per address resolved for the local host name; only IPv4 slots are
		/// filled, so other address families leave null entries that callers must skip.
		/// </summary>
		public static string[] fGet_LocalIP_All()
		{
			IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
			string[] sRet = new string[host.AddressList.Length];
			for (int i = 0; i < host.AddressList.Length; i++)
			{
				if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
				{
					sRet[i] = host.AddressList[i].ToString();
				}
			}
			return sRet;
		}

		/// <summary>
		/// Opens argFbCon. On a Firebird error with any server type other than FbEmbed, the first
		/// open window is told to shut the system connection down with the error code and the
		/// exception is not rethrown; with FbEmbed it is rethrown as a plain Exception carrying the
		/// message and the FbException's inner exception, not the FbException itself. Exceptions of
		/// other types pass through unchanged.
		/// </summary>
		public static void fClose_mSystem_DbConnect(FbConnection argFbCon, DataServerType argSqlDbType)
		{
            try
            {
                argFbCon.Open();
            }
            catch (FbException fbE)
            {
                if (argSqlDbType != DataServerType.FbEmbed)
                {
                    // Windows[0] must be the MainFrameWindow, or the cast throws
                    // InvalidCastException inside the catch.
                    MainFrameWindow WindowObj = (MainFrameWindow)Application.Current.Windows[0];
                    WindowObj.mSystem_Connect_Shutdown(fbE.ErrorCode);
                }
                else
                {
                    throw new Exception(fbE.Message, fbE.InnerException);
                }
            }
		}

		/// <summary>
		/// Accepts a date typed with dots or dashes and returns it with dots turned into dashes. It
		/// is accepted when the text left after removing dots and dashes parses as an int, so
		/// "12.25" gives "12-25", while letters or values beyond int range fail. argTg must not be
		/// null, since Trim runs first.
		/// </summary>
		public static bool fConvertDateQueryString(string argTg, out string dateQueryString)
		{
            argTg = argTg.Trim();
            if (string.IsNullOrEmpty(argTg))
            {
                dateQueryString = "";
                return false;
            }

			int number = 0;
			if (int.TryParse(argTg.Replace(".", "-").Replace("-",""), out number))
			{
				dateQueryString = argTg.Replace(".", "-");
				return true;
			}
			else
			{
				dateQueryString = "";
				return false;
			}
		}
		/// <summary>
		/// Maps a nullable bool to the "1" or "0" text used in the SQL fragments, or null for null.
		/// </summary>
		public static string fConvertStrBoolToQuery(bool? argBool)
		{
			if (argBool == null)
			{
				return null;
			}

			if (argBool == true)
			{
				return "1";
			}
			else if (argBool == false)
			{
				return "0";
			}

			return null;
		}
		public static string fConvertStrBoolToQuery(bool argBool)
		{
			if (argBool == true)
			{
				return "1";
			}
			else if (argBool == false)
			{
				return "0";
			}
			return null;
		}
		/// <summary>
		/// Passes "1" and "0" through, maps TRUE or FALSE in any letter case to "1" or "0", and
		/// returns null for anything else; a null argument fails the first test and then throws at
		/// ToUpper.
		/// </summary>
		public static string fConvertStrBoolToQuery(string argBool)
		{
			if (argBool == "1" || argBool == "0")
			{
				return argBool;
			}

			if (argBool.ToUpper() == "TRUE")
			{
				return "1";
			}
			else if (argBool.ToUpper() == "FALSE")
			{
				return "0";
			}

			return null;
		}

		/// <summary>
		/// 문자열의 모든 내용이 숫자로만 구성되었는지를 반환한다.
		/// </summary>
		/// <param name="argValue"></param>
		/// <returns></returns>
		public static bool fCheckStrToNumeric(string argValue)
		{
			// Null or empty is not numeric. Char.IsNumber also accepts Unicode number characters
			// beyond ASCII digits, such as superscripts and fractions, so a true result does not
			// guarantee that int.Parse succeeds.
			if (string.IsNullOrEmpty(argValue))
			{
				return false;
			}

			bool bChk = false;
			foreach (char c in argValue)
			{
				if (Char.IsNumber(c))
				{
					bChk = true;
				}
				else
				{
					bChk = false;
					break;
				}
			}

			return bChk;
		}

		/// <summary>
		/// Database에 있는 데이터 값을 DbNull 인지 Empty인지 체크하여 true, false로 반환하여준다.
		/// </summary>
		/// <param name="argColumn"></param>
		/// <returns></returns>
		public static bool fDataDbNullToEmpty(object argColumn)
		{
			// True for DBNull, null or empty text; a string of spaces counts as a value.
			if (argColumn == DBNull.Value || argColumn == null || string.IsNullOrEmpty(argColumn.ToString()))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argColumn"></param>
		/// <param name="argSepar"></param>
		/// <returns></returns>
		public static string fDataDbStrToSqlValue(object argColumn, string argSepar)
		{
			// null throws, while DBNull is turned into the SQL literal null.
			if (argColumn == null)
			{
				throw new Exception("수정할 데이터가 부족합니다. [1000]");
			}
			// A blank separator becomes one space, so the fragment never starts directly with the
			// value when appended to preceding SQL text.
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			if (argColumn == DBNull.Value)
			{
                // The null form carries an extra space after the separator, unlike the quoted
                // form.
                return string.Format("{0} null", argSepar);
			}
			else
			{
                // Other values are converted with ToString, trimmed, and have single quotes
                // doubled before being wrapped in quotes: text it's with separator "," gives
                // ,'it''s'.
                return string.Format("{0}'{1}'", argSepar, argColumn.ToString().Trim().Replace("'", "''"));
			}
		}
        /// <summary>
        /// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
        /// </summary>
        /// <param name="argColumn"></param>
        /// <param name="argColumnName"></param>
        /// <param name="argSepar"></param>
        /// <returns></returns>
        public static string fDataDbStrToSqlValue(object argColumn, string argColumnName, string argSepar)
        {
            // Argument order here is value, column name, separator, while the string overload
            // below takes data, separator, column name; a call whose first argument is typed
            // string binds to that overload, so its second argument is taken as the separator.
            if (argColumn == null)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E311]");
            }
            if (string.IsNullOrWhiteSpace(argColumnName))
            {
                throw new Exception("수정할 데이터 컬럼이 부족합니다. [E312]");
            }

            if (string.IsNullOrWhiteSpace(argSepar))
            {
                argSepar = " ";
            }
            if (argColumn == DBNull.Value)
            {
                return string.Format("{0}{1} = null", argSepar, argColumnName);
            }
            else
            {
                // The column name is used as given here, without trimming.
                return string.Format("{0}{1} = '{2}'", argSepar, argColumnName, argColumn.ToString().Trim().Replace("'", "''"));
            }
        }
		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argData"></param>
		/// <param name="argSepar"></param>
		/// <param name="argColumnName"></param>
		/// <returns></returns>
		public static string fDataDbStrToSqlValue(string argData, string argSepar, string argColumnName)
		{
			if (argData == null)
			{
				throw new Exception("수정할 데이터가 부족합니다. [1000]");
			}
			if (string.IsNullOrWhiteSpace(argColumnName))
			{
				throw new Exception("수정할 컬럼명이 없습니다. [1001]");
			}

			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
            // The column name is trimmed here, and there is no DBNull case because the value is
            // already a string.
            return string.Format("{0}{1} = '{2}'", argSepar, argColumnName.Trim(), argData.Trim().Replace("'", "''"));
		}



		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argColumn"></param>
		/// <param name="argSepar"></param>
		/// <returns></returns>
		public static string fDataDbIntToSqlValue(object argColumn, string argSepar)
		{
			// Unlike the string form, null is not rejected: null and DBNull both give the literal
			// null. Other values are written unquoted, so their ToString must already be valid SQL
			// number text, including the decimal separator of the current culture.
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			if (argColumn == DBNull.Value || argColumn == null)
			{
                return string.Format("{0} null", argSepar);
			}
			else
			{
                return string.Format("{0}{1}", argSepar, argColumn.ToString().Trim().Replace("'", "''"));
			}
		}
        /// <summary>
        /// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
        /// </summary>
        /// <param name="argColumn"></param>
        /// <param name="argColumnName"></param>
        /// <param name="argSepar"></param>
        /// <returns></returns>
        public static string fDataDbIntToSqlValue(object argColumn, string argColumnName, string argSepar)
        {
            if (argColumn == null)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E321]");
            }
            if (string.IsNullOrWhiteSpace(argColumnName))
            {
                throw new Exception("수정할 데이터 컬럼이 부족합니다. [E322]");
            }

            if (string.IsNullOrWhiteSpace(argSepar))
            {
                argSepar = " ";
            }
            if (argColumn == DBNull.Value)
            {
                return string.Format("{0}{1} = null", argSepar, argColumnName);
            }
            else
            {
                // Same shape as the string form but unquoted: value 5 for column SEQ with
                // separator "," gives ,SEQ = 5.
                return string.Format("{0}{1} = {2}", argSepar, argColumnName, argColumn.ToString().Trim().Replace("'", "''"));
            }
        }

		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argData"></param>
		/// <param name="argSepar"></param>
		/// <param name="argColumnName"></param>
		/// <returns></returns>
		public static string fDataDbIntToSqlValue(int argData, string argSepar, string argColumnName)
		{
			if (string.IsNullOrWhiteSpace(argColumnName))
			{
				throw new Exception("수정할 컬럼명이 없습니다. [1011]");
			}
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
            return string.Format("{0}{1} = {2}", argSepar, argColumnName.Trim(), argData.ToString().Trim().Replace("'", "''"));
		}

		public static string fDataDbBoolToSqlValue(object argColumn, string argSepar)
		{
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			// null and DBNull give null with no extra space; any other value is unboxed as bool,
			// so an int 1 or a string "1" throws InvalidCastException.
			if (argColumn == null || argColumn == DBNull.Value)
			{
				return string.Format("{0}null", argSepar);
			}

			if ((bool)argColumn == true)
			{

				return string.Format("{0}1", argSepar);

			}
			else
			{
                return string.Format("{0}0", argSepar);
			}
		}
        public static string fDataDbBoolToSqlValue(object argColumn, string argColumnName, string argSepar)
        {
            if (argColumn == null)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E331]");
            }
            if (string.IsNullOrWhiteSpace(argColumnName))
            {
                throw new Exception("수정할 데이터 컬럼이 부족합니다. [E332]");
            }

            if (string.IsNullOrWhiteSpace(argSepar))
            {
                argSepar = " ";
            }
            if (argColumn == null || argColumn == DBNull.Value)
            {
                return string.Format("{0}{1} = null", argSepar, argColumnName);
            }
            else if ((bool)argColumn == true)
            {
                return string.Format("{0}{1} = 1", argSepar, argColumnName);
            }
            else
            {
                return string.Format("{0}{1} = 0", argSepar, argColumnName);
            }
        }

        public static string fDataDbBoolToSqlValue(bool argData, string argSepar, string argColumnName)
		{
			if (string.IsNullOrWhiteSpace(argColumnName))
			{
				throw new Exception("수정할 컬럼명이 없습니다. [1021]");
			}
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			if (argData == true)
			{
				// This overload inserts a space between separator and column, giving for example ,
				// FLAG = 1 with separator ",".
				return string.Format("{0} {1} = 1", argSepar, argColumnName.Trim());
			}
			else
			{
				return string.Format("{0} {1} = 0", argSepar, argColumnName.Trim());
			}
		}
		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argColumn"></param>
		/// <param name="argSepar"></param>
		/// <returns></returns>
		public static string fDataDbDateTimeToSqlValue(object argColumn, string argSepar)
		{
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			// Whitespace-only ToString text also counts as null; anything else is unboxed as
			// DateTime, so a date held as a string throws InvalidCastException. The value is
			// written in quotes as yyyy-MM-dd HH:mm:ss.
			if (argColumn == DBNull.Value || argColumn == null || string.IsNullOrWhiteSpace(argColumn.ToString()))
			{
                return string.Format("{0} null", argSepar);
			}
			else
			{
                return string.Format("{0}'{1}'", argSepar, ((DateTime)argColumn).ToString("yyyy-MM-dd HH:mm:ss"));
			}
		}
        public static string fDataDbDateTimeToSqlValue(object argColumn, string argColumnName, string argSepar)
        {
            if (argColumn == null)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E341]");
            }
            if (string.IsNullOrWhiteSpace(argColumnName))
            {
                throw new Exception("수정할 데이터 컬럼이 부족합니다. [E342]");
            }

            if (string.IsNullOrWhiteSpace(argSepar))
            {
                argSepar = " ";
            }
            if (argColumn == null || argColumn == DBNull.Value)
            {
                return string.Format("{0}{1} = null", argSepar, argColumnName);
            }
            else
            {
                // The non-null form has a space between separator and column and trims the name;
                // the null form has neither.
                return string.Format("{0} {1} = '{2}'", argSepar, argColumnName.Trim(), ((DateTime)argColumn).ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }
		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argData"></param>
		/// <param name="argSepar"></param>
		/// <param name="argColumnName"></param>
		/// <returns></returns>
		public static string fDataDbDateTimeToSqlValue(DateTime argData, string argSepar, string argColumnName)
		{
			if (string.IsNullOrWhiteSpace(argColumnName))
			{
				throw new Exception("수정할 컬럼명이 없습니다. [1031]");
			}
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
            return string.Format("{0} {1} = '{2}'", argSepar, argColumnName.Trim(), argData.ToString("yyyy-MM-dd HH:mm:ss"));
		}
		/// <summary>
		/// Database에 있는 데이터 값을 Sql 문자열에 적응할 수 있는 형태로 변환하여준다.
		/// </summary>
		/// <param name="argColumn"></param>
		/// <param name="argSepar"></param>
		/// <returns></returns>
		public static string fDataDbDateToSqlValue(object argColumn, string argSepar)
		{
			if (string.IsNullOrWhiteSpace(argSepar))
			{
				argSepar = " ";
			}
			if (argColumn == DBNull.Value || argColumn == null || string.IsNullOrWhiteSpace(argColumn.ToString()))
			{
                return string.Format("{0} null", argSepar);
			}
			else
			{
                // Same as the date-time form but the time part is dropped, so only the calendar
                // day is written.
                return string.Format("{0}'{1}'", argSepar, ((DateTime)argColumn).ToString("yyyy-MM-dd"));
			}
		}
        public static string fDataDbDateToSqlValue(object argColumn, string argColumnName, string argSepar)
        {
            if (argColumn == null)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E341]");
            }
            if (string.IsNullOrWhiteSpace(argColumnName))
            {
                throw new Exception("수정할 데이터 컬럼이 부족합니다. [E342]");
            }

            if (string.IsNullOrWhiteSpace(argSepar))
            {
                argSepar = " ";
            }
            if (argColumn == null || argColumn == DBNull.Value)
            {
                return string.Format("{0}{1} = null", argSepar, argColumnName);
            }
            else
            {
                return string.Format("{0} {1} = '{2}'", argSepar, argColumnName.Trim(), ((DateTime)argColumn).ToString("yyyy-MM-dd"));
            }
        }


		/// <summary>
		/// Table에서 argColumn 기준으로 no 값을 검색해서 No 가장 큰 값을 찾아낸후에 argAddNum 만큼 더 한 후에 보내준다.
        /// argStartNo 는 Table에서 검색된 데이터 No가 없을때 기준으로 시작한다.
		/// </summary>
        /// <param name="argDt"></param>
        /// <param name="argColumn"></param>
        /// <param name="argStartNo">Table에서 검색된 데이터 No가 없을때 기준으로 시작</param>
        /// <param name="argAddNum">Table에서 먼저 검색후 그 데이터에서 게산옵션</param>
		/// <returns></returns>
		public static int fDataTableSearchMaxNo(DataTable argDt, string argColumn, int argStartNo, int argAddNum)
		{
			if (argDt == null || string.IsNullOrWhiteSpace(argColumn))
			{
				throw new Exception("인자가 부족합니다. [System 2001]");
			}

			// Scans DefaultView, so rows hidden by its current RowFilter or row-state filter are
			// ignored. argStartNo acts as a floor: the result is the larger of it and the column's
			// maximum, plus argAddNum. Example: visible values 3, 7 and 5 with start 0 and add 1
			// give 8; an empty view gives 0 + 1 = 1. Each cell is unboxed as int, so DBNull or a
			// long throws.
			foreach (DataRowView oneRow in argDt.DefaultView)
			{
				if ((int)oneRow[argColumn] > argStartNo)
				{
					argStartNo = (int)oneRow[argColumn];
				}
			}
			argStartNo = argStartNo + argAddNum;
			return argStartNo;
		}
        /// <summary>
        /// Table에서 argColumn 기준으로 순위를 바꾸어준다.
        /// 순위 변경시 기존의 순위를 얻고 싶을때는 정보를 필터링하여 얻고 바꾸어 주어야 한다.
        /// </summary>
        /// <param name="argdv"></param>
        /// <param name="argSortColumn"></param>
        public static void fDataTableReSort(DataView argdv, string argSortColumn)
        {
            // Renumbers rows 1 to n in the view's current order, so the view's Sort and RowFilter
            // decide which row gets which number, and rows outside the filter keep their old
            // values.
            for (int i = 0; i < argdv.Count; i++)
            {
                argdv[i].Row[argSortColumn] = (int)(i + 1);
            }
        }

        /// <summary>
        /// Table에서 argColumn 기준으로 순위를 바꾸어준다.
        /// 순위 변경시 기존의 순위를 얻고 싶을때는 정보를 필터링하여 얻고 바꾸어 주어야 한다.
        /// </summary>
        /// <param name="argdv"></param>
        /// <param name="argSortColumn"></param>
        public static void fDataTableReSort(DataTable argdv, string argSortColumn)
        {
            // Numbers follow the order of the Rows collection, ignoring any view sort, and every
            // row in the table is renumbered.
            for (int i = 0; i < argdv.Rows.Count; i++)
            {
                argdv.Rows[i][argSortColumn] = (int)(i + 1);
            }
        }

		/// <summary>
        /// Table에서 argColumn 기준으로 이전, 이후의 DataRow를 찾는다.
        /// DataView을 인자로 사용시 바로 사용가능하나. DataTable을 사용시에는 표시된 데이터를 사용중 변경한다.
		/// </summary>
		/// <param name="argView"></param>
		/// <param name="argRow"></param>
		/// <param name="argColumn"></param>
		/// <param name="argAction"></param>
		/// <returns></returns>
		public static DataRowView fDataTableNextPrewSeq(DataView argView, DataRow argRow, string argColumn, ChristMoveAction argAction)
        {
			DataRowView rView = null;
            // Only Up and Down search; any other action returns null at once.
            if (argAction != ChristMoveAction.Up && argAction != ChristMoveAction.Down)
            {
                return rView;
            }

            // findno starts at the given row's own number and is stepped by one until a row in the
            // view holds exactly that number, which skips gaps in the numbering.
            int findno = (int)argRow[argColumn];

            // wMaxNo is the largest number in the view, at least 1; it bounds the search so it
            // stops once findno passes either end.
            int wMaxNo = 1;
            foreach (DataRowView oneview in argView)
            {
                if (int.Parse(oneview[argColumn].ToString()) >= wMaxNo)
                {
                    wMaxNo = int.Parse(oneview[argColumn].ToString());
                }
            }

			bool rurnChk = true;			
			DataRowView reView;
			// Example: numbers 1, 2 and 5 with current 2 and Down try 3 and 4 without a match and
			// return the row holding 5; from 5, Down tries 6, which is past wMaxNo, and returns
			// null; from 1, Up tries 0 and returns null.
			while (rurnChk)
			{
				switch (argAction)
				{
					case ChristMoveAction.Up:
						findno = findno - 1;
						break;
					case ChristMoveAction.Down:
						findno = findno + 1;
						break;
					default:
						rurnChk = false;
						break;
				}

				foreach (DataRowView oneRow in argView)
				{
					if ((int)oneRow[argColumn] == findno)
					{
						reView = oneRow;
						return reView;
					}
				}

				if (findno < 1 || findno > wMaxNo)
				{
					rurnChk = false;
				}
			}
			return rView;
		}


        
		/// <summary>
		/// DB마스크 입력창의 Devexpress Format에서 화폐단위 소숫점을 얻는다. Left
		/// </summary>
		/// <returns></returns>
		public static string Get_CurrencyPoint_MaskTo_Devexpress()
		{
			// App._CurrencyPoint "0.00" selects two decimal places; any other value, including
			// "0", gives whole numbers. This and the ToString chooser read the same setting, so
			// input masks and displayed text stay in step.
			switch (App._CurrencyPoint)
			{
				case "0.00":
                    return "###,###,###,###,##0.00";
                case "0":
                default:
                    return "###,###,###,###,##0";
			}
		}

		/// <summary>
		/// DB마스크 입력창의 ToString Format에서 화폐단위 소숫점을 얻는다. Left 
		/// </summary>
		/// <returns></returns>
		public static string Get_CurrencyPoint_MaskTo_ToString()
		{
			switch (App._CurrencyPoint)
			{
				case "0.00":
                    return "#,0.00";
                case "0":
                default:
                    return "#,0";
			}
		}
		/// <summary>
		/// 소숫점 자동 계산
		/// </summary>
		/// <param name="argGetValue"></param>
		/// <returns></returns>
		public static string Get_CurrencyPoint_Decimal_ToString(decimal argGetValue)
		{
			string format = Get_CurrencyPoint_MaskTo_ToString();
			// Builds a composite format such as {0:#,0.00} from the setting; 1234.567 gives
			// 1,234.57 with two decimals or 1,235 with none, using the current culture's group and
			// decimal symbols.
			return string.Format("{0:" + format + "}", argGetValue);
		}
        /// <summary>
        /// 소숫점 자동 계산
        /// </summary>
        /// <param name="argGetValue"></param>
        /// <returns></returns>
        public static string Get_CurrencyPoint_Integer_ToString(int argGetValue)
        {
            string format = Get_CurrencyPoint_MaskTo_ToString();
            // Whole numbers gain two zero decimals when the setting is "0.00": 1500 gives
            // 1,500.00.
            return string.Format("{0:" + format + "}", argGetValue);
        }
        /// <summary>
        /// 소숫점 자동 계산
        /// </summary>
        /// <param name="argGetValue"></param>
        /// <returns></returns>
        public static string Get_CurrencyPoint_Integer_ToString(long argGetValue)
        {
            string format = Get_CurrencyPoint_MaskTo_ToString();
            // Same for long, so amounts beyond int range are formatted the same way.
            return string.Format("{0:" + format + "}", argGetValue);
        }


        /// <summary>
        /// Get ActiveX component from WebBrowser control
        /// </summary>
        /// <param name="browser"></param>
        /// <returns></returns>
        public static Object GetActiveXInstance(System.Windows.Controls.WebBrowser browser)
        {
            // Reads the non-public ActiveXInstance property of the WPF WebBrowser through
            // reflection and casts it with as to the SHDocVw browser interface, so a value of
            // another type yields null rather than an exception.
            Object activeX = browser.GetType().InvokeMember("ActiveXInstance",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty,
                null, browser, new Object[] { }) as SHDocVw.WebBrowser;

            return activeX;
        }

		/// <summary>
		/// MD5 스트링으로 변환하여준다....
		/// </summary>
		/// <param name="argStr"></param>
		/// <returns></returns>
		public static string fConvertMD5(string argStr)
		{
			if (string.IsNullOrEmpty(argStr))
			{
				return "";
			}

			// The input is hashed as UTF-8 bytes, and the 16-byte digest is returned as 24 Base64
			// characters; stored values compared with this output must use the same encoding and
			// Base64 form. Null or empty input gives an empty string, not a hash.
			byte[] memberBytes = Encoding.UTF8.GetBytes(argStr);

			MD5 md5 = new MD5CryptoServiceProvider();

			byte[] md5FndFind = md5.ComputeHash(memberBytes);

			string strRtn = Convert.ToBase64String(md5FndFind);

			return strRtn;

		}

        /// <summary>
        /// SHA 5 password 암호화--HAM Project
        /// </summary>
        /// <param name="argStr"></param>
        /// <returns></returns>
        public static string fConvertSHA_5(string argStr)
        {
            // The two public variants differ only in the words wrapped around the input, so the
            // same input gives different results; each stored value must be checked with the
            // variant that produced it.
            return fConvertSHA_5(argStr, "#4#", "#f#");
        }
        /// <summary>
        /// SHA 5 password 암호화--UCMS ASP Web Project
        /// </summary>
        /// <param name="argStr"></param>
        /// <returns></returns>
        public static string fConvertSHA_5_Web(string argStr)
        {
            return fConvertSHA_5(argStr, "#9#", "#9#");
        }
        private static string fConvertSHA_5(string argStr, string argFastWord, string argLastWord)
        {
            if (string.IsNullOrEmpty(argStr))
            {
                return "";
            }

            // The prefix and suffix are joined around the input before UTF-8 encoding and SHA-512;
            // the 64-byte digest becomes 88 Base64 characters. Changing either word changes every
            // result.
            byte[] memberBytes = Encoding.UTF8.GetBytes(argFastWord + argStr + argLastWord);
            SHA512 sha = new SHA512CryptoServiceProvider();
            byte[] shaFndFind = sha.ComputeHash(memberBytes);
            string strRtn = Convert.ToBase64String(shaFndFind);
            return strRtn;
        }

        /// <summary>
        /// 128bit AES128 암호화
        /// </summary>
        /// <param name="Input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
		public static string AES_Encrypt128(string Input, string key)
        {
           RijndaelManaged aes = new RijndaelManaged();
           // The plaintext is encoded as UTF-16 (Encoding.Unicode), and AES_Decrypt128 decodes
           // with the same encoding, so the two must change together.
           var utf8 = Encoding.Unicode.GetBytes(Input);

           // The salt is the ASCII text of the key's length, so a key of length 12 gives the bytes
           // of "12"; the decryptor derives it the same way, so no salt has to be stored.
           byte[] KeyBuffer = Encoding.ASCII.GetBytes(key.Length.ToString());
           var keyGen = new PasswordDeriveBytes(key, KeyBuffer);

          // The first 32 derived bytes become the key and the next 16 the IV; PasswordDeriveBytes
          // continues one byte stream across calls, so this order must match the decryptor. A
          // 32-byte key makes RijndaelManaged use a 256-bit key, with its default 128-bit block,
          // CBC mode and PKCS7 padding.
          ICryptoTransform encryptTransform = aes.CreateEncryptor(keyGen.GetBytes(32), keyGen.GetBytes(16));

          var memoryStream = new MemoryStream();
          var cryptoStream = new CryptoStream(memoryStream, encryptTransform, CryptoStreamMode.Write);

          cryptoStream.Write(utf8, 0, utf8.Length);
          // FlushFinalBlock writes the padded last block; without it the output would lack the
          // final block.
          cryptoStream.FlushFinalBlock();

          Byte[] encryptedBytes = memoryStream.ToArray();
          memoryStream.Close();
          cryptoStream.Close();

          string Output = Convert.ToBase64String(encryptedBytes);
          return Output;

        }

        /// <summary>
        /// 128bit AES128 암호화 DeCrypt
        /// </summary>
        /// <param name="Input"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string AES_Decrypt128(string Input, string key)
        {
            RijndaelManaged aes = new RijndaelManaged();
            // Input must be Base64 text produced by AES_Encrypt128 with the same key; text that is
            // not valid Base64 throws FormatException.
            var utf8 = Convert.FromBase64String(Input);
			
            byte[] KeyBuffer = Encoding.ASCII.GetBytes(key.Length.ToString());
            var keyGen = new PasswordDeriveBytes(key, KeyBuffer);
			
            ICryptoTransform decryptTransform = aes.CreateDecryptor(keyGen.GetBytes(32), keyGen.GetBytes(16));

            var memoryStream = new MemoryStream(utf8);
            var cryptoStream = new CryptoStream(memoryStream, decryptTransform, CryptoStreamMode.Read);

            // The buffer is sized to the ciphertext, which padding makes at least as long as the
            // plaintext; reads continue until the stream returns 0, and decryptedCount then holds
            // the real plaintext length used for decoding.
            byte[] plainBytes = new byte[utf8.Length];
            int decryptedCount = 0, readCount;
            while ((readCount = cryptoStream.Read(plainBytes, decryptedCount, plainBytes.Length - decryptedCount)) > 0) decryptedCount += readCount;

            memoryStream.Close();
            cryptoStream.Close();

            string Output = Encoding.Unicode.GetString(plainBytes, 0, decryptedCount);
			return Output;
        }

        /// <summary>
        /// CPU ID 를 추출하여 앞에 CMS2_ 를 접두어로 사용 한다.
        /// </summary>
        public static string UNIQUE_PC_NUMBER()
        {
            // When no processor id is found, the result is the prefix alone.
            return "CMS2_" + UNIQUE_PC_CPU_ID().Trim();
        }

        public static string UNIQUE_PC_HDD_ID()
        {
            string hdd = "";

            // Returns the serial number of the first disk drive that has a partition with a
            // logical disk; any WMI failure, or a null serial number, is swallowed and yields an
            // empty string.
            ManagementObjectSearcher query = new ManagementObjectSearcher("select * from win32_diskdrive");
            try
            {
                foreach (ManagementObject hardDisk in query.Get())
                {
                    foreach (ManagementObject partition in hardDisk.GetRelated("Win32_DiskPartition"))
                    {
                        foreach (ManagementObject drive in partition.GetRelated("Win32_LogicalDisk"))
                        {
                            hdd = hardDisk["SerialNumber"].ToString();
                            return hdd;
                        }
                    }
                }
            }
            catch
            {
            }
            return hdd;
        }
        public static string UNIQUE_PC_CPU_ID()
        {
            string cpuInfo = "";
            ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_Processor");
            // Returns the ProcessorId of the first processor where it can be read; a failure on
            // one processor moves on to the next. Errors raised while enumerating query.Get()
            // itself are outside the try and propagate.
            foreach (ManagementObject share in query.Get())
            {
                try
                {
                    cpuInfo = share.Properties["ProcessorId"].Value.ToString();
                    return cpuInfo;
                }
                catch
                {
                }
            }
            return cpuInfo;
        }

        /// <summary>
        /// 내부 IP를 읽는다.
        /// </summary>
        /// <returns></returns>
        public static string fGet_LocalIP()
        {
            // Returns the first IPv4 address in the resolver's order for the host name, or an
            // empty string when there is none.
            IPHostEntry host = Dns.GetHostEntry(Dns.GetHostName());
            string result = string.Empty;
            for (int i = 0; i < host.AddressList.Length; i++)
            {
                if (host.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    result = host.AddressList[i].ToString();
                    break;
                }
            }
            return result;
        }

        public static DataTable fGet_Worship_Dt_Times()
        {
            DataTable dtRtn = new DataTable();
            dtRtn.Columns.Add("CD_SEQ", typeof(int)).DefaultValue = DBNull.Value;
            dtRtn.Columns.Add("CD_TEXT", typeof(string)).DefaultValue = "";

            int i = 0;
            DataRow drRow;
            // Builds 24 rows for the values 0 to 23, with the number in CD_SEQ and its text in
            // CD_TEXT.
            for (i = 0; i < 24; i++)
            {
                drRow = dtRtn.NewRow();
                drRow["CD_SEQ"] = i;
                drRow["CD_TEXT"] = i.ToString();
                dtRtn.Rows.Add(drRow);
            }
            return dtRtn;
        }

        public static DataTable fGet_Worship_Dt_Minits(int argMinits)
        {
            int iMTimes = argMinits;
            DataTable dtRtn = new DataTable();
            dtRtn.Columns.Add("CD_SEQ", typeof(int)).DefaultValue = DBNull.Value;
            dtRtn.Columns.Add("CD_TEXT", typeof(string)).DefaultValue = "";

            int i = 0;
            DataRow drRow;
            // Steps from 0 by argMinits while below 59: 10 gives 0, 10, ..., 50 (six rows), 15
            // gives 0, 15, 30, 45, and 1 gives 0 to 58, leaving out 59. argMinits must be
            // positive, or i never reaches 59.
            for (i = 0; i < 59; i = i + iMTimes)
            {
                drRow = dtRtn.NewRow();
                drRow["CD_SEQ"] = i;
                drRow["CD_TEXT"] = i.ToString();
                dtRtn.Rows.Add(drRow);
            }
            return dtRtn;
        }
        
        public static bool fn_is_Init_Class_Process()
        {
            // Walks the current call stack and reports whether any frame's method is named
            // m_Initialize_Class, matching the name only and not the declaring type, so being
            // anywhere beneath such a call counts. Frame 0 is this method itself.
            int wMaxFrameCount = new StackTrace().FrameCount;
            StackTrace wStackTrace = new StackTrace();
            for (int i = 0; i < wMaxFrameCount; i++)
            {
                MethodBase wMethd = wStackTrace.GetFrame(i).GetMethod();
                if (wMethd.Name.Trim().ToString().Equals("m_Initialize_Class"))
                {
                    return true;
                }
            }
            return false;

        }
	}

}
