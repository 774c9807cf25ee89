/*
 * Opens the message window for chatting with a colleague. On the first load it sets the
 * application flag for the current user and, when a Name is given, fills hidden fields with both
 * parties' IDs and names for the client script.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;


namespace WebRoot.SystemManagement.Message
{
	/// <summary>
	/// Message 的摘要说明。
	/// </summary>
	public class Message : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputHidden UserNameH;
		protected System.Web.UI.HtmlControls.HtmlInputHidden UserIDH;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ToUserIDH;
		protected System.Web.UI.HtmlControls.HtmlInputHidden ToUserNameH;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Label UserName;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if (!IsPostBack) 
			{
				// The lock keeps concurrent requests from writing application state at the same
				// time. Receive sets the same "UserMessageUserID"+ID key to "1" for a recipient.
				Application.Lock();
				Application["UserMessageUserID"+getSession("UserID").ToString()] = "1" ;
				Application.UnLock();
				setData();
			}
		}

		protected override void setData()
		{
			// 同事id
			if(Request.QueryString["Name"] != null)
			{
				// Only the visible label is HTML-encoded. A UserID query value must come with
				// Name, since it is read unchecked.
				UserName.Text = HttpUtility.HtmlEncode(Request.QueryString["Name"].ToString());
				ToUserIDH.Value = Request.QueryString["UserID"].ToString();
				ToUserNameH.Value = Request.QueryString["Name"].ToString();
				UserIDH.Value = getSession("UserID").ToString();
				UserNameH.Value = getSession("UserName").ToString();
			}
		}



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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
