namespace ChurchManager.Library
{
    using System;
    using System.Data;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 형식화된 데이터셋의 컬럼을 만든다. 사용/삭제/선택 같은 플래그 컬럼은 bool (DB 는 SMALLINT 0/1),
    /// 나머지는 DB 가 돌려주는 형식을 그대로 담는다.
    /// </summary>
    internal static class DsColumns
    {
        /// <summary>
        /// Matching names become bool regardless of case, so cd_deleted qualifies. _DEELTED is
        /// matched as spelled, which makes FI_DEELTED bool.
        /// </summary>
        static readonly Regex flagName = new Regex(
            @"((_USED|_DELETED|_DEELTED|CHECKED)(_DEPART)?$|^CCD_CAN_|^CCD_SHOW_MANAGE$|^CD_CAN_|_BOL\d|^C_IS_REGSTED$|^C_CAN_USED$|_ISCHRIST$|^CM_AGREE_|^CM_IS_|^AM_IS_|^OM_IS_|_CHK_ATTEND_\d+$|^CSS_AUTO_BACKUP$|^CSS_BACKUP_FLAG$)",
            RegexOptions.IgnoreCase);

        internal static void Add(DataTable argTable, string argColumns)
        {
            // Extra spaces add nothing, but a repeated name makes Columns.Add throw
            // DuplicateNameException.
            foreach (string name in argColumns.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                argTable.Columns.Add(name, flagName.IsMatch(name) ? typeof(bool) : typeof(object));
            }
        }
    }
}
