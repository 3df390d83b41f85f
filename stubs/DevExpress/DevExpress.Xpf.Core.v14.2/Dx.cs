// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 대역 안에서만 쓰는 도움 함수 (공개 형식이 아니다).
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress
{
    internal static class Dx
    {
        // 내용을 그대로 늘여 보여 주는 템플릿 (감싼 표준 컨트롤을 담는다)
        internal static ControlTemplate Plain() =>
            new ControlTemplate(typeof(ContentControl)) { VisualTree = new FrameworkElementFactory(typeof(ContentPresenter)) };

        // 바깥 컨트롤이 포커스를 받으면 안쪽 컨트롤로 넘긴다
        internal static void Forward(ContentControl c, KeyboardFocusChangedEventArgs e, UIElement inner)
        {
            if (e.NewFocus == c && inner != null) inner.Focus();
        }

        internal static bool Empty(object v) => v == null || v is DBNull;

        internal static bool SameValue(object a, object b) =>
            Equals(a, b) || (Empty(a) && Empty(b)) || (!Empty(a) && !Empty(b) && a.ToString() == b.ToString());

        // 행(DataRowView 등)의 필드 값; 이름이 없으면 항목 자체
        internal static object Member(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name)) return item;
            if (item is DataRowView r) return r.Row.Table.Columns.Contains(name) ? r[name] : null;
            return TypeDescriptor.GetProperties(item).Find(name, true)?.GetValue(item);
        }

        internal static string Text(object v) => Empty(v) ? "" : Convert.ToString(v, CultureInfo.CurrentCulture);

        internal static string Format(object v, string format)
        {
            if (Empty(v)) return "";
            return !string.IsNullOrEmpty(format) && v is IFormattable f ? f.ToString(format, CultureInfo.CurrentCulture) : Text(v);
        }

        internal static DateTime? ParseDate(object v, string mask)
        {
            if (v is DateTime d) return d;
            var s = Text(v).Trim();
            if (s.Length == 0) return null;
            if (!string.IsNullOrEmpty(mask) && DateTime.TryParseExact(s, mask, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }

        internal static bool ToBool(object v)
        {
            if (Empty(v)) return false;
            if (v is bool b) return b;
            var s = Text(v).Trim();
            return bool.TryParse(s, out b) ? b : s == "1" || s.Equals("Y", StringComparison.OrdinalIgnoreCase);
        }

        internal static T Up<T>(object o) where T : DependencyObject
        {
            var d = o as DependencyObject;
            while (d != null && !(d is T))
                d = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            return (T)d;
        }
    }

    // 값 변환 함수를 바인딩 변환기로 쓴다 (표시 전용)
    internal sealed class Conv : IValueConverter
    {
        readonly Func<object, object> f;
        internal Conv(Func<object, object> f) { this.f = f; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => f(value);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
