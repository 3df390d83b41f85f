/*
 * A user control that queries a date range's records into a shared table shown in a grid, shows a
 * total for that range, and opens a print window. The constructor runs fUserInitControl, which
 * loads or clears the table, fills the write-day and search fields, then simulates a press of
 * button_toWeek. The range buttons, Enter in a date editor and that simulated press all go through
 * m_SearchDay_Run, which sets the range and title and then reloads the total and the list.
 * App.appDateTimeNowInit holds the database's current day, refreshed before each search.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ChurchManager.ViewWindow.PrintTemplate;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class _1312_Prn_Out_Expose_CDV : UserControl
    {
        #region Variable
        /// <summary>
        /// Created once by the first init; later refreshes and searches refill this same instance,
        /// so the grid and print window see its current rows.
        /// </summary>
        DataTable dataList;
        #endregion //Variable
        public _1312_Prn_Out_Expose_CDV()
        {
            InitializeComponent();
            this.fUserInitControl();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {

        }

        private void fUserInitControl()
        {
            this.textEditSettings_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            // Fetched once, then only cleared on refresh, keeping the instance the grid is bound
            // to.
            if (dataList == null)
                dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            else
                dataList.Clear();

            finance_Report_GridControl.ItemsSource = dataList.DefaultView;

            this.mUser_ViewField_Init();
            this.mUser_SearchField_Init();

            // Passes button_toWeek as sender so its CommandParameter picks the week preset; the
            // null event args are never read.
            this.button_SearchDay_Click(this.button_toWeek, null);
        }

        private void mUser_SearchField_Init()
        {
            // The day comes from the database call, and later code reads the shared App value.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            this.dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;

            // The first returned string becomes the range start and the second its end.
            string[] tmp_days = CommUtility.fConvert_ToDayTo_XX("ToWeek", this.dateEdit_Search_Year.DateTime);

            this.dateEdit_Search_Start_IN_DATE.EditValue = tmp_days[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = tmp_days[1];
        }

        private void mUser_ViewField_Init()
        {
            if (dataList != null && dataList.Rows.Count > 0)
                dataList.Clear();

            // Splits the shared day into year, month and day boxes, which the user can edit and
            // re-apply with button_Apply_Click.
            this.textBox_yy.Text = App.appDateTimeNowInit.Year.ToString();
            this.textBox_mm.Text = App.appDateTimeNowInit.Month.ToString();
            this.textBox_dd.Text = App.appDateTimeNowInit.Day.ToString();

            string tmpStr = string.Format("{0}년 {1}월 {2}일", this.textBox_yy.Text, this.textBox_mm.Text, this.textBox_dd.Text);
            this.textBlock_WriteDay.Text = tmpStr;

            this.textBlock_tot_amt.Text = "";
        }

        /// <summary>
        /// Both dates are sent as yyyy-MM-dd strings, and only the fourth element of the returned
        /// array is shown, formatted as currency.
        /// </summary>
        private void mUser_Select_Summary()
        {
            string fromDate, endDate;
            decimal[] tmpRes;

            fromDate = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            endDate = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            tmpRes = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(fromDate, endDate);

            textBlock_tot_amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(tmpRes[3]);
        }

        private void mUser_Select_ImportList()
        {
            string fromDate, endDate, tmpYY;

            fromDate = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            endDate = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            tmpYY = this.dateEdit_Search_Year.DateTime.Year.ToString();

            // Refills dataList in place from the range and the year taken from the year editor,
            // then selects the first grid row.
            App.dbCmdHelper.mFinance_Statics_MonthOut(dataList, false, tmpYY, fromDate, endDate);
            this.finance_Report_TableView.MoveFirstRow();
        }
        #region Event
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            this.fUserInitControl();
        }

        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            // The preset name comes from the pressed button's CommandParameter, and a blank one
            // aborts without searching.
            string tmp_Command = ((Button)sender).CommandParameter.ToString();

            if (string.IsNullOrWhiteSpace(tmp_Command))
                return;
            this.m_SearchDay_Run(tmp_Command, true);
        }

        private void dateEdit_Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter keeps the typed dates as they are and only re-runs the search.
                this.m_SearchDay_Run("fromDate", true);
            }
        }

        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {
            // Refetches today first, so a blank start date falls back to the current day for all
            // three editors.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            if (string.IsNullOrWhiteSpace(this.dateEdit_Search_Start_IN_DATE.Text))
            {
                this.dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;

                this.dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit;
            }

            if (arg_Command == "fromDate")
            {
                // Typed ranges set the year editor to January 1 of the start date's year and title
                // the report with the literal range.
                this.dateEdit_Search_Year.EditValue = new DateTime(this.dateEdit_Search_Start_IN_DATE.DateTime.Year, 1, 1);

                this.textBlock_Title_Date.Text = $"{this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd")}~{this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd")}";
            }
            else
            {
                // Presets are computed from the current start date, so repeated week presses step
                // relative to the range already shown.
                DateTime tmp_Date = this.dateEdit_Search_Start_IN_DATE.DateTime;
                string[] tmp_days = CommUtility.fConvert_ToDayTo_XX(arg_Command, tmp_Date);
                this.dateEdit_Search_Year.EditValue = tmp_days[0];
                this.dateEdit_Search_Start_IN_DATE.EditValue = tmp_days[0];
                this.dateEdit_Search_END_IN_DATE.EditValue = tmp_days[1];

                // Only the three week presets rewrite the title, using the year, month and
                // week-of-month keys returned for the new start date.
                if (arg_Command == "pWeek" || arg_Command == "ToWeek" || arg_Command == "nWeek")
                {
                    var f_Output = CommUtility.fConvert_ToDayTo_MonthInWeeks(null, this.dateEdit_Search_Start_IN_DATE.DateTime.Year, this.dateEdit_Search_Start_IN_DATE.DateTime.Month, this.dateEdit_Search_Start_IN_DATE.DateTime.Day);
                    this.textBlock_Title_Date.Text = string.Format("{0}년 {1}월 {2}주차", f_Output["year"].ToString(), f_Output["month"].ToString(), f_Output["week"].ToString());
                }
            }

            // All callers in this class pass true, so both queries run after every range change.
            if (arg_is_Search)
            {
                this.mUser_Select_Summary();
                this.mUser_Select_ImportList();
            }
        }

        private void button_Print(object sender, RoutedEventArgs e)
        {
            // In the free edition printing stops here with an error message.
            if (App.ThisVersion == SystemVersion.CMS2FREE)
            {
                MessageBox.Show("무료버전은 이용하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            f20_1312_ExpenseCDV_Report win = new f20_1312_ExpenseCDV_Report();
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Data is set before the window's own init runs, and dataList is passed by reference,
            // so the report uses the rows currently in the grid.
            win.fUser_SetData(this.textBlock_Title_Date.Text, this.textBlock_WriteDay.Text, this.textBlock_tot_amt.Text, dataList, true);

            win.fUserInitControl();
            win.ShowDialog();
        }
        private void button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Builds the write-day text from the edited boxes in the same format as the init step,
            // without checking that they form a valid date.
            string tmpStr = string.Format("{0}년 {1}월 {2}일", this.textBox_yy.Text, this.textBox_mm.Text, this.textBox_dd.Text);
            this.textBlock_WriteDay.Text = tmpStr;
        }
        #endregion //Event
    }
}
