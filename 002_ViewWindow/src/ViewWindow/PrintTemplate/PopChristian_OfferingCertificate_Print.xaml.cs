/*
 * Builds a yearly donation receipt for one member from a Word template shown in a rich-edit
 * control, then lets the user print it or save it as PDF or DOC. The constructor runs
 * m_Initialize, which loads church, manager and stamp-image data, resets the form, reads the
 * member and their family, sums their offerings for the chosen year, and fills the template.
 * RichText_FileLoad always reloads the template from disk and replaces bracketed placeholders with
 * the current text box values. Because of this, any change from the buttons (new year, new stamp
 * image) is applied by rebuilding the whole document. The buttons disable the window while they
 * work and enable it again on every exit path.
 */
namespace ChurchManager.ViewWindow.PrintTemplate {
    using DevExpress.Xpf.RichEdit;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PopChristian_OfferingCertificate_Print : DevExpress.Xpf.Core.DXWindow {
        
        /// <summary>
        /// Sequence of the member the receipt is for; amounts for this member are summed separately
        /// from the rest of the family.
        /// </summary>
        private long gl_CmSeq;
        
        /// <summary>
        /// Starts equal to gl_CmSeq and is replaced by CM_FAMILY_MASTER_CM_SEQ when the member row
        /// has one, so family lookup is keyed by the family head.
        /// </summary>
        private long gl_FamilySeq;
        
        private ChurchManager.Library.DsUCMS dsUcmsAdd;
        
        /// <summary>
        /// Detached row filled with the single member's columns (name, address, family head) by
        /// get_Donate_UseInfo.
        /// </summary>
        private System.Data.DataRow gl_drChrist;
        
        /// <summary>
        /// Same DataTable object as dsUcmsAdd's CHRIST_MEMBER table, so loading that dataset fills
        /// this table as well. get_Donate_Amount walks it to collect the other family members.
        /// </summary>
        private System.Data.DataTable gl_dtFamily;
        
        /// <summary>
        /// Offering sum for gl_CmSeq alone in the selected year; 0 until get_Donate_Amount runs.
        /// </summary>
        private decimal amount_Christ;
        
        /// <summary>
        /// Offering sum for the other family members, excluding gl_CmSeq. It stays 0 when the
        /// family has no other rows.
        /// </summary>
        private decimal amount_Family;
        
        private ChurchManager.Library.App_Member_CropInfo cropInfo;
        
        private ChurchManager.Library.App_Member_ManagerInfo managerInfo;
        
        /// <summary>
        /// Holds the stored stamp/sign image. RichText_Add_Sign copies it out when no file path is
        /// given, and button_ReViewDocument replaces it.
        /// </summary>
        private ChurchManager.Library.App_SignImage signImage;

        public PopChristian_OfferingCertificate_Print(long arg_CmSeq) {
            // Controls must exist before m_Initialize, because every step after it writes to text
            // boxes, date edits or the rich-edit control.
            this.InitializeComponent();
            this.gl_CmSeq = arg_CmSeq;
            // Defaults the family key to the member; a member with no family head is treated as
            // their own family.
            this.gl_FamilySeq = this.gl_CmSeq;
            dsUcmsAdd = new Library.DsUCMS();
            this.gl_drChrist = dsUcmsAdd.Tables["CHRIST_MEMBER"].NewRow();
            // Holding the table, not a copy, lets later dataset loads into dsUcmsAdd show up in
            // gl_dtFamily.
            this.gl_dtFamily = dsUcmsAdd.Tables["CHRIST_MEMBER"];
            this.m_Initialize();
        }

        /// <summary>
        /// Order matters: the clear step sets the year that get_Donate_Amount reads,
        /// get_Donate_UseInfo fills gl_dtFamily before amounts are summed, and RichText_FileLoad
        /// runs last because it copies the text box values into the document.
        /// </summary>
        private void m_Initialize() {
            // The null checks reuse objects that already exist, so repeated calls only refresh
            // their data.
            if (this.cropInfo == null) {
                this.cropInfo = new Library.App_Member_CropInfo();
            }
            if (this.managerInfo == null) {
                this.managerInfo = new Library.App_Member_ManagerInfo();
            }
            // Fills cropInfo with the church name, number and address later copied into the o_
            // placeholders.
            App.dbCmdHelper.mCustomer_Info_Select(cropInfo, managerInfo);

            if (this.signImage == null) {
                this.signImage = new Library.App_SignImage(App.dbCmdHelper);
            }
            // Loads the stored image now so RichText_Add_Sign(null) has data to insert when the
            // document is first built.
            this.signImage.mf_Image_Select();


            this.m_Init_ControlData_Clear();
            this.get_Donate_UseInfo();
            this.get_Donate_Amount();
            this.RichText_FileLoad();
        }

        // 화면 데이터 클리어
        private void m_Init_ControlData_Clear() {
            // 금년도 설정
            DateTime setDate = DateTime.Now;
            // Receipts are usually issued early in the year for the year before, so in January or
            // February the date becomes December 31 of the previous year. A run in February of
            // year Y gives Y-1 as the receipt year; from March on it stays in year Y.
            if (setDate.Month < 3) {
                setDate = new DateTime(setDate.Year, 1, 1).AddDays(-1);
            }

            // The same date seeds the receipt year, the donor signing date and the church signing
            // date; all three stay user-editable afterwards.
            this.dateEdit_Donated_Year.DateTime = setDate;
            this.dateEdit_Donated_Date.DateTime = setDate;
            this.dateEdit_Chruch_Date.DateTime = setDate;

            this.textBox_Donated_AmountChrist.Text = "";
            this.textBox_Donated_AmountFamily.Text = "";
            this.textBox_Donated_AmountTotal.Text = "";

            // Checked by default, so the printed amount ([p_18]) is the family total unless the
            // user unchecks it.
            this.checkBox_Sum_family.IsChecked = true;

            this.textBox_Donated_Name.Text = "";
            this.textBox_Donated_Number.Text = "";
            this.textBox_Donated_Address.Text = "";

            this.textBox_Church_Name.Text = "";
            this.textBox_Church_Number.Text = "";
            this.textBox_Church_Address.Text = "";
        }

        //
        // 기부영수증에 사용
        // 교회정보, 헌금자 정보 가져오기
        //
        private void get_Donate_UseInfo() {
            this.textBox_Church_Name.Text = this.cropInfo.c_name;
            this.textBox_Church_Number.Text = this.cropInfo.c_number;
            this.textBox_Church_Address.Text = this.cropInfo.c_address;

            // A fresh detached row and a cleared family table, so a repeated call does not mix in
            // data from an earlier member.
            this.gl_drChrist = dsUcmsAdd.Tables["CHRIST_MEMBER"].NewRow();
            this.gl_dtFamily.Clear();
            // Loads the single member selected by gl_CmSeq into gl_drChrist; the dataset argument
            // is null here, so this call does not touch gl_dtFamily.
            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, this.gl_CmSeq, gl_drChrist, null);
            // Each column goes through the same check: not null, not DBNull and not blank.
            // Otherwise the field is left empty.
            if (gl_drChrist["CM_NAME"] != null && gl_drChrist["CM_NAME"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_NAME"].ToString())) {
                this.textBox_Donated_Name.Text = gl_drChrist["CM_NAME"].ToString();
            } else {
                this.textBox_Donated_Name.Text = "";
            }

            if (gl_drChrist["CM_ADDRESS"] != null && gl_drChrist["CM_ADDRESS"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_ADDRESS"].ToString())) {
                this.textBox_Donated_Address.Text = gl_drChrist["CM_ADDRESS"].ToString();
            } else {
                this.textBox_Donated_Address.Text = "";
            }

            // CM_ADDRESS_BUNJI is used only when CM_ADDRESS gave nothing, so at most one of the
            // two base address forms appears.
            if (string.IsNullOrWhiteSpace(this.textBox_Donated_Address.Text) && gl_drChrist["CM_ADDRESS_BUNJI"] != null && gl_drChrist["CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_ADDRESS_BUNJI"].ToString())) {
                this.textBox_Donated_Address.Text = gl_drChrist["CM_ADDRESS_BUNJI"].ToString();
            }

            if (gl_drChrist["CM_STREET"] != null && gl_drChrist["CM_STREET"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_STREET"].ToString())) {
                // The street is appended straight after the base address with no separator. For
                // example, base "A" and street "B" give "AB". When both base forms are empty, only
                // the street is shown.
                this.textBox_Donated_Address.Text += gl_drChrist["CM_STREET"].ToString();
            }

            if (gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"] != null && gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString())) {
                // long.Parse runs only after the blank check, so the default gl_FamilySeq set in
                // the constructor is kept when the column is empty.
                this.gl_FamilySeq = long.Parse(gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString());
            }

            // Search by family only: after Data_Clear_ALL, the sole criterion is the family head
            // sequence.
            Library.ChristListSearchKey searchKey = new Library.ChristListSearchKey();
            searchKey.Data_Clear_ALL();
            searchKey.ar_CM_FAMILY.Add(this.gl_FamilySeq);
            // Passes dsUcmsAdd, whose CHRIST_MEMBER table is gl_dtFamily. The family rows that
            // get_Donate_Amount later iterates are read from that table.
            App.dbCmdHelper.fChristMemberSelect(dsUcmsAdd, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, searchKey);
        }

        // 헌금정보 가져오기
        private void get_Donate_Amount() {
            // Reset first so a second call (e.g. after a year change) does not carry old sums
            // forward, and family stays 0 when there is no one else to sum.
            this.amount_Christ = 0.00M;
            this.amount_Family = 0.00M;

            Library.ChristListSearchKey searchKey = new Library.ChristListSearchKey();
            searchKey.Data_Clear_ALL();
            searchKey.Data_Clear_ALL();

            searchKey.ar_CM_SEQ.Add(this.gl_CmSeq);
            // The year comes from dateEdit_Donated_Year. Element 1 of the returned list is read as
            // the decimal offering sum for the given members.
            ArrayList arl_balanceChrstInfo = App.dbCmdHelper.mFinance_Import_Christ_AmountSum(searchKey, this.dateEdit_Donated_Year.DateTime.Year, null, null);
            this.amount_Christ = (decimal)arl_balanceChrstInfo[1];


            Library.ChristListSearchKey searchKeyFamily = new Library.ChristListSearchKey();
            searchKeyFamily.Data_Clear_ALL();
            // Collects every family row's CM_SEQ except the member's own. The string comparison
            // skips gl_CmSeq, so the member's giving is not counted twice in the total.
            foreach (DataRowView drw_temp in this.gl_dtFamily.DefaultView) {
                if (drw_temp["CM_SEQ"] != null && drw_temp["CM_SEQ"] != System.DBNull.Value && !string.IsNullOrWhiteSpace(drw_temp["CM_SEQ"].ToString())) {
                    if (this.gl_CmSeq.ToString() == drw_temp["CM_SEQ"].ToString()) {
                        continue;
                    }
                    searchKeyFamily.ar_CM_SEQ.Add((long)drw_temp["CM_SEQ"]);
                }
            }
            // The family query runs only when at least one other member was found; otherwise
            // amount_Family stays 0.
            if (searchKeyFamily.ar_CM_SEQ.Count > 0) {
                ArrayList arl_familyBalanceChrstInfo = App.dbCmdHelper.mFinance_Import_Christ_AmountSum(searchKeyFamily, this.dateEdit_Donated_Year.DateTime.Year, null, null);
                this.amount_Family = (decimal)arl_familyBalanceChrstInfo[1];
            }

            // Example: member 100,000 and family 50,000 give a total of 150,000. The check box in
            // RichText_FileLoad picks either this total or the member-only figure for [p_18].
            decimal total = this.amount_Christ + this.amount_Family;

            this.textBox_Donated_AmountChrist.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(this.amount_Christ);
            this.textBox_Donated_AmountFamily.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(this.amount_Family);
            this.textBox_Donated_AmountTotal.Text = CommUtility.Get_CurrencyPoint_Decimal_ToString(total);
        }


        // 이미지파일 개체로 문서에 이미지 삽입
        private void RichText_Add_Sign(string imgUrl) {
            // Image bytes come from one of two sources: a file at imgUrl, or a copy of the stored
            // image when imgUrl is null or blank.
            byte[] registerCropPic = null;
            if (!string.IsNullOrWhiteSpace(imgUrl)) {
                try {
                    registerCropPic = System.IO.File.ReadAllBytes(imgUrl);
                } catch (System.IO.FileNotFoundException ier) {
                    MessageBox.Show("파일이 없습니다." + "\n\n" + ier.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                } catch (Exception exc) {
                    MessageBox.Show("파일이 잘못되었습니다. 이미지 데이터를 불러올수 없습니다." + "\n\n" + exc.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
            } else {
                this.signImage.mf_Image_ArrayCopy(out registerCropPic);
            }

            // Nothing to insert, for example when no stored image exists, so the document keeps
            // only its text.
            if (registerCropPic == null) {
                return;
            }

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(registerCropPic)) {
                DevExpress.XtraRichEdit.API.Native.Document doc = this.richEditDoc.Document;

                // 삽입 대상의 개체 문구 맨 뒤
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] rangesImg = doc.FindAll("(서명 또는 인)", DevExpress.XtraRichEdit.API.Native.SearchOptions.None, doc.Range);
                // The picture is anchored at the start of the last occurrence of the sign marker
                // text. The template must contain that marker at least once for an index to exist
                // here.
                DevExpress.XtraRichEdit.API.Native.DocumentPosition pI = rangesImg[rangesImg.Count() - 1].Start;


                DevExpress.XtraRichEdit.API.Native.DocumentImageSource imgSourceValue = DevExpress.XtraRichEdit.API.Native.DocumentImageSource.FromStream(ms);
                DevExpress.XtraRichEdit.API.Native.Shape insertedShape = doc.Shapes.InsertPicture(pI, imgSourceValue);
                // With the aspect ratio locked, the 80 by 80 size below is applied as a bounding
                // size rather than stretching the image.
                insertedShape.LockAspectRatio = true;

                // 사이즈, 위치 결정
                System.Drawing.SizeF size = insertedShape.Size;
                size.Width = 80;
                size.Height = 80;
                insertedShape.Size = size;
                // The offset is measured from the column horizontally and from the anchoring
                // paragraph vertically. The negative Y moves the stamp up over the marker line.
                insertedShape.RelativeHorizontalPosition = DevExpress.XtraRichEdit.API.Native.ShapeRelativeHorizontalPosition.Column;
                insertedShape.RelativeVerticalPosition = DevExpress.XtraRichEdit.API.Native.ShapeRelativeVerticalPosition.Paragraph;
                insertedShape.Offset = new System.Drawing.PointF(800, -90);

            }

        }


        // 문서 템플릿 불러오기...
        private void RichText_FileLoad() {
            // The template is expected in App.StrDocumentUrl; a missing file closes the window,
            // because there is nothing to fill.
            string fname = App.StrDocumentUrl + "a12_45(2)_20140314.docx";
            if (!System.IO.File.Exists(fname)) {
                MessageBox.Show("인쇄 템플릿이 없습니다. 관리자에 문의하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.Close();
                return;
            }

            // Loading from disk discards all earlier replacements and inserted images, so every
            // call rebuilds the receipt from a clean template.
            this.richEditDoc.LoadDocument(fname); // 기부영수증

            // Saves a copy of the unfilled template under a fixed name in the same folder, before
            // any placeholder is replaced.
            this.richEditDoc.SaveDocument(App.StrDocumentUrl + "ChristInfo_Temp2", DevExpress.XtraRichEdit.DocumentFormat.OpenXml);

            // 문서에 교회정보 집어넣기
            this.ReplaceAllText("[o_1]", this.textBox_Church_Name.Text);
            this.ReplaceAllText("[o_2]", this.textBox_Church_Number.Text);
            this.ReplaceAllText("[o_3]", this.textBox_Church_Address.Text);
            // 문서에 개인정보 집어넣기
            this.ReplaceAllText("[g_1]", this.textBox_Donated_Name.Text);
            this.ReplaceAllText("[g_2]", this.textBox_Donated_Number.Text);
            this.ReplaceAllText("[g_3]", this.textBox_Donated_Address.Text);
            // 헌금내역 집어넣기
            if (this.checkBox_Sum_family.IsChecked.GetValueOrDefault() && this.checkBox_Sum_family.IsChecked.HasValue) {
                this.ReplaceAllText("[p_18]", this.textBox_Donated_AmountTotal.Text);
            } else {
                this.ReplaceAllText("[p_18]", this.textBox_Donated_AmountChrist.Text);
            }


            // The period end is the last day of the receipt year: January 1 of that year, plus one
            // year, minus one day gives December 31.
            DateTime startDate = new DateTime(this.dateEdit_Donated_Year.DateTime.Year, 1, 1);
            DateTime endDate = startDate.AddYears(1).AddDays(-1);
            // p_14 날짜 집어넣기
            this.ReplaceAllText("[p_11]", "종교단체");
            // Fixed text values for the donation type columns; p_15 to p_17 are blanked so no raw
            // placeholder is printed.
            this.ReplaceAllText("[p_12]", "41");
            this.ReplaceAllText("[p_13]", "헌금");
            this.ReplaceAllText("[p_14]", endDate.ToString("yyyy.MM.dd"));
            this.ReplaceAllText("[p_15]", "");
            this.ReplaceAllText("[p_16]", "");
            this.ReplaceAllText("[p_17]", "");

            // ss_ 대표자 정보

            this.ReplaceAllText("[ss_y]", this.dateEdit_Donated_Date.DateTime.Year.ToString());
            this.ReplaceAllText("[ss_m]", this.dateEdit_Donated_Date.DateTime.Month.ToString());
            this.ReplaceAllText("[ss_d]", this.dateEdit_Donated_Date.DateTime.Day.ToString());
            this.ReplaceAllText("[ss_1]", this.textBox_Donated_Name.Text);
            this.ReplaceAllText("[sc_y]", this.dateEdit_Chruch_Date.DateTime.Year.ToString());
            this.ReplaceAllText("[sc_m]", this.dateEdit_Chruch_Date.DateTime.Month.ToString());
            this.ReplaceAllText("[sc_d]", this.dateEdit_Chruch_Date.DateTime.Day.ToString());
            this.ReplaceAllText("[sc_1]", this.textBox_Church_Name.Text);


            // The null path inserts the stored sign image, since the template reload above has
            // removed any earlier one.
            this.RichText_Add_Sign(null);
        }

        /// <summary>
        /// Replaces every occurrence of strFind with strReplace; an empty strFind does nothing. The
        /// literal text "null" is written as an empty string.
        /// </summary>
        private void ReplaceAllText(string strFind, string strReplace) {
            if (!string.IsNullOrEmpty(strFind)) {
                // All matches are collected first, then replaced one by one in the order found.
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] ranges = this.richEditDoc.Document.FindAll(strFind, DevExpress.XtraRichEdit.API.Native.SearchOptions.None, this.richEditDoc.Document.Range);

                for (int i = 0; i < ranges.Length; i++) {
                    if (strReplace == "null") {
                        strReplace = string.Empty;
                    }
                    this.richEditDoc.Document.Replace(ranges[i], strReplace);

                    DevExpress.XtraRichEdit.API.Native.CharacterProperties fromatCharacter = this.richEditDoc.Document.BeginUpdateCharacters(ranges[i]);

                    this.richEditDoc.Document.EndUpdateCharacters(fromatCharacter);
                }
            }
        }



        /// <summary>
        /// Sets a light blue background on every occurrence of strFind without changing the text.
        /// </summary>
        private void FindAll(string strFind) {
            if (!string.IsNullOrEmpty(strFind)) {
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] ranges = this.richEditDoc.Document.FindAll(strFind, DevExpress.XtraRichEdit.API.Native.SearchOptions.None, this.richEditDoc.Document.Range);

                for (int i = 0; i < ranges.Length; i++) {
                    DevExpress.XtraRichEdit.API.Native.CharacterProperties fromatCharacter = this.richEditDoc.Document.BeginUpdateCharacters(ranges[i]);
                    fromatCharacter.BackColor = System.Drawing.Color.FromArgb(180, 201, 233);
                    this.richEditDoc.Document.EndUpdateCharacters(fromatCharacter);
                }
            }
        }

        #region :: 버튼 컨트롤 처리 ::
        // 문서 다시 불러오기
        private void button_ReViewDocument(object sender, RoutedEventArgs e) {
            this.IsEnabled = false;
            // The empty delegate at ApplicationIdle priority waits until higher-priority
            // dispatcher work, including rendering, has run. The disabled window is then drawn
            // before the slow work begins.
            this.Dispatcher.Invoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            try {
                if (!string.IsNullOrWhiteSpace(this.textBox_Sign_Pic_Url.Text)) {
                    byte[] registerCropPic;
                    try {
                        // A file that cannot be read stops the whole action before anything is
                        // stored, and the window is re-enabled.
                        registerCropPic = System.IO.File.ReadAllBytes(this.textBox_Sign_Pic_Url.Text);
                    } catch (System.IO.FileNotFoundException ier) {
                        MessageBox.Show("파일이 없습니다." + "\n\n" + ier.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        this.IsEnabled = true;
                        return;
                    } catch (Exception exc) {
                        MessageBox.Show("파일이 잘못되었습니다. 이미지 데이터를 불러올수 없습니다." + "\n\n" + exc.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        this.IsEnabled = true;
                        return;
                    }

                    this.signImage.mf_Image_Update(registerCropPic);
                    // Re-reading after the update makes the in-memory copy match what was stored,
                    // so RichText_Add_Sign(null) inside RichText_FileLoad inserts the new image.
                    this.signImage.mf_Image_Select();

                    // The path is cleared so a later reload does not store the same file again.
                    this.textBox_Sign_Pic_Url.Text = "";
                }

                this.RichText_FileLoad();
            } catch (Exception ex) {
                MessageBox.Show("에러가 발생하였습니다." + "\n" + ex.Message.ToString(), "", MessageBoxButton.OK, MessageBoxImage.Hand);
                this.IsEnabled = true;
                return;
            }
            this.IsEnabled = true;
        }

        // 성도 검색하기
        private void button_Christinfo_Search_Click(object sender, RoutedEventArgs e) {
            this.IsEnabled = false;
            this.Dispatcher.Invoke(new ThreadStart(() => { }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            try {
                // A failure while summing stops here, and the document is left as it was.
                this.get_Donate_Amount();
            } catch (Exception ex) {
                MessageBox.Show("에러가 발생하였습니다." + "\n" + ex.Message.ToString(), "", MessageBoxButton.OK, MessageBoxImage.Hand);
                this.IsEnabled = true;
                return;
            }

            try {
                // 문서작성
                this.RichText_FileLoad();
            } catch (Exception ex) {
                MessageBox.Show("에러가 발생하였습니다." + "\n" + ex.Message.ToString(), "", MessageBoxButton.OK, MessageBoxImage.Hand);
                this.IsEnabled = true;
                return;
            }
            this.IsEnabled = true;
        }

        // 도장 이미지 삽입하기
        private void button_reg_CropRegPic_Attach_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();
            openFileDlg.AutoUpgradeEnabled = true;
            openFileDlg.AddExtension = true;
            openFileDlg.CheckFileExists = true;
            openFileDlg.CheckPathExists = true;
            openFileDlg.DefaultExt = "jpg";
            openFileDlg.Title = "서명날인 사본 이미지 선택";
            openFileDlg.Filter = "서명날인 이미지 파일(*.jpg; *.jpeg; *.png)|*.jpg;*.jpeg;*.png";
            openFileDlg.SupportMultiDottedExtensions = false;
            openFileDlg.Multiselect = false;

            try {
                // The dialog result is not read. A cancel leaves FileName empty, and the check
                // below then skips insertion.
                openFileDlg.ShowDialog();
                if (!string.IsNullOrWhiteSpace(openFileDlg.FileName)) {
                    this.textBox_Sign_Pic_Url.Text = openFileDlg.FileName;
                }
            } catch {
            }

            if (!string.IsNullOrWhiteSpace(openFileDlg.FileName)) {
                // The image is added on top of the existing document, so picking several files in
                // a row places several pictures until the next rebuild.
                this.RichText_Add_Sign(openFileDlg.FileName);
            }
        }
        #endregion

        private void button_Print(object sender, RoutedEventArgs e) {
            // Printing works on a separate document built from the editor's RTF, so forcing the
            // page setup below does not change the on-screen document.
            DevExpress.XtraRichEdit.RichEditDocumentServer ss = new DevExpress.XtraRichEdit.RichEditDocumentServer();
            ss.RtfText = this.richEditDoc.RtfText;

            // Only the first section is set to portrait A4; the template is assumed to hold one
            // section.
            ss.Document.Sections[0].Page.Landscape = false;
            ss.Document.Sections[0].Page.PaperKind = System.Drawing.Printing.PaperKind.A4;

            DevExpress.Xpf.Printing.LegacyPrintableComponentLink link = new DevExpress.Xpf.Printing.LegacyPrintableComponentLink(ss);
            // The print document must be created before Print is called.
            link.CreateDocument(false);
            link.Print();
        }


        /// <summary>
        /// The button's CommandParameter chooses the format: "pdf" exports through the PDF options,
        /// "doc" saves as Word 97-2003. Any other value does nothing.
        /// </summary>
        private void button_SaveFile(object sender, RoutedEventArgs e) {
            string exportType = ((Button)sender).CommandParameter.ToString();

            switch (exportType) {
                case "pdf":
                    System.Windows.Forms.SaveFileDialog sfdDocs = new System.Windows.Forms.SaveFileDialog();
                    sfdDocs.AutoUpgradeEnabled = true;
                    sfdDocs.AddExtension = true;
                    sfdDocs.CheckFileExists = false;
                    sfdDocs.CheckPathExists = true;
                    sfdDocs.DefaultExt = "pdf";
                    sfdDocs.Title = "저장할 pdf 파일명";
                    sfdDocs.Filter = "pdf 파일(*.pdf)|*.pdf";
                    sfdDocs.SupportMultiDottedExtensions = false;
                    // The default file name is a fixed prefix, the receipt year and the trimmed
                    // donor name. A blank name just leaves the year at the end.
                    sfdDocs.FileName = string.Format("기부금영수증{0}{1}.pdf", this.dateEdit_Donated_Year.DateTime.ToString("yyyy"), this.textBox_Donated_Name.Text.Trim());

                    System.Windows.Forms.DialogResult result = sfdDocs.ShowDialog();
                    // Cancel returns quietly; an empty name after OK gets a message instead.
                    if (result == System.Windows.Forms.DialogResult.Cancel) {
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(sfdDocs.FileName)) {
                        MessageBox.Show("저장할 파일명을 선택하여 주세요.");
                        return;
                    }

                    DevExpress.XtraPrinting.PdfExportOptions pdfOptions = new DevExpress.XtraPrinting.PdfExportOptions();
                    // The church name goes into the PDF's author property; output is uncompressed,
                    // with images at high JPEG quality.
                    pdfOptions.DocumentOptions.Author = App.customerChurch;
                    pdfOptions.Compressed = false;
                    pdfOptions.ImageQuality = DevExpress.XtraPrinting.PdfJpegImageQuality.High;

                    try {
                        // Exports what the editor shows, including any preview sign image not yet
                        // stored.
                        this.richEditDoc.ExportToPdf(sfdDocs.FileName, pdfOptions);
                    } catch (Exception exc) {
                        MessageBox.Show("저장에 실패하였습니다." + "\n\n" + exc.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    MessageBox.Show("저장되었습니다.");
                    break;
                case "doc":
                    System.Windows.Forms.SaveFileDialog sfdDoc = new System.Windows.Forms.SaveFileDialog();
                    sfdDoc.AutoUpgradeEnabled = true;
                    sfdDoc.AddExtension = true;
                    sfdDoc.CheckFileExists = false;
                    sfdDoc.CheckPathExists = true;
                    sfdDoc.DefaultExt = "doc";
                    sfdDoc.Title = "저장할 MS워드 파일명";
                    sfdDoc.Filter = "MS오피스 워드 파일(*.doc)|*.doc";
                    sfdDoc.SupportMultiDottedExtensions = false;
                    // Same naming rule as the PDF branch, with a .doc extension.
                    sfdDoc.FileName = string.Format("기부금영수증{0}{1}.doc", this.dateEdit_Donated_Year.DateTime.ToString("yyyy"), this.textBox_Donated_Name.Text.Trim());
                    System.Windows.Forms.DialogResult resultDoc = sfdDoc.ShowDialog();
                    if (resultDoc == System.Windows.Forms.DialogResult.Cancel) {
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(sfdDoc.FileName)) {
                        MessageBox.Show("저장할 파일명을 선택하여 주세요.");
                        return;
                    }

                    try {
                        // A save failure shows the exception message and skips the success
                        // message.
                        this.richEditDoc.SaveDocument(sfdDoc.FileName, DevExpress.XtraRichEdit.DocumentFormat.Doc);
                    } catch (Exception exc) {
                        MessageBox.Show("저장에 실패하였습니다." + "\n\n" + exc.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    MessageBox.Show("저장되었습니다.");
                    break;
                default:
                    break;
            }
        }
    }
}
