/*
 * Builds yearly finance statistics from a Firebird database: two methods total income
 * (finance_import) and expense (finance_expense) amounts for one year, broken into twelve months,
 * two halves and four quarters, and a third method counts CHRIST_MEMBER rows into a
 * caller-supplied DataTable. The income and expense methods follow the same path: validate
 * arguments, compute inclusive yyyy-MM-dd date bounds for each period, pre-fill a Hashtable with
 * zero for each key, bind the bounds as Date parameters, and run one aggregate SELECT whose column
 * aliases match those keys. Each method opens its own connection from dbConDataHelper, reads
 * inside a transaction, and disposes the command and connection in finally.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;

using FirebirdSql.Data.FirebirdClient;


namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region =====  DB 연결 및 실행 기능 ( CMD ) ==================================================

        /// <summary>
        /// Returns a Hashtable of income sums for the year in argYearBudget, keyed m1..m12, h1..h2
        /// and q1..q4. Only the yearly path works: when defDaySearch is true, the date arguments
        /// are checked and then the method throws a not-supported exception, so argDefDate_S and
        /// argDefDate_E never affect the result.
        /// </summary>
        protected internal Hashtable mFinance_Statics_MonthIn_Summary(bool defDaySearch, string argYearBudget, string argDefDate_S, string argDefDate_E)
        {
                              

            // A null, empty or whitespace year is rejected before any date math. A non-numeric
            // year passes this check but fails later in int.Parse, outside the try block, so it
            // surfaces as a raw FormatException rather than the wrapped database message.
            if (string.IsNullOrWhiteSpace(argYearBudget))
            {
                throw new Exception("0100 가져올 조회 데이터가 부족합니다.");
            }

            // This check runs before the not-supported throw below, so a day-range call with a
            // missing date reports the "0200" message instead.
            if (defDaySearch)
            {
                if (string.IsNullOrWhiteSpace(argDefDate_S) || string.IsNullOrWhiteSpace(argDefDate_E))
                {
                    throw new Exception("0200 가져올 조회 데이터가 부족합니다.");
                }
            }

            // The arrays hold string bounds: index 0 is the inclusive start and index 1 the
            // inclusive end of each period, both formatted yyyy-MM-dd.
            string yearsBudg    = argYearBudget;
            string[] defDates   = { "", "" };
            string[,] halfYearsBudgDate = new string[2, 2];
            string[,] quarterYearsBudg = new string[4, 2];
            string[,] monthsBudgDate    = new string[12, 2];

            // 전체 합계 및 월별합계 조회
            if (defDaySearch)        // 일자별 범위 검색
            {
                
                // The day-range branch always ends here, so nothing after this point runs with
                // defDaySearch true.
                throw new Exception("지원하지 않습니다.");
                
            }
            else                    // 년, 월별 검색          
            {
                // 일자 할당하기
                DateTime defYearsBudgDate   = new DateTime(int.Parse(yearsBudg.ToString()), 1, 1);

                // The year must fall within DateTime's range; years 1 through 9998 work, but 9999
                // makes AddYears(1) on the next line throw ArgumentOutOfRangeException.
                var yearsBudg_Start         = defYearsBudgDate;
                // The end is the day before the next January 1, e.g. "2024" gives 2024-12-31.
                var yearsBudg_End           = defYearsBudgDate.AddYears(1).AddDays(-1);

                // The second half starts on July 1; adding six months and stepping back a day
                // gives 2024-06-30 for the first half and 2024-12-31 for the second.
                var halfYearsBudg1_Start    = new DateTime(defYearsBudgDate.Year, 1, 1);
                var halfYearsBudg1_End      = halfYearsBudg1_Start.AddMonths(6).AddDays(-1);
                var halfYearsBudg2_Start    = new DateTime(defYearsBudgDate.Year, 7, 1);
                var halfYearsBudg2_End      = halfYearsBudg2_Start.AddMonths(6).AddDays(-1);
                
                // array 개체로 만들기
                defDates[0]                 = yearsBudg_Start.ToString("yyyy-MM-dd");
                defDates[1]                 = yearsBudg_End.ToString("yyyy-MM-dd");
                halfYearsBudgDate[0, 0]     = halfYearsBudg1_Start.ToString("yyyy-MM-dd");
                halfYearsBudgDate[0, 1]     = halfYearsBudg1_End.ToString("yyyy-MM-dd");
                halfYearsBudgDate[1, 0]     = halfYearsBudg2_Start.ToString("yyyy-MM-dd");
                halfYearsBudgDate[1, 1]     = halfYearsBudg2_End.ToString("yyyy-MM-dd");

                // Quarter i starts 3*i months after January 1, so for 2024, i = 2 gives 2024-07-01
                // to 2024-09-30.
                for( int i = 0; i < 4; i++ )
                {
                    var quarterYear_Start   = defYearsBudgDate.AddMonths(i * 3);
                    var quarterYear_End     = quarterYear_Start.AddMonths(3).AddDays(-1);
                    quarterYearsBudg[i, 0]  = quarterYear_Start.ToString("yyyy-MM-dd");
                    quarterYearsBudg[i, 1]  = quarterYear_End.ToString("yyyy-MM-dd");
                }

                // Each month is built from the 1st, so AddMonths never has to clamp a day. The end
                // is the next month's 1st minus one day: i = 1 in 2024 gives 2024-02-01 to
                // 2024-02-29, and in 2023 it gives 2023-02-28.
                for( int i = 0; i < 12; i++ )
                {
                    var monthsBudg_Start    = defYearsBudgDate.AddMonths(i);
                    var monthsBudg_End      = monthsBudg_Start.AddMonths(1).AddDays(-1);
                    monthsBudgDate[i,0]     = monthsBudg_Start.ToString("yyyy-MM-dd");
                    monthsBudgDate[i,1]     = monthsBudg_End.ToString("yyyy-MM-dd");
                }
            }

            // Every key starts at 0.00m, so callers can index all eighteen keys even if the reader
            // yields no row. These key names must stay identical to the SQL column aliases read
            // below.
            Hashtable fn    = new Hashtable();

            fn.Add("m1", 0.00m);
            fn.Add("m2", 0.00m);
            fn.Add("m3", 0.00m);
            fn.Add("m4", 0.00m);
            fn.Add("m5", 0.00m);
            fn.Add("m6", 0.00m);
            fn.Add("m7", 0.00m);
            fn.Add("m8", 0.00m);
            fn.Add("m9", 0.00m);
            fn.Add("m10", 0.00m);
            fn.Add("m11", 0.00m);
            fn.Add("m12", 0.00m);
            fn.Add("h1", 0.00m);
            fn.Add("h2", 0.00m);
            fn.Add("q1", 0.00m);
            fn.Add("q2", 0.00m);
            fn.Add("q3", 0.00m);
            fn.Add("q4", 0.00m);


            // The cast uses "as", so if the helper returns a connection of another type, conn is
            // null and CreateCommand throws a NullReferenceException before the try block.
            var conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            var cmd = conn.CreateCommand();


            cmd.CommandType     = System.Data.CommandType.Text;
            // The query has no GROUP BY, so it returns one row. Each period column adds fi_amount
            // only when fi_in_date lies within that period's inclusive start and end; otherwise it
            // adds 0. The outer coalesce turns the sum into 0 when no rows match. The WHERE clause
            // keeps rows where fi_deelted is 0 and the date falls within the whole year.
            cmd.CommandText     = @"
    select coalesce(sum(coalesce(fi_amount,0)),0) as total_amount
        , coalesce(sum( case when (fi_in_date >= @m1s and fi_in_date <= @m1e) then (fi_amount) else (0) end ),0) m1
        , coalesce(sum( case when (fi_in_date >= @m2s and fi_in_date <= @m2e) then (fi_amount) else (0) end ),0) m2
        , coalesce(sum( case when (fi_in_date >= @m3s and fi_in_date <= @m3e) then (fi_amount) else (0) end ),0) m3
        , coalesce(sum( case when (fi_in_date >= @m4s and fi_in_date <= @m4e) then (fi_amount) else (0) end ),0) m4
        , coalesce(sum( case when (fi_in_date >= @m5s and fi_in_date <= @m5e) then (fi_amount) else (0) end ),0) m5
        , coalesce(sum( case when (fi_in_date >= @m6s and fi_in_date <= @m6e) then (fi_amount) else (0) end ),0) m6
        , coalesce(sum( case when (fi_in_date >= @m7s and fi_in_date <= @m7e) then (fi_amount) else (0) end ),0) m7
        , coalesce(sum( case when (fi_in_date >= @m8s and fi_in_date <= @m8e) then (fi_amount) else (0) end ),0) m8
        , coalesce(sum( case when (fi_in_date >= @m9s and fi_in_date <= @m9e) then (fi_amount) else (0) end ),0) m9
        , coalesce(sum( case when (fi_in_date >= @m10s and fi_in_date <= @m10e) then (fi_amount) else (0) end ),0) m10
        , coalesce(sum( case when (fi_in_date >= @m11s and fi_in_date <= @m11e) then (fi_amount) else (0) end ),0) m11
        , coalesce(sum( case when (fi_in_date >= @m12s and fi_in_date <= @m12e) then (fi_amount) else (0) end ),0) m12
        , coalesce(sum( case when (fi_in_date >= @h1s and fi_in_date <= @h1e) then (fi_amount) else (0) end ),0) h1
        , coalesce(sum( case when (fi_in_date >= @h2s and fi_in_date <= @h2e) then (fi_amount) else (0) end ),0) h2
        , coalesce(sum( case when (fi_in_date >= @q1s and fi_in_date <= @q1e) then (fi_amount) else (0) end ),0) q1
        , coalesce(sum( case when (fi_in_date >= @q2s and fi_in_date <= @q2e) then (fi_amount) else (0) end ),0) q2
        , coalesce(sum( case when (fi_in_date >= @q3s and fi_in_date <= @q3e) then (fi_amount) else (0) end ),0) q3
        , coalesce(sum( case when (fi_in_date >= @q4s and fi_in_date <= @q4e) then (fi_amount) else (0) end ),0) q4
        , 0 as rate
    from finance_import fi
    where fi_deelted = 0 and (fi_in_date >= @fi_in_date_start and fi_in_date <= @fi_in_date_end )
";

            // Parameter names are built from i + 1, so i = 0 binds "@m1s"/"@m1e" and i = 11 binds
            // "@m12s"/"@m12e", matching the placeholders in the SQL text. The yyyy-MM-dd strings
            // are assigned to Date-typed parameters.
            for (int i = 0; i < 12; i++)
            {
                cmd.Parameters.Add(string.Format("@m{0}s", (i + 1).ToString()), FbDbType.Date).Value   = monthsBudgDate[i, 0];
                cmd.Parameters.Add(string.Format("@m{0}e", (i + 1).ToString()), FbDbType.Date).Value   = monthsBudgDate[i, 1];
            }
            for (int i = 0; i < 4; i++)
            {
                cmd.Parameters.Add(string.Format("@q{0}s", (i + 1).ToString()), FbDbType.Date).Value   = quarterYearsBudg[i, 0];
                cmd.Parameters.Add(string.Format("@q{0}e", (i + 1).ToString()), FbDbType.Date).Value   = quarterYearsBudg[i, 1];
            }
            for (int i = 0; i < 2; i++)
            {
                cmd.Parameters.Add(string.Format("@h{0}s", (i + 1).ToString()), FbDbType.Date).Value   = halfYearsBudgDate[i, 0];
                cmd.Parameters.Add(string.Format("@h{0}e", (i + 1).ToString()), FbDbType.Date).Value   = halfYearsBudgDate[i, 1];
            }


            // These two bounds limit the WHERE clause to the requested year, so each period sum
            // only sees that year's rows.
            cmd.Parameters.Add("@fi_in_date_start", FbDbType.Date).Value    = defDates[0];
            cmd.Parameters.Add("@fi_in_date_end", FbDbType.Date).Value      = defDates[1];
            cmd.Parameters.Add("@year", FbDbType.Date).Value                = yearsBudg;
        
            // Any exception inside this block, including the rethrow from the inner catch, is
            // wrapped again with the database-configuration message prefix.
            try
            {
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                
                // BeginTransaction requires an open connection, so the connection must be open
                // when the preceding helper call returns.
                FbTransaction myTrans   = conn.BeginTransaction();
                cmd.Transaction         = myTrans;
                try
                {
                    // The aggregate query returns a single row, so this loop body runs once,
                    // overwriting the zero defaults.
                    FbDataReader dr     = cmd.ExecuteReader(CommandBehavior.Default);

                    while (dr.Read())
                    {
                        // Each value is converted through its string form before decimal.Parse.
                        // The coalesce in the SQL keeps these columns from being DBNull.
                        fn["m1"] = decimal.Parse(dr["m1"].ToString());
                        fn["m2"] = decimal.Parse(dr["m2"].ToString());
                        fn["m3"] = decimal.Parse(dr["m3"].ToString());
                        fn["m4"] = decimal.Parse(dr["m4"].ToString());
                        fn["m5"] = decimal.Parse(dr["m5"].ToString());
                        fn["m6"] = decimal.Parse(dr["m6"].ToString());
                        fn["m7"] = decimal.Parse(dr["m7"].ToString());
                        fn["m8"] = decimal.Parse(dr["m8"].ToString());
                        fn["m9"] = decimal.Parse(dr["m9"].ToString());
                        fn["m10"] = decimal.Parse(dr["m10"].ToString());
                        fn["m11"] = decimal.Parse(dr["m11"].ToString());
                        fn["m12"] = decimal.Parse(dr["m12"].ToString());
                        fn["h1"] = decimal.Parse(dr["h1"].ToString());
                        fn["h2"] = decimal.Parse(dr["h2"].ToString());
                        fn["q1"] = decimal.Parse(dr["q1"].ToString());
                        fn["q2"] = decimal.Parse(dr["q2"].ToString());
                        fn["q3"] = decimal.Parse(dr["q3"].ToString());
                        fn["q4"] = decimal.Parse(dr["q4"].ToString());
                    }

                    // The commit happens only after all eighteen values are copied. The reader is
                    // closed afterwards, and only on this success path.
                    myTrans.Commit();                                       // 트랜잭션 Commit
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception mye)
                {
                    // On any read or parse failure the transaction is rolled back. The rethrown
                    // exception keeps the original message and carries the original as
                    // InnerException.
                    myTrans.Rollback();
                    throw new Exception(mye.Message, mye);
                }
            }
            catch (Exception ese)
            {
                // The message text comes first, then a newline, then the inner message. Callers
                // see this single exception type whether the failure was in the connection, the
                // query or the parsing.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ese.Message, ese);
            }
            finally
            {
                // Cleanup runs on success and on failure, so the command is always disposed before
                // the connection.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                // The connection is closed only if it is not already closed, then disposed, so
                // each call leaves no connection open.
                if (conn != null)
                {
                    if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            // The table returned always holds exactly the eighteen keys, with values set either by
            // the query or left at 0.00m.
            return fn;
        }


        /// <summary>
        /// Mirrors the income method for expenses, reading fo_amount and fo_out_date from
        /// finance_expense, with the same keys, date bounds, argument rules and exception wrapping.
        /// Changes to period boundaries or key names have to be made in both methods to keep income
        /// and expense results aligned.
        /// </summary>
        protected internal Hashtable mFinance_Statics_MonthOut_Summary(bool defDaySearch, string argYearBudget, string argDefDate_S, string argDefDate_E)
        {


            // As in the income method, only whitespace is rejected here; a non-numeric year fails
            // in int.Parse before the try block.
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

            // Same layout as the income method: each row of an array is an inclusive start and end
            // pair for one period.
            string yearsBudg    = argYearBudget;
            string[] defDates   = { "", "" };
            string[,] halfYearsBudgDate     = new string[2, 2];
            string[,] quarterYearsBudg      = new string[4, 2];
            string[,] monthsBudgDate        = new string[12, 2];

            // 전체 합계 및 월별합계 조회
            if (defDaySearch)        // 일자별 범위 검색
            {
                
                // A true defDaySearch always ends here, after the date check above has passed.
                throw new Exception("지원하지 않습니다.");
                
            }
            else                    // 년, 월별 검색          
            {
                // 일자 할당하기
                DateTime defYearsBudgDate   = new DateTime(int.Parse(yearsBudg.ToString()), 1, 1);

                // For "2023", the year bounds are 2023-01-01 and 2023-12-31, the halves split at
                // 2023-06-30/2023-07-01, and February ends 2023-02-28.
                var yearsBudg_Start         = defYearsBudgDate;
                var yearsBudg_End           = defYearsBudgDate.AddYears(1).AddDays(-1);

                var halfYearsBudg1_Start    = new DateTime(defYearsBudgDate.Year, 1, 1);
                var halfYearsBudg1_End      = halfYearsBudg1_Start.AddMonths(6).AddDays(-1);
                var halfYearsBudg2_Start    = new DateTime(defYearsBudgDate.Year, 7, 1);
                var halfYearsBudg2_End      = halfYearsBudg2_Start.AddMonths(6).AddDays(-1);
                // array 개체로 만들기
                defDates[0]                 = yearsBudg_Start.ToString("yyyy-MM-dd");
                defDates[1]                 = yearsBudg_End.ToString("yyyy-MM-dd");
                halfYearsBudgDate[0, 0]     = halfYearsBudg1_Start.ToString("yyyy-MM-dd");
                halfYearsBudgDate[0, 1]     = halfYearsBudg1_End.ToString("yyyy-MM-dd");
                halfYearsBudgDate[1, 0]     = halfYearsBudg2_Start.ToString("yyyy-MM-dd");
                halfYearsBudgDate[1, 1]     = halfYearsBudg2_End.ToString("yyyy-MM-dd");

                for( int i = 0; i < 4; i++ )
                {
                    var quarterYear_Start   = defYearsBudgDate.AddMonths(i * 3);
                    var quarterYear_End     = quarterYear_Start.AddMonths(3).AddDays(-1);
                    quarterYearsBudg[i, 0]  = quarterYear_Start.ToString("yyyy-MM-dd");
                    quarterYearsBudg[i, 1]  = quarterYear_End.ToString("yyyy-MM-dd");
                }

                for( int i = 0; i < 12; i++ )
                {
                    var monthsBudg_Start    = defYearsBudgDate.AddMonths(i);
                    var monthsBudg_End      = monthsBudg_Start.AddMonths(1).AddDays(-1);
                    monthsBudgDate[i,0]     = monthsBudg_Start.ToString("yyyy-MM-dd");
                    monthsBudgDate[i,1]     = monthsBudg_End.ToString("yyyy-MM-dd");
                }
            }

            Hashtable fn    = new Hashtable();

            fn.Add("m1", 0.00m);
            fn.Add("m2", 0.00m);
            fn.Add("m3", 0.00m);
            fn.Add("m4", 0.00m);
            fn.Add("m5", 0.00m);
            fn.Add("m6", 0.00m);
            fn.Add("m7", 0.00m);
            fn.Add("m8", 0.00m);
            fn.Add("m9", 0.00m);
            fn.Add("m10", 0.00m);
            fn.Add("m11", 0.00m);
            fn.Add("m12", 0.00m);
            fn.Add("h1", 0.00m);
            fn.Add("h2", 0.00m);
            fn.Add("q1", 0.00m);
            fn.Add("q2", 0.00m);
            fn.Add("q3", 0.00m);
            fn.Add("q4", 0.00m);


            // A non-Firebird connection makes conn null here, which fails at CreateCommand outside
            // the try block.
            var conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            var cmd = conn.CreateCommand();


            cmd.CommandType     = System.Data.CommandType.Text;
            // The expense query filters on fo_deelted = 0 and the year range, and sums fo_amount
            // per period with inclusive bounds on fo_out_date. Its column aliases must match the
            // Hashtable keys.
            cmd.CommandText     = @"
    select coalesce(sum(coalesce(fo_amount,0)),0) as total_amount
        , coalesce(sum( case when (fo_out_date >= @m1s and fo_out_date <= @m1e) then (fo_amount) else (0) end ),0) m1
        , coalesce(sum( case when (fo_out_date >= @m2s and fo_out_date <= @m2e) then (fo_amount) else (0) end ),0) m2
        , coalesce(sum( case when (fo_out_date >= @m3s and fo_out_date <= @m3e) then (fo_amount) else (0) end ),0) m3
        , coalesce(sum( case when (fo_out_date >= @m4s and fo_out_date <= @m4e) then (fo_amount) else (0) end ),0) m4
        , coalesce(sum( case when (fo_out_date >= @m5s and fo_out_date <= @m5e) then (fo_amount) else (0) end ),0) m5
        , coalesce(sum( case when (fo_out_date >= @m6s and fo_out_date <= @m6e) then (fo_amount) else (0) end ),0) m6
        , coalesce(sum( case when (fo_out_date >= @m7s and fo_out_date <= @m7e) then (fo_amount) else (0) end ),0) m7
        , coalesce(sum( case when (fo_out_date >= @m8s and fo_out_date <= @m8e) then (fo_amount) else (0) end ),0) m8
        , coalesce(sum( case when (fo_out_date >= @m9s and fo_out_date <= @m9e) then (fo_amount) else (0) end ),0) m9
        , coalesce(sum( case when (fo_out_date >= @m10s and fo_out_date <= @m10e) then (fo_amount) else (0) end ),0) m10
        , coalesce(sum( case when (fo_out_date >= @m11s and fo_out_date <= @m11e) then (fo_amount) else (0) end ),0) m11
        , coalesce(sum( case when (fo_out_date >= @m12s and fo_out_date <= @m12e) then (fo_amount) else (0) end ),0) m12
        , coalesce(sum( case when (fo_out_date >= @h1s and fo_out_date <= @h1e) then (fo_amount) else (0) end ),0) h1
        , coalesce(sum( case when (fo_out_date >= @h2s and fo_out_date <= @h2e) then (fo_amount) else (0) end ),0) h2
        , coalesce(sum( case when (fo_out_date >= @q1s and fo_out_date <= @q1e) then (fo_amount) else (0) end ),0) q1
        , coalesce(sum( case when (fo_out_date >= @q2s and fo_out_date <= @q2e) then (fo_amount) else (0) end ),0) q2
        , coalesce(sum( case when (fo_out_date >= @q3s and fo_out_date <= @q3e) then (fo_amount) else (0) end ),0) q3
        , coalesce(sum( case when (fo_out_date >= @q4s and fo_out_date <= @q4e) then (fo_amount) else (0) end ),0) q4
        , 0 as rate
    from finance_expense fo
    where fo_deelted = 0 and (fo_out_date >= @fo_out_date_start and fo_out_date <= @fo_out_date_end )
";

            // The loops bind "@m1s" through "@m12e", "@q1s" through "@q4e" and "@h1s" through
            // "@h2e", in that order, to the precomputed date strings.
            for (int i = 0; i < 12; i++)
            {
                cmd.Parameters.Add(string.Format("@m{0}s", (i + 1).ToString()), FbDbType.Date).Value   = monthsBudgDate[i, 0];
                cmd.Parameters.Add(string.Format("@m{0}e", (i + 1).ToString()), FbDbType.Date).Value   = monthsBudgDate[i, 1];
            }
            for (int i = 0; i < 4; i++)
            {
                cmd.Parameters.Add(string.Format("@q{0}s", (i + 1).ToString()), FbDbType.Date).Value   = quarterYearsBudg[i, 0];
                cmd.Parameters.Add(string.Format("@q{0}e", (i + 1).ToString()), FbDbType.Date).Value   = quarterYearsBudg[i, 1];
            }
            for (int i = 0; i < 2; i++)
            {
                cmd.Parameters.Add(string.Format("@h{0}s", (i + 1).ToString()), FbDbType.Date).Value   = halfYearsBudgDate[i, 0];
                cmd.Parameters.Add(string.Format("@h{0}e", (i + 1).ToString()), FbDbType.Date).Value   = halfYearsBudgDate[i, 1];
            }


            // These names differ from the income method's bound names and must match the fo_
            // placeholders in this query.
            cmd.Parameters.Add("@fo_out_date_start", FbDbType.Date).Value   = defDates[0];
            cmd.Parameters.Add("@fo_out_date_end", FbDbType.Date).Value     = defDates[1];
            cmd.Parameters.Add("@year", FbDbType.Date).Value                = yearsBudg;
        
            try
            {
                // This helper runs on the new connection before BeginTransaction, which needs the
                // connection open.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                
                FbTransaction myTrans   = conn.BeginTransaction();
                cmd.Transaction         = myTrans;
                try
                {
                    // One aggregate row is expected; each column's value is converted through its
                    // string form into the matching key.
                    FbDataReader dr     = cmd.ExecuteReader(CommandBehavior.Default);
                    
                    while (dr.Read())
                    {
                        fn["m1"] = decimal.Parse(dr["m1"].ToString());
                        fn["m2"] = decimal.Parse(dr["m2"].ToString());
                        fn["m3"] = decimal.Parse(dr["m3"].ToString());
                        fn["m4"] = decimal.Parse(dr["m4"].ToString());
                        fn["m5"] = decimal.Parse(dr["m5"].ToString());
                        fn["m6"] = decimal.Parse(dr["m6"].ToString());
                        fn["m7"] = decimal.Parse(dr["m7"].ToString());
                        fn["m8"] = decimal.Parse(dr["m8"].ToString());
                        fn["m9"] = decimal.Parse(dr["m9"].ToString());
                        fn["m10"] = decimal.Parse(dr["m10"].ToString());
                        fn["m11"] = decimal.Parse(dr["m11"].ToString());
                        fn["m12"] = decimal.Parse(dr["m12"].ToString());
                        fn["h1"] = decimal.Parse(dr["h1"].ToString());
                        fn["h2"] = decimal.Parse(dr["h2"].ToString());
                        fn["q1"] = decimal.Parse(dr["q1"].ToString());
                        fn["q2"] = decimal.Parse(dr["q2"].ToString());
                        fn["q3"] = decimal.Parse(dr["q3"].ToString());
                        fn["q4"] = decimal.Parse(dr["q4"].ToString());
                    }

                    // The commit comes after the values are read; the reader is then closed only
                    // on this success path.
                    myTrans.Commit();                                       // 트랜잭션 Commit
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception mye)
                {
                    // The rollback undoes the read transaction before the original error is
                    // rethrown to the outer catch, which adds the database-configuration prefix.
                    myTrans.Rollback();
                    throw new Exception(mye.Message, mye);
                }
            }
            catch (Exception ese)
            {
                // Parse failures and SQL errors both reach the caller with this same prefixed
                // message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ese.Message, ese);
            }
            finally
            {
                // The command is disposed first and the connection last, on every path out of the
                // try block.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                if (conn != null)
                {
                    if (conn.State != System.Data.ConnectionState.Closed) conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            // The caller receives eighteen decimal values, defaulting to 0.00m for any not set by
            // the read.
            return fn;
        }
        

        #endregion



        /// <summary>
        /// Counts CHRIST_MEMBER rows and appends the result to argDts as a row with TOT_ACCOUNT set
        /// to null and TOT_COUNT set to the count. argDts must already have columns named
        /// TOT_ACCOUNT and TOT_COUNT; otherwise the DataRow indexer throws inside the try block,
        /// and the error comes back wrapped.
        /// </summary>
        protected internal int mChrist_Get_AllMember(DataTable argDts)
        {
            // Nothing below assigns resultInt, so the return value is -1 on success. The count
            // reaches the caller only through argDts.
            int resultInt = -1;

            // Only a null table is rejected; a table without the needed columns gets past this
            // check.
            if (argDts == null)
            {                
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            StringBuilder sbQuery = new StringBuilder();


            // COUNT over CM_SEQ without GROUP BY yields one row, and it is 0 when the table is
            // empty.
            sbQuery.Append(" SELECT null  AS TOT_ACCOUNT, COALESCE( COUNT(CM.CM_SEQ ), 0) AS TOT_COUNT FROM CHRIST_MEMBER CM ");

            // As in the finance methods, the connection comes from dbConDataHelper and must be an
            // FbConnection for CreateCommand to work.
            var connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            var cmd = connection.CreateCommand();


            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = sbQuery.ToString();

            try
            {
                // The connection must be open after this call, because the transaction begins on
                // the next line.
                CommUtility.fClose_mSystem_DbConnect(connection, dbConDataHelper.databaseServerType);

                FbTransaction myTrans   = connection.BeginTransaction();
                cmd.Transaction         = myTrans;
                try
                {
                    // Each call appends one row to argDts without clearing it, so repeated calls
                    // on the same table accumulate rows.
                    FbDataReader dr = cmd.ExecuteReader(CommandBehavior.Default);                    
                    while (dr.Read())
                    {
                        // NewRow takes its schema from argDts, and the row is added only after
                        // both columns are assigned.
                        DataRow newRow      = argDts.NewRow();
                        newRow["TOT_ACCOUNT"]= dr["TOT_ACCOUNT"];
                        newRow["TOT_COUNT"]  = dr["TOT_COUNT"];
                        argDts.Rows.Add(newRow);
                    } 
                    
                    // The transaction commits after the row is appended; the reader is closed
                    // afterwards on this success path.
                    myTrans.Commit();                                       // 트랜잭션 Commit
                    if (!dr.IsClosed)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception mye)
                {
                    // The read is rolled back and rethrown with its own message. A row already
                    // added to argDts stays there, because the DataTable is not part of the
                    // database transaction.
                    myTrans.Rollback();
                    throw new Exception(mye.Message, mye);
                }
            }
            catch (Exception ese)
            {
                // Column-name mismatches in argDts surface here with the same
                // database-configuration prefix as real connection failures.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ese.Message, ese);
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }

                // The connection is closed if still open and then disposed, whether the count
                // succeeded or failed.
                if (connection != null)
                {
                    if (connection.State != System.Data.ConnectionState.Closed) connection.Close();
                    connection.Dispose();
                    connection = null;
                }
            }

            // The result is -1 even when the query succeeds; callers read the count from the row
            // added to argDts.
            return resultInt;
        }

    }
}
