/*
 * Serves the desk's timed-message list to client script through AjaxPro methods. Page_Load
 * registers this class for Ajax calls and, on the first load only, seeds the "strWhere" view-state
 * filter. Grid turns a condition into a query for SystemTimeMessage.findIMessage, cuts one page
 * from the rows it returns and sends back an escaped XML-like table whose cells hold HTML in
 * CDATA. Del removes messages by a comma-separated ID list, and DelAll removes them by condition.
 * Each Ajax method builds its own SystemTimeMessage for its call.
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
using COSystemLib;
using AjaxPro;
using System.Text;
using Microsoft.JScript;


namespace WebRoot.SystemManagement.Desk
{
	/// <summary>
	/// 消息查看中心 的摘要说明。
	/// </summary>
	public class TimeMessageList : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnDel;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnDelAll;
		protected System.Web.UI.WebControls.Label flowBeginDateLab;
		protected System.Web.UI.WebControls.TextBox BeginDate;
		protected System.Web.UI.WebControls.TextBox EndDate;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox Title;
		protected System.Web.UI.WebControls.Label titleLab;
		protected System.Web.UI.WebControls.CheckBoxList IsWake;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.CheckBoxList IsRead;

		SystemTimeMessage stm = new SystemTimeMessage();
		protected int intCurrentPage=0;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Utility.RegisterTypeForAjax(typeof(TimeMessageList)); // 注册 Ajax方法
			// 初始化 页面权限
			Authorization autho = new Authorization("100580");
			// Only the first GET sets the filter to unread messages; later postbacks keep whatever
			// view state carries.
			if(!this.IsPostBack)
			{
				this.ViewState["strWhere"] = " And IsRead=0 ";
			} 
		}		

		/// <summary>
		/// 异步状态下的设置
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
		public string Grid(int PageSize,int CurrentPage,string Condition)
		{
			// "TrainingToMe" is the only preset: it replaces the caller's text with a fixed filter
			// on four type IDs, matching rows where either the read flag or the finish flag is 0.
			// Any other value goes through PublicFrame.FormatCondition.
			switch(Condition)
			{
				case "TrainingToMe":
					Condition = " And A.TypeID IN(10053505,10053705,104030,104032) And (A.IsRead IN(0) OR A.IsFinish IN(0)) \n";
					break;
				default:
					Condition = PublicFrame.FormatCondition(Condition);
					break;
			}
			
		
			StringBuilder stb;
			stb = new StringBuilder();

			//每页显示行数
			PageSize = PageSize>0?PageSize:20;
			//当前显示第几页
			CurrentPage--;
			// The client sends a 1-based page, which becomes 0-based here and is clamped at 0, so
			// both 0 and negative values give the first page.
			CurrentPage = CurrentPage<0?0:CurrentPage;

			// Every matching row is fetched and paging happens in memory. Start is page*size, but
			// if that passes the row count it falls back to the start of the last partial page.
			// For example, 45 rows, size 20 and page index 5 give 100>45, so start is 45-5=40 and
			// end is min(60,45)=45. With 40 rows the same request gives start 40 and an empty
			// page.
			System.Data.DataTable dt = new SystemTimeMessage().findIMessage(Condition);
			
			//起始行 Start
			int intStart = CurrentPage*PageSize > dt.Rows.Count?(dt.Rows.Count-dt.Rows.Count%PageSize):CurrentPage*PageSize;

			
			//终了行 End
			int intEnd = intStart+PageSize>dt.Rows.Count?dt.Rows.Count:intStart+PageSize;

			
			stb.Append("<TABLE>");
			// Count is the total of matched rows, not the rows on this page, so the client can
			// work out the number of pages.
			stb.Append("<Count>"+dt.Rows.Count.ToString()+"</Count>");
			stb.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
			// The page echoed back is the 0-based index, not the value the client sent.
			stb.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");
			for(int i=intStart; i<intEnd; i++)
			{
				string strLocation = "";
				// The location is HTML-encoded. Then relative "../" paths that follow a quote or a
				// pipe are rebased onto IPATH, and ";void(0);" is appended so that a javascript:
				// location evaluates to nothing instead of replacing the page.
				string strNewLocation = Server.HtmlEncode(dt.Rows[i]["Location"].ToString());
				strNewLocation = strNewLocation.Replace("'../","'"+IPATH+"/").Replace("|../","|"+IPATH+"/") + ";void(0);";
				// Calls written as ":Process" are redirected to top.Process so they run in the top
				// window.
				strNewLocation = strNewLocation.Replace(":Process",":top.Process");
				strLocation = strNewLocation;
				stb.Append("<Item>");
				// The row ID appears both as the CID attribute and as the checkbox value; the
				// checked values are what reach Del as its comma list.
				stb.Append("<ID CLASS=\"Col0\" CID=\""+dt.Rows[i]["ID"].ToString()+"\">");
				stb.Append("<![CDATA[\n" + "<input type=checkbox value='"+dt.Rows[i]["ID"].ToString()+"' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
				stb.Append("\n]]></ID>");
				stb.Append("<ID CLASS=\"Col0\" ><![CDATA[\n");
				// The row number comes from the absolute index, so it runs across pages: the first
				// row of page 3 at size 20 shows 41.
				stb.Append((i+1).ToString());
				stb.Append("\n]]></ID>");
				stb.Append("<SendUserName><![CDATA[\n");
				stb.Append(dt.Rows[i]["SendUserName"].ToString());
				stb.Append("\n]]></SendUserName>");
				stb.Append("<Title><![CDATA[\n");
				// Clicking marks the message read through top._Wake.GetRead and falls back to
				// parent._Wake when the call on top throws.
				stb.Append("<a  href=\""+strLocation+"\" onclick=\"try{top._Wake.GetRead("+dt.Rows[i]["ID"].ToString()+");}catch(e){parent._Wake.GetRead("+dt.Rows[i]["ID"].ToString()+");}\" >"+Server.HtmlEncode(dt.Rows[i]["Content"].ToString())+"</a>");
				stb.Append("\n]]></Title>");
				stb.Append("<WakeDateTime><![CDATA[\n");
				// WakeDateTime goes through CNullToDate with a fixed pattern rather than the
				// server culture's format.
				stb.Append(PublicFuction.CNullToDate(dt.Rows[i]["WakeDateTime"],"yyyy-MM-dd HH:mm:ss"));
				stb.Append("\n]]></WakeDateTime>");
				//加上是否唤醒
				stb.Append("<IsWake><![CDATA[\n");
				stb.Append(dt.Rows[i]["IsWake"].ToString());
				stb.Append("\n]]></IsWake>");
				//加上阅读状态
				stb.Append("<IsRead><![CDATA[\n");
				stb.Append(dt.Rows[i]["IsRead"].ToString());
				stb.Append("\n]]></IsRead>");

				//功能项
				stb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
				// The delete link hands the ID to the client's doDel. The read link repeats the
				// title's href and its mark-read handler.
				stb.Append("<a href=\"javascript:doDel("+dt.Rows[i]["ID"].ToString()+");\" >删除</a>");
				stb.Append(" <a href=\""+strLocation+"\" onclick=\"try{top._Wake.GetRead("+dt.Rows[i]["ID"].ToString()+");}catch(e){parent._Wake.GetRead("+dt.Rows[i]["ID"].ToString()+");}\" >阅读</a>");
				stb.Append("\n]]></Action>");

				stb.Append("</Item>");
			}
			stb.Append("</TABLE>");
			// The whole markup is escaped with JScript escape, so the client has to unescape it
			// before parsing the table.
			return GlobalObject.escape(stb.ToString()); 
		}


		/// <summary>
		/// 异步状态下的删除
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
		public int Del(string CID)
		{
			string[] sCID;//操作ID数组
			string strIDs;//要处理的ID列表
			int iRetVal=-1;//操作结果
			
			// Each piece is turned into an integer string before it joins the list passed to
			// delete. A piece whose conversion throws is skipped so the other IDs are still
			// deleted.
			sCID = CID.Split(',');
			strIDs = "";

			for (int i =0;i<sCID.Length;i++)
			{
				try
				{
					if( i == sCID.Length-1 ) 
					{
						strIDs += PublicFuction.CStrToInt(sCID[i]).ToString();
					}
					else
					{
						strIDs = strIDs + PublicFuction.CStrToInt(sCID[i]).ToString() + ",";
					}
					
				}
				catch
				{
					//执行错误不影响其他ID清除
				}
			}

			// If no ID survives, the method returns -1 and never calls delete.
			if( strIDs.Length < 1) return -1;

			//删除操作
			iRetVal = new SystemTimeMessage().delete(strIDs);
			
			return iRetVal;

		}

		/// <summary>
		/// 清空全部消息
		/// </summary>
		/// <param name="Condition"></param>
		/// <returns></returns>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
		public string DelAll(string Condition)
		{

			// When a user is in session, the delete is narrowed to messages addressed to that
			// user; otherwise only the formatted condition applies.
			Condition = PublicFrame.FormatCondition(Condition);
			
			if (Session["UserID"] != null)
			{
				Condition += "And ToUserID="+ PublicFuction.CNullToInt(Session["UserID"]) ;
			}

			ReturnCode rc = new SystemTimeMessage().DelWake(Condition);
			// The caller gets a positive code as text on success, or the summary message
			// otherwise.
			return rc.Code>0?rc.Code.ToString():rc.Summary;

		}


		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so anything it wires is in place before the
		/// Init event is raised.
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
		}
		#endregion
	}
}
