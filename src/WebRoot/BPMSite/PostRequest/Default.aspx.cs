/*
 * Checks that the visitor is signed in, marks the first header tab as selected and uses that tab's
 * name as the page title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class PostRequest_Default : System.Web.UI.Page
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Controls_PostRequest PostRequest;

    protected void Page_Load(object sender, EventArgs e)
    {
        // An unauthenticated visitor is sent to the login URL configured for forms authentication.
        if (!AspxHelper.IsAuthenticated)
            FormsAuthentication.RedirectToLoginPage();

        this.PageHeader.SelectedPageIndex = 0;

        this.Title = this.PageHeader.SelectedPageName;
    }
}
