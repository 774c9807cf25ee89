/*
 * Returns one user's messages as JSON. Page_Load reads UserID from the query (defaulting to "0"),
 * calls SystemMessage.ReadMessage and writes the rows wrapped as "({Rows:...})".
 * UserMessageReadUserID removes a sender ID from a comma-separated list.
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
using System.Text;



namespace WebRoot.SystemManagement.Message
{
	/// <summary>
	/// ReadMessage 的摘要说明。
	/// </summary>
	public class ReadMessage : BasePage
	{
		SystemMessage msg = new SystemMessage();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			string UserID = "0";

			if(Request.QueryString["UserID"] != null)
			{
				UserID = Request.QueryString["UserID"].ToString();
			}
			StringBuilder stb = new StringBuilder();
			DataTable dt = msg.ReadMessage(UserID);
			Response.Clear();
			// The parentheses let the client evaluate the text as an object-literal expression.
			// End stops any further page output.
			Response.Write("({Rows:"+PublicFunction.Data2Json(dt)+"})");
			Response.End();
				
		}

		/// <summary>
		/// 阅读改变 UserMessageUserID状态
		/// </summary>
		/// <param name="SendUserID"></param>
		public string UserMessageReadUserID(string SendUserID,string UserMessageUserID_SendUserID)
		{
			string[] UserMs = UserMessageUserID_SendUserID.Split(',');
			StringBuilder stb = new StringBuilder();
			// If the first element matches, only that leading entry is dropped: ("5","5,7,5")
			// gives "7,5". Otherwise the first element is kept and every later match is removed:
			// ("7","5,7,9,7") gives "5,9".
			if(UserMs[0] == SendUserID)
			{
				for(int i = 1;i<UserMs.Length;i++)
				{
					if(i == 1)
					{
						stb.Append(UserMs[i]);
					}
					else
					{
						stb.Append(","+UserMs[i]);
					}
				}
			}
			else
			{
				stb = new StringBuilder(UserMs[0]);
				for(int i = 1;i<UserMs.Length;i++)
				{
					if(UserMs[i] != SendUserID)
					{
						stb.Append(","+UserMs[i]);
					}
				}
			}
			return stb.ToString();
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
