namespace ChurchManager
{
    //« Earth/Enum each type »

    //-- 교인 현황 조회시 사용 Mode --
    public enum EmSearchOfferingChristMode {
                                              /// <summary>
                                              /// Values are set explicitly, so reordering members
                                              /// keeps their numbers.
                                              /// </summary>
                                              allDebtor = 0,
                                              Debtor_Christ = 1,
                                              Debtor_NotChrist = 2
                                            }
}
