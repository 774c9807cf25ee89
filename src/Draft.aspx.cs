/*
 * Shows the user's draft list. Anonymous requests are sent to login and the response ends.
 * Otherwise the shared Main.js script is included, and the page header selects tab index 1.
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

public partial class TaskList_Draft : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }

        Page.ClientScript.RegisterClientScriptInclude(
                        "MyScript", ResolveClientUrl("../Scripts/Main.js"));

        this.PageHeader.SelectedPageIndex = 1;

    }
}
