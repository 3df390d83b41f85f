namespace ChurchManager
{
    //« Connection/Enum each type »

    //--( 관리자의 권한 level )--
    public enum SystemManagerLevel
    {
        admin = 1000,
        developer = 1004,
        systemAdmin = 1010,
        user = 1011
    }


    //--( 입력 관리 체크 )--
    public enum SystemInputMode
    {
        None = 0,
        Add = 1,
        Mody = 2
    }



    //--( System Ini Versin Form )--
    public enum SystemVersion
    {
        NONE = 0,
        Lite = 1,
        /// <summary>
        /// Members from here take 2 through 7 implicitly; inserting one shifts every later value.
        /// </summary>
        CMS2DEMO,
        CMS2FREE,
        CMS2LP,
        CMS2LM,
        CMS2NTA,
        CMS2NTG
    }
} 
