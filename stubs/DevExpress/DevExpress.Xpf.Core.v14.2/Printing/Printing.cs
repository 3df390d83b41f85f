// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// SimpleLink 는 DetailTemplate 을 DetailCount 번 찍어 용지(PaperKind)와 여백(Margins, 1/100 인치) 크기의
// FixedDocument 쪽을 만들고, DocumentPreview 는 그것을 DocumentViewer 로 보여 주고 인쇄한다.
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Margins = System.Drawing.Printing.Margins;
using PaperKind = System.Drawing.Printing.PaperKind;

[assembly: InternalsVisibleTo("DevExpress.Xpf.RichEdit.v14.2")]

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// SimpleLink.CreateDocument raises CreateDetail once per detail, wraps each handler's Data in
    /// a DetailArea as a ContentPresenter's content, measures it at the printable width and stacks
    /// it down the current FixedPage. A new page opens when the detail would pass the bottom
    /// margin, unless the page is still empty, so an oversized detail still gets a page of its own.
    /// Margins times 0.96 become 1/96-inch units, so Letter with margins of 100 gives a width of
    /// 624 and a bottom at 960. DocumentPreview reads Document when Model is assigned and again on
    /// each DocumentCreated.
    /// </summary>
    public class CreateAreaEventArgs : EventArgs
    {
        /// <summary>이 상세 영역 템플릿의 DataContext.Content 가 된다.</summary>
        public object Data { get; set; }
    }

    public class SimpleLink
    {
        public SimpleLink() { }

        public SimpleLink(DataTemplate detailTemplate, int detailCount)
        {
            DetailTemplate = detailTemplate;
            DetailCount = detailCount;
        }

        public DataTemplate DetailTemplate { get; set; }
        public int DetailCount { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public Margins Margins { get; } = new Margins(100, 100, 100, 100);

        public event EventHandler<CreateAreaEventArgs> CreateDetail;

        internal FixedDocument Document { get; private set; }
        internal event EventHandler DocumentCreated;

        /// <summary>상세 영역을 위에서 아래로 쌓아 쪽을 채우고, 넘치면 다음 쪽으로 넘긴다.</summary>
        public void CreateDocument(bool buildForInstantPreview)
        {
            Size paper = PaperSizes.Get(PaperKind, false);
            double left = Margins.Left * 0.96, top = Margins.Top * 0.96;
            double width = Math.Max(1, paper.Width - left - Margins.Right * 0.96);
            double bottom = paper.Height - Margins.Bottom * 0.96;

            FixedDocument doc = new FixedDocument();
            doc.DocumentPaginator.PageSize = paper;
            FixedPage page = null;
            double y = 0;
            for (int i = 0; i < DetailCount; i++)
            {
                CreateAreaEventArgs e = new CreateAreaEventArgs();
                CreateDetail?.Invoke(this, e);
                ContentPresenter detail = new ContentPresenter { ContentTemplate = DetailTemplate, Content = new DetailArea(e.Data), Width = width };
                detail.Measure(new Size(width, double.PositiveInfinity));
                double height = detail.DesiredSize.Height;
                if (page == null || (y + height > bottom && y > top))
                {
                    page = new FixedPage { Width = paper.Width, Height = paper.Height };
                    PageContent content = new PageContent();
                    ((IAddChild)content).AddChild(page);
                    doc.Pages.Add(content);
                    y = top;
                }
                FixedPage.SetLeft(detail, left);
                FixedPage.SetTop(detail, y);
                page.Children.Add(detail);
                y += height;
            }
            Document = doc;
            DocumentCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>템플릿이 {Binding Content} 로 CreateDetail 의 Data 를 받는다.</summary>
        internal sealed class DetailArea
        {
            public DetailArea(object content) { Content = content; }
            public object Content { get; }
        }
    }

    public class LinkPreviewModel
    {
        public LinkPreviewModel(SimpleLink link) { Link = link; }
        internal SimpleLink Link { get; }
    }

    /// <summary>모델의 링크가 만든 문서를 보여 준다 (DocumentViewer 의 인쇄 단추로 인쇄).</summary>
    public class DocumentPreview : Decorator
    {
        readonly DocumentViewer mViewer = new DocumentViewer();
        LinkPreviewModel mModel;

        public DocumentPreview()
        {
            Child = mViewer;
        }

        public LinkPreviewModel Model
        {
            get { return mModel; }
            set
            {
                if (mModel != null) mModel.Link.DocumentCreated -= Link_DocumentCreated;
                mModel = value;
                if (mModel != null) mModel.Link.DocumentCreated += Link_DocumentCreated;
                mViewer.Document = mModel?.Link.Document;
            }
        }

        void Link_DocumentCreated(object sender, EventArgs e)
        {
            mViewer.Document = mModel.Link.Document;
        }
    }

    /// <summary>용지 종류의 크기 (1/96 인치). 목록에 없는 용지는 Letter 로 본다.</summary>
    internal static class PaperSizes
    {
        internal static readonly PaperKind[] Kinds = { PaperKind.A3, PaperKind.A4, PaperKind.A5, PaperKind.B4, PaperKind.B5, PaperKind.Legal, PaperKind.Letter };

        internal static Size Get(PaperKind kind, bool landscape)
        {
            double w, h; // mm
            switch (kind)
            {
                case PaperKind.A3: w = 297; h = 420; break;
                case PaperKind.A4: w = 210; h = 297; break;
                case PaperKind.A5: w = 148; h = 210; break;
                case PaperKind.B4: w = 250; h = 353; break;
                case PaperKind.B5: w = 182; h = 257; break;
                case PaperKind.Legal: w = 215.9; h = 355.6; break;
                default: w = 215.9; h = 279.4; break;
            }
            Size size = new Size(w / 25.4 * 96, h / 25.4 * 96);
            return landscape ? new Size(size.Height, size.Width) : size;
        }
    }
}
