/*
 * Provides Firebird data access for imported finance totals, for checking whether a code is
 * referenced by finance rows, for reading and writing the CODE_DEFINE table (including one binary
 * column), and for filling DataSet tables with christ codes. Every method that touches the
 * database follows the same pattern. It takes a connection from dbConDataHelper, builds an
 * FbCommand, calls CommUtility.fClose_mSystem_DbConnect, and runs the statement inside a
 * transaction. On success it commits; on failure it rolls back and rethrows wrapped under a
 * database-settings message. A finally block always disposes the command and the connection. The
 * Fill methods only forward to the select methods in a fixed order.
 */
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region - Finance Import 관련 -

        /// <summary>
        /// mFinance_Import_Christ_AmountSum
        /// </summary>
        /// <param name="argSearchKey">일치 방법 키</param>
        /// <param name="argYear">검색년도</param>
        /// <param name="argDateStart">검색기간시작</param>
        /// <param name="argDateEnd">검색기간종료</param>
        /// <returns>합산데이터 반환 배열</returns>
        protected internal ArrayList mFinance_Import_Christ_AmountSum(ChristListSearchKey argSearchKey, int? argYear, DateTime? argDateStart, DateTime? argDateEnd)
        {
            // Slot 0 holds the matched row count as an int and slot 1 holds the summed amount as a
            // decimal. When there is no usable search key, these defaults of 0 and 0.00 are what
            // the caller gets back.
            var myRetList = new ArrayList();
            myRetList.Add(0);
            myRetList.Add(0.00M);

            // 검색조건이 없으면 리턴.
            if (argSearchKey == null || argSearchKey.ar_CM_SEQ.Count == 0)
            {
                // An empty member list returns the default pair without opening a connection, so a
                // query with an empty IN list is never built.
                return myRetList;
            }

            // The connection comes from the shared dbConDataHelper and is cast to FbConnection.
            // Every path out of the try below disposes it in the finally block.
            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;

            // 쿼리 처리 사작
            StringBuilder sb = new StringBuilder(200);
            // The base query already filters on fi_used, the deletion flag column and import type
            // 733. coalesce turns a sum over zero matching rows into 0, so column 1 never arrives
            // as DBNull.
            sb.Append(
            @"
select count(fi_amount) as ex_cnt_amount, coalesce(sum(fi_amount),0) as ex_sum_amount from finance_import
where fi_used = 1 and fi_deelted = 0 and fi_import_type = 733 ");

            // 교인번호
            StringBuilder sbCsqquery = new StringBuilder(150);

            // This is always true here, because the empty case returned above. It still guards the
            // loop if the early return is ever changed.
            if (argSearchKey.ar_CM_SEQ.Count > 0)
            {
                for (int i = 0; i < argSearchKey.ar_CM_SEQ.Count; i++)
                {
                    // Each member gets its own numbered placeholder. For a list of two members the
                    // loop builds "@cm_seq0, @cm_seq1" and binds two parameters in the same order.
                    string paramName = "@cm_seq" + i.ToString();
                    if (i == 0)
                    {
                        sbCsqquery.Append(paramName);
                    }
                    else
                    {
                        sbCsqquery.Append(", " + paramName);
                    }
                    // The bound value is the element's trimmed string form, not its numeric type,
                    // so the provider converts it when comparing with fi_debtor_cm_seq.
                    myCmd.Parameters.AddWithValue(paramName, argSearchKey.ar_CM_SEQ[i].ToString().Trim());
                }
                if (sbCsqquery.Length > 0)
                {
                    // With two members this appends " and fi_debtor_cm_seq in (@cm_seq0, @cm_seq1
                    // ) ", which restricts the totals to rows whose debtor is one of the listed
                    // members.
                    sb.Append(" and fi_debtor_cm_seq in (" + sbCsqquery.ToString() + " ) ");
                }
            }

            // 검색 년도
            if (argYear.HasValue)
            {
                // The year is written into the SQL text as digits and compared with the year part
                // of fi_in_date. It combines with the date range below by AND, so both can narrow
                // the same query.
                sb.Append(string.Format(" and extract(year from fi_in_date) = {0} ", argYear.ToString()));
            }

            // 검색일 기간
            if (argDateStart.HasValue)
            {
                // The start bound is written as a quoted literal with a four-digit year, two-digit
                // month and two-digit day separated by dots. The comparison is inclusive.
                sb.Append(string.Format(" and fi_in_date >= '{0}' ", argDateStart.Value.ToString("yyyy.MM.dd")));
            }

            if (argDateEnd.HasValue)
            {
                // The end bound uses the same dotted format and is also inclusive. Giving only one
                // bound leaves that side open; giving neither adds no date condition.
                sb.Append(string.Format(" and fi_in_date <= '{0}' ", argDateEnd.Value.ToString("yyyy.MM.dd")));
            }

            try
            {
                // The command text is fixed before the connection handling starts, so every
                // condition must be appended above this point.
                myCmd.CommandText = sb.ToString();
                // BeginTransaction on the next line needs an open connection, so this call must
                // stay before it.
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                // The read runs inside its own transaction, which is committed once the reader
                // loop has finished.
                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // An aggregate query without GROUP BY yields exactly one row, so the loop body
                    // runs once and fills both result slots.
                    FbDataReader myReader = myCmd.ExecuteReader(CommandBehavior.Default);

                    while (myReader.Read())
                    {
                        // Convert.ToInt32 accepts the count in whatever integer type the provider
                        // returns it as. Slot 1 is unboxed directly from column 1.
                        myRetList[0] = Convert.ToInt32(myReader[0]);
                        myRetList[1] = ((decimal)myReader[1]);
                    }

                    // The commit happens before the reader is closed. Both close and dispose are
                    // guarded so an already closed reader is left alone.
                    myTran.Commit();

                    // DataBase의 연결된 리소스 해제
                    if (!myReader.IsClosed)
                    {
                        myReader.Close();
                        myReader.Dispose();
                        myReader = null;
                    }
                }
                catch (Exception dbEx)
                {
                    // The transaction is rolled back before rethrowing, and the original exception
                    // is kept as the inner one. The outer catch then wraps it again, so callers
                    // see a two-level chain.
                    myTran.Rollback();
                    throw new Exception(dbEx.Message, dbEx);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the try block surfaces with the database-settings prefix,
                // including failures that did not come from the database.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // The finally block runs on success and on failure alike. The command is always
                // disposed before the connection it belongs to.
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    // Close is called only when the connection is not already closed. Dispose then
                    // releases the client library's resources either way.
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            // The list always has two entries: the count and the sum, or the defaults if nothing
            // matched.
            return myRetList;
        }

        #endregion

        /// <summary>
        /// CHRIST_CODE_DEFINE의 사용 여부를 확인 해준다.
        /// 사용여부 확인 대상 테이블
        /// 1. "finance_import" , "finance_expense"
        /// </summary>
        /// <param name="arg_Seq">IS Lookuped</param>
        /// <returns>True : Is Using, False : Not Use</returns>
        internal bool mChristCode_IsUsed_Finacne_Count(int arg_Seq)
        {
            // Checks whether the given sequence number appears as an account in finance_import
            // (fi_account) or in finance_expense (fo_account).
            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // Both counts are subqueries selected from rdb$database, Firebird's single-row system
            // table, so the command returns exactly one row holding both counts. The current_time
            // column is never read.
            myCmd.CommandText = @"
select current_time
 , (select count(*) from finance_import fi where fi.fi_account =@c_seq) as fi
 , (select count(*) from finance_expense fo where fo.fo_account=@c_seq) as fo
 
from rdb$database
";
            // Parameter Set
            FbParameter P_C_SEQ = myCmd.Parameters.Add("@c_seq", FbDbType.Integer);
            // One parameter is referenced by both subqueries, so a single bound value drives both
            // counts.
            P_C_SEQ.Value = arg_Seq;

            #region - Db 커넥션을 열고 데이터를 가져온다 -

            // After the read this holds two values: the finance_import count first, then the
            // finance_expense count.
            List<object> myCount = new List<object>();

            try
            {
                // DB 접속 Open
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // 2. 리더로 반환
                    FbDataReader myReader = myCmd.ExecuteReader(CommandBehavior.Default);

                    while (myReader.Read())
                    {
                        // The counts are read by their column aliases fi and fo, so the aliases in
                        // the SQL must keep these names.
                        myCount.Add(myReader["fi"]);
                        myCount.Add(myReader["fo"]);
                    }

                    myTran.Commit();

                    // DataBase의 연결된 리소스 해제
                    if (!myReader.IsClosed)
                    {
                        myReader.Close();
                        myReader.Dispose();
                        myReader = null;
                    }
                }
                catch (Exception dbEx)
                {
                    myTran.Rollback();
                    throw new Exception(dbEx.Message, dbEx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            #endregion

            // The result starts as false. It becomes true only when a positive count is found or
            // when the check itself fails.
            bool retUsing = false;

            try
            {
                long mCount = 0;
                // Each count is parsed through its string form, and the first positive one ends
                // the loop. For example, fi = 0 and fo = 3 gives true; fi = 0 and fo = 0 gives
                // false.
                foreach (var item in myCount)
                {
                    // Null entries are skipped and count as zero.
                    if (item != null)
                    {
                        mCount = 0;
                        // mCount is reset before each parse, and a failed parse leaves it at 0, so
                        // an entry that cannot be parsed is treated as unused.
                        long.TryParse(item.ToString(), out mCount);
                        if (mCount > 0)
                        {
                            retUsing = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // Any exception during the check reports the code as in use. A doubtful result
                // therefore blocks, rather than allows, whatever the caller does for unused codes.
                retUsing = true;
            }

            return retUsing;

        }

        #region - CODE_DESIN -

        /// <summary>
        /// CODE_DESIN의 2개의 조건에 의해 원하는 DataTable을 반환 해준다.
        /// </summary>
        /// <param name="argUsed">사용 여부</param>
        /// <param name="argCdCode">CODE</param>
        /// <param name="argCdText">TEXT</param>
        /// <param name="argCdValue">VALUE</param>
        protected internal bool mCodeDefine_Select(DataTable argDt, bool? argUsed, string argCdCode, string argCdText = null, string argCdValue = null)
        {
            // The caller must supply the target table. Rows are appended to it, and any rows
            // already in it are not removed.
            if (argDt == null)
            {
                throw new Exception("데이터 설정이 잘못되었습니다. 프로그램을 재기동하여 주세요.");
            }

            StringBuilder sb = new StringBuilder();
            // All listed columns are selected, but only the ones assigned in the reader loop below
            // reach the DataTable.
            sb.Append
            (
@" SELECT CD_CODE, CD_TEXT, CD_VALUE, CD_COMMENT, CD_DATE, CD_TIMESTAMP, CD_USED, CD_SORT, CD_ADD_VAR1, CD_ADD_VAR2, CD_ADD_VAR3, CD_ADD_INT1, CD_ADD_INT2, CD_ADD_INT3, CD_ADD_BIG1, CD_ADD_BIG2, CD_ADD_BOL1, CD_ADD_BOL2, CD_ADD_BOL3, CD_ADD_BOB1, CD_ADD_BOB2 "
            );

            sb.Append(" FROM CODE_DEFINE ");

            // argUsed selects among three filters: null matches CD_USED 0 or 1, true matches only
            // 1, and false matches only 0.
            if (!argUsed.HasValue)
            {
                sb.Append(" WHERE (CD_USED = 0 OR CD_USED = 1) "); // 미 사용/사용 모두 해당.
            }
            else
            {
                // HasValue is already known to be true in this branch, so only the true/false test
                // decides between the two filters.
                if (argUsed == true && argUsed.HasValue)
                {
                    sb.Append(" WHERE (CD_USED = 1) ");   // 사용만 해당.
                }
                else
                {
                    sb.Append(" WHERE (CD_USED = 0) ");   // 미사용만 해당.
                }
            }

            // CD_CODE
            if (argCdCode != null && !string.IsNullOrEmpty(argCdCode.Trim().Replace("'", "")))
            {
                // The code filter is added only when the value is non-empty after trimming and
                // removing single quotes. For "  A'B " the filter is added and the bound value is
                // "AB".
                sb.Append(" AND ( CD_CODE = @CD_CODE) ");
            }

            // CD_TEXT
            if (argCdText != null && !string.IsNullOrEmpty(argCdText.Trim().Replace("'", "")))
            {
                // The text filter follows the same rule: a value made only of spaces or quotes
                // adds no condition.
                sb.Append(" AND ( CD_TEXT = @CD_TEXT) ");
            }

            // CD_VALUE
            if (argCdValue != null && !string.IsNullOrEmpty(argCdValue.Trim().Replace("'", "")))
            {
                // The value filter follows the same rule. All filters that are added combine with
                // AND.
                sb.Append(" AND ( CD_VALUE = @CD_VALUE) ");
            }

            // Order
            sb.Append(" ORDER BY CD_CODE ASC, CD_SORT ASC, CD_TEXT ASC ");

            // 실행
            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            // The command is created only after the SQL text is complete, because the parameters
            // bound below must match its placeholders.
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            myCmd.CommandText = sb.ToString();

            // These conditions repeat the ones that added the placeholders. They must stay
            // identical, or the SQL would name a parameter that is never bound, or bind one the
            // SQL does not use.
            if (argCdCode != null && !string.IsNullOrEmpty(argCdCode.Trim().Replace("'", "")))
            {
                myCmd.Parameters.Add("@CD_CODE", FbDbType.VarChar).Value = argCdCode.Trim().Replace("'", "");
            }

            if (argCdText != null && !string.IsNullOrEmpty(argCdText.Trim().Replace("'", "")))
            {
                myCmd.Parameters.Add("@CD_TEXT", FbDbType.VarChar).Value = argCdText.Trim().Replace("'", "");
            }

            if (argCdValue != null && !string.IsNullOrEmpty(argCdValue.Trim().Replace("'", "")))
            {
                myCmd.Parameters.Add("@CD_VALUE", FbDbType.VarChar).Value = argCdValue.Trim().Replace("'", "");
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // Rows come back ordered by code, then sort number, then text, so they are
                    // appended to argDt in that order.
                    FbDataReader myReader = myCmd.ExecuteReader(CommandBehavior.Default);

                    while (myReader.Read())
                    {
                        // NewRow uses argDt's schema, so argDt must contain every column assigned
                        // below, or the indexer throws for the missing name.
                        DataRow dr = argDt.NewRow();
                        dr["CD_CODE"] = myReader["CD_CODE"];
                        dr["CD_TEXT"] = myReader["CD_TEXT"];
                        dr["CD_VALUE"] = myReader["CD_VALUE"];
                        dr["CD_COMMENT"] = myReader["CD_COMMENT"];
                        dr["CD_DATE"] = myReader["CD_DATE"];
                        dr["CD_TIMESTAMP"] = myReader["CD_TIMESTAMP"];
                        dr["CD_USED"] = myReader["CD_USED"];
                        dr["CD_SORT"] = myReader["CD_SORT"];

                        dr["CD_ADD_BOB1"] = myReader["CD_ADD_BOB1"];
                        dr["CD_ADD_BOB2"] = myReader["CD_ADD_BOB2"];

                        // Each row is added as soon as it is filled, so rows read before a later
                        // failure stay in argDt even though the exception propagates.
                        argDt.Rows.Add(dr);
                    }

                    myTran.Commit();

                    // DataBase의 연결된 리소스 해제
                    if (!myReader.IsClosed)
                    {
                        myReader.Close();
                        myReader.Dispose();
                        myReader = null;
                    }
                }
                catch (Exception dbEx)
                {
                    myTran.Rollback();
                    throw new Exception(dbEx.Message, dbEx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }


            // The method returns true whenever no exception is thrown; false is never returned. An
            // empty result simply adds no rows.
            return true;
        }

        /// <summary>
        /// CODE_DEFINE에 추가 하고 추가 처리된 연번을 반환 한다.
        /// </summary>
        /// <param name="argCD_CODE">CODE</param>
        /// <param name="argCD_TEXT">TEXT</param>
        /// <param name="argCD_VALUE">VALUE 참조용</param>
        /// <param name="argCD_COMMENT">코멘트</param>
        /// <param name="argCD_DATE">DATE</param>
        /// <param name="argCD_TIMESTAMP">TIME STAMP</param>
        /// <param name="argCD_USED">사용 여부</param>
        /// <param name="argCD_SORT">정렬번호</param>
        /// <returns>추가 처리 리코드 번호</returns>
        protected internal int mCodeDefine_Insert(string argCD_CODE, string argCD_TEXT, string argCD_VALUE, string argCD_COMMENT, DateTime? argCD_DATE, DateTime? argCD_TIMESTAMP, bool? argCD_USED, int? argCD_SORT)
        {
            // Code and text are required. A value made only of spaces and single quotes counts as
            // empty and is rejected before any SQL is built.
            if (argCD_CODE == null || string.IsNullOrWhiteSpace(argCD_CODE.Trim().Replace("'", "")))
            {
                throw new Exception("CODE를 입력하여 주세요.");
            }

            if (argCD_TEXT == null || string.IsNullOrWhiteSpace(argCD_TEXT.Trim().Replace("'", "")))
            {
                throw new Exception("TEXT를 입력하여 주세요.");
            }

            // The cleaned forms are written back, so the bound parameters carry the trimmed,
            // quote-free code and text.
            argCD_CODE = argCD_CODE.Trim().Replace("'", "");
            argCD_TEXT = argCD_TEXT.Trim().Replace("'", "");

            // The comment is cleaned only when present. argCD_VALUE is bound exactly as given,
            // with no trimming.
            if (argCD_COMMENT != null)
            {
                argCD_COMMENT = argCD_COMMENT.Trim().Replace("'", "");
            }

            // The method returns -1 unless ExecuteScalar below yields a value.
            int myReturn = -1;

            // The column list and the value list are built in step: StrCommaStep is a space before
            // the first item and a comma after it, so the two lists always line up one for one.
            string fieldHead = " INSERT INTO CODE_DEFINE ";
            string fieldValue = " VALUES ";
            string StrCommaStep = " ";

            StringBuilder sbField = new StringBuilder();
            StringBuilder sbValue = new StringBuilder();

            // Field와 Value 쿼리 조합 처리
            sbField.Append("CD_CODE");
            // CD_CODE and CD_TEXT are always the first two columns, because both were validated
            // above.
            sbValue.Append("@CD_CODE");
            StrCommaStep = ",";

            // TEXT
            sbField.Append(StrCommaStep + "CD_TEXT");
            sbValue.Append(string.Format("{0}{1}", StrCommaStep, "@CD_TEXT"));
            StrCommaStep = ",";

            // CD_VALUE
            if (argCD_VALUE != null)
            {
                // CD_VALUE is included whenever it is non-null, even when it is an empty string.
                sbField.Append(StrCommaStep + "CD_VALUE");
                sbValue.Append(string.Format("{0}{1}", StrCommaStep, "@CD_VALUE"));
                StrCommaStep = ",";
            }

            // CD_COMMENT
            if (argCD_COMMENT != null)
            {
                sbField.Append(StrCommaStep + "CD_COMMENT");
                sbValue.Append(string.Format("{0}{1}", StrCommaStep, "@CD_COMMENT"));
                StrCommaStep = ",";
            }

            // CD_DATE
            if (argCD_DATE.HasValue)
            {
                sbField.Append(StrCommaStep + "CD_DATE");
                // The date is written into the SQL as a quoted year-month-day literal rather than
                // bound as a parameter.
                sbValue.Append(string.Format("{0}'{1}'", StrCommaStep, argCD_DATE.Value.ToString("yyyy-MM-dd")));
                StrCommaStep = ",";
            }

            // CD_TIMESTAMP
            if (argCD_TIMESTAMP.HasValue)
            {
                sbField.Append(StrCommaStep + "CD_TIMESTAMP");
                // The timestamp is written as a quoted literal with date and 24-hour time to the
                // second.
                sbValue.Append(string.Format("{0}'{1}'", StrCommaStep, argCD_TIMESTAMP.Value.ToString("yyyy-MM-dd HH:mm:ss")));
                StrCommaStep = ",";
            }

            // CD_USED
            if (argCD_USED.HasValue)
            {
                // true is written as 1 and false as 0. A null argCD_USED leaves CD_USED out of the
                // statement entirely.
                if (argCD_USED == true && argCD_USED.HasValue)
                {
                    sbField.Append(StrCommaStep + "CD_USED");
                    sbValue.Append(string.Format("{0}{1}", StrCommaStep, 1));
                    StrCommaStep = ",";
                }
                else
                {
                    sbField.Append(StrCommaStep + "CD_USED");
                    sbValue.Append(string.Format("{0}{1}", StrCommaStep, 0));
                    StrCommaStep = ",";
                }
            }

            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // For a null value, a comment of "x" and argCD_USED true, the text becomes " INSERT
            // INTO CODE_DEFINE  (CD_CODE,CD_TEXT,CD_COMMENT,CD_USED)  VALUES
            // (@CD_CODE,@CD_TEXT,@CD_COMMENT,1)".
            myCmd.CommandText = string.Format("{0} ({1}) {2} ({3})", fieldHead, sbField.ToString(), fieldValue, sbValue.ToString());

            // Parameters are bound under the same null checks that added their placeholders, so
            // the bound set matches the text.
            FbParameter pCD_CODE = myCmd.Parameters.Add("@CD_CODE", FbDbType.VarChar);
            pCD_CODE.Value = argCD_CODE;

            FbParameter pCD_TEXT = myCmd.Parameters.Add("@CD_TEXT", FbDbType.VarChar);
            pCD_TEXT.Value = argCD_TEXT;

            if (argCD_COMMENT != null)
            {
                FbParameter pCD_COMMENT = myCmd.Parameters.Add("@CD_COMMENT", FbDbType.VarChar);
                pCD_COMMENT.Value = argCD_COMMENT;
            }

            if (argCD_VALUE != null)
            {
                FbParameter pCD_VALUE = myCmd.Parameters.Add("@CD_VALUE", FbDbType.VarChar);
                pCD_VALUE.Value = argCD_VALUE;
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // The result is taken only when it is non-null, and the (int) cast needs a
                    // boxed int. Otherwise myReturn stays -1.
                    object ms = myCmd.ExecuteScalar();

                    if (ms != null)
                    {
                        myReturn = (int)ms;
                    }

                    // 처리 성공시 커밋
                    myTran.Commit();
                }
                catch (Exception dbEx)
                {
                    myTran.Rollback();
                    throw new Exception(dbEx.Message, dbEx);
                }
            }
            catch (Exception ex) //조회 디비 설정 문제 Exception
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            // The method returns the scalar result, or -1 when the statement yields none.
            return myReturn;
        }

        /// <summary>
        /// CODE_DEFINE 테이블의 CD_ADD_BOB3에 2진 데이타를 저장 한다.
        /// </summary>
        /// <param name="arg_CODE">기준 코드</param>
        /// <param name="arg_ByteArray">저장할 2진 데이타</param>
        /// <returns>변경된 레코드 수</returns>
        protected internal int mCodeDefine_UpdateToBinary(string arg_CODE, byte[] arg_ByteArray)
        {
            // A null, empty or whitespace-only code is rejected before any connection is taken.
            if (string.IsNullOrWhiteSpace(arg_CODE))
            {
                throw new Exception("기준 코드가 없습니다.");
            }

            int myReturn = -1;
            // These values are bound unchanged; the code is neither trimmed nor stripped of quotes
            // here, unlike the insert and update methods.
            string param_CD_CODE = arg_CODE;
            byte[] param_CD_ADD_BOB3 = arg_ByteArray;


            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // Every row whose CD_CODE equals the key is updated, so duplicate codes all receive
            // the same bytes.
            myCmd.CommandText = " UPDATE CODE_DEFINE SET CD_ADD_BOB3 = @CD_ADD_BOB3 WHERE ( CD_CODE = @CD_CODE ) ";

            FbParameter pCD_CODE = myCmd.Parameters.Add("@CD_CODE", FbDbType.VarChar);
            FbParameter pCD_ADD_BOB3 = myCmd.Parameters.Add("@CD_ADD_BOB3", FbDbType.Binary);

            pCD_CODE.Value = param_CD_CODE;
            // A null array is stored as DBNull, which clears CD_ADD_BOB3 for the matching rows.
            if (arg_ByteArray == null)
            {
                pCD_ADD_BOB3.Value = DBNull.Value;
            }
            else
            {
                pCD_ADD_BOB3.Value = param_CD_ADD_BOB3;
            }
            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // ExecuteNonQuery returns the number of rows changed.
                    myReturn = myCmd.ExecuteNonQuery();

                    // When no row matches, the exception is raised inside the inner try, so the
                    // transaction is rolled back and the caller gets a wrapped exception instead
                    // of a 0.
                    if (myReturn < 1)
                    {
                        throw new Exception("데이터 처리에 실패 하였습니다.");
                    }

                    // 처리 성공시 커밋
                    myTran.Commit();
                }
                catch (Exception fbEx)
                {
                    myTran.Rollback();
                    throw new Exception(fbEx.Message, fbEx);
                }
            }
            catch (Exception ex) //조회 디비 설정 문제 Exception
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            // On success the result is at least 1.
            return myReturn;
        }

        /// <summary>Binary를 반환 처리 한다.
        ///
        /// </summary>
        /// <param name="arg_CODE">기준자료</param>
        /// <returns>2진법 자료 형</returns>
        protected internal byte[] mCodeDefine_SelectToBinary(string arg_CODE)
        {
            // The same blank-code check as the write path is done before any database work.
            if (string.IsNullOrWhiteSpace(arg_CODE))
            {
                throw new Exception("기준 코드가 없습니다.");
            }

            byte[] myRetByteArray = null;

            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // Reads the binary column for the given code. If several rows share the code, only the
            // first row returned is used.
            myCmd.CommandText = "select cd_add_bob3 from code_define where cd_code = @cd_code";

            FbParameter pCD_CODE = myCmd.Parameters.Add("@cd_code", FbDbType.VarChar);
            pCD_CODE.Value = arg_CODE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // ExecuteScalar returns the first column of the first row. The as-cast gives
                    // null both when no row matches and when the column holds DBNull, so callers
                    // cannot tell the two apart.
                    object myRet = myCmd.ExecuteScalar();
                    myRetByteArray = myRet as byte[];
                    // The commit only ends this read-only transaction.
                    myTran.Commit();
                }
                catch (Exception exSql)
                {
                    myTran.Rollback();
                    throw new Exception(exSql.Message, exSql);
                }
            }
            catch (Exception ex) //조회 디비 설정 문제 Exception
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            // The array comes back as the provider returned it, or null.
            return myRetByteArray;
        }

        /// <summary>
        /// Reports whether at least one CODE_DEFINE row has exactly the given code, by counting the
        /// matches inside a transaction.
        /// </summary>
        protected internal bool mCodeDefine_SelectToContains(string arg_CODE)
        {
            if (string.IsNullOrWhiteSpace(arg_CODE))
            {
                throw new Exception("기준 코드가 없습니다.");
            }

            bool retBool = false;

            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // count(*) always yields one row, so ExecuteScalar receives a number even when nothing
            // matches.
            myCmd.CommandText = "select count(*) from code_define where cd_code = @cd_code";

            FbParameter pCD_CODE = myCmd.Parameters.Add("@cd_code", FbDbType.VarChar);
            pCD_CODE.Value = arg_CODE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    object myRet = myCmd.ExecuteScalar();

                    myTran.Commit();

                    // A null or DBNull result maps to null; anything else goes through
                    // Convert.ToInt32. A count of 2 gives true, and a count of 0 leaves the result
                    // false.
                    var ret = myRet == null || myRet == DBNull.Value ? null : (int?)Convert.ToInt32(myRet);
                    if (ret != null)
                    {
                        if (ret > 0 && ret.HasValue)
                        {
                            retBool = true;
                        }
                    }

                }
                catch (Exception exSql)
                {
                    myTran.Rollback();
                    throw new Exception(exSql.Message, exSql);
                }
            }
            catch (Exception ex) //조회 디비 설정 문제 Exception
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            return retBool;
        }

        /// <summary>
        /// CODE_DEFINE 테이블의 데이타를 수정 한다.
        /// </summary>
        /// <param name="argWhere_CD_CODE">수정할 데이타의 조건</param>
        /// <param name="argCD_CODE">CODE 수정할 데이타</param>
        /// <param name="argCD_TEXT">TEXT 수정할 데이타</param>
        /// <param name="argCD_VALUE">VALUE 수정할 데이타</param>
        /// <param name="argCD_COMMENT">코멘트</param>
        /// <param name="argCD_DATE">DATE</param>
        /// <param name="argCD_TIMESTAMP">TIME STAMP</param>
        /// <param name="argCD_USED">사용 여부</param>
        /// <param name="argCD_SORT">정렬번호</param>
        /// <returns>변경한 횟수</returns>
        protected internal int mCodeDefine_Update(string argWhere_CD_CODE, string argCD_CODE, string argCD_TEXT, string argCD_VALUE = null, string argCD_COMMENT = null, DateTime? argCD_DATE = null, DateTime? argCD_TIMESTAMP = null, bool? argCD_USED = null, int? argCD_SORT = null)
        {

            // The key that selects the row is required and is cleaned the same way as in the
            // insert, with the value trimmed and single quotes removed.
            if (argWhere_CD_CODE == null || string.IsNullOrWhiteSpace(argWhere_CD_CODE.Trim().Replace("'", "")))
            {
                throw new Exception("CODE를 입력하여 주세요.");
            }

            argWhere_CD_CODE = argWhere_CD_CODE.Trim().Replace("'", "");

            // Each optional value is cleaned only if something remains after cleaning. Otherwise
            // it stays as given, and the checks below leave it out of the SET list.
            if (argCD_CODE != null && !string.IsNullOrWhiteSpace(argCD_CODE.Trim().Replace("'", "")))
            {
                argCD_CODE = argCD_CODE.Trim().Replace("'", "");
            }

            if (argCD_TEXT != null && !string.IsNullOrWhiteSpace(argCD_TEXT.Trim().Replace("'", "")))
            {
                argCD_TEXT = argCD_TEXT.Trim().Replace("'", "");
            }

            if (argCD_VALUE != null && !string.IsNullOrWhiteSpace(argCD_VALUE.Trim().Replace("'", "")))
            {
                argCD_VALUE = argCD_VALUE.Trim().Replace("'", "");
            }

            if (argCD_COMMENT != null && !string.IsNullOrWhiteSpace(argCD_COMMENT.Trim().Replace("'", "")))
            {
                argCD_COMMENT = argCD_COMMENT.Trim().Replace("'", "");
            }

            // The SET list is built like the insert's column list: fieldStepComma is a space
            // before the first assignment and ", " afterwards.
            string fieldHead = " UPDATE CODE_DEFINE SET ";
            string fieldStepComma = " ";
            StringBuilder sbField = new StringBuilder();

            StringBuilder sbWhere = new StringBuilder();

            // WHERE조건 쿼리 처리
            sbWhere.Append(" WHERE (CD_CODE = @WHERE_CD_CODE) ");

            // 필드 변경 쿼리 조합 처리
            if (argCD_CODE != null && !string.IsNullOrWhiteSpace(argCD_CODE.ToString()))
            {
                // The new code is bound as @CD_CODE, separate from @WHERE_CD_CODE, so one
                // statement can rename a row: the old code selects it and the new code is written.
                sbField.Append(string.Format(" {0}CD_CODE = {1}", fieldStepComma, "@CD_CODE"));
                fieldStepComma = ", ";
            }

            if (argCD_TEXT != null && !string.IsNullOrWhiteSpace(argCD_TEXT.ToString()))
            {
                sbField.Append(string.Format(" {0}CD_TEXT = {1}", fieldStepComma, "@CD_TEXT"));
                fieldStepComma = ", ";
            }

            if (argCD_VALUE != null && !string.IsNullOrWhiteSpace(argCD_VALUE.ToString()))
            {
                sbField.Append(string.Format(" {0}CD_VALUE = {1}", fieldStepComma, "@CD_VALUE"));
                fieldStepComma = ", ";
            }

            // The date is written into the SQL as a quoted year-month-day literal.
            if (argCD_DATE.HasValue)
            {
                sbField.Append(string.Format(" {0}CD_DATE = '{1}'", fieldStepComma, argCD_DATE.Value.ToString("yyyy-MM-dd")));
                fieldStepComma = ", ";
            }

            if (argCD_COMMENT != null && !string.IsNullOrWhiteSpace(argCD_COMMENT.ToString()))
            {
                sbField.Append(string.Format(" {0}CD_COMMENT = {1}", fieldStepComma, "@CD_COMMENT"));
                fieldStepComma = ", ";
            }

            if (argCD_TIMESTAMP.HasValue)
            {
                // The timestamp is written as a quoted literal with 24-hour time to the second.
                sbField.Append(string.Format(" {0}CD_TIMESTAMP = '{1}'", fieldStepComma, argCD_TIMESTAMP.Value.ToString("yyyy-MM-dd HH:mm:ss")));
                fieldStepComma = ", ";
            }

            if (argCD_USED.HasValue)
            {
                // The bool is written as 1 or 0. A null argCD_USED leaves the column unchanged.
                sbField.Append(string.Format(" {0}CD_USED = {1}", fieldStepComma, argCD_USED.Value ? 1 : 0));
                fieldStepComma = ", ";
            }

            if (argCD_SORT.HasValue)
            {
                // The sort number is written as a plain integer literal.
                sbField.Append(string.Format(" {0}CD_SORT = {1}", fieldStepComma, argCD_SORT.Value));
                fieldStepComma = ", ";
            }

            int myReturn = -1;

            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCmd = myConn.CreateCommand();
            myCmd.CommandType = System.Data.CommandType.Text;
            // With only a text value and argCD_USED false, the text reads, ignoring extra spaces,
            // "UPDATE CODE_DEFINE SET CD_TEXT = @CD_TEXT , CD_USED = 0 WHERE (CD_CODE =
            // @WHERE_CD_CODE)".
            myCmd.CommandText = string.Format("{0} {1} {2} ", fieldHead, sbField.ToString(), sbWhere.ToString());

            // The key parameter is always bound, because the WHERE clause is always present.
            myCmd.Parameters.Add("@WHERE_CD_CODE", FbDbType.VarChar).Value = argWhere_CD_CODE;

            // These conditions must match the SET builders above one for one, so that every
            // placeholder in the text has a bound value.
            if (argCD_CODE != null && !string.IsNullOrWhiteSpace(argCD_CODE.ToString()))
            {
                myCmd.Parameters.Add("@CD_CODE", FbDbType.VarChar).Value = argCD_CODE;
            }

            if (argCD_TEXT != null && !string.IsNullOrWhiteSpace(argCD_TEXT.ToString()))
            {
                myCmd.Parameters.Add("@CD_TEXT", FbDbType.VarChar).Value = argCD_TEXT;
            }

            if (argCD_VALUE != null && !string.IsNullOrWhiteSpace(argCD_VALUE.ToString()))
            {
                myCmd.Parameters.Add("@CD_VALUE", FbDbType.VarChar).Value = argCD_VALUE;
            }

            if (argCD_COMMENT != null && !string.IsNullOrWhiteSpace(argCD_COMMENT.ToString()))
            {
                myCmd.Parameters.Add("@CD_COMMENT", FbDbType.VarChar).Value = argCD_COMMENT;
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, this.dbConDataHelper.databaseServerType);

                FbTransaction myTran = myConn.BeginTransaction();
                myCmd.Transaction = myTran;

                try
                {
                    // The affected-row count becomes the method's result.
                    myReturn = myCmd.ExecuteNonQuery();

                    // Zero rows means the key matched nothing. This throws inside the inner try,
                    // so the transaction is rolled back and the caller gets the wrapped exception.
                    if (myReturn == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }

                    // 처리 성공시 커밋
                    myTran.Commit();
                }
                catch (Exception dbEx)
                {
                    myTran.Rollback();
                    throw new Exception(dbEx.Message, dbEx);
                }
            }
            catch (Exception ex) //조회 디비 설정 문제 Exception
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (myCmd != null)
                {
                    myCmd.Dispose();
                    myCmd = null;
                }

                if (myConn != null)
                {
                    if (myConn.State != ConnectionState.Closed)
                    {
                        myConn.Close();
                    }

                    // client library의 연결된 리소스를 해제한다.
                    myConn.Dispose();
                    myConn = null;
                }
            }

            // The result is the number of rows changed, and it is at least 1 when the method
            // returns normally.
            return myReturn;
        }

        #endregion

        #region - Christ_Code -

        /// <summary>
        /// CHRIST_CODE_DEFINE, CHRIST_CODE 정보를 Fill처리한다.
        /// </summary>
        /// <param name="argDsUcms">데이터셋</param>
        /// <returns>처리 결과</returns>
        protected internal bool mChristCode_Fill(DsUCMS argDsUcms)
        {
            // The define table is filled first, then the code data table. Each forwards to its own
            // select method.
            mChristCodeDefine_Fill(argDsUcms);
            mChristCodeData_Fill(argDsUcms);

            return true;
        }
        /// <summary>
        /// CHRIST_CODE_DEFINE, CHRIST_CODE 정보를 Fill처리한다.
        /// </summary>
        /// <param name="argDsUcms">데이터셋</param>
        /// <param name="argIsShowHiddenCode">숨김 코드 표시 여부</param>
        /// <returns>처리 결과</returns>
        protected internal bool mChristCode_Fill(DsUCMS argDsUcms, bool argIsShowHiddenCode)
        {
            // This overload follows the same order but passes the hidden-code flag on to the data
            // fill.
            mChristCodeDefine_Fill(argDsUcms);
            mChristCodeData_Fill(argDsUcms, argIsShowHiddenCode);

            return true;
        }

        /// <summary>CHRIST_CODE_DEFINE를 Fill처리한다. - 크리스챤 유형 등의 Code</summary>
        /// <param name="argDsUcms">데이타를 채워 주어야 할 대상 데이터셋</param>
        /// <returns>처리 결과</returns>
        protected internal bool mChristCodeDefine_Fill(DsUCMS argDsUcms)
        {
            // The table is looked up by name in the DataSet, and the three flags are passed as
            // they stand. A missing table name yields null from the collection's indexer.
            this.mChristCodeDefine_Select(argDsUcms.Tables["CHRIST_CODE_DEFINE"], false, false, false);
            return true;
        }

        /// <summary>CHRIST_CODE를 Fill처리한다. - 크리스챤 유형 등의 Code</summary>
        /// <param name="argDsUcms">데이타를 채워 주어야 할 대상 데이터셋</param>
        /// <returns>처리 결과</returns>
        protected internal bool mChristCodeData_Fill(DsUCMS argDsUcms)
        {
            // This overload passes true as the third argument, so it behaves like calling the
            // flagged overload with argIsShowHiddenCode set to true.
            mChristCode_Select(argDsUcms.Tables["CHRIST_CODE"], false, true);
            return true;
        }

        /// <summary>CHRIST_CODE를 Fill처리한다. - 크리스챤 유형 등의 Code</summary>
        /// <param name="argDsUcms">데이타를 채워 주어야 할 대상 데이터셋</param>
        /// <param name="argIsShowHiddenCode">숨김 코드 표시 여부</param>
        /// <returns>처리 결과</returns>
        protected internal bool mChristCodeData_Fill(DsUCMS argDsUcms, bool argIsShowHiddenCode)
        {
            // The caller's flag is forwarded unchanged as the third argument, with false as the
            // second, as in the overload above.
            mChristCode_Select(argDsUcms.Tables["CHRIST_CODE"], false, argIsShowHiddenCode);
            return true;
        }

        #endregion
    }
}
