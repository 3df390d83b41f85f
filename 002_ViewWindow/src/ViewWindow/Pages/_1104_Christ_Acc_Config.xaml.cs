/*
 * Shows and edits the code lists behind the member-record settings screen. Three list boxes split
 * the code-definition rows by CDD_TYPE, and picking one fills the grid with its code rows and sets
 * the controls from that row's CCD_* flags. Each add, edit, delete, toggle or reorder is sent
 * through the shared App.dbCmdHelper, and the local DataSet is then reloaded or adjusted. The
 * fields dvTmpDefineList, dvGrid, grdAction and isFocusedProc carry state between the handlers, so
 * a code list must be selected before any edit button works on the grid.
 */
namespace ChurchManager.ViewWindow.Pages
{
    using ChurchManager.Library;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using System;
    using System.Data;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    public partial class _1104_Christ_Acc_Config : UserControl
    {
        /// <summary>
        /// Local copy of the code tables. It is replaced on every reinitialisation, so any view
        /// built on an older instance stops tracking new data.
        /// </summary>
        private DsUCMS dsCmsSys;
        private DbCmdHelper dbCmdHelper;
        /// <summary>
        /// Rows of CHRIST_CODE whose CD_CDD_FK matches the selected definition, sorted by
        /// CD_SORT_NO. It is rebuilt on every list-box selection, and the add and reorder handlers
        /// read sort numbers from it.
        /// </summary>
        private DataView dvGrid;
        /// <summary>
        /// The three views below split CHRIST_CODE_DEFINE by CDD_TYPE (1, 2 and 3), one view per
        /// list box, each sorted by CDD_SORT_NO.
        /// </summary>
        private DataView dvCodeDfChrist;
        private DataView dvCodeDfRelation;
        private DataView dvCodeDfActive;
        /// <summary>
        /// Definition row picked in one of the list boxes. Its CCD_* flags decide which buttons and
        /// inputs are enabled, and its CDD_SEQ is the foreign key for new code rows.
        /// </summary>
        private DataRowView dvTmpDefineList;
        /// <summary>
        /// Set to DataGet around grid rebinding so tableView_BeforeLayoutRefresh can tell a rebind
        /// refresh from a user-driven one.
        /// </summary>
        private ChurchGridTreeAction grdAction;
        /// <summary>
        /// Set by FocusedRowChanged so the following mouse-down handler skips refilling the modify
        /// panel a second time.
        /// </summary>
        private bool isFocusedProc;

        public _1104_Christ_Acc_Config()
        {
            this.InitializeComponent();
            this.m_Initialize_Class();
        }

        /// <summary>
        /// Loads the code tables and binds the three list boxes, keeping the list and index that
        /// were selected before the reload. It runs from the constructor and again from the refresh
        /// button.
        /// </summary>
        private void m_Initialize_Class()
        {
            // Records which list box had a selection (1, 2 or 3) and at which index. If several
            // report one, the later checks overwrite the earlier ones. With no selection it falls
            // back to index 0 of the first list.
            int selectedIndex = 1;
            int num2 = 0;
            if (this.listboxCodeDefineBasic.SelectedIndex >= 0)
            {
                selectedIndex = 1;
                num2 = this.listboxCodeDefineBasic.SelectedIndex;
            }
            if (this.listboxCodeDefineRelation.SelectedIndex >= 0)
            {
                selectedIndex = 2;
                num2 = this.listboxCodeDefineRelation.SelectedIndex;
            }
            if (this.listboxCodeDefineAction.SelectedIndex >= 0)
            {
                selectedIndex = 3;
                num2 = this.listboxCodeDefineAction.SelectedIndex;
            }
            // A new DataSet is created on each call, so rows removed from the database since the
            // last load do not linger.
            this.dsCmsSys = null;
            this.dbCmdHelper = null;
            this.dsCmsSys = new DsUCMS();
            this.dbCmdHelper = App.dbCmdHelper;
            this.dsCmsSys.Tables["CHRIST_CODE"].Clear();
            this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();
            this.isFocusedProc = false;
            this.grdAction = ChurchGridTreeAction.None;
            try
            {
                // If the fill throws, the method returns before the views are rebuilt. The list
                // boxes then stay bound to views over the previous DataSet.
                this.dbCmdHelper.mChristCode_Fill(this.dsCmsSys, false);
            }
            catch (Exception exception)
            {
                MessageBox.Show("코드 불러오기가 실패하였습니다. 종료후 다시 시도하여 주세요\n\n" + exception.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            this.dvCodeDfChrist = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 1", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
            this.dvCodeDfRelation = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 2", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
            this.dvCodeDfActive = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 3", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
            this.listboxCodeDefineBasic.ItemsSource = this.dvCodeDfChrist;
            this.listboxCodeDefineRelation.ItemsSource = this.dvCodeDfRelation;
            this.listboxCodeDefineAction.ItemsSource = this.dvCodeDfActive;
            // All three side panels start collapsed. The first selection restored below opens the
            // empty-state panel through ListBox_SelectionChanged.
            this.stackPanel_GroupInput.Visibility = Visibility.Collapsed;
            this.stackPanel_GroupMody.Visibility = Visibility.Collapsed;
            this.stackPanel_Nothing.Visibility = Visibility.Collapsed;
            this.textBlock_Selected_Title.Text = "교적설정";
            this.textBoxCodeAddCode.Text = "";
            this.textBoxCodeAddText.Text = "";
            this.textBoxCodeAddValue.Text = "";
            this.textBoxCodeModyCode.Text = "";
            this.textBoxCodeModyText.Text = "";
            this.textBoxCodeModyValue.Text = "";
            // Restoring the index raises SelectionChanged, which rebuilds dvGrid and the
            // permission state for that definition. Example: index 2 of the relation list before a
            // refresh is selected again if that list still has items. The Items.Count guard skips
            // lists that came back empty.
            switch (selectedIndex)
            {
                case 2:
                    if (this.listboxCodeDefineRelation.Items.Count > 0)
                    {
                        this.listboxCodeDefineRelation.SelectedIndex = num2;
                    }
                    break;

                case 3:
                    if (this.listboxCodeDefineAction.Items.Count > 0)
                    {
                        this.listboxCodeDefineAction.SelectedIndex = num2;
                    }
                    break;

                default:
                    if (this.listboxCodeDefineBasic.Items.Count > 0)
                    {
                        this.listboxCodeDefineBasic.SelectedIndex = num2;
                    }
                    break;
            }
        }

        /// <summary>
        /// Enables every edit button regardless of the definition flags.
        /// </summary>
        private void mButtonVisibleActiveAll()
        {
            this.buttonAdd.IsEnabled = true;
            this.buttonMody.IsEnabled = true;
            this.buttonModyEnable.IsEnabled = true;
            this.buttonModyDel.IsEnabled = true;
            this.buttonModyMovUp.IsEnabled = true;
            this.buttonModyMovDown.IsEnabled = true;
        }

        /// <summary>
        /// Disables every edit button. The selection handler calls this first and then enables
        /// buttons one by one from the CCD_* flags.
        /// </summary>
        private void mButtonVisibleDisableAll()
        {
            this.buttonAdd.IsEnabled = false;
            this.buttonMody.IsEnabled = false;
            this.buttonModyEnable.IsEnabled = false;
            this.buttonModyDel.IsEnabled = false;
            this.buttonModyMovUp.IsEnabled = false;
            this.buttonModyMovDown.IsEnabled = false;
        }

        /// <summary>
        /// Opens the add panel and hides the other two, then clears the inputs. Focus goes to the
        /// code box and then to the text box, so the text box ends with focus when enabled, and the
        /// code box keeps it only when the text box is disabled.
        /// </summary>
        private void mAddPanelShow()
        {
            if (this.stackPanel_GroupInput.Visibility != Visibility.Visible)
            {
                this.stackPanel_GroupInput.Visibility = Visibility.Visible;
            }
            if (this.stackPanel_GroupMody.Visibility == Visibility.Visible)
            {
                this.stackPanel_GroupMody.Visibility = Visibility.Collapsed;
            }
            if (this.stackPanel_Nothing.Visibility == Visibility.Visible)
            {
                this.stackPanel_Nothing.Visibility = Visibility.Collapsed;
            }
            this.textBoxCodeAddCode.Text = "";
            if (this.textBoxCodeAddCode.IsEnabled)
            {
                this.textBoxCodeAddCode.Focus();
            }
            this.textBoxCodeAddText.Text = "";
            if (this.textBoxCodeAddText.IsEnabled)
            {
                this.textBoxCodeAddText.Focus();
            }
            this.textBoxCodeAddValue.Text = "";
        }

        /// <summary>
        /// Shows only the modify panel. The caller must already have filled it through
        /// mModyPanelActive.
        /// </summary>
        private void mModyPanelShow()
        {
            if (this.stackPanel_GroupInput.Visibility == Visibility.Visible)
            {
                this.stackPanel_GroupInput.Visibility = Visibility.Collapsed;
            }
            if (this.stackPanel_GroupMody.Visibility != Visibility.Visible)
            {
                this.stackPanel_GroupMody.Visibility = Visibility.Visible;
            }
            if (this.stackPanel_Nothing.Visibility == Visibility.Visible)
            {
                this.stackPanel_Nothing.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shows only the empty-state panel. It is used after closing a panel and after a delete,
        /// when no row is left to edit.
        /// </summary>
        private void mNothingPanelShow()
        {
            if (this.stackPanel_GroupInput.Visibility == Visibility.Visible)
            {
                this.stackPanel_GroupInput.Visibility = Visibility.Collapsed;
            }
            if (this.stackPanel_GroupMody.Visibility == Visibility.Visible)
            {
                this.stackPanel_GroupMody.Visibility = Visibility.Collapsed;
            }
            if (this.stackPanel_Nothing.Visibility != Visibility.Visible)
            {
                this.stackPanel_Nothing.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Copies CD_CODE, CD_TEXT and CD_VALUE of the focused grid row into the modify text boxes,
        /// or clears them when no row is focused.
        /// </summary>
        private void mModyPanelActive(object argRow)
        {
            if (argRow == null)
            {
                this.textBoxCodeModyCode.Text = "";
                this.textBoxCodeModyText.Text = "";
                this.textBoxCodeModyValue.Text = "";
            }
            else
            {
                // argRow must be a DataRowView, because the grid is always bound to dvGrid. A
                // DBNull cell gives an empty ToString, so a null column clears its text box.
                DataRow row = (argRow as DataRowView).Row;
                if (string.IsNullOrEmpty(row["CD_CODE"].ToString()))
                {
                    this.textBoxCodeModyCode.Text = "";
                }
                else
                {
                    this.textBoxCodeModyCode.Text = row["CD_CODE"].ToString();
                }
                if (string.IsNullOrEmpty(row["CD_TEXT"].ToString()))
                {
                    this.textBoxCodeModyText.Text = "";
                }
                else
                {
                    this.textBoxCodeModyText.Text = row["CD_TEXT"].ToString();
                }
                if (string.IsNullOrEmpty(row["CD_VALUE"].ToString()))
                {
                    this.textBoxCodeModyValue.Text = "";
                }
                else
                {
                    this.textBoxCodeModyValue.Text = row["CD_VALUE"].ToString();
                }
            }
        }

        /// <summary>
        /// Enables Up and Down from the focused row's position. This assumes CD_SORT_NO runs from 1
        /// to the row count without gaps. Example: with 3 rows, sort number 1 disables Up, 3
        /// disables Down, and 2 enables both.
        /// </summary>
        private void mShowUpDownButton()
        {
            this.buttonModyMovUp.IsEnabled = false;
            this.buttonModyMovDown.IsEnabled = false;
            // dvTmpDefineList must not be null here. Sorting stays off entirely when the
            // definition forbids it or no row is focused.
            if (((bool)this.dvTmpDefineList["CCD_CAN_SORT_DATA"]) && (this.gridControl.GetFocusedRow() != null))
            {
                DataRow row = (this.gridControl.GetFocusedRow() as DataRowView).Row;
                int num = (int)row["CD_SORT_NO"];
                int count = this.dvGrid.Count;
                if (num == 1)
                {
                    this.buttonModyMovUp.IsEnabled = false;
                }
                else
                {
                    this.buttonModyMovUp.IsEnabled = true;
                }
                if (num == count)
                {
                    this.buttonModyMovDown.IsEnabled = false;
                }
                else
                {
                    this.buttonModyMovDown.IsEnabled = true;
                }
            }
            else
            {
                this.buttonModyMovUp.IsEnabled = false;
                this.buttonModyMovDown.IsEnabled = false;
            }
        }

        /// <summary>
        /// Shared SelectionChanged handler for all three list boxes. It enforces a single selection
        /// across them, builds the title path, applies the definition's permission flags, and binds
        /// the grid to that definition's code rows.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ListBox box = sender as ListBox;
                // Clearing the other lists below sets their index to -1 and raises this handler
                // again. This check ends those nested calls at once.
                if (box.SelectedIndex != -1)
                {
                    string name = box.Name;
                    if (name != null)
                    {
                        if (!(name == "listboxCodeDefineBasic"))
                        {
                            if (name == "listboxCodeDefineAction")
                            {
                                this.listboxCodeDefineBasic.SelectedIndex = -1;
                                this.listboxCodeDefineRelation.SelectedIndex = -1;
                                this.textBlock_Selected_Title.Text = "교적설정 > 활동정보";
                            }
                            else if (name == "listboxCodeDefineRelation")
                            {
                                this.listboxCodeDefineBasic.SelectedIndex = -1;
                                this.listboxCodeDefineAction.SelectedIndex = -1;
                                this.textBlock_Selected_Title.Text = "교적설정 > 관계정보";
                            }
                        }
                        else
                        {
                            this.listboxCodeDefineAction.SelectedIndex = -1;
                            this.listboxCodeDefineRelation.SelectedIndex = -1;
                            this.textBlock_Selected_Title.Text = "교적설정 > 기본정보";
                        }
                    }
                    // Any open add or modify panel is closed, so inputs left over from the
                    // previous definition are never submitted against the new one.
                    if (this.stackPanel_GroupInput.Visibility == Visibility.Visible)
                    {
                        this.stackPanel_GroupInput.Visibility = Visibility.Collapsed;
                    }
                    if (this.stackPanel_GroupMody.Visibility == Visibility.Visible)
                    {
                        this.stackPanel_GroupMody.Visibility = Visibility.Collapsed;
                    }
                    if (this.stackPanel_Nothing.Visibility != Visibility.Visible)
                    {
                        this.stackPanel_Nothing.Visibility = Visibility.Visible;
                    }
                    this.dvTmpDefineList = box.SelectedItems[0] as DataRowView;
                    if (this.dvTmpDefineList != null)
                    {
                        TextBlock local1 = this.textBlock_Selected_Title;
                        local1.Text = local1.Text + " > " + this.dvTmpDefineList["CDD_TEXT"].ToString();
                        // Each button and input is enabled from its own boolean column. The casts
                        // need the CCD_* columns to hold non-null booleans.
                        this.mButtonVisibleDisableAll();
                        this.buttonMody.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_MODY"];
                        this.buttonModyEnable.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_USED"];
                        this.buttonModyDel.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_DELETE"];
                        this.textBoxCodeModyText.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_MODY_TEXT"];
                        if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"])
                        {
                            this.textBoxCodeAddValue.Visibility = Visibility.Visible;
                            this.textBoxCodeModyValue.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.textBoxCodeAddValue.Visibility = Visibility.Collapsed;
                            this.textBoxCodeModyValue.Visibility = Visibility.Collapsed;
                        }
                        if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"])
                        {
                            this.textBoxCodeAddValue.IsEnabled = true;
                            this.textBoxCodeModyValue.IsEnabled = true;
                        }
                        else
                        {
                            this.textBoxCodeAddValue.IsEnabled = false;
                            this.textBoxCodeModyValue.IsEnabled = false;
                        }
                        if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"])
                        {
                            this.textBoxCodeAddCode.Visibility = Visibility.Visible;
                            this.textBoxCodeModyCode.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.textBoxCodeAddCode.Visibility = Visibility.Collapsed;
                            this.textBoxCodeModyCode.Visibility = Visibility.Collapsed;
                        }
                        if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_CODE"])
                        {
                            this.textBoxCodeAddCode.IsEnabled = true;
                            this.textBoxCodeModyCode.IsEnabled = true;
                        }
                        else
                        {
                            this.textBoxCodeAddCode.IsEnabled = false;
                            this.textBoxCodeModyCode.IsEnabled = false;
                        }
                        this.buttonModyMovUp.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_SORT_DATA"];
                        this.buttonModyMovDown.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_SORT_DATA"];
                        this.buttonAdd.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_ADD_CODE_DATA"];
                        this.buttonNothingAddOpen.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_ADD_CODE_DATA"];
                        // Focus and selection are reset before the new item source is bound, so
                        // the modify panel does not keep a row from the previous list.
                        if (this.gridControl.GetFocusedRow() != null)
                        {
                            this.gridControl.UnselectAll();
                            this.gridControl.View.FocusedRowHandle = -2147483648;
                        }
                        this.gridColumn_Code.Visible = (bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"];
                        this.gridColumn_Value.Visible = (bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"];
                        // DataGet is set only while the new view is bound, so the layout refresh
                        // this causes is let through by tableView_BeforeLayoutRefresh.
                        this.grdAction = ChurchGridTreeAction.DataGet;
                        // The filter puts CDD_SEQ straight into the expression. Example: CDD_SEQ 7
                        // gives "CD_CDD_FK=7".
                        this.dvGrid = new DataView(this.dsCmsSys.Tables["CHRIST_CODE"], string.Format("CD_CDD_FK={0}", this.dvTmpDefineList["CDD_SEQ"].ToString()), "CD_SORT_NO ASC", DataViewRowState.CurrentRows);
                        this.gridControl.ItemsSource = this.dvGrid;
                        this.grdAction = ChurchGridTreeAction.None;
                        this.textBoxCodeAddCode.Text = "";
                        this.textBoxCodeAddText.Text = "";
                        this.textBoxCodeAddValue.Text = "";
                        this.textBoxCodeModyCode.Text = "";
                        this.textBoxCodeModyText.Text = "";
                        this.textBoxCodeModyValue.Text = "";
                    }
                }
            }
            catch (Exception exception)
            {
                this.grdAction = ChurchGridTreeAction.None;
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Validates the add panel and inserts a new code row under the selected definition at the
        /// end of its sort order, then reloads the code data.
        /// </summary>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.textBoxCodeAddText.Text.Trim()))
            {
                MessageBox.Show("항목 내용을 입력하여 주세요.");
                this.textBoxCodeAddText.Focus();
            }
            else if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"] && string.IsNullOrEmpty(this.textBoxCodeAddValue.Text.Trim()))
            {
                MessageBox.Show("항목 코드값을 입력하여 주세요.");
                this.textBoxCodeAddValue.Focus();
            }
            else if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"] && string.IsNullOrEmpty(this.textBoxCodeAddCode.Text.Trim()))
            {
                MessageBox.Show("항목 식별코드를 입력하여 주세요.");
                this.textBoxCodeAddCode.Focus();
            }
            else if ((this.dvTmpDefineList == null) || CommUtility.fDataDbNullToEmpty(this.dvTmpDefineList["CDD_SEQ"]))
            {
                MessageBox.Show("입력 데이터가 부정확합니다.");
            }
            else
            {
                string str;
                // When codes are hidden, the new row takes the definition's own CDD_CODE. When
                // values are hidden, CD_VALUE copies the text.
                if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"])
                {
                    str = this.textBoxCodeAddCode.Text.Trim();
                }
                else
                {
                    str = this.dvTmpDefineList["CDD_CODE"].ToString().Trim();
                }
                int num = (int)this.dvTmpDefineList["CDD_SEQ"];
                string str2 = this.textBoxCodeAddText.Text.Trim();
                string str3 = (bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"] ? this.textBoxCodeAddValue.Text.Trim() : str2;
                int num2 = 0;
                int result = 0;
                // The new sort number is one more than the largest numeric CD_SORT_NO in the grid.
                // Example: sort numbers 1, 2 and 5 give 6, and an empty list gives 1. Null or
                // non-numeric cells are skipped.
                foreach (DataRowView view in this.dvGrid)
                {
                    if (!CommUtility.fDataDbNullToEmpty(view["CD_SORT_NO"]) && (int.TryParse(view["CD_SORT_NO"].ToString(), out result) && (result > num2)))
                    {
                        num2 = result;
                    }
                }
                // The row is built from the table schema but never added to the local table. The
                // reload after the insert brings it in together with its database-assigned CD_SEQ.
                DataRow row = this.dsCmsSys.Tables["CHRIST_CODE"].NewRow();
                row["CD_SEQ"] = DBNull.Value;
                row["CD_CODE"] = str;
                row["CD_CDD_FK"] = num;
                row["CD_TEXT"] = str2;
                row["CD_VALUE"] = str3;
                row["CD_SORT_NO"] = num2 + 1;
                row["CD_USED"] = true;
                row["CD_DELETED"] = false;
                row["CD_REG_TIMESTAMP"] = DBNull.Value;
                row["CD_MODY_TIMESTAMP"] = DBNull.Value;
                row["CD_TREE_DEPTH"] = 1;
                row["CD_PARENT_CD_SEQ"] = DBNull.Value;
                row["CD_D3"] = DBNull.Value;
                row["CD_D2"] = DBNull.Value;
                row["CD_D1"] = DBNull.Value;
                try
                {
                    this.dbCmdHelper.mChristCode_Insert(row, str);
                    // Clearing and refilling CHRIST_CODE updates dvGrid in place, because the view
                    // is on the same table. The list boxes and the definition tables are not
                    // reloaded.
                    this.dsCmsSys.Tables["CHRIST_CODE"].Clear();
                    this.dbCmdHelper.mChristCodeData_Fill(this.dsCmsSys, false);
                    this.textBoxCodeAddCode.Text = "";
                    this.textBoxCodeAddText.Text = "";
                    this.textBoxCodeAddValue.Text = "";
                    this.textBoxCodeModyCode.Text = "";
                    this.textBoxCodeModyText.Text = "";
                    this.textBoxCodeModyValue.Text = "";
                    this.tableView.Focus();
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the focused code row after several checks: a row is focused, it has a CD_SEQ,
        /// the definition allows deletes, the row's own CD_CAN_DELETE allows it, and the user
        /// confirms, with No as the default.
        /// </summary>
        private void buttonModyDel_Click(object sender, RoutedEventArgs e)
        {
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("삭제하실수 없습니다.");
            }
            else
            {
                DataRowView focusedRow = (DataRowView)this.gridControl.GetFocusedRow();
                if (((focusedRow == null) || (focusedRow.DataView == null)) || (focusedRow.DataView.Count == 0))
                {
                    MessageBox.Show("삭제할 항목이 선택되어 있지 않습니다. 삭제할 항목을 선택하여 주세요");
                }
                else if (string.IsNullOrEmpty(focusedRow["CD_SEQ"].ToString()) || !((bool)this.dvTmpDefineList["CCD_CAN_DELETE"]))
                {
                    MessageBox.Show("삭제할수 없는 항목입니다.");
                }
                else if (!bool.Parse(focusedRow["CD_CAN_DELETE"].ToString()))
                {
                    MessageBox.Show("해당 항목은 삭제 불가능한 항목 그룹입니다.\n명칭 변경만 가능합니다.");
                }
                else if (MessageBoxResult.Yes == MessageBox.Show("항목을 삭제하시겠습니까?\n삭제된 항목은 복구 하실수 없습니다.", "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No))
                {
                    int num;
                    num = (int)focusedRow["CD_SEQ"];
                    try
                    {
                        int num2 = -1;
                        // The CCD_CAN_PDELETE flag goes to the helper along with the table and
                        // key. A return below 1 is treated as nothing deleted, and the local row
                        // is left alone.
                        num2 = App.dbCmdHelper.mChristCode_Delete(this.dsCmsSys.Tables["CHRIST_CODE"], num, (bool)this.dvTmpDefineList["CCD_CAN_PDELETE"]);
                        if (num2 < 1)
                        {
                            MessageBox.Show("항목삭제에 실패하였습니다.");
                        }
                        else
                        {
                            // The local row is marked deleted only after the database call
                            // succeeds. dvGrid uses CurrentRows, so it drops the row at once
                            // without a reload.
                            focusedRow.Row.Delete();
                            this.mNothingPanelShow();
                            MessageBox.Show("삭제되었습니다.");
                        }
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show("항목삭제에 실패하였습니다.\n" + exception.Message);
                    }
                    // Focus is cleared even after a failed delete, so the modify inputs do not
                    // stay tied to a row in an unknown state.
                    if (this.gridControl.GetFocusedRow() != null)
                    {
                        this.gridControl.UnselectAll();
                        this.gridControl.View.FocusedRowHandle = -2147483648;
                    }
                }
            }
        }

        /// <summary>
        /// Saves changes from the modify panel. Only fields the definition allows and that differ
        /// from the row are sent. A null argument means unchanged, and the call is skipped when all
        /// three are null.
        /// </summary>
        private void buttonMody_Click(object sender, RoutedEventArgs e)
        {
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요");
            }
            else if (string.IsNullOrEmpty(this.textBoxCodeModyText.Text.Trim()))
            {
                MessageBox.Show("항목 내용을 입력하여 주세요.");
                this.textBoxCodeModyText.Focus();
            }
            else if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"] && string.IsNullOrEmpty(this.textBoxCodeModyValue.Text.Trim()))
            {
                MessageBox.Show("항목 코드값을 입력하여 주세요.");
                this.textBoxCodeModyValue.Focus();
            }
            else if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_CODE"] && string.IsNullOrEmpty(this.textBoxCodeModyCode.Text.Trim()))
            {
                MessageBox.Show("항목 식별코드를 입력하여 주세요.");
                this.textBoxCodeModyCode.Focus();
            }
            else if ((this.dvTmpDefineList == null) || CommUtility.fDataDbNullToEmpty(this.dvTmpDefineList["CDD_SEQ"]))
            {
                MessageBox.Show("수정할 데이터가 부정확합니다.");
            }
            else
            {
                DataRow row = (this.gridControl.GetFocusedRow() as DataRowView).Row;
                string codeChange = null;
                if (((bool)this.dvTmpDefineList["CCD_CAN_MODY_CODE"]) && (this.textBoxCodeModyCode.Text.Trim() != row["CD_CODE"].ToString()))
                {
                    codeChange = this.textBoxCodeModyCode.Text.Trim();
                }
                string textChange = null;
                if (((bool)this.dvTmpDefineList["CCD_CAN_MODY_TEXT"]) && (this.textBoxCodeModyText.Text.Trim() != row["CD_TEXT"].ToString()))
                {
                    textChange = this.textBoxCodeModyText.Text.Trim();
                }
                string valueChange = null;
                // When the value is hidden but modifiable, it follows the text, as in the add
                // handler. Example: text changed from "A" to "B" gives value "B", and unchanged
                // text leaves the value null as well.
                if (!((bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"]) && ((bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"]))
                {
                    valueChange = textChange;
                }
                else if (((bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"]) && (this.textBoxCodeModyValue.Text.Trim() != row["CD_VALUE"].ToString()))
                {
                    valueChange = this.textBoxCodeModyValue.Text.Trim();
                }
                if (((codeChange == null) && (textChange == null)) && (valueChange == null))
                {
                    MessageBox.Show("수정할 내용이 없습니다.");
                }
                else
                {
                    try
                    {
                        // The row itself is passed along with its key. No reload follows here, so
                        // the grid shows whatever the helper writes back into that row.
                        this.dbCmdHelper.mChristCode_Update(row, (int)row["CD_SEQ"], codeChange, null, textChange, valueChange, null, null);
                        this.tableView.Focus();
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show("수정이 실패하였습니다. 다시 시도하여 주세요 \n\n" + exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Flips the focused row's CD_USED by sending its negation as the last update argument.
        /// CD_USED must hold a non-null boolean for the cast.
        /// </summary>
        private void buttonModyEnable_Click(object sender, RoutedEventArgs e)
        {
            if (!((bool)this.dvTmpDefineList["CCD_CAN_USED"]))
            {
                MessageBox.Show("사용/미사용을 수정할수 없는 항목입니다.");
            }
            else if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요");
            }
            else
            {
                DataRow row = (this.gridControl.GetFocusedRow() as DataRowView).Row;
                try
                {
                    this.dbCmdHelper.mChristCode_Update(row, (int)row["CD_SEQ"], null, null, null, null, null, new bool?(!(bool)row["CD_USED"]));
                    this.tableView.Focus();
                }
                catch (Exception exception)
                {
                    MessageBox.Show("수정이 실패하였습니다. 다시 시도하여 주세요 \n\n" + exception.Message);
                }
            }
        }

        /// <summary>
        /// Runs before every grid layout refresh. The first refresh during a rebind (DataGet) is
        /// allowed and moves the state to AutoFocus. Later refreshes are cancelled while AutoFocus
        /// holds, and every refresh that is not a rebind clears the modify inputs.
        /// </summary>
        private void tableView_BeforeLayoutRefresh(object sender, CancelRoutedEventArgs e)
        {
            if (this.grdAction == ChurchGridTreeAction.DataGet)
            {
                this.grdAction = ChurchGridTreeAction.AutoFocus;
            }
            else
            {
                if (this.grdAction == ChurchGridTreeAction.AutoFocus)
                {
                    e.Cancel = true;
                }
                this.textBoxCodeModyCode.Text = "";
                this.textBoxCodeModyText.Text = "";
                this.textBoxCodeModyValue.Text = "";
            }
        }

        /// <summary>
        /// Each focus change refills the modify panel and recomputes Up and Down. The flag tells
        /// the next mouse-down handler that this work is already done.
        /// </summary>
        private void tableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.isFocusedProc = true;
            this.mModyPanelActive(this.gridControl.GetFocusedRow());
            this.mShowUpDownButton();
        }

        /// <summary>
        /// A click that follows a focus change only clears the flag. A click on an already focused
        /// row refills the modify panel, for instance to throw away unsaved edits. Clicks outside
        /// any column are ignored.
        /// </summary>
        private void tableView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.isFocusedProc)
            {
                this.isFocusedProc = false;
            }
            else
            {
                // The row handle is read but not used. Only the column hit-test decides the
                // action.
                int rowHandleByMouseEventArgs = this.tableView.GetRowHandleByMouseEventArgs(e);
                ColumnBase columnByMouseEventArgs = this.tableView.GetColumnByMouseEventArgs(e);
                if (columnByMouseEventArgs != null)
                {
                    this.mModyPanelActive(this.gridControl.GetFocusedRow());
                }
            }
        }

        private void buttonAddOpen_Click(object sender, RoutedEventArgs e)
        {
            this.mAddPanelShow();
        }

        private void buttonAddClose_Click(object sender, RoutedEventArgs e)
        {
            this.mNothingPanelShow();
        }

        private void buttonModyClose_Click(object sender, RoutedEventArgs e)
        {
            this.mNothingPanelShow();
        }

        /// <summary>
        /// Handles both Up and Down, choosing the direction from the sender's Name. It swaps
        /// positions with the row whose CD_SORT_NO is one step away.
        /// </summary>
        private void buttonModyMovUp_Click(object sender, RoutedEventArgs e)
        {
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("이동할 항목을 선택하여 주세요");
            }
            else
            {
                object focusedRow = this.gridControl.GetFocusedRow();
                DataRow row = (this.gridControl.GetFocusedRow() as DataRowView).Row;
                int num = (int)row["CD_SORT_NO"];
                int num2 = 0;
                int num3 = this.dvGrid.Count;
                // Sort number 0, or one past the row count, is treated as out of range, and
                // nothing moves.
                if ((num != 0) && (num != (num3 + 1)))
                {
                    string name = (sender as Button).Name;
                    if (name != null)
                    {
                        if (!(name == "buttonModyMovUp"))
                        {
                            if (name == "buttonModyMovDown")
                            {
                                // Example for Down: row 2 of 3 targets sort number 3, and row 3 of
                                // 3 targets 4, which is past the count, so the handler returns.
                                num2 = num + 1;
                                if (num2 > num3)
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            num2 = num - 1;
                            if (num2 < 1)
                            {
                                return;
                            }
                        }
                    }
                    DataRow destSort = null;
                    // The neighbour is found by exact sort number. A gap in the numbering leaves
                    // destSort null and shows the "cannot reorder" message.
                    foreach (DataRowView view in this.dvGrid)
                    {
                        if ((view["CD_SORT_NO"] != null) && (((int)view["CD_SORT_NO"]) == num2))
                        {
                            destSort = view.Row;
                            break;
                        }
                    }
                    if (destSort == null)
                    {
                        MessageBox.Show("순서를 변경할수 없습니다.");
                    }
                    else
                    {
                        try
                        {
                            this.dbCmdHelper.mChristCode_SortUpdate(row, destSort);
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message);
                        }
                    }
                    // The panel and buttons are refreshed even after a failed swap, so they match
                    // the row's current sort number.
                    this.mModyPanelActive(this.gridControl.GetFocusedRow());
                    this.mShowUpDownButton();
                }
            }
        }

        /// <summary>
        /// The modify panel opens only when a row is focused, because its inputs are filled from
        /// that row.
        /// </summary>
        private void buttonNothingModyOpen_Click(object sender, RoutedEventArgs e)
        {
            if (this.gridControl.GetFocusedRow() != null)
            {
                this.mModyPanelShow();
            }
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Reloads the whole screen while the control is disabled. BeginInvoke only queues an empty
        /// callback at idle priority and returns, so m_Initialize_Class runs right away. The
        /// finally block re-enables the control even when the reload throws.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Focus handle -1 is set before the reload, so the old row is not focused while
                // the grid is rebound.
                this.gridControl.View.FocusedRowHandle = -1;
                base.IsEnabled = false;
                base.Dispatcher.BeginInvoke(new ThreadStart(() => { }), DispatcherPriority.ApplicationIdle, new object[0]);
                this.m_Initialize_Class();
            }
            finally
            {
                base.IsEnabled = true;
            }
        }

        /// <summary>
        /// Routes toolbar buttons by CommandParameter. Every case goes to page 1101. The message
        /// and excel cases do something only when that page already exists, and the excel and new
        /// cases then call its handlers with null arguments.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            string name = ((Button)sender).CommandParameter.ToString();
            switch (name)
            {
                case "1101":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1101");
                    break;

                case "m-msg":
                    if (App.Get_App_MainFrameWindow().page_1101 != null)
                    {
                        App.Get_App_MainFrameWindow().fn_Page_Navigate("1101");
                    }
                    break;

                case "m-excel":
                    if (App.Get_App_MainFrameWindow().page_1101 != null)
                    {
                        App.Get_App_MainFrameWindow().fn_Page_Navigate("1101");
                        App.Get_App_MainFrameWindow().page_1101.button_Default_Excel_Click(null, null);
                    }
                    break;

                case "m-new":
                    App.Get_App_MainFrameWindow().fn_Page_Navigate("1101");     // 1101 을 아직 열지 않았으면 여기서 만든다
                    if (App.Get_App_MainFrameWindow().page_1101 != null)
                    {
                        App.Get_App_MainFrameWindow().page_1101.button_Insert_Click(null, null);
                    }
                    break;
            }
        }
    }
}
