#region U-CMS

/**
 * 1. 작업일 : 2012-02-08
 * 4. 이슈_번호:
 * 5. 파일명: DbCommandHelper.cs
 * 6. 프로젝트명: WIN UI 처리 UI-CMS-API( General API )
 * 7. 버전:
 * 8. 설명: SQL 문장을 Command Text 로 수행하는 클래스
 * 9. 수정이력 ( 수정일 - 수정자 - 버전 - 이슈_번호 - 코멘트 )
 *
 */

#endregion U-CMS

using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows;
using ChurchManager.Library;

using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region [●● CommandText 처리 ●● ]

        /// <summary>
        /// 교회연혁 ( 직분 이력 ) 중 삭제되지 않은 것을 조회하여 준다.
        /// </summary>
        /// <param name="christData"></param>
        /// <param name="argChristRow"></param>
        /// <param name="argChristSEQ"></param>
        /// <param name="argChristLv"></param>
        protected internal void fChrist_Grade_PoP_Select(DsUCMS christData, DataRow argChristRow, ArrayList argChristSEQ, ArrayList argChristLv)
        {
            // Builds a SELECT over the grade history rows that are not deleted, then copies the
            // results either into one row the caller supplies or into new rows of the
            // CHRIST_GRADE_HISTORY table in christData. When argChristRow is given, only the first
            // row of the ordered result is copied and nothing is added to the table. When it is
            // null, every result row is appended. The two lists narrow the result, are joined with
            // AND, and each list matches any of its values.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT CGH_LV_SEQ, CGH_ACCEPT_DATE, CGH_CM_SEQ, CGH_CM_NAME, CGH_GRADE, CGH_GRADE_TXT ");
            sbSql.Append(" ,CGH_CHURCH, CGH_CHURCH_ID, CGH_PASTOR, CGH_PASTOR_ID, CGH_REGISTER_DATETIME, CGH_MODY_DATETIME ");
            sbSql.Append(" ,CGH_REG_CM_SEQ, CGH_REG_ADMIN_SEQ, CGH_MOD_CM_SEQ, CGH_MOD_ADMIN_SEQ ");
            sbSql.Append(" ,CGH_DELETED ,CGH_ADD_INT1, CGH_ADD_INT2, CGH_ADD_INT3, CGH_ADD_BIG, CGH_ADD_VAR1, CGH_ADD_VAR2, CGH_ADD_VAR3, CGH_ADD_BOL1, CGH_ADD_BOL2 ");
            sbSql.Append(" FROM CHRIST_GRADE_HISTORY ");
            // Every selected column carries the CGH_ prefix, so the copy below reads only grade
            // history fields.
            sbSql.Append("     LEFT OUTER JOIN CHRIST_MEMBER CM ON ( CHRIST_GRADE_HISTORY.CGH_CM_SEQ = CM.CM_SEQ) ");
            // Rows that fChrist_Grade_Pop_Delete has flagged with CGH_DELETED = 1 are left out
            // here.
            sbSql.Append(" WHERE ( CGH_DELETED = 0 )");

            // vStrOr is the separator placed before the next condition. It is empty for the first
            // kept value and " OR " after that, so a group never starts with OR. Both buffers are
            // reset before each list.
            string vStrOr = "";
            string vStrBuf = "";
            string vSchAnd = " AND ";
            // Holds the FbParameter objects for both filter groups; they are attached to the
            // command once its text is final.
            ArrayList vParams = new ArrayList();

            // A null or empty list adds no filter, so the non-deleted rows of every member come
            // back.
            if (argChristSEQ != null && argChristSEQ.Count > 0)
            {
                vStrOr = "";
                vStrBuf = "";
                for (int vInx = 0; vInx < argChristSEQ.Count; vInx++)
                {
                    // Blank entries are skipped, but the parameter name still uses the loop index,
                    // so names can have gaps. Example: ["12", " ", "15"] builds " CGH_CM_SEQ =
                    // @CM_SEQ0  OR  CGH_CM_SEQ = @CM_SEQ2 " with @CM_SEQ0 = "12" and @CM_SEQ2 =
                    // "15".
                    if (!string.IsNullOrWhiteSpace(argChristSEQ[vInx].ToString()))
                    {
                        string vParamName = string.Format("@CM_SEQ{0}", vInx);
                        vStrBuf = vStrBuf + string.Format("{0} CGH_CM_SEQ = {1} ", vStrOr, vParamName);
                        // The value is bound as a string, trimmed and with every single quote
                        // removed, so " 1'2 " is sent as "12".
                        vParams.Add(new FbParameter(vParamName, argChristSEQ[vInx].ToString().Trim().Replace("'", "")));
                        vStrOr = " OR ";
                    }
                }

                // If every entry was blank, the buffer stays empty and no AND group is added, the
                // same result as an empty list.
                if (!string.IsNullOrWhiteSpace(vStrBuf))
                {
                    // The parentheses keep the ORs inside the AND with CGH_DELETED = 0. For the
                    // example above, the tail reads " AND  (  CGH_CM_SEQ = @CM_SEQ0  OR
                    // CGH_CM_SEQ = @CM_SEQ2  )".
                    sbSql.Append(string.Format("{0} ( {1} )", vSchAnd, vStrBuf));
                }
            }

            // Same pattern for sequence numbers, using @LV_SEQn names so they cannot clash with
            // the member parameters. Both groups apply together: member 12 with LV 3 returns only
            // that member's entry 3.
            if (argChristLv != null && argChristLv.Count > 0)
            {
                vStrOr = "";
                vStrBuf = "";
                for (int vInx = 0; vInx < argChristLv.Count; vInx++)
                {
                    if (!string.IsNullOrWhiteSpace(argChristLv[vInx].ToString()))
                    {
                        string vParamName = string.Format("@LV_SEQ{0}", vInx);
                        vStrBuf = vStrBuf + string.Format("{0} CGH_LV_SEQ = {1} ", vStrOr, vParamName);
                        vParams.Add(new FbParameter(vParamName, argChristLv[vInx].ToString().Trim().Replace("'", "")));
                        vStrOr = " OR ";
                    }
                }

                if (!string.IsNullOrWhiteSpace(vStrBuf))
                {
                    sbSql.Append(string.Format("{0} ( {1} )", vSchAnd, vStrBuf));
                }
            }
            // Sorts by newest accept date first, then by the highest sequence numbers. This order
            // decides which record a supplied argChristRow receives, since only the first result
            // is copied into it.
            sbSql.Append(" ORDER BY CGH_ACCEPT_DATE DESC, CGH_LV_SEQ DESC, CGH_CM_SEQ DESC ");
            // 위에 까지가 Query 를 생성하는 부분

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cs = dbCon.CreateCommand();
            cs.CommandType = CommandType.Text;
            cs.CommandText = sbSql.ToString();
            // Parameter names must match the @CM_SEQn and @LV_SEQn markers already written into
            // the command text.
            foreach (FbParameter vParam in vParams)
            {
                cs.Parameters.Add(vParam);
            }

            try
            {
                // Runs on the connection with the configured server type before a transaction is
                // begun; every method here takes this step in the same place.
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                // The read runs in its own transaction, which is committed after all rows are
                // copied.
                FbTransaction dbTrans = dbCon.BeginTransaction();
                cs.Transaction = dbTrans;

                try
                {
                    FbDataReader dr = cs.ExecuteReader(CommandBehavior.Default);
                    while (dr.Read())
                    {
                        DataRow drow;

                        // argChristRow picks the mode: null gives a fresh table row per result,
                        // non-null overwrites the caller's row.
                        if (argChristRow == null)
                        {
                            drow = christData.Tables["CHRIST_GRADE_HISTORY"].NewRow();
                        }
                        else
                        {
                            drow = argChristRow;
                        }
                       
                        // Columns are copied one by one by name, so the DataSet table must define
                        // each of them. A missing one throws, and the catch below rolls the
                        // transaction back.
                        drow["CGH_LV_SEQ"] = dr["CGH_LV_SEQ"];
                        drow["CGH_ACCEPT_DATE"] = dr["CGH_ACCEPT_DATE"];
                        drow["CGH_CM_SEQ"] = dr["CGH_CM_SEQ"];
                        drow["CGH_CM_NAME"] = dr["CGH_CM_NAME"];
                        drow["CGH_GRADE"] = dr["CGH_GRADE"];
                        drow["CGH_GRADE_TXT"] = dr["CGH_GRADE_TXT"];
                        drow["CGH_CHURCH"] = dr["CGH_CHURCH"];
                        drow["CGH_CHURCH_ID"] = dr["CGH_CHURCH_ID"];
                        drow["CGH_PASTOR"] = dr["CGH_PASTOR"];
                        drow["CGH_PASTOR_ID"] = dr["CGH_PASTOR_ID"];
                        drow["CGH_REGISTER_DATETIME"] = dr["CGH_REGISTER_DATETIME"];
                        drow["CGH_MODY_DATETIME"] = dr["CGH_MODY_DATETIME"];
                        drow["CGH_REG_CM_SEQ"] = dr["CGH_REG_CM_SEQ"];
                        drow["CGH_REG_ADMIN_SEQ"] = dr["CGH_REG_ADMIN_SEQ"];
                        drow["CGH_MOD_CM_SEQ"] = dr["CGH_MOD_CM_SEQ"];
                        drow["CGH_MOD_ADMIN_SEQ"] = dr["CGH_MOD_ADMIN_SEQ"];
                        drow["CGH_DELETED"] = dr["CGH_DELETED"];
                        drow["CGH_ADD_INT1"] = dr["CGH_ADD_INT1"];
                        drow["CGH_ADD_INT2"] = dr["CGH_ADD_INT2"];
                        drow["CGH_ADD_INT3"] = dr["CGH_ADD_INT3"];
                        drow["CGH_ADD_BIG"] = dr["CGH_ADD_BIG"];
                        drow["CGH_ADD_VAR1"] = dr["CGH_ADD_VAR1"];
                        drow["CGH_ADD_VAR2"] = dr["CGH_ADD_VAR2"];
                        drow["CGH_ADD_VAR3"] = dr["CGH_ADD_VAR3"];
                        drow["CGH_ADD_BOL1"] = dr["CGH_ADD_BOL1"];
                        drow["CGH_ADD_BOL2"] = dr["CGH_ADD_BOL2"];

                        // A supplied row is filled from the first result only and is not added to
                        // any table here. With no results it keeps its old values.
                        if (argChristRow != null)
                        {
                            // 행을 1개 검색한 것이면
                            break;
                        }
                        else
                        {
                            // Each new row is appended. Nothing clears the table first, so calling
                            // again with the same DataSet adds the same records again.
                            christData.Tables["CHRIST_GRADE_HISTORY"].Rows.Add(drow);
                        }
                    }

                    // The commit comes after the whole read and before the reader is closed.
                    dbTrans.Commit();
                 
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception e)
                {
                    // Rolls back and rethrows with the same message. The outer catch then adds the
                    // database-settings prefix, so every failure in this method, even a bad column
                    // name, reaches the caller under that prefix.
                    dbTrans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // Runs on success and on failure: disposes the command, then closes and disposes
                // the connection taken for this call.
                if (cs != null)
                {
                    cs.Dispose();
                    cs = null;
                }

                // Database Close
                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed)
                    {
                        dbCon.Close();
                    }

                    dbCon.Dispose();
                    dbCon = null;
                }
            }
        }

        /// <summary>
        /// P_교회연혁 수정시 입력
        /// </summary>
        /// <param name="argRow"></param>
        /// <returns></returns>
        protected internal int fChrist_Grade_Pop_Insert(DataRow argRow)
        {
            // Inserts one grade history row built from argRow. Returns the CGH_LV_SEQ the database
            // assigned, or -1 if no value came back. CGH_CM_SEQ is required because it both fills
            // the row and scopes the new sequence number.
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }

            if (argRow["CGH_CM_SEQ"] == null || argRow["CGH_CM_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CM_SEQ"].ToString()))
            {
                throw new Exception("등록할 인덱스키가 없습니다.");
            }

            // Stays -1 unless the RETURNING clause yields a value.
            int rValue = -1;

            string sInto = " INSERT INTO CHRIST_GRADE_HISTORY    ";
            string sVaulse = " VALUES ";
            // RETURNING makes the INSERT hand back the new CGH_LV_SEQ, which ExecuteScalar reads
            // below.
            string sReturnInto = " RETURNING CGH_LV_SEQ  ";

            // sFieldDot is the separator put before each field: blank for the first, " , " after
            // that. The same separator is passed to each value helper so the value list lines up
            // with the field list.
            string sFieldDot = "  ";
            StringBuilder sqlField = new StringBuilder();
            StringBuilder sqlValue = new StringBuilder();

            sqlField.Append(sFieldDot + "CGH_LV_SEQ");
            // CGH_LV_SEQ is numbered per member. It is one more than the member's highest value,
            // or 1 when the member has no rows, since MAX over no rows is null and COALESCE falls
            // back. Example: existing 1, 2 and 5 give 6; a new member gets 1. The subquery does
            // not filter CGH_DELETED, so flagged rows still count.
            sqlValue.Append(string.Format(" ( SELECT COALESCE( (MAX(CGH_LV_SEQ) + 1), {0} ) FROM CHRIST_GRADE_HISTORY ", "1"));
            sqlValue.Append("  WHERE  ( CGH_CM_SEQ = @LV_CM_SEQ ) )");


            sFieldDot = " , ";
            sqlField.Append(sFieldDot + "CGH_ACCEPT_DATE");
            sqlValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CGH_ACCEPT_DATE"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_CM_SEQ");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_CM_SEQ"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_CM_NAME");
            sqlValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CGH_CM_NAME"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_GRADE");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_GRADE"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_GRADE_TXT");
            sqlValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CGH_GRADE_TXT"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_CHURCH");
            sqlValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CGH_CHURCH"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_CHURCH_ID");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_CHURCH_ID"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_PASTOR");
            sqlValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CGH_PASTOR"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_PASTOR_ID");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_PASTOR_ID"], sFieldDot));

            // This column, the next one and CGH_DELETED are written only when fDataDbNullToEmpty
            // returns false for the row value. Otherwise they are left out of both lists, and the
            // INSERT does not set them.
            if (!CommUtility.fDataDbNullToEmpty(argRow["CGH_REGISTER_DATETIME"]))
            {
                sqlField.Append(sFieldDot + "CGH_REGISTER_DATETIME");
                sqlValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CGH_REGISTER_DATETIME"], sFieldDot));
            }

            if (!CommUtility.fDataDbNullToEmpty(argRow["CGH_MODY_DATETIME"]))
            {
                sqlField.Append(sFieldDot + "CGH_MODY_DATETIME");
                sqlValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CGH_MODY_DATETIME"], sFieldDot));
            }

            sqlField.Append(sFieldDot + "CGH_REG_CM_SEQ");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_REG_CM_SEQ"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_REG_ADMIN_SEQ");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_REG_ADMIN_SEQ"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_MOD_CM_SEQ");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_MOD_CM_SEQ"], sFieldDot));

            sqlField.Append(sFieldDot + "CGH_MOD_ADMIN_SEQ");
            sqlValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CGH_MOD_ADMIN_SEQ"], sFieldDot));

            // Follows the same optional rule, with the value rendered by the bool helper.
            if (!CommUtility.fDataDbNullToEmpty(argRow["CGH_DELETED"]))
            {
                sqlField.Append(sFieldDot + "CGH_DELETED");
                sqlValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CGH_DELETED"], sFieldDot));
            }

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cs = dbCon.CreateCommand();
            cs.CommandType = CommandType.Text;
            // Final shape: " INSERT INTO CHRIST_GRADE_HISTORY (fields) VALUES (values) RETURNING
            // CGH_LV_SEQ".
            cs.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", sInto, sqlField.ToString(), sVaulse, sqlValue.ToString(), sReturnInto);
            // The only bound parameter is the member key inside the sequence subquery; the
            // CommUtility helpers have already rendered all other values into the text.
            cs.Parameters.Add(new FbParameter("@LV_CM_SEQ", argRow["CGH_CM_SEQ"]));

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                FbTransaction dbTrans = dbCon.BeginTransaction();
                cs.Transaction = dbTrans;

                try
                {
                    // ExecuteScalar reads the RETURNING value. The unboxing cast needs it to
                    // arrive as a boxed int.
                    Object obj = cs.ExecuteScalar();

                    if (obj != null)
                    {
                        rValue = (int)obj;
                    }

                    // Committed only after the value is read, so the number returned belongs to a
                    // stored row.
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    // Rolls back and rethrows; the outer catch adds the database-settings prefix.
                    dbTrans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // Runs in every case, disposing the command and the connection taken for this
                // insert.
                if (cs != null)
                {
                    cs.Dispose();
                    cs = null;
                }

                // Database Close
                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed)
                    {
                        dbCon.Close();
                    }

                    dbCon.Dispose();
                    dbCon = null;
                }
            }

            return rValue;
        }

        /// <summary>
        /// P_교회연혁
        /// </summary>
        /// <param name="argRow"></param>
        /// <returns></returns>
        protected internal int fChrist_Grade_Pop_Update(DataRow argRow)
        {
            // Rewrites one grade history row found by its two-part key, CGH_LV_SEQ and CGH_CM_SEQ
            // from argRow. Returns 1 once the update commits. The 1 does not depend on how many
            // rows matched, so a key that matches nothing still gives 1.
            int rValue = -1;

            if (argRow == null)
            {
                throw new Exception("수정 정보가 부족합니다.");
            }

            // Both key parts must be present; null, DBNull and blank text are all rejected before
            // any SQL is built.
            if (argRow["CGH_LV_SEQ"] == null || argRow["CGH_LV_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_LV_SEQ"].ToString()))
            {
                throw new Exception("수정 LV 정보가 부족합니다.");
            }

            if (argRow["CGH_CM_SEQ"] == null || argRow["CGH_CM_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CM_SEQ"].ToString()))
            {
                throw new Exception("수정 SEQ 정보가 부족합니다.");
            }
         

            string sUpdateInto = " UPDATE CHRIST_GRADE_HISTORY SET ";

            StringBuilder sqlSet = new StringBuilder();
            StringBuilder sqlWhere = new StringBuilder();
            string sUpdateValueComma = " ";
            ArrayList vParams = new ArrayList();

            // The key values are bound as parameters. The SET clause below also writes CGH_CM_SEQ
            // from the same column, so the member key is set to its own value.
            sqlWhere.Append(" WHERE (CGH_LV_SEQ = @W_CGH_LV_SEQ) AND (CGH_CM_SEQ = @W_CGH_CM_SEQ)  ");
            vParams.Add(new FbParameter("@W_CGH_LV_SEQ", argRow["CGH_LV_SEQ"]));
            vParams.Add(new FbParameter("@W_CGH_CM_SEQ", argRow["CGH_CM_SEQ"]));

            // The modification time comes from the local clock when the SQL is built and is
            // written as a quoted 'yyyy-MM-dd HH:mm:ss' literal. This column is written on every
            // update, whatever argRow holds.
            sqlSet.Append(string.Format("{0} CGH_MODY_DATETIME = '{1}'", sUpdateValueComma, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))); // Modefiey한 시간을 정화하게 표시하도록 한다
            sUpdateValueComma = " , ";

            // CGH_MOD_ADMIN_SEQ is set to the literal 0 on every update. CGH_MOD_CM_SEQ and the
            // register columns are left as they are.
            sqlSet.Append(string.Format("{0} CGH_MOD_ADMIN_SEQ = {1}", sUpdateValueComma, "0"));

            // Each remaining column follows one rule: null, DBNull or blank text writes SQL null,
            // and anything else is bound as a parameter. So clearing a field in the row clears it
            // in the database.
            if (argRow["CGH_ACCEPT_DATE"] == null || argRow["CGH_ACCEPT_DATE"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_ACCEPT_DATE"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_ACCEPT_DATE = null", sUpdateValueComma));
            }
            else
            {
                // A non-empty accept date is cast to DateTime and written as a 'yyyy-MM-dd'
                // literal, which drops any time part. A value that is not a DateTime makes the
                // cast throw before any connection is taken.
                sqlSet.Append(string.Format("{0} CGH_ACCEPT_DATE = '{1}'", sUpdateValueComma, ((DateTime)argRow["CGH_ACCEPT_DATE"]).ToString("yyyy-MM-dd")));
            }
            
            if (argRow["CGH_CM_SEQ"] == null || argRow["CGH_CM_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CM_SEQ"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_CM_SEQ = null ", sUpdateValueComma)); 
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_CM_SEQ = @CGH_CM_SEQ ", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_CM_SEQ", argRow["CGH_CM_SEQ"]));
            }
            
            if (argRow["CGH_CM_NAME"] == null || argRow["CGH_CM_NAME"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CM_NAME"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_CM_NAME = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_CM_NAME = @CGH_CM_NAME", sUpdateValueComma));
                // Text columns are bound as their ToString() value, while numeric ones such as
                // CGH_GRADE are bound as the raw row value.
                vParams.Add(new FbParameter("@CGH_CM_NAME", argRow["CGH_CM_NAME"].ToString()));
            }
            
            if (argRow["CGH_GRADE"] == null || argRow["CGH_GRADE"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_GRADE"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_GRADE = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_GRADE = @CGH_GRADE ", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_GRADE", argRow["CGH_GRADE"]));
            }
            
            if (argRow["CGH_GRADE_TXT"] == null || argRow["CGH_GRADE_TXT"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_GRADE_TXT"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_GRADE_TXT = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_GRADE_TXT = @CGH_GRADE_TXT", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_GRADE_TXT", argRow["CGH_GRADE_TXT"].ToString()));
            }
            
            if (argRow["CGH_CHURCH"] == null || argRow["CGH_CHURCH"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CHURCH"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_CHURCH = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_CHURCH = @CGH_CHURCH", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_CHURCH", argRow["CGH_CHURCH"].ToString()));
            }
            
            if (argRow["CGH_CHURCH_ID"] == null || argRow["CGH_CHURCH_ID"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_CHURCH_ID"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_CHURCH_ID = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_CHURCH_ID = @CGH_CHURCH_ID ", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_CHURCH_ID", argRow["CGH_CHURCH_ID"]));
            }
            
            if (argRow["CGH_PASTOR"] == null || argRow["CGH_PASTOR"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_PASTOR"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_PASTOR = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_PASTOR = @CGH_PASTOR", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_PASTOR", argRow["CGH_PASTOR"].ToString()));
            }
            
            if (argRow["CGH_PASTOR_ID"] == null || argRow["CGH_PASTOR_ID"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["CGH_PASTOR_ID"].ToString()))
            {
                sqlSet.Append(string.Format("{0} CGH_PASTOR_ID = null ", sUpdateValueComma));
            }
            else
            {
                sqlSet.Append(string.Format("{0} CGH_PASTOR_ID = @CGH_PASTOR_ID ", sUpdateValueComma));
                vParams.Add(new FbParameter("@CGH_PASTOR_ID", argRow["CGH_PASTOR_ID"]));
            }

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cs = dbCon.CreateCommand();
            cs.CommandType = CommandType.Text;
            // Final shape: " UPDATE CHRIST_GRADE_HISTORY SET  CGH_MODY_DATETIME = '...' ,
            // CGH_MOD_ADMIN_SEQ = 0 , ... WHERE (CGH_LV_SEQ = @W_CGH_LV_SEQ) AND (CGH_CM_SEQ =
            // @W_CGH_CM_SEQ)".
            cs.CommandText = string.Format("{0} {1} {2} ", sUpdateInto, sqlSet.ToString(), sqlWhere.ToString());
            foreach (FbParameter vParam in vParams)
            {
                cs.Parameters.Add(vParam);
            }

            FbTransaction dbTrans;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                dbTrans = dbCon.BeginTransaction();
                cs.Transaction = dbTrans;

                try
                {
                    cs.ExecuteNonQuery();

                    dbTrans.Commit();

                    // Set only after the commit succeeds; any failure leaves the method by an
                    // exception instead.
                    rValue = 1;
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();

                    // On failure the command and connection are disposed and set to null here, so
                    // the finally block below finds them null and skips them.
                    if (cs != null)
                    {
                        cs.Dispose();
                        cs = null;
                    }

                    // Database Close
                    if (dbCon != null)
                    {
                        if (dbCon.State != ConnectionState.Closed)
                        {
                            dbCon.Close();
                        }

                        dbCon.Dispose();
                        dbCon = null;
                    }
                    // The outer catch wraps this again with the database-settings prefix, so the
                    // caller sees both messages joined.
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (cs != null)
                {
                    cs.Dispose();
                    cs = null;
                }

                // Database Close
                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed)
                    {
                        dbCon.Close();
                    }

                    dbCon.Dispose();
                    dbCon = null;
                }
            }

            return rValue;
        }

        /// <summary>
        /// P_교회연혁
        /// </summary>
        /// <param name="argCM_SEQ"></param>
        /// <param name="argCGH_LV"></param>
        /// <param name="argIsPDelete"></param>
        /// <returns></returns>
        protected internal int fChrist_Grade_Pop_Delete(long argCM_SEQ, int argCGH_LV, bool argIsPDelete)
        {
            // Removes one history entry by member and sequence number, either for good or by flag.
            // Returns the affected row count from ExecuteNonQuery, which is 0 when the key matches
            // nothing.
            int rValue = -1;
            
            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cs = dbCon.CreateCommand();
            cs.CommandType = CommandType.Text;

            // Delete 형태로 삭제의 경우( P_만 삭제), 아니면 실제 D를 1처리로 처리
            if (argIsPDelete)
            {
                // When argIsPDelete is true, the row is deleted outright. The numbers are
                // formatted straight into the text; as long and int they render as plain digits,
                // with a minus sign if negative.
                cs.CommandText = string.Format("DELETE FROM CHRIST_GRADE_HISTORY WHERE (CGH_CM_SEQ = {0} AND CGH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCGH_LV.ToString());
            }
            else
            {
                // Otherwise only CGH_DELETED is set to 1. The row stays but is hidden by
                // fChrist_Grade_Pop_Select's CGH_DELETED = 0 filter. fChrist_Grade_Pop_Insert's
                // MAX still counts it, so a flagged sequence number is not handed out again.
                cs.CommandText = string.Format("UPDATE CHRIST_GRADE_HISTORY SET CGH_DELETED = 1 where (CGH_CM_SEQ = {0} AND CGH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCGH_LV.ToString());
            }
            
            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                FbTransaction dbTrans = dbCon.BeginTransaction();
                cs.Transaction = dbTrans;

                try
                {
                    // The row count is read before the commit and is the value the method returns.
                    rValue= cs.ExecuteNonQuery();
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Failures here carry a delete-failed prefix instead of the database-settings one
                // the other methods use.
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + e.Message, e);
            }
            finally
            {
                // Database Close
                cs.Dispose();
                cs = null;

                // Unlike the other methods, cleanup here closes and disposes the connection with
                // no null or state checks.
                dbCon.Close();
                dbCon.Dispose();
                dbCon = null;
            }

            return rValue;
        }
   
        #endregion
    }
}
