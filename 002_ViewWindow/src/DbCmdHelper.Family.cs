/*
 * Handles family grouping, member photos and reference checks on the CHRIST_MEMBER table through
 * Firebird. Family membership is held in CM_FAMILY_MASTER_CM_SEQ, where each member points at the
 * CM_SEQ of the family master, so moving people between families means rewriting that column on
 * one or several rows. Methods that change several rows queue (SQL text, parameter array) pairs in
 * an ArrayList and replay them on one command inside a single transaction. Before each statement,
 * fSetFamilyCommandParameters rebinds @P0..@Pn. fChristMember_FAMILY_ADD_UPDATE calls
 * fChristMember_FAMILY_FamilyKeyList to find the family left behind when its master leaves, and
 * each database method opens its own connection from dbConDataHelper, disposes it in finally and
 * rethrows failures wrapped in a new Exception.
 */
namespace ChurchManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Text;

    public partial class DbCmdHelper
    {
        /// <summary>
        /// Detaches argCmSeq from its family and makes that member the master of a one-person
        /// family with the given relation code. The remaining rows of argFamiliy are regrouped
        /// under a new master chosen from among them. Returns 1 after the commit; failures surface
        /// as exceptions, not as -1.
        /// </summary>
        protected internal int fChristMember_FAMILY_OUT_UPDATE(DataTable argFamiliy, string argCmSeq, string argCode, string argCodeText)
        {
            // Both the member key and the family table are required. An empty table is allowed,
            // and then only the member's own row is updated.
            if ((string.IsNullOrWhiteSpace(argCmSeq) || (argFamiliy == null)))
            {
                throw new Exception("삭제할 데이터가 부족합니다.");
            }
            // A blank code becomes the marker "NULL", so the relation code column is cleared
            // rather than set to an empty string. A caller passing the literal text NULL gets the
            // same result.
            if ((argCode == null) || string.IsNullOrWhiteSpace(argCode.Trim()))
            {
                argCode = "NULL";
            }
            // Blank relation text is stored as an empty string, not as NULL, unlike the code.
            if ((argCodeText == null) || string.IsNullOrWhiteSpace(argCodeText))
            {
                argCodeText = "";
            }
            int num = -1;
            // The "NULL" marker maps to DBNull here; any other code is stored trimmed.
            object codeValue = (argCode == "NULL") ? (object)DBNull.Value : argCode.Trim();
            ArrayList argSqlCmdList = new ArrayList();
            string str = " UPDATE CHRIST_MEMBER SET  ";
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            string str2 = " ";
            // The first statement targets the leaving member itself. @P0 serves both in WHERE and
            // as the new master key, so the member ends up pointing at its own CM_SEQ.
            builder2.Append(" WHERE (CM_SEQ = @P0) ");
            // Hold code and name are written as literal NULL in the SQL text, so they need no
            // parameter; only @P0..@P2 are bound for this statement.
            builder.Append(string.Format("{0} CM_CHRIST_HOLD_CODE = NULL, CM_CHRIST_HOLD_NAME = NULL ", str2));
            str2 = " , ";
            builder.Append(string.Format("{0} CM_FAMILY_MASTER_CM_SEQ = @P0 ", str2));
            str2 = " , ";
            builder.Append(string.Format("{0} CM_CHRIST_FAMILY_RELATION = @P1 ", str2));
            str2 = " , ";
            builder.Append(string.Format("{0} CM_CHRIST_FAMILY_RELATION_TXT = @P2 ", str2));
            str2 = " , ";
            // Queued first, so the leaving member is split off before the others are regrouped.
            // The array order must match @P0 = member key, @P1 = relation code, @P2 = relation
            // text.
            argSqlCmdList.Add(new object[] { string.Format("{0} {1} {2} ", str, builder.ToString(), builder2.ToString()), new object[] { argCmSeq.Trim(), codeValue, argCodeText } });
            // str3 holds the new master key for the rest of the family and stays empty until a
            // qualifying row is found.
            string str3 = "";
            // Iterates the DefaultView, so any RowFilter or sort set on the table decides which
            // rows are regrouped and which of them becomes the new master.
            foreach (DataRowView view in argFamiliy.DefaultView)
            {
                // Rows whose CM_SEQ is null, DBNull or blank are skipped entirely.
                if (((view["CM_SEQ"] != null) && (view["CM_SEQ"] != DBNull.Value)) && !string.IsNullOrWhiteSpace(view["CM_SEQ"].ToString()))
                {
                    string str5 = "";
                    str5 = view["CM_SEQ"].ToString().Trim().Replace("'", "");
                    // The trimmed, quote-stripped key is compared with argCmSeq as passed. The
                    // leaving member's own row is therefore skipped only when the two strings
                    // match exactly.
                    if (str5 != argCmSeq)
                    {
                        // str3 is set by the first qualifying row and never changes afterwards, so
                        // that member becomes the new master. Example: view rows 10, 11, 12 with
                        // argCmSeq "10": row 11 sets str3 to "11", and both 11 and 12 get
                        // CM_FAMILY_MASTER_CM_SEQ = 11, with 11 pointing at itself.
                        if ((str3 == null) || string.IsNullOrWhiteSpace(str3))
                        {
                            str3 = view["CM_SEQ"].ToString();
                        }
                        string str6 = "";
                        str6 = view["CM_SEQ"].ToString().Trim().Replace("'", "");
                        if (!string.IsNullOrWhiteSpace(str6))
                        {
                            StringBuilder builder3 = new StringBuilder();
                            StringBuilder builder4 = new StringBuilder();
                            string str7 = " ";
                            // The parameter roles are reversed relative to the first statement:
                            // here @P0 is the new master key and @P1 is the row being updated.
                            builder4.Append(" WHERE (CM_SEQ = @P1) ");
                            builder3.Append(string.Format("{0} CM_FAMILY_MASTER_CM_SEQ = @P0 ", str7));
                            str7 = " , ";
                            argSqlCmdList.Add(new object[] { string.Format("{0} {1} {2} ", str, builder3.ToString(), builder4.ToString()), new object[] { str3.Trim(), str6 } });
                        }
                    }
                }
            }

            // One command object is reused for every queued statement; only its text and
            // parameters change per iteration.
            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    // All queued statements run in one transaction, so the leaving member and the
                    // regrouped family change together or not at all.
                    for (int i = 0; i < argSqlCmdList.Count; i++)
                    {
                        object[] cmdItem = (object[])argSqlCmdList[i];
                        command.CommandText = cmdItem[0].ToString();
                        fSetFamilyCommandParameters(command, (object[])cmdItem[1]);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    num = 1;
                    return num;
                }
                catch (Exception exception)
                {
                    // On failure the transaction is rolled back and the command and connection are
                    // released here. Nulling them stops the finally block from disposing them a
                    // second time.
                    transaction.Rollback();
                    command.Dispose();
                    command = null;
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                    // The rethrown exception is caught again by the outer handler. Callers
                    // therefore see the database-settings prefix message followed by the original
                    // text, even for ordinary SQL errors.
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                // This block also runs after the successful return, closing and disposing the
                // connection that the commit left open.
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
            return num;
        }

        /// <summary>
        /// Moves member argCmSEQ into the family whose master key is argModyCmFamilyKey.
        /// argCmFamilyKey is the member's current master key. When the member is the master of its
        /// old family, the rest of that family is regrouped under a new master in the same
        /// transaction. Returns 1 on commit.
        /// </summary>
        protected internal int fChristMember_FAMILY_ADD_UPDATE(string argCmSEQ, string argCmFamilyKey, string argModyCmFamilyKey, string argCode, string argCodeText,string argHoldCode,string argHoldName)
        {
            // The member key and the target family key are mandatory. A missing current key only
            // means the member had no family and is normalised to null below.
            if ((argCmSEQ == null) || string.IsNullOrWhiteSpace(argCmSEQ) || (argModyCmFamilyKey == null) || string.IsNullOrWhiteSpace(argModyCmFamilyKey))
            {
                throw new Exception("합가시킬 성도의 정보가 부족합니다. [EMF031]");
            }
            if ((argCmFamilyKey == null) || string.IsNullOrWhiteSpace(argCmFamilyKey))
            {
                argCmFamilyKey = null;
            }
            // Joining the family the member already belongs to is rejected; the comparison uses
            // the untrimmed strings.
            if ((argCmFamilyKey != null) && (argCmFamilyKey == argModyCmFamilyKey))
            {
                throw new Exception("이미 가족에 포함되어 있는 성도입니다.");
            }
            int num = -1;
            object holdCodeValue = DBNull.Value;
            object holdNameValue = DBNull.Value;
            // A blank hold code or hold name is stored as NULL. The hold name also has single
            // quotes removed before it is stored.
            if ((argHoldCode != null) && !string.IsNullOrWhiteSpace(argHoldCode.Trim()))
            {
                holdCodeValue = argHoldCode.Trim();
            }
            if ((argHoldName != null) && !string.IsNullOrWhiteSpace(argHoldName.Trim().Replace("'", "")))
            {
                holdNameValue = argHoldName.Trim().Replace("'", "");
            }

            // text1 is the member's own update: it clears the relation code and text, sets the
            // hold fields and points the master key at the target family. Parameters: @P0 hold
            // code, @P1 hold name, @P2 new master key, @P3 member key.
            string text1 = " update CHRIST_MEMBER " +   
            " set CM_CHRIST_FAMILY_RELATION = NULL, CM_CHRIST_FAMILY_RELATION_TXT = NULL ";
            text1 += " ,CM_CHRIST_HOLD_CODE = @P0, CM_CHRIST_HOLD_NAME = @P1, CM_FAMILY_MASTER_CM_SEQ = @P2 WHERE CM_SEQ = @P3 ";
            object[] text1Values = new object[] { holdCodeValue, holdNameValue, argModyCmFamilyKey.Trim(), argCmSEQ.Trim() };

            // When the member's key differs from its current master key, including when that key
            // is null, only text1 runs, in its own transaction.
            if (argCmSEQ != argCmFamilyKey)
            {
                //가족의 어떤 한사람을 다른 가족키로 합가시키는 경우
                FirebirdSql.Data.FirebirdClient.FbConnection fbConnection = this.dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
                FirebirdSql.Data.FirebirdClient.FbCommand command2 = fbConnection.CreateCommand();
                command2.CommandType = CommandType.Text;
                command2.CommandText = text1;
                fSetFamilyCommandParameters(command2, text1Values);

                try
                {
                    CommUtility.fClose_mSystem_DbConnect(fbConnection, this.dbConDataHelper.databaseServerType);
                    // The transaction wraps a single update, so commit or rollback covers just
                    // this member's row.
                    FirebirdSql.Data.FirebirdClient.FbTransaction transaction = fbConnection.BeginTransaction();
                    command2.Transaction = transaction;
                    try
                    {
                        command2.ExecuteNonQuery();

                        transaction.Commit();
                        num = 1;
                        return num;
                    }
                    catch (Exception exception)
                    {
                        // Same cleanup as in the other methods: roll back, release the command and
                        // connection, and let the outer handler add the settings prefix.
                        transaction.Rollback();
                        command2.Dispose();
                        command2 = null;
                        fbConnection.Close();
                        fbConnection.Dispose();
                        fbConnection = null;
                        throw new Exception(exception.Message, exception);
                    }
                }
                catch (Exception exception2)
                {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
                }
                finally
                {
                    if (command2 != null)
                    {
                        command2.Dispose();
                        command2 = null;
                    }
                    if (fbConnection != null)
                    {
                        if (fbConnection.State != ConnectionState.Closed)
                        {
                            fbConnection.Close();
                        }
                        fbConnection.Dispose();
                        fbConnection = null;
                    }
                }
                return num;
            }

            //argCmSEQ = argCmFamilyKey 일때

            ArrayList argSqlCmdList = new ArrayList();
            argSqlCmdList.Clear();
            // Reached only when the member is master of its old family. Fetches every member that
            // points at it, passing the member's own key as the NOT IN list so the member itself
            // is excluded.
            ArrayList otherFamiliyList = this.fChristMember_FAMILY_FamilyKeyList(argCmSEQ, argCmSEQ);
            // With no other members the list stays empty, and only text1 is run.
            if (otherFamiliyList.Count > 0)
            {
                //masterKey
                string argFamilyMaster = null;
                // The loop stops at the first entry, whose CM_SEQ becomes the new master. The
                // query has no ORDER BY, so which member that is depends on the order the database
                // returns. Example: master 5 of members 6 and 7 moves to family 20: 5 gets master
                // 20, then 6 and 7 both get master 6.
                foreach (object[] values in otherFamiliyList)
                {
                    if (values != null || values[0] != DBNull.Value || values[0].ToString() != argCmSEQ)
                    {
                        argFamilyMaster = values[0].ToString();
                        break;
                    }
                }
                // Every remaining member, the new master included, is repointed at
                // argFamilyMaster.
                foreach (object[] values in otherFamiliyList)
                {

                    argSqlCmdList.Add(new object[] { " update CHRIST_MEMBER set CM_FAMILY_MASTER_CM_SEQ = @P0 WHERE CM_SEQ = @P1 ", new object[] { argFamilyMaster, values[0].ToString() } });
                }
            }
            // Inserted at the front after the regroup statements are queued, so the leaving
            // master's own row is rewritten before the others.
            argSqlCmdList.Insert(0, new object[] { text1, text1Values });
            FirebirdSql.Data.FirebirdClient.FbConnection connection2 = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection2.CreateCommand();
            command.CommandType = CommandType.Text;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection2, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection2.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    // The parameters are rebound for each statement because text1 uses four and
                    // each regroup update uses two.
                    for (int i = 0; i < argSqlCmdList.Count; i++)
                    {
                        object[] cmdItem = (object[])argSqlCmdList[i];
                        command.CommandText = cmdItem[0].ToString();
                        fSetFamilyCommandParameters(command, (object[])cmdItem[1]);
                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                    num = 1;
                    return num;
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    command.Dispose();
                    command = null;
                    connection2.Close();
                    connection2.Dispose();
                    connection2 = null;
                    num = -1;
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection2 != null)
                {
                    if (connection2.State != ConnectionState.Closed)
                    {
                        connection2.Close();
                    }
                    connection2.Dispose();
                    connection2 = null;
                }
            }
            return num;
        }

        /// <summary>
        /// Returns an ArrayList of object[] { CM_SEQ, CM_FAMILY_MASTER_CM_SEQ } for every member
        /// whose master key equals argFamilyMaterKey, minus those listed in argNotInCmSeq. A blank
        /// master key returns an empty list without touching the database.
        /// </summary>
        protected internal ArrayList fChristMember_FAMILY_FamilyKeyList(string argFamilyMaterKey, string argNotInCmSeq)
        {
            ArrayList list = new ArrayList();
            if ((argFamilyMaterKey == null) || string.IsNullOrWhiteSpace(argFamilyMaterKey))
            {
                return list;
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(" SELECT CM_SEQ, CM_FAMILY_MASTER_CM_SEQ");
            builder.Append(" FROM CHRIST_MEMBER ");
            builder.Append(" WHERE CM_FAMILY_MASTER_CM_SEQ = @P0");
            List<object> keyValues = new List<object>();
            keyValues.Add(argFamilyMaterKey.Trim());
            // argNotInCmSeq is a comma-separated list, and each entry gets its own numbered
            // parameter after @P0. Example: "5, 8" appends " AND CM_SEQ NOT IN ( @P1, @P2 )" with
            // the values "5" and "8".
            if ((argNotInCmSeq != null) && !string.IsNullOrWhiteSpace(argNotInCmSeq))
            {
                List<string> notInNames = new List<string>();
                foreach (string notInItem in argNotInCmSeq.Split(','))
                {
                    notInNames.Add("@P" + keyValues.Count.ToString());
                    keyValues.Add(notInItem.Trim());
                }
                builder.Append(string.Format(" AND CM_SEQ NOT IN ( {0} )", string.Join(", ", notInNames.ToArray())));
            }
            // Parameters are bound before the connection is prepared, using the same @P numbering
            // built above.
            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = builder.ToString();
            fSetFamilyCommandParameters(command, keyValues.ToArray());
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    // Each row is stored as a two-element array: index 0 is CM_SEQ and index 1 is
                    // the master key, as read from the reader, which may be DBNull.
                    FirebirdSql.Data.FirebirdClient.FbDataReader reader = command.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                        object[] item = new object[] { reader["CM_SEQ"], reader["CM_FAMILY_MASTER_CM_SEQ"] };
                        list.Add(item);
                    }
                    // The read-only transaction is committed before the reader is closed. On
                    // success the list is returned from inside the try, and the finally block
                    // still disposes the command and connection.
                    transaction.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                    return list;
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the four photo name and path columns of the member identified by
        /// argRow["CM_SEQ"]. The row must contain all five columns, or the DataRow indexer throws.
        /// </summary>
        protected internal int fChristMemberUpdate_Image(DataRow argRow)
        {
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.[E030030]");
            }
            if ((((argRow["CM_SEQ"] == null) || (argRow["CM_SEQ"] == DBNull.Value)) || string.IsNullOrWhiteSpace(argRow["CM_SEQ"].ToString())))
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }
            int num = -1;
            string str = " UPDATE CHRIST_MEMBER SET  ";
            StringBuilder builder = new StringBuilder();
            StringBuilder builder2 = new StringBuilder();
            string str2 = " ";
            builder2.Append(" WHERE (CM_SEQ = @CM_SEQ) ");
            // Each fDataDbStrToSqlValue call receives the column value, the column name and the
            // separator to put in front. The first call gets a blank separator and every later one
            // a comma, as in the SET lists built elsewhere.
            builder.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_ID_NAME"], "CM_PHOTO_ID_NAME", str2));
            str2 = " , ";
            builder.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_ID_PATH"], "CM_PHOTO_ID_PATH", str2));
            builder.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_SUB_NAME"], "CM_PHOTO_SUB_NAME", str2));
            builder.Append(CommUtility.fDataDbStrToSqlValue(argRow["CM_PHOTO_SUB_PATH"], "CM_PHOTO_SUB_PATH", str2));
            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            // The statement joins the UPDATE head, the SET list and the WHERE clause keyed on
            // @CM_SEQ.
            command.CommandText = string.Format("{0} {1} {2} ", str, builder.ToString(), builder2.ToString());
            // Only the key is added as a parameter here; the photo values come from the SET text
            // itself.
            command.Parameters.AddWithValue("@CM_SEQ", argRow["CM_SEQ"].ToString().Trim());
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    command.ExecuteNonQuery();
                    transaction.Commit();
                    num = 1;
                    return num;
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    command.Dispose();
                    command = null;
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
            return num;
        }

        /// <summary>
        /// Stores raw image bytes in CM_ADD_BINARY for member argCmSeq. Keys below 1 are rejected
        /// before any connection is requested.
        /// </summary>
        protected internal int fChristMemberUpdate_Image(long argCmSeq, byte[] argImageSource)
        {
            if (argCmSeq < 1L)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }
            int num = -1;
            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = " UPDATE CHRIST_MEMBER SET CM_ADD_BINARY = @CM_ADD_BINARY WHERE (CM_SEQ = @CM_SEQ) ";
            command.Parameters.Add("CM_SEQ", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt);
            command.Parameters.Add("CM_ADD_BINARY", FirebirdSql.Data.FirebirdClient.FbDbType.Binary);
            command.Parameters["@CM_SEQ"].Value = argCmSeq;
            // A null or zero-length array clears the column to NULL instead of storing an empty
            // blob, so fChristMemberSelect_Image later returns null for it rather than an empty
            // array.
            if ((argImageSource == null) || (argImageSource.Length == 0))
            {
                command.Parameters["@CM_ADD_BINARY"].Value = DBNull.Value;
            }
            else
            {
                command.Parameters["@CM_ADD_BINARY"].Value = argImageSource;
            }
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    command.ExecuteNonQuery();
                    transaction.Commit();
                    num = 1;
                    return num;
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    command.Dispose();
                    command = null;
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
            return num;
        }

        /// <summary>
        /// Reads CM_ADD_BINARY for one member and returns the stored bytes, or null when there is
        /// nothing stored. Keys below 1 throw before any database access.
        /// </summary>
        protected internal byte[] fChristMemberSelect_Image(long argCmSeq)
        {
            if (argCmSeq < 1L)
            {
                throw new Exception("수정할 데이터가 부족합니다. [E030040]");
            }
            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
            FirebirdSql.Data.FirebirdClient.FbCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = " SELECT CM_ADD_BINARY FROM CHRIST_MEMBER WHERE (CM_SEQ = @CM_SEQ) ";
            command.Parameters.Add("CM_SEQ", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt);
            command.Parameters["@CM_SEQ"].Value = argCmSeq;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction transaction = connection.BeginTransaction();
                command.Transaction = transaction;
                try
                {
                    // ExecuteScalar gives null when no row matches the key and DBNull when the
                    // column is NULL. Both cases map to a null result.
                    object obj2 = command.ExecuteScalar();
                    transaction.Commit();
                    if ((obj2 == null) || (obj2 == DBNull.Value))
                    {
                        return null;
                    }
                    return (byte[])obj2;
                }
                catch (Exception exception)
                {
                    transaction.Rollback();
                    command.Dispose();
                    command = null;
                    connection.Close();
                    connection.Dispose();
                    connection = null;
                    throw new Exception(exception.Message, exception);
                }
            }
            catch (Exception exception2)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + exception2.Message, exception2);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }
        }

        /// <summary>
        /// Checks whether member argDelSeq exists and is referenced elsewhere. Returns a
        /// two-element list: [0] is a List&lt;bool&gt; of five flags and [1] a List&lt;long&gt; of
        /// the five matching counts. Index order: member row exists, finance_import rows with the
        /// member as debtor, localworship rows by lw_cm, localworship rows by lw_leader1,
        /// attendance history rows.
        /// </summary>
        protected internal List<object> fChristMember_IsInserted_Data(long argDelSeq)
        {
            // Flags start false and counts start at -1. A count stays -1 only if its query returns
            // null, and a flag is set only when its count is above zero.
            List<bool> list = new List<bool>();
            list.Add(false);
            list.Add(false);
            list.Add(false);
            list.Add(false);
            list.Add(false);

            List<long> list2 = new List<long>();
            list2.Add(-1L);
            list2.Add(-1L);
            list2.Add(-1L);
            list2.Add(-1L);
            list2.Add(-1L);

            List<object> list3 = new List<object>();
            list3.Add(list);
            list3.Add(list2);
            FirebirdSql.Data.FirebirdClient.FbConnection conn = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;

            FirebirdSql.Data.FirebirdClient.FbCommand cmmCaseFour = conn.CreateCommand();
            cmmCaseFour.CommandType = CommandType.Text;
            // Counts the member rows with this key, so a result above zero means the member row
            // exists.
            cmmCaseFour.CommandText = "select first 1 count(*) from christ_member where (cm_seq = @seq)";
            cmmCaseFour.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;


            FirebirdSql.Data.FirebirdClient.FbCommand cmmCaseTwo = conn.CreateCommand();
            cmmCaseTwo.CommandType = CommandType.Text;
            cmmCaseTwo.CommandText = "select count(*) from finance_import where (fi_debtor_cm_seq = @seq)";
            cmmCaseTwo.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;

            FirebirdSql.Data.FirebirdClient.FbCommand cmmCaseThree = conn.CreateCommand();
            cmmCaseThree.CommandType = CommandType.Text;
            cmmCaseThree.CommandText = "select count(*) from  localworship where (lw_cm = @seq)";
            cmmCaseThree.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;

            FirebirdSql.Data.FirebirdClient.FbCommand cmmCaseFiveCo = conn.CreateCommand();
            cmmCaseFiveCo.CommandType = CommandType.Text;
            cmmCaseFiveCo.CommandText = "select count(*) from localworship where (lw_leader1 = @seq)";
            cmmCaseFiveCo.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;

            //출석조사
            FirebirdSql.Data.FirebirdClient.FbCommand cmmAttend = conn.CreateCommand();
            cmmAttend.CommandType = CommandType.Text;
            cmmAttend.CommandText = "select count(*) from christ_attend_history where (cah_cm_seq = @seq)";
            cmmAttend.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;


            try
            {
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                // All five counts are read in one ReadCommitted transaction on one connection. The
                // queries run in a fixed order, and each result lands at a fixed index.
                FirebirdSql.Data.FirebirdClient.FbTransaction trn = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                cmmCaseFour.Transaction = trn;
                cmmCaseTwo.Transaction = trn;
                cmmCaseThree.Transaction = trn;
                cmmCaseFiveCo.Transaction = trn;
                cmmAttend.Transaction = trn;
                try
                {
                    object obj2 = cmmCaseFour.ExecuteScalar();
                    long tmpSeq = -1;
                    if (obj2 != null)
                    {
                        // TryParse sets tmpSeq to 0 when parsing fails, so an unparseable result
                        // reads as 0 rather than -1. Example: a count of 3 stores 3 and sets the
                        // flag true; a count of 0 stores 0 and leaves the flag false.
                        long.TryParse(obj2.ToString(), out tmpSeq);
                    }
                    list2[0] = tmpSeq;

                    if (list2[0] > 0)
                    {
                        list[0] = true;
                    }

                    object obj3 = cmmCaseTwo.ExecuteScalar();
                    long tempSeq = -1;
                    if (obj3 != null)
                    {
                        long.TryParse(obj3.ToString(), out tempSeq);
                    }
                    list2[1] = tempSeq;
                    if (list2[1] > 0)
                    {
                        list[1] = true;
                    }

                    object obj4 = cmmCaseThree.ExecuteScalar();
                    long tempSeq2 = -1;
                    if (obj4 != null)
                    {
                        long.TryParse(obj4.ToString(), out tempSeq2);
                    }
                    list2[2] = tempSeq2;
                    if (list2[2] > 0)
                    {
                        list[2] = true;
                    }

                    object obj5 = cmmCaseFiveCo.ExecuteScalar();
                    long tempSeq3 = -1;
                    if (obj5 != null)
                    {
                        long.TryParse(obj5.ToString(), out tempSeq3);
                    }
                    list2[3] = tempSeq3;
                    if (list2[3] > 0)
                    {
                        list[3] = true;
                    }

                    object obj6 = cmmAttend.ExecuteScalar();
                    long tempSeq4 = -1;
                    if (obj6 != null)
                    {
                        long.TryParse(obj6.ToString(), out tempSeq4);
                    }
                    list2[4] = tempSeq4;
                    if (list2[4] > 0)
                    {
                        list[4] = true;
                    }

                    // The commit only ends the read transaction; these queries write nothing.
                    trn.Commit();
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                // Any failure, including ones from preparing the connection or beginning the
                // transaction, is reported with the search-failed prefix message followed by the
                // original text.
                throw new Exception("검색에 실패하였습니다. 다시 시도 하여 주세요" + "\n\n" + ex.Message, ex);
            }
            finally
            {
                // All five commands and the connection are disposed here whether the queries
                // succeeded or failed.
                cmmCaseFour.Dispose();
                cmmCaseFour = null;
                cmmCaseTwo.Dispose();
                cmmCaseTwo = null;
                cmmCaseThree.Dispose();
                cmmCaseThree = null;
                cmmCaseFiveCo.Dispose();
                cmmCaseFiveCo = null;
                cmmAttend.Dispose();
                cmmAttend = null;
                conn.Close();
                conn.Dispose();
                conn = null;
            }
            return list3;
        }

        private static void fSetFamilyCommandParameters(FirebirdSql.Data.FirebirdClient.FbCommand argCommand, object[] argValues)
        {
            argCommand.Parameters.Clear();
            for (int i = 0; i < argValues.Length; i++)
            {
                argCommand.Parameters.AddWithValue("@P" + i.ToString(), argValues[i] ?? DBNull.Value);
            }
        }

    }
}
