/*
 * Loads and saves one church member's duty and grade history in a Firebird database, using
 * caller-supplied DataTables. Each select method reads that member's rows whose deleted flag is 0,
 * ordered by sort value. It adds the code text for the main and sub codes and appends the rows to
 * the caller's table, renumbering the sort from 1. Each update method replaces the member's whole
 * history in one ReadCommitted transaction: it deletes every row for the member, can update
 * summary columns on christ_member from a positional ArrayList, then inserts one row per row
 * visible in the table's DefaultView. The four select and update methods each get their connection
 * from dbConDataHelper and close and dispose it in finally; the organisation popup overloads only
 * forward with default arguments.
 */
using System; 
using System.Text; 
using System.Collections; 
using System.Data.Common; 
using System.Data; 
using System.Collections.Generic; 
using FirebirdSql.Data.FirebirdClient; 
using ChurchManager.Library;

namespace ChurchManager 
{
    public partial class DbCmdHelper
    {
        #region 섬김(직분) 조회/저장
        
        /// <summary>
        /// Appends the member's duty rows to argDt, which must already define every column written
        /// below plus cd_grid_checked, cd_txt and cd_sub_txt, or the row assignments throw. Rows
        /// already in argDt are kept, so calling it twice on the same table lists each duty twice.
        /// </summary>
        protected internal bool fChristDuty_Select(DataTable argDt, long argCmSeq)
        {
            // 파라미터(DataTable, String) 체크
            if (argDt == null)
            {
                // Thrown before any connection exists, so nothing needs cleanup here.
                throw (new System.Exception("[E904]처리에 실패하였습니다."));
            }

            bool fStatus = false;
            FbConnection DbCon = null;
            FbCommand DbCmd = null;
            StringBuilder strBuilder = new StringBuilder();

            #region 조회 SQL 구성
            // These two calls run outside the try, so a failure here skips both the wrapping catch
            // and the finally below.
            DbCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            DbCmd = DbCon.CreateCommand();

            DbCmd.CommandType = CommandType.Text;
            

            // The left outer joins keep a duty row even when cd_fk or cd_sub_fk has no christ_code
            // match; cd_txt or cd_sub_txt then comes back as DBNull. Rows whose cd_deleted is not
            // 0 are left out.
            DbCmd.CommandText = @"
select cd.cd_sort, cd.cd_cm_fk, cd.cd_fk, cd.cd_sub_fk, cd.cd_date, cd.cd_out_date, cd.cd_place, cd.cd_host, cd.cd_deleted, cd.cd_reg_date, cd.cd_reg_admin, cd.cd_mod_date, cd.cd_mod_admin ,cca.cd_text cd_txt, ccb.cd_text cd_sub_txt
from christ_duty cd
    left outer join christ_code cca on ( cd.cd_fk = cca.cd_seq)
    left outer join christ_code ccb on ( cd.cd_sub_fk = ccb.cd_seq )
where cd.cd_deleted = 0 and cd.cd_cm_fk = @cd_cm_fk
order by cd.cd_sort ";

            DbCmd.Parameters.Add(new FbParameter("@cd_cm_fk", FbDbType.BigInt)).Value = argCmSeq;
          
            #endregion

            #region 조회 수행(SELECT)
            try
            {
                // BeginTransaction on the next line needs an open connection, so this call must
                // leave DbCon open.
                CommUtility.fClose_mSystem_DbConnect(DbCon, this.dbConDataHelper.databaseServerType);

                // The read runs inside its own transaction, which is committed once every row has
                // been copied.
                FbTransaction DbTrans = DbCon.BeginTransaction();
                DbCmd.Transaction = DbTrans;

                try
                {
                    FbDataReader rtnRecord = (FbDataReader)DbCmd.ExecuteReader((CommandBehavior.Default));

                    DataRow dtRow;
                    // The stored sort is replaced by position: stored values 10, 20, 35 come out
                    // as 1, 2, 3. The update method writes this compacted order back.
                    int nIndex = 1;
                    while (rtnRecord.Read())
                    {
                        dtRow = argDt.NewRow(); 
                        // Grid checkbox column; every loaded row starts unchecked.
                        dtRow["cd_grid_checked"] = false;
                        dtRow["cd_sort"] = nIndex;
                        dtRow["cd_cm_fk"] = rtnRecord["cd_cm_fk"];
                        dtRow["cd_fk"] = rtnRecord["cd_fk"];
                        dtRow["cd_sub_fk"] = rtnRecord["cd_sub_fk"];
                        dtRow["cd_date"] = rtnRecord["cd_date"];
                        dtRow["cd_out_date"] = rtnRecord["cd_out_date"];
                        dtRow["cd_place"] = rtnRecord["cd_place"];
                        dtRow["cd_host"] = rtnRecord["cd_host"];
                        dtRow["cd_deleted"] = rtnRecord["cd_deleted"];
                        dtRow["cd_reg_date"] = rtnRecord["cd_reg_date"];
                        dtRow["cd_reg_admin"] = rtnRecord["cd_reg_admin"];
                        dtRow["cd_mod_date"] = rtnRecord["cd_mod_date"];
                        dtRow["cd_mod_admin"] = rtnRecord["cd_mod_admin"];
                        // cd_txt and cd_sub_txt are the aliases of the two joined code texts in
                        // the query.
                        dtRow["cd_txt"] = rtnRecord["cd_txt"];
                        dtRow["cd_sub_txt"] = rtnRecord["cd_sub_txt"];

                        argDt.Rows.Add(dtRow);
                        nIndex++ ;
                    }

                    DbTrans.Commit();

                    if (!rtnRecord.IsClosed)
                    {
                        rtnRecord.Close();
                        rtnRecord.Dispose();
                        rtnRecord = null;
                    }
                }
                catch (System.Exception ex)
                {
                    // Rolls back, then rethrows with the original message. The outer catch wraps
                    // it again, so the caller sees the configuration prefix, a newline, then this
                    // message.
                    DbTrans.Rollback();
                    throw (new System.Exception(ex.Message, ex));
                }
            }
            catch (System.Exception ex)
            {
                // Any failure inside the try, including a plain SQL error, reaches the caller with
                // this prefix, and the original exception is kept as InnerException.
                throw (new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex));
            }
            finally
            {
                // 3. DB공유 컨넥션 닫기, 공유 커멘드 초기화
                if (DbCmd != null)
                {
                    // The command is disposed before its connection.
                    DbCmd.Dispose();
                    DbCmd = null;
                }

                if (DbCon != null)
                {
                    // Close runs only when the connection is still open; Dispose runs either way.
                    if (DbCon.State != ConnectionState.Closed)
                    {
                        DbCon.Close();
                    }

                    DbCon.Dispose();
                    DbCon = null;
                }
            }
            #endregion

            return fStatus;
        }

        /// <summary>
        /// Rewrites the member's duty history from argDt. If arg_Array_Duty is not null, it also
        /// writes the member's current duty summary to christ_member. Nothing is written unless the
        /// delete, the summary update and every insert all succeed.
        /// </summary>
        protected internal bool fChristDuty_Update(DataTable argDt, long argCmSeq, ArrayList arg_Array_Duty)
        {
            // 파라미터(DataTable, String) 체크
            if (argDt == null)
            {
                throw (new System.Exception("[E904]처리에 실패하였습니다."));
            }

            bool fStatus = false;
            FbConnection DbCon = null;
            FbCommand DbCmd = null;

            FbCommand R_DbCmd = null;
            // Holds one insert command per visible row of argDt. The list is filled before the
            // connection is used, so the loop that executes it runs in row order.
            List<FbCommand> listExecQuery = new List<FbCommand>();
            StringBuilder strBuilder = new StringBuilder();

            #region 섬김(직분) 수정

            // As in the select, the connection and commands are built outside the try.
            DbCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            DbCmd = DbCon.CreateCommand();


            DbCmd.CommandType = CommandType.Text;
            // This delete has no cd_deleted filter, so it also removes rows the select hides.
            DbCmd.CommandText = " delete from christ_duty where cd_cm_fk = @cd_cm_fk ";
                                                                                     

            DbCmd.Parameters.Add(new FbParameter("@cd_cm_fk", FbDbType.BigInt)).Value = argCmSeq;

            // 섬김(직분)는 제일 처음에 있으며 항상 마지막 등록이거나 마지막 수정이다
            if (arg_Array_Duty != null)
            {
                // R_DbCmd stays null when no summary array is given, and the execute step tests
                // for that.
                R_DbCmd = DbCon.CreateCommand();
                R_DbCmd.CommandType = CommandType.Text;
                R_DbCmd.CommandText = @"update christ_member set cm_duty = @cm_duty, cm_duty_txt = @cm_duty_txt, cm_position = @cm_position, cm_position_txt = @cm_position_txt, cm_duty_date = @cm_duty_date, cm_duty_church_id = @cm_duty_church_id ,cm_duty_church = @cm_duty_church , cm_duty_christ_id = @cm_duty_christ_id, cm_duty_christ = @cm_duty_christ where cm_seq = @cm_seq";

                // The ArrayList is read by position: 0 duty code, 1 duty text, 2 position code, 3
                // position text, 4 date, 5 church id, 6 church name, 7 and 8 the cm_duty_christ id
                // and text. Fewer than nine items throws ArgumentOutOfRangeException here, before
                // any database work.
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty", FbDbType.Integer)).Value = arg_Array_Duty[0];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_txt", FbDbType.VarChar)).Value = arg_Array_Duty[1];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_position", FbDbType.Integer)).Value = arg_Array_Duty[2];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_position_txt", FbDbType.VarChar)).Value = arg_Array_Duty[3];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_date", FbDbType.Date)).Value = arg_Array_Duty[4];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_church_id", FbDbType.Integer)).Value = arg_Array_Duty[5];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_church", FbDbType.VarChar)).Value = arg_Array_Duty[6];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_christ_id", FbDbType.Integer)).Value = arg_Array_Duty[7];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_duty_christ", FbDbType.VarChar)).Value = arg_Array_Duty[8];
                // cm_seq picks the member row; if no row matches, the update counts 0 rows and the
                // whole save is rolled back.
                R_DbCmd.Parameters.Add(new FbParameter("@cm_seq", FbDbType.BigInt)).Value = argCmSeq;
            }

            #endregion

            #region 섬김(직분) 등록

            // Only rows the DefaultView shows are inserted. Under the default row-state filter,
            // rows deleted in the table are skipped, so they vanish from the database after the
            // delete.
            foreach (DataRowView rowView in argDt.DefaultView)
            {
                // CommandType is not set on these commands and stays at its default, Text.
                FbCommand dtRowDbCmd = DbCon.CreateCommand();
                listExecQuery.Add(dtRowDbCmd);
                dtRowDbCmd.CommandText = @" insert into christ_duty (cd_sort, cd_cm_fk, cd_fk, cd_sub_fk, cd_date, cd_out_date, cd_place, cd_host, cd_deleted, cd_reg_date, cd_reg_admin, cd_mod_date, cd_mod_admin)
                                        values (@cd_sort, @cd_cm_fk, @cd_fk, @cd_sub_fk, @cd_date, @cd_out_date, @cd_place, @cd_host, @cd_deleted, @cd_reg_date, @cd_reg_admin, @cd_mod_date, @cd_mod_admin) ";

                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_sort", FbDbType.Integer)).Value = rowView["cd_sort"];
                // The member key comes from the row, not from argCmSeq. A row carrying another
                // member's key is inserted under that member and is not touched by this method's
                // delete.
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_cm_fk", FbDbType.BigInt)).Value = rowView["cd_cm_fk"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_fk", FbDbType.Integer)).Value = rowView["cd_fk"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_sub_fk", FbDbType.Integer)).Value = rowView["cd_sub_fk"];
                // A DBNull in the row is sent as SQL NULL, for example an empty out date.
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_date", FbDbType.Date)).Value = rowView["cd_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_out_date", FbDbType.Date)).Value = rowView["cd_out_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_place", FbDbType.VarChar)).Value = rowView["cd_place"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_host", FbDbType.VarChar)).Value = rowView["cd_host"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_deleted", FbDbType.Boolean)).Value = rowView["cd_deleted"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_reg_date", FbDbType.TimeStamp)).Value = rowView["cd_reg_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_mod_date", FbDbType.TimeStamp)).Value = rowView["cd_mod_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_reg_admin", FbDbType.VarChar)).Value = rowView["cd_reg_admin"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cd_mod_admin", FbDbType.VarChar)).Value = rowView["cd_mod_admin"];
             }

            #endregion

            #region 실행(섬김(직분)지움, 실제로 바뀌는 값은 마지막 입력 값 뿐임, 섬김(직분)등록
            try 
            {
                CommUtility.fClose_mSystem_DbConnect(DbCon, this.dbConDataHelper.databaseServerType);

                // One ReadCommitted transaction covers the delete, the summary update and all
                // inserts, so a failure restores the old rows.
                FbTransaction DbTrans = DbCon.BeginTransaction(IsolationLevel.ReadCommitted);

                if (arg_Array_Duty != null)
                {
                    // Every command that runs must be enlisted in the transaction before it
                    // executes.
                    R_DbCmd.Transaction = DbTrans;
                }

                DbCmd.Transaction = DbTrans;

                foreach (FbCommand dtRowCmd in listExecQuery)
                {
                    dtRowCmd.Transaction = DbTrans;
                }

                try
                {
                    // The deleted row count is not checked, so a member with no earlier duties
                    // deletes 0 rows and carries on.
                    DbCmd.ExecuteNonQuery();

                    if (R_DbCmd != null)
                    {
                        int intExecRow = R_DbCmd.ExecuteNonQuery();
                        // The summary update must touch at least one member row; otherwise the
                        // exception rolls back the delete as well.
                        if (intExecRow < 1)
                        {
                            throw new System.Exception("수정에 실패하였습니다.");
                        }
                    }

                    foreach (FbCommand dtRowCmd in listExecQuery)
                    {
                        // Each insert must report one row, so a row that inserts nothing aborts
                        // the whole save.
                        int intExecRow = dtRowCmd.ExecuteNonQuery();
                        if (intExecRow < 1)
                        {
                            throw new System.Exception("수정에 실패하였습니다.");
                        }
                    }
                    // fStatus becomes true only after a successful commit; every failure path
                    // throws.
                    DbTrans.Commit();
                    fStatus = true;
                }
                catch (System.Exception ex)
                {
                    // Rolls back the delete and any inserts already run, then rethrows with the
                    // original message.
                    DbTrans.Rollback();
                    throw (new System.Exception(ex.Message, ex));
                }
            }
            catch (System.Exception ex)
            {
                // Adds the configuration prefix to every failure raised in the try, including the
                // failed-update messages thrown above.
                throw (new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex));
            }
            finally
            {
                // 3. DB공유 컨넥션 닫기, 공유 커멘드 초기화
                if (DbCmd != null)
                {
                    // Closing and disposing the connection at the end ends its use for the whole
                    // save.
                    DbCmd.Dispose();
                    DbCmd = null;
                }

                if (DbCon != null)
                {
                    if (DbCon.State != ConnectionState.Closed)
                    {
                        DbCon.Close();
                    }

                    DbCon.Dispose();
                    DbCon = null;
                }
            }
            #endregion

            return fStatus;
        }

        #endregion

        #region 등급(세례,...) 조회/저장

        /// <summary>
        /// Grade counterpart of the duty select: the same query shape and copy loop on christ_grade
        /// with cg_ columns and no out-date column. argDt must define cg_grid_checked, cg_txt,
        /// cg_sub_txt and the other copied columns.
        /// </summary>
        protected internal bool fChristGrade_Select(DataTable argDt, long argCmSeq)
        {
            // 파라미터(DataTable, String) 체크
            if (argDt == null)
            {
                throw (new System.Exception("[E904]처리에 실패하였습니다."));
            }

            bool fStatus = false;
            FbConnection DbCon = null;
            FbCommand DbCmd = null;
            StringBuilder strBuilder = new StringBuilder();

            #region 조회 SQL 구성
            DbCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            DbCmd = DbCon.CreateCommand();
 
            DbCmd.CommandType = CommandType.Text;
            
            // Grade rows have the same soft-delete filter and the same outer joins, so missing
            // code rows give DBNull for cg_txt or cg_sub_txt.
            DbCmd.CommandText = @"
select cg.cg_sort, cg.cg_cm_fk, cg.cg_fk, cg.cg_sub_fk, cg.cg_date, cg.cg_place, cg.cg_host, cg.cg_deleted, cg.cg_reg_date, cg.cg_reg_admin, cg.cg_mod_date, cg.cg_mod_admin,cca.cd_text cg_txt, ccb.cd_text cg_sub_txt
from christ_grade cg
    left outer join christ_code cca on ( cg.cg_fk = cca.cd_seq)
    left outer join christ_code ccb on ( cg.cg_sub_fk = ccb.cd_seq )
where cg.cg_deleted = 0 and cg.cg_cm_fk = @cg_cm_fk
order by cg.cg_sort ";

            DbCmd.Parameters.Add(new FbParameter("@cg_cm_fk", FbDbType.BigInt)).Value = argCmSeq;
            #endregion

            #region 조회 수행(SELECT)
            try
            {
                CommUtility.fClose_mSystem_DbConnect(DbCon, this.dbConDataHelper.databaseServerType);

                // The grade read runs and commits in its own transaction, just like the duty read.
                FbTransaction DbTrans = DbCon.BeginTransaction();
                DbCmd.Transaction = DbTrans;

                try
                {
                    FbDataReader rtnRecord = (FbDataReader)DbCmd.ExecuteReader((CommandBehavior.Default));

                    DataRow dtRow;
                    int nIndex = 1;
                    while (rtnRecord.Read())
                    {
                        dtRow = argDt.NewRow(); 
                        dtRow["cg_grid_checked"] = false;
                        // Sort is renumbered 1, 2, 3 by read order, so gaps in the stored cg_sort
                        // are closed.
                        dtRow["cg_sort"] = nIndex;
                        dtRow["cg_cm_fk"] = rtnRecord["cg_cm_fk"];
                        dtRow["cg_fk"] = rtnRecord["cg_fk"];
                        dtRow["cg_sub_fk"] = rtnRecord["cg_sub_fk"];
                        dtRow["cg_date"] = rtnRecord["cg_date"];
                        dtRow["cg_place"] = rtnRecord["cg_place"];
                        dtRow["cg_host"] = rtnRecord["cg_host"];
                        dtRow["cg_deleted"] = rtnRecord["cg_deleted"];
                        dtRow["cg_reg_date"] = rtnRecord["cg_reg_date"];
                        dtRow["cg_reg_admin"] = rtnRecord["cg_reg_admin"];
                        dtRow["cg_mod_date"] = rtnRecord["cg_mod_date"];
                        dtRow["cg_mod_admin"] = rtnRecord["cg_mod_admin"];
                        dtRow["cg_txt"] = rtnRecord["cg_txt"];
                        dtRow["cg_sub_txt"] = rtnRecord["cg_sub_txt"];

                        argDt.Rows.Add(dtRow);
                        nIndex++;
                    }

                    DbTrans.Commit();

                    if (!rtnRecord.IsClosed)
                    {
                        rtnRecord.Close();
                        rtnRecord.Dispose();
                        rtnRecord = null;
                    }
                }
                catch (System.Exception ex)
                {
                    DbTrans.Rollback();
                    throw (new System.Exception(ex.Message, ex));
                }
            }
            catch (System.Exception ex)
            {
                // The wrapped message has the same prefix-plus-newline shape as in the duty
                // methods.
                throw (new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex));
            }
            finally
            {
                // 3. DB공유 컨넥션 닫기, 공유 커멘드 초기화
                if (DbCmd != null)
                {
                    DbCmd.Dispose();
                    DbCmd = null;
                }

                if (DbCon != null)
                {
                    if (DbCon.State != ConnectionState.Closed)
                    {
                        DbCon.Close();
                    }

                    // The connection is always disposed, even when it was already closed.
                    DbCon.Dispose();
                    DbCon = null;
                }
            }
            #endregion

            return fStatus;
        }

        /// <summary>
        /// Grade counterpart of the duty update. It deletes all of the member's christ_grade rows,
        /// can update the grade summary on christ_member, and inserts the DefaultView rows in one
        /// transaction. The null-table check uses code E914 instead of E904.
        /// </summary>
        protected internal bool fChristGrade_Update(DataTable argDt, long argCmSeq, ArrayList arg_Array_Grade)
        {
            // 파라미터(DataTable, String) 체크
            if (argDt == null)
            {
                throw (new System.Exception("[E914]처리에 실패하였습니다."));
            }

            bool fStatus = false;
            FbConnection DbCon = null;
            FbCommand DbCmd = null;

            FbCommand R_DbCmd = null;
            List<FbCommand> listExecQuery = new List<FbCommand>();
            StringBuilder strBuilder = new StringBuilder();

            #region 등급(세례,...) 수정

            DbCon = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            DbCmd = DbCon.CreateCommand();

            DbCmd.CommandType = CommandType.Text;
            // No cg_deleted filter, so hidden grade rows are removed too.
            DbCmd.CommandText = " delete from christ_grade where cg_cm_fk = @cg_cm_fk ";

            DbCmd.Parameters.Add(new FbParameter("@cg_cm_fk", FbDbType.BigInt)).Value = argCmSeq;
            
            // 등급는 제일 처음에 있으며 항상 마지막 등록이거나 마지막 수정이다
            if (arg_Array_Grade != null)
            {
                R_DbCmd = DbCon.CreateCommand();
                R_DbCmd.CommandType = CommandType.Text;
                R_DbCmd.CommandText = @"update christ_member set cm_grade = @cm_grade, cm_grade_txt = @cm_grade_txt,cm_grade_date = @cm_grade_date, cm_grade_church_id = @cm_grade_church_id, cm_grade_church = @cm_grade_church , cm_grade_christ_id = @cm_grade_christ_id, cm_grade_christ = @cm_grade_christ where cm_seq = @cm_seq";

                // Positional items: 0 grade code, 1 grade text, 2 date, 3 church id, 4 church
                // name, 5 and 6 the cm_grade_christ id and text. At least seven items are needed,
                // or this throws before the transaction starts.
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade", FbDbType.Integer)).Value = arg_Array_Grade[0];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_txt", FbDbType.VarChar)).Value = arg_Array_Grade[1];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_date", FbDbType.Date)).Value = arg_Array_Grade[2];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_church_id", FbDbType.Integer)).Value = arg_Array_Grade[3];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_church", FbDbType.VarChar)).Value = arg_Array_Grade[4];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_christ_id", FbDbType.Integer)).Value = arg_Array_Grade[5];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_grade_christ", FbDbType.VarChar)).Value = arg_Array_Grade[6];
                R_DbCmd.Parameters.Add(new FbParameter("@cm_seq", FbDbType.BigInt)).Value = argCmSeq;
            }

            #endregion

            #region 등급(세례,...) 등록

            // Rows hidden by the view, such as deleted ones, are not reinserted.
            foreach (DataRowView rowView in argDt.DefaultView)
            {
                var dtRowDbCmd = DbCon.CreateCommand();
                listExecQuery.Add(dtRowDbCmd);
                dtRowDbCmd.CommandText = @" insert into christ_grade (cg_sort, cg_cm_fk, cg_fk, cg_sub_fk, cg_date, cg_place, cg_host, cg_deleted, cg_reg_date, cg_reg_admin, cg_mod_date, cg_mod_admin) values (@cg_sort, @cg_cm_fk, @cg_fk, @cg_sub_fk, @cg_date, @cg_place, @cg_host, @cg_deleted, @cg_reg_date, @cg_reg_admin, @cg_mod_date, @cg_mod_admin) ";

                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_sort", FbDbType.Integer)).Value = rowView["cg_sort"];
                // As with duties, the member key comes from each row, so rows must carry argCmSeq
                // to stay with this member.
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_cm_fk", FbDbType.BigInt)).Value = rowView["cg_cm_fk"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_fk", FbDbType.Integer)).Value = rowView["cg_fk"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_sub_fk", FbDbType.Integer)).Value = rowView["cg_sub_fk"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_date", FbDbType.Date)).Value = rowView["cg_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_place", FbDbType.VarChar)).Value = rowView["cg_place"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_host", FbDbType.VarChar)).Value = rowView["cg_host"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_deleted", FbDbType.Boolean)).Value = rowView["cg_deleted"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_reg_date", FbDbType.TimeStamp)).Value = rowView["cg_reg_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_mod_date", FbDbType.TimeStamp)).Value = rowView["cg_mod_date"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_reg_admin", FbDbType.VarChar)).Value = rowView["cg_reg_admin"];
                dtRowDbCmd.Parameters.Add(new FbParameter("@cg_mod_admin", FbDbType.VarChar)).Value = rowView["cg_mod_admin"];
            }

            #endregion

            #region 실행(등급(세례,...)지움, 등급등록
            try
            {
                CommUtility.fClose_mSystem_DbConnect(DbCon, this.dbConDataHelper.databaseServerType);
                // The delete, the summary update and the inserts commit or roll back together.
                FbTransaction DbTrans = DbCon.BeginTransaction(IsolationLevel.ReadCommitted);

                if (arg_Array_Grade != null)
                {
                    R_DbCmd.Transaction = DbTrans;
                }

                DbCmd.Transaction = DbTrans;

                foreach (FbCommand dtRowCmd in listExecQuery)
                {
                    dtRowCmd.Transaction = DbTrans;
                }

                try
                {
                    DbCmd.ExecuteNonQuery();

                    if (R_DbCmd != null)
                    {
                        // Zero updated member rows means cm_seq matched nothing, and the exception
                        // rolls everything back.
                        int intExecRow = R_DbCmd.ExecuteNonQuery();
                        if (intExecRow < 1)
                        {
                            throw new System.Exception("적용에 실패하였습니다.");
                        }
                    }

                    foreach (FbCommand dtRowCmd in listExecQuery)
                    {
                        // Each grade insert must report a row, or the whole save is rolled back.
                        int intExecRow = dtRowCmd.ExecuteNonQuery();
                        if (intExecRow < 1)
                        {
                            throw new System.Exception("적용에 실패하였습니다.");
                        }
                    }
                    DbTrans.Commit();
                    // Set only after the commit has succeeded.
                    fStatus = true;
                }
                catch (System.Exception ex)
                {
                    DbTrans.Rollback();
                    throw (new System.Exception(ex.Message, ex));
                }
            }
            catch (System.Exception ex)
            {
                throw (new System.Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex));
            }
            finally
            {
                // 3. DB공유 컨넥션 닫기, 공유 커멘드 초기화
                if (DbCmd != null)
                {
                    DbCmd.Dispose();
                    DbCmd = null;
                }

                if (DbCon != null)
                {
                    if (DbCon.State != ConnectionState.Closed)
                    {
                        DbCon.Close();
                    }

                    DbCon.Dispose();
                    DbCon = null;
                }
            }
            #endregion

            return fStatus;
        }

        #endregion

        #region 조직 팝업 조회
        /// <summary>
        /// Forwards to the wider overload with false as the first argument and null for the row,
        /// level, organ type and organ sequence arguments.
        /// </summary>
        protected internal void fChrist_Organ_PoP_Select(DsUCMS christData, ArrayList argChristSEQ)
        {
            fChrist_Organ_PoP_Select(false, christData, null, argChristSEQ, null, null, null);
        }

        /// <summary>
        /// Same as the two-argument form, but passes argOrganType through.
        /// </summary>
        protected internal void fChrist_Organ_PoP_Select(DsUCMS christData, ArrayList argChristSEQ, ArrayList argOrganType)
        {
            fChrist_Organ_PoP_Select(false, christData, null, argChristSEQ, null, argOrganType, null);
        }

        /// <summary>
        /// Passes both argOrganType and argOrganSEQ through; the data set, row and level arguments
        /// stay as in the other DsUCMS overloads.
        /// </summary>
        protected internal void fChrist_Organ_PoP_Select(DsUCMS christData, ArrayList argChristSEQ, ArrayList argOrganType, ArrayList argOrganSEQ)
        {
            fChrist_Organ_PoP_Select(false, christData, null, argChristSEQ, null, argOrganType, argOrganSEQ);
        }

        /// <summary>
        /// Passes a DataRow and a level list in place of the DsUCMS data set, which is sent as
        /// null, and leaves both organ arguments null.
        /// </summary>
        protected internal void fChrist_Organ_PoP_Select(DataRow argChristRow, ArrayList argChristSEQ, ArrayList argChristLv)
        {
            fChrist_Organ_PoP_Select(false, null, argChristRow, argChristSEQ, argChristLv, null, null);
        }
        
        #endregion
        
    }
}
