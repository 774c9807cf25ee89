/*
 * Draft list page for the office workflow area. Anonymous requests are redirected to login and the
 * response ends. Otherwise the shared Main.js script include is registered on the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BPM;
using BPM.Client;

namespace WebRoot.OfficeManagement.WorkFlow
{
    public partial class Draft : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }

            Page.ClientScript.RegisterClientScriptInclude(
                "MyScript", ResolveClientUrl("../Scripts/Main.js"));
        }
    }
}
