/*
 * Reads and writes rows of christ_attend_history in a Firebird database, one attendance record per
 * member, date and worship type. fWorship_Attend_Select lists members left-joined to their record
 * for one date and worship type, and copies each result row into a caller's DataTable or a single
 * DataRow; members with no record come back with a blank CAH_LV_SEQ. mChrist_Attend_UpateToInsert
 * takes such a row and inserts when CAH_LV_SEQ is blank, or otherwise updates by date, worship
 * type and member. Both methods get a connection from dbConDataHelper and run one command inside a
 * transaction. Both wrap any failure with a fixed database message and dispose the command and
 * connection in finally.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using System.Text;

using FirebirdSql.Data.FirebirdClient;
using System.Data.SqlClient;

using DevExpress.Office;
using DevExpress.Xpf.Core;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Printing;
using System.Data.Common;
using System.Windows;
using System.Security.Cryptography;
using System.Security.AccessControl;

using System.Management;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region :Infra_Christ:   DbCmd::   

        #region protected internal int mChrist_Attend_UpateToInsert(DataRow dtRow)    // 출석 자료 등록 또는 수정
        /// <summary>
        /// Saves one attendance row. The row's columns must use the names that
        /// fWorship_Attend_Select writes. A blank CAH_LV_SEQ means no record exists yet, because
        /// the select's outer join leaves it null for such members. It returns -1 unless
        /// ExecuteScalar yields a value.
        /// </summary>
        protected internal int mChrist_Attend_UpateToInsert(DataRow dtRow)
        {
            // A null row is rejected before any connection is obtained.
            if (dtRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }

            // 리턴 값..
            int iRet = -1;

            // The connection is cast straight to FbConnection, so the helper must hand back a
            // Firebird connection or the cast throws here, outside the try block.
            FbConnection con = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand cmd = con.CreateCommand();
            cmd.CommandType = CommandType.Text;

            string sqlQry = "";

            #region  sqlQry --> 입력...
            // A blank CAH_LV_SEQ selects the insert branch. The update branch instead matches on
            // date, worship type and member, so it needs the record to exist already.
            if (string.IsNullOrWhiteSpace(dtRow["CAH_LV_SEQ"].ToString()))
            {
                #region 등록 처리 테이블
                string chkUserTime = "";
                string chkUserTimeParam = "";
                // The accept-time column and its parameter are added only when the row carries a
                // non-blank time. Otherwise the column is left out of the insert, and the table's
                // own default or null applies.
                if (!string.IsNullOrWhiteSpace(dtRow["CAH_ACCEPT_TIME"].ToString()))
                {
                    chkUserTime = ", cah_accept_time";
                    chkUserTimeParam = ", @at_time";
                }
                // {0} and {1} receive either both time fragments or two empty strings, so the
                // column list and the value list keep the same length. cah_lv_seq is written as
                // the literal 7, and comment, sort number and deleted flag get null, 0 and 0.
                sqlQry = string.Format(@"
insert into  christ_attend_history
(     cah_lv_seq , cah_accept_year , cah_accept_date {0} , cah_check_type, cah_check_user, cah_chk_attend_7
	, cah_worwhip_type, cah_worwhip_type_name
	, cah_cm_seq , cah_cm_name 
	, cah_comment , cah_sort_no , cah_deleted, cah_reg_admin_seq
)
values
( 7, @at_year , @at_date {1} , @at_type, @at_cuser, @at7 , @w_seq, @w_name, @cm_seq , @cm_name , null ,  0 , 0 , @cah_reg_admin_seq ) "
, chkUserTime, chkUserTimeParam);


                // 등록
                cmd.Parameters.Add("@at_year", FbDbType.Integer).Value = dtRow["CAH_ACCEPT_YEAR"];
                // The insert binds its parameters from the row columns by name. A column missing
                // from the row's table throws before any SQL runs.
                cmd.Parameters.Add("@at_date", FbDbType.Date).Value = dtRow["CAH_ACCEPT_DATE"];

                if (!string.IsNullOrWhiteSpace(chkUserTimeParam))
                {
                    cmd.Parameters.Add("@at_time", FbDbType.Time).Value = dtRow["CAH_ACCEPT_TIME"]; 
                }

                cmd.Parameters.Add("@at_type", FbDbType.VarChar).Value = dtRow["CAH_CHECK_TYPE"]; // cd_code
                cmd.Parameters.Add("@at_cuser", FbDbType.VarChar).Value = dtRow["CAH_CHECK_USER"]; // cd_code
                // Only the seventh attendance flag is written. The other eleven flags are left to
                // the table, and the select reads them back as 0 through COALESCE when null.
                cmd.Parameters.Add("@at7", FbDbType.Boolean).Value = dtRow["CAH_CHK_ATTEND_7"];

                cmd.Parameters.Add("@w_seq", FbDbType.Integer).Value = dtRow["CAH_WORWHIP_TYPE"]; // CD_SEQ;
                // The worship type name is always stored as null here; the select shows a name
                // joined from CHRIST_CODE by worship type.
                cmd.Parameters.Add("@w_name", FbDbType.VarChar).Value = DBNull.Value; // CD_TEXT;

                cmd.Parameters.Add("@cm_seq", FbDbType.BigInt).Value = dtRow["CAH_CM_SEQ"];
                cmd.Parameters.Add("@cm_name", FbDbType.VarChar).Value = dtRow["CAH_CM_NAME"];

                // The registering admin column is filled from the row's CAH_REG_CM_SEQ column, not
                // from a CAH_REG_ADMIN_SEQ column.
                cmd.Parameters.Add("@cah_reg_admin_seq", FbDbType.Integer).Value = dtRow["CAH_REG_CM_SEQ"];
                #endregion;
            }
            else
            {
                // The update rewrites time, check type, check user, the seventh flag and the
                // member name, and stamps the modification time on the server. If no record
                // matches the date, worship type and member, zero rows change and no error is
                // raised.
                sqlQry = string.Format(@"
update christ_attend_history
set
     cah_accept_time = @at_time
    ,cah_check_type =  @at_type
    ,cah_check_user =  @at_cuser
    ,cah_chk_attend_7 = @at7
    ,cah_cm_name = @cm_name
    ,cah_mody_datetime = current_timestamp
    ,cah_mod_admin_seq = @cah_mod_admin_seq

where (
    cah_accept_date = @at_date
    and cah_worwhip_type = @w_seq
    and cah_cm_seq = @cm_seq
)
 ");


                #region 수정하기..::

                // Here the time is bound even when blank, so an empty time in the row clears
                // cah_accept_time instead of keeping the stored value.
                cmd.Parameters.Add("@at_time", FbDbType.Time).Value = dtRow["CAH_ACCEPT_TIME"];  // cah_accept_time, 
                cmd.Parameters.Add("@at_type", FbDbType.VarChar).Value = dtRow["CAH_CHECK_TYPE"];  // cd_code
                cmd.Parameters.Add("@at_cuser", FbDbType.VarChar).Value = dtRow["CAH_CHECK_USER"]; // cd_code
                cmd.Parameters.Add("@at7", FbDbType.Boolean).Value = dtRow["CAH_CHK_ATTEND_7"]; // CAH_CHK_ATTEND_7
                // The modifying admin comes from CAH_MOD_ADMIN_SEQ, while the insert takes its
                // admin value from CAH_REG_CM_SEQ.
                cmd.Parameters.Add("@cah_mod_admin_seq", FbDbType.Integer).Value = dtRow["CAH_MOD_ADMIN_SEQ"];

                cmd.Parameters.Add("@at_date", FbDbType.Date).Value = dtRow["CAH_ACCEPT_DATE"];
                cmd.Parameters.Add("@w_seq", FbDbType.Integer).Value = dtRow["CAH_WORWHIP_TYPE"]; // CD_SEQ;
                
                cmd.Parameters.Add("@cm_seq", FbDbType.BigInt).Value = dtRow["CAH_CM_SEQ"];
                cmd.Parameters.Add("@cm_name", FbDbType.VarChar).Value = dtRow["CAH_CM_NAME"];
                #endregion
            }

            #endregion

            // Both branches share one command, whose parameters were added above in the order
            // their branch needs.
            cmd.CommandText = sqlQry;

            try
            {
                // This helper is called with the connection and the configured server type. It
                // must leave the connection open, because BeginTransaction on the next line fails
                // on a closed connection.
                CommUtility.fClose_mSystem_DbConnect(con, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = con.BeginTransaction();
                cmd.Transaction = trans;
                try
                {
                    // iRet leaves -1 only when ExecuteScalar returns a non-null value. That value
                    // must be a boxed int, or the cast throws and the transaction is rolled back.
                    object retFbVal = cmd.ExecuteScalar();
                    if (retFbVal != null)
                    {
                        iRet = (int)retFbVal;
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // A failed statement is rolled back before rethrowing, so a half-applied write
                    // is never committed.
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including SQL errors rethrown from the inner catch, reaches the
                // caller with this fixed message prefixed and the original exception kept as the
                // inner exception.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // The command and connection are released whether the write succeeded or threw,
                // and the connection is closed only if it is not already closed.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (con != null)
                {
                    if (con.State != ConnectionState.Closed)
                    {
                        con.Close();
                    }
                    con.Dispose();
                    con = null;
                }
            }


            // This is reached only after a successful commit. It sets CAH_LV_SEQ to the same 7 the
            // insert wrote, so saving this row again takes the update branch instead of inserting
            // a duplicate.
            if (string.IsNullOrWhiteSpace(dtRow["CAH_LV_SEQ"].ToString()))
            {
                dtRow["CAH_LV_SEQ"] = 7; // CAH_LV_SEQ
            }

            return iRet;
        }
        #endregion


        #region protected internal int fWorship_Attend_Select(DataTable dtList, DataRow dtRow, bool isMultiRow, DateTime argDate, int arg_wseq, bool? arg_Validaed, bool? argWithAttend, ...)   // 출석 조회
        /// <summary>
        /// Lists every member with that member's attendance record for argDate and worship type
        /// arg_wseq, narrowed by the optional filters. If dtList is null, each result row
        /// overwrites dtRow in turn; otherwise new rows are appended to dtList. isMultiRow false
        /// limits the query to one row, and the method returns 1 after any successful read, even
        /// one that finds no rows.
        /// </summary>
        protected internal int fWorship_Attend_Select(DataTable dtList, DataRow dtRow, bool isMultiRow, DateTime argDate, int arg_wseq, bool? arg_Validaed, bool? argWithAttend
            , string argSearchFilter, string argSearchChristType, string argSearchChristTypeSub, string argSearchAttend_CheckUserType)
        {

            // 리턴 값..
            int iRet = -1;
            // 테이블이 전부 널일경우, 튕김...
            if (dtList == null && dtRow == null)
            {
                // At least one target is needed, because the read loop writes either into dtList
                // or into dtRow.
                throw new Exception("입력할 데이터 테이블이 없습니다."); // hard coding 으로 어쩔 수 없이..
            }

            // The age computation below reads today's date twice: as the solar date for one
            // birthday code and as Korean lunisolar year, month and day for the other.
            System.DateTime TODAY = get_ToDay();
            System.Globalization.KoreanLunisolarCalendar kCal = new System.Globalization.KoreanLunisolarCalendar();
            // Month and day are zero-padded to two digits, so their concatenation matches the
            // four-digit month-day taken from the stored birthday.
            string today_str = kCal.GetYear(TODAY).ToString();
            string today_mm_str = kCal.GetMonth(TODAY).ToString("00");
            string today_dd_str = kCal.GetDayOfMonth(TODAY).ToString("00");

            StringBuilder sbSqlQuery = new StringBuilder();
            // Without isMultiRow, Firebird's FIRST 1 returns only the first row in the ORDER BY
            // sequence. This suits the single-DataRow target.
            sbSqlQuery.Append(" SELECT " + (isMultiRow ? "" : "FIRST 1") 
                + " CAH.CAH_LV_SEQ, CAH.CAH_ACCEPT_YEAR, CAH.CAH_ACCEPT_DATE, CAH.CAH_ACCEPT_TIME ");
            sbSqlQuery.Append(" , CAH.CAH_WORWHIP_TYPE, CC_WTYPE.CD_TEXT CAH_WORWHIP_TYPE_NAME ");
            sbSqlQuery.Append(" , CAH.CAH_CHECK_TYPE, CC_CHECK.CD_TEXT CAH_CHECK_TYPE_TXT ");
            sbSqlQuery.Append(" , CAH.CAH_CHECK_USER, CC_CHECK_USR.CD_TEXT CAH_CHECK_USER_TXT ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_1, 0) AS CAH_CHK_ATTEND_1 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_2, 0) AS CAH_CHK_ATTEND_2 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_3, 0) AS CAH_CHK_ATTEND_3 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_4, 0) AS CAH_CHK_ATTEND_4 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_5, 0) AS CAH_CHK_ATTEND_5 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_6, 0) AS CAH_CHK_ATTEND_6 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_7, 0) AS CAH_CHK_ATTEND_7 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_8, 0) AS CAH_CHK_ATTEND_8 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_9, 0) AS CAH_CHK_ATTEND_9 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_10, 0) AS CAH_CHK_ATTEND_10 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_11, 0) AS CAH_CHK_ATTEND_11 ");
            sbSqlQuery.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_12, 0) AS CAH_CHK_ATTEND_12 ");
            sbSqlQuery.Append(" , CM.CM_SEQ AS CM_SEQ, CM.CM_NAME AS CM_NAME, CM.CM_CODE AS CM_CODE ");
            sbSqlQuery.Append(" , CAH.CAH_WORWHIP_TYPE, CAH.CAH_WORWHIP_TYPE_NAME  ");
            sbSqlQuery.Append(" , CAH.CAH_COMMENT, CAH.CAH_SORT_NO  ");
            sbSqlQuery.Append(" , CAH.CAH_REGISTER_DATETIME,CAH.CAH_MODY_DATETIME,CAH.CAH_REG_CM_SEQ,CAH.CAH_REG_ADMIN_SEQ,CAH.CAH_MOD_CM_SEQ,CAH.CAH_MOD_ADMIN_SEQ,COALESCE(CAH.CAH_DELETED,0) AS CAH_DELETED  ,CAH.CAH_ADD_INT1,CAH.CAH_ADD_INT2,CAH.CAH_ADD_INT3,CAH.CAH_ADD_BIG,CAH.CAH_ADD_VAR1,CAH.CAH_ADD_VAR2,CAH.CAH_ADD_VAR3  ");
            sbSqlQuery.Append(" , CAH.CAH_ADD_BOL1, CAH.CAH_ADD_BOL2  ");
            sbSqlQuery.Append(" , CM.CM_DUTY_TXT,  CM.CM_GENDER,  CM.CM_HP_NO_F,  CM.CM_HP_NO_M,  CM.CM_HP_NO_L,  CM.CM_ADDRESS, CM_STREET, CM.CM_ADDRESS_BUNJI, CM.CM_STREET, CM.CM_ADD_VAR1 ");
            sbSqlQuery.Append(" , CM.CM_TYPE_SUB, CCA.CD_TEXT AS CM_TYPE_SUB_TXT, CM_ISCHRIST  ");
            sbSqlQuery.Append(" , CM.CM_ISCHRIST, case when (CM.CM_ISCHRIST = 1) then '인증' else '미인증' end  CM_ISCHRIST_TXT  ");
            // cm_birthdayn is read as eight digits, year then month then day, and re-joined with
            // hyphens into CM_BIRTHDAY.
            sbSqlQuery.Append(" , substring(cm.cm_birthdayn from 1 for 4 ) || '-' || substring(cm.cm_birthdayn from 5 for 2 ) || '-' || substring(cm.cm_birthdayn from 7 for 2 ) as CM_BIRTHDAY ");
            sbSqlQuery.Append(" , CM.CM_BIRTHDAYN, CM.CM_BIRTHDAY_CODE, CC_BIRTHDAY.cd_text as CM_BIRTHDAY_TYPE ");

            // The age is computed in SQL with today's values pasted in as literals. With today's
            // MMdd 0315, read as 315, and stored month-day 0310, the difference 5 is positive, so
            // the age is the current year minus the stored year. With stored 0320 the difference
            // is -5 and one more year is subtracted. Code BT10010 uses the solar date, BT10020 the
            // lunisolar one, and any other code or a null birthday gives null.
            sbSqlQuery.Append(" \r\n"
            + ", case when (CM.cm_birthdayn is not null) then (\r\n"
            + "    case when (CC_BIRTHDAY.cd_code ='BT10010') then (\r\n"
            + "            case when (" + TODAY.ToString("MMdd")
            + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n"
            + "                 then (" + TODAY.ToString("yyyy") 
            + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n"
            + "                 else (" + TODAY.ToString("yyyy")
            + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n"
            + "            end\r\n"
            + "         )\r\n"
            + "         when (CC_BIRTHDAY.cd_code ='BT10020') then (\r\n"
            + "            case when (" + today_mm_str + today_dd_str
            + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n"
            + "                 then (" + today_str + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n"
            + "                 else (" + today_str
            + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n"
            + "            end\r\n"
            + "         )\r\n"
            + "         else null\r\n"
            + "     end\r\n"
            + "    )\r\n"
            + "    else null\r\n"
            + "   end\r\n"
            + "EXT_CM_AGE ");

            // CHRIST_MEMBER is the driving table, so every member that passes the WHERE filters
            // appears once per matching attendance record, or once with null attendance columns
            // when there is none.
            sbSqlQuery.Append(" FROM CHRIST_MEMBER CM "); // 기본 따라감..
            sbSqlQuery.Append("   LEFT JOIN CHRIST_CODE CCA ON (CCA.CD_SEQ = CM.CM_TYPE_SUB) ");
            sbSqlQuery.Append("   LEFT JOIN CHRIST_CODE CC_BIRTHDAY ON (CM.cm_birthday_code = CC_BIRTHDAY.cd_seq) ");

            // The date and worship type sit in the ON clause rather than in WHERE. Members without
            // a record for that date and type are therefore kept with nulls instead of being
            // dropped.
            sbSqlQuery.Append("   LEFT OUTER JOIN CHRIST_ATTEND_HISTORY CAH ON ( CM.CM_SEQ = CAH.CAH_CM_SEQ  "
                + " AND (CAH.CAH_ACCEPT_DATE = @wdate  and cah.cah_worwhip_type = @wtype )) ");
            sbSqlQuery.Append("    LEFT JOIN CHRIST_CODE CC_WTYPE ON (CAH.CAH_WORWHIP_TYPE = CC_WTYPE.CD_SEQ) ");
            sbSqlQuery.Append("    LEFT JOIN CHRIST_CODE CC_CHECK ON (CAH.CAH_CHECK_TYPE = CC_CHECK.CD_CODE) ");
            sbSqlQuery.Append("    LEFT JOIN CHRIST_CODE CC_CHECK_USR ON (CAH.CAH_CHECK_USER = CC_CHECK_USR.CD_CODE) ");

            // whereS starts as WHERE and becomes AND after the first clause is added. Each clause
            // is wrapped in parentheses so its internal ORs cannot combine with the other filters.
            string whereS = " WHERE ";
            List<KeyValuePair<string, object>> whereParams = new List<KeyValuePair<string, object>>();
            // argSearchFilter must not be null, since Trim is called on it directly. Stripping
            // quotes is used only for this emptiness test; the parameter receives the filter
            // unchanged.
            if (!string.IsNullOrWhiteSpace(argSearchFilter.Trim().Replace("'", "")))
            {
                string whereSf = " CM.CM_CODE CONTAINING @sfilter " 
                    + " OR CM.CM_NAME CONTAINING @sfilter "
                    + " OR CM.CM_NAME_FAST CONTAINING @sfilter "
                    + " OR CM.CM_NAME_LAST CONTAINING @sfilter "
                    + " OR CAST ( CM.CM_BIRTHDAY AS VARCHAR(16)) CONTAINING @sfilter "
                    + " OR CM.CM_TEL_NO CONTAINING @sfilter "
                    + " OR  ((CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L) CONTAINING @sfilter) "
                    + " OR  CM.CM_HP_NO_F CONTAINING @sfilter "
                    + " OR  CM.CM_HP_NO_M CONTAINING @sfilter "
                    + " OR  CM.CM_HP_NO_L CONTAINING @sfilter "
                    + " OR  ((CM.CM_EMAIL_ID || '@' || CM.CM_EMAIL_DOMAIN) CONTAINING @sfilter) "
                    + " OR  CM.CM_EMAIL_ID CONTAINING @sfilter "
                    + " OR  CM.CM_EMAIL_DOMAIN CONTAINING @sfilter ";
                whereParams.Add(new KeyValuePair<string, object>("@sfilter", argSearchFilter));
                // CONTAINING is Firebird's case-insensitive substring match, so the filter matches
                // any part of code, names, birthday, phone numbers or e-mail.
                sbSqlQuery.Append(whereS + "(" + whereSf + ")");  whereS = " AND ";
            }
            if (argWithAttend.HasValue)
            {
                string whereSf = "";
                // 출석, 미출석 선택사항처리
                if (argWithAttend == true)
                {
                    whereSf = "CAH.CAH_CHK_ATTEND_7 = 1";
                }
                else
                {
                    // Not-attended also covers members with no record at all, because the outer
                    // join leaves CAH_CHK_ATTEND_7 null for them.
                    whereSf = "CAH.CAH_CHK_ATTEND_7 IS NULL OR CAH.CAH_CHK_ATTEND_7=0";
                }
                sbSqlQuery.Append(whereS + "(" + whereSf + ")"); whereS = " AND ";
            }
            if (arg_Validaed.HasValue)
            {
                string whereSf = "";
                // 인증, 미인증 선택사항처리
                if (arg_Validaed == true)
                {
                    whereSf = "CM.CM_ISCHRIST = 1";
                }
                else
                {
                    // Unverified likewise includes members whose CM_ISCHRIST is null as well as 0.
                    whereSf = "CM_ISCHRIST IS NULL OR CM_ISCHRIST=0";
                }
                sbSqlQuery.Append(whereS + "(" + whereSf + ")"); whereS = " AND ";
            }
            // The remaining three filters apply only when non-null and non-blank, and each adds
            // one bound parameter to whereParams.
            if (argSearchChristType != null && !string.IsNullOrWhiteSpace(argSearchChristType.Trim().Replace("'", "")))
            {
                whereParams.Add(new KeyValuePair<string, object>("@stype", argSearchChristType));
                sbSqlQuery.Append(whereS + " (CM.CM_TYPE_TXT = @stype) "); whereS = " AND ";
            }
            if (argSearchChristTypeSub != null && !string.IsNullOrWhiteSpace(argSearchChristTypeSub.Trim().Replace("'", "")))
            {
                whereParams.Add(new KeyValuePair<string, object>("@stypesub", argSearchChristTypeSub));
                sbSqlQuery.Append(whereS + " (CM.CM_TYPE_SUB = @stypesub) "); whereS = " AND ";
            }
            if (argSearchAttend_CheckUserType != null && !string.IsNullOrWhiteSpace(argSearchAttend_CheckUserType.Trim().Replace("'", "")))
            {
                whereParams.Add(new KeyValuePair<string, object>("@scheck", argSearchAttend_CheckUserType));
                sbSqlQuery.Append(whereS + " (CAH.CAH_CHECK_TYPE = @scheck) "); whereS = " AND ";
            }
            // The stable order by code and name also decides which row FIRST 1 returns.
            sbSqlQuery.Append(" ORDER BY CM.CM_CODE, CM.CM_NAME ");

            // 자료 조회..
            FbConnection con = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand cmd = con.CreateCommand();
            cmd.CommandType = CommandType.Text;


            cmd.CommandText = sbSqlQuery.ToString();
            // The date is passed as a yyyy-MM-dd string to a Date parameter, and the worship type
            // as an integer. Both feed the join condition.
            cmd.Parameters.Add("@wdate", FbDbType.Date).Value = argDate.ToString("yyyy-MM-dd"); // present day initial 표현..
            cmd.Parameters.Add("@wtype", FbDbType.Integer).Value = arg_wseq;                       // worship type -> local param
            foreach (KeyValuePair<string, object> whereParam in whereParams)
            {
                // Every optional filter value is bound as VarChar, whatever the type of the column
                // it is compared with.
                cmd.Parameters.Add(whereParam.Key, FbDbType.VarChar).Value = whereParam.Value;
            }

            try
            {
                // As in the save method, the connection must be open after this call for the
                // transaction to begin.
                CommUtility.fClose_mSystem_DbConnect(con, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = con.BeginTransaction();
                cmd.Transaction = trans;
                try
                {
                    FbDataReader myReader = cmd.ExecuteReader(System.Data.CommandBehavior.Default);
                    while (myReader.Read())
                    {
                        DataRow dataRow;
                        // With no list, every row is written into the same dtRow. With several
                        // result rows, the last one read is what remains.
                        if(dtList == null)
                        {
                            dataRow = dtRow;
                        }
                        else
                        {
                            dataRow = dtList.NewRow();
                        }

                        // Every loaded row starts with CAH_GRID_CHECKED false, whatever was stored
                        // in the database.
                        dataRow["CAH_GRID_CHECKED"] = false;

                        dataRow["CAH_LV_SEQ"] = myReader["CAH_LV_SEQ"];
                        dataRow["CAH_ACCEPT_YEAR"] = myReader["CAH_ACCEPT_YEAR"];
                        dataRow["CAH_ACCEPT_DATE"] = myReader["CAH_ACCEPT_DATE"];

                        dataRow["CAH_CHK_ATTEND_1"] = myReader["CAH_CHK_ATTEND_1"];
                        dataRow["CAH_CHK_ATTEND_2"] = myReader["CAH_CHK_ATTEND_2"];
                        dataRow["CAH_CHK_ATTEND_3"] = myReader["CAH_CHK_ATTEND_3"];
                        dataRow["CAH_CHK_ATTEND_4"] = myReader["CAH_CHK_ATTEND_4"];
                        dataRow["CAH_CHK_ATTEND_5"] = myReader["CAH_CHK_ATTEND_5"];
                        dataRow["CAH_CHK_ATTEND_6"] = myReader["CAH_CHK_ATTEND_6"];
                        dataRow["CAH_CHK_ATTEND_7"] = myReader["CAH_CHK_ATTEND_7"];
                        dataRow["CAH_CHK_ATTEND_8"] = myReader["CAH_CHK_ATTEND_8"];
                        dataRow["CAH_CHK_ATTEND_9"] = myReader["CAH_CHK_ATTEND_9"];
                        dataRow["CAH_CHK_ATTEND_10"] = myReader["CAH_CHK_ATTEND_10"];
                        dataRow["CAH_CHK_ATTEND_11"] = myReader["CAH_CHK_ATTEND_11"];
                        dataRow["CAH_CHK_ATTEND_12"] = myReader["CAH_CHK_ATTEND_12"];

                        // The member seq, name and code come from CHRIST_MEMBER, not from the
                        // attendance record. They are therefore filled even when no record exists,
                        // which the insert branch of the save method needs.
                        dataRow["CAH_CM_SEQ"] = myReader["CM_SEQ"];
                        dataRow["CAH_CM_NAME"] = myReader["CM_NAME"];
                        dataRow["CAH_CM_CODE"] = myReader["CM_CODE"];

                        dataRow["CAH_CM_ISCHRIST"] = myReader["CM_ISCHRIST"];
                        dataRow["CAH_CM_ISCHRIST_TXT"] = myReader["CM_ISCHRIST_TXT"];

                        dataRow["CAH_ORG_ID"] = System.DBNull.Value;
                        // The organisation name is taken from CM_ADD_VAR1, and the organisation
                        // and position ids are cleared to DBNull.
                        dataRow["CAH_ORG_NAME"] = myReader["CM_ADD_VAR1"];
                        dataRow["CAH_POSITION_ID"] = System.DBNull.Value;
                        dataRow["CAH_POSITION_NAME"] = System.DBNull.Value;
                        dataRow["CAH_WORWHIP_TYPE"] = myReader["CAH_WORWHIP_TYPE"];
                        dataRow["CAH_WORWHIP_TYPE_NAME"] = myReader["CAH_WORWHIP_TYPE_NAME"];

                        dataRow["CAH_COMMENT"] = myReader["CAH_COMMENT"];
                        dataRow["CAH_SORT_NO"] = myReader["CAH_SORT_NO"];

                        dataRow["CAH_REGISTER_DATETIME"] = myReader["CAH_REGISTER_DATETIME"];
                        dataRow["CAH_MODY_DATETIME"] = myReader["CAH_MODY_DATETIME"];
                        dataRow["CAH_REG_CM_SEQ"] = myReader["CAH_REG_CM_SEQ"];
                        dataRow["CAH_REG_ADMIN_SEQ"] = myReader["CAH_REG_ADMIN_SEQ"];
                        dataRow["CAH_MOD_CM_SEQ"] = myReader["CAH_MOD_CM_SEQ"];
                        dataRow["CAH_MOD_ADMIN_SEQ"] = myReader["CAH_MOD_ADMIN_SEQ"];
                        dataRow["CAH_DELETED"] = myReader["CAH_DELETED"];

                        dataRow["CAH_ADD_INT1"] = myReader["CAH_ADD_INT1"];
                        dataRow["CAH_ADD_INT2"] = myReader["CAH_ADD_INT2"];
                        dataRow["CAH_ADD_INT3"] = myReader["CAH_ADD_INT3"];
                        dataRow["CAH_ADD_BIG"] = myReader["CAH_ADD_BIG"];
                        dataRow["CAH_ADD_VAR1"] = myReader["CAH_ADD_VAR1"];
                        dataRow["CAH_ADD_VAR2"] = myReader["CAH_ADD_VAR2"];
                        dataRow["CAH_ADD_VAR3"] = myReader["CAH_ADD_VAR3"];
                        dataRow["CAH_ADD_BOL1"] = myReader["CAH_ADD_BOL1"];
                        dataRow["CAH_ADD_BOL2"] = myReader["CAH_ADD_BOL2"];

                        dataRow["CM_DUTY_TXT"] = myReader["CM_DUTY_TXT"];
                        dataRow["CM_GENDER"] = myReader["CM_GENDER"];
                        dataRow["CM_BIRTHDAY"] = myReader["CM_BIRTHDAY"];
                        dataRow["CM_HP_NO_F"] = myReader["CM_HP_NO_F"];
                        dataRow["CM_HP_NO_M"] = myReader["CM_HP_NO_M"];
                        dataRow["CM_HP_NO_L"] = myReader["CM_HP_NO_L"];

                        dataRow["CM_TYPE_SUB"] = myReader["CM_TYPE_SUB"];
                        dataRow["CM_TYPE_SUB_TXT"] = myReader["CM_TYPE_SUB_TXT"];
                        dataRow["CAH_ACCEPT_TIME"] = myReader["CAH_ACCEPT_TIME"];
                        dataRow["CAH_CHECK_TYPE"] = myReader["CAH_CHECK_TYPE"];
                        dataRow["CAH_CHECK_TYPE_TXT"] = myReader["CAH_CHECK_TYPE_TXT"];
                        dataRow["CAH_CHECK_USER"] = myReader["CAH_CHECK_USER"];
                        dataRow["CAH_CHECK_USER_TXT"] = myReader["CAH_CHECK_USER_TXT"];

                        string withCode_ADDR = "";
                        // The address falls back to CM_ADDRESS_BUNJI when CM_ADDRESS is null or
                        // blank, and becomes an empty string when both are empty.
                        if(myReader["CM_ADDRESS"] == System.DBNull.Value || string.IsNullOrWhiteSpace(myReader["CM_ADDRESS"].ToString()))
                        {
                            if(myReader["CM_ADDRESS_BUNJI"] != System.DBNull.Value 
                                && !string.IsNullOrWhiteSpace(myReader["CM_ADDRESS_BUNJI"].ToString()))
                            {
                                withCode_ADDR = myReader["CM_ADDRESS_BUNJI"].ToString();
                            }
                        }else
                        {
                            withCode_ADDR = myReader["CM_ADDRESS"].ToString();
                        }

                        dataRow["CM_ADDRESS"] = withCode_ADDR;
                        dataRow["CM_STREET"] = myReader["CM_STREET"];
                        dataRow["EXT_CM_AGE"] = myReader["EXT_CM_AGE"];

                        // Only a list target needs an explicit add; a dtRow target was filled in
                        // place.
                        if (dtList != null) {
                            dtList.Rows.Add(dataRow);
                        }                        
                    }
                    // iRet becomes 1 once the read loop ends, whether or not any row was read.
                    if (iRet != 1)
                    {
                        iRet = 1;
                    }
                    // The read-only transaction is committed before the reader is closed and
                    // disposed.
                    trans.Commit();
                    if (!myReader.IsClosed)
                    {
                        myReader.Close();
                        myReader.Dispose();
                        myReader = null;
                    }
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Failures while reading, including SQL and column-mapping errors, reach the
                // caller with the same fixed database message prefixed.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (con != null)
                {
                    if (con.State != ConnectionState.Closed)
                    {
                        con.Close();
                    }
                    con.Dispose();
                    con = null;
                }
            }
            // This is reached only on success, so the caller sees 1 here; every failure surfaces
            // as an exception instead.
            return iRet;
        }
        #endregion

        #endregion
    }
}
