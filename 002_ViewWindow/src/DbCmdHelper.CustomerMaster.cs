/*
 * Reads and writes the single CUSTOMER_MEMBER row whose SEQ is 0 in a Firebird database, checks
 * login values against that row, resynchronises the CHRIST_MEMBER sequence and checks
 * CHRIST_MEMBER codes for duplicates. Every method has the same shape: build SQL text, take a
 * connection from dbConDataHelper, call CommUtility before opening a transaction, run the command,
 * commit or roll back, and dispose the command and connection in finally. A failure inside the
 * transaction is rolled back and rethrown with the same message. The outer catch then wraps it
 * again with a database-settings message, so callers see that prefix on every error. The update
 * method builds its SET list only from arguments that are non-null, so callers pass null for any
 * column they want left unchanged.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

//FireBird
using FirebirdSql.Data.FirebirdClient;
//MSSQL
using System.Data.SqlClient;
//Office
//Reporting
using ChurchManager.Library;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region Insert/Update Type Query

        /// <summary>
        /// 업체, 담당자, 기관, 로그인 정보의 수정
        /// </summary>
        internal bool mCustomer_Master_Update(
            Library.App_Member_CropInfo arg_CropInfo,
            Library.App_Member_ManagerInfo arg_ManagerInfo,
            Library.App_Member_SiteInfo arg_SiteInfo, 
            String argC_EMAIL_ID,
            String argC_PASSWD,
            String argC_WEB_PASSWD,
            bool? isAutoLogin,
            bool? isRegist,
            bool? isCanUsed
            )
        {
            // Base statement only; the SET fragments and the WHERE clause are joined onto it when
            // CommandText is built further down.
            string StrSql = @" UPDATE CUSTOMER_MEMBER SET  ";


            // sbSet collects "COLUMN = @PARAM" fragments and setParams collects the matching
            // FbParameter objects in the same order; both grow only for inputs that are non-null.
            System.Text.StringBuilder sbSet = new System.Text.StringBuilder();
            System.Text.StringBuilder sbWhere = new System.Text.StringBuilder();

            // Holds the image column name when an image update was requested; a non-empty value
            // later adds the binary parameter, which is not put into setParams like the string
            // values.
            String imageUpd = "";

            System.Collections.Generic.List<FbParameter> setParams = new System.Collections.Generic.List<FbParameter>();

            // Separator state for the SET list: it starts as a space and every appended fragment
            // sets it to ", ", so only the second and later fragments get a comma. Example: with
            // only c_name and CeoName given, sbSet becomes " C_NAME = @C_NAME, C_C EO = @C_CEO".
            String COMMA = " ";

            // Every statement in this file that touches CUSTOMER_MEMBER filters on SEQ = 0, so the
            // table is used as a one-row store.
            sbWhere.Append(string.Format(" WHERE ( SEQ = 0 ) ")); 


            #region [ 업체기본설정 ]
            // A null arg_CropInfo skips the whole company group, including the image, which also
            // keeps the later image branch from reading arg_CropInfo.
            if (arg_CropInfo != null)
            {
                #region [ C_NAME ]
                // Null means "leave the column unchanged"; an empty string is still written, as an
                // empty value, because Trim keeps it non-null. The same rule and the same Trim
                // apply to every string field below.
                if (arg_CropInfo.c_name != null)
                {
                    sbSet.Append(string.Format("{0}C_NAME = @C_NAME", COMMA));
                    setParams.Add(new FbParameter("@C_NAME", FbDbType.VarChar) { Value = arg_CropInfo.c_name.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_CEO ]
                if (arg_CropInfo.CeoName != null)
                {
                    sbSet.Append(string.Format("{0}C_CEO = @C_CEO", COMMA));
                    setParams.Add(new FbParameter("@C_CEO", FbDbType.VarChar) { Value = arg_CropInfo.CeoName.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_NUMBER ]
                if (arg_CropInfo.c_number != null)
                {
                    sbSet.Append(string.Format("{0}C_NUMBER = @C_NUMBER", COMMA));
                    setParams.Add(new FbParameter("@C_NUMBER", FbDbType.VarChar) { Value = arg_CropInfo.c_number.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_BIZTYPE ]
                if (arg_CropInfo.c_bizType != null)
                {
                    sbSet.Append(string.Format("{0}C_BIZTYPE = @C_BIZTYPE", COMMA));
                    setParams.Add(new FbParameter("@C_BIZTYPE", FbDbType.VarChar) { Value = arg_CropInfo.c_bizType.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_BIZCLASS ]
                if (arg_CropInfo.c_bizClass != null)
                {
                    sbSet.Append(string.Format("{0}C_BIZCLASS = @C_BIZCLASS", COMMA));
                    setParams.Add(new FbParameter("@C_BIZCLASS", FbDbType.VarChar) { Value = arg_CropInfo.c_bizClass.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_ADDRESS ]
                if (arg_CropInfo.c_address != null)
                {
                    sbSet.Append(string.Format("{0}C_ADDRESS = @C_ADDRESS", COMMA));
                    setParams.Add(new FbParameter("@C_ADDRESS", FbDbType.VarChar) { Value = arg_CropInfo.c_address.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_TEL_NO ]
                if (arg_CropInfo.Telephone != null)
                {
                    sbSet.Append(string.Format("{0}C_TEL_NO = @C_TEL_NO", COMMA));
                    setParams.Add(new FbParameter("@C_TEL_NO", FbDbType.VarChar) { Value = arg_CropInfo.Telephone.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_EMAIL ]
                if (arg_CropInfo.c_email != null)
                {
                    // The company e-mail is stored in C_ADDON_VAR1, the column
                    // mCustomer_Master_Select reads back into argRow["C_ADDON_VAR1"].
                    sbSet.Append(string.Format("{0}C_ADDON_VAR1 = @C_ADDON_VAR1", COMMA));
                    setParams.Add(new FbParameter("@C_ADDON_VAR1", FbDbType.VarChar) { Value = arg_CropInfo.c_email.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_IMAGE_BM ]
                // The image is driven by the c_image_bm_update flag instead of a null check, so a
                // flag with a null c_image_bm clears the column to DBNull further down.
                if (arg_CropInfo.c_image_bm_update)
                {
                    sbSet.Append(string.Format("{0}C_IMAGE_BM = @C_IMAGE_BM", COMMA));
                    COMMA = ", ";

                    // Only the column name is remembered here; the binary parameter itself is
                    // added after the command exists.
                    imageUpd = "C_IMAGE_BM";
                }
                #endregion
            }
            #endregion

            #region [ 담당자설정 ]
            if (arg_ManagerInfo != null)
            {
                #region [ C_MANAGER ]
                if (arg_ManagerInfo.m_name != null)
                {
                    sbSet.Append(string.Format("{0}C_MANAGER = @C_MANAGER", COMMA));
                    setParams.Add(new FbParameter("@C_MANAGER", FbDbType.VarChar) { Value = arg_ManagerInfo.m_name.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_DUTY ]
                // m_duty is written twice, to C_DUTY here and to C_M_DUTY in the block below, so
                // both columns receive the same trimmed value.
                if (arg_ManagerInfo.m_duty != null)
                {
                    sbSet.Append(string.Format("{0}C_DUTY = @C_DUTY", COMMA));
                    setParams.Add(new FbParameter("@C_DUTY", FbDbType.VarChar) { Value = arg_ManagerInfo.m_duty.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_M_TEL ]
                if (arg_ManagerInfo.Telephone != null)
                {
                    sbSet.Append(string.Format("{0}C_M_TEL = @C_M_TEL", COMMA));
                    setParams.Add(new FbParameter("@C_M_TEL", FbDbType.VarChar) { Value = arg_ManagerInfo.Telephone.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_M_EMAIL ]
                if (arg_ManagerInfo.m_email != null)
                {
                    sbSet.Append(string.Format("{0}C_M_EMAIL = @C_M_EMAIL", COMMA));
                    setParams.Add(new FbParameter("@C_M_EMAIL", FbDbType.VarChar) { Value = arg_ManagerInfo.m_email.Trim() });
                    COMMA = ", ";
                }
                #endregion
                #region [ C_M_DUTY ]
                if (arg_ManagerInfo.m_duty != null)
                {
                    sbSet.Append(string.Format("{0}C_M_DUTY = @C_M_DUTY", COMMA));
                    setParams.Add(new FbParameter("@C_M_DUTY", FbDbType.VarChar) { Value = arg_ManagerInfo.m_duty.Trim() });
                    COMMA = ", ";
                }
                #endregion
            }
            #endregion

            #region [ 기관설정 ]
            if (arg_SiteInfo != null)
            {
                #region [ C_SITE_ID ]
                if (arg_SiteInfo.c_site_id != null)
                {
                    // Site id and site password go into the generic columns C_ADDON_VAR2 and
                    // C_ADDON_VAR3.
                    sbSet.Append(string.Format("{0}C_ADDON_VAR2 = @C_ADDON_VAR2", COMMA));
                    setParams.Add(new FbParameter("@C_ADDON_VAR2", FbDbType.VarChar) { Value = arg_SiteInfo.c_site_id.Trim() });
                    COMMA = ", ";
                }
                #endregion

                #region [ C_SITE_PASS ]
                if (arg_SiteInfo.c_site_pass != null)
                {
                    sbSet.Append(string.Format("{0}C_ADDON_VAR3 = @C_ADDON_VAR3", COMMA));
                    setParams.Add(new FbParameter("@C_ADDON_VAR3", FbDbType.VarChar) { Value = arg_SiteInfo.c_site_pass.Trim() });
                    COMMA = ", ";
                }
                #endregion
            }
            #endregion

            #region [ E-MAIL / PWD ]
            #region [ C_EMAIL_ID ]
            // Email ID and both passwords are trimmed and then stored; mCustomer_Master_CheckID
            // and mCustomer_Master_CheckID_PWD compare their arguments against these columns
            // without trimming.
            if (argC_EMAIL_ID != null)
            {
                argC_EMAIL_ID = argC_EMAIL_ID.Trim();
                sbSet.Append(string.Format("{0}C_EMAIL_ID = @C_EMAIL_ID", COMMA));
                setParams.Add(new FbParameter("@C_EMAIL_ID", FbDbType.VarChar) { Value = argC_EMAIL_ID });
                COMMA = ", ";
            }
            #endregion
            #region [ C_PASSWD ]
            if (argC_PASSWD != null)
            {
                argC_PASSWD = argC_PASSWD.Trim();
                sbSet.Append(string.Format("{0}C_PASSWD = @C_PASSWD", COMMA));
                setParams.Add(new FbParameter("@C_PASSWD", FbDbType.VarChar) { Value = argC_PASSWD });
                COMMA = ", ";
            }
            #endregion
            #region [ C_WEB_PASSWD ]
            if (argC_WEB_PASSWD != null)
            {
                argC_WEB_PASSWD = argC_WEB_PASSWD.Trim();
                sbSet.Append(string.Format("{0}C_WEB_PASSWD = @C_WEB_PASSWD", COMMA));
                setParams.Add(new FbParameter("@C_WEB_PASSWD", FbDbType.VarChar) { Value = argC_WEB_PASSWD });
                COMMA = ", ";
            }
            #endregion
            #endregion

            #region [ 자동시작 여부 / 등록해제 / true /false ]
            // isAutoLogin gates all three flags. When it is null, isRegist and isCanUsed are
            // ignored even if set. When it is non-null, all three columns are written as literal 1
            // or 0.
            if (isAutoLogin != null)
            {

                #region [ AUTOLOGIN ]
                if ((bool)isAutoLogin)
                {
                    // Only the {0} placeholder is used; the extra empty-string argument has no
                    // effect on the text.
                    sbSet.Append(string.Format("{0}C_ADDON_BOL1 = 1", COMMA, ""));
                }
                else
                {
                    sbSet.Append(string.Format("{0}C_ADDON_BOL1 = 0", COMMA, ""));
                }
                // COMMA is set once here, because the two fragments that follow depend on it
                // already being ", ".
                COMMA = ", ";
                #endregion

                #region [ 등록해제]
                // The comparison with true makes a null isRegist store 0, the same as false;
                // isCanUsed below follows the same rule.
                if (isRegist == true)
                {
                    sbSet.Append(string.Format("{0}C_IS_REGSTED = 1", COMMA, ""));
                }
                else
                {
                    sbSet.Append(string.Format("{0}C_IS_REGSTED = 0", COMMA, ""));
                }
                #endregion

                #region [ 사용여부 ]
                if (isCanUsed == true)
                {
                    sbSet.Append(string.Format("{0}C_CAN_USED = 1", COMMA, ""));
                }
                else
                {
                    sbSet.Append(string.Format("{0}C_CAN_USED = 0", COMMA, ""));
                }
                #endregion
            }
            #endregion

            // Stays -1 unless ExecuteNonQuery runs and returns a row count.
            int rtn = -1;

            // The `as` cast yields null if the helper returns a connection that is not a Firebird
            // one; CreateCommand would then throw before the try block is entered.
            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            // Example result: " UPDATE CUSTOMER_MEMBER SET   C_NAME = @C_NAME  WHERE ( SEQ = 0 )
            // ". If no argument supplied a column, sbSet is empty, so callers must supply at least
            // one value for the statement to have a SET list.
            SqlCmd.CommandText = string.Format ( "{0} {1} {2} ", StrSql, sbSet.ToString(), sbWhere.ToString());
            foreach (FbParameter setParam in setParams)
            {
                SqlCmd.Parameters.Add(setParam);
            }
            

                
            // arg_CropInfo is known to be non-null here, because imageUpd is only set inside its
            // block.
            if (!string.IsNullOrEmpty(imageUpd))
            {
                SqlCmd.Parameters.Add("@C_IMAGE_BM", FbDbType.Binary);
                if (arg_CropInfo.c_image_bm == null)
                {
                    SqlCmd.Parameters["@C_IMAGE_BM"].Value = DBNull.Value;
                }
                else
                {
                    SqlCmd.Parameters["@C_IMAGE_BM"].Value = arg_CropInfo.c_image_bm;
                }
            }
            #region [ TRY ~ FINALLY ]
            // The outer try/finally makes sure the command and connection are disposed whether the
            // update succeeds or any catch rethrows.
            try
            {
                #region [ Execution of SQL sentences ]
                // The inner try handles connection and transaction setup; its catch adds the
                // database-settings prefix to anything that escapes, including errors already
                // rethrown by the innermost catch.
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        // The result is the number of rows changed; 0 means there is no
                        // CUSTOMER_MEMBER row with SEQ 0.
                        rtn = SqlCmd.ExecuteNonQuery();

                        // Zero affected rows is turned into an exception so that the rollback runs
                        // and the caller gets an error instead of a silent false.
                        if (rtn == 0)
                        {
                            throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                        }


                        // Job confirmation
                        SqlTran.Commit();
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        // Rethrows with the same message after rollback, keeping the original as
                        // InnerException; the outer catch then adds its prefix.
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    // Every failure reaches the caller with this prefix, both SQL errors and the
                    // "not updated" message above.
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                // Close is called only on a connection that is not already closed, and Dispose
                // runs either way.
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            // This point is reached only after a commit; a zero count has already been thrown
            // above, so rtn holds the positive row count in the normal case.
            if (rtn < 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills argRow with the SEQ 0 customer fields. argRow must already have every column named
        /// in the loop, C_PASSWD included, or the indexer throws and the error comes back wrapped.
        /// Returns 1 whenever it returns normally, because every failure throws instead.
        /// </summary>
        protected internal int mCustomer_Master_Select(DataRow argRow)
        {
            if (argRow == null)
            {
                throw new Exception("가져올 정보가 부족합니다.");
            }

            int reVal = -1;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // C_PASSWD is not selected here; any column added to the copy loop below also has to
            // be added to this list.
            sb.Append(" SELECT SEQ, C_NAME, C_MANAGER, C_DUTY, C_ADDRESS, C_TEL_NO, C_LOGIN_TIME, C_LOGOUT_TIME, C_LEVEL, C_EMAIL_ID, C_WEB_PASSWD, C_SMS_CNT, C_SMS_TEL_NO, C_IS_REGSTED, C_CAN_USED, C_ADDON_VAR1, C_ADDON_BOL1 ");
            sb.Append(" FROM CUSTOMER_MEMBER ");
            sb.Append(" WHERE ( SEQ = 0) ");

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = sb.ToString();
            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        FbDataReader dataReader = SqlCmd.ExecuteReader(CommandBehavior.Default);

                        // Each row read overwrites argRow. The SEQ 0 filter makes one row the
                        // expected case, and with no row argRow is left untouched while the method
                        // still returns 1.
                        while (dataReader.Read())
                        {
                            argRow["SEQ"] = dataReader["SEQ"];
                            argRow["C_NAME"] = dataReader["C_NAME"];
                            argRow["C_MANAGER"] = dataReader["C_MANAGER"];
                            argRow["C_DUTY"] = dataReader["C_DUTY"];
                            argRow["C_ADDRESS"] = dataReader["C_ADDRESS"];
                            argRow["C_TEL_NO"] = dataReader["C_TEL_NO"];
                            argRow["C_LOGIN_TIME"] = dataReader["C_LOGIN_TIME"];
                            argRow["C_LOGOUT_TIME"] = dataReader["C_LOGOUT_TIME"];
                            argRow["C_LEVEL"] = dataReader["C_LEVEL"];
                            argRow["C_EMAIL_ID"] = dataReader["C_EMAIL_ID"];
                            // The password column is cleared instead of copied, so the row never
                            // carries the stored password; C_WEB_PASSWD, in contrast, is copied.
                            argRow["C_PASSWD"] = DBNull.Value;
                            argRow["C_WEB_PASSWD"] = dataReader["C_WEB_PASSWD"];
                            argRow["C_SMS_CNT"] = dataReader["C_SMS_CNT"];
                            argRow["C_SMS_TEL_NO"] = dataReader["C_SMS_TEL_NO"];
                            argRow["C_IS_REGSTED"] = dataReader["C_IS_REGSTED"];
                            argRow["C_CAN_USED"] = dataReader["C_CAN_USED"];
                            argRow["C_ADDON_VAR1"] = dataReader["C_ADDON_VAR1"];
                            argRow["C_ADDON_BOL1"] = dataReader["C_ADDON_BOL1"];

                        }

                        // Job confirmation
                        SqlTran.Commit();

                        // Set only after the commit succeeds, so any exception thrown before this
                        // point leaves reVal at -1 and is rethrown.
                        reVal = 1;

                        // The reader is closed after the commit, and only on this success path.
                        if (!dataReader.IsClosed)
                        {
                            dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            return reVal;
        }

        /// <summary>
        /// Returns true if the SEQ 0 customer row has this email ID. Null throws; an empty string
        /// is still queried.
        /// </summary>
        protected internal bool mCustomer_Master_CheckID(string argEmailID)
        {
            if (argEmailID == null )
            {
                throw new Exception("가져올 정보가 부족합니다.");
            }
            bool bReval = false;


            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(" SELECT C_EMAIL_ID ");
            sb.Append(" FROM CUSTOMER_MEMBER ");
            // The email value is passed as a parameter, not pasted into the SQL text.
            sb.Append(" WHERE ( SEQ = 0) AND C_EMAIL_ID = @C_EMAIL_ID");

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = sb.ToString();
            SqlCmd.Parameters.Add("@C_EMAIL_ID", FbDbType.VarChar).Value = argEmailID;
            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        object rtn = DBNull.Value;
                        // ExecuteScalar returns the first column of the first row: null when no
                        // row matches and DBNull when the matched column is NULL.
                        rtn = SqlCmd.ExecuteScalar();


                        // Job confirmation
                        SqlTran.Commit();

                        // True only for a non-blank returned value, so a matching row whose
                        // C_EMAIL_ID is whitespace still counts as no match.
                        if (rtn != null && rtn != DBNull.Value && !string.IsNullOrWhiteSpace(rtn.ToString()))
                        {
                            bReval = true;
                        }

                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            return bReval;
        }

        /// <summary>
        /// Returns true when both the email ID and the password equal the stored SEQ 0 values. Both
        /// arguments are compared exactly as given, while the update methods trim values before
        /// storing them, so an argument with surrounding spaces will not match.
        /// </summary>
        protected internal bool mCustomer_Master_CheckID_PWD(string argEmailID, string argPassWd)
        {
            if (argEmailID == null || argPassWd == null)
            {
                throw new Exception("가져올 정보가 부족합니다.");
            }
            bool bReval = false;


            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(" SELECT C_EMAIL_ID ");
            sb.Append(" FROM CUSTOMER_MEMBER ");
            // Both conditions must hold on the same row; a correct email with a wrong password
            // returns no row and therefore false.
            sb.Append(" WHERE ( SEQ = 0) AND C_EMAIL_ID = @C_EMAIL_ID AND C_PASSWD = @C_PASSWD ");

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = sb.ToString();
            SqlCmd.Parameters.Add("@C_EMAIL_ID", FbDbType.VarChar).Value = argEmailID;
            SqlCmd.Parameters.Add("@C_PASSWD", FbDbType.VarChar).Value = argPassWd;
            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        object rtn = DBNull.Value;
                        rtn = SqlCmd.ExecuteScalar();


                        // Job confirmation
                        SqlTran.Commit();

                        // Same test as in mCustomer_Master_CheckID: any non-blank email coming
                        // back means the pair matched.
                        if (rtn != null && rtn != DBNull.Value && !string.IsNullOrWhiteSpace(rtn.ToString()))
                        {
                            bReval = true;
                        }

                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            return bReval;
        }

        /// <summary>
        /// Writes only the auto-login flag C_ADDON_BOL1 on the SEQ 0 row. It returns true whenever
        /// it returns, because zero affected rows and SQL errors are thrown instead.
        /// </summary>
        protected internal bool mCustomer_AutoLogin(bool argIsAutoLogin)
        {
            string StrSql = @" UPDATE CUSTOMER_MEMBER SET  ";


            System.Text.StringBuilder sbSet = new System.Text.StringBuilder();
            System.Text.StringBuilder sbWhere = new System.Text.StringBuilder();

            String COMMA = " ";

            sbWhere.Append(string.Format(" WHERE ( SEQ = 0 ) "));

            #region [ AUTOLOGIN ]
            if (argIsAutoLogin)
            {
                // argIsAutoLogin is only an unused format argument; the stored 1 or 0 comes from
                // the literal in the chosen branch.
                sbSet.Append(string.Format("{0}C_ADDON_BOL1 = 1", COMMA, argIsAutoLogin));
            }
            else
            {
                sbSet.Append(string.Format("{0}C_ADDON_BOL1 = 0", COMMA, argIsAutoLogin));
            }
            #endregion

            int rtn = -1;

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = string.Format("{0} {1} {2} ", StrSql, sbSet.ToString(), sbWhere.ToString());

            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        rtn = SqlCmd.ExecuteNonQuery();

                        if (rtn == 0)
                        {
                            throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                        }


                        // Job confirmation
                        SqlTran.Commit();
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            // Failures never reach this line; they leave the method as exceptions.
            return true;
        }

        /// <summary>
        /// Chooses a password encoding type from the byte length of the stored SEQ 0 password, with
        /// SHA5_Add as the default for every case outside the middle range.
        /// </summary>
        protected internal EmTextEncodingType mCustomer_PWD_TextIncodingType()
        {
            EmTextEncodingType rtn = EmTextEncodingType.SHA5_Add;

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            // octet_length returns the byte length of c_passwd, or NULL when the column is NULL;
            // "first 1" limits the result to one row.
            SqlCmd.CommandText = " select first 1 octet_length(c_passwd) from customer_member where seq=0 ";

            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        object rtnOb = DBNull.Value;
                        rtnOb = SqlCmd.ExecuteScalar();


                        // Job confirmation
                        SqlTran.Commit();

                        // No row and a NULL length both skip this block and fall through to
                        // SHA5_Add.
                        if (rtnOb != null && rtnOb != DBNull.Value && !string.IsNullOrWhiteSpace(rtnOb.ToString()))
                        {
                            // The length arrives as a boxed integer and is parsed from its string
                            // form.
                            int new_data = int.Parse(rtnOb.ToString());
                            // Mapping by length: 0 or 1 gives SHA5_Add, 2 through 50 gives MD5,
                            // above 50 gives SHA5_Add. For example, 32 bytes selects MD5 and 64
                            // bytes selects SHA5_Add.
                            if (new_data <= 1)
                            {
                                rtn = EmTextEncodingType.SHA5_Add;
                            }
                            else if (new_data <= 50)
                            {
                                rtn = EmTextEncodingType.MD5;
                            }
                            else
                            {
                                rtn = EmTextEncodingType.SHA5_Add;
                            }
                        }
                        else
                        {
                            rtn = EmTextEncodingType.SHA5_Add;
                        }
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

            return rtn;
        }

        /// <summary>
        /// Restarts the SEQ_CHRIST_MEMBER generator after the highest CM_SEQ in CHRIST_MEMBER when
        /// the generator has fallen behind. Both arguments must be non-blank or it throws, but the
        /// SQL below names the generator and table directly.
        /// </summary>
        protected internal void mCustomer_SeqModify_(string argTable, string argSequance)
        {
            if (string.IsNullOrWhiteSpace(argTable) || string.IsNullOrWhiteSpace(argSequance))
            {
                throw new Exception("가져올 정보가 부족합니다.");
            }



            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        // gen_id with an increment of 0 reads the generator's current value
                        // without advancing it. If that value is above max(CM_SEQ) the query
                        // returns 0; otherwise it returns max(CM_SEQ) + 1. Example: generator 10
                        // and max 15 gives 16, while generator 20 and max 15 gives 0.
                        SqlCmd.CommandText = "select case when ( gen_id( SEQ_CHRIST_MEMBER, 0) > (select max(CM_SEQ) from christ_member)  ) then 0 else (select max(CM_SEQ) +1 from christ_member) end from RDB$DATABASE;";

                        object SeqNo = SqlCmd.ExecuteScalar();

                        // "0" is the "no change needed" marker. With an empty CHRIST_MEMBER the
                        // max is NULL, so the scalar is DBNull and the marker stays "0".
                        String SeqNo_ = "0";

                        if (SeqNo != null && SeqNo != DBNull.Value && !string.IsNullOrWhiteSpace(SeqNo.ToString()))
                        {
                            SeqNo_ = SeqNo.ToString();
                        }
                        // The ALTER is skipped when the generator is already ahead, so the
                        // sequence is only ever moved forward to max(CM_SEQ) + 1.
                        if (SeqNo_ != "0")
                        {
                            // The restart value is concatenated into the text because ALTER
                            // SEQUENCE takes a literal; it comes from the numeric scalar above.
                            SqlCmd.CommandText = "ALTER SEQUENCE SEQ_CHRIST_MEMBER RESTART WITH " + SeqNo_.ToString() + " ";
                            SqlCmd.ExecuteNonQuery();
                        }

                        // Job confirmation
                        SqlTran.Commit();
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion

        }

        #region 비밀번호 변경 mCustomer_Master_PWD_Update(string argC_PASSWD)
        /// <summary>
        /// 비밀번호 변경 mCustomer_Master_PWD_Update(string argC_PASSWD)
        /// </summary>
        /// <param name="argC_PASSWD"></param>
        /// <returns></returns>
        protected internal bool mCustomer_Master_PWD_Update(
            string argC_PASSWD
            )
        {
            // Replaces only C_PASSWD on the SEQ 0 row. Null, empty or whitespace-only input throws
            // before any database work, and the value is trimmed when it is bound.
            if (string.IsNullOrWhiteSpace(argC_PASSWD))
            {
                throw new Exception("수정 데이터가 없습니다.");
            }

            bool bReval = false;


            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = " UPDATE CUSTOMER_MEMBER SET C_PASSWD = @C_PASSWD WHERE SEQ=0  ";
            SqlCmd.Parameters.Add("@C_PASSWD", FbDbType.VarChar).Value = argC_PASSWD.Trim();

            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        int rtn = -1;

                        rtn = SqlCmd.ExecuteNonQuery();

                        // Fewer than one affected row means no SEQ 0 row exists; throwing makes
                        // the rollback run and gives the caller an error instead of false.
                        if (rtn < 1)
                        {
                            throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                        }

                        // Job confirmation
                        SqlTran.Commit();

                        // Set only after the commit, so a normal return is always true.
                        bReval = true;
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion


            return bReval;
        }
        #endregion


        #endregion

        /// <summary>
        /// fChristMember_AddedCode(string argCheckCode)
        /// </summary>
        /// <param name="argCheckCode"></param>
        /// <returns></returns>
        protected internal bool fChristMember_AddedCode(string argCheckCode)
        {
            // With no SEQ to exclude, the check counts every CHRIST_MEMBER row as a possible
            // duplicate.
            return fChristMember_AddedCode(argCheckCode, null);
        }
        /// <summary>
        /// fChristMember_AddedCode(string argCheckCode, System.Nullable<long> argCheckSEQ)
        /// </summary>
        /// <param name="argCheckCode"></param>
        /// <param name="argCheckSEQ"></param>
        /// <returns></returns>
        protected internal bool fChristMember_AddedCode(string argCheckCode, System.Nullable<long> argCheckSEQ)
        {

            // Single quotes are removed before the blank test, so input such as "''" throws as
            // missing, the same as null or whitespace.
            if (argCheckCode == null || string.IsNullOrWhiteSpace(argCheckCode.Replace("'","")))
            {
                throw new Exception("성도의 교번이 입력되지 않았습니다.");
            }
            // Example: "A'01" is searched as "A01".
            argCheckCode = argCheckCode.Replace("'", "");

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(" SELECT CM_CODE");
            sb.Append(" FROM CHRIST_MEMBER ");
            sb.Append(" WHERE CM_CODE = @CM_CODE");

            // Excludes one member by CM_SEQ, so the record being edited is not counted as a
            // duplicate of itself. Example: 42 appends " AND CM_SEQ NOT IN (42) ".
            if (argCheckSEQ != null)
            {
                sb.Append(string.Format(" AND CM_SEQ NOT IN ({0}) ", argCheckSEQ));
            }

            FbConnection SqlCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand SqlCmd = SqlCon.CreateCommand();
            SqlCmd.CommandType = CommandType.Text;
            SqlCmd.CommandText = sb.ToString();
            SqlCmd.Parameters.Add("@CM_CODE", FbDbType.VarChar).Value = argCheckCode;

            bool bReval = false;

            #region [ TRY ~ FINALLY ]
            try
            {
                #region [ Execution of SQL sentences ]
                try
                {
                    // DB Open
                    CommUtility.fClose_mSystem_DbConnect(SqlCon, this.dbConDataHelper.databaseServerType);

                    // disposition of Transaction
                    FbTransaction SqlTran = SqlCon.BeginTransaction();

                    // partialness execution of Transaction
                    SqlCmd.Transaction = SqlTran;

                    #region [ Call Client Page I/F[BannerPage]]
                    try
                    {
                        Object rtn = null;
                        // Returns the first CM_CODE found, or null when no other member uses the
                        // code.
                        rtn = SqlCmd.ExecuteScalar();

                        // Job confirmation
                        SqlTran.Commit();

                        // A DBNull result prints as an empty string and counts as false; true
                        // means another member already has this code.
                        if (rtn == null || string.IsNullOrWhiteSpace(rtn.ToString()))
                        {
                            bReval = false;
                        }
                        else
                        {
                            bReval = true;
                        }
                    }
                    #region [ Occurring when Execution Exception ]
                    catch (Exception ex)
                    {
                        // Roll Back
                        SqlTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                    #endregion
                    #endregion
                }
                #region [Exception occurring when DB status]
                catch (Exception ex)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                }
                #endregion
            }
            #region [ FINALLY Statement block]
            finally
            {
                if (SqlCmd != null) { SqlCmd.Dispose(); SqlCmd = null; }
                if (SqlCon != null) { if (SqlCon.State != ConnectionState.Closed) { SqlCon.Close(); } SqlCon.Dispose(); SqlCon = null; }
            }
            #endregion
            #endregion
            #endregion


            return bReval;
        }
    }
}
