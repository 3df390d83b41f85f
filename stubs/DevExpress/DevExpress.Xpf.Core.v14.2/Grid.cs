// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// GridControl 은 View(TableView/TreeListView) 를 담고, View 는 DataGrid 로 DataView 의 행을 보이고 편집한다.
// 행 핸들 = 보이는 순서의 번호. 칸 편집은 열의 EditSettings 편집기로 하고, 확정 때 Validate 와 CellValueChanged 를 올린다.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Only None exists here, and no shown code reads AutoGenerateColumns. DevExpress also has
    /// AddNew, KeepOld and RemoveOld, and can build columns from the data source.
    /// </summary>
    public enum AutoGenerateColumnsMode { None }

    /// <summary>
    /// DevExpress also has a None style. In this stub, Row makes the whole DataGrid read-only in
    /// Sync instead of only moving focus by row.
    /// </summary>
    public enum GridViewNavigationStyle { Cell, Row }

    public class FocusedRowChangedEventArgs : RoutedEventArgs { }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowHandleChangedEventArgs : RoutedEventArgs { }

    public delegate void FocusedRowHandleChangedEventHandler(object sender, FocusedRowHandleChangedEventArgs e);

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        internal CellValueChangedEventArgs(object row, ColumnBase column, object value, object oldValue)
        {
            Row = row; Column = column; Value = value; OldValue = oldValue;
        }
        public object Row { get; }
        public ColumnBase Column { get; }
        public object Value { get; }
        public object OldValue { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GridCellValidationEventArgs : ValidationEventArgs
    {
        internal GridCellValidationEventArgs(ColumnBase column, object value) : base(value) { Column = column; }
        public ColumnBase Column { get; }
    }

    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);

    public class DataControlBase : ContentControl
    {
        object itemsSource;

        public DataControlBase()
        {
            Template = Dx.Plain();
            IsTabStop = false;
        }

        public object ItemsSource { get => itemsSource; set { itemsSource = value; (Content as DataViewBase)?.Bind(); } }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Dx.Forward(this, e, Content as UIElement);
        }
    }

    [System.Windows.Markup.ContentProperty("Columns")]
    public class GridControl : DataControlBase
    {
        public GridControl()
        {
            Columns.CollectionChanged += (s, e) => View?.Sync();
            Bands.CollectionChanged += (s, e) => View?.Sync();
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public ObservableCollection<GridControlBand> Bands { get; } = new ObservableCollection<GridControlBand>();

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        public bool AutoPopulateColumns { get; set; }

        public DataViewBase View
        {
            get => Content as DataViewBase;
            set { value.owner = this; Content = value; value.Bind(); }
        }

        internal IEnumerable<ColumnBase> AllColumns => Bands.Count > 0 ? Bands.SelectMany(b => b.Columns) : Columns;

        public object GetFocusedRow() => View?.grid.SelectedItem;

        public object SelectedItem { get => GetFocusedRow(); set => View.Select(value); }

        public void UnselectAll() => View?.grid.UnselectAll();

        public int GetRowHandleByVisibleIndex(int visibleIndex) => View != null && visibleIndex >= 0 && visibleIndex < View.grid.Items.Count ? visibleIndex : int.MinValue;

        /// <summary>
        /// This always gives false because the stub never groups rows; in DevExpress, group rows
        /// get negative handles, and this returns true for them.
        /// </summary>
        public bool IsGroupRowHandle(int rowHandle) => false; // 묶음(그룹) 행은 만들지 않는다

        public object GetCellValue(int rowHandle, string fieldName) =>
            View != null && rowHandle >= 0 && rowHandle < View.grid.Items.Count ? Dx.Member(View.grid.Items[rowHandle], fieldName) : null;
    }

    public class ColumnBase : FrameworkContentElement
    {
        internal CellColumn cell;
        bool visible = true;
        BaseEditSettings settings;

        public string FieldName { get; set; }

        public object Header { get; set; }

        public double Width { get; set; } = double.NaN;

        public bool? AllowEditing { get; set; }

        public bool? AllowSorting { get; set; }

        public bool ReadOnly { get; set; }

        public bool Visible { get => visible; set { visible = value; if (cell != null) cell.Visibility = value ? Visibility.Visible : Visibility.Collapsed; } }

        public BaseEditSettings EditSettings { get => settings; set { settings = value; if (value != null) value.owner = this; Refresh(); } }

        public DataTemplate CellTemplate { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        internal BaseEditSettings Settings => settings ?? (settings = new TextEditSettings { owner = this });

        internal void Refresh() => cell?.Refresh();
    }

    public class GridColumn : ColumnBase
    {
        public event GridCellValidationEventHandler Validate;

        internal void RaiseValidate(GridCellValidationEventArgs e) => Validate?.Invoke(this, e);
    }

    [System.Windows.Markup.ContentProperty("Columns")]
    public class GridControlBand : FrameworkContentElement
    {
        public object Header { get; set; }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
    }

    // DataGrid 를 담은 보기: 선택 = 포커스 행, 편집 확정, 이벤트
    public class DataViewBase : ContentControl
    {
        internal readonly DataGrid grid = new DataGrid
        {
            AutoGenerateColumns = false, CanUserAddRows = false, CanUserDeleteRows = false, SelectionMode = DataGridSelectionMode.Single,
            SelectionUnit = DataGridSelectionUnit.FullRow, IsSynchronizedWithCurrentItem = false, HeadersVisibility = DataGridHeadersVisibility.Column
        };
        internal GridControl owner;
        bool quiet, committing, toggled;
        IBindingList source;

        public DataViewBase()
        {
            Template = Dx.Plain();
            IsTabStop = false;
            Content = grid;
            Loaded += (s, e) => Sync();
            grid.SelectionChanged += (s, e) => { if (e.OriginalSource == grid && !quiet) RaiseFocus(); };
            grid.PreviewMouseLeftButtonDown += OnGridMouseDown;
            grid.PreviewMouseLeftButtonUp += (s, e) => { if (toggled) e.Handled = true; toggled = false; };
            // DataGrid 가 처리한 왼쪽 단추 누름도 View 의 MouseLeftButtonDown 처리기에 닿게 한다
            grid.AddHandler(MouseLeftButtonDownEvent, (MouseButtonEventHandler)((s, e) => { if (!toggled && Dx.Up<ButtonBase>(e.OriginalSource) == null) e.Handled = false; }), true);
        }

        public bool AutoWidth { get; set; }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public int FocusedRowHandle { get => grid.SelectedIndex < 0 ? int.MinValue : grid.SelectedIndex; set => MoveFocusedRow(value); }

        public void MoveFocusedRow(int rowHandle)
        {
            grid.SelectedIndex = rowHandle >= 0 && rowHandle < grid.Items.Count ? rowHandle : -1;
            if (grid.SelectedItem != null) grid.ScrollIntoView(grid.SelectedItem);
        }

        // 칸 편집을 확정하고 행 편집(DataRowView.EndEdit)을 마친다
        public void CommitEditing() => Later(() => grid.CommitEdit(DataGridEditingUnit.Row, true));

        /// <summary>
        /// This stub ignores both flags and acts like the parameterless overload, unlike
        /// DevExpress, where closeEditor decides whether the active editor closes after the commit.
        /// </summary>
        public void CommitEditing(bool forceCommit, bool closeEditor) => CommitEditing();

        // 행 편집을 취소해 편집 전 값으로 되돌린다
        public void CancelRowEdit() => Later(() => grid.CancelEdit(DataGridEditingUnit.Row));

        // CellValueChanged 처리기 안(칸 확정 중)에서 부르면 확정이 끝난 뒤에 한다
        internal void Later(Action a)
        {
            if (committing) Dispatcher.BeginInvoke(a, DispatcherPriority.Send); else a();
        }

        internal void Select(object item)
        {
            grid.SelectedItem = item;
            if (item != null) grid.ScrollIntoView(item);
        }

        internal virtual IEnumerable Rows(object itemsSource) => itemsSource as IEnumerable ?? (itemsSource as IListSource)?.GetList();

        internal virtual bool BeforeRefresh() => false;

        internal virtual void RaiseCellChanging(object row, ColumnBase column, object value) { }

        internal virtual void RaiseCellChanged(object row, ColumnBase column, object value, object oldValue) { }

        internal virtual void RaiseFocus() => FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs());

        internal virtual void SourceChanged(ListChangedEventArgs e) { }

        // ItemsSource 를 보인다; BeforeLayoutRefresh 가 취소하지 않으면 첫 행에 포커스를 둔다
        internal void Bind()
        {
            if (committing) { Dispatcher.BeginInvoke((Action)Bind); return; }
            var src = owner?.ItemsSource;
            if (source != null) source.ListChanged -= OnSourceChanged;
            source = (src as IListSource)?.GetList() as IBindingList ?? src as IBindingList;
            if (source != null) source.ListChanged += OnSourceChanged;
            bool cancel = src != null && BeforeRefresh();
            var old = grid.SelectedItem;
            quiet = true;
            try
            {
                grid.CancelEdit(DataGridEditingUnit.Row);
                Sync();
                grid.ItemsSource = Rows(src);
                if (!cancel && grid.Items.Count > 0) grid.SelectedIndex = 0;
            }
            finally { quiet = false; }
            if (!Equals(old, grid.SelectedItem)) RaiseFocus();
        }

        void OnSourceChanged(object sender, ListChangedEventArgs e) => SourceChanged(e);

        internal void Rebind()
        {
            var cur = grid.SelectedItem;
            quiet = true;
            try { grid.CommitEdit(DataGridEditingUnit.Row, true); grid.ItemsSource = Rows(owner?.ItemsSource); grid.SelectedItem = cur; }
            finally { quiet = false; }
            if (!Equals(cur, grid.SelectedItem)) RaiseFocus();
        }

        // GridControl 의 열로 DataGrid 열을 다시 세운다
        internal void Sync()
        {
            if (owner == null) return;
            grid.IsReadOnly = this is TableView t && (!t.AllowEditing || t.NavigationStyle == GridViewNavigationStyle.Row);
            // Sorting is switched off for TreeListView in this stub, whereas the DevExpress
            // TreeListView sorts nodes within their levels.
            grid.CanUserSortColumns = !(this is TreeListView);
            var cols = new List<DataGridColumn>();
            foreach (var c in owner.AllColumns)
            {
                var d = c.cell ?? (c.cell = new CellColumn(c));
                d.view = this;
                var band = owner.Bands.FirstOrDefault(b => b.Columns.Contains(c));
                d.Header = band == null ? c.Header : (band.Columns[0] == c ? band.Header : "") + "\n" + c.Header;
                d.HeaderTemplate = c.HeaderTemplate;
                d.Width = AutoWidth ? new DataGridLength(double.IsNaN(c.Width) ? 100 : c.Width, DataGridLengthUnitType.Star)
                    : double.IsNaN(c.Width) ? DataGridLength.Auto : new DataGridLength(c.Width);
                d.IsReadOnly = c.ReadOnly || c.AllowEditing == false || c.CellTemplate != null || string.IsNullOrEmpty(c.FieldName);
                d.CanUserSort = c.AllowSorting != false && !string.IsNullOrEmpty(c.FieldName);
                d.SortMemberPath = c.FieldName;
                d.Visibility = c.Visible ? Visibility.Visible : Visibility.Collapsed;
                cols.Add(d);
            }
            if (cols.SequenceEqual(grid.Columns)) return;
            grid.Columns.Clear();
            foreach (var d in cols) grid.Columns.Add(d);
        }

        // 칸 편집 확정: 열 형식으로 바꾸고 Validate, 행에 쓰고 CellValueChanged
        internal bool CommitCell(ColumnBase col, FrameworkElement editor)
        {
            var row = editor.DataContext as DataRowView;
            if (row == null || string.IsNullOrEmpty(col.FieldName) || !row.Row.Table.Columns.Contains(col.FieldName)) return true;
            (editor as TextEditBase)?.Commit();
            if (Dx.SameValue(EditorValue(editor), editor.Tag)) return true;   // 편집기 값을 손대지 않았으면 행에 쓰지 않는다
            var type = row.Row.Table.Columns[col.FieldName].DataType;
            object value = col.Settings.ToColumn(EditorValue(editor), type), old = row[col.FieldName];
            if (Dx.SameValue(value, old)) return true;
            var v = new GridCellValidationEventArgs(col, value);
            (col as GridColumn)?.RaiseValidate(v);
            if (!v.IsValid) return Fail(editor, v.ErrorContent);
            try { row[col.FieldName] = value; }
            catch (Exception ex) { return Fail(editor, ex.Message); }
            committing = true;
            try { RaiseCellChanged(row, col, row[col.FieldName], old); }
            finally { committing = false; }
            return true;
        }

        static bool Fail(FrameworkElement editor, object error)
        {
            if (editor is TextEditBase t) t.ShowError(error); else editor.ToolTip = error;
            return false;
        }

        internal static object EditorValue(FrameworkElement editor) => editor is TextEditBase t ? t.EditValue : (object)(((ToggleButton)editor).IsChecked == true);

        // 칸 안의 단추를 누르면 먼저 그 행에 포커스; 체크 칸은 한 번 눌러 바로 바꾸고 확정한다
        void OnGridMouseDown(object sender, MouseButtonEventArgs e)
        {
            var row = Dx.Up<DataGridRow>(e.OriginalSource);
            if (row == null) return;
            if (Dx.Up<ButtonBase>(e.OriginalSource) != null && !row.IsSelected) { Select(row.Item); return; }
            var cell = Dx.Up<DataGridCell>(e.OriginalSource);
            if (cell == null || cell.IsEditing || cell.IsReadOnly || !(cell.Column is CellColumn cc) || !(cc.col.Settings is CheckEditSettings)) return;
            Select(row.Item);
            grid.CurrentCell = new DataGridCellInfo(row.Item, cell.Column);
            grid.BeginEdit();
            if (cell.IsEditing && cell.Content is CheckEdit ce)
            {
                ce.IsChecked = ce.IsChecked != true;
                if (cell.IsEditing) grid.CommitEdit(DataGridEditingUnit.Cell, true);
            }
            toggled = e.Handled = true;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Dx.Forward(this, e, grid);
        }
    }

    public class GridViewBase : DataViewBase { }

    public class TableView : GridViewBase
    {
        public bool AllowEditing { get; set; } = true;

        public bool ShowGroupPanel { get; set; } = true;   // 묶음은 만들지 않으므로 묶음 판도 없다

        public bool ShowTotalSummary { get; set; }          // 합계 항목(TotalSummary)이 정해지지 않으면 보일 것이 없다

        public GridViewNavigationStyle NavigationStyle { get; set; }   // Row: 행만 고르고 칸은 편집하지 않는다

        public event FocusedRowHandleChangedEventHandler FocusedRowHandleChanged;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CellValueChangedEventHandler CellValueChanging;

        public event CancelRoutedEventHandler BeforeLayoutRefresh;

        public void MoveFirstRow() => MoveFocusedRow(0);

        public int GetRowHandleByMouseEventArgs(MouseEventArgs e) =>
            Dx.Up<DataGridRow>(e.OriginalSource) is DataGridRow r ? r.GetIndex() : int.MinValue;

        public ColumnBase GetColumnByMouseEventArgs(MouseEventArgs e) =>
            (Dx.Up<DataGridCell>(e.OriginalSource)?.Column as CellColumn)?.col;

        internal override bool BeforeRefresh()
        {
            var e = new CancelRoutedEventArgs();
            BeforeLayoutRefresh?.Invoke(this, e);
            return e.Cancel;
        }

        internal override void SourceChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
                BeforeRefresh();
        }

        internal override void RaiseFocus()
        {
            base.RaiseFocus();
            FocusedRowHandleChanged?.Invoke(this, new FocusedRowHandleChangedEventArgs());
        }

        internal override void RaiseCellChanging(object row, ColumnBase column, object value) =>
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(row, column, value, Dx.Member(row, column.FieldName)));

        internal override void RaiseCellChanged(object row, ColumnBase column, object value, object oldValue) =>
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, column, value, oldValue));

        // 보이는 열을 보이는 순서의 행으로 .xls(BIFF8) 에 쓴다: Value 는 값 그대로, Text 는 보이는 글자
        public void ExportToXls(string filePath, XlsExportOptions options)
        {
            grid.CommitEdit(DataGridEditingUnit.Row, true);
            var cols = owner.AllColumns.Where(c => c.Visible && !string.IsNullOrEmpty(c.FieldName)).ToList();
            var book = new HSSFWorkbook();
            var sheet = book.CreateSheet("Sheet1");
            var dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd");
            int r = 0;
            if (owner.Bands.Count > 0)
            {
                var bandRow = sheet.CreateRow(r++);
                int at = 0;
                foreach (var b in owner.Bands)
                {
                    int n = b.Columns.Count(cols.Contains);
                    if (n == 0) continue;
                    bandRow.CreateCell(at).SetCellValue(Dx.Text(b.Header));
                    if (n > 1) sheet.AddMergedRegion(new CellRangeAddress(0, 0, at, at + n - 1));
                    at += n;
                }
            }
            var head = sheet.CreateRow(r++);
            for (int i = 0; i < cols.Count; i++) head.CreateCell(i).SetCellValue(Dx.Text(cols[i].Header));
            bool text = options?.TextExportMode == TextExportMode.Text;
            foreach (var item in grid.Items)
            {
                var row = sheet.CreateRow(r++);
                for (int i = 0; i < cols.Count; i++)
                {
                    var v = Dx.Member(item, cols[i].FieldName);
                    var cell = row.CreateCell(i);
                    if (Dx.Empty(v)) continue;
                    if (text || cols[i].Settings is LookUpEditSettingsBase) cell.SetCellValue(cols[i].Settings.Format(v));
                    else if (v is DateTime d) { cell.SetCellValue(d); cell.CellStyle = dateStyle; }
                    else if (v is bool b) cell.SetCellValue(b);
                    else if (v is string || v is char || !(v is IConvertible)) cell.SetCellValue(Dx.Text(v));
                    else cell.SetCellValue(Convert.ToDouble(v));
                }
            }
            using (var fs = File.Create(filePath)) book.Write(fs);
        }
    }

    // 부모/자식 나무: KeyFieldName/ParentFieldName 으로 깊이 우선 순서를 만들고, 펼친 마디의 자식만 보인다
    public class TreeListView : DataViewBase
    {
        readonly HashSet<string> expanded = new HashSet<string>();
        readonly Dictionary<object, int> depth = new Dictionary<object, int>();
        readonly HashSet<object> parents = new HashSet<object>();
        bool pending;

        public string KeyFieldName { get; set; }

        public string ParentFieldName { get; set; }

        public event TreeListCellValueChangedEventHandler CellValueChanged;

        public void ExpandAllNodes()
        {
            if (owner?.ItemsSource is IEnumerable src)
                foreach (var r in src) expanded.Add(Key(r, KeyFieldName));
            Rebind();
        }

        // 열린 편집기를 닫고 값을 행에 넣는다
        public void CloseEditor() => Later(() => grid.CommitEdit(DataGridEditingUnit.Cell, true));

        static string Key(object row, string field) => Dx.Text(Dx.Member(row, field));

        internal override IEnumerable Rows(object itemsSource)
        {
            depth.Clear();
            parents.Clear();
            if (!(itemsSource is IEnumerable src) || string.IsNullOrEmpty(KeyFieldName)) return itemsSource as IEnumerable;
            var rows = src.Cast<object>().ToList();
            var keys = new HashSet<string>(rows.Select(r => Key(r, KeyFieldName)));
            var kids = rows.ToLookup(r =>
            {
                var p = Key(r, ParentFieldName);
                return p.Length > 0 && p != Key(r, KeyFieldName) && keys.Contains(p) ? p : "";
            });
            var list = new List<object>();
            void Add(string parent, int level)
            {
                foreach (var r in kids[parent])
                {
                    if (depth.ContainsKey(r)) continue;
                    depth[r] = level;
                    list.Add(r);
                    var k = Key(r, KeyFieldName);
                    if (kids.Contains(k)) parents.Add(r);
                    if (expanded.Contains(k)) Add(k, level + 1);
                }
            }
            Add("", 0);
            return list;
        }

        // 행이 더해지거나 지워지거나 옮겨지면 (편집 확정이 끝난 뒤) 나무 순서를 다시 만든다
        internal override void SourceChanged(ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged || pending) return;
            pending = true;
            Dispatcher.BeginInvoke((Action)(() => { pending = false; Rebind(); }));
        }

        // 첫 열 앞에 들여쓰기와 펼침 단추를 붙인다
        internal FrameworkElement Indent(object row, FrameworkElement content)
        {
            depth.TryGetValue(row, out var level);
            var toggle = new TextBlock { Width = 14, VerticalAlignment = VerticalAlignment.Center, Cursor = Cursors.Hand };
            if (parents.Contains(row))
            {
                var k = Key(row, KeyFieldName);
                toggle.Text = expanded.Contains(k) ? "▾" : "▸";
                toggle.MouseLeftButtonDown += (s, e) =>
                {
                    e.Handled = true;
                    if (!expanded.Remove(k)) expanded.Add(k);
                    grid.CommitEdit(DataGridEditingUnit.Row, true);
                    Rebind();
                };
            }
            var panel = new DockPanel { Margin = new Thickness(level * 14, 0, 0, 0) };
            panel.Children.Add(toggle);
            panel.Children.Add(content);
            return panel;
        }

        internal override void RaiseCellChanged(object row, ColumnBase column, object value, object oldValue) =>
            CellValueChanged?.Invoke(this, new TreeListCellValueChangedEventArgs(row, column, value, oldValue));
    }

    // GridColumn 하나를 DataGrid 열로: 보기는 설정의 표시, 편집은 설정의 편집기
    internal sealed class CellColumn : DataGridColumn
    {
        internal readonly ColumnBase col;
        internal DataViewBase view;

        internal CellColumn(ColumnBase col) { this.col = col; }

        internal void Refresh() => NotifyPropertyChanged("Settings");

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            FrameworkElement el = col.CellTemplate != null ? new ContentPresenter { ContentTemplate = col.CellTemplate, Content = dataItem }
                : string.IsNullOrEmpty(col.FieldName) ? new TextBlock()
                : col.Settings.CreateDisplay(new Binding(col.FieldName) { Mode = BindingMode.OneWay });
            if (view is TreeListView tree && DataGridOwner?.Columns.FirstOrDefault(c => c.Visibility == Visibility.Visible) == this)
                el = tree.Indent(dataItem, el);
            return el;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem) =>
            col.CellTemplate != null ? GenerateElement(cell, dataItem) : col.Settings.CreateEditor();

        protected override object PrepareCellForEdit(FrameworkElement editor, RoutedEventArgs editingEventArgs)
        {
            var value = Dx.Member(editor.DataContext, col.FieldName);
            if (editor is TextEditBase t)
            {
                t.EditValue = Dx.Empty(value) ? null : value;
                editor.Tag = t.EditValue;
                t.EditValueChanged += (s, e) => view?.RaiseCellChanging(editor.DataContext, col, t.EditValue);
                t.Focus();
                if (editingEventArgs is TextCompositionEventArgs typed && !t.box.IsReadOnly) { t.box.Text = typed.Text; t.box.CaretIndex = t.box.Text.Length; }
                else t.box.SelectAll();
            }
            else if (editor is ToggleButton b)
            {
                b.IsChecked = Dx.ToBool(value);
                editor.Tag = b.IsChecked == true;
                RoutedEventHandler h = (s, e) => view?.RaiseCellChanging(editor.DataContext, col, b.IsChecked == true);
                b.Checked += h;
                b.Unchecked += h;
                b.Focus();
            }
            return value;
        }

        protected override bool CommitCellEdit(FrameworkElement editingElement) =>
            col.CellTemplate != null || view == null || view.CommitCell(col, editingElement);

        protected override void RefreshCellContent(FrameworkElement element, string propertyName)
        {
            if (propertyName == "Settings" && (element as DataGridCell ?? Dx.Up<DataGridCell>(element)) is DataGridCell c && !c.IsEditing)
                c.Content = GenerateElement(c, c.DataContext);
            else base.RefreshCellContent(element, propertyName);
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListCellValueChangedEventArgs : CellValueChangedEventArgs
    {
        internal TreeListCellValueChangedEventArgs(object row, ColumnBase column, object value, object oldValue) : base(row, column, value, oldValue) { }
    }

    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);
}

namespace DevExpress.XtraPrinting
{
    public enum TextExportMode { Value, Text }

    public class XlsExportOptions
    {
        public TextExportMode TextExportMode { get; set; }
    }
}
