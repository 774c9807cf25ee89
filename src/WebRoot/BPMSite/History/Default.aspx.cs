/*
 * Shows the signed-in user's own workflow history under the page header. Unauthenticated requests
 * are sent to the login page, and the response ends there.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class History_Default : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Controls_HistoryList HistoryList;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            // Response.End stops the page before any controls are set up.
            Response.End();
        }

        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

        // Selects header tab 3 and uses its name as the list title, so the title follows the
        // header's naming.
        this.PageHeader.SelectedPageIndex = 3;

        this.HistoryList.MyHistoryOnly = true;

        this.HistoryList.Title = this.PageHeader.SelectedPageName;
    }
}
