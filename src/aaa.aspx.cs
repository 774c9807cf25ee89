/*
 * Shows an organisation tree next to a member list frame. Unauthenticated requests are redirected
 * and the response ended. The frame resizes to its content's scroll height when it loads, and
 * before rendering its src is set to the selected tree node's NavigateUrl.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;

public class TaskList_aaa : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected OrgTreeView OrgTreeView1;
    protected HtmlGenericControl memberlist;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }

        // Main.js is registered keyed by the page type.
        Page.ClientScript.RegisterClientScriptInclude(GetType(), "MyScript", ResolveClientUrl("../Scripts/Main.js"));
        memberlist.Attributes.Add("onload", "this.height=memberlist.document.body.scrollHeight;");
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // When no node is selected, the frame is rendered without a src.
        if (this.OrgTreeView1.TreeView.SelectedNode != null)
            memberlist.Attributes.Add("src", this.OrgTreeView1.TreeView.SelectedNode.NavigateUrl);
    }
}
