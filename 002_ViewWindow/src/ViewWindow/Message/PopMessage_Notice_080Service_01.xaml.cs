/*
 * Notice popup window that closes from its button and, once initialized, takes on the main frame
 * window's current DevExpress theme name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ChurchManager.Library;
using DevExpress.Xpf.Core;

namespace ChurchManager.ViewWindow.Message
{
	/// <summary>
	/// PopMessage_Notice_080Service_01.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class PopMessage_Notice_080Service_01 : DXWindow
	{
		public PopMessage_Notice_080Service_01()
		{
			InitializeComponent();
		}

		private void close_Button_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void DXWindow_Initialized(object sender, EventArgs e)
		{
			string theme_name = App.Get_App_MainFrameWindow().ucms_dxTheme_Get_name();

			// Comparing first means the theme is set only when the window's own theme name differs
			// from the main frame's.
			if (DevExpress.Xpf.Core.ThemeManager.GetThemeName(sender as DependencyObject) != theme_name)
			{
				DevExpress.Xpf.Core.ThemeManager.SetThemeName(sender as DependencyObject, theme_name);
			}
		}
	}
}
