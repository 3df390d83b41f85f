/*
 * These tests call App.dbCmdHelper member and code-table methods with the arguments the screens
 * pass. Insert starts a CHRIST_MEMBER row with every column the page touches set to DBNull,
 * applies the caller's values, checks that the member code is free, inserts the row and reads the
 * stored row back into the same DataRow. Reload reads a fresh copy by CM_SEQ. Exec uses its own
 * Firebird connection to seed offering, attendance and local-worship rows directly. Names and
 * texts carry per-test prefixes, so text searches in the shared database match only that test's
 * rows. The history helpers copy App.MemberLogin_ID, so tests set it before using them.
 */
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
    // 교인관리와 교적설정: 화면이 부르는 DbCmdHelper 메서드를 화면이 넘기는 인자로 부른다
    [Collection(DbFixture.Name)]
    public class MemberTests
    {
        /// <summary>
        /// The injected fixture is used only for its connection string in Exec.
        /// </summary>
        readonly DbFixture fixture;
        public MemberTests(DbFixture fixture) { this.fixture = fixture; }

        // 화면이 콤보/라디오에 쓰는 코드표 (mChristCode_Fill)
        static DataTable Codes()
        {
            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds);
            return ds.CHRIST_CODE;
        }

        /// <summary>
        /// This refills the code table on every call and takes the first row with that CD_CODE. The
        /// code is pasted into the filter text, and indexing [0] throws when no row matches.
        /// </summary>
        static DataRow Code(string code) { return Codes().Select("CD_CODE = '" + code + "'")[0]; }

        // _1104.buttonAdd_Click: 그룹(CDD)에 항목을 더한다 (식별코드 칸이 없으면 그룹 코드)
        static int AddCode(int cdd, string groupCode, string text)
        {
            // CD_VALUE gets the same text as CD_TEXT, and new items start at sort 1, used and not
            // deleted. The method returns the key the insert produces.
            DataRow row = new DsUCMS().CHRIST_CODE.NewRow();
            row["CD_CODE"] = groupCode; row["CD_CDD_FK"] = cdd; row["CD_TEXT"] = text; row["CD_VALUE"] = text;
            row["CD_SORT_NO"] = 1; row["CD_USED"] = true; row["CD_DELETED"] = false; row["CD_TREE_DEPTH"] = 1;
            return App.dbCmdHelper.mChristCode_Insert(row, groupCode);
        }

        // ChristianDetailPage 의 mUsr_Insert_Christian 과 mUsr_Update_Christian 이 늘 비우는 칸
        const string PageNulls =
            "CM_NAME_FAST CM_NAME_LAST CM_PHOTO_ID_NAME CM_PHOTO_ID_PATH CM_PHOTO_SUB_NAME CM_PHOTO_SUB_PATH CM_HAVE_CAR CM_EDU_YEAR CM_EDU_MONTH " +
            "CM_EDU_DATE CM_EDU_SPECIALTY CM_REGSTER_REASON CM_REGSTER_REASON_ID CM_REGSTER_GUIDE_NAME CM_REGSTER_GUIDE_ID CM_PREVIOUS_CHURCH_NAME " +
            "CM_PREVIOUS_CHURCH_ID CM_CHRIST_CAREER CM_CHRIST_CAREER_ID CM_CHRIST_CAREER_YEAR CM_CHRIST_CAREER_MONTH CM_JOB_DUTY CM_JOB_DUTY_TXT " +
            "CM_JOB_COMPANY_NAME CM_JOB_MEMO CM_JOB_EMAIL_ID CM_JOB_EMAIL_DOMAIN CM_JOB_POST_NO_F CM_JOB_POST_NO_L CM_JOB_STREET CM_STATUS_TXT CM_STATUS " +
            "CM_GIFT_TXT CM_GIFT CM_MANAGE_PASTOR CM_MANAGE_PASTOR_ID CM_DUTY_CHURCH_ID CM_DUTY_CHRIST_ID CM_GRADE_CHURCH_ID CM_GRADE_CHRIST_ID " +
            "CM_CHRIST_FAMILY_RELATION CM_BANABA_NAME CM_BANABA_CM_ID CM_ADD_INT1 CM_ADD_INT2 CM_ADD_INT3 CM_ADD_INT4 CM_ADD_VAR5 CM_ADD_VAR6 CM_ADD_VAR7 " +
            "CM_ADD_VAR8 CM_ADD_TEXT1 CM_ADD_BINARY CM_ADD_BIG1 CM_ADD_BIG2 CM_ADD_DAE1 CM_ADD_DAE2 CM_ADD_DAS1 CM_ADD_DAS2 CM_ADD_BOL1 CM_ADD_BOL2 CM_ADD_BOL3";

        // 두 메서드가 입력칸에서 채우는 칸 (빈 칸은 DBNull) 을 모두 채운 값: 등록하고 수정한 뒤 그대로 읽혀야 한다
        static Dictionary<string, object> AllInputs() => new Dictionary<string, object>
        {
            ["CM_GENDER"] = "여", ["CM_TEL_NO"] = "02-555-0101", ["CM_HP_NO_F"] = "010", ["CM_HP_NO_M"] = "5555", ["CM_HP_NO_L"] = "0101",
            ["CM_POST_ZONECODE"] = "06236", ["CM_POST_NO_F"] = "135", ["CM_POST_NO_L"] = "080", ["CM_ADDRESS"] = "서울 강남구 테헤란로 1",
            ["CM_ADDRESS_BUNJI"] = "역삼동 1", ["CM_STREET"] = "101호", ["CM_EMAIL_ID"] = "cm", ["CM_EMAIL_DOMAIN"] = "example.com", ["CM_MEMO"] = "메모",
            ["CM_ADD_VAR4"] = "HT010", ["CM_RESIDENCE_TYPE"] = "내국인", ["CM_RESIDENCE_TYPE_CODE"] = 1, ["CM_HAVE_CAR_NUMBER"] = "12가3456",
            ["CM_HAVE_CAR_TYPE"] = 2, ["CM_MARRIED"] = "기혼", ["CM_MARRED_DATE"] = new DateTime(2000, 5, 6), ["CM_ADD_VAR3"] = "병중", ["CM_EDU"] = 3,
            ["CM_EDU_TXT"] = "대졸", ["CM_EDU_SCHOOL_NAME"] = "한국대", ["CM_JOB_TYPE"] = 4, ["CM_JOB_TYPE_TXT"] = "회사원", ["CM_JOB_TEL_NO"] = "02-555-0202",
            ["CM_JOB_ADDRESS"] = "서울 중구", ["CM_TYPE"] = 5, ["CM_TYPE_TXT"] = "등록교인", ["CM_TYPE_SUB"] = 6, ["CM_TYPE_SUB_TXT"] = "1교구",
            ["CM_DUTY"] = 7, ["CM_DUTY_TXT"] = "집사", ["CM_POSITION"] = 8, ["CM_POSITION_TXT"] = "구역장", ["CM_DUTY_DATE"] = new DateTime(2010, 1, 3),
            ["CM_DUTY_CHURCH"] = "본교회", ["CM_DUTY_CHRIST"] = "담임목사", ["CM_GRADE"] = 9, ["CM_GRADE_TXT"] = "세례", ["CM_GRADE_DATE"] = new DateTime(1990, 4, 1),
            ["CM_GRADE_CHURCH"] = "옛교회", ["CM_GRADE_CHRIST"] = "옛목사", ["CM_CHRIST_HOLD_NAME"] = "세대주", ["CM_CHRIST_HOLD_CODE"] = 1L,
            ["CM_CHRIST_FAMILY_RELATION_TXT"] = "본인", ["CM_FAMILY_PARTHER_CM_SEQ"] = 1, ["CM_FAMILY_PARTHER_CM_NAME"] = "배우자", ["CM_ADD_VAR1"] = "추가1",
            ["CM_ADD_VAR2"] = "추가2", ["CM_AGREE_SMS"] = true, ["CM_ISCHRIST"] = true,
        };

        /// <summary>
        /// Values are compared by their ToString text, so an int input matches a long column. A
        /// failing key reports its name and the stored value.
        /// </summary>
        static void AssertInputs(Dictionary<string, object> inputs, DataRow dr)
        {
            foreach (var kv in inputs) Assert.True(kv.Value.ToString() == dr[kv.Key].ToString(), kv.Key + ": " + dr[kv.Key]);
        }

        // ChristianDetailPage.mUsr_Insert_Christian: 화면이 채우는 칸을 모두 쓴 행 → 교번 중복 확인 → 등록 → 9 인자 fChristMemberSelect 로 다시 읽기
        static DataRow Insert(string name, string code = null, string gender = null, string birthday = null, string bdayCode = "BT10010", DateTime? registered = null, Action<DataRow> more = null)
        {
            DataRow dr = new DsUCMS().CHRIST_MEMBER.NewRow();
            // Every column the page writes is cleared first, including all AllInputs keys, so any
            // input a test leaves unset is stored as DBNull rather than a column default.
            foreach (string c in ("CM_SEQ CM_MODY_DATETIME CM_FAMILY_MASTER_CM_SEQ " + PageNulls + " " + string.Join(" ", AllInputs().Keys)).Split(' ')) dr[c] = DBNull.Value;
            dr["CM_GRID_CHECKED"] = false;
            dr["CM_NAME"] = name;
            // The cast to object lets ?? choose between a string and DBNull.
            dr["CM_CODE"] = (object)code ?? DBNull.Value;
            dr["CM_GENDER"] = (object)gender ?? DBNull.Value;
            dr["CM_REGISTER_DATETIME"] = registered ?? DateTime.Now;
            if (birthday != null)
            {
                dr["CM_BIRTHDAY"] = birthday;
                // Dashes are removed for the numeric birthday, so "1980-01-08" becomes 19800108.
                dr["CM_BIRTHDAYN"] = int.Parse(birthday.Replace("-", ""));
                dr["CM_BIRTHDAY_CODE"] = Code(bdayCode)["CD_SEQ"];
                dr["CM_BIRTHDAY_TYPE"] = Code(bdayCode)["CD_TEXT"];
            }
            // These five flags default to false before `more` runs, so a caller's value, such as
            // AllInputs' true for CM_AGREE_SMS, wins.
            dr["CM_AGREE_EMAIL"] = dr["CM_AGREE_SMS"] = dr["CM_IS_MANAGER"] = dr["CM_IS_DELETED"] = dr["CM_ISCHRIST"] = false;
            more?.Invoke(dr);
            // The duplicate-code check runs only when a code is given, and the code must not be
            // taken yet.
            if (code != null) Assert.False(App.dbCmdHelper.fChristMember_AddedCode(code));
            long seq = App.dbCmdHelper.fChristMemberInsert(dr);
            // The stored row is read back into dr itself, so the returned row carries the new
            // CM_SEQ and the database's values.
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, seq, dr);
            return dr;
        }

        static DataRow Reload(DataRow dr)
        {
            DataRow r = new DsUCMS().CHRIST_MEMBER.NewRow();
            // The cast requires CM_SEQ to be held as a long.
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, (long)dr["CM_SEQ"], r);
            return r;
        }

        void Exec(string sql, long seq)
        {
            // Each call opens and disposes its own connection, and @seq is the only parameter
            // bound.
            using (var con = new FbConnection(fixture.ConnectionString))
            {
                con.Open();
                var cmd = new FbCommand(sql, con);
                cmd.Parameters.AddWithValue("@seq", seq);
                cmd.ExecuteNonQuery();
            }
        }

        void AddOffering(long seq, string date = "2024-03-03")
        {
            // The date is spliced into the SQL text. Every seeded offering is 10000 with import
            // type 733, which later tests filter and assert on.
            Exec("insert into finance_import (fi_seq, fi_import_type, fi_in_date, fi_amount, fi_debtor_cm_seq, fi_used, fi_deelted) values (next value for seq_finance_import, 733, '" + date + "', 10000, @seq, 1, 0)", seq);
        }

        // mUser_Apply_Grade / mUser_Apply_Duty 가 만드는 이력 행
        static void GradeRow(DataTable dt, long seq, int grade)
        {
            DataRow r = dt.NewRow();
            // cg_sort is the row count plus one, so history rows are numbered 1, 2, … in the order
            // added.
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
        public void SearchFiltersAndWeeklyCounters()
        {
            // 이번 주 = 2024-01-07 ~ 2024-01-13 (_1001.mUser_Summary_Select / m_Christ_Birthday_Count 가 만드는 값)
            DateTime s = new DateTime(2024, 1, 7), e = new DateTime(2024, 1, 13);
            // The lambda re-counts birthdays from 0107 to 0113, passing both the solar month-days
            // and the values converted from the week's start and end dates.
            Func<int> bdays = () => App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor("0107", "0113", CommUtility.fConvertLunaToKorea_MonthDay(s), CommUtility.fConvertLunaToKorea_MonthDay(e));
            // The counts are taken before inserting because the database is shared; the asserts
            // below compare differences, not absolute numbers.
            int total = App.dbCmdHelper.mChrist_MaxCount(), bday = bdays();
            int registered = App.dbCmdHelper.mChrist_Count_Registed_DateFrom("1999-01-03", "1999-01-09");

            // The birthday 0108 lies in 0107 to 0113, and the registration date 1999-01-05 lies in
            // 1999-01-03 to 1999-01-09.
            Insert("M1검색김", gender: "남", birthday: "1980-01-08", registered: new DateTime(1999, 1, 5), more: r =>
            {
                r["CM_GRADE_TXT"] = "M1세례"; r["CM_HP_NO_F"] = "010"; r["CM_HP_NO_M"] = "1234"; r["CM_HP_NO_L"] = "5678"; r["CM_EMAIL_ID"] = "m1"; r["CM_EMAIL_DOMAIN"] = "example.com";
            });
            Insert("M1검색이", gender: "여", more: r => r["CM_GRADE_TXT"] = "M1세례");

            // Both inserted members count, but only 김 has a birthday and a registration date in
            // the checked ranges.
            Assert.Equal(total + 2, App.dbCmdHelper.mChrist_MaxCount());
            Assert.Equal(bday + 1, bdays());
            Assert.Equal(registered + 1, App.dbCmdHelper.mChrist_Count_Registed_DateFrom("1999-01-03", "1999-01-09"));

            // 검색어 + 신급 + 성별 (콤보의 CD_TEXT)
            var key = new ChristListSearchKey();
            // The key is reset before each search so filters from the previous search don't carry
            // over.
            key.Data_Clear_ALL();
            key.ar_VarietySearch = "M1검색";
            key.ar_CM_GRADE.Add("M1세례");
            key.ar_CM_GENDER.Add("남");
            var ds = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            // Both members match the name text and the grade, but only 김 is male.
            Assert.Equal(new[] { "M1검색김" }, ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));
            // 목록(과 엑셀)의 휴대폰, 이메일 칸
            Assert.Equal("010-1234-5678", ds.CHRIST_MEMBER.Rows[0]["CM_HPNO"]);
            Assert.Equal("m1@example.com", ds.CHRIST_MEMBER.Rows[0]["CM_EMAIL"]);

            // 생일(월일) 검색: 양력, 0107~0113
            key.Data_Clear_ALL();
            key.ar_VarietySearch = "M1검색";
            key.is_A_Birthday_Search = true; key.st_A_Birthday_Type = "BT10010";
            key.date_A_Birthday_Start = "0107"; key.date_A_Birthday_End = "0113"; key.date_A_Birthday_AndOr = " and ";
            ds = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            // 이 has no birthday, so only 김 matches the day range.
            Assert.Equal(new[] { "M1검색김" }, ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));

            // 세례 후 지난 개월만: 등록일 조건은 따로
            Insert("M1검색박", more: r => r["CM_GRADE_DATE"] = new DateTime(2000, 1, 1));
            key.Data_Clear_ALL();
            key.ar_VarietySearch = "M1검색";
            key.st_GRADE_OVER_Month = "12";
            ds = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M1검색박" }, ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));
        }

        [Fact]
        public void RegisterRefusesATakenCodeAndAppliesGradeAndDuty()
        {
            // This adds a new item to group 10 and to group 11 and keeps the keys they return.
            int grade = AddCode(10, "GR", "M3세례"), duty = AddCode(11, "DT", "M3집사");
            var inputs = AllInputs();
            inputs["CM_GRADE"] = grade; inputs["CM_GRADE_TXT"] = "M3세례"; inputs["CM_DUTY"] = duty; inputs["CM_DUTY_TXT"] = "M3집사";
            // The full input set is written over Insert's defaults, and the birthday is stored
            // with the BT10020 code.
            DataRow dr = Insert("M3등록", code: "M3-001", birthday: "1975-08-15", bdayCode: "BT10020", more: r => { foreach (var kv in inputs) r[kv.Key] = kv.Value; });
            long seq = (long)dr["CM_SEQ"];
            // Every input must survive the insert and a fresh read.
            AssertInputs(inputs, Reload(dr));

            // 수정 화면(m_Binding_Control_Mody)은 882/883 으로 양력/음력을 되살린다
            Assert.Equal("883", dr["CM_BIRTHDAY_CODE"].ToString());
            Assert.Equal("음력", dr["CM_BIRTHDAY_TYPE"]);
            // After the insert the code counts as taken.
            Assert.True(App.dbCmdHelper.fChristMember_AddedCode("M3-001"));

            // 등록 때 고른 신급/직분을 이력에 남긴다 (mUser_Apply_Grade/Duty(false, false, seq))
            var add = new DsUCMS();
            App.MemberLogin_ID = "admin";
            GradeRow(add.CHRIST_GRADE, seq, grade);
            // With null as the third argument, only the history row is checked here.
            App.dbCmdHelper.fChristGrade_Update(add.CHRIST_GRADE, seq, null);
            DutyRow(add.CHRIST_DUTY, seq, duty);
            App.dbCmdHelper.fChristDuty_Update(add.CHRIST_DUTY, seq, null);

            var back = new DsUCMS();
            App.dbCmdHelper.fChristGrade_Select(back.CHRIST_GRADE, seq);
            App.dbCmdHelper.fChristDuty_Select(back.CHRIST_DUTY, seq);
            // Single() also proves that exactly one history row exists. The text columns come back
            // from the item keys that were stored.
            Assert.Equal("M3세례", back.CHRIST_GRADE.Rows.Cast<DataRow>().Single()["cg_txt"]);
            Assert.Equal("M3집사", back.CHRIST_DUTY.Rows.Cast<DataRow>().Single()["cd_txt"]);
        }

        [Fact]
        public void UpdateKeepsOwnCodeRefusesAnotherAndSavesThePhoto()
        {
            DataRow a = Insert("M4갑", code: "M4-A");
            var inputs = AllInputs();
            DataRow b = Insert("M4을", code: "M4-B", more: r => { foreach (var kv in inputs) r[kv.Key] = kv.Value; });
            long seqB = (long)b["CM_SEQ"];

            // mUsr_Update_Christian: 자기 교번은 통과, 남의 교번은 거절
            Assert.False(App.dbCmdHelper.fChristMember_AddedCode("M4-B", seqB));
            // Another member's code is still reported as taken.
            Assert.True(App.dbCmdHelper.fChristMember_AddedCode(a["CM_CODE"].ToString(), seqB));

            // 화면은 읽어 둔 값을 다시 쓰고 늘 비우는 칸, 수정일시, 고친 칸을 써서 저장한다
            foreach (string c in PageNulls.Split(' ')) b[c] = DBNull.Value;
            b["CM_MODY_DATETIME"] = DateTime.Now;
            b["CM_NAME"] = "M4을수정";
            // The chained assignment keeps the expected inputs in step with the edit.
            b["CM_HP_NO_L"] = inputs["CM_HP_NO_L"] = "9999";
            App.dbCmdHelper.fChristMemberUpdate(b);
            DataRow back = Reload(b);
            Assert.Equal("M4을수정", back["CM_NAME"]);
            AssertInputs(inputs, back);

            // mUser_Christ_Image_Update: 줄인 JPEG 바이트를 넣고, 사진을 지우면 비운다
            byte[] jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };
            App.dbCmdHelper.fChristMemberUpdate_Image(seqB, jpeg);
            Assert.Equal(jpeg, App.dbCmdHelper.fChristMemberSelect_Image(seqB));
            // Saving null clears the photo, so reading it returns null.
            App.dbCmdHelper.fChristMemberUpdate_Image(seqB, null);
            Assert.Null(App.dbCmdHelper.fChristMemberSelect_Image(seqB));
        }

        [Fact]
        public void DeleteCountsTheMembersDataAndKeepsTheOfferingByName()
        {
            long seq = (long)Insert("M5삭제")["CM_SEQ"];
            AddOffering(seq);
            Exec("insert into christ_attend_history (cah_lv_seq, cah_cm_seq, cah_accept_date, cah_chk_attend_1, cah_deleted) values (1, @seq, '2024-03-03', 1, 0)", seq);

            // The result holds two parallel five-entry lists: flags, and row counts matching those
            // flags.
            List<object> found = App.dbCmdHelper.fChristMember_IsInserted_Data(seq);
            Assert.Equal(new[] { true, true, false, false, true }, (List<bool>)found[0]);
            Assert.Equal(new long[] { 1, 1, 0, 0, 1 }, (List<long>)found[1]);

            // The delete reports one member row removed, and afterwards the first flag is false.
            Assert.Equal(1, App.dbCmdHelper.fChristMemberDelete(seq));
            Assert.False(((List<bool>)App.dbCmdHelper.fChristMember_IsInserted_Data(seq)[0])[0]);
            var ds = new DsUCMS();
            App.dbCmdHelper.mFinance_Import_Select(ds, 733, null, null);
            // The offering stays after the member is gone and now carries the name, a space and
            // the old key, for example "M5삭제 123".
            Assert.Contains(ds.FINANCE_IMPORT.Rows.Cast<DataRow>(), r => r["FI_ADD_VAR1"].ToString() == "M5삭제 " + seq);
        }

        [Fact]
        public void CertifyAndUncertifyByCode()
        {
            DataRow coded = Insert("M6교번", code: "M6-가1");
            DataRow none = Insert("M6무교번");

            // Members are certified by their member codes, and the second call below shows a
            // member without a code is never reached.
            App.dbCmdHelper.fChristMember_IsChristUpdate(true, new List<string> { "M6-가1" });
            Assert.Equal(true, Reload(coded)["CM_ISCHRIST"]);

            // 교번 없는 성도는 코드로 찾을 수 없다: 그래서 화면이 "교번이 없는 성도가 있습니다" 로 막는다
            App.dbCmdHelper.fChristMember_IsChristUpdate(true, new List<string> { none["CM_CODE"].ToString() });
            Assert.Equal(false, Reload(none)["CM_ISCHRIST"]);

            // Passing false clears the certification again.
            App.dbCmdHelper.fChristMember_IsChristUpdate(false, new List<string> { "M6-가1" });
            Assert.Equal(false, Reload(coded)["CM_ISCHRIST"]);
        }

        [Fact]
        public void FamilyAddRefusesAMemberAlreadyInAndBranchesOut()
        {
            DataRow head = Insert("M7세대주", more: r => { r["CM_TEL_NO"] = "02-777-0707"; r["CM_ADDRESS"] = "M7주소"; });
            string master = head["CM_SEQ"].ToString();
            DataRow child = Insert("M7자녀");
            string seq = child["CM_SEQ"].ToString();

            // button_Add_Family_Click → 교인 검색 창이 돌려준 [seq, 이름, 가족키] 로 합가
            App.dbCmdHelper.fChristMember_FAMILY_ADD_UPDATE(seq, null, master, null, null, null, null);
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.fChristMember_FAMILY_ADD_UPDATE(seq, master, master, null, null, null, null));
            Assert.Contains("이미 가족에 포함되어 있는 성도입니다.", e.Message);

            // mUser_Christ_Family_Select: 가족키로 가족 목록
            var family = new DsUCMS();
            var key = new ChristListSearchKey();
            // The family key is the head's CM_SEQ.
            key.ar_CM_FAMILY.Add(long.Parse(master));
            App.dbCmdHelper.fChristMemberSelect(family, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M7자녀", "M7세대주" }, family.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));

            // button_Del_Family_Click: 이 성도를 분가 (관계 = FA0101), 남은 가족은 세대주 키 그대로
            string outCode = Codes().Select("CD_CODE = 'FA0101'")[0]["CD_SEQ"].ToString();
            App.dbCmdHelper.fChristMember_FAMILY_OUT_UPDATE(family.CHRIST_MEMBER, seq, outCode, null);
            DataRow back = Reload(child);
            // After leaving, the child becomes its own family master, and the head's family lists
            // only the head.
            Assert.Equal(seq, back["CM_FAMILY_MASTER_CM_SEQ"].ToString());
            Assert.Equal(outCode, back["CM_CHRIST_FAMILY_RELATION"].ToString());
            family.CHRIST_MEMBER.Clear();
            App.dbCmdHelper.fChristMemberSelect(family, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M7세대주" }, family.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));

            // button_Christ_FamilyAdd_Click: 세대주의 가족키와 전화, 주소를 채운 등록 화면에서 새 가족을 등록
            Insert("M7새가족", more: r => { r["CM_FAMILY_MASTER_CM_SEQ"] = head["CM_SEQ"]; r["CM_TEL_NO"] = head["CM_TEL_NO"]; r["CM_ADDRESS"] = head["CM_ADDRESS"]; });
            family.CHRIST_MEMBER.Clear();
            App.dbCmdHelper.fChristMemberSelect(family, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, key);
            Assert.Equal(new[] { "M7새가족", "M7세대주" }, family.CHRIST_MEMBER.Rows.Cast<DataRow>().Select(r => r["CM_NAME"]));
            // The new member is first in the list and carries the copied address.
            Assert.Equal("M7주소", family.CHRIST_MEMBER.Rows[0]["CM_ADDRESS"]);
        }

        [Fact]
        public void GradeAndDutyApplyToTheMemberAndDeleteFromHistory()
        {
            int grade = AddCode(10, "GR", "M8입교"), duty = AddCode(11, "DT", "M8권사");
            DataRow member = Insert("M8신급");
            long seq = (long)member["CM_SEQ"];
            App.MemberLogin_ID = "admin";

            // button_Apply_Grade_Click / button_Apply_Duty_Click: 이력 + 교인의 현재 신급/직분
            var add = new DsUCMS();
            GradeRow(add.CHRIST_GRADE, seq, grade);
            // Passing a value list also sets the member's current grade, and the reload below
            // shows the text and church taken from that list.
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
        public void ActivityTabsSelectTheMembersRows()
        {
            long seq = (long)Insert("M9활동")["CM_SEQ"];
            AddOffering(seq);
            // This offering is dated in 2023, outside the 2024 range, so only one offering is
            // found.
            AddOffering(seq, "2023-12-31");
            Exec("insert into localworship (lw_no, lw_date, lw_cm, lw_used, lw_deleted) values (90009, '2024-03-05', @seq, 1, 0)", seq);
            // seq * 10 is another member's key whose digits contain this one, for example 7 and
            // 70; Single() below proves that row is not matched.
            Exec("insert into localworship (lw_no, lw_date, lw_cm, lw_used, lw_deleted) values (90019, '2024-03-06', @seq, 1, 0)", seq * 10);   // 번호에 이 성도 번호가 든 다른 성도
            Exec("insert into christ_attend_history (cah_lv_seq, cah_cm_seq, cah_accept_date, cah_chk_attend_1, cah_deleted) values (1, @seq, '2024-03-03', 1, 0)", seq);

            var ds = new DsUCMS();
            App.dbCmdHelper.mLocalWorShip_Select(ds, new ArrayList { seq.ToString() }, new ArrayList { "2024" });
            // This fills EX_SUMMARY_ATTEND for the member in 2024, and exactly one row must show
            // the ○ mark.
            App.dbCmdHelper.mChrist_Attend_StatisticWeeks(ds, seq.ToString(), "2024");
            App.dbCmdHelper.mFinance_Import_Select(ds, null, "2024-01-01", "2024-12-31", 733, new ArrayList { seq.ToString() }, null);   // 헌금 탭: 고른 해

            Assert.Single(ds.LOCALWORSHIP.Rows);
            Assert.Single(ds.EX_SUMMARY_ATTEND.Rows.Cast<DataRow>(), r => r["ATTED_1"].ToString() == "○");
            Assert.Equal(10000m, Convert.ToDecimal(ds.FINANCE_IMPORT.Rows.Cast<DataRow>().Single()["FI_AMOUNT"]));

            var other = new DsUCMS();
            // With only 2023 asked for, neither worship row is returned.
            App.dbCmdHelper.mLocalWorShip_Select(other, new ArrayList { seq.ToString() }, new ArrayList { "2023" });
            Assert.Empty(other.LOCALWORSHIP.Rows);
        }

        [Fact]
        public void PickerFindsByTextAndMatchesGenderByCodeValue()
        {
            Insert("M11피커", gender: "여", more: r => { r["CM_HP_NO_F"] = "011"; r["CM_HP_NO_M"] = "222"; r["CM_HP_NO_L"] = "3333"; });

            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds);
            // This overload searches by name text with AllFilter.
            App.dbCmdHelper.fChristMemberSelect(ds, ChristMemberFilter.AllFilter, "M11피커", false, 0, 0);
            DataRow picked = ds.CHRIST_MEMBER.Rows.Cast<DataRow>().Single();
            // This picker column, CM_HP_NO, is distinct from the list's CM_HPNO, and it also joins
            // the phone parts with dashes.
            Assert.Equal("011-222-3333", picked["CM_HP_NO"]);

            // mFill_LocalWorShip_Member: 성별 콤보(그룹 1)의 CD_VALUE 로 CM_GENDER 를 찾는다
            var genders = new DataView(ds.CHRIST_CODE, "CD_CDD_FK = 1", "CD_SORT_NO", DataViewRowState.CurrentRows);
            // The member's gender value must match exactly one code row, and that row's text is 여.
            Assert.Equal("여", genders.Cast<DataRowView>().Single(v => v["CD_VALUE"].ToString() == picked["CM_GENDER"].ToString())["CD_TEXT"]);
        }

        [Fact]
        public void CodeTableAddUpdateToggleSortDelete()
        {
            // 교적설정 > 관계정보 > 가족관계(7): 항목 추가/삭제/정렬이 되는 그룹
            var ds = new DsUCMS();
            // Calling with false also fills CHRIST_CODE_DEFINE, which supplies the group's code
            // and delete flag.
            App.dbCmdHelper.mChristCode_Fill(ds, false);
            DataRow define = ds.CHRIST_CODE_DEFINE.Select("CDD_SEQ = 7")[0];
            // The first item uses the group's own code and the second uses "FA", and the first
            // item stores "FA"; both carry the group 7 code.
            int first = AddCode(7, define["CDD_CODE"].ToString(), "C9형"), second = AddCode(7, "FA", "C9동생");
            ds.CHRIST_CODE.Clear();
            App.dbCmdHelper.mChristCodeData_Fill(ds, false);
            // The lambda re-selects from ds each time, so it returns the locally loaded row, not a
            // fresh read.
            Func<int, DataRow> row = seq => ds.CHRIST_CODE.Select("CD_SEQ = " + seq)[0];
            Assert.Equal("FA", row(first)["CD_CODE"]);

            App.dbCmdHelper.mChristCode_Update(row(first), first, null, null, "C9형님", "C9형님", null, null);
            // AddCode stored CD_USED as true, so this flips the item to unused.
            App.dbCmdHelper.mChristCode_Update(row(first), first, null, null, null, null, null, !(bool)row(first)["CD_USED"]);
            row(second)["CD_SORT_NO"] = 2;
            // The second item is given sort 2 locally, then the pair is saved; the read-back shows
            // the first at 2 and the second at 1.
            App.dbCmdHelper.mChristCode_SortUpdate(row(first), row(second));

            // The default fill leaves unused items out, so the disabled item no longer appears.
            Assert.Empty(Codes().Select("CD_SEQ = " + first));                 // 미사용은 화면 콤보에서 빠진다
            var again = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(again, false);
            DataRow changed = again.CHRIST_CODE.Select("CD_SEQ = " + first)[0];
            Assert.Equal("C9형님", changed["CD_TEXT"]);
            Assert.Equal(2, changed["CD_SORT_NO"]);
            Assert.Equal(1, again.CHRIST_CODE.Select("CD_SEQ = " + second)[0]["CD_SORT_NO"]);

            // The delete passes the group's delete flag and reports one row removed.
            Assert.Equal(1, App.dbCmdHelper.mChristCode_Delete(ds.CHRIST_CODE, second, (bool)define["CCD_CAN_PDELETE"]));
            again = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(again, false);
            Assert.Empty(again.CHRIST_CODE.Select("CD_SEQ = " + second));
        }

        [Fact]
        public void CodeChecksRefuseMissingGroupGoneRowAndNoSortPartner()
        {
            DataRow noGroup = new DsUCMS().CHRIST_CODE.NewRow();
            noGroup["CD_TEXT"] = "C9그룹없음";
            // A row with no CD_CDD_FK is refused on insert.
            Assert.Contains("부모 FK가 없습니다.", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_Insert(noGroup, "FA")).Message);

            int seq = AddCode(7, "FA", "C9지울것");
            var ds = new DsUCMS();
            App.dbCmdHelper.mChristCode_Fill(ds, false);
            DataRow row = ds.CHRIST_CODE.Select("CD_SEQ = " + seq)[0];
            App.dbCmdHelper.mChristCode_Delete(ds.CHRIST_CODE, seq, true);
            // Updating a row that was already deleted changes nothing and throws.
            Assert.Contains("수정되지 않았습니다", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_Update(row, seq, null, null, "C9다시", null, null, null)).Message);
            // Sorting with no partner row throws.
            Assert.Contains("순서를 변경할수 없습니다.", Assert.Throws<Exception>(() => App.dbCmdHelper.mChristCode_SortUpdate(row, null)).Message);
        }
    }
}
