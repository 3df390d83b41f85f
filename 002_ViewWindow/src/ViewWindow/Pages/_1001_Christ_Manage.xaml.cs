/*
 * Lists church members in a DevExpress grid and drives searching, birthday lookups, weekly summary
 * counters, bulk deletion, certification toggling, Excel export and certificate printing from it.
 * The constructor runs InitializeComponent and then m_Initialize_Class. That method loads the code
 * tables into a fresh DsUCMS and binds the grid to the dataset's CHRIST_MEMBER table through its
 * DefaultView. It also fills the search combos, resets the search inputs and queries the counters.
 * mUsr_Select_Christian turns the search controls into a ChristListSearchKey and passes it with
 * ds_ucms to App.dbCmdHelper.fChristMemberSelect; the grid shows the bound table's rows. The
 * CM_GRID_CHECKED column is the shared selection state read by the delete, certification and print
 * actions, and App.appDateTimeNowInit is refreshed from the database date before most date
 * calculations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Threading;
using System.Threading;
using DevExpress.XtraPrinting;

//SaveFileDialog
using Microsoft.Win32;

namespace ChurchManager.ViewWindow.Pages {
    /// <summary>
    /// _1001_ChristManage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1001_Christ_Manage : UserControl {
        #region 1. 변수 및 공용 프로퍼티 선언부
        // UCMS 프로젝트안에 포함되어 있는 DataSet 을 사용합니다.
        ChurchManager.Library.DsUCMS ds_ucms = null;
        /// <summary>
        /// The CHRIST_MEMBER table of ds_ucms. Its DefaultView is the grid's ItemsSource, so
        /// clearing it or removing rows from it changes the grid directly. Its CM_GRID_CHECKED
        /// column marks the rows that the bulk actions work on.
        /// </summary>
        DataTable dtChrist = null;


        /// <summary>
        /// Records the mode last passed to mUsr_Select_Christian. m_Init_Data_Control resets it to
        /// None.
        /// </summary>
        ChristMemberFilter christSearchFilterMode = ChristMemberFilter.None;
        /// <summary>
        /// Filter key rebuilt from the search controls on every DetailFilter search. Data_Clear_ALL
        /// empties it first, so values from an earlier search do not carry over.
        /// </summary>
        ChurchManager.Library.ChristListSearchKey cm_List_Filter = null;
        ChurchManager.Library.ChristListSearchKey familySerchKey = null;

        /// <summary>
        /// Alias for christList_GridControl. It stays null until m_Init_Data_Control assigns it,
        /// and the all-check handler reads ItemsSource through it.
        /// </summary>
        DevExpress.Xpf.Grid.GridControl objGridControl = null;
        /// <summary>
        /// Assigned christList_TableView in m_Init_Data_Control.
        /// </summary>
        DevExpress.Xpf.Grid.GridViewBase objGridViewBase = null; // grid 에서 제공하는 특수기능 사용

        /// <summary>
        /// Set to "CM_GRID_CHECKED" in m_Init_Data_Control. The delete and first all-check handlers
        /// index rows by this field, so they depend on that initialisation. button_grid_Check_Click
        /// and proc_IsChristUpdate write the column name literally.
        /// </summary>
        string str_Grid_Checked_FieldName = null; //Grid예서 체크에 사용하는 필드

        // UCMS 프로젝트에 포함되어 있는 DataSet 을 사용합니다.
        ChurchManager.Library.DsUCMS dsUcms = null;
        /// <summary>
        /// Created lazily by mUser_Summary_Select and then reused, so a refresh does not allocate
        /// it again.
        /// </summary>
        ChurchManager.Library.DsChartControl dsChartSummary = null;
        /// <summary>
        /// The FinanceIncome_AccountOfYear table of dsChartSummary.
        /// mUser_Summary_Date_Import_Select clears it and refills it as a scratch table each time
        /// it sums offerings.
        /// </summary>
        DataTable dtChartSummary_Incom = null;
        #endregion

        #region 2. 화면 생성자
        /// <summary>
        /// InitializeComponent must come first because m_Initialize_Class reads and writes the
        /// named XAML controls immediately.
        /// </summary>
        public _1001_Christ_Manage() {
            InitializeComponent();
            m_Initialize_Class();
        }
        #endregion

        #region A-1. 최초 로딩때 사용되는 컨트롤 초기화
        /// <summary>
        /// Runs the load steps in order: data and combos, zeroed counters, default search inputs,
        /// then the live counts. Search defaults need the combos already filled, which is why
        /// m_Init_Data_Control runs first. The refresh button calls this method again, which
        /// rebuilds the dataset and clears any search results.
        /// </summary>
        private void m_Initialize_Class() {
            m_Init_Data_Control();

            // 커스텀 숀트롤 초기화
            m_Init_Control();

            m_Init_Search_Default();
            // Replaces the 0 set by m_Init_Control with the total member count in "#,##0" format;
            // for example, 1234 is shown as "1,234". Exceptions from the count are not caught in
            // this method.
            textBlock_Christ_Cnt.Text = m_Christ_Count().ToString("#,##0");

            // Shows the number of members whose solar or converted birthday month-day falls in the
            // current week's range.
            textBlock_BirthdayChrist_Cnt.Text = m_Christ_Birthday_Count("ToWeek").ToString("#,##0");
            mUser_Summary_Select();
            
            //검색 에디터에 포커싱
            textEdit_ChristSearch_Filter.Focus();
        }
        /// <summary>
        /// Reloads the code data and rebinds the screen. It first refreshes the app date from the
        /// database and creates new filter keys. It then builds a new DsUCMS, empties its tables,
        /// fills the codes, points the grid at the new CHRIST_MEMBER table and populates every
        /// combo. If any step throws, a message box is shown and the remaining steps are skipped,
        /// so the grid or some combos can be left unbound.
        /// </summary>
        private void m_Init_Data_Control() {

            // Later code that derives week, month or birthday ranges reads App.appDateTimeNowInit,
            // so the database date is loaded before anything else.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();                    //일자 조회
            cm_List_Filter = new Library.ChristListSearchKey();
            cm_List_Filter.Data_Clear_ALL();
            christSearchFilterMode = ChristMemberFilter.None;
            familySerchKey = new Library.ChristListSearchKey();

            try {


                //CHRIST_MEMBER 테이블을 Null 값으로, 바인딩시킴.
                ds_ucms = null;
                // A new dataset on each call means a refresh drops the rows of the previous
                // search. The rebinding further down then points the grid at the new table.
                ds_ucms = new ChurchManager.Library.DsUCMS();

                //생성한 DsUCMS.xsd에서 'CHRIST_MEMBER' 테이블명으로 생성한 테이블으로 생성.(다른화면과 데이터 테이블공유 : 단택으로 데이터 처리가능)
                dtChrist = ds_ucms.Tables["CHRIST_MEMBER"];
                // Each table is emptied before mChristCode_Fill loads the codes into the dataset.
                dtChrist.Clear();


                DataTable dt1 = ds_ucms.Tables["CHRIST_CODE"];
                dt1.Clear();

                DataTable dt2 = ds_ucms.Tables["CHRIST_CODE_DEFINE"];
                dt2.Clear();
                
                DataTable dt3 = ds_ucms.Tables["ORGANIZATION_MASTER"];
                dt3.Clear();

                DataTable dt3_CATEGORY = ds_ucms.Tables["ORGANIZATION_MASTER"];
                dt3_CATEGORY.Clear();


                // dt1 (CHRIST_CODE) is read below through DataViews filtered on CD_CDD_FK, so the
                // gender and marital combos depend on the rows this call places in the dataset.
                App.dbCmdHelper.mChristCode_Fill(ds_ucms);

                str_Grid_Checked_FieldName = "CM_GRID_CHECKED";

                objGridControl = this.christList_GridControl;
                objGridViewBase = this.christList_TableView;

                // Binding the DefaultView, not a copy, keeps the grid in step with later Clear,
                // Remove and cell writes on dtChrist.
                objGridControl.ItemsSource = dtChrist.DefaultView;


                // 그리드안의 콤보컬럼(친교구분)으로 사용할 데이터테이블을 준비
                DataTable dt_REL_TYPE = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                // DataTable.Clone copies only the schema of the shared CHRIST_CODE table, so the
                // selection call fills an empty table of the same shape. The arguments are passed
                // as they stand.
                App.dbCmdHelper.mChristCode_TreeSelect(dt_REL_TYPE, false, true, false, 18);


                // Prepare your collection of items that should be displayed within a combo box in the way below. || 뷰 표시또는 Add시에 사용되는 Data소스
                this.comboBoxEdit_Gender.ItemsSource = new DataView(dt1, "CD_CDD_FK = 1", "CD_SORT_NO", DataViewRowState.CurrentRows);
                // Each DataView shows only the current, non-deleted CHRIST_CODE rows of one
                // CD_CDD_FK group, ordered by CD_SORT_NO. The views are live, so later changes to
                // dt1 appear in the combos.
                this.comboBoxEdit_Married.ItemsSource = new DataView(dt1, "CD_CDD_FK = 6", "CD_SORT_NO", DataViewRowState.CurrentRows);


                // 성별 검색 콤보박.
                this.comboBox_Search_CM_GENDER.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 1, true, "성별");
                // Index 0 holds the header row created by fInitComboCodeNewTable with the label
                // argument. mUsr_Select_Christian treats SelectedIndex 0 as "no filter", so this
                // selection means an unfiltered search.
                this.comboBox_Search_CM_GENDER.SelectedIndex = 0;

                //신급 검색 콤보박.
                this.comboBox_Search_CM_GRADE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 10, true, "신급");
                this.comboBox_Search_CM_GRADE.SelectedIndex = 0;

                //직분 검색 콤보박.
                this.combobox_Search_CM_DUTY.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 11, true, "직분");
                this.combobox_Search_CM_DUTY.SelectedIndex = 0;               

                //교인구분 검색 콤보박.
                this.combobox_Search_CM_TYPE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 8, true, " 교인구분");
                this.combobox_Search_CM_TYPE.SelectedIndex = 0;

                //조직 검색 콤보박
                this.comboBox_Search_CM_TYPE_SUB.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 15, true, " 조직");
                this.comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;


                //생일구분 
                this.comboBoxEdit_Bday_Type.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(ds_ucms, 31, true, " 전체");
                // The CD_CODE of the selected item decides how the birth-date range is searched.
                // "BT10020" means raw values with no date checks. Any other non-empty code means
                // validated solar dates. An item with no code means solar dates plus a converted
                // lunar range.
                this.comboBoxEdit_Bday_Type.SelectedIndex = 0;


                DataView dv_Gender = new DataView(dt1, "CD_CDD_FK = 1", "CD_SORT_NO", DataViewRowState.CurrentRows);
                DataView dv_Married = new DataView(dt1, "CD_CDD_FK = 6", "CD_SORT_NO", DataViewRowState.CurrentRows);

                
            } catch (Exception ex) {
                // Shows the failure with the exception text and continues. The caller still runs
                // the counter and search-default steps afterwards.
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// Shows zeroed counters first; m_Initialize_Class overwrites the total and birthday counts
        /// right after.
        /// </summary>
        private void m_Init_Control() {
            //화면 초기화시 기본 데이터 설정.
            textBlock_Christ_Cnt.Text = "0";
            textBlock_BirthdayChrist_Cnt.Text = "0";
            textBlock_Search_Christ_Cnt.Text = "0";
        }
        /// <summary>
        /// Puts every search input back to its default. Each combo returns to index 0, which means
        /// no filter. Text and birth-date boxes are emptied, and the birth-date panel is disabled
        /// and collapsed. The month-day panels are disabled and radioButton_M_C is selected.
        /// Finally the month-day boxes are refilled with the current week's range without running a
        /// search. It is called at start-up, by the clear button, and before each quick birthday
        /// search.
        /// </summary>
        private void m_Init_Search_Default() {
            this.comboBox_Search_CM_GRADE.SelectedIndex = 0;
            this.combobox_Search_CM_DUTY.SelectedIndex = 0;
            this.combobox_Search_CM_TYPE.SelectedIndex = 0;
            this.comboBox_Search_CM_TYPE_SUB.SelectedIndex = 0;

            this.comboBox_Search_CM_GENDER.SelectedIndex = 0;
            this.textEdit_ChristSearch_Filter.EditValue = null;

            //생일검색 체크 해제
            this.comboBoxEdit_Bday_Type.SelectedIndex = 0;
            this.textEdit_Search_Brithday_S.EditValue = null;
            this.textEdit_Search_Brithday_E.EditValue = null;
            // If the box was checked, this also raises checkBox_BirthDay_IsSelect_Unchecked, which
            // disables the same month-day panels that are disabled explicitly below.
            this.checkBox_BirthDay_IsSelect.IsChecked = false;


            // mUsr_Select_Christian checks only this panel's IsEnabled to decide whether the
            // birth-date range filter applies, so disabling it switches that filter off.
            this.stackPanel_Search_Bday.IsEnabled = false;

            this.stackPanel_Search_Bday.Visibility = System.Windows.Visibility.Collapsed;


            this.stackPanel_Search_Bday_Month.IsEnabled = false;
            this.stackPanel_Search_Bday_Month_Move.IsEnabled = false;
            // With radioButton_M_C selected, a month-day search also adds a second, converted
            // range (the B range) next to the solar one.
            this.radioButton_M_C.IsChecked = true;
            this.textEdit_Search_Bday_S.EditValue = null;
            this.textEdit_Search_Bday_E.EditValue = null;
            // 생일 오늘로 초기화하여 주는 함수 호출 - 검색은 하지 않음
            m_Search_birthday_MonthDay("ToWeek", false);
        }
        /// <summary>
        /// 성도의 등록건수를 반환.
        /// </summary>
        /// <returns>성도등록 건수.</returns>
        private int m_Christ_Count() {

            // Returns the helper's result directly, and any exception reaches the caller because
            // nothing here catches it.
            return App.dbCmdHelper.mChrist_MaxCount();
        }
        /// <summary>
        /// 기간내 생일인 성도 건수를 반환. 실패하면 0
        /// </summary>
        /// <returns>생일 성도 건수.</returns>
        private int m_Christ_Birthday_Count(string argDay) {
            // A blank or null argument falls back to the current week.
            if (string.IsNullOrWhiteSpace(argDay)) argDay = "ToWeek";
            //윤달 처리목적으로 사용됨.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            // The returned pair of start and end strings is used as "yyyy-MM-dd" text below. This
            // call is outside the try, so its exceptions are not caught here.
            string[] ar_str = CommUtility.fConvert_ToDayTo_XX(argDay, App.appDateTimeNowInit);

            int int_return = 0;
            try {
                // Substring(5, 5) keeps the "MM-dd" part of a "yyyy-MM-dd" string, and removing
                // the hyphen gives "MMdd". A string shorter than 10 characters throws, lands in
                // the catch, and the method returns 0.
                string str_month_Or_day_Start = ar_str[0].Substring(5, 5).Replace("-", "");
                string str_month_Or_day_End = ar_str[1].Substring(5, 5).Replace("-", "");
                //음력 월일
                DateTime dt_S = DateTime.Parse(ar_str[0]);
                // Each bound is also turned into a converted month-day, so members whose birthday
                // is stored either way can be counted.
                string str_month_Or_day_Start_knon = CommUtility.fConvertLunaToKorea_MonthDay(dt_S);
                DateTime dt_E = DateTime.Parse(ar_str[1]);
                string str_month_Or_day_End_knon = CommUtility.fConvertLunaToKorea_MonthDay(dt_E);

                // The solar and converted bounds are sent together, and the helper returns a
                // single count for both.
                int_return = App.dbCmdHelper.mChrist_BirthdayCount_LunaAndKor(str_month_Or_day_Start, str_month_Or_day_End, str_month_Or_day_Start_knon, str_month_Or_day_End_knon);
            } catch (Exception ex) {
                // On any failure the user sees the message and the method returns 0.
                System.Windows.MessageBox.Show("생일계산에 실해하였습니다. \n\n" + ex.Message);
            }
            return int_return;
        }
        #endregion

        #region A-2. 성도등록정보 DataGridView 셋팅 및 연결

        /// <summary>
        /// 성도등록정보 표시화면 셋팅, 이벤트 강제 발생
        /// </summary>
        private void mUsr_Select_Christian() {
            // Forwards to the main overload with no filter, which loads the list without a filter
            // key.
            mUsr_Select_Christian(ChristMemberFilter.None);
        }
        /// <summary>
        /// Loads dtChrist for the given mode. DetailFilter builds cm_List_Filter from the controls
        /// in this order: text, combos, birth-date range (A and optional converted B) when its
        /// panel is enabled, then month-day ranges when the checkbox is ticked. It then clears
        /// dtChrist and runs one query. A validation failure returns early, leaving the previous
        /// rows and count on screen. Other exceptions are shown in a message box, and the result
        /// count is written at the end.
        /// </summary>
        private void mUsr_Select_Christian(ChristMemberFilter searchMode) {
            // 전체선택 여부
            this.bol_grid_Check_All = false;
            this.christSearchFilterMode = searchMode;

            string str_SearchString = this.textEdit_ChristSearch_Filter.Text.Trim();

            try {
                // 성도조회 모드에 따른 변경.
                switch (searchMode) {
                    case ChristMemberFilter.None:
                        App.dbCmdHelper.fChristMemberSelect(ds_ucms, searchMode, null, false, false, 0, 0, null, null, null);
                        break;
                    case ChristMemberFilter.DetailFilter:
                        //검색의 파라매터를 초기화.
                        cm_List_Filter.Data_Clear_ALL();

                        //프로그램 실행시 잡해놓은 일시의 재사용을 위해 FROM DB의 일시를 다시 셋팅
                        DateTime dt_ToDay = App.dbCmdHelper.get_ToDay();
                        // dt_ToDay is reused below as the fallback month and day, and the current
                        // year, when the converted month-day range is built.
                        App.appDateTimeNowInit = dt_ToDay;

                        //가변 검색에서 검색어가 있는경우.
                        if (!string.IsNullOrWhiteSpace(textEdit_ChristSearch_Filter.Text.Trim().Replace("'", ""))) {
                            cm_List_Filter.ar_VarietySearch = textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");
                        }

                        // SelectedIndex > 0 skips the header row. The value added is the display
                        // text CD_TEXT, not a code. If SelectedItem is not a DataRowView, the cast
                        // throws and the outer catch reports it.
                        if (comboBox_Search_CM_GRADE.SelectedIndex > 0 && !string.IsNullOrWhiteSpace(comboBox_Search_CM_GRADE.ToString()) && !string.IsNullOrWhiteSpace(((DataRowView)comboBox_Search_CM_GRADE.SelectedItem)["CD_TEXT"].ToString()) )
                        {
                            cm_List_Filter.ar_CM_GRADE.Add(((DataRowView)comboBox_Search_CM_GRADE.SelectedItem)["CD_TEXT"].ToString());
                        }
                        if (combobox_Search_CM_DUTY.SelectedIndex > 0 && !string.IsNullOrWhiteSpace(combobox_Search_CM_DUTY.ToString()) && !string.IsNullOrWhiteSpace(((DataRowView)combobox_Search_CM_DUTY.SelectedItem)["CD_TEXT"].ToString()))
                        {
                            cm_List_Filter.ar_CM_DUTY.Add(((DataRowView)combobox_Search_CM_DUTY.SelectedItem)["CD_TEXT"].ToString());
                        }
                        if (comboBox_Search_CM_GENDER.SelectedIndex > 0 && !string.IsNullOrWhiteSpace(comboBox_Search_CM_GENDER.ToString()) && !string.IsNullOrWhiteSpace(((DataRowView)comboBox_Search_CM_GENDER.SelectedItem)["CD_TEXT"].ToString()))
                        {
                            cm_List_Filter.ar_CM_GENDER.Add(((DataRowView)comboBox_Search_CM_GENDER.SelectedItem)["CD_TEXT"].ToString());
                        }
                        if (combobox_Search_CM_TYPE.SelectedIndex > 0 && !string.IsNullOrWhiteSpace(combobox_Search_CM_TYPE.ToString()) && !string.IsNullOrWhiteSpace(((DataRowView)combobox_Search_CM_TYPE.SelectedItem)["CD_TEXT"].ToString()))
                        {
                            cm_List_Filter.ar_CM_TYPE.Add(((DataRowView)combobox_Search_CM_TYPE.SelectedItem)["CD_TEXT"].ToString());
                        }
                        if (comboBox_Search_CM_TYPE_SUB.SelectedIndex > 0 && !string.IsNullOrWhiteSpace(comboBox_Search_CM_TYPE_SUB.ToString()) && !string.IsNullOrWhiteSpace(((DataRowView)comboBox_Search_CM_TYPE_SUB.SelectedItem)["CD_TEXT"].ToString()))
                        {
                            cm_List_Filter.ar_CM_TYPE_SUB.Add(((DataRowView)comboBox_Search_CM_TYPE_SUB.SelectedItem)["CD_TEXT"].ToString());
                        }

                        //생일검색
                        if (this.stackPanel_Search_Bday.IsEnabled) {
                            string str_Bday_Type = "";
                            if (this.comboBoxEdit_Bday_Type.SelectedItem != null) {
                                DataRowView dr = this.comboBoxEdit_Bday_Type.SelectedItem as DataRowView;
                                // str_Bday_Type stays empty when nothing is selected or the code
                                // is null, DBNull or blank. Empty selects the combined
                                // solar-plus-converted mode below.
                                if (dr["CD_CODE"] != null && dr["CD_CODE"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CD_CODE"].ToString())) {
                                    str_Bday_Type = dr["CD_CODE"].ToString();
                                }
                            }

                            cm_List_Filter.is_Bday_A_Search = false;
                            cm_List_Filter.is_Bday_B_Search = false;
                            // Removing hyphens turns "yyyy-MM-dd" into an 8-character "yyyyMMdd".
                            // Any other length means that end is ignored without a message.
                            string str_BDay_Start = this.textEdit_Search_Brithday_S.Text.Trim().Replace("-", "");
                            string str_BDay_End = this.textEdit_Search_Brithday_E.Text.Trim().Replace("-", "");
                            string str_KDay_Start = "";
                            string str_KDay_End = "";
                            int int_BDay_Start = 0;
                            int int_BDay_End = 0;
                            int int_KDay_Start = 0;
                            int int_KDay_End = 0;
                            if (str_BDay_Start.Length == 8) {
                                // Rejects 8-character values that are not digits or that start
                                // with 0. For example, "01234567" parses to 1234567, which is
                                // below 10000000, so it is refused.
                                if (!int.TryParse(str_BDay_Start, out int_BDay_Start) || int_BDay_Start < 10000000) {
                                    System.Windows.MessageBox.Show("생년월일 날짜가 잘못되었습니다.");
                                    this.textEdit_Search_Brithday_S.Focus();
                                    return;
                                }
                                // BT10020 values are passed on after the numeric check only. Other
                                // modes must also parse as a DateTime from the original hyphenated
                                // text.
                                if (str_Bday_Type != "BT10020") {
                                    //날짜값 유효성 검사
                                    DateTime dt_temp_s = DateTime.Now;
                                    if (!DateTime.TryParse(this.textEdit_Search_Brithday_S.Text.Trim(), out dt_temp_s)) {
                                        System.Windows.MessageBox.Show("생년월일 날짜가 잘못되었습니다.");
                                        this.textEdit_Search_Brithday_S.Focus();
                                        return;
                                    }
                                    //음력날짜 계산
                                    if (str_Bday_Type == "") {  //음력 포함 검색일때
                                        try {
                                            str_KDay_Start = CommUtility.fConvertLunaToKorea_YearMonthDay(dt_temp_s);
                                            int_KDay_Start = int.Parse(str_KDay_Start);
                                        } catch {
                                            System.Windows.MessageBox.Show("입력하신 날짜가 잘못되었습니다. 정확한 양력일을 입력하여 주세요.");
                                            return;
                                        }
                                    }
                                }
                            }
                            // The end bound goes through the same checks as the start bound, and
                            // its failures refocus the end box.
                            if (str_BDay_End.Length == 8) {
                                if (!int.TryParse(str_BDay_End, out int_BDay_End) || int_BDay_End < 10000000) {
                                    System.Windows.MessageBox.Show("생년월일 날짜가 잘못되었습니다.");
                                    this.textEdit_Search_Brithday_E.Focus();
                                    return;
                                }
                                if (str_Bday_Type != "BT10020") {
                                    //날짜값 유효성 검사
                                    DateTime dt_temp_e = DateTime.Now;
                                    if (!DateTime.TryParse(this.textEdit_Search_Brithday_E.Text.Trim(), out dt_temp_e)) {
                                        System.Windows.MessageBox.Show("생년월일 날짜가 잘못되었습니다.");
                                        this.textEdit_Search_Brithday_E.Focus();
                                        return;
                                    }
                                    //음력날짜 계산
                                    if (str_Bday_Type == "") {  //음력 포함 검색일때
                                        try {
                                            str_KDay_End = CommUtility.fConvertLunaToKorea_YearMonthDay(dt_temp_e);
                                            int_KDay_End = int.Parse(str_KDay_End);
                                        } catch {
                                            System.Windows.MessageBox.Show("입력하신 날짜가 잘못되었습니다. 정확한 양력일을 입력하여 주세요.");
                                            return;
                                        }
                                    }
                                }
                            }

                            // Range A is active when at least one end was entered. The type is
                            // BT10020 in that mode and BT10010 in every other mode.
                            if (str_BDay_Start.Length == 8 || str_BDay_End.Length == 8) {
                                cm_List_Filter.is_Bday_A_Search = true;
                                if (str_Bday_Type == "BT10020") {
                                    cm_List_Filter.st_Bday_A_Type = "BT10020";
                                } else {
                                    cm_List_Filter.st_Bday_A_Type = "BT10010";
                                }

                                // An end that was not entered is left as Data_Clear_ALL left it.
                                if (!string.IsNullOrWhiteSpace(str_BDay_Start)) {
                                    cm_List_Filter.st_Bday_A_Start = str_BDay_Start;
                                }
                                if (!string.IsNullOrWhiteSpace(str_BDay_End)) {
                                    cm_List_Filter.st_Bday_A_End = str_BDay_End;
                                }

                                // Null only when neither end parsed. A start greater than the end
                                // gives " or ", otherwise " and ". If only the start is entered,
                                // the end stays 0, so start > 0 picks " or ". If only the end is
                                // entered, 0 ≤ end picks " and ".
                                if (int_BDay_Start < 1 && int_BDay_End < 1) {
                                    cm_List_Filter.st_Bday_A_AndOr = null;
                                } else if (int_BDay_Start > int_BDay_End) {
                                    cm_List_Filter.st_Bday_A_AndOr = " or ";
                                } else {
                                    cm_List_Filter.st_Bday_A_AndOr = " and ";
                                }
                            }

                            //음력추가 검색 : 
                            if (str_Bday_Type == "" && cm_List_Filter.is_Bday_A_Search) {
                                cm_List_Filter.is_Bday_B_Search = true;
                                cm_List_Filter.st_Bday_B_Type = "BT10020";

                                if (!string.IsNullOrWhiteSpace(str_KDay_Start)) {
                                    cm_List_Filter.st_Bday_B_Start = str_KDay_Start;
                                }
                                if (!string.IsNullOrWhiteSpace(str_KDay_End)) {
                                    cm_List_Filter.st_Bday_B_End = str_KDay_End;
                                }

                                if (int_KDay_Start < 1 && int_KDay_End < 1) {
                                    cm_List_Filter.st_Bday_B_AndOr = null;
                                } else if (int_KDay_Start > int_KDay_End) {
                                    cm_List_Filter.st_Bday_B_AndOr = " or ";
                                } else {
                                    cm_List_Filter.st_Bday_B_AndOr = " and ";
                                }
                            }
                        }
                        //생일검색 끝




                        //steady : 생일검색
                        if (this.checkBox_BirthDay_IsSelect.IsChecked == true) {
                            cm_List_Filter.st_A_Birthday_Type = null;
                            cm_List_Filter.date_A_Birthday_AndOr = null;
                            cm_List_Filter.date_A_Birthday_Start = null;
                            cm_List_Filter.date_A_Birthday_End = null;
                            cm_List_Filter.st_B_Birthday_Type = null;
                            cm_List_Filter.date_B_Birthday_AndOr = null;
                            cm_List_Filter.date_B_Birthday_Start = null;
                            cm_List_Filter.date_B_Birthday_End = null;

                            // Removing the hyphen from "MM-dd" leaves "MMdd", which is compared as
                            // an integer below.
                            if (this.textEdit_Search_Bday_S.EditValue != null && !string.IsNullOrWhiteSpace(this.textEdit_Search_Bday_S.EditValue.ToString().Trim().Replace("-", ""))) {
                                cm_List_Filter.date_A_Birthday_Start = this.textEdit_Search_Bday_S.EditValue.ToString().Trim().Replace("-", "");
                            }
                            if (this.textEdit_Search_Bday_E.EditValue != null && !string.IsNullOrWhiteSpace(this.textEdit_Search_Bday_E.EditValue.ToString().Trim().Replace("-", ""))) {
                                cm_List_Filter.date_A_Birthday_End = this.textEdit_Search_Bday_E.EditValue.ToString().Trim().Replace("-", "");
                            }
                            // If only one box has a value, the other copies it, so the range
                            // covers that single month-day. If both are empty, both stay null and
                            // range A is not set.
                            if (cm_List_Filter.date_A_Birthday_Start == null || cm_List_Filter.date_A_Birthday_End == null) {
                                if (cm_List_Filter.date_A_Birthday_Start == null) {
                                    cm_List_Filter.date_A_Birthday_Start = cm_List_Filter.date_A_Birthday_End;
                                }
                                if (cm_List_Filter.date_A_Birthday_End == null) {
                                    cm_List_Filter.date_A_Birthday_End = cm_List_Filter.date_A_Birthday_Start;
                                }
                            }


                            if (!string.IsNullOrWhiteSpace(cm_List_Filter.date_A_Birthday_Start) && !string.IsNullOrWhiteSpace(cm_List_Filter.date_A_Birthday_End)) {
                                cm_List_Filter.is_A_Birthday_Search = true;

                                // The type comes from radioButton_M_M's CommandParameter when that
                                // button is checked. Otherwise it comes from radioButton_M_Y's,
                                // which also applies when radioButton_M_C is the checked one.
                                if (this.radioButton_M_M.IsChecked == true) {
                                    cm_List_Filter.st_A_Birthday_Type = this.radioButton_M_M.CommandParameter.ToString();
                                } else {
                                    cm_List_Filter.st_A_Birthday_Type = this.radioButton_M_Y.CommandParameter.ToString();
                                }

                                // int.Parse drops leading zeros, so "0131" becomes 131. A start
                                // later in the year than the end gives the larger number and " or
                                // ", which matches a range that crosses the year end. A
                                // non-numeric value throws and is reported by the outer catch.
                                int baseday = int.Parse(cm_List_Filter.date_A_Birthday_Start);
                                int endday = int.Parse(cm_List_Filter.date_A_Birthday_End);
                                if (baseday > endday) {
                                    cm_List_Filter.date_A_Birthday_AndOr = " or ";
                                } else {
                                    cm_List_Filter.date_A_Birthday_AndOr = " and ";
                                }
                            }

                            // radioButton_M_C builds range B by converting the same month-day
                            // boxes. Each value is split on '-', so a value without a hyphen has
                            // no second element, throws, and shows the date message.
                            if (this.radioButton_M_C.IsChecked == true) {

                                if (this.textEdit_Search_Bday_S.EditValue != null && !string.IsNullOrWhiteSpace(this.textEdit_Search_Bday_S.EditValue.ToString().Trim().Replace("-", ""))) {
                                    try {
                                        string[] arBunchMD = this.textEdit_Search_Bday_S.EditValue.ToString().Trim().Split('-');
                                        int intM = int.Parse(arBunchMD[0]);
                                        int intD = int.Parse(arBunchMD[1]);
                                        // An out-of-range start month falls back to today's month,
                                        // and a day below 1 falls back to today's day. A day past
                                        // the month's end still makes the DateTime constructor
                                        // throw, which is caught below.
                                        if (intM > 12 || intM < 1) intM = dt_ToDay.Month;
                                        if (intD < 1) intD = dt_ToDay.Day;
                                        DateTime dt_S = new DateTime(dt_ToDay.Year, intM, intD);

                                        cm_List_Filter.date_B_Birthday_Start = CommUtility.fConvertLunaToKorea_MonthDay(dt_S);
                                    } catch {
                                        System.Windows.MessageBox.Show("입력하신 날짜가 잘못되었습니다. 정확한 양력일을 입력하여 주세요.");
                                        return;
                                    }
                                }
                                if (this.textEdit_Search_Bday_E.EditValue != null && !string.IsNullOrWhiteSpace(this.textEdit_Search_Bday_E.EditValue.ToString().Trim().Replace("-", ""))) {
                                    try {
                                        string[] arBunchMD = this.textEdit_Search_Bday_E.EditValue.ToString().Trim().Split('-');
                                        int intM = int.Parse(arBunchMD[0]);
                                        int intD = int.Parse(arBunchMD[1]);
                                        // An out-of-range end month becomes 12. The day is clamped
                                        // to the month's last day, found as the first of the month
                                        // plus one month minus one day. For example, month 2 with
                                        // day 31 in a non-leap year becomes 28. A day of 0 still
                                        // throws and is caught.
                                        if (intM > 12 || intM < 1) intM = 12;
                                        DateTime dt_temp = new DateTime(dt_ToDay.Year, intM, 1).AddMonths(1).AddDays(-1);
                                        if (intD > dt_temp.Day) intD = dt_temp.Day;
                                        DateTime dt_E = new DateTime(dt_ToDay.Year, intM, intD);
                                        cm_List_Filter.date_B_Birthday_End = CommUtility.fConvertLunaToKorea_MonthDay(dt_E);
                                    } catch {
                                        System.Windows.MessageBox.Show("입력하신 날짜가 잘못되었습니다. 정확한 양력일을 입력하여 주세요.");
                                        return;
                                    }
                                }

                                // Range B is active only when both converted bounds exist. Its
                                // type always comes from radioButton_M_M's parameter, and it uses
                                // the same " or "/" and " rule as range A.
                                if (!string.IsNullOrWhiteSpace(cm_List_Filter.date_B_Birthday_Start) && !string.IsNullOrWhiteSpace(cm_List_Filter.date_B_Birthday_End)) {
                                    cm_List_Filter.is_B_Birthday_Search = true;

                                    cm_List_Filter.st_B_Birthday_Type = this.radioButton_M_M.CommandParameter.ToString();

                                    int baseday = int.Parse(cm_List_Filter.date_B_Birthday_Start);
                                    int endday = int.Parse(cm_List_Filter.date_B_Birthday_End);
                                    if (baseday > endday) {
                                        cm_List_Filter.date_B_Birthday_AndOr = " or ";
                                    } else {
                                        cm_List_Filter.date_B_Birthday_AndOr = " and ";
                                    }
                                }
                            }
                        }

                        // Cleared before the query so the new results replace the old rows instead
                        // of being added to them.
                        this.dtChrist.Clear();
                        // 검색에 성공하면 테이블 인스턴스dtChrist, 화면 리스트 표시: 
                        App.dbCmdHelper.fChristMemberSelect(ds_ucms, searchMode, null, false, false, 0, 0, null, null, cm_List_Filter);

                        break;
                    default:
                        // Only None and DetailFilter are handled; any other mode gets this prompt
                        // and no query.
                        System.Windows.MessageBox.Show("검색할 조건을 선택하여 주세요");
                        break;
                }
            } catch (Exception ex) {
                // Includes the inner exception's message when there is one, because helper
                // failures often wrap the useful detail.
                System.Windows.MessageBox.Show(ex.Message + "\n" + (ex.InnerException != null ? ex.InnerException.Message : ""));
            }
            if (dtChrist != null) {
                // The count is taken from dtChrist after either branch, formatted with thousands
                // separators.
                textBlock_Search_Christ_Cnt.Text = dtChrist.Rows.Count.ToString("###,##0");
            }
        }
        /// <summary>
        /// Opens the edit page for the selected row. It needs a selected row with a non-blank
        /// CM_SEQ. It passes the shared dtChrist and the row itself, so the detail page works on
        /// the same table the grid shows. The control is disabled while the page is created and
        /// re-enabled in finally, even if navigation throws.
        /// </summary>
        private void mUser_OpenPop_Christ_Mody() {
            if (christList_GridControl.SelectedItem == null) return;
            // ItemsSource is a DataView, so the selected item is a DataRowView whose Row is the
            // bound DataRow.
            DataRow dr = (christList_GridControl.SelectedItem as DataRowView).Row;
            if (string.IsNullOrWhiteSpace(dr["CM_SEQ"].ToString())) return;


            this.IsEnabled = false;
            try {
                ChristianDetailPage CD = new ChristianDetailPage();

                // The cast to long? unboxes CM_SEQ, which needs the column to hold a long. Any
                // other stored type throws here.
                CD.ChristianDetail_Init(EmPageActMove.Mody, (long?)dr["CM_SEQ"], dtChrist, dr);

                this.navFrame.Navigate(CD);
                // obj_Parent is set after Navigate and before button_Show, so the page knows its
                // hosting frame when it is shown.
                CD.obj_Parent = this.navFrame;
                CD.button_Show(null, null);

            } finally {
                this.IsEnabled = true;
            }
        }
        private void mUser_OpenPop_Christ_Insert() {
            this.IsEnabled = false;
            try {
                ChristianDetailPage CD = new ChristianDetailPage();

                // Insert mode passes no key and no row, only the shared table.
                CD.ChristianDetail_Init(EmPageActMove.Insert, null, dtChrist, null);

                this.navFrame.Navigate(CD);
                CD.obj_Parent = this.navFrame;
                CD.button_Show(null, null);

            } finally {
                this.IsEnabled = true;
            }
        }
        /// <summary>
        /// Fills the weekly summary counters. It counts new registrations and attendance for the
        /// current week range, then sums this week's offerings through
        /// mUser_Summary_Date_Import_Select. Helper exceptions are not caught here.
        /// </summary>
        private void mUser_Summary_Select() {

            //성도등록 정보
            string[] ar_str = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            string str_month_Or_day_Start = ar_str[0].Substring(5, 5).Replace("-", "");
            string str_month_Or_day_End = ar_str[1].Substring(5, 5).Replace("-", "");

            //금주 신규 
            int int_Registed_Count = App.dbCmdHelper.mChrist_Count_Registed_DateFrom(ar_str[0], ar_str[1]);
            this.textBlock_ToWeek_New.Text = int_Registed_Count.ToString("#,##0");

            //출석
            int[] tryCount = App.dbCmdHelper.mChrist_Count_Attend_DateFrom(ar_str[0], ar_str[1]);
            // The helper returns an array; only its first element is shown as the weekly
            // attendance figure.
            this.textBlock_ToWeek_Attended.Text = tryCount[0].ToString("#,##0");


            // Each object is created once on first use and then reused by later refreshes.
            if (dsUcms == null) dsUcms = new ChurchManager.Library.DsUCMS();
            if (dsChartSummary == null) dsChartSummary = new ChurchManager.Library.DsChartControl();
            if (dtChartSummary_Incom == null) dtChartSummary_Incom = dsChartSummary.Tables["FinanceIncome_AccountOfYear"];

            // The database date is refreshed and the week range recomputed before the offering
            // sum, so it uses the latest date.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();                     //일자 조회
            decimal dec_Sum = 0.00M;

            //금주금액(휘계) 
            ar_str = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
            dec_Sum = mUser_Summary_Date_Import_Select("in", dtChartSummary_Incom, ar_str[0], ar_str[1]);
            this.textBlock_ToWeek_Offering.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dec_Sum);
        }
        /// <summary>
        /// Clears dt, fills it through the income helper for "in" or the expenditure helper for
        /// "out", and reads TOT_AMOUNT_SUM from the first row. Any other value of inout, an empty
        /// result or a blank sum gives 0. A non-numeric sum makes decimal.Parse throw to the
        /// caller.
        /// </summary>
        private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, string dayStart, string dayEnd) {
            dt.Clear();
            decimal dec_Sum = 0.00M;
            switch (inout) {
                case "in":
                    App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, ImportType.Offering, null, dayStart, dayEnd, null);
                    break;
                case "out":
                    App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);
                    break;
            }
            if (dt.Rows.Count > 0 && !string.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString())) {
                dec_Sum = decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
            }
            return dec_Sum;
        }
        
        #endregion
        #region 3. 이벤트 처리기: Gate웨이 함수, 루틴 처리 함수

        /// <summary>
        /// 'Grid 전체선택' 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_GridList_AllCheck_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Toggles every row of the underlying table, including rows hidden by the view. The
            // new state is the opposite of the first row's. For example, rows [true, false, true]
            // all become false. A DBNull in the first row makes the bool cast throw.
            if (this.objGridControl.ItemsSource == null) return;

            DataTable dt = (this.objGridControl.ItemsSource as DataView).Table;
            if (dt.Rows.Count < 1) return;

            // 전체선택이 true인경우 - Checked가 true의 경우 나머지 항목은 전체 false로 처리한다.
            if ((bool)dt.Rows[0][this.str_Grid_Checked_FieldName])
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
        private void christList_TableView_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e) {
            // Delete is enabled only while the grid has a focused row.
            if (objGridControl.GetFocusedRow() == null) {
                this.button_Delete.IsEnabled = false;
                return;
            }
            this.button_Delete.IsEnabled = true;
        }
        /// <summary>
        /// 체크한 성도 삭제
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_DefaultTop_Christ_Delete_Click(object sender, System.Windows.RoutedEventArgs e) {

            // 체크항목 존재여부를 확인
            bool dataPass = false;
            foreach (DataRowView drv in dtChrist.DefaultView) {
                // Null and DBNull are checked before the bool cast, so rows with no check value
                // count as unchecked.
                if (drv[str_Grid_Checked_FieldName] != null && drv[str_Grid_Checked_FieldName] != System.DBNull.Value && (bool)drv[str_Grid_Checked_FieldName]) {
                    dataPass = true;
                    break;
                }
            }
            if (!dataPass) {
                System.Windows.MessageBox.Show("삭제할 항목을 선택하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // The default button is No, so pressing Enter on this prompt cancels the deletion.
            System.Windows.MessageBoxResult delConfirm = System.Windows.MessageBox.Show("삭제하신 성도 데이터는 복구할수 없습니다.\n" +
                                                                                        "또한 헌금,심방,출결등 이전에 입력하신 데이터도 같이 삭제됩니다.\n\n" +
                                                                                        "정말 삭제하시겠습니까?", "", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No);
            if (delConfirm != System.Windows.MessageBoxResult.Yes) return; 

            //삭제 확인절차는 화면삭제에서 컨펌 처리.
            try {

                foreach (DataRowView drv in dtChrist.DefaultView) {
                    if (drv[str_Grid_Checked_FieldName] != null && drv[str_Grid_Checked_FieldName] != System.DBNull.Value && (bool)drv[str_Grid_Checked_FieldName]) {
                        // The cast unboxes CM_SEQ and needs the column to hold a long.
                        long dec_CM_SEQ = (long)drv["CM_SEQ"];

                        System.Collections.Generic.List<bool> li_isInserted;
                        System.Collections.Generic.List<long> li_Cnt;

                        // The helper returns two lists. Element 0 is a List<bool> of presence
                        // flags and element 1 is a List<long> of counts, and both are read at
                        // indexes 0 to 4.
                        System.Collections.Generic.List<object> lis_Rt = App.dbCmdHelper.fChristMember_IsInserted_Data(dec_CM_SEQ);

                        li_isInserted = (System.Collections.Generic.List<bool>)lis_Rt[0];
                        li_Cnt = (System.Collections.Generic.List<long>)lis_Rt[1];

                        if (!li_isInserted[0]) {
                            // The message inserts argument {1}, the member's CM_NAME. Answering No
                            // ends the whole loop, not just this member.
                            System.Windows.MessageBoxResult delConfirm_nodata = System.Windows.MessageBox.Show(string.Format("성도: {1}의 데이터가 없습니다.\n계속 하시겠습니까?", drv["CM_SEQ"].ToString(), drv["CM_NAME"].ToString()), "", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No);
                            if (delConfirm_nodata == System.Windows.MessageBoxResult.No) break;
                        }

                        // 자료 건수 체크
                        string str_childStatus = "";
                        // Each related data set that is present adds one line with its count,
                        // formatted as "#,0". An empty result means no extra prompt.
                        if (li_isInserted[1]) str_childStatus = str_childStatus + "헌금(수입): " + li_Cnt[1].ToString("#,0") + "건\n";
                        if (li_isInserted[2]) str_childStatus = str_childStatus + "심방(대상자): " + li_Cnt[2].ToString("#,0") + "건\n";
                        if (li_isInserted[3]) str_childStatus = str_childStatus + "심방(교역자): " + li_Cnt[3].ToString("#,0") + "건\n";
                        if (li_isInserted[4]) str_childStatus = str_childStatus + "출석: " + li_Cnt[4].ToString("#,0") + "건\n";
                                                
                        if (str_childStatus.Length > 0) {
                            System.Windows.MessageBoxResult delConfirm_Finance = System.Windows.MessageBox.Show("추가 데이터가 등록된 성도입니다. 삭제하시겠습니까?\n\n성도: " + drv["CM_NAME"].ToString() + "\n" + str_childStatus, "", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.No);
                            // No skips only this member, Cancel stops all remaining deletions, and
                            // Yes continues to the delete.
                            if (delConfirm_Finance == System.Windows.MessageBoxResult.No) continue;

                            if (delConfirm_Finance == System.Windows.MessageBoxResult.Cancel) break;
                        }


                        // 인적사항, 종별, 직책, 헌금 데이터 삭제
                        int int_cnt = -1;
                        int_cnt = App.dbCmdHelper.fChristMemberDelete(dec_CM_SEQ);
                        // A result below 1 means nothing was deleted. The user is told and the
                        // loop stops, so later checked members are left untouched.
                        if (int_cnt < 1) {
                            System.Windows.MessageBox.Show(string.Format("성도: {0}의 데이터를 삭제하지 못하였습니다.\n재조회 후 다시 시도하여 주세요.", drv["CM_NAME"].ToString()), "[ERROR]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                            break;
                        }

                        // 프젝트의 공유 데이터 인스턴스에서 GridView 에 바인딩 된 DataRow 를 삭제하여 표시를 지운다.
                        dtChrist.Rows.Remove(drv.Row);
                    }
                }
            } catch (Exception ex) {
                System.Windows.MessageBox.Show("성도 삭제에 실패하였습니다. 화면을 종료후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }
        /// <summary>
        /// 엑셀을 만듦
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void button_Default_Excel_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Exports what christList_TableView shows to the file chosen in the save dialog;
            // closing or cancelling the dialog returns without exporting.
            SaveFileDialog sf = new SaveFileDialog();
            sf.FileName = "NewExcel";
            sf.DefaultExt = ".xls";
            bool? filesave = sf.ShowDialog();
            if (filesave != true) return;
            string filename = @"C:\save001";                
            if (filesave == true) {                     //File Save에서 OK 또는 Save 버튼을 눌렀을 때만
                filename = sf.FileName;                 //파일 전체이름 (FullName=전체 경로+파일이름)
            }

            XlsExportOptions options = new XlsExportOptions();
            // TextExportMode.Text writes each cell's displayed text instead of its typed value.
            options.TextExportMode = TextExportMode.Text;
            this.christList_TableView.ExportToXls(filename, options);
        }
        /// <summary>
        /// 성도선택 검색
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Christinfo_Search_Click(object sender, System.Windows.RoutedEventArgs e) {
            // The search is queued at ApplicationIdle, so it runs after the dispatcher has done
            // higher-priority work such as input and rendering. The handler returns at once.
            // Several other methods call this with null arguments to trigger the same deferred
            // search.
            this.Dispatcher.BeginInvoke(new ThreadStart(() => { mUsr_Select_Christian(ChristMemberFilter.DetailFilter); }), DispatcherPriority.ApplicationIdle);
        }
        /// <summary>
        /// 성도선택 검색초기화
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Clear_Click(object sender, System.Windows.RoutedEventArgs e) {
            m_Init_Search_Default();
        }
        /// <summary>
        /// 생일검색 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Bday_Search_Click(object sender, System.Windows.RoutedEventArgs e) {
            // After the reset, ticking the box raises its Checked handler, which enables the
            // month-day panels. The reset has just set the start box to the current week's start,
            // and the range is computed from that month-day.
            m_Init_Search_Default();
            this.checkBox_BirthDay_IsSelect.IsChecked = true;
            m_Search_birthday_MonthDay("ToWeek", true);
        }
        private void button_Bday_ToMonth_Search_Click(object sender, System.Windows.RoutedEventArgs e) {
            m_Init_Search_Default();
            this.checkBox_BirthDay_IsSelect.IsChecked = true;
            m_Search_birthday_MonthDay("ToMonth", true);
        }
        private void button_Bday_ToDay_Search_Click(object sender, System.Windows.RoutedEventArgs e) {
            m_Init_Search_Default();
            this.checkBox_BirthDay_IsSelect.IsChecked = true;
            m_Search_birthday_MonthDay("ToDay", true);
        }
        private void textEdit_ChristSearch_Filter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            var dtedit = sender as DevExpress.Xpf.Editors.TextEdit;
            // Enter runs the detail search, and Escape clears the text and keeps focus in the box.
            if (e.Key == System.Windows.Input.Key.Return) {
                button_Christinfo_Search_Click(null, null);
                return;
            } else if (e.Key == System.Windows.Input.Key.Escape) {
                dtedit.Text = "";
                dtedit.Focus();
            }
        }
        private void comboBox_christList_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            if (e.Key == System.Windows.Input.Key.Return) {
                button_Christinfo_Search_Click(null, null);
                // Handled stays false, so the Enter key continues its routing to the combo after
                // the search is queued.
                e.Handled = false;
                return;
            }
        }
        /// <summary>
        /// Moves the birth-date range by the button's CommandParameter, counted from the start box.
        /// An empty start box is first filled with the database date as "yyyy-MM-dd". The search
        /// that follows uses the range only when stackPanel_Search_Bday is enabled.
        /// </summary>
        private void Button_Date_Change_Click(object sender, System.Windows.RoutedEventArgs e) {
            object argMonthDay = (sender as Button).CommandParameter;
            if (argMonthDay == null) return;

            if (string.IsNullOrWhiteSpace(this.textEdit_Search_Brithday_S.Text)) {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();                     //일자 조회
                this.textEdit_Search_Brithday_S.EditValue = App.appDateTimeNowInit.ToString("yyyy-MM-dd");
            }

            DateTime dt_Start;
            if (!DateTime.TryParse(this.textEdit_Search_Brithday_S.Text, out dt_Start)) {
                System.Windows.MessageBox.Show("생년월일 날짜가 잘못되었습니다.");
                this.textEdit_Search_Brithday_S.Focus();
                return;
            }
            string[] ar_days = CommUtility.fConvert_ToDayTo_XX(argMonthDay.ToString(), dt_Start);

            this.textEdit_Search_Brithday_S.EditValue = ar_days[0];
            this.textEdit_Search_Brithday_E.EditValue = ar_days[1];

            button_Christinfo_Search_Click(null, null);
        }

        private void Button_BdayM_Change_Click(object sender, System.Windows.RoutedEventArgs e) {
            // A button without a CommandParameter does nothing.
            object argMonthDay = (sender as Button).CommandParameter;
            if (argMonthDay == null) return;
            
            m_Search_birthday_MonthDay(argMonthDay.ToString(), true);
        }
        /// <summary>
        /// Sets both month-day boxes to the range that argCommand gives, based on the start box. If
        /// the start box is empty, both boxes first take today's "MM-dd". The start is parsed in
        /// the current year, so a month-day that does not exist in that year, such as "02-29"
        /// outside a leap year, fails with a message and changes nothing. The end box's previous
        /// value is always replaced.
        /// </summary>
        private void m_Search_birthday_MonthDay(string argCommand, bool argIsSearch) {
            if (string.IsNullOrWhiteSpace(this.textEdit_Search_Bday_S.Text)) {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();                     //일자 조회
                this.textEdit_Search_Bday_S.EditValue = App.appDateTimeNowInit.ToString("MM-dd"); ;
                this.textEdit_Search_Bday_E.EditValue = App.appDateTimeNowInit.ToString("MM-dd"); ;
            }

            DateTime dt_Start;
            if (!DateTime.TryParse(App.appDateTimeNowInit.ToString("yyyy-") + this.textEdit_Search_Bday_S.Text, out dt_Start)) {
                System.Windows.MessageBox.Show("입력하신 날짜가 잘못되었습니다. 정확한 양력일을 입력하여 주세요.");
                return;
            }
            string[] ar_days = CommUtility.fConvert_ToDayTo_XX(argCommand, dt_Start);

            // Substring(5, 5) keeps "MM-dd" from each "yyyy-MM-dd" bound.
            this.textEdit_Search_Bday_S.EditValue = ar_days[0].Substring(5, 5);
            this.textEdit_Search_Bday_E.EditValue = ar_days[1].Substring(5, 5);

            if (argIsSearch)
                button_Christinfo_Search_Click(null, null);
        }
        #endregion

        #region 4. 그리드 클릭시 화면 지정 페이지로 이동.
        /// <summary>
        ///  성도 수정 페이지로 이동합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void christList_TableView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Opens the edit page on a double-click, except when nothing is selected, when the
            // click is not over a column, or when it is on grdColumn_Checked. The last exception
            // lets check-box clicks toggle the selection without opening the page.
            if (christList_GridControl.SelectedItem == null) return;

            DevExpress.Xpf.Grid.TableView tableView = (DevExpress.Xpf.Grid.TableView)sender;
            tableView.GetRowHandleByMouseEventArgs(e);
            DevExpress.Xpf.Grid.ColumnBase columnBase = tableView.GetColumnByMouseEventArgs(e);
            if (columnBase == null) return;
            if (columnBase.Name == "grdColumn_Checked") return;
            e.Handled = false;
            // 수정 팝업
            mUser_OpenPop_Christ_Mody();
        }
        /// <summary>
        /// 엔터키로 성도 수정 페이지로 이동
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void christList_TableView_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            // Enter on a selected grid row opens the same edit page as a double-click.
            if (christList_GridControl.SelectedItem == null) return;
            if (e.Key == System.Windows.Input.Key.Return) {
                mUser_OpenPop_Christ_Mody();
                return;
            }
        }
        internal void button_Insert_Click(object sender, System.Windows.RoutedEventArgs e) {
            mUser_OpenPop_Christ_Insert();
        }
        private void button_ShowUpdate_Click(object sender, System.Windows.RoutedEventArgs e) {
            mUser_OpenPop_Christ_Mody();
        }
        private void checkBox_BirthDay_IsSelect_Checked(object sender, System.Windows.RoutedEventArgs e) {
            // The null-sender guard skips the panel changes when the handler is called without a
            // source control.
            if (sender == null) return;
            this.stackPanel_Search_Bday_Month.IsEnabled = true;
            this.stackPanel_Search_Bday_Month_Move.IsEnabled = true;
        }
        private void checkBox_BirthDay_IsSelect_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            if (sender == null) return;
            this.stackPanel_Search_Bday_Month.IsEnabled = false;
            this.stackPanel_Search_Bday_Month_Move.IsEnabled = false;
        }
        #endregion

        #region 5. 기타 이벤트


        /// <summary>
        /// Only a CommandParameter of "1104" navigates, through the main window's fn_Page_Navate;
        /// other values are ignored. A button without a parameter throws on ToString.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e) {
            string cp = ((Button)sender).CommandParameter.ToString();
            switch (cp) {
                case "1104":
                    App.Get_App_MainFrameWindow().fn_Page_Navate("1104");
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region "GRID 전체선택"
        /// <summary>
        /// Tracks the last state set by the check-all header. Each search resets it to false, so
        /// the first click checks all rows and the next clears them. A null value is treated as
        /// true before the toggle, which turns into clearing the rows.
        /// </summary>
        private bool? bol_grid_Check_All = false;
        private void button_grid_Check_Click(object sender, RoutedEventArgs e) {

            if (!this.bol_grid_Check_All.HasValue) this.bol_grid_Check_All = true;

            if (sender == null) return;
            // With an empty table the flag is forced to true, so the toggle leaves it false and
            // the loops touch nothing.
            if (dtChrist.Rows.Count < 1) this.bol_grid_Check_All = true;

            this.bol_grid_Check_All = (!this.bol_grid_Check_All);
            if (this.bol_grid_Check_All == true) {
                // The loop goes through the DefaultView, so only rows visible through the view
                // change. button_GridList_AllCheck_Click instead changes every row in the table.
                foreach (DataRowView dv in dtChrist.DefaultView) {
                    dv.Row["CM_GRID_CHECKED"] = true;
                }
            } else {
                foreach (DataRowView dv in dtChrist.DefaultView) {
                    dv.Row["CM_GRID_CHECKED"] = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Re-runs the full page initialisation with the control disabled, and finally re-enables
        /// it. The queued action is empty and does nothing. Initialisation creates a new dataset
        /// and rebinds the grid, so the current results and checked marks are cleared.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e) {
            try {
                this.IsEnabled = false;

                this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {

                }));
                this.m_Initialize_Class();
            } catch (System.Exception ex) {
                throw ex;
            } finally {
                this.IsEnabled = true;
            }
        }
        private void button_IsChristUpdate_Click(object sender, RoutedEventArgs e) {
            string cp = ((Button)sender).CommandParameter.ToString();
            // "ok" certifies the checked members; any other parameter clears their certification.
            if (cp == "ok") {
                proc_IsChristUpdate(true);
            } else {
                proc_IsChristUpdate(false);
            }
        }
        /// <summary>
        /// Sets or clears certification for every checked row in dtChrist, including rows hidden by
        /// the view. When certifying, it stops if any checked row lacks CM_CODE. It sends all codes
        /// in one helper call and, only if that succeeds, updates the rows on screen to match. The
        /// query is deferred, so Count and both loops each re-evaluate it. Field&lt;bool&gt; needs
        /// a non-null CM_GRID_CHECKED in every row.
        /// </summary>
        private void proc_IsChristUpdate(bool argIsChrist) {
            List<string> li_code = new List<string>();
            System.Collections.Generic.IEnumerable<System.Data.DataRow> query = from clist in dtChrist.AsEnumerable()
                                                                                where clist.Field<bool>("CM_GRID_CHECKED")
                                                                                select clist;
            if (query.Count() < 1) {
                System.Windows.MessageBox.Show("교인인증할 성도를 선택 하여 주세요.");
                return;
            }
            foreach (DataRow dr in query) {
                if (argIsChrist) {
                    // Only certification requires a CM_CODE. When cancelling, empty codes are
                    // added to the list unchanged.
                    if (string.IsNullOrEmpty(dr["CM_CODE"].ToString())) {
                        System.Windows.MessageBox.Show("교번이 없는 성도가 있습니다. 교번 등록후 진행하여 주세요.");
                        return;
                    }

                }
                li_code.Add(dr["CM_CODE"].ToString());
            }

            try {
                App.dbCmdHelper.fChristMember_IsChristUpdate(argIsChrist, li_code);

                // Rows are updated only after the database call returns, so a failed call leaves
                // the screen unchanged and skips the completion message.
                foreach (DataRow dr in query) {
                    dr["CM_ISCHRIST"] = argIsChrist;
                    if (argIsChrist) {
                        dr["CM_ISCHRIST_TXT"] = "인증";
                    } else {
                        // Cancelling certification clears the text column while CM_ISCHRIST is set
                        // to false.
                        dr["CM_ISCHRIST_TXT"] = "";
                    }
                }
            } catch (Exception ex) {
                System.Windows.MessageBox.Show("성도인증에 실패하였습니다. 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }
            if (argIsChrist) {
                System.Windows.MessageBox.Show("성도인증이 완료 되었습니다.", "", System.Windows.MessageBoxButton.OK);
            } else {
                System.Windows.MessageBox.Show("성도인증이 취소 되었습니다.", "", System.Windows.MessageBoxButton.OK);
            }   
        }

        #region 20170116-ok : 인쇄
        /// <summary>
        /// Prints for exactly one checked member; the button's Name decides which print window
        /// opens. It needs a non-empty list, a single row with CM_GRID_CHECKED true, and a
        /// non-blank CM_SEQ.
        /// </summary>
        private void button_Print_Click(object sender, RoutedEventArgs e) {
            if (dtChrist.Rows.Count < 1) {
                System.Windows.MessageBox.Show("출력할 성도를 선택하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }
            // DataTable.Select filters the whole table on the check column, so rows hidden by the
            // grid view still count toward the single selection.
            DataRow[] drs = dtChrist.Select("CM_GRID_CHECKED=true");    //체크건.
            if (drs == null) return;
            int drsCount = drs.Count();
            if (drsCount != 1) {
                System.Windows.MessageBox.Show("한명만 선택해 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }
            DataRow dr = drs[0];

            if (string.IsNullOrWhiteSpace(dr["CM_SEQ"].ToString())) {
                System.Windows.MessageBox.Show("잘못된 데이터 입니다.(고유번호).", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // 현재 시스템 달력상의 Now
            App.appDateTimeNowInit = DateTime.Now;

            switch ((sender as Button).Name) {
                case "button_Print_Baptism": {  //세례증서인쇄
                        PrintTemplate.PopPrint_Certificate_Baptism pop = new PrintTemplate.PopPrint_Certificate_Baptism();
                        if (dr != null) {
                            pop.textBlock_Number.Text = dr["CM_CODE"].ToString();                                                       //성도번호(교번)
                            if (dr["CM_NAME"] != null && dr["CM_NAME"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CM_NAME"].ToString())) {
                                pop.textBlock_Name.Text = dr["CM_NAME"].ToString();
                            }
                            if (dr["CM_BIRTHDAY"] != null && dr["CM_BIRTHDAY"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CM_BIRTHDAY"].ToString())) {
                                // Split on '-' fills year, month and day only as far as the parts
                                // exist. A value without hyphens puts the whole text in the year
                                // field.
                                string[] ar_Day = dr["CM_BIRTHDAY"].ToString().Split('-');
                                if (ar_Day.Length >= 1) pop.textBlock_Birth_Year.Text = ar_Day[0].ToString();
                                if (ar_Day.Length >= 2) pop.textBlock_Birth_Month.Text = ar_Day[1].ToString();
                                if (ar_Day.Length >= 3) pop.textBlock_Birth_Day.Text = ar_Day[2].ToString();
                            }
                            if (dr["CM_GRADE_DATE"] != null && dr["CM_GRADE_DATE"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CM_GRADE_DATE"].ToString())) {
                                // The (DateTime) cast needs CM_GRADE_DATE to hold a DateTime; any
                                // other stored type throws here.
                                pop.textBlock_Grade_Year.Text = ((DateTime)dr["CM_GRADE_DATE"]).Year.ToString();
                                pop.textBlock_Grade_Month.Text = ((DateTime)dr["CM_GRADE_DATE"]).Month.ToString();
                                pop.textBlock_Grade_Day.Text = ((DateTime)dr["CM_GRADE_DATE"]).Day.ToString();
                            }
                            pop.textBlock_Out_Year.Text = App.appDateTimeNowInit.Year.ToString();
                            pop.textBlock_Out_Month.Text = App.appDateTimeNowInit.Month.ToString();
                            pop.textBlock_Out_Day.Text = App.appDateTimeNowInit.Day.ToString();

                            if (dr["CM_GRADE_CHRIST"] != null && dr["CM_GRADE_CHRIST"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CM_GRADE_CHRIST"].ToString())) {
                                // The substring "교회" is removed from CM_GRADE_CHRIST before the
                                // text is shown in textBlock_Out_Pastor.
                                pop.textBlock_Out_Pastor.Text = dr["CM_GRADE_CHRIST"].ToString().Replace("교회", "");
                            }
                            if (dr["CM_GRADE_CHURCH"] != null && dr["CM_GRADE_CHURCH"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(dr["CM_GRADE_CHURCH"].ToString())) {
                                pop.textBlock_Out_Church.Text = dr["CM_GRADE_CHURCH"].ToString();
                            }
                        }
                        // ShowDialog blocks until the print window closes. The page stays disabled
                        // meanwhile and is re-enabled afterwards.
                        this.IsEnabled = false;
                        pop.ShowDialog();
                        this.IsEnabled = true;
                    }
                    break;
                case "button_Print_Offering": { //헌금확인서
                        long int_temp = 0;
                        // A CM_SEQ that does not parse as a long means no window is opened and no
                        // message is shown.
                        if (long.TryParse(dr["CM_SEQ"].ToString(), out int_temp)) {
                            ChurchManager.ViewWindow.PrintTemplate.PopChristian_OfferingCertificate_Print pop = new ChurchManager.ViewWindow.PrintTemplate.PopChristian_OfferingCertificate_Print(int_temp);
                            pop.ShowDialog();
                        }
                    }
                    break;
                case "button_Print_ChristInfo": {//성도정보
                        long int_temp = 0;
                        if (long.TryParse(dr["CM_SEQ"].ToString(), out int_temp)) {
                            ChurchManager.ViewWindow.PrintTemplate.PopChristianPrint pop = new ChurchManager.ViewWindow.PrintTemplate.PopChristianPrint(int_temp);
                            pop.ShowDialog();
                            // This break leaves the switch right after the window closes. A CM_SEQ
                            // that does not parse skips the window and reaches the outer break.
                            break;
                        }
                    }
                    break;
            }
        }
        #endregion
    }

}
