/*
 * Lets the user maintain finance account codes as a tree up to three levels deep, grouped under
 * categories chosen in a list box. Loading clears and refills the CHRIST_CODE and
 * CHRIST_CODE_DEFINE tables of the application dataset, filters the categories into the list box,
 * and each selection builds a DataView of that category's codes as the tree grid's source. The add
 * buttons share one insert routine that links the new row to its ancestors, picks the next sort
 * number, writes through the database helper, then refills the code table and refocuses the parent
 * row. Cell edits and deletes check the focused row and send single changes through the same
 * helper. The insert, edit and delete paths all read the category row that the list box selection
 * stores.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class _1205_Finance_Acc_Config : UserControl
    {
        /// <summary>
        /// Application-wide dataset taken from App; this page clears and refills its CHRIST_CODE
        /// and CHRIST_CODE_DEFINE tables, so any other view over those tables sees the reload too.
        /// </summary>
        ChurchManager.Library.DsUCMS dsCmsSys;
        DbCmdHelper dbCmdHelper;
        /// <summary>
        /// Codes of the selected category, sorted by CD_SORT_NO; it is rebuilt on every category
        /// selection and serves both as the grid source and as the rows searched for parents and
        /// siblings.
        /// </summary>
        System.Data.DataView dvGrid;
        /// <summary>
        /// List box source: category rows whose CDD_TYPE is 7, 8 or 9, ordered by type and then by
        /// their own sort number.
        /// </summary>
        System.Data.DataView dvCodeDfFinance;
        /// <summary>
        /// Selected category row, null until a list box selection yields a DataRowView;
        /// Finance_GridTree_init writes its CCD_TREE_DEPTH and CCD_CAN_DELETE values for some
        /// categories.
        /// </summary>
        System.Data.DataRowView dvTmpDefineList;

        public _1205_Finance_Acc_Config()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it sets the list box's ItemsSource and
            // selection, which need the XAML controls to exist.
            InitControl_Initialized();
        }

        /// <summary>
        /// Both tables are cleared before the fill so a repeated call replaces rows instead of
        /// adding duplicates; selecting index 0 then lets ListBox_SelectionChanged load the grid
        /// for the first category when the selection actually changes.
        /// </summary>
        void InitControl_Initialized()
        {
            dsCmsSys = App.dsUcmsSys;
            dbCmdHelper = App.dbCmdHelper;
            dsCmsSys.Tables["CHRIST_CODE"].Clear();
            dsCmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();

            dbCmdHelper.mChristCode_Fill(dsCmsSys, false);
            // The filter keeps only the finance category types; sorting by CDD_TYPE first keeps
            // categories of one type together in the list.
            dvCodeDfFinance = new System.Data.DataView(dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 7 OR CDD_TYPE = 8 OR CDD_TYPE = 9", "CDD_TYPE ASC, CDD_SORT_NO ASC", DataViewRowState.CurrentRows);

            listboxCodeDefineFinance.ItemsSource = dvCodeDfFinance;
            listboxCodeDefineFinance.SelectedIndex = 0;
        }

        /// <summary>
        /// Prepares the header, the input panel, the grid columns and the grid rows for the
        /// category held in dvTmpDefineList.
        /// </summary>
        private void Finance_GridTree_init()
        {
            if (dvTmpDefineList == null)
            {
                MessageBox.Show("사용할수 없는 항목입니다.", "[에러]", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            textBlock_Selected_Title.Text = "재정설정";
            textBox_FAccountF.Text = "";

            // The input panel stays disabled until the title is set, and is enabled again after
            // the category checks below.
            stackPanel_GroupInput.IsEnabled = false;
            System.Data.DataRow temp = dvTmpDefineList.Row;
            // For category sequences 18, 20 and 28 the in-memory category row is given depth 3 and
            // made deletable; 26 gets depth 1. Only the DataRow changes here, so the values last
            // until the table is cleared and refilled.
            switch(temp["CDD_SEQ"].ToString())
            {
                case "18":
                case "20":
                case "28":
                    temp["CCD_TREE_DEPTH"] = 3;
                    temp["CCD_CAN_DELETE"] = true;
                    break;
                case "26":
                    temp["CCD_TREE_DEPTH"] = 1;
                    temp["CCD_CAN_DELETE"] = true;
                    break;
                default:
                    break;
            }

            if (!String.IsNullOrWhiteSpace(dvTmpDefineList["CDD_TEXT"].ToString()))
                textBlock_Selected_Title.Text = "재정설정 > " + dvTmpDefineList["CDD_TEXT"].ToString();

            stackPanel_GroupInput.IsEnabled = true;

            // The as casts yield null when the column holds DBNull or a boxed type other than int,
            // so only a boxed int 1 hides the add-child column; any other value leaves it visible.
            if (temp["CCD_TREE_DEPTH"] as int? == 1 && temp["CCD_TREE_DEPTH"] as int? != null)
                gridColumn_AccountSubAdd.Visible = false;
            else
                gridColumn_AccountSubAdd.Visible = true;

            // In the same way, only a boxed true shows the delete column; DBNull or false hides
            // it.
            if (temp["CCD_CAN_DELETE"] as bool? == true && temp["CCD_CAN_DELETE"] as bool? != null)
                gridColumn_AccountDelete.Visible = true;
            else
                gridColumn_AccountDelete.Visible = false;

            // Focus and selection are cleared before ItemsSource is swapped, so no row of the
            // previous category stays focused for the add and delete buttons.
            if (CodegridControl.GetFocusedRow() != null)
            {
                CodegridControl.UnselectAll();
                CodegridControl.View.FocusedRowHandle = Int32.MinValue;
            }

            // The CDD_SEQ value goes into the filter without quotes, so it must be numeric; for
            // sequence 18 the filter reads CD_CDD_FK=18.
            dvGrid = new System.Data.DataView(dsCmsSys.Tables["CHRIST_CODE"],
                string.Format("CD_CDD_FK={0}", dvTmpDefineList["CDD_SEQ"].ToString()),
                "CD_SORT_NO ASC",
                DataViewRowState.CurrentRows);
            // Rows with a null or blank depth get depth 1, so they show as top-level and the
            // int.Parse in button_Account_Add_Click and the depth comparisons in
            // CodeList_TableView_CellValueChanged see a number.
            foreach (System.Data.DataRowView dv in dvGrid)
            {
                if (dv.Row["CD_TREE_DEPTH"] == null || dv.Row["CD_TREE_DEPTH"] == DBNull.Value || String.IsNullOrWhiteSpace(dv["CD_TREE_DEPTH"].ToString().Trim()))
                    dv.Row["CD_TREE_DEPTH"] = 1;
            }
            CodegridControl.ItemsSource = dvGrid;
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on every list box selection, including the one InitControl_Initialized sets; any
        /// exception from loading the grid is shown in a message box instead of propagating.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ListBox list = sender as ListBox;
                // An index of -1 means nothing is selected, for example after the category table
                // is cleared during a reload.
                if (list.SelectedIndex == -1)
                    return;

                // The panel is disabled first so it stays off when the selected item is not a
                // DataRowView.
                if (stackPanel_GroupInput.IsEnabled)
                    stackPanel_GroupInput.IsEnabled = false;

                dvTmpDefineList = list.SelectedItems[0] as System.Data.DataRowView;
                if (dvTmpDefineList == null)
                    return;

                Finance_GridTree_init();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds one code to the selected category: depth 1 is a top-level account, depth 2 a child
        /// of the focused row and depth 3 a child of a focused depth-2 row. Each failed check shows
        /// a message and returns before anything is written.
        /// </summary>
        private void mUser_FinaceCode_Insert(int argDepth, string argAccount)
        {
            if (string.IsNullOrWhiteSpace(argAccount))
            {
                MessageBox.Show("계정을 입력하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            if (dvTmpDefineList == null || string.IsNullOrWhiteSpace(dvTmpDefineList["CDD_SEQ"].ToString()))
            {
                MessageBox.Show("분류를 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            System.Data.DataRowView focusedRow = null;

            // Deeper levels need a focused row that is marked in use and has its own CD_SEQ,
            // because that sequence becomes the new row's parent.
            if (argDepth > 1)
            {
                if (CodegridControl.GetFocusedRow() == null)
                {
                    MessageBox.Show("계정을 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                focusedRow = (DataRowView)CodegridControl.GetFocusedRow();
                if (focusedRow["CD_USED"] == null || focusedRow["CD_USED"] == DBNull.Value || !Boolean.Parse(focusedRow["CD_USED"].ToString()))
                {
                    MessageBox.Show("미사용(사용여부) 계정은 하위항목을 추가하실수 없습니다.\n사용하지 않는 계정은 삭제 하여 주시기 바랍니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                if (focusedRow["CD_SEQ"] == null || focusedRow["CD_SEQ"] == DBNull.Value || String.IsNullOrWhiteSpace(focusedRow["CD_SEQ"].ToString()))
                {
                    MessageBox.Show("계정을 만들수 없습니다.  참조 정보가 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                // A depth-3 row also needs the focused row's parent sequence, which is stored as
                // its CD_D1.
                if (argDepth > 2)
                {
                    if (focusedRow["CD_PARENT_CD_SEQ"] == null || focusedRow["CD_PARENT_CD_SEQ"] == DBNull.Value || String.IsNullOrWhiteSpace(focusedRow["CD_PARENT_CD_SEQ"].ToString()))
                    {
                        MessageBox.Show("계정을 만들수 없습니다.  상위참조 정보가 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
            }

            // NewRow does not add the row to the table; it is only handed to the insert helper,
            // and the grid gets the stored row from the reload below.
            System.Data.DataRow row = dsCmsSys.Tables["CHRIST_CODE"].NewRow();
            row["CD_SEQ"] = DBNull.Value;
            // Apostrophes are removed from the account text before it is stored.
            row["CD_TEXT"] = argAccount.Replace("'", "");
            row["CD_VALUE"] = DBNull.Value;
            row["CD_CODE"] = DBNull.Value;
            row["CD_CDD_FK"] = dvTmpDefineList["CDD_SEQ"];
            row["CD_TREE_DEPTH"] = argDepth;
            row["CD_USED"] = true;
            row["CD_DELETED"] = false;
            row["CD_REG_TIMESTAMP"] = DBNull.Value;
            row["CD_MODY_TIMESTAMP"] = DBNull.Value;
            // The CD_D columns record ancestors: adding at depth 3 under a focused row with CD_SEQ
            // 40 and parent 12 gives CD_D2 = 40 and CD_D1 = 12, while depth 2 under row 12 gives
            // CD_D1 = 12.
            if (argDepth == 3)
            {
                row["CD_D3"] = DBNull.Value;
                row["CD_D2"] = focusedRow["CD_SEQ"];
                row["CD_D1"] = focusedRow["CD_PARENT_CD_SEQ"];
            }
            else if (argDepth == 2)
            {
                row["CD_D3"] = DBNull.Value;
                row["CD_D2"] = DBNull.Value;
                row["CD_D1"] = focusedRow["CD_SEQ"];
            }
            else
            {
                row["CD_D3"] = DBNull.Value;
                row["CD_D2"] = DBNull.Value;
                row["CD_D1"] = DBNull.Value;
            }

            // The new sort number is the largest existing sort number among future siblings plus
            // one: children of the focused row for depth 2 and 3, rows without a parent for depth
            // 1. Siblings sorted 1, 3 and 2 give 4; no siblings give 1.
            int sequenceNum = 0;

            if (argDepth > 1)
            {
                foreach (System.Data.DataRowView dv in dvGrid)
                {
                    if (dv["CD_PARENT_CD_SEQ"] != null
                        && dv["CD_PARENT_CD_SEQ"] != DBNull.Value
                        && dv["CD_PARENT_CD_SEQ"].ToString() == focusedRow["CD_SEQ"].ToString()
                        && dv["CD_SORT_NO"] != null
                        && dv["CD_SORT_NO"] != DBNull.Value)
                    {
                        int _int_sortNum = 1;
                        // TryParse overwrites the initial 1; values it cannot parse are skipped
                        // and do not affect the maximum.
                        if (int.TryParse(dv["CD_SORT_NO"].ToString(), out _int_sortNum))
                        {
                            if (_int_sortNum > sequenceNum)
                                sequenceNum = _int_sortNum;
                        }
                    }
                }
            }
            else
            {
                foreach (System.Data.DataRowView dv in dvGrid)
                {
                    if (dv["CD_PARENT_CD_SEQ"] == null
                        || dv["CD_PARENT_CD_SEQ"] == DBNull.Value
                        || String.IsNullOrWhiteSpace(dv["CD_PARENT_CD_SEQ"].ToString()))
                    {
                        if (dv["CD_SORT_NO"] != null
                            && dv["CD_SORT_NO"] != DBNull.Value)
                        {
                            int _int_sortNum = 1;
                            if (int.TryParse(dv["CD_SORT_NO"].ToString(), out _int_sortNum))
                            {
                                if (_int_sortNum > sequenceNum)
                                    sequenceNum = _int_sortNum;
                            }
                        }
                    }
                }
            }

            row["CD_SORT_NO"] = sequenceNum + 1;

            { // Insert 부분                  
                // Depths outside 1 to 3 throw here, before the try block and before any database
                // call, so the exception reaches the caller.
                switch (argDepth)
                {
                    case 1:
                        row["CD_PARENT_CD_SEQ"] = DBNull.Value;
                        break;
                    case 2:
                    case 3:
                        row["CD_PARENT_CD_SEQ"] = focusedRow["CD_SEQ"];
                        break;
                    default:
                        throw new Exception("입력할수 있는 관항목의 깊이를 벗어났습니다. . [ERROR]");
                }

                try
                {
                    // The category's CDD_CODE is passed to the helper together with the prepared
                    // row.
                    dbCmdHelper.mChristCode_Insert(row, dvTmpDefineList["CDD_CODE"].ToString());

                    // The parent's sequence is saved before the reload so the parent can be found
                    // and focused again afterwards.
                    string renumber = null;
                    if (argDepth > 1)
                        renumber = focusedRow["CD_SEQ"].ToString();

                    // Only CHRIST_CODE is cleared and refilled; dvGrid stays bound to the same
                    // table object, so the grid shows the reloaded rows without a new view.
                    dsCmsSys.Tables["CHRIST_CODE"].Clear();
                    dbCmdHelper.mChristCodeData_Fill(dsCmsSys, false);

                    if (!string.IsNullOrWhiteSpace(renumber))
                    {
                        // All nodes are expanded so every row has a visible index, and focus is
                        // cleared before the search.
                        CodeList_TableView.ExpandAllNodes();
                        CodegridControl.View.MoveFocusedRow(Int32.MinValue);

                        // The loop walks visible indexes up to the view's row count and stops at
                        // the row whose CD_SEQ equals the saved parent sequence, focusing and
                        // selecting it so another child can be added at once.
                        var _row_iCount
                            = ((System.Data.DataView)CodegridControl.ItemsSource).Count;
                        for (int _row_r = 0; _row_r < _row_iCount; _row_r++)
                        {
                            int _int_rowHandle = CodegridControl.GetRowHandleByVisibleIndex(_row_r);
                            // Group rows carry no CD_SEQ cell, so they are passed over.
                            if (CodegridControl.IsGroupRowHandle(_int_rowHandle)) { continue; }

                            var _obj_dataRow = CodegridControl.GetCellValue(_int_rowHandle, "CD_SEQ");

                            if (_obj_dataRow == null || _obj_dataRow == DBNull.Value || string.IsNullOrWhiteSpace(_obj_dataRow.ToString()))
                                continue;

                            string _str_cmDCode = _obj_dataRow.ToString();

                            if (string.IsNullOrWhiteSpace(_str_cmDCode)
                                || _str_cmDCode != renumber)
                                continue;

                            CodegridControl.View.MoveFocusedRow(_int_rowHandle);
                            CodegridControl.SelectedItem = CodegridControl.GetFocusedRow();
                            break;
                        }
                    }

                    // After a top-level insert, focus returns to the account text box for the next
                    // entry.
                    if (argDepth == 1)
                        textBox_FAccountF.Focus();
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// The top-level add button turns on the first time any grid row gets focus.
        /// </summary>
        private void CodeList_TableView_FocusedRowChanged(object sender, DevExpress.Xpf.Grid.FocusedRowChangedEventArgs e)
        {
            if (!button_FAccountF.IsEnabled)
                button_FAccountF.IsEnabled = true;
        }

        private void button_FAccountF_Click(object sender, RoutedEventArgs e)
        {
            // Apostrophes are removed before the empty check, so text made only of apostrophes and
            // spaces counts as empty.
            string account = textBox_FAccountF.Text.Trim().Replace("'", "");

            if (string.IsNullOrWhiteSpace(account))
            {
                MessageBox.Show("추가할 과목의 내용이 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                textBox_FAccountF.Focus();
                return;
            }

            // Text from this box is always inserted as a top-level account.
            mUser_FinaceCode_Insert(1, account);
        }

        /// <summary>
        /// CloseEditor commits the cell editor before the row is read. Sort number, code and in-use
        /// edits each send one changed value and return; an empty text, sort number or code puts
        /// the old value back. Only a valid text edit goes on to the rename update with its
        /// category and ancestors. Unlisted columns get a warning.
        /// </summary>
        private void CodeList_TableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.TreeList.TreeListCellValueChangedEventArgs e)
        {
            CodeList_TableView.CloseEditor();

            System.Data.DataRow selected_uRow = null;
            try
            {
                selected_uRow
                    = ((DataRowView)CodegridControl.GetFocusedRow()).Row;

                switch (e.Column.Name)
                {
                    case "CodegridColumn_Text":
                        if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", "")))
                        {
                            MessageBox.Show("계정이름을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                            selected_uRow["CD_TEXT"] = e.OldValue;
                            e.Handled = true;
                            return;
                        }
                        break;
                    case "CodegridColumn_SORT_NO":
                        if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", "")))
                        {
                            selected_uRow["CD_SORT_NO"] = e.OldValue;
                            e.Handled = true;
                            MessageBox.Show("정렬번호를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        // int.Parse throws on a non-numeric sort number; the catch block puts the
                        // old CD_SORT_NO back and shows the error.
                        dbCmdHelper.mChristCode_Update(selected_uRow, (int)selected_uRow["CD_SEQ"], null, null, null, null, int.Parse(e.Value.ToString().Trim().Replace("'", "")), null);
                        return;
                    case "CodegridColumn_Code":
                        if (string.IsNullOrWhiteSpace(e.Value.ToString().Trim().Replace("'", "")))
                        {
                            MessageBox.Show("코드 항목을 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                            selected_uRow["CD_CODE"] = e.OldValue;
                            e.Handled = true;
                            return;
                        }
                        dbCmdHelper.mChristCode_Update(selected_uRow, (int)selected_uRow["CD_SEQ"], e.Value.ToString().Trim().Replace("'", ""), null, null, null, null, null);
                        return;
                    case "CodegridColumn_CD_USED":
                        // The in-use flag is parsed from the new cell value; if parsing or the
                        // update fails, the catch block restores CD_USED.
                        dbCmdHelper.mChristCode_Update(selected_uRow, (int)selected_uRow["CD_SEQ"], null, null, null, null, null, Boolean.Parse(e.Value.ToString()));
                        return;

                    default:
                        MessageBox.Show("계정을 수정하실수 없습니다. 화면을 닫으신후 다시 시도하여주세요", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                }


                // The category sequence picks the ImportType sent with a rename: 18 Offering, 28
                // Income, 20 Expense, 26 none. Any other category refuses the rename.
                ImportType? imType;
                switch (dvTmpDefineList["CDD_SEQ"].ToString())
                {
                    case "26": imType = null; break;
                    case "18": imType = ImportType.Offering; break;
                    case "28": imType = ImportType.Income; break;
                    case "20": imType = ImportType.Expense; break;
                    default:
                        e.Handled = true;
                        MessageBox.Show("변경할수 없는 항목입니다.");
                        return;
                }

                string topLevelSeq = null;
                string parentAccText = null;
                string parentAccSeq = null;
                // For a depth-3 row, the first loop finds the depth-2 parent to take its text and
                // its own parent sequence, and the second finds that depth-1 row; topLevelSeq
                // receives the top-level row's CD_TEXT.
                if (selected_uRow["CD_TREE_DEPTH"].ToString() == ("3"))
                {
                    foreach (System.Data.DataRowView dv in dvGrid)
                    {
                        if (selected_uRow["CD_PARENT_CD_SEQ"].ToString() == dv["CD_SEQ"].ToString()
                                && dv["CD_TREE_DEPTH"].ToString() == "2")
                        {
                            parentAccText = dv["CD_TEXT"].ToString();
                            parentAccSeq = dv["CD_PARENT_CD_SEQ"].ToString();
                            break;
                        }
                    }

                    foreach (System.Data.DataRowView dv in dvGrid)
                    {
                        if (parentAccSeq == dv["CD_SEQ"].ToString()
                                && dv["CD_TREE_DEPTH"].ToString() == "1")
                        {
                            topLevelSeq = dv["CD_TEXT"].ToString();
                            break;
                        }
                    }
                }

                // For a depth-2 row only the depth-1 parent's text is looked up, so parentAccText
                // stays null; a depth-1 row leaves both values null.
                if (selected_uRow["CD_TREE_DEPTH"].ToString() == ("2"))
                {
                    foreach (System.Data.DataRowView dv in dvGrid)
                    {
                        if (selected_uRow["CD_PARENT_CD_SEQ"].ToString() == dv["CD_SEQ"].ToString()
                                && dv["CD_TREE_DEPTH"].ToString() == "1")
                        {
                            topLevelSeq = dv["CD_TEXT"].ToString();
                            break;
                        }
                    }
                }

                // The rename passes the new text, the old text, the import type and the ancestors'
                // texts found above, along with the row and its sequence.
                dbCmdHelper.mChristCode_Update(
                  selected_uRow,
                  (int)selected_uRow["CD_SEQ"],
                  null,
                  null,
                  e.Value.ToString().Trim().Replace("'", ""),
                  null,
                  null,
                  null,
                  imType,
                  e.OldValue.ToString(),
                  topLevelSeq,
                  parentAccText
                  );
            }
            catch (Exception ex)
            {
                // On failure the old value is written back into the column named by the edited
                // grid column, and the error text is shown.
                switch (e.Column.Name)
                {
                    case "gridColumn_IN_DATE":
                        selected_uRow["FI_IN_DATE"] = e.OldValue;
                        break;

                    case "gridColumn_PAY_TYPE":
                        selected_uRow["FI_PAY_TYPE"] = e.OldValue;
                        break;

                    case "gridColumn_COMM_GIFTER":
                        selected_uRow["FI_COMM_GIFTER"] = e.OldValue;
                        break;

                    case "gridColumn_ACCOUNT":
                        selected_uRow["FI_ACCOUNT_NAME"] = e.OldValue;
                        break;

                    case "CodegridColumn_SORT_NO":
                        selected_uRow["CD_SORT_NO"] = e.OldValue;
                        break;

                    case "gridColumn_WORSHIP_SEQ":
                        selected_uRow["FI_WORSHIP_NAME"] = e.OldValue;
                        break;

                    case "CodegridColumn_CD_USED":
                        selected_uRow["CD_USED"] = e.OldValue;
                        break;

                    case "gridColumn_COMMENT":
                        selected_uRow["FI_COMMENT"] = e.OldValue;
                        break;
                }

                MessageBox.Show(string.Format("수정에 실패하였습니다.  잠시후 다시 시도 하여주세요 \n\n{0}", ex.Message));
            }
        }

        private void image_Account_MoveUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void image_Account_MoveDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Opens the monetary unit window centered on screen; ShowDialog blocks this handler until
        /// the window is closed.
        /// </summary>
        private void button_Pop_MonetaryUnit_Click(object sender, RoutedEventArgs e)
        {
            PopSystemMonetaryUnit popWindow = new PopSystemMonetaryUnit();
            popWindow.ShowInTaskbar = true;
            popWindow.ShowActivated = true;
            popWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            popWindow.ShowDialog();
            return;
        }

        /// <summary>
        /// Deletion runs these checks in order: a focused row, a category that allows deletion, the
        /// row's own CD_CAN_DELETE flag, no child rows, no use reported by the helper, and a Yes
        /// from the user.
        /// </summary>
        private void button_Account_Del_Click(object sender, RoutedEventArgs e)
        {
            if (CodegridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("삭제하실수 없습니다.");
                return;
            }

            
            DataRowView dataRowView = (DataRowView)CodegridControl.GetFocusedRow();

            if (dataRowView == null || dataRowView.DataView == null || dataRowView.DataView.Count == 0)
            {
                MessageBox.Show("삭제할 계정이 선택되어 있지 않습니다. 삭제할 계정을 선택하여 주세요");
                return;
            }

            if (string.IsNullOrEmpty(dataRowView["CD_SEQ"].ToString()) || !(bool)dvTmpDefineList["CCD_CAN_DELETE"])
            {
                MessageBox.Show("삭제할수 없는 계정 입니다.");
                return;
            }

            if (!Boolean.Parse(dataRowView["CD_CAN_DELETE"].ToString()))
            {
                MessageBox.Show("해당 계정은 삭제 불가능한 계정그룹입니다.\n계정 명칭 변경만 가능합니다.");
                return;
            }

            int cd_seq = int.Parse(dataRowView["CD_SEQ"].ToString());
            int cd_depth = int.Parse(dataRowView["CD_TREE_DEPTH"].ToString());
            // Children are searched across the whole code table, not only the current view, using
            // the row's sequence as an unquoted number.
            DataView tmpView = new DataView(dataRowView.Row.Table, String.Format("CD_PARENT_CD_SEQ = {0}", dataRowView["CD_SEQ"].ToString()), "", DataViewRowState.CurrentRows);
            if (tmpView != null && tmpView.Count > 0)
            {
                MessageBox.Show("하위 계정을 삭제하신 후 진행하여 주세요.");
                return;
            }

            // The helper returns true when the account is still in use, and deletion stops then.
            if (App.dbCmdHelper.mChristCode_IsUsed_Finacne_Count(int.Parse(dataRowView["CD_SEQ"].ToString())))
            {
                MessageBox.Show("사용중인 계정은 삭제 하실수 없습니다.");
                return;
            }


            MessageBoxResult result = MessageBox.Show("삭제하시겠습니까? 삭제하신 항목은 복원 하실수 없습니다.\n작업전 백업을 하여주세요", "", MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result != MessageBoxResult.Yes)
                return;

            try
            {
                int effected = -1;
                // The category's CCD_CAN_PDELETE flag is passed along; an affected-row count below
                // 1 counts as failure and leaves the local row in place.
                effected = App.dbCmdHelper.mChristCode_Delete(dsCmsSys.Tables["CHRIST_CODE"], cd_seq, (bool)dvTmpDefineList["CCD_CAN_PDELETE"]);

                if (effected < 1)
                {
                    MessageBox.Show("항목삭제에 실패하였습니다.");
                    return;
                }
                else
                {
                    // The row is deleted only in memory and not reloaded; the grid's CurrentRows
                    // view then stops showing it.
                    dataRowView.Row.Delete();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("항목삭제에 실패하였습니다.\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Adds a child under the focused row: its depth plus one gives the new depth, and a blank
        /// depth counts as 1. Only depth 1 and 2 rows accept children, so a focused depth-3 row
        /// returns without a message. The new row gets placeholder text that the user can rename in
        /// the grid.
        /// </summary>
        private void button_Account_Add_Click(object sender, RoutedEventArgs e)
        {
            if (CodegridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("하위로 추가할 '항목'을 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            DataRowView dataRowView = (DataRowView)CodegridControl.GetFocusedRow();
            if (string.IsNullOrWhiteSpace(dataRowView["CD_SEQ"].ToString()))
            {
                MessageBox.Show("하위로 추가할 데이터가 부족합니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            string _str_accName;

            var _depth = 1;
            if (string.IsNullOrWhiteSpace(dataRowView["CD_TREE_DEPTH"].ToString().Trim()))
                _depth = 1;
            else
                _depth = int.Parse(dataRowView["CD_TREE_DEPTH"].ToString());

            switch (_depth)
            {
                case 1: // 항목 입력
                    _str_accName = "항목 입력";
                    break;
                case 2: // 세목 입력
                    _str_accName = "세목 입력";
                    break;

                default:
                    return;
            }

            _depth++;

            mUser_FinaceCode_Insert(_depth, _str_accName);
        }

        /// <summary>
        /// Reloads categories and codes by running InitControl_Initialized again while the control
        /// is disabled; the finally block enables it again even when the reload throws.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IsEnabled = false;

                Dispatcher.BeginInvoke(
                    new ThreadStart(() =>
                    {

                    }), System.Windows.Threading.DispatcherPriority.ApplicationIdle, null);

                this.InitControl_Initialized();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                IsEnabled = true;
            }
        }

        /// <summary>
        /// Shows the stack panel and title for the given screen code; unknown codes take the 1201
        /// branch. A category is chosen only when the current index is below 1, so index 0 also
        /// counts as unselected: with index 0 and code 1203, index 2 is selected.
        /// </summary>
        internal void Init_Screen_Data(string cmdType)
        {

            stack_1201.Visibility = System.Windows.Visibility.Collapsed;
            stack_1202.Visibility = System.Windows.Visibility.Collapsed;
            stack_1203.Visibility = System.Windows.Visibility.Collapsed;
            textBlock_Title.Text = "항목설정";

            bool _isListNotSelected = false;
            if (listboxCodeDefineFinance.SelectedIndex < 1)
                _isListNotSelected = true;

            switch (cmdType)
            {
                case "1202":
                    textBlock_Title.Text = "수입관리";
                    stack_1202.Visibility = System.Windows.Visibility.Visible;

                    if (_isListNotSelected)
                        listboxCodeDefineFinance.SelectedIndex = 1;

                    break;
                case "1203":
                    textBlock_Title.Text = "지출관리";
                    stack_1203.Visibility = System.Windows.Visibility.Visible;

                    if (_isListNotSelected)
                        listboxCodeDefineFinance.SelectedIndex = 2;

                    break;
                case "1201":
                default:
                    textBlock_Title.Text = "헌금관리";
                    stack_1201.Visibility = System.Windows.Visibility.Visible;

                    if (_isListNotSelected)
                        listboxCodeDefineFinance.SelectedIndex = 0;

                    break;
            }
        }

        /// <summary>
        /// Reads the button's CommandParameter: plain screen codes navigate to that page, and the
        /// move- codes navigate and then open that page's insert panel, but only when the page
        /// instance already exists. Any other value does nothing.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;

            string cmdParam = btn.CommandParameter.ToString();

            switch (cmdParam)
            {
                case "1201":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1201");
                    break;
                case "1202":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1202");
                    break;
                case "1203":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1203");
                    break;
                case "1204":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1204");
                    break;
                case "move-1201":
                    if (App.Get_App_MainFrameWindow().page_1201 != null)
                    {
                        App.Get_App_MainFrameWindow().fn_Page_Navigate("1201");
                        App.Get_App_MainFrameWindow().page_1201.button_InsertPanel_Click(null, null);
                    }
                    break;
                case "move-1202":
                    if (App.Get_App_MainFrameWindow().page_1202 != null)
                    {
                        App.Get_App_MainFrameWindow().fn_Page_Navigate("1202");
                        App.Get_App_MainFrameWindow().page_1202.button_InsertPanel_Click(null, null);
                    }
                    break;
                case "move-1203":
                    if (App.Get_App_MainFrameWindow().page_1203 != null)
                    {
                        App.Get_App_MainFrameWindow().fn_Page_Navigate("1203");
                        App.Get_App_MainFrameWindow().page_1203.button_InsertPanel_Click(null, null);
                    }
                    break;
            }
        }
    }
}
