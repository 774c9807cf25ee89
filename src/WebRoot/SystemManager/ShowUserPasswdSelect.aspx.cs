/*
 * Passes a msg query value to the page markup through the protected msg field. The field is set
 * only on the first request and only when the value is non-empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Web.Profile;

namespace WebRoot.SystemManager
{
	/// <summary>
	/// ShowUserPasswdSelect 的摘要说明。
	/// </summary>
	public class ShowUserPasswdSelect : BasePage
	{
        /// <summary>
        /// Stays null when msg is absent or empty, and on every postback.
        /// </summary>
        protected string msg;
		private void Page_Load(object sender, System.EventArgs e)
		{
            if (!IsPostBack)
            {
                // Both the null check and the empty check must pass before the value is copied.
                if (Request.QueryString["msg"] != null && !Request.QueryString["msg"].ToString().Equals(""))
                {

                    msg = Request.QueryString["msg"].ToString();

                }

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
