/*
 * Builds finance statistics for a reporting screen from the Firebird tables finance_import and
 * finance_expense. The first method runs grouped income and expense queries, fills one table for
 * each, then lays them side by side in a combined table and appends a totals row. The second
 * returns five decimal totals for a date range, and the third only creates the empty schema of a
 * monthly table. Both query methods take a new connection from dbConDataHelper and pass it to
 * CommUtility.fClose_mSystem_DbConnect before starting a transaction. Their finally blocks dispose
 * the commands and the connection, so no connection outlives a call.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Media.Animation;
using FirebirdSql.Data.FirebirdClient;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        
        /// <summary>
        /// When this method returns, it returns 0, because every failure is thrown and -1 never
        /// reaches a caller. argDs must already hold tables named Finance_In_Static,
        /// Finance_Out_Static and Finance_InOut_Static with the columns written below, since they
        /// are looked up by name and cleared, not created. A null or empty date drops that bound
        /// from both queries.
        /// </summary>
        protected internal int mFinance_Statics_InOut(DataSet argDs, string argDate_Start, string argDate_End)
        {
            int retU = -1;

            if (argDs == null) throw new Exception("가져올 데이터가 부족합니다.");
            // Quotes and spaces are stripped before the emptiness tests below, so a date made only
            // of quotes or blanks counts as absent and adds no condition.
            if (argDate_Start != null) argDate_Start = argDate_Start.Trim().Replace("'", "");
            if (argDate_End != null) argDate_End = argDate_End.Trim().Replace("'", "");

            // Clearing all three tables first makes each call replace the previous result instead
            // of appending to it, and the tables stay empty if the queries later fail.
            argDs.Tables["Finance_In_Static"].Clear();
            argDs.Tables["Finance_Out_Static"].Clear();

            DataTable dt_in = argDs.Tables["Finance_In_Static"];
            DataTable dt_out = argDs.Tables["Finance_Out_Static"];

            argDs.Tables["Finance_InOut_Static"].Clear();
            DataTable dt_inXout = argDs.Tables["Finance_InOut_Static"];

            StringBuilder sb_In = new StringBuilder();
            StringBuilder sb_Out = new StringBuilder();
            // kVal and kSpVal only pad each appended condition, so with both dates the where
            // clause reads "fi_used = 1 and fi_in_date >= @date_start and fi_in_date <=
            // @date_end", up to extra spaces.
            String kVal = " and ";
            String kSpVal = " ";

            // Income is summed per pair of import type and account, so one account can yield
            // several rows, one per import type, and NULL amounts count as 0.
            sb_In.Append(@"
with cte_summary as (
    select sum(coalesce(fi_amount,0)) as total_amount, fi_account as account, fi_import_type as import_type
    from finance_import
    where fi_deelted = 0 and fi_used = 1 ");

            if (!string.IsNullOrWhiteSpace(argDate_Start))
            {
                sb_In.Append(String.Format("{0}{1} fi_in_date >= @date_start", kVal, kSpVal));
            }
            if (!string.IsNullOrWhiteSpace(argDate_End))
            {
                sb_In.Append(String.Format("{0}{1} fi_in_date <= @date_end", kVal, kSpVal));
            }

            // Each account is joined to its own code row and up to three level rows through cd_d1,
            // cd_d2 and cd_d3. Because '>' concatenated with NULL is NULL in SQL, COALESCE drops a
            // missing level: levels A and B with no third level give the path "A>B". Rows are
            // ordered by import type, then by the sort numbers of the three levels.
            sb_In.Append(@"
    group by fi_import_type, fi_account
)
select cf.total_amount as sum_amount, 
       ccm.cd_text as account_text, COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as account_full_text
       , import_type
       ,cca.cd_code c1_code, cca.cd_text c1_text
       ,ccb.cd_code c2_code, ccb.cd_text c2_text
       ,ccc.cd_code c3_code, ccc.cd_text c3_text
from cte_summary cf
    left outer join christ_code ccm on (cf.account = ccm.cd_seq )
    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq )
    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq )
    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq )
order by cf.import_type, cca.cd_sort_no, ccb.cd_sort_no, ccc.cd_sort_no
");

            kVal = " and ";
            kSpVal = " ";
            // Expense is grouped by account only, so each account appears once and no type column
            // is selected.
            sb_Out.Append(@"
with cte_summary as (
    select sum(coalesce(fo_amount,0)) as total_amount, fo_account as account
    from finance_expense
    where fo_deelted = 0 and fo_used = 1
");

            if (!string.IsNullOrWhiteSpace(argDate_Start))
            {
                sb_Out.Append(String.Format("{0}{1} fo_out_date >= @date_start", kVal, kSpVal));
            }
            if (!string.IsNullOrWhiteSpace(argDate_End))
            {
                sb_Out.Append(String.Format("{0}{1} fo_out_date <= @date_end", kVal, kSpVal));
            }

            sb_Out.Append(@"
    group by fo_account
)
select cf.account, cf.total_amount as sum_amount,
       ccm.cd_text as account_text, COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as account_full_text
       ,cca.cd_code c1_code, cca.cd_text c1_text
       ,ccb.cd_code c2_code, ccb.cd_text c2_text
       ,ccc.cd_code c3_code, ccc.cd_text c3_text
from cte_summary cf
    left outer join christ_code ccm on (cf.account = ccm.cd_seq )
    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq )
    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq )
    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq )
order by cca.cd_sort_no, ccb.cd_sort_no, ccc.cd_sort_no
");

            // Both commands share this one connection and, below, one transaction.
            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand_In = myConn.CreateCommand();
            FbCommand myCommand_Out = myConn.CreateCommand();
            myCommand_In.CommandType = CommandType.Text;
            myCommand_In.CommandText = sb_In.ToString();
            myCommand_Out.CommandType = CommandType.Text;
            myCommand_Out.CommandText = sb_Out.ToString();
            // A parameter is added only when its condition was appended above, which keeps the
            // placeholders and the parameter list in step. Dates are bound as VarChar strings.
            if (!string.IsNullOrWhiteSpace(argDate_Start))
            {
                myCommand_In.Parameters.Add("@date_start", FbDbType.VarChar).Value = argDate_Start;
                myCommand_Out.Parameters.Add("@date_start", FbDbType.VarChar).Value = argDate_Start;
            }
            if (!string.IsNullOrWhiteSpace(argDate_End))
            {
                myCommand_In.Parameters.Add("@date_end", FbDbType.VarChar).Value = argDate_End;
                myCommand_Out.Parameters.Add("@date_end", FbDbType.VarChar).Value = argDate_End;
            }
            decimal amount_In_Sum = 0.00M;
            decimal amount_Out_Sum = 0.00M;

            FbTransaction myTrans = null;
            FbDataReader myData = null;
            try 
            {

                // This call comes before BeginTransaction, which needs an open connection.
                CommUtility.fClose_mSystem_DbConnect(myConn, dbConDataHelper.databaseServerType);
                myTrans = myConn.BeginTransaction();
                myCommand_In.Transaction = myTrans;
                myCommand_Out.Transaction = myTrans;
                try
                {
                    myData = myCommand_In.ExecuteReader(CommandBehavior.Default);
                    while (myData.Read())
                    {
                        DataRow dr = dt_in.NewRow();

                        // Reader values are copied as they come, so code levels with no match in
                        // the left joins stay DBNull in dt_in.
                        dr["ex_Amount"] = myData["sum_amount"];
                        dr["ex_Account"] = myData["account_text"];
                        dr["ex_Account_path"] = myData["account_full_text"];
                        dr["ex_Type"] = myData["import_type"];
                        dr["c1_code"] = myData["c1_code"];
                        dr["c2_code"] = myData["c2_code"];
                        dr["c3_code"] = myData["c3_code"];
                        dr["c1_text"] = myData["c1_text"];
                        dr["c2_text"] = myData["c2_text"];
                        dr["c3_text"] = myData["c3_text"];
                        dt_in.Rows.Add(dr);

                        // The running total parses the text of each sum, and a value that does not
                        // parse adds 0 instead of throwing. For sums 100.50 and 20 the total
                        // becomes 120.50.
                        decimal getNum = 0.00M;
                        decimal.TryParse(myData["SUM_AMOUNT"].ToString(), out getNum);
                        amount_In_Sum = amount_In_Sum + getNum;
                    }

                    myData = myCommand_Out.ExecuteReader(CommandBehavior.Default);
                    while (myData.Read())
                    {
                        DataRow dr = dt_out.NewRow();

                        dr["ex_Amount"] = myData["sum_amount"];
                        dr["ex_Account"] = myData["account_text"];
                        dr["ex_Account_path"] = myData["account_full_text"];
                        dr["c1_code"] = myData["c1_code"];
                        dr["c2_code"] = myData["c2_code"];
                        dr["c3_code"] = myData["c3_code"];
                        dr["c1_text"] = myData["c1_text"];
                        dr["c2_text"] = myData["c2_text"];
                        dr["c3_text"] = myData["c3_text"];
                        dt_out.Rows.Add(dr);

                        decimal getNum = 0.00M;
                        decimal.TryParse(myData["SUM_AMOUNT"].ToString(), out getNum);
                        amount_Out_Sum = amount_Out_Sum + getNum;
                    }


                    // The commit comes only after both readers are drained and both totals are
                    // known, and retU becomes 0 only at this point.
                    myTrans.Commit();
                    if (!myData.IsClosed) { myData.Close(); myData.Dispose(); myData = null; }
                    retU = 0;
                }
                catch (Exception ex_Q)
                {
                    // Any query or mapping error rolls back and is rethrown. The outer catch then
                    // wraps it again, so callers see the database-settings message in front of
                    // every failure, not only connection errors.
                    myTrans.Rollback();
                    throw new Exception(ex_Q.Message, ex_Q);
                }
            }
            catch (Exception ex_C) 
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex_C.Message, ex_C);
            }
            finally
            {
                // Commands and connection are disposed on success and failure alike, and the
                // connection is closed first if it is still open.
                if (myCommand_In != null) { myCommand_In.Dispose(); myCommand_In = null; }
                if (myCommand_Out != null) { myCommand_Out.Dispose(); myCommand_Out = null; }

                if (myConn != null) { if (myConn.State != ConnectionState.Closed) myConn.Close(); myConn.Dispose(); myConn = null; }

            }

            // The combined table has as many account rows as the longer side. With 5 income rows
            // and 3 expense rows, rows 3 and 4 get only income columns, and their out_ columns
            // keep their defaults.
            int dt_rowCnt = 0;
            if (dt_in.Rows.Count > dt_out.Rows.Count) dt_rowCnt = dt_in.Rows.Count; 
            else dt_rowCnt = dt_out.Rows.Count;
            
            // Income and expense rows are paired by position after each query's own ordering, not
            // by account. A combined row can therefore hold unrelated accounts on its two sides.
            for (int iRow = 0; iRow < dt_rowCnt; iRow++)
            {
                DataRow dr_inEx = dt_inXout.NewRow();
                dr_inEx["column_type"] = "ACCOUNT";

                if (iRow < dt_in.Rows.Count)
                {
                    dr_inEx["in_ex_Account"] = dt_in.Rows[iRow]["ex_Account"];
                    dr_inEx["in_ex_Account_path"] = dt_in.Rows[iRow]["ex_Account_path"];
                    dr_inEx["in_ex_Amount"] = dt_in.Rows[iRow]["ex_Amount"];
                    dr_inEx["in_ex_Amount"] = dt_in.Rows[iRow]["ex_Amount"];
                    dr_inEx["in_ex_type"] = dt_in.Rows[iRow]["ex_Type"];
                    dr_inEx["in_c1_code"] = dt_in.Rows[iRow]["c1_code"];
                    dr_inEx["in_c2_code"] = dt_in.Rows[iRow]["c2_code"];
                    dr_inEx["in_c3_code"] = dt_in.Rows[iRow]["c3_code"];
                    dr_inEx["in_c1_text"] = dt_in.Rows[iRow]["c1_text"];
                    dr_inEx["in_c2_text"] = dt_in.Rows[iRow]["c2_text"];
                    dr_inEx["in_c3_text"] = dt_in.Rows[iRow]["c3_text"];
                }

                if (iRow < dt_out.Rows.Count)
                {
                    dr_inEx["out_ex_Account"] = dt_out.Rows[iRow]["ex_Account"];
                    dr_inEx["out_ex_Account_path"] = dt_out.Rows[iRow]["ex_Account_path"];
                    dr_inEx["out_ex_Amount"] = dt_out.Rows[iRow]["ex_Amount"];
                    dr_inEx["out_c1_code"] = dt_out.Rows[iRow]["c1_code"];
                    dr_inEx["out_c2_code"] = dt_out.Rows[iRow]["c2_code"];
                    dr_inEx["out_c3_code"] = dt_out.Rows[iRow]["c3_code"];
                    dr_inEx["out_c1_text"] = dt_out.Rows[iRow]["c1_text"];
                    dr_inEx["out_c2_text"] = dt_out.Rows[iRow]["c2_text"];
                    dr_inEx["out_c3_text"] = dt_out.Rows[iRow]["c3_text"];
                }

                dt_inXout.Rows.Add(dr_inEx);
            }

            // 합산결과
            DataRow dr_sum = dt_inXout.NewRow();
            // The totals row is marked SUM to set it apart from the ACCOUNT rows. It carries the
            // running totals built while reading, not a sum taken over the table.
            dr_sum["in_ex_Account_path"] = "수입합계";
            dr_sum["in_ex_Amount"] = amount_In_Sum;
            dr_sum["out_ex_Account_path"] = "지출합계";
            dr_sum["out_ex_Amount"] = amount_Out_Sum;
            dr_sum["column_type"] = "SUM";
            dr_sum["in_c1_text"] = "수입합계";
            dr_sum["out_c1_text"] = "지출합계";
            dt_inXout.Rows.Add(dr_sum);

            return retU;
        }

        /// <summary>
        /// Both dates are required and are bound as VarChar strings. Unlike the method above, these
        /// queries do not test fi_used or fo_used and count only rows with a positive amount, so
        /// their totals can differ from the summary table for the same range. A slot whose value
        /// does not parse is set to 0.
        /// </summary>
        protected internal decimal[] mFinance_Statics_DateFrom_InOut(string argDefDate_S, string argDefDate_E)
        {
            decimal[] retU = {0.00M, 0.00M, 0.00M, 0.00M, 0.00M};
            if (String.IsNullOrWhiteSpace(argDefDate_S) || String.IsNullOrWhiteSpace(argDefDate_E)) {
                throw new Exception("0100 가져올 조회 데이터가 부족합니다.");
            }

            FbConnection myConn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand myCommand_In = myConn.CreateCommand();
            FbCommand myCommand_Out = myConn.CreateCommand();
            myCommand_In.CommandType = CommandType.Text;
            // The two CASE sums split income by two import type codes, while the first column sums
            // all types. Rows of any other type are counted only in the first column.
            myCommand_In.CommandText = @" 
select sum(coalesce(fi_amount,0)) 
       , sum( case when (fi_import_type = '733') then (fi_amount) else (0) end ) t1
       , sum( case when (fi_import_type = '734') then (fi_amount) else (0) end ) t2
from finance_import 
where fi_deelted = 0 and fi_amount > 0 and (fi_in_date >= @fi_in_date_start and fi_in_date <= @fi_in_date_end ) ";
            myCommand_Out.CommandType = CommandType.Text;
            myCommand_Out.CommandText = @" select sum(coalesce(fo_amount,0)) from finance_expense where fo_deelted = 0 and fo_amount > 0 and ( fo_out_date  >= @fo_out_date_start and fo_out_date <= @fo_out_date_end ) ";

            myCommand_In.Parameters.Add("@fi_in_date_start", FbDbType.VarChar).Value = argDefDate_S;
            myCommand_In.Parameters.Add("@fi_in_date_end", FbDbType.VarChar).Value = argDefDate_E;
            myCommand_Out.Parameters.Add("@fo_out_date_start", FbDbType.VarChar).Value = argDefDate_S;
            myCommand_Out.Parameters.Add("@fo_out_date_end", FbDbType.VarChar).Value = argDefDate_E;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(myConn, dbConDataHelper.databaseServerType);
                FbTransaction myTrans = myConn.BeginTransaction();
                myCommand_In.Transaction = myTrans; myCommand_Out.Transaction = myTrans;
                try 
	            {
                    FbDataReader myData = myCommand_In.ExecuteReader(CommandBehavior.Default);
                    // An ungrouped aggregate query returns exactly one row, so this loop runs
                    // once. When no rows match, SUM gives NULL, its text does not parse, and
                    // TryParse leaves the slot at 0.
                    while (myData.Read()) {
                        decimal.TryParse(myData[0].ToString(), out retU[0]);            // 수입합계
                        decimal.TryParse(myData[1].ToString(), out retU[1]);            // 수입-유입금
                        decimal.TryParse(myData[2].ToString(), out retU[2]);            // 수입-유출금
                    }
                    // ExecuteScalar reads the single expense sum, and a NULL sum becomes 0 in the
                    // same way.
                    Object myValue = myCommand_Out.ExecuteScalar();
                    decimal.TryParse(myValue.ToString(), out retU[3]);                  // 지출합계
                    retU[4] = retU[0] + retU[3];                                        // 수입 지출의 합계
                }
	            catch (Exception ex_Q)
	            {
                    myTrans.Rollback();
                    throw new Exception(ex_Q.Message, ex_Q);
	            }	            
            }
            catch (Exception ex_C)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex_C.Message, ex_C);
            }
            finally
            {
                if (myCommand_In != null) { myCommand_In.Dispose(); myCommand_In = null; }
                if (myCommand_Out != null) { myCommand_Out.Dispose(); myCommand_Out = null; }

                if (myConn != null) { if (myConn.State != ConnectionState.Closed) myConn.Close(); myConn.Dispose(); myConn = null; }

            }
            return retU;
        }

        /// <summary>
        /// Builds only the empty schema of a monthly statistics table: it runs no query and fills
        /// no rows. Amount columns default to 0 and text columns to empty, so new rows start blank,
        /// while the first column and v1 to v3 have no default and start as DBNull.
        /// </summary>
        protected internal DataTable mFinance_Statics_MonthIn_DataSet()
        {
            DataTable dt = new DataTable("list");
            dt.Columns.Add("", typeof(decimal));                                // 계좌금액
            dt.Columns.Add("acc", typeof(string)).DefaultValue = "";           // 입출금
            dt.Columns.Add("c1", typeof(string)).DefaultValue = "";            // 대분류
            dt.Columns.Add("c2", typeof(string)).DefaultValue = "";            // 중분류
            dt.Columns.Add("c3", typeof(string)).DefaultValue = "";            // 소분류
            dt.Columns.Add("v1", typeof(int));                                  // 대분류 순서
            dt.Columns.Add("v2", typeof(int));                                  // 중분류 순서
            dt.Columns.Add("v3", typeof(int));                                  // 소분류 순서
            dt.Columns.Add("h1", typeof(decimal)).DefaultValue = 0.00M;         // 상반기-전년도
            dt.Columns.Add("h2", typeof(decimal)).DefaultValue = 0.00M;         // 상반기-현재년도
            dt.Columns.Add("q1", typeof(decimal)).DefaultValue = 0.00M;         // 1사분기
            dt.Columns.Add("q2", typeof(decimal)).DefaultValue = 0.00M;         // 2사분기
            dt.Columns.Add("q3", typeof(decimal)).DefaultValue = 0.00M;         // 3사분기
            dt.Columns.Add("q4", typeof(decimal)).DefaultValue = 0.00M;         // 4사분기
            dt.Columns.Add("m1", typeof(decimal)).DefaultValue = 0.00M;         // 01월
            dt.Columns.Add("m2", typeof(decimal)).DefaultValue = 0.00M;         // 02월
            dt.Columns.Add("m3", typeof(decimal)).DefaultValue = 0.00M;         // 03월
            dt.Columns.Add("m4", typeof(decimal)).DefaultValue = 0.00M;         // 04월
            dt.Columns.Add("m5", typeof(decimal)).DefaultValue = 0.00M;         // 05월
            dt.Columns.Add("m6", typeof(decimal)).DefaultValue = 0.00M;         // 06월
            dt.Columns.Add("m7", typeof(decimal)).DefaultValue = 0.00M;         // 07월
            dt.Columns.Add("m8", typeof(decimal)).DefaultValue = 0.00M;         // 08월
            dt.Columns.Add("m9", typeof(decimal)).DefaultValue = 0.00M;         // 09월
            dt.Columns.Add("m10", typeof(decimal)).DefaultValue = 0.00M;        // 10월
            dt.Columns.Add("m11", typeof(decimal)).DefaultValue = 0.00M;        // 11월
            dt.Columns.Add("m12", typeof(decimal)).DefaultValue = 0.00M;        // 12월
            dt.Columns.Add("total_amount", typeof(decimal)).DefaultValue = 0.00M;    // 계좌별 합계
            dt.Columns.Add("budget_amount", typeof(decimal)).DefaultValue = 0.00M;   // 예산
            dt.Columns.Add("rate", typeof(int)).DefaultValue = 0;               // 계좌별 합계 %율
            dt.Columns.Add("remarks", typeof(string)).DefaultValue = "";
            return dt;
        }
    }
}
