/*
 * Reads, adds, edits, reorders and removes rows of the CHRIST_CODE table in a Firebird database,
 * as one part of the partial DbCmdHelper class. Each method first builds its SQL text, then takes
 * a connection from dbConDataHelper, passes it to CommUtility.fClose_mSystem_DbConnect, and runs
 * its statements inside one FbTransaction that it commits or rolls back. Errors pass through two
 * catches: the inner one rolls back and rethrows, and the outer one wraps the error with a
 * prefixed message. Select appends rows to a DataTable the caller supplies, while Update and
 * SortUpdate also write the committed values back into the caller's DataRow objects. The shorter
 * Update overloads forward to the fourteen-argument one, filling the arguments they lack with
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;

using System.Data;

using FirebirdSql.Data.FirebirdClient;
using System.Data.Common;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Appends to argDt every row whose CD_DELETED is 1 when argDeleted is true, or 0 when it
        /// is false; when argUsed is true, it also requires CD_USED = 1. argDt must already have a
        /// column for each of the fifteen selected fields, because each value is copied by name.
        /// Existing rows are not cleared, so calling twice doubles the contents. Returns true
        /// whenever no exception escapes.
        /// </summary>
        protected bool mChristCode_Select(DataTable argDt, bool argDeleted, bool argUsed)
        {
            StringBuilder sb = new StringBuilder();
            // This column list and the fifteen copy lines in the read loop must stay in step. A
            // new column needs an entry here, a matching column in the caller's DataTable, and a
            // copy line below.
            sb.Append(" SELECT CD_SEQ, " 
                            + " CD_CODE, CD_CDD_FK, CD_TEXT, CD_VALUE, CD_SORT_NO, CD_USED, "
                            + " CD_DELETED, CD_REG_TIMESTAMP, CD_MODY_TIMESTAMP, " //코드운영설정 개발로 추가
                            + " CD_PARENT_CD_SEQ, CD_TREE_DEPTH, CD_USING_YEAR , CD_CAN_DELETE, CD_CAN_MODY "
                            + " FROM CHRIST_CODE " );

            // One of the two WHERE clauses is always added, so the optional CD_USED filter can
            // simply be appended with AND.
            if (argDeleted)
            {
                sb.Append(" WHERE (CD_DELETED = 1) ");
            }
            else
            {
                sb.Append(" WHERE (CD_DELETED = 0) ");
            }
            //20220125 check사용안하면 가져오지 않도록 수정
            if(argUsed)
                sb.Append(" AND (CD_USED = 1) ");

            // CD_SEQ is the first sort key, so rows come back in CD_SEQ order, and the later keys
            // only order rows that share the same CD_SEQ.
            sb.Append(" ORDER BY CD_SEQ ASC, CD_CDD_FK ASC, CD_SORT_NO ASC, CD_TEXT ");


            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd_S = dbCon.CreateCommand();
            cmd_S.CommandType = CommandType.Text;
            cmd_S.CommandText = sb.ToString();

            try
            {
                // This runs on the fresh connection before a transaction is started on it. The
                // same call comes first in every method of this class.
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTran = dbCon.BeginTransaction();
                cmd_S.Transaction = sqlTran;

                try
                {
                    // The reader runs inside the transaction. Each row becomes a new DataRow built
                    // from argDt's schema.
                    FbDataReader dr = cmd_S.ExecuteReader(CommandBehavior.Default);

                    while (dr.Read())
                    {
                        // If argDt lacks any of these column names, the DataRow indexer throws.
                        // The outer catch then reports it under the database-settings message.
                        System.Data.DataRow dataRow = argDt.NewRow();
                        dataRow["CD_SEQ"] = dr["CD_SEQ"];
                        dataRow["CD_CODE"] = dr["CD_CODE"];
                        dataRow["CD_CDD_FK"] = dr["CD_CDD_FK"];
                        dataRow["CD_TEXT"] = dr["CD_TEXT"];
                        dataRow["CD_VALUE"] = dr["CD_VALUE"];
                        dataRow["CD_SORT_NO"] = dr["CD_SORT_NO"];
                        dataRow["CD_USED"] = dr["CD_USED"];
                        dataRow["CD_DELETED"] = dr["CD_DELETED"];
                        dataRow["CD_REG_TIMESTAMP"] = dr["CD_REG_TIMESTAMP"];
                        dataRow["CD_MODY_TIMESTAMP"] = dr["CD_MODY_TIMESTAMP"];
                        dataRow["CD_PARENT_CD_SEQ"] = dr["CD_PARENT_CD_SEQ"];
                        dataRow["CD_TREE_DEPTH"] = dr["CD_TREE_DEPTH"];
                        dataRow["CD_USING_YEAR"] = dr["CD_USING_YEAR"];
                        dataRow["CD_CAN_DELETE"] = dr["CD_CAN_DELETE"];
                        dataRow["CD_CAN_MODY"] = dr["CD_CAN_MODY"];
                        argDt.Rows.Add(dataRow);
                    }
                    // The read-only transaction is committed once every row has been copied. The
                    // reader is closed afterwards.
                    sqlTran.Commit();

                    if (dr.IsClosed == false)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }

                }
                catch(Exception ex)
                {
                    // Rolls back and rethrows with the same message. The outer catch below then
                    // adds its own prefix, so callers see both texts.
                    sqlTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Any failure from this point, including an error raised while filling argDt,
                // comes out with this prefix and the original exception as its inner exception.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure alike. The command is disposed, and the
                // connection is closed if it is still open, then disposed.
                if (cmd_S != null)
                {
                    cmd_S.Dispose();
                    cmd_S = null;
                }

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

            return true;
        }



        /// <summary>
        /// Builds one INSERT ... RETURNING CD_SEQ statement column by column. A column that has a
        /// value in addRow gets a parameter; an empty column gets a literal default. Returns the
        /// new CD_SEQ, or -1 if the statement yields nothing. A null addRow, or an empty CD_CDD_FK,
        /// throws before any connection is opened.
        /// </summary>
        protected internal int mChristCode_Insert(DataRow addRow, string argGroupCode)
        {
            if (addRow == null) 
                throw new Exception("입력할 행이 없습니다.");

            // A null group code is turned into an empty string so that the Trim call in the
            // generated-code branch cannot fail.
            if (string.IsNullOrEmpty(argGroupCode))
                argGroupCode = "";

            int iRtn = -1;

            string sqlInsert = " insert into CHRIST_CODE ";
            string sqlValue = " values ";
            string sqlRet = " returning CD_SEQ ";

            string sqlDelimiter = " ";
            StringBuilder sbSqlFields = new StringBuilder();
            StringBuilder sbSqlValues = new StringBuilder();
            List<FbParameter> sqlParams = new List<FbParameter>();

                // CD_SEQ draws the next sequence value. Below, GEN_ID(seq_christ_code,0) reads the
                // sequence's current value without advancing it. The generated CD_CODE and the
                // CD_Dn column for the row's own depth use that read, so they rely on this NEXT
                // VALUE being evaluated first.
                sbSqlFields.Append(" CD_SEQ");
                sbSqlValues.Append(" NEXT VALUE FOR seq_christ_code");

            // The first column was written with no leading comma. From here on, every field and
            // every value begins with ", ", so the two lists stay comma-separated.
            sqlDelimiter = ", ";

            sbSqlFields.Append(sqlDelimiter + "CD_CODE");
            // An empty code is generated in SQL as the trimmed group code followed by the current
            // sequence value. For example, group code "AB" with the sequence at 57 gives CD_CODE
            // 'AB57', cast to VARCHAR(60).
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_CODE"]))
            {
                sbSqlValues.Append(string.Format("{0}CAST(CAST(@CD_CODE_PREFIX AS VARCHAR(60)) || GEN_ID(seq_christ_code,0) AS VARCHAR(60))", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_CODE_PREFIX", argGroupCode.Trim()));
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_CODE", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_CODE", addRow["CD_CODE"].ToString().Trim()));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_CDD_FK");
            // A parent FK is required. Throwing here stops the insert before a connection is
            // taken, so nothing is written.
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_CDD_FK"]))
            {
                throw new Exception("부모 FK가 없습니다.");
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_CDD_FK", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_CDD_FK", addRow["CD_CDD_FK"]));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_TEXT");
            // Empty text and value columns are stored as the empty string literal, not as null,
            // and no parameter is added for them.
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_TEXT"]))
            {
                sbSqlValues.Append(string.Format("{0}''", sqlDelimiter)); 
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_TEXT", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_TEXT", addRow["CD_TEXT"].ToString().Trim()));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_VALUE");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_VALUE"]))
            {
                sbSqlValues.Append(string.Format("{0}''", sqlDelimiter));
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_VALUE", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_VALUE", addRow["CD_VALUE"].ToString().Trim()));
            }



            // Default literals for empty inputs: sort number 1, used 1, deleted 0.
            sbSqlFields.Append(sqlDelimiter + "CD_SORT_NO");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_SORT_NO"]))
            {
                sbSqlValues.Append(string.Format("{0}1", sqlDelimiter)); 
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_SORT_NO", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_SORT_NO", addRow["CD_SORT_NO"]));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_USED");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_USED"]))
            {
                sbSqlValues.Append(string.Format("{0}1", sqlDelimiter)); 
            }
            else
            {
                // When CD_USED is not empty, it must hold a bool, or the cast throws. That
                // exception comes before the try block, so it is not wrapped. The text that
                // fConvertStrBoolToQuery returns is written straight into the SQL.
                sbSqlValues.Append(string.Format("{0}{1}", sqlDelimiter, CommUtility.fConvertStrBoolToQuery((bool)addRow["CD_USED"])));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_DELETED");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_DELETED"]))
            {
                sbSqlValues.Append(string.Format("{0}0", sqlDelimiter)); 
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}{1}", sqlDelimiter, CommUtility.fConvertStrBoolToQuery((bool)addRow["CD_DELETED"])));
            }

            // An empty parent sequence or tree depth is stored as SQL null.
            sbSqlFields.Append(sqlDelimiter + "CD_PARENT_CD_SEQ");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_PARENT_CD_SEQ"]))
            {
                sbSqlValues.Append(string.Format("{0}null", sqlDelimiter)); 
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_PARENT_CD_SEQ", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_PARENT_CD_SEQ", addRow["CD_PARENT_CD_SEQ"]));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_TREE_DEPTH");
            if (CommUtility.fDataDbNullToEmpty(addRow["CD_TREE_DEPTH"]))
            {
                sbSqlValues.Append(string.Format("{0}null", sqlDelimiter)); 
            }
            else
            {
                sbSqlValues.Append(string.Format("{0}@CD_TREE_DEPTH", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_TREE_DEPTH", addRow["CD_TREE_DEPTH"]));
            }
            
            #region 2022 코드에 추가됨
            // The depth picks which of CD_D1, CD_D2 and CD_D3 receives this row's own sequence
            // value. A null or DBNull depth leaves CodeDeph at 1. Text that does not parse makes
            // TryParse set it to 0, so none of the three is self-filled. For example, depth 2
            // gives CD_D2 = the new CD_SEQ, while CD_D3 and CD_D1 come from addRow or are null.
            int CodeDeph = 1;
            if (addRow["CD_TREE_DEPTH"] != null && addRow["CD_TREE_DEPTH"] != DBNull.Value)
            { int.TryParse(addRow["CD_TREE_DEPTH"].ToString(), out CodeDeph); }


            // The else-if branches read addRow["CD_D3"], ["CD_D2"] and ["CD_D1"]. So those columns
            // must exist in addRow's table for every depth except the one being self-filled.
            sbSqlFields.Append(sqlDelimiter + "CD_D3");
            if (CodeDeph == 3 )
            {
                sbSqlValues.Append(string.Format("{0}GEN_ID(seq_christ_code,0)", sqlDelimiter));
            }
            else if(CommUtility.fDataDbNullToEmpty(addRow["CD_D3"]))
            {
                sbSqlValues.Append(string.Format("{0}null", sqlDelimiter));
            }
            else
            {
                sbSqlValues.Append(string.Format("{0} @CD_D3 ", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_D3", addRow["CD_D3"]));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_D2");
            if (CodeDeph == 2)
            {
                sbSqlValues.Append(string.Format("{0}GEN_ID(seq_christ_code,0)", sqlDelimiter));
            }
            else if (CommUtility.fDataDbNullToEmpty(addRow["CD_D2"]))
            {
                sbSqlValues.Append(string.Format("{0}null", sqlDelimiter));
            }
            else
            {
                sbSqlValues.Append(string.Format("{0} @CD_D2 ", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_D2", addRow["CD_D2"]));
            }

            sbSqlFields.Append(sqlDelimiter + "CD_D1");
            if (CodeDeph == 1)
            {
                sbSqlValues.Append(string.Format("{0}GEN_ID(seq_christ_code,0)", sqlDelimiter));
            }
            else if (CommUtility.fDataDbNullToEmpty(addRow["CD_D1"]))
            {
                sbSqlValues.Append(string.Format("{0}null", sqlDelimiter));
            }
            else
            {
                sbSqlValues.Append(string.Format("{0} @CD_D1 ", sqlDelimiter));
                sqlParams.Add(new FbParameter("@CD_D1", addRow["CD_D1"]));
            }
            #endregion


            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = dbCon.CreateCommand();

            cmd.CommandType = System.Data.CommandType.Text;
            // The field list and the value list were built in lockstep, one value per field, so
            // position n in each refers to the same column. The result reads " insert into
            // CHRIST_CODE ( CD_SEQ, CD_CODE, ...) values ( NEXT VALUE FOR seq_christ_code, ...)
            // returning CD_SEQ".
            cmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", sqlInsert, sbSqlFields.ToString(), sqlValue, sbSqlValues.ToString(), sqlRet);
            foreach (FbParameter sqlParam in sqlParams)
            {
                cmd.Parameters.Add(sqlParam);
            }

            try
            {

                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction sqlTran = dbCon.BeginTransaction();
                cmd.Transaction = sqlTran;

                try
                {
                    // ExecuteScalar yields the RETURNING value. The unboxing cast needs CD_SEQ to
                    // come back as a 32-bit int. A null result leaves iRtn at -1, but the insert
                    // is still committed.
                    object iRet = cmd.ExecuteScalar();
                    if (iRet != null)
                    {
                        iRtn = (int)iRet;
                    }

                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Wraps both database errors and the rethrown inner error under the
                // database-settings message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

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

            return iRtn;
        }

        /// <summary>
        /// Convenience overload. It passes null for the six trailing arguments, so only the code,
        /// FK, text, value, sort and used fields can change.
        /// </summary>
        protected internal int mChristCode_Update(DataRow argDt, Int32 argCodeSEQ
                                                                , string argCode, Int32? arg_FK
                                                                , string argText, string argValue
                                                                , Int32? argSort, bool? argUsed)
        {

            return mChristCode_Update(argDt, argCodeSEQ
                                                                , argCode, arg_FK
                                                                , argText, argValue
                                                                , argSort, argUsed, null, null, null,null, null, null);
        }

        /// <summary>
        /// Forwards to the full overload, with null for the two permission flags so that
        /// CD_CAN_DELETE and CD_CAN_MODY are left as they are.
        /// </summary>
        protected internal int mChristCode_Update(DataRow argDt, Int32 argCodeSEQ
                                                                , string argCode, Int32? arg_FK
                                                                , string argText, string argValue
                                                                , Int32? argSort, bool? argUsed, ImportType? argAccountType, string argTextOld, string argDept1, string argDept2)
        {

            return mChristCode_Update(argDt, argCodeSEQ
                                                                , argCode, arg_FK
                                                                , argText, argValue
                                                                , argSort, argUsed, argAccountType, argTextOld, argDept1, argDept2,null, null);
        }
        /// <summary>
        /// Writes to the database only the columns whose argument carries a value, and writes the
        /// same values into argDt inside an edit. CD_MODY_TIMESTAMP is always set, so the SET
        /// clause is never empty. The row is matched by CD_SEQ. If no row matches, the call throws
        /// and the in-memory edit is undone.
        /// </summary>
        protected internal int mChristCode_Update(DataRow argDt, Int32 argCodeSEQ
                                                                , string argCode, Int32? arg_FK
                                                                , string argText, string argValue
                                                                , Int32? argSort, bool? argUsed, ImportType? argAccountType, string argTextOld, string argDept1, string argDept2, bool? argIsCan_Delete, bool? argIsCan_Mody)
        {
            // A null argDt throws here, before any SQL is built.
            if(argDt == null || string.IsNullOrEmpty(argCodeSEQ.ToString()))
            {
                throw new Exception("수정데이터가 잘못되었습니다.");
            }
            // Opens an edit on the caller's row. The writes below are then either kept by
            // AcceptChanges after the commit, or undone by CancelEdit if any database step fails.
            argDt.BeginEdit();


            string sqlUpdate = " update CHRIST_CODE set  ";

            StringBuilder sbSqlQuery = new StringBuilder();
            StringBuilder sbSqlQuery_Where = new StringBuilder();
            string sqlDelimiter = " ";

            // The key is formatted straight into the WHERE clause as an integer.
            sbSqlQuery_Where.Append(string.Format(" where (CD_SEQ = {0}) ", argCodeSEQ.ToString()));

            // Null or whitespace-only strings mean "leave unchanged". Kept strings are trimmed,
            // and each single quote is doubled for the quoted literal, so O'Neil becomes
            // 'O''Neil'. The row receives that same quote-doubled text.
            if (string.IsNullOrWhiteSpace(argCode) == false)
            {
                argCode = argCode.Trim().Replace("'", "''");
                sbSqlQuery.Append(string.Format("{0}CD_CODE = '{1}'", sqlDelimiter, argCode));
                // The first clause is written with a leading space, and every later one with ", ".
                // Each branch switches the delimiter after it writes, whichever field comes first.
                sqlDelimiter = ", ";

                argDt["CD_CODE"] = argCode;
            }

            // A null FK skips the column, so an existing FK can't be cleared to null through this
            // method.
            if (arg_FK != null && arg_FK.HasValue)
            {
                sbSqlQuery.Append(string.Format("{0}CD_CDD_FK = {1}", sqlDelimiter, arg_FK.ToString()));
                sqlDelimiter = ", ";

                argDt["CD_CDD_FK"] = arg_FK;
            }

            if (string.IsNullOrWhiteSpace(argText) == false)
            {
                string oldText = argDt["CD_TEXT"].ToString();

                argText = argText.Trim().Replace("'", "''");

                sbSqlQuery.Append(string.Format("{0}CD_TEXT = '{1}'", sqlDelimiter, argText));
                sqlDelimiter = ", ";

                argDt["CD_TEXT"] = argText;
            }

            if (string.IsNullOrWhiteSpace(argValue) == false)
            {
                argValue = argValue.Trim().Replace("'", "''");

                sbSqlQuery.Append(string.Format("{0}CD_VALUE = '{1}'", sqlDelimiter, argValue));
                sqlDelimiter = ", ";

                argDt["CD_VALUE"] = argValue;
            }

            if (argSort != null && argSort.HasValue)
            {
                sbSqlQuery.Append(string.Format("{0}CD_SORT_NO = {1}", sqlDelimiter, argSort.ToString()));
                sqlDelimiter = ", ";

                argDt["CD_SORT_NO"] = argSort;
            }

            if (argUsed != null && argUsed.HasValue)
            {
                // The SQL literal comes from fConvertStrBoolToQuery, while the DataRow stores the
                // bool itself.
                sbSqlQuery.Append(string.Format("{0}CD_USED = {1}", sqlDelimiter, CommUtility.fConvertStrBoolToQuery(argUsed)));
                sqlDelimiter = ", ";

                argDt["CD_USED"] = argUsed;
            }

            // The permission flags are written as the literals 1 and 0, and the row gets true or
            // false to match.
            if (argIsCan_Delete != null && argIsCan_Delete.HasValue)
            {
                if (argIsCan_Delete.Value == true)
                {
                    sbSqlQuery.Append(string.Format("{0}CD_CAN_DELETE = 1", sqlDelimiter));
                    argDt["CD_CAN_DELETE"] = true;
                }
                else
                {
                    sbSqlQuery.Append(string.Format("{0}CD_CAN_DELETE = 0", sqlDelimiter));
                    argDt["CD_CAN_DELETE"] = false;
                }
                sqlDelimiter = ", ";
            }
            if (argIsCan_Mody != null && argIsCan_Mody.HasValue)
            {
                if (argIsCan_Mody.Value == true)
                {
                    sbSqlQuery.Append(string.Format("{0}CD_CAN_MODY = 1", sqlDelimiter));
                    argDt["CD_CAN_MODY"] = true;
                }
                else
                {
                    sbSqlQuery.Append(string.Format("{0}CD_CAN_MODY = 0", sqlDelimiter));
                    argDt["CD_CAN_MODY"] = false;
                }
                sqlDelimiter = ", ";

            }
            // The local time is taken once and used for both the row and the SQL, formatted to
            // whole seconds. When every optional argument is null, the clause becomes "
            // CD_MODY_TIMESTAMP = '...'" with its leading space, and only the timestamp changes.
            DateTime modyDate = DateTime.Now;
            argDt["CD_MODY_TIMESTAMP"] = modyDate;
            sbSqlQuery.Append(string.Format("{0}CD_MODY_TIMESTAMP = '{1}'", sqlDelimiter, modyDate.ToString("yyyy-MM-dd HH:mm:ss")));

            int iUp = -1;

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = dbCon.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;

            cmd.CommandText = string.Format("{0} {1} {2} ", sqlUpdate, sbSqlQuery.ToString(), sbSqlQuery_Where.ToString());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction sqlTran = dbCon.BeginTransaction();

                cmd.Transaction = sqlTran;


                try
                {
                    // A zero row count means no row with that CD_SEQ exists. Throwing here rolls
                    // back the transaction and cancels the row edit in the catch below.
                    iUp = cmd.ExecuteNonQuery();
                    if (iUp == 0)
                        throw new Exception("수정되지 않았습니다.\n 잠시후에 다시 시도하여 주세요");

                    sqlTran.Commit();

                    // AcceptChanges runs only after the commit, so the row is marked unchanged
                    // only once the database holds the same values.
                    argDt.AcceptChanges();
                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    // CancelEdit restores the values argDt had when BeginEdit ran, which keeps the
                    // caller's row in step with the rolled-back database.
                    argDt.CancelEdit();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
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

            return iUp;
        }

        /// <summary>
        /// Sets CD_VALUE to the empty string on every row whose CD_CDD_FK is 18, 20 or 28, in one
        /// transaction. If no row matches, it throws and rolls back. Otherwise it returns the
        /// number of rows changed.
        /// </summary>
        protected internal int mChristCode_BulkAllUsedUpdate()
        {

            string sqlUpdate = " update CHRIST_CODE set  ";

            StringBuilder sbSqlQuery = new StringBuilder();
            StringBuilder sbSqlQuery_Where = new StringBuilder();
            string sqlDelimiter = " ";

            sbSqlQuery_Where.Append(string.Format(" where CD_CDD_FK = 18 OR CD_CDD_FK = 20 OR CD_CDD_FK = 28 "));

            sbSqlQuery.Append(string.Format("{0}CD_VALUE = ''", sqlDelimiter));
            sqlDelimiter = ", ";

            int iRet = -1;

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = dbCon.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;

            // Neither clause takes input from outside, so the statement text is the same on every
            // call.
            cmd.CommandText = string.Format("{0} {1} {2} ", sqlUpdate, sbSqlQuery.ToString(), sbSqlQuery_Where.ToString());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction sqlTran = dbCon.BeginTransaction();

                cmd.Transaction = sqlTran;

                try
                {
                    iRet = cmd.ExecuteNonQuery();
                    // Zero affected rows is treated as a failure, the same as in the single-row
                    // update.
                    if (iRet == 0)
                        throw new Exception("수정되지 않았습니다.\n 잠시후에 다시 시도하여 주세요");

                    sqlTran.Commit();


                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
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

            return iRet;
        }


        /// <summary>
        /// Swaps the CD_SORT_NO values of two rows, stamping both with the same modify time. For
        /// example, up row 3 and down row 4 become 4 and 3. Both updates share one transaction, so
        /// either both happen or neither does. The caller's rows change only after the commit.
        /// Returns the row count of the second update.
        /// </summary>
        protected internal int mChristCode_SortUpdate(DataRow argDtUp, DataRow argDtDown)
        {
            if(argDtUp == null || argDtDown == null)
            {
                throw new Exception("순서를 변경할수 없습니다.");
            }

            int iRtn = 0;
            // Both sort numbers must be boxed Int32 values. A DBNull or another type throws here,
            // before any connection is taken.
            int iUpSortNo = (int)argDtUp["CD_SORT_NO"];
            int iDownSortNo = (int)argDtDown["CD_SORT_NO"];



            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmdUp = dbCon.CreateCommand();
            cmdUp.CommandType = System.Data.CommandType.Text;
            FbCommand cmdDw = dbCon.CreateCommand();
            cmdDw.CommandType = System.Data.CommandType.Text;


            // Formatted once, so both rows get an identical CD_MODY_TIMESTAMP.
            string modyDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


            // Each command gets the other row's sort number as a literal and its own CD_SEQ as a
            // parameter.
            cmdUp.CommandText = string.Format(" update CHRIST_CODE set CD_SORT_NO = {0}, CD_MODY_TIMESTAMP = '{1}' where (CD_SEQ = @CD_SEQ) ",iDownSortNo.ToString(), modyDate);
            cmdUp.Parameters.Add(new FbParameter("@CD_SEQ", argDtUp["CD_SEQ"]));
            cmdDw.CommandText = string.Format(" update CHRIST_CODE set CD_SORT_NO = {0}, CD_MODY_TIMESTAMP = '{1}' where (CD_SEQ = @CD_SEQ) ", iUpSortNo.ToString(), modyDate);
            cmdDw.Parameters.Add(new FbParameter("@CD_SEQ", argDtDown["CD_SEQ"]));

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTran = dbCon.BeginTransaction();
                cmdUp.Transaction = sqlTran;
                cmdDw.Transaction = sqlTran;

                try
                {

                    // If either update touches no row, it throws, which rolls back the one that
                    // may already have run.
                    iRtn = cmdUp.ExecuteNonQuery();
                    if(iRtn == 0)
                    {
                        throw new Exception("Update1에 실패하였습니다.");
                    }

                    iRtn = cmdDw.ExecuteNonQuery();
                    if (iRtn == 0)
                    {
                        throw new Exception("Update2에 실패하였습니다.");
                    }


                    sqlTran.Commit();

                    // The in-memory swap mirrors the committed database values. It is skipped if
                    // anything above throws.
                    argDtUp["CD_SORT_NO"] = iDownSortNo;
                    argDtDown["CD_SORT_NO"] = iUpSortNo;

                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, failures here are reported with the reorder-failed
                // message.
                throw new Exception("순서변경에 실패하였습니다. 다시 시도하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // Both commands and the connection are released without null checks, because all
                // three were created before the try block.
                cmdUp.Dispose();
                cmdUp = null;
                cmdDw.Dispose();
                cmdDw = null;

                dbCon.Close();
                dbCon.Dispose();
                dbCon = null;
            }

            return iRtn;
        }

        /// <summary>
        /// Removes the row when argIsPDelete is true. Otherwise it sets CD_DELETED = 1, so a Select
        /// with argDeleted false no longer returns it. In both cases, budget_account rows whose
        /// ba_account equals the code's CD_SEQ are deleted in the same transaction. Returns the
        /// affected count of the CHRIST_CODE statement; a count of 0 does not throw.
        /// </summary>
        protected internal int mChristCode_Delete(DataTable argDt, Int32 argCodeSEQ, bool argIsPDelete)
        {
            if (string.IsNullOrEmpty(argCodeSEQ.ToString()))
            {
                throw new Exception("삭제할 코드 데이터 정보가 부족합니다.");
            }

            int iRtn = -1;

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = dbCon.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;

            FbCommand cmdBudget = dbCon.CreateCommand();
            cmdBudget.CommandType = System.Data.CommandType.Text;
            // The budget cleanup runs for both the soft and the hard delete, keyed on the same
            // CD_SEQ.
            cmdBudget.CommandText = string.Format("delete from budget_account ba where ba.ba_account={0}", argCodeSEQ.ToString());

            if (argIsPDelete)
            {
                cmd.CommandText = string.Format("delete from CHRIST_CODE where (CD_SEQ = {0})", argCodeSEQ.ToString());
            }
            else
            {
                cmd.CommandText = string.Format("update CHRIST_CODE set CD_DELETED = 1 where (CD_SEQ = {0})", argCodeSEQ.ToString());
            }
            
            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTran = dbCon.BeginTransaction();
                cmd.Transaction = sqlTran;
                cmdBudget.Transaction = sqlTran;

                try
                {
                    // The code statement runs first and the budget delete second. If either fails,
                    // the rollback undoes both.
                    iRtn = cmd.ExecuteNonQuery();
                    cmdBudget.ExecuteNonQuery();
                    sqlTran.Commit();

                }
                catch (Exception ex)
                {
                    sqlTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure, including the rolled-back ones, with the delete-failed
                // message.
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // Disposes the main command and closes and disposes the connection, on success and
                // on failure alike.
                cmd.Dispose();
                cmd = null;

                dbCon.Close();
                dbCon.Dispose();
                dbCon = null;
            }

            return iRtn;

        }
    }
}
