/*
 * Fills a Word template with one quarter's income or expense figures, shows it in the richEditDoc
 * control and prints it. A caller first stores the data with fUser_SetData (or the constructor)
 * and then calls fUserInitControl. That method checks the data and runs RichText_FileLoad.
 * RichText_FileLoad picks a template by is_Expense, replaces bracketed placeholder tokens with
 * summary values for the chosen quarter, and writes one table row per data row. The print button
 * copies the document's RTF into a separate document server, sets the page to landscape A4, prints
 * it and closes the window.
 */
using System;
using System.Windows;

using DevExpress.Spreadsheet;
using DevExpress.Xpf.RichEdit;
using System.Data;
using System.Collections;
using DevExpress.XtraRichEdit.API.Native;
using System.IO;

using System.Windows.Controls;


namespace ChurchManager.ViewWindow.PrintTemplate
{

    /// <summary>
    /// f20_1308_ExpensesReport.xaml에 대한 상호 작용 논리
    /// </summary>

    public partial class f20_1308_ExpensesReport : DevExpress.Xpf.Core.DXWindow
    {

        #region ******************* 변수 선언 ******************

        /// <summary>
        /// Detail rows for the table; each row is read by columns c1, c2, c3, budget_amount and the
        /// quarter's three month columns m1 to m12.
        /// </summary>
        System.Data.DataTable dataList;

        /// <summary>
        /// Summary values keyed q1 to q4 (quarter totals) and m1 to m12 (monthly amounts); a
        /// missing key yields null from the Hashtable, and the ToString calls on it would then
        /// throw.
        /// </summary>
        System.Collections.Hashtable dataHash;
        /// <summary>
        /// Only its "budget" key is read, as the annual budget total.
        /// </summary>
        System.Collections.Hashtable dataBudgetHash;            // 예산 요약 테이블

        /// <summary>
        /// Expected to be "1" to "4"; it picks the month columns and the quarter total.
        /// </summary>
        string str_Quter;                                               //분기
        /// <summary>
        /// Only fUser_SetData assigns it; it replaces the [A1] token.
        /// </summary>
        string st_Title;                                                 // 제목

        bool is_Expense;                                             // 지출보고서 : True, 수입보고서 : False

        #endregion


        #region ********************** 기본 프로세스 *************************

        /// <summary>
        /// 생성자
        /// </summary>
        public f20_1308_ExpensesReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the list, summary, quarter and flag; the title and budget summary stay unassigned
        /// here, and fUser_SetData is the member that sets them.
        /// </summary>
        public f20_1308_ExpensesReport(string arg_Title, System.Data.DataTable arg_List, System.Collections.Hashtable arg_Summary, string arg_SelectQuter, bool arg_IsExpense)
        {
            InitializeComponent();

 
            this.dataList = arg_List;
            this.dataHash = arg_Summary;
            this.str_Quter = arg_SelectQuter;
            this.is_Expense = arg_IsExpense;
         

        }

        /// <summary>
        /// Stores all the state RichText_FileLoad reads, so call it before fUserInitControl.
        /// </summary>
        internal void fUser_SetData(string arg_Title, System.Data.DataTable arg_List, System.Collections.Hashtable arg_Summary, System.Collections.Hashtable arg_BudgetSummary, string arg_SelectQuter, bool arg_IsExpense)
        {
            this.dataList = arg_List;
            this.dataHash = arg_Summary;
            this.dataBudgetHash = arg_BudgetSummary;
            this.str_Quter = arg_SelectQuter;
            this.st_Title = arg_Title;
            this.is_Expense = arg_IsExpense;
        }


        /// <summary>
        /// Stops with an error box if the list or summary is null; only after both checks pass is
        /// the template loaded and filled.
        /// </summary>
        internal void fUserInitControl()
        {

            // Message codes 1001 and 2001 tell the missing list apart from the missing summary.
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


        /// <summary>
        /// Loads the template, fills the summary tokens, then fills the first table; each step
        /// reads the fields set earlier.
        /// </summary>
        private void RichText_FileLoad()
        {
            string strFileName = "";

            // false selects the income template, true the expense template; both are looked up
            // under App.StrDocumentUrl.
            if (!is_Expense)
            {
                strFileName = App.StrDocumentUrl + "f20_1307_ImportReport.docx";
            }
            else
            {
                strFileName = App.StrDocumentUrl + "f20_1308_ExpensesReport.docx";
            }


            if (File.Exists(strFileName) == false)
            {
                System.Windows.MessageBox.Show("인쇄 템플릿이 없습니다. 올바른 파일이 있는지 확인하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return;
            }

            richEditDoc.LoadDocument(strFileName);
            // Writes a copy of the freshly loaded template under a fixed name; the replacements
            // below change only the in-memory document shown in richEditDoc.
            richEditDoc.SaveDocument(App.StrDocumentUrl + "f20_1308__Temp2", DevExpress.XtraRichEdit.DocumentFormat.OpenXml);  // 원본 파일을 바로 수정하기에는 무리가 있어 임시파일하나 만들자

            // The amount, budget and percent keys are in fact the quarter's three month column
            // names, and the head, tail and month keys are those month numbers as text; for
            // quarter "2" they are m4, m5, m6 and 4, 5, 6, with the total taken from q2.
            string strAmountKey = "";       // 분기에 해당하는 금액 필드의 Key 를 찾아 해당 위치에 데이터를 View하여준다.
            string strBudgetKey = "";
            string strPercentKey = "";
            string strHeadKey = "";
            string strTailKey = "";
            string strMonthKey = "";

            decimal periodic_Amount = 0.0M;                    // 분기 합계

            // Only "1" to "4" are handled; any other value leaves every key empty and the quarter
            // total at 0.
            switch (this.str_Quter)
            {
                case "1":
                    strAmountKey = "m1";
                    strBudgetKey = "m2";
                    strPercentKey = "m3";
                    strHeadKey = "1";
                    strTailKey = "2";
                    strMonthKey = "3";
                    // A value that does not parse leaves periodic_Amount at 0, because the
                    // TryParse result is ignored.
                    decimal.TryParse(dataHash["q1"].ToString(), out periodic_Amount);
                    break;

                case "2":
                    strAmountKey = "m4";
                    strBudgetKey = "m5";
                    strPercentKey = "m6";
                    strHeadKey = "4";
                    strTailKey = "5";
                    strMonthKey = "6";
                    decimal.TryParse(dataHash["q2"].ToString(), out periodic_Amount);
                    break;

                case "3":
                    strAmountKey = "m7";
                    strBudgetKey = "m8";
                    strPercentKey = "m9";
                    strHeadKey = "7";
                    strTailKey = "8";
                    strMonthKey = "9";
                    decimal.TryParse(dataHash["q3"].ToString(), out periodic_Amount);
                    break;

                case "4":
                    strAmountKey = "m10";
                    strBudgetKey = "m11";
                    strPercentKey = "m12";
                    strHeadKey = "10";
                    strTailKey = "11";
                    strMonthKey = "12";
                    decimal.TryParse(dataHash["q4"].ToString(), out periodic_Amount);
                    break;
            }

 
            //         ---------------------------------------------------    요 약     -------------------------------------------------
            this.ReplaceAllText("[A1]", this.st_Title);

            this.ReplaceAllText("[A2]", str_Quter.ToString());

            // The C and D token sets both receive the three month numbers; the D set fills the
            // table header.
            this.ReplaceAllText("[C1]", strHeadKey);
            this.ReplaceAllText("[C2]", strTailKey);
            this.ReplaceAllText("[C3]", strMonthKey);

            this.ReplaceAllText("[D1]", strHeadKey);                            // 표 머리 구성
            this.ReplaceAllText("[D2]", strTailKey);
            this.ReplaceAllText("[D3]", strMonthKey);

            decimal summary_Budgetamount = 0.00M;   // 총 연간 예산이다.

            // 예산 요약 항목을 가져왔다.
            decimal.TryParse(dataBudgetHash["budget"].ToString(), out summary_Budgetamount);

            // The annual budget goes to [B1] and the quarter total to [B5].
            this.ReplaceAllText("[B1]", CommUtility.Get_CurrencyPoint_Decimal_ToString(summary_Budgetamount));          // 연간 총 예산
            this.ReplaceAllText("[B5]", CommUtility.Get_CurrencyPoint_Decimal_ToString(periodic_Amount));               // 분기 합계

            decimal dec_Budget_1 = 0.00M;
            decimal dec_Budget_2 = 0.00M;
            decimal dec_Budget_3 = 0.00M;

            // The three monthly summary amounts for the quarter, which fill [B2] to [B4] in month
            // order.
            decimal.TryParse(dataHash[strAmountKey].ToString(), out dec_Budget_1);
            decimal.TryParse(dataHash[strBudgetKey].ToString(), out dec_Budget_2);
            decimal.TryParse(dataHash[strPercentKey].ToString(), out dec_Budget_3);


            this.ReplaceAllText("[B2]", CommUtility.Get_CurrencyPoint_Decimal_ToString(dec_Budget_1));
            this.ReplaceAllText("[B3]", CommUtility.Get_CurrencyPoint_Decimal_ToString(dec_Budget_2));
            this.ReplaceAllText("[B4]", CommUtility.Get_CurrencyPoint_Decimal_ToString(dec_Budget_3));

            // 예산 집행률은 단독으로 계산한다.
            if (summary_Budgetamount < 1 || periodic_Amount < 1)
            {
                // A budget or quarter total below 1 prints "0", which also keeps the division
                // below from dividing by zero.
                this.ReplaceAllText("[B6]", "0");
            }
            else
            {
                // The share of the annual budget used by the quarter, for example 2,500,000 of
                // 10,000,000 gives 25; unlike the row rate it is not truncated, and it is capped
                // at 999.
                decimal dec_budget_Percent = periodic_Amount / summary_Budgetamount * 100;

                if (dec_budget_Percent > 999)
                {
                    this.ReplaceAllText("[B6]", "999");
                }
                else if (dec_budget_Percent < -999)
                {
                    this.ReplaceAllText("[B6]", "-999");
                }
                else
                {
                    this.ReplaceAllText("[B6]", CommUtility.Get_CurrencyPoint_Decimal_ToString(dec_budget_Percent));
                }
            }
            //------------------------------------------------------------------- 상 세 구간--------------------------------

            DevExpress.XtraRichEdit.API.Native.Document doc = this.richEditDoc.Document;

            // The detail section is filled only when the template has a table, and only its first
            // table is used.
            if (doc.Tables.Count > 0)
            {
                // Rows 0 to 6 of the template table are kept as they are; data starts at row index
                // 7.
                int intRowCount = 7;

                // BeginUpdate and EndUpdate wrap all row inserts and text writes in one batch
                // update.
                doc.BeginUpdate();
                
                Table docTable = doc.Tables[0];

                // Rows follow the DefaultView, so any sort or filter set on the view decides their
                // order.
                foreach (DataRowView row in this.dataList.DefaultView)
                {
                    // When the template's rows run out, a row is appended after the last one, so
                    // every data row gets its own row.
                    if (intRowCount >= docTable.Rows.Count)
                    {
                        docTable.Rows.InsertAfter(docTable.Rows.Count - 1);
                    }

                    // Column layout: 0 to 2 text fields, 3 budget, 4 to 6 the three months, 7
                    // their sum, 8 the usage rate.
                    doc.InsertSingleLineText(docTable[intRowCount, 0].Range.Start, row["c1"].ToString());
                    doc.InsertSingleLineText(docTable[intRowCount, 1].Range.Start, row["c2"].ToString());
                    doc.InsertSingleLineText(docTable[intRowCount, 2].Range.Start, row["c3"].ToString());

                    decimal Amount_1 = 0M;
                    decimal Amount_3 = 0M;
                    decimal Amount_4 = 0M;
                    decimal budgetAmount = 0M;

                    Amount_1 = 0M;
                    // A blank cell counts as 0; a non-blank value that is not a number makes
                    // decimal.Parse throw a FormatException.
                    if (!string.IsNullOrWhiteSpace(row[strAmountKey].ToString()))
                    {
                        Amount_1 = decimal.Parse(row[strAmountKey].ToString());
                    }

                    doc.InsertSingleLineText(docTable[intRowCount, 4].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(Amount_1));

                    Amount_3 = 0M;
                    if (!string.IsNullOrWhiteSpace(row[strBudgetKey].ToString()))
                    {
                        Amount_3 = decimal.Parse(row[strBudgetKey].ToString());
                    }

                    doc.InsertSingleLineText(docTable[intRowCount, 5].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(Amount_3));

                    Amount_4 = 0M;
                    if (!string.IsNullOrWhiteSpace(row[strPercentKey].ToString()))
                    {
                        Amount_4 = decimal.Parse(row[strPercentKey].ToString());
                    }
                    doc.InsertSingleLineText(docTable[intRowCount, 6].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(Amount_4));

                    budgetAmount = 0M;
                    if (!string.IsNullOrWhiteSpace(row["budget_amount"].ToString()))
                    {
                        budgetAmount = decimal.Parse(row["budget_amount"].ToString());
                    }
                    doc.InsertSingleLineText(docTable[intRowCount, 3].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(budgetAmount));

                    decimal sum_Amount = 0.0M;
                    // The row's quarter total is the sum of its three monthly amounts.
                    sum_Amount = Convert.ToDecimal(Amount_1 + Amount_3 + Amount_4);
                    doc.InsertSingleLineText(docTable[intRowCount, 7].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(sum_Amount));

                    // Rows with a budget or sum below 1 show "0" and skip the division.
                    if (budgetAmount < 1 || sum_Amount < 1)
                    {
                        doc.InsertSingleLineText(docTable[intRowCount, 8].Range.Start, "0");
                    }
                    else
                    {
                        decimal decBudget = 0.00M;
                        // Truncated to a whole percent; a sum of 1,250,000 on a budget of
                        // 4,000,000 gives 31.25, shown as 31.
                        decBudget = Decimal.Truncate(sum_Amount / budgetAmount * 100);

                        if (decBudget > 999)
                        {
                            doc.InsertSingleLineText(docTable[intRowCount, 8].Range.Start, "999");
                        }
                        else if (decBudget < -999)
                        {
                            doc.InsertSingleLineText(docTable[intRowCount, 8].Range.Start, "-999");
                        }
                        else
                        {
                            doc.InsertSingleLineText(docTable[intRowCount, 8].Range.Start, CommUtility.Get_CurrencyPoint_Decimal_ToString(decBudget));
                        }
                    }
                    intRowCount++;
                }

                doc.EndUpdate();

            }
        }

        /// <summary>
        /// Finds every occurrence of the token in the whole document and replaces each one; an
        /// empty token does nothing, and the literal text "null" is written as an empty string.
        /// </summary>
        private void ReplaceAllText(string strFind, string strReplace)
        {
            if (!string.IsNullOrEmpty(strFind))
            {
                DocumentRange[] ranges = this.richEditDoc.Document.FindAll(strFind, SearchOptions.None, richEditDoc.Document.Range);
                for (int i = 0; i < ranges.Length; i++)
                {
                    if (strReplace == "null")
                    {
                        strReplace = string.Empty;
                    }
                    this.richEditDoc.Document.Replace(ranges[i], strReplace);
                    // The character-properties block is opened and closed without setting any
                    // property.
                    CharacterProperties cp = this.richEditDoc.Document.BeginUpdateCharacters(ranges[i]);
                    this.richEditDoc.Document.EndUpdateCharacters(cp);
                }
            }
        }

        /// <summary>
        /// Gives every occurrence of the text a light blue background; the text itself is not
        /// changed.
        /// </summary>
        private void FindAll(string strFind)
        {
            if (!string.IsNullOrEmpty(strFind))
            {
                DocumentRange[] full = this.richEditDoc.Document.FindAll(strFind, SearchOptions.None, richEditDoc.Document.Range);
                for (int i = 0; i < full.Length; i++)
                {
                    CharacterProperties cp = this.richEditDoc.Document.BeginUpdateCharacters(full[i]);
                    cp.BackColor = System.Drawing.Color.FromArgb(180, 201, 233);
                    this.richEditDoc.Document.EndUpdateCharacters(cp);
                }
            }
        }
        #endregion

        #region ********************** 프린터 출력 및 뷰 창 닫기 ************************

        /// <summary>
        /// Printing works on a separate RichEditDocumentServer built from the control's RTF, so the
        /// landscape A4 setting applies only to the printed copy and only to its first section. The
        /// window closes after printing.
        /// </summary>
        private void button_Print(object sender, RoutedEventArgs e)
        {
            PrintDialog ps = new PrintDialog();

            DevExpress.XtraRichEdit.RichEditDocumentServer server = new DevExpress.XtraRichEdit.RichEditDocumentServer();

            server.RtfText = richEditDoc.RtfText;

            server.Document.Sections[0].Page.Landscape = true;
            server.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;

            DevExpress.Xpf.Printing.LegacyPrintableComponentLink link = new DevExpress.Xpf.Printing.LegacyPrintableComponentLink(server);

            link.CreateDocument(false);
            link.Print();

            this.Close();
        }

        /// <summary>
        /// Closes the window without printing.
        /// </summary>
        private void button_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
