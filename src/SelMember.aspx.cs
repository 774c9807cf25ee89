/*
 * Member picker dialog. An organisation tree points the member list frame at ListOUMember.aspx.
 * The select button passes the frame's mlist, the idx value and two prompt texts to the client
 * function CloseDialogA without posting back.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;

public class Common_SelMember : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Button _bs;
    protected Button _bc;
    protected OrgTreeView OrgTreeView1;
    protected HtmlGenericControl memberlist;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
            FormsAuthentication.RedirectToLoginPage();

        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));

        // idx must be numeric or int.Parse throws; it is written into the script as a bare number,
        // while the two messages are quoted strings.
        _bs.OnClientClick = string.Format("CloseDialogA(memberlist.mlist,{0},'{1}','{2}');return false;",
            int.Parse(Request.QueryString["idx"]), Resources.BPMResource.SelMember_Msg_AtleastSelOne,
            Resources.BPMResource.SelMember_SelOneOnly);
        // The rt query value is carried through to the member list URL, which also sets en=n.
        this.OrgTreeView1.NavigateUrl = "../Common/ListOUMember.aspx?en=n&rt=" + Page.Request.QueryString["rt"] + "&";
        memberlist.Attributes.Add("onload", "this.height=memberlist.document.body.scrollHeight;");
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // The frame's src follows the selected tree node; when nothing is selected, it is left
        // unset.
        if (this.OrgTreeView1.TreeView.SelectedNode != null)
            memberlist.Attributes.Add("src", this.OrgTreeView1.TreeView.SelectedNode.NavigateUrl);
    }
}
