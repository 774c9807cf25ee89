/*
 * On the first request, copies the username and uservalue query values into protected fields for
 * the page markup. The fields hold the name of a form element and its value, as passed in by the
 * calling page.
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
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect 
{
	/// <summary>
	/// ShowUserSelect 的摘要说明
	/// </summary>
	public class ShowUserSelect :  BasePage   
    {
        //传入的页面Form的名称
        protected string username = string.Empty;
        //传入的页面Form的值
        protected string uservalue = string.Empty;

        //控件初始化,加载事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            // On postback both fields stay empty, since they are not kept in view state.
            if (!IsPostBack)
            {
                username = PublicFuction.CNullToStr(Request.QueryString["username"]);
                uservalue = PublicFuction.CNullToStr(Request.QueryString["uservalue"]);
            }
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
