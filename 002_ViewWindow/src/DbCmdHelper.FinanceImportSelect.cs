/*
 * Loads offering-entry rows from the Firebird FINANCE_IMPORT table into the FINANCE_IMPORT table
 * of a caller's DataSet, and returns how many rows match the chosen filters.
 * mFinance_Import_Select builds two SQL texts side by side: a full select and a COUNT. It appends
 * each optional filter to both, so they share the same WHERE clause, and only the select gets an
 * ORDER BY. Filter values are spliced into the text through mSqlTextValue, which doubles single
 * quotes, and mSqlNumberValue, which passes only plain decimals and turns anything else into NULL.
 * Both statements then run in one transaction: the count sets the return value, and each row read
 * updates or adds a DataSet row keyed by FI_SEQ.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;
using System.Globalization;
using FirebirdSql.Data.FirebirdClient;

namespace ChurchManager
{
    public partial class DbCmdHelper
    {
        #region 연보입력 내역 데이터 가져오기 - mFinance_Import_Select
        /// <summary>
        /// Every filter argument is optional: a null or empty ArrayList, a null nullable or a blank
        /// date string adds no condition. Values inside one list are ORed, and separate filters are
        /// ANDed. The returned long is the COUNT of matching database rows, not the number of
        /// DataSet rows added. Existing DataSet rows with a matching FI_SEQ are overwritten, and
        /// rows that no longer match are never removed.
        /// </summary>
        protected internal long mFinance_Import_Select(
            DataSet artFillDataSet
            , bool? argIsDeleted
            , ArrayList argArrayIn_Date
            , string argStartDate
            , string argEndDate
            , int? argImport_Type
            , ArrayList argArrayPay_Type
            , ArrayList argArrayPay_Type_Comment
            , ArrayList argArrayWORSHIP_SEQ
            , ArrayList argArrayWORSHIP_NAME
            , ArrayList argArrayFI_VERIFICATION_CM_SEQ
            , ArrayList argArrayFI_VERIFICATION_CM_NAME
            , ArrayList argArrayFI_DEBTOR_CM_SEQ
            , ArrayList argArrayFI_DEBTOR_CM_NAME
            , ArrayList argArrayFI_ACCOUNT
            , bool? argIsNotNameImport
            , bool? argIsNotNotVerificationName
            , bool? argDateAsc
            , EmSearchOfferingChristMode? argChristSearchMode
            , ArrayList argFi_Memo)
        {
            // Stays 0 when the count query yields no scalar; otherwise it takes the parsed COUNT.
            long artResult = 0;

            // Only the DataSet itself is checked here. It must also hold a FINANCE_IMPORT table
            // with every column written below, including FI_GRID_CHECKED and
            // EXT_FI_ACCOUNT_FULL_TEXT, or the row lookup and the column writes fail.
            if (artFillDataSet == null)
            {
                throw new Exception("입력할 데이터 테이블이 없습니다.");
            }

            // Every WHERE fragment below goes into both builders, so the returned count describes
            // the same row set the select reads.
            StringBuilder artSqlText = new StringBuilder();
            StringBuilder artSqlText_Count = new StringBuilder();

            #region SelectQuery 초기화
            artSqlText.Append("SELECT FI.FI_SEQ, FI.FI_IN_COUNT, FI.FI_IN_DATE, FI.FI_REG_TIMESTAMP, FI.FI_MOD_TIMESTAMP, FI.FI_COMMENT ");
            artSqlText.Append(" , FI.FI_REG_CM_SEQ, CM_A.CM_NAME AS TJN_REG_CM,FI.FI_REG_ADM_SEQ, FI.FI_MOD_CM_SEQ, CM_B.CM_NAME AS TJN_MOD_CM_NAME ");
            artSqlText.Append(" , FI.FI_MOD_ADM_SEQ, FI.FI_IMPORT_TYPE, FI.FI_PAY_TYPE, FI.FI_PAY_TYPE_COMMENT, FI.FI_AMOUNT ");
            // A linked member's name wins: the stored FI_VERIFICATION_CM_NAME is shown only when
            // FI_VERIFICATION_CM_SEQ finds no CHRIST_MEMBER row through the left join.
            artSqlText.Append(" , FI.FI_VERIFICATION_CM_SEQ, COALESCE(CM_C.CM_NAME, FI.FI_VERIFICATION_CM_NAME) AS FI_VERIFICATION_CM_NAME  ");
            // Same rule for the debtor: the CM_D member name when FI_DEBTOR_CM_SEQ links to a
            // member, else the name stored on the row.
            artSqlText.Append(" , FI.FI_ORG_YEAR, FI.FI_ORG_SEQ, FI.FI_DEBTOR_CM_SEQ, COALESCE(CM_D.CM_NAME, FI.FI_DEBTOR_CM_NAME) AS FI_DEBTOR_CM_NAME, FI.FI_COMM_GIFTER ");
            // Joins up to three code texts with '>'. A missing level makes '>'||NULL null, and
            // COALESCE turns it into an empty string, so the separator drops out with it. Levels
            // 'A', 'B' and none give 'A>B'; no levels at all give ''.
            artSqlText.Append(" , FI.FI_ACCOUNT, COALESCE(cca.cd_text,'') || COALESCE('>'||ccb.cd_text,'') || COALESCE('>'||ccc.cd_text,'') as EXT_FI_ACCOUNT_FULL_TEXT ");
            artSqlText.Append(" , FI.FI_WORSHIP_SEQ, FI.FI_WORSHIP_NAME ");
            artSqlText.Append(" , FI.FI_USED,FI.FI_DEELTED, FI.FI_ADD_VAR1 ");
            artSqlText.Append("FROM FINANCE_IMPORT FI  ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_MEMBER AS CM_A ON ( FI.FI_REG_CM_SEQ = CM_A.CM_SEQ )  ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_MEMBER AS CM_B ON ( FI.FI_MOD_CM_SEQ = CM_B.CM_SEQ ) ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_MEMBER AS CM_C ON ( FI.FI_VERIFICATION_CM_SEQ = CM_C.CM_SEQ ) ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_MEMBER AS CM_D ON ( FI.FI_DEBTOR_CM_SEQ = CM_D.CM_SEQ ) ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_CODE AS CO_A ON ( FI.FI_ACCOUNT = CO_A.CD_SEQ ) ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_CODE AS CO_B ON ( FI.FI_ACCOUNT_SUB = CO_B.CD_SEQ ) ");
            artSqlText.Append("LEFT OUTER JOIN CHRIST_CODE AS CO_C ON ( FI.FI_ACCOUNT_DSUB = CO_C.CD_SEQ ) ");
            // CD_D supplies the worship code text that the worship-name filter searches alongside
            // FI_WORSHIP_NAME.
            artSqlText.Append("LEFT OUTER JOIN CHRIST_CODE AS CD_D ON ( FI.FI_WORSHIP_SEQ = CD_D.CD_SEQ ) ");
            // ccm is the account's own code row; its cd_d1, cd_d2 and cd_d3 point at the three
            // level rows cca, ccb and ccc read for EXT_FI_ACCOUNT_FULL_TEXT.
            artSqlText.Append(" left outer join christ_code ccm on (fi.fi_account  = ccm.cd_seq) ");
            artSqlText.Append(" left outer join christ_code cca on (ccm.cd_d1  = cca.cd_seq) ");
            artSqlText.Append(" left outer join christ_code ccb on (ccm.cd_d2 = ccb.cd_seq) ");
            artSqlText.Append(" left outer join christ_code ccc on (ccm.cd_d3 = ccc.cd_seq) ");

            // The count repeats the joins that the filters reference (CM_C, CM_D, CD_D), so every
            // fragment appended to both builders resolves in both. The ccm chain is left out
            // because only the select list uses it.
            artSqlText_Count.Append(" SELECT COUNT(FI.FI_SEQ) AS MAXROWS FROM FINANCE_IMPORT AS FI ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_MEMBER AS CM_A ON ( FI.FI_REG_CM_SEQ = CM_A.CM_SEQ )  ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_MEMBER AS CM_B ON ( FI.FI_MOD_CM_SEQ = CM_B.CM_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_MEMBER AS CM_C ON ( FI.FI_VERIFICATION_CM_SEQ = CM_C.CM_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_MEMBER AS CM_D ON ( FI.FI_DEBTOR_CM_SEQ = CM_D.CM_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_CODE AS CO_A ON ( FI.FI_ACCOUNT = CO_A.CD_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_CODE AS CO_B ON ( FI.FI_ACCOUNT_SUB = CO_B.CD_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_CODE AS CO_C ON ( FI.FI_ACCOUNT_DSUB = CO_C.CD_SEQ ) ");
            artSqlText_Count.Append(" LEFT OUTER JOIN CHRIST_CODE AS CD_D ON ( FI.FI_WORSHIP_SEQ = CD_D.CD_SEQ ) ");

            #region 디버거 WHERE
            // This base condition opens the WHERE clause, so each later fragment can start with
            // AND no matter which filters are present.
            artSqlText.Append(" WHERE ( FI.FI_USED = 1 ) ");
            artSqlText_Count.Append(" WHERE ( FI.FI_USED = 1 ) ");
            #endregion 디버거 WHERE
            #endregion SelectQuery 초기화

            #region 삭제상태
            // A null argIsDeleted adds nothing, so deleted and live rows both come back. True
            // keeps rows with FI_DEELTED = 1, and false keeps rows with 0.
            if (argIsDeleted.HasValue)
            {
                if (argIsDeleted == true)
                {
                    artSqlText.Append(" AND ( FI.FI_DEELTED = 1 )");
                    artSqlText_Count.Append(" AND ( FI.FI_DEELTED = 1 )");
                }
                else if (argIsDeleted == false)
                {
                    artSqlText.Append(" AND ( FI.FI_DEELTED = 0 ) ");
                    artSqlText_Count.Append(" AND ( FI.FI_DEELTED = 0 ) ");
                }
            }
            #endregion 삭제상태

            #region IN_DATE
            // Listed dates are ORed inside one bracket. Two dates d1 and d2 give "AND (
            // FI.FI_IN_DATE = 'd1' OR FI.FI_IN_DATE = 'd2' )". They are compared as quoted text
            // literals, so their format must be one the database accepts for FI_IN_DATE.
            if (argArrayIn_Date != null && argArrayIn_Date.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                // Empty for the first term and " OR " afterwards, so no leading OR appears. Every
                // list filter below uses the same pattern.
                string mSplit = "";
                for (int i = 0; i < argArrayIn_Date.Count; i++)
                {
                    // Quotes in each value are doubled by mSqlTextValue, so the value stays a
                    // single string literal.
                    artSqlText.Append(string.Format(" {0} FI.FI_IN_DATE = '{1}' ", mSplit, mSqlTextValue(argArrayIn_Date[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_IN_DATE = '{1}' ", mSplit, mSqlTextValue(argArrayIn_Date[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }

            // Both bounds are inclusive and independent, so either may be given alone. They are
            // ANDed with the date list, so a listed date outside the range is excluded.
            if (!string.IsNullOrWhiteSpace(argStartDate))
            {
                artSqlText.Append(" AND ( FI.FI_IN_DATE >= '" + mSqlTextValue(argStartDate) + "' ) ");
                artSqlText_Count.Append(" AND (  FI.FI_IN_DATE >= '" + mSqlTextValue(argStartDate) + "' ) ");
            }
            if (!string.IsNullOrWhiteSpace(argEndDate))
            {
                artSqlText.Append(" AND (  FI.FI_IN_DATE <= '" + mSqlTextValue(argEndDate) + "' ) ");
                artSqlText_Count.Append(" AND (  FI.FI_IN_DATE <= '" + mSqlTextValue(argEndDate) + "' ) ");
            }
            #endregion IN_DATE

            #region IMPORT_TYPE
            if (argImport_Type.HasValue)
            {
                // The value is an int, so its text goes in unquoted without passing through
                // mSqlNumberValue.
                artSqlText.Append(" AND ( FI.FI_IMPORT_TYPE = " + argImport_Type.ToString() + " )");
                artSqlText_Count.Append(" AND ( FI.FI_IMPORT_TYPE = " + argImport_Type.ToString() + " ) ");
            }
            #endregion IMPORT_TYPE

            #region PAY_TYPE
            if (argArrayPay_Type != null && argArrayPay_Type.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayPay_Type.Count; i++)
                {
                    // Each value passes through mSqlNumberValue. A value that is not a plain
                    // decimal becomes NULL, and "FI.FI_PAY_TYPE = NULL" is never true, so that
                    // term matches nothing while the other ORed terms still apply.
                    artSqlText.Append(string.Format(" {0} FI.FI_PAY_TYPE = {1} ", mSplit, mSqlNumberValue(argArrayPay_Type[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_PAY_TYPE = {1} ", mSplit, mSqlNumberValue(argArrayPay_Type[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");

            }
            // Each comment term is a substring test, and any one matching term keeps the row.
            if (argArrayPay_Type_Comment != null && argArrayPay_Type_Comment.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayPay_Type_Comment.Count; i++)
                {
                    // CONTAINING is Firebird's case-insensitive substring test, so a term "ab"
                    // matches a comment holding "AB" anywhere.
                    artSqlText.Append(string.Format(" {0} FI.FI_PAY_TYPE_COMMENT CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayPay_Type_Comment[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_PAY_TYPE_COMMENT CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayPay_Type_Comment[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion PAY_TYPE

            #region WORSHIP_SEQ
            if (argArrayWORSHIP_SEQ != null && argArrayWORSHIP_SEQ.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayWORSHIP_SEQ.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_WORSHIP_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayWORSHIP_SEQ[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_WORSHIP_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayWORSHIP_SEQ[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            // Matches the worship name either through the joined code text or through the name
            // stored on the row, so rows without a worship code can still match.
            if (argArrayWORSHIP_NAME != null && argArrayWORSHIP_NAME.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayWORSHIP_NAME.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} CD_D.CD_TEXT CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayWORSHIP_NAME[i])));
                    artSqlText_Count.Append(string.Format(" {0} CD_D.CD_TEXT CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayWORSHIP_NAME[i])));
                    mSplit = " OR ";
                }

                // mSplit is not reset between the two loops, so this loop's first term starts with
                // OR. Names ["x","y"] therefore give four ORed tests inside one bracket.
                for (int i = 0; i < argArrayWORSHIP_NAME.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_WORSHIP_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayWORSHIP_NAME[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_WORSHIP_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayWORSHIP_NAME[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion WORSHIP_SEQ

            #region FI_VERIFICATION_CM_SEQ
            // The verifier bracket ORs the listed member seqs. With argIsNotNotVerificationName
            // true it also admits rows that have no verifier: seqs 3 and 7 give "AND ( ... = 3 OR
            // ... = 7 OR ( FI.FI_VERIFICATION_CM_SEQ IS NULL ) )".
            if (argArrayFI_VERIFICATION_CM_SEQ != null && argArrayFI_VERIFICATION_CM_SEQ.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayFI_VERIFICATION_CM_SEQ.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_VERIFICATION_CM_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayFI_VERIFICATION_CM_SEQ[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_VERIFICATION_CM_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayFI_VERIFICATION_CM_SEQ[i])));
                    mSplit = " OR ";
                }

                if (argIsNotNotVerificationName.HasValue)
                {
                    if (argIsNotNotVerificationName == true)
                    {
                        // This is appended before the closing bracket, so the IS NULL test widens
                        // only the verifier group and not the whole WHERE clause.
                        artSqlText.Append("OR ( FI.FI_VERIFICATION_CM_SEQ IS NULL )");
                        artSqlText_Count.Append("OR ( FI.FI_VERIFICATION_CM_SEQ IS NULL )");
                    }
                }


                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");

            }
            else
            {
                // With no listed seqs, the same flag narrows instead: only rows without a verifier
                // are kept. A false or null flag adds nothing.
                if (argIsNotNotVerificationName.HasValue)
                {
                    if (argIsNotNotVerificationName == true)
                    {
                        artSqlText.Append("AND ( FI.FI_VERIFICATION_CM_SEQ IS NULL )");
                        artSqlText_Count.Append("AND ( FI.FI_VERIFICATION_CM_SEQ IS NULL )");
                    }
                }
            }


            // Tests both the linked member name through CM_C and the stored name. CM_C is a left
            // join, so rows without a linked member can still match through
            // FI_VERIFICATION_CM_NAME.
            if (argArrayFI_VERIFICATION_CM_NAME != null && argArrayFI_VERIFICATION_CM_NAME.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayFI_VERIFICATION_CM_NAME.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} CM_C.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_VERIFICATION_CM_NAME[i])));
                    artSqlText_Count.Append(string.Format(" {0} CM_C.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_VERIFICATION_CM_NAME[i])));
                    mSplit = " OR ";
                }
                for (int i = 0; i < argArrayFI_VERIFICATION_CM_NAME.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_VERIFICATION_CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_VERIFICATION_CM_NAME[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_VERIFICATION_CM_NAME CONTAINING '{1}' ", mSplit, mSqlTextValue(argArrayFI_VERIFICATION_CM_NAME[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion FI_VERIFICATION_CM_SEQ

            #region FI_DEBTOR_CM_SEQ
            // Listed debtor seqs are ORed. The flag and argChristSearchMode then decide which
            // empty column also admits a row: Debtor_Christ uses FI_DEBTOR_CM_SEQ, and
            // Debtor_NotChrist uses FI_ADD_VAR1.
            if (argArrayFI_DEBTOR_CM_SEQ != null && argArrayFI_DEBTOR_CM_SEQ.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayFI_DEBTOR_CM_SEQ.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_DEBTOR_CM_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayFI_DEBTOR_CM_SEQ[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_DEBTOR_CM_SEQ = {1} ", mSplit, mSqlNumberValue(argArrayFI_DEBTOR_CM_SEQ[i])));
                    mSplit = " OR ";
                }

                if (argIsNotNameImport.HasValue)
                {
                    if (argIsNotNameImport == true)
                    {
                        // A null argChristSearchMode falls to default, as does any mode other than
                        // the two named cases.
                        switch (argChristSearchMode)
                        {
                            case EmSearchOfferingChristMode.Debtor_Christ:
                                artSqlText.Append("OR ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText_Count.Append("OR ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                break;
                            case EmSearchOfferingChristMode.Debtor_NotChrist:
                                artSqlText.Append("OR ( FI.FI_ADD_VAR1 IS NULL )");
                                artSqlText_Count.Append("OR ( FI.FI_ADD_VAR1 IS NULL )");
                                break;
                            default:
                                // The fragment reads "... = 5 OR ( FI_DEBTOR_CM_SEQ IS NULL )AND (
                                // FI_ADD_VAR1 IS NULL )". SQL binds AND tighter than OR, so a row
                                // passes when a listed seq matches, or when both columns are null.
                                artSqlText.Append("OR ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText_Count.Append("OR ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                artSqlText_Count.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                break;
                        }
                    }
                }

                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            else
            {
                // With no listed debtor seqs, the flag keeps only rows missing the chosen column.
                // In the default mode both conditions are ANDed, so only rows with neither
                // FI_DEBTOR_CM_SEQ nor FI_ADD_VAR1 remain.
                if (argIsNotNameImport.HasValue)
                {
                    if (argIsNotNameImport == true)
                    {
                        switch (argChristSearchMode)
                        {
                            case EmSearchOfferingChristMode.Debtor_Christ:
                                artSqlText.Append("AND ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText_Count.Append("AND ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                break;
                            case EmSearchOfferingChristMode.Debtor_NotChrist:
                                artSqlText.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                artSqlText_Count.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                break;
                            default:
                                artSqlText.Append("AND ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText_Count.Append("AND ( FI.FI_DEBTOR_CM_SEQ IS NULL )");
                                artSqlText.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                artSqlText_Count.Append("AND ( FI.FI_ADD_VAR1 IS NULL )");
                                break;
                        }
                    }
                }
            }


            // The mode decides where names are searched. Debtor_Christ checks the linked member
            // name and the stored debtor name, Debtor_NotChrist checks only FI_ADD_VAR1, and null
            // or other modes check all three. mSplit carries across the loops, so every test stays
            // in one OR group.
            if (argArrayFI_DEBTOR_CM_NAME != null && argArrayFI_DEBTOR_CM_NAME.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                switch (argChristSearchMode)
                {
                    case EmSearchOfferingChristMode.Debtor_Christ:
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} CM_D.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} CM_D.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} FI.FI_DEBTOR_CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} FI.FI_DEBTOR_CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        break;
                    case EmSearchOfferingChristMode.Debtor_NotChrist:
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} FI.FI_ADD_VAR1 CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} FI.FI_ADD_VAR1 CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        break;
                    default:
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} CM_D.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} CM_D.CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} FI.FI_DEBTOR_CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} FI.FI_DEBTOR_CM_NAME CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        for (int i = 0; i < argArrayFI_DEBTOR_CM_NAME.Count; i++)
                        {
                            artSqlText.Append(string.Format(" {0} FI.FI_ADD_VAR1 CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            artSqlText_Count.Append(string.Format(" {0} FI.FI_ADD_VAR1 CONTAINING  '{1}' ", mSplit, mSqlTextValue(argArrayFI_DEBTOR_CM_NAME[i])));
                            mSplit = " OR ";
                        }
                        break;
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion FI_DEBTOR_CM_SEQ

            #region FI_ACCOUNT
            // Values are stringified, trimmed and stripped of quotes before the numeric check, so
            // "'12'" still yields 12. Only FI_ACCOUNT is compared, not FI_ACCOUNT_SUB or
            // FI_ACCOUNT_DSUB.
            if (argArrayFI_ACCOUNT != null && argArrayFI_ACCOUNT.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argArrayFI_ACCOUNT.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_ACCOUNT = {1} ", mSplit, mSqlNumberValue(argArrayFI_ACCOUNT[i].ToString().Trim().Replace("'", ""))));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_ACCOUNT = {1} ", mSplit, mSqlNumberValue(argArrayFI_ACCOUNT[i].ToString().Trim().Replace("'", ""))));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion FI_ACCOUNT

            #region FI_Memo
            // Wraps each term in % on both sides of LIKE. Only quotes are doubled, so a % or _
            // inside a term still acts as a wildcard.
            if (argFi_Memo != null && argFi_Memo.Count > 0)
            {
                artSqlText.Append(" AND ( ");
                artSqlText_Count.Append(" AND ( ");

                string mSplit = "";
                for (int i = 0; i < argFi_Memo.Count; i++)
                {
                    artSqlText.Append(string.Format(" {0} FI.FI_COMMENT Like '%{1}%' ", mSplit, mSqlTextValue(argFi_Memo[i])));
                    artSqlText_Count.Append(string.Format(" {0} FI.FI_COMMENT Like '%{1}%' ", mSplit, mSqlTextValue(argFi_Memo[i])));
                    mSplit = " OR ";
                }
                artSqlText.Append(" ) ");
                artSqlText_Count.Append(" ) ");
            }
            #endregion FI_Memo

            #region 정렬옵션
            // Ordering is added to the select only, since the COUNT needs none. FI_IN_DATE stays
            // descending in every case. argDateAsc flips only the tie-breakers: false sorts
            // timestamp and seq descending, while true or null sorts them ascending.
            if (argDateAsc.HasValue)
            {
                if (argDateAsc == false)
                {
                    artSqlText.Append(" ORDER BY FI.FI_IN_DATE DESC, FI.FI_REG_TIMESTAMP DESC, FI.FI_SEQ DESC");
                }
                else
                {
                    artSqlText.Append(" ORDER BY FI.FI_IN_DATE DESC, FI.FI_REG_TIMESTAMP, FI.FI_SEQ ASC");
                }
            }
            else
            {
                artSqlText.Append(" ORDER BY FI.FI_IN_DATE DESC, FI.FI_REG_TIMESTAMP, FI.FI_SEQ ASC");
            }
            #endregion 정렬옵션

            #region DB연경
            // This method owns the connection: the finally block closes it if it is open and
            // disposes it, after both commands.
            FbConnection artMyConnection = dbConDataHelper.fGetSqlConnion() as FbConnection;

            FbCommand artMyCommand = artMyConnection.CreateCommand();
            FbCommand artMyCommand_Count = artMyConnection.CreateCommand();

            artMyCommand.CommandType = CommandType.Text;
            artMyCommand_Count.CommandType = CommandType.Text;

            // The texts are taken here, so every filter fragment must already be appended to both
            // builders.
            artMyCommand.CommandText = artSqlText.ToString();
            artMyCommand_Count.CommandText = artSqlText_Count.ToString();
            #endregion DB연경

            try
            {
                CommUtility.fClose_mSystem_DbConnect(artMyConnection, dbConDataHelper.databaseServerType);

                // Both commands are bound to this transaction, so the count and the row read run
                // inside the same unit of work, which is committed after the last row is
                // processed.
                FbTransaction artMyTransaction = artMyConnection.BeginTransaction();
                artMyCommand.Transaction = artMyTransaction;

                try
                {
                    artMyCommand_Count.Transaction = artMyTransaction;
                    object artCountRowsObject = artMyCommand_Count.ExecuteScalar();
                    if (artCountRowsObject != null)
                    {
                        // The scalar is parsed as int and widened to long. A null scalar leaves
                        // the result at 0.
                        artResult = int.Parse(artCountRowsObject.ToString());
                    }

                    // Rows arrive in the ORDER BY sequence built above, so new DataSet rows are
                    // appended in that order.
                    FbDataReader artMyReader = artMyCommand.ExecuteReader(CommandBehavior.Default);
                    while (artMyReader.Read())
                    {
                        DataRow[] artDataRows = null;
                        DataRow artDataRow = null;
                        // Looks up an existing DataSet row with the same FI_SEQ. A match is
                        // overwritten in place, so repeated calls refresh rows instead of
                        // duplicating them. CurrentRows skips rows marked Deleted, so such an
                        // FI_SEQ gets a fresh row.
                        artDataRows = artFillDataSet.Tables["FINANCE_IMPORT"].Select("FI_SEQ = " + artMyReader["FI_SEQ"].ToString(), "", DataViewRowState.CurrentRows);
                        if (artDataRows != null && artDataRows.Length > 0)
                        {
                            artDataRow = artDataRows[0];
                        }
                        else
                        {
                            artDataRow = artFillDataSet.Tables["FINANCE_IMPORT"].NewRow();
                        }

                        #region 프로시저 - SELECT * FROM FINANCE_IMPORT
                        // The grid check flag is reset to false on every load, including rows that
                        // already existed.
                        artDataRow["FI_GRID_CHECKED"] = false;
                        artDataRow["FI_SEQ"] = artMyReader["FI_SEQ"];
                        artDataRow["FI_IN_COUNT"] = artMyReader["FI_IN_COUNT"];
                        artDataRow["FI_IN_DATE"] = artMyReader["FI_IN_DATE"];
                        artDataRow["FI_REG_TIMESTAMP"] = artMyReader["FI_REG_TIMESTAMP"];
                        artDataRow["FI_MOD_TIMESTAMP"] = artMyReader["FI_MOD_TIMESTAMP"];
                        artDataRow["FI_REG_CM_SEQ"] = artMyReader["FI_REG_CM_SEQ"];
                        artDataRow["FI_REG_ADM_SEQ"] = artMyReader["FI_REG_ADM_SEQ"];
                        artDataRow["FI_MOD_CM_SEQ"] = artMyReader["FI_MOD_CM_SEQ"];
                        artDataRow["FI_MOD_ADM_SEQ"] = artMyReader["FI_MOD_ADM_SEQ"];
                        artDataRow["FI_IMPORT_TYPE"] = artMyReader["FI_IMPORT_TYPE"];
                        artDataRow["FI_PAY_TYPE"] = artMyReader["FI_PAY_TYPE"];
                        artDataRow["FI_PAY_TYPE_COMMENT"] = artMyReader["FI_PAY_TYPE_COMMENT"];
                        artDataRow["FI_AMOUNT"] = artMyReader["FI_AMOUNT"];
                        artDataRow["FI_VERIFICATION_CM_SEQ"] = artMyReader["FI_VERIFICATION_CM_SEQ"];
                        artDataRow["FI_VERIFICATION_CM_NAME"] = artMyReader["FI_VERIFICATION_CM_NAME"];
                        artDataRow["FI_ORG_YEAR"] = artMyReader["FI_ORG_YEAR"];
                        artDataRow["FI_ORG_SEQ"] = artMyReader["FI_ORG_SEQ"];
                        artDataRow["FI_DEBTOR_CM_SEQ"] = artMyReader["FI_DEBTOR_CM_SEQ"];
                        artDataRow["FI_DEBTOR_CM_NAME"] = artMyReader["FI_DEBTOR_CM_NAME"];
                        artDataRow["FI_COMM_GIFTER"] = artMyReader["FI_COMM_GIFTER"];
                        artDataRow["FI_ACCOUNT"] = artMyReader["FI_ACCOUNT"];
                        artDataRow["EXT_FI_ACCOUNT_FULL_TEXT"] = artMyReader["EXT_FI_ACCOUNT_FULL_TEXT"];
                        artDataRow["FI_COMMENT"] = artMyReader["FI_COMMENT"];
                        artDataRow["FI_WORSHIP_SEQ"] = artMyReader["FI_WORSHIP_SEQ"];
                        artDataRow["FI_WORSHIP_NAME"] = artMyReader["FI_WORSHIP_NAME"];
                        artDataRow["FI_USED"] = artMyReader["FI_USED"];
                        artDataRow["FI_DEELTED"] = artMyReader["FI_DEELTED"];
                        artDataRow["FI_ADD_VAR1"] = artMyReader["FI_ADD_VAR1"];
                        #endregion 프로시저 - SELECT * FROM FINANCE_IMPORT

                        // Only rows made by NewRow are still Detached. An existing row already
                        // belongs to the table, and adding it again would throw.
                        if (artDataRow.RowState == DataRowState.Detached)
                            artFillDataSet.Tables["FINANCE_IMPORT"].Rows.Add(artDataRow);
                    }

                    // The commit comes after the reader loop, so every row is read inside the
                    // transaction.
                    artMyTransaction.Commit();

                    if (artMyReader.IsClosed == false)
                    {
                        artMyReader.Close();
                        artMyReader.Dispose();
                        artMyReader = null;
                    }
                }
                catch (Exception ex)
                {
                    // Rolls back, then rethrows with the same message and the original as
                    // InnerException. The outer catch wraps this once more.
                    artMyTransaction.Rollback();
                    throw new Exception(ex.Message, ex);
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the outer try reaches the caller with this fixed prefix, a
                // newline and the original message, with the original exception kept as
                // InnerException. This includes failures rethrown by the inner catch.
                throw new Exception("데이타베이스 설정이 잘못되었습니다." + "\n" + ex.Message, ex);
            }
            finally
            {
                // Both commands are disposed before the connection they were created from.
                if (artMyCommand != null)
                {
                    artMyCommand.Dispose();
                    artMyCommand = null;
                }

                if (artMyCommand_Count != null)
                {
                    artMyCommand_Count.Dispose();
                    artMyCommand_Count = null;
                }

                if (artMyConnection != null)
                {
                    if (artMyConnection.State != ConnectionState.Closed)
                    {
                        artMyConnection.Close();
                    }
                    artMyConnection.Dispose();
                    artMyConnection = null;

                }
            }
            // Returns the COUNT of matching rows, independent of how many DataSet rows were newly
            // added.
            return artResult;
        }
        #endregion 연보입력 내역 데이터 가져오기 - mFinance_Import_Select

        #region SQL 값 처리
        /// <summary>
        /// Doubles each single quote so the text can sit between quotes in SQL: "it's" becomes
        /// "it''s". ToString is called on the argument directly, so it must not be null.
        /// </summary>
        private static string mSqlTextValue(object argValue)
        {
            return argValue.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns the trimmed text unchanged when it parses as a decimal, allowing only a leading
        /// sign and a decimal point under the invariant culture. " -3.5 " gives "-3.5", while
        /// "1,000", "1e3" or "" give "NULL". The original text is returned, not the parsed number,
        /// so the parse only decides what reaches the SQL.
        /// </summary>
        private static string mSqlNumberValue(object argValue)
        {
            string artText = argValue.ToString().Trim();
            decimal artNumber;
            if (decimal.TryParse(artText, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out artNumber))
            {
                return artText;
            }
            return "NULL";
        }
        #endregion SQL 값 처리
    }
}
