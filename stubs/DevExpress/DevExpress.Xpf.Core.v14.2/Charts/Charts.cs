// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// ChartControl 은 제목(Titles)을 위에 두고, XYDiagram2D 의 보이는(Visible) BarSideBySideSeries2D 마다
// DataSource(DataView)의 행을 막대로 나란히 그린다. 인수/값 열은 ArgumentDataMember/ValueDataMember 이고,
// 주지 않으면 첫 문자열 열과 첫 숫자 열을 쓴다 (호출하는 곳이 열을 주지 않는다).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty("Diagram")]
    public class ChartControl : Decorator
    {
        readonly StackPanel mTitles = new StackPanel();
        readonly ChartPlot mPlot = new ChartPlot();
        XYDiagram2D mDiagram;

        public ChartControl()
        {
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(mTitles, Dock.Top);
            panel.Children.Add(mTitles);
            panel.Children.Add(mPlot);
            Child = panel;
            Titles.CollectionChanged += (s, e) =>
            {
                mTitles.Children.Clear();
                foreach (Title t in Titles) mTitles.Children.Add(t);
            };
        }

        public ObservableCollection<Title> Titles { get; } = new ObservableCollection<Title>();

        public XYDiagram2D Diagram
        {
            get { return mDiagram; }
            set
            {
                if (mDiagram != null) mDiagram.Changed -= mPlot.InvalidateVisual;
                mDiagram = value;
                mPlot.Diagram = value;
                if (mDiagram != null) mDiagram.Changed += mPlot.InvalidateVisual;
                mPlot.InvalidateVisual();
            }
        }
    }

    public class Title : ContentControl { }

    [ContentProperty("Series")]
    public class XYDiagram2D : FrameworkContentElement
    {
        public XYDiagram2D()
        {
            Series.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (BarSideBySideSeries2D series in e.NewItems) series.Changed += OnChanged;
                OnChanged();
            };
        }

        public ObservableCollection<BarSideBySideSeries2D> Series { get; } = new ObservableCollection<BarSideBySideSeries2D>();

        internal event Action Changed;
        void OnChanged() { Changed?.Invoke(); }
    }

    public class BarSideBySideSeries2D : FrameworkContentElement
    {
        DataView mDataSource;
        bool mVisible = true;

        public string DisplayName { get; set; }
        public string ArgumentDataMember { get; set; }
        public string ValueDataMember { get; set; }

        public DataView DataSource
        {
            get { return mDataSource; }
            set
            {
                if (mDataSource != null) mDataSource.ListChanged -= DataSource_ListChanged;
                mDataSource = value;
                if (mDataSource != null) mDataSource.ListChanged += DataSource_ListChanged;
                Changed?.Invoke();
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; Changed?.Invoke(); }
        }

        internal event Action Changed;
        void DataSource_ListChanged(object sender, ListChangedEventArgs e) { Changed?.Invoke(); }

        /// <summary>(인수, 값) 쌍을 행 순서대로 돌려준다.</summary>
        internal IEnumerable<KeyValuePair<string, double>> Points()
        {
            if (mDataSource == null) yield break;
            DataColumnCollection cols = mDataSource.Table.Columns;
            DataColumn arg = !string.IsNullOrEmpty(ArgumentDataMember) ? cols[ArgumentDataMember]
                : cols.Cast<DataColumn>().FirstOrDefault(c => c.DataType == typeof(string));
            DataColumn val = !string.IsNullOrEmpty(ValueDataMember) ? cols[ValueDataMember]
                : cols.Cast<DataColumn>().FirstOrDefault(c => c != arg && IsNumeric(c.DataType));
            if (val == null) yield break;
            foreach (DataRowView row in mDataSource)
            {
                object v = row[val.Ordinal];
                yield return new KeyValuePair<string, double>(arg == null ? "" : Convert.ToString(row[arg.Ordinal]),
                    v == null || v == DBNull.Value ? 0 : Convert.ToDouble(v, CultureInfo.InvariantCulture));
            }
        }

        static bool IsNumeric(Type t)
        {
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(decimal)
                || t == typeof(double) || t == typeof(float) || t == typeof(byte);
        }
    }

    /// <summary>축, 막대, 인수 이름과 범례를 그린다.</summary>
    internal sealed class ChartPlot : FrameworkElement
    {
        static readonly Brush[] mBrushes = { Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.DarkOrange, Brushes.MediumPurple };
        internal XYDiagram2D Diagram;

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            if (Diagram == null) return;
            var series = Diagram.Series.Select((s, i) => new { s, brush = mBrushes[i % mBrushes.Length] })
                .Where(x => x.s.Visible).Select(x => new { x.s, x.brush, points = x.s.Points().ToList() }).ToList();
            List<string> args = series.SelectMany(x => x.points.Select(p => p.Key)).Distinct().ToList();
            double max = Math.Max(1, series.SelectMany(x => x.points).Select(p => p.Value).DefaultIfEmpty(0).Max());

            Typeface face = new Typeface("Segoe UI");
            double dpi = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            Func<string, FormattedText> text = t => new FormattedText(t, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 11, Brushes.Black, dpi);

            // 범례
            double x0 = 40, lx = x0;
            foreach (var s in series)
            {
                dc.DrawRectangle(s.brush, null, new Rect(lx, 4, 10, 10));
                FormattedText name = text(s.s.DisplayName ?? "");
                dc.DrawText(name, new Point(lx + 14, 2));
                lx += name.Width + 30;
            }
            double top = 24, bottom = ActualHeight - 20, right = ActualWidth - 10;
            if (bottom <= top || right <= x0) return;
            Pen axis = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axis, new Point(x0, top), new Point(x0, bottom));
            dc.DrawLine(axis, new Point(x0, bottom), new Point(right, bottom));
            dc.DrawText(text(max.ToString("#,0.##", CultureInfo.CurrentCulture)), new Point(2, top - 6));
            if (args.Count == 0 || series.Count == 0) return;

            double slot = (right - x0) / args.Count, barWidth = slot * 0.8 / series.Count;
            for (int a = 0; a < args.Count; a++)
            {
                double sx = x0 + a * slot + slot * 0.1;
                for (int i = 0; i < series.Count; i++)
                {
                    double v = series[i].points.Where(p => p.Key == args[a]).Select(p => p.Value).DefaultIfEmpty(0).Sum();
                    double h = Math.Max(0, v) / max * (bottom - top);
                    dc.DrawRectangle(series[i].brush, null, new Rect(sx + i * barWidth, bottom - h, barWidth, h));
                }
                FormattedText label = text(args[a]);
                dc.DrawText(label, new Point(x0 + a * slot + (slot - label.Width) / 2, bottom + 2));
            }
        }
    }
}
