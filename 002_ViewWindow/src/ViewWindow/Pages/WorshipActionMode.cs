namespace ChurchManager.ViewWindow.Pages
{
    //« ChurchManager/ViewWindow/Page/View_Page_Worship »
    //-( 예배관리 )-

    //--( 예배 화면의 동작 형태 )--
    public enum WorshipActionMode { Regist = 0, Update = 1, View = 2, hiddle = 3 }
}
