/*
 * Deletes one church member inside a single Firebird transaction, and offers fChristMemberSelect
 * overloads that fill a DsUCMS dataset by delegating to a ten-argument fChristMemberSelect. The
 * delete builds all its commands up front on one connection, binds them to one ReadCommitted
 * transaction, and runs them in a fixed order: existence check, finance detachment, member delete,
 * local worship cleanup, then attendance history. Any failure rolls the transaction back and
 * rethrows. The connection is closed in finally. The select overloads check their paging arguments
 * before delegating.
 */
using System;

namespace ChurchManager
{
    /// <summary>
    /// 12용. 간단한 명령어에 대한 함수 정의
    /// </summary>
    public partial class DbCmdHelper
    {
        /// <summary>
        /// 12용. 성도 정보 일괄 삭제 
        /// </summary>
        protected internal int fChristMemberDelete(long argDelSeq)
        {
            // The method returns only after the member delete affects at least one row, so on
            // success this holds that count; every failure leaves as an exception rather than
            // through this value.
            int result = -1;

            FirebirdSql.Data.FirebirdClient.FbConnection connection = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;

            // 성도 일괄 삭제 SQL
            FirebirdSql.Data.FirebirdClient.FbCommand deleteCommand = connection.CreateCommand();
            deleteCommand.CommandType = System.Data.CommandType.Text;
            deleteCommand.CommandText = @"delete from christ_member where (cm_seq = @seq)";

            deleteCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;


            // 성도 삭제 가능 확인 SQL
            FirebirdSql.Data.FirebirdClient.FbCommand selectCommand = connection.CreateCommand();
            selectCommand.CommandType = System.Data.CommandType.Text;
            selectCommand.CommandText = @"select cm_seq from christ_member where (cm_seq = @seq)";

            selectCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;



            // 주일 수입관리 > 수입 내역이  존재하지 않을 경우에도 항목 자체는 존재하기 때문에,  데이타 값 존재에 따른 NULL 처리OK
            FirebirdSql.Data.FirebirdClient.FbCommand financeDeleteCommand = connection.CreateCommand();
            financeDeleteCommand.CommandType = System.Data.CommandType.Text;

            // Unlinks finance rows from the member and keeps a readable trace in fi_add_var1. For
            // example, member name Kim, seq 57 and an old value memo give "Kim 57 memo"; a null
            // old value gives "Kim 57". The subquery reads christ_member, so this must run before
            // the member row is deleted.
            financeDeleteCommand.CommandText = @" update FINANCE_IMPORT "
                                             + " SET fi_debtor_cm_seq = null"
                                             + ", fi_add_var1 = (select first 1 cm_name from christ_member where  cm_seq = @seq) || ' ' || @seq_t "
                                             + " || CASE WHEN (fi_add_var1 is not null) THEN (' ' || fi_add_var1) ELSE '' END "
                                             + " where (fi_debtor_cm_seq = @seq)";

            financeDeleteCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;
            // The seq is also bound as text so it can be concatenated with || without a cast in
            // the SQL.
            financeDeleteCommand.Parameters.Add("@seq_t", FirebirdSql.Data.FirebirdClient.FbDbType.VarChar).Value = argDelSeq.ToString();


            FirebirdSql.Data.FirebirdClient.FbCommand localworshipDeleteCommand = connection.CreateCommand();
            localworshipDeleteCommand.CommandType = System.Data.CommandType.Text;
            localworshipDeleteCommand.CommandText = @"delete from localworship where (lw_cm = @seq)";

            localworshipDeleteCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;



            // Clears references to the member in localworship rows that are not themselves deleted
            // by the statement above.
            FirebirdSql.Data.FirebirdClient.FbCommand localworshipLeader1ChangeUpCommand = connection.CreateCommand();
            localworshipLeader1ChangeUpCommand.CommandType = System.Data.CommandType.Text;
            localworshipLeader1ChangeUpCommand.CommandText = @"update localworship set lw_leader1 = null where (lw_leader1 = @seq)";

            localworshipLeader1ChangeUpCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;



            FirebirdSql.Data.FirebirdClient.FbCommand attendHistoryDeleteCommand = connection.CreateCommand();
            attendHistoryDeleteCommand.CommandType = System.Data.CommandType.Text;
            attendHistoryDeleteCommand.CommandText = @"delete from  christ_attend_history where (cah_cm_seq = @seq)" ;

            attendHistoryDeleteCommand.Parameters.Add("@seq", FirebirdSql.Data.FirebirdClient.FbDbType.BigInt).Value = argDelSeq;





            try
            {
                // Runs before BeginTransaction. An exception here or in BeginTransaction skips the
                // inner rollback and goes straight to the outer catch.
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType); // 해당 커넥션 강제 종료 후 재시작
                // Every command is attached to this one transaction below, so a rollback undoes
                // the finance update and all deletes together.
                FirebirdSql.Data.FirebirdClient.FbTransaction dbTransaction = connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);

                selectCommand.Transaction = dbTransaction;
                deleteCommand.Transaction = dbTransaction;
                financeDeleteCommand.Transaction = dbTransaction;
                localworshipDeleteCommand.Transaction = dbTransaction;
                localworshipLeader1ChangeUpCommand.Transaction = dbTransaction;
                attendHistoryDeleteCommand.Transaction = dbTransaction;

                try
                {
                    // ExecuteScalar gives null when no row matches, leaving selectValue at -1. An
                    // unparsable value leaves 0. Either way the check below throws. An existing
                    // seq 57 yields 57 and passes.
                    object selectResult  = selectCommand.ExecuteScalar();
                    long selectValue = -1;

                    if (selectResult != null)
                    {
                        long.TryParse(selectResult.ToString(), out selectValue);
                    }

                    if (selectValue < 1)
                    {
                        throw new Exception("이미 삭제된 성도입니다.");
                    }

                    // Must come before the member delete, because its subquery needs the member's
                    // name.
                    financeDeleteCommand.ExecuteNonQuery();

                    result = deleteCommand.ExecuteNonQuery();

                    // Covers a row that disappears between the select and this delete.
                    if (result < 1)
                    {
                        throw new Exception("삭제할 성도가 없습니다.");
                    }

                    // Child rows are removed after the member, in the same transaction, so a
                    // failure here also restores the member.
                    localworshipDeleteCommand.ExecuteNonQuery();
                    localworshipLeader1ChangeUpCommand.ExecuteNonQuery();
                    attendHistoryDeleteCommand.ExecuteNonQuery();
                    
                    dbTransaction.Commit();
                } 
                catch (Exception err)
                {
                    // The original message is kept. The outer catch then prefixes the failure
                    // notice, e.g. the notice, two newlines, then 이미 삭제된 성도입니다.
                    dbTransaction.Rollback();
                    throw new Exception(err.Message, err);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("성도 삭제에 실패하였습니다. 다시 시도 하여 주세요" + "\n\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and failure alike. The connection obtained at the top is closed
                // and disposed here, so it cannot be reused after the method returns.
                deleteCommand.Dispose();
                deleteCommand = null;

                localworshipDeleteCommand.Dispose();
                localworshipDeleteCommand = null;

                localworshipLeader1ChangeUpCommand.Dispose();
                localworshipLeader1ChangeUpCommand = null;

                attendHistoryDeleteCommand.Dispose();
                attendHistoryDeleteCommand = null;

                connection.Close();
                connection.Dispose();
                connection = null;
            }

            return result;
        }


        /// <summary>
        /// Loads every member: no filter, null search key, paging off.
        /// </summary>
        protected internal int fChristMemberSelect( ChurchManager.Library.DsUCMS christData )
        {
            int result = fChristMemberSelect(christData, ChristMemberFilter.None, null, false, false, 0, 0, null, null, null ) ;

            return result;
        }


        /// <summary>
        /// Rejects a page or row count below 1 before any query, then delegates with paging on and
        /// no filter.
        /// </summary>
        protected internal int fChristMemberSelect(ChurchManager.Library.DsUCMS christData, int argRowPage, int argRowsTo)   // rows rownum(paging)
        {
            int result = 0;


            if (argRowPage < 1 || argRowsTo < 1)
            {
                throw new System.Exception("ERROR[40045] 인자가 적합하지 않습니다.   Page<1, Rowsto<1");
            }



            result = fChristMemberSelect(christData, ChristMemberFilter.None, null, false, true, argRowPage, argRowsTo, null, null, null);

            return result;
        }


        /// <summary>
        /// argIsPage decides whether page and row values matter. With argIsPage false, values such
        /// as page 0 pass without error and are replaced by 0, 0. The fourth argument is false on
        /// both paths.
        /// </summary>
        protected internal int fChristMemberSelect(ChurchManager.Library.DsUCMS christData, ChristMemberFilter christFilter, string searchKey, bool argIsPage, int argRowPage, int argRowsTo)   // rows rownum(paging)
        {
            int result = 0;

            if (argIsPage == true)
            {
                if (argRowPage < 1 || argRowsTo < 1)
                {
                    throw new System.Exception("ERROR[40046] 인자가 적합하지 않습니다.   Page<1, Rowsto<1");
                }

                // argIsPage is known to be true here, so paging is on with the validated page and
                // row count.
                result = fChristMemberSelect(christData, christFilter, searchKey, false, argIsPage, argRowPage, argRowsTo, null, null, null);
            }
            else
            {

                result = fChristMemberSelect(christData, christFilter, searchKey, false, false, 0, 0, null, null, null);

            }

            return result;
        }
    }
}
