/*
 * Exercises the system-settings data calls on the shared Firebird test database: account password
 * and auto-login, homepage site info, church and manager details with an image, the auto-backup
 * setting, and the data wipe. Each write goes through App.dbCmdHelper. It is checked in one of
 * three ways: by reading the row back with the matching select, by raw SQL through Sql, or by
 * running the start-up customer reload through Reload and reading the App static properties it
 * sets. The wipe test points App at a database of its own. In a finally block it restores the
 * shared one and reruns start-up, so later tests in the collection still see the shared data.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ChurchManager.Library;
using ChurchManager.ViewWindow;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 시스템설정(_1502_Config_Sysetm): 계정정보, 교회/담당자 정보, 자동 백업 설정, DB 초기화
    [Collection(DbFixture.Name)]
    public class SettingsTests
    {
        /// <summary>
        /// Only the fixture's ConnectionString is used here, for raw SQL checks that bypass
        /// App.dbCmdHelper.
        /// </summary>
        readonly DbFixture db;

        public SettingsTests(DbFixture db) { this.db = db; }

        /// <summary>
        /// Opens a fresh connection for each call and returns the first column of the first row.
        /// For statements with no result set it returns null, and callers ignore the value.
        /// </summary>
        internal static object Sql(string connectionString, string sql)
        {
            using (var conn = new FbConnection(connectionString))
            {
                conn.Open();
                return new FbCommand(sql, conn).ExecuteScalar();
            }
        }

        // _1502.m_Initialize_Control 이 고객정보를 다시 읽는 길 (MainFrameWindow.mSystem_DB_User_Check_Udate)
        static void Reload()
        {
            // The private instance method is called by reflection on an object created without
            // running any constructor, so no window is built. This works only while that method
            // reads no fields a constructor would set. If the method is renamed, GetMethod returns
            // null and Invoke throws.
            typeof(MainFrameWindow).GetMethod("mSystem_DB_User_Check_Udate", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(RuntimeHelpers.GetUninitializedObject(typeof(MainFrameWindow)), null);
        }

        /// <summary>
        /// The password is compared as the raw c_passwd of the seq 0 row against the fConvertSHA_5
        /// hash. Auto-login shows up only after Reload copies it into App.IsMemberAutoLogin, so
        /// each toggle needs its own Reload.
        /// </summary>
        [Fact]
        public void AccountPasswordAutoLoginAndSiteInfoAreSaved()
        {
            // 계정정보 수정: 새 비밀번호는 SHA5 로, 자동 로그인 체크는 C_ADDON_BOL1 로
            App.dbCmdHelper.mCustomer_Master_PWD_Update(CommUtility.fConvertSHA_5("c1pass77"));
            App.dbCmdHelper.mCustomer_AutoLogin(true);
            Reload();
            Assert.Equal(CommUtility.fConvertSHA_5("c1pass77"), Sql(db.ConnectionString, "select c_passwd from customer_member where seq = 0"));
            Assert.True(App.IsMemberAutoLogin);

            // Turning the flag back off checks that it is written both ways, not just set once.
            App.dbCmdHelper.mCustomer_AutoLogin(false);
            Reload();
            Assert.False(App.IsMemberAutoLogin);

            // 홈페이지 정보는 먼저 로컬 DB 에 (인증 서비스 호출은 그 뒤, 대역이 거절한다)
            App.dbCmdHelper.mCustomer_SiteInfo_Update(new App_Member_SiteInfo { c_site_id = "c1site", c_site_pass = "c1pw" });
            // The site info is read into a new object, so the asserted values can only come from
            // the database.
            App_Member_SiteInfo siteInfo = new App_Member_SiteInfo();
            App.dbCmdHelper.mCustomer_SiteInfo_Select(siteInfo);
            Assert.Equal("c1site", siteInfo.c_site_id);
            Assert.Equal("c1pw", siteInfo.c_site_pass);
        }

        [Fact]
        public void ChurchAndManagerInfoAreSavedWithTheRegistrationImage()
        {
            // m_ChristInfo_Update 가 채우는 값 (사업자 사본은 JPEG 바이트)
            App_Member_CropInfo cropInfo = new App_Member_CropInfo
            {
                c_name = "c2 새빛교회", c_number = "123-45-67890", CeoName = "김목사", c_bizType = "종교", c_bizClass = "교회",
                c_address = "서울시 중구 세종대로 1", Telephone = "02-123-4567", c_email = "c2@church.example",
                c_image_bm = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, c_image_bm_update = true,
            };
            App_Member_ManagerInfo managerInfo = new App_Member_ManagerInfo { Telephone = "010-1234-5678", m_name = "박집사" };
            // The update reports success as true.
            Assert.True(App.dbCmdHelper.mCustomer_Info_Update(cropInfo, managerInfo));

            App_Member_CropInfo readCrop = new App_Member_CropInfo();
            App_Member_ManagerInfo readManager = new App_Member_ManagerInfo();
            App.dbCmdHelper.mCustomer_Info_Select(readCrop, readManager);
            Assert.Equal("c2 새빛교회", readCrop.c_name);
            Assert.Equal("123-45-67890", readCrop.c_number);
            Assert.Equal("c2@church.example", readCrop.c_email);
            // Assert.Equal on two byte arrays compares their contents, so this passes only if the
            // same bytes were stored and read back.
            Assert.Equal(cropInfo.c_image_bm, readCrop.c_image_bm);
            Assert.Equal("박집사", readManager.m_name);
            Assert.Equal("010-1234-5678", readManager.Telephone);
        }

        /// <summary>
        /// Reload runs first so that App.dsUcmsSys holds the current CUSTOMER_MEMBER_SYSTEM row,
        /// which is then passed to mSystem_Master_Update. The temp directory serves as a backup
        /// location that exists on any machine.
        /// </summary>
        [Fact]
        public void AutoBackupSettingIsSavedAndReadAtStart()
        {
            // mUser_AutoBackup_Update: App.dsUcmsSys 의 CUSTOMER_MEMBER_SYSTEM 행, 사용여부와 위치
            Reload();
            string dir = Path.GetTempPath();
            App.dbCmdHelper.mSystem_Master_Update(App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Rows[0], 0, true, dir, null, null, null, null);
            // App.ThisBackupAutoIs and App.ThisBackupUrls change only through Reload, so the
            // assertions read what start-up loads, not the arguments just passed.
            Reload();
            Assert.True(App.ThisBackupAutoIs);
            Assert.Equal(dir, App.ThisBackupUrls);

            // 끄고 위치를 비우면 (글자 없음 → "") 다시 처음 값
            App.dbCmdHelper.mSystem_Master_Update(App.dsUcmsSys.Tables["CUSTOMER_MEMBER_SYSTEM"].Rows[0], 0, false, "", null, null, null, null);
            Reload();
            Assert.False(App.ThisBackupAutoIs);
            // An empty location reads back as an empty string, not null.
            Assert.Equal("", App.ThisBackupUrls);
        }

        [Fact]
        public void DbInitialiseEmptiesTheDataTablesOnItsOwnDatabase()
        {
            // 공유 DB 를 비우지 않도록 새 DB 를 만들어 App 을 그리로 돌리고, 끝나면 되돌린다
            string sharedDatabase = Environment.GetEnvironmentVariable("UCMS_FB_DATABASE");
            // The shared database name is read from the environment before the new fixture is
            // made, so it can be put back in the finally block.
            DbFixture own = new DbFixture();
            try
            {
                // One row goes into each of the five tables checked below, so the wipe has
                // something to remove everywhere. The member insert moves seq_christ_member above
                // 0.
                string[] inserts =
                {
                    "insert into christ_member (cm_seq, cm_name) values (gen_id(seq_christ_member, 1), 'c6')",
                    "insert into finance_import (fi_seq) values (gen_id(seq_finance_import, 1))",
                    "insert into finance_expense (fo_seq) values (gen_id(seq_finance_expense, 1))",
                    "insert into admin_member (am_id, am_pwd, am_re_pwd) values ('c6admin', 'x', 'x')",
                    "insert into admin_permission (amp_code, amp_am_id) values ('11', 'c6admin')",
                };
                foreach (string insert in inserts) Sql(own.ConnectionString, insert);
                // The code-table count is taken before the wipe so the test can show that the wipe
                // leaves it unchanged.
                object codes = Sql(own.ConnectionString, "select count(*) from christ_code");

                App.dbCmdHelper.mSystem_DB_Initialize();

                foreach (string table in new[] { "christ_member", "finance_import", "finance_expense", "admin_member", "admin_permission" })
                {
                    // Convert.ToInt32 makes the comparison independent of the integer type the
                    // provider returns for count(*).
                    Assert.Equal(0, Convert.ToInt32(Sql(own.ConnectionString, "select count(*) from " + table)));
                }
                // gen_id with a step of 0 reads the generator without moving it. A value of 0
                // shows the wipe also reset the member sequence, so the next
                // gen_id(seq_christ_member, 1) yields 1.
                Assert.Equal(0L, Sql(own.ConnectionString, "select gen_id(seq_christ_member, 0) from rdb$database"));
                // Both sides come from the same query, so the boxed values have the same type and
                // compare equal when the counts match.
                Assert.Equal(codes, Sql(own.ConnectionString, "select count(*) from christ_code"));
            }
            finally
            {
                // The order matters: the own database is disposed, the variable is restored, and
                // StartUp reruns so App reconnects to the shared database and reloads its data.
                own.Dispose();
                Environment.SetEnvironmentVariable("UCMS_FB_DATABASE", sharedDatabase);
                DbFixture.StartUp();
            }
        }
    }
}
