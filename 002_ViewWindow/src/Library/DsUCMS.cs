/*
 * Builds the main DataSet from twenty-four tables defined in code. Each table class names itself
 * through DataTable's constructor and passes a space-separated column list to DsColumns.Add. That
 * call makes names matching the flag rule bool and every other name object, so those columns keep
 * whatever type the stored value has. Typed properties fetch each table by the same name and cast
 * it. Only CHRIST_MEMBER adds computed columns after its list.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsUCMS : 교적, 코드, 재정, 예산, 조직, 출석 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsUCMS : DataSet
    {
        /// <summary>
        /// Tables are added in this order, so index positions in Tables follow it. Each one is a
        /// fresh instance because a DataTable belongs to one DataSet at a time.
        /// </summary>
        public DsUCMS()
        {
            // DataSetName becomes the root element name if the set is written as XML.
            this.DataSetName = "DsUCMS";
            // The MINI_ tables are separate tables with their own shorter column lists; filling a
            // full table doesn't fill its MINI_ counterpart.
            this.Tables.Add(new CHRIST_MEMBERDataTable());
            this.Tables.Add(new MINI_CHRIST_MEMBERDataTable());
            this.Tables.Add(new CHRIST_CODEDataTable());
            this.Tables.Add(new MINI_CHRIST_CODEDataTable());
            this.Tables.Add(new CHRIST_CODE_DEFINEDataTable());
            this.Tables.Add(new CODE_DEFINEDataTable());
            this.Tables.Add(new CUSTOMER_MEMBERDataTable());
            this.Tables.Add(new CUSTOMER_MEMBER_SYSTEMDataTable());
            this.Tables.Add(new LOCALWORSHIPDataTable());
            this.Tables.Add(new FINANCE_IMPORTDataTable());
            this.Tables.Add(new FINANCE_EXPENSEDataTable());
            this.Tables.Add(new BUDGET_MASTERDataTable());
            this.Tables.Add(new BUDGET_ACCOUNTDataTable());
            this.Tables.Add(new ORGANIZATION_MASTERDataTable());
            this.Tables.Add(new ORGANIZATION_POSITIONDataTable());
            this.Tables.Add(new CHRIST_ORGANIZATION_HISTORYDataTable());
            this.Tables.Add(new CHRIST_GRADE_HISTORYDataTable());
            this.Tables.Add(new CHRIST_DUTY_HISTORYDataTable());
            this.Tables.Add(new CHRIST_ATTEND_HISTORYDataTable());
            this.Tables.Add(new CHRIST_DUTYDataTable());
            this.Tables.Add(new CHRIST_GRADEDataTable());
            this.Tables.Add(new EX_SUMMARY_ATTENDDataTable());
            this.Tables.Add(new EX_UTIL_HHDataTable());
            this.Tables.Add(new EX_UTIL_MMDataTable());
        }

        /// <summary>
        /// Each getter indexes by a literal name. If that name differs from the one in the class's
        /// base constructor, the getter returns null rather than throwing.
        /// </summary>
        public CHRIST_MEMBERDataTable CHRIST_MEMBER { get { return (CHRIST_MEMBERDataTable)this.Tables["CHRIST_MEMBER"]; } }
        public MINI_CHRIST_MEMBERDataTable MINI_CHRIST_MEMBER { get { return (MINI_CHRIST_MEMBERDataTable)this.Tables["MINI_CHRIST_MEMBER"]; } }
        public CHRIST_CODEDataTable CHRIST_CODE { get { return (CHRIST_CODEDataTable)this.Tables["CHRIST_CODE"]; } }
        public MINI_CHRIST_CODEDataTable MINI_CHRIST_CODE { get { return (MINI_CHRIST_CODEDataTable)this.Tables["MINI_CHRIST_CODE"]; } }
        public CHRIST_CODE_DEFINEDataTable CHRIST_CODE_DEFINE { get { return (CHRIST_CODE_DEFINEDataTable)this.Tables["CHRIST_CODE_DEFINE"]; } }
        public CODE_DEFINEDataTable CODE_DEFINE { get { return (CODE_DEFINEDataTable)this.Tables["CODE_DEFINE"]; } }
        public CUSTOMER_MEMBERDataTable CUSTOMER_MEMBER { get { return (CUSTOMER_MEMBERDataTable)this.Tables["CUSTOMER_MEMBER"]; } }
        public CUSTOMER_MEMBER_SYSTEMDataTable CUSTOMER_MEMBER_SYSTEM { get { return (CUSTOMER_MEMBER_SYSTEMDataTable)this.Tables["CUSTOMER_MEMBER_SYSTEM"]; } }
        public LOCALWORSHIPDataTable LOCALWORSHIP { get { return (LOCALWORSHIPDataTable)this.Tables["LOCALWORSHIP"]; } }
        public FINANCE_IMPORTDataTable FINANCE_IMPORT { get { return (FINANCE_IMPORTDataTable)this.Tables["FINANCE_IMPORT"]; } }
        public FINANCE_EXPENSEDataTable FINANCE_EXPENSE { get { return (FINANCE_EXPENSEDataTable)this.Tables["FINANCE_EXPENSE"]; } }
        public BUDGET_MASTERDataTable BUDGET_MASTER { get { return (BUDGET_MASTERDataTable)this.Tables["BUDGET_MASTER"]; } }
        public BUDGET_ACCOUNTDataTable BUDGET_ACCOUNT { get { return (BUDGET_ACCOUNTDataTable)this.Tables["BUDGET_ACCOUNT"]; } }
        public ORGANIZATION_MASTERDataTable ORGANIZATION_MASTER { get { return (ORGANIZATION_MASTERDataTable)this.Tables["ORGANIZATION_MASTER"]; } }
        public ORGANIZATION_POSITIONDataTable ORGANIZATION_POSITION { get { return (ORGANIZATION_POSITIONDataTable)this.Tables["ORGANIZATION_POSITION"]; } }
        public CHRIST_ORGANIZATION_HISTORYDataTable CHRIST_ORGANIZATION_HISTORY { get { return (CHRIST_ORGANIZATION_HISTORYDataTable)this.Tables["CHRIST_ORGANIZATION_HISTORY"]; } }
        public CHRIST_GRADE_HISTORYDataTable CHRIST_GRADE_HISTORY { get { return (CHRIST_GRADE_HISTORYDataTable)this.Tables["CHRIST_GRADE_HISTORY"]; } }
        public CHRIST_DUTY_HISTORYDataTable CHRIST_DUTY_HISTORY { get { return (CHRIST_DUTY_HISTORYDataTable)this.Tables["CHRIST_DUTY_HISTORY"]; } }
        public CHRIST_ATTEND_HISTORYDataTable CHRIST_ATTEND_HISTORY { get { return (CHRIST_ATTEND_HISTORYDataTable)this.Tables["CHRIST_ATTEND_HISTORY"]; } }
        public CHRIST_DUTYDataTable CHRIST_DUTY { get { return (CHRIST_DUTYDataTable)this.Tables["CHRIST_DUTY"]; } }
        public CHRIST_GRADEDataTable CHRIST_GRADE { get { return (CHRIST_GRADEDataTable)this.Tables["CHRIST_GRADE"]; } }
        public EX_SUMMARY_ATTENDDataTable EX_SUMMARY_ATTEND { get { return (EX_SUMMARY_ATTENDDataTable)this.Tables["EX_SUMMARY_ATTEND"]; } }
        public EX_UTIL_HHDataTable EX_UTIL_HH { get { return (EX_UTIL_HHDataTable)this.Tables["EX_UTIL_HH"]; } }
        public EX_UTIL_MMDataTable EX_UTIL_MM { get { return (EX_UTIL_MMDataTable)this.Tables["EX_UTIL_MM"]; } }

        /// <summary>
        /// The widest table: its long column list comes first, then three computed columns are
        /// appended.
        /// </summary>
        public class CHRIST_MEMBERDataTable : DataTable
        {
            public CHRIST_MEMBERDataTable() : base("CHRIST_MEMBER")
            {
                // Only CM_GRID_CHECKED, CM_AGREE_EMAIL, CM_AGREE_SMS, CM_IS_MANAGER,
                // CM_IS_DELETED, CM_ISCHRIST and CM_ADD_BOL1-3 become bool. CM_ISCHRIST_TXT stays
                // object because ^CM_IS_ needs an underscore right after IS and _ISCHRIST must end
                // the name. CM_HAVE_CAR and CM_MARRIED also stay object.
                DsColumns.Add(this,
                    "CM_GRID_CHECKED CM_SEQ CM_CODE CM_REGISTER_DATETIME CM_MODY_DATETIME CM_NAME CM_NAME_FAST CM_NAME_LAST " +
                    "CM_PHOTO_ID_NAME CM_PHOTO_ID_PATH CM_PHOTO_SUB_NAME CM_PHOTO_SUB_PATH CM_GENDER CM_BIRTHDAY CM_BIRTHDAY_CODE " +
                    "CM_BIRTHDAY_TYPE CM_TEL_NO CM_HP_NO_F CM_HP_NO_M CM_HP_NO_L CM_POST_ZONECODE CM_POST_NO_F CM_POST_NO_L " +
                    "CM_ADDRESS CM_STREET CM_ADDRESS_BUNJI CM_EMAIL_ID CM_EMAIL_DOMAIN CM_MEMO CM_RESIDENCE_TYPE " +
                    "CM_RESIDENCE_TYPE_CODE CM_HAVE_CAR CM_HAVE_CAR_NUMBER CM_HAVE_CAR_TYPE CM_MARRIED CM_MARRED_DATE CM_EDU " +
                    "CM_EDU_YEAR CM_EDU_MONTH CM_EDU_DATE CM_EDU_SCHOOL_NAME CM_EDU_SPECIALTY CM_REGSTER_REASON " +
                    "CM_REGSTER_REASON_ID CM_REGSTER_GUIDE_NAME CM_REGSTER_GUIDE_ID CM_PREVIOUS_CHURCH_NAME CM_PREVIOUS_CHURCH_ID " +
                    "CM_CHRIST_CAREER_YEAR CM_CHRIST_CAREER_MONTH CM_CHRIST_CAREER CM_CHRIST_CAREER_ID CM_JOB_TYPE CM_JOB_DUTY " +
                    "CM_JOB_COMPANY_NAME CM_JOB_MEMO CM_JOB_TEL_NO CM_JOB_EMAIL_ID CM_JOB_EMAIL_DOMAIN CM_JOB_POST_NO_F " +
                    "CM_JOB_POST_NO_L CM_JOB_ADDRESS CM_JOB_STREET CM_TYPE CM_TYPE_SUB CM_STATUS CM_GIFT CM_MANAGE_PASTOR " +
                    "CM_MANAGE_PASTOR_ID CM_AGREE_EMAIL CM_AGREE_SMS CM_IS_MANAGER CM_IS_DELETED CM_DUTY CM_POSITION CM_DUTY_DATE " +
                    "CM_DUTY_CHRIST_ID CM_DUTY_CHRIST CM_DUTY_CHURCH_ID CM_DUTY_CHURCH CM_GRADE CM_GRADE_DATE CM_GRADE_CHRIST_ID " +
                    "CM_GRADE_CHRIST CM_GRADE_CHURCH_ID CM_GRADE_CHURCH CM_CHRIST_HOLD_NAME CM_CHRIST_HOLD_CODE " +
                    "CM_CHRIST_FAMILY_RELATION CM_BANABA_NAME CM_BANABA_CM_ID CM_FAMILY_MASTER_CM_SEQ CM_FAMILY_PARTHER_CM_SEQ " +
                    "CM_FAMILY_PARTHER_CM_NAME CM_ADD_VAR1 CM_ADD_VAR2 CM_ADD_VAR3 CM_ADD_VAR4 CM_ADD_VAR5 CM_ADD_BINARY CM_EDU_TXT " +
                    "CM_GRADE_TXT CM_DUTY_TXT CM_POSITION_TXT CM_JOB_TYPE_TXT CM_JOB_DUTY_TXT CM_TYPE_TXT CM_TYPE_SUB_TXT " +
                    "CM_STATUS_TXT CM_GIFT_TXT CM_CHRIST_FAMILY_RELATION_TXT CM_BIRTHDAYN EXT_CM_AGE CM_ISCHRIST CM_ISCHRIST_TXT " +
                    "EXT_CM_PIC_FULL EXT_CM_PIC_SUB_FULL EXT_VIEW_CM_POSTCODE EXT_VIEW_CM_ADDR CM_FAMILY_INOUT_HISTORY CM_ADD_INT1 " +
                    "CM_ADD_INT2 CM_ADD_INT3 CM_ADD_INT4 CM_ADD_BOL1 CM_ADD_BOL2 CM_ADD_BOL3 CM_ADD_VAR6 CM_ADD_VAR7 CM_ADD_VAR8 CM_ADD_TEXT1 " +
                    "CM_ADD_BIG1 CM_ADD_BIG2 CM_ADD_DAE1 CM_ADD_DAE2 CM_ADD_DAS1 CM_ADD_DAS2");
                // 교인 목록(_1001: CM_HPNO, CM_EMAIL)과 교인 검색 창(CM_HP_NO)이 보여 주는 휴대폰, 이메일
                this.Columns.Add("CM_HPNO", typeof(string), "ISNULL(CM_HP_NO_F + '-', '') + ISNULL(CM_HP_NO_M + '-', '') + ISNULL(CM_HP_NO_L, '')");
                // CM_HP_NO only repeats CM_HPNO, so it must be added after CM_HPNO exists, or
                // binding its expression fails. In CM_HPNO a null part drops out together with its
                // dash: F "010", M null, L "1234" gives "010-1234". An empty string is not null
                // and still adds "-". Expression columns are read-only, so these values can't be
                // set directly.
                this.Columns.Add("CM_HP_NO", typeof(string), "CM_HPNO");
                // There is no ISNULL here, so a null ID or a null domain makes the whole value
                // null; ID "abc" with no domain gives null, not "abc@".
                this.Columns.Add("CM_EMAIL", typeof(string), "CM_EMAIL_ID + '@' + CM_EMAIL_DOMAIN");
            }
        }

        /// <summary>
        /// A reduced member table: every name in it except EXT_HP_NO also appears in CHRIST_MEMBER,
        /// but it has none of the computed phone or email columns.
        /// </summary>
        public class MINI_CHRIST_MEMBERDataTable : DataTable
        {
            public MINI_CHRIST_MEMBERDataTable() : base("MINI_CHRIST_MEMBER")
            {
                // CM_ISCHRIST is the only bool column in this table.
                DsColumns.Add(this,
                    "CM_SEQ CM_CODE CM_NAME CM_FAMILY_MASTER_CM_SEQ CM_CHRIST_FAMILY_RELATION_TXT CM_DUTY_TXT CM_TEL_NO CM_HP_NO_F " +
                    "CM_HP_NO_M CM_HP_NO_L EXT_HP_NO EXT_CM_PIC_FULL EXT_CM_PIC_SUB_FULL CM_ISCHRIST CM_ISCHRIST_TXT CM_TYPE " +
                    "CM_TYPE_SUB CM_TYPE_TXT CM_TYPE_SUB_TXT");
            }
        }

        public class CHRIST_CODEDataTable : DataTable
        {
            public CHRIST_CODEDataTable() : base("CHRIST_CODE")
            {
                // CD_USED, CD_DELETED, CD_CAN_DELETE, CD_CAN_MODY and EXT_TREE_USED become bool;
                // EXT_TREE_USED matches through its _USED ending. CD_USING_YEAR, the CD_D columns
                // and the EXT_ sort and text columns stay object.
                DsColumns.Add(this,
                    "CD_SEQ CD_CODE CD_CDD_FK CD_TEXT CD_VALUE CD_SORT_NO CD_USED CD_DELETED CD_REG_TIMESTAMP CD_MODY_TIMESTAMP " +
                    "CD_PARENT_CD_SEQ CD_TREE_DEPTH CD_USING_YEAR CD_CAN_DELETE CD_CAN_MODY EXT_TREE_USED CD_D1 CD_D2 CD_D3 " +
                    "EXT_CD_D1_SORT EXT_CD_D2_SORT EXT_CD_D3_SORT EXT_CD_D1_TEXT EXT_CD_D2_TEXT EXT_CD_D3_TEXT EXT_CD_TEXT " +
                    "EXT_CHILD_COUNT");
            }
        }

        public class MINI_CHRIST_CODEDataTable : DataTable
        {
            public MINI_CHRIST_CODEDataTable() : base("MINI_CHRIST_CODE")
            {
                // Its first nine CD_ names are shared with CHRIST_CODE, but it has no used,
                // deleted or CD_CAN_ columns, so no column here is bool.
                DsColumns.Add(this,
                    "CD_SEQ CD_CODE CD_CDD_FK CD_TEXT CD_VALUE CD_SORT_NO CD_PARENT_CD_SEQ CD_TREE_DEPTH CD_USING_YEAR " +
                    "EXT_CD_F_TEXT EXT_CD_P_1TEXT EXT_CD_P_2TEXT EXT_CD_P_3TEXT EXT_CD_P_1CODE EXT_CD_P_2CODE EXT_CD_P_3CODE " +
                    "EXT_CD_P_1SEQ EXT_CD_P_2SEQ EXT_CD_P_3SEQ");
            }
        }

        public class CHRIST_CODE_DEFINEDataTable : DataTable
        {
            public CHRIST_CODE_DEFINEDataTable() : base("CHRIST_CODE_DEFINE")
            {
                // CDD_USED, CDD_DELETED, CCD_SHOW_MANAGE and all eleven CCD_CAN_ columns become
                // bool. CCD_PARENT_CCD_SEQ, CCD_TREE_DEPTH, CCD_USING_YEAR and
                // CCD_CD_TO_PARENT_CD_SEQ stay object, since they start with CCD_ but not
                // CCD_CAN_.
                DsColumns.Add(this,
                    "CDD_SEQ CDD_CODE CDD_TEXT CDD_VALUE CDD_TYPE CDD_MAX_DEPTH CDD_SORT_NO CDD_TABLE_NAME CDD_USED CDD_DELETED " +
                    "CCD_CAN_MODY CCD_CAN_USED CCD_CAN_DELETE CCD_CAN_PDELETE CCD_CAN_VIEW_VALUE CCD_CAN_MODY_TEXT " +
                    "CCD_CAN_MODY_VALUE CCD_CAN_VIEW_CODE CCD_CAN_MODY_CODE CCD_CAN_ADD_CODE_DATA CCD_CAN_SORT_DATA " +
                    "CCD_PARENT_CCD_SEQ CCD_TREE_DEPTH CCD_USING_YEAR CCD_CD_TO_PARENT_CD_SEQ CCD_SHOW_MANAGE");
            }
        }

        public class CODE_DEFINEDataTable : DataTable
        {
            public CODE_DEFINEDataTable() : base("CODE_DEFINE")
            {
                // CD_USED and CD_ADD_BOL1-3 become bool. CD_ADD_BOB1-3 stay object because the
                // rule needs _BOL followed by a digit, and so do CD_DATE and CD_TIMESTAMP.
                DsColumns.Add(this, "CD_CODE CD_TEXT CD_VALUE CD_COMMENT CD_DATE CD_TIMESTAMP CD_USED CD_SORT CD_ADD_BOB1 CD_ADD_BOB2 " +
                    "CD_ADD_VAR1 CD_ADD_VAR2 CD_ADD_VAR3 CD_ADD_INT1 CD_ADD_INT2 CD_ADD_INT3 CD_ADD_BIG1 CD_ADD_BIG2 CD_ADD_BOL1 CD_ADD_BOL2 " +
                    "CD_ADD_BOL3 CD_ADD_BOB3");
            }
        }

        public class CUSTOMER_MEMBERDataTable : DataTable
        {
            public CUSTOMER_MEMBERDataTable() : base("CUSTOMER_MEMBER")
            {
                // C_IS_REGSTED, C_CAN_USED and C_ADDON_BOL1 become bool; C_CAN_USED would also
                // match through its _USED ending. C_PASSWD, C_SMS_CNT and the other columns stay
                // object.
                DsColumns.Add(this,
                    "SEQ C_NAME C_MANAGER C_DUTY C_ADDRESS C_TEL_NO C_LOGIN_TIME C_LOGOUT_TIME C_LEVEL C_EMAIL_ID C_PASSWD " +
                    "C_WEB_PASSWD C_SMS_CNT C_SMS_TEL_NO C_IS_REGSTED C_CAN_USED C_ADDON_VAR1 C_ADDON_BOL1 C_CEO C_NUMBER C_BIZTYPE " +
                    "C_BIZCLASS C_M_TEL C_M_EMAIL C_M_DUTY C_ADDON_VAR2 C_ADDON_VAR3 C_IMAGE_BM");
            }
        }

        public class CUSTOMER_MEMBER_SYSTEMDataTable : DataTable
        {
            public CUSTOMER_MEMBER_SYSTEMDataTable() : base("CUSTOMER_MEMBER_SYSTEM")
            {
                // The anchored patterns make CSS_AUTO_BACKUP and CSS_BACKUP_FLAG bool.
                // CSS_AUTO_BACKUP_URL stays object because ^CSS_AUTO_BACKUP$ must match the whole
                // name.
                DsColumns.Add(this, "CSS_SEQ CSS_AUTO_BACKUP CSS_AUTO_BACKUP_URL CSS_BACKUP_FLAG CSS_BACKUP_EXT CSS_BACKUP_TYPE CSS_SYSTEM_VERSION");
            }
        }

        public class LOCALWORSHIPDataTable : DataTable
        {
            public LOCALWORSHIPDataTable() : base("LOCALWORSHIP")
            {
                // LW_GRID_CHECKED, LW_USED and LW_DELETED become bool. LW_STATUS and
                // LW_STATUS_TXT, the time columns and the LW_BIBLE_ columns stay object.
                DsColumns.Add(this,
                    "LW_GRID_CHECKED LW_NO LW_DATE LW_TIME LW_TIME_END LW_STATUS LW_STATUS_TXT LW_CM LW_CCM LW_ORG_NAME LW_CM_NAME " +
                    "LW_LEADER1 LW_LEADER2 LW_TYPE LW_SECTION LW_MEMBER LW_PLAYER_TITLE LW_DETAIL LW_COMMENT LW_USED LW_DELETED " +
                    "LW_REG_TIMESTAMP LW_MODY_TIMESTAMP LW_REG_CM_SEQ LW_REG_ADM_SEQ LW_MOD_CM_SEQ LW_MOD_ADM_SEQ LW_ADD_VAR1 " +
                    "LW_ADD_VAR2 LW_ADD_VAR3 EXT_LW_CM_NAME EXT_LW_CM_TEL EXT_LW_CM_HP_NO_F EXT_LW_CM_HP_NO_M EXT_LW_CM_HP_NO_L " +
                    "EXT_LW_CM_ADDRESS EXT_LW_CM_STREET EXT_LW_CM_GENDER EXT_LW_CM_DUTY LW_BIBLE_OLD LW_BIBLE_OLD_JANG LW_BIBLE_OLD_JUL_START " +
                    "LW_BIBLE_OLD_JUL_END LW_BIBLE_NEW LW_BIBLE_NEW_JANG LW_BIBLE_NEW_JUL_START LW_BIBLE_NEW_JUL_END");
            }
        }

        public class FINANCE_IMPORTDataTable : DataTable
        {
            public FINANCE_IMPORTDataTable() : base("FINANCE_IMPORT")
            {
                // FI_GRID_CHECKED, FI_USED and FI_DEELTED become bool; FI_DEELTED matches through
                // the rule's _DEELTED alternative. Amounts, dates and account columns stay object.
                DsColumns.Add(this,
                    "FI_GRID_CHECKED FI_SEQ FI_IN_COUNT FI_IN_DATE FI_REG_TIMESTAMP FI_MOD_TIMESTAMP FI_REG_CM_SEQ FI_REG_ADM_SEQ " +
                    "FI_MOD_CM_SEQ FI_MOD_ADM_SEQ FI_IMPORT_TYPE FI_PAY_TYPE FI_PAY_TYPE_COMMENT FI_AMOUNT FI_VERIFICATION_CM_SEQ " +
                    "FI_VERIFICATION_CM_NAME FI_ORG_YEAR FI_ORG_SEQ FI_DEBTOR_CM_SEQ FI_DEBTOR_CM_NAME FI_COMM_GIFTER FI_ACCOUNT " +
                    "EXT_FI_ACCOUNT_FULL_TEXT FI_COMMENT FI_WORSHIP_SEQ FI_WORSHIP_NAME FI_USED FI_DEELTED FI_ADD_VAR1 " +
                    "FI_ACCOUNT_NAME FI_ACCOUNT_SUB FI_ACCOUNT_SUB_NAME FI_ACCOUNT_DSUB FI_ACCOUNT_DSUB_NAME");
            }
        }

        public class FINANCE_EXPENSEDataTable : DataTable
        {
            public FINANCE_EXPENSEDataTable() : base("FINANCE_EXPENSE")
            {
                // The same pattern as FINANCE_IMPORT: FO_GRID_CHECKED, FO_USED and FO_DEELTED
                // become bool, and every amount, date and account column stays object.
                DsColumns.Add(this,
                    "FO_GRID_CHECKED FO_SEQ FO_OUT_COUNT FO_OUT_DATE FO_REG_TIMESTAMP FO_MOD_TIMESTAMP FO_REG_CM_SEQ FO_REG_ADM_SEQ " +
                    "FO_MOD_CM_SEQ FO_MOD_ADM_SEQ FO_EXPENSE_TYPE FO_PAY_TYPE FO_PAY_TYPE_COMMENT FO_AMOUNT FO_REQUEST_CM_SEQ " +
                    "FO_REQUEST_CM_NAME FO_ORG_SEQ OM_DEPART_NAME FO_ORG_GIFTER FO_CREDITOR_CM_SEQ FO_CREDITOR_CM_NAME FO_ACCOUNT " +
                    "EXT_FO_ACCOUNT_FULL_TEXT FO_COMMENT FO_USED FO_DEELTED FO_ADD_VAR1 FO_ACCOUNT_SUB FO_ACCOUNT_DSUB " +
                    "FO_ACCOUNT_NAME FO_ACCOUNT_SUB_NAME FO_ACCOUNT_DSUB_NAME");
            }
        }

        public class BUDGET_MASTERDataTable : DataTable
        {
            public BUDGET_MASTERDataTable() : base("BUDGET_MASTER")
            {
                // BM_GRID_CHECKED, BM_USED, BM_DELETED and BM_ADD_BOL1-5 become bool. The thirteen
                // BM_ALLOCATED_BUDGET_ columns, their thirteen comment columns and the BM_ADD_VAR
                // and BM_ADD_VARL columns stay object.
                DsColumns.Add(this,
                    "BM_GRID_CHECKED BM_SEQ BM_YEAR BM_REG_TIMESTAMP BM_MOD_TIMESTAMP BM_REG_CM_SEQ BM_REG_CM_NAME BM_REG_ADM_SEQ " +
                    "BM_REG_ADM_NAME BM_MOD_CM_SEQ BM_MOD_CM_NAME BM_MOD_ADMIN_SEQ BM_MOD_ADMIN_NAME BM_TOTAL_BUDGET " +
                    "BM_ALLOCATED_ORG BM_ALLOCATED_ETC BM_ALLOCATED_ETC_1 BM_ALLOCATED_ETC_2 BM_ALLOCATED_ETC_3 BM_ALLOCATED_ETC_4 " +
                    "BM_ALLOCATED_ETC_5 BM_ALLOCATED_BUDGET_01 BM_ALLOCATED_BUDGET_02 BM_ALLOCATED_BUDGET_03 BM_ALLOCATED_BUDGET_04 " +
                    "BM_ALLOCATED_BUDGET_05 BM_ALLOCATED_BUDGET_06 BM_ALLOCATED_BUDGET_07 BM_ALLOCATED_BUDGET_08 " +
                    "BM_ALLOCATED_BUDGET_09 BM_ALLOCATED_BUDGET_10 BM_ALLOCATED_BUDGET_11 BM_ALLOCATED_BUDGET_12 " +
                    "BM_ALLOCATED_BUDGET_13 BM_COMMENT BM_COMMENT_1 BM_COMMENT_2 BM_ALLOCATED_BUDGET_COMMENT_01 " +
                    "BM_ALLOCATED_BUDGET_COMMENT_02 BM_ALLOCATED_BUDGET_COMMENT_03 BM_ALLOCATED_BUDGET_COMMENT_04 " +
                    "BM_ALLOCATED_BUDGET_COMMENT_05 BM_ALLOCATED_BUDGET_COMMENT_06 BM_ALLOCATED_BUDGET_COMMENT_07 " +
                    "BM_ALLOCATED_BUDGET_COMMENT_08 BM_ALLOCATED_BUDGET_COMMENT_09 BM_ALLOCATED_BUDGET_COMMENT_10 " +
                    "BM_ALLOCATED_BUDGET_COMMENT_11 BM_ALLOCATED_BUDGET_COMMENT_12 BM_ALLOCATED_BUDGET_COMMENT_13 BM_USED " +
                    "BM_DELETED BM_TOTAL_BUDGET_IN BM_COMMENT_IN OM_ALLOCATED_BUDGET_COMMENT OM_SEQ OM_ALLOCATED_BUDGET BM_ADD_INT1 " +
                    "BM_ADD_INT2 BM_ADD_INT3 BM_ADD_INT4 BM_ADD_INT5 BM_ADD_BIG1 BM_ADD_BIG2 BM_ADD_BIG3 BM_ADD_VAR1 BM_ADD_VAR2 BM_ADD_VAR3 " +
                    "BM_ADD_VAR4 BM_ADD_VAR5 BM_ADD_VAR6 BM_ADD_VAR7 BM_ADD_VARL8 BM_ADD_VARL9 BM_ADD_VARL10 BM_ADD_BOL1 BM_ADD_BOL2 " +
                    "BM_ADD_BOL3 BM_ADD_BOL4 BM_ADD_BOL5");
            }
        }

        public class BUDGET_ACCOUNTDataTable : DataTable
        {
            public BUDGET_ACCOUNTDataTable() : base("BUDGET_ACCOUNT")
            {
                // Only EXT_ACCOUNT_IS_USED and BA_ADD_BOL1-3 become bool. EXT_IS_ACCOUNT_TYPE and
                // EXT_IS_BUDGET_SET stay object because no pattern matches an EXT_IS_ prefix.
                // EXT_BALANCE_USED_COLOR stays object because _USED is not at its end.
                DsColumns.Add(this,
                    "BA_CODE BA_YEAR BA_MONTH BA_DAY BA_QUARTER BA_AMOUNT EXT_INCOME_Amount EXT_EXPENSE_Amount EXT_INCOME_Balance " +
                    "EXT_INCOME_Rate EXT_EXPENSE_Balance EXT_EXPENSE_Rate c1_code c2_code c3_code c1_text c2_text c3_text " +
                    "BA_ACCOUNT BA_ACCOUNT_NAME EXT_FULL_ACCOUNT_NAME EXT_ACCOUNT_IS_USED BA_AMOUNT_SUB BA_AMOUNT_DSUB " +
                    "BA_ACCOUNT_TYPE BA_ACCOUNT_IO_TYPE BA_REGISTER_DATETIME BA_MODY_DATETIME BA_REGISTER_CM_SEQ BA_MODY_CM_SEQ " +
                    "BA_REGISTER_CM_NAME BA_MODY_CM_NAME CD_DEPTH_CNT CD_TREE_DEPTH EXT_IS_ACCOUNT_TYPE EXT_IS_BUDGET_SET " +
                    "EXT_GRID_BACKCOLOR EXT_INCOME_RateMax EXT_EXPENSE_RateMax EXT_BALANCE_USED_COLOR BA_ACCOUNT_SUB_NAME " +
                    "BA_ACCOUNT_DSUB_NAME BA_ADD_VAR1 BA_ADD_VAR2 BA_ADD_VAR3 BA_ADD_VAR4 BA_ADD_INT1 BA_ADD_INT2 BA_ADD_INT3 BA_ADD_BIG1 " +
                    "BA_ADD_BIG2 BA_ADD_BOL1 BA_ADD_BOL2 BA_ADD_BOL3");
            }
        }

        public class ORGANIZATION_MASTERDataTable : DataTable
        {
            public ORGANIZATION_MASTERDataTable() : base("ORGANIZATION_MASTER")
            {
                // OM_IS_USED_DEPART and OM_IS_DELETED_DEPART become bool; they match both ^OM_IS_
                // and the optional _DEPART ending. OM_DELETED_DATETIME stays object since _DELETED
                // is not at its end.
                DsColumns.Add(this,
                    "OM_SEQ OM_CODE OM_YEAR OM_PARENT_NO OM_TREE_DEPTH OM_SORT_NO OM_DEPART_NAME OM_LINK_NAME OM_IS_USED_DEPART " +
                    "OM_IS_DELETED_DEPART OM_REG_DATETIME OM_MODY_DATETIME OM_DELETED_DATETIME OM_GROUP_CD_FK OM_DUTY_CD_FK " +
                    "OM_ALLOCATED_BUDGET OM_ALLOCATED_BUDGET_01 OM_ALLOCATED_BUDGET_02 OM_ALLOCATED_BUDGET_03 " +
                    "OM_ALLOCATED_BUDGET_04 OM_ALLOCATED_BUDGET_05 OM_ALLOCATED_BUDGET_06 OM_ALLOCATED_BUDGET_07 " +
                    "OM_ALLOCATED_BUDGET_08 OM_ALLOCATED_BUDGET_09 OM_ALLOCATED_BUDGET_10 OM_ALLOCATED_BUDGET_11 " +
                    "OM_ALLOCATED_BUDGET_12 OM_ALLOCATED_BUDGET_13 OM_ALLOCATED_BUDGET_COMMENT OM_ALLOCATED_BUDGET_COMMENT_01 " +
                    "OM_ALLOCATED_BUDGET_COMMENT_02 OM_ALLOCATED_BUDGET_COMMENT_03 OM_ALLOCATED_BUDGET_COMMENT_04 " +
                    "OM_ALLOCATED_BUDGET_COMMENT_05 OM_ALLOCATED_BUDGET_COMMENT_06 OM_ALLOCATED_BUDGET_COMMENT_07 " +
                    "OM_ALLOCATED_BUDGET_COMMENT_08 OM_ALLOCATED_BUDGET_COMMENT_09 OM_ALLOCATED_BUDGET_COMMENT_10 " +
                    "OM_ALLOCATED_BUDGET_COMMENT_11 OM_ALLOCATED_BUDGET_COMMENT_12 OM_ALLOCATED_BUDGET_COMMENT_13 OM_REG_CM_SEQ " +
                    "OM_REG_ADM_SEQ OM_MOD_CM_SEQ OM_MOD_ADM_SEQ OM_DEPART_NUMBERING OM_COMMENT");
            }
        }

        public class ORGANIZATION_POSITIONDataTable : DataTable
        {
            public ORGANIZATION_POSITIONDataTable() : base("ORGANIZATION_POSITION")
            {
                // OMP_USED and OMP_DELETED are the only bool columns; the tree, sort and audit
                // columns stay object.
                DsColumns.Add(this,
                    "OMP_SEQ OMP_CM_FK OMP_CODE OMP_TEXT OMP_VALUE OMP_SORT_NO OMP_USED OMP_DELETED OMP_REG_DATETIME " +
                    "OMP_MODY_DATETIME OMP_PARENT_CD_SEQ OMP_TREE_DEPTH OMP_TREE_DEPTH_SORT_NO OMP_REG_CM_SEQ OMP_REG_ADM_SEQ " +
                    "OMP_MOD_CM_SEQ OM_MOD_ADM_SEQ");
            }
        }

        public class CHRIST_ORGANIZATION_HISTORYDataTable : DataTable
        {
            public CHRIST_ORGANIZATION_HISTORYDataTable() : base("CHRIST_ORGANIZATION_HISTORY")
            {
                // COH_DELETED, COH_ADD_BOL1 and COH_ADD_BOL2 become bool. OM_DEPART_NAME and
                // OMP_TEXT share names with columns of the organization tables but are separate
                // columns of this table.
                DsColumns.Add(this,
                    "COH_LV_SEQ COH_ACCEPT_YEAR COH_ACCEPT_DATE COH_CM_SEQ COH_CM_NAME COH_TYPE COH_TYPE_NAME COH_ORGANIZATION_ID " +
                    "COH_ORGANIZATION_NAME COH_POSITION_ID COH_POSITION_NAME COH_SORT_NO COH_REGISTER_DATETIME COH_MODY_DATETIME " +
                    "COH_REG_CM_SEQ COH_REG_ADMIN_SEQ COH_MOD_CM_SEQ COH_MOD_ADMIN_SEQ COH_DELETED COH_CM_GENDER COH_CM_BIRTHDAY " +
                    "COH_CM_HP COH_CM_GRADE COH_CM_DUTY COH_CM_POSITION COH_CM_HOLD_SEQ COH_CM_HOLD COH_CM_ADDRESS COH_COMMENT " +
                    "OM_DEPART_NAME OM_LINK_NAME OMP_TEXT CO_FAMILY_PARTHER_CM_SEQ CO_FAMILY_PARTHER_CM_NAME COH_ADD_INT1 " +
                    "COH_ADD_INT2 COH_ADD_INT3 COH_ADD_BIG COH_ADD_VAR1 COH_ADD_VAR2 COH_ADD_VAR3 COH_ADD_BOL1 COH_ADD_BOL2");
            }
        }

        public class CHRIST_GRADE_HISTORYDataTable : DataTable
        {
            public CHRIST_GRADE_HISTORYDataTable() : base("CHRIST_GRADE_HISTORY")
            {
                // CGH_DELETED, CGH_ADD_BOL1 and CGH_ADD_BOL2 become bool, and everything else
                // stays object.
                DsColumns.Add(this,
                    "CGH_LV_SEQ CGH_ACCEPT_DATE CGH_CM_SEQ CGH_CM_NAME CGH_GRADE CGH_GRADE_TXT CGH_CHURCH CGH_CHURCH_ID CGH_PASTOR " +
                    "CGH_PASTOR_ID CGH_REGISTER_DATETIME CGH_MODY_DATETIME CGH_REG_CM_SEQ CGH_REG_ADMIN_SEQ CGH_MOD_CM_SEQ " +
                    "CGH_MOD_ADMIN_SEQ CGH_DELETED CGH_ADD_INT1 CGH_ADD_INT2 CGH_ADD_INT3 CGH_ADD_BIG CGH_ADD_VAR1 CGH_ADD_VAR2 " +
                    "CGH_ADD_VAR3 CGH_ADD_BOL1 CGH_ADD_BOL2");
            }
        }

        public class CHRIST_DUTY_HISTORYDataTable : DataTable
        {
            public CHRIST_DUTY_HISTORYDataTable() : base("CHRIST_DUTY_HISTORY")
            {
                // CDH_DELETED, CDH_ADD_BOL1 and CDH_ADD_BOL2 become bool. The layout follows grade
                // history, with duty and position pairs in place of the grade pair.
                DsColumns.Add(this,
                    "CDH_LV_SEQ CDH_ACCEPT_DATE CDH_CM_SEQ CDH_CM_NAME CDH_DUTY CDH_DUTY_TXT CDH_POSITION CDH_POSITION_TXT " +
                    "CDH_CHURCH CDH_CHURCH_ID CDH_PASTOR CDH_PASTOR_ID CDH_REGISTER_DATETIME CDH_MODY_DATETIME CDH_REG_CM_SEQ " +
                    "CDH_REG_ADMIN_SEQ CDH_MOD_CM_SEQ CDH_MOD_ADMIN_SEQ CDH_DELETED CDH_ADD_INT1 CDH_ADD_INT2 CDH_ADD_INT3 " +
                    "CDH_ADD_BIG CDH_ADD_VAR1 CDH_ADD_VAR2 CDH_ADD_VAR3 CDH_ADD_BOL1 CDH_ADD_BOL2");
            }
        }

        public class CHRIST_ATTEND_HISTORYDataTable : DataTable
        {
            public CHRIST_ATTEND_HISTORYDataTable() : base("CHRIST_ATTEND_HISTORY")
            {
                // Sixteen columns become bool: CAH_GRID_CHECKED, CAH_CHK_ATTEND_1 through 12,
                // CAH_DELETED and CAH_ADD_BOL1-2. CAH_CHECK_TYPE and CAH_CHECK_USER stay object
                // because CHECKED must end the name.
                DsColumns.Add(this,
                    "CAH_GRID_CHECKED CAH_LV_SEQ CAH_ACCEPT_YEAR CAH_ACCEPT_DATE CAH_CHK_ATTEND_1 CAH_CHK_ATTEND_2 CAH_CHK_ATTEND_3 " +
                    "CAH_CHK_ATTEND_4 CAH_CHK_ATTEND_5 CAH_CHK_ATTEND_6 CAH_CHK_ATTEND_7 CAH_CHK_ATTEND_8 CAH_CHK_ATTEND_9 " +
                    "CAH_CHK_ATTEND_10 CAH_CHK_ATTEND_11 CAH_CHK_ATTEND_12 CAH_CM_SEQ CAH_CM_NAME CAH_ORG_ID CAH_ORG_NAME " +
                    "CAH_ORG_LINK_NAME CAH_POSITION_ID CAH_POSITION_NAME CAH_WORWHIP_TYPE CAH_WORWHIP_TYPE_NAME CAH_COMMENT " +
                    "CAH_SORT_NO CAH_REGISTER_DATETIME CAH_MODY_DATETIME CAH_REG_CM_SEQ CAH_REG_ADMIN_SEQ CAH_MOD_CM_SEQ " +
                    "CAH_MOD_ADMIN_SEQ CAH_DELETED CAH_ADD_INT1 CAH_ADD_INT2 CAH_ADD_INT3 CAH_ADD_BIG CAH_ADD_VAR1 CAH_ADD_VAR2 " +
                    "CAH_ADD_VAR3 CAH_ADD_BOL1 CAH_ADD_BOL2 CM_DUTY_TXT CM_GENDER CM_BIRTHDAY CM_HP_NO_F CM_HP_NO_M CM_HP_NO_L " +
                    "CM_TYPE_SUB CM_TYPE_SUB_TXT CM_ADDRESS CM_STREET EXT_CM_AGE CAH_ACCEPT_TIME CAH_CHECK_TYPE CAH_CHECK_USER");
            }
        }

        public class CHRIST_DUTYDataTable : DataTable
        {
            public CHRIST_DUTYDataTable() : base("CHRIST_DUTY")
            {
                // The rule ignores case, so the lower-case cd_grid_checked and cd_deleted still
                // become bool; cd_out_date and the rest stay object.
                DsColumns.Add(this,
                    "cd_grid_checked cd_sort cd_cm_fk cd_fk cd_sub_fk cd_date cd_out_date cd_place cd_host cd_deleted cd_reg_date " +
                    "cd_reg_admin cd_mod_date cd_mod_admin cd_txt cd_sub_txt");
            }
        }

        public class CHRIST_GRADEDataTable : DataTable
        {
            public CHRIST_GRADEDataTable() : base("CHRIST_GRADE")
            {
                // cg_grid_checked and cg_deleted become bool. Unlike CHRIST_DUTY, this table has
                // no out-date column.
                DsColumns.Add(this,
                    "cg_grid_checked cg_sort cg_cm_fk cg_fk cg_sub_fk cg_date cg_place cg_host cg_deleted cg_reg_date cg_reg_admin " +
                    "cg_mod_date cg_mod_admin cg_txt cg_sub_txt");
            }
        }

        public class EX_SUMMARY_ATTENDDataTable : DataTable
        {
            public EX_SUMMARY_ATTENDDataTable() : base("EX_SUMMARY_ATTEND")
            {
                // ATTED_1 through ATTED_12 don't match the _CHK_ATTEND_ pattern, so unlike the
                // attendance flags in CHRIST_ATTEND_HISTORY these twelve stay object and accept
                // any value type.
                DsColumns.Add(this,
                    "YEARS WEEKALL MONTHS WEEKS MONTH_WEEK_TXT ATTED_1 ATTED_2 ATTED_3 ATTED_4 ATTED_5 ATTED_6 ATTED_7 ATTED_8 " +
                    "ATTED_9 ATTED_10 ATTED_11 ATTED_12");
            }
        }

        public class EX_UTIL_HHDataTable : DataTable
        {
            public EX_UTIL_HHDataTable() : base("EX_UTIL_HH")
            {
                // A single object column named VALUE.
                DsColumns.Add(this, "VALUE");
            }
        }

        public class EX_UTIL_MMDataTable : DataTable
        {
            public EX_UTIL_MMDataTable() : base("EX_UTIL_MM")
            {
                // Same shape as EX_UTIL_HH; only the table name differs, and that name is what the
                // EX_UTIL_MM getter looks up.
                DsColumns.Add(this, "VALUE");
            }
        }
    }
}
