/*
 * Builds a printable information sheet for one church member by loading a Word template into the
 * window's rich edit control and filling its [[...]] placeholders with that member's data. The
 * constructor stores the member key. m_UserInit then loads the member row, the members who share
 * the family master key, and the member's grade and duty histories into fields. RichText_FileLoad
 * reads those fields, places the photo and replaces each placeholder through ReplaceAllText. The
 * load has to run before the fill, since the fill reads rows that only the load creates. Missing
 * values become empty text, and table slots with no matching record are blanked so that no
 * placeholder is left in the document.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;

namespace ChurchManager.ViewWindow.PrintTemplate
{
    /// <summary>
    /// PopChristianPrint.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopChristianPrint : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Key of the member being printed. m_UserInit passes it to the member, duty and grade
        /// lookups.
        /// </summary>
        long gl_CmSeq;
        /// <summary>
        /// Holds the single member row. It comes from a new typed dataset, so the row has all
        /// CHRIST_MEMBER columns.
        /// </summary>
        ChurchManager.Library.DsUCMS.CHRIST_MEMBERDataTable gl_dtChrist;
        DataRow gl_drChrist;
        /// <summary>
        /// Stays null unless the member row names a family master. The family part of the fill
        /// checks for null and blanks all six family rows in that case.
        /// </summary>
        DataTable gl_dtFamily;

        /// <summary>
        /// Duty and grade histories of the member, filled by m_UserInit and sorted by date only
        /// when the template is filled.
        /// </summary>
        DataTable dtChristDuty;
        DataTable dtChristGrade;

        public PopChristianPrint(long arg_CmSeq)
        {
            // Runs first so that richEditDoc exists before RichText_FileLoad loads the template
            // into it.
            InitializeComponent();

            gl_CmSeq = arg_CmSeq;

            // Must come before RichText_FileLoad, which reads gl_drChrist, gl_dtFamily and both
            // history tables without loading them itself.
            m_UserInit();
            RichText_FileLoad();
        }

        void m_UserInit()
        {
            gl_dtChrist = new Library.DsUCMS().CHRIST_MEMBER;
            // NewRow gives a detached row with the table's columns. The lookup below is handed
            // this row, and its fields are read afterwards as the member's data.
            gl_drChrist = gl_dtChrist.NewRow();

            App.dbCmdHelper.fChristMemberSelect(null, ChristMemberFilter.ChristSEQ, null, false, false, 0, 0, gl_CmSeq, gl_drChrist, null);
            // Adds the filled row, so gl_dtChrist holds exactly this one member.
            gl_dtChrist.Rows.Add(gl_drChrist);

            // The family lookup runs only when the master key is present and not blank. A DBNull
            // value or whitespace skips it and leaves gl_dtFamily null. long.Parse then needs the
            // key text to be a whole number.
            if (gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"] != null && gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString()))
            {
                mUser_Christ_Family_Select(long.Parse(gl_drChrist["CM_FAMILY_MASTER_CM_SEQ"].ToString()));
            }

            // Each history table comes from its own new dataset instance and is cleared, then
            // filled by gl_CmSeq, so it holds only this member's records.
            dtChristDuty = new Library.DsUCMS().CHRIST_DUTY;
            dtChristGrade = new Library.DsUCMS().CHRIST_GRADE;
            dtChristDuty.Clear();
            App.dbCmdHelper.fChristDuty_Select(dtChristDuty, gl_CmSeq);
            dtChristGrade.Clear();
            App.dbCmdHelper.fChristGrade_Select(dtChristGrade, gl_CmSeq);
        }

        /// <summary>
        /// Loads every member whose family key equals argFamilyMasterKey into gl_dtFamily, then
        /// attaches each one's photo. gl_dtFamily points at dsUCMS.CHRIST_MEMBER before the query,
        /// so the query fills that same table through the dataset argument. Any exception is shown
        /// in a message box and then swallowed. The table may then be only partly filled, and the
        /// print uses whatever rows it holds.
        /// </summary>
        void mUser_Christ_Family_Select(long argFamilyMasterKey)
        {
            try
            {
                Library.DsUCMS dsUCMS = new Library.DsUCMS();
                gl_dtFamily = dsUCMS.CHRIST_MEMBER;
                Library.ChristListSearchKey stSearchKey = new Library.ChristListSearchKey();
                // The key list is emptied and given exactly one family key, so the detail filter
                // matches this family only.
                stSearchKey.ar_CM_FAMILY.Clear();
                stSearchKey.ar_CM_FAMILY.Add(argFamilyMasterKey);

                App.dbCmdHelper.fChristMemberSelect(dsUCMS, ChristMemberFilter.DetailFilter, null, false, false, 0, 0, null, null, stSearchKey);

                foreach (DataRowView drvFamily in gl_dtFamily.DefaultView)
                {
                    // Photos are fetched with one query per member by CM_SEQ and stored in
                    // CM_ADD_BINARY. Convert.ToInt64 needs every family row to hold a numeric
                    // CM_SEQ.
                    drvFamily.Row["CM_ADD_BINARY"] = App.dbCmdHelper.fChristMemberSelect_Image(Convert.ToInt64(drvFamily.Row["CM_SEQ"].ToString()));
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("가족관계 목록 불로오기가 실패하였습니다.\n\n" + ex.Message, "[ERROR]", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// 폼의 리치에디트 컨트롤에 도큐멘트 파일을 로드한다.
        /// </summary>
        void RichText_FileLoad()
        {
            // The path is App.StrDocumentUrl plus a fixed file name, so StrDocumentUrl must
            // already end with a path separator for the file to be found inside that folder.
            string strDocument = App.StrDocumentUrl + "ChristInfo.docx";

            if (!System.IO.File.Exists(strDocument))
            {
                // With no template, the window closes and the method returns before any
                // placeholder is touched.
                MessageBox.Show("인쇄 템플릿이 없습니다. 관리자에 문의하여 주세요.", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.Close();
                return;
            }

            //리치컨트롤에 도큐멘트를 로드한다
            this.richEditDoc.LoadDocument(strDocument);
            // Writes a copy of the still unfilled template in OpenXml format under
            // ChristInfo_Temp, before any replacement changes the document.
            this.richEditDoc.SaveDocument(App.StrDocumentUrl + "ChristInfo_Temp", DevExpress.XtraRichEdit.DocumentFormat.OpenXml);

            // Empties the member row's binary column. The photo used below comes from its own
            // query by CM_SEQ instead.
            gl_drChrist["CM_ADD_BINARY"] = DBNull.Value;
            System.Drawing.Image SingleImage = null;

            // CM_SEQ must hold numeric text. A DBNull value turns into an empty string, and
            // long.Parse cannot read that.
            long CmMasterSeq = long.Parse(gl_drChrist["CM_SEQ"].ToString());
            byte[] blobImgStream = App.dbCmdHelper.fChristMemberSelect_Image(CmMasterSeq);

            // A null or zero-length result means the member has no photo, and SingleImage stays
            // null.
            if (blobImgStream != null && blobImgStream.Length > 0)
            {
                using (MemoryStream bmpStream = new MemoryStream(blobImgStream))
                {
                    bmpStream.Position = 0;
                    // Image.FromStream needs its stream to stay open for as long as the image is
                    // used. The image is therefore copied into a new Bitmap, which stays usable
                    // after both using blocks dispose the stream and the source image.
                    using (System.Drawing.Image streamImage = System.Drawing.Image.FromStream(bmpStream))
                    {
                        SingleImage = new Bitmap(streamImage);
                    }
                }
            }

            if (SingleImage == null)
            {
                // Without a photo, the picture placeholder becomes a text label instead.
                ReplaceAllText("[[pic1]]", "사 진");
            }
            else
            {
                // The image is inserted at the start of the first [[pic1]] match, and then all
                // [[pic1]] text is removed, so only the picture remains. This path needs the
                // template to contain at least one [[pic1]], because rngs[0] is read without a
                // check.
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] rngs = richEditDoc.Document.FindAll("[[pic1]]", DevExpress.XtraRichEdit.API.Native.SearchOptions.None, richEditDoc.Document.Range);
                DevExpress.XtraRichEdit.API.Native.DocumentPosition FirstPosition = richEditDoc.Document.CreatePosition(rngs[0].Start.ToInt());

                richEditDoc.Document.Images.Insert(FirstPosition, SingleImage);
                ReplaceAllText("[[pic1]]", "");
            }


            #region 기본인적사항
            //고유코드
            if (gl_drChrist["CM_CODE"] == null || gl_drChrist["CM_CODE"] == DBNull.Value)
            {
                // Each basic field below uses the same pattern: a null or DBNull value gives an
                // empty string, and any other value gives its ToString text, so the placeholder is
                // always replaced.
                ReplaceAllText("[[code]]", "");
            }
            else
            {
                ReplaceAllText("[[code]]", gl_drChrist["CM_CODE"].ToString());
            }

            //성명
            if (gl_drChrist["CM_NAME"] == null || gl_drChrist["CM_NAME"] == DBNull.Value)
            {
                ReplaceAllText("[[name]]", "");
            }
            else
            {
                ReplaceAllText("[[name]]", gl_drChrist["CM_NAME"].ToString());
            }

            //성별
            if (gl_drChrist["CM_GENDER"] == null || gl_drChrist["CM_GENDER"] == DBNull.Value)
            {
                ReplaceAllText("[[gender]]", "");
            }
            else
            {
                ReplaceAllText("[[gender]]", gl_drChrist["CM_GENDER"].ToString());
            }

            //생년월일
            if (gl_drChrist["CM_BIRTHDAY"] == null || gl_drChrist["CM_BIRTHDAY"] == DBNull.Value)
            {
                ReplaceAllText("[[birthday]]", "");
            }
            else
            {
                ReplaceAllText("[[birthday]]", gl_drChrist["CM_BIRTHDAY"].ToString());
            }

            //생년월일 음력 / 양력
            if (gl_drChrist["CM_BIRTHDAY_TYPE"] == null || gl_drChrist["CM_BIRTHDAY_TYPE"] == DBNull.Value)
            {
                ReplaceAllText("[[birthday_type]]", "");
            }
            else
            {
                // The birthday type is wrapped in parentheses, so value X prints as "(X)". With no
                // value, the placeholder disappears without parentheses.
                ReplaceAllText("[[birthday_type]]", "(" + gl_drChrist["CM_BIRTHDAY_TYPE"].ToString() + ")");
            }

            //만나이
            if (gl_drChrist["EXT_CM_AGE"] == null || gl_drChrist["EXT_CM_AGE"] == DBNull.Value)
            {
                ReplaceAllText("[[age]]", "");
            }
            else
            {
                ReplaceAllText("[[age]]", gl_drChrist["EXT_CM_AGE"].ToString());
            }

            //전화번호
            if (gl_drChrist["CM_TEL_NO"] == null || gl_drChrist["CM_TEL_NO"] == DBNull.Value)
            {
                ReplaceAllText("[[tel_no]]", "");
            }
            else
            {
                ReplaceAllText("[[tel_no]]", gl_drChrist["CM_TEL_NO"].ToString());
            }

            //휴대폰
            string strHP_1 = "";
            string strHP_2 = "";
            string strHP_3 = "";
            string strHP = "";

            if (gl_drChrist["CM_HP_NO_F"] != null && gl_drChrist["CM_HP_NO_F"] != DBNull.Value)
            {
                strHP_1 = gl_drChrist["CM_HP_NO_F"].ToString();
            }
            if (gl_drChrist["CM_HP_NO_M"] != null && gl_drChrist["CM_HP_NO_M"] != DBNull.Value)
            {
                strHP_2 = gl_drChrist["CM_HP_NO_M"].ToString();
            }
            if (gl_drChrist["CM_HP_NO_L"] != null && gl_drChrist["CM_HP_NO_L"] != DBNull.Value)
            {
                strHP_3 = gl_drChrist["CM_HP_NO_L"].ToString();
            }

            // The first part is written only when the middle part is present, and the last part is
            // added after a dash whenever it is present. Parts A, B, C give "A-B-C"; A, B and an
            // empty last part give "A-B"; A, an empty middle part and C give "-C"; empty middle
            // and last parts give an empty string.
            if (!string.IsNullOrWhiteSpace(strHP_2))
            {
                strHP = strHP + strHP_1 + "-" + strHP_2;
            }
            if (!string.IsNullOrWhiteSpace(strHP_3))
            {
                strHP = strHP + "-" + strHP_3;
            }
            ReplaceAllText("[[hp_no]]", strHP);

            //주소
            string strAddr = "";
            // The main address comes first. CM_ADDRESS_BUNJI is used only when CM_ADDRESS is null,
            // DBNull or whitespace. If both are blank, the placeholder becomes empty.
            if (gl_drChrist["CM_ADDRESS"] == null || gl_drChrist["CM_ADDRESS"] == DBNull.Value || string.IsNullOrWhiteSpace(gl_drChrist["CM_ADDRESS"].ToString()))
            {
                if (gl_drChrist["CM_ADDRESS_BUNJI"] != null && gl_drChrist["CM_ADDRESS_BUNJI"] != DBNull.Value && !string.IsNullOrWhiteSpace(gl_drChrist["CM_ADDRESS_BUNJI"].ToString()))
                {
                    strAddr = gl_drChrist["CM_ADDRESS_BUNJI"].ToString();
                }
            }
            else
            {
                strAddr = gl_drChrist["CM_ADDRESS"].ToString();
            }

            ReplaceAllText("[[addr]]", strAddr);

            //주소 상세
            if (gl_drChrist["CM_STREET"] == null || gl_drChrist["CM_STREET"] == DBNull.Value)
            {
                ReplaceAllText("[[street]]", "");
            }
            else
            {
                ReplaceAllText("[[street]]", gl_drChrist["CM_STREET"].ToString());
            }

            //e-mail
            string strEmail = "";
            if (gl_drChrist["CM_EMAIL_ID"] != null && gl_drChrist["CM_EMAIL_ID"] != DBNull.Value)
            {
                strEmail = gl_drChrist["CM_EMAIL_ID"].ToString();
            }

            // The domain is added with an @ sign whenever it is present. Id X and domain Y give
            // "X@Y", a missing id gives "@Y", and a missing domain gives just "X".
            if (gl_drChrist["CM_EMAIL_DOMAIN"] != null && gl_drChrist["CM_EMAIL_DOMAIN"] != DBNull.Value)
            {
                strEmail = strEmail + "@" + gl_drChrist["CM_EMAIL_DOMAIN"].ToString();
            }

            ReplaceAllText("[[email]]", strEmail);

            //결혼상태
            string strMarried = "";
            if (gl_drChrist["CM_MARRIED"] != null && gl_drChrist["CM_MARRIED"] != DBNull.Value)
            {
                strMarried = gl_drChrist["CM_MARRIED"].ToString();
            }

            // The key is matched exactly as written, so it must match the template's placeholder
            // text character for character.
            ReplaceAllText("[[marred]]", strMarried);

            //결혼기념일
            string strMarriedDate = "";
            if (gl_drChrist["CM_MARRED_DATE"] != null && gl_drChrist["CM_MARRED_DATE"] != DBNull.Value)
            {
                // The cast needs the column to hold a DateTime. The format gives a four-digit
                // year, then a two-digit month and day, each followed by a dot.
                DateTime time = (DateTime)gl_drChrist["CM_MARRED_DATE"];
                strMarriedDate = time.ToString("yyyy.MM.dd.");
            }
            ReplaceAllText("[[marred_date]]", strMarriedDate);

            //가정형태
            string strFamilyRelation = "";
            if (gl_drChrist["CM_CHRIST_FAMILY_RELATION_TXT"] != null && gl_drChrist["CM_CHRIST_FAMILY_RELATION_TXT"] != DBNull.Value)
            {
                strFamilyRelation = gl_drChrist["CM_CHRIST_FAMILY_RELATION_TXT"].ToString();
            }
            ReplaceAllText("[[family_r]]", strFamilyRelation);

            //세대주
            string strHoldName = "";
            if (gl_drChrist["CM_CHRIST_HOLD_NAME"] != null && gl_drChrist["CM_CHRIST_HOLD_NAME"] != DBNull.Value)
            {
                strHoldName = gl_drChrist["CM_CHRIST_HOLD_NAME"].ToString();
            }
            ReplaceAllText("[[hold_n]]", strHoldName);

            //배우자
            string strFpName = "";
            if (gl_drChrist["CM_FAMILY_PARTHER_CM_NAME"] != null && gl_drChrist["CM_FAMILY_PARTHER_CM_NAME"] != DBNull.Value)
            {
                strFpName = gl_drChrist["CM_FAMILY_PARTHER_CM_NAME"].ToString();
            }
            ReplaceAllText("[[family_p]]", strFpName);

            //구분
            string strCmType = "";
            if (gl_drChrist["CM_TYPE_TXT"] != null && gl_drChrist["CM_TYPE_TXT"] != DBNull.Value)
            {
                strCmType = gl_drChrist["CM_TYPE_TXT"].ToString();
            }
            ReplaceAllText("[[type]]", strCmType);

            string strCmTypeSub = "";
            if (gl_drChrist["CM_TYPE_SUB_TXT"] != null && gl_drChrist["CM_TYPE_SUB_TXT"] != DBNull.Value)
            {
                strCmTypeSub = gl_drChrist["CM_TYPE_SUB_TXT"].ToString();
            }
            // The " / " separator is always written, so an empty sub type still prints as " / ".
            ReplaceAllText("[[type_s]]", " / " + strCmTypeSub);

            //기타1 필드
            string strAddV1 = "";
            if (gl_drChrist["CM_ADD_VAR1"] != null && gl_drChrist["CM_ADD_VAR1"] != DBNull.Value)
            {
                strAddV1 = gl_drChrist["CM_ADD_VAR1"].ToString();
            }

            ReplaceAllText("[[addv1]]", strAddV1);
            #endregion

             #region 직분
            // Grades are shown newest first by cg_date. An empty RowFilter keeps every row. The
            // template has four grade slots, each with text, date, place and host.
            DataView dvCGrade = new DataView(dtChristGrade);
            dvCGrade.RowFilter = "";
            dvCGrade.Sort = "cg_date desc";

            // With six grade records, slots 1 to 4 get the four most recent. With two records,
            // slots 3 and 4 are blanked in the else branch.
            for (int i = 0; i < 4; i++)
            {
                // nOrder is the 1-based slot number used in the placeholder names, while i indexes
                // the sorted view, so slot 1 reads dvCGrade[0].
                int nOrder = i + 1;
                if (nOrder <= dvCGrade.Count)
                {
                    #region (A) 직분
                    string strCm_Grade = "";
                    if (dvCGrade[i]["cg_txt"] != null && dvCGrade[i]["cg_txt"] != DBNull.Value)
                    {
                        strCm_Grade = dvCGrade[i]["cg_txt"].ToString();
                    }
                    ReplaceAllText("[[g_t" + nOrder.ToString() + "]]", strCm_Grade);
                    #endregion

                    #region (B) 날짜
                    string strCm_DutyDate = "";
                    if (dvCGrade[i]["cg_date"] != null && dvCGrade[i]["cg_date"] != DBNull.Value)
                    {
                        // The cast needs cg_date to hold a DateTime, and the format matches the
                        // anniversary date above.
                        DateTime time = (DateTime)dvCGrade[i]["cg_date"];
                        strCm_DutyDate = time.ToString("yyyy.MM.dd.");
                    }
                    ReplaceAllText("[[g_d" + nOrder.ToString() + "]]", strCm_DutyDate);
                    #endregion

                    #region (C) 장소
                    string strCm_Place = "";
                    if (dvCGrade[i]["cg_place"] != null && dvCGrade[i]["cg_place"] != DBNull.Value)
                    {
                        strCm_Place = dvCGrade[i]["cg_place"].ToString();
                    }
                    ReplaceAllText("[[g_c" + nOrder.ToString() + "]]", strCm_Place);
                    #endregion

                    #region (D) 담당목사
                    string strCm_Host = "";
                    if (dvCGrade[i]["cg_host"] != null && dvCGrade[i]["cg_host"] != DBNull.Value)
                    {
                        strCm_Host = dvCGrade[i]["cg_host"].ToString();
                    }
                    ReplaceAllText("[[g_m" + nOrder.ToString() + "]]", strCm_Host);
                    #endregion
                }
                else
                {
                    // Slots beyond the number of records are cleared so that their placeholders do
                    // not appear in the printout.
                    ReplaceAllText("[[g_t" + nOrder.ToString() + "]]", "");
                    ReplaceAllText("[[g_d" + nOrder.ToString() + "]]", "");
                    ReplaceAllText("[[g_c" + nOrder.ToString() + "]]", "");
                    ReplaceAllText("[[g_m" + nOrder.ToString() + "]]", "");
                }
            }
            #endregion

            #region 직임
            DataView dvDuty = new DataView(dtChristDuty);
            dvDuty.RowFilter = "";
            // Duties follow the same scheme as grades: the four most recent by cd_date, each slot
            // having text [[d_n]] and date [[d_dn]].
            dvDuty.Sort = "cd_date desc";

            for (int i = 0; i < 4; i++)
            {
                int nOrder = i + 1;
                // A slot is filled only while a record exists at that position. Otherwise both of
                // its placeholders are cleared.
                if (nOrder <= dvDuty.Count)
                {
                    #region (A) 직임
                    string strCm_Duty = "";
                    if (dvDuty[i]["cd_txt"] != null && dvDuty[i]["cd_txt"] != DBNull.Value)
                    {
                        strCm_Duty = dvDuty[i]["cd_txt"].ToString();
                    }
                    ReplaceAllText("[[d_" + nOrder.ToString() + "]]", strCm_Duty);
                    #endregion

                    #region (B) 날짜
                    string strCm_DutyDate = "";
                    if (dvDuty[i]["cd_date"] != null && dvDuty[i]["cd_date"] != DBNull.Value)
                    {
                        strCm_DutyDate = ((DateTime)dvDuty[i]["cd_date"]).ToString("yyyy.MM.dd.");
                    }
                    ReplaceAllText("[[d_d" + nOrder.ToString() + "]]", strCm_DutyDate);
                    #endregion
                }
                else
                {
                    ReplaceAllText("[[d_" + nOrder.ToString() + "]]", "");
                    ReplaceAllText("[[d_d" + nOrder.ToString() + "]]", "");
                }
            }
            #endregion

            #region 가족
            // Fills six family rows, with i running from 1 to 6. Each row has seven placeholders,
            // fa through fg; fa gets the row number itself.
            for (int i = 1; i < 7; i++)
            {
                string strIndex1 = "[[fa" + i.ToString() + "]]";
                string strIndex2 = "[[fb" + i.ToString() + "]]";
                string strIndex3 = "[[fc" + i.ToString() + "]]";
                string strIndex4 = "[[fd" + i.ToString() + "]]";
                string strIndex5 = "[[fe" + i.ToString() + "]]";
                string strIndex6 = "[[ff" + i.ToString() + "]]";
                string strIndex7 = "[[fg" + i.ToString() + "]]";

                // A null family table, or fewer members than the slot number, blanks the whole
                // row. With three members, rows 4 to 6 are cleared.
                if (gl_dtFamily == null || i > gl_dtFamily.Rows.Count)
                {
                    ReplaceAllText(strIndex1, "");
                    ReplaceAllText(strIndex2, "");
                    ReplaceAllText(strIndex3, "");
                    ReplaceAllText(strIndex4, "");
                    ReplaceAllText(strIndex5, "");
                    ReplaceAllText(strIndex6, "");
                    ReplaceAllText(strIndex7, "");
                }
                else
                {
                    // Rows is zero-based while i starts at 1. Rows are printed in the table's
                    // stored order, and any members beyond six are not printed.
                    DataRow drFamily = gl_dtFamily.Rows[i - 1];

                    //순번
                    ReplaceAllText(strIndex1, i.ToString());

                    //신분
                    if (drFamily["CM_CHRIST_FAMILY_RELATION_TXT"] == null || drFamily["CM_CHRIST_FAMILY_RELATION_TXT"] == DBNull.Value)
                    {
                        ReplaceAllText(strIndex2, "");
                    }
                    else
                    {
                        ReplaceAllText(strIndex2, drFamily["CM_CHRIST_FAMILY_RELATION_TXT"].ToString());
                    }

                    //성명
                    if (drFamily["CM_NAME"] == null || drFamily["CM_NAME"] == DBNull.Value)
                    {
                        ReplaceAllText(strIndex3, "");
                    }
                    else
                    {
                        ReplaceAllText(strIndex3, drFamily["CM_NAME"].ToString());
                    }

                    //생년월일
                    string strBirthday = "";
                    if (drFamily["CM_BIRTHDAY"] != null && drFamily["CM_BIRTHDAY"] != DBNull.Value)
                    {
                        strBirthday = drFamily["CM_BIRTHDAY"].ToString();
                    }
                    ReplaceAllText(strIndex4, strBirthday);

                    //만나이
                    if (drFamily["EXT_CM_AGE"] == null || drFamily["EXT_CM_AGE"] == DBNull.Value)
                    {
                        ReplaceAllText(strIndex5, "");
                    }
                    else
                    {
                        ReplaceAllText(strIndex5, drFamily["EXT_CM_AGE"].ToString());
                    }

                    //직급
                    if (drFamily["CM_GRADE_TXT"] == null || drFamily["CM_GRADE_TXT"] == DBNull.Value)
                    {
                        ReplaceAllText(strIndex6, "");
                    }
                    else
                    {
                        ReplaceAllText(strIndex6, drFamily["CM_GRADE_TXT"].ToString());
                    }

                    //직분
                    if (drFamily["CM_DUTY_TXT"] == null || drFamily["CM_DUTY_TXT"] == DBNull.Value)
                    {
                        ReplaceAllText(strIndex7, "");
                    }
                    else
                    {
                        ReplaceAllText(strIndex7, drFamily["CM_DUTY_TXT"].ToString());
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 폼에서 찾을텍스트와 바꿀텍스트를 입력하여 리치에디트 도큐멘트에서 찾은 모든 텍스트를 바꾼다.
        /// </summary>
        /// <param name="strFind">찾을텍스트</param>
        /// <param name="strReplace">바꿀텍스트</param>
        private void ReplaceAllText(string strFind, string strReplace)
        {
            // Collects every match of strFind across the whole document first, then replaces each
            // collected range in turn. A null or empty find string leaves the document unchanged.
            if (!string.IsNullOrEmpty(strFind))
            {
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] rngs = richEditDoc.Document.FindAll(strFind, DevExpress.XtraRichEdit.API.Native.SearchOptions.None, richEditDoc.Document.Range);
                for (int i = 0; i < rngs.Length; i++)
                {
                    // A replacement equal to the literal text "null" is written as empty, so
                    // passing that string clears the placeholder.
                    if (strReplace == "null")
                        strReplace = string.Empty;

                    //바꾸기 위해 해당 텍스트로 리치에디트 컨트롤의 도큐멘트 위치를 검출
                    richEditDoc.Document.Replace(rngs[i], strReplace);
                    // Opens and closes a character update on the range without setting any
                    // property in between.
                    DevExpress.XtraRichEdit.API.Native.CharacterProperties cp = richEditDoc.Document.BeginUpdateCharacters(rngs[i]);
                    richEditDoc.Document.EndUpdateCharacters(cp);
                }
            }
        }

        /// <summary>
        /// 폼에서 입력한 텍스트를 리치에디트 도큐멘트에서 찾아 텍스트 영역에 표시한다.
        /// </summary>
        /// <param name="strFind">찾을텍스트</param>
        private void FindAll(string strFind)
        {
            //찾을 텍스트에 값이 Null이 아닌경우
            if (!string.IsNullOrEmpty(strFind))
            {
                //리치에디트 도큐멘트 객체로 부터 전체 찾기 하기
                DevExpress.XtraRichEdit.API.Native.DocumentRange[] rngs = richEditDoc.Document.FindAll(strFind, DevExpress.XtraRichEdit.API.Native.SearchOptions.None, richEditDoc.Document.Range);

                // Gives each match a fixed background color through a character update and leaves
                // the text itself unchanged.
                for (int i = 0; i < rngs.Length; i++)
                {
                    //지정한 영역에 색을 표시한다.
                    DevExpress.XtraRichEdit.API.Native.CharacterProperties cp = richEditDoc.Document.BeginUpdateCharacters(rngs[i]);
                    cp.BackColor = Color.FromArgb(180, 201, 233);
                    richEditDoc.Document.EndUpdateCharacters(cp);
                }
            }
        }


    }
}
