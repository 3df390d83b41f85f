/*
 * Reads and writes budget data in a Firebird database: yearly rows in BUDGET_MASTER, per-account
 * rows in BUDGET_ACCOUNT, and the allocated budget on ORGANIZATION_MASTER rows. Each method gets a
 * connection from the shared DbConnectorHelper and builds a parameterized command. It runs the
 * command in its own transaction and disposes the command and connection in a finally block.
 * Failures are rethrown wrapped, with a fixed first line added. mBudget_AccountDataSet_Cooke fills
 * a typed table of leaf accounts with budget, income and expense amounts, then passes each row to
 * mBudget_Used_Process to derive balances, percentages and a color. mBudget_Update rebuilds a
 * year's master totals from its BUDGET_ACCOUNT rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Windows;
using System.Windows.Controls;

using System.Text;
using System.Security.Cryptography;

using FirebirdSql.Data.FirebirdClient;

using ChurchManager.Library;



namespace ChurchManager
{
    /// <summary>
    /// Holds no state besides the connection helper, so each method opens, uses and closes its own
    /// connection.
    /// </summary>
    public class DbCmdHelper_Budget
    {
        /// <summary>
        /// Every method calls fGetSqlConnion on this helper and casts the result to FbConnection,
        /// so the helper must hand out Firebird connections.
        /// </summary>
        private DbConnectorHelper dbConDataHelper;

        /// <summary>
        /// The helper is stored as given; no method checks it for null, so a null here only fails
        /// later, at the first database call.
        /// </summary>
        public DbCmdHelper_Budget(DbConnectorHelper argSystemDbConHelper)
        {
            this.dbConDataHelper = argSystemDbConHelper;
        }


        /// <summary>
        /// Replacing the helper changes the connection source for every later call on this
        /// instance.
        /// </summary>
        protected internal DbConnectorHelper DbConDataHelper
        {
            get { return dbConDataHelper; }
            set { dbConDataHelper = value; }

        }


        /// <summary>
        /// Passes the helper's connection straight through, without the FbConnection cast and
        /// without calling fClose_mSystem_DbConnect first.
        /// </summary>
        protected internal IDbConnection fCmsGetFbConnection()
        {
            return dbConDataHelper.fGetSqlConnion();
        }


        /// <summary>
        /// Resets one budget year: zeroes the year's four master amount columns and deletes all of
        /// its account rows in one transaction. It returns 1 after the commit; any failure is
        /// thrown instead, so the caller never sees -1.
        /// </summary>
        protected internal int mBudget_Clear(int year)
        {
            int rv_val = -1;

            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd1 = lCon.CreateCommand();
            lcmd1.CommandType = CommandType.Text;
            // The master rows of the year are kept and only their amounts are set to 0.00.
            lcmd1.CommandText = " update budget_master a set bm_total_budget=0.00, bm_total_budget_in=0.00, a.bm_allocated_org=0.00, a.bm_allocated_etc=0.00 where bm_year=@year ";

            FbCommand lcmd2 = lCon.CreateCommand();
            lcmd2.CommandType = CommandType.Text;
            // Unlike the master rows, the account rows of the year are removed entirely.
            lcmd2.CommandText = " delete from budget_account where ba_year=@year";


            // Each command has its own parameter collection, so the year is bound twice under the
            // same name.
            lcmd1.Parameters.Add("@year", FbDbType.Integer).Value = year;
            lcmd2.Parameters.Add("@year", FbDbType.Integer).Value = year;

            try
            {
                // Runs on the connection before the transaction starts, the same order every
                // method in this class uses.
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                // Both statements share this transaction, so the year is either fully reset or
                // left as it was.
                FbTransaction trn = lCon.BeginTransaction();

                lcmd1.Transaction = trn;
                lcmd2.Transaction = trn;


                try
                {
                    // 예산 테이블을 초기화 한다.
                    lcmd1.ExecuteNonQuery();
                    lcmd2.ExecuteNonQuery();


                    // rv_val becomes 1 only after the commit succeeds.
                    trn.Commit();
                    rv_val = 1;
                }
                catch (Exception ex)
                {
                    // Rolls back, then disposes the command and connection and sets them to null,
                    // so the null checks in finally skip them. The exception is rethrown with the
                    // same message and reaches the outer catch.
                    trn.Rollback();
                    lcmd1.Dispose(); lcmd1 = null;
                    lCon.Close(); lCon.Dispose(); lCon = null;
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                // Every exception, including the one rethrown by the inner catch, gets this fixed
                // line placed before its message before it reaches the caller.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Releases whatever the inner catch did not already null out; the connection is
                // closed first only if it is not already closed.
                if (lcmd1 != null) { lcmd1.Dispose(); lcmd1 = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }

            return rv_val;
        }



        /// <summary>
        /// Same query without a year range; the int result of the five-argument overload is
        /// discarded.
        /// </summary>
        protected internal void mBudget_Select(DataSet argFillDataSet, bool? argIsDeleted, ArrayList argArrayBudget_Year)
        {
            mBudget_Select(argFillDataSet, argIsDeleted, argArrayBudget_Year, null, null);
        }


        /// <summary>
        /// Appends matching BUDGET_MASTER rows to the "BUDGET_MASTER" table of argFillDataSet,
        /// newest year first. It returns 1 if at least one row was read and -1 if none matched.
        /// </summary>
        protected internal int mBudget_Select(DataSet argFillDataSet, bool? argIsDeleted, ArrayList argArrayBudget_Year, string argStartYear, string argEndYear)
        {
            int rv_val = -1;

            // Only the DataSet is checked. It must also contain a "BUDGET_MASTER" table with every
            // column copied below, including BM_GRID_CHECKED, or the row loop throws.
            if (argFillDataSet == null)
            {
                throw new Exception("입력할 데이터 테이블이 없습니다.");
            }


            StringBuilder sbSql = new StringBuilder();
            List<string> yearValues = new List<string>();

            // The column list must stay in step with the reader lookups below, because every name
            // read there must be selected here.
            sbSql.Append(" SELECT BM.BM_SEQ, BM.BM_YEAR, BM.BM_REG_TIMESTAMP, BM.BM_MOD_TIMESTAMP, BM.BM_REG_CM_SEQ, BM.BM_REG_CM_NAME, BM.BM_REG_ADM_SEQ ");
            sbSql.Append(" , BM.BM_REG_ADM_NAME, BM.BM_MOD_CM_SEQ, BM.BM_MOD_CM_NAME, BM.BM_MOD_ADMIN_SEQ, BM.BM_MOD_ADMIN_NAME, BM.BM_TOTAL_BUDGET, BM.BM_ALLOCATED_ORG, BM.BM_ALLOCATED_ETC, BM.BM_ALLOCATED_ETC_1, BM.BM_ALLOCATED_ETC_2, BM.BM_ALLOCATED_ETC_3, BM.BM_ALLOCATED_ETC_4, BM.BM_ALLOCATED_ETC_5 ");
            sbSql.Append(" , BM.BM_ALLOCATED_BUDGET_01, BM.BM_ALLOCATED_BUDGET_02, BM.BM_ALLOCATED_BUDGET_03, BM.BM_ALLOCATED_BUDGET_04, BM.BM_ALLOCATED_BUDGET_05, BM.BM_ALLOCATED_BUDGET_06, BM.BM_ALLOCATED_BUDGET_07, BM.BM_ALLOCATED_BUDGET_08, BM.BM_ALLOCATED_BUDGET_09, BM.BM_ALLOCATED_BUDGET_10, BM.BM_ALLOCATED_BUDGET_11, BM.BM_ALLOCATED_BUDGET_12, BM.BM_ALLOCATED_BUDGET_13, BM.BM_COMMENT, BM.BM_COMMENT_1, BM.BM_COMMENT_2 ");
            sbSql.Append(" , BM.BM_ALLOCATED_BUDGET_COMMENT_01, BM.BM_ALLOCATED_BUDGET_COMMENT_02, BM.BM_ALLOCATED_BUDGET_COMMENT_03, BM.BM_ALLOCATED_BUDGET_COMMENT_04, BM.BM_ALLOCATED_BUDGET_COMMENT_05, BM.BM_ALLOCATED_BUDGET_COMMENT_06, BM.BM_ALLOCATED_BUDGET_COMMENT_07, BM.BM_ALLOCATED_BUDGET_COMMENT_08, BM.BM_ALLOCATED_BUDGET_COMMENT_09, BM.BM_ALLOCATED_BUDGET_COMMENT_10, BM.BM_ALLOCATED_BUDGET_COMMENT_11, BM.BM_ALLOCATED_BUDGET_COMMENT_12, BM.BM_ALLOCATED_BUDGET_COMMENT_13, BM.BM_USED, BM.BM_DELETED ");

            sbSql.Append(" , BM.BM_TOTAL_BUDGET_IN, BM.BM_COMMENT_IN ");

            sbSql.Append(" FROM BUDGET_MASTER BM ");

            // true selects deleted rows (BM_DELETED = 1). false and null both select rows with
            // BM_DELETED = 0, so deleted rows appear only when asked for explicitly.
            if (argIsDeleted.HasValue)
            {
                if (argIsDeleted.GetValueOrDefault() == true && argIsDeleted.HasValue)
                {
                    sbSql.Append(" WHERE ( BM.BM_DELETED = 1 )");
                }
                else if (argIsDeleted.GetValueOrDefault() == false && argIsDeleted.HasValue)
                {
                    sbSql.Append(" WHERE ( BM.BM_DELETED = 0 ) ");
                }
            }
            else
            {
                sbSql.Append(" WHERE ( BM.BM_DELETED = 0 ) ");
            }

            // Each listed year becomes its own placeholder, joined with OR inside one bracket and
            // ANDed onto the deleted filter.
            if (argArrayBudget_Year != null && argArrayBudget_Year.Count > 0)
            {
                sbSql.Append(" AND ( ");
                string orNotion = "";
                for (int i = 0; i < argArrayBudget_Year.Count; i++)
                {
                    // For two years the clause reads "AND ( BM.BM_YEAR = @bm_year_0 OR BM.BM_YEAR
                    // = @bm_year_1 )", because orNotion is empty on the first pass and " OR "
                    // after it.
                    sbSql.Append(string.Format(" {0} BM.BM_YEAR = @bm_year_{1} ", orNotion, i));
                    // Each value is converted with ToString, trimmed and stripped of single
                    // quotes. A null element in the list would throw here.
                    yearValues.Add(argArrayBudget_Year[i].ToString().Trim().Replace("'", ""));
                    orNotion = " OR ";
                }
                sbSql.Append(" ) ");
            }


            // 예산 년도 검색
            if (!string.IsNullOrWhiteSpace(argStartYear))
            {
                sbSql.Append(" AND ( BM.BM_YEAR >= @bm_start_year ) ");
            }
            if (!string.IsNullOrWhiteSpace(argEndYear))
            {
                sbSql.Append(" AND (  BM.BM_YEAR <= @bm_end_year ) ");
            }



            sbSql.Append(" ORDER BY BM.BM_YEAR DESC, BM.BM_SEQ DESC");

            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd = lCon.CreateCommand();
            lcmd.CommandType = CommandType.Text;
            lcmd.CommandText = sbSql.ToString();

            // Parameter names are built with the same index i as the placeholders, so value i
            // fills @bm_year_i.
            for (int i = 0; i < yearValues.Count; i++)
            {
                lcmd.Parameters.Add("@bm_year_" + i, FbDbType.VarChar).Value = yearValues[i];
            }
            if (!string.IsNullOrWhiteSpace(argStartYear))
            {
                // The range bounds are added only when the matching clause was appended above,
                // using the same blank test, so the SQL and the parameters agree.
                lcmd.Parameters.Add("@bm_start_year", FbDbType.VarChar).Value = argStartYear.Trim().Replace("'", "");
            }
            if (!string.IsNullOrWhiteSpace(argEndYear))
            {
                lcmd.Parameters.Add("@bm_end_year", FbDbType.VarChar).Value = argEndYear.Trim().Replace("'", "");
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                // The read runs inside a transaction that is committed after the loop; the
                // rollback below runs only if reading fails.
                FbTransaction trn = lCon.BeginTransaction();


                lcmd.Transaction = trn;


                try
                {

                    FbDataReader lfbReader = lcmd.ExecuteReader(CommandBehavior.Default);

                    while (lfbReader.Read())
                    {
                        // Rows are added to the existing table without clearing it first, so
                        // repeated calls accumulate rows unless the caller clears the table.
                        DataRow rowEx = argFillDataSet.Tables["BUDGET_MASTER"].NewRow();



                        // BM_GRID_CHECKED is not a database column; every loaded row starts
                        // unchecked.
                        rowEx["BM_GRID_CHECKED"] = false;

                        rowEx["BM_SEQ"] = lfbReader["BM_SEQ"];
                        rowEx["BM_YEAR"] = lfbReader["BM_YEAR"];

                        rowEx["BM_REG_TIMESTAMP"] = lfbReader["BM_REG_TIMESTAMP"];
                        rowEx["BM_MOD_TIMESTAMP"] = lfbReader["BM_MOD_TIMESTAMP"];

                        rowEx["BM_REG_CM_SEQ"] = lfbReader["BM_REG_CM_SEQ"];
                        rowEx["BM_REG_CM_NAME"] = lfbReader["BM_REG_CM_NAME"];
                        rowEx["BM_REG_ADM_SEQ"] = lfbReader["BM_REG_ADM_SEQ"];
                        rowEx["BM_REG_ADM_NAME"] = lfbReader["BM_REG_ADM_NAME"];
                        rowEx["BM_MOD_CM_SEQ"] = lfbReader["BM_MOD_CM_SEQ"];
                        rowEx["BM_MOD_CM_NAME"] = lfbReader["BM_MOD_CM_NAME"];
                        rowEx["BM_MOD_ADMIN_SEQ"] = lfbReader["BM_MOD_ADMIN_SEQ"];
                        rowEx["BM_MOD_ADMIN_NAME"] = lfbReader["BM_MOD_ADMIN_NAME"];

                        rowEx["BM_TOTAL_BUDGET"] = lfbReader["BM_TOTAL_BUDGET"];
                        rowEx["BM_ALLOCATED_ORG"] = lfbReader["BM_ALLOCATED_ORG"];
                        rowEx["BM_ALLOCATED_ETC"] = lfbReader["BM_ALLOCATED_ETC"];

                        rowEx["BM_ALLOCATED_ETC_1"] = lfbReader["BM_ALLOCATED_ETC_1"];
                        rowEx["BM_ALLOCATED_ETC_2"] = lfbReader["BM_ALLOCATED_ETC_2"];
                        rowEx["BM_ALLOCATED_ETC_3"] = lfbReader["BM_ALLOCATED_ETC_3"];
                        rowEx["BM_ALLOCATED_ETC_4"] = lfbReader["BM_ALLOCATED_ETC_4"];
                        rowEx["BM_ALLOCATED_ETC_5"] = lfbReader["BM_ALLOCATED_ETC_5"];

                        rowEx["BM_ALLOCATED_BUDGET_01"] = lfbReader["BM_ALLOCATED_BUDGET_01"];
                        rowEx["BM_ALLOCATED_BUDGET_02"] = lfbReader["BM_ALLOCATED_BUDGET_02"];
                        rowEx["BM_ALLOCATED_BUDGET_03"] = lfbReader["BM_ALLOCATED_BUDGET_03"];
                        rowEx["BM_ALLOCATED_BUDGET_04"] = lfbReader["BM_ALLOCATED_BUDGET_04"];
                        rowEx["BM_ALLOCATED_BUDGET_05"] = lfbReader["BM_ALLOCATED_BUDGET_05"];
                        rowEx["BM_ALLOCATED_BUDGET_06"] = lfbReader["BM_ALLOCATED_BUDGET_06"];
                        rowEx["BM_ALLOCATED_BUDGET_07"] = lfbReader["BM_ALLOCATED_BUDGET_07"];
                        rowEx["BM_ALLOCATED_BUDGET_08"] = lfbReader["BM_ALLOCATED_BUDGET_08"];
                        rowEx["BM_ALLOCATED_BUDGET_09"] = lfbReader["BM_ALLOCATED_BUDGET_09"];
                        rowEx["BM_ALLOCATED_BUDGET_10"] = lfbReader["BM_ALLOCATED_BUDGET_10"];
                        rowEx["BM_ALLOCATED_BUDGET_11"] = lfbReader["BM_ALLOCATED_BUDGET_11"];
                        rowEx["BM_ALLOCATED_BUDGET_12"] = lfbReader["BM_ALLOCATED_BUDGET_12"];
                        rowEx["BM_ALLOCATED_BUDGET_13"] = lfbReader["BM_ALLOCATED_BUDGET_13"];

                        rowEx["BM_COMMENT"] = lfbReader["BM_COMMENT"];
                        rowEx["BM_COMMENT_1"] = lfbReader["BM_COMMENT_1"];
                        rowEx["BM_COMMENT_2"] = lfbReader["BM_COMMENT_2"];

                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_01"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_01"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_02"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_02"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_03"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_03"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_04"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_04"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_05"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_05"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_06"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_06"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_07"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_07"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_08"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_08"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_09"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_09"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_10"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_10"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_11"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_11"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_12"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_12"];
                        rowEx["BM_ALLOCATED_BUDGET_COMMENT_13"] = lfbReader["BM_ALLOCATED_BUDGET_COMMENT_13"];

                        rowEx["BM_USED"] = lfbReader["BM_USED"];
                        rowEx["BM_DELETED"] = lfbReader["BM_DELETED"];

                        rowEx["BM_TOTAL_BUDGET_IN"] = lfbReader["BM_TOTAL_BUDGET_IN"];
                        rowEx["BM_COMMENT_IN"] = lfbReader["BM_COMMENT_IN"];


                        argFillDataSet.Tables["BUDGET_MASTER"].Rows.Add(rowEx);

                        // Set on every row read, so a query with no matching rows leaves rv_val at
                        // -1.
                        rv_val = 1;
                    }

                    // The commit happens before the reader is closed; the reader is closed only if
                    // it is still open.
                    trn.Commit();
                    if (!lfbReader.IsClosed)
                    {
                        lfbReader.Close();
                        lfbReader.Dispose();
                        lfbReader = null;
                    }
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd != null) { lcmd.Dispose(); lcmd = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }


            return rv_val;
        }


        /// <summary>
        /// Recomputes the master totals of one year from the year's BUDGET_ACCOUNT rows. The sums
        /// are read and the update is written in the same transaction. Returns 1 after the commit
        /// or throws.
        /// </summary>
        protected internal int mBudget_Update(int argBM_SEQ)
        {
            int rv_val = -1;

            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd1 = lCon.CreateCommand();
            lcmd1.CommandType = CommandType.Text;
            // Updates every BUDGET_MASTER row whose bm_year matches and stamps bm_mod_timestamp
            // with the server's current time.
            lcmd1.CommandText = @"
update budget_master
set bm_mod_timestamp = current_timestamp
  , bm_total_budget = @bm_total_budget
  , bm_total_budget_in = @bm_total_budget_in
where (bm_year = @bm_year)
";

            FbCommand lcmd2 = lCon.CreateCommand();
            lcmd2.CommandType = CommandType.Text;
            // One aggregate row: t0 sums all amounts of the year, t1 sums rows with io type 1 and
            // t2 sums rows with io type 0. Only t1 and t2 are read below.
            lcmd2.CommandText = @"
select
      sum (ba.ba_amount) t0
      , sum( case when (ba.ba_account_io_type = 1 ) then (ba.ba_amount) else (0) end ) t1
      , sum( case when (ba.ba_account_io_type = 0) then (ba.ba_amount) else (0) end ) t2
from budget_account ba
where ba.ba_year = @bm_year";



            // The argument is bound as @bm_year in both commands and matched against bm_year and
            // ba_year, so the caller must pass a year value.
            lcmd1.Parameters.Add("@bm_year", FbDbType.Integer).Value = argBM_SEQ;
            // The two totals are declared without values here and filled in only after the
            // aggregate query has run.
            lcmd1.Parameters.Add("@bm_total_budget_in", FbDbType.Decimal);
            lcmd1.Parameters.Add("@bm_total_budget", FbDbType.Decimal);


            decimal outResult1 = 0.00M;    // 수입(세입)
            decimal outResult0 = 0.00M;    // 지출(세출)

            lcmd2.Parameters.Add("@bm_year", FbDbType.Integer).Value = argBM_SEQ;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                FbTransaction trn = lCon.BeginTransaction();

                lcmd1.Transaction = trn;
                lcmd2.Transaction = trn;


                try
                {
                    // An aggregate without GROUP BY yields one row, so SingleRow loses nothing.
                    FbDataReader lfbReader = lcmd2.ExecuteReader(CommandBehavior.SingleRow);

                    // When the year has no account rows the sums come back null, ToString gives an
                    // empty string, TryParse fails and sets the total to 0, so the update writes
                    // 0.
                    if (lfbReader.Read())
                    {
                        // 수입(세입)
                        decimal.TryParse(lfbReader["t1"].ToString(), out outResult1);

                        // 지출(세출)
                        decimal.TryParse(lfbReader["t2"].ToString(), out outResult0);
                    }


                    // The t2 sum (io type 0) is written to bm_total_budget_in and the t1 sum (io
                    // type 1) to bm_total_budget. For example, io type 1 amounts of 500 and 300
                    // give bm_total_budget = 800.
                    lcmd1.Parameters["@bm_total_budget_in"].Value = outResult0;

                    lcmd1.Parameters["@bm_total_budget"].Value = outResult1;


                    // 예산 테이블을 업데이트 한다.
                    lcmd1.ExecuteNonQuery();


                    trn.Commit();
                    rv_val = 1;
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    lcmd1.Dispose(); lcmd1 = null;
                    lCon.Close(); lCon.Dispose(); lCon = null;
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd1 != null) { lcmd1.Dispose(); lcmd1 = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }

            return rv_val;
        }


        /// <summary>
        /// Writes one organization's allocated budget and comment from argRow to
        /// ORGANIZATION_MASTER, matched by OM_SEQ. It returns 1 after the commit or throws.
        /// </summary>
        protected internal int mBudget_Org_Update(DataRow argRow)
        {
            int rv_val = -1;

            string updateCmd = " UPDATE ORGANIZATION_MASTER SET ";

            StringBuilder sbUpdate = new StringBuilder();
            StringBuilder sbWhere = new StringBuilder();

            // commaOrNotion starts as a space and becomes " , " after the first SET item, so only
            // later items are preceded by a comma.
            string commaOrNotion = " ";

            sbWhere.Append(" WHERE (OM_SEQ = @om_seq) ");

            // The modification time comes from the local clock and is embedded in the SQL as a
            // quoted "yyyy-MM-dd HH:mm:ss" literal rather than passed as a parameter.
            sbUpdate.Append(string.Format("{0} OM_MODY_DATETIME = '{1}'", commaOrNotion, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            commaOrNotion = " , ";

            // The modifying admin sequence is always written as 0.
            sbUpdate.Append(string.Format("{0} OM_MOD_ADM_SEQ = 0", commaOrNotion));
            commaOrNotion = " , ";

            sbUpdate.Append(string.Format("{0} OM_ALLOCATED_BUDGET = @om_allocated_budget", commaOrNotion));
            commaOrNotion = " , ";

            bool hasComment = false;
            // A blank or whitespace comment (for example "  ") is stored as SQL null and its
            // parameter is never added. Otherwise the text is bound as
            // @om_allocated_budget_comment and hasComment is set.
            if (string.IsNullOrWhiteSpace(argRow["OM_ALLOCATED_BUDGET_COMMENT"].ToString()))
            {
                sbUpdate.Append(string.Format("{0} OM_ALLOCATED_BUDGET_COMMENT = null", commaOrNotion));
                commaOrNotion = " , ";
            }
            else
            {
                sbUpdate.Append(string.Format("{0} OM_ALLOCATED_BUDGET_COMMENT = @om_allocated_budget_comment", commaOrNotion));
                commaOrNotion = " , ";
                hasComment = true;
            }

            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd1 = lCon.CreateCommand();
            lcmd1.CommandType = CommandType.Text;
            // Assembles " UPDATE ORGANIZATION_MASTER SET", the SET items and the WHERE clause,
            // with spaces between them.
            lcmd1.CommandText = string.Format("{0} {1} {2} ", updateCmd, sbUpdate.ToString(), sbWhere.ToString());

            // The row values are passed as they are, so DBNull in OM_SEQ or OM_ALLOCATED_BUDGET
            // reaches the database unchanged.
            lcmd1.Parameters.Add("@om_seq", FbDbType.Integer).Value = argRow["OM_SEQ"];
            lcmd1.Parameters.Add("@om_allocated_budget", FbDbType.Decimal).Value = argRow["OM_ALLOCATED_BUDGET"];
            if (hasComment)
            {
                lcmd1.Parameters.Add("@om_allocated_budget_comment", FbDbType.VarChar).Value = argRow["OM_ALLOCATED_BUDGET_COMMENT"].ToString();
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                FbTransaction trn = lCon.BeginTransaction();

                lcmd1.Transaction = trn;

                try
                {
                    // 조직별 예산을 업데이트 한다.
                    lcmd1.ExecuteNonQuery();


                    trn.Commit();
                    rv_val = 1;
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    lcmd1.Dispose(); lcmd1 = null;
                    lCon.Close(); lCon.Dispose(); lCon = null;
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd1 != null) { lcmd1.Dispose(); lcmd1 = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }

            return rv_val;
        }


        /// <summary>
        /// Returns the BM_TOTAL_BUDGET of one year, with the fraction dropped. It returns 0 when
        /// the year has no master row or the total is null.
        /// </summary>
        protected internal Int64 mBudget_BudgetTotalSumarry_OrganToYear(string argFilterYear)
        {
            Int64 rv_val = 0;


            // A null, empty or whitespace year is rejected before any connection is opened.
            if (argFilterYear == null || string.IsNullOrWhiteSpace(argFilterYear))
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }


            StringBuilder sbSql = new StringBuilder();
            // COALESCE turns a null total into 0, so only a missing row makes the scalar null.
            sbSql.Append("SELECT COALESCE(BM_TOTAL_BUDGET,0) FROM BUDGET_MASTER WHERE BM_YEAR = @bm_year");


            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd = lCon.CreateCommand();
            lcmd.CommandType = CommandType.Text;
            lcmd.CommandText = sbSql.ToString();
            // The year is bound as text after trimming and removing single quotes.
            lcmd.Parameters.Add("@bm_year", FbDbType.VarChar).Value = argFilterYear.Trim().Replace("'", "");


            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                FbTransaction trn = lCon.BeginTransaction();


                lcmd.Transaction = trn;


                try
                {

                    // ExecuteScalar returns the first column of the first row. If several master
                    // rows share the year, only the first one is used, and with no row the result
                    // is null.
                    object loSumValue = lcmd.ExecuteScalar();
                    trn.Commit();


                    if (loSumValue != null)
                    {
                        // The value goes through decimal before the Int64 cast, which drops the
                        // fraction toward zero: 1234.56 becomes 1234 and -7.9 becomes -7.
                        rv_val = (Int64)Convert.ToDecimal(loSumValue);
                    }


                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd != null) { lcmd.Dispose(); lcmd = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }


            return rv_val;
        }


        /// <summary>
        /// Rebuilds argdsUcms.BUDGET_ACCOUNT for one year. It holds one row per leaf code whose
        /// define key is in arg_def_code, with that year's budget amount and the income and expense
        /// summed between the two dates. Then it derives balances and rates for each row. Returns
        /// the number of rows loaded.
        /// </summary>
        protected internal int mBudget_AccountDataSet_Cooke(DsUCMS argdsUcms, int arg_year, DateTime arg_def_sdate, DateTime arg_def_edate, List<string> arg_def_code)
        {
            if (argdsUcms == null)
            {
                throw new Exception("[ERR] Ucms, DefineCode 값이 없습니다.");
            }

            // At least one define code is required, because the IN list below needs at least one
            // placeholder.
            if (arg_def_code == null || arg_def_code.Count < 1)
            {
                throw new Exception("[ERR] def, code 값이 없습니다.");
            }


            DsUCMS.BUDGET_ACCOUNTDataTable dt = argdsUcms.BUDGET_ACCOUNT;
            // The table is cleared first, so after the call it holds only this call's rows.
            dt.Clear();

            int lfillRowCount = -1;

            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd = lCon.CreateCommand();
            lcmd.CommandType = CommandType.Text;


            string fvalue = "";
            // Builds the IN placeholder list. Three codes give " @cd_cdd_fk_0 , @cd_cdd_fk_1 ,
            // @cd_cdd_fk_2 " and a single code gives " @cd_cdd_fk_0 ".
            if (arg_def_code.Count > 1)
            {
                int codeIndex = 0;
                foreach (string item in arg_def_code)
                {
                    if (string.IsNullOrWhiteSpace(fvalue))
                    {
                        fvalue = string.Format(" @cd_cdd_fk_{0} ", codeIndex);
                    }
                    else
                    {
                        fvalue = fvalue + string.Format(", @cd_cdd_fk_{0} ", codeIndex);
                    }
                    codeIndex++;
                }
            }
            else { fvalue = " @cd_cdd_fk_0 "; }



            // Each code row is joined to its three tree levels, its define row and its budget row
            // for the year. Income and expense within the date range are summed per account, and a
            // row is kept only if no code names it as parent. COALESCE gives b_year, b_acc and
            // b_amt fallbacks for codes that have no budget row yet.
            lcmd.CommandText =

string.Format(@"
select
     ccm.cd_seq, ccm.cd_text, ccm.cd_used, ccm.cd_tree_depth, ccm.cd_cdd_fk
    ,(select count(scca.cd_seq) from christ_code scca where scca.cd_parent_cd_seq = ccm.cd_seq) depth_cnt
    ,cca.cd_seq as d1, ccb.cd_seq as d2, ccc.cd_seq as d3
    ,cca.cd_text as d1_text, ccb.cd_text as d2_text, ccc.cd_text as d3_text
    ,cca.cd_sort_no as d1_sort, ccb.cd_sort_no as d2_sort, ccc.cd_sort_no as d3_sort
    ,cca.cd_used as d1_used, ccb.cd_used as d2_used, ccc.cd_used as d3_used
    , COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as tree_text
    ,(select COALESCE( sum(fis.fi_amount) ,0)
            from finance_import fis
            where fis.fi_account = ccm.cd_seq and fis.fi_in_date between @f_date_s and @f_date_e) as in_cnt
    ,(select COALESCE( sum(fos.fo_amount) ,0)
        from finance_expense fos
        where fos.fo_account = ccm.cd_seq and fos.fo_out_date between @f_date_s and @f_date_e) as out_cnt
    , COALESCE(ba.ba_year, @ba_year) b_year, COALESCE(ba.ba_account, ccm.cd_seq) b_acc, COALESCE(ba.ba_amount, 0) b_amt
    , ba.*
from christ_code ccm
    left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
    left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)
    left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq)
    left outer join christ_code_define cccd on (ccm.cd_seq = cccd.cdd_seq)
    left outer join budget_account ba on (ccm.cd_seq = ba.ba_account and ba.ba_year = @ba_year)
where ccm.cd_cdd_fk in ( {0} )
        and (select count(scca.cd_seq) from christ_code scca where scca.cd_parent_cd_seq = ccm.cd_seq) = 0
order by cccd.cdd_type, cccd.cdd_sort_no, ccm.cd_sort_no",
 fvalue);


            // The year and both dates are bound as text. The dates use "yyyy-MM-dd", and BETWEEN
            // includes both the start and end dates.
            lcmd.Parameters.Add("@ba_year", FbDbType.VarChar).Value = arg_year.ToString();
            lcmd.Parameters.Add("@f_date_s", FbDbType.VarChar).Value = arg_def_sdate.ToString("yyyy-MM-dd");
            lcmd.Parameters.Add("@f_date_e", FbDbType.VarChar).Value = arg_def_edate.ToString("yyyy-MM-dd");

            // Binds one value per placeholder, in the same index order used when fvalue was built.
            for (int i = 0; i < arg_def_code.Count; i++)
            {
                lcmd.Parameters.Add("@cd_cdd_fk_" + i, FbDbType.VarChar).Value = arg_def_code[i];
            }


            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                FbTransaction trn = lCon.BeginTransaction();


                lcmd.Transaction = trn;


                try
                {
                    FbDataReader lfbReader = lcmd.ExecuteReader(CommandBehavior.Default);

                    while (lfbReader.Read())
                    {
                        // The "as" casts give null when the column value is DBNull or of another
                        // type, so both nullables must be read with that in mind.
                        bool? irow_used = lfbReader["CD_USED"] as bool?;
                        decimal? irow_b_amount = lfbReader["BA_AMOUNT"] as decimal?;

                        // Skips codes marked not used that have no budget amount for the year. A
                        // code that is not used but still has a budget row is kept.
                        if (irow_used == false && irow_used != null && irow_b_amount == null) { continue; }

                        DataRow row = dt.NewRow();


                        row["BA_CODE"] = lfbReader["BA_CODE"];

                        // Codes without a budget row have a null BA_YEAR, so the row takes B_YEAR,
                        // which falls back to the requested year.
                        if (string.IsNullOrWhiteSpace(lfbReader["BA_YEAR"].ToString())) { row["BA_YEAR"] = lfbReader["B_YEAR"]; } else { row["BA_YEAR"] = lfbReader["BA_YEAR"]; }

                        row["BA_MONTH"] = lfbReader["BA_MONTH"];
                        row["BA_DAY"] = lfbReader["BA_DAY"];
                        row["BA_QUARTER"] = lfbReader["BA_QUARTER"];

                        // The amount always comes from B_AMT, so codes without a budget row show
                        // 0.
                        row["BA_AMOUNT"] = lfbReader["B_AMT"];
                        row["EXT_INCOME_Amount"] = lfbReader["IN_CNT"];
                        row["EXT_EXPENSE_Amount"] = lfbReader["OUT_CNT"];
                        // The balance and rate columns start at zero and are overwritten by
                        // mBudget_Used_Process after the load.
                        row["EXT_INCOME_Balance"] = new decimal(0.00);
                        row["EXT_INCOME_Rate"] = new decimal(0.00);
                        row["EXT_EXPENSE_Balance"] = new decimal(0.00);
                        row["EXT_EXPENSE_Rate"] = new decimal(0.00);

                        row["c1_code"] = lfbReader["D1"];
                        row["c2_code"] = lfbReader["D2"];
                        row["c3_code"] = lfbReader["D3"];
                        row["c1_text"] = lfbReader["D1_TEXT"];
                        row["c2_text"] = lfbReader["D2_TEXT"];
                        row["c3_text"] = lfbReader["D3_TEXT"];

                        // Same fallback as BA_YEAR: without a budget row the account number is the
                        // code's own cd_seq.
                        if (string.IsNullOrWhiteSpace(lfbReader["BA_ACCOUNT"].ToString())) { row["BA_ACCOUNT"] = lfbReader["B_ACC"]; } else { row["BA_ACCOUNT"] = lfbReader["BA_ACCOUNT"]; }

                        row["BA_ACCOUNT_NAME"] = lfbReader["CD_TEXT"];
                        row["EXT_FULL_ACCOUNT_NAME"] = lfbReader["TREE_TEXT"];
                        row["EXT_ACCOUNT_IS_USED"] = lfbReader["CD_USED"];

                        row["BA_AMOUNT_SUB"] = lfbReader["BA_AMOUNT_SUB"];
                        row["BA_AMOUNT_DSUB"] = lfbReader["BA_AMOUNT_DSUB"];

                        // When no stored type exists, it is chosen from the code's define key:
                        // "20", "18" and "28" map to the values shown, and any other key leaves it
                        // null.
                        if (string.IsNullOrWhiteSpace(lfbReader["BA_ACCOUNT_TYPE"].ToString()))
                        {
                            if (lfbReader["cd_cdd_fk"].ToString() == "20") { row["BA_ACCOUNT_TYPE"] = 741; }        //세입
                            else if (lfbReader["cd_cdd_fk"].ToString() == "18") { row["BA_ACCOUNT_TYPE"] = 733; }   //세출 사역
                            else if (lfbReader["cd_cdd_fk"].ToString() == "28") { row["BA_ACCOUNT_TYPE"] = 734; }   //세출 행정
                            else { row["BA_ACCOUNT_TYPE"] = DBNull.Value; }
                        }
                        else { row["BA_ACCOUNT_TYPE"] = lfbReader["BA_ACCOUNT_TYPE"]; }


                        // Define key "20" defaults to io type 1 and every other key to 0.
                        // mBudget_Update sums io types 1 and 0 separately.
                        if (string.IsNullOrWhiteSpace(lfbReader["BA_ACCOUNT_IO_TYPE"].ToString()))
                        {
                            if (lfbReader["cd_cdd_fk"].ToString() == "20") { row["BA_ACCOUNT_IO_TYPE"] = 1; }
                            else { row["BA_ACCOUNT_IO_TYPE"] = 0; }
                        }
                        else { row["BA_ACCOUNT_IO_TYPE"] = lfbReader["BA_ACCOUNT_IO_TYPE"]; }


                        // Rows without a budget row get App.appDateTimeNowInit as their register
                        // time and 0 as their register member sequence.
                        if (string.IsNullOrWhiteSpace(lfbReader["BA_REGISTER_DATETIME"].ToString())) { row["BA_REGISTER_DATETIME"] = App.appDateTimeNowInit; } else { row["BA_REGISTER_DATETIME"] = lfbReader["BA_REGISTER_DATETIME"]; }
                        row["BA_MODY_DATETIME"] = lfbReader["BA_MODY_DATETIME"];

                        if (string.IsNullOrWhiteSpace(lfbReader["BA_REGISTER_CM_SEQ"].ToString())) { row["BA_REGISTER_CM_SEQ"] = 0; } else { row["BA_REGISTER_CM_SEQ"] = lfbReader["BA_REGISTER_CM_SEQ"]; }
                        row["BA_MODY_CM_SEQ"] = lfbReader["BA_MODY_CM_SEQ"];

                        row["BA_REGISTER_CM_NAME"] = lfbReader["BA_REGISTER_CM_NAME"];
                        row["BA_MODY_CM_NAME"] = lfbReader["BA_MODY_CM_NAME"];

                        row["CD_DEPTH_CNT"] = lfbReader["DEPTH_CNT"];
                        row["CD_TREE_DEPTH"] = lfbReader["CD_TREE_DEPTH"];

                        // A child count of 0 marks the row as an account with a settable budget
                        // and no grid background. A nonzero count clears both flags and sets a
                        // light background color.
                        if (int.Parse(row["CD_DEPTH_CNT"].ToString()) == 0)
                        {
                            row["EXT_IS_ACCOUNT_TYPE"] = true;
                            row["EXT_IS_BUDGET_SET"] = true;
                            row["EXT_GRID_BACKCOLOR"] = DBNull.Value;
                        }
                        else
                        {
                            row["EXT_IS_ACCOUNT_TYPE"] = false;
                            row["EXT_IS_BUDGET_SET"] = false;
                            row["EXT_GRID_BACKCOLOR"] = "#FFFFE6";
                        }

                        dt.Rows.Add(row);

                    }

                    trn.Commit();
                    // The count is taken after the commit, so it includes only rows that passed
                    // the skip rule above.
                    lfillRowCount = dt.Rows.Count;
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd != null) { lcmd.Dispose(); lcmd = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }




            // Runs after the connection is closed. Every row visible through the table's default
            // view gets its balances and rates recomputed.
            foreach (DataRowView dv in dt.DefaultView)
            {
                DataRow drw = dv.Row;

                mBudget_Used_Process(drw);

            }






            return lfillRowCount;
        }


        /// <summary>
        /// Derives, from BA_AMOUNT and the income and expense amounts, a balance and a truncated
        /// percentage for each side. The percentage is capped at ±999 and a display rate at ±100,
        /// and a color is set from the display rates. All values are written back into the row.
        /// </summary>
        protected internal void mBudget_Used_Process(DataRow row)
        {
            decimal dcm_BA_AMOUNT = 0.00M;
            decimal dcm_EXT_INCOME_Amount = 0.00M;
            decimal dcm_EXT_EXPENSE_Amount = 0.00M;


            decimal _IN_Balance = 0.00M;

            decimal _IN_Per = 0.00M;
            decimal _IN_Per_max = 0.00M;
            decimal _OUT_Balance = 0.00M;

            decimal _OUT_Per = 0.00M;
            decimal _OUT_Per_max = 0.00M;





            // TryParse leaves 0 for DBNull, empty or non-numeric text, so a row with any of these
            // values ends with zero balance and zero rates.
            decimal.TryParse(row["BA_AMOUNT"].ToString(), out dcm_BA_AMOUNT);

            decimal.TryParse(row["EXT_INCOME_Amount"].ToString(), out dcm_EXT_INCOME_Amount);
            decimal.TryParse(row["EXT_EXPENSE_Amount"].ToString(), out dcm_EXT_EXPENSE_Amount);




            // A negative budget keeps both income rates at 0.
            if (dcm_BA_AMOUNT < 0.00M)
            {
                _IN_Per = 0.00M;
                _IN_Per_max = 0.00M;
            }
            else if (dcm_BA_AMOUNT > 0.00M && dcm_EXT_INCOME_Amount > 0.00M)
            {
                _IN_Balance = dcm_BA_AMOUNT - dcm_EXT_INCOME_Amount;

                // Example: budget 200000 and income 150000 give a balance of 50000 and 150000 /
                // 200000 * 100 = 75, which truncates to 75.
                _IN_Per = decimal.Truncate((dcm_EXT_INCOME_Amount / dcm_BA_AMOUNT * 100.00M));
                // Example: budget 1000 and income 12345 give 1234.5, which truncates to 1234 and
                // is capped at 999.
                if (_IN_Per > 999.00M) { _IN_Per = 999.00M; }
                else if (_IN_Per < -999.00M) { _IN_Per = -999.00M; }

                // The display rate is the percentage clamped to ±100, so 1234 becomes 100 while 75
                // stays 75.
                if (_IN_Per > 100.00M) { _IN_Per_max = 100.00M; }
                else if (_IN_Per < -100.00M) { _IN_Per_max = -100.00M; }
                else { _IN_Per_max = _IN_Per; }
            }



            // The expense side follows the same rules as the income side, with expense amounts in
            // place of income.
            if (dcm_BA_AMOUNT < 0.00M)
            {
                _OUT_Per = 0.00M;
                _OUT_Per_max = 0.00M;
            }
            if (dcm_BA_AMOUNT > 0.00M && dcm_EXT_EXPENSE_Amount > 0.00M)
            {

                _OUT_Balance = dcm_BA_AMOUNT - dcm_EXT_EXPENSE_Amount;

                // Example: budget 200000 and expense 250000 give a balance of -50000, a percentage
                // of 125 and a display rate of 100.
                _OUT_Per = decimal.Truncate((dcm_EXT_EXPENSE_Amount / dcm_BA_AMOUNT * 100.00M));
                if (_OUT_Per > 999.00M) { _OUT_Per = 999.00M; }
                else if (_OUT_Per < -999.00M) { _OUT_Per = -999.00M; }

                if (_OUT_Per > 100.00M) { _OUT_Per_max = 100.00M; }
                else if (_OUT_Per < -100.00M) { _OUT_Per_max = -100.00M; }
                else { _OUT_Per_max = _OUT_Per; }
            }

            // Both branches store the balance as a decimal, with 0 when there is no difference.
            if (_IN_Balance != 0.00M) { row["EXT_INCOME_Balance"] = _IN_Balance; } else { row["EXT_INCOME_Balance"] = new decimal(0.00); }


            // The rates are already whole numbers after Truncate, so the ToInt32 conversion loses
            // nothing.
            row["EXT_INCOME_Rate"] = decimal.ToInt32(_IN_Per);
            row["EXT_INCOME_RateMax"] = decimal.ToInt32(_IN_Per_max);

            row["EXT_EXPENSE_Balance"] = _OUT_Balance;
            row["EXT_EXPENSE_Rate"] = decimal.ToInt32(_OUT_Per);
            row["EXT_EXPENSE_RateMax"] = decimal.ToInt32(_OUT_Per_max);


            // A display rate of 100 on either side selects the first color. With an expense rate
            // of 125, the row gets "#DD7D96 ".
            if (_IN_Per_max >= 100 || _OUT_Per_max >= 100) { row["EXT_BALANCE_USED_COLOR"] = "#DD7D96 "; } else { row["EXT_BALANCE_USED_COLOR"] = "#7D93DD"; }


        }


        /// <summary>
        /// Saves one account row's budget amount. A row with a blank BA_CODE is inserted as a new
        /// BUDGET_ACCOUNT row; otherwise the existing row with that code gets the new amount.
        /// Returns 1 after the commit or throws.
        /// </summary>
        protected internal int mBudget_Account_Update(DataRow argDrAccount)
        {
            DataRow drAccount = argDrAccount;

            if (drAccount == null)
            {
                throw new Exception("업데이트할 데이터가 부족합니다. [dataset]");
            }

            // BA_AMOUNT must be present and non-blank after trimming and removing quotes. A
            // non-numeric value still passes this check.
            if (drAccount["BA_AMOUNT"] == null || drAccount["BA_AMOUNT"] == DBNull.Value || string.IsNullOrWhiteSpace(drAccount["BA_AMOUNT"].ToString().Trim().Replace("'", "")))
            {
                throw new Exception("업데이트할 데이터가 부족합니다. [예산금액]");
            }


            int rv_val = -1;

            bool isBudgetSet = true;
            // A blank BA_CODE means the account has no stored budget row yet, which selects the
            // insert path below.
            string ba_code = drAccount["BA_CODE"].ToString();



            decimal amount = 0.00M;
            // The parsed amount is used only by the update path; a non-numeric value becomes 0
            // there.
            decimal.TryParse(drAccount["BA_AMOUNT"].ToString(), out amount);


            FbConnection lCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand lcmd1 = lCon.CreateCommand();
            lcmd1.CommandType = CommandType.Text;

            if (string.IsNullOrWhiteSpace(ba_code))
            {
                isBudgetSet = false;

                // The row enters edit mode before BA_CODE is written; the failure path below ends
                // the edit when the insert path was taken.
                drAccount.BeginEdit();

                // The new code is the trimmed year text followed by the trimmed account text
                // without quotes: year 10 and account 315 give "10315".
                drAccount["BA_CODE"] = drAccount["BA_YEAR"].ToString().Trim() + drAccount["BA_ACCOUNT"].ToString().Trim().Replace("'", "");

                // Month, day, quarter, the sub account names and the modification time are stored
                // as null, and the register member sequence as 0.
                lcmd1.CommandText = @"
insert into budget_account 
    (ba_year, ba_month, ba_day, ba_quarter, ba_account, ba_code, ba_account_sub_name, ba_account_dsub_name, ba_amount, ba_amount_sub, ba_amount_dsub, ba_account_type, ba_account_io_type, 
     ba_mody_datetime, ba_register_cm_seq, ba_register_cm_name )
values 
    (@ba_year, null, null, null, @ba_account, @ba_code, null, null, @ba_amount, @ba_amount_sub, @ba_amount_dsub, @ba_account_type, @ba_account_io_type, 
     null, 0, null ) ";


                // The insert parameters take the row values as they are, including the unparsed
                // BA_AMOUNT.
                lcmd1.Parameters.Add("@BA_YEAR", FbDbType.Integer).Value = drAccount["BA_YEAR"];
                lcmd1.Parameters.Add("@BA_ACCOUNT", FbDbType.Integer).Value = drAccount["BA_ACCOUNT"];
                lcmd1.Parameters.Add("@BA_CODE", FbDbType.VarChar).Value = drAccount["BA_CODE"];
                lcmd1.Parameters.Add("@BA_AMOUNT", FbDbType.Decimal).Value = drAccount["BA_AMOUNT"];
                lcmd1.Parameters.Add("@BA_AMOUNT_SUB", FbDbType.Decimal).Value = drAccount["BA_AMOUNT_SUB"];
                lcmd1.Parameters.Add("@BA_AMOUNT_DSUB", FbDbType.Decimal).Value = drAccount["BA_AMOUNT_DSUB"];
                lcmd1.Parameters.Add("@BA_ACCOUNT_TYPE", FbDbType.SmallInt).Value = drAccount["BA_ACCOUNT_TYPE"];
                lcmd1.Parameters.Add("@BA_ACCOUNT_IO_TYPE", FbDbType.SmallInt).Value = drAccount["BA_ACCOUNT_IO_TYPE"];

            }
            else
            {
                // The update changes only the amount and the modification stamp of the row found
                // by BA_CODE; the modifying member sequence is set to 0.
                lcmd1.CommandText = @" UPDATE BUDGET_ACCOUNT SET BA_AMOUNT = @BA_AMOUNT, BA_MODY_DATETIME = current_timestamp, BA_MODY_CM_SEQ = 0 WHERE BA_CODE = @BA_CODE ";


                lcmd1.Parameters.Add("@BA_CODE", FbDbType.VarChar).Value = ba_code;
                lcmd1.Parameters.Add("@BA_AMOUNT", FbDbType.Decimal).Value = amount;
            }





            try
            {
                CommUtility.fClose_mSystem_DbConnect(lCon, dbConDataHelper.databaseServerType);

                FbTransaction trn = lCon.BeginTransaction();

                lcmd1.Transaction = trn;


                try
                {
                    // 예산 테이블을 업데이트 한다.
                    lcmd1.ExecuteNonQuery();


                    trn.Commit();
                    // rv_val becomes 1 only after the single insert or update has been committed.
                    rv_val = 1;
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    lcmd1.Dispose(); lcmd1 = null;
                    lCon.Close(); lCon.Dispose(); lCon = null;

                    // On failure the row keeps the BA_CODE built above; EndEdit here commits that
                    // edit on the DataRow only, while the database insert has been rolled back.
                    if (!isBudgetSet) { drAccount.EndEdit(); }

                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (lcmd1 != null) { lcmd1.Dispose(); lcmd1 = null; }
                if (lCon != null) { if (lCon.State != ConnectionState.Closed) { lCon.Close(); } lCon.Dispose(); lCon = null; }
            }

            return rv_val;
        }

    }


}
