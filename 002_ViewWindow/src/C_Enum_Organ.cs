namespace ChurchManager
{
    //« Earth/Enum each type »

    //-- Organ SEQ --
    public enum EmOrganType { Admin = 749,
                              /// <summary>
                              /// Codes run 749 to 752 and do not overlap the paymentType or
                              /// ImportType values.
                              /// </summary>
                              Local = 750, 
                              Teaching = 751,
                              Service = 752
                            }


    //-- 형태가 섞이지 않도록, 별도로 관리 --
    public enum paymentType { Nomal = 735, 
                              Etc = 736
                              } // 일반 헌금, 기타 헌금
}
