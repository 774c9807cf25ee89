/*
 * Serves a signed-in user's member-selection dialog, sending unauthenticated users to the login
 * page. On load, it wires the confirm button to the client-side F_CloseDialogN script using
 * query-string values. Before rendering, it points the memberlist frame at the URL of the selected
 * org-tree node.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class FormSupport_SelUser : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated) FormsAuthentication.RedirectToLoginPage();
        Page.ClientScript.RegisterClientScriptInclude("FormScript", ResolveClientUrl("../Scripts/Form.js"));
        int idx;
        // If idx is missing or not a number, TryParse leaves it at 0.
        int.TryParse(Request.QueryString["idx"], NumberStyles.Integer, CultureInfo.InvariantCulture, out idx);
        // With ms=1 the select-one-only message is passed empty, and Target is JavaScript-encoded
        // because it sits inside a quoted script string.
        _bs.OnClientClick = string.Format("F_CloseDialogN(memberlist.mlist,1,{0},'{1}','{2}','{3}');return false;", idx.ToString(CultureInfo.InvariantCulture), Resources.BPMResource.SelMember_Msg_AtleastSelOne, 
            Request.QueryString["ms"] == "1" ? string.Empty : Resources.BPMResource.SelMember_SelOneOnly, Request.QueryString["Target"] != null ? HttpUtility.JavaScriptStringEncode(Request.QueryString["Target"].ToString()) : "");
        memberlist.Attributes.Add("onload", "this.height=memberlist.document.body.scrollHeight;");
    }
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        // This runs after postback events, so a node chosen in this request already sets the frame
        // source.
        if (OrgTreeView1.TreeView.SelectedNode != null)
            memberlist.Attributes.Add("src", OrgTreeView1.TreeView.SelectedNode.NavigateUrl);
    }
}
