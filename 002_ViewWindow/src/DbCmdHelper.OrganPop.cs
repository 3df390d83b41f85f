/*
 * Reads, adds and removes member organization and position history rows in
 * CHRIST_ORGANIZATION_HISTORY on a Firebird database. The select method builds its SQL from a base
 * query plus optional OR-groups of filters, each joined with AND. It binds the filter values as
 * numbered parameters and copies each result either into a new row of the DataSet table or into
 * one row supplied by the caller. The insert method builds its column list and its value list in
 * lockstep and works out the next per-member COH_LV_SEQ inside the statement. The delete method
 * either removes a row or flags it. Each method takes its own connection from dbConDataHelper,
 * runs its command inside a transaction and disposes the command and connection in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;
using ChurchManager.Library;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Loads history rows into christData. argOldHistory chooses where the names and member
        /// details come from: the values kept on the history row itself, or current values joined
        /// from CHRIST_MEMBER and CHRIST_CODE. Each of the four ArrayLists is an optional filter; a
        /// null or empty list applies no filter. When argChristRow is given, only the first result
        /// is copied into it, and no row is added to the table.
        /// </summary>
        protected internal void fChrist_Organ_PoP_Select(bool argOldHistory, DsUCMS christData, DataRow argChristRow, ArrayList argChristSEQ, ArrayList argChristLv, ArrayList argOrganType, ArrayList argOrganSEQ)
        {
            StringBuilder v_SQL = new StringBuilder();
            
            // History branch: the member name, type name, organization and position names and the
            // member details come from the COH_ snapshot columns. COH_CM_ADDRESS is also aliased
            // as CM_ADDRESS, so the address logic in the read loop finds the same column name in
            // both branches.
            if(argOldHistory)
            {                
                v_SQL.Append(" SELECT CO.COH_LV_SEQ, CO.COH_ACCEPT_YEAR, CO.COH_ACCEPT_DATE, CO.COH_CM_SEQ, CO.COH_CM_NAME AS COH_CM_NAME,CO.COH_TYPE, CO.COH_TYPE_NAME ");
                v_SQL.Append(" , CO.COH_ORGANIZATION_ID ,CO.COH_ORGANIZATION_NAME ,CO.COH_POSITION_ID, CO.COH_POSITION_NAME ");
                v_SQL.Append(" , OM.OM_DEPART_NAME ,OM.OM_LINK_NAME ,OP.OMP_TEXT");
                v_SQL.Append(" , CO.COH_SORT_NO, CO.COH_REGISTER_DATETIME, CO.COH_MODY_DATETIME, CO.COH_REG_CM_SEQ, CO.COH_REG_ADMIN_SEQ, CO.COH_MOD_CM_SEQ, CO.COH_MOD_ADMIN_SEQ, CO.COH_DELETED ");
                v_SQL.Append(" , CO.COH_CM_GENDER, CO.COH_CM_BIRTHDAY, CO.COH_CM_HP, CO.COH_CM_GRADE, CO.COH_CM_DUTY, CO.COH_CM_POSITION, CO.COH_CM_HOLD_SEQ, CO.COH_CM_HOLD, CO.COH_CM_ADDRESS, CO.COH_COMMENT ");
                v_SQL.Append(" , CO.COH_ADD_INT1, CO.COH_ADD_INT2, CO.COH_ADD_INT3, CO.COH_ADD_BIG, CO.COH_ADD_VAR1, CO.COH_ADD_VAR2, CO.COH_ADD_VAR3, CO.COH_ADD_BOL1, CO.COH_ADD_BOL2 ");
                v_SQL.Append(" , CO.COH_CM_ADDRESS AS CM_ADDRESS, CM.CM_ADDRESS_BUNJI, CM.CM_FAMILY_PARTHER_CM_SEQ AS CO_FAMILY_PARTHER_CM_SEQ, CM.CM_FAMILY_PARTHER_CM_NAME AS CO_FAMILY_PARTHER_CM_NAME ");
                v_SQL.Append(" FROM CHRIST_ORGANIZATION_HISTORY CO ");
                v_SQL.Append("     LEFT OUTER JOIN CHRIST_MEMBER CM ON (CO.COH_CM_SEQ = CM.CM_SEQ) ");
                v_SQL.Append("     LEFT OUTER JOIN ORGANIZATION_MASTER OM ON (OM.OM_SEQ = CO.COH_ORGANIZATION_ID) ");
                v_SQL.Append("     LEFT OUTER JOIN ORGANIZATION_POSITION OP ON (OP.OMP_SEQ = CO.COH_POSITION_ID) ");
                v_SQL.Append("  ");
                // Both branches end with a WHERE clause, so each filter group below only has to
                // append " AND ( ... )". The CM.CM_SEQ IS NOT NULL test turns the left join to
                // CHRIST_MEMBER into a filter that drops history rows with no matching member.
                v_SQL.Append(" WHERE ( CO.COH_DELETED = 0 ) AND ( CM.CM_SEQ IS NOT NULL )");
            }
            else
            {
                // Current-data branch: joined member, code, organization and position columns are
                // aliased to the COH_ names. This lets the reader loop copy the same column names
                // whichever branch built the query.
                v_SQL.Append(" SELECT CO.COH_LV_SEQ, CO.COH_ACCEPT_YEAR, CO.COH_ACCEPT_DATE, CO.COH_CM_SEQ, CM.CM_NAME AS COH_CM_NAME ");
                v_SQL.Append(" , CO.COH_TYPE, CCA.CD_TEXT AS COH_TYPE_NAME ,CO.COH_ORGANIZATION_ID , OM.OM_DEPART_NAME AS COH_ORGANIZATION_NAME, CO.COH_POSITION_ID, OP.OMP_TEXT AS COH_POSITION_NAME ");
                v_SQL.Append(" , OM.OM_DEPART_NAME ,OM.OM_LINK_NAME, OP.OMP_TEXT");
                v_SQL.Append(" , CO.COH_SORT_NO, CO.COH_REGISTER_DATETIME, CO.COH_MODY_DATETIME, CO.COH_REG_CM_SEQ, CO.COH_REG_ADMIN_SEQ, CO.COH_MOD_CM_SEQ, CO.COH_MOD_ADMIN_SEQ, CO.COH_DELETED ");
                // The phone number is the three CM_HP_NO parts joined with '-'. When all three
                // parts are empty strings, the result is "--", which the reader loop turns into an
                // empty string.
                v_SQL.Append(" , CM.CM_GENDER AS COH_CM_GENDER, CM.CM_BIRTHDAY AS COH_CM_BIRTHDAY, CM.CM_HP_NO_F || '-' || CM.CM_HP_NO_M || '-' || CM.CM_HP_NO_L  AS COH_CM_HP ");
                v_SQL.Append(" , CM.CM_GRADE_TXT AS COH_CM_GRADE, CM.CM_DUTY_TXT AS COH_CM_DUTY, CM.CM_POSITION_TXT AS COH_CM_POSITION ");
                v_SQL.Append(" , CM.CM_CHRIST_HOLD_CODE AS COH_CM_HOLD_SEQ, CM.CM_CHRIST_HOLD_NAME AS COH_CM_HOLD, CM.CM_ADDRESS, CM.CM_STREET, CM.CM_ADDRESS_BUNJI ");
                v_SQL.Append(" , CM.CM_FAMILY_PARTHER_CM_SEQ AS CO_FAMILY_PARTHER_CM_SEQ, CM.CM_FAMILY_PARTHER_CM_NAME AS CO_FAMILY_PARTHER_CM_NAME");
                v_SQL.Append(" , CO.COH_COMMENT, CO.COH_ADD_INT1, CO.COH_ADD_INT2, CO.COH_ADD_INT3, CO.COH_ADD_BIG, CO.COH_ADD_VAR1, CO.COH_ADD_VAR2, CO.COH_ADD_VAR3, CO.COH_ADD_BOL1, CO.COH_ADD_BOL2 ");
                v_SQL.Append(" FROM CHRIST_ORGANIZATION_HISTORY CO ");
                v_SQL.Append("     LEFT OUTER JOIN CHRIST_MEMBER CM ON (CO.COH_CM_SEQ = CM.CM_SEQ) ");
                v_SQL.Append("     LEFT OUTER JOIN ORGANIZATION_MASTER OM ON (OM.OM_SEQ = CO.COH_ORGANIZATION_ID) ");
                v_SQL.Append("     LEFT OUTER JOIN ORGANIZATION_POSITION OP ON (OP.OMP_SEQ = CO.COH_POSITION_ID) ");
                v_SQL.Append("     LEFT OUTER JOIN CHRIST_CODE CCA ON (CCA.CD_SEQ = CO.COH_TYPE) ");
                v_SQL.Append("  ");
                v_SQL.Append(" WHERE ( CO.COH_DELETED = 0 ) AND ( CM.CM_SEQ IS NOT NULL )");
            }

            // vParams is shared by all four filter blocks, and its Count supplies the next
            // parameter number. Numbering therefore continues across blocks. For example, two
            // member seqs and one type give @P0 and @P1 in the first group and @P2 in the type
            // group.
            string vOR = "";
            string vWhereSql = "";
            string vOption = " AND ";
            List<object> vParams = new List<object>();

            // Each filter block follows the same pattern. Blank entries are skipped, and the other
            // values are trimmed, stripped of single quotes and bound as string parameters. If
            // every entry is blank, no clause is appended, so that filter has no effect.
            if (argChristSEQ != null && argChristSEQ.Count > 0)
            {
                vOR = "";
                vWhereSql = "";

                for (int i = 0; i < argChristSEQ.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argChristSEQ[i].ToString()))
                    {
                        // Example: argChristSEQ = {"12", " ", "15"} builds " CO.COH_CM_SEQ = @P0
                        // OR  CO.COH_CM_SEQ = @P1 ", with "12" and "15" added to vParams. The
                        // blank middle entry uses no parameter number.
                        vWhereSql += string.Format("{0} CO.COH_CM_SEQ = @P{1} ", vOR, vParams.Count);
                        vParams.Add(argChristSEQ[i].ToString().Trim().Replace("'", ""));
                        vOR = " OR ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(vWhereSql))
                {
                    v_SQL.Append(string.Format("{0} ( {1} )", vOption, vWhereSql));
                }
            }

            // Level-sequence filter on COH_LV_SEQ. It uses the same skip-blank and OR-join
            // pattern, and its parameter numbers continue from the member filter.
            if (argChristLv != null && argChristLv.Count > 0)
            {
                vOR = "";
                vWhereSql = "";

                for (int i = 0; i < argChristLv.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argChristLv[i].ToString()))
                    {
                        vWhereSql += string.Format("{0} CO.COH_LV_SEQ = @P{1} ", vOR, vParams.Count);
                        vParams.Add(argChristLv[i].ToString().Trim().Replace("'", ""));
                        vOR = " OR ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(vWhereSql))
                {
                    v_SQL.Append(string.Format("{0} ( {1} )", vOption, vWhereSql));
                }
            }

            // Type filter on COH_TYPE. It follows the same pattern and continues the shared
            // parameter numbering.
            if (argOrganType != null && argOrganType.Count > 0)
            {
                vOR = "";
                vWhereSql = "";

                for (int i = 0; i < argOrganType.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argOrganType[i].ToString()))
                    {
                        vWhereSql += string.Format("{0} CO.COH_TYPE = @P{1} ", vOR, vParams.Count);
                        vParams.Add(argOrganType[i].ToString().Trim().Replace("'", ""));
                        vOR = " OR ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(vWhereSql))
                {
                    v_SQL.Append(string.Format("{0} ( {1} )", vOption, vWhereSql));
                }
            }

            // Organization filter on COH_ORGANIZATION_ID. It follows the same pattern and
            // continues the shared parameter numbering.
            if (argOrganSEQ != null && argOrganSEQ.Count > 0)
            {
                vOR = "";
                vWhereSql = "";

                for (int i = 0; i < argOrganSEQ.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argOrganSEQ[i].ToString()))
                    {
                        vWhereSql += string.Format("{0} CO.COH_ORGANIZATION_ID = @P{1} ", vOR, vParams.Count);
                        vParams.Add(argOrganSEQ[i].ToString().Trim().Replace("'", ""));
                        vOR = " OR ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(vWhereSql))
                {
                    v_SQL.Append(string.Format("{0} ( {1} )", vOption, vWhereSql));
                }
            }

            // Results come back newest accept year first, then by organization and position sort
            // order, then highest level seq first. When argChristRow is supplied, this order
            // decides which single row is copied into it.
            v_SQL.Append(" ORDER BY CO.COH_ACCEPT_YEAR DESC, OM.OM_SORT_NO ASC, OP.OMP_SORT_NO ASC, CO.COH_LV_SEQ DESC ");

            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand sqlComm = conn.CreateCommand();

            sqlComm.CommandType = CommandType.Text;
            sqlComm.CommandText = v_SQL.ToString();

            // Parameters are added under "@P" + i, the same naming the filter loops wrote into the
            // SQL text. Index i in vParams therefore matches placeholder @Pi.
            for (int i = 0; i < vParams.Count; i++)
            {
                sqlComm.Parameters.AddWithValue("@P" + i, vParams[i]);
            }

            try
            {
                // This call comes before BeginTransaction on the same connection; keep that order
                // when changing the connection handling.
                CommUtility.fClose_mSystem_DbConnect(conn, this.dbConDataHelper.databaseServerType);

                // Even this read runs in a transaction, which is committed once every row has been
                // read.
                FbTransaction pTran = conn.BeginTransaction();
                sqlComm.Transaction = pTran;

                try
                {
                    FbDataReader sqlReader = sqlComm.ExecuteReader(CommandBehavior.Default);

                    while (sqlReader.Read())
                    {
                        DataRow vRow;

		                // Without a caller row, each result gets a fresh row from the
		                // CHRIST_ORGANIZATION_HISTORY table. With a caller row, that row is
		                // overwritten in place.
		                if (argChristRow == null)
		                    vRow = christData.Tables["CHRIST_ORGANIZATION_HISTORY"].NewRow();
	                    else
		                    vRow = argChristRow;

                        vRow["COH_LV_SEQ"] = sqlReader["COH_LV_SEQ"];
                        vRow["COH_ACCEPT_YEAR"] = sqlReader["COH_ACCEPT_YEAR"];
                        vRow["COH_ACCEPT_DATE"] = sqlReader["COH_ACCEPT_DATE"];
                        vRow["COH_CM_SEQ"] = sqlReader["COH_CM_SEQ"];
                        vRow["COH_CM_NAME"] = sqlReader["COH_CM_NAME"];
                        vRow["COH_TYPE"] = sqlReader["COH_TYPE"];
                        vRow["COH_TYPE_NAME"] = sqlReader["COH_TYPE_NAME"];
                        vRow["COH_ORGANIZATION_ID"] = sqlReader["COH_ORGANIZATION_ID"];
                        vRow["COH_ORGANIZATION_NAME"] = sqlReader["COH_ORGANIZATION_NAME"];
                        vRow["COH_POSITION_ID"] = sqlReader["COH_POSITION_ID"];
                        vRow["COH_POSITION_NAME"] = sqlReader["COH_POSITION_NAME"];
                        vRow["COH_SORT_NO"] = sqlReader["COH_SORT_NO"];
                        vRow["COH_REGISTER_DATETIME"] = sqlReader["COH_REGISTER_DATETIME"];
                        vRow["COH_MODY_DATETIME"] = sqlReader["COH_MODY_DATETIME"];
                        vRow["COH_REG_CM_SEQ"] = sqlReader["COH_REG_CM_SEQ"];
                        vRow["COH_REG_ADMIN_SEQ"] = sqlReader["COH_REG_ADMIN_SEQ"];
                        vRow["COH_MOD_CM_SEQ"] = sqlReader["COH_MOD_CM_SEQ"];
                        vRow["COH_MOD_ADMIN_SEQ"] = sqlReader["COH_MOD_ADMIN_SEQ"];
                        vRow["COH_DELETED"] = sqlReader["COH_DELETED"];
                        vRow["COH_CM_GENDER"] = sqlReader["COH_CM_GENDER"];
                        vRow["COH_CM_BIRTHDAY"] = sqlReader["COH_CM_BIRTHDAY"];
                        vRow["COH_CM_HP"] = sqlReader["COH_CM_HP"];
                        vRow["COH_CM_GRADE"] = sqlReader["COH_CM_GRADE"];
                        vRow["COH_CM_DUTY"] = sqlReader["COH_CM_DUTY"];
                        vRow["COH_CM_POSITION"] = sqlReader["COH_CM_POSITION"];
                        vRow["COH_CM_HOLD_SEQ"] = sqlReader["COH_CM_HOLD_SEQ"];
                        vRow["COH_CM_HOLD"] = sqlReader["COH_CM_HOLD"];

                        // Address fallback: use CM_ADDRESS when it is non-blank. Otherwise use
                        // CM_ADDRESS_BUNJI when that is non-blank, or else an empty string. In the
                        // history branch CM_ADDRESS is the snapshot COH_CM_ADDRESS; in the current
                        // branch it is the member's own CM_ADDRESS.
                        string v_addr = "";
                        if (sqlReader["CM_ADDRESS"] == DBNull.Value ||
                            string.IsNullOrWhiteSpace(sqlReader["CM_ADDRESS"].ToString()))
                        {
                            if (sqlReader["CM_ADDRESS_BUNJI"] != DBNull.Value &&
                                !string.IsNullOrWhiteSpace(sqlReader["CM_ADDRESS_BUNJI"].ToString()))
                            {
                                v_addr = sqlReader["CM_ADDRESS_BUNJI"].ToString();
                            }
                        }
                        else
                        {
                            v_addr = sqlReader["CM_ADDRESS"].ToString();
                        }
                        
                        vRow["COH_CM_ADDRESS"] = v_addr;

                        // "--" is what the concatenated phone expression yields when all three
                        // parts are empty strings. Storing "" instead keeps a bare separator pair
                        // out of the row.
                        if (vRow["COH_CM_HP"].ToString() == "--")
                        {
                            vRow["COH_CM_HP"] = "";
                        }
                        
                        vRow["COH_COMMENT"] = sqlReader["COH_COMMENT"];
                        
                        vRow["OM_DEPART_NAME"] = sqlReader["OM_DEPART_NAME"];
                        vRow["OM_LINK_NAME"] = sqlReader["OM_LINK_NAME"];
                        vRow["OMP_TEXT"] = sqlReader["OMP_TEXT"];
		                
		                vRow["CO_FAMILY_PARTHER_CM_SEQ"] = sqlReader["CO_FAMILY_PARTHER_CM_SEQ"];
		                vRow["CO_FAMILY_PARTHER_CM_NAME"] = sqlReader["CO_FAMILY_PARTHER_CM_NAME"];
                        
                        vRow["COH_ADD_INT1"] = sqlReader["COH_ADD_INT1"];
                        vRow["COH_ADD_INT2"] = sqlReader["COH_ADD_INT2"];
                        vRow["COH_ADD_INT3"] = sqlReader["COH_ADD_INT3"];

                        vRow["COH_ADD_BIG"] = sqlReader["COH_ADD_BIG"];
                        vRow["COH_ADD_VAR1"] = sqlReader["COH_ADD_VAR1"];
                        vRow["COH_ADD_VAR2"] = sqlReader["COH_ADD_VAR2"];

                        vRow["COH_ADD_VAR3"] = sqlReader["COH_ADD_VAR3"];
                        vRow["COH_ADD_BOL1"] = sqlReader["COH_ADD_BOL1"];
                        vRow["COH_ADD_BOL2"] = sqlReader["COH_ADD_BOL2"];

		                // The break comes before Rows.Add, so a caller-supplied row is filled from
		                // the first result only and is never added to the table. The caller keeps
		                // ownership of that row.
		                if(argChristRow != null)
		                {
			                break;
		                }

                        christData.Tables["CHRIST_ORGANIZATION_HISTORY"].Rows.Add(vRow);
                    }

                    // The transaction is committed before the reader is closed.
                    pTran.Commit();

                    if (!sqlReader.IsClosed)
                    {
                        sqlReader.Close();
                        sqlReader.Dispose();
                        sqlReader = null;
                    }
                }
                catch (Exception ex)
                {
                    // The inner handler rolls back and rethrows with the original message. The
                    // outer handler then wraps it again with its own prefix message, so one
                    // failure reaches the caller twice-wrapped, with the original exception in the
                    // inner chain.
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure alike: the command is disposed first, then the
                // connection is closed if it is not already closed, and then disposed.
                if (sqlComm != null)
                {
                    sqlComm.Dispose();
                    sqlComm = null;
                }
                
                if (conn != null)
                {
                    if(conn.State != ConnectionState.Closed)
                        conn.Close();

                    conn.Dispose();
                    conn = null;
                }
            }
        }
        /// <summary>
        /// 교인 직분을 추가한다
        /// </summary>
        /// <param name="argRow">교인 직분 Row</param>
        /// <returns>삽입된 레코드의 COH_LV_SEQ 값</returns>
        protected internal int fChrist_Organ_Pop_Insert(DataRow argRow)
        {
            // A null row, or a missing or blank COH_CM_SEQ, throws before any database work.
            // COH_CM_SEQ is required because it keys the subquery that numbers the new row.
            if (argRow == null)
                throw new Exception("등록할 데이터가 없습니다.");

            if (argRow["COH_CM_SEQ"] == null ||
                argRow["COH_CM_SEQ"] == DBNull.Value ||
                string.IsNullOrWhiteSpace(argRow["COH_CM_SEQ"].ToString()))
            {
                throw new Exception("등록할 인덱스키가 없습니다.");
            }
            
            // Stays -1 when ExecuteScalar returns null.
            int V_RESULT = -1;
                   
            string v_INSERT_INTO = " INSERT INTO CHRIST_ORGANIZATION_HISTORY    ";
            string v_VALUES = " VALUES ";
            string v_Returning = " RETURNING COH_LV_SEQ  ";
            // The separator starts as blanks so that the first column and value have no leading
            // comma. It becomes " , " once the first pair is written.
            string v_COMMA = "  ";
            bool v_HasAcceptYear = false;
            
            StringBuilder v_TABLE_COLUMN = new StringBuilder();
            StringBuilder v_TABLE_DATA_COLUMN = new StringBuilder();
            Dictionary<string, object> v_StrParams = new Dictionary<string, object>();

            #region 키원드가 되는 항목 값들
            v_TABLE_COLUMN.Append(v_COMMA + "COH_LV_SEQ");

            // COH_LV_SEQ is computed inside the INSERT as that member's highest level seq plus
            // one. When the member has no rows, MAX gives NULL and COALESCE gives 1. Example:
            // existing seqs 1, 2 and 5 give 6; gaps are not reused. The same value is what
            // RETURNING hands back.
            v_TABLE_DATA_COLUMN.Append(string.Format(" ( SELECT COALESCE( (MAX(COH_LV_SEQ) + 1), {0} ) FROM CHRIST_ORGANIZATION_HISTORY ", "1"));
            v_TABLE_DATA_COLUMN.Append("  WHERE  ( COH_CM_SEQ = @COH_CM_SEQ_KEY ) )");

            v_COMMA = " , ";
            #endregion

            v_TABLE_COLUMN.Append(v_COMMA + "COH_ACCEPT_YEAR");
            // An empty or null accept year is written as a literal null. Otherwise the
            // @COH_ACCEPT_YEAR placeholder is used, and v_HasAcceptYear records that it must be
            // bound later.
            if (argRow["COH_ACCEPT_YEAR"] == DBNull.Value ||
                argRow["COH_ACCEPT_YEAR"] == null ||
                string.IsNullOrEmpty(argRow["COH_ACCEPT_YEAR"].ToString()))
            {
                v_TABLE_DATA_COLUMN.Append(string.Format("{0}null", v_COMMA));
            }
            else
            {
                v_TABLE_DATA_COLUMN.Append(string.Format("{0}@COH_ACCEPT_YEAR", v_COMMA));
                v_HasAcceptYear = true;
            }
            
            v_TABLE_COLUMN.Append(v_COMMA + "COH_ACCEPT_DATE");
            // Date and integer columns go through the CommUtility helpers, which receive the
            // current separator. Unlike the string columns, they add nothing to v_StrParams.
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbDateToSqlValue(argRow["COH_ACCEPT_DATE"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_CM_SEQ"], v_COMMA));
            
            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_NAME");
            // String columns go through fStrToParamValue. It writes a placeholder named after the
            // column and collects the value for binding after the command exists.
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_NAME"], v_COMMA, "@COH_CM_NAME", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_TYPE");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_TYPE"], v_COMMA));
            
            v_TABLE_COLUMN.Append(v_COMMA + "COH_TYPE_NAME");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_TYPE_NAME"], v_COMMA, "@COH_TYPE_NAME", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_ORGANIZATION_ID");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_ORGANIZATION_ID"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_ORGANIZATION_NAME");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_ORGANIZATION_NAME"], v_COMMA, "@COH_ORGANIZATION_NAME", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_POSITION_ID");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_POSITION_ID"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_POSITION_NAME");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_POSITION_NAME"], v_COMMA, "@COH_POSITION_NAME", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_SORT_NO");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_SORT_NO"], v_COMMA));

            // The two datetime columns and COH_DELETED are included only when the helper check
            // passes. The column name and its value are appended together or not at all, which
            // keeps both lists aligned position by position.
            if (!CommUtility.fDataDbNullToEmpty(argRow["COH_REGISTER_DATETIME"]))
            {
                v_TABLE_COLUMN.Append(v_COMMA + "COH_REGISTER_DATETIME");
                v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["COH_REGISTER_DATETIME"], v_COMMA));
            }

            if (!CommUtility.fDataDbNullToEmpty(argRow["COH_MODY_DATETIME"]))
            {
                v_TABLE_COLUMN.Append(v_COMMA + "COH_MODY_DATETIME");
                v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["COH_MODY_DATETIME"], v_COMMA));
            }

            v_TABLE_COLUMN.Append(v_COMMA + "COH_REG_CM_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_REG_CM_SEQ"], v_COMMA));           
            
            v_TABLE_COLUMN.Append(v_COMMA + "COH_REG_ADMIN_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_REG_ADMIN_SEQ"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_MOD_CM_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_MOD_CM_SEQ"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_MOD_ADMIN_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_MOD_ADMIN_SEQ"], v_COMMA));

            if (!CommUtility.fDataDbNullToEmpty(argRow["COH_DELETED"]))
            {
                v_TABLE_COLUMN.Append(v_COMMA + "COH_DELETED");
                v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbBoolToSqlValue(argRow["COH_DELETED"], v_COMMA));
            }

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_GENDER");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_GENDER"], v_COMMA, "@COH_CM_GENDER", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_BIRTHDAY");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbDateToSqlValue(argRow["COH_CM_BIRTHDAY"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_HP");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_HP"], v_COMMA, "@COH_CM_HP", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_GRADE");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_GRADE"], v_COMMA, "@COH_CM_GRADE", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_DUTY");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_DUTY"], v_COMMA, "@COH_CM_DUTY", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_POSITION");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_POSITION"], v_COMMA, "@COH_CM_POSITION", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_HOLD");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_HOLD"], v_COMMA, "@COH_CM_HOLD", v_StrParams));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_HOLD_SEQ");
            v_TABLE_DATA_COLUMN.Append(CommUtility.fDataDbIntToSqlValue(argRow["COH_CM_HOLD_SEQ"], v_COMMA));

            v_TABLE_COLUMN.Append(v_COMMA + "COH_CM_ADDRESS");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_CM_ADDRESS"], v_COMMA, "@COH_CM_ADDRESS", v_StrParams));

            
            v_TABLE_COLUMN.Append(v_COMMA + "COH_COMMENT");
            v_TABLE_DATA_COLUMN.Append(fStrToParamValue(argRow["COH_COMMENT"], v_COMMA, "@COH_COMMENT", v_StrParams));


            FbConnection sqlConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand sqlComm = sqlConn.CreateCommand();

            sqlComm.CommandType = CommandType.Text;
            // Produces "INSERT INTO CHRIST_ORGANIZATION_HISTORY (COH_LV_SEQ , COH_ACCEPT_YEAR , …)
            // VALUES ( (SELECT …) , … ) RETURNING COH_LV_SEQ". Every column added above must have
            // exactly one matching value fragment.
            sqlComm.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", v_INSERT_INTO, v_TABLE_COLUMN.ToString(), v_VALUES, v_TABLE_DATA_COLUMN.ToString(), v_Returning);

            // @COH_CM_SEQ_KEY feeds only the numbering subquery; the COH_CM_SEQ value column is
            // written separately through its helper.
            sqlComm.Parameters.AddWithValue("@COH_CM_SEQ_KEY", argRow["COH_CM_SEQ"].ToString().Trim().Replace("'", ""));
            if (v_HasAcceptYear)
                sqlComm.Parameters.AddWithValue("@COH_ACCEPT_YEAR", argRow["COH_ACCEPT_YEAR"].ToString());
            // Only placeholders recorded by fStrToParamValue are bound. Null string columns
            // already carry a literal null in the SQL and have no parameter.
            foreach (KeyValuePair<string, object> v_Param in v_StrParams)
                sqlComm.Parameters.AddWithValue(v_Param.Key, v_Param.Value);

            try
            {
                CommUtility.fClose_mSystem_DbConnect(sqlConn, dbConDataHelper.databaseServerType);
                FbTransaction pTran = sqlConn.BeginTransaction();
                sqlComm.Transaction = pTran;

                try
                {
                    // The scalar is the RETURNING value. The (int) unboxing cast succeeds only if
                    // the provider returns a boxed Int32.
                    object v_obj = sqlComm.ExecuteScalar();
                    if (v_obj != null)
                        V_RESULT = (int)v_obj;
                    
                    pTran.Commit();
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (sqlComm != null)
                {
                    sqlComm.Dispose();
                    sqlComm = null;
                }

                if (sqlConn != null)
                {
                    if (sqlConn.State != ConnectionState.Closed)
                        sqlConn.Close();

                    sqlConn.Dispose();
                    sqlConn = null;
                }
            }
            return V_RESULT;
        }
        private static string fStrToParamValue(object argValue, string argComma, string argName, Dictionary<string, object> argParams)
        {
            if (argValue == null || argValue == DBNull.Value)
                return string.Format("{0}null", argComma);

            argParams[argName] = argValue.ToString();
            return string.Format("{0}{1}", argComma, argName);
        }
        /// <summary>
        /// 교인 직분 정보 수정은 지원하지 않는다
        /// </summary>
        /// <param name="argRow">수정할 교인 정보</param>
        /// <returns>항상 -1</returns>
        protected internal int fChrist_Organ_Pop_Update(DataRow argRow)
        {
            // Touches no database and leaves argRow unchanged.
            return -1;
        }
        /// <summary>
        /// 교인 직분을 삭제한다
        /// </summary>
        /// <param name="argCM_SEQ">삭제할 교인시퀀스</param>
        /// <param name="argCOH_LV">삭제할 교인 직분 레벨시퀀스</param>
        /// <param name="argIsPDelete">교인 직분을 영구삭제할것인지, 여부</param>
        /// <returns>삭제된 레코드 갯수</returns>
        protected internal int fChrist_Organ_Pop_Delete(Int64 argCM_SEQ, int argCOH_LV, bool argIsPDelete)
        {
            // Failures throw, so a normal return gives the affected-row count from
            // ExecuteNonQuery.
            int V_RESULT = -1;

            FbConnection sqlConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand sqlComm = sqlConn.CreateCommand();

            sqlComm.CommandType = CommandType.Text;
            // With argIsPDelete the row is removed. Otherwise COH_DELETED is set to 1, which the
            // select's COH_DELETED = 0 condition then hides. The key values are numeric types
            // formatted straight into the SQL text.
            if (argIsPDelete)
            {
                sqlComm.CommandText = string.Format("DELETE FROM CHRIST_ORGANIZATION_HISTORY WHERE (COH_CM_SEQ = {0} AND COH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCOH_LV.ToString());
            }
            else
            {
                sqlComm.CommandText = string.Format("UPDATE CHRIST_ORGANIZATION_HISTORY SET COH_DELETED = 1 where (COH_CM_SEQ = {0} AND COH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCOH_LV.ToString());
            }

            try
            {
                // Same sequence as the other methods: this call first, then the transaction on the
                // same connection.
                CommUtility.fClose_mSystem_DbConnect(sqlConn, dbConDataHelper.databaseServerType);
                FbTransaction pTran = sqlConn.BeginTransaction();
                sqlComm.Transaction = pTran;

                try
                {
                    V_RESULT = sqlComm.ExecuteNonQuery();
                    pTran.Commit();
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // As in the other methods, the inner handler rolls back and rethrows, and this
                // outer handler adds a delete-specific prefix message with the original exception
                // chained.
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // Unlike the other two finally blocks, this one disposes and closes without null
                // or state checks, right after the command and connection are created.
                sqlComm.Dispose();
                sqlComm = null;
                sqlConn.Close();
                sqlConn.Dispose();
                sqlConn = null;
            }
            return V_RESULT;
        }
    }
}
