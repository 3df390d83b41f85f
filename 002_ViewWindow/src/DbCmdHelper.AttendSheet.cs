/*
 * Writes and edits rows of CHRIST_ATTEND_HISTORY in a Firebird database, and offers short
 * overloads of a local worship query. The insert and update methods each turn one DataRow into SQL
 * text. Where a column is empty they write a literal null, and where it has a value they write a
 * named parameter, so the parameters added afterwards must match the placeholders written earlier.
 * Both methods get their connection from dbConDataHelper, call
 * CommUtility.fClose_mSystem_DbConnect, run the statement inside an FbTransaction, and then
 * release the command and connection in a finally block. Failures reach the caller as exceptions
 * wrapped with a database settings message, while the query overloads only pass fixed defaults on
 * to a longer overload.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Collections;
using System.Data.OleDb;
using FirebirdSql.Data.FirebirdClient;

// 프로젝트 전역에서 공용으로 사용하는 DB CMD 쿼리문 핸들러
namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// 교회 출입 관련 데이타 입력
        /// - 교회 출입 관련 데이타 입력
        /// - 성공 : 등록된 CAH_LV_SEQ , 실패:-1
        /// </summary>
        protected internal int mChrist_Attend_Insert(System.Data.DataRow argRow)
        {
            // 파라미터 유효성 체크
            if (argRow == null)
            {
                // A null row is rejected by exception rather than by returning -1, so callers must
                // catch to see this case.
                throw new Exception("등록할 데이터가 없습니다.");
            }

            // 파라미터 유효성 체크
            if (
               (argRow["CAH_CM_SEQ"] == null) ||
               (argRow["CAH_CM_SEQ"] == System.DBNull.Value) ||
               string.IsNullOrWhiteSpace(argRow["CAH_CM_SEQ"].ToString()))
            {
                // CAH_CM_SEQ is mandatory because the sequence subquery below filters on it
                // through @KEY_CAH_CM_SEQ; null, DBNull and whitespace-only text are all refused.
                throw new Exception("등록할 인덱스키가 없습니다.");
            }

            // Stays -1 only if the RETURNING clause yields no value; every other failure path
            // throws instead of returning.
            int iResult = -1;

            #region ◈쿼리문 작성
            // The statement is assembled as INSERT INTO table (columns) VALUES (values) RETURNING
            // CAH_LV_SEQ, so the inserted sequence number comes back from the same ExecuteScalar
            // call without a second query.
            string strSqlCmd1 = " INSERT INTO  CHRIST_ATTEND_HISTORY     ";
            string strSqlCmd2 = " VALUES ";
            string strSqlCmd3 = " RETURNING CAH_LV_SEQ  ";
            // The separator starts blank so the first column and value need no leading comma; it
            // is switched to " , " after the first pair and is not changed back.
            string strSqlComma = "  ";

            // Column names and value expressions grow in two parallel builders; every column
            // appended must be matched by exactly one value appended, in the same order, or the
            // column and value counts of the INSERT will differ.
            StringBuilder strSqlCmdCol = new StringBuilder();
            StringBuilder strSqlCmdVal = new StringBuilder();

            // Primary Key values
            strSqlCmdCol.Append(strSqlComma + "CAH_LV_SEQ");
            // CAH_LV_SEQ is numbered per member: the next value is the highest existing CAH_LV_SEQ
            // for the same CAH_CM_SEQ plus one, and COALESCE turns the no-rows case into 1.
            // Example: if the member already has rows 1, 2 and 3, MAX is 3 and the new row gets 4;
            // a member with no rows gets MAX null, so COALESCE gives 1.
            strSqlCmdVal.Append(string.Format(" ( SELECT COALESCE( (MAX(CAH_LV_SEQ) + 1), {0} ) FROM  CHRIST_ATTEND_HISTORY  ", "1"));
            // The subquery is bound through @KEY_CAH_CM_SEQ, which is why that parameter is added
            // unconditionally further down.
            strSqlCmdVal.Append("  WHERE  ( CAH_CM_SEQ = @KEY_CAH_CM_SEQ ) )");
            // From here on, every column and value fragment is prefixed with the comma separator.
            strSqlComma = " , ";

            strSqlCmdCol.Append(strSqlComma + "CAH_ACCEPT_YEAR");
            // An empty year becomes a literal null so no @CAH_ACCEPT_YEAR parameter is needed; the
            // test where parameters are added must stay in step with this one, so that the
            // placeholder exists exactly when the parameter does.
            if (
                (argRow["CAH_ACCEPT_YEAR"] == System.DBNull.Value) ||
                (argRow["CAH_ACCEPT_YEAR"] == null) ||
                string.IsNullOrEmpty(argRow["CAH_ACCEPT_YEAR"].ToString())
              )
            {
                strSqlCmdVal.Append(string.Format("{0}null", strSqlComma));
            }
            else
            {
                strSqlCmdVal.Append(string.Format("{0}@CAH_ACCEPT_YEAR", strSqlComma));
            }

            strSqlCmdCol.Append(strSqlComma + "CAH_ACCEPT_DATE");
            // The remaining values come from CommUtility helpers chosen by column type (date,
            // bool, int, string, date-time), each given the current separator so its fragment
            // lines up with the column name just appended.
            strSqlCmdVal.Append(CommUtility.fDataDbDateToSqlValue(argRow["CAH_ACCEPT_DATE"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_1");
            // The twelve CAH_CHK_ATTEND columns all go through the bool helper, in the same order
            // as their column names.
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_1"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_2");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_2"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_3");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_3"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_4");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_4"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_5");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_5"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_6");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_6"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_7");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_7"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_8");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_8"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_9");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_9"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_10");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_10"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_11");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_11"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CHK_ATTEND_12");
            strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_CHK_ATTEND_12"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CM_SEQ");
            // The member key is written here through the int helper, while the sequence subquery
            // above reads the same row value through @KEY_CAH_CM_SEQ.
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_CM_SEQ"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_CM_NAME");
            strSqlCmdVal.Append(CommUtility.fDataDbStrToSqlValue(argRow["CAH_CM_NAME"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_COMMENT");
            strSqlCmdVal.Append(CommUtility.fDataDbStrToSqlValue(argRow["CAH_COMMENT"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_SORT_NO");
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_SORT_NO"], strSqlComma));

            // 등록일시
            if (!CommUtility.fDataDbNullToEmpty(argRow["CAH_REGISTER_DATETIME"]))
            {
                // Register time is optional: when fDataDbNullToEmpty reports the value as empty,
                // the column name and its value are skipped together, leaving the column out of
                // the INSERT entirely.
                strSqlCmdCol.Append(strSqlComma + "CAH_REGISTER_DATETIME");
                strSqlCmdVal.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CAH_REGISTER_DATETIME"], strSqlComma));
            }

            // 수정일시
            if (!CommUtility.fDataDbNullToEmpty(argRow["CAH_MODY_DATETIME"]))
            {
                // Same rule as register time: a missing modify time leaves the column out of the
                // INSERT.
                strSqlCmdCol.Append(strSqlComma + "CAH_MODY_DATETIME");
                strSqlCmdVal.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CAH_MODY_DATETIME"], strSqlComma));
            }

            // The register and modify author keys are always listed, whatever their value, unlike
            // the optional date-time and deleted columns.
            strSqlCmdCol.Append(strSqlComma + "CAH_REG_CM_SEQ");
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_REG_CM_SEQ"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_REG_ADMIN_SEQ");
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_REG_ADMIN_SEQ"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_MOD_CM_SEQ");
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_MOD_CM_SEQ"], strSqlComma));

            strSqlCmdCol.Append(strSqlComma + "CAH_MOD_ADMIN_SEQ");
            strSqlCmdVal.Append(CommUtility.fDataDbIntToSqlValue(argRow["CAH_MOD_ADMIN_SEQ"], strSqlComma));

            // 삭제여부
            if (!CommUtility.fDataDbNullToEmpty(argRow["CAH_DELETED"]))
            {
                // CAH_DELETED is optional like the date-times and, when present, uses the bool
                // helper.
                strSqlCmdCol.Append(strSqlComma + "CAH_DELETED");
                strSqlCmdVal.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CAH_DELETED"], strSqlComma));
            }
            #endregion

            #region ◈Connection 및 Command 생성
            // The connection is cast with as, so it must actually be an FbConnection; any other
            // type yields null and the next line throws.
            FbConnection sqlConn2 = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand sqlCommnd2 = sqlConn2.CreateCommand();
            sqlCommnd2.CommandType = CommandType.Text;
            // The final text places the column list and the value list in parentheses between the
            // INSERT, VALUES and RETURNING fragments.
            sqlCommnd2.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", strSqlCmd1, strSqlCmdCol.ToString(), strSqlCmd2, strSqlCmdVal.ToString(), strSqlCmd3);
            sqlCommnd2.Parameters.AddWithValue("@KEY_CAH_CM_SEQ", argRow["CAH_CM_SEQ"]);
            // Convert.ToString turns DBNull into an empty string, so this test matches the
            // null-or-empty test used when the year placeholder was written.
            if (!string.IsNullOrEmpty(Convert.ToString(argRow["CAH_ACCEPT_YEAR"])))
            {
                sqlCommnd2.Parameters.AddWithValue("@CAH_ACCEPT_YEAR", argRow["CAH_ACCEPT_YEAR"]);
            }
            #endregion

            #region ◈데이터 등록
            try
            {
                // The inner try holds every database step, so any failure, including the rethrow
                // from the rollback block, is wrapped again by the outer catch.
                try
                {
                    // Runs before the transaction is started, on the same connection the command
                    // was created from.
                    CommUtility.fClose_mSystem_DbConnect(sqlConn2, dbConDataHelper.databaseServerType); // mSystem 데이타베이스 연결 종료

                    // Trasaction 시작
                    FbTransaction fbTran = sqlConn2.BeginTransaction();
                    // The command is enlisted in the transaction before execution so the insert
                    // and its commit or rollback apply together.
                    sqlCommnd2.Transaction = fbTran;

                    try
                    {
                        // ExecuteScalar reads the first column of the RETURNING row, which is the
                        // CAH_LV_SEQ the subquery computed.
                        object objIDENTITY = sqlCommnd2.ExecuteScalar();

                        // A null result leaves iResult at -1, but the transaction is still
                        // committed.
                        if (objIDENTITY != null)
                        {
                            // ex> 데이터값이 없을경우(최초등록시) : 시작시퀀스값
                            iResult = (int)objIDENTITY;
                        }

                        // The commit happens only after the value has been read; an exception
                        // before it lands in the rollback below.
                        fbTran.Commit();
                    }
                    catch (Exception e)
                    {
                        // Rolls back and rethrows with the same message, keeping the first
                        // exception as the inner exception; the outer catch then prefixes it
                        // again.
                        fbTran.Rollback();
                        throw new Exception(e.Message, e);
                    }
                }
                catch (Exception e)
                {
                    // Every failure inside, whether from the connection, the transaction or the
                    // SQL, reaches the caller with this settings message in front, so the text
                    // alone does not tell which step failed.
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
                }
            }
            finally
            {
                #region◈객체 해제
                // The finally block runs on success and failure alike: it disposes the command
                // first, then closes the connection only if it is still open, and disposes it.
                if (sqlCommnd2 != null)
                {
                    sqlCommnd2.Dispose();
                    sqlCommnd2 = null;
                }

                if (sqlConn2 != null)
                {
                    if (sqlConn2.State != ConnectionState.Closed)
                    {
                        sqlConn2.Close();
                    }
                    sqlConn2.Dispose();
                    sqlConn2 = null;
                }
                #endregion
            }
            #endregion

            // Returns the new CAH_LV_SEQ, or -1 when the insert returned no value.
            return iResult;
        }

        /// <summary>
        /// 교회 출입 관련 데이타 수정
        /// - 교회 출입 관련 데이타 수정
        /// - 성공 :1 , 실패:-1
        /// </summary>
        protected internal int mChrist_Attend_Update(System.Data.DataRow argRow)
        {
            // Set to 1 only after a successful commit; failures throw rather than leave -1 behind.
            int iResult = -1;

            // 파라미터 유효성 체크
            if (argRow == null)
            {
                throw new Exception("수정 정보가 부족합니다.");
            }

            // 파라미터 유효성 체크
            if (
               (argRow["CAH_LV_SEQ"] == null) ||
               (argRow["CAH_LV_SEQ"] == System.DBNull.Value) ||
               string.IsNullOrWhiteSpace(argRow["CAH_LV_SEQ"].ToString()))
            {
                // Both keys are required because the WHERE clause matches on CAH_LV_SEQ and
                // CAH_CM_SEQ together, and only rows whose CAH_WORWHIP_TYPE is null.
                throw new Exception("수정 LV 정보가 부족합니다.");
            }

            // 파라미터 유효성 체크
            if (
               (argRow["CAH_CM_SEQ"] == null) ||
               (argRow["CAH_CM_SEQ"] == System.DBNull.Value) ||
               string.IsNullOrWhiteSpace(argRow["CAH_CM_SEQ"].ToString()))
            {
                throw new Exception("수정 SEQ 정보가 부족합니다.");
            }

            #region ◈쿼리문 작성
            // The statement is UPDATE ... SET assignments WHERE keys; the SET part and the WHERE
            // part are built in separate builders and joined when the command is created.
            string strSqlCmdUpToQuery = " UPDATE CHRIST_ATTEND_HISTORY SET ";
            StringBuilder strSqlCmdQuery = new StringBuilder();
            StringBuilder strSqlCmdWhere = new StringBuilder();
            // Blank for the first assignment, CAH_MODY_DATETIME, which is filled from DateTime.Now
            // as a quoted yyyy-MM-dd HH:mm:ss literal, so every update is stamped with the local
            // clock of the calling machine rather than any value in the row.
            string strSqlComma = " ";

            // ◈WHERE
            strSqlCmdWhere.Append(" WHERE (CAH_LV_SEQ = @KEY_CAH_LV_SEQ) AND (CAH_CM_SEQ = @KEY_CAH_CM_SEQ) AND (CAH_WORWHIP_TYPE IS NULL) ");

            // 수정날짜
            strSqlCmdQuery.Append(string.Format("{0} CAH_MODY_DATETIME = '{1}'", strSqlComma, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

            // 수정ID
            strSqlComma = " , ";
            // The modify admin key is always written as the constant 0, whatever the row holds in
            // CAH_MOD_ADMIN_SEQ.
            strSqlCmdQuery.Append(string.Format("{0} CAH_MOD_ADMIN_SEQ = 0", strSqlComma));

            // 입교년도(YYYY)
            if (
                (argRow["CAH_ACCEPT_YEAR"] == null) ||
                (argRow["CAH_ACCEPT_YEAR"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_ACCEPT_YEAR"].ToString())
               )
            {
                // The year uses the same choice between null literal and parameter as in the
                // insert, but here whitespace-only text also counts as empty.
                strSqlCmdQuery.Append(string.Format("{0} CAH_ACCEPT_YEAR = null ", strSqlComma));
            }
            else
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_ACCEPT_YEAR = @CAH_ACCEPT_YEAR ", strSqlComma));
            }

            //  입교일 : 등록, 등업 날짜(YYYYMMDD)
            if (
                (argRow["CAH_ACCEPT_DATE"] == null) ||
                (argRow["CAH_ACCEPT_DATE"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_ACCEPT_DATE"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_ACCEPT_DATE = null", strSqlComma));
            }
            else
            {
                // A non-empty CAH_ACCEPT_DATE must hold a DateTime: it is cast directly and
                // embedded as a quoted yyyy-MM-dd literal rather than a parameter, and any other
                // type throws InvalidCastException before the command is built.
                strSqlCmdQuery.Append(string.Format("{0} CAH_ACCEPT_DATE = '{1}'", strSqlComma, ((DateTime)argRow["CAH_ACCEPT_DATE"]).ToString("yyyy-MM-dd")));
            }

            // 신분1
            if (
                (argRow["CAH_CHK_ATTEND_1"] == null) ||
                (argRow["CAH_CHK_ATTEND_1"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_1"].ToString())
               )
            {
                // Each attendance flag has three outcomes: empty becomes null, true becomes 1 and
                // false becomes 0.
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_1 = null", strSqlComma));
            }
            else
            {
                // The unboxing cast requires the column to hold a bool; a value of another type,
                // such as an int, throws InvalidCastException.
                if ((bool)argRow["CAH_CHK_ATTEND_1"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_1 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_1 = 0", strSqlComma));
                }
            }

            // 신분2
            if (
                (argRow["CAH_CHK_ATTEND_2"] == null) ||
                (argRow["CAH_CHK_ATTEND_2"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_2"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_2 = null", strSqlComma));
            }
            else
            {
                // Flags 2 to 12 repeat the same null, 1 or 0 mapping as flag 1, each for its own
                // column.
                if ((bool)argRow["CAH_CHK_ATTEND_2"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_2 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_2 = 0", strSqlComma));
                }
            }

            // 신분3
            if (
                (argRow["CAH_CHK_ATTEND_3"] == null) ||
                (argRow["CAH_CHK_ATTEND_3"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_3"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_3 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_3"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_3 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_3 = 0", strSqlComma));
                }
            }

            // 신분4
            if (
                (argRow["CAH_CHK_ATTEND_4"] == null) ||
                (argRow["CAH_CHK_ATTEND_4"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_4"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_4 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_4"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_4 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_4 = 0", strSqlComma));
                }
            }

            // 신분5
            if (
                (argRow["CAH_CHK_ATTEND_5"] == null) ||
                (argRow["CAH_CHK_ATTEND_5"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_5"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_5 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_5"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_5 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_5 = 0", strSqlComma));
                }
            }

            // 신분6
            if (
                (argRow["CAH_CHK_ATTEND_6"] == null) ||
                (argRow["CAH_CHK_ATTEND_6"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_6"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_6 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_6"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_6 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_6 = 0", strSqlComma));
                }
            }

            // 신분7
            if (
                (argRow["CAH_CHK_ATTEND_7"] == null) ||
                (argRow["CAH_CHK_ATTEND_7"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_7"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_7 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_7"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_7 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_7 = 0", strSqlComma));
                }
            }

            // 신분8
            if (
                (argRow["CAH_CHK_ATTEND_8"] == null) ||
                (argRow["CAH_CHK_ATTEND_8"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_8"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_8 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_8"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_8 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_8 = 0", strSqlComma));
                }
            }

            // 신분9
            if (
                (argRow["CAH_CHK_ATTEND_9"] == null) ||
                (argRow["CAH_CHK_ATTEND_9"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_9"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_9 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_9"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_9 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_9 = 0", strSqlComma));
                }
            }

            // 신분10
            if (
                (argRow["CAH_CHK_ATTEND_10"] == null) ||
                (argRow["CAH_CHK_ATTEND_10"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_10"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_10 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_10"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_10 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_10 = 0", strSqlComma));
                }
            }

            // 신분11
            if (
                (argRow["CAH_CHK_ATTEND_11"] == null) ||
                (argRow["CAH_CHK_ATTEND_11"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_11"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_11 = null", strSqlComma));
            }
            else
            {
                if ((bool)argRow["CAH_CHK_ATTEND_11"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_11 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_11 = 0", strSqlComma));
                }
            }

            // 신분12
            if (
                (argRow["CAH_CHK_ATTEND_12"] == null) ||
                (argRow["CAH_CHK_ATTEND_12"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CHK_ATTEND_12"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_12 = null", strSqlComma));
            }
            else
            {
                // Flag 12 is the last attendance column; the member key, name, comment and sort
                // number that follow are written as parameters when non-empty.
                if ((bool)argRow["CAH_CHK_ATTEND_12"])
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_12 = 1", strSqlComma));
                }
                else
                {
                    strSqlCmdQuery.Append(string.Format("{0} CAH_CHK_ATTEND_12 = 0", strSqlComma));
                }
            }

            // 성도 SEQ
            if (
                (argRow["CAH_CM_SEQ"] == null) ||
                (argRow["CAH_CM_SEQ"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CM_SEQ"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CM_SEQ = null ", strSqlComma));
            }
            else
            {
                // The member key is reassigned from @CAH_CM_SEQ, a parameter separate from
                // @KEY_CAH_CM_SEQ in the WHERE clause, though both are bound from the same row
                // column.
                strSqlCmdQuery.Append(string.Format("{0} CAH_CM_SEQ = @CAH_CM_SEQ ", strSqlComma));
            }

            // 성도 이름
            if (
                (argRow["CAH_CM_NAME"] == null) ||
                (argRow["CAH_CM_NAME"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_CM_NAME"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_CM_NAME = null ", strSqlComma));
            }
            else
            {
                // Name and comment become parameters rather than quoted literals; both are later
                // bound as strings through ToString.
                strSqlCmdQuery.Append(string.Format("{0} CAH_CM_NAME = @CAH_CM_NAME", strSqlComma));
            }

            // 로컬워십_비고
            if (
                (argRow["CAH_COMMENT"] == null) ||
                (argRow["CAH_COMMENT"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_COMMENT"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_COMMENT = null ", strSqlComma));
            }
            else
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_COMMENT = @CAH_COMMENT", strSqlComma));
            }

            // 정렬순번(0 ~ 999)
            if (
                (argRow["CAH_SORT_NO"] == null) ||
                (argRow["CAH_SORT_NO"] == System.DBNull.Value) ||
                string.IsNullOrWhiteSpace(argRow["CAH_SORT_NO"].ToString())
               )
            {
                strSqlCmdQuery.Append(string.Format("{0} CAH_SORT_NO = null ", strSqlComma));
            }
            else
            {
                // The sort number goes through @CAH_SORT_NO and is bound as the raw row value, not
                // converted to text.
                strSqlCmdQuery.Append(string.Format("{0} CAH_SORT_NO = @CAH_SORT_NO ", strSqlComma));
            }

            #endregion

            #region ◈Connection 및 Command 생성
            // Uses the same connection source and as-cast as the insert, so the same FbConnection
            // requirement applies.
            FbConnection fbConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fbComm = fbConn.CreateCommand();
            fbComm.CommandType = CommandType.Text;
            // Joins the SET assignments and the WHERE clause after the UPDATE prefix.
            fbComm.CommandText = string.Format("{0} {1} {2} ", strSqlCmdUpToQuery, strSqlCmdQuery.ToString(), strSqlCmdWhere.ToString());
            // Both key parameters are always bound because the WHERE clause always uses them.
            fbComm.Parameters.AddWithValue("@KEY_CAH_LV_SEQ", argRow["CAH_LV_SEQ"]);
            fbComm.Parameters.AddWithValue("@KEY_CAH_CM_SEQ", argRow["CAH_CM_SEQ"]);
            // Each optional parameter below is added under the same whitespace test that chose its
            // placeholder, so the SQL text and the parameter collection stay in step;
            // Convert.ToString maps DBNull to an empty string for these tests.
            if (!string.IsNullOrWhiteSpace(Convert.ToString(argRow["CAH_ACCEPT_YEAR"])))
            {
                fbComm.Parameters.AddWithValue("@CAH_ACCEPT_YEAR", argRow["CAH_ACCEPT_YEAR"]);
            }
            if (!string.IsNullOrWhiteSpace(Convert.ToString(argRow["CAH_CM_SEQ"])))
            {
                fbComm.Parameters.AddWithValue("@CAH_CM_SEQ", argRow["CAH_CM_SEQ"]);
            }
            if (!string.IsNullOrWhiteSpace(Convert.ToString(argRow["CAH_SORT_NO"])))
            {
                fbComm.Parameters.AddWithValue("@CAH_SORT_NO", argRow["CAH_SORT_NO"]);
            }
            if (!string.IsNullOrWhiteSpace(Convert.ToString(argRow["CAH_CM_NAME"])))
            {
                // ToString makes the parameter a string regardless of the column's type in the
                // DataRow.
                fbComm.Parameters.AddWithValue("@CAH_CM_NAME", argRow["CAH_CM_NAME"].ToString());
            }
            if (!string.IsNullOrWhiteSpace(Convert.ToString(argRow["CAH_COMMENT"])))
            {
                fbComm.Parameters.AddWithValue("@CAH_COMMENT", argRow["CAH_COMMENT"].ToString());
            }
            #endregion

            #region ◈데이터 수정
            try
            {
                try
                {
                    // Same call and order as in the insert: it runs before the transaction is
                    // started on this connection.
                    CommUtility.fClose_mSystem_DbConnect(fbConn, dbConDataHelper.databaseServerType); // mSystem 데이타베이스 연결 종료

                    // Trasaction 시작
                    FbTransaction fbTran = fbConn.BeginTransaction();
                    fbComm.Transaction = fbTran;

                    try
                    {
                        // The affected row count is ignored, so an update that matches no row, for
                        // example because CAH_WORWHIP_TYPE is not null, still commits and returns
                        // 1.
                        fbComm.ExecuteNonQuery();
                        fbTran.Commit();

                        iResult = 1;
                    }
                    catch (Exception e)
                    {
                        // Unlike the insert, this path disposes the command, closes and disposes
                        // the connection itself, and sets both to null, so the finally block finds
                        // nothing left to release.
                        fbTran.Rollback();
                        fbComm.Dispose();
                        fbComm = null;

                        fbConn.Close();
                        fbConn.Dispose();
                        fbConn = null;

                        throw new Exception(e.Message, e);
                    }
                }
                catch (Exception e)
                {
                    // Wraps every failure with the settings message, as the insert does, so the
                    // original error sits two levels down in InnerException.
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
                }
            }
            finally
            {
                #region◈객체 해제
                if (fbComm != null)
                {
                    fbComm.Dispose();
                    fbComm = null;
                }

                if (fbConn != null)
                {
                    if (fbConn.State != ConnectionState.Closed)
                    {
                        fbConn.Close();
                    }
                    fbConn.Dispose();
                    fbConn = null;
                }
                #endregion
            }
            #endregion

            // Returns 1 after a committed update, including one that changed no rows.
            return iResult;
        }

        /// <summary>
        /// Local worship 정보 조회(SEQ - 패리미터 한개 입력)
        /// - Table : LOCALWORSHIP_ATTENDANCE_STATUS | WORSHIP_PARTICIPATION , CHULCHECK
        /// - 데이타셋의 해당 연도 리스트 반환
        /// </summary>
        protected internal int mLocalWorShip_Select(System.Data.DataSet argFillDataSet, System.Collections.ArrayList argArListCmSEQ)
        {
            // The initial -1 is overwritten at once by the result of the longer overload.
            int iResult = -1;
            // Passes only the member key list: argIsDeleted is fixed to false and every other
            // filter is null, so the ten-parameter overload receives the list in its
            // argArListCmSEQ position.
            iResult = mLocalWorShip_Select(argFillDataSet,
                                           false,
                                           null,
                                           null,
                                           null,
                                           null,
                                           null,
                                           argArListCmSEQ,
                                           null,
                                           null);

            // Returns the forwarded result unchanged.
            return iResult;
        }

        /// <summary>
        /// Local worship 정보 조회(SEQ, 조회에릭스 - 패리미터 2개 입력)
        /// - Table : LOCALWORSHIP_ATTENDANCE_STATUS | WORSHIP_PARTICIPATION , CHULCHECK
        /// - 데이타셋의 해당 연도 리스트 반환
        /// </summary>
        protected internal int mLocalWorShip_Select(System.Data.DataSet argFillDataSet, System.Collections.ArrayList argArListCmSEQ, System.Collections.ArrayList argArListYear)
        {
            int iResult = -1;
            // Forwards to the eleven-parameter overload with the member list in the same position
            // and the year list as the final argument; the deleted flag is again fixed to false.
            iResult = mLocalWorShip_Select(argFillDataSet,
                                           false,
                                           null,
                                           null,
                                           null,
                                           null,
                                           null,
                                           argArListCmSEQ,
                                           null,
                                           null,
                                           argArListYear);

            // Returns the forwarded result unchanged.
            return iResult;
        }

        /// <summary>
        /// Local worship 정보 조회
        /// - Table : LOCALWORSHIP_ATTENDANCE_STATUS | WORSHIP_PARTICIPATION , CHULCHECK
        /// - 데이타셋의 해당 연도 리스트 반환
        /// </summary>
        protected internal int mLocalWorShip_Select(System.Data.DataSet argFillDataSet, bool? argIsDeleted, System.Data.DataRow argRow, int? argFwSeq, string argStartYear, string argEndYear, System.Collections.ArrayList argArListCmName, System.Collections.ArrayList argArListCmSEQ, System.Collections.ArrayList argArListStatus, System.Collections.ArrayList argArListStatusTxt)
        {
            int iResult = -1;
            // Adds null as the eleventh argument, so every call through here, including the
            // single-list overload above, reaches the eleven-parameter overload with a null year
            // list.
            iResult = mLocalWorShip_Select(argFillDataSet, argIsDeleted, argRow, argFwSeq, argStartYear, argEndYear, argArListCmName, argArListCmSEQ, argArListStatus, argArListStatusTxt, null);

            return iResult;
        }

    }
}
