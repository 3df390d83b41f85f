/*
 * Lets the user search church members by name text and pick one. The chosen member's fields are
 * handed back through the ArrayList passed into a constructor, which the caller reads after the
 * window closes. On initialization it builds a fresh DsUCMS dataset, loads the code tables behind
 * the gender and marital-status combos, and binds the member table's default view to the grid. A
 * search clears and refills that member table through App.dbCmdHelper, and focusing a grid row
 * records it in drCurrentChrist. Enter, double-click or the select button then fill the caller's
 * list in the layout chosen by the constructor's mode, and close the window.
 */
using System;
using System.Collections;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace ChurchManager.ViewWindow.Pages    
{
    /// <summary>
    /// ChristSearchWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristSearchWindow : DevExpress.Xpf.Core.DXWindow
    {

        /// <summary>
        /// Created anew in fUserInitControl; the three tables below are references into this
        /// dataset, so refilling it through dbCmdHelper is what updates the grid and combos.
        /// </summary>
        private Library.DsUCMS dsUcms;
        private DataTable dtCode;
        private DataTable dtCodeDefine;
        private DataTable dtlChrist;
        /// <summary>
        /// Underlying row of the grid's focused item, kept in sync by the focused-row handler and
        /// null when nothing is focused; every fill method reads from it, so each selection path
        /// first checks it is not null.
        /// </summary>
        private DataRow drCurrentChrist;
        /// <summary>
        /// Starts false, so the first press of the all-check button checks every row and the next
        /// press unchecks them.
        /// </summary>
        private bool isGridAllChecked;

        // ArrayList의 값은 
        // 0. 일련번호값   
        // 1. 이름              
        // 2. 직분
        // 3. 성별
        // 4. 휴대폰
        // 5. 주소 : 상세주소를 포함한
        // 6. 거리:도단위
        public ArrayList arrayListSinglePutData;

        // 검색방식 : 
        // 1.단순리스트 
        // 2.에배선교회, 
        // 3.단체인원추가
        private SelectedChristMode thisPageSearchMode;
        private object parentUserControl;

        // *** 현재 사용가는 생성자 ***//
        public ChristSearchWindow(ArrayList argArrayListInputData, SelectedChristMode argPutDataType)
        {
            this.InitializeComponent();
            thisPageSearchMode = SelectedChristMode.None;

            // The mode decides which fill method mUser_Select_Christ runs and therefore which
            // layout the caller's list receives.
            thisPageSearchMode = argPutDataType;
            arrayListSinglePutData = argArrayListInputData;

            grdColumn_Checked.Visible = false;            
        } // End of ContructData        
        public ChristSearchWindow(ArrayList argArrayListInputData, String argFamilyMasterKey)
        {
            this.InitializeComponent();
            // This mode has no case in mUser_Select_Christ, so selecting a row leaves the list
            // untouched and the window open.
            thisPageSearchMode = SelectedChristMode.FamilyListFast;
            arrayListSinglePutData = argArrayListInputData;            
            grdColumn_Checked.Visible = false;
        } // End of ContructData


        // 교회선택(지교회선택)을 리스트에서 선택하는 기능 
        public ChristSearchWindow(Object argpParentObject, ArrayList argArrayListInputData)
        {
            this.InitializeComponent();
            parentUserControl = argpParentObject;
            thisPageSearchMode = SelectedChristMode.None;
            // The mode ends as LocalWorship, so selections come back in the seven-entry layout of
            // mFill_LocalWorShip_Member.
            thisPageSearchMode = SelectedChristMode.LocalWorship;
            arrayListSinglePutData = argArrayListInputData;
            grdColumn_Checked.Visible = false;
        } // End of ContructData 
        
        private void Window_Initialized(object sender, EventArgs e)
        {
            fUserInitControl();
        } // End of Window_Initialized
        
        #region << DataSet내용초기화 / 검색Condition Radio / Data의 입출력 등 >>

        /// <summary>
        /// The order matters. The tables are cleared before the grid is bound to
        /// dtlChrist.DefaultView, so later refills of that table appear without rebinding. The code
        /// tables must also be loaded before the combos get their views.
        /// </summary>
        private void fUserInitControl()
        {
            isGridAllChecked = false;
            dsUcms = new Library.DsUCMS();

            dtCode = dsUcms.Tables["CHRIST_CODE"];
            dtCodeDefine = dsUcms.Tables["CHRIST_CODE_DEFINE"];
            dtlChrist = dsUcms.Tables["CHRIST_MEMBER"];

            dtCode.Clear();
            dtCodeDefine.Clear();
            dtlChrist.Clear();

            christList_GridControl.ItemsSource = dtlChrist.DefaultView;
            

            mUser_Collection_Init();
            mUser_Search_InputData_Init();

            this.textEdit_ChristSearch_Filter.Focus();
        } // End of fUserInitControl

        /// <summary>
        /// Loads both code tables through mChristCode_Fill and builds two filtered views sorted by
        /// CD_SORT_NO: codes with CD_CDD_FK 1 feed the gender combo and codes with 6 feed the
        /// marital combo. mFill_LocalWorShip_Member reuses the gender view to turn a gender value
        /// into its text.
        /// </summary>
        private void mUser_Collection_Init()
        {
            try
            {
                dtCode.Clear();
                dtCodeDefine.Clear();

                App.dbCmdHelper.mChristCode_Fill(dsUcms);

                this.comboBoxEdit_Gender.ItemsSource = new System.Data.DataView(dtCode, "CD_CDD_FK = 1", "CD_SORT_NO", DataViewRowState.CurrentRows);
                this.comboBoxEdit_Married.ItemsSource = new System.Data.DataView(dtCode, "CD_CDD_FK = 6", "CD_SORT_NO", DataViewRowState.CurrentRows);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // On failure the window closes at once, because the combos and the gender lookup
                // would have no data.
                this.Close();
            }            
        }
     
        private void mUser_Search_InputData_Init()
        {
            this.textEdit_ChristSearch_Filter.Text = "";

        }
        /// <summary>
        /// Clears the member table, then asks fChristMemberSelect to refill dsUcms with AllFilter
        /// and the trimmed filter text minus single quotes; blank text becomes null. For example "
        /// Kim's " is sent as "Kims", and "'" alone is sent as null. On error a message is shown
        /// and the table stays empty.
        /// </summary>
        private void mUser_ChristanList_Select()        
        {
            try
            {
                dtlChrist.Clear();
                String stChangeText = null;
                if (!String.IsNullOrWhiteSpace(this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "")))
                {
                    stChangeText = this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");
                }
                App.dbCmdHelper.fChristMemberSelect(dsUcms, ChristMemberFilter.AllFilter, stChangeText, false, 0, 0);
            }
            catch(Exception ex)
            {
                System.Windows.MessageBox.Show("목록 조회가 실패혀였습니다. 확인후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        } // End of mUser_ChristanList_Select

        /// <summary>
        /// Each fill method overwrites the caller's list from drCurrentChrist and closes the
        /// window; for any other mode, such as None or FamilyListFast, nothing is filled and the
        /// window stays open.
        /// </summary>
        private void mUser_Select_Christ()
        {
            switch(thisPageSearchMode)
            {

                case SelectedChristMode.SimpleChristianData:
                    mFill_impleChristianData();
                    break;

                case SelectedChristMode.LocalWorship: // 지교회배정
                    mFill_LocalWorShip_Member();
                    break;

                case SelectedChristMode.SimpleOrganization:
                    mFill_OrganizationMember_Member();
                    break;

                default:                   
                    break;
            } // End of Switch
        } // End of mUser_Select_Christ

        #endregion

        #region << 사용자 이벤트 메쏘드 >>
        private void christList_TableView_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter on the grid selects the focused row and is silently ignored when no row is
            // focused.
            if (e.Key == Key.Return)
            {
                if (drCurrentChrist == null) return;
                mUser_Select_Christ();
            }
        } // End of christList_dtgrd_KeyUp

       

    
        private void christList_TableView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Unlike Enter and the select button, a double-click with no focused row warns the
            // user.
            if (drCurrentChrist == null)
            {
                System.Windows.MessageBox.Show("사용할 목록을 선택하여 주세요", "",MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            } // End of If            
      

            TableView view = (TableView)sender;
            int rh = view.GetRowHandleByMouseEventArgs(e);
            ColumnBase column = view.GetColumnByMouseEventArgs(e);

            // A double-click that lands on no column, where GetColumnByMouseEventArgs returns
            // null, does not select.
            if (column == null) return; // 텍스트줄일 때 무시
            mUser_Select_Christ();
        } // End of christList_TableView_MouseDoubleClick

       

        private void christList_TableView_FocusedRowHandleChanged(object sender, FocusedRowHandleChangedEventArgs e)
        {
            // Grid items are DataRowView objects from dtlChrist's default view, so the cast yields
            // the DataRow; when nothing is focused the stored row is reset to null.
            if (christList_GridControl.GetFocusedRow() == null)
            {
                drCurrentChrist = null;
                return;
            }
            drCurrentChrist = ((DataRowView)christList_GridControl.GetFocusedRow()).Row;
        } // End of christList_TableView_FocusedRowHandleChanged





        private void button_Search_Christian_Click(object sender, RoutedEventArgs e)
        {
            mUser_ChristanList_Select();
            this.textEdit_ChristSearch_Filter.Focus();
        } // End of button_Search_Christian_Click

        private void button_GridList_AllCheck_Click(object sender, RoutedEventArgs e)
        {
            if (isGridAllChecked == true)
            {
                isGridAllChecked = false;
            }
            else
            {
                isGridAllChecked = true;
            }

            // Writes the same flag to every row in the view, so rows that were checked one by one
            // are overwritten and all rows end up in one state.
            foreach (System.Data.DataRowView drv in dtlChrist.DefaultView)
            {
                // Modify DataSource
                drv.Row["CM_GRID_CHECKED"] = isGridAllChecked;
            } // End of For~Each                       

           

        }

      

        /// <summary>
        /// Produces three string entries (sequence, name and family-head sequence), which differs
        /// from the layout described at the field.
        /// </summary>
        private void mFill_impleChristianData()
        {
            arrayListSinglePutData.Clear();
           
            // 0. 일련번호값   
            arrayListSinglePutData.Add(drCurrentChrist["CM_SEQ"].ToString());

            // 1. 이름              
            arrayListSinglePutData.Add(drCurrentChrist["CM_NAME"].ToString());

            // 2. 가장 일련번호            
            arrayListSinglePutData.Add(drCurrentChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString());            

            this.Close();
        }

        private void mFill_LocalWorShip_Member()
        {
            arrayListSinglePutData.Clear();

            // 0. 일련번호값   
            arrayListSinglePutData.Add(drCurrentChrist["CM_SEQ"].ToString());
            
            // 1. 이름              
            arrayListSinglePutData.Add(drCurrentChrist["CM_NAME"].ToString());
            // 2.직분
            arrayListSinglePutData.Add("");
            // Index 2 is added as a placeholder and then replaced by the raw column object, so it
            // holds the field value rather than a string; a null column gives DBNull.
            arrayListSinglePutData[2] = drCurrentChrist["CM_DUTY_TXT"];
            // 3. 성별
            arrayListSinglePutData.Add("");
            // Compares the row's CM_GENDER with each code's CD_VALUE as strings; a match stores
            // that code's CD_TEXT object, otherwise index 3 stays an empty string.
            foreach (DataRowView drView in (DataView)comboBoxEdit_Gender.ItemsSource)
            {
                if (drView["CD_VALUE"].ToString() == drCurrentChrist["CM_GENDER"].ToString())
                {
                    arrayListSinglePutData[3] = drView["CD_TEXT"];
                    break;
                }
            }
            // 4. 휴대폰
            String getHP="";
            // The mobile number is used only when all three parts are non-blank, e.g. 010, 1234
            // and 5678 give "010-1234-5678". Otherwise CM_TEL_NO is used unless it is blank or
            // only dashes, and failing both the entry is empty.
            if (!String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_F"].ToString()) &&
               !String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_M"].ToString()) &&
				!String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_L"].ToString()))
            {
                getHP = drCurrentChrist["CM_HP_NO_F"].ToString() + "-" +
                    drCurrentChrist["CM_HP_NO_M"].ToString() + "-" +
					drCurrentChrist["CM_HP_NO_L"].ToString();
            }
            else if(!String.IsNullOrWhiteSpace(drCurrentChrist["CM_TEL_NO"].ToString().Replace("-","").Trim()))
            {
                getHP = drCurrentChrist["CM_TEL_NO"].ToString();
                
            }
            arrayListSinglePutData.Add(getHP);

            // 5. 주소 : 상세주소를 포함한            
            arrayListSinglePutData.Add(drCurrentChrist["CM_ADDRESS"].ToString());

            // 6. 거리:기타주소            
            arrayListSinglePutData.Add(drCurrentChrist["CM_STREET"].ToString());

            this.Close();
        } // End of mFill_LocalWorShip_Member

        /// <summary>
        /// Builds a twelve-entry layout. Gender is the raw code here, and the phone is joined
        /// whenever any of its three parts is non-blank, so missing parts leave empty segments:
        /// only a last part of 5678 gives "--5678".
        /// </summary>
        private void mFill_OrganizationMember_Member()
        {
            arrayListSinglePutData.Clear();

            // 0. 일련번호값   
            arrayListSinglePutData.Add(drCurrentChrist["CM_SEQ"].ToString());

            // 1. 이름              
            arrayListSinglePutData.Add(drCurrentChrist["CM_NAME"].ToString());

            // 2. 성별
            arrayListSinglePutData.Add(drCurrentChrist["CM_GENDER"].ToString());

            // 3. 생년월일
            if (String.IsNullOrWhiteSpace(drCurrentChrist["CM_BIRTHDAY"].ToString()))
            {
                arrayListSinglePutData.Add("");
            }
            else
            {
                // A non-blank birthday is stored as the column's own object, not as a string,
                // while a blank one becomes an empty string.
                arrayListSinglePutData.Add(drCurrentChrist["CM_BIRTHDAY"]);
            }

            // 4. 폰번호
            if (String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_F"].ToString()) &&
                String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_M"].ToString()) &&
				String.IsNullOrWhiteSpace(drCurrentChrist["CM_HP_NO_L"].ToString()))          
            {
                arrayListSinglePutData.Add("");
            }
            else
            {
                arrayListSinglePutData.Add(drCurrentChrist["CM_HP_NO_F"].ToString() + "-" +
                              drCurrentChrist["CM_HP_NO_M"].ToString() + "-" +
							  drCurrentChrist["CM_HP_NO_L"].ToString());
            }

            // 5. 직분명
            arrayListSinglePutData.Add(drCurrentChrist["CM_GRADE_TXT"].ToString());

            // 6. 임직명 = 사역
            arrayListSinglePutData.Add(drCurrentChrist["CM_DUTY_TXT"].ToString());

            // 7. 교구명-일단 교구가 직분이다.
            arrayListSinglePutData.Add(drCurrentChrist["CM_POSITION_TXT"].ToString());
            

            // 8. 신급 코드
            arrayListSinglePutData.Add(drCurrentChrist["CM_CHRIST_HOLD_CODE"].ToString());

            // 9. 신급명
            arrayListSinglePutData.Add(drCurrentChrist["CM_CHRIST_HOLD_NAME"].ToString());

            // 10. 직장주소
            arrayListSinglePutData.Add(drCurrentChrist["CM_JOB_ADDRESS"].ToString());

            // 11. 직장 상세주소
            arrayListSinglePutData.Add(drCurrentChrist["CM_JOB_STREET"].ToString());

            this.Close();
        } // End of mFill_OrganizationMember_Member

        

        private void button_Select_Address_Click(object sender, RoutedEventArgs e)
        {
            // The select button does nothing, without a message, when no row is focused.
            if (drCurrentChrist == null)
            {
                return;
            } // End of If            

            mUser_Select_Christ();
        } // End of button_Select_Address_Click
        
        private void button_default_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void textEdit_ChristSearch_Filter_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the search; Escape only clears the text and leaves the current results in
            // the grid.
            if (e.Key == Key.Return)
            {
                mUser_ChristanList_Select();
                this.textEdit_ChristSearch_Filter.Focus();
            }
            else if (e.Key == Key.Escape)
            {
                this.textEdit_ChristSearch_Filter.Text = "";
            }
        }
        #endregion

     
    

    } // End of Super Class
} // End of NameSpace
