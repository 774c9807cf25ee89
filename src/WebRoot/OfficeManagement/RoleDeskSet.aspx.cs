/*
 * Shows a role's desktop layout for editing and saves changes through AjaxPro callbacks. On first
 * load, Page_Load keeps the RoleID query value in ViewState. loadUserControl then reads the role's
 * show mode to check one radio button and loads each configured desk module as a user control into
 * the left, middle or right column. Modules without a stored area go to whichever column holds the
 * fewest modules so far, as chosen by getMin. The browser later calls Save with the layout as XML
 * and SetMode with the chosen mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxPro;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement
{
    /// <summary>
    /// 角色设置界面
    /// </summary>
    public class RoleDeskSet : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSet;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Mode_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Mode_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Mode_2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Mode_3;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Mode_4;
        protected System.Web.UI.WebControls.PlaceHolder Left;
        protected System.Web.UI.WebControls.PlaceHolder Middle;
        protected System.Web.UI.WebControls.PlaceHolder Right;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(RoleDeskSet));
            if (!this.Page.IsPostBack)
            {
                // A missing RoleID becomes "-1", which is then used as the lookup key for the role
                // and its modules.
                this.ViewState["RoleID"] = ((Request.QueryString["RoleID"] != null) ? Request.QueryString["RoleID"] : "-1");
                loadUserControl();
            }
        }

        /// <summary>
        /// 获取最小值所在的位置
        /// </summary>
        private int getMin(int[] L)
        {
            // Returns the index of the first smallest count, because the strict < keeps ties on
            // the lowest index; for example, {1,0,0} gives 1. An empty array throws at L[0].
            int temp = L[0];
            int flag = 0;
            for (int i = 0; i < L.Length; i++)
            {
                if (L[i] < temp)
                {
                    temp = L[i];
                    flag = i;
                }
            }
            return flag;
        }

        private void loadUserControl()
        {
            SystemRoles rs = new SystemRoles();
            rs.findByfldName("RoleID", this.ViewState["RoleID"].ToString());
            // The role name is stored and a mode radio is checked only when the role exists;
            // otherwise no radio is checked.
            if (rs.RowsCount > 0)
            {
                this.ViewState["RoleName"] = rs.fieldByName("RoleName").ToString();
                // ShowMode 1 to 4 checks the matching radio; "0" and any other value fall back to
                // Mode_0.
                switch (rs.fieldByName("ShowMode").ToString())
                {
                    case "1":
                        Mode_1.Checked = true;
                        break;
                    case "2":
                        Mode_2.Checked = true;
                        break;
                    case "3":
                        Mode_3.Checked = true;
                        break;
                    case "4":
                        Mode_4.Checked = true;
                        break;
                    case "0":
                    default:
                        Mode_0.Checked = true;
                        break;
                }
            }

            // L is the same array as sum, not a copy, and counts how many modules each column
            // holds as they are placed.
            int[] sum={0,0,0};//三个区域计数
            int[] L=sum;
            DataTable dt = (new SystemRoleDesk()).QueryRoleDesk(this.ViewState["RoleID"].ToString());
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string area = "0";
                // An explicit Area wins; an empty one places the module in the least-filled
                // column. For example, counts {2,1,1} send it to index 1, the middle column.
                if (!dt.Rows[i]["Area"].ToString().Equals(""))
                {
                    area = dt.Rows[i]["Area"].ToString();
                }
                else
                {
                    area =getMin(L).ToString();
                }
                // Areas other than 0, 1 or 2 fall to the default branch and go to the left column,
                // which also raises its count.
                switch (area)
                {
                    case "0":
                        L[0]++;
                        // Each module is wrapped in an LI that carries the RoleID, ModuleID and
                        // Flag attributes, and its user control is loaded from ModuleUrl.
                        Left.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["RoleID"].ToString() + "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() + "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        Left.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        Left.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    case "1":
                        L[1]++;
                        Middle.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["RoleID"].ToString() + "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() + "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        Middle.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        Middle.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    case "2":
                        L[2]++;
                        Right.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["RoleID"].ToString() + "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() + "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        Right.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        Right.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    default:
                        L[0]++;
                        Left.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["RoleID"].ToString() + "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() + "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        Left.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        Left.Controls.Add(new LiteralControl("</LI>"));
                        break;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Save(string RoleVauleXML)
        {
            string res = "";
            try
            {
                // Returns the string form of SystemRoleDesk.Save's result, or the exception
                // message if it fails.
                res = (new SystemRoleDesk()).Save(RoleVauleXML).ToString();
            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            // The text is percent-encoded with JScript escape, so the browser side must unescape
            // it before reading it.
            return Microsoft.JScript.GlobalObject.escape(res);
        }

        /// <summary>
        /// 设置角色桌面模式
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string SetMode(int ShowMode, long RoleID)
        {
             // Returns the Code of SetShowMode's result as text. Exceptions are not caught here
             // and reach the AjaxPro caller.
             return (new SystemRoleDesk()).SetShowMode(ShowMode, RoleID).Code.ToString();
        }

        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent is empty; base.OnInit runs after it.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
    }
}
