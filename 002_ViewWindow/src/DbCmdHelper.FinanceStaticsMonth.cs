/*
 * Builds per-account income and expense statistics for the year given in argYearBudget. Each
 * method empties the caller's DataTable and derives year, half, quarter and month date bounds from
 * the year string. It binds those bounds to a Firebird query that sums amounts per account into
 * each bucket, then copies every result row into the table with a budget usage rate computed in
 * C#. mFinance_Statics_MonthIn reads finance_import by fi_in_date and mFinance_Statics_MonthOut
 * reads finance_expense by fo_out_date; otherwise they follow the same steps. Each call gets a
 * connection from dbConDataHelper.fGetSqlConnion, reads inside a transaction, and disposes the
 * command and connection in finally.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;

using ChurchManager;

using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {






		/// <param name="argDt">전표 입력 데이터</param>
        protected internal bool mFinance_Statics_MonthIn(System.Data.DataTable argDt, bool defDaySearch ,string argYearBudget, string argDefDate_S, string argDefDate_E)
		{
            // rtnBool is only ever returned as true; every failure path below leaves the method by
            // throwing instead.
            bool rtnBool = true;
            if (argDt == null)
            {
                throw new Exception("입력할 데이터가 부족합니다.");
            }

            System.Data.DataTable dt = argDt;

            // The caller's table is emptied before any argument check, so a call that then throws
            // for a missing year or missing dates still leaves the table empty.
            dt.Clear(); //데이타 초기화

            if (string.IsNullOrWhiteSpace(argYearBudget))
            {
                throw new Exception("0100 가져올 조회 데이터가 부족합니다.");
            }
            // When a custom date search is requested, both bounds must be present; this check runs
            // before that mode is refused below.
            if(defDaySearch)
            {
                if (string.IsNullOrWhiteSpace(argDefDate_S) || string.IsNullOrWhiteSpace(argDefDate_E))
                {
                    throw new Exception("0200 가져올 조회 데이터가 부족합니다.");
                }
            }

            string strBudgetYear = argYearBudget;
            string[] strPeriod = new string[2];
            string[,] strPeriod_half = new string[2, 2];
            string[,] strPeriod_quarter = new string[4, 2];
            string[,] strPeriod_month = new string[12, 2];
            // A custom date search always ends in an exception here, so only the calendar-year
            // branch produces data.
            if (defDaySearch) {
                throw new Exception("지원하지 않습니다.");
            } else {
                // int.Parse throws FormatException for a non-numeric year; this runs outside the
                // try blocks, so that exception reaches the caller unwrapped.
                DateTime objDate = new DateTime( int.Parse(strBudgetYear.ToString()), 1,1);

                //기본기간
                DateTime dtYearStart = objDate;
                // The year end is one day before the next January 1, so "2024" gives the window
                // 2024-01-01 to 2024-12-31.
                DateTime dtYearEnd = objDate.AddYears(1).AddDays(-1);

                //기간별 선언													
                DateTime dtHalfFY_1 = new DateTime(objDate.Year, 1, 1);
                // The halves are January 1 to June 30 and July 1 to December 31, each end found as
                // start plus six months minus one day.
                DateTime dtHalfFY_1End = dtHalfFY_1.AddMonths(6).AddDays(-1);
                DateTime dtHalfFY_2 = new DateTime(objDate.Year, 7, 1);
                DateTime dtHalfFY_2End = dtHalfFY_2.AddMonths(6).AddDays(-1);

                // strPeriod holds the outer filter window; all bounds are yyyy-MM-dd text bound as
                // VarChar, and the query compares them inclusively on both ends.
                strPeriod[0] = dtYearStart.ToString("yyyy-MM-dd");
                strPeriod[1] = dtYearEnd.ToString("yyyy-MM-dd");


                strPeriod_half[0, 0] = dtHalfFY_1.ToString("yyyy-MM-dd");
                strPeriod_half[0, 1] = dtHalfFY_1End.ToString("yyyy-MM-dd");
                strPeriod_half[1, 0] = dtHalfFY_2.ToString("yyyy-MM-dd");
                strPeriod_half[1, 1] = dtHalfFY_2End.ToString("yyyy-MM-dd");

                for (int i = 0; i < 4; i++)
                {
                    // Quarter i starts i*3 months after January 1 and ends the day before the next
                    // quarter; for 2024, i = 1 gives 2024-04-01 to 2024-06-30.
                    DateTime dtFiltS = objDate.AddMonths(i * 3);
                    DateTime dtFiltE = dtFiltS.AddMonths(3).AddDays(-1);
                    strPeriod_quarter[i, 0] = dtFiltS.ToString("yyyy-MM-dd");
                    strPeriod_quarter[i, 1] = dtFiltE.ToString("yyyy-MM-dd");
                }

                for (int i = 0; i < 12; i++)
                {
                    // Each month ends on the next month's first day minus one, which handles month
                    // lengths and leap years: for 2024, i = 1 gives 2024-02-01 to 2024-02-29.
                    DateTime dtMFilS = objDate.AddMonths(i);
                    DateTime dtMFileE = dtMFilS.AddMonths(1).AddDays(-1);
                    strPeriod_month[i, 0] = dtMFilS.ToString("yyyy-MM-dd");
                    strPeriod_month[i, 1] = dtMFileE.ToString("yyyy-MM-dd");
                }																										
            }

            // Supplied dates replace only the outer window, while month, quarter and half bounds
            // stay tied to the calendar year. A narrowed window therefore leaves buckets outside
            // it at 0, and total_amount covers only the window. DateTime.Parse throws on
            // unparseable text, also outside the try.
            if (!string.IsNullOrWhiteSpace(argDefDate_S))
            {
                strPeriod[0] = DateTime.Parse(argDefDate_S).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrWhiteSpace(argDefDate_E))
            {
                strPeriod[1] = DateTime.Parse(argDefDate_E).ToString("yyyy-MM-dd");
            }

            // The connection must be an FbConnection; otherwise the as cast gives null and
            // CreateCommand on the next line throws.
            FbConnection cn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // The CTE groups rows with fi_deelted = 0 inside the window by account, adding a grand
            // total and one conditional sum per bucket; its rate of 0 is recomputed in C#. The
            // outer select resolves the account's cd_d1 to cd_d3 through christ_code and joins
            // their texts with '>'. Because '>' concatenated with NULL is NULL, a missing level
            // drops out, giving "A>B" when the third is absent. budget_amount is the first
            // budget_account amount for the year and account, or 0.
            cmd.CommandText = @"
with fi_summary as (
    select fi_account, coalesce(sum(coalesce(fi_amount,0)),0) as total_amount
        , coalesce( sum( case when (fi_in_date >= @m1s and fi_in_date <= @m1e) then (fi_amount) else (0) end ),0) m1
        , coalesce( sum( case when (fi_in_date >= @m2s and fi_in_date <= @m2e) then (fi_amount) else (0) end ),0) m2
        , coalesce( sum( case when (fi_in_date >= @m3s and fi_in_date <= @m3e) then (fi_amount) else (0) end ),0) m3
        , coalesce( sum( case when (fi_in_date >= @m4s and fi_in_date <= @m4e) then (fi_amount) else (0) end ),0) m4
        , coalesce( sum( case when (fi_in_date >= @m5s and fi_in_date <= @m5e) then (fi_amount) else (0) end ),0) m5
        , coalesce( sum( case when (fi_in_date >= @m6s and fi_in_date <= @m6e) then (fi_amount) else (0) end ),0) m6
        , coalesce( sum( case when (fi_in_date >= @m7s and fi_in_date <= @m7e) then (fi_amount) else (0) end ),0) m7
        , coalesce( sum( case when (fi_in_date >= @m8s and fi_in_date <= @m8e) then (fi_amount) else (0) end ),0) m8
        , coalesce( sum( case when (fi_in_date >= @m9s and fi_in_date <= @m9e) then (fi_amount) else (0) end ),0) m9
        , coalesce( sum( case when (fi_in_date >= @m10s and fi_in_date <= @m10e) then (fi_amount) else (0) end ),0) m10
        , coalesce( sum( case when (fi_in_date >= @m11s and fi_in_date <= @m11e) then (fi_amount) else (0) end ),0) m11
        , coalesce( sum( case when (fi_in_date >= @m12s and fi_in_date <= @m12e) then (fi_amount) else (0) end ),0) m12
        , coalesce( sum( case when (fi_in_date >= @h1s and fi_in_date <= @h1e) then (fi_amount) else (0) end ),0) h1
        , coalesce( sum( case when (fi_in_date >= @h2s and fi_in_date <= @h2e) then (fi_amount) else (0) end ),0) h2
        , coalesce( sum( case when (fi_in_date >= @q1s and fi_in_date <= @q1e) then (fi_amount) else (0) end ),0) q1
        , coalesce( sum( case when (fi_in_date >= @q2s and fi_in_date <= @q2e) then (fi_amount) else (0) end ),0) q2
        , coalesce( sum( case when (fi_in_date >= @q3s and fi_in_date <= @q3e) then (fi_amount) else (0) end ),0) q3
        , coalesce( sum( case when (fi_in_date >= @q4s and fi_in_date <= @q4e) then (fi_amount) else (0) end ),0) q4
        , 0 as rate
    from finance_import fi
    where fi_deelted = 0 and (fi_in_date >= @fi_in_date_start and fi_in_date <= @fi_in_date_end )
    group by fi_account
)
select fi.*
    ,cca.cd_seq v1, ccb.cd_seq v2, ccc.cd_seq v3
    ,cca.cd_text c1, ccb.cd_text c2, ccc.cd_text c3
    ,coalesce(cca.cd_text,'') || coalesce('>'||ccb.cd_text,'') || coalesce('>'||ccc.cd_text,'') as acc
    ,coalesce( (select FIRST 1 ba.ba_amount from budget_account ba where ba.ba_year = @year and fi.fi_account = ba.ba_account ),0) budget_amount
from fi_summary fi
    left outer join christ_code ccm on (fi.fi_account = ccm.cd_seq)
    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)  
    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq) 
";
            // Parameter names must match the query placeholders exactly; the 1-based index turns
            // row 0 of strPeriod_month into @m1s and @m1e.
            for (int i = 0; i < 12; i++)
            {
                cmd.Parameters.Add(string.Format("@m{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_month[i, 0];
                cmd.Parameters.Add(string.Format("@m{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_month[i, 1];
            }
            for (int i = 0; i < 4; i++)
            {
                cmd.Parameters.Add(string.Format("@q{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_quarter[i, 0];
                cmd.Parameters.Add(string.Format("@q{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_quarter[i, 1];
            }
            for (int i = 0; i < 2; i++)
            {
                cmd.Parameters.Add(string.Format("@h{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_half[i, 0];
                cmd.Parameters.Add(string.Format("@h{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_half[i, 1];
            }

            cmd.Parameters.Add("@fi_in_date_start", FbDbType.VarChar).Value = strPeriod[0];
            cmd.Parameters.Add("@fi_in_date_end", FbDbType.VarChar).Value = strPeriod[1];
            // The year goes to the budget lookup as the raw argYearBudget string for comparison
            // with ba_year.
            cmd.Parameters.Add("@year", FbDbType.VarChar).Value = strBudgetYear;

            try
            {
                // This is called with the connection and server type before the transaction
                // starts; BeginTransaction below needs the connection open by then.
                CommUtility.fClose_mSystem_DbConnect(cn, dbConDataHelper.databaseServerType);

                FbTransaction trans = cn.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    // Each read row becomes a new DataRow, so dt must already define every column
                    // named below. A missing column throws ArgumentException from the DataRow
                    // indexer, and rows added before it stay in the table.
                    FbDataReader rdr = cmd.ExecuteReader(CommandBehavior.Default);
                    while (rdr.Read())
                    {
                        DataRow dr = dt.NewRow();                       

                        // Only the named columns are copied; fi_account and the query's
                        // placeholder rate are not transferred.
                        dr["acc"] = rdr["acc"];

                        dr["c1"] = rdr["c1"];
                        dr["c2"] = rdr["c2"];
                        dr["c3"] = rdr["c3"];

                        dr["v1"] = rdr["v1"];
                        dr["v2"] = rdr["v2"];
                        dr["v3"] = rdr["v3"];

                        dr["h1"] = rdr["h1"];
                        dr["h2"] = rdr["h2"];

                        dr["q1"] = rdr["q1"];
                        dr["q2"] = rdr["q2"];
                        dr["q3"] = rdr["q3"];
                        dr["q4"] = rdr["q4"];

                        dr["m1"] = rdr["m1"];
                        dr["m2"] = rdr["m2"];
                        dr["m3"] = rdr["m3"];
                        dr["m4"] = rdr["m4"];
                        dr["m5"] = rdr["m5"];
                        dr["m6"] = rdr["m6"];
                        dr["m7"] = rdr["m7"];
                        dr["m8"] = rdr["m8"];
                        dr["m9"] = rdr["m9"];
                        dr["m10"] = rdr["m10"];
                        dr["m11"] = rdr["m11"];
                        dr["m12"] = rdr["m12"];

                        dr["total_amount"] = rdr["total_amount"];
                        dr["budget_amount"] = rdr["budget_amount"];
                        
                        // The as decimal? conversion yields null for DBNull or for any boxed type
                        // other than decimal, which sends the row to the else branch with rate 0.
                        decimal? total = dr["total_amount"] as decimal?;
                        decimal? budget = dr["budget_amount"] as decimal?;

                        if (total.HasValue && budget.HasValue)
                        {
                            // A zero total or zero budget gives rate 0, which also keeps division
                            // by zero out of reach.
                            if ((total != 0) && (budget != 0))
                            {
                                // The rate is the total as a percentage of budget. For example,
                                // 1,250,000 against 2,000,000 is 62.5, which decimal.Round with
                                // its default to-even rounding makes 62. For 150,000 against
                                // 120,000 the rate is 125.
                                decimal rate = 
                                    ((total / budget) * 100).Value;
                                dr["rate"] = decimal.Round(rate, 0);
                            }
                            else
                            {
                                dr["rate"] = 0.00m;
                            }
                        }
                        else
                        {
                            dr["rate"] = 0.00m;
                        }

                        dt.Rows.Add(dr);
                    }

                    // The commit comes after every row has been read; the transaction only wraps
                    // this single read.
                    trans.Commit();

                    if (!rdr.IsClosed)
                    {
                        rdr.Close();
                        rdr.Dispose();
                        rdr = null;
                    }
                }
                catch (Exception mySQLerr)
                {
                    rtnBool = false;
                    // The rollback runs before the rethrow keeps the message. The outer catch then
                    // wraps it again with the database-settings prefix, so a query error reaches
                    // the caller wrapped twice.
                    trans.Rollback();
                    throw new Exception(mySQLerr.Message, mySQLerr);
                }
            }
            catch (Exception myDBerr)
            {
                // Every exception raised in the outer try gets this prefix, including those from
                // the CommUtility call and BeginTransaction.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + myDBerr.Message, myDBerr);
            }
            finally
            {
                // This runs on success and failure alike: it disposes the command first, then
                // closes the connection if it isn't closed and disposes it.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (cn != null)
                {
                    if (cn.State != ConnectionState.Closed)
                    {
                        cn.Close();
                    }
                    cn.Dispose();
                    cn = null;
                }
            }

            // The method only reaches this return when every row was read and committed.
            return rtnBool;
		}


        


        /// <param name="argDt">전표 지출 데이터</param>
        protected internal bool mFinance_Statics_MonthOut(System.Data.DataTable argDt, bool defDaySearch, string argYearBudget, string argDefDate_S, string argDefDate_E)
        {
            // This method repeats mFinance_Statics_MonthIn step for step; only the source table,
            // date column, deletion flag and window parameter names differ. A change to the
            // bucketing or rate logic in one method does not reach the other.
            bool rtnBool = true;
            if (argDt == null)
            {
                throw new Exception("입력할 데이터가 부족합니다.");
            }

            DataTable dt = argDt;

            // As in the income method, the table is cleared before validation, so a rejected call
            // still leaves it empty.
            dt.Clear(); //데이타 초기화

            if (string.IsNullOrWhiteSpace(argYearBudget))
            {
                throw new Exception("0100 가져올 조회 데이터가 부족합니다.");
            }
            if (defDaySearch)
            {
                if (string.IsNullOrWhiteSpace(argDefDate_S) || string.IsNullOrWhiteSpace(argDefDate_E))
                {
                    throw new Exception("0200 가져올 조회 데이터가 부족합니다.");
                }
            }

            string strBudgetYear = argYearBudget;
            string[] strPeriod = new string[2];
            string[,] strPeriod_half = new string[2, 2];
            string[,] strPeriod_quarter = new string[4, 2];
            string[,] strPeriod_month = new string[12, 2];
            // A custom date search is refused here as well, after the bound check above.
            if (defDaySearch) {
                throw new Exception("지원하지 않습니다.");
            } else {
                // A non-numeric year throws FormatException here, before any connection is
                // requested.
                DateTime objDate = new DateTime( int.Parse(strBudgetYear.ToString()), 1,1);

                //기본기간
                DateTime dtYearStart = objDate;
                DateTime dtYearEnd = objDate.AddYears(1).AddDays(-1);

                //기간별 선언													
                DateTime dtHalfFY_1 = new DateTime(objDate.Year, 1, 1);
                DateTime dtHalfFY_1End = dtHalfFY_1.AddMonths(6).AddDays(-1);
                DateTime dtHalfFY_2 = new DateTime(objDate.Year, 7, 1);
                DateTime dtHalfFY_2End = dtHalfFY_2.AddMonths(6).AddDays(-1);

                strPeriod[0] = dtYearStart.ToString("yyyy-MM-dd");
                strPeriod[1] = dtYearEnd.ToString("yyyy-MM-dd");


                strPeriod_half[0, 0] = dtHalfFY_1.ToString("yyyy-MM-dd");
                strPeriod_half[0, 1] = dtHalfFY_1End.ToString("yyyy-MM-dd");
                strPeriod_half[1, 0] = dtHalfFY_2.ToString("yyyy-MM-dd");
                strPeriod_half[1, 1] = dtHalfFY_2End.ToString("yyyy-MM-dd");

                for (int i = 0; i < 4; i++)
                {
                    DateTime dtFiltS = objDate.AddMonths(i * 3);
                    DateTime dtFiltE = dtFiltS.AddMonths(3).AddDays(-1);
                    strPeriod_quarter[i, 0] = dtFiltS.ToString("yyyy-MM-dd");
                    strPeriod_quarter[i, 1] = dtFiltE.ToString("yyyy-MM-dd");
                }

                for (int i = 0; i < 12; i++)
                {
                    DateTime dtMFilS = objDate.AddMonths(i);
                    // For 2023, i = 1 gives 2023-02-01 to 2023-02-28, since March 1 minus one day
                    // lands on the 28th.
                    DateTime dtMFileE = dtMFilS.AddMonths(1).AddDays(-1);
                    strPeriod_month[i, 0] = dtMFilS.ToString("yyyy-MM-dd");
                    strPeriod_month[i, 1] = dtMFileE.ToString("yyyy-MM-dd");
                }																										
            }

            // Overrides narrow only the outer fo_out_date window; the per-bucket bounds still
            // cover the whole calendar year.
            if (!string.IsNullOrWhiteSpace(argDefDate_S))
            {
                strPeriod[0] = DateTime.Parse(argDefDate_S).ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrWhiteSpace(argDefDate_E))
            {
                strPeriod[1] = DateTime.Parse(argDefDate_E).ToString("yyyy-MM-dd");
            }

            FbConnection cn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = cn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // This query matches the income query, but sums fo_amount from finance_expense where
            // fo_deelted = 0 and fo_out_date lies inside @fo_out_date_start to @fo_out_date_end.
            // Each bucket has the same inclusive bounds.
            cmd.CommandText = @"
with fo_summary as (
    select fo_account, coalesce(sum(coalesce(fo_amount,0)),0) as total_amount
        , coalesce( sum( case when (fo_out_date >= @m1s and fo_out_date <= @m1e) then (fo_amount) else (0) end ),0) m1
        , coalesce( sum( case when (fo_out_date >= @m2s and fo_out_date <= @m2e) then (fo_amount) else (0) end ),0) m2
        , coalesce( sum( case when (fo_out_date >= @m3s and fo_out_date <= @m3e) then (fo_amount) else (0) end ),0) m3
        , coalesce( sum( case when (fo_out_date >= @m4s and fo_out_date <= @m4e) then (fo_amount) else (0) end ),0) m4
        , coalesce( sum( case when (fo_out_date >= @m5s and fo_out_date <= @m5e) then (fo_amount) else (0) end ),0) m5
        , coalesce( sum( case when (fo_out_date >= @m6s and fo_out_date <= @m6e) then (fo_amount) else (0) end ),0) m6
        , coalesce( sum( case when (fo_out_date >= @m7s and fo_out_date <= @m7e) then (fo_amount) else (0) end ),0) m7
        , coalesce( sum( case when (fo_out_date >= @m8s and fo_out_date <= @m8e) then (fo_amount) else (0) end ),0) m8
        , coalesce( sum( case when (fo_out_date >= @m9s and fo_out_date <= @m9e) then (fo_amount) else (0) end ),0) m9
        , coalesce( sum( case when (fo_out_date >= @m10s and fo_out_date <= @m10e) then (fo_amount) else (0) end ),0) m10
        , coalesce( sum( case when (fo_out_date >= @m11s and fo_out_date <= @m11e) then (fo_amount) else (0) end ),0) m11
        , coalesce( sum( case when (fo_out_date >= @m12s and fo_out_date <= @m12e) then (fo_amount) else (0) end ),0) m12
        , coalesce( sum( case when (fo_out_date >= @h1s and fo_out_date <= @h1e) then (fo_amount) else (0) end ),0) h1
        , coalesce( sum( case when (fo_out_date >= @h2s and fo_out_date <= @h2e) then (fo_amount) else (0) end ),0) h2
        , coalesce( sum( case when (fo_out_date >= @q1s and fo_out_date <= @q1e) then (fo_amount) else (0) end ),0) q1
        , coalesce( sum( case when (fo_out_date >= @q2s and fo_out_date <= @q2e) then (fo_amount) else (0) end ),0) q2
        , coalesce( sum( case when (fo_out_date >= @q3s and fo_out_date <= @q3e) then (fo_amount) else (0) end ),0) q3
        , coalesce( sum( case when (fo_out_date >= @q4s and fo_out_date <= @q4e) then (fo_amount) else (0) end ),0) q4
        , 0 as rate
    from finance_expense fo
    where fo_deelted = 0 and (fo_out_date >= @fo_out_date_start and fo_out_date <= @fo_out_date_end )
    group by fo_account
)
select fo.*
    ,cca.cd_seq v1, ccb.cd_seq v2, ccc.cd_seq v3
    ,cca.cd_text c1, ccb.cd_text c2, ccc.cd_text c3
    ,coalesce(cca.cd_text,'') || coalesce('>'||ccb.cd_text,'') || coalesce('>'||ccc.cd_text,'') as acc
    ,coalesce( (select FIRST 1 ba.ba_amount from budget_account ba where ba.ba_year = @year and fo.fo_account = ba.ba_account ),0) budget_amount
from fo_summary fo
    left outer join christ_code ccm on (fo.fo_account = ccm.cd_seq)
    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)  
    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq) 
";
            for (int i = 0; i < 12; i++)
            {
                // The bucket parameter names are shared with the income query, so the same loops
                // fill @m, @q and @h.
                cmd.Parameters.Add(string.Format("@m{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_month[i, 0];
                cmd.Parameters.Add(string.Format("@m{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_month[i, 1];
            }
            for (int i = 0; i < 4; i++)
            {
                cmd.Parameters.Add(string.Format("@q{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_quarter[i, 0];
                cmd.Parameters.Add(string.Format("@q{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_quarter[i, 1];
            }
            for (int i = 0; i < 2; i++)
            {
                cmd.Parameters.Add(string.Format("@h{0}s", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_half[i, 0];
                cmd.Parameters.Add(string.Format("@h{0}e", (i + 1).ToString()), FbDbType.VarChar).Value = strPeriod_half[i, 1];
            }

            // The window parameters use the fo_ names from this query; the income method's fi_
            // names would not match any placeholder here.
            cmd.Parameters.Add("@fo_out_date_start", FbDbType.VarChar).Value = strPeriod[0];
            cmd.Parameters.Add("@fo_out_date_end", FbDbType.VarChar).Value = strPeriod[1];
            cmd.Parameters.Add("@year", FbDbType.VarChar).Value = strBudgetYear;

            try
            {
                // This is called before BeginTransaction, which needs an open connection, exactly
                // as in the income method.
                CommUtility.fClose_mSystem_DbConnect(cn, dbConDataHelper.databaseServerType);

                FbTransaction trans = cn.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    FbDataReader rdr = cmd.ExecuteReader(CommandBehavior.Default);
                    while (rdr.Read())
                    {
                        // Rows are appended as they are read, so dt must carry the same column set
                        // as for income.
                        DataRow dr = dt.NewRow();

                        dr["acc"] = rdr["acc"];

                        dr["c1"] = rdr["c1"];
                        dr["c2"] = rdr["c2"];
                        dr["c3"] = rdr["c3"];

                        dr["v1"] = rdr["v1"];
                        dr["v2"] = rdr["v2"];
                        dr["v3"] = rdr["v3"];

                        dr["h1"] = rdr["h1"];
                        dr["h2"] = rdr["h2"];

                        dr["q1"] = rdr["q1"];
                        dr["q2"] = rdr["q2"];
                        dr["q3"] = rdr["q3"];
                        dr["q4"] = rdr["q4"];

                        dr["m1"] = rdr["m1"];
                        dr["m2"] = rdr["m2"];
                        dr["m3"] = rdr["m3"];
                        dr["m4"] = rdr["m4"];
                        dr["m5"] = rdr["m5"];
                        dr["m6"] = rdr["m6"];
                        dr["m7"] = rdr["m7"];
                        dr["m8"] = rdr["m8"];
                        dr["m9"] = rdr["m9"];
                        dr["m10"] = rdr["m10"];
                        dr["m11"] = rdr["m11"];
                        dr["m12"] = rdr["m12"];

                        dr["total_amount"] = rdr["total_amount"];
                        dr["budget_amount"] = rdr["budget_amount"];
                        
                        // A DBNull or a non-decimal value makes the conversion null, and the rate
                        // falls back to 0.
                        decimal? total = dr["total_amount"] as decimal?;
                        decimal? budget = dr["budget_amount"] as decimal?;

                        if (total.HasValue && budget.HasValue)
                        {
                            if ((total != 0) && (budget != 0))
                            {
                                // For example, spending 450,000 against a budget of 600,000 gives
                                // 75; 30,500 against 61,000 gives 50.
                                decimal rate = 
                                    ((total / budget) * 100).Value;
                                dr["rate"] = decimal.Round(rate, 0);
                            }
                            else
                            {
                                dr["rate"] = 0.00m;
                            }
                        }
                        else
                        {
                            dr["rate"] = 0.00m;
                        }

                        dt.Rows.Add(dr);
                    }

                    // The commit follows the full read, and the reader is closed only on this
                    // success path.
                    trans.Commit();

                    if (!rdr.IsClosed)
                    {
                        rdr.Close();
                        rdr.Dispose();
                        rdr = null;
                    }
                }
                catch (Exception mySQLerr)
                {
                    rtnBool = false;
                    // The rollback comes before the rethrow, which the outer catch prefixes again.
                    trans.Rollback();
                    throw new Exception(mySQLerr.Message, mySQLerr);
                }
            }
            catch (Exception myDBerr)
            {
                // Any failure in the outer try, including query errors already wrapped once,
                // reaches the caller with this prefix.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + myDBerr.Message, myDBerr);
            }
            finally
            {
                // The command and connection are disposed whether the read succeeded or threw.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (cn != null)
                {
                    if (cn.State != ConnectionState.Closed)
                    {
                        cn.Close();
                    }
                    cn.Dispose();
                    cn = null;
                }
            }

            // This return is reached only after a complete, committed read, so the value returned
            // is true.
            return rtnBool;
        }



    }
}
