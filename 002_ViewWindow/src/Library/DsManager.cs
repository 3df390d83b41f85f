/*
 * Defines the admin-member DataSet. Its table gets fixed columns from DsColumns.Add and then one
 * bool column for each permission code in AdminPermissionDefine's permissionList, so the column
 * set depends on that list when the table is built.
 */
namespace ChurchManager.Library
{
    using System.Data;

    /// <summary>
    /// DsManager : 부관리자 테이블 (형식화된 데이터셋, .xsd 없이 손으로 씀)
    /// </summary>
    public partial class DsManager : DataSet
    {
        public DsManager()
        {
            this.DataSetName = "DsManager";
            this.Tables.Add(new ADMIN_MEMBERDataTable());
        }

        public ADMIN_MEMBERDataTable ADMIN_MEMBER { get { return (ADMIN_MEMBERDataTable)this.Tables["ADMIN_MEMBER"]; } }

        public class ADMIN_MEMBERDataTable : DataTable
        {
            /// <summary>
            /// A permission code that repeats, or that equals a fixed column name, makes
            /// Columns.Add throw, so the codes must stay unique here.
            /// </summary>
            public ADMIN_MEMBERDataTable() : base("ADMIN_MEMBER")
            {
                // By DsColumns' rule, GRID_CHECKED, AM_IS_DELETED, AM_IS_SYSTEM, AM_IS_USED and
                // AM_ADDON_BOL1-3 become bool; the rest, including AM_PWD and AM_RE_PWD, stay
                // object.
                DsColumns.Add(this,
                    "GRID_CHECKED AM_ID AM_AG_ID AM_PWD CM_CODE CM_NAME CM_DUTY CM_DEPART CM_TEL CM_ADDRESS AM_COMMENT AM_CM_SEQ " +
                    "AM_LAST_LOGIN AM_LAST_LOGOUT AM_LEVEL AM_SORT_NO AM_REGISTER_DATETIME AM_MODY_DATETIME AM_IS_DELETED " +
                    "AM_IS_SYSTEM AM_IS_USED AM_REG_ADMIN AM_MOD_ADMIN AM_ADDON_VAR1 AM_ADDON_VAR2 AM_ADDON_VAR3 AM_ADDON_VAR4 " +
                    "AM_ADDON_VAR5 AM_ADDON_INT1 AM_ADDON_INT2 AM_ADDON_BIG1 AM_ADDON_BIG2 AM_ADDON_BOL1 AM_ADDON_BOL2 " +
                    "AM_ADDON_BOL3 AM_RE_PWD");
                // 권한 코드 열 (ADMIN_PERMISSION.AMP_CODE 별 허용여부): fManager_Insert/Update/Select 와 mSystem_Permission_Init 가 읽고 쓴다
                foreach (AdminPermissionDefineField field in new AdminPermissionDefine().permissionList) this.Columns.Add(field.amp_Code, typeof(bool));
            }
        }
    }
}
