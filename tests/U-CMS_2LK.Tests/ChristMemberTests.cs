/*
 * Tests inserting, selecting and deleting a member. InsertMember inserts a filled CHRIST_MEMBER
 * row, then refills that same row by selecting on the new key, so callers read CM_SEQ from it.
 * Deleting an already-deleted member must throw.
 */
using System;
using System.Data;
using ChurchManager.Library;
using Xunit;

namespace ChurchManager.Tests
{
    [Collection(DbFixture.Name)]
    public class ChristMemberTests
    {
        // 교인 등록 화면(mUsr_Insert_Christian)처럼 교인 테이블의 새 행에 입력값을 넣어 등록하고, 그 행을 다시 조회한다
        static DataRow InsertMember(string name)
        {
            DataRow drChrist = new DsUCMS().CHRIST_MEMBER.NewRow();
            drChrist["CM_GRID_CHECKED"] = false;
            drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            drChrist["CM_NAME"] = name;
            drChrist["CM_AGREE_EMAIL"] = drChrist["CM_AGREE_SMS"] = drChrist["CM_IS_MANAGER"] = drChrist["CM_IS_DELETED"] = drChrist["CM_ISCHRIST"] = false;
            long lgSeq = App.dbCmdHelper.fChristMemberInsert(drChrist);
            // With a null dataset and a target row, the select writes into drChrist. The delete
            // test calls it the other way, with a dataset and no row.
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, lgSeq, drChrist);
            return drChrist;
        }

        [Fact]
        public void MemberIsInsertedSelectedAndDeleted()
        {
            DataRow drChrist = InsertMember("홍길동");
            long lgSeq = (long)drChrist["CM_SEQ"];
            Assert.Equal("홍길동", drChrist["CM_NAME"]);

            // Delete reports one row. A select by the same key afterwards returns nothing.
            Assert.Equal(1, App.dbCmdHelper.fChristMemberDelete(lgSeq));
            DsUCMS dsUcms = new DsUCMS();
            App.dbCmdHelper.fChristMemberSelect(dsUcms, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, lgSeq, null);
            Assert.Empty(dsUcms.CHRIST_MEMBER.Rows);
        }

        [Fact]
        public void DeletingADeletedMemberFails()
        {
            long lgSeq = (long)InsertMember("김철수")["CM_SEQ"];
            App.dbCmdHelper.fChristMemberDelete(lgSeq);

            // Assert.Throws needs the exact type Exception, not a subclass, with the "already
            // deleted" text in its message.
            Exception e = Assert.Throws<Exception>(() => App.dbCmdHelper.fChristMemberDelete(lgSeq));
            Assert.Contains("이미 삭제된 성도입니다.", e.Message);
        }
    }
}
