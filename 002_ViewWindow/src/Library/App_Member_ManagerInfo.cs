/*
 * Holds four public text fields and is marked serializable; the constructor calls m_init_class so
 * each field starts as an empty string, not null.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Controls;

namespace ChurchManager.Library
{
    [Serializable]
    class App_Member_ManagerInfo
    {
        public String m_name;
        public String m_duty;
        public String Telephone;
        public String m_email;

        public App_Member_ManagerInfo() { this.m_init_class(); }
        /// <summary>
        /// Calling this again clears every field.
        /// </summary>
        public void m_init_class()
        {
            this.m_name = "";
            this.m_duty = "";
            this.Telephone = "";
            this.m_email = "";
        }
    }
}
