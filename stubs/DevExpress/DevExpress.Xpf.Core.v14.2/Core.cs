// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 창, 탭, 테마 이름, 취소할 수 있는 이벤트 인자, 페이지를 보여 주는 NavigationFrame.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window { }

    public class DXTabControl : TabControl { }

    public class DXTabItem : TabItem { }

    // 테마는 이름만 기억한다 (상속되는 첨부 속성)
    public static class ThemeManager
    {
        static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached("ThemeName", typeof(string),
            typeof(ThemeManager), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static string GetThemeName(DependencyObject d) => (string)d.GetValue(ThemeNameProperty);

        public static void SetThemeName(DependencyObject d, string value) => d.SetValue(ThemeNameProperty, value);
    }

    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public bool Cancel { get; set; }
    }

    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
}

namespace DevExpress.Xpf.WindowsUI
{
    // Navigate 로 받은 페이지를 내용으로 보여 준다 (기록/뒤로 가기는 쓰지 않는다)
    public class NavigationFrame : ContentControl
    {
        public void Navigate(object source) => Content = source;
    }
}
