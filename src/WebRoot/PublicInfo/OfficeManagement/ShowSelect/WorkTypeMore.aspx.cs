/*
 * Fills the lstAllUser list box through BindData on the first load only; no server code touches
 * lstSUser.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// 工作类别选择多个
	/// </summary>
	public partial class WorkTypeMore : BasePage
	{
        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender">触发事件对象</param>
        /// <param name="e">e</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Binding is skipped on postback, so the bound items are not rebound at that point.
			if (!this.Page.IsPostBack) 
			{
				new BindData("28",lstAllUser, 7, "");		//--绑定工作类别列表---
			}
		}
	}
}
