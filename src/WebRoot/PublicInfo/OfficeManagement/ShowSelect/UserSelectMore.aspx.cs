/*
 * Serves a user-picker page like UserSelectMone. On first load it writes a script that draws a
 * department tree and fills the filter lists, and it answers the same AJAX calls for user details
 * and saved groups. The preselected users can come from the username and uservalue query
 * parameters. When a userid parameter is given, they come instead from that user's UnderLingName
 * and UnderLings fields in SystemUsers. The chosen list is rebuilt only when the names and IDs
 * line up one to one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BPM;
using COSystemLib;
using System.Security.Cryptography;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;
using Microsoft.JScript;
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class UserSelectMore : BasePage
    {
        protected HtmlForm Form1;
        protected PlaceHolder jsPc;
        protected DropDownList dorr;
        protected TextBox txtUserName;
        protected DropDownList RoleID;
        protected HtmlInputText txtDepartmentName;
        protected HtmlInputHidden hidDepartmentID;
        protected Label Label3;
        protected DropDownList States;
        protected DropDownList PostID;
        protected DropDownList BusinessID;
        protected DropDownList GroupID;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;
        protected TextBox tmpValue;
        protected TextBox frmName;
        protected LinkButton LinkButtonHidden;

        /// <summary>
        /// Comma-separated names and IDs shown in lstSUser. initsetDate may overwrite them from the
        /// userid lookup.
        /// </summary>
        protected string username = "";
        protected string uservalue = "";
        /// <summary>
        /// Names a user whose stored UnderLings replace the query-string selection.
        /// </summary>
        protected string userid = "";

        protected StringBuilder jsText = new StringBuilder();
        protected string Action = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, so AjaxPro can provide client
            // proxies for this page's AjaxMethod members and DepartmentTree.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserSelectMore));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["Action"] != null)
                {
                    Action = Request.QueryString["Action"].ToString();
                }

                // Only the exact values "Doc" and "account" scope roots by getDocDepartmentsID.
                // Everything else uses the session's ManageDepartmentsID.
                if (Request.QueryString["Action"] != null && (Request.QueryString["Action"].ToString().Equals("Doc") || Request.QueryString["Action"].ToString().Equals("account")))
                {
                    // With no UserID in session, "0" is passed on.
                    string UserID = HttpContext.Current.Session["UserID"]!=null ? HttpContext.Current.Session["UserID"].ToString() : "0";
                    string DocDepartmentID = new SystemUserPermission().getDocDepartmentsID(UserID).Trim();

                    // Root departments only: Status 1 and FatherDepartmentID null, empty or '0'.
                    string strSQL = " And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
                    // Keeps every department lying on the ancestor path of a permitted department,
                    // itself included. For example, dept 9 with ancestorid "|1|5|" makes
                    // "|1|5|9|", so roots matching 1, 5 or 9 remain. An empty result list adds no
                    // limit.
                    if (DocDepartmentID.Length>0) strSQL+=" And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in ("+DocDepartmentID+") \n) \n";

                    DataTable dtDepartments = new SystemDepartment().TeeeQuery(strSQL);
                    jsText.Append("<script language=javascript> ");
                    jsText.Append("var tree = new WebFXTree('公司部门'); ");
                    for (int i = 0; i < dtDepartments.Rows.Count; i++)
                    {
                        DataRow row = dtDepartments.Rows[i];
                        string img = string.Empty;
                        // HasChild other than "1" marks a leaf and uses the file icon.
                        if (!row["HasChild"].ToString().Equals("1")) img = IPATH + "/images/tree/file.png";
                        // The name is HTML-encoded, then JS-encoded for the script literal. Action
                        // is URL-encoded, then JS-encoded, so the child loader receives the same
                        // scope. A click calls listInfo with the department ID.
                        jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(row["DepartmentName"].ToString())) + "\", \"QueryDepartmentChildren.aspx?Action=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Action)) + "&ParentID=" + row["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + row["DepartmentID"].ToString() + "')\", \"\", \"" + img + "\", \"" + img + "\"));");
                    }
                    jsText.Append("document.write(tree); ");
                    jsText.Append("</script>");
                    jsPc.Controls.Add(new LiteralControl(jsText.ToString()));
                }
                else
                {
                    string strSQL = " And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
                    // The session value is spliced straight into IN( ), so it must already be a
                    // valid ID list. Empty leaves roots unrestricted.
                    if (System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Length > 0) strSQL += " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString() + ") \n) \n";

                    DataTable dtDepartments = new SystemDepartment().TeeeQuery(strSQL);
                    jsText.Append("<script language=javascript> ");
                    jsText.Append("var tree = new WebFXTree('公司部门'); ");
                    for (int i = 0; i < dtDepartments.Rows.Count; i++)
                    {
                        DataRow row = dtDepartments.Rows[i];
                        string img = string.Empty;
                        if (!row["HasChild"].ToString().Equals("1")) img = IPATH + "/images/tree/file.png";
                        jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(row["DepartmentName"].ToString())) + "\", \"QueryDepartmentChildren.aspx?Action=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(Action)) + "&ParentID=" + row["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + row["DepartmentID"].ToString() + "')\", \"\", \"" + img + "\", \"" + img + "\"));");
                    }
                    jsText.Append("document.write(tree); ");
                    jsText.Append("</script>");
                    jsPc.Controls.Add(new LiteralControl(jsText.ToString()));
                }
                // Lists and preselection are built after the tree, still only on the first
                // request.
                initsetDate();
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initsetDate()
        {
            //初始职位
            COSystemLib.BindData bd = new COSystemLib.BindData(null, dorr, "System_Roles", "RoleName", "RoleID", null, "");
            // dorr and RoleID both show System_Roles, with RoleName as text and RoleID as value.
            COSystemLib.BindData bd1 = new COSystemLib.BindData(null, RoleID, "System_Roles", "RoleName", "RoleID", null, "");
            BindData bd2 = new BindData("30", PostID, 1, "");
            BindData bd3 = new BindData("31", States, 1, "");
            BindData bd4 = new BindData("10400501", BusinessID, 1, null);

            // Groups are limited to TableName System_Users, the same table GroupAction writes.
            DataTable tableGroup = new AdministrationLib.Public.Group().MyGroup(" And TableName='System_Users' \n");
            GroupID.ClearSelection();
            for (int i = 0; i < tableGroup.Rows.Count; i++)
            {
                GroupID.Items.Add(new ListItem(tableGroup.Rows[i]["Name"].ToString(), tableGroup.Rows[i]["ID"].ToString()));
            }
            // The placeholder with value "0" is appended last and selected by index Count - 1, so
            // a fresh page shows no group chosen.
            GroupID.Items.Add(new ListItem("---请选择---", "0"));
            GroupID.SelectedIndex = GroupID.Items.Count - 1;

            username = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["username"]);
            uservalue = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["uservalue"]);
            userid = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["userid"]);
            // The literal "undefined" in any of the three parameters counts as absent.
            if (username == "undefined")
            {
                username = "";
            }
            if (uservalue == "undefined")
            {
                uservalue = "";
            }
            if (userid == "undefined")
            {
                userid = "";
            }
            // A userid replaces whatever names and IDs came in the query string with that user's
            // UnderLingName and UnderLings values.
            if (!userid.Equals(""))
            {
                SystemUsers us = new SystemUsers();
                us.findById(userid);
                username = us.fieldByName("UnderLingName").ToString();
                uservalue = us.fieldByName("UnderLings").ToString();
            }
                // Split always returns at least one element, so an empty string gives [""]. The
                // length checks below are what reject empty input.
                string[] arrayValue = username.Split(',');
                string[] UserIDs = uservalue.Split(',');
            // Rebuilds the list only when both strings are non-empty and split into the same
            // count. For example, "A,B" with "3,4" passes, while "A,B" with "3" leaves lstSUser
            // empty.
            if (UserIDs.Length>0 && UserIDs.Length==arrayValue.Length && username.Length>0 && uservalue.Length>0)
            {
               
                string[] uservalues = new string[arrayValue.Length];
                int ss = 0;
                // Non-empty IDs are packed in order. The equal counts keep ss within the array.
                for (int i = 0; i < UserIDs.Length; i++)
                {
                    if (UserIDs[i].Length > 0)
                    {
                        uservalues[ss] = UserIDs[i];
                        ss++;
                    }
                }
                // Names pair with packed IDs by position, and empty names are skipped.
                for (int i = 0; i < arrayValue.Length; i++)
                {
                    if (arrayValue[i].Length == 0) continue;
                    ListItem li = new ListItem();
                    li.Text = arrayValue[i];
                    li.Value = uservalues[i];
                    lstSUser.Items.Add(li);
                }
            }

        }
        /// <summary>
        /// 返回单个人员信息
        /// </summary>
        /// <returns>编码后的人员信息字符</returns>
        [AjaxPro.AjaxMethod]
        public string ReturnInfo(string UserID)
        {
            string strTree = string.Empty;
            string strSql = string.Empty;

            // The result has the form "UserID#UserName#DepartmentID#DepartmentName", with the
            // department parts empty when the user has none. The ID is converted through
            // CNullToInt64 before being embedded.
            strSql = @"select Convert(varchar(20),a.UserID)+'#'+a.UserName+'#'+isnull(convert(varchar(20),b.DepartmentID),'')+'#'+isnull(b.DepartmentName,'') ReturnValue 
	from System_Users a 
	left join System_Department b on a.DepartmentID=b.DepartmentID 
	where a.UserID= " + PublicFuction.CNullToInt64(UserID).ToString();

            DataTable dt = new DataTable();
            DataSource.Query(strSql, null, dt);
            // Anything other than exactly one row returns an empty string.
            if (dt.Rows.Count == 1)
            {
                strTree = PublicFuction.CNullToStr(dt.Rows[0]["ReturnValue"]);
            }
            // Percent-encodes with JScript escape so "#" and non-ASCII text reach the client as
            // %-sequences.
            strTree = Microsoft.JScript.GlobalObject.escape(strTree);
            return strTree;
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GroupAction(string GroupID, string GroupName)
        {
            // A positive GroupID renames the group and echoes the ID. Otherwise a group is added
            // and its result returned.
            if (GroupID != "" && COSystemLib.Base.PublicFuction.CNullToInt64(GroupID) > 0)
            {
                new AdministrationLib.Public.Group().update(GroupName, "System_Users", "0", COSystemLib.Base.PublicFuction.CNullToInt64(GroupID).ToString());
                return GroupID;
            }
            else
            {
                return new AdministrationLib.Public.Group().add(GroupName, "System_Users", "0").ToString();
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string SetGroupAgent(string GroupID, string CID)
        {
            // "-1" signals a missing or non-positive GroupID; no Group call is made.
            if (COSystemLib.Base.PublicFuction.CNullToInt64(GroupID) > 0)
            {
                return new AdministrationLib.Public.Group().SetGroupAgentUsers(CID, GroupID).ToString();
            }
            else
            {
                return "-1";
            }
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string CID)
        {
            // The CID string is handed to Delete unchanged.
            return new AdministrationLib.Public.Group().Delete(CID).ToString();
        }
    }
}
