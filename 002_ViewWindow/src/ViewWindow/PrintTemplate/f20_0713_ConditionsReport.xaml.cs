/*
 * Fills and prints a finance report from a Word template. The caller passes a list table and a
 * hashtable through fUser_SetData, then calls fUserInitControl, which checks that both are present
 * before filling the template. Summary placeholders such as [date_s] are replaced from the
 * hashtable, and each list row is written into the first table of the document, adding table rows
 * as needed. Printing copies the editor content into a separate document server set to A4
 * portrait, prints it and closes the window.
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
    /// f20_0713_ConditionsReport.xaml에 대한 상호 작용 논리 (주간/월간 재정보고서 인쇄)
    /// </summary>

    public partial class f20_0713_ConditionsReport : DevExpress.Xpf.Core.DXWindow
    {

        #region ******************* 변수 선언 ******************

        System.Data.DataTable dataList;                             // 수입/지출 계정별 목록 (Finance_InOut_Static)

        System.Collections.Hashtable dataHash;                      // 기간, 주간/연간 합계, 전기이월금, 현재잔액

        #endregion


        #region ********************** 기본 프로세스 *************************

        /// <summary>
        /// 생성자
        /// </summary>
        public f20_0713_ConditionsReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before fUserInitControl; it only stores the references, and the data is
        /// read when the template is filled.
        /// </summary>
        internal void fUser_SetData(System.Data.DataTable arg_List, System.Collections.Hashtable arg_Data)
        {
            this.dataList = arg_List;
            this.dataHash = arg_Data;
        }


        internal void fUserInitControl()
        {

            // Each missing input shows its own numbered message and leaves the editor without a
            // document.
            if (this.dataList == null)
            {
                System.Windows.MessageBox.Show("1001 출력 데이터가 부족합니다.!!", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }
            if (this.dataHash == null)
            {
                System.Windows.MessageBox.Show("2001 출력 데이터가 부족합니다.!!", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                return;
            }

            RichText_FileLoad();
        }

        #endregion

        #region ********************* 문서 파일 출력창 ***************************


        private void RichText_FileLoad()
        {
            // The path is the document folder plus a fixed name joined with no separator, so
            // StrDocumentUrl has to end with one.
            string strFileName = App.StrDocumentUrl + "f20_0713_ConditionsReport.docx";

            if (File.Exists(strFileName) == false)
            {
                System.Windows.MessageBox.Show("인쇄 템플릿이 없습니다. 올바른 파일이 있는지 확인하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            richEditDoc.LoadDocument(strFileName);
            richEditDoc.SaveDocument(App.StrDocumentUrl + "f20_0713__Temp2", DevExpress.XtraRichEdit.DocumentFormat.OpenXml);  // 원본 파일을 바로 수정하기에는 무리가 있어 임시파일하나 만들자

            //         ---------------------------------------------------    요 약     -------------------------------------------------
            foreach (string strKey in new string[] { "date_s", "date_e", "month", "week", "b1", "b2", "c1", "c2", "f1", "f2" })
            {
                // Every key in this list must be in dataHash, because each value is turned into
                // text with ToString and written into every [key] placeholder.
                this.ReplaceAllText("[" + strKey + "]", this.dataHash[strKey].ToString());
            }

            // The two sums are unboxed with a decimal cast, so they must be stored as decimal, not
            // int or double.
            this.ReplaceAllText("[sumIn]", CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)this.dataHash["sumIn"]));
            this.ReplaceAllText("[sumOut]", CommUtility.Get_CurrencyPoint_Decimal_ToString((decimal)this.dataHash["sumOut"]));

            //------------------------------------------------------------------- 상 세 구간--------------------------------

            DevExpress.XtraRichEdit.API.Native.Document doc = this.richEditDoc.Document;

            // Details go only into the first table of the document; with no table the list is
            // ignored.
            if (doc.Tables.Count > 0)
            {
                // Starts at 1, so row 0 of the template table is left as it is and data row n goes
                // into table row n+1.
                int intRowCount = 1;

                string[] strFields = { "in_c1_text", "in_c2_text", "in_c3_text", "in_ex_Amount", "out_c1_text", "out_c2_text", "out_c3_text", "out_ex_Amount" };

                // BeginUpdate and EndUpdate wrap all the cell inserts so they are applied as one
                // batch.
                doc.BeginUpdate();

                Table docTable = doc.Tables[0];

                foreach (DataRowView row in this.dataList.DefaultView)
                {
                    if (intRowCount >= docTable.Rows.Count)
                    {
                        // Appends a row when the template runs out: a 5-row table holds 4 data
                        // rows, and the 5th data row adds row 5.
                        docTable.Rows.InsertAfter(docTable.Rows.Count - 1);
                    }

                    for (int i = 0; i < strFields.Length; i++)
                    {
                        string strValue = row[strFields[i]].ToString();

                        // 금액 칸 (수입, 지출)
                        if (i % 4 == 3 && !string.IsNullOrWhiteSpace(strValue))
                        {
                            strValue = CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(strValue));
                        }
                        // Text is inserted at the start of the cell, ahead of any text the
                        // template cell already holds.
                        doc.InsertSingleLineText(docTable[intRowCount, i].Range.Start, strValue);
                    }
                    intRowCount++;
                }

                doc.EndUpdate();

            }
        }

        private void ReplaceAllText(string strFind, string strReplace)
        {
            if (!string.IsNullOrEmpty(strFind))
            {
                DocumentRange[] ranges = this.richEditDoc.Document.FindAll(strFind, SearchOptions.None, richEditDoc.Document.Range);
                for (int i = 0; i < ranges.Length; i++)
                {
                    // The literal text "null" is written as an empty string.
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

        private void button_Print(object sender, RoutedEventArgs e)
        {
            DevExpress.XtraRichEdit.RichEditDocumentServer server = new DevExpress.XtraRichEdit.RichEditDocumentServer();

            // The content is copied as RTF into a separate server, so the page setup below changes
            // only the printed copy and not the editor.
            server.RtfText = richEditDoc.RtfText;

            server.Document.Sections[0].Page.Landscape = false;
            server.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;

            DevExpress.Xpf.Printing.LegacyPrintableComponentLink link = new DevExpress.Xpf.Printing.LegacyPrintableComponentLink(server);

            // Pages are built before Print is called, and the window closes once printing returns.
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
