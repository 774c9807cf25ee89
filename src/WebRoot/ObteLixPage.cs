/*
 * Base page that applies an ASP.NET theme in PreInit. The theme name comes from the
 * NewWindowsSystem cookie when it is present, otherwise from the shared DefaultThemeName, which
 * starts as "Aqua".
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;

namespace WebRoot
{
	/// <summary>
	/// 包含NewSee主题状态的页面基类
	/// </summary>
	public class ObteLixPage : System.Web.UI.Page
	{
		public static string DefaultThemeName = "Aqua";
		// 页面CSS引用
		private string cssLink = "";
		public ObteLixPage()
		{}
		//访问私有变量
		protected string CSSLink{set{cssLink = value;}}

		// 取得主题状态Cookie
		protected string GetThemeCookieName()
		{
			string cookieName = "NewWindowsSystem";
			return cookieName;
		}

		protected void Page_PreInit(Object sender, EventArgs e)
		{
			//主题初始化
			string currentTheme = DefaultThemeName;
			if (this.Page.Request.Cookies[GetThemeCookieName()] != null)
			{
				currentTheme = this.Page.Request.Cookies[GetThemeCookieName()].Value;
			}
			// Theme may only be assigned in PreInit or earlier. The cookie value is used as given,
			// as the theme name.
			this.Theme = currentTheme;
		}
	}
}
