/*
 * Writes changes to the LOCALWORSHIP table of a Firebird database and reads counts from it,
 * through three methods that follow one pattern. Each builds an FbCommand on the connection from
 * dbConDataHelper, runs CommUtility.fClose_mSystem_DbConnect on that connection, executes inside a
 * transaction, commits, and disposes the command and connection in a finally block. The update
 * method builds its SET list from whichever arguments are supplied, and the delete method either
 * removes a row or flags it as deleted. The statistics method counts rows in a date range by
 * status. Failures roll back the transaction and are rethrown wrapped in a new Exception whose
 * message puts a user-facing text before the inner message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;

using System.Net.NetworkInformation;
using System.Management;
using System.Windows;

// Data Base Connector Add
using System.Data.Common;
using System.Data.SqlClient;
using FirebirdSql.Data.FirebirdClient;

using ChurchManager;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {

        #region mLocalWorShip

        /*********************************************************************************
         1 page : mLocalWorShip
        **********************************************************************************/
        #region 1. mLocalWorShip_Update
        protected internal int mLocalWorShip_Update(DataRow argDr,
                                    int argLwSEQ, object argLwDate, object argLwStatus, object argLwStatusTxt, 
                                    object argLwCm, object argLwLeader1, object argLwLearder2, object argLwType, object argLwSection,
                                    object argLwMember, object argLwBibleOld, object argLwBibleOldJang, object argLwBibleOldJulStart, object argLwBibleOldJulEnd,
                                    object argLwBibleNew, object argLwBibleNewJang, object argLwBibleNewJulStart, object argLwBibleNewJulEnd, 
                                    object argLwCCM, object argPlayerTitle, object argDetail, object argLwComment,
                                    bool? argLwUsed, bool? argDeleted, object argLwOrgName, object argLwAddVar1, object argLwAddVar2, object argLwAddVar3)
        {
            // Fixed head of the statement; the SET list and the WHERE clause are appended to it
            // only when the command text is assembled.
            string frmQry;
      
            frmQry = " UPDATE LOCALWORSHIP SET  ";

            // Rejects the call when argDr is null; the row's contents are not read anywhere else
            // in this method.
            if (argDr == null || string.IsNullOrEmpty(argLwSEQ.ToString()))
            {
                throw new Exception("수정데이터가 잘못되었습니다.");
            }

            // Holds the affected-row count to return; the -1 start value is only ever replaced on
            // success, because every failure path throws.
            int mValue = -1;

            // SET assignments, WHERE clause and their Firebird parameters are collected separately
            // so that the SET list can grow column by column before the final text is joined.
            StringBuilder qryUpdate = new StringBuilder();
            StringBuilder qryWhere = new StringBuilder();
            List<FbParameter> qryParams = new List<FbParameter>();
            // Separator placed before each assignment: a space for the first one, then a comma for
            // every later one.
            string addqry = " ";

            #region WHERE 문
            /////////////////////////////////////////////////////////////////
            //// LW_NO : PRIMARY KEY (LW_NO)
            qryWhere.Append(string.Format(" WHERE (LW_NO = {0}) ", argLwSEQ.ToString()));
            /////////////////////////////////////////////////////////////////
            #endregion WHERE 문

            #region Update 문
            qryUpdate.Append(string.Format("{0}LW_MODY_TIMESTAMP = '{1}'", addqry, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            // The timestamp assignment above is always the first one, so from here on every
            // assignment starts with a comma. Example: argLwSEQ = 7, argLwStatus = "10" and every
            // other argument null gives SET  LW_MODY_TIMESTAMP = '<now>', LW_MOD_ADM_SEQ = 0,
            // LW_STATUS = @LW_STATUS WHERE (LW_NO = 7).
            addqry = ", ";
            // Every update writes 0 into LW_MOD_ADM_SEQ, whatever arguments are given; the
            // timestamp above is also written inline, as local time in yyyy-MM-dd HH:mm:ss form.
            qryUpdate.Append(string.Format("{0}LW_MOD_ADM_SEQ = {1}", addqry, 0));

            // Unlike the other columns, LW_DATE has no branch that clears it: null, DBNull or
            // blank all leave the date unchanged. Otherwise the text is trimmed and single quotes
            // are removed before it is bound.
            if (argLwDate != null && argLwDate != Convert.DBNull
                && !string.IsNullOrWhiteSpace(argLwDate.ToString()))
            {
                string temp = argLwDate.ToString().Trim().Replace("'", "");
                qryUpdate.Append(string.Format("{0}LW_DATE = @LW_DATE", addqry));
                qryParams.Add(new FbParameter("@LW_DATE", temp));
            }

            // Three-way rule used by every column below: a C# null skips the column entirely,
            // DBNull or blank text sets it to SQL null, and any other value is bound as a
            // parameter from its ToString().
            if (argLwStatus != null)
            {
                if (argLwStatus == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwStatus.ToString()))
                {
                    // Written as a literal null instead of a parameter, so no parameter is added
                    // to qryParams for this case.
                    qryUpdate.Append(string.Format("{0}LW_STATUS = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_STATUS = @LW_STATUS", addqry));
                    // Status is bound as its raw ToString() text, not trimmed, so surrounding
                    // spaces reach the database as given.
                    qryParams.Add(new FbParameter("@LW_STATUS", argLwStatus.ToString()));
                }
            }

            // Status text follows the same rule; the statistics query below matches this column
            // against fixed words, so stray spaces here would stop a row from counting.
            if (argLwStatusTxt != null)
            {
                if (argLwStatusTxt == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwStatusTxt.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_STATUS_TXT = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_STATUS_TXT = @LW_STATUS_TXT", addqry));
                    qryParams.Add(new FbParameter("@LW_STATUS_TXT", argLwStatusTxt.ToString()));
                }
            }

            // LW_CM, LW_LEADER1, LW_LEADER2, LW_TYPE and LW_SECTION all bind untrimmed text with
            // quotes kept, unlike the member and Bible-range columns further down.
            if (argLwCm != null)
            {
                if (argLwCm == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwCm.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_CM = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_CM = @LW_CM", addqry));
                    qryParams.Add(new FbParameter("@LW_CM", argLwCm.ToString()));
                }
            }
            // The first leader value goes to LW_LEADER1 under the same null, DBNull or blank, or
            // value rule.
            if (argLwLeader1 != null)
            {
                if (argLwLeader1 == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwLeader1.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_LEADER1 = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_LEADER1 = @LW_LEADER1", addqry));
                    qryParams.Add(new FbParameter("@LW_LEADER1", argLwLeader1.ToString()));
                }
            }
            // Note the argument name argLwLearder2 is bound to the column LW_LEADER2.
            if (argLwLearder2 != null)
            {
                if (argLwLearder2 == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwLearder2.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_LEADER2 = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_LEADER2 = @LW_LEADER2", addqry));
                    qryParams.Add(new FbParameter("@LW_LEADER2", argLwLearder2.ToString()));
                }
            }
            if (argLwType != null)
            {
                if (argLwType == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwType.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_TYPE = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_TYPE = @LW_TYPE", addqry));
                    qryParams.Add(new FbParameter("@LW_TYPE", argLwType.ToString()));
                }
            }
            if (argLwSection != null)
            {
                if (argLwSection == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwSection.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_SECTION = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_SECTION = @LW_SECTION", addqry));
                    qryParams.Add(new FbParameter("@LW_SECTION", argLwSection.ToString()));
                }
            }
            
            // From here most text columns are trimmed and stripped of single quotes before
            // binding; for example " A'B " becomes "AB".
            if (argLwMember != null)
            {
                if (argLwMember == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwMember.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_MEMBER = null", addqry));
                }
                else
                {
                    string temp = argLwMember.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_MEMBER = @LW_MEMBER", addqry));
                    qryParams.Add(new FbParameter("@LW_MEMBER", temp));
                }
            }
            // The old-testament book name itself is bound untrimmed, while its chapter and verse
            // fields below are trimmed and quote-stripped.
            if (argLwBibleOld != null)
            {
                if (argLwBibleOld == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleOld.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD = @LW_BIBLE_OLD", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_OLD", argLwBibleOld.ToString()));
                }
            }
            // Chapter, start verse and end verse are stored as three separate columns; each is set
            // or cleared on its own, so a caller can change one without touching the others.
            if (argLwBibleOldJang != null)
            {
                if (argLwBibleOldJang == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleOldJang.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JANG = null", addqry));
                }
                else
                {
                    string temp = argLwBibleOldJang.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JANG = @LW_BIBLE_OLD_JANG", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_OLD_JANG", temp));
                }
            }
            if (argLwBibleOldJulStart != null)
            {
                if (argLwBibleOldJulStart == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleOldJulStart.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JUL_START = null", addqry));
                }
                else
                {
                    string temp = argLwBibleOldJulStart.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JUL_START = @LW_BIBLE_OLD_JUL_START", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_OLD_JUL_START", temp));
                }
            }
            if (argLwBibleOldJulEnd != null)
            {
                if (argLwBibleOldJulEnd == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleOldJulEnd.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JUL_END = null", addqry));
                }
                else
                {
                    string temp = argLwBibleOldJulEnd.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_OLD_JUL_END = @LW_BIBLE_OLD_JUL_END", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_OLD_JUL_END", temp));
                }
            }

            // The new-testament group repeats the old-testament rules exactly: the book is
            // untrimmed, and the chapter and verse fields are trimmed and quote-stripped.
            if (argLwBibleNew != null)
            {
                if (argLwBibleNew == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleNew.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW = null", addqry));
                }
                else
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW = @LW_BIBLE_NEW", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_NEW", argLwBibleNew.ToString()));
                }
            }
            if (argLwBibleNewJang != null)
            {
                if (argLwBibleNewJang == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleNewJang.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JANG = null", addqry));
                }
                else
                {
                    string temp = argLwBibleNewJang.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JANG = @LW_BIBLE_NEW_JANG", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_NEW_JANG", temp));
                }
            }
            if (argLwBibleNewJulStart != null)
            {
                if (argLwBibleNewJulStart == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleNewJulStart.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JUL_START = null", addqry));
                }
                else
                {
                    string temp = argLwBibleNewJulStart.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JUL_START = @LW_BIBLE_NEW_JUL_START", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_NEW_JUL_START", temp));
                }
            }
            if (argLwBibleNewJulEnd != null)
            {
                if (argLwBibleNewJulEnd == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwBibleNewJulEnd.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JUL_END = null", addqry));
                }
                else
                {
                    string temp = argLwBibleNewJulEnd.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_BIBLE_NEW_JUL_END = @LW_BIBLE_NEW_JUL_END", addqry));
                    qryParams.Add(new FbParameter("@LW_BIBLE_NEW_JUL_END", temp));
                }
            }
            // LW_CCM, LW_PLAYER_TITLE, LW_DETAIL and LW_COMMENT are each trimmed and stripped of
            // single quotes before binding.
            if (argLwCCM != null)
            {
                if (argLwCCM == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwCCM.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_CCM = null", addqry));
                }
                else
                {
                    string temp = argLwCCM.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_CCM = @LW_CCM", addqry));
                    qryParams.Add(new FbParameter("@LW_CCM", temp));
                }
            }
            if (argPlayerTitle != null)
            {
                if (argPlayerTitle == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argPlayerTitle.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_PLAYER_TITLE = null", addqry));
                }
                else
                {
                    string temp = argPlayerTitle.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_PLAYER_TITLE = @LW_PLAYER_TITLE", addqry));
                    qryParams.Add(new FbParameter("@LW_PLAYER_TITLE", temp));
                }
            }
            if (argDetail != null)
            {
                if (argDetail == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argDetail.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_DETAIL = null", addqry));
                }
                else
                {
                    string temp = argDetail.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_DETAIL = @LW_DETAIL", addqry));
                    qryParams.Add(new FbParameter("@LW_DETAIL", temp));
                }
            }
            if (argLwComment != null)
            {
                if (argLwComment == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwComment.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_COMMENT = null", addqry));
                }
                else
                {
                    string temp = argLwComment.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_COMMENT = @LW_COMMENT", addqry));
                    qryParams.Add(new FbParameter("@LW_COMMENT", temp));
                }
            }

            // Nullable flags: null leaves the column alone, and any true or false value is written
            // inline as the text that CommUtility.fConvertStrBoolToQuery returns. These flags have
            // no branch that writes SQL null.
            if (argLwUsed != null)
            {
                qryUpdate.Append(string.Format("{0}LW_USED = {1}", addqry, CommUtility.fConvertStrBoolToQuery(argLwUsed)));
            }
            if (argDeleted != null)
            {
                qryUpdate.Append(string.Format("{0}LW_DELETED = {1}", addqry, CommUtility.fConvertStrBoolToQuery(argDeleted)));
            }

            // The organisation name and the three extra variable columns follow the trimmed,
            // quote-stripped rule.
            if (argLwOrgName != null)
            {
                if (argLwOrgName == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwOrgName.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_ORG_NAME = null", addqry));
                }
                else
                {
                    string temp = argLwOrgName.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_ORG_NAME = @LW_ORG_NAME", addqry));
                    qryParams.Add(new FbParameter("@LW_ORG_NAME", temp));
                }
            }
            if (argLwAddVar1 != null)
            {
                if (argLwAddVar1 == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwAddVar1.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR1 = null", addqry));
                }
                else
                {
                    string temp = argLwAddVar1.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR1 = @LW_ADD_VAR1", addqry));
                    qryParams.Add(new FbParameter("@LW_ADD_VAR1", temp));
                }
            }
            if (argLwAddVar2 != null)
            {
                if (argLwAddVar2 == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwAddVar2.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR2 = null", addqry));
                }
                else
                {
                    string temp = argLwAddVar2.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR2 = @LW_ADD_VAR2", addqry));
                    qryParams.Add(new FbParameter("@LW_ADD_VAR2", temp));
                }
            }
            if (argLwAddVar3 != null)
            {
                if (argLwAddVar3 == Convert.DBNull
                    || string.IsNullOrWhiteSpace(argLwAddVar3.ToString()))
                {
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR3 = null", addqry));
                }
                else
                {
                    string temp = argLwAddVar3.ToString().Trim().Replace("'", "");
                    qryUpdate.Append(string.Format("{0}LW_ADD_VAR3 = @LW_ADD_VAR3", addqry));
                    qryParams.Add(new FbParameter("@LW_ADD_VAR3", temp));
                }
            }


            #endregion

            #region 디비작업

            // The cast makes the method depend on dbConDataHelper returning a Firebird connection.
            FbConnection cnn = (dbConDataHelper.fGetSqlConnion() as FbConnection);
            FbCommand cmd = cnn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Joins head, SET list and WHERE clause; the SET list is never empty because the
            // timestamp and admin columns are always present.
            cmd.CommandText = string.Format("{0} {1} {2} ", frmQry, qryUpdate.ToString(), qryWhere.ToString());
            // Each parameter name added above appears in the SET text exactly once, since each
            // column is appended at most once.
            foreach (FbParameter prm in qryParams)
            {
                cmd.Parameters.Add(prm);
            }

            try
            {
                // This helper runs before BeginTransaction, which needs an open connection to
                // succeed.
                CommUtility.fClose_mSystem_DbConnect(cnn, dbConDataHelper.databaseServerType);

                // The transaction has to be attached to the command before it executes, or
                // Firebird rejects the command.
                FbTransaction trans = (cnn.BeginTransaction());
                cmd.Transaction = trans;
                try
                {
                    mValue = (cmd.ExecuteNonQuery());
                    // Zero rows updated means no row has this LW_NO; that case is turned into an
                    // error so the transaction rolls back and the caller never gets 0 back.
                    if (mValue == 0)
                    {
                        throw new Exception("수정되지 않았습니다. \n 잠시후에 다시 시도하여 주세요");
                    }
                    trans.Commit();
                }
                catch (Exception e)
                {
                    // Rollback covers both a failed execute and the zero-row case before the error
                    // is rethrown.
                    trans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Every error, including the inner zero-row message, reaches the caller with the
                // database-settings prefix in front of it, because the inner rethrow lands in this
                // catch as well.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // Cleanup runs on success and failure alike; the connection is closed only if it
                // is still open, then disposed.
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (cnn != null)
                {
                    if (cnn.State != ConnectionState.Closed) cnn.Close();
                    cnn.Dispose(); cnn = null;
                }
            }
            #endregion 디비작업

            // On a normal return this is the affected-row count, at least 1.
            return mValue;
        }
        #endregion 1. mLocalWorShip_Update

        #region 2. mLocalWorShip_Delete
        /// <summary>
        /// Removes one LOCALWORSHIP row by key, either physically or by setting its deleted flag,
        /// and returns the affected-row count.
        /// </summary>
        protected internal int mLocalWorShip_Delete(string argDelSeq, bool argIsPDelete)
        {
            // A null, empty or blank key is rejected before any connection is opened.
            if (argDelSeq == null || string.IsNullOrWhiteSpace(argDelSeq.ToString().Trim()))
            {
                throw new Exception("삭제할 코드 데이터 정보가 부족합니다.");
            }


            int mValue = -1;

            // The command and connection are created before the try block, so the finally block
            // below disposes them without null checks.
            FbConnection cnn = (dbConDataHelper.fGetSqlConnion() as FbConnection);

            FbCommand cmd = cnn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // true runs a physical DELETE; false leaves the row in place and sets LW_DELETED = 1,
            // which the statistics query below excludes.
            if (argIsPDelete == true)
            {
                cmd.CommandText = "DELETE FROM LOCALWORSHIP WHERE (LW_NO = @LW_NO)";
            }
            else
            {
                cmd.CommandText = "UPDATE LOCALWORSHIP SET LW_DELETED = 1 where (LW_NO = @LW_NO)";
            }
            // The key is bound as trimmed text with single quotes removed; for example " 12 " is
            // bound as "12".
            cmd.Parameters.Add(new FbParameter("@LW_NO", argDelSeq.ToString().Trim().Replace("'", "")));

            try
            {
                // Same connection preparation as in the update method, run right before the
                // transaction begins.
                CommUtility.fClose_mSystem_DbConnect(cnn, dbConDataHelper.databaseServerType);

                FbTransaction trans = (cnn.BeginTransaction());
                cmd.Transaction = trans;
                try
                {
                    // Unlike the update method, a result of 0 rows is not an error here; the
                    // commit still runs and 0 is returned.
                    mValue = (cmd.ExecuteNonQuery());
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception ex)
            {
                // Inner failures are wrapped once more with the delete-failure prefix before
                // reaching the caller.
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // Disposal runs unconditionally whether the command succeeded or not.
                cmd.Dispose(); cmd = null;
                cnn.Close();
                cnn.Dispose(); cnn = null;
            }

            return mValue;
        }
        #endregion 2. mLocalWorShip_Delete
        #region 4. 서버 기도회 통계 함수
        /// <summary>
        /// Counts non-deleted LOCALWORSHIP rows whose LW_DATE lies between the two given values,
        /// and returns them as a list of three values: total, reserved-status count and
        /// completed-status count.
        /// </summary>
        protected internal List<long> mLocalWorship_Statics_FromDate_TotalSum(string arg_Date_S, string arg_Date_E)
        {
            // Both range ends are required; a blank end throws an error whose message begins with
            // the code 1002.
            if (string.IsNullOrWhiteSpace(arg_Date_S) || string.IsNullOrWhiteSpace(arg_Date_E))
            {
                throw new Exception("1002 " + "검색할 데이터가 없습니다");
            }

            StringBuilder qry = new StringBuilder();

            // BETWEEN includes both ends. A row counts in the second column if its status is 10 or
            // its status text matches the first word, and in the third column if its status is 20
            // or its text matches the second word; a row that meets one condition of each is
            // counted in both. COALESCE turns an empty SUM into 0.
            qry.Append(" \r\n" +
                       "select   coalesce(count(*), 0) t_cnt\r\n" +
	                   "         ,coalesce( sum( case when (lw.lw_status = 10 or lw.lw_status_txt = '예약') then 1 else 0 end ),0) r_cnt\r\n" +
	                   "         ,coalesce( sum( case when (lw.lw_status = 20 or lw.lw_status_txt = '완료') then 1 else 0 end ),0) c_cnt\r\n" +
                       "from localworship lw\r\n" +
                       "where lw.lw_deleted = 0 and (lw.lw_date between @lw_date_s and @lw_date_e ) "
                       );

            FbConnection cnn = (dbConDataHelper.fGetSqlConnion() as FbConnection);
            FbCommand cmd = cnn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = qry.ToString();
            // Both range ends are bound as VarChar parameters, so the date text is passed exactly
            // as the caller supplied it.
            cmd.Parameters.Add("@lw_date_s", FbDbType.VarChar).Value = arg_Date_S;
            cmd.Parameters.Add("@lw_date_e", FbDbType.VarChar).Value = arg_Date_E;

            // Pre-filled with three zeros so that the result always has three entries in total,
            // reserved, completed order, even if the reader returns no row.
            List<long> mList = new List<long>();
            mList.Add(0);
            mList.Add(0);
            mList.Add(0);

            try
            {
                CommUtility.fClose_mSystem_DbConnect(cnn, dbConDataHelper.databaseServerType);

                FbTransaction trans = (cnn.BeginTransaction());
                cmd.Transaction = trans;
                try
                {
                    // An aggregate query without GROUP BY yields one row, so the loop body runs
                    // once; each value is read back through its text form and parsed to long.
                    FbDataReader sdr = cmd.ExecuteReader(CommandBehavior.Default);
                    while (sdr.Read())
                    {
                        // Example: 5 matching rows, 2 with status 10 and 1 with status 20, give
                        // [5, 2, 1].
                        mList[0] = long.Parse(sdr[0].ToString());
                        mList[1] = long.Parse(sdr[1].ToString());
                        mList[2] = long.Parse(sdr[2].ToString());
                    }
                    // The commit happens while the reader is still open; the reader is closed
                    // right after.
                    trans.Commit();
                    if (!sdr.IsClosed) { sdr.Close(); sdr.Dispose(); sdr = null; }
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Read or parse errors are rolled back and surface with the database-settings
                // prefix, as in the update method.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (cmd != null) { cmd.Dispose(); cmd = null; }
                if (cnn != null)
                {
                    if (cnn.State != ConnectionState.Closed) cnn.Close();
                    cnn.Dispose(); cnn = null;
                }
            }

            // The three counts come back in index order 0, 1, 2, matching the select list t_cnt,
            // r_cnt, c_cnt.
            return mList;
        }
        #endregion 4. 서버 기도회 통계 함수
        #endregion Part.2 mLocalWorShip
    }
}
