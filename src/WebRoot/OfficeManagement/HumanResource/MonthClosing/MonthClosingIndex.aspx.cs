/*
 * A page class with no server-side behaviour: Page_Load is empty and nothing else is declared.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using HumanResourceLib.Closing;

namespace WebRoot.OfficeManagement.HumanResource.MonthClosing
{
	/// <summary>
	/// MonthClosingIndex 的摘要说明。
	/// </summary>
	public class MonthClosingIndex : COSystemLib.Base.BasePage
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
