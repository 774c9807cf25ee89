/*
 * Renders the signed-in user's reminders as HTML div rows in the ph placeholder on the first
 * request. DateBand queries CalendarDaily with DateTime.MinValue, a fixed code list, the session
 * UserID and "04". It writes each row's begin date as MM-dd next to a javascript doOpen link that
 * carries the row ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.Main
{
	public class MyRemindList : BasePage
	{
		protected PlaceHolder ph;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				DateBand();
			}
		}

		private void DateBand() //绑定数据
		{
			ProjectManagerLib.CalendarDaily cd =new ProjectManagerLib.CalendarDaily();
            // The session UserID is converted to Int64 before the query.
            System.Data.DataTable dt = cd.findByDay(DateTime.MinValue, "0,1,2,3,7,8", COSystemLib.Base.PublicFuction.CNullToInt64(getSession("UserID")), "04");

			for(int i=0;i<dt.Rows.Count;i++)
			{
				ph.Controls.Add(new LiteralControl("<div class=LI>"));
				ph.Controls.Add(new LiteralControl("<span class=\"L\">"+PublicFuction.CNullToDate(dt.Rows[i]["BeginDate"]).ToString("MM-dd")+"</span>"));
				// The topic is HTML-encoded, while the row ID goes into the doOpen call unchanged.
				ph.Controls.Add(new LiteralControl("<span class=\"R\"><a href=\"javascript:doOpen("+dt.Rows[i]["ID"]+")\" class=\"Class\">"+HttpUtility.HtmlEncode(dt.Rows[i]["Topic"].ToString())+"</a></span>"));
				ph.Controls.Add(new LiteralControl("</div>"));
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
