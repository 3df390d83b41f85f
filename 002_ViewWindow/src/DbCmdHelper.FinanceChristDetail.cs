/*
 * Reads tithe-style income records from the finance_import table on a Firebird database and sums
 * them for a selected payer, either per calendar month or per top-level account code. Both methods
 * build one SQL text from a fixed base filter and then append optional date, payer and department
 * conditions. Each optional condition adds its parameter to the same command as it goes. Each
 * method then runs the query inside a transaction on a fresh connection and turns every result row
 * into a DataRow with the columns code, code_txt, value and cnt. Both close the command and
 * connection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using FirebirdSql.Data.FirebirdClient;


namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// Fills argFillTable with one row per year-month, holding that month's total amount and
        /// record count, in ascending year then month order. It returns true whenever it returns at
        /// all; failures surface as exceptions.
        /// </summary>
        protected internal bool mFinance_Import_Christ_Detail_Month(DataTable argFillTable
                                  , List<DateTime> argSearchDate
                                  , string arg_cType, string arg_cUnique, string arg_cName, string arg_cWorship_Unique)
        {
            // A null target table is rejected before any connection is opened, so nothing is
            // queried.
            if (argFillTable == null)
            {
                throw new Exception("입력할 데이터 테이블이 없습니다.");
            }

            // Rows are first collected in a separate table built by
            // mFinance_Import_Christ_Detail_GetDataTable and copied into the caller's table only
            // after the read has succeeded.
            DataTable dtTemp = mFinance_Import_Christ_Detail_GetDataTable();

            FbConnection db = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dc = db.CreateCommand();
            dc.CommandType = CommandType.Text;

            StringBuilder strSql = new StringBuilder(200);

            // Base filter that every optional condition below extends with "and". Only rows with
            // fi_used=1, fi_deelted=0 and fi_import_type=733 are counted.
            strSql.Append(@"
select extract(year from fi.fi_in_date) as ext_yy, extract(month from fi.fi_in_date) as ext_mm, count(fi.fi_amount) ext_cnt, sum(fi.fi_amount) ext_amt
from finance_import fi
where fi.fi_used=1 and fi.fi_deelted=0 and fi.fi_import_type=733

            ");


            #region -- 수입 일자 조건

            // A null list, or a list with any count other than 1 or 2, adds no date condition, so
            // all months are summed.
            if (argSearchDate != null)
            {
                // One date limits the result to that date's year and month only; the day part is
                // ignored.
                if (argSearchDate.Count == 1)
                {
                    strSql.Append(
                        String.Format(" and (extract(year from fi.fi_in_date) = '{0}' and extract(month from fi.fi_in_date) = '{1}') "
                            , argSearchDate[0].ToString("yyyy")
                            , argSearchDate[0].ToString("MM")
                        )
                    );
                }
                else if (argSearchDate.Count == 2)
                {
                    // Two dates form an inclusive month range compared as a yyyymm number. For
                    // example, 2023-03-15 to 2023-06-02 yields ">= 202303" and "<= 202306",
                    // because ToString("MM") pads the month to two digits.
                    strSql.Append(
                        String.Format(" and ((extract(year from fi.fi_in_date) * 100 + extract(month from fi.fi_in_date)) >= {0}{1} "
                            , argSearchDate[0].ToString("yyyy")
                            , argSearchDate[0].ToString("MM")
                        )
                    );
                    strSql.Append(
                        String.Format("  and (extract(year from fi.fi_in_date) * 100 + extract(month from fi.fi_in_date)) <= {0}{1}) "
                            , argSearchDate[1].ToString("yyyy")
                            , argSearchDate[1].ToString("MM")
                        )
                    );
                }
            }

            #endregion

            #region -- 수입자 조건

            // A null type applies no payer filter at all.
            if (arg_cType != null)
            {
                switch (arg_cType)
                {
                    // "2" and any unrecognised value both select imports with no linked member
                    // whose free-text name equals arg_cName. A null name is matched as an empty
                    // string.
                    case "2":
                    default:
                        strSql.Append(" and (fi.fi_debtor_cm_seq is null and fi.fi_add_var1 = @cName ) ");
                        dc.Parameters.AddWithValue("@cName", arg_cName ?? "");
                        break;
                    // "0" selects imports with no linked member and no name, where the name is
                    // either empty or null.
                    case "0":
                        strSql.Append(" and (fi.fi_debtor_cm_seq is null and (fi.fi_add_var1 = '' or fi.fi_add_var1 is null)) ");
                        break;
                    // "1" selects imports linked to the member whose sequence equals arg_cUnique.
                    case "1":
                        strSql.Append(" and fi.fi_debtor_cm_seq = @cUnique ");
                        dc.Parameters.AddWithValue("@cUnique", arg_cUnique);
                        break;
                }
            }

            #endregion

            #region -- 부서 조건

            if (arg_cWorship_Unique != null)
            {
                strSql.Append(" and fi.fi_worship_seq = @cWorshipUnique ");
                dc.Parameters.AddWithValue("@cWorshipUnique", arg_cWorship_Unique);
            }

            #endregion


            // Grouping and ordering use the output aliases ext_yy and ext_mm, so each year-month
            // appears once and the rows come back in chronological order.
            dc.CommandText = strSql.ToString() + " group by ext_yy, ext_mm order by ext_yy, ext_mm ";

            try
            {
                // This call must succeed before BeginTransaction. Any failure in it is rethrown as
                // a database-configuration error that keeps the original message and inner
                // exception.
                CommUtility.fClose_mSystem_DbConnect(db, dbConDataHelper.databaseServerType);

            }
            catch (Exception Ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Ex.Message, Ex);
            }

            FbTransaction db_tran = db.BeginTransaction();
            dc.Transaction = db_tran;

            try
            {
                FbDataReader dr = dc.ExecuteReader(CommandBehavior.Default);

                while (dr.Read())
                {
                    DataRow dt = dtTemp.NewRow();
                    // code joins the year and month text exactly as the reader returns them. code1
                    // and code2 keep the separate year and month values.
                    dt["code"] = dr["ext_yy"].ToString() + dr["ext_mm"].ToString(); // 년월을 합친 숫자
                    dt["code1"] = dr["ext_yy"]; // 년
                    dt["code2"] = dr["ext_mm"]; // 월
                    dt["code_txt"] = dr["ext_yy"].ToString() + ". " + dr["ext_mm"].ToString() + ".";
                    dt["value"] = dr["ext_amt"];
                    dt["cnt"] = dr["ext_cnt"];

                    dtTemp.Rows.Add(dt);
                }

                // The commit happens only after every row has been read, so an error part way
                // through takes the rollback path instead.
                db_tran.Commit();

                if (!dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                    dr = null;
                }
            }
            catch (Exception ex)
            {
                // A failed read rolls back and rethrows with the same message, keeping the
                // original exception as the inner exception.
                db_tran.Rollback();
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The command and connection are released whether the read succeeded or failed.
                if (dc != null)
                {
                    dc.Dispose();
                    dc = null;
                }

                if (db != null)
                {
                    if (db.State != ConnectionState.Closed)
                    {
                        db.Close();
                    }
                    db.Dispose();
                    db = null;
                }
            }

            // Rows are copied through the temporary table's default view into argFillTable.
            // ImportRow matches the columns by name.
            foreach (var dr in dtTemp.DefaultView)
            {
                var seleterow = (dr as DataRowView).Row;
                argFillTable.ImportRow(seleterow);
            }

            return true;
        }

        /// <summary>
        /// Fills argFillTable with one row per top-level account group, holding the group's total
        /// amount and record count. Groups are ordered by the code's cd_sort_no.
        /// </summary>
        protected internal bool mFinance_Import_Christ_Detail_Account(DataTable argFillTable
                                  , List<DateTime> argSearchDate
                                  , string arg_cType, string arg_cUnique, string arg_cName, string arg_cWorship_Unique)
        {
            if (argFillTable == null)
            {
                throw new Exception("입력할 데이터 테이블이 없습니다.");
            }

            // Unlike the monthly variant, rows are added straight into the caller's table, after
            // any rows it already holds.
            DataTable dtTemp = argFillTable;

            FbConnection db = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand dc = db.CreateCommand();
            dc.CommandType = CommandType.Text;

            StringBuilder strSql = new StringBuilder(200);

            // The inner query groups each import by the cd_d1 of the christ_code row referenced by
            // fi_account. The left join keeps imports without a matching code, and these fall into
            // a single group whose cd_d1 is null.
            strSql.Append(@"
with fi_sum as (
    select  acc.cd_d1, count(fi.fi_amount) ext_cnt, sum(fi.fi_amount) ext_amt
    from finance_import fi
        left outer join christ_code acc on (fi.fi_account = acc.cd_seq)
    where fi.fi_used=1 and fi.fi_deelted=0 and fi.fi_import_type=733

            ");


            #region -- 수입 일자 조건

            if (argSearchDate != null)
            {
                // One date here sets only a lower bound, so it covers that day and everything
                // after it.
                if (argSearchDate.Count == 1)
                {
                    strSql.Append(
                        String.Format(" and fi.fi_in_date >= '{0}' "
                            , argSearchDate[0].ToString("yyyy-MM-dd")
                        )
                    );
                }
                else if (argSearchDate.Count == 2)
                {
                    // Two dates form an inclusive day range compared as yyyy-MM-dd text, for
                    // example '2023-01-01' to '2023-12-31'.
                    strSql.Append(
                        String.Format(" and (fi.fi_in_date >= '{0}' and fi.fi_in_date <= '{1}')  "
                            , argSearchDate[0].ToString("yyyy-MM-dd")
                            , argSearchDate[1].ToString("yyyy-MM-dd")
                        )
                    );
                }
            }

            #endregion

            #region -- 수입자 조건

            // These payer conditions behave exactly as in the monthly method: null type means no
            // filter, "0" means unnamed, "1" means member sequence, and anything else means name.
            if (arg_cType != null)
            {
                switch (arg_cType)
                {
                    case "2":
                    default:
                        strSql.Append(" and (fi.fi_debtor_cm_seq is null and fi.fi_add_var1 = @cName ) ");
                        dc.Parameters.AddWithValue("@cName", arg_cName ?? "");
                        break;
                    case "0":
                        strSql.Append(" and (fi.fi_debtor_cm_seq is null and (fi.fi_add_var1 = '' or fi.fi_add_var1 is null)) ");
                        break;
                    case "1":
                        strSql.Append(" and fi.fi_debtor_cm_seq = @cUnique ");
                        dc.Parameters.AddWithValue("@cUnique", arg_cUnique);
                        break;
                }
            }

            #endregion

            #region -- 부서 조건

            if (arg_cWorship_Unique != null)
            {
                strSql.Append(" and fi.fi_worship_seq = @cWorshipUnique ");
                dc.Parameters.AddWithValue("@cWorshipUnique", arg_cWorship_Unique);
            }

            #endregion


            // The outer query joins christ_code a second time, on the group key, to fetch that
            // group's display text and sort order.
            dc.CommandText = strSql.ToString() + @"
    group by acc.cd_d1
)
select fi.*, acc.cd_text as ext_d1_text
from fi_sum fi
  left outer join christ_code acc on (fi.cd_d1 = acc.cd_seq)
order by acc.cd_sort_no ";

            try
            {
                CommUtility.fClose_mSystem_DbConnect(db, dbConDataHelper.databaseServerType);

            }
            catch (Exception Ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + Ex.Message, Ex);
            }

            FbTransaction db_tran = db.BeginTransaction();
            dc.Transaction = db_tran;

            try
            {
                FbDataReader dr = dc.ExecuteReader(CommandBehavior.Default);

                while (dr.Read())
                {
                    DataRow dt = dtTemp.NewRow();
                    // code receives the raw cd_d1 value, which is DBNull for the group of imports
                    // without an account code.
                    dt["code"] = dr["cd_d1"]; 
                    dt["code_txt"] = dr["ext_d1_text"].ToString();
                    dt["value"] = dr["ext_amt"];
                    dt["cnt"] = dr["ext_cnt"];

                    dtTemp.Rows.Add(dt);
                }

                db_tran.Commit();

                if (!dr.IsClosed)
                {
                    dr.Close();
                    dr.Dispose();
                    dr = null;
                }
            }
            catch (Exception ex)
            {
                db_tran.Rollback();
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                if (dc != null)
                {
                    dc.Dispose();
                    dc = null;
                }

                if (db != null)
                {
                    if (db.State != ConnectionState.Closed)
                    {
                        db.Close();
                    }
                    db.Dispose();
                    db = null;
                }
            }

            // Reaching this line means every row was added and the transaction committed.
            return true;
        }
    }
}
