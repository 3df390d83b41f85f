/*
 * Shows general expense records for a chosen date period, filtered by account code and comment
 * text, in a grid. Beside the grid it lists per-account expense totals with a grand total, and it
 * can export the grid to an Excel file. m_Initialize_Class builds fresh data tables, binds them to
 * the controls and runs both queries. Every search path (button, Enter key, period buttons)
 * re-runs m_Expense_Select and then m_Expense_Summary_Select. Both queries read the same two date
 * editors, so the list and the summary cover one period.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using ChurchManager.Library;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.ExpressionEditor;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using Microsoft.Win32;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1304_OutcomeList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1304_OutcomeList : UserControl
    {
        #region Definition variable
        /// <summary>Parent Object</summary>
        object obj_Parent = null;

        private DsUCMS dsUcms_Code;

        /// <summary>일반 지출 내역/통계</summary>
        private DsUCMS dsUcms_Expense;

        /// <summary>일반 지출 내역(detail)</summary>
        private DataTable dtIExpense;
        #endregion

        #region Definition Dataset variable
        /// <summary>
        /// Chart dataset whose "FinanceExpose_OrganOfYear" table (dt2DChart) is reused as the fill
        /// target for the period summary and bound to listBox_AccoutSummary.
        /// </summary>
        DsChartControl dxr;
        DataTable dt2DChart;
        #endregion



        #region Initialize event
        /// <summary>
        /// Constructor Method
        /// </summary>
        public _1304_OutcomeList()
        {
            InitializeComponent();

            // Without a parent there is no frame to close, so the close button stays hidden; the
            // border and margin are reset for embedded layout.
            this.button_Close.Visibility = Visibility.Collapsed;

            this.border_Contents.BorderThickness = new Thickness(0, 0, 0, 0);
            this.grid_Contents.Margin = new Thickness(20, 0, 0, 0);

            m_Initialize_Class();
        }

        /// <summary>
        /// Constructor Method - overloading
        /// </summary>
        /// <param name="argParent"></param>
        public _1304_OutcomeList(object argParent)
        {
            InitializeComponent();

            // The close button is shown only when a parent is given, because button_Close_Click
            // then hides that parent instead of this control.
            if (argParent != null)
            {
                obj_Parent = argParent;
                this.button_Close.Visibility = Visibility.Visible;
            }
            else
            {
                argParent = null;
            }

            m_Initialize_Class();
        }

        /// <summary>
        /// Class - Initialize Method
        /// </summary>
        private void m_Initialize_Class()
        {
            //업무 Control Setting(Control designer)
            TextEditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            //Set CONTROL(of Window)
            m_Init_Control();

            //Set DATASET
            m_Init_Data();

            //Select & ItemsSource
            m_Expense_Select();
            // Both selects need the tables created by m_Init_Data and the dates set by
            // m_Init_Control, so they must come last. Refresh buttons call this whole method
            // again, which rebuilds the datasets and resets all search filters.
            m_Expense_Summary_Select();

            //초기 포커스
            this.button_Search_Import_List.Focus();
        }

        /// <summary>
        /// Initialize Method(control item : combo list-item , date/time-Control , bool-combo items ...)
        /// </summary>
        private void m_Init_Control()
        {
            /// <summary>
            /// Section : Initialize - Search Panel
            /// </summary>
            #region Section : Initialize - Search Panel
            m_Init_Search_Default();

            #endregion
        }

        /// <summary>
        /// Initialize Method(search item - default)
        /// </summary>
        private void m_Init_Search_Default()
        {
            // The helper returns a two-element array: index 0 is the start date and index 1 is the
            // end date, built from the "ToDay" key and the shared App.appDateTimeNowInit.
            string[] argPeroid = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);
            this.dateEdit_Search_S_IN_DATE.EditValue = argPeroid[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = argPeroid[1];
            // An index of -1 and an empty comment make m_Expense_Select pass null for the account
            // and comment filters, so no filter is applied.
            this.lookUpEdit_Search.SelectedIndex = -1;
            this.textEdit_Search_COMMENT.Text = "";
        }


        /// <summary>
        /// Initialize Method(DataStructure)
        /// </summary>
        private void m_Init_Data()
        {
            // Each call replaces the datasets with new instances, and the bindings below point the
            // controls at the new tables.
            dsUcms_Code = null;
            dsUcms_Code = new DsUCMS();

            dsUcms_Expense = null;
            dsUcms_Expense = new DsUCMS();

            dxr = new DsChartControl();
            dt2DChart = dxr.Tables["FinanceExpose_OrganOfYear"];
            #region Initialize control custom
            try
            {
                //Select - 계정항목(계정그룹) 
                DataTable dt_Code = new DsUCMS().Tables["CHRIST_CODE"];
                // Fills dt_Code with the account code rows used by both lookups below.
                App.dbCmdHelper.mChristCode_TreeSelect(dt_Code, false, true, false, 20);

                // The search lookup and the grid's account column share one view, so a row's
                // account code shows the same entries as the filter list.
                lookUpEdit_Search.ItemsSource = dt_Code.DefaultView;
                lookUpEdit_Search.SelectedIndex = -1;
                lookUpEdit_Search.Text = null;

                gridColumn_lookUpEditAccount.ItemsSource = dt_Code.DefaultView;
            }
            catch (Exception ex)
            {
                MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning here skips the grid binding below, so dtIExpense keeps whatever table
                // it held before this call.
                return;
            }
            #endregion

            #region Initialize grid
            // The grid is bound to the FINANCE_EXPENSE table of dsUcms_Expense, the same dataset
            // mFinance_Expense_Select fills, so refilled rows appear without rebinding.
            dtIExpense = dsUcms_Expense.Tables["FINANCE_EXPENSE"];
            dtIExpense.Clear();
            ExpenseList_GridControl.ItemsSource = dtIExpense.DefaultView;
            #endregion
        }

        /// <summary>
        /// - Select : Finance_Expense_Select - Db
        /// </summary>
        private void m_Expense_Select()
        {
            //-Check maximum at length string:Searching Period
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
                // The start date is required. An empty end date is allowed and is passed on as
                // null.
                MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);

                this.dateEdit_Search_S_IN_DATE.Focus();
                return;
            }


            //-Initialize variable
            string argS_OUT_DATE = null;
            string argE_OUT_DATE = null;

            ArrayList argAccount = null;
            ArrayList argComment = null;


            //-Setting period
            if (!string.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
            {
                // Dates are sent as "yyyy-MM-dd" strings, for example 2 March becomes "…-03-02".
                argS_OUT_DATE = this.dateEdit_Search_S_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            }
            if (!string.IsNullOrWhiteSpace(this.dateEdit_Search_E_IN_DATE.Text.Trim()))
            {
                argE_OUT_DATE = this.dateEdit_Search_E_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            }

           //-Setting account
            argAccount = null;
            // The account filter is the CD_SEQ of the selected lookup row, wrapped in a one-item
            // list.
            if (lookUpEdit_Search.SelectedIndex >= 0)
            {
                argAccount = new ArrayList();
                DataRowView drv = (DataRowView)this.lookUpEdit_Search.SelectedItem;
                argAccount.Add(drv["CD_SEQ"]);
            }

           //-Setting Comment
            argComment = null;
            // The comment filter is the trimmed text in a one-item list. Blank or whitespace-only
            // text leaves it null.
            if (!string.IsNullOrWhiteSpace(this.textEdit_Search_COMMENT.Text))
            {
                argComment = new ArrayList();
                argComment.Add(this.textEdit_Search_COMMENT.Text.Trim());
            }

            //-Select 
            try
            {
                // The table is cleared before filling so results of an earlier search do not pile
                // up.
                dtIExpense.Clear();
                // Only the period, account and comment arguments are set. Every other filter
                // position is passed as null.
                App.dbCmdHelper.mFinance_Expense_Select(dsUcms_Expense
                                                        , false
                                                        , null, null, null, null
                                                        , argS_OUT_DATE, argE_OUT_DATE, null, null, null, null
                                                        , argAccount
                                                        , null
                                                        , argComment
                                                        );
                // The row count uses a thousands separator, for example 1234 rows shows "1,234".
                this.textBlock_ListCnt.Text = dtIExpense.Rows.Count.ToString("#,##0");
            }
            catch (Exception ex)
            {
                MessageBox.Show("일반 지출 내역 불러오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// - Select : Finance_Expense_Summary_PeriodDate - Db
        /// </summary>
        private void m_Expense_Summary_Select()
        {
            try
            {
                // Cleared first so each search replaces the previous summary rows.
                dt2DChart.Clear();

                DateTime argS_OUT_DATE = this.dateEdit_Search_S_IN_DATE.DateTime;
                DateTime argE_OUT_DATE = this.dateEdit_Search_E_IN_DATE.DateTime;

                App.dbCmdHelper.mFinance_Expense_Summary_PeriodDate(dt2DChart, argS_OUT_DATE, argE_OUT_DATE);

                // The list is bound before the total is computed, so it still shows the rows if
                // parsing a total fails below.
                listBox_AccoutSummary.ItemsSource = dt2DChart.DefaultView;
                
                //Summary of sum
                Decimal dcmlSum = new Decimal(0.00);
                // Rows whose TOT_AMOUNT_SUM is null, DBNull or blank are skipped. For example,
                // 1500, DBNull and 2500.50 add up to 4000.50.
                foreach (DataRowView drv in dt2DChart.DefaultView)
                {
                    if (drv["TOT_AMOUNT_SUM"] != null
                        && drv["TOT_AMOUNT_SUM"] != DBNull.Value
                        && !string.IsNullOrWhiteSpace(drv["TOT_AMOUNT_SUM"].ToString()))
                    {
                        // decimal.Parse on the text form throws on non-numeric text, which jumps
                        // to the catch and leaves the grand total unchanged.
                        dcmlSum = dcmlSum + decimal.Parse(drv["TOT_AMOUNT_SUM"].ToString()); 
                    }
                }
                textBlock_Amout_total.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(dcmlSum);
            }
            catch (Exception ex)
            {
                MessageBox.Show("통계 자료 불로오기가 실패하였습니다. 확인후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

       /// <summary>
        /// change period - click items
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void BUtton_Date_Change_Click(object sender, RoutedEventArgs e)
        {
            // CommandParameter carries the period key passed to fConvert_ToDayTo_XX. A button
            // without one does nothing.
            object argParam = ((Button)sender).CommandParameter;
            if (argParam == null)
                return;

            // With no start date, today's date is fetched from the database and stored in the
            // shared App.appDateTimeNowInit, which m_Init_Search_Default also reads.
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text))
            {
                App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
                this.dateEdit_Search_S_IN_DATE.EditValue = App.appDateTimeNowInit.ToString("yyyy-MM-dd"); ;
            }

            // The new range is computed from the current start date, not from today.
            DateTime dt = this.dateEdit_Search_S_IN_DATE.DateTime;
            string[] argPeroid = CommUtility.fConvert_ToDayTo_XX(argParam.ToString(), dt);
            this.dateEdit_Search_S_IN_DATE.EditValue = argPeroid[0];
            this.dateEdit_Search_E_IN_DATE.EditValue = argPeroid[1];

            //Conventional data
            m_Expense_Select();
            // Both lists are re-queried so they match the new period.
            m_Expense_Summary_Select();
        }

        /// <summary>
        /// Clear value - search controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the account filter and does not re-run the search.
            this.lookUpEdit_Search.EditValue = null;
        }
        #endregion


        #region Event Method(Control event)
        private void lookUpEdit_Search_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape and Enter act only while the popup is closed. An Escape that closes the popup
            // does not also clear the value, and an Enter that picks an item does not also start a
            // search.
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                this.lookUpEdit_Search.EditValue = null;
            }
            else if (e.Key == Key.Enter && e.KeyStates != KeyStates.Toggled)
            {
                if (!this.lookUpEdit_Search.IsPopupOpen)
                {
                    m_Expense_Select();
                    m_Expense_Summary_Select();
                }
            }
        }

        /// <summary>
        /// Search - Mouse Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Import_List_Click(object sender, RoutedEventArgs e)
        {
            // Runs both queries with the current search fields.
            m_Expense_Select();
            m_Expense_Summary_Select();
        }

        /// <summary>
        /// Default - Reflash Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds everything, so the period, account and comment filters return to their
            // defaults.
            m_Initialize_Class();
        }

        /// <summary>
        /// Search - clear - CONTROLS
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Resets the search fields only. The lists keep their rows until the next search.
            m_Init_Search_Default();
        }

        private void textEdit_Search_COMMENT_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
            {
                // Escape empties the comment filter without searching.
                this.textEdit_Search_COMMENT.EditValue = "";
            }
        }

        /// <summary>
        /// Excel save event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Excel_Save(object sender, RoutedEventArgs e)
        {
            // The cast to DataView relies on the grid being bound to dtIExpense.DefaultView in
            // m_Init_Data.
            if (this.ExpenseList_GridControl.ItemsSource == null
                || ((DataView)this.ExpenseList_GridControl.ItemsSource).Count == 0)
            {
                MessageBox.Show("출력할 데이터가 없습니다.", "");
                return;
            }
            //***Export
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "outc_" + DateTime.Now.ToShortDateString();
            dlg.DefaultExt = ".xls";

            bool? result = dlg.ShowDialog();

            string filename = "C:\\save_";
            if (result == true)
            {
                filename = dlg.FileName;
                // Export happens only when the dialog returns true. TextExportMode.Value writes
                // the cell values rather than their display text.
                ExpenseList_TableView.ExportToXls(filename, new DevExpress.XtraPrinting.XlsExportOptions()
                {
                    TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value
                });
            }
        }
        #endregion


        #region Internal Event method(etc event)
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The control is disabled while m_Initialize_Class runs synchronously. The empty
                // delegate queued at ApplicationIdle runs only after this handler returns, and the
                // finally block re-enables the control.
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(ob, DispatcherPriority.ApplicationIdle, null);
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

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Without a parent this control hides itself. Otherwise the parent given to the
            // constructor must be a NavigationFrame, or the cast below throws.
            if (obj_Parent == null)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }

            //------Close this windows
            DevExpress.Xpf.WindowsUI.NavigationFrame fParentFrame = (DevExpress.Xpf.WindowsUI.NavigationFrame)this.obj_Parent;
            fParentFrame.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// A static empty delegate shared by all instances, used only as the BeginInvoke target in
        /// button_c_reflash_Click.
        /// </summary>
        static ThreadStart ob = delegate() { };
        #endregion
    }
}
