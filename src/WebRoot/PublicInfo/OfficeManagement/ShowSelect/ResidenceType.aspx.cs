/*
 * Fills the lstAllUser list box once, on the first request, by constructing a BindData with fixed
 * arguments; lstSUser is not filled here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    /// <summary>
    /// ResidenceType 的摘要说明。
    /// </summary>
    public class ResidenceType : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.ListBox lstAllUser;
        protected System.Web.UI.WebControls.ListBox lstSUser;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // BindData is constructed only for its effect on lstAllUser. Postbacks skip it and
                // keep the list from view state.
                new BindData("10400504", lstAllUser, 7, "");
            }
        }
    }
}
