using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace ChurchManager.Tests
{
    // 교인관리(M1~M11)와 교적설정(C9): 화면이 부르는 DbCmdHelper 메서드를 화면이 넘기는 인자로 부른다
    [Collection(DbFixture.Name)]
    public class MemberTests
    {
        readonly DbFixture fixture;
        public MemberTests(DbFixture fixture) { this.fixture = fixture; }

        // 화면이 콤보/라디오에 쓰는 코드표 (mChristCode_Fill)
        static DataTable Codes()
        {
            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds);
            return ds.CHRIST_CODE;
        }

        static int CodeSeq(string code) { return (int)Codes().Select("CD_CODE = '" + code + "'")[0]["CD_SEQ"]; }

        // _1104.buttonAdd_Click: 그룹(CDD)에 항목을 더한다 (식별코드 칸이 없으면 그룹 코드)
        static int AddCode(int cdd, string groupCode, string text)
        {
            DataRow row = new DsUCMS().CHRIST_CODE.NewRow();
            row["CD_CODE"] = groupCode; row["CD_CDD_FK"] = cdd; row["CD_TEXT"] = text; row["CD_VALUE"] = text;
            row["CD_SORT_NO"] = 1; row["CD_USED"] = true; row["CD_DELETED"] = false; row["CD_TREE_DEPTH"] = 1;
            return App.dbCmdHelper.mChristCode_Insert(row, groupCode);
        }

        // ChristianDetailPage.mUsr_Insert_Christian: 교번 중복 확인 → 등록 → 9 인자 fChristMemberSelect 로 다시 읽기
        static DataRow Insert(string name, string code = null, string gender = null, string birthday = null, string bdayCode = "BT10010", DateTime? registered = null, Action<DataRow> more = null)
        {
            DataRow dr = new DsUCMS().CHRIST_MEMBER.NewRow();
            dr["CM_GRID_CHECKED"] = false;
            dr["CM_NAME"] = name;
            dr["CM_CODE"] = (object)code ?? DBNull.Value;
            dr["CM_GENDER"] = (object)gender ?? DBNull.Value;
            dr["CM_REGISTER_DATETIME"] = registered ?? DateTime.Now;
            if (birthday != null)
            {
                dr["CM_BIRTHDAY"] = birthday;
                dr["CM_BIRTHDAYN"] = int.Parse(birthday.Replace("-", ""));
                dr["CM_BIRTHDAY_CODE"] = CodeSeq(bdayCode);
            }
            dr["CM_AGREE_EMAIL"] = dr["CM_AGREE_SMS"] = dr["CM_IS_MANAGER"] = dr["CM_IS_DELETED"] = dr["CM_ISCHRIST"] = false;
            more?.Invoke(dr);
            if (code != null) Assert.False(App.dbCmdHelper.fChristMember_AddedCode(code));
            long seq = App.dbCmdHelper.fChristMemberInsert(dr);
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, seq, dr);
            return dr;
        }

        static DataRow Reload(DataRow dr)
        {
            DataRow r = new DsUCMS().CHRIST_MEMBER.NewRow();
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, (long)dr["CM_SEQ"], r);
            return r;
        }

        void Exec(string sql, long seq)
        {
            using (var con = new FbConnection(fixture.ConnectionString))
            {
                con.Open();
                var cmd = new FbCommand(sql, con);
                cmd.Parameters.AddWithValue("@seq", seq);
                cmd.ExecuteNonQuery();
            }
        }

        void AddOffering(long seq)
        {
            Exec("insert into finance_import (fi_seq, fi_import_type, fi_in_date, fi_amount, fi_debtor_cm_seq, fi_used, fi_deelted) values (next value for seq_finance_import, 733, '2024-03-03', 10000, @seq, 1, 0)", seq);
        }

        // mUser_Apply_Grade / mUser_Apply_Duty 가 만드는 이력 행
        static void GradeRow(DataTable dt, long seq, int grade)
        {
            DataRow r = dt.NewRow();
            r["cg_grid_checked"] = false; r["cg_sort"] = dt.Rows.Count + 1; r["cg_cm_fk"] = seq; r["cg_fk"] = grade;
            r["cg_date"] = new DateTime(2020, 5, 3); r["cg_deleted"] = false; r["cg_reg_date"] = DateTime.Now; r["cg_reg_admin"] = App.MemberLogin_ID;
            dt.Rows.Add(r);
        }

        static void DutyRow(DataTable dt, long seq, int duty)
        {
            DataRow r = dt.NewRow();
            r["cd_grid_checked"] = false; r["cd_sort"] = dt.Rows.Count + 1; r["cd_cm_fk"] = seq; r["cd_fk"] = duty;
            r["cd_deleted"] = false; r["cd_reg_date"] = DateTime.Now; r["cd_reg_admin"] = App.MemberLogin_ID;
            dt.Rows.Add(r);
        }

        [Fact]
        public void M1_SearchFiltersAndWeeklyCounters()
        {
            // 이번 주 = 2024-01-07 ~ 2024-01-13 (_1001.mUser_Summary_Select / m_Christ_Birthday_Count 가 만드는 값)
            DateTime s = new DateTime(2024, 1, 7), e = new DateTime(2024, 1, 13);
            Func<int> bdays = () => App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0107", "0113", CommUtility.fConvertLunaToKorea_MonthDay(s), CommUtility.fConvertLunaToKorea_MonthDay(e));
            int total = App.dbCmdHelper.mChrist_MaxCount(), bday = bdays();
            int registered = App.dbCmdHelper.mChrist_Count_Registed_DateFrom("1999-01-03", "1999-01-09");

            Insert("M1검색김", gender: "남", birthday: "1980-01-08", registered: new DateTime(1999, 1, 5), more: r => r["CM_GRADE_TXT"] = "M1세례");
            Insert("M1검색이", gender: "여", more: r => r["CM_GRADE_TXT"] = "M1세례");

            Assert.Equal(total + 2, App.dbCmdHelper.mChrist_MaxCount());
            Assert.Equal(bday + 1, bdays());
            Assert.Equal(registered + 1, App.dbCmdHelper.mChrist_Count_Registed_DateFrom("1999-01-03", "1999-01-09"));

            // 검색어 + 신급 + 성별 (콤보의 CD_TEXT)
            var key = new ChristListSearchKey();
            key.Data_Clear_ALL();
            key.ar_VarietySearch = "M1검색";
            key.ar_CM_GRADE.Add("M1세례");
            key.ar_CM_GENDER.Add("남");
            var ds = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M1검색김" }, ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));

            // 생일(월일) 검색: 양력, 0107~0113
            key.Data_Clear_ALL();
            key.ar_VarietySearch = "M1검색";
            key.is_A_Birthday_Search = true; key.st_A_Birthday_Type = "BT10010";
            key.date_A_Birthday_Start = "0107"; key.date_A_Birthday_End = "0113"; key.date_A_Birthday_AndOr = " and ";
            ds = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M1검색김" }, ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));
        }

        [Fact]
        public void M3_RegisterRefusesATakenCodeAndAppliesGradeAndDuty()
        {
            int grade = AddCode(10, "GR", "M3세례"), duty = AddCode(11, "DT", "M3집사");
            DataRow dr = Insert("M3등록", code: "M3-001", birthday: "1975-08-15", bdayCode: "BT10020",
                more: r => { r["CM_GRADE"] = grade; r["CM_GRADE_TXT"] = "M3세례"; r["CM_DUTY"] = duty; r["CM_DUTY_TXT"] = "M3집사"; });
            long seq = (long)dr["CM_SEQ"];

            // 수정 화면(m_Binding_Control_Mody)은 882/883 으로 양력/음력을 되살린다
            Assert.Equal("883", dr["CM_BIRTHDAY_CODE"].ToString());
            Assert.Equal("음력", dr["CM_BIRTHDAY_TYPE"]);
            Assert.True(App.dbCmdHelper.fChristMember_AddedCode("M3-001"));

            // 등록 때 고른 신급/직분을 이력에 남긴다 (mUser_Apply_Grade/Duty(false, false, seq))
            var add = new DsUCMS();
            App.MemberLogin_ID = "admin";
            GradeRow(add.CHRIST_GRADE, seq, grade);
            App.dbCmdHelper.fChristGrade_Update(add.CHRIST_GRADE, seq, null);
            DutyRow(add.CHRIST_DUTY, seq, duty);
            App.dbCmdHelper.fChristDuty_Update(add.CHRIST_DUTY, seq, null);

            var back = new DsUCMS();
            App.dbCmdHelper.fChristGrade_Select(back.CHRIST_GRADE, seq);
            App.dbCmdHelper.fChristDuty_Select(back.CHRIST_DUTY, seq);
            Assert.Equal("M3세례", back.CHRIST_GRADE.Rows.Cast<DataRow>().Single()["cg_txt"]);
            Assert.Equal("M3집사", back.CHRIST_DUTY.Rows.Cast<DataRow>().Single()["cd_txt"]);
        }

        [Fact]
        public void M4_UpdateKeepsOwnCodeRefusesAnotherAndSavesThePhoto()
        {
            DataRow a = Insert("M4갑", code: "M4-A");
            DataRow b = Insert("M4을", code: "M4-B");
            long seqB = (long)b["CM_SEQ"];

            // mUsr_Update_Christian: 자기 교번은 통과, 남의 교번은 거절
            Assert.False(App.dbCmdHelper.fChristMember_AddedCode("M4-B", seqB));
            Assert.True(App.dbCmdHelper.fChristMember_AddedCode(a["CM_CODE"].ToString(), seqB));

            b["CM_NAME"] = "M4을수정";
            b["CM_MODY_DATETIME"] = DateTime.Now;
            App.dbCmdHelper.fChristMemberUpdate(b);
            Assert.Equal("M4을수정", Reload(b)["CM_NAME"]);

            // mUser_Christ_Image_Update: 줄인 JPEG 바이트를 넣고, 사진을 지우면 비운다
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            App.dbCmdHelper.fChristMemberUpdate_Image(seqB, jpeg);
            Assert.Equal(jpeg, App.dbCmdHelper.fChristMemberSelect_Image(seqB));
            App.dbCmdHelper.fChristMemberUpdate_Image(seqB, null);
            Assert.Null(App.dbCmdHelper.fChristMemberSelect_Image(seqB));
        }

        [Fact]
        public void M5_DeleteCountsTheMembersDataAndKeepsTheOfferingByName()
        {
            long seq = (long)Insert("M5삭제")["CM_SEQ"];
            AddOffering(seq);
            Exec("insert into christ_attend_history (cah_lv_seq, cah_cm_seq, cah_accept_date, cah_chk_attend_1, cah_deleted) values (1, @seq, '2024-03-03', 1, 0)", seq);

            List<object> found = App.dbCmdHelper.fChristMember_IsInserted_Data(seq);
            Assert.Equal(new[] { true, true, false, false, true }, (List<bool>)found[0]);
            Assert.Equal(new long[] { 1, 1, 0, 0, 1 }, (List<long>)found[1]);

            Assert.Equal(1, App.dbCmdHelper.fChristMemberDelete(seq));
            Assert.False(((List<bool>)App.dbCmdHelper.fChristMember_IsInserted_Data(seq)[0])[0]);
            var ds = new DsUCMS();
            App.dbCmdHelper.mFinance_Import_Select(ds, 733, null, null);
            Assert.Contains(ds.FINANCE_IMPORT.Rows.Cast<DataRow>(), r => r["FI_ADD_VAR1"].ToString() == "M5삭제 " + seq);
        }

        [Fact]
        public void M6_CertifyAndUncertifyByCode()
        {
            DataRow coded = Insert("M6교번", code: "M6-가1");
            DataRow none = Insert("M6무교번");

            App.dbCmdHelper.fChristMember_IsChristUpdate(true, new List<string> { "M6-가1" });
            Assert.Equal(true, Reload(coded)["CM_ISCHRIST"]);

            // 교번 없는 성도는 코드로 찾을 수 없다: 그래서 화면이 "교번이 없는 성도가 있습니다" 로 막는다
            App.dbCmdHelper.fChristMember_IsChristUpdate(true, new List<string> { none["CM_CODE"].ToString() });
            Assert.Equal(false, Reload(none)["CM_ISCHRIST"]);

            App.dbCmdHelper.fChristMember_IsChristUpdate(false, new List<string> { "M6-가1" });
            Assert.Equal(false, Reload(coded)["CM_ISCHRIST"]);
        }

        [Fact]
        public void M7_FamilyAddRefusesAMemberAlreadyInAndBranchesOut()
        {
            string master = Insert("M7세대주")["CM_SEQ"].ToString();
            DataRow child = Insert("M7자녀");
            string seq = child["CM_SEQ"].ToString();

            // button_Add_Family_Click → 교인 검색 창이 돌려준 [seq, 이름, 가족키] 로 합가
            App.dbCmdHelper.fChristMember_FAMILY_ADD_UPDATE(seq, null, master, null, null, null, null);
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.fChristMember_FAMILY_ADD_UPDATE(seq, master, master, null, null, null, null));
            Assert.Contains("이미 가족에 포함되어 있는 성도입니다.", e.Message);

            // mUser_Christ_Family_Select: 가족키로 가족 목록
            var family = new DsUCMS();
            var key = new ChristListSearchKey();
            key.ar_CM_FAMILY.Add(long.Parse(master));
            App.dbCmdHelper.fChristMemberSelect(family, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M7자녀", "M7세대주" }, family.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));

            // button_Del_Family_Click: 이 성도를 분가 (관계 = FA0101), 남은 가족은 세대주 키 그대로
            string outCode = Codes().Select("CD_CODE = 'FA0101'")[0]["CD_SEQ"].ToString();
            App.dbCmdHelper.fChristMember_FAMILY_OUT_UPDATE(family.CHRIST_MEMBER, seq, outCode, null);
            DataRow back = Reload(child);
            Assert.Equal(seq, back["CM_FAMILY_MASTER_CM_SEQ"].ToString());
            Assert.Equal(outCode, back["CM_CHRIST_FAMILY_RELATION"].ToString());
            family.CHRIST_MEMBER.Clear();
            App.dbCmdHelper.fChristMemberSelect(family, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M7세대주" }, family.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));
        }

        [Fact]
        public void M8_GradeAndDutyApplyToTheMemberAndDeleteFromHistory()
        {
            int grade = AddCode(10, "GR", "M8입교"), duty = AddCode(11, "DT", "M8권사");
            DataRow member = Insert("M8신급");
            long seq = (long)member["CM_SEQ"];
            App.MemberLogin_ID = "admin";

            // button_Apply_Grade_Click / button_Apply_Duty_Click: 이력 + 교인의 현재 신급/직분
            var add = new DsUCMS();
            GradeRow(add.CHRIST_GRADE, seq, grade);
            App.dbCmdHelper.fChristGrade_Update(add.CHRIST_GRADE, seq, new ArrayList { grade, "M8입교", new DateTime(2020, 5, 3), DBNull.Value, "M8교회", DBNull.Value, "M8목사" });
            DutyRow(add.CHRIST_DUTY, seq, duty);
            App.dbCmdHelper.fChristDuty_Update(add.CHRIST_DUTY, seq, new ArrayList { duty, "M8권사", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
            DataRow dr = Reload(member);
            Assert.Equal("M8입교", dr["CM_GRADE_TXT"]);
            Assert.Equal("M8교회", dr["CM_GRADE_CHURCH"]);
            Assert.Equal("M8권사", dr["CM_DUTY_TXT"]);

            // button_Grade_del_Click: 체크한 행을 빼고 남은 이력을 다시 쓴다
            add.CHRIST_GRADE.Rows[0].Delete();
            App.dbCmdHelper.fChristGrade_Update(add.CHRIST_GRADE, seq, null);
            var back = new DsUCMS();
            App.dbCmdHelper.fChristGrade_Select(back.CHRIST_GRADE, seq);
            Assert.Empty(back.CHRIST_GRADE.Rows);

            // 없는 성도에 적용하면 실패한다
            App.dbCmdHelper.fChristMemberDelete(seq);
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.fChristGrade_Update(new DsUCMS().CHRIST_GRADE, seq, new ArrayList { grade, "M8입교", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }));
            Assert.Contains("적용에 실패하였습니다.", e.Message);
        }

        [Fact]
        public void M9_ActivityTabsSelectTheMembersRows()
        {
            long seq = (long)Insert("M9활동")["CM_SEQ"];
            AddOffering(seq);
            Exec("insert into localworship (lw_no, lw_date, lw_cm, lw_used, lw_deleted) values (90009, '2024-03-05', @seq, 1, 0)", seq);
            Exec("insert into christ_attend_history (cah_lv_seq, cah_cm_seq, cah_accept_date, cah_chk_attend_1, cah_deleted) values (1, @seq, '2024-03-03', 1, 0)", seq);

            var ds = new DsUCMS();
            App.dbCmdHelper.mLocalWorShip_Select(ds, new ArrayList { seq.ToString() }, new ArrayList { "2024" });
            App.dbCmdHelper.mChrist_Attend_StatisticWeeks(ds, seq.ToString(), "2024");
            App.dbCmdHelper.mFinance_Import_Select(ds, 733, new ArrayList { seq.ToString() }, null);

            Assert.Single(ds.LOCALWORSHIP.Rows);
            Assert.Single(ds.EX_SUMMARY_ATTEND.Rows.Cast<DataRow>(), r => r["ATTED_1"].ToString() == "○");
            Assert.Equal(10000m, Convert.ToDecimal(ds.FINANCE_IMPORT.Rows.Cast<DataRow>().Single()["FI_AMOUNT"]));

            var other = new DsUCMS();
            App.dbCmdHelper.mLocalWorShip_Select(other, new ArrayList { seq.ToString() }, new ArrayList { "2023" });
            Assert.Empty(other.LOCALWORSHIP.Rows);
        }

        [Fact]
        public void M11_PickerFindsByTextAndMatchesGenderByCodeValue()
        {
            Insert("M11피커", gender: "여");

            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds);
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.AllFilter, "M11피커", false, 0, 0);
            DataRow picked = ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Single();

            // mFill_LocalWorShip_Member: 성별 콤보(그룹 1)의 CD_VALUE 로 CM_GENDER 를 찾는다
            var genders = new DataView(ds.CHRIST_CODE, "CD_CDD_FK = 1", "CD_SORT_NO", DataViewRowState.CurrentRows);
            Assert.Equal("여", genders.Cast<DataRowView>().Single(v => v["CD_VALUE"].ToString() == picked["CM_GENDER"].ToString())["CD_TEXT"]);
        }

        [Fact]
        public void C9_CodeTableAddUpdateToggleSortDelete()
        {
            // 교적설정 > 관계정보 > 가족관계(7): 항목 추가/삭제/정렬이 되는 그룹
            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds, false);
            DataRow define = ds.CHRIST_CODE_DEFINE.Select("CDD_SEQ = 7")[0];
            int first = AddCode(7, define["CDD_CODE"].ToString(), "C9형"), second = AddCode(7, "FA", "C9동생");
            ds.CHRIST_CODE.Clear();
            App.dbCmdHelper.mChristCodeData_Fill(ds, false);
            Func<int, DataRow> row = seq => ds.CHRIST_CODE.Select("CD_SEQ = " + seq)[0];
            Assert.Equal("FA", row(first)["CD_CODE"]);

            App.dbCmdHelper.mChristCode_Update(row(first), first, null, null, "C9형님", "C9형님", null, null);
            App.dbCmdHelper.mChristCode_Update(row(first), first, null, null, null, null, null, !(bool)row(first)["CD_USED"]);
            row(second)["CD_SORT_NO"] = 2;
            App.dbCmdHelper.mChristCode_SortUpdate(row(first), row(second));

            Assert.Empty(Codes().Select("CD_SEQ = " + first));                 // 미사용은 화면 콤보에서 빠진다
            var again = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(again, false);
            DataRow changed = again.CHRIST_CODE.Select("CD_SEQ = " + first)[0];
            Assert.Equal("C9형님", changed["CD_TEXT"]);
            Assert.Equal(2, changed["CD_SORT_NO"]);
            Assert.Equal(1, again.CHRIST_CODE.Select("CD_SEQ = " + second)[0]["CD_SORT_NO"]);

            Assert.Equal(1, App.dbCmdHelper.mChristCode_Delete(ds.CHRIST_CODE, second, (bool)define["CCD_CAN_PDELETE"]));
            again = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(again, false);
            Assert.Empty(again.CHRIST_CODE.Select("CD_SEQ = " + second));
        }

        [Fact]
        public void C9_CodeChecksRefuseMissingGroupGoneRowAndNoSortPartner()
        {
            DataRow noGroup = new DsUCMS().CHRIST_CODE.NewRow();
            noGroup["CD_TEXT"] = "C9그룹없음";
            Assert.Contains("부모 FK가 없습니다.", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_Insert(noGroup, "FA")).Message);

            int seq = AddCode(7, "FA", "C9지울것");
            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds, false);
            DataRow row = ds.CHRIST_CODE.Select("CD_SEQ = " + seq)[0];
            App.dbCmdHelper.mChristCode_Delete(ds.CHRIST_CODE, seq, true);
            Assert.Contains("수정되지 않았습니다", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_Update(row, seq, null, null, "C9다시", null, null, null)).Message);
            Assert.Contains("순서를 변경할수 없습니다.", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_SortUpdate(row, null)).Message);
        }
    }
}
