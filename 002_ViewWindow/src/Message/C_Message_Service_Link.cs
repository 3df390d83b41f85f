namespace ChurchManager.Message
{
    //« C_Message_Service_Link »
    //( 문자메뉴(14)에서 만든다 : 연결계정을 읽고 팝빌에서 잔여포인트와 단가를 가져온다 )
    internal class Message_Service_Link
    {
        internal Message_Popbill_LinkUser msg_LinkUser;
        internal Message_Popbill msg_popBill;
        internal System.Data.DataTable msg_sendNum_DT;

        internal void m_init_data()
        {
            // Re-reads the stored link account on every call, so a newly connected account
            // replaces the old one.
            msg_LinkUser = App.dbCmdHelper.auth_LinkUser_Certi_Select();

            // 페이지가 들고 있는 msg_popBill 이 새 연결계정을 보도록 한번만 만든다
            if (msg_popBill == null) msg_popBill = new Message_Popbill(msg_LinkUser);
            else msg_popBill.u_info = msg_LinkUser;

            msg_sendNum_DT = new System.Data.DataTable();    //발신번호는 쓰는 곳(_1405)에서 채운다

            msg_popBill.Set_User_GetBalance();
            // Unit costs are requested only for a registered account; the balance is requested
            // either way.
            if (msg_LinkUser.Is_Registed) msg_popBill.Set_User_GetUnitCost();
        }
    }
}
