/*
 * Reads and writes one connection-settings record kept in the CODE_DEFINE table under the code
 * NT2CONINFO, stored as a binary-serialized SystemDbConnectorInfomation in the CD_ADD_BOB3 column.
 * Both methods get a connection from the shared DbConnectorHelper and run their commands inside
 * one transaction. They close and dispose that connection before returning. The select creates the
 * row with null blobs when it is missing, and the update calls the select first so that its UPDATE
 * has that row to hit. Failures are rolled back and rethrown with a fixed prefix added to the
 * message.
 */
namespace ChurchManager
{
    using FirebirdSql.Data.FirebirdClient;
    using System;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    using ChurchManager.Library;
    
    /// <summary>
    /// daDbCmdHelper_CodeDefine.클래스 입니다.
    /// </summary>
    class DbCmdHelper_CodeDefine
    {
        /// <summary>
        /// Both methods ask this helper for a connection on every call and dispose that connection
        /// themselves in their finally blocks.
        /// </summary>
        private DbConnectorHelper dbConDataHelper;

        public DbCmdHelper_CodeDefine(DbConnectorHelper argSystemDbConHelper)
        {
            this.dbConDataHelper = argSystemDbConHelper;
        }
        
        protected internal DbConnectorHelper DbConDataHelper {
            get { return dbConDataHelper; }
            set { dbConDataHelper = value; }
        }

        /// <summary>
        /// Passes the helper's connection straight through; unlike the two methods below, nothing
        /// here closes or disposes it.
        /// </summary>
        protected internal IDbConnection fCmsGetFbConnection()
        {
            return this.dbConDataHelper.fGetSqlConnion();
        }

        /// <summary>
        /// SYSTEM_DB_CONNECTION_INFO 테이블 접속정보를 읽어온다.
        /// </summary>
        /// <returns></returns>
        protected internal SystemDbConnectorInfomation fSystem_Db_ConnectionInfo_Select()
        {
            #region < COMMAND 초기화 부분 >
            FbConnection conn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand cmdSelect = conn.CreateCommand();
            cmdSelect.CommandType = CommandType.Text;
            cmdSelect.CommandText = " SELECT CD_ADD_BOB1, CD_ADD_BOB3 FROM CODE_DEFINE WHERE ( CD_CODE = 'NT2CONINFO' ) ";

            FbCommand cmdInsert = conn.CreateCommand();
            cmdInsert.CommandType = CommandType.Text;
            // Seeds a missing row with CD_TEXT '0', CD_USED 1 and both blob columns null, so a
            // first read against a table without the row returns null rather than failing.
            cmdInsert.CommandText = 
                  @"INSERT INTO CODE_DEFINE (CD_CODE, CD_TEXT, CD_VALUE, CD_COMMENT, CD_USED, CD_ADD_BOB1, CD_ADD_BOB3) VALUES ( 'NT2CONINFO', '0', null, 'NT접속정보', 1, null, null ) ";


            #endregion

            object objCD_ADD_BOB3 = null;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(conn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = conn.BeginTransaction();

                #region < COMMAND 실행 부  >
                // Both commands share one transaction, so the existence check and the seeding
                // insert commit or roll back together.
                cmdSelect.Transaction = trans;
                cmdInsert.Transaction = trans;

                try
                {
                    // Only the first matching row is read. When a row exists, its CD_ADD_BOB3
                    // value is kept for deserializing after the connection is gone; when none
                    // exists, the reader is closed before the insert runs.
                    FbDataReader dr = cmdSelect.ExecuteReader();
                    if (dr.Read())
                    {
                        object temp1 = dr["CD_ADD_BOB1"];
                        objCD_ADD_BOB3 = dr["CD_ADD_BOB3"];
                    }
                    else
                    {
                        dr.Close();
                        //Execute Non Query
                        cmdInsert.ExecuteNonQuery();
                    }

                    trans.Commit();
                    // On the found-row path the reader is still open after the commit and is
                    // closed here; on the insert path it was already closed.
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }

                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    // The inner catch rolls back and wraps; the outer catch then adds the fixed
                    // configuration-error text, so an inner message X reaches the caller as that
                    // text, a newline, then X.
                    throw new Exception(exTrans.Message,exTrans);
                }
                #endregion
            }
            catch(Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if(cmdSelect != null)
                {
                    cmdSelect.Dispose();
                    cmdSelect = null;
                }

                // Runs even while an exception is propagating, so the connection taken by this
                // method is closed and disposed on every exit.
                if(conn != null)
                {
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }
            }

            SystemDbConnectorInfomation dbConnectorInfo = null;
            // Returns null when the row was just inserted, when the column holds DBNull, or when
            // its text form is blank; otherwise the value is cast to byte[] and deserialized.
            if (objCD_ADD_BOB3 != null && objCD_ADD_BOB3 != DBNull.Value && !string.IsNullOrWhiteSpace(objCD_ADD_BOB3.ToString()))
            {
                BinaryFormatter formatter1 = new BinaryFormatter();

                formatter1.Binder = new DbCmdHelper.StoredTypeDeserializationBinder(typeof(SystemDbConnectorInfomation));
                using (MemoryStream stream = new MemoryStream((byte[])objCD_ADD_BOB3))
                {
                    // This runs outside the try blocks, so a blob of another type fails the cast
                    // here without the prefixed message or a rollback.
                    object temp = formatter1.Deserialize(stream);
                    dbConnectorInfo = (SystemDbConnectorInfomation)temp;
                }
            }

            return dbConnectorInfo;
        }

        /// <summary>
        /// SYSTEM_DB_CONNECTION_INFO 테이블를 업데이트한다.
        /// </summary>
        /// <param name="argDbConnectorInfo"></param>
        /// <returns></returns>
        protected internal int fSystem_Db_ConnectionInfo_Update(SystemDbConnectorInfomation argDbConnectorInfo)
        {
            // Calling the select first seeds the NT2CONINFO row when it is absent, so the UPDATE
            // below finds a row; the returned value is discarded. Because this comes before the
            // null check, a null argument still creates the row before the exception.
            this.fSystem_Db_ConnectionInfo_Select();

            if (argDbConnectorInfo == null)
            {
                throw new Exception("데이터가 잘못되었습니다.");
            }

            byte [] byteDbConnectorInfo = null;

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ChurchManager.Library.AllowAllAssemblyVersionsDeserializationBinder();
            using (MemoryStream stream = new MemoryStream())
            {
                //보낼꺼니깐.. Serialize
                formatter.Serialize(stream, argDbConnectorInfo);
                byteDbConnectorInfo = stream.ToArray();
            }

            #region < 실행을위한 준비 >
            int nRowAffected = -1;

            FbConnection conn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand cmdInsert = conn.CreateCommand();
            cmdInsert.CommandType = CommandType.Text;
            cmdInsert.CommandText =
                  @" UPDATE CODE_DEFINE SET CD_ADD_BOB1 = @CD_ADD_BOB1, CD_ADD_BOB3 = @CD_ADD_BOB3 WHERE ( CD_CODE = 'NT2CONINFO' ) ";


            cmdInsert.Parameters.Add("@CD_ADD_BOB1", FbDbType.VarChar);
            cmdInsert.Parameters.Add("@CD_ADD_BOB3", FbDbType.Binary);
            
            cmdInsert.Parameters["@CD_ADD_BOB1"].Value = null;
            cmdInsert.Parameters["@CD_ADD_BOB3"].Value = byteDbConnectorInfo;

            #endregion

            try
            {
                CommUtility.fClose_mSystem_DbConnect(conn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = conn.BeginTransaction();

                #region < COMMAND 실행 부  >
                cmdInsert.Transaction = trans;

                try
                {
                    //Execute Non Query
                    nRowAffected = cmdInsert.ExecuteNonQuery();
                    // Zero affected rows means no NT2CONINFO row matched. Throwing inside the
                    // inner try rolls the transaction back and gives the message the configuration
                    // prefix.
                    if (nRowAffected == 0)
                    {
                        throw new Exception("접속정보를 저장할수 없습니다. [NT:200]");
                    }

                    trans.Commit();

                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmdInsert != null)
                {
                    cmdInsert.Dispose();
                    cmdInsert = null;
                }

                if (conn != null)
                {
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }
            }

            // Returns the count from ExecuteNonQuery; the initial -1 and zero never come back,
            // because those paths throw instead.
            return nRowAffected;
        }

    }
}
