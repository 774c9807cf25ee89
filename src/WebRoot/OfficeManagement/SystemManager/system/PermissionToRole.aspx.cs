/*
 * Renders and saves one role's permissions for a single top-level menu branch. On first load the
 * role ID from the query string and the first top-level menu are kept in ViewState, and
 * createRight loads the role's rights into the menu tree. Bind then walks that branch recursively
 * and writes HTML rows holding menu checkboxes, view-range radios, page-control checkboxes (the
 * GetControl overloads) and a page/control read-modify grid (GetPageControl). Every control
 * checkbox it emits adds its ID to ControlsID, which reaches the client through the hidden
 * V_ControlsID field. On save, MenuSetting reads the posted fields into the selected branch and
 * clears every other branch. The tree is saved, ControlSave and PageControlSave write control and
 * page-control rights, and the page is then transferred to itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib.Business;
using COSystemLib.Ado;
using Newsee.Web.Control;
using COSystemLib;
using COSystemLib.Base;
using MenuItem = COSystemLib.Business.MenuItem;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    /// <summary>
    /// Page for editing one role's menu, control and page-control rights; the role comes from
    /// ViewState RoleID and the branch being edited from ViewState MenuID.
    /// </summary>
    public class PermissionToRole : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder sbPC;
        protected System.Web.UI.HtmlControls.HtmlForm myform;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.HtmlControls.HtmlInputHidden roleID;
        protected System.Web.UI.WebControls.DropDownList MenuList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden V_ControlsID;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// A new tree is built on every request and only createRight replaces it with the
        /// role-assigned tree, so on a save postback MenuSetting writes the posted rights into a
        /// freshly built tree.
        /// </summary>
        private MenuTree menuTree = new MenuTree();
        /// <summary>
        /// Comma-terminated list of every control ID rendered by the GetControl overloads during
        /// this request. For example, controls 5 and 9 give "5,9,", which createRight trims to
        /// "5,9" for V_ControlsID.
        /// </summary>
        private StringBuilder ControlsID = new StringBuilder();
        private System_PageControlRoleRights bllRight = new System_PageControlRoleRights();
        /// <summary>
        /// Filled lazily by IsRoleRight with the role's rows from UI_ControlRoleRights; having no
        /// columns means it has not been loaded yet in this request.
        /// </summary>
        private DataTable RoleRight = new DataTable();

        protected void Page_Load(object sender, EventArgs e)
        {
            // On postbacks nothing is rendered here: only MenuList_SelectedIndexChanged rebuilds
            // the grid, and btnSave_Click ends in a Server.Transfer that reloads it.
            if (!IsPostBack)
            {
                ViewState["RoleID"] = Request.QueryString["roleID"].ToString();
                InitMenuList();
                // The first list entry is selected by default, so this needs at least one layer-0
                // menu.
                ViewState["MenuID"] = this.MenuList.SelectedItem.Value;

                if (ViewState["RoleID"] != null)
                {
                    createRight();
                }
                else
                {
                    Response.Write("错误的角色编号!");
                }
            }


        }

        /// <summary>
        /// Lists only root children whose Layer is 0. Each item's value is its MenuId, so that
        /// createRight and btnSave_Click can match the selection against menuTree.Root.Childs.
        /// </summary>
        private void InitMenuList()
        {
            MenuList.Items.Clear();
            for (int i = 0; i < menuTree.Root.Childs.Length; i++)
            {
                if (menuTree.Root.Childs[i].Layer == 0)
                {
                    MenuList.Items.Add(new ListItem(menuTree.Root.Childs[i].MenuName, menuTree.Root.Childs[i].MenuId));
                }
            }
        }


        /// <summary>
        /// Needs ViewState RoleID and MenuID to be set. It loads the role's rights into the tree
        /// and then renders only the root child whose MenuId equals MenuID.
        /// </summary>
        private void createRight()
        {
            // Puts the role ID into the hidden roleID field so that it is posted with the form.
            roleID.Value = ViewState["RoleID"].ToString();

            menuTree = menuTree.assignRight(ViewState["RoleID"].ToString());

            //获得角色菜单权限
            jsPc.Controls.Add(new LiteralControl("<table width='100%'>"));

            // Linear search of the root children for the selected MenuID, so that Bind starts at
            // the matching branch.
            int rootIndex = 0;

            while (!menuTree.Root.Childs[rootIndex].MenuId.Equals(ViewState["MenuID"].ToString()))
            {
                rootIndex++;

                if (rootIndex == menuTree.Root.Childs.Length)
                {
                    break;
                }
            }

            Bind(menuTree.Root.Childs[rootIndex]);

            jsPc.Controls.Add(new LiteralControl(@"</table></td>"));
            jsPc.Controls.Add(new LiteralControl("</tr></table>"));

            // Drops the trailing comma. When no controls were rendered, the hidden field becomes
            // empty and ControlSave falls back to its always-false filter.
            V_ControlsID.Value = ControlsID.Length > 0 ? ControlsID.Remove(ControlsID.Length - 1, 1).ToString() : string.Empty;
        }

        /// <summary>
        /// Writes one table row per menu item, depth-first, indenting by Layer with 20px spans. The
        /// item checkbox uses MenuId as both id and name and Layer as its value; these are the
        /// names MenuSetting reads back on save.
        /// </summary>
        private void Bind(MenuItem item)
        {
            if (item != null)
            {
                // Top-level items get a grey row background and deeper items a light one.
                string colors = item.Layer == 0 ? "#cccccc" : "whitesmoke";
                jsPc.Controls.Add(new LiteralControl("<tr bgcolor=" + colors + ">"));
                jsPc.Controls.Add(new LiteralControl("<td>"));
                // When the first child is a leaf, the child rows are wrapped in a nested table.
                // The closing tags are written after the child loop under the same condition, so
                // the two checks must stay identical.
                if (item.Childs.Length > 0 && item.Childs[0].IsLeaf)
                {
                    jsPc.Controls.Add(new LiteralControl("<table width='100%'>\n\t<tr>\n\t\t<td>\n\t\t\t"));
                }
                System.Text.StringBuilder txt = new StringBuilder();

                for (int i = 0; i < item.Layer; i++)
                {
                    txt.Append("<span style=\"width:20px\"></span>");
                }

                #region 功能菜单

                string ch = "";

                // Any rights string other than "00000" pre-checks the menu checkbox; for example,
                // "10100" renders it checked.
                if (item.MenuRight != "00000")
                {
                    ch = "checked";
                }

                jsPc.Controls.Add(new LiteralControl(txt.ToString() + "<input type='checkbox' " + ch + " id=\"" + item.MenuId + "\" name='" + item.MenuId + "' value='" + item.Layer + "' onclick=check_all(this," + item.Layer + @")><label for=""" + item.MenuId + @""">" + item.MenuName + @"</label>"));

                #endregion

                #region 页面控制

                if (item.IsLeaf) //主菜单
                {
                    // Position i of MenuRight drives the r, m, a, d and p checkboxes in that
                    // order; for example, "11001" checks r, m and p. MenuRight must have at least
                    // five characters here.
                    string[] i_ch = new string[5];
                    for (int i = 0; i < 5; i++)
                        if (item.MenuRight[i] == '1')
                            i_ch[i] = "checked";
                        else
                            i_ch[i] = "";

                    //是否是有权限控制控件的页面
                    bool IsControl = false;

                    // The control HTML is always written. IsControl, which is true when pages are
                    // registered for this menu, then decides whether the plain rights boxes below
                    // are added.
                    jsPc.Controls.Add(new LiteralControl(GetControl(item, out IsControl).ToString()));

                    #region 查看范围

                    string[] view_ch = new string[3];

                    // ViewRight 1 and 2 check the second and third radio. Any other value,
                    // including 0, checks the first. The radios post 0, 1 or 2, which MenuSetting
                    // stores back as ViewRight.
                    if (item.ViewRight == 1)
                    {
                        view_ch[0] = "";
                        view_ch[1] = "checked";
                        view_ch[2] = "";
                    }
                    else if (item.ViewRight == 2)
                    {
                        view_ch[0] = "";
                        view_ch[1] = "";
                        view_ch[2] = "checked";
                    }
                    else
                    {
                        view_ch[0] = "checked";
                        view_ch[1] = "";
                        view_ch[2] = "";
                    }

                    #endregion
                    // Only menus with no registered pages get the five rights checkboxes, the
                    // view-range radios named MenuId plus "v", and the page-control grid.
                    // MenuSetting treats a posted "v" field as proof that these boxes were on the
                    // form.
                    if (!IsControl)
                    {
                        jsPc.Controls.Add(new LiteralControl("<span style=\"width:20px\"></span>\n" +
"<input type='checkbox' id='" + item.MenuId + "r' name='" + item.MenuId + "r' " + i_ch[0] + " value='r'><label for=\"" + item.MenuId + "r\">读取</label> \n" +
"<input type='checkbox' " + i_ch[1] + " id='" + item.MenuId + "m' name='" + item.MenuId + "m' value='m'><label for=\"" + item.MenuId + "m\">修改</label> \n" +
"<input type='checkbox' " + i_ch[2] + " id='" + item.MenuId + "a' name='" + item.MenuId + "a' value='a'><label for=\"" + item.MenuId + "a\">增加</label> \n" +
"<input type='checkbox' " + i_ch[3] + " id='" + item.MenuId + "d' name='" + item.MenuId + "d' value='d'><label for=\"" + item.MenuId + "d\">删除</label> \n" +
"<input type='checkbox' " + i_ch[4] + " id='" + item.MenuId + "p' name='" + item.MenuId + "p' value='p'><label for=\"" + item.MenuId + "p\">打印</label> \n" +
"&nbsp;&nbsp;&nbsp;&nbsp;查看范围：<input type='radio' " + view_ch[0] + " id='" + item.MenuId + "v0' name='" + item.MenuId + "v' value='0'><label for=\"" + item.MenuId + "v0\">所有</label> \n" +
"<input type='radio' " + view_ch[1] + " id='" + item.MenuId + "v1' name='" + item.MenuId + "v' value='1'><label for=\"" + item.MenuId + "v1\">本部门</label> \n" +
"<input type='radio' " + view_ch[2] + " id='" + item.MenuId + "v2' name='" + item.MenuId + "v' value='2'><label for=\"" + item.MenuId + "v2\">本人</label> \n"));
                        jsPc.Controls.Add(new LiteralControl(GetPageControl(item.MenuId).ToString()));
                    }
                }
                else  //子菜单
                {
                    // Non-leaf items show only the controls of any pages registered against them,
                    // with no rights checkboxes.
                    bool IsControl = false;
                    jsPc.Controls.Add(new LiteralControl(GetControl(item, out IsControl).ToString()));
                }

                #endregion

                jsPc.Controls.Add(new LiteralControl(@"</td>"));
                jsPc.Controls.Add(new LiteralControl(@"</tr>"));

                // Children are rendered after this item's row is closed, so each subtree appears
                // directly below its parent.
                for (int i = 0; i < item.Childs.Length; i++)
                {
                    Bind(item.Childs[i]);
                }
                if (item.Childs.Length > 0 && item.Childs[0].IsLeaf)
                    jsPc.Controls.Add(new LiteralControl(@"</td></tr></table>"));
            }
        }

        //取得控件权限
        private StringBuilder GetControl(MenuItem item, out bool IsControl)
        {

            // Looks up the pages registered for the menu and sets IsControl when at least one
            // exists. For each page, controls whose FatherControlID is null or 0 become a
            // PageControl div with a checkbox named C_{ControlID}_R, followed by their descendants
            // from the string overload.
            StringBuilder ControlHtml = new StringBuilder();

            NewseeUIData ui = new NewseeUIData();
            DataTable dtPage = ui.GetPage(" And A.MenuID='" + item.MenuId + "'");

            IsControl = dtPage.Rows.Count > 0 ? true : false;

            for (int i = 0; i < dtPage.Rows.Count; i++)
            {

                DataTable dtControl = ui.GetControl(" And A.PageID=" + dtPage.Rows[i]["PageID"].ToString() + " And IsNull(A.FatherControlID,0)=0 ");

                for (int j = 0; j < dtControl.Rows.Count; j++)
                {
                    ControlHtml.Append("<div class=\"PageControl\">");
                    DataRow dr = dtControl.Rows[j];

                    // Records the ID so that ControlSave later knows this control's checkbox was
                    // on the form.
                    ControlsID.Append(dr["ControlID"].ToString() + ",");

                    // The checkbox starts checked when the role already has IsRight=1 for this
                    // control. Its name C_{ControlID}_R is the form key that ControlSave tests.
                    ControlHtml.Append("<div><input onclick=\"check(this);\" controlid=\"" + dr["ControlID"].ToString() + "\" type=\"checkbox\" " + (IsRoleRight(dr["ControlID"].ToString()) ? "checked=checked" : "") + " name=\"C_" + dr["ControlID"].ToString() + "_R\" id=\"C_" + dr["ControlID"].ToString() + "_R\" value=\"R\"><label for=\"C_" + dr["ControlID"].ToString() + "_R\">" + dr["ControlName"].ToString() + "</label></div>");
                    ControlHtml.Append(GetControl(dr["ControlID"].ToString()));

                    ControlHtml.Append("</div>");
                }
            }
            return ControlHtml;


        }

        //取得控件权限
        private StringBuilder GetControl(string ControlID)
        {

            // Renders the direct children of ControlID, each in a Control div followed by its own
            // descendants. Each child ID is added to ControlsID, just as the top-level pass does.
            StringBuilder ControlHtml = new StringBuilder();

            NewseeUIData ui = new NewseeUIData();
            DataTable dtControl = ui.GetControl(" And A.FatherControlID=" + ControlID + " ");

            for (int i = 0; i < dtControl.Rows.Count; i++)
            {
                DataRow dr = dtControl.Rows[i];

                ControlsID.Append(dr["ControlID"].ToString() + ",");

                ControlHtml.Append("<div class=\"Control\">");

                ControlHtml.Append("<div><input onclick=\"check(this);\" controlid=\"" + dr["ControlID"].ToString() + "\" type=\"checkbox\" " + (IsRoleRight(dr["ControlID"].ToString()) ? "checked=checked" : "") + " name=\"C_" + dr["ControlID"].ToString() + "_R\" id=\"C_" + dr["ControlID"].ToString() + "_R\" value=\"R\"><label for=\"C_" + dr["ControlID"].ToString() + "_R\">" + dr["ControlName"].ToString() + "</label></div>");

                // Comparing the builder length before and after the recursive call shows whether
                // this control has children: if nothing was appended, the two lengths are equal.
                int contnetIndex = ControlHtml.Length;

                ControlHtml.Append(GetControl(dr["ControlID"].ToString()));

                int subControlIndex = ControlHtml.Length;

                ControlHtml.Append("</div>");

                if (subControlIndex <= contnetIndex)
                {
                    ControlHtml = ControlHtml.Replace("div", "span");
                }
            }

            return ControlHtml;


        }

        //功能权限
        private StringBuilder GetPageControl(string menuID)
        {
            // Renders rows from bllRight.Get grouped by pageID. A new PageClass div starts
            // whenever a row's pageID differs from the previous row's, so rows for the same page
            // must arrive next to each other.
            DataTable dt = bllRight.Get(int.Parse(ViewState["RoleID"].ToString()), menuID);

            StringBuilder Html = new StringBuilder();
            string PageID = string.Empty, Ctrlid = string.Empty;

            string readRightChecked = "";
            string modifyRightChecked = "";
            string ctlReadRightChecked, ctlModifyRightChecked, tempCtlName;
            int i = 0;

            foreach (DataRow dr in dt.Rows)
            {
                i++;

                // The page-level checkbox starts checked when any row of the same page has read or
                // modify rights set to 1.
                DataRow[] drs = dt.Select("pageID='" + dr["pageID"].ToString() + "' and (readRight=1 or modifyRight=1)");
                readRightChecked = drs.Length > 0 ? " checked='checked' " : " ";
                ctlReadRightChecked = dr["ReadRight"].ToString() == "1" ? " checked='checked' " : " ";
                ctlModifyRightChecked = dr["ModifyRight"].ToString() == "1" ? " checked='checked' " : " ";

                // The input name prefix is pageID_CtrlID. For example, page 3 and control 12 give
                // inputs 3_12_r and 3_12_m, the same names PageControlSave rebuilds from the same
                // query.
                tempCtlName = dr["pageID"].ToString() + "_" + dr["CtrlID"].ToString();

                // Closes the previous page's div before a new page group opens; the first row has
                // no previous group to close.
                if (i > 1 && PageID != dr["pageID"].ToString())
                {
                    
                    Html.AppendLine("</div>");
                }

                if (PageID != dr["pageID"].ToString())
                {
                    Html.AppendLine("<div class=\"PageClass\">");
                    Html.AppendLine("     <div class='PageNameClass'>");
                    Html.AppendLine("         <input id=\"" + dr["pageID"].ToString() + "\" type=\"checkbox\" " + readRightChecked + " onclick='CheckPageAll(this)'/> ");
                    Html.AppendLine("         " + dr["pageName"].ToString());
                    Html.AppendLine("     </div>");
                }




                Html.AppendLine("         <div class='ControlClass'>");
                Html.AppendLine("                 <span class='ControlNameClass'>" + dr["ControlName"] + "</span>");
                Html.AppendLine("                 <input id=\"" + tempCtlName + "_r\"  name=\"" + tempCtlName + "_r\" type=\"checkbox\" " + ctlReadRightChecked + " /><label for=\"" + tempCtlName + "_r\">浏览</label>");
                Html.AppendLine("                 <input id=\"" + tempCtlName + "_m\"  name=\"" + tempCtlName + "_m\" type=\"checkbox\" " + ctlModifyRightChecked + "/><label for=\"" + tempCtlName + "_m\">设置</label>");
                Html.AppendLine("         </div>");

                // Closes the last group after the final row. With no rows the method returns an
                // empty builder.
                if (i == dt.Rows.Count)
                {
                    Html.AppendLine("</div>");
                }

                PageID = dr["pageID"].ToString();
                Ctrlid = dr["ctrlID"].ToString();
            }

            return Html;
        }

        /// <summary>
        /// 是否有权限
        /// </summary>
        /// <param name="ControlID"></param>
        /// <returns></returns>
        public bool IsRoleRight(string ControlID)
        {
            // Loads once per request, because RoleRight is an instance field that starts with no
            // columns.
            if (RoleRight.Columns.Count <= 0)
            {
                string SQL = "Select A.* From UI_ControlRoleRights A Where A.RoleID=" + int.Parse(ViewState["RoleID"].ToString());

                DataSource.Query(SQL, null, RoleRight);

            }

            // True only when the role has a row for this control with IsRight=1.
            DataRow[] dr = RoleRight.Select("ControlID=" + ControlID + " And IsRight=1 ");

            if (dr.Length > 0) return true;
            
            return false;
        }

        #region Web 窗体设计器生成的代码

        protected override void OnInit(EventArgs e)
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
        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Returns to the role edit page for the same role.
            Response.Redirect("RolesEdit.aspx?RoleID=" + ViewState["RoleID"].ToString());
        }

        /// <summary>
        /// Switching branches re-renders from the database for the new MenuID; changes not yet
        /// saved in the previous branch are not kept.
        /// </summary>
        protected void MenuList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewState["MenuID"] = this.MenuList.SelectedItem.Value;
            createRight();
        }

        /// <summary>
        /// Order matters: the menu rights are written into the tree and saved first, then control
        /// rights, then page-control rights.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (ViewState["RoleID"] != null)
            {
                SystemRoleRight roleRight = new SystemRoleRight();
                // Only the branch currently selected is read from the form. Every other top-level
                // branch has its rights set to null before saveRight.
                for (int i = 0; i < menuTree.Root.Childs.Length; i++)
                {
                    if (menuTree.Root.Childs[i].MenuId.Equals(ViewState["MenuID"].ToString()))
                    {
                        MenuSetting(menuTree.Root.Childs[i]);
                    }
                    else
                    {
                        MenuSettingNull(menuTree.Root.Childs[i]);
                    }
                }

                menuTree.saveRight(ViewState["RoleID"].ToString());

                ControlSave();
                PageControlSave();
            }
            // Server.Transfer runs this page again with the roleID query, so the grid is rebuilt
            // from the saved data.
            Server.Transfer("PermissionToRole.aspx?roleID=" + ViewState["RoleID"].ToString());
        }

        //保存控件权限
        private void ControlSave()
        {
            // Rebuilds a numeric ID list from the posted V_ControlsID and skips parts that do not
            // parse as long. For example, "5, 9,x" becomes "5,9". An empty list uses the filter
            // 1<>1, so GetControl returns no rows and nothing is written.
            string SQL = string.Empty;

            StringBuilder controlIdList = new StringBuilder();
            string postedControlsID = Request.Form["V_ControlsID"];
            if (postedControlsID != null)
            {
                foreach (string part in postedControlsID.Split(','))
                {
                    long controlId;
                    if (long.TryParse(part.Trim(), out controlId))
                    {
                        if (controlIdList.Length > 0)
                        {
                            controlIdList.Append(",");
                        }
                        controlIdList.Append(controlId.ToString());
                    }
                }
            }

            if (controlIdList.Length > 0)
            {
                SQL = " And A.ControlID IN(" + PublicFuction.FormatIN(controlIdList.ToString()) + ") \n";
            }
            else
            {
                SQL = " And 1<>1 ";
            }

            NewseeUIData ui = new NewseeUIData();
            DataTable dtControl = ui.GetControl(SQL);

            StringBuilder sqlControl = new StringBuilder();
            string _RoleID = int.Parse(ViewState["RoleID"].ToString()).ToString();

            // Browsers omit unchecked checkboxes from the post, so a missing or empty
            // C_{ControlID}_R field deletes the role's row. A checked box updates or inserts the
            // row with IsRight=1.
            for (int i = 0; i < dtControl.Rows.Count; i++)
            {
                DataRow dr = dtControl.Rows[i];

                if (Request.Form["C_" + dr["ControlID"].ToString() + "_R"] != null && !Request.Form["C_" + dr["ControlID"].ToString() + "_R"].Equals(""))
                {
                    sqlControl.Append(" IF Exists(Select 1 From UI_ControlRoleRights Where RoleID=" + _RoleID + " And ControlID=" + dr["ControlID"].ToString() + ") \n Begin \n      Update UI_ControlRoleRights Set IsRight=1 Where RoleID=" + _RoleID + " And ControlID=" + dr["ControlID"].ToString() + " \nEnd \nElse \nBegin\n      Insert Into UI_ControlRoleRights(RoleID,ControlID,IsRight)Values(" + _RoleID + "," + dr["ControlID"].ToString() + ",1) \nEnd \n");
                }
                else
                {
                    sqlControl.Append(" Delete UI_ControlRoleRights Where RoleID=" + _RoleID + " And ControlID=" + dr["ControlID"].ToString() + " \n");
                }
            }

            // All statements go to the database as one batch, and the batch is skipped when no
            // controls matched.
            if (sqlControl.Length > 0)
                DataSource.Execute(sqlControl.ToString(), null);

        }

        //保存功能和页面的权限关系
        private void PageControlSave()
        {
            // Re-queries the same rows GetPageControl rendered for the current MenuID, so the
            // pageID_CtrlID input names line up. A posted _r or _m checkbox counts as 1 and a
            // missing one as 0.
            int roleId = int.Parse(ViewState["RoleID"].ToString());
            DataTable dt = bllRight.Get(roleId, ViewState["MenuID"].ToString());

            string pageCtlName = "";
            string ctlReadRight = "0";
            string crlModifyRight = "0";
            StringBuilder newCtlStr = new StringBuilder();

            foreach (DataRow dr in dt.Rows)
            {
                pageCtlName = dr["pageID"].ToString() + "_" + dr["CtrlID"].ToString();
                ctlReadRight = Request.Form[pageCtlName + "_r"] != null ? "1" : "0";

                crlModifyRight = Request.Form[pageCtlName + "_m"] != null ? "1" : "0";

                //保存权限
                newCtlStr.AppendLine("|" + dr["ID"] + "," + dr["CtrlID"] + "," + ctlReadRight + "," + crlModifyRight + "");
            }

            string roleCtl = newCtlStr.ToString();

            // Each row was written as "|ID,CtrlID,read,modify" plus a line break. Substring(1)
            // removes only the leading bar; for example, rows (7,12,1,0) and (8,13,0,0) give
            // "7,12,1,0", a line break, "|8,13,0,0" and a final line break.
            roleCtl = string.IsNullOrEmpty(roleCtl) ? "" : roleCtl.Substring(1);
            bllRight.Save(roleId, roleCtl);
        }

        //添加菜单
        private void addItem(MenuItem item)
        {
            // Walks a subtree depth-first. An item whose own checkbox is absent from the form gets
            // a null MenuRight; otherwise it gets a five-character string built from the posted
            // fields.
            if (item != null)
            {
                string menuRight = string.Empty;
                if (Request.Form[item.MenuId] != null)
                {
                    if (Request.Form[item.MenuId + "r"] != null)
                    {
                        if (Request.Form[item.MenuId + "r"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "m"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "a"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "d"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "p"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }
                    }
                    else
                    {
                        if (Request.Form[item.MenuId] != null && !Request.Form[item.MenuId].Equals(""))
                        {
                            menuRight = "11111";
                        }
                        else
                        {
                            menuRight = "00000";
                        }
                    }

                    item.MenuRight = menuRight;
                }
                else
                {
                    item.MenuRight = null;

                }

                for (int i = 0; i < item.Childs.Length; i++)
                    addItem(item.Childs[i]);
            }
        }

        //把菜单录入菜单树
        private void MenuSettingNull(MenuItem item)
        {
            // Clears MenuRight on the whole subtree, used for every branch that was not on screen.
            if (item != null)
            {
                item.MenuRight = null;

                for (int i = 0; i < item.Childs.Length; i++)
                {
                    MenuSettingNull(item.Childs[i]);
                }
            }
        }

        //把菜单录入菜单树
        private void MenuSetting(MenuItem item)
        {
            // For a leaf, a posted "v" radio means the r/m/a/d/p boxes were rendered, since one
            // radio is always checked. The rights are then built one flag per box; for example,
            // only r and d checked gives "10010". Otherwise the menu checkbox alone decides
            // between "11111" and "00000".
            if (item != null)
            {
                int view = 0;
                string menuRight = string.Empty;

                if (item.IsLeaf)
                {
                    if (Request.Form[item.MenuId + "v"] != null)
                    {
                        if (Request.Form[item.MenuId + "r"] != null && !Request.Form[item.MenuId + "r"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "m"] != null && !Request.Form[item.MenuId + "m"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "a"] != null && !Request.Form[item.MenuId + "a"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "d"] != null && !Request.Form[item.MenuId + "d"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                        if (Request.Form[item.MenuId + "p"] != null && !Request.Form[item.MenuId + "p"].Equals(""))
                        {
                            menuRight += "1";
                        }
                        else
                        {
                            menuRight += "0";
                        }

                    }
                    else
                    {
                        if (Request.Form[item.MenuId] != null && !Request.Form[item.MenuId].Equals(""))
                        {
                            menuRight = "11111";
                        }
                        else
                        {
                            menuRight = "00000";
                        }
                    }

                    item.MenuRight = menuRight;

                    if (Request.Form[item.MenuId + "v"] != null)
                    {
                        // The radio value is 0, 1 or 2, matching the choices Bind renders from
                        // ViewRight.
                        view = Convert.ToInt32(Request.Form[item.MenuId + "v"].ToString());
                    }
                    else
                    {
                        view = 0;
                    }
                    item.ViewRight = view;
                }
                else
                {
                    // Non-leaf items get all rights or none from their own checkbox, and their
                    // view range is always 0.
                    if (Request.Form[item.MenuId] != null && !Request.Form[item.MenuId].Equals(""))
                    {
                        menuRight = "11111";
                    }
                    else
                    {
                        menuRight = "00000";
                    }
                    item.MenuRight = menuRight;
                    item.ViewRight = view;
                }
                for (int i = 0; i < item.Childs.Length; i++)
                {
                    MenuSetting(item.Childs[i]);
                }
            }
        }
    }
}
