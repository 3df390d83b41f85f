/*
 * Runs a finance conditions report screen. A day, week or month search fills a shared hashtable
 * and a report grid, and the print button passes both to a report window. The constructor and the
 * refresh button run fUserInitControl, which resets the dataset, the hashtable and the fields,
 * then calls the week button's handler so the first view already shows a week search. Each search
 * goes through m_SearchDay_Run: it moves the date range, sets captions for the mode, queries the
 * totals, loads the grid and binds the hashtable into the fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors;
using ChurchManager;
using ChurchManager.Library;
using ChurchManager.ViewWindow.PrintTemplate;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.Printing;

namespace ChurchManager.ViewWindow.Pages

{
	/// <summary>
	/// PrintOutConditions.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class PrintOutConditions : UserControl
	{
		/// <summary>
		/// Typed dataset whose Finance_InOut_Static table feeds the grid; it is created once and
		/// reused on every reset.
		/// </summary>
		DsDataReport dsReport;
		/// <summary>
		/// Report values by key: date_s/date_e for the range, month/week captions, b1, b2, c1 and
		/// c2 totals, f1/f2 entered amounts, and sumIn/sumOut taken from the SUM row. Amounts
		/// b1..f2 are stored as formatted strings and sumIn/sumOut as decimals.
		/// </summary>
		Hashtable dataHash;
		DataTable dataList;
		/// <summary>
		/// Holds "day", "week" or "month", set by m_SearchDay_Run; mUser_Select_Summary uses it to
		/// pick a one-day range or the full start-to-end range.
		/// </summary>
		string reportType = "";

		public PrintOutConditions()
		{
			this.InitializeComponent();

			// Runs the full reset and the first search straight away, so the named controls must
			// already exist from InitializeComponent.
			fUserInitControl();
		}

		private void UserControl_Initialized(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Full reset for the constructor and the refresh button, in this order: masks, dataset,
		/// hashtable, fields, default dates, then a week search started through the week button's
		/// CommandParameter.
		/// </summary>
		private void fUserInitControl()
		{
			/* == Valid Field Init =================================*/
			/* ==============================================================*/
			textEdit_to_OverMoney.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
			textEdit_to_CurrentMoney.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

			textEditSettings_IN_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
			textEditSettings_OUT_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();

			/* == DataSet Init =================================*/
			/* ==============================================================*/
			if (dsReport == null)
			{
				dsReport = new DsDataReport();
			}

			if (dataList == null)
			{
				// The grid table is a reference into dsReport, so whatever the fill call loads
				// into dsReport's table shows up in the grid through DefaultView.
				dataList = dsReport.Tables["Finance_InOut_Static"];
			}
			else
			{
				dataList.Clear();
			}
			finance_Report_GridControl.ItemsSource = dataList.DefaultView;

			if (dataHash == null)
			{
				// The first run adds every key and later runs overwrite them. The key set never
				// changes, so bind reads never hit a missing key, which would give null and fail
				// on ToString.
				dataHash = new Hashtable();
				dataHash.Add("date_s", "");
				dataHash.Add("date_e", "");
				dataHash.Add("month", "__월 ");
				dataHash.Add("week", "__주차 ");
				dataHash.Add("b1", "");
				dataHash.Add("b2", "");
				dataHash.Add("b3", "");
				dataHash.Add("c1", "");
				dataHash.Add("c2", "");
				dataHash.Add("c3", "");
				dataHash.Add("f1", "");
				dataHash.Add("f2", "");
				dataHash.Add("sumIn", (decimal)0.00);
				dataHash.Add("sumOut", (decimal)0.00);
			}
			else
			{
				dataHash["date_s"] = "";
				dataHash["date_e"] = "";
				dataHash["month"] = "__월 ";
				dataHash["week"] = "__주차 ";
				dataHash["b1"] = "";
				dataHash["b2"] = "";
				dataHash["b3"] = "";
				dataHash["c1"] = "";
				dataHash["c2"] = "";
				dataHash["c3"] = "";
				dataHash["f1"] = "";
				dataHash["f2"] = "";
				dataHash["sumIn"] = (decimal)0.00;
				dataHash["sumOut"] = (decimal)0.00;
			}

			mUser_ViewField_Init();

			/* == combox, text init =================================*/
			mUser_SearchField_Init();

			/* == search =================================*/
			button_SearchDay_Click(button_toWeek, null);

		}
		private void mUser_SearchField_Init()
		{
			// Today's date comes from App.dbCmdHelper and is kept on App, so the defaults follow
			// that source.
			App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
			
			dateEdit_Search_Year.EditValue =  App.appDateTimeNowInit;
			// For the "ToWeek" command, dt[0] is the range start and dt[1] the range end.
			string[] dt = CommUtility.fConvert_ToDayTo_XX("ToWeek", dateEdit_Search_Year.DateTime);
			dateEdit_Search_Start_IN_DATE.EditValue  = dt[0];
			dateEdit_Search_END_IN_DATE.EditValue = dt[1];
		}

		private void mUser_ViewField_Init()
		{
			// Leaves f1, f2, sumIn and sumOut as they are; only fUserInitControl resets those
			// keys.
			if (dataList != null && dataList.Rows.Count > 0)
			{
				dataList.Clear();
			}

			if (dataHash != null)
			{
				dataHash["date_s"] = "";
				dataHash["date_e"] = "";
				dataHash["month"] = "__월 ";
				dataHash["week"] = "__주차 ";
				dataHash["b1"] = "";
				dataHash["b2"] = "";
				dataHash["b3"] = "";
				dataHash["c1"] = "";
				dataHash["c2"] = "";
				dataHash["c3"] = "";
			}
			
			textBlock_Month.Text = "";
			textBlock_Week.Text = "";

			textBlock_B01.Text = "";
			textBlock_B02.Text = "";
			textBlock_B03.Text = "";
			textBlock_C01.Text = "";
			textBlock_C02.Text = "";
			textBlock_C03.Text = "";

			textEdit_toWeek_Income.Text = "";
			textEdit_toWeek_Expose.Text = "";
			textEdit_toFrom_Income.Text = "";
			textEdit_toFrom_Expose.Text = "";
			textEdit_to_OverMoney.Text = "";
			textEdit_to_CurrentMoney.Text = "";
		}

		private void mUser_SearchField_Bind()
		{
			textBlock_Month.Text = dataHash["month"].ToString();
			textBlock_Week.Text = dataHash["week"].ToString();

			textBlock_B01.Text = dataHash["b1"].ToString();
			textBlock_B02.Text = dataHash["b2"].ToString();
			// B03 and C03 show the entered amounts f1 and f2, not b3 and c3.
			textBlock_B03.Text = dataHash["f1"].ToString();
			textBlock_C01.Text = dataHash["c1"].ToString();
			textBlock_C02.Text = dataHash["c2"].ToString();
			textBlock_C03.Text = dataHash["f2"].ToString();

			textEdit_toWeek_Income.Text	= dataHash["b1"].ToString();
			textEdit_toWeek_Expose.Text	= dataHash["c1"].ToString();
			textEdit_toFrom_Income.Text	= dataHash["b2"].ToString();
			textEdit_toFrom_Expose.Text		= dataHash["c2"].ToString();
			textEdit_to_OverMoney.Text		= dataHash["f1"].ToString();
			textEdit_to_CurrentMoney.Text	= dataHash["f2"].ToString();

			finance_Report_TableView.MoveFirstRow();
			// Apply re-reads the two amount boxes just filled from f1 and f2 and writes the
			// reformatted values back, so the hashtable and the B03/C03 blocks match.
			button_Apply_Click(null, null);
		}
		private void mUser_Select_Summary()
		{
			/* == 주단위 =================================*/
			string start_date_D = "";
			string end_date_D   = "";
			// Day mode uses the start date for both ends and ignores the end date field; a start
			// on the 5th gives a 5th-to-5th query.
			if (reportType == "day")
			{
				start_date_D = dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
				end_date_D   = dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			}
			else // 월단위, 주단위
			{
				start_date_D = dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
				end_date_D   = dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			}
			// Only elements 0 and 3 of the result are read. Element 0 becomes b1, shown in the
			// period income box, and element 3 becomes c1, shown in the expense box.
			decimal[] dataMonth = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(start_date_D, end_date_D);

			dataHash["b1"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(dataMonth[0]);
			dataHash["c1"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(dataMonth[3]);

			/* == 년단위 =================================*/
			DateTime start_date_Y = new DateTime(dateEdit_Search_Year.DateTime.Year, 1, 1);
			// The year range comes from the year field: for year Y, Y-01-01 plus one year minus
			// one day gives Y-12-31.
			DateTime end_date_Y = start_date_Y.AddYears(1).AddDays(-1);

			if (end_date_Y.Year > start_date_Y.Year)
			{
				start_date_Y = new DateTime(end_date_Y.Year, 1, 1);
			}

			// The same query over the whole year gives b2 and c2, shown in the year income and
			// expense boxes.
			decimal[] dataYear = App.dbCmdHelper.mFinance_Statics_DateFrom_InOut(start_date_Y.ToString("yyyy-MM-dd"), end_date_Y.ToString("yyyy-MM-dd"));
			dataHash["b2"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(dataYear[0]);
			dataHash["c2"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(dataYear[3]);

			// These two labels show the start and end year of that range.
			textBlock_year_in_total.Text  = start_date_Y.Year.ToString();
			textBlock_year_out_total.Text = end_date_Y.Year.ToString();

		}

		private void mUser_Select_ImportList()
		{
			/* == grid DB select =================================*/
			string start_date = dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			string end_date   = dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			string year       = dateEdit_Search_Year.DateTime.Year.ToString();

			// Loads the grid rows for the start-to-end range from the date fields into dsReport,
			// whatever the mode.
			App.dbCmdHelper.mFinance_Statics_InOut(dsReport, start_date, end_date);

			if (dataList.Rows.Count > 0)
			{
				// The query result carries a totals row marked column_type 'SUM'. Its amounts go
				// to sumIn/sumOut and the row is removed so the grid does not list it. If no SUM
				// row exists, sumIn/sumOut keep their earlier values.
				DataRow[] rows = dataList.Select("column_type = 'SUM'");
				if (rows.Count() > 0)
				{
					dataHash["sumIn"]  = (decimal)rows[0]["in_ex_Amount"];
					dataHash["sumOut"] = (decimal)rows[0]["out_ex_Amount"];
					dataList.Rows.Remove(rows[0]);
				}
			}
		}

		private void button_c_reflash_Click(object sender, RoutedEventArgs e)
		{
			fUserInitControl();
		}


		private void button_SearchDay_Click(object sender, RoutedEventArgs e)
		{
			// Each search button carries its command (for example "pDay", "ToWeek", "nWeek") in
			// CommandParameter; a blank one does nothing.
			string arg_Command = ((Button)sender).CommandParameter.ToString();

			if (string.IsNullOrWhiteSpace(arg_Command))
			{
				return;
			}

			m_SearchDay_Run(arg_Command, true);
		}

		private void m_SearchDay_Run(string arg_Command, bool arg_is_Search)
		{
			/* == init =========================================*/
			App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

			// An empty start date gets today in all three fields, so the range conversion below
			// has a base date.
			if (string.IsNullOrWhiteSpace(dateEdit_Search_Start_IN_DATE.Text))
			{
				dateEdit_Search_Year.EditValue          = App.appDateTimeNowInit;
				dateEdit_Search_Start_IN_DATE.EditValue = App.appDateTimeNowInit;
				dateEdit_Search_END_IN_DATE.EditValue   = App.appDateTimeNowInit;
			}

			// The command moves the range relative to the current start date, so repeated
			// previous/next clicks step from where the range now is. The year field gets the new
			// start, so the year totals follow it.
			string[] tDate = CommUtility.fConvert_ToDayTo_XX(arg_Command, dateEdit_Search_Start_IN_DATE.DateTime);
			dateEdit_Search_Year.EditValue          = tDate[0];
			dateEdit_Search_Start_IN_DATE.EditValue = tDate[0];
			dateEdit_Search_END_IN_DATE.EditValue   = tDate[1];

			// The start date is editable only in day mode; the day case below clears this flag.
			dateEdit_Search_Start_IN_DATE.IsReadOnly = true;

			Hashtable h;
			//== Common Routine ================================================
			switch (arg_Command)
			{
				case "pDay": case "nDay": case "ToDay":
					reportType = "day";
					dataHash["month"] = string.Format("{0}년 {1}월", dateEdit_Search_Year.DateTime.Year.ToString(), dateEdit_Search_Year.DateTime.Month.ToString());
					dataHash["week"]  = string.Format("{0}일" , dateEdit_Search_Year.DateTime.Day.ToString());
					textBlock_to_import.Text  = "일수입";
					textBlock_to_expose.Text  = "일지출";
					textBlock_to_R_import.Text = "금일수입";
					textBlock_to_R_expose.Text = "금일지출";
					dateEdit_Search_Start_IN_DATE.IsReadOnly = false;
					break;

				case "pWeek": case "ToWeek": case "nWeek":
					reportType = "week";

					// Week captions come from CommUtility's month/week split of the start date,
					// for example h["month"] + "월" and h["week"] + "주간".
					h = CommUtility.fConvert_ToDayTo_MonthInWeeks((DayOfWeek?)null, dateEdit_Search_Start_IN_DATE.DateTime.Year, dateEdit_Search_Start_IN_DATE.DateTime.Month, dateEdit_Search_Start_IN_DATE.DateTime.Day);
					dataHash["month"] = h["month"].ToString() + "월";
					dataHash["week"]  = h["week"].ToString()  + "주간";
					textBlock_to_import.Text  = "주수입";
					textBlock_to_expose.Text  = "주지출";
					textBlock_to_R_import.Text = "금주수입";
					textBlock_to_R_expose.Text = "금주지출";
					break;

				// Any command not listed above, including month commands, ends here and uses month
				// captions.
				default:
					reportType = "month";
					dataHash["month"] = dateEdit_Search_Year.DateTime.Month.ToString() + "월";
					dataHash["week"]  = "";
					textBlock_to_import.Text  = "월수입";
					textBlock_to_expose.Text  = "월지출";
					textBlock_to_R_import.Text = "이달수입";
					textBlock_to_R_expose.Text = "이달지출";
					break;
			}

			dataHash["date_s"] = dateEdit_Search_Start_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			dataHash["date_e"] = dateEdit_Search_END_IN_DATE.DateTime.ToString("yyyy-MM-dd");

			// Order matters: the summary and the list fill the hashtable first, then bind copies
			// it to the fields and runs Apply.
			if (arg_is_Search)
			{
				mUser_Select_Summary();
				mUser_Select_ImportList();
				mUser_SearchField_Bind();
			}
		}


		private void button_Apply_Click(object sender, RoutedEventArgs e)
		{
			decimal  one_money = 0.00m;
			decimal  current_money = 0.00m;

			// When parsing fails, TryParse leaves the amount at 0, so blank or invalid input
			// prints as zero.
			decimal.TryParse(textEdit_to_OverMoney.Text.Trim()    , out one_money);
			decimal.TryParse(textEdit_to_CurrentMoney.Text.Trim() , out current_money);

			dataHash["f1"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(one_money);
			dataHash["f2"] = CommUtility.Get_CurrencyPoint_Decimal_ToString(current_money);

			textBlock_B03.Text = dataHash["f1"].ToString();
			textBlock_C03.Text = dataHash["f2"].ToString();
		}

		private void button_Print(object sender, RoutedEventArgs e)
		{
			// The free edition stops here with an error message before any report is built.
			if (App.ThisVersion == SystemVersion.CMS2FREE)
			{
				MessageBox.Show("무료버전은 이용하실수 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			f20_0713_ConditionsReport child_page = new f20_0713_ConditionsReport();
			child_page.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// The report gets this page's own table and hashtable, so it prints what the last
			// search and Apply left there. The data is handed over before the report's own init
			// call, and ShowDialog keeps the window modal.
			child_page.fUser_SetData(dataList, dataHash);
			child_page.fUserInitControl();
			child_page.ShowDialog();
		}
	}
}
