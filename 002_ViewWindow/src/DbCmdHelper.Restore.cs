using System;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;


namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        /// <summary>
        /// DB 복원 : 백업 파일(cms2_yyyyMMdd_hhmmss.fbk)로 현재 프로그램 DB를 바꾼다. (백업의 FbBackup 과 짝)
        /// </summary>
        protected internal void mSystem_DB_Restore(string argBackupFile)
        {
            FbConnection conn = fCmsGetFbConnection() as FbConnection;

            FbRestore fb_r = new FbRestore();
            // The connection string is copied before conn is disposed below, so the restore
            // service reaches the same database.
            fb_r.ConnectionString = conn.ConnectionString;

            //DB 커넥션 해제.
            if (conn.State != System.Data.ConnectionState.Closed)
            {
                conn.Close();
            }
            conn.Dispose();
            conn = null;

            fb_r.BackupFiles.Add(new FbBackupFile(argBackupFile, 2048));
            fb_r.Verbose = true;
            fb_r.Options = FbRestoreFlags.Replace;

            // Pooled connections can keep the database attached; clearing them lets the Replace
            // restore overwrite it.
            FbConnection.ClearAllPools();

            /// 복원 실행한다.
            fb_r.Execute();
        }
    }
}
