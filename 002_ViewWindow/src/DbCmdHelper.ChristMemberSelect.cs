/*
 * Loads church member rows from a Firebird database into the CHRIST_MEMBER table of a DsUCMS
 * dataset and returns how many rows match. fChristMemberSelect builds two SQL texts side by side:
 * a column select with a derived birthday string and age, and a COUNT over the same join. It
 * appends the deleted-flag condition, an optional paging cutoff taken from the smallest CM_SEQ
 * already loaded locally, and one filter chosen by christFilter: a detailed multi-field search, a
 * quick all-field search, a CM_SEQ lookup or a single-field search. It runs both queries in one
 * transaction on a connection it opens and disposes itself. Each result row is copied into the
 * caller's argGetRow, an existing local row with the same CM_SEQ, or a new row. fSqlInteger and
 * fSqlAndOr normalize numeric and AND/OR search values before they go into the SQL text, and throw
 * on values that do not fit.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using DevExpress.Xpf.Grid;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;
using ChurchManager.Library;
using System.Data.OleDb;
using ChurchWebServiceOldLibary; //웹 가져오기 위한
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {


        #region 교인명단 셀렉트 쿼리

        /// <summary>
        /// 교인 데이타 읽기
        /// </summary>
        protected internal Int32 fChristMemberSelect( DsUCMS christData, ChristMemberFilter christFilter, String searchKey, Boolean? argIsDeleted, Boolean argIsPage, Int32 argRowPage, Int32 argRowsTo, Int64? argGetSEQ, DataRow argGetRow, ChristListSearchKey argChristCearchKey = null)
        {
            // The single "today" value drives both age branches below. It is written into the SQL
            // as literal text, so ages are computed against the date taken when the query is
            // built, not a date read on the database side.
            DateTime toDay = get_ToDay();
            // The lunisolar calendar gives the year, month and day of the same instant in the
            // Korean lunisolar reckoning. These feed the second age branch, which compares them
            // with the stored month-day.
            KoreanLunisolarCalendar korCalendar = new KoreanLunisolarCalendar();

            // Month and day are zero-padded to two digits so that strMonth + strDay forms a
            // four-digit month-day. For example, month 3 and day 7 give "0307", which lines up
            // with the MMdd part of cm_birthdayn.
            string strYear = korCalendar.GetYear(toDay).ToString();
            string strMonth = korCalendar.GetMonth(toDay).ToString("00");
            string strDay = korCalendar.GetDayOfMonth(toDay).ToString("00");


            // Becomes the return value. It holds the COUNT result, is forced to 1 for a CM_SEQ
            // lookup, and stays 0 if the count query yields null or an exception is thrown before
            // it is set.
            int tempGetRows = 0;

            //eSearchKey
            if (string.IsNullOrWhiteSpace(searchKey)) searchKey = "";
            else searchKey = searchKey.Trim().Replace("'", "''"); 

            //쿼리 작성
            StringBuilder queryStr = new StringBuilder();
            // The count query must get every WHERE fragment the main query gets, so that the
            // returned total matches the filtered result. Only the CM_SEQ lookup, ORDER BY and
            // ROWS are added to queryStr alone.
            StringBuilder queryStrRow = new StringBuilder();

            // The reader loop below reads columns by name, not by position. A new column therefore
            // has to be added both to this list and to the DataRow mapping, and the DataTable must
            // already have a column of that name.
            queryStr.Append("SELECT CM.CM_SEQ, CM.CM_CODE, CM.CM_REGISTER_DATETIME, CM.CM_MODY_DATETIME, CM.CM_NAME, CM.CM_NAME_FAST, CM.CM_NAME_LAST ");
            queryStr.Append(" , CM.CM_PHOTO_ID_NAME, CM.CM_PHOTO_ID_PATH, CM.CM_PHOTO_SUB_NAME, CM.CM_PHOTO_SUB_PATH, CM.CM_GENDER, CM.CM_TEL_NO, CM.CM_HP_NO_F, CM.CM_HP_NO_M, CM.CM_HP_NO_L, CM.CM_POST_ZONECODE, CM.CM_POST_NO_F, CM.CM_POST_NO_L, CM.CM_ADDRESS, CM.CM_STREET, CM.CM_ADDRESS_BUNJI, CM.CM_EMAIL_ID, CM.CM_EMAIL_DOMAIN, CM.CM_MEMO, CM.CM_RESIDENCE_TYPE, CM.CM_RESIDENCE_TYPE_CODE, CM.CM_HAVE_CAR, CM.CM_HAVE_CAR_NUMBER, CM.CM_HAVE_CAR_TYPE, CM.CM_MARRIED, CM.CM_MARRED_DATE, CM.CM_EDU, CM.CM_EDU_YEAR, CM.CM_EDU_MONTH, CM.CM_EDU_DATE, CM.CM_EDU_SCHOOL_NAME, CM.CM_EDU_SPECIALTY, CM.CM_REGSTER_REASON, CM.CM_REGSTER_REASON_ID, CM.CM_REGSTER_GUIDE_NAME, CM.CM_REGSTER_GUIDE_ID, CM.CM_PREVIOUS_CHURCH_NAME, CM.CM_PREVIOUS_CHURCH_ID, CM.CM_CHRIST_CAREER_YEAR, CM.CM_CHRIST_CAREER_MONTH, CM.CM_CHRIST_CAREER ");
            queryStr.Append(" , CM.CM_CHRIST_CAREER_ID, CM.CM_JOB_TYPE, CM.CM_JOB_DUTY, CM.CM_JOB_COMPANY_NAME, CM.CM_JOB_MEMO, CM.CM_JOB_TEL_NO, CM.CM_JOB_EMAIL_ID, CM.CM_JOB_POST_NO_F, CM.CM_JOB_POST_NO_L, CM.CM_JOB_EMAIL_DOMAIN, CM.CM_JOB_ADDRESS, CM.CM_JOB_STREET, CM.CM_TYPE, CM.CM_TYPE_SUB, CM.CM_STATUS, CM.CM_GIFT, CM.CM_MANAGE_PASTOR, CM.CM_MANAGE_PASTOR_ID, CM.CM_AGREE_EMAIL, CM.CM_AGREE_SMS, CM.CM_IS_MANAGER, CM.CM_IS_DELETED, CM.CM_DUTY, CM.CM_POSITION, CM.CM_DUTY_DATE, CM.CM_DUTY_CHRIST_ID, CM.CM_DUTY_CHRIST, CM.CM_DUTY_CHURCH_ID, CM.CM_DUTY_CHURCH, CM.CM_GRADE, CM.CM_GRADE_DATE, CM.CM_GRADE_CHRIST_ID, CM.CM_GRADE_CHRIST, CM.CM_GRADE_CHURCH_ID, CM.CM_GRADE_CHURCH ");
            queryStr.Append(" , CM.CM_CHRIST_HOLD_NAME, CM.CM_CHRIST_HOLD_CODE, CM.CM_CHRIST_FAMILY_RELATION, CM.CM_BANABA_NAME, CM.CM_BANABA_CM_ID, CM.CM_FAMILY_MASTER_CM_SEQ, CM.CM_ADD_INT1, CM.CM_ADD_INT2, CM.CM_ADD_INT3, CM.CM_ADD_INT4, CM.CM_ADD_VAR1, CM.CM_ADD_VAR2, CM.CM_ADD_VAR3, CM.CM_ADD_VAR4, CM.CM_ADD_VAR5, CM.CM_ADD_VAR6, CM.CM_ADD_VAR7, CM.CM_ADD_VAR8, CM.CM_ADD_TEXT1, CM.CM_ADD_BINARY, CM.CM_ADD_BIG1, CM.CM_ADD_BIG2, CM.CM_ADD_DAE1, CM.CM_ADD_DAE2, CM.CM_ADD_DAS1, CM.CM_ADD_DAS2, CM.CM_ADD_BOL1, CM.CM_ADD_BOL2, CM.CM_ADD_BOL3 ");
            queryStr.Append(" , CM.CM_EDU_TXT, CM.CM_GRADE_TXT, CM.CM_DUTY_TXT, CM.CM_POSITION_TXT, CM.CM_JOB_TYPE_TXT, CM.CM_JOB_DUTY_TXT, CM.CM_TYPE_TXT, CM.CM_TYPE_SUB_TXT, CM.CM_STATUS_TXT, CM.CM_GIFT_TXT, CM.CM_CHRIST_FAMILY_RELATION_TXT, CM.CM_FAMILY_PARTHER_CM_SEQ, CM.CM_FAMILY_PARTHER_CM_NAME ");
            // cm_birthdayn holds the birth date as eight digits yyyyMMdd, as the notes further
            // down show. Splitting it at positions 1, 5 and 7 rebuilds a yyyy-MM-dd text in
            // CM_BIRTHDAY. For example, 20200310 becomes 2020-03-10.
            queryStr.Append(" , substring(cm.cm_birthdayn from 1 for 4 ) || '-' || substring(cm.cm_birthdayn from 5 for 2 ) || '-' || substring(cm.cm_birthdayn from 7 for 2 ) as CM_BIRTHDAY ");
            // The age expression appended next is EXT_CM_AGE. It is null when cm_birthdayn is null
            // or when the joined code is neither of the two compared codes. Under 'BT10010' it
            // subtracts the birth year from the Gregorian year of toDay. Under 'BT10020' it uses
            // the lunisolar year, month and day computed above. In both branches the birth MMdd is
            // cast to an integer and subtracted from today's month-day. Only a strictly positive
            // difference keeps the full year gap. For example, 512 - 310 = 202 keeps it, while on
            // the birthday itself the result is 0 and one more year is subtracted.
            queryStr.Append(" , CM.CM_BIRTHDAYN, CM.CM_BIRTHDAY_CODE, CC_BIRTHDAY.cd_text as CM_BIRTHDAY_TYPE ");
            //나이 계산 (양력 / 음력)
            queryStr.Append(" \r\n, case when (CM.cm_birthdayn is not null) then (\r\n    case when (CC_BIRTHDAY.cd_code ='BT10010') then (\r\n            case when (" +
                toDay.ToString("MMdd") +
                " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n                 then (" +
                toDay.ToString("yyyy") +
                " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n                 else (" +
                toDay.ToString("yyyy") +
                " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n            end\r\n         )\r\n         when (CC_BIRTHDAY.cd_code ='BT10020') then (\r\n            case when (" +
                strMonth + strDay +
                " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n                 then (" +
                strYear +
                " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n                 else (" +
                strYear +
                " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n            end\r\n         )\r\n         else null\r\n     end\r\n    )\r\n    else null\r\n   end\r\nEXT_CM_AGE ");
            // CM_ISCHRIST is read back later to fill the CM_ISCHRIST_TXT display column.
            queryStr.Append(", CM.CM_ISCHRIST ");
            queryStr.Append(" FROM CHRIST_MEMBER CM ");
            // The LEFT OUTER JOIN keeps members whose cm_birthday_code has no matching christ_code
            // row. For those members, CM_BIRTHDAY_TYPE is null and the age expression falls to its
            // null branch.
            queryStr.Append("   LEFT OUTER JOIN christ_code CC_BIRTHDAY ON (CM.cm_birthday_code = CC_BIRTHDAY.cd_seq) ");
            // The count repeats the same FROM and JOIN because filters such as the birthday-type
            // conditions refer to CC_BIRTHDAY.cd_code and must resolve in both queries.
            queryStrRow.Append("SELECT COUNT(CM.CM_SEQ) AS MAXROWS FROM CHRIST_MEMBER AS CM LEFT OUTER JOIN christ_code CC_BIRTHDAY ON (CM.cm_birthday_code = CC_BIRTHDAY.cd_seq) ");

            // isWhere records whether a WHERE keyword has already been written. Every later
            // fragment checks it to choose between a leading AND and WHERE.
            Boolean isWhere = false; //쿼리 where 가 있는 체크 했는지
            
            // isWhere is always false at this point, so WHERE is always written here. Every later
            // branch therefore takes its AND path.
            if (!isWhere)
            {
                queryStr.Append(" WHERE ");
                queryStrRow.Append(" WHERE ");
                isWhere = true;
            }


            //로드 적용
            if (argIsDeleted != null && (bool)argIsDeleted)
            {
                // Only an explicit true for argIsDeleted selects deleted members. Both null and
                // false fall through to the else branch and load non-deleted members.
                queryStr.Append(" ( CM.CM_IS_DELETED = 1 )");
                queryStrRow.Append(" ( CM.CM_IS_DELETED = 1 )");
                isWhere = true;
            }
            else
            {
                queryStr.Append(" ( CM.CM_IS_DELETED = 0 ) ");
                queryStrRow.Append(" ( CM.CM_IS_DELETED = 0 ) ");
                isWhere = true;
            }

            //페이지 설정 있을 시 페이지 처리
            if (argIsPage)
            {
                // The paging cutoff comes from the rows already held in the local table, not from
                // argRowPage. The next query fetches only members whose CM_SEQ is below the
                // smallest one loaded so far.
                long proPage = 0;
                // Compute returns DBNull when the table has no rows or every CM_SEQ is null. That
                // leaves proPage at 0, so no cutoff is added on the first load.
                object tCompute = christData.Tables["CHRIST_MEMBER"].Compute("MIN([CM_SEQ])", "");
                if (tCompute != null && tCompute != System.DBNull.Value)
                {
                    // The computed minimum is parsed through its text form into a long so it can
                    // be written straight into the SQL.
                    proPage = long.Parse(tCompute.ToString());
                }

                // A cutoff of 0 or less is skipped. This is the empty-table case, and it also
                // covers a table whose smallest key is not positive.
                if (proPage > 0)
                {
                    if (isWhere)
                    {
                        // The cutoff goes into both queries. The returned count therefore covers
                        // only members below the current minimum key, not every member that
                        // matches the filter.
                        queryStr.Append(" AND ( CM.CM_SEQ <  " + proPage.ToString() + ") ");
                        queryStrRow.Append(" AND ( CM.CM_SEQ < " + proPage.ToString() + ") ");
                    }
                    else
                    {
                        queryStr.Append(" ( CM.CM_SEQ < " + proPage.ToString() + ") ");
                        queryStrRow.Append(" ( CM.CM_SEQ < " + proPage.ToString() + ") ");
                    }
                    isWhere = true;
                }

            }


            // The detailed search runs only for DetailFilter. Because of the else-if chain, a
            // DetailFilter call never reaches the quick search or single-key branches below, even
            // when searchKey has text.
            if (christFilter == ChristMemberFilter.DetailFilter)
            #region 상세검색
            {
                // With no search key object, the detailed branch adds nothing. Only the deleted
                // flag and any paging cutoff then limit the result.
                if (argChristCearchKey == null) { }
                else
                {
                    // The group conditions collect here. queryCombi is a space until the first
                    // group is written and " AND " afterwards, so groups are ANDed together
                    // without a leading AND. queryOrTexk plays the same role between alternatives
                    // inside one group.
                    StringBuilder queryStrSearchFilter = new StringBuilder();
                    string queryCombi = " ";
                    string queryOrTexk = " ";

                    #region 기본검색
                    //기본검색어가 있을 때
                    if (argChristCearchKey.ar_VarietySearch != null && !string.IsNullOrWhiteSpace(argChristCearchKey.ar_VarietySearch.Trim().Replace("'", "")))
                    {
                        
                        // In the variety search, single quotes are removed rather than doubled. A
                        // value made only of quotes counts as empty and adds no condition, because
                        // the check above strips quotes too.
                        string searchStr = argChristCearchKey.ar_VarietySearch.Trim().Replace("'","");
                        string queryTempStr = "";

                        // CONTAINING is Firebird's case-insensitive substring match. The same text
                        // is tried against the code and the three name columns.
                        queryTempStr = " CM.CM_CODE CONTAINING '" + searchStr +
                             "'  OR CM.CM_NAME CONTAINING '" + searchStr +
                             "'  OR CM.CM_NAME_FAST CONTAINING '" + searchStr +
                             "'  OR CM.CM_NAME_LAST CONTAINING '" + searchStr;

                        // Phone numbers are matched both as the joined F-M-L text and part by
                        // part. This lets "010-1" hit the joined form while a bare fragment hits
                        // any single part. Email is matched the same way as id@domain, id and
                        // domain.
                        queryTempStr +=
                            "'  OR CM.CM_TEL_NO CONTAINING '" + searchStr +
                            "'  OR  ((CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L) CONTAINING '" + searchStr +
                            "')  OR  CM.CM_HP_NO_F CONTAINING '" + searchStr +
                            "'  OR  CM.CM_HP_NO_M CONTAINING '" + searchStr +
                            "'  OR  CM.CM_HP_NO_L CONTAINING '" + searchStr + 
                            "'  OR  ((CM.CM_EMAIL_ID || '@' || CM.CM_EMAIL_DOMAIN) CONTAINING '" + searchStr +
                            "')  OR  CM.CM_EMAIL_ID CONTAINING '" + searchStr +
                            "'  OR  CM.CM_EMAIL_DOMAIN CONTAINING '" + searchStr + "' ";

                        // The whole OR list is wrapped in parentheses so that its ORs cannot bind
                        // with the AND groups that follow.
                        queryStrSearchFilter.Append(queryCombi + " ( " + queryTempStr + " ) ");

                        queryCombi = " AND ";
                    }
                    #endregion
                    #region 교인번호
			        // Each CM_SEQ entry becomes an equality test, and the tests are joined with
			        // OR. Entries whose text is blank are skipped.
			        if (argChristCearchKey.ar_CM_SEQ.Count > 0 )  {
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i< argChristCearchKey.ar_CM_SEQ.Count; i++) {
                            if (! string.IsNullOrWhiteSpace(argChristCearchKey.ar_CM_SEQ[i].ToString())) {
                                // fSqlInteger throws for any entry that is not a whole number.
                                // Query building happens before the try block, so that exception
                                // reaches the caller unwrapped.
                                queryStrSearchFilter.Append(String.Format("{0} CM.CM_SEQ = {1} ", queryOrTexk , fSqlInteger(argChristCearchKey.ar_CM_SEQ[i]) ));
						        queryOrTexk = " OR ";
                            }
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion
                    
                    #region 성명
			        // queryOrTexk is reset before each list group so that the first alternative of
			        // the group has no leading OR. The same reset appears in every group below.
			        // Names are matched as substrings, with embedded quotes doubled.
			        if (argChristCearchKey.ar_CM_NAME.Count > 0  )  {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i <argChristCearchKey.ar_CM_NAME.Count; i++) {
							queryStrSearchFilter.Append(String.Format("{0} CM.CM_NAME CONTAINING '{1}' ", queryOrTexk , argChristCearchKey.ar_CM_NAME[i].ToString().Replace("'", "''") ));
						    queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion 성명
                    #region 성별
			        // Gender entries can be DBNull, blank or text, and each kind produces a
			        // different test. The tests are ORed, so a list holding DBNull and a value
			        // keeps members with either.
			        if (argChristCearchKey.ar_CM_GENDER.Count > 0 ) {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i < argChristCearchKey.ar_CM_GENDER.Count; i++) {
                            if (argChristCearchKey.ar_CM_GENDER[i] == System.DBNull.Value)
                            {
                                // A DBNull entry is turned into IS NULL, because a CONTAINING test
                                // is not true for a null column.
                                queryStrSearchFilter.Append(String.Format("{0} CM.CM_GENDER IS NULL ", queryOrTexk));
                                queryOrTexk = " OR ";
                            }
                            else if (string.IsNullOrWhiteSpace(argChristCearchKey.ar_CM_GENDER[i].ToString()))
                            {
                                // A blank entry becomes CONTAINING with an empty pattern, which
                                // matches every member whose gender is not null. The entry's own
                                // text is passed to Format but has no placeholder, so it is not
                                // used.
                                queryStrSearchFilter.Append(String.Format("{0} CM.CM_GENDER CONTAINING '' ", queryOrTexk, argChristCearchKey.ar_CM_GENDER[i].ToString()));
                                queryOrTexk = " OR ";
                            }
                            else
                            {
                                queryStrSearchFilter.Append(String.Format("{0} CM.CM_GENDER CONTAINING '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_GENDER[i].ToString().Replace("'", "''")));
                                queryOrTexk = " OR ";
                            }
						    
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion 성별
                    #region 주례인
			        // Blank guide-name entries are skipped, while non-blank ones are matched as
			        // substrings and ORed together.
			        if (argChristCearchKey.ar_CM_REGSTER_GUIDE_NAME.Count > 0 ) {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i < argChristCearchKey.ar_CM_REGSTER_GUIDE_NAME.Count; i++) {
                            if (!string.IsNullOrWhiteSpace(argChristCearchKey.ar_CM_REGSTER_GUIDE_NAME[i].ToString())) {
							    queryStrSearchFilter.Append(String.Format("{0} CM.CM_REGSTER_GUIDE_NAME CONTAINING '{1}' ", queryOrTexk , argChristCearchKey.ar_CM_REGSTER_GUIDE_NAME[i].ToString().Replace("'", "''") ));
							    queryOrTexk = " OR ";
                            }
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion 주례인
                    #region 등록일
			        // The registration bounds are inclusive. They are written as quoted text, with
			        // quotes doubled, and Firebird converts that text to the column's type when
			        // comparing. Either bound may be given alone.
			        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_REGISTER_DATETIME_START)) {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_REGISTER_DATETIME >= '{1}' ) ", queryCombi , argChristCearchKey.st_CM_REGISTER_DATETIME_START.Replace("'", "''"))) ;
				        queryCombi = " AND ";
			        }
			        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_REGISTER_DATETIME_END)) {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_REGISTER_DATETIME <= '{1}' ) ", queryCombi , argChristCearchKey.st_CM_REGISTER_DATETIME_END.Replace("'", "''"))) ;
				        queryCombi = " AND ";
			        }
                    #endregion 등록일
                    #region 핸드폰번호
			        // Each phone part given is an independent substring condition, and the
			        // conditions are ANDed. Giving only the middle part therefore filters on that
			        // part alone.
			        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_HP_NO_F)) {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_HP_NO_F CONTAINING '{1}' ) ", queryCombi , argChristCearchKey.st_CM_HP_NO_F.Replace("'", "''"))) ;
				        queryCombi = " AND ";
			        }
			        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_HP_NO_M)) {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_HP_NO_M CONTAINING '{1}' ) ", queryCombi , argChristCearchKey.st_CM_HP_NO_M.Replace("'", "''"))) ;
				        queryCombi = " AND ";
			        }
			        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_HP_NO_L)) {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_HP_NO_L CONTAINING '{1}' ) ", queryCombi , argChristCearchKey.st_CM_HP_NO_L.Replace("'", "''"))) ;
				        queryCombi = " AND ";
			        }
                    #endregion 핸드폰번호
                    #region 자택전화번호
			        // Home phone entries are trimmed and stripped of quotes. Unlike guide names,
			        // blank entries are not skipped here.
			        if (argChristCearchKey.ar_CM_TEL_NO.Count > 0 ) {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i < argChristCearchKey.ar_CM_TEL_NO.Count; i++) {
							queryStrSearchFilter.Append(String.Format("{0} CM.CM_TEL_NO CONTAINING '{1}' ", queryOrTexk , argChristCearchKey.ar_CM_TEL_NO[i].ToString().Trim().Replace("'", "") ));
						    queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion 자택전화번호
                    #region 주소
			        // Each address entry tests both CM_ADDRESS and CM_ADDRESS_BUNJI. The group's
			        // outer parentheses keep the resulting chain of ORs from mixing with the
			        // surrounding ANDs.
			        if (argChristCearchKey.ar_CM_ADDRESS.Count > 0 ) {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i < argChristCearchKey.ar_CM_ADDRESS.Count; i++) {
							queryStrSearchFilter.Append(String.Format("{0} CM.CM_ADDRESS CONTAINING '{1}' OR CM.CM_ADDRESS_BUNJI CONTAINING '{1}' ", queryOrTexk , argChristCearchKey.ar_CM_ADDRESS[i].ToString().Trim().Replace("'", "") ));
						    queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion 주소
                    #region 차량번호
			        // Car number entries are trimmed, stripped of quotes and matched as
			        // substrings, ORed together.
			        if (argChristCearchKey.ar_CM_HAVE_CAR_NUMBER.Count > 0 ) {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append( queryCombi + " ( " );
                        for(int i=0; i < argChristCearchKey.ar_CM_HAVE_CAR_NUMBER.Count; i++) {
							queryStrSearchFilter.Append(String.Format("{0} CM.CM_HAVE_CAR_NUMBER CONTAINING '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_HAVE_CAR_NUMBER[i].ToString().Trim().Replace("'", "") ));
						    queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
				        queryCombi = " AND ";
                    }
                    #endregion
                    #region 가족
                    if (argChristCearchKey.ar_CM_FAMILY.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_FAMILY.Count; i++)
                        {
                            // Each family entry selects members whose CM_FAMILY_MASTER_CM_SEQ
                            // equals that key, so one entry returns the whole household that
                            // points to it.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_FAMILY_MASTER_CM_SEQ = {1} ", queryOrTexk, fSqlInteger(argChristCearchKey.ar_CM_FAMILY[i])));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    #endregion 가족
                    #region 이메일 수신 여부
			        // A null value adds no condition. True keeps rows with CM_AGREE_SMS = 1 and
			        // false keeps rows with 0, so the filter works on the SMS consent column.
			        if (argChristCearchKey.bol_msg_AgreeReceive != null)
                    {
                        if ((bool)argChristCearchKey.bol_msg_AgreeReceive && argChristCearchKey.bol_msg_AgreeReceive != null)
                        {
                            queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_AGREE_SMS = 1 ) ", queryCombi));
                        }
                        else
                        {
                            queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_AGREE_SMS = 0 ) ", queryCombi));
                        }
                        queryCombi = " AND ";
			        }
                    #endregion 이메일
                    #region 핸드폰번호 상태
			        // A null value adds no condition. True keeps members whose three phone parts
			        // concatenate to a non-empty, non-null text, meaning they have a number. False
			        // keeps members whose concatenation is null or empty.
			        if (argChristCearchKey.bol_msg_HpNumEmpty != null)
                    {
                        if ((bool)argChristCearchKey.bol_msg_HpNumEmpty && argChristCearchKey.bol_msg_HpNumEmpty != null)
                        {
                            queryStrSearchFilter.Append(string.Format(" {0} ( CONCAT(CM_HP_NO_F, CM_HP_NO_M, CM_HP_NO_L) IS NOT NULL AND CONCAT(CM_HP_NO_F, CM_HP_NO_M, CM_HP_NO_L) <> '' ) ", queryCombi));
                        }
                        else
                        {
                            queryStrSearchFilter.Append(string.Format(" {0} ( CONCAT(CM_HP_NO_F, CM_HP_NO_M, CM_HP_NO_L) IS NULL OR CONCAT(CM_HP_NO_F, CM_HP_NO_M, CM_HP_NO_L) = '' ) ", queryCombi));
                        }
                        queryCombi = " AND ";
			        }
                    #endregion 핸드폰번호 상태

                    #region 부서 변수1 - 사용 쌍일 하기 변수 (생년월일뿐)
                    //추가변수
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.str_Depart_var1))
                    {
                        // Substring match on the first extra text column, CM_ADD_VAR1, with quotes
                        // doubled.
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_ADD_VAR1 CONTAINING '{1}' ) ", queryCombi, argChristCearchKey.str_Depart_var1.Replace("'", "''")));
                        queryCombi = " AND ";
                    }
                    #endregion

                    #region 생년월일 - 특정 검색일 경우에만
                    // Up to two birth-date ranges, A and B, are built separately and then ORed
                    // together. Each range may carry its own birthday-type code and its own AND/OR
                    // between its bounds.
                    string str_queryOrTextA = "";
                    string str_queryOrTextB = "";

                    //1. 첫번째 검색 조건
                    if (argChristCearchKey.is_Bday_A_Search)
                    {
                        string str_queryTypeA = "";
                        string str_queryStartEA = "";
                        string str_queryEndeA = "";

                        //1-1. 첫번째 타입 리턴
                        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_Bday_A_Type))
                        {
                            // The birthday-type code is compared against the joined christ_code
                            // row. Quotes are removed, not doubled.
                            str_queryTypeA = string.Format(" CC_BIRTHDAY.cd_code = '{0}' ", argChristCearchKey.st_Bday_A_Type.Replace("'", ""));
                        }
                        //1-2. 첫번째 시작 & 끝 같을때
                        if (argChristCearchKey.st_Bday_A_Start != null && argChristCearchKey.st_Bday_A_End != null && argChristCearchKey.st_Bday_A_Start.ToString() == argChristCearchKey.st_Bday_A_End.ToString())
                        {
                            //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                            str_queryStartEA = string.Format(" cm.cm_birthdayn = {0} ", fSqlInteger(argChristCearchKey.st_Bday_A_Start));
                        }
                        else
                        {
                            // The bounds are compared as whole eight-digit numbers, because
                            // cm_birthdayn holds yyyyMMdd. For example, a start of 19800101 and an
                            // end of 19891231 cover every birth in that decade.
                            if (argChristCearchKey.st_Bday_A_Start != null)
                            {   //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                                str_queryStartEA = string.Format(" cm.cm_birthdayn >= {0} ", fSqlInteger(argChristCearchKey.st_Bday_A_Start));
                            }
                            if (argChristCearchKey.st_Bday_A_End != null)
                            {   //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                                str_queryEndeA = string.Format("  cm.cm_birthdayn <= {0} ", fSqlInteger(argChristCearchKey.st_Bday_A_End));
                            }
                        }
                        //1-3. 첫번째 셀렉드 내용까지 셋팅
                        if (!string.IsNullOrWhiteSpace(str_queryStartEA) && !string.IsNullOrWhiteSpace(str_queryEndeA))
                        {
                            // With both bounds, the range text becomes "type AND (start op end)",
                            // where op comes from fSqlAndOr. For example, an OR with 19800101 and
                            // 19891231 gives "cm_birthdayn >= 19800101 OR cm_birthdayn <=
                            // 19891231" inside the parentheses.
                            str_queryOrTextA = string.Format(" {0} AND ({1} {2} {3}) ", str_queryTypeA, str_queryStartEA, fSqlAndOr(argChristCearchKey.st_Bday_A_AndOr), str_queryEndeA);
                        }
                        else if (!string.IsNullOrWhiteSpace(str_queryStartEA) || !string.IsNullOrWhiteSpace(str_queryEndeA))
                        {
                            // With one bound, the other string is empty, so only the bound that is
                            // present appears inside the parentheses.
                            str_queryOrTextA = string.Format(" {0} AND ({1} {2}) ", str_queryTypeA, str_queryStartEA, str_queryEndeA);
                        }
                    }

                    //2. 두번째 검색 조건
                    if (argChristCearchKey.is_Bday_B_Search)
                    {
                        string str_queryTypeB = "";
                        string str_queryStartEB = "";
                        string str_queryEndeB = "";


                        //2-1. 2번째 타입 리턴
                        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_Bday_B_Type))
                        {
                            str_queryTypeB = string.Format(" CC_BIRTHDAY.cd_code = '{0}' ", argChristCearchKey.st_Bday_B_Type.Replace("'", ""));
                        }


                        //2-2. 2번재 시작 & 끝 같을때
                        if (argChristCearchKey.st_Bday_B_Start != null && argChristCearchKey.st_Bday_B_End != null && argChristCearchKey.st_Bday_B_Start.ToString() == argChristCearchKey.st_Bday_B_End.ToString())
                        {
                            //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                            str_queryStartEB = string.Format(" cm.cm_birthdayn = {0} ", fSqlInteger(argChristCearchKey.st_Bday_B_Start));
                        }
                        else
                        {
                            if (argChristCearchKey.st_Bday_B_Start != null)
                            {   //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                                // Range B follows the same steps as range A, with its own type
                                // code, bounds and AND/OR value.
                                str_queryStartEB = string.Format("cm.cm_birthdayn >= {0} ", fSqlInteger(argChristCearchKey.st_Bday_B_Start));
                            }
                            if (argChristCearchKey.st_Bday_B_End != null)
                            {   //InfoFireBird - cm_birthday 정:20.03.10 > 변:20200310
                                str_queryEndeB = string.Format(" cm.cm_birthdayn <= {0} ", fSqlInteger(argChristCearchKey.st_Bday_B_End));
                            }
                        }
                        //2-3. 2번재 셀렉드 내용까지 셋팅
                        if (!string.IsNullOrWhiteSpace(str_queryStartEB) && !string.IsNullOrWhiteSpace(str_queryEndeB))
                        {
                            str_queryOrTextB = string.Format(" {0} AND ({1} {2} {3}) ", str_queryTypeB, str_queryStartEB, fSqlAndOr(argChristCearchKey.st_Bday_B_AndOr), str_queryEndeB);
                        }
                        else if (!string.IsNullOrWhiteSpace(str_queryStartEB) || !string.IsNullOrWhiteSpace(str_queryEndeB))
                        {
                            // This single-bound form for B is written without the inner
                            // parentheses that A uses.
                            str_queryOrTextB = string.Format(" {0} AND {1} {2} ", str_queryTypeB, str_queryStartEB, str_queryEndeB);
                        }
                    }

                    //=====================================================
                    //결과 합탕
                    if (!string.IsNullOrEmpty(str_queryOrTextA) && !string.IsNullOrEmpty(str_queryOrTextB))
                    {
                        // When both ranges exist, each is parenthesised and the two are ORed. A
                        // member then matches if it falls in either range.
                        queryStrSearchFilter.Append(String.Format(" {0} ( ({1}) OR ({2}) )  ", queryCombi, str_queryOrTextA, str_queryOrTextB));
                        queryCombi = " AND ";
                    }
                    else if (!string.IsNullOrEmpty(str_queryOrTextA) || !string.IsNullOrEmpty(str_queryOrTextB))
                    {
                        // When only one range exists, the other string is empty, and the one
                        // present is written alone inside the group's parentheses.
                        queryStrSearchFilter.Append(String.Format(" {0} ( {1} {2} ) ", queryCombi, str_queryOrTextA, str_queryOrTextB));
                        queryCombi = " AND ";
                    }

                    #endregion 생년월일

                    #region 생일(월일) - 특정 검색일 경우에만
                    // The month-day search repeats the birth-date pattern but compares only the
                    // MMdd part, so it ignores the birth year.
                    string str_queryOrTextAA = "";
                    string str_queryOrTextBB = "";

                    //1. 첫번째 검색 조건
                    if (argChristCearchKey.is_A_Birthday_Search)
                    {
                        string str_queryTypeA = "";
                        string str_queryStartEA = "";
                        string str_queryEndeA = "";

                        //1-1. 첫번째 타입 리턴
                        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_A_Birthday_Type))
                        {
                            str_queryTypeA = string.Format(" CC_BIRTHDAY.cd_code = '{0}' ", argChristCearchKey.st_A_Birthday_Type.Replace("'", ""));
                        }
                        
                        //1-2. 첫번째 시작 & 끝 같을때
                        if (argChristCearchKey.date_A_Birthday_Start != null && argChristCearchKey.date_A_Birthday_End != null && argChristCearchKey.date_A_Birthday_Start.ToString() == argChristCearchKey.date_A_Birthday_End.ToString())
                        {
                            // substring from 5 for 4 takes MMdd from yyyyMMdd and casts it,
                            // dropping any leading zero. A stored 20200310 gives 310. The bounds
                            // must therefore be given as month*100+day, for example 310 for the
                            // tenth of the third month.
                            str_queryStartEA = string.Format(" cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) = {0} ", fSqlInteger(argChristCearchKey.date_A_Birthday_Start));
                        }
                        else
                        {
                            if (argChristCearchKey.date_A_Birthday_Start != null)
                            {
                                // The two month-day bounds are inclusive and are combined below as
                                // for the birth-date ranges. A range that wraps past the year end,
                                // such as 1201 to 0115, needs OR between its bounds.
                                str_queryStartEA = string.Format(" cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) >= {0} ", fSqlInteger(argChristCearchKey.date_A_Birthday_Start));
                            }
                            if (argChristCearchKey.date_A_Birthday_End != null)
                            {
                                str_queryEndeA = string.Format("  cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) <= {0} ", fSqlInteger(argChristCearchKey.date_A_Birthday_End));
                            }
                        }
                        //1-3. 첫번째 셀렉드 내용까지 셋팅
                        if (!string.IsNullOrWhiteSpace(str_queryStartEA) && !string.IsNullOrWhiteSpace(str_queryEndeA))
                        {
                            // Both bounds with their connective, the same layout as the birth-date
                            // range.
                            str_queryOrTextAA = string.Format(" {0} AND ({1} {2} {3}) ", str_queryTypeA, str_queryStartEA, fSqlAndOr(argChristCearchKey.date_A_Birthday_AndOr), str_queryEndeA);
                        }
                        else if (!string.IsNullOrWhiteSpace(str_queryStartEA) || !string.IsNullOrWhiteSpace(str_queryEndeA))
                        {
                            str_queryOrTextAA = string.Format(" {0} AND ({1} {2}) ", str_queryTypeA, str_queryStartEA, str_queryEndeA);
                        }
                    }

                    //2. 두번째 검색 조건
                    if (argChristCearchKey.is_B_Birthday_Search)
                    {
                        string str_queryTypeB = "";
                        string str_queryStartEB = "";
                        string str_queryEndeB = "";


                        //2-1. 2번째 타입 리턴
                        if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_B_Birthday_Type))
                        {
                            str_queryTypeB = string.Format(" CC_BIRTHDAY.cd_code = '{0}' ", argChristCearchKey.st_B_Birthday_Type.Replace("'", ""));
                        }


                        //2-2. 2번재 시작 & 끝 같을때
                        if (argChristCearchKey.date_B_Birthday_Start != null && argChristCearchKey.date_B_Birthday_End != null && argChristCearchKey.date_B_Birthday_Start.ToString() == argChristCearchKey.date_B_Birthday_End.ToString())
                        {
                            str_queryStartEB = string.Format(" cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) = {0} ", fSqlInteger(argChristCearchKey.date_B_Birthday_Start));
                        }
                        else
                        {
                            if (argChristCearchKey.date_B_Birthday_Start != null)
                            {
                                str_queryStartEB = string.Format(" cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) >= {0} ", fSqlInteger(argChristCearchKey.date_B_Birthday_Start));
                            }
                            if (argChristCearchKey.date_B_Birthday_End != null)
                            {
                                str_queryEndeB = string.Format("  cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) <= {0} ", fSqlInteger(argChristCearchKey.date_B_Birthday_End));
                            }
                        }
                        //2-3. 2번재 셀렉드 내용까지 셋팅
                        if (!string.IsNullOrWhiteSpace(str_queryStartEB) && !string.IsNullOrWhiteSpace(str_queryEndeB))
                        {
                            // Month-day range B with both bounds, combined using its own AND/OR
                            // value.
                            str_queryOrTextBB = string.Format(" {0} AND ({1} {2} {3}) ", str_queryTypeB, str_queryStartEB, fSqlAndOr(argChristCearchKey.date_B_Birthday_AndOr), str_queryEndeB);
                        }
                        else if (!string.IsNullOrWhiteSpace(str_queryStartEB) || !string.IsNullOrWhiteSpace(str_queryEndeB))
                        {
                            str_queryOrTextBB = string.Format(" {0} AND {1} {2} ", str_queryTypeB, str_queryStartEB, str_queryEndeB);
                        }
                    }

                    //=====================================================
                    //결과 합탕
                    if (!string.IsNullOrEmpty(str_queryOrTextAA) && !string.IsNullOrEmpty(str_queryOrTextBB))
                    {
                        // The two month-day ranges are ORed when both are present.
                        queryStrSearchFilter.Append(String.Format(" {0} ( ({1}) OR ({2}) )  ", queryCombi, str_queryOrTextAA, str_queryOrTextBB));
                        queryCombi = " AND ";
                    }
                    else if (!string.IsNullOrEmpty(str_queryOrTextAA) || !string.IsNullOrEmpty(str_queryOrTextBB))
                    {
                        queryStrSearchFilter.Append(String.Format(" {0} ( {1} {2} ) ", queryCombi, str_queryOrTextAA, str_queryOrTextBB));
                        queryCombi = " AND ";
                    }

                    #endregion 생일(월일)

                    #region 기념일까지 지난 개월
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_REGISTER_DATE_MONTH_OVER))
                    {
                        // DATEDIFF(MONTH, ...) counts month boundaries between the registration
                        // date and CURRENT_DATE. Unlike the age column, this uses the server's
                        // current date, not toDay.
                        queryStrSearchFilter.Append(string.Format(" {0} ( DATEDIFF( MONTH, CAST(CM.CM_REGISTER_DATETIME AS DATE), CURRENT_DATE ) >= {1} ) ", queryCombi, fSqlInteger(argChristCearchKey.st_CM_REGISTER_DATE_MONTH_OVER)));
                        queryCombi = " AND ";
                    }
                    #endregion 기념일까지 지난 개월

                    #region 기념일까지 지난 년
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_REGISTER_DATE_YEAR) && !string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_REGISTER_DATE_YEAR_OVER))
                    {
                        // Counts year boundaries from registration up to a caller-supplied
                        // reference date. The date text has its quotes doubled, and the threshold
                        // goes through fSqlInteger.
                        queryStrSearchFilter.Append(string.Format(" {0} ( DATEDIFF( YEAR, CM.CM_REGISTER_DATETIME, CAST( '{1}' AS DATE ))  >= {2} ) ", queryCombi, argChristCearchKey.st_CM_REGISTER_DATE_YEAR.Replace("'", "''"), fSqlInteger(argChristCearchKey.st_CM_REGISTER_DATE_YEAR_OVER)));
                        queryCombi = " AND ";
                    }
                    #endregion 기념일까지 지난 년

                    #region 세례/입교
                    if (argChristCearchKey.ar_CM_GRADE.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_GRADE.Count; i++)
                        {
                            // Grade entries use exact equality on the text column CM_GRADE_TXT,
                            // not substring matching. An entry must match the stored label exactly
                            // apart from the trimmed outer spaces.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_GRADE_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_GRADE[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    if (argChristCearchKey.bol_GRADE_NotIn != null)
                    {
                        // Only a true value adds the condition for members with no grade, meaning
                        // a null or empty text. False adds nothing. This condition is ANDed with
                        // the grade list above, not ORed.
                        if ((bool)argChristCearchKey.bol_GRADE_NotIn && argChristCearchKey.bol_GRADE_NotIn != null)
                        {
                            queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_GRADE_TXT IS NULL OR CM.CM_GRADE_TXT = '') ", queryCombi));
                            queryCombi = " AND ";
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_GRADE_In_Date_Start))
                    {
                        // The grade-date bounds are inclusive, with quotes doubled in the date
                        // text.
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_GRADE_DATE >= '{1}' ) ", queryCombi, argChristCearchKey.st_GRADE_In_Date_Start.Replace("'", "''")));
                        queryCombi = " AND ";
                    }
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_GRADE_In_Date_End))
                    {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_GRADE_DATE <= '{1}' ) ", queryCombi, argChristCearchKey.st_GRADE_In_Date_End.Replace("'", "''")));
                        queryCombi = " AND ";
                    }
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_GRADE_OVER_Month))
                    {
                        // This keeps members whose grade date is at least N month boundaries
                        // before CURRENT_DATE. A null CM_GRADE_DATE gives a null DATEDIFF, so
                        // those members drop out.
                        queryStrSearchFilter.Append(string.Format(" {0} ( DATEDIFF( MONTH, CM.CM_GRADE_DATE, CURRENT_DATE ) >= {1} ) ", queryCombi, fSqlInteger(argChristCearchKey.st_GRADE_OVER_Month)));
                        queryCombi = " AND ";
                    }
                    #endregion 세례/입교

                    #region 직분/직임
                    if (argChristCearchKey.ar_CM_DUTY.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_DUTY.Count; i++)
                        {
                            // Duty and position lists are separate groups. Both are ANDed, so a
                            // member must match one duty entry and one position entry when both
                            // lists are given.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_DUTY_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_DUTY[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    if (argChristCearchKey.ar_CM_POSITION.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_POSITION.Count; i++)
                        {
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_POSITION_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_POSITION[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    if (argChristCearchKey.bol_DUTY_NotIn != null)
                    {
                        if ((bool)argChristCearchKey.bol_DUTY_NotIn && argChristCearchKey.bol_DUTY_NotIn != null)
                        {
                            // Only a true value adds the condition for members with no duty text,
                            // and it is ANDed with any duty list above.
                            queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_DUTY_TXT IS NULL OR CM.CM_DUTY_TXT = '') ", queryCombi));
                            queryCombi = " AND ";
                        }
                    }
                    if (argChristCearchKey.bol_POSITION_NotIn != null)
                    {
                        if ((bool)argChristCearchKey.bol_POSITION_NotIn && argChristCearchKey.bol_POSITION_NotIn != null)
                        {
                            // Only a true value adds the condition for members with no position
                            // text, and it is ANDed with any position list above.
                            queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_POSITION_TXT IS NULL OR CM.CM_POSITION_TXT = '') ", queryCombi));
                            queryCombi = " AND ";
                        }
                    }

                    // The duty-date bounds are inclusive, with quotes doubled in the date text.
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_DUTY_In_Date_Start))
                    {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_DUTY_DATE >= '{1}' ) ", queryCombi, argChristCearchKey.st_DUTY_In_Date_Start.Replace("'", "''")));
                        queryCombi = " AND ";
                    }
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_DUTY_In_Date_End))
                    {
                        queryStrSearchFilter.Append(string.Format(" {0} ( CM.CM_DUTY_DATE <= '{1}' ) ", queryCombi, argChristCearchKey.st_DUTY_In_Date_End.Replace("'", "''")));
                        queryCombi = " AND ";
                    }
                    if (!string.IsNullOrWhiteSpace(argChristCearchKey.st_CM_DUTY_OVER_MONTH))
                    {
                        // Months elapsed since the duty date, measured up to the server's
                        // CURRENT_DATE. Members with a null duty date drop out.
                        queryStrSearchFilter.Append(string.Format(" {0} ( DATEDIFF( MONTH, CM.CM_DUTY_DATE, CURRENT_DATE ) >= {1} ) ", queryCombi, fSqlInteger(argChristCearchKey.st_CM_DUTY_OVER_MONTH)));
                        queryCombi = " AND ";
                    }
                    #endregion 직분/직임

                    #region 교인구분
                    if (argChristCearchKey.ar_CM_TYPE.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_TYPE.Count; i++)
                        {
                            // Exact text match on the member type label, with entries ORed
                            // together.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_TYPE_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_TYPE[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }

                    if (argChristCearchKey.ar_CM_TYPE_SUB.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_TYPE_SUB.Count; i++)
                        {
                            // The sub-type list is its own group, ANDed with the type list.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_TYPE_SUB_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_TYPE_SUB[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }

                    #endregion 교인구분

                    #region 교인상태
                    if (argChristCearchKey.ar_CM_STATUS.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_STATUS.Count; i++)
                        {
                            // Exact text match on the status label, with entries ORed together.
                            queryStrSearchFilter.Append(String.Format("{0} CM.CM_STATUS_TXT = '{1}' ", queryOrTexk, argChristCearchKey.ar_CM_STATUS[i].ToString().Trim().Replace("'", "")));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    #endregion 교인상태

                    #region 부서검색
                    if (argChristCearchKey.ar_CM_ORG_DEPART.Count > 0)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_ORG_DEPART.Count; i++)
                        {
                            // Each department entry is a subquery over
                            // CHRIST_ORGANIZATION_HISTORY. A member qualifies if any history row
                            // links it to one of the listed organization ids.
                            queryStrSearchFilter.Append(String.Format("{0}(CM.CM_SEQ IN ( SELECT COH_CM_SEQ FROM CHRIST_ORGANIZATION_HISTORY WHERE COH_ORGANIZATION_ID = {1} )) ", queryOrTexk, fSqlInteger(argChristCearchKey.ar_CM_ORG_DEPART[i])));
                            queryOrTexk = " OR ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    #endregion 부서검색

                    #region 해당 년도 부서제외
                    // This group is built only when the year list and the group list are both
                    // non-empty and of equal length. Entry i of each list forms one (year, group)
                    // pair.
                    if (argChristCearchKey.ar_CM_ORG_NO_DEPART_YEAR.Count > 0 && argChristCearchKey.ar_CM_ORG_NO_DEPART.Count > 0 && argChristCearchKey.ar_CM_ORG_NO_DEPART_YEAR.Count == argChristCearchKey.ar_CM_ORG_NO_DEPART.Count)
                    {
                        queryOrTexk = "";
                        queryStrSearchFilter.Append(queryCombi + " ( ");
                        for (int i = 0; i < argChristCearchKey.ar_CM_ORG_NO_DEPART_YEAR.Count; i++)
                        {
                            // Each pair excludes members with any history row in an organization
                            // of that year and group code. The exclusions are joined with AND, so
                            // a member must avoid every listed pair.
                            queryStrSearchFilter.Append(String.Format("{0}CM.CM_SEQ NOT IN ( SELECT COH_CM_SEQ FROM CHRIST_ORGANIZATION_HISTORY EXCOH LEFT OUTER JOIN ORGANIZATION_MASTER EXOM ON ( EXCOH.COH_ORGANIZATION_ID = EXOM.OM_SEQ ) WHERE EXOM.OM_YEAR = {1} AND EXOM.OM_GROUP_CD_FK = {2} GROUP BY COH_CM_SEQ)  ", queryOrTexk, fSqlInteger(argChristCearchKey.ar_CM_ORG_NO_DEPART_YEAR[i]), fSqlInteger(argChristCearchKey.ar_CM_ORG_NO_DEPART[i])));
                            queryOrTexk = " AND ";
                        }
                        queryStrSearchFilter.Append(" ) ");
                        queryCombi = " AND ";
                    }
                    #endregion 해당 년도 부서제외

                    // The collected groups are appended to both queries inside one extra pair of
                    // parentheses. isWhere is always true here, so the AND form is the one used.
                    if (!string.IsNullOrWhiteSpace(queryStrSearchFilter.ToString()))
                    {
                        string qWhere = "";
                        if (isWhere)
                        {
                            qWhere = "  AND ( ";
                        }
                        else
                        {
                            qWhere = "WHERE ( ";
                            isWhere = true;
                        }

                        queryStr.Append(qWhere + queryStrSearchFilter.ToString() + " ) ");
                        queryStrRow.Append(qWhere + queryStrSearchFilter.ToString() + " ) ");
                    }
                }
            }
            #endregion
            else if (christFilter == ChristMemberFilter.AllFilter && !string.IsNullOrWhiteSpace(searchKey))
            {
                //  빠른검색
                string queryStrSearchAll =
                    " CM.CM_CODE CONTAINING '" + searchKey +
                    "'  OR CM.CM_NAME CONTAINING '" + searchKey +
                    "'  OR CM.CM_NAME_FAST CONTAINING '" + searchKey +
                    "'  OR CM.CM_NAME_LAST CONTAINING '" + searchKey +
                    "'  OR CAST ( CM.CM_BIRTHDAY AS VARCHAR(16)) CONTAINING '" + searchKey +
                    "'  OR CM.CM_TEL_NO CONTAINING '" + searchKey +
                    "'  OR  ((CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L) CONTAINING '" + searchKey +
                    "')  OR  CM.CM_HP_NO_F CONTAINING '" + searchKey +
                    "'  OR  CM.CM_HP_NO_M CONTAINING '" + searchKey +
                    "'  OR  CM.CM_HP_NO_L CONTAINING '" + searchKey +
                    "'  OR  ((CM.CM_EMAIL_ID || '@' || CM.CM_EMAIL_DOMAIN) CONTAINING '" + searchKey +
                    "')  OR  CM.CM_EMAIL_ID CONTAINING '" + searchKey +
                    "'  OR  CM.CM_EMAIL_DOMAIN CONTAINING '" + searchKey + "' ";
                // The quick search also matches the CM_BIRTHDAY column cast to text, which the
                // detailed variety search does not. searchKey already had its quotes doubled at
                // the top. Since isWhere is true, the fragment starts with AND.
                if (isWhere)
                {
                    queryStrSearchAll = "  AND ( " + queryStrSearchAll;
                }
                else
                {
                    queryStrSearchAll = "WHERE ( " + queryStrSearchAll;
                    isWhere = true;
                }

                queryStr.Append(queryStrSearchAll + " ) ");
                // The same fragment goes into the count query so that the total reflects the quick
                // search.
                queryStrRow.Append(queryStrSearchAll + " ) ");
            }
            else  { 
                //단일키
                if (christFilter == ChristMemberFilter.ChristSEQ && argGetSEQ != null && ((long)argGetSEQ) > 0){
                    //SEQ조회

			        if(isWhere) {
                        // A CM_SEQ lookup is appended only to the select query. The count query is
                        // not run in this case, and tempGetRows is set to 1 instead.
                        queryStr.Append(" AND CM.CM_SEQ = " + argGetSEQ);
			        } else {
                        queryStr.Append(" WHERE CM.CM_SEQ = " + argGetSEQ);
                        isWhere = true;
			        }
				  }
			    else if(christFilter !=  ChristMemberFilter.DetailFilter && !string.IsNullOrWhiteSpace(searchKey)) {
				    // 검색일 경우  
                    string queryStrSearchKey = "";

				    // For the remaining filters, only the columns tied to the chosen filter are
				    // searched. Any other value, including ChristSEQ with no usable key and
				    // AllFilter with an empty key, ends with no search condition.
				    switch( christFilter ) {
                        case ChristMemberFilter.ChristCode:
                            queryStrSearchKey = " CM.CM_CODE CONTAINING '"+searchKey + "' ";
                            break;
                        case ChristMemberFilter.ChristName:
					        queryStrSearchKey = " CM.CM_NAME CONTAINING '" + searchKey +
						        "'  OR CM.CM_NAME_FAST CONTAINING '" + searchKey +
						        "'  OR CM.CM_NAME_LAST CONTAINING '" + searchKey +
						        "' ";
                            break;
                        case ChristMemberFilter.Birthday:
						        // The birthday column is cast to a 16-character text so that a
						        // partial date string can be matched as a substring.
						        queryStrSearchKey = " CAST ( CM.CM_BIRTHDAY AS VARCHAR(16)) CONTAINING '" + searchKey + "' ";
                            break;
                        case ChristMemberFilter.TelNo:
						        queryStrSearchKey = " CM.CM_TEL_NO CONTAINING '" + searchKey + "' ";
                            break;
                        case ChristMemberFilter.HpNo:
						        queryStrSearchKey = " ((CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L) CONTAINING '" + searchKey +
							        "')  OR  CM.CM_HP_NO_F CONTAINING '" + searchKey +
							        "'  OR  CM.CM_HP_NO_M CONTAINING '" + searchKey +
							        "'  OR  CM.CM_HP_NO_L CONTAINING '" + searchKey + 
							        "' ";
                            break;
                        case ChristMemberFilter.Email:
						        queryStrSearchKey = " ((CM.CM_EMAIL_ID || '@' || CM.CM_EMAIL_DOMAIN) CONTAINING '" + searchKey +
							        "')  OR  CM.CM_EMAIL_ID CONTAINING '" + searchKey +
							        "'  OR CM.CM_EMAIL_DOMAIN CONTAINING '" + searchKey + "' ";
                            break;
                        default:
                            queryStrSearchKey = "";
                            break;
				    }

                    // A search fragment is applied to both queries only when the switch produced
                    // one.
                    if(!string.IsNullOrWhiteSpace(queryStrSearchKey)) {

                        if(isWhere) {
                            queryStrSearchKey = "  AND ( " + queryStrSearchKey;
                        } else {
                            queryStrSearchKey = "WHERE ( " + queryStrSearchKey;
                            isWhere = true;
                        }

				        queryStr.Append(queryStrSearchKey + " ) ");
				        queryStrRow.Append(queryStrSearchKey + " ) ");
                    }
			    }
			}

            // Newest keys come first. The CM_SEQ cutoff above depends on this order, since the
            // next page continues below the smallest key loaded.
            queryStr.Append(" ORDER BY CM.CM_SEQ DESC ");
            
            if (argIsPage)
            {
                int rDataFirst = 0;
                int rDataTo = 0;

                // From page 2 on, the window is the page's slice of argRowsTo rows. For example,
                // page 3 with 50 rows gives ROWS 101 TO 150.
                if (argRowPage > 1)
                {
                    rDataTo = argRowPage * argRowsTo;
                    rDataFirst = ((argRowPage - 1) * argRowsTo) + 1;
                }
                else{
                    // For page 1 or below, argRowPage is used directly as the first row. Page 1
                    // with 50 rows gives ROWS 1 TO 50.
                    rDataFirst = argRowPage ;
                    rDataTo = argRowsTo;
                }

                // Firebird's ROWS m TO n picks rows m through n, counted from 1, after ORDER BY.
                // Here that is applied to the set already reduced by the CM_SEQ cutoff.
                queryStr.Append(string.Format(" ROWS {0} TO {1} ", rDataFirst , rDataTo ));
            }
          


            //쿼리 끝

            //실행
            FbConnection fbConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            // Both commands are created on the same connection so that they can share the
            // transaction started below.
            FbCommand cmdSelect = fbConnection.CreateCommand();
            FbCommand cmdSelectRow = fbConnection.CreateCommand();

            cmdSelect.CommandType = CommandType.Text;
            cmdSelectRow.CommandType = CommandType.Text;

            cmdSelect.CommandText = queryStr.ToString();
            cmdSelectRow.CommandText = queryStrRow.ToString();
            try
            {
                // The connection is opened here and closed in finally. The transaction is assigned
                // to the select now and to the count only when the count actually runs.
                fbConnection.Open(); //db Open
                FbTransaction fbTransAction = fbConnection.BeginTransaction();
                cmdSelect.Transaction = fbTransAction;
                
                try
                {
                    // For any filter except ChristSEQ, the count runs first and its scalar is
                    // parsed as an int. A null result leaves tempGetRows at 0.
                    if (christFilter != ChristMemberFilter.ChristSEQ) {
                        cmdSelectRow.Transaction = fbTransAction;
                        object rows = cmdSelectRow.ExecuteScalar();
                        if (rows != null)
                        {  //ROWS
                            tempGetRows = int.Parse(rows.ToString());            
                        }
                    } else {
                        tempGetRows = 1;
                    }
                    
                    // The reader is consumed inside the same transaction before the commit. It is
                    // closed explicitly afterwards.
                    FbDataReader reader = cmdSelect.ExecuteReader(CommandBehavior.Default);


                    //DataInfo
                    DataRow dRow;

                    while (reader.Read()) {
                        // When the caller passes argGetRow, the first result row is written into
                        // it, and the loop stops after that row.
                        if (argGetRow != null) {
                            dRow = argGetRow;
                        }
                        else {
                            //add Row
                            DataRow[] dRows = christData.Tables["CHRIST_MEMBER"].Select("CM_SEQ = " + reader["CM_SEQ"].ToString(), "", DataViewRowState.CurrentRows);
                            // Looking up an existing row by CM_SEQ first means a repeated or paged
                            // load refreshes members already in the table instead of adding
                            // duplicates. Only rows not found are created with NewRow.
                            if (dRows != null && dRows.Length > 0)
                                dRow = dRows[0];
                            else
                                dRow = christData.Tables["CHRIST_MEMBER"].NewRow();
                        }

                        //새로가지고 오기
                        dRow["CM_GRID_CHECKED"] = false;
                        // The grid check flag is reset on every load, so refreshing a member
                        // clears its selection. The remaining fields are copied by column name,
                        // with DBNull passing straight through.
                        dRow["CM_SEQ"] = reader["CM_SEQ"];
                        dRow["CM_CODE"] = reader["CM_CODE"];
                        dRow["CM_REGISTER_DATETIME"] = reader["CM_REGISTER_DATETIME"];
                        dRow["CM_MODY_DATETIME"] = reader["CM_MODY_DATETIME"];
                        dRow["CM_NAME"] = reader["CM_NAME"];
                        dRow["CM_NAME_FAST"] = reader["CM_NAME_FAST"];
                        dRow["CM_NAME_LAST"] = reader["CM_NAME_LAST"];
                        dRow["CM_PHOTO_ID_NAME"] = reader["CM_PHOTO_ID_NAME"];
                        dRow["CM_PHOTO_ID_PATH"] = reader["CM_PHOTO_ID_PATH"];
                        dRow["CM_PHOTO_SUB_NAME"] = reader["CM_PHOTO_SUB_NAME"];
                        dRow["CM_PHOTO_SUB_PATH"] = reader["CM_PHOTO_SUB_PATH"];
                        dRow["CM_GENDER"] = reader["CM_GENDER"];
                        dRow["CM_BIRTHDAY"] = reader["CM_BIRTHDAY"];
                        dRow["CM_BIRTHDAY_CODE"] = reader["CM_BIRTHDAY_CODE"];
                        dRow["CM_BIRTHDAY_TYPE"] = reader["CM_BIRTHDAY_TYPE"];
                        dRow["CM_TEL_NO"] = reader["CM_TEL_NO"];
                        dRow["CM_HP_NO_F"] = reader["CM_HP_NO_F"];
                        dRow["CM_HP_NO_M"] = reader["CM_HP_NO_M"];
                        dRow["CM_HP_NO_L"] = reader["CM_HP_NO_L"];
                        dRow["CM_POST_ZONECODE"] = reader["CM_POST_ZONECODE"];
                        dRow["CM_POST_NO_F"] = reader["CM_POST_NO_F"];
                        dRow["CM_POST_NO_L"] = reader["CM_POST_NO_L"];
                        dRow["CM_ADDRESS"] = reader["CM_ADDRESS"];
                        dRow["CM_STREET"] = reader["CM_STREET"];
                        dRow["CM_ADDRESS_BUNJI"] = reader["CM_ADDRESS_BUNJI"];
                        dRow["CM_EMAIL_ID"] = reader["CM_EMAIL_ID"];
                        dRow["CM_EMAIL_DOMAIN"] = reader["CM_EMAIL_DOMAIN"];
                        dRow["CM_MEMO"] = reader["CM_MEMO"];
                        dRow["CM_RESIDENCE_TYPE"] = reader["CM_RESIDENCE_TYPE"];
                        dRow["CM_RESIDENCE_TYPE_CODE"] = reader["CM_RESIDENCE_TYPE_CODE"];
                        dRow["CM_HAVE_CAR"] = reader["CM_HAVE_CAR"];
                        dRow["CM_HAVE_CAR_NUMBER"] = reader["CM_HAVE_CAR_NUMBER"];
                        dRow["CM_HAVE_CAR_TYPE"] = reader["CM_HAVE_CAR_TYPE"];
                        dRow["CM_MARRIED"] = reader["CM_MARRIED"];
                        dRow["CM_MARRED_DATE"] = reader["CM_MARRED_DATE"];
                        dRow["CM_EDU"] = reader["CM_EDU"];
                        dRow["CM_EDU_YEAR"] = reader["CM_EDU_YEAR"];
                        dRow["CM_EDU_MONTH"] = reader["CM_EDU_MONTH"];
                        dRow["CM_EDU_DATE"] = reader["CM_EDU_DATE"];
                        dRow["CM_EDU_SCHOOL_NAME"] = reader["CM_EDU_SCHOOL_NAME"];
                        dRow["CM_EDU_SPECIALTY"] = reader["CM_EDU_SPECIALTY"];
                        dRow["CM_REGSTER_REASON"] = reader["CM_REGSTER_REASON"];
                        dRow["CM_REGSTER_REASON_ID"] = reader["CM_REGSTER_REASON_ID"];
                        dRow["CM_REGSTER_GUIDE_NAME"] = reader["CM_REGSTER_GUIDE_NAME"];
                        dRow["CM_REGSTER_GUIDE_ID"] = reader["CM_REGSTER_GUIDE_ID"];
                        dRow["CM_PREVIOUS_CHURCH_NAME"] = reader["CM_PREVIOUS_CHURCH_NAME"];
                        dRow["CM_PREVIOUS_CHURCH_ID"] = reader["CM_PREVIOUS_CHURCH_ID"];
                        dRow["CM_CHRIST_CAREER_YEAR"] = reader["CM_CHRIST_CAREER_YEAR"];
                        dRow["CM_CHRIST_CAREER_MONTH"] = reader["CM_CHRIST_CAREER_MONTH"];
                        dRow["CM_CHRIST_CAREER"] = reader["CM_CHRIST_CAREER"];
                        dRow["CM_CHRIST_CAREER_ID"] = reader["CM_CHRIST_CAREER_ID"];
                        dRow["CM_JOB_TYPE"] = reader["CM_JOB_TYPE"];
                        dRow["CM_JOB_DUTY"] = reader["CM_JOB_DUTY"];
                        dRow["CM_JOB_COMPANY_NAME"] = reader["CM_JOB_COMPANY_NAME"];
                        dRow["CM_JOB_MEMO"] = reader["CM_JOB_MEMO"];
                        dRow["CM_JOB_TEL_NO"] = reader["CM_JOB_TEL_NO"];
                        dRow["CM_JOB_EMAIL_ID"] = reader["CM_JOB_EMAIL_ID"];
                        dRow["CM_JOB_EMAIL_DOMAIN"] = reader["CM_JOB_EMAIL_DOMAIN"];
                        dRow["CM_JOB_POST_NO_F"] = reader["CM_JOB_POST_NO_F"];
                        dRow["CM_JOB_POST_NO_L"] = reader["CM_JOB_POST_NO_L"];
                        dRow["CM_JOB_ADDRESS"] = reader["CM_JOB_ADDRESS"];
                        dRow["CM_JOB_STREET"] = reader["CM_JOB_STREET"];
                        dRow["CM_TYPE"] = reader["CM_TYPE"];
                        dRow["CM_TYPE_SUB"] = reader["CM_TYPE_SUB"];
                        dRow["CM_STATUS"] = reader["CM_STATUS"];
                        dRow["CM_GIFT"] = reader["CM_GIFT"];
                        dRow["CM_MANAGE_PASTOR"] = reader["CM_MANAGE_PASTOR"];
                        dRow["CM_MANAGE_PASTOR_ID"] = reader["CM_MANAGE_PASTOR_ID"];
                        dRow["CM_AGREE_EMAIL"] = reader["CM_AGREE_EMAIL"];
                        dRow["CM_AGREE_SMS"] = reader["CM_AGREE_SMS"];
                        dRow["CM_IS_MANAGER"] = reader["CM_IS_MANAGER"];
                        dRow["CM_IS_DELETED"] = reader["CM_IS_DELETED"];
                        dRow["CM_DUTY"] = reader["CM_DUTY"];
                        dRow["CM_POSITION"] = reader["CM_POSITION"];
                        dRow["CM_DUTY_DATE"] = reader["CM_DUTY_DATE"];
                        dRow["CM_DUTY_CHRIST_ID"] = reader["CM_DUTY_CHRIST_ID"];
                        dRow["CM_DUTY_CHRIST"] = reader["CM_DUTY_CHRIST"];
                        dRow["CM_DUTY_CHURCH_ID"] = reader["CM_DUTY_CHURCH_ID"];
                        dRow["CM_DUTY_CHURCH"] = reader["CM_DUTY_CHURCH"];
                        dRow["CM_GRADE"] = reader["CM_GRADE"];
                        dRow["CM_GRADE_DATE"] = reader["CM_GRADE_DATE"];
                        dRow["CM_GRADE_CHRIST_ID"] = reader["CM_GRADE_CHRIST_ID"];
                        dRow["CM_GRADE_CHRIST"] = reader["CM_GRADE_CHRIST"];
                        dRow["CM_GRADE_CHURCH_ID"] = reader["CM_GRADE_CHURCH_ID"];
                        dRow["CM_GRADE_CHURCH"] = reader["CM_GRADE_CHURCH"];
                        dRow["CM_CHRIST_HOLD_NAME"] = reader["CM_CHRIST_HOLD_NAME"];
                        dRow["CM_CHRIST_HOLD_CODE"] = reader["CM_CHRIST_HOLD_CODE"];
                        dRow["CM_CHRIST_FAMILY_RELATION"] = reader["CM_CHRIST_FAMILY_RELATION"];
                        dRow["CM_BANABA_NAME"] = reader["CM_BANABA_NAME"];
                        dRow["CM_BANABA_CM_ID"] = reader["CM_BANABA_CM_ID"];
                        dRow["CM_FAMILY_MASTER_CM_SEQ"] = reader["CM_FAMILY_MASTER_CM_SEQ"];
                        dRow["CM_FAMILY_PARTHER_CM_SEQ"] = reader["CM_FAMILY_PARTHER_CM_SEQ"];
                        dRow["CM_FAMILY_PARTHER_CM_NAME"] = reader["CM_FAMILY_PARTHER_CM_NAME"];
                        dRow["CM_ADD_VAR1"] = reader["CM_ADD_VAR1"];
                        dRow["CM_ADD_VAR2"] = reader["CM_ADD_VAR2"];
                        dRow["CM_ADD_VAR3"] = reader["CM_ADD_VAR3"];
                        dRow["CM_ADD_VAR4"] = reader["CM_ADD_VAR4"];
                        dRow["CM_ADD_VAR5"] = reader["CM_ADD_VAR5"];
                        // Binary data is copied as a byte array only when a value is present.
                        // Otherwise the column is set to DBNull.
                        if (reader["CM_ADD_BINARY"] == System.DBNull.Value || reader["CM_ADD_BINARY"] == null)
                        {
                            dRow["CM_ADD_BINARY"] = System.DBNull.Value;
                        }
                        else
                        {
                            dRow["CM_ADD_BINARY"] = (byte[])reader["CM_ADD_BINARY"];
                        }

                        dRow["CM_EDU_TXT"] = reader["CM_EDU_TXT"];
                        dRow["CM_GRADE_TXT"] = reader["CM_GRADE_TXT"];
                        dRow["CM_DUTY_TXT"] = reader["CM_DUTY_TXT"];
                        dRow["CM_POSITION_TXT"] = reader["CM_POSITION_TXT"];
                        dRow["CM_JOB_TYPE_TXT"] = reader["CM_JOB_TYPE_TXT"];
                        dRow["CM_JOB_DUTY_TXT"] = reader["CM_JOB_DUTY_TXT"];
                        dRow["CM_TYPE_TXT"] = reader["CM_TYPE_TXT"];
                        dRow["CM_TYPE_SUB_TXT"] = reader["CM_TYPE_SUB_TXT"];
                        dRow["CM_STATUS_TXT"] = reader["CM_STATUS_TXT"];
                        dRow["CM_GIFT_TXT"] = reader["CM_GIFT_TXT"];
                        dRow["CM_CHRIST_FAMILY_RELATION_TXT"] = reader["CM_CHRIST_FAMILY_RELATION_TXT"];

                        dRow["CM_BIRTHDAYN"] = reader["CM_BIRTHDAYN"];
                        dRow["CM_BIRTHDAY"] = reader["CM_BIRTHDAY"];
                        dRow["EXT_CM_AGE"] = reader["EXT_CM_AGE"];
                        dRow["CM_ISCHRIST"] = reader["CM_ISCHRIST"];

                        // The label column gets a fixed text only when CM_ISCHRIST holds true.
                        // Null and false both leave it empty.
                        if ((dRow["CM_ISCHRIST"] as bool?) == true)
                        {
                            dRow["CM_ISCHRIST_TXT"] = "인증";
                        }
                        else
                        {
                            dRow["CM_ISCHRIST_TXT"] = "";
                        }
                        
                        // The full photo reference is built from App.StrChristianUrl, the path, a
                        // backslash and the file name, and only when both the path and the name
                        // are non-blank. Otherwise the existing value of the column is left as it
                        // was.
                        if (!string.IsNullOrWhiteSpace(reader["CM_PHOTO_ID_NAME"].ToString()) && !string.IsNullOrWhiteSpace(reader["CM_PHOTO_ID_PATH"].ToString())) {
                            dRow["EXT_CM_PIC_FULL"] = App.StrChristianUrl +
                                    reader["CM_PHOTO_ID_PATH"].ToString().Trim() + @"\" +
                                    reader["CM_PHOTO_ID_NAME"].ToString().Trim();
                        }
				        if (!string.IsNullOrWhiteSpace(reader["CM_PHOTO_SUB_NAME"].ToString()) && !string.IsNullOrWhiteSpace(reader["CM_PHOTO_SUB_PATH"].ToString())) {
                            dRow["EXT_CM_PIC_SUB_FULL"] = App.StrChristianUrl +
                                    reader["CM_PHOTO_SUB_PATH"].ToString().Trim() + @"\" +
                                    reader["CM_PHOTO_SUB_NAME"].ToString().Trim();
                        }

                        //우편번호조합
                        string qPOST = "";
                        // The postcode text is the zone code, followed by "(F-L)" when the older
                        // two-part code has any part. For example, zone Z with parts A and B gives
                        // "Z (A-B)". With only part L present, the text becomes "Z (-B)".
                        string qPOST1 = "";

                        if (reader["CM_POST_ZONECODE"] != null  && reader["CM_POST_ZONECODE"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_POST_ZONECODE"].ToString()))
                        {
                            qPOST = reader["CM_POST_ZONECODE"].ToString();
                        }
                        if (reader["CM_POST_NO_F"] != null && reader["CM_POST_NO_F"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_POST_NO_F"].ToString()))
                        {
                            qPOST1 = reader["CM_POST_NO_F"].ToString();
                        }
                        if (reader["CM_POST_NO_L"] != null && reader["CM_POST_NO_L"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_POST_NO_L"].ToString()))
                        {
                            qPOST1 = qPOST1 + "-" + reader["CM_POST_NO_L"].ToString();
                        }
                        if (!string.IsNullOrWhiteSpace(qPOST1))
                        {
                            qPOST = string.Format("{0} ({1})", qPOST, qPOST1);
                        }
                        //주소조합
                        string qPOST2 = "";

                        // The address text is CM_ADDRESS, or CM_ADDRESS_BUNJI when CM_ADDRESS is
                        // blank, with CM_STREET appended after a space. If the first two are
                        // blank, the result starts with a space.
                        if (reader["CM_ADDRESS"] != null && reader["CM_ADDRESS"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_ADDRESS"].ToString()))
                        {
                            qPOST2 = reader["CM_ADDRESS"].ToString();
                        }
                        else if (reader["CM_ADDRESS_BUNJI"] != null && reader["CM_ADDRESS_BUNJI"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_ADDRESS_BUNJI"].ToString()))
                        {
                            qPOST2 = reader["CM_ADDRESS_BUNJI"].ToString() ;
                        }
                        if (reader["CM_STREET"] != null && reader["CM_STREET"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(reader["CM_STREET"].ToString()))
                        {
                            qPOST2 = qPOST2 + " " + reader["CM_STREET"].ToString();
                        }


                        
                        // Both view columns are always overwritten, with empty strings when no
                        // parts were present.
                        dRow["EXT_VIEW_CM_POSTCODE"] = qPOST;
                        dRow["EXT_VIEW_CM_ADDR"] = qPOST2;


                        // A caller-supplied row is filled once and the loop ends. A new row is
                        // added to the table only while it is still Detached, so rows found by the
                        // CM_SEQ lookup are updated in place.
                        if (argGetRow != null) {
                            break;
                        }
                        else {
                            if (dRow.RowState == DataRowState.Detached)
                                christData.Tables["CHRIST_MEMBER"].Rows.Add(dRow);
                        }

                    }
                    // The read-only transaction is committed after all rows have been copied.
                    fbTransAction.Commit();
                    //Close
                    if (!reader.IsClosed) {
                        reader.Close(); reader.Dispose();reader = null;
                    }
                }
                catch (Exception sqlDbEx) {
                    
                    // On failure, the transaction is rolled back and the connection closed. The
                    // message and the full select text are appended to a fixed log file, and the
                    // error is rethrown with the original exception kept as its inner exception.
                    fbTransAction.Rollback();
                    
                    if (fbConnection.State != ConnectionState.Closed) {
                        fbConnection.Close();
                    }

                    System.IO.File.AppendAllText(@"c:\ucms-error.txt", "\n\n Command Error::" + DateTime.Now.ToShortDateString() + "\n"
                         + sqlDbEx.Message.ToString());

                    System.IO.File.AppendAllText(@"c:\ucms-error.txt", "\n\n Command Error::\n"
                        + cmdSelect.CommandText.ToString());

                    throw new Exception(sqlDbEx.Message, sqlDbEx);
                }
            }
            catch(Exception sqlEx) {
                // Every failure after Open, including the rethrow from the inner handler, is
                // wrapped again with a fixed message prefix. Callers therefore see the driver
                // message nested two levels deep.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n"+sqlEx.Message, sqlEx );
            }
            finally {
                //Close
                if (cmdSelect != null) {
                    // The select command and the connection are disposed whether or not the load
                    // succeeded. The connection is closed first if it is still open.
                    cmdSelect.Dispose();
                    cmdSelect = null;
                }

                if (fbConnection != null)
                {
                    if (fbConnection.State != ConnectionState.Closed)
                    {
                        fbConnection.Close();
                    }

                    fbConnection.Dispose();
                    fbConnection = null;
                }
            }

            // The result is the COUNT, 1 for a CM_SEQ lookup, or 0, regardless of how many rows
            // the ROWS window actually returned.
            return tempGetRows;
        }

        /// <summary>
        /// 정수 값을 쿼리용 문자열로 변환
        /// </summary>
        private static string fSqlInteger(object value)
        {
            // Normalizes a value to integer text before it goes into SQL. Leading and trailing
            // spaces and a sign are allowed, so " +42 " gives "42". Decimals such as "3.5" and
            // empty or null input throw FormatException, and values beyond the long range throw
            // OverflowException.
            return long.Parse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// AND / OR 연산자 변환
        /// </summary>
        private static string fSqlAndOr(object value)
        {
            // A null value becomes an empty string, which does not match either keyword and so
            // ends in the exception below.
            string op = (Convert.ToString(value, CultureInfo.InvariantCulture) ?? "").Trim();
            // The match ignores case and surrounding spaces, so " or " returns "OR". Only these
            // two keywords are ever returned into the SQL text.
            if (op.Equals("OR", StringComparison.OrdinalIgnoreCase)) return "OR";
            if (op.Equals("AND", StringComparison.OrdinalIgnoreCase)) return "AND";
            throw new FormatException("AND / OR 값이 올바르지 않습니다: " + op);
        }

	#endregion

       
    }
}
