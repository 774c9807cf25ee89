/*
 * Serves a paged list of operation-log rows through an AjaxPro method. Page_Load registers the
 * class so client script can call Grid, and on the first request stores the userid query value in
 * ViewState. Grid formats the client's condition, queries the log with HRQuery, slices out one
 * page and returns it as an escaped XML-like string.
 */
using System;
using System.Text;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	public class ChangeLogList : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;

		string MenuID = "10400510";

		#region 页面初始化

		protected void Page_Load(object sender, System.EventArgs e)
		{
			#region ajax初始化
			AjaxPro.Utility.RegisterTypeForAjax(typeof(ChangeLogList));
			#endregion

			if (!IsPostBack)
			{
				COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization(MenuID);
				
                this.ViewState["userID"] = Request.QueryString["userid"].ToString();

			}
		}
		#endregion

		#region Ajax 方法
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string Grid(int PageSize,int CurrentPage,string Condition)
		{
			Condition = COSystemLib.PublicFrame.FormatCondition(Condition);
			COSystemLib.Base.Authorization auth=new COSystemLib.Base.Authorization(MenuID);
			StringBuilder sshow=new StringBuilder();
			// A non-positive page size falls back to 20, and the client's 1-based page number
			// becomes a 0-based index that is never below 0.
			PageSize=PageSize>0?PageSize:20;
			CurrentPage--;
			CurrentPage=CurrentPage<0?0:CurrentPage;
			System.Data.DataTable dt =new COSystemLib.Ado.SystemOperationLog().HRQuery(Condition);
			// A page past the end is pulled back to the start of the last partial page: 45 rows at
			// size 20 with page 5 give index 4, and 80 > 45, so start = 45 - 5 = 40 and end = 45.
			int start=CurrentPage*PageSize>dt.Rows.Count?dt.Rows.Count-dt.Rows.Count%PageSize:CurrentPage*PageSize;
			int end=start+PageSize>dt.Rows.Count?dt.Rows.Count:start+PageSize;
			
			sshow.Append("<TABLE>");
			sshow.Append("<Count>"+dt.Rows.Count.ToString()+"</Count>");
			sshow.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
			// The returned CurrentPage is the 0-based index, not the number the client sent.
			sshow.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");
			
			for(int i=start;i<end;i++)
			{
				sshow.Append("<Item>");
				sshow.Append("<ID CLASS=\"Col0\" >");
				// The row number is the 1-based position in the whole result, not in the page.
				sshow.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">"+(i+1).ToString()+"</span>");
				sshow.Append("\n]]></ID>");
				sshow.Append("<BusinessUserName><![CDATA[\n"+dt.Rows[i]["BusinessUserName"].ToString()+"\n]]></BusinessUserName>");
				sshow.Append("<Summary><![CDATA[\n"+dt.Rows[i]["Summary"].ToString()+"\n]]></Summary>");
				sshow.Append("<UserName><![CDATA[\n"+dt.Rows[i]["UserName"].ToString()+"\n]]></UserName>");
				sshow.Append("<OperatorDate><![CDATA[\n"+COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["OperatorDate"],"yyyy-MM-dd HH:mm:ss")+"\n]]></OperatorDate>");
				sshow.Append("</Item>");
			}
			sshow.Append("</TABLE>");
			
			// escape encodes the markup so it can be returned to the client script as a plain
			// string.
			return Microsoft.JScript.GlobalObject.escape(sshow.ToString());
		}

		#endregion
	}
}
