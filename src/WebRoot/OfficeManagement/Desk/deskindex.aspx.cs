/*
 * Builds the user's desktop page and serves the browser calls that edit it. On load, the page
 * draws one span per desktop tab. It then fills the area for the selected tab with module boxes,
 * each either a server-loaded user control or a hidden iframe. The public methods marked
 * AjaxMethod are called from client script. They add, edit and delete tabs and modules, save the
 * layout, and return HTML fragments or object literals as strings. Every data call goes through a
 * new SystemRoleDesk instance, and the page takes the current user from Session["UserID"].
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using COSystemLib.Ado;
using COSystemLib.Base;
using Microsoft.JScript;

namespace WebRoot.OfficeManagement.Desk
{
    public partial class deskindex : WebRoot.BasePage
    {
        protected HtmlForm form1;
        /// <summary>
        /// Tabs receives the tab spans and Desk receives the module boxes; both are filled only by
        /// GetUserDesk.
        /// </summary>
        protected HtmlGenericControl Tabs;
        protected HtmlGenericControl Desk;

        #region 页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every load so the AjaxPro client proxy for this type is written
            // into the page and the script can call the AjaxMethod members.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(deskindex));
            GetUserDesk();
        }
        #endregion

        #region 桌面处理
        #region 根据用户角色获取桌面信息
        /// <summary>
        /// 根据用户角色获取桌面信息
        /// </summary>
        private void GetUserDesk()
        {
            // A missing TabID query value gives 0, which means "choose the default tab".
            long TabID = Request.QueryString["TabID"] != null ? PublicFuction.CNullToInt64(Request.QueryString["TabID"]) : 0;

            System.Data.DataTable dtTabs = new SystemRoleDesk().UserDeskTabs();

            // With no requested tab, the first tab row returned for the user is selected.
            if (TabID == 0 && dtTabs.Rows.Count > 0)
            {
                TabID = PublicFuction.CNullToInt64(dtTabs.Rows[0]["ID"]);
            }
            // A zero ID here means no usable tab was found. DeskInit is run and the method starts
            // over, so it returns only after a pass finds a nonzero tab ID.
            if (TabID == 0)
            {
                new SystemRoleDesk().DeskInit();
                GetUserDesk();
                return;
            }

            for (int i = 0; i < dtTabs.Rows.Count; i++)
            {
                System.Data.DataRow rowTab = dtTabs.Rows[i];
                // Each span carries TabID and ShowMode attributes for client script. The span
                // whose ID text equals the selected TabID gets class="on"; for example, TabID 5
                // marks the span with ID "5".
                Tabs.Controls.Add(new LiteralControl(@"<span TabID=""" + rowTab["ID"].ToString() + @""" "
                    + ((TabID.ToString().Equals(rowTab["ID"].ToString()) || (TabID == 0 && i == 0)) ? " class=\"on\"" : string.Empty) + @" " + " ShowMode=\"" + System.Web.HttpUtility.HtmlEncode(rowTab["ShowMode"].ToString()) + "\">" + System.Web.HttpUtility.HtmlEncode(rowTab["TabName"].ToString()) + "</span>"));
            }

            // Session["UserID"] must be set, since calling ToString on a missing session value
            // throws.
            DataTable dt = new SystemRoleDesk().QueryUserDesk(Session["UserID"].ToString(), TabID);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each module is wrapped in a div whose Area, ModuleID, UserModuleID and Flag
                // attributes let client script place and identify it.
                Desk.Controls.Add(new LiteralControl(@"<div  Area=""" + PublicFuction.CNullToInt64(dt.Rows[i]["Area"]).ToString() + @""" ModuleID=""" + dt.Rows[i]["ModuleID"].ToString() + @"""  UserModuleID=""" + dt.Rows[i]["UserModuleID"].ToString() + @"""  Flag=""" + dt.Rows[i]["Flag"].ToString() + @""">"));

                // A positive ModuleID means ModuleUrl is a user-control path loaded on the server.
                // Otherwise the box gets a header with ModuleName and an iframe pointing at
                // ModuleUrl, with the row's Height, initially hidden.
                if (PublicFuction.CNullToInt64(dt.Rows[i]["ModuleID"]) > 0)
                    this.Desk.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                else
                    this.Desk.Controls.Add(
                        new LiteralControl(
                            "<div class=\"HEAD\"><span>" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["ModuleName"].ToString()) + "</span></div><IFRAME src=\"" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["ModuleUrl"].ToString()) + "\" frameBorder=\"no\" width=\"100%\" style=\"display:none;\" height=\"" + System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["Height"].ToString()) + "\"></IFRAME>"));

                // Closes the wrapper div, so every row adds exactly three controls: open div,
                // content, close div.
                this.Desk.Controls.Add(new LiteralControl("</div>"));
            }
        }
        #endregion

        #region 添加修改桌面选项卡
        /// <summary>
        /// 添加修改桌面选项卡
        /// </summary>
        /// <param name="SaveString"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string TabSave(string SaveString)
        {
            // SaveString is parsed into field/value pairs. A positive ID key selects an edit;
            // anything else selects an add.
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            long ID = 0;
            if (ht["ID"] != null && PublicFuction.CNullToInt64(ht["ID"]) > 0)
            {
                ID = PublicFuction.CNullToInt64(ht["ID"]);
            }
            // ID is removed so only the remaining keys are passed on as tab fields.
            if (ht["ID"] != null)
                ht.Remove("ID");                                               
            // An edit keeps the ID when the result Code is positive and gives 0 otherwise. An add
            // returns the new tab's ID.
            if (ID > 0)
                ID = new SystemRoleDesk().EditTab(ht, ID).Code > 0 ? ID : 0;
            else
                ID = PublicFuction.CNullToInt64(new SystemRoleDesk().AddTab(ht));
            // Returns an object literal for the client to evaluate, for example "({ID:12})"; ID 0
            // reports a failed save.
            return "({ID:" + ID + "})";
        }
        #endregion

        #region 删除用户选项卡
        /// <summary>
        /// 删除用户选项卡
        /// </summary>
        /// <param name="TabID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string TabDel(long TabID)
        {
            // The result Code is returned as text for the client to test.
            return new SystemRoleDesk().DelTab(TabID).Code.ToString();
        }
        #endregion

        #region 保存桌面
        /// <summary>
        /// 保存桌面
        /// </summary>
        /// <param name="UserDeskXML"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string Save(string UserDeskXML)
        {
            string ID = "";
            // Any exception is caught and its message is sent back in place of the ID, so the
            // client receives text in either case.
            try
            {
                ID = new SystemRoleDesk().SaveUserTabDesk(UserDeskXML).ToString();
            }
            catch (Exception ex)
            {
                ID = ex.Message;
            }
            // The result is encoded with JScript escape, so the client must unescape it.
            return GlobalObject.escape(ID);
        }
        #endregion        
        #endregion

        #region 模块维护处理
        #region 获取模块选择信息
        /// <summary>
        /// 获取模块选择信息
        /// </summary>
        /// <param name="TabID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string GetUserTabDesk(long TabID)
        {
            // Builds one checkbox per module available to the tab, valued with MID and labelled
            // S_Module_0, S_Module_1, and so on. A non-empty ID column means the module is already
            // on the tab, so its box is checked.
            DataTable dt = new SystemRoleDesk().UserTabDesk(TabID);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow row = dt.Rows[i];
                sb.Append(@"<span class=""module_set""><input type=checkbox id=""S_Module_" + i + @""" name=""S_Module"" value=""" + row["MID"].ToString() + @""" " + (!row["ID"].ToString().Equals(string.Empty) ? " checked=checked " : string.Empty) + @" /><label for=""S_Module_" + i + @""">" + System.Web.HttpUtility.HtmlEncode(row["ModuleName"].ToString()) + @"</label></span>");
            }
            return GlobalObject.escape(sb.ToString());
        }
        #endregion

        #region 获取用户模块列表
        /// <summary>
        /// 获取用户模块列表
        /// </summary>
        /// <param name="TabID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string UserModuleList(long TabID, long ID)
        {
            // Lists the user's modules as checkboxes. Each box stores Height in atb and ModuleUrl
            // in url for the edit script. The m_edit and m_del links pass the row index i to find
            // that box. A box is checked when UserModuleID is positive or its ID equals the ID
            // argument.
            DataTable dt = new SystemRoleDesk().UserModule(TabID);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                System.Data.DataRow row = dt.Rows[i];
                sb.Append(@"<span class=""module_set""><span class=""module_left""><input type=checkbox id=""U_Module_" + i + @""" name=""U_Module"" atb=""" + System.Web.HttpUtility.HtmlEncode(row["Height"].ToString()) + @""" url=""" + System.Web.HttpUtility.HtmlEncode(row["ModuleUrl"].ToString()) + @""" value=""" + row["ID"].ToString() + @""" " + ((PublicFuction.CNullToInt64(row["UserModuleID"]) > 0 || (ID > 0 && row["ID"].ToString().Equals(ID.ToString()))) ? " checked=checked " : string.Empty) + @" /><label for=""U_Module_" + i + @""">" + System.Web.HttpUtility.HtmlEncode(row["ModuleName"].ToString()) + @"</label></span><span class=""module_action""><a href=""javascript:void(0)"" onclick=""m_edit(" + i + @");"" class=""Blue"">修改</a><a href=""javascript:void(0)"" onclick=""m_del(" + i + @");"" class=""Blue"">删除</a></span></span>");
            }
            return GlobalObject.escape(sb.ToString());
        }

        #endregion

        #region 保存用户模块
        /// <summary>
        /// 保存用户模块
        /// </summary>
        /// <param name="SaveString"></param>
        /// <param name="TabID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string UserModuleSave(string SaveString, long TabID)
        {
            // Follows the same edit-or-add rule as TabSave, using the ID key of the parsed
            // SaveString.
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            long ID = 0;
            if (ht["ID"] != null && PublicFuction.CNullToInt64(ht["ID"]) > 0)
            {
                ID = PublicFuction.CNullToInt64(ht["ID"]);
            }
            if (ht["ID"] != null)
                ht.Remove("ID");            
            // isAdd tells the list refresh below which ID to pre-check, so a newly added module
            // shows as selected.
            bool isAdd = false;
            if (ID > 0)
                ID = new SystemRoleDesk().EditModule(ht, ID).Code > 0 ? ID : 0;
            else
            {
                isAdd = true;

                ID = PublicFuction.CNullToInt64(new SystemRoleDesk().AddModule(ht));
            }
            StringBuilder sb = new StringBuilder();            
            // The refreshed list is already percent-encoded by escape and holds no raw double
            // quotes, so it can sit inside the quoted Module value; for example,
            // "({ID:8,Module:\"%3Cspan...\"})".
            sb.Append("({ID:" + ID + ",Module:\"" + UserModuleList(TabID, isAdd ? ID : 0) + "\"})");
            return sb.ToString();
        }
        #endregion

        #region 删除用户模块
        /// <summary>
        /// 删除用户模块
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string DelUserModule(long ID)
        {
            // The module ID is passed to DelModule as text, and the result Code is returned as
            // text.
            return new SystemRoleDesk().DelModule(ID.ToString()).Code.ToString();
        }
        #endregion

        #region 设置用户模块
        /// <summary>
        /// 设置用户模块
        /// </summary>
        /// <param name="UID">用户模块ID</param>
        /// <param name="SID">系统模块ID</param>
        /// <param name="TabID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string UserModuleSet(string UID, string SID, long TabID)
        {
            // UID holds user-module IDs and SID holds system-module IDs; the result Code is
            // returned as text.
            return new SystemRoleDesk().UserModuleSet(UID, SID, TabID).Code.ToString();
        }
        #endregion

        #region 根据菜单ID获取菜单信息
        /// <summary>
        /// 获取菜单信息
        /// </summary>
        /// <param name="MenuID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Default)]
        public string GetMenu(string MenuID)
        {
            // MenuID goes through CStrToSqlStr and is placed in quotes inside the filter fragment
            // passed to SystemMenu.query.
            DataTable dt = new SystemMenu().query(" And MenuID='" + PublicFuction.CStrToSqlStr(MenuID) + "' ");
            if (dt.Rows.Count > 0)
            {
                // Only the first matching row is converted to JSON and escaped. An empty string
                // means no menu matched.
                return GlobalObject.escape(PublicFunction.Data2Json(dt.Rows[0]));
            }
            return string.Empty;
        }
        #endregion
        #endregion
    }
}
