/*
 * Carries an address picked in page script over into .NET code. ScriptingHelper_DaumPost is given
 * to a browser control as its scripting object. When the page calls Callback_DaumPost, the five
 * values are trimmed into one address object owned by the helper, and that object is passed to the
 * owner's activePost.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;

namespace ChurchManager.ViewWindow {

    public class ScriptingHelper_DaumPost_Address
    {
        public bool isEmpty;
        public String zonecode;
        public String postcode1;
        public String postcode2;
        public String fullRoadAddr;
        public String jibunAddress;

        public ScriptingHelper_DaumPost_Address()
        {
            // isEmpty starts true, and the receiver sets it to false in activePost, so a value
            // still true means no address came back.
            this.isEmpty = true;
            this.zonecode = "";
            this.postcode1 = "";
            this.postcode2 = "";
            this.fullRoadAddr = "";
            this.jibunAddress = "";
        }
    }


    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisibleAttribute(true)]
    public class ScriptingHelper_DaumPost
    {
        private  i_ScriptingHelper_DaumPost_CallBack callBack_Obj;
        private ScriptingHelper_DaumPost_Address callBack_Address;

        public ScriptingHelper_DaumPost(i_ScriptingHelper_DaumPost_CallBack argObject)
        {
            this.callBack_Obj = argObject;
            this.callBack_Address = new ScriptingHelper_DaumPost_Address();
        }

         /// <summary>
         /// Reuses the same address instance on every call, so each call overwrites the values from
         /// the one before.
         /// </summary>
         public void Callback_DaumPost(String zonecode , String postcode1, String postcode2, String fullRoadAddr, String jibunAddress)
         {
             this.callBack_Address.zonecode = zonecode.Trim();
             this.callBack_Address.postcode1 = postcode1.Trim();
             this.callBack_Address.postcode2 = postcode2.Trim();
             this.callBack_Address.fullRoadAddr = fullRoadAddr.Trim();
             this.callBack_Address.jibunAddress = jibunAddress.Trim();

             callBack_Obj.activePost(this.callBack_Address);
         }
    }
}
