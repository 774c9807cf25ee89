/*
 * Lets the logged-in user choose an online status from a radio list and save it. The first GET
 * stores the user ID in ViewState and fills the list through BindData. Save writes the choice
 * through SystemOnline.updateStatus and emits script that closes the parent window and reloads a
 * frame; Close only closes the window.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// Mystatus 的摘要说明。
	/// </summary>
	public class Mystatus : BasePage
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnClose;
		protected System.Web.UI.WebControls.RadioButtonList status;
		protected System.Web.UI.HtmlControls.HtmlForm System_UserPassWord_Change;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		/// <summary>
		/// One SystemOnline per page instance, used only by the save handler.
		/// </summary>
		SystemOnline so = new SystemOnline();
 
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The ID is kept in ViewState on the first load, so the save handler reads it from
				// there on the postback.
				this.ViewState["userID"] =getSession("userid").ToString();
				setData();
			}
		}
 
		#region 重载方法
 
		protected override void setData()
		{
			// The BindData constructor fills the status list; the object itself is not kept.
			COSystemLib.BindData bd = new COSystemLib.BindData("18",status,1,"1");
		}

		#endregion

		#region Web 窗体设计器生成的代码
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// With no radio item selected, SelectedValue is an empty string and that is what gets
			// saved.
			so.updateStatus(status.SelectedValue,this.ViewState["userID"].ToString());
			
			// Response.Write output comes before the page markup, while the script added to jsPc
			// is rendered inside the page.
			Response.Write("<script language=javascript>parent.window.close();</script>");
			jsPc.Controls.Add(new LiteralControl("<script language=javascript>parent.main_fr.location='HomePageToolPanle.aspx';</script>"));
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Response.Write("<script language=javascript>parent.window.close();</script>");
		}
	}
}
