/*
 * String constants shared by the UI: dialog titles, a site address, open-file filters for .xls and
 * .xlsx, and Korean messages shown when the database setting is wrong or member or organization
 * input fails.
 */
namespace ChurchManager
{
    //« ConstMessage »
    public static class ConstMessage
    {
        public const string About = "About";
        public const string Warning = "Warning";

        public const string WebSite = "WebSite";
        public const string LanrevioSite = "http://www.vendor.example";

        /// <summary>
        /// Each filter uses the description|pattern form that file dialogs expect, so the two can
        /// be joined with | into one filter.
        /// </summary>
        public const string XLSOpenFileFilter = "XLS document (*.xls)|*.xls";
        public const string XLSXOpenFileFilter = "XLSX document (*.xlsx)|*.xlsx";

        public const string MsgDbConError = "데이타베이스 설정이 잘못되었습니다.";
        public const string MsgChrist001 = "성도 등록이 실패하였습니다. 잠시후 다시 시도하여 주세요 ";

        public const string MsgDepart001 = "조직명이 입력되지 않았습니다.";
        public const string MsgDepart002 = "상위조직이 선택되지 않았습니다.";
        public const string MsgDepart003 = "조직입력이 실패하였습니다. 잠시 후 다시 시도하여 주세요.";
        public const string MsgDepart004 = "조직조회가 실패하였습니다. 재조회 하여 주세요";
        public const string MsgDepart005 = "";
    }
}
