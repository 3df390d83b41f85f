/*
 * Serves as a settings page for a tree of finance account codes of up to three levels.
 * Construction loads the code and code-definition tables into the shared App dataset and lists the
 * definitions of types 7 to 9. Selecting a definition rebuilds the grid over the CHRIST_CODE rows
 * that belong to it. Adding an account, at the top level or under the focused row, goes through
 * mUser_FinaceCode_Insert, which sets the ancestor links and the next sort number, inserts through
 * dbCmdHelper and reloads the table. Cell edits are written to the database one field at a time,
 * and deletion passes several checks first.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using DevExpress.Xpf.Grid;

using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages {
	/// <summary>
	/// FinanceConfigPage.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class FinanceConfigPage : UserControl {

		#region [ :: 06 17 _MEMBER:: ]
		/// <summary>
		/// Same dataset object as App.dsUcmsSys, so clearing or refilling its tables here changes
		/// them for any other view bound to those tables.
		/// </summary>
		DsUCMS dsCmsSys;
		DbCmdHelper dbCmdHelper;
		/// <summary>
		/// Rebuilt on each definition selection, it is the grid's source and the set scanned for
		/// sibling sort numbers and ancestor names.
		/// </summary>
		private DataView dvGrid;
		/// <summary>
		/// Definition rows of types 7, 8 and 9, ordered by type and then sort number, that feed the
		/// left list.
		/// </summary>
		private DataView dvCodeDfFinance;

		/// <summary>
		/// Definition row currently selected, null until the list selects one; insert, edit and
		/// delete all read CDD_SEQ, CDD_CODE and the CCD_ flags from it.
		/// </summary>
		private DataRowView dvTmpDefineList;

		/// <summary>
		/// Owning page, or null when the page was created without one or with an object of another
		/// type; only button_Search_Import_List_Click uses it.
		/// </summary>
		AccountConfigPage paring_Acc;
		#endregion

		#region [ :: 06 17 _INITIALIZED:: ]
		public FinanceConfigPage(object linkObj) {
			InitializeComponent();
			if (linkObj == null) {
				this.paring_Acc = null;
			} else {
				this.paring_Acc = linkObj as AccountConfigPage;
			}
			this.InitControl_Initialized();
		}

		private void InitControl_Initialized() {
			dsCmsSys = App.dsUcmsSys;
			dbCmdHelper = App.dbCmdHelper;
			// Both tables are emptied so that the fill starts from empty tables rather than adding
			// to rows from an earlier load.
			dsCmsSys.Tables["CHRIST_CODE"].Clear();
			dsCmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();
			dbCmdHelper.mChristCode_Fill(dsCmsSys, false);
			dvCodeDfFinance = new DataView(dsCmsSys.Tables["CHRIST_CODE_DEFINE"],
				"CDD_TYPE = 7 OR CDD_TYPE = 8 OR CDD_TYPE = 9",
				"CDD_TYPE ASC, CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
			listboxCodeDefineFinance.ItemsSource = dvCodeDfFinance;
			// Setting the index raises SelectionChanged, which builds the grid for the first
			// definition.
			listboxCodeDefineFinance.SelectedIndex = 0;
		}

		/// <summary>
		/// Prepares the grid for the selected definition: it sets the title, decides which action
		/// columns show, resets focus and binds a fresh filtered view.
		/// </summary>
		private void Finance_GridTree_init() {
			if (dvTmpDefineList == null) {
				MessageBox.Show("사용할수 없는 항목입니다.", "[에러]", MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			textBlock_Selected_Title.Text = "재정설정";
			textBox_FAccountF.Text = "";
			stackPanel_GroupInput.IsEnabled = false;
			DataRow tmpDataRow = dvTmpDefineList.Row;
			// For four CDD_SEQ values the depth and delete flags are written into the definition
			// row itself; any other definition keeps the values it was loaded with.
			switch (tmpDataRow["CDD_SEQ"].ToString()) {
				case "26":
					tmpDataRow["CCD_TREE_DEPTH"] = 1;
					tmpDataRow["CCD_CAN_DELETE"] = true;
					break;
				case "18":
				case "20":
				case "28":
					tmpDataRow["CCD_TREE_DEPTH"] = 3;
					tmpDataRow["CCD_CAN_DELETE"] = true;
					break;
			}

			if (!string.IsNullOrWhiteSpace(dvTmpDefineList["CDD_TEXT"].ToString())) {
				textBlock_Selected_Title.Text = "재정설정 > " + dvTmpDefineList["CDD_TEXT"].ToString();
			}
			stackPanel_GroupInput.IsEnabled = true;

			// The pattern test is true only for a boxed int, so DBNull or any value other than 1
			// leaves the sub-add column visible; for example, depth 3 shows it.
			if (tmpDataRow["CCD_TREE_DEPTH"] is int? && ((tmpDataRow["CCD_TREE_DEPTH"] as int?) ?? 0) == 1) {
				gridColumn_AccountSubAdd.Visible = false;
			} else {
				gridColumn_AccountSubAdd.Visible = true;
			}

			if (tmpDataRow["CCD_CAN_DELETE"] is bool? && ((tmpDataRow["CCD_CAN_DELETE"] as bool?) ?? false)) {
				gridColumn_AccountDelete.Visible = true;
			} else {
				gridColumn_AccountDelete.Visible = false;
			}

			// Focus is cleared before ItemsSource is replaced so that no row from the previous
			// definition stays focused.
			if (CodegridControl.GetFocusedRow() != null) {
				CodegridControl.UnselectAll();
				CodegridControl.View.FocusedRowHandle = int.MinValue;
			}

			// For a definition whose CDD_SEQ is 18 the filter becomes "CD_CDD_FK=18", sorted by
			// CD_SORT_NO.
			dvGrid = new DataView(dsCmsSys.Tables["CHRIST_CODE"],
				string.Format("CD_CDD_FK={0}", dvTmpDefineList["CDD_SEQ"].ToString()), "CD_SORT_NO ASC", DataViewRowState.CurrentRows);

			// Rows with no depth are set to 1 in the table itself, so they show as top-level
			// accounts and the rows are marked modified.
			foreach (DataRowView Drv in dvGrid) {
				if (Drv.Row["CD_TREE_DEPTH"] == null || Drv.Row["CD_TREE_DEPTH"] == DBNull.Value || string.IsNullOrWhiteSpace(Drv["CD_TREE_DEPTH"].ToString().Trim())) {
					Drv.Row["CD_TREE_DEPTH"] = 1;
				}
			}

			CodegridControl.ItemsSource = dvGrid;
		}
		#endregion
		#region [ :: 06 17 _EVENT:: ]
		private void button_Default_Close_Click(object sender, RoutedEventArgs e) {
		}

		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			try {
				ListBox curListBox = sender as ListBox;
				if (curListBox.SelectedIndex == -1) {
					return;
				}
				// Input stays disabled while the grid is rebuilt; Finance_GridTree_init turns it
				// back on when it finishes.
				if (stackPanel_GroupInput.IsEnabled) {
					stackPanel_GroupInput.IsEnabled = false;
				}
				dvTmpDefineList = (curListBox.SelectedItems[0] as DataRowView);
				if (dvTmpDefineList == null) {
					return;
				}
				Finance_GridTree_init();
			} catch (Exception err) {
				MessageBox.Show(err.Message);
			}
		}

		/// <summary>
		/// argDepth 1 adds a top-level account, while 2 or 3 adds a child under the focused grid
		/// row, which must have passed the checks below.
		/// </summary>
		private void mUser_FinaceCode_Insert(int argDepth, string argAccount) {
			if (string.IsNullOrWhiteSpace(argAccount)) {
				MessageBox.Show("계정을 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			} else {
				if (dvTmpDefineList == null || string.IsNullOrWhiteSpace(dvTmpDefineList["CDD_SEQ"].ToString())) {
					MessageBox.Show("분류를 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
			}

			DataRowView tmpRow = null;
			//계정항목 또는 세목이 입력되는 경우 선택항목을 확인하여 세목또는 세세목을 입력할 기본 계정을 확인한다.
			if (argDepth > 1) {

				// For child levels the focused row becomes the parent, and its CD_SEQ and
				// CD_PARENT_CD_SEQ supply the ancestor links.
				if (CodegridControl.GetFocusedRow() == null) {
					MessageBox.Show("계정을 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
				tmpRow = (DataRowView)CodegridControl.GetFocusedRow();
				if (tmpRow["CD_USED"] == null || tmpRow["CD_USED"] == DBNull.Value || !bool.Parse(tmpRow["CD_USED"].ToString())) {
					MessageBox.Show("미사용(사용여부) 계정은 하위항목을 추가하실수 없습니다.\n사용하지 않는 계정은 삭제 하여 주시기 바랍니다."
						, "", MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
				if (tmpRow["CD_SEQ"] == null || tmpRow["CD_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(tmpRow["CD_SEQ"].ToString())) {
					MessageBox.Show("계정을 만들수 없습니다.  참조 정보가 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}
				// A third-level account also needs its parent's parent, which becomes CD_D1.
				if (argDepth > 2) {
					if (tmpRow["CD_PARENT_CD_SEQ"] == null || tmpRow["CD_PARENT_CD_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(tmpRow["CD_PARENT_CD_SEQ"].ToString())) {
						MessageBox.Show("계정을 만들수 없습니다.  상위참조 정보가 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}
				}
			}
			// The new row is not added to the table; it only carries values into
			// mChristCode_Insert, and the table is reloaded afterwards.
			DataRow drNew = dsCmsSys.Tables["CHRIST_CODE"].NewRow();
			drNew["CD_SEQ"] = DBNull.Value;
			drNew["CD_TEXT"] = argAccount.Replace("'", ""); //계정이름
			drNew["CD_VALUE"] = DBNull.Value; //계정값
			drNew["CD_CODE"] = DBNull.Value; //코드
			drNew["CD_CDD_FK"] = dvTmpDefineList["CDD_SEQ"]; // 계정분류 ( 헌금, 회계, 기념회계, .......)
			drNew["CD_TREE_DEPTH"] = argDepth; //계정깊이 ( 1 ~ 3 까지 한정 
			drNew["CD_USED"] = true;
			drNew["CD_DELETED"] = false;
			drNew["CD_REG_TIMESTAMP"] = DBNull.Value; //등록시간 db에서 처리 
			drNew["CD_MODY_TIMESTAMP"] = DBNull.Value; //수정시간 db에서 처리
			// Example: adding depth 3 under a row with CD_SEQ 40 whose parent is 12 gives D1 = 12,
			// D2 = 40 and D3 = null.
			if (argDepth == 3) {
				drNew["CD_D3"] = DBNull.Value;
				drNew["CD_D2"] = tmpRow["CD_SEQ"];
				drNew["CD_D1"] = tmpRow["CD_PARENT_CD_SEQ"];
			} else if(argDepth == 2) {
				drNew["CD_D3"] = DBNull.Value;
				drNew["CD_D2"] = DBNull.Value;
				drNew["CD_D1"] = tmpRow["CD_SEQ"];
			} else {
				drNew["CD_D3"] = DBNull.Value;
				drNew["CD_D2"] = DBNull.Value;
				drNew["CD_D1"] = DBNull.Value;
			}
			//계정순차 (정렬)
			int SORT_SEQ = 0;
			int tmpSEQ = 0;

			// The sort number is the highest CD_SORT_NO among the new row's siblings plus one;
			// siblings numbered 1, 2 and 5 give 6, and no siblings give 1. Values that do not
			// parse are skipped.
			if (argDepth > 1) {
				foreach (DataRowView drv in dvGrid) {
					if (drv["CD_PARENT_CD_SEQ"] != null && drv["CD_PARENT_CD_SEQ"] != DBNull.Value && drv["CD_PARENT_CD_SEQ"].ToString() == tmpRow["CD_SEQ"].ToString()) {
						if (drv["CD_SORT_NO"] != null && drv["CD_SORT_NO"] != DBNull.Value) {
							tmpSEQ = 1;
							if (int.TryParse(drv["CD_SORT_NO"].ToString(), out tmpSEQ) && tmpSEQ > SORT_SEQ) {
								SORT_SEQ = tmpSEQ;
							}
						}
					}
				}
			} else {
				foreach (DataRowView drv in dvGrid) {
					if (drv["CD_PARENT_CD_SEQ"] == null || drv["CD_PARENT_CD_SEQ"] == DBNull.Value || string.IsNullOrWhiteSpace(drv["CD_PARENT_CD_SEQ"].ToString())) {
						if (drv["CD_SORT_NO"] != null && drv["CD_SORT_NO"] != DBNull.Value) {
							tmpSEQ = 1;
							if (int.TryParse(drv["CD_SORT_NO"].ToString(), out tmpSEQ) && tmpSEQ > SORT_SEQ) {
								SORT_SEQ = tmpSEQ;
							}
						}
					}
				}
			}
			drNew["CD_SORT_NO"] = SORT_SEQ + 1; //계정순차 (정렬) 


			// 참고 계정 컬럼
			switch (argDepth) {
				case 1://계정항목인 경우
					drNew["CD_PARENT_CD_SEQ"] = DBNull.Value;
					break;
				case 3://계정 세세목을 입력하는 경우
				case 2://계정 세목을 입력하는 경우
					drNew["CD_PARENT_CD_SEQ"] = tmpRow["CD_SEQ"];
					break;
				default:
					throw new Exception("입력할수 있는 관항목의 깊이를 벗어났습니다. . [ERROR]");
			}

			#region [+ 06 10 _INSERT_PROCESSING+]
			try {
				// The definition's CDD_CODE is passed along with the new row.
				dbCmdHelper.mChristCode_Insert(drNew, dvTmpDefineList["CDD_CODE"].ToString());

				string tmpInsertParentSEQ = null;
				if (argDepth > 1) {
					tmpInsertParentSEQ = tmpRow["CD_SEQ"].ToString();
				}

				// Only CHRIST_CODE is reloaded; dvGrid stays over the same table object, so the
				// grid picks up the new row with its database-assigned CD_SEQ.
				dsCmsSys.Tables["CHRIST_CODE"].Clear();
				dbCmdHelper.mChristCodeData_Fill(dsCmsSys, false);

				// 계정코드를 추가후 목록의 위치를 찾아 다시 이동한다.
				if (!string.IsNullOrWhiteSpace(tmpInsertParentSEQ)) {
					// After a child insert, all nodes are expanded and the visible rows are
					// scanned until the parent's CD_SEQ is found, so focus returns to the parent.
					CodeList_TableView.ExpandAllNodes();

					CodegridControl.View.MoveFocusedRow(int.MinValue);
					int rowCount = (CodegridControl.ItemsSource as DataView).Count;
					for (int i = 0; i < rowCount; i++) {
						int rowHandle = CodegridControl.GetRowHandleByVisibleIndex(i);
						if (!CodegridControl.IsGroupRowHandle(rowHandle)) {
							object obj = CodegridControl.GetCellValue(rowHandle, "CD_SEQ");
							if (obj == null || obj == DBNull.Value || string.IsNullOrWhiteSpace(obj.ToString())) {
								continue;
							}
							string tmpCD_SEQ = obj.ToString();
							if (!string.IsNullOrWhiteSpace(tmpCD_SEQ) && tmpCD_SEQ == tmpInsertParentSEQ) {
								CodegridControl.View.MoveFocusedRow(rowHandle);
								CodegridControl.SelectedItem = CodegridControl.GetFocusedRow();
								break;
							}
						}
					}
				}

				// After a top-level insert the text box takes focus again for the next entry.
				if (argDepth == 1) {
					textBox_FAccountF.Focus();
				}
			} catch (Exception magError) {
				MessageBox.Show(magError.Message);
			}
			#endregion
		}

		private void CodeList_TableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			// The add button becomes usable once any grid row has focus.
			if (!button_FAccountF.IsEnabled) {
				button_FAccountF.IsEnabled = true;
			}
		}

		private void button_FAccountF_Click(object sender, RoutedEventArgs e) {
			// Quotes are removed before the empty check, so input made only of quotes and spaces
			// is rejected.
			string tmpAccount = textBox_FAccountF.Text.Trim().Replace("'", "");
			if (string.IsNullOrWhiteSpace(tmpAccount)) {
				MessageBox.Show("추가할 과목의 내용이 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
				textBox_FAccountF.Focus();
				return;
			}
			mUser_FinaceCode_Insert(1, tmpAccount);
		}

		/// <summary>
		/// Each editable column maps to one argument slot of mChristCode_Update: code in the third,
		/// text in the fifth, sort number in the seventh and the used flag in the eighth, with the
		/// other slots left null.
		/// </summary>
		private void CodeList_TableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e) {
			//셀을 수정할 경우 셀을 먼저 닫는다
			CodeList_TableView.CloseEditor();
			// 수정할 대상 row
			DataRow tmpDr = null;
			try {
				tmpDr = ((DataRowView)CodegridControl.GetFocusedRow()).Row;

				// 선택된 분류
				switch (e.Column.Name) {
					case "CodegridColumn_Text":
						// An empty value puts the old text back into the row and ends without a
						// database call.
						if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", ""))) {
							MessageBox.Show("계정이름을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
							tmpDr["CD_TEXT"] = e.OldValue;
							e.Handled = true;
							return;
						}
						ImportType? tmpImportType = null;
						// The definition decides the import type passed with a rename: 18 gives
						// Offering, 28 Income, 20 Expense and 26 none; any other definition
						// refuses the edit.
						switch (dvTmpDefineList["CDD_SEQ"].ToString()) {
							case "26":
								tmpImportType = null;
								break;
							case "18":
								tmpImportType = ImportType.Offering;
								break;
							case "28":
								tmpImportType = ImportType.Income;
								break;
							case "20":
								tmpImportType = ImportType.Expense;
								break;
							default:
								e.Handled = true;
								MessageBox.Show("변경할수 없는 항목입니다.");
								return;
						}
						// 상위 계정 이름
						string tmpD1_Text = null;
						string tmpD2_Text = null;
						string tmpD2_ParentSEQ = null;
						// For a third-level row the parent of depth 2 is found first, then its own
						// parent of depth 1, so both ancestor names reach the update.
						if (tmpDr["CD_TREE_DEPTH"].ToString() == "3") {
							foreach (DataRowView drv in dvGrid) {
								if (tmpDr["CD_PARENT_CD_SEQ"].ToString() == drv["CD_SEQ"].ToString() && drv["CD_TREE_DEPTH"].ToString() == "2") {
									tmpD2_Text = drv["CD_TEXT"].ToString();
									tmpD2_ParentSEQ = drv["CD_PARENT_CD_SEQ"].ToString();
									break;
								}
							}
							foreach (DataRowView drv in dvGrid) {
								if (tmpD2_ParentSEQ == drv["CD_SEQ"].ToString() && drv["CD_TREE_DEPTH"].ToString() == "1") {
									tmpD1_Text = drv["CD_TEXT"].ToString();
									break;
								}
							}
						}
						if (tmpDr["CD_TREE_DEPTH"].ToString() == "2") {
							foreach (DataRowView drv in dvGrid) {
								if (tmpDr["CD_PARENT_CD_SEQ"].ToString() == drv["CD_SEQ"].ToString() && drv["CD_TREE_DEPTH"].ToString() == "1") {
									tmpD1_Text = drv["CD_TEXT"].ToString();
									break;
								}
							}
						}
						dbCmdHelper.mChristCode_Update(tmpDr, (int)tmpDr["CD_SEQ"], null, null, e.Value.ToString().Trim().Replace("'", ""), null, null, null,
							tmpImportType, e.OldValue.ToString(), tmpD1_Text, tmpD2_Text);
						break;
					case "CodegridColumn_SORT_NO":
						if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", ""))) {
							tmpDr["CD_SORT_NO"] = e.OldValue;
							e.Handled = true;
							MessageBox.Show("정렬번호를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
							return;
						} else {
							// int.Parse throws on text that is not a number, and the catch block
							// then restores the old sort number.
							int? tmpSORT_NO = int.Parse(e.Value.ToString().Trim().Replace("'", ""));
							dbCmdHelper.mChristCode_Update(tmpDr, (int)tmpDr["CD_SEQ"], null, null, null, null, tmpSORT_NO, null);
						}
						break;
					case "CodegridColumn_Code":
						if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", ""))) {
							MessageBox.Show("코드 항목을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
							tmpDr["CD_CODE"] = e.OldValue;
							e.Handled = true;
							return;
						} else {
							dbCmdHelper.mChristCode_Update(tmpDr, (int)tmpDr["CD_SEQ"], e.Value.ToString().Trim().Replace("'", ""), null, null, null, null, null);
						}
						break;
					case "CodegridColumn_CD_USED":
						dbCmdHelper.mChristCode_Update(tmpDr, (int)tmpDr["CD_SEQ"], null, null, null, null, null, bool.Parse(e.Value.ToString()));
						break;
					default:
						MessageBox.Show("계정을 수정하실수 없습니다. 화면을 닫으신후 다시 시도하여주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
				}
			} catch (Exception Err) {
				// When an update throws, the old value is written back for the column that was
				// being edited before the error is shown.
				switch (e.Column.Name) {
					case "gridColumn_IN_DATE":
						tmpDr["FI_IN_DATE"] = e.OldValue;
						break;
					case "gridColumn_PAY_TYPE":
						tmpDr["FI_PAY_TYPE"] = e.OldValue;
						break;
					case "gridColumn_COMM_GIFTER":
						tmpDr["FI_COMM_GIFTER"] = e.OldValue;
						break;
					case "gridColumn_ACCOUNT":
						tmpDr["FI_ACCOUNT_NAME"] = e.OldValue;
						break;
					case "CodegridColumn_SORT_NO":
						tmpDr["CD_SORT_NO"] = e.OldValue;
						break;
					case "gridColumn_WORSHIP_SEQ":
						tmpDr["FI_WORSHIP_NAME"] = e.OldValue;
						break;
					case "CodegridColumn_CD_USED":
						tmpDr["CD_USED"] = e.OldValue;
						break;
					case "gridColumn_COMMENT":
						tmpDr["FI_COMMENT"] = e.OldValue;
						break;
				}
				MessageBox.Show("수정에 실패하였습니다.  잠시후 다시 시도 하여주세요 \n\n" + Err.Message);
			}
		}
		#endregion
		#region [ :: USED_POPUP_CONFIG_SET :: ]
		private void image_Account_MoveUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {

		}

		private void image_Account_MoveDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {

		}

		private void button_Pop_MonetaryUnit_Click(object sender, RoutedEventArgs e) {
			//화폐단위 설정
			PopSystemMonetaryUnit tmpPop = new PopSystemMonetaryUnit();
			tmpPop.ShowInTaskbar = true;
			tmpPop.ShowActivated = true;
			tmpPop.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			tmpPop.ShowDialog();
		}

		#endregion
		#region [ :: CONTENTS_FUNCTION :: ]
		/// <summary>
		/// Deletion proceeds only when a row is focused, has a CD_SEQ, both the definition and the
		/// row allow deletion, it has no children, finance data does not use it and the user
		/// confirms.
		/// </summary>
		private void button_Account_Del_Click(object sender, RoutedEventArgs e) {
			if (CodegridControl.GetFocusedRow() == null) {
				MessageBox.Show("삭제하실수 없습니다.");
				return;
			}
			DataRowView drv = (DataRowView)CodegridControl.GetFocusedRow();
			if (drv == null || drv.DataView == null || drv.DataView.Count == 0) {
				MessageBox.Show("삭제할 계정이 선택되어 있지 않습니다. 삭제할 계정을 선택하여 주세요");
				return;
			}
			//삭제 가능 조건 체크
			if (string.IsNullOrEmpty(drv["CD_SEQ"].ToString()) || !(bool)dvTmpDefineList["CCD_CAN_DELETE"]) {
				MessageBox.Show("삭제할수 없는 계정 입니다.");
				return;
			}
			if (!bool.Parse(drv["CD_CAN_DELETE"].ToString())) {
				MessageBox.Show("해당 계정은 삭제 불가능한 계정그룹입니다.\n계정 명칭 변경만 가능합니다.");
				return;
			}
			int tmpCD_SEQ = int.Parse(drv["CD_SEQ"].ToString());
			int tmpCD_TREE_DEPTH = int.Parse(drv["CD_TREE_DEPTH"].ToString());

			//하위로 등록되 계정이 있는지 체크
			DataView tmpFindView = new DataView(drv.Row.Table, string.Format("CD_PARENT_CD_SEQ = {0}", drv["CD_SEQ"].ToString()), "", DataViewRowState.CurrentRows);
			if (tmpFindView != null && tmpFindView.Count > 0) {
				MessageBox.Show("하위 계정을 삭제하신 후 진행하여 주세요.");
				return;
			}
			// 계정이 사용중인지 체크
			if (App.dbCmdHelper.mChristCode_IsUsed_Finacne_Count(int.Parse(drv["CD_SEQ"].ToString()))) {
				MessageBox.Show("사용중인 계정은 삭제 하실수 없습니다.");
				return;
			}

			MessageBoxResult deleteResult = MessageBox.Show("삭제하시겠습니까? 삭제하신 항목은 복원 하실수 없습니다.\n작업전 백업을 하여주세요", "", MessageBoxButton.YesNo, MessageBoxImage.Question);
			if (deleteResult != MessageBoxResult.Yes) {
				return;
			}

			try {
				int tmpResult = -1;
				// A result below 1 counts as failure; only on success is the local row deleted,
				// which removes it from the grid.
				tmpResult = App.dbCmdHelper.mChristCode_Delete(dsCmsSys.Tables["CHRIST_CODE"], tmpCD_SEQ, (bool)dvTmpDefineList["CCD_CAN_PDELETE"]);
				if (tmpResult < 1) {
					MessageBox.Show("항목삭제에 실패하였습니다.");
				} else {
					drv.Row.Delete();
				}
			} catch (Exception Err) {
				MessageBox.Show("항목삭제에 실패하였습니다.\n" + Err.Message);
			}
		}

		/// <summary>
		/// The focused row's depth sets the child's depth: 1 inserts a depth-2 account and 2
		/// inserts a depth-3 account, while 3 or more does nothing, so the tree stops at three
		/// levels. The child starts with a placeholder name that the user renames in the grid.
		/// </summary>
		private void button_Account_Add_Click(object sender, RoutedEventArgs e) {

			if (CodegridControl.GetFocusedRow() == null) {
				MessageBox.Show("하위로 추가할 '항목'을 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			DataRowView tmpRow = (DataRowView)CodegridControl.GetFocusedRow();
			if (string.IsNullOrWhiteSpace(tmpRow["CD_SEQ"].ToString())) {
				MessageBox.Show("하위로 추가할 데이터가 부족합니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			string sCurMsg = "";
			int iDepth = 1;
			//현재 하위로 등록할 항목의 depth를 체크하여 최대 계정설정을 할 경우 하위로 등록하지 않는다.
			if (string.IsNullOrWhiteSpace(tmpRow["CD_TREE_DEPTH"].ToString().Trim())) {
				iDepth = 1;
			} else {
				iDepth = int.Parse(tmpRow["CD_TREE_DEPTH"].ToString());
			}
			switch (iDepth) {
				case 1: sCurMsg = "항목 입력"; break;
				case 2: sCurMsg = "세목 입력"; break;
				default: return;
			}
			++iDepth;
			mUser_FinaceCode_Insert(iDepth, sCurMsg);
		}
		#endregion
		#region [ :: EVENT:: ]
		private void button_Search_Import_List_Click(object sender, RoutedEventArgs e) {
			if (paring_Acc == null) {
				return;
			}
			// Asks the owning page to switch to its "c_Christ" content; without an owner the click
			// does nothing.
			this.paring_Acc.f_move_contents("c_Christ");
		}

		/// <summary>
		/// The page is disabled while InitControl_Initialized reloads both tables, and the finally
		/// block enables it again even when the reload throws.
		/// </summary>
		private void button_c_reflash_Click(object sender, RoutedEventArgs e) {
			try {
				this.IsEnabled = false;
				this.Dispatcher.BeginInvoke(new ThreadStart(delegate {
				}), DispatcherPriority.ApplicationIdle);

				this.InitControl_Initialized();

			} catch (Exception Err) {
				throw Err;
			} finally {
				this.IsEnabled = true;
			}
		}
		#endregion
	}
}
