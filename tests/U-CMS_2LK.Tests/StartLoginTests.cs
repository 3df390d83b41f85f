/*
 * Tests the login-time data calls on the shared test database. These cover the local customer id
 * and password checks, including a password stored as MD5 and then rewritten with fConvertSHA_5,
 * the sub-admin checks in ADMIN_MEMBER, and the LITEM8AUTH certification cache. Customer rows are
 * made through Customer, and sub-admin rows by raw SQL. Each password handed to a check is hashed
 * by the test first, so the checks compare stored hashes with given hashes.
 */
using System;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 로컬 로그인 (_2301_AppLogin.mUser_LoginProc), 부관리자 로그인 (_201_WinAdminLogin.mf_Admin_Login_Process),
    // 인증정보 보관 (CODE_DEFINE 'LITEM8AUTH': 시작 단계 mSystem_DB_LiteM8Certi_CHeck_Update_Select 가 행을 만든다)
    [Collection(DbFixture.Name)]
    public class StartLoginTests
    {
        readonly DbFixture db;

        public StartLoginTests(DbFixture db) { this.db = db; }

        /// <summary>
        /// Runs a statement with no result on a connection of its own, unlike SettingsTests.Sql,
        /// which returns a scalar.
        /// </summary>
        void Sql(string sql)
        {
            using (var conn = new FbConnection(db.ConnectionString))
            {
                conn.Open();
                new FbCommand(sql, conn).ExecuteNonQuery();
            }
        }

        // 사용자 행은 테스트가 만든다 (가입은 거절하는 인증 서버를 거친다): 기존 사용자 연결(_201)과 같은 mCustomer_Master_Update
        static void Customer(string id, string storedPwd) =>
            Assert.True(App.dbCmdHelper.mCustomer_Master_Update(null, null, null, id, storedPwd, "", false, true, true));

        [Fact]
        public void LocalLoginAcceptsAnOldMd5PasswordAndRehashesItToSha5()
        {
            // With the MD5 hash stored, mCustomer_PWD_TextIncodingType reports MD5_Old for this
            // row.
            Customer("start_md5", CommUtility.fConvertMD5("pass1234"));

            Assert.True(App.dbCmdHelper.mCustomer_Master_CheckID("start_md5"));
            Assert.False(App.dbCmdHelper.mCustomer_Master_CheckID("start_nobody"));
            Assert.Equal(EmTextEncodingType.MD5_Old, App.dbCmdHelper.mCustomer_PWD_TextIncodingType());
            // While the row is in MD5 form, the MD5 hash of the right password is accepted.
            Assert.True(App.dbCmdHelper.mCustomer_Master_CheckID_PWD("start_md5", CommUtility.fConvertMD5("pass1234")));

            // Writing the SHA5 hash switches the reported type to SHA5_Add, after which the SHA5
            // hash of the same password is accepted.
            Assert.True(App.dbCmdHelper.mCustomer_Master_PWD_Update(CommUtility.fConvertSHA_5("pass1234")));
            Assert.Equal(EmTextEncodingType.SHA5_Add, App.dbCmdHelper.mCustomer_PWD_TextIncodingType());
            Assert.True(App.dbCmdHelper.mCustomer_Master_CheckID_PWD("start_md5", CommUtility.fConvertSHA_5("pass1234")));
        }

        [Fact]
        public void LocalLoginRefusesAWrongPassword()
        {
            Customer("start_sha5", CommUtility.fConvertSHA_5("pass1234"));
            // A hash of a different password gives false rather than an exception.
            Assert.False(App.dbCmdHelper.mCustomer_Master_CheckID_PWD("start_sha5", CommUtility.fConvertSHA_5("pass4321")));
        }

        [Fact]
        public void SubAdminLoginChecksIdAndPasswordInADMIN_MEMBER()
        {
            // _1503 이 저장하는 대로 비밀번호는 SHA5
            Sql("INSERT INTO ADMIN_MEMBER (AM_ID, AM_PWD, AM_RE_PWD) VALUES ('start_sub', '" + CommUtility.fConvertSHA_5("sub1234") + "', '')");
            // DbCmdHelper_Manager is built on App's data helper, so it reads the same database
            // that App.dbCmdHelper uses.
            var manager = new DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);

            Assert.True(manager.fManager_IsID_Select("start_sub"));
            Assert.False(manager.fManager_IsID_Select("start_nosub"));
            // Both the id and the hash must match; the empty AM_RE_PWD plays no part in this
            // check.
            Assert.True(manager.fManager_IsPwd_Select("start_sub", CommUtility.fConvertSHA_5("sub1234")));
            Assert.False(manager.fManager_IsPwd_Select("start_sub", CommUtility.fConvertSHA_5("sub4321")));
        }

        [Fact]
        public void CertificateCacheReadsBackOnlyForItsCustomer()
        {
            var cert = new Auth_LiteM8_Certification { u_id = "start_cert", p_code = "CMS2DEMO", p_denied = false, p_ex_date_e = new DateTime(2030, 1, 31), p_remaining_day = 12 };
            // The update returns 1 as its result.
            Assert.Equal(1, App.dbCmdHelper.auth_LiteM8_Certi_Update(cert));

            // The cache is read back by user id, and every stored field returns unchanged.
            Auth_LiteM8_Certification read = App.dbCmdHelper.auth_LiteM8_Certi_Select("start_cert");
            Assert.Equal("CMS2DEMO", read.p_code);
            Assert.False(read.p_denied);
            Assert.Equal(new DateTime(2030, 1, 31), read.p_ex_date_e);
            Assert.Equal(12, read.p_remaining_day);

            // Another id gets p_code NONE instead of the stored code, so the cache answers only
            // for the customer it was written for.
            Assert.Equal("NONE", App.dbCmdHelper.auth_LiteM8_Certi_Select("start_other").p_code);
        }

        [Fact]
        public void EmptyCacheGivesNoVersionToStartOffline()
        {
            // 새로 시작한 DB: 시작 단계가 만든 빈 LITEM8AUTH 행 (인증 서버가 거절하면 채워지지 않는다). 오프라인 시작은 CMS2LP 만 통과
            Sql("DELETE FROM CODE_DEFINE WHERE CD_CODE = 'LITEM8AUTH'");
            // StartUp must run after the delete to rebuild the row; reading before it would test a
            // missing row instead of an empty one.
            DbFixture.StartUp();
            Assert.Equal(SystemVersion.NONE.ToString(), App.dbCmdHelper.auth_LiteM8_Certi_Select("start_cert").p_code);

            // _201 계정인증이 인증 서버에 묻기 전에 쓰는 빈 인증정보도 같다
            App.dbCmdHelper.auth_LiteM8_Certi_Update(new Auth_LiteM8_Certification());
            Auth_LiteM8_Certification read = App.dbCmdHelper.auth_LiteM8_Certi_Select("start_cert");
            Assert.Equal(SystemVersion.NONE.ToString(), read.p_code);
            // An empty cache comes back denied rather than allowed.
            Assert.True(read.p_denied);
        }
    }
}
