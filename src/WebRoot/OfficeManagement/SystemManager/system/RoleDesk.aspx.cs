/*
 * Serves the role desktop-module page. Page_Load reads the role from the query string, and two
 * AjaxPro methods do the rest of the work from the browser. Grid pages through the role's module
 * list and returns an escaped XML-like table; each row has a checkbox and move-up/move-down links.
 * Action writes one role/module change after a Modify-permission check.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Base;
using AjaxPro;
using System.Text;
using Microsoft.JScript;
using COSystemLib.Ado;


namespace WebRoot.OfficeManagement.SystemManager.system
{
    public partial class RoleDesk : BasePage
    {
        //角色ID
        public string RoleID = string.Empty;
        public string Open = string.Empty;
        
        protected HtmlInputButton btnSave;
        
        private void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(RoleDesk));

           
            // Requires an ID query parameter, since its value is read and converted directly.
            RoleID = Request.QueryString["ID"].ToString();

            // Open falls back to an empty string when the parameter is absent.
            Open = Request.QueryString["Open"] != null ? Request.QueryString["Open"] : "";            
            
            this.ViewState["RoleID"] = RoleID;
        }      
        

        /// <summary>
        /// 列表
        /// </summary>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            // Condition carries the role id; it is converted to a number and back, so the query
            // receives its numeric form.
            string RoleID = PublicFuction.CNullToInt64(Condition).ToString();
            StringBuilder sb = new StringBuilder();

            // A page size of zero or less becomes 20.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a one-based page, which becomes a zero-based index clamped at 0,
            // e.g. 1 becomes 0 and 0 also becomes 0.
            CurrentPage--; CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            SystemRoleDesk sd = new SystemRoleDesk();
            DataTable dt = sd.QueryRoleDeskAdmin(RoleID);
            // If the requested start is past the end, the last partial page is used. With 45 rows,
            // PageSize 20 and index 4: 80 > 45, so start = 45 - 45 % 20 = 40; index 1 gives start
            // 20.
            int StartRow = (CurrentPage) * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : (CurrentPage) * PageSize;
            // End is capped at the row count, so the example above emits rows 40 to 44.
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            sb.Append("<TABLE>");

            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The echoed page is the zero-based index, not the value the client sent.
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartRow; i < EndRow; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // A row's checkbox is ticked when its ID column is non-empty; the checkbox value
                // is the row's MID.
                string Checked = !dt.Rows[i]["ID"].ToString().Equals("") ? " checked=\"checked\" " : "";
                sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["MID"].ToString() + "' " + Checked + " ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                sb.Append("\n]]></ID>");
                sb.Append("<ModuleName><![CDATA[\n");
                sb.Append(dt.Rows[i]["ModuleName"].ToString());
                sb.Append("\n]]></ModuleName>");
                sb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The up/down links only call client-side up and down functions; no server call is
                // made here.
                sb.Append("<a Href=\"#\" onclick=\"javascript:up(this);\" id=U>上移</a> ");
                sb.Append("<a  Href=\"#\" onclick=\"javascript:down(this);\" id=N>下移</a>");                
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The whole document goes through JScript escape, so the client must unescape it
            // before parsing.
            return GlobalObject.escape(sb.ToString());
        }
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Action(int RoleID, int ModuleID, int Flag,int OrderID)
        {
            // Changes need Modify on permission code 90104015; without it an exception is thrown
            // instead of a result being returned.
            if (!new AuthorizationNoMsg("90104015").Modify)
                throw new Exception("没有修改权限！");
            // All four integers are passed to add as strings, and its result is returned in string
            // form.
            return new SystemRoleDesk().add(RoleID.ToString(), ModuleID.ToString(), Flag.ToString(),OrderID.ToString()).ToString();
        }

        #region security
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so that Page_Load is attached to Load before base
            // initialization.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
