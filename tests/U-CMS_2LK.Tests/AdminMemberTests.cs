using System.Data;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    // 부관리자 관리 (ConfigAdminPage → _1503_Config_Admin_Detail) 와 부관리자 메뉴 권한 (MainFrameWindow.mSystem_Permission_Init)
    [Collection(DbFixture.Name)]
    public class AdminMemberTests
    {
        readonly DbFixture db;
        readonly DbCmdHelper_Manager manager = new DbCmdHelper_Manager(App.dbCmdHelper.DbConDataHelper);

        public AdminMemberTests(DbFixture db) { this.db = db; }

        // mUser_Make_AdminPermission 이 채우는 행: 교적 관리(A11), 재정 설정(F13), 환경 설정(S11) 만 체크
        static DataRow NewAdmin(DataTable dtMember, string id)
        {
            DataRow drAdmin = dtMember.NewRow();
            drAdmin["AM_ID"] = id;
            drAdmin["AM_PWD"] = "pw1234";
            drAdmin["AM_CM_SEQ"] = System.DBNull.Value;
            drAdmin["CM_NAME"] = "부관리자";
            drAdmin["AM_COMMENT"] = "";
            drAdmin["AM_LEVEL"] = 1011;
            drAdmin["11"] = drAdmin["1101"] = drAdmin["12"] = drAdmin["1203"] = drAdmin["15"] = drAdmin["1501"] = true;
            drAdmin["1102"] = drAdmin["1103"] = drAdmin["1201"] = drAdmin["1202"] = drAdmin["120101"] = drAdmin["120102"] = false;
            drAdmin["13"] = drAdmin["14"] = false;
            return drAdmin;
        }

        [Fact]
        public void SubAdminIsInsertedUpdatedAndDeletedWithItsPermissions()
        {
            DataTable dtMember = new DsManager().ADMIN_MEMBER;
            manager.fManager_Select(dtMember, null);
            Assert.False(manager.fManager_IsID_Select("c3admin"));

            Assert.True(manager.fManager_Insert(NewAdmin(dtMember, "c3admin")) > -1);
            Assert.True(manager.fManager_IsID_Select("c3admin"));    // 같은 아이디로 다시 등록하면 mUser_Is_UniqueID 가 막는다
            Assert.True(manager.fManager_IsPwd_Select("c3admin", CommUtility.fConvertSHA_5("pw1234")));
            Assert.Equal(0L, SettingsTests.Sql(db.ConnectionString, "select count(*) from admin_member where am_re_pwd = 'pw1234'"));

            // 수정: 목록의 행을 다시 읽고 (adminDetail_Init Mody), 비밀번호 없이 권한만 바꾼다
            dtMember.Clear();
            manager.fManager_Select(dtMember, null);
            DataRow drAdmin = dtMember.Select("AM_ID = 'c3admin'")[0];
            manager.fManager_Select(drAdmin, "c3admin");
            drAdmin["AM_PWD"] = null;
            drAdmin["1102"] = true;
            drAdmin["15"] = drAdmin["1501"] = false;
            Assert.True(manager.fManager_Update(drAdmin));

            DataRow drRead = new DsManager().ADMIN_MEMBER.Rows.Add();
            manager.fManager_Select(drRead, "c3admin");
            Assert.Equal(true, drRead["1102"]);
            Assert.Equal(false, drRead["1501"]);
            Assert.True(manager.fManager_IsPwd_Select("c3admin", CommUtility.fConvertSHA_5("pw1234")));

            // 삭제 (fManager_DeletedUpdate(id, true, true)): 관리자와 권한 행이 모두 지워진다
            Assert.Equal(1, manager.fManager_DeletedUpdate("c3admin", true, true));
            Assert.False(manager.fManager_IsID_Select("c3admin"));
            Assert.Equal(0L, SettingsTests.Sql(db.ConnectionString, "select count(*) from admin_permission where amp_am_id = 'c3admin'"));
        }

        [Fact]
        public void InsertingAnExistingIdFails()
        {
            DataTable dtMember = new DsManager().ADMIN_MEMBER;
            manager.fManager_Insert(NewAdmin(dtMember, "c3twice"));

            Assert.ThrowsAny<System.Exception>(() => manager.fManager_Insert(NewAdmin(dtMember, "c3twice")));
            Assert.Equal(14L, SettingsTests.Sql(db.ConnectionString, "select count(*) from admin_permission where amp_am_id = 'c3twice'"));
        }

        [Fact]
        public void UpdatingASubAdminAlreadyDeletedFails()
        {
            DataRow drAdmin = NewAdmin(new DsManager().ADMIN_MEMBER, "c3gone");
            manager.fManager_Insert(drAdmin);
            manager.fManager_DeletedUpdate("c3gone", true, true);

            System.Exception e = Assert.ThrowsAny<System.Exception>(() => manager.fManager_Update(drAdmin));
            Assert.Contains("관리자 입력에 실패하였습니다", e.Message);
        }

        [Fact]
        public void PermissionRowCarriesEveryKeyThePermissionInitReads()
        {
            manager.fManager_Insert(NewAdmin(new DsManager().ADMIN_MEMBER, "s10admin"));

            // mSystem_Permission_Init 처럼: 빈 DsManager 행 하나에 로그인한 부관리자를 읽는다
            DataRow rows = new DsManager().ADMIN_MEMBER.Rows.Add();
            Assert.True(manager.fManager_Select(rows, "s10admin") >= 1);

            foreach (string key in new[] { "11", "12", "15", "1101", "1203", "1501" }) Assert.True(rows[key] as bool? == true, key);
            foreach (string key in new[] { "13", "14", "1102", "1103", "1201", "1202" }) Assert.True(rows[key] as bool? == false, key);
        }
    }
}
