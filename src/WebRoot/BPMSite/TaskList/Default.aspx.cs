/*
 * Shows the task list next to a task tree. The header selects tab 2 and supplies the page title.
 * The list is handed the tree's TreeView, so both controls share one tree.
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

public partial class TaskList_Default : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Unlike the Draft page, this check does not call Response.End after redirecting.
        if (!AspxHelper.IsAuthenticated) FormsAuthentication.RedirectToLoginPage();

        Page.ClientScript.RegisterClientScriptInclude(
                        "MyScript", ResolveClientUrl("../Scripts/Main.js"));

        this.PageHeader.SelectedPageIndex = 2;
        this.Title = this.PageHeader.SelectedPageName;

        this.TaskList.TreeView = this.TaskTree.TreeView;
    }
}
