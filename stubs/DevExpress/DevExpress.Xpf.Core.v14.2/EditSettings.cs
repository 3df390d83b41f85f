// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 격자 칸의 편집 설정: 칸은 설정대로 값을 글자로 보이고, 편집할 때는 같은 설정의 편집기(TextEdit, DateEdit ...)를 띄운다.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
        internal Grid.ColumnBase owner;

        internal void Changed() => owner?.Refresh();

        internal virtual string Format(object v) => Dx.Text(v);

        internal virtual HorizontalAlignment Align => HorizontalAlignment.Left;

        internal virtual FrameworkElement CreateEditor() => new TextEdit();

        internal virtual FrameworkElement CreateDisplay(Binding b)
        {
            b.Converter = new Conv(Format);
            var t = new TextBlock { Margin = new Thickness(2, 0, 2, 0), VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = Align };
            t.SetBinding(TextBlock.TextProperty, b);
            return t;
        }

        // 편집기 값을 행의 열 형식에 맞춘다
        internal virtual object ToColumn(object v, Type type) =>
            Dx.Empty(v) || (v is string s && s.Length == 0 && type != typeof(string)) ? DBNull.Value : v;
    }

    public class TextEditSettings : BaseEditSettings
    {
        string mask;
        MaskType maskType;
        bool maskAsDisplay;

        public string Mask { get => mask; set { mask = value; Changed(); } }

        public MaskType MaskType { get => maskType; set { maskType = value; Changed(); } }

        public bool MaskUseAsDisplayFormat { get => maskAsDisplay; set { maskAsDisplay = value; Changed(); } }

        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        internal override HorizontalAlignment Align => HorizontalContentAlignment;

        internal override string Format(object v) =>
            maskType == MaskType.None || !maskAsDisplay ? Dx.Text(v) : Dx.Format(maskType == MaskType.DateTime ? Dx.ParseDate(v, mask) : v, mask);

        internal override FrameworkElement CreateEditor() => Setup(new TextEdit());

        internal T Setup<T>(T e) where T : TextEdit
        {
            e.MaskType = maskType;
            e.Mask = mask;
            e.MaskUseAsDisplayFormat = maskAsDisplay;
            e.HorizontalContentAlignment = HorizontalContentAlignment;
            return e;
        }
    }

    public class DateEditSettings : TextEditSettings
    {
        string displayFormat;

        public string DisplayFormat { get => displayFormat; set { displayFormat = value; Changed(); } }

        string Shown => displayFormat ?? (MaskUseAsDisplayFormat ? Mask : null) ?? "d";

        internal override string Format(object v) => Dx.Format(Dx.ParseDate(v, Mask), Shown);

        internal override FrameworkElement CreateEditor() => Setup(new DateEdit());

        internal override object ToColumn(object v, Type type) =>
            type == typeof(string) && v is DateTime d ? d.ToString(string.IsNullOrEmpty(Mask) ? "yyyy-MM-dd" : Mask) : base.ToColumn(v, type);
    }

    public class CheckEditSettings : BaseEditSettings
    {
        internal override string Format(object v) => Dx.ToBool(v).ToString();

        internal override FrameworkElement CreateEditor() => new CheckEdit { HorizontalAlignment = HorizontalAlignment.Center };

        internal override FrameworkElement CreateDisplay(Binding b)
        {
            b.Converter = new Conv(v => Dx.ToBool(v));
            var c = new CheckBox { IsHitTestVisible = false, Focusable = false, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            c.SetBinding(ToggleButton.IsCheckedProperty, b);
            return c;
        }
    }

    // 값(ValueMember) 을 목록에서 찾아 DisplayMember 글자로 보인다
    public class LookUpEditSettingsBase : BaseEditSettings
    {
        IEnumerable itemsSource;
        Dictionary<string, string> map;

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is IBindingList o) o.ListChanged -= Reset;
                itemsSource = value;
                if (value is IBindingList n) n.ListChanged += Reset;
                map = null;
                Changed();
            }
        }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        void Reset(object sender, ListChangedEventArgs e) => map = null;

        internal override string Format(object v)
        {
            if (Dx.Empty(v) || itemsSource == null) return "";
            if (map == null)
            {
                map = new Dictionary<string, string>();
                foreach (var item in itemsSource)
                {
                    var key = Dx.Text(Dx.Member(item, ValueMember));
                    if (!map.ContainsKey(key)) map[key] = Dx.Text(Dx.Member(item, DisplayMember));
                }
            }
            return map.TryGetValue(Dx.Text(v), out var t) ? t : "";
        }

        internal T Setup<T>(T e) where T : LookUpEditBase
        {
            e.DisplayMember = DisplayMember;
            e.ValueMember = ValueMember;
            e.ItemsSource = itemsSource;
            return e;
        }
    }

    public class ComboBoxEditSettings : LookUpEditSettingsBase
    {
        internal override FrameworkElement CreateEditor() => Setup(new ComboBoxEdit());
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    // 목록 팝업이 DataGrid 인 LookUpEdit: AutoPopulateColumns 면 DataView 의 모든 열을 보인다
    public class LookUpEdit : LookUpEditBase
    {
        public bool AutoPopulateColumns { get; set; } = true;

        public bool ImmediatePopup { get => immediate; set => immediate = value; }

        public bool IncrementalFiltering { get => filtering; set => filtering = value; }

        public bool AutoComplete { get => autoComplete; set => autoComplete = value; }

        public bool IsPopupAutoWidth { get; set; }

        internal override Selector CreateList()
        {
            var g = new DataGrid
            {
                IsReadOnly = true, AutoGenerateColumns = false, CanUserAddRows = false, SelectionMode = DataGridSelectionMode.Single,
                IsSynchronizedWithCurrentItem = false, MaxHeight = 300, GridLinesVisibility = DataGridGridLinesVisibility.None,
                HeadersVisibility = AutoPopulateColumns ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None
            };
            var names = new List<string>();
            // Only a DataView source gets one grid column per table column here. Any other source
            // shows just the DisplayMember column, even when AutoPopulateColumns is true. The
            // DevExpress LookUpEdit instead builds columns from the fields of whatever list is
            // bound.
            if (AutoPopulateColumns && ItemsSource is System.Data.DataView dv)
                foreach (System.Data.DataColumn c in dv.Table.Columns) names.Add(c.ColumnName);
            else names.Add(DisplayMember);
            foreach (var n in names)
                g.Columns.Add(new DataGridTextColumn { Header = n, Binding = string.IsNullOrEmpty(n) ? new Binding() : new Binding(n) });
            return g;
        }

        internal override void Open()
        {
            base.Open();
            popup.Width = IsPopupAutoWidth ? double.NaN : ActualWidth;
        }
    }

    public class LookUpEditSettings : LookUpEditSettingsBase
    {
        public bool AutoPopulateColumns { get; set; } = true;

        public bool IncrementalFiltering { get; set; }

        public ObservableCollection<ButtonInfo> Buttons { get; } = new ObservableCollection<ButtonInfo>();

        internal override FrameworkElement CreateEditor()
        {
            var e = Setup(new LookUpEdit { AutoPopulateColumns = AutoPopulateColumns, IncrementalFiltering = IncrementalFiltering });
            foreach (var b in Buttons) e.Buttons.Add(b);
            return e;
        }
    }
}
