/*
 * Tests database backup and restore. The first test backs up the fixture database to a temporary
 * .fbk file with FbBackup, deletes one christ_code row, restores through mSystem_DB_Restore, and
 * expects the original row count. The second test expects a restore from a nonexistent file to
 * throw and to leave the count unchanged. Sql opens a fresh connection for each scalar query.
 */
using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;
using Xunit;

namespace ChurchManager.Tests
{
    // 백업 (_1502 button_Bakup_User_Excute_Click 의 FbBackup) 과 복원 (_2101_DataRestore → mSystem_DB_Restore)
    [Collection(DbFixture.Name)]
    public class DataRestoreTests
    {
        readonly DbFixture db;

        public DataRestoreTests(DbFixture db) { this.db = db; }

        object Sql(string sql)
        {
            using (var conn = new FbConnection(db.ConnectionString))
            {
                conn.Open();
                return new FbCommand(sql, conn).ExecuteScalar();
            }
        }

        [Fact]
        public void RestoreBringsBackARowDeletedAfterTheBackup()
        {
            // Times to the second, in 12-hour hh form, name the file; finally deletes it.
            string file = Path.Combine(Path.GetTempPath(), "cms2_" + DateTime.Now.ToString("yyyyMMdd_hhmmss") + ".fbk");
            try
            {
                // The backup reuses the program's own connection string; the connection object
                // itself is disposed before the backup runs.
                FbConnection conn = App.dbCmdHelper.fCmsGetFbConnection() as FbConnection;
                FbBackup fb_b = new FbBackup();
                fb_b.ConnectionString = conn.ConnectionString;
                conn.Dispose();
                fb_b.BackupFiles.Add(new FbBackupFile(file, 2048));
                fb_b.Verbose = true;
                fb_b.Options = FbBackupFlags.IgnoreLimbo;
                // Pooled connections are cleared before the backup service executes.
                FbConnection.ClearAllPools();
                fb_b.Execute();
                Assert.True(File.Exists(file));

                object codes = Sql("select count(*) from christ_code");
                // Removes the row with the highest cd_seq, so the count drops by one.
                Sql("delete from christ_code where cd_seq = (select max(cd_seq) from christ_code)");
                Assert.NotEqual(codes, Sql("select count(*) from christ_code"));

                App.dbCmdHelper.mSystem_DB_Restore(file);

                // ExecuteScalar results are compared as objects, so type and value must both
                // match.
                Assert.Equal(codes, Sql("select count(*) from christ_code"));
            }
            finally
            {
                // File.Delete does not throw when the file is absent, for example when the backup
                // failed.
                File.Delete(file);
            }
        }

        [Fact]
        public void RestoreFromAMissingFileFailsAndLeavesTheDatabase()
        {
            object codes = Sql("select count(*) from christ_code");

            Assert.ThrowsAny<Exception>(() => App.dbCmdHelper.mSystem_DB_Restore(Path.Combine(Path.GetTempPath(), "cms2_none.fbk")));

            Assert.Equal(codes, Sql("select count(*) from christ_code"));
        }
    }
}
