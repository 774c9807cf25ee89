/*
 * Serves the operation-log list page: on load it registers the page with AjaxPro, constructs an
 * Authorization for its menu ID, and on first load defaults the begin-date box to today. The
 * browser then calls Grid through AjaxPro to fetch one page of log rows as an escaped XML-like
 * string holding the total count, page size, current page and one Item per row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using AjaxPro;
using System.Text;
namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// OperationLog 的摘要说明。
	/// </summary>
	public class OperationLog : BasePage
    {
		protected System.Web.UI.HtmlControls.HtmlForm FlowListFrom;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
		public string MenuID="90100510";
		protected System.Web.UI.WebControls.TextBox txtUserID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidUserID;
		protected System.Web.UI.WebControls.DropDownList TypeID;
		protected System.Web.UI.WebControls.TextBox beginDate;
		protected System.Web.UI.WebControls.TextBox endDate;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Utility.RegisterTypeForAjax(typeof(OperationLog));
			new Authorization(MenuID);
			if(!IsPostBack)
			{
				beginDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
			}
		}
		[AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
		public string Grid(int PageSize,int CurrentPage,string Condition)
		{
			Condition = PublicFrame.FormatCondition(Condition);
			StringBuilder sb = new StringBuilder();
			// Page size defaults to 20 when zero or negative; the incoming page number is 1-based
			// and is turned into a 0-based index clamped at 0.
			PageSize = PageSize>0?PageSize:20;
			CurrentPage --;
			CurrentPage = CurrentPage<0?0:CurrentPage;
			SystemOperationLog flow = new SystemOperationLog();
			DataTable dtfiles = flow.Query(Condition);
			// When the requested offset is past the end, the start moves to the beginning of the
			// last partial page, e.g. 45 rows, PageSize 20, page 5: 80 > 45, so begin = 45 - 5 =
			// 40 and end = 45.
			int begin = CurrentPage*PageSize>dtfiles.Rows.Count?dtfiles.Rows.Count-dtfiles.Rows.Count%PageSize:CurrentPage*PageSize;
			int end = begin+PageSize>dtfiles.Rows.Count?dtfiles.Rows.Count:begin+PageSize;
			sb.Append("<TABLE>");
			sb.Append("<Count>"+dtfiles.Rows.Count.ToString()+"</Count>");
			sb.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
			sb.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");
			for(int i=begin; i<end; i++)
			{
				sb.Append("<Item>");
				sb.Append (@"<ID CLASS=""Col0"" >");
				// The shown number is the row's position in the whole result, not within the page.
				sb.Append ("<![CDATA[\n"+(i+1).ToString());
				sb.Append ("\n]]></ID>");
				sb.Append ("<UserName><![CDATA[\n");
				sb.Append (dtfiles.Rows[i]["UserName"].ToString());
				sb.Append ("\n]]></UserName>");
				sb.Append ("<Summary><![CDATA[\n");
				sb.Append (dtfiles.Rows[i]["Summary"].ToString());
				sb.Append ("\n]]></Summary>");
				sb.Append ("<IP><![CDATA[\n");
				sb.Append (dtfiles.Rows[i]["IP"].ToString());
				sb.Append ("\n]]></IP>");
				sb.Append ("<OperatorDate><![CDATA[\n");
				sb.Append (dtfiles.Rows[i]["OperatorDate"].ToString());
				sb.Append ("\n]]></OperatorDate>");
				sb.Append("</Item>");
			}
			sb.Append (@"</TABLE>");
			// The text is escaped with JScript's escape so it reaches the client as one string for
			// the script to unescape.
			return Microsoft.JScript.GlobalObject.escape(sb.ToString());
		}
	}
}
