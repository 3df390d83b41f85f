/*
 * Builds and runs UPDATE statements against the CHRIST_MEMBER table for the one row whose CM_SEQ
 * matches the given DataRow. Each update method checks the row and its key, then joins column
 * fragments returned by CommUtility helpers into a SET list. A separator string changes from a
 * space to ' , ' after the first fragment. A WHERE clause binds CM_SEQ as the only command
 * parameter. The statement runs on a connection from dbConDataHelper inside its own transaction,
 * which is committed on success or rolled back on failure, and a finally block releases the
 * command and connection. The full update writes every listed column, the grade and duty variants
 * write only the modification time and their own group of columns, and
 * fChristMember_FAMILY_PARTHER returns -1 without doing any work.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Security.Cryptography;
using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    /// <summary>
    /// 입력, 수정, 삭제 등을 수행하는 SQL을 만든다.
    /// </summary>
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Writes every member column listed below from argRow into the CHRIST_MEMBER row with the
        /// same CM_SEQ. It returns 1 once the transaction commits, and every failure surfaces as an
        /// exception rather than a return value.
        /// </summary>
        protected internal int fChristMemberUpdate(DataRow argRow)
        {
            // A null row is rejected before any SQL is built or any connection is taken.
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.[E030030]");
            }
            // CM_SEQ selects the row to change, so a null, DBNull or blank key is refused with
            // E030040. The DataRow indexer also throws if the row's table lacks CM_SEQ, and the
            // same holds for every column name read below, before any connection is opened.
            if (argRow["CM_SEQ"] == null ||
                argRow["CM_SEQ"] == DBNull.Value ||
                string.IsNullOrWhiteSpace(argRow["CM_SEQ"].ToString()))
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }


            // This stays -1 unless both ExecuteNonQuery and Commit finish. The affected row count
            // is not looked at, so a CM_SEQ that matches no row still yields 1.
            int intRtnValue = -1;

            // The SET list and the WHERE clause are added after this prefix when CommandText is
            // assigned.
            string str_SQLCommandText = " UPDATE CHRIST_MEMBER SET  ";

            // Collects the column fragments in call order; their text comes entirely from the
            // CommUtility helpers.
            StringBuilder sbSqlColumnValue = new StringBuilder();            
            StringBuilder sbSqlWhere = new StringBuilder(); 
            
            // Separator handed to each helper. The first fragment gets a single space and every
            // later one gets ' , ', which gives one separator between neighbouring columns and
            // none before the first.
            string rtnStrSectionIndex = " ";
            

            // Only the key travels as a command parameter; all other values reach the statement
            // through the text the helpers return.
            sbSqlWhere.Append(" WHERE (CM_SEQ = @CM_SEQ) ");



            if (argRow["CM_CODE"] == null &&
                argRow["CM_CODE"] == DBNull.Value &&
                string.IsNullOrWhiteSpace(argRow["CM_CODE"].ToString()))
            {
                sbSqlColumnValue.Append(string.Format("{0} null"
                                                        , rtnStrSectionIndex
                                        ));
                rtnStrSectionIndex = " , ";

            }
            else
            {
                // CM_CODE is the first fragment in this method, so it is the one built with the
                // leading single space; after it the separator is switched to ' , '.
                sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CODE"], "CM_CODE", rtnStrSectionIndex));
                rtnStrSectionIndex = " , ";
            }
            // Each call passes the raw row value, the target column name and the current
            // separator. The helper chosen (string, int, date-time, date or bool) decides how the
            // value becomes SQL text, so a column that changes type must also switch helper.
            sbSqlColumnValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_REGISTER_DATETIME"], "CM_REGISTER_DATETIME", rtnStrSectionIndex));
            rtnStrSectionIndex = " , ";
            sbSqlColumnValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_MODY_DATETIME"], "CM_MODY_DATETIME", rtnStrSectionIndex));
            rtnStrSectionIndex = " , ";
            // The separator is already ' , ' and is not reassigned again, so every fragment from
            // here to the end of the list is preceded by it.
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME"], "CM_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME_FAST"], "CM_NAME_FAST", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME_LAST"], "CM_NAME_LAST", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_ID_NAME"], "CM_PHOTO_ID_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_ID_PATH"], "CM_PHOTO_ID_PATH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_SUB_NAME"], "CM_PHOTO_SUB_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_SUB_PATH"], "CM_PHOTO_SUB_PATH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GENDER"], "CM_GENDER", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BIRTHDAYN"], "CM_BIRTHDAYN", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BIRTHDAY_CODE"], "CM_BIRTHDAY_CODE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_BIRTHDAY_TYPE"], "CM_BIRTHDAY_TYPE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TEL_NO"], "CM_TEL_NO", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_F"], "CM_HP_NO_F", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_M"], "CM_HP_NO_M", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_L"], "CM_HP_NO_L", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_ZONECODE"], "CM_POST_ZONECODE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_NO_F"], "CM_POST_NO_F", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_NO_L"], "CM_POST_NO_L", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADDRESS"], "CM_ADDRESS", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_STREET"], "CM_STREET", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADDRESS_BUNJI"], "CM_ADDRESS_BUNJI", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EMAIL_ID"], "CM_EMAIL_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EMAIL_DOMAIN"], "CM_EMAIL_DOMAIN", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MEMO"], "CM_MEMO", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_RESIDENCE_TYPE"], "CM_RESIDENCE_TYPE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_RESIDENCE_TYPE_CODE"], "CM_RESIDENCE_TYPE_CODE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HAVE_CAR"], "CM_HAVE_CAR", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HAVE_CAR_NUMBER"], "CM_HAVE_CAR_NUMBER", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_HAVE_CAR_TYPE"], "CM_HAVE_CAR_TYPE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MARRIED"], "CM_MARRIED", rtnStrSectionIndex));
            // Date-only columns such as CM_MARRED_DATE use fDataDbDateToSqlValue, while the
            // register and modification stamps use the date-time helper; keep each column on the
            // helper matching its stored kind.
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_MARRED_DATE"], "CM_MARRED_DATE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_EDU"], "CM_EDU", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_YEAR"], "CM_EDU_YEAR", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_MONTH"], "CM_EDU_MONTH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_EDU_DATE"], "CM_EDU_DATE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_SCHOOL_NAME"], "CM_EDU_SCHOOL_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_SPECIALTY"], "CM_EDU_SPECIALTY", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_REGSTER_REASON"], "CM_REGSTER_REASON", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_REGSTER_REASON_ID"], "CM_REGSTER_REASON_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_REGSTER_GUIDE_NAME"], "CM_REGSTER_GUIDE_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_REGSTER_GUIDE_ID"], "CM_REGSTER_GUIDE_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PREVIOUS_CHURCH_NAME"], "CM_PREVIOUS_CHURCH_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_PREVIOUS_CHURCH_ID"], "CM_PREVIOUS_CHURCH_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER_YEAR"], "CM_CHRIST_CAREER_YEAR", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER_MONTH"], "CM_CHRIST_CAREER_MONTH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER"], "CM_CHRIST_CAREER", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_CAREER_ID"], "CM_CHRIST_CAREER_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_JOB_TYPE"], "CM_JOB_TYPE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_JOB_DUTY"], "CM_JOB_DUTY", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_COMPANY_NAME"], "CM_JOB_COMPANY_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_MEMO"], "CM_JOB_MEMO", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_TEL_NO"], "CM_JOB_TEL_NO", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_EMAIL_ID"], "CM_JOB_EMAIL_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_POST_NO_F"], "CM_JOB_POST_NO_F", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_POST_NO_L"], "CM_JOB_POST_NO_L", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_EMAIL_DOMAIN"], "CM_JOB_EMAIL_DOMAIN", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_ADDRESS"], "CM_JOB_ADDRESS", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_STREET"], "CM_JOB_STREET", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_TYPE"], "CM_TYPE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_TYPE_SUB"], "CM_TYPE_SUB", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_STATUS"], "CM_STATUS", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GIFT"], "CM_GIFT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MANAGE_PASTOR"], "CM_MANAGE_PASTOR", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_MANAGE_PASTOR_ID"], "CM_MANAGE_PASTOR_ID", rtnStrSectionIndex));
            // Flag columns such as the agreement flags and CM_IS_DELETED go through
            // fDataDbBoolToSqlValue, so their SQL form is whatever that helper produces from the
            // row value.
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_AGREE_EMAIL"], "CM_AGREE_EMAIL", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_AGREE_SMS"], "CM_AGREE_SMS", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_IS_MANAGER"], "CM_IS_MANAGER", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_IS_DELETED"], "CM_IS_DELETED", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY"], "CM_DUTY", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_POSITION"], "CM_POSITION", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_DUTY_DATE"], "CM_DUTY_DATE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHRIST_ID"], "CM_DUTY_CHRIST_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHRIST"], "CM_DUTY_CHRIST", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHURCH_ID"], "CM_DUTY_CHURCH_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHURCH"], "CM_DUTY_CHURCH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE"], "CM_GRADE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_GRADE_DATE"], "CM_GRADE_DATE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHRIST_ID"], "CM_GRADE_CHRIST_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHRIST"], "CM_GRADE_CHRIST", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHURCH_ID"], "CM_GRADE_CHURCH_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHURCH"], "CM_GRADE_CHURCH", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_HOLD_NAME"], "CM_CHRIST_HOLD_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_HOLD_CODE"], "CM_CHRIST_HOLD_CODE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_FAMILY_RELATION"], "CM_CHRIST_FAMILY_RELATION", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_BANABA_NAME"], "CM_BANABA_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BANABA_CM_ID"], "CM_BANABA_CM_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_MASTER_CM_SEQ"], "CM_FAMILY_MASTER_CM_SEQ", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_ADD_INT1"], "CM_ADD_INT1", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_ADD_INT2"], "CM_ADD_INT2", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_ADD_INT3"], "CM_ADD_INT3", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_ADD_INT4"], "CM_ADD_INT4", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_ADD_BOL1"], "CM_ADD_BOL1", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_ADD_BOL2"], "CM_ADD_BOL2", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_ADD_BOL3"], "CM_ADD_BOL3", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_TXT"], "CM_EDU_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_TXT"], "CM_GRADE_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_TXT"], "CM_DUTY_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POSITION_TXT"], "CM_POSITION_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_TYPE_TXT"], "CM_JOB_TYPE_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_DUTY_TXT"], "CM_JOB_DUTY_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TYPE_TXT"], "CM_TYPE_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TYPE_SUB_TXT"], "CM_TYPE_SUB_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_STATUS_TXT"], "CM_STATUS_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GIFT_TXT"], "CM_GIFT_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_FAMILY_RELATION_TXT"], "CM_CHRIST_FAMILY_RELATION_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_PARTHER_CM_SEQ"], "CM_FAMILY_PARTHER_CM_SEQ", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_FAMILY_PARTHER_CM_NAME"], "CM_FAMILY_PARTHER_CM_NAME", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_INOUT_HISTORY"], "CM_FAMILY_INOUT_HISTORY", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR1"], "CM_ADD_VAR1", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR2"], "CM_ADD_VAR2", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR3"], "CM_ADD_VAR3", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR4"], "CM_ADD_VAR4", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR5"], "CM_ADD_VAR5", rtnStrSectionIndex));
            // This is the last fragment of the SET list. A further column only needs another
            // Append with the same separator, since nothing closes the list before the WHERE
            // clause.
            sbSqlColumnValue.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_ISCHRIST"], "CM_ISCHRIST", rtnStrSectionIndex));

            

            // The connection and command are created before the try block, so an error here is not
            // wrapped by the catch blocks below.
            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fbCommand = conn.CreateCommand() as FbCommand;
            fbCommand.CommandType = CommandType.Text;
            // Joins prefix, SET list and WHERE clause with single spaces, giving ' UPDATE
            // CHRIST_MEMBER SET  ', a space, the fragments, a space, ' WHERE (CM_SEQ = @CM_SEQ) '
            // and a trailing space; the extra blanks do not change the SQL.
            fbCommand.CommandText = string.Format("{0} {1} {2} "
                                                                    , str_SQLCommandText
                                                                    , sbSqlColumnValue.ToString()  
                                                                    , sbSqlWhere.ToString() 
                            );
            // Binds the key exactly as the row holds it, without conversion, so its type is the
            // DataColumn's type.
            fbCommand.Parameters.AddWithValue("@CM_SEQ", argRow["CM_SEQ"]);
            try
            {
                // Called with the server type before BeginTransaction, which needs an open
                // connection; this call has to stay ahead of the transaction.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                // The single UPDATE runs in its own transaction on this connection, so it is
                // applied completely or not at all.
                FbTransaction transaction = conn.BeginTransaction() as FbTransaction;
                fbCommand.Transaction = transaction;
                try
                {
                    fbCommand.ExecuteNonQuery();
                    transaction.Commit();
                    intRtnValue = 1;



                }
                catch (Exception ex1)
                {
                    // On a failed execute or commit, the transaction is rolled back and the
                    // command and connection are disposed. Both references are set to null so the
                    // finally block skips them, and the error is rethrown with its original
                    // message.
                    transaction.Rollback();
                    fbCommand.Dispose();
                    fbCommand = null;
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                    // This rethrow lands in the outer catch, so an execution error ends up wrapped
                    // twice and carries the database-setup prefix.
                    throw new Exception(ex1.Message, ex1);
                }
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try, including SQL errors passed on by the
                // inner catch, is reported with this message, a newline and the original text. For
                // example, an error with message X becomes this prefix followed by X on the next
                // line.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs after success and after rethrows. Because the inner catch nulls both
                // references, this cleanup only acts on the success path and on failures raised
                // before the inner try.
                if (fbCommand != null)
                {
                    fbCommand.Dispose();
                    fbCommand = null;
                }
                if (conn != null)
                {
                    // Close is called only on a connection that is not already closed, and Dispose
                    // follows in every case.
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }

            }


            // Reached only when no exception escaped, which means the commit happened, so the
            // value here is always 1.
            return intRtnValue;

        }
        /// <summary>
        /// Updates only the modification time and the grade-related columns of the row with
        /// argRow's CM_SEQ. It uses the same validation, transaction and cleanup steps as
        /// fChristMemberUpdate, returning 1 on commit or throwing.
        /// </summary>
        protected internal int fChristMember_GradeUpdate(DataRow argRow)
        {
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.[E030030]");
            }
            // Same key rule as the full update: without a usable CM_SEQ no statement is built.
            if (argRow["CM_SEQ"] == null ||
                argRow["CM_SEQ"] == DBNull.Value ||
                string.IsNullOrWhiteSpace(argRow["CM_SEQ"].ToString()))
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }


            int intRtnValue = -1;

            string str_SQLCommandText = " UPDATE CHRIST_MEMBER SET  ";

            StringBuilder sbSqlColumnValue = new StringBuilder();
            StringBuilder sbSqlWhere = new StringBuilder();

            // Starts as a space so that CM_MODY_DATETIME, the first fragment here, has no comma
            // before it.
            string rtnStrSectionIndex = " ";


            sbSqlWhere.Append(" WHERE (CM_SEQ = @CM_SEQ) ");



            // Only the columns appended from here through CM_GRADE_TXT are written, and other
            // CHRIST_MEMBER columns keep their stored values. argRow still needs each of these
            // columns plus CM_SEQ, or the indexer throws.
            sbSqlColumnValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_MODY_DATETIME"], "CM_MODY_DATETIME", rtnStrSectionIndex));
            rtnStrSectionIndex = " , ";





            // These calls all receive ' , ', set right after the modification time.
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE"], "CM_GRADE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_GRADE_DATE"], "CM_GRADE_DATE", rtnStrSectionIndex));
            
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHRIST_ID"], "CM_GRADE_CHRIST_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHRIST"], "CM_GRADE_CHRIST", rtnStrSectionIndex));
            
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHURCH_ID"], "CM_GRADE_CHURCH_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHURCH"], "CM_GRADE_CHURCH", rtnStrSectionIndex));

            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_TXT"], "CM_GRADE_TXT", rtnStrSectionIndex));



            // From here execution mirrors fChristMemberUpdate: a connection from dbConDataHelper,
            // the key bound as @CM_SEQ, one transaction, and rollback with a double-wrapped
            // exception on failure.
            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fbCommand = conn.CreateCommand() as FbCommand;
            fbCommand.CommandType = CommandType.Text;
            fbCommand.CommandText = string.Format("{0} {1} {2} "
                                                                    , str_SQLCommandText
                                                                    , sbSqlColumnValue.ToString()
                                                                    , sbSqlWhere.ToString()
                            );
            fbCommand.Parameters.AddWithValue("@CM_SEQ", argRow["CM_SEQ"]);
            try
            {
                // Must precede BeginTransaction for the same reason as in the full update.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                FbTransaction transaction = conn.BeginTransaction() as FbTransaction;
                fbCommand.Transaction = transaction;
                try
                {
                    fbCommand.ExecuteNonQuery();
                    transaction.Commit();
                    intRtnValue = 1;



                }
                catch (Exception ex1)
                {
                    // Nulling both references here keeps the finally block from disposing them a
                    // second time.
                    transaction.Rollback();
                    fbCommand.Dispose();
                    fbCommand = null;
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                    throw new Exception(ex1.Message, ex1);
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including SQL errors, is reported with the
                // database-setup message and the original text.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCommand != null)
                {
                    fbCommand.Dispose();
                    fbCommand = null;
                }
                if (conn != null)
                {
                    // The connection is closed only when it is still open, then always disposed.
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }

            }


            // Only reached after a commit, so this returns 1.
            return intRtnValue;

        }



        /// <summary>
        /// Updates only the modification time and the duty and position columns of the row with
        /// argRow's CM_SEQ. It follows the same steps as the grade update: validate, build the SET
        /// list, run in one transaction, and return 1 or throw.
        /// </summary>
        protected internal int fChristMember_DutyUpdate(DataRow argRow)
        {
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.[E030030]");
            }
            // Without a usable CM_SEQ the update would have no target row, so it is refused before
            // any SQL is built.
            if (argRow["CM_SEQ"] == null ||
                argRow["CM_SEQ"] == DBNull.Value ||
                string.IsNullOrWhiteSpace(argRow["CM_SEQ"].ToString()))
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }
            

            int intRtnValue = -1;

            string str_SQLCommandText = " UPDATE CHRIST_MEMBER SET  ";

            StringBuilder sbSqlColumnValue = new StringBuilder();
            StringBuilder sbSqlWhere = new StringBuilder();

            // CM_MODY_DATETIME again comes first and takes this single space; every duty and
            // position column after it gets ' , '.
            string rtnStrSectionIndex = " ";
            
            
            sbSqlWhere.Append(" WHERE (CM_SEQ = @CM_SEQ) ");



            sbSqlColumnValue.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_MODY_DATETIME"], "CM_MODY_DATETIME", rtnStrSectionIndex));
            rtnStrSectionIndex = " , ";


            // Only the duty, position and their text columns are set, so any other member data in
            // argRow is left out of the statement.
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY"], "CM_DUTY", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_POSITION"], "CM_POSITION", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_DUTY_DATE"], "CM_DUTY_DATE", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHRIST_ID"], "CM_DUTY_CHRIST_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHRIST"], "CM_DUTY_CHRIST", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHURCH_ID"], "CM_DUTY_CHURCH_ID", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHURCH"], "CM_DUTY_CHURCH", rtnStrSectionIndex));
            
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_TXT"], "CM_DUTY_TXT", rtnStrSectionIndex));
            sbSqlColumnValue.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POSITION_TXT"], "CM_POSITION_TXT", rtnStrSectionIndex));


            // Connection, command text and key binding follow the same pattern as the other two
            // updates.
            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fbCommand = conn.CreateCommand() as FbCommand;
            fbCommand.CommandType = CommandType.Text;
            fbCommand.CommandText = string.Format("{0} {1} {2} "
                                                                    , str_SQLCommandText
                                                                    , sbSqlColumnValue.ToString()
                                                                    , sbSqlWhere.ToString()
                            );
            fbCommand.Parameters.AddWithValue("@CM_SEQ", argRow["CM_SEQ"]);
            try
            {
                // Must run before BeginTransaction, which needs the connection open.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                FbTransaction transaction = conn.BeginTransaction() as FbTransaction;
                fbCommand.Transaction = transaction;
                try
                {
                    fbCommand.ExecuteNonQuery();
                    transaction.Commit();
                    intRtnValue = 1;

                }
                catch (Exception ex1)
                {
                    // Rollback and disposal happen before the rethrow, and the nulled references
                    // keep the finally block from touching them again.
                    transaction.Rollback();
                    fbCommand.Dispose();
                    fbCommand = null;
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                    throw new Exception(ex1.Message, ex1);
                }
            }
            catch (Exception ex)
            {
                // Wraps every failure from the try, SQL errors included, with the database-setup
                // message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCommand != null)
                {
                    fbCommand.Dispose();
                    fbCommand = null;
                }
                if (conn != null)
                {
                    // The connection is closed only if it is not already closed, then disposed.
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }

            }


            // Only reached after a commit, so this returns 1.
            return intRtnValue;

        }


        /// <summary>
        /// Returns -1 for every input, null included, without reading argRow or opening a
        /// connection.
        /// </summary>
        protected internal int fChristMember_FAMILY_PARTHER(DataRow argRow)
        {
            return -1;

        }



    }
}
