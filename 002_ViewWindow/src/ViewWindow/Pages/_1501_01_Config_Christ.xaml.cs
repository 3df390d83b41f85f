/*
 * Lets the user maintain a table of code items grouped under "define" rows, using the shared App
 * dataset and App.dbCmdHelper for every load and write. The CHRIST_CODE_DEFINE rows are shown in
 * three list boxes, split by CDD_TYPE 1, 2 and 3. Picking a define row stores it in
 * dvTmpDefineList and applies its CCD_* flags to the buttons, text boxes and grid columns. It also
 * binds the grid to the CHRIST_CODE rows whose CD_CDD_FK equals that row's CDD_SEQ. Focusing a
 * grid row fills the modify boxes, and add, modify, use toggle, delete and reorder all expect a
 * define row to be selected first. Three panels (input, modify and the placeholder called Nothing)
 * are switched so that only one is visible at a time.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChurchManager.Library;
using System.Threading;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1501_01_Config_Christ.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1501_01_Config_Christ : UserControl
    {
        #region 전역 변수

        /// <summary>
        /// The shared application dataset; this screen clears and refills its CHRIST_CODE and
        /// CHRIST_CODE_DEFINE tables in place.
        /// </summary>
        private DsUCMS dsCmsSys;
        private DbCmdHelper dbCmdHelper; 

        /// <summary>
        /// View of the CHRIST_CODE rows for the selected define row, sorted by CD_SORT_NO; it is
        /// rebuilt on each list selection and stays null until the first one, while add, reorder
        /// and button-state code read it.
        /// </summary>
        private DataView dvGrid;
        /// <summary>
        /// The three views share one table and differ only in the CDD_TYPE filter.
        /// </summary>
        private DataView dvCodeDfChrist;
        private DataView dvCodeDfRelation;
        private DataView dvCodeDfActive;


        /// <summary>
        /// The define row currently selected in whichever list box; its CCD_* flags decide which
        /// edits are allowed, and most button handlers read it.
        /// </summary>
        private DataRowView dvTmpDefineList;

        /// <summary>
        /// Set to DataGet while the grid is rebound, so tableView_BeforeLayoutRefresh can tell that
        /// refresh apart from later ones.
        /// </summary>
        private ChurchGridTreeAction grdAction;
        /// <summary>
        /// Raised when the focused grid row changes, so that the mouse-down arriving with the same
        /// click is skipped instead of refilling the modify boxes a second time.
        /// </summary>
        private bool isFocusedProc;

        /// <summary>
        /// Optional host page; it stays null when linkObj is null or is not an AccountConfigPage.
        /// </summary>
        private AccountConfigPage paring_Acc;


        #endregion 전역 변수

        #region ==> 화면 모듈 <==

        /// <summary>
        /// InitializeComponent must run before m_Initialize_Class, because that method touches the
        /// named list boxes, panels and text boxes.
        /// </summary>
        public _1501_01_Config_Christ(object linkObj)
        {
            this.InitializeComponent();
            if (linkObj != null)
            {
                // The "as" cast yields null for any other type, and the navigation button then
                // does nothing.
                this.paring_Acc = linkObj as AccountConfigPage;
            }
            else
            {
                this.paring_Acc = null;
            }
            this.m_Initialize_Class();
        }
        #endregion ==> 화면 모듈 <==

        #region ==> 내부 모듈 <==

        /// <summary>
        /// Resets the screen state, reloads both tables and builds the three define views; the
        /// refresh button calls it again. If the fill throws, it shows an error and returns before
        /// the views are rebuilt, so the list boxes keep whatever ItemsSource they had before.
        /// </summary>
        private void m_Initialize_Class()
        {
            this.dsCmsSys = App.dsUcmsSys;
            this.dbCmdHelper = App.dbCmdHelper;

            this.isFocusedProc = false;
            this.grdAction = ChurchGridTreeAction.None;

            // Both tables are emptied first so that only rows from this load remain.
            this.dsCmsSys.Tables["CHRIST_CODE"].Clear();
            this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"].Clear();

            try
            {
                this.dbCmdHelper.mChristCode_Fill(this.dsCmsSys, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show("코드 불러오기가 실패하였습니다. 종료후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Filter CDD_TYPE 1 feeds the basic list, 2 the relation list and 3 the action list,
            // each ordered by CDD_SORT_NO; CurrentRows hides rows marked deleted.
            this.dvCodeDfChrist = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 1", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
            this.dvCodeDfRelation = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 2", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);
            this.dvCodeDfActive = new DataView(this.dsCmsSys.Tables["CHRIST_CODE_DEFINE"], "CDD_TYPE = 3", "CDD_SORT_NO ASC", DataViewRowState.CurrentRows);

            this.listboxCodeDefineBasic.ItemsSource = this.dvCodeDfChrist;
            this.listboxCodeDefineRelation.ItemsSource = this.dvCodeDfRelation;
            this.listboxCodeDefineAction.ItemsSource = this.dvCodeDfActive;

            //버튼 보이기 가리기
            this.stackPanel_GroupInput.Visibility = Visibility.Collapsed;
            this.stackPanel_GroupMody.Visibility = Visibility.Collapsed;
            this.stackPanel_Nothing.Visibility = Visibility.Collapsed;

            // The title starts at the root label, and ListBox_SelectionChanged later extends it.
            this.textBlock_Selected_Title.Text = "교적설정";

            this.textBoxCodeAddCode.Text = "";
            this.textBoxCodeAddText.Text = "";
            this.textBoxCodeAddValue.Text = "";

            this.textBoxCodeModyCode.Text = "";
            this.textBoxCodeModyText.Text = "";
            this.textBoxCodeModyValue.Text = "";
        }

        /// <summary>
        /// Sets IsEnabled, not Visibility, on the six edit buttons.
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
        /// Turns all six edit buttons off; ListBox_SelectionChanged calls this first and then turns
        /// each one back on according to its flag. buttonNothingAddOpen is not part of this group.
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
        /// Shows the input panel, hides the other two and clears the three add boxes. The text box
        /// is focused after the code box, so the code box keeps focus only when the text box is
        /// disabled.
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
        /// Only switches panels; the modify boxes are filled by mModyPanelActive when a grid row
        /// gains focus.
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
        /// Shows the placeholder panel; used by both close buttons and after a successful delete.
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
        /// 3. 상세 활동정보 보여주기.
        /// </summary>
        /// <param name="argRow"></param>
        private void mModyPanelActive(object argRow)
        {
            // No focused row: clear the three modify boxes and stop.
            if (argRow == null)
            {
                this.textBoxCodeModyCode.Text = "";
                this.textBoxCodeModyText.Text = "";
                this.textBoxCodeModyValue.Text = "";

                return;
            }
            // argRow must be a DataRowView, which is what the grid returns while it is bound to
            // dvGrid; any other object would make this line throw.
            DataRow drv = (argRow as DataRowView).Row;

            // A DBNull column turns into an empty string through ToString, so an empty column
            // shows as an empty box.
            if (string.IsNullOrEmpty(drv["CD_CODE"].ToString())) this.textBoxCodeModyCode.Text = "";
            else this.textBoxCodeModyCode.Text = drv["CD_CODE"].ToString();

            if (string.IsNullOrEmpty(drv["CD_TEXT"].ToString())) this.textBoxCodeModyText.Text = "";
            else this.textBoxCodeModyText.Text = drv["CD_TEXT"].ToString();

            if (string.IsNullOrEmpty(drv["CD_VALUE"].ToString())) this.textBoxCodeModyValue.Text = "";
            else this.textBoxCodeModyValue.Text = drv["CD_VALUE"].ToString();

        }

        /// <summary>
        /// 위로 / 아래로 조작시 버튼 활성화 관리, 항목 선택시 열림
        /// </summary>
        private void mShowUpDownButton()
        {
            // Both move buttons are turned off when the define row forbids sorting or no row is
            // focused. Otherwise the focused CD_SORT_NO is compared with the row count. For
            // example, with 4 rows, sort number 1 turns off only Up and sort number 4 turns off
            // only Down. This assumes the sort numbers run from 1 to Count without gaps.
            if (!Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_SORT_DATA"]) ||
                this.gridControl.GetFocusedRow() == null)
            {
                this.buttonModyMovUp.IsEnabled = false;
                this.buttonModyMovDown.IsEnabled = false;
                return;
            }
            // The (int) cast requires CD_SORT_NO to hold a boxed Int32.
            var drvFocus = this.gridControl.GetFocusedRow() as DataRowView;
            DataRow drFocus = drvFocus.Row;
            int curOrder = (int)drFocus["CD_SORT_NO"];
            int maxOrder = this.dvGrid.Count;
            if (curOrder == 1)
            {
                this.buttonModyMovUp.IsEnabled = false;
            }
            else
            {
                this.buttonModyMovUp.IsEnabled = true;
            }

            if (curOrder == maxOrder)
            {
                this.buttonModyMovDown.IsEnabled = false;
            }
            else
            {
                this.buttonModyMovDown.IsEnabled = true;
            }
        }
        #endregion

        /// <summary>
        /// One handler serves all three list boxes. Setting the other lists to -1 below raises this
        /// handler again for them, and the early return on -1 ends that nested call.
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ListBox listPara = sender as ListBox;
                if (listPara.SelectedIndex == -1) return;

                // Clears the other two lists so that only one define row is selected across all
                // three, and sets the matching title branch.
                switch (listPara.Name)
                {
                    case "listboxCodeDefineBasic":
                        this.listboxCodeDefineAction.SelectedIndex = -1;
                        this.listboxCodeDefineRelation.SelectedIndex = -1;
                        this.textBlock_Selected_Title.Text = "교적설정 > 기본정보";
                        break;
                    case "listboxCodeDefineAction":
                        this.listboxCodeDefineBasic.SelectedIndex = -1;
                        this.listboxCodeDefineRelation.SelectedIndex = -1;
                        this.textBlock_Selected_Title.Text = "교적설정 > 관계정보";
                        break;
                    case "listboxCodeDefineRelation":
                        this.listboxCodeDefineBasic.SelectedIndex = -1;
                        this.listboxCodeDefineAction.SelectedIndex = -1;
                        this.textBlock_Selected_Title.Text = "교적설정 > 활동정보";
                        break;
                }


                //버튼 보이기 가리기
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

                // The selected item is the DataRowView from one of the dvCodeDf views.
                this.dvTmpDefineList = listPara.SelectedItems[0] as DataRowView;

                if (this.dvTmpDefineList == null) return;

                // The define row's CDD_TEXT is appended as a third level of the title.
                this.textBlock_Selected_Title.Text += " > " + this.dvTmpDefineList["CDD_TEXT"].ToString();

                // The (bool) casts below throw if a flag column holds DBNull; the catch at the end
                // then shows the message and resets grdAction.
                this.mButtonVisibleDisableAll();

                buttonMody.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_MODY"];
                buttonModyEnable.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_USED"];
                buttonModyDel.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_DELETE"];
                textBoxCodeModyText.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_MODY_TEXT"];

                // The VIEW flags control whether the add and modify boxes are visible, and the
                // MODY flags control whether they can be edited; the value and code boxes follow
                // the same pattern.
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

                // This is only a first setting from the sort flag; mShowUpDownButton refines it
                // per focused row.
                buttonModyMovUp.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_SORT_DATA"];
                buttonModyMovDown.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_SORT_DATA"];

                // The same flag gates the add button in the input panel and the button on the
                // placeholder panel that opens the input panel.
                buttonAdd.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_ADD_CODE_DATA"];
                buttonNothingAddOpen.IsEnabled = (bool)this.dvTmpDefineList["CCD_CAN_ADD_CODE_DATA"];


                // Drops focus and selection before rebinding so that no row from the previous
                // define stays focused; Int32.MinValue is the grid's invalid row handle.
                if (this.gridControl.GetFocusedRow() != null)
                {
                    this.gridControl.UnselectAll();
                    this.gridControl.View.FocusedRowHandle = Int32.MinValue;
                }
                // The grid columns follow the same VIEW flags as the text boxes.
                this.gridColumn_Code.Visible = (bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"];
                this.gridColumn_Value.Visible = (bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"];

                // DataGet marks the rebind for tableView_BeforeLayoutRefresh and is set back to
                // None right afterwards. Example filter: CDD_SEQ 7 gives "CD_CDD_FK=7".
                this.grdAction = ChurchGridTreeAction.DataGet;
                this.dvGrid = new DataView(this.dsCmsSys.Tables["CHRIST_CODE"],
                                            string.Format("CD_CDD_FK={0}", this.dvTmpDefineList["CDD_SEQ"].ToString()),
                                            "CD_SORT_NO ASC",
                                            DataViewRowState.CurrentRows);
                this.gridControl.ItemsSource = this.dvGrid;
                this.grdAction = ChurchGridTreeAction.None;

                this.textBoxCodeAddCode.Text = "";
                this.textBoxCodeAddText.Text = "";
                this.textBoxCodeAddValue.Text = "";

                this.textBoxCodeModyCode.Text = "";
                this.textBoxCodeModyText.Text = "";
                this.textBoxCodeModyValue.Text = "";
            }
            catch (Exception ex)
            {
                // Resets the flag so a failure part-way through the rebind does not leave it at
                // DataGet.
                grdAction = ChurchGridTreeAction.None;
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 항목 추가하기 / 추가버튼 누름
        /// </summary>
        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {

            // Item text is always required. A value is required only when the value box is shown,
            // and a code only when the code box is shown.
            if (string.IsNullOrEmpty(this.textBoxCodeAddText.Text.Trim()))
            {
                MessageBox.Show("항목 내용을 입력하여 주세요.");
                this.textBoxCodeAddText.Focus();
                return;
            }

            if (Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"]) && string.IsNullOrEmpty(this.textBoxCodeAddValue.Text.Trim()))
            {
                MessageBox.Show("항목 코드값을 입력하여 주세요.");
                this.textBoxCodeAddValue.Focus();
                return;
            }

            if (Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_VIEW_CODE"]) && string.IsNullOrEmpty(this.textBoxCodeAddCode.Text.Trim()))
            {
                MessageBox.Show("항목 식별코드를 입력하여 주세요.");
                this.textBoxCodeAddCode.Focus();
                return;
            }

            // The row must have a CDD_SEQ, because it becomes the new row's CD_CDD_FK.
            if (this.dvTmpDefineList == null ||
                CommUtility.fDataDbNullToEmpty(this.dvTmpDefineList["CDD_SEQ"]) == true)
            {
                MessageBox.Show("입력 데이터가 부정확합니다.");
                return;
            }

            //입력변수
            string addCode = null;
            // When the code box is hidden, the define row's own CDD_CODE is used, so every item
            // under that define gets the same code.
            if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_CODE"])
            {
                addCode = this.textBoxCodeAddCode.Text.Trim();
            }
            else
            {
                addCode = this.dvTmpDefineList["CDD_CODE"].ToString().Trim();
            }

            int addSeq = (int)this.dvTmpDefineList["CDD_SEQ"];
            string addText = this.textBoxCodeAddText.Text.Trim();
            string addValue = null;

            // When the value box is hidden, the value copies the item text.
            if ((bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"])
            {
                addValue = this.textBoxCodeAddValue.Text.Trim();
            }
            else
            {
                addValue = addText;
            }
            //
            int maxOrderNo = 0; int curOrderNoINT = 0;
            // Finds the highest integer CD_SORT_NO in the grid, skipping empty or non-numeric
            // values, and gives the new row max + 1. For example, sort numbers 1, 2 and 5 give 6,
            // and an empty grid gives 1.
            var drvs = this.dvGrid as DataView;
            foreach (DataRowView dr in drvs)
            {
                if (!CommUtility.fDataDbNullToEmpty(dr["CD_SORT_NO"]))
                {
                    if (Int32.TryParse(dr["CD_SORT_NO"].ToString(), out curOrderNoINT))
                    {
                        if (curOrderNoINT > maxOrderNo)
                        {
                            maxOrderNo = curOrderNoINT;
                        }
                    }
                }

            }

            // NewRow is not added to the table here; the row goes to mChristCode_Insert, and the
            // reload below makes it appear.
            DataRow drNew = this.dsCmsSys.Tables["CHRIST_CODE"].NewRow();
            {
                // CD_SEQ and both timestamps are left as DBNull here.
                drNew["CD_SEQ"] = DBNull.Value;
                drNew["CD_CODE"] = addCode;
                drNew["CD_CDD_FK"] = addSeq;
                drNew["CD_TEXT"] = addText;
                drNew["CD_VALUE"] = addValue;
                drNew["CD_SORT_NO"] = maxOrderNo + 1;

                drNew["CD_USED"] = true;
                drNew["CD_DELETED"] = false;
                drNew["CD_REG_TIMESTAMP"] = DBNull.Value;
                drNew["CD_MODY_TIMESTAMP"] = DBNull.Value;

                // New items are top-level entries: depth 1 and no parent.
                drNew["CD_TREE_DEPTH"] = 1;
                drNew["CD_PARENT_CD_SEQ"] = DBNull.Value;

                drNew["CD_D3"] = DBNull.Value;
                drNew["CD_D2"] = DBNull.Value;
                drNew["CD_D1"] = DBNull.Value;

                try
                {
                    // After the insert, CHRIST_CODE is cleared and refilled. dvGrid is a view on
                    // that same table, so the grid shows the reloaded rows without being rebound.
                    this.dbCmdHelper.mChristCode_Insert(drNew, addCode);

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
                catch (Exception ex)
                {
                    // On failure the input boxes keep their text, so the user can correct it and
                    // try again.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 항목삭제 / 삭제버튼 누름
        /// </summary>
        private void buttonModyDel_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: a row is focused, the row has a CD_SEQ and the define row
            // allows delete, the row's own CD_CAN_DELETE is set, and the user confirms (the dialog
            // defaults to No).
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("삭제하실수 없습니다.");
                return;
            }

            var drv = this.gridControl.GetFocusedRow() as DataRowView;
            if (drv == null ||
                drv.DataView == null ||
                drv.DataView.Count == 0)
            {
                MessageBox.Show("삭제할 항목이 선택되어 있지 않습니다. 삭제할 항목을 선택하여 주세요");
                return;
            }

            // Rows without a CD_SEQ cannot be deleted.
            if (string.IsNullOrEmpty(drv["CD_SEQ"].ToString()) || !(bool)this.dvTmpDefineList["CCD_CAN_DELETE"])
            {
                MessageBox.Show("삭제할수 없는 항목입니다.");
                return;
            }
            if (!Boolean.Parse(drv["CD_CAN_DELETE"].ToString()))
            {
                MessageBox.Show("해당 항목은 삭제 불가능한 항목 그룹입니다.\n명칭 변경만 가능합니다.");
                return;
            }
            if (MessageBoxResult.Yes != MessageBox.Show("항목을 삭제하시겠습니까?\n삭제된 항목은 복구 하실수 없습니다.", "", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No)) return;

            //모듈 변수
            int curSeq = (int)drv["CD_SEQ"];

            try
            {
                int resultProc = -1;

                //리턴값은 seq 컬럼에서 최종 결과값으로 가져옴
                resultProc = App.dbCmdHelper.mChristCode_Delete(this.dsCmsSys.Tables["CHRIST_CODE"], curSeq, Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_PDELETE"]));

                if (resultProc < 1)
                {
                    MessageBox.Show("항목삭제에 실패하였습니다.");
                }
                else
                {
                    // The local row is deleted only after the call succeeds; because dvGrid shows
                    // current rows only, the row leaves the grid without a reload.
                    drv.Row.Delete();
                    mNothingPanelShow();
                    MessageBox.Show("삭제되었습니다.");
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("항목삭제에 실패하였습니다.\n" + ex.Message);
            }
            // Focus is cleared whether the delete succeeded or not, so no panel keeps showing the
            // old row.
            if (this.gridControl.GetFocusedRow() != null)
            {
                this.gridControl.UnselectAll();
                this.gridControl.View.FocusedRowHandle = Int32.MinValue;
            }
        }

        /// <summary>
        /// 항목수정 / 수정버튼 누름
        /// </summary>
        private void buttonMody_Click(object sender, RoutedEventArgs e)
        {
            // A field is passed to mChristCode_Update only when the define row lets it be edited
            // and the trimmed box differs from the stored value; every other field is passed as
            // null.
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요");
                return;
            }
            if (string.IsNullOrEmpty(this.textBoxCodeModyText.Text.Trim()))
            {
                MessageBox.Show("항목 내용을 입력하여 주세요.");
                this.textBoxCodeModyText.Focus();
                return;
            }

            // Required-field checks here use the MODY flags, while buttonAdd_Click uses the VIEW
            // flags.
            if (Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_MODY_VALUE"]) && string.IsNullOrEmpty(this.textBoxCodeModyValue.Text.Trim()))
            {
                MessageBox.Show("항목 코드값을 입력하여 주세요.");
                this.textBoxCodeModyValue.Focus();
                return;
            }

            if (Convert.ToBoolean(this.dvTmpDefineList["CCD_CAN_MODY_CODE"]) && string.IsNullOrEmpty(this.textBoxCodeModyCode.Text.Trim()))
            {
                MessageBox.Show("항목 식별코드를 입력하여 주세요.");
                this.textBoxCodeModyCode.Focus();
                return;
            }

            if (dvTmpDefineList == null ||
                CommUtility.fDataDbNullToEmpty(this.dvTmpDefineList["CDD_SEQ"]) == true)
            {
                MessageBox.Show("수정할 데이터가 부정확합니다.");
                return;
            }

            //수정할 업데이트 로우
            var drv = this.gridControl.GetFocusedRow() as DataRowView;
            DataRow dr = drv.Row;

            //입력변수
            string modyCode = null;
            // The trimmed box is compared with the stored value; for example, stored "A" and a box
            // holding " A " count as no change.
            if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_CODE"] && this.textBoxCodeModyCode.Text.Trim() != dr["CD_CODE"].ToString())
            {
                modyCode = this.textBoxCodeModyCode.Text.Trim();
            }

            string modyText = null;
            if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_TEXT"] && this.textBoxCodeModyText.Text.Trim() != dr["CD_TEXT"].ToString())
            {
                modyText = this.textBoxCodeModyText.Text.Trim();
            }

            string modyValue = null;
            // When the value is hidden but editable, it follows modyText; if the text did not
            // change, modyText is null and so the value is null too.
            if (!(bool)this.dvTmpDefineList["CCD_CAN_VIEW_VALUE"] && (bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"])
            {
                modyValue = modyText;
            }
            else if ((bool)this.dvTmpDefineList["CCD_CAN_MODY_VALUE"] && this.textBoxCodeModyValue.Text.Trim() != dr["CD_VALUE"].ToString())
            {
                modyValue = this.textBoxCodeModyValue.Text.Trim();
            }

            // When nothing changed, only a message is shown and nothing is written.
            if (modyCode == null && modyText == null && modyValue == null)
            {
                MessageBox.Show("수정할 내용이 없습니다.");
                return;
            }

            //실행
            try
            {
                // The positional arguments are code, null, text, value, null, null;
                // buttonModyEnable_Click uses the last slot for the use flag.
                this.dbCmdHelper.mChristCode_Update(dr,
                                                    (int)dr["CD_SEQ"],
                                                    modyCode,
                                                    null,
                                                    modyText,
                                                    modyValue,
                                                    null,
                                                    null
                                                    );
                this.tableView.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("수정이 실패하였습니다. 다시 시도하여 주세요 \n\n" + ex.Message);
            }
            
        }

        /// <summary>
        /// 항목수정 / 사용/미사용 버튼 누름
        /// </summary>
        private void buttonModyEnable_Click(object sender, RoutedEventArgs e)
        {

            // The define row's CCD_CAN_USED flag is checked before a focused row is required.
            if (!(bool)this.dvTmpDefineList["CCD_CAN_USED"])
            {
                MessageBox.Show("사용/미사용을 수정할수 없는 항목입니다.");
                return;
            }

            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("수정할 항목을 선택하여 주세요");
                return;
            }

            //수정할 업데이트 로우
            var drv = this.gridControl.GetFocusedRow() as DataRowView;
            DataRow dr = drv.Row;

            //입력변수
            bool modyYn = (bool)dr["CD_USED"];

            //실행
            try
            {
                this.dbCmdHelper.mChristCode_Update(dr,
                                                    (int)dr["CD_SEQ"],
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    null,
                                                    !modyYn
                                                    );
                this.tableView.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show("수정이 실패하였습니다. 다시 시도하여 주세요 \n\n" + ex.Message);
            }
            
        }

        /// <summary>
        /// The first refresh after DataGet goes through, switches the flag to AutoFocus and keeps
        /// the modify boxes as they are. While the flag is AutoFocus, refreshes are cancelled but
        /// the boxes are still cleared, and with None the refresh proceeds and the boxes are
        /// cleared. ListBox_SelectionChanged resets the flag to None right after binding.
        /// </summary>
        private void tableView_BeforeLayoutRefresh(object sender, DevExpress.Xpf.Core.CancelRoutedEventArgs e)
        {
            if (this.grdAction == ChurchGridTreeAction.DataGet)
            {
                this.grdAction = ChurchGridTreeAction.AutoFocus;
                return;
            }
            else if (this.grdAction == ChurchGridTreeAction.AutoFocus)
            {
                e.Cancel = true;
            }

            this.textBoxCodeModyCode.Text = "";
            this.textBoxCodeModyText.Text = "";
            this.textBoxCodeModyValue.Text = "";
        }

        /// <summary>
        /// Fills the modify boxes from the newly focused row and recomputes the move buttons, then
        /// sets isFocusedProc so the click's mouse-down is ignored.
        /// </summary>
        private void tableView_FocusedRowChanged(object sender, DevExpress.Xpf.Grid.FocusedRowChangedEventArgs e)
        {
            this.isFocusedProc = true;
            this.mModyPanelActive(this.gridControl.GetFocusedRow());

            //관리버튼 조정
            this.mShowUpDownButton();
        }

        /// <summary>
        /// The first mouse-down after a focus change is consumed. Otherwise a click on a column
        /// cell reloads the modify boxes from the focused row, which discards any unsaved edits.
        /// </summary>
        private void tableView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.isFocusedProc)
            {
                this.isFocusedProc = false;
                return;
            }

            int rowHandle = this.tableView.GetRowHandleByMouseEventArgs(e);
            ColumnBase column = this.tableView.GetColumnByMouseEventArgs(e);

            if (column != null)
            {
                this.mModyPanelActive(this.gridControl.GetFocusedRow());
            }
        }

        private void buttonAddOpen_Click(object sender, RoutedEventArgs e)
        {
            // Opens the input panel with empty boxes.
            this.mAddPanelShow();
        }

        private void buttonAddClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing the add panel returns to the placeholder panel.
            this.mNothingPanelShow();
        }

        private void buttonModyClose_Click(object sender, RoutedEventArgs e)
        {
            // Closing the modify panel returns to the placeholder panel.
            this.mNothingPanelShow();
        }

        /// <summary>
        /// This handler serves both move buttons and picks the direction from the sender's Name.
        /// </summary>
        private void buttonModyMovUp_Click(object sender, RoutedEventArgs e)
        {
            if (this.gridControl.GetFocusedRow() == null)
            {
                MessageBox.Show("이동할 항목을 선택하여 주세요");
                return;
            }
            var drvFocus = this.gridControl.GetFocusedRow() as DataRowView;
            DataRow drFocus = drvFocus.Row;

            int curOrder = (int)drFocus["CD_SORT_NO"];
            int chgOrder = 0;
            //꼭짓점 무시
            int curMax = this.dvGrid.Count;
            // Sort numbers 0 and Count + 1 lie outside the 1..Count range, so nothing is done for
            // them.
            if (curOrder == 0 || curOrder == (curMax + 1))
            {
                return;
            }

            // For example, Up from 3 targets 2 and Down from 3 targets 4; Up from 1 and Down from
            // Count return at once.
            switch ((sender as Button).Name)
            {
                case "buttonModyMovUp":
                    chgOrder = (curOrder) - 1;
                    if (chgOrder < 1) return;
                    break;
                case "buttonModyMovDown":
                    chgOrder = (curOrder) + 1;
                    if (chgOrder > curMax) return;
                    break;
                default:
                    break;
            }

            DataRow drChg = null;
            // Finds the grid row that holds the target sort number; mChristCode_SortUpdate
            // receives both the focused row and that row.
            foreach (DataRowView drvChg in this.dvGrid)
            {
                if (drvChg["CD_SORT_NO"] != null && (int)drvChg["CD_SORT_NO"] == chgOrder)
                {
                    drChg = drvChg.Row;
                    break;
                }
            }

            if (drChg == null)
            {
                MessageBox.Show("순서를 변경할수 없습니다.");
            }
            else
            {
                try
                {
                    this.dbCmdHelper.mChristCode_SortUpdate(drFocus, drChg);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // Afterwards the modify boxes and move button states are refreshed from whichever row
            // is focused.
            this.mModyPanelActive(this.gridControl.GetFocusedRow());
            //관리버튼 조정
            this.mShowUpDownButton();
        }

        private void buttonNothingModyOpen_Click(object sender, RoutedEventArgs e)
        {
            // The modify panel opens only while a grid row is focused.
            if(this.gridControl.GetFocusedRow() != null)
            {
                this.mModyPanelShow();
            }
        }

        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
        }

        private void button_Search_Import_List_Click(object sender, RoutedEventArgs e)
        {
            // Without a host page nothing happens; otherwise the host is asked to move to its
            // "c_Finance" contents.
            if (this.paring_Acc == null) return;
            this.paring_Acc.f_move_contents("c_Finance");
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
          
            try
            {   // 버튼 조작 금지
                // The control is disabled while m_Initialize_Class reloads the tables, and the
                // finally block turns it back on even when the reload throws.
                this.IsEnabled = false;

                //윈도우 새로고침
                this.Dispatcher.BeginInvoke(new ThreadStart(() =>
                {
                }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                this.m_Initialize_Class();
            }
            catch (Exception _Exception)
            {
                throw _Exception;
            }
            finally
            {
                // 버튼 조작 가능
                this.IsEnabled = true;
            }
        }

        
    }
}
