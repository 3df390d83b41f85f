/*
 * Reads and inserts rows of the LOCALWORSHIP table in a Firebird database for the partial
 * DbCmdHelper class. The select method builds its SQL text step by step. It always starts the
 * WHERE clause with the deleted flag, then ANDs one OR'd, parameterised group for each filter list
 * that is given. It runs the query in a transaction and copies each result row either into a new
 * row of a DataSet's LOCALWORSHIP table or onto one caller-supplied DataRow. The insert method
 * builds paired column and value lists from a DataRow, computes the new LW_NO inside the statement
 * from the row's year and month, and reads that number back through RETURNING. Both methods take
 * their connection from dbConDataHelper and dispose the command and connection in finally.
 */
using DevExpress.Xpf.Core;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region SQL
        #region <= LOCALWORSHIP >

        /// <summary>
        /// 
        /// </summary>
        /// <param name="argFillDataSet">메모리DB에 채울 DataSet (null이면 argRow 사용)</param>
        /// <param name="argIsDeleted">삭제 유무</param>
        /// <param name="argRow">메모리DB에 데이터를 채우기 위한 DataRow (null이면 메모리DB를 사용하지 않음)</param>
        /// <param name="argFwSeq">SEQ</param>
        /// <param name="argStartYear">년도 -  시작</param>
        /// <param name="argEndYear">년도 - 끝</param>
        /// <param name="argArListCmName">교인 이름이 포함되는 리스트</param>
        /// <param name="argArListCmSEQ">교인 SEQ가 포함되는 리스트</param>
        /// <param name="argArListStatus">상태가 포함되는 리스트</param>
        /// <param name="argArListStatusTxt">상태이름이 포함되는 리스트</param>
        /// <param name="argArListYear">년도가 포함되는 리스트</param>
        /// <returns></returns>
        protected internal int mLocalWorShip_Select(DataSet argFillDataSet
           , bool? argIsDeleted
           , DataRow argRow
           , int? argFwSeq
           , string argStartYear = null
           ,string argEndYear = null
           ,ArrayList argArListCmName = null
           ,ArrayList argArListCmSEQ = null
           ,ArrayList argArListStatus = null
           ,ArrayList argArListStatusTxt = null
           ,ArrayList argArListYear = null
           )
        {
          

            // Stays -1 when no row is read and becomes 1 once any row is copied, so callers learn
            // only whether something matched, not how many rows.
            int functionReturnValue = -1;
            // Either a DataSet must be given, or both argRow and argFwSeq; without a DataSet, one
            // record is loaded by its number into argRow.
            if (argFillDataSet == null) {
                if ((argRow == null) || (argFwSeq == null)) {
                    throw new Exception("입력할 데이터 테이블이 없습니다.");
                }
            }
            // The query text and its parameter list grow together: every @name appended to xSQL
            // gets a matching FbParameter in xParams.
            StringBuilder xSQL = new StringBuilder();
            List<FbParameter> xParams = new List<FbParameter>();

            #region SQL - SELECT
            // The copy loop reads these columns, and the EXT_LW_* aliases below, by name, so
            // renaming a column or alias means changing the copy code as well.
            xSQL.Append(" SELECT LW.LW_NO,LW.LW_DATE, LW.LW_TIME,LW.LW_TIME_END,LW.LW_STATUS,LW.LW_STATUS_TXT,LW.LW_CM,LW.LW_CM_NAME,LW.LW_LEADER1,LW.LW_LEADER2,LW.LW_TYPE,LW.LW_SECTION,LW.LW_MEMBER ");
            xSQL.Append(" , LW.LW_BIBLE_OLD, LW.LW_BIBLE_OLD_JANG,LW.LW_BIBLE_OLD_JUL_START,LW.LW_BIBLE_OLD_JUL_END,LW.LW_BIBLE_NEW,LW.LW_BIBLE_NEW_JANG,LW.LW_BIBLE_NEW_JUL_START,LW.LW_BIBLE_NEW_JUL_END ");
            xSQL.Append(" , LW.LW_CCM, LW.LW_ORG_NAME, LW.LW_PLAYER_TITLE,LW.LW_DETAIL,LW.LW_COMMENT,LW.LW_USED,LW.LW_DELETED,LW.LW_REG_TIMESTAMP,LW.LW_MODY_TIMESTAMP,LW.LW_REG_CM_SEQ, LW.LW_REG_ADM_SEQ,LW.LW_MOD_CM_SEQ,LW.LW_MOD_ADM_SEQ ");
            xSQL.Append(" , LW.LW_ADD_VAR1, LW.LW_ADD_VAR2, LW.LW_ADD_VAR3 ");
            xSQL.Append(" , CMA.CM_NAME AS EXT_LW_CM_NAME,CMA.CM_TEL_NO AS EXT_LW_CM_TEL,CMA.CM_HP_NO_F AS EXT_LW_CM_HP_NO_F,CMA.CM_HP_NO_M AS EXT_LW_CM_HP_NO_M,CMA.CM_HP_NO_L AS EXT_LW_CM_HP_NO_L,CMA.CM_ADDRESS AS EXT_LW_CM_ADDRESS, CMA.CM_STREET AS EXT_LW_CM_STREET, CMA.CM_ADDRESS_BUNJI AS EXT_LW_CM_ADDRESS_BUNJI, CMA.CM_GENDER AS EXT_LW_CM_GENDER, CMA.CM_DUTY_TXT AS EXT_LW_CM_DUTY ");

            xSQL.Append(" FROM LOCALWORSHIP LW ");
            // A left outer join keeps worship rows whose LW_CM matches no member; their EXT_LW_*
            // values then come back as DBNull.
            xSQL.Append("     LEFT OUTER JOIN CHRIST_MEMBER AS CMA ON ( CMA.CM_SEQ = LW.LW_CM ) ");
            #endregion
            #region SQL - WHERE

            // A WHERE keyword is emitted on every path: true selects deleted rows, while false or
            // null selects non-deleted ones, so every later filter can safely begin with AND.
            if (argIsDeleted != null)
            {
                if ((bool)argIsDeleted && argIsDeleted != null)
                {
                    xSQL.Append(" WHERE  ( LW.LW_DELETED = 1 )");
                }
                else if (!(bool)argIsDeleted && argIsDeleted != null)
                {
                    xSQL.Append(" WHERE ( LW.LW_DELETED = 0 ) ");
                }
            }
            else
            {
                xSQL.Append(" WHERE ( LW.LW_DELETED = 0 ) ");
            }

            // Only a positive number passes this check; the number is written straight into the
            // SQL text rather than bound as a parameter.
            if (argFwSeq != null)
            {
                if ((int)argFwSeq >0 && argFwSeq != null)
                {
                    xSQL.Append(" AND ( LW.LW_NO = " + argFwSeq.ToString() + " ) ");
                }
            }


            // Start and end bounds are bound as strings and compared with LW_DATE, so their text
            // must be something the database can convert for that comparison; blank or whitespace
            // text adds no bound.
            if(argStartYear !=null && !string.IsNullOrWhiteSpace(argStartYear)){
                xSQL.Append(" AND ( LW.LW_DATE   >= @START_YEAR ) ");
                xParams.Add(new FbParameter("@START_YEAR", argStartYear));
            }

            if (argEndYear != null && !string.IsNullOrWhiteSpace(argEndYear))
            {
                xSQL.Append(" AND ( LW.LW_DATE  <= @END_YEAR ) ");
                xParams.Add(new FbParameter("@END_YEAR", argEndYear));
            }

            // Each list filter becomes one parenthesised group of OR'd conditions, and the groups
            // are ANDed together; a two-item year list yields ( EXTRACT (YEAR FROM LW.LW_DATE) =
            // @YEAR0 OR EXTRACT (YEAR FROM LW.LW_DATE) = @YEAR1 ).
            if (argArListYear != null && argArListYear.Count > 0)
            {
                // OR_GUBUN is empty for the first item and " OR " for the rest, so the group never
                // starts with a dangling OR.
                string OR_GUBUN = "";
                string InSertValue = "";
                for (int i = 0; i < argArListYear.Count; i++)
                {
                    InSertValue += string.Format("{0} EXTRACT (YEAR FROM LW.LW_DATE)  = @YEAR{1} ", OR_GUBUN, i);
                    // The index suffix keeps parameter names unique within a list, and each list
                    // uses its own prefix, so lists never clash.
                    xParams.Add(new FbParameter("@YEAR" + i, argArListYear[i].ToString()));
                    OR_GUBUN = " OR ";
                }
                xSQL.Append(" AND ( " + InSertValue + " ) ");
            }


            // Member names use Firebird CONTAINING, a substring test on the joined CM_NAME, so a
            // worship row with no matching member never passes this filter.
            if (argArListCmName != null && argArListCmName.Count > 0)
            {
                string OR_GUBUN = "";
                string InSertValue = "";
                for (int i = 0; i < argArListCmName.Count; i++)
                {
                    InSertValue += string.Format("{0} CMA.CM_NAME CONTAINING @CM_NAME{1} ", OR_GUBUN, i);
                    xParams.Add(new FbParameter("@CM_NAME" + i, argArListCmName[i].ToString()));
                    OR_GUBUN = " OR ";
                }
                xSQL.Append(" AND ( " + InSertValue + " ) ");
            }


            // Member numbers are compared with LW_CM on the worship row itself, so this filter
            // does not depend on the join finding a member.
            if (argArListCmSEQ != null && argArListCmSEQ.Count > 0)
            {
                string OR_GUBUN = "";
                string InSertValue = "";
                for (int i = 0; i < argArListCmSEQ.Count; i++)
                {
                    InSertValue += string.Format("{0} LW.LW_CM = @CM_SEQ{1} ", OR_GUBUN, i);
                    xParams.Add(new FbParameter("@CM_SEQ" + i, argArListCmSEQ[i].ToString()));
                    OR_GUBUN = " OR ";
                }
                xSQL.Append(" AND ( " + InSertValue + " ) ");
            }

            // Status values must match exactly; each item is bound as its ToString() text.
            if (argArListStatus != null && argArListStatus.Count > 0)
            {
                string OR_GUBUN = "";
                string InSertValue = "";
                for (int i = 0; i < argArListStatus.Count; i++)
                {
                    InSertValue += string.Format("{0} LW.LW_STATUS = @STATUS{1} ", OR_GUBUN, i);
                    xParams.Add(new FbParameter("@STATUS" + i, argArListStatus[i].ToString()));
                    OR_GUBUN = " OR ";
                }
                xSQL.Append(" AND ( " + InSertValue + " ) ");
            }


            // Status text, unlike the status value above, is matched as a substring with
            // CONTAINING.
            if (argArListStatusTxt != null && argArListStatusTxt.Count > 0)
            {
                string OR_GUBUN = "";
                string InSertValue = "";
                for (int i = 0; i < argArListStatusTxt.Count; i++)
                {
                    InSertValue += string.Format("{0} LW.LW_STATUS_TXT CONTAINING @STATUS_TXT{1} ", OR_GUBUN, i);
                    xParams.Add(new FbParameter("@STATUS_TXT" + i, argArListStatusTxt[i].ToString()));
                    OR_GUBUN = " OR ";
                }
                xSQL.Append(" AND ( " + InSertValue + " ) ");
            }


            

            // Whenever argFwSeq is non-null, this adds an LW_NO equality a second time without the
            // positive check above, so a zero or negative value still limits the query to that
            // exact number.
            if (argFwSeq != null)
            {
                xSQL.Append(" AND ( LW_NO  = " + argFwSeq.ToString() + " ) ");
            }
            #endregion
            #region SQL - ORDER BY
            // Highest numbers come first; in single-row mode this order decides which record ends
            // up in argRow.
            xSQL.Append(" ORDER BY LW.LW_NO DESC, LW.LW_DATE DESC ");
            #endregion

            //	SQL Execute
            FbConnection cn = (FbConnection)this.dbConDataHelper.fGetSqlConnion();
            // The parameters are attached before execution, so every @name in the text must have
            // been added to xParams by now.
            FbCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = xSQL.ToString();
            foreach (FbParameter xParam in xParams)
            {
                cmd.Parameters.Add(xParam);
            }
            try
            {
                try
                {
                    CommUtility.fClose_mSystem_DbConnect(cn, this.dbConDataHelper.databaseServerType);
                    // The read runs inside a transaction that is committed after all rows are read
                    // and rolled back if reading or copying throws.
                    FbTransaction tran = cn.BeginTransaction();
                    cmd.Transaction = tran;
                    try
                    {
                        FbDataReader dr = cmd.ExecuteReader(CommandBehavior.Default);
                        while (dr.Read())
                        {
                            // DataSet mode wins when both targets are given; argRow is then left
                            // untouched.
                            if (argFillDataSet != null)
                            {
                               
                                // The DataSet must already hold a LOCALWORSHIP table with every
                                // column assigned here, including LW_GRID_CHECKED, which is not in
                                // the query and is always set to false.
                                DataRow pRow = argFillDataSet.Tables["LOCALWORSHIP"].NewRow();
                                pRow["LW_GRID_CHECKED"] = false;
                                pRow["LW_NO"] = dr["LW_NO"];
                                pRow["LW_DATE"] = dr["LW_DATE"];
                                pRow["LW_TIME"] = dr["LW_TIME"];
                                pRow["LW_TIME_END"] = dr["LW_TIME_END"];
                                pRow["LW_STATUS"] = dr["LW_STATUS"];
                                pRow["LW_STATUS_TXT"] = dr["LW_STATUS_TXT"];
                                pRow["LW_CM"] = dr["LW_CM"];
                                pRow["LW_CCM"] = dr["LW_CCM"];
                                pRow["LW_ORG_NAME"] = dr["LW_ORG_NAME"];
                                pRow["LW_CM_NAME"] = dr["LW_CM_NAME"];
                                pRow["LW_LEADER1"] = dr["LW_LEADER1"];
                                pRow["LW_LEADER2"] = dr["LW_LEADER2"];
                                pRow["LW_TYPE"] = dr["LW_TYPE"];
                                pRow["LW_SECTION"] = dr["LW_SECTION"];
                                pRow["LW_MEMBER"] = dr["LW_MEMBER"];
                                pRow["LW_PLAYER_TITLE"] = dr["LW_PLAYER_TITLE"];
                                pRow["LW_DETAIL"] = dr["LW_DETAIL"];
                                pRow["LW_COMMENT"] = dr["LW_COMMENT"];
                                pRow["LW_USED"] = dr["LW_USED"];
                                pRow["LW_DELETED"] = dr["LW_DELETED"];
                                pRow["LW_REG_TIMESTAMP"] = dr["LW_REG_TIMESTAMP"];
                                pRow["LW_MODY_TIMESTAMP"] = dr["LW_MODY_TIMESTAMP"];
                                pRow["LW_REG_CM_SEQ"] = dr["LW_REG_CM_SEQ"];
                                pRow["LW_REG_ADM_SEQ"] = dr["LW_REG_ADM_SEQ"];
                                pRow["LW_MOD_CM_SEQ"] = dr["LW_MOD_CM_SEQ"];
                                pRow["LW_MOD_ADM_SEQ"] = dr["LW_MOD_ADM_SEQ"];

                                pRow["LW_ADD_VAR1"] = dr["LW_ADD_VAR1"];
                                pRow["LW_ADD_VAR2"] = dr["LW_ADD_VAR2"];
                                pRow["LW_ADD_VAR3"] = dr["LW_ADD_VAR3"];

                                pRow["EXT_LW_CM_NAME"] = dr["EXT_LW_CM_NAME"];
                                pRow["EXT_LW_CM_TEL"] = dr["EXT_LW_CM_TEL"];
                                pRow["EXT_LW_CM_HP_NO_F"] = dr["EXT_LW_CM_HP_NO_F"];
                                pRow["EXT_LW_CM_HP_NO_M"] = dr["EXT_LW_CM_HP_NO_M"];
                                pRow["EXT_LW_CM_HP_NO_L"] = dr["EXT_LW_CM_HP_NO_L"];
                                // The address stored is CM_ADDRESS when it has non-blank text,
                                // otherwise CM_ADDRESS_BUNJI when that is non-blank, otherwise an
                                // empty string, so this column never receives DBNull.
                                string VAL_ADDRESS = "";
                                if (dr["EXT_LW_CM_ADDRESS"] == DBNull.Value || string.IsNullOrWhiteSpace(dr["EXT_LW_CM_ADDRESS"].ToString()))
                                {
                                    if (dr["EXT_LW_CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["EXT_LW_CM_ADDRESS_BUNJI"].ToString()))
                                    {
                                        VAL_ADDRESS = dr["EXT_LW_CM_ADDRESS_BUNJI"].ToString();
                                    }
                                }
                                else {
                                    VAL_ADDRESS = dr["EXT_LW_CM_ADDRESS"].ToString();
                                }

                                pRow["EXT_LW_CM_ADDRESS"] = VAL_ADDRESS;
                                pRow["EXT_LW_CM_STREET"] = dr["EXT_LW_CM_STREET"];
                                pRow["EXT_LW_CM_GENDER"] = dr["EXT_LW_CM_GENDER"];

                              

                                pRow["EXT_LW_CM_DUTY"] = dr["EXT_LW_CM_DUTY"];

                                // Rows already in the table are neither cleared nor matched, so
                                // each call appends one new row per record read.
                                argFillDataSet.Tables["LOCALWORSHIP"].Rows.Add(pRow);
                                functionReturnValue = 1;
                            }
                            else if ((argRow != null))
                            {
                                // In single-row mode every record read overwrites the same argRow;
                                // with several matches, the last one read, which has the lowest
                                // LW_NO under the ORDER BY, is what remains.
                                argRow["LW_GRID_CHECKED"] = false;
                                argRow["LW_NO"] = dr["LW_NO"];
                                argRow["LW_DATE"] = dr["LW_DATE"];
                                argRow["LW_TIME"] = dr["LW_TIME"];
                                argRow["LW_TIME_END"] = dr["LW_TIME_END"];
                                argRow["LW_STATUS"] = dr["LW_STATUS"];
                                argRow["LW_STATUS_TXT"] = dr["LW_STATUS_TXT"];
                                argRow["LW_CM"] = dr["LW_CM"];
                                argRow["LW_CM_NAME"] = dr["LW_CM_NAME"];
                                argRow["LW_CCM"] = dr["LW_CCM"];
                                argRow["LW_ORG_NAME"] = dr["LW_ORG_NAME"];
                                argRow["LW_LEADER1"] = dr["LW_LEADER1"];
                                argRow["LW_LEADER2"] = dr["LW_LEADER2"];
                                argRow["LW_TYPE"] = dr["LW_TYPE"];
                                argRow["LW_SECTION"] = dr["LW_SECTION"];
                                argRow["LW_MEMBER"] = dr["LW_MEMBER"];
                                argRow["LW_PLAYER_TITLE"] = dr["LW_PLAYER_TITLE"];
                                argRow["LW_DETAIL"] = dr["LW_DETAIL"];
                                
                                
                                argRow["LW_COMMENT"] = dr["LW_COMMENT"];
                                argRow["LW_USED"] = dr["LW_USED"];
                                argRow["LW_DELETED"] = dr["LW_DELETED"];
                                argRow["LW_REG_TIMESTAMP"] = dr["LW_REG_TIMESTAMP"];
                                argRow["LW_MODY_TIMESTAMP"] = dr["LW_MODY_TIMESTAMP"];
                                argRow["LW_REG_CM_SEQ"] = dr["LW_REG_CM_SEQ"];
                                argRow["LW_REG_ADM_SEQ"] = dr["LW_REG_ADM_SEQ"];
                                argRow["LW_MOD_CM_SEQ"] = dr["LW_MOD_CM_SEQ"];
                                argRow["LW_MOD_ADM_SEQ"] = dr["LW_MOD_ADM_SEQ"];

                                argRow["LW_ADD_VAR1"] = dr["LW_ADD_VAR1"];
                                argRow["LW_ADD_VAR2"] = dr["LW_ADD_VAR2"];
                                argRow["LW_ADD_VAR3"] = dr["LW_ADD_VAR3"];

                                argRow["EXT_LW_CM_NAME"] = dr["EXT_LW_CM_NAME"];
                                argRow["EXT_LW_CM_TEL"] = dr["EXT_LW_CM_TEL"];
                                argRow["EXT_LW_CM_HP_NO_F"] = dr["EXT_LW_CM_HP_NO_F"];
                                argRow["EXT_LW_CM_HP_NO_M"] = dr["EXT_LW_CM_HP_NO_M"];
                                argRow["EXT_LW_CM_HP_NO_L"] = dr["EXT_LW_CM_HP_NO_L"];
                                argRow["EXT_LW_CM_ADDRESS"] = dr["EXT_LW_CM_ADDRESS"];
                                // The same address fallback as in DataSet mode; its result
                                // replaces the raw address written just above.
                                string VAL_ADDRESS = "";
                                if (dr["EXT_LW_CM_ADDRESS"] == DBNull.Value || string.IsNullOrWhiteSpace(dr["EXT_LW_CM_ADDRESS"].ToString()))
                                {
                                    if (dr["EXT_LW_CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["EXT_LW_CM_ADDRESS_BUNJI"].ToString()))
                                    {
                                        VAL_ADDRESS = dr["EXT_LW_CM_ADDRESS_BUNJI"].ToString();
                                    }
                                }
                                else
                                {
                                    VAL_ADDRESS = dr["EXT_LW_CM_ADDRESS"].ToString();
                                }

                                argRow["EXT_LW_CM_ADDRESS"] = VAL_ADDRESS;
                                argRow["EXT_LW_CM_GENDER"] = dr["EXT_LW_CM_GENDER"];
                                argRow["EXT_LW_CM_DUTY"] = dr["EXT_LW_CM_DUTY"];

                                functionReturnValue = 1;
                            }
                        }
                        // The commit happens before the reader is closed, and the reader is then
                        // closed and disposed only if it is still open.
                        tran.Commit();
                        if (!(dr.IsClosed)) {
                            dr.Close();
                            dr.Dispose();
                            dr = null;
                        }
                    }
                    catch (Exception SqlError)
                    {
                        // Rolls back, then rethrows with the same message and the original
                        // exception as inner; the outer catch wraps it again behind a fixed Korean
                        // message, so callers see two wrapping layers.
                        tran.Rollback();
                        throw new Exception(SqlError.Message, SqlError);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
            }
            finally
            {
                // Runs on success and on failure; the connection is closed if it is not already
                // closed, and is disposed either way.
                if (cmd != null) {
                    cmd.Dispose();
                    cmd = null;
                }
                if ((cn != null))
                {
                    if ((cn.State != ConnectionState.Closed))
                        cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Inserts one worship row built from argRow and returns the LW_NO that the database
        /// reports back, or -1 if the statement returns nothing.
        /// </summary>
        protected internal int mLocalWorShip_Insert(DataRow argRow)
        {

            // A null row is rejected before any SQL is built or a connection is opened.
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }

            int functionReturnValue = -1;

            #region SQL - INSERT
            // The statement is assembled from these pieces plus the column and value lists: INSERT
            // INTO LOCALWORSHIP (columns) VALUES (values) RETURNING LW_NO.
            string xSqlInsert = " INSERT INTO LOCALWORSHIP   ";


            string xSqlInsertValues = " VALUES ";
            string xSqlReturn = " RETURNING LW_NO  ";
            string gubun = "  ";
            StringBuilder xColumns = new StringBuilder();
            StringBuilder xValues = new StringBuilder();
            List<FbParameter> xParams = new List<FbParameter>();

            // LW_NO is always the first column, and its value is the subquery built below; the
            // separator starts as spaces, so the first column needs no comma.
            xColumns.Append(gubun + "LW_NO"); // 유니크 한 키값만들기 

            
            #endregion

            #region NEW SQL - INSERT
            // LW_DATE must be present and parseable by DateTime.Parse under the current culture;
            // otherwise an exception is thrown before any database work.
            DateTime WS_DATE = DateTime.Parse(argRow["LW_DATE"].ToString());

            // strYear holds the year and month as six digits in yyyyMM form, not just the year.
            String strYear = WS_DATE.ToString("yyyyMM");

            String strWeek = "0001";

            // The new number is one more than the largest LW_NO among rows in the same year and
            // month. If that month has no rows, MAX is null, and COALESCE yields the ten-digit
            // literal made of the six yyyyMM digits followed by 0001. The next insert in that
            // month then gets that value plus one, ending in 0002.
            xValues.Append(" ( SELECT COALESCE( (MAX(LW_NO) + 1), " + strYear + strWeek+ " ) FROM LOCALWORSHIP ");

            // The WHERE rebuilds yyyyMM from each row's LW_DATE: the year is padded to four
            // characters and the month is left-padded with 0 to two, so month 5 becomes 05. The
            // result is cast to CHAR(6) and compared with strYear.
            xValues.Append($"  WHERE CAST(   LPAD(   EXTRACT( YEAR FROM LW_DATE) , 4)  || LPAD( EXTRACT( MONTH FROM LW_DATE) , 2 , 0) AS CHAR(6))  = '{strYear}' )");
            #endregion

            // From here on, every column and value is preceded by a comma.
            gubun = " , ";

            // Each column name is followed by exactly one value in the same position; keep the two
            // appends paired when adding or removing columns, or the VALUES list will misalign.
            xColumns.Append(gubun + "LW_DATE");
            xValues.Append(CommUtility.fDataDbDateToSqlValue(argRow["LW_DATE"], gubun));
            xColumns.Append(gubun + "LW_CM");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_CM"], gubun));
            xColumns.Append(gubun + "LW_STATUS");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_STATUS"], gubun));
            xColumns.Append(gubun + "LW_STATUS_TXT");
            xValues.Append(gubun + "@LW_STATUS_TXT");
            // Text columns are bound as parameters with the row's value as it stands, so a DBNull
            // in argRow is sent as a database NULL.
            xParams.Add(new FbParameter("@LW_STATUS_TXT", argRow["LW_STATUS_TXT"]));
            xColumns.Append(gubun + "LW_ORG_NAME");
            xValues.Append(gubun + "@LW_ORG_NAME");
            xParams.Add(new FbParameter("@LW_ORG_NAME", argRow["LW_ORG_NAME"]));
            xColumns.Append(gubun + "LW_ADD_VAR2");
            xValues.Append(gubun + "@LW_ADD_VAR2");
            xParams.Add(new FbParameter("@LW_ADD_VAR2", argRow["LW_ADD_VAR2"]));
            xColumns.Append(gubun + "LW_ADD_VAR1");
            xValues.Append(gubun + "@LW_ADD_VAR1");
            xParams.Add(new FbParameter("@LW_ADD_VAR1", argRow["LW_ADD_VAR1"]));
            xColumns.Append(gubun + "LW_MEMBER");
            xValues.Append(gubun + "@LW_MEMBER");
            xParams.Add(new FbParameter("@LW_MEMBER", argRow["LW_MEMBER"]));
            xColumns.Append(gubun + "LW_ADD_VAR3");
            xValues.Append(gubun + "@LW_ADD_VAR3");
            xParams.Add(new FbParameter("@LW_ADD_VAR3", argRow["LW_ADD_VAR3"]));
            xColumns.Append(gubun + "LW_CCM");
            xValues.Append(gubun + "@LW_CCM");
            xParams.Add(new FbParameter("@LW_CCM", argRow["LW_CCM"]));
            xColumns.Append(gubun + "LW_PLAYER_TITLE");
            xValues.Append(gubun + "@LW_PLAYER_TITLE");
            xParams.Add(new FbParameter("@LW_PLAYER_TITLE", argRow["LW_PLAYER_TITLE"]));
            xColumns.Append(gubun + "LW_DETAIL");
            xValues.Append(gubun + "@LW_DETAIL");
            xParams.Add(new FbParameter("@LW_DETAIL", argRow["LW_DETAIL"]));
            // Timestamps and the two flags are added only when fDataDbNullToEmpty returns false
            // for the value; otherwise the column is left out of the statement entirely.
            if (!(CommUtility.fDataDbNullToEmpty(argRow["LW_REG_TIMESTAMP"])))
            {
                xColumns.Append(gubun + "LW_REG_TIMESTAMP");
                xValues.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["LW_REG_TIMESTAMP"], gubun));
            }
            if (!(CommUtility.fDataDbNullToEmpty(argRow["LW_MODY_TIMESTAMP"])))
            {
                xColumns.Append(gubun + "LW_MODY_TIMESTAMP");
                xValues.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["LW_MODY_TIMESTAMP"], gubun));
            }
            // The four registering and modifying SEQ columns are always included, whatever their
            // values.
            xColumns.Append(gubun + "LW_REG_CM_SEQ");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_REG_CM_SEQ"], gubun));
            xColumns.Append(gubun + "LW_REG_ADM_SEQ");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_REG_ADM_SEQ"], gubun));
            xColumns.Append(gubun + "LW_MOD_CM_SEQ");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_MOD_CM_SEQ"], gubun));
            xColumns.Append(gubun + "LW_MOD_ADM_SEQ");
            xValues.Append(CommUtility.fDataDbIntToSqlValue(argRow["LW_MOD_ADM_SEQ"], gubun));
            if (!(CommUtility.fDataDbNullToEmpty(argRow["LW_USED"])))
            {
                xColumns.Append(gubun + "LW_USED");
                xValues.Append(CommUtility.fDataDbBoolToSqlValue(argRow["LW_USED"], gubun));
            }
            if (!(CommUtility.fDataDbNullToEmpty(argRow["LW_DELETED"])))
            {
                xColumns.Append(gubun + "LW_DELETED");
                xValues.Append(CommUtility.fDataDbBoolToSqlValue(argRow["LW_DELETED"], gubun));
            }

            //	SQL Execute
            FbConnection cn = (FbConnection)this.dbConDataHelper.fGetSqlConnion();
            FbCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Joins the five pieces; because of RETURNING, ExecuteScalar yields the new LW_NO
            // instead of an affected-row count.
            cmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", xSqlInsert, xColumns.ToString(), xSqlInsertValues, xValues.ToString(), xSqlReturn);
            foreach (FbParameter xParam in xParams)
            {
                cmd.Parameters.Add(xParam);
            }
            try
            {
                try
                {
                    CommUtility.fClose_mSystem_DbConnect(cn, this.dbConDataHelper.databaseServerType);
                    FbTransaction tran = cn.BeginTransaction();
                    cmd.Transaction = tran;
                    try
                    {
                        // The unboxing cast requires the returned value to be an Int32; any other
                        // type throws InvalidCastException, which is rolled back and wrapped like
                        // a database error. A null result leaves -1.
                        var objReturn = cmd.ExecuteScalar();
                        if (objReturn != null)
                        {
                            functionReturnValue = (int)objReturn;
                        }

                        // The commit follows the read of the returned number, so a failed cast
                        // prevents the row from being kept.
                        tran.Commit();
                    }
                    catch (Exception SqlError)
                    {
                        // The same two-layer wrapping as in the select method: the original
                        // exception becomes inner, and the outer catch adds a fixed Korean prefix.
                        tran.Rollback();
                        throw new Exception(SqlError.Message, SqlError);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
            }
            finally
            {
                // Runs on every path; the command is disposed first, then the connection is closed
                // if it is still open and is disposed.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if ((cn != null))
                {
                    if ((cn.State != ConnectionState.Closed))
                        cn.Close();
                    cn.Dispose();
                    cn = null;
                }
            }

            // Holds the new LW_NO after a successful insert; failures surface as exceptions rather
            // than as a return value.
            return functionReturnValue;
        }



        #endregion
        #endregion
    }
}
