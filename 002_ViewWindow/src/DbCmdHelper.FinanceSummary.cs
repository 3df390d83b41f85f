/*
 * Fills caller-supplied DataTables with income and expense totals read from a Firebird database.
 * There is one method per report shape: per parent account code over a date range, per account
 * name and year, a single grand total, and a month-by-month breakdown per top-level code. Apart
 * from one overload that only forwards its arguments, each method checks the table, builds
 * parameterised SQL, gets a connection from dbConDataHelper and passes it to
 * CommUtility.fClose_mSystem_DbConnect. It then begins a transaction, appends the rows read to the
 * table and commits, and in finally it disposes the command and closes the connection. Rows are
 * added with NewRow, so the table must already define the TOT_ columns, and rows it already holds
 * are kept. Every method returns -1 whenever it does not throw, so results reach the caller only
 * through the table.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace ChurchManager
{
    /// <summary>
    /// @ 내용 : 조직 - 쿼리실행 모듈
    /// </summary>
    public partial class DbCmdHelper
    {
        /// <summary>
        /// 선택된 날짜범주내에서 지출항목에 대한 합계
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal int mFinance_Expense_Summary_PeriodDate(DataTable argDts, DateTime argStartDate, DateTime argEndDate)
        {
            // result is never reassigned, so the method returns -1 whenever it completes; callers
            // read the outcome from argDts.
            int result = -1;

            // The null check runs before a connection is taken, so this exception reaches the
            // caller unwrapped, without the database-settings prefix that the outer catch adds.
            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            // The connection and command are created outside the try, so an exception from these
            // lines propagates as it is and the finally block does not run for it.
            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;

            // The CTE sums in-use, non-deleted expense amounts within the range. It groups them by
            // cd_d1 of the account's christ_code row, so each result row is a total per parent
            // code rather than per account. Expenses whose fo_account matches no code fall into
            // one group with a null cd_d1. The outer query looks up the parent's cd_text as the
            // label and orders by its cd_sort_no. coalesce counts null amounts as 0.
            fbCmd.CommandText = @"
with fo_summary as (
    select sum(coalesce(fo_amount,0)) as total_amount, ccm.cd_d1 as cd_d1
    from finance_expense fo
        left outer join christ_code ccm on (fo.fo_account = ccm.cd_seq)
        left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq )
    where fo_deelted = 0 and fo_used = 1 and ( fo_out_date >= @fo_out_date_start and fo_out_date <= @fo_out_date_end )
    group by ccm.cd_d1
)
select fo.total_amount as tot_amount_sum, cca.cd_text as tot_account
from fo_summary fo
    left outer join christ_code cca on (fo.cd_d1 = cca.cd_seq )
order by cca.cd_sort_no
";

            // Both bounds are sent as yyyy-MM-dd text, so any time of day on the arguments is
            // dropped. Both ends of the range are inclusive because the SQL uses >= and <=.
            fbCmd.Parameters.Add("@fo_out_date_start", FbDbType.Date).Value = argStartDate.ToString("yyyy-MM-dd");
            fbCmd.Parameters.Add("@fo_out_date_end", FbDbType.Date).Value = argEndDate.ToString("yyyy-MM-dd");

            try
            {
                // This call comes before BeginTransaction, which needs an open connection, so
                // fbCon must be open once it returns.
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                // The read runs inside a transaction. If reading or filling the table fails, the
                // inner catch rolls it back and rethrows, and the outer catch then adds its
                // message.
                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        // Only the label and the amount come from the query. TOT_ACCOUNT_SEQ and
                        // TOT_YEAR are set to DBNull because the rows are per parent code and
                        // carry no year.
                        DataRow dr = argDts.NewRow();
                        dr["TOT_ACCOUNT_SEQ"] = DBNull.Value;
                        dr["TOT_ACCOUNT"] = fbDr["tot_account"];
                        dr["TOT_YEAR"] = DBNull.Value;
                        dr["TOT_AMOUNT_SUM"] = fbDr["tot_amount_sum"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;

                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    // The rethrown exception keeps the same message and holds the original as
                    // InnerException.
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including SQL errors and missing table columns,
                // reaches the caller with this database-settings prefix followed by the inner
                // message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // finally runs on success and after every rethrow, so the command and connection
                // are released on each path. The State check skips Close on a connection that is
                // already closed.
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;
        }

        /// <summary>
        /// 선택된 날짜범주내에서 수입항목에 대한 합계
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal int mFinance_Import_Summary_PeriodDate(DataTable argDts, int? argImportType, DateTime argStartDate, DateTime argEndDate)
        {
            // Same flow and row shape as the expense summary, but over finance_import and with an
            // optional import-type filter.
            int result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;

            // The CTE mirrors the expense query, using the same grouping by parent code cd_d1. The
            // import-type test is written as a null check OR an equality, so one statement covers
            // both cases. With a null parameter the first half is true for every row, so all types
            // are summed. With a value, only rows of that fi_import_type pass.
            fbCmd.CommandText = @"
    with fi_summary as (
        select sum(coalesce(fi_amount,0)) as total_amount, ccm.cd_d1 as cd_d1
        from finance_import fi
            left outer join christ_code ccm on (fi.fi_account = ccm.cd_seq)
            left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq )
        where fi_deelted = 0 and fi_used = 1 and (cast(@import_type as integer) is null or fi_import_type = @import_type) and (fi_in_date >= @fi_in_date_start and fi_in_date <= @fi_in_date_end )
        group by ccm.cd_d1
    )
    select fi.total_amount as tot_amount_sum, cca.cd_text as tot_account
    from fi_summary fi
        left outer join christ_code cca on (fi.cd_d1 = cca.cd_seq )
    order by cca.cd_sort_no
";
            // The parameter is always added, even when argImportType is null, because the SQL text
            // uses @import_type in both halves. For example, a null argImportType binds DBNull,
            // the is-null test holds, and every import type is included.
            if (argImportType.HasValue)
            {
                fbCmd.Parameters.Add("@import_type", FbDbType.Integer).Value = argImportType;
            }
            else
            {
                fbCmd.Parameters.Add("@import_type", FbDbType.Integer).Value = DBNull.Value;
            }
            // Same inclusive whole-date range as the expense summary; a time of day on either
            // argument is dropped.
            fbCmd.Parameters.Add("@fi_in_date_start", FbDbType.Date).Value = argStartDate.ToString("yyyy-MM-dd");
            fbCmd.Parameters.Add("@fi_in_date_end", FbDbType.Date).Value = argEndDate.ToString("yyyy-MM-dd");

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        // As in the expense summary, TOT_ACCOUNT_SEQ and TOT_YEAR stay DBNull and
                        // only the label and total are filled.
                        DataRow dr = argDts.NewRow();
                        dr["TOT_ACCOUNT_SEQ"] = DBNull.Value;
                        dr["TOT_ACCOUNT"] = fbDr["tot_account"];
                        dr["TOT_YEAR"] = DBNull.Value;
                        dr["TOT_AMOUNT_SUM"] = fbDr["tot_amount_sum"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;

                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;
        }



        /// <summary>
        /// 년도별, 통계년도별 통계 계정이름, 내림금액, 합계명세서
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argSearchYear">년도 검색 여부</param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal int mFinance_GetSumarry_Year(DataTable argDts, ImportType argImportType, bool argSearchYear, string argFilterYear, string argStartDate, string argEndDate, string argSearchDate)
        {
            int result = -1;

            // Forwards with argIsNotChrist and argSearchChrist both null, which turns the member
            // filter off: the else branch runs and skips the name search because argSearchChrist
            // is null.
            result = mFinance_GetSumarry_Year(argDts, argImportType, argSearchYear, argFilterYear, argStartDate, argEndDate, argSearchDate, null, null);

            return result;
        }

        /// <summary>
        /// 년도별, 통계년도별 통계 계정이름, 내림금액, 합계명세서
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argSearchYear">년도 검색 여부</param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal int mFinance_GetSumarry_Year(DataTable argDts, ImportType argImportType, bool argSearchYear, string argFilterYear, string argStartDate, string argEndDate, string argSearchDate, bool? argIsNotChrist, string argSearchChrist)
        {
            int result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            // sqlParams collects a value for every placeholder the builder appends, and the loop
            // below binds them all. A placeholder appended without a matching entry would make
            // execution fail.
            Dictionary<string, object> sqlParams = new Dictionary<string, object>();

            StringBuilder sqlBd = new StringBuilder();
            // TOT_ACCOUNT_SEQ is a literal NULL, and COALESCE(..., NULL) returns the extracted
            // year unchanged, so TOT_YEAR is null only when FI_IN_DATE is null. Totals are grouped
            // by account name text and year, so a name with entries in two years yields two rows.
            sqlBd.Append(" SELECT NULL AS TOT_ACCOUNT_SEQ, FI.FI_ACCOUNT_NAME AS TOT_ACCOUNT, COALESCE( EXTRACT(YEAR FROM FI.FI_IN_DATE), NULL) AS TOT_YEAR, SUM( COALESCE(FI.FI_AMOUNT,0) ) AS TOT_AMOUNT_SUM ");
            sqlBd.Append(" FROM FINANCE_IMPORT FI ");
            // The member join is used only by the CM_NAME search below. Being an outer join, it
            // keeps entries that have no debtor.
            sqlBd.Append(string.Format(" LEFT OUTER JOIN CHRIST_MEMBER CM ON ( FI.FI_DEBTOR_CM_SEQ = CM.CM_SEQ) "));

            // Exactly one date condition is chosen, in this order: a year match when argSearchYear
            // is true, else an exact date when argSearchDate is non-blank, else an inclusive
            // start-to-end range. For example, argSearchYear false with a blank argSearchDate
            // takes the range branch, so argStartDate and argEndDate must then be non-null because
            // Replace is called on them.
            if (argSearchYear)
            {
                // The import type is written into the SQL as the enum's integer value. The year is
                // bound through @filter_year after single quotes are removed, so argFilterYear
                // must be non-null in this branch.
                sqlBd.Append(string.Format(" WHERE FI.FI_IMPORT_TYPE = {0} AND EXTRACT(YEAR FROM FI.FI_IN_DATE) = @filter_year ", ((int)argImportType).ToString()));
                sqlParams.Add("@filter_year", argFilterYear.Replace("'", ""));
            }
            else if (argSearchDate != null && !string.IsNullOrWhiteSpace(argSearchDate))
            {
                // Only entries whose FI_IN_DATE equals the given date are totalled.
                sqlBd.Append(string.Format(" WHERE FI.FI_IMPORT_TYPE = {0}  AND FI_IN_DATE = @search_date ", ((int)argImportType).ToString().Replace("'", "")));
                sqlParams.Add("@search_date", argSearchDate.Replace("'", ""));
            }
            else
            {
                sqlBd.Append(string.Format(" WHERE FI.FI_IMPORT_TYPE = {0}  AND (FI_IN_DATE >= @start_date AND FI_IN_DATE <= @end_date) ", ((int)argImportType).ToString().Replace("'", "")));
                sqlParams.Add("@start_date", argStartDate.Replace("'", ""));
                sqlParams.Add("@end_date", argEndDate.Replace("'", ""));
            }

            // Deleted rows are excluded in every branch; this condition is appended after
            // whichever WHERE clause was chosen.
            sqlBd.Append(" AND FI.FI_DEELTED = 0 ");

            // When argIsNotChrist is true, only entries with no debtor member are kept and
            // argSearchChrist is ignored. Otherwise the name search applies if argSearchChrist
            // still has text after quotes are removed, so a value made only of quotes adds no
            // filter. CONTAINING is Firebird's case-insensitive substring test, so part of a name
            // matches.
            if (argIsNotChrist.HasValue && argIsNotChrist == true)
            {
                sqlBd.Append(" AND FI.FI_DEBTOR_CM_SEQ IS NULL ");
            }
            else
            {
                if (argSearchChrist != null && !string.IsNullOrEmpty(argSearchChrist.Replace("'", "")))
                {
                    sqlBd.Append(" AND CM.CM_NAME CONTAINING @search_christ ");
                    sqlParams.Add("@search_christ", argSearchChrist.Replace("'", ""));
                }
            }

            sqlBd.Append(" GROUP BY FI.FI_ACCOUNT_NAME, EXTRACT(YEAR FROM FI.FI_IN_DATE) ORDER BY FI.FI_ACCOUNT_NAME ");

            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            fbCmd.CommandText = sqlBd.ToString();

            foreach (KeyValuePair<string, object> sqlParam in sqlParams)
            {
                fbCmd.Parameters.AddWithValue(sqlParam.Key, sqlParam.Value);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        DataRow dr = argDts.NewRow();
                        // All four values come from the query here, so TOT_ACCOUNT_SEQ is the SQL
                        // NULL and TOT_YEAR is the extracted year.
                        dr["TOT_ACCOUNT_SEQ"] = fbDr["TOT_ACCOUNT_SEQ"];
                        dr["TOT_ACCOUNT"] = fbDr["TOT_ACCOUNT"];
                        dr["TOT_YEAR"] = fbDr["TOT_YEAR"];
                        dr["TOT_AMOUNT_SUM"] = fbDr["TOT_AMOUNT_SUM"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;
                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;
        }
        /// <summary>
        /// 전체 합계금액을 구해온다
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argImportType">헌금타입, 재정일지타입 필수값</param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <param name="argAccount"></param>
        /// <returns></returns>
        protected internal int mFinance_GetSumarry_TotalToYear(DataTable argDts, ImportType? argImportType, string argFilterYear, string argStartDate, string argEndDate, string argAccount = null)
        {
            int result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            Dictionary<string, object> sqlParams = new Dictionary<string, object>();

            StringBuilder sqlBd = new StringBuilder();
            // The ungrouped SUM yields one row. When nothing matches, SQL SUM returns NULL, so
            // TOT_AMOUNT_SUM then arrives as DBNull rather than 0.
            sqlBd.Append(" SELECT SUM( COALESCE(EXA.FI_AMOUNT,0)) AS TOT_AMOUNT_SUM ");
            sqlBd.Append(" FROM FINANCE_IMPORT EXA ");
            sqlBd.Append("     LEFT OUTER JOIN ORGANIZATION_MASTER GM ON ( EXA.FI_ORG_SEQ = GM.OM_SEQ AND GM.OM_IS_DELETED_DEPART = 0) ");
            sqlBd.Append(" WHERE EXA.FI_DEELTED = 0 ");

            // A null argImportType adds no type condition, so all import types are totalled.
            if (argImportType != null)
            {
                sqlBd.Append(" AND EXA.FI_IMPORT_TYPE = " + ((int)argImportType).ToString() + " ");
            }

            // Each filter below is added only when its argument is non-blank. With every argument
            // blank, the total covers all non-deleted entries.
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                sqlBd.Append(" AND  EXTRACT( YEAR FROM EXA.FI_IN_DATE ) = @filter_year");
                sqlParams.Add("@filter_year", argFilterYear.Trim().Replace("'", ""));
            }

            // The range is built from whichever bounds are given, and com inserts AND only when a
            // start bound comes before the end bound. A start alone gives AND ( EXA.FI_IN_DATE >=
            // @start_date ), and an end alone gives AND ( EXA.FI_IN_DATE <= @end_date ). With
            // both, the two tests are joined by AND inside one pair of parentheses.
            if (!string.IsNullOrWhiteSpace(argStartDate) || !string.IsNullOrWhiteSpace(argEndDate))
            {
                string com = "";
                sqlBd.Append(" AND ( ");

                if (!string.IsNullOrWhiteSpace(argStartDate))
                {
                    sqlBd.Append("EXA.FI_IN_DATE >= @start_date");
                    sqlParams.Add("@start_date", argStartDate.Trim().Replace("'", ""));
                    com = " AND ";
                }
                if (!string.IsNullOrWhiteSpace(argEndDate))
                {
                    sqlBd.Append(string.Format("{0}EXA.FI_IN_DATE <= @end_date", com));
                    sqlParams.Add("@end_date", argEndDate.Trim().Replace("'", ""));
                }

                sqlBd.Append(" ) ");
            }

            if (argAccount != null && !string.IsNullOrWhiteSpace(argAccount))
            {
                // The account name must match exactly, after trimming and removing single quotes.
                sqlBd.Append(" AND EXA.FI_ACCOUNT_NAME = @account");
                sqlParams.Add("@account", argAccount.Trim().Replace("'", ""));
            }

            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            fbCmd.CommandText = sqlBd.ToString();

            foreach (KeyValuePair<string, object> sqlParam in sqlParams)
            {
                fbCmd.Parameters.AddWithValue(sqlParam.Key, sqlParam.Value);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        DataRow dr = argDts.NewRow();
                        // Only the amount is filled; the other TOT_ columns are DBNull because the
                        // query returns one ungrouped total.
                        dr["TOT_ACCOUNT_SEQ"] = DBNull.Value;
                        dr["TOT_ACCOUNT"] = DBNull.Value;
                        dr["TOT_YEAR"] = DBNull.Value;
                        dr["TOT_AMOUNT_SUM"] = fbDr["TOT_AMOUNT_SUM"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;
                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;

        }

        /// <summary>
        /// 월별 합계 총계를 보여준다.
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argImportType"></param>
        /// <param name="argFilterYear"></param>
        protected internal int mFinance_Get_Sumarry_MonthToYear(DataTable argDts, ImportType? argImportType, string argFilterYear)
        {
            int result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            // The year is trimmed and stripped of quotes once here. The same blank test later
            // decides both whether the SQL gets the @filter_year condition and whether the
            // parameter is bound, so the two checks must stay matched.
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                argFilterYear = argFilterYear.Trim().Replace("'", "");
            }


            StringBuilder sqlBd = new StringBuilder();

            // Each mN column adds an amount only when its month is N and adds 0 otherwise, so m1
            // to m12 split tot_amount_sum by month. For example, 100 in January and 50 in March
            // under one parent code give m1 = 100, m3 = 50, 0 for the other months, and
            // tot_amount_sum = 150. Rows are grouped by parent code cd_d1 and year, so without a
            // year filter a code gets one row per year.
            sqlBd.Append(@"
with cte_sum as (
        select
             ccm.cd_d1 as m_d1, extract(year from fi.fi_in_date) tot_year
            ,sum(coalesce(fi.fi_amount, 0) ) as tot_amount_sum
            ,sum((case extract(month from fi.fi_in_date) when 1 then coalesce(fi.fi_amount,0) else 0 end)) as m1
            ,sum((case extract(month from fi.fi_in_date) when 2 then coalesce(fi.fi_amount,0) else 0 end)) as m2
            ,sum((case extract(month from fi.fi_in_date) when 3 then coalesce(fi.fi_amount,0) else 0 end)) as m3
            ,sum((case extract(month from fi.fi_in_date) when 4 then coalesce(fi.fi_amount,0) else 0 end)) as m4
            ,sum((case extract(month from fi.fi_in_date) when 5 then coalesce(fi.fi_amount,0) else 0 end)) as m5
            ,sum((case extract(month from fi.fi_in_date) when 6 then coalesce(fi.fi_amount,0) else 0 end)) as m6
            ,sum((case extract(month from fi.fi_in_date) when 7 then coalesce(fi.fi_amount,0) else 0 end)) as m7
            ,sum((case extract(month from fi.fi_in_date) when 8 then coalesce(fi.fi_amount,0) else 0 end)) as m8
            ,sum((case extract(month from fi.fi_in_date) when 9 then coalesce(fi.fi_amount,0) else 0 end)) as m9
            ,sum((case extract(month from fi.fi_in_date) when 10 then coalesce(fi.fi_amount,0) else 0 end)) as m10
            ,sum((case extract(month from fi.fi_in_date) when 11 then coalesce(fi.fi_amount,0) else 0 end)) as m11
            ,sum((case extract(month from fi.fi_in_date) when 12 then coalesce(fi.fi_amount,0) else 0 end)) as m12
        from finance_import fi
            left outer join christ_code ccm on (fi.fi_account = ccm.cd_seq)
            left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
        where fi_deelted = 0 and fi_used = 1 ");
            if (argImportType.HasValue)
            {
                // The import type is inlined as its integer value; when argImportType is null,
                // every type is included.
                sqlBd.Append(string.Format(" and fi.fi_import_type = {0} ", ((int)argImportType).ToString()));
            }
            if (!string.IsNullOrWhiteSpace(argFilterYear))
            {
                sqlBd.Append(" and extract(year from fi.fi_in_date) = @filter_year ");
            }

            // The outer query starts from christ_code, not from the sums. Every non-deleted code
            // at tree depth 1, or with no depth, is listed. Codes without entries still appear,
            // with zeros from coalesce and a null tot_year.
            sqlBd.Append(@"
        group by ccm.cd_d1, extract(year from fi.fi_in_date)
    )

select a.cd_seq tot_account_seq, a.cd_text tot_account, b.tot_year tot_year, coalesce(b.tot_amount_sum,0) tot_amount_sum, 
    coalesce(b.m1,0) m1, coalesce(b.m2,0) m2, coalesce(b.m3,0) m3, coalesce(b.m4,0) m4, coalesce(b.m5,0) m5, coalesce(b.m6,0) m6, coalesce(b.m7,0) m7,
    coalesce(b.m8,0) m8, coalesce(b.m9,0) m9, coalesce(b.m10,0) m10, coalesce(b.m11,0) m11, coalesce(b.m12,0) m12
from christ_code a
    left join cte_sum b on (a.cd_seq =  b.m_d1) 
where a.cd_deleted = 0 and (a.cd_tree_depth is null or a.cd_tree_depth = 1) ");

            // For Income and Offering the code list is narrowed by a fixed cd_cdd_fk value. Any
            // other type, or a null type, adds no such filter, so codes of every group are listed.
            if (argImportType == ImportType.Income && argImportType.HasValue)
            {
                sqlBd.Append(" and  a.cd_cdd_fk = 28");
            }
            else if (argImportType == ImportType.Offering && argImportType.HasValue)
            {
                sqlBd.Append(" and a.cd_cdd_fk = 18 ");
            }

            sqlBd.Append(" order by a.cd_sort_no ");

            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            fbCmd.CommandText = sqlBd.ToString();

            // Bound only under the same condition that added the placeholder above.
            if (!string.IsNullOrWhiteSpace(argFilterYear))
            {
                fbCmd.Parameters.AddWithValue("@filter_year", argFilterYear);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        // argDts must also define columns m1 through m12. If one is missing, the
                        // indexer throws inside the inner try, the transaction is rolled back and
                        // the error is rethrown.
                        DataRow dr = argDts.NewRow();
                        dr["TOT_ACCOUNT_SEQ"] = fbDr["tot_account_seq"];
                        dr["TOT_ACCOUNT"] = fbDr["tot_account"];
                        dr["TOT_YEAR"] = fbDr["tot_year"];
                        dr["TOT_AMOUNT_SUM"] = fbDr["tot_amount_sum"];
                        dr["m1"] = fbDr["m1"];
                        dr["m2"] = fbDr["m2"];
                        dr["m3"] = fbDr["m3"];
                        dr["m4"] = fbDr["m4"];
                        dr["m5"] = fbDr["m5"];
                        dr["m6"] = fbDr["m6"];
                        dr["m7"] = fbDr["m7"];
                        dr["m8"] = fbDr["m8"];
                        dr["m9"] = fbDr["m9"];
                        dr["m10"] = fbDr["m10"];
                        dr["m11"] = fbDr["m11"];
                        dr["m12"] = fbDr["m12"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;

                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;
        }

        /// <summary>
        /// 년도별, 통계년도별 통계 계정이름, 내림금액, 합계명세서
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal int mFinance_OutSumarry_Year(DataTable argDts, string argFilterYear, string argStartDate, string argEndDate)
        {
            int result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            Dictionary<string, object> sqlParams = new Dictionary<string, object>();

            StringBuilder sqlBd = new StringBuilder();
            // Reads expenses directly rather than through christ_code, so TOT_ACCOUNT_SEQ is the
            // stored FO_ACCOUNT and TOT_ACCOUNT is the stored FO_ACCOUNT_NAME. Totals are grouped
            // per year, account and name, so one FO_ACCOUNT stored under two names gives two rows.
            sqlBd.Append(" SELECT FO_ACCOUNT AS TOT_ACCOUNT_SEQ, FO_ACCOUNT_NAME AS TOT_ACCOUNT, EXTRACT(YEAR FROM FO_OUT_DATE) as TOT_YEAR, SUM( COALESCE(FO_AMOUNT, 0) ) AS TOT_AMOUNT_SUM ");
            sqlBd.Append(" FROM FINANCE_EXPENSE WHERE FO_DEELTED = 0 ");

            // The year filter and the date bounds can be combined. Each is added only when
            // non-blank, and the bounds follow the same com pattern as the grand-total method.
            if (!string.IsNullOrWhiteSpace(argFilterYear))
            {
                sqlBd.Append("AND   EXTRACT(YEAR FROM FO_OUT_DATE) = @filter_year");
                sqlParams.Add("@filter_year", argFilterYear.Trim().Replace("'", ""));
            }

            if (!string.IsNullOrWhiteSpace(argStartDate) || !string.IsNullOrWhiteSpace(argEndDate))
            {
                string com = "";
                sqlBd.Append(" AND ( ");

                if (!string.IsNullOrWhiteSpace(argStartDate))
                {
                    sqlBd.Append("FO_OUT_DATE >= @start_date");
                    sqlParams.Add("@start_date", argStartDate.Trim().Replace("'", ""));
                    com = " AND ";
                }
                if (!string.IsNullOrWhiteSpace(argEndDate))
                {
                    sqlBd.Append(string.Format("{0}FO_OUT_DATE <= @end_date", com));
                    sqlParams.Add("@end_date", argEndDate.Trim().Replace("'", ""));
                }

                sqlBd.Append(" ) ");
            }

            // Grouping includes the year, so a range that spans years yields one row per account
            // and year, ordered by name.
            sqlBd.Append(" GROUP BY EXTRACT(YEAR FROM FO_OUT_DATE), FO_ACCOUNT, FO_ACCOUNT_NAME ORDER BY FO_ACCOUNT_NAME ");

            FbConnection fbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            fbCmd.CommandText = sqlBd.ToString();

            foreach (KeyValuePair<string, object> sqlParam in sqlParams)
            {
                fbCmd.Parameters.AddWithValue(sqlParam.Key, sqlParam.Value);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    FbDataReader fbDr = fbCmd.ExecuteReader(CommandBehavior.Default);

                    while (fbDr.Read())
                    {
                        DataRow dr = argDts.NewRow();
                        // All four columns come from the query here, including the account key.
                        dr["TOT_ACCOUNT_SEQ"] = fbDr["TOT_ACCOUNT_SEQ"];
                        dr["TOT_ACCOUNT"] = fbDr["TOT_ACCOUNT"];
                        dr["TOT_YEAR"] = fbDr["TOT_YEAR"];
                        dr["TOT_AMOUNT_SUM"] = fbDr["TOT_AMOUNT_SUM"];
                        argDts.Rows.Add(dr);
                    }

                    fbTran.Commit();

                    if (!fbDr.IsClosed)
                    {
                        fbDr.Close();
                        fbDr.Dispose();
                        fbDr = null;
                    }
                }
                catch (Exception exInner)
                {
                    fbTran.Rollback();
                    throw new Exception(exInner.Message, exInner);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }

                if (fbCon != null) // 접속을 끊는다.
                {
                    if (fbCon.State != ConnectionState.Closed)
                    {
                        fbCon.Close();
                    }
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return result;
        }
    }
}
