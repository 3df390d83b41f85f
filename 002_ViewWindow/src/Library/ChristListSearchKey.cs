/*
 * Holds the conditions of a detailed member-list search as public fields: list filters, nullable
 * flags, string bounds and two sets of birthday criteria. One method resets all of them, and the
 * constructor calls it, so a new instance starts with empty lists, null strings and flags, and
 * false birthday switches.
 */
namespace ChurchManager.Library
{
    using System.Collections;

    /// <summary>
    /// 교인목록 상세검색 조건 (DbCmdHelper.fChristMemberSelect, mFinance_Import_Christ_AmountSum)
    /// </summary>
    public class ChristListSearchKey
    {
        // 통합검색
        public string ar_VarietySearch;

        // 목록 조건 ( 비어있으면 조건없음 )
        public ArrayList ar_CM_SEQ, ar_CM_NAME, ar_CM_GENDER, ar_CM_REGSTER_GUIDE_NAME, ar_CM_TEL_NO, ar_CM_ADDRESS, ar_CM_HAVE_CAR_NUMBER,
            ar_CM_FAMILY, ar_CM_GRADE, ar_CM_DUTY, ar_CM_POSITION, ar_CM_TYPE, ar_CM_TYPE_SUB, ar_CM_STATUS,
            ar_CM_ORG_DEPART, ar_CM_ORG_NO_DEPART, ar_CM_ORG_NO_DEPART_YEAR;

        // 제외(Not In) 및 문자수신 조건
        public bool? bol_GRADE_NotIn, bol_DUTY_NotIn, bol_POSITION_NotIn, bol_msg_AgreeReceive, bol_msg_HpNumEmpty;

        // 문자열 조건
        public string st_CM_HP_NO_F, st_CM_HP_NO_M, st_CM_HP_NO_L, st_CM_REGISTER_DATETIME_START, st_CM_REGISTER_DATETIME_END,
            st_CM_REGISTER_DATE_YEAR, st_CM_REGISTER_DATE_YEAR_OVER, st_CM_REGISTER_DATE_MONTH_OVER, st_GRADE_OVER_Month, st_GRADE_In_Date_Start, st_GRADE_In_Date_End,
            st_CM_DUTY_OVER_MONTH, st_DUTY_In_Date_Start, st_DUTY_In_Date_End, str_Depart_var1;

        // 생일 조건 ( A: 양력, B: 음력 )
        public bool is_Bday_A_Search, is_Bday_B_Search, is_A_Birthday_Search, is_B_Birthday_Search;
        /// <summary>
        /// Type, range and AndOr strings for the Bday and Birthday criteria, paired by letter with
        /// the switch fields above; all start null.
        /// </summary>
        public string st_Bday_A_Type, st_Bday_A_Start, st_Bday_A_End, st_Bday_A_AndOr, st_Bday_B_Type, st_Bday_B_Start, st_Bday_B_End, st_Bday_B_AndOr;
        public string st_A_Birthday_Type, date_A_Birthday_Start, date_A_Birthday_End, date_A_Birthday_AndOr;
        public string st_B_Birthday_Type, date_B_Birthday_Start, date_B_Birthday_End, date_B_Birthday_AndOr;

        public ChristListSearchKey()
        {
            // Running the reset here means no ArrayList field is null on a new instance.
            Data_Clear_ALL();
        }

        /// <summary>
        /// 모든 조건을 지운다.
        /// </summary>
        public void Data_Clear_ALL()
        {
            // Each list is replaced with a new ArrayList rather than cleared, so a list reference
            // taken before the reset keeps its old contents and is no longer reachable through
            // this object.
            ar_VarietySearch = null;
            ar_CM_SEQ = new ArrayList(); ar_CM_NAME = new ArrayList(); ar_CM_GENDER = new ArrayList(); ar_CM_REGSTER_GUIDE_NAME = new ArrayList();
            ar_CM_TEL_NO = new ArrayList(); ar_CM_ADDRESS = new ArrayList(); ar_CM_HAVE_CAR_NUMBER = new ArrayList(); ar_CM_FAMILY = new ArrayList();
            ar_CM_GRADE = new ArrayList(); ar_CM_DUTY = new ArrayList(); ar_CM_POSITION = new ArrayList(); ar_CM_TYPE = new ArrayList();
            ar_CM_TYPE_SUB = new ArrayList(); ar_CM_STATUS = new ArrayList(); ar_CM_ORG_DEPART = new ArrayList();
            ar_CM_ORG_NO_DEPART = new ArrayList(); ar_CM_ORG_NO_DEPART_YEAR = new ArrayList();

            // Nullable flags go back to null, which is distinct from an explicit false.
            bol_GRADE_NotIn = bol_DUTY_NotIn = bol_POSITION_NotIn = bol_msg_AgreeReceive = bol_msg_HpNumEmpty = null;

            st_CM_HP_NO_F = st_CM_HP_NO_M = st_CM_HP_NO_L = st_CM_REGISTER_DATETIME_START = st_CM_REGISTER_DATETIME_END = null;
            st_CM_REGISTER_DATE_YEAR = st_CM_REGISTER_DATE_YEAR_OVER = st_CM_REGISTER_DATE_MONTH_OVER = st_GRADE_OVER_Month = st_GRADE_In_Date_Start = st_GRADE_In_Date_End = null;
            st_CM_DUTY_OVER_MONTH = st_DUTY_In_Date_Start = st_DUTY_In_Date_End = str_Depart_var1 = null;

            // The birthday switches are plain bool and reset to false, while their type, range and
            // AndOr strings reset to null.
            is_Bday_A_Search = is_Bday_B_Search = is_A_Birthday_Search = is_B_Birthday_Search = false;
            st_Bday_A_Type = st_Bday_A_Start = st_Bday_A_End = st_Bday_A_AndOr = st_Bday_B_Type = st_Bday_B_Start = st_Bday_B_End = st_Bday_B_AndOr = null;
            st_A_Birthday_Type = date_A_Birthday_Start = date_A_Birthday_End = date_A_Birthday_AndOr = null;
            st_B_Birthday_Type = date_B_Birthday_Start = date_B_Birthday_End = date_B_Birthday_AndOr = null;
        }
    }
}
