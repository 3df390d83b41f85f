/*
 * Reads and writes worship settings. Each setting is a christ_code row under cd_cdd_fk 26, paired
 * with a christ_worship_sys row that points to it through cws_code. fWorship_Sys_Tbl builds the
 * empty DataTable whose rows fWorship_Sys_Update saves. The save runs the code statement first,
 * writes its cd_seq back into the DataRow, then binds that value as the worship row's cws_code,
 * all in one Firebird transaction. fWorship_Sys_Delete removes a code row and its worship rows
 * together, and fWorship_Sys_Count reports how many finance_import rows reference a worship code.
 * Each database method takes its own connection from dbConDataHelper and disposes its commands and
 * connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using FirebirdSql.Data.FirebirdClient;

using System.Data.Common;
using System.Data.SqlClient;



namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        //예배설정

        protected internal DataTable fWorship_Sys_Tbl()
        {
            // Returns an empty table with no rows. The CD_ columns mirror christ_code and the CWS_
            // columns mirror christ_worship_sys. The _TXT columns and GRID_CHECKED are extra
            // display fields that fWorship_Sys_Update never binds.
            DataTable dtResult = new DataTable("worshipsys");
            dtResult.Columns.Add("CD_SEQ", typeof(int));
            dtResult.Columns.Add("CD_CODE", typeof(string));
            dtResult.Columns.Add("CD_CDD_FK", typeof(int));
            dtResult.Columns.Add("CD_TEXT", typeof(string));
            dtResult.Columns.Add("CD_VALUE", typeof(string));
            dtResult.Columns.Add("CD_SORT_NO", typeof(int));
            dtResult.Columns.Add("CD_USED", typeof(bool));
            dtResult.Columns.Add("CD_DELETED", typeof(bool));
            dtResult.Columns.Add("CD_REG_TIMESTAMP", typeof(DateTime));
            dtResult.Columns.Add("CD_MODY_TIMESTAMP", typeof(DateTime));
            dtResult.Columns.Add("CD_PARENT_CD_SEQ", typeof(int));
            dtResult.Columns.Add("CD_TREE_DEPTH", typeof(int));
            dtResult.Columns.Add("CD_USING_YEAR", typeof(int));
            dtResult.Columns.Add("CD_CAN_DELETE", typeof(bool));
            dtResult.Columns.Add("CD_CAN_MODY", typeof(bool));
            dtResult.Columns.Add("CD_D1", typeof(int));
            dtResult.Columns.Add("CD_D2", typeof(int));
            dtResult.Columns.Add("CD_D3", typeof(int));
            dtResult.Columns.Add("CD_D1_TXT", typeof(string));
            dtResult.Columns.Add("CD_D2_TXT", typeof(string));
            dtResult.Columns.Add("CD_D3_TXT", typeof(string));
            dtResult.Columns.Add("GRID_CHECKED", typeof(bool));

            dtResult.Columns.Add("CWS_UID", typeof(string));
            dtResult.Columns.Add("CWS_REG_DATE", typeof(DateTime));
            dtResult.Columns.Add("CWS_MODY_DATE", typeof(DateTime));
            // Int16 matches the FbDbType.SmallInt parameter that fWorship_Sys_Update binds for
            // cws_year.
            dtResult.Columns.Add("CWS_YEAR", typeof(Int16));   
            dtResult.Columns.Add("CWS_CODE", typeof(int));
            // Columns given a DefaultValue start as "" or false in rows made by NewRow. The others
            // start as DBNull, which is sent to the database as NULL when bound.
            dtResult.Columns.Add("CWS_WT", typeof(string)).DefaultValue = "";//예배종류
            dtResult.Columns.Add("CWS_WD", typeof(string)).DefaultValue = "";//예배코드
            dtResult.Columns.Add("CWS_CT", typeof(int));//예배회중
            dtResult.Columns.Add("CWS_DEPART", typeof(int));//부서
            
            dtResult.Columns.Add("CWS_WT_TXT", typeof(string));//예배종류명
            dtResult.Columns.Add("CWS_WD_TXT", typeof(string));//예배코드명
            dtResult.Columns.Add("CWS_CT_TXT", typeof(string));//예배회중명
            dtResult.Columns.Add("CWS_DEPART_TXT", typeof(string)).DefaultValue = "";//부교명

            // CWS_WM0 to CWS_WM6 hold one flag per weekday, Monday to Sunday, and each is bound to
            // the cws_wm column with the same digit.
            dtResult.Columns.Add("CWS_WM0", typeof(bool)).DefaultValue = false;//월요일
            dtResult.Columns.Add("CWS_WM1", typeof(bool)).DefaultValue = false;//화요일
            dtResult.Columns.Add("CWS_WM2", typeof(bool)).DefaultValue = false;//수요일
            dtResult.Columns.Add("CWS_WM3", typeof(bool)).DefaultValue = false;//목요일
            dtResult.Columns.Add("CWS_WM4", typeof(bool)).DefaultValue = false;//금요일
            dtResult.Columns.Add("CWS_WM5", typeof(bool)).DefaultValue = false;//토요일
            dtResult.Columns.Add("CWS_WM6", typeof(bool)).DefaultValue = false;//일요일 
            dtResult.Columns.Add("CWS_WM_TXT", typeof(string)).DefaultValue = "";//요일표시
            dtResult.Columns.Add("CWS_DATE_FROM", typeof(DateTime));//날자부터
            dtResult.Columns.Add("CWS_DATE_TO", typeof(DateTime));//날자까지
            dtResult.Columns.Add("CWS_DATE_TXT", typeof(string)).DefaultValue = "";//날짜표시

            // The three TimeSpan columns are bound as FbDbType.Time parameters when saving.
            dtResult.Columns.Add("CWS_TIME_READY", typeof(TimeSpan));//준비시간
            dtResult.Columns.Add("CWS_TIME_FROM", typeof(TimeSpan));//시간부터
            dtResult.Columns.Add("CWS_TIME_TO", typeof(TimeSpan));//시간까지
            dtResult.Columns.Add("CWS_TIME_READY_TXT", typeof(string));//준비시간표시
            dtResult.Columns.Add("CWS_TIME_TXT", typeof(string));//시간표시

            dtResult.Columns.Add("CWS_PLACE", typeof(string)).DefaultValue = "";//장소
            dtResult.Columns.Add("CWS_TYPE", typeof(string)).DefaultValue = "";//예배형태
            dtResult.Columns.Add("CWS_TYPE_TXT", typeof(string)).DefaultValue = "";//예배형태명

            return dtResult;
        }

        /// <summary>
        /// Saves one worship row. An empty CD_SEQ inserts the code row, otherwise the code row is
        /// updated by cd_seq; an empty CWS_UID likewise chooses insert or update for the worship
        /// row. On success, newly generated keys are written back into argDtRow, and the method
        /// returns 1 after a worship insert or the positive update count. A null row throws before
        /// any connection is taken.
        /// </summary>
        protected internal int fWorship_Sys_Update(DataRow argDtRow)
        {

            if (argDtRow == null)
            {
                throw new Exception("입력할 데이터가 없습니다. [WSU201]");
            }

            DataRow updateRow = argDtRow;

            // Both commands share this one connection so they can join the single transaction
            // begun below.
            FbConnection myfConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand_Code = myfConnection.CreateCommand();
            myCommand_Code.CommandType = CommandType.Text;


            FbCommand myCommand_Worship = myfConnection.CreateCommand();
            myCommand_Worship.CommandType = CommandType.Text;


            // Collected so the finally block can dispose both commands on every path.
            List<FbCommand> myCommands = new List<FbCommand>();
            myCommands.Add(myCommand_Code);
            myCommands.Add(myCommand_Worship);

            // isInsertCode is false in insert mode and true in update mode, and the execution step
            // tests !isInsertCode to run the INSERT. A DBNull CD_SEQ gives an empty string from
            // ToString, so it counts as empty, as does whitespace.
            bool isInsertCode = true;
            if (string.IsNullOrWhiteSpace(updateRow["CD_SEQ"].ToString()))  ///추가모드
            {
                isInsertCode = false;

                // NEXT VALUE FOR advances seq_christ_code for the new cd_seq.
                // GEN_ID(seq_christ_code,0) reads the generator's current value without advancing
                // it, and cd_code and cd_d1 reuse that value: if the generator stands at 57,
                // cd_code becomes 'AW57' and cd_d1 is 57. The sort number is one past the highest
                // in group 26, so existing numbers 1 to 4 give 5; on an empty group max returns
                // NULL and so does the sort number.
                myCommand_Code.CommandText =
                    @"
                    insert into christ_code (cd_seq, 
                                             cd_code, 
                                             cd_cdd_fk, 
                                             cd_text, 
                                             cd_value, 
                                             cd_sort_no, 
                                             cd_used, 
                                             cd_deleted, 
                                             cd_reg_timestamp, 
                                             cd_mody_timestamp, 
                                             cd_parent_cd_seq, 
                                             cd_tree_depth, 
                                             cd_using_year, 
                                             cd_can_delete, 
                                             cd_can_mody, 
                                             cd_d1, 
                                             cd_d2, 
                                             cd_d3)
                    values (NEXT VALUE FOR seq_christ_code, 
                            CAST('AW' || GEN_ID(seq_christ_code,0) AS VARCHAR(60)), 
                            26, 
                            @cd_text, 
                            @cd_value, 
                            (select max(a.cd_sort_no)+1 from christ_code a where a.cd_cdd_fk = 26), 
                            1, 
                            0, 
                            current_timestamp,
                            null, 
                            null, 
                            1, 
                            null, 
                            1, 
                            1, 
                            GEN_ID(seq_christ_code,0), 
                            null, 
                            null)
                    returning cd_seq ";

                // Normalizes a blank key to DBNull. It receives the returned cd_seq only after the
                // insert succeeds.
                updateRow["CD_SEQ"] = System.DBNull.Value;
                myCommand_Code.Parameters.Add("@cd_text", FbDbType.VarChar).Value = updateRow["CD_TEXT"];
                // In insert mode cd_value is taken from CD_TEXT, so the new code's text and value
                // start equal. The row's CD_VALUE, CD_SORT_NO and CD_USED are not used on this
                // path.
                myCommand_Code.Parameters.Add("@cd_value", FbDbType.VarChar).Value = updateRow["CD_TEXT"];

            }
            else
            {
                isInsertCode = true;

                // Only text, value, sort number and used flag change; cd_code, the group and the
                // delete and modify flags keep their stored values. The statement must affect at
                // least one row, or the save fails with -100.
                myCommand_Code.CommandText =
                    @"
                    update christ_code
                    set cd_text     = @cd_text,
                        cd_value    = @cd_value,
                        cd_sort_no  = @cd_sort_no,
                        cd_used     = @cd_used,
                        cd_mody_timestamp = CURRENT_TIMESTAMP
                    where (cd_seq = @cd_seq)
                ";

                myCommand_Code.Parameters.Add("@cd_seq", FbDbType.VarChar).Value = updateRow["CD_SEQ"];
                myCommand_Code.Parameters.Add("@cd_text", FbDbType.VarChar).Value = updateRow["CD_TEXT"];
                myCommand_Code.Parameters.Add("@cd_value", FbDbType.VarChar).Value = updateRow["CD_VALUE"];
                myCommand_Code.Parameters.Add("@cd_sort_no", FbDbType.Integer).Value = updateRow["CD_SORT_NO"];
                myCommand_Code.Parameters.Add("@cd_used", FbDbType.Boolean).Value = updateRow["CD_USED"];

            }


            bool isInsertWorship = true;
            // Only the CWS_UID test decides the mode here, because isInsertWorship is still true
            // when the condition is evaluated. As with the code row, false means insert.
            if (!isInsertWorship || string.IsNullOrWhiteSpace(updateRow["CWS_UID"].ToString()))  ///추가모드
            {
                isInsertWorship = false;

                // cws_uid is generated in text form by gen_uuid() and returned. cws_mody_date
                // stays NULL until the first update.
                myCommand_Worship.CommandText =
                    @"
                    insert into christ_worship_sys ( cws_uid, cws_reg_date, cws_mody_date, 
                                                     cws_year, cws_code, cws_wt, cws_wd, cws_ct, cws_depart, 
                                                     cws_wm0, cws_wm1, cws_wm2, cws_wm3, cws_wm4, cws_wm5, cws_wm6, 
                                                     cws_date_from, cws_date_to, cws_time_ready, cws_time_from, cws_time_to, cws_place, cws_type)
                    values (uuid_to_char(gen_uuid()), current_timestamp, null, 
                            @cws_year, @cws_code, @cws_wt, @cws_wd, @cws_ct, @cws_depart, 
                            @cws_wm0, @cws_wm1, @cws_wm2, @cws_wm3, @cws_wm4, @cws_wm5, @cws_wm6, 
                            @cws_date_from, @cws_date_to, @cws_time_ready, @cws_time_from, @cws_time_to, @cws_place, @cws_type)
                    returning cws_uid ";

                updateRow["CWS_UID"] = System.DBNull.Value;
            }
            else
            {
                isInsertWorship = true;

                // Every worship column except cws_uid and cws_reg_date is overwritten from the
                // row, so a DBNull column in the DataRow writes NULL over the stored value.
                myCommand_Worship.CommandText =
                    @"
    update christ_worship_sys
    set 
        cws_mody_date = current_timestamp,
        cws_year = @cws_year,
        cws_code = @cws_code,
        cws_wt = @cws_wt,
        cws_wd = @cws_wd,
        cws_ct = @cws_ct,
        cws_depart = @cws_depart,
        cws_wm0 = @cws_wm0,
        cws_wm1 = @cws_wm1,
        cws_wm2 = @cws_wm2,
        cws_wm3 = @cws_wm3,
        cws_wm4 = @cws_wm4,
        cws_wm5 = @cws_wm5,
        cws_wm6 = @cws_wm6,
        cws_date_from = @cws_date_from,
        cws_date_to = @cws_date_to,
        cws_time_ready = @cws_time_ready,
        cws_time_from = @cws_time_from,
        cws_time_to = @cws_time_to,
        cws_place = @cws_place,
        cws_type = @cws_type
    where (cws_uid = @cws_uid) ";
            
                myCommand_Worship.Parameters.Add("@cws_uid", FbDbType.VarChar).Value = updateRow["CWS_UID"];

            }

            // These parameters serve both SQL texts. The CWS_CODE value bound here does not reach
            // the database, because @cws_code is reassigned from CD_SEQ after the code statement
            // runs.
            myCommand_Worship.Parameters.Add("@cws_year", FbDbType.SmallInt).Value = updateRow["CWS_YEAR"];
            myCommand_Worship.Parameters.Add("@cws_code", FbDbType.Integer).Value = updateRow["CWS_CODE"];
            myCommand_Worship.Parameters.Add("@cws_wt", FbDbType.VarChar).Value = updateRow["CWS_WT"];
            myCommand_Worship.Parameters.Add("@cws_wd", FbDbType.VarChar).Value = updateRow["CWS_WD"];
            myCommand_Worship.Parameters.Add("@cws_ct", FbDbType.Integer).Value = updateRow["CWS_CT"];
            myCommand_Worship.Parameters.Add("@cws_depart", FbDbType.Integer).Value = updateRow["CWS_DEPART"];
            myCommand_Worship.Parameters.Add("@cws_wm0", FbDbType.Boolean).Value = updateRow["CWS_WM0"];
            myCommand_Worship.Parameters.Add("@cws_wm1", FbDbType.Boolean).Value = updateRow["CWS_WM1"];
            myCommand_Worship.Parameters.Add("@cws_wm2", FbDbType.Boolean).Value = updateRow["CWS_WM2"];
            myCommand_Worship.Parameters.Add("@cws_wm3", FbDbType.Boolean).Value = updateRow["CWS_WM3"];
            myCommand_Worship.Parameters.Add("@cws_wm4", FbDbType.Boolean).Value = updateRow["CWS_WM4"];
            myCommand_Worship.Parameters.Add("@cws_wm5", FbDbType.Boolean).Value = updateRow["CWS_WM5"];
            myCommand_Worship.Parameters.Add("@cws_wm6", FbDbType.Boolean).Value = updateRow["CWS_WM6"];
            myCommand_Worship.Parameters.Add("@cws_date_from", FbDbType.Date).Value = updateRow["CWS_DATE_FROM"];
            myCommand_Worship.Parameters.Add("@cws_date_to", FbDbType.Date).Value = updateRow["CWS_DATE_TO"];
            myCommand_Worship.Parameters.Add("@cws_time_ready", FbDbType.Time).Value = updateRow["CWS_TIME_READY"];
            myCommand_Worship.Parameters.Add("@cws_time_from", FbDbType.Time).Value = updateRow["CWS_TIME_FROM"];
            myCommand_Worship.Parameters.Add("@cws_time_to", FbDbType.Time).Value = updateRow["CWS_TIME_TO"];
            myCommand_Worship.Parameters.Add("@cws_place", FbDbType.VarChar).Value = updateRow["CWS_PLACE"];
            myCommand_Worship.Parameters.Add("@cws_type", FbDbType.VarChar).Value = updateRow["CWS_TYPE"];
            
            // Left at 0 only when an exception escapes, and in that case nothing is returned.
            int result = 0;

            try
            {
                // BeginTransaction on the next line needs this connection open. Failures here or
                // in BeginTransaction skip the rollback and reach only the outer catch.
                CommUtility.fClose_mSystem_DbConnect(myfConnection, dbConDataHelper.databaseServerType);

                // Both statements run in this one transaction, so if the second fails the first is
                // undone with it.
                FbTransaction myTran = myfConnection.BeginTransaction();

                myCommand_Code.Transaction = myTran;
                myCommand_Worship.Transaction = myTran;

                try
                {
                    if (!isInsertCode)//코드 등록,수정
                    {
                        // ExecuteScalar yields the RETURNING value, which is the new cd_seq; null
                        // is treated as a failed insert.
                        object newCodeSeq = myCommand_Code.ExecuteScalar();
                        if (newCodeSeq == null)
                        {
                            throw new Exception("등록/수정에 실폐 하였습니다. -200");
                        }
                        else
                        {
                            
                            // Stored as a string in the int CD_SEQ column, which converts it. This
                            // must happen before the worship step reads CD_SEQ, and it makes a
                            // later save of this row take the update path.
                            updateRow["CD_SEQ"] = newCodeSeq.ToString();
                        }
                    }
                    else
                    {
                        int rowEffc = myCommand_Code.ExecuteNonQuery();
                        if (rowEffc < 1)
                        {
                            throw new Exception("수정에 실폐 하였습니다. -100");
                        }
                    }
                
                    // Links the worship row to its code row. In insert mode this is the cd_seq
                    // just returned; in update mode it is the existing CD_SEQ. Either way it
                    // replaces whatever CWS_CODE held.
                    myCommand_Worship.Parameters["@cws_code"].Value = updateRow["CD_SEQ"];
                    if (!isInsertWorship)//예배등록
                    {
                        object newWorshipUid = myCommand_Worship.ExecuteScalar();
                        if (newWorshipUid == null)
                        {
                            throw new Exception("등록/수정에 실폐 하였습니다. -200");
                        }
                        else
                        {
                            
                            // CWS_UID receives the generated uuid text, so saving this row again
                            // updates instead of inserting.
                            updateRow["CWS_UID"] = newWorshipUid.ToString();
                            result = 1;
                        }
                    }
                    else//수정
                    {
                        // An update that matches no cws_uid fails with -300 and rolls back the
                        // code statement too.
                        int rowEffct = myCommand_Worship.ExecuteNonQuery();
                        if (rowEffct < 1)
                        {
                            throw new Exception("수정에 실폐 하였습니다. -300");
                        }
                        result = rowEffct;
                    }

                    // Reached only after both statements have succeeded.
                    myTran.Commit();
                }
                catch (Exception ex)
                {
                    // The rethrow keeps the original message. The outer catch then prefixes the
                    // database-settings text, so callers see that text followed by the underlying
                    // message.
                    myTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {

                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs whether or not the save succeeded: commands are disposed first, then the
                // connection is closed if it is open and disposed.
                foreach (FbCommand item in myCommands)
                {
                    item.Dispose();
                }

                if (myfConnection != null)
                {
                    if (myfConnection.State != ConnectionState.Closed)
                        myfConnection.Close();

                    myfConnection.Dispose();
                    myfConnection = null;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Deletes the christ_code row whose cd_seq is argCD_code and every christ_worship_sys row
        /// whose cws_code equals it, in one transaction. Returns 1 on success and throws for a
        /// value below 1 or when no code row matched.
        /// </summary>
        protected internal int fWorship_Sys_Delete(int argCD_code)
        {

            if (argCD_code < 1)
            {
                throw new Exception("입력할 데이터가 없습니다. [WSD201]");
            }

            FbConnection myfConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand1 = myfConnection.CreateCommand();
            myCommand1.CommandType = CommandType.Text;

            FbCommand myCommand2 = myfConnection.CreateCommand();
            myCommand2.CommandType = CommandType.Text;

            List<FbCommand> myCommands = new List<FbCommand>();
            myCommands.Add(myCommand1);
            myCommands.Add(myCommand2);
            

            myCommand1.CommandText =
@" delete from christ_code where (cd_seq = @cd_seq) ";

            myCommand2.CommandText =
@" delete from christ_worship_sys where (cws_code = @cd_seq) ";


            myCommand1.Parameters.Add("@cd_seq", FbDbType.Integer).Value = argCD_code;
            // cws_code is compared with the same number, bound here as VarChar while cd_seq above
            // is bound as Integer.
            myCommand2.Parameters.Add("@cd_seq", FbDbType.VarChar).Value = argCD_code;

            int result = 0;
            try
            {


                CommUtility.fClose_mSystem_DbConnect(myfConnection, dbConDataHelper.databaseServerType);


                FbTransaction myTran = myfConnection.BeginTransaction();

                myCommand1.Transaction = myTran;
                myCommand2.Transaction = myTran;

                try
                {


                    // The code delete must remove a row. Zero rows means the seq does not exist,
                    // and the rollback leaves everything unchanged.
                    int rowEffct = myCommand1.ExecuteNonQuery();
                    if (rowEffct < 1)
                    {
                        throw new Exception("삭제에 실폐 하였습니다. -100");
                    }


                    // Any count, including zero, passes this check, so a code that has no worship
                    // rows is still deleted.
                    int rowEffct2 = myCommand2.ExecuteNonQuery();
                    if (rowEffct2 < 0)
                    {
                        throw new Exception("수정에 실폐 하였습니다. -300");
                    }

                    result = 1;

                    myTran.Commit();
                }
                catch (Exception ex)
                {
                    // Undoes the code delete when the worship delete fails. The outer catch then
                    // wraps the message again.
                    myTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {

                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                foreach (FbCommand item in myCommands)
                {
                    item.Dispose();
                }

                if (myfConnection != null)
                {
                    if (myfConnection.State != ConnectionState.Closed)
                        myfConnection.Close();

                    myfConnection.Dispose();
                    myfConnection = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts finance_import rows whose fi_worship_seq equals argCD_code. Returns them as a
        /// txt/cnt table of up to two rows, labelled 헌금 and 전체. A value below 1 throws before any
        /// connection is taken.
        /// </summary>
        protected internal DataTable fWorship_Sys_Count(int argCD_code)
        {

            if (argCD_code < 1)
            {
                throw new Exception("입력할 데이터가 없습니다. [WSR201]");
            }

            DataTable result = new DataTable();
            result.Columns.Add(new DataColumn("txt", typeof(string)));
            result.Columns.Add(new DataColumn("cnt", typeof(long)));

            FbConnection myfConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand1 = myfConnection.CreateCommand();
            myCommand1.CommandType = CommandType.Text;

            FbCommand myCommand2 = myfConnection.CreateCommand();
            myCommand2.CommandType = CommandType.Text;

            List<FbCommand> myCommands = new List<FbCommand>();
            myCommands.Add(myCommand1);
            myCommands.Add(myCommand2);

            myCommand1.CommandText =
                @" select count(*) from finance_import a where a.fi_worship_seq =  @worship_seq ";

            // Both commands run the identical query, so the two result rows carry the same count.
            myCommand2.CommandText =
                @" select count(*) from finance_import a where a.fi_worship_seq =  @worship_seq ";

            myCommand1.Parameters.Add("@worship_seq", FbDbType.Integer).Value = argCD_code;
            myCommand2.Parameters.Add("@worship_seq", FbDbType.Integer).Value = argCD_code;
            try
            {
                CommUtility.fClose_mSystem_DbConnect(myfConnection, dbConDataHelper.databaseServerType);

                // The transaction here only groups the two reads, and it is committed without
                // changes.
                FbTransaction myTran = myfConnection.BeginTransaction();

                myCommand1.Transaction = myTran;
                myCommand2.Transaction = myTran;

                try
                {
                    object rsltcnt1 = myCommand1.ExecuteScalar();
                    int intCnt1 = 0;
                    // count(*) never yields NULL, so a row is skipped only when the count does not
                    // parse as an int, which means it is above int.MaxValue. The cnt column itself
                    // is long.
                    if (int.TryParse(rsltcnt1.ToString(), out intCnt1))
                    {
                        DataRow drw = result.NewRow();
                        drw[0] = "헌금";
                        drw[1] = intCnt1;
                        result.Rows.Add(drw);
                    }

                    object rsltcnt2 = myCommand2.ExecuteScalar();
                    int intCnt2 = 0;
                    if (int.TryParse(rsltcnt2.ToString(), out intCnt2))
                    {
                        DataRow drw = result.NewRow();
                        drw[0] = "전체";
                        drw[1] = intCnt2;
                        result.Rows.Add(drw);
                    }

                    myTran.Commit();
                }
                catch (Exception ex)
                {
                    // A failure in either read rolls back and is rethrown; the outer catch then
                    // prefixes the database-settings text.
                    myTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {

                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                foreach (FbCommand item in myCommands)
                {
                    item.Dispose();
                }

                if (myfConnection != null)
                {
                    if (myfConnection.State != ConnectionState.Closed)
                        myfConnection.Close();

                    myfConnection.Dispose();
                    myfConnection = null;
                }
            }

            // Returned even when a row was skipped, so callers should not assume it always has two
            // rows.
            return result;
        }

    }
}
