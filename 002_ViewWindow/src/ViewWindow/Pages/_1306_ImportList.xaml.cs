using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;

using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;

using ChurchManager.Library;
using DevExpress.Xpf.Docking;
using Microsoft.Win32;
using DevExpress.Xpf.Editors;

// printer(Report) 관련
namespace ChurchManager.ViewWindow.Pages
{
    // ********************************************************
    // * 파  일  명 : _1306_ImportList.cs
    // * 설      명 : 전체 수입 내역 보기
    // * 이      력 : 2018-06-12 입력수입내역 
    // ********************************************************
    public partial class _1306_ImportList : UserControl
    {
        #region 공통변수.....
        /// <summary>
        /// Non-null only when the page is hosted by a parent; button_Close_Click casts it to
        /// NavigationFrame.
        /// </summary>
        object obj_Parent = null;
        DsUCMS ds_ucms;

        DataTable dtImport;
        GridControl objGridControl;
        GridViewBase objGridViewBase;

        DsChartControl dxr;
        DataTable dt2DChart;

        #endregion

        /// <summary>
        /// Stand-alone use: the close button is hidden, the border is removed, and the list loads
        /// at once.
        /// </summary>
        public _1306_ImportList()
        {
            InitializeComponent();

            // 닫기버튼
            button_Close.Visibility = Visibility.Collapsed;
            // 레이아웃 수정 
            border_Contents.BorderThickness = new Thickness(0.0, 0.0, 0.0, 0.0);
            grid_Contents.Margin = new Thickness(20.0, 0.0, 0.0, 0.0);

            // 클래스 초기화
            m_Initialize_Class();

        }

        /// <summary>
        /// The close button is shown only when a parent is given; otherwise it keeps its default
        /// visibility.
        /// </summary>
        public _1306_ImportList(object argParent)
        {
            InitializeComponent();

            if (argParent != null)
            {
                obj_Parent = argParent;
                //닫기버튼 활성화
                button_Close.Visibility = Visibility.Visible;
            }
            else
            {
                argParent = null;
            }

            // 폼 레이아웃 초기화
            m_Initialize_Class();
        }

        #region ### Init 초기화 Method #######################################################################

        #region 클래스 초기화
        /// <summary>
        /// 클래스 초기화
        /// </summary>
        private void m_Initialize_Class()
        {
            // 데이터 테이블 컬럼 형식 설정...
            TextditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            // 데이터 컨트롤 초기화
            m_Init_Data_Control();

            // Search 컨트롤 초기화
            m_Init_Control_Search();

            // 1. 헌금 내역을 불러온다.
            m_Import_Select();

            // 2. 통계 정보 계산하여 보여준다.
            mUser_Summary_Select();

            //검색 버튼에 포커스
            button_Search_List.Focus();
        }
        #endregion

        #region Set_Init[m_Init_Data_Control]
        /// <summary>
        /// Set_Init[m_Init_Data_Control]
        /// 데이터 컨트롤 초기화
        /// </summary>
        private void m_Init_Data_Control()
        {
            // A new dataset is built on every initialisation, so a refresh drops all earlier rows
            // and the grid is rebound below.
            ds_ucms = null;
            ds_ucms = new DsUCMS();
            // dtImport must belong to this same ds_ucms instance. m_Import_Select fills ds_ucms
            // but reads the row count from dtImport.
            dtImport = ds_ucms.Tables["FINANCE_IMPORT"];

            // The chart dataset is recreated too. mUser_Summary_Select fills dt2DChart, and the
            // list box binds to it.
            dxr = new DsChartControl();
            dt2DChart = dxr.Tables["FinanceIncome_AccountOfYear"];

            // On failure a message is shown and the method goes on. Any binding not yet done, such
            // as the account lookup, stays empty.
            try
            {
                //헌금내역 
                objGridControl = finance_Income_GridControl;
                objGridViewBase = finance_Income_TableView;
                objGridControl.ItemsSource = dtImport.DefaultView;

                //자금....
                DataTable dtCodeAccount;
                // Clone copies only the schema, so the tree select fills a fresh table and the
                // shared App table gets no rows added.
                dtCodeAccount = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();

                App.dbCmdHelper.mChristCode_TreeSelect(dtCodeAccount, false, true, false, 28);

                lookUpEdit_Search.ItemsSource = dtCodeAccount.DefaultView;

            }
            catch (Exception ex)
            {
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message,
                    "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }
        #endregion

        #region Set_Init[m_Init_Control_Search]
        /// <summary>
        /// Set_Init[m_Init_Control_Search]
        /// Search 컨트롤 초기화
        /// [오늘의 주]
        /// </summary>
        private void m_Init_Control_Search()
        {
            // Both date boxes start from the "ToDay" range: element 0 is the start and element 1
            // is the end.
            string[] strMondy = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);
            dateEdit_Search_S_IN_DATE.EditValue = strMondy[0];
            dateEdit_Search_E_IN_DATE.EditValue = strMondy[1];

            // Index -1 means no account is chosen, and m_Import_Select then sends no account
            // condition.
            lookUpEdit_Search.SelectedIndex = -1;
            textEdit_Search_In_memo.EditValue = null;
        }
        #endregion

        /// <summary>
        /// 수입 내역 불러오기
        /// </summary>
        private void m_Import_Select()
        {
            // 날짜 유휴성 체크
            if (string.IsNullOrWhiteSpace(dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
                // Both dates are required. Returning here leaves the grid holding the previous
                // result.
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateEdit_Search_S_IN_DATE.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(dateEdit_Search_E_IN_DATE.Text.Trim()))
            {
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateEdit_Search_E_IN_DATE.Focus();
                return;
            }
            
            // Only the date part is sent; formatting as yyyy-MM-dd drops the time of day.
            DateTime s_date = dateEdit_Search_S_IN_DATE.DateTime;
            DateTime e_date = dateEdit_Search_E_IN_DATE.DateTime;

            string s_todate = s_date.ToString("yyyy-MM-dd");
            string e_todate = e_date.ToString("yyyy-MM-dd");

            // A list stays null when its control gives no value, so that condition is passed as
            // null.
            ArrayList memberSeqs = null;
            ArrayList accountCodes = null;
            // An account is used only when an item is selected and the text is not blank, and at
            // most one CD_SEQ is sent.
            if (lookUpEdit_Search.SelectedIndex >= 0 &&  !string.IsNullOrWhiteSpace(lookUpEdit_Search.Text))
            {
                accountCodes = new ArrayList();
                
               DataRowView drv =  (DataRowView)lookUpEdit_Search.SelectedItem;
               accountCodes.Add(drv["CD_SEQ"]);
            }

            // The same type value is passed to the summary query, so the list and the totals cover
            // the same kind of entry.
            int fi_type = 734;

            //텍스트박스  메모
            ArrayList memo = null;
            // Blank memo text adds no condition. Otherwise one trimmed string is sent.
            if (!string.IsNullOrWhiteSpace(textEdit_Search_In_memo.Text))
            {
                memo = new ArrayList();
                memo.Add(textEdit_Search_In_memo.Text.Trim());
            }
            
            // The table is cleared before the fill so rows do not pile up across searches. The
            // count is shown with "#,##0", so 1234 rows read "1,234".
            try
            {
                // 리스트 바인딩....
                dtImport.Clear();
                App.dbCmdHelper.mFinance_Import_Select(ds_ucms, false, null, s_todate, e_todate, fi_type, null, null, null, null, null,
                    memberSeqs, null, null, accountCodes, null, null, null, null, memo);
                textBlock_ListCnt.Text = dtImport.Rows.Count.ToString("#,##0");
            }
            catch (Exception ex)
            {
                MessageBox.Show("수입 내역 불로오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message);
            }
        }

        /// <summary>
        /// 계정별 수입 건수 , 금액 표시
        /// </summary>
        private void mUser_Summary_Select()
        {
            // 계정별 수입 건수
            dt2DChart.Clear();
            // 날짜 체크
            DateTime s_date = dateEdit_Search_S_IN_DATE.DateTime;
            DateTime e_date = dateEdit_Search_E_IN_DATE.DateTime;
            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(dt2DChart, 734, s_date, e_date);
            listBox_AccoutSummary.ItemsSource = dt2DChart.DefaultView;
            decimal amout = 0.00M;

            // Rows whose TOT_AMOUNT_SUM is null, DBNull or blank are skipped. With 1000 and
            // 2500.50 the total is 3500.50. Non-numeric text makes decimal.Parse throw, which
            // button_Search_List_Click catches.
            foreach (DataRowView drv in dt2DChart.DefaultView)
            {
                if (drv["TOT_AMOUNT_SUM"] != null &&
                    drv["TOT_AMOUNT_SUM"] != DBNull.Value &&
                    !string.IsNullOrWhiteSpace(drv["TOT_AMOUNT_SUM"].ToString()))
                {
                    amout += decimal.Parse(drv["TOT_AMOUNT_SUM"].ToString());
                }
            }
            // 총액
            textBlock_Amout_total.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amout);
        }

        #endregion

        #region ### Key up & gotfocus & ... Events #######################################################################

        #region [Event][lookUpEditAccount_KeyUp]
        /// <summary>
        /// [Event][lookUpEditAccount_KeyUp]
        ///  - 찾기 조건 Code 컬트릴에서 Esc, Enter key 를 체크합니다...
        /// </summary>
        /// <param name="sender">TextControl</param>
        /// <param name="e">KeyEventArgs</param>
        private void lookUpEditAccount_KeyUp(object sender, KeyEventArgs e)
        {
            // 1) ESC key Up시 값 초기화
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                // When the popup is open, Escape only closes it; a second Escape clears the value.
                if (!lookUpEdit_Search.IsPopupOpen)
                {
                    lookUpEdit_Search.EditValue = null;
                }
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                // When the popup is open, Enter picks the item instead of starting a search.
                if (!lookUpEdit_Search.IsPopupOpen)
                {
                    button_Search_List_Click(null, null);
                }
            }
        }
        #endregion

        #region [Event][textEdit_Search_In_memo_KeyUp]
        /// <summary>
        /// [Event][textEdit_Search_In_memo_KeyUp]
        ///  - 텍스트박스에서 Esc, Enter key 를 체크합니다...
        /// </summary>
        /// <param name="sender">TextControl</param>
        /// <param name="e">KeyEventArgs</param>
        private void textEdit_Search_In_memo_KeyUp(object sender, KeyEventArgs e)
        {
            // 1) ESC key Up시 값 초기화
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                // Escape clears the memo condition without searching.
                textEdit_Search_In_memo.EditValue = null;
            }
            // Enter key Up시 Search
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                button_Search_List_Click(null, null);
            }
        }
        #endregion

        #region [Event][Button_Date_Change_Click]
        /// <summary>
        /// [Event][Button_Date_Change_Click]
        ///  - 오늘의 일, 주, 월, 연 버튼 뷰의 일, 주, 월, 연을 클릭하였을때 발생되는 이벤트
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter names the period passed to fConvert_ToDayTo_XX. A
            // button without one does nothing.
            var verticle = (sender as Button).CommandParameter;
            if (verticle == null)
            {
                return;
            }

            //코드에 의한 Datetime 설정시 "1, 1900년" 으로 인하여 SQL Data 변환 오류 발생으로 강제 날짜 수정
            DateTime date = dateEdit_Search_S_IN_DATE.DateTime;

            // The new range is worked out from the current start date, not from today. Element 0
            // becomes the start and element 1 the end.
            string[] arrResult = CommUtility.fConvert_ToDayTo_XX(verticle.ToString(), date);

            dateEdit_Search_S_IN_DATE.EditValue = arrResult[0];
            dateEdit_Search_E_IN_DATE.EditValue = arrResult[1];

            // 변경된 기간으로 검색
            button_Search_List_Click(null, null);

        }
        #endregion

        #endregion

        #region ### Leftbutton,Click & Checked Events ################################################################

        #region [Event][lookUpEdit_Search_KeyUp]
        /// <summary>
        /// [Event][lookUpEdit_Search_KeyUp]
        ///  - 찾기 조건 LookUp 컨트롤에서 Esc, Enter key 를 체크합니다...
        /// </summary>
        /// <param name="sender">TextControl</param>
        /// <param name="e">KeyEventArgs</param>
        private void lookUpEdit_Search_KeyUp(object sender, KeyEventArgs e)
        {
            // 1) ESC key Up시 값 초기화
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                // Same Escape and Enter rules as lookUpEditAccount_KeyUp.
                if (!lookUpEdit_Search.IsPopupOpen)
                {
                    lookUpEdit_Search.EditValue = null;
                }
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                if (!lookUpEdit_Search.IsPopupOpen)
                {
                    button_Search_List_Click(null, null);
                }
            }
        }
        #endregion

        #region [Event][buttonInfo_Clear_SearchEdit_Click]
        /// <summary>
        /// [Event][buttonInfo_Clear_SearchEdit_Click]
        ///  -  Clear Button 클릭시 Search 조건들을 Empty Clear 합니다.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            // Only the account condition is cleared; the dates and the memo stay.
            lookUpEdit_Search.EditValue = null;
        }
        #endregion

        #region [Event][button_Search_List_Click]
        /// <summary>
        /// [Event][button_Search_List_Click]
        /// 목록(검색) 버튼 클릭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_List_Click(object sender, RoutedEventArgs e)
        {
            // 컨트롤 잠금
            this.IsEnabled = false
                ;
            this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() =>
            {
            }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

            // The page stays disabled while both queries run, and finally re-enables it even after
            // an error. m_Import_Select reports its own errors, so this catch mainly sees errors
            // from the summary.
            try
            {
                // 1. 헌금 내역을 불러온다.
                m_Import_Select();

                // 2. 통계 정보 계산하여 보여준다.
                mUser_Summary_Select();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // 컨트롤 UnLock
                this.IsEnabled = true;
            }
        }

        #endregion

        #region [Event][button_Search_Clear_Click]
        /// <summary>
        /// [Event][button_Search_Clear_Click]
        /// 검색조건 초기화
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Search 컨트롤 초기화
            m_Init_Control_Search();
        }
        #endregion

        #region 새로 고침 버튼 ( 화면 리셋 )......
        /// <summary>
        /// [Event][button_Default_Reflash_Click]
        /// Reflash 버튼 클릭시 전체 폼 리셋
        /// 초기화
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            // 클래스 초기화
            m_Initialize_Class();
        }
        #endregion

        #region 닫기 버튼 .....
        /// <summary>
        /// [Event][button_Default_Close_Click]
        /// Close 버튼 클릭
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// [Event][button_Move_PaymentList]
        /// 목록 클릭
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_Move_PaymentList(object sender,RoutedEventArgs e)
        {
        }
        #endregion

        #region 기본
        /// <summary>
        /// [Event][MouseUp ( 설정 이미지 업 이벤트 ) ]
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_Setting_MouseUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region [Event][button_Excel_Save]
        /// <summary>
        /// [Event][button_Excel_Save]
        ///  - 엑셀 파일 저장 이벤트
        /// </summary>
        /// <param name="sender">Button</param>
        /// <param name="e">RoutedEventArgs</param>
        private void button_Excel_Save(object sender, RoutedEventArgs e)
        {
            //출력전 목록 유무 체크
            if (finance_Income_GridControl.ItemsSource == null || ((DataView)finance_Income_GridControl.ItemsSource).Count < 1)
            {
                // Export needs at least one row in the bound view.
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            Microsoft.Win32.SaveFileDialog filedlg = new Microsoft.Win32.SaveFileDialog();
            filedlg.FileName = "income_" + DateTime.Now.ToShortDateString();
            filedlg.DefaultExt = ".xls"; // Default file extension

            // Show save file dialog box
            Nullable<bool> result = filedlg.ShowDialog();

            // This default is replaced by the chosen path; when the dialog is cancelled nothing is
            // exported.
            string fname = @"C:\save_";
            // Process save file dialog box results
            if (result == true)
            {
                fname = filedlg.FileName;
                // TextExportMode.Value writes the cell values rather than their display text, so
                // amounts are not written as masked strings.
                finance_Income_TableView.ExportToXls(fname, new XlsExportOptions { TextExportMode = TextExportMode.Value });
            }
        }
        #endregion

        #region #037-0012[Event][새로 고침 버튼 ( 화면 리셋 )]
        /// <summary>
        /// [Event][새로 고침 버튼 ( 화면 리셋 )]
        /// Reflash
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            // Same lock pattern as the search button; IsEnabled is restored in finally even when
            // the error is rethrown.
            try
            {
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke((System.Threading.ThreadStart)(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                m_Initialize_Class();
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
        #endregion


        private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e)
        {

        }

      


        #endregion

        #region 입력Form으로 이동
        /// <summary>
        /// 입력Form으로 이동합니다
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Movie_Import_Click(object sender, RoutedEventArgs e)
        {
            App.Get_App_MainFrameWindow().fn_Page_Navate("120102");
        }
        #endregion

        /// <summary>
        /// 목록 프레임 닫기...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Without a parent, this control hides itself. With one, the whole hosting frame is
            // hidden, and a parent that is not a NavigationFrame makes the cast throw.
            if (obj_Parent == null)
            {
                Visibility = Visibility.Collapsed;
            }
            else
            {
                //넘어온 객체가 널이 값이 아니면 프레임 네비게이트이며 CasheMode = Unload 임 
                //한가지 Page만 로드되는것을 가정하고 동작함...
                NavigationFrame buff_frame = (NavigationFrame)obj_Parent;
                buff_frame.Visibility = Visibility.Collapsed;
            }
        }
         
    }
}
