/*
 * Shows and edits one church member's detail page: it saves the member's photo, loads related
 * tables and handles the page's buttons for registering, updating, printing and managing the
 * family link. Most methods share the page's state, chiefly the current member row drParentChrist,
 * its key lgParentChrist, the mode pageActMode and the DataTables dtChristFamily,
 * dtChristLocalWorShip, dtChristAttend, dtChristOffering, dtChristDuty and dtChristGrade, which
 * the database helper App.dbCmdHelper fills, some of them through dsUcmsAdd.
 * mUser_Chrsit_Addon_Select is the central reload: it empties those six tables, then calls one
 * loader per table, each keyed by the member's CM_SEQ except the family list, which is keyed by
 * the family master key. Family changes, year pickers and refresh buttons end by calling these
 * loaders again, and mode changes go through ChristianDetail_Re_Init so the form is rebuilt for
 * view, modify or insert.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;



using DevExpress.Data;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors.Helpers;

using ChurchManager.ViewWindow.PrintTemplate;
using ChurchWebServiceOldLibary;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Animation;
using ChurchManager.Library;

namespace ChurchManager.ViewWindow.Pages
{
    /// <summary>
    /// ChristianDetailPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ChristianDetailPage : UserControl
    {
        #region <!-- 이미지 관련 메서드 정의 --> 

        /// <summary>
        /// Writes the photo from imageEdit_CM_PHOTO_ID to the database for the member in drChrist.
        /// A BitmapImage backed by a MemoryStream is resized to 145x130, encoded as JPEG and saved.
        /// A null source or one that is not a BitmapImage clears the editor and stores null. A
        /// BitmapImage whose StreamSource is not a MemoryStream returns without writing anything.
        /// </summary>
        void mUser_Christ_Image_Update(DataRow drChrist)
        {
            if (drChrist == null)
            {
                MessageBox.Show("입력할 항목이 없습니다.");
                return;
            }
            // A DBNull key turns into an empty string through ToString, so a row without CM_SEQ is
            // stopped here, before the unboxing cast below.
            if (string.IsNullOrWhiteSpace(drChrist["CM_SEQ"].ToString()))
            {
                MessageBox.Show("입력할 항목이 없습니다.");
                return;
            }

            // Unboxing to long only works when the column holds an Int64; any other numeric type
            // throws InvalidCastException, which this method does not catch.
            long CM_SEQ = (long)drChrist["CM_SEQ"];
            if (imageEdit_CM_PHOTO_ID.Source != null && imageEdit_CM_PHOTO_ID.Source is BitmapImage)
            {
                BitmapImage image = (BitmapImage)((ImageEdit)imageEdit_CM_PHOTO_ID).Source;
                // StreamSource is set only when the BitmapImage was built from a stream, so an
                // image loaded from a URI gives null here and takes the early return.
                System.IO.MemoryStream msSource = image.StreamSource as System.IO.MemoryStream;
                {

                    if (msSource == null)
                    {
                        msSource = null;
                        image = null;
                        return;
                    }

                    if (msSource.CanRead)
                    {
                        // The picture is decoded with System.Drawing so it can be redrawn at a
                        // fixed size.
                        System.Drawing.Image img = System.Drawing.Image.FromStream(msSource);

                        // 리사이즈
                        int width = 145;
                        int height = 130;
                        // The target size is fixed and the aspect ratio is not kept: a 290x390
                        // photo is scaled by 0.5 across and by a third down to fit 145x130.
                        System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(width, height);
                        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bmp))
                        using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
                        {
                            // The black fill goes first, so any transparent part of the source
                            // ends up black in the JPEG and not in the bitmap's default color.
                            gr.FillRectangle(sb, 0, 0, bmp.Width, bmp.Height);
                            gr.DrawImage(img, 0, 0, bmp.Width, bmp.Height);
                        }

                        // GDI+ images from FromStream need their stream for as long as they live,
                        // so img is disposed before the source stream is closed. By this point its
                        // pixels are already drawn into bmp.
                        img.Dispose();
                        msSource.Close();
                        msSource.Dispose();
                        msSource = null;

                        // From here on, img is the resized bitmap, so the JPEG below is 145x130
                        // and not the original size.
                        img = bmp;

                        System.IO.MemoryStream msNew = new System.IO.MemoryStream();
                        {

                            img.Save(msNew, System.Drawing.Imaging.ImageFormat.Jpeg);
                            try
                            {
                                // Save leaves the position at the end of the stream, so it is
                                // reset to 0 before the whole buffer is copied into aBytes.
                                byte[] aBytes = new byte[msNew.Length];
                                msNew.Position = 0;

                                msNew.Read(aBytes, 0, aBytes.Length);
                                msNew.Position = 0;
                                msNew.Flush();
                                msNew.Close();
                                msNew.Dispose();
                                msNew = null;
                                // Stores the JPEG bytes under CM_SEQ. A failure here or in the
                                // copy above is shown as a message and not rethrown.
                                App.dbCmdHelper.fChristMemberUpdate_Image(CM_SEQ, aBytes);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("이미지 등록에 실패하였습니다." + "\n\n" + "\n" + e.Message);
                            }
                            finally
                            {

                            }

                        }


                    }
                }
            }
            else
            {


                // Taken when the editor has no BitmapImage: the editor is emptied and null is
                // written, so the stored photo is removed.
                try
                {
                    imageEdit_CM_PHOTO_ID.Source = null;

                    ((ImageEdit)imageEdit_CM_PHOTO_ID).Clear();

                    App.dbCmdHelper.fChristMemberUpdate_Image(CM_SEQ, null);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("성도 이미지 삭제에 실패하였습니다." + "\n\n" + ex.Message);
                }
            }
        }

        #endregion

        /// <summary>
        ///  메서드 영역 --> Data Setting 
        /// </summary>
        void mUser_Chrsit_Addon_Select(DataRow argDrCurrentRow)
        {
            // All six tables are emptied before any check, so a null row or a member without keys
            // leaves the grids empty instead of showing the previous member's data.
            dtChristFamily.Clear();
            dtChristLocalWorShip.Clear();
            dtChristAttend.Clear();
            dtChristOffering.Clear();
            dtChristDuty.Clear();
            dtChristGrade.Clear();

            if (argDrCurrentRow == null) { return; }


            // The family list is keyed by the family master, not by the member's own CM_SEQ, so a
            // member with no master gets no family rows.
            if (!string.IsNullOrWhiteSpace(argDrCurrentRow["CM_FAMILY_MASTER_CM_SEQ"].ToString()))
            {
                mUser_Christ_Family_Select((long)argDrCurrentRow["CM_FAMILY_MASTER_CM_SEQ"]);
            }
            if (!string.IsNullOrWhiteSpace(argDrCurrentRow["CM_SEQ"].ToString()))
            {
                // The other five loaders use the member's own key. Each one reports its own
                // errors, so one failed query does not stop the ones after it.
                long argCmSeq = (long)argDrCurrentRow["CM_SEQ"];
                mUser_Christ_Attending_Select(argCmSeq);
                mUser_Christ_LocalWorShip_Select(argCmSeq);
                mUser_Christ_Offering_Select(argCmSeq);
                mUser_Christ_Duty_Select(argCmSeq);
                mUser_Christ_Grade_Select(argCmSeq);
            }
        }

        /// <summary>
        /// 가족관계 목록 불러오기 
        /// </summary>
        void mUser_Christ_Family_Select(long argFamilyMasterKey)
        {
            try
            {
                // familySerchKey is reused between calls, so its list is cleared to make this
                // master key the only family filter.
                familySerchKey.ar_CM_FAMILY.Clear();
                familySerchKey.ar_CM_FAMILY.Add(argFamilyMasterKey);


                // The filter travels in the last argument, and the results go into dsUcmsAdd.
                App.dbCmdHelper.fChristMemberSelect(dsUcmsAdd, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, familySerchKey);

                // 이미지 가져오기
                foreach (DataRowView vDr in (DataView)dtChristFamily.DefaultView)
                {
                    // Makes one photo query per family row: a family of five costs one list query
                    // plus five image queries. Convert.ToInt64 on an empty key throws
                    // FormatException, which ends the loop in the catch below.
                    vDr.Row["CM_ADD_BINARY"] = App.dbCmdHelper.fChristMemberSelect_Image(Convert.ToInt64(vDr.Row["CM_SEQ"].ToString()));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("가족관계 목록 불로오기가 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 심방내역 목록 불러오기 
        /// </summary>
        void mUser_Christ_LocalWorShip_Select(long argCmSeq)
        {
            // A year editor showing "0" or nothing stops the load with a message, and the table
            // stays empty.
            if (((TextEditBase)dateEdit_Add_LocalWarship_Year).Text == "0" || string.IsNullOrWhiteSpace(((TextEditBase)dateEdit_Add_LocalWarship_Year).Text))
            {
                MessageBox.Show("검색 년도가 잘못되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // The service takes its years as a list, and this page always sends a single year
            // string.
            ArrayList arYear = new ArrayList();

            if (string.IsNullOrWhiteSpace(((TextEditBase)dateEdit_Add_LocalWarship_Year).Text))
            {
                arYear.Add(DateTime.Now.Year.ToString());
            }
            else
            {
                // The year comes from the editor's DateTime value, not from parsing its Text.
                arYear.Add(dateEdit_Add_LocalWarship_Year.DateTime.Year.ToString());
            }

            try
            {
                ArrayList ar_CmSeq = new ArrayList();

                // The member key is also handed over as a string inside a list.
                ar_CmSeq.Add(argCmSeq.ToString());
                App.dbCmdHelper.mLocalWorShip_Select(dsUcmsAdd, ar_CmSeq, arYear);
            }
            catch (Exception ex)
            {
                MessageBox.Show("심방내역 불로오기가 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 출석내역 목록 불러오기 
        /// </summary>

        void mUser_Christ_Attending_Select(long argCmSeq)
        {
            // Same year check as the visitation loader: "0" or blank text shows a message and
            // skips the query.
            if (((TextEditBase)dateEdit_Add_Attendance_Year).Text == "0" || string.IsNullOrWhiteSpace(((TextEditBase)dateEdit_Add_Attendance_Year).Text))
            {
                MessageBox.Show("검색 년도가 잘못되었습니다.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            try
            {
                string strYear = null;
                if (string.IsNullOrWhiteSpace(((TextEditBase)dateEdit_Add_Attendance_Year).Text))
                {
                    strYear = DateTime.Now.Year.ToString();
                }
                else
                {
                    strYear = dateEdit_Add_Attendance_Year.DateTime.Year.ToString();
                }


                // Loads weekly attendance statistics for one member and one year, both passed as
                // strings.
                App.dbCmdHelper.mChrist_Attend_StatisticWeeks(dsUcmsAdd, argCmSeq.ToString(), strYear);
            }
            catch (Exception ex)
            {
                MessageBox.Show("출석내역 불로오기가 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// 헌금내역 목록 불러오기 
        /// </summary>
        void mUser_Christ_Offering_Select(long argCmSeq)
        {
            try
            {
                ArrayList ar_CmSeq = new ArrayList();


                ar_CmSeq.Add(argCmSeq.ToString());
                // When the year editor is blank, the current year is used; otherwise the year of
                // the editor's date is used.
                string strYear = string.IsNullOrWhiteSpace(((TextEditBase)dateEdit_Add_Offering_Year).Text) ? DateTime.Now.Year.ToString() : dateEdit_Add_Offering_Year.DateTime.Year.ToString();

                // The range is built as the first and last day of that year by appending "-01-01"
                // and "-12-31" to the year string, so one whole calendar year of records is
                // requested for this member.
                App.dbCmdHelper.mFinance_Import_Select(dsUcmsAdd, null, strYear + "-01-01", strYear + "-12-31", 733, ar_CmSeq, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("헌금내역 불로오기가 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }


        }





        #region <!-- 성도 가족으로 추가 --> 
        /// <summary>
        /// 성도 가족으로 추가
        /// </summary>
        bool mUser_Christ_Family_Add_Member(string argFamiliySeq, string argHolderCode, string argHolderName)
        {

            // Joins a member picked in ChristSearchWindow to the family keyed by argFamiliySeq,
            // passing argHolderCode and argHolderName to the service. Returns true only after the
            // database call succeeds; a cancelled search, missing keys, a member already in that
            // family or a failed call all return false.
            if (argFamiliySeq == null || string.IsNullOrWhiteSpace(argFamiliySeq.Trim()))
            {
                MessageBox.Show("가족으로 추가할 성도의 정보가 부족합니다.\n"
                              + " 성도의 고유 가족번호가 없습니다.", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }



            // arCmSeq is the channel back from the search window: after the dialog closes, index 0
            // is read as the chosen member's CM_SEQ and index 2 as that member's current family
            // key.
            ArrayList arCmSeq = new ArrayList();
            ChristSearchWindow new_Win_ChristSearch = new ChristSearchWindow(arCmSeq, SelectedChristMode.SimpleChristianData);
            new_Win_ChristSearch.Owner = Window.GetWindow(this);
            // The owner window is disabled while the search dialog is open and enabled again once
            // ShowDialog returns.
            new_Win_ChristSearch.Owner.IsEnabled = false;

            new_Win_ChristSearch.ShowActivated = true;

            new_Win_ChristSearch.ShowDialog();

            new_Win_ChristSearch.Owner.IsEnabled = true;


            // An empty list means nothing was picked, so the method returns false without a
            // message.
            if (arCmSeq.Count <= 0)
            {
                return false;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(arCmSeq[0].ToString()))
                {
                    MessageBox.Show("가족으로 추가할 성도의 정보가 부족합니다.\n"
                                      + " 성도의 고유번호SEQ가 없습니다. 고객센터로 문의하여 주세요", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }
            }

            // When the chosen member's family key already equals the target family, nothing is
            // written.
            if (argFamiliySeq == arCmSeq[2].ToString())
            {
                MessageBox.Show("이미 가족으로 추가된 성도입니다.", "", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            string str_CmSeqNew = arCmSeq[0].ToString();
            string str_CmSeqOld = null;
            // A blank family key at index 2 is sent as null, so a member without a family joins
            // with no old family.
            if (!string.IsNullOrWhiteSpace(arCmSeq[2].ToString()))
            {
                str_CmSeqOld = arCmSeq[2].ToString();
            }

            try
            {
                // Arguments in order: the joining member, that member's old family or null, the
                // target family, two nulls and the holder code and name.
                App.dbCmdHelper.fChristMember_FAMILY_ADD_UPDATE(str_CmSeqNew, str_CmSeqOld, argFamiliySeq, null, null,
                argHolderCode, argHolderName);
            }
            catch (Exception e)
            {
                MessageBox.Show("성도 합가에 실패하였습니다. 화면을 닫으신후 다시 시도하여 주세요." + "\n" + e.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return false;
            }

            return true;

        }

        #endregion



        #region <!-- 기타 공통 함수 -->
        /// <summary>
        /// 직급 데이터 획득
        /// </summary>
        void mUser_Christ_Duty_Select(long arg_CmSeq)
        {
            try
            {
                // The table is cleared inside this method as well, so a direct call still replaces
                // the duty rows instead of adding to them.
                dtChristDuty.Clear();
                App.dbCmdHelper.fChristDuty_Select(dtChristDuty, arg_CmSeq);
            }
            catch (Exception ex)
            {
                MessageBox.Show("직급내역 불러오기에 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }


        /// <summary>
        /// 직급 데이터 획득
        /// </summary>
        void mUser_Christ_Grade_Select(long arg_CmSeq)
        {
            try
            {
                // Same pattern as the duty loader, but it fills dtChristGrade through the grade
                // query.
                dtChristGrade.Clear();
                App.dbCmdHelper.fChristGrade_Select(dtChristGrade, arg_CmSeq);
            }
            catch (Exception ex)
            {
                MessageBox.Show("직급내역 불러오기에 실패하였습니다." + "\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        #endregion
        #region <!-- 컨트롤 이벤트 -->

        #region <!-- Close, Reflashing Button Event --> 
        // 닫기
        private void button_Default_Close_Click(object sender, RoutedEventArgs e)
        {
            // Hands closing to button_Close, with this page as the sender.
            button_Close(this, null);
        }
        // 새로고침
        private void button_Default_Reflash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The page is disabled during the reload, and finally enables it again even when
                // the reload throws.
                this.IsEnabled = false;
                //스레드 추가--2014.07.23
                Dispatcher.BeginInvoke(new ThreadStart(() => { return; }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

                // Running the init again with the current mode and parent row reloads the whole
                // page from the database.
                ChristianDetail_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist);
            }
            catch (Exception ex) { throw ex; }
            finally { this.IsEnabled = true; }

        }
        #endregion


        #region <!-- 기본 정보 --> 
        /// <summary>
        /// 등록 버튼
        /// </summary>

        private void button_Christ_Regist_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The insert runs first, and a false result stops here, so no follow-up action
                // runs.
                if (!mUsr_Insert_Christian()) return;

                // The free edition checks the member count after the insert has already been
                // saved. A count above 100, for example 101, shows the notice and returns, so the
                // CommandParameter action is skipped and the page stays open.
                if (App.ThisVersion == SystemVersion.CMS2FREE)
                {
                    int christ_Count = 0;
                    christ_Count = App.dbCmdHelper.mChrist_MaxCount();

                    if (christ_Count > 100)
                    {
                        var m = new WinEmbed.notice.Notice_FreeEnding_Info();
                        m.ShowDialog();

                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("성도 등록에 실퍠하였습니다." + "\n아래 메시지를 확인하여 주세요.\n\n" + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // The button's CommandParameter picks the follow-up action. "view", "modify", "new"
            // and "family" rebuild the page and return, while "close" and any other value reach
            // button_Close at the end.
            string m_argClick = ((Button)sender).CommandParameter.ToString(); // 파라미터 받아오기
            switch (m_argClick)
            {
                case "close":
                    //닫기(화면을 닫는다.)
                    break;
                case "view":

                    pageActMode = EmPageActMove.View;
                    ChristianDetail_Re_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist, null);
                    return;

                case "modify":

                    pageActMode = EmPageActMove.Mody;
                    ChristianDetail_Re_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist, null);

                    return;


                case "new":
                    pageActMode = EmPageActMove.Insert;
                    // "new" passes a null key and null row, so the page rebuilds as an empty
                    // insert form that keeps only the parent table.
                    ChristianDetail_Re_Init(pageActMode, null, dtParentChrist, null, null);

                    return;

                case "family":
                    pageActMode = EmPageActMove.Mody;
                    ChristianDetail_Re_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist, null);
                    // "family" first reopens the member in modify mode, then runs the family-add
                    // handler, which needs drParentChrist to be set.
                    button_Christ_FamilyAdd_Click(null, null);
                    return;

            }
            button_Close(this, null);
        }



        private void button_Christ_Update_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The update uses the current parent row, and a false result ends the handler
                // without rebuilding the page.
                if (!mUsr_Update_Christian(drParentChrist))
                {
                    return;
                }

                // The page is rebuilt after saving, so the display shows the stored values before
                // the close check.
                ChristianDetail_Re_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist, null);

                // Only "close" changes the flow (save, then close); every other parameter leaves
                // the page open.
                string CommandParameter = ((Button)sender).CommandParameter.ToString(); // 수정버튼 
                System.Diagnostics.Debug.Print("현제 파라미터 값 받아오기  " + CommandParameter);


                switch (CommandParameter)
                {
                    case "close":       //저장 과 동시에 닫기.

                        button_Close(null, null);

                        break;

                    default:
                        break;
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show("수정에 실패 하였습니다.\n\n" + ex.Message, "에러", MessageBoxButton.OK, MessageBoxImage.Hand);
            }



        }
        /// <summary>
        /// 가족추가 버튼
        /// </summary>

        private void button_Christ_FamilyAdd_Click(object sender, RoutedEventArgs e)
        {
            // The new member's family key is the current master key, or the member's own CM_SEQ
            // when none is set, which makes this member the head. The "as long?" cast gives null
            // for any non-long value, and the HasValue check below catches that.
            long? argFamilyKey;


            argFamilyKey = null;

            if (string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_FAMILY_MASTER_CM_SEQ"].ToString()))
            {
                argFamilyKey = ((DataRow)drParentChrist)["CM_SEQ"] as long?;
            }
            else
            {
                argFamilyKey = ((DataRow)drParentChrist)["CM_FAMILY_MASTER_CM_SEQ"] as long?;
            }

            if (!argFamilyKey.HasValue)
            {
                MessageBox.Show("가족추가가 불가능합니다.  화면을 닫으신후 다시 시도하여 주세요.", "[E3050]", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }


            // The current member's code, phone, zone code, postal parts and three address lines
            // are copied into the str_christFamily_* fields before the rebuild below replaces the
            // form.
            str_christFamily_Code = ((TextEdit)textEdit_CM_CODE).Text;
            str_christFamily_Tel = textBox_CM_TEL_NO.Text;
            str_christFamily_ZonecodeHome = ((TextEdit)textEdit_CM_ZoneCode).Text;
            str_christFamily_Zip1Home = ((TextEdit)textEdit_CM_POST_NO_F).Text;
            str_christFamily_Zip2Home = ((TextEdit)textEdit_CM_POST_NO_L).Text;
            str_christFamily_Addr1Home = textBox_CM_ADDRESS.Text;
            str_christFamily_Addr2Home = textBox_CM_STREET.Text;
            str_christFamily_Addr3Home = textBox_CM_ADDRESS_Bunji.Text;



            // Switches to insert mode and passes the family key, so the next member saved is
            // linked to this household.
            pageActMode = EmPageActMove.Insert;
            ChristianDetail_Re_Init(pageActMode, lgParentChrist, dtParentChrist, drParentChrist, argFamilyKey);


        }


        /// <summary>
        /// 성도 삭제 버튼
        /// </summary>

        private void button_Christ_Delete_Click(object sender, RoutedEventArgs e)
        {
            mUsr_Delete_Christian();
        }
        private void christFamilyList_TableView_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e)
        {

        }


        #region <!-- 우편번호 팝업 --> 
        /// <summary>
        /// 우편번호 찾기 버튼 
        /// </summary>
        private void button_Christ_Address_Search_Click(object sender, RoutedEventArgs e)
        {
            // The helper is passed by ref to the popup, which fills its fields. isEmpty is read
            // after the dialog to tell whether an address was chosen.
            ScriptingHelper_DaumPost_Address scriptingHelper = new ScriptingHelper_DaumPost_Address();


            var getWindows = new PopZipCodeSearch(ref scriptingHelper);
            getWindows.Owner = Window.GetWindow(this);
            // The owner stays disabled while the popup is open, and finally enables it again even
            // if ShowDialog throws.
            getWindows.Owner.IsEnabled = false;

            try
            {
                getWindows.ShowActivated = true;
                getWindows.ShowDialog();
            }
            catch (Exception ex)
            {
                throw ex;

            }
            finally
            {
                getWindows.Owner.IsEnabled = true;
            }

            // Only a filled helper overwrites the zone code, the two postal parts, the road
            // address and the jibunAddress field. textBox_CM_STREET is never overwritten, and it
            // gets focus afterwards so the user can type the rest of the address.
            if (scriptingHelper != null && scriptingHelper.isEmpty == false)
            {
                ((TextEdit)textEdit_CM_ZoneCode).Text = scriptingHelper.zonecode;
                ((TextEdit)textEdit_CM_POST_NO_F).Text = scriptingHelper.postcode1;
                ((TextEdit)textEdit_CM_POST_NO_L).Text = scriptingHelper.postcode2;
                textBox_CM_ADDRESS.Text = scriptingHelper.fullRoadAddr;
                textBox_CM_ADDRESS_Bunji.Text = scriptingHelper.jibunAddress;
            }

            textBox_CM_STREET.Focus();
        }

        #endregion


        #endregion



        #region <!-- 이메일 설정 -->

        /// <summary>
        /// Index 0 (or -1 for no selection) shows the free-text domain box and narrows the combo to
        /// 75, so 80 plus 75 fills the same 155 that the combo takes alone when a listed domain
        /// (index above 0) is picked and the box is hidden.
        /// </summary>
        private void comboBox_CM_EMAIL_Domain_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (((ComboBoxEdit)comboBoxEdit_CM_EMAIL_Domain).SelectedIndex > 0)
            {
                textBox_CM_EMAIL_Domain.Width = 80;
                ((ComboBoxEdit)comboBoxEdit_CM_EMAIL_Domain).Width = 155;

                if (textBox_CM_EMAIL_Domain.Visibility == System.Windows.Visibility.Visible)
                {
                    textBox_CM_EMAIL_Domain.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else
            {

                textBox_CM_EMAIL_Domain.Width = 80;
                ((ComboBoxEdit)comboBoxEdit_CM_EMAIL_Domain).Width = 75;
                if (textBox_CM_EMAIL_Domain.Visibility != System.Windows.Visibility.Visible)
                {
                    textBox_CM_EMAIL_Domain.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        #endregion

        #region <!-- 각종 출력 프린트 버튼 이벤트 -->

        /// <summary>
        /// Each print button is told apart by its Name, and App.appDateTimeNowInit is stamped first
        /// so the certificate uses this moment as its issue date.
        /// </summary>
        private void button_Print_Click(object sender, RoutedEventArgs e)
        {
            App.appDateTimeNowInit = DateTime.Now;
            switch (((Button)sender).Name)
            {
                case "button_Print_Baptism":
                    #region <!-- 성도 수료증 -->
                    PopPrint_Certificate_Baptism popBaptity = new PopPrint_Certificate_Baptism();
                    if (drParentChrist != null)
                    {
                        popBaptity.textBlock_Number.Text = drParentChrist["CM_CODE"].ToString();
                        // Each field is checked for null, DBNull and blank text, so missing data
                        // leaves the template's own text in place.
                        if (drParentChrist["CM_NAME"] != null && drParentChrist["CM_NAME"] != DBNull.Value && !string.IsNullOrWhiteSpace(drParentChrist["CM_NAME"].ToString()))
                        {
                            popBaptity.textBlock_Name.Text = drParentChrist["CM_NAME"].ToString();
                        }
                        if (drParentChrist["CM_BIRTHDAY"] != null && drParentChrist["CM_BIRTHDAY"] != DBNull.Value && !string.IsNullOrWhiteSpace(drParentChrist["CM_BIRTHDAY"].ToString()))
                        {
                            // The birthday text is split on '-', so a yyyy-MM-dd value fills year,
                            // month and day. A shorter string fills fewer boxes, and one with no
                            // dash puts the whole text in the year box.
                            string[] birthDay = drParentChrist["CM_BIRTHDAY"].ToString().Split(new char[] { '-' });

                            if (birthDay.Length >= 1) { popBaptity.textBlock_Birth_Year.Text = birthDay[0].ToString(); }
                            if (birthDay.Length >= 2) { popBaptity.textBlock_Birth_Month.Text = birthDay[1].ToString(); }
                            if (birthDay.Length >= 3) { popBaptity.textBlock_Birth_Day.Text = birthDay[2].ToString(); }
                        }

                        if (drParentChrist["CM_GRADE_DATE"] != null && drParentChrist["CM_GRADE_DATE"] != DBNull.Value && !string.IsNullOrWhiteSpace(drParentChrist["CM_GRADE_DATE"].ToString()))
                        {
                            // The cast needs the column to hold a DateTime. Year, month and day
                            // are written as plain numbers without leading zeros.
                            popBaptity.textBlock_Grade_Year.Text = ((DateTime)drParentChrist["CM_GRADE_DATE"]).Year.ToString();
                            popBaptity.textBlock_Grade_Month.Text = ((DateTime)drParentChrist["CM_GRADE_DATE"]).Month.ToString();
                            popBaptity.textBlock_Grade_Day.Text = ((DateTime)drParentChrist["CM_GRADE_DATE"]).Day.ToString();
                        }

                        popBaptity.textBlock_Out_Year.Text = App.appDateTimeNowInit.Year.ToString();
                        popBaptity.textBlock_Out_Month.Text = App.appDateTimeNowInit.Month.ToString();
                        popBaptity.textBlock_Out_Day.Text = App.appDateTimeNowInit.Day.ToString();


                        if (drParentChrist["CM_GRADE_CHRIST"] != null && drParentChrist["CM_GRADE_CHRIST"] != DBNull.Value && !string.IsNullOrWhiteSpace(drParentChrist["CM_GRADE_CHRIST"].ToString()))
                        {
                            // Every occurrence of the literal shown is removed from the stored
                            // text before it goes into the pastor box.
                            popBaptity.textBlock_Out_Pastor.Text = drParentChrist["CM_GRADE_CHRIST"].ToString().Replace("교회", "");
                        }

                        if (drParentChrist["CM_GRADE_CHURCH"] != null && drParentChrist["CM_GRADE_CHURCH"] != DBNull.Value && !string.IsNullOrWhiteSpace(drParentChrist["CM_GRADE_CHURCH"].ToString()))
                        {
                            popBaptity.textBlock_Out_Church.Text = drParentChrist["CM_GRADE_CHURCH"].ToString();
                        }
                    }
                    // The page is disabled while the certificate dialog is open; the other two
                    // dialogs below are opened without this.
                    this.IsEnabled = false;

                    popBaptity.ShowDialog();

                    this.IsEnabled = true;

                    #endregion
                    break;

                case "button_Print_Offering":
                    #region <!-- 기부금 영수증 -->


                    long printCmSeq = 0;
                    // TryParse guards the key, so a blank or non-numeric CM_SEQ opens no dialog
                    // and shows no message.
                    if (long.TryParse(drParentChrist["CM_SEQ"].ToString(), out printCmSeq))
                    {
                        PopChristian_OfferingCertificate_Print pop_ChristianOfferingCertificate = new PopChristian_OfferingCertificate_Print(printCmSeq);
                        pop_ChristianOfferingCertificate.ShowDialog();
                    }
                    break;
                    #endregion

                case "button_Print_ChristInfo":
                    #region <!-- 성도 정보 --> 

                    long printCmSeq1 = 0;
                    if (long.TryParse(drParentChrist["CM_SEQ"].ToString(), out printCmSeq1))
                    {
                        PopChristianPrint pop_ChristianInfo_Print = new PopChristianPrint(printCmSeq1);
                        pop_ChristianInfo_Print.ShowDialog();
                    }
                    break;

                    #endregion

            }
        }

        #endregion

        #region <!-- 가족 기능 -->

        private void button_Add_Family_Click(object sender, RoutedEventArgs e)
        {
            // A family can only be built around a stored member, so a missing CM_SEQ stops the
            // handler with a message.
            if (((DataRow)drParentChrist)["CM_SEQ"] == null || ((DataRow)drParentChrist)["CM_SEQ"] == DBNull.Value
                || string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_SEQ"].ToString()))
            {

                MessageBox.Show("가족을 등록할수 없는 성도입니다. \n\n성도 고유 SEQ가 없습니다. 고객센터에 문의하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            string CM_SEQ = ((DataRow)drParentChrist)["CM_SEQ"].ToString();
            string strFaminySeq;
            // Same rule as the family-add button: the family key is the master key, or this
            // member's own key when none is set.
            if (string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_FAMILY_MASTER_CM_SEQ"].ToString()))
            {
                strFaminySeq = CM_SEQ;
            }
            else
            {
                strFaminySeq = ((DataRow)drParentChrist)["CM_FAMILY_MASTER_CM_SEQ"].ToString();
            }

            // 기존 관계
            string cmHoldCode = null;
            // The member's current holder code and name are sent as null when they are missing or
            // blank.
            if (((DataRow)drParentChrist)["CM_CHRIST_HOLD_CODE"] != null && ((DataRow)drParentChrist)["CM_CHRIST_HOLD_CODE"] != DBNull.Value
            && !string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_CHRIST_HOLD_CODE"].ToString()))
            {
                cmHoldCode = ((DataRow)drParentChrist)["CM_CHRIST_HOLD_CODE"].ToString();
            }

            string cmHoldName = null;
            if (((DataRow)drParentChrist)["CM_CHRIST_HOLD_NAME"] != null && ((DataRow)drParentChrist)["CM_CHRIST_HOLD_NAME"] != DBNull.Value
            && !string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_CHRIST_HOLD_NAME"].ToString()))
            {
                cmHoldName = ((DataRow)drParentChrist)["CM_CHRIST_HOLD_NAME"].ToString();
            }

            // The join result is not checked; the tables are reloaded either way so the grids
            // match the database.
            mUser_Christ_Family_Add_Member(strFaminySeq, cmHoldCode, cmHoldName);
            mUser_Chrsit_Addon_Select(drParentChrist);
        }

        private void button_Del_Family_Click(object sender, RoutedEventArgs e)
        {
            // 실행 하시겠습니까 ?([예] 분가처리, [아니오] 취소) 
            MessageBoxResult result = MessageBox.Show("가족에서 제외 하시겠습니까? ", "[가족분가]", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
            // No is the default button, and only an explicit No ends the handler before the split.
            if (result == MessageBoxResult.No)
            {
                return;
            }

            string CM_SEQ = ((DataRow)drParentChrist)["CM_SEQ"].ToString();
            // The key is trimmed and single quotes are removed before it is sent to the split
            // call.
            CM_SEQ = CM_SEQ.Trim().Replace("'", "");


            // 해산
            string cmHoldCodeOut = "";
            // The hold code for leaving a family is the CD_SEQ of the dtCode row whose CD_CODE is
            // 'FA0101'. When no such row exists, an empty string is sent.
            DataRow[] drFindOut = dtCode.Select("CD_CODE = 'FA0101'", "", DataViewRowState.CurrentRows);
            if (drFindOut != null && drFindOut.Length > 0)
            {
                cmHoldCodeOut = drFindOut[0]["CD_SEQ"].ToString();
                string strCmHoldOut = drFindOut[0]["CD_TEXT"].ToString();
            }

            try
            {


                // The loaded family table and the member key are passed together, so the service
                // can see which household the member is leaving.
                App.dbCmdHelper.fChristMember_FAMILY_OUT_UPDATE(dtChristFamily, CM_SEQ, cmHoldCodeOut, null);

            }
            catch (Exception ex)
            {
                MessageBox.Show("가족 분가중 에러가 발생하였습니다." + ex.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }






            // CM_FAMILY_MASTER_CM_SEQ 값 갱신해주기.
            DataRow drChrist = dtChrist.NewRow();

            //1. Member 에서 정보 획득 
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, lgParentChrist, drChrist, null);
            // After the split, the member is read again by lgParentChrist into a detached row from
            // dtChrist, to learn the family master now stored. Both the drParentChrist column and
            // christFamilyKey are then updated, null or DBNull when the member no longer has a
            // master.
            if (drChrist["CM_FAMILY_MASTER_CM_SEQ"] == null || drChrist["CM_FAMILY_MASTER_CM_SEQ"] == DBNull.Value
                || string.IsNullOrWhiteSpace(drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString()))
            {
                // Null 을 집어 넣어 주세요.
                christFamilyKey = null;
                drParentChrist["CM_FAMILY_MASTER_CM_SEQ"] = DBNull.Value;
            }
            else
            {
                // 데이터 입력 
                drParentChrist["CM_FAMILY_MASTER_CM_SEQ"] = drChrist["CM_FAMILY_MASTER_CM_SEQ"];
                christFamilyKey = long.Parse(drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString());
            }

            // The reload runs with the updated master key, so the family grid now shows the new
            // household, or none.
            mUser_Chrsit_Addon_Select(drParentChrist);

        }
        #endregion

        #region <!-- Dev Date Picker --> 

        #region <!-- 심방내역 -->
        /// <summary>
        /// A year change reloads only the visitation table for the current member. Without a loaded
        /// member nothing happens.
        /// </summary>
        private void dateEdit_AddonInfo_Year_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (drParentChrist == null)
            {
                return;
            }


            dtChristLocalWorShip.Clear();


            if (((DataRow)drParentChrist)["CM_SEQ"] != null && ((DataRow)drParentChrist)["CM_SEQ"] != DBNull.Value
                && !string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_SEQ"].ToString()))
            {
                // The key text is trimmed and stripped of quotes before long.Parse, which throws
                // on anything non-numeric that gets past the blank check.
                mUser_Christ_LocalWorShip_Select(long.Parse(((DataRow)drParentChrist)["CM_SEQ"].ToString().Trim().Replace("'", "")));
            }

        }
        private void dateEdit_BtnInfo_Reflash_LocalWarship_Year_Click(object sender, RoutedEventArgs e)
        {
            // Resets the visitation year editor to today, written as text in the current culture's
            // short date pattern.
            App.appDateTimeNowInit = DateTime.Now;
            ((TextEdit)dateEdit_Add_LocalWarship_Year).Text = App.appDateTimeNowInit.ToShortDateString();
        }
        #endregion

        #region <!-- 출석내역 -->

        /// <summary>
        /// Same as the visitation handler, but it clears and reloads only the attendance table.
        /// </summary>
        private void dateEdit_Add_Attendance_Year_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (drParentChrist == null)
            {
                return;
            }


            dtChristAttend.Clear();


            if (((DataRow)drParentChrist)["CM_SEQ"] != null && ((DataRow)drParentChrist)["CM_SEQ"] != DBNull.Value
                && !string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_SEQ"].ToString()))
            {
                mUser_Christ_Attending_Select(long.Parse(((DataRow)drParentChrist)["CM_SEQ"].ToString().Trim().Replace("'", "")));
            }
        }

        /// <summary>
        /// Resets the attendance year editor to today, written as a short date string.
        /// </summary>
        private void dateEdit_BtnInfo_Reflash_Attendance_Year_Click(object sender, RoutedEventArgs e)
        {
            App.appDateTimeNowInit = DateTime.Now;
            ((TextEdit)dateEdit_Add_Attendance_Year).Text = App.appDateTimeNowInit.ToShortDateString();
        }
        #endregion

        #region <!-- 헌금내역 -->  

        /// <summary>
        /// Also used as the offering year's change handler, so both a year edit and this button
        /// clear dtChristOffering and query again.
        /// </summary>
        private void dateEdit_BtnInfo_Reflash_Offering_Year_Click(object sender, RoutedEventArgs e)
        {
            if (drParentChrist == null) return;
            dtChristOffering.Clear();


            if (((DataRow)drParentChrist)["CM_SEQ"] != null && ((DataRow)drParentChrist)["CM_SEQ"] != DBNull.Value
                && !string.IsNullOrWhiteSpace(((DataRow)drParentChrist)["CM_SEQ"].ToString()))
            {
                mUser_Christ_Offering_Select(long.Parse(((DataRow)drParentChrist)["CM_SEQ"].ToString().Trim().Replace("'", "")));
            }
        }


        private void dateEdit_Add_Offering_Year_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // A change to the offering year reuses the refresh handler, so both paths share the
            // same null check and reload.
            dateEdit_BtnInfo_Reflash_Offering_Year_Click(sender, e);
        }
        #endregion

        #endregion
        #endregion


    }


}
