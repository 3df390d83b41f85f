/*
 * Copies the values of the member detail form into an existing member DataRow and saves that row
 * to the database. The single method first validates the form: the birthday, the name, the row and
 * its CM_SEQ, and that a member code is present when the member is certified. Only then does it
 * rewrite the row column by column. Filled inputs are trimmed, and for several columns single
 * quotes are stripped; blank inputs and unselected combos become DBNull; many columns that no
 * control here feeds are reset to DBNull or false on every save. After the row is filled, the
 * member code is checked against other members, then the row goes to
 * App.dbCmdHelper.fChristMemberUpdate and the photo update routine runs. Validation and database
 * failures show a message box and return false.
 */
using System;
using System.Net.NetworkInformation;
using DevExpress.Xpf.Ribbon;
using ChurchManager;
using System.Data;
using DevExpress.Xpf.Editors.Popups;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class ChristianDetailPage : UserControl
    {
        #region 성도등록 - 프로시져       
        #region 함수 : mUsr_Update_Christian(파라메터)
        /// <summary>
        /// Returns true only when fChristMemberUpdate and mUser_Christ_Image_Update both finished
        /// without an exception. The row is edited in place, and nothing here undoes those edits
        /// when a later step returns false. A caller that keeps using drChrist after a false result
        /// therefore sees the form values already copied in. The checks at the top run before any
        /// column is touched, so a false from them leaves the row as it was.
        /// </summary>
        private bool mUsr_Update_Christian(DataRow drChrist)
        {
            //생년월일체크
            if (!mCheck_Birthday())
            {
                // No message is shown here when the birthday check fails; the save simply stops
                // before the name and row checks run.
                return false; 
            }
            // 필수 입력 사항 체크 : 이름
            if (string.IsNullOrWhiteSpace(textBox_CM_NAME.Text))
            {
                MessageBox.Show("이름을 입력하여주세요");
                // Focus moves to the name box so the user can correct it immediately.
                textBox_CM_NAME.Focus();
                return false;
            }
            // 시퀀스가 없는경우
            if (drChrist == null)
            {
                // The row is tested after the name check, so a blank name is reported even when
                // there is no row to update.
                MessageBox.Show("성도정보를 수정할수 없습니다. 필수정보가 부족합니다.[E3020]");
                return false;
            }
            // CM_SEQ identifies the member for the update, serves as the family-master fallback
            // and is passed to the duplicate-code lookup. A DBNull value gives an empty string
            // from ToString and fails here.
            if (string.IsNullOrWhiteSpace(drChrist["CM_SEQ"].ToString()))
            {              
                MessageBox.Show("성도정보를 수정할수 없습니다. 성도 시퀀스가 없습니다. [E3030]");
                return false;
            }
            // 교번을 입력하지 않았는데 교인인증을 하려는 경우
            if (checkEdit_IsChrist.IsChecked == true && string.IsNullOrWhiteSpace(textEdit_CM_CODE.Text))
            {
                // A certified member must carry a member code; the same check box later decides
                // the CM_ISCHRIST flag.
                System.Windows.MessageBox.Show("교인인증은 성도 교번을 입력하셔야 합니다. [E3040]",
                                            "",MessageBoxButton.OK,MessageBoxImage.Warning);
                return false;
            }
            // 수정일시
            drChrist["CM_MODY_DATETIME"] = DateTime.Now;         
            // 교번            
            if (string.IsNullOrWhiteSpace(textEdit_CM_CODE.Text.Trim().Replace("'", "")))
            {
                // Quotes are removed before the blank test, so input made only of quotes and
                // spaces is stored as DBNull and then skips the duplicate-code lookup at the end.
                drChrist["CM_CODE"] = DBNull.Value;
            }
            else
            {
                // Trim runs first, then quote removal: "  A'12 " becomes "A'12" and is stored as
                // "A12".
                drChrist["CM_CODE"] = textEdit_CM_CODE.Text.Trim().Replace("'", "");
            }            
            // 등록일시
            if (string.IsNullOrWhiteSpace(dateEdit_CM_REGISTER_DATETIME.Text))
            {
                // An empty register date falls back to the moment of saving rather than staying
                // null.
                drChrist["CM_REGISTER_DATETIME"] = DateTime.Now;
            }
            else
            {
                drChrist["CM_REGISTER_DATETIME"] = dateEdit_CM_REGISTER_DATETIME.DateTime;  
            }            
            // 이름
            if (string.IsNullOrWhiteSpace(textBox_CM_NAME.Text))
            {
                drChrist["CM_NAME"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_NAME"] = textBox_CM_NAME.Text.Trim();
            }
            // The split name columns are not read from any control here, so each save clears them
            // and keeps only the full name.
            drChrist["CM_NAME_FAST"] = DBNull.Value;
            drChrist["CM_NAME_LAST"] = DBNull.Value;          
            //사진
            drChrist["CM_PHOTO_ID_NAME"] = DBNull.Value;
            // All four photo columns are cleared here; the row is handed to
            // mUser_Christ_Image_Update only after the main update succeeds.
            drChrist["CM_PHOTO_ID_PATH"] = DBNull.Value;
            drChrist["CM_PHOTO_SUB_NAME"] = DBNull.Value;
            drChrist["CM_PHOTO_SUB_PATH"] = DBNull.Value;
            
            // 성별
            if (radioButton_CM_GENDER_F.IsChecked == true && radioButton_CM_GENDER_F.IsChecked != null)
                drChrist["CM_GENDER"] = radioButton_CM_GENDER_F.CommandParameter.ToString();
            else if (radioButton_CM_GENDER_M.IsChecked == true && radioButton_CM_GENDER_M.IsChecked != null)
                drChrist["CM_GENDER"] = radioButton_CM_GENDER_M.CommandParameter.ToString();
            else
                drChrist["CM_GENDER"] = DBNull.Value;

            // 생년월일
            if (string.IsNullOrWhiteSpace(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-", ""))) {
                // The blank test ignores dashes, so a box holding only separators such as "--"
                // counts as empty and both birthday columns become DBNull.
                drChrist["CM_BIRTHDAY"] = DBNull.Value;
                drChrist["CM_BIRTHDAYN"] = DBNull.Value;
            }
            else
            {
                // CM_BIRTHDAY keeps the trimmed text as typed, while CM_BIRTHDAYN holds its digits
                // as an integer: "1985-03-07" gives 19850307.
                drChrist["CM_BIRTHDAY"] = textEdit_CM_BIRTHDAY.Text.Trim();
                // Any character other than digits and dashes, or a digit string beyond int range,
                // makes int.Parse throw, and this method does not catch that exception.
                drChrist["CM_BIRTHDAYN"] = int.Parse(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-", ""));
            }
            //생년월일 음/양력
            if (radioButton_CM_BIRTHDAY_TYPE_L.IsChecked == true && radioButton_CM_BIRTHDAY_TYPE_L.IsChecked != null)
            {
                // The code and label come from the App_CodeTypeItem set as the radio's
                // CommandParameter; the cast throws if that parameter holds another type.
                drChrist["CM_BIRTHDAY_CODE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter).seq;
                drChrist["CM_BIRTHDAY_TYPE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter).text;
            }
            else if (radioButton_CM_BIRTHDAY_TYPE_K.IsChecked == true && radioButton_CM_BIRTHDAY_TYPE_K.IsChecked != null)
            {
                // When neither calendar radio is checked, CM_BIRTHDAY_CODE and CM_BIRTHDAY_TYPE
                // are not assigned and keep whatever the row already held.
                drChrist["CM_BIRTHDAY_CODE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter).seq;
                drChrist["CM_BIRTHDAY_TYPE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter).text;
            }
            //전화
            if (string.IsNullOrWhiteSpace(textBox_CM_TEL_NO.Text))
            {
                drChrist["CM_TEL_NO"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_TEL_NO"] = textBox_CM_TEL_NO.Text.Trim();
            }
            // SelectedIndex 0 is handled the same as no selection (-1), so the first item of the
            // list is never stored. The other combo checks below follow the same rule, except the
            // e-mail domain.
            if (comboBoxEdit_CM_HP_NO_F.EditValue == null || comboBoxEdit_CM_HP_NO_F.SelectedIndex < 1)
            {
                drChrist["CM_HP_NO_F"] = DBNull.Value;
            }
            else
            {
                // The prefix is stored as the combo's displayed text, not its EditValue.
                drChrist["CM_HP_NO_F"] = comboBoxEdit_CM_HP_NO_F.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textBox_CM_HP_NO_M.Text))
            {
                // The mobile number lives in three columns: the prefix from the combo, and the
                // middle and last parts from two text boxes. Each part is nulled independently, so
                // a row can hold only some of them.
                drChrist["CM_HP_NO_M"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_HP_NO_M"] = textBox_CM_HP_NO_M.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textBox_CM_HP_NO_L.Text))
            {
                drChrist["CM_HP_NO_L"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_HP_NO_L"] = textBox_CM_HP_NO_L.Text.Trim();
            }
            //주소
            if (string.IsNullOrWhiteSpace(textEdit_CM_ZoneCode.Text))
            {
                // The zone code and the two-part post number are separate columns, and each one is
                // saved or nulled on its own.
                drChrist["CM_POST_ZONECODE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_POST_ZONECODE"] = textEdit_CM_ZoneCode.Text.Trim();  
            }
            if (string.IsNullOrWhiteSpace(textEdit_CM_POST_NO_F.Text))
            {
                drChrist["CM_POST_NO_F"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_POST_NO_F"] = textEdit_CM_POST_NO_F.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textEdit_CM_POST_NO_L.Text))
            {
                drChrist["CM_POST_NO_L"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_POST_NO_L"] = textEdit_CM_POST_NO_L.Text;
            }            
            if (string.IsNullOrWhiteSpace(textBox_CM_ADDRESS.Text))
            {
                drChrist["CM_ADDRESS"] = DBNull.Value; 
            } else {
                drChrist["CM_ADDRESS"] = textBox_CM_ADDRESS.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textBox_CM_ADDRESS_Bunji.Text))
            {
                drChrist["CM_ADDRESS_BUNJI"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_ADDRESS_BUNJI"] = textBox_CM_ADDRESS_Bunji.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textBox_CM_STREET.Text))
            {
                drChrist["CM_STREET"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_STREET"] = textBox_CM_STREET.Text;
            }            
            // The e-mail is split into an ID column and a domain column, and each is set
            // independently.
            if (string.IsNullOrWhiteSpace(textBox_CM_EMAIL_ID.Text))
                drChrist["CM_EMAIL_ID"] = DBNull.Value;
            else
                drChrist["CM_EMAIL_ID"] = textBox_CM_EMAIL_ID.Text.Trim();

                          
            // Index 0 or no selection (-1) takes the domain from the free-text box instead of the
            // list. With index 0 and "example.org" typed, CM_EMAIL_DOMAIN gets "example.org"; any
            // list item above index 0 stores its displayed text. Quotes are stripped in both
            // cases. An empty typed domain is stored as an empty string, not DBNull.
            if (comboBoxEdit_CM_EMAIL_Domain.SelectedIndex > 0) //일반 도메인
                drChrist["CM_EMAIL_DOMAIN"] = comboBoxEdit_CM_EMAIL_Domain.Text.Trim().Replace("'", "");
            else if (comboBoxEdit_CM_EMAIL_Domain.SelectedIndex < 1)           
                drChrist["CM_EMAIL_DOMAIN"] = textBox_CM_EMAIL_Domain.Text.ToString().Trim().Replace("'", "");
            else
                drChrist["CM_EMAIL_DOMAIN"] = DBNull.Value;

            // 메모
            if (!string.IsNullOrWhiteSpace(textBox_CM_MEMO.Text))
            {
                // A memo made only of whitespace is treated as empty and stored as DBNull.
                drChrist["CM_MEMO"] = textBox_CM_MEMO.Text.Trim();
            }
            else
            {
                drChrist["CM_MEMO"] = DBNull.Value;
            }              

            // 성찬입교자
            if (radioButton_CM_RESIDENCE_S.IsChecked == true && radioButton_CM_RESIDENCE_S.IsChecked != null)
                drChrist["CM_ADD_VAR4"] = radioButton_CM_RESIDENCE_S.CommandParameter.ToString();
            else if (radioButton_CM_RESIDENCE_R.IsChecked == true && radioButton_CM_RESIDENCE_R.IsChecked != null)
                drChrist["CM_ADD_VAR4"] = radioButton_CM_RESIDENCE_R.CommandParameter.ToString();
            else
                drChrist["CM_ADD_VAR4"] = DBNull.Value;

            // 거주구분 : 내국인 / 외국인
            if (comboBoxEdit_CM_RESIDENCE_TYPE.EditValue == null || comboBoxEdit_CM_RESIDENCE_TYPE.SelectedIndex < 1)
            {
                // The displayed text and the EditValue code are written to two columns, and this
                // block sets both or clears both.
                drChrist["CM_RESIDENCE_TYPE"] = DBNull.Value;
                drChrist["CM_RESIDENCE_TYPE_CODE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_RESIDENCE_TYPE"] = comboBoxEdit_CM_RESIDENCE_TYPE.Text.Trim();
                drChrist["CM_RESIDENCE_TYPE_CODE"] = comboBoxEdit_CM_RESIDENCE_TYPE.EditValue;
            }

            // 차유무
            drChrist["CM_HAVE_CAR"] = DBNull.Value;
            // CM_HAVE_CAR itself is cleared on every save; only the car number and the car type
            // code from the combo are read.
            if (string.IsNullOrWhiteSpace(textBox_CM_HAVE_CAR_NUMBER.Text))
            {
                drChrist["CM_HAVE_CAR_NUMBER"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_HAVE_CAR_NUMBER"] = textBox_CM_HAVE_CAR_NUMBER.Text.Trim();
            }
            if (comboBoxEdit_CM_HAVE_CAR.EditValue == null || comboBoxEdit_CM_HAVE_CAR.SelectedIndex < 1)
            {
                drChrist["CM_HAVE_CAR_TYPE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_HAVE_CAR_TYPE"] = comboBoxEdit_CM_HAVE_CAR.EditValue;
            }

            // 결혼여부
            if (radioButton_CM_MARRED_M.IsChecked == true && radioButton_CM_MARRED_M.IsChecked != null)
            {
                drChrist["CM_MARRIED"] = radioButton_CM_MARRED_M.CommandParameter.ToString();
            }
            else if (radioButton_CM_MARRED_S.IsChecked == true && radioButton_CM_MARRED_S.IsChecked != null)
            {
                drChrist["CM_MARRIED"] = radioButton_CM_MARRED_S.CommandParameter.ToString();
            }
            else
            {
                drChrist["CM_MARRIED"] = DBNull.Value;
            }
            // 결혼일자
            if (string.IsNullOrWhiteSpace(dateEdit_CM_MARRED_DATE.Text))
            {
                drChrist["CM_MARRED_DATE"] = DBNull.Value;
            }
            else
            {
                // Unlike the duty and grade dates, which read the editor's DateTime property, this
                // column takes EditValue converted with "as DateTime?".
                drChrist["CM_MARRED_DATE"] = dateEdit_CM_MARRED_DATE.EditValue as DateTime?;
            }
            // 병든자            
            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR3.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_ADD_VAR3"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_ADD_VAR3"] = textBox_CM_ADD_VAR3.Text.Trim().Replace("'", "");
            }


            // 교육 : 학력 텍스트가 아닌 index로 저장
            if (comboBoxEdit_CM_EDU.EditValue == null || comboBoxEdit_CM_EDU.SelectedIndex < 1)
            {
                drChrist["CM_EDU"] = DBNull.Value;
                drChrist["CM_EDU_TXT"] = DBNull.Value;
            }
            else
            {
                // EditValue is converted with "as int?" for the code column, and the displayed
                // label goes to CM_EDU_TXT.
                drChrist["CM_EDU"] = comboBoxEdit_CM_EDU.EditValue as int?;
                drChrist["CM_EDU_TXT"] = comboBoxEdit_CM_EDU.Text;
            }
            // The education year, month and date columns are not read from any control and are
            // cleared on every save.
            drChrist["CM_EDU_YEAR"] = DBNull.Value;
            drChrist["CM_EDU_MONTH"] = DBNull.Value;
            drChrist["CM_EDU_DATE"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_EDU_SCHOOL_NAME.Text))
            {
                drChrist["CM_EDU_SCHOOL_NAME"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_EDU_SCHOOL_NAME"] = textBox_CM_EDU_SCHOOL_NAME.Text;
            }
            drChrist["CM_EDU_SPECIALTY"] = DBNull.Value;
 

            // 신앙
            drChrist["CM_REGSTER_REASON"] = DBNull.Value;
            // None of the faith-history columns are read from the form, so every save overwrites
            // them with DBNull.
            drChrist["CM_REGSTER_REASON_ID"] = DBNull.Value;
            drChrist["CM_REGSTER_GUIDE_NAME"] = DBNull.Value;
            drChrist["CM_REGSTER_GUIDE_ID"] = DBNull.Value;
            drChrist["CM_PREVIOUS_CHURCH_NAME"] = DBNull.Value;            
            drChrist["CM_PREVIOUS_CHURCH_ID"] = DBNull.Value;
            drChrist["CM_CHRIST_CAREER"] = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_ID"] = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_YEAR"] = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_MONTH"] = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_ID"] = DBNull.Value;

            // 직업
            if (comboBoxEdit_CM_JOB_TYPE.EditValue == null || comboBoxEdit_CM_JOB_TYPE.SelectedIndex < 1)
            {
                drChrist["CM_JOB_TYPE"] = DBNull.Value;
                drChrist["CM_JOB_TYPE_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_JOB_TYPE"] = comboBoxEdit_CM_JOB_TYPE.EditValue;
                // The job type is stored both as its EditValue code and as its trimmed display
                // text.
                drChrist["CM_JOB_TYPE_TXT"] = comboBoxEdit_CM_JOB_TYPE.Text.Trim();
            }
            // Only the job type, job phone and job address come from the form; the other job
            // columns are reset to DBNull each time.
            drChrist["CM_JOB_DUTY"] = DBNull.Value;
            drChrist["CM_JOB_DUTY_TXT"] = DBNull.Value;
            drChrist["CM_JOB_COMPANY_NAME"] = DBNull.Value;
            drChrist["CM_JOB_MEMO"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_JOB_TEL_NO.Text))
            {
                drChrist["CM_JOB_TEL_NO"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_JOB_TEL_NO"] = textBox_CM_JOB_TEL_NO.Text.Trim();
            }
            
            drChrist["CM_JOB_EMAIL_ID"] = DBNull.Value;
            drChrist["CM_JOB_EMAIL_DOMAIN"] = DBNull.Value;
            drChrist["CM_JOB_POST_NO_F"] = DBNull.Value;
            drChrist["CM_JOB_POST_NO_L"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_JOB_ADDRESS.Text))
            {
                drChrist["CM_JOB_ADDRESS"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_JOB_ADDRESS"] = textBox_CM_JOB_ADDRESS.Text;
            }
            drChrist["CM_JOB_STREET"] = DBNull.Value;
            
            //분류 : 
            if(comboBoxEdit_CM_TYPE.SelectedItem == null || comboBoxEdit_CM_TYPE.SelectedIndex <1)
            {
                // The type and sub-type blocks test SelectedItem rather than EditValue for
                // emptiness, combined with the same index-0 rule.
                drChrist["CM_TYPE_TXT"] = DBNull.Value;
                drChrist["CM_TYPE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_TYPE_TXT"] = comboBoxEdit_CM_TYPE.Text.Trim().Replace("'", "");
                drChrist["CM_TYPE"] = comboBoxEdit_CM_TYPE.EditValue;
            }

            if (comboBoxEdit_CM_TYPE_SUB.SelectedItem == null || comboBoxEdit_CM_TYPE_SUB.SelectedIndex < 1)
            {
                drChrist["CM_TYPE_SUB_TXT"] = DBNull.Value;
                drChrist["CM_TYPE_SUB"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_TYPE_SUB_TXT"] = comboBoxEdit_CM_TYPE_SUB.Text.Trim().Replace("'", "");
                drChrist["CM_TYPE_SUB"] = comboBoxEdit_CM_TYPE_SUB.EditValue;
            }

            // The status and gift columns are reset on every save.
            drChrist["CM_STATUS_TXT"] = DBNull.Value;
            drChrist["CM_STATUS"] = DBNull.Value;            
            drChrist["CM_GIFT_TXT"] = DBNull.Value;
            drChrist["CM_GIFT"] = DBNull.Value;

             // 추천인 : 직책번호 등록
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHRIST.Text))
            {
                drChrist["CM_DUTY_CHRIST"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_DUTY_CHRIST"] = textBox_CM_DUTY_CHRIST.Text.Trim();
            }


            //기타인적사항
            drChrist["CM_MANAGE_PASTOR"] = DBNull.Value;
            drChrist["CM_MANAGE_PASTOR_ID"] = DBNull.Value;
            // The e-mail consent, manager and deleted flags are forced to false on every update,
            // whatever the row held; only SMS consent comes from a check box.
            drChrist["CM_AGREE_EMAIL"] = false;
            if (checkBox_CM_AGREE_SMS.IsChecked != null && checkBox_CM_AGREE_SMS.IsChecked==true)
            {
                drChrist["CM_AGREE_SMS"] = true;
            }
            else
            {
                // An unchecked or indeterminate SMS box stores false, never DBNull.
                drChrist["CM_AGREE_SMS"] = false;
            }
            
            drChrist["CM_IS_MANAGER"] = false;
            drChrist["CM_IS_DELETED"] = false;
          
            // 직분
            if (comboBoxEdit_CM_DUTY.EditValue == null || comboBoxEdit_CM_DUTY.SelectedIndex < 1 )
            {
                drChrist["CM_DUTY"] = DBNull.Value;
                drChrist["CM_DUTY_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_DUTY_TXT"] = comboBoxEdit_CM_DUTY.Text.Trim().Replace("'", "");
                drChrist["CM_DUTY"] = comboBoxEdit_CM_DUTY.EditValue;
            }

            // 직위
            if (comboBoxEdit_CM_POSITION.EditValue == null || comboBoxEdit_CM_POSITION.SelectedIndex < 1)
            {
                drChrist["CM_POSITION_TXT"] = DBNull.Value;
                drChrist["CM_POSITION"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_POSITION_TXT"] = comboBoxEdit_CM_POSITION.Text.Trim().Replace("'", "");
                drChrist["CM_POSITION"] = comboBoxEdit_CM_POSITION.EditValue;
            }
            
            // 직분일자
            if (string.IsNullOrWhiteSpace(dateEdit_DUTY_DATE.Text))
            {
                drChrist["CM_DUTY_DATE"] = DBNull.Value;  
            }
            else
            {
                drChrist["CM_DUTY_DATE"] = dateEdit_DUTY_DATE.DateTime;  
            }            
            // The church and the person linked to the duty are saved by name only, with quotes
            // stripped; their ID columns are cleared.
            drChrist["CM_DUTY_CHURCH_ID"] = DBNull.Value;            
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_DUTY_CHURCH"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_DUTY_CHURCH"] = textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", "");
            }   
            drChrist["CM_DUTY_CHRIST_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", "")))
                drChrist["CM_DUTY_CHRIST"] = DBNull.Value;
            else
                drChrist["CM_DUTY_CHRIST"] = textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", "");

            // 위임받은 직분
            if (ComboBoxEdit_CM_GRADE.EditValue == null || ComboBoxEdit_CM_GRADE.SelectedIndex < 1)
            {
                drChrist["CM_GRADE_TXT"] = DBNull.Value;
                drChrist["CM_GRADE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_GRADE"] = ComboBoxEdit_CM_GRADE.EditValue;
                drChrist["CM_GRADE_TXT"] = ComboBoxEdit_CM_GRADE.Text.Trim().Replace("'", "");
            }
            // 직무일자
            if (string.IsNullOrWhiteSpace(dateEdit_CM_GRADE_DATE.Text))
            {
                drChrist["CM_GRADE_DATE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_GRADE_DATE"] = dateEdit_CM_GRADE_DATE.DateTime;  
            }
            // The grade block follows the same pattern as the duty block: names are stored without
            // quotes and the ID columns are cleared.
            drChrist["CM_GRADE_CHURCH_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_GRADE_CHURCH"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_GRADE_CHURCH"] = textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", "");
            }   
            drChrist["CM_GRADE_CHRIST_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_GRADE_CHRIST"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_GRADE_CHRIST"] = textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", "");
            }   
            
            // 세대주
            if (string.IsNullOrWhiteSpace(buttonEdit_CM_CHRIST_HOLD_NAME.Text))
            {
                drChrist["CM_CHRIST_HOLD_NAME"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_CHRIST_HOLD_NAME"] = buttonEdit_CM_CHRIST_HOLD_NAME.Text.Trim();
            }
            if (string.IsNullOrWhiteSpace(textBox_CM_CHRIST_HOLD_SEQ.Text))
            {
                drChrist["CM_CHRIST_HOLD_CODE"] = DBNull.Value;
            }
            else
            {
                // The household head's sequence goes through long.Parse, so non-numeric text
                // throws out of this method, because no try block covers it.
                drChrist["CM_CHRIST_HOLD_CODE"] = long.Parse(textBox_CM_CHRIST_HOLD_SEQ.Text.ToString());
            }
            // The relation code is cleared and only its text form is kept.
            drChrist["CM_CHRIST_FAMILY_RELATION"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text))
            {
                drChrist["CM_CHRIST_FAMILY_RELATION_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_CHRIST_FAMILY_RELATION_TXT"] = textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text.Trim();
            }
            // 소속반
            drChrist["CM_BANABA_NAME"] = DBNull.Value;
            // The class columns are cleared. The family master is chosen next: christFamilyKey is
            // stored when its test passes. Otherwise an empty CM_FAMILY_MASTER_CM_SEQ, whether
            // DBNull or blank text, is filled with the member's own CM_SEQ, making the member head
            // of a one-person family. An existing master is left untouched.
            drChrist["CM_BANABA_CM_ID"] = DBNull.Value;

            // 가족번호(현성도 + 가족)
            if(christFamilyKey != null || christFamilyKey > 0)
                drChrist["CM_FAMILY_MASTER_CM_SEQ"] = christFamilyKey;
            else 
            {
                //가족정보가 없다면 자기자신을 가족책임자로 등록
                if ((drChrist["CM_FAMILY_MASTER_CM_SEQ"] == DBNull.Value) || 
                    (string.IsNullOrWhiteSpace(drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString())))
                    drChrist["CM_FAMILY_MASTER_CM_SEQ"] = drChrist["CM_SEQ"];
            }
            
            // 배우자
            if (string.IsNullOrWhiteSpace(textBox_CM_PARTHNER_SEQ.Text))
            {
                drChrist["CM_FAMILY_PARTHER_CM_SEQ"] = DBNull.Value;
            }
            else
            {
                // The partner sequence goes through int.Parse, unlike the household code's
                // long.Parse, so non-numeric text or a value beyond int range throws out of this
                // method.
                drChrist["CM_FAMILY_PARTHER_CM_SEQ"] = int.Parse(textBox_CM_PARTHNER_SEQ.Text.Trim());
            }

            if (string.IsNullOrWhiteSpace(buttonEdit_CM_PARTHNER_NAME.Text))
            {
                drChrist["CM_FAMILY_PARTHER_CM_NAME"] = DBNull.Value;
            }
            else
            {
                // The partner sequence and name are set independently, so a name can be saved
                // without a sequence.
                drChrist["CM_FAMILY_PARTHER_CM_NAME"] = buttonEdit_CM_PARTHNER_NAME.Text.Trim().Replace("'", "");
            }      

            // 추가1
            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR1.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_ADD_VAR1"] = DBNull.Value;
            }
            else
            {
                // Quotes are removed after trimming, so text such as "' '" leaves a single space,
                // which is not empty and is stored as is.
                drChrist["CM_ADD_VAR1"] = textBox_CM_ADD_VAR1.Text.Trim().Replace("'", "");
            }
            // 추가2
            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR2.Text.Trim().Replace("'", "")))
            {
                drChrist["CM_ADD_VAR2"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_ADD_VAR2"] = textBox_CM_ADD_VAR2.Text.Trim().Replace("'", "");
            }
            
            // 추가3(병든자)은 완료함            
            // 추가4(성찬 입교자)은 완료함
           
            // 교인인증
            if (checkEdit_IsChrist.IsChecked == true)
            {
                // A checked box stores true; an unchecked or indeterminate box stores false.
                drChrist["CM_ISCHRIST"] = true;   
            }
            else
            {
                drChrist["CM_ISCHRIST"] = false;   
            }

            // 추가항목 int1 ~ int4
            drChrist["CM_ADD_INT1"] = DBNull.Value;
            // All extra numeric, text, binary, date and boolean columns are cleared on each save;
            // none of them is read from the form.
            drChrist["CM_ADD_INT2"] = DBNull.Value;
            drChrist["CM_ADD_INT3"] = DBNull.Value;
            drChrist["CM_ADD_INT4"] = DBNull.Value;
            // 추가항목 varchar5 ~ 8
            drChrist["CM_ADD_VAR5"] = DBNull.Value;
            drChrist["CM_ADD_VAR6"] = DBNull.Value;
            drChrist["CM_ADD_VAR7"] = DBNull.Value;
            drChrist["CM_ADD_VAR8"] = DBNull.Value;
            //추가항목 : TEXT
            drChrist["CM_ADD_TEXT1"] = DBNull.Value;
            //추가항목 : BINARY
            drChrist["CM_ADD_BINARY"] = DBNull.Value;
            //추가항목 : BIG1, BIG2
            drChrist["CM_ADD_BIG1"] = DBNull.Value;
            drChrist["CM_ADD_BIG2"] = DBNull.Value;
            //추가항목 : date
            drChrist["CM_ADD_DAE1"] = DBNull.Value;
            drChrist["CM_ADD_DAE2"] = DBNull.Value;
            //추가항목 : dos type
            drChrist["CM_ADD_DAS1"] = DBNull.Value;
            drChrist["CM_ADD_DAS2"] = DBNull.Value;
            //추가항목 : bolean
            drChrist["CM_ADD_BOL1"] = DBNull.Value;
            drChrist["CM_ADD_BOL2"] = DBNull.Value;
            drChrist["CM_ADD_BOL3"] = DBNull.Value;

            // The flag starts false, so a blank code skips the lookup and counts as free.
            bool chkCmCode = false;

            try
            {
                // CM_CODE is DBNull when the code box was blank, and its ToString is empty, so the
                // lookup runs only when a code was entered.
                if (!string.IsNullOrWhiteSpace(drChrist["CM_CODE"].ToString()))
                {
                    // The member's own CM_SEQ is passed along with the code, and a true result is
                    // treated as the code being held by another member. Turning that result into
                    // an exception lets one catch handle both a failed lookup and a taken code.
                    chkCmCode = App.dbCmdHelper.fChristMember_AddedCode(drChrist["CM_CODE"].ToString(), drChrist["CM_SEQ"] as long?);
                    if (chkCmCode == true)
                        throw new Exception("다른 성도가 사용하고 있는 교번입니다. 다른 교번을 사용하여 주세요.");
                }
               
            }
            catch (Exception ex)
            {
                // Either case returns false before fChristMemberUpdate runs, so the database is
                // not touched, though drChrist already holds the new values.
                textEdit_CM_CODE.Focus();
                MessageBox.Show("교번 설정에 실패하였습니다. 확인후 다시 시도하여 주세요.\n" + ex.Message, "[ERROR]");
                return false;
            }

            try
            {
                // The image step runs only if the row update did not throw. If the image step
                // throws after the update succeeded, the method still returns false even though
                // the member row was already saved.
                App.dbCmdHelper.fChristMemberUpdate(drChrist);
                //성도사진 정보 저장(ID번호 사진, 만사진)
                mUser_Christ_Image_Update(drChrist);
            }
            catch (Exception ex)
            {
                MessageBox.Show("성도정보를 수정할수 없습니다. 잠시후 다시 시도하여 주세요\n[" + ex.Message + "]");
                return false;
            }

            return true;         
        }
        #endregion
        #endregion
    }
}
