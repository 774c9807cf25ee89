/*
 * Page whose load handler only constructs an Authorization object with code "100505"; it binds no
 * data of its own.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement
{
	public class main : BasePage
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
            COSystemLib.Base.Authorization auth = new Authorization("100505");
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Runs InitializeComponent so that Page_Load is attached to the Load event.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
