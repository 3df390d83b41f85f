/*
 * Drives a page that lists, adds, edits and deletes income records of import type 734 in a grid,
 * with totals shown beside it. The grid is bound to the view of dtImport. Search, insert and
 * delete all change that one table in place, and every change then calls
 * m_GridList_Summary_Reload. That method recomputes the grid count and sum, the per-account totals
 * for the search period, and the year, month, week and day totals. m_Init_Data_Control must run
 * before the search and input initializers, because it creates the tables and lookup sources they
 * use. Searches are queued on the dispatcher at ApplicationIdle priority rather than run inline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using DevExpress.XtraPrinting;

using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// A12_Finance_Income.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1202_Finance_Income_Nomal : UserControl
    {
         #region ==========> Local Variable <============

        /// <summary>
        /// Dataset whose FINANCE_IMPORT table the search helper fills and the grid shows. A new
        /// instance replaces it on every m_Init_Data_Control call.
        /// </summary>
        DsUCMS ds_ucms = null;
        /// <summary>
        /// Grid data: the grid's ItemsSource is this table's DefaultView. Inserted rows go in at
        /// index 0 and deleted rows are removed, so the grid follows without rebinding.
        /// m_GridList_Summary sums its FI_AMOUNT column.
        /// </summary>
        DataTable dtImport = null;          //수입 테이블

        /// <summary>
        /// Chart dataset whose FinanceIncome_AccountOfYear table holds the per-account totals for
        /// the search period.
        /// </summary>
        DsChartControl dxr = null;
        /// <summary>
        /// Filled by m_Summary_Select and bound to listBox_AccoutSummary, so clearing it also
        /// empties the list box.
        /// </summary>
        DataTable dt2DChart = null;

        //GridList Column Name 설정
        GridControl objGridControl = null;
        /// <summary>
        /// Set to finance_Income_TableView during data initialization.
        /// </summary>
        GridViewBase objGridViewBase = null;
        /// <summary>
        /// Boolean checkbox column of the grid rows. The all-check button reads and writes it, and
        /// delete acts on rows where it is true.
        /// </summary>
        string str_Grid_Checked_FieldName = "FI_GRID_CHECKED";

        /// <summary>
        /// Created on first use in mUser_Summary_Select.
        /// </summary>
        DsUCMS dsUcms = null;
        /// <summary>
        /// Created once and kept, so the four date-range totals reuse one table.
        /// </summary>
        DsChartControl dsChartSummary = null;
        /// <summary>
        /// Scratch table that each mUser_Summary_Date_Import_Select call clears and refills. Only
        /// the decimal each call returns is kept.
        /// </summary>
        DataTable dtChartSummary_Incom = null;

        /// <summary>
        /// Edit page, created the first time an edit is requested and reused after that. It is
        /// hosted in navFrameImport.
        /// </summary>
        _1202_Finance_Income_Nomal_Detail win_income_detail = null;//수입 설정 창
        /// <summary>
        /// Import history page, created the first time it is shown and hosted in
        /// navFrameImportList.
        /// </summary>
        _1306_ImportList importList = null;//수입이력

        #endregion;

        #region ==========> Initialize <============
        /// <summary>
        /// The edit frame and quick-input panel start hidden. m_Initialize_Class then loads the
        /// data and queues the first search.
        /// </summary>
        public _1202_Finance_Income_Nomal()
        {
            InitializeComponent();
            this.navFrameImport.Visibility = Visibility.Collapsed; //수입 수정 팝업 숨감
            grid_Panel_Insert.Visibility = Visibility.Collapsed; //우측 빠른 입력
            // m_Summary_Select only queries while this panel is Visible, so this setting turns the
            // per-account totals on.
            grid_AccSummary.Visibility = Visibility.Visible; //계정별 합계            
            this.m_Initialize_Class();
        }

        /// <summary>
        /// Full (re)initialization, also called by the refresh buttons. Order matters: it applies
        /// the currency masks, builds the tables and lookup sources, resets the search and input
        /// controls that depend on them, then queues a search.
        /// </summary>
        private void m_Initialize_Class()
        {
            TextditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            // The amount starts as App._CurrencyPoint parsed as a decimal. decimal.Parse throws if
            // that text is not a number.
            textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            this.navFrameImport.Visibility = Visibility.Collapsed; //수입 수정 팝업 숨감

            // Must run before m_Init_Control_Input, which sets SelectedIndex on lookUpEditAccount
            // whose ItemsSource is assigned here.
            this.m_Init_Data_Control();

            this.m_Init_Control_Search();
            this.m_Init_Control_Input();

            // Passing null arguments is enough, because the handler only queues m_Import_Select
            // and the summary reload on the dispatcher. The list therefore fills after
            // initialization returns.
            this.button_Search_List_Click(this.button_Search_List, null);
            this.button_Search_List.Focus();
        }

        //데이터 컨트롤 초기화
        private void m_Init_Data_Control()
        {
            // A fresh dataset means a reinitialization drops all earlier rows. The grid is rebound
            // to the new table's view below.
            ds_ucms = null; ds_ucms = new DsUCMS();
            dtImport = ds_ucms.Tables["FINANCE_IMPORT"];
            this.dtImport = this.ds_ucms.Tables["FINANCE_IMPORT"];

            dxr = new DsChartControl();
            dt2DChart = dxr.Tables["FinanceIncome_AccountOfYear"];

            try
            {
                //그리드 컨트롤 초기화 Start
                this.str_Grid_Checked_FieldName = "FI_GRID_CHECKED";
                this.objGridControl = this.finance_Income_GridControl;
                this.objGridViewBase = this.finance_Income_TableView;
                // Binding to DefaultView lets rows added to or removed from dtImport appear in the
                // grid without resetting ItemsSource.
                this.objGridControl.ItemsSource = this.dtImport.DefaultView;
                //그리드 컨트롤 초기화 End

                //코드 공통
                //헌금항목
                DataTable dt = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                // Fills the clone, which keeps the CHRIST_CODE schema, with code rows from the
                // helper. The insert later reads CD_SEQ and EXT_CD_TEXT from these rows.
                App.dbCmdHelper.mChristCode_TreeSelect(dt, false, true, false, 28);
                // The input lookup, the search lookup and the grid column editor share this single
                // DataView object. fn_UpdateShow later passes its Table to the edit page.
                this.lookUpEditAccount.ItemsSource = dt.DefaultView;
                this.lookUpEdit_Search.ItemsSource = dt.DefaultView;
                gridColumn_lookUpEditAccount.ItemsSource = dt.DefaultView;

                //계정별 통계
                this.listBox_AccoutSummary.ItemsSource = this.dt2DChart.DefaultView;
            }
            catch (Exception ex)
            {
                // On failure the remaining bindings in the try block are skipped.
                // m_Initialize_Class still goes on to initialize the controls and search.
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// 검색 정보 초기화
        /// </summary>
        private void m_Init_Control_Search()
        {
            //콤트롤 초기화
            string[] day = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);
            // fConvert_ToDayTo_XX returns a two-element range: index 0 is the start and index 1
            // the end. With "ToDay" it is keyed on the shared App.appDateTimeNowInit.
            this.dateEdit_Search_S_IN_DATE.EditValue = day[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = day[1];

            //계정
            this.lookUpEdit_Search.SelectedIndex = -1;

            //Comment
            this.textEdit_Search_In_memo.EditValue = null;
        }

        /// <summary>
        /// 입력 컨트롤 초기화
        /// </summary>
        private void m_Init_Control_Input()
        {
            // The entry date defaults to the shared application date. mUser_Summary_Select
            // refreshes that date from the helper on every summary reload.
            this.dateEdit_IN_DATE.EditValue = App.appDateTimeNowInit;

            // With no account selected, m_Import_Insert refuses to save until the user picks one.
            this.lookUpEditAccount.SelectedIndex = -1;
            this.textEdit_FO_COMMENT.EditValue = null;
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);

            //핀고정 체크
            this.comboBoxEdit_InsertAfter.SelectedIndex = 1;
            // pin_m keeps the amount after a successful insert and pin_a keeps the account (see
            // m_ReBind_Control_Input). By default the amount is pinned and the account is not.
            pin_m.IsChecked = true;
            pin_a.IsChecked = false;
        }


        /// <summary>
        /// 상세 정보 컨트롤을 초기화 및 다시 Binding한다
        /// </summary>
        private void m_ReBind_Control_Input()
        {

            // Runs after each successful insert. The comment is always cleared, and the date is
            // never touched here, so consecutive entries keep the same day.
            this.textEdit_FO_COMMENT.EditValue = null;
            // IsChecked is a nullable bool. Null counts as unpinned, so the amount resets to the
            // App._CurrencyPoint value.
            if (pin_m.IsChecked == null || !(bool)pin_m.IsChecked) {
                this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            }
            // The account is cleared unless pin_a is checked, which means the next insert needs a
            // new account choice.
            if (pin_a.IsChecked == null || !(bool)pin_a.IsChecked) {
                this.lookUpEditAccount.SelectedIndex = -1;
            }
            
            // The index is compared as a string: 0 is the date, 1 the account, 2 the comment and 3
            // the amount. Any other value, including -1 when nothing is selected, falls through to
            // the account.
            switch (this.comboBoxEdit_InsertAfter.SelectedIndex.ToString()) //입력 후 커서 이동
            {
                case "0"://입금일
                    dateEdit_IN_DATE.Focus();
                    break;
                case "1"://계정
                    lookUpEditAccount.Focus();
                    break;
                case "2"://수입평
                    textEdit_FO_COMMENT.Focus();
                    break;
                case "3"://금액
                    textEdit_AMOUNT.Focus();
                    break;
                default:
                    lookUpEditAccount.Focus();
                    break;
            }
        }

        #endregion;

        #region ==========> Method <============
        /// <summary>
        /// 수입 검색 조회
        /// </summary>
        private void m_Import_Select()
        {
            //=====> Start [Parameter 검사]
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
                // Both date editors must hold non-blank text. Each check focuses the empty editor
                // and returns before the table is touched.
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.dateEdit_Search_S_IN_DATE.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_E_IN_DATE.Text.Trim()))
            {
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.dateEdit_Search_E_IN_DATE.Focus();
                return;
            }
            // Only the date part is sent, formatted yyyy-MM-dd, so any time held by the editors is
            // dropped.
            string str_start_date = this.dateEdit_Search_S_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            string str_end_date = this.dateEdit_Search_E_IN_DATE.DateTime.ToString("yyyy-MM-dd");

            //수입코드 선택 여부
            int imptyp = 734;

            //계정
            ArrayList arrlistAccount = null;
            // Only one account can be filtered: its CD_SEQ becomes the single list entry. When
            // nothing is selected the list stays null.
            if (this.lookUpEdit_Search.SelectedItem != null)
            {
                arrlistAccount = new ArrayList();
                DataRowView drvList = (DataRowView)this.lookUpEdit_Search.SelectedItem;
                arrlistAccount.Add(drvList["CD_SEQ"]);
            }

            ArrayList arrlistCreate = null; //메모
            // The memo filter is sent trimmed, and only when the box holds non-blank text.
            if (!string.IsNullOrWhiteSpace(this.textEdit_Search_In_memo.Text))
            {
                arrlistCreate = new ArrayList(); //메모
                arrlistCreate.Add(this.textEdit_Search_In_memo.Text.Trim());
            }

            //sorting
            ArrayList arrlistOrderField = null;
            //========> Finished [Parameter 검사]

            try
            {
                // Cleared before the fill so rows from the previous search don't remain. The
                // helper fills ds_ucms, which owns this table.
                this.dtImport.Clear();
                // Arguments are positional. Besides the dates, the type and the account and memo
                // lists, only the ordering list is passed, as null.
                App.dbCmdHelper.mFinance_Import_Select(this.ds_ucms, false, null, str_start_date, str_end_date, imptyp,
                                                        null, null, null, null, null, arrlistOrderField, null, null, arrlistAccount, null, null, null,
                                                        null, arrlistCreate);
                
            }
            catch (Exception ex)
            {
                // The method returns without a result, so button_Search_List_Click still runs the
                // summary reload on whatever the table holds.
                MessageBox.Show("수입 내역 불로오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message);
                return;
            }
        }

        /// <summary>
        /// 수입 입력
        /// </summary>
        /// <returns></returns>
        private bool m_Import_Insert()
        {
            //=====> Start [Parameter 검사]
            if (!string.IsNullOrWhiteSpace(this.dateEdit_IN_DATE.Text))
            {
                DateTime in_date = this.dateEdit_IN_DATE.DateTime;
            }
            else
            {
                MessageBox.Show("등록 일자를 선택하여 주세요", "[일자]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.dateEdit_IN_DATE.Focus();
                return false;
            }

            // Account, amount and sign are checked in this order. The first failure focuses its
            // editor and returns false, and nothing is sent to the database.
            if (this.lookUpEditAccount.SelectedItem == null)
            {
                MessageBox.Show("수입계정을 선택하여 주세요", "[계정]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.lookUpEditAccount.Focus();
                return false;
            }
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                MessageBox.Show("금액을 입력하여 주세요");
                this.textEdit_AMOUNT.Focus();
                return false;
            }
            // The masked editor's value is cast straight to decimal. Zero is accepted; only values
            // below zero are refused.
            if ((decimal)this.textEdit_AMOUNT.EditValue < 0)
            {
                MessageBox.Show("음수는 입력하실수 없습니다.");
                this.textEdit_AMOUNT.Focus();
                return false;
            }
            //=====> Finished [Parameter 검사]

            //=====> Start [Insert에 필요한 정보 설정]
            if (this.objGridControl.ItemsSource == null) return false;
            //=====> Finished [Insert에 필요한 정보 설정]

            //=====> Start [Insert에 필요한 정보 설정]
            System.Data.DataRow drImport = this.dtImport.NewRow();
            //헌금정보             
            drImport["FI_GRID_CHECKED"] = false;
            // The key stays DBNull until the insert helper returns the new FI_SEQ, which is
            // written back below.
            drImport["FI_SEQ"] = DBNull.Value;
            drImport["FI_IN_COUNT"] = DBNull.Value;
            drImport["FI_IN_DATE"] = this.dateEdit_IN_DATE.DateTime;
            drImport["FI_REG_TIMESTAMP"] = DBNull.Value;
            drImport["FI_MOD_TIMESTAMP"] = DBNull.Value;
            drImport["FI_REG_CM_SEQ"] = DBNull.Value;
            // Registering admin is stored as a fixed 0, the same value m_Import_Update stores as
            // the modifying admin.
            drImport["FI_REG_ADM_SEQ"] = 0;
            drImport["FI_MOD_CM_SEQ"] = DBNull.Value;
            drImport["FI_MOD_ADM_SEQ"] = DBNull.Value;
            // Uses the same 734 type that m_Import_Select and m_Summary_Select query, so the new
            // row belongs to the current list.
            drImport["FI_IMPORT_TYPE"] = 734;
            drImport["FI_PAY_TYPE"] = DBNull.Value;
            drImport["FI_PAY_TYPE_COMMENT"] = DBNull.Value;
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                drImport["FI_AMOUNT"] = 0.00m;
            }
            else
            {
                drImport["FI_AMOUNT"] = (decimal)this.textEdit_AMOUNT.EditValue;
            }
            drImport["FI_ORG_YEAR"] = DBNull.Value;
            drImport["FI_ORG_SEQ"] = DBNull.Value;
            drImport["FI_DEBTOR_CM_SEQ"] = DBNull.Value; //교인SEQ
            drImport["FI_DEBTOR_CM_NAME"] = DBNull.Value; //성명
            drImport["FI_COMM_GIFTER"] = DBNull.Value;
            if (this.lookUpEditAccount.SelectedItem == null)
            {
                drImport["FI_ACCOUNT"] = DBNull.Value;
                drImport["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
            }
            else
            {
                // The selected lookup row gives CD_SEQ as the stored account and EXT_CD_TEXT as
                // the display text copied into the grid row.
                DataRow drItem = ((DataRowView)this.lookUpEditAccount.SelectedItem).Row;
                drImport["FI_ACCOUNT"] = drItem["CD_SEQ"];
                string acknowledgement = "";
                // A null or DBNull text leaves the string empty, and an empty or blank text is
                // stored as DBNull.
                if (drItem["EXT_CD_TEXT"] != null && drItem["EXT_CD_TEXT"] != DBNull.Value)
                {
                    acknowledgement = drItem["EXT_CD_TEXT"].ToString();
                }
                if (acknowledgement == null || string.IsNullOrWhiteSpace(acknowledgement))
                {
                    drImport["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
                }
                else
                {
                    drImport["EXT_FI_ACCOUNT_FULL_TEXT"] = acknowledgement;
                }
            }
            // The comment is trimmed with every apostrophe removed. If nothing is left, DBNull is
            // stored; for example, an input of just "'" becomes DBNull.
            if (string.IsNullOrEmpty(this.textEdit_FO_COMMENT.Text.Trim().Replace("'", "")))
            {
                drImport["FI_COMMENT"] = DBNull.Value;
            }
            else
            {
                drImport["FI_COMMENT"] = this.textEdit_FO_COMMENT.Text.Trim().Replace("'", "");
            }

            drImport["FI_WORSHIP_SEQ"] = DBNull.Value;
            // New rows are stored as used and not deleted.
            drImport["FI_USED"] = true;
            drImport["FI_DEELTED"] = false;
            //=====> Finished [Insert에 필요한 정보 설정]

            try
            {
                // The returned key is written into the row so later edits and deletes of this grid
                // row address the stored record.
                long fi_seq = App.dbCmdHelper.mFinance_Import_Insert(drImport);
                drImport["FI_SEQ"] = fi_seq;
            }
            catch (Exception ex)
            {
                // The row was created with NewRow but never added to dtImport, so a failed insert
                // leaves the grid and totals unchanged.
                drImport = null;
                MessageBox.Show("입력에 실패하였습니다. 다시 시도하여 주세요[E5001]\n" + ex.Message);
                return false;
            }

            //Reload
            this.dtImport.Rows.InsertAt(drImport, 0);
            // Runs after the row is inserted at index 0, so the count and sum include the new
            // entry.
            this.m_GridList_Summary_Reload();

            return true;
        }

        /// <summary>
        /// Saves a row edited in the grid. It stamps the modification time and a fixed admin value
        /// of 0 into the row, sends the row to the helper, and treats a negative result as failure.
        /// Exceptions reach finance_Income_TableView_CellValueChanged, which cancels the row edit
        /// and reports the error.
        /// </summary>
        private void m_Import_Update(System.Data.DataRow drCurrentImport)
        {
            long str_res = -1;
            try
            {
                drCurrentImport["FI_MOD_TIMESTAMP"] = DateTime.Now;
                drCurrentImport["FI_MOD_ADM_SEQ"] = 0;
                str_res = App.dbCmdHelper.mFinance_Import_Update(drCurrentImport);

                // A negative return from the helper counts as failure and is turned into an
                // exception.
                if (str_res < 0)
                {
                    throw new Exception("데이터를 수정하지 못하였습니다. [NE001]");
                }

                // Totals are recomputed only after a successful save.
                this.m_GridList_Summary_Reload();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 체크된 수입 내역 삭제
        /// </summary>
        private void m_Import_Delete()
        {
            // The local name refers to the same table as the field.
            DataTable dtImport = this.dtImport;
            
            string checkbox_field = "FI_GRID_CHECKED";
            string key_field = "FI_SEQ";

            bool isCheck = false;
            // First pass only decides whether any row in the view is checked. It stops at the
            // first true value and ignores DBNull or unchecked rows.
            foreach (DataRowView drv in dtImport.DefaultView)
            {
                if (drv[checkbox_field] != null && drv[checkbox_field] != DBNull.Value)
                {
                    if ((bool)drv[checkbox_field] == true)
                    {
                        isCheck = true;
                        break;
                    }
                }
            }

            if (isCheck == false)
            {
                MessageBox.Show("삭대할 항목이 선택되지 않았습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show("정말 삭제하시겠습니까? 삭제된 데이터는 복구 하실수 없습니다.", "삭제", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                try
                {
                    foreach (DataRowView drv in dtImport.DefaultView)
                    {
                        if (drv[checkbox_field] != null && drv[checkbox_field] != DBNull.Value)
                        {
                            if ((bool)drv[checkbox_field] == true)
                            {
                                int str_res = -1;
                                // The key is FI_SEQ as text, trimmed with apostrophes removed. The
                                // second argument is passed as true.
                                str_res = App.dbCmdHelper.mFinance_Import_Delete((drv[key_field].ToString().Trim().Replace("'", "")), true);
                                // A row leaves the table only when the helper returns zero or
                                // more; otherwise it stays in the grid, still checked.
                                if (str_res > -1)
                                {
                                    dtImport.Rows.Remove(drv.Row);
                                }
                            }
                        }
                    }

                    // If an exception is thrown partway, rows already removed stay removed and
                    // this reload is skipped.
                    this.m_GridList_Summary_Reload();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("삭제에 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

        }

        /// <summary>
        /// 기간 계정 통계 표 그리기
        /// </summary>
        private void m_Summary_Select()
        {
            // Cleared before the visibility check, so the per-account list empties while the
            // summary panel is hidden.
            dt2DChart.Clear();
            if (this.grid_AccSummary.Visibility != Visibility.Visible)
            {
                return;
            }

            DateTime dt_s = this.dateEdit_Search_S_IN_DATE.DateTime;
            DateTime dt_e = this.dateEdit_Search_E_IN_DATE.DateTime;

            //해당 테이터가 본류 테이블에서 계산하는 방법.
            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(dt2DChart, 734, dt_s, dt_e);

            // Sums the TOT_AMOUNT_SUM column over the rows the helper returned. No rows give 0, so
            // the label then shows zero.
            decimal sum_value = dt2DChart.AsEnumerable().Sum(x => x.Field<decimal>("TOT_AMOUNT_SUM"));

            this.textBlock_Summary_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(sum_value.ToString()));
        }

        /// <summary>
        /// 로그인 사용자 수입 합계를 출력한다.
        /// </summary>
        private void mUser_Summary_Select()
        {
            //메인 화면의 차트 정보를 출력한다.
            if (this.dsUcms == null) this.dsUcms = new DsUCMS();
            // The dataset and its table are created on the first call and reused on every reload
            // after that.
            if (this.dsChartSummary == null) this.dsChartSummary = new DsChartControl();
            if (this.dtChartSummary_Incom == null) this.dtChartSummary_Incom = this.dsChartSummary.Tables["FinanceIncome_AccountOfYear"];

            // Refreshes the shared application date from the helper. That date keys the four
            // ranges below and the default search and input dates on the next initialization.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            decimal decValue_ToYear = 0.00m; 
            decimal decValue_ToMonth = 0.00m;
            decimal decValue_ToWeek = 0.00m;
            decimal decValue_ToDay = 0.00m;

            // Each keyword gives a start/end pair around the refreshed date, used as index 0 and
            // index 1.
            string[] day_ToYear = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
            string[] day_ToMonth = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
            string[] day_ToWeek = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            string[] day_ToDay = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);

            // All four calls clear and refill the same scratch table, so they must run one after
            // another. Only the returned decimals are kept.
            decValue_ToYear = mUser_Summary_Date_Import_Select("in", this.dtChartSummary_Incom, day_ToYear[0], day_ToYear[1]);
            decValue_ToMonth = mUser_Summary_Date_Import_Select("in", this.dtChartSummary_Incom, day_ToMonth[0], day_ToMonth[1]);
            decValue_ToWeek = mUser_Summary_Date_Import_Select("in", this.dtChartSummary_Incom, day_ToWeek[0], day_ToWeek[1]);
            decValue_ToDay = mUser_Summary_Date_Import_Select("in", this.dtChartSummary_Incom, day_ToDay[0], day_ToDay[1]);

            this.textBlock_ToYear_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decValue_ToYear);
            this.textBlock_ToMonth_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decValue_ToMonth);
            this.textBlock_ToWeek_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decValue_ToWeek);
            this.textBlock_ToDay_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decValue_ToDay);
        }

        /// <summary>
        /// Returns one total for a date range. "in" queries income totals, "out" queries the
        /// outgoing totals, and any other value leaves the table empty and returns 0. The result is
        /// the first row's TOT_AMOUNT_SUM; for example, a first row holding 1500.50 returns
        /// 1500.50.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd)
        {
            // Clearing first keeps rows from the previous range from being read.
            dt.Clear();

            decimal res_value = 0.00m;

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, ImportType.Income, null, dayStart, dayEnd, null);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);
                    break;
                default:
                    break;
            }

            // DBNull converts to an empty string, so a null sum or an empty result both yield
            // 0.00. decimal.Parse uses the current culture.
            if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
                res_value = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());

            return res_value;
        }
        #endregion;

        #region ==========> 사용자 정의 Method <============
        /// <summary>
        /// Single refresh point after search, insert, update and delete. It updates the grid count
        /// and sum, then the per-account period totals, then the year, month, week and day totals.
        /// It is internal, so other classes in the assembly can call it.
        /// </summary>
        internal void m_GridList_Summary_Reload()
        {
            this.m_GridList_Summary();
            this.m_Summary_Select();
            this.mUser_Summary_Select();
        }

        /// <summary>
        /// 리스트 합계 정보
        /// </summary>
        private void m_GridList_Summary()
        {
            //row count
            textBlock_GridList_Cnt.Text = dtImport.Rows.Count.ToString("#,##0");

            // Sums FI_AMOUNT over every row in the table, whether checked or not. The insert
            // always sets this column, to 0.00 when blank.
            decimal sum_value = dtImport.AsEnumerable().Sum(x => x.Field<decimal>("FI_AMOUNT"));
            textBlock_GridList_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(sum_value.ToString()));
        }
        #endregion;

        /// <summary>
        /// Toggles all checkboxes based on the first table row only. If that row is checked, every
        /// row is unchecked; otherwise every row is checked. For example, rows true, false, true
        /// all become false. After an insert, the first row is the newly added one.
        /// </summary>
        private void button_GridList_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            if (this.objGridControl.ItemsSource == null) return;

            DataTable dtCurrent = (this.objGridControl.ItemsSource as DataView).Table;
            if (dtCurrent.Rows.Count < 1) return;
            if ((bool)dtCurrent.Rows[0][str_Grid_Checked_FieldName] == true)
            {
                foreach (DataRow drCurrent in dtCurrent.Rows)
                {
                    drCurrent[str_Grid_Checked_FieldName] = false;
                }
            }
            else
            {
                foreach (DataRow drCurrent in dtCurrent.Rows)
                {
                    drCurrent[str_Grid_Checked_FieldName] = true;
                }
            }


        }

        /// <summary>
        /// 리스트 수정불가한 컬럼 유효성 검사
        /// </summary>
        private void OnValidate(object sender, GridCellValidationEventArgs e)
        {
            // Validation is chosen by column name. Date, account and amount must be non-blank, and
            // the amount must also not be negative; other columns always pass.
            switch (e.Column.Name)
            {
                //입금일자 유효성 검사
                case "gridColumn_IN_DATE":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("입금일자를 입력하여 주세요.");
                        return;
                    }
                    break;
                //계정 유효성검사
                case "gridColumn_ACCOUNT":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("계정을 입력하여 주세요.");
                        return;
                    }
                    break;
                //금액 유효성 검사
                case "gridColumn_AMOUNT":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("금익을 입력하여 주세요.");
                        return;
                    }
                    else
                    {
                        // The value is parsed through its string form. Zero passes, and a negative
                        // value marks the cell invalid without returning early.
                        if (decimal.Parse(e.Value.ToString()) < 0)
                        {
                            e.IsValid = false;
                            e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                            e.ErrorContent = string.Format("음수는 입력하실수 없습니다.");
                        }
                    }
                    break;
            }
        }

        #region 이벤토리
        /// <summary>
        /// Cellcheck 변경 유무
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void finance_Income_TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Changes to the checkbox column are only committed in the grid and never sent to the
            // database, so check marks stay local to this page.
            if (e.Column.Name == "grdColumn_Checked")
            {
                this.objGridControl.View.CommitEditing();
                return;
            }

            try
            {
                //수정 확인
                this.m_Import_Update((e.Row as DataRowView).Row);
                // The grid edit is committed only after the database update succeeded.
                this.objGridControl.View.CommitEditing(true, false);
            }
            catch (Exception ex)
            {
                // On failure the row edit is rolled back in the grid before the message is shown.
                this.objGridControl.View.CancelRowEdit();
                MessageBox.Show("수정에 실패하였습니다. 화면을 닫으신후 다시 시도하여 주세요.\n\n" + ex.Message);
                return;
            }            
        }

        /// <summary>
        /// Quick input entry point, also reached by Enter in the amount box. Only a successful
        /// insert moves to the first grid row and resets the input controls according to the pins.
        /// </summary>
        private void button_Insert_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_Import_Insert())
            {
                this.finance_Income_TableView.MoveFirstRow();
                //재입력
                this.m_ReBind_Control_Input();
            }
        }
        /// <summary>
        /// Quick amount buttons. A blank amount becomes 0 and ignores the button. A button value of
        /// 0 resets the amount to 0. Otherwise the value is added: 1200 with a 500 button gives
        /// 1700.
        /// </summary>
        private void button_add_Amount(object sender, RoutedEventArgs e)
        {
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                this.textEdit_AMOUNT.EditValue = 0.00m;
                return;
            }

            decimal decTxt = decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());
            decimal pushAmount = 0.00m;
            // A missing CommandParameter leaves pushAmount at 0, which acts as a reset.
            if (((Button)sender).CommandParameter != null)
            {
                pushAmount = decimal.Parse(((Button)sender).CommandParameter.ToString());
            }

            if (pushAmount == 0)
            {
                this.textEdit_AMOUNT.EditValue = pushAmount;
                return;
            }

            decTxt = decTxt + pushAmount;

            //소수점2자리
            if (decTxt >= 1000000000000000.00m) return;
            this.textEdit_AMOUNT.EditValue = decTxt;
        }
        /// <summary>
        /// 검색시 키보드 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lookUpEditAccount_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.lookUpEdit_Search.EditValue = null;
                    return;
                }
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                    return;
                }
            }
        }
        /// <summary>
        /// Enter in the amount box inserts just like the insert button. That handler does not use
        /// its arguments, so null is passed for both.
        /// </summary>
        private void textEdit_AMOUNT_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && e.KeyStates != KeyStates.Toggled)
            {
                this.button_Insert_Click(null, null);
                return;
            }
        }
        /// <summary>
        /// Escape clears the memo filter without searching, and Return runs the search.
        /// </summary>
        private void textEdit_Search_In_memo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                this.textEdit_Search_In_memo.EditValue = null;
                return;
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                this.button_Search_List_Click(this.button_Search_List, null);
                return;
            }
        }
        #endregion;

        #region ==========> Event <============
        /// <summary>
        /// Date range buttons: the keyword comes from CommandParameter and the range is computed
        /// from the current search start date, not the application date. A button with no parameter
        /// does nothing; otherwise the new range is searched at once.
        /// </summary>
        private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            object dayCommand = (sender as Button).CommandParameter;
            if (dayCommand == null) return;

            DateTime dt = this.dateEdit_Search_S_IN_DATE.DateTime;

            string[] day = CommUtility.fConvert_ToDayTo_XX(dayCommand.ToString(), dt);

            this.dateEdit_Search_S_IN_DATE.EditValue = day[0]; this.dateEdit_Search_E_IN_DATE.EditValue = day[1];

            this.button_Search_List_Click(this.button_Search_List, null);
        }

        /// <summary>
        /// Keys are acted on only while the lookup popup is closed, so with the popup open Escape
        /// and Return are left to the editor. With it closed, Escape clears the account filter and
        /// Return runs the search.
        /// </summary>
        private void lookUpEdit_Search_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.lookUpEdit_Search.EditValue = null;
                    return;
                }
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                    return;
                }
            }
        }

        /// <summary>
        /// 사용자 정보 Search Edit 내용 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search.EditValue = null;
        }

        /// <summary>
        /// Back 데이터 리로드
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_List_Click(object sender, RoutedEventArgs e)
        {
            // Both steps are queued at ApplicationIdle, so they run after pending input and layout
            // work, and callers may pass null arguments. The reload runs even when m_Import_Select
            // failed or returned early.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                this.m_Import_Select();
                this.m_GridList_Summary_Reload();
            }), DispatcherPriority.ApplicationIdle);
            
        }

        /// <summary>
        /// 검색조건 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets the date range to the current application date and clears the account and
            // memo filters without running a search.
            this.m_Init_Control_Search();
        }
        #endregion;

        #region ==========> Event <============
        private void finance_Income_TableView_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // The delete button is enabled only while a row is focused, but delete acts on the
            // checked rows rather than the focused one.
            if (this.objGridControl.GetFocusedRow() == null) this.button_Delete.IsEnabled = false;
            else this.button_Delete.IsEnabled = true;

            // While the edit frame is open it follows the grid focus and reloads itself for the
            // newly focused row.
            if (this.navFrameImport.Visibility == Visibility.Visible) this.fn_UpdateShow();
        }

        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            this.m_Import_Delete();
        }

        private void button_Tab1_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the dataset, the lookups and the controls, then queues a new search.
            this.m_Initialize_Class();
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }
        private void button_Move_PaymentList(object sender, RoutedEventArgs e)
        {
        }

        private void Image_Setting_MouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e)
        {
            // Both the index and the EditValue are cleared so the account editor shows nothing.
            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditAccount.EditValue = null;
        }

        private void button_Move_1302(object sender, RoutedEventArgs e)
        {
            // Navigates the main window to the page registered under the key "1306".
            MainFrameWindow wind = App.Get_App_MainFrameWindow();
            wind.fn_Page_Navate("1306");
        }

        private void button_Excel_Save(object sender, RoutedEventArgs e)
        {
            // Export needs a bound source and at least one row in the view; otherwise a message is
            // shown and no dialog opens.
            if (this.finance_Income_GridControl.ItemsSource == null)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            if (((DataView)this.finance_Income_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog();
            saveDlg.FileName = "income_" + DateTime.Now.ToShortDateString();// 기본 파일 이름                
            // The default extension matches the XLS format written below.
            saveDlg.DefaultExt = ".xls";//기본 파일 확장자 설정
            bool? result = saveDlg.ShowDialog();

            string FilePath = @"C:\save_";
            if (result == true)
            {
                FilePath = saveDlg.FileName;
                // Exports the table view. TextExportMode.Value writes cell values rather than
                // their formatted display text.
                this.finance_Income_TableView.ExportToXls(FilePath, new XlsExportOptions() { TextExportMode = TextExportMode.Value });
            }
        }

        private void button_UpdateShow_Click(object sender, RoutedEventArgs e)
        {
            fn_UpdateShow();
        }

        private void finance_Income_TableView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Leaves the double click unhandled so it keeps routing, then opens the edit page for
            // the focused row.
            e.Handled = false;
            fn_UpdateShow();
        }

        /// <summary>
        /// Opens the edit frame for the focused row. It captures the table and row now, then on the
        /// dispatcher creates the edit page once, loads the account lookup table, resets its
        /// controls and hands over the row. The insert panel and edit frame are kept mutually
        /// exclusive, as in button_Modify_Close_Click and button_InsertPanel_Click.
        /// </summary>
        private void fn_UpdateShow()
        {
            // Discards any uncommitted cell edit so the row passed to the edit page holds its
            // committed values.
            this.finance_Income_TableView.CancelRowEdit();

            object selectedRow = this.finance_Income_GridControl.GetFocusedRow();

            if (selectedRow == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            DataTable tblList = null;
            DataRow tblRow = null;

            DataView dvList = this.objGridControl.ItemsSource as DataView;
            // A focused row that is not a DataRowView gives null, and a null row is then passed to
            // m_Init_ControlValue.
            DataRowView drvRow = this.finance_Income_GridControl.GetFocusedRow() as DataRowView;
            if (dvList != null) tblList = dvList.Table;
            if (drvRow != null) tblRow = drvRow.Row;

            // The table and row are captured before queuing, so a focus change before this runs
            // does not change which row is edited.
            Dispatcher.BeginInvoke(new ThreadStart(() =>
            {
                if (this.win_income_detail == null)
                {
                    this.win_income_detail = new _1202_Finance_Income_Nomal_Detail(this.navFrameImport);
                    this.navFrameImport.Navigate(this.win_income_detail); //수정창에 수정정보를 넘겨준다
                }

                // Passes the same code table that feeds the three account lookups on this page.
                this.win_income_detail.m_Init_Data((this.lookUpEditAccount.ItemsSource as DataView).Table);

                this.win_income_detail.m_Init_Control();

                this.win_income_detail.m_Init_ControlValue(tblList, tblRow);

                if (this.grid_Panel_Insert.Visibility == Visibility.Visible)
                {
                    this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
                }

                if (this.navFrameImport.Visibility != Visibility.Visible)
                {
                    this.navFrameImport.Visibility = Visibility.Visible;
                }
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Disables the page during a synchronous reinitialization and re-enables it in finally.
        /// The search queued by m_Initialize_Class runs at ApplicationIdle, after the page is
        /// enabled again.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                    
                }), DispatcherPriority.ApplicationIdle);

                this.m_Initialize_Class();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        private void button_ImportList_Show(object sender, RoutedEventArgs e)
        {
            // With a null sender nothing happens; otherwise the history page is created once and
            // its frame shown.
            if (sender == null) return;
            string str = ((Button)sender).CommandParameter.ToString();

            if (this.importList == null)
            {
                this.importList = new _1306_ImportList(this.navFrameImportList);
                this.navFrameImportList.Navigate(this.importList);
            }
            this.navFrameImportList.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Resets the input date, account, comment and amount, and restores the default pins and
        /// focus target.
        /// </summary>
        private void button_c_reflash_In_Click(object sender, RoutedEventArgs e)
        {
            this.m_Init_Control_Input();
        }
        /// <summary>
        /// Hides both the quick-input panel and the edit frame.
        /// </summary>
        private void button_Modify_Close_Click(object sender, RoutedEventArgs e)
        {
            if (this.grid_Panel_Insert.Visibility != Visibility.Collapsed)
            {
                this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
            }
            if (this.navFrameImport.Visibility != Visibility.Collapsed)
            {
                this.navFrameImport.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 빠른 입력 패널 표시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void button_InsertPanel_Click(object sender, RoutedEventArgs e)
        {
            // Shows the quick-input panel and hides the edit frame, since only one of them is
            // shown at a time.
            if (this.grid_Panel_Insert.Visibility != Visibility.Visible)
            {
                this.grid_Panel_Insert.Visibility = Visibility.Visible;
            }
            if (this.navFrameImport.Visibility != Visibility.Collapsed)
            {
                this.navFrameImport.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies the entry date into both search dates so the list shows that day's entries. It
        /// then searches unless m_Initialize_Class is on the call stack. For example,
        /// m_Init_Control_Input setting this date during the constructor returns here, because
        /// m_Initialize_Class already queues its own search.
        /// </summary>
        private void dateEdit_IN_DATE_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.dateEdit_Search_S_IN_DATE.DateTime = ((DateEdit)sender).DateTime;
            this.dateEdit_Search_E_IN_DATE.DateTime = ((DateEdit)sender).DateTime;

            int frameCount = new StackTrace().FrameCount;
            StackTrace st = new StackTrace();
            for (int i = 0; i < frameCount; i++)
            {
                var method = st.GetFrame(i).GetMethod();
                // The match is by method name only, so any method named m_Initialize_Class on the
                // stack suppresses the search.
                if (method.Name.Trim() == "m_Initialize_Class")
                {
                    return;
                }
            }
            button_Search_List_Click(null, null);
        }

        private void dateEdit_IN_DATE_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter queues a search, and Handled is set to false so the date editor still gets the
            // key.
            if (e.Key == Key.Enter)
            {
                this.button_Search_List_Click(null, null);
            }
            e.Handled = false;
        }
        #endregion

        /// <summary>
        /// Navigation buttons keyed by CommandParameter: "1201", "1204" and "1205" open those
        /// pages, and other values do nothing. For "1205", once the page exists it is also
        /// initialized with "1202" after navigation.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            string CommandParameter = ((Button)sender).CommandParameter.ToString();
            switch (CommandParameter)
            {
                case "1201": //회계잔액
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1201");
                    break;
                case "1204": //재정부
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1204");
                    break;
                case "1205": //그래프
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1205");
                    if (App.Get_App_MainFrameWindow().page_1205 != null)
                    {
                        App.Get_App_MainFrameWindow().page_1205.Init_Screen_Data("1202");
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
