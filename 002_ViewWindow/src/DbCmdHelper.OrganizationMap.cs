/*
 * Reads rows of the ORGANIZATION_MASTER table from a Firebird database into a DsUCMS table or a
 * single DataRow, and inserts one new row into that table. The select method builds its SQL in
 * steps: a fixed column list, optional budget columns, then WHERE clauses for a key, a set of
 * years and a set of group codes, each bound as parameters except the key. The insert method
 * builds matching column and value lists from a DataRow, uses defaults for empty fields, and reads
 * the generated key back with RETURNING. Both methods get a connection from dbConDataHelper and
 * run inside their own transaction. Failures are rolled back and rethrown with a database-settings
 * message, and the command and connection are disposed in finally.
 */
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager
{
    using ChurchManager.Library;


    /// <summary>
    /// 명령(쿼리) 헬퍼 클래스 입니다.
    /// </summary>
    public partial class DbCmdHelper
    {
        /// <summary>
        /// 조직도 매핑 데이터를 검색합니다.
        /// </summary>
        /// <param name="christData">조직도 매핑 데이터테이블</param>
        /// <param name="christRow">조직도 매핑 한줄 데이터</param>
        /// <param name="christCode">조직도 매핑 일련번호</param>
        /// <param name="argOrgYear">조직도 매핑 의 "년"</param>
        /// <param name="argGetAllColumn">무엇을 가져오는 것인지에 대한 옵션 처리</param>        
        /// <param name="argOrgType">조직도 매핑 의 "분류 일련번호"</param>
        protected internal void fOrganizationMapSelect(DsUCMS christData
                                                      , DataRow christRow
                                                      , int? christCode
                                                      , ArrayList argOrgYear
                                                      , bool argGetAllColumn
                                                      , ArrayList argOrgType)
        {
            // SET THE STRINGBUILDER 
            StringBuilder cmdBuilder = new StringBuilder();
            // Parameters for the year and group filters are gathered here and attached to the
            // command only after the whole SQL text is built, so their names must match the
            // placeholders written into cmdBuilder.
            List<FbParameter> queryParams = new List<FbParameter>();
            // Tracks whether a WHERE keyword has already been written. The key filter below writes
            // it when christCode has a value, so later filters start with AND instead.
            bool whereAdded = christCode.HasValue;

            // The base column list is always selected, and the copy loop below reads these same
            // names from the reader.
            cmdBuilder.Append(" SELECT OM.OM_SEQ, OM.OM_CODE, OM.OM_YEAR, OM.OM_PARENT_NO, OM.OM_TREE_DEPTH, OM.OM_SORT_NO, OM.OM_DEPART_NAME, OM.OM_LINK_NAME, OM.OM_IS_USED_DEPART, OM.OM_IS_DELETED_DEPART, OM.OM_DEPART_NUMBERING, OM.OM_REG_DATETIME, OM.OM_MODY_DATETIME, OM.OM_DELETED_DATETIME, OM.OM_GROUP_CD_FK, OM.OM_DUTY_CD_FK ");

            // argGetAllColumn controls both this SELECT list and the copy blocks further down. The
            // two must stay in step, because reading a budget column that was not selected fails
            // on the reader.
            if (argGetAllColumn)
            {
                cmdBuilder.Append(" ,OM.OM_ALLOCATED_BUDGET, OM.OM_ALLOCATED_BUDGET_01, OM.OM_ALLOCATED_BUDGET_02, OM.OM_ALLOCATED_BUDGET_03, OM.OM_ALLOCATED_BUDGET_04, OM.OM_ALLOCATED_BUDGET_05, OM.OM_ALLOCATED_BUDGET_06, OM.OM_ALLOCATED_BUDGET_07, OM.OM_ALLOCATED_BUDGET_08, OM.OM_ALLOCATED_BUDGET_09, OM.OM_ALLOCATED_BUDGET_10, OM.OM_ALLOCATED_BUDGET_11, OM.OM_ALLOCATED_BUDGET_12, OM.OM_ALLOCATED_BUDGET_13, OM.OM_ALLOCATED_BUDGET_COMMENT, OM.OM_ALLOCATED_BUDGET_COMMENT_01, OM.OM_ALLOCATED_BUDGET_COMMENT_02, OM.OM_ALLOCATED_BUDGET_COMMENT_03, OM.OM_ALLOCATED_BUDGET_COMMENT_04, OM.OM_ALLOCATED_BUDGET_COMMENT_05, OM.OM_ALLOCATED_BUDGET_COMMENT_06, OM.OM_ALLOCATED_BUDGET_COMMENT_07, OM.OM_ALLOCATED_BUDGET_COMMENT_08, OM.OM_ALLOCATED_BUDGET_COMMENT_09, OM.OM_ALLOCATED_BUDGET_COMMENT_10, OM.OM_ALLOCATED_BUDGET_COMMENT_11, OM.OM_ALLOCATED_BUDGET_COMMENT_12, OM.OM_ALLOCATED_BUDGET_COMMENT_13");
            }

            // Audit columns follow the optional budget block. Each appended piece begins with a
            // comma or space so the pieces join correctly whether or not the budget block was
            // added.
            cmdBuilder.Append(" ,OM.OM_REG_CM_SEQ, OM.OM_REG_ADM_SEQ, OM.OM_MOD_CM_SEQ, OM.OM_MOD_ADM_SEQ ");

            cmdBuilder.Append(" FROM ORGANIZATION_MASTER OM ");

            // When a key is given, the query is limited to that single OM_SEQ. Its value goes into
            // the SQL text itself, not into a parameter.
            if (christCode.HasValue)
            {
                cmdBuilder.Append(" WHERE OM.OM_SEQ = " + christCode.ToString());
            }
            


            #region CHECK THE "TERM OPTIONS"
            // A null or empty year list adds no year filter, so rows from every year are returned.
            if (argOrgYear != null && argOrgYear.Count > 0)
            {
                string strCmd = "";
                string strCm = "";
                for (int i = 0; i < argOrgYear.Count; i++)
                {
                    // Blank entries are skipped, but i still counts them, so parameter names can
                    // have gaps. For example, ["", "2021"] yields only " OM.OM_YEAR = @OM_YEAR_1
                    // ".
                    if (!string.IsNullOrWhiteSpace(argOrgYear[i].ToString()))
                    {
                        // strCm is empty for the first kept entry and " OR " after it.
                        // ["2020","2021"] becomes " OM.OM_YEAR = @OM_YEAR_0 OR OM.OM_YEAR =
                        // @OM_YEAR_1 ".
                        strCmd += string.Format(" {0} OM.OM_YEAR = @OM_YEAR_{1} ", strCm, i);
                        queryParams.Add(new FbParameter("@OM_YEAR_" + i, argOrgYear[i].ToString()));
                        strCm = " OR ";
                    }
                }
                // If every entry was blank, strCmd stays empty and no clause is added. This avoids
                // writing an empty "WHERE ( )".
                if (!string.IsNullOrWhiteSpace(strCmd))
                {
                    // With christCode 5 and years ["2020"], the text becomes " WHERE OM.OM_SEQ = 5
                    // AND ( OM.OM_YEAR = @OM_YEAR_0 ) ".
                    if (!whereAdded)
                    {
                        cmdBuilder.Append(" WHERE (");
                    }
                    else
                    {
                        cmdBuilder.Append(" AND  (");
                    }
                    cmdBuilder.Append(strCmd + " ) ");
                    // Setting the flag here makes the group filter below join with AND when a year
                    // clause was written.
                    whereAdded = true;
                }                
            }
            #endregion

            #region CHECK THE "TERM OPTIONS"ALSO... 조직도를 분류 별로만 찾는 기능으로 추가 될 경우 대비
            // The group-code filter follows the same pattern as the year filter. Its OR'ed
            // conditions are grouped in parentheses so that they combine with the earlier clauses
            // through AND.
            if (argOrgType != null && argOrgType.Count > 0)
            {
                string strCmd = "";
                string strCm = "";
                for (int i = 0; i < argOrgType.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(argOrgType[i].ToString()))
                    {
                        // The parameter prefix differs from the year prefix, so both lists can
                        // share one command without name clashes.
                        strCmd += string.Format(" {0} OM.OM_GROUP_CD_FK = @OM_GROUP_CD_FK_{1} ", strCm, i);
                        queryParams.Add(new FbParameter("@OM_GROUP_CD_FK_" + i, argOrgType[i].ToString()));
                        strCm = " OR ";
                    }
                }
                // The clause is written only if at least one non-blank group code was found. The
                // ORDER BY that follows sorts by year, group, sort number and then key.
                if (!string.IsNullOrWhiteSpace(strCmd))
                {
                    if (!whereAdded)
                    {
                        cmdBuilder.Append(" WHERE (");
                    }
                    else
                    {
                        cmdBuilder.Append(" AND  (");
                    }
                    cmdBuilder.Append(strCmd + " ) ");
                    whereAdded = true;
                }                
            }
            #endregion
            
            // LAST... OrderBy....
            cmdBuilder.Append(" ORDER BY OM.OM_YEAR ASC, OM.OM_GROUP_CD_FK ASC, OM.OM_SORT_NO ASC, OM.OM_SEQ ASC");


            
            // The connection comes from the shared helper as a generic object and is used here as
            // a Firebird connection.
            var con = dbConDataHelper.fGetSqlConnion() as FbConnection;
            var cmd = con.CreateCommand();

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = cmdBuilder.ToString();
            // Parameters are attached only after CommandText is final, so the placeholder names
            // appended above match exactly.
            foreach (FbParameter queryParam in queryParams)
            {
                cmd.Parameters.Add(queryParam);
            }
            
            try
            {
                ////커넥션 오픈 /////
                CommUtility.fClose_mSystem_DbConnect(con, dbConDataHelper.databaseServerType);

                // BeginTransaction needs an open connection, so the helper call above must run
                // before it.
                FbTransaction tran = con.BeginTransaction();
                cmd.Transaction = tran;                
                try
                {
                    // Every returned row goes through the loop. How each row is used depends on
                    // which of the two targets the caller passed.
                    FbDataReader dr = cmd.ExecuteReader(CommandBehavior.Default);
                    while (dr.Read())
                    {
                        // If christData is given it wins and christRow is ignored. Each row is
                        // appended to the ORGANIZATION_MASTER table, which must already exist in
                        // the dataset with these columns.
                        if (christData != null)
                        {
                            // NewRow creates a row with the table's schema. It is not part of the
                            // table until Rows.Add below.
                            DataRow addRow = christData.Tables["ORGANIZATION_MASTER"].NewRow();
                            addRow["OM_SEQ"] = dr["OM_SEQ"];
                            addRow["OM_CODE"] = dr["OM_CODE"];
                            addRow["OM_YEAR"] = dr["OM_YEAR"];
                            addRow["OM_PARENT_NO"] = dr["OM_PARENT_NO"];
                            addRow["OM_TREE_DEPTH"] = dr["OM_TREE_DEPTH"];
                            addRow["OM_SORT_NO"] = dr["OM_SORT_NO"];
                            addRow["OM_DEPART_NAME"] = dr["OM_DEPART_NAME"];
                            addRow["OM_LINK_NAME"] = dr["OM_LINK_NAME"];
                            addRow["OM_IS_USED_DEPART"] = dr["OM_IS_USED_DEPART"];
                            addRow["OM_IS_DELETED_DEPART"] = dr["OM_IS_DELETED_DEPART"];
                            addRow["OM_REG_DATETIME"] = dr["OM_REG_DATETIME"];
                            addRow["OM_MODY_DATETIME"] = dr["OM_MODY_DATETIME"];
                            addRow["OM_DELETED_DATETIME"] = dr["OM_DELETED_DATETIME"];
                            addRow["OM_GROUP_CD_FK"] = dr["OM_GROUP_CD_FK"];
                            addRow["OM_DUTY_CD_FK"] = dr["OM_DUTY_CD_FK"];
                            // The budget values are copied only when they were selected.
                            if (argGetAllColumn)
                            {
                                addRow["OM_ALLOCATED_BUDGET"] = dr["OM_ALLOCATED_BUDGET"];
                                addRow["OM_ALLOCATED_BUDGET_01"] = dr["OM_ALLOCATED_BUDGET_01"];
                                addRow["OM_ALLOCATED_BUDGET_02"] = dr["OM_ALLOCATED_BUDGET_02"];
                                addRow["OM_ALLOCATED_BUDGET_03"] = dr["OM_ALLOCATED_BUDGET_03"];
                                addRow["OM_ALLOCATED_BUDGET_04"] = dr["OM_ALLOCATED_BUDGET_04"];
                                addRow["OM_ALLOCATED_BUDGET_05"] = dr["OM_ALLOCATED_BUDGET_05"];
                                addRow["OM_ALLOCATED_BUDGET_06"] = dr["OM_ALLOCATED_BUDGET_06"];
                                addRow["OM_ALLOCATED_BUDGET_07"] = dr["OM_ALLOCATED_BUDGET_07"];
                                addRow["OM_ALLOCATED_BUDGET_08"] = dr["OM_ALLOCATED_BUDGET_08"];
                                addRow["OM_ALLOCATED_BUDGET_09"] = dr["OM_ALLOCATED_BUDGET_09"];
                                addRow["OM_ALLOCATED_BUDGET_10"] = dr["OM_ALLOCATED_BUDGET_10"];
                                addRow["OM_ALLOCATED_BUDGET_11"] = dr["OM_ALLOCATED_BUDGET_11"];
                                addRow["OM_ALLOCATED_BUDGET_12"] = dr["OM_ALLOCATED_BUDGET_12"];
                                addRow["OM_ALLOCATED_BUDGET_13"] = dr["OM_ALLOCATED_BUDGET_13"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT"] = dr["OM_ALLOCATED_BUDGET_COMMENT"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_01"] = dr["OM_ALLOCATED_BUDGET_COMMENT_01"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_02"] = dr["OM_ALLOCATED_BUDGET_COMMENT_02"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_03"] = dr["OM_ALLOCATED_BUDGET_COMMENT_03"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_04"] = dr["OM_ALLOCATED_BUDGET_COMMENT_04"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_05"] = dr["OM_ALLOCATED_BUDGET_COMMENT_05"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_06"] = dr["OM_ALLOCATED_BUDGET_COMMENT_06"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_07"] = dr["OM_ALLOCATED_BUDGET_COMMENT_07"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_08"] = dr["OM_ALLOCATED_BUDGET_COMMENT_08"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_09"] = dr["OM_ALLOCATED_BUDGET_COMMENT_09"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_10"] = dr["OM_ALLOCATED_BUDGET_COMMENT_10"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_11"] = dr["OM_ALLOCATED_BUDGET_COMMENT_11"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_12"] = dr["OM_ALLOCATED_BUDGET_COMMENT_12"];
                                addRow["OM_ALLOCATED_BUDGET_COMMENT_13"] = dr["OM_ALLOCATED_BUDGET_COMMENT_13"];
                            }
                            addRow["OM_REG_CM_SEQ"] = dr["OM_REG_CM_SEQ"];
                            addRow["OM_REG_ADM_SEQ"] = dr["OM_REG_ADM_SEQ"];
                            addRow["OM_MOD_CM_SEQ"] = dr["OM_MOD_CM_SEQ"];
                            addRow["OM_MOD_ADM_SEQ"] = dr["OM_MOD_ADM_SEQ"];
                            // The filled row is added to the table, so the table grows by one row
                            // per record read.
                            christData.Tables["ORGANIZATION_MASTER"].Rows.Add(addRow);
                        }
                        else if (christRow != null)
                        {
                            // In single-row mode each record overwrites the same row. If several
                            // records match, the values from the last one in ORDER BY order
                            // remain.
                            christRow["OM_SEQ"] = dr["OM_SEQ"];
                            christRow["OM_CODE"] = dr["OM_CODE"];
                            christRow["OM_YEAR"] = dr["OM_YEAR"];
                            christRow["OM_PARENT_NO"] = dr["OM_PARENT_NO"];
                            christRow["OM_TREE_DEPTH"] = dr["OM_TREE_DEPTH"];
                            christRow["OM_SORT_NO"] = dr["OM_SORT_NO"];
                            christRow["OM_DEPART_NAME"] = dr["OM_DEPART_NAME"];
                            christRow["OM_LINK_NAME"] = dr["OM_LINK_NAME"];
                            christRow["OM_IS_USED_DEPART"] = dr["OM_IS_USED_DEPART"];
                            christRow["OM_IS_DELETED_DEPART"] = dr["OM_IS_DELETED_DEPART"];
                            christRow["OM_REG_DATETIME"] = dr["OM_REG_DATETIME"];
                            christRow["OM_MODY_DATETIME"] = dr["OM_MODY_DATETIME"];
                            christRow["OM_DELETED_DATETIME"] = dr["OM_DELETED_DATETIME"];
                            christRow["OM_GROUP_CD_FK"] = dr["OM_GROUP_CD_FK"];
                            christRow["OM_DUTY_CD_FK"] = dr["OM_DUTY_CD_FK"];
                            if (argGetAllColumn)
                            {
                                christRow["OM_ALLOCATED_BUDGET"] = dr["OM_ALLOCATED_BUDGET"];
                                christRow["OM_ALLOCATED_BUDGET_01"] = dr["OM_ALLOCATED_BUDGET_01"];
                                christRow["OM_ALLOCATED_BUDGET_02"] = dr["OM_ALLOCATED_BUDGET_02"];
                                christRow["OM_ALLOCATED_BUDGET_03"] = dr["OM_ALLOCATED_BUDGET_03"];
                                christRow["OM_ALLOCATED_BUDGET_04"] = dr["OM_ALLOCATED_BUDGET_04"];
                                christRow["OM_ALLOCATED_BUDGET_05"] = dr["OM_ALLOCATED_BUDGET_05"];
                                christRow["OM_ALLOCATED_BUDGET_06"] = dr["OM_ALLOCATED_BUDGET_06"];
                                christRow["OM_ALLOCATED_BUDGET_07"] = dr["OM_ALLOCATED_BUDGET_07"];
                                christRow["OM_ALLOCATED_BUDGET_08"] = dr["OM_ALLOCATED_BUDGET_08"];
                                christRow["OM_ALLOCATED_BUDGET_09"] = dr["OM_ALLOCATED_BUDGET_09"];
                                christRow["OM_ALLOCATED_BUDGET_10"] = dr["OM_ALLOCATED_BUDGET_10"];
                                christRow["OM_ALLOCATED_BUDGET_11"] = dr["OM_ALLOCATED_BUDGET_11"];
                                christRow["OM_ALLOCATED_BUDGET_12"] = dr["OM_ALLOCATED_BUDGET_12"];
                                christRow["OM_ALLOCATED_BUDGET_13"] = dr["OM_ALLOCATED_BUDGET_13"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT"] = dr["OM_ALLOCATED_BUDGET_COMMENT"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_01"] = dr["OM_ALLOCATED_BUDGET_COMMENT_01"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_02"] = dr["OM_ALLOCATED_BUDGET_COMMENT_02"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_03"] = dr["OM_ALLOCATED_BUDGET_COMMENT_03"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_04"] = dr["OM_ALLOCATED_BUDGET_COMMENT_04"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_05"] = dr["OM_ALLOCATED_BUDGET_COMMENT_05"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_06"] = dr["OM_ALLOCATED_BUDGET_COMMENT_06"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_07"] = dr["OM_ALLOCATED_BUDGET_COMMENT_07"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_08"] = dr["OM_ALLOCATED_BUDGET_COMMENT_08"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_09"] = dr["OM_ALLOCATED_BUDGET_COMMENT_09"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_10"] = dr["OM_ALLOCATED_BUDGET_COMMENT_10"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_11"] = dr["OM_ALLOCATED_BUDGET_COMMENT_11"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_12"] = dr["OM_ALLOCATED_BUDGET_COMMENT_12"];
                                christRow["OM_ALLOCATED_BUDGET_COMMENT_13"] = dr["OM_ALLOCATED_BUDGET_COMMENT_13"];
                            }
                            christRow["OM_REG_CM_SEQ"] = dr["OM_REG_CM_SEQ"];
                            christRow["OM_REG_ADM_SEQ"] = dr["OM_REG_ADM_SEQ"];
                            christRow["OM_MOD_CM_SEQ"] = dr["OM_MOD_CM_SEQ"];
                            christRow["OM_MOD_ADM_SEQ"] = dr["OM_MOD_ADM_SEQ"];
                        }
                    }

                    // The commit comes after all rows are read. The reader is closed and released
                    // only after that.
                    tran.Commit();
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception ex)
                {
                    // If a read fails, the transaction is rolled back and the error is rethrown
                    // with the same message. The outer catch then wraps it again.
                    tran.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception e)
            {
                // Every failure in this method, including one while opening the connection,
                // reaches the caller with this fixed database-settings prefix and the original
                // exception as the inner one.
                throw new Exception("데이타베이스 설정이 잘못되었습니다." + "\n" + e.Message, e);
            }
            finally
            {
                // The finally block runs on success and on error, so the command is always
                // disposed.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                // The connection is closed only if it is not already closed, and then disposed.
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
        }


        #region ADD & MODIFY & DELETE( UCMS ORGANIZATION_MASTER 테이블 에서 자료 저장 및 추가 부분 ) <-- 조직도 매핑

        // ADD & MODIFY & DELETE (UCMS ORGANIZATION_MASTER 테이블 에서 자료 저장 및 추가 부분)<-------- 조직도 매핑
        protected internal int fOrganizationMapAdd(DataRow addRow)
        {
            // A null row is rejected before any SQL is built or a connection is requested.
            if (addRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }


            // ONLY ADD : RETURN THE NEW IDENTITY VALUE(NUMBER)
            int returnValue = -1;

            // The statement is built as INSERT INTO table (columns) VALUES (values) RETURNING
            // OM_SEQ. columnCommand and dataCommand grow in parallel, and each column appended to
            // one has exactly one matching value appended to the other.
            string insertCommand = " INSERT INTO ORGANIZATION_MASTER ";
            string valueCommand = " VALUES ";
            string returnCommand = " RETURNING OM_SEQ ";
            // The separator is a space for the first column and is then switched to ", " for every
            // later column.
            string groupDelimiter = " ";

            // Only non-empty fields become parameters. Empty fields get an SQL literal written
            // straight into dataCommand.
            StringBuilder columnCommand = new StringBuilder();
            StringBuilder dataCommand = new StringBuilder();
            List<FbParameter> insertParams = new List<FbParameter>();

            #region INSERT COLUMN FIELD
            // The key is never taken from addRow. The database sequence SEQ_ORG_MASTER supplies
            // it.
            columnCommand.Append(" OM_SEQ");
            dataCommand.Append(" NEXT VALUE FOR SEQ_ORG_MASTER");
            groupDelimiter = ", ";

            columnCommand.Append(groupDelimiter + "OM_CODE");
            // A field counts as empty if it is DBNull, null, or its ToString() is an empty string.
            // Text fields are trimmed before they are bound.
            if (addRow["OM_CODE"] == DBNull.Value || addRow["OM_CODE"] == null || string.IsNullOrEmpty(addRow["OM_CODE"].ToString()))
            {
                dataCommand.Append(string.Format("{0} null", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_CODE", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_CODE", addRow["OM_CODE"].ToString().Trim()));
            }
            columnCommand.Append(groupDelimiter + "OM_YEAR");
            if (addRow["OM_YEAR"] == DBNull.Value || addRow["OM_YEAR"] == null || string.IsNullOrEmpty(addRow["OM_YEAR"].ToString()))
            {
                dataCommand.Append(string.Format("{0}null", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_YEAR", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_YEAR", addRow["OM_YEAR"].ToString()));
            }
            columnCommand.Append(groupDelimiter + "OM_PARENT_NO");
            if (addRow["OM_PARENT_NO"] == DBNull.Value || addRow["OM_PARENT_NO"] == null || string.IsNullOrEmpty(addRow["OM_PARENT_NO"].ToString()))
            {
                dataCommand.Append(string.Format("{0}null", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_PARENT_NO", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_PARENT_NO", addRow["OM_PARENT_NO"].ToString()));
            }
            columnCommand.Append(groupDelimiter + "OM_TREE_DEPTH");
            // An empty tree depth defaults to the literal 1. A given value is bound as is, without
            // conversion to string.
            if (addRow["OM_TREE_DEPTH"] == DBNull.Value || addRow["OM_TREE_DEPTH"] == null || string.IsNullOrEmpty(addRow["OM_TREE_DEPTH"].ToString()))
            {
                dataCommand.Append(string.Format("{0}1", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_TREE_DEPTH", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_TREE_DEPTH", addRow["OM_TREE_DEPTH"]));
            }
            columnCommand.Append(groupDelimiter + "OM_SORT_NO");
            if (addRow["OM_SORT_NO"] == DBNull.Value || addRow["OM_SORT_NO"] == null || string.IsNullOrEmpty(addRow["OM_SORT_NO"].ToString()))
            {
                dataCommand.Append(string.Format("{0}1", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_SORT_NO", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_SORT_NO", addRow["OM_SORT_NO"]));
            }
            columnCommand.Append(groupDelimiter + "OM_DEPART_NAME");
            if (addRow["OM_DEPART_NAME"] == DBNull.Value || addRow["OM_DEPART_NAME"] == null || string.IsNullOrEmpty(addRow["OM_DEPART_NAME"].ToString()))
            {
                // An empty department name is stored as an empty string instead of null. The link
                // name below is handled the same way.
                dataCommand.Append(string.Format("{0}''", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_DEPART_NAME", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_DEPART_NAME", addRow["OM_DEPART_NAME"].ToString().Trim()));
            }
            columnCommand.Append(groupDelimiter + "OM_LINK_NAME");
            if (addRow["OM_LINK_NAME"] == DBNull.Value || addRow["OM_LINK_NAME"] == null || string.IsNullOrEmpty(addRow["OM_LINK_NAME"].ToString()))
            {
                dataCommand.Append(string.Format("{0}''", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_LINK_NAME", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_LINK_NAME", addRow["OM_LINK_NAME"].ToString().Trim()));
            }
            columnCommand.Append(groupDelimiter + "OM_IS_USED_DEPART");
            // An empty "is used" flag defaults to 1, while an empty "is deleted" flag below
            // defaults to 0.
            if (addRow["OM_IS_USED_DEPART"] == DBNull.Value || addRow["OM_IS_USED_DEPART"] == null || string.IsNullOrEmpty(addRow["OM_IS_USED_DEPART"].ToString()))
            {
                dataCommand.Append(string.Format("{0}1", groupDelimiter));
            }
            else
            {
                // A non-empty flag must hold a bool, because it is cast directly. The value is
                // converted by CommUtility.fConvertStrBoolToQuery and written into the SQL text
                // instead of being bound as a parameter.
                dataCommand.Append(string.Format("{0}{1}", groupDelimiter, CommUtility.fConvertStrBoolToQuery(((bool)addRow["OM_IS_USED_DEPART"]))));
            }
            columnCommand.Append(groupDelimiter + "OM_IS_DELETED_DEPART");
            if (addRow["OM_IS_DELETED_DEPART"] == DBNull.Value || addRow["OM_IS_DELETED_DEPART"] == null || string.IsNullOrEmpty(addRow["OM_IS_DELETED_DEPART"].ToString()))
            {
                dataCommand.Append(string.Format("{0}0", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}{1}", groupDelimiter, CommUtility.fConvertStrBoolToQuery(((bool)addRow["OM_IS_DELETED_DEPART"]))));
            }
            // An empty group or duty code is stored as null. Otherwise the raw value is bound as a
            // parameter.
            columnCommand.Append(groupDelimiter + "OM_GROUP_CD_FK");
            if (addRow["OM_GROUP_CD_FK"] == DBNull.Value || addRow["OM_GROUP_CD_FK"] == null || string.IsNullOrEmpty(addRow["OM_GROUP_CD_FK"].ToString()))
            {
                dataCommand.Append(string.Format("{0}null", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_GROUP_CD_FK", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_GROUP_CD_FK", addRow["OM_GROUP_CD_FK"]));
            }

            columnCommand.Append(groupDelimiter + "OM_DUTY_CD_FK");
            if (addRow["OM_DUTY_CD_FK"] == DBNull.Value || addRow["OM_DUTY_CD_FK"] == null || string.IsNullOrEmpty(addRow["OM_DUTY_CD_FK"].ToString()))
            {
                dataCommand.Append(string.Format("{0}null", groupDelimiter));
            }
            else
            {
                dataCommand.Append(string.Format("{0}@OM_DUTY_CD_FK", groupDelimiter));
                insertParams.Add(new FbParameter("@OM_DUTY_CD_FK", addRow["OM_DUTY_CD_FK"]));
            }
            #endregion

            // INSERT COMMAND EXECUTE
            FbConnection con = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = con.CreateCommand();

            cmd.CommandType = CommandType.Text;
            // With only OM_CODE given, the text reads roughly INSERT INTO ORGANIZATION_MASTER (
            // OM_SEQ, OM_CODE, ...) VALUES ( NEXT VALUE FOR SEQ_ORG_MASTER, @OM_CODE, ...)
            // RETURNING OM_SEQ.
            cmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", insertCommand, columnCommand.ToString(), valueCommand, dataCommand.ToString(), returnCommand);
            foreach (FbParameter insertParam in insertParams)
            {
                cmd.Parameters.Add(insertParam);
            }
            try
            {
                ////커넥션 오픈 /////
                CommUtility.fClose_mSystem_DbConnect(con, dbConDataHelper.databaseServerType);

                FbTransaction tran = con.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    // Because of the RETURNING clause, ExecuteScalar returns the new OM_SEQ as its
                    // single value.
                    object addObj = cmd.ExecuteScalar();
                    if (addObj != null)
                    {
                        // The scalar is unboxed straight to int. If nothing comes back,
                        // returnValue stays -1.
                        returnValue = (int)addObj;
                    }

                    // The commit comes only after the key has been read, so a failure before this
                    // point leaves no inserted row.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    // If the insert fails, the transaction is rolled back and the error is
                    // rethrown. The outer catch adds the database-settings prefix.
                    tran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception e)
            {
                // Errors from opening the connection and from the insert both reach the caller
                // with this prefix.
                throw new Exception("데이타베이스 설정이 잘못되었습니다." + "\n" + e.Message, e);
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
            // Returns the key the database generated for the new row, or -1 when the insert
            // returned no value.
            return returnValue;
        }


        #endregion



    }
}
