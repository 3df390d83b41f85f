/*
 * Drives a WPF form for registering a new pastoral-visit record or editing an existing one, keyed
 * by LW_NO. The caller hands over a row and the shared table through m_Set_DataLink, then calls
 * m_Initialize_Class to load the member lookup, then m_Initialize_Re_Class to reset the inputs and
 * switch the layout by WorshipAction. In Regist mode the form starts blank. Any other mode reloads
 * the row from the database and copies it into the controls. Insert builds a full row from the
 * inputs, saves it through App.dbCmdHelper and, when a shared table exists, puts the re-read row
 * at its top. Update sends the edited values keyed by the current row's LW_NO.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1003_Christ_Worship_Detail.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class _1003_Christ_Worship_Detail : UserControl
    {



        /// <summary>
        /// Backs WorshipAction. It is read only in m_Initialize_Re_Class, so a new value takes
        /// effect on the next call there.
        /// </summary>
        WorshipActionMode _worshipAction;
        public WorshipActionMode WorshipAction
        {
            get { return _worshipAction; }
            set { _worshipAction = value; }
        }

        public _1003_Christ_Worship_Detail()
        {

            InitializeComponent();
        }
        #region Base Implement

        /// <summary>
        /// Typed dataset created anew by each m_Init_Data_Control call. Its MINI_CHRIST_MEMBER
        /// table is the item source of the member lookup.
        /// </summary>
        ChurchManager.Library.DsUCMS dsUcms;
        /// <summary>
        /// Record being edited. It is set by m_Set_DataLink, cleared in Regist mode and refreshed
        /// in place by m_LocalWorship_Select. The next field is the caller's table, which may be
        /// null.
        /// </summary>
        DataRow drWorship;
        DataTable dtGlWorship;

        /// <summary>
        /// Loads the member lookup data. It must run before m_Initialize_Re_Class so that setting
        /// lookUpEditChrist.EditValue from a record can find a matching member row.
        /// </summary>
        internal void m_Initialize_Class()
        {
            m_Init_Data_Control();
        }
        /// <summary>
        /// Resets all inputs first, so both modes start from today's date and empty fields. The
        /// mode then decides colours, which button shows and whether a stored record is loaded.
        /// </summary>
        internal void m_Initialize_Re_Class()
        {
            m_Init_Control();
            switch (_worshipAction)
            {
                case WorshipActionMode.Regist:
                    grid_Main.Background = new SolidColorBrush(System.Windows.Media.Colors.White);
                    border_Main.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D6D6D6"));
                    grid_Top_Regist.Visibility = Visibility.Visible;
                    button_Worship_Insert.Visibility = Visibility.Visible;
                    grid_Top_Update.Visibility = Visibility.Collapsed;
                    button_Worship_Update.Visibility = Visibility.Collapsed;
                    radioButton_LW_STATUS_Approch.IsChecked = true;
                    // Clearing the record here keeps a later edit path from acting on a row left
                    // over from a previous edit session.
                    drWorship = null;
                    break;
                default:
                    grid_Main.Background = new SolidColorBrush(Color.FromRgb(237, 243, 251));
                    border_Main.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCC"));
                    grid_Top_Regist.Visibility = Visibility.Collapsed;
                    button_Worship_Insert.Visibility = Visibility.Collapsed;
                    grid_Top_Update.Visibility = Visibility.Visible;
                    button_Worship_Update.Visibility = Visibility.Visible;

                    // The database read runs before the fields are filled, so the form shows
                    // stored values rather than what the caller's grid held. If the read fails, a
                    // message is shown and the form is still filled from the row as it was.
                    m_LocalWorship_Select();
                    m_Init_Info_Control();
                    break;

            }
        }

        /// <summary>
        /// Stores references only; nothing is loaded or copied. In edit mode it must be called
        /// before m_Initialize_Re_Class.
        /// </summary>
        public void m_Set_DataLink(DataRow arg_DrWorship, System.Data.DataTable arg_DtWorship)
        {
            drWorship = arg_DrWorship;
            dtGlWorship = arg_DtWorship;

        }
        private void m_Init_Data_Control()
        {

            try
            {
                // A fresh dataset on each call keeps a refresh from appending a second copy of the
                // member list.
                dsUcms = new Library.DsUCMS();
                dsUcms.Clear();

                DataTable dt_MINI_CHRIST = dsUcms.Tables["MINI_CHRIST_MEMBER"];

                // The lookup is bound to the table's view before the table is filled, so rows
                // added by fChristMemberSelect_Mini appear through the view.
                lookUpEditChrist.ItemsSource = dt_MINI_CHRIST.DefaultView;


                App.dbCmdHelper.fChristMemberSelect_Mini(dt_MINI_CHRIST);


            }
            catch (Exception ex)
            {
                // Any failure surfaces as a new exception whose text is a fixed message followed
                // by the original message.
                throw new Exception("코드 초기화에 실패하였습니다. 다시 시도하여 주세요 \n" + ex.Message);
            }
        }
        private void m_Init_Control()
        {


            // Today's date comes from the database helper rather than the local clock. It is kept
            // in the shared App.appDateTimeNowInit as well as shown as the default visit date.
            App.appDateTimeNowInit = App.dbCmdHelper.get_ToDay();
            dateEdit_LW_DATE.DateTime = App.appDateTimeNowInit;



            radioButton_LW_STATUS_Approch.IsChecked = true;
            radioButton_LW_STATUS_Complate.IsChecked = false;

            lookUpEditChrist.SelectedIndex = -1;

            textEdit_LW_CM_H_TEL.Text = "";


            textBox_LW_ADD_VAR1.Text = "";
            textEdit_LW_ORG_NAME.Text = "";

            textBox_LW_ADD_VAR2.Text = "";
            textEdit_LW_MEMBER.Text = "";


            textBox_LW_DETAIL.Text = "";


        }


        /// <summary>
        /// Copies drWorship into the controls. With no row, it shows a message, hides the whole
        /// control and returns before touching any field.
        /// </summary>
        private void m_Init_Info_Control()
        {
            if (drWorship == null)
            {
                System.Windows.MessageBox.Show("수정할 항목의 데이터가 부족합니다. 화면을 닫습니다.");
                this.Visibility = Visibility.Collapsed;
                return;
            }


            // The as-cast yields null for DBNull, so a record without a date leaves the date
            // editor empty.
            dateEdit_LW_DATE.EditValue = drWorship["LW_DATE"] as DateTime?;



            // Blank status text selects the reservation option. An unknown text matches no case
            // and keeps the reservation option that m_Init_Control already checked.
            if (String.IsNullOrWhiteSpace(drWorship["LW_STATUS_TXT"].ToString()))
            {
                radioButton_LW_STATUS_Approch.IsChecked = true;
                radioButton_LW_STATUS_Complate.IsChecked = false;
            }
            else
            {
                switch (drWorship["LW_STATUS_TXT"].ToString().Trim())
                {
                    case "예약":
                        radioButton_LW_STATUS_Approch.IsChecked = true;
                        break;
                    case "완료":
                        radioButton_LW_STATUS_Complate.IsChecked = true;
                        break;

                    default:
                        break;
                }





            }


            // The as-cast turns DBNull into null, which shows as an empty text box.
            textBox_LW_ADD_VAR1.Text = drWorship["LW_ADD_VAR1"] as string;
            textEdit_LW_ORG_NAME.Text = drWorship["LW_ORG_NAME"] as string;

            // The cast to long? only yields a value when the column holds an Int64; any other type
            // clears the lookup.
            lookUpEditChrist.EditValue = drWorship["LW_CM"] as long?;


            string arg_info_txt;
            arg_info_txt = "";
            // Joins the three phone parts with dashes, for example "010", "1234", "5678" gives
            // "010-1234-5678". When all three parts are DBNull the result is "--", which is empty
            // once the dashes are removed, so the landline field is shown instead.
            arg_info_txt = drWorship["EXT_LW_CM_HP_NO_F"].ToString() + "-" + drWorship["EXT_LW_CM_HP_NO_M"].ToString() + "-" + drWorship["EXT_LW_CM_HP_NO_L"];


            if (string.IsNullOrWhiteSpace(arg_info_txt.Trim().Replace("-", "")))
            {
                textEdit_LW_CM_H_TEL.Text = drWorship["EXT_LW_CM_TEL"].ToString();
            }
            else
            {
                textEdit_LW_CM_H_TEL.Text = arg_info_txt;
            }

            textBox_LW_ADD_VAR2.Text = drWorship["LW_ADD_VAR2"] as string;
            textEdit_LW_MEMBER.Text = drWorship["LW_MEMBER"] as string;


            // ToString is used here so that DBNull becomes an empty string.
            textBox_LW_DETAIL.Text = drWorship["LW_DETAIL"].ToString();






        }


        /// <summary>
        /// Validates date and member, then builds a complete row and inserts it. It returns true
        /// only after a successful insert. A failed check warns, focuses the field and returns
        /// false without any database call.
        /// </summary>
        private bool m_LocalWorship_Regist()
        {


            if (string.IsNullOrWhiteSpace(dateEdit_LW_DATE.Text))
            {
                System.Windows.MessageBox.Show("심방 일자를 입력하여 주세요", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                dateEdit_LW_DATE.Focus();
                return false;
            }

            if (lookUpEditChrist.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("심방 대상사 입력하여 주세요", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                lookUpEditChrist.Focus();
                return false;
            }





            DataRow drInsert = null;
            // Without a shared table, a new LOCALWORSHIPDataTable only supplies the schema; the
            // row is never added to any table here.
            if (dtGlWorship == null)
            {
                Library.DsUCMS.LOCALWORSHIPDataTable arg_dt = new Library.DsUCMS.LOCALWORSHIPDataTable();
                drInsert = arg_dt.NewRow();
            }
            else
            {
                drInsert = dtGlWorship.NewRow();
            }


            // The number is left empty; the insert call returns the number the database assigns.
            drInsert["LW_NO"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(dateEdit_LW_DATE.Text))
            {
                drInsert["LW_DATE"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_DATE"] = dateEdit_LW_DATE.DateTime;
            }
            if (lookUpEditChrist.SelectedItem == null || string.IsNullOrWhiteSpace(lookUpEditChrist.ToString()))
            {
                drInsert["LW_CM"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_CM"] = (lookUpEditChrist.SelectedItem as DataRowView).Row["CM_SEQ"];
            }

            // Trims and strips apostrophes, storing DBNull if nothing remains. For example "  it's
            // " becomes "its", and a lone "'" becomes DBNull.
            if (string.IsNullOrWhiteSpace(textBox_LW_ADD_VAR2.Text.Trim().Replace("'", "")))
            {
                drInsert["LW_ADD_VAR2"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_ADD_VAR2"] = textBox_LW_ADD_VAR2.Text.Trim().Replace("'", "");
            }


            if (string.IsNullOrWhiteSpace(textBox_LW_ADD_VAR1.Text.Trim().Replace("'", "")))
            {
                drInsert["LW_ADD_VAR1"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_ADD_VAR1"] = textBox_LW_ADD_VAR1.Text.Trim().Replace("'", "");
            }

            if (string.IsNullOrWhiteSpace(textEdit_LW_ORG_NAME.Text.Trim().Replace("'", "")))
            {
                drInsert["LW_ORG_NAME"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_ORG_NAME"] = textEdit_LW_ORG_NAME.Text.Trim().Replace("'", "");
            }


            drInsert["LW_ADD_VAR3"] = DBNull.Value;

            // This field and the detail field are trimmed but keep apostrophes, unlike the fields
            // above.
            if (string.IsNullOrWhiteSpace(textEdit_LW_MEMBER.Text))
            {
                drInsert["LW_MEMBER"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_MEMBER"] = textEdit_LW_MEMBER.Text.Trim();
            }



            drInsert["LW_PLAYER_TITLE"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_LW_DETAIL.Text))
            {
                drInsert["LW_DETAIL"] = DBNull.Value;
            }
            else
            {
                drInsert["LW_DETAIL"] = textBox_LW_DETAIL.Text.Trim();
            }

            // Status is stored as a pair: reservation gives 10 with "예약", completion gives 20 with
            // "완료", and neither checked gives DBNull for both.
            if (radioButton_LW_STATUS_Approch.IsChecked == true)
            {
                drInsert["LW_STATUS"] = 10;
                drInsert["LW_STATUS_TXT"] = "예약";
            }
            else if (radioButton_LW_STATUS_Complate != null && radioButton_LW_STATUS_Complate.IsChecked == true)
            {
                drInsert["LW_STATUS"] = 20;
                drInsert["LW_STATUS_TXT"] = "완료";
            }
            else
            {
                drInsert["LW_STATUS"] = DBNull.Value;
                drInsert["LW_STATUS_TXT"] = DBNull.Value;

            }
            drInsert["LW_LEADER1"] = DBNull.Value;
            drInsert["LW_LEADER2"] = DBNull.Value;
            drInsert["LW_TYPE"] = DBNull.Value;
            drInsert["LW_SECTION"] = DBNull.Value;
            drInsert["LW_BIBLE_OLD"] = DBNull.Value;
            drInsert["LW_BIBLE_OLD_JANG"] = DBNull.Value;
            drInsert["LW_BIBLE_OLD_JUL_START"] = DBNull.Value;
            drInsert["LW_BIBLE_OLD_JUL_END"] = DBNull.Value;
            drInsert["LW_BIBLE_NEW"] = DBNull.Value;
            drInsert["LW_BIBLE_NEW_JANG"] = DBNull.Value;
            drInsert["LW_BIBLE_NEW_JUL_START"] = DBNull.Value;
            drInsert["LW_BIBLE_NEW_JUL_END"] = DBNull.Value;
            drInsert["LW_COMMENT"] = DBNull.Value;
            // The registration time uses the local clock, while the visit date default came from
            // the database.
            drInsert["LW_REG_TIMESTAMP"] = DateTime.Now;
            drInsert["LW_MODY_TIMESTAMP"] = DBNull.Value;
            drInsert["LW_USED"] = true;
            drInsert["LW_DELETED"] = false;
            drInsert["LW_REG_ADM_SEQ"] = 0;
            drInsert["LW_REG_CM_SEQ"] = DBNull.Value;
            drInsert["LW_MOD_CM_SEQ"] = DBNull.Value;
            drInsert["LW_MOD_ADM_SEQ"] = DBNull.Value;



            try
            {

                int arg_LW_NO;
                arg_LW_NO = -1;

                // A returned number below 1 counts as failure and is thrown so the catch below
                // reports it.
                arg_LW_NO = App.dbCmdHelper.mLocalWorShip_Insert(drInsert);

                if (arg_LW_NO < 1)
                {
                    throw new System.Exception("-1");
                }
                else
                {
                    if (dtGlWorship != null)
                    {
                        // Re-reads the saved row into drInsert by its new number, then inserts it
                        // at index 0 so it is listed first in the caller's table.
                        App.dbCmdHelper.mLocalWorShip_Select(null, false, drInsert, arg_LW_NO);
                        dtGlWorship.Rows.InsertAt(drInsert, 0);
                    }





                }



            }
            catch (System.Exception ex)
            {
                // Any failure during the insert or re-read ends here with false, so the click
                // handler leaves the form as typed.
                MessageBox.Show("심방 예약 입력에 실패하였습니다. 확인후 다시 시도하여 주세요.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);

                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses the same checks as registration, then sends the edited values keyed by drWorship's
        /// LW_NO. Text fields are sent trimmed even when empty, apostrophes are kept, and status is
        /// sent as text only.
        /// </summary>
        private bool m_LocalWorship_Update()
        {

            if (string.IsNullOrWhiteSpace(dateEdit_LW_DATE.Text))
            {
                MessageBox.Show("심방 일자를 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateEdit_LW_DATE.Focus();
                return false;
            }

            if (lookUpEditChrist.SelectedItem == null)
            {
                MessageBox.Show("심방 대상사 입력하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                lookUpEditChrist.Focus();
                return false;
            }



            try
            {
                // The date is sent as a "yyyy-MM-dd" string, so any time part of the editor value
                // is dropped.
                object ARG_LW_DATE = dateEdit_LW_DATE.DateTime.ToString("yyyy-MM-dd");
                object ARG_LW_CM = null;
                if (lookUpEditChrist.SelectedItem != null)
                {
                    ARG_LW_CM = (lookUpEditChrist.SelectedItem as DataRowView).Row["CM_SEQ"];
                }

                object ARG_LW_STATUS = null;
                if (radioButton_LW_STATUS_Approch.IsChecked == true)
                {
                    ARG_LW_STATUS = "예약";
                }
                else if (radioButton_LW_STATUS_Complate != null && radioButton_LW_STATUS_Complate.IsChecked == true)
                {
                    ARG_LW_STATUS = "완료";
                }
                else
                {
                    ARG_LW_STATUS = DBNull.Value;

                }




                object ARG_LW_ORG_NAME = DBNull.Value;
                object ARG_LW_ADD_VAR1 = DBNull.Value;
                object ARG_LW_ADD_VAR2 = DBNull.Value;
                object ARG_LW_ADD_VAR3 = DBNull.Value;
                object ARG_LW_MEMBER = DBNull.Value;
                object ARG_LW_PLAYER_TITLE = DBNull.Value;
                object ARG_LW_DETAIL = DBNull.Value;



                ARG_LW_ORG_NAME = textEdit_LW_ORG_NAME.Text.Trim();
                ARG_LW_ADD_VAR1 = textBox_LW_ADD_VAR1.Text.Trim();
                ARG_LW_ADD_VAR2 = textBox_LW_ADD_VAR2.Text.Trim();
                // These two are sent as null, not as the DBNull they were first given.
                ARG_LW_ADD_VAR3 = null;
                ARG_LW_MEMBER = textEdit_LW_MEMBER.Text.Trim();
                ARG_LW_PLAYER_TITLE = null;
                ARG_LW_DETAIL = textBox_LW_DETAIL.Text.Trim();
                // Arguments are positional, so any change must follow the helper's parameter
                // order. int.Parse throws on an empty LW_NO; the catch below reports that.
                App.dbCmdHelper.mLocalWorShip_Update(drWorship, int.Parse(drWorship["LW_NO"].ToString()),
                        ARG_LW_DATE, DBNull.Value, ARG_LW_STATUS,
                        ARG_LW_CM, null, null,
                        null, null, ARG_LW_MEMBER,
                        null, null, null, null,
                        null, null, null, null,
                        ARG_LW_PLAYER_TITLE, null, ARG_LW_DETAIL,
                        null, null, null,
                        ARG_LW_ORG_NAME, ARG_LW_ADD_VAR1, ARG_LW_ADD_VAR2, ARG_LW_ADD_VAR3);


                return true;
            }


            catch (System.Exception ex)
            {
                MessageBox.Show("수정에 실패하였습니다. 확인후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }


        }

        /// <summary>
        /// Deletes by the record's LW_NO. A result below 1, or any exception, is reported in a
        /// message box.
        /// </summary>
        private void m_LocalWorship_Delete()
        {
            try
            {
                int arg_LW_NO = -1;
                arg_LW_NO = App.dbCmdHelper.mLocalWorShip_Delete(drWorship["LW_NO"].ToString(), true);
                if (arg_LW_NO < 1)
                {
                    throw new System.Exception("데이터를 삭제하지 못하였습니다.");
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("삭제에 실패하였습니다. 다시 시도하여 주세요\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (dtGlWorship != null)
            {
                dtGlWorship.Rows.Remove(drWorship);
            }
        }
        /// <summary>
        /// Reloads drWorship from the database by its LW_NO. On failure, including an empty LW_NO,
        /// it shows a message and returns false.
        /// </summary>
        private bool m_LocalWorship_Select()
        {
            try
            {


                App.dbCmdHelper.mLocalWorShip_Select(null, false, drWorship, int.Parse(drWorship["LW_NO"].ToString()));

            }
            catch (System.Exception ex)
            {
                MessageBox.Show("심방 데이터 불러오기가 실패혀였습니다. 창을 닫으신후 다시 시도하여 주세요\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;

            }
            return true;
        }
        #endregion

        #region 사람 찾기 및 CODE


        /// <summary>
        /// Opens ChristSearchWindow modally with a list it fills, and disables the owner window
        /// until the dialog closes. An empty list leaves the form unchanged.
        /// </summary>
        private void buttonInfo_Pop_Search_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {

            System.Collections.ArrayList alItems = new System.Collections.ArrayList();
            ChristSearchWindow kk = new ChristSearchWindow(this, alItems);

            //새로운 창
            kk.Owner = System.Windows.Window.GetWindow(this);
            kk.Owner.IsEnabled = false;
            kk.ShowActivated = true;
            kk.ShowDialog();
            kk.Owner.IsEnabled = true;


            if (alItems.Count > 0)
            {
                // Index 0 is parsed as long to match the long? key used when filling from a
                // record, and index 4 fills the phone field.
                lookUpEditChrist.EditValue = long.Parse(alItems[0].ToString());
                textEdit_LW_CM_H_TEL.Text = alItems[4].ToString();

                textBox_LW_ADD_VAR2.Focus();

            }



        }

        /// <summary>
        /// After a successful insert the inputs are cleared for the next entry, with the mode
        /// unchanged.
        /// </summary>
        private void button_Worship_Insert_Click(object sender, RoutedEventArgs e)
        {
            if (m_LocalWorship_Regist())
            {
                //초기화
                m_Init_Control();


                dateEdit_LW_DATE.Focus();
            }
        }

        /// <summary>
        /// After a successful update the record is read back from the database and the form
        /// refilled, so it shows the stored values.
        /// </summary>
        private void button_Worship_Update_Click(object sender, RoutedEventArgs e)
        {
            if (m_LocalWorship_Update())
            {
                m_LocalWorship_Select();
                m_Init_Info_Control();
            }
        }

        /// <summary>
        /// Closing only hides the control; its fields and record stay as they are.
        /// </summary>
        private void button_Modify_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void buttonInfo_Clear_DEBTOR_CM_Click(object sender, RoutedEventArgs e)
        {
            lookUpEditChrist.SelectedIndex = -1;
            lookUpEditChrist.Text = null;
        }

        /// <summary>
        /// Escape clears the member only when the drop-down is closed, so a first Escape on an open
        /// list just closes it.
        /// </summary>
        private void lookUpEditChrist_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                if (!lookUpEditChrist.IsPopupOpen)
                {
                    lookUpEditChrist.EditValue = null;
                }

            }
        }

        /// <summary>
        /// Fills the phone from the selected member row's EXT_HP_NO, and clears it when nothing is
        /// selected.
        /// </summary>
        private void lookUpEditChrist_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (lookUpEditChrist.SelectedIndex >= 0)
            {
                textEdit_LW_CM_H_TEL.Text = (lookUpEditChrist.SelectedItem as DataRowView).Row["EXT_HP_NO"].ToString();
            }
            else
            {
                textEdit_LW_CM_H_TEL.Text = "";
            }
        }
        /// <summary>
        /// Disables the control, rebuilds the member data and reruns the mode setup. The finally
        /// block re-enables the control even when setup throws.
        /// </summary>
        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                ThreadStart t = new ThreadStart(() => { });
                this.Dispatcher.BeginInvoke(t, System.Windows.Threading.DispatcherPriority.ApplicationIdle, new object[0]);

                m_Initialize_Class();

                m_Initialize_Re_Class();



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

        #endregion











    }
}
