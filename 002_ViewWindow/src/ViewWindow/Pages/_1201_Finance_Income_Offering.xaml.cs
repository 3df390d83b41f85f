/*
 * Enters, searches, edits and deletes offering income records in a grid bound to the
 * FINANCE_IMPORT table, and refreshes the totals panels after each change. Start-up loads code
 * lists for accounts, worship types and member registration types, plus a compact member list,
 * from App.dbCmdHelper. These lists feed lookups that the entry panel, the search panel and the
 * grid columns share, and then a search is queued. Searches, inserts, in-grid edits and deletes
 * all call App.dbCmdHelper and then m_GridList_Summary_Reload, which recomputes the grid count and
 * sum, the period summary list, and the year, month, week and day totals. The entry panel and the
 * detail frame for the focused row are shown one at a time, and pin checkboxes decide which entry
 * values survive an insert.
 */
using ChurchManager.Library;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections;
using ChurchManager.ViewWindow.WinEmbed.notice;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    ///  수입 헌금 입력 페이지
    /// </summary>
    ///     
    public partial class _1201_Finance_Income_Offering : UserControl
    {
        #region 프로퍼티 및 클래스 로컬 변수 선언

        // 수입구분 : 헌금
        private const int IMPORT_TYPE_OFFERING = 733;
        // 코드구분 : 수입 헌금계정
        private const int CODE_TYPE_ACCOUNT_INCOME_SUB = 18;
        // 코드구분 : 성도등록구분
        private const int CODE_TYPE_IS_CHRIST = 8;
        // 코드구분 : 예배구분
        private const int CODE_TYPE_WORSHIP = 26;

        /// <summary>
        /// Detail page for the focused grid row. fn_UpdateShow creates it the first time it is
        /// needed, navigates navFrameOffing to it once, and reuses it afterwards.
        /// </summary>
        private FinanceIncomeOfferingDetail win_income_detail;
        /// <summary>
        /// Offering list page shown in navFrameOfferingList. button_OfferingList_Show creates it
        /// once and reuses it.
        /// </summary>
        private _1305_OfferingList offeringList;


        /// <summary>
        /// Dataset that owns dtImport. m_Init_Data_Control replaces it with a new instance each
        /// time the page is re-initialized.
        /// </summary>
        DsUCMS ds_ucms;
        /// <summary>
        /// Rows shown in the offering grid. m_Import_Select refills it, m_Import_Insert adds to it
        /// and m_Import_Delete removes from it. Every grid total is computed from it.
        /// </summary>
        DataTable dtImport;

        /// <summary>
        /// Chart dataset that owns dt2DChart. It is recreated together with ds_ucms.
        /// </summary>
        DsChartControl dxr;
        /// <summary>
        /// Period summary rows bound to listBox_AccoutSummary. m_Summary_Select refills them for
        /// the current search dates.
        /// </summary>
        DataTable dt2DChart;



        /// <summary>
        /// Alias for finance_Offering_GridControl. The insert, check-all and grid event code read
        /// ItemsSource and SelectedItem through it.
        /// </summary>
        private GridControl objGridControl;
        /// <summary>
        /// Alias for finance_Offering_TableView, set alongside objGridControl.
        /// </summary>
        private GridViewBase objGridViewBase;

        /// <summary>
        /// Column name of the per-row check flag. button_GridList_AllCheck_Click reads it, while
        /// m_Import_Delete and m_Import_Insert use the same literal directly.
        /// </summary>
        private string str_Grid_Checked_FieldName;

        /// <summary>
        /// Created on demand in mUser_Summary_Select and kept for the page's lifetime.
        /// </summary>
        private DsUCMS dsUcms;
        /// <summary>
        /// Dataset that owns dtChartSummary_Incom. It is created once, on the first call to
        /// mUser_Summary_Select.
        /// </summary>
        private DsChartControl dsChartSummary;
        /// <summary>
        /// Scratch table for the year, month, week and day totals. Each total query clears and
        /// refills it, so after mUser_Summary_Select it holds only the day result.
        /// </summary>
        private DataTable dtChartSummary_Incom;


        #endregion


        #region 초기 함수

        /// <summary>
        ///  수입 헌금 입력 페이지
        /// </summary>
        public _1201_Finance_Income_Offering()
        {
            // Starts with the detail frame and the entry panel hidden and the account summary
            // visible. m_Summary_Select only queries while grid_AccSummary is visible.
            InitializeComponent();
            this.navFrameOffing.Visibility = Visibility.Collapsed;
            this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
            this.grid_AccSummary.Visibility = Visibility.Visible;
            // Runs the shared start-up sequence that the refresh buttons call again later.
            this.m_Initialize_Class();
        }

        /// <summary>
        ///  수입 헌금 입력 페이지 초기화
        /// </summary>
        private void m_Initialize_Class()
        {
            // The full Excel import button stays hidden on every initialization, so
            // button_ExcelImport_Click is reachable only if something else makes it visible.
            this.button_ExcelImport.Visibility = Visibility.Collapsed;

            // The grid column editor and the entry amount editor both use the currency mask from
            // CommUtility, so amounts display the same way in both places.
            this.TextEditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            this.textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            (this.textEdit_AMOUNT as DevExpress.Xpf.Editors.TextEdit).EditValue = decimal.Parse(App._CurrencyPoint);

            // Also collapses the detail frame on re-initialization, so the grid is not left
            // showing a detail view of a row that the new search may have dropped.
            this.navFrameOffing.Visibility = Visibility.Collapsed;


            // Data sources must be bound first, because the two init methods that follow set
            // SelectedIndex on lookups that need their ItemsSource already in place.
            this.m_Init_Data_Control();
            this.m_Init_Control_Search();
            this.m_Init_Control_Input();

            // Queues a search at ApplicationIdle priority rather than running it here, so the
            // first query runs after the control has finished loading.
            this.button_Search_List_Click(this.button_Search_List, null);
            this.button_Search_List.Focus();
        }

        /// <summary>
        /// 데이터셋을 기준으로 컨트롤 초기화
        /// </summary>
        private void m_Init_Data_Control()
        {
            // Each call builds a fresh DsUCMS, so a re-initialization binds the grid to a new
            // empty FINANCE_IMPORT table rather than reusing old rows.
            this.ds_ucms = null;
            this.ds_ucms = new DsUCMS();

            this.dtImport = this.ds_ucms.Tables["FINANCE_IMPORT"];

            this.dxr = new DsChartControl();
            this.dt2DChart = dxr.Tables["FinanceIncome_AccountOfYear"];


            try
            {
                // Sets the grid aliases before binding. Later handlers read them without checking
                // whether they are null.
                this.str_Grid_Checked_FieldName = "FI_GRID_CHECKED";
                this.objGridControl = this.finance_Offering_GridControl;
                this.objGridViewBase = this.finance_Offering_TableView;

                // The grid shows dtImport through its DefaultView. Handlers that need the table
                // recover it from the ItemsSource as a DataView.
                this.objGridControl.ItemsSource = dtImport.DefaultView;

                #region 데이터 소스 정의

                #region 교회계정

                // Clones only the CHRIST_CODE schema, then fills the clone with the income
                // offering account codes, so this list never shares rows with the system dataset.
                DataTable dt_AccountCodeComm = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dt_AccountCodeComm, false, true, false, CODE_TYPE_ACCOUNT_INCOME_SUB);


                // The entry lookup, the search lookup and the grid column editor all bind the same
                // DefaultView object, so a filter or sort on one would show up in all three.
                this.lookUpEditAccount.ItemsSource = dt_AccountCodeComm.DefaultView;
                this.lookUpEdit_Search.ItemsSource = dt_AccountCodeComm.DefaultView;
                this.gridColumn_lookUpEditAccount.ItemsSource = dt_AccountCodeComm.DefaultView;

                #endregion 교회계정



                #region 성도등록구분

                // Loads the member registration type codes only to pick one value: the first row's
                // CD_SEQ becomes christIsCode, which checkBox_IsChrist_Checked later uses as a
                // CM_TYPE filter.
                DataTable dt_IsChristCode = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dt_IsChristCode, false, true, false, CODE_TYPE_IS_CHRIST);

                DataView dv_IsChristCode = dt_IsChristCode.DefaultView;
                if (dv_IsChristCode != null && dv_IsChristCode.Count > 0 && dv_IsChristCode[0]["CD_SEQ"] != null)
                {
                    // The "as int?" conversion yields null when CD_SEQ is not stored as an int. In
                    // that case christIsCode stays empty and the registered-only checkbox shows
                    // its warning.
                    this.christIsCode = dv_IsChristCode[0]["CD_SEQ"] as int?;
                }
                else
                {
                    // An empty code list also leaves christIsCode null, so filtering by registered
                    // members cannot be turned on.
                    this.christIsCode = null;
                }
                #endregion




                #region 예배구분

                // Worship type codes feed the entry lookup, the search lookup and the grid column
                // editor through one shared DefaultView.
                DataTable dt_WorshipType = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dt_WorshipType, false, true, false, CODE_TYPE_WORSHIP);

                this.lookUpEditWorship.ItemsSource = dt_WorshipType.DefaultView;
                this.lookUpEdit_Search_Worship.ItemsSource = dt_WorshipType.DefaultView;
                this.gridColumn_ComboBoxEdit_WORSHIP_SEQ.ItemsSource = dt_WorshipType.DefaultView;

                #endregion



                #region 성도목록 미니 DataView

                // The compact member table is cloned from MINI_CHRIST_MEMBER and filled by
                // fChristMemberSelect_Mini. christMiniView starts as its unfiltered DefaultView.
                this.christ_mini = null;
                this.christ_mini = App.dsUcmsSys.Tables["MINI_CHRIST_MEMBER"].Clone();
                App.dbCmdHelper.fChristMemberSelect_Mini(this.christ_mini);
                this.christMiniView = this.christ_mini.DefaultView;
                this.lookUpEditChrist.ItemsSource = this.christMiniView;
                // The grid column keeps the unfiltered view even when checkBox_IsChrist swaps the
                // entry lookup to a filtered view, so grid rows can still show any member's name.
                this.gridColumn_lookUpEditChrist.ItemsSource = this.christ_mini.DefaultView;
                #endregion



                // 2D 차트
                listBox_AccoutSummary.ItemsSource = this.dt2DChart.DefaultView;

                #endregion
            }
            catch (Exception ex)
            {
                // An exception here shows a message but does not stop m_Initialize_Class, so the
                // search and input init steps still run with whatever bindings were completed.
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 조회조건 구역에 사용자 입력정보 초기화
        /// </summary>
        private void m_Init_Control_Search()
        {
            // 조회 일자값 지정
            string[] fromTo = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);
            // fConvert_ToDayTo_XX returns a start/end pair of date strings. With "ToDay" both ends
            // cover the current application date.
            this.dateEdit_Search_S_IN_DATE.EditValue = fromTo[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = fromTo[1];

            // A SelectedIndex of -1 leaves the account and worship search filters empty, and
            // m_Import_Select then passes null for them.
            this.lookUpEdit_Search.SelectedIndex = -1;
            this.lookUpEdit_Search_Worship.SelectedIndex = -1;
            // Index 0 maps to EmSearchOfferingChristMode.allDebtor in m_Import_Select's switch.
            this.comboBoxEdit_Search_Debtor_Type.SelectedIndex = 0;
            this.textEdit_Search_DEBTOR_CM_NAME.EditValue = null;
        }

        /// <summary>
        /// 등록구역에 사용자 입력정보 초기화
        /// </summary>
        private void m_Init_Control_Input()
        {
            // The entry date starts at App.appDateTimeNowInit. This assignment fires
            // dateEdit_IN_DATE_EditValueChanged, which skips its search while called from
            // m_Initialize_Class.
            this.dateEdit_IN_DATE.EditValue = App.appDateTimeNowInit;

            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditWorship.SelectedIndex = -1;

            // Choosing the registered-member radio button fires radioButton_IsChrist_Checked,
            // which shows the member lookup and hides the free-text name box.
            this.radioButton_IsChrist.IsChecked = true;
            this.radioButton_IsNomal.IsChecked = false;

            this.lookUpEditChrist.SelectedIndex = -1;

            this.textEdit_FI_COMM_GIFTER.EditValue = null;

            // The amount resets to decimal.Parse(App._CurrencyPoint), the same starting value
            // m_Initialize_Class uses, so App._CurrencyPoint must hold a decimal string.
            this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);

            // Index 3 makes m_ReBind_Control_Input move focus to the member field after each
            // insert.
            this.comboBoxEdit_InsertAfter.SelectedIndex = 3; // 등록번호로 이동
            // By default the amount, account and worship values are kept after an insert (pins on)
            // and the member fields are cleared (pin_c off).
            this.pin_m.IsChecked = true;
            this.pin_a.IsChecked = true;
            this.pin_w.IsChecked = true;
            this.pin_c.IsChecked = false;

            // Starts with the member lookup unfiltered, showing all members rather than only the
            // registered type.
            this.checkBox_IsChrist.IsChecked = false;
        }


        /// <summary>
        /// 등록구역에 사용자 입력정보 초기화
        /// </summary>
        private void m_ReBind_Control_Input()
        {
            // Each pin that is not checked clears its field after an insert. A checked pin keeps
            // the value for the next entry, for example the same account across a batch.
            if (this.pin_m.IsChecked != true)
            {
                this.textEdit_AMOUNT.EditValue = decimal.Parse(App._CurrencyPoint);
            }

            if (this.pin_a.IsChecked != true)
            {
                this.lookUpEditAccount.SelectedIndex = -1;
            }

            if (this.pin_w.IsChecked != true)
            {
                this.lookUpEditWorship.SelectedIndex = -1;
            }

            // With pin_c on, the member data for the active mode is kept and only the hidden
            // alternative is cleared. A registered member stays selected, or the typed non-member
            // name stays in place.
            if (this.pin_c.IsChecked == true)
            {
                if (this.radioButton_IsChrist.IsChecked == true)
                {
                    this.textEdit_FI_NoChrist.Text = "";
                }
                else if (this.radioButton_IsNomal.IsChecked == true)
                {
                    this.lookUpEditChrist.SelectedIndex = -1;
                }
            }
            else
            {
                // Without pin_c, the member, the non-member name and the gift-giver text are all
                // cleared. pin_c is the only thing that keeps the gift-giver text.
                this.lookUpEditChrist.SelectedIndex = -1;
                this.textEdit_FI_NoChrist.Text = "";
                this.textEdit_FI_COMM_GIFTER.Text = "";
            }



            // Moves focus by the "after insert" combo index. An index of -1 (nothing selected)
            // falls through to default and focuses the account lookup.
            switch (this.comboBoxEdit_InsertAfter.SelectedIndex.ToString())
            {
                case "0":// - 헌금계정으로 이동
                    this.lookUpEditAccount.Focus();
                    break;
                case "1":// 금액으로 이동
                    this.textEdit_AMOUNT.Focus();
                    break;
                case "2":// 일자로 이동
                    this.dateEdit_IN_DATE.Focus();
                    break;
                case "3":// 등록번호로 이동
                    // Index 3 focuses whichever member field is visible. The radio button handlers
                    // switch between the lookup and the free-text box by changing Visibility.
                    if (this.lookUpEditChrist.Visibility == Visibility.Visible)
                    {
                        this.lookUpEditChrist.Focus();
                    }
                    else
                    {
                        this.textEdit_FI_NoChrist.Focus();
                    }

                    break;
                default:
                    this.lookUpEditAccount.Focus();
                    break;
            }
        }
        #endregion



        #region 데이터 컨트롤

        /// <summary>
        /// 조회
        /// </summary>
        private void m_Import_Select()
        {
            // Both search dates are required. An empty end date stops the query just as an empty
            // start date does, and focus goes to the empty field.
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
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

            // 검색 조건
            string reg_ST_Date;
            // Dates go to the query as yyyy-MM-dd strings taken from the editors' DateTime values.
            reg_ST_Date = this.dateEdit_Search_S_IN_DATE.DateTime.ToString("yyyy-MM-dd");

            string reg_EN_Date;
            reg_EN_Date = this.dateEdit_Search_E_IN_DATE.DateTime.ToString("yyyy-MM-dd");

            ArrayList al_account;
            al_account = null;
            // The account and worship filters are one-element lists holding the selected code's
            // CD_SEQ, and they stay null when nothing is selected.
            if (this.lookUpEdit_Search.SelectedItem != null)
            {
                al_account = new ArrayList();
                DataRowView dataRow;
                dataRow = this.lookUpEdit_Search.SelectedItem as DataRowView;
                al_account.Add(dataRow["CD_SEQ"]);
            }

            ArrayList al_worship;
            al_worship = null;
            if (this.lookUpEdit_Search_Worship.SelectedItem != null)
            {
                al_worship = new ArrayList();
                DataRowView dataRow;
                dataRow = this.lookUpEdit_Search_Worship.SelectedItem as DataRowView;
                al_worship.Add(dataRow["CD_SEQ"]);
            }

            ArrayList rangeDebtorCodes;
            rangeDebtorCodes = null;
            bool allDebtorCode;
            EmSearchOfferingChristMode? emChristMode;

            emChristMode = null;
            allDebtorCode = false;

            // Maps the debtor type combo: 0 means all debtors, 1 registered members, 2
            // non-members, and 3 passes no mode but sets allDebtorCode. Any other index leaves the
            // mode null.
            switch (comboBoxEdit_Search_Debtor_Type.SelectedIndex.ToString())
            {
                case "0": emChristMode = EmSearchOfferingChristMode.allDebtor; break;
                case "1": emChristMode = EmSearchOfferingChristMode.Debtor_Christ; break;
                case "2": emChristMode = EmSearchOfferingChristMode.Debtor_NotChrist; break;
                case "3": emChristMode = null; allDebtorCode = true; break;
                default: break;
            }

            // 성도명 선택
            if (allDebtorCode == false && !string.IsNullOrWhiteSpace(this.textEdit_Search_DEBTOR_CM_NAME.Text))
            {
                // Quotes are removed and the text is split on commas without trimming each entry,
                // so "12, 34" gives "12" and " 34".
                string[] str_ids = this.textEdit_Search_DEBTOR_CM_NAME.Text.Trim().Replace("'", "").Split(',');

                rangeDebtorCodes = new ArrayList();
                foreach (string id in str_ids)
                {
                    rangeDebtorCodes.Add(id);
                }

            }
            try
            {
                // The grid table is cleared before the query, so a failed query leaves the grid
                // empty rather than showing old rows.
                this.dtImport.Clear();
                // Fills the dataset that owns dtImport, always with IMPORT_TYPE_OFFERING, the
                // search dates and the optional filters built above. The other arguments are
                // passed as null or false.
                App.dbCmdHelper.mFinance_Import_Select(this.dtImport.DataSet
                                                        , false
                                                        , null
                                                        , reg_ST_Date
                                                        , reg_EN_Date
                                                        , IMPORT_TYPE_OFFERING
                                                        , null
                                                        , null
                                                        , al_worship
                                                        , null
                                                        , null
                                                        , null
                                                        , null
                                                        , rangeDebtorCodes
                                                        , al_account
                                                        , allDebtorCode
                                                        , null
                                                        , null
                                                        , emChristMode
                                                        , null);



            }
            catch (Exception ex)
            {
                // A failure is only reported. The caller button_Search_List_Click still runs
                // m_GridList_Summary_Reload, which then totals the cleared table.
                MessageBox.Show("헌금 내역 불로오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message);
            }
        }

        /// <summary>
        /// 입력
        /// </summary>
        /// <returns></returns>
        private bool m_Import_Insert()
        {
            // 일자
            DateTime dt_InDate;
            // Validation runs in this order: date, account, amount present, amount not negative.
            // The first failure shows a warning and returns false with no row created.
            if (!string.IsNullOrWhiteSpace(this.dateEdit_IN_DATE.Text))
            {
                dt_InDate = this.dateEdit_IN_DATE.DateTime;
            }
            else
            {
                MessageBox.Show("등록 일자를 선택하여 주세요", "[일자]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.lookUpEditAccount.Focus();
                return false;
            }


            // 계정
            if (this.lookUpEditAccount.SelectedItem == null)
            {
                MessageBox.Show("헌금 계정을 선택하여 주세요", "[헌금]", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.lookUpEditAccount.Focus();
                return false;
            }

            // 금액
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                MessageBox.Show("금액을 입력하여 주세요");
                this.textEdit_AMOUNT.Focus();
                return false;
            }

            // Unboxes EditValue as decimal, so the editor value must be a decimal. The init,
            // rebind and add-amount code always assign decimals.
            if ((decimal)this.textEdit_AMOUNT.EditValue < 0.00M)
            {
                MessageBox.Show("음수는 입력하실수 없습니다.");
                this.textEdit_AMOUNT.Focus();
                return false;
            }
            // Without a grid source there is nowhere to show the row, so the insert is abandoned
            // before any database call.
            if (this.objGridControl.ItemsSource == null) { return false; }

            DataRow newRow;
            // The new row uses dtImport's schema. FI_SEQ and the audit columns start as DBNull,
            // and FI_SEQ is filled from the insert result.
            newRow = this.dtImport.NewRow();
            newRow["FI_GRID_CHECKED"] = false;
            newRow["FI_SEQ"] = DBNull.Value;
            newRow["FI_IN_COUNT"] = DBNull.Value;
            newRow["FI_IN_DATE"] = this.dateEdit_IN_DATE.DateTime;
            newRow["FI_REG_TIMESTAMP"] = DBNull.Value;
            newRow["FI_MOD_TIMESTAMP"] = DBNull.Value;
            newRow["FI_REG_CM_SEQ"] = DBNull.Value;
            // The registering admin key is always 0 on this page. m_Import_Update likewise stamps
            // 0 as the modifying admin.
            newRow["FI_REG_ADM_SEQ"] = 0;
            newRow["FI_MOD_CM_SEQ"] = DBNull.Value;
            newRow["FI_MOD_ADM_SEQ"] = DBNull.Value;
            newRow["FI_IMPORT_TYPE"] = IMPORT_TYPE_OFFERING;
            newRow["FI_PAY_TYPE"] = DBNull.Value;
            newRow["FI_PAY_TYPE_COMMENT"] = DBNull.Value;

            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                newRow["FI_AMOUNT"] = 0.00M;
            }
            else
            {
                newRow["FI_AMOUNT"] = (decimal)this.textEdit_AMOUNT.EditValue;
            }

            newRow["FI_ORG_YEAR"] = DBNull.Value;
            newRow["FI_ORG_SEQ"] = DBNull.Value;

            // In registered-member mode the debtor key and name come from the selected compact
            // member row (CM_SEQ, CM_NAME). Blank lookup text stores DBNull for both.
            if (this.radioButton_IsChrist.IsChecked == true)
            {
                if (this.lookUpEditChrist.SelectedItem == null ||
                        this.lookUpEditChrist.Text == null ||
                        string.IsNullOrEmpty(this.lookUpEditChrist.Text.Trim().Replace("'", "")))
                {
                    newRow["FI_DEBTOR_CM_SEQ"] = DBNull.Value;
                    newRow["FI_DEBTOR_CM_NAME"] = DBNull.Value;
                }
                else
                {
                    DataRow edRow;
                    edRow = (this.lookUpEditChrist.SelectedItem as DataRowView).Row;
                    newRow["FI_DEBTOR_CM_SEQ"] = edRow["CM_SEQ"];
                    newRow["FI_DEBTOR_CM_NAME"] = edRow["CM_NAME"];

                }
            }
            else
            {
                // In non-member mode no member key is stored. The typed name, with quotes removed,
                // goes to FI_ADD_VAR1, and blank input stores DBNull.
                newRow["FI_DEBTOR_CM_SEQ"] = DBNull.Value;
                newRow["FI_DEBTOR_CM_NAME"] = DBNull.Value;
                if (string.IsNullOrEmpty(this.textEdit_FI_NoChrist.Text) ||
                                        string.IsNullOrEmpty(this.textEdit_FI_NoChrist.Text.Trim().Replace("'", "")))
                {
                    newRow["FI_ADD_VAR1"] = DBNull.Value;
                }
                else
                {
                    newRow["FI_ADD_VAR1"] = this.textEdit_FI_NoChrist.Text.Trim().Replace("'", "");
                }

            }
            newRow["FI_VERIFICATION_CM_SEQ"] = DBNull.Value;
            newRow["FI_VERIFICATION_CM_NAME"] = DBNull.Value;

            // The optional gift-giver text is stored with quotes removed, or as DBNull when blank.
            if (string.IsNullOrWhiteSpace(this.textEdit_FI_COMM_GIFTER.Text))
            {
                newRow["FI_COMM_GIFTER"] = DBNull.Value;
            }
            else
            {
                newRow["FI_COMM_GIFTER"] = this.textEdit_FI_COMM_GIFTER.Text.Trim().Replace("'", "");
            }


            if (this.lookUpEditAccount.SelectedItem == null)
            {
                newRow["FI_ACCOUNT"] = DBNull.Value;
                newRow["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
            }
            else
            {
                // Copies the account code key to FI_ACCOUNT and its display text EXT_CD_TEXT to
                // EXT_FI_ACCOUNT_FULL_TEXT, so the new grid row shows the account name without a
                // reload.
                DataRow faRow;
                faRow = (this.lookUpEditAccount.SelectedItem as DataRowView).Row;
                newRow["FI_ACCOUNT"] = faRow["CD_SEQ"];
                string fa_Text = "";
                if (faRow["EXT_CD_TEXT"] != null && faRow["EXT_CD_TEXT"] != DBNull.Value)
                {
                    fa_Text = faRow["EXT_CD_TEXT"].ToString();
                }
                // Both a DBNull and a whitespace-only EXT_CD_TEXT end up as DBNull in the new row.
                if (fa_Text == null || string.IsNullOrWhiteSpace(fa_Text))
                {
                    newRow["EXT_FI_ACCOUNT_FULL_TEXT"] = DBNull.Value;
                }
                else
                {
                    newRow["EXT_FI_ACCOUNT_FULL_TEXT"] = fa_Text;
                }
            }

            newRow["FI_COMMENT"] = DBNull.Value;

            // The worship type is optional. Without a selection FI_WORSHIP_SEQ is DBNull.
            if (this.lookUpEditWorship.SelectedItem == null)
            {
                newRow["FI_WORSHIP_SEQ"] = DBNull.Value;
            }
            else
            {
                DataRowView worsView;
                worsView = this.lookUpEditWorship.SelectedItem as DataRowView;
                newRow["FI_WORSHIP_SEQ"] = worsView["CD_SEQ"];
            }

            newRow["FI_USED"] = true;
            newRow["FI_DEELTED"] = false;

            // The insert helper's return value is written into FI_SEQ as the new record's key.
            // m_Import_Delete later relies on this key to delete the row.
            long sucCount = -1;
            try
            {
                sucCount = App.dbCmdHelper.mFinance_Import_Insert(newRow);
                newRow["FI_SEQ"] = sucCount;
            }
            catch (Exception ex)
            {
                // On failure the row is dropped before it reaches dtImport, so the grid never
                // shows an unsaved entry.
                newRow = null;
                MessageBox.Show("헌금 입력이 실패하였습니다. 잠시후 다시 시도하여 주세요[E5001]\n" + ex.Message);
                return false;
            }

            // The row goes in at position 0 so the newest entry is on top. button_Insert_Click
            // then moves the grid to its first row.
            this.dtImport.Rows.InsertAt(newRow, 0);
            // Recalculates the grid totals and both summary panels so they include the new amount.
            this.m_GridList_Summary_Reload();

            return true;
        }


        /// <summary>
        /// 수정
        /// </summary>
        /// <param name="drCurrentImport"></param>
        private void m_Import_Update(DataRow drCurrentImport)
        {
            long executedCount;
            executedCount = -1;

            try
            {
                // Stamps the modification time and admin key on the row itself before saving, so
                // the grid row carries the same audit values that were sent.
                drCurrentImport["FI_MOD_TIMESTAMP"] = DateTime.Now;
                drCurrentImport["FI_MOD_ADM_SEQ"] = 0;

                executedCount = App.dbCmdHelper.mFinance_Import_Update(drCurrentImport);
                // A negative count from the helper is turned into an exception, so every caller's
                // catch block can roll back the same way it does for a database error.
                if (executedCount < 0)
                {
                    throw new Exception("데이터를 수정하지 못하였습니다. [NE001]");
                }

                // count
                this.m_GridList_Summary_Reload();
            }
            catch (Exception ex)
            {
                // Rethrows so the callers in the grid handlers can cancel the row edit or restore
                // the previous member values.
                throw ex;
            }
        }

        /// <summary>
        /// 삭제
        /// </summary>
        private void m_Import_Delete()
        {
            DataTable dt;
            string delCheckFieldName;
            string delKeyName;

            dt = this.dtImport;
            delCheckFieldName = "FI_GRID_CHECKED";
            delKeyName = "FI_SEQ";

            bool existCheckedData;
            existCheckedData = false;
            // First pass only checks whether any row has the check flag set. Rows where the flag
            // is DBNull count as unchecked.
            foreach (DataRowView row in dt.DefaultView)
            {
                if (row[delCheckFieldName] != null && row[delCheckFieldName] != DBNull.Value)
                {
                    if ((bool)row[delCheckFieldName])
                    {
                        existCheckedData = true;
                        break;
                    }
                }
            }

            if (!existCheckedData)
            {
                MessageBox.Show("삭대할 항목이 선택되지 않았습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            MessageBoxResult msgRes;
            // Deletion happens only after an explicit Yes. Choosing No skips to the summary reload
            // with nothing removed.
            msgRes = MessageBox.Show("정말 삭제하시겠습니까? 삭제된 데이터는 복구 하실수 없습니다.", "삭제", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            if (msgRes == MessageBoxResult.Yes)
            {
                try
                {
                    foreach (DataRowView row in dt.DefaultView)
                    {
                        if (row[delCheckFieldName] != null && row[delCheckFieldName] != DBNull.Value)
                        {
                            if ((bool)row[delCheckFieldName])
                            {
                                int renDelCnt;
                                renDelCnt = -1;

                                // Each checked row is deleted by its FI_SEQ key. A row leaves the
                                // grid table only when the helper's result is not negative.
                                renDelCnt = App.dbCmdHelper.mFinance_Import_Delete(row[delKeyName].ToString().Trim().Replace("'", ""), true);

                                if (renDelCnt > -1)
                                {
                                    dt.Rows.Remove(row.Row);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // An exception stops the loop. Rows already deleted stay removed from the
                    // grid, and the remaining checked rows stay in place.
                    MessageBox.Show("삭제에 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Runs whether or not anything was deleted, so the totals always match the grid.
            this.m_GridList_Summary_Reload();
        }


        /// <summary>
        /// 통계 조회 수행
        /// </summary>
        private void m_Summary_Select()
        {
            // Clearing first means a hidden summary panel leaves the summary list empty instead of
            // showing stale rows.
            dt2DChart.Clear();

            if (this.grid_AccSummary.Visibility != Visibility.Visible)
            {
                return;
            }

            DateTime FromDate;
            DateTime ToDate;

            // The period summary uses the same search dates as the grid query, so the list matches
            // the searched range.
            FromDate = this.dateEdit_Search_S_IN_DATE.DateTime;
            ToDate = this.dateEdit_Search_E_IN_DATE.DateTime;

            // DB로부터 결과 가져옴
            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(dt2DChart, IMPORT_TYPE_OFFERING, FromDate, ToDate);

            decimal summaryAmount;
            // Sums TOT_AMOUNT_SUM over every returned row. Field<decimal> needs a non-null value
            // in each row, and an empty result gives 0.
            summaryAmount = dt2DChart.AsEnumerable().Sum(x => x.Field<decimal>("TOT_AMOUNT_SUM"));

            textBlock_Summary_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(summaryAmount.ToString()));
        }
        #endregion




        #region 사용자 정의 함수

        private void mUser_Summary_Select()
        {
            if (this.dsUcms == null)
            {
                this.dsUcms = new DsUCMS();
            }

            if (this.dsChartSummary == null)
            {
                this.dsChartSummary = new DsChartControl();
            }

            if (this.dtChartSummary_Incom == null)
            {
                this.dtChartSummary_Incom = dsChartSummary.Tables["FinanceIncome_AccountOfYear"];
            }

            // Refreshes the shared App.appDateTimeNowInit from the database's current date. Later
            // calls to m_Init_Control_Search and m_Init_Control_Input use this value.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            decimal todayMinis;
            todayMinis = 0.00M;

            decimal WeekMinis;
            WeekMinis = 0.00M;

            decimal MonthMinis;
            MonthMinis = 0.00M;

            decimal YearMinis;
            YearMinis = 0.00M;

            #region 년단위 통계

            string[] ToYear_Date;
            ToYear_Date = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
            YearMinis = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, ToYear_Date[0], ToYear_Date[1]);

            #endregion 년단위 통계

            #region 월단위 통계

            string[] ToMonth_Date;
            ToMonth_Date = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
            MonthMinis = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, ToMonth_Date[0], ToMonth_Date[1]);

            #endregion 월단위 통계

            #region 주단위 통계

            string[] ToWeek_Date;
            ToWeek_Date = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            WeekMinis = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, ToWeek_Date[0], ToWeek_Date[1]);

            #endregion 주단위 통계

            #region 일단위 통계

            string[] ToDay_Date;
            ToDay_Date = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);
            todayMinis = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, ToDay_Date[0], ToDay_Date[1]);

            #endregion 일단위 통계

            this.textBlock_ToYear_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(YearMinis);
            this.textBlock_ToMonth_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(MonthMinis);
            this.textBlock_ToWeek_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(WeekMinis);
            this.textBlock_ToDay_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(todayMinis);
        }

        /// <summary>
        /// Clears dt, runs the income ("in") or expense ("out") total query for the range, and
        /// returns the first row's TOT_AMOUNT_SUM. It returns 0 when there are no rows, the value
        /// is blank, or inout matches neither case.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd)
        {
            dt.Clear();

            decimal rtDec;
            rtDec = 0.00M;

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt
                                                                    , ImportType.Offering
                                                                    , null
                                                                    , dayStart
                                                                    , dayEnd
                                                                    , null);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt
                                                                    , null
                                                                    , dayStart
                                                                    , dayEnd
                                                                    , null);
                    break;
                default:
                    break;
            }

            // Only row 0 is read. A DBNull total converts to an empty string and so returns 0.00
            // instead of failing decimal.Parse.
            if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
            {
                rtDec = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }

            return rtDec;
        }

        /// <summary>
        /// Single refresh point after a search, insert, update or delete. The order is grid count
        /// and sum, then the period summary list, then the fixed year, month, week and day totals.
        /// </summary>
        internal void m_GridList_Summary_Reload()
        {
            this.m_GridList_Summary();

            this.m_Summary_Select();
            this.mUser_Summary_Select();
        }

        private void m_GridList_Summary()
        {
            // Counts and sums every row in dtImport, not only the rows visible through a grid
            // filter. Each FI_AMOUNT must be non-null for Field<decimal>.
            textBlock_GridList_Cnt.Text = this.dtImport.Rows.Count.ToString("#,##0");

            decimal diAm;
            diAm = this.dtImport.AsEnumerable().Sum(x => x.Field<decimal>("FI_AMOUNT"));
            textBlock_GridList_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(decimal.Parse(diAm.ToString()));
        }

        /// <summary>
        /// Toggles every row's check flag based on the first row. For example [true, false, true]
        /// becomes all false, and [false, true] becomes all true.
        /// </summary>
        private void button_GridList_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            if (this.objGridControl.ItemsSource == null) { return; }

            DataTable dt;
            dt = (this.objGridControl.ItemsSource as DataView).Table;

            // An empty table leaves nothing to toggle and no first row to read.
            if (dt.Rows.Count < 1) { return; }

            if ((bool?)dt.Rows[0][this.str_Grid_Checked_FieldName] == true)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dr[this.str_Grid_Checked_FieldName] = false;
                }
            }
            else
            {
                foreach (DataRow dr in dt.Rows)
                {
                    dr[this.str_Grid_Checked_FieldName] = true;
                }
            }
        }
        #endregion

        //////////////////////////////////////////////////Grid이벤트////////////////////////////////////////////////////

        #region Grig_이벤트

        void OnValidate(object sender, GridCellValidationEventArgs e)
        {
            // Checks in-grid edits by column name. Date, account and amount cannot be empty, and
            // the amount cannot be negative. Other columns pass without a check.
            switch (e.Column.Name)
            {
                case "gridColumn_IN_DATE":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("입금일자를 입력하여 주세요.");
                    }
                    break;
                case "gridColumn_ACCOUNT":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("계정을 입력하여 주세요.");
                    }
                    break;
                case "gridColumn_AMOUNT":
                    if (e.Value == null || e.Value == DBNull.Value || string.IsNullOrWhiteSpace(e.Value.ToString()))
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("금익을 입력하여 주세요.");
                    }
                    else if (decimal.Parse(e.Value.ToString()) < 0.00M)
                    {
                        e.IsValid = false;
                        e.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
                        e.ErrorContent = string.Format("음수는 입력하실수 없습니다.");
                    }
                    break;
                default:
                    break;
            }
        }

        /// 1. 데이타 그리드의 내용 변경 시, 이벤트 처리
        private void finance_Offering_TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Changing the check column only commits the grid edit and is never saved to the
            // database. Changes to any other column save immediately.
            if (e.Column.Name == "grdColumn_Checked")
            {
                // 데이타 수정 
                this.objGridControl.View.CommitEditing();
            }
            else
            {
                try
                {
                    // Saves the edited row through m_Import_Update, which also reloads the totals.
                    // The grid edit is committed only after a successful save.
                    this.m_Import_Update((e.Row as DataRowView).Row);
                    this.objGridControl.View.CommitEditing(true, false);
                }
                catch (Exception ex)
                {
                    // On failure the pending row edit is cancelled and the user is told to reopen
                    // the page before trying again.
                    this.objGridControl.View.CancelRowEdit();
                    MessageBox.Show("수정에 실패하였습니다. 화면을 닫으신후 다시 시도하여 주세요.\n\n" + ex.Message);
                }
            }
        }


        #region Grid_교인조회

        /// <summary>
        /// Replaces the debtor member of the selected grid row with one chosen in
        /// ChristSearchWindow, then saves it at once.
        /// </summary>
        private void gridColumn_buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            if (this.objGridControl.SelectedItem == null)
            {
                return;
            }
            DataRow drSource;
            drSource = (this.objGridControl.SelectedItem as DataRowView).Row;

            ArrayList alParam = new ArrayList();
            ChristSearchWindow winMemberSearch = new ChristSearchWindow(alParam, SelectedChristMode.SimpleChristianData);
            // The owner window is disabled while the modal search is open and re-enabled after it
            // closes.
            winMemberSearch.Owner = Window.GetWindow(this);
            winMemberSearch.Owner.IsEnabled = false;
            winMemberSearch.ShowActivated = true;

            bool bSearch = winMemberSearch.ShowDialog() == true;

            winMemberSearch.Owner.IsEnabled = true;

            string prev_DebtorCM_SEQ;
            string prev_DebtorCM_NAME;

            prev_DebtorCM_SEQ = "";
            prev_DebtorCM_NAME = "";

            // The search window returns the member key in entry 0 and the name in entry 1. An
            // empty list means nothing was chosen, and the row is left alone.
            if (alParam.Count > 0)
            {
                // Keeps the old member key and name as strings, so a failed save can put them
                // back.
                prev_DebtorCM_SEQ = drSource["FI_DEBTOR_CM_SEQ"].ToString();
                prev_DebtorCM_NAME = drSource["FI_DEBTOR_CM_NAME"].ToString();

                drSource["FI_DEBTOR_CM_SEQ"] = alParam[0].ToString();
                drSource["FI_DEBTOR_CM_NAME"] = alParam[1].ToString();

                try
                {
                    this.m_Import_Update(drSource);
                    this.objGridControl.View.CommitEditing();
                }
                catch (Exception ex)
                {
                    drSource["FI_DEBTOR_CM_SEQ"] = prev_DebtorCM_SEQ;
                    drSource["FI_DEBTOR_CM_NAME"] = prev_DebtorCM_NAME;

                    this.objGridControl.View.CancelRowEdit();
                    MessageBox.Show("수정에 실패하였습니다. 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }


        /// <summary>
        /// Removes the debtor member from the selected grid row and saves it immediately. The
        /// previous key and name are kept for a rollback.
        /// </summary>
        private void gridColumn_buttonInfo_Clear_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            if (this.objGridControl.SelectedItem == null)
            {
                return;
            }
            DataRow drSource;
            drSource = (this.objGridControl.SelectedItem as DataRowView).Row;

            string cd;
            string cd_Nm;
            cd = "";
            cd_Nm = "";

            if (drSource["FI_DEBTOR_CM_SEQ"] != null || drSource["FI_DEBTOR_CM_SEQ"] != DBNull.Value)
            {
                cd = drSource["FI_DEBTOR_CM_SEQ"].ToString();
            }
            if (drSource["FI_DEBTOR_CM_NAME"] != null || drSource["FI_DEBTOR_CM_NAME"] != DBNull.Value)
            {
                cd_Nm = drSource["FI_DEBTOR_CM_NAME"].ToString();
            }

            // DBNull marks the row as having no member debtor. This is the same value
            // m_Import_Insert writes when no member is chosen.
            drSource["FI_DEBTOR_CM_SEQ"] = DBNull.Value;
            drSource["FI_DEBTOR_CM_NAME"] = DBNull.Value;

            try
            {
                this.m_Import_Update(drSource);
                this.objGridControl.View.CommitEditing();
            }
            catch (Exception ex)
            {
                // Restores the previous values as strings when the save fails, and cancels the
                // pending grid edit.
                drSource["FI_DEBTOR_CM_SEQ"] = cd;
                drSource["FI_DEBTOR_CM_NAME"] = cd_Nm;

                this.objGridControl.View.CancelRowEdit();
                MessageBox.Show("정보수정에 실패하였습니다. 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #endregion 데이터 컨트롤

        //////////////////////////////////////////////////Grid이벤트////////////////////////////////////////////////////




        //////////////////////////////////////////////////Panle_Input_이벤트////////////////////////////////////////////////////

        #region 입력

        private void button_Insert_Click(object sender, RoutedEventArgs e)
        {
            // Runs only after a successful insert, so a failed validation or save leaves the entry
            // fields as they were.
            if (this.m_Import_Insert())
            {
                // In the CMS2FREE edition, after each insert the fourth element of
                // mFinance_Import_MaxSum_Year is unboxed as long and compared with 50,000,000.
                if (App.ThisVersion == SystemVersion.CMS2FREE)
                {
                    ArrayList arr = App.dbCmdHelper.mFinance_Import_MaxSum_Year();

                    // When that value is over the limit, a notice dialog is shown and the handler
                    // returns before moving to the first row and rebinding the entry fields.
                    if ((long)arr[3] > 50000000)
                    {
                        Notice_FreeEnding_Info free_Notice = new Notice_FreeEnding_Info();
                        free_Notice.ShowDialog();
                        return;
                    }
                }

                // The new row was inserted at index 0, so moving to the first row focuses it.
                this.finance_Offering_TableView.MoveFirstRow();

                this.m_ReBind_Control_Input();
            }
        }

        /// <summary>
        /// Quick-amount buttons add their CommandParameter to the amount. For example 10,000 plus a
        /// 5,000 button gives 15,000.
        /// </summary>
        private void button_add_Amount(object sender, RoutedEventArgs e)
        {
            // 기본값 0
            if (this.textEdit_AMOUNT.EditValue == null || string.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
            {
                this.textEdit_AMOUNT.EditValue = 0.00M;
                return;
            }

            decimal oldAmt;
            oldAmt = decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());


            // 설정값 없음
            // 초기화만 함
            decimal addAmt;
            addAmt = 0.00M;
            object commandParam;
            commandParam = (sender as Button).CommandParameter;
            if (commandParam != null)
            {
                addAmt = decimal.Parse(commandParam.ToString());
            }

            // A button with no parameter or a parameter of 0 acts as a reset, setting the amount
            // back to 0.
            if (addAmt == 0.00M)
            {
                this.textEdit_AMOUNT.EditValue = addAmt;
                return;
            }

            // 설정값만큼 증가
            oldAmt = oldAmt + addAmt;

            //최대값 검사 - 이 금액보다 크면 증가하지 않음.
            if (oldAmt >= 999999999999999.99M)
            {
                return;
            }

            // 증가값 반영
            this.textEdit_AMOUNT.EditValue = oldAmt;
        }
        #endregion


        //////////////////////////////////////////////////Panle_Input_이벤트////////////////////////////////////////////////////





        #region  Panel_Search 이벤트

        /// <summary>
        /// 헌금 계정 콤보
        /// </summary>
        private void lookUpEditAccount_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape clears the search account lookup and Enter queues a search, but only while
            // that lookup's popup is closed, so keys used inside the popup are not taken over.
            if ((e.Key == System.Windows.Input.Key.Escape) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)/// KeyStates - 대소문자와 같은 Toggle 키의 상태를 나타냅니다.
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.lookUpEdit_Search.EditValue = null;
                }

            }
            else if ((e.Key == System.Windows.Input.Key.Return) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                }

            }
        }
        /// <summary>
        /// 금액 입력란 : Enter 입력 시 등록
        /// </summary>
        private void textEdit_AMOUNT_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter in the amount box runs the same path as the insert button, including the
            // validation and the rebinding after insert.
            if (e.Key == Key.Return)
            {
                this.button_Insert_Click(null, null);
            }
        }

        /// <summary>
        /// 성도 여부 체크 이벤트 : 성도 선택 처리
        /// </summary>
        private void radioButton_IsChrist_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to registered-member mode clears the non-member name and enables the
            // registered-only filter checkbox. m_ReBind_Control_Input chooses its focus target by
            // which field is visible.
            this.textEdit_FI_NoChrist.Text = "";
            this.checkBox_IsChrist.IsEnabled = true;
            this.lookUpEditChrist.Visibility = Visibility.Visible;
            this.textEdit_FI_NoChrist.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// 성도 여부 체크 이벤트 : 비등록성도 선택 처리
        /// </summary>
        private void radioButton_IsNomal_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to non-member mode clears the member selection and disables the
            // registered-only filter, since only the free-text name is used.
            this.lookUpEditChrist.SelectedIndex = -1;
            this.checkBox_IsChrist.IsEnabled = false;
            this.lookUpEditChrist.Visibility = Visibility.Collapsed;
            this.textEdit_FI_NoChrist.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 성도 선택 팝업 설정
        /// </summary>
        private void buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            // Picks a member for the entry panel through ChristSearchWindow. Entry 0 of the
            // returned list is parsed as a long and set as the member lookup's edit value.
            ArrayList alParam;
            alParam = new ArrayList();

            ChristSearchWindow winMemberSearch;
            winMemberSearch = new ChristSearchWindow(alParam, SelectedChristMode.SimpleChristianData);
            winMemberSearch.Owner = Window.GetWindow(this);
            winMemberSearch.Owner.IsEnabled = false;
            winMemberSearch.ShowActivated = true;

            bool bSearch;
            bSearch = winMemberSearch.ShowDialog() == true;

            winMemberSearch.Owner.IsEnabled = true;

            if (alParam.Count > 0)
            {
                // long.Parse requires the returned key to be numeric text.
                lookUpEditChrist.EditValue = long.Parse(alParam[0].ToString());
            }

            this.lookUpEditChrist.Focus();
        }

        /// <summary>
        /// 성도 선택 초기화 : 초기화 조건 없음
        /// </summary>
        private void buttonInfo_Clear_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEditChrist.SelectedIndex = -1;
            this.lookUpEditChrist.Text = null;
        }

        /// <summary>
        /// 조회일자에 대한 일정 범위 설정 처리 이벤트 - Ex) Today, 1day, 3day, 7day, 1month, 3month, 6month, 12month
        /// </summary>
        private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            // Buttons carry a period keyword as CommandParameter. A button without one does
            // nothing.
            object parameter;
            parameter = (sender as Button).CommandParameter;
            if (parameter == null) { return; }

            DateTime st_dt;
            // The new range is computed from the current start date, not from today, so repeated
            // clicks are anchored on the date already shown.
            st_dt = dateEdit_Search_S_IN_DATE.DateTime;

            string[] toMonth_Date;
            toMonth_Date = CommUtility.fConvert_ToDayTo_XX(parameter.ToString(), st_dt);
            this.dateEdit_Search_S_IN_DATE.EditValue = toMonth_Date[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = toMonth_Date[1];

            this.button_Search_List_Click(this.button_Search_List, null);
        }


        /// <summary>
        /// 조회 조건용 헌금계정 이벤트
        /// </summary>
        private void lookUpEdit_Search_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {


            // Escape clears and Enter searches only while the popup is closed, which leaves those
            // keys to the popup while it is open.
            if ((e.Key == System.Windows.Input.Key.Escape) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)/// KeyStates - 대소문자와 같은 Toggle 키의 상태를 나타냅니다.
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.lookUpEdit_Search.EditValue = null;
                }

            }
            else if ((e.Key == System.Windows.Input.Key.Return) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)
            {
                if (this.lookUpEdit_Search.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                }

            }
        }

        /// <summary>
        /// 조회 조건용 헌금계정 초기화
        /// </summary>
        private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search.EditValue = null;
        }

        /// <summary>
        /// 조회 조건용 예배구분 이벤트
        /// </summary>
        private void lookUpEdit_Search_Worship_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Same key handling as the account search lookup, applied to the worship search
            // lookup.
            if ((e.Key == System.Windows.Input.Key.Escape) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)/// KeyStates - 대소문자와 같은 Toggle 키의 상태를 나타냅니다.
            {
                if (this.lookUpEdit_Search_Worship.IsPopupOpen == false)
                {
                    this.lookUpEdit_Search_Worship.EditValue = null;
                }

            }
            else if ((e.Key == System.Windows.Input.Key.Return) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)
            {
                if (this.lookUpEdit_Search_Worship.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                }
            }
        }

        /// <summary>
        /// 조회 조건용 예배구분 초기화
        /// </summary>
        private void buttonInfo_Clear_Search_Worship_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search_Worship.EditValue = null;
        }




        /// <summary>
        /// Enter in the debtor name filter queues a search. The popup check looks at the worship
        /// search lookup.
        /// </summary>
        private void textEdit_Search_DEBTOR_CM_NAME_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Return) && (e.KeyStates == System.Windows.Input.KeyStates.Toggled) == false)
            {
                if (this.lookUpEdit_Search_Worship.IsPopupOpen == false)
                {
                    this.button_Search_List_Click(this.button_Search_List, null);
                }
            }
        }

        /// <summary>
        /// 조회
        /// </summary>
        private void button_Search_List_Click(object sender, RoutedEventArgs e)
        {
            // Both the query and the totals reload are queued at ApplicationIdle priority, so they
            // run after pending input and layout work, not inside the click.
            this.Dispatcher.BeginInvoke(
                new ThreadStart(() =>// 화면이 유휴 상태일 때 작업
                {
                    this.m_Import_Select();
                    this.m_GridList_Summary_Reload();
                }),
                System.Windows.Threading.DispatcherPriority.ApplicationIdle);/////// 콘텐츠를 읽어들이는 중에 처리하지 않음
        }

        /// <summary>
        /// 조회조건 초기화
        /// </summary>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets only the search fields. The grid keeps its rows until the next search.
            this.m_Init_Control_Search();
        }
        #endregion




        #region 수정작업-페이지 하단 화면들

        private void finance_Offering_TableView_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e)
        {
            // Delete is enabled only while a row has focus. When the detail frame is open it
            // follows the focused row by reloading through fn_UpdateShow.
            if (this.objGridControl.GetFocusedRow() == null)
            {
                this.button_Delete.IsEnabled = false;
            }
            else
            {
                this.button_Delete.IsEnabled = true;
            }


            if (this.navFrameOffing.Visibility == Visibility.Visible)
            {
                this.fn_UpdateShow();
            }
        }


        /// <summary>
        /// 삭제
        /// </summary>
        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Deletion works on the checked rows, not on the focused row that enabled this button.
            this.m_Import_Delete();
        }

        /// <summary>
        /// 엑셀 저장
        /// </summary>
        internal void button_Excel_Save(object sender, RoutedEventArgs e)
        {
            // Nothing is exported when the grid has no rows.
            if (this.finance_Offering_GridControl.ItemsSource == null || ((DataView)this.finance_Offering_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            Microsoft.Win32.SaveFileDialog saveDialog;
            saveDialog = new Microsoft.Win32.SaveFileDialog();
            // The default file name is "offering_" plus the current short date string, which
            // depends on the culture.
            saveDialog.FileName = "offering_" + DateTime.Now.ToShortDateString();
            saveDialog.DefaultExt = ".xls";

            bool? dialogResult;
            dialogResult = saveDialog.ShowDialog();

            if (dialogResult == true)
            {
                string fileName;
                fileName = saveDialog.FileName;

                DevExpress.XtraPrinting.XlsExportOptions exportOptions;
                exportOptions = new DevExpress.XtraPrinting.XlsExportOptions();
                // Value mode writes the underlying cell values to the sheet rather than their
                // display text.
                exportOptions.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value;

                // Exports from the table view, so the file follows the view's current columns and
                // rows.
                this.finance_Offering_TableView.ExportToXls(fileName, exportOptions);
            }
        }

        /// <summary>
        /// 목록 더블클릭 : 수정 화면 표시
        /// </summary>
        private void finance_Offering_TableView_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Leaves the event unhandled so the grid still processes the double click, and then
            // opens the detail view for the focused row.
            e.Handled = false;
            this.fn_UpdateShow();
        }

        /// <summary>
        /// 수정 버튼 : 수정 화면 표시
        /// </summary>
        private void button_UpdateShow_Click(object sender, RoutedEventArgs e)
        {
            this.fn_UpdateShow();
        }

        /// <summary>
        /// 선택된 헌금 내역의 수정 화면 표시
        /// </summary>
        private void fn_UpdateShow()
        {
            // Cancels any pending in-grid edit first, so the detail page is loaded from the
            // committed row values.
            this.finance_Offering_TableView.CancelRowEdit();

            object focusedRow;
            focusedRow = this.finance_Offering_GridControl.GetFocusedRow();
            if (focusedRow == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            DataTable dtSource = null;
            DataRow drSource = null;

            DataView dvSource;
            // Hands the detail page the whole grid table and the focused row. Either can be null
            // when the source is not a DataView.
            dvSource = this.finance_Offering_GridControl.ItemsSource as DataView;
            DataRowView drvFocused;
            drvFocused = this.finance_Offering_GridControl.GetFocusedRow() as DataRowView;

            if (dvSource != null)
            {
                dtSource = dvSource.Table;
            }
            if (drvFocused != null)
            {
                drSource = drvFocused.Row;
            }

            // The detail page is created and navigated to once. Later calls reuse it and only
            // reload its data.
            if (this.win_income_detail == null)
            {
                this.win_income_detail = new FinanceIncomeOfferingDetail(this.navFrameOffing);
                this.navFrameOffing.Navigate(this.win_income_detail);
            }

            // Passes the tables behind the account, worship and member lookups. DataView.Table
            // returns the full member table even when the lookup shows a filtered view.
            this.win_income_detail.m_Init_Data((this.lookUpEditAccount.ItemsSource as DataView).Table
                                                , (this.lookUpEditWorship.ItemsSource as DataView).Table
                                                , (this.lookUpEditChrist.ItemsSource as DataView).Table);

            // The detail page is set up in three steps: lookup data first, then its controls, then
            // the row's values.
            this.win_income_detail.m_Init_Control();

            this.win_income_detail.m_Init_ControlValue(dtSource, drSource);

            // The entry panel and the detail frame are never visible together. Showing the detail
            // view hides the entry panel.
            if (this.grid_Panel_Insert.Visibility == Visibility.Visible)
            {
                this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
            }
            if (this.navFrameOffing.Visibility != Visibility.Visible)
            {
                this.navFrameOffing.Visibility = Visibility.Visible;
            }
        }

        #region 창으로 이동

        private void button_Tab2_Click(object sender, RoutedEventArgs e)
        {

        }

        #endregion



        #endregion 수정작업-페이지 하단 화면들






        #region 이동작업


        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            // Re-runs the full start-up sequence: new data tables, reset search and entry fields,
            // and a queued search.
            this.m_Initialize_Class();
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {

        }

        private void button_Move_PaymentList(object sender, RoutedEventArgs e)
        {

        }


        #endregion


        private void Image_Setting_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }






        /// <summary>
        /// 버튼_초기화
        /// </summary>
        private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e)
        {
            // Clears both the index and the edit value, so no account stays selected.
            this.lookUpEditAccount.SelectedIndex = -1;
            this.lookUpEditAccount.EditValue = null;
        }
        private void buttonInfo_Clear_WorshipEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEditWorship.SelectedIndex = -1;
            this.lookUpEditWorship.EditValue = null;
        }









        private void dateEdit_IN_DATE_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Changing the entry date copies it into both search dates, narrowing the search to
            // that single day.
            dateEdit_Search_S_IN_DATE.DateTime = (sender as DevExpress.Xpf.Editors.DateEdit).DateTime;
            dateEdit_Search_E_IN_DATE.DateTime = (sender as DevExpress.Xpf.Editors.DateEdit).DateTime;

            // Walks the current call stack and returns without searching when m_Initialize_Class
            // is among the callers. That method runs its own search, so a second query is skipped
            // during start-up.
            int frames = new System.Diagnostics.StackTrace().FrameCount;
            System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();

            for (int i = 0; i < frames; i++)
            {
                System.Reflection.MethodBase thisOne = trace.GetFrame(i).GetMethod();
                if (thisOne.Name.Trim() == "m_Initialize_Class")
                {
                    return;
                }
            }
            button_Search_List_Click(null, null);
        }



        private void dateEdit_IN_DATE_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the entry date editor queues a search. Handled stays false so the editor
            // still processes the key.
            if (e.Key == Key.Return)
            {
                button_Search_List_Click(null, null);
            }
            e.Handled = false;
        }



        //////////////////////////////////////////////////Panle_Search_이벤트////////////////////////////////////////////////////








        #region 성도 조회 comboBox checkbox

        DataTable christ_mini;
        /// <summary>
        /// Member view currently bound to the entry lookup: either christ_mini's DefaultView or a
        /// CM_TYPE-filtered view.
        /// </summary>
        DataView christMiniView;
        /// <summary>
        /// CD_SEQ of the first registration type code, or null when none was loaded or the value is
        /// not an int.
        /// </summary>
        int? christIsCode;
        /// <summary>
        /// Limits the entry member lookup to rows whose CM_TYPE equals christIsCode. For example a
        /// code of 5 builds the filter "CM_TYPE=5".
        /// </summary>
        private void checkBox_IsChrist_Checked(object sender, RoutedEventArgs e)
        {
            // Without a registration type code the filter cannot be built, so the user gets a
            // warning and the list stays unfiltered.
            if (!christIsCode.HasValue)
            {
                MessageBox.Show("성도구분이 설정되지 않았습니다. 성도구분을 설정하여 주세요.");
                e.Handled = false;
                return;
            }

            christMiniView = new DataView(christ_mini, "CM_TYPE=" + christIsCode.ToString(), "", DataViewRowState.CurrentRows);
            lookUpEditChrist.ItemsSource = christMiniView;

        }

        private void checkBox_IsChrist_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking goes back to the unfiltered DefaultView of the compact member table.
            christMiniView = christ_mini.DefaultView;
            lookUpEditChrist.ItemsSource = christMiniView;
        }

        #endregion


        #region 하단 성도관리 헌금 등록 리스트
        /// <summary>
        /// 헌금리스트 호출
        /// </summary>
        private void button_OfferingList_Show(object sender, RoutedEventArgs e)
        {

            // The handler needs a sending button. A null sender returns before the list page is
            // created.
            if (sender == null)
            {
                return;
            }

            ((Button)sender).CommandParameter.ToString();

            // The offering list page is created and navigated to once, then only made visible on
            // later clicks.
            if (this.offeringList == null)
            {
                this.offeringList = new _1305_OfferingList(this.navFrameOfferingList);
                this.navFrameOfferingList.Navigate(this.offeringList);
            }
            this.navFrameOfferingList.Visibility = Visibility.Visible;
        }
        #endregion

        #region 전체 엑셀 임포트
        /// <summary>
        /// 전체 엑셀 임포트
        /// </summary>
        private void button_ExcelImport_Click(object sender, RoutedEventArgs e)
        {
            // Opens the import window as a modal dialog. Its button is collapsed on each
            // initialization.
            Win_Convert_Excel_Sample win = new Win_Convert_Excel_Sample();
            win.ShowDialog();
        }
        #endregion

        #region 초기화
        /// <summary>
        /// 입력의 초기화
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The whole page is disabled during the re-initialization, and finally turns it
                // back on even if an exception propagates.
                this.IsEnabled = false;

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

        /// <summary>
        /// 조회 : 화면 전체 초기화
        /// </summary>
        private void button_Search_Clear(object sender, RoutedEventArgs e)
        {
            this.m_Initialize_Class();
        }

        /// <summary>
        /// 입력 : 입력 구역 초기화
        /// </summary>
        private void button_c_reflash_In_Click(object sender, RoutedEventArgs e)
        {
            // Resets only the entry fields and pins. The grid and the search fields are unchanged.
            this.m_Init_Control_Input();
        }
        #endregion
        #region [수정 닫기,버튼표시,버튼숨김,엑셀]
        /// <summary>
        /// 닫기 버튼
        /// </summary>
        private void button_Modify_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closing hides both the entry panel and the detail frame, leaving only the grid and
            // the summaries.
            if (this.grid_Panel_Insert.Visibility != Visibility.Collapsed)
            {
                this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
            }

            if (this.navFrameOffing.Visibility != Visibility.Collapsed)
            {
                this.navFrameOffing.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        ///  입력 (추가) - 화면 표시
        /// </summary>
        internal void button_InsertPanel_Click(object sender, RoutedEventArgs e)
        {
            // Showing the entry panel hides the detail frame, so only one of the two is visible.
            if (this.grid_Panel_Insert.Visibility != Visibility.Visible)
            {
                this.grid_Panel_Insert.Visibility = Visibility.Visible;
            }

            if (this.navFrameOffing.Visibility != Visibility.Collapsed)
            {
                this.navFrameOffing.Visibility = Visibility.Collapsed;
            }
        }
        #region 버튼 클릭

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            #region CommandParameter 넘어온 경우
            string parameter;
            // The button's CommandParameter is a page code string passed to the main window's
            // fn_Page_Navate.
            parameter = (sender as Button).CommandParameter.ToString();
            #region switch - toggle - menule =1000의 자리값

            #region Page 이동

            switch (parameter)
            {
                case "1201":
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1201"); //  헌금관리 Page : 수입현금
                    break;
                case "1204":
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1204"); //  헌금관리 Page : 지출현금
                    break;
                case "1205":
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1205"); //  헌금관리 Page : 재정현황
                    // After navigating to page 1205, that page is initialized with "1201" when the
                    // main window already holds it.
                    if (App.Get_App_MainFrameWindow().page_1205 != null)
                    {
                        App.Get_App_MainFrameWindow().page_1205.Init_Screen_Data("1201");
                    }
                    break;

                default:
                    break;
            }
            #endregion
            #endregion switch - toggle - menule =1000의 자리값
            #endregion CommandParameter 넘어온 경우




        }
        #endregion
        #endregion
    }
}
