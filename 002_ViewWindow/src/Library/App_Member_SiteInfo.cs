/*
 * Holds a serializable site id and password pair, both reset to empty strings on construction.
 */
namespace ChurchManager.Library
{
	using System;

	[Serializable]
	internal class App_Member_SiteInfo
	{
		public App_Member_SiteInfo()
		{
			m_init_class();
		}

		public void m_init_class()
		{
			c_site_id = "";
			c_site_pass = "";
		}

		public string c_site_id = "";

		public string c_site_pass = "";
	}
}
