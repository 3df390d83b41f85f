// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// 문서 API 의 작은 형식들: 위치와 범위(문서 글자 위치, 문단 끝마다 한 글자), 글자 속성, 표, 구역, 그림.
// 단위는 DevExpress 기본 단위인 Document (1/300 인치) 이다.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Printing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum SearchOptions { None }
    public enum ShapeRelativeHorizontalPosition { Column }
    public enum ShapeRelativeVerticalPosition { Paragraph }

    public class DocumentPosition
    {
        readonly int mPos;
        internal DocumentPosition(int pos) { mPos = pos; }
        public int ToInt() { return mPos; }
    }

    /// <summary>[Begin, End) 글자 범위. FindAll 이 돌려준 범위는 문서가 고쳐지면 따라 움직인다.</summary>
    public class DocumentRange
    {
        internal int Begin, End;
        internal DocumentRange(int begin, int end) { Begin = begin; End = end; }
        public DocumentPosition Start { get { return new DocumentPosition(Begin); } }
    }

    /// <summary>BeginUpdateCharacters 로 받아 값을 넣고 EndUpdateCharacters 로 범위에 적용한다.</summary>
    public class CharacterProperties
    {
        internal readonly DocumentRange Range;
        internal CharacterProperties(DocumentRange range) { Range = range; }
        public Color? BackColor { get; set; }
    }

    public class Table
    {
        readonly Document mDocument;
        internal readonly W.Table Element;
        internal Table(Document document, W.Table element) { mDocument = document; Element = element; }

        public TableRowCollection Rows { get { return new TableRowCollection(mDocument, Element); } }

        public TableCell this[int row, int column]
        {
            get { return new TableCell(mDocument, Element.Elements<W.TableRow>().ElementAt(row).Elements<W.TableCell>().ElementAt(column)); }
        }
    }

    public class TableRowCollection
    {
        readonly Document mDocument;
        readonly W.Table mTable;
        internal TableRowCollection(Document document, W.Table table) { mDocument = document; mTable = table; }

        public int Count { get { return mTable.Elements<W.TableRow>().Count(); } }

        /// <summary>index 행과 같은 칸 모양의 빈 행을 그 뒤에 넣는다.</summary>
        public void InsertAfter(int index)
        {
            W.TableRow row = mTable.Elements<W.TableRow>().ElementAt(index);
            W.TableRow copy = (W.TableRow)row.CloneNode(true);
            foreach (W.TableCell cell in copy.Elements<W.TableCell>())
            {
                W.Paragraph first = cell.Elements<W.Paragraph>().FirstOrDefault();
                W.Paragraph empty = new W.Paragraph();
                if (first?.ParagraphProperties != null) empty.Append(first.ParagraphProperties.CloneNode(true));
                foreach (var content in cell.ChildElements.Where(e => !(e is W.TableCellProperties)).ToList()) content.Remove();
                cell.Append(empty);
            }
            row.InsertAfterSelf(copy);
            mDocument.OnChanged();
        }
    }

    public class TableCell
    {
        readonly Document mDocument;
        readonly W.TableCell mCell;
        internal TableCell(Document document, W.TableCell cell) { mDocument = document; mCell = cell; }
        public DocumentRange Range { get { return mDocument.RangeOf(mCell); } }
    }

    public class Section
    {
        internal Section(W.SectionProperties properties) { Page = new SectionPage(properties); }
        public SectionPage Page { get; }
    }

    /// <summary>구역의 용지 (w:pgSz).</summary>
    public class SectionPage
    {
        readonly W.SectionProperties mProperties;
        internal SectionPage(W.SectionProperties properties) { mProperties = properties; }

        W.PageSize Size { get { return mProperties.GetFirstChild<W.PageSize>() ?? mProperties.PrependChild(new W.PageSize { Width = 12240, Height = 15840 }); } }

        public bool Landscape
        {
            get { return Size.Orient != null && Size.Orient.Value == W.PageOrientationValues.Landscape; }
            set
            {
                W.PageSize size = Size;
                uint w = size.Width ?? 12240, h = size.Height ?? 15840;
                if (value != (w > h)) { size.Width = h; size.Height = w; }
                size.Orient = value ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait;
            }
        }

        public System.Drawing.Printing.PaperKind PaperKind
        {
            get
            {
                W.PageSize size = Size;
                uint w = Math.Min(size.Width ?? 0, size.Height ?? 0), h = Math.Max(size.Width ?? 0, size.Height ?? 0);
                foreach (System.Drawing.Printing.PaperKind kind in PaperSizes.Kinds)
                {
                    System.Windows.Size s = PaperSizes.Get(kind, false);
                    if (Math.Abs(s.Width * 15 - w) < 20 && Math.Abs(s.Height * 15 - h) < 20) return kind;
                }
                return System.Drawing.Printing.PaperKind.Custom;
            }
            set
            {
                System.Windows.Size s = PaperSizes.Get(value, Landscape);
                Size.Width = (uint)Math.Round(s.Width * 15);
                Size.Height = (uint)Math.Round(s.Height * 15);
            }
        }
    }

    /// <summary>그림 데이터. 문서에 넣을 때 PNG 로 바꾼다.</summary>
    public class DocumentImageSource
    {
        internal readonly byte[] Data;
        DocumentImageSource(byte[] data) { Data = data; }

        public static DocumentImageSource FromStream(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            return new DocumentImageSource(copy.ToArray());
        }
    }

    /// <summary>글 속 그림 (wp:inline).</summary>
    public class DocumentImageCollection
    {
        readonly Document mDocument;
        internal DocumentImageCollection(Document document) { mDocument = document; }

        public void Insert(DocumentPosition pos, Image image)
        {
            mDocument.InsertPicture(pos.ToInt(), image, false);
        }
    }

    /// <summary>떠 있는 그림 (wp:anchor), 문서 순서대로.</summary>
    public class ShapeCollection
    {
        readonly Document mDocument;
        internal ShapeCollection(Document document) { mDocument = document; }

        public Shape this[int index]
        {
            get { return new Shape(mDocument, mDocument.Body.Descendants<DW.Anchor>().ElementAt(index)); }
        }

        public Shape InsertPicture(DocumentPosition pos, DocumentImageSource source)
        {
            using (MemoryStream stream = new MemoryStream(source.Data))
            using (Image image = Image.FromStream(stream))
                return new Shape(mDocument, mDocument.InsertPicture(pos.ToInt(), image, true).Descendants<DW.Anchor>().First());
        }
    }

    public class Shape
    {
        const long EmuPerUnit = 914400 / 300;
        readonly Document mDocument;
        readonly DW.Anchor mAnchor;
        internal Shape(Document document, DW.Anchor anchor) { mDocument = document; mAnchor = anchor; }

        public bool LockAspectRatio
        {
            get { return mAnchor.Descendants<A.GraphicFrameLocks>().Any(l => l.NoChangeAspect?.Value == true); }
            set { foreach (A.GraphicFrameLocks l in mAnchor.Descendants<A.GraphicFrameLocks>()) l.NoChangeAspect = value; Changed(); }
        }

        public SizeF Size
        {
            get { return new SizeF(mAnchor.Extent.Cx / (float)EmuPerUnit, mAnchor.Extent.Cy / (float)EmuPerUnit); }
            set
            {
                long cx = (long)(value.Width * EmuPerUnit), cy = (long)(value.Height * EmuPerUnit);
                mAnchor.Extent.Cx = cx;
                mAnchor.Extent.Cy = cy;
                foreach (A.Extents e in mAnchor.Descendants<A.Extents>()) { e.Cx = cx; e.Cy = cy; }
                Changed();
            }
        }

        public ShapeRelativeHorizontalPosition RelativeHorizontalPosition
        {
            // This getter always gives Column, whatever the anchor holds, unlike DevExpress, which
            // reports the position actually set.
            get { return ShapeRelativeHorizontalPosition.Column; }
            // This setter ignores the value given and always writes Column, unlike DevExpress,
            // which applies the value given.
            set { mAnchor.HorizontalPosition.RelativeFrom = DW.HorizontalRelativePositionValues.Column; Changed(); }
        }

        public ShapeRelativeVerticalPosition RelativeVerticalPosition
        {
            // This getter always gives Paragraph, whatever the anchor holds, unlike DevExpress,
            // which reports the position actually set.
            get { return ShapeRelativeVerticalPosition.Paragraph; }
            // This setter ignores the value given and always writes Paragraph, unlike DevExpress,
            // which applies the value given.
            set { mAnchor.VerticalPosition.RelativeFrom = DW.VerticalRelativePositionValues.Paragraph; Changed(); }
        }

        public PointF Offset
        {
            get
            {
                return new PointF(long.Parse(mAnchor.HorizontalPosition.PositionOffset.Text) / (float)EmuPerUnit,
                    long.Parse(mAnchor.VerticalPosition.PositionOffset.Text) / (float)EmuPerUnit);
            }
            set
            {
                mAnchor.HorizontalPosition.PositionOffset.Text = ((long)(value.X * EmuPerUnit)).ToString();
                mAnchor.VerticalPosition.PositionOffset.Text = ((long)(value.Y * EmuPerUnit)).ToString();
                Changed();
            }
        }

        void Changed() { mDocument.OnChanged(); }
    }
}
