/*
 * Holds eight public text fields plus an image byte array and a flag, and is marked serializable.
 * The constructor calls m_init_class, so a new instance starts with empty strings rather than
 * null.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Controls;

namespace ChurchManager.Library
{
    // Member_CropInfo
    [Serializable]
    class App_Member_CropInfo
    {
        public String c_name;
        public String c_number;
        public String CeoName;
        public String c_bizType;
        public String c_bizClass;
        public String c_address;
        public String Telephone;
        public String c_email;

        /// <summary>
        /// Starts as null, not an empty array, so code must check for null before reading it.
        /// </summary>
        public byte[] c_image_bm;
        public bool c_image_bm_update;

        public App_Member_CropInfo() { this.m_init_class(); }
        /// <summary>
        /// Calling this again resets an existing instance.
        /// </summary>
        public void m_init_class()
        {
            this.c_name = "";
            this.c_number = "";
            this.CeoName = "";
            this.c_bizType = "";
            this.c_bizClass = "";
            this.c_address = "";
            this.Telephone = "";
            this.c_email = "";

            this.c_image_bm = null;
            this.c_image_bm_update = false;

        }
    }
}
