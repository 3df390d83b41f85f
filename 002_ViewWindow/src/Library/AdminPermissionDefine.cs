/*
 * Builds a fixed list of permission entries, each pairing a class string and a code string with
 * three allow flags, and wraps it in an object whose constructor fills that list. Calling
 * mf_Init_Class again resets the list to the same entries, all flags false. A separate WPF window
 * only loads its markup-defined content.
 */
using System.Windows;
using System.Collections;
using System.Windows.Controls;

namespace ChurchManager.Library
{
    public class AdminPermissionDefineField
    {
        protected internal string amp_Class;
        protected internal string amp_Code;
        protected internal bool is_Allow;
        protected internal bool is_Allow_Sub;
        protected internal bool is_Allow_DSub;

        /// <summary>
        /// The public constructor leaves both strings null, so callers outside the assembly get an
        /// empty entry.
        /// </summary>
        public AdminPermissionDefineField()
        {
            amp_Class = null;
            amp_Code = null;
            is_Allow = false;
            is_Allow_Sub = false;
            is_Allow_DSub = false;
        }

        protected internal AdminPermissionDefineField(string arg_amp_Class, string arg_amp_Code, bool arg_Allow, bool arg_Allow_Sub, bool arg_Allow_DSub)
        {
            amp_Class = arg_amp_Class;
            amp_Code = arg_amp_Code;
            is_Allow = arg_Allow;
            is_Allow_Sub = arg_Allow_Sub;
            is_Allow_DSub = arg_Allow_DSub;
        }
    }

    public class AdminPermissionDefine
    {
        /// <summary>
        /// ArrayList is untyped, so readers must cast each element back to
        /// AdminPermissionDefineField.
        /// </summary>
        protected internal System.Collections.ArrayList permissionList;

        public AdminPermissionDefine()
        {
            mf_Init_Class();
        }

        public void mf_Init_Class()
        {
            // Clearing an existing list instead of replacing it keeps any outside reference to the
            // same list in step with the reset.
            if (permissionList == null)
            {
                permissionList = new System.Collections.ArrayList();
            }
            else
            {
                permissionList.Clear();
            }
            // In these entries the class string goes with code length: "1" with two characters,
            // "2" with four, "3" with six.
            permissionList.Add(new AdminPermissionDefineField("1", "11", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("1", "12", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("1", "13", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("1", "14", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("1", "15", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1101", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1102", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1103", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1201", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1202", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("2", "1203", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("3", "120101", false, false, false));
            permissionList.Add(new AdminPermissionDefineField("3", "120102", false, false, false));
            // This entry comes after the class "3" entries, so list order is not grouped by class.
            permissionList.Add(new AdminPermissionDefineField("2", "1501", false, false, false));
        }
    }
}

namespace ChurchManager.ViewWindow.WinEmbed.notice
{
    public partial class _20170629_notice_NotConnect : System.Windows.Window
    {
        public _20170629_notice_NotConnect()
        {
            // Generated WPF method that builds the window from its XAML.
            InitializeComponent();
        }
    }
}
