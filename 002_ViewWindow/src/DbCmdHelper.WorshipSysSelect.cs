/*
 * Loads worship schedule settings, joined with their code entries, from a Firebird database into a
 * DataTable or into a single DataRow, then adds display text to each loaded row. The select method
 * builds its SQL from optional search fields and binds every value as a parameter. It runs the
 * query in a transaction and copies each result column into the caller's row by name. Once the
 * connection is released, it passes each filled row to the formatting helper, which writes day,
 * date and time text columns. A second method sums imported finance amounts per year and returns
 * the year with the largest total and the current year, each with its total. Each method opens its
 * own connection from the shared connection helper, wraps failures in a database-settings message,
 * and closes and disposes the connection in finally.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;

using System.Data;
using FirebirdSql.Data.FirebirdClient;
using ChurchManager.Library;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region 기준관리 - 수요예배

        /// <summary>
        /// 수요예배 기준관리 
        /// </summary>
        /// <param name="argData">수요예배 기준관리 조회결과 (널이면 argDataRow사용)</param>
        /// <param name="argDataRow">수요예배 기준관리 조회결과 (널이 아니면 argData 대신 이 행에 채움)</param>
        /// <param name="argIsClearData">데이타테이블 초기화 여부 (argData가 널이 아닐때 사용)</param>
        /// <param name="argSearch">수요예배 기준관리 ArgSearch</param>
        /// <returns></returns>
        protected internal int fWorship_Sys_Select(DataTable argData, DataRow argDataRow, bool argIsClearData, fWorship_Sys_Search argSearch = null)
        {

            // At least one target is required. When argData is given, its TableName must be
            // "worshipsys", which ties the call to a table whose columns match the names copied
            // below; a missing column makes the DataRow indexer throw. When both targets are
            // passed, results go into argDataRow, while the return value is argData's row count.
            if (argData == null && argDataRow == null)
            {
                throw new Exception("잘못된 데이터 템플릿 입니다. [EW301]");
            }
            else if (argData != null && argData.TableName != "worshipsys")
            {
                throw new Exception("잘못된 데이터 템플릿 입니다. [EW302]");
            }

            // Clearing happens before the query runs, so a failed query still leaves argData
            // empty. argData must be non-null when this flag is true.
            if (argIsClearData)
            {
                argData.Clear();
            }

            // A null search becomes a default search object, so the filter checks below read its
            // default field values instead of a null reference.
            if (argSearch == null)
            {
                argSearch = new fWorship_Sys_Search();
            }


            // Called before any search field is read, so every filter test below sees the values
            // as they are after this call.
            argSearch.ClearTrim();


            // The command is created from the helper's connection here, but the connection is
            // opened only later, inside the try block.
            FbConnection connection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;


            StringBuilder sb = new StringBuilder();


            #region Select 절

            // Firebird limits rows with FIRST n placed right after SELECT. Example: page_IsPageing
            // false and page_SetRow 1 gives "select  FIRST 1 cd.*, ...", so only the first row in
            // cd_sort_no order comes back. Any other combination leaves the row count unlimited.
            string TopClause = "";
            if (argSearch.page_IsPageing == false && argSearch.page_SetRow == 1)
            {
                TopClause = string.Format(" FIRST 1 ");
            }

            #endregion


            #region Where 절
            // Appended last, after every where condition, so the ordering by the code's sort
            // number applies to the whole filtered result.
            string orderClause = " order by cd.cd_sort_no asc ";

            // The column list starts without "select"; that keyword and TopClause are prefixed
            // when the command text is assembled. The full join plus the where test on
            // cd.cd_cdd_fk keeps code rows of that group whether or not they have a worship
            // setting, with null cws columns when they have none. Settings without a matching code
            // row drop out, because their null cd_cdd_fk fails the test. cws_wt_txt takes its text
            // from the ccwd join when cws_wd is 'WD020', and from ccwt otherwise.
            sb.Append(string.Format(@"
    cd.*,
    cca.cd_text as cd_d1_txt, ccb.cd_text as cd_d2_txt, ccc.cd_text as cd_d3_txt,
    ccdp.cd_text as cws_depart_txt,
    case when ( cws.cws_wd='WD020' ) then ccwd.cd_text else ccwt.cd_text end cws_wt_txt, 
    ccwd.cd_text cws_wd_txt, ccct.cd_text cws_ct_txt, cws_type, cccat.cd_text cws_type_txt,
    cws.cws_uid, 
    cws.cws_reg_date, 
    cws.cws_mody_date, 
    cws.cws_year, 
    cws.cws_code, 
    cws.cws_wt, 
    cws.cws_wd, 
    cws.cws_ct, 
    cws.cws_depart, 
    cws.cws_wm0, 
    cws.cws_wm1, 
    cws.cws_wm2, 
    cws.cws_wm3, 
    cws.cws_wm4, 
    cws.cws_wm5, 
    cws.cws_wm6, 
    cws.cws_date_from, 
    cws.cws_date_to, 
    cws.cws_time_ready, 
    cws.cws_time_from, 
    cws.cws_time_to, 
    cws.cws_place
from christ_worship_sys cws
    full join christ_code cd on (cws.cws_code = cd.cd_seq)
    left outer join christ_code cca on (cd.cd_d1 = cca.cd_seq)
    left outer join christ_code ccb on (cd.cd_d2 = ccb.cd_seq)
    left outer join christ_code ccc on (cd.cd_d3 = ccc.cd_seq)
    left outer join christ_code ccdp on (ccdp.cd_seq = cws.cws_depart)
    left outer join christ_code ccwt on (cws.cws_wt = ccwt.cd_code and ccwt.cd_cdd_fk = 34)
    left outer join christ_code ccwd on (cws.cws_wd = ccwd.cd_code and ccwd.cd_cdd_fk = 35 )
    left outer join christ_code ccct on (cws.cws_ct = ccct.cd_seq)
    left outer join christ_code cccat on (cws.cws_type = cccat.cd_code and cccat.cd_cdd_fk = 36 )
where cd.cd_cdd_fk = '26'
            "));

            // Each optional filter adds an "and" condition with its own named parameter, so the
            // filters combine and no value is concatenated into the SQL text. A filter on a cws
            // column also removes code rows that have no worship setting, since their cws columns
            // are null.
            if (argSearch.cws_cd_seq.HasValue == true)
            {
                sb.Append(@" and cd.cd_seq = @cd_seq");
                cmd.Parameters.Add("@cd_seq", FbDbType.Integer).Value = argSearch.cws_cd_seq;
            }
            if (!string.IsNullOrWhiteSpace(argSearch.cws_uid))
            {
                sb.Append(@" and cws.cws_uid = @cws_uid");
                cmd.Parameters.Add("@cws_uid", FbDbType.VarChar).Value = argSearch.cws_uid;
            }
            if (!string.IsNullOrWhiteSpace(argSearch.cws_wtype))
            {
                sb.Append(@" and  cws.cws_wt = @cms_wt ");
                cmd.Parameters.Add("@cms_wt", FbDbType.VarChar).Value = argSearch.cws_wtype;
            }

            if (!string.IsNullOrWhiteSpace(argSearch.cws_dtype))
            {
                sb.Append(@" and  cws.cws_wd = @cms_wd ");
                cmd.Parameters.Add("@cms_wd", FbDbType.VarChar).Value = argSearch.cws_dtype;
            }

            // CONTAINING is Firebird's case-insensitive substring match, so a name fragment
            // matches anywhere in cd_text.
            if (!string.IsNullOrWhiteSpace(argSearch.cws_wname))
            {
                sb.Append(@" and cd.cd_text CONTAINING @cms_name");
                cmd.Parameters.Add("@cms_name", FbDbType.VarChar).Value = argSearch.cws_wname;
            }

            // whereCommon holds a date-in-range test: a setting matches when f_cws_date lies
            // between cws_date_from and cws_date_to, with both ends inclusive. The parameter
            // appears twice in the text and is added once.
            string whereCommon = "";
            if (argSearch.f_cws_date.HasValue == true)
            {
                whereCommon = " (cws.cws_date_from <= @fcws_date and cws.cws_date_to >= @fcws_date) ";
                cmd.Parameters.Add("@fcws_date", FbDbType.Date).Value = argSearch.f_cws_date;
            }

            // whereDetail collects one equality test for each non-null weekday filter, joined with
            // "or", so a row matches when any of those flags equals its requested value. @fcws0 to
            // @fcws6 map Sunday to Saturday onto cws_wm0 to cws_wm6.
            string whereDetail = "";

            // Sunday is checked first, so it starts the string without a separator. Each later day
            // first checks whether whereDetail already has text before adding " or ".
            if (argSearch.SundayChecked != null)
            {
                whereDetail = "  cws.cws_wm0=@fcws0 ";
                cmd.Parameters.Add("@fcws0", FbDbType.Boolean).Value = argSearch.SundayChecked;
            }
            if (argSearch.MondayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += "  cws.cws_wm1=@fcws1 ";
                cmd.Parameters.Add("@fcws1", FbDbType.Boolean).Value = argSearch.MondayChecked;
            }
            if (argSearch.TuesdayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += "  cws.cws_wm2=@fcws2 ";
                cmd.Parameters.Add("@fcws2", FbDbType.Boolean).Value = argSearch.TuesdayChecked;
            }
            if (argSearch.WednesdayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += " cws.cws_wm3=@fcws3 ";
                cmd.Parameters.Add("@fcws3", FbDbType.Boolean).Value = argSearch.WednesdayChecked;
            }
            if (argSearch.ThursdayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += " cws.cws_wm4=@fcws4 ";
                cmd.Parameters.Add("@fcws4", FbDbType.Boolean).Value = argSearch.ThursdayChecked;
            }
            if (argSearch.FridayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += " cws.cws_wm5=@fcws5 ";
                cmd.Parameters.Add("@fcws5", FbDbType.Boolean).Value = argSearch.FridayChecked;
            }
            if (argSearch.SaturdayChecked != null)
            {
                if (string.IsNullOrWhiteSpace(whereDetail) == false)
                {
                    whereDetail += " or ";
                }
                whereDetail += " cws.cws_wm6=@fcws6 ";
                cmd.Parameters.Add("@fcws6", FbDbType.Boolean).Value = argSearch.SaturdayChecked;
            }




            // Example: with f_cws_date set and only the Monday and Wednesday filters set, the
            // appended text is " and ( (date test) or (  cws.cws_wm1=@fcws1  or
            // cws.cws_wm3=@fcws3 ))", so a row passes on either the date range or a day flag. With
            // only one group, it is appended alone; with neither, no condition is added.
            if (!string.IsNullOrWhiteSpace(whereCommon) && !string.IsNullOrWhiteSpace(whereDetail))
            {
                sb.Append(string.Format(@" and ( {0} or ( {1} ))", whereCommon, whereDetail));
            }
            else if (!string.IsNullOrWhiteSpace(whereCommon))
            {
                sb.Append(string.Format(@" and {0} ", whereCommon));
            }
            else if (!string.IsNullOrWhiteSpace(whereDetail))
            {
                sb.Append(string.Format(@" and ( {0} ) ", whereDetail));
            }
            #endregion



            #region 실행절
            // The final statement is "select", the optional FIRST clause, the column list with
            // joins and conditions, and then the order by.
            cmd.CommandText = " select " + TopClause + sb.ToString() + orderClause;

            // Set only after the reader loop succeeds. Every failure path below throws instead of
            // returning this initial value.
            int iRes = -1;
            try
            {
                connection.Open();

                // The reader runs inside an explicit transaction, which is committed after all
                // rows are read or rolled back in the catch below.
                FbTransaction trans = connection.BeginTransaction();
                cmd.Transaction = trans;

                try
                {
                    FbDataReader dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        // With argDataRow set, every result row is written into that same row, so
                        // after the loop it holds the last row read. Otherwise, each result gets a
                        // fresh row built from argData's schema.
                        DataRow dataRow;
                        if (argDataRow != null)
                        {
                            dataRow = argDataRow;
                        }
                        else
                        {
                            dataRow = argData.NewRow();
                        }

                        // GRID_CHECKED starts false for each loaded row. The reader is indexed by
                        // upper-case names because Firebird reports unquoted aliases in upper
                        // case.
                        dataRow["GRID_CHECKED"] = false;
                        dataRow["CD_SEQ"] = dr["CD_SEQ"];
                        dataRow["CD_CODE"] = dr["CD_CODE"];
                        dataRow["CD_CDD_FK"] = dr["CD_CDD_FK"];
                        dataRow["CD_TEXT"] = dr["CD_TEXT"];
                        dataRow["CD_VALUE"] = dr["CD_VALUE"];
                        dataRow["CD_SORT_NO"] = dr["CD_SORT_NO"];
                        dataRow["CD_USED"] = dr["CD_USED"];
                        dataRow["CD_DELETED"] = dr["CD_DELETED"];
                        dataRow["CD_REG_TIMESTAMP"] = dr["CD_REG_TIMESTAMP"];
                        dataRow["CD_MODY_TIMESTAMP"] = dr["CD_MODY_TIMESTAMP"];
                        dataRow["CD_PARENT_CD_SEQ"] = dr["CD_PARENT_CD_SEQ"];
                        dataRow["CD_TREE_DEPTH"] = dr["CD_TREE_DEPTH"];
                        dataRow["CD_USING_YEAR"] = dr["CD_USING_YEAR"];
                        dataRow["CD_CAN_DELETE"] = dr["CD_CAN_DELETE"];
                        dataRow["CD_CAN_MODY"] = dr["CD_CAN_MODY"];
                        dataRow["CD_D1"] = dr["CD_D1"];
                        dataRow["CD_D2"] = dr["CD_D2"];
                        dataRow["CD_D3"] = dr["CD_D3"];
                        dataRow["CD_D1_TXT"] = dr["CD_D1_TXT"];
                        dataRow["CD_D2_TXT"] = dr["CD_D2_TXT"];
                        dataRow["CD_D3_TXT"] = dr["CD_D3_TXT"];
                        dataRow["CWS_UID"] = dr["CWS_UID"];
                        dataRow["CWS_REG_DATE"] = dr["CWS_REG_DATE"];
                        dataRow["CWS_MODY_DATE"] = dr["CWS_MODY_DATE"];
                        dataRow["CWS_YEAR"] = dr["CWS_YEAR"];
                        dataRow["CWS_CODE"] = dr["CWS_CODE"];
                        dataRow["CWS_WT"] = dr["CWS_WT"];
                        dataRow["CWS_WD"] = dr["CWS_WD"];
                        dataRow["CWS_CT"] = dr["CWS_CT"];
                        dataRow["CWS_DEPART"] = dr["CWS_DEPART"];
                        dataRow["CWS_WT_TXT"] = dr["CWS_WT_TXT"];
                        dataRow["CWS_WD_TXT"] = dr["CWS_WD_TXT"];
                        dataRow["CWS_CT_TXT"] = dr["CWS_CT_TXT"];
                        dataRow["CWS_DEPART_TXT"] = dr["CWS_DEPART_TXT"];
                        dataRow["CWS_WM0"] = dr["CWS_WM0"];
                        dataRow["CWS_WM1"] = dr["CWS_WM1"];
                        dataRow["CWS_WM2"] = dr["CWS_WM2"];
                        dataRow["CWS_WM3"] = dr["CWS_WM3"];
                        dataRow["CWS_WM4"] = dr["CWS_WM4"];
                        dataRow["CWS_WM5"] = dr["CWS_WM5"];
                        dataRow["CWS_WM6"] = dr["CWS_WM6"];
                        dataRow["CWS_DATE_FROM"] = dr["CWS_DATE_FROM"];
                        dataRow["CWS_DATE_TO"] = dr["CWS_DATE_TO"];
                        dataRow["CWS_TIME_READY"] = dr["CWS_TIME_READY"];
                        dataRow["CWS_TIME_FROM"] = dr["CWS_TIME_FROM"];
                        dataRow["CWS_TIME_TO"] = dr["CWS_TIME_TO"];
                        dataRow["CWS_PLACE"] = dr["CWS_PLACE"];
                        dataRow["CWS_TYPE"] = dr["CWS_TYPE"];
                        dataRow["CWS_TYPE_TXT"] = dr["CWS_TYPE_TXT"];

                        // New rows are added to argData only here, after all their columns are
                        // set. A row passed in as argDataRow is filled in place and never added.
                        if (argDataRow == null)
                        {
                            argData.Rows.Add(dataRow);
                        }
                    }
                    // Committed after the last row is read; the reader is then closed and disposed
                    // if it is still open.
                    trans.Commit();


                    #region DataReader 닫기
                    if (dr.IsClosed == false)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                    #endregion

                    // With argData, the count is its total number of rows, including any rows kept
                    // from earlier when argIsClearData is false. With only argDataRow, the result
                    // is 1 even when the query returned no rows.
                    if (argData == null) { iRes = 1; } else { iRes = argData.Rows.Count; }
                }
                catch (Exception ex)
                {
                    // On failure, the transaction is rolled back and the connection closed here,
                    // before the log writes and the rethrow.
                    trans.Rollback();


                    #region Connect 닫기
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    #endregion

                    // Each failure appends two entries to a fixed error log file: the date with
                    // the exception message, then the full command text. The text shows parameter
                    // names only, because values are bound separately.
                    System.IO.File.AppendAllText(@"c:\ucms-error.txt", "\n\n Command Error::" + DateTime.Now.ToShortDateString() + "\n" + ex.Message.ToString());
                    System.IO.File.AppendAllText(@"c:\ucms-error.txt", "\n\n Command Error::\n" + cmd.CommandText.ToString());

                    // This rethrow reaches the outer catch, which wraps it again. A caller
                    // therefore receives the database-settings message followed by the original
                    // message, with the inner exceptions kept.
                    throw new System.Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure: the command is disposed, and the connection is
                // closed if still open and then disposed. The post-processing below runs only
                // after this, with no database access left.
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (connection != null)
                {
                    if (connection.State != ConnectionState.Closed)
                    {
                        connection.Close();
                    }
                    connection.Dispose();
                    connection = null;
                }
            }

            #endregion

            // Display text is computed after loading rather than inside the reader loop.
            // argDataRow is formatted once even if the query returned no rows; otherwise every row
            // in argData is formatted, including rows kept from earlier calls.
            if (argDataRow != null)
            {
                fn_worship_MakeListData(argDataRow);
            }
            else
            {
                foreach (DataRow dr in argData.Rows)
                {
                    fn_worship_MakeListData(dr);
                }
            }


            return iRes;
        }

        /// <summary>
        /// Fills four display text columns of one row from its day flags, date range and times, so
        /// forRow must have CWS_WM_TXT, CWS_DATE_TXT, CWS_TIME_READY_TXT and CWS_TIME_TXT columns.
        /// Null values add nothing, so an all-null row gets four empty strings.
        /// </summary>
        private void fn_worship_MakeListData(DataRow forRow)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbd = new StringBuilder();
            StringBuilder sbt = new StringBuilder();
            StringBuilder sbtt = new StringBuilder();

            // The as casts yield null for DBNull or for any non-TimeSpan value, so missing times
            // are skipped instead of throwing.
            TimeSpan? tsReady = forRow["CWS_TIME_READY"] as TimeSpan?;
            TimeSpan? tsFrom = forRow["CWS_TIME_FROM"] as TimeSpan?;
            TimeSpan? tsTo = forRow["CWS_TIME_TO"] as TimeSpan?;

            if (tsReady.HasValue)
            {
                sbt.Append(tsReady.Value.ToString(@"hh\:mm"));
            }

            // Example: ready 09:30, from 10:00 and to 11:30 give CWS_TIME_READY_TXT "09:30" and
            // CWS_TIME_TXT " 10:00~11:30". With only a start time, CWS_TIME_TXT is " 10:00".
            if (tsFrom.HasValue)
            {
                sbtt.Append(" " + tsFrom.Value.ToString(@"hh\:mm"));
            }

            if (tsTo.HasValue)
            {
                sbtt.Append("~" + tsTo.Value.ToString(@"hh\:mm"));
            }

            #region 월~일 문자열 만들기\


            // Days are listed Monday to Saturday and then Sunday last, as 주일, each preceded by a
            // space. Example: WM1, WM3 and WM0 true give " 월 수 주일". A flag that is not true,
            // whether false or DBNull, is rewritten to false, so the row then holds a plain bool.
            if (forRow["CWS_WM1"] as bool? == true)
            {
                sb.Append(" 월");
            }
            else
            {
                forRow["CWS_WM1"] = false;
            }
            if (forRow["CWS_WM2"] as bool? == true)
            {
                sb.Append(" 화");
            }
            else
            {
                forRow["CWS_WM2"] = false;
            }
            if (forRow["CWS_WM3"] as bool? == true)
            {
                sb.Append(" 수");
            }
            else
            {
                forRow["CWS_WM3"] = false;
            }
            if (forRow["CWS_WM4"] as bool? == true)
            {
                sb.Append(" 목");
            }
            else
            {
                forRow["CWS_WM4"] = false;
            }
            if (forRow["CWS_WM5"] as bool? == true)
            {
                sb.Append(" 금");
            }
            else
            {
                forRow["CWS_WM5"] = false;
            }
            if (forRow["CWS_WM6"] as bool? == true)
            {
                sb.Append(" 토");
            }
            else
            {
                forRow["CWS_WM6"] = false;
            }
            if (forRow["CWS_WM0"] as bool? == true)
            {
                sb.Append(" 주일");
            }
            else
            {
                forRow["CWS_WM0"] = false;
            }

            #endregion



            #region 요일 시간 String 만들기
            // ToShortDateString follows the current culture's date format. With only an end date,
            // the text is " ~ " followed by that date.
            DateTime? by = forRow["CWS_DATE_FROM"] as DateTime?;
            DateTime? bt = forRow["CWS_DATE_TO"] as DateTime?;
            if (by.HasValue) { sbd.Append(" " + by.Value.ToShortDateString()); };
            if (bt.HasValue) { sbd.Append(" ~ " + bt.Value.ToShortDateString()); };
            #endregion

            // All four texts are written even when empty, replacing whatever the columns held
            // before.
            forRow["CWS_WM_TXT"] = sb.ToString();
            forRow["CWS_DATE_TXT"] = sbd.ToString();
            forRow["CWS_TIME_READY_TXT"] = sbt.ToString();
            forRow["CWS_TIME_TXT"] = sbtt.ToString();
        }
        #endregion



        #region 로그인 - 헌금자료 복사
        /// <summary>
        /// 로그인 - 헌금자료 복사 - 년도별 합계 조회 (합계가 가장 큰 년도, 그 합계, 올해 년도, 올해 합계)
        /// </summary>
        /// <returns></returns>
        protected internal ArrayList mFinance_Import_MaxSum_Year()
        {
            // Zero remains the result for any value the queries do not produce, such as with an
            // empty finance_import table or with no imports dated in the current year.
            int result_ym = 0;
            Int64 result_sum = 0;

            int result_ym_current = 0;
            Int64 result_sum_current = 0;

            // Both commands are created on this one connection and later share a single
            // transaction.
            FbConnection conn = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand cmdSel = conn.CreateCommand();
            cmdSel.CommandType = CommandType.Text;
            // Groups import amounts by the year of FI_IN_DATE, counts null amounts as 0, casts
            // each sum to bigint and keeps the group with the largest total. Example: with yearly
            // totals of 5,000,000 and 7,000,000, the second year and 7,000,000 are returned. Rows
            // with a null FI_IN_DATE form their own group with a null year; if that group has the
            // largest total, the null check below leaves both results at 0.
            cmdSel.CommandText = @"SELECT FIRST 1 EXTRACT(YEAR FROM FI_IN_DATE) as tot_year, CAST(sum(coalesce(fi_amount,0)) as bigint) as tot_amt from finance_import GROUP BY tot_year order by tot_amt desc";


            FbCommand cmdSelCurr = conn.CreateCommand();
            cmdSelCurr.CommandType = CommandType.Text;
            // Computes the same sum restricted to rows whose year equals the year of the database
            // server's current date, so at most one group is returned.
            cmdSelCurr.CommandText = @"SELECT FIRST 1 EXTRACT(YEAR FROM FI_IN_DATE) as tot_year, CAST(sum(coalesce(fi_amount,0)) as bigint) as tot_amt from finance_import WHERE EXTRACT(YEAR FROM FI_IN_DATE) = EXTRACT(YEAR FROM current_date) GROUP BY tot_year";

            try
            {
                // Called with the connection and the server type before the transaction is begun
                // on the connection.
                CommUtility.fClose_mSystem_DbConnect(conn, dbConDataHelper.databaseServerType);
                FbTransaction tr = conn.BeginTransaction();
                cmdSel.Transaction = tr;
                cmdSelCurr.Transaction = tr;

                try
                {
                    // A row's values are used only when both the year and the total are non-null.
                    // Both are parsed through their string forms into int and Int64.
                    FbDataReader dr = cmdSel.ExecuteReader();
                    if (dr.Read())
                    {
                        if (dr[0] != null && dr[0] != DBNull.Value && dr[1] != null && dr[1] != DBNull.Value)
                        {
                            result_ym = int.Parse(dr[0].ToString());
                            result_sum = Int64.Parse(dr[1].ToString());
                        }
                    }

                    FbDataReader drCurr = cmdSelCurr.ExecuteReader();
                    if (drCurr.Read())
                    {
                        if (drCurr[0] != null && drCurr[0] != DBNull.Value && drCurr[1] != null && drCurr[1] != DBNull.Value)
                        {
                            result_ym_current = int.Parse(drCurr[0].ToString());
                            result_sum_current = Int64.Parse(drCurr[1].ToString());
                        }
                    }

                    // Committed after both reads. A failure rolls back and rethrows, and the outer
                    // catch then wraps the exception with the database-settings message.
                    tr.Commit();
                }
                catch (Exception ex)
                {
                    tr.Rollback();
                    throw new System.Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs whether or not a read failed: cmdSel is disposed, and the connection is
                // closed if still open and then disposed.
                if (cmdSel != null)
                {
                    cmdSel.Dispose();
                    cmdSel = null;
                }
                if (conn != null)
                {
                    if (conn.State != ConnectionState.Closed)
                    {
                        conn.Close();
                    }
                    conn.Dispose();
                    conn = null;
                }
            }

            // Element order: index 0 is the year with the largest total, 1 is that total, 2 is the
            // current year and 3 is the current-year total. Callers must unbox by position,
            // because the list holds boxed int and Int64 values.
            return new ArrayList() { result_ym, result_sum, result_ym_current, result_sum_current };
        }
        #endregion


    }
}
