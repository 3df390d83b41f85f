/*
 * A plain holder of code-definition values, every field typed as object so it can take a database
 * value or DBNull as read.
 */
namespace ChurchManager.Library
{
    /// <summary>
    /// ViewModels들의  요약 설명입니다.
    /// </summary>
    public class ChristCodeDefine
    {
        public object _CDD_SEQ;
        public object _CDD_CODE;
        public object _CDD_TEXT;
        public object _CDD_VALUE;
        public object _CCD_CAN_USED;

        //C:보이기      , T:병합       : M:상위-공통-표시    , G:그리드표시
        public object _CDD_SHOW_MANAGE;
        public object _CCD_CAN_DELETE;
        public object _CCD_CAN_PDELETE;
        public object _CDD_TYPE;
        public object _CDD_MAX_DEPTH;
        public object _CDD_SORT_NO;

        //규칙관련
        public object _CDD_CAN_MODY;

        /// <summary>
        /// Sets each field to null explicitly, which object fields already default to, so nothing
        /// has a value until a caller fills it.
        /// </summary>
        public ChristCodeDefine()
        {
            _CDD_SEQ = null;
            _CCD_CAN_USED   = null;
            _CDD_SHOW_MANAGE = null;
            _CCD_CAN_DELETE = null;
            _CCD_CAN_PDELETE = null;
            
            _CDD_CODE = null;
            _CDD_TEXT = null;
            _CDD_VALUE = null;

            _CDD_TYPE = null;
            _CDD_MAX_DEPTH = null;
            _CDD_SORT_NO = null;

            _CDD_CAN_MODY = null;
        }
    }
}
