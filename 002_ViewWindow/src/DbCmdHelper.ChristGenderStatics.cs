/*
 * Four report queries fill a caller-supplied DataTable with label and count rows (TOT_ACCOUNT,
 * TOT_COUNT) read from CHRIST_MEMBER through Firebird: counts per gender, per ten-year age band,
 * per age band for one gender, and per duty code. Each method runs the same sequence: reject a
 * null table, build the SQL text, get a connection from dbConDataHelper, call
 * CommUtility.fClose_mSystem_DbConnect, start a transaction, read rows into new DataRows, commit,
 * then dispose the command and close and dispose the connection in finally. Rows are appended, so
 * rows already in the table stay. Each method returns -1; results come back only through the
 * table, and failures come back as exceptions.
 */
using System;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using System.Data;
using System.Data.Common;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region 보고서(통계) grdGender_Statistics
        /// <summary>
        /// Adds one row per distinct non-null CM_GENDER value, with the gender value itself as
        /// TOT_ACCOUNT and its member count as TOT_COUNT. argDts must already have TOT_ACCOUNT and
        /// TOT_COUNT columns; a missing column makes the row assignment throw, which rolls back the
        /// transaction and surfaces as the wrapped exception below.
        /// </summary>
        protected internal int mChrist_Gender_Get_AllGender(DataTable argDts)
        {
            int intReturn = -1;

            // A null table throws before any connection is created, so nothing needs cleanup on
            // this path.
            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            StringBuilder fQuery = new StringBuilder();

            // Members with a null gender are filtered out and appear in no row. An empty member
            // table yields no rows at all, because GROUP BY produces no groups when there is
            // nothing to group.
            fQuery.Append(" SELECT CM.CM_GENDER  AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_GENDER IS NOT NULL GROUP BY CM.CM_GENDER ");

            // The connection and command are created before the try block, so a failure here
            // propagates without the wrapping message and without the finally cleanup.
            FbConnection fbDbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmn = fbDbCon.CreateCommand();
            cmn.CommandType = CommandType.Text;
            cmn.CommandText = fQuery.ToString();

            try
            {
                // This helper call must stay ahead of BeginTransaction, which needs an open
                // connection to start a transaction.
                CommUtility.fClose_mSystem_DbConnect(fbDbCon, dbConDataHelper.databaseServerType);

                // The read runs inside an explicit transaction that is committed after the last
                // row is copied and rolled back if reading or filling argDts fails.
                FbTransaction cmnTransaction = fbDbCon.BeginTransaction();
                cmn.Transaction = cmnTransaction;

                try
                {
                    FbDataReader fbRead = cmn.ExecuteReader(CommandBehavior.Default);

                    while (fbRead.Read())
                    {
                        DataRow dr = argDts.NewRow();

                        dr["TOT_ACCOUNT"] = fbRead["TOT_ACCOUNT"];
                        dr["TOT_COUNT"] = fbRead["TOT_COUNT"];
                       
                        argDts.Rows.Add(dr);
                    }
                    // Commit runs while the reader is still open; the reader is closed and
                    // disposed only afterwards, on the success path.
                    cmnTransaction.Commit();

                    if (!fbRead.IsClosed)
                    {
                        fbRead.Close();
                        fbRead.Dispose();
                        fbRead = null;
                    }
                }
                catch (Exception innerEx)
                {
                    // Rolls back, then rethrows with the same message and the original as inner
                    // exception, so the outer catch wraps it again: the final message is the fixed
                    // prefix, a newline, then the original message, two levels of InnerException
                    // deep.
                    cmnTransaction.Rollback();
                    throw new Exception(innerEx.Message, innerEx);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including a missing column in argDts or a bad date
                // cast, is reported under this same fixed prefix, so the inner exception is where
                // the real cause is found.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and failure alike; the command is disposed before its
                // connection, and the State check skips Close on a connection that is already
                // closed.
                if (cmn != null)
                {
                    cmn.Dispose();
                    cmn = null;
                }

                if (fbDbCon != null)
                {
                    if (fbDbCon.State != ConnectionState.Closed)
                    {
                        fbDbCon.Close();
                    }
                    fbDbCon.Dispose();
                    fbDbCon = null;
                }
            }

            return intReturn;
        }
        #endregion 보고서(통계) grdGender_Statistics


        #region 보고서(통계) grdDept_Statistics
        /// <summary>
        /// Counts members with a non-null gender into ten age bands and adds one row per band, with
        /// the band label as TOT_ACCOUNT. Each UNION ALL branch is an aggregate without GROUP BY,
        /// so it returns one row even when its count is zero, and a successful call adds exactly
        /// ten rows.
        /// </summary>
        protected internal int mChrist_Gender_Get_AllAge(DataTable argDts)
        {
            int intReturn = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            StringBuilder fQuery = new StringBuilder();


            // Age is computed per member: the first eight characters of CM_BIRTHDAYN are split
            // into year, month and day, joined with hyphens, cast to DATE, and DATEDIFF in YEAR
            // units up to CURRENT_DATE plus one is the value compared with each band. For example,
            // a year difference of 34 gives 35, which only the 30 to 39 branch accepts. The >=
            // 10000000 test keeps values from 10000000 upward; characters that do not form a valid
            // date make the cast fail, and the whole query fails with it.
            fQuery.Append(" SELECT  '10미만' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 1 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 9) ) ");

            // The bands run 1-9, then 10-19 through 80-89 in steps of ten; a computed value below
            // 1 matches no branch, so that member is counted nowhere.
            fQuery.Append(" UNION ALL SELECT  '10대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 10 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 19) ) ");
            fQuery.Append(" UNION ALL SELECT  '20대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 20 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 29) ) ");
            fQuery.Append(" UNION ALL SELECT  '30대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 30 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 39) ) ");
            fQuery.Append(" UNION ALL SELECT  '40대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 40 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 49) ) ");
            fQuery.Append(" UNION ALL SELECT  '50대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 50 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 59) ) ");
            fQuery.Append(" UNION ALL SELECT  '60대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 60 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 69) ) ");
            fQuery.Append(" UNION ALL SELECT  '70대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 70 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 79) ) ");
            fQuery.Append(" UNION ALL SELECT  '80대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 80 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 89) ) ");
            // The last band has no upper limit, so every computed value of 90 or more lands here.
            fQuery.Append(" UNION ALL SELECT  '90대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND CM.CM_GENDER IS NOT NULL AND ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 90 ) ");


            FbConnection fbDbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmn = fbDbCon.CreateCommand();
            cmn.CommandType = CommandType.Text;
            cmn.CommandText = fQuery.ToString();

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbDbCon, dbConDataHelper.databaseServerType);

                FbTransaction cmnTransaction = fbDbCon.BeginTransaction();
                cmn.Transaction = cmnTransaction;

                try
                {
                    FbDataReader fbRead = cmn.ExecuteReader(CommandBehavior.Default);

                    while (fbRead.Read())
                    {
                        DataRow dr = argDts.NewRow();

                        // Only the label and count are copied; the band order in argDts is the
                        // order in which the reader returns the ten rows.
                        dr["TOT_ACCOUNT"] = fbRead["TOT_ACCOUNT"];
                        dr["TOT_COUNT"] = fbRead["TOT_COUNT"];
                       
                        argDts.Rows.Add(dr);
                    }
                    cmnTransaction.Commit();

                    if (!fbRead.IsClosed)
                    {
                        fbRead.Close();
                        fbRead.Dispose();
                        fbRead = null;
                    }
                }
                catch (Exception innerEx)
                {
                    cmnTransaction.Rollback();
                    throw new Exception(innerEx.Message, innerEx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmn != null)
                {
                    cmn.Dispose();
                    cmn = null;
                }

                if (fbDbCon != null)
                {
                    if (fbDbCon.State != ConnectionState.Closed)
                    {
                        fbDbCon.Close();
                    }
                    fbDbCon.Dispose();
                    fbDbCon = null;
                }
            }

            return intReturn;
        }
        #endregion 보고서(통계) grdDept_Statistics


        #region 보고서(통계) grdGenderAs_Statistics
        /// <summary>
        /// Same ten age bands and age formula as mChrist_Gender_Get_AllAge, optionally limited to
        /// one gender; a blank argGender means no gender filter. argGender must not be null: Trim
        /// is called on it before the try block, so null throws a NullReferenceException without
        /// the wrapping message.
        /// </summary>
        protected internal int mChrist_Gender_Get_AllAgeGender(DataTable argDts, string argGender)
        {
            int intReturn = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            // Single quotes are stripped and the cleaned text is kept in genderValue, because
            // argGender is then overwritten with the SQL fragment that goes into every branch.
            argGender = argGender.Trim().Replace("'", "");
            string genderValue = argGender;

            StringBuilder fQuery = new StringBuilder();

            // Blank input inserts only a space, so each WHERE reads ">= 10000000 AND" followed
            // directly by the age test; otherwise the fragment adds the gender equality with its
            // own trailing AND. Without a filter, members with a null gender still add nothing,
            // since COUNT(CM.CM_GENDER) skips nulls.
            if (string.IsNullOrWhiteSpace(argGender))
            {
                argGender = " ";
            }
            else
            {
                argGender = " CM.CM_GENDER = @CM_GENDER AND ";
            }

            // Differs from the unfiltered age query only by the inserted fragment in place of the
            // CM_GENDER IS NOT NULL test; band limits and the age formula are the same.
            fQuery.Append("         SELECT  '10미만' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 1 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 9) ) ");

            fQuery.Append(" UNION ALL SELECT  '10대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 10 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 19) ) ");
            fQuery.Append(" UNION ALL SELECT  '20대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 20 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 29) ) ");
            fQuery.Append(" UNION ALL SELECT  '30대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 30 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 39) ) ");
            fQuery.Append(" UNION ALL SELECT  '40대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 40 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 49) ) ");
            fQuery.Append(" UNION ALL SELECT  '50대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 50 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 59) ) ");
            fQuery.Append(" UNION ALL SELECT  '60대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 60 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 69) ) ");
            fQuery.Append(" UNION ALL SELECT  '70대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 70 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 79) ) ");
            fQuery.Append(" UNION ALL SELECT  '80대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 80 AND (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1 <= 89) ) ");
            fQuery.Append(" UNION ALL SELECT  '90대' AS TOT_ACCOUNT, COUNT(CM.CM_GENDER ) AS TOT_COUNT FROM CHRIST_MEMBER CM WHERE CM.CM_BIRTHDAYN >= 10000000 AND " + argGender + " ( (DATEDIFF( YEAR, cast( (substring(CM.CM_BIRTHDAYN from 1 for 4) ||'-'|| substring(CM.CM_BIRTHDAYN from 5 for 2) ||'-'|| substring(CM.CM_BIRTHDAYN from 7 for 2)) as date), CURRENT_DATE )+1) >= 90 ) ");


            FbConnection fbDbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmn = fbDbCon.CreateCommand();
            cmn.CommandType = CommandType.Text;
            cmn.CommandText = fQuery.ToString();

            // The parameter is added under the same condition that put @CM_GENDER into the text,
            // keeping the SQL and the parameter list in step; one value is bound for the name that
            // all ten branches use.
            if (!string.IsNullOrWhiteSpace(genderValue))
            {
                cmn.Parameters.AddWithValue("@CM_GENDER", genderValue);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbDbCon, dbConDataHelper.databaseServerType);

                FbTransaction cmnTransaction = fbDbCon.BeginTransaction();
                cmn.Transaction = cmnTransaction;

                try
                {
                    FbDataReader fbRead = cmn.ExecuteReader(CommandBehavior.Default);

                    while (fbRead.Read())
                    {
                        DataRow dr = argDts.NewRow();

                        dr["TOT_ACCOUNT"] = fbRead["TOT_ACCOUNT"];
                        dr["TOT_COUNT"] = fbRead["TOT_COUNT"];
                       
                        argDts.Rows.Add(dr);
                    }
                    cmnTransaction.Commit();

                    if (!fbRead.IsClosed)
                    {
                        fbRead.Close();
                        fbRead.Dispose();
                        fbRead = null;
                    }
                }
                catch (Exception innerEx)
                {
                    cmnTransaction.Rollback();
                    throw new Exception(innerEx.Message, innerEx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmn != null)
                {
                    cmn.Dispose();
                    cmn = null;
                }

                if (fbDbCon != null)
                {
                    if (fbDbCon.State != ConnectionState.Closed)
                    {
                        fbDbCon.Close();
                    }
                    fbDbCon.Dispose();
                    fbDbCon = null;
                }
            }

            return intReturn;
        }
        #endregion 보고서(통계) grdGenderAs_Statistics


        #region 보고서(통계) grdDuty_Statistics
        /// <summary>
        /// Counts members per duty code, labelled with the code's text from christ_code. A null or
        /// blank argDutyText means every duty group; otherwise only groups whose code text equals
        /// the trimmed, quote-stripped value are counted.
        /// </summary>
        protected internal int mChrist_Gender_Get_AllDuty(DataTable argDts, string argDutyText)
        {
            int intReturn = -1;

            if (argDts == null)
            {
                throw new Exception("가져올 데이터가 부족합니다.");
            }

            if(!string.IsNullOrWhiteSpace(argDutyText))
            {
                argDutyText = argDutyText.Trim().Replace("'", "");
            }

            StringBuilder fQuery = new StringBuilder();

            // The inner query groups members by cm_duty together with the joined code text and
            // sort number, and the outer query renames the columns. Members whose cm_duty matches
            // no cd_seq, including a null cm_duty, get a null cd_text and are labelled '미직분' by
            // coalesce; because cm_duty is part of the grouping, two different unmatched cm_duty
            // values give two separate '미직분' rows.
            fQuery.Append(@"
select a1 as tot_count, coalesce(a3, '미직분') tot_account, a4 tot_sort
from (
    select count(*) a1, cm.cm_duty a2, cc.cd_text a3, cc.cd_sort_no a4 from christ_member cm
        left join christ_code cc on ( cc.cd_seq = cm.cm_duty)
            ");
            if (!string.IsNullOrWhiteSpace(argDutyText))
            {
                // Filtering on cc.cd_text in WHERE drops the rows the left join left unmatched, so
                // with a filter no '미직분' row can appear and count(*) counts only members whose
                // duty code has that text.
                fQuery.Append(" where cc.cd_text = @CD_TEXT ");
            }
            // The ordering by cd_sort_no sits inside the derived table, after grouping by the same
            // sort number.
            fQuery.Append(@"
    group by cm.cm_duty, cc.cd_text, cc.cd_sort_no
    order by cc.cd_sort_no
)
            ");


            FbConnection fbDbCon = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmn = fbDbCon.CreateCommand();
            cmn.CommandType = CommandType.Text;
            cmn.CommandText = fQuery.ToString();

            // Bound under the same condition that added the WHERE clause, so the placeholder and
            // its parameter always appear together.
            if (!string.IsNullOrWhiteSpace(argDutyText))
            {
                cmn.Parameters.AddWithValue("@CD_TEXT", argDutyText);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbDbCon, dbConDataHelper.databaseServerType);

                FbTransaction cmnTransaction = fbDbCon.BeginTransaction();
                cmn.Transaction = cmnTransaction;

                try
                {
                    FbDataReader fbRead = cmn.ExecuteReader(CommandBehavior.Default);

                    while (fbRead.Read())
                    {
                        DataRow dr = argDts.NewRow();

                        // The lowercase aliases are unquoted, so Firebird stores them in upper
                        // case and these lookups find them; tot_sort reaches the reader but is not
                        // copied into argDts.
                        dr["TOT_ACCOUNT"] = fbRead["TOT_ACCOUNT"];
                        dr["TOT_COUNT"] = fbRead["TOT_COUNT"];

                        argDts.Rows.Add(dr);
                    }
                    cmnTransaction.Commit();

                    if (!fbRead.IsClosed)
                    {
                        fbRead.Close();
                        fbRead.Dispose();
                        fbRead = null;
                    }
                }
                catch (Exception innerEx)
                {
                    cmnTransaction.Rollback();
                    throw new Exception(innerEx.Message, innerEx);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (cmn != null)
                {
                    cmn.Dispose();
                    cmn = null;
                }

                if (fbDbCon != null)
                {
                    if (fbDbCon.State != ConnectionState.Closed)
                    {
                        fbDbCon.Close();
                    }
                    fbDbCon.Dispose();
                    fbDbCon = null;
                }
            }

            // Like the other three methods, returns -1 regardless of how many duty rows were
            // added.
            return intReturn;
        }
        #endregion 보고서(통계) grdDuty_Statistics
    }
}
