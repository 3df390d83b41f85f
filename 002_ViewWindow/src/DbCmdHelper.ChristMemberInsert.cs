/*
 * Checks member codes and inserts new member rows in the CHRIST_MEMBER table over a Firebird
 * connection, as part of the shared database helper class. fChristMember_AddedCodeToCM_SEQ runs a
 * parameterized lookup by code and reports whether that code already belongs to a different
 * member, and fChristMemberInsert builds one INSERT ... RETURNING statement from a DataRow and
 * returns the new CM_SEQ. Both methods follow the same sequence: get a connection from
 * dbConDataHelper, pass it to CommUtility.fClose_mSystem_DbConnect, run one command inside its own
 * transaction, commit or roll back, then dispose the command and close the connection in finally.
 * Any failure inside the try reaches the caller wrapped under one fixed message prefix.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Windows.Controls;


namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region Protected, Friend Function Part

        /// <summary>
        /// Returns true only when a CHRIST_MEMBER row with the given code exists and its CM_SEQ
        /// differs from argCM_SEQ. It returns false when no row has the code, or when the code
        /// belongs to the member identified by argCM_SEQ. An edit of an existing member therefore
        /// does not count its own code as taken.
        /// </summary>
        protected internal bool fChristMember_AddedCodeToCM_SEQ(string argCheckCode, string argCM_SEQ)
        {
            #region Validation

            // A null code, or one that is empty or whitespace once single quotes are removed,
            // throws before any database work. For example, "''" is rejected because nothing
            // remains after the quotes are stripped.
            if (argCheckCode == null || string.IsNullOrWhiteSpace(argCheckCode.Replace("'", "")))
            {
                throw new Exception("성도의 교번이 입력되지 않았습니다.");
            }

            // The same rule applies to the sequence argument. It is only validated here, and its
            // quotes are not removed.
            if (argCM_SEQ == null || string.IsNullOrWhiteSpace(argCM_SEQ.Replace("'", "")))
            {
                throw new Exception("성도의 인덱스번호가 입력되지 않았습니다.");
            }

            // Only the code is stripped of quotes before it is bound as a parameter, so a code
            // such as "A'01" is looked up as "A01".
            argCheckCode = argCheckCode.Replace("'", "");

            #endregion

            // The code is passed through the @CM_CODE parameter rather than concatenated into the
            // SQL text. Only the CM_SEQ column is selected, because the result is compared with
            // argCM_SEQ.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT CM_SEQ");
            sbSql.Append(" FROM CHRIST_MEMBER ");
            sbSql.Append(" WHERE CM_CODE = @CM_CODE");

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dbCmd = dbCon.CreateCommand();
            dbCmd.CommandType = CommandType.Text;
            dbCmd.CommandText = sbSql.ToString();
            dbCmd.Parameters.AddWithValue("@CM_CODE", argCheckCode);

            // Stays false unless a matching row belonging to another member is found, so any path
            // that does not set it reports the code as free.
            bool blIsRow = false;

            try
            {
                //DB connection을 한번에 많이 사용하면 에러가 발생하여 사용후 close 시킴
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                // The single read runs in its own transaction, which is committed before the
                // result is examined. The comparison below therefore needs no open database
                // resources.
                FbTransaction dbTran = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTran;

                try
                {
                    object objResult = null;

                    // ExecuteScalar yields the first column of the first row, or null when no row
                    // matches. If several rows share the code, only the first one returned is
                    // compared.
                    objResult = dbCmd.ExecuteScalar();

                    dbTran.Commit();

                    // No row, or a row whose CM_SEQ is DBNull (its ToString is empty), means no
                    // other member holds the code.
                    if (objResult == null || string.IsNullOrWhiteSpace(objResult.ToString()))
                    {
                        blIsRow = false;
                    }
                    else
                    {
                        // The comparison is on strings, so argCM_SEQ must be written the way the
                        // database value prints. For example, if code "A01" is stored with CM_SEQ
                        // 15, passing "15" gives false and "20" gives true, while "015" would also
                        // give true.
                        if (objResult.ToString() == argCM_SEQ.ToString())
                            blIsRow = false;
                        else
                            blIsRow = true;
                    }
                }
                catch (Exception exTran)
                {
                    // Rolls back the read and rethrows with the original message, keeping the
                    // original exception as the inner exception. The outer catch then adds its
                    // prefix.
                    dbTran.Rollback();
                    throw new Exception(exTran.Message, exTran);
                }
            }
            catch (Exception exDb)
            {
                // Every failure inside the try is rethrown with the same fixed message prefix,
                // including query errors and rollbacks, not just connection setup problems.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exDb.Message, exDb);
            }
            finally
            {
                // Cleanup runs on success and on failure, so no command or connection outlives the
                // call.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                    dbCmd = null;
                }

                if (dbCon != null)
                {
                    // Closes the connection only if it is not already closed, then disposes it
                    // either way.
                    if (dbCon.State != ConnectionState.Closed)
                    {
                        dbCon.Close();
                    }

                    dbCon.Dispose();
                    dbCon = null;
                }
            }


            return blIsRow;
        }

        /// <summary>
        /// Inserts one member built from argRow and returns the CM_SEQ the database assigned, or -1
        /// if the statement returned nothing. Values are rendered into the SQL text by the
        /// CommUtility helpers, and each helper is chosen by column type: string, int, date,
        /// datetime or bool. The new key comes from SEQ_CHRIST_MEMBER and is read back through
        /// RETURNING.
        /// </summary>
        protected internal long fChristMemberInsert(DataRow argRow)
        {
            #region Validation

            // A null row throws at once. Indexing a DataRow by a column name its table lacks
            // throws, and that happens before the try below, so the row's table must contain every
            // column named in this method.
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }

            #endregion

            // -1 is the result when ExecuteScalar returns null.
            long longRowID = -1;

            // These pieces are joined at the end into INSERT INTO CHRIST_MEMBER (columns) VALUES
            // (values) RETURNING CM_SEQ.
            string str = " INSERT INTO CHRIST_MEMBER ";
            string valueStr = " VALUES ";
            string seqStr = " RETURNING CM_SEQ ";
            string commaStr = " , ";

            // sbTemp collects column names and sbTemp1 collects the matching value expressions.
            // Every append to one must be paired with an append to the other in the same order, or
            // values land in the wrong columns.
            StringBuilder sbTemp = new StringBuilder();
            StringBuilder sbTemp1 = new StringBuilder();

            // CM_SEQ is the first entry in both lists, so it has no leading separator. Every later
            // entry starts with commaStr. Its value is drawn from the SEQ_CHRIST_MEMBER sequence,
            // not from the row.
            sbTemp.Append(" CM_SEQ");
            sbTemp1.Append(" NEXT VALUE FOR SEQ_CHRIST_MEMBER");

            sbTemp.Append(commaStr + "CM_CODE");
            // A missing, DBNull or blank code is written as the literal NULL, with the same
            // leading separator, which keeps the value list aligned with the column list.
            if (argRow["CM_CODE"] != null 
                && argRow["CM_CODE"] != System.DBNull.Value
                && !string.IsNullOrWhiteSpace(argRow["CM_CODE"].ToString())
                )
                sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CODE"], commaStr));
            else
                sbTemp1.Append(string.Format("{0} NULL ", commaStr));
            // The two timestamp columns are added only when fDataDbNullToEmpty returns false for
            // them. When they are left out, the column name and value are both skipped, so the
            // database fills those columns itself.
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_REGISTER_DATETIME"]) == false)
            {
                sbTemp.Append(commaStr + "CM_REGISTER_DATETIME");
                sbTemp1.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_REGISTER_DATETIME"], commaStr));
            }
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_MODY_DATETIME"]) == false)
            {
                sbTemp.Append(commaStr + "CM_MODY_DATETIME");
                sbTemp1.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CM_MODY_DATETIME"], commaStr));
            }
            // From here the columns are always listed. Whether a null or empty value becomes NULL
            // or some other literal is decided inside each CommUtility helper.
            sbTemp.Append(commaStr + "CM_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_NAME_FAST");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME_FAST"], commaStr));
            sbTemp.Append(commaStr + "CM_NAME_LAST");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_NAME_LAST"], commaStr));
            sbTemp.Append(commaStr + "CM_GENDER");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GENDER"], commaStr));
            sbTemp.Append(commaStr + "CM_BIRTHDAYN");
            // Birthday, code, type and count-like columns use the int helper, while names, phone
            // parts, postcodes and addresses use the string helper.
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BIRTHDAYN"], commaStr));
            sbTemp.Append(commaStr + "CM_BIRTHDAY_CODE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BIRTHDAY_CODE"], commaStr));
            sbTemp.Append(commaStr + "CM_BIRTHDAY_TYPE");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_BIRTHDAY_TYPE"], commaStr));
            sbTemp.Append(commaStr + "CM_TEL_NO");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TEL_NO"], commaStr));
            sbTemp.Append(commaStr + "CM_HP_NO_F");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_F"], commaStr));
            sbTemp.Append(commaStr + "CM_HP_NO_M");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_M"], commaStr));
            sbTemp.Append(commaStr + "CM_HP_NO_L");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HP_NO_L"], commaStr));
            sbTemp.Append(commaStr + "CM_POST_ZONECODE");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_ZONECODE"], commaStr));
            sbTemp.Append(commaStr + "CM_POST_NO_F");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_NO_F"], commaStr));
            sbTemp.Append(commaStr + "CM_POST_NO_L");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POST_NO_L"], commaStr));
            sbTemp.Append(commaStr + "CM_ADDRESS");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADDRESS"], commaStr));
            sbTemp.Append(commaStr + "CM_STREET");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_STREET"], commaStr));
            sbTemp.Append(commaStr + "CM_ADDRESS_BUNJI");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADDRESS_BUNJI"], commaStr));
            sbTemp.Append(commaStr + "CM_EMAIL_ID");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EMAIL_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_EMAIL_DOMAIN");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EMAIL_DOMAIN"], commaStr));
            sbTemp.Append(commaStr + "CM_MEMO");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MEMO"], commaStr));
            sbTemp.Append(commaStr + "CM_RESIDENCE_TYPE");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_RESIDENCE_TYPE"], commaStr));
            sbTemp.Append(commaStr + "CM_RESIDENCE_TYPE_CODE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_RESIDENCE_TYPE_CODE"], commaStr));
            sbTemp.Append(commaStr + "CM_HAVE_CAR");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HAVE_CAR"], commaStr));
            sbTemp.Append(commaStr + "CM_HAVE_CAR_NUMBER");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_HAVE_CAR_NUMBER"], commaStr));
            sbTemp.Append(commaStr + "CM_HAVE_CAR_TYPE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_HAVE_CAR_TYPE"], commaStr));
            sbTemp.Append(commaStr + "CM_MARRIED");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MARRIED"], commaStr));
            sbTemp.Append(commaStr + "CM_MARRED_DATE");
            // Calendar-date columns use fDataDbDateToSqlValue, while the register and modify
            // timestamps above use the datetime helper, so each column is rendered in the format
            // its helper produces.
            sbTemp1.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_MARRED_DATE"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_EDU"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU_YEAR");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_YEAR"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU_MONTH");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_MONTH"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU_DATE");
            sbTemp1.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_EDU_DATE"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU_SCHOOL_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_SCHOOL_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_EDU_SPECIALTY");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_SPECIALTY"], commaStr));
            sbTemp.Append(commaStr + "CM_REGSTER_REASON");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_REGSTER_REASON"], commaStr));
            sbTemp.Append(commaStr + "CM_REGSTER_REASON_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_REGSTER_REASON_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_REGSTER_GUIDE_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_REGSTER_GUIDE_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_REGSTER_GUIDE_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_REGSTER_GUIDE_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_PREVIOUS_CHURCH_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PREVIOUS_CHURCH_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_PREVIOUS_CHURCH_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_PREVIOUS_CHURCH_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_CAREER_YEAR");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER_YEAR"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_CAREER_MONTH");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER_MONTH"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_CAREER");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_CAREER"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_CAREER_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_CAREER_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_TYPE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_JOB_TYPE"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_DUTY");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_JOB_DUTY"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_COMPANY_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_COMPANY_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_MEMO");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_MEMO"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_TEL_NO");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_TEL_NO"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_EMAIL_ID");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_EMAIL_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_EMAIL_DOMAIN");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_EMAIL_DOMAIN"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_POST_NO_F");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_POST_NO_F"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_POST_NO_L");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_POST_NO_L"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_ADDRESS");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_ADDRESS"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_STREET");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_STREET"], commaStr));
            sbTemp.Append(commaStr + "CM_TYPE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_TYPE"], commaStr));
            sbTemp.Append(commaStr + "CM_TYPE_SUB");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_TYPE_SUB"], commaStr));
            sbTemp.Append(commaStr + "CM_STATUS");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_STATUS"], commaStr));
            sbTemp.Append(commaStr + "CM_GIFT");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GIFT"], commaStr));
            sbTemp.Append(commaStr + "CM_MANAGE_PASTOR");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_MANAGE_PASTOR"], commaStr));
            sbTemp.Append(commaStr + "CM_MANAGE_PASTOR_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_MANAGE_PASTOR_ID"], commaStr));
            // The consent, manager and deleted flags follow the same optional pattern as the
            // timestamps. A flag for which fDataDbNullToEmpty returns true is left out of the
            // statement entirely rather than written as a value.
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_AGREE_EMAIL"]) == false)
            {
                sbTemp.Append(commaStr + "CM_AGREE_EMAIL");
                sbTemp1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_AGREE_EMAIL"], commaStr));
            }
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_AGREE_SMS"]) == false)
            {
                sbTemp.Append(commaStr + "CM_AGREE_SMS");
                sbTemp1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_AGREE_SMS"], commaStr));
            }
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_IS_MANAGER"]) == false)
            {
                sbTemp.Append(commaStr + "CM_IS_MANAGER");
                sbTemp1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_IS_MANAGER"], commaStr));
            }
            if (CommUtility.fDataDbNullToEmpty(argRow["CM_IS_DELETED"]) == false)
            {
                sbTemp.Append(commaStr + "CM_IS_DELETED");
                sbTemp1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_IS_DELETED"], commaStr));
            }
            // Duty, position and grade each come as an int code paired with a related id, name and
            // date. Every part is written, and the helper decides how an empty part is rendered.
            sbTemp.Append(commaStr + "CM_DUTY");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY"], commaStr));
            sbTemp.Append(commaStr + "CM_POSITION");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_POSITION"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_DATE");
            sbTemp1.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_DUTY_DATE"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_CHRIST_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHRIST_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_CHRIST");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHRIST"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_CHURCH_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_DUTY_CHURCH_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_CHURCH");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_CHURCH"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_DATE");
            sbTemp1.Append(CommUtility.fDataDbDateToSqlValue(argRow["CM_GRADE_DATE"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_CHRIST_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHRIST_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_CHRIST");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHRIST"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_CHURCH_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_GRADE_CHURCH_ID"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_CHURCH");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_CHURCH"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_HOLD_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_HOLD_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_HOLD_CODE");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_HOLD_CODE"], commaStr));
            sbTemp.Append(commaStr + "CM_CHRIST_FAMILY_RELATION");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_CHRIST_FAMILY_RELATION"], commaStr));
            sbTemp.Append(commaStr + "CM_BANABA_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_BANABA_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_BANABA_CM_ID");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_BANABA_CM_ID"], commaStr));
            // The _TXT columns store display text beside the int codes above. Both are written as
            // given, and nothing here checks that they agree.
            sbTemp.Append(commaStr + "CM_EDU_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_EDU_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_GRADE_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GRADE_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_DUTY_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_DUTY_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_POSITION_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_POSITION_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_TYPE_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_TYPE_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_JOB_DUTY_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_JOB_DUTY_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_TYPE_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TYPE_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_TYPE_SUB_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_TYPE_SUB_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_STATUS_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_STATUS_TXT"], commaStr));
            sbTemp.Append(commaStr + "CM_GIFT_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_GIFT_TXT"], commaStr));
            
            sbTemp.Append(commaStr + "CM_CHRIST_FAMILY_RELATION_TXT");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_CHRIST_FAMILY_RELATION_TXT"], commaStr));

            // With no family master in the row, the value becomes GEN_ID(SEQ_CHRIST_MEMBER,0). A
            // step of 0 reads the sequence's current value without advancing it. Only the NEXT
            // VALUE FOR used for CM_SEQ advances the sequence in this statement.
            if (argRow["CM_FAMILY_MASTER_CM_SEQ"] == null || argRow["CM_FAMILY_MASTER_CM_SEQ"] == System.DBNull.Value)
            {
                sbTemp.Append(commaStr + "CM_FAMILY_MASTER_CM_SEQ");
                sbTemp1.Append(string.Format("{0}GEN_ID(SEQ_CHRIST_MEMBER,0)", commaStr));
            }
            else
            {
                // A given family master key is written through the int helper like the other id
                // columns.
                sbTemp.Append(commaStr + "CM_FAMILY_MASTER_CM_SEQ");
                sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_MASTER_CM_SEQ"], commaStr));
            }

            // The partner and in/out history columns are always written, using the int or string
            // helper according to their type.
            sbTemp.Append(commaStr + "CM_FAMILY_PARTHER_CM_SEQ");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_PARTHER_CM_SEQ"], commaStr));
            sbTemp.Append(commaStr + "CM_FAMILY_PARTHER_CM_NAME");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_FAMILY_PARTHER_CM_NAME"], commaStr));
            sbTemp.Append(commaStr + "CM_FAMILY_INOUT_HISTORY");
            sbTemp1.Append(CommUtility.fDataDbIntToSqlValue(argRow["CM_FAMILY_INOUT_HISTORY"], commaStr));

            // The four spare text columns are always written as strings.
            sbTemp.Append(commaStr + "CM_ADD_VAR1");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR1"], commaStr));
            sbTemp.Append(commaStr + "CM_ADD_VAR2");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR2"], commaStr));
            sbTemp.Append(commaStr + "CM_ADD_VAR3");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR3"], commaStr));
            sbTemp.Append(commaStr + "CM_ADD_VAR4");
            sbTemp1.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_ADD_VAR4"], commaStr));
            // Unlike the optional flags above, CM_ISCHRIST is always listed, so the bool helper
            // decides its value even when the row holds DBNull.
            sbTemp.Append(commaStr + "CM_ISCHRIST");
            sbTemp1.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CM_ISCHRIST"], commaStr));

            FbConnection dbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dbCmd = dbCon.CreateCommand();
            dbCmd.CommandType = CommandType.Text;
            // The final text has the form " INSERT INTO CHRIST_MEMBER ( CM_SEQ , CM_CODE , ...)
            // VALUES ( NEXT VALUE FOR SEQ_CHRIST_MEMBER , ...) RETURNING CM_SEQ ". It carries no
            // parameters, because every value is already rendered into it.
            dbCmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}"
                                            , str, sbTemp.ToString(), valueStr, sbTemp1.ToString(), seqStr);

            try
            {
                //DB connection을 한번에 많이 사용하면 에러가 발생하여 사용후 close 시킴
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                // The insert runs in its own transaction, so either the whole row is stored or
                // none of it is.
                FbTransaction dbTran = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTran;

                try
                {
                    // Because of RETURNING CM_SEQ, ExecuteScalar yields the key assigned to the
                    // new row.
                    var objTemp = dbCmd.ExecuteScalar();

                    // The boxed result is unboxed directly to long, so it must already be a 64-bit
                    // integer. A null result leaves longRowID at -1.
                    if (objTemp != null) longRowID = (long)objTemp;

                    // The key is read before the commit, and a failed commit still goes through
                    // the rollback path below.
                    dbTran.Commit();
                }
                catch (Exception exTran)
                {
                    // Rolls back the insert and rethrows with the original message and inner
                    // exception, and the outer catch then adds its prefix.
                    dbTran.Rollback();
                    throw new Exception(exTran.Message, exTran);
                }
            }
            catch (Exception exDb)
            {
                // All failures reach the caller with the same fixed prefix, whatever their cause,
                // including SQL errors from values rendered by the helpers.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exDb.Message, exDb);
            }
            finally
            {
                // Disposes the command, then closes the connection only if it is not already
                // closed, and disposes it on every path.
                if (dbCmd != null)
                {
                    dbCmd.Dispose();
                    dbCmd = null;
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

            // Returns the new CM_SEQ, or -1 when the statement returned no value.
            return longRowID;
        }

        #endregion
    }
}
