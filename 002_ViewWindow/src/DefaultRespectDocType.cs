/*
 * Registers the running executable's file name as a DWORD value under the current user's
 * browser-emulation feature-control key; CreateSubKey opens the key, or creates it when it is
 * missing.
 */
namespace ChurchManager
{
    using System.Diagnostics;
    using System.IO;
    using Microsoft.Win32;

    /// <summary>
    /// 프로그램 안의 WebBrowser 가 IE 최신 문서모드(IE11)로 열리도록 레지스트리를 설정한다.
    /// </summary>
    internal class DefaultRespectDocType
    {
        internal void SetIE_MaxVersion_RegKey()
        {
            // Only the file name is used, so every copy of the program with the same executable
            // name shares this one value.
            string appName = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
            {
                key.SetValue(appName, 11001, RegistryValueKind.DWord);
            }
        }
    }
}
