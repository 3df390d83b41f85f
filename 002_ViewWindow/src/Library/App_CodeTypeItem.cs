/*
 * Holds one code-table entry as public fields, mostly nullable, and puts every field into its
 * empty state on construction through mf_Initital_Control, which can also be called later to clear
 * a reused instance.
 */
using System;

namespace ChurchManager.Library
{
    public class App_CodeTypeItem
    {
        public Int32? seq;
        public string code;
        public string text;
        public string value;
        public Int32 sort;

        public Int32? group_fk;
      
        public bool? used;
        public bool? deleted;

        public Int32? DetailKey1;
        public Int32? DetailKey2;
        public Int32? DetailKey3;

        public string fk_view;
        public string fk_view1;
        public string fk_view2;
        public string fk_view3;

        public App_CodeTypeItem()
        {
            // #. 초기화
            mf_Initital_Control();
        }

        /// <summary>
        /// Sets reference and nullable fields to null; sort is a plain Int32, so 0 is the only
        /// reset value it can take.
        /// </summary>
        public void  mf_Initital_Control()
        {
            this.seq = null;
            this.code = null;
            this.text = null;
            this.value = null;
            this.sort = 0;

            this.group_fk = null;

            this.used = null;
            this.deleted = null;

            this.DetailKey1 = null;
            this.DetailKey2 = null;
            this.DetailKey3 = null;

            this.fk_view = null;
            this.fk_view1 = null;
            this.fk_view2 = null;
            this.fk_view3 = null;
        }
    }
}
