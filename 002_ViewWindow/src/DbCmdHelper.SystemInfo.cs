/*
 * Reads and writes the single system-settings row (CSS_SEQ = 0) of CUSTOMER_MEMBER_SYSTEM, stores
 * and restores a binary-serialized link-user object in a CODE_DEFINE row, and builds message-list
 * rows for insertion. Every database method follows one pattern: get a Firebird connection from
 * dbConDataHelper, call CommUtility.fClose_mSystem_DbConnect, start a transaction, run the
 * command, and commit. On failure it rolls back and rethrows wrapped in a database-settings
 * message, and the finally block closes and disposes the connection. mSystem_Master_Update mirrors
 * each value it writes into the caller's DataRow and keeps those edits only when the commit
 * succeeds. The link-user select inserts the CODE_DEFINE row when it is absent, which the
 * link-user update relies on because it throws when no row matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data;
using System.Reflection;

using System.Drawing;
using System.Data.SqlClient;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;

using ChurchWebServiceOldLibary;

using ChurchManager.Library;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel;
using ChurchManager.Message;
//FireBird
using FirebirdSql.Data.FirebirdClient;
namespace ChurchManager
{
    //운영 DB 관리 명령문//
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Builds an UPDATE that sets only the columns whose argument is non-null, and copies the
        /// same values into argRow so the caller's row matches the database after a successful
        /// commit. The WHERE clause is fixed to CSS_SEQ = 0 whatever the arguments are. The method
        /// returns the affected row count.
        /// </summary>
        protected internal int mSystem_Master_Update(
            DataRow argRow, 
            int argSeq,
            object argAutoBackup, 
            object argAutoBackupUrl, 
            object argBackup_FLAG, 
            object argBackup_EXT, 
            object argBackup_TYPE, 
            object argSystem_Version
            )
        {
            // The null check runs before BeginEdit, so a missing row never leaves an edit open.
            if (argRow == null) { throw new Exception("수정데이터가 잘못되었습니다."); }
            // Opening an edit lets CancelEdit undo the row assignments below if the database step
            // fails, or lets AcceptChanges keep them after commit.
            argRow.BeginEdit();
            Int32 numNR = -1;
            #region Update File
            var cmdText = " UPDATE CUSTOMER_MEMBER_SYSTEM SET  ";
            StringBuilder fieldinfo = new StringBuilder();
            StringBuilder whereinfo = new StringBuilder();
            List<FbParameter> paramList = new List<FbParameter>();
            // Comma starts as a single space, so the first column appended gets no leading comma,
            // and every branch switches it to ", ". Example: with only argAutoBackup = true and
            // argSystem_Version = "1.2", the SET list becomes " CSS_AUTO_BACKUP = 1,
            // CSS_SYSTEM_VERSION = @CSS_SYSTEM_VERSION". A null argument leaves its column out
            // entirely, so callers must pass at least one non-null value.
            String Comma = " ";
            whereinfo.Append(String.Format(" WHERE ( CSS_SEQ = 0 ) "));
            if (argAutoBackup != null)
            {
                // DBNull.Value.ToString() returns an empty string, so DBNull already lands in this
                // first branch and is written as 0/false. Any other non-blank value must be a
                // boxed Boolean: the cast in the next branch throws InvalidCastException outside
                // the try, and that exception reaches the caller unwrapped.
                if (String.IsNullOrWhiteSpace(argAutoBackup.ToString()) || (argAutoBackup == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_AUTO_BACKUP = 0", Comma));
                    Comma = ", ";
                    argRow["CSS_AUTO_BACKUP"] = false;
                }
                else if (((Boolean)argAutoBackup) == true)
                {
                    fieldinfo.Append(String.Format("{0}CSS_AUTO_BACKUP = 1", Comma));
                    Comma = ", ";
                    argRow["CSS_AUTO_BACKUP"] = true;
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_AUTO_BACKUP = 0", Comma));
                    Comma = ", ";
                    argRow["CSS_AUTO_BACKUP"] = false;
                }
            }
            // A non-blank URL is bound as a parameter. A blank or DBNull value is written as the
            // literal '', and the row gets an empty string.
            if (argAutoBackupUrl != null)
            {
                if (String.IsNullOrWhiteSpace(argAutoBackupUrl.ToString()) || (argAutoBackupUrl == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_AUTO_BACKUP_URL = ''", Comma));
                    Comma = ", ";
                    argRow["CSS_AUTO_BACKUP_URL"] = "";
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_AUTO_BACKUP_URL = @CSS_AUTO_BACKUP_URL", Comma));
                    // The parameter receives the ToString() text, while the row column receives
                    // the original object.
                    paramList.Add(new FbParameter("@CSS_AUTO_BACKUP_URL", argAutoBackupUrl.ToString()));
                    Comma = ", ";
                    argRow["CSS_AUTO_BACKUP_URL"] = argAutoBackupUrl;
                }
            }
            // Follows the same three-way rule as CSS_AUTO_BACKUP: blank or DBNull writes 0, a
            // boxed true writes 1, and a boxed false writes 0.
            if (argBackup_FLAG != null)
            {
                if (String.IsNullOrWhiteSpace(argBackup_FLAG.ToString()) || (argBackup_FLAG == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_FLAG = 0", Comma));
                    Comma = ", ";
                    argRow["CSS_BACKUP_FLAG"] = false;
                }
                else if (((Boolean)argBackup_FLAG) == true)
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_FLAG = 1", Comma));
                    Comma = ", ";
                    argRow["CSS_BACKUP_FLAG"] = true;
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_FLAG = 0", Comma));
                    Comma = ", ";
                    argRow["CSS_BACKUP_FLAG"] = false;
                }
            }
            // Follows the same rule as the URL: blank values become the literal '', and other
            // values are bound as text.
            if (argBackup_EXT != null)
            {
                if (String.IsNullOrWhiteSpace(argBackup_EXT.ToString()) || (argBackup_EXT == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_EXT = ''", Comma));
                    Comma = ", ";
                    argRow["CSS_BACKUP_EXT"] = "";
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_EXT = @CSS_BACKUP_EXT", Comma));
                    paramList.Add(new FbParameter("@CSS_BACKUP_EXT", argBackup_EXT.ToString()));
                    Comma = ", ";
                    argRow["CSS_BACKUP_EXT"] = argBackup_EXT;
                }
            }
            // A blank type writes the literal 0 to the column but puts an empty string in the row.
            // A non-blank value is bound as the raw object, without a ToString() conversion.
            if (argBackup_TYPE != null)
            {
                if (String.IsNullOrWhiteSpace(argBackup_TYPE.ToString()) || (argBackup_TYPE == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_TYPE = 0", Comma));
                    Comma = ", ";
                    argRow["CSS_BACKUP_TYPE"] = "";
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_BACKUP_TYPE = @CSS_BACKUP_TYPE", Comma));
                    paramList.Add(new FbParameter("@CSS_BACKUP_TYPE", argBackup_TYPE));
                    Comma = ", ";
                    argRow["CSS_BACKUP_TYPE"] = argBackup_TYPE;
                }
            }
            // The version is handled like the URL. A blank value writes '', and any other value is
            // bound as text.
            if (argSystem_Version != null)
            {
                if (String.IsNullOrWhiteSpace(argSystem_Version.ToString()) || (argSystem_Version == DBNull.Value))
                {
                    fieldinfo.Append(String.Format("{0}CSS_SYSTEM_VERSION = ''", Comma));
                    Comma = ", ";
                    argRow["CSS_SYSTEM_VERSION"] = "";
                }
                else
                {
                    fieldinfo.Append(String.Format("{0}CSS_SYSTEM_VERSION = @CSS_SYSTEM_VERSION", Comma));
                    paramList.Add(new FbParameter("@CSS_SYSTEM_VERSION", argSystem_Version.ToString()));
                    Comma = ", ";
                    argRow["CSS_SYSTEM_VERSION"] = argSystem_Version;
                }
            }
            #endregion
            // The connection and command are created before the try so that the finally block can
            // close and dispose them on every path.
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The result looks like " UPDATE CUSTOMER_MEMBER_SYSTEM SET   CSS_AUTO_BACKUP = 1
            // WHERE ( CSS_SEQ = 0 ) ", with the parameters appended in the same order the columns
            // were added.
            cmd.CommandText = String.Format("{0} {1} {2} ", cmdText, fieldinfo.ToString(), whereinfo.ToString());
            foreach (FbParameter param in paramList)
            {
                cmd.Parameters.Add(param);
            }
            try
            {
                // This call must come before BeginTransaction, which starts the transaction on
                // this same connection on the next line.
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    numNR = cmd.ExecuteNonQuery();
                    // Zero affected rows counts as a failure, so a missing settings row leads to a
                    // rollback and restores argRow through CancelEdit.
                    if (numNR == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                    // AcceptChanges runs only after the commit. It ends the edit and makes the new
                    // values the row's originals, so the row is no longer reported as Modified.
                    argRow.AcceptChanges();
                }
                catch (Exception e1)
                {
                    // The rollback undoes the database side, and CancelEdit restores the row
                    // values held before BeginEdit. The rethrow is wrapped again by the outer
                    // catch, so every failure, including zero rows, reaches the caller with the
                    // database-settings prefix and the original exception nested as the inner
                    // exception.
                    tran.Rollback();
                    argRow.CancelEdit();
                    throw new Exception(e1.Message, e1);
                }

            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                // The finally block runs on success and on failure. It disposes the command,
                // closes the connection only if it is still open, and then disposes it.
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            // A returned count is never 0, because zero rows throws above.
            return numNR;
        }
        /// <summary>
        /// Copies the seven settings columns of the CSS_SEQ = 0 row into argRow, which must already
        /// have columns with these names. Every failure throws, so the only value returned in
        /// practice is 1.
        /// </summary>
        protected internal int mSystem_Master_Select(DataRow argRow, Int32 argSeq)
        {
            if (argRow == null) { throw new Exception("가져올 정보가 부족합니다."); }
            Int32 resultCode = -1;
            //   00                              01            02                   03              04              05
            //   CSS_SEQ                         CSS_AUTO_BACKUP   CSS_AUTO_BACKUP_URL  CSS_BACKUP_FLAG  CSS_BACKUP_EXT  CSS_BACKUP_TYPE 
            //   06
            //   CSS_SYSTEM_VERSION
            StringBuilder selectSql = new StringBuilder();
            selectSql.Append(" SELECT CSS_SEQ, CSS_AUTO_BACKUP, CSS_AUTO_BACKUP_URL, CSS_BACKUP_FLAG, CSS_BACKUP_EXT, CSS_BACKUP_TYPE, CSS_SYSTEM_VERSION ");
            selectSql.Append(" FROM CUSTOMER_MEMBER_SYSTEM ");
            selectSql.Append(" WHERE ( CSS_SEQ = 0) ");
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = selectSql.ToString();
            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    FbDataReader drd = cmd.ExecuteReader(CommandBehavior.Default);
                    // Each row read overwrites the previous values in argRow. If no row exists,
                    // argRow is left untouched and 1 is still returned. AcceptChanges is not
                    // called, so an attached row that was Unchanged becomes Modified.
                    while (drd.Read())
                    {
                        argRow["CSS_SEQ"] = drd["CSS_SEQ"];
                        argRow["CSS_AUTO_BACKUP"] = drd["CSS_AUTO_BACKUP"];
                        argRow["CSS_AUTO_BACKUP_URL"] = drd["CSS_AUTO_BACKUP_URL"];
                        argRow["CSS_BACKUP_FLAG"] = drd["CSS_BACKUP_FLAG"];
                        argRow["CSS_BACKUP_EXT"] = drd["CSS_BACKUP_EXT"];
                        argRow["CSS_BACKUP_TYPE"] = drd["CSS_BACKUP_TYPE"];
                        argRow["CSS_SYSTEM_VERSION"] = drd["CSS_SYSTEM_VERSION"];
                    }
                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                    // resultCode is set only after the commit. The failure path throws instead of
                    // reaching the return, so -1 never comes back.
                    resultCode = 1;
                    // The reader is closed and disposed after the commit on the success path.
                    if (drd.IsClosed == false) { drd.Close(); drd.Dispose(); drd = null; }
                }
                catch (Exception e1)
                {
                    tran.Rollback();
                    throw new Exception(e1.Message, e1);
                }
            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); cmd =  null; }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            return resultCode;
        }
        /// <summary>
        /// Returns the stored version text, or "0.000" when the row is missing or the column is
        /// null, DBNull or blank.
        /// </summary>
        protected internal String mSystem_DB_DesignVersion_Select()
        {
            String resultCode = "0.000";
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " select css_system_version from customer_member_system where css_seq = 0 ";
            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    // ExecuteScalar returns the first column of the first row, or null when no row
                    // matches CSS_SEQ = 0.
                    Object obj = cmd.ExecuteScalar();
                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                    // Both null (no row) and DBNull (a null column) keep the "0.000" default.
                    // Whitespace-only text keeps it as well, through the inner check.
                    if ((obj != null) && (obj != DBNull.Value))
                    {
                        if (!string.IsNullOrWhiteSpace(obj.ToString()))
                        {
                            resultCode = obj.ToString();
                        }
                    }
                }
                catch (Exception e1)
                {
                    tran.Rollback();
                    throw new Exception(e1.Message, e1);
                }
            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            return resultCode;
        }
        /// <summary>
        /// Writes a new version text to the settings row. A blank argument throws before any
        /// connection is requested.
        /// </summary>
        protected internal Boolean mSystem_DB_DesignVersion_Update(String argVersion)
        {
            if (string.IsNullOrWhiteSpace(argVersion))
            {
                throw new Exception("수정데이터가 잘못되었습니다.");
            }
            Int32 numNR = -1;
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "update customer_member_system set css_system_version = @css_system_version where ( css_seq = 0 )";
            // The version is bound as a VarChar parameter rather than being formatted into the SQL
            // text.
            cmd.Parameters.Add("@css_system_version", FbDbType.VarChar).Value = argVersion;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    numNR = cmd.ExecuteNonQuery();
                    // Zero affected rows throws, so a missing settings row ends in a rollback and
                    // the wrapped exception.
                    if (numNR == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                }
                catch (Exception e1)
                {
                    tran.Rollback();
                    throw new Exception(e1.Message, e1);
                }
            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose(); cmd = null;
                }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            // Zero rows throws above, so for an UPDATE this returns true whenever the method
            // completes normally.
            if (numNR > 0) { return true; } else { return false; }
        }
        /// <summary>
        /// Reads the two stored values for a fixed CODE_DEFINE code. If that row does not exist,
        /// the method inserts it in the same transaction. It then returns either the deserialized
        /// stored object or a default object.
        /// </summary>
        internal Message_Popbill_LinkUser auth_LinkUser_Certi_Select()
        {
            StringBuilder selectSql = new StringBuilder();
            selectSql.Append(" SELECT CD_ADD_BOB1, CD_ADD_BOB3 ");
            selectSql.Append(" FROM CODE_DEFINE WHERE ( CD_CODE = 'LINKHUB2USER4AUTH' ) ");
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = selectSql.ToString();

            // The insert command is prepared up front but runs only when the select finds no row.
            // It shares the transaction, so the insert is committed together with the read.
            FbCommand cmd2 = fbCon.CreateCommand();
            cmd2.CommandType = CommandType.Text;
            cmd2.CommandText = "INSERT INTO CODE_DEFINE (CD_CODE, CD_TEXT, CD_VALUE, CD_COMMENT, CD_USED) VALUES ( 'LINKHUB2USER4AUTH', '0', null, 'LinkUserInfo', 1 ) ";

            Object seqobj = null;
            Object cert_object = null;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                cmd2.Transaction = tran;
                try
                {
                    FbDataReader drd = cmd.ExecuteReader();
                    // Only the first matching row is read.
                    if (drd.Read())
                    {
                        seqobj = drd["CD_ADD_BOB1"];
                        cert_object = drd["CD_ADD_BOB3"];
                    }
                    else
                    {
                        // The reader is closed before the insert runs on the same connection. The
                        // new row leaves CD_ADD_BOB1 and CD_ADD_BOB3 unset, so this call returns
                        // the default object, and a later auth_LinkUser_Certi_Update now has a row
                        // to match.
                        drd.Close();
                        cmd2.ExecuteNonQuery();
                    }

                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                    // On the path where a row was found, the reader is still open here and is
                    // closed after the commit.
                    if (drd.IsClosed == false) { drd.Close(); drd.Dispose(); drd = null; }
                }
                catch (Exception e1)
                {
                    tran.Rollback();
                    throw new Exception(e1.Message, e1);
                }
            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            // This default is returned whenever no stored bytes exist, for example right after the
            // insert above. It is built after the connection has been released.
            Message_Popbill_LinkUser resultUserInfo = new Message_Popbill_LinkUser("YOUR_LINK_ID", "YOUR_SECRET_KEY", "", "", false);
            // Null (no row) and DBNull (an empty column) skip deserialization. Otherwise the
            // stored value must come back as a byte array for the cast below.
            if (cert_object != null && cert_object != DBNull.Value && !string.IsNullOrWhiteSpace(cert_object.ToString()))
            {
                // Deserialization runs after the try/finally. A SerializationException from the
                // binder, or a bad cast, reaches the caller without the database-settings wrapper.
                BinaryFormatter bformatter = new BinaryFormatter();
                bformatter.Binder = new StoredTypeDeserializationBinder(typeof(Message_Popbill_LinkUser));
                using (MemoryStream mStream = new MemoryStream((byte[])(cert_object)))
                {
                    Object obj = bformatter.Deserialize(mStream);
                    // The root object must be the stored type, because the binder accepts no other
                    // root type and the cast below would fail otherwise.
                    resultUserInfo = (Message_Popbill_LinkUser)(obj);
                }
            }
            return resultUserInfo;
        }
        // 보관한 형식과 그 안의 문자열 목록만 풀어 준다
        internal sealed class StoredTypeDeserializationBinder : SerializationBinder
        {
            /// <summary>
            /// The one type the binder will resolve, besides List&lt;string&gt;.
            /// </summary>
            private readonly Type mStoredType;
            internal StoredTypeDeserializationBinder(Type argStoredType) { mStoredType = argStoredType; }
            /// <summary>
            /// Matching uses typeName only and ignores assemblyName, so stored data binds whatever
            /// assembly text was recorded with it. Example: the stored type's FullName returns
            /// mStoredType, a name starting "System.Collections.Generic.List`1[[System.String,"
            /// returns List&lt;string&gt;, and any other name throws SerializationException with
            /// that name as the message.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == mStoredType.FullName) { return mStoredType; }
                if (typeName.StartsWith("System.Collections.Generic.List`1[[System.String,")) { return typeof(List<string>); }
                throw new SerializationException(typeName);
            }
        }
        /// <summary>
        /// Serializes the object into bytes, stores them in CD_ADD_BOB3 and sets CD_ADD_BOB1 to
        /// null. The CODE_DEFINE row must already exist, because zero rows throws;
        /// auth_LinkUser_Certi_Select creates the row when it is missing.
        /// </summary>
        internal Int32 auth_LinkUser_Certi_Update(Message_Popbill_LinkUser arg_UserInfo)
        {
            if (arg_UserInfo == null)
            {
                throw new Exception("데이터가 잘못되었습니다.");
            }
            // Serialization finishes before a connection is requested, so a serialization error
            // never touches the database.
            Byte[] object_arg_UserInfo = null;
            BinaryFormatter bformatter = new BinaryFormatter();
            bformatter.Binder = new AllowAllAssemblyVersionsDeserializationBinder();
            using (MemoryStream mStream = new MemoryStream())
            {
                bformatter.Serialize(mStream, arg_UserInfo);
                object_arg_UserInfo = mStream.ToArray();
            }
            Int32 numNR = -1;
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = fbCon.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = " UPDATE CODE_DEFINE SET CD_ADD_BOB1 = @CD_ADD_BOB1, CD_ADD_BOB3 = @CD_ADD_BOB3 WHERE ( CD_CODE = 'LINKHUB2USER4AUTH' ) ";
            cmd.Parameters.Add("@CD_ADD_BOB1", FbDbType.VarChar);
            cmd.Parameters.Add("@CD_ADD_BOB3", FbDbType.VarChar);
            // CD_ADD_BOB1 is cleared on every update, and only CD_ADD_BOB3 carries the serialized
            // bytes.
            cmd.Parameters["@CD_ADD_BOB1"].Value = null;
            cmd.Parameters["@CD_ADD_BOB3"].Value = object_arg_UserInfo;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction tran = fbCon.BeginTransaction();
                cmd.Transaction = tran;
                try
                {
                    numNR = cmd.ExecuteNonQuery();
                    // Zero matching rows rolls back and throws; it happens, for instance, when the
                    // select has never run against this database.
                    if (numNR == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    // commit if all commands succeed, transaction will auto-rollback
                    // when disposed if either commands fails
                    tran.Commit();
                }
                catch (Exception e1)
                {
                    tran.Rollback();
                    throw new Exception(e1.Message, e1);
                }
            }
            catch (Exception e2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e2.Message, e2);
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose(); fbCon = null;
                }
            }
            // The returned value is the affected row count and is never 0.
            return numNR;
        }
        /// <summary>
        /// Builds an empty, schema-only table of message-list columns. f_message_list_insert uses
        /// it only to obtain a row shaped with these columns.
        /// </summary>
        internal System.Data.DataTable message_list_DataTable_Template()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("CHK", typeof(System.Boolean)));
            dt.Columns.Add(new DataColumn("STATUS", typeof(String)));  //메시지 상태
            dt.Columns.Add(new DataColumn("STATUS_TEXT", typeof(String)));  //메시지 상태
            dt.Columns.Add(new DataColumn("UUID", typeof(String)));  //UUID
            dt.Columns.Add(new DataColumn("SEND_TYPE", typeof(String)));  //전송구분
            dt.Columns.Add(new DataColumn("SEND_FORM", typeof(String)));  //전송방법
            dt.Columns.Add(new DataColumn("RESERVE_DATE", typeof(DateTime)));  //예약일시
            dt.Columns.Add(new DataColumn("RECEPTION_DATE", typeof(DateTime)));  //접수일시
            dt.Columns.Add(new DataColumn("SEND_NUM", typeof(String)));  //발신전화번호
            dt.Columns.Add(new DataColumn("SUBJECT", typeof(String)));  //메시지 제목
            dt.Columns.Add(new DataColumn("CONTENTS", typeof(String)));  //메시지 내용
            dt.Columns.Add(new DataColumn("SEND_AMT", typeof(Int32)));  //총건수
            dt.Columns.Add(new DataColumn("RECEPTION_NO", typeof(String)));  //접수번호
            dt.Columns.Add(new DataColumn("ATT_FILE1", typeof(Byte[])));  //첨부이미지 1
            dt.Columns.Add(new DataColumn("ATT_FILE_TYPE1", typeof(String)));  //첨부이미지 1 확장자
            dt.Columns.Add(new DataColumn("ATT_FILE2", typeof(Byte[])));  //첨부이미지 2
            dt.Columns.Add(new DataColumn("ATT_FILE_TYPE2", typeof(String)));  //첨부이미지 2 확장자
            dt.Columns.Add(new DataColumn("ATT_FILE3", typeof(Byte[])));  //첨부이미지 3
            dt.Columns.Add(new DataColumn("ATT_FILE_TYPE3", typeof(String)));  //첨부이미지 3 확장자
            dt.Columns.Add(new DataColumn("SEND_AMT_S", typeof(Int32)));  //SEND_AMT_S
            dt.Columns.Add(new DataColumn("SEND_AMT_F", typeof(Int32)));  //SEND_AMT_F
            dt.Columns.Add(new DataColumn("SEND_AMT_C", typeof(Int32)));  //SEND_AMT_C
            dt.Columns.Add(new DataColumn("SEND_AMT_R", typeof(Int32)));  //SEND_AMT_R
            dt.Columns.Add(new DataColumn("RECEIVE_NO", typeof(String)));  //RECEIVE_NO
            dt.Columns.Add(new DataColumn("SENDING_DATE", typeof(DateTime)));  //SENDING_DATE
            dt.Clear();
            return dt;
        }
        /// <summary>
        /// Fills a new row from the arguments and hands it to message_list_insert. Columns it does
        /// not set, such as CHK, STATUS, UUID, RECEPTION_DATE and the SEND_AMT_* counts, keep the
        /// DBNull a new row starts with.
        /// </summary>
        internal void f_message_list_insert(
            string arg_RegistrationNumber, 
            string arg_type,  
            bool send_form,
            DateTime? arg_ReserveDate, 
            string arg_SendNumber, 
            string arg_subject, 
            string arg_contents, 
            int arg_send_amount, 
            string arg_att1
            )
        {
            // Each call builds a fresh table. NewRow returns a detached row that is never added to
            // that table.
            DataRow insertRow = message_list_DataTable_Template().NewRow();
            insertRow["SEND_TYPE"] = arg_type;
            // The boolean is stored as the text "1" or "0", because SEND_FORM is a String column.
            if (send_form)
            {
                insertRow["SEND_FORM"] = "1";
            }
            else
            {
                insertRow["SEND_FORM"] = "0";
            }
            // A null reserve date is stored as DBNull; otherwise the nullable's value is assigned.
            if (!(arg_ReserveDate.HasValue))
            {
                insertRow["RESERVE_DATE"] = System.DBNull.Value;
            }
            else 
            {
                insertRow["RESERVE_DATE"] = arg_ReserveDate;
            }
            insertRow["SEND_NUM"] = arg_SendNumber;
            insertRow["SUBJECT"] = arg_subject;
            insertRow["CONTENTS"] = arg_contents;
            insertRow["SEND_AMT"] = arg_send_amount;
            insertRow["RECEPTION_NO"] = arg_RegistrationNumber;
            // Both first-attachment columns start as DBNull and are overwritten only when the file
            // has an image extension from the list below.
            insertRow["ATT_FILE1"] = System.DBNull.Value;
            insertRow["ATT_FILE_TYPE1"] = System.DBNull.Value;
            if (arg_att1 != null)
            {
                // The extension is lowercased before matching, so "Photo.PNG" gives ".png" and
                // ATT_FILE_TYPE1 = "img.png". Other extensions, such as ".pdf", or a path with no
                // extension fall to default and leave both columns DBNull.
                string fileType = Path.GetExtension(arg_att1).ToLower();
                switch (fileType)
                {
                    case ".jpg":
                    case ".jpe":
                    case ".bmp":
                    case ".gif":
                    case ".png":
                        insertRow["ATT_FILE_TYPE1"] = "img" + fileType;
                        // Image.FromFile throws if the file is missing or not a readable image.
                        // Nothing here catches it, so no insert happens in that case.
                        Image image = Image.FromFile(arg_att1);
                        Byte[] imageBytes = null;
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // The image is always re-encoded as JPEG. A .png attachment therefore
                            // stores JPEG bytes while ATT_FILE_TYPE1 reads "img.png".
                            image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                            imageBytes = memoryStream.ToArray();
                        }
                        insertRow["ATT_FILE1"] = imageBytes;
                        break;
                    default:
                        break;
                }
            }
            // The second and third attachment slots are always stored as DBNull by this method.
            insertRow["ATT_FILE2"] = System.DBNull.Value;
            insertRow["ATT_FILE_TYPE2"] = System.DBNull.Value;
            insertRow["ATT_FILE3"] = System.DBNull.Value;
            insertRow["ATT_FILE_TYPE3"] = System.DBNull.Value;
            this.message_list_insert(insertRow);
        }
    }
}
