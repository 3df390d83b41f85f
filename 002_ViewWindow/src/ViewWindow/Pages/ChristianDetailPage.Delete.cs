/*
 * Deletes the member currently shown on the page after up to two confirmations: a general warning,
 * then, if related records exist, a second prompt listing their counts. It takes the member key
 * from drParentChrist and asks App.dbCmdHelper for existence flags and counts. It then deletes
 * through the same helper, drops the row from dtParentChrist on a positive result, and closes the
 * page. Exceptions end in an error dialog and leave the page open.
 */
using FirebirdSql.Data.FirebirdClient;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ChristianDetailPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristianDetailPage : UserControl
    {
        /// <summary>
        /// 성도 삭제 (연관 데이터 확인 및 삭제용)
        /// </summary>
        private void mUsr_Delete_Christian()
        {
            // Stops before any prompt when there is no selected row or its CM_SEQ is blank.
            if (drParentChrist == null || String.IsNullOrWhiteSpace(drParentChrist["CM_SEQ"].ToString()))
            {
                MessageBox.Show("삭제할 정보가 부족합니다.");
                return;
            }

            // 재확인 물어보기
            var dlg = MessageBox.Show("삭제 처리한 자료는 복구할수 없습니다." + "\n" +
                "또한 이전 입력하신 데이터에 영향을 미칠수 있습니다." + "\n" + "\n" +
                "정말 삭제하시겠습니까?", "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);

            // No is the default button, so anything but an explicit Yes cancels.
            if (dlg != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // The unboxing cast needs CM_SEQ to be stored as a long; any other type throws and
                // lands in the catch below.
                long iSeq = (long)drParentChrist["CM_SEQ"];

                // 연관 데이터 건수 확인하기
                var givedata = App.dbCmdHelper.fChristMember_IsInserted_Data(iSeq);
                var rvbool = (List<bool>)givedata[0];
                var rvcount = (List<long>)givedata[1];

                // Flag 0 reports whether the member row still exists; flags and counts 1 to 4 pair
                // by index with the four related-data kinds listed below.
                if (!rvbool[0])
                {
                    MessageBox.Show("성도: " + drParentChrist["CM_NAME"].ToString() + "의 " + "데이터가 없습니다." + "\n" +
                        " 재조회후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return;
                }

                string vMessage = "";
                if (rvbool[1]) vMessage += "헌금(수입): " + rvcount[1].ToString("#,0") + "건" + "\n";
                if (rvbool[2]) vMessage += "심방(대상자): " + rvcount[2].ToString("#,0") + "건" + "\n";
                if (rvbool[3]) vMessage += "심방(교역자): " + rvcount[3].ToString("#,0") + "건" + "\n";
                if (rvbool[4]) vMessage += "출석: " + rvcount[4].ToString("#,0") + "건" + "\n";

                // 있으면 확인 메시지 보이기
                if (vMessage.Length > 0)
                {
                    var dlg2 = MessageBox.Show("추가 데이터가 등록된 성도입니다. 삭제하시겠습니까?" + "\n" + "\n" +
                        "성도: " + drParentChrist["CM_NAME"].ToString() + "\n" + vMessage, "",
                        MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);

                    if (dlg2 != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                int fResult = -1;
                fResult = App.dbCmdHelper.fChristMemberDelete(iSeq);

                // The in-memory row is removed only when the delete reports affected rows, so the
                // bound list stays in step with the database.
                if (dtParentChrist != null && fResult > 0)
                {
                    dtParentChrist.Rows.Remove(drParentChrist);
                }

                MessageBox.Show("삭제 되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);

                button_Close(this, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("성도 삭제에 실패하였습니다. 화면을 종료후 다시 시도하여 주세요" + "\n" + "\n" +
                    ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
