// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// .docx 문서를 WPF FlowDocument 로 옮겨 보기, RTF, 인쇄, PDF 에 쓴다. 옮기는 것: 문단(정렬, 들여쓰기, 뒤 간격),
// 글자(굵게, 기울임, 밑줄, 취소선, 크기, 글꼴, 색, 음영), 탭과 줄바꿈, 표(열 너비, 가로 병합, 테두리), 그림,
// RTF altChunk, 마지막 구역의 용지와 여백. 스타일 상속과 떠 있는 그림의 위치는 옮기지 않는다 (그림은 제자리에 글 속으로 보인다).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Document = DevExpress.XtraRichEdit.API.Native.Document;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit
{
    internal static class FlowBuilder
    {
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        internal static FlowDocument Build(Document document)
        {
            MainDocumentPart main = document.Package.MainDocumentPart;
            W.RunPropertiesBaseStyle defaults = main.StyleDefinitionsPart?.Styles?.DocDefaults?.RunPropertiesDefault?.RunPropertiesBaseStyle;
            FlowDocument flow = new FlowDocument
            {
                FontFamily = new FontFamily(defaults?.RunFonts?.EastAsia?.Value ?? defaults?.RunFonts?.Ascii?.Value ?? "Malgun Gothic"),
                FontSize = HalfPoints(defaults?.FontSize?.Val?.Value ?? "20"),
                Background = Brushes.White,
            };
            W.SectionProperties section = document.Body.Elements<W.SectionProperties>().LastOrDefault();
            W.PageSize size = section?.GetFirstChild<W.PageSize>();
            W.PageMargin margin = section?.GetFirstChild<W.PageMargin>();
            flow.PageWidth = (size?.Width?.Value ?? 12240) / 15.0;
            flow.PageHeight = (size?.Height?.Value ?? 15840) / 15.0;
            flow.ColumnWidth = flow.PageWidth;
            if (margin != null)
                flow.PagePadding = new Thickness((margin.Left?.Value ?? 0) / 15.0, (margin.Top?.Value ?? 0) / 15.0, (margin.Right?.Value ?? 0) / 15.0, (margin.Bottom?.Value ?? 0) / 15.0);
            AddBlocks(main, document.Body, flow.Blocks);
            return flow;
        }

        internal static DocumentPaginator Paginator(FlowDocument flow)
        {
            DocumentPaginator paginator = ((IDocumentPaginatorSource)flow).DocumentPaginator;
            paginator.PageSize = new Size(flow.PageWidth, flow.PageHeight);
            return paginator;
        }

        internal static string ToRtf(FlowDocument flow)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new TextRange(flow.ContentStart, flow.ContentEnd).Save(stream, DataFormats.Rtf);
                return Latin1.GetString(stream.ToArray());
            }
        }

        /// <summary>보기에 걸린 문서는 쪽으로 나눌 수 없으므로 내용(그림 포함)과 용지를 새 문서로 옮긴다.</summary>
        internal static FlowDocument Copy(FlowDocument flow)
        {
            FlowDocument copy = new FlowDocument { PageWidth = flow.PageWidth, PageHeight = flow.PageHeight, PagePadding = flow.PagePadding, ColumnWidth = flow.ColumnWidth, FontFamily = flow.FontFamily, FontSize = flow.FontSize };
            using (MemoryStream stream = new MemoryStream())
            {
                new TextRange(flow.ContentStart, flow.ContentEnd).Save(stream, DataFormats.XamlPackage);
                stream.Position = 0;
                new TextRange(copy.ContentStart, copy.ContentEnd).Load(stream, DataFormats.XamlPackage);
            }
            return copy;
        }

        static void AddBlocks(MainDocumentPart main, OpenXmlElement container, BlockCollection blocks)
        {
            foreach (OpenXmlElement child in container.ChildElements)
            {
                if (child is W.Paragraph p) blocks.Add(MakeParagraph(main, p));
                else if (child is W.Table t) blocks.Add(MakeTable(main, t));
                else if (child is W.SdtBlock sdt && sdt.SdtContentBlock != null) AddBlocks(main, sdt.SdtContentBlock, blocks);
                else if (child is W.AltChunk chunk)
                {
                    FlowDocument rtf = new FlowDocument();
                    using (Stream stream = main.GetPartById(chunk.Id).GetStream())
                        new TextRange(rtf.ContentStart, rtf.ContentEnd).Load(stream, DataFormats.Rtf);
                    foreach (Block b in rtf.Blocks.ToList()) { rtf.Blocks.Remove(b); blocks.Add(b); }
                }
            }
        }

        static Paragraph MakeParagraph(MainDocumentPart main, W.Paragraph p)
        {
            Paragraph para = new Paragraph();
            W.ParagraphProperties pPr = p.ParagraphProperties;
            double left = double.TryParse(pPr?.Indentation?.Left?.Value, out double l) ? l / 15 : 0;
            double after = double.TryParse(pPr?.SpacingBetweenLines?.After?.Value, out double a) ? a / 15 : 0;
            para.Margin = new Thickness(left, 0, 0, after);
            string jc = pPr?.Justification?.Val?.ToString();
            para.TextAlignment = jc == "center" ? TextAlignment.Center : jc == "right" || jc == "end" ? TextAlignment.Right : jc == "both" ? TextAlignment.Justify : TextAlignment.Left;
            AddInlines(main, p, para.Inlines);
            return para;
        }

        static void AddInlines(MainDocumentPart main, OpenXmlElement container, InlineCollection inlines)
        {
            foreach (OpenXmlElement child in container.ChildElements)
            {
                if (child is W.Run r)
                {
                    foreach (OpenXmlElement item in r.ChildElements)
                    {
                        if (item is W.Text text) inlines.Add(Style(new Run(text.Text), r.RunProperties));
                        else if (item is W.TabChar) inlines.Add(Style(new Run("\t"), r.RunProperties));
                        else if (item is W.Break || item is W.CarriageReturn) inlines.Add(new LineBreak());
                        else if (item is W.Drawing drawing && MakePicture(main, drawing) is Image image) inlines.Add(new InlineUIContainer(image));
                    }
                }
                else if (child is W.Hyperlink || child is W.SimpleField || child is W.SdtRun || child is W.SdtContentRun || child is W.InsertedRun || child is W.CustomXmlRun)
                    AddInlines(main, child, inlines);
            }
        }

        static Inline Style(Inline inline, W.RunProperties rPr)
        {
            if (rPr == null) return inline;
            if (On(rPr.Bold)) inline.FontWeight = FontWeights.Bold;
            if (On(rPr.Italic)) inline.FontStyle = FontStyles.Italic;
            if (rPr.Underline?.Val != null && rPr.Underline.Val.Value != W.UnderlineValues.None) inline.TextDecorations = TextDecorations.Underline;
            if (On(rPr.Strike)) inline.TextDecorations = TextDecorations.Strikethrough;
            if (rPr.FontSize?.Val?.Value is string sz) inline.FontSize = HalfPoints(sz);
            string font = rPr.RunFonts?.EastAsia?.Value ?? rPr.RunFonts?.Ascii?.Value;
            if (font != null) inline.FontFamily = new FontFamily(font);
            if (Hex(rPr.Color?.Val?.Value) is Brush fore) inline.Foreground = fore;
            if (Hex(rPr.Shading?.Fill?.Value) is Brush back) inline.Background = back;
            return inline;
        }

        static bool On(W.OnOffType value)
        {
            return value != null && (value.Val == null || value.Val.Value);
        }

        static Brush Hex(string rgb)
        {
            if (rgb == null || rgb.Length != 6 || rgb == "auto") return null;
            return new SolidColorBrush(Color.FromRgb(Convert.ToByte(rgb.Substring(0, 2), 16), Convert.ToByte(rgb.Substring(2, 2), 16), Convert.ToByte(rgb.Substring(4, 2), 16)));
        }

        static double HalfPoints(string value)
        {
            return double.Parse(value) / 2 * 96 / 72;
        }

        static Image MakePicture(MainDocumentPart main, W.Drawing drawing)
        {
            string id = drawing.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
            DW.Extent extent = drawing.Descendants<DW.Extent>().FirstOrDefault();
            if (id == null || !(main.GetPartById(id) is ImagePart part)) return null;
            BitmapImage bitmap = new BitmapImage();
            using (Stream stream = part.GetStream())
            {
                MemoryStream copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = copy;
                bitmap.EndInit();
            }
            Image image = new Image { Source = bitmap, Stretch = Stretch.Fill };
            if (extent != null) { image.Width = extent.Cx / 9525.0; image.Height = extent.Cy / 9525.0; }
            return image;
        }

        static Table MakeTable(MainDocumentPart main, W.Table t)
        {
            Table table = new Table { CellSpacing = 0, BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5) };
            foreach (W.GridColumn col in t.GetFirstChild<W.TableGrid>()?.Elements<W.GridColumn>() ?? Enumerable.Empty<W.GridColumn>())
                table.Columns.Add(new TableColumn { Width = double.TryParse(col.Width?.Value, out double w) ? new GridLength(w / 15) : GridLength.Auto });
            TableRowGroup group = new TableRowGroup();
            table.RowGroups.Add(group);
            foreach (W.TableRow r in t.Elements<W.TableRow>())
            {
                TableRow row = new TableRow();
                foreach (W.TableCell c in r.Elements<W.TableCell>())
                {
                    TableCell cell = new TableCell { BorderBrush = Brushes.Black, BorderThickness = new Thickness(0.5), Padding = new Thickness(2) };
                    cell.ColumnSpan = c.TableCellProperties?.GridSpan?.Val?.Value ?? 1;
                    AddBlocks(main, c, cell.Blocks);
                    row.Cells.Add(cell);
                }
                group.Rows.Add(row);
            }
            return table;
        }
    }
}
