/*
 * Holds a certification record and turns it into two stored strings and back. Encoding joins
 * twelve fields with tabs, encrypts that text with a key built from the customer ID, and pairs it
 * with CommUtility.fConvertSHA_5 of the same text. Decoding reverses this and falls back to the
 * empty record on missing, foreign or mismatching input. The field order in the joined text is the
 * contract between the two methods.
 */
using System;
using System.Linq;

namespace ChurchManager.Library
{
    // Auth_LiteM8_Certification
    // 인증서버(M8)가 준 사용 인증정보. CODE_DEFINE 'LITEM8AUTH' 에 암호화하여 보관한다 (auth_LiteM8_Certi_Update / _Select)
    public class Auth_LiteM8_Certification
    {
        public String u_id;                     // 고객 ID
        public String p_code;                   // 버전 (SystemVersion)
        public String p_num;
        public bool? p_denied;                  // 사용 중지
        public DateTime? p_ex_date_s;           // 이용기간
        public DateTime? p_ex_date_e;
        public int p_remaining_day;
        public DateTime? s_res_date;            // 인증서버 응답일시
        public DateTime? u_version_up_date;
        public String u_uid;
        public String u_pc;
        public String u_sn;

        /// <summary>
        /// A new object is therefore the empty record that decoding also returns on rejected input.
        /// </summary>
        public Auth_LiteM8_Certification() { this._mInit_Data(); }

        // 빈 인증정보 : 버전 없음, 사용 중지
        public void _mInit_Data()
        {
            this.u_id = "";
            // p_code starts as the text of SystemVersion.NONE, not as an empty string.
            this.p_code = SystemVersion.NONE.ToString();
            this.p_num = "";
            // Set to true rather than null, so the empty record reads as denied.
            this.p_denied = true;
            this.p_ex_date_s = null;
            this.p_ex_date_e = null;
            this.p_remaining_day = 0;
            this.s_res_date = null;
            this.u_version_up_date = null;
            this.u_uid = "";
            this.u_pc = "";
            this.u_sn = "";
        }
    }

    // Auth_LiteM8_Certi_Process
    // 인증정보 <-> CODE_DEFINE 보관값 (CD_ADD_BOB1 : 고객 ID 를 키로 한 AES 암호문, CD_ADD_BOB2 : 원문 확인값)
    public class Auth_LiteM8_Certi_Process
    {
        public Auth_LiteM8_Certification auth_Info { get; set; }

        /// <summary>
        /// Encoding and decoding must be given the same customer ID to derive the same key text.
        /// </summary>
        private static String mKey(String argCustomerID) { return "LITEM8AUTH:" + argCustomerID; }
        /// <summary>
        /// A date is stored as its Ticks count in decimal, and null is stored as "". DateTime.Kind
        /// is lost because only the ticks are written.
        /// </summary>
        private static String mDate(DateTime? argDate) { return argDate.HasValue ? argDate.Value.Ticks.ToString() : ""; }
        /// <summary>
        /// An empty string gives null; otherwise new DateTime(ticks), whose Kind is Unspecified.
        /// </summary>
        private static DateTime? mDate(String argTicks) { return argTicks == "" ? (DateTime?)null : new DateTime(long.Parse(argTicks)); }

        public String[] _init_Encoding_obj()
        {
            Auth_LiteM8_Certification a = this.auth_Info;
            // Nulls become "" and tabs inside values become spaces, so the split in decoding
            // yields exactly twelve parts. A null p_denied turns into "" through Nullable's
            // ToString, and a set one into "True" or "False".
            String plain = String.Join("\t", new String[] { a.u_id, a.p_code, a.p_num, a.p_denied.ToString(), mDate(a.p_ex_date_s), mDate(a.p_ex_date_e),
                a.p_remaining_day.ToString(), mDate(a.s_res_date), mDate(a.u_version_up_date), a.u_uid, a.u_pc, a.u_sn }.Select(s => (s ?? "").Replace("\t", " ")));

            // The key comes from a.u_id, so u_id must be set before encoding and must equal the ID
            // later passed to decoding.
            return new String[] { CommUtility.AES_Encrypt128(plain, mKey(a.u_id)), CommUtility.fConvertSHA_5(plain) };
        }

        // 다른 고객의 값, 빈 값(DBNull), 손상된 값이면 빈 인증정보가 된다 (null 이 되지 않는다)
        public void _init_decoding_obj(String argCustomerID, Object argBob1, Object argBob2)
        {
            // Resetting first means every early return leaves the empty record in place, never
            // null.
            this.auth_Info = new Auth_LiteM8_Certification();
            if (argBob1 == null || argBob1 == DBNull.Value || argBob2 == null || argBob2 == DBNull.Value || String.IsNullOrEmpty(argCustomerID)) return;

            String[] v;
            try
            {
                String plain = CommUtility.AES_Decrypt128(argBob1.ToString(), mKey(argCustomerID));
                v = plain.Split('\t');
                // Three checks: there must be exactly twelve parts, the first part must equal the
                // requested ID, and the check value must equal argBob2's text. A record written
                // for one ID is rejected when it is decoded under another.
                if (v.Length != 12 || v[0] != argCustomerID || CommUtility.fConvertSHA_5(plain) != argBob2.ToString()) return;
            }
            catch (Exception) { return; }       // 암호문이 아니거나 키가 다르다

            // Positions 0 to 11 map back in the same order that encoding wrote them.
            Auth_LiteM8_Certification a = this.auth_Info;
            a.u_id = v[0];
            a.p_code = v[1];
            a.p_num = v[2];
            // An empty part gives null; otherwise bool.Parse reads the "True" or "False" that
            // encoding wrote.
            a.p_denied = v[3] == "" ? (bool?)null : bool.Parse(v[3]);
            a.p_ex_date_s = mDate(v[4]);
            a.p_ex_date_e = mDate(v[5]);
            a.p_remaining_day = int.Parse(v[6]);
            a.s_res_date = mDate(v[7]);
            a.u_version_up_date = mDate(v[8]);
            a.u_uid = v[9];
            a.u_pc = v[10];
            a.u_sn = v[11];
        }
    }
}
