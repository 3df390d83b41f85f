// DevExpress WPF v14.2 대역 (stand-in), 이 프로젝트의 호출에서 만들었다.
// Document: 메모리 안의 .docx 패키지(DocumentFormat.OpenXml)를 바로 고친다. 글자 위치는 본문 문단을 문서 순서로
// 이은 글(w:t)에 문단 끝마다 한 글자를 더해 센다. 찾기(FindAll)는 SearchOptions.None 이므로 대소문자를 가리지 않는다.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.XtraRichEdit.API.Native
{
    public class Document
    {
        readonly MemoryStream mStream;
        readonly WordprocessingDocument mPackage;
        readonly List<DocumentRange> mFound = new List<DocumentRange>();
        int mUpdateLevel;
        bool mChangedInUpdate;

        Document(byte[] docx)
        {
            mStream = new MemoryStream();
            mStream.Write(docx, 0, docx.Length);
            mPackage = WordprocessingDocument.Open(mStream, true);
        }

        internal static Document Load(byte[] docx) { return new Document(docx); }

        internal static Document CreateEmpty() { return FromRtf(null); }

        /// <summary>RTF 를 altChunk 로 품은 새 문서 (Word 와 이 대역의 보기는 altChunk 를 제자리에 풀어 보인다).</summary>
        internal static Document FromRtf(string rtf)
        {
            MemoryStream stream = new MemoryStream();
            using (WordprocessingDocument package = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = package.AddMainDocumentPart();
                W.Body body = new W.Body();
                if (rtf != null)
                {
                    AlternativeFormatImportPart chunk = main.AddAlternativeFormatImportPart(AlternativeFormatImportPartType.Rtf);
                    using (Stream s = chunk.GetStream()) { byte[] b = Encoding.GetEncoding(28591).GetBytes(rtf); s.Write(b, 0, b.Length); }
                    body.Append(new W.AltChunk { Id = main.GetIdOfPart(chunk) });
                }
                else body.Append(new W.Paragraph());
                body.Append(new W.SectionProperties(new W.PageSize { Width = 12240, Height = 15840 },
                    new W.PageMargin { Left = 1440, Right = 1440, Top = 1440, Bottom = 1440 }));
                main.Document = new W.Document(body);
            }
            return new Document(stream.ToArray());
        }

        internal WordprocessingDocument Package { get { return mPackage; } }
        internal W.Body Body { get { return mPackage.MainDocumentPart.Document.Body; } }
        internal event Action Changed;

        internal byte[] ToArray()
        {
            mPackage.Save();
            return mStream.ToArray();
        }

        internal void OnChanged()
        {
            if (mUpdateLevel > 0) mChangedInUpdate = true;
            else Changed?.Invoke();
        }

        public void BeginUpdate() { mUpdateLevel++; }

        public void EndUpdate()
        {
            if (--mUpdateLevel == 0 && mChangedInUpdate)
            {
                mChangedInUpdate = false;
                Changed?.Invoke();
            }
        }

        public DocumentRange Range { get { return new DocumentRange(0, Map().Length); } }

        public ReadOnlyCollection<Table> Tables
        {
            get { return Body.Descendants<W.Table>().Select(t => new Table(this, t)).ToList().AsReadOnly(); }
        }

        public ReadOnlyCollection<Section> Sections
        {
            get
            {
                if (Body.GetFirstChild<W.SectionProperties>() == null) Body.Append(new W.SectionProperties());
                return Body.Descendants<W.SectionProperties>().Select(s => new Section(s)).ToList().AsReadOnly();
            }
        }

        public DocumentImageCollection Images { get { return new DocumentImageCollection(this); } }

        public ShapeCollection Shapes { get { return new ShapeCollection(this); } }

        public DocumentPosition CreatePosition(int start) { return new DocumentPosition(start); }

        public DocumentRange[] FindAll(string text, SearchOptions options, DocumentRange range)
        {
            string all = Map().Text;
            List<DocumentRange> found = new List<DocumentRange>();
            int end = Math.Min(range.End, all.Length);
            for (int i = all.IndexOf(text, range.Begin, StringComparison.OrdinalIgnoreCase);
                 i >= 0 && i + text.Length <= end;
                 i = all.IndexOf(text, i + text.Length, StringComparison.OrdinalIgnoreCase))
                found.Add(new DocumentRange(i, i + text.Length));
            // Later edits move only ranges that FindAll has returned. Ranges from Range, RangeOf
            // or BeginUpdateCharacters, and positions from CreatePosition, keep their old numbers
            // after an edit. DevExpress instead keeps the document's ranges and positions in step
            // as the text changes.
            mFound.AddRange(found);
            return found.ToArray();
        }

        public void Replace(DocumentRange range, string text)
        {
            Edit(range.Begin, range.End, text);
        }

        public void InsertSingleLineText(DocumentPosition pos, string text)
        {
            Edit(pos.ToInt(), pos.ToInt(), text);
        }

        public CharacterProperties BeginUpdateCharacters(DocumentRange range)
        {
            return new CharacterProperties(new DocumentRange(range.Begin, range.End));
        }

        /// <summary>값을 준 속성만 범위의 글자에 적용한다 (BackColor → 음영 w:shd).</summary>
        public void EndUpdateCharacters(CharacterProperties properties)
        {
            if (properties.BackColor == null) return;
            int begin = properties.Range.Begin, end = properties.Range.End;
            SplitAt(begin);
            SplitAt(end);
            string fill = string.Format("{0:X2}{1:X2}{2:X2}", properties.BackColor.Value.R, properties.BackColor.Value.G, properties.BackColor.Value.B);
            foreach (TextMap.Atom atom in Map().Atoms.Where(a => a.Start >= begin && a.Start + a.Length <= end && a.Length > 0))
            {
                W.Run run = (W.Run)atom.Text.Parent;
                W.RunProperties rPr = run.RunProperties ?? run.PrependChild(new W.RunProperties());
                rPr.Shading = new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = fill };
            }
            OnChanged();
        }

        /// <summary>셀의 글 범위 (첫 문단 처음부터 마지막 문단 끝 표시 앞까지).</summary>
        internal DocumentRange RangeOf(W.TableCell cell)
        {
            TextMap map = Map();
            List<TextMap.Para> paras = map.Paras.Where(p => p.Element.Ancestors<W.TableCell>().FirstOrDefault() == cell).ToList();
            return new DocumentRange(paras[0].Start, paras[paras.Count - 1].End);
        }

        /// <summary>[begin, end) 를 text 로 바꾼다. 새 글은 begin 자리 글자의 서식을 따르고, FindAll 범위는 옮겨 간다.</summary>
        void Edit(int begin, int end, string text)
        {
            TextMap map = Map();
            TextMap.Para para = map.ParaAt(begin);
            foreach (TextMap.Atom atom in map.Atoms.Where(a => a.Start < end && a.Start + a.Length > begin).Reverse())
            {
                int from = Math.Max(begin, atom.Start) - atom.Start, to = Math.Min(end, atom.Start + atom.Length) - atom.Start;
                SetText(atom.Text, atom.Text.Text.Remove(from, to - from));
            }
            TextMap.Atom at = para.Atoms.FirstOrDefault(a => a.Start <= begin && begin < a.Start + a.Length)
                ?? para.Atoms.LastOrDefault(a => a.Start + a.Length == begin)
                ?? para.Atoms.FirstOrDefault(a => a.Start == begin);
            if (at != null)
                SetText(at.Text, at.Text.Text.Insert(begin - at.Start, text));
            else if (text.Length > 0)
            {
                W.Run run = new W.Run();
                W.ParagraphMarkRunProperties mark = para.Element.ParagraphProperties?.ParagraphMarkRunProperties;
                if (mark != null) run.Append(new W.RunProperties(mark.ChildElements.Select(e => e.CloneNode(true))));
                W.Text t = new W.Text();
                SetText(t, text);
                run.Append(t);
                para.Element.Append(run);
            }

            int delta = text.Length - (end - begin);
            Func<int, int> move = p => p < begin || (p == begin && end > begin) ? p : p >= end ? p + delta : begin + text.Length;
            foreach (DocumentRange r in mFound) { r.Begin = move(r.Begin); r.End = Math.Max(r.Begin, move(r.End)); }
            OnChanged();
        }

        /// <summary>pos 가 글(w:t) 한가운데면 그 런을 둘로 나눠 pos 를 런 경계로 만든다.</summary>
        void SplitAt(int pos)
        {
            TextMap.Atom atom = Map().Atoms.FirstOrDefault(a => a.Start < pos && pos < a.Start + a.Length);
            if (atom == null) return;
            W.Text t = atom.Text;
            W.Run run = (W.Run)t.Parent;
            W.Run second = new W.Run();
            if (run.RunProperties != null) second.Append(run.RunProperties.CloneNode(true));
            W.Text rest = new W.Text();
            SetText(rest, t.Text.Substring(pos - atom.Start));
            second.Append(rest);
            foreach (OpenXmlElement after in t.ElementsAfter().ToList()) { after.Remove(); second.Append(after); }
            SetText(t, t.Text.Substring(0, pos - atom.Start));
            run.InsertAfterSelf(second);
        }

        /// <summary>그림을 PNG 부분으로 넣고, pos 자리에 글 속(inline) 또는 떠 있는(anchor) 그림 런을 넣는다.</summary>
        internal W.Run InsertPicture(int pos, System.Drawing.Image image, bool floating)
        {
            MainDocumentPart main = mPackage.MainDocumentPart;
            ImagePart part = main.AddImagePart(ImagePartType.Png);
            using (MemoryStream png = new MemoryStream())
            {
                image.Save(png, ImageFormat.Png);
                png.Position = 0;
                part.FeedData(png);
            }
            long cx = (long)(image.Width * 914400L / Math.Max(1f, image.HorizontalResolution));
            long cy = (long)(image.Height * 914400L / Math.Max(1f, image.VerticalResolution));
            uint id = Body.Descendants<DW.DocProperties>().Select(d => d.Id?.Value ?? 0).DefaultIfEmpty(0u).Max() + 1;
            W.Run run = new W.Run(new W.Drawing(PictureXml.Make(main.GetIdOfPart(part), cx, cy, id, floating)));

            SplitAt(pos);
            TextMap.Para para = Map().ParaAt(pos);
            TextMap.Atom next = para.Atoms.FirstOrDefault(a => a.Start >= pos);
            if (next != null) next.Text.Parent.InsertBeforeSelf(run);
            else para.Element.Append(run);
            OnChanged();
            return run;
        }

        static void SetText(W.Text t, string text)
        {
            t.Text = text;
            t.Space = SpaceProcessingModeValues.Preserve;
        }

        TextMap Map() { return new TextMap(Body); }
    }

    /// <summary>본문 글의 위치 지도: 문단마다 시작 위치와 그 문단에 바로 속한 글(w:t) 조각들.</summary>
    internal sealed class TextMap
    {
        internal sealed class Atom { internal W.Text Text; internal int Start, Length; }
        internal sealed class Para { internal W.Paragraph Element; internal int Start; internal int End; internal List<Atom> Atoms = new List<Atom>(); }

        internal readonly List<Para> Paras = new List<Para>();
        internal readonly List<Atom> Atoms = new List<Atom>();
        internal readonly string Text;

        internal TextMap(W.Body body)
        {
            StringBuilder all = new StringBuilder();
            foreach (W.Paragraph p in body.Descendants<W.Paragraph>())
            {
                Para para = new Para { Element = p, Start = all.Length };
                foreach (W.Text t in p.Descendants<W.Text>().Where(t => t.Ancestors<W.Paragraph>().First() == p))
                {
                    Atom atom = new Atom { Text = t, Start = all.Length, Length = t.Text.Length };
                    all.Append(t.Text);
                    para.Atoms.Add(atom);
                    Atoms.Add(atom);
                }
                para.End = all.Length;
                all.Append('\n');
                Paras.Add(para);
            }
            Text = all.ToString();
        }

        internal int Length { get { return Text.Length; } }

        internal Para ParaAt(int pos)
        {
            return Paras.FirstOrDefault(p => p.Start <= pos && pos <= p.End) ?? Paras[Paras.Count - 1];
        }
    }
}
