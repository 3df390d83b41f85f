// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// PDF 내보내기: 문서를 쪽으로 나눠 쪽마다 200 dpi 그림(JPEG, 품질은 ImageQuality)으로 그려 PDFsharp 로
// 같은 크기의 PDF 쪽에 싣는다 (글자는 그림이 되어 검색되지 않는다).
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// Each page is rendered over a white rectangle, since JPEG has no transparency, at width ×
    /// 200/96 pixels (816 gives 1700) and placed on a PDF page of width × 72/96 points (612). JPEG
    /// quality is 20 plus 20 times ImageQuality's numeric value.
    /// </summary>
    internal static class PdfWriter
    {
        const double Dpi = 200;

        internal static void Write(FlowDocument flow, string fileName, PdfExportOptions options)
        {
            DocumentPaginator paginator = FlowBuilder.Paginator(flow);
            paginator.ComputePageCount();
            Size size = paginator.PageSize;
            int width = (int)(size.Width * Dpi / 96), height = (int)(size.Height * Dpi / 96);
            DrawingVisual paper = new DrawingVisual();
            using (DrawingContext dc = paper.RenderOpen()) dc.DrawRectangle(Brushes.White, null, new Rect(size));

            using (PdfDocument pdf = new PdfDocument())
            {
                pdf.Info.Author = options.DocumentOptions.Author ?? "";
                pdf.Options.CompressContentStreams = options.Compressed;
                for (int i = 0; i < paginator.PageCount; i++)
                {
                    RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, Dpi, Dpi, PixelFormats.Pbgra32);
                    bitmap.Render(paper);
                    bitmap.Render(paginator.GetPage(i).Visual);
                    JpegBitmapEncoder jpeg = new JpegBitmapEncoder { QualityLevel = 20 + 20 * (int)options.ImageQuality };
                    jpeg.Frames.Add(BitmapFrame.Create(bitmap));
                    MemoryStream stream = new MemoryStream();
                    jpeg.Save(stream);
                    stream.Position = 0;

                    PdfPage page = pdf.AddPage();
                    page.Width = XUnit.FromPoint(size.Width * 72 / 96);
                    page.Height = XUnit.FromPoint(size.Height * 72 / 96);
                    using (XGraphics graphics = XGraphics.FromPdfPage(page))
                    using (XImage image = XImage.FromStream(stream))
                        graphics.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
                }
                pdf.Save(fileName);
            }
        }
    }
}
