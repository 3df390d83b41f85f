/*
 * Reads and writes church member and attendance records in a Firebird database through one shared
 * pattern per method. Each method gets a fresh connection from dbConDataHelper, passes it to
 * CommUtility.fClose_mSystem_DbConnect, runs one command inside its own transaction, commits, and
 * disposes the command and connection in finally. The methods fill a caller-supplied member table,
 * reset or set the ischrist flag, return counts for the member status summary, build an empty
 * attendance DataTable schema, and delete one attendance row. No state is kept between calls, so
 * the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Xpf.Core;
using FirebirdSql.Data.FirebirdClient;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors.Settings;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region [ 일반쿼리  - 미니 ] 

        /// <summary>
        /// 교인리스트(간단히) 출력
        /// </summary>
        /// <param name="argDt"></param>
        /// <returns></returns>
        protected internal int fChristMemberSelect_Mini(DataTable argDt)
        {
            // A null table gives -1 before any connection is taken. Otherwise the result is 1 once
            // the query has run, or an exception.
            if (argDt == null)
            {
                return -1;
            }

            // Stays 0 only if an exception escapes. That path throws instead of returning, so a
            // normal return is always -1 or 1.
            int iSelect = 0;
            StringBuilder sbSelectQry = new StringBuilder();

            // The columns are read back by upper-case name below. Firebird reports unquoted
            // identifiers in upper case, so a column added here must also be copied in the read
            // loop to reach the table.
            sbSelectQry.Append("select cm.cm_seq, cm.cm_code, cm.cm_name, cm.cm_gender, cm_family_master_cm_seq, cm_christ_family_relation_txt, cm_duty_txt, cm_tel_no, cm_hp_no_f, cm_hp_no_m, cm_hp_no_l ");
            sbSelectQry.Append(" , cm.cm_photo_id_name, cm.cm_photo_id_path, cm.cm_photo_sub_name, cm.cm_photo_sub_path, cm.cm_ischrist ");

            //----------------------[ 교구, 교회학교 추가 ]

            sbSelectQry.Append(" , cm.cm_type, cm.cm_type_sub ");
            // The aliases cm_type_txt and cm_type_sub_txt become the CM_TYPE_TXT and
            // CM_TYPE_SUB_TXT reader fields. Renaming an alias breaks the lookups further down.
            sbSelectQry.Append(" , cc_type.cd_text cm_type_txt ");
            sbSelectQry.Append(" , cc_type_sub.cd_text cm_type_sub_txt ");

            sbSelectQry.Append("from christ_member cm ");
            // Left joins keep members that have no matching code row; their text columns come back
            // as DBNull. The cd_cdd_fk filter keeps each join to one code group, so a cd_seq
            // shared by several groups does not duplicate a member.
            sbSelectQry.Append("     left join christ_code cc_type on cm.cm_type = cc_type.cd_seq and cc_type.cd_cdd_fk=8  ");
            sbSelectQry.Append("     left join christ_code cc_type_sub on cm.cm_type_sub = cc_type_sub.cd_seq and cc_type_sub.cd_cdd_fk=15 ");
            //------------------------------------------

            sbSelectQry.Append(" order by cm.cm_name, cm.cm_code desc ");

            // The helper must return an FbConnection. Any other type makes the as cast yield null,
            // and CreateCommand then throws outside the try, so the database message below is not
            // added.
            FbConnection fConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fCommand = fConnection.CreateCommand();

            fCommand.CommandType = CommandType.Text;
            fCommand.CommandText = sbSelectQry.ToString();

            try
            {
                // BeginTransaction on the next line needs an open connection, so this call must
                // leave the connection usable.
                CommUtility.fClose_mSystem_DbConnect(fConnection, dbConDataHelper.databaseServerType);

                // The read-only select still runs in an explicit transaction. The commit or
                // rollback below ends it, and the finally block closes the connection.
                FbTransaction fTran = fConnection.BeginTransaction();
                fCommand.Transaction = fTran;

                try
                {
                    // Set before the reader runs, so an empty result still returns 1 and adds no
                    // rows.
                    iSelect = 1;

                    FbDataReader dataReader = fCommand.ExecuteReader(CommandBehavior.Default);

                    while (dataReader.Read())
                    {
                        // argDt must already contain every column assigned below, including
                        // EXT_HP_NO, EXT_CM_PIC_FULL, EXT_CM_PIC_SUB_FULL and CM_ISCHRIST_TXT. A
                        // missing column makes the indexer throw, which rolls back and rethrows.
                        DataRow trow = argDt.NewRow();

                        trow["CM_SEQ"] = dataReader["CM_SEQ"];
                        trow["CM_CODE"] = dataReader["CM_CODE"];
                        trow["CM_NAME"] = dataReader["CM_NAME"];
                        trow["CM_FAMILY_MASTER_CM_SEQ"] = dataReader["CM_FAMILY_MASTER_CM_SEQ"];
                        trow["CM_CHRIST_FAMILY_RELATION_TXT"] = dataReader["CM_CHRIST_FAMILY_RELATION_TXT"];
                        trow["CM_DUTY_TXT"] = dataReader["CM_DUTY_TXT"];
                        trow["CM_TEL_NO"] = dataReader["CM_TEL_NO"];
                        trow["CM_HP_NO_F"] = dataReader["CM_HP_NO_F"];
                        trow["CM_HP_NO_M"] = dataReader["CM_HP_NO_M"];
                        trow["CM_HP_NO_L"] = dataReader["CM_HP_NO_L"];

                        string strHpCell = "";

                        // DBNull converts to an empty string, so missing parts still yield dashes.
                        // For example, 010, 1234 and 5678 give "010-1234-5678". Three empty parts
                        // give "--", which the check below strips to blank, so the home number is
                        // used instead. A partial number such as "-1234-" is kept as is.
                        strHpCell = dataReader["CM_HP_NO_F"].ToString() + "-" + dataReader["CM_HP_NO_M"].ToString() + "-" + dataReader["CM_HP_NO_L"].ToString();

                        // 핸드폰 3조각이 없을 경우 집 전화번호 가져오도록 설정함.
                        if (string.IsNullOrWhiteSpace(strHpCell.Trim().Replace("-", "")))
                        {
                            trow["EXT_HP_NO"] = dataReader["CM_TEL_NO"].ToString();
                        }
                        else
                        {
                            trow["EXT_HP_NO"] = strHpCell;
                        }

                        /// 교인 사진 설정시.
                        if (!string.IsNullOrWhiteSpace(dataReader["CM_PHOTO_ID_NAME"].ToString()) && !string.IsNullOrWhiteSpace(dataReader["CM_PHOTO_ID_PATH"].ToString()))
                        {
                            // Set only when both name and path are non-blank; otherwise the column
                            // keeps its default. Both parts are trimmed and joined with a
                            // backslash after the App.StrChristianUrl prefix. For example, path
                            // "p" and name "a.jpg" give the prefix followed by "p\a.jpg".
                            trow["EXT_CM_PIC_FULL"] = App.StrChristianUrl + dataReader["CM_PHOTO_ID_PATH"].ToString().Trim() + "\\" + dataReader["CM_PHOTO_ID_NAME"].ToString().Trim();
                        }

                        // 교적 사진 설정시.
                        if (!string.IsNullOrWhiteSpace(dataReader["CM_PHOTO_SUB_NAME"].ToString()) && !string.IsNullOrWhiteSpace(dataReader["CM_PHOTO_SUB_PATH"].ToString()))
                        {
                            trow["EXT_CM_PIC_SUB_FULL"] = App.StrChristianUrl + dataReader["CM_PHOTO_SUB_PATH"].ToString().Trim() + "\\" + dataReader["CM_PHOTO_SUB_NAME"].ToString().Trim();
                        }

                        trow["CM_ISCHRIST"] = dataReader["CM_ISCHRIST"];
                        // The as bool? cast turns DBNull or a non-boolean value into null, and
                        // null is treated like false. Only a stored true gets the label; every
                        // other case gets an empty string.
                        if (trow["CM_ISCHRIST"] as bool? == true)
                        {
                            trow["CM_ISCHRIST_TXT"] = "인증";
                        }
                        else
                        {
                            trow["CM_ISCHRIST_TXT"] = "";
                        }

                        //----------------------[ 교구, 교회학교 추가 ]
                        trow["CM_TYPE"] = dataReader["CM_TYPE"];                    // 교구
                        // These are the left-joined values, so they may be DBNull when no code row
                        // matched.
                        trow["CM_TYPE_SUB"] = dataReader["CM_TYPE_SUB"];            // 교회학교
                        trow["CM_TYPE_TXT"] = dataReader["CM_TYPE_TXT"];        // 교구
                        trow["CM_TYPE_SUB_TXT"] = dataReader["CM_TYPE_SUB_TXT"];    // 교회학교


                        // Rows are added in query order: by name, then by code descending for
                        // equal names.
                        argDt.Rows.Add(trow);
                    }
                    // The commit happens while the reader is still open; the reader is closed only
                    // afterwards, and only if it is not already closed.
                    fTran.Commit();

                    if (!dataReader.IsClosed)
                    {
                        dataReader.Close();
                        dataReader.Dispose();
                        dataReader = null;
                    }
                }
                catch (Exception ex)
                {
                    fTran.Rollback();

                    // The rethrow keeps the message and wraps the original exception. It then
                    // passes through the outer catch.
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try ends here, including SQL and column errors from the
                // inner block, so callers always see this prefix followed by the original message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Runs on success and failure alike. It disposes the command before closing the
                // connection, and the null checks let it skip objects already released by an inner
                // catch.
                if (fCommand != null)
                {
                    fCommand.Dispose();
                    fCommand = null;
                }

                if (fConnection != null)
                {
                    if (fConnection.State != System.Data.ConnectionState.Closed)
                    {
                        fConnection.Close();
                    }
                    fConnection.Dispose();
                    fConnection = null;
                }
            }
            // The table is filled in place; the return value only reports whether the read
            // completed.
            return iSelect;
        }
        #endregion


        #region [ 특정쿼리  - 업데이트 ]

        /// <summary>
        /// 기본 수료여부 초기화
        /// </summary>        
        /// <returns></returns>
        protected internal int fChristMember_IsChristUpdate_Init()
        {
            // Only changed to 1 after a successful commit. Any failure throws, so -1 is never
            // returned in practice.
            int iResult = -1;

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();

            pCommand.CommandType = CommandType.Text;
            // The update has no where clause, so it clears the flag on every member row, deleted
            // ones included. fChristMember_IsChristUpdate can then set the flag for selected
            // members.
            pCommand.CommandText = " update christ_member a set a.cm_ischrist = 0  ";

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);

                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    // The affected row count is not used; success is judged only by the absence of
                    // an exception.
                    pCommand.ExecuteNonQuery();
                    pTran.Commit();

                    iResult = 1;
                }
                catch (Exception ex)
                {
                    // This catch releases the command and connection itself and nulls the
                    // variables, so the finally block sees null and does nothing more.
                    pTran.Rollback();
                    pCommand.Dispose();
                    pCommand = null;
                    pConnection.Close();
                    pConnection.Dispose();
                    pConnection = null;

                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Reached with non-null objects only on the success path, because the inner catch
                // has already nulled them.
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }
                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            // 1 after a committed update. Failures never reach this line.
            return iResult;
        }


        /// <summary>
        /// 수료여부 업데이트
        /// </summary>        
        /// <returns></returns>
        protected internal int fChristMember_IsChristUpdate(bool argIsChrist, List<string> argChristSeq)
        {
            // Only set to 1 after commit. Failures throw instead of returning -1.
            int iResult = -1;

            StringBuilder sbSelectQry = new StringBuilder();

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();
            pCommand.CommandType = CommandType.Text;
            pCommand.CommandText = "  ";

            // The rows are matched on cm_code, and every entry of argChristSeq is bound as one
            // value in the IN list.
            sbSelectQry.Append(" update christ_member a set a.cm_ischrist = @ischrist where a.cm_code in ( ");

            // 파라미터
            for (int i = 0; i < argChristSeq.Count(); i++)
            {
                // Builds one placeholder per item, with the comma only before later items. For 3
                // items the text becomes "in (  @cseq0, @cseq1, @cseq2 ) ". argChristSeq must be
                // non-null and hold at least one item, or the list has no values.
                if (i == 0)
                {
                    sbSelectQry.Append(" @cseq" + i.ToString());
                }
                else
                {
                    sbSelectQry.Append(", @cseq" + i.ToString());
                }
                // Each string is bound as BigInt, so the provider converts it to a number. Each
                // value must therefore hold only digits.
                pCommand.Parameters.Add("@cseq" + i.ToString(), FbDbType.BigInt).Value = argChristSeq[i];
            }
            sbSelectQry.Append(" ) ");

            pCommand.CommandText = sbSelectQry.ToString();

            // The same bool is written to every matched row. Rows whose code is not in the list
            // keep their current flag.
            pCommand.Parameters.Add("@ischrist", FbDbType.Boolean).Value = argIsChrist;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);

                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    pCommand.ExecuteNonQuery();
                    pTran.Commit();

                    iResult = 1;
                }
                catch (Exception ex)
                {
                    // As in the reset method, the command and connection are released here and
                    // nulled, so finally skips them.
                    pTran.Rollback();
                    pCommand.Dispose();
                    pCommand = null;
                    pConnection.Close();
                    pConnection.Dispose();
                    pConnection = null;

                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }

                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            // 1 after a committed update, even when no code matched and no row changed.
            return iResult;
        }
        #endregion


        #region [ 특정쿼리  - 셀렉트 ]

        /// <summary>
        /// 교인현황 - 삭제되지 않은 전체 교인 수
        /// </summary>        
        /// <returns></returns>
        protected internal int mChrist_MaxCount()
        {
            // Stays 0 when the scalar cannot be parsed.
            int iCount = 0;
            StringBuilder SelectQry = new StringBuilder();

            // Counts only rows whose deleted flag is 0; the other count methods in this file use
            // the same filter.
            SelectQry.Append(" SELECT COUNT(*)  AS TOT_COUNT FROM CHRIST_MEMBER WHERE CM_IS_DELETED=0 ");

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();
            pCommand.CommandType = CommandType.Text;
            pCommand.CommandText = SelectQry.ToString();

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);


                // The count runs inside a transaction, and the transaction is committed before the
                // value is parsed.
                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    // COUNT(*) always returns one row, so the scalar is not null here.
                    object oScalar = pCommand.ExecuteScalar();
                    pTran.Commit();

                    // The scalar is parsed through its string form; a failed parse leaves iCount
                    // at 0 rather than throwing.
                    int.TryParse(oScalar.ToString(), out iCount);
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }

                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            // A member count that is never negative, or an exception.
            return iCount;
        }

        /// <summary>
        /// 교인현황 - 생일은 음력 양력 셀렉. 간지.
        /// </summary>        
        /// <returns></returns>
        protected internal int mChrist_BirthdayCount_LunaAndKor(string argLunaS, string argLunaE, string argKorS, string argKorE)
        {
            // Stays 0 if the scalar cannot be parsed.
            int iCount = 0;
            StringBuilder SelectQry = new StringBuilder();

            // Characters 5 to 8 of CM_BIRTHDAYN are cut out and cast to an integer, then compared
            // inclusively with the bounds. For example, "19850314" gives "0314", then 314, which
            // falls inside bounds 301 and 331. Rows with the BT10010 code use the luna bounds and
            // rows with BT10020 use the kor bounds. Rows with any other code, or with no code row
            // at all, are not counted. The cast needs digits in those four positions.
            SelectQry.Append(@"
SELECT count(*) FROM CHRIST_MEMBER cm
 LEFT JOIN CHRIST_CODE B ON (B.CD_SEQ = cm.CM_BIRTHDAY_CODE)
WHERE cm.CM_IS_DELETED=0 AND
      ( ( B.CD_CODE='BT10010' and cast(substring(cm.CM_BIRTHDAYN from 5 for 4 ) as integer) >= @luna_s and cast(substring(cm.CM_BIRTHDAYN from 5 for 4 ) as integer) <= @luna_e  ) OR
      ( B.CD_CODE='BT10020' and cast(substring(cm.CM_BIRTHDAYN from 5 for 4 ) as integer) >= @kor_s and cast(substring(cm.CM_BIRTHDAYN from 5 for 4 ) as integer) <= @kor_e  ) )
       ");

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();
            pCommand.CommandType = CommandType.Text;
            pCommand.CommandText = SelectQry.ToString();
            // The string arguments are bound as Integer, so each must parse as a number, such as
            // "301", not "03-01". An empty range, where the start is greater than the end, counts
            // nobody for that code.
            pCommand.Parameters.Add("@luna_s", FbDbType.Integer).Value = argLunaS;
            pCommand.Parameters.Add("@luna_e", FbDbType.Integer).Value = argLunaE;
            pCommand.Parameters.Add("@kor_s", FbDbType.Integer).Value = argKorS;
            pCommand.Parameters.Add("@kor_e", FbDbType.Integer).Value = argKorE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);


                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    object oScalar = pCommand.ExecuteScalar();
                    pTran.Commit();

                    // The parsed count covers both code groups together; one row is counted once
                    // even though either branch may match it.
                    int.TryParse(oScalar.ToString(), out iCount);
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }

                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            return iCount;
        }

        /// <summary>
        /// 교인현황 - 등록 날짜 
        /// </summary>        
        /// <returns></returns>
        protected internal int mChrist_Count_Registed_DateFrom(string argLunaS, string argLunaE)
        {
            // Stays 0 if the scalar cannot be parsed.
            int iCount = 0;
            StringBuilder SelectQry = new StringBuilder();

            // BETWEEN includes both ends. The bounds are bound as strings and cast to varchar, so
            // the database converts them for comparison with cm_register_datetime. They must
            // therefore be in a form the database can convert.
            SelectQry.Append("select count(*) from christ_member cm where cm.cm_is_deleted=0 and( cm.cm_register_datetime   BETWEEN  cast(@date_s as varchar(50)) AND cast(@date_e as varchar(50)) )");

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();
            pCommand.CommandType = CommandType.Text;
            pCommand.CommandText = SelectQry.ToString();
            // Despite their names, both arguments are the start and end of the registration range.
            pCommand.Parameters.Add("@date_s", FbDbType.VarChar).Value = argLunaS;
            pCommand.Parameters.Add("@date_e", FbDbType.VarChar).Value = argLunaE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);

                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    object oScalar = pCommand.ExecuteScalar();
                    pTran.Commit();

                    // A parse failure leaves 0, the same as when no member falls in the range.
                    int.TryParse(oScalar.ToString(), out iCount);
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }

                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            return iCount;
        }

        /// <summary>
        /// 교인현황 - 출석 횟수 (전체, 1~12)
        /// </summary>        
        /// <returns></returns>
        protected internal int[] mChrist_Count_Attend_DateFrom(string argLunaS, string argLunaE)
        {
            // Slot 0 holds the total and slots 1 to 12 hold the per-flag counts, matching the 13
            // select columns in order.
            int[] iCounts = new int[13];

            StringBuilder sbSelectQry = new StringBuilder();
            // Each sum counts the rows where that flag equals 1. COALESCE turns the NULL that SUM
            // gives over zero rows into 0. The first column adds all twelve sums. For example, one
            // row with flags 1 and 3 set plus one row with flag 1 set gives att=3, att1=2, att3=1,
            // and 0 elsewhere, so the array becomes [3,2,0,1,0,…].
            sbSelectQry.Append(@"
select
         coalesce( sum( case when (cah.cah_chk_attend_1 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_2 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_3 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_4 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_5 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_6 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_7 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_8 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_9 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_10 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_11 = 1) then (1) else (0) end ),0)
       + coalesce( sum( case when (cah.cah_chk_attend_12 = 1) then (1) else (0) end ),0) att

       , coalesce( sum( case when (cah.cah_chk_attend_1 = 1) then (1) else (0) end ),0) att1
       , coalesce( sum( case when (cah.cah_chk_attend_2 = 1) then (1) else (0) end ),0) att2
       , coalesce( sum( case when (cah.cah_chk_attend_3 = 1) then (1) else (0) end ),0) att3
       , coalesce( sum( case when (cah.cah_chk_attend_4 = 1) then (1) else (0) end ),0) att4
       , coalesce( sum( case when (cah.cah_chk_attend_5 = 1) then (1) else (0) end ),0) att5
       , coalesce( sum( case when (cah.cah_chk_attend_6 = 1) then (1) else (0) end ),0) att6
       , coalesce( sum( case when (cah.cah_chk_attend_7 = 1) then (1) else (0) end ),0) att7
       , coalesce( sum( case when (cah.cah_chk_attend_8 = 1) then (1) else (0) end ),0) att8
       , coalesce( sum( case when (cah.cah_chk_attend_9 = 1) then (1) else (0) end ),0) att9
       , coalesce( sum( case when (cah.cah_chk_attend_10 = 1) then (1) else (0) end ),0) att10
       , coalesce( sum( case when (cah.cah_chk_attend_11 = 1) then (1) else (0) end ),0) att11
       , coalesce( sum( case when (cah.cah_chk_attend_12 = 1) then (1) else (0) end ),0) att12
from christ_attend_history cah
where cah.cah_deleted = 0 and (cah.cah_accept_date between cast(@date_s as varchar(50)) and cast(@date_e as varchar(50))  )");

            FbConnection pConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand pCommand = pConnection.CreateCommand();
            pCommand.CommandType = CommandType.Text;
            pCommand.CommandText = sbSelectQry.ToString();
            // The date bounds are compared with cah_accept_date inclusively, and only rows whose
            // deleted flag is 0 are counted.
            pCommand.Parameters.Add("@date_s", FbDbType.VarChar).Value = argLunaS;
            pCommand.Parameters.Add("@date_e", FbDbType.VarChar).Value = argLunaE;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(pConnection, dbConDataHelper.databaseServerType);

                FbTransaction pTran = pConnection.BeginTransaction();
                pCommand.Transaction = pTran;

                try
                {
                    FbDataReader dataReader = pCommand.ExecuteReader(CommandBehavior.Default);

                    // An aggregate without GROUP BY returns exactly one row, so this Read succeeds
                    // once the query runs.
                    if (dataReader.Read())
                    {
                        // VisibleFieldCount is 13 here, the same as the array length. Adding a
                        // select column without growing the array would overflow it.
                        for (int i = 0; i < dataReader.VisibleFieldCount; i++)
                        {
                            int iAttend = 0;
                            int.TryParse(dataReader[i].ToString(), out iAttend);
                            iCounts[i] = iAttend;
                        }
                    }

                    pTran.Commit();
                }
                catch (Exception ex)
                {
                    pTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (pCommand != null)
                {
                    pCommand.Dispose();
                    pCommand = null;
                }

                if (pConnection != null)
                {
                    if (pConnection.State != System.Data.ConnectionState.Closed)
                    {
                        pConnection.Close();
                    }

                    pConnection.Dispose();
                    pConnection = null;
                }
            }

            // Slots whose value failed to parse stay 0.
            return iCounts;
        }

        #endregion




        #region [ 출석부 출석정보 - 테이블 ]

        /// <summary>
        /// 출석 Get DataTable
        /// </summary>
        /// <returns></returns>                
        protected internal DataTable fWorship_AttendHistory_Tbl()
        {
            // Returns a new, empty table each call, with columns only and no rows. Every
            // CAH_CHK_ATTEND_n boolean has a matching string column ending in v. The CM_ and EXT_
            // columns carry member details alongside the attendance fields, so whoever fills this
            // table must supply values under these exact names.
            DataTable watbl = new DataTable("worship_attended")
            {
                Columns = 
                {
                      {"CAH_GRID_CHECKED",typeof(bool)},
                      {"CAH_LV_SEQ",typeof(int)},
                      {"CAH_ACCEPT_YEAR",typeof(int)},
                      {"CAH_ACCEPT_DATE",typeof(DateTime)},
                      {"CAH_CHK_ATTEND_1",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_2",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_3",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_4",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_5",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_6",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_7",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_8",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_9",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_10",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_11",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_12",typeof(Boolean)},
                      {"CAH_CHK_ATTEND_1v",typeof(string)},
                      {"CAH_CHK_ATTEND_2v",typeof(string)},
                      {"CAH_CHK_ATTEND_3v",typeof(string)},
                      {"CAH_CHK_ATTEND_4v",typeof(string)},
                      {"CAH_CHK_ATTEND_5v",typeof(string)},
                      {"CAH_CHK_ATTEND_6v",typeof(string)},
                      {"CAH_CHK_ATTEND_7v",typeof(string)},
                      {"CAH_CHK_ATTEND_8v",typeof(string)},
                      {"CAH_CHK_ATTEND_9v",typeof(string)},
                      {"CAH_CHK_ATTEND_10v",typeof(string)},
                      {"CAH_CHK_ATTEND_11v",typeof(string)},
                      {"CAH_CHK_ATTEND_12v",typeof(string)},
                      {"CAH_CM_SEQ",typeof(long)},
                      {"CAH_CM_CODE",typeof(string)},
                      {"CAH_CM_NAME",typeof(string)},
                      {"CAH_ORG_ID",typeof(int)},
                      {"CAH_ORG_NAME",typeof(string)},
                      {"CAH_POSITION_ID",typeof(int)},
                      {"CAH_POSITION_NAME",typeof(string)},
                      {"CAH_WORWHIP_TYPE",typeof(int)},
                      {"CAH_WORWHIP_TYPE_NAME",typeof(string)},
                      {"CAH_COMMENT",typeof(string)},
                      {"CAH_SORT_NO",typeof(int)},
                      {"CAH_REGISTER_DATETIME",typeof(DateTime)},
                      {"CAH_MODY_DATETIME",typeof(DateTime)},
                      {"CAH_REG_CM_SEQ",typeof(long)},
                      {"CAH_REG_ADMIN_SEQ",typeof(int)},
                      {"CAH_MOD_CM_SEQ",typeof(long)},
                      {"CAH_MOD_ADMIN_SEQ",typeof(int)},
                      {"CAH_DELETED",typeof(bool)},
                      {"CAH_ADD_INT1",typeof(int)},
                      {"CAH_ADD_INT2",typeof(int)},
                      {"CAH_ADD_INT3",typeof(int)},
                      {"CAH_ADD_BIG",typeof(long)},
                      {"CAH_ADD_VAR1",typeof(string)},
                      {"CAH_ADD_VAR2",typeof(string)},
                      {"CAH_ADD_VAR3",typeof(string)},
                      {"CAH_ADD_BOL1",typeof(bool)},
                      {"CAH_ADD_BOL2",typeof(bool)},
                      {"CAH_ACCEPT_TIME",typeof(string)},
                      {"CAH_CHECK_TYPE",typeof(string)},
                      {"CAH_CHECK_TYPE_TXT",typeof(string)},
                      {"CAH_CHECK_USER",typeof(string)},
                      {"CAH_CHECK_USER_TXT",typeof(string)},
                      {"CAH_CM_ISCHRIST",typeof(bool)},
                      {"CAH_CM_ISCHRIST_TXT",typeof(string)},
                      {"CM_GENDER",typeof(string)},
                      {"CM_BIRTHDAY",typeof(string)},          
                      {"CM_HP_NO_F",typeof(string)},
                      {"CM_HP_NO_M",typeof(string)},
                      {"CM_HP_NO_L",typeof(string)},
                      {"CM_ADDRESS",typeof(string)},
                      {"CM_STREET",typeof(string)},
                      {"EXT_CM_AGE",typeof(string)},                 
                      {"CM_DUTY_TXT",typeof(string)},
                      {"CM_TYPE_SUB",typeof(string)},
                      {"CM_TYPE_SUB_TXT",typeof(string)}
                }
            };
            // No primary key or constraints are set, so duplicate rows are accepted.
            return watbl;
        }
        #endregion




        #region [ 출석부 - 저장 - 삭제 ]

        /// <summary>
        /// Deletes attendance history rows matching one accept date, worship type and member
        /// sequence, and returns the number of deleted rows.
        /// </summary>
        protected internal int mChrist_Attend_Delete(
                             object wDate /* worwhip_accept_date */,
                             object wCode /* worwhip_type */,
                             object cCode  /* christ_code */)
        {
            // Only the date is checked here. wCode and cCode are bound unchecked, and the command
            // runs with whatever values they hold.
            if (wDate == null)
            {
                throw new Exception("삭제할 데이터가 부족합니다. (출석일자)");
            }

            int iQryCount = -1;

            // All three conditions must match, so several rows are deleted only if several share
            // the same date, type and member.
            string commandText = " delete from christ_attend_history cah where cah.cah_accept_date=@cah_accept_date and cah.cah_worwhip_type=@cah_worwhip_type and cah_cm_seq=@cah_cm_seq  ";

            FbConnection fConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand fCommand = fConnection.CreateCommand();

            fCommand.CommandType = CommandType.Text;
            fCommand.CommandText = commandText;
            // Each object is bound with a fixed Firebird type: the date as Date and the other two
            // as Integer. Each value must convert to that type, or execution fails and rolls back.
            fCommand.Parameters.Add("@cah_accept_date", FbDbType.Date).Value = wDate;
            fCommand.Parameters.Add("@cah_worwhip_type", FbDbType.Integer).Value = wCode;
            fCommand.Parameters.Add("@cah_cm_seq", FbDbType.Integer).Value = cCode;

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fConnection, dbConDataHelper.databaseServerType);
                FbTransaction fTran;

                fTran = fConnection.BeginTransaction();
                fCommand.Transaction = fTran;

                try
                {
                    // ExecuteNonQuery returns a boxed int, so the null check always passes.
                    // iQryCount becomes the affected row count, which is 0 when nothing matched.
                    object oScalar = fCommand.ExecuteNonQuery();
                    if (oScalar != null)
                    {
                        iQryCount = (int)oScalar;
                    }
                    fTran.Commit();
                }
                catch (Exception ex)
                {
                    fTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fCommand != null)
                {
                    fCommand.Dispose();
                    fCommand = null;
                }
                if (fConnection != null)
                {
                    if (fConnection.State != System.Data.ConnectionState.Closed)
                    {
                        fConnection.Close();
                    }
                    fConnection.Dispose();
                    fConnection = null;
                }
            }
            // The number of deleted rows. -1 would only remain if the execute step were skipped,
            // and every such path throws instead.
            return iQryCount;
        }



        #endregion
    }
}
