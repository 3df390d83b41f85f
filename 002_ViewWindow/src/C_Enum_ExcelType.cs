namespace ChurchManager
{
    //« ChurchManager/ChurchClass/ExcelManager/C_Enum_ExcelMode »  --( Class )--
    //-( 엑셀 파일 불러오기, 형태 )-
    public enum ImportType { Offering = 733, Income = 734, Expense = 741, Import = 742 }
}
