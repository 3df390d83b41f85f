/*
 * Reads, inserts, updates and deletes duty history records in the CHRIST_DUTY_HISTORY table over a
 * Firebird connection. Each record is addressed by a member sequence (CDH_CM_SEQ) plus a
 * per-member level sequence (CDH_LV_SEQ). Every method builds its own SQL text and takes a fresh
 * connection from dbConDataHelper. It runs the shared connection helper, executes inside its own
 * transaction, and disposes the command and connection in finally. Insert returns the level number
 * the database assigned, and update and delete filter on that same pair of keys. The trailing
 * organization-map methods only forward their arguments to a wider overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using ChurchManager.Library;

using DevExpress.Xpf.Grid;

using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region window-christ-DutyHistory history

        /// <summary>
        /// Fills christData's CHRIST_DUTY_HISTORY table, or a single caller-supplied row, with
        /// non-deleted history records, optionally filtered by member sequences and by level
        /// sequences. Newest acceptance date comes first. Both lists are optional; with both null
        /// or empty, every record whose CDH_DELETED is 0 is loaded.
        /// </summary>
        protected internal void fChrist_Duty_Pop_Select(DsUCMS christData, DataRow argChristRow, System.Collections.ArrayList argChristSEQ, System.Collections.ArrayList argChristLv)
        {
            StringBuilder Comm = new StringBuilder();
            Comm.Append(" SELECT CDH_LV_SEQ, CDH_ACCEPT_DATE, CDH_CM_SEQ, CDH_CM_NAME, CDH_DUTY, CDH_DUTY_TXT, CDH_POSITION, CDH_POSITION_TXT ");
            Comm.Append(" ,CDH_CHURCH, CDH_CHURCH_ID, CDH_PASTOR, CDH_PASTOR_ID, CDH_REGISTER_DATETIME, CDH_MODY_DATETIME ");
            Comm.Append(" ,CDH_REG_CM_SEQ, CDH_REG_ADMIN_SEQ, CDH_MOD_CM_SEQ, CDH_MOD_ADMIN_SEQ ");
            Comm.Append(" ,CDH_DELETED ,CDH_ADD_INT1, CDH_ADD_INT2, CDH_ADD_INT3, CDH_ADD_BIG, CDH_ADD_VAR1, CDH_ADD_VAR2, CDH_ADD_VAR3, CDH_ADD_BOL1, CDH_ADD_BOL2 ");
            Comm.Append(" FROM CHRIST_DUTY_HISTORY ");
            // The joined member table adds no selected columns; every column read below comes from
            // CHRIST_DUTY_HISTORY.
            Comm.Append("     LEFT OUTER JOIN CHRIST_MEMBER CM ON ( CHRIST_DUTY_HISTORY.CDH_CM_SEQ = CM.CM_SEQ) ");
            // Soft-deleted records, marked by the non-physical branch of fChrist_Duty_Pop_Delete,
            // are excluded here, so they vanish from this view without leaving the table.
            Comm.Append(" WHERE ( CDH_DELETED = 0 )");

            String AndMsg = "";
            String OrMsg = "";
            String WhereAnd = " AND ";
            // Collects the parameters for both filter groups, so the member and level values reach
            // the command as bound values rather than inline text.
            List<FbParameter> SelectParams = new List<FbParameter>();

            if (argChristSEQ != null && argChristSEQ.Count > 0)
            {
                AndMsg = "";
                OrMsg = "";
                // Each non-blank entry becomes one equality term. Terms are joined by OR inside a
                // group, and the group is joined to the query by AND.
                for (int i = 0; i < argChristSEQ.Count; i++)
                {
                    if (!String.IsNullOrWhiteSpace(argChristSEQ[i].ToString()))
                    {
                        // Parameter names use the list index i, not a running count, so skipped
                        // blank entries leave gaps in the numbering. Example: ["5", " ", "9"]
                        // yields "( CDH_CM_SEQ = @CM_SEQ0 OR CDH_CM_SEQ = @CM_SEQ2 )".
                        OrMsg += string.Format("{0} CDH_CM_SEQ = @CM_SEQ{1} ",
                                                            AndMsg, i);
                        SelectParams.Add(new FbParameter("@CM_SEQ" + i, argChristSEQ[i].ToString().Trim()));
                        AndMsg = " OR ";
                    }

                }
                if (!String.IsNullOrWhiteSpace(OrMsg))
                {
                    // The group is appended only when at least one entry was non-blank. A list
                    // holding only blanks therefore adds no filter rather than an empty "( )".
                    Comm.Append(string.Format("{0} ( {1} )", WhereAnd, OrMsg));
                }
            }
            // Builds the level group the same way, with @LV_SEQ names so the two groups'
            // parameters never collide. When both lists are given, a record must match one member
            // value AND one level value.
            if (argChristLv != null && argChristLv.Count > 0)
            {
                AndMsg = "";
                OrMsg = "";
                for (int i = 0; i < argChristLv.Count; i++)
                {
                    if (!String.IsNullOrWhiteSpace(argChristLv[i].ToString()))
                    {
                        OrMsg += string.Format("{0} CDH_LV_SEQ = @LV_SEQ{1} ",
                                                            AndMsg, i);
                        SelectParams.Add(new FbParameter("@LV_SEQ" + i, argChristLv[i].ToString().Trim()));
                        AndMsg = " OR ";
                    }
                }
                if (!String.IsNullOrWhiteSpace(OrMsg))
                {
                    Comm.Append(string.Format("{0} ( {1} )", WhereAnd, OrMsg));
                }
            }

            // The second key breaks ties among records accepted on the same date, putting the
            // higher level first.
            Comm.Append(" ORDER BY CDH_ACCEPT_DATE DESC, CDH_LV_SEQ DESC ");


            FbConnection dbCon = (FbConnection)this.dbConDataHelper.fGetSqlConnion();
            FbCommand dbCmd = dbCon.CreateCommand();

            dbCmd.CommandType = CommandType.Text;
            dbCmd.CommandText = Comm.ToString();
            // Parameters are attached in the same order the filter text was built, matching each @
            // name to its value.
            foreach (FbParameter param in SelectParams) dbCmd.Parameters.Add(param);

            try
            {

                // The shared connection helper runs with the configured server type before
                // BeginTransaction is called on this connection.
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction dbTrans = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTrans;

                try
                {
                    // Reading runs inside a transaction that is committed once all rows have been
                    // read.
                    FbDataReader dr = dbCmd.ExecuteReader(CommandBehavior.Default);

                    while (dr.Read())
                    {

                        DataRow dt;
                        // With no target row, each record becomes a new row of the dataset table.
                        // With a target row, that row is overwritten instead.
                        if (argChristRow == null) dt = christData.Tables["CHRIST_DUTY_HISTORY"].NewRow();
                        else dt = argChristRow;

                        dt["CDH_LV_SEQ"] = dr["CDH_LV_SEQ"];
                        dt["CDH_ACCEPT_DATE"] = dr["CDH_ACCEPT_DATE"];
                        dt["CDH_CM_SEQ"] = dr["CDH_CM_SEQ"];
                        dt["CDH_CM_NAME"] = dr["CDH_CM_NAME"];
                        dt["CDH_DUTY"] = dr["CDH_DUTY"];
                        dt["CDH_DUTY_TXT"] = dr["CDH_DUTY_TXT"];
                        dt["CDH_POSITION"] = dr["CDH_POSITION"];
                        dt["CDH_POSITION_TXT"] = dr["CDH_POSITION_TXT"];
                        dt["CDH_CHURCH"] = dr["CDH_CHURCH"];
                        dt["CDH_CHURCH_ID"] = dr["CDH_CHURCH_ID"];
                        dt["CDH_PASTOR"] = dr["CDH_PASTOR"];
                        dt["CDH_PASTOR_ID"] = dr["CDH_PASTOR_ID"];
                        dt["CDH_REGISTER_DATETIME"] = dr["CDH_REGISTER_DATETIME"];
                        dt["CDH_MODY_DATETIME"] = dr["CDH_MODY_DATETIME"];
                        dt["CDH_REG_CM_SEQ"] = dr["CDH_REG_CM_SEQ"];
                        dt["CDH_REG_ADMIN_SEQ"] = dr["CDH_REG_ADMIN_SEQ"];
                        dt["CDH_MOD_CM_SEQ"] = dr["CDH_MOD_CM_SEQ"];
                        dt["CDH_MOD_ADMIN_SEQ"] = dr["CDH_MOD_ADMIN_SEQ"];
                        dt["CDH_DELETED"] = dr["CDH_DELETED"];
                        dt["CDH_ADD_INT1"] =dr["CDH_ADD_INT1"];
                        dt["CDH_ADD_INT2"] = dr["CDH_ADD_INT2"];
                        dt["CDH_ADD_INT3"] = dr["CDH_ADD_INT3"];
                        dt["CDH_ADD_BIG"] = dr["CDH_ADD_BIG"];
                        dt["CDH_ADD_VAR1"] = dr["CDH_ADD_VAR1"];
                        dt["CDH_ADD_VAR2"] = dr["CDH_ADD_VAR2"];
                        dt["CDH_ADD_VAR3"] = dr["CDH_ADD_VAR3"];
                        dt["CDH_ADD_BOL1"] = dr["CDH_ADD_BOL1"];
                        dt["CDH_ADD_BOL2"] = dr["CDH_ADD_BOL2"];

                        // In single-row mode only the first record in sort order (the most recent)
                        // is copied, then the loop stops. If nothing matches, the target row keeps
                        // its old values.
                        if (argChristRow != null) break;
                        else christData.Tables["CHRIST_DUTY_HISTORY"].Rows.Add(dt);
                    }
                    // The commit happens before the reader is closed. In list mode, rows added to
                    // the DataTable stay there even if a later step throws.
                    dbTrans.Commit();

                    if (dr.IsClosed == false)
                    {
                        dr.Close();
                        dr.Dispose();
                        dr = null;
                    }
                }
                catch (Exception e)
                {
                    // The inner handler rolls back and rethrows with the same message. The outer
                    // handler then adds the localized prefix, so every failure reaches the caller
                    // with one prefix and the original exception as inner exception.
                    dbTrans.Rollback(); throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                // Runs on success and on failure, so the command and connection are released on
                // every path out of the method.
                if (dbCmd != null) { dbCmd.Dispose(); dbCmd = null; }

                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed) dbCon.Close();

                    dbCon.Dispose(); dbCon = null;
                }
            }
        }

        /// <summary>
        /// Inserts one history record built from argRow and returns the CDH_LV_SEQ the database
        /// assigned, or -1 if nothing came back. The row must carry CDH_CM_SEQ, because the new
        /// level number is computed per member.
        /// </summary>
        protected internal int fChrist_Duty_Pop_Insert(DataRow argRow)
        {
            if (argRow == null) throw new Exception("등록할 데이터가 없습니다.");
            // A missing, DBNull or blank member sequence is rejected before any SQL is built.
            if (argRow["CDH_CM_SEQ"] == null ||
                argRow["CDH_CM_SEQ"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CM_SEQ"].ToString())) throw new Exception("등록할 인덱스키가 없습니다.");

            int RetValue = -1;

            string InsertTable = " INSERT INTO CHRIST_DUTY_HISTORY    ";
            string InsertValues = " VALUES ";
            // RETURNING makes the insert yield the new row's level sequence as a scalar, which
            // ExecuteScalar reads below.
            string returnningSEQ = " RETURNING CDH_LV_SEQ  ";

            // The separator starts as spaces for the first column and becomes " , " after it. The
            // column list and value list use the same separator at every step, so they stay
            // aligned.
            String tmpMsgRow = "  ";

            StringBuilder InsertColSQL = new StringBuilder();
            StringBuilder InsertValSQL = new StringBuilder();

            InsertColSQL.Append(tmpMsgRow + "CDH_LV_SEQ");

            // The level sequence is computed inside the INSERT as this member's highest level plus
            // one, and COALESCE turns the first record's NULL maximum into 1. Example: member 12
            // holding levels 1, 2 and 3 gets 4; a member with no records gets 1.
            InsertValSQL.Append(string.Format(" ( SELECT COALESCE( (MAX(CDH_LV_SEQ) + 1), {0} ) FROM CHRIST_DUTY_HISTORY ", "1"));
            // The member sequence is written directly into the subquery text after trimming and
            // removing single quotes.
            InsertValSQL.Append(string.Format("  WHERE  ( CDH_CM_SEQ = {0} ) )", argRow["CDH_CM_SEQ"].ToString().Trim().Replace("'", "")));

            tmpMsgRow = " , ";

            InsertColSQL.Append(tmpMsgRow + "CDH_ACCEPT_DATE");
            // Each CommUtility value helper receives the same separator as the column just
            // appended, so every value lands in the position of its column.
            InsertValSQL.Append(CommUtility.fDataDbDateToSqlValue(argRow["CDH_ACCEPT_DATE"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_CM_SEQ");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_CM_SEQ"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_CM_NAME");
            InsertValSQL.Append(CommUtility.fDataDbStrToSqlValue(argRow["CDH_CM_NAME"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_DUTY");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_DUTY"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_DUTY_TXT");
            InsertValSQL.Append(CommUtility.fDataDbStrToSqlValue(argRow["CDH_DUTY_TXT"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_POSITION");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_POSITION"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_POSITION_TXT");
            InsertValSQL.Append(CommUtility.fDataDbStrToSqlValue(argRow["CDH_POSITION_TXT"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_CHURCH");
            InsertValSQL.Append(CommUtility.fDataDbStrToSqlValue(argRow["CDH_CHURCH"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_CHURCH_ID");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_CHURCH_ID"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_PASTOR");
            InsertValSQL.Append(CommUtility.fDataDbStrToSqlValue(argRow["CDH_PASTOR"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_PASTOR_ID");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_PASTOR_ID"], tmpMsgRow));

            // The register timestamp is written only when the helper returns false for this cell.
            // Otherwise it is left out of both the column list and the value list.
            if (CommUtility.fDataDbNullToEmpty(argRow["CDH_REGISTER_DATETIME"]) == false)
            {
                InsertColSQL.Append(tmpMsgRow + "CDH_REGISTER_DATETIME");
                InsertValSQL.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CDH_REGISTER_DATETIME"], tmpMsgRow));
            }

            if (CommUtility.fDataDbNullToEmpty(argRow["CDH_MODY_DATETIME"]) == false)
            {
                InsertColSQL.Append(tmpMsgRow + "CDH_MODY_DATETIME");
                InsertValSQL.Append(CommUtility.fDataDbDateTimeToSqlValue(argRow["CDH_MODY_DATETIME"], tmpMsgRow));
            }

            InsertColSQL.Append(tmpMsgRow + "CDH_REG_CM_SEQ");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_REG_CM_SEQ"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_REG_ADMIN_SEQ");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_REG_ADMIN_SEQ"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_MOD_CM_SEQ");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_MOD_CM_SEQ"], tmpMsgRow));

            InsertColSQL.Append(tmpMsgRow + "CDH_MOD_ADMIN_SEQ");
            InsertValSQL.Append(CommUtility.fDataDbIntToSqlValue(argRow["CDH_MOD_ADMIN_SEQ"], tmpMsgRow));

            // The deleted flag follows the same rule. When the cell is left out, CDH_DELETED is
            // not named in the INSERT.
            if (CommUtility.fDataDbNullToEmpty(argRow["CDH_DELETED"]) == false)
            {
                InsertColSQL.Append(tmpMsgRow + "CDH_DELETED");
                InsertValSQL.Append(CommUtility.fDataDbBoolToSqlValue(argRow["CDH_DELETED"], tmpMsgRow));
            }

            FbConnection dbCon = (FbConnection)this.dbConDataHelper.fGetSqlConnion();

            FbCommand dbCmd = dbCon.CreateCommand();

            dbCmd.CommandType = CommandType.Text;
            // Assembles "INSERT INTO table (columns) VALUES (values) RETURNING CDH_LV_SEQ" from
            // the two parallel lists.
            dbCmd.CommandText = string.Format("{0} ({1}) {2} ({3}) {4}",
                                                InsertTable, InsertColSQL.ToString(),
                                                InsertValues, InsertValSQL.ToString(),
                                                returnningSEQ);

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction dbTrans = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTrans;
                try
                {
                    object objReturnInfo = dbCmd.ExecuteScalar();
                    // The scalar is cast directly to int. A null result leaves RetValue at -1,
                    // which is what the caller receives.
                    if (objReturnInfo != null) RetValue = (int)objReturnInfo;

                    // The commit comes only after the returned level has been captured, so a
                    // rollback never leaves a level number reported for a record that was not
                    // kept.
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback(); throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); dbCmd = null; }

                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed) dbCon.Close();

                    dbCon.Dispose(); dbCon = null;
                }
            }

            return RetValue;
        }


        /// <summary>
        /// Rewrites the editable columns of one history record selected by its level and member
        /// sequence. It stamps the modification time and sets CDH_MOD_ADMIN_SEQ to 0. It returns 1
        /// after a successful commit, and exceptions propagate otherwise.
        /// </summary>
        protected internal int fChrist_Duty_Pop_Update(DataRow argRow)
        {
            int RetValue = -1;

            if (argRow == null)
            {
                throw new Exception("수정 정보가 부족합니다.");
            }

            // Both keys are required, because together they identify the record in the WHERE
            // clause. A missing one throws before the database is touched.
            if (argRow["CDH_LV_SEQ"] == null ||
                argRow["CDH_LV_SEQ"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_LV_SEQ"].ToString()))
            {
                throw new Exception("수정 LV 정보가 부족합니다.");
            }
            if (argRow["CDH_CM_SEQ"] == null ||
                argRow["CDH_CM_SEQ"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CM_SEQ"].ToString()))
            {
                throw new Exception("수정 SEQ 정보가 부족합니다.");
            }

            string UpdateTab = " UPDATE CHRIST_DUTY_HISTORY SET ";
            StringBuilder UpdateMsg = new StringBuilder();
            StringBuilder WhereMsg = new StringBuilder();
            List<FbParameter> UpdateParams = new List<FbParameter>();

            string tmpMsgRow = " ";

            // Both key values are written into the WHERE text as given by the row, without
            // parameters.
            WhereMsg.Append(string.Format(" WHERE (CDH_LV_SEQ = {0}) AND (CDH_CM_SEQ = {1})  ", argRow["CDH_LV_SEQ"].ToString(), argRow["CDH_CM_SEQ"].ToString()));

            // The modification time comes from the local clock at the moment the SQL is built, not
            // from any value in argRow.
            UpdateMsg.Append(string.Format("{0} CDH_MODY_DATETIME = '{1}'", tmpMsgRow, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            tmpMsgRow = " , ";
            UpdateMsg.Append(string.Format("{0} CDH_MOD_ADMIN_SEQ = 0", tmpMsgRow));

            // Every field below follows one pattern: a null, DBNull or blank cell sets the column
            // to null. Numeric columns get the value inline, and text columns get a bound
            // parameter.
            if (argRow["CDH_ACCEPT_DATE"] == null ||
                argRow["CDH_ACCEPT_DATE"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_ACCEPT_DATE"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_ACCEPT_DATE = null", tmpMsgRow));
            }
            else
            {
                // A non-blank acceptance date must be a DateTime in the cell. It is written as a
                // date only, so any time part is dropped.
                UpdateMsg.Append(string.Format("{0} CDH_ACCEPT_DATE = '{1}'", tmpMsgRow, ((DateTime)argRow["CDH_ACCEPT_DATE"]).ToString("yyyy-MM-dd")));
            }

            if (argRow["CDH_CM_SEQ"] == null ||
                argRow["CDH_CM_SEQ"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CM_SEQ"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_CM_SEQ = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_CM_SEQ = {1} ", tmpMsgRow, argRow["CDH_CM_SEQ"].ToString()));
            }

            if (argRow["CDH_CM_NAME"] == null ||
                argRow["CDH_CM_NAME"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CM_NAME"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_CM_NAME = null ", tmpMsgRow));
            }
            else
            {
                // Text values are bound as parameters, so quotes or commas in names reach the
                // database unchanged.
                UpdateMsg.Append(string.Format("{0} CDH_CM_NAME = @CDH_CM_NAME", tmpMsgRow));
                UpdateParams.Add(new FbParameter("@CDH_CM_NAME", argRow["CDH_CM_NAME"].ToString()));
            }

            if (argRow["CDH_DUTY"] == null ||
                argRow["CDH_DUTY"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_DUTY"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_DUTY = null ", tmpMsgRow));
            }
            else
            {
                // Numeric columns are inlined with ToString(). Example: CDH_DUTY 3 produces " ,
                // CDH_DUTY = 3 ".
                UpdateMsg.Append(string.Format("{0} CDH_DUTY = {1} ", tmpMsgRow, argRow["CDH_DUTY"].ToString()));
            }

            if (argRow["CDH_DUTY_TXT"] == null ||
                argRow["CDH_DUTY_TXT"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_DUTY_TXT"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_DUTY_TXT = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_DUTY_TXT = @CDH_DUTY_TXT", tmpMsgRow));
                UpdateParams.Add(new FbParameter("@CDH_DUTY_TXT", argRow["CDH_DUTY_TXT"].ToString()));
            }

            if (argRow["CDH_POSITION"] == null ||
                argRow["CDH_POSITION"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_POSITION"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_POSITION = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_POSITION = {1} ", tmpMsgRow, argRow["CDH_POSITION"].ToString()));
            }

            if (argRow["CDH_POSITION_TXT"] == null ||
                argRow["CDH_POSITION_TXT"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_POSITION_TXT"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_POSITION_TXT = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_POSITION_TXT = @CDH_POSITION_TXT", tmpMsgRow));
                UpdateParams.Add(new FbParameter("@CDH_POSITION_TXT", argRow["CDH_POSITION_TXT"].ToString()));
            }

            if (argRow["CDH_CHURCH"] == null ||
                argRow["CDH_CHURCH"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CHURCH"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_CHURCH = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_CHURCH = @CDH_CHURCH", tmpMsgRow));
                UpdateParams.Add(new FbParameter("@CDH_CHURCH", argRow["CDH_CHURCH"].ToString()));
            }

            if (argRow["CDH_CHURCH_ID"] == null ||
                argRow["CDH_CHURCH_ID"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_CHURCH_ID"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_CHURCH_ID = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_CHURCH_ID = {1} ", tmpMsgRow, argRow["CDH_CHURCH_ID"].ToString()));
            }

            if (argRow["CDH_PASTOR"] == null ||
                argRow["CDH_PASTOR"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_PASTOR"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_PASTOR = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_PASTOR = @CDH_PASTOR", tmpMsgRow));
                UpdateParams.Add(new FbParameter("@CDH_PASTOR", argRow["CDH_PASTOR"].ToString()));
            }

            if (argRow["CDH_PASTOR_ID"] == null ||
                argRow["CDH_PASTOR_ID"] == DBNull.Value ||
                String.IsNullOrWhiteSpace(argRow["CDH_PASTOR_ID"].ToString()))
            {
                UpdateMsg.Append(string.Format("{0} CDH_PASTOR_ID = null ", tmpMsgRow));
            }
            else
            {
                UpdateMsg.Append(string.Format("{0} CDH_PASTOR_ID = {1} ", tmpMsgRow, argRow["CDH_PASTOR_ID"].ToString()));
            }


            FbConnection dbCon = (FbConnection)this.dbConDataHelper.fGetSqlConnion();

            FbCommand dbCmd = dbCon.CreateCommand();

            dbCmd.CommandType = CommandType.Text;
            // The SET list always starts with the modification time, so it is never empty even
            // when every other field is blank.
            dbCmd.CommandText = string.Format("{0} {1} {2} ", UpdateTab, UpdateMsg.ToString(), WhereMsg.ToString());
            foreach (FbParameter param in UpdateParams) dbCmd.Parameters.Add(param);

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction dbTrans = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTrans;

                try
                {

                    dbCmd.ExecuteNonQuery();
                    dbTrans.Commit();
                    // Set to 1 after commit no matter how many rows ExecuteNonQuery reports. If no
                    // record matches the keys, the caller still receives 1.
                    RetValue = 1;
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    // The command and connection are released here and set to null, so the finally
                    // block skips them.
                    dbCmd.Dispose(); dbCmd = null;
                    dbCon.Close(); dbCon.Dispose(); dbCon = null;

                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + e.Message, e);
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); dbCmd = null; }

                if (dbCon != null)
                {
                    if (dbCon.State != ConnectionState.Closed) dbCon.Close();

                    dbCon.Dispose(); dbCon = null;
                }
            }
            return RetValue;
        }

        /// <summary>
        /// Removes one history record by member and level sequence and returns the row count from
        /// ExecuteNonQuery: normally 1, or 0 when no record matches. When argIsPDelete is true the
        /// row is physically deleted. Otherwise CDH_DELETED is set to 1, which hides it from
        /// fChrist_Duty_Pop_Select.
        /// </summary>
        protected internal int fChrist_Duty_Pop_Delete(long argCM_SEQ, int argCDH_LV, Boolean argIsPDelete)
        {
            int RetValue = -1;
            FbConnection dbCon = (FbConnection)this.dbConDataHelper.fGetSqlConnion();

            FbCommand dbCmd = dbCon.CreateCommand();

            dbCmd.CommandType = CommandType.Text;
            if (argIsPDelete)
            {
                dbCmd.CommandText = string.Format("DELETE FROM CHRIST_DUTY_HISTORY WHERE (CDH_CM_SEQ = {0} AND CDH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCDH_LV.ToString());
            }
            else
            {
                // In the soft delete the record and its level number stay in the table. The MAX
                // used by fChrist_Duty_Pop_Insert still counts this level, so a member's new
                // records never reuse it.
                dbCmd.CommandText = string.Format("UPDATE CHRIST_DUTY_HISTORY SET CDH_DELETED = 1 where (CDH_CM_SEQ = {0} AND CDH_LV_SEQ = {1})", argCM_SEQ.ToString(), argCDH_LV.ToString());
            }

            try
            {
                CommUtility.fClose_mSystem_DbConnect(dbCon, dbConDataHelper.databaseServerType);

                FbTransaction dbTrans = dbCon.BeginTransaction();
                dbCmd.Transaction = dbTrans;

                try
                {
                    // The affected row count is captured before commit and returned unchanged to
                    // the caller.
                    RetValue = dbCmd.ExecuteNonQuery();
                    dbTrans.Commit();
                }
                catch (Exception e)
                {
                    dbTrans.Rollback();
                    throw new Exception(e.Message, e);
                }
            }
            catch (Exception e)
            {
                // Delete failures use their own localized prefix instead of the configuration
                // message used by the other methods.
                throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + e.Message, e);
            }
            finally
            {
                if (dbCmd != null) { dbCmd.Dispose(); dbCmd = null; }

                if (dbCon != null)
                {
                    // Unlike the other methods, the connection is closed here without first
                    // checking its state.
                    dbCon.Close(); dbCon.Dispose(); dbCon = null;
                }
            }

            return RetValue;


        }
        #endregion window-christ-DutyHistory history

        /// <summary>
        /// Forwards to the six-argument overload with null for the second, third, fourth and sixth
        /// arguments and false for the fifth.
        /// </summary>
        protected internal void fOrganizationMapSelect(DsUCMS christData)
        {
            fOrganizationMapSelect(christData, null, null , null, false, null );
        }

        /// <summary>
        /// Passes the year list and the all-columns flag through, with null for the second, third
        /// and sixth arguments.
        /// </summary>
        protected internal void fOrganizationMapSelect(DsUCMS christData, ArrayList argOrgYear, Boolean argGetAllColumn)
        {
            fOrganizationMapSelect(christData, null, null, argOrgYear, argGetAllColumn, null);
        }
        /// <summary>
        /// Same as the three-argument form, but also passes the organization-type list as the last
        /// argument.
        /// </summary>
        protected internal void fOrganizationMapSelect(DsUCMS christData, ArrayList argOrgYear, Boolean argGetAllColumn, ArrayList argOrgType)
        {
            fOrganizationMapSelect(christData, null, null, argOrgYear, argGetAllColumn, argOrgType);
        }
    }
}
