/*
 * Lists, adds, edits and deletes expense records over a date range, and shows running totals. The
 * constructor hides the side panels and calls m_Initialize_Class, which sets currency masks,
 * resets the search and input controls, loads the account codes into the lookups and then runs a
 * first search. Search, insert, edit and delete all go through App.dbCmdHelper against the
 * FINANCE_EXPENSE table in dsUcms_Expense. The grid is bound to that table's DefaultView, so row
 * changes show without rebinding. After each change m_GridList_Summary_Reload recomputes the grid
 * count and total, the per-account list for the search period, and the year, month, week and day
 * totals. Editing one record opens a detail page in navFrameOutcome, which is created once and
 * re-initialized on each open.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChurchManager.Library;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;

namespace ChurchManager.ViewWindow.Pages
{
	public partial class _1203_Finance_Outcome : UserControl
	{
		#region Member Define
		private DsUCMS dsUcms_Code;
		/// <summary>
		/// mFinance_Expense_Select fills this data set, so dtIExpense must be taken from it for
		/// query results to reach the grid.
		/// </summary>
		private DsUCMS dsUcms_Expense;
		/// <summary>
		/// Backing table of the grid; new records are inserted at index 0 and deleted records are
		/// removed from it directly.
		/// </summary>
		private DataTable dtIExpense;

		private DsChartControl dxr;
		/// <summary>
		/// The FinanceExpose_OrganOfYear table from dxr; it feeds listBox_AccoutSummary and is
		/// refilled by m_Summary_Select.
		/// </summary>
		private DataTable dt2DChart;

		/// <summary>
		/// These three are created on the first mUser_Summary_Select and then reused; the table is
		/// cleared before each of its four queries.
		/// </summary>
		private DsUCMS dsUcms;
		private DsChartControl dsChartSummary;
		private DataTable dtChartSummary_Expose;

		/// <summary>
		/// Created on the first fn_UpdateShow and kept, so later opens only re-initialize it.
		/// </summary>
		private _1202_Finance_Outcome_Detail win_outcom_detail;
		/// <summary>
		/// Created on the first button_OutcomList_Show and kept for reuse.
		/// </summary>
		private _1304_OutcomeList outcomeList;
		#endregion Member Define

		#region Method Define
		public _1203_Finance_Outcome()
		{
			InitializeComponent();

			// Both editing panels start hidden and the account summary starts visible;
			// m_Summary_Select returns early when grid_AccSummary is hidden, so this lets the
			// first search fill the summary list.
			this.navFrameOutcome.Visibility = Visibility.Collapsed;
			this.grid_Panel_Insert.Visibility = Visibility.Collapsed;

			this.grid_AccSummary.Visibility = Visibility.Visible;
			m_Initialize_Class();
		}

		#region Initialize Class
		private void m_Initialize_Class()
		{
			//통화 설정 적용
			this.TextEditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
			this.textEdit_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
			// App._CurrencyPoint is parsed as a decimal to give the default amount; Decimal.Parse
			// throws if that string is not numeric.
			this.textEdit_AMOUNT.EditValue = Decimal.Parse(App._CurrencyPoint);

			this.navFrameOutcome.Visibility = Visibility.Collapsed;

			m_Init_Control();
			m_Init_Data();

			// The first search runs through the click handler, so the grid and all totals are
			// filled when the page opens.
			this.button_Search_Import_List_Click(this.button_Search_Import_List, null);
			this.button_Search_Import_List.Focus();
		}

		private void m_Init_Control()
		{
			m_Init_Search_Default();
			m_Init_Input_Default();
		}

		private void m_Init_Search_Default()
		{
			//Search Control Init
			String[] usrDay = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);

			// Index 0 of the returned pair is used as the range start and index 1 as the range
			// end.
			this.dateEdit_Search_S_IN_DATE.EditValue = usrDay[0];
			this.dateEdit_Search_E_IN_DATE.EditValue = usrDay[1];

			// Index -1 clears the account filter, so m_Expense_Select sends a null account list.
			this.lookUpEdit_Search.SelectedIndex = -1;
			this.textEdit_Search_COMMENT.Text = "";
		}

		private void m_Init_Input_Default()
		{
			//Regist Control Init
			String[] usrDay = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);

			this.dateEdit_IN_DATE.EditValue = usrDay[0];

			this.lookUpEditAccount.SelectedIndex = -1;
			this.lookUpEditAccount.Text = null;

			// Resets the amount to the same currency default that m_Initialize_Class sets.
			this.textEdit_AMOUNT.EditValue = Decimal.Parse(App._CurrencyPoint);
			this.textEdit_FO_COMMENT.Text = "";
		}

		private void m_Init_Data()
		{
			//Insert Source Table Init
			this.dsUcms_Code = null;
			this.dsUcms_Code = new DsUCMS();

			//Search Source Table Init
			this.dsUcms_Expense = null;
			this.dsUcms_Expense = new DsUCMS();



			//Summary Source Table Init
			this.dxr = new DsChartControl();
			this.dt2DChart = dxr.Tables["FinanceExpose_OrganOfYear"];

			//Code Table Init
			try
			{
				DataTable _dtCode = new DsUCMS().Tables["CHRIST_CODE"];
				// Fills _dtCode with account codes; the same DefaultView instance is then shared
				// by the search lookup, the input lookup and the grid column, so all three show
				// the same rows.
				App.dbCmdHelper.mChristCode_TreeSelect(_dtCode, false, true, false, 20);

				this.lookUpEdit_Search.ItemsSource = _dtCode.DefaultView;
				this.lookUpEdit_Search.SelectedIndex = -1;
				this.lookUpEdit_Search.Text = null;

				this.lookUpEditAccount.ItemsSource = _dtCode.DefaultView;
				this.lookUpEditAccount.SelectedIndex = -1;
				this.lookUpEditAccount.Text = null;

				this.gridColumn_lookUpEditAccount.ItemsSource = _dtCode.DefaultView;

				// Only binds the list here; its rows arrive later from m_Summary_Select.
				this.listBox_AccoutSummary.ItemsSource = dt2DChart.DefaultView;
			}
			catch (Exception ex)
			{
				// A failure only shows a message, and initialization goes on to bind the expense
				// table.
				MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
			}

			dtIExpense = dsUcms_Expense.Tables["FINANCE_EXPENSE"];
			// Cleared so the grid starts empty until the first search fills it.
			dtIExpense.Clear();

			this.ExpenseList_GridControl.ItemsSource = dtIExpense.DefaultView;
		}
		#endregion Initialize Class
		#endregion Method Define


		#region Controll - Handler
		#region Methods
		#region List Mehod
		#region Query
		private void m_Expense_Select()
		{
			// The start date is required, but the end date is optional; an empty end date is sent
			// as null.
			if (String.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
			{
				MessageBox.Show("조회일자를 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
				this.dateEdit_Search_S_IN_DATE.Focus();
				return;
			}

			//시작일/종료일 가져오기
			String sDate = null;
			String eDate = null;

			if (!String.IsNullOrWhiteSpace(this.dateEdit_Search_S_IN_DATE.Text.Trim()))
			{
				// Dates go to the query as "yyyy-MM-dd" strings.
				sDate = this.dateEdit_Search_S_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			}
			if (!String.IsNullOrWhiteSpace(this.dateEdit_Search_E_IN_DATE.Text.Trim()))
			{
				eDate = this.dateEdit_Search_E_IN_DATE.DateTime.ToString("yyyy-MM-dd");
			}

			//지출계정
			ArrayList str_accountList = null;
			// The single selected account's CD_SEQ is wrapped in an ArrayList; null means no
			// account filter.
			if (this.lookUpEdit_Search.SelectedIndex >= 0)
			{
				str_accountList = new ArrayList();
				DataRowView drv = (DataRowView)this.lookUpEdit_Search.SelectedItem;
				str_accountList.Add(drv["CD_SEQ"]);
			}

			//내용
			ArrayList str_commentList = null;
			// The comment filter is the trimmed search text; blank text sends null.
			if (!String.IsNullOrWhiteSpace(textEdit_Search_COMMENT.Text))
			{
				str_commentList = new ArrayList();
				str_commentList.Add(this.textEdit_Search_COMMENT.Text.Trim());
			}

			try
			{
				// Clearing before the fill makes results replace the old rows rather than append
				// to them.
				dtIExpense.Clear();
				App.dbCmdHelper.mFinance_Expense_Select(dsUcms_Expense, false, null, null, null, null, sDate, eDate, null, null, null, null, str_accountList, null, str_commentList);
			}
			catch (Exception ex)
			{
				MessageBox.Show("일반 지출 내역 불러오기가 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}
		#endregion Query

		#region Proc
		/// <summary>
		/// Validates date, account and a non-zero amount, builds a new row, and inserts it through
		/// the db helper. It then stores the returned key in FO_SEQ, puts the row at the top of the
		/// grid and reloads the totals. It returns true only when all of that succeeds.
		/// </summary>
		private Boolean mUser_Expense_Insert()
		{
			#region Input Check
			//일자
			if (String.IsNullOrWhiteSpace(this.dateEdit_IN_DATE.Text))
			{
				MessageBox.Show("지출일자를 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
				this.dateEdit_IN_DATE.Focus();
				return false;
			}

			//계정
			if (this.lookUpEditAccount.Text == null || String.IsNullOrWhiteSpace(this.lookUpEditAccount.Text.ToString()) || this.lookUpEditAccount.SelectedIndex < 0)
			{
				MessageBox.Show("지출계정을 선택하여 주세요", "[계정선택]", MessageBoxButton.OK, MessageBoxImage.Warning);
				this.lookUpEditAccount.Focus();
				return false;
			}

			//금액
			decimal amount = new decimal(0.00);
			if (this.textEdit_AMOUNT.EditValue != null)
			{
				amount = Decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());
			}
			if (this.textEdit_AMOUNT.EditValue == null || String.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
			{
				MessageBox.Show("금액을 입력하여 주세요");
				this.textEdit_AMOUNT.Focus();
				return false;
			}

			// Zero is refused even though it parses, so an amount left at zero cannot be saved.
			if (amount == new decimal(0.00))
			{
				MessageBox.Show("금액을 입력하여 주세요.");
				this.textEdit_AMOUNT.Focus();
				return false;
			}
			#endregion Input Check


		
			DataRow drNew = dtIExpense.NewRow();
			drNew["FO_GRID_CHECKED"] = false;
			drNew["FO_SEQ"] = DBNull.Value;
			drNew["FO_OUT_DATE"] = dateEdit_IN_DATE.DateTime;
			drNew["FO_REG_ADM_SEQ"] = 0;
			drNew["FO_AMOUNT"] = amount;
			drNew["FO_EXPENSE_TYPE"] = DBNull.Value;
			drNew["FO_ORG_SEQ"] = DBNull.Value;
			// The validation above already rejects an empty selection, so the else branch is the
			// one reached. It copies CD_SEQ and EXT_CD_TEXT so the grid can show the account text
			// without a reload.
			if (this.lookUpEditAccount.SelectedItem == null || this.lookUpEditAccount.Text == null || String.IsNullOrWhiteSpace(this.lookUpEditAccount.Text.ToString()) || this.lookUpEditAccount.SelectedIndex < 0)
			{
				drNew["FO_ACCOUNT"] = DBNull.Value;
				drNew["EXT_FO_ACCOUNT_FULL_TEXT"] = DBNull.Value;
			}
			else
			{
				DataRow dr_ACCOUNT = ((DataRowView)this.lookUpEditAccount.SelectedItem).Row;
				drNew["FO_ACCOUNT"] = dr_ACCOUNT["CD_SEQ"];

				string FULL_TEXT = "";
				if (dr_ACCOUNT["EXT_CD_TEXT"] != null && dr_ACCOUNT["EXT_CD_TEXT"] != DBNull.Value)
				{
					FULL_TEXT = dr_ACCOUNT["EXT_CD_TEXT"].ToString();
				}
				drNew["EXT_FO_ACCOUNT_FULL_TEXT"] = FULL_TEXT;
			}

			// Single quotes are stripped before the empty test, so a comment of only quotes, such
			// as "''", is stored as DBNull.
			if (String.IsNullOrEmpty(this.textEdit_FO_COMMENT.Text.Trim().Replace("'", "")))
			{
				drNew["FO_COMMENT"] = DBNull.Value;
			}
			else
			{
				drNew["FO_COMMENT"] = this.textEdit_FO_COMMENT.Text.Trim().Replace("'", "");
			}

			drNew["FO_USED"] = true;
			drNew["FO_DEELTED"] = false;

			Int64 iCNT;

			try
			{
				// The returned Int64 becomes FO_SEQ, which mUser_Import_Delete later uses as the
				// record key.
				iCNT = App.dbCmdHelper.mFinance_Expensee_Insert(drNew);
				drNew["FO_SEQ"] = iCNT;
			}
			catch (Exception ex)
			{
				// On failure the row is never added to dtIExpense, so the grid is unchanged.
				drNew.CancelEdit();
				drNew = null;
				MessageBox.Show("입력이 실패하였습니다. 다시 시도하여 주세요[E7001]\n" + ex.Message);
				return false;
			}

			//Grid List Refresh
			dtIExpense.Rows.InsertAt(drNew, 0);
			this.m_GridList_Summary_Reload();

			return true;
		}

		/// <summary>
		/// Stamps the focused row and sends it to the db helper; a negative result is turned into
		/// an exception. On any failure it cancels the grid's row edit and rethrows, so
		/// ExpenseList_TableView_CellValueChanged can restore the old values.
		/// </summary>
		private void mUser_Import_Update()
		{
			if (this.ExpenseList_GridControl.SelectedItem == null) return;

			DataRow drCurrent = (this.ExpenseList_GridControl.SelectedItem as DataRowView).Row;
			Int64 iCNT = -1;

			try
			{
				drCurrent["FO_MOD_TIMESTAMP"] = System.DateTime.Now;
				drCurrent["FO_MOD_ADM_SEQ"] = 0;

				// The fixed value 742 is written to FO_EXPENSE_TYPE on every update.
				drCurrent["FO_EXPENSE_TYPE"] = 742;
				iCNT = App.dbCmdHelper.mFinance_Expenset_Update(drCurrent);
				if (iCNT < 0)
				{
					throw new Exception("데이터를 수정하지 못하였습니다. [NE001]");
				}

				// The grid edit is committed only after the database update has returned a
				// non-negative count.
				this.ExpenseList_GridControl.View.CommitEditing();
				m_GridList_Summary_Reload();
			}
			catch (Exception ex)
			{
				this.ExpenseList_GridControl.View.CancelRowEdit();
				throw new Exception(ex.Message, ex);
			}
		}

		private void mUser_Import_Delete()
		{
			// The first pass only checks whether any row is ticked, so the confirmation dialog is
			// skipped when nothing is selected.
			bool bCheckd = false;
			foreach (DataRowView drv in dtIExpense.DefaultView)
			{
				if (drv["FO_GRID_CHECKED"] != null && drv["FO_GRID_CHECKED"] != DBNull.Value && (Boolean)drv["FO_GRID_CHECKED"])
				{
					bCheckd = true;
					break;
				}
			}

			if (!bCheckd)
			{
				MessageBox.Show("삭대할 항목이 선택되지 않았습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			MessageBoxResult dlgResult = MessageBox.Show("정말 삭제하시겠습니까? 삭제된 데이터는 복구 하실수 없습니다.", "삭제", MessageBoxButton.YesNo, MessageBoxImage.Warning);
			if (dlgResult == MessageBoxResult.Yes)
			{
				try
				{
					// Each ticked record is deleted by its FO_SEQ with quotes stripped. A row is
					// removed locally only when the result is above -1. Totals are reloaded after
					// each ticked row. An exception stops the loop, and rows already deleted stay
					// deleted.
					foreach (DataRowView drvCheck in dtIExpense.DefaultView)
					{
						if (drvCheck["FO_GRID_CHECKED"] != null && drvCheck["FO_GRID_CHECKED"] != DBNull.Value && (Boolean)drvCheck["FO_GRID_CHECKED"])
						{
							int iRESULT = -1;
							iRESULT = App.dbCmdHelper.mFinance_Expense_Delete(drvCheck["FO_SEQ"].ToString().Trim().Replace("'", ""), true);
							if (iRESULT > -1)
							{
								dtIExpense.Rows.Remove(drvCheck.Row);
							}

							m_GridList_Summary_Reload();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("삭제에 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}
		#endregion Proc

		#endregion List Mehod
		#region Summary
		private void m_Summary_Select()
		{
			// Clearing first means a hidden summary panel leaves the list empty rather than stale.
			this.dt2DChart.Clear();

			if (this.grid_AccSummary.Visibility != Visibility.Visible)
			{
				return;
			}
			DateTime usrSdate = dateEdit_Search_S_IN_DATE.DateTime;
			DateTime usrEdate = dateEdit_Search_E_IN_DATE.DateTime;

			App.dbCmdHelper.mFinance_Expense_Summary_PeriodDate(dt2DChart, usrSdate, usrEdate);
			// The period total is the sum of TOT_AMOUNT_SUM over the returned rows; for example,
			// rows of 100 and 250 show 350.
			decimal totAmt = dt2DChart.AsEnumerable().Sum(x => x.Field<decimal>("TOT_AMOUNT_SUM"));
			this.textBlock_Summary_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(Decimal.Parse(totAmt.ToString()));
		}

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

			if (dtChartSummary_Expose == null)
			{
				dtChartSummary_Expose = dsChartSummary.Tables["FinanceExpose_AccountOfYear"];
			}

			// Refreshes the shared App.appDateTimeNowInit from dbCmdHelper.get_ToDay;
			// m_Init_Search_Default and Button_Date_Change_Click also read this value.
			App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

			decimal amtYear = new decimal(0.00);
			decimal amtMonth = new decimal(0.00);
			decimal amtWeek = new decimal(0.00);
			decimal amtDay = new decimal(0.00);

			// Each call returns a start and end pair for the current year, month, week or day.
			// These go to the four total queries below in that order.
			String[] YEAR = CommUtility.fConvert_ToDayTo_XX("ToYear", App.appDateTimeNowInit);
			String[] MONTH = CommUtility.fConvert_ToDayTo_XX("ToMonth", App.appDateTimeNowInit);
			String[] WEEK = CommUtility.fConvert_ToDayTo_XX("ToWeek", App.appDateTimeNowInit);
			String[] DAY = CommUtility.fConvert_ToDayTo_XX("ToDay", App.appDateTimeNowInit);

			amtYear = mUser_Summary_Date_Import_Select("out", this.dtChartSummary_Expose, YEAR[0], YEAR[1]);
			amtMonth = mUser_Summary_Date_Import_Select("out", this.dtChartSummary_Expose, MONTH[0], MONTH[1]);
			amtWeek = mUser_Summary_Date_Import_Select("out", this.dtChartSummary_Expose, WEEK[0], WEEK[1]);
			amtDay = mUser_Summary_Date_Import_Select("out", this.dtChartSummary_Expose, DAY[0], DAY[1]);


			this.textBlock_ToYear_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amtYear);
			this.textBlock_ToMonth_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amtMonth);
			this.textBlock_ToWeek_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amtWeek);
			this.textBlock_ToDay_Amt.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(amtDay);
		}

		/// <summary>
		/// With "in" or "out" it picks the income or expense total query; any other value runs no
		/// query and returns 0 because dt was just cleared. It returns the first row's
		/// TOT_AMOUNT_SUM, or 0 when there are no rows or that value is blank.
		/// </summary>
		private decimal mUser_Summary_Date_Import_Select(string inout, DataTable dt, String dayStart, String dayEnd)
		{
			dt.Clear();

			decimal rtnAMT = new decimal(0.00);

			switch (inout)
			{
				case "in":
					App.dbCmdHelper.mFinance_GetSumarry_TotalToYear(dt, null, null, dayStart, dayEnd, null);
					break;
				case "out":
					App.dbCmdHelper.mFinance_Out_Sumarry_TotalToYear(dt, null, dayStart, dayEnd, null);
					break;
			}

			if (dt.Rows.Count > 0 && !String.IsNullOrWhiteSpace(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString()))
			{
				rtnAMT = Decimal.Parse(dt.Rows[0]["TOT_AMOUNT_SUM"].ToString());
			}

			return rtnAMT;
		}

		/// <summary>
		/// Recomputes the grid totals, then the per-account summary list, then the year, month,
		/// week and day totals.
		/// </summary>
		internal void m_GridList_Summary_Reload()
		{
			m_GridList_Summary();
			m_Summary_Select();
			mUser_Summary_Select();
		}

		private void m_GridList_Summary()
		{
			// The "#,##0" format adds group separators; for example, 1234 rows show as "1,234".
			this.textBlock_GridList_Cnt.Text = dtIExpense.Rows.Count.ToString("#,##0");
			decimal totAmt = dtIExpense.AsEnumerable().Sum(x => x.Field<decimal>("FO_AMOUNT"));
			this.textBlock_GridList_Amount.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(Decimal.Parse(totAmt.ToString()));
		}
		#endregion Summary

		#endregion Methods


		#region Event Handler
		#region List Area
		#region Button

		/// <summary>
		/// Toggles the checkboxes based on the first row only. If the first row is checked, every
		/// row is unchecked; otherwise every row is checked. For example, a first row unchecked
		/// with others mixed results in all rows checked.
		/// </summary>
		private void button_GridList_AllCheck_Click(object sender, RoutedEventArgs e)
		{
			if (this.ExpenseList_GridControl.ItemsSource == null)
			{
				return;
			}

			DataTable dt = (this.ExpenseList_GridControl.ItemsSource as DataView).Table;
			if (dt.Rows.Count < 1)
			{
				return;
			}
			if ((Boolean)dt.Rows[0]["FO_GRID_CHECKED"] == true)
			{
				foreach (DataRow drv in dt.Rows)
				{
					drv["FO_GRID_CHECKED"] = false;
				}
			}
			else
			{
				foreach (DataRow drv in dt.Rows)
				{
					drv["FO_GRID_CHECKED"] = true;
				}
			}
		}

		#region Insert, Update, Delete Button
		/// <summary>
		/// The delete button is enabled only when a row has focus. While the detail frame is open
		/// it follows the focus to the new row.
		/// </summary>
		private void ExpenseList_TableView_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
		{
			if (this.ExpenseList_GridControl.GetFocusedRow() == null)
			{
				this.button_Expense_Delete.IsEnabled = false;
			}
			else
			{
				this.button_Expense_Delete.IsEnabled = true;
			}

			if (this.navFrameOutcome.Visibility == Visibility.Visible)
			{
				fn_UpdateShow();
			}
		}

		/// <summary>
		/// Validates the edited cell, saves the row through mUser_Import_Update, and restores the
		/// old value if the save fails. A blank amount is reverted and nothing is saved. For the
		/// account column, e.Value is matched against CD_SEQ in the lookup view to find the new
		/// account's text. An unmatched value reverts the text and skips the save. Other columns
		/// are saved as edited.
		/// </summary>
		private void ExpenseList_TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			#region Data init
			object oldAdm_SEQ = null;
			DataRow drCurrent = ((DataRowView)this.ExpenseList_GridControl.GetFocusedRow()).Row;
			DataView dvAccount = this.gridColumn_lookUpEditAccount.ItemsSource as DataView;
			#endregion Data init

			try
			{
				switch (e.Column.Name)
				{
					case "gridColumn_AMOUNT":
						if (e.Value == null || e.Value == DBNull.Value || String.IsNullOrWhiteSpace(e.Value.ToString()))
						{
							MessageBox.Show("금액을 입력하여 주세요");
							drCurrent["FO_AMOUNT"] = e.OldValue;
							return;
						}
						break;

					case "gridColumn_ACCOUNT":
						DataRow drfNew = null;
						foreach (DataRowView drv in dvAccount)
						{
							if (drv["CD_SEQ"] != null && drv["CD_SEQ"] != DBNull.Value && !String.IsNullOrWhiteSpace(drv["CD_SEQ"].ToString()))
							{
								if (e.Value.ToString() == drv["CD_SEQ"].ToString())
								{
									drfNew = drv.Row;
									break;
								}
							}
						}

						if (drfNew == null)
						{
							drCurrent["EXT_FO_ACCOUNT_FULL_TEXT"] = e.OldValue;
							return;
						}

						// The previous account key is kept so the catch block can put it back.
						oldAdm_SEQ = drCurrent["FO_ACCOUNT"];

						drCurrent["FO_ACCOUNT"] = drfNew["CD_SEQ"];
						drCurrent["EXT_FO_ACCOUNT_FULL_TEXT"] = drfNew["EXT_CD_TEXT"];

						break;
				}

				mUser_Import_Update();
			}
			catch (Exception ex)
			{
				// Each case puts back the previous value of the column that was edited, so the row
				// matches what the database still holds.
				drCurrent.CancelEdit();

				switch (e.Column.Name)
				{
					case "grdColumn_OUT_DATE":
						drCurrent["FO_OUT_COUNT"] = e.OldValue;
						break;

					case "gridColumn_ACCOUNT":
						drCurrent["FO_ACCOUNT"] = oldAdm_SEQ;
						drCurrent["EXT_FO_ACCOUNT_FULL_TEXT"] = e.OldValue;
						break;

					case "grdColumn_ORG":
						drCurrent["FO_ORG_SEQ"] = e.OldValue;
						break;

					case "gridColumn_AMOUNT":
						drCurrent["FO_AMOUNT"] = e.OldValue;
						break;

					case "gridColumn_COMMENT":
						drCurrent["FO_COMMENT"] = e.OldValue;
						break;
				}

				MessageBox.Show("수정이 실패하였습니다. 잠시후 다시 시도하여 주세요 \n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		#region Insert, Delete Button
		/// <summary>
		/// After a successful insert it keeps the account and amount only when pin_a or pin_m is
		/// checked, and always clears the comment. Focus then goes by comboBoxEdit_InsertAfter: 0
		/// to account, 1 to amount, 2 to date, and any other index to account.
		/// </summary>
		private void button_Expense_Insert_Click(object sender, RoutedEventArgs e)
		{
			if (mUser_Expense_Insert())
			{
				this.ExpenseList_TableView.MoveFirstRow();

				//Refresh
				if (this.pin_a.IsChecked == false || this.pin_a.IsChecked == null)
				{
					this.lookUpEditAccount.SelectedIndex = -1;
				}

				if (this.pin_m.IsChecked == false || this.pin_m.IsChecked == null)
				{
					this.textEdit_AMOUNT.EditValue = Decimal.Parse(App._CurrencyPoint);
				}

				this.textEdit_FO_COMMENT.Text = "";

				if (this.comboBoxEdit_InsertAfter.SelectedIndex == 0)
				{
					this.lookUpEditAccount.Focus();
				}
				else if (this.comboBoxEdit_InsertAfter.SelectedIndex == 1)
				{
					this.textEdit_AMOUNT.Focus();
				}
				else if (this.comboBoxEdit_InsertAfter.SelectedIndex == 2)
				{
					this.dateEdit_IN_DATE.Focus();
				}
				else
				{
					this.lookUpEditAccount.Focus();
				}
			}
		}
		#endregion Insert, Delete Button

		#endregion Insert, Update, Delete Button
		#endregion Button

		#region Date Area
		/// <summary>
		/// Adds the button's CommandParameter to the amount, for example 5000 plus 10000 gives
		/// 15000. A missing or zero parameter resets the amount to 0, and an empty field becomes 0.
		/// </summary>
		private void button_add_Amount(object sender, RoutedEventArgs e)
		{
			if (this.textEdit_AMOUNT.EditValue == null || String.IsNullOrWhiteSpace(this.textEdit_AMOUNT.EditValue.ToString()))
			{
				this.textEdit_AMOUNT.EditValue = new decimal(0.00);
				return;
			}

			decimal amt = Decimal.Parse(this.textEdit_AMOUNT.EditValue.ToString());
			decimal addAmt = new decimal(0.00);

			Object _amt = ((Button)sender).CommandParameter;
			if (_amt != null)
			{
				addAmt = Decimal.Parse(_amt.ToString());
			}

			if (addAmt == new decimal(0.00))
			{
				this.textEdit_AMOUNT.EditValue = addAmt;
				return;
			}

			amt = amt + addAmt;

			// Sums of 10^15 or more are dropped and the field keeps its previous value.
			if (amt >= 1000000000000000.00m)
			{
				return;
			}

			this.textEdit_AMOUNT.EditValue = amt;
		}

		private void button_Expense_Delete_Click(object sender, RoutedEventArgs e)
		{
			mUser_Import_Delete();
		}

		/// <summary>
		/// Any change to a search date reruns the search and the totals.
		/// </summary>
		private void DateEdit_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			this.button_Search_Import_List_Click(this.button_Search_Import_List, null);
		}

		/// <summary>
		/// The CommandParameter names a period that is passed with the current start date to
		/// fConvert_ToDayTo_XX. The resulting pair becomes the new search range. If the start date
		/// is empty, today's date is refreshed and used first.
		/// </summary>
		private void Button_Date_Change_Click(object sender, RoutedEventArgs e)
		{
			System.Object _timeWith = ((Button)sender).CommandParameter;
			if (_timeWith == null)
			{
				return;
			}

			if (String.IsNullOrWhiteSpace(dateEdit_Search_S_IN_DATE.Text))
			{
				App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
				this.dateEdit_Search_S_IN_DATE.EditValue = App.appDateTimeNowInit.ToString("yyyy-MM-dd");
			}

			DateTime Sdate = dateEdit_Search_S_IN_DATE.DateTime;

			String[] usrDay = CommUtility.fConvert_ToDayTo_XX(_timeWith.ToString(), Sdate);

			this.dateEdit_Search_S_IN_DATE.EditValue = usrDay[0];
			this.dateEdit_Search_E_IN_DATE.EditValue = usrDay[1];

			this.button_Search_Import_List_Click(this.button_Search_Import_List, null);
		}
		#endregion Date Area

		#region ComboBox
		private void lookUpEditAccount_KeyUp(object sender, KeyEventArgs e)
		{
			// Escape clears the selection only when the drop-down is closed; while the popup is
			// open the key is left to it.
			if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
			{
				if (!lookUpEditAccount.IsPopupOpen)
				{
					lookUpEditAccount.EditValue = null;
				}
			}
		}
		private void Image_Setting_MouseUp(object sender, MouseButtonEventArgs e)
		{
		}
		#endregion ComboBox
		#endregion List Area


		#region Modify, Input Panel
		#region Combo Box
		private void buttonInfo_Clear_AccountEdit_Click(object sender, RoutedEventArgs e)
		{
			this.lookUpEditAccount.Text = null;
		}

		private void buttonInfo_Clear_SearchEdit_Click(object sender, RoutedEventArgs e)
		{
			this.lookUpEdit_Search.EditValue = null;
		}
		#endregion Combo Box
		#endregion Modify, Input Panel

		#region Other Area
		private void lookUpEdit_Search_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
			{
				if (!lookUpEdit_Search.IsPopupOpen)
				{
					lookUpEdit_Search.EditValue = null;
				}
			}
			else if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
			{
				if (!lookUpEdit_Search.IsPopupOpen)
				{
					button_Search_Import_List_Click(this.button_Search_Import_List, null);
				}
			}
		}

		private void button_Search_Import_List_Click(object sender, RoutedEventArgs e)
		{
			m_Expense_Select();
			m_GridList_Summary_Reload();
		}

		/// <summary>
		/// Reruns the full initialization, which resets the controls, reloads the codes and
		/// searches again.
		/// </summary>
		private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
		{
			this.m_Initialize_Class();
		}

		#region Input Area


		private void textEdit_AMOUNT_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter in the amount field submits the insert, just as the insert button does.
			if (e.Key == Key.Return && e.KeyStates != KeyStates.Toggled)
			{
				this.button_Expense_Insert_Click(null, null);
			}
		}
		#endregion Input Area

		#region Search Area
		private void button_Search_Clear_Click(object sender, RoutedEventArgs e)
		{
			this.m_Init_Search_Default();
		}

		private void textEdit_Search_COMMENT_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape && e.KeyStates != KeyStates.Toggled)
			{
				this.textEdit_Search_COMMENT.EditValue = "";
			}
		}
		#endregion Search Area
		#endregion Other Area
		#endregion Event Handler
		#endregion Controll - Handler

		#region Event Calss
		private void button_Move_1501(object sender, RoutedEventArgs e)
		{
		}



		/// <summary>
		/// Exports the grid view to an .xls file at the path the user picks. TextExportMode.Value
		/// writes cell values rather than display text. An empty view only shows a message, and
		/// cancelling the dialog writes nothing.
		/// </summary>
		internal void button_Excel_Save(object sender, RoutedEventArgs e)
		{
			if (this.ExpenseList_GridControl.ItemsSource == null || (((DataView)this.ExpenseList_GridControl.ItemsSource).Count) == 0)
			{
				MessageBox.Show("출력할 데이터가 없습니다.", "");

				return;
			}

			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			// The default file name is a prefix plus the current short date string.
			dlg.FileName = "outc_" + DateTime.Now.ToShortDateString();
			dlg.DefaultExt = ".xls";

			bool? result = dlg.ShowDialog();
			String filePath = "C:\\save_";

			if (result == true)
			{
				filePath = dlg.FileName;

				this.ExpenseList_TableView.ExportToXls(filePath,
					new DevExpress.XtraPrinting.XlsExportOptions()
					{
						TextExportMode = DevExpress.XtraPrinting.TextExportMode.Value
					});
			}
		}
		#endregion Event Calss

		#region 지출 상세
		private void ExpenseList_TableView_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Leaving Handled false lets the grid still process the double-click before the detail
			// panel opens.
			e.Handled = false;

			fn_UpdateShow();
		}

		private void button_Expense_UpdateShow_Click(object sender, RoutedEventArgs e)
		{
			fn_UpdateShow();
		}

		/// <summary>
		/// Cancels any pending grid edit and then requires a focused row. The detail page is
		/// created once and re-initialized on each call with the code table, then given the whole
		/// expense table and the focused row. The insert panel and the detail frame are shown one
		/// at a time.
		/// </summary>
		private void fn_UpdateShow()
		{
			this.ExpenseList_TableView.CancelRowEdit();
			Object focusRow = this.ExpenseList_GridControl.GetFocusedRow();
			if (focusRow == null)
			{
				MessageBox.Show("수정할 항목을 선택하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			DataTable _table = null;
			DataRow _row = null;
			DataView dv = this.ExpenseList_GridControl.ItemsSource as DataView;
			DataRowView drv = this.ExpenseList_GridControl.GetFocusedRow() as DataRowView;
			if (dv != null)
			{
				_table = dv.Table;
			}
			if (drv != null)
			{
				_row = drv.Row;
			}

			#region 상세 창 오픈
			if (this.win_outcom_detail == null)
			{
				//상세 창
				this.win_outcom_detail = new _1202_Finance_Outcome_Detail(this.navFrameOutcome);
				this.navFrameOutcome.Navigate(this.win_outcom_detail);
			}

			//상세 창 다시 초기화
			this.win_outcom_detail.m_Init_Data(((DataView)this.lookUpEdit_Search.ItemsSource).Table);
			this.win_outcom_detail.m_Init_Control();

			//@param1 : 나열된 목록
			//@parma2 : 내 선택된 목록
			this.win_outcom_detail.m_Init_ControlValue(_table, _row);


			if (this.grid_Panel_Insert.Visibility == Visibility.Visible)
			{
				this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
			}

			if (this.navFrameOutcome.Visibility != Visibility.Visible)
			{
				this.navFrameOutcome.Visibility = Visibility.Visible;
			}
			#endregion 상세 상상
		}
		#endregion 지출 상세

		#region Outcom 상세 Window Handler
		private void button_c_reflash_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The page is disabled while it re-initializes, and the finally block enables it
				// again even when initialization throws.
				this.IsEnabled = false;

				this.Dispatcher.BeginInvoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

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

		private void button_OutcomList_Show(object sender, RoutedEventArgs e)
		{
			if (this.outcomeList == null)
			{
				this.outcomeList = new _1304_OutcomeList(this.navFrameOutcomeList);
				this.navFrameOutcomeList.Navigate(this.outcomeList);
			}
			this.navFrameOutcomeList.Visibility = Visibility.Visible;
		}

		private void button_ShowAccSummary_Click(object sender, RoutedEventArgs e)
		{
			// A hidden summary is shown again through a reload, because m_Summary_Select skips its
			// query while the panel is hidden.
			if (this.grid_AccSummary.Visibility == Visibility.Visible)
			{
				this.grid_AccSummary.Visibility = Visibility.Collapsed;
			}
			else
			{
				this.grid_AccSummary.Visibility = Visibility.Visible;
				m_GridList_Summary_Reload();
			}
		}

		private void button_Modify_Close_Click(object sender, RoutedEventArgs e)
		{
			if (this.grid_Panel_Insert.Visibility != Visibility.Collapsed)
			{
				this.grid_Panel_Insert.Visibility = Visibility.Collapsed;
			}
			if (this.navFrameOutcome.Visibility != Visibility.Collapsed)
			{
				this.navFrameOutcome.Visibility = Visibility.Collapsed;
			}
		}

		internal void button_InsertPanel_Click(object sender, RoutedEventArgs e)
		{
			// Opening the insert panel closes the detail frame, keeping the two panels exclusive.
			if (this.grid_Panel_Insert.Visibility != Visibility.Visible)
			{
				this.grid_Panel_Insert.Visibility = Visibility.Visible;
			}
			if (this.navFrameOutcome.Visibility != Visibility.Collapsed)
			{
				this.navFrameOutcome.Visibility = Visibility.Collapsed;
			}
		}

		private void button_c_reflash_In_Click(object sender, RoutedEventArgs e)
		{
			this.m_Init_Input_Default();
		}

		private void dateEdit_IN_DATE_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// Copies the input date into both search dates, so the list shows the day being
			// entered.
			this.dateEdit_Search_S_IN_DATE.DateTime = ((DateEdit)sender).DateTime;
			this.dateEdit_Search_E_IN_DATE.DateTime = ((DateEdit)sender).DateTime;

			// Walks the call stack and returns early when m_Initialize_Class is on it. That method
			// already runs its own search, so this skips a duplicate query during start-up or
			// refresh.
			int FrameCount = new System.Diagnostics.StackTrace().FrameCount;
			System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace();

			for (int i = 0; i < FrameCount; i++)
			{
				var x = trace.GetFrame(i).GetMethod();
				if (x.Name.Trim() == "m_Initialize_Class")
				{
					return;
				}
			}

			this.button_Search_Import_List_Click(null, null);
		}

		private void dateEdit_IN_DATE_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				this.button_Search_Import_List_Click(null, null);
			}

			// Leaving Handled false lets Enter go on to the date editor after the search.
			e.Handled = false;
		}
		#endregion Outcom 상세 Window Handler

		private void btn_Click(object sender, RoutedEventArgs e)
		{
			// The CommandParameter names the target page; tags other than the three below do
			// nothing.
			string tag = ((Button)sender).CommandParameter.ToString();

			switch (tag)
			{
				case "1201":
					App.Get_App_MainFrameWindow().fn_Page_Navate("1201");
					break;

				case "1204":
					App.Get_App_MainFrameWindow().fn_Page_Navate("1204");
					break;

				case "1205":
					App.Get_App_MainFrameWindow().fn_Page_Navate("1205");
					// For "1205" the page is also told it was opened from "1203", but only when it
					// exists after navigation.
					if (App.Get_App_MainFrameWindow().page_1205 != null)
					{
						App.Get_App_MainFrameWindow().page_1205.Init_Screen_Data("1203");
					}
					break;
			}
		}
	}
}
