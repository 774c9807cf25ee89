/*
 * Timeout page that, on its first load, sends the top browser window to the login page by writing
 * a script.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Ado;

namespace WebRoot
{
	/// <summary>
	/// 过期页面
	/// </summary>
    public partial class timeout : System.Web.UI.Page
	{
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {


                string siHome = string.Empty;

                if (!Request.ApplicationPath.Equals("/"))
                {
                    siHome = Request.ApplicationPath + "/Default.aspx?outflag=1";
                }
                else
                {
                    siHome = "/Default.aspx?outflag=1";
                }

                // IsCC=1 switches to DefaultCC.aspx. That name no longer contains "Default.aspx",
                // so the configured page below is not applied in that case.
                if ((Request.QueryString["IsCC"] != null) && Request.QueryString["IsCC"].ToString() == "1") siHome = siHome.Replace("Default.aspx", "DefaultCC.aspx");

                // Parameter 901001/1, when non-empty, replaces the page name. Example: application
                // "/erp" with value "Login2011.aspx" gives "/erp/Login2011.aspx?outflag=1".
                string loginPage = new SystemParamValue().getParamValue("901001", "1");
                if (!string.IsNullOrEmpty(loginPage))
                    siHome = siHome.Replace("Default.aspx", loginPage);


                // Assigning top.window.location breaks out of any frames the timeout page was
                // loaded into.
                Response.Write("<script>top.window.location = '" + siHome + "';</script>");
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
