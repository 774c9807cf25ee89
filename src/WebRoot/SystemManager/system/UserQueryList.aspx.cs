/*
 * Backs an employee list page and the calls its browser makes. Page_Load hands a request with
 * CallFunc=SetUserRole to SetUserRole1, which writes its own JSON response and ends the request.
 * Otherwise, on the first load, it stores the department filter and an empty query string in
 * ViewState, records the client address in a hidden field and sets button visibility from the
 * Authorization checks. Grid renders the list, and the remaining AjaxPro methods act on single
 * users. Most of them check a flag of AuthorizationNoMsg with the page's code before acting, and
 * they return an escaped string.
 */
using System;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib;
using System.Text;

namespace WebRoot.SystemManager.system
{
    public class UserQueryList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm FlowListFrom;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAttend;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSetDepartment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden IPAddress;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.DropDownList userStatus;
        protected System.Web.UI.WebControls.TextBox Account;
        protected System.Web.UI.WebControls.DropDownList RoleID;

        /// <summary>
        /// Operation log writer that ResetSalaryPass and SetUserRole1 use to record a successful
        /// change, with the operator taken from the session.
        /// </summary>
        SystemOperationLog sol = new SystemOperationLog();
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserQueryList));
            // Built before the CallFunc branch, but only read on the first load below.
            Authorization czqx = new Authorization("90104010");

            // A request carrying CallFunc=SetUserRole is served entirely by SetUserRole1, which
            // clears and ends the response, so none of the first-load setup runs for it.
            string actionType = Request["CallFunc"] != null ? Request["CallFunc"].ToString() : string.Empty;

            switch (actionType)
            {
                case "SetUserRole":
                    SetUserRole1();
                    return;
            }

            if (!IsPostBack)
            {

                // Set only on the first load; after that the hidden field keeps whatever value is
                // posted back.
                this.IPAddress.Value = Request.UserHostAddress;
                if (Request.QueryString["departmentid"] == null || Request.QueryString["departmentid"].ToString().Equals(""))
                {
                    // "-99" marks that no department was given; only a real departmentid makes the
                    // add button visible here.
                    ViewState["departmentID"] = "-99";
                }
                else
                {
                    ViewState["departmentID"] = Request.QueryString["departmentid"].ToString();
                    btnAdd.Visible = true;
                }
                ViewState["QueryStr"] = "";


                // Checked after the department branch, so a missing Add permission hides the
                // button even when a department was given.
                if (!czqx.Add)
                {
                    btnAdd.Visible = false;
                }

                btnSetDepartment.Visible = czqx.Modify;

                new BindData("12", this.userStatus, 1, "1");
                // Fills the role dropdown from System_Roles, with RoleName as the text and RoleID
                // as the value.
                new BindData(null, this.RoleID, "System_Roles", "RoleName", "RoleID", null, "");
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

        }
        #endregion

        /// <summary>
        /// 获取2012年11月20日写
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string GetTableName(long ID)
        {
            // Runs System_CheckUser_OperateRecord for the user and returns the TabelName column of
            // its first row. It returns an empty string when no row comes back, and the marker
            // "ExcSQLError" when anything in the call throws. Del reads these three outcomes as
            // deletable, database error and blocked by a table.
            DataTable tb = new DataTable();
            try
            {
                ParameterList pl = new ParameterList();
                pl.addParameter("@ID", System.Data.SqlDbType.BigInt, 0, ID);
                COSystemLib.DataSource.RunProc("System_CheckUser_OperateRecord", pl, tb);
                pl.clareParameters();
                if (tb != null && tb.Rows.Count > 0)
                {
                    // Only the first row is read, so when several tables hold records just one
                    // name is reported.
                    return tb.Rows[0]["TabelName"].ToString();
                }
                else return "";
            }
            catch
            {
                return "ExcSQLError";
            }
        }


        /// <summary>
        /// 员工删除2012.11.20更新
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Del(long ID)
        {
            // Deletion is gated on the Modify flag. The user is deleted only when GetTableName
            // reports no table holding related records, and a delete result of 0 or more counts as
            // success.
            string requre = string.Empty;
            if (!new AuthorizationNoMsg("90104010").Modify)
            {
                return Microsoft.JScript.GlobalObject.escape("删除失败!");
            }
            string TableName = GetTableName(Convert.ToInt64(Convert.ToInt64(ID)));
            if (TableName.Equals(""))
            {
                int requre1 = new SystemUsers().delete(Convert.ToInt64(ID));
                if (requre1 >= 0)
                {
                    requre = "操作成功!";
                }
                else
                {
                    requre = "删除失败!";
                }
            }
            else if (TableName.Equals("ExcSQLError"))
            {
                requre = "Sql执行出错!";
            }
            else
            {
                // Any other return is a table name, which goes into the message to show where
                // related records remain.
                requre = "删除失败，失败原因：表" + TableName + "存在当前员工相关的记录！";
            }
            return Microsoft.JScript.GlobalObject.escape(requre.ToString());
        }

        /// <summary>
        /// 转移到部门
        /// </summary>
        /// <param name="UserIDs"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Attend(string UserIDs, long DepartmentID)
        {
            // Returns only the Code of the ReturnCode from AttendDepartment; UserIDs is passed
            // through as given.
            return Microsoft.JScript.GlobalObject.escape(new SystemUsers().AttendDepartment(UserIDs, DepartmentID).Code.ToString());
        }

        /// <summary>
        /// 移动人员
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Move(long UserID, long DepartmentID)
        {
            if (!new AuthorizationNoMsg("90104010").Modify)
            {
                // "-1" is the refusal value; otherwise the Code from SystemUsers.Move is returned,
                // escaped.
                return Microsoft.JScript.GlobalObject.escape("-1");
            }
            return Microsoft.JScript.GlobalObject.escape(new SystemUsers().Move(UserID, DepartmentID).Code.ToString());
        }

        /// <summary>
        /// 重置登录密码
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="opUserID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string ResetPass(long userID, long opUserID)
        {
            string requre = string.Empty;
            if (!new AuthorizationNoMsg("90104010").Delete)
            {
                return Microsoft.JScript.GlobalObject.escape("操作失败!");
            }
            // The operator ID always comes from the session userid and replaces whatever opUserID
            // the caller passed.
            opUserID = PublicFuction.CNullToInt64(getSession("userid").ToString());
            int rt = new SystemUsers().emptyPWD(userID, opUserID);
            // Only a return of exactly 100 counts as success; every other value is reported as an
            // SQL error.
            if (rt == 100)
            {
                requre = "操作成功!该用户密码被重置为'123456',请该用户在下次登录系统时进行密码修改!";
            }
            else
            {
                requre = "操作失败,Sql执行出错!";
            }

            return Microsoft.JScript.GlobalObject.escape(requre.ToString());
        }

        /// <summary>
        /// 清除工资密码
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string ResetSalaryPass(long UserID, long opUserID, string IPAddress)
        {
            string requre = string.Empty;
            // Without the Delete flag a ReturnCode of -1 is built locally. That way one Code2Json
            // path serves both the refusal and the real result of setting SalaryPass to an empty
            // string.
            ReturnCode rc = new AuthorizationNoMsg("90104010").Delete ? new SystemUserSetting().Set("SalaryPass", "", UserID) : new ReturnCode(-1, "没有权限！");
            // The log entry is written only after a positive Code. The user name is looked up for
            // the message, and the address logged is the IPAddress argument, not the request's
            // own.
            if (rc.Code > 0)
            {
                SystemUsers su = new SystemUsers();
                su.findByUser(PublicFuction.CNullToStr(UserID));
                string log = "清除员工" + su.fieldByName("UserName").ToString() + "(" + UserID + ")的工资密码。";
                sol.add(getSession("userid").ToString(), log, IPAddress);
            }
            // This returns the ReturnCode as JSON through PublicFunction.escape rather than a
            // plain message.
            return PublicFunction.escape(PublicFunction.Code2Json(rc));
        }


        /// <summary>
        /// 重置新员工
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string doUser(string UserID)
        {
            string requre = string.Empty;
            if (!new AuthorizationNoMsg("90104010").Modify)
            {
                return Microsoft.JScript.GlobalObject.escape("操作失败!");
            }
            System.Collections.Hashtable paramHt = new System.Collections.Hashtable();
            // IsDifficulty "-1" is one of the values Grid tests. The convert link appears only for
            // "0", while the delete link stays for both "0" and "-1".
            paramHt.Add("IsDifficulty", "-1");
            int rt = new SystemUsers().upInfo(paramHt, UserID);
            // As in ResetPass, only 100 counts as success.
            if (rt == 100)
            {
                requre = "操作成功,当前操作员已经转换为新进员工，若需要调整该员工属性请到员工管理中修改!";
            }
            else
            {
                requre = "操作失败,Sql执行出错!";
            }

            return Microsoft.JScript.GlobalObject.escape(requre.ToString());
        }

        /// <summary>
        /// 清除departmentID条件, 并拿到departmentID;
        /// </summary>
        /// <param name="Condition"></param>
        /// <param name="DepartmentID"></param>
        /// <returns></returns>
        public string Format(string Condition, out string DepartmentID)
        {
            // Splits the condition on '§' and keeps every segment except the department one, each
            // kept segment followed by '§'. A segment counts as the department one when
            // "departmentid", in any case, starts after its first character. Its fifth
            // '_'-separated field becomes DepartmentID: "x_y_DepartmentID_z_15" gives "15". Such a
            // segment with fewer than five fields throws, and when several match the last one
            // wins.
            DepartmentID = string.Empty;
            string[] listCon = Condition.Split('§');
            StringBuilder value = new StringBuilder();
            for (int i = 0; i < listCon.Length; i++)
            {
                if (listCon[i].ToLower().IndexOf("departmentid") > 0)
                {
                    DepartmentID = listCon[i].Split('_')[4];
                }
                else
                {
                    value.Append(listCon[i] + "§");
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// 获取登录员工角色
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetUserRole(long UserID)
        {
            // Returns the user's roles from queryRole2 as escaped JSON.
            DataTable tb = new SystemRoleUser().queryRole2(UserID.ToString());
            return PublicFunction.escape(PublicFunction.Data2Json(tb));
        }

        /// <summary>
        /// 设置员工的角色
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public void SetUserRole1()
        {
            // Page_Load calls this without arguments, so every input is read from the request.
            // RoleName is the unescaped old role list and is used only in the log text.
            long UserID = PublicFuction.CNullToInt64(Request["UID"]);
            string RoleIDs = Request["RoleIDs"] != null ? Request["RoleIDs"].ToString() : string.Empty;
            string RoleName = Request["RoleName"] != null ? PublicFunction.unescape(Request["RoleName"].ToString()) : string.Empty;
            // Role assignment needs the Delete flag. Without it a -1 ReturnCode is written back
            // and nothing is logged.
            ReturnCode _rc = new AuthorizationNoMsg("90104010").Delete ? new SystemRoleUser().addPowerRole(UserID, RoleIDs) : new ReturnCode(-1, "没有权限！");
            if (_rc.Code > 0)
            {
                // Re-reads the user's roles after the change so the new list can be logged. Each
                // name is prefixed with its department's AncestorName and "->" when that name is
                // neither null nor empty.
                string _s = "select case when isnull(b.AncestorName,'')='' then '' else b.AncestorName+ '->' end + a.RoleName as RoleName from System_Roles a left join System_Department b on a.DepartmentID = b.DepartmentID where a.RoleID in(Select RoleID from  System_RoleUser  where UserID = " + UserID + ")";
                DataTable _dt = new DataTable();
                COSystemLib.DataSource.Query(_s, null, _dt);
                string _str = "";
                for (int j = 0; j < _dt.Rows.Count; j++)
                {
                    _str += _dt.Rows[j]["RoleName"].ToString() + ",";
                }
                // Drops the trailing comma: "A,B," becomes "A,B". With no roles the string stays
                // empty.
                if (_str.Length > 0)
                    _str = _str.Substring(0, _str.Length - 1);
                SystemUsers su = new SystemUsers();
                su.findByUser(PublicFuction.CNullToStr(UserID));
                string log = "修改员工" + su.fieldByName("UserName").ToString() + "(" + UserID + ")的角色：从【" + RoleName + "】到【" + _str + "】";
                sol.add(getSession("userid").ToString(), log, Request.UserHostAddress);
            }
            // Clear discards anything already buffered for the page, and End stops the request
            // after the JSON so no page markup follows it.
            Response.Clear();
            Response.Write(PublicFunction.escape(PublicFunction.Code2Json(_rc)));
            Response.End();

        }
       
        /// <summary>
        /// 数据列表
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            // Paging is done by QueryOperator. The condition string becomes parameters, and
            // @PageSize and the 0-based @Page are added, so tb holds only the requested page.
            AuthorizationNoMsg czqx = new AuthorizationNoMsg("90104010");
            string departmentID = string.Empty;
            StringBuilder value = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client's 1-based page becomes 0-based and is clamped at 0; a PageSize below 1
            // became 20 just above.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            System.Collections.Hashtable paramHt = PublicFunction.Str2HashTable(Condition);
            paramHt.Add("@PageSize", PageSize);
            paramHt.Add("@Page", CurrentPage);
            DataTable tb = new SystemUsers().QueryOperator(paramHt);
            // The total is read from the ObteLix_Count column of the first row; an empty result
            // gives 0.
            long count = tb.Rows.Count > 0 ? PublicFuction.CNullToInt64(tb.Rows[0]["ObteLix_Count"]) : 0;
            value.Append("<TABLE>");
            value.Append("<Count>" + count + "</Count>");
            value.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            value.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = 0; i < tb.Rows.Count; i++)
            {
                DataRow dr = tb.Rows[i];
                value.Append("<Item>");

                value.Append("<ID CLASS=\"Col0\" >");
                // Row numbers come from the query's RowIndex column, not from the loop index.
                value.Append("<![CDATA[\n" + dr["RowIndex"].ToString());
                value.Append("\n]]></ID>");

                value.Append("<UserName><![CDATA[\n");
                // doEdit and doDel receive the ID column, while the other row actions receive
                // UserID.
                value.Append("<a href=\"javascript:doEdit(" + tb.Rows[i]["ID"].ToString() + ");\" >" + System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["UserName"].ToString()) + "</a>");
                value.Append("\n]]></UserName>");

                value.Append("<Account><![CDATA[\n");
                value.Append(System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["Account"].ToString()));
                value.Append("\n]]></Account>");

                value.Append("<DepartmentName><![CDATA[\n");
                value.Append(System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["AncestorName"].ToString()));
                value.Append("\n]]></DepartmentName>");

                value.Append("<StatusName><![CDATA[\n");
                value.Append(tb.Rows[i]["StatusName"].ToString());
                value.Append("\n]]></StatusName>");

                value.Append("<RoleName><![CDATA[\n");
                string[] rolenames = dr["RoleName"].ToString().Split(',');
                // With more than two roles only the first is shown, followed by 等..., and the full
                // list stays in the title tooltip. "A,B,C" shows "A等..." and "A,B" shows "A,B".
                string rolename = "<span title=\""+System.Web.HttpUtility.HtmlEncode(dr["RoleName"].ToString())+"\">" + System.Web.HttpUtility.HtmlEncode(rolenames.Length > 2 ? rolenames[0] + "等..." : dr["RoleName"].ToString()) + "</span>";
                value.Append(rolename);
                value.Append("\n]]></RoleName>");

                value.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                #region
                if (czqx.Modify)
                {
                    // The remove link is offered only for rows flagged IsOtherDepartment "1".
                    if (tb.Rows[i]["IsOtherDepartment"].ToString().Equals("1"))
                    {
                        value.Append("<a href=\"javascript:doMove(" + tb.Rows[i]["UserID"].ToString() + ");\" title=\"从当前部门范围内移除\" >移除</a>");
                    }
                    // Delete is offered only for IsDifficulty "0" or "-1".
                    if (tb.Rows[i]["IsDifficulty"].ToString().Equals("0") || tb.Rows[i]["IsDifficulty"].ToString().Equals("-1"))
                    {
                        value.Append("<a href=\"javascript:doDel(" + tb.Rows[i]["ID"].ToString() + ");\" title=\"彻底删除当前员工\">删除</a>");
                    }
                }
                if (czqx.Delete)
                {
                    value.Append("<a href=\"javascript:doResetPass(" + tb.Rows[i]["UserID"].ToString() + ");\" >清除密码</a>");
                    value.Append("<a href=\"javascript:doResetSalaryPass(" + tb.Rows[i]["UserID"].ToString() + ");\" >清除工资密码</a>");
                    // The current role names go into the doRole call as a single-quoted script
                    // argument, escaped with JsEscape.
                    value.Append("<a href=\"javascript:doRole(" + tb.Rows[i]["UserID"].ToString() + ",'" + WebRoot.publicInfo.OfficeManagement.ShowSelect.Houset.QueryCompanyChildren.JsEscape(dr["RoleName"].ToString()) + "');\" >角色管理</a>");
                }
                // The house rights link needs either the Delete or the Modify flag.
                if(czqx.Delete || czqx.Modify)
                {
                    value.Append("<a href='javascript:goUserHouse(" + tb.Rows[i]["UserID"].ToString() + ")' >房产权限</a>");
                }
                if (czqx.Modify)
                {
                    // The convert link shows only while IsDifficulty is "0".
                    if (tb.Rows[i]["IsDifficulty"].ToString().Equals("0"))
                    {
                        value.Append("<a href=\"javascript:doUser(" + tb.Rows[i]["UserID"].ToString() + ");\" >转为员工</a>");
                    }
                    value.Append("<a href='javascript:doUserDep(" + tb.Rows[i]["UserID"].ToString() + ")' >管理单元</a>");
                }
                #endregion
                value.Append("\n]]></Action>");

                value.Append("</Item>");
            }
            value.Append("</TABLE>");
            // The whole markup is escaped with the JScript escape function, like the other text
            // results of this page.
            return Microsoft.JScript.GlobalObject.escape(value.ToString());
        }

    }
}
