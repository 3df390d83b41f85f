namespace ChurchManager
{
    //« Earth/ChurchClass/ChurchOfflineEnum »  --( Class 단순 Enum Namspace )--
    public enum SelectedChristMode { None = 0, LocalWorship, SimpleChristianData, SimpleOrganization, FamilyListFast }
}
