/*
 * Runs Firebird queries and reshapes in-memory DataSet rows: a zip-code search that fills a typed
 * dataset, builders that turn CHRIST_CODE rows into combo-box sources, a read and a write of the
 * encoded LITEM8AUTH row in CODE_DEFINE, and reads of the CUSTOMER_MEMBER row whose SEQ is 0. Each
 * database method follows one pattern. It gets a connection from dbConDataHelper, builds an
 * FbCommand, runs it in its own transaction, commits or rolls back, and disposes the command and
 * connection in finally. Failures are rethrown wrapped in a fixed Korean database-settings
 * message. The three customer-update methods all route into mCustomer_Master_Update and pass only
 * the argument slots they fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using System.Resources;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;

using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;

using FirebirdSql.Data.FirebirdClient;

using ChurchWebServiceOldLibary;
using ChurchManager.Library;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Every query method here gets its FbConnection and databaseServerType from this helper,
        /// so it must be set before any of them runs.
        /// </summary>
        private DbConnectorHelper dbConDataHelper;

        #region List 채우기 ==========================================================================

        /// <summary>
        /// Fills the ZIPCODE_KOR table of argpAddress with matching zip-code rows, newest codes
        /// first. Rows are appended, so rows already in the table stay. An empty or null search
        /// list, or one holding only blank entries, gets no WHERE clause and returns the whole
        /// table.
        /// </summary>
        protected internal void fChrist_AddressZip_Pop_Select(Library.DsAddressZipCode argpAddress, ArrayList argASearchAddress)
        {
            StringBuilder s_command = new StringBuilder();

            s_command.Append(@" SELECT ZIPCODE, SIDO, GUGUN, DONG, RI, ADDRESS  ");
            s_command.Append(@" FROM ZIPCODE_KOR ");

            // n_or is empty for the first condition and " OR " after it, so the joined text never
            // starts with a dangling OR.
            String n_or = "";
            String s_Where = "";
            // Holds the WHERE keyword until a condition is written. It is cleared afterwards so
            // the keyword is emitted at most once.
            String s_where_user_input = @" WHERE ";
            int ix = 0;
            List<String> o_SearchValues = new List<String>();

            if (argASearchAddress != null && argASearchAddress.Count > 0)
            {
                n_or = "";
                s_Where = "";

                for (ix = 0; ix < argASearchAddress.Count; ix++)
                {
                    if (String.IsNullOrWhiteSpace(argASearchAddress[ix].ToString()))
                        continue;

                    // The parameter index comes from o_SearchValues.Count rather than ix, so
                    // skipped blank entries leave no gaps. For example, ["Seoul", " ", "Busan"]
                    // yields "ADDRESS CONTAINING @ADDR0 OR ADDRESS CONTAINING @ADDR1". Firebird's
                    // CONTAINING is a case-insensitive substring match.
                    s_Where += String.Format("{0}  ADDRESS CONTAINING @ADDR{1} ", n_or, o_SearchValues.Count);
                    // The value is trimmed and stripped of apostrophes before it is bound, and it
                    // is added in the same order its @ADDRn name was written.
                    o_SearchValues.Add(argASearchAddress[ix].ToString().Trim().Replace("'", ""));
                    n_or = " OR ";
                }

                if (!String.IsNullOrWhiteSpace(s_Where))
                {
                    s_command.Append(String.Format("{0} ( {1} )", s_where_user_input, s_Where));
                    s_where_user_input = "";
                }
            }

            s_command.Append(@" ORDER BY  ZIPCODE DESC ");

            FbConnection mySqlConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand = mySqlConnection.CreateCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = s_command.ToString();

            // Binds @ADDR0..@ADDRn-1 in list order, which matches the names generated in the loop
            // above.
            for (int ip = 0; ip < o_SearchValues.Count; ip++)
                myCommand.Parameters.AddWithValue("@ADDR" + ip.ToString(), o_SearchValues[ip]);

            try
            {
                // This runs before BeginTransaction, and the connection must be open by the time
                // BeginTransaction is called.
                CommUtility.fClose_mSystem_DbConnect(mySqlConnection, dbConDataHelper.databaseServerType);

                FbTransaction mySqlTransaction = mySqlConnection.BeginTransaction();
                myCommand.Transaction = mySqlTransaction;

                try
                {
                    // The reader is bound to the transaction set on the command. That is why the
                    // transaction is attached before executing.
                    FbDataReader myData = myCommand.ExecuteReader(CommandBehavior.Default);
                    DataRow dr;

                    while (myData.Read())
                    {
                        dr = argpAddress.Tables["ZIPCODE_KOR"].NewRow();

                        dr["ZIPCODE"] = myData["ZIPCODE"];
                        dr["SIDO"] = myData["SIDO"];
                        dr["GUGUN"] = myData["GUGUN"];
                        dr["DONG"] = myData["DONG"];
                        dr["RI"] = myData["RI"];
                        dr["ADDRESS"] = myData["ADDRESS"];

                        // The split zip parts stay empty unless the code has at least six
                        // characters.
                        String sZipSrtF = "";
                        String sZipSrtL = "";
                        if (!string.IsNullOrWhiteSpace(myData["ZIPCODE"].ToString()))
                        {
                            String sZipSort = myData["ZIPCODE"].ToString();
                            int on_Len = sZipSort.Length;
                            // For "123456" this gives GRID_ZIP_F "123", GRID_ZIP_L "456" and
                            // GRID_ZIP "123-456". A five-character code such as "12345" leaves
                            // both parts empty, so GRID_ZIP becomes "-". A blank zip code skips
                            // this block and leaves the three GRID columns unset.
                            if (on_Len >= 6)
                            {
                                sZipSrtF = sZipSort.Substring(0, 3);
                                sZipSrtL = sZipSort.Substring(3, 3);
                            }
                            dr["GRID_ZIP_F"] = sZipSrtF;
                            dr["GRID_ZIP_L"] = sZipSrtL;
                            dr["GRID_ZIP"] = sZipSrtF + "-" + sZipSrtL;

                        }

                        argpAddress.Tables["ZIPCODE_KOR"].Rows.Add(dr);
                    }

                    // The commit happens before the reader is closed. The transaction only covers
                    // this read.
                    mySqlTransaction.Commit();

                    if (!myData.IsClosed)
                    {
                        myData.Close();
                        myData.Dispose();
                        myData = null;
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back and rethrows with the same message. The outer catch then adds the
                    // database-settings prefix, so a reader error reaches the caller wrapped
                    // twice.
                    mySqlTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // The command and connection are released here on success and on failure. An open
                // connection is closed before it is disposed.
                if (myCommand != null)
                {
                    myCommand.Dispose();
                    myCommand = null;
                }

                if (mySqlConnection != null)
                {
                    if (mySqlConnection.State != System.Data.ConnectionState.Closed) { mySqlConnection.Close(); }
                    mySqlConnection.Dispose();
                    mySqlConnection = null;
                }

            }
        }

        /// <summary>
        /// Returns the CHRIST_CODE rows for one CD_CDD_FK group, sorted by CD_SORT_NO. When
        /// argSelectValue is true, a placeholder row is put first. The rows are copied into a new
        /// table first, so the placeholder never reaches argdsUcms.
        /// </summary>
        public DataView fInitComboCodeNewTable(Library.DsUCMS argdsUcms, int argDefineCode, Boolean argSelectValue, String argSelectTextValue)
        {
            String strFilter = String.Format("CD_CDD_FK={0}", argDefineCode);
            DataView dv = new DataView(argdsUcms.Tables["CHRIST_CODE"], strFilter, "CD_SORT_NO ASC", DataViewRowState.CurrentRows);

            // ToTable writes the rows in the view's sort order. The returned DefaultView has no
            // sort of its own, so row positions in dt are what the combo shows.
            DataTable dt = dv.ToTable();

            if (argSelectValue == true)
            {
                DataRow dr = dt.NewRow();

                // CD_SEQ -9 and an empty CD_CODE/CD_VALUE mark the placeholder. A null
                // argSelectTextValue falls back to the fixed Korean prompt, but an empty string is
                // used as given.
                dr["CD_SEQ"] = (int)-9;
                dr["CD_CODE"] = "";
                dr["CD_CDD_FK"] = argDefineCode;
                if (argSelectTextValue == null)
                    dr["CD_TEXT"] = "선택하세요";
                else
                    dr["CD_TEXT"] = argSelectTextValue;

                dr["CD_VALUE"] = "";
                dr["CD_SORT_NO"] = 0;

                dr["CD_USED"] = true;
                dr["CD_DELETED"] = false;
                dr["CD_REG_TIMESTAMP"] = DateTime.Now;
                dr["CD_MODY_TIMESTAMP"] = DateTime.Now;

                // Inserting at index 0 puts the placeholder before every real row regardless of
                // its CD_SORT_NO.
                dt.Rows.InsertAt(dr, 0);
            }
            return dt.DefaultView;
        }
        /// <summary>
        /// Shorthand for the full overload with no leading title row and with parent rows removed.
        /// </summary>
        public Library.DsUCMS.MINI_CHRIST_CODEDataTable fInitComboCodeNewMiniTable(Library.DsUCMS argdsUcms, int argDefineCode)
        {
            return fInitComboCodeNewMiniTable(argdsUcms, argDefineCode, false, null, true);
        }
        /// <summary>
        /// Same as the full overload with argCutParentSub fixed to true.
        /// </summary>
        public Library.DsUCMS.MINI_CHRIST_CODEDataTable fInitComboCodeNewMiniTable(Library.DsUCMS argdsUcms, int argDefineCode, Boolean argIsFastTitle, String argFastTitle)
        {
            return fInitComboCodeNewMiniTable(argdsUcms, argDefineCode, argIsFastTitle, argFastTitle, true);
        }
        /// <summary>
        /// Builds a MINI_CHRIST_CODE table from one CD_CDD_FK group of CHRIST_CODE rows. Each row
        /// gets its path up to three tree levels in the EXT_ columns: F_TEXT is the joined
        /// "A&gt;B&gt;C" label, and P_1..P_3 are the text, code and seq of each ancestor level. It
        /// can optionally add a leading "all" row, and it can drop every row that is a parent of
        /// another row.
        /// </summary>
        public Library.DsUCMS.MINI_CHRIST_CODEDataTable fInitComboCodeNewMiniTable(Library.DsUCMS argdsUcms, int argDefineCode, Boolean argIsFastTitle, String argFastTitle, Boolean argCutParentSub)
        {
            String strFilter = String.Format("CD_CDD_FK={0}", argDefineCode);
            DataView do_Code = new DataView(argdsUcms.Tables["CHRIST_CODE"], strFilter, "CD_SORT_NO ASC", DataViewRowState.CurrentRows);

            // dt_link is the whole filtered group. Parent lookups below search only this copy, so
            // a parent outside the same CD_CDD_FK group is not found.
            DataTable dt_link = do_Code.ToTable();

            Library.DsUCMS.MINI_CHRIST_CODEDataTable dt = new Library.DsUCMS.MINI_CHRIST_CODEDataTable();


            if (argIsFastTitle == true)
            {
                // A null or blank title, including one made only of apostrophes, falls back to the
                // fixed Korean word. Otherwise the trimmed title without apostrophes is used.
                String s_FastDefine = "전체";
                if (argFastTitle != null && !String.IsNullOrWhiteSpace(argFastTitle.Trim().Replace("'", "")))
                    s_FastDefine = argFastTitle.Trim().Replace("'", "");

                DataRow dr_Fast = dt.NewRow();
                // The title row has null keys and depth 1. Its CD_PARENT_CD_SEQ is null, so the
                // parent-cutting pass never finds a child pointing to it and it stays in the
                // result.
                dr_Fast["CD_SEQ"] = System.DBNull.Value;
                dr_Fast["CD_CODE"] = System.DBNull.Value;
                dr_Fast["CD_CDD_FK"] = System.DBNull.Value;
                dr_Fast["CD_TEXT"] = s_FastDefine;
                dr_Fast["CD_VALUE"] = "";
                dr_Fast["CD_SORT_NO"] = 0;
                dr_Fast["CD_PARENT_CD_SEQ"] = System.DBNull.Value;
                dr_Fast["CD_TREE_DEPTH"] = (int)1;
                dr_Fast["CD_USING_YEAR"] = System.DBNull.Value;
                dr_Fast["EXT_CD_F_TEXT"] = s_FastDefine;
                dr_Fast["EXT_CD_P_1TEXT"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_2TEXT"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_3TEXT"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_1CODE"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_2CODE"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_3CODE"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_1SEQ"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_2SEQ"] = System.DBNull.Value;
                dr_Fast["EXT_CD_P_3SEQ"] = System.DBNull.Value;

                dt.Rows.Add(dr_Fast);
            }

            foreach (System.Data.DataRowView row in dt_link.DefaultView)
            {
                // A blank CD_TREE_DEPTH counts as depth 1. A non-numeric value makes int.Parse
                // throw.
                int i_TreeDepth = 1;
                if (!String.IsNullOrWhiteSpace(row["CD_TREE_DEPTH"].ToString()))
                    i_TreeDepth = int.Parse(row["CD_TREE_DEPTH"].ToString());

                DataRow dr = dt.NewRow();

                dr["CD_SEQ"] = row["CD_SEQ"];
                dr["CD_CODE"] = row["CD_CODE"];
                dr["CD_CDD_FK"] = row["CD_CDD_FK"];
                dr["CD_TEXT"] = row["CD_TEXT"];
                dr["CD_VALUE"] = row["CD_VALUE"];
                dr["CD_SORT_NO"] = row["CD_SORT_NO"];
                dr["CD_PARENT_CD_SEQ"] = row["CD_PARENT_CD_SEQ"];
                dr["CD_TREE_DEPTH"] = row["CD_TREE_DEPTH"];
                dr["CD_USING_YEAR"] = row["CD_USING_YEAR"];

                // A top-level row is its own level 1: F_TEXT and P_1TEXT are both its own text,
                // and levels 2 and 3 stay null.
                if (i_TreeDepth == 1)
                {
                    dr["EXT_CD_F_TEXT"] = row["CD_TEXT"];
                    dr["EXT_CD_P_1TEXT"] = row["CD_TEXT"];
                    dr["EXT_CD_P_2TEXT"] = System.DBNull.Value;
                    dr["EXT_CD_P_3TEXT"] = System.DBNull.Value;

                    dr["EXT_CD_P_1CODE"] = row["CD_CODE"];
                    dr["EXT_CD_P_2CODE"] = System.DBNull.Value;
                    dr["EXT_CD_P_3CODE"] = System.DBNull.Value;

                    dr["EXT_CD_P_1SEQ"] = row["CD_SEQ"];
                    dr["EXT_CD_P_2SEQ"] = System.DBNull.Value;
                    dr["EXT_CD_P_3SEQ"] = System.DBNull.Value;

                }
                else if (i_TreeDepth == 2)
                {
                    // Finds the parent by matching CD_SEQ to this row's CD_PARENT_CD_SEQ. If no
                    // parent is found, break ends the whole foreach, so this row and every later
                    // row in sort order are left out of dt.
                    DataView o_dv_parent = new DataView(dt_link, String.Format("CD_SEQ = '{0}'", row["CD_PARENT_CD_SEQ"].ToString()), "", DataViewRowState.CurrentRows);
                    if (o_dv_parent == null || o_dv_parent.Count == 0)
                        break;

                    // For parent "Choir" and child "Alto", F_TEXT becomes "Choir>Alto". P_1 holds
                    // the parent's values and P_2 the row's own.
                    dr["EXT_CD_F_TEXT"] = o_dv_parent[0]["CD_TEXT"].ToString() + ">" + row["CD_TEXT"].ToString();
                    dr["EXT_CD_P_1TEXT"] = o_dv_parent[0]["CD_TEXT"];
                    dr["EXT_CD_P_2TEXT"] = row["CD_TEXT"];
                    dr["EXT_CD_P_3TEXT"] = System.DBNull.Value;

                    dr["EXT_CD_P_1CODE"] = o_dv_parent[0]["CD_CODE"];
                    dr["EXT_CD_P_2CODE"] = row["CD_CODE"];
                    dr["EXT_CD_P_3CODE"] = System.DBNull.Value;

                    dr["EXT_CD_P_1SEQ"] = o_dv_parent[0]["CD_SEQ"];
                    dr["EXT_CD_P_2SEQ"] = row["CD_SEQ"];
                    dr["EXT_CD_P_3SEQ"] = System.DBNull.Value;


                }
                else if (i_TreeDepth == 3)
                {
                    // Depth 3 walks two steps up. The parent and then the grandparent must both
                    // exist in dt_link, or the loop stops as in the depth-2 case.
                    DataView o_dv_parent = new DataView(dt_link, String.Format("CD_SEQ = '{0}'", row["CD_PARENT_CD_SEQ"].ToString()), "", DataViewRowState.CurrentRows);
                    if (o_dv_parent == null || o_dv_parent.Count == 0)
                        break;

                    DataView do_dv_parent_parent = new DataView(dt_link, String.Format("CD_SEQ = '{0}'", o_dv_parent[0]["CD_PARENT_CD_SEQ"].ToString()), "", DataViewRowState.CurrentRows);
                    if (do_dv_parent_parent == null || do_dv_parent_parent.Count == 0)
                        break;

                    // For grandparent "A", parent "B" and row "C", F_TEXT is "A>B>C". P_1, P_2 and
                    // P_3 hold the grandparent's, parent's and row's text, code and seq.
                    dr["EXT_CD_F_TEXT"] = do_dv_parent_parent[0]["CD_TEXT"].ToString() + ">" + o_dv_parent[0]["CD_TEXT"].ToString() + ">" + row["CD_TEXT"].ToString();
                    dr["EXT_CD_P_1TEXT"] = do_dv_parent_parent[0]["CD_TEXT"];
                    dr["EXT_CD_P_2TEXT"] = o_dv_parent[0]["CD_TEXT"];
                    dr["EXT_CD_P_3TEXT"] = row["CD_TEXT"];

                    dr["EXT_CD_P_1CODE"] = do_dv_parent_parent[0]["CD_CODE"];
                    dr["EXT_CD_P_2CODE"] = o_dv_parent[0]["CD_CODE"];
                    dr["EXT_CD_P_3CODE"] = row["CD_CODE"];

                    dr["EXT_CD_P_1SEQ"] = do_dv_parent_parent[0]["CD_SEQ"];
                    dr["EXT_CD_P_2SEQ"] = o_dv_parent[0]["CD_SEQ"];
                    dr["EXT_CD_P_3SEQ"] = row["CD_SEQ"];
                }
                else
                    break;

                dt.Rows.Add(dr);
            }

            if (argCutParentSub != true)
                return dt;

            // Runs for depth 1 and then depth 2. A depth-1 or depth-2 row is removed when any row
            // in dt names its CD_SEQ as CD_PARENT_CD_SEQ. With A(seq 1), B(parent 1) and C(parent
            // 2), A and B are removed and only the leaf C is returned. Depth-3 rows are never
            // removed.
            for (int i_par = 1; i_par < 3; i_par++)
            {
                DataView dv_Parents = new DataView(dt, "CD_TREE_DEPTH=" + i_par.ToString(), "CD_TREE_DEPTH ASC", DataViewRowState.CurrentRows);
                foreach (System.Data.DataRowView row in dv_Parents)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Rows with a null, DBNull or blank parent seq are skipped. The comparison
                        // is between string forms, so the seq values match as text.
                        if (dt.Rows[i]["CD_PARENT_CD_SEQ"] != null && dt.Rows[i]["CD_PARENT_CD_SEQ"] != System.DBNull.Value && !String.IsNullOrWhiteSpace(dt.Rows[i]["CD_PARENT_CD_SEQ"].ToString().Trim()) &&
                            row["CD_SEQ"].ToString() == dt.Rows[i]["CD_PARENT_CD_SEQ"].ToString())
                        {
                            dt.Rows.Remove(row.Row);
                            break;
                        }
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Binds a WPF ComboBox to the used (CD_USED = 1) CHRIST_CODE rows of one group from the
        /// application-wide App.dsUcmsSys, in CD_SORT_NO order. A null combo box makes it return at
        /// once, with nothing changed.
        /// </summary>
        public void fInit_ComboCode(ref ComboBox argComboBox, Int32 argDefineCode, String argTextPath, String argValuePath, String argFastIndexText, Boolean argIsGetFastZeroText)
        {
            if (argComboBox == null)
                return;

            DataView dv;

            if (argIsGetFastZeroText == true)
            {
                dv = new DataView(App.dsUcmsSys.Tables["CHRIST_CODE"],
                      String.Format("CD_CDD_FK = {0} AND CD_USED = 1", argDefineCode), "CD_SORT_NO ASC", DataViewRowState.CurrentRows);
            }
            else
            {
                dv = new DataView(App.dsUcmsSys.Tables["CHRIST_CODE"],
                      String.Format("CD_CDD_FK = {0} AND CD_USED = 1", argDefineCode), "CD_SORT_NO ASC", DataViewRowState.CurrentRows);
            }

            // The view is copied to a new table first, so renaming the first row changes only the
            // copy and not App.dsUcmsSys. The renamed row is the one with the lowest CD_SORT_NO.
            if (argFastIndexText != null)
            {
                dv = dv.ToTable().DefaultView;
                dv[0].Row["CD_TEXT"] = argFastIndexText;
            }

            // A null path leaves the combo box's current DisplayMemberPath or SelectedValuePath as
            // it was.
            if (argTextPath != null)
                argComboBox.DisplayMemberPath = argTextPath;

            if (argValuePath != null)
                argComboBox.SelectedValuePath = argValuePath;


            argComboBox.ItemsSource = dv;



        }

        #endregion

        /// <summary>
        /// Encodes argUseCerti through Auth_LiteM8_Certi_Process and writes the two resulting
        /// strings into the CODE_DEFINE row whose CD_CODE is LITEM8AUTH. It returns the number of
        /// affected rows. A null argument throws before any database work.
        /// </summary>
        protected internal int auth_LiteM8_Certi_Update(Auth_LiteM8_Certification argUseCerti)
        {
            if (argUseCerti == null)
                throw new System.Exception("수정 데이터가 잘못되었습니다.");

            int returnValue = -1;

            Auth_LiteM8_Certi_Process o_process = new Auth_LiteM8_Certi_Process();
            o_process.auth_Info = argUseCerti;
            // The update uses element 0 of the returned array for CD_ADD_BOB1 and element 1 for
            // CD_ADD_BOB2.
            String[] sEnDecodingArray = o_process._init_Encoding_obj();

            FbConnection mySqlConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand = mySqlConnection.CreateCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = @" UPDATE CODE_DEFINE SET CD_ADD_BOB1 = @CD_ADD_BOB1, CD_ADD_BOB2 = @CD_ADD_BOB2 WHERE ( CD_CODE = 'LITEM8AUTH' ) ";


            myCommand.Parameters.Add(@"@CD_ADD_BOB1", FbDbType.VarChar);
            myCommand.Parameters.Add(@"@CD_ADD_BOB2", FbDbType.VarChar);

  
            myCommand.Parameters[@"@CD_ADD_BOB1"].Value = sEnDecodingArray[0];
            myCommand.Parameters[@"@CD_ADD_BOB2"].Value = sEnDecodingArray[1];

            try
            {
                CommUtility.fClose_mSystem_DbConnect(mySqlConnection, dbConDataHelper.databaseServerType);

                FbTransaction mySqlTransaction = mySqlConnection.BeginTransaction();
                myCommand.Transaction = mySqlTransaction;

                try
                {
                    returnValue = myCommand.ExecuteNonQuery();

                    // If no LITEM8AUTH row exists, nothing is updated. That raises an error inside
                    // the inner try, so the transaction is rolled back and the message reaches the
                    // caller wrapped by the outer catch. A normal return therefore always carries
                    // a non-zero count.
                    if (returnValue == 0)
                        throw new System.Exception("인증정보가 잘못되었습니다. \n 잠시후에 다시 시도하여 주세요");


                    mySqlTransaction.Commit();
                }
                catch (Exception ex)
                {
                    mySqlTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }



            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (myCommand != null)
                {
                    myCommand.Dispose();
                    myCommand = null;
                }

                if (mySqlConnection != null)
                {
                    if (mySqlConnection.State != System.Data.ConnectionState.Closed) { mySqlConnection.Close(); }
                    mySqlConnection.Dispose();
                    mySqlConnection = null;
                }

            }

            return returnValue;
        }

        /// <summary>
        /// Reads CD_ADD_BOB1 and CD_ADD_BOB2 from the LITEM8AUTH row and hands them, with
        /// argCustomerID, to Auth_LiteM8_Certi_Process for decoding. The result comes from that
        /// object's auth_Info.
        /// </summary>
        protected internal Auth_LiteM8_Certification auth_LiteM8_Certi_Select(String argCustomerID)
        {
            StringBuilder s_command = new StringBuilder();

            s_command.Append(@" SELECT CD_ADD_BOB1, CD_ADD_BOB2 ");
            s_command.Append(@" FROM CODE_DEFINE WHERE ( CD_CODE = 'LITEM8AUTH' ) ");

            FbConnection mySqlConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand = mySqlConnection.CreateCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = s_command.ToString();


            // Both values stay null if no row matches, and they are still passed on to decoding.
            // If several rows match, the last one read wins.
            Object o_CD_ADD_BOB1 = null;
            Object o_CD_ADD_BOB2 = null;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(mySqlConnection, dbConDataHelper.databaseServerType);

                FbTransaction mySqlTransaction = mySqlConnection.BeginTransaction();
                myCommand.Transaction = mySqlTransaction;

                try
                {
                    FbDataReader myData = myCommand.ExecuteReader(CommandBehavior.Default);

                    while (myData.Read())
                    {
                        o_CD_ADD_BOB1 = myData["CD_ADD_BOB1"];
                        o_CD_ADD_BOB2 = myData["CD_ADD_BOB2"];
                    }

                    mySqlTransaction.Commit();

                    if (!myData.IsClosed)
                    {
                        myData.Close();
                        myData.Dispose();
                        myData = null;
                    }
                }
                catch (Exception ex)
                {
                    mySqlTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (myCommand != null)
                {
                    myCommand.Dispose();
                    myCommand = null;
                }

                if (mySqlConnection != null)
                {
                    if (mySqlConnection.State != System.Data.ConnectionState.Closed) { mySqlConnection.Close(); }
                    mySqlConnection.Dispose();
                    mySqlConnection = null;
                }

            }


            // Decoding happens only after the finally block has closed the connection. It needs
            // just the two values read above and the customer ID.
            Auth_LiteM8_Certi_Process o_process = new Auth_LiteM8_Certi_Process();
            o_process._init_decoding_obj(argCustomerID, o_CD_ADD_BOB1, o_CD_ADD_BOB2);

            return o_process.auth_Info;
        }

        #region 고객정보를 채우거나 수정하는 쿼리
        /// <summary>
        /// Copies company fields and manager fields from the CUSTOMER_MEMBER row with SEQ 0 into
        /// the two objects passed in. It returns true once the query commits, even when no row
        /// matched and the objects are left untouched. A null argument is replaced by a new local
        /// object, so in that case the values read are not visible to the caller.
        /// </summary>
        internal bool mCustomer_Info_Select(Library.App_Member_CropInfo arg_CropInfo, Library.App_Member_ManagerInfo arg_ManagerInfo)
        {
            if (arg_CropInfo == null)
                arg_CropInfo = new Library.App_Member_CropInfo();

            if (arg_ManagerInfo == null)
                arg_ManagerInfo = new Library.App_Member_ManagerInfo();

            Boolean ret = false;
            // The query is fixed to SEQ 0 and has no parameters. The row read is always that one
            // record.
            String s_command = @" SELECT * FROM CUSTOMER_MEMBER WHERE ( SEQ = 0) ";


            FbConnection mySqlConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand = mySqlConnection.CreateCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = s_command.ToString();

            try
            {
                CommUtility.fClose_mSystem_DbConnect(mySqlConnection, dbConDataHelper.databaseServerType);

                FbTransaction mySqlTransaction = mySqlConnection.BeginTransaction();
                myCommand.Transaction = mySqlTransaction;

                try
                {
                    FbDataReader myData = myCommand.ExecuteReader(CommandBehavior.Default);

                    while (myData.Read())
                    {
                        //CUSTOMER_MEMBER

                        arg_CropInfo.c_name = myData["C_NAME"].ToString();
                        arg_CropInfo.c_number = myData["C_NUMBER"].ToString();
                        arg_CropInfo.CeoName = myData["C_CEO"].ToString();
                        arg_CropInfo.c_bizType = myData["C_BIZTYPE"].ToString();
                        arg_CropInfo.c_bizClass = myData["C_BIZCLASS"].ToString();
                        arg_CropInfo.c_address = myData["C_ADDRESS"].ToString();
                        arg_CropInfo.Telephone = myData["C_TEL_NO"].ToString();
                        // The company e-mail is stored in the generic C_ADDON_VAR1 column.
                        arg_CropInfo.c_email = myData["C_ADDON_VAR1"].ToString();
                        // The as-cast gives null when the column is DBNull or is not a byte array.
                        arg_CropInfo.c_image_bm = myData["C_IMAGE_BM"] as byte[];
                        // The image flag is reset after loading, so the freshly read image is not
                        // marked as changed.
                        arg_CropInfo.c_image_bm_update = false;

                        arg_ManagerInfo.m_name = myData["C_MANAGER"].ToString();
                        arg_ManagerInfo.m_duty = myData["C_DUTY"].ToString();
                        arg_ManagerInfo.Telephone = myData["C_M_TEL"].ToString();
                        arg_ManagerInfo.m_email = myData["C_M_EMAIL"].ToString();
                        arg_ManagerInfo.m_duty = myData["C_M_DUTY"].ToString();


                    }

                    mySqlTransaction.Commit();

                    ret = true;

                    if (!myData.IsClosed)
                    {
                        myData.Close();
                        myData.Dispose();
                        myData = null;
                    }
                }
                catch (Exception ex)
                {
                    mySqlTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (myCommand != null)
                {
                    myCommand.Dispose();
                    myCommand = null;
                }

                if (mySqlConnection != null)
                {
                    if (mySqlConnection.State != System.Data.ConnectionState.Closed) { mySqlConnection.Close(); }
                    mySqlConnection.Dispose();
                    mySqlConnection = null;
                }

            }

            return ret;
        }

        /// <summary>
        /// Reads the site ID and password from the C_ADDON_VAR2 and C_ADDON_VAR3 columns of the
        /// SEQ-0 CUSTOMER_MEMBER row into arg_SiteInfo. It returns true when the query commits,
        /// whether or not the row exists.
        /// </summary>
        internal bool mCustomer_SiteInfo_Select(Library.App_Member_SiteInfo arg_SiteInfo)
        {
            // A null argument becomes a local object, and the values read into it are not returned
            // to the caller.
            if (arg_SiteInfo == null)
                arg_SiteInfo = new Library.App_Member_SiteInfo();

            Boolean ret = false;
            String s_command = @" SELECT * FROM CUSTOMER_MEMBER WHERE ( SEQ = 0) ";


            FbConnection mySqlConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand = mySqlConnection.CreateCommand();
            myCommand.CommandType = CommandType.Text;
            myCommand.CommandText = s_command.ToString();

            try
            {
                CommUtility.fClose_mSystem_DbConnect(mySqlConnection, dbConDataHelper.databaseServerType);

                FbTransaction mySqlTransaction = mySqlConnection.BeginTransaction();
                myCommand.Transaction = mySqlTransaction;

                try
                {
                    FbDataReader myData = myCommand.ExecuteReader(CommandBehavior.Default);

                    while (myData.Read())
                    {
                        //CUSTOMER_MEMBER
                        arg_SiteInfo.c_site_id = myData["C_ADDON_VAR2"].ToString();
                        arg_SiteInfo.c_site_pass = myData["C_ADDON_VAR3"].ToString();
                    }

                    mySqlTransaction.Commit();

                    ret = true;

                    if (!myData.IsClosed)
                    {
                        myData.Close();
                        myData.Dispose();
                        myData = null;
                    }
                }
                catch (Exception ex)
                {
                    mySqlTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (myCommand != null)
                {
                    myCommand.Dispose();
                    myCommand = null;
                }

                if (mySqlConnection != null)
                {
                    if (mySqlConnection.State != System.Data.ConnectionState.Closed) { mySqlConnection.Close(); }
                    mySqlConnection.Dispose();
                    mySqlConnection = null;
                }

            }

            return ret;
        }

        /// <summary>
        /// Saves site info by passing it in the third slot of mCustomer_Master_Update and null in
        /// every other slot. A null argument is replaced with a new empty object first, so the
        /// master update always receives a non-null site object from here.
        /// </summary>
        internal bool mCustomer_SiteInfo_Update(Library.App_Member_SiteInfo arg_SiteInfo)
        {
            if (arg_SiteInfo == null)
                arg_SiteInfo = new Library.App_Member_SiteInfo();

            Boolean ret = false;

            ret = mCustomer_Master_Update(null, null, arg_SiteInfo, null, null, null, null, null, null);

            return ret;

        }

        /// <summary>
        /// Saves company and manager info through the first two slots of mCustomer_Master_Update.
        /// The other seven arguments are null.
        /// </summary>
        internal bool mCustomer_Info_Update(Library.App_Member_CropInfo arg_CropInfo, Library.App_Member_ManagerInfo arg_ManagerInfo)
        {

            return mCustomer_Master_Update(arg_CropInfo, arg_ManagerInfo, null, null, null, null, null, null, null);
        }

        #endregion

        /// <summary>
        /// Passes the password in the fifth slot, the nullable auto-login flag in the seventh and
        /// the site info in the third slot of mCustomer_Master_Update. The remaining slots are
        /// null.
        /// </summary>
        internal bool mCustomer_Pwd_Login_Update(String pwd, Boolean? isAutoLogin, Library.App_Member_SiteInfo arg_SiteInfo)
        {
            return mCustomer_Master_Update(null, null, arg_SiteInfo, null, pwd, null, isAutoLogin, null, null);
        }
    }

}
