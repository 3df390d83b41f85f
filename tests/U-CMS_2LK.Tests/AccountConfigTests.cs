using System;
using System.Data;
using System.Linq;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    [Collection(DbFixture.Name)]
    public class AccountConfigTests
    {
        // 항목설정(_1205.mUser_FinaceCode_Insert)처럼 계정을 넣고, 재정 화면들이 읽는 mChristCode_TreeSelect 의 행을 돌려준다
        internal static DataRow AddAccount(int cddSeq, string cddCode, string text, DataRow parent = null)
        {
            DataRow row = new DsUCMS().CHRIST_CODE.NewRow();
            row["CD_SEQ"] = row["CD_VALUE"] = row["CD_CODE"] = DBNull.Value;
            row["CD_TEXT"] = text;
            row["CD_CDD_FK"] = cddSeq;
            row["CD_TREE_DEPTH"] = parent == null ? 1 : 2;
            row["CD_USED"] = true;
            row["CD_DELETED"] = false;
            row["CD_D1"] = parent == null ? DBNull.Value : parent["CD_SEQ"];
            row["CD_SORT_NO"] = 1;
            row["CD_PARENT_CD_SEQ"] = parent == null ? DBNull.Value : parent["CD_SEQ"];
            int seq = App.dbCmdHelper.mChristCode_Insert(row, cddCode);

            DataTable accounts = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
            App.dbCmdHelper.mChristCode_TreeSelect(accounts, false, true, false, cddSeq);
            return accounts.Select("CD_SEQ = " + seq).Single();
        }

        static DataRow Fill(DsUCMS ds, object seq)
        {
            ds.CHRIST_CODE.Clear();
            App.dbCmdHelper.mChristCodeData_Fill(ds, false);
            return ds.CHRIST_CODE.Select("CD_SEQ = " + seq).SingleOrDefault();
        }

        [Fact]
        public void AccountTreeIsBuiltEditedAndDeleted()
        {
            // 관 추가(button_FAccountF_Click)와 하위 추가(button_Account_Add_Click)
            DataRow group = AddAccount(20, "EX", "시설비C10");
            DataRow item = AddAccount(20, "EX", "항목 입력", group);
            DsUCMS ds = new DsUCMS();
            DataRow row = Fill(ds, item["CD_SEQ"]);
            Assert.Equal(group["CD_SEQ"], row["CD_PARENT_CD_SEQ"]);
            Assert.Equal("시설비C10>항목 입력", item["EXT_CD_TEXT"]);

            // 칸 수정(CodeList_TableView_CellValueChanged): 정렬번호, 코드, 사용여부, 이름
            int seq = (int)row["CD_SEQ"];
            App.dbCmdHelper.mChristCode_Update(row, seq, null, null, null, null, 7, null);
            App.dbCmdHelper.mChristCode_Update(row, seq, "EXC10", null, null, null, null, null);
            App.dbCmdHelper.mChristCode_Update(row, seq, null, null, null, null, null, false);
            App.dbCmdHelper.mChristCode_Update(row, seq, null, null, "수선비", null, null, null, ImportType.Expense, "항목 입력", "시설비C10", null);
            row = Fill(ds, seq);
            Assert.Equal((7, "EXC10", false, "수선비"), ((int)row["CD_SORT_NO"], (string)row["CD_CODE"], (bool)row["CD_USED"], (string)row["CD_TEXT"]));

            // 삭제(button_Account_Del_Click): 재정 자료에 쓰이지 않은 계정
            Assert.False(App.dbCmdHelper.mChristCode_IsUsed_Finacne_Count(seq));
            Assert.Equal(1, App.dbCmdHelper.mChristCode_Delete(ds.CHRIST_CODE, seq, true));
            Assert.Null(Fill(ds, seq));
        }

        [Fact]
        public void AccountUsedInFinanceDataIsReportedAsUsed()
        {
            DataRow offering = AddAccount(18, "OF", "헌금계정C10");
            DataRow expense = AddAccount(20, "EX", "지출계정C10");
            FinanceIncomeTests.ImportRow(733, new DateTime(2051, 1, 1), offering, 10m);
            FinanceExpenseTests.ExpenseRow(new DateTime(2051, 1, 1), expense, 10m, null);

            Assert.True(App.dbCmdHelper.mChristCode_IsUsed_Finacne_Count((int)offering["CD_SEQ"]));
            Assert.True(App.dbCmdHelper.mChristCode_IsUsed_Finacne_Count((int)expense["CD_SEQ"]));
        }

        [Fact]
        public void CurrencyPointIsSavedWhereStartUpReadsIt()
        {
            // 화폐단위 설정(PopSystemMonetaryUnit): 창이 읽는 값, 확인 후 다시 켤 때 시작 단계가 읽는 값
            try
            {
                Assert.Equal(1, App.dbCmdHelper.mCodeDefine_Update("FCPOINT", null, "0.00"));
                DataTable code = new DsUCMS.CODE_DEFINEDataTable();
                App.dbCmdHelper.mCodeDefine_Select(code, null, "FCPOINT", null, null);
                Assert.Equal("0.00", code.Rows[0]["CD_TEXT"]);
                DbFixture.StartUp();
                Assert.Equal("0.00", App._CurrencyPoint);
            }
            finally
            {
                App.dbCmdHelper.mCodeDefine_Update("FCPOINT", null, "0");
                DbFixture.StartUp();
            }
            Assert.Equal("0", App._CurrencyPoint);
        }

        [Fact]
        public void UpdatingAMissingCodeFails()
        {
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.mCodeDefine_Update("NO_SUCH_CODE", null, "0.00"));
            Assert.Contains("수정되지 않았습니다", e.Message);
        }
    }
}
