/*
 * Local COM interop declarations for the browser control's navigation events and its WebBrowser
 * interface. The TypeIdentifier attributes make the runtime treat them as the same types as the
 * matching ones in the SHDocVw type library.
 */
using System.Runtime.InteropServices;

namespace SHDocVw
{
    //-( Daum 우편번호용 )-

    [TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler")]
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In, MarshalAs(UnmanagedType.Struct)] ref object URL);

    /// <summary>
    /// Cancel is passed by reference in and out, so a value a handler sets reaches the browser.
    /// </summary>
    [TypeIdentifier("eab22ac0-30c1-11cf-a7eb-0000c05bae0b", "SHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler")]
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In, MarshalAs(UnmanagedType.Struct)] ref object URL, [In, MarshalAs(UnmanagedType.Struct)] ref object Frame, [In, MarshalAs(UnmanagedType.Struct)] ref object StatusCode, [In, Out] ref bool Cancel);

    /// <summary>
    /// The empty body is enough here, since the GUID alone gives this interface its identity.
    /// </summary>
    [ComImport, Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E"), TypeIdentifier]
    public interface WebBrowser { }
}
