/*
 * Lets the user view and change the currency decimal-point setting stored in the code table under
 * "FCPOINT". When the window initializes, it reads the stored CD_TEXT and picks the matching combo
 * box entry. The confirm button writes the combo box text back through App.dbCmdHelper. Only when
 * at least one row changes does it update App._CurrencyPoint. The close button just closes the
 * window.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ChurchManager.ViewWindow
{
    /// <summary>
    /// PopSystemMonetaryUnit.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopSystemMonetaryUnit : DevExpress.Xpf.Core.DXWindow
    {

        /// <summary>
        /// 생성자
        /// </summary>
        public PopSystemMonetaryUnit()
        {
            //초기화
            InitializeComponent();
        }

        /// <summary>
        /// 창 로딩함수
        /// </summary>
        /// <param name="sender">대상객체</param>
        /// <param name="e">인자</param>
        private void DxMainWindow_Initialized(object sender, EventArgs e)
        {
            mUser_Window_Initialzed_Event();
        }

        /// <summary>
        /// mUser 창 로딩 이벤트 함수
        /// </summary>
        public void mUser_Window_Initialzed_Event()
        {
            // "0" is the fallback when the query returns no rows, so the combo box then starts on
            // index 0.
            string strAll = "0";

            ChurchManager.Library.DsUCMS.CODE_DEFINEDataTable dsCode = new Library.DsUCMS.CODE_DEFINEDataTable();

            dsCode.Clear();
            App.dbCmdHelper.mCodeDefine_Select(dsCode, null, "FCPOINT", null, null);

            if (dsCode != null && dsCode.Rows.Count > 0)
            {
                // Only the first returned row is read, even if the query yields several.
                strAll = dsCode.Rows[0]["CD_TEXT"].ToString();
            }
            
            // For example, stored "0.00" selects index 1, while "0" or any unrecognised text
            // selects index 0.
            switch (strAll)
            {
                case "0":
                    this.comboBoxEdit_SetPoint.SelectedIndex = 0;
                    break;
                case "0.00":
                    this.comboBoxEdit_SetPoint.SelectedIndex = 1;
                    break;
                default:
                    this.comboBoxEdit_SetPoint.SelectedIndex = 0;
                    break;

            }
        }

        /// <summary>
        /// 확인버튼 클릭
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void button_Default_MonetaryUnit_Update_Click(object sender, RoutedEventArgs e)
        {
            string strCurrencyValue = this.comboBoxEdit_SetPoint.Text.Trim();

            // Empty or whitespace-only text means nothing is selected, so the method warns and
            // stops before touching the database.
            if (string.IsNullOrWhiteSpace(strCurrencyValue))
            {
                MessageBox.Show("변경할 화폐 소수점단위를 선택하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            try
            {
                int nRowCount = App.dbCmdHelper.mCodeDefine_Update("FCPOINT", null, strCurrencyValue);
                
                // An update that affects no rows is raised as an exception so it ends in the same
                // failure message as a database error.
                if (nRowCount < 1)
                {
                    throw new Exception("값이 변경되지 않았습니다.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("화폐 소수점 단위 변경에 실패하였습니다. 관리자에 문의하여 주세요." + "\n" + "\n" + "내용:" + ex.Message);
                return;
            }
            // The app-wide value changes only after a successful update, and already open screens
            // keep the old format until restarted.
            App._CurrencyPoint = strCurrencyValue;
            MessageBox.Show("화폐단위은 화면 재시작이 필요합니다.");
        }

        /// <summary>
        /// 닫기버튼 클릭
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
