/*
 * Builds a new member record from the detail page's input controls and saves it. After name,
 * birthday and member-code checks, it copies each control into a DataRow, turning blank text or
 * placeholder combo selections into DBNull. It then confirms the member code is not already in
 * use, inserts the row through App.dbCmdHelper and reads the saved record back by its new sequence
 * number. Finally it publishes the row through drParentChrist/lgParentChrist, adds it to the
 * parent table if there is one, uploads the images and applies grade and duty. Each later step
 * needs the CM_SEQ produced by the insert.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using Microsoft.Win32;
using DevExpress.Xpf.Bars;
using System.Data;
using DevExpress.Office.Utils;


using DevExpress.Xpf.Charts;

using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using ChurchManager.Library;
using System.Windows.Threading;

namespace ChurchManager.ViewWindow.Pages
{
    public partial class ChristianDetailPage : UserControl
    {
               /// <summary>
               /// Returns false when validation, the code-uniqueness check or the insert fails, so
               /// nothing was stored. Once the database insert succeeds it returns true, even if
               /// the reselect or image step fails afterwards. Two Parse calls further down are not
               /// inside any try block, so their exceptions reach the caller.
               /// </summary>
               private bool mUsr_Insert_Christian()
        {
            // The birthday check runs first, so a false result from mCheck_Birthday stops the
            // method before any other field is validated or any row is built.
            if (!mCheck_Birthday()) return false;

            // A name made only of spaces counts as missing. The method shows a message, moves
            // focus to the name box and stops.
            if (string.IsNullOrWhiteSpace(textBox_CM_NAME.Text))
            {
                MessageBox.Show("이름을 입력하여주세요");
                textBox_CM_NAME.Focus();
                return false;
            }
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate
            // checkbox as unchecked. Only a checked member box makes the member code mandatory.
            if (checkEdit_IsChrist.IsChecked == true && string.IsNullOrWhiteSpace(textEdit_CM_CODE.Text))
            {
                MessageBox.Show("교인인증은 성도 교번을 입력하셔야 합니다. [E3040]", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // Chooses the parent table when one was supplied, otherwise dtChrist. NewRow gives a
            // row with that table's schema, but the row stays detached until the InsertAt call
            // after a successful save.
            DataRow drChrist;
            if (dtParentChrist == null) drChrist = dtChrist.NewRow();
            else drChrist = (dtParentChrist as DataTable).NewRow();

            drChrist["CM_GRID_CHECKED"]          = false;
            // Left empty because the insert call returns the new sequence number, which is written
            // back into this column once the insert succeeds.
            drChrist["CM_SEQ"]                   = DBNull.Value;
            drChrist["CM_MODY_DATETIME"]         = DBNull.Value;
            // Trim and quote removal happen before the emptiness test, so an input of just "'"
            // becomes an empty string and is stored as DBNull.
            drChrist["CM_CODE"]                 = (string.IsNullOrWhiteSpace(textEdit_CM_CODE.Text.Trim().Replace("'", "")) ? DBNull.Value : (object)textEdit_CM_CODE.Text.Trim().Replace("'", ""));
           
            // When the date editor is blank, the current local time becomes the registration time.
            drChrist["CM_REGISTER_DATETIME"]     = (string.IsNullOrWhiteSpace(dateEdit_CM_REGISTER_DATETIME.Text) ? DateTime.Now : (object)dateEdit_CM_REGISTER_DATETIME.DateTime);
            drChrist["CM_NAME"]                  = (string.IsNullOrWhiteSpace(textBox_CM_NAME.Text) ? DBNull.Value : (object)textBox_CM_NAME.Text.Trim());
            drChrist["CM_NAME_FAST"]             = DBNull.Value;
            drChrist["CM_NAME_LAST"]             = DBNull.Value;

            drChrist["CM_PHOTO_ID_NAME"]         = DBNull.Value;
            drChrist["CM_PHOTO_ID_PATH"]         = DBNull.Value;
            drChrist["CM_PHOTO_SUB_NAME"]        = DBNull.Value;
            drChrist["CM_PHOTO_SUB_PATH"]        = DBNull.Value;

            // The stored gender value is the radio button's CommandParameter as text. If neither
            // button is checked the column gets DBNull.
            if (radioButton_CM_GENDER_F.IsChecked == true)
                drChrist["CM_GENDER"] = radioButton_CM_GENDER_F.CommandParameter.ToString();
            else if (radioButton_CM_GENDER_M.IsChecked == true)
                drChrist["CM_GENDER"] = radioButton_CM_GENDER_M.CommandParameter.ToString();
            else drChrist["CM_GENDER"] = DBNull.Value;

            // The text column keeps the dashes as typed. The emptiness test ignores dashes, so an
            // input of only dashes is stored as DBNull.
            drChrist["CM_BIRTHDAY"]              = (string.IsNullOrWhiteSpace(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-","")) ? DBNull.Value : (object)textEdit_CM_BIRTHDAY.Text.Trim());
            // The numeric column keeps the digits only. For example "1980-05-17" becomes 19800517,
            // which fits in an int. Any other non-digit character left after trimming makes
            // int.Parse throw.
            drChrist["CM_BIRTHDAYN"]              = (string.IsNullOrWhiteSpace(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-", "")) ? DBNull.Value : (object)int.Parse(textEdit_CM_BIRTHDAY.Text.Trim().Replace("-","")));
            
            // Each birthday-type radio button carries an App_CodeTypeItem whose seq becomes the
            // code and whose text becomes the label. If neither button is checked, both columns
            // keep whatever default NewRow gave them.
            if (radioButton_CM_BIRTHDAY_TYPE_L.IsChecked == true)
            {
                drChrist["CM_BIRTHDAY_CODE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter).seq;
                drChrist["CM_BIRTHDAY_TYPE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_L.CommandParameter).text;
            }
            else if (radioButton_CM_BIRTHDAY_TYPE_K.IsChecked == true)
            {
                drChrist["CM_BIRTHDAY_CODE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter).seq;
                drChrist["CM_BIRTHDAY_TYPE"] = ((App_CodeTypeItem)radioButton_CM_BIRTHDAY_TYPE_K.CommandParameter).text;
            }

            if (string.IsNullOrWhiteSpace(textBox_CM_TEL_NO.Text))
                drChrist["CM_TEL_NO"] = DBNull.Value;
            else drChrist["CM_TEL_NO"] = textBox_CM_TEL_NO.Text.Trim();

            // Index 0 of these combo boxes acts as a "no selection" entry. SelectedIndex < 1
            // covers both no selection (-1) and that entry (0), and either case stores DBNull.
            drChrist["CM_HP_NO_F"]               = ( comboBoxEdit_CM_HP_NO_F.EditValue == null || comboBoxEdit_CM_HP_NO_F.SelectedIndex < 1 ? DBNull.Value : (object)comboBoxEdit_CM_HP_NO_F.Text.Trim());
            drChrist["CM_HP_NO_M"]               = (string.IsNullOrWhiteSpace(textBox_CM_HP_NO_M.Text) ? DBNull.Value : (object)textBox_CM_HP_NO_M.Text.Trim());
            drChrist["CM_HP_NO_L"]               = (string.IsNullOrWhiteSpace(textBox_CM_HP_NO_L.Text) ? DBNull.Value : (object)textBox_CM_HP_NO_L.Text.Trim());

            drChrist["CM_POST_ZONECODE"]         = (string.IsNullOrWhiteSpace(textEdit_CM_ZoneCode.Text) ? DBNull.Value : (object)textEdit_CM_ZoneCode.Text.Trim());
            drChrist["CM_POST_NO_F"]             = (string.IsNullOrWhiteSpace(textEdit_CM_POST_NO_F.Text) ? DBNull.Value : (object)textEdit_CM_POST_NO_F.Text.Trim());
            drChrist["CM_POST_NO_L"]             = (string.IsNullOrWhiteSpace(textEdit_CM_POST_NO_L.Text) ? DBNull.Value : (object)textEdit_CM_POST_NO_L.Text);
            drChrist["CM_ADDRESS"]               = (string.IsNullOrWhiteSpace(textBox_CM_ADDRESS.Text) ? DBNull.Value : (object)textBox_CM_ADDRESS.Text.Trim());
            drChrist["CM_ADDRESS_BUNJI"]         = (string.IsNullOrWhiteSpace(textBox_CM_ADDRESS_Bunji.Text) ? DBNull.Value : (object)textBox_CM_ADDRESS_Bunji.Text.Trim());
            drChrist["CM_STREET"]                = (string.IsNullOrWhiteSpace(textBox_CM_STREET.Text) ? DBNull.Value : (object)textBox_CM_STREET.Text);

            drChrist["CM_EMAIL_ID"]              = (string.IsNullOrWhiteSpace(textBox_CM_EMAIL_ID.Text)? DBNull.Value : (object)textBox_CM_EMAIL_ID.Text.Trim());
            
            // A real list entry (index above 0) supplies the domain. Otherwise the free-text box
            // is used, and a blank box stores an empty string rather than DBNull.
            if (comboBoxEdit_CM_EMAIL_Domain.SelectedIndex > 0 )
                drChrist["CM_EMAIL_DOMAIN"] = comboBoxEdit_CM_EMAIL_Domain.Text.Trim().Replace("'","");
            else if (comboBoxEdit_CM_EMAIL_Domain.SelectedIndex < 1)
                drChrist["CM_EMAIL_DOMAIN"] = textBox_CM_EMAIL_Domain.Text.ToString().Trim().Replace("'", "");
            else
                drChrist["CM_EMAIL_DOMAIN"] = DBNull.Value;

            // A whitespace-only memo is stored as DBNull, and any other memo is stored trimmed.
            if (!string.IsNullOrWhiteSpace (textBox_CM_MEMO.Text) )
                drChrist["CM_MEMO"] = textBox_CM_MEMO.Text.Trim();
            else drChrist["CM_MEMO"] = DBNull.Value;



            /* 거주구분 : 본교인 / 임시 */
            if (radioButton_CM_RESIDENCE_S.IsChecked == true)
                drChrist["CM_ADD_VAR4"] = radioButton_CM_RESIDENCE_S.CommandParameter.ToString();
            else if (radioButton_CM_RESIDENCE_R.IsChecked == true)
                drChrist["CM_ADD_VAR4"] = radioButton_CM_RESIDENCE_R.CommandParameter.ToString();
            else drChrist["CM_ADD_VAR4"] = DBNull.Value;

            // The visible text and the EditValue code are always written together, so both are
            // DBNull or both hold a value.
            if (comboBoxEdit_CM_RESIDENCE_TYPE.EditValue == null || comboBoxEdit_CM_RESIDENCE_TYPE.SelectedIndex < 1)
            {
                drChrist["CM_RESIDENCE_TYPE"] = DBNull.Value;
                drChrist["CM_RESIDENCE_TYPE_CODE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_RESIDENCE_TYPE"] = comboBoxEdit_CM_RESIDENCE_TYPE.Text.Trim();
                drChrist["CM_RESIDENCE_TYPE_CODE"] = comboBoxEdit_CM_RESIDENCE_TYPE.EditValue;
            }


            // Car ownership is always DBNull. Only the car number and the car type below come from
            // the form.
            drChrist["CM_HAVE_CAR"] = DBNull.Value;
            
            if (string.IsNullOrWhiteSpace(textBox_CM_HAVE_CAR_NUMBER.Text))
                drChrist["CM_HAVE_CAR_NUMBER"] = DBNull.Value;
            else drChrist["CM_HAVE_CAR_NUMBER"] = textBox_CM_HAVE_CAR_NUMBER.Text.Trim();
              

            // The car type stores only the combo's EditValue, with no text column beside it.
            if (comboBoxEdit_CM_HAVE_CAR.EditValue == null || comboBoxEdit_CM_HAVE_CAR.SelectedIndex < 1)
            {
                drChrist["CM_HAVE_CAR_TYPE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_HAVE_CAR_TYPE"] = comboBoxEdit_CM_HAVE_CAR.EditValue;
            }

            /* 결혼   :  미혼 / 기혼 */
            if (radioButton_CM_MARRED_M.IsChecked == true)
                drChrist["CM_MARRIED"] = radioButton_CM_MARRED_M.CommandParameter.ToString();
            else if (radioButton_CM_MARRED_S.IsChecked == true)
                drChrist["CM_MARRIED"] = radioButton_CM_MARRED_S.CommandParameter.ToString();
            else drChrist["CM_MARRIED"] = DBNull.Value;

            // The value is taken from EditValue as a nullable DateTime, not from the editor's
            // DateTime property used for the other dates.
            if (string.IsNullOrWhiteSpace(dateEdit_CM_MARRED_DATE.Text))
                drChrist["CM_MARRED_DATE"] = DBNull.Value;
            else drChrist["CM_MARRED_DATE"] = dateEdit_CM_MARRED_DATE.EditValue as DateTime? ;

    

            // Quotes are removed before the emptiness test, the same way as the member code.
            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR3.Text.Trim().Replace("'", "")))
                drChrist["CM_ADD_VAR3"] = DBNull.Value;
            else drChrist["CM_ADD_VAR3"] = textBox_CM_ADD_VAR3.Text.Trim().Replace("'", "");

            // The education code is read with "as int?", so it is kept only when EditValue holds
            // an int. The combo's untrimmed display text goes into CM_EDU_TXT.
            if (comboBoxEdit_CM_EDU.EditValue == null || comboBoxEdit_CM_EDU.SelectedIndex < 1)
            {
                drChrist["CM_EDU"] = DBNull.Value;
                drChrist["CM_EDU_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_EDU"] = comboBoxEdit_CM_EDU.EditValue as int?;
                drChrist["CM_EDU_TXT"] = comboBoxEdit_CM_EDU.Text;    
            }

            // The education year, month and date are not on this form and are stored as DBNull.
            drChrist["CM_EDU_YEAR"]             = DBNull.Value;
            drChrist["CM_EDU_MONTH"]            = DBNull.Value;
            drChrist["CM_EDU_DATE"]             = DBNull.Value;


            if (string.IsNullOrWhiteSpace(textBox_CM_EDU_SCHOOL_NAME.Text))
                drChrist["CM_EDU_SCHOOL_NAME"] = DBNull.Value;
            else drChrist["CM_EDU_SCHOOL_NAME"] = textBox_CM_EDU_SCHOOL_NAME.Text;

            drChrist["CM_EDU_SPECIALTY"]        = DBNull.Value;
            // The registration, guide, previous-church and career columns below all start as
            // DBNull for a new member.
            drChrist["CM_REGSTER_REASON"]       = DBNull.Value;
            drChrist["CM_REGSTER_REASON_ID"]    = DBNull.Value;
            drChrist["CM_REGSTER_GUIDE_NAME"]   = DBNull.Value;
            drChrist["CM_REGSTER_GUIDE_ID"]     = DBNull.Value;

            drChrist["CM_PREVIOUS_CHURCH_NAME"] = DBNull.Value;
            drChrist["CM_PREVIOUS_CHURCH_ID"]   = DBNull.Value;
            drChrist["CM_CHRIST_CAREER"]        = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_ID"]     = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_YEAR"]   = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_MONTH"]  = DBNull.Value;
            drChrist["CM_CHRIST_CAREER_ID"]     = DBNull.Value;

            // Same pattern as the other coded combos: EditValue becomes the code and the trimmed
            // text becomes the label.
            if (comboBoxEdit_CM_JOB_TYPE.EditValue == null || comboBoxEdit_CM_JOB_TYPE.SelectedIndex < 1)
            {
                drChrist["CM_JOB_TYPE"] = DBNull.Value;
                drChrist["CM_JOB_TYPE_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_JOB_TYPE"] = comboBoxEdit_CM_JOB_TYPE.EditValue;
                drChrist["CM_JOB_TYPE_TXT"] = comboBoxEdit_CM_JOB_TYPE.Text.Trim();
            }
            // Only the job type, job phone and job address come from the form. The other job
            // columns are DBNull.
            drChrist["CM_JOB_DUTY"]             = DBNull.Value;
            drChrist["CM_JOB_DUTY_TXT"]         = DBNull.Value; 
            drChrist["CM_JOB_COMPANY_NAME"]     = DBNull.Value;
            drChrist["CM_JOB_MEMO"]             = DBNull.Value;


            if (string.IsNullOrWhiteSpace(textBox_CM_JOB_TEL_NO.Text))
                drChrist["CM_JOB_TEL_NO"] = DBNull.Value;
            else drChrist["CM_JOB_TEL_NO"] = textBox_CM_JOB_TEL_NO.Text.Trim();

            drChrist["CM_JOB_EMAIL_ID"]         = DBNull.Value;
            drChrist["CM_JOB_EMAIL_DOMAIN"]     = DBNull.Value;
            drChrist["CM_JOB_POST_NO_F"]        = DBNull.Value;
            drChrist["CM_JOB_POST_NO_L"]        = DBNull.Value;

            if (string.IsNullOrWhiteSpace(textBox_CM_JOB_ADDRESS.Text))
                drChrist["CM_JOB_ADDRESS"] = DBNull.Value;
            else drChrist["CM_JOB_ADDRESS"] = textBox_CM_JOB_ADDRESS.Text;

            drChrist["CM_JOB_STREET"]           = DBNull.Value;

            // Unlike most combos, this test looks at SelectedItem instead of EditValue. A
            // placeholder or empty selection still clears both columns.
            if (comboBoxEdit_CM_TYPE.SelectedItem == null || comboBoxEdit_CM_TYPE.SelectedIndex < 1)
            {
                drChrist["CM_TYPE_TXT"] = DBNull.Value;
                drChrist["CM_TYPE"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_TYPE_TXT"] = comboBoxEdit_CM_TYPE.Text.Trim().Replace("'","");
                drChrist["CM_TYPE"] = comboBoxEdit_CM_TYPE.EditValue;
            }

            // The member sub-type follows the same rule as the type above, and quotes are stripped
            // from its label.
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

            // ITEM가 틀립니다. CM_STATUS 은 재적,휴적,타적,미등록 등 대상자의 상태이며, 등록은 CM_TYPE, CM_TYPE_SUB 해당합니다.
            drChrist["CM_STATUS_TXT"]           = DBNull.Value;
            // Status and gift columns are always DBNull here.
            drChrist["CM_STATUS"]               = DBNull.Value;
            drChrist["CM_GIFT_TXT"]             = DBNull.Value;
            drChrist["CM_GIFT"]                 = DBNull.Value;



            // This value is written again further down with quotes removed, and that later
            // assignment is the one left in the row.
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHRIST.Text))
                drChrist["CM_DUTY_CHRIST"] = DBNull.Value;
            else drChrist["CM_DUTY_CHRIST"] = textBox_CM_DUTY_CHRIST.Text.Trim();

            // The managing pastor columns start as DBNull.
            drChrist["CM_MANAGE_PASTOR"]        = DBNull.Value;
            drChrist["CM_MANAGE_PASTOR_ID"]     = DBNull.Value;


            // Email consent is always false for a new record. SMS consent is true only when its
            // checkbox is definitely checked, so null or unchecked gives false.
            drChrist["CM_AGREE_EMAIL"] = false;
            drChrist["CM_AGREE_SMS"] = (checkBox_CM_AGREE_SMS.IsChecked.HasValue == true && checkBox_CM_AGREE_SMS.IsChecked.Value == true) ? true: false;

            // A new member is never stored as a manager or as deleted.
            drChrist["CM_IS_MANAGER"] = false;
            drChrist["CM_IS_DELETED"] = false;

            // The duty selection here also controls the mUser_Apply_Duty call after the insert.
            if (comboBoxEdit_CM_DUTY.EditValue == null || comboBoxEdit_CM_DUTY.SelectedIndex < 1)
            {
                drChrist["CM_DUTY"] = DBNull.Value;
                drChrist["CM_DUTY_TXT"] = DBNull.Value;
            }
            else
            {
                drChrist["CM_DUTY_TXT"] = comboBoxEdit_CM_DUTY.Text.Trim().Replace("'", "");
                drChrist["CM_DUTY"] = comboBoxEdit_CM_DUTY.EditValue;
            }

            // The position uses the same code/label pairing, with quotes stripped from the label.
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

            // The editor's DateTime is stored only when its text is not blank.
            if (string.IsNullOrWhiteSpace(dateEdit_DUTY_DATE.Text) )
                drChrist["CM_DUTY_DATE"] = DBNull.Value;
            else drChrist["CM_DUTY_DATE"] = dateEdit_DUTY_DATE.DateTime;

            // The church ID is always DBNull. Only the typed church name is stored, with quotes
            // removed.
            drChrist["CM_DUTY_CHURCH_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", ""))) drChrist["CM_DUTY_CHURCH"] = DBNull.Value;
            else drChrist["CM_DUTY_CHURCH"] = textBox_CM_DUTY_CHURCH.Text.Trim().Replace("'", "");

            // Overwrites the value set earlier with a trimmed, quote-free copy, or DBNull when
            // that copy is blank.
            drChrist["CM_DUTY_CHRIST_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", ""))) drChrist["CM_DUTY_CHRIST"] = DBNull.Value;
            else drChrist["CM_DUTY_CHRIST"] = textBox_CM_DUTY_CHRIST.Text.Trim().Replace("'", "");

            // This grade selection test is repeated after the insert to decide whether
            // mUser_Apply_Grade runs.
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

            // The grade date is stored only when the date editor has text.
            if (string.IsNullOrWhiteSpace(dateEdit_CM_GRADE_DATE.Text))
                drChrist["CM_GRADE_DATE"] = DBNull.Value;
            else drChrist["CM_GRADE_DATE"] = dateEdit_CM_GRADE_DATE.DateTime;

            // As with duty, the grade church and grade member IDs are DBNull and only the names
            // typed on the form are kept.
            drChrist["CM_GRADE_CHURCH_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", ""))) drChrist["CM_GRADE_CHURCH"] = DBNull.Value;
            else drChrist["CM_GRADE_CHURCH"] = textBox_CM_GRADE_CHURCH.Text.Trim().Replace("'", "");

            drChrist["CM_GRADE_CHRIST_ID"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", ""))) drChrist["CM_GRADE_CHRIST"] = DBNull.Value;
            else drChrist["CM_GRADE_CHRIST"] = textBox_CM_GRADE_CHRIST.Text.Trim().Replace("'", "");

            // The household head's name comes from the button editor's text, trimmed.
            if (string.IsNullOrWhiteSpace(buttonEdit_CM_CHRIST_HOLD_NAME.Text))
                drChrist["CM_CHRIST_HOLD_NAME"] = DBNull.Value;
            else drChrist["CM_CHRIST_HOLD_NAME"] = buttonEdit_CM_CHRIST_HOLD_NAME.Text.Trim();


            // The household head's code is parsed as a long. Text that is not a whole number
            // throws here, outside any try block.
            if (string.IsNullOrWhiteSpace(textBox_CM_CHRIST_HOLD_SEQ.Text))
                drChrist["CM_CHRIST_HOLD_CODE"] = DBNull.Value;
            else drChrist["CM_CHRIST_HOLD_CODE"] = long.Parse ( textBox_CM_CHRIST_HOLD_SEQ.Text.ToString() );

            // The relation code is always DBNull. The relation text column is written only when
            // the text box is not blank; otherwise it keeps its NewRow default.
            drChrist["CM_CHRIST_FAMILY_RELATION"] = DBNull.Value;
            if (string.IsNullOrWhiteSpace(textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text))
                drChrist["CM_CHRIST_FAMILY_RELATION"] = DBNull.Value;
            else drChrist["CM_CHRIST_FAMILY_RELATION_TXT"] = textBox_CM_CHRIST_FAMILY_RELATION_TXT.Text.Trim();

            // The mentor name and ID start as DBNull for a new member.
            drChrist["CM_BANABA_NAME"] = DBNull.Value; 
            drChrist["CM_BANABA_CM_ID"] = DBNull.Value; 
            
            //교인의 세대 Master Key 
            if (christFamilyKey == null)
                drChrist["CM_FAMILY_MASTER_CM_SEQ"] = DBNull.Value;
            else
                drChrist["CM_FAMILY_MASTER_CM_SEQ"] = christFamilyKey;

            // The partner sequence is parsed as an int. Non-numeric text throws here without being
            // caught.
            if (string.IsNullOrWhiteSpace(textBox_CM_PARTHNER_SEQ.Text))
                drChrist["CM_FAMILY_PARTHER_CM_SEQ"] = DBNull.Value;
            else drChrist["CM_FAMILY_PARTHER_CM_SEQ"] = int.Parse(textBox_CM_PARTHNER_SEQ.Text.Trim());

            // The partner's name is trimmed and has quotes removed before it is stored.
            if (string.IsNullOrWhiteSpace(buttonEdit_CM_PARTHNER_NAME.Text))
                drChrist["CM_FAMILY_PARTHER_CM_NAME"] = DBNull.Value;
            else drChrist["CM_FAMILY_PARTHER_CM_NAME"] = buttonEdit_CM_PARTHNER_NAME.Text.Trim().Replace("'", "");



            // The extra text fields 1 and 2 follow the same quote-stripping rule as field 3.
            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR1.Text.Trim().Replace("'", "") ))
                drChrist["CM_ADD_VAR1"] = DBNull.Value;
            else drChrist["CM_ADD_VAR1"] = textBox_CM_ADD_VAR1.Text.Trim().Replace("'", "") ;

            if (string.IsNullOrEmpty(textBox_CM_ADD_VAR2.Text.Trim().Replace("'", "")))
                drChrist["CM_ADD_VAR2"] = DBNull.Value;
            else drChrist["CM_ADD_VAR2"] = textBox_CM_ADD_VAR2.Text.Trim().Replace("'", "");


            // This flag matches the member checkbox that made the member code mandatory at the
            // start.
            if (checkEdit_IsChrist.IsChecked == true)
                drChrist["CM_ISCHRIST"] = true;
            else drChrist["CM_ISCHRIST"] = false;

            // All remaining extension columns start as DBNull.
            drChrist["CM_ADD_INT1"]                 = DBNull.Value;
            drChrist["CM_ADD_INT2"]                 = DBNull.Value;
            drChrist["CM_ADD_INT3"]                 = DBNull.Value;
            drChrist["CM_ADD_INT4"]                 = DBNull.Value;
            drChrist["CM_ADD_VAR5"]                 = DBNull.Value;
            drChrist["CM_ADD_VAR6"]                 = DBNull.Value;
            drChrist["CM_ADD_VAR7"]                 = DBNull.Value;
            drChrist["CM_ADD_VAR8"]                 = DBNull.Value;
            drChrist["CM_ADD_TEXT1"]                = DBNull.Value;
            drChrist["CM_ADD_BINARY"]               = DBNull.Value;
            drChrist["CM_ADD_BIG1"]                 = DBNull.Value;
            drChrist["CM_ADD_BIG2"]                 = DBNull.Value;
            drChrist["CM_ADD_DAE1"]                 = DBNull.Value;
            drChrist["CM_ADD_DAE2"]                 = DBNull.Value;
            drChrist["CM_ADD_DAS1"]                 = DBNull.Value;
            drChrist["CM_ADD_DAS2"]                 = DBNull.Value;
            drChrist["CM_ADD_BOL1"]                 = DBNull.Value;
            drChrist["CM_ADD_BOL2"]                 = DBNull.Value;
            drChrist["CM_ADD_BOL3"]                 = DBNull.Value;

            // -1 is the same value the insert helper returns on failure, so it also serves as the
            // "not inserted" marker.
            long lgSeq = -1;
            try
            {
                bool chkAlreadyChristCode = false;
                // An empty code skips the check. Because DBNull.ToString() returns an empty
                // string, a blank member code has length 0 here.
                if(  (drChrist["CM_CODE"].ToString() ).Length >0)
                {
                    // 교번을 설정할 때 다른 사람이 이미 사용중인지 체크하여, 중복되지 않도록 한다.
                    //      1) 교번을 설정할 때
                    //      2) 교번을 변경할 떄 체크한다.
                    chkAlreadyChristCode = App.dbCmdHelper.fChristMember_AddedCode(drChrist["CM_CODE"].ToString());
                    // A true result means another member already holds this code. Throwing sends
                    // it to the same catch as helper errors, so both show one combined message.
                    if (chkAlreadyChristCode)
                    {
                        throw new Exception("다른 성도가 사용하고 있는 교번입니다. 다른 교번을 사용하여 주세요.");
                    }
                }
            }
            catch(Exception ex)
            {
                // Focus returns to the member code box and the message adds the exception text.
                // Nothing has been written to the database at this point.
                textEdit_CM_CODE.Focus();
                MessageBox.Show("교번 설정에 실패하였습니다. 확인후 다시 시도하여 주세요.\n" + ex.Message, "[ERROR]");
                return false;
            }

            try
            {
                // The helper returns the new sequence number. A result of -1 is turned into an
                // exception so it is handled like any other insert error.
                lgSeq = App.dbCmdHelper.fChristMemberInsert(drChrist);
                if (lgSeq == -1)
                {
                    throw new Exception("Not Insert DB Christan Member [E0020]");
                }
                // Writing the key back lets the reselect, the parent-row fields and the image
                // upload below refer to the stored record.
                drChrist["CM_SEQ"] = lgSeq;
            }
            catch(Exception ex)
            {
                MessageBox.Show("성도 입력에 실패하였습니다.  잠시후 다시 시도하여 주세요\n" + ex.Message, "[ERROR]");
                return false;
            }

            // Reads the new member back by sequence number under the ChristSEQ filter, passing
            // drChrist to the helper along with lgSeq.
            try
            {
                // 입력된 성도 정보를 조회한다
                //      * 클릭했을 때는 전체를 가져오고
                //      * 입력하였을 때, 부분만 다시 재조회
                App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, lgSeq, drChrist );
            }
            catch(Exception ex)
            {
                // Returns true because the member is already stored. The parent-row assignment,
                // parent-table insert, image upload, grade and duty steps below are all skipped.
                MessageBox.Show("입력된 성도 정보 조회가 실패하였습니다. 또한 성도 이미지가 등록되지 않았습니다.\n\n화면을 닫으신후 다시 진행하여 주세요.\n\n" + ex.Message, "[ERROR]",MessageBoxButton.OK, MessageBoxImage.Stop );
                return true;
            }

            // These fields make the new row and its key available to the rest of the partial
            // class.
            drParentChrist = drChrist;
            lgParentChrist = drChrist["CM_SEQ"] as long?;
            // When the row came from the parent table, it is added at index 0 so it is first in
            // that table. With no parent table, the row stays detached from dtChrist.
            if (dtParentChrist != null) (dtParentChrist as DataTable).Rows.InsertAt(drChrist, 0);
            
            // CM_SEQ가 있음.....

            // 2. 신자 이미지 등록.
            try
            {
                // Runs only after CM_SEQ has been set, because the image update receives the saved
                // row.
                mUser_Christ_Image_Update(drChrist);                
            }
            catch (Exception ex)
            {
                // Also returns true because the record exists, but the grade and duty steps below
                // do not run.
                MessageBox.Show("성도 이미지 등록이 실패하였습니다.\n\n화면을 닫으신후 다시 진행하여 주세요.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Stop);
                return true;
            }

            // 3. 성도 직분 등록
            if (ComboBoxEdit_CM_GRADE.EditValue != null && ComboBoxEdit_CM_GRADE.SelectedIndex > 0)
            {
                // Grade is applied through its own call using the new sequence number, under the
                // same selection test used when filling the grade columns.
                mUser_Apply_Grade (false,false,lgSeq);
            }

            if (comboBoxEdit_CM_DUTY != null && comboBoxEdit_CM_DUTY.SelectedIndex > 0)
            {
                // Duty is applied the same way, only when a real (non-placeholder) duty entry is
                // selected.
                mUser_Apply_Duty(false,false, lgSeq);
            }

            // Reached only when the insert, reselect and image upload all succeeded and any grade
            // and duty calls returned.
            return true;
        }
    }
}
