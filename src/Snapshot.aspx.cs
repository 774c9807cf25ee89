/*
 * Sends a snapshot request on to the processing form when a pid value is present, and to the read
 * form otherwise.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class FormSupport_Snapshot : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Request["pid"] looks in the query string, form, cookies and server variables; a missing
        // or empty value chooses the read form.
        if (string.IsNullOrEmpty(this.Request["pid"]))
            this.Server.Transfer(this.ResolveClientUrl("../Forms/Read.aspx"), true);
        else
            this.Server.Transfer(this.ResolveClientUrl("../Forms/Process.aspx"), true);

        this.Response.End();
    }
}
