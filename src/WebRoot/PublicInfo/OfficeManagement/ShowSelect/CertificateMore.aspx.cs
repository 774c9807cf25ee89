/*
 * Code-behind for a page with two user list boxes. On the first request only, it fills lstAllUser
 * through COSystemLib.BindData with a fixed code and arguments, and leaves lstSUser empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WyglClass;
using COSystemLib;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class CertificateMore : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.ListBox lstAllUser;
        protected System.Web.UI.WebControls.ListBox lstSUser;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!this.Page.IsPostBack)
            {
                // Skipped on postback, so the list is bound once per visit rather than on every
                // round trip.
                new COSystemLib.BindData("10405010", this.lstAllUser, 7, "");
            }
        }
    }
}
