/*
 * Runs the database writes and reads for the organization chart (ORGANIZATION_MASTER) and for
 * position definitions (ORGANIZATION_POSITION) over a Firebird connection. Each method that
 * reaches the database builds its SQL text, either embedding literals or binding parameters, then
 * takes a fresh connection from dbConDataHelper.fGetSqlConnion and calls
 * CommUtility.fClose_mSystem_DbConnect. It then runs the command inside its own transaction. On
 * error the transaction is rolled back and the exception is rethrown, wrapped with a fixed
 * message. The finally blocks dispose the commands and close and dispose the connection, and the
 * methods use no state besides dbConDataHelper.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using FirebirdSql.Data.FirebirdClient;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraExport;
using ChurchManager.Library;
using ChurchManager;
using DevExpress.Xpf.Docking;

namespace ChurchManager
{
    /// <summary>
    /// > mDbCmdHelper 클래스는 트랜잭션 쿼리을 실행할 시 Null 체그 하지 않으며,
    /// 부로우저에 변경된 내용이 존재여부 확인 하지 않으므로 검사하고 값을 넘겨야 되며,
    /// mDbCmdHelper 클래스의 함수를 실행전에 부로우저 변경된 값이 있는지 여부를
    /// 체크 후 업데이트를 실행해야 된다.
    /// </summary>
    public partial class DbCmdHelper
    {

        /// <summary>
        /// > 조직도 데이타 수정을 처리한다.
        /// </summary>
        protected internal int fOrganizationMapModify(DataRow argRow
                                                    , int partNo
                                                    , string partCode
                                                    , int? parentNo
                                                    , int? treeDepth
                                                    , int? orderNo
                                                    , string partName
                                                    , string partLinkName
                                                    , bool? partUsed
                                                    , bool? partDeleted
                                                    , int? manageType
                                                    , int? positionGroup
                                                    , string argOM_COMMENT
                                                    )
        {
            // nRet holds -1 only until ExecuteNonQuery runs; every failure after that point throws
            // instead of returning, so a returned value is the affected row count, which is 0 when
            // no row has OM_SEQ = partNo.
            int nRet = -1;

            string strQuery = " UPDATE ORGANIZATION_MASTER SET ";
            System.Text.StringBuilder sbS = new System.Text.StringBuilder();
            System.Text.StringBuilder sbW = new System.Text.StringBuilder();
            // isAF is the separator written before each SET assignment: a space for the first,
            // then ", ". For partNo 7, orderNo 3, partName "Youth" and the rest null, the text is
            // " UPDATE ORGANIZATION_MASTER SET  OM_SORT_NO = 3, OM_DEPART_NAME = 'Youth',
            // OM_MODY_DATETIME = '…'  WHERE OM_SEQ = 7 ".
            string isAF = " ";


            // partNo is an int and is formatted straight into the text; the row to change is
            // chosen only by OM_SEQ.
            sbW.Append(string.Format(" WHERE OM_SEQ = {0}", partNo));


            // Each nullable argument means "leave this column unchanged" when null; only non-null
            // arguments produce an assignment, in the fixed order of these blocks.
            if (partCode != null)
            {
                // The value is trimmed and every single quote is doubled so it stays inside its
                // SQL string literal, e.g. Kid's Room becomes 'Kid''s Room'.
                sbS.Append(string.Format("{0}OM_CODE = '{1}'", isAF
                    , partCode.Trim().Replace("'", "''")));

                isAF = ", ";
            }


            if (parentNo != null)
            {
                sbS.Append(string.Format("{0}OM_PARENT_NO = {1}", isAF, parentNo.ToString()));
                isAF = ", ";
            }


            if (treeDepth != null)
            {
                sbS.Append(string.Format("{0}OM_TREE_DEPTH = {1}", isAF, treeDepth.ToString()));
                isAF = ", ";
            }

            if (orderNo != null)
            {
                sbS.Append(string.Format("{0}OM_SORT_NO = {1}", isAF, orderNo.ToString()));
                isAF = ", ";
            }

            if (partName != null)
            {
                sbS.Append(string.Format("{0}OM_DEPART_NAME = '{1}'", isAF
                    , partName.Trim().Replace("'", "''")));

                isAF = ", ";
            }

            if (partLinkName != null)
            {
                sbS.Append(string.Format("{0}OM_LINK_NAME = '{1}'", isAF
                    , partLinkName.Trim().Replace("'", "''")));

                isAF = ", ";
            }
            // A single timestamp is taken so that OM_MODY_DATETIME and, when written,
            // OM_DELETED_DATETIME carry the same value.
            DateTime currTime = DateTime.Now;

            // The modification time is written on every call, so the SET list is never empty even
            // when every optional argument is null.
            sbS.Append(string.Format("{0}OM_MODY_DATETIME = '{1}'", isAF, currTime.ToString("yyyy-MM-dd HH:mm:ss")));
            isAF = ", ";
            
            // true maps to 1 and false to 0; null leaves OM_IS_USED_DEPART untouched.
            if (partUsed != null)
            {
                if (partUsed.Value == true)
                {
                    sbS.Append(string.Format("{0}OM_IS_USED_DEPART = 1", isAF));
                }
                else
                {
                    sbS.Append(string.Format("{0}OM_IS_USED_DEPART = 0", isAF));
                }
                isAF = ", ";
            }

            // Passing partDeleted as either true or false also stamps OM_DELETED_DATETIME with the
            // current time.
            if (partDeleted != null)
            {
                if (partDeleted.Value == true && partDeleted != null)
                {
                    sbS.Append(string.Format("{0}OM_IS_DELETED_DEPART = 1", isAF));
                }
                else
                {
                    sbS.Append(string.Format("{0}OM_IS_DELETED_DEPART = 0", isAF));
                }
                isAF = ", ";
                sbS.Append(string.Format("{0}OM_DELETED_DATETIME = '{1}'", isAF, currTime.ToString("yyyy-MM-dd HH:mm:ss")));
            }

            // manageType and positionGroup are written as bare integers into OM_GROUP_CD_FK and
            // OM_DUTY_CD_FK.
            if (manageType != null)
            {
                sbS.Append(string.Format("{0}OM_GROUP_CD_FK = {1}", isAF, manageType.ToString()));
                isAF = ", ";
            }

            if (positionGroup != null)
            {
                sbS.Append(string.Format("{0}OM_DUTY_CD_FK = {1}", isAF, positionGroup.ToString()));
            }
            if (argOM_COMMENT != null)
            {
                sbS.Append(string.Format("{0}OM_COMMENT = '{1}'", isAF, argOM_COMMENT.Trim().Replace("'", "''")));
                isAF = ", ";
            }
            /* 입력 내용 부분 끝 */

            FbConnection fbCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            // The UPDATE head, SET list and WHERE clause are joined with spaces; because all
            // values are embedded as literals, the command carries no parameters.
            fbCmd.CommandText = string.Format("{0} {1} {2} ", strQuery, sbS.ToString(), sbW.ToString());

            try
            {
                {
                    CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);

                    // The single statement runs in its own transaction, so it is either committed
                    // whole or rolled back on error.
                    FbTransaction fbTran = fbCon.BeginTransaction();
                    fbCmd.Transaction = fbTran;

                    try
                    {
                        {
                            nRet = fbCmd.ExecuteNonQuery();
                            fbTran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The inner handler rolls back and rethrows with the original message,
                        // keeping the original exception as InnerException.
                        fbTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from connecting, starting the transaction or executing all end here, so
                // the caller always sees this fixed prefix followed by the original message.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                // Cleanup runs on success and failure alike: the command is disposed, then the
                // connection is closed only if it is still open, then disposed.
                if (fbCmd != null)
                {
                    fbCmd.Dispose();
                    fbCmd = null;
                }
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                        fbCon.Close();
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return nRet;
        }

        /// <summary>
        /// > mOrganization_Map  <br/>
        /// > 조직도 테이블 삭제 처리 한다.
        /// </summary>
        protected internal int fOrganizationMapDelete(string argDelSeq, bool argIsPDelete)
        {
            // ToString on a string returns the same string, so this rejects null, empty and
            // whitespace-only keys before any connection is made.
            if (argDelSeq == null || string.IsNullOrWhiteSpace(argDelSeq.ToString().Trim()))
            {
                throw new Exception("삭제할 코드 데이터 정보가 부족합니다.");
            }

            int nRet = -1;

            FbConnection fbCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;

            // true removes the row; false keeps it and only sets OM_IS_DELETED_DEPART to 1,
            // leaving OM_DELETED_DATETIME as it was, unlike fOrganizationMapModify, which stamps
            // that column.
            if (argIsPDelete == true)
            {
                fbCmd.CommandText = "DELETE FROM ORGANIZATION_MASTER WHERE (OM_SEQ = @OM_SEQ)";
            }
            else
            {
                fbCmd.CommandText = "UPDATE ORGANIZATION_MASTER SET OM_IS_DELETED_DEPART = 1 where (OM_SEQ = @OM_SEQ)";
            }
            // The key is bound as a trimmed string parameter rather than formatted into the text.
            fbCmd.Parameters.AddWithValue("@OM_SEQ", argDelSeq.ToString().Trim());

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);
                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    // Returns the affected row count; 0 means no row had that OM_SEQ, and that is
                    // not treated as an error here.
                    nRet = fbCmd.ExecuteNonQuery();
                    fbTran.Commit();
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n\n" + ex.Message, ex);
            }
            finally
            {
                // Here the connection is closed without first checking its state.
                fbCmd.Dispose();
                fbCmd = null;

                fbCon.Close();
                fbCon.Dispose();
                fbCon = null;
            }

            return nRet;
        }

        /// <summary>
        /// > mOrganizationMap  <br/>
        /// > 정렬순서변경 <br/>
        /// </summary>
        protected internal int fOrganizationMap_SORTNO_UPDATE(System.Collections.ArrayList argOMSeq, System.Collections.ArrayList argOMSortNo)
        {
            // nRet ends as the row count of the last update executed; with two empty lists nothing
            // runs and 0 is returned.
            int nRet = 0;
            if (argOMSeq == null || argOMSortNo == null)
            {
                throw new Exception("정렬순서 변경이 실패하였습니다. 재정렬할 인수가 부족합니다.[ERROR:4501]");
            }

            // argOMSeq and argOMSortNo are parallel lists: item i of argOMSortNo is the new sort
            // number for item i of argOMSeq. The check walks argOMSeq.Count entries, so
            // argOMSortNo needs at least that many, and any extra are ignored. A blank entry in
            // either list aborts before any SQL runs.
            for (int i = 0; i < argOMSeq.Count; i++)
            {
                if ((string.IsNullOrWhiteSpace(argOMSeq[i].ToString())) ||
                    (string.IsNullOrWhiteSpace(argOMSortNo[i].ToString())))
                {
                    throw new Exception("정렬순서 변경이 실패하였습니다. 재정렬할 인수가 부족합니다.[ERROR:4501]");
                }
            }
            FbConnection fbConn = (FbConnection)dbConDataHelper.fGetSqlConnion();

            FbCommand fbComm;
            // One timestamp serves the whole batch, so every reordered row gets the same
            // OM_MODY_DATETIME, and OM_MOD_ADM_SEQ is set to 0 in each.
            string mdyDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            System.Collections.ArrayList arrComm = new System.Collections.ArrayList();
            // One command per pair is prepared up front on the same connection, with both values
            // bound as string parameters.
            for (int i = 0; i < argOMSeq.Count; i++)
            {
                fbComm = fbConn.CreateCommand();
                fbComm.CommandText = string.Format(" update ORGANIZATION_MASTER set OM_SORT_NO = @OM_SORT_NO, OM_MODY_DATETIME = '{0}',  OM_MOD_ADM_SEQ = 0 where (OM_SEQ = @OM_SEQ)"
                    , mdyDateTime);
                fbComm.Parameters.AddWithValue("@OM_SORT_NO", argOMSortNo[i].ToString());
                fbComm.Parameters.AddWithValue("@OM_SEQ", argOMSeq[i].ToString());
                arrComm.Add(fbComm);
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbConn, dbConDataHelper.databaseServerType);
                // All prepared commands are enlisted in one transaction, so the reorder is
                // all-or-nothing.
                FbTransaction fbTran = fbConn.BeginTransaction();

                for (int i = 0; i < arrComm.Count; i++)
                {
                    ((FbCommand)arrComm[i]).Transaction = fbTran;
                }

                try
                {
                    for (int i = 0; i < arrComm.Count; i++)
                    {
                        nRet = ((FbCommand)arrComm[i]).ExecuteNonQuery();
                        // A command that touches no row counts as a failure. For argOMSeq [12, 15]
                        // and argOMSortNo [1, 2], if no row has OM_SEQ 15, the second update
                        // returns 0, the throw triggers Rollback and row 12 keeps its old
                        // OM_SORT_NO.
                        if (nRet == 0)
                        {
                            throw new Exception("Update2에 실패하였습니다.");
                        }
                    }
                    fbTran.Commit();
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("순서변경에 실패하였습니다. 다시 시도하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                // Every prepared command is disposed and its slot cleared, whether the batch
                // committed or failed.
                for (int i = 0; i < arrComm.Count; i++)
                {
                    ((FbCommand)arrComm[i]).Dispose();
                    arrComm[i] = null;
                }

                fbConn.Close();
                fbConn.Dispose();
                fbConn = null;
            }

            return nRet;
        }

        /// <summary>
        /// > mOrganizationMap
        /// </summary>
        protected internal bool fOrganization_Construct_Updateing(DataSet argDsProcess, int argOrgYear)
        {
            return false;
        }

        /// <summary>
        /// > 직분 정보 들고오기.
        /// </summary>
        protected internal void fOrg_PositionData_Select(DsUCMS argDsUcms)
        {
            // Loads all non-deleted positions into the ORGANIZATION_POSITION table of the given
            // DsUCMS, with no row to refresh and no OMP_CM_FK filter.
            fOrg_PositionData_Select(argDsUcms.Tables["ORGANIZATION_POSITION"], null, null);
        }

        /// <summary>
        /// > 직분 정보 들고오기.
        /// > mOrganization_Position.org
        /// </summary>
        protected internal void fOrg_PositionData_Select(DataTable argDt, DataRow argRow)
        {
            // Same query without an OMP_CM_FK filter; argDt or argRow may be null to skip that
            // target.
            fOrg_PositionData_Select(argDt, argRow, null);
        }

        /// <summary>
        /// > 기본값. 정의 정보 들고오기.
        /// > Organization_Position.org
        /// </summary>
        protected internal void fOrg_PositionData_Select(DataTable argDt, DataRow argRow, System.Collections.ArrayList argOrgSeq)
        {
            // The query is the base SELECT, a WHERE that keeps only OMP_DELETED = 0, an optional
            // OMP_SEQ filter taken from argRow and an optional OR group on OMP_CM_FK.
            System.Text.StringBuilder sbQury = new System.Text.StringBuilder();

            sbQury.Append(" SELECT OMP_SEQ, OMP_CM_FK, OMP_CODE, OMP_TEXT, OMP_VALUE, OMP_SORT_NO, OMP_USED, OMP_DELETED, OMP_REG_DATETIME, OMP_MODY_DATETIME, OMP_PARENT_CD_SEQ, OMP_TREE_DEPTH, OMP_TREE_DEPTH_SORT_NO, OMP_REG_CM_SEQ, OMP_REG_ADM_SEQ, OMP_MOD_CM_SEQ, OM_MOD_ADM_SEQ ");
            sbQury.Append(" FROM ORGANIZATION_POSITION ");
            if (argRow != null)
            {
                // A row without OMP_SEQ returns before any connection or query, leaving argDt and
                // argRow untouched.
                if (string.IsNullOrWhiteSpace(argRow["OMP_SEQ"].ToString()))
                {
                    return;
                }

                sbQury.Append(" WHERE OMP_DELETED = 0 AND OMP_SEQ = @OMPD_SEQ");
            }
            else
            {
                sbQury.Append(" WHERE OMP_DELETED = 0 ");
            }

            string isAF = " AND ";
            string isOR = "";
            // A null or empty argOrgSeq adds no filter. Otherwise each entry gets its own numbered
            // parameter in a parenthesised OR group, e.g. two entries give " AND  (  OMP_CM_FK =
            // @OMP_CM_FK0  OR  OMP_CM_FK = @OMP_CM_FK1  ) ".
            if (argOrgSeq != null)
            {
                isOR = "";
                if (argOrgSeq.Count > 0)
                {
                    sbQury.Append(isAF + " ( ");
                    for (int i = 0; i < argOrgSeq.Count; i++)
                    {
                        sbQury.Append(string.Format("{0} OMP_CM_FK = @OMP_CM_FK{1} ", isOR, i));
                        isOR = " OR ";
                    }
                    sbQury.Append(" ) ");
                }
            }

            // Rows come back grouped by OMP_CM_FK, in OMP_SORT_NO order, with OMP_SEQ breaking
            // ties.
            sbQury.Append(" ORDER BY OMP_CM_FK ASC, OMP_SORT_NO ASC, OMP_SEQ ASC  ");

            FbConnection fbConn = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbComm = fbConn.CreateCommand();
            fbComm.CommandType = CommandType.Text;
            fbComm.CommandText = sbQury.ToString();
            // Parameter names here must match the ones written into the text above, including the
            // numbered @OMP_CM_FK suffixes built by the same index.
            if (argRow != null)
            {
                fbComm.Parameters.AddWithValue("@OMPD_SEQ", argRow["OMP_SEQ"].ToString().Trim());
            }
            if (argOrgSeq != null)
            {
                for (int i = 0; i < argOrgSeq.Count; i++)
                {
                    fbComm.Parameters.AddWithValue("@OMP_CM_FK" + i, argOrgSeq[i].ToString().Trim());
                }
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbConn, dbConDataHelper.databaseServerType);
                FbTransaction fbTran = fbConn.BeginTransaction();
                fbComm.Transaction = fbTran;

                try
                {
                    // The read runs inside a transaction that is committed afterwards, following
                    // the same pattern as the write methods.
                    FbDataReader drMaster = fbComm.ExecuteReader(CommandBehavior.Default);
                    while (drMaster.Read())
                    {

                        // Each row read is appended to argDt as a new row; argDt must have every
                        // one of these columns, or the DataRow indexer throws.
                        if (argDt != null)
                        {
                            DataRow TblRow = argDt.NewRow();

                            TblRow["OMP_SEQ"] = drMaster["OMP_SEQ"];
                            TblRow["OMP_CM_FK"] = drMaster["OMP_CM_FK"];
                            TblRow["OMP_CODE"] = drMaster["OMP_CODE"];
                            TblRow["OMP_TEXT"] = drMaster["OMP_TEXT"];
                            TblRow["OMP_VALUE"] = drMaster["OMP_VALUE"];
                            TblRow["OMP_SORT_NO"] = drMaster["OMP_SORT_NO"];
                            TblRow["OMP_USED"] = drMaster["OMP_USED"];
                            TblRow["OMP_DELETED"] = drMaster["OMP_DELETED"];
                            TblRow["OMP_REG_DATETIME"] = drMaster["OMP_REG_DATETIME"];
                            TblRow["OMP_MODY_DATETIME"] = drMaster["OMP_MODY_DATETIME"];
                            TblRow["OMP_PARENT_CD_SEQ"] = drMaster["OMP_PARENT_CD_SEQ"];
                            TblRow["OMP_TREE_DEPTH"] = drMaster["OMP_TREE_DEPTH"];
                            TblRow["OMP_TREE_DEPTH_SORT_NO"] = drMaster["OMP_TREE_DEPTH_SORT_NO"];
                            TblRow["OMP_REG_CM_SEQ"] = drMaster["OMP_REG_CM_SEQ"];
                            TblRow["OMP_REG_ADM_SEQ"] = drMaster["OMP_REG_ADM_SEQ"];
                            TblRow["OMP_MOD_CM_SEQ"] = drMaster["OMP_MOD_CM_SEQ"];
                            TblRow["OM_MOD_ADM_SEQ"] = drMaster["OM_MOD_ADM_SEQ"];

                            argDt.Rows.Add(TblRow);
                        }

                        // argRow is overwritten for every row read, so it ends holding the last
                        // row returned; with the OMP_SEQ filter, only rows with that key reach it.
                        if (argRow != null)
                        {
                            argRow["OMP_SEQ"] = drMaster["OMP_SEQ"];
                            argRow["OMP_CM_FK"] = drMaster["OMP_CM_FK"];
                            argRow["OMP_CODE"] = drMaster["OMP_CODE"];
                            argRow["OMP_TEXT"] = drMaster["OMP_TEXT"];
                            argRow["OMP_VALUE"] = drMaster["OMP_VALUE"];
                            argRow["OMP_SORT_NO"] = drMaster["OMP_SORT_NO"];
                            argRow["OMP_USED"] = drMaster["OMP_USED"];
                            argRow["OMP_DELETED"] = drMaster["OMP_DELETED"];
                            argRow["OMP_REG_DATETIME"] = drMaster["OMP_REG_DATETIME"];
                            argRow["OMP_MODY_DATETIME"] = drMaster["OMP_MODY_DATETIME"];
                            argRow["OMP_PARENT_CD_SEQ"] = drMaster["OMP_PARENT_CD_SEQ"];
                            argRow["OMP_TREE_DEPTH"] = drMaster["OMP_TREE_DEPTH"];
                            argRow["OMP_TREE_DEPTH_SORT_NO"] = drMaster["OMP_TREE_DEPTH_SORT_NO"];
                            argRow["OMP_REG_CM_SEQ"] = drMaster["OMP_REG_CM_SEQ"];
                            argRow["OMP_REG_ADM_SEQ"] = drMaster["OMP_REG_ADM_SEQ"];
                            argRow["OMP_MOD_CM_SEQ"] = drMaster["OMP_MOD_CM_SEQ"];
                            argRow["OM_MOD_ADM_SEQ"] = drMaster["OM_MOD_ADM_SEQ"];
                        }

                    }
                    // The commit comes before the reader is closed; the reader is then closed and
                    // disposed if it is still open.
                    fbTran.Commit();

                    if (drMaster.IsClosed == false)
                    {
                        drMaster.Close();
                        drMaster.Dispose();
                        drMaster = null;
                    }
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }

            }
            catch (Exception ex)
            {
                // Every failure above, including the rethrow after rollback, reaches the caller
                // with this fixed prefix and the original exception as InnerException.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            }
            finally
            {
                if (fbComm != null)
                {
                    fbComm.Dispose();
                    fbComm = null;
                }

                if (fbConn != null)
                {
                    if (fbConn.State != ConnectionState.Closed)
                        fbConn.Close();
                    fbConn.Dispose();
                    fbConn = null;
                }
            }
        }

        /// <summary>
        /// > 기본값. 정의 정보 등록하기.
        /// </summary>
        protected internal int fOrg_PositionData_Insert(DataRow argRow, int argPosDefineSeq)
        {
            // A null argRow is rejected at once; every column read below must exist in argRow's
            // table.
            if (argRow == null)
            {
                throw new Exception("등록할 데이터가 없습니다.");
            }


            int nRet = -1;
            string strQuery = " INSERT INTO ORGANIZATION_POSITION ";
            string strValue = " VALUES ";
            string strReturnSeq = " RETURNING OMP_SEQ ";
            string isAF = " ";

            System.Text.StringBuilder sbI = new System.Text.StringBuilder();
            System.Text.StringBuilder sbV = new System.Text.StringBuilder();

            // OMP_SEQ is always taken from SEQ_ORG_POSITION in SQL, so any OMP_SEQ already in
            // argRow is ignored.
            sbI.Append(" OMP_SEQ");
            sbV.Append(" NEXT VALUE FOR SEQ_ORG_POSITION");
            /* 입력값 지정 부분 */
            isAF = ", ";
            // Column names go into sbI and values into sbV in the same order; a new column must be
            // appended to both in the same branch, or the INSERT lists misalign.
            sbI.Append(isAF + "OMP_CM_FK");
            // OMP_CM_FK comes from argPosDefineSeq, not from argRow.
            sbV.Append(string.Format("{0} {1}", isAF, argPosDefineSeq.ToString()));
            sbI.Append(isAF + "OMP_CODE");
            // When the helper returns true for OMP_CODE, the code is built in SQL from 'OD0'
            // joined with GEN_ID(SEQ_ORG_POSITION, 0), which reads the sequence's current value
            // without advancing it; otherwise the row's value is used. OMP_CODE is always in the
            // column list.
            if (CommUtility.fDataDbNullToEmpty(argRow["OMP_CODE"]))
            {
                sbV.Append(string.Format("{0}CAST( 'OD0' || GEN_ID(SEQ_ORG_POSITION,0) AS VARCHAR(16))", isAF));
            }
            else
            {
                sbV.Append(CommUtility.fDataDbStrToSqlValue(argRow["OMP_CODE"], isAF));
            }
            // The remaining columns are included only when the helper returns false for their
            // value; columns left out take whatever the table supplies.
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_TEXT"]))
            {
                sbV.Append(CommUtility.fDataDbStrToSqlValue(argRow["OMP_TEXT"], isAF));
                sbI.Append(isAF + "OMP_TEXT");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_VALUE"]))
            {
                sbV.Append(CommUtility.fDataDbStrToSqlValue(argRow["OMP_VALUE"], isAF));
                sbI.Append(isAF + "OMP_VALUE");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_SORT_NO"]))
            {
                sbV.Append(CommUtility.fDataDbIntToSqlValue(argRow["OMP_SORT_NO"], isAF));
                sbI.Append(isAF + "OMP_SORT_NO");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_USED"]))
            {
                sbV.Append(CommUtility.fDataDbBoolToSqlValue(argRow["OMP_USED"], isAF));
                sbI.Append(isAF + "OMP_USED");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_DELETED"]))
            {
                sbV.Append(CommUtility.fDataDbBoolToSqlValue(argRow["OMP_DELETED"], isAF));
                sbI.Append(isAF + "OMP_DELETED");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_REG_DATETIME"]))
            {
                sbV.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["OMP_REG_DATETIME"], isAF));
                sbI.Append(isAF + "OMP_REG_DATETIME");
            }
            if (!CommUtility.fDataDbNullToEmpty(argRow["OMP_MODY_DATETIME"]))
            {
                sbV.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["OMP_MODY_DATETIME"], isAF));
                sbI.Append(isAF + "OMP_MODY_DATETIME");
            }
            /// 입력 내용 부분 끝 */

            FbConnection fbCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            // RETURNING OMP_SEQ makes the INSERT yield the new key as a single value, which
            // ExecuteScalar reads.
            fbCmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}", strQuery, sbI.ToString(), strValue, sbV.ToString(), strReturnSeq);

            try
            {
                {
                    CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);
                    FbTransaction fbTran = fbCon.BeginTransaction();
                    fbCmd.Transaction = fbTran;

                    try
                    {
                        object objRes = fbCmd.ExecuteScalar();
                        if (objRes != null)
                        {
                            // The unboxing cast needs the returned value to be a boxed Int32; a
                            // null result leaves nRet at -1.
                            nRet = (int)objRes;
                        }
                        fbTran.Commit();
                    }
                    catch (Exception ex)
                    {
                        fbTran.Rollback();
                        throw new Exception(ex.Message, ex);
                    }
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
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                        fbCon.Close();
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return nRet;
        }

        /// <summary>
        /// > 기본값. 정의 정보 변경하기.<br/>
        /// </summary>
        protected internal int fOrg_PositionData_Update(DataRow argRow, int _Seq, int? _PDFK, string _Code, string _Text, string _Value, int? _SortNo, bool? _Used)
        {
            // argRow is required because every change written to the database is mirrored into it.
            if (argRow == null)
            {
                throw new Exception("입력값이 잘못되었습니다.");
            }

            int nRet = -1;

            string strQuery = " UPDATE ORGANIZATION_POSITION SET ";
            System.Text.StringBuilder sbS = new System.Text.StringBuilder();
            System.Text.StringBuilder sbW = new System.Text.StringBuilder();
            string isAF = " ";


            // The row to update is chosen by _Seq, not by argRow's OMP_SEQ.
            sbW.Append(string.Format(" WHERE OMP_SEQ = {0}", _Seq));

            /* 입력 내용 부분 */
            argRow.BeginEdit();
            // Each non-null argument adds a SET fragment through CommUtility with its column name
            // and writes the same value into argRow. The BeginEdit just above puts argRow in edit
            // mode, so those writes can still be undone.
            if (_PDFK != null)
            {
                sbS.Append(CommUtility.fDataDbIntToSqlValue(_PDFK.Value, isAF, "OMP_CM_FK"));
                isAF = ", ";
                argRow["OMP_CM_FK"] = _PDFK.Value;
            }
            if (_Code != null)
            {
                sbS.Append(CommUtility.fDataDbStrToSqlValue(_Code, isAF, "OMP_CODE"));
                isAF = ", ";
                argRow["OMP_CODE"] = _Code;
            }

            if (_Text != null)
            {
                sbS.Append(CommUtility.fDataDbStrToSqlValue(_Text, isAF, "OMP_TEXT"));
                isAF = ", ";
                argRow["OMP_TEXT"] = _Text;
            }
            if (_Value != null)
            {
                sbS.Append(CommUtility.fDataDbStrToSqlValue(_Value, isAF, "OMP_VALUE"));
                isAF = ", ";
                argRow["OMP_VALUE"] = _Value;
            }
            if (_SortNo != null)
            {
                sbS.Append(CommUtility.fDataDbIntToSqlValue(_SortNo.Value, isAF, "OMP_SORT_NO"));
                isAF = ", ";
                argRow["OMP_SORT_NO"] = _SortNo.Value;
            }
            if (_Used != null)
            {
                sbS.Append(CommUtility.fDataDbBoolToSqlValue(_Used.Value, isAF, "OMP_USED"));
                isAF = ", ";
                argRow["OMP_USED"] = _Used.Value;
            }
            /* 입력 내용 부분 끝 */

            FbConnection fbCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;
            fbCmd.CommandText = string.Format("{0} {1} {2} ", strQuery, sbS.ToString(), sbW.ToString());

            try
            {
                {
                    CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);
                    FbTransaction fbTran = fbCon.BeginTransaction();
                    fbCmd.Transaction = fbTran;

                    try
                    {
                        {

                            fbCmd.ExecuteNonQuery();
                            fbTran.Commit();
                            // nRet is set to 1 after the commit, whatever number of rows the
                            // UPDATE touched.
                            nRet = 1;
                            // EndEdit keeps the new values in argRow only once the database commit
                            // has succeeded.
                            argRow.EndEdit();
                        }
                    }
                    catch (Exception ex)
                    {
                        fbTran.Rollback();
                        // CancelEdit restores argRow's values from before BeginEdit, keeping it in
                        // step with the rolled-back database row.
                        argRow.CancelEdit();
                        throw new Exception(ex.Message, ex);
                    }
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
                if (fbCon != null)
                {
                    if (fbCon.State != ConnectionState.Closed)
                        fbCon.Close();
                    fbCon.Dispose();
                    fbCon = null;
                }
            }

            return nRet;
        }

        /// <summary>
        /// > 기본값. 정의 정보 삭제하기.<br/>
        /// </summary>
        protected internal int fOrg_PositionData_Delete(int argCodeSEQ, bool argIsPDelete)
        {
            int nRet = -1;

            FbConnection fbCon = (FbConnection)dbConDataHelper.fGetSqlConnion();
            FbCommand fbCmd = fbCon.CreateCommand();
            fbCmd.CommandType = CommandType.Text;

            // true physically deletes the row; false sets OMP_DELETED = 1, which the select
            // method's WHERE clause then filters out.
            if (argIsPDelete == true)
            {
                fbCmd.CommandText = string.Format("delete from ORGANIZATION_POSITION where (OMP_SEQ = {0})", argCodeSEQ.ToString());
            }
            else
            {
                fbCmd.CommandText = string.Format("update ORGANIZATION_POSITION set OMP_DELETED = 1 where (OMP_SEQ = {0})", argCodeSEQ.ToString());
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(fbCon, dbConDataHelper.databaseServerType);
                FbTransaction fbTran = fbCon.BeginTransaction();
                fbCmd.Transaction = fbTran;

                try
                {
                    // Returns the affected row count, 0 when no row has that OMP_SEQ.
                    nRet = fbCmd.ExecuteNonQuery();
                    fbTran.Commit();
                }
                catch (Exception ex)
                {
                    fbTran.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
            }
            finally
            {
                fbCmd.Dispose();
                fbCmd = null;

                fbCon.Close();
                fbCon.Dispose();
                fbCon = null;
            }

            return nRet;
        }
    }
}
