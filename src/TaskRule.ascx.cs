/*
 * Lists the logged-in user's task rules in _table, and shows their count in _labCaption1. Each row
 * holds a checkbox, a link to the rule editor with the rule's title, the rule's delegators, and
 * its enabled or disabled state. Requests that are not authenticated are redirected to the login
 * page before any work. The rules come from User.GetTaskRules over a connection that is closed in
 * finally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BPM.WebControls;
using BPM.Client;

using Resources;

public partial class Controls_TaskRule : ListBase
{
    protected System.Web.UI.WebControls.Image Image13;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Label _labCaption1;
    protected System.Web.UI.WebControls.Table _table;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            return;
        }

        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));
        // SpecFunc1.js is registered only if no control on the page has registered it already.
        if (! this.Page.ClientScript.IsClientScriptIncludeRegistered("SpecFunc1"))
            this.Page.ClientScript.RegisterClientScriptInclude("SpecFunc1",this.ResolveClientUrl("../Scripts/SpecFunc1.js"));
        
        
        TableRow row;
        TableCell cell;

        BPMConnection conn = new BPMConnection();
        TaskRuleCollection rules = null;

        try
        {
            conn.WebOpen();
            // If loading the rules throws, the connection still closes and the exception
            // propagates.
            rules = User.GetTaskRules(conn, AspxHelper.LoginUserAccount);
        }
        finally
        {
            conn.Close();
        }

        // The count is wrapped in a red font tag and then placed into the caption resource format.
        _labCaption1.Text = "&nbsp;"+string.Format(BPMResource.TaskRule_Caption,
            "<font color=\"#cc0000\">" + rules.Count + "</font>");

        row = CreateHeaderRow();
        _table.Rows.Add(row);
        row.Cells.Add(CreateCheckColumn());
        row.Cells.Add(CreateSepratorColumn());

        cell = CreateColumn(BPMResource.TaskRuleList_RuleName, -180);
        cell.Style.Add("text-align", "left");
        row.Cells.Add(cell);

        row.Cells.Add(CreateSepratorColumn());

        cell = CreateColumn(BPMResource.TaskRuleList_Memo, 180);
        cell.Style.Add("text-align", "left");
        row.Cells.Add(cell);

        row.Cells.Add(CreateSepratorColumn());

        cell = CreateColumn(BPMResource.TaskRuleList_Status, 60);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);

        if (rules != null)
            foreach (TaskRule rule in rules)
            {
                row = CreateItemRow();
                _table.Rows.Add(row);

                // The check cell spans two columns, covering the header's check column and the
                // separator after it.
                row.Cells.Add(CreateCheckCell(rule));

                // The title is HTML-encoded, while RuleID is placed as is into the editor query
                // string.
                string title = string.Format("<a href='TaskRuleEditor.aspx?ruleid={0}'>{1}</a>",
                    rule.RuleID, HttpUtility.HtmlEncode(rule.ToStringTitle()));

                string strDelegators = string.Empty;
                // Only rules that implement ITaskRuleDelegators show delegators; for the rest the
                // column stays empty.
                if (rule is ITaskRuleDelegators)
                    strDelegators = (rule as ITaskRuleDelegators).Delegators.ToString();

                cell = CreateCell(title, 1);
                row.Cells.Add(cell);
                row.Cells.Add(CreateEmptyCell(1));

                cell = CreateCell(HttpUtility.HtmlEncode(strDelegators), 1);
                row.Cells.Add(cell);
                row.Cells.Add(CreateEmptyCell(1));

                cell = CreateCell(rule.Enabled ? BPMResource.TaskRule_Enabled : BPMResource.TaskRule_Disabled, 1);
                cell.Style.Add("text-align", "center");
                row.Cells.Add(cell);
            }

        _table.Rows.Add(CreateHSeprator1(11));

        base.OnPreRender(e);
    }

    protected TableCell CreateCheckCell(TaskRule rule)
    {
        // Each checkbox's element id is the rule's RuleID, and clicking it calls checkrow(this).
        TableCell cell = new TableCell();
        cell.Text = "<input id=\"" + rule.RuleID.ToString()
            + "\" type=\"checkbox\" onclick=\"checkrow(this);\">";
        cell.CssClass = "CHK";
        cell.ColumnSpan = 2;
        return cell;
    }
}
