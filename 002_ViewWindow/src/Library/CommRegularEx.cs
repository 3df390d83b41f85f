/*
 * Checks whether a string looks like an email address, returning false for null, empty or
 * whitespace input before the regex runs.
 */
namespace ChurchManager.Library
{
    using System.Text.RegularExpressions;

    //« Practical/CommRegularEx »
    //-( * 정규식 체크 )-
    class CommRegularEx
    {
        /// <summary>
        /// Email 정규식 체크
        /// </summary>
        public static bool CheckRegularEx_Email(string argChkStr)
        {
            if (string.IsNullOrWhiteSpace(argChkStr)) return false;

            return System.Text.RegularExpressions.Regex.IsMatch(argChkStr,
                @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
    }
}
