/*
 * Runs Firebird database commands for positions and notices. It swaps the sort numbers of two
 * ORGANIZATION_POSITION rows. It reads and writes a CMS3_PAY_SHOW flag row in CODE_DEFINE. It also
 * reads and updates a NOTICE_MAINF1D01 row whose date strings decide whether a main notice is
 * shown. Every method takes its own connection from dbConDataHelper.fGetSqlConnion, calls
 * CommUtility.fClose_mSystem_DbConnect, and runs its commands in one transaction. On failure it
 * rolls back and rethrows a wrapped exception, and it closes and disposes in finally. The flag
 * reader falls through to the upsert overload when its row is missing, and
 * notice_main_f1d01_update moves the date that notice_main_f1d01_select compares against today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using ChurchManager;
using System.Windows.Controls;

namespace ChurchManager
{
    /// <summary>
    /// DB 명령어 컴포넌트
    /// </summary>
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Swaps OMP_SORT_NO between two rows, for example an upper row with 3 and a lower row with
        /// 4 end as 4 and 3, and returns the count from the second update (normally 1).
        /// </summary>
        protected internal int fOrg_PositionData_SortUpdate(DataRow argDtUp, DataRow argDtDown)
        {
            // Null rows are rejected before any connection or command is created, so this
            // exception is not wrapped by the catch blocks below.
            if (argDtUp == null || argDtDown == null)
            {
                throw new System.Exception("순서를 변경할수 없습니다.");
            }
            
            int rtn = 0;

            // The cast needs a boxed int; a DBNull or other type throws InvalidCastException here,
            // outside the try, so it reaches the caller unwrapped.
            int tmp1 = (int)argDtUp["OMP_SORT_NO"];
            int tmp2 = (int)argDtDown["OMP_SORT_NO"];

            FbConnection cnt = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd1 = cnt.CreateCommand();
            cmd1.CommandType = CommandType.Text;

            FbCommand cmd2 = cnt.CreateCommand();
            cmd2.CommandType = CommandType.Text;

            // One timestamp string is shared by both updates, so the swapped rows carry the same
            // modification time.
            string date_ = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
              
            cmd1.CommandText = " update ORGANIZATION_POSITION set OMP_SORT_NO = @OMP_SORT_NO, OMP_MODY_DATETIME = @OMP_MODY_DATETIME where (OMP_SEQ = @OMP_SEQ) ";
            // The sort numbers cross: the upper row gets the lower row's number here, and cmd2
            // gives the lower row the upper row's number.
            cmd1.Parameters.Add("@OMP_SORT_NO", FbDbType.Integer).Value = tmp2;
            cmd1.Parameters.Add("@OMP_MODY_DATETIME", FbDbType.VarChar).Value = date_;
            cmd1.Parameters.Add("@OMP_SEQ", FbDbType.Integer).Value = argDtUp["OMP_SEQ"];

            cmd2.CommandText = " update ORGANIZATION_POSITION set OMP_SORT_NO = @OMP_SORT_NO, OMP_MODY_DATETIME = @OMP_MODY_DATETIME where (OMP_SEQ = @OMP_SEQ) ";
            cmd2.Parameters.Add("@OMP_SORT_NO", FbDbType.Integer).Value = tmp1;
            cmd2.Parameters.Add("@OMP_MODY_DATETIME", FbDbType.VarChar).Value = date_;
            cmd2.Parameters.Add("@OMP_SEQ", FbDbType.Integer).Value = argDtDown["OMP_SEQ"];

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnt, dbConDataHelper.databaseServerType);

                FbTransaction trans = cnt.BeginTransaction();
                cmd1.Transaction = trans;
                cmd2.Transaction = trans;

                try
                {
                    // Zero rows affected means OMP_SEQ matched nothing; throwing here rolls the
                    // transaction back, so neither row keeps a half-finished swap.
                    rtn = cmd1.ExecuteNonQuery();
                    if (rtn == 0)
                    {
                        throw new Exception("Update1에 실패하였습니다.");
                    }

                    rtn = cmd2.ExecuteNonQuery();
                    if (rtn == 0)
                    {
                        throw new Exception("Update2에 실패하였습니다.");
                    }

                    trans.Commit();

                    // The in-memory DataRows change only after Commit succeeds, so on any failure
                    // they still match the unchanged database.
                    argDtUp["OMP_SORT_NO"] = tmp2;
                    argDtDown["OMP_SORT_NO"] = tmp1;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    // The inner catch rolls back and rethrows; the outer catch then prefixes its
                    // own message, leaving the original exception nested as InnerException.
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("순서변경에 실패하였습니다. 다시 시도하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                cmd1.Dispose();
                cmd1 = null;

                cmd2.Dispose();
                cmd2 = null;

                cnt.Close();
                cnt.Dispose();
                cnt = null;
            }
            
            return rtn;
        }

        /// <summary>
        /// Reads CD_ADD_BOL1 of the CMS3_PAY_SHOW row and returns true only when its string form is
        /// "1". A missing row returns true and is then created with true through the overload.
        /// </summary>
        protected internal bool Notice_CMS3_PAY_SHOW_Update()
        {
            bool rtn = true;
            bool data_exist = true;

            FbConnection cnt = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd2 = cnt.CreateCommand();
            cmd2.CommandType = CommandType.Text;
                  
            cmd2.CommandText = @" select * from code_define where cd_code = 'CMS3_PAY_SHOW' ";
            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnt, dbConDataHelper.databaseServerType);

                FbTransaction trans = cnt.BeginTransaction();
                cmd2.Transaction = trans;

                try
                {
                    FbDataReader reader = cmd2.ExecuteReader();
                    // Only the first row is read; with several rows sharing the code, the others
                    // are ignored.
                    if (reader.Read())
                    {
                        string w = reader["CD_ADD_BOL1"].ToString();

                        if (w == "1")
                        {
                            rtn = true;
                        }
                        else
                        {
                            rtn = false;
                        }                        

                        data_exist = true;
                    }
                    else
                    {
                        // A missing row is treated as showing; data_exist records it so the row
                        // can be seeded after this connection is released.
                        rtn = true;
                        data_exist = false;
                    }
                        
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd2 != null)
                {
                    cmd2.Dispose();
                    cmd2 = null;
                }
                if (cnt != null)
                {
                    if (cnt.State != ConnectionState.Closed)
                    {
                        cnt.Close();
                    }

                    cnt.Dispose();
                    cnt = null;
                }
            }

            // This runs after finally, so the first connection is already disposed and the
            // overload opens its own.
            if (!data_exist)
            {
                Notice_CMS3_PAY_SHOW_Update(true, null);
            }

            return rtn;
        }

        /// <summary>
        /// Uses Firebird UPDATE OR INSERT ... MATCHING (cd_code), updating the CMS3_PAY_SHOW row if
        /// one exists or inserting it otherwise. Returns true whenever no exception is thrown.
        /// </summary>
        protected internal bool Notice_CMS3_PAY_SHOW_Update(bool arg_is_walcome, DateTime? arg_close_date)
        {
            bool rtn = true;

            FbConnection cnt = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd2 = cnt.CreateCommand();
            cmd2.CommandType = CommandType.Text;

            cmd2.CommandText = @" update or insert into code_define (cd_code, cd_text, cd_date, cd_add_bol1 ) values ('CMS3_PAY_SHOW', '', @cd_date, @cd_add_bol1) matching (cd_code) ";

            cmd2.Parameters.Add(new FbParameter("@cd_date", FbDbType.Date));
            // The flag is written from arg_is_walcome, which the parameterless overload passes as
            // true when seeding.
            cmd2.Parameters.Add(new FbParameter("@cd_add_bol1", FbDbType.Boolean)).Value = arg_is_walcome;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnt, dbConDataHelper.databaseServerType);

                FbTransaction trans = cnt.BeginTransaction();
                cmd2.Transaction = trans;

                try
                {
                    cmd2.ExecuteNonQuery();
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd2 != null)
                {
                    cmd2.Dispose();
                    cmd2 = null;
                }
                if (cnt != null)
                {
                    if (cnt.State != ConnectionState.Closed)
                    {
                        cnt.Close();
                    }

                    cnt.Dispose();
                    cnt = null;
                }
            }

            return rtn;
        }

        /// <summary>
        /// 배너 DB 셀렉트
        /// </summary>
        /// <returns></returns>
        internal bool notice_main_f1d01_select(int arg_version)
        {
            // Returns whether the main notice should show, judged from CD_ADD_VAR2 (next show
            // date) and CD_ADD_VAR3 (end date) of the NOTICE_MAINF1D01 row. A missing row is
            // inserted first, tagged with arg_version in CD_ADD_INT1.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(" SELECT CD_ADD_VAR1, CD_ADD_VAR2, CD_ADD_VAR3, CD_ADD_INT1 ");
            sbSql.Append(" FROM CODE_DEFINE WHERE ( CD_CODE = 'NOTICE_MAINF1D01' ) ");

            FbConnection cnt = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd2 = cnt.CreateCommand();
            cmd2.CommandType = CommandType.Text;
            cmd2.CommandText = sbSql.ToString();

            FbCommand cmd3 = cnt.CreateCommand();
            cmd3.CommandType = CommandType.Text;
            // Default row insert, run only when the select finds nothing; its parameters are added
            // in the else branch below.
            cmd3.CommandText = @"INSERT INTO CODE_DEFINE (CD_CODE, CD_TEXT, CD_VALUE, CD_COMMENT, CD_USED, CD_ADD_VAR1, CD_ADD_VAR2, CD_ADD_VAR3, CD_ADD_INT1) VALUES ( 'NOTICE_MAINF1D01', 'notice main F1D 01', null, '메인공지사항', 1 , @CD_ADD_VAR1, @CD_ADD_VAR2, @CD_ADD_VAR3, @CD_ADD_INT1) ";
            
            // Slots 1 and 2 receive the parsed next-show and end dates after the transaction.
            List<DateTime?> notice_value = new List<DateTime?>();
            notice_value.Add(null);
            notice_value.Add(null);
            notice_value.Add(null);

             // A scratch row with columns s, n and e carries the three date strings out of the
             // transaction, whether they come from the select or from the insert.
             DataTable dtTmp = new DataTable()
             {
                 Columns = { {"s", typeof(string)}, {"n", typeof(string) }, {"e", typeof( string )}}
             };

             DataRow drTmp = dtTmp.NewRow();

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnt, dbConDataHelper.databaseServerType);

                FbTransaction trans = cnt.BeginTransaction();
                cmd2.Transaction = trans;
                cmd3.Transaction = trans;

                try
                {
                    FbDataReader rdr = cmd2.ExecuteReader();
                    // If several rows share the code, only the first is used.
                    if (rdr.Read())
                    {
                        drTmp["s"] = rdr["CD_ADD_VAR1"];
                        drTmp["n"] = rdr["CD_ADD_VAR2"];
                        drTmp["e"] = rdr["CD_ADD_VAR3"];
                    }
                    else
                    {
                        // The reader is closed before the insert runs on the same connection and
                        // transaction.
                        rdr.Close();

                        DateTime d = DateTime.Now;

                        // A new row starts and is next shown today and ends ten days later, all as
                        // yyyy-MM-dd strings like those this method parses.
                        cmd3.Parameters.Add("@CD_ADD_VAR1", FbDbType.VarChar).Value = d.ToString("yyyy-MM-dd");
                        cmd3.Parameters.Add("@CD_ADD_VAR2", FbDbType.VarChar).Value = d.ToString("yyyy-MM-dd");
                        cmd3.Parameters.Add("@CD_ADD_VAR3", FbDbType.VarChar).Value = d.AddDays(10).ToString("yyyy-MM-dd");
                        cmd3.Parameters.Add("@CD_ADD_INT1", FbDbType.Integer).Value = arg_version;
                        
                        cmd3.ExecuteNonQuery();

                        // Values are copied back from the parameters so a new row goes through the
                        // same parse and compare path as an existing one.
                        drTmp["s"] = cmd3.Parameters["@CD_ADD_VAR1"].Value;
                        drTmp["n"] = cmd3.Parameters["@CD_ADD_VAR2"].Value;
                        drTmp["e"] = cmd3.Parameters["@CD_ADD_VAR3"].Value;
                    }
                    trans.Commit();

                    if (!rdr.IsClosed)
                    {
                        rdr.Close();
                        rdr.Dispose();
                        rdr = null;
                    }                    
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd2 != null)
                {
                    cmd2.Dispose();
                    cmd2 = null;
                }
                if (cnt != null)
                {
                    if (cnt.State != ConnectionState.Closed)
                    {
                        cnt.Close();
                    }

                    cnt.Dispose();
                    cnt = null;
                }
            }

            try
            {
                // These parse the stored yyyy-MM-dd strings; a null or malformed value throws and
                // falls to the catch below.
                notice_value[1] = DateTime.Parse(drTmp["n"].ToString());
                notice_value[2] = DateTime.Parse(drTmp["e"].ToString());

                // Today at midnight is used, so the time of day is ignored when comparing with
                // dates parsed from day-only strings.
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

                // An end date before the next-show date hides the notice. So does a next-show date
                // after today: if update set it to tomorrow, this returns false today and true
                // from tomorrow until the end date passes.
                if (notice_value[1] > notice_value[2])
                {
                    return false;
                }
                else if (notice_value[1] > now)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                // Unparsable stored dates make the notice show rather than stay hidden.
                return true;
            } 
        }

        /// <summary>
        /// 배너 DB 업데이트
        /// </summary>
        /// <returns></returns>
        internal bool notice_main_f1d01_update()
        {
            // -1 stands for not executed; only a positive row count makes this method return true.
            int rtn = -1;

            FbConnection cnt = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd1 = cnt.CreateCommand();
            cmd1.CommandType = CommandType.Text;
            // Only CD_ADD_VAR2 changes, so the end date in CD_ADD_VAR3 still limits how long the
            // notice can come back.
            cmd1.CommandText = " UPDATE CODE_DEFINE SET CD_ADD_VAR2 = @CD_ADD_VAR2 WHERE ( CD_CODE = 'NOTICE_MAINF1D01' ) ";

            cmd1.Parameters.Add("@CD_ADD_VAR2", FbDbType.VarChar);
            // Tomorrow's date is written in the same yyyy-MM-dd form that notice_main_f1d01_select
            // parses, hiding the notice for the rest of today.
            cmd1.Parameters["@CD_ADD_VAR2"].Value = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnt, dbConDataHelper.databaseServerType);

                FbTransaction trans = cnt.BeginTransaction();
                cmd1.Transaction = trans;

                try
                {
                    rtn = cmd1.ExecuteNonQuery();
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmd1 != null)
                {
                    cmd1.Dispose();
                    cmd1 = null;
                }
                if (cnt != null)
                {
                    if (cnt.State != ConnectionState.Closed)
                    {
                        cnt.Close();
                    }

                    cnt.Dispose();
                    cnt = null;
                }
            }

            // A missing NOTICE_MAINF1D01 row updates nothing and returns false; this method never
            // inserts the row.
            if (rtn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
