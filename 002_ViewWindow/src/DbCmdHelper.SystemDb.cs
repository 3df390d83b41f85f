/*
 * Performs administrative operations on the Firebird database behind dbConDataHelper. It can test
 * whether a connection opens, change the sysdba password, or wipe the application's member,
 * finance, organization, budget and admin data in one transaction. Each method takes its own
 * connection from dbConDataHelper.fGetSqlConnion and closes it when done. The connection test
 * reports its outcome through a SystemDbConnectionTestInfo object instead of throwing. The other
 * two methods propagate failures as exceptions after rolling back.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;


namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Opens and closes a connection and records the outcome in the returned info object. It
        /// never lets an exception escape: every failure sets isConnected to false and stores a
        /// user-facing message.
        /// </summary>
        protected internal SystemDbConnectionTestInfo mSystem_Db_IsConnection()
        {
            SystemDbConnectionTestInfo sdctRet = new SystemDbConnectionTestInfo();
            FbConnection db = dbConDataHelper.fGetSqlConnion() as FbConnection;

            try
            {
                // Opening directly, without CommUtility.fClose_mSystem_DbConnect, is the whole
                // test. The connection is closed again right away.
                db.Open();

                if (db.State == ConnectionState.Open)
                {
                    sdctRet.isConnected = true;
                    sdctRet.strConnectedError = "서버와 연결이 성공하였습니다.";
                }

                db.Close();
            }
            catch (FbException fbex)
            {
                sdctRet.isConnected = false;
                // For Firebird errors, the provider's ErrorCode is stored so the caller can tell
                // failure kinds apart.
                sdctRet.errorCode = fbex.ErrorCode;

                // The connection is closed before the message is chosen, in case the failure
                // happened after it had opened.
                if (db.State != ConnectionState.Closed)
                {
                    db.Close();
                }

                // Error 335544472 gets its own message that asks for the DB password to be set.
                // Code 335544721 and every other code share the same network message, with the
                // provider's text appended.
                switch (fbex.ErrorCode)
                {
                    case 335544472:
                        sdctRet.strConnectedError = String.Format("DB서버 접속계정 및 비밀번호가 일치하지 않습니다.\nDB접속 비밀번호를 설정하여 주세요.\n\n{0}", fbex.Message);
                        break;
                    case 335544721:
                        sdctRet.strConnectedError = String.Format("서버와 연결이 실패하였습니다. 네트워크를 설정하여 주세요.\n\n{0}", fbex.Message);
                        break;
                    default:
                        sdctRet.strConnectedError = String.Format("서버와 연결이 실패하였습니다. 네트워크를 설정하여 주세요.\n\n{0}", fbex.Message);
                        break;
                }
            }
            catch (Exception ex)
            {
                if (db.State != ConnectionState.Closed)
                {
                    db.Close();
                }
                // Non-Firebird failures are marked with errorCode 10, which sets them apart from
                // the provider codes above.
                sdctRet.errorCode = 10;
                sdctRet.isConnected = false;
                sdctRet.strConnectedError = String.Format("서버와 연결이 실패하였습니다. 네트워크를 설정하여 주세요.\n\n{0}", ex.Message);
            }
            return sdctRet;
        }

        /// <summary>
        /// Changes the sysdba password on the server and returns true once the change has been
        /// committed. Any failure is thrown, not returned as false.
        /// </summary>
        protected internal bool mSystem_Db_PwdUpdate(string argPassword )
        {
            // IsNullOrWhiteSpace already covers null. Empty and whitespace-only passwords are
            // rejected before a connection is made.
            if (argPassword == null || string.IsNullOrWhiteSpace(argPassword))
            {
                throw new Exception("변경할 페스워드가 잘못되었습니다.");
            }

            bool isCompleted = false;

            FbConnection db = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dc = db.CreateCommand();
            dc.CommandType = CommandType.Text;
            // The password is written into the statement as a literal, with each single quote
            // doubled so the value stays one string. For example, ab'c becomes 'ab''c'.
            dc.CommandText = String.Format("alter user sysdba password '{0}'", argPassword.Replace("'", "''"));

            try
            {
                // The connection has to be prepared by this call before the transaction can begin.
                CommUtility.fClose_mSystem_DbConnect(db, dbConDataHelper.databaseServerType);

                FbTransaction db_tran = db.BeginTransaction();
                dc.Transaction = db_tran;

                try
                {
                    // The statement runs inside its own transaction, and isCompleted becomes true
                    // only after the commit.
                    var k = dc.ExecuteScalar();
                    db_tran.Commit();
                    isCompleted = true;
                }
                catch (Exception Ex1)
                {
                    // On failure the change is rolled back and rethrown. The outer catch passes it
                    // on to the caller.
                    db_tran.Rollback();
                    throw new Exception(Ex1.Message, Ex1);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The command and connection are released whatever the outcome.
                dc.Dispose();
                dc = null;
                db.Close();
                db.Dispose();
                db = null;
            }

            return isCompleted;
        }

        /// <summary>
        /// Empties the application data in a single transaction. Either every statement below takes
        /// effect, or a failure rolls them all back and is rethrown.
        /// </summary>
        protected internal void mSystem_DB_Initialize()
        {
            FbConnection db = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dc1 = db.CreateCommand();
            FbCommand dc2 = db.CreateCommand();
            FbCommand dc3 = db.CreateCommand();
            FbCommand dc4 = db.CreateCommand();
            FbCommand dc5 = db.CreateCommand();
            FbCommand dc6 = db.CreateCommand();
            FbCommand dc7 = db.CreateCommand();
            FbCommand dc8 = db.CreateCommand();
            FbCommand dc9 = db.CreateCommand();
            FbCommand dc10 = db.CreateCommand();
            FbCommand dc11 = db.CreateCommand();
            FbCommand dc12 = db.CreateCommand();
            FbCommand dc13 = db.CreateCommand();
            FbCommand dc14 = db.CreateCommand();
            FbCommand dc15 = db.CreateCommand();
            FbCommand dc16 = db.CreateCommand();
            FbCommand dc17 = db.CreateCommand();
            FbCommand dc18 = db.CreateCommand();
            FbCommand dc19 = db.CreateCommand();    // 관리자 기본설정 삭제
            FbCommand dc20 = db.CreateCommand();    // 관리자 삭제
            dc1.CommandType = CommandType.Text;
            dc2.CommandType = CommandType.Text;
            dc3.CommandType = CommandType.Text;
            dc4.CommandType = CommandType.Text;
            dc5.CommandType = CommandType.Text;
            dc6.CommandType = CommandType.Text;
            dc7.CommandType = CommandType.Text;
            dc8.CommandType = CommandType.Text;
            dc9.CommandType = CommandType.Text;
            dc10.CommandType = CommandType.Text;
            dc11.CommandType = CommandType.Text;
            dc12.CommandType = CommandType.Text;
            dc13.CommandType = CommandType.Text;
            dc14.CommandType = CommandType.Text;
            dc15.CommandType = CommandType.Text;
            dc16.CommandType = CommandType.Text;
            dc17.CommandType = CommandType.Text;
            dc18.CommandType = CommandType.Text;
            dc19.CommandType = CommandType.Text;    // 관리자 기본설정 삭제
            dc20.CommandType = CommandType.Text;    // 관리자 삭제
            // Member records and their duty, grade, attendance and organization histories are
            // deleted first. Worship, income, expense and organization tables follow.
            dc1.CommandText = String.Format(@" DELETE FROM CHRIST_MEMBER "); // 교인
            dc2.CommandText = String.Format(@" DELETE FROM CHRIST_DUTY_HISTORY ");   // 봉직
            dc3.CommandText = String.Format(@" DELETE FROM CHRIST_GRADE_HISTORY ");  // 등급
            dc4.CommandText = String.Format(@" DELETE FROM CHRIST_ATTEND_HISTORY "); // 출석
            dc5.CommandText = String.Format(@" DELETE FROM CHRIST_ORGANIZATION_HISTORY ");   // 조직
            dc6.CommandText = String.Format(@" DELETE FROM LOCALWORSHIP ");  // 기본예배
            dc7.CommandText = String.Format(@" DELETE FROM FINANCE_IMPORT ");    // 수입
            dc8.CommandText = String.Format(@" DELETE FROM FINANCE_EXPENSE ");   // 지출
            dc9.CommandText = String.Format(@" DELETE FROM ORGANIZATION_MASTER ");   // 조직
            dc10.CommandText = String.Format(@" DELETE FROM ORGANIZATION_POSITION ");    // 조직

            // BUDGET_MASTER rows are kept, but with no WHERE clause every row is reset. Amounts
            // become 0, comments and extra fields become null, BM_USED becomes 1, BM_DELETED
            // becomes 0, and the modification stamp is set to the current time with admin 0.
            dc11.CommandText = String.Format(@" UPDATE BUDGET_MASTER SET
      BM_MOD_TIMESTAMP = CURRENT_TIMESTAMP
   ,  BM_MOD_ADMIN_SEQ = 0 
   ,  BM_TOTAL_BUDGET = 0 
   ,  BM_ALLOCATED_ORG = 0
   ,  BM_ALLOCATED_ETC = 0
   ,  BM_ALLOCATED_ETC_1 = 0
   ,  BM_ALLOCATED_ETC_2 = 0
   ,  BM_ALLOCATED_ETC_3 = 0
   ,  BM_ALLOCATED_ETC_4 = 0
   ,  BM_ALLOCATED_ETC_5 = 0
   ,  BM_ALLOCATED_BUDGET_01 = 0
   ,  BM_ALLOCATED_BUDGET_02 = 0
   ,  BM_ALLOCATED_BUDGET_03 = 0
   ,  BM_ALLOCATED_BUDGET_04 = 0
   ,  BM_ALLOCATED_BUDGET_05 = 0
   ,  BM_ALLOCATED_BUDGET_06 = 0
   ,  BM_ALLOCATED_BUDGET_07 = 0
   ,  BM_ALLOCATED_BUDGET_08 = 0
   ,  BM_ALLOCATED_BUDGET_09 = 0
   ,  BM_ALLOCATED_BUDGET_10 = 0
   ,  BM_ALLOCATED_BUDGET_11 = 0
   ,  BM_ALLOCATED_BUDGET_12 = 0
   ,  BM_ALLOCATED_BUDGET_13 = 0
   ,  BM_COMMENT = null
   ,  BM_COMMENT_1 = null
   ,  BM_COMMENT_2 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_01 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_02 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_03 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_04 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_05 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_06 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_07 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_08 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_09 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_10 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_11 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_12 = null
   ,  BM_ALLOCATED_BUDGET_COMMENT_13 = null
   ,  BM_USED = 1 
   ,  BM_DELETED = 0
   ,  BM_ADD_INT1 = null
   ,  BM_ADD_INT2 = null
   ,  BM_ADD_INT3 = null
   ,  BM_ADD_INT4 = null
   ,  BM_ADD_INT5 = null
   ,  BM_ADD_BIG1 = null
   ,  BM_ADD_BIG2 = null
   ,  BM_ADD_BIG3 = null
   ,  BM_ADD_VAR1 = null
   ,  BM_ADD_VAR2 = null
   ,  BM_ADD_VAR3 = null
   ,  BM_ADD_VAR4 = null
   ,  BM_ADD_VAR5 = null
   ,  BM_ADD_VAR6 = null
   ,  BM_ADD_VAR7 = null
   ,  BM_ADD_VARL8 = null
   ,  BM_ADD_VARL9 = null
   ,  BM_ADD_VARL10 = null
   ,  BM_ADD_BOL1 = null
   ,  BM_ADD_BOL2 = null
   ,  BM_ADD_BOL3 = null
   ,  BM_ADD_BOL4 = null
   ,  BM_ADD_BOL5 = null ");

            dc12.CommandText = String.Format(@" DELETE FROM BUDGET_DAYS ");  // 예산세부
            // These generators are set back to 0 after their tables have been emptied, so the next
            // GEN_ID step of 1 yields 1 again.
            dc13.CommandText = String.Format(@" SET GENERATOR SEQ_CHRIST_MEMBER TO 0 ");  //generator
            dc14.CommandText = String.Format(@" SET GENERATOR SEQ_FINANCE_EXPENSE  TO 0 ");   //generator
            dc15.CommandText = String.Format(@" SET GENERATOR SEQ_FINANCE_IMPORT  TO 0 ");    //generator
            dc16.CommandText = String.Format(@" SET GENERATOR SEQ_ORG_MASTER  TO 0 ");    //generator
            dc17.CommandText = String.Format(@" SET GENERATOR SEQ_ORG_POSITION  TO 0 ");  //generator
            dc18.CommandText = String.Format(@" DELETE FROM BUDGET_ACCOUNT ");   // 예산항목

            // Admin permission rows are deleted before the admin member rows, and both are deleted
            // last.
            dc19.CommandText = String.Format(@" DELETE FROM ADMIN_PERMISSION ");     // 관리자 기본 설정 삭제
            dc20.CommandText = String.Format(@" DELETE FROM ADMIN_MEMBER ");         // 관리자 삭제

            try
            {
                CommUtility.fClose_mSystem_DbConnect(db, dbConDataHelper.databaseServerType);

                // All twenty commands share one transaction, so they only take effect together at
                // the commit.
                FbTransaction db_tran = db.BeginTransaction();
                dc1.Transaction = db_tran;
                dc2.Transaction = db_tran;
                dc3.Transaction = db_tran;
                dc4.Transaction = db_tran;
                dc5.Transaction = db_tran;
                dc6.Transaction = db_tran;
                dc7.Transaction = db_tran;
                dc8.Transaction = db_tran;
                dc9.Transaction = db_tran;
                dc10.Transaction = db_tran;
                dc11.Transaction = db_tran;
                dc12.Transaction = db_tran;
                dc13.Transaction = db_tran;
                dc14.Transaction = db_tran;
                dc15.Transaction = db_tran;
                dc16.Transaction = db_tran;
                dc17.Transaction = db_tran;
                dc18.Transaction = db_tran;
                dc19.Transaction = db_tran;
                dc20.Transaction = db_tran;

                try
                {
                    // The statements run in the numbered order shown. A failure in any one of them
                    // skips the rest and goes to the rollback.
                    dc1.ExecuteNonQuery();
                    dc2.ExecuteNonQuery();
                    dc3.ExecuteNonQuery();
                    dc4.ExecuteNonQuery();
                    dc5.ExecuteNonQuery();
                    dc6.ExecuteNonQuery();
                    dc7.ExecuteNonQuery();
                    dc8.ExecuteNonQuery();
                    dc9.ExecuteNonQuery();
                    dc10.ExecuteNonQuery();
                    dc11.ExecuteNonQuery();
                    dc12.ExecuteNonQuery();
                    dc13.ExecuteNonQuery();
                    dc14.ExecuteNonQuery();
                    dc15.ExecuteNonQuery();
                    dc16.ExecuteNonQuery();
                    dc17.ExecuteNonQuery();
                    dc18.ExecuteNonQuery();
                    dc19.ExecuteNonQuery();
                    dc20.ExecuteNonQuery();

                    db_tran.Commit();
                }
                catch (Exception Ex1)
                {
                    db_tran.Rollback();
                    throw new Exception(Ex1.Message, Ex1);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // The connection is closed and disposed in every case, including after a rollback.
                dc1.Dispose();
                dc1 = null;
                db.Close();
                db.Dispose();
                db = null;
            }
        }
    }




}
