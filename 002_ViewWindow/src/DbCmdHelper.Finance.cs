/*
 * Data-access methods for the FINANCE_IMPORT table over a Firebird connection: one inserts a
 * DataRow and returns the new FI_SEQ, one rewrites a row's columns by FI_SEQ, one deletes or flags
 * a row, and one runs a grouped summary query that fills a caller's DataTable. Each method builds
 * its SQL text, gets a fresh connection from dbConDataHelper, calls fClose_mSystem_DbConnect,
 * begins a transaction, runs one statement, and commits or rolls back. Each then closes and
 * disposes the connection in finally. Failures are rolled back and wrapped twice, so the caller
 * gets an outer exception whose message starts with a fixed Korean prefix, with the original error
 * as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial  class DbCmdHelper
    {
        #region financd_import

        /// <summary>
        /// Builds an INSERT ... VALUES ... RETURNING FI_SEQ from argRow and returns the new key, or
        /// -1 if the statement yields no value. argRow must contain every column read below,
        /// because a missing column makes the DataRow indexer throw before any SQL is built.
        /// </summary>
        protected internal Int64 mFinance_Import_Insert(DataRow argRow)
        {
            #region DataTable에 있는 데이터 입력하기

            // A null row is refused before any connection is fetched.
            if (argRow == null)
                throw new Exception("등록할 데이터가 없습니다.");

            Int64 mResult = -1;

            string strQuery = " INSERT INTO FINANCE_IMPORT ";
            string strValues = " VALUES ";
            string strRetunr = " RETURNING FI_SEQ  ";

            string strColSep = " , ";

            StringBuilder strCol = new StringBuilder();
            StringBuilder strData = new StringBuilder();


            // The key comes from the SEQ_FINANCE_IMPORT generator inside the statement, so any
            // FI_SEQ value in argRow is not used here. Each column appended to strCol is matched
            // by one value appended to strData in the same order, so adding or removing one side
            // alone misaligns the INSERT.
            strCol.Append(" FI_SEQ ");
            strData.Append(" NEXT VALUE FOR SEQ_FINANCE_IMPORT");

            strCol.Append(strColSep + "FI_IN_DATE");
            strData.Append(CommUtility.fDataDbDateToSqlValue(argRow["FI_IN_DATE"], strColSep));

            strCol.Append(", FI_IN_COUNT ");
            // FI_IN_COUNT is numbered per FI_IN_DATE by the database at insert time. If rows for
            // that date already carry counts 1 and 2, MAX+1 gives 3. With no rows for the date,
            // MAX is null, null+1 stays null, and COALESCE gives 1. The cast requires FI_IN_DATE
            // to hold a DateTime, so a DBNull there throws InvalidCastException at this point.
            strData.Append(", ( SELECT COALESCE(MAX(FI_IN_COUNT)+1,1) FROM FINANCE_IMPORT WHERE FI_IN_DATE = '" + ((DateTime)argRow["FI_IN_DATE"]).ToString("yyyy-MM-dd") + "' )");

            // When fDataDbNullToEmpty returns true, the timestamp column is left out of both
            // lists. The table's default or null then applies instead of a value from the row.
            if (!CommUtility.fDataDbNullToEmpty(argRow["FI_REG_TIMESTAMP"]))
            {
                strCol.Append(strColSep + "FI_REG_TIMESTAMP");
                strData.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FI_REG_TIMESTAMP"], strColSep));
            }

            if (!CommUtility.fDataDbNullToEmpty(argRow["FI_MOD_TIMESTAMP"]))
            {
                strCol.Append(strColSep + "FI_MOD_TIMESTAMP");
                strData.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FI_MOD_TIMESTAMP"], strColSep));
            }

            strCol.Append(strColSep + "FI_REG_CM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_REG_CM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_REG_ADM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_REG_ADM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_MOD_CM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_MOD_CM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_MOD_ADM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_MOD_ADM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_IMPORT_TYPE");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_IMPORT_TYPE"], strColSep));
            strCol.Append(strColSep + "FI_PAY_TYPE");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_PAY_TYPE"], strColSep));
            strCol.Append(strColSep + "FI_PAY_TYPE_COMMENT");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_PAY_TYPE_COMMENT"], strColSep));
            strCol.Append(strColSep + "FI_AMOUNT");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_AMOUNT"], strColSep));
            strCol.Append(strColSep + "FI_VERIFICATION_CM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_VERIFICATION_CM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_ORG_YEAR");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ORG_YEAR"], strColSep));
            strCol.Append(strColSep + "FI_ORG_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ORG_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_DEBTOR_CM_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_DEBTOR_CM_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_COMM_GIFTER");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_COMM_GIFTER"], strColSep));


            strCol.Append(strColSep + "FI_ACCOUNT");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ACCOUNT"], strColSep));

            strCol.Append(strColSep + "FI_COMMENT");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_COMMENT"], strColSep));

            strCol.Append(strColSep + "FI_WORSHIP_SEQ");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_WORSHIP_SEQ"], strColSep));
            strCol.Append(strColSep + "FI_WORSHIP_NAME");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_WORSHIP_NAME"], strColSep));

            // FI_USED and FI_DEELTED follow the same rule as the timestamps: both are omitted from
            // the column and value lists when fDataDbNullToEmpty returns true.
            if (!CommUtility.fDataDbNullToEmpty(argRow["FI_USED"]))
            {
                strCol.Append(strColSep + "FI_USED");
                strData.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FI_USED"], strColSep));
            }

            if (!CommUtility.fDataDbNullToEmpty(argRow["FI_DEELTED"]))
            {
                strCol.Append(strColSep + "FI_DEELTED");
                strData.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FI_DEELTED"], strColSep));
            }


            strCol.Append(strColSep + "FI_ADD_VAR1");
            strData.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ADD_VAR1"], strColSep));

            // The connection is fetched fresh from dbConDataHelper on every call and belongs to
            // this method, which closes and disposes it in finally.
            FbConnection mySqlCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mySqlCom = mySqlCon.CreateCommand();
            mySqlCom.CommandType = CommandType.Text;
            mySqlCom.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}",
                                                strQuery, strCol.ToString(), strValues, strData.ToString(), strRetunr);

            try
            {
                // No line here opens mySqlCon, and FbConnection.BeginTransaction needs an open
                // connection, so this call has to stay ahead of it.
                CommUtility.fClose_mSystem_DbConnect(mySqlCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = mySqlCon.BeginTransaction();
                mySqlCom.Transaction = fbTran;

                try
                {
                    // With RETURNING, ExecuteScalar yields the generated FI_SEQ. The unboxing cast
                    // expects a 64-bit integer, and a failed cast throws inside the transaction,
                    // which rolls it back.
                    Object Result = mySqlCom.ExecuteScalar();

                    if (Result != null)
                        mResult = (Int64)Result;

                    fbTran.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes the insert, and the rethrow keeps the original exception as
                    // inner. The outer catch wraps it once more with the Korean prefix, so errors
                    // from connection setup and from the statement reach the caller in the same
                    // shape.
                    fbTran.Rollback();

                    throw new Exception(ex.Message, ex);
                }
            }

            catch (System.Exception ex)
            {
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure, so the command and connection are released even
                // while an exception is propagating.
                if (mySqlCom != null)
                {
                    mySqlCom.Dispose();
                    mySqlCom = null;
                }

                if (mySqlCon != null)
                {
                    if (mySqlCon.State != ConnectionState.Closed)
                        mySqlCon.Close();
                    mySqlCon.Dispose();
                    mySqlCon = null;
                }
            }

            return mResult;

            #endregion
        }

        /// <summary>
        /// Rewrites the row whose FI_SEQ matches argRow["FI_SEQ"] and returns 1 once the
        /// transaction commits. The affected row count is not read, so an FI_SEQ that matches
        /// nothing still gives 1. Every listed column is written on each call, including the
        /// FI_ACCOUNT name and sub-account columns that the insert does not write. FI_IN_COUNT and
        /// FI_REG_TIMESTAMP are left untouched.
        /// </summary>
        protected internal Int64 mFinance_Import_Update(DataRow argRow)
        {
            if (argRow == null)
                throw new Exception("등록할 데이터가 없습니다.[E050030]");

            // FI_SEQ is required because it forms the WHERE clause. A null, DBNull or blank value
            // stops here before any SQL is built.
            if (argRow["FI_SEQ"] == null || argRow["FI_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(argRow["FI_SEQ"].ToString()))
                throw new Exception("수정할 데이터가 부족합니다. [E050040]");

            int mResult = -1;

            string strQuery = " UPDATE FINANCE_IMPORT SET ";

            StringBuilder strCol = new StringBuilder();
            StringBuilder strWhere = new StringBuilder();

            string strColSep = " ";

            // The key's ToString text becomes the filter, so an FI_SEQ of 42 gives " WHERE (FI_SEQ
            // = 42) ".
            strWhere.Append(string.Format(" WHERE (FI_SEQ = {0}) ", argRow["FI_SEQ"].ToString()));

            // FI_MOD_TIMESTAMP is passed a blank separator so the SET list does not open with a
            // comma. strColSep then switches to " , " for every later column, so putting a
            // different column first means moving this separator change with it.
            strCol.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["FI_MOD_TIMESTAMP"], "FI_MOD_TIMESTAMP", strColSep));

            strColSep = " , ";

            strCol.Append(CommUtility.fDataDbDateToSqlValue(argRow["FI_IN_DATE"], "FI_IN_DATE", strColSep));

            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_REG_CM_SEQ"], "FI_REG_CM_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_REG_ADM_SEQ"], "FI_REG_ADM_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_MOD_CM_SEQ"], "FI_MOD_CM_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_MOD_ADM_SEQ"], "FI_MOD_ADM_SEQ", strColSep));

            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_IMPORT_TYPE"], "FI_IMPORT_TYPE", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_PAY_TYPE"], "FI_PAY_TYPE", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_PAY_TYPE_COMMENT"], "FI_PAY_TYPE_COMMENT", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_AMOUNT"], "FI_AMOUNT", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_VERIFICATION_CM_SEQ"], "FI_VERIFICATION_CM_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_ORG_YEAR"], "FI_ORG_YEAR", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_ORG_SEQ"], "FI_ORG_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_DEBTOR_CM_SEQ"], "FI_DEBTOR_CM_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_COMM_GIFTER"], "FI_COMM_GIFTER", strColSep));


            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_ACCOUNT"], "FI_ACCOUNT", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ACCOUNT_NAME"], "FI_ACCOUNT_NAME", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_ACCOUNT_SUB"], "FI_ACCOUNT_SUB", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ACCOUNT_SUB_NAME"], "FI_ACCOUNT_SUB_NAME", strColSep));
            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_ACCOUNT_DSUB"], "FI_ACCOUNT_DSUB", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ACCOUNT_DSUB_NAME"], "FI_ACCOUNT_DSUB_NAME", strColSep));            

            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_COMMENT"], "FI_COMMENT", strColSep));

            strCol.Append(CommUtility.fDataDbIntToSqlValue(argRow["FI_WORSHIP_SEQ"], "FI_WORSHIP_SEQ", strColSep));
            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_WORSHIP_NAME"], "FI_WORSHIP_NAME", strColSep));

            strCol.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FI_USED"], "FI_USED", strColSep));
            strCol.Append(CommUtility.fDataDbBoolToSqlValue(argRow["FI_DEELTED"], "FI_DEELTED", strColSep));

            strCol.Append(CommUtility.fDataDbStrToSqlValue(argRow["FI_ADD_VAR1"], "FI_ADD_VAR1", strColSep));
            
            // Same connection ownership as the insert: fetched fresh here, then closed and
            // disposed by this method.
            FbConnection mySqlCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand mySqlCom = mySqlCon.CreateCommand();
            mySqlCom.CommandType = CommandType.Text;
            mySqlCom.CommandText = string.Format("{0} {1} {2} ",
                                                 strQuery, strCol.ToString(), strWhere.ToString());

            try
            {
                // Must run before BeginTransaction, as in the insert.
                CommUtility.fClose_mSystem_DbConnect(mySqlCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = mySqlCon.BeginTransaction();
                mySqlCom.Transaction = fbTran;

                try
                {
                    mySqlCom.ExecuteNonQuery();

                    fbTran.Commit();

                    // mResult is set only after Commit returns, so a failed commit takes the catch
                    // path and the method throws instead of returning.
                    mResult = 1;
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();

                    // The command and connection are released and set to null before rethrowing.
                    // The finally block then finds both null and skips them rather than disposing
                    // them again.
                    mySqlCom.Dispose();
                    mySqlCom = null;

                    mySqlCon.Close();
                    mySqlCon.Dispose();
                    mySqlCon = null;

                    throw new Exception(ex.Message, ex);
                }
            }

            catch (System.Exception ex)
            {
                // Wraps every failure, including one already rewrapped by the inner catch, with
                // the Korean prefix. The original error stays reachable through InnerException.
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (mySqlCom != null)
                {
                    mySqlCom.Dispose();
                    mySqlCom = null;
                }

                if (mySqlCon != null)
                {
                    if (mySqlCon.State != ConnectionState.Closed)
                        mySqlCon.Close();
                    mySqlCon.Dispose();
                    mySqlCon = null;
                }
            }

            return mResult;
        }


        /// <summary>
        /// Removes the FINANCE_IMPORT row whose FI_SEQ equals argDelSeq and returns the
        /// ExecuteNonQuery row count, which is 0 when no row matches. When argIsPDelete is true it
        /// issues a real DELETE. When false it only sets FI_DEELTED to 1, which keeps the row but
        /// drops it from the summary query below, because that query reads fi_deelted=0 only.
        /// </summary>
        protected internal int mFinance_Import_Delete(string argDelSeq, bool argIsPDelete)
        {

            // A null, empty or whitespace-only key is refused before a connection is fetched.
            if (argDelSeq == null || string.IsNullOrWhiteSpace(argDelSeq.ToString().Trim()))
                throw new Exception("삭제할 코드 데이터 정보가 부족합니다.");

            int mResult = -1;

            FbConnection mySqlCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand mySqlCom = mySqlCon.CreateCommand();
            mySqlCom.CommandType = CommandType.Text;

            if (argIsPDelete)
            {
                mySqlCom.CommandText = "DELETE FROM FINANCE_IMPORT WHERE (FI_SEQ = @FI_SEQ)";
            }
            else
            {
                mySqlCom.CommandText = "UPDATE FINANCE_IMPORT SET FI_DEELTED = 1 where (FI_SEQ = @FI_SEQ)";
            }
            // The key is sent as a command parameter after trimming and removing single quotes, so
            // an input of " 12 " is sent as "12".
            mySqlCom.Parameters.AddWithValue("@FI_SEQ", argDelSeq.ToString().Trim().Replace("'", ""));
            try
            {
                // Opens the way for BeginTransaction, as in the other methods.
                CommUtility.fClose_mSystem_DbConnect(mySqlCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = mySqlCon.BeginTransaction();
                mySqlCom.Transaction = fbTran;

                try
                {
                    //실행                
                    mResult = mySqlCom.ExecuteNonQuery();

                    fbTran.Commit();
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();

                    throw new Exception(ex.Message, ex);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // This finally disposes and closes without null or state checks. Nothing above
                // sets the command or connection to null, so both are still set when it runs.
                mySqlCom.Dispose();
                mySqlCom = null;

                mySqlCon.Close();
                mySqlCon.Dispose();
                mySqlCon = null;
            }

            return mResult;
        }


        /// <summary>
        /// Runs a grouped summary over FINANCE_IMPORT and appends one row per result to
        /// argFillTable. The table must already define every column written in the read loop:
        /// sum_amount, count_amount, fi_add_var1, fi_debtor_cm_seq, cm_seq, cm_code, cm_name,
        /// cm_gender, cm_birthday, cm_family_parther_cm_name, cm_add_var1, ext_cm_age,
        /// ext_import_christ_type and ext_import_christ_type_code. A null filter argument switches
        /// its filter off.
        /// </summary>
        protected internal Int64 mFinance_Import_Christ(DataTable argFillTable,
                                                        List<DateTime> argSearchDate,
                                                        int? arg_AccD1, int? arg_AccD2, int? arg_AccD3,
                                                        int? arg_worship_seq, string arg_worship,
                                                        bool? arg_IsNoname, bool?  arg_IsChrist, bool? arg_IsOther,
                                                        string[] arg_Christ, string[] arg_Nomal
            )
        {

            Int64 mResult = -1;
            
            // argFillTable is the only argument that is checked. Every filter argument may be
            // null.
            if (argFillTable == null)
                throw new System.Exception("입력할 데이터 테이블이 없습니다.");

            // The Korean lunisolar year, month and day of the date returned by get_ToDay are
            // prepared as text, with month and day zero-padded to two digits, for the lunisolar
            // branch of the age calculation below.
            System.DateTime today = get_ToDay();
            System.Globalization.KoreanLunisolarCalendar kor = new System.Globalization.KoreanLunisolarCalendar();
            string year = kor.GetYear(today).ToString();
            string month = kor.GetMonth(today).ToString("00");
            string day = kor.GetDayOfMonth(today).ToString("00");

            //////////////////////////////////////////
            // prepare

            FbConnection mySqlCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mySqlCom = mySqlCon.CreateCommand();
            mySqlCom.CommandType = CommandType.Text;

            // 200 is only a starting capacity; the builder grows as clauses are appended.
            StringBuilder str = new StringBuilder(200);

            // The CTE fi_sum sums fi_amount and counts rows for each pair of debtor member and
            // fi_add_var1. It reads only rows with fi_used=1, fi_deelted=0 and import type 733.
            // The account and worship joins exist so the filters appended next can test accm and
            // fccm columns, and the WHERE is left open so each filter can append " and ...".
            str.Append(
@"
with fi_sum as (
    select fi.fi_debtor_cm_seq, fi.fi_add_var1, sum(fi.fi_amount) sum_amount, count(fi.fi_amount) count_amount
    from finance_import fi
        left outer join christ_code accm on ( fi.fi_account = accm.cd_seq )
        left outer join christ_code acca on ( accm.cd_d1 = acca.cd_seq )
        left outer join christ_code accb on ( accm.cd_d2 = accb.cd_seq )
        left outer join christ_code accc on ( accm.cd_d3 = accc.cd_seq )
        left outer join christ_code fccm on ( fi.fi_worship_seq = fccm.cd_seq )
    where fi.fi_used=1 and fi.fi_deelted=0 and fi.fi_import_type=733 
"
                );

            // One date filters on that exact day, and two dates give an inclusive range from the
            // first to the second. A null list or any other count adds no date condition. Dates
            // are written as yyyy.MM.dd literals.
            if (argSearchDate != null)
            {
                if (argSearchDate.Count == 1)
                {
                    str.Append(string.Format(" and fi.fi_in_date = '{0}' ", argSearchDate[0].ToString("yyyy.MM.dd")));                    
                }
                else if (argSearchDate.Count == 2)
                {
                    str.Append(string.Format(" and (fi.fi_in_date >= '{0}' and fi.fi_in_date <= '{1}') ", argSearchDate[0].ToString("yyyy.MM.dd"), argSearchDate[1].ToString("yyyy.MM.dd")));
                }
            }

            // For a non-null int? the ToString text is never blank, so each of these checks works
            // as a plain null test. Each level that is set adds an equality on the matching
            // accm.cd_d column.
            if (arg_AccD1 != null && !string.IsNullOrWhiteSpace(arg_AccD1.ToString()))
            {
                str.Append(string.Format(" and accm.cd_d1 = {0} ", arg_AccD1.ToString()));
            }
            if (arg_AccD2 != null && !string.IsNullOrWhiteSpace(arg_AccD2.ToString()))
            {
                str.Append(string.Format(" and accm.cd_d2 = {0} ", arg_AccD2.ToString()));
            }
            if (arg_AccD3 != null && !string.IsNullOrWhiteSpace(arg_AccD3.ToString()))
            {
                str.Append(string.Format(" and accm.cd_d3 = {0} ", arg_AccD3.ToString()));
            }

            if (arg_worship_seq != null && !string.IsNullOrWhiteSpace(arg_worship_seq.ToString()))
            {
                str.Append(string.Format(" and fi.fi_worship_seq = {0} ", arg_worship_seq.ToString()));
            }

            // The worship name is matched as a substring through a parameter, so "ab" is sent as
            // "%ab%".
            if (arg_worship != null && !string.IsNullOrWhiteSpace(arg_worship.ToString()))
            {
                str.Append(" and fccm.cd_text like @WORSHIP_NAME ");
                mySqlCom.Parameters.AddWithValue("@WORSHIP_NAME", "%" + arg_worship.ToString() + "%");
            }

            // The outer select joins the grouped sums to christ_member. CM_BIRTHDAY reformats the
            // eight-character yyyyMMdd text in cm_birthdayn as yyyy-MM-dd. An empty cm_birthdayn
            // yields "--", which the read loop later treats as no birthday.
            str.Append(
@"
    group by fi.fi_debtor_cm_seq, fi.fi_add_var1
)
select fi.sum_amount, fi.count_amount, fi.fi_add_var1,
    fi.fi_debtor_cm_seq, cm.cm_code, cm.cm_name, cm.cm_gender, cm.cm_family_parther_cm_name, cm_add_var1
    , substring(cm.cm_birthdayn from 1 for 4 ) || '-' || substring(cm.cm_birthdayn from 5 for 2 ) || '-' || substring(cm.cm_birthdayn from 7 for 2 ) as CM_BIRTHDAY "
);
            // EXT_CM_AGE subtracts the birth year from a current year embedded as a literal, and
            // takes one more off unless today's MMdd number minus the stored MMdd number is above
            // zero. For example, today 315 against a stored 320 gives -5, so the result is the
            // year difference minus one; an equal MMdd gives 0 and also takes that branch. Code
            // BT10010 uses get_ToDay's own yyyy and MMdd, and BT10020 uses the lunisolar values
            // above. Any other code, or a null cm_birthdayn, gives null.
            str.Append(
@" 
, case when (CM.cm_birthdayn is not null) then (
    case when (CC_BIRTHDAY.cd_code ='BT10010') then ("
                + " case when (" + today.ToString("MMdd") + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n"
                + "                 then (" + today.ToString("yyyy") + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n"
                + "                 else (" + today.ToString("yyyy") + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n"
                + @"            end
         )
         when (CC_BIRTHDAY.cd_code ='BT10020') then ("
                + " case when (" + month + day + " - cast(substring(cm.cm_birthdayn from 5 for 4 ) as integer) > 0)\r\n"
                + "                 then (" + year + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) )\r\n"
                + "                 else (" + year + " - cast(substring(cm.cm_birthdayn from 1 for 4 ) as integer) -1)\r\n"
                + @"            end
         )
         else null
     end
    )
    else null
   end
EXT_CM_AGE "
);
            str.Append(
@" 
from fi_sum fi
    left outer join christ_member cm on ( fi.fi_debtor_cm_seq = cm.cm_seq )
    LEFT JOIN CHRIST_CODE CCA ON (CCA.CD_SEQ = CM.CM_TYPE_SUB)
    LEFT JOIN CHRIST_CODE CC_BIRTHDAY ON (CM.cm_birthday_code = CC_BIRTHDAY.cd_seq)
"
                );                

            // The type flags are OR'd together, and only flags equal to true take part. Noname
            // means no member and a null or empty fi_add_var1. Christ means a member is linked.
            // Other means no member and a non-null fi_add_var1, so an empty string meets both the
            // noname and other tests. With no flag set, types are not restricted.
            string str_list = "";
            if (arg_IsNoname == true)
                str_list = "( fi.fi_debtor_cm_seq is null and ( fi.fi_add_var1 is null or fi.fi_add_var1 = '' )) ";
            if (arg_IsChrist == true)
            {
                if (!string.IsNullOrWhiteSpace(str_list))
                    str_list += " OR ";
                str_list += "( fi.fi_debtor_cm_seq is not null )";
            }
            if (arg_IsOther == true)
            {
                if (!string.IsNullOrWhiteSpace(str_list))
                    str_list += " OR ";
                str_list += "( fi.fi_debtor_cm_seq is null and ( fi.fi_add_var1 is not null ))";
            }

            // "where" holds the keyword for the next clause. The first clause appended opens the
            // outer WHERE, and each later one switches it to " and ".
            string where = " where ";
            if (!string.IsNullOrEmpty(str_list))
            {
                str.Append(where + str_list);
                where = " and ";
            }

            // Each non-blank entry of arg_Christ becomes a substring test on cm_name, and each
            // entry of arg_Nomal becomes one on fi_add_var1. Single quotes and percent signs are
            // stripped from each entry first, so "a'b%" is matched as "ab". Entries within one
            // array are OR'd.
            string str_w = "", str_w_not = "";
            if (arg_Christ != null && arg_Christ.Length > 0)
            {
                foreach (string s in arg_Christ)
                {
                    if (s != null && !string.IsNullOrWhiteSpace(s))
                    {
                        if (str_w.Length > 0) str_w += " or ";
                        str_w += " cm.cm_name like '%" + s.Replace("'", "").Replace("%", "") + "%' ";
                    }
                }
            }
            if (arg_Nomal != null && arg_Nomal.Length > 0)
            {
                foreach (string s in arg_Nomal)
                {
                    if (s != null && !string.IsNullOrWhiteSpace(s))
                    {
                        if (str_w_not.Length > 0) str_w_not += " or ";
                        str_w_not += " fi.fi_add_var1 like '%" + s.Replace("'", "").Replace("%", "") + "%' ";
                    }
                }
            }

            // When both arrays contribute, the two groups are OR'd, so a result matches by member
            // name or by fi_add_var1. For example, arg_Christ {"ab"} with arg_Nomal {"cd"} gives
            // ((cm.cm_name like '%ab%') or (fi.fi_add_var1 like '%cd%')). When only one array
            // contributes, it is added alone.
            if (!string.IsNullOrEmpty(str_w) && !string.IsNullOrEmpty(str_w_not))
            {
                str.Append(where + "((" + str_w + ") or (" + str_w_not + "))");
                where = " and ";
            }
            else
            {
                if (!string.IsNullOrEmpty(str_w))
                {
                    str.Append(where + "(" + str_w + ")");
                    where = " and ";
                }
                if (!string.IsNullOrEmpty(str_w_not))
                {
                    str.Append(where + "(" + str_w_not + ")");
                    where = " and ";
                }
            }

            // Groups with no linked member have null cm_code and cm_name, so their position
            // depends on where the database sorts nulls.
            str.Append("order by cm.cm_code, cm.cm_name, cm.cm_seq ");

            try
            {
                mySqlCom.CommandText = str.ToString();

                CommUtility.fClose_mSystem_DbConnect(mySqlCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = mySqlCon.BeginTransaction();
                mySqlCom.Transaction = fbTran;

                try
                {
                    // The reader runs inside the transaction and is closed only after the commit
                    // below.
                    FbDataReader myData = mySqlCom.ExecuteReader(CommandBehavior.Default);

                    while (myData.Read())
                    {
                        // NewRow takes argFillTable's schema, but the row joins the table only at
                        // Rows.Add at the end of each pass.
                        DataRow rowToInsert = argFillTable.NewRow();

                        rowToInsert["sum_amount"] = myData["sum_amount"];
                        rowToInsert["count_amount"] = myData["count_amount"];
                        rowToInsert["fi_add_var1"] = myData["fi_add_var1"];
                        rowToInsert["fi_debtor_cm_seq"] = myData["fi_debtor_cm_seq"];
                        // cm_seq gets the same value as fi_debtor_cm_seq, so it is DBNull for
                        // groups with no linked member.
                        rowToInsert["cm_seq"] = myData["fi_debtor_cm_seq"];
                        rowToInsert["cm_code"] = myData["cm_code"];
                        // With fi_add_var1 present, the name is the member name followed by
                        // fi_add_var1 with no separator, so "ab" and "cd" give "abcd". Without a
                        // member it is fi_add_var1 alone, and with no fi_add_var1 it is the member
                        // name as read.
                        if (rowToInsert["fi_add_var1"] != null && rowToInsert["fi_add_var1"] != DBNull.Value)
                        {
                            if (myData["cm_name"] != null && myData["cm_name"] != DBNull.Value)
                            {
                                rowToInsert["cm_name"] = myData["cm_name"].ToString() + rowToInsert["fi_add_var1"].ToString();
                            }
                            else
                            {
                                rowToInsert["cm_name"] = rowToInsert["fi_add_var1"].ToString();
                            }
                        }
                        else
                        {
                            rowToInsert["cm_name"] = myData["cm_name"];
                        }
                        rowToInsert["cm_gender"] = myData["cm_gender"];
                        // A null birthday, or one made only of dashes (the "--" from an empty
                        // cm_birthdayn), is stored as null. Any other value is copied as read.
                        if (myData["cm_birthday"] != null && myData["cm_birthday"] != DBNull.Value)
                        {
                            if (myData["cm_birthday"].ToString().Replace("-", "") == "")
                            {
                                rowToInsert["cm_birthday"] = null;
                            }
                            else
                            {
                                rowToInsert["cm_birthday"] = myData["cm_birthday"];
                            }
                        }
                        else
                        {
                            rowToInsert["cm_birthday"] = null;
                        }
                        rowToInsert["cm_family_parther_cm_name"] = myData["cm_family_parther_cm_name"];
                        rowToInsert["cm_add_var1"] = myData["cm_add_var1"];
                        rowToInsert["ext_cm_age"] = myData["ext_cm_age"];

                        // The group type is chosen in this order: no member and a blank
                        // fi_add_var1 gives code "0" (무기명), a linked member gives "1" (성도), and a
                        // non-blank fi_add_var1 gives "2" (일반). The last branch sets "3" (기타).
                        // These tests check for blank text, not just null, so an empty fi_add_var1
                        // without a member lands in "0".
                        if ((rowToInsert["fi_debtor_cm_seq"] == null || rowToInsert["fi_debtor_cm_seq"] == DBNull.Value || string.IsNullOrWhiteSpace(rowToInsert["fi_debtor_cm_seq"].ToString()))
                            && (rowToInsert["fi_add_var1"] == null || rowToInsert["fi_add_var1"] == DBNull.Value || string.IsNullOrWhiteSpace(rowToInsert["fi_add_var1"].ToString())))
                        {
                            rowToInsert["ext_import_christ_type"] = "무기명";
                            rowToInsert["ext_import_christ_type_code"] = "0";
                        }
                        else if (rowToInsert["fi_debtor_cm_seq"] != null && rowToInsert["fi_debtor_cm_seq"] != DBNull.Value && !string.IsNullOrWhiteSpace(rowToInsert["fi_debtor_cm_seq"].ToString()))
                        {
                            rowToInsert["ext_import_christ_type"] = "성도";
                            rowToInsert["ext_import_christ_type_code"] = "1";
                        }
                        else if (rowToInsert["fi_add_var1"] != null && rowToInsert["fi_add_var1"] != DBNull.Value && !string.IsNullOrWhiteSpace(rowToInsert["fi_add_var1"].ToString()))
                        {
                            rowToInsert["ext_import_christ_type"] = "일반";
                            rowToInsert["ext_import_christ_type_code"] = "2";
                        }
                        else
                        {
                            rowToInsert["ext_import_christ_type"] = "기타";
                            rowToInsert["ext_import_christ_type_code"] = "3";
                        }

                        argFillTable.Rows.Add(rowToInsert);
                    }

                    // The commit closes a transaction that only read data. The reader is then
                    // closed if it is still open.
                    fbTran.Commit();

                    if (!myData.IsClosed) { myData.Close(); myData.Dispose(); myData = null; }
                }
                catch (Exception ex)
                {
                    // A failure while reading rolls back and rethrows. Rows already added to
                    // argFillTable before the failure stay in it.
                    fbTran.Rollback();

                    throw new Exception(ex.Message, ex);
                }
            }

            catch (System.Exception ex)
            {
                throw new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Releases the command and connection as in the insert, whether the read succeeded
                // or failed.
                if (mySqlCom != null)
                {
                    mySqlCom.Dispose();
                    mySqlCom = null;
                }

                if (mySqlCon != null)
                {
                    if (mySqlCon.State != ConnectionState.Closed)
                        mySqlCon.Close();
                    mySqlCon.Dispose();
                    mySqlCon = null;
                }
            }

            return mResult;
        }

        #endregion
    }
}
