/*
 * Shows a two-list selection dialog whose left ListBox is filled from BindData on the first
 * request only.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using COSystemLib.Business;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class EducationMore : BasePage
    {
        protected HtmlForm Form1;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Filling happens only when the page is not a postback. On later postbacks the
                // ListBox keeps its items from view state instead of being re-bound.
                new COSystemLib.BindData("5",lstAllUser,7,"");
            }
        }
    }
}
