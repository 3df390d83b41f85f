/*
 * Builds and runs read-only Firebird aggregate queries over the FINANCE_EXPENSE table and copies
 * each result row into a caller-supplied DataTable whose columns must already exist. Every query
 * method follows the same path. It rejects a null table, then builds SQL text and a matching
 * FbParameter list from whichever optional filters are non-blank. It runs the command on a
 * connection from dbConDataHelper inside a transaction that is committed after reading, and
 * disposes the command and connection in finally. Errors are rethrown wrapped, so callers see the
 * database message behind a fixed Korean prefix, and the query methods return -1 on every path
 * that does not throw, leaving argDts as the only output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using System.Data.SqlTypes;
using System.Data.Common;

using System.Windows;
using System.Windows.Controls;

using FirebirdSql.Data.FirebirdClient;


namespace ChurchManager
{

    /// <summary>
    /// DB 관련 쿼리, 데이터 등의 함수를 묶은 클래스
    /// </summary>
    public partial class DbCmdHelper
    {

        #region 재정


        #region 장부/보고서관련

        /// <summary>
        /// Sums non-deleted expense amounts per FO_ACCOUNT_NAME, optionally limited to one exact
        /// out date and/or an inclusive start–end range, and appends one row per account whose sum
        /// is nonzero; argDts must already have TOT_DEPTH_NX, TOT_DEPTH, TOT_ACCOUNT_SEQ,
        /// TOT_ACCOUNT, TOT_YEAR and TOT_AMOUNT_SUM columns.
        /// </summary>
        protected internal Int32 mFinance_OutSumarry_AccountToDate(DataTable argDts, string argFilterYear, string argSearchDate, string argStartDate, string argEndDate)
        {
            // Never reassigned, so the method returns -1 whenever it does not throw; the rows
            // added to argDts carry the result.
            Int32 result = -1;

            // Checked before any SQL is built or a connection is taken, so this exception is not
            // wrapped by the database-error handlers below.
            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }


            StringBuilder bld = new StringBuilder();
            List<FbParameter> prms = new List<FbParameter>();
            // The NULL columns give every row TOT_DEPTH, TOT_ACCOUNT_SEQ and TOT_YEAR so the copy
            // loop can read them by name; COALESCE shows a null account name as an empty string.
            bld.Append(" SELECT NULL AS TOT_DEPTH, NULL AS TOT_ACCOUNT_SEQ,  COALESCE(EXA.FO_ACCOUNT_NAME,'') AS TOT_ACCOUNT, NULL AS TOT_YEAR, SUM( COALESCE(EXA.FO_AMOUNT,0)) AS TOT_AMOUNT_SUM   ");
            bld.Append(" FROM FINANCE_EXPENSE EXA WHERE EXA.FO_DEELTED = 0 ");

            // The base WHERE already holds the deleted-flag test, so each optional filter group is
            // joined to it with AND.
            string sbWhere = " AND ";

            if (!string.IsNullOrWhiteSpace(argSearchDate) || !string.IsNullOrWhiteSpace(argSearchDate))
            {
                // An exact-date group; if a range is also given, both groups are ANDed, so the
                // date must also fall inside the range.
                bld.Append(sbWhere + " ( ");
                bld.Append("EXA.FO_OUT_DATE = @SEARCH_DATE");
                // Values are trimmed and stripped of apostrophes before binding, e.g. " 'abc' " is
                // bound as "abc".
                prms.Add(new FbParameter("@SEARCH_DATE", argSearchDate.Trim().Replace("'", "")));

                bld.Append(" ) ");

                sbWhere = " AND ";
            }


            // Either bound may be given alone: with only an end date the group is (
            // EXA.FO_OUT_DATE <= @END_DATE ); with both it is ( >= start AND <= end ), both
            // inclusive.
            if (!string.IsNullOrWhiteSpace(argStartDate) || !string.IsNullOrWhiteSpace(argEndDate))
            {
                string sbWhereSub = "";
                bld.Append(sbWhere + " ( ");
                if (!string.IsNullOrWhiteSpace(argStartDate))
                {
                    bld.Append("EXA.FO_OUT_DATE >= @START_DATE");
                    prms.Add(new FbParameter("@START_DATE", argStartDate.Trim().Replace("'", "")));
                    // Set only after the start bound is written, so the end bound gets a leading
                    // AND only when something precedes it inside the parentheses.
                    sbWhereSub = " AND ";
                }
                if (!string.IsNullOrWhiteSpace(argEndDate))
                {
                    bld.Append(string.Format("{0}EXA.FO_OUT_DATE <= @END_DATE", sbWhereSub));
                    prms.Add(new FbParameter("@END_DATE", argEndDate.Trim().Replace("'", "")));
                }
                bld.Append(" ) ");
            }


            // Grouping uses the raw name, so all null-named expenses form one group shown with an
            // empty account name; rows come back ordered by account name.
            bld.Append(" GROUP BY  EXA.FO_ACCOUNT_NAME  ORDER BY EXA.FO_ACCOUNT_NAME ");

            // If the helper's connection is not an FbConnection, oConn is null and CreateCommand
            // throws here, outside the try blocks.
            FbConnection oConn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand oComm = oConn.CreateCommand();

            oComm.CommandType = CommandType.Text;
            oComm.CommandText = bld.ToString();
            // Every placeholder appended to the text has its parameter in prms, added in the same
            // branch, so text and parameters stay in step.
            oComm.Parameters.AddRange(prms.ToArray());

            try
            {
                // Called on the connection before the transaction is begun; BeginTransaction on an
                // FbConnection requires it to be open.
                CommUtility.fClose_mSystem_DbConnect(oConn, this.dbConDataHelper.databaseServerType);
                // The read runs inside this transaction; it is committed after the loop and rolled
                // back if reading or copying a row throws.
                FbTransaction trans = oConn.BeginTransaction();
                oComm.Transaction = trans;

                try
                {
                    FbDataReader reader = oComm.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                        // Rows whose sum is null or whose text form is exactly "0" are skipped, so
                        // accounts with no net amount do not appear.
                        if (reader["TOT_AMOUNT_SUM"] != DBNull.Value
                            && reader["TOT_AMOUNT_SUM"] != null
                            && reader["TOT_AMOUNT_SUM"].ToString() != "0"
                            )
                        {
                            DataRow oRow = argDts.NewRow();
                            // Display indentation: a null, blank, 0 or 1 depth maps to 0, any
                            // other depth d to d*4, e.g. depth 3 gives 12; int.Parse throws on
                            // non-integer text, and that error is wrapped below.
                            if(reader["TOT_DEPTH"] == null
                                || reader["TOT_DEPTH"] == DBNull.Value
                                || string.IsNullOrWhiteSpace(reader["TOT_DEPTH"].ToString())
                                || reader["TOT_DEPTH"].ToString() == "0"
                                || reader["TOT_DEPTH"].ToString() == "1"
                                )
                                oRow["TOT_DEPTH_NX"] = ( 0);
                            else
                            {
                                oRow["TOT_DEPTH_NX"] = (int.Parse(reader["TOT_DEPTH"].ToString()) * 4);
                            }
                            

                            
                            // Copied as-is, so the NULL placeholder columns arrive in the table as
                            // DBNull.
                            oRow["TOT_DEPTH"] = reader["TOT_DEPTH"];
                            oRow["TOT_ACCOUNT_SEQ"] = reader["TOT_ACCOUNT_SEQ"];
                            oRow["TOT_ACCOUNT"] = reader["TOT_ACCOUNT"];
                            oRow["TOT_YEAR"] = reader["TOT_YEAR"];
                            oRow["TOT_AMOUNT_SUM"] = reader["TOT_AMOUNT_SUM"];

                            // Each row joins the caller's table at once, so rows added before a
                            // later failure stay in argDts even though the exception propagates.
                            argDts.Rows.Add(oRow);

                        }

                    }
                    // The query only reads, so the commit just ends the transaction; the reader is
                    // closed afterwards.
                    trans.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception exTrans)
                {
                    // Ends the transaction on failure; the original exception is kept as
                    // InnerException of the rethrown one.
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
            }
            catch (Exception ex)
            {
                // Also catches the rethrown transaction error, so a read failure reaches the
                // caller wrapped twice with the prefix message in front.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (oComm != null)
                {
                    oComm.Dispose();
                    oComm = null;
                }
                if (oConn != null)
                {
                    // Closes on every path, including when an exception left the connection open.
                    if (oConn.State != ConnectionState.Closed) oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return result;
        }


        /// <summary>
        /// 총계 부서별 년도별 검색 쿼리
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <param name="argOrganSeq"></param>
        /// <returns></returns>
        protected internal Int32 mFinance_Out_Depart_Sumarry_TotalToYear(DataTable argDts, string argOrganType, string argFilterYear
            , string argStartDate, string argEndDate, string argOrganSeq)
        {
            Int32 result = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }


            // Starts from the organization table and left-joins expenses, so a matching
            // organization with no expenses still counts toward its group, adding 0 through
            // COALESCE.
            StringBuilder bld = new StringBuilder();
            List<FbParameter> prms = new List<FbParameter>();
            bld.Append(" SELECT SUM( COALESCE(EXA.FO_AMOUNT,0)) AS TOT_AMOUNT_SUM ");
            bld.Append(" FROM ORGANIZATION_MASTER GM ");
            // The deleted-expense test and the date bounds sit inside this ON clause; in WHERE
            // they would drop organizations with no matching expenses instead of counting them as
            // 0.
            bld.Append("     LEFT OUTER JOIN FINANCE_EXPENSE EXA ON ( GM.OM_SEQ = EXA.FO_ORG_SEQ AND EXA.FO_DEELTED = 0 ");            

            if (!string.IsNullOrWhiteSpace(argStartDate) || !string.IsNullOrWhiteSpace(argEndDate))
            {
                string sbWhereSub = "";
                // This AND ( continues the ON condition, not a WHERE clause.
                bld.Append(" AND ( ");
                if (!string.IsNullOrWhiteSpace(argStartDate))
                {
                    bld.Append("EXA.FO_OUT_DATE >= @START_DATE");
                    prms.Add(new FbParameter("@START_DATE", argStartDate.Trim().Replace("'", "")));
                    sbWhereSub = " AND ";
                }
                if (!string.IsNullOrWhiteSpace(argEndDate))
                {
                    bld.Append(string.Format("{0}EXA.FO_OUT_DATE <= @END_DATE", sbWhereSub));
                    prms.Add(new FbParameter("@END_DATE", argEndDate.Trim().Replace("'", "")));
                }
                bld.Append(" ) ");
            }
            // Closes the ON clause opened with the join; it must come after the optional date
            // group so that group stays inside the join.
            bld.Append(" ) ");

            // Organization-side filters go into WHERE; each one is added only when its argument is
            // non-blank.
            bld.Append(" WHERE GM.OM_IS_DELETED_DEPART = 0 ");

            if (argOrganType != null && !string.IsNullOrWhiteSpace(argOrganType))
            {
                bld.Append(" AND GM.OM_GROUP_CD_FK = @ORGAN_TYPE");
                prms.Add(new FbParameter("@ORGAN_TYPE", argOrganType.Trim().Replace("'", "")));
            }
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                bld.Append(" AND GM.OM_YEAR = @FILTER_YEAR");
                prms.Add(new FbParameter("@FILTER_YEAR", argFilterYear.Trim().Replace("'", "")));
            }
            if (argOrganSeq != null && !string.IsNullOrWhiteSpace(argOrganSeq))
            {
                bld.Append(" AND GM.OM_SEQ = @ORGAN_SEQ");
                prms.Add(new FbParameter("@ORGAN_SEQ", argOrganSeq.Trim().Replace("'", "")));
            }


            // One row per OM_YEAR among the matching organizations; the year is not selected, so
            // each row carries only the amount, and with argFilterYear set there is at most one
            // row.
            bld.Append(" GROUP BY GM.OM_YEAR ");
            FbConnection oConn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand oComm = oConn.CreateCommand();

            oComm.CommandType = CommandType.Text;
            oComm.CommandText = bld.ToString();
            oComm.Parameters.AddRange(prms.ToArray());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(oConn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = oConn.BeginTransaction();
                oComm.Transaction = trans;

                try
                {
                    FbDataReader reader = oComm.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                        // Only TOT_AMOUNT_SUM comes from the query; the other three columns are
                        // set to DBNull explicitly.
                        DataRow oRow = argDts.NewRow();
                        oRow["TOT_ACCOUNT_SEQ"] = System.DBNull.Value;
                        oRow["TOT_ACCOUNT"] = System.DBNull.Value;
                        oRow["TOT_YEAR"] = System.DBNull.Value;
                        oRow["TOT_AMOUNT_SUM"] = reader["TOT_AMOUNT_SUM"];

                        argDts.Rows.Add(oRow);
                    }
                    trans.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (oComm != null)
                {
                    oComm.Dispose();
                    oComm = null;
                }
                if (oConn != null)
                {
                    if (oConn.State != ConnectionState.Closed) oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return result;
        }


        /// <summary>
        /// 총계 년도별 검색 쿼리
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <returns></returns>
        protected internal Int32 mFinance_Out_Sumarry_TotalToYear(DataTable argDts, string argFilterYear
            , string argStartDate, string argEndDate, string argAccountName1 = null)
        {
            Int32 result = -1;


            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }


            // One aggregate with no GROUP BY, so the query returns exactly one row; when no
            // expense matches, SUM yields null and TOT_AMOUNT_SUM is stored as DBNull.
            StringBuilder bld = new StringBuilder();
            List<FbParameter> prms = new List<FbParameter>();
            bld.Append(" SELECT SUM( COALESCE(EXA.FO_AMOUNT,0)) AS TOT_AMOUNT_SUM ");
            bld.Append(" FROM FINANCE_EXPENSE EXA ");
            bld.Append("     LEFT OUTER JOIN ORGANIZATION_MASTER GM ON ( EXA.FO_ORG_SEQ = GM.OM_SEQ AND GM.OM_IS_DELETED_DEPART = 0) ");
            bld.Append(" WHERE EXA.FO_DEELTED = 0 ");

            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                // The year comes from each expense's out date: a filter value N keeps only
                // expenses dated in year N, and if a range is also given both must hold.
                bld.Append(" AND  EXTRACT( YEAR FROM EXA.FO_OUT_DATE ) = @FILTER_YEAR");
                prms.Add(new FbParameter("@FILTER_YEAR", argFilterYear.Trim().Replace("'", "")));
            }

            if (!string.IsNullOrWhiteSpace(argStartDate) || !string.IsNullOrWhiteSpace(argEndDate))
            {
                string sbWhereSub = "";
                bld.Append(" AND ( ");
                if (!string.IsNullOrWhiteSpace(argStartDate))
                {
                    bld.Append("EXA.FO_OUT_DATE >= @START_DATE");
                    prms.Add(new FbParameter("@START_DATE", argStartDate.Trim().Replace("'", "")));
                    sbWhereSub = " AND ";
                }
                if (!string.IsNullOrWhiteSpace(argEndDate))
                {
                    bld.Append(string.Format("{0}EXA.FO_OUT_DATE <= @END_DATE", sbWhereSub));
                    prms.Add(new FbParameter("@END_DATE", argEndDate.Trim().Replace("'", "")));
                }
                bld.Append(" ) ");
            }

            // The emptiness test uses the trimmed, apostrophe-stripped value, so an argument made
            // only of apostrophes and spaces adds no filter.
            if (argAccountName1 != null && !string.IsNullOrWhiteSpace(argAccountName1.Trim().Replace("'", "")))
            {
                bld.Append(" AND  EXA.FO_ACCOUNT_NAME = @ACCOUNT_NAME");
                prms.Add(new FbParameter("@ACCOUNT_NAME", argAccountName1.Trim().Replace("'", "")));
            }
            FbConnection oConn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand oComm = oConn.CreateCommand();

            oComm.CommandType = CommandType.Text;
            oComm.CommandText = bld.ToString();
            oComm.Parameters.AddRange(prms.ToArray());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(oConn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = oConn.BeginTransaction();
                oComm.Transaction = trans;

                try
                {
                    FbDataReader reader = oComm.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                        DataRow oRow = argDts.NewRow();
                        oRow["TOT_ACCOUNT_SEQ"] = System.DBNull.Value;
                        oRow["TOT_ACCOUNT"] = System.DBNull.Value;
                        oRow["TOT_YEAR"] = System.DBNull.Value;
                        oRow["TOT_AMOUNT_SUM"] = reader["TOT_AMOUNT_SUM"];

                        argDts.Rows.Add(oRow);
                    }
                    trans.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (oComm != null)
                {
                    oComm.Dispose();
                    oComm = null;
                }
                if (oConn != null)
                {
                    if (oConn.State != ConnectionState.Closed) oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return result;
        }


        /// <summary>
        /// 월 합계 년도별 조회 쿼리
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argFilterYear"></param>
        /// <returns></returns>
        protected internal Int32 mFinance_Out_Sumarry_MonthToYear(DataTable argDts, string argFilterYear)
        {
            Int32 result = -1;


            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            // Cleaned once here and bound as-is below; a null or blank value skips the year
            // filter.
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                argFilterYear = argFilterYear.Trim().Replace("'", "");
            }

            StringBuilder bld = new StringBuilder();
            List<FbParameter> prms = new List<FbParameter>();

            // The CTE sums used, non-deleted expenses per top-level code cd_d1 of the expense's
            // account code and per year, and splits each sum into twelve month columns with CASE,
            // e.g. an expense of 100 dated in March adds 100 to m3 and to tot_amount_sum for its
            // group.
            bld.Append(@"

with cte_sum as (
        select
             ccm.cd_d1 as m_d1, extract(year from fo.fo_out_date) tot_year
            ,sum(coalesce(fo.fo_amount, 0) ) as tot_amount_sum
            ,sum((case extract(month from fo.fo_out_date) when 1 then coalesce(fo.fo_amount,0) else 0 end)) as m1
            ,sum((case extract(month from fo.fo_out_date) when 2 then coalesce(fo.fo_amount,0) else 0 end)) as m2
            ,sum((case extract(month from fo.fo_out_date) when 3 then coalesce(fo.fo_amount,0) else 0 end)) as m3
            ,sum((case extract(month from fo.fo_out_date) when 4 then coalesce(fo.fo_amount,0) else 0 end)) as m4
            ,sum((case extract(month from fo.fo_out_date) when 5 then coalesce(fo.fo_amount,0) else 0 end)) as m5
            ,sum((case extract(month from fo.fo_out_date) when 6 then coalesce(fo.fo_amount,0) else 0 end)) as m6
            ,sum((case extract(month from fo.fo_out_date) when 7 then coalesce(fo.fo_amount,0) else 0 end)) as m7
            ,sum((case extract(month from fo.fo_out_date) when 8 then coalesce(fo.fo_amount,0) else 0 end)) as m8
            ,sum((case extract(month from fo.fo_out_date) when 9 then coalesce(fo.fo_amount,0) else 0 end)) as m9
            ,sum((case extract(month from fo.fo_out_date) when 10 then coalesce(fo.fo_amount,0) else 0 end)) as m10
            ,sum((case extract(month from fo.fo_out_date) when 11 then coalesce(fo.fo_amount,0) else 0 end)) as m11
            ,sum((case extract(month from fo.fo_out_date) when 12 then coalesce(fo.fo_amount,0) else 0 end)) as m12
        from finance_expense fo
            left outer join christ_code ccm on (fo.fo_account = ccm.cd_seq)
            left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
        where fo_deelted = 0 and fo_used = 1 ");

            if (!string.IsNullOrWhiteSpace(argFilterYear))
            {
                // Appended before the GROUP BY text that follows, so it stays in the CTE's WHERE.
                bld.Append(" and extract(year from fo.fo_out_date)= @FILTER_YEAR ");
                prms.Add(new FbParameter("@FILTER_YEAR", argFilterYear));
            }

            // The outer query lists every non-deleted code with cd_cdd_fk = 20 at depth 1 or null
            // and left-joins the sums, so codes without expenses still appear with zero amounts
            // and a null year; without a year filter, a code with expenses in two years yields two
            // rows. Rows follow cd_sort_no.
            bld.Append(@"
        group by ccm.cd_d1, extract(year from fo.fo_out_date)
    )

select a.cd_seq tot_account_seq, a.cd_text tot_account, b.tot_year tot_year, coalesce(b.tot_amount_sum,0) tot_amount_sum, 
    coalesce(b.m1,0) m1, coalesce(b.m2,0) m2, coalesce(b.m3,0) m3, coalesce(b.m4,0) m4, coalesce(b.m5,0) m5, coalesce(b.m6,0) m6, coalesce(b.m7,0) m7,
    coalesce(b.m8,0) m8, coalesce(b.m9,0) m9, coalesce(b.m10,0) m10, coalesce(b.m11,0) m11, coalesce(b.m12,0) m12
from christ_code a
    left join cte_sum b on (a.cd_seq =  b.m_d1)
where a.cd_deleted = 0 and a.cd_cdd_fk = 20 and (a.cd_tree_depth is null or a.cd_tree_depth = 1) 
order by a.cd_sort_no ");



            FbConnection oConn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand oComm = oConn.CreateCommand();

            oComm.CommandType = CommandType.Text;
            oComm.CommandText = bld.ToString();
            oComm.Parameters.AddRange(prms.ToArray());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(oConn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = oConn.BeginTransaction();
                oComm.Transaction = trans;

                try
                {
                    FbDataReader reader = oComm.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                        DataRow oRow = argDts.NewRow(); 
                        // This table uses OM_YEAR and FO_ACCOUNT_NAME instead of the TOT_* names
                        // used elsewhere; a missing column makes the indexer throw, and that error
                        // is wrapped like a database error.
                        oRow["OM_YEAR"] = reader["tot_year"];
                        oRow["FO_ACCOUNT_NAME"] = reader["tot_account"];
                        oRow["TOT_AMOUNT_SUM"] = reader["tot_amount_sum"];
						oRow["m1"] = reader["m1"];
						oRow["m2"] = reader["m2"];
						oRow["m3"] = reader["m3"];
						oRow["m4"] = reader["m4"];
						oRow["m5"] = reader["m5"];
						oRow["m6"] = reader["m6"];
						oRow["m7"] = reader["m7"];
						oRow["m8"] = reader["m8"];
						oRow["m9"] = reader["m9"];
						oRow["m10"] = reader["m10"];
						oRow["m11"] = reader["m11"];
						oRow["m12"] = reader["m12"];

						argDts.Rows.Add(oRow);
                        
                    }
                    trans.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (oComm != null)
                {
                    oComm.Dispose();
                    oComm = null;
                }
                if (oConn != null)
                {
                    if (oConn.State != ConnectionState.Closed) oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return result;
        }


        /// <summary>
        /// 회계 부서별 년도별 검색 쿼리
        /// </summary>
        /// <param name="argDts"></param>
        /// <param name="argFilterYear"></param>
        /// <param name="argStartDate"></param>
        /// <param name="argEndDate"></param>
        /// <param name="argOrganSeq"></param>
        /// <returns></returns>
        protected internal Int32 mFinance_Out_Sumarry_AccountToYear(DataTable argDts, string argOrganType, string argFilterYear
            , string argStartDate, string argEndDate, string argOrganSeq
            , bool? argIsOrganPay, bool? argIsOrgNone)
        {
            Int32 result = -1;


            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }
            // Trimmed and stripped once; the cleaned value is both tested and bound below.
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                argFilterYear = argFilterYear.Trim().Replace("'", "");
            }


            StringBuilder bld = new StringBuilder();
            List<FbParameter> prms = new List<FbParameter>();
            // TOT_ACCOUNT_SEQ receives FO_ORG_SEQ, the expense's organization sequence, and
            // TOT_ACCOUNT receives the account name.
            bld.Append(" SELECT EXA.FO_ORG_SEQ AS TOT_ACCOUNT_SEQ,EXA.FO_ACCOUNT_NAME AS TOT_ACCOUNT,EXTRACT( YEAR FROM EXA.FO_OUT_DATE ) AS TOT_YEAR,SUM( COALESCE(EXA.FO_AMOUNT,0)) AS TOT_AMOUNT_SUM ");
            // Every filter below is ANDed directly onto this WHERE; each date bound is its own
            // condition, so no grouping parentheses are needed.
            bld.Append(" FROM FINANCE_EXPENSE EXA WHERE EXA.FO_DEELTED = 0");
            if (argFilterYear != null && !string.IsNullOrWhiteSpace(argFilterYear))
            {
                bld.Append("  AND EXTRACT( YEAR FROM EXA.FO_OUT_DATE ) = @FILTER_YEAR ");
                prms.Add(new FbParameter("@FILTER_YEAR", argFilterYear));
            }


            // argOrganSeq and argOrganType both narrow on FO_ORG_SEQ; if both are given, an
            // expense must match both.
            if (argOrganSeq != null && !string.IsNullOrWhiteSpace(argOrganSeq))
            {
                argOrganSeq = argOrganSeq.Trim().Replace("'", "");
                bld.Append(" AND EXA.FO_ORG_SEQ = @ORGAN_SEQ ");
                prms.Add(new FbParameter("@ORGAN_SEQ", argOrganSeq));
            }
            if (argOrganType != null && !string.IsNullOrWhiteSpace(argOrganType))
            {
                // Organization type is matched through an IN subquery rather than a join, so
                // expense rows are not repeated per organization row.
                bld.Append(" AND EXA.FO_ORG_SEQ IN ( SELECT GM.OM_SEQ FROM ORGANIZATION_MASTER GM WHERE GM.OM_GROUP_CD_FK = @ORGAN_TYPE ) ");
                prms.Add(new FbParameter("@ORGAN_TYPE", argOrganType.Trim().Replace("'", "")));
            }
            if (!string.IsNullOrWhiteSpace(argStartDate))
            {
                bld.Append(" AND EXA.FO_OUT_DATE >= @START_DATE ");
                prms.Add(new FbParameter("@START_DATE", argStartDate.Trim().Replace("'", "")));
            }
            if (!string.IsNullOrWhiteSpace(argEndDate))
            {
                bld.Append(" AND EXA.FO_OUT_DATE <= @END_DATE ");
                prms.Add(new FbParameter("@END_DATE", argEndDate.Trim().Replace("'", "")));
            }
            // Each flag applies only when true; null and false add nothing. With both true, IS NOT
            // NULL and IS NULL contradict and no rows come back.
            if (argIsOrganPay == true)
            {
                bld.Append(" AND EXA.FO_ORG_SEQ IS NOT NULL ");
            }
            if (argIsOrgNone == true)
            {
                bld.Append(" AND EXA.FO_ORG_SEQ IS NULL ");
            }
            // One row per organization, account name and year; there is no ORDER BY, so row order
            // is whatever the database returns.
            bld.Append(" GROUP BY EXA.FO_ORG_SEQ, EXA.FO_ACCOUNT_NAME, EXTRACT( YEAR FROM EXA.FO_OUT_DATE ) ");

            FbConnection oConn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand oComm = oConn.CreateCommand();

            oComm.CommandType = CommandType.Text;
            oComm.CommandText = bld.ToString();
            oComm.Parameters.AddRange(prms.ToArray());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(oConn, this.dbConDataHelper.databaseServerType);
                FbTransaction trans = oConn.BeginTransaction();
                oComm.Transaction = trans;

                try
                {
                    FbDataReader reader = oComm.ExecuteReader(CommandBehavior.Default);
                    while (reader.Read())
                    {
                            // Unlike mFinance_OutSumarry_AccountToDate, no zero-sum check is made
                            // here, so groups that sum to 0 are kept.
                            DataRow oRow = argDts.NewRow();
                            oRow["TOT_ACCOUNT_SEQ"] = reader["TOT_ACCOUNT_SEQ"];
                            oRow["TOT_ACCOUNT"] = reader["TOT_ACCOUNT"];
                            oRow["TOT_YEAR"] = reader["TOT_YEAR"];
                            oRow["TOT_AMOUNT_SUM"] = reader["TOT_AMOUNT_SUM"];

                            argDts.Rows.Add(oRow);

                    }
                    trans.Commit();
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                }
                catch (Exception exTrans)
                {
                    trans.Rollback();
                    throw new Exception(exTrans.Message, exTrans);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (oComm != null)
                {
                    oComm.Dispose();
                    oComm = null;
                }
                if (oConn != null)
                {
                    if (oConn.State != ConnectionState.Closed) oConn.Close();
                    oConn.Dispose();
                    oConn = null;
                }
            }
            return result;
        }



        /// <summary>
        /// Returns a new, empty DataTable with string columns code to code3 and code_txt to
        /// code_txt3, a decimal value column and a long cnt column; each call builds a fresh
        /// instance, so no rows are shared between callers.
        /// </summary>
        protected internal DataTable mFinance_Import_Christ_Detail_GetDataTable()
        {
            return new DataTable
            {
                Columns =
                            {
                                {"code", typeof(string)},
                                {"code1", typeof(string)},
                                {"code2", typeof(string)},
                                {"code3", typeof(string)},
                                {"code_txt", typeof(string)},
                                {"code_txt1", typeof(string)},
                                {"code_txt2", typeof(string)},
                                {"code_txt3", typeof(string)},
                                { "value", typeof(decimal)},
                                { "cnt", typeof(long)}
                            }
            };
        }


        #endregion



        #endregion





    }
}
