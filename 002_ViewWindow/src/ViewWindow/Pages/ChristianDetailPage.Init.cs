/*
 * Sets up the member detail page: its fields, the code lists behind its combo boxes, and the data
 * tables behind its grids. Every constructor calls ChristianDetail_Init, which stores the page
 * mode and the caller's list, row and key. It then runs m_Initialize_Class, which loads the code
 * set, fills the combo sources and binds each grid. After that it runs m_Initialize_Binding_Class,
 * which makes a new search key and hands off to m_Init_Control_Mode_Proc. ChristianDetail_Re_Init
 * skips the code and table setup and only swaps the mode, context and family key.
 * m_Init_Control_Input empties every bound table and puts each input back to its default.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using ChurchManager;
using ChurchManager.Library;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Spreadsheet;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _100101_Christ_Detail.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristianDetailPage : UserControl
    {
        #region [ Private Members ]

        /// <summary>
        /// Page mode, set by ChristianDetail_Init and ChristianDetail_Re_Init before any binding or
        /// mode processing runs.
        /// </summary>
        EmPageActMove pageActMode;
        /// <summary>
        /// The member's own row table, taken from dsUcms.CHRIST_MEMBER during data setup.
        /// </summary>
        DataTable dtChrist;

        /// <summary>
        /// Holds the member record itself; dtChrist points into it.
        /// </summary>
        DsUCMS dsUcms;
        /// <summary>
        /// Holds the code tables loaded by mChristCode_Fill, which feed the combo boxes.
        /// </summary>
        DsUCMS dsUcmsCode;
        /// <summary>
        /// Holds the tables under the member: family, worship, attendance, offerings, duty and
        /// grade.
        /// </summary>
        DsUCMS dsUcmsAdd;

        /// <summary>
        /// Points at CHRIST_CODE of dsUcmsCode; the local dtCode declared later in
        /// m_Init_Data_Control hides this field inside that method.
        /// </summary>
        DataTable dtCode;
        DataTable dtCodeDefine;

        //하위 가족 리스트
        DataTable dtChristFamily;

        //본예배 참여
        DataTable dtChristLocalWorShip;

        //주일예배 출석
        DataTable dtChristAttend;

        //헌금또는납부이력
        DataTable dtChristOffering;

        //봉사이력
        DataTable dtChristDuty;

        //성도등급
        DataTable dtChristGrade;

        /// <summary>
        /// Family key; ChristianDetail_Init clears it, while ChristianDetail_Re_Init sets it from
        /// its argument.
        /// </summary>
        long? christFamilyKey = null;
        string str_christFamily_Code;
        string str_christFamily_Tel;
        string str_christFamily_ZonecodeHome;
        string str_christFamily_Zip1Home;
        string str_christFamily_Zip2Home;
        string str_christFamily_Addr1Home;
        string str_christFamily_Addr2Home;
        string str_christFamily_Addr3Home;

        /// <summary>
        /// List context passed in by the caller; the parameterless and key-only constructors leave
        /// the list and row null.
        /// </summary>
        private DataTable dtParentChrist;
        private DataRow drParentChrist;
        private long? lgParentChrist;

        /// <summary>
        /// Search key for the family list, replaced on every binding initialisation.
        /// </summary>
        private ChristListSearchKey familySerchKey;

        //_1001_Christ_Manage 의 NavigationFrame
        internal object obj_Parent = null;
        #endregion


        #region [ 생성자 ]
        /// 교인 상세정보 판 생성자 - 화면 초기에는 기본 정보가 없습니다.
        /// <summary>
        /// 등록 화면 판 생성자 - 화면 초기에는 기본 정보가 없습니다. 
        /// </summary>
        public ChristianDetailPage()
        {
            // Registration form: Insert mode with no key, list or row.
            InitializeComponent();

            this.ChristianDetail_Init(EmPageActMove.Insert, null, null, null);

        }

        /// 교인 상세정보 판 생성자
        /// <summary>
        /// 교인 상세정보 판 생성자 
        /// </summary>
        /// <param name="argCmSeq">교인 고유값</param>
        public ChristianDetailPage(long? argCmSeq)
        {
            // Opens one member by key in View mode, without a list or row context.
            InitializeComponent();

            this.ChristianDetail_Init(EmPageActMove.View, argCmSeq, null, null);

        }

        /// <summary>
        /// View mode that also keeps the list and row the member was picked from.
        /// </summary>
        public ChristianDetailPage(long? argCmSeq, DataTable argDtChristList, DataRow argDrChrist)
        {
            InitializeComponent();

            this.ChristianDetail_Init(EmPageActMove.View, argCmSeq, argDtChristList, argDrChrist);
        }

        /// <summary>
        /// Lets the caller choose the mode as well as the key, list and row.
        /// </summary>
        public ChristianDetailPage(EmPageActMove argActMode, long? argCmSeq, DataTable argDtChristList, DataRow argDrChrist)
        {
            InitializeComponent();

            this.ChristianDetail_Init(argActMode, argCmSeq, argDtChristList, argDrChrist);
        }
        #endregion

        #region [ 화면모드 초기화 ] = ChristianDetail_Init

        public void ChristianDetail_Init(EmPageActMove argActMode, long? argCmSeq, DataTable argDtChristList, DataRow argDrChrist)
        {
            this.pageActMode = argActMode;

            this.dtParentChrist = null;
            this.drParentChrist = null;
            this.lgParentChrist = null;

            // The list and row are kept as the caller's own objects, and argCmSeq becomes
            // lgParentChrist.
            this.dtParentChrist = argDtChristList;
            this.drParentChrist = argDrChrist;
            this.lgParentChrist = argCmSeq;
            // Cleared so a full init never keeps a family link from an earlier load.
            christFamilyKey = null;

            // Code lists and grid tables are built first, and only then does the binding and mode
            // step run.
            m_Initialize_Class();
            m_Initialize_Binding_Class();
        }
        #endregion


        #region [ 화면모드 Re초기화 ] = ChristianDetail_Re_Init

        /// <summary>
        /// Loaded codes and bound tables stay as they are; only the mode, list context and family
        /// key change before binding runs again.
        /// </summary>
        public void ChristianDetail_Re_Init(EmPageActMove argActMode, long? argCmSeq, DataTable argDtChristList, DataRow argDrChrist, long? argCmFamilyKey)
        {
            this.pageActMode = argActMode;

            this.dtParentChrist = argDtChristList;
            this.drParentChrist = argDrChrist;
            this.lgParentChrist = argCmSeq;
            this.christFamilyKey = argCmFamilyKey;

            m_Initialize_Binding_Class();
        }
        #endregion


        #region [ 초기화 ] = m_Initialize_Class
        /// <summary>
        /// 코드, 테이블 초기화
        /// </summary>
        private void m_Initialize_Class()
        {
            // The amount editor's mask comes from the app-wide currency setting.
            this.TextEditSettings_FI_AMOUNT.Mask = CommUtility.Get_CurrencyPoint_MaskTo_Devexpress();
            // Today's date is read from the database; m_Init_Control_Input later uses it for the
            // default entry dates and the registration date.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();

            //데이터 체계 초기화
            m_Init_Data_Control();


        }
        #endregion


        #region [ 초기화 ] = m_Initialize_Binding_Class
        /// <summary>
        /// 바인딩 값 초기화 클래스
        /// </summary>
        private void m_Initialize_Binding_Class()
        {
            familySerchKey = null;
            familySerchKey = new ChristListSearchKey();

            m_Init_Control_Mode_Proc();
        }
        #endregion


        #region [ 데이터 초기화 = m_Init_Data_Control ]
        /// <summary>
        /// 데이터 초기화
        /// </summary>
        private void m_Init_Data_Control()
        {
            //DataSet 클래스로드
            dsUcms = null;
            // Each data setup makes new DsUCMS instances, so the grid sources bound below are
            // replaced and not reused.
            dsUcms = new DsUCMS();
            //신규 코드셋
            dsUcmsCode = null;
            dsUcmsCode = new DsUCMS();
            //신규 코드셋
            dsUcmsAdd = null;
            dsUcmsAdd = new DsUCMS(); ;

            // These tables are taken from the code set before mChristCode_Fill runs.
            this.dtCode = dsUcmsCode.Tables["CHRIST_CODE"];
            dtCodeDefine = dsUcmsCode.Tables["CHRIST_CODE_DEFINE"];

            try
            {
                //교인 기본 정보
                App.dbCmdHelper.mChristCode_Fill(dsUcmsCode);

                //초기화 - 휴대전화 앞번호
                this.comboBoxEdit_CM_HP_NO_F.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 2, true, "(선택)");

                //초기화 - 이메일 도메인
                this.comboBoxEdit_CM_EMAIL_Domain.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 3, true, " (입력)");

                //초기화 - 수세여부
                this.comboBoxEdit_CM_TYPE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 8, true, " (선택)");

                // The number passed to fInitComboCodeNewTable picks the code group; each call here
                // passes true with placeholder text.
                this.comboBoxEdit_CM_TYPE_SUB.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 15, true, " (선택)");

                this.comboBoxEdit_CM_DUTY.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 11, true, " (선택)");

                this.comboBoxEdit_CM_POSITION.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 12, true, " (선택)");

                this.ComboBoxEdit_CM_GRADE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 10, true, " (선택)");


                // Group 31 is not bound to a combo; it only labels the two birthday-type radio
                // buttons, and it is called with false and null.
                DataView dv_BdType = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 31, false, null);
                App_CodeTypeItem codeItem;
                foreach (DataRowView drvItem in dv_BdType)
                {
                    codeItem = new App_CodeTypeItem();

                    // The as cast yields null when CD_SEQ is DBNull or not a boxed int.
                    codeItem.seq = drvItem["CD_SEQ"] as int?;
                    codeItem.code = Convert.ToString(drvItem["CD_CODE"]);
                    codeItem.text = Convert.ToString(drvItem["CD_TEXT"]);
                    codeItem.value = Convert.ToString(drvItem["CD_VALUE"]);

                    // Only codes BT10010 and BT10020 are used; any other row in the group leaves
                    // both buttons unchanged.
                    if (codeItem.code == "BT10010")
                    {
                        this.radioButton_CM_BIRTHDAY_TYPE_L.Content = codeItem.text;
                        // The whole code item is stored as the button's CommandParameter, so a
                        // handler can read its code and value later.
                        this.radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter = codeItem;
                    }
                    else if (codeItem.code == "BT10020")
                    {
                        this.radioButton_CM_BIRTHDAY_TYPE_K.Content = codeItem.text;
                        this.radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter = codeItem;
                    }
                }

                //초기화 - 하위 성별
                this.comboBoxEdit_Family_Gender.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 1, true, " (선택)");

                //초기화 - 하위 관계
                this.comboBoxEdit_Family_Rel.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 7, true, " (선택)");


                // Car ownership options come from code group 33.
                this.comboBoxEdit_CM_HAVE_CAR.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 33, true, " (선택)"); ;

                //초기화 - 최종학력
                this.comboBoxEdit_CM_EDU.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 4, true, " (선택)");

                //초기화 - 거주구분
                this.comboBoxEdit_CM_RESIDENCE_TYPE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 30, true, " (선택)");

                //초기화 - 직업분류
                this.comboBoxEdit_CM_JOB_TYPE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcmsCode, 5, true, " (선택)");


            }
            catch (Exception ex)
            {
                // The message includes the exception text, and button_Close is called with a null
                // event argument.
                MessageBox.Show("코드 초기화에 실패하였습니다. 화면을 종료하신 후 \n 다시 시도하여 주세요 \n" + ex.Message, "ERROR", MessageBoxButton.OK, MessageBoxImage.Hand);
                // The method does not return after this call, so the worship, grade and duty code
                // setup and the grid binding below still run.
                this.button_Close(this, null);
            }

            // A fresh CHRIST_CODE table is filled with tree group 26 for the offering grid's
            // worship column.
            DsUCMS.CHRIST_CODEDataTable dtCode = new DsUCMS().CHRIST_CODE;
            App.dbCmdHelper.mChristCode_TreeSelect(dtCode, false, true, false, 26);

            // A blank first row with null CD_SEQ and CD_CODE lets an offering row show no worship
            // selected.
            DataRow dr = dtCode.NewRow();
            dr["CD_SEQ"] = DBNull.Value;
            dr["CD_CODE"] = DBNull.Value;
            dr["CD_TEXT"] = "";
            dr["EXT_CD_TEXT"] = "";
            dtCode.Rows.InsertAt(dr, 0);

            this.gridColumn_ComboBoxEdit_Offering_FI_WORSHIP_SEQ.ItemsSource = dtCode.DefaultView;

            // Grade codes (group 10) and duty codes (group 11) fill separate tables with no blank
            // row added.
            DsUCMS.CHRIST_CODEDataTable dtCode1 = new DsUCMS().CHRIST_CODE;
            App.dbCmdHelper.mChristCode_TreeSelect(dtCode1, false, true, false, 10);
            this.comboBoxEidtSettings_Grade.ItemsSource = dtCode1.DefaultView;

            DsUCMS.CHRIST_CODEDataTable dtCode2 = new DsUCMS().CHRIST_CODE;
            App.dbCmdHelper.mChristCode_TreeSelect(dtCode2, false, true, false, 11);
            this.comboBoxEidtSettings_Duty.ItemsSource = dtCode2.DefaultView;

            //테이블 바인딩
            dtChrist = dsUcms.CHRIST_MEMBER;
            //하위 가족목록
            dtChristFamily = dsUcmsAdd.CHRIST_MEMBER;
            // The family list uses dsUcmsAdd.CHRIST_MEMBER, a different table from dtChrist even
            // though it has the same schema.
            christFamilyList_GridControl.ItemsSource = dtChristFamily.DefaultView;
            //본예배 참여
            dtChristLocalWorShip = dsUcmsAdd.LOCALWORSHIP;
            // Every grid is bound to its table's DefaultView, so clearing or filling these tables
            // is shown in the grid directly.
            christLocalWorship_GridControl.ItemsSource = dtChristLocalWorShip.DefaultView;
            //주일예배출석
            dtChristAttend = dsUcmsAdd.EX_SUMMARY_ATTEND;
            christAttendList_GridControl.ItemsSource = dtChristAttend.DefaultView;
            //헌금납부
            dtChristOffering = dsUcmsAdd.FINANCE_IMPORT;
            christOffering_GridControl.ItemsSource = dtChristOffering.DefaultView;

            //봉사
            dtChristDuty = dsUcmsAdd.CHRIST_DUTY;
            // The duty history grid binds to CHRIST_DUTY, which the grade and duty codes filled
            // above can look up.
            gridControl_duty.ItemsSource = dtChristDuty.DefaultView;

            //성도등급
            dtChristGrade = dsUcmsAdd.CHRIST_GRADE;
            gridControl_Grade.ItemsSource = dtChristGrade.DefaultView;
        }

        #endregion

        #region [ 입력창 초기화 ] = m_Init_Control_Input

        /// <summary>
        /// Empties all seven bound tables, which clears their grids, and then sets each input to
        /// its blank or default value.
        /// </summary>
        private void m_Init_Control_Input()
        {

            dtChrist.Clear();
            dtChristFamily.Clear();
            dtChristLocalWorShip.Clear();
            dtChristAttend.Clear();
            dtChristOffering.Clear();
            dtChristDuty.Clear();
            dtChristGrade.Clear();


            //入力变更
            this.dateEdit_Add_LocalWarship_Year.Text = App.appDateTimeNowInit.ToShortDateString();
            // The worship, attendance and offering entry dates all default to the short-date form
            // of appDateTimeNowInit.
            this.dateEdit_Add_Attendance_Year.Text = App.appDateTimeNowInit.ToShortDateString();
            this.dateEdit_Add_Offering_Year.Text = App.appDateTimeNowInit.ToShortDateString();

            //사진 초기화
            this.imageEdit_CM_PHOTO_ID.Source = null;
            // Clearing Source alone is not enough; Clear also resets the image editor's own value.
            this.imageEdit_CM_PHOTO_ID.Clear();


            this.textEdit_CM_CODE.Text = "";
            this.textBox_CM_NAME.Text = "";
            this.radioButton_CM_GENDER_F.IsChecked = false;
            this.radioButton_CM_GENDER_M.IsChecked = false;
            this.textEdit_CM_BIRTHDAY.Text = "";
            // Birthday type defaults to the L button, whose label came from code BT10010.
            this.radioButton_CM_BIRTHDAY_TYPE_L.IsChecked = true;
            this.radioButton_CM_BIRTHDAY_TYPE_K.IsChecked = false;
            // Index 0 is the first item in each combo list, which for lists built with true is the
            // placeholder entry.
            this.comboBoxEdit_CM_HP_NO_F.SelectedIndex = 0;
            this.textBox_CM_HP_NO_M.Text = "";
            this.textBox_CM_HP_NO_L.Text = "";
            this.checkBox_CM_AGREE_SMS.IsChecked = false;
            this.textBox_CM_TEL_NO.Text = "";
            this.textEdit_CM_ZoneCode.Text = "";
            this.textEdit_CM_POST_NO_F.Text = "";
            this.textEdit_CM_POST_NO_L.Text = "";
            this.textBox_CM_ADDRESS.Text = "";
            this.textBox_CM_STREET.Text = "";
            this.textBox_CM_ADDRESS_Bunji.Text = "";
            this.textBox_CM_EMAIL_ID.Text = "";
            this.textBox_CM_EMAIL_Domain.Text = "";
            this.comboBoxEdit_CM_EMAIL_Domain.SelectedIndex = 0;
            this.radioButton_CM_MARRED_M.IsChecked = false;
            // Marital status defaults to S, and the marriage date is left empty.
            this.radioButton_CM_MARRED_S.IsChecked = true;
            this.dateEdit_CM_MARRED_DATE.EditValue = null;
            this.textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text = "";
            this.textBox_CM_CHRIST_HOLD_SEQ.Text = "";
            this.buttonEdit_CM_CHRIST_HOLD_NAME.Text = "";

            // The registration date defaults to the database date read in m_Initialize_Class.
            this.dateEdit_CM_REGISTER_DATETIME.DateTime = App.appDateTimeNowInit;

            // The modification date stays empty until a record is loaded.
            this.dateEdit_CM_MODY_DATETIME.EditValue = null;

            //비고 초기화
            this.textBox_CM_MEMO.Text = "";
            this.textBox_CM_ADD_VAR1.Text = "";

            // 수세여부 ComboBox 초기화
            this.comboBoxEdit_CM_TYPE.SelectedIndex = 0;
           
            // 교인 종류 ComboBox 초기화
            this.comboBoxEdit_CM_TYPE_SUB.SelectedIndex = 0;

            //섬김 등급
            this.ComboBoxEdit_CM_GRADE.SelectedIndex = 0;

            //교회 직분
            this.comboBoxEdit_CM_DUTY.SelectedIndex = 0;
            // The duty and position combos both go back to their first item.
            this.comboBoxEdit_CM_POSITION.SelectedIndex = 0;

            //섬김 날짜
            this.dateEdit_CM_GRADE_DATE.EditValue = null;
            // Grade and duty dates are cleared to null rather than set to today.
            this.dateEdit_DUTY_DATE.EditValue = null;


            //섬김 내용
            this.textBox_CM_DUTY_CHURCH.Text = "";
            // The four service text boxes are blanked, covering both church and member grade and
            // duty text.
            this.textBox_CM_GRADE_CHRIST.Text = "";
            this.textBox_CM_DUTY_CHRIST.Text = "";
            this.textBox_CM_GRADE_CHURCH.Text = "";

            // The partner key and partner name are cleared together.
            this.textBox_CM_PARTHNER_SEQ.Text = "";
            this.buttonEdit_CM_PARTHNER_NAME.Text = "";
            this.textBox_CM_ADD_VAR2.Text = "";
            this.textBox_CM_ADD_VAR3.Text = "";

            this.comboBoxEdit_CM_EDU.SelectedIndex = 0;
            this.textBox_CM_EDU_SCHOOL_NAME.Text = "";
            // Both residence buttons are left unchecked, so no residence choice is selected by
            // default.
            this.radioButton_CM_RESIDENCE_S.IsChecked = false;
            this.radioButton_CM_RESIDENCE_R.IsChecked = false;
            this.comboBoxEdit_CM_RESIDENCE_TYPE.SelectedIndex = 0;
            this.comboBoxEdit_CM_HAVE_CAR.SelectedIndex = 0;
            this.textBox_CM_HAVE_CAR_NUMBER.Text = "";

            // Job type, job address and job phone are reset last.
            this.comboBoxEdit_CM_JOB_TYPE.SelectedIndex = 0;
            this.textBox_CM_JOB_ADDRESS.Text = "";
            this.textBox_CM_JOB_TEL_NO.Text = "";

        }
        #endregion
    }
}
