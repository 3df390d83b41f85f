/*
 * Shows the offering records found in a date range as a grid, along with per-account sums and a
 * grand total for the same period. Records can be filtered by account item, worship, donor type
 * and comma-separated donor names. The constructors call m_Initialize_Class, which builds fresh
 * data tables, fills both lookups, resets the search fields and then runs both queries. The search
 * button, Enter in the search editors and the period buttons all go through
 * button_Search_List_Click, which runs m_Import_Select and then mUser_Summary_Select. Other
 * handlers export the grid to Excel, open an import window, hide the page or navigate to another
 * page.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ChurchManager.Library;
using System.Collections.Generic;
using DevExpress.Xpf.WindowsUI;
using DevExpress.XtraPrinting;
using System.Windows.Threading;
using System.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;


namespace ChurchManager.ViewWindow.Pages
{
	/// <summary>
	/// _1305_OfferingList.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class _1305_OfferingList : UserControl
	{
		#region [전역변수]

		/// <summary>
		/// Set only when a non-null parent is passed to the constructor. button_Close_Click casts
		/// it to NavigationFrame and hides that frame instead of this control.
		/// </summary>
		object obj_Parent;

		/// <summary>
		/// Created again on every m_Init_Data_Control call. Its FINANCE_IMPORT table (dtImport) is
		/// the data source of the offering grid.
		/// </summary>
		DsUCMS ds_ucms;
		DataTable dtImport;

		private GridControl objGridControl;
		private GridViewBase objGridViewBase;
		/// <summary>
		/// Chart dataset whose FinanceIncome_AccountOfYear table (dt2DChart) holds the per-account
		/// sums shown in listBox_AccoutSummary.
		/// </summary>
		DsChartControl dxr;
		DataTable dt2DChart;

		#endregion

		#region [초기화]

		/// <summary>
		/// 기본 생성자
		/// </summary>
		public _1305_OfferingList()
		{
			// Parentless use: the close button is hidden, the border is removed and the content
			// gets a 20-unit left margin.
			InitializeComponent();

			this.button_Close.Visibility = Visibility.Collapsed;

			border_Contents.BorderThickness = new Thickness(0, 0, 0, 0);
			grid_Contents.Margin = new Thickness(20, 0, 0, 0);

			m_Initialize_Class();
		}

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="argParent"></param>
		public _1305_OfferingList(object argParent)
		{
			// The close button's visibility is only changed when a parent is given; a null parent
			// leaves obj_Parent null.
			InitializeComponent();

			if (argParent != null)
			{
				obj_Parent = argParent;
				this.button_Close.Visibility = Visibility.Visible;
			}
			else
				argParent = null;

			m_Initialize_Class();
		}

		/// <summary>
		/// 클래스 초기화
		/// </summary>
		private void m_Initialize_Class()
		{
			// 헌금 금액 포멧 통화 자리수 확인하여 표시 하기 위해 ...
			this.TextEditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

			// Order matters here. The tables and lookups must exist first, and the search fields
			// must hold dates before m_Import_Select checks them and mUser_Summary_Select reads
			// them.
			m_Init_Data_Control();

			m_Init_Control_Search();

			m_Import_Select();

			mUser_Summary_Select();

			this.button_Search_List.Focus();
		}

		/// <summary>
		/// 컨트롤 초기화
		/// </summary>
		private void m_Init_Data_Control()
        {
            // Replacing the whole dataset means a refresh drops old rows and rebinds the grid and
            // the list box to new tables.
            this.ds_ucms = null;
            this.ds_ucms = new DsUCMS();
            this.dtImport = ds_ucms.Tables["FINANCE_IMPORT"];
            this.dxr = new DsChartControl();
            this.dt2DChart = dxr.Tables["FinanceIncome_AccountOfYear"]; 
            
            // The table fields above are set before this try, so a lookup failure below still
            // leaves valid tables for the queries.
            try
            {
                #region [Grid Control] 
                // 헌금 내역 그리드
                this.objGridControl = this.finance_Offering_GridControl;
                this.objGridViewBase = this.finance_Offering_TableView;

                // Binding to DefaultView lets the Clear-and-refill in m_Import_Select show up in
                // the grid without rebinding.
                this.finance_Offering_GridControl.ItemsSource = dtImport.DefaultView;
                #endregion

                #region [콤보 항목 구성]

                // Clone copies only the CHRIST_CODE schema, and the tree select then fills it. The
                // two lookup fills differ only in their last argument (18 versus 26).
                DataTable dtAccount = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dtAccount, new bool?(false), new bool?(true), false , 18);
                this.lookUpEdit_Search.ItemsSource = dtAccount.DefaultView;

                DataTable dtWorship = App.dsUcmsSys.Tables["CHRIST_CODE"].Clone();
                App.dbCmdHelper.mChristCode_TreeSelect(dtWorship, new bool?(false), new bool?(true), false, 26);
                this.lookUpEdit_Search_Worship.ItemsSource = dtWorship.DefaultView;


                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message
                    , "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

		/// <summary>
		/// 검색조건 항목 초기화
		/// </summary>
		private void m_Init_Control_Search()
        {
            // 날짜 초기화  --------------------------------------------------------------------------
            string[] cDate = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);

            // The helper returns two date strings. Element 0 becomes the start date and element 1
            // the end date.
            this.dateEdit_Search_S_IN_DATE.EditValue = cDate[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = cDate[1];

            // 조건 초기화--------------------------------------------------------------------------
            this.lookUpEdit_Search.SelectedIndex = -1;
            // An index of -1 leaves SelectedItem null, so m_Import_Select sends no worship or
            // account filter.
            this.lookUpEdit_Search_Worship.SelectedIndex = -1;
            // Index 0 maps to allDebtor in the switch of m_Import_Select.
            this.comboBoxEdit_Search_Debtor_Type.SelectedIndex = 0;
            this.textEdit_Search_DEBTOR_CM_NAME.EditValue = null;
        }

		/// <summary>
		/// 헌금  조회
		/// </summary>
		private void m_Import_Select()
        {
            #region [ 1.유효성 체크--------------------------------------------------------------------------]

            // 조회 종료 날짜 체크

            if (String.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
                // Either empty date stops the query before the grid is cleared, so the previous
                // rows stay visible.
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.dateEdit_Search_S_IN_DATE.Focus();
                return;
            }

            if (String.IsNullOrWhiteSpace(this.dateEdit_Search_E_IN_DATE.Text.Trim()))
            {
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.dateEdit_Search_E_IN_DATE.Focus();
                return;
            }

            #endregion

            #region [ 쿼리문 인자----------------------------

            // 일자
            string IT_SYS_START_DATE = ((DateTime)dateEdit_Search_S_IN_DATE.DateTime).ToString("yyyy-MM-dd");
            // Both dates are sent as yyyy-MM-dd strings; for example, 5 March 2024 becomes
            // "2024-03-05".
            string IT_SYS_END_DATE = ((DateTime)dateEdit_Search_E_IN_DATE.DateTime).ToString("yyyy-MM-dd");

            // 회계 아이템 

            ArrayList alSearch_Finance_AccountitemSeq = null;
            // Only one account seq is ever added. The list stays null when nothing is selected,
            // and null is what the query receives.
            if (this.lookUpEdit_Search.SelectedItem != null)
            {
                alSearch_Finance_AccountitemSeq = new System.Collections.ArrayList();
                DataRowView drView = (DataRowView)this.lookUpEdit_Search.SelectedItem;
                alSearch_Finance_AccountitemSeq.Add(drView["CD_SEQ"]);
            }

            // 예배 정보
            ArrayList alSearch_WorshipSeq = null;
            if (this.lookUpEdit_Search_Worship.SelectedItem != null)
            {
                alSearch_WorshipSeq = new System.Collections.ArrayList();
                DataRowView drView = (DataRowView)this.lookUpEdit_Search_Worship.SelectedItem;
                alSearch_WorshipSeq.Add(drView["CD_SEQ"]);
            }

            // 헌금자
            ArrayList alSearch_DebtorMNameList = null;
            bool pDebtor_NameKeyWordSearch = false;
            EmSearchOfferingChristMode? pDebtor_ChristMode = null;

            // Index 0 asks for all donors, 1 for Debtor_Christ and 2 for Debtor_NotChrist. Index 3
            // switches to keyword name search with no mode. Any other index, such as -1, leaves
            // the mode null and keyword search off.
            switch (this.comboBoxEdit_Search_Debtor_Type.SelectedIndex.ToString())
            {
                case "0":
                    pDebtor_ChristMode = EmSearchOfferingChristMode.allDebtor;
                    break;
                case "1":
                    pDebtor_ChristMode = EmSearchOfferingChristMode.Debtor_Christ;
                    break;
                case "2":
                    pDebtor_ChristMode = EmSearchOfferingChristMode.Debtor_NotChrist;
                    break;
                case "3":
                    pDebtor_NameKeyWordSearch = true;
                    pDebtor_ChristMode = null;
                    break;
                default:
                    break;
            }


            // Outside keyword mode, the name text becomes a list. Quotes are stripped and the text
            // is split on commas. Only the whole string is trimmed, so "Kim, Lee" gives "Kim" and
            // " Lee".
            if (pDebtor_NameKeyWordSearch == false && string.IsNullOrWhiteSpace(this.textEdit_Search_DEBTOR_CM_NAME.Text)==false)
            {
                string[] val = this.textEdit_Search_DEBTOR_CM_NAME.Text.Trim().Replace("'", "").Split(',');
                alSearch_DebtorMNameList = new System.Collections.ArrayList() ;
                foreach (string sVal in val)
                {
                    alSearch_DebtorMNameList.Add(sVal);
                }                
            }
            #endregion

            #region [ 2. 쿼리 후 결과 값 적용 ------------------------------------------------------------------------------------]

            try
            {

                // The table is cleared first, so the query's rows replace the old ones instead of
                // adding to them.
                this.dtImport.Clear();
                  App.dbCmdHelper.mFinance_Import_Select(this.dtImport.DataSet
                      , false
                      , null
                      , IT_SYS_START_DATE
                      , IT_SYS_END_DATE
                      , 733
                      , null
                      , null
                      , alSearch_WorshipSeq
                      , null
                      , null
                      , null
                      , null
                      , alSearch_DebtorMNameList
                      , alSearch_Finance_AccountitemSeq
                      , pDebtor_NameKeyWordSearch
                      , null
                      , null
                      , pDebtor_ChristMode
                      , null
                  );

                // The row count is shown with thousands separators; for example, 1234 shows as
                // "1,234".
                this.textBlock_ListCnt.Text = dtImport.Rows.Count.ToString("#,##0");
            }
            catch (Exception Ex)
            {
				// The error is shown but not rethrown, so button_Search_List_Click still goes on
				// to the summary query.
				MessageBox.Show("헌금 내역 불로오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + Ex.Message);
            }
                                                      

            #endregion
        }


		/// <summary>
		/// 기간별 계정 합계 Select
		/// </summary>
		private void mUser_Summary_Select()
        {
            // The dates are read straight from the editors without the empty checks of
            // m_Import_Select.
            dt2DChart.Clear();

            DateTime pIN_DATE_S = dateEdit_Search_S_IN_DATE.DateTime;
            DateTime pIN_DATE_E = dateEdit_Search_E_IN_DATE.DateTime;

            App.dbCmdHelper.mFinance_Import_Summary_PeriodDate(dt2DChart, 733, pIN_DATE_S, pIN_DATE_E);

            this.listBox_AccoutSummary.ItemsSource = dt2DChart.DefaultView;
            decimal pTotal = 0.00M;
            // Sums TOT_AMOUNT_SUM over all rows and skips null, DBNull and blank values. For
            // example, 1000, DBNull and 2500.5 give 3500.5. decimal.Parse uses the current
            // culture.
            foreach (DataRowView r in dt2DChart.DefaultView)
            {
                if (r["TOT_AMOUNT_SUM"] != null
                    && r["TOT_AMOUNT_SUM"] != DBNull.Value
                    && !string.IsNullOrWhiteSpace(r["TOT_AMOUNT_SUM"].ToString()))
                {
                    pTotal = pTotal + decimal.Parse(r["TOT_AMOUNT_SUM"].ToString());
                }
            }

            this.textBlock_Amout_total.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(pTotal);
        }
		#endregion

		#region [이벤트]
		/// <summary>
		/// 공통 계정과목 텍스트 입력 중 키이벤트 처리 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lookUpEditAccount_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape clears the account lookup only while its popup is closed. Return starts a
            // search even when the popup is open.
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)////////ESC키 입력 처리//////
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                    this.lookUpEdit_Search.EditValue = null;
            }
            else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
            {
                button_Search_List_Click(null, null);
            }
        }

		/// <summary>
		/// 헌금자 검색 팝업 버튼
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {

            ArrayList selecte_Item_SEQList = new ArrayList();
            // The window fills the passed list; element 1 of that list is later used as the name.
            ChristSearchWindow sWindow = new ChristSearchWindow(selecte_Item_SEQList, SelectedChristMode.SimpleChristianData);////////1111111 Parameter Index 찾는 모드 window 생성과 동시에 call//////
            sWindow.Owner = Window.GetWindow(this);////////222 팝업을 띄운 윈도우의 Owner 상속받기//////
            // The owner is disabled while the dialog is up and enabled again after ShowDialog
            // returns.
            sWindow.Owner.IsEnabled = false;////////333 팝업을 띄운 윈도우는 비활성화//////
            sWindow.ShowActivated = true;////////444 활성화 상태로 표시//////
            var f = sWindow.ShowDialog();
            bool isfull = f.HasValue ? (bool)f : false;////////
            sWindow.Owner.IsEnabled = true;////////팝업 윈도우 닫힘 후 원래 윈도우 활성화//////
            if (selecte_Item_SEQList.Count > 0)
            {////////팝업 윈도우 닫힘 후 팝업으로 받아온 값 넣어주기//////
                // Puts the picked name into the donor box, which m_Import_Select later splits into
                // the name list.
                this.textEdit_Search_DEBTOR_CM_NAME.Text = selecte_Item_SEQList[1].ToString();
            }

            this.textEdit_Search_DEBTOR_CM_NAME.Focus();
        }

		/// <summary>
		/// 헌금 날짜 조건 버튼 클릭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter names the period to apply. Buttons without one do
            // nothing.
            object obj = (sender as Button).CommandParameter;
            if (obj == null) return;

            DateTime s_DateTime = (DateTime)this.dateEdit_Search_S_IN_DATE.DateTime;
            // The new period is computed from the current start date, then both dates are replaced
            // and a search runs.
            string[] cDate = CommUtility.fConvert_ToDayTo_XX(obj.ToString(), s_DateTime);

            this.dateEdit_Search_S_IN_DATE.EditValue = cDate[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = cDate[1];

            button_Search_List_Click(null, null);
        }

		/// <summary>
		/// 회계 아이템 텍스트 입력 중 키이벤트 처리 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lookUpEdit_Search_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                    this.lookUpEdit_Search.EditValue = null;
                return;
            }

            // Requiring a closed popup stops the Enter key that picks a lookup item from also
            // starting a search.
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled && !this.lookUpEdit_Search.IsPopupOpen)
            {
                button_Search_List_Click(null, null);
                return;
            }
        }

		/// <summary>
		/// 검색 항목 초기화 버튼
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search.EditValue = null;
        }

		
		/// <summary>
		/// 예배 정보 텍스트 입력 중 키이벤트 처리 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lookUpEdit_Search_Worship_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                if (!this.lookUpEdit_Search_Worship.IsPopupOpen)
                    this.lookUpEdit_Search_Worship.EditValue = null;
                return;
            }

            // Same as the account lookup: Escape clears the worship lookup when its popup is
            // closed, and Enter searches.
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled && !this.lookUpEdit_Search_Worship.IsPopupOpen)
            {
                button_Search_List_Click(null, null);
                return;
            }
        }

		/// <summary>
		/// 검색 항목 초기화 버튼(예배 정보)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonInfo_Clear_Search_Worship_Click(object sender, RoutedEventArgs e)
        {
            this.lookUpEdit_Search_Worship.EditValue = null;
        }

		/// <summary>
		/// 헌금자 텍스트 입력 중 키이벤트 처리 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textEdit_Search_DEBTOR_CM_NAME_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the donor name box starts a search.
            if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled && !this.lookUpEdit_Search_Worship.IsPopupOpen)
            {
                button_Search_List_Click(null, null);
                return;
            }
        }

		/// <summary>
		/// 헌금 조회
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Search_List_Click(object sender, RoutedEventArgs e)
        {
            // The whole control is disabled during the search, and finally re-enables it even if a
            // query throws.
            this.IsEnabled = false;
            // Queues an empty delegate at idle priority and does not wait for it; the queries
            // below run at once on the UI thread.
            Dispatcher.BeginInvoke(
                      new ThreadStart(() =>
                      {
                      }),
                      DispatcherPriority.ApplicationIdle);

            try
            {
                m_Import_Select();
                mUser_Summary_Select();

            }
            catch (Exception Ex)
            {
                // m_Import_Select handles its own errors, so this mostly catches failures from the
                // summary query.
                MessageBox.Show(Ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

        /// <summary>
        /// 검색 항목 초기화 버튼
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets the search fields only; no query runs until the next search.
            m_Init_Control_Search();
        }

		/// <summary>
		/// 초기화 버튼 Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            // Full re-initialization: new tables, reloaded lookups, reset fields and both queries.
            m_Initialize_Class();
        }

		/// <summary>
		/// 닫기 버튼 클릭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {

        }

		/// <summary>
		/// 엑셀 저장
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Excel_Save(object sender, RoutedEventArgs e)
        {
            // Export is refused when the grid has no source or its view has no rows.
            if (this.finance_Offering_GridControl.ItemsSource == null || ((DataView)this.finance_Offering_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }

            // 저장 파일명 정보 사용자에게 입력받기
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = "offering_" + DateTime.Now.ToShortDateString();//기본파일명
            saveFileDialog1.DefaultExt = ".xls";//기본 확장명
            var saveFileDialog1_result = saveFileDialog1.ShowDialog();

            string stPath = @"C:\save_";
            // The grid is only exported when the dialog returns true, using the path the user
            // picked.
            if (saveFileDialog1_result.GetValueOrDefault() == true && saveFileDialog1_result.HasValue == true)
            {
                stPath = saveFileDialog1.FileName;

                // TextExportMode.Value writes the cell values rather than their display text.
                this.finance_Offering_TableView.ExportToXls(stPath, new XlsExportOptions() { TextExportMode = TextExportMode.Value });
            }
        }

		private void button_ExcelImport_Click(object sender, RoutedEventArgs e)
        {
            // Opens the import window modally; the list is not reloaded after it closes.
            Win_Convert_Excel_Sample a13_ConvertExcel = new Win_Convert_Excel_Sample();
            a13_ConvertExcel.ShowDialog();
        }

		private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same as button_Default_Reflash_Click, but the control is disabled until
                // re-initialization ends.
                this.IsEnabled = false;
                Dispatcher.BeginInvoke(
                          new ThreadStart(() =>
                          {
                          }),
                          DispatcherPriority.ApplicationIdle);

                m_Initialize_Class();
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
            finally
            {
                this.IsEnabled = true;
            }
        }

		private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Without a parent this control hides itself; otherwise it hides the parent
            // NavigationFrame.
            if (obj_Parent == null)
            {
                this.Visibility = Visibility.Collapsed;
            }
            else
            {
                NavigationFrame navFrame = (NavigationFrame)obj_Parent;
                navFrame.Visibility = Visibility.Collapsed;
            }
        }

		private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Asks the main frame window to navigate to page "1204".
            App.Get_App_MainFrameWindow().fn_Page_Navigate("1204");
        }
		#endregion
	}
}
