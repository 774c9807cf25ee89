/*
 * Fills lstAllUser through BindData on the first request only; on postbacks the list keeps the
 * items restored from view state.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// PostSelectMore 的摘要说明。
	/// </summary>
	public class PostSelectMore : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.WebControls.ListBox lstAllUser;
		protected System.Web.UI.WebControls.ListBox lstSUser;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(!this.Page.IsPostBack)
			{
				BindData bd = new BindData("30",lstAllUser,7,"");
			}
		}
	}
}
