/*
 * Fills a Word (.docx) print template for an income or expense resolution form, showing the result
 * in the window's rich edit control and sending it to the printer. The caller first passes the
 * period text, write date, total, row table and form kind to fUser_SetData, then calls
 * fUserInitControl. That method stops if no table was given, and otherwise loads the template. It
 * then replaces the placeholders [A0] to [A3] and writes one table row per data row into the
 * document's first table. The print button copies the filled document into a separate document
 * server, sets its page to A4 portrait, prints it and closes the window.
 */
using System;
using System.Windows;

using DevExpress.Xpf.RichEdit;
using System.Data;
using System.Collections;
using DevExpress.XtraRichEdit.API.Native;
using System.IO;

using System.Windows.Controls;


namespace ChurchManager.ViewWindow.PrintTemplate
{

    /// <summary>
    /// f20_1312_ExpenseCDV_Report.xaml에 대한 상호 작용 논리 (수입/지출 결의서 인쇄)
    /// </summary>

    public partial class f20_1312_ExpenseCDV_Report : DevExpress.Xpf.Core.DXWindow
    {

        #region ******************* 변수 선언 ******************

        /// <summary>
        /// Each row is read by the column names c1, c2, c3, remarks and total_amount. Rows are
        /// walked through DefaultView, so any sort or filter set on that view decides their order.
        /// </summary>
        System.Data.DataTable dataList;                             // 계정별 수입/지출 목록 (mFinance_Statics_MonthIn / MonthOut)

        string st_TitleDate;                                        // 기간 (yyyy년 m월 n주차, yyyy-MM-dd~yyyy-MM-dd)
        string st_WriteDay;                                         // 작성일
        string st_TotalAmount;                                      // 합계 금액

        /// <summary>
        /// Chooses the form title written into [A0].
        /// </summary>
        bool is_Expense;                                            // 지출결의서 : True, 수입결의서 : False

        #endregion


        #region ********************** 기본 프로세스 *************************

        /// <summary>
        /// 생성자
        /// </summary>
        public f20_1312_ExpenseCDV_Report()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the values; it must run before fUserInitControl, which reads the table and
        /// writes these strings into the document.
        /// </summary>
        internal void fUser_SetData(string arg_TitleDate, string arg_WriteDay, string arg_TotalAmount, System.Data.DataTable arg_List, bool arg_IsExpense)
        {
            this.st_TitleDate = arg_TitleDate;
            this.st_WriteDay = arg_WriteDay;
            this.st_TotalAmount = arg_TotalAmount;
            this.dataList = arg_List;
            this.is_Expense = arg_IsExpense;
        }


        internal void fUserInitControl()
        {

            // A null table stops before the template is loaded, so the window stays empty. An
            // empty but non-null table goes on: the placeholders are replaced and no rows are
            // written.
            if (this.dataList == null)
            {
                System.Windows.MessageBox.Show("1001 출력 데이터가 부족합니다.!!", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            RichText_FileLoad();
        }

        #endregion

        #region ********************* 문서 파일 출력창 ***************************


        private void RichText_FileLoad()
        {
            // The folder and file name are joined by plain concatenation, so StrDocumentUrl must
            // already end with a path separator.
            string strFileName = App.StrDocumentUrl + "f20_1312_ExpenseCDV_Report.docx";

            if (File.Exists(strFileName) == false)
            {
                System.Windows.MessageBox.Show("인쇄 템플릿이 없습니다. 올바른 파일이 있는지 확인하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            richEditDoc.LoadDocument(strFileName);
            // The copy is saved before any placeholder is replaced, so it holds the unfilled
            // template. All later edits change only the control's in-memory document.
            richEditDoc.SaveDocument(App.StrDocumentUrl + "f20_1312__Temp2", DevExpress.XtraRichEdit.DocumentFormat.OpenXml);  // 원본 파일을 바로 수정하기에는 무리가 있어 임시파일하나 만들자

            //         ---------------------------------------------------    요 약     -------------------------------------------------
            this.ReplaceAllText("[A0]", this.is_Expense ? "지 출 결 의 서" : "수 입 결 의 서");
            this.ReplaceAllText("[A1]", this.st_TitleDate);
            this.ReplaceAllText("[A2]", this.st_WriteDay);
            this.ReplaceAllText("[A3]", this.st_TotalAmount);

            //------------------------------------------------------------------- 상 세 구간--------------------------------

            DevExpress.XtraRichEdit.API.Native.Document doc = this.richEditDoc.Document;

            // Only the first table is filled; a template with no table gets the summary fields
            // only.
            if (doc.Tables.Count > 0)
            {
                // Row 0 is taken as the header, so data starts at row 1. Example: a table of 3
                // rows and 4 data rows fills rows 1 and 2 in place. At counts 3 and 4 the count is
                // not below the row count, so a row is appended each time.
                int intRowCount = 1;

                doc.BeginUpdate();

                Table docTable = doc.Tables[0];

                foreach (DataRowView row in this.dataList.DefaultView)
                {
                    if (intRowCount >= docTable.Rows.Count)
                    {
                        docTable.Rows.InsertAfter(docTable.Rows.Count - 1);
                    }

                    // Text goes in at the start of each cell, ahead of any text the template cell
                    // already holds. The table needs at least five columns, indexes 0 to 4.
                    doc.InsertSingleLineText(docTable[intRowCount, 0].Range.Start, row["c1"].ToString());
                    doc.InsertSingleLineText(docTable[intRowCount, 1].Range.Start, row["c2"].ToString());
                    doc.InsertSingleLineText(docTable[intRowCount, 2].Range.Start, row["c3"].ToString());
                    doc.InsertSingleLineText(docTable[intRowCount, 3].Range.Start, row["remarks"].ToString());

                    decimal Amount_1 = 0M;
                    // A null, empty or whitespace amount prints as 0. Any other text goes to
                    // decimal.Parse under the current culture, which throws on non-numeric input.
                    if (!string.IsNullOrWhiteSpace(row["total_amount"].ToString()))
                    {
                        Amount_1 = decimal.Parse(row["total_amount"].ToString());
                    }
                    doc.InsertSingleLineText(docTable[intRowCount, 4].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(Amount_1));

                    intRowCount++;
                }

                doc.EndUpdate();

            }
        }

        /// <summary>
        /// Replaces every match in the whole document. SearchOptions.None means matching is neither
        /// case-sensitive nor whole-word, so a placeholder inside longer text is replaced too. An
        /// empty search string does nothing.
        /// </summary>
        private void ReplaceAllText(string strFind, string strReplace)
        {
            if (!string.IsNullOrEmpty(strFind))
            {
                DocumentRange[] ranges = this.richEditDoc.Document.FindAll(strFind, SearchOptions.None, richEditDoc.Document.Range);
                for (int i = 0; i < ranges.Length; i++)
                {
                    // The literal text "null" is written as empty text instead.
                    if (strReplace == "null")
                    {
                        strReplace = string.Empty;
                    }
                    this.richEditDoc.Document.Replace(ranges[i], strReplace);
                    CharacterProperties cp = this.richEditDoc.Document.BeginUpdateCharacters(ranges[i]);
                    this.richEditDoc.Document.EndUpdateCharacters(cp);
                }
            }
        }
        #endregion

        #region ********************** 프린터 출력 및 뷰 창 닫기 ************************

        /// <summary>
        /// Page settings are set on an RTF copy held by a new RichEditDocumentServer, so the
        /// displayed document is not changed. Only the first section is forced to A4 portrait; any
        /// other sections keep their own settings. The window closes right after Print returns.
        /// </summary>
        private void button_Print(object sender, RoutedEventArgs e)
        {
            DevExpress.XtraRichEdit.RichEditDocumentServer server = new DevExpress.XtraRichEdit.RichEditDocumentServer();

            server.RtfText = richEditDoc.RtfText;

            server.Document.Sections[0].Page.Landscape = false;
            server.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;

            DevExpress.Xpf.Printing.LegacyPrintableComponentLink link = new DevExpress.Xpf.Printing.LegacyPrintableComponentLink(server);

            link.CreateDocument(false);
            link.Print();

            this.Close();
        }

        private void button_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
