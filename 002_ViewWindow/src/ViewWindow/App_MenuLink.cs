/*
 * Keeps a menu control object together with its menu number, sub-menu number and access flags, and
 * exposes the control's enabled, visibility and checked state through properties that read and
 * write the wrapped control directly. The getters fall back to fixed defaults when the stored
 * object is not a Control, or not a RadioButton for IsChecked: enabled, Visible and null. The
 * setters do nothing in that case. The contents_IsEnable and contents_IsVisible fields are stored
 * separately and are not tied to those properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace ChurchManager.ViewWindow
{
    /// <summary>
    /// 메뉴 Control과 접근권한 정보를 묶어서 관리
    /// </summary>
    public class App_MenuLink
    {
        /// <summary>
        /// May be null or any object; the properties below act only when it is a Control or a
        /// RadioButton.
        /// </summary>
        internal object menu_object;
        internal int menu_num;
        internal int menu_sub_num;
        internal bool menu_access;
        internal bool menu_sub_access;
        internal bool contents_IsEnable;
        internal Visibility contents_IsVisible;

        public App_MenuLink()
        {
            menu_object = null;
            menu_num = 0;
            menu_access = false;
            menu_sub_num = 0;
            menu_sub_access = false;
            contents_IsEnable = true;
            contents_IsVisible = Visibility.Visible;
        }

        /// <summary>
        /// Menu numbers and access flags come from the arguments, but the contents fields always
        /// start enabled and Visible, as in the parameterless constructor.
        /// </summary>
        public App_MenuLink(object arg_MenuObject, int arg_MenuNum, bool arg_MenuAccess, int arg_MenuSubNum, bool arg_MenuSubAccess)
        {
            menu_object = arg_MenuObject;
            menu_num = arg_MenuNum;
            menu_access = arg_MenuAccess;
            menu_sub_num = arg_MenuSubNum;
            menu_sub_access = arg_MenuSubAccess;
            contents_IsEnable = true;
            contents_IsVisible = Visibility.Visible;
        }

        /// <summary>
        /// 메뉴 Control의 사용가능 여부
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                Control tmpControl = menu_object as Control;
                // A null or non-Control object reports true, so a missing control looks the same
                // as an enabled one.
                return tmpControl == null || tmpControl.IsEnabled;
            }
            set
            {
                Control tmpControl = menu_object as Control;
                if (tmpControl != null) { tmpControl.IsEnabled = value; }
            }
        }

        /// <summary>
        /// 메뉴 Control의 표시 여부
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                Control tmpControl = menu_object as Control;
                // Reports Visible when no Control is wrapped, so setting Collapsed on such an
                // entry reads back as Visible.
                return tmpControl != null ? tmpControl.Visibility : Visibility.Visible;
            }
            set
            {
                Control tmpControl = menu_object as Control;
                if (tmpControl != null) { tmpControl.Visibility = value; }
            }
        }

        /// <summary>
        /// RadioButton 메뉴의 선택 여부
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                RadioButton tmpRadio = menu_object as RadioButton;
                // Yields null both for a RadioButton with no checked state and for any object that
                // is not a RadioButton.
                return tmpRadio != null ? tmpRadio.IsChecked : null;
            }
            set
            {
                RadioButton tmpRadio = menu_object as RadioButton;
                if (tmpRadio != null) { tmpRadio.IsChecked = value; }
            }
        }
    }
}
