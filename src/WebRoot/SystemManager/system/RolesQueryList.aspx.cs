/*
 * Lists the roles under a department tree and deletes roles through AjaxPro calls. Page_Load
 * stores the department id, or "-99" when none is given, and the current user's Add, Delete and
 * Modify rights in ViewState. Grid uses Format to pull a department id out of the client's
 * condition string. It builds a filter that covers that department and every department below it,
 * and returns one page of roles as an escaped XML-like TABLE string. Del refuses to remove a role
 * that still has users or rights.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using AjaxPro;
using Microsoft.JScript;


using System.Text;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// 角色列表
	/// </summary>
	public partial class RolesQueryList : BasePage
	{
		protected HtmlForm FlowListFrom;
		protected HtmlInputButton btnAdd;
        SystemRoles sr = new SystemRoles();
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(RolesQueryList)); 
			Authorization atz = new Authorization("90104015");

			if(!IsPostBack)
			{
                // A missing or empty departmentid stores "-99" and leaves btnAdd's visibility
                // unchanged.
                if (Request.QueryString["departmentid"] == null || Request.QueryString["departmentid"].ToString().Equals(""))
                {
                    this.ViewState["departmentID"] = "-99";
                }
                else
                {
                    this.ViewState["departmentID"] = Request.QueryString["departmentid"].ToString();
                    // A department id makes btnAdd visible, but the rights check below can hide it
                    // again, so that check must stay after this line.
                    btnAdd.Visible = true;
                }

                this.ViewState["QueryStr"] ="";

				if (atz.Add == false)
				{
					btnAdd.Visible = false;
				}

				//将权限表放到页面ViewState中
				this.ViewState["Authorization_Add"] = atz.Add?"1":"0";
				this.ViewState["Authorization_Delete"] = atz.Delete?"1":"0";
				this.ViewState["Authorization_Modify"] = atz.Modify?"1":"0";
			}
        }

		#region 事件处理
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Del(long ID, string RoleID)
        {
            string msg = string.Empty;
            // Unless the Delete right is exactly true, the call returns the failure message at
            // once.
            AuthorizationNoMsg atz = new AuthorizationNoMsg("90104015");
            if (atz.Delete != true)
            {
                return GlobalObject.escape("删除失败!");
            }
            //先判断角色下是否有人，如果有人不能删除
            SystemRoleUser sru = new SystemRoleUser();
            // As on the edit page, users are checked before rights, and either one blocks the
            // delete.
            DataTable dt = sru.findByRId(RoleID.ToString());
            if (dt.Rows.Count > 0)
            {
                msg = "删除失败!已经存在该角色的员工，请先保证该角色下没有员工！";
            }
            else
            {
                //判断该角色下是否有权限
                SystemRoleRight srr = new SystemRoleRight();
                DataTable dtRole = srr.findByRoleID(RoleID.ToString());
                if (dtRole.Rows.Count > 0)
                {
                    msg = "删除失败!已经存在该角色的权限，请先保证该角色下没有权限！";
                }
                else
                {
                    // The row is deleted by ID while the checks use RoleID; a return of 100 is
                    // treated as success.
                    int iResult = sr.delete(System.Convert.ToInt64(ID));
                    if (iResult == 100)
                    {
                        msg = "操作成功!";
                    }
                    else
                    {
                        msg = "删除失败!";
                    }
                }
            }

            return GlobalObject.escape(msg.ToString());
        }
        public string Format(string Condition, out string DepartmentID)
        {
            DepartmentID = string.Empty;
            string[] cons = Condition.Split('§');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cons.Length; i++)
            {
                // A segment counts only when "departmentid" appears after its first character; a
                // segment that starts with it stays in the condition.
                if (cons[i].ToLower().IndexOf("departmentid") > 0)
                {
                    // The id is the fifth '_' part: "A_B_C_DepartmentID_7" splits into A, B, C,
                    // DepartmentID and 7, giving "7". A segment with fewer than five parts throws,
                    // and when several segments match, the last one wins.
                    DepartmentID = cons[i].Split('_')[4];
                }
                else
                    sb.Append(cons[i] + "§");
            }
            return sb.ToString();
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            //操作角色权限
            AuthorizationNoMsg atz = new AuthorizationNoMsg("90104015");

            string DepartmentID = string.Empty;

            // Format returns the other segments, but the next line replaces them, so only the
            // department filter reaches the query.
            Condition = Format(Condition, out DepartmentID);

            Condition = "";

            if (!DepartmentID.Equals(string.Empty))
            {
                // The OR clause matches any department whose ancestor path plus its own id
                // contains |id|. For AncestorID "|1|3|" and DepartmentID 7 the text is "|1|3|7|",
                // which ids 1, 3 and 7 all match. Quotes are doubled before the id is inserted.
                Condition = @" 
 OR A.DepartmentID IN( 
Select DepartmentID From System_Department Where  AncestorID+Convert(varchar(20),DepartmentID)+'|' Like '%|" + DepartmentID.Replace("'", "''") + "|%' )\n";
            }

            StringBuilder sb = new StringBuilder();

            // Paging works as in RoleDesk.Grid: a one-based page comes in, a zero-based page goes
            // out, and a page past the end falls back to the last partial page.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--; CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
           
            DataTable dt = sr.query(Condition, DepartmentID);
            int StartRow = (CurrentPage) * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : (CurrentPage) * PageSize;
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            sb.Append("<TABLE>");

            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartRow; i < EndRow; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\" >");
                // The ID cell shows the running row number, not the database id.
                sb.Append("<![CDATA[\n" + (i + 1).ToString());
                sb.Append("\n]]></ID>");

                sb.Append("<RoleName><![CDATA[\n");
                // doEdit receives the row id and the RoleID; role names are HTML-encoded before
                // going into the CDATA.
                sb.Append("<a href=\"javascript:doEdit("+ dt.Rows[i]["ID"].ToString() + ","+dt.Rows[i]["RoleID"].ToString() +");\" >"+HttpUtility.HtmlEncode(dt.Rows[i]["RoleName"].ToString())+"</a>");
                sb.Append("\n]]></RoleName>");

                sb.Append("<DepartmentName><![CDATA[\n");
                sb.Append(HttpUtility.HtmlEncode(dt.Rows[i]["DepartmentName"].ToString()));
                sb.Append("\n]]></DepartmentName>");

                sb.Append("<CreateDate><![CDATA[\n");
                sb.Append(dt.Rows[i]["CreateDate"].ToString());
                sb.Append("\n]]></CreateDate>");
                
                sb.Append("<Action CLASS=\"ColR\"><![CDATA[\n");
                // The delete link is drawn only with the Delete right, and Del checks that right
                // again on the server.
                if (atz.Delete == true)
                    sb.Append("<a href=\"javascript:doDel(" + dt.Rows[i]["ID"].ToString() + "," + dt.Rows[i]["RoleID"].ToString() + ");\" title=\"彻底删除当前员工\">删除</a>");                

                sb.Append("\n]]></Action>");

                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The result goes through the JScript escape function, so the receiver must unescape
            // it.
            return GlobalObject.escape(sb.ToString());
        }

		#endregion
    }
}
