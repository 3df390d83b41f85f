/*
 * Loads one member record into the detail page's controls and sets which parts of the page are
 * shown or editable for each page mode. m_Init_Control_Mode_Proc is the entry point. It first
 * hides and disables everything, then branches on pageActMode. Insert and Mody call
 * m_Init_Control_Input, and Mody and View then bind the record through m_Binding_Control_Mody.
 * That method fetches the row keyed by lgParentChrist into the shared drParentChrist through
 * App.dbCmdHelper, copies its columns into the controls, and loads the photo bytes with a separate
 * query. mCheck_Birthday checks the birthday text and the solar/lunar choice, and reports the
 * first problem it finds in a message box.
 */
using ChurchManager.Library;
using DevExpress.Xpf.Printing;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ChristianDetailPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristianDetailPage : UserControl
    {
        #region [1.Value Set]



        #endregion

        #region [2.모든 mode에 공용으로 사용되는 Pulblic method 영역 ]
        /// <summary>
        /// 성도정보 수정 Mode 에서 성도 정보를 보여주는 기능. 
        /// </summary>
        void m_Binding_Control_Mody()
        {
            // Without a key there is nothing to load, so the page warns and closes itself by
            // calling the close-button handler directly with null event args.
            if (!lgParentChrist.HasValue)
            {
                MessageBox.Show("표시할 데이터가 부족합니다.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                button_Close(this, null);
                return;
            }
            // drParentChrist is reused across calls. A new row is created from dtChrist only when
            // none exists yet, so the select below always has a row to write into.
            if (drParentChrist == null)
                drParentChrist = dtChrist.NewRow();
            try
            {
                // The member select is filtered by ChristSEQ using lgParentChrist and fills
                // drParentChrist in place. The addon select then works on the same row. An
                // exception from either call closes the page, so no control is filled from a
                // partly loaded row.
                App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, lgParentChrist, drParentChrist, null);
                mUser_Chrsit_Addon_Select(drParentChrist);
            }
            catch
            {
                MessageBox.Show("성도 정보를 가져올수 없습니다.\n화면을 닫으신후 다시 시도하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Error);
                button_Close(this, null);
                return;
            }

            textEdit_CM_CODE.Text = drParentChrist["CM_CODE"].ToString();
            textBox_CM_NAME.Text = drParentChrist["CM_NAME"].ToString();

            // Both gender buttons are set explicitly from their CommandParameter strings, so a
            // stored value that matches neither leaves both unchecked. A DBNull column leaves them
            // as they were.
            if (drParentChrist["CM_GENDER"] != DBNull.Value)
            {
                if (drParentChrist["CM_GENDER"].ToString() == radioButton_CM_GENDER_F.CommandParameter.ToString())
                    radioButton_CM_GENDER_F.IsChecked = true;
                else
                    radioButton_CM_GENDER_F.IsChecked = false;
                if (drParentChrist["CM_GENDER"].ToString() == radioButton_CM_GENDER_M.CommandParameter.ToString())
                    radioButton_CM_GENDER_M.IsChecked = true;
                else
                    radioButton_CM_GENDER_M.IsChecked = false;
            }
            textEdit_CM_BIRTHDAY.Text = drParentChrist["CM_BIRTHDAY"].ToString();
            // The birthday type is compared as a literal string. A value that matches neither code
            // leaves both radio buttons unchanged.
            if (drParentChrist["CM_BIRTHDAY_CODE"].ToString() == "882")
            {
                radioButton_CM_BIRTHDAY_TYPE_L.IsChecked = true;
                radioButton_CM_BIRTHDAY_TYPE_K.IsChecked = false;
            }
            else if (drParentChrist["CM_BIRTHDAY_CODE"].ToString() == "883")
            {
                radioButton_CM_BIRTHDAY_TYPE_L.IsChecked = false;
                radioButton_CM_BIRTHDAY_TYPE_K.IsChecked = true;
            }

            comboBoxEdit_CM_HP_NO_F.Text = drParentChrist["CM_HP_NO_F"].ToString();
            textBox_CM_HP_NO_M.Text = drParentChrist["CM_HP_NO_M"].ToString();
            textBox_CM_HP_NO_L.Text = drParentChrist["CM_HP_NO_L"].ToString();

            // The as bool? cast gives null for DBNull or any non-bool value, so IsChecked becomes
            // null instead of throwing.
            checkBox_CM_AGREE_SMS.IsChecked = drParentChrist["CM_AGREE_SMS"] as bool?;

            textBox_CM_TEL_NO.Text = drParentChrist["CM_TEL_NO"].ToString();

            textEdit_CM_ZoneCode.Text = drParentChrist["CM_POST_ZONECODE"].ToString();
            textEdit_CM_POST_NO_F.Text = drParentChrist["CM_POST_NO_F"].ToString();
            textEdit_CM_POST_NO_L.Text = drParentChrist["CM_POST_NO_L"].ToString();
            textBox_CM_ADDRESS.Text = drParentChrist["CM_ADDRESS"].ToString();
            textBox_CM_STREET.Text = drParentChrist["CM_STREET"].ToString();
            textBox_CM_ADDRESS_Bunji.Text = drParentChrist["CM_ADDRESS_BUNJI"].ToString();

            textBox_CM_EMAIL_ID.Text = drParentChrist["CM_EMAIL_ID"].ToString();
            textBox_CM_EMAIL_Domain.Text = drParentChrist["CM_EMAIL_DOMAIN"].ToString();
            // The same domain string goes to the free-text box and to the combo. When the combo
            // finds no match (index -1) or matches the first item (index 0), the index is set to
            // 0, so either case shows the first item.
            comboBoxEdit_CM_EMAIL_Domain.EditValue = drParentChrist["CM_EMAIL_DOMAIN"].ToString();
            if (comboBoxEdit_CM_EMAIL_Domain.SelectedIndex < 1)
                comboBoxEdit_CM_EMAIL_Domain.SelectedIndex = 0;

            // Unlike gender, these buttons are only ever set to true here. A DBNull column selects
            // the S button, and a value that matches neither parameter leaves both as they were.
            if (drParentChrist["CM_MARRIED"] != DBNull.Value)
            {
                if (drParentChrist["CM_MARRIED"].ToString() == radioButton_CM_MARRED_M.CommandParameter.ToString())
                    radioButton_CM_MARRED_M.IsChecked = true;
                if (drParentChrist["CM_MARRIED"].ToString() == radioButton_CM_MARRED_S.CommandParameter.ToString())
                    radioButton_CM_MARRED_S.IsChecked = true;
            }
            else
                radioButton_CM_MARRED_S.IsChecked = true;

            textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text = drParentChrist["CM_CHRIST_FAMILY_RELATION_TXT"].ToString();

            buttonEdit_CM_PARTHNER_NAME.Text = drParentChrist["CM_FAMILY_PARTHER_CM_NAME"].ToString();
            textBox_CM_PARTHNER_SEQ.Text = drParentChrist["CM_FAMILY_PARTHER_CM_SEQ"].ToString();

            textBox_CM_CHRIST_HOLD_SEQ.Text = drParentChrist["CM_CHRIST_HOLD_CODE"].ToString();
            buttonEdit_CM_CHRIST_HOLD_NAME.Text = drParentChrist["CM_CHRIST_HOLD_NAME"].ToString();
            textBox_CM_MEMO.Text = drParentChrist["CM_MEMO"].ToString();
            textBox_CM_ADD_VAR1.Text = drParentChrist["CM_ADD_VAR1"].ToString();

            // The as int? cast turns DBNull into null, so the combo is cleared instead of a cast
            // exception being thrown.
            comboBoxEdit_CM_TYPE.EditValue = (drParentChrist["CM_TYPE"] as int?);
            comboBoxEdit_CM_TYPE_SUB.EditValue = (drParentChrist["CM_TYPE_SUB"] as int?);

            ComboBoxEdit_CM_GRADE.EditValue = (drParentChrist["CM_GRADE"] as int?);
            // A non-DBNull value is cast straight to DateTime, so the column must hold a DateTime.
            // Text is then replaced with the short date string for the current culture.
            if (drParentChrist["CM_GRADE_DATE"] != DBNull.Value)
            {
                dateEdit_CM_GRADE_DATE.DateTime = (DateTime)drParentChrist["CM_GRADE_DATE"];
                dateEdit_CM_GRADE_DATE.Text = dateEdit_CM_GRADE_DATE.DateTime.ToShortDateString();
            }
            else
                dateEdit_CM_GRADE_DATE.Text = "";

            // DBNull.Value.ToString() already returns an empty string, so both branches give the
            // box the same text when the column is null.
            if (drParentChrist["CM_GRADE_CHRIST"] != DBNull.Value)
                textBox_CM_GRADE_CHRIST.Text = drParentChrist["CM_GRADE_CHRIST"].ToString();
            else
                textBox_CM_GRADE_CHRIST.Text = "";
            if (drParentChrist["CM_GRADE_CHURCH"] != DBNull.Value)
                textBox_CM_GRADE_CHURCH.Text = drParentChrist["CM_GRADE_CHURCH"].ToString();
            else
                textBox_CM_GRADE_CHURCH.Text = "";

            comboBoxEdit_CM_DUTY.EditValue = (drParentChrist["CM_DUTY"] as int?);
            comboBoxEdit_CM_POSITION.EditValue = (drParentChrist["CM_POSITION"] as int?);

            if (drParentChrist["CM_DUTY_DATE"] != DBNull.Value)
            {
                dateEdit_DUTY_DATE.DateTime = (DateTime)drParentChrist["CM_DUTY_DATE"];
                dateEdit_DUTY_DATE.Text = dateEdit_DUTY_DATE.DateTime.ToShortDateString();
            }
            else
                dateEdit_DUTY_DATE.Text = "";
            if (drParentChrist["CM_DUTY_CHURCH"] != DBNull.Value)
                textBox_CM_DUTY_CHURCH.Text = drParentChrist["CM_DUTY_CHURCH"].ToString();
            else
                textBox_CM_DUTY_CHURCH.Text = "";
            if (drParentChrist["CM_DUTY_CHRIST"] != DBNull.Value)
                textBox_CM_DUTY_CHRIST.Text = drParentChrist["CM_DUTY_CHRIST"].ToString();
            else
                textBox_CM_DUTY_CHRIST.Text = "";



            textBox_CM_ADD_VAR2.Text = drParentChrist["CM_ADD_VAR2"].ToString();
            // The as DateTime? cast lets a DBNull marriage date clear the editor.
            dateEdit_CM_MARRED_DATE.EditValue = (drParentChrist["CM_MARRED_DATE"] as DateTime?);

            textBox_CM_ADD_VAR3.Text = drParentChrist["CM_ADD_VAR3"].ToString();
            comboBoxEdit_CM_EDU.EditValue = (drParentChrist["CM_EDU"] as int?);
            textBox_CM_EDU_SCHOOL_NAME.Text = drParentChrist["CM_EDU_SCHOOL_NAME"].ToString();
            // The residence buttons are chosen from the literal code in CM_ADD_VAR4. Any other
            // value, including empty, leaves both buttons unchanged.
            if (drParentChrist["CM_ADD_VAR4"].ToString() == "HT010")
            {
                radioButton_CM_RESIDENCE_S.IsChecked = true;
                radioButton_CM_RESIDENCE_R.IsChecked = false;
            }
            else if (drParentChrist["CM_ADD_VAR4"].ToString() == "HT020")
            {
                radioButton_CM_RESIDENCE_S.IsChecked = false;
                radioButton_CM_RESIDENCE_R.IsChecked = true;
            }
            comboBoxEdit_CM_RESIDENCE_TYPE.EditValue = (drParentChrist["CM_RESIDENCE_TYPE_CODE"] as int?);
            comboBoxEdit_CM_HAVE_CAR.EditValue = (drParentChrist["CM_HAVE_CAR_TYPE"] as int?);
            textBox_CM_HAVE_CAR_NUMBER.Text = drParentChrist["CM_HAVE_CAR_NUMBER"].ToString();
            comboBoxEdit_CM_JOB_TYPE.EditValue = (drParentChrist["CM_JOB_TYPE"] as int?);

            textBox_CM_JOB_ADDRESS.Text = drParentChrist["CM_JOB_ADDRESS"].ToString();
            textBox_CM_JOB_TEL_NO.Text = drParentChrist["CM_JOB_TEL_NO"].ToString();

            dateEdit_CM_REGISTER_DATETIME.EditValue = (drParentChrist["CM_REGISTER_DATETIME"] as DateTime?);
            dateEdit_CM_MODY_DATETIME.EditValue = (drParentChrist["CM_MODY_DATETIME"] as DateTime?);

            checkEdit_IsChrist.IsChecked = (drParentChrist["CM_ISCHRIST"] as bool?);


            // The binary column in the row is cleared, and the photo is fetched separately by
            // CM_SEQ below, so image bytes are not kept in drParentChrist.
            drParentChrist["CM_ADD_BINARY"] = DBNull.Value;
            try
            {
                // Failures when parsing CM_SEQ, fetching the image or decoding it all land in the
                // catch below. That catch clears the image and reports the error but keeps the
                // page open, unlike a failed record load.
                long seq = long.Parse(drParentChrist["CM_SEQ"].ToString());
                byte[] imgdata = App.dbCmdHelper.fChristMemberSelect_Image(seq);
                // A null or empty byte array means no photo, so the image editor is emptied and
                // any error state on it is reset.
                if (imgdata == null || imgdata.Length <= 0)
                {
                    imageEdit_CM_PHOTO_ID.Clear();
                    imageEdit_CM_PHOTO_ID.ClearError();
                    imageEdit_CM_PHOTO_ID.Source = null;
                }
                else
                {
                    using (MemoryStream stream = new MemoryStream(imgdata))
                    {
                        // CacheOption OnLoad makes EndInit read the whole stream, which is why the
                        // using block can dispose the stream right after. Freeze makes the bitmap
                        // read-only so it can be shared across threads.
                        stream.Position = 0;
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = stream;
                        bitmap.EndInit();
                        bitmap.Freeze();
                        imageEdit_CM_PHOTO_ID.Source = bitmap;
                    }
                }
            }
            catch (Exception err)
            {
                imageEdit_CM_PHOTO_ID.Clear();
                imageEdit_CM_PHOTO_ID.ClearError();
                imageEdit_CM_PHOTO_ID.Source = null;
                MessageBox.Show("성도 이미지를 불러올수 없습니다.\n\n" + err.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }
        /// <summary>
        /// UI Control 및 컨트롤 객체를 초기화.
        /// </summary>
        void m_Init_Control_Mode_Proc()
        {
            // Everything is hidden or disabled first so each mode turns on only its own grid,
            // buttons and tabs. Without this reset, a mode switch would leave the previous mode's
            // parts visible or active.
            grid_Mode_Info.Visibility = Visibility.Hidden;
            grid_Mode_Mody.Visibility = Visibility.Hidden;
            grid_Mode_Regist.Visibility = Visibility.Hidden;
            textBlock_TopTitle.Visibility = Visibility.Hidden;

            button_Apply_Grade.IsEnabled = false;
            button_Apply_Duty.IsEnabled = false;

            button_Christ_Regist.IsEnabled = false;
            button_Christ_Regist.Visibility = Visibility.Hidden;
            button_Christ_Update.IsEnabled = false;
            button_Christ_Update.Visibility = Visibility.Hidden;

            dXTabControl_Info.IsEnabled = false;
            dXTabItem1.IsEnabled = false;
            dXTabItem4.IsEnabled = false;
            dXTabItem5.IsEnabled = false;
            dXTabItem6.IsEnabled = false;
            dXTabItem7.IsEnabled = false;
            dXTabItem8.IsEnabled = false;

            // The edit buttons and the photo menu default to enabled here, and only the View
            // branch below turns them off.
            button_Christ_Address_Search.IsEnabled = true;
            button_Grade_del.IsEnabled = true;
            button_Duty_Del.IsEnabled = true;
            button_Add_Family.IsEnabled = true;
            button_Del_Family.IsEnabled = true;
            imageEdit_CM_PHOTO_ID.ShowMenu = true;

            // With no family key, the family prefill fields are reset to empty strings. The Insert
            // branch reads them only when the key is present.
            if (!christFamilyKey.HasValue)
            {
                str_christFamily_Code = "";
                str_christFamily_Tel = "";
                str_christFamily_ZonecodeHome = "";
                str_christFamily_Zip1Home = "";
                str_christFamily_Zip2Home = "";
                str_christFamily_Addr1Home = "";
                str_christFamily_Addr2Home = "";
                str_christFamily_Addr3Home = "";
            }

            switch (pageActMode)
            {
                // Insert shows the registration grid and button, clears the inputs, and then may
                // prefill from the family fields.
                case EmPageActMove.Insert:
                    grid_Mode_Regist.Visibility = Visibility.Visible;
                    button_Christ_Regist.IsEnabled = true;
                    button_Christ_Regist.Visibility = Visibility.Visible;

                    // Inputs are cleared before the family values are copied in, so the reset
                    // cannot wipe the prefill.
                    m_Init_Control_Input();

                    // With a family key, the code, phone and all address parts are copied from the
                    // str_christFamily_ fields, and the top title is shown.
                    if (christFamilyKey.HasValue)
                    {
                        textBlock_TopTitle.Visibility = Visibility.Visible;
                        textEdit_CM_CODE.Text = str_christFamily_Code;
                        textBox_CM_TEL_NO.Text = str_christFamily_Tel;
                        textEdit_CM_ZoneCode.Text = str_christFamily_ZonecodeHome;
                        textEdit_CM_POST_NO_F.Text = str_christFamily_Zip1Home;
                        textEdit_CM_POST_NO_L.Text = str_christFamily_Zip2Home;
                        textBox_CM_ADDRESS.Text = str_christFamily_Addr1Home;
                        textBox_CM_STREET.Text = str_christFamily_Addr2Home;
                        textBox_CM_ADDRESS_Bunji.Text = str_christFamily_Addr3Home;

                        textEdit_CM_CODE.Focus();
                    }
                    else
                    {
                        textBox_CM_NAME.Focus();
                    }
                    break;
                // Mody enables the tabs, the apply buttons and the update button, then clears and
                // binds. Binding must come after m_Init_Control_Input or the loaded values would
                // be cleared.
                case EmPageActMove.Mody:
                    grid_Mode_Mody.Visibility = Visibility.Visible;

                    dXTabControl_Info.IsEnabled = true;
                    dXTabItem1.IsEnabled = true;
                    dXTabItem4.IsEnabled = true;
                    dXTabItem5.IsEnabled = true;
                    dXTabItem6.IsEnabled = true;
                    dXTabItem7.IsEnabled = true;
                    dXTabItem8.IsEnabled = true;

                    button_Apply_Grade.IsEnabled = true;
                    button_Apply_Duty.IsEnabled = true;

                    button_Christ_Update.IsEnabled = true;
                    button_Christ_Update.Visibility = Visibility.Visible;

                    m_Init_Control_Input();
                    m_Binding_Control_Mody();

                    textBox_CM_MEMO.Focus();
                    break;
                // View also handles any unrecognised mode. The tabs stay browsable, but the
                // address, grade, duty and family buttons and the photo menu are disabled before
                // binding.
                case EmPageActMove.View:
                default:
                    grid_Mode_Info.Visibility = Visibility.Visible;

                    dXTabControl_Info.IsEnabled = true;
                    dXTabItem1.IsEnabled = true;
                    dXTabItem4.IsEnabled = true;
                    dXTabItem5.IsEnabled = true;
                    dXTabItem6.IsEnabled = true;
                    dXTabItem7.IsEnabled = true;
                    dXTabItem8.IsEnabled = true;

                    button_Christ_Address_Search.IsEnabled = false;
                    button_Grade_del.IsEnabled = false;
                    button_Duty_Del.IsEnabled = false;
                    button_Add_Family.IsEnabled = false;
                    button_Del_Family.IsEnabled = false;
                    imageEdit_CM_PHOTO_ID.ShowMenu = false;

                    imageEdit_CM_PHOTO_ID.Focus();

                    m_Init_Control_Input();
                    m_Binding_Control_View();
                    break;
            }

            // This second switch runs after the first, so its focus calls win. For Insert, focus
            // goes to the code box even when there is no family key, overriding the name-box
            // focus. View sets no focus here, so border_outer keeps it.
            border_outer.Focus();
            switch (this.pageActMode)
            {
                case EmPageActMove.Insert:
                    // BrushConverter parses the hex colour string into a brush, and a new
                    // converter is made on each call.
                    border_outer.BorderBrush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#CCCCFF"));
                    textEdit_CM_CODE.Focus();
                    break;
                case EmPageActMove.Mody:
                    border_outer.BorderBrush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFCCCC"));
                    textBox_CM_MEMO.Focus();
                    break;
                case EmPageActMove.View:
                default:
                    border_outer.BorderBrush = (SolidColorBrush)(new BrushConverter().ConvertFrom("#D6D6D6"));
                    break;
            }

        }



        /// <summary>
        /// View binding reuses the modification binding unchanged. The read-only behaviour comes
        /// only from the enabled and disabled states set in m_Init_Control_Mode_Proc.
        /// </summary>
        void m_Binding_Control_View()
        {
            m_Binding_Control_Mody();
        }
        /// <summary>
        /// Returns true when the birthday is valid or empty. Otherwise it shows a message and
        /// returns false. A solar/lunar choice is required even when the birthday is left empty.
        /// </summary>
        private bool mCheck_Birthday()
        {
            if (radioButton_CM_BIRTHDAY_TYPE_L.IsChecked != true && radioButton_CM_BIRTHDAY_TYPE_K.IsChecked != true)
            {
                MessageBox.Show("양력/음력을 선택하여 주세요.");
                radioButton_CM_BIRTHDAY_TYPE_L.Focus();
                return false;
            }
            // Text that is empty or only dashes counts as no birthday and is accepted. For
            // example, "--" becomes "" after the dashes are removed, so the method returns true.
            if (string.IsNullOrWhiteSpace(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-", "")))
                return true;

            // The text must split on dashes into exactly three parts of 4, 2 and 2 characters. A
            // one-digit month, or only two parts, fails here.
            string[] arr = textEdit_CM_BIRTHDAY.Text.Trim().Split('-');
            if (arr.Length != 3 || arr[0].Length != 4 || arr[1].Length != 2 || arr[2].Length != 2)
            {
                MessageBox.Show("생일 일자형식이 잘못되었습니다.  생년월일을 확인하여 주세요.");
                return false;
            }

            int y = int.Parse(arr[0].ToString());
            int m = int.Parse(arr[1].ToString());
            int d = int.Parse(arr[2].ToString());

            // These checks bound the year to 1000–9999, the month to 1–12 and the day to 1–31.
            // Whether the day exists in that month is left to the calendar checks below.
            if (y < 1000)
            {
                MessageBox.Show("생년월일은 1000년 이하는 입력하실수 없습니다.");
                return false;
            }
            if (y > 9999)
            {
                MessageBox.Show("생년월일의 년도가 잘못되었습니다.");
                return false;
            }

            if (m < 1 || m > 12)
            {
                MessageBox.Show("생년월일의 월이 잘못되었습니다.");
                return false;
            }

            if (d < 1 || d > 31)
            {
                MessageBox.Show("생년월일의 일이 잘못되었습니다.");
                return false;
            }

            // The type code is read from the App_CodeTypeItem held in the checked button's
            // CommandParameter, and the solar button is checked first.
            string strBirthDayType = "";
            if (radioButton_CM_BIRTHDAY_TYPE_L.IsChecked == true)
                strBirthDayType = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter).code;
            else if (radioButton_CM_BIRTHDAY_TYPE_K.IsChecked == true)
                strBirthDayType = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter).code;

            switch (strBirthDayType)
            {
                case "BT10010":
                    //양력
                    try
                    {
                        // The DateTime constructor throws for days that do not exist, such as day
                        // 31 in a 30-day month or the 29th of February in a non-leap year. That
                        // exception becomes the invalid-data message.
                        DateTime dt = new DateTime(y, m, d);
                    }
                    catch
                    {
                        MessageBox.Show("생년월일의 데이터가 잘못되었습니다.");
                        return false;
                    }
                    break;
                case "BT10020":
                    //음력
                    try
                    {
                        System.Globalization.KoreanLunisolarCalendar cal = new System.Globalization.KoreanLunisolarCalendar();
                        // KoreanLunisolarCalendar.ToDateTime throws for a day past the lunar
                        // month's length or a year outside the calendar's supported range. Because
                        // months above 12 are already rejected, a leap 13th month cannot be
                        // entered.
                        DateTime dtl = cal.ToDateTime(y, m, d, 0, 0, 0, 0);
                    }
                    catch
                    {
                        MessageBox.Show("생년월일의 데이터가 잘못되었습니다.");
                        return false;
                    }
                    break;
                // A checked button whose code matches neither case is rejected with the
                // choose-calendar message.
                default:
                    MessageBox.Show("생년월일의 음력/양력을 선택하여 주세요.");
                    return false;
            }
            return true;
        }

        #endregion
    }
}
