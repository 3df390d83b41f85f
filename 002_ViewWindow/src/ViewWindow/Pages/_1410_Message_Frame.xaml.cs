/*
 * Runs the messaging page: it lists recipient members, composes and sends a text message, and
 * keeps a history of sent messages. The constructor takes the shared message service link from the
 * main window, builds the member table, and then loads the recipients and the history. A send
 * reads the checked rows of dtlChrist and picks sms, lms or mms from the EUC-KR byte count and
 * whether an image path is set. It calls the matching send method and records the attempt in
 * history even if the send threw. History rows with no receipt number are then shown as failed,
 * and after a successful send the point balance is reloaded through the main window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

using ChurchManager.Message;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// _1410_Message_Frame.xaml에 대한 상호 작용 논리 (문자발송, 전송내역, 문자설정)
    /// </summary>
    public partial class _1410_Message_Frame : UserControl
    {
        //팝빌클래스
        Message_Service_Link msg_Service;

        /// <summary>
        /// Typed dataset whose CHRIST_MEMBER table is filled by the member query; dtlChrist refers
        /// to that same table object.
        /// </summary>
        DsUCMS dsUcms;

        // 받는 사람 (SMS 수신동의, 휴대폰 번호 있는 교인)
        DataTable dtlChrist;
        /// <summary>
        /// Search key that is cleared and refilled on every recipient query.
        /// </summary>
        ChristListSearchKey cm_List_Filter;

        // 전송내역
        DataTable dtlHistory;

        public _1410_Message_Frame()
        {
            InitializeComponent();

            // The service link belongs to the main window and is shared; this page reads its
            // sender-number table and calls its send and balance methods.
            msg_Service = App.Get_App_MainFrameWindow().msgServiceLink;

            // Order matters: mUser_Christ_Select clears dtlChrist and m_Receive_Count reads it, so
            // the table must exist first.
            mUser_Collection_Init();
            mUser_Christ_Select();
            mUser_History_Select();
        }

        private void mUser_Collection_Init()
        {
            dsUcms = new DsUCMS();
            this.dtlChrist = dsUcms.Tables["CHRIST_MEMBER"];
            // The grid is bound once to the view of the same table, so the later Clear and refill
            // by fChristMemberSelect show up without rebinding.
            this.christList_GridControl.ItemsSource = this.dtlChrist.DefaultView;

            cm_List_Filter = new ChristListSearchKey();

            // The reservation time defaults to today from the database helper and is only used
            // when the reserve box is checked.
            this.dateEdit_Reserve.DateTime = App.dbCmdHelper.get_ToDay();
        }

        /// <summary>
        /// 받는 사람 조회
        /// </summary>
        private bool mUser_Christ_Select()
        {
            // The key is cleared first so flags from an earlier search do not carry over; both
            // message flags are set again on every search.
            cm_List_Filter.Data_Clear_ALL();
            // Single quotes are stripped and spaces trimmed, e.g. " ab'c " becomes "abc".
            cm_List_Filter.ar_VarietySearch = this.textEdit_ChristSearch_Filter.Text.Trim().Replace("'", "");
            cm_List_Filter.bol_msg_AgreeReceive = true;
            cm_List_Filter.bol_msg_HpNumEmpty = true;

            try
            {
                // Rows are cleared so the result replaces the old list; if the query then throws,
                // the counts below are not updated.
                this.dtlChrist.Clear();

                App.dbCmdHelper.fChristMemberSelect(dsUcms, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, cm_List_Filter);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("교인정보 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            // The total shows every returned row with thousands separators (1234 -> "1,234"); the
            // selected count is recomputed because the refill replaced the earlier rows.
            this.textBlock_Christ_Cnt.Text = this.dtlChrist.Rows.Count.ToString("#,##0");
            m_Receive_Count();

            return true;
        }

        /// <summary>
        /// Counts rows whose CM_GRID_CHECKED is exactly true; DBNull fails the bool? cast and
        /// counts as unchecked, like false.
        /// </summary>
        private void m_Receive_Count()
        {
            int tmp_int = 0;
            foreach (DataRow dr in this.dtlChrist.Rows)
            {
                if (dr["CM_GRID_CHECKED"] as bool? == true)
                {
                    tmp_int++;
                }
            }

            this.textBlock_Receive_Cnt.Text = tmp_int.ToString("#,##0");
        }

        /// <summary>
        /// 전송내역 조회 (1년)
        /// </summary>
        private bool mUser_History_Select()
        {
            try
            {
                // The update call runs before the select, so whatever it changes is reflected in
                // the list that follows.
                App.dbCmdHelper.message_list_update_result();

                // A new table is returned on each call and replaces dtlHistory, which is why the
                // grid is rebound below.
                this.dtlHistory = App.dbCmdHelper.message_list_select(null, null, null, true, null, null, null, null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("전송내역 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            // 접수번호가 없는 내역은 발송 실패
            foreach (DataRow dr in this.dtlHistory.Rows)
            {
                // A send that threw is still saved with an empty receipt number, so those rows get
                // the failed text; the mark is written only to the loaded table.
                if (String.IsNullOrWhiteSpace(dr["RECEPTION_NO"].ToString()))
                {
                    dr["STATUS_TEXT"] = "실패";
                }
            }

            this.historyList_GridControl.ItemsSource = this.dtlHistory.DefaultView;

            return true;
        }

        /// <summary>
        /// 문자 발송 후 전송내역 저장
        /// </summary>
        private bool mUser_Message_Send()
        {
            // Commits a pending checkbox edit so the loop sees the box the user just clicked.
            this.christList_TableView.CommitEditing();

            List<Popbill.Message.Message> tmp_messages = new List<Popbill.Message.Message>();
            foreach (DataRow dr in this.dtlChrist.Rows)
            {
                if (dr["CM_GRID_CHECKED"] as bool? == true)
                {
                    Popbill.Message.Message tmp_msg = new Popbill.Message.Message();
                    // The number is the three stored parts joined with no separator, e.g. 010,
                    // 1234, 5678 -> 01012345678.
                    tmp_msg.receiveNum = dr["CM_HP_NO_F"].ToString() + dr["CM_HP_NO_M"].ToString() + dr["CM_HP_NO_L"].ToString();
                    tmp_msg.receiveName = dr["CM_NAME"].ToString();
                    tmp_messages.Add(tmp_msg);
                }
            }

            // Nothing is sent or recorded when no row is checked.
            if (tmp_messages.Count < 1)
            {
                System.Windows.MessageBox.Show("받는 사람을 선택하여 주세요.", "[문자발송]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return false;
            }

            // 발신번호는 팝빌에 등록된 번호 (없으면 팝빌이 거절한다)
            string tmp_send_num = this.comboBox_SendNum.Text.Replace("-", "").Trim();

            // Contents are trimmed before the empty check and the byte count, so whitespace-only
            // input is rejected.
            string tmp_contents = this.textEdit_Contents.Text.Trim();
            if (String.IsNullOrEmpty(tmp_contents))
            {
                System.Windows.MessageBox.Show("내용을 입력하여 주세요.", "[문자발송]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return false;
            }

            // 90 byte 넘으면 장문
            string tmp_send_type = "sms";
            string tmp_subject = "";
            // Counted in EUC-KR, where a Hangul character is 2 bytes and ASCII is 1: 45 Hangul
            // characters make exactly 90 bytes and stay sms, while 46 make 92 and become lms.
            if (fn_Get_Byte(tmp_contents) > 90)
            {
                tmp_send_type = "lms";
                tmp_subject = this.textEdit_Subject.Text.Trim();
            }

            // 그림을 고르면 MMS
            string tmp_mms_file = null;
            // An image path switches to mms whatever the length, and the subject is read here as
            // well, so a short mms still carries one.
            if (!String.IsNullOrEmpty(this.textBox_MMS_File.Text))
            {
                tmp_send_type = "mms";
                tmp_subject = this.textEdit_Subject.Text.Trim();
                tmp_mms_file = this.textBox_MMS_File.Text;
            }

            DateTime? tmp_reserve = null;
            // A reservation is passed only when the box is checked; otherwise null is passed.
            if (this.checkBox_Reserve.IsChecked == true)
            {
                tmp_reserve = this.dateEdit_Reserve.DateTime;
            }

            bool tmp_ads = this.checkBox_Ads.IsChecked == true;
            // For advertising messages a modal notice is shown first; its result is not read, so
            // sending continues however the window is closed.
            if (tmp_ads)
            {
                ChurchManager.ViewWindow.Message.PopMessage_Notice_080Service_01 _win = new ChurchManager.ViewWindow.Message.PopMessage_Notice_080Service_01();
                _win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                _win.ShowDialog();
            }

            // Starts empty, so a send that throws leaves an empty receipt number, which both the
            // return value and the history display treat as failure.
            string tmp_receipt_num = "";
            try
            {
                if (tmp_send_type == "sms")
                {
                    tmp_receipt_num = msg_Service.msg_popBill.SendSMS(tmp_send_num, tmp_contents, tmp_messages, tmp_reserve, null, tmp_ads);
                }
                else if (tmp_send_type == "mms")
                {
                    tmp_receipt_num = msg_Service.msg_popBill.SendMMS(tmp_send_num, tmp_subject, tmp_contents, tmp_messages, tmp_mms_file, tmp_reserve, null, tmp_ads);
                }
                else
                {
                    tmp_receipt_num = msg_Service.msg_popBill.SendLMS(tmp_send_num, tmp_subject, tmp_contents, tmp_messages, tmp_reserve, null, tmp_ads);
                }
            }
            catch (Exception ex)
            {
                // The error is shown but the method does not return here, so the attempt is still
                // recorded in history below.
                System.Windows.MessageBox.Show("문자 발송에 실패하였습니다.\n\n" + ex.Message, "[문자발송]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }

            try
            {
                // Each attempt that passed the checks above is recorded with the recipient count,
                // not the numbers themselves; a null receipt is stored as empty.
                App.dbCmdHelper.f_message_list_insert(tmp_receipt_num ?? "", tmp_send_type, tmp_ads, tmp_reserve, tmp_send_num, tmp_subject, tmp_contents, tmp_messages.Count, tmp_mms_file);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("전송내역 저장에 실패하였습니다.\n\n" + ex.Message, "[문자발송]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }

            // Success means a non-empty receipt number came back; a history save error does not
            // change it.
            return !String.IsNullOrEmpty(tmp_receipt_num);
        }

        private int fn_Get_Byte(string arg_text)
        {
            // Byte length under EUC-KR, the measure behind the 90-byte sms/lms split in both the
            // send and the live counter.
            return System.Text.Encoding.GetEncoding("euc-kr").GetByteCount(arg_text);
        }

        private void button_Send_Click(object sender, RoutedEventArgs e)
        {
            bool tmp_sended = false;
            try
            {
                // The page is disabled during the send so a second click cannot start another, and
                // finally re-enables it even if the send throws.
                this.IsEnabled = false;
                tmp_sended = mUser_Message_Send();
            }
            finally
            {
                this.IsEnabled = true;
            }

            // History reloads after every attempt, including failed ones recorded with an empty
            // receipt number.
            mUser_History_Select();

            if (!tmp_sended)
            {
                return;
            }

            try
            {
                // The balance is refreshed only after a successful send; its errors are shown but
                // do not stop the form from clearing.
                msg_Service.msg_popBill.Set_User_GetBalance();
                App.Get_App_MainFrameWindow().fn_Message_Point_Reflash();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }

            // Contents and image are cleared only on success, so a failed message stays as typed
            // for another try.
            this.textEdit_Contents.Text = "";
            this.textBox_MMS_File.Text = "";
            System.Windows.MessageBox.Show("문자가 발송되었습니다.", "[문자발송]", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }

        private void button_History_Search_Click(object sender, RoutedEventArgs e)
        {
            mUser_History_Select();
        }

        private void button_History_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Commits a pending checkbox edit so the row just clicked is included.
            this.historyList_TableView.CommitEditing();

            List<string> tmp_uid = new List<string>();
            // dtlHistory is still null if the first history query failed, and then nothing counts
            // as selected.
            if (this.dtlHistory != null)
            {
                foreach (DataRow dr in this.dtlHistory.Rows)
                {
                    if (dr["CHK"] as bool? == true)
                    {
                        tmp_uid.Add(dr["UUID"].ToString());
                    }
                }
            }

            if (tmp_uid.Count < 1)
            {
                System.Windows.MessageBox.Show("삭제할 내역을 선택하여 주세요.");
                return;
            }

            // Cancel is the default result, so pressing Enter on the prompt does not delete.
            if (System.Windows.MessageBox.Show(String.Format("선택한 {0}건의 전송내역을 삭제 하시겠습니까?", tmp_uid.Count), "", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel) != System.Windows.MessageBoxResult.OK)
            {
                return;
            }

            bool tmp_result = false;
            try
            {
                // The helper returns false when it did not delete; in both cases history is
                // reloaded so the grid matches the database.
                tmp_result = App.dbCmdHelper.message_list_delete(tmp_uid.ToArray());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("삭제에 실폐하였습니다.\n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return;
            }

            mUser_History_Select();

            if (tmp_result)
            {
                System.Windows.MessageBox.Show("삭제 되었습니다.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("삭제에 실폐하였습니다. 새로고침후 다시 시도하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
        }

        private void button_Point_Charge_Click(object sender, RoutedEventArgs e)
        {
            App.Get_App_MainFrameWindow().fn_Message_Point_Charge_Click();
        }

        private void button_Popbill_Regist_Click(object sender, RoutedEventArgs e)
        {
            // 팝빌 가입 양식 : 가입되면 연결계정이 저장되므로 문자설정과 포인트를 다시 읽는다
            if (new _1404_01_Win_Popbill_registration().ShowDialog() == true)
            {
                this.ucl_Message_Service_Config.m_init_Class();
                App.Get_App_MainFrameWindow().fn_Message_Point_Reflash();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The point display lives on the main window and is refreshed each time this page
            // loads.
            App.Get_App_MainFrameWindow().fn_Message_Point_Reflash();
        }

        private void grid_Send_Loaded(object sender, RoutedEventArgs e)
        {
            // 발신번호는 문자설정(_1405)이 계정연결 때 새 표로 다시 읽는다: 문자발송 탭이 보일 때마다 새 표면 다시 묶는다
            if (this.comboBox_SendNum.ItemsSource == msg_Service.msg_sendNum_DT.DefaultView)
            {
                return;
            }
            // Selecting index 0 fills comboBox_SendNum.Text, which mUser_Message_Send reads as the
            // sender number; with an empty table the text is left as it was.
            this.comboBox_SendNum.ItemsSource = msg_Service.msg_sendNum_DT.DefaultView;
            if (msg_Service.msg_sendNum_DT.Rows.Count > 0)
            {
                this.comboBox_SendNum.SelectedIndex = 0;
            }
        }

        private void button_MMS_File_Search_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog _fd = new System.Windows.Forms.OpenFileDialog();

            // Only one existing image can be picked, and its full path goes into the text box;
            // that path is what makes the next send use mms.
            _fd.CheckFileExists = true;
            _fd.Title = "MMS 그림 선택";
            _fd.Filter = "이미지(*.jpg;*.jpe;*.bmp;*.gif;*.png)|*.jpg;*.jpe;*.bmp;*.gif;*.png";
            _fd.Multiselect = false;

            if (_fd.ShowDialog() != System.Windows.Forms.DialogResult.OK) { return; }

            this.textBox_MMS_File.Text = _fd.FileName;
        }

        private void button_MMS_File_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the path returns the next send to sms or lms, chosen by length.
            this.textBox_MMS_File.Text = "";
        }

        private void button_Christinfo_Search_Click(object sender, RoutedEventArgs e)
        {
            mUser_Christ_Select();
        }

        private void textEdit_ChristSearch_Filter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the search and returns focus to the box for the next query; Escape only
            // clears the text without searching.
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Return)
            {
                mUser_Christ_Select();

                this.textEdit_ChristSearch_Filter.Focus();
            }
            else if (e.Key == System.Windows.Input.Key.Escape)
            {
                this.textEdit_ChristSearch_Filter.Text = "";
            }
        }

        private void textEdit_Contents_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Recomputed on each key release with the 90-byte rule used by the send, but on
            // untrimmed text and without regard to the image, so it shows SMS or LMS even when mms
            // will be used.
            int tmp_byte = fn_Get_Byte(this.textEdit_Contents.Text);
            this.textBlock_Contents_Byte.Text = String.Format("{0} byte ({1})", tmp_byte, tmp_byte > 90 ? "LMS" : "SMS");
        }

        private void button_grid_Check_Click(object sender, RoutedEventArgs e)
        {
            // Toggle for all rows: if any row is unchecked every row becomes checked, otherwise
            // (all checked, or an empty table) every row becomes unchecked.
            bool tmp_check = false;
            foreach (DataRow dr in this.dtlChrist.Rows)
            {
                if (dr["CM_GRID_CHECKED"] as bool? != true)
                {
                    tmp_check = true;
                    break;
                }
            }

            foreach (DataRow dr in this.dtlChrist.Rows)
            {
                dr["CM_GRID_CHECKED"] = tmp_check;
            }

            m_Receive_Count();
        }

        private void christList_TableView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Keeps the selected count in step with single checkbox edits in the grid.
            m_Receive_Count();
        }
    }
}
