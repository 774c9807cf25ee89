/*
 * Fills lstAllUser once, on the first request, through a BindData built with fixed arguments;
 * lstSUser is not filled here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Business;
using COSystemLib.Ado;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class TeachDutyClassMore : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.ListBox lstAllUser;
        protected System.Web.UI.WebControls.ListBox lstSUser;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Constructed only for its effect on lstAllUser; postbacks keep the list from view
                // state.
                new BindData("17", lstAllUser, 1, "");
            }
        }
    }
}
