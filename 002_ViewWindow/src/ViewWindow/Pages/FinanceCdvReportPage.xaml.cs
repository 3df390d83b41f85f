/*
 * Shows a finance report grid for a chosen date range, along with a period total and a write date,
 * and opens a printable report from the same data. The constructor runs fUserInitControl, which
 * creates or clears the shared dataList, binds it to the grid, resets the write-date fields, sets
 * the search dates from App.appDateTimeNowInit and runs a week search. Every search goes through
 * m_SearchDay_Run, which settles the start date, end date and title, then loads the total and
 * refills dataList in place. Printing hands the title, write date, total text and dataList to a
 * modal report window.
 */
using ChurchManager.ViewWindow.PrintTemplate;
using DevExpress.Xpf.Printing;
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// Interaction logic for FinanceCdvReportPage
    /// </summary>
    public partial class FinanceCdvReportPage : UserControl
    {
        /// <summary>
        /// Backing table for the grid. It is created once, then cleared and refilled in place by
        /// mFinance_Statics_MonthIn, and the same object is passed to the print window.
        /// </summary>
        DataTable dataList;

        public FinanceCdvReportPage()
        {
            InitializeComponent();

            fUserInitControl();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            
        }

        private void fUserInitControl()
        {
            //금액 형식으로 표시 하기 위함
            this.textEditSettings_amount.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

            // The first call builds the table from mFinance_Statics_MonthIn_DataSet. Later calls
            // from the refresh button only clear its rows, so the grid and the print window keep
            // working with one table.
            if (dataList == null)
            {
                dataList = App.dbCmdHelper.mFinance_Statics_MonthIn_DataSet();
            }
            else
            {
                dataList.Clear();
            }
            this.finance_Report_GridControl.ItemsSource = dataList.DefaultView;
            
            mUser_ViewField_Init();
            mUser_SearchField_Init();
            // Simulates a click on button_toWeek, so the first load runs a search with that
            // button's CommandParameter along the same path a user click takes.
            button_SearchDay_Click(this.button_toWeek, null);

        }

        private void mUser_SearchField_Init()
        {
            // Refreshes the shared App.appDateTimeNowInit from App.dbCmdHelper.get_ToDay() before
            // it is used as the base date.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;
            // Element 0 of the returned array is used as the range start and element 1 as the
            // range end, here for the "ToWeek" command around the year field's date.
            string[] dateTime_ToWeek = CommUtility.fConvert_ToDayTo_XX("ToWeek", dateEdit_Search_Year.DateTime);
            this.dateEdit_Search_Start_IN_DATE.EditValue = dateTime_ToWeek[0];
            this.dateEdit_Search_END_IN_DATE.EditValue = dateTime_ToWeek[1];
        }

        private void mUser_ViewField_Init()
        {
            if (dataList != null && dataList.Rows.Count > 0)
            {
                dataList.Clear();
            }

            // Splits App.appDateTimeNowInit into the editable year, month and day boxes, which
            // button_Apply_Click later reads back.
            this.textBox_yy.Text = App.appDateTimeNowInit.Year.ToString();
            this.textBox_mm.Text = App.appDateTimeNowInit.Month.ToString();
            this.textBox_dd.Text = App.appDateTimeNowInit.Day.ToString();

            string msg = string.Format("{0}년 {1}월 {2}일",
                this.textBox_yy.Text,
                this.textBox_mm.Text,
                this.textBox_dd.Text
                );

            this.textBlock_WriteDay.Text = msg;

            // Clears the total so no stale amount shows until mUser_Select_Summary runs.
            this.textBlock_tot_amt.Text = "";
        }

        /// <summary>
        /// 검색 기간 총 금액
        /// </summary>
        private void mUser_Select_Summary()
        {
            string searchFromDate = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            string searchToDate = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");

            // Dates are passed as yyyy-MM-dd strings. Only element 0 of the returned array is
            // shown, formatted as currency, as the period total.
            decimal[] grid_Summary = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(searchFromDate, searchToDate);

            this.textBlock_tot_amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(grid_Summary[0]);
        }

        private void mUser_Select_ImportList()
        {
            string dateFrom = this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            string dateTo = this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
            // The year comes from dateEdit_Search_Year, which m_SearchDay_Run sets before each
            // search, rather than from the start date directly.
            string yy = this.dateEdit_Search_Year.DateTime.Year.ToString();

            // Refills this.dataList in place instead of returning a new table, so the grid's
            // existing DefaultView binding shows the new rows.
            App.dbCmdHelper.mFinance_Statics_MonthIn(
                    this.dataList,
                    false,
                    yy,
                    dateFrom,
                    dateTo
                );

            // Moves the grid back to the first row after the refill.
            this.finance_Report_TableView.MoveFirstRow();
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            fUserInitControl();
        }

        private void button_SearchDay_Click(object sender, RoutedEventArgs e)
        {
            Button _Button_sender = sender as Button;

            // The button's CommandParameter names the range command; a blank one ends the handler
            // without searching.
            string arg_Command = _Button_sender.CommandParameter.ToString();

            if (String.IsNullOrWhiteSpace(arg_Command))
            {
                return;
            }

            m_SearchDay_Run(arg_Command, true);
        }

        private void dateEdit_Search_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Pressing Enter in a date box searches with the dates exactly as typed, through
                // the "fromDate" branch.
                m_SearchDay_Run("fromDate", true);
            }
        }

        private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
        {

            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            // With no start date there is nothing to shift from, so the year, start and end fields
            // all fall back to today.
            if (String.IsNullOrWhiteSpace(this.dateEdit_Search_Start_IN_DATE.Text))
            {
                dateEdit_Search_Year.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
                this.dateEdit_Search_END_IN_DATE.EditValue = App.appDateTimeNowInit;
            }


            // "fromDate" keeps the user's range. The year field moves to 1 January of the start
            // year, and the title reads start~end with both dates in yyyy-MM-dd.
            if (arg_Command == "fromDate")
            {
                this.dateEdit_Search_Year.EditValue = new DateTime(this.dateEdit_Search_Start_IN_DATE.DateTime.Year,1,1);
                this.textBlock_Title_Date.Text = string.Format("{0}~{1}",
                                                  this.dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd"),
                                                  this.dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd")
                                              );
            }
            else
            {
                // Other commands derive a new range from the current start date, so each click
                // works from the start date that the previous click left.
                System.DateTime _DateTime = this.dateEdit_Search_Start_IN_DATE.DateTime;

                string[] dateTime_ToWeek =CommUtility.fConvert_ToDayTo_XX(arg_Command,_DateTime);

                this.dateEdit_Search_Year.EditValue = dateTime_ToWeek[0]; 
                this.dateEdit_Search_Start_IN_DATE.EditValue = dateTime_ToWeek[0];
                this.dateEdit_Search_END_IN_DATE.EditValue = dateTime_ToWeek[1];

                // Only the three week commands rewrite the title, as year, month and week-of-month
                // taken from the Hashtable keys "year", "month" and "week"; any other command
                // leaves the previous title in place.
                switch(arg_Command)
                {
                    case "pWeek":
                    case "ToWeek":
                    case "nWeek":
                        System.Collections.Hashtable dd = CommUtility.fConvert_ToDayTo_MonthInWeeks(null, dateEdit_Search_Start_IN_DATE.DateTime.Year, dateEdit_Search_Start_IN_DATE.DateTime.Month, dateEdit_Search_Start_IN_DATE.DateTime.Day);

                        this.textBlock_Title_Date.Text = string.Format("{0}년 {1}월 {2}주차"
                                                                        , dd["year"].ToString()
                                                                        , dd["month"].ToString()
                                                                        , dd["week"].ToString()
                                                                    );

                        break;
                }


            }

            // Both callers pass true. The summary is loaded before the list, and both read the
            // dates settled above.
            if (arg_is_Search)
            {
                this.mUser_Select_Summary();
                this.mUser_Select_ImportList();
            }
        }

        private void button_Print(object sender, RoutedEventArgs e)
        {
            // The free edition stops here with an error message and opens no report window.
            if (true == (App.ThisVersion == SystemVersion.CMS2FREE))
            {
                MessageBox.Show("무료버전은 이용하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            f20_1312_ExpenseCDV_Report dd = new f20_1312_ExpenseCDV_Report();
            dd.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            //날짜 설정
            string _Title_Date = this.textBlock_Title_Date.Text;
            // These strings are taken from what is on screen, so a write date changed through
            // button_Apply_Click is what gets printed.
            string _WriteDay = this.textBlock_WriteDay.Text;
            string _tot_amt = this.textBlock_tot_amt.Text;

            // Data is handed over before fUserInitControl is called, and ShowDialog keeps this
            // page waiting until the report window closes.
            dd.fUser_SetData(_Title_Date, _WriteDay, _tot_amt, dataList, false);
            dd.fUserInitControl();
            dd.ShowDialog();
        }

        private void button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the write date from the three text boxes as typed; for example, month 3 and
            // day 15 end in "3월 15일".
            string msg = string.Format("{0}년 {1}월 {2}일",
                this.textBox_yy.Text,
                this.textBox_mm.Text,
                this.textBox_dd.Text
                );

            this.textBlock_WriteDay.Text = msg;
        }
    }
}
