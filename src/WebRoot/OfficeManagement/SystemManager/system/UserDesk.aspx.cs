/*
 * Lets the signed-in user choose and order the modules shown on their desk, with the browser
 * calling in through AjaxPro. Page_Load registers the class for Ajax and keeps the session user ID
 * in a field and in view state. Grid returns one page of the module list as an escaped XML-like
 * string, and Action saves one module choice for the session user. Both Ajax methods read the user
 * from session, so a session holding UserID is needed first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using System.Text;
using Microsoft.JScript;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    public class UserDesk : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;

        /*begin 变量区*/
        public string UserID = string.Empty;
        public string Open = string.Empty;
        /*end 变量区*/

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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        #region 页面加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Registering on each load lets the page's script get client proxies for Grid and
            // Action.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserDesk));
            UserID= getSession("UserID").ToString();
            
            ViewState["UserID"] = UserID;
        }
        #endregion
        #region 桌面模块列表
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            string MID = PublicFuction.CNullToInt64(Condition).ToString();
            StringBuilder sb = new StringBuilder();
            // A page size of zero or less falls back to 20 rows.
            PageSize = PageSize > 0 ? PageSize : 20;
            // CurrentPage arrives one-based; it is made zero-based and clamped at zero.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            SystemRoleDesk SRD = new SystemRoleDesk();
            DataTable Dt = SRD.QueryUserDeskChoice(MID);
            // Example: with 45 rows, PageSize 20 and CurrentPage 5, the start 4*20=80 is past 45,
            // so iStart becomes 45-45%20=40 and iEnd 45, giving the last partial page.
            int iStart = CurrentPage * PageSize > Dt.Rows.Count ? Dt.Rows.Count - (Dt.Rows.Count % PageSize) : CurrentPage * PageSize;
            int iEnd = iStart + PageSize > Dt.Rows.Count ? Dt.Rows.Count : iStart + PageSize;
            sb.Append("<TABLE>");
            sb.Append("<Count>" + Dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The page number sent back is the zero-based value.
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = iStart; i < iEnd; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // A non-empty ID column marks a module the user already has, so its box starts
                // checked.
                string Temp = !(Dt.Rows[i]["ID"].ToString().Equals("")) ? " checked=\"checked\" " : "";
                sb.Append("<![CDATA[\n<input type=checkbox value='" + Dt.Rows[i]["MID"].ToString() + "' " + Temp + " ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                sb.Append("\n]]></ID>");
                sb.Append("<ModuleName><![CDATA[\n");
                sb.Append(Dt.Rows[i]["ModuleName"].ToString());
                sb.Append("\n]]></ModuleName>");
                sb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                sb.Append("<a Href=\"#\" onclick=\"javascript:up(this);\" id=U>上移</a> ");
                sb.Append("<a  Href=\"#\" onclick=\"javascript:down(this);\" id=N>下移</a>");
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The whole string is escaped the way JavaScript's escape does, so the client must
            // unescape it before parsing.
            return GlobalObject.escape(sb.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Action(int UserID, int ModuleID, int Flag, int OrderID)
        {
            bool isSuccess = false;
            SystemRoleDesk SRD = new SystemRoleDesk();
            // The user saved is the one from session, not the UserID argument.
            string SessionUserID = getSession("UserID").ToString();
            isSuccess = SRD.UserDeskadd(SessionUserID, ModuleID.ToString(), Flag.ToString(), OrderID.ToString());
            // The client receives the text "True" or "False".
            return isSuccess.ToString();
        }

        #endregion
    }
}
