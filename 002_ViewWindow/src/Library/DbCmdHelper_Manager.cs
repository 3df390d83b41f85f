/*
 * Reads and writes administrator accounts in a Firebird database. The accounts live in
 * ADMIN_MEMBER, which is joined to CHRIST_MEMBER for display, and each account has its own rows in
 * ADMIN_PERMISSION. Each query method builds its SQL text and asks the stored DbConnectorHelper
 * for a connection. It runs its commands inside one transaction, commits or rolls back, and then
 * disposes the command and connection in a finally block. fManager_Select fills a DataTable or a
 * single DataRow, then adds one boolean column per permission code found, so callers see
 * permissions as extra columns. Insert and update reverse this: they read those permission-code
 * columns from the row through AdminPermissionDefine's list and write one ADMIN_PERMISSION
 * statement per entry.
 */
using DevExpress.Pdf.Native;
using DevExpress.Xpf.Printing.CodedUI;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using Microsoft.Win32;
using Popbill;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace ChurchManager.Library
{
    // fManager_...
    internal class DbCmdHelper_Manager
    {
        /// <summary>
        /// Connector that every query method asks for its connection through fGetSqlConnion. It is
        /// set by either constructor and can be replaced later through DbConDataHelper.
        /// </summary>
        DbConnectorHelper dbConDataHelper;

        /// <summary>
        /// Single-connector form: all queries run against argSystemDbConHelper.
        /// </summary>
        public DbCmdHelper_Manager(DbConnectorHelper argSystemDbConHelper)
        {
            dbConDataHelper = argSystemDbConHelper;
        }
        
        /// <summary>
        /// Two-connector form: only argDataDbConHelper is stored, so every query here runs against
        /// that data connector.
        /// </summary>
        public DbCmdHelper_Manager(DbConnectorHelper argSystemDbConHelper, DbConnectorHelper argDataDbConHelper)
        {
            dbConDataHelper = argDataDbConHelper;
        }
        
        /// <summary>
        /// Exposes the stored connector; assigning it changes where every later call in this class
        /// connects.
        /// </summary>
        protected internal DbConnectorHelper DbConDataHelper
        {
            get
            {
                return dbConDataHelper;
            }

            set
            {
                dbConDataHelper = value;
            }
        }

        /// <summary>
        /// Returns the connector's connection typed as IDbConnection. The query methods below make
        /// the same call and cast the result to FbConnection.
        /// </summary>
        protected internal System.Data.IDbConnection fCmsGetFbConnection()
        {
            return dbConDataHelper.fGetSqlConnion();
        }

        // 관리자관리 - select
        protected internal int fManager_Select(System.Data.DataTable argTable_M, string arg_AdmID)
        {
            // Multi mode: each matching administrator is appended as a new row of argTable_M. A
            // null arg_AdmID loads every administrator.
            int i_Reuslt = this.fManager_Select(true, argTable_M, arg_AdmID, null);
            return i_Reuslt;
        }

        // 관리자관리 - select
        protected internal int fManager_Select(System.Data.DataRow argRow_M, string arg_AdmID)
        {
            // Single-row mode: values are written into argRow_M itself. If several rows match,
            // each one overwrites the same row, so the last one in ORDER BY order is what remains.
            int i_Reuslt = this.fManager_Select(false, null, arg_AdmID, argRow_M);
            return i_Reuslt;
        }
        

        // 관리자관리 - select
        private int fManager_Select(bool argIsMulti, System.Data.DataTable argTable_M, string arg_AdmID, System.Data.DataRow argRow_M)
        {
            // -- 에러체크 ----------------
            if (argIsMulti == true)
            {
                // The reader loop writes into argTable_M (multi mode) or argRow_M (single mode).
                // The one the mode needs is checked before any connection is made.
                if (argTable_M == null)
                {
                    throw new Exception("데이터가 잘못되었습니다. 다시 시도하여 주세요[100]");
                }
            }
            else
            {
                if (argRow_M == null)
                {
                    throw new Exception("데이터가 잘못되었습니다. 다시 시도하여 주세요[106]");
                }
            }
            // --------------------------
            int result = -1;


            // -- SQL ------------------
            System.Text.StringBuilder sb = new StringBuilder();
            // AM_PWD is selected but not copied. The loop below fills the row's AM_PWD column from
            // AM_RE_PWD instead, and only a subset of the selected columns reaches the row.
            sb.Append(" SELECT AM.AM_ID, AM.AM_AG_ID, AM.AM_PWD, AM.AM_RE_PWD, AM.AM_COMMENT, AM.AM_CM_SEQ, AM.AM_LAST_LOGIN, AM.AM_LAST_LOGOUT, AM.AM_LEVEL, AM.AM_SORT_NO, AM.AM_REGISTER_DATETIME, AM.AM_MODY_DATETIME, AM.AM_IS_DELETED, AM.AM_IS_SYSTEM, AM.AM_IS_USED, AM.AM_REG_ADMIN, AM.AM_MOD_ADMIN, AM.AM_ADDON_VAR1, AM.AM_ADDON_VAR2, AM.AM_ADDON_VAR3, AM.AM_ADDON_VAR4, AM.AM_ADDON_VAR5, AM.AM_ADDON_INT1, AM.AM_ADDON_INT2, AM.AM_ADDON_BIG1, AM.AM_ADDON_BIG2, AM.AM_ADDON_BOL1, AM.AM_ADDON_BOL2, AM.AM_ADDON_BOL3 ");
            sb.Append(" ,CM.CM_CODE, CM.CM_NAME, CM.CM_TEL_NO, CM_HP_NO_F, CM.CM_HP_NO_M, CM.CM_HP_NO_L, CM.CM_DUTY_TXT, CM.CM_ADDRESS, CM.CM_STREET, CM.CM_ADD_VAR1 ");
            // The LEFT OUTER JOIN keeps administrators with no matching CHRIST_MEMBER row. Their
            // CM_* values come back as DBNull, which the phone and address concatenations below
            // turn into empty text.
            sb.Append(" FROM ADMIN_MEMBER AM LEFT OUTER JOIN CHRIST_MEMBER CM ON (AM.AM_CM_SEQ = CM.CM_SEQ) ");
            // The WHERE clause and its parameter are added only when an ID is given. Without an ID
            // the query returns all administrators.
            if (arg_AdmID != null)
            {
                sb.Append(" WHERE AM.AM_ID = @AM_ID ");
            }
            // Rows come back ordered by sort number, then by ID. In multi mode this is also the
            // order in which rows are appended to argTable_M.
            sb.Append(" ORDER BY AM.AM_SORT_NO, AM.AM_ID ");

            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand cmd = cmsCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sb.ToString();
            if (arg_AdmID != null)
            {
                // The bound ID is trimmed and has its apostrophes removed. For example, " ad'min "
                // is matched against AM_ID 'admin'.
                cmd.Parameters.AddWithValue("@AM_ID", arg_AdmID.Trim().Replace("'", ""));
            }
            // ------------------------

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                // BeginTransaction needs an open connection by this point. The read runs inside a
                // transaction, committed below like the writes.
                FbTransaction sqlTrans = cmsCon.BeginTransaction();   ;

                cmd.Transaction = sqlTrans;
                try
                {
                    // -- Insert ------------------------------------
                    FbDataReader dr = cmd.ExecuteReader(CommandBehavior.Default);
                    System.Data.DataRow drInsert;
                    string str_Phone;

                    // For each result row, drInsert is either a fresh row from argTable_M (multi)
                    // or the caller's argRow_M (single).
                    while (dr.Read())
                    {
                        if (argIsMulti == true)
                        {
                            drInsert = argTable_M.NewRow();
                        }
                        else
                        {
                            drInsert = argRow_M;
                        }

                        // GRID_CHECKED is reset to false on every load. The target row must have
                        // every column named in this block; otherwise the DataRow indexer throws
                        // ArgumentException.
                        drInsert["GRID_CHECKED"] = false;
                        drInsert["AM_ID"] = dr["AM_ID"];
                        drInsert["AM_AG_ID"] = dr["AM_AG_ID"];
                        // A null or DBNull AM_RE_PWD is copied unchanged. Otherwise doubled
                        // apostrophes are collapsed, so a stored "a''b" reaches the row as "a'b".
                        if (dr["AM_RE_PWD"] == null || dr["AM_RE_PWD"] == System.DBNull.Value)
                        {
                            drInsert["AM_PWD"] = dr["AM_RE_PWD"];
                        }
                        else
                        {
                            drInsert["AM_PWD"] = dr["AM_RE_PWD"].ToString().Replace("''","'");
                        }

                        drInsert["CM_CODE"] = dr["CM_CODE"];
                        drInsert["CM_NAME"] = dr["CM_NAME"];
                        // Two columns are renamed on the way in: CM_DUTY_TXT becomes CM_DUTY and
                        // CM_ADD_VAR1 becomes CM_DEPART.
                        drInsert["CM_DUTY"] = dr["CM_DUTY_TXT"];
                        drInsert["CM_DEPART"] = dr["CM_ADD_VAR1"];
                        str_Phone = "";
                        // The mobile number is joined from three parts, and DBNull parts become
                        // empty text. With all three empty, "--" reduces to nothing once the
                        // dashes are removed, so CM_TEL_NO is used instead. With parts "010", ""
                        // and "", "010--" is kept as is.
                        str_Phone = dr["CM_HP_NO_F"].ToString() + "-" + dr["CM_HP_NO_M"].ToString() + "-" + dr["CM_HP_NO_L"].ToString();
                        if (string.IsNullOrWhiteSpace(str_Phone.Trim().Replace("-", "")))
                        {
                            drInsert["CM_TEL"] = dr["CM_TEL_NO"].ToString();
                        }
                        else
                        {
                            drInsert["CM_TEL"] = str_Phone;
                        }

                        // Address and street are joined with one space, so a member with neither
                        // gets " ".
                        drInsert["CM_ADDRESS"] = dr["CM_ADDRESS"].ToString() + " " + dr["CM_STREET"].ToString();
                        drInsert["AM_COMMENT"] = dr["AM_COMMENT"];

                        drInsert["AM_CM_SEQ"] = dr["AM_CM_SEQ"];
                        drInsert["AM_LAST_LOGIN"] = dr["AM_LAST_LOGIN"];
                        drInsert["AM_LAST_LOGOUT"] = dr["AM_LAST_LOGOUT"];
                        drInsert["AM_LEVEL"] = dr["AM_LEVEL"];

                        drInsert["AM_SORT_NO"] = dr["AM_SORT_NO"];
                        drInsert["AM_REGISTER_DATETIME"] = dr["AM_REGISTER_DATETIME"];
                        drInsert["AM_MODY_DATETIME"] = dr["AM_MODY_DATETIME"];
                        drInsert["AM_IS_DELETED"] = dr["AM_IS_DELETED"];
                        drInsert["AM_IS_SYSTEM"] = dr["AM_IS_SYSTEM"];

                        drInsert["AM_IS_USED"] = dr["AM_IS_USED"];
                        drInsert["AM_REG_ADMIN"] = dr["AM_REG_ADMIN"];
                        drInsert["AM_MOD_ADMIN"] = dr["AM_MOD_ADMIN"];
                        drInsert["AM_ADDON_VAR1"] = dr["AM_ADDON_VAR1"];
                        drInsert["AM_ADDON_VAR2"] = dr["AM_ADDON_VAR2"];

                        drInsert["AM_ADDON_VAR3"] = dr["AM_ADDON_VAR3"];
                        drInsert["AM_ADDON_VAR4"] = dr["AM_ADDON_VAR4"];
                        drInsert["AM_ADDON_VAR5"] = dr["AM_ADDON_VAR5"];
                        drInsert["AM_ADDON_INT1"] = dr["AM_ADDON_INT1"];
                        drInsert["AM_ADDON_INT2"] = dr["AM_ADDON_INT2"];
                        drInsert["AM_ADDON_BIG1"] = dr["AM_ADDON_BIG1"];
                        drInsert["AM_ADDON_BIG2"] = dr["AM_ADDON_BIG2"];
                        drInsert["AM_ADDON_BOL1"] = dr["AM_ADDON_BOL1"];
                        drInsert["AM_ADDON_BOL2"] = dr["AM_ADDON_BOL2"];
                        drInsert["AM_ADDON_BOL3"] = dr["AM_ADDON_BOL3"];

                        // Only multi mode adds the row to the table. In single mode the caller's
                        // row has already been changed in place.
                        if (argIsMulti == true)
                        {
                            argTable_M.Rows.Add(drInsert);
                        }
                    }
                    // ------------------------------------
                    sqlTrans.Commit();
                    // result becomes 1 only after the commit. It is 1 even when no administrator
                    // matched.
                    result = 1;

                    // On the success path the reader is closed and released here, before the
                    // connection is closed in finally.
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception ex)
                {
                    // The rollback runs before the exception is passed on to the outer catch.
                    sqlTrans.Rollback();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including one rethrown after a rollback, is wrapped in a new
                // exception: the database-settings message from the code is placed before the
                // original message, and the original is kept as InnerException.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                cmd.Dispose();
                cmd = null;

                // This connection is always closed and disposed, so the permission pass below
                // works on a second connection.
                cmsCon.Close();
                cmsCon.Dispose();
                cmsCon = null;
            }
            // ------------------------

            System.Data.DataTable argDt = new DsManager.ADMIN_MEMBERDataTable();

            // argDt is the table whose rows receive permission columns. In multi mode an empty
            // argTable_M returns 1 here, and the second query is never run.
            if (argIsMulti)
            {
                argDt = argTable_M;

                if (argDt.Rows.Count < 1)
                {
                    return result;
                }
            }
            else
            {
                // In single mode the permission pass walks every row in the DefaultView of
                // argRow_M's table, not only argRow_M. Any new permission column is added to that
                // table.
                if (argRow_M.Table != null)
                {
                    argDt = argRow_M.Table;
                }

                if (argRow_M.Table == null)
                {
                    argDt.Rows.Add(argRow_M);
                }
            }
            

            // -- 별도 ----------------------
            // firebird
            FbConnection cmsCon_P = (FbConnection)dbConDataHelper.fGetSqlConnion();

            // One command is reused for all administrators; its text and parameter are reset for
            // each row.
            FbCommand cmd_P = cmsCon_P.CreateCommand();
            cmd_P.CommandType = CommandType.Text;
            // ------------------------
            try
            {
                // This connection is opened directly with Open(), not through
                // CommUtility.fClose_mSystem_DbConnect.
                cmsCon_P.Open();
                FbTransaction sqlTrans = cmsCon_P.BeginTransaction();
                cmd_P.Transaction = sqlTrans;
                try
                {
                    // 권한 조인해서 타입별로 가져오기
                    FbDataReader dr_P;

                    System.Data.DataRow drInsert;
                    string str_AM_ID;
                    string str_SQL_P;

                    // Iterating DefaultView means any RowFilter on the view limits which rows get
                    // their permission values set.
                    foreach (System.Data.DataRowView drow in argDt.DefaultView)
                    {
                        drInsert = drow.Row;

                        // A row without a usable ID throws. The throw rolls back this transaction
                        // and is wrapped by the outer catch, so no later row is processed.
                        if (drInsert["AM_ID"] == null || drInsert["AM_ID"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_ID"].ToString().Trim().Replace("'", "")))
                        {
                            throw new Exception("아이디가 없는 관리자가 있습니다. 데이터를 확인하여 주세요.");
                        }

                        str_AM_ID = drInsert["AM_ID"].ToString();
                        // This is one query per administrator: N rows in argDt cost N round trips
                        // inside the one transaction.
                        str_SQL_P = "SELECT AMP_CODE, AMP_AM_ID, AMP_AMG_ID, AMP_G_ALLOW, AMP_G_ALLOW_SUB, AMP_G_ALLOW_DSUB, AMP_SORT_NO, AMP_REGISTER_DATETIME, AMP_MODY_DATETIME, AMP_REG_ADMIN, AMP_MOD_ADMIN FROM ADMIN_PERMISSION WHERE AMP_AM_ID = @AMP_AM_ID ";
                        cmd_P.CommandText = str_SQL_P;
                        cmd_P.Parameters.Clear();
                        cmd_P.Parameters.AddWithValue("@AMP_AM_ID", str_AM_ID);

                        // Each administrator's permission rows are read one at a time below; every
                        // AMP_CODE becomes the name of a boolean column in the row's table.
                        dr_P = cmd_P.ExecuteReader(CommandBehavior.Default);
                        
                        while (dr_P.Read())
                        {
                            // A permission row with an empty code aborts the whole pass, in the
                            // same way as an empty administrator ID.
                            if (dr_P["AMP_CODE"] == null || dr_P["AMP_CODE"] == System.DBNull.Value || string.IsNullOrWhiteSpace(dr_P["AMP_CODE"].ToString().Trim().Replace("'", "")))
                            {
                                throw new Exception("권한코드가 없는 데이터가 있습니다.");
                            }

                            try
                            {
                                // A code seen for the first time becomes a new bool column with
                                // DefaultValue false. As more codes are found, the table's columns
                                // grow to match whatever codes exist in ADMIN_PERMISSION.
                                if (drInsert.Table.Columns.Contains(dr_P["AMP_CODE"].ToString()) == false)
                                {
                                    drInsert.Table.Columns.Add(new System.Data.DataColumn(dr_P["AMP_CODE"].ToString(), typeof(bool)));
                                    drInsert.Table.Columns[dr_P["AMP_CODE"].ToString()].DefaultValue = false;
                                }
                            }
                            catch
                            {
                                // If adding the column fails, only this permission row is skipped;
                                // the rest continue.
                                continue;
                            }

                            // Only the text "1" grants the permission. Null, empty, "0" or any
                            // other value gives false. AMP_G_ALLOW_SUB and AMP_G_ALLOW_DSUB are
                            // selected but not used here.
                            if (dr_P["AMP_G_ALLOW"] == null || dr_P["AMP_G_ALLOW"] == System.DBNull.Value || string.IsNullOrWhiteSpace(dr_P["AMP_G_ALLOW"].ToString()))
                            {
                                drInsert[dr_P["AMP_CODE"].ToString()] = false;
                            }
                            else if (dr_P["AMP_G_ALLOW"].ToString() == "1")
                            {
                                drInsert[dr_P["AMP_CODE"].ToString()] = true;
                            }
                            else
                            {
                                drInsert[dr_P["AMP_CODE"].ToString()] = false;
                            }
                        }
                        // The reader is closed before the next administrator so the shared command
                        // can be executed again.
                        dr_P.Close();
                    }
                    
                    // A single commit covers the reads for all administrators.
                    sqlTrans.Commit();
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Failures in the permission pass are wrapped with the same database-settings
                // message as the first query.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                cmd_P.Dispose();
                cmd_P = null;

                cmsCon_P.Close();
                cmsCon_P.Dispose();
                cmsCon_P = null;
            }

            // Whenever this method returns normally, result is 1; every failure leaves as an
            // exception.
            return result;
        }
        
        // 관리자관리 - IsSelect
        protected internal bool fManager_IsID_Select(string argAmID)
        {
            // -- 에러체크 ----------------
            if (argAmID == null || string.IsNullOrWhiteSpace(argAmID.Trim().Replace("'", "")))
            {
                throw new Exception("관리자의 아이디가 입력되지 않았습니다.");
            }

            // The ID is cleaned the same way fManager_Select cleans its parameter. Input made only
            // of spaces and apostrophes, such as " ' ", was already rejected above.
            argAmID = argAmID.Trim().Replace("'", "");
            // --------------------------
            
            // -- SQL ------------------
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(" select AM_ID");
            sb.Append(" from ADMIN_MEMBER ");
            // The ID is bound as a parameter rather than written into the SQL text.
            sb.Append(" WHERE AM_ID = @AM_ID");

            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand cmd = cmsCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sb.ToString();
            cmd.Parameters.AddWithValue("@AM_ID", argAmID.ToString());
            // ------------------------
            bool result = false;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction();   ;

                cmd.Transaction = sqlTrans;
                try
                {
                    object objRetValue = null;
                    // ExecuteScalar returns the first column of the first row, or null when no row
                    // matches. A found but whitespace-only AM_ID would also count as not found.
                    objRetValue = cmd.ExecuteScalar();
                    
                    // The read-only transaction is committed before the returned value is
                    // examined.
                    sqlTrans.Commit();
                    if (objRetValue == null || string.IsNullOrWhiteSpace(objRetValue.ToString()))
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
                    // The inner catch keeps the message and the original exception, and the outer
                    // catch then adds the database-settings prefix.
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Null checks and a state check guard the cleanup, so a connection that is already
                // closed is only disposed.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                if (cmsCon != null)
                {
                    if (cmsCon.State != ConnectionState.Closed)
                    {
                        cmsCon.Close();
                    }

                    cmsCon.Dispose();
                    cmsCon = null;
                }
            }
            // ------------------------

            return result;
        }


        // 관리자관리 - IsPasswordSelect
        protected internal bool fManager_IsPwd_Select(string argAmID, string argPassword)
        {
            // The public form always filters to rows with AM_IS_DELETED = 0 and AM_IS_USED = 1, so
            // deleted or disabled accounts never match.
            return fManager_IsPwd_Select(argAmID, argPassword, false, true);
        }

        // 관리자관리 - IsPasswordSelect
        private bool fManager_IsPwd_Select(string argAmID, string argPassword, bool? argIsDeleted, bool? argIsUsed)
        {
            // -- 에러체크 ----------------
            if (argAmID == null || string.IsNullOrWhiteSpace(argAmID.Trim().Replace("'", "")))
            {
                throw new Exception("사용자의 아이디가 입력되지 않았습니다.");
            }

            // The password is neither trimmed nor cleaned, and only null or empty input is
            // rejected. A password of spaces, such as "  ", passes this check and is compared as
            // given.
            if (argPassword == null || string.IsNullOrEmpty(argPassword))
            {
                throw new Exception("사용자의 암호가 입력되지 않았습니다.");
            }

            // The ID is trimmed and stripped of apostrophes, as in the other lookups.
            argAmID = argAmID.Trim().Replace("'", "");
            // --------------------------
            
            // -- SQL ------------------
            System.Text.StringBuilder sb = new StringBuilder();
            sb.Append(" select AM_ID");
            sb.Append(" from ADMIN_MEMBER ");
            // argPassword is bound unchanged. The caller must therefore pass the same form that
            // was stored in AM_PWD; fManager_Insert stores the output of
            // CommUtility.fConvertSHA_5.
            sb.Append(" WHERE AM_ID = @AM_ID AND AM_PWD = @AM_PWD");

            // A null flag leaves that column unfiltered; true or false appends "= 1" or "= 0".
            // With (false, true) the text ends "AND AM_IS_DELETED = 0 AND AM_IS_USED = 1".
            if (argIsDeleted != null)
            {
                if ((bool)argIsDeleted == true)
                {
                    sb.Append(" AND AM_IS_DELETED = 1 ");
                }
                else
                {
                    sb.Append(" AND AM_IS_DELETED = 0 ");
                }
            }

            if (argIsUsed != null)
            {
                if ((bool)argIsUsed == true)
                {
                    sb.Append(" AND AM_IS_USED = 1 ");
                }
                else
                {
                    sb.Append(" AND AM_IS_USED = 0 ");
                }
            }



            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand cmd = cmsCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sb.ToString();
            cmd.Parameters.AddWithValue("@AM_ID", argAmID);
            cmd.Parameters.AddWithValue("@AM_PWD", argPassword);
            // ------------------------
            bool result = false;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction(); ;

                cmd.Transaction = sqlTrans;
                try
                {
                    object objRetValue = null;
                    // A match on ID, password and both flags returns a non-empty AM_ID, which
                    // makes the result true.
                    objRetValue = cmd.ExecuteScalar();

                    sqlTrans.Commit();
                    if (objRetValue == null || string.IsNullOrWhiteSpace(objRetValue.ToString()))
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
                    // The message is kept and wrapped again by the outer catch, as in
                    // fManager_IsID_Select.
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

                if (cmsCon != null)
                {
                    if (cmsCon.State != ConnectionState.Closed)
                    {
                        cmsCon.Close();
                    }

                    cmsCon.Dispose();
                    cmsCon = null;
                }
            }
            // ------------------------

            return result;
        }

        // 관리자관리 - Used_Update
        protected internal int fManager_UsedUpdate(string argAdmID, bool argIsUsed)
        {
            // -- 에러체크 ----------------
            if (argAdmID == null || string.IsNullOrWhiteSpace(argAdmID.Trim().Replace("'", "")))
            {
                throw new Exception("삭제할 관리자의 아이디가 없습니다.");
            }

            // The cleaned ID is used for both tables, so the member row and its permission rows
            // are matched by the same value.
            argAdmID = argAdmID.Trim().Replace("'", "");
            // --------------------------

            int result = -1;

            // -- SQL ------------------
            System.Text.StringBuilder sb = new StringBuilder();
            System.Text.StringBuilder sb_P = new StringBuilder();
            string str_Used = "";

            // The flag becomes the literal 1 or 0 written into both UPDATE texts. Only these two
            // values can be formatted in.
            if (argIsUsed) { 
                str_Used = "1";
            }
            else {
                str_Used = "0";
            }

            sb.Append(string.Format(" UPDATE ADMIN_MEMBER SET AM_IS_USED = {0} WHERE (AM_ID = @AM_ID)", str_Used));
            // Permission rows for the same administrator get the same flag in AMP_IS_USED.
            sb_P.Append(string.Format(" UPDATE ADMIN_PERMISSION SET AMP_IS_USED = {0} WHERE (AMP_AM_ID = @AMP_AM_ID)", str_Used));
            // ------------------------
            

            // -- 수행-----------------
            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            // Both commands share one connection and, below, one transaction.
            FbCommand cmd = cmsCon.CreateCommand();
            FbCommand cmd_P = cmsCon.CreateCommand();

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sb.ToString();
            cmd.Parameters.AddWithValue("@AM_ID", argAdmID);

            cmd_P.CommandType = CommandType.Text;
            cmd_P.CommandText = sb_P.ToString();
            cmd_P.Parameters.AddWithValue("@AMP_AM_ID", argAdmID);
            // ------------------------

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction();

                cmd.Transaction = sqlTrans;
                cmd_P.Transaction = sqlTrans;

                try
                {
                    // -- Update ------------------------------------
                    cmd.ExecuteNonQuery();
                    // The member update runs first, then the permission update. If either throws,
                    // both are rolled back. Zero affected rows is not checked, so an unknown ID
                    // still returns 1.
                    cmd_P.ExecuteNonQuery();
                    // ------------------------------------

                    sqlTrans.Commit();
                    // 1 is the only value returned; failures leave as exceptions.
                    result = 1;

                    
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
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

                if (cmd_P != null)
                {
                    cmd_P.Dispose();
                    cmd_P = null;
                }
                if (cmsCon != null)
                {
                    if (cmsCon.State != ConnectionState.Closed)
                    {
                        cmsCon.Close();
                    }

                    cmsCon.Dispose();
                    cmsCon = null;
                }
            }
            // ------------------------


            return result;
        }


        // 관리자관리 - Delete
        protected internal int fManager_DeletedUpdate(string argAdmID, bool argIsDeleted, bool argIsRealDelete)
        {
            // -- 에러체크 ----------------
            if (argAdmID == null || string.IsNullOrWhiteSpace(argAdmID.Trim().Replace("'", "")))
            {
                throw new Exception("삭제할 관리자의 아이디가 없습니다.");
            }

            // The cleaned ID is used for the member row and for its permission rows.
            argAdmID = argAdmID.Trim().Replace("'", "");
            // --------------------------

            int result = -1;

            // -- SQL ------------------
            System.Text.StringBuilder sb = new StringBuilder();
            System.Text.StringBuilder sb_P = new StringBuilder();
            string str_Used = "";

            // argIsDeleted matters only for the flag update; a real delete ignores it.
            if (argIsDeleted)
            {
                str_Used = "1";
            }
            else
            {
                str_Used = "0";
            }

            // When argIsRealDelete is false, AM_IS_DELETED and AMP_IS_DELETED are set to the flag.
            // When it is true, the rows are removed from both tables.
            if (argIsRealDelete == false)
            {
                // 삭제 상태만 변경할때
                sb.Append(string.Format(" UPDATE ADMIN_MEMBER SET AM_IS_DELETED = {0} WHERE (AM_ID = @AM_ID)", str_Used));
                sb_P.Append(string.Format(" UPDATE ADMIN_PERMISSION SET AMP_IS_DELETED = {0} WHERE (AMP_AM_ID = @AMP_AM_ID)", str_Used));
            }
            else
            {
                // 아예 삭제처리할때
                sb.Append(" DELETE FROM ADMIN_MEMBER WHERE (AM_ID = @AM_ID) ");
                sb_P.Append(" DELETE FROM ADMIN_PERMISSION WHERE (AMP_AM_ID = @AMP_AM_ID) ");
            }
            // ------------------------
            

            // -- 수행-----------------
            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand cmd = cmsCon.CreateCommand();
            FbCommand cmd_P = cmsCon.CreateCommand();

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sb.ToString();
            cmd.Parameters.AddWithValue("@AM_ID", argAdmID);

            cmd_P.CommandType = CommandType.Text;
            cmd_P.CommandText = sb_P.ToString();
            cmd_P.Parameters.AddWithValue("@AMP_AM_ID", argAdmID);
            // ------------------------

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction();

                cmd.Transaction = sqlTrans;
                cmd_P.Transaction = sqlTrans;

                try
                {
                    // -- Update ------------------------------------
                    cmd.ExecuteNonQuery();
                    // The member statement runs before the permission statement, inside one
                    // transaction. As in fManager_UsedUpdate, an ID matching no rows still returns
                    // 1.
                    cmd_P.ExecuteNonQuery();
                    // ------------------------------------

                    sqlTrans.Commit();
                    // Set only after the commit; the method returns 1 or throws.
                    result = 1;

                    
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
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

                if (cmd_P != null)
                {
                    cmd_P.Dispose();
                    cmd_P = null;
                }
                if (cmsCon != null)
                {
                    if (cmsCon.State != ConnectionState.Closed)
                    {
                        cmsCon.Close();
                    }

                    cmsCon.Dispose();
                    cmsCon = null;
                }
            }
            // ------------------------


            return result;
        }


        // 관리자관리 - Insert
        protected internal int fManager_Insert(System.Data.DataRow argDrManager)
        {
            // => 화면 해당 데이터 내용 직접 받는것 안됨. System.Data.DataTable argTable, System.Data.DataRow argMangDr
            
            // -- 에러체크 ----------------
            if (argDrManager == null)
            {
                throw new Exception("데이터가 잘못되었습니다. 다시 시도하여 주세요[523]");
            }

            string sCm_id = "";
            string sCm_pwd = "";
            string sCm_re_pwd = "";
            string sAG_ID = "";
            // The ID and the group ID are trimmed and stripped of apostrophes, while the password
            // is taken exactly as typed.
            sCm_id = argDrManager["AM_ID"].ToString().Trim().Replace("'", "");
            sCm_pwd = argDrManager["AM_PWD"].ToString();
            sCm_re_pwd = argDrManager["AM_PWD"].ToString();
            sAG_ID = argDrManager["AM_AG_ID"].ToString().Trim().Replace("'", "");

            // Both the ID and the password are required to insert.
            if (string.IsNullOrWhiteSpace(sCm_id) || string.IsNullOrWhiteSpace(sCm_pwd))
            {
                throw new Exception("아이디 또는 비밀번호가 없습니다.[535]");
            }

            // sAG_ID becomes a ready SQL literal for the permission INSERTs below: null when
            // empty, otherwise quoted. For example, G1 becomes 'G1'.
            if (sAG_ID == null || string.IsNullOrWhiteSpace(sAG_ID))
            {
                sAG_ID = "null";
            }
            else
            {
                sAG_ID = "'" + sAG_ID + "'";
            }
            // The stored password is the output of CommUtility.fConvertSHA_5. Apostrophes in that
            // output are doubled at 850 so it fits inside a quoted literal.
            sCm_pwd = CommUtility.fConvertSHA_5(sCm_pwd);


            // 중복체크
            System.Text.StringBuilder sb_keyCheck = new StringBuilder();
            sb_keyCheck.Append(string.Format("SELECT AM_ID FROM ADMIN_MEMBER WHERE AM_ID = '{0}' ", sCm_id));

            System.Text.StringBuilder sbInsertField = new StringBuilder();
            System.Text.StringBuilder sbInsertValues = new StringBuilder();

            // The INSERT is assembled as a field list and a values list built in step. sSplit is "
            // " before the first item and ", " after it, so both lists start without a leading
            // comma.
            string sCommand = " INSERT INTO ADMIN_MEMBER ";
            string sSplit1 = " VALUES ";
            string sSplit = " ";
            sbInsertField.Append(sSplit + "AM_ID");
            sbInsertValues.Append(string.Format("{0}'{1}'", sSplit, sCm_id));
            sSplit = ", ";
            sbInsertField.Append(sSplit + "AM_AG_ID");
            if (argDrManager["AM_AG_ID"] == null || argDrManager["AM_AG_ID"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_AG_ID"].ToString().Trim().Replace("'", "")))
            {
                // A missing group ID is inserted as SQL null.
                sbInsertValues.Append(string.Format("{0}null", sSplit));
            }
            else
            {
                sbInsertValues.Append(string.Format("{0}'{1}'", sSplit, argDrManager["AM_AG_ID"].ToString().Trim().Replace("'", "")));
            }

            sbInsertField.Append(sSplit + "AM_PWD");
            sbInsertValues.Append(string.Format("{0}'{1}'", sSplit, sCm_pwd.Replace("'", "''")));

            sbInsertField.Append(sSplit + "AM_RE_PWD");
            // AM_RE_PWD always starts as an empty string in a new account.
            sbInsertValues.Append(string.Format("{0}''", sSplit));

            sbInsertField.Append(sSplit + "AM_COMMENT");
            if (argDrManager["AM_COMMENT"] == null || argDrManager["AM_COMMENT"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_COMMENT"].ToString().Trim().Replace("'", "")))
            {
                sbInsertValues.Append(string.Format("{0}null", sSplit));
            }
            else
            {
                // The comment is trimmed and loses its apostrophes; for example, "Bob's note" is
                // stored as "Bobs note".
                sbInsertValues.Append(string.Format("{0}'{1}'", sSplit, argDrManager["AM_COMMENT"].ToString().Trim().Replace("'", "")));
            }

            sbInsertField.Append(sSplit + "AM_CM_SEQ");
            if (argDrManager["AM_CM_SEQ"] == null || argDrManager["AM_CM_SEQ"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_CM_SEQ"].ToString().Trim().Replace("'", "")))
            {
                sbInsertValues.Append(string.Format("{0}null", sSplit));
            }
            else
            {
                // AM_CM_SEQ is written unquoted, so it must already be numeric text.
                sbInsertValues.Append(string.Format("{0}{1}", sSplit, argDrManager["AM_CM_SEQ"].ToString().Trim().Replace("'", "")));
            }

            sbInsertField.Append(sSplit + "AM_LEVEL");
            if (argDrManager["AM_LEVEL"] == null || argDrManager["AM_LEVEL"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_LEVEL"].ToString().Trim().Replace("'", "")))
            {
                // A missing level is written as 1011; otherwise the row's value is inserted
                // unquoted.
                sbInsertValues.Append(string.Format("{0}{1}", sSplit, 1011.ToString()));
            }
            else
            {
                sbInsertValues.Append(string.Format("{0}{1}", sSplit, argDrManager["AM_LEVEL"].ToString().Trim().Replace("'", "")));
            }

            sbInsertField.Append(sSplit + "AM_SORT_NO");
            if (argDrManager["AM_SORT_NO"] == null || argDrManager["AM_SORT_NO"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_SORT_NO"].ToString().Trim().Replace("'", "")))
            {
                // A missing sort number becomes 1, and a missing AM_REG_ADMIN becomes 0, at 898.
                sbInsertValues.Append(string.Format("{0}1", sSplit));
            }
            else
            {
                sbInsertValues.Append(string.Format("{0}{1}", sSplit, argDrManager["AM_SORT_NO"].ToString().Trim().Replace("'", "")));
            }

            sbInsertField.Append(sSplit + "AM_REG_ADMIN");
            if (argDrManager["AM_REG_ADMIN"] == null || argDrManager["AM_REG_ADMIN"] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager["AM_REG_ADMIN"].ToString().Trim().Replace("'", "")))
            {
                sbInsertValues.Append(string.Format("{0}0", sSplit));
            }
            else
            {
                sbInsertValues.Append(string.Format("{0}{1}", sSplit, argDrManager["AM_REG_ADMIN"].ToString().Trim().Replace("'", "")));
            }

            // power - adminPermissionDefine 를 이용하여 설정한다.
            ArrayList allPowerList = new ArrayList();
            StringBuilder sb_PowerListInsert = new StringBuilder();

            // 권한 최신화
            AdminPermissionDefine adminPDefine = new AdminPermissionDefine();

            // For each entry in AdminPermissionDefine.permissionList, the row's column named by
            // amp_Code is read, and all three flags get the same value. Empty or DBNull means
            // false; otherwise bool.Parse runs, so "True" or "false" work and "1" throws
            // FormatException. The row needs a column for every amp_Code.
            foreach (AdminPermissionDefineField wrk_FieldClass in adminPDefine.permissionList)
            {
                if (argDrManager[wrk_FieldClass.amp_Code] == null || argDrManager[wrk_FieldClass.amp_Code] == System.DBNull.Value || string.IsNullOrWhiteSpace(argDrManager[wrk_FieldClass.amp_Code].ToString()))
                {
                    wrk_FieldClass.is_Allow = false;
                    wrk_FieldClass.is_Allow_Sub = false;
                    wrk_FieldClass.is_Allow_DSub = false;
                }
                else
                {
                    wrk_FieldClass.is_Allow = bool.Parse(argDrManager[wrk_FieldClass.amp_Code].ToString());
                    wrk_FieldClass.is_Allow_Sub = bool.Parse(argDrManager[wrk_FieldClass.amp_Code].ToString());
                    wrk_FieldClass.is_Allow_DSub = bool.Parse(argDrManager[wrk_FieldClass.amp_Code].ToString());
                }
            }

            // One INSERT is built per permission entry. amp_Class goes into AMP_TYPE, flags become
            // 1 or 0, and AMP_SORT_NO and AMP_REG_ADMIN are fixed at 1 and 0.
            foreach (AdminPermissionDefineField wrk_FieldClass in adminPDefine.permissionList)
            {
                sb_PowerListInsert.Append(" INSERT INTO ADMIN_PERMISSION ");
                sb_PowerListInsert.Append(" ( AMP_TYPE, AMP_CODE, AMP_AM_ID, AMP_AMG_ID, AMP_G_ALLOW, AMP_G_ALLOW_SUB, AMP_G_ALLOW_DSUB, AMP_SORT_NO, AMP_REG_ADMIN ");
                sb_PowerListInsert.Append(" ) ");
                sb_PowerListInsert.Append(" VALUES ");
                sb_PowerListInsert.Append(string.Format(" ( '{0}', '{1}', '{2}', {3} ", wrk_FieldClass.amp_Class, wrk_FieldClass.amp_Code, sCm_id, sAG_ID));
                sb_PowerListInsert.Append(string.Format(" , {0}, {1}, {2}, 1, 0", (wrk_FieldClass.is_Allow ? "1" : "0"), (wrk_FieldClass.is_Allow_Sub ? "1" : "0"), (wrk_FieldClass.is_Allow_DSub ? "1" : "0")));
                sb_PowerListInsert.Append(" )");

                string strPowerListInsert = sb_PowerListInsert.ToString();

                allPowerList.Add(strPowerListInsert);
                // The builder is cleared so each stored string holds exactly one statement.
                sb_PowerListInsert.Clear();
            }

            // An empty permission list stops the insert before any connection is opened.
            if (allPowerList.Count < 1)
            {
                throw new Exception("권한생성에 실패하였습니다. [736]");
            }

            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand cmsCmd_Default = cmsCon.CreateCommand();
            {
                cmsCmd_Default.CommandType = CommandType.Text;
            }

            FbCommand cmsCmd_Power = cmsCon.CreateCommand();
            {
                cmsCmd_Power.CommandType = CommandType.Text;
            }

            // The final text has the shape " INSERT INTO ADMIN_MEMBER  (  AM_ID, AM_AG_ID, ... )
            // VALUES  (  'admin', null, ... ) ".
            cmsCmd_Default.CommandText = string.Format("{0} ( {1} ) {2} ( {3} ) ", sCommand, sbInsertField.ToString(), sSplit1, sbInsertValues.ToString());
            // The permission command gets its text per statement inside the loop below.
            cmsCmd_Power.CommandText = "";

            int result_basic = -1;
            int result = -1;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction();

                cmsCmd_Default.Transaction = sqlTrans;
                cmsCmd_Power.Transaction = sqlTrans;

                try
                {
                    // --  기본 수행 --------------------------
                    result_basic = cmsCmd_Default.ExecuteNonQuery();

                    if (result_basic < 0)
                    {
                        throw new Exception("사용자 추가에 실패하였습니다.[768]");
                    }

                    foreach (string wrk_CommandText in allPowerList)
                    {
                        cmsCmd_Power.CommandText = wrk_CommandText;
                        result = cmsCmd_Power.ExecuteNonQuery();

                        // A permission INSERT that affects fewer than 1 row throws, which rolls
                        // back everything done so far.
                        if (result < 1)
                        {
                            throw new Exception("권한 추가에 실패하였습니다.[776]");
                        }
                    }
                    // -----------------------------------
                    sqlTrans.Commit();
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, failures here are rethrown without the
                // database-settings prefix.
                throw ex;
            }
            finally
            {
                cmsCmd_Default.Dispose();
                cmsCmd_Default = null;

                cmsCmd_Power.Dispose();
                cmsCmd_Power = null;

                cmsCon.Close();
                cmsCon.Dispose();
                cmsCon = null;
            }

            // result holds the row count of the last permission INSERT, so a normal run returns 1.
            return result;
        }

        // 관리자관리 - Update
        protected internal bool fManager_Update(System.Data.DataRow argDrManager)
        {
            // -- 에러체크 ----------------
            if (argDrManager == null)
            {
                throw new Exception("데이터가 잘못되었습니다. 다시 시도하여 주세요[1200]");
            }


            System.Data.DataRow drInsert = argDrManager;

            string sAM_ID = "";
            string sAM_PWD = "";
            string sAM_RE_PWD = "";
            string sAM_AG_ID = "";
            // The ID and group ID are cleaned as in fManager_Insert; the password is taken raw.
            sAM_ID = drInsert["AM_ID"].ToString().Trim().Replace("'", "");
            sAM_PWD = drInsert["AM_PWD"].ToString();
            sAM_RE_PWD = drInsert["AM_PWD"].ToString();
            sAM_AG_ID = drInsert["AM_AG_ID"].ToString().Trim().Replace("'", "");

            // Only the ID is required. An empty password leaves AM_PWD out of the SET list, so the
            // stored password stays unchanged.
            if (string.IsNullOrWhiteSpace(sAM_ID))
            {
                throw new Exception("아이디 또는 비밀번호가 없습니다.[535]");
            }

            string sCommand = " UPDATE ADMIN_MEMBER SET ";
            System.Text.StringBuilder sbInsertField = new StringBuilder();
            System.Text.StringBuilder sbInsertWhere = new StringBuilder();
            string sSplit = " ";
            
            // The row to update is chosen by the cleaned ID, written as a quoted literal.
            sbInsertWhere.Append(string.Format(" WHERE AM_ID = '{0}'", sAM_ID));

            // A new password passes through CommUtility.fConvertSHA_5 with apostrophes doubled,
            // matching how fManager_Insert stores it.
            if (string.IsNullOrWhiteSpace(sAM_PWD) == false)
            {
                sbInsertField.Append(string.Format("AM_PWD = '{1}'", sSplit, CommUtility.fConvertSHA_5(sAM_PWD).Replace("'", "''")));
                sSplit = " , ";
            }

            // sAM_RE_PWD comes from the same AM_PWD column, so this runs exactly when the branch
            // above does, clearing AM_RE_PWD along with the new password.
            if (string.IsNullOrWhiteSpace(sAM_RE_PWD) == false)
            {
                sbInsertField.Append(",AM_RE_PWD = ''");
            }

            // If no password was given, sSplit is still " " and AM_AG_ID becomes the first
            // assignment. Either way sSplit is ", " afterwards.
            if (sAM_AG_ID == null || string.IsNullOrWhiteSpace(sAM_AG_ID))
            {
                sbInsertField.Append(string.Format("{0} AM_AG_ID = null", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_AG_ID = '{1}'", sSplit, sAM_AG_ID));
            }
            sSplit = " , ";

            // An empty comment is stored as null; otherwise it is trimmed and loses its
            // apostrophes.
            if (drInsert["AM_COMMENT"] == null || drInsert["AM_COMMENT"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_COMMENT"].ToString().Replace("'", "")))
            {
                sbInsertField.Append(string.Format("{0} AM_COMMENT = null", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_COMMENT = '{1}'", sSplit, drInsert["AM_COMMENT"].ToString().Trim().Replace("'", "")));
            }
            if (drInsert["AM_CM_SEQ"] == null || drInsert["AM_CM_SEQ"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_CM_SEQ"].ToString().Replace("'", "")))
            {
                sbInsertField.Append(string.Format("{0} AM_CM_SEQ = null", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_CM_SEQ = {1}", sSplit, drInsert["AM_CM_SEQ"].ToString().Trim().Replace("'", "")));
            }

            if (drInsert["AM_LEVEL"] == null || drInsert["AM_LEVEL"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_LEVEL"].ToString().Replace("'", "")))
            {
                // A missing level becomes 1011, and a missing sort number becomes 1, at 1106.
                sbInsertField.Append(string.Format("{0} AM_LEVEL = 1011", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_LEVEL = {1}", sSplit, drInsert["AM_LEVEL"].ToString().Trim().Replace("'", "")));
            }

            if (drInsert["AM_SORT_NO"] == null || drInsert["AM_SORT_NO"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_SORT_NO"].ToString().Replace("'", "")))
            {
                sbInsertField.Append(string.Format("{0} AM_SORT_NO = 1", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_SORT_NO = {1}", sSplit, drInsert["AM_SORT_NO"].ToString().Trim().Replace("'", "")));
            }

            // The modification time is the local clock formatted as "yyyy-MM-dd HH:mm:ss" and
            // written as a quoted literal.
            sbInsertField.Append(string.Format("{0} AM_MODY_DATETIME = '{1}'", sSplit, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

            if (drInsert["AM_MOD_ADMIN"] == null || drInsert["AM_MOD_ADMIN"] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert["AM_MOD_ADMIN"].ToString().Replace("'", "")))
            {
                sbInsertField.Append(string.Format("{0} AM_MOD_ADMIN = null", sSplit));
            }
            else
            {
                sbInsertField.Append(string.Format("{0} AM_MOD_ADMIN = '{1}'", sSplit, drInsert["AM_MOD_ADMIN"].ToString().Trim().Replace("'", "")));
            }

            // power - adminPermissionDefine 를 이용하여 설정한다.
            ArrayList allPowerList = new ArrayList();
            StringBuilder sb_PowerListInsert = new StringBuilder();
            string sPowerCommand = " UPDATE ADMIN_PERMISSION SET ";

            // 권한 최신화
            AdminPermissionDefine adminPDefine = new AdminPermissionDefine();

            // The permission flags are taken from the row exactly as in fManager_Insert, with all
            // three set from the one column per code.
            foreach (AdminPermissionDefineField wrk_FieldClass in adminPDefine.permissionList)
            {
                if (drInsert[wrk_FieldClass.amp_Code] == null || drInsert[wrk_FieldClass.amp_Code] == System.DBNull.Value || string.IsNullOrWhiteSpace(drInsert[wrk_FieldClass.amp_Code].ToString()))
                {
                    wrk_FieldClass.is_Allow = false;
                    wrk_FieldClass.is_Allow_Sub = false;
                    wrk_FieldClass.is_Allow_DSub = false;
                }
                else
                {
                    wrk_FieldClass.is_Allow = bool.Parse(drInsert[wrk_FieldClass.amp_Code].ToString());
                    wrk_FieldClass.is_Allow_Sub = bool.Parse(drInsert[wrk_FieldClass.amp_Code].ToString());
                    wrk_FieldClass.is_Allow_DSub = bool.Parse(drInsert[wrk_FieldClass.amp_Code].ToString());
                }
            }
            string updateItemSplit = " ";
            string updateWhere = string.Format(" WHERE AMP_AM_ID = '{0}' ", sAM_ID);
            // One UPDATE is built per permission code, matched by administrator ID and AMP_CODE,
            // and each one also stamps AMP_MODY_DATETIME and sets AMP_MOD_ADMIN to null. A typical
            // text is " UPDATE ADMIN_PERMISSION SET   AMP_G_ALLOW = 1,  AMP_G_ALLOW_SUB = 1, ...
            // WHERE AMP_AM_ID = 'admin'  AND  AMP_CODE = 'X' ".
            foreach (AdminPermissionDefineField wrk_FieldClass in adminPDefine.permissionList)
            {
                // The separator is reset for each statement so every SET list starts without a
                // comma.
                updateItemSplit = " ";
                if (wrk_FieldClass.is_Allow)
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW = 1", updateItemSplit));
                }
                else
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW = 0", updateItemSplit));
                }

                updateItemSplit = ", ";

                if (wrk_FieldClass.is_Allow_Sub)
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW_SUB = 1", updateItemSplit));
                }
                else
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW_SUB = 0", updateItemSplit));
                }

                if (wrk_FieldClass.is_Allow_DSub)
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW_DSUB = 1", updateItemSplit));
                }
                else
                {
                    sb_PowerListInsert.Append(string.Format("{0} AMP_G_ALLOW_DSUB = 0", updateItemSplit));
                }

                sb_PowerListInsert.Append(string.Format("{0} AMP_MODY_DATETIME = '{1}'", updateItemSplit, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                sb_PowerListInsert.Append(string.Format("{0} AMP_MOD_ADMIN = null", updateItemSplit));

                allPowerList.Add(string.Format("{0} {1} {2} AND  AMP_CODE = '{3}' ", sPowerCommand, sb_PowerListInsert.ToString(), updateWhere, wrk_FieldClass.amp_Code));
                sb_PowerListInsert.Clear();
            }
            

            // firebird
            FbConnection cmsCon = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand cmsCmd_1 = cmsCon.CreateCommand();
            {
                cmsCmd_1.CommandType = CommandType.Text;

                cmsCmd_1.CommandText = string.Format("{0} {1} {2} ", sCommand, sbInsertField.ToString(), sbInsertWhere.ToString());
            }

            FbCommand cmsCmd_2 = cmsCon.CreateCommand();
            {
                cmsCmd_2.CommandType = CommandType.Text;
            }

            int result_basic = -1;
            // Whenever the method returns it returns true; every failure leaves as an exception.
            int result = -1;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cmsCon, dbConDataHelper.databaseServerType);
                FbTransaction sqlTrans = cmsCon.BeginTransaction();

                cmsCmd_1.Transaction = sqlTrans;
                cmsCmd_2.Transaction = sqlTrans;
                try
                {
                    // --  기본 수행 --------------------------
                    result_basic = cmsCmd_1.ExecuteNonQuery();
                    // Zero updated member rows, as with an unknown ID, aborts and rolls back.
                    if (result_basic <= 0)
                    {
                        throw new Exception("관리자 입력에 실패하였습니다. 확인후 다시 시도하여 주세요.");
                    }

                    foreach (string wrk_CommandText in allPowerList)
                    {
                        cmsCmd_2.CommandText = wrk_CommandText.ToString();
                        result = cmsCmd_2.ExecuteNonQuery();

                        // Every permission UPDATE must hit at least one row. An administrator
                        // missing an ADMIN_PERMISSION row for any code now in permissionList
                        // therefore fails the whole update.
                        if (result <= 0)
                        {
                            throw new Exception("관리자 권한 입력에 실패하였습니다. 확인후 다시 시도하여 주세요.");
                        }
                    }

                    sqlTrans.Commit();
                }
                catch (Exception ex)
                {
                    sqlTrans.Rollback();
                    // The message is kept and then wrapped with the database-settings prefix by
                    // the outer catch.
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmsCmd_1 != null)
                {
                    cmsCmd_1.Dispose();
                    cmsCmd_1 = null;
                }

                if (cmsCmd_2 != null)
                {
                    cmsCmd_2.Dispose();
                    cmsCmd_2 = null;
                }
                
                // Cleanup mirrors the other methods: the connection is closed only if still open,
                // then disposed.
                if (cmsCon != null)
                {
                    if (cmsCon.State != ConnectionState.Closed)
                    {
                        cmsCon.Close();
                    }

                    cmsCon.Dispose();
                    cmsCon = null;
                }
            }
            // -----------------------------------------------
            
            return true;
        }
    }
}
