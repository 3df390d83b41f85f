namespace ChurchManager
{
    //« ChurchManager/ChurchClass/Enum_ChurchManager »  --( Class 단순 Enum Namspace )--

    //--( 옵션 설정 )--
    //(  --( DataServer Type )--
    public enum EmOptionEditMode { useInitMode = 1, useUsingMode = 2 }
    /// <summary>
    /// Members after None take 1 to 4 in the order written, so inserting or reordering a member
    /// changes any value stored as a number. Application_Startup resets the server type to None.
    /// </summary>
    public enum DataServerType { None = 0, FbEmbed, FbEmbedConfig, FbNetwork, WebREST }


    //--( Page Action Mode )--
    //( View 의 page 자체의 action mode )
    public enum EmPageActMove { Insert = 0, Mody = 1, View = 2 }


    //--( 관리자 정보 수정사항 )--
    //( Admin 정보 수정시 어떤것을 기준으로 할지 )
    public enum EmPageAdminEditMode { modeId, modeDt }


    //--( 문자메세지 종류 )--
    public enum EmMunJaType { sms = 0, lms = 1, mms }


    //--( 우편번호 검색 형태 )--
    public enum EmZipCodeSearch { Nomal = 0 }


    //--( enum )-- ( 성도정보 상세 팝업 창의 행위 )
    public enum EmChristDetailButton
    {
        none, saveToNew, saveToMody, SaveToClose, saveToAddFamily,
        modyToNone, modyToClose,      ModyBaseToNewFamily
    }


    //--( 사용하는 그리드의 Distinct 타입 )--
    public enum ChurchGridTreeAction { None = 0, DataGet = 1, AutoFocus = 2, RowChange = 3, ColumnChange = 4, MouseUp = 5, TouchUp = 6, ButtonUP = 7, ButtonDown = 8 }


    //--( 암호화 형태 )--
    public enum EmTextEncodingType { MD5 = 0, SHA5, SHA5_Add, AES128, MD5_Old = MD5 }


    //--( 단축키 형태 Binding )--
    public enum ChristMoveAction { Left, Right, Up, Down, Center, LeftUp, LeftDown, RightUp, RightDown }


    /// <summary>
    /// The numeric values follow declaration order, starting at None = 0. Reordering members
    /// changes any value kept as a number.
    /// </summary>
    public enum ChristMemberFilter { None, DetailFilter, AllFilter, ChristSEQ, ChristCode, ChristName, Birthday, TelNo, HpNo, Email }
}
