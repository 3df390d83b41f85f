/*
 * Lists offering donors with their totals for a date range, filtered by a code-tree item, a
 * worship item, a donor type and a comma-separated name list, and shows per-category counts and
 * sums above the list. Construction runs m_Initialize_Class, which builds the tables and control
 * defaults and then runs the same search as the search button: m_Import_Select refills gl_DtList,
 * then mUser_Summary_Select fills year, month and week income totals. Focusing or double-clicking
 * a donor row queues data_ImportSummary_Select, which refills dt_mm and dt_acc for that donor and
 * opens the detail panel. Each refresh clears and refills the same table objects, so grid bindings
 * made once stay valid.
 */
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Win32;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class _1321_DonorList_Offering : UserControl
    {
        /// <summary>
        /// Holds the parent passed to the two-argument constructor and stays null with the
        /// parameterless one; the code here only assigns it.
        /// </summary>
        object obj_Parent = null;

        /// <summary>
        /// A new dataset is created on every data init; dtImport is its FINANCE_IMPORT table and is
        /// the list grid's source only until gl_DtList is bound later in the same method.
        /// </summary>
        ChurchManager.Library.DsUCMS ds_ucms;
        DataTable dtImport;

        /// <summary>
        /// Set to the list grid and its table view in m_Init_Data_Control.
        /// </summary>
        GridControl objGridControl;
        GridViewBase objGridViewBase;

        /// <summary>
        /// Donor list table bound to finance_Offering_GridControl. It is created once with a fixed
        /// schema and later only cleared and refilled, so the grid binding to its DefaultView never
        /// has to be redone.
        /// </summary>
        DataTable gl_DtList;
        /// <summary>
        /// Per-donor detail tables filled by data_ImportSummary_Select; dt_acc is bound to
        /// gridControl_ACC and its "value" and "cnt" columns feed the detail totals.
        /// </summary>
        DataTable dt_mm;
        DataTable dt_acc;

        /// <summary>
        /// Created lazily by mUser_Summary_Select. dtChartSummary_Incom is reused as a scratch
        /// table for each of the three period totals.
        /// </summary>
        ChurchManager.Library.DsUCMS dsUcms;
        ChurchManager.Library.DsChartControl dsChartSummary;
        DataTable dtChartSummary_Incom;

        public _1321_DonorList_Offering()
        {
            // The parent stays null, and initialization then runs the first search.
            InitializeComponent();
            obj_Parent = null;
            m_Initialize_Class();
        }

        public _1321_DonorList_Offering(object argParent)
        {
            InitializeComponent();

            // Only a non-null argument is stored; with a null argument obj_Parent keeps its field
            // initializer value, null.
            if (argParent != null)
            {
                obj_Parent = argParent;
            }
            else
            {
                argParent = null;
            }

            m_Initialize_Class();
        }

        /// <summary>
        /// The order matters. Masks are set first, then tables and bindings, then control defaults,
        /// then the search. m_Init_Control_Input runs after m_Init_Control_Search and overrides it:
        /// both dates become App.appDateTimeNowInit and the donor type becomes index -1. The first
        /// search therefore covers a single day with no type or name filter.
        /// </summary>
        private void m_Initialize_Class()
        {
            // Both amount columns, in the list and in the account grid, use the same currency mask
            // from CommUtility.
            gridColumn_TextEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            gridColumn_TextEditSettings_acc_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            m_Init_Data_Control();
            m_Init_Control_Search();
            m_Init_Control_Input();

            // Runs the search at once, so the list and summary totals are filled when the control
            // opens; a null RoutedEventArgs is acceptable because the handler never reads it.
            this.button_Search_List_Click(button_Search_List, null);
            this.button_Search_List.Focus();

            // The detail panel starts hidden; data_ImportSummary_Select makes it visible when a
            // donor's details are loaded.
            this.grid_Panel_Insert.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void m_Init_Data_Control()
        {
            // Replaces any previous dataset, so a refresh through button_c_reflash_Click starts
            // from an empty FINANCE_IMPORT table.
            ds_ucms = null;
            ds_ucms = new ChurchManager.Library.DsUCMS();
            dtImport = ds_ucms.Tables["FINANCE_IMPORT"];

            try
            {
                objGridControl = this.finance_Offering_GridControl;
                objGridViewBase = this.finance_Offering_TableView;
                this.finance_Offering_GridControl.ItemsSource = dtImport.DefaultView;

                // Clone copies only the CHRIST_CODE schema, and the helper then fills the copy.
                // The search lookup and the worship lookup get separate tables, loaded with the
                // numeric arguments 18 and 26 respectively.
                DataTable dtMaster = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();

                App.dbCmdHelper.mChristCode_TreeSelect(dtMaster, false, true, false, 18);
                lookUpEdit_Search.ItemsSource = dtMaster.DefaultView;

                DataTable dtWm = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dtWm, false, true, false, 26);
                this.lookUpEdit_Search_Worship.ItemsSource = dtWm.DefaultView;

                // Builds the donor-type choices in memory. The CD_CODE values "all", "chirst",
                // "nomal" and "none" are the exact strings matched by the switch in
                // m_Import_Select, so the spellings must stay identical in both places.
                DataTable dtChristianType = new DataTable();
                dtChristianType.Columns.Add("CD_CODE", typeof(string)).DefaultValue = DBNull.Value;
                dtChristianType.Columns.Add("CD_TEXT", typeof(string)).DefaultValue = DBNull.Value;

                DataRow rows;
                rows = dtChristianType.NewRow();

                rows["CD_CODE"] = "all";
                rows["CD_TEXT"] = @" 헌금자 전체 ";
                // InsertAt position 0 keeps the "all" entry first, so SelectedIndex 0 selects it.
                dtChristianType.Rows.InsertAt(rows, 0);

                rows = dtChristianType.NewRow();
                rows["CD_CODE"] = "chirst";
                rows["CD_TEXT"] = @" 성도";
                dtChristianType.Rows.Add(rows);

                rows = dtChristianType.NewRow();
                rows["CD_CODE"] = "nomal";
                rows["CD_TEXT"] = @" 일반";
                dtChristianType.Rows.Add(rows);

                rows = dtChristianType.NewRow();
                rows["CD_CODE"] = "none";
                rows["CD_TEXT"] = @" 무기명";
                dtChristianType.Rows.Add(rows);

                comboBoxEdit_Search_Debtor_Type.ItemsSource = dtChristianType.DefaultView;
                // m_Init_Control_Search and m_Init_Control_Input set this index again later during
                // initialization.
                comboBoxEdit_Search_Debtor_Type.SelectedIndex = 0;

                // On a refresh the existing table is only cleared, which keeps its columns and the
                // grid binding. On the first run the schema is built; these column names are the
                // ones read by m_Import_Select, data_ImportSummary_Select and the double-click
                // handler. That handler reads "EXT_CM_AGE" in upper case, and it resolves to
                // "ext_cm_age" because DataTable column lookup by name falls back to a
                // case-insensitive match.
                if (gl_DtList != null)
                {
                    gl_DtList.Clear();
                }
                else
                {
                    gl_DtList = new DataTable();
                    gl_DtList.Columns.Add("sum_amount", typeof(decimal)).DefaultValue = 0.00m;
                    gl_DtList.Columns.Add("count_amount", typeof(decimal)).DefaultValue = 0.00m;
                    gl_DtList.Columns.Add("ext_import_christ_type_code", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("ext_import_christ_type", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("fi_add_var1", typeof(string)).DefaultValue = DBNull.Value;

                    gl_DtList.Columns.Add("fi_debtor_cm_seq", typeof(long)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_seq", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_code", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_name", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_gender", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_birthday", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_family_parther_cm_name", typeof(string)).DefaultValue = DBNull.Value;
                    gl_DtList.Columns.Add("cm_add_var1", typeof(string)).DefaultValue = DBNull.Value;

                    gl_DtList.Columns.Add("ext_cm_age", typeof(int)).DefaultValue = DBNull.Value;
                }

                // Rebinds the list grid from dtImport to gl_DtList; from here on gl_DtList is the
                // grid's source.
                finance_Offering_GridControl.ItemsSource = gl_DtList.DefaultView;


                // Account Header
                if (dt_acc == null)
                {
                    // The helper returns a table with the detail schema. Later inits only clear
                    // it, so gridControl_ACC keeps pointing at the same object.
                    dt_acc = App.dbCmdHelper.mFinance_Import_Christ_Detail_GetDataTable();
                }
                else
                {
                    dt_acc.Clear();
                }

                // Month Header
                if (dt_mm == null)
                {
                    // Built by the same helper call as dt_acc, so both detail tables share one
                    // schema.
                    dt_mm = App.dbCmdHelper.mFinance_Import_Christ_Detail_GetDataTable();
                }
                else
                {
                    dt_mm.Clear();
                }

                // Binds the account grid only once. Because dt_acc is never replaced after
                // creation, the first binding stays correct.
                if (gridControl_ACC.ItemsSource == null)
                {
                    this.gridControl_ACC.ItemsSource = dt_acc.DefaultView;
                }
            }
            catch (Exception ew)
            {
                // A failure here is reported, and m_Initialize_Class still goes on to set the
                // controls and run the search with whatever was set up before the error.
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ew.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Resets the search inputs to blank values: both dates set to the same current day, no
        /// code or worship selection, no donor type, no name. It also clears the donor info text.
        /// </summary>
        private void m_Init_Control_Input()
        {
            this.dateEdit_Search_S_IN_DATE.EditValue = App.appDateTimeNowInit;
            this.dateEdit_Search_E_IN_DATE.EditValue = App.appDateTimeNowInit;

            lookUpEdit_Search.SelectedIndex = -1;
            lookUpEdit_Search_Worship.SelectedIndex = -1;

            this.comboBoxEdit_Search_Debtor_Type.SelectedIndex = -1;
            this.textEdit_Search_DEBTOR_CM_NAME.EditValue = null;

            m_Clear_Info_Text();
        }

        /// <summary>
        /// Sets the default search: fConvert_ToDayTo_XX("ToWeek", ...) returns a two-element
        /// start/end array for the current week, and the donor type is set to "all". The clear
        /// button uses this without re-running the search.
        /// </summary>
        private void m_Init_Control_Search()
        {
            // - 검색
            string[] cArrDate = null;

            cArrDate = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            this.dateEdit_Search_S_IN_DATE.EditValue = cArrDate[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = cArrDate[1];
            lookUpEdit_Search.SelectedIndex = -1;
            lookUpEdit_Search_Worship.SelectedIndex = -1;

            this.comboBoxEdit_Search_Debtor_Type.SelectedIndex = 0;
            this.textEdit_Search_DEBTOR_CM_NAME.EditValue = null;
        }

        /// <summary>
        /// Loads the detail view for one donor row. Both detail tables are cleared first, so a
        /// failed query leaves them empty rather than showing another donor's data. The queries use
        /// the current search dates together with the row's type code, cm_seq and cm_name;
        /// setX_CM_DONANG is always passed as null.
        /// </summary>
        private void data_ImportSummary_Select(DataRow curRow)
        {

            dt_mm.Clear();
            dt_acc.Clear();

            string setImport_Type = null;
            string setX_CM_SEQ = null;
            string setX_CM_CODE = null;
            string setX_CM_NAME = null;
            string setX_CM_DONANG = null;

            setImport_Type = curRow["ext_import_christ_type"].ToString();
            // This second assignment wins, so the import type passed to both queries is the type
            // code column, not the display text.
            setImport_Type = curRow["ext_import_christ_type_code"].ToString();
            setX_CM_SEQ = curRow["cm_seq"].ToString();
            setX_CM_CODE = curRow["cm_code"].ToString();
            setX_CM_NAME = curRow["cm_name"].ToString();
            curRow["cm_add_var1"].ToString();

            try
            {
                // Two entries, start date then end date, taken from the search editors rather than
                // from the donor row.
                List<DateTime> CharDateTime = new List<DateTime>();
                CharDateTime.Add(dateEdit_Search_S_IN_DATE.DateTime);
                CharDateTime.Add(dateEdit_Search_E_IN_DATE.DateTime);

                App.dbCmdHelper.mFinance_Import_Christ_Detail_Month(dt_mm, CharDateTime, setImport_Type, setX_CM_SEQ, setX_CM_NAME, setX_CM_DONANG);
                App.dbCmdHelper.mFinance_Import_Christ_Detail_Account(dt_acc, CharDateTime, setImport_Type, setX_CM_SEQ, setX_CM_NAME, setX_CM_DONANG);

                
                // Sums the account rows. Field<decimal> throws if a "value" cell is DBNull or not
                // a decimal; an empty table sums to 0.
                decimal allAmount = dt_acc.AsEnumerable().Sum(x => x.Field<decimal>("value"));
                textblock_n_total.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(allAmount);

                // The "cnt" column must hold Int64 values. For example, counts 3 and 5 give 8,
                // which is formatted with the decimal formatter through implicit widening.
                Int64 allCount = dt_acc.AsEnumerable().Sum(x => x.Field<Int64>("cnt"));
                textblock_n_Cnt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(allCount);

                // Opens the detail panel only after both queries and totals succeed.
                if (grid_Panel_Insert.Visibility != Visibility.Visible)
                {
                    grid_Panel_Insert.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Errors are rethrown as a new Exception carrying the Korean prefix plus the
                // original message.
                throw new Exception("검색중 에러가 발생하였습니다. EX:\n\n" + ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Runs the donor list search. It turns the filter controls into nullable query arguments,
        /// where null means no filter. It then resets the summary text blocks, refills gl_DtList in
        /// place, and tallies counts and sums per donor category.
        /// </summary>
        private void m_Import_Select()
        {
            try
            {
                List<DateTime> CharDateTime = new List<DateTime>();
                CharDateTime.Add(dateEdit_Search_S_IN_DATE.DateTime);
                CharDateTime.Add(dateEdit_Search_E_IN_DATE.DateTime);

                int? setX_CD_D1 = null;
                int? setX_CD_D2 = null;
                int? setX_CD_D3 = null;


                // Reads the three code levels from the selected lookup row. A level stays null
                // when its cell is null, DBNull or blank. The (int) unboxing requires the cell to
                // hold an int; any other type throws and is reported by the catch below.
                if (lookUpEdit_Search.SelectedIndex >= 0)
                {
                    DataRowView dv = (DataRowView)lookUpEdit_Search.SelectedItem;

                    if (dv["CD_D1"] != null && dv["CD_D1"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv["CD_D1"].ToString()))
                        setX_CD_D1 = (int)dv["CD_D1"];
                    if (dv["CD_D2"] != null && dv["CD_D2"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv["CD_D2"].ToString()))
                        setX_CD_D2 = (int)dv["CD_D2"];
                    if (dv["CD_D3"] != null && dv["CD_D3"] != DBNull.Value && !string.IsNullOrWhiteSpace(dv["CD_D3"].ToString()))
                        setX_CD_D3 = (int)dv["CD_D3"];
                }

                int? setX_Worship = null;
                // The worship filter is taken from EditValue, which must unbox to int. A cleared
                // EditValue leaves setX_Worship null.
                if (this.lookUpEdit_Search_Worship.SelectedIndex >= 0)
                {
                    if (this.lookUpEdit_Search_Worship.EditValue != null && this.lookUpEdit_Search_Worship.EditValue != DBNull.Value && !string.IsNullOrWhiteSpace(this.lookUpEdit_Search_Worship.EditValue.ToString()))
                        setX_Worship = (int)this.lookUpEdit_Search_Worship.EditValue;
                }

                bool? setChrist_IsEmptyCmSeq = null;
                bool? setChrist_IsOnlChurchChristian = null;
                bool? setChrist_IsOnlChurchChristian_False_IsEmptyCmSeq_False = null;
                string[] setInCmNames = null;
                string[] setNotInCmNames = null;

                // Type and name filters apply only when a donor type with a non-blank value is
                // selected. After m_Init_Control_Input sets the index to -1, all five filter
                // arguments stay null and the names typed in the name field are ignored.
                if (this.comboBoxEdit_Search_Debtor_Type.SelectedIndex >= 0 && this.comboBoxEdit_Search_Debtor_Type.EditValue != null && this.comboBoxEdit_Search_Debtor_Type.EditValue != DBNull.Value && !string.IsNullOrWhiteSpace(this.comboBoxEdit_Search_Debtor_Type.EditValue.ToString()))
                {
                    // Quote and percent characters are removed before splitting. For example, "
                    // Kim, Lee " becomes ["Kim", "Lee"], while "Kim,," keeps two empty strings
                    // after trimming. A blank field leaves setArrNames null.
                    string setName = this.textEdit_Search_DEBTOR_CM_NAME.Text.Trim().Replace("'", "").Replace("%", "");
                    string[] setArrNames = null;

                    if (!String.IsNullOrEmpty(setName))
                    {
                        setArrNames = setName.Split(',');
                        for (int i = 0; i < setArrNames.Length; i++)
                        {
                            setArrNames[i] = setArrNames[i].Trim();
                        }
                    }

                    string type = this.comboBoxEdit_Search_Debtor_Type.EditValue.ToString();
                    // Maps the type to flags. "all" passes the names as both the include and the
                    // exclude list. "none" sets only the empty-member flag and ignores names.
                    // "chirst" sets the church-member flag with include names. "nomal" sets the
                    // combined flag with exclude names. Any other code passes the names both ways.
                    switch (type)
                    {
                        case "all":

                            setChrist_IsEmptyCmSeq = null;
                            setChrist_IsOnlChurchChristian = null;
                            setChrist_IsOnlChurchChristian_False_IsEmptyCmSeq_False = null;
                            setInCmNames = setArrNames;
                            setNotInCmNames = setArrNames;
                            break;
                        case "none":
                            setChrist_IsEmptyCmSeq = true;
                            break;
                        case "chirst":
                            setChrist_IsOnlChurchChristian = true;
                            setInCmNames = setArrNames;
                            break;
                        case "nomal":
                            setChrist_IsOnlChurchChristian_False_IsEmptyCmSeq_False = true;
                            setNotInCmNames = setArrNames;
                            break;
                        default:
                            setInCmNames = setArrNames;
                            setNotInCmNames = setArrNames;
                            break;
                    }

                }

                // 초기화
                textBlock_c_all.Text = "0";
                // Resets every count and sum first. The tally block below is skipped when no rows
                // come back, so an empty result shows zeros instead of the previous search's
                // numbers.
                textBlock_c_c.Text = "0";
                textBlock_c_n.Text = "0";
                textBlock_c_x.Text = "0";
                textBlock_c_e.Text = "0";

                textBlock_s_all.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.0m);
                textBlock_s_c.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.0m);
                textBlock_s_n.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.0m);
                textBlock_s_x.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.0m);
                textBlock_s_e.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(0.0m);

                // Clears and refills the same table rather than replacing it, so the grid bound to
                // gl_DtList.DefaultView updates in place. The seventh query argument is always
                // null here.
                gl_DtList.Clear();
                App.dbCmdHelper.mFinance_Import_Christ(gl_DtList
                    , CharDateTime
                    , setX_CD_D1
                    , setX_CD_D2
                    , setX_CD_D3
                    , setX_Worship
                    , null
                    , setChrist_IsEmptyCmSeq
                    , setChrist_IsOnlChurchChristian
                    , setChrist_IsOnlChurchChristian_False_IsEmptyCmSeq_False
                    , setInCmNames
                    , setNotInCmNames);

                if (gl_DtList.Rows.Count > 0)
                {
                    int _c_all = 0;
                    int _c_c = 0;
                    int _c_n = 0;
                    int _c_x = 0;
                    int _c_e = 0;

                    decimal _r_all = 0.0m;
                    decimal _r_c = 0.0m;
                    decimal _r_n = 0.0m;
                    decimal _r_x = 0.0m;
                    decimal _r_e = 0.0m;

                    // Walks the DefaultView, so the tally follows the view's row set. sum_amount
                    // is parsed from its string form, and a null or unparseable value counts as 0.
                    foreach (DataRowView row in gl_DtList.DefaultView)
                    {
                        decimal tmpAmt = 0.0m;

                        if (row["sum_amount"] != null && row["sum_amount"] != DBNull.Value)
                        {
                            decimal.TryParse(row["sum_amount"].ToString(), out tmpAmt);
                        }

                        // Every row counts toward the overall total before its category is
                        // examined.
                        _c_all += 1;
                        _r_all += tmpAmt;


                        // Rows with a null or DBNull category count only toward the overall total,
                        // while a non-null unknown category goes to the "e" bucket. For example,
                        // rows (성도, 100), (무기명, 50) and (DBNull, 30) give all 3/180, c 1/100, x
                        // 1/50 and e 0/0, so the overall figures can exceed the sum of the four
                        // buckets.
                        if (row["ext_import_christ_type"] != null && row["ext_import_christ_type"] != DBNull.Value)
                        {
                            string _type = row["ext_import_christ_type"].ToString();
                            switch (_type)
                            {
                                case "성도":
                                    _c_c += 1;
                                    _r_c += tmpAmt;

                                    break;
                                case "일반":
                                    _c_n += 1;
                                    _r_n += tmpAmt;

                                    break;
                                case "무기명":
                                    _c_x += 1;
                                    _r_x += tmpAmt;

                                    break;
                                default:
                                    _c_e += 1;
                                    _r_e += tmpAmt;

                                    break;
                            }
                        }
                    }

                    // Counts use the integer formatter and sums use the decimal formatter from
                    // CommUtility.
                    textBlock_c_all.Text = CommUtility.Get_CurrencyPoint_Integer_ToString(_c_all);
                    textBlock_c_c.Text = CommUtility.Get_CurrencyPoint_Integer_ToString(_c_c);
                    textBlock_c_n.Text = CommUtility.Get_CurrencyPoint_Integer_ToString(_c_n);
                    textBlock_c_x.Text = CommUtility.Get_CurrencyPoint_Integer_ToString(_c_x);
                    textBlock_c_e.Text = CommUtility.Get_CurrencyPoint_Integer_ToString(_c_e);

                    textBlock_s_all.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(_r_all);
                    textBlock_s_c.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(_r_c);
                    textBlock_s_n.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(_r_n);
                    textBlock_s_x.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(_r_x);
                    textBlock_s_e.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(_r_e);
                }
                
            }
            catch (Exception ey)
            {
                // Any failure in reading filters or running the query ends here. The grid keeps
                // whatever gl_DtList holds at that point.
                MessageBox.Show("헌금자 리스트를 불러오는데 실패하였습니다. 다시 시도하여 주세요 \n" + ey.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Fills the year, month and week income totals, based on today rather than on the search
        /// filters. The three datasets are created only on the first call and reused afterwards.
        /// </summary>
        private void mUser_Summary_Select()
        {
            if (dsUcms == null)
            {
                dsUcms = new Library.DsUCMS();
            }

            if (dsChartSummary == null)
            {
                dsChartSummary = new Library.DsChartControl();
            }
            if (dtChartSummary_Incom == null)
            {
                dtChartSummary_Incom = dsChartSummary.Tables["FinanceIncome_AccountOfYear"];
            }


            // 첫접속시에는 오늘날짜를 바로 가져오지 못하므로 한번 강재 호출
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            decimal valueWeek = 0.0m;
            decimal valueMonth = 0.0m;
            decimal valueYear = 0.0m;

            string[] cArrDate = null;
            // Each period calls fConvert_ToDayTo_XX for a start/end pair and then the helper
            // below. The helper clears the shared table before each query, so the three calls do
            // not mix rows.
            cArrDate = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
            valueYear = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, cArrDate[0], cArrDate[1]);

            cArrDate = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
            valueMonth = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, cArrDate[0], cArrDate[1]);

            cArrDate = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            valueWeek = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, cArrDate[0], cArrDate[1]);


            this.textBlock_ToYear_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(valueYear);
            this.textBlock_ToMonth_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(valueMonth);
            this.textBlock_ToWeek_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(valueWeek);
        }

        /// <summary>
        /// Returns a single total for a date range. It clears dt and runs the income query ("in",
        /// with ImportType.Offering) or the expense query ("out"). Any other value runs nothing,
        /// leaves dt empty and returns 0.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd)
        {
            dt.Clear();
            decimal retAmt = 0.00m;

            switch (inout)
            {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, ImportType.Offering, null, dayStart, dayEnd, null);

                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);

                    break;

                default:
                    break;
            }

            // Reads TOT_AMOUNT_SUM from the first row only. When there are no rows or the value is
            // blank or DBNull, the result is 0. decimal.Parse uses the current culture and throws
            // on non-numeric text.
            if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
            {
                retAmt = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }

            return retAmt;
        }

        /// <summary>
        /// Period buttons: the button's CommandParameter is the period keyword for
        /// fConvert_ToDayTo_XX, applied relative to the current start date. A button with no
        /// parameter does nothing.
        /// </summary>
        private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            object tag = (sender as System.Windows.Controls.Button).CommandParameter;
            if (tag == null) return;

            DateTime setDate = this.dateEdit_Search_S_IN_DATE.DateTime;

            string[] cArrDate = null;
            cArrDate = CommUtility.fConvert_ToDayTo_XX(tag.ToString(), setDate);
            this.dateEdit_Search_S_IN_DATE.EditValue = cArrDate[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = cArrDate[1];

            // The search is queued at ApplicationIdle priority, so it runs after the dispatcher
            // has processed the editors' updates from the new EditValues.
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                button_Search_List_Click(button_Search_List, null);
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }


        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Restores the default week range and the "all" type without running a search; the
            // user still presses search.
            m_Init_Control_Search();
        }

        private void buttonInfo_Clear_Search_Worship_Click(object sender, RoutedEventArgs e)
        {
            // With a null EditValue, m_Import_Select leaves the worship filter null on the next
            // search.
            this.lookUpEdit_Search_Worship.EditValue = null;
        }

        private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search.EditValue = null;
        }

        /// <summary>
        /// Escape clears the selection only while the popup is closed, so pressing Escape to close
        /// the popup keeps the value. Return starts a search only while the popup is closed, so
        /// confirming a popup choice with Enter does not also search.
        /// </summary>
        private void lookUpEdit_Search_Worship_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (!this.lookUpEdit_Search_Worship.IsPopupOpen)
                {
                    this.lookUpEdit_Search_Worship.EditValue = null;
                }
            }
            else if (e.Key == Key.Return)
            {
                if (!this.lookUpEdit_Search_Worship.IsPopupOpen)
                {
                    this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                    {
                        button_Search_List_Click(button_Search_List, null);
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Same Escape and Return handling as the worship lookup, applied to the code-tree lookup.
        /// </summary>
        private void lookUpEditAccount_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                {
                    this.lookUpEdit_Search.EditValue = null;
                }
            }
            else if (e.Key == Key.Return)
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                {
                    this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                    {
                        button_Search_List_Click(button_Search_List, null);
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Enter in the name field queues the search at idle priority. The guard reads the worship
        /// lookup's popup state.
        /// </summary>
        private void textEdit_Search_DEBTOR_CM_NAME_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!this.lookUpEdit_Search_Worship.IsPopupOpen)
                {
                    this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                    {
                        button_Search_List_Click(button_Search_List, null);
                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
                }
            }
        }

        /// <summary>
        /// Exports the visible list to an .xls file chosen by the user. ItemsSource must be a
        /// DataView for the count check; an empty or unbound grid only shows a message.
        /// </summary>
        private void button_Excel_Save(object sender, RoutedEventArgs e)
        {

            if (this.finance_Offering_GridControl.ItemsSource == null || ((DataView)finance_Offering_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
            }
            else
            {
                Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog();
                // The default file name appends the date in the current culture's short format.
                saveDlg.FileName = "List_" + DateTime.Now.ToShortDateString();
                saveDlg.DefaultExt = ".xls";

                bool? bRet = saveDlg.ShowDialog();
                string setFilePath = @"C:\save001";

                if (bRet == true)
                {
                    setFilePath = saveDlg.FileName;

                    // TextExportMode.Value writes cell values rather than their display text, so
                    // amounts reach the spreadsheet as numbers and not as masked strings.
                    this.finance_Offering_TableView.ExportToXls(setFilePath, new DevExpress.XtraPrinting.XlsExportOptions() { TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value});
                }
                
            }
        }


        

        #region :: GridControl 이벤트 설정 ::

        /// <summary>
        /// Blanks the five donor info fields in the detail panel.
        /// </summary>
        private void m_Clear_Info_Text()
        {
            textblock_n_name.Text = "";
            textblock_n_age.Text = "";
            textblock_n_Day.Text = "";
            textblock_n_Cnt.Text = "";
            textblock_n_total.Text = "";
        }

        /// <summary>
        /// Moving the focus loads the new row's details through the double-click handler, so
        /// selecting a row and double-clicking it behave the same. With no focused row, that
        /// handler hides the panel.
        /// </summary>
        private void finance_Offering_TableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (finance_Offering_GridControl.GetFocusedRow() == null)
            {
                this.m_Clear_Info_Text();
            }

            finance_Offering_TableView_MouseDoubleClick(null, null);
        }

        /// <summary>
        /// Fills the detail panel for the focused donor. With no focused row it hides the panel and
        /// stops. Otherwise the row view is captured before dispatching, so the queued work uses
        /// the row focused at call time even if the focus moves before it runs.
        /// </summary>
        private void finance_Offering_TableView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (finance_Offering_GridControl.GetFocusedRow() == null)
            {
                if (grid_Panel_Insert.Visibility == System.Windows.Visibility.Visible)
                {
                    grid_Panel_Insert.Visibility = System.Windows.Visibility.Collapsed;
                }

                return;
            }

            DataRowView curRow = (DataRowView)finance_Offering_GridControl.GetFocusedRow();

            // The work runs later on the dispatcher at Normal priority. Any exception from
            // data_ImportSummary_Select is raised there and not inside this handler.
            this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
            {
                // 이름
                if (string.IsNullOrWhiteSpace(curRow["cm_name"].ToString()))
                {
                    // A blank name, for example an anonymous donor, shows a placeholder instead of
                    // an empty field.
                    textblock_n_name.Text = "____";
                }
                else
                {
                    textblock_n_name.Text = curRow["cm_name"].ToString();
                }

                // 연령
                if (string.IsNullOrWhiteSpace(curRow["EXT_CM_AGE"].ToString()))
                {
                    textblock_n_age.Text = "";
                }
                else
                {
                    // For example, an age value of 42 is shown as "(42세)"; a blank age shows
                    // nothing.
                    textblock_n_age.Text = string.Format("({0}세)", curRow["EXT_CM_AGE"].ToString());
                }

                // 헌금기간
                textblock_n_Day.Text = string.Format("{0} ~ {1}", dateEdit_Search_S_IN_DATE.DateTime.ToShortDateString(), dateEdit_Search_E_IN_DATE.DateTime.ToShortDateString());

                data_ImportSummary_Select(curRow.Row);
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        private void button_gridColumn_acc_view_Click(object sender, RoutedEventArgs e)
        {
            // The grid's row button loads the focused row's details; the sender is not read by the
            // handler.
            finance_Offering_TableView_MouseDoubleClick(finance_Offering_TableView, null);
        }

        private void button_Show_Click(object sender, RoutedEventArgs e)
        {
            finance_Offering_TableView_MouseDoubleClick(finance_Offering_TableView, null);
        }

        #endregion



        /// <summary>
        /// Only hides the panel; the detail tables and info text keep their values until the next
        /// row selection.
        /// </summary>
        private void button_Close(object sender, RoutedEventArgs e)
        {
            if (grid_Panel_Insert.Visibility == System.Windows.Visibility.Visible)
            {
                grid_Panel_Insert.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        

        #region ----- button Event -----

        /// <summary>
        /// The list is searched first and the summary second. The summary refreshes
        /// App.appDateTimeNowInit, so that date changes only after the list query has read the date
        /// editors.
        /// </summary>
        private void button_Search_List_Click(object sender, RoutedEventArgs e)
        {
            this.m_Import_Select();
            this.mUser_Summary_Select();
        }

        /// <summary>
        /// Disables the control while m_Initialize_Class rebuilds the data and control defaults and
        /// reruns the search. The finally block enables it again even when initialization throws.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;

                this.Dispatcher.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                this.m_Initialize_Class();
            }
            catch (Exception czz)
            {
                throw czz;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }        


        /// <summary>
        /// Prints an offering certificate for the focused donor. The shared date is refreshed from
        /// the database first, and the button's Name selects the action; only
        /// "button_Print_Offering" is handled.
        /// </summary>
        private void button_Print_Click(object sender, RoutedEventArgs e)
        {
            if (finance_Offering_GridControl.GetFocusedRow() == null)
            {
                return;
            }

            DataRowView curRow = (DataRowView)finance_Offering_GridControl.GetFocusedRow();
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            switch ((sender as System.Windows.Controls.Button).Name as string)
            {
                case "button_Print_Offering":
                    string setCmSeq = curRow["cm_seq"].ToString();
                    long retCmSeq = -1;
                    bool bRet = false;
                    // Only rows whose cm_seq parses as a non-negative long, meaning church
                    // members, can be printed. For example, a blank cm_seq fails TryParse and
                    // shows the error message.
                    bRet = long.TryParse(setCmSeq, out retCmSeq);

                    if (!bRet || retCmSeq < 0)
                    {
                        MessageBox.Show("성도만 납입증명서를 인쇄 할수 있습니다.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // 출력 화면
                    System.Windows.Window win1 = new ViewWindow.PrintTemplate.PopChristian_OfferingCertificate_Print(retCmSeq) { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen };
                    win1.ShowDialog();

                    break;
            }
        }
        #endregion


        /// <summary>
        /// Navigation buttons: CommandParameter names the target page. "move-1201" navigates to
        /// page 1201 and opens its insert panel if the page instance exists. "move-1205" navigates
        /// to page 1205 and initializes it with "1201". Any other value is passed to
        /// fn_Page_Navigate unchanged.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            string CommandParameter = (sender as Button).CommandParameter.ToString();
            if (string.IsNullOrWhiteSpace(CommandParameter)) return;

            switch (CommandParameter)
            {
                case "move-1201":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1201");
                    if (App.Get_App_MainFrameWindow().page_1201 != null)
                    {
                        App.Get_App_MainFrameWindow().page_1201.button_InsertPanel_Click(null, null);
                    }
                    break;
                case "move-1205":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1205");
                    if (App.Get_App_MainFrameWindow().page_1205 != null)
                    {
                        App.Get_App_MainFrameWindow().page_1205.Init_Screen_Data("1201");
                    }
                    break;
                default:
                    App.Get_App_MainFrameWindow().fn_Page_Navigate(CommandParameter);
                    break;
            }
        }
    }
}
