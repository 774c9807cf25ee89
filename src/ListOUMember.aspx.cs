/*
 * Shows the members of an organisational unit through the MemberListView control. It first sends
 * unauthenticated visitors to the login page, then registers Main.js keyed by the page type.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;

public class Common_ListOUMember : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected MemberListView MemberListView1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
            FormsAuthentication.RedirectToLoginPage();

        Page.ClientScript.RegisterClientScriptInclude(GetType(), "MyScript", ResolveClientUrl("../Scripts/Main.js"));
    }
}
