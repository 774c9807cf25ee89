/*
 * Builds the jump-selection page for a task. It fetches the task's in-process steps and every
 * human node of its process definition over one short-lived connection, then renders them into two
 * checkbox tables. The upper table lists current steps, with each checkbox id set to the step id
 * and the step named by sid pre-checked. The lower table lists target nodes, with each checkbox id
 * set to the URL-encoded node name. Every checkbox calls the client function checkrow from
 * Main.js.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BPM.Client;

public class TaskList_Jump : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Table _table1;
    protected Table _table2;

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));

        TableRow row;
        ListBase lb = new ListBase();
        // tid must be present and numeric or int.Parse throws; sid is optional and falls back to
        // -1 when it is missing or not a number.
        int tid = int.Parse(Request.QueryString["tid"]);
        int sid;
        if (!int.TryParse(Request.QueryString["sid"], out sid))
            sid = -1;

        BPMConnection cn = new BPMConnection();
        BPMStepCollection steps = null;
        NodeCollection nodes = null;
        // Both lists are read before any table is built, and the connection is closed in finally
        // even when a query throws.
        try
        {
            cn.WebOpen(this);
            steps = BPM.Client.BPMTask.GetInProcessSteps(cn, tid);
            nodes = BPM.Client.BPMTask.GetAllHumanNodesInProcessDefine(cn, tid);
        }
        finally
        {
            cn.Close();
        }

        //输出表头
        row = lb.CreateHeaderRow();
        _table1.Rows.Add(row);
        // The header has five columns (check, separator, name, separator, participant); each row's
        // check cell spans two of them, the check and the separator.
        row.Cells.Add(lb.CreateCheckColumn());
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.Jump_StepName, 100));
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.Jump_StepParticipant, -200));
        if (steps != null)
        {
            foreach (BPM.Client.BPMProcStep s in steps)
            {
                row = lb.CreateItemRow();
                _table1.Rows.Add(row);
                row.Cells.Add(CreateCheckCell(s, sid));
                row.Cells.Add(lb.CreateCell(s.NodeName, 2));
                // The participant is shown as the account followed by the display name in
                // parentheses.
                row.Cells.Add(lb.CreateCell(s.OwnerAccount + "(" + s.OwnerDisplayName + ")", 1));
            }
        }

        row = lb.CreateHeaderRow();
        _table2.Rows.Add(row);
        row.Cells.Add(lb.CreateCheckColumn());
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.Jump_StepName, -200));
        if (nodes != null)
        {
            foreach (BPM.Client.ProcessNode n in nodes)
            {
                row = lb.CreateItemRow();
                _table2.Rows.Add(row);
                row.Cells.Add(CreateCheckCell(n));
                row.Cells.Add(lb.CreateCell(n.Name, 1));
            }
        }
    }

    protected TableCell CreateCheckCell(BPM.Client.BPMProcStep step, int stepid)
    {
        TableCell cell = new TableCell();
        string strChecked = string.Empty;
        // Only the step whose StepID equals stepid gets the checked attribute, so the step passed
        // as sid arrives selected.
        if (step.StepID == stepid)
            strChecked = " checked";
        cell.Text = "<input id=\"" + step.StepID.ToString() + "\" type=\"checkbox\" onclick=\"checkrow(this);\"" + strChecked + ">";
        cell.ColumnSpan = 2;
        return cell;
    }

    protected TableCell CreateCheckCell(BPM.Client.ProcessNode node)
    {
        TableCell cell = new TableCell();
        // The checkbox id is the node name, URL-encoded as UTF-8, so spaces and non-ASCII
        // characters are escaped; for example "Manager Approve" becomes "Manager+Approve".
        cell.Text = "<input id=\"" + HttpUtility.UrlEncode(node.Name, System.Text.Encoding.UTF8) + "\" type=\"checkbox\" onclick=\"checkrow(this);\">";
        cell.ColumnSpan = 2;
        return cell;
    }
}
