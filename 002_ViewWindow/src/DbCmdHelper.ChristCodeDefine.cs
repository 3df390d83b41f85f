/*
 * Reads and edits code definitions in CHRIST_CODE_DEFINE and reads the code tree in christ_code
 * over a Firebird connection taken from dbConDataHelper. Each method follows the same path: build
 * the SQL text and parameters, get a connection, call CommUtility.fClose_mSystem_DbConnect, begin
 * a transaction, run one statement, then commit. A failure inside the transaction is rolled back
 * and rethrown, and the outer catch wraps it again with a fixed message prefix. The two select
 * methods append rows to a DataTable the caller supplies, so that table must already have every
 * column they write. Nothing is kept between calls apart from what dbConDataHelper holds.
 */
using ChurchManager.Library;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region mChristCodeDefine_Select
        /// <summary>
        /// Appends one row to argDt per definition row that passes the filters, ordered by type,
        /// then sort number, then sequence. argIsHiddenShow true drops the CCD_SHOW_MANAGE = 1
        /// condition, argDeleted picks CDD_DELETED = 1 or 0, and argUsed adds CDD_USED = 1. Rows
        /// are added to whatever argDt already holds; nothing is cleared first. It returns true
        /// whenever it does not throw.
        /// </summary>
        protected internal bool mChristCodeDefine_Select(DataTable argDt, bool argDeleted, bool argUsed, bool argIsHiddenShow)
        {
            StringBuilder vQry = new StringBuilder();
            // The column list here must stay matched with the row copy below, because every name
            // read from the reader must exist in this SELECT and every name written must exist in
            // argDt.
            vQry.Append(" SELECT CDD_SEQ, CDD_CODE, CDD_TEXT, CDD_VALUE, CDD_TYPE, CDD_MAX_DEPTH, CDD_SORT_NO, CDD_TABLE_NAME, " +
                " CDD_USED, CDD_DELETED, CCD_CAN_MODY, CCD_CAN_USED, CCD_CAN_DELETE, CCD_CAN_PDELETE, " +
                " CCD_CAN_MODY_TEXT, CCD_CAN_VIEW_VALUE, CCD_CAN_MODY_VALUE, CCD_CAN_VIEW_CODE, CCD_CAN_MODY_CODE, CCD_CAN_ADD_CODE_DATA, CCD_CAN_SORT_DATA, " +
                " CCD_PARENT_CCD_SEQ, CCD_TREE_DEPTH, CCD_USING_YEAR, CCD_CD_TO_PARENT_CD_SEQ, CCD_SHOW_MANAGE");
            vQry.Append(" FROM CHRIST_CODE_DEFINE ");

            // A WHERE clause is opened in both branches, so the deleted filter and the later
            // argUsed condition can always start with AND.
            if (argIsHiddenShow)
            {
                if (argDeleted)
                { vQry.Append(" WHERE (CDD_DELETED = 1) "); }
                else
                { vQry.Append(" WHERE (CDD_DELETED = 0) "); }
            }
            else
            {
                // When hidden definitions are not requested, only rows flagged for the management
                // view pass, e.g. argIsHiddenShow false, argDeleted false, argUsed true gives
                // WHERE (CCD_SHOW_MANAGE = 1) AND (CDD_DELETED = 0) AND (CDD_USED = 1).
                vQry.Append(" WHERE (CCD_SHOW_MANAGE = 1) ");
                if (argDeleted)
                { vQry.Append(" AND (CDD_DELETED = 1) "); }
                else
                { vQry.Append(" AND (CDD_DELETED = 0) "); }
            }

            // argUsed false adds no condition at all, so used and unused rows are both returned.
            if (argUsed)
            {
                vQry.Append(" AND (CDD_USED = 1) ");
            }

            vQry.Append(" ORDER BY CDD_TYPE ASC, CDD_SORT_NO ASC, CDD_SEQ ASC ");

            // The connection is created here but used only after the helper call inside the try,
            // so that setup errors reach the prefixed catch and the finally block still disposes
            // it.
            FbConnection vConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand vCmd = vConn.CreateCommand();
            vCmd.CommandType = CommandType.Text;
            vCmd.CommandText = vQry.ToString();
            try
            {
                CommUtility.fClose_mSystem_DbConnect(vConn, dbConDataHelper.databaseServerType);
                // A transaction wraps even this read; the inner catch relies on it to roll back
                // before rethrowing.
                FbTransaction vTran = vConn.BeginTransaction();
                vCmd.Transaction = vTran;
                try
                {
                    FbDataReader vDr = vCmd.ExecuteReader(CommandBehavior.Default);
                    while (vDr.Read())
                    {
                        // Reader values are copied as they are, DBNull included, so argDt columns
                        // must accept nulls wherever the table allows them.
                        DataRow vNewRow = argDt.NewRow();
                        vNewRow["CDD_SEQ"] = vDr["CDD_SEQ"];
                        vNewRow["CDD_CODE"] = vDr["CDD_CODE"];
                        vNewRow["CDD_TEXT"] = vDr["CDD_TEXT"];
                        vNewRow["CDD_VALUE"] = vDr["CDD_VALUE"];
                        vNewRow["CDD_TYPE"] = vDr["CDD_TYPE"];
                        vNewRow["CDD_MAX_DEPTH"] = vDr["CDD_MAX_DEPTH"];
                        vNewRow["CDD_SORT_NO"] = vDr["CDD_SORT_NO"];
                        vNewRow["CDD_TABLE_NAME"] = vDr["CDD_TABLE_NAME"];
                        vNewRow["CDD_USED"] = vDr["CDD_USED"];
                        vNewRow["CDD_DELETED"] = vDr["CDD_DELETED"];
                        vNewRow["CCD_CAN_MODY"] = vDr["CCD_CAN_MODY"];
                        vNewRow["CCD_CAN_USED"] = vDr["CCD_CAN_USED"];
                        vNewRow["CCD_CAN_DELETE"] = vDr["CCD_CAN_DELETE"];
                        vNewRow["CCD_CAN_PDELETE"] = vDr["CCD_CAN_PDELETE"];
                        vNewRow["CCD_CAN_VIEW_VALUE"] = vDr["CCD_CAN_VIEW_VALUE"];
                        vNewRow["CCD_CAN_MODY_TEXT"] = vDr["CCD_CAN_MODY_TEXT"];
                        vNewRow["CCD_CAN_MODY_VALUE"] = vDr["CCD_CAN_MODY_VALUE"];
                        vNewRow["CCD_CAN_VIEW_CODE"] = vDr["CCD_CAN_VIEW_CODE"];
                        vNewRow["CCD_CAN_MODY_CODE"] = vDr["CCD_CAN_MODY_CODE"];
                        vNewRow["CCD_CAN_ADD_CODE_DATA"] = vDr["CCD_CAN_ADD_CODE_DATA"];
                        vNewRow["CCD_CAN_SORT_DATA"] = vDr["CCD_CAN_SORT_DATA"];
                        vNewRow["CCD_PARENT_CCD_SEQ"] = vDr["CCD_PARENT_CCD_SEQ"];
                        vNewRow["CCD_TREE_DEPTH"] = vDr["CCD_TREE_DEPTH"];
                        vNewRow["CCD_USING_YEAR"] = vDr["CCD_USING_YEAR"];
                        vNewRow["CCD_PARENT_CCD_SEQ"] = vDr["CCD_PARENT_CCD_SEQ"];
                        vNewRow["CCD_TREE_DEPTH"] = vDr["CCD_TREE_DEPTH"];
                        vNewRow["CCD_USING_YEAR"] = vDr["CCD_USING_YEAR"];
                        vNewRow["CCD_CD_TO_PARENT_CD_SEQ"] = vDr["CCD_CD_TO_PARENT_CD_SEQ"];
                        vNewRow["CCD_SHOW_MANAGE"] = vDr["CCD_SHOW_MANAGE"];

                        argDt.Rows.Add(vNewRow);

                    }
                    // The commit comes before the reader is closed; the reader is closed only when
                    // it is still open.
                    vTran.Commit();
                    if (vDr.IsClosed == false)
                    {
                        vDr.Close(); vDr.Dispose(); vDr = null;
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back, then rethrows with the same message, keeping the original as the
                    // inner exception; the outer catch then adds its own prefix.
                    vTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether from the connection setup or from the inner rethrow,
                // leaves this method with this prefix, so callers see one message followed by the
                // original text.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure: the command is disposed, and the connection is
                // closed if still open and then disposed.
                if (vCmd != null) { vCmd.Dispose(); vCmd = null; }
                if (vConn != null)
                {
                    if (vConn.State != ConnectionState.Closed) { vConn.Close(); }
                    vConn.Dispose(); vConn = null;
                }
            }

            return true;
        }

        #endregion

        #region mChristCodeDefine_Update
        /// <summary>
        /// Updates a single definition row picked by _CDD_SEQ, setting only the fields in
        /// argCodeDefine that hold a value. Flag fields are cast to bool and written as literal 1
        /// or 0, while text, type and sort number are sent as trimmed string parameters. It returns
        /// the number of rows affected, and zero affected rows raise an exception rather than
        /// returning 0.
        /// </summary>
        protected internal int mChristCodeDefine_Update(ChristCodeDefine argCodeDefine)
        {

            // A null argument or a missing key both throw before any connection is opened.
            if (argCodeDefine == null)
            {
                throw new Exception("수정 데이터가 잘못되었습니다.");
            }

            // _CDD_SEQ counts as missing when it is null, DBNull, or text that is empty or
            // whitespace only.
            if (argCodeDefine._CDD_SEQ == null || argCodeDefine._CDD_SEQ == DBNull.Value || string.IsNullOrWhiteSpace(argCodeDefine._CDD_SEQ.ToString()))
            {
                throw new Exception("수정 기준 데이터가 잘못되었습니다.");
            }

            // vHyphen works as the separator between SET items: a space before the first item, and
            // a comma after any item has been added.
            string vCmd = " update CHRIST_CODE_DEFINE set  ";
            string vHyphen = " ";

            StringBuilder vSet = new StringBuilder();
            StringBuilder vWhere = new StringBuilder();
            List<FbParameter> vParams = new List<FbParameter>();

            // The key is bound as a parameter from the text form of _CDD_SEQ.
            vWhere.Append(" where (CDD_SEQ = @CDD_SEQ) ");
            vParams.Add(new FbParameter("@CDD_SEQ", argCodeDefine._CDD_SEQ.ToString()));

            // Each optional field uses the same test, skipping null, DBNull and blank values, so a
            // field holding false is still written as 0. A field holding a non-bool value that
            // passes this test fails at the (bool) cast.
            if (argCodeDefine._CCD_CAN_USED != null && argCodeDefine._CCD_CAN_USED != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CCD_CAN_USED.ToString()))
            {
                if ((bool)argCodeDefine._CCD_CAN_USED)
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_USED = 1", vHyphen));
                }
                else
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_USED = 0", vHyphen));
                }
                vHyphen = ", ";
            }

            // This block reads _CDD_CAN_MODY and writes the CCD_CAN_MODY column; the same pattern
            // pairs _CDD_SHOW_MANAGE with CCD_SHOW_MANAGE below.
            if (argCodeDefine._CDD_CAN_MODY != null && argCodeDefine._CDD_CAN_MODY != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CDD_CAN_MODY.ToString()))
            {
                if ((bool)argCodeDefine._CDD_CAN_MODY)
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_MODY = 1", vHyphen));
                }
                else
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_MODY = 0", vHyphen));
                }
                vHyphen = ", ";
            }

            if (argCodeDefine._CCD_CAN_DELETE != null && argCodeDefine._CCD_CAN_DELETE != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CCD_CAN_DELETE.ToString()))
            {
                if ((bool)argCodeDefine._CCD_CAN_DELETE)
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_DELETE = 1", vHyphen));
                }
                else
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_DELETE = 0", vHyphen));
                }
                vHyphen = ", ";
            }


            if (argCodeDefine._CDD_SHOW_MANAGE != null && argCodeDefine._CDD_SHOW_MANAGE != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CDD_SHOW_MANAGE.ToString()))
            {
                if ((bool)argCodeDefine._CDD_SHOW_MANAGE)
                {
                    vSet.Append(String.Format(" {0}CCD_SHOW_MANAGE = 1", vHyphen));
                }
                else
                {
                    vSet.Append(String.Format(" {0}CCD_SHOW_MANAGE = 0", vHyphen));
                }
                vHyphen = ", ";
            }

            if (argCodeDefine._CCD_CAN_PDELETE != null && argCodeDefine._CCD_CAN_PDELETE != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CCD_CAN_PDELETE.ToString()))
            {
                if ((bool)argCodeDefine._CCD_CAN_PDELETE)
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_PDELETE = 1", vHyphen));
                }
                else
                {
                    vSet.Append(String.Format(" {0}CCD_CAN_PDELETE = 0", vHyphen));
                }
                vHyphen = ", ";
            }

            // Text fields go through parameters and are trimmed, e.g. "  Choir " is stored as
            // "Choir"; whitespace-only text is skipped entirely by the test above.
            if (argCodeDefine._CDD_TEXT != null && argCodeDefine._CDD_TEXT != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CDD_TEXT.ToString()))
            {
                vSet.Append(String.Format(" {0}CDD_TEXT = @CDD_TEXT ", vHyphen));
                vParams.Add(new FbParameter("@CDD_TEXT", argCodeDefine._CDD_TEXT.ToString().Trim()));
                vHyphen = ", ";
            }

            if (argCodeDefine._CDD_TYPE != null && argCodeDefine._CDD_TYPE != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CDD_TYPE.ToString()))
            {
                vSet.Append(String.Format(" {0}CDD_TYPE = @CDD_TYPE ", vHyphen));
                vParams.Add(new FbParameter("@CDD_TYPE", argCodeDefine._CDD_TYPE.ToString().Trim()));
                vHyphen = ", ";
            }

            if (argCodeDefine._CDD_SORT_NO != null && argCodeDefine._CDD_SORT_NO != DBNull.Value && !string.IsNullOrWhiteSpace(argCodeDefine._CDD_SORT_NO.ToString()))
            {
                vSet.Append(String.Format(" {0}CDD_SORT_NO = @CDD_SORT_NO ", vHyphen));
                vParams.Add(new FbParameter("@CDD_SORT_NO", argCodeDefine._CDD_SORT_NO.ToString().Trim()));
                vHyphen = ", ";
            }


            // -1 is what the method would return if no statement ran, but every failure path
            // throws, so callers only receive a count from ExecuteNonQuery.
            int vReturn = -1;

            FbConnection vConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand vCmdObj = vConn.CreateCommand();
            vCmdObj.CommandType = CommandType.Text;
            // With only CCD_CAN_USED true and CDD_TEXT set, the text becomes roughly "update
            // CHRIST_CODE_DEFINE set CCD_CAN_USED = 1 , CDD_TEXT = @CDD_TEXT where (CDD_SEQ =
            // @CDD_SEQ)".
            vCmdObj.CommandText = String.Format("{0} {1} {2} ", vCmd, vSet.ToString(), vWhere.ToString());
            foreach (FbParameter vParam in vParams)
            {
                vCmdObj.Parameters.Add(vParam);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(vConn, dbConDataHelper.databaseServerType);

                FbTransaction vTran = vConn.BeginTransaction();
                vCmdObj.Transaction = vTran;
                try
                {
                    vReturn = vCmdObj.ExecuteNonQuery();
                    // No matching row throws inside the transaction, so it is rolled back and the
                    // caller gets the retry message wrapped under the outer prefix.
                    if (vReturn == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    vTran.Commit();
                }
                catch (Exception ex)
                {
                    vTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (vCmdObj != null) { vCmdObj.Dispose(); vCmdObj = null; }
                if (vConn != null)
                {
                    if (vConn.State != ConnectionState.Closed) { vConn.Close(); }
                    vConn.Dispose(); vConn = null;
                }
            }

            // On success this is the number of rows matched by CDD_SEQ.
            return vReturn;
        }

        #endregion

        #region mChristCodeDefine_Insert_Value
        /// <summary>
        /// Inserts one definition row from the five given values; every other column gets a fixed
        /// default in the SQL (for example sort number 1, used 1, deleted 0, table name
        /// CHRIST_CODE, no parent). It returns the affected row count, and a zero count throws
        /// instead.
        /// </summary>
        protected internal int mChristCodeDefine_Insert_Value(string arg_CDD_SEQ, string arg_CDD_CODE, string arg_CDD_TEXT, string arg_CDD_VALUE, int arg_CDD_TYPE)
        {

            // All four strings are required and are checked in order, so only the first missing
            // one is reported; arg_CDD_TYPE is an int and is not checked.
            if (string.IsNullOrWhiteSpace(arg_CDD_SEQ))
            {
                throw new Exception("SEQ 필수값이 부족합니다.");
            }
            if (string.IsNullOrWhiteSpace(arg_CDD_CODE))
            {
                throw new Exception("CODE 필수값이 부족합니다.");
            }
            if (string.IsNullOrWhiteSpace(arg_CDD_TEXT))
            {
                throw new Exception("TEXT 필수값이 부족합니다.");
            }
            if (string.IsNullOrWhiteSpace(arg_CDD_VALUE))
            {
                throw new Exception("VALUE 필수값이 부족합니다.");
            }

            int vRet = -1;

            FbConnection vConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand vCmdObj = vConn.CreateCommand();
            vCmdObj.CommandType = CommandType.Text;
            // The VALUES order must line up with the column list one to one; adding a column means
            // adding a value at the same position.
            vCmdObj.CommandText = @"
INSERT INTO CHRIST_CODE_DEFINE 
    (CDD_SEQ, CDD_CODE, CDD_TEXT, CDD_VALUE, CDD_TYPE, CDD_MAX_DEPTH, CDD_SORT_NO, CDD_TABLE_NAME, CDD_USED, CDD_DELETED, CCD_CAN_MODY, CCD_CAN_USED, CCD_CAN_DELETE, CCD_CAN_PDELETE, CCD_CAN_MODY_TEXT, CCD_CAN_VIEW_VALUE, CCD_CAN_MODY_VALUE, CCD_CAN_VIEW_CODE, CCD_CAN_MODY_CODE, CCD_CAN_ADD_CODE_DATA, CCD_CAN_SORT_DATA, CCD_PARENT_CCD_SEQ, CCD_TREE_DEPTH, CCD_USING_YEAR, CCD_CD_TO_PARENT_CD_SEQ, CCD_SHOW_MANAGE)
 VALUES 
    ( @CDD_SEQ, @CDD_CODE, @CDD_TEXT, @CDD_VALUE, @CDD_TYPE, 1, 1, 'CHRIST_CODE', 1, 0, 1, 1, 1, 1, 1, 0, 0, 0, 1, 1, 1, null, 1, null, null, 1)";

            // The sequence arrives as a string but is bound as an Integer parameter, so the text
            // must be convertible to an integer when the command runs.
            vCmdObj.Parameters.Add("@CDD_SEQ", FbDbType.Integer).Value = arg_CDD_SEQ;
            vCmdObj.Parameters.Add("@CDD_CODE", FbDbType.VarChar).Value = arg_CDD_CODE;
            vCmdObj.Parameters.Add("@CDD_TEXT", FbDbType.VarChar).Value = arg_CDD_TEXT;
            vCmdObj.Parameters.Add("@CDD_VALUE", FbDbType.VarChar).Value = arg_CDD_VALUE;
            vCmdObj.Parameters.Add("@CDD_TYPE", FbDbType.Integer).Value = arg_CDD_TYPE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(vConn, dbConDataHelper.databaseServerType);

                FbTransaction vTran = vConn.BeginTransaction();
                vCmdObj.Transaction = vTran;
                try
                {
                    // A zero count triggers the same rollback and double-wrapped message as in the
                    // update path.
                    vRet = vCmdObj.ExecuteNonQuery();
                    if (vRet == 0)
                    {
                        throw new Exception("입력되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    vTran.Commit();
                }
                catch (Exception ex)
                {
                    vTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (vCmdObj != null) { vCmdObj.Dispose(); vCmdObj = null; }
                if (vConn != null)
                {
                    if (vConn.State != ConnectionState.Closed) { vConn.Close(); }
                    vConn.Dispose(); vConn = null;
                }
            }

            return vRet;
        }
        #endregion

        #region mChristCode_TreeSelect
        /// <summary>
        /// Appends christ_code rows to argDt along with the sort number, text and used flag of up
        /// to three ancestor levels (cd_d1 to cd_d3). argIsDeleted and argDefineCode filter in SQL
        /// when not null, while argIsUsed and argAllParent filter rows in C# as they are read. It
        /// returns true whenever it does not throw.
        /// </summary>
        protected internal bool mChristCode_TreeSelect(DataTable argDt, bool? argIsDeleted, bool? argIsUsed, bool argAllParent, int? argDefineCode)
        {

            FbConnection vConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand vCmdObj = vConn.CreateCommand();
            vCmdObj.CommandType = CommandType.Text;
            // ext_tree_text joins the ancestor texts with '>'; because '>' joined with NULL gives
            // NULL and COALESCE turns it into '', d1 "Choir", d2 "Bass" and no d3 gives
            // "Choir>Bass". ext_tree_child_count counts the rows whose parent is this row.
            vCmdObj.CommandText = " \r\n" +
"select ccm.cd_seq, ccm.cd_code, ccm.cd_cdd_fk, ccm.cd_text, ccm.cd_value, ccm.cd_sort_no, ccm.cd_parent_cd_seq, ccm.cd_tree_depth, ccm.cd_deleted, ccm.cd_used as cd_used, ccm.cd_using_year, ccm.cd_reg_timestamp,\r\n" +
"    ccm.cd_d1, ccm.cd_d2, ccm.cd_d3, cca.cd_sort_no as ext_d1_sort_no, ccb.cd_sort_no as ext_d2_sort_no, ccc.cd_sort_no as ext_d3_sort_no, \r\n" +
"    cca.cd_text as ext_d1_cd_text, ccb.cd_text as ext_d2_cd_text, ccc.cd_text as ext_d3_cd_text,\r\n" +
"    cca.cd_used as ext_d1_used, ccb.cd_used as ext_d2_used, ccc.cd_used as ext_d3_used,\r\n" +
"    COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as ext_tree_text,\r\n" +
"    (select count(scca.cd_seq) from christ_code scca where scca.cd_parent_cd_seq = ccm.cd_seq) as ext_tree_child_count\r\n" +
"from christ_code ccm\r\n" +
"    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)\r\n" +
"    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)\r\n" +
"    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq)\r\n";

            // strwhere turns into " and " after the first condition, so either filter can come
            // first or appear alone; with both null no WHERE is added.
            string strwhere = " where ";

            if (argIsDeleted != null)
            {

                vCmdObj.CommandText = vCmdObj.CommandText + strwhere + "ccm.cd_deleted = @cd_deleted ";
                vCmdObj.Parameters.Add("@cd_deleted", FbDbType.Boolean).Value = argIsDeleted;
                strwhere = " and ";
            }
            if (argDefineCode != null)
            {
                vCmdObj.CommandText = vCmdObj.CommandText + strwhere + "ccm.cd_cdd_fk = @cd_cdd_fk ";
                vCmdObj.Parameters.Add("@cd_cdd_fk", FbDbType.Integer).Value = argDefineCode;
                strwhere = " and ";
            }

            // Rows are ordered by the sort numbers of the three ancestor levels, not by the row's
            // own cd_sort_no.
            vCmdObj.CommandText += " order by  cca.cd_sort_no, ccb.cd_sort_no, ccc.cd_sort_no";

            try
            {
                CommUtility.fClose_mSystem_DbConnect(vConn, dbConDataHelper.databaseServerType);

                FbTransaction vTran = vConn.BeginTransaction();
                vCmdObj.Transaction = vTran;
                try
                {
                    FbDataReader vDr = vCmdObj.ExecuteReader(CommandBehavior.Default);
                    while (vDr.Read())
                    {
                        // The new row is created before filtering, but it is only added to argDt
                        // when every check below lets it through.
                        DataRow vNewRow = argDt.NewRow();
                        if (argAllParent == true || Convert.ToInt32(vDr["ext_tree_child_count"]) <= 0) //자식을 보여주지 않을때 트리를 제외하고 표시한다.
                        {
                            //사용으로 검색한 경우 사용이 아닌것을 제거여한다.
                            if (argIsUsed != null)
                            {
                                // With argIsUsed true, a row is skipped when its own flag or any
                                // ancestor flag reads as the text "0", so a used child under an
                                // unused parent is left out.
                                if ((bool)argIsUsed == true && (
                                    (vDr["cd_used"] != null && vDr["cd_used"].ToString() == "0")
                                    || (vDr["ext_d1_used"] != null && vDr["ext_d1_used"].ToString() == "0")
                                    || (vDr["ext_d2_used"] != null && vDr["ext_d2_used"].ToString() == "0")
                                    || (vDr["ext_d3_used"] != null && vDr["ext_d3_used"].ToString() == "0")
                                    ))
                                {
                                    continue;
                                }
                            }

                            //사용하지 않음으로 검색한 경우 사용인경우 제거한다.
                            if (argIsUsed != null)
                            {
                                // With argIsUsed false, only the row's own flag is checked: a row
                                // whose flag reads "1" is skipped even when an ancestor is unused.
                                if ((bool)argIsUsed == false && vDr["cd_used"] != null && vDr["cd_used"].ToString() == "1")
                                {
                                    continue;
                                }
                            }

                            // EXT_TREE_USED starts true, becomes false when cd_used is null or
                            // DBNull, and otherwise becomes false when any of the four flags reads
                            // "0"; a missing ancestor gives empty text and does not count.
                            vNewRow["EXT_TREE_USED"] = true;
                            if (vDr["cd_used"] == null || vDr["cd_used"] == DBNull.Value)
                            {
                                vNewRow["EXT_TREE_USED"] = false;
                            }
                            else
                            {
                                // Example: cd_used "1", ext_d1_used "1", ext_d2_used "0" gives
                                // EXT_TREE_USED false, while the row's own CD_USED is still copied
                                // as it is.
                                if (vDr["cd_used"].ToString() == "0" ||
                                    vDr["ext_d1_used"].ToString() == "0" ||
                                    vDr["ext_d2_used"].ToString() == "0" ||
                                    vDr["ext_d3_used"].ToString() == "0")
                                {
                                    vNewRow["EXT_TREE_USED"] = false;
                                }
                            }


                            vNewRow["CD_SEQ"] = vDr["CD_SEQ"];
                            vNewRow["CD_CODE"] = vDr["CD_CODE"];
                            vNewRow["CD_CDD_FK"] = vDr["CD_CDD_FK"];
                            vNewRow["CD_TEXT"] = vDr["CD_TEXT"];
                            vNewRow["CD_VALUE"] = vDr["CD_VALUE"];
                            vNewRow["CD_SORT_NO"] = vDr["CD_SORT_NO"];
                            vNewRow["CD_USED"] = vDr["CD_USED"];
                            vNewRow["CD_DELETED"] = vDr["CD_DELETED"];
                            vNewRow["CD_PARENT_CD_SEQ"] = vDr["CD_PARENT_CD_SEQ"];
                            vNewRow["CD_TREE_DEPTH"] = vDr["CD_TREE_DEPTH"];
                            vNewRow["CD_USING_YEAR"] = vDr["CD_USING_YEAR"];
                            vNewRow["CD_REG_TIMESTAMP"] = vDr["CD_REG_TIMESTAMP"];
                            vNewRow["CD_D1"] = vDr["CD_D1"];
                            vNewRow["CD_D2"] = vDr["CD_D2"];
                            vNewRow["CD_D3"] = vDr["CD_D3"];

                            // The ext_ reader columns go into differently named table columns
                            // (EXT_CD_D1_SORT, EXT_CD_TEXT, EXT_CHILD_COUNT and so on), so argDt
                            // must define those names.
                            vNewRow["EXT_CD_D1_SORT"] = vDr["ext_d1_sort_no"];
                            vNewRow["EXT_CD_D2_SORT"] = vDr["ext_d2_sort_no"];
                            vNewRow["EXT_CD_D3_SORT"] = vDr["ext_d3_sort_no"];
                            vNewRow["EXT_CD_D1_TEXT"] = vDr["ext_d1_cd_text"];
                            vNewRow["EXT_CD_D2_TEXT"] = vDr["ext_d2_cd_text"];
                            vNewRow["EXT_CD_D3_TEXT"] = vDr["ext_d3_cd_text"];
                            vNewRow["EXT_CD_TEXT"] = vDr["ext_tree_text"];
                            vNewRow["EXT_CHILD_COUNT"] = vDr["ext_tree_child_count"];

                            argDt.Rows.Add(vNewRow);
                        }
                    }
                    // The commit comes before the reader is closed, matching the definition select
                    // above.
                    vTran.Commit();
                    if (vDr.IsClosed == false) { vDr.Close(); vDr.Dispose(); vDr = null; }
                }
                catch (Exception ex)
                {
                    vTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (vCmdObj != null) { vCmdObj.Dispose(); vCmdObj = null; }
                if (vConn != null)
                {
                    if (vConn.State != ConnectionState.Closed) { vConn.Close(); }
                    vConn.Dispose(); vConn = null;
                }
            }

            // Failures never reach this line; they leave through the prefixed exception, and the
            // finally block has already released the connection.
            return true;
        }
        #endregion
    }
}
