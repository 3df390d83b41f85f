/*
 * Holds the criteria for a worship schedule search: nullable code and text filters, one specific
 * date, seven nullable day-of-week flags and paging settings. The constructor runs mInit, so a new
 * instance starts with every filter null, paging off and all counters at zero. Callers fill in the
 * fields they need. They may then call ClearTrim to strip the text filters and SetDateToWeek to
 * mark the flag for the day of f_cws_date.
 */
using System;

namespace ChurchManager.Library
{
    public class fWorship_Sys_Search
    {
        // 슈코드
        public int? cws_cd_seq;
        // 칸고유번호(예배일차)
        public string cws_uid;
        // 예배분류(주일,
        public string cws_wtype;
        // 일정분류(공동체 회집)
        public string cws_dtype;
        // 일정분류(코드)
        public string cws_dcode;
        // 일정명
        public string cws_dname;
        // 예배명
        public string cws_wname;
        // 달력분류(양력)
        public string cws_atype;
        public DateTime? f_cws_date { get; set; } // 특정일자
        /// <summary>
        /// Each day flag is nullable, and both mInit and SetDateToWeek (when no date is set) put it
        /// back to null rather than false.
        /// </summary>
        public bool? SundayChecked { get; set; } // 일
        public bool? MondayChecked { get; set; } // 월
        public bool? TuesdayChecked { get; set; } // 화
        public bool? WednesdayChecked { get; set; } // 수
        public bool? ThursdayChecked { get; set; } // 목
        public bool? FridayChecked { get; set; } // 금
        public bool? SaturdayChecked { get; set; } // 토
        // 페이징 처리시 1Row 당 보여 줄 개수
        public int page_SetRow;
        // 페이지수
        public int page_SetCursor;
        // 쿼리에서 넘어온 총개수
        public int page_Getmax;
        // 페이징 처리 여부( 체크하면 페이징 처리 함 )
        public bool page_IsPageing;

        public fWorship_Sys_Search()
        {
            mInit();
        }

        /// <summary>
        /// Being public, this can be called again to reset one instance for a new search instead of
        /// creating another.
        /// </summary>
        public void mInit()
        {
            // 슈코드
            cws_cd_seq = null;
            // 칸고유번호(예배일차)
            cws_uid = null;
            // 예배분류(주일,
            cws_wtype = null;
            // 일정분류(공동체 회집)
            cws_dtype = null;
            // 일정분류(코드)
            cws_dcode = null;
            // 일정명
            cws_dname = null;
            // 예배명
            cws_wname = null;
            // 달력분류(양력)
            cws_atype = null;
            f_cws_date = null;
            SundayChecked = null;
            MondayChecked = null;
            TuesdayChecked = null;
            WednesdayChecked = null;
            ThursdayChecked = null;
            FridayChecked = null;
            SaturdayChecked = null;

            page_IsPageing = false;

            // 페이징 처리시 1Row 당 보여 줄 개수
            page_SetRow = 0;
            // 페이지수
            page_SetCursor = 0;
            // 쿼리에서 넘어온 총개수
            page_Getmax = 0;
        }

        /// <summary>
        /// 검색어 공백 제거...
        /// </summary>
        public void ClearTrim()
        {
            // Only non-blank values are trimmed, so null stays null and a whitespace-only value
            // such as "  " is kept as it is. cws_cd_seq, cws_atype and the date are not touched.
            if (!string.IsNullOrWhiteSpace(cws_uid)) { cws_uid = cws_uid.Trim(); }
            if (!string.IsNullOrWhiteSpace(cws_wtype)) { cws_wtype = cws_wtype.Trim(); }
            if (!string.IsNullOrWhiteSpace(cws_dtype)) { cws_dtype = cws_dtype.Trim(); }
            if (!string.IsNullOrWhiteSpace(cws_dcode)) { cws_dcode = cws_dcode.Trim(); }
            if (!string.IsNullOrWhiteSpace(cws_dname)) { cws_dname = cws_dname.Trim(); }
            if (!string.IsNullOrWhiteSpace(cws_wname)) { cws_wname = cws_wname.Trim(); }
        }

        /// <summary>
        /// 날짜에 따른 자동 요일 선택 로직..
        /// </summary>
        public void SetDateToWeek()
        {
            // Without a date there is no day to derive, so all seven flags are cleared to null and
            // the method stops here.
            if (this.f_cws_date == null)
            {
                SundayChecked = null;
                MondayChecked = null;
                TuesdayChecked = null;
                WednesdayChecked = null;
                ThursdayChecked = null;
                FridayChecked = null;
                SaturdayChecked = null;
                return;
            }

            // 선택된 날짜의 요일
            DayOfWeek dyw = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetDayOfWeek(this.f_cws_date.Value);

            // The day comes from the current culture's calendar. Only the matching flag is set to
            // true, and the other six keep the values they already had. For example, if
            // MondayChecked is already true and the date falls on a Wednesday, both flags end up
            // true.
            switch (dyw)
            {            
                case DayOfWeek.Sunday:
                    SundayChecked = true;
                    break;
                case DayOfWeek.Monday:
                    MondayChecked = true;
                    break;
                case DayOfWeek.Tuesday:
                    TuesdayChecked = true;
                    break;
                case DayOfWeek.Wednesday:
                    WednesdayChecked = true;
                    break;
                case DayOfWeek.Thursday:
                    ThursdayChecked = true;
                    break;
                case DayOfWeek.Friday:
                    FridayChecked = true;
                    break;
                case DayOfWeek.Saturday:
                    SaturdayChecked = true;
                    break;
            }//end switch
        }
    }
}
