/*
 * Loads attendance-history rows joined to church member data from a Firebird database, either into
 * a DataSet table or into a single DataRow the caller supplies. The one method builds one SELECT
 * with member columns, attendance flags defaulted to 0, a formatted birthday, and an age computed
 * from today's solar or lunar date. Optional date, text, attendance and type filters are added,
 * and every user value is bound as an FbParameter. It then runs the reader inside a transaction,
 * copies each row into the target, commits, and in every path disposes the command and closes the
 * connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.Common;

using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Returns 1 when at least one result row was copied and -1 when the query returned
        /// nothing; at least one of argFillDataSet and argRow must be non-null. argAryAcceptDate
        /// limits which history rows join, argSearchFilter is matched as a substring across many
        /// member fields, argWithAttend picks attended, not attended or no filter, and the two type
        /// arguments narrow by member type text and sub-type.
        /// </summary>
        protected internal int mChrist_Attend_Select(DataSet argFillDataSet, DataRow argRow, ArrayList argAryAcceptDate, string argSearchFilter, bool? argWithAttend, string argSearchChristType, string argSearchChristTypeSub)
        {
            // Stays -1 unless the read loop copies a row.
            int result = -1;

            // With no target there is nowhere to copy, so this throws before any SQL is built or
            // the connection is touched.
            if (argFillDataSet == null && argRow == null) { throw new Exception("입력할 데이터 테이블이 없습니다."); }

            // Both age branches use this single value from get_ToDay, and the lunar parts below
            // are derived from it too, so the solar and lunar comparisons refer to the same
            // moment.
            DateTime today = get_ToDay();
            KoreanLunisolarCalendar lunar = new KoreanLunisolarCalendar();
            string yearLunar = lunar.GetYear(today).ToString();
            // Month and day are zero-padded to two digits so that monthLunar + dateLunar forms an
            // MMdd number, such as 03 and 05 giving 0305, in the same shape as the solar
            // today.ToString("MMdd").
            string monthLunar = lunar.GetMonth(today).ToString("00");
            string dateLunar = lunar.GetDayOfMonth(today).ToString("00");

            // Parameters are collected while the SQL text grows and attached only after the text
            // is complete, so each placeholder appended to sql needs exactly one entry here.
            List<FbParameter> sqlParams = new List<FbParameter>();

            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT CAH.CAH_LV_SEQ, CAH.CAH_ACCEPT_YEAR, CAH.CAH_ACCEPT_DATE ");
            // Flags default to 0 because the history join is outer. A member with no matching
            // history still yields one row with all CAH columns NULL, and COALESCE turns those
            // flags into 0 for the grid.
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_1, 0) AS CAH_CHK_ATTEND_1 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_2, 0) AS CAH_CHK_ATTEND_2 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_3, 0) AS CAH_CHK_ATTEND_3 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_4, 0) AS CAH_CHK_ATTEND_4 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_5, 0) AS CAH_CHK_ATTEND_5 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_6, 0) AS CAH_CHK_ATTEND_6 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_7, 0) AS CAH_CHK_ATTEND_7 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_8, 0) AS CAH_CHK_ATTEND_8 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_9, 0) AS CAH_CHK_ATTEND_9 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_10, 0) AS CAH_CHK_ATTEND_10 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_11, 0) AS CAH_CHK_ATTEND_11 ");
            sql.Append(" , COALESCE(CAH.CAH_CHK_ATTEND_12, 0) AS CAH_CHK_ATTEND_12 ");
            sql.Append(" , CM.CM_SEQ AS CM_SEQ, CM.CM_NAME AS CM_NAME ");
            sql.Append(" , CAH.CAH_WORWHIP_TYPE, CAH.CAH_WORWHIP_TYPE_NAME  ");
            sql.Append(" , CAH.CAH_COMMENT, CAH.CAH_SORT_NO  ");
            sql.Append(" , CAH.CAH_REGISTER_DATETIME,CAH.CAH_MODY_DATETIME,CAH.CAH_REG_CM_SEQ,CAH.CAH_REG_ADMIN_SEQ,CAH.CAH_MOD_CM_SEQ,CAH.CAH_MOD_ADMIN_SEQ,COALESCE(CAH.CAH_DELETED,0) AS CAH_DELETED  ,CAH.CAH_ADD_INT1,CAH.CAH_ADD_INT2,CAH.CAH_ADD_INT3,CAH.CAH_ADD_BIG,CAH.CAH_ADD_VAR1,CAH.CAH_ADD_VAR2,CAH.CAH_ADD_VAR3  ");
            sql.Append(" , CAH.CAH_ADD_BOL1, CAH.CAH_ADD_BOL2  ");
            sql.Append(" , CM.CM_DUTY_TXT,  CM.CM_GENDER,  CM.CM_HP_NO_F,  CM.CM_HP_NO_M,  CM.CM_HP_NO_L,  CM.CM_ADDRESS, CM_STREET, CM.CM_ADDRESS_BUNJI, CM.CM_STREET, CM.CM_ADD_VAR1 ");
            sql.Append(" , CM.CM_TYPE_SUB, CCA.CD_TEXT AS CM_TYPE_SUB_TXT  ");
            // cm_birthdayn is read as an 8-character yyyyMMdd string, so 19800320 becomes
            // 1980-03-20. A NULL cm_birthdayn makes the whole concatenation NULL.
            sql.Append(" , substring(cm.cm_birthdayn from 1 for 4 ) || '-' || substring(cm.cm_birthdayn from 5 for 2 ) || '-' || substring(cm.cm_birthdayn from 7 for 2 ) as CM_BIRTHDAY ");
            sql.Append(" , CM.CM_BIRTHDAYN, CM.CM_BIRTHDAY_CODE, CC_BIRTHDAY.cd_text as CM_BIRTHDAY_TYPE ");
            // Age is computed in SQL, with today's values inserted as numeric literals. The code
            // row joined through cm_birthday_code picks the calendar: BT10010 compares against the
            // solar MMdd and year, and BT10020 against the lunar ones. Any other code, or a NULL
            // birthday, yields NULL. Example: with solar today 0315 of 2024 and birthday 19800320,
            // 315 - 320 = -5 is not above 0, so the age is 2024 - 1980 - 1 = 43. With birthday
            // 19800310, 315 - 310 = 5, giving 44.
            sql.Append(" \r\n" +
                ", case when (CM.cm_birthdayn is not null) then (\r\n" +
                "    case when (CC_BIRTHDAY.cd_code ='BT10010') then (\r\n" +
                "            case when (" + today.ToString("MMdd") + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n" +
                "                 then (" + today.ToString("yyyy") + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n" +
                "                 else (" + today.ToString("yyyy") + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n" +
                "            end\r\n" +
                "         )\r\n" +
                "         when (CC_BIRTHDAY.cd_code ='BT10020') then (\r\n" +
                "            case when (" + monthLunar + dateLunar + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n" +
                "                 then (" + yearLunar + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n" +
                "                 else (" + yearLunar + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n" +
                "            end\r\n" +
                "         )\r\n" +
                "         else null\r\n" +
                "     end\r\n" +
                "    )\r\n" +
                "    else null\r\n" +
                "   end\r\n");
            // The alias must follow the CASE directly, because the read loop looks the column up
            // by this name.
            sql.Append("EXT_CM_AGE ");
            // The member table drives the query, so each member appears at least once. The
            // code-table joins are left joins, so a missing sub-type or birthday code leaves those
            // text columns NULL instead of dropping the member.
            sql.Append(" FROM CHRIST_MEMBER CM ");
            sql.Append("   LEFT JOIN CHRIST_CODE CCA ON (CCA.CD_SEQ = CM.CM_TYPE_SUB) ");
            sql.Append("   LEFT JOIN CHRIST_CODE CC_BIRTHDAY ON (CM.cm_birthday_code = CC_BIRTHDAY.cd_seq) ");

            // With no date list, every history row of a member joins, giving one result row per
            // history row, or one row with NULL history columns.
            if ((argAryAcceptDate == null) || (argAryAcceptDate.Count == 0))
            {
                sql.Append("    LEFT OUTER JOIN CHRIST_ATTEND_HISTORY CAH ON ( CM.CM_SEQ = CAH.CAH_CM_SEQ )");
            }
            else
            {
                // The date test sits inside the ON clause, not in WHERE. Members with no history
                // on the chosen dates are therefore kept with NULL history columns instead of
                // being filtered out.
                sql.Append("    LEFT OUTER JOIN CHRIST_ATTEND_HISTORY CAH ON ( CM.CM_SEQ = CAH.CAH_CM_SEQ ");
                string strOR = "";
                string strORQuery = "";
                // Blank entries are skipped, but the loop index still names the parameter, so
                // names stay unique. For entries A, blank, B the condition becomes
                // CAH.CAH_ACCEPT_DATE = @ACCEPT_DATE0 OR CAH.CAH_ACCEPT_DATE = @ACCEPT_DATE2.
                // strOR is empty until the first kept entry, so no leading OR appears.
                for (int i = 0; i < argAryAcceptDate.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argAryAcceptDate[i].ToString()))
                    {
                        strORQuery += string.Format("{0}CAH.CAH_ACCEPT_DATE = @ACCEPT_DATE{1} ", strOR, i);
                        sqlParams.Add(new FbParameter("@ACCEPT_DATE" + i, argAryAcceptDate[i].ToString()));
                        strOR = " OR ";
                    }
                }
                // If every entry was blank, the ON clause closes with only the member match and
                // behaves like the no-date case.
                if (string.IsNullOrWhiteSpace(strORQuery))
                {
                    sql.Append(" ) ");
                }
                else
                {
                    sql.Append(" AND ( " + strORQuery + " )  ) ");
                }
            }
            // strWhere holds the keyword for the next condition: WHERE for the first one appended
            // and AND after that. This lets the filters below appear in any combination.
            string strWhere = " WHERE ";

            // The emptiness test ignores whitespace and single quotes, so a filter made only of
            // those adds no condition. The parameter itself receives argSearchFilter unchanged.
            if (!string.IsNullOrWhiteSpace(argSearchFilter.Trim().Replace("'", "")))
            {
                // Firebird CONTAINING is a case-insensitive substring test. The phone and e-mail
                // parts are also matched in their joined forms, so search text that spans the '-'
                // or '@' separator can still match.
                string sSearch = " CM.CM_CODE CONTAINING @SEARCH_FILTER " +
                    " OR CM.CM_NAME CONTAINING @SEARCH_FILTER " +
                    " OR CM.CM_NAME_FAST CONTAINING @SEARCH_FILTER " +
                    " OR CM.CM_NAME_LAST CONTAINING @SEARCH_FILTER " +
                    " OR CAST ( CM.CM_BIRTHDAY AS VARCHAR(16)) CONTAINING @SEARCH_FILTER " +
                    " OR CM.CM_TEL_NO CONTAINING @SEARCH_FILTER " +
                    " OR  ((CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L) CONTAINING @SEARCH_FILTER) " +
                    " OR  CM.CM_HP_NO_F CONTAINING @SEARCH_FILTER " +
                    " OR  CM.CM_HP_NO_M CONTAINING @SEARCH_FILTER " +
                    " OR  CM.CM_HP_NO_L CONTAINING @SEARCH_FILTER " +
                    " OR  ((CM.CM_EMAIL_ID || '@' || CM.CM_EMAIL_DOMAIN) CONTAINING @SEARCH_FILTER) " +
                    " OR  CM.CM_EMAIL_ID CONTAINING @SEARCH_FILTER " +
                    " OR  CM.CM_EMAIL_DOMAIN CONTAINING @SEARCH_FILTER ";
                sqlParams.Add(new FbParameter("@SEARCH_FILTER", argSearchFilter));
                // The parentheses keep the OR chain together, so later AND conditions apply to the
                // whole search and not just its last term.
                sql.Append(strWhere + "(" + sSearch + ")");
                strWhere = " AND ";
            }
            // A null argWithAttend leaves attendance unfiltered.
            if (argWithAttend != null)
            {
                if (argWithAttend == true)
                {
                    // Only flags 1 to 4 are tested here. Rows where the outer join found no
                    // history have NULL flags in WHERE, because the select-list COALESCE does not
                    // apply. Such rows satisfy neither this branch nor the false branch.
                    string sSearch = "CAH.CAH_CHK_ATTEND_1 = 1 OR CAH.CAH_CHK_ATTEND_2 = 1 OR CAH.CAH_CHK_ATTEND_3 = 1 OR CAH.CAH_CHK_ATTEND_4 = 1 ";
                    sql.Append(strWhere + "(" + sSearch + ")");
                    strWhere = " AND ";
                }
                else
                {
                    // All four flags must be exactly 0; a NULL in any of them makes the row fail.
                    string sSearch = "CAH.CAH_CHK_ATTEND_1 = 0 AND CAH.CAH_CHK_ATTEND_2 = 0 AND CAH.CAH_CHK_ATTEND_3 = 0 AND CAH.CAH_CHK_ATTEND_4 = 0 ";
                    sql.Append(strWhere + "(" + sSearch + ")");
                    strWhere = " AND ";
                }
            }

            // Uses the same quote-and-whitespace emptiness test as the search filter. The type
            // text is compared for equality and bound untrimmed.
            if (argSearchChristType != null && !string.IsNullOrWhiteSpace(argSearchChristType.Trim().Replace("'", "")))
            {
                string sSearch = " (CM.CM_TYPE_TXT = @CHRIST_TYPE) ";
                sqlParams.Add(new FbParameter("@CHRIST_TYPE", argSearchChristType));
                sql.Append(strWhere + sSearch);
                strWhere = " AND ";
            }

            if (argSearchChristTypeSub != null && !string.IsNullOrWhiteSpace(argSearchChristTypeSub.Trim().Replace("'", "")))
            {
                string sSearch = " (CM.CM_TYPE_SUB = @CHRIST_TYPE_SUB) ";
                // Unlike the type filter, the sub-type value is trimmed before binding. It is
                // compared with CM_TYPE_SUB, the same column used to join the sub-type code text.
                sqlParams.Add(new FbParameter("@CHRIST_TYPE_SUB", argSearchChristTypeSub.Trim()));
                sql.Append(strWhere + sSearch);
                strWhere = " AND ";
            }

            // Sorts by member code descending, then by name among equal codes.
            sql.Append(" ORDER BY CM.CM_CODE DESC, CM.CM_NAME ");

            // The connection comes from dbConDataHelper. Each collected parameter is attached
            // below so the placeholders in CommandText resolve.
            FbConnection conn = (dbConDataHelper.fGetSqlConnion() as FbConnection);
            FbCommand cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql.ToString();
            foreach (FbParameter sqlParam in sqlParams)
            {
                cmd.Parameters.Add(sqlParam);
            }

            try
            {
                // Called with the connection and the configured server type before the transaction
                // starts. BeginTransaction on the next call requires an open FbConnection.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);

                // The reader runs inside this transaction. It is committed after the loop, or
                // rolled back in the inner catch if reading or copying fails.
                FbTransaction transaction = conn.BeginTransaction();
                cmd.Transaction = transaction;
                try
                {
                    FbDataReader drRead = cmd.ExecuteReader(CommandBehavior.Default);

                    // Column names used in the loop must match the SELECT aliases exactly, or the
                    // indexer throws and the transaction rolls back.
                    while (drRead.Read())
                    {
                        // When both targets are given, the DataSet is filled and argRow is left
                        // untouched.
                        if (argFillDataSet != null)
                        {
                            // The DataSet must contain a table named CHRIST_ATTEND_HISTORY with
                            // every column assigned below. Each new row starts with
                            // CAH_GRID_CHECKED set to false.
                            DataRow row_0 = argFillDataSet.Tables["CHRIST_ATTEND_HISTORY"].NewRow();
                            row_0["CAH_GRID_CHECKED"] = false;
                            row_0["CAH_LV_SEQ"] = drRead["CAH_LV_SEQ"];
                            row_0["CAH_ACCEPT_YEAR"] = drRead["CAH_ACCEPT_YEAR"];
                            row_0["CAH_ACCEPT_DATE"] = drRead["CAH_ACCEPT_DATE"];
                            row_0["CAH_CHK_ATTEND_1"] = drRead["CAH_CHK_ATTEND_1"];
                            row_0["CAH_CHK_ATTEND_2"] = drRead["CAH_CHK_ATTEND_2"];
                            row_0["CAH_CHK_ATTEND_3"] = drRead["CAH_CHK_ATTEND_3"];
                            row_0["CAH_CHK_ATTEND_4"] = drRead["CAH_CHK_ATTEND_4"];
                            row_0["CAH_CHK_ATTEND_5"] = drRead["CAH_CHK_ATTEND_5"];
                            row_0["CAH_CHK_ATTEND_6"] = drRead["CAH_CHK_ATTEND_6"];
                            row_0["CAH_CHK_ATTEND_7"] = drRead["CAH_CHK_ATTEND_7"];
                            row_0["CAH_CHK_ATTEND_8"] = drRead["CAH_CHK_ATTEND_8"];
                            row_0["CAH_CHK_ATTEND_9"] = drRead["CAH_CHK_ATTEND_9"];
                            row_0["CAH_CHK_ATTEND_10"] = drRead["CAH_CHK_ATTEND_10"];
                            row_0["CAH_CHK_ATTEND_11"] = drRead["CAH_CHK_ATTEND_11"];
                            row_0["CAH_CHK_ATTEND_12"] = drRead["CAH_CHK_ATTEND_12"];
                            // Member sequence and name come from CM, not CAH, so a member with no
                            // matching history still gets both.
                            row_0["CAH_CM_SEQ"] = drRead["CM_SEQ"];
                            row_0["CAH_CM_NAME"] = drRead["CM_NAME"];
                            // Organization and position fields have no source column in the query
                            // and are set to DBNull. The organization name is taken from the
                            // member's CM_ADD_VAR1.
                            row_0["CAH_ORG_ID"] = DBNull.Value;
                            row_0["CAH_ORG_NAME"] = drRead["CM_ADD_VAR1"];
                            row_0["CAH_ORG_LINK_NAME"] = DBNull.Value;
                            row_0["CAH_POSITION_ID"] = DBNull.Value;
                            row_0["CAH_POSITION_NAME"] = DBNull.Value;
                            row_0["CAH_WORWHIP_TYPE"] = drRead["CAH_WORWHIP_TYPE"];
                            row_0["CAH_WORWHIP_TYPE_NAME"] = drRead["CAH_WORWHIP_TYPE_NAME"];
                            row_0["CAH_COMMENT"] = drRead["CAH_COMMENT"];
                            row_0["CAH_SORT_NO"] = drRead["CAH_SORT_NO"];
                            row_0["CAH_REGISTER_DATETIME"] = drRead["CAH_REGISTER_DATETIME"];
                            row_0["CAH_MODY_DATETIME"] = drRead["CAH_MODY_DATETIME"];
                            row_0["CAH_REG_CM_SEQ"] = drRead["CAH_REG_CM_SEQ"];
                            row_0["CAH_REG_ADMIN_SEQ"] = drRead["CAH_REG_ADMIN_SEQ"];
                            row_0["CAH_MOD_CM_SEQ"] = drRead["CAH_MOD_CM_SEQ"];
                            row_0["CAH_MOD_ADMIN_SEQ"] = drRead["CAH_MOD_ADMIN_SEQ"];
                            row_0["CAH_DELETED"] = drRead["CAH_DELETED"];
                            row_0["CAH_ADD_INT1"] = drRead["CAH_ADD_INT1"];
                            row_0["CAH_ADD_INT2"] = drRead["CAH_ADD_INT2"];
                            row_0["CAH_ADD_INT3"] = drRead["CAH_ADD_INT3"];
                            row_0["CAH_ADD_BIG"] = drRead["CAH_ADD_BIG"];
                            row_0["CAH_ADD_VAR1"] = drRead["CAH_ADD_VAR1"];
                            row_0["CAH_ADD_VAR2"] = drRead["CAH_ADD_VAR2"];
                            row_0["CAH_ADD_VAR3"] = drRead["CAH_ADD_VAR3"];
                            row_0["CAH_ADD_BOL1"] = drRead["CAH_ADD_BOL1"];
                            row_0["CAH_ADD_BOL2"] = drRead["CAH_ADD_BOL2"];
                            row_0["CM_DUTY_TXT"] = drRead["CM_DUTY_TXT"];
                            row_0["CM_GENDER"] = drRead["CM_GENDER"];
                            row_0["CM_BIRTHDAY"] = drRead["CM_BIRTHDAY"];
                            row_0["CM_HP_NO_F"] = drRead["CM_HP_NO_F"];
                            row_0["CM_HP_NO_M"] = drRead["CM_HP_NO_M"];
                            row_0["CM_HP_NO_L"] = drRead["CM_HP_NO_L"];
                            row_0["CM_TYPE_SUB"] = drRead["CM_TYPE_SUB"];
                            row_0["CM_TYPE_SUB_TXT"] = drRead["CM_TYPE_SUB_TXT"];
                            // CM_ADDRESS falls back to CM_ADDRESS_BUNJI when it is blank or NULL,
                            // and becomes an empty string when both are blank. CM_STREET is copied
                            // separately.
                            string sTempSTREET = "";
                            if (drRead["CM_ADDRESS"] == DBNull.Value || string.IsNullOrWhiteSpace(drRead["CM_ADDRESS"].ToString()))
                            {
                                if (drRead["CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(drRead["CM_ADDRESS_BUNJI"].ToString()))
                                {
                                    sTempSTREET = drRead["CM_ADDRESS_BUNJI"].ToString();
                                }
                            }
                            else
                            {
                                sTempSTREET = drRead["CM_ADDRESS"].ToString();
                            }
                            row_0["CM_ADDRESS"] = sTempSTREET;
                            row_0["CM_STREET"] = drRead["CM_STREET"];
                            row_0["EXT_CM_AGE"] = drRead["EXT_CM_AGE"];
                            // Each result row becomes its own DataTable row, added in the query's
                            // sort order.
                            argFillDataSet.Tables["CHRIST_ATTEND_HISTORY"].Rows.Add(row_0);

                            // Setting result inside the loop makes 1 mean that at least one row
                            // arrived.
                            result = 1;
                        }
                        else if (argRow != null)
                        {
                            // In single-row mode each result row overwrites the same argRow, so
                            // after the loop it holds the last row in ORDER BY order.
                            argRow["CAH_GRID_CHECKED"] = false;
                            argRow["CAH_LV_SEQ"] = drRead["CAH_LV_SEQ"];
                            argRow["CAH_ACCEPT_YEAR"] = drRead["CAH_ACCEPT_YEAR"];
                            argRow["CAH_ACCEPT_DATE"] = drRead["CAH_ACCEPT_DATE"];
                            argRow["CAH_CHK_ATTEND_1"] = drRead["CAH_CHK_ATTEND_1"];
                            argRow["CAH_CHK_ATTEND_2"] = drRead["CAH_CHK_ATTEND_2"];
                            argRow["CAH_CHK_ATTEND_3"] = drRead["CAH_CHK_ATTEND_3"];
                            argRow["CAH_CHK_ATTEND_4"] = drRead["CAH_CHK_ATTEND_4"];
                            argRow["CAH_CHK_ATTEND_5"] = drRead["CAH_CHK_ATTEND_5"];
                            argRow["CAH_CHK_ATTEND_6"] = drRead["CAH_CHK_ATTEND_6"];
                            argRow["CAH_CHK_ATTEND_7"] = drRead["CAH_CHK_ATTEND_7"];
                            argRow["CAH_CHK_ATTEND_8"] = drRead["CAH_CHK_ATTEND_8"];
                            argRow["CAH_CHK_ATTEND_9"] = drRead["CAH_CHK_ATTEND_9"];
                            argRow["CAH_CHK_ATTEND_10"] = drRead["CAH_CHK_ATTEND_10"];
                            argRow["CAH_CHK_ATTEND_11"] = drRead["CAH_CHK_ATTEND_11"];
                            argRow["CAH_CHK_ATTEND_12"] = drRead["CAH_CHK_ATTEND_12"];
                            argRow["CAH_CM_SEQ"] = drRead["CM_SEQ"];
                            argRow["CAH_CM_NAME"] = drRead["CM_NAME"];
                            argRow["CAH_ORG_ID"] = DBNull.Value;
                            argRow["CAH_ORG_NAME"] = drRead["CM_ADD_VAR1"];
                            argRow["CAH_ORG_LINK_NAME"] = DBNull.Value;
                            argRow["CAH_POSITION_ID"] = DBNull.Value;
                            argRow["CAH_POSITION_NAME"] = DBNull.Value;
                            argRow["CAH_WORWHIP_TYPE"] = drRead["CAH_WORWHIP_TYPE"];
                            argRow["CAH_WORWHIP_TYPE_NAME"] = drRead["CAH_WORWHIP_TYPE_NAME"];
                            argRow["CAH_COMMENT"] = drRead["CAH_COMMENT"];
                            argRow["CAH_SORT_NO"] = drRead["CAH_SORT_NO"];
                            argRow["CAH_REGISTER_DATETIME"] = drRead["CAH_REGISTER_DATETIME"];
                            argRow["CAH_MODY_DATETIME"] = drRead["CAH_MODY_DATETIME"];
                            argRow["CAH_REG_CM_SEQ"] = drRead["CAH_REG_CM_SEQ"];
                            argRow["CAH_REG_ADMIN_SEQ"] = drRead["CAH_REG_ADMIN_SEQ"];
                            argRow["CAH_MOD_CM_SEQ"] = drRead["CAH_MOD_CM_SEQ"];
                            argRow["CAH_MOD_ADMIN_SEQ"] = drRead["CAH_MOD_ADMIN_SEQ"];
                            argRow["CAH_DELETED"] = drRead["CAH_DELETED"];
                            argRow["CAH_ADD_INT1"] = drRead["CAH_ADD_INT1"];
                            argRow["CAH_ADD_INT2"] = drRead["CAH_ADD_INT2"];
                            argRow["CAH_ADD_INT3"] = drRead["CAH_ADD_INT3"];
                            argRow["CAH_ADD_BIG"] = drRead["CAH_ADD_BIG"];
                            argRow["CAH_ADD_VAR1"] = drRead["CAH_ADD_VAR1"];
                            argRow["CAH_ADD_VAR2"] = drRead["CAH_ADD_VAR2"];
                            argRow["CAH_ADD_VAR3"] = drRead["CAH_ADD_VAR3"];
                            argRow["CAH_ADD_BOL1"] = drRead["CAH_ADD_BOL1"];
                            argRow["CAH_ADD_BOL2"] = drRead["CAH_ADD_BOL2"];
                            argRow["CM_DUTY_TXT"] = drRead["CM_DUTY_TXT"];
                            argRow["CM_GENDER"] = drRead["CM_GENDER"];
                            argRow["CM_BIRTHDAY"] = drRead["CM_BIRTHDAY"];
                            argRow["CM_HP_NO_F"] = drRead["CM_HP_NO_F"];
                            argRow["CM_HP_NO_M"] = drRead["CM_HP_NO_M"];
                            argRow["CM_HP_NO_L"] = drRead["CM_HP_NO_L"];
                            argRow["CM_TYPE_SUB"] = drRead["CM_TYPE_SUB"];
                            argRow["CM_TYPE_SUB_TXT"] = drRead["CM_TYPE_SUB_TXT"];
                            // Uses the same address fallback as the DataSet branch.
                            string sTempSTREET = "";
                            if (drRead["CM_ADDRESS"] == DBNull.Value || string.IsNullOrWhiteSpace(drRead["CM_ADDRESS"].ToString()))
                            {
                                if (drRead["CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(drRead["CM_ADDRESS_BUNJI"].ToString()))
                                {
                                    sTempSTREET = drRead["CM_ADDRESS_BUNJI"].ToString();
                                }
                            }
                            else
                            {
                                sTempSTREET = drRead["CM_ADDRESS"].ToString();
                            }
                            argRow["CM_ADDRESS"] = sTempSTREET;
                            argRow["CM_STREET"] = drRead["CM_STREET"];
                            argRow["EXT_CM_AGE"] = drRead["EXT_CM_AGE"];

                            result = 1;
                        }
                    }
                    // The commit runs only after all rows are read. An exception while copying
                    // skips it and reaches the rollback.
                    transaction.Commit();

                    // The reader is closed here only on the success path.
                    if (!drRead.IsClosed)
                    {
                        drRead.Close();
                        drRead.Dispose();
                        drRead = null;
                    }
                }
                catch (Exception e)
                {
                    // Rolls back, then rethrows with the same message and the original as the
                    // inner exception. The outer catch wraps it again.
                    transaction.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Every failure in the outer try, including the rethrow from the inner catch,
                // arrives here. It is rethrown with a fixed Korean prefix placed before the
                // original message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // Runs on success and failure alike. The command is disposed, and the connection
                // is closed if still open and then disposed.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (conn != null)
                {
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }
            }

            // Returns 1 if any row was copied into a target, otherwise -1; failures throw and
            // never reach this line.
            return result;
        }
    }
}
