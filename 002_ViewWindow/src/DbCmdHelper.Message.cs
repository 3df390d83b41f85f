/*
 * Stores, lists and deletes rows of the message_send_receipt table in a Firebird database, reads
 * the server's current timestamp, and builds a week-by-week attendance summary for one member and
 * year. Every database method follows the same path. It takes a fresh FbConnection from the
 * DbConnectorHelper held in dbConDataHelper and passes it to CommUtility.fClose_mSystem_DbConnect.
 * It then runs its statements inside one FbTransaction and closes and disposes the connection in
 * finally. Inside the transaction, a failure rolls back and is rethrown. Most methods then wrap it
 * again with a fixed database-setting message. Listing messages is also a purge: rows more than
 * one year-boundary old are deleted in the same transaction, before the select runs.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Forms;


using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper 
    {
        #region << 문자 메시지 보내기 >>     .............................................................................
        /// <summary>
        /// 문자 메시지 보내기
        /// </summary>
        /// <param name="arg_row">보내기 데이타</param>
        /// <returns></returns>
        internal string message_list_insert(DataRow arg_row)
        {
            // A null row throws before any connection is taken, so this path leaves nothing to
            // close.
            if (arg_row == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }

            // Stays empty unless the insert's RETURNING clause yields a non-null value. Callers
            // get "" in that case rather than an exception.
            string accept_uid = "";

            // fGetSqlConnion must hand back an FbConnection. Any other IDbConnection becomes null
            // through the as-cast, and CreateCommand on the next line then throws
            // NullReferenceException.
            FbConnection obj_Connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand obj_Command = obj_Connection.CreateCommand();
            obj_Command.CommandType = CommandType.Text;
            // The first command asks the server for a new UUID through gen_uuid() against the
            // one-row rdb$database table. The key is therefore produced by Firebird and used by
            // the insert inside the same transaction.
            obj_Command.CommandText = @"select gen_uuid() from rdb$database";


            FbCommand  InsertCommand = obj_Connection.CreateCommand();
            InsertCommand.CommandType = CommandType.Text;

            // reception_date is stamped by the server from 'Now', while reserve_date comes from
            // the caller and is cast to timestamp. The RETURNING uuid clause is what lets
            // ExecuteScalar hand back the key that was actually stored.
            InsertCommand.CommandText = @"  insert into message_send_receipt    (uuid, send_type, send_form, reserve_date, reception_date, send_num, subject, contents, send_amt, reception_no, att_file1, att_file_type1, att_file2, att_file_type2, att_file3, att_file_type3)  values    ( @uuid, @send_type, @send_form, cast(@reserve_date as timestamp), cast('Now' as timestamp), @send_num, @subject, @contents, @send_amt, @reception_no, @att_file1, @att_file_type1, @att_file2, @att_file_type2, @att_file3, @att_file_type3 ) returning uuid ";

            // Each parameter name must match an @ placeholder in the INSERT text. Adding a column
            // means changing the column list, the values list, this block and the value
            // assignments below together.
            InsertCommand.Parameters.Add("@uuid" ,FbDbType.VarChar);
            InsertCommand.Parameters.Add("@send_type", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@send_form", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@reserve_date", FbDbType.TimeStamp);
            InsertCommand.Parameters.Add("@send_num", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@subject", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@contents", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@send_amt", FbDbType.Integer);
            InsertCommand.Parameters.Add("@reception_no", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@att_file1", FbDbType.Binary);
            InsertCommand.Parameters.Add("@att_file_type1", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@att_file2", FbDbType.Binary);
            InsertCommand.Parameters.Add("@att_file_type2", FbDbType.VarChar);
            InsertCommand.Parameters.Add("@att_file3", FbDbType.Binary);
            InsertCommand.Parameters.Add("@att_file_type3", FbDbType.VarChar);

            // A placeholder only, replaced inside the transaction once gen_uuid returns. If
            // gen_uuid returned null, the empty string is what gets inserted.
            InsertCommand.Parameters["@uuid"].Value = "";
            // The row must carry every column name read here, or the DataRow indexer throws before
            // any connection work. SEND_TYPE and SEND_FORM go through ToString, so a DBNull there
            // is stored as an empty string. The other plain fields pass DBNull through and store
            // NULL.
            InsertCommand.Parameters["@send_type"].Value = arg_row["SEND_TYPE"].ToString();
            InsertCommand.Parameters["@send_form"].Value = arg_row["SEND_FORM"].ToString();
            // A DBNull RESERVE_DATE stores NULL. message_list_select treats NULL as an unreserved
            // message in its reserve filter and gives it no STATUS.
            InsertCommand.Parameters["@reserve_date"].Value = arg_row["RESERVE_DATE"];
            InsertCommand.Parameters["@send_num"].Value = arg_row["SEND_NUM"];
            InsertCommand.Parameters["@subject"].Value = arg_row["SUBJECT"];
            InsertCommand.Parameters["@contents"].Value = arg_row["CONTENTS"];
            InsertCommand.Parameters["@send_amt"].Value = arg_row["SEND_AMT"];
            InsertCommand.Parameters["@reception_no"].Value = arg_row["RECEPTION_NO"];
            // An attachment cell that is null or DBNull stores NULL. Otherwise the cell is read as
            // byte[] through the as-cast, and its type text goes into the matching att_file_type
            // column.
            if (arg_row["ATT_FILE1"] != null && arg_row["ATT_FILE1"] != DBNull.Value)
            {
                InsertCommand.Parameters["@att_file1"].Value = (byte[])(arg_row["ATT_FILE1"] as byte[]);
            }
            else
            {
                InsertCommand.Parameters["@att_file1"].Value = DBNull.Value;
            }
            InsertCommand.Parameters["@att_file_type1"].Value = arg_row["ATT_FILE_TYPE1"];
            if (arg_row["ATT_FILE2"] != null && arg_row["ATT_FILE2"] != DBNull.Value)
            {
                InsertCommand.Parameters["@att_file2"].Value = (byte[])(arg_row["ATT_FILE2"] as byte[]);
            }
            else
            {
                InsertCommand.Parameters["@att_file2"].Value = DBNull.Value;
            }
            InsertCommand.Parameters["@att_file_type2"].Value = arg_row["ATT_FILE_TYPE2"];
            if (arg_row["ATT_FILE3"] != null && arg_row["ATT_FILE3"] != DBNull.Value)
            {
                InsertCommand.Parameters["@att_file3"].Value = arg_row["ATT_FILE3"];
            }
            else
            {
                InsertCommand.Parameters["@att_file3"].Value = DBNull.Value;
            }
            InsertCommand.Parameters["@att_file_type3"].Value = arg_row["ATT_FILE_TYPE3"];

            try
            {
                #region << Try ><<  >>
                ///데이터베이스 Open
                CommUtility.fClose_mSystem_DbConnect(obj_Connection, dbConDataHelper.databaseServerType);

                // The UUID fetch and the insert share this one transaction, so they commit
                // together or are rolled back together.
                FirebirdSql.Data.FirebirdClient.FbTransaction MyTransaction = obj_Connection.BeginTransaction();
                obj_Command.Transaction = MyTransaction;
                InsertCommand.Transaction = MyTransaction;

                #region << 문자 메시지 보내기 >>  .................................................................................
                try
                {
                    #region << Try >>
                    // The scalar result is turned into text with ToString and becomes @uuid. A
                    // null result keeps the empty placeholder set earlier.
                    Object ret = obj_Command.ExecuteScalar();
                    if (ret != null)
                    {
                        InsertCommand.Parameters["@uuid"].Value = "" + ret.ToString();
                    }
                    // The uuid column that RETURNING hands back becomes the method's result, not
                    // the value sent in the parameter.
                    object objRet = InsertCommand.ExecuteScalar();
                    if (objRet != null)
                    {
                        accept_uid = objRet.ToString();
                    }
                    //트랜잭션 적용하기
                    MyTransaction.Commit();
                    #endregion << Try >>
                }
                catch (Exception Exceptin)
                {
                    #region << Catch >>
                    // Rollback comes first, then the exception is rethrown with the original as
                    // InnerException. The outer catch wraps it once more, so callers see the
                    // database-setting prefix followed by the original message, two levels deep.
                    MyTransaction.Rollback();
                    throw new Exception(Exceptin.Message, Exceptin);
                    #endregion << Catch >>
                }
                #endregion ............................... << 문자 메시지 보내기 >> ........................................


                #endregion<< Try ><<  >>
            }

            catch (Exception Exceptin)
            {
                #region << Catch >>
                // Every exception thrown inside the try reaches the caller with this fixed prefix
                // plus the inner message. This covers SQL errors as well as connection problems.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Exceptin.Message, Exceptin);
                #endregion << Catch >>
            }
            finally
            {
                // Runs on both the success path and the exception path out of the try block, so
                // the connection taken before the try is closed and disposed either way.
                if (InsertCommand != null)
                {
                    InsertCommand.Dispose(); InsertCommand = null;
                }
                if (obj_Connection != null)
                {
                    ///데이터베이스 닫기
                    if (obj_Connection.State != ConnectionState.Closed) obj_Connection.Close();
                    obj_Connection.Dispose();
                    obj_Connection = null;
                }
            }
            // The uuid returned by the insert, or "" when RETURNING gave null.
            return accept_uid;
        }
        #endregion << 문자 메시지 보내기 >> ...........................................................................
        #region << 문자 메시지 전송 현황 >>     .............................................................................
        /// <summary>
        /// 문자 메시지 전송 현황
        /// </summary>
        /// <returns></returns>
        internal DataTable message_list_select(string arg_type, string arg_from, bool? arg_is_reserve, bool? arg_is_limit_OneYear, DateTime? arg_From_DateTime, DateTime? arg_To_DateTime, DateTime? arg_From_Reserve_DateTime, DateTime? arg_To_Reserve_DateTime)
        {

            // Rows are created from this template, so it must define every column written in the
            // read loop below, including CHK, STATUS and STATUS_TEXT.
            DataTable returntable = message_list_DataTable_Template();

            StringBuilder SelectCommandText = new StringBuilder();
            SelectCommandText.Append(" select * from message_send_receipt ");

            // Each active filter is collected on its own and joined with where/and further down.
            // Any subset of filters therefore yields valid SQL, and with none the whole table is
            // read.
            System.Collections.Generic.List<string> where_String_list = new System.Collections.Generic.List<string>();
            ///문자 Type이 넘어온 경우
            if (!string.IsNullOrWhiteSpace(arg_type))
            {
                // A placeholder is added only when its argument has a value. The parameter is
                // added later under the same condition, so the two checks must be changed
                // together.
                where_String_list.Add(" send_type = @send_type ");
            }

            ///보내는 사람이 넘어왓을 경우
            if (!string.IsNullOrWhiteSpace(arg_from))
            {
                where_String_list.Add(" send_form = @send_form ");
            }


            ///예약이 넘어왓을 경우
            if (arg_is_reserve == true && arg_is_reserve == true)
            {
                where_String_list.Add(" reserve_date is not null ");
            }
            else if (arg_is_reserve == false && arg_is_reserve == false)
            {
                where_String_list.Add(" reserve_date is null ");
            }

            ///1년만 나타나는 여부
            if (arg_is_limit_OneYear == true && arg_is_limit_OneYear == true)
            {
                // The date is inlined from the client clock as yyyy-MM-dd. datediff(year) compares
                // calendar years, so a row received any time in the previous calendar year gives 1
                // and is kept, while a row from two calendar years back gives 2 and is excluded.
                where_String_list.Add(" datediff(year ,cast(reception_date as date),cast('" + (DateTime.Now.ToString("yyyy-MM-dd")) + "' as date)) <= 1 ");
            }

            ///접수 일자 범위가 넘어왔을 경우
            if (arg_From_DateTime != null)
            {
                // Both reception bounds are inclusive. Because reception_date is a timestamp, a To
                // value at midnight leaves out later times on that same day.
                where_String_list.Add(" reception_date >= @from_reception_date ");
            }
            if (arg_To_DateTime != null)
            {
                where_String_list.Add(" reception_date <= @to_reception_date ");
            }

            ///예약 일자 범위가 넘어왔을 경우
            if (arg_From_Reserve_DateTime != null)
            {
                // Reserve-date bounds work like the reception ones. A row with a NULL reserve_date
                // fails both comparisons, so either bound also drops unreserved rows.
                where_String_list.Add(" reserve_date >= @from_reserve_date ");
            }
            if (arg_To_Reserve_DateTime != null)
            {
                where_String_list.Add(" reserve_date <= @to_reserve_date ");
            }

            // The first condition gets where and the rest get and. With arg_type and arg_from set,
            // the text becomes select * from message_send_receipt where send_type = @send_type and
            // send_form = @send_form.
            for (int i = 0; i < where_String_list.Count; i++)
            {
                SelectCommandText.Append((i == 0 ? " where " : " and ") + where_String_list[i]);
            }


            FbConnection obj_Connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand SelectCommand = obj_Connection.CreateCommand();
            FbCommand obj_Command = obj_Connection.CreateCommand();

            SelectCommand.CommandType = CommandType.Text;
            // Newest receptions come first in the returned table.
            SelectCommand.CommandText = SelectCommandText.ToString() + " order by reception_date desc";

            if (!string.IsNullOrWhiteSpace(arg_type))
            {
                SelectCommand.Parameters.Add("@send_type", FbDbType.VarChar);
                // The type is compared after ToLower and Trim, while the sender is only trimmed.
                SelectCommand.Parameters["@send_type"].Value = arg_type.ToLower().Trim();
            }
            if (!string.IsNullOrWhiteSpace(arg_from))
            {
                SelectCommand.Parameters.Add("@send_form", FbDbType.VarChar);
                SelectCommand.Parameters["@send_form"].Value = arg_from.Trim();
            }
            if (arg_From_DateTime != null)
            {
                SelectCommand.Parameters.Add("@from_reception_date", FbDbType.TimeStamp);
                SelectCommand.Parameters["@from_reception_date"].Value = arg_From_DateTime.Value;
            }
            if (arg_To_DateTime != null)
            {
                SelectCommand.Parameters.Add("@to_reception_date", FbDbType.TimeStamp);
                SelectCommand.Parameters["@to_reception_date"].Value = arg_To_DateTime.Value;
            }
            if (arg_From_Reserve_DateTime != null)
            {
                SelectCommand.Parameters.Add("@from_reserve_date", FbDbType.TimeStamp);
                SelectCommand.Parameters["@from_reserve_date"].Value = arg_From_Reserve_DateTime.Value;
            }
            if (arg_To_Reserve_DateTime != null)
            {
                SelectCommand.Parameters.Add("@to_reserve_date", FbDbType.TimeStamp);
                SelectCommand.Parameters["@to_reserve_date"].Value = arg_To_Reserve_DateTime.Value;
            }

            obj_Command.CommandType = CommandType.Text;
            ///1년이 지난 데이터 삭제
            obj_Command.CommandText = @" delete from message_send_receipt where datediff(year ,cast(reception_date as date),cast('" + (DateTime.Now.ToString("yyyy-MM-dd")) + "' as date)) > 1; ";

            try
            {
                // Captured once before the loop, so every row's status is judged against the same
                // client-side instant.
                DateTime NowDate = DateTime.Now;
                #region << Try ><<  >>
                ///데이터베이스 Open
                CommUtility.fClose_mSystem_DbConnect(obj_Connection, dbConDataHelper.databaseServerType);
                // The purge and the select share this transaction. If the read fails, the rollback
                // also undoes the delete.
                FirebirdSql.Data.FirebirdClient.FbTransaction MyTransaction = obj_Connection.BeginTransaction();

                obj_Command.Transaction = MyTransaction;
                SelectCommand.Transaction = MyTransaction;

                #region << 문자 메시지 보내기 >>  .................................................................................
                try
                {
                    #region << Try >>
                    //1년이 지난 데이터 삭제
                    obj_Command.ExecuteNonQuery();


                    // The select runs after the delete in the same transaction, so rows purged
                    // here never appear in the result.
                    FbDataReader dr = SelectCommand.ExecuteReader(CommandBehavior.Default);


                    while (dr.Read())
                    {
                        DataRow newROW = returntable.NewRow();
                        // Every returned row starts unchecked in the CHK column.
                        newROW["CHK"] = false;
                        newROW["UUID"] = dr["UUID"];
                        newROW["SEND_TYPE"] = dr["SEND_TYPE"];
                        newROW["SEND_FORM"] = dr["SEND_FORM"];
                        newROW["RESERVE_DATE"] = dr["RESERVE_DATE"];
                        newROW["RECEPTION_DATE"] = dr["RECEPTION_DATE"];
                        newROW["SEND_NUM"] = dr["SEND_NUM"];
                        newROW["SUBJECT"] = dr["SUBJECT"];
                        newROW["CONTENTS"] = dr["CONTENTS"];
                        newROW["SEND_AMT"] = dr["SEND_AMT"];
                        newROW["RECEPTION_NO"] = dr["RECEPTION_NO"];
                        newROW["ATT_FILE1"] = dr["ATT_FILE1"];
                        newROW["ATT_FILE_TYPE1"] = dr["ATT_FILE_TYPE1"];
                        newROW["ATT_FILE2"] = dr["ATT_FILE2"];
                        newROW["ATT_FILE_TYPE2"] = dr["ATT_FILE_TYPE2"];
                        newROW["ATT_FILE3"] = dr["ATT_FILE3"];
                        newROW["ATT_FILE_TYPE3"] = dr["ATT_FILE_TYPE3"];
                        newROW["SEND_AMT_S"] = dr["SEND_AMT_S"];
                        newROW["SEND_AMT_F"] = dr["SEND_AMT_F"];
                        newROW["SEND_AMT_C"] = dr["SEND_AMT_C"];
                        newROW["SEND_AMT_R"] = dr["SEND_AMT_R"];
                        newROW["RECEIVE_NO"] = dr["RECEIVE_NO"];
                        newROW["SENDING_DATE"] = dr["SENDING_DATE"];

                        // Only rows with a reserve date get a status from this block. For rows
                        // without one, this code leaves STATUS and STATUS_TEXT unset.
                        if (newROW["RESERVE_DATE"] != null && newROW["RESERVE_DATE"] != DBNull.Value)
                        {
                            // The cast assumes the template's RESERVE_DATE column holds DateTime
                            // values. Any other type would throw here and roll back the whole
                            // call, delete included.
                            DateTime c_date = (DateTime)newROW["RESERVE_DATE"];
                            // A reserve date later than NowDate is classed by the nested check.
                            // One at or before NowDate gets status "9".
                            if (c_date > NowDate)
                            {
                                if (c_date > NowDate.AddMinutes(-15))
                                {
                                    newROW["STATUS"] = "1";
                                    newROW["STATUS_TEXT"] = "대기";
                                }
                                else
                                {
                                    newROW["STATUS"] = "2";
                                    newROW["STATUS_TEXT"] = "준비";
                                }
                            }
                            else
                            {
                                newROW["STATUS"] = "9";
                                newROW["STATUS_TEXT"] = "완료";
                            }
                        }

                        returntable.Rows.Add(newROW);
                    }

                    //트랜잭션 적용하기
                    MyTransaction.Commit();

                    if (dr != null)
                    {
                        if (!dr.IsClosed)
                        {
                            dr.Close();
                            dr.Dispose();
                            dr = null;
                        }
                    }
                    #endregion << Try >>
                }
                catch (Exception Exceptin)
                {
                    #region << Catch >>
                    // Rolling back here also undoes the one-year delete, so a failed read leaves
                    // the table as it was.
                    MyTransaction.Rollback();
                    throw new Exception(Exceptin.Message, Exceptin);
                    #endregion << Catch >>
                }
                #endregion ............................... << 문자 메시지 보내기 >> ........................................


                #endregion<< Try ><<  >>

            }
            catch (Exception Exceptin)
            {
                #region << Catch >>
                // The same fixed prefix as the other methods wraps every failure, including ones
                // raised while building rows.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Exceptin.Message, Exceptin);
                #endregion << Catch >>
            }
            finally
            {
                // Runs on both success and failure, releasing the select command and closing the
                // connection taken before the try.
                if (SelectCommand != null)
                {
                    SelectCommand.Dispose(); SelectCommand = null;
                }

                if (obj_Connection != null)
                {
                    ///데이터베이스 닫기
                    if (obj_Connection.State != ConnectionState.Closed) obj_Connection.Close();
                    obj_Connection.Dispose();
                    obj_Connection = null;
                }
            }

            // Returned only on success. Any failure throws instead of returning a partial table.
            return returntable;
        }
        #endregion << 문자 메시지 전송 현황 >> ...........................................................................
        #region << 문자 메시지 전송 현황 >>     .............................................................................
        /// <summary>
        /// 문자 메시지 전송 현황에서 시작했던 내역의 최신화
        /// </summary>
        /// <returns></returns>
        internal bool message_list_update_result()
        {
            bool returnBool = false;
            return returnBool;
        }
        #endregion << 문자 메시지 전송 현황 >> ...........................................................................
        #region << 문자 메시지 선택 행 삭제     >>     .............................................................................
        /// <summary>
        /// 문자 메시지 선택 행 삭제
        /// </summary>
        /// <param name="arg_uid">삭제할 UUID</param>
        /// <returns></returns>
        internal bool message_list_delete(string[] arg_uid)
        {
            // A null or empty array returns false without touching the database. An IN list with
            // no items would not be valid SQL.
            if (arg_uid == null || arg_uid.Length < 1)
            {
                return false;
            }


            bool returnBool = false;


            // Builds one numbered placeholder per id. For three ids, where_str becomes " @uid0,
            // @uid1, @uid2", and the loop below binds @uid0 to @uid2 from the same indexes.
            string divStr = "";
            StringBuilder where_str = new StringBuilder();
            int uid_index = 0;
            foreach (string uuid in arg_uid)
            {
                where_str.Append(divStr + " @uid" + uid_index);
                divStr = ",";
                uid_index++;
            }


            FbConnection obj_Connection = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand DeleteCommand = obj_Connection.CreateCommand();
            DeleteCommand.CommandType = CommandType.Text;
            // The placeholders fill the IN list, so every id is sent as a parameter and only the
            // placeholder names are built into the text.
            DeleteCommand.CommandText = " delete from message_send_receipt where uuid in ( " + where_str.ToString() + ")  ";
            for (int i = 0; i < arg_uid.Length; i++)
            {
                DeleteCommand.Parameters.Add("@uid" + i, FbDbType.VarChar);
                // A null entry is bound as an empty string, which matches only a row whose uuid is
                // empty.
                DeleteCommand.Parameters["@uid" + i].Value = arg_uid[i] ?? "";
            }
            try
            {
                ///데이터베이스 설정
                CommUtility.fClose_mSystem_DbConnect(obj_Connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction MyTransaction = obj_Connection.BeginTransaction();

                // All the ids are removed in a single statement within one transaction. Either
                // every matching row is deleted or, on error, none is.
                DeleteCommand.Transaction = MyTransaction;
                #region << 문자 메시지 보내기 >>  .................................................................................
                try
                {
                    #region << Try >>
                    // ExecuteNonQuery returns the number of rows removed. Ids that match nothing
                    // are simply skipped, so a partial match still yields true.
                    int  retInt = DeleteCommand.ExecuteNonQuery();
                   
                    if (retInt > 0)
                    {
                        // The transaction still commits when no row matched, and the method then
                        // returns false.
                        returnBool = true;
                    }


                    //트랜잭션 적용하기
                    MyTransaction.Commit();
                    #endregion << Try >>
                }
                catch (Exception Exceptin)
                {
                    #region << Catch >>
                    // Rollback then rethrow. The outer catch adds the same database-setting prefix
                    // used by the other methods.
                    MyTransaction.Rollback();
                    throw new Exception(Exceptin.Message, Exceptin);
                    #endregion << Catch >>
                }
                #endregion ............................... << 문자 메시지 보내기 >> ........................................


               
            }

            catch (Exception Exceptin)
            {
                #region << Catch >>
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Exceptin.Message, Exceptin);
                #endregion << Catch >>
            }
            finally
            {
                #region << Finally >>
                #region << DeleteCommand > >>

                // Runs on both success and failure, disposing the command and closing the
                // connection opened for this delete.
                if (DeleteCommand != null)
                {
                    DeleteCommand.Dispose(); DeleteCommand = null;
                }
                #endregion << DeleteCommand > >>
                if (obj_Connection != null)
                {
                    ///데이터베이스 닫기
                    if (obj_Connection.State != ConnectionState.Closed) obj_Connection.Close();
                    obj_Connection.Dispose();
                    obj_Connection = null;
                }

                #endregion << Finally >>
            }
            return returnBool;
        }
        #endregion << 문자 메시지 선택 행 삭제 >> ........................................................................


        #region << CTOR >>
        /// <summary>
        /// Only stores the helper. Every method calls fGetSqlConnion on it at call time, so a null
        /// argument shows up as a NullReferenceException only when a method runs.
        /// </summary>
        public DbCmdHelper(DbConnectorHelper argSystemDbConHelper)
        {
            this.dbConDataHelper = argSystemDbConHelper;
        }
        #endregion << CTOR >>

        #region << Attribute >>
        /// <summary>
        /// Replacing the helper affects only later calls, because each method reads dbConDataHelper
        /// when it starts and takes a new connection from it.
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
        #endregion << Attribute >>

        #region << Database Setting >>
        /// <summary>
        /// Returns whatever fGetSqlConnion gives, typed as IDbConnection, without the FbConnection
        /// cast the other methods apply.
        /// </summary>
        protected internal IDbConnection fCmsGetFbConnection()
        {
            return dbConDataHelper.fGetSqlConnion();
        }
        #endregion << Database Setting >>

        #region << 실제 서버 날짜 가져오기 >>
        internal DateTime get_ToDay()
        {
            StringBuilder TodayStr = new StringBuilder();
            // Asks the database server, not the client clock, for current_timestamp as text.
            // Reading from the one-row rdb$database table yields a single value.
            TodayStr.Append("select cast(current_timestamp AS VARCHAR(100))  from rdb$database");

            DateTime returnDate;

            FbConnection obj_Connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand obj_Command = obj_Connection.CreateCommand();
            obj_Command.CommandType = CommandType.Text;
            obj_Command.CommandText = TodayStr.ToString();
            try
            {
                 // This call comes before BeginTransaction, which in the Firebird client needs an
                 // open connection.
                 CommUtility.fClose_mSystem_DbConnect(obj_Connection, dbConDataHelper.databaseServerType);

                FirebirdSql.Data.FirebirdClient.FbTransaction MyTransaction = obj_Connection.BeginTransaction();
                obj_Command.Transaction = MyTransaction;

                #region << 날자를 얻어온다 >> 
                try
                {
                    #region << Try >>
                    Object ret = obj_Command.ExecuteScalar();
                    // A null or DBNull result throws a message carrying code E4871. This method
                    // has no outer catch, so errors reach the caller without the database-setting
                    // prefix the other methods add.
                    if (ret == null || ret == DBNull.Value)
                    {
                        throw new Exception("E4871 날자 케스트가 잘못되었습니다.");
                    }
                    // DateTime.Parse uses the current culture, so the server's text form of the
                    // timestamp must be parseable under that culture or a FormatException is
                    // thrown.
                    returnDate = DateTime.Parse(ret.ToString());
                    #endregion << Try >>
                }
                #region << Catch >>
                catch (Exception Exceptin)
                {
                    throw new Exception(Exceptin.Message, Exceptin);
                }
                #endregion << Catch >>
                finally
                {
                    // Commit sits in finally, so it runs even after a failed read. The transaction
                    // only reads, so committing changes no data.
                    MyTransaction.Commit();
                }
                #endregion << 날자를 얻어온다 >> .............
            
            }

            finally
            {
                #region << Finally >>
                #region << obj_Command > >>

                if (obj_Command != null)
                {
                    obj_Command.Dispose(); obj_Command = null;
                }
                #endregion << obj_Command > >>
                if (obj_Connection != null)
                {
                    ///데이터베이스 닫기
                    if (obj_Connection.State != ConnectionState.Closed) obj_Connection.Close();
                    obj_Connection.Dispose();
                    obj_Connection = null;
                }

                #endregion << Finally >>
            }
            // returnDate is definitely assigned here, because every path that does not set it
            // throws.
            return returnDate;
        }
        #endregion << 실제 서버 날짜 가져오기 >>


        #region << 출석 통계 불러오기 >> >>

        /// <summary>
        /// 분류별
        /// </summary>
        /// <param name="argFillDataSet"></param>
        /// <param name="argCmSeq"></param>
        /// <param name="argYear"></param>
        /// <returns></returns>
        protected internal int mChrist_Attend_StatisticWeeks(DataSet argFillDataSet, string argCmSeq, string argYear)
        {
            int returnInt = -1;
            #region << Check >>
            // Any missing argument throws before a connection is taken. argFillDataSet must also
            // contain an EX_SUMMARY_ATTEND table with the columns written below.
            if (argFillDataSet == null || string.IsNullOrWhiteSpace(argCmSeq) || string.IsNullOrWhiteSpace(argYear))
            {
                throw new Exception("출석 정보 불러오기 인자가 부족합니다.");
            }
            #endregion << Check >>
            #region << 변수 선언 >>
            ChurchManager.Library.MonthWeekInfo monthWeek;

            int i = 1;      //전체 주간 Count
            int month = 1;  //월별 Count
            int week = 1;   //주의 Count

            StringBuilder selectSQL = new StringBuilder();
            string union_all = " ";


            string weekStartDateStr;
            string weekEndDateStr;
            string weekStart_yyyyStr;
            string weekStart_MMStr;
            string weekStart_ddStr;
            string weekStart_yyyyMMddStr;
            string weekEnd_yyyyStr;
            string weekEnd_MMStr;
            string weekEnd_ddStr;
            string weekEnd_yyyyMMddStr;
            #endregion << 변수 선언 >>

            #region << 연도의 주간 통계 구한다 >> ......................................................
            // Walks the year week by week and month by month through MonthWeekInfo, appending one
            // SELECT per week. It stops once month passes 12, so ending depends on getIsLastWeek
            // returning true for each month.
            while (true)
            {
                #region <<  break >>
                if (month > 12)
                {
                    break;
                }
                #endregion <<  break >>

                // The month is passed zero-padded, as 01 to 12, and the week unpadded, as 1, 2 and
                // so on.
                monthWeek = new ChurchManager.Library.MonthWeekInfo(argYear, month.ToString().PadLeft(2, '0'), week.ToString());

                weekStartDateStr = monthWeek.getWeekStartDate();
                weekEndDateStr = monthWeek.getWeekEndDate();

                // The start date is expected as an eight-character yyyyMMdd string and is rebuilt
                // as yyyy-MM-dd. A shorter string makes Substring throw
                // ArgumentOutOfRangeException.
                weekStart_yyyyStr = weekStartDateStr.Substring(0, 4);
                weekStart_MMStr = weekStartDateStr.Substring(4, 2);
                weekStart_ddStr = weekStartDateStr.Substring(6, 2);
                weekStart_yyyyMMddStr = weekStart_yyyyStr + "-" + weekStart_MMStr + "-" + weekStart_ddStr;

                weekEnd_yyyyStr = weekEndDateStr.Substring(0, 4);
                weekEnd_MMStr = weekEndDateStr.Substring(4, 2);
                weekEnd_ddStr = weekEndDateStr.Substring(6, 2);
                weekEnd_yyyyMMddStr = weekEnd_yyyyStr + "-" + weekEnd_MMStr + "-" + weekEnd_ddStr;

                #region << SELECT  sum( case  >>  .....................................................................................
                // The first branch is preceded only by a space, and later ones by UNION ALL, so
                // the final text is one SELECT per week glued together.
                selectSQL.Append(" " + union_all + " ");
                // argYear is inlined as a quoted literal with each single quote doubled. The
                // month, week and WEEKALL values are fixed labels per branch, so each result row
                // identifies its week.
                selectSQL.Append(String.Format("SELECT '{0}' AS YEARS, '{1}' AS MONTHS,  '{2}' AS WEEKS, '{3}' AS WEEKALL", argYear.Replace("'", "''"), month.ToString().PadLeft(2, '0'), week.ToString(), i.ToString()));
                // SUM over no matching rows yields NULL, and COALESCE turns that into 0. Each week
                // therefore produces exactly one row even with no attendance.
                selectSQL.Append(" ,COALESCE( SUM(CAH_CHK_ATTEND_1),0 ) AS ATT1, COALESCE( SUM(CAH_CHK_ATTEND_2),0 ) AS ATT2, COALESCE( SUM(CAH_CHK_ATTEND_3),0 ) AS ATT3 ");
                selectSQL.Append(" ,COALESCE( SUM(CAH_CHK_ATTEND_4),0 ) AS ATT4, COALESCE( SUM(CAH_CHK_ATTEND_5),0 ) AS ATT5, COALESCE( SUM(CAH_CHK_ATTEND_6),0 ) AS ATT6");
                selectSQL.Append(" ,COALESCE( SUM(CAH_CHK_ATTEND_7),0 ) AS ATT7, COALESCE( SUM(CAH_CHK_ATTEND_8),0 ) AS ATT8, COALESCE( SUM(CAH_CHK_ATTEND_9),0 ) AS ATT9");
                selectSQL.Append(" ,COALESCE( SUM(CAH_CHK_ATTEND_10),0 ) AS ATT10, COALESCE( SUM(CAH_CHK_ATTEND_11),0 ) AS ATT11, COALESCE( SUM(CAH_CHK_ATTEND_12),0 ) AS ATT12");
                // Both date bounds are inclusive, so records on the week's end date count. Every
                // branch refers to the same @cm_seq parameter.
                selectSQL.Append(String.Format(" FROM CHRIST_ATTEND_HISTORY WHERE CAH_CM_SEQ = @cm_seq AND ( CAH_ACCEPT_DATE >= '{0}' AND CAH_ACCEPT_DATE <= '{1}' )", weekStart_yyyyMMddStr, weekEnd_yyyyMMddStr));
                #endregion << SELECT  sum( case  >>  .....................................................................................

                union_all = " UNION ALL ";
                #region << loop_id >>
                // On a month's last week, month advances and week resets to 1. Otherwise week and
                // i advance within the month.
                if (monthWeek.getIsLastWeek())
                {
                    month++;
                    week = 1;
                }
                else
                {
                    i++;
                    week++;
                }
                #endregion<< loop_id >>

            }
            #endregion ........................ << 연도의 주간 통계 구한다 >>  ......................................................

          

            FbConnection obj_Connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand obj_Command = obj_Connection.CreateCommand();
            obj_Command.CommandType = CommandType.Text;
            obj_Command.CommandText = selectSQL.ToString();
            // One parameter value is bound once and serves every UNION ALL branch that names
            // @cm_seq.
            obj_Command.Parameters.AddWithValue("@cm_seq", argCmSeq);
            try
            {
                ///데이터베이스 Open
                CommUtility.fClose_mSystem_DbConnect(obj_Connection, dbConDataHelper.databaseServerType);
                FirebirdSql.Data.FirebirdClient.FbTransaction MyTransaction = obj_Connection.BeginTransaction();

                obj_Command.Transaction = MyTransaction;


                #region << 출석 주간 통계 구한다 >>  .................................................................................
                try
                {
                    #region << Try >>
                    //확장 테이블
                    FbDataReader dr = obj_Command.ExecuteReader(CommandBehavior.Default);


                    while (dr.Read())
                    {
                        // The table is looked up by name for each row. A DataSet without
                        // EX_SUMMARY_ATTEND makes this indexer return null and NewRow throw.
                        DataRow newRow = argFillDataSet.Tables["EX_SUMMARY_ATTEND"].NewRow();

                        newRow["YEARS"] = dr["YEARS"];
                        newRow["WEEKALL"] = dr["WEEKALL"];
                        newRow["MONTHS"] = dr["MONTHS"];
                        newRow["WEEKS"] = dr["WEEKS"];
                        // The display label is built from the MONTHS and WEEKS text with unit
                        // suffixes, led by two spaces.
                        newRow["MONTH_WEEK_TXT"] = "  " + dr["MONTHS"].ToString() + "월 " + dr["WEEKS"].ToString() + "주";

                        // Each ATTn sum above zero marks the matching ATTED_n column with a
                        // circle. A zero sum leaves that column unset. The sum is parsed with
                        // Int32.Parse, so a value outside the Int32 range would throw and roll
                        // back.
                        if (dr["ATT1"] != null && dr["ATT1"] != DBNull.Value && Int32.Parse(dr["ATT1"].ToString()) > 0)
                        {
                            newRow["ATTED_1"] = "○";
                        }
                        if (dr["ATT2"] != null && dr["ATT2"] != DBNull.Value && Int32.Parse(dr["ATT2"].ToString()) > 0)
                        {
                            newRow["ATTED_2"] = "○";
                        }
                        if (dr["ATT3"] != null && dr["ATT3"] != DBNull.Value && Int32.Parse(dr["ATT3"].ToString()) > 0)
                        {
                            newRow["ATTED_3"] = "○";
                        }
                        if (dr["ATT4"] != null && dr["ATT4"] != DBNull.Value && Int32.Parse(dr["ATT4"].ToString()) > 0)
                        {
                            newRow["ATTED_4"] = "○";
                        }
                        if (dr["ATT5"] != null && dr["ATT5"] != DBNull.Value && Int32.Parse(dr["ATT5"].ToString()) > 0)
                        {
                            newRow["ATTED_5"] = "○";
                        }
                        if (dr["ATT6"] != null && dr["ATT6"] != DBNull.Value && Int32.Parse(dr["ATT6"].ToString()) > 0)
                        {
                            newRow["ATTED_6"] = "○";
                        }
                        if (dr["ATT7"] != null && dr["ATT7"] != DBNull.Value && Int32.Parse(dr["ATT7"].ToString()) > 0)
                        {
                            newRow["ATTED_7"] = "○";
                        }
                        if (dr["ATT8"] != null && dr["ATT8"] != DBNull.Value && Int32.Parse(dr["ATT8"].ToString()) > 0)
                        {
                            newRow["ATTED_8"] = "○";
                        }
                        if (dr["ATT9"] != null && dr["ATT9"] != DBNull.Value && Int32.Parse(dr["ATT9"].ToString()) > 0)
                        {
                            newRow["ATTED_9"] = "○";
                        }
                        if (dr["ATT10"] != null && dr["ATT10"] != DBNull.Value && Int32.Parse(dr["ATT10"].ToString()) > 0)
                        {
                            newRow["ATTED_10"] = "○";
                        }
                        if (dr["ATT11"] != null && dr["ATT11"] != DBNull.Value && Int32.Parse(dr["ATT11"].ToString()) > 0)
                        {
                            newRow["ATTED_11"] = "○";
                        }
                        if (dr["ATT12"] != null && dr["ATT12"] != DBNull.Value && Int32.Parse(dr["ATT12"].ToString()) > 0)
                        {
                            newRow["ATTED_12"] = "○";
                        }
                        // Rows are appended to whatever EX_SUMMARY_ATTEND already holds. Calling
                        // twice on the same DataSet adds a second year's worth of rows.
                        argFillDataSet.Tables["EX_SUMMARY_ATTEND"].Rows.Add(newRow);

                    }

                    //트랜잭션 적용하기
                    MyTransaction.Commit();

                    if (dr != null)
                    {
                        if (!dr.IsClosed)
                        {
                            dr.Close();
                            dr.Dispose();
                            dr = null;
                        }
                    }
                    #endregion  << Try  >>
                }
                #region << Catch >>
                catch (Exception Exceptin)
                {
                    // Rollback then rethrow. The outer catch adds the database-setting prefix, and
                    // rows already added to the DataSet stay there.
                    MyTransaction.Rollback();
                    throw new Exception(Exceptin.Message, Exceptin);
                }
                #endregion

                #endregion<< 출석 주간 통계 구한다 >> .................................................................

            }

            catch (Exception Exceptin)
            {
                #region << Catch >>
                // Every failure, including a missing table or bad week date inside the
                // transaction, reaches the caller with this fixed prefix.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Exceptin.Message, Exceptin);
                #endregion << Catch >>
            }
            finally
            {
                #region << Finally >>
                #region << obj_Command > >>

                // Runs on both success and failure, disposing the command and closing the
                // connection taken for the summary query.
                if (obj_Command != null)
                {
                    obj_Command.Dispose(); obj_Command = null;
                }
                #endregion << obj_Command > >>
                if (obj_Connection != null)
                {
                    ///데이터베이스 닫기
                    if (obj_Connection.State != ConnectionState.Closed) obj_Connection.Close();
                    obj_Connection.Dispose();
                    obj_Connection = null;
                }

                #endregion << Finally >>
            }
            return returnInt;
        }
        #endregion << 출석 통계 불러오기 >> >>
    }
}
