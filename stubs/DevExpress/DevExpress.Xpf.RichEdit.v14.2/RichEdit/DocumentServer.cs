// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// RichEditDocumentServer: 화면 없는 문서. RtfText 를 받으면 그 RTF 를 altChunk 로 품은 .docx 문서가 되어
// 구역(Sections)의 용지 설정을 받는다. LegacyPrintableComponentLink 는 그 문서를 쪽으로 나눠 인쇄한다.
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentFormat { OpenXml, Doc }

    public class RichEditDocumentServer
    {
        string mRtfText;

        public Document Document { get; private set; } = Document.CreateEmpty();

        public string RtfText
        {
            get { return mRtfText; }
            set
            {
                mRtfText = value;
                Document = Document.FromRtf(value);
            }
        }
    }
}

namespace DevExpress.Xpf.Printing
{
    public class LegacyPrintableComponentLink
    {
        readonly DevExpress.XtraRichEdit.RichEditDocumentServer mServer;
        DocumentPaginator mPaginator;

        public LegacyPrintableComponentLink(DevExpress.XtraRichEdit.RichEditDocumentServer server)
        {
            mServer = server;
        }

        public void CreateDocument(bool buildForInstantPreview)
        {
            mPaginator = FlowBuilder.Paginator(FlowBuilder.Build(mServer.Document));
        }

        /// <summary>인쇄 대화 상자를 구역의 용지 크기와 방향으로 띄우고, 고른 프린터로 쪽을 보낸다.</summary>
        public void Print()
        {
            if (mPaginator == null) CreateDocument(false);
            Size size = mPaginator.PageSize;
            PrintDialog dialog = new PrintDialog();
            dialog.PrintTicket.PageOrientation = size.Width > size.Height ? PageOrientation.Landscape : PageOrientation.Portrait;
            dialog.PrintTicket.PageMediaSize = new PageMediaSize(Math.Min(size.Width, size.Height), Math.Max(size.Width, size.Height));
            if (dialog.ShowDialog() == true)
                dialog.PrintDocument(mPaginator, "U-CMS");
        }
    }
}
