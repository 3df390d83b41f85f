/*
 * Creates and migrates the schema of a Firebird database. It builds tables with their keys,
 * indices and column comments. It reads the RDB$ catalog tables to check which tables, columns and
 * indices exist. It adds, retypes or drops single columns and indices, and backfills new
 * code-reference columns from older free-text columns. Every method follows the same path: take a
 * connection from the shared DbConnectorHelper, build its FbCommand objects, call
 * CommUtility.fClose_mSystem_DbConnect, begin one transaction, execute, commit, and close and
 * dispose the connection in finally, so a failure rolls back everything that method executed
 * before it is rethrown. The helper is the only shared state, and some backfills depend on earlier
 * ones having filled the columns they join on.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace ChurchManager {
    /// <summary>
    /// 데이타베이스 초기화 설정관련 함수 클래스
    /// </summary>
    public class DbCmdHelper_DB_INIT {
        /// <summary>
        /// DB 사용자 정보
        /// </summary>
        private DbConnectorHelper dbConDataHelper;

        /// <summary>
        /// Stores the helper without checking it; a null helper only surfaces later, as a
        /// NullReferenceException the first time any method asks it for a connection.
        /// </summary>
        public DbCmdHelper_DB_INIT(DbConnectorHelper argSystemDbConHelper) {
            this.dbConDataHelper = argSystemDbConHelper;
        }
        /// <summary>
        /// Lets derived classes and code in the same assembly swap the helper; every method reads
        /// the field when it is called, so a replacement takes effect on the next call.
        /// </summary>
        protected internal DbConnectorHelper DbConDataHelper {
            get => dbConDataHelper;
            set => dbConDataHelper = value;
        }

        /// <summary>
        ///<para> DB 접속 개체 생성. 확인</para>
        /// </summary>
        protected internal IDbConnection fCmsGetFbConnection() {
            // Hands back the helper's connection as a plain IDbConnection; unlike every other
            // method here, this one neither checks, closes nor disposes it, so those duties stay
            // with the caller.
            return dbConDataHelper.fGetSqlConnion();
        }


        #region 인덱스 생성 관련 함수
        /// <summary>
        ///<para> SYSTEM_DB 인덱스 설정을 활성 화 시킨다.</para>
        /// </summary>
        /// <returns></returns>
        protected internal int mSystemDb_Active_Index() {
            // The -1 is only a starting value: every failure below is rethrown, so whenever this
            // method returns, the value came from ExecuteNonQuery.
            int mRetValue = -1;
            StringBuilder mStrQuery = new StringBuilder();

            // The statement runs as one PSQL block on the server: it loops over user indices and
            // issues ALTER INDEX ... ACTIVE for each through EXECUTE STATEMENT, so a single round
            // trip reactivates them all, including the ones the ADMIN_MEMBER and ADMIN_PERMISSION
            // creation methods below leave INACTIVE.
            mStrQuery.Append("EXECUTE BLOCK AS \n");
            mStrQuery.Append("DECLARE VARIABLE stmt VARCHAR(1000); \n");
            mStrQuery.Append("BEGIN \n");
            // Each index name is wrapped in double quotes so that names holding characters such as
            // the hyphen in CHRIST_WORSHIP_SYS_IDX-CODE are taken literally instead of being
            // parsed or upper-cased.
            mStrQuery.Append("     for select 'ALTER INDEX \"'||rdb$index_name ||'\" ACTIVE;' \n");
            mStrQuery.Append("     from rdb$indices \n");
            // A null or zero RDB$SYSTEM_FLAG marks user-defined indices, so Firebird's own catalog
            // indices are never touched by the loop.
            mStrQuery.Append("     where (rdb$system_flag is null or rdb$system_flag = 0) \n");
            // Indices on ORGANIZATION_MASTER and ORGANIZATION_POSITION are left in whatever state
            // they are in, active or not.
            mStrQuery.Append("         and RDB$RELATION_NAME NOT IN ('ORGANIZATION_MASTER','ORGANIZATION_POSITION') \n");
            // Indices with no RDB$FOREIGN_KEY sort first, so primary-key, unique and plain indices
            // are reactivated before the foreign-key indices that depend on referenced keys.
            mStrQuery.Append("     order by rdb$foreign_key nulls first \n");
            mStrQuery.Append("     into :stmt \n");
            mStrQuery.Append("     do EXECUTE STATEMENT :stmt; \n");
            mStrQuery.Append(" END \n");

            // The as-cast gives null when the helper's connection is not an FbConnection;
            // CreateCommand then throws a NullReferenceException before the try block, so that
            // error reaches the caller unwrapped.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd.CommandText = mStrQuery.ToString();

            try {
                // Every method in this class makes this call, with the server type kept by the
                // helper, before it begins its transaction.
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                // The whole block runs in one transaction, so if activating any index fails, the
                // indices already reactivated in this call are rolled back too.
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    mRetValue = mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    // The inner catch only rolls back and rewraps with the same message; the outer
                    // catch then adds the configuration prefix, so the caller sees that prefix
                    // once, followed by the driver's text, with the original exception two
                    // InnerException levels down.
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
                } catch (Exception ex) {
                    throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
                } finally {
                    if(mCmd != null) {
                        mCmd.Dispose();
                        mCmd = null;
                    }

                    if(mConnection != null) {
                        // Close is only called on a connection that is not already closed; Dispose
                        // runs in either case and the local is cleared.
                        if(mConnection.State != ConnectionState.Closed) {
                            mConnection.Close();
                        }
                        mConnection.Dispose();
                        mConnection = null;
                    }
                }

            return mRetValue;
        }
        #endregion

        #region 테이블/컬럼체크 관련함수
        /// <summary>
        /// SYSTEM_DB 등록된 테이블 체크
        /// </summary>
        /// <returns>해당 테이블이 있으면 1, 없으면 -1</returns>
        /// 
        protected internal int mSystemDb_Select(DataTable argTable, string argTableName) {
            // Appends matching rows to argTable, which is not cleared first, and returns 1 once at
            // least one row was added or -1 when the query finds none.
            int mRetValue = -1;
            // A null name is rejected before any connection is taken.
            if(argTableName == null) { throw new Exception("가져올 테이블이 없습니다."); }

            StringBuilder mStrQuery = new StringBuilder();
            mStrQuery.Append("  select");
            mStrQuery.Append("    r.rdb$relation_name as TABLE_NAME ");
            mStrQuery.Append("  from ");
            // Joining each user column to its domain in RDB$FIELDS and to the RDB$TYPES entry for
            // its type code means a table is listed only if it has at least one user column whose
            // type code resolves in RDB$TYPES.
            mStrQuery.Append("    rdb$relation_fields r, rdb$types t, rdb$fields f ");
            mStrQuery.Append("  where ");
            mStrQuery.Append("    f.rdb$field_name=r.rdb$field_source and ");
            // A zero RDB$SYSTEM_FLAG keeps Firebird's catalog tables out of the result.
            mStrQuery.Append("    r.rdb$system_flag = 0 and ");
            mStrQuery.Append("    t.rdb$field_name='RDB$FIELD_TYPE' and ");
            mStrQuery.Append("    f.rdb$field_type=t.rdb$type ");
            if(argTableName != null || !string.IsNullOrEmpty(argTableName.Trim().Replace("'", ""))) {
                mStrQuery.Append("    and r.rdb$relation_name = @TableName ");
            }
            // The join yields one row per column; grouping by relation name collapses these to a
            // single row per table, so argTable gains at most one row for the requested name.
            mStrQuery.Append("    group by r.rdb$relation_name ");
            mStrQuery.Append("    ; ");

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd.CommandText = mStrQuery.ToString();
            // The name is trimmed and stripped of single quotes before binding, and the comparison
            // with RDB$RELATION_NAME is exact, so a table created without quotes must be asked for
            // in upper case, e.g. "BUDGET_ACCOUNT" rather than "budget_account"; an empty name
            // matches nothing and the method returns -1.
            mCmd.Parameters.Add("@TableName", FbDbType.VarChar).Value = argTableName.Trim().Replace("'", ""); //테이블명

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    // The read-only query still runs inside an explicit transaction that is
                    // committed afterwards, following the same begin/commit pattern as the other
                    // methods.
                    FbDataReader mReader = mCmd.ExecuteReader(CommandBehavior.Default);

                    while(mReader.Read()) {
                        // argTable must already define a TABLE_NAME column; without it the DataRow
                        // indexer throws, the transaction is rolled back and the error is
                        // rewrapped below.
                        DataRow row = argTable.NewRow();

                        row["TABLE_NAME"] = mReader["TABLE_NAME"];

                        argTable.Rows.Add(row);
                        mRetValue = 1;
                    }
                    transaction.Commit();
                    if(!mReader.IsClosed) {
                        mReader.Close();
                        mReader.Dispose();
                        mReader = null;
                    }

                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                // Every failure inside, including a missing DataTable column, reaches the caller
                // as an Exception whose message starts with the configuration prefix and whose
                // InnerException is the rollback wrapper.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }

            }



            return mRetValue;
        }

        /// <summary>
        /// SYSTEM_DB 등록된 테이블의 컬럼 정보 조회
        /// </summary>
        /// <returns>컬럼 정보가 있으면 1, 없으면 -1</returns>
        /// 
        protected internal int mSystemDb_Schema_Select(DataTable argTable, string argTableName) {
            // Same catalog join as mSystemDb_Select but without grouping, so the result has one
            // row per user column of the named table; rows are appended to argTable, and the
            // return is 1 when at least one was added, -1 otherwise.
            int mRetValue = -1;
            if(argTableName == null) { throw new Exception("가져올 테이블이 없습니다."); }
            StringBuilder mStrQuery = new StringBuilder();
            mStrQuery.Append("  select");
            mStrQuery.Append("    r.rdb$relation_name as TABLE_NAME, ");
            mStrQuery.Append("    r.rdb$field_name as FIELD_NAME, ");
            mStrQuery.Append("    r.rdb$field_position as FIELD_POSITION, ");
            // TYPE_NAME is the catalog's name for the column's type code from RDB$TYPES, e.g.
            // VARYING for a VARCHAR column, not the SQL type as declared.
            mStrQuery.Append("    t.rdb$type_name as TYPE_NAME, ");
            // RDB$FIELD_LENGTH is the storage length in bytes, which for character columns depends
            // on the character set, so it need not equal the declared VARCHAR size.
            mStrQuery.Append("    f.rdb$field_length  as FIELD_LENGTH, ");
            // RDB$NULL_FLAG is 1 for NOT NULL columns and null otherwise, so NULL_FLAG in argTable
            // can hold DBNull.Value.
            mStrQuery.Append("    r.rdb$null_flag as NULL_FLAG, ");
            mStrQuery.Append("    f.rdb$validation_source as VALIDATION_SOURCE ");
            mStrQuery.Append("  from ");
            mStrQuery.Append("    rdb$relation_fields r, rdb$types t, rdb$fields f ");
            mStrQuery.Append("  where ");
            mStrQuery.Append("    f.rdb$field_name=r.rdb$field_source and ");
            mStrQuery.Append("    r.rdb$system_flag = 0 and ");
            mStrQuery.Append("    t.rdb$field_name='RDB$FIELD_TYPE' and ");
            mStrQuery.Append("    f.rdb$field_type=t.rdb$type ");
            if(argTableName != null || !string.IsNullOrEmpty(argTableName.Trim().Replace("'", ""))) {
                mStrQuery.Append("    and r.rdb$relation_name = @TableName ");
            }
            // There is no ORDER BY, so the column order in argTable is not guaranteed; a caller
            // that needs declaration order can sort on FIELD_POSITION.
            mStrQuery.Append("    ; ");

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd.CommandText = mStrQuery.ToString();
            // The parameter is bound with the same trimming and quote removal as in
            // mSystemDb_Select, so the same upper-case rule for unquoted table names applies.
            mCmd.Parameters.Add("@TableName", FbDbType.VarChar).Value = argTableName.Trim().Replace("'", ""); //테이블명

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    FbDataReader mReader = mCmd.ExecuteReader(CommandBehavior.Default);

                    while(mReader.Read()) {
                        // argTable must define TABLE_NAME, FIELD_NAME, FIELD_POSITION, TYPE_NAME,
                        // FIELD_LENGTH and NULL_FLAG; if any is missing, the indexer throws, the
                        // read is rolled back and the error is rewrapped.
                        DataRow row = argTable.NewRow();

                        row["TABLE_NAME"] = mReader["TABLE_NAME"];
                        row["FIELD_NAME"] = mReader["FIELD_NAME"];
                        row["FIELD_POSITION"] = mReader["FIELD_POSITION"];
                        row["TYPE_NAME"] = mReader["TYPE_NAME"];
                        row["FIELD_LENGTH"] = mReader["FIELD_LENGTH"];
                        row["NULL_FLAG"] = mReader["NULL_FLAG"];

                        argTable.Rows.Add(row);
                        mRetValue = 1;
                    }
                    transaction.Commit();
                    if(!mReader.IsClosed) {
                        mReader.Close();
                        mReader.Dispose();
                        mReader = null;
                    }

                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }

            }



            return mRetValue;
        }
        #endregion

        #region 교회예배 테이블 생성
        /// <summary>
        /// 교회예배 테이블
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_CHRIST_WORSHIP_SYS_CREATE() {
            // Builds CHRIST_WORSHIP_SYS with nineteen DDL statements in one transaction; it
            // returns true once they all commit and throws otherwise, so false is never returned.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체 선언
            // These commands are created without a connection; the loop inside the try attaches
            // the connection, text type and transaction to each, so no command can run before the
            // transaction exists.
            List<FbCommand> mCmdList = new List<FbCommand>();
            mCmdList.Add(new FbCommand());
            // CWS_UID becomes the primary key in the next statement, and CWS_CODE gets its own
            // unique index, so each code can appear only once; CWS_WM0 to CWS_WM6 are seven flag
            // columns that default to 0 under the BOOLEAN domain described inline.
            mCmdList[0].CommandText = @"
CREATE TABLE CHRIST_WORSHIP_SYS (
    CWS_UID         VARCHAR(50) NOT NULL,
    CWS_REG_DATE    TIMESTAMP DEFAULT CURRENT_TIMESTAMP NOT NULL,
    CWS_MODY_DATE   TIMESTAMP,
    CWS_YEAR        SMALLINT,
    CWS_CODE        INTEGER NOT NULL,
    CWS_WT          VARCHAR(7),
    CWS_WD          VARCHAR(7),
    CWS_CT          INTEGER,
    CWS_DEPART      INTEGER,
    CWS_WM0         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM1         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM2         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM3         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM4         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM5         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_WM6         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CWS_DATE_FROM   DATE,
    CWS_DATE_TO     DATE,
    CWS_TIME_READY  TIME,
    CWS_TIME_FROM   TIME,
    CWS_TIME_TO     TIME,
    CWS_PLACE       VARCHAR(50) DEFAULT '',
    CWS_TYPE        VARCHAR(7) DEFAULT ''
);  ";

            mCmdList.Add(new FbCommand());
            // The primary key is added after the table exists but inside the same transaction, so
            // a failure here also undoes the CREATE TABLE.
            mCmdList[1].CommandText = @" ALTER TABLE CHRIST_WORSHIP_SYS ADD CONSTRAINT PK_CHRIST_WORSHIP_SYS PRIMARY KEY (CWS_UID); ";
            mCmdList.Add(new FbCommand());
            // The index name contains a hyphen, so it has to stay double-quoted here and wherever
            // it is named later, as mSystemDb_Active_Index does when it reactivates indices.
            mCmdList[2].CommandText = @" CREATE UNIQUE INDEX ""CHRIST_WORSHIP_SYS_IDX-CODE"" ON CHRIST_WORSHIP_SYS (CWS_CODE); ";
            mCmdList.Add(new FbCommand());
            // Column comments come after the structural statements; a comment naming a column the
            // table lacks would fail and roll back the whole creation, table included.
            mCmdList[3].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_REG_DATE IS '등록일'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[4].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_MODY_DATE IS '수정일'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[5].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_YEAR IS '사용 연도'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[6].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_CODE IS '예배 코드'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[7].CommandType = System.Data.CommandType.Text;
            mCmdList[7].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_WT IS '예배 구분 '; ";
            mCmdList.Add(new FbCommand());
            mCmdList[8].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_WD IS '예배 조직 '; ";
            mCmdList.Add(new FbCommand());
            mCmdList[9].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_CT IS '예배 카테 코드'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[10].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_DEPART IS '조직 코드'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[11].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_WM0 IS '주일 사용'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[12].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_DATE_FROM IS '예배 시작일'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[13].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_DATE_TO IS '예배 종료일'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[14].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_TIME_READY IS '준비 시간'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[15].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_TIME_FROM IS '시작 시간'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[16].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_TIME_TO IS '종료 시간'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[17].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_PLACE IS '예배 장소'; ";
            mCmdList.Add(new FbCommand());
            mCmdList[18].CommandText = @" COMMENT ON COLUMN CHRIST_WORSHIP_SYS.CWS_TYPE IS '출석유형'; ";
            #endregion

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리

                //커맨드 개체
                foreach(FbCommand mCmd in mCmdList) {
                    // Every command receives the same connection and transaction before any of
                    // them runs, and the list order is the execution order.
                    mCmd.Connection = mConnection;
                    mCmd.CommandType = System.Data.CommandType.Text;
                    mCmd.Transaction = transaction;
                }
                try {
                    //커맨드 실행.
                    foreach(FbCommand mCmd in mCmdList) {
                        // Statements run in list order, so the CREATE TABLE precedes the key,
                        // index and comments that refer to it; the first failing statement ends
                        // the loop.
                        mCmd.ExecuteNonQuery();
                    }

                    transaction.Commit();
                } catch(Exception commitEx) {
                    // Rolling back undoes the table and everything else done so far in this call,
                    // so the database is left as it was before the method started.
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                // The connection is closed and disposed on every path, whether the creation
                // committed or was rolled back.
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 문자발송 결과관리 테이블 생성
        /// <summary>
        /// 문자발송 결과관리 테이블
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_MESSAGE_SEND_RECEIPT_CREATE() {
            // Creates MESSAGE_SEND_RECEIPT and twenty column comments, twenty-one statements in
            // all, in one transaction; returns true once they commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            // CreateCommand binds each command to mConnection already, so later steps only need to
            // give them text and the transaction.
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();
            FbCommand mCmd9 = mConnection.CreateCommand();
            FbCommand mCmd10 = mConnection.CreateCommand();
            FbCommand mCmd11 = mConnection.CreateCommand();
            FbCommand mCmd12 = mConnection.CreateCommand();
            FbCommand mCmd13 = mConnection.CreateCommand();
            FbCommand mCmd14 = mConnection.CreateCommand();
            FbCommand mCmd15 = mConnection.CreateCommand();
            FbCommand mCmd16 = mConnection.CreateCommand();
            FbCommand mCmd17 = mConnection.CreateCommand();
            FbCommand mCmd18 = mConnection.CreateCommand();
            FbCommand mCmd19 = mConnection.CreateCommand();
            FbCommand mCmd20 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;
            mCmd9.CommandType = System.Data.CommandType.Text;
            mCmd10.CommandType = System.Data.CommandType.Text;
            mCmd11.CommandType = System.Data.CommandType.Text;
            mCmd12.CommandType = System.Data.CommandType.Text;
            mCmd13.CommandType = System.Data.CommandType.Text;
            mCmd14.CommandType = System.Data.CommandType.Text;
            mCmd15.CommandType = System.Data.CommandType.Text;
            mCmd16.CommandType = System.Data.CommandType.Text;
            mCmd17.CommandType = System.Data.CommandType.Text;
            mCmd18.CommandType = System.Data.CommandType.Text;
            mCmd19.CommandType = System.Data.CommandType.Text;
            mCmd20.CommandType = System.Data.CommandType.Text;

            //문자전송관련 테이블 생성
            string mStrConstraint_Key = " CONSTRAINT PK_MESSAGE_SEND_RECEIPT PRIMARY KEY (UUID)";
            // The five SEND_AMT counters default to 0 and are NOT NULL, so an insert that omits
            // them records zero rather than null; ATT_FILE1 to ATT_FILE3 are binary blobs
            // (sub_type 0), each paired with a VARCHAR(20) type column.
            StringBuilder mStrBuf1 = new StringBuilder();
            // The primary key on UUID is declared inline through mStrConstraint_Key, so no
            // separate ALTER TABLE is needed, unlike for CHRIST_WORSHIP_SYS.
            mStrBuf1.Append(@"
                CREATE TABLE MESSAGE_SEND_RECEIPT
                (
                    UUID Varchar(50) NOT NULL,
                    SEND_TYPE Varchar(20) NOT NULL,
                    SEND_FORM Varchar(20) NOT NULL,
                    RESERVE_DATE Timestamp,
                    RECEPTION_DATE Timestamp NOT NULL,
                    SEND_NUM Varchar(20) NOT NULL,
                    SUBJECT Varchar(100) NOT NULL,
                    CONTENTS Varchar(4000) NOT NULL,
                    SEND_AMT Integer default 0 NOT NULL,
                    SEND_AMT_S Integer default 0 NOT NULL,
                    SEND_AMT_F Integer default 0 NOT NULL,
                    SEND_AMT_C Integer default 0 NOT NULL,
                    SEND_AMT_R Integer default 0 NOT NULL,
                    RECEIVE_NO Varchar(100),
                    SENDING_DATE  Timestamp,
                    RECEPTION_NO Varchar(20) NOT NULL,
                    ATT_FILE1 Blob sub_type 0,
                    ATT_FILE_TYPE1 Varchar(20),
                    ATT_FILE2 Blob sub_type 0,
                    ATT_FILE_TYPE2 Varchar(20),
                    ATT_FILE3 Blob sub_type 0,
                    ATT_FILE_TYPE3 Varchar(20),
                   " + mStrConstraint_Key + @"
                );");
            // Each comment is its own string and later its own command, because one FbCommand
            // executes a single statement.
            string mStrComment1_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.UUID IS '고유id';";
            string mStrComment2_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_TYPE IS '형식 SMS,LMS,MMS..';";
            string mStrComment3_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_FORM IS '일반 광고형 , N  ADD';";
            string mStrComment4_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.RESERVE_DATE IS '예약발송시간';";
            string mStrComment5_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.RECEPTION_DATE IS '접수(등록)시간';";
            string mStrComment6_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_NUM IS '발신번호';";
            string mStrComment7_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SUBJECT IS '제목';";
            string mStrComment8_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.CONTENTS IS '내용';";
            string mStrComment9_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_AMT IS '발송갯수';";
            string mStrComment12_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.RECEPTION_NO IS '접수(등록)번호';";
            string mStrComment13_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.ATT_FILE1 IS '첨부파일1';";
            string mStrComment14_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.ATT_FILE_TYPE1 IS '첨부파일 유형 (이미지,문서파일)';";
            string mStrComment15_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.ATT_FILE_TYPE2 IS '첨부2';";
            string mStrComment16_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.ATT_FILE_TYPE3 IS '첨부3';";

            string mStrComment17_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_AMT_S IS ' 발송성공';";
            string mStrComment18_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_AMT_F IS ' 발송실패';";
            string mStrComment19_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_AMT_C IS ' 발송취소';";
            string mStrComment20_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SEND_AMT_R IS ' 발송대기';";
            string mStrComment21_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.RECEIVE_NO IS ' 수신번호(대표번호 외xx명)';";
            string mStrComment22_key = " COMMENT ON COLUMN MESSAGE_SEND_RECEIPT.SENDING_DATE IS '발송시간';";
            #endregion

            // The CREATE TABLE must be mCmd0 because every comment after it refers to the table;
            // the variable numbers of the comment strings do not line up with the command numbers,
            // so the assignments below are the only mapping.
            mCmd0.CommandText = mStrBuf1.ToString();
            mCmd1.CommandText = mStrComment1_key;
            mCmd2.CommandText = mStrComment2_key;
            mCmd3.CommandText = mStrComment3_key;
            mCmd4.CommandText = mStrComment4_key;
            mCmd5.CommandText = mStrComment5_key;
            mCmd6.CommandText = mStrComment6_key;
            mCmd7.CommandText = mStrComment7_key;
            mCmd8.CommandText = mStrComment8_key;
            mCmd9.CommandText = mStrComment9_key;
            mCmd10.CommandText = mStrComment12_key;
            mCmd11.CommandText = mStrComment13_key;
            mCmd12.CommandText = mStrComment14_key;
            mCmd13.CommandText = mStrComment15_key;
            mCmd14.CommandText = mStrComment16_key;

            mCmd15.CommandText = mStrComment17_key;
            mCmd16.CommandText = mStrComment18_key;
            mCmd17.CommandText = mStrComment19_key;
            mCmd18.CommandText = mStrComment20_key;
            mCmd19.CommandText = mStrComment21_key;
            mCmd20.CommandText = mStrComment22_key;


            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                mCmd9.Transaction = transaction;
                mCmd10.Transaction = transaction; 
                mCmd11.Transaction = transaction;
                mCmd12.Transaction = transaction;
                mCmd13.Transaction = transaction;
                mCmd14.Transaction = transaction;
                mCmd15.Transaction = transaction;
                mCmd16.Transaction = transaction;
                mCmd17.Transaction = transaction;
                mCmd18.Transaction = transaction;
                mCmd19.Transaction = transaction;
                mCmd20.Transaction = transaction;

                try {
                    // Execution stops at the first failing statement, and the catch below rolls
                    // back the table together with any comments already applied.
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    mCmd9.ExecuteNonQuery();
                    mCmd10.ExecuteNonQuery();
                    mCmd11.ExecuteNonQuery();
                    mCmd12.ExecuteNonQuery();
                    mCmd13.ExecuteNonQuery();
                    mCmd14.ExecuteNonQuery();
                    mCmd15.ExecuteNonQuery();
                    mCmd16.ExecuteNonQuery();
                    mCmd17.ExecuteNonQuery();
                    mCmd18.ExecuteNonQuery();
                    mCmd19.ExecuteNonQuery();
                    mCmd20.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion

        #region 예산계정관리 테이블 생성
        /// <summary>
        /// 예산계정
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_BUDGET_ACCOUNT_CREATE() {
            // Creates BUDGET_ACCOUNT with two indices and fifteen column comments, eighteen
            // statements in one transaction; returns true once they commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();
            FbCommand mCmd9 = mConnection.CreateCommand();
            FbCommand mCmd10 = mConnection.CreateCommand();
            FbCommand mCmd11 = mConnection.CreateCommand();
            FbCommand mCmd12 = mConnection.CreateCommand();
            FbCommand mCmd13 = mConnection.CreateCommand();
            FbCommand mCmd14 = mConnection.CreateCommand();
            FbCommand mCmd15 = mConnection.CreateCommand();
            FbCommand mCmd16 = mConnection.CreateCommand();
            FbCommand mCmd17 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;
            mCmd9.CommandType = System.Data.CommandType.Text;
            mCmd10.CommandType = System.Data.CommandType.Text;
            mCmd11.CommandType = System.Data.CommandType.Text;
            mCmd12.CommandType = System.Data.CommandType.Text;
            mCmd13.CommandType = System.Data.CommandType.Text;
            mCmd14.CommandType = System.Data.CommandType.Text;
            mCmd15.CommandType = System.Data.CommandType.Text;
            mCmd16.CommandType = System.Data.CommandType.Text;
            mCmd17.CommandType = System.Data.CommandType.Text;


            #region 예산계정
            /*************예산계정*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            // BUDGET_ACCOUNT gets no primary key, so
            // mSystemDb_TextToIndexConvert_BudgetAccount_Account has to find rows again by BA_YEAR
            // plus their joined account names.
            mStrBuf01.Append(@" CREATE TABLE BUDGET_ACCOUNT ( ");
            mStrBuf01.Append(@"     BA_YEAR               INTEGER, ");
            mStrBuf01.Append(@"     BA_MONTH              INTEGER, ");
            mStrBuf01.Append(@"     BA_DAY                INTEGER, ");
            mStrBuf01.Append(@"     BA_QUARTER            INTEGER, ");
            mStrBuf01.Append(@"     BA_CODE               VARCHAR(50), ");
            mStrBuf01.Append(@"     BA_ACCOUNT_NAME       VARCHAR(200), ");
            mStrBuf01.Append(@"     BA_ACCOUNT_SUB_NAME   VARCHAR(200), ");
            mStrBuf01.Append(@"     BA_ACCOUNT_DSUB_NAME  VARCHAR(200), ");
            // Only BA_AMOUNT defaults to 0; BA_AMOUNT_SUB and BA_AMOUNT_DSUB stay null unless the
            // writer sets them.
            mStrBuf01.Append(@"     BA_AMOUNT             INTEGER DEFAULT 0, ");
            mStrBuf01.Append(@"     BA_AMOUNT_SUB         INTEGER, ");
            mStrBuf01.Append(@"     BA_AMOUNT_DSUB        INTEGER, ");
            mStrBuf01.Append(@"     BA_ACCOUNT_TYPE       INTEGER, ");
            mStrBuf01.Append(@"     BA_ACCOUNT_IO_TYPE    BOOLEAN,  ");
            // BA_REGISTER_DATETIME is filled by the server at insert, while BA_MODY_DATETIME has
            // no default and stays null until set.
            mStrBuf01.Append(@"     BA_REGISTER_DATETIME  TIMESTAMP DEFAULT CURRENT_TIMESTAMP, ");
            mStrBuf01.Append(@"     BA_MODY_DATETIME      TIMESTAMP, ");
            mStrBuf01.Append(@"     BA_REGISTER_CM_SEQ    INTEGER, ");
            mStrBuf01.Append(@"     BA_MODY_CM_SEQ        INTEGER, ");
            mStrBuf01.Append(@"     BA_REGISTER_CM_NAME   VARCHAR(100), ");
            mStrBuf01.Append(@"     BA_MODY_CM_NAME       VARCHAR(100), ");
            mStrBuf01.Append(@"     BA_ADD_VAR1           VARCHAR(50), ");
            mStrBuf01.Append(@"     BA_ADD_VAR2           VARCHAR(50), ");
            mStrBuf01.Append(@"     BA_ADD_VAR3           VARCHAR(100), ");
            mStrBuf01.Append(@"     BA_ADD_VAR4           VARCHAR(200), ");
            mStrBuf01.Append(@"     BA_ADD_INT1           INTEGER, ");
            mStrBuf01.Append(@"     BA_ADD_INT2           INTEGER, ");
            mStrBuf01.Append(@"     BA_ADD_INT3           INTEGER, ");
            mStrBuf01.Append(@"     BA_ADD_BIG1           BIGINT, ");
            mStrBuf01.Append(@"     BA_ADD_BIG2           BIGINT, ");
            mStrBuf01.Append(@"     BA_ADD_BOL1           BOOLEAN,  ");
            mStrBuf01.Append(@"     BA_ADD_BOL2           BOOLEAN,  ");
            mStrBuf01.Append(@"     BA_ADD_BOL3           BOOLEAN  ");
            mStrBuf01.Append(@" ); ");


            // IDX1 serves lookups by year; IDX2 leads with BA_ACCOUNT_NAME, so it helps searches
            // that filter on the account name first and then on the sub-names and type.
            string mStrIndex01_key = @" CREATE INDEX BUDGET_ACCOUNT_IDX1 ON BUDGET_ACCOUNT (BA_YEAR); ";
            string mStrIndex02_key = @" CREATE INDEX BUDGET_ACCOUNT_IDX2 ON BUDGET_ACCOUNT (BA_ACCOUNT_NAME, BA_ACCOUNT_SUB_NAME, BA_ACCOUNT_DSUB_NAME, BA_ACCOUNT_TYPE); ";
            string mStrComment01_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_YEAR IS '예산 년도 기준'; ";
            string mStrComment02_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_MONTH IS '예산 월기준'; ";
            string mStrComment03_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_DAY IS '예산 일 기준'; ";
            string mStrComment04_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_QUARTER IS '예산 분기 기준'; ";
            string mStrComment05_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_CODE IS '예산코드'; ";
            string mStrComment06_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_ACCOUNT_NAME IS '계정 관'; ";
            string mStrComment07_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_ACCOUNT_SUB_NAME IS '계정 항'; ";
            string mStrComment08_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_ACCOUNT_DSUB_NAME IS '계정 목'; ";
            string mStrComment09_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_AMOUNT IS '예산금액'; ";
            string mStrComment10_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_AMOUNT_SUB IS '예산금액 관'; ";
            string mStrComment11_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_AMOUNT_DSUB IS '예산금액 목'; ";
            string mStrComment12_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_ACCOUNT_TYPE IS '계정형식 (헌금,수입,지출)'; ";
            string mStrComment13_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_ACCOUNT_IO_TYPE IS '수입,지출 구분'; ";
            string mStrComment14_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_REGISTER_DATETIME IS '등록일'; ";
            string mStrComment15_key = @"COMMENT ON COLUMN BUDGET_ACCOUNT.BA_MODY_DATETIME IS '수정일'; ";
            #endregion
            #endregion

            // The CREATE TABLE has to stay first, since both index statements and every comment
            // statement refer to the table it creates.
            mCmd0.CommandText = mStrBuf01.ToString();
            mCmd1.CommandText = mStrIndex01_key;
            mCmd2.CommandText = mStrIndex02_key;
            mCmd3.CommandText = mStrComment01_key;
            mCmd4.CommandText = mStrComment02_key;
            mCmd5.CommandText = mStrComment03_key;
            mCmd6.CommandText = mStrComment04_key;
            mCmd7.CommandText = mStrComment05_key;
            mCmd8.CommandText = mStrComment06_key;
            mCmd9.CommandText = mStrComment07_key;
            mCmd10.CommandText = mStrComment08_key;
            mCmd11.CommandText = mStrComment09_key;
            mCmd12.CommandText = mStrComment10_key;
            mCmd13.CommandText = mStrComment11_key;
            mCmd14.CommandText = mStrComment12_key;
            mCmd15.CommandText = mStrComment13_key;
            mCmd16.CommandText = mStrComment14_key;
            mCmd17.CommandText = mStrComment15_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                mCmd9.Transaction = transaction;
                mCmd10.Transaction = transaction;
                mCmd11.Transaction = transaction;
                mCmd12.Transaction = transaction;
                mCmd13.Transaction = transaction;
                mCmd14.Transaction = transaction;
                mCmd15.Transaction = transaction;
                mCmd16.Transaction = transaction;
                mCmd17.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    mCmd9.ExecuteNonQuery();
                    mCmd10.ExecuteNonQuery();
                    mCmd11.ExecuteNonQuery();
                    mCmd12.ExecuteNonQuery();
                    mCmd13.ExecuteNonQuery();
                    mCmd14.ExecuteNonQuery();
                    mCmd15.ExecuteNonQuery();
                    mCmd16.ExecuteNonQuery();
                    mCmd17.ExecuteNonQuery();
                    // The table, its indices and its comments become visible to other connections
                    // only once this commit succeeds.
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 코드정의 테이블 생성
        /// <summary>
        /// 코드정의
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_CODE_DEFINE_CREATE() {
            // Creates CODE_DEFINE with a descending primary key, one index and seven column
            // comments, ten statements in one transaction; returns true once they commit and
            // throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();
            FbCommand mCmd9 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;
            mCmd9.CommandType = System.Data.CommandType.Text;

            #region 코드정의 테이블
            /*************코드정의 테이블*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            mStrBuf01.Append(@" CREATE TABLE CODE_DEFINE ( ");
            mStrBuf01.Append(@"     CD_CODE       VARCHAR(20) NOT NULL, ");
            mStrBuf01.Append(@"     CD_TEXT       VARCHAR(50) NOT NULL, ");
            mStrBuf01.Append(@"     CD_VALUE      VARCHAR(100), ");
            // CD_COMMENT uses CHARACTER SET NONE, so its bytes are stored without transliteration,
            // unlike the other text columns, which use the database default character set.
            mStrBuf01.Append(@"     CD_COMMENT    VARCHAR(80) CHARACTER SET NONE, ");
            mStrBuf01.Append(@"     CD_DATE       DATE, ");
            mStrBuf01.Append(@"     CD_TIMESTAMP  TIMESTAMP, ");
            mStrBuf01.Append(@"     CD_USED       BOOLEAN,  ");
            mStrBuf01.Append(@"     CD_SORT       INTEGER, ");
            mStrBuf01.Append(@"     CD_ADD_VAR1   VARCHAR(50), ");
            mStrBuf01.Append(@"     CD_ADD_VAR2   VARCHAR(50), ");
            mStrBuf01.Append(@"     CD_ADD_VAR3   VARCHAR(200), ");
            mStrBuf01.Append(@"     CD_ADD_INT1   INTEGER, ");
            mStrBuf01.Append(@"     CD_ADD_INT2   INTEGER, ");
            mStrBuf01.Append(@"     CD_ADD_INT3   INTEGER, ");
            mStrBuf01.Append(@"     CD_ADD_BIG1   BIGINT, ");
            mStrBuf01.Append(@"     CD_ADD_BIG2   BIGINT, ");
            mStrBuf01.Append(@"     CD_ADD_BOL1   BOOLEAN,  ");
            mStrBuf01.Append(@"     CD_ADD_BOL2   BOOLEAN,  ");
            mStrBuf01.Append(@"     CD_ADD_BOL3   BOOLEAN,  ");
            // CD_ADD_BOB1 and CD_ADD_BOB2 are text blobs (sub_type 1) and CD_ADD_BOB3 is binary
            // (sub_type 0).
            mStrBuf01.Append(@"     CD_ADD_BOB1   BLOB SUB_TYPE 1 SEGMENT SIZE 512, ");
            mStrBuf01.Append(@"     CD_ADD_BOB2   BLOB SUB_TYPE 1 SEGMENT SIZE 512, ");
            mStrBuf01.Append(@"     CD_ADD_BOB3   BLOB SUB_TYPE 0 SEGMENT SIZE 2048 ");
            mStrBuf01.Append(@" ); ");


            // The primary key makes each CD_CODE unique and non-null, and it is backed by a
            // descending index explicitly named PK_CODE_DEFINE.
            string mStrPrimaryKey01_key = @" ALTER TABLE CODE_DEFINE ADD CONSTRAINT PK_CODE_DEFINE PRIMARY KEY (CD_CODE) USING DESCENDING INDEX PK_CODE_DEFINE; ";
            // CODE_DEFINE_IDX1 repeats CD_CODE as its leading column and adds CD_TEXT after it.
            string mStrIndex01_key = @" CREATE INDEX CODE_DEFINE_IDX1 ON CODE_DEFINE (CD_CODE, CD_TEXT); ";
            string mStrComment01_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_CODE IS '코드정의 코드';";
            string mStrComment02_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_TEXT IS '코드정의 텍스트';";
            string mStrComment03_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_VALUE IS '코드정의 밸류';";
            string mStrComment04_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_COMMENT IS '코드 코멘트';";
            string mStrComment05_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_DATE IS '일자 데이터';";
            string mStrComment06_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_TIMESTAMP IS '타임스템프 데이터';";
            string mStrComment07_key = @"COMMENT ON COLUMN CODE_DEFINE.CD_USED IS '사용여부';";
            #endregion



            #endregion
            // The CREATE TABLE runs first, then the key, then the index; each later statement
            // refers to the table or to columns the earlier one created.
            mCmd0.CommandText = mStrBuf01.ToString();
            mCmd1.CommandText = mStrPrimaryKey01_key;
            mCmd2.CommandText = mStrIndex01_key;
            mCmd3.CommandText = mStrComment01_key;
            mCmd4.CommandText = mStrComment02_key;
            mCmd5.CommandText = mStrComment03_key;
            mCmd6.CommandText = mStrComment04_key;
            mCmd7.CommandText = mStrComment05_key;
            mCmd8.CommandText = mStrComment06_key;
            mCmd9.CommandText = mStrComment07_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                mCmd9.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    mCmd9.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 관리자관리 테이블 생성
        /// <summary>
        /// 관리자관리 테이블 생성
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_Admin_Group_CREATE() {
            // Creates ADMIN_GROUP with a unique constraint on AG_ID and a primary key on AG_SEQ,
            // plus column comments, in one transaction; returns true on commit and throws
            // otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();
            FbCommand mCmd9 = mConnection.CreateCommand();
            FbCommand mCmd10 = mConnection.CreateCommand();
            FbCommand mCmd11 = mConnection.CreateCommand();
            FbCommand mCmd12 = mConnection.CreateCommand();
            FbCommand mCmd13 = mConnection.CreateCommand();
            FbCommand mCmd14 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;
            mCmd9.CommandType = System.Data.CommandType.Text;
            mCmd10.CommandType = System.Data.CommandType.Text;
            mCmd11.CommandType = System.Data.CommandType.Text;
            mCmd12.CommandType = System.Data.CommandType.Text;
            mCmd13.CommandType = System.Data.CommandType.Text;
            mCmd14.CommandType = System.Data.CommandType.Text;


            #region 권한그룹
            /*************관리자그룹 테이블*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            mStrBuf01.Append(@" CREATE TABLE ADMIN_GROUP ( ");
            // AG_SEQ is the numeric key and AG_ID the textual group code; both are made unique
            // below, so a group can be found by either.
            mStrBuf01.Append(@"     AG_SEQ                INTEGER NOT NULL, ");
            mStrBuf01.Append(@"     AG_ID                 VARCHAR(50) NOT NULL, ");
            mStrBuf01.Append(@"     AG_NAME               VARCHAR(100), ");
            mStrBuf01.Append(@"     AG_COMMENT            VARCHAR(255), ");
            mStrBuf01.Append(@"     AG_SORT_NO            INTEGER DEFAULT 1, ");
            mStrBuf01.Append(@"     AG_REGISTER_DATETIME  TIMESTAMP DEFAULT CURRENT_TIMESTAMP NOT NULL, ");
            mStrBuf01.Append(@"     AG_MODY_DATETIME      TIMESTAMP, ");
            // The three flags default to 0 for AG_IS_DELETED, 1 for AG_IS_USED and 0 for
            // AG_IS_SYSTEM, so a plain insert gives a group that is in use, not deleted and not a
            // system group.
            mStrBuf01.Append(@"     AG_IS_DELETED         BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AG_IS_USED            BOOLEAN DEFAULT 1 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AG_IS_SYSTEM          BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AG_REG_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AG_MOD_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AG_ADDON_VAR1         VARCHAR(50), ");
            mStrBuf01.Append(@"     AG_ADDON_VAR2         VARCHAR(50), ");
            mStrBuf01.Append(@"     AG_ADDON_VAR3         VARCHAR(100), ");
            mStrBuf01.Append(@"     AG_ADDON_VAR4         VARCHAR(200), ");
            mStrBuf01.Append(@"     AG_ADDON_INT1         INTEGER, ");
            mStrBuf01.Append(@"     AG_ADDON_INT2         INTEGER, ");
            mStrBuf01.Append(@"     AG_ADDON_INT3         INTEGER, ");
            mStrBuf01.Append(@"     AG_ADDON_BIG1         BIGINT, ");
            mStrBuf01.Append(@"     AG_ADDON_BIG2         BIGINT, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL1        BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL2        BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */ ");
            mStrBuf01.Append(@" ); ");


            // Two separate constraints are added: a unique one on AG_ID and the primary key on
            // AG_SEQ, so a duplicate in either column rejects the insert.
            string mStrUnique01_key = @" ALTER TABLE ADMIN_GROUP ADD CONSTRAINT UNQ1_ADMIN_GROUP UNIQUE (AG_ID); ";
            string mStrPrimaryKey01_key = @" ALTER TABLE ADMIN_GROUP ADD CONSTRAINT PK_ADMIN_GROUP PRIMARY KEY (AG_SEQ); ";
            string mStrComment01_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_SEQ IS '그룹 시퀀서'; ";
            string mStrComment02_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_ID IS '그룹 CODE(ID)'; ";
            string mStrComment03_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_NAME IS '그룹이름'; ";
            string mStrComment04_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_COMMENT IS '그룹 설명'; ";
            string mStrComment05_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_SORT_NO IS '그룹 정렬순서'; ";
            string mStrComment06_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_REGISTER_DATETIME IS '등록일자'; ";
            string mStrComment07_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_MODY_DATETIME IS '수정일자'; ";
            string mStrComment08_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_IS_DELETED IS '삭제여부 플레그'; ";
            string mStrComment09_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_IS_USED IS '사용여부'; ";
            string mStrComment10_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_IS_SYSTEM IS '시스템 권한여부'; ";
            string mStrComment11_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_REG_ADMIN IS '등록한 관리자'; ";
            string mStrComment12_key = @" COMMENT ON COLUMN ADMIN_GROUP.AG_MOD_ADMIN IS '수정한 관리자';";
            #endregion


            #endregion
            mCmd0.CommandText = mStrBuf01.ToString();
            mCmd1.CommandText = mStrUnique01_key;
            mCmd2.CommandText = mStrPrimaryKey01_key;
            mCmd3.CommandText = mStrComment01_key;
            mCmd4.CommandText = mStrComment02_key;
            mCmd5.CommandText = mStrComment03_key;
            mCmd6.CommandText = mStrComment04_key;
            mCmd7.CommandText = mStrComment05_key;
            mCmd8.CommandText = mStrComment06_key;
            mCmd9.CommandText = mStrComment07_key;
            mCmd10.CommandText = mStrComment08_key;
            mCmd11.CommandText = mStrComment09_key;
            mCmd12.CommandText = mStrComment10_key;
            mCmd13.CommandText = mStrComment11_key;
            mCmd14.CommandText = mStrComment12_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                mCmd9.Transaction = transaction;
                mCmd10.Transaction = transaction;
                mCmd11.Transaction = transaction;
                mCmd12.Transaction = transaction;
                mCmd13.Transaction = transaction;
                mCmd14.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    mCmd9.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 관리자관리 테이블 생성
        /// <summary>
        /// 관리자관리 테이블 생성
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_ADMIN_MEMBER_CREATE() {
            // Creates ADMIN_MEMBER with a primary key on AM_ID, two secondary indices left
            // inactive and five column comments, eleven statements in one transaction; returns
            // true once they commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();
            FbCommand mCmd9 = mConnection.CreateCommand();
            FbCommand mCmd10 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;
            mCmd9.CommandType = System.Data.CommandType.Text;
            mCmd10.CommandType = System.Data.CommandType.Text;

            #region 권한 관리자 테이블
            /*************권한관리자 테이블*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            mStrBuf01.Append(@" CREATE TABLE ADMIN_MEMBER ( ");
            // According to its column comment, AM_AG_ID holds a permission group id; no foreign
            // key is declared, so the database does not check it against ADMIN_GROUP.
            mStrBuf01.Append(@"     AM_ID                 VARCHAR(50) NOT NULL, ");
            mStrBuf01.Append(@"     AM_AG_ID              VARCHAR(50), ");
            mStrBuf01.Append(@"     AM_PWD                VARCHAR(100) NOT NULL, ");
            // AM_PWD and AM_RE_PWD are both NOT NULL, so every member row needs a value in each;
            // the column comment marks AM_RE_PWD as the encrypted form.
            mStrBuf01.Append(@"     AM_RE_PWD             VARCHAR(200) NOT NULL, ");
            mStrBuf01.Append(@"     AM_COMMENT            VARCHAR(100), ");
            mStrBuf01.Append(@"     AM_CM_SEQ             BIGINT, ");
            mStrBuf01.Append(@"     AM_LAST_LOGIN         TIMESTAMP, ");
            mStrBuf01.Append(@"     AM_LAST_LOGOUT        TIMESTAMP, ");
            // AM_LEVEL defaults to 1011, which the column comment below names as an ordinary
            // sub-administrator, so an insert without a level gets that rank.
            mStrBuf01.Append(@"     AM_LEVEL              INTEGER DEFAULT 1011 NOT NULL, ");
            mStrBuf01.Append(@"     AM_SORT_NO            INTEGER DEFAULT 1, ");
            mStrBuf01.Append(@"     AM_REGISTER_DATETIME  TIMESTAMP DEFAULT CURRENT_TIMESTAMP NOT NULL, ");
            mStrBuf01.Append(@"     AM_MODY_DATETIME      TIMESTAMP, ");
            // Unlike in ADMIN_GROUP, these flags are NOT NULL, so every member row carries an
            // explicit deleted, system and in-use state, defaulting to 0, 0 and 1.
            mStrBuf01.Append(@"     AM_IS_DELETED         BOOLEAN DEFAULT 0 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AM_IS_SYSTEM          BOOLEAN DEFAULT 0 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AM_IS_USED            BOOLEAN DEFAULT 1 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AM_REG_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AM_MOD_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AM_ADDON_VAR1         VARCHAR(50), ");
            mStrBuf01.Append(@"     AM_ADDON_VAR2         VARCHAR(50), ");
            mStrBuf01.Append(@"     AM_ADDON_VAR3         VARCHAR(100), ");
            mStrBuf01.Append(@"     AM_ADDON_VAR4         VARCHAR(200), ");
            mStrBuf01.Append(@"     AM_ADDON_VAR5         VARCHAR(200), ");
            mStrBuf01.Append(@"     AM_ADDON_INT1         INTEGER, ");
            mStrBuf01.Append(@"     AM_ADDON_INT2         INTEGER, ");
            mStrBuf01.Append(@"     AM_ADDON_BIG1         BIGINT, ");
            mStrBuf01.Append(@"     AM_ADDON_BIG2         BIGINT, ");
            mStrBuf01.Append(@"     AM_ADDON_BOL1         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AM_ADDON_BOL2         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AM_ADDON_BOL3         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */ ");
            mStrBuf01.Append(@" ); ");
            string mStrPrimaryKey01_key = @" ALTER TABLE ADMIN_MEMBER ADD CONSTRAINT PK_ADMIN_MEMBER PRIMARY KEY (AM_ID); ";
            // Each secondary index is created and then switched INACTIVE in the same transaction:
            // an inactive index stays in the catalog but is neither maintained nor used by queries
            // until ALTER INDEX ... ACTIVE, which mSystemDb_Active_Index issues for all user
            // indices outside the two organization tables.
            string mStrIndex01_key = @" CREATE INDEX ADMIN_MEMBER_IDX1 ON ADMIN_MEMBER (AM_ID); ";
            string mStrIndexOff01_key = @" ALTER INDEX ADMIN_MEMBER_IDX1 INACTIVE; ";

            //인덱스2 사용처에서 CM_SEQ는 검색에 중요하지 않음.
            string mStrIndex02_key = @" CREATE INDEX ADMIN_MEMBER_IDX2 ON ADMIN_MEMBER (AM_CM_SEQ); ";
            string mStrIndexOff02_key = @" ALTER INDEX ADMIN_MEMBER_IDX2 INACTIVE; ";

            string mStrComment01_key = @" COMMENT ON COLUMN ADMIN_MEMBER.AM_ID IS '부관리자 ID'; ";
            string mStrComment02_key = @" COMMENT ON COLUMN ADMIN_MEMBER.AM_AG_ID IS '권한그룹_ID'; ";
            string mStrComment03_key = @" COMMENT ON COLUMN ADMIN_MEMBER.AM_PWD IS '관리자 암호'; ";
            string mStrComment04_key = @" COMMENT ON COLUMN ADMIN_MEMBER.AM_RE_PWD IS '관리자 암호_암호화시킴 (88사용)'; ";
            string mStrComment13_key = @" COMMENT ON COLUMN ADMIN_MEMBER.AM_LEVEL IS '1011 > 일반 부관리자'; ";
            #endregion
            #endregion


            // Order matters here: each ALTER INDEX ... INACTIVE has to run after the CREATE INDEX
            // it refers to, and both have to run after the CREATE TABLE.
            mCmd0.CommandText = mStrBuf01.ToString();
            mCmd1.CommandText = mStrPrimaryKey01_key;
            mCmd2.CommandText = mStrIndex01_key;
            mCmd3.CommandText = mStrIndexOff01_key;
            mCmd4.CommandText = mStrIndex02_key;
            mCmd5.CommandText = mStrIndexOff02_key;
            mCmd6.CommandText = mStrComment01_key;
            mCmd7.CommandText = mStrComment02_key;
            mCmd8.CommandText = mStrComment03_key;
            mCmd9.CommandText = mStrComment04_key;
            mCmd10.CommandText = mStrComment13_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                mCmd9.Transaction = transaction;
                mCmd10.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    mCmd9.ExecuteNonQuery();
                    mCmd10.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 관리자권한 테이블 생성
        /// <summary>
        /// 관리자권한 테이블 생성
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_ADMIN_PERMISSION_CREATE() {
            // Creates ADMIN_PERMISSION and three single-column indices that are left inactive,
            // seven statements in one transaction; returns true once they commit and throws
            // otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;


            #region 관리자권한
            /*************관리자권한 테이블*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            mStrBuf01.Append(@" CREATE TABLE ADMIN_PERMISSION ( ");
            // The table has no primary key; AMP_CODE is its only NOT NULL text column, and a row
            // can carry a member id (AMP_AM_ID), a group id (AMP_AMG_ID), or both.
            mStrBuf01.Append(@"     AMP_TYPE               VARCHAR(14), ");
            mStrBuf01.Append(@"     AMP_CODE               VARCHAR(50) NOT NULL, ");
            mStrBuf01.Append(@"     AMP_AM_ID              VARCHAR(50), ");
            mStrBuf01.Append(@"     AMP_AMG_ID             VARCHAR(50), ");
            // A new row starts with AMP_G_ALLOW at 0 and AMP_G_ALLOW_SUB and AMP_G_ALLOW_DSUB at 1
            // unless the insert sets them; all three are NOT NULL.
            mStrBuf01.Append(@"     AMP_G_ALLOW            BOOLEAN DEFAULT 0 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_G_ALLOW_SUB        BOOLEAN DEFAULT 1 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_G_ALLOW_DSUB       BOOLEAN DEFAULT 1 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_SORT_NO            INTEGER DEFAULT 1, ");
            mStrBuf01.Append(@"     AMP_REGISTER_DATETIME  TIMESTAMP DEFAULT CURRENT_TIMESTAMP, ");
            mStrBuf01.Append(@"     AMP_MODY_DATETIME      TIMESTAMP, ");
            mStrBuf01.Append(@"     AMP_IS_DELETED         BOOLEAN DEFAULT 0 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_IS_USED            BOOLEAN DEFAULT 1 NOT NULL /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_REG_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AMP_MOD_ADMIN          VARCHAR(50), ");
            mStrBuf01.Append(@"     AMP_ADDON_VAR1         VARCHAR(50), ");
            mStrBuf01.Append(@"     AMP_ADDON_VAR2         VARCHAR(50), ");
            mStrBuf01.Append(@"     AMP_ADDON_VAR3         VARCHAR(100), ");
            mStrBuf01.Append(@"     AMP_ADDON_VAR4         VARCHAR(200), ");
            mStrBuf01.Append(@"     AMP_ADDON_INT1         INTEGER, ");
            mStrBuf01.Append(@"     AMP_ADDON_INT2         INTEGER, ");
            mStrBuf01.Append(@"     AMP_ADDON_INT3         INTEGER, ");
            mStrBuf01.Append(@"     AMP_ADDON_BIG1         BIGINT, ");
            mStrBuf01.Append(@"     AMP_ADDON_BIG2         BIGINT, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL1         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL2         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL3         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL4         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */, ");
            mStrBuf01.Append(@"     AMP_ADDON_BOL5         BOOLEAN /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */ ");
            mStrBuf01.Append(@" ); ");
            // Each index is created and immediately made INACTIVE, so inserts into
            // ADMIN_PERMISSION do not maintain them until mSystemDb_Active_Index reactivates them.
            string mStrIndex01_key = @" CREATE INDEX ADMIN_PERMISSION_IDX1 ON ADMIN_PERMISSION (AMP_TYPE); ";
            string mStrIndexOff01_key = @" ALTER INDEX ADMIN_PERMISSION_IDX1 INACTIVE; ";
            string mStrIndex02_key = @" CREATE INDEX ADMIN_PERMISSION_IDX2 ON ADMIN_PERMISSION (AMP_CODE); ";
            string mStrIndexOff02_key = @" ALTER INDEX ADMIN_PERMISSION_IDX2 INACTIVE; ";
            string mStrIndex03_key = @" CREATE INDEX ADMIN_PERMISSION_IDX3 ON ADMIN_PERMISSION (AMP_AM_ID); ";
            string mStrIndexOff03_key = @" ALTER INDEX ADMIN_PERMISSION_IDX3 INACTIVE; ";
            #endregion
            #endregion


            // Create and deactivate alternate per index, so every ALTER INDEX runs only after the
            // index it names exists.
            mCmd0.CommandText = mStrBuf01.ToString();
            mCmd1.CommandText = mStrIndex01_key;
            mCmd2.CommandText = mStrIndexOff01_key;
            mCmd3.CommandText = mStrIndex02_key;
            mCmd4.CommandText = mStrIndexOff02_key;
            mCmd5.CommandText = mStrIndex03_key;
            mCmd6.CommandText = mStrIndexOff03_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;
                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion

        #region 직분 
        /// <summary>
        /// 직분 테이블 생성
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_ChristDuty_CREATE() {
            // Creates CHRIST_DUTY with one composite index and seven column comments, nine
            // statements in one transaction; returns true once they commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();
            FbCommand mCmd8 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;
            mCmd8.CommandType = System.Data.CommandType.Text;

            #region 직분
            /*************직분관리*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            // CD_FK is the only required reference, and the table has no key, so one CD_CM_FK
            // value can have several rows, told apart by CD_FK, CD_SUB_FK and CD_DATE;
            // CD_REG_ADMIN must be supplied on every insert.
            mStrBuf01.Append(@"
CREATE TABLE CHRIST_DUTY (
    CD_SORT       INTEGER,
    CD_CM_FK      BIGINT,
    CD_FK         INTEGER NOT NULL,
    CD_SUB_FK     INTEGER,
    CD_DATE       DATE,
    CD_OUT_DATE   DATE,
    CD_PLACE      VARCHAR(100),
    CD_HOST       VARCHAR(100),
    CD_DELETED    INTEGER,
    CD_REG_DATE   TIMESTAMP DEFAULT CURRENT_TIMESTAMP NOT NULL,
    CD_REG_ADMIN  VARCHAR(50) NOT NULL,
    CD_MOD_DATE   TIMESTAMP,
    CD_MOD_ADMIN  VARCHAR(50)
);");

            // The index leads with CD_CM_FK, so fetching all rows for one CD_CM_FK value can use
            // it, and CD_FK, CD_SUB_FK and CD_DATE narrow the search further.
            string mStrIndex01_key = @" CREATE INDEX CHRIST_DUTY_IDX1 ON CHRIST_DUTY (CD_CM_FK, CD_FK, CD_SUB_FK, CD_DATE); ";
            string mStrComment01_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_SORT IS '정렬순서'; ";
            string mStrComment02_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_FK IS '직분 코드 참조'; ";
            string mStrComment03_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_SUB_FK IS '직분 추가 코드 참조'; ";
            string mStrComment04_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_DATE IS '임직일';";
            string mStrComment05_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_OUT_DATE IS '해직일'; ";
            string mStrComment06_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_PLACE IS '임직교회(장소)'; ";
            string mStrComment07_key = @" COMMENT ON COLUMN CHRIST_DUTY.CD_HOST IS '담임목사(담당자)'; ";
            #endregion
            #endregion


            // The table statement is mCmd0 so that it runs before the index and the comments that
            // depend on it.
            mCmd0.CommandText = mStrBuf01.ToString();

            mCmd1.CommandText = mStrIndex01_key;
            mCmd2.CommandText = mStrComment01_key;
            mCmd3.CommandText = mStrComment02_key;
            mCmd4.CommandText = mStrComment03_key;
            mCmd5.CommandText = mStrComment04_key;
            mCmd6.CommandText = mStrComment05_key;
            mCmd7.CommandText = mStrComment06_key;
            mCmd8.CommandText = mStrComment07_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;

                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                mCmd8.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    mCmd8.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion
        #region 신급 
        /// <summary>
        /// 신급 테이블 생성
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_ChristGrade_CREATE() {
            // Creates CHRIST_GRADE with one composite index and six column comments, eight
            // statements in one transaction; returns true once they commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;

            #region 커맨드 개체
            FbCommand mCmd0 = mConnection.CreateCommand();
            FbCommand mCmd1 = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();
            FbCommand mCmd7 = mConnection.CreateCommand();

            mCmd0.CommandType = System.Data.CommandType.Text;
            mCmd1.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;
            mCmd7.CommandType = System.Data.CommandType.Text;


            #region 신급
            /*************신급관리*****/
            StringBuilder mStrBuf01 = new StringBuilder();
            // Same layout as CHRIST_DUTY with the CG_ prefix, except it has no out-date column and
            // CG_DELETED is a BOOLEAN flag defaulting to 0 instead of an INTEGER.
            mStrBuf01.Append(@"
CREATE TABLE CHRIST_GRADE (
    CG_SORT       INTEGER,
    CG_CM_FK      BIGINT,
    CG_FK         INTEGER NOT NULL,
    CG_SUB_FK     INTEGER,
    CG_DATE       DATE,
    CG_PLACE      VARCHAR(100),
    CG_HOST       VARCHAR(100),
    CG_DELETED    BOOLEAN DEFAULT 0 /* BOOLEAN = SMALLINT CHECK (value is null or value in (0, 1)) */,
    CG_REG_DATE   TIMESTAMP DEFAULT CURRENT_TIMESTAMP NOT NULL,
    CG_REG_ADMIN  VARCHAR(50) NOT NULL,
    CG_MOD_DATE   TIMESTAMP,
    CG_MOD_ADMIN  VARCHAR(50)
); ");

            // As in CHRIST_DUTY, the index leads with CG_CM_FK, so fetching all rows for one
            // CG_CM_FK value can use it.
            string mStrIndex01_key = @" CREATE INDEX CHRIST_GRADE_IDX1 ON CHRIST_GRADE (CG_CM_FK, CG_FK, CG_SUB_FK, CG_DATE); ";
            string mStrComment01_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_SORT IS '정렬순서'; ";
            string mStrComment02_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_FK IS '신급 코드 참조'; ";
            string mStrComment03_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_SUB_FK IS '신급 추가 코드 참조'; ";
            string mStrComment04_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_DATE IS '신급일'; ";
            string mStrComment06_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_PLACE IS '집례교회'; ";
            string mStrComment07_key = @" COMMENT ON COLUMN CHRIST_GRADE.CG_HOST IS '집례자'; ";
            #endregion
            #endregion


            mCmd0.CommandText = mStrBuf01.ToString();

            mCmd1.CommandText = mStrIndex01_key;
            mCmd2.CommandText = mStrComment01_key;
            mCmd3.CommandText = mStrComment02_key;
            mCmd4.CommandText = mStrComment03_key;
            mCmd5.CommandText = mStrComment04_key;
            mCmd6.CommandText = mStrComment06_key;
            mCmd7.CommandText = mStrComment07_key;

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd0.Transaction = transaction;

                mCmd1.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                mCmd7.Transaction = transaction;
                try {
                    mCmd0.ExecuteNonQuery();
                    mCmd1.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    mCmd3.ExecuteNonQuery();
                    mCmd4.ExecuteNonQuery();
                    mCmd5.ExecuteNonQuery();
                    mCmd6.ExecuteNonQuery();
                    mCmd7.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd0.Dispose();
                mCmd0 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion
        #region 기본 테이블 수정기능

        #region 컬럼삭제
        /// <summary>
        /// 지정한 테이블/컬럼을 삭제
        /// </summary>
        /// <param name="argTable">테이블명</param>
        /// <param name="argColumn">컬럼명</param>
        /// <returns>성공여부</returns>
        protected internal bool mSysteDb_TableColumn_Delete(string argTable, string argColumn) {
            bool mRtnValue = false;

            // Null, empty or whitespace-only names are refused before any connection is taken.
            if(string.IsNullOrWhiteSpace(argTable) || string.IsNullOrWhiteSpace(argColumn)) {
                throw new Exception("삭제할 테이블/컬럼이 없습니다.");
            }

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            // Identifiers cannot be bound as parameters, so both names are spliced into the text
            // after trimming and removing single quotes and percent signs; being unquoted,
            // Firebird upper-cases them, e.g. " budget_account " and "ba_add_int3" give ALTER
            // TABLE budget_account DROP ba_add_int3, which drops BA_ADD_INT3.
            mCmd.CommandText = " ALTER TABLE " + argTable.Trim().Replace("'", "").Replace("%", "") + " DROP " + argColumn.Trim().Replace("'", "").Replace("%", "") + " ";

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;


                try {
                    mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                // Any failure, such as a column that does not exist, arrives with the
                // configuration prefix, and the original error is kept as the inner exception.
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }
            }

            return mRtnValue;
        }
        #endregion

        #region 컬럼 타입
        /// <summary>
        /// 지정한 테이블/컬럼의 타입을 리턴
        /// </summary>
        /// <param name="argTable">테이블명</param>
        /// <param name="argColumn">컬럼명</param>
        /// <returns>컬럼 타입 정보, 없으면 null</returns>
        protected internal string[] mSystemDb_TableColumnType(string argTable, string argColumn) {
            // The five empty strings are the starting values for a found column; each slot is
            // filled from the matching query column, and the whole array is replaced by null when
            // no such column exists.
            string[] mRtnValue = { "", "", "", "", "" };

            if(string.IsNullOrWhiteSpace(argTable) || string.IsNullOrWhiteSpace(argColumn)) {
                throw new Exception("비교할 테이블/컬럼이 없습니다.");
            }

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            // The query reads the column's domain from RDB$FIELDS: slot 0 gets the type code, 1
            // the sub-type, 2 the precision, 3 the scale and 4 the column name.
            mCmd.CommandText =
@"
SELECT F.RDB$FIELD_TYPE, F.RDB$FIELD_SUB_TYPE, F.RDB$FIELD_PRECISION, F.RDB$FIELD_SCALE, RF.RDB$FIELD_NAME
FROM RDB$RELATION_FIELDS RF
    JOIN RDB$FIELDS F ON (F.RDB$FIELD_NAME = RF.RDB$FIELD_SOURCE)
    LEFT OUTER JOIN RDB$CHARACTER_SETS CH ON (CH.RDB$CHARACTER_SET_ID = F.RDB$CHARACTER_SET_ID)
    LEFT OUTER JOIN RDB$COLLATIONS DCO ON ((DCO.RDB$COLLATION_ID = F.RDB$COLLATION_ID) AND (DCO.RDB$CHARACTER_SET_ID = F.RDB$CHARACTER_SET_ID))
WHERE (COALESCE(RF.RDB$SYSTEM_FLAG, 0) = 0) AND ( RF.RDB$FIELD_NAME  = @Column AND RF.RDB$RELATION_NAME = @Table)
ORDER BY RF.RDB$FIELD_POSITION ;
";
            // Unlike the DDL methods, the names are bound as parameters and passed untrimmed, so
            // they must match the stored names exactly, in upper case for identifiers created
            // without quotes.
            mCmd.Parameters.Add("@Column", FbDbType.VarChar).Value = argColumn;//필드명
            mCmd.Parameters.Add("@Table", FbDbType.VarChar).Value = argTable; //테이블명

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;


                try {
                    FbDataReader mReader = mCmd.ExecuteReader(CommandBehavior.Default);
                    // Only the first row is read; a table and column name pair identifies at most
                    // one row in RDB$RELATION_FIELDS.
                    if(mReader.Read()) {
                        // A null or blank value is turned into "", so callers can compare the
                        // slots as strings without null checks.
                        if(mReader[0] == null || mReader[0] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[0].ToString())) {
                            mRtnValue[0] = "";
                        } else {
                            mRtnValue[0] = mReader[0].ToString();
                        }
                        if(mReader[1] == null || mReader[1] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[1].ToString())) {
                            mRtnValue[1] = "";
                        } else {
                            mRtnValue[1] = mReader[1].ToString();
                        }

                        if(mReader[2] == null || mReader[2] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[2].ToString())) {
                            mRtnValue[2] = "";
                        } else {
                            mRtnValue[2] = mReader[2].ToString();
                        }

                        // Firebird stores scale as zero or negative, so a DECIMAL(18,4) column
                        // yields "18" in slot 2 and "-4" in slot 3.
                        if(mReader[3] == null || mReader[3] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[3].ToString())) {
                            mRtnValue[3] = "";
                        } else {
                            mRtnValue[3] = mReader[3].ToString();
                        }

                        if(mReader[4] == null || mReader[4] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[4].ToString())) {
                            mRtnValue[4] = "";
                        } else {
                            mRtnValue[4] = mReader[4].ToString();
                        }


                    } else {
                        // When no matching column exists, the method returns null rather than an
                        // array of empty strings.
                        mRtnValue = null;
                    }


                    transaction.Commit();
                    if(!mReader.IsClosed) {
                        mReader.Close();
                        mReader.Dispose();
                        mReader = null;
                    }

                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }
            }

            return mRtnValue;
        }
        #endregion


        #region 컬럼 변경 Decimal (18,4) 
        /// <summary>
        /// 지정한 테이블/컬럼의 타입을 DECIMAL(18,4)로 변경
        /// </summary>
        /// <param name="argTable">테이블명</param>
        /// <param name="argColumn">컬럼명</param>
        /// <returns>성공여부</returns>
        protected internal bool mSystemDb_TableColumnConvert_Decimal(string argTable, string argColumn) {
            // Null or blank names are refused before any connection is taken; on success the
            // method returns true, and every failure is thrown.
            if(string.IsNullOrWhiteSpace(argTable) || string.IsNullOrWhiteSpace(argColumn)) {
                throw new Exception("변경할 테이블/컬럼이 없습니다.");
            }

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            // Names are cleaned as in the drop method and spliced in unquoted; DECIMAL(18,4) keeps
            // four digits after the point and fourteen before it, so values up to
            // 99999999999999.9999 fit.
            mCmd.CommandText = " ALTER TABLE " + argTable.Trim().Replace("'", "").Replace("%", "") + " ALTER " + argColumn.Trim().Replace("'", "").Replace("%", "") + " TYPE DECIMAL(18,4) ; ";

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }
            }

            return true;
        }
        #endregion

        #region 컬럼 생성
        /// <summary>
        /// 지정한 테이블에 컬럼을 추가
        /// </summary>
        /// <param name="argTable">테이블명</param>
        /// <param name="argColumn">컬럼명</param>
        /// <param name="argColumnType">컬럼타입</param>
        /// <param name="argComment">코멘트</param>
        /// <returns>성공여부</returns>
        protected internal bool mSystemDb_TableColumnCreate(string argTable, string argColumn, string argColumnType, string argComment) {
            // Adds one column and its comment in one transaction, so a failing comment also undoes
            // the ADD; returns true once both commit and throws otherwise. A null argument throws
            // at Trim before the try block and reaches the caller unwrapped.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;

            // argColumnType is only trimmed, so it can carry quoted text such as DEFAULT ''; the
            // names go in unquoted and are upper-cased by Firebird, e.g. ("christ_member",
            // "cm_birthdayn", "INTEGER", ...) gives ALTER TABLE christ_member ADD cm_birthdayn
            // INTEGER.
            mCmd.CommandText = string.Format(" ALTER TABLE {0} ADD {1} {2} ", argTable.Trim(), argColumn.Trim(), argColumnType.Trim());
            // Single quotes are removed from the comment rather than doubled, so comment text It's
            // is stored as Its, and the '...' literal always stays closed.
            mCmd2.CommandText = string.Format(" COMMENT ON COLUMN {0}.{1} IS '{2}' ", argTable.Trim().Replace("'", ""), argColumn.Trim().Replace("'", ""), argComment.Trim().Replace("'", ""));

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;

                try {
                    mCmd.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion


        #region 컬럼 생성
        /// <summary>
        /// 지정한 테이블에 같은 타입의 컬럼 두개를 추가
        /// </summary>
        /// <param name="argTable">테이블명</param>
        /// <param name="argColumn1">컬럼명</param>
        /// <param name="argColumn2">컬럼명</param>
        /// <param name="argColumnType">컬럼타입</param>
        /// <param name="argComment1">코멘트</param>
        /// <param name="argComment2">코멘트</param>
        /// <returns>성공여부</returns>
        protected internal bool mSystemDb_TableColumnCreate(string argTable, string argColumn1, string argColumn2, string argColumnType, string argComment1, string argComment2) {
            // Adds two columns of one type with a single ALTER TABLE, so both are added or neither
            // is; returns true on commit and throws otherwise.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;

            // Format slot {3} is used twice, so ("T", "A", "B", "INTEGER", ...) becomes ALTER
            // TABLE T ADD A INTEGER, ADD B INTEGER; quotes are stripped from the type as well, so
            // unlike the four-argument overload, a quoted default cannot be passed here.
            mCmd.CommandText = string.Format(" ALTER TABLE {0} ADD {1} {3}, ADD {2} {3} ", argTable.Trim().Replace("'", ""), argColumn1.Trim().Replace("'", ""), argColumn2.Trim().Replace("'", ""), argColumnType.Trim().Replace("'", ""));
            mCmd2.CommandText = string.Format(" COMMENT ON COLUMN {0}.{1} IS '{2}' ", argTable.Trim().Replace("'", ""), argColumn1.Trim().Replace("'", ""), argComment1.Trim().Replace("'", ""));
            mCmd3.CommandText = string.Format(" COMMENT ON COLUMN {0}.{1} IS '{2}' ", argTable.Trim().Replace("'", ""), argColumn2.Trim().Replace("'", ""), argComment2.Trim().Replace("'", ""));

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;
                try {
                    mCmd.ExecuteNonQuery();
                    mCmd2.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
                mCmd3.Dispose();
                mCmd3 = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion

        #region 인덱스 정보 체크
        /// <summary>
        /// 인덱스명 체크
        /// </summary>
        /// <param name="argRDB_Index_Name">인덱스 명</param>
        /// <returns></returns>
        /// 
        protected internal string mSystemDb_IndexInfo(string argRDB_Index_Name) {
            // Returns the stored index name when an index with that name exists and null
            // otherwise, which lets a caller test for an index before mSystemDb_IndexCreate or
            // mSystemDb_IndexDelete.
            string mRetValue = null;

            if(string.IsNullOrWhiteSpace(argRDB_Index_Name)) {
                throw new Exception("가져올 인덱스명을 입력하여 주세요.");
            }

            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            // The name is bound as a parameter and compared exactly, so an index created without
            // quotes must be asked for in upper case, e.g. "BUDGET_ACCOUNT_IDX1".
            mCmd.CommandText = " select rdb$index_name from rdb$indices where rdb$index_name = @index_name  ";
            mCmd.Parameters.Add("@index_name", FbDbType.VarChar).Value = argRDB_Index_Name.ToString();//인덱스명

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;


                try {
                    FbDataReader mReader = mCmd.ExecuteReader(CommandBehavior.Default);

                    if(mReader.Read()) {
                        // A found row with a null or blank name is reported as null, the same as
                        // no row.
                        if(mReader[0] == null || mReader[0] == DBNull.Value || string.IsNullOrWhiteSpace(mReader[0].ToString())) {
                            mRetValue = null;
                        } else {
                            mRetValue = mReader[0].ToString();
                        }
                    } else {
                        mRetValue = null;
                    }


                    transaction.Commit();
                    if(!mReader.IsClosed) {
                        mReader.Close();
                        mReader.Dispose();
                        mReader = null;
                    }

                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                throw new Exception("데이타베이스 설정이 잘못되었습니다.\n" + ex.Message, ex);
            } finally {

                if(mCmd != null) {
                    mCmd.Dispose();
                    mCmd = null;
                }

                if(mConnection != null) {
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }
                    mConnection.Dispose();
                    mConnection = null;
                }
            }

            return mRetValue;
        }

        #endregion

        #region 인덱스 생성/변경/등
        /// <summary>
        /// 인덱스 생성
        /// </summary>
        /// <param name="argIndexName">인덱스 명</param>
        /// <param name="argTable">테이블 명</param>
        /// <param name="argColumns">컬럼 리스트</param>
        /// <returns></returns>
        /// 
        protected internal bool mSystemDb_IndexCreate(string argIndexName, string argTable, string argColumns) {
            // Creates a plain ascending, non-unique index in its own transaction; returns true on
            // commit, and an existing index name makes the server reject the statement, which is
            // rolled back and thrown.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            // argColumns is placed inside the parentheses as given, apart from trimming and quote
            // removal, so ("BA_IDX3", "BUDGET_ACCOUNT", "BA_YEAR, BA_CODE") gives CREATE INDEX
            // BA_IDX3 ON BUDGET_ACCOUNT (BA_YEAR, BA_CODE).
            mCmd.CommandText = string.Format(" CREATE INDEX {0} ON {1} ({2}) ", argIndexName.Trim().Replace("'", ""), argTable.Trim().Replace("'", ""), argColumns.Trim().Replace("'", ""));

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd.Dispose();
                mCmd = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }

        /// <summary>
        /// 인덱스 삭제
        /// </summary>
        /// <param name="argIndex">인덱스 명</param>
        /// <returns></returns>
        protected internal bool mSystemDb_IndexDelete(string argIndex) {
            // Drops the named index in its own transaction; a name the server does not know makes
            // the statement fail, which is rolled back and thrown.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd.CommandText = string.Format(" DROP INDEX {0} ", argIndex.Trim().Replace("'", "''"));

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;

                try {
                    mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }

            } catch(Exception ex) {
                throw ex;
            } finally {

                mCmd.Dispose();
                mCmd = null;
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
            }

            return true;
        }
        #endregion
        #endregion
        #region 기존정보 -> 추가된 인덱스로 변경작업
        /// <summary>
        /// text로 등로되어 있던 정보를 코드 인덱스로 변경.
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_ChristCode() {
            // Backfills CD_D1 to CD_D3 in CHRIST_CODE from the parent links, so each code row
            // carries the seq of its depth-1 ancestor, its depth-2 ancestor and itself at its own
            // depth. Three probes decide which of three updates run, all in one transaction.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();
            FbCommand mCmd3 = mConnection.CreateCommand();
            FbCommand mCmd4 = mConnection.CreateCommand();
            FbCommand mCmd5 = mConnection.CreateCommand();
            FbCommand mCmd6 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;
            mCmd3.CommandType = System.Data.CommandType.Text;
            mCmd4.CommandType = System.Data.CommandType.Text;
            mCmd5.CommandType = System.Data.CommandType.Text;
            mCmd6.CommandType = System.Data.CommandType.Text;

            // Rows with a null CD_TREE_DEPTH are treated as depth 1, the same as explicit
            // top-level codes.
            mCmd.CommandText = " select first 1 cd_seq from christ_code where cd_d1 is null and (cd_tree_depth = 1 or cd_tree_depth is null); ";
            mCmd2.CommandText = " select first 1 cd_seq from christ_code where cd_d2 is null and cd_tree_depth = 2; ";
            mCmd3.CommandText = @" 
                                        select first 1 d3.cd_seq from christ_code d3
                                            left join christ_code d2 on (d3.cd_parent_cd_seq = d2.cd_seq)
                                            left join christ_code d1 on (d2.cd_parent_cd_seq = d1.cd_seq)
                                        where d3.cd_tree_depth = 3 and d3.cd_d3 is null; ";
            // A depth-1 row is its own top level, so the row with seq 10 gets CD_D1 = 10.
            mCmd4.CommandText = " update christ_code set cd_d1 = cd_seq where cd_d1 is null and (cd_tree_depth = 1 or cd_tree_depth is null);";
            // A depth-2 row takes its parent as CD_D1 and itself as CD_D2, e.g. seq 20 with parent
            // 10 gets 10 and 20; CD_D3 is not touched.
            mCmd5.CommandText = " update christ_code set cd_d1 = cd_parent_cd_seq, cd_d2 = cd_seq where cd_d2 is null and cd_tree_depth = 2; ";
            // For a depth-3 row, the correlated subqueries walk two parent links: row 30 with
            // parent 20, whose parent is 10, gets CD_D1 = 10, CD_D2 = 20 and CD_D3 = 30. The left
            // joins set CD_D1 or CD_D2 to null when a parent is missing, rather than skipping the
            // row.
            mCmd6.CommandText = @" 
                                        update christ_code cca
                                        set
                                            cca.cd_d1 = (
                                                select d1.cd_seq
                                                from christ_code d3
                                                    left join christ_code d2 on (d3.cd_parent_cd_seq = d2.cd_seq)
                                                    left join christ_code d1 on (d2.cd_parent_cd_seq = d1.cd_seq)
                                                where cca.cd_seq = d3.cd_seq )
                                            ,cca.cd_d2 = (
                                                select d2.cd_seq
                                                from christ_code d3
                                                    left join christ_code d2 on (d3.cd_parent_cd_seq = d2.cd_seq)
                                                    left join christ_code d1 on (d2.cd_parent_cd_seq = d1.cd_seq)
                                                where cca.cd_seq = d3.cd_seq )
                                            ,cca.cd_d3 = (
                                                select d3.cd_seq
                                                from christ_code d3
                                                    left join christ_code d2 on (d3.cd_parent_cd_seq = d2.cd_seq)
                                                    left join christ_code d1 on (d2.cd_parent_cd_seq = d1.cd_seq)
                                                where cca.cd_seq = d3.cd_seq )
                                        where cca.cd_tree_depth = 3 and cca.cd_d3 is null ";

            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;
                mCmd3.Transaction = transaction;
                mCmd4.Transaction = transaction;
                mCmd5.Transaction = transaction;
                mCmd6.Transaction = transaction;
                try {
                    // All three probes run before any update, so each decision reflects the table
                    // as it was; ExecuteScalar returns null when FIRST 1 finds no row, and the
                    // matching update is then skipped.
                    object mRtn = mCmd3.ExecuteScalar();
                    object mRtn2 = mCmd2.ExecuteScalar();
                    object mRtn1 = mCmd.ExecuteScalar();

                    // The updates read CD_PARENT_CD_SEQ and CD_SEQ rather than the CD_D columns,
                    // so their order does not change the result, and a second run finds no null
                    // target columns and changes nothing.
                    if(mRtn != null) { mCmd6.ExecuteNonQuery(); }
                    if(mRtn2 != null) { mCmd5.ExecuteNonQuery(); }
                    if(mRtn1 != null) { mCmd4.ExecuteNonQuery(); }

                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
                mCmd3.Dispose();
                mCmd3 = null;
                mCmd4.Dispose();
                mCmd4 = null;
                mCmd5.Dispose();
                mCmd5 = null;
                mCmd6.Dispose();
                mCmd6 = null;
            }

            return true;
        }


        #region 재정: 재정Impot 테이블 인덱스 쿼리
        /// <summary>
        /// 재정Impot 테이블 예배 인덱스 쿼리 
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_Import_Worship() {
            // Fills FINANCE_IMPORT.FI_WORSHIP_SEQ for rows that carry only a worship name, using
            // the CHRIST_CODE row with CD_CDD_FK = 26 whose CD_TEXT equals that name.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // The probe only checks for a missing seq with a non-null name; empty names pass it,
            // so the update may still run and change nothing for them.
            mCmd.CommandText = @" select first 1 fi_seq from finance_import where fi_worship_seq is null and fi_worship_name is not null ";
            // Each row is matched to itself by FI_SEQ, and the inner lookup has no FIRST 1, so it
            // expects at most one code with that text under CD_CDD_FK = 26; a name with no
            // matching code leaves FI_WORSHIP_SEQ null, and the probe finds that row again on the
            // next run.
            mCmd2.CommandText = @"
update finance_import fiu
set fiu.fi_worship_seq = (
        select (
                select ccm.cd_seq cdseq
                from christ_code ccm
                where ccm.cd_cdd_fk = 26 and coalesce(ccm.cd_text,'') = (coalesce(fi.fi_worship_name,''))
             ) cdseq
        from finance_import fi
        where fiu.fi_seq = fi.fi_seq
    )
where fiu.fi_worship_seq is null and fiu.fi_worship_name is not null and fiu.fi_worship_name <> ''";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;

                try {
                    // A null probe result means there is nothing to fill, and the transaction only
                    // commits the probe.
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }

                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion

        #region 재정: 재정Impot 테이블 인덱스 쿼리
        /// <summary>
        /// 재정Impot 테이블 인덱스 쿼리 
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_Import() {
            // Fills FINANCE_IMPORT.FI_ACCOUNT by matching each row's three account name parts
            // against the text path of a CHRIST_CODE entry whose CD_CDD_FK is 18 or 28.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // The probe counts any row still lacking an account, including rows an earlier run
            // could not match, so the update is attempted again on every call while such rows
            // exist.
            mCmd.CommandText = @" select first 1 fi_seq from finance_import where fi_account is null ";
            // The code side joins the CD_TEXT of the depth-1, depth-2 and depth-3 entries reached
            // through CD_D1 to CD_D3, and the import side joins FI_ACCOUNT_NAME,
            // FI_ACCOUNT_SUB_NAME and FI_ACCOUNT_DSUB_NAME, with each null read as ''; parts 'X',
            // 'Y' and null match a code whose path texts are 'X', 'Y' and none. The match relies
            // on CD_D1 to CD_D3 being filled, as mSystemDb_TextToIndexConvert_ChristCode does, and
            // FIRST 1 keeps a single code when several share the same path.
            mCmd2.CommandText = @"
update finance_import fiu
set fiu.fi_account = (
    select (
            select first 1 ccm.cd_seq cdseq
            from christ_code ccm
                left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
                left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)
                left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq)
            where (ccm.cd_cdd_fk = 18 or ccm.cd_cdd_fk = 28)
                and coalesce(cca.cd_text,'') || coalesce(ccb.cd_text,'') || coalesce(ccc.cd_text,'') = (coalesce(fi.fi_account_name,'') || coalesce(fi.fi_account_sub_name,'') || coalesce(fi.fi_account_dsub_name,''))
          ) cdseq
    from finance_import fi
    where fiu.fi_seq = fi.fi_seq
    )
where fiu.fi_account is null ";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;

                try {
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }

                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion

        #region 재정: 재정 지출 테이블 인덱스 쿼리
        /// <summary>
        /// 재정 지출 테이블 인덱스 쿼리
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_Expense() {
            // Same backfill as for FINANCE_IMPORT, applied to FINANCE_EXPENSE.FO_ACCOUNT, but it
            // matches only codes with CD_CDD_FK = 20 against FO_ACCOUNT_NAME, FO_ACCOUNT_SUB_NAME
            // and FO_ACCOUNT_DSUB_NAME.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // Any row whose FO_ACCOUNT is still null, including a row left unmatched by an earlier
            // run, makes the update run.
            mCmd.CommandText = @" select first 1 fo_seq from finance_expense where fo_account is null ";
            // Each FINANCE_EXPENSE row is matched to itself by FO_SEQ, so the outer subquery
            // yields one value per row; when no code path matches, FO_ACCOUNT stays null.
            mCmd2.CommandText = @"
update finance_expense fou
set fou.fo_account = (
    select (
            select first 1 ccm.cd_seq cdseq
            from christ_code ccm
                left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
                left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)
                left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq)
            where ccm.cd_cdd_fk = 20
                and coalesce(cca.cd_text,'') || coalesce(ccb.cd_text,'') || coalesce(ccc.cd_text,'') = (coalesce(fo.fo_account_name,'') || coalesce(fo.fo_account_sub_name,'') || coalesce(fo.fo_account_dsub_name,''))
          ) cdseq
    from finance_expense fo
    where fou.fo_seq = fo.fo_seq
)
where fou.fo_account is null  ";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;

                try {
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }

                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion

        #region 재정-예산:예산 계정관리 테이블 인덱스 쿼리
        /// <summary>
        /// 예산 계정관리 테이블 인덱스 쿼리
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_BudgetAccount_Account() {
            // Fills BUDGET_ACCOUNT.BA_ACCOUNT from CHRIST_CODE entries with CD_CDD_FK = 20,
            // comparing the joined BA_ACCOUNT_NAME, BA_ACCOUNT_SUB_NAME and BA_ACCOUNT_DSUB_NAME
            // with a code's joined path texts; like the other account backfills, it needs CD_D1 to
            // CD_D3 to be filled first.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // BA_ACCOUNT is not among the columns the BUDGET_ACCOUNT creation above defines, so it
            // has to exist in the table before this probe runs, or the statement fails and nothing
            // changes.
            mCmd.CommandText = @" select first 1 ba_year from budget_account where ba_account is null ";
            // With no key column, the outer subquery finds the row again by BA_YEAR plus its
            // joined names, so each year and joined-name combination is expected to occur once;
            // rows with no matching code keep a null BA_ACCOUNT.
            mCmd2.CommandText = @"
update budget_account bau
set bau.ba_account = (
    select (
            select first 1 ccm.cd_seq cdseq
            from christ_code ccm
                left outer join christ_code cca on (ccm.cd_d1 = cca.cd_seq)
                left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq)
                left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq)
            where ccm.cd_cdd_fk = 20
                and coalesce(cca.cd_text,'') || coalesce(ccb.cd_text,'') || coalesce(ccc.cd_text,'') = (coalesce(ba.ba_account_name,'') || coalesce(ba.ba_account_sub_name,'') || coalesce(ba.ba_account_dsub_name,''))
          ) cdseq
    from budget_account ba
        where ba.ba_year = bau.ba_year
            and (coalesce(ba.ba_account_name,'') || coalesce(ba.ba_account_sub_name,'') || coalesce(ba.ba_account_dsub_name,'')) = (coalesce(bau.ba_account_name,'') || coalesce(bau.ba_account_sub_name,'') || coalesce(bau.ba_account_dsub_name,''))
    )
where bau.ba_account is null";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;
                try {
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }


                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    throw new Exception(commitEx.Message, commitEx);
                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                mConnection.Close();
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion

        #region 재정-예산:예산 예산코드 테이블 인덱스 쿼리
        /// <summary>
        /// 예산 예산코드 테이블 인덱스 쿼리
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_TextToIndexConvert_BudgetAccount_BaCode() {
            // Fills empty BA_CODE values with the year followed by the account seq; it should run
            // after the BA_ACCOUNT backfill, since the code is built from BA_ACCOUNT.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // An empty string counts as missing, the same as null.
            mCmd.CommandText = @" select first 1 ba_code from budget_account where ba_code is null or ba_code = '' ";
            // CAST(BA_YEAR AS VARCHAR(4)) and CAST(BA_ACCOUNT AS VARCHAR(12)) are joined with no
            // separator, so account 345 gives the four year digits followed by 345; a null
            // BA_ACCOUNT makes the whole code null, because concatenating with null yields null.
            mCmd2.CommandText = @" update budget_account set ba_code = cast(ba_year as varchar(4)) || cast( ba_account as varchar(12)) where ba_code is null or  ba_code = '' ";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;
                try {
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }


                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();

                    // The connection is closed here before the rethrow, and the state check in
                    // finally keeps it from being closed a second time.
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }

                    throw new Exception(commitEx.Message, commitEx);

                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                if(mConnection.State != ConnectionState.Closed) {
                    mConnection.Close();
                }
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion


        #region 재정 수입/지출 테이블 E741,E742 지출계정 NULL 처리
        /// <summary>
        /// 수입/지 E741,742 -> null 처리
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_ClearNotUsedCode_ExpenseType_741_742ToNull() {
            // Sets FO_EXPENSE_TYPE to null on FINANCE_EXPENSE rows whose value is 741 or 742 and
            // leaves every other row alone; the probe skips the update when no such row exists.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();
            FbCommand mCmd2 = mConnection.CreateCommand();

            mCmd.CommandType = System.Data.CommandType.Text;
            mCmd2.CommandType = System.Data.CommandType.Text;


            // After one successful run no row holds either value, so later calls run only this
            // probe.
            mCmd.CommandText = @" select first 1 fo_seq from finance_expense where fo_expense_type=741 or fo_expense_type=742 ";
            mCmd2.CommandText = @" update finance_expense set fo_expense_type=null where fo_expense_type=741 or fo_expense_type=742 ";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                mCmd2.Transaction = transaction;
                try {
                    object mRtn = mCmd.ExecuteScalar();

                    if(mRtn != null) { mCmd2.ExecuteNonQuery(); }


                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }

                    throw new Exception(commitEx.Message, commitEx);

                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                if(mConnection.State != ConnectionState.Closed) {
                    mConnection.Close();
                }
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;
                mCmd2.Dispose();
                mCmd2 = null;
            }

            return true;
        }
        #endregion


        #region 생년월일 CM_BIRTHDAYN으로 변경 
        /// <summary>
        /// 생년월일 CM_BIRTHDAY -> CM_BIRTHDAYN으로 복사
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_CopyData_CmBirthdayToCmBirthdayN() {
            // Copies CM_BIRTHDAY into the numeric CM_BIRTHDAYN column of CHRIST_MEMBER for every
            // member that has a birthday text, in one transaction.
            FbConnection mConnection = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmd = mConnection.CreateCommand();


            mCmd.CommandType = System.Data.CommandType.Text;


            // Dashes are removed and the rest is cast to INTEGER, so text shaped YYYY-MM-DD
            // becomes the number YYYYMMDD; any text that is not a number once the dashes are
            // removed makes the cast fail and rolls the whole update back. No probe guards the
            // update, so each run rewrites CM_BIRTHDAYN from CM_BIRTHDAY.
            mCmd.CommandText = @" update christ_member set  cm_birthdayn =  cast(replace(cm_birthday, '-','') as integer) where cm_birthday is not null ";
            try {
                CommUtility.fClose_mSystem_DbConnect(mConnection, this.dbConDataHelper.databaseServerType); //연결 유효성 체크

                FbTransaction transaction = mConnection.BeginTransaction(); //트렌젝션 분리
                mCmd.Transaction = transaction;
                try {
                    mCmd.ExecuteNonQuery();
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    if(mConnection.State != ConnectionState.Closed) {
                        mConnection.Close();
                    }

                    throw new Exception(commitEx.Message, commitEx);

                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                if(mConnection.State != ConnectionState.Closed) {
                    mConnection.Close();
                }
                mConnection.Dispose();
                mConnection = null;
                mCmd.Dispose();
                mCmd = null;

            }

            return true;
        }
        #endregion

        #region 교인원TYPE(날짜구분변경) DB 기준변경
        /// <summary>
        /// 교인원TYPE(날짜구분변경) DB 기준변경
        /// </summary>
        /// <returns></returns>
        protected internal bool mSystemDb_CopyConvert_CmBirthdayTypeToCode() {
            // Sets CHRIST_MEMBER.CM_BIRTHDAY_CODE from the older text CM_BIRTHDAY_TYPE: it reads
            // the CHRIST_CODE rows with codes BT10010 and BT10020, then gives every member whose
            // type text equals a code's CD_TEXT that code's CD_SEQ.
            FbConnection mDbCnn = this.dbConDataHelper.fGetSqlConnion() as FbConnection;
            FbCommand mCmdSelect = mDbCnn.CreateCommand();
            FbCommand mCmdUpdate = mDbCnn.CreateCommand();


            mCmdSelect.CommandType = System.Data.CommandType.Text;
            mCmdUpdate.CommandType = System.Data.CommandType.Text;

            try {
                CommUtility.fClose_mSystem_DbConnect(mDbCnn, this.dbConDataHelper.databaseServerType); //연결 유효성 체크
                FbTransaction transaction = mDbCnn.BeginTransaction(); //트렌젝션 분리
                mCmdSelect.Transaction = transaction;
                mCmdUpdate.Transaction = transaction;
                try {

                    string mDBSeqSolar = "";
                    string mDBTextSolar = "";
                    string mDBSeqLunar = "";
                    string mDBTextLunar = "";

                    // SELECT * is read by column name, so CHRIST_CODE must have CD_SEQ and
                    // CD_TEXT; if several rows share the code, the last one read wins.
                    mCmdSelect.CommandText = @" SELECT * FROM CHRIST_CODE WHERE CD_CODE = 'BT10010' ";
                    FbDataReader mDr = mCmdSelect.ExecuteReader();
                    while(mDr.Read()) {
                        // A null or blank CD_SEQ, or a null or empty CD_TEXT, aborts the whole
                        // conversion before any member is updated, and the rollback leaves
                        // CHRIST_MEMBER unchanged.
                        if(mDr["cd_seq"] == null || mDr["cd_seq"] == DBNull.Value || string.IsNullOrWhiteSpace(mDr["cd_seq"].ToString())) { throw new Exception("변환할수 없는 달력코드가 있습니다. BT10010 SEQ"); }
                        if(mDr["cd_text"] == null || mDr["cd_text"] == DBNull.Value || string.IsNullOrEmpty(mDr["cd_text"].ToString())) { throw new Exception("변환할수 없는 달력코드가 있습니다. BT10010 cd_text"); }
                        mDBSeqSolar = mDr["cd_seq"].ToString();
                        mDBTextSolar = mDr["cd_text"].ToString();
                    }
                    mDr.Close();
                    // The same select command is reused with new text for the second code; the
                    // first reader was closed just before.
                    mCmdSelect.CommandText = @" SELECT * FROM CHRIST_CODE WHERE CD_CODE = 'BT10020' ";
                    mDr = mCmdSelect.ExecuteReader();
                    while(mDr.Read()) {
                        if(mDr["cd_seq"] == null || mDr["cd_seq"] == DBNull.Value || string.IsNullOrWhiteSpace(mDr["cd_seq"].ToString())) { throw new Exception("변환할수 없는 달력코드가 있습니다. BT10020 SEQ"); }
                        if(mDr["cd_text"] == null || mDr["cd_text"] == DBNull.Value || string.IsNullOrEmpty(mDr["cd_text"].ToString())) { throw new Exception("변환할수 없는 달력코드가 있습니다. BT10020 cd_text"); }
                        mDBSeqLunar = mDr["cd_seq"].ToString();
                        mDBTextLunar = mDr["cd_text"].ToString();
                    }


                    // One update command serves both codes; CD_SEQ is bound as its string form, so
                    // if BT10010 has seq 5 and text T, every member with CM_BIRTHDAY_TYPE = T gets
                    // CM_BIRTHDAY_CODE = '5'.
                    mCmdUpdate.CommandText = " update christ_member set  CM_BIRTHDAY_CODE = @BirthdayCode  where CM_BIRTHDAY_TYPE = @BirthdayType ";
                    mCmdUpdate.Parameters.Add("@BirthdayCode", FbDbType.VarChar).Value = mDBSeqSolar;
                    mCmdUpdate.Parameters.Add("@BirthdayType", FbDbType.VarChar).Value = mDBTextSolar;
                    mCmdUpdate.ExecuteNonQuery();
                    // Clearing the parameters means the second run binds only the new pair of
                    // values under the same two names.
                    mCmdUpdate.Parameters.Clear();
                    mCmdUpdate.Parameters.Add("@BirthdayCode", FbDbType.VarChar).Value = mDBSeqLunar;
                    mCmdUpdate.Parameters.Add("@BirthdayType", FbDbType.VarChar).Value = mDBTextLunar;
                    mCmdUpdate.ExecuteNonQuery();
                    // The reads and both updates share one transaction, so members are either
                    // converted for both codes or left as they were.
                    transaction.Commit();
                } catch(Exception commitEx) {
                    transaction.Rollback();
                    if(mDbCnn.State != ConnectionState.Closed) {
                        mDbCnn.Close();
                    }

                    throw new Exception(commitEx.Message, commitEx);

                }
            } catch(Exception ex) {
                throw ex;
            } finally {
                if(mDbCnn.State != ConnectionState.Closed) {
                    mDbCnn.Close();
                }
                mDbCnn.Dispose();
                mDbCnn = null;
                mCmdSelect.Dispose();
                mCmdSelect = null;
                mCmdUpdate.Dispose();
                mCmdUpdate = null;

            }

            return true;
        }
        #endregion

        #endregion
    }
}
