/*
 * Requires login, registers Main.js and gives the task list control the TreeView exposed by the
 * task tree control, so both controls work with the same tree object.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.WorkFlow
{
    public class TaskList : BasePage
    {
        protected HtmlHead Head1;
        protected BPM.WebControls.CSSLink CSSLink1;
        protected HtmlForm form1;
        protected Controls_TaskTree TaskTree;
        protected Controls_TaskList TaskList1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }
            this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));
            // Assigned on every load, postbacks included.
            TaskList1.TreeView = TaskTree.TreeView;
        }
    }
}
