/*
 * Holds one linked account's credentials and registration flag together with its remaining points,
 * per-message unit prices and sender numbers, all as public fields of one serializable object.
 */
namespace ChurchManager.Message
{
    //« C_Message_Popbill_LinkUser »
    //( 팝빌 연동회원(연결계정) 정보 : CODE_DEFINE 'LINKHUB2USER4AUTH' 에 BinaryFormatter 로 보관된다 )
    [System.Serializable]
    internal class Message_Popbill_LinkUser
    {
        public string LinkID;
        public string LinkSecretKey;
        public string CorpNum;
        public string ID;
        public bool Is_Registed;

        public double p_point;      //잔여포인트
        public float p_sms;         //단가
        public float p_lms;
        public float p_mms;
        public float p_xms;
        public System.Collections.Generic.List<string> P_SendNums;     //발신번호

        public Message_Popbill_LinkUser(string arg_LinkID, string arg_SecretKey, string arg_CorpNum, string arg_ID, bool arg_Is_Registed)
        {
            LinkID = arg_LinkID;
            LinkSecretKey = arg_SecretKey;
            CorpNum = arg_CorpNum;
            ID = arg_ID;
            Is_Registed = arg_Is_Registed;
            // The sender-number list starts empty rather than null, so callers can add to it at
            // once; the point and price fields stay zero until set.
            P_SendNums = new System.Collections.Generic.List<string>();
        }
    }
}
