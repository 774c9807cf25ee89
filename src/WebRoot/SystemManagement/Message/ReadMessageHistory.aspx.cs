/*
 * Returns one page of the message history between the session user and the UserID query value as
 * GB2312-declared XML. When no UserID is given, the page returns without writing anything.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;


namespace WebRoot.SystemManagement.Message
{
	/// <summary>
	/// ReadMessageHistory 的摘要说明。
	/// </summary>
	public class ReadMessageHistory : BasePage
	{
		SystemMessage msg = new SystemMessage();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			string UserID ;
			if(Request.QueryString["UserID"] != null)
			{
				UserID = Request.QueryString["UserID"].ToString();
			}
			else
			{
				return;
			}
			// Page is 0-based with 20 rows per page, so Page=2 covers rows 40 to 59. A page past
			// the end produces an empty Message element.
			int Page = 0;
			int rows_i = 20;
			if(Request.QueryString["Page"] != null)
			{
				Page = COSystemLib.Base.PublicFuction.CStrToInt(Request.QueryString["Page"].ToString());
			}
		
			
			string MyUserID = getSession("UserID").ToString();
			string s = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
			s += "<Message>\n";

			// The whole history is fetched and sliced in memory.
			DataTable dt = msg.getHistoryMessage(MyUserID,UserID);

			int i = 0;
			i = Page*rows_i;
			int j = i+20;
			while(i < j && i<dt.Rows.Count)
			{
				s += "<item>\n";
				s = s+"<SendUserID>"+dt.Rows[i]["SendUserID"].ToString()+"</SendUserID>\n";
				s = s+"<SendUserName>"+dt.Rows[i]["UserName"].ToString()+"</SendUserName>\n";
				// Only Content is HTML-encoded; the IDs and names are written as they are.
				s = s+"<Content>"+Server.HtmlEncode(dt.Rows[i]["Content"].ToString())+"</Content>\n";
				// The send date uses the default DateTime text for the server culture.
				s = s+"<SendDate>"+Convert.ToDateTime(dt.Rows[i]["WakeTime"]).ToString()+"</SendDate>\n";
				s += "</item>\n";
				i ++;
			}

			s += "</Message>\n";

			Response.Clear();
			Response.Write(s);
			// End stops further output so only the XML is sent.
			Response.End();
				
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
