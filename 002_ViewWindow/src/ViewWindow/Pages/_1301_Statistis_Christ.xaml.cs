/*
 * A WPF user control that shows member statistics as bar charts, summary lists and total counts.
 * It binds five named tables from a chart dataset to three bar series and two list boxes through
 * their default views, then fills those tables and the other named tables through App.dbCmdHelper.
 * The total text blocks are written from the first rows of the filled tables. The chart buttons
 * only change the title and which series is visible, while the refresh buttons rebuild the dataset
 * and query again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using ChurchManager.Library;

using FirebirdSql.Data.FirebirdClient;
using System.Threading;


namespace ChurchManager.ViewWindow.Pages
{
    public partial class _1301_Statistis_Christ : UserControl
    {
        DsUCMS dsUcmsCode = null;
        DsChartControl dsChartData = null;

        /// <summary>
        /// The series and list boxes hold these tables' DefaultView, so clearing and refilling a
        /// table updates its display without rebinding.
        /// </summary>
        DataTable dtChart_All = null;
        DataTable dtChart_AllAge = null;
        DataTable dtChart_AllGender = null;
        DataTable dtChart_Duty = null;
        DataTable dtChart_Gender1 = null;
        DataTable dtChart_Gender2 = null;

        #region ▶ [생성자]
        public _1301_Statistis_Christ()
        {
            InitializeComponent();
            this.InitializeComponent();

            fUserInitControl();
        }

        /// <summary>
        /// Each call builds a new DsChartControl and rebinds every display to its tables before
        /// querying, so a refresh shows the new tables and not the ones from the previous call.
        /// </summary>
        private void fUserInitControl()
        {
            dsUcmsCode = new DsUCMS();
            dsChartData = new DsChartControl();

            dtChart_All = dsChartData.Tables["Christ_Member_AllCount"];

            dtChart_AllAge = dsChartData.Tables["Christ_Gender_Acount1"];
            dtChart_AllGender = dsChartData.Tables["Christ_Gender_Acount2"];
            dtChart_Duty = dsChartData.Tables["Christ_Duty_Account"];

            dtChart_Gender1 = dsChartData.Tables["Christ_Gender_Acount3"];
            dtChart_Gender2 = dsChartData.Tables["Christ_Gender_Acount4"];
            
            // 차트 시리즈 및 요약 List Box 데이타 연결
            this.bar2DSeries2D_1.DataSource = dtChart_Gender1.DefaultView;
            this.bar2DSeries2D_2.DataSource = dtChart_Gender2.DefaultView;
            this.bar2DSeries2D_3.DataSource = dtChart_Duty.DefaultView;
                        
            // dtChart_Duty feeds both the third bar series and the account summary list, so one
            // query fills two displays.
            listBox_AgeSummary.ItemsSource = dtChart_AllAge.DefaultView;
            listBox_AccoutSummary.ItemsSource = dtChart_Duty.DefaultView;


            // All series start hidden; mUser_Summary_Select then shows the duty series as the
            // default view.
            this.bar2DSeries2D_1.Visible = false;
            this.bar2DSeries2D_2.Visible = false;
            this.bar2DSeries2D_3.Visible = false;

            mUser_Summary_Select();
        }

        /// <summary>
        /// DB 에서 직분 별로 성도 리스트 가져옴
        /// </summary>
        private void mUser_Summary_Select()
        {
            this.xChartTitle.Content = "성도 직분별 통계";

            this.bar2DSeries2D_1.Visible = false;
            this.bar2DSeries2D_2.Visible = false;
            this.bar2DSeries2D_3.Visible = true;


            // 기본 차트 데이타 초기화
            dtChart_All.Clear();
            // Each table is cleared before it is filled so that rows from a previous call do not
            // remain.
            App.dbCmdHelper.mChrist_Get_AllMember(dtChart_All);

            // 성도 구분 별 전체 인원 수
            dtChart_AllGender.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllGender(dtChart_AllGender);

            // 성도 구분 별 연령별 차트 내용
            dtChart_AllAge.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAge(dtChart_AllAge); 

            // 성도 구분 별 연령, 성별 차트 내용
            dtChart_Gender1.Clear();
            // The same query runs twice, differing only in the gender argument ("남성" male, "여성"
            // female), giving one table per bar series.
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(dtChart_Gender1, "남성");

            dtChart_Gender2.Clear();
            App.dbCmdHelper.mChrist_Gender_Get_AllAgeGender(dtChart_Gender2, "여성");

            // 성도 구분 별 직분별 차트 내용
            dtChart_Duty.Clear();
            // Unlike the gender queries, this passes null as the second argument.
            App.dbCmdHelper.mChrist_Gender_Get_AllDuty(dtChart_Duty, null);



            // 전체 성도수
            if (dtChart_All.Rows.Count > 0)
            {
                // The "#,0" format groups thousands and always prints at least one digit, so 12345
                // becomes "12,345" and 0 becomes "0".
                this.textBlock_Total_Christian.Text = string.Format("{0:#,0}", dtChart_All.Rows[0]["TOT_COUNT"]);
            }
            else
            {
                this.textBlock_Total_Christian.Text = "0";
            }

            // 성별 전체 성도수
            if (dtChart_AllGender.Rows.Count > 1)
            {
                // This needs at least two rows; with only one row both totals show "0". Row 0 goes
                // to the first block and row 1 to the second, so the display order follows the
                // query's row order.
                this.textBlock_Total_Gender_1.Text = string.Format("{0:#,0}", dtChart_AllGender.Rows[0]["TOT_COUNT"]);
                this.textBlock_Total_Gender_2.Text = string.Format("{0:#,0}", dtChart_AllGender.Rows[1]["TOT_COUNT"]);
            }
            else
            {
                this.textBlock_Total_Gender_1.Text = "0";
                this.textBlock_Total_Gender_2.Text = "0";
            }

        }

        private void button_Search_Year_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            mUser_Summary_Select();
        }

        private void button_ShowChart_Age(object sender, System.Windows.RoutedEventArgs e)
        {
            // This only changes which series are visible and queries nothing, so the gender series
            // show the data loaded by the last refresh.
            this.xChartTitle.Content = "성도 성별,연령별 통계";

            this.bar2DSeries2D_1.Visible = true;
            this.bar2DSeries2D_2.Visible = true;
            this.bar2DSeries2D_3.Visible = false;

        }

        private void button_ShowChart_Duty(object sender, System.Windows.RoutedEventArgs e)
        {
            this.xChartTitle.Content = "성도 직분별 통계";

            this.bar2DSeries2D_1.Visible = false;
            this.bar2DSeries2D_2.Visible = false;
            this.bar2DSeries2D_3.Visible = true;

        }

        private void button_Default_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void button_Reflash_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            fUserInitControl();
        }

        #endregion

        private void button_c_reflash_Click(object sender , System.Windows.RoutedEventArgs e) {
            try {
                // The control stays disabled while fUserInitControl runs, and the finally block
                // enables it again even if an exception is rethrown.
                this.IsEnabled = false;
                this.Dispatcher.BeginInvoke(new ThreadStart(() => {
                    return;

                }) , System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                fUserInitControl();
            } catch(System.Exception error) {
                throw error;
            } finally {
                this.IsEnabled = true;
            }

        }
    }
}
