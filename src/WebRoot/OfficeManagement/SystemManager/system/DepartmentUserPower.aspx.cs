/*
 * Serves a user-permission page for one department. The first GET stores the department id and a
 * normalized mode from the query string in view state and in hidden fields. Three AjaxPro methods
 * then answer client script. Grid returns one page of users matching a filter as an escaped
 * XML-like table. AddPower and DelPower pass a parsed parameter table, stamped with the session
 * user's id, to SystemUserPermission and return the first cell of the result.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;
using System.Text;
using Microsoft.JScript;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// DepartmentUserPower 的摘要说明。
	/// </summary>
	public class DepartmentUserPower : BasePage
	{
		protected HtmlInputButton btnQuery;
		protected HtmlInputButton btnDel;
		protected HtmlInputButton btnDelAll;
		protected HtmlInputButton btnBack;
		protected HtmlInputHidden DepartmentID;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Flag;
		protected System.Web.UI.HtmlControls.HtmlInputText UserName;
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Registering the page type lets client script call the AjaxMethod-marked methods
			// below, and it runs on every request, postback or not.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentUserPower));

			if(!this.IsPostBack)
			{
				// The DepartmentID query value must be present on first load, because calling
				// ToString on a missing value throws.
				this.ViewState["DepartmentID"] = Request.QueryString["DepartmentID"].ToString();
				//操作状态
				this.ViewState["Flag"] = Request.QueryString["Flag"]==null?"Manage":Request.QueryString["Flag"].ToString();
				DepartmentID.Value=this.ViewState["DepartmentID"].ToString();
				// Any mode other than Show or Doc, including a missing Flag, collapses to Manage,
				// so the page only ever holds one of these three values.
				switch(this.ViewState["Flag"].ToString())
				{
					case "Show":
						this.ViewState["Flag"]="Show";
						break;
					case "Doc":
						this.ViewState["Flag"]="Doc";
						break;
					default:
						this.ViewState["Flag"]="Manage";
						break;
				}
				// Copies the normalized mode into the hidden input so page script can read it.
				Flag.Value=this.ViewState["Flag"].ToString();
			}
		}
		#region 数据请求
		/// <summary>
		/// Client script passes a one-based page number and gets back the table string escaped with
		/// JScript escape, which it has to unescape.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string Grid(int PageSize,int CurrentPage,string Condition)
		{
			// Condition is split on 'ζ' into the filter text, the department id and an optional
			// group id. At least two parts are needed, or temp[1] throws.
			string [] temp=Condition.Split(new char[]{'ζ'});
			Condition=temp[0];
			Condition=PublicFrame.FormatCondition(Condition);
			//组织DataGrid数据
			StringBuilder sbHtml=new StringBuilder();
			// A page size of zero or less falls back to 20. The one-based page number is made
			// zero-based and clamped at 0.
			PageSize=PageSize>0?PageSize:20;
			CurrentPage=CurrentPage-1;
			CurrentPage=CurrentPage<0?0:CurrentPage;
			string groupID=temp.Length>2?temp[2]:"";
			COSystemLib.Ado.SystemUserPermission clsRoleRight = new COSystemLib.Ado.SystemUserPermission();
			System.Data.DataTable dt = clsRoleRight.QueryUser(Condition,temp[1],groupID);//根据条件和部门ID找用户
			// A page that starts past the end jumps to the start of the last partial page. With 45
			// rows, size 20 and page index 5: 100 > 45, so BeginNum = 45 - 5 = 40 and EndNum = 45.
			int BeginNum=CurrentPage*PageSize>dt.Rows.Count?dt.Rows.Count-(dt.Rows.Count%PageSize):CurrentPage*PageSize;
			int EndNum=BeginNum+PageSize>dt.Rows.Count?dt.Rows.Count:BeginNum+PageSize;
			sbHtml.Append("<TABLE>");
			// Count, PageSize and the zero-based CurrentPage head the table so the client can draw
			// its pager.
			sbHtml.Append("<Count>"+dt.Rows.Count.ToString()+"</Count>");
			sbHtml.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
			sbHtml.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");
			for(int i=BeginNum;i<EndNum;i++)
			{
				
				sbHtml.Append("<Item>");
				sbHtml.Append("<UserID CLASS=\"Col0\" >");
				sbHtml.Append("<![CDATA["+"\n");sbHtml.Append("<input type=checkbox value='"+dt.Rows[i]["UserID"].ToString()+"' ID=\"CID\" name=\"CID\">");sbHtml.Append("\n]]></UserID>");

				sbHtml.Append("<ID CLASS=\"Col0\" >");
				// The row number is the absolute position across all pages, i+1, not the position
				// within this page.
				sbHtml.Append("<![CDATA["+"\n");sbHtml.Append((i+1).ToString());sbHtml.Append("\n]]></ID>");
			
				sbHtml.Append("<AncestorName><![CDATA["+"\n");
				sbHtml.Append(dt.Rows[i]["AncestorName"].ToString());
				sbHtml.Append("\n]]></AncestorName>");

				sbHtml.Append("<UserName><![CDATA["+"\n");
				sbHtml.Append(dt.Rows[i]["UserName"].ToString());
				sbHtml.Append("\n]]></UserName>");

                sbHtml.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The delete link passes the user id straight into the client's doDel function.
                sbHtml.Append("<a href=\"javascript:doDel(" + dt.Rows[i]["UserID"].ToString() + ");\" >删除</a>");
                sbHtml.Append("\n]]></Action>");
				sbHtml.Append("</Item>");
			}
			sbHtml.Append("</TABLE>");
			return GlobalObject.escape(sbHtml.ToString());
		
		}
		#endregion 数据请求结束
		#region 增加权限
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string AddPower(string Condition)
		{
            
			// Str2HashTable turns Condition into a parameter table, and the session user is added
			// as @UserID. A session without UserID makes ToString throw, and a Condition that
			// already holds @UserID makes Hashtable.Add throw.
			Hashtable addPower=PublicFunction.Str2HashTable(Condition);
            addPower.Add("@UserID",HttpContext.Current.Session["UserID"].ToString());
            COSystemLib.Ado.SystemUserPermission clsRoleRight = new COSystemLib.Ado.SystemUserPermission();
            System.Data.DataTable dt = clsRoleRight.SetUserPower(addPower);
			// The first cell of the first result row is returned as-is. An empty result yields the
			// string -100.
			if(dt.Rows.Count>0)
			{
				return dt.Rows[0][0].ToString();
			}
			return "-100";
		}
		#endregion 增加权限结束
		#region 删除权限
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string DelPower(string Condition)
		{
			// Builds the parameters the same way as AddPower but hands them to DelUserPower, with
			// the same -100 fallback.
			Hashtable addPower=PublicFunction.Str2HashTable(Condition);
            addPower.Add("@UserID",HttpContext.Current.Session["UserID"].ToString());
            COSystemLib.Ado.SystemUserPermission clsRoleRight = new COSystemLib.Ado.SystemUserPermission();
            System.Data.DataTable dt = clsRoleRight.DelUserPower(addPower);
			if(dt.Rows.Count>0)
			{
				return dt.Rows[0][0].ToString();
			}
			return "-100";
		}
		#endregion 删除权限结束
		/// <summary>
		/// 设置界面数据
		/// </summary>
		private void setDate()
		{
		}
		protected void btnSave_Click(object sender, System.EventArgs e)
		{
		}
	}
}
