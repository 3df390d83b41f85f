// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 편집기: TextBox 를 감싼 TextEdit (마스크, EditValue), 버튼, 팝업 달력의 DateEdit, 목록 팝업의 ComboBoxEdit,
// CheckEdit, PasswordBoxEdit, ImageEdit, DateNavigator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CultureInfo = System.Globalization.CultureInfo;
using NumberStyles = System.Globalization.NumberStyles;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>
    /// Only None and Critical exist in this stub; the DevExpress enum also has other members, among
    /// them Default, Information and Warning.
    /// </summary>
    public enum ErrorType { None, Critical }
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Only three mask kinds exist here; DevExpress also offers other kinds, among them RegEx,
    /// Simple and Regular masks.
    /// </summary>
    public enum MaskType { None, DateTime, Numeric }

    /// <summary>
    /// Only three glyphs exist here, each shown as a single character by ButtonInfo.Create;
    /// DevExpress defines many more glyph kinds.
    /// </summary>
    public enum GlyphKind { Cancel, Search, Refresh }

    public class EditValueChangedEventArgs : RoutedEventArgs { }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class ValidationEventArgs : RoutedEventArgs
    {
        internal ValidationEventArgs(object value) { Value = value; }
        public object Value { get; }
        public bool IsValid { get; set; } = true;
        public DevExpress.XtraEditors.DXErrorProvider.ErrorType ErrorType { get; set; }
        public object ErrorContent { get; set; }
    }

    // 글자 편집기의 바탕: 안쪽 TextBox 와 오른쪽 버튼 자리, EditValue 와 글자의 동기화
    public class TextEditBase : ContentControl
    {
        internal readonly TextBox box = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
        internal readonly StackPanel side = new StackPanel { Orientation = Orientation.Horizontal };
        internal readonly DockPanel dock = new DockPanel();
        object editValue;
        bool syncing;

        public TextEditBase()
        {
            Template = Dx.Plain();
            IsTabStop = false;
            DockPanel.SetDock(side, Dock.Right);
            dock.Children.Add(side);
            dock.Children.Add(box);
            Content = dock;
            box.SetBinding(HorizontalContentAlignmentProperty, new Binding("HorizontalContentAlignment") { Source = this });
            box.TextChanged += (s, e) => { if (!syncing) Typed(); };
            box.LostKeyboardFocus += (s, e) => { if (!InPopup(e.NewFocus)) Commit(); };
        }

        public event EditValueChangedEventHandler EditValueChanged;

        public object EditValue { get => editValue; set => SetCore(value, true); }

        public string Text
        {
            get => box.Text;
            set { if (Live) box.Text = value ?? ""; else { Show(value); Commit(); } }
        }

        // 값을 바꾸고 (필요하면 글자도), 바뀌었으면 그 자리에서 EditValueChanged 를 올린다
        internal void SetCore(object v, bool show)
        {
            v = Coerce(v);
            var old = editValue;
            editValue = v;
            if (show) ShowValue();
            if (!Equals(old, v)) EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        internal void Show(string text)
        {
            syncing = true;
            try { box.Text = text ?? ""; } finally { syncing = false; }
        }

        internal virtual bool Live => true;                 // 입력하는 대로 EditValue 가 바뀐다
        internal virtual object Coerce(object v) => v;
        internal virtual object Parse(string text) => text;
        internal virtual string Format(object v) => Dx.Text(v);
        internal virtual void ShowValue() => Show(Format(editValue));
        internal virtual void Typed() { if (Live) SetCore(Parse(box.Text), false); }
        internal virtual void Commit() { if (!Live) SetCore(Parse(box.Text), true); else if (!box.IsKeyboardFocused) ShowValue(); }
        internal virtual bool InPopup(IInputElement focus) => false;

        internal void ShowError(object error)
        {
            box.BorderBrush = Brushes.Red;
            ToolTip = error;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !box.AcceptsReturn) Commit();
            base.OnPreviewKeyDown(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Dx.Forward(this, e, box);
        }
    }

    public class TextEdit : TextEditBase
    {
        string mask, nullText;
        MaskType maskType;
        bool maskAsDisplay, readOnly;
        TextBlock hint;

        /// <summary>
        /// In this stub the mask only shapes how EditValue is converted and how text is shown;
        /// typing is never restricted, unlike DevExpress, whose masked editors reject keystrokes
        /// that do not fit the mask.
        /// </summary>
        public string Mask { get => mask; set { mask = value; ShowValue(); } }

        public MaskType MaskType { get => maskType; set { maskType = value; SetCore(EditValue, true); } }

        public bool MaskUseAsDisplayFormat { get => maskAsDisplay; set { maskAsDisplay = value; ShowValue(); } }

        public bool IsReadOnly { get => readOnly; set { readOnly = value; box.IsReadOnly = value; } }

        public bool AcceptsReturn { get => box.AcceptsReturn; set => box.AcceptsReturn = value; }

        public TextWrapping TextWrapping { get => box.TextWrapping; set => box.TextWrapping = value; }

        // 비어 있을 때 흐리게 보여 주는 안내 글자
        public string NullText
        {
            get => nullText;
            set
            {
                nullText = value;
                if (hint == null)
                {
                    hint = new TextBlock { Foreground = Brushes.Gray, IsHitTestVisible = false, Margin = new Thickness(4, 0, 4, 0), VerticalAlignment = VerticalAlignment.Center };
                    dock.Children.Remove(box);
                    var g = new System.Windows.Controls.Grid();
                    g.Children.Add(box);
                    g.Children.Add(hint);
                    dock.Children.Add(g);
                    box.TextChanged += (s, e) => ShowHint();
                    box.GotKeyboardFocus += (s, e) => ShowHint();
                    box.LostKeyboardFocus += (s, e) => ShowHint();
                }
                hint.Text = value;
                ShowHint();
            }
        }

        void ShowHint() => hint.Visibility = box.Text.Length == 0 && !box.IsKeyboardFocused ? Visibility.Visible : Visibility.Collapsed;

        internal bool ReadOnlyEdit => readOnly;

        internal string DisplayMask => maskAsDisplay || box.IsKeyboardFocused ? mask : null;

        // 숫자 마스크면 EditValue 는 언제나 decimal, 날짜 마스크면 DateTime
        internal override object Coerce(object v)
        {
            if (Dx.Empty(v)) return v;
            if (maskType == MaskType.Numeric)
            {
                if (v is string s) return decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? d : 0m;
                try { return Convert.ToDecimal(v, CultureInfo.CurrentCulture); } catch (Exception) { return v; }
            }
            if (maskType == MaskType.DateTime) return Dx.ParseDate(v, mask);
            return v;
        }

        internal override object Parse(string text) => maskType == MaskType.Numeric && text.Trim().Length == 0 ? 0m : (object)text;

        internal override string Format(object v) => maskType == MaskType.None ? Dx.Text(v) : Dx.Format(v, DisplayMask);
    }

    public class ButtonInfo : FrameworkContentElement
    {
        public GlyphKind GlyphKind { get; set; }

        public event RoutedEventHandler Click;

        internal Button Create()
        {
            var b = new Button { Focusable = false, MinWidth = 20, Padding = new Thickness(2, 0, 2, 0) };
            b.Content = GlyphKind == GlyphKind.Cancel ? "✕" : GlyphKind == GlyphKind.Search ? "…" : "↻";
            b.Click += (s, e) => Click?.Invoke(this, new RoutedEventArgs());
            return b;
        }
    }

    // 오른쪽에 ButtonInfo 단추를 단다
    public class ButtonEdit : TextEdit
    {
        internal Button drop;

        public ButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => ShowButtons();
        }

        public ObservableCollection<ButtonInfo> Buttons { get; } = new ObservableCollection<ButtonInfo>();

        internal void ShowButtons()
        {
            side.Children.Clear();
            if (drop != null) side.Children.Add(drop);
            foreach (var b in Buttons) side.Children.Add(b.Create());
        }
    }

    // 내림 단추와 팝업
    public class PopupBaseEdit : ButtonEdit
    {
        internal readonly Popup popup = new Popup { StaysOpen = true, Placement = PlacementMode.Bottom };

        public PopupBaseEdit()
        {
            popup.PlacementTarget = this;
            drop = new Button { Content = "▾", Focusable = false, MinWidth = 18 };
            drop.Click += (s, e) => { if (popup.IsOpen) popup.IsOpen = false; else if (!ReadOnlyEdit) Open(); box.Focus(); };
            ShowButtons();
        }

        public bool IsPopupOpen => popup.IsOpen;

        internal virtual void Open()
        {
            popup.MinWidth = ActualWidth;
            popup.IsOpen = true;
        }

        internal override bool InPopup(IInputElement focus) =>
            popup.Child != null && focus is DependencyObject d && (popup.Child == d || popup.Child.IsAncestorOf(d));

        internal override void Commit()
        {
            base.Commit();
            popup.IsOpen = false;
        }
    }

    // 날짜: 글자는 Mask (없으면 짧은 날짜) 로 보이고, 확정(Enter, 포커스 이동, 달력 선택) 때 EditValue 가 된다
    public class DateEdit : PopupBaseEdit
    {
        readonly Calendar calendar = new Calendar();

        public DateEdit()
        {
            popup.Child = calendar;
            calendar.SelectedDatesChanged += (s, e) =>
            {
                if (!popup.IsOpen || calendar.SelectedDate == null) return;
                popup.IsOpen = false;
                Mouse.Capture(null);
                SetCore(calendar.SelectedDate, true);
                box.Focus();
            };
        }

        public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }

        internal override bool Live => false;
        internal override object Coerce(object v) => Dx.ParseDate(v, Mask);
        internal override string Format(object v) => Dx.Format(v, string.IsNullOrEmpty(Mask) ? "d" : Mask);

        internal override void Open()
        {
            calendar.SelectedDate = EditValue as DateTime?;
            calendar.DisplayDate = EditValue as DateTime? ?? DateTime.Today;
            base.Open();
        }
    }

    // 목록에서 고르는 편집기의 바탕: ItemsSource/Items, DisplayMember/ValueMember, 선택과 EditValue
    public class LookUpEditBase : PopupBaseEdit
    {
        IEnumerable itemsSource;
        object selected, hint;
        int pendingIndex = -1;
        internal readonly List<object> items = new List<object>();
        internal Selector list;
        internal bool immediate, filtering, autoComplete;

        public LookUpEditBase()
        {
            box.PreviewMouseLeftButtonDown += (s, e) => { if (box.IsReadOnly && !ReadOnlyEdit) { if (popup.IsOpen) popup.IsOpen = false; else Open(); } };
        }

        public event RoutedEventHandler SelectedIndexChanged;

        public IEnumerable ItemsSource { get => itemsSource; set { itemsSource = value; ShowValue(); } }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public object SelectedItem => selected;

        public int SelectedIndex
        {
            get => selected == null ? -1 : Source.IndexOf(selected);
            set
            {
                var src = Source;
                pendingIndex = value >= src.Count ? value : -1;   // XAML 이 항목보다 먼저 정한 번호는 항목이 다 들어온 뒤에 고른다
                Pick(value >= 0 && value < src.Count ? src[value] : null);
            }
        }

        public override void EndInit()
        {
            base.EndInit();
            if (pendingIndex >= 0) SelectedIndex = pendingIndex;
        }

        internal List<object> Source => itemsSource != null ? itemsSource.Cast<object>().ToList() : items;

        internal string DisplayOf(object item) => item is ContentControl c ? Dx.Text(c.Content) : Dx.Text(Dx.Member(item, DisplayMember));

        internal object ValueOf(object item) => item is ContentControl c && string.IsNullOrEmpty(ValueMember) ? c.Content : Dx.Member(item, ValueMember);

        internal void Pick(object item)
        {
            hint = item;
            try { SetCore(item == null ? null : ValueOf(item), true); } finally { hint = null; }
        }

        internal override bool Live => false;
        internal override object Coerce(object v) => v;
        internal override string Format(object v) => DisplayOf(selected);

        // EditValue 에 맞는 항목을 찾아 선택하고 글자를 보인다
        internal override void ShowValue()
        {
            var v = EditValue;
            object found = null;
            if (!Dx.Empty(v))
                found = hint != null && Dx.SameValue(ValueOf(hint), v) ? hint : Source.FirstOrDefault(c => Dx.SameValue(ValueOf(c), v));
            bool changed = !Equals(found, selected);
            selected = found;
            base.ShowValue();
            if (changed) SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
        }

        internal override void Typed()
        {
            if (box.IsReadOnly) return;
            if (immediate && !popup.IsOpen) Open();
            if (!popup.IsOpen) return;
            var t = box.Text;
            var src = filtering ? Source.Where(i => DisplayOf(i).IndexOf(t, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList() : Source;
            list.ItemsSource = src;
            list.SelectedItem = src.FirstOrDefault(i => DisplayOf(i).StartsWith(t, StringComparison.CurrentCultureIgnoreCase));
            if (list.SelectedItem != null && list is ListBox lb) lb.ScrollIntoView(list.SelectedItem);
            else if (list.SelectedItem != null && list is DataGrid dg) dg.ScrollIntoView(list.SelectedItem);
        }

        // 확정: 팝업에서 고른 항목, 아니면 글자와 같은 항목; 맞는 것이 없으면 앞의 선택을 되살린다
        internal override void Commit()
        {
            var t = box.Text;
            if (popup.IsOpen && list?.SelectedItem != null) Pick(list.SelectedItem);
            else if (t != DisplayOf(selected))
            {
                var m = t.Length == 0 ? null : Source.FirstOrDefault(i => DisplayOf(i) == t)
                    ?? (autoComplete ? Source.FirstOrDefault(i => DisplayOf(i).StartsWith(t, StringComparison.CurrentCultureIgnoreCase)) : null);
                if (m != null || t.Length == 0) Pick(m); else ShowValue();
            }
            popup.IsOpen = false;
        }

        internal virtual Selector CreateList() => new ListBox { DisplayMemberPath = DisplayMember, MaxHeight = 300 };

        internal override void Open()
        {
            if (list == null)
            {
                list = CreateList();
                list.Focusable = false;
                list.PreviewMouseLeftButtonUp += (s, e) =>
                {
                    var c = ItemsControl.ContainerFromElement(list, e.OriginalSource as DependencyObject);
                    if (c == null) return;
                    Pick(list.ItemContainerGenerator.ItemFromContainer(c));
                    popup.IsOpen = false;
                    box.Focus();
                };
                popup.Child = list;
            }
            list.ItemsSource = Source;
            list.SelectedItem = selected;
            base.Open();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == Key.Down || e.Key == Key.Up) && !ReadOnlyEdit)
            {
                if (!popup.IsOpen) Open();
                else list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, list.SelectedIndex + (e.Key == Key.Down ? 1 : -1)));
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && popup.IsOpen)
            {
                popup.IsOpen = false;
                ShowValue();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }

    [System.Windows.Markup.ContentProperty("Items")]
    public class ComboBoxEdit : LookUpEditBase
    {
        public IList Items => items;

        public bool IsTextEditable { get => !box.IsReadOnly; set => box.IsReadOnly = !value; }
    }

    public class ComboBoxEditItem : ListBoxItem { }

    public class CheckEdit : CheckBox { }

    public class PasswordBoxEdit : ContentControl
    {
        readonly PasswordBox box = new PasswordBox { VerticalContentAlignment = VerticalAlignment.Center };

        public PasswordBoxEdit()
        {
            Template = Dx.Plain();
            IsTabStop = false;
            Content = box;
        }

        public string Password { get => box.Password; set => box.Password = value ?? ""; }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Dx.Forward(this, e, box);
        }
    }

    // 사진 칸: ShowMenu 이면 오른쪽 단추 메뉴로 파일을 불러오거나 지운다
    public class ImageEdit : ContentControl
    {
        readonly Image image = new Image { Stretch = Stretch.Uniform };

        public ImageEdit()
        {
            Template = Dx.Plain();
            Content = new Border { Child = image, Background = Brushes.Transparent };
        }

        public ImageSource Source { get => image.Source; set => image.Source = value; }

        public bool ShowMenu
        {
            get => ContextMenu != null;
            set
            {
                if (!value) { ContextMenu = null; return; }
                // The menu in this stub offers only load and clear, while the DevExpress ImageEdit
                // menu also has cut, copy, paste and save.
                var load = new MenuItem { Header = "불러오기" };
                var clear = new MenuItem { Header = "지우기" };
                load.Click += (s, e) => Load();
                clear.Click += (s, e) => Clear();
                ContextMenu = new ContextMenu { Items = { load, clear } };
            }
        }

        public void Clear() => Source = null;

        public void ClearError() => ClearValue(ToolTipProperty);

        void Load()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog { Filter = "Image|*.jpg;*.jpeg;*.png;*.bmp;*.gif|*.*|*.*" };
            if (dlg.ShowDialog() != true) return;
            try
            {
                var bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.StreamSource = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(dlg.FileName));   // 저장하는 쪽이 이 MemoryStream 을 읽는다
                bmp.EndInit();
                bmp.StreamSource.Position = 0;
                Source = bmp;
                ClearError();
            }
            catch (Exception ex) { ToolTip = ex.Message; }
        }
    }

    // 달력: FocusedDate 는 고른 날짜, 고르면 SelectedDatesChanged
    public class DateNavigator : Calendar
    {
        public List<DayOfWeek> Workdays { get; } = new List<DayOfWeek>();

        public DateTime FocusedDate
        {
            get => SelectedDate ?? DisplayDate;
            set { DisplayDate = value; SelectedDate = value; }
        }
    }
}
