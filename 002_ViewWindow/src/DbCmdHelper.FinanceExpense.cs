/*
 * Reads, inserts and updates expense records in a Firebird FINANCE_EXPENSE table. The search fills
 * a caller's DataSet table and returns a total count. The insert returns the new key, and the
 * update rewrites one record by key. Each method builds its SQL in StringBuilders and binds values
 * through named parameters. It gets a connection from dbConDataHelper, passes it to
 * CommUtility.fClose_mSystem_DbConnect and runs inside a transaction that is committed on success
 * and rolled back on failure. Commands and the connection are disposed in finally. Failures reach
 * the caller wrapped twice, with a fixed database-settings message prefixed to the inner message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        protected internal long mFinance_Expense_Select(DataSet artFillDataSet, bool? argIsDeleted, ArrayList argArrayOut_Year, string argStartYear, string argEndYear, ArrayList argArrayOut_Date, string argStartDate, string argEndDate, ArrayList argExpense_Type
            , ArrayList argArrayPay_Type, ArrayList argArrayFO_ORG, ArrayList argFO_ORG_NAME, ArrayList argArrayFO_ACCOUNT, ArrayList argFo_OrgType, ArrayList argFo_Memo)
        {
            // Stays 0 when the count scalar returns null.
            long nReturn = 0;

            // A null DataSet throws before any SQL is built or any connection is made.
            if (artFillDataSet == null)
            {
                throw new System.Exception("입력할 데이터 테이블이 없습니다.");
            }

            // sbDBReturn holds the row query and sbDBMaxRow the count query. Both get the same
            // WHERE text, and dicParams is shared so both commands receive identical parameters.
            System.Text.StringBuilder sbDBReturn = new System.Text.StringBuilder();
            System.Text.StringBuilder sbDBMaxRow = new System.Text.StringBuilder(); 
            Dictionary<string, object> dicParams = new Dictionary<string, object>();

            #region SQL 쿼리정의
            sbDBReturn.Append(" SELECT FO.FO_SEQ, FO.FO_OUT_COUNT,FO.FO_OUT_DATE,FO.FO_REG_TIMESTAMP,FO.FO_MOD_TIMESTAMP,FO.FO_REG_CM_SEQ,FO.FO_REG_ADM_SEQ,FO.FO_MOD_CM_SEQ,FO.FO_MOD_ADM_SEQ,FO.FO_EXPENSE_TYPE,FO.FO_PAY_TYPE,FO.FO_PAY_TYPE_COMMENT,FO.FO_AMOUNT,FO.FO_REQUEST_CM_SEQ,FO.FO_REQUEST_CM_NAME, ");
            // OM_DEPART_NAME and OM_LINK_NAME are selected as NULL constants so the reader still
            // exposes those columns. As a result, OM_DEPART_NAME is always written as null into
            // the filled rows.
            sbDBReturn.Append(" FO.FO_ORG_SEQ, NULL AS OM_DEPART_NAME, NULL AS OM_LINK_NAME ,FO.FO_ORG_GIFTER, ");
            sbDBReturn.Append(" FO.FO_CREDITOR_CM_SEQ,FO.FO_CREDITOR_CM_NAME, ");

            // Joins up to three code texts with '>'. When a level is missing, '>'||NULL is NULL
            // and COALESCE turns it into '', so the separator drops out with it. For example,
            // levels 'A' and 'B' with no third level give 'A>B'. If only the second level exists,
            // the result is '>B'.
            sbDBReturn.Append(" fo.fo_account, COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as EXT_FO_ACCOUNT_FULL_TEXT, ");

            sbDBReturn.Append(" FO.FO_COMMENT,FO.FO_USED,FO.FO_DEELTED, FO.FO_ADD_VAR1");
            
            sbDBReturn.Append(" FROM FINANCE_EXPENSE FO ");
            // ccm is the code row for fo_account, and its cd_d1, cd_d2 and cd_d3 point to the
            // level rows cca, ccb and ccc. Outer joins keep expenses whose account or levels do
            // not resolve.
            sbDBReturn.Append(" left outer join christ_code ccm on (fo.fo_account  = ccm.cd_seq) ");
            sbDBReturn.Append(" left outer join christ_code cca on (ccm.cd_d1  = cca.cd_seq) ");
            sbDBReturn.Append(" left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq) ");
            sbDBReturn.Append(" left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq) ");

            // The count query joins ORGANIZATION_MASTER instead of christ_code. Every filter
            // appended below refers only to FO columns, so the same WHERE text is valid on both
            // queries.
            sbDBMaxRow.Append("SELECT COUNT(FO.FO_SEQ) AS MAXROWS FROM FINANCE_EXPENSE FO LEFT OUTER JOIN ORGANIZATION_MASTER AS OM ON (FO.FO_ORG_SEQ = OM.OM_SEQ)");

            // FO_USED = 1 is always applied. Opening the WHERE clause here lets every later filter
            // start with AND.
            sbDBReturn.Append(" WHERE ( FO.FO_USED = 1 ) ");
            sbDBMaxRow.Append(" WHERE ( FO.FO_USED = 1 ) ");

            // 삭제여부 검색
            if (argIsDeleted != null)
            {
                // true keeps only rows with FO_DEELTED = 1, and false keeps only rows with
                // FO_DEELTED = 0. A null argument skips both branches, so deleted and live rows
                // are returned together.
                if ((bool)argIsDeleted == true)
                {
                    sbDBReturn.Append(" AND ( FO.FO_DEELTED = 1 )");
                    sbDBMaxRow.Append(" AND ( FO.FO_DEELTED = 1 )");
                }
                else if ((bool)argIsDeleted == false)
                {
                    sbDBReturn.Append(" AND ( FO.FO_DEELTED = 0 ) ");
                    sbDBMaxRow.Append(" AND ( FO.FO_DEELTED = 0 ) ");
                }
            }

            // 회계년도

            if (argArrayOut_Year != null && argArrayOut_Year.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                // Empty for the first item and " OR " afterwards, so the group reads "a OR b OR c"
                // with no leading OR.
                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argArrayOut_Year.Count; nCnt++)
                {
                    // The loop index makes each parameter name unique, so dicParams.Add never
                    // meets a duplicate key inside one group.
                    string strParam = "@OUT_YEAR" + nCnt;
                    sbDBReturn.Append(string.Format(" {0} EXTRACT (YEAR FROM FO.FO_OUT_DATE)  = {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0}  EXTRACT (YEAR FROM FO.FO_OUT_DATE) = {1} ", strWorkPlusWhere, strParam));
                    dicParams.Add(strParam, argArrayOut_Year[nCnt]);

                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }

            // 회계년도 시작 범위
            if (!string.IsNullOrWhiteSpace(argStartYear))
            {
                // Bounds are inclusive. Whitespace-only strings count as absent. The bounds are
                // ANDed with any year list above, so both must hold.
                sbDBReturn.Append(" AND ( EXTRACT ( YEAR FROM FO.FO_OUT_DATE ) >= @START_YEAR ) ");
                sbDBMaxRow.Append(" AND (  EXTRACT ( YEAR FROM FO.FO_OUT_DATE ) >= @START_YEAR ) ");
                dicParams.Add("@START_YEAR", argStartYear);
            }

            // 회계년도 끝 범위
            if (!string.IsNullOrWhiteSpace(argEndYear))
            {
                sbDBReturn.Append(" AND (  EXTRACT ( YEAR FROM FO.FO_OUT_DATE ) <= @END_YEAR ) ");
                sbDBMaxRow.Append(" AND ( EXTRACT ( YEAR FROM FO.FO_OUT_DATE ) <= @END_YEAR ) ");
                dicParams.Add("@END_YEAR", argEndYear);
            }


            // 출납일
            if (argArrayOut_Date != null && argArrayOut_Date.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argArrayOut_Date.Count; nCnt++)
                {
                    string strParam = "@OUT_DATE" + nCnt;
                    // Each listed date must equal FO_OUT_DATE exactly. The values are bound as
                    // they are stored in the ArrayList.
                    sbDBReturn.Append(string.Format(" {0} FO.FO_OUT_DATE = {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0} FO.FO_OUT_DATE = {1} ", strWorkPlusWhere, strParam));
                    dicParams.Add(strParam, argArrayOut_Date[nCnt]);

                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }

            // 출납일 시작 범위
            if (!string.IsNullOrWhiteSpace(argStartDate))
            {
                // Inclusive lower and upper bounds on FO_OUT_DATE. The strings are passed to the
                // provider unchanged, and an empty or whitespace value adds no condition.
                sbDBReturn.Append(" AND ( FO.FO_OUT_DATE >= @START_DATE ) ");
                sbDBMaxRow.Append(" AND (  FO.FO_OUT_DATE >= @START_DATE ) ");
                dicParams.Add("@START_DATE", argStartDate);
            }

            // 출납일 끝 범위
            if (!string.IsNullOrWhiteSpace(argEndDate))
            {
                sbDBReturn.Append(" AND (  FO.FO_OUT_DATE <= @END_DATE ) ");
                sbDBMaxRow.Append(" AND (  FO.FO_OUT_DATE <= @END_DATE ) ");
                dicParams.Add("@END_DATE", argEndDate);
            }

            // 지출구분
            if (argExpense_Type != null && argExpense_Type.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argExpense_Type.Count; nCnt++)
                {
                    string strParam = "@EXPENSE_TYPE" + nCnt;
                    // Matches any of the listed expense type values, following the same OR-group
                    // pattern as the year list.
                    sbDBReturn.Append(string.Format(" {0} FO.FO_EXPENSE_TYPE = {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0} FO.FO_EXPENSE_TYPE = {1} ", strWorkPlusWhere, strParam));
                    dicParams.Add(strParam, argExpense_Type[nCnt]);

                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }

            // 지불방식
            if (argArrayPay_Type != null && argArrayPay_Type.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argArrayPay_Type.Count; nCnt++)
                {
                    string strParam = "@PAY_TYPE" + nCnt;
                    // Matches any of the listed pay type values.
                    sbDBReturn.Append(string.Format(" {0} FO.FO_PAY_TYPE = {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0} FO.FO_PAY_TYPE = {1} ", strWorkPlusWhere, strParam));
                    dicParams.Add(strParam, argArrayPay_Type[nCnt]);
                    
                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }

            // 재정계정
            if (argArrayFO_ACCOUNT != null && argArrayFO_ACCOUNT.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argArrayFO_ACCOUNT.Count; nCnt++)
                {
                    string strParam = "@FO_ACCOUNT" + nCnt;
                    // Matches any of the listed account values against FO.FO_ACCOUNT.
                    sbDBReturn.Append(string.Format(" {0} FO.FO_ACCOUNT = {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0} FO.FO_ACCOUNT = {1} ", strWorkPlusWhere, strParam));
                    dicParams.Add(strParam, argArrayFO_ACCOUNT[nCnt]);

                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }


            // 메모
            if (argFo_Memo != null && argFo_Memo.Count > 0)
            {
                sbDBReturn.Append(" AND ( ");
                sbDBMaxRow.Append(" AND ( ");

                string strWorkPlusWhere = "";
                for (int nCnt = 0; nCnt < argFo_Memo.Count; nCnt++)
                {
                    string strParam = "@FO_MEMO" + nCnt;
                    sbDBReturn.Append(string.Format(" {0} FO.FO_COMMENT Like {1} ", strWorkPlusWhere, strParam));
                    sbDBMaxRow.Append(string.Format(" {0} FO.FO_COMMENT Like {1} ", strWorkPlusWhere, strParam));
                    // Each memo is wrapped in % so LIKE matches it anywhere in FO_COMMENT.
                    // ToString is called on every item, so a null item throws here.
                    dicParams.Add(strParam, "%" + argFo_Memo[nCnt].ToString() + "%");

                    strWorkPlusWhere = " OR ";
                }

                sbDBReturn.Append(" ) ");
                sbDBMaxRow.Append(" ) ");
            }


            // Newest outgoing date first, then registration time, then sequence. Ordering is added
            // only to the row query because the count does not need it.
            sbDBReturn.Append(" ORDER BY FO.FO_OUT_DATE DESC, FO.FO_REG_TIMESTAMP, FO.FO_SEQ ASC");
            #endregion

            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand comm = conn.CreateCommand();
            FbCommand commMaxRow = conn.CreateCommand();


            comm.CommandType = System.Data.CommandType.Text;
            commMaxRow.CommandType = System.Data.CommandType.Text;

            comm.CommandText = sbDBReturn.ToString();
            commMaxRow.CommandText = sbDBMaxRow.ToString();

            // Both commands get every collected parameter, whether or not a given clause uses it.
            foreach (KeyValuePair<string, object> kvParam in dicParams)
            {
                comm.Parameters.AddWithValue(kvParam.Key, kvParam.Value);
                commMaxRow.Parameters.AddWithValue(kvParam.Key, kvParam.Value);
            }

            try
            {

                // Runs before BeginTransaction, which needs the connection to be open by the time
                // it is called.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);

                FbTransaction tran = conn.BeginTransaction();

                comm.Transaction = tran;

                try
                {
                    // The count runs first, then the reader, both inside the same transaction.
                    commMaxRow.Transaction = tran;
                    object objR = commMaxRow.ExecuteScalar();
                    if (objR != null)
                    {
                        // Parsed as Int32 and widened into the long return value.
                        nReturn = Int32.Parse(objR.ToString());
                    }


                    FbDataReader sqlr = comm.ExecuteReader(CommandBehavior.Default);

                    while (sqlr.Read())
                    {
                        // Looks for a current row with the same FO_SEQ. A found row is overwritten
                        // in place, so repeated searches refresh rows instead of duplicating them.
                        // The table must exist and have every column written below, including
                        // FO_GRID_CHECKED.
                        DataRow[] arrFindRows = artFillDataSet.Tables["FINANCE_EXPENSE"].Select("FO_SEQ = " + sqlr["FO_SEQ"].ToString(), "", DataViewRowState.CurrentRows);

                        DataRow ArtRow;

                        if (arrFindRows != null && arrFindRows.Length > 0)
                        {
                            ArtRow = arrFindRows[0];
                        }
                        else
                        {
                            ArtRow = artFillDataSet.Tables["FINANCE_EXPENSE"].NewRow();
                        }

                        // Every fetched row has its grid check cleared, including rows that were
                        // already in the table.
                        ArtRow["FO_GRID_CHECKED"] = false;
                        ArtRow["FO_SEQ"] = sqlr["FO_SEQ"];
                        ArtRow["FO_OUT_COUNT"] = sqlr["FO_OUT_COUNT"];
                        ArtRow["FO_OUT_DATE"] = sqlr["FO_OUT_DATE"];
                        ArtRow["FO_REG_TIMESTAMP"] = sqlr["FO_REG_TIMESTAMP"];
                        ArtRow["FO_MOD_TIMESTAMP"] = sqlr["FO_MOD_TIMESTAMP"];
                        ArtRow["FO_REG_CM_SEQ"] = sqlr["FO_REG_CM_SEQ"];
                        ArtRow["FO_REG_ADM_SEQ"] = sqlr["FO_REG_ADM_SEQ"];
                        ArtRow["FO_MOD_CM_SEQ"] = sqlr["FO_MOD_CM_SEQ"];
                        ArtRow["FO_MOD_ADM_SEQ"] = sqlr["FO_MOD_ADM_SEQ"];
                        ArtRow["FO_EXPENSE_TYPE"] = sqlr["FO_EXPENSE_TYPE"];
                        ArtRow["FO_PAY_TYPE"] = sqlr["FO_PAY_TYPE"];
                        ArtRow["FO_PAY_TYPE_COMMENT"] = sqlr["FO_PAY_TYPE_COMMENT"];

                        // A NULL amount arrives as DBNull, whose ToString is empty, so this branch
                        // stores DBNull.Value.
                        if (sqlr["FO_AMOUNT"] == null || string.IsNullOrWhiteSpace(sqlr["FO_AMOUNT"].ToString()))
                        {
                            ArtRow["FO_AMOUNT"] = System.DBNull.Value;
                        }
                        else
                        {
                            ArtRow["FO_AMOUNT"] = sqlr["FO_AMOUNT"];
                        }

                        ArtRow["FO_REQUEST_CM_SEQ"] = sqlr["FO_REQUEST_CM_SEQ"];
                        ArtRow["FO_REQUEST_CM_NAME"] = sqlr["FO_REQUEST_CM_NAME"];
                        ArtRow["FO_ORG_SEQ"] = sqlr["FO_ORG_SEQ"];
                        ArtRow["OM_DEPART_NAME"] = sqlr["OM_DEPART_NAME"];
                        ArtRow["FO_ORG_GIFTER"] = sqlr["FO_ORG_GIFTER"];
                        ArtRow["FO_CREDITOR_CM_SEQ"] = sqlr["FO_CREDITOR_CM_SEQ"];
                        ArtRow["FO_CREDITOR_CM_NAME"] = sqlr["FO_CREDITOR_CM_NAME"];

                        ArtRow["FO_ACCOUNT"] = sqlr["FO_ACCOUNT"];

                        ArtRow["EXT_FO_ACCOUNT_FULL_TEXT"] = sqlr["EXT_FO_ACCOUNT_FULL_TEXT"];
                        ArtRow["FO_COMMENT"] = sqlr["FO_COMMENT"];
                        ArtRow["FO_USED"] = sqlr["FO_USED"];
                        ArtRow["FO_DEELTED"] = sqlr["FO_DEELTED"];
                        ArtRow["FO_ADD_VAR1"] = sqlr["FO_ADD_VAR1"];
                        ArtRow["EXT_FO_ACCOUNT_FULL_TEXT"] = sqlr["EXT_FO_ACCOUNT_FULL_TEXT"];

                        // New rows are Detached until added here. Found rows are already attached
                        // and simply become modified.
                        if (ArtRow.RowState == DataRowState.Detached)
                        {
                            artFillDataSet.Tables["FINANCE_EXPENSE"].Rows.Add(ArtRow);
                        }
                    }

                    // The transaction only read data, so the commit just ends it before the reader
                    // is closed.
                    tran.Commit();

                    if (!sqlr.IsClosed)
                    {
                        sqlr.Close();
                        sqlr.Dispose();
                        sqlr = null;
                    }

                }
                catch (System.Exception ex)
                {
                    // Rolls back and rethrows with the same message. The outer catch then adds its
                    // prefix, so the caller sees both, with the original kept as the inner
                    // exception.
                    tran.Rollback();


                    throw new System.Exception(ex.Message, ex);
                }
            }
            catch (System.Exception ex)
            {
                // Also catches failures from connecting and from BeginTransaction, not only the
                // rethrow from the inner block.
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);

            }
            finally
            {
                // Runs on every path, so both commands and the connection are released even after
                // an exception.
                if (comm != null)
                {
                    comm.Dispose();
                    comm = null;
                }

                if (commMaxRow != null)
                {
                    commMaxRow.Dispose();
                    commMaxRow = null;
                }

                //  Connection 닫기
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


            // This is the count query's total, not the number of rows added to the DataSet.
            return nReturn;

        }

        /// <summary>
        /// Inserts argRow as a new expense and returns the FO_SEQ produced by RETURNING, or -1 if
        /// the scalar is null. The column list and the value list are built in parallel and are
        /// positional, so every column append must be paired with a value append in the same order.
        /// </summary>
        protected internal long mFinance_Expensee_Insert(DataRow argRow)
        {

            if (argRow == null)
            {
                throw new System.Exception("등록할 데이터가 없습니다.");
            }

            long nReturn = -1;

            string insertSql1 = " INSERT INTO FINANCE_EXPENSE  ";
            string insertSql2 = " VALUES ";
            string insertSql3 = " RETURNING FO_SEQ  ";

            // Separator passed along with each value so the value list keeps the same comma layout
            // as the column list.
            string strTemp = " , ";

            System.Text.StringBuilder sbSqlQuery1 = new System.Text.StringBuilder();
            System.Text.StringBuilder sbSqlQuery2 = new System.Text.StringBuilder();

            sbSqlQuery1.Append(" FO_SEQ ");
            // FO_SEQ always comes from SEQ_FINANCE_EXPENSE, so any FO_SEQ in argRow is ignored.
            sbSqlQuery2.Append(" NEXT VALUE FOR SEQ_FINANCE_EXPENSE");


            sbSqlQuery1.Append(strTemp + "FO_OUT_DATE");
            sbSqlQuery2.Append(CommUtility.fDataDbDateToSqlValue(argRow["FO_OUT_DATE"], strTemp));

            sbSqlQuery1.Append(", FO_OUT_COUNT ");
            // The sequence number for the day is the current maximum for that outgoing date plus
            // one, or 1 when none exists. For example, existing counts 1 and 2 on that date give
            // 3. The (DateTime) cast throws if FO_OUT_DATE is DBNull.
            sbSqlQuery2.Append(", ( SELECT COALESCE(MAX(FO_OUT_COUNT)+1,1)  FROM FINANCE_EXPENSE WHERE FO_OUT_DATE = '" + ((DateTime)argRow["FO_OUT_DATE"]).ToString("yyyy-MM-dd") + "' )");

            // When fDataDbNullToEmpty returns true, the timestamp column is left out of both lists
            // entirely instead of being given a value.
            if (!CommUtility.fDataDbNullToEmpty(argRow["FO_REG_TIMESTAMP"]))
            {
                sbSqlQuery1.Append(strTemp + "FO_REG_TIMESTAMP");
                sbSqlQuery2.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FO_REG_TIMESTAMP"], strTemp));
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["FO_MOD_TIMESTAMP"]))
            {
                sbSqlQuery1.Append(strTemp + "FO_MOD_TIMESTAMP");
                sbSqlQuery2.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FO_MOD_TIMESTAMP"], strTemp));
            }

            sbSqlQuery1.Append(strTemp + "FO_REG_CM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REG_CM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_REG_ADM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REG_ADM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_MOD_CM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_MOD_CM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_MOD_ADM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_MOD_ADM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_EXPENSE_TYPE");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_EXPENSE_TYPE"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_PAY_TYPE");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_PAY_TYPE"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_PAY_TYPE_COMMENT");
            // Text columns use named placeholders whose values are bound after the command is
            // created.
            sbSqlQuery2.Append(strTemp + "@FO_PAY_TYPE_COMMENT");

            sbSqlQuery1.Append(strTemp + "FO_AMOUNT");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_AMOUNT"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_REQUEST_CM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REQUEST_CM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_REQUEST_CM_NAME");
            sbSqlQuery2.Append(strTemp + "@FO_REQUEST_CM_NAME");

            sbSqlQuery1.Append(strTemp + "FO_ORG_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ORG_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_ORG_GIFTER");
            sbSqlQuery2.Append(strTemp + "@FO_ORG_GIFTER");

            sbSqlQuery1.Append(strTemp + "FO_CREDITOR_CM_SEQ");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_CREDITOR_CM_SEQ"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_CREDITOR_CM_NAME");
            sbSqlQuery2.Append(strTemp + "@FO_CREDITOR_CM_NAME");

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_NAME");
            sbSqlQuery2.Append(strTemp + "@FO_ACCOUNT_NAME");

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_SUB");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT_SUB"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_SUB_NAME");
            sbSqlQuery2.Append(strTemp + "@FO_ACCOUNT_SUB_NAME");

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_DSUB");
            sbSqlQuery2.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT_DSUB"], strTemp));

            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_DSUB_NAME");
            sbSqlQuery2.Append(strTemp + "@FO_ACCOUNT_DSUB_NAME");

            sbSqlQuery1.Append(strTemp + "FO_COMMENT");
            sbSqlQuery2.Append(strTemp + "@FO_COMMENT");

            // FO_USED and FO_DEELTED are optional in the same way as the timestamps: each is left
            // out of both lists when fDataDbNullToEmpty returns true.
            if (!CommUtility.fDataDbNullToEmpty(argRow["FO_USED"]))
            {
                sbSqlQuery1.Append(strTemp + "FO_USED");
                sbSqlQuery2.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FO_USED"], strTemp));
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["FO_DEELTED"]))
            {
                sbSqlQuery1.Append(strTemp + "FO_DEELTED");
                sbSqlQuery2.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FO_DEELTED"], strTemp));
            }

            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand comm = conn.CreateCommand();

            comm.CommandType = System.Data.CommandType.Text;

            // Produces INSERT INTO FINANCE_EXPENSE (columns) VALUES (values) RETURNING FO_SEQ.
            comm.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", insertSql1, sbSqlQuery1.ToString(), insertSql2, sbSqlQuery2.ToString(), insertSql3);
            // There are eight text parameters, and each must match a placeholder appended above.
            comm.Parameters.AddWithValue("@FO_PAY_TYPE_COMMENT", argRow["FO_PAY_TYPE_COMMENT"]);
            comm.Parameters.AddWithValue("@FO_REQUEST_CM_NAME", argRow["FO_REQUEST_CM_NAME"]);
            comm.Parameters.AddWithValue("@FO_ORG_GIFTER", argRow["FO_ORG_GIFTER"]);
            comm.Parameters.AddWithValue("@FO_CREDITOR_CM_NAME", argRow["FO_CREDITOR_CM_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_NAME", argRow["FO_ACCOUNT_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_SUB_NAME", argRow["FO_ACCOUNT_SUB_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_DSUB_NAME", argRow["FO_ACCOUNT_DSUB_NAME"]);
            comm.Parameters.AddWithValue("@FO_COMMENT", argRow["FO_COMMENT"]);

            try
            {

                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);

                FbTransaction tran = conn.BeginTransaction();

                comm.Transaction = tran;

                try
                {
                    // ExecuteScalar yields the RETURNING value. The (long) unbox needs a boxed
                    // Int64, and any other type throws and triggers a rollback.
                    object objR = comm.ExecuteScalar();

                    if (objR != null)
                    {
                        nReturn = (long)objR;
                    }


                    tran.Commit();

                }
                catch (System.Exception ex)
                {
                    tran.Rollback();

                    throw new System.Exception(ex.Message, ex);
                }
            }
            catch (System.Exception ex)
            {
                // Wraps connection, transaction and inner failures with the fixed
                // database-settings prefix.
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);

            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                    comm = null;
                }

                //  Connection 닫기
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

            // Still -1 if the insert returned no key.
            return nReturn;
        }

        /// <summary>
        /// Rewrites the expense identified by FO_SEQ. FO_OUT_COUNT and FO_REG_TIMESTAMP are not in
        /// the SET list, so they keep their stored values. Returns 1 once the command commits, even
        /// when the WHERE matches no row.
        /// </summary>
        protected internal long mFinance_Expenset_Update(DataRow argRow)
        {

            if (argRow == null)
            {
                throw (new System.Exception("등록할 데이터가 없습니다.[E050030]"));
            }

            // Rejects a missing key, whether it is null, DBNull or blank, because the WHERE clause
            // depends on it.
            if (argRow["FO_SEQ"] == null || argRow["FO_SEQ"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argRow["FO_SEQ"].ToString()))
            {
                throw (new System.Exception("수정할 데이터가 부족합니다. [E050040]"));
            }

            int nReturn = -1;
            string strInsertSql1 = " UPDATE FINANCE_EXPENSE SET ";

            System.Text.StringBuilder sbSqlQuery1 = new System.Text.StringBuilder();
            System.Text.StringBuilder sbSqlQuery2 = new System.Text.StringBuilder();

            // Starts as a single space so the first SET item, FO_MOD_TIMESTAMP, has no leading
            // comma. It switches to " , " for every later item, so FO_MOD_TIMESTAMP must stay
            // first.
            string strTemp = " ";

            // The WHERE clause is kept in its own builder and appended after all SET items.
            sbSqlQuery2.Append(" WHERE (FO_SEQ = @FO_SEQ) ");
            sbSqlQuery1.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FO_MOD_TIMESTAMP"], "FO_MOD_TIMESTAMP", strTemp));
            strTemp = " , ";
            sbSqlQuery1.Append(CommUtility.fDataDbDateToSqlValue(argRow["FO_OUT_DATE"], "FO_OUT_DATE", strTemp));

            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REG_CM_SEQ"], "FO_REG_CM_SEQ", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REG_ADM_SEQ"], "FO_REG_ADM_SEQ", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_MOD_CM_SEQ"], "FO_MOD_CM_SEQ", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_MOD_ADM_SEQ"], "FO_MOD_ADM_SEQ", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_EXPENSE_TYPE"], "FO_EXPENSE_TYPE", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_PAY_TYPE"], "FO_PAY_TYPE", strTemp));
            // Text columns are bound by name rather than built into the SQL text.
            sbSqlQuery1.Append(strTemp + "FO_PAY_TYPE_COMMENT = @FO_PAY_TYPE_COMMENT");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_AMOUNT"], "FO_AMOUNT", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_REQUEST_CM_SEQ"], "FO_REQUEST_CM_SEQ", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_REQUEST_CM_NAME = @FO_REQUEST_CM_NAME");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ORG_SEQ"], "FO_ORG_SEQ", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_ORG_GIFTER = @FO_ORG_GIFTER");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_CREDITOR_CM_SEQ"], "FO_CREDITOR_CM_SEQ", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_CREDITOR_CM_NAME = @FO_CREDITOR_CM_NAME");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT"], "FO_ACCOUNT", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_NAME = @FO_ACCOUNT_NAME");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT_SUB"], "FO_ACCOUNT_SUB", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_SUB_NAME = @FO_ACCOUNT_SUB_NAME");
            sbSqlQuery1.Append(CommUtility.fDataDbIntToSqlValue(argRow["FO_ACCOUNT_DSUB"], "FO_ACCOUNT_DSUB", strTemp));
            sbSqlQuery1.Append(strTemp + "FO_ACCOUNT_DSUB_NAME = @FO_ACCOUNT_DSUB_NAME");
            sbSqlQuery1.Append(strTemp + "FO_COMMENT = @FO_COMMENT");
            sbSqlQuery1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FO_USED"], "FO_USED", strTemp));
            sbSqlQuery1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FO_DEELTED"], "FO_DEELTED", strTemp));

            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand comm = conn.CreateCommand();


            comm.CommandType = System.Data.CommandType.Text;
            comm.CommandText = string.Format("{0} {1} {2} ", strInsertSql1, sbSqlQuery1.ToString(), sbSqlQuery2.ToString());
            // @FO_SEQ feeds the WHERE clause, and the other eight parameters match the SET
            // placeholders.
            comm.Parameters.AddWithValue("@FO_SEQ", argRow["FO_SEQ"]);
            comm.Parameters.AddWithValue("@FO_PAY_TYPE_COMMENT", argRow["FO_PAY_TYPE_COMMENT"]);
            comm.Parameters.AddWithValue("@FO_REQUEST_CM_NAME", argRow["FO_REQUEST_CM_NAME"]);
            comm.Parameters.AddWithValue("@FO_ORG_GIFTER", argRow["FO_ORG_GIFTER"]);
            comm.Parameters.AddWithValue("@FO_CREDITOR_CM_NAME", argRow["FO_CREDITOR_CM_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_NAME", argRow["FO_ACCOUNT_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_SUB_NAME", argRow["FO_ACCOUNT_SUB_NAME"]);
            comm.Parameters.AddWithValue("@FO_ACCOUNT_DSUB_NAME", argRow["FO_ACCOUNT_DSUB_NAME"]);
            comm.Parameters.AddWithValue("@FO_COMMENT", argRow["FO_COMMENT"]);

            try
            {

                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);

                FbTransaction tran = conn.BeginTransaction();

                comm.Transaction = tran;

                try
                {
                    // The affected-row count is not read, so success means only that the statement
                    // ran.
                    comm.ExecuteNonQuery();
                    tran.Commit();
                    nReturn = 1;
                }
                catch (System.Exception ex)
                {
                    // Disposes the command and closes the connection here and nulls both, so the
                    // finally block skips them. The outer catch then wraps the rethrown error.
                    tran.Rollback();


                    comm.Dispose();
                    comm = null;

                    conn.Close();
                    conn.Dispose();
                    conn = null;


                    throw new System.Exception(ex.Message, ex);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                    comm = null;
                }

                //  Connection 닫기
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

            // 1 after a commit. A failure always leaves by exception, so -1 is never returned from
            // the paths shown.
            return nReturn;
        }
    }
}
