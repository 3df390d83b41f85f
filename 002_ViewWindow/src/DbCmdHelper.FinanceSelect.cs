using System;
using System.Data;
using System.Windows;
using System.Collections;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

// 교회정보서비스 전용 데이터베이스 도우미
using ChurchWebServiceOldLibary;

namespace ChurchManager
{
      /// <summary>
      /// 데이터베이스 명령어 핼퍼 클래스
      /// </summary>
      public partial class DbCmdHelper
      {
            #region Protected 멤버입니다.

            /// <summary>
            /// 재정 > 지출 관리 레코드를 삭제합니다. argIsPDelete: 1 레코드 물리적 삭제, 0 레코드 삭제 유무 필드를 1로 변경합니다.
            /// </summary>
            /// <param name="argDelSeq">삭제할 레코드 코드 번호</param>
            protected internal int mFinance_Expense_Delete(string argDelSeq, bool argIsPDelete)
            {
                  // Null or whitespace-only codes are rejected before any connection is opened, so
                  // no command is built for an empty key.
                  if (argDelSeq == null || String.IsNullOrWhiteSpace(argDelSeq.ToString().Trim()))
                        throw new Exception("삭제할 코드 데이터 정보가 부족합니다.");

                  int result = -1;    // 삭제 실패 초기화

                  FirebirdSql.Data.FirebirdClient.FbConnection dbConn = dbConDataHelper.fGetSqlConnion() as FirebirdSql.Data.FirebirdClient.FbConnection;
                  FirebirdSql.Data.FirebirdClient.FbCommand dbCmd = dbConn.CreateCommand();

                  dbCmd.CommandType = CommandType.Text;

                  // True removes the row permanently; false keeps the row and only sets the flag
                  // column to 1.
                  if (argIsPDelete)    // 물리적 레코드 삭제
                        dbCmd.CommandText = "DELETE FROM FINANCE_EXPENSE WHERE (FO_SEQ = @FO_SEQ)";
                  else                // 논리적 레코드 삭제
                        dbCmd.CommandText = "UPDATE FINANCE_EXPENSE SET FO_DEELTED = 1 where (FO_SEQ = @FO_SEQ)";

                  // The code is trimmed and single quotes are removed before binding, so " 12'3 "
                  // is sent as "123".
                  dbCmd.Parameters.AddWithValue("@FO_SEQ", argDelSeq.ToString().Trim().Replace("'", ""));

                  try
                  {
                        // This runs before BeginTransaction, so an exception here skips the inner
                        // rollback and goes straight to the outer catch.
                        CommUtility.fClose_mSystem_DbConnect(dbConn, dbConDataHelper.databaseServerType);
                        FirebirdSql.Data.FirebirdClient.FbTransaction transaction = dbConn.BeginTransaction();
                        dbCmd.Transaction = transaction;

                        try
                        {
                              // The returned count is the number of affected rows; it is 0 when no
                              // record has the given FO_SEQ, and -1 is never returned because
                              // every failure is rethrown.
                              result = dbCmd.ExecuteNonQuery();
                              transaction.Commit();
                        }
                        catch (Exception ce)
                        {
                              // Only failures after the transaction starts are rolled back; the
                              // rethrow keeps the original message, and the outer catch then
                              // prefixes the retry text, so the caller sees both.
                              transaction.Rollback();
                              throw new Exception(ce.Message, ce);
                        }
                  }
                  catch (Exception ex)
                  {
                        throw new Exception("삭제에 실패하였습니다. 다시 시도 하여 주세요\n" + ex.Message, ex);
                  }
                  finally
                  {
                        // Command and connection are always released here, on success and on
                        // failure, so neither can be reused after this method returns.
                        dbCmd.Dispose();
                        dbCmd = null;
                        dbConn.Close();
                        dbConn.Dispose();
                        dbConn = null;
                  }

                  return result;
            }


            /// <summary>
            /// 교회 재정 > [가져 오기] DataSet을 채우는데 사용하는 명령어입니다.
            /// </summary>
            /// <param name="artFillDataSet">DataSet 데이터 집합</param>
            /// <param name="argImport_Type">구분 0: 십일조 및 주일헌금, 1: 선교, 2: 감사, 3: 특별, 4: 일반, 5: 할부, 6: 주정</param>
            /// <param name="argArrayFI_DEBTOR_CM_SEQ">재정 납입자 코드 번호</param>
            /// <param name="argArrayFI_DEBTOR_CM_NAME>">재정 납입자 이름</param>
            /// <returns>lngTotalRecord 데이터 건수</returns>
            protected internal long mFinance_Import_Select(DataSet artFillDataSet, int? argImport_Type,
                                                           ArrayList argArrayFI_DEBTOR_CM_SEQ, ArrayList argArrayFI_DEBTOR_CM_NAME)
            {
                  long lngTotalRecord = 0;      // 총 데이터 건수

                  // 삭제 포함 여부 X
                  lngTotalRecord = mFinance_Import_Select(artFillDataSet, null, null, null, null, argImport_Type, null, null,
                                                          null, null, null, null, argArrayFI_DEBTOR_CM_SEQ, argArrayFI_DEBTOR_CM_NAME,
                                                          null, null, null, true, null, null);

                  return lngTotalRecord;
            }


            /// <summary>
            /// 교회 재정 > [가져 오기] 특정 날짜 DataSet을 채우는데 사용하는 명령어입니다.
            /// </summary>
            /// <param name="artFillDataSet">DataSet 데이터 집합</param>
            /// <param name="argArrayIn_Date">날짜 조합</param>
            /// <param name="argStartDate">검색 시작 날짜</param>
            /// <param name="argEndDate">검색 종료 날짜</param>
            /// <param name="argImport_Type">구분 0: 십일조 및 주일헌금, 1: 선교, 2: 감사, 3: 특별, 4: 일반, 5: 할부, 6: 주정</param>
            /// <param name="argArrayFI_DEBTOR_CM_SEQ">재정 납입자 코드 번호</param>
            /// <param name="argArrayFI_DEBTOR_CM_NAME>">재정 납입자 이름</param>
            /// <returns>lngTotalRecord 데이터 건수</returns>
            protected internal long mFinance_Import_Select(DataSet artFillDataSet, ArrayList argArrayIn_Date, string argStartDate, string argEndDate, int? argImport_Type,
                                                           ArrayList argArrayFI_DEBTOR_CM_SEQ, ArrayList argArrayFI_DEBTOR_CM_NAME)
            {
                  long lngTotalRecord = 0;      // 총 데이터 건수

                  // 삭제 포함 여부 X
                  lngTotalRecord = mFinance_Import_Select(artFillDataSet, null, argArrayIn_Date, argStartDate, argEndDate, argImport_Type, null, null,
                                                          null, null, null, null, argArrayFI_DEBTOR_CM_SEQ, argArrayFI_DEBTOR_CM_NAME,
                                                          null, null, null, true, null, null);

                  return lngTotalRecord;
            }

                        
            /// <summary>
            /// 교회 재정 [가져 오기] DataSet을 채우는데 사용하는 명령어입니다. (결산감사부)
            /// </summary>
            /// <param name="artFillDataSet">DataSet 데이터 집합</param>
            /// <param name="argIsDeleted">삭제 명령어 유무</param>
            /// <param name="argArrayIn_Date">날짜 조합</param>
            /// <param name="argStartDate">검색 시작 날짜</param>
            /// <param name="argEndDate">검색 종료 날짜</param>
            /// <param name="argImport_Type">구분 0: 십일조 및 주일헌금, 1: 선교, 2: 감사, 3: 특별, 4: 일반, 5: 할부, 6: 주정</param>
            /// <param name="argArrayPay_Type">헌금 종류 코드</param>
            /// <param name="argArrayPay_Type_Comment">헌금 종류</param>
            /// <param name="argArrayWORSHIP_SEQ">예배 코드</param>
            /// <param name="argArrayWORSHIP_NAME">예배</param>
            /// <param name="argArrayFI_VERIFICATION_CM_SEQ">재정 재출납 코드 번호</param>
            /// <param name="argArrayFI_VERIFICATION_CM_NAME>">재정 재출납 이름</param>
            /// <param name="argArrayFI_DEBTOR_CM_SEQ">재정 납입자 코드 번호</param>
            /// <param name="argArrayFI_DEBTOR_CM_NAME>">재정 납입자 이름</param>
            /// <param name="argArrayFI_ACCOUNT">재정 계좌 구분 명칭</param>
            /// <param name="argIsNotNameImport">성명 없는 가져 오기 읽기</param>
            /// <param name="argIsNotNotVerificationName">담임 목사 확인 성명 없는 것</param>
            /// <param name="argFi_Memo">비고</param>
            /// <returns>lngTotalRecord 데이터 건수</returns>
            protected internal long mFinance_Import_Select(DataSet artFillDataSet, bool? argIsDeleted, ArrayList argArrayIn_Date, string argStartDate, string argEndDate, int? argImport_Type, ArrayList argArrayPay_Type, ArrayList argArrayPay_Type_Comment,
                                                          ArrayList argArrayWORSHIP_SEQ, ArrayList argArrayWORSHIP_NAME, ArrayList argArrayFI_VERIFICATION_CM_SEQ, ArrayList argArrayFI_VERIFICATION_CM_NAME,
                                                          ArrayList argArrayFI_DEBTOR_CM_SEQ, ArrayList argArrayFI_DEBTOR_CM_NAME, ArrayList argArrayFI_ACCOUNT, bool? argIsNotNameImport, bool? argIsNotNotVerificationName, ArrayList argFi_Memo)
            {
                  long lngTotalRecord = 0;      // 총 데이터 건수

                  // All 18 arguments are forwarded unchanged, with true and null inserted before
                  // argFi_Memo, so all three overloads reach the same query with those two
                  // settings.
                  lngTotalRecord = mFinance_Import_Select(artFillDataSet, argIsDeleted, argArrayIn_Date, argStartDate, argEndDate, argImport_Type, argArrayPay_Type, argArrayPay_Type_Comment,
                                                          argArrayWORSHIP_SEQ, argArrayWORSHIP_NAME, argArrayFI_VERIFICATION_CM_SEQ, argArrayFI_VERIFICATION_CM_NAME,
                                                          argArrayFI_DEBTOR_CM_SEQ, argArrayFI_DEBTOR_CM_NAME, argArrayFI_ACCOUNT, argIsNotNameImport, argIsNotNotVerificationName, true, null, argFi_Memo);
                  
                  return lngTotalRecord;
            }


            #endregion
      }
}
