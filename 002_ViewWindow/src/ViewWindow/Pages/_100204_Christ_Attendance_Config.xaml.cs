/*
 * Lists worships and edits one at a time in a form next to the grid. drWorship holds the form's
 * mode: null means a new worship, otherwise it is the grid row being edited. Focusing a grid row
 * loads it into the form; New clears the form. Save copies the form into the row and hands it to
 * fWorship_Sys_Update, then reloads the list and returns to new mode. Delete first asks
 * fWorship_Sys_Count how often the worship is used and refuses while any count is above zero. Time
 * values are split into hour and 5-minute combos on the way in and joined into a TimeSpan on the
 * way out.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// 예배 설정 (예배별 요일, 기간, 시간, 장소, 출석유형)
    /// </summary>
    public partial class _100204_Christ_Attendance_Config : UserControl
    {
        DsUCMS dsUcms;

        // 예배 집합
        DataTable dtlWorship;

        // 등록 또는 수정 중인 예배
        DataRow drWorship = null;

        public _100204_Christ_Attendance_Config()
        {
            InitializeComponent();

            mUser_Collection_Init();

            mUser_Worship_Select();

            m_Data_Regist_Init();
        }

        private void mUser_Collection_Init()
        {
            dsUcms = new DsUCMS();

            try
            {
                App.dbCmdHelper.mChristCode_Fill(dsUcms);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("코드 초기화에 실패하였습니다. \n 다시 시도하여 주세요 \n" + ex.Message, "ERROR", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }

            // The worship table is rebuilt on every init and the grid is bound again to its
            // default view.
            this.dtlWorship = App.dbCmdHelper.fWorship_Sys_Tbl();
            this.WorshipList_GridControl.ItemsSource = this.dtlWorship.DefaultView;

            // Each code combo gets a placeholder at index 0, which fn_Get_CodeCombo turns into an
            // empty value.
            this.comboBox_CWS_WT.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 34, true, "선택");
            this.comboBox_CWS_WD.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 35, true, "선택");
            this.comboBox_CWS_DEPART.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 15, true, "선택");
            this.comboBox_CWS_TYPE.ItemsSource = App.dbCmdHelper.fInitComboCodeNewTable(dsUcms, 36, true, "선택");

            fn_Init_TimeCombo(this.comboBox_CWS_TIME_READY_HH, this.comboBox_CWS_TIME_READY_MM);
            fn_Init_TimeCombo(this.comboBox_CWS_TIME_FROM_HH, this.comboBox_CWS_TIME_FROM_MM);
            fn_Init_TimeCombo(this.comboBox_CWS_TIME_TO_HH, this.comboBox_CWS_TIME_TO_MM);
        }

        private void fn_Init_TimeCombo(ComboBoxEdit arg_hh, ComboBoxEdit arg_mm)
        {
            arg_hh.ItemsSource = CommUtility.fGet_Worship_Dt_Times().DefaultView;
            // The minute list is built with 5, which matches fn_Set_TimeCombo rounding minutes
            // down to a multiple of 5.
            arg_mm.ItemsSource = CommUtility.fGet_Worship_Dt_Minits(5).DefaultView;
        }

        /// <summary>
        /// 예배 리스트 조회
        /// </summary>
        private bool mUser_Worship_Select()
        {
            try
            {
                // Refills dtlWorship in place, so the grid bound to its view shows the new list
                // without binding again.
                App.dbCmdHelper.fWorship_Sys_Select(this.dtlWorship, null, true, null);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("예배정보 검색에 실패하였습니다. \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 등록 화면 초기화
        /// </summary>
        private void m_Data_Regist_Init()
        {
            // Dropping the row puts the form in new mode, so the next save builds a new row.
            drWorship = null;
            this.textBlock_Mode.Text = "예배 등록";

            this.textEdit_CD_TEXT.Text = "";
            this.comboBox_CWS_WT.SelectedIndex = 0;
            this.comboBox_CWS_WD.SelectedIndex = 0;
            this.comboBox_CWS_DEPART.SelectedIndex = 0;
            this.comboBox_CWS_TYPE.SelectedIndex = 0;

            this.checkBox_CWS_WM0.IsChecked = false;
            this.checkBox_CWS_WM1.IsChecked = false;
            this.checkBox_CWS_WM2.IsChecked = false;
            this.checkBox_CWS_WM3.IsChecked = false;
            this.checkBox_CWS_WM4.IsChecked = false;
            this.checkBox_CWS_WM5.IsChecked = false;
            this.checkBox_CWS_WM6.IsChecked = false;

            this.dateEdit_CWS_DATE_FROM.EditValue = null;
            this.dateEdit_CWS_DATE_TO.EditValue = null;

            // Passing DBNull clears both hour and minute combos to no selection.
            fn_Set_TimeCombo(this.comboBox_CWS_TIME_READY_HH, this.comboBox_CWS_TIME_READY_MM, DBNull.Value);
            fn_Set_TimeCombo(this.comboBox_CWS_TIME_FROM_HH, this.comboBox_CWS_TIME_FROM_MM, DBNull.Value);
            fn_Set_TimeCombo(this.comboBox_CWS_TIME_TO_HH, this.comboBox_CWS_TIME_TO_MM, DBNull.Value);

            this.textEdit_CWS_PLACE.Text = "";
        }

        /// <summary>
        /// 선택한 예배를 수정 화면에 표시
        /// </summary>
        private void m_Data_Info_Init(DataRow arg_row)
        {
            // Keeps the row itself, so Save and Delete act on this row.
            drWorship = arg_row;
            this.textBlock_Mode.Text = "예배 수정";

            this.textEdit_CD_TEXT.Text = arg_row["CD_TEXT"].ToString();
            fn_Set_CodeCombo(this.comboBox_CWS_WT, arg_row["CWS_WT"]);
            fn_Set_CodeCombo(this.comboBox_CWS_WD, arg_row["CWS_WD"]);
            fn_Set_CodeCombo(this.comboBox_CWS_DEPART, arg_row["CWS_DEPART"]);
            fn_Set_CodeCombo(this.comboBox_CWS_TYPE, arg_row["CWS_TYPE"]);

            // A DBNull or non-bool cell becomes null and the box is left unchecked.
            this.checkBox_CWS_WM0.IsChecked = arg_row["CWS_WM0"] as bool? == true;
            this.checkBox_CWS_WM1.IsChecked = arg_row["CWS_WM1"] as bool? == true;
            this.checkBox_CWS_WM2.IsChecked = arg_row["CWS_WM2"] as bool? == true;
            this.checkBox_CWS_WM3.IsChecked = arg_row["CWS_WM3"] as bool? == true;
            this.checkBox_CWS_WM4.IsChecked = arg_row["CWS_WM4"] as bool? == true;
            this.checkBox_CWS_WM5.IsChecked = arg_row["CWS_WM5"] as bool? == true;
            this.checkBox_CWS_WM6.IsChecked = arg_row["CWS_WM6"] as bool? == true;

            // A DBNull cell becomes null, which clears the date editor.
            this.dateEdit_CWS_DATE_FROM.EditValue = arg_row["CWS_DATE_FROM"] as DateTime?;
            this.dateEdit_CWS_DATE_TO.EditValue = arg_row["CWS_DATE_TO"] as DateTime?;

            fn_Set_TimeCombo(this.comboBox_CWS_TIME_READY_HH, this.comboBox_CWS_TIME_READY_MM, arg_row["CWS_TIME_READY"]);
            fn_Set_TimeCombo(this.comboBox_CWS_TIME_FROM_HH, this.comboBox_CWS_TIME_FROM_MM, arg_row["CWS_TIME_FROM"]);
            fn_Set_TimeCombo(this.comboBox_CWS_TIME_TO_HH, this.comboBox_CWS_TIME_TO_MM, arg_row["CWS_TIME_TO"]);

            this.textEdit_CWS_PLACE.Text = arg_row["CWS_PLACE"].ToString();
        }

        private void fn_Set_CodeCombo(ComboBoxEdit arg_combo, object arg_value)
        {
            // Null, DBNull or blank codes select the placeholder; any other value is set as
            // EditValue.
            if (arg_value == null || arg_value == DBNull.Value || String.IsNullOrWhiteSpace(arg_value.ToString()))
            {
                arg_combo.SelectedIndex = 0;
                return;
            }

            arg_combo.EditValue = arg_value;
        }

        /// <summary>
        /// The caller chooses what an empty choice becomes: CWS_DEPART gets DBNull, while CWS_WT,
        /// CWS_WD and CWS_TYPE get an empty string.
        /// </summary>
        private object fn_Get_CodeCombo(ComboBoxEdit arg_combo, object arg_empty)
        {
            if (arg_combo.SelectedItem == null || arg_combo.SelectedIndex < 1)
            {
                return arg_empty;
            }

            return arg_combo.EditValue;
        }

        private void fn_Set_TimeCombo(ComboBoxEdit arg_hh, ComboBoxEdit arg_mm, object arg_time)
        {
            // DBNull or any non-TimeSpan value gives no value, so both combos are cleared.
            TimeSpan? tmp_time = arg_time as TimeSpan?;

            if (!tmp_time.HasValue)
            {
                arg_hh.SelectedIndex = -1;
                arg_mm.SelectedIndex = -1;
                return;
            }

            arg_hh.EditValue = tmp_time.Value.Hours;
            // Minutes round down to the 5-minute list; for example 09:37 shows hour 9 and minute
            // 35.
            arg_mm.EditValue = tmp_time.Value.Minutes - (tmp_time.Value.Minutes % 5);
        }

        private object fn_Get_TimeCombo(ComboBoxEdit arg_hh, ComboBoxEdit arg_mm)
        {
            // No hour means no time at all, so the column is stored as DBNull.
            if (arg_hh.SelectedItem == null || arg_hh.SelectedIndex < 0)
            {
                return DBNull.Value;
            }

            int tmp_mm = 0;
            // An hour without a minute gives minute 0; for example hour 10 alone becomes 10:00:00.
            if (arg_mm.SelectedItem != null && arg_mm.SelectedIndex > -1)
            {
                tmp_mm = int.Parse(arg_mm.EditValue.ToString());
            }

            return new TimeSpan(int.Parse(arg_hh.EditValue.ToString()), tmp_mm, 0);
        }

        /// <summary>
        /// 예배 등록 또는 수정
        /// </summary>
        private bool mUser_Worship_InsertUpdate()
        {
            // A worship name is the one required field; nothing is written to the row without it.
            if (String.IsNullOrWhiteSpace(this.textEdit_CD_TEXT.Text))
            {
                System.Windows.MessageBox.Show("예배명을 입력하여 주세요.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }

            // NewRow builds a row with the table's columns without adding it to the table; an
            // existing row is the bound grid row, so the edits land in it directly.
            DataRow dr = (drWorship == null) ? this.dtlWorship.NewRow() : drWorship;

            dr["CD_TEXT"] = this.textEdit_CD_TEXT.Text.Trim();
            dr["CWS_WT"] = fn_Get_CodeCombo(this.comboBox_CWS_WT, "");
            dr["CWS_WD"] = fn_Get_CodeCombo(this.comboBox_CWS_WD, "");
            dr["CWS_DEPART"] = fn_Get_CodeCombo(this.comboBox_CWS_DEPART, DBNull.Value);
            dr["CWS_TYPE"] = fn_Get_CodeCombo(this.comboBox_CWS_TYPE, "");

            dr["CWS_WM0"] = this.checkBox_CWS_WM0.IsChecked == true;
            dr["CWS_WM1"] = this.checkBox_CWS_WM1.IsChecked == true;
            dr["CWS_WM2"] = this.checkBox_CWS_WM2.IsChecked == true;
            dr["CWS_WM3"] = this.checkBox_CWS_WM3.IsChecked == true;
            dr["CWS_WM4"] = this.checkBox_CWS_WM4.IsChecked == true;
            dr["CWS_WM5"] = this.checkBox_CWS_WM5.IsChecked == true;
            dr["CWS_WM6"] = this.checkBox_CWS_WM6.IsChecked == true;

            // The date editor's text is checked, so an empty editor stores DBNull; CWS_YEAR always
            // follows the start date's year and is DBNull with it.
            if (String.IsNullOrWhiteSpace(this.dateEdit_CWS_DATE_FROM.Text))
            {
                dr["CWS_DATE_FROM"] = DBNull.Value;
                dr["CWS_YEAR"] = DBNull.Value;
            }
            else
            {
                dr["CWS_DATE_FROM"] = this.dateEdit_CWS_DATE_FROM.DateTime.Date;
                dr["CWS_YEAR"] = this.dateEdit_CWS_DATE_FROM.DateTime.Year;
            }

            // The end date is optional in the same way, stored as the date part or DBNull.
            if (String.IsNullOrWhiteSpace(this.dateEdit_CWS_DATE_TO.Text))
            {
                dr["CWS_DATE_TO"] = DBNull.Value;
            }
            else
            {
                dr["CWS_DATE_TO"] = this.dateEdit_CWS_DATE_TO.DateTime.Date;
            }

            // Each time becomes a TimeSpan from hour and minute, or DBNull when no hour is chosen.
            dr["CWS_TIME_READY"] = fn_Get_TimeCombo(this.comboBox_CWS_TIME_READY_HH, this.comboBox_CWS_TIME_READY_MM);
            dr["CWS_TIME_FROM"] = fn_Get_TimeCombo(this.comboBox_CWS_TIME_FROM_HH, this.comboBox_CWS_TIME_FROM_MM);
            dr["CWS_TIME_TO"] = fn_Get_TimeCombo(this.comboBox_CWS_TIME_TO_HH, this.comboBox_CWS_TIME_TO_MM);

            dr["CWS_PLACE"] = this.textEdit_CWS_PLACE.Text.Trim();

            try
            {
                App.dbCmdHelper.fWorship_Sys_Update(dr);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("예배정보 저장에 실패하였습니다. 확인후 다시 시도하여 주세요 \n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 예배 삭제 - 사용중인 예배는 삭제하지 않는다.
        /// </summary>
        private bool mUser_Worship_Delete()
        {
            // In new mode, or for a row without CD_SEQ, there is nothing to delete.
            if (drWorship == null || String.IsNullOrWhiteSpace(drWorship["CD_SEQ"].ToString()))
            {
                System.Windows.MessageBox.Show("삭제할 예배를 선택하여 주세요.");
                return false;
            }

            int tmp_cd_seq = int.Parse(drWorship["CD_SEQ"].ToString());

            try
            {
                // Each row gives a label and a count of uses; every count above zero is listed,
                // for example "\n label : 1,234 건", and any entry blocks the delete.
                DataTable dtCount = App.dbCmdHelper.fWorship_Sys_Count(tmp_cd_seq);

                string tmp_str_used = "";
                foreach (DataRow dr in dtCount.Rows)
                {
                    if (long.Parse(dr["cnt"].ToString()) > 0)
                    {
                        tmp_str_used += String.Format("\n {0} : {1:#,##0} 건", dr["txt"], dr["cnt"]);
                    }
                }

                if (tmp_str_used != "")
                {
                    System.Windows.MessageBox.Show("사용중인 예배는 삭제할 수 없습니다.\n" + tmp_str_used, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return false;
                }

                // Cancel is the default button, so only an explicit OK goes on to delete.
                if (System.Windows.MessageBox.Show(String.Format("해당 예배를 삭제 하시겠습니까?\n {0}", drWorship["CD_TEXT"])
                    , "", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.Cancel) != System.Windows.MessageBoxResult.OK)
                {
                    return false;
                }

                App.dbCmdHelper.fWorship_Sys_Delete(tmp_cd_seq);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("삭제에 실폐하였습니다. 새로고침후 다시 시도하여 주세요.\n\n" + ex.Message, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        private void WorshipList_TableView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Focusing a row loads it into the form and switches to edit mode; a null focused row
            // leaves the form as it is.
            DataRowView dr = this.WorshipList_GridControl.GetFocusedRow() as DataRowView;

            if (dr == null)
            {
                return;
            }

            m_Data_Info_Init(dr.Row);
        }

        private void button_Worship_New_Click(object sender, RoutedEventArgs e)
        {
            m_Data_Regist_Init();
        }

        private void button_Worship_Save_Click(object sender, RoutedEventArgs e)
        {
            if (!mUser_Worship_InsertUpdate())
            {
                return;
            }

            // Reloads first so the grid shows the saved worship, then resets so the form no longer
            // holds the old row.
            mUser_Worship_Select();
            m_Data_Regist_Init();
            System.Windows.MessageBox.Show("예배정보가 저장되었습니다.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }

        private void button_Worship_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (!mUser_Worship_Delete())
            {
                return;
            }

            // Same order as save: reload the list, then go back to new mode so the deleted row is
            // not kept.
            mUser_Worship_Select();
            m_Data_Regist_Init();
            System.Windows.MessageBox.Show("삭제 되었습니다.", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
        }

        private void button_c_reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                mUser_Collection_Init();
                mUser_Worship_Select();
                m_Data_Regist_Init();
            }
            finally
            {
                // Re-enabled in finally so the page stays usable even when a step of the reload
                // throws.
                this.IsEnabled = true;
            }
        }
    }
}
