/*
 * Lists the in-process steps of task tid in a checkbox table, one row per step showing its node
 * name and its owner's account and display name. Each box's id is the step id, and clicking it
 * calls the client function checkrow.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BPM.Client;

public class Common_SendToSelStep : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Table _table1;

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.ClientScript.RegisterClientScriptInclude("MyScript",
            ResolveClientUrl("../Scripts/Main.js"));

        TableRow row;
        ListBase lb = new ListBase();
        // tid is required and must be numeric, or int.Parse throws.
        int tid = int.Parse(Request.QueryString["tid"]);
        BPMConnection cn = new BPMConnection();
        BPMStepCollection steps = null;
        try
        {
            cn.WebOpen(this);
            // The steps are read and the connection closed before the table is built.
            steps = BPM.Client.BPMTask.GetInProcessSteps(cn, tid);
        }
        finally
        {
            cn.Close();
        }

        //输出表头
        row = lb.CreateHeaderRow();
        _table1.Rows.Add(row);
        row.Cells.Add(lb.CreateCheckColumn());
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.SendToSelStep_StepName, 100));
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.SendToSelStep_Participant, -200));
        if (steps != null)
        {
            // A box is pre-checked only when there is exactly one step: with one step its box
            // starts checked, with three steps none are.
            bool check = steps.Count == 1;
            foreach (BPM.Client.BPMProcStep s in steps)
            {
                row = lb.CreateItemRow();
                _table1.Rows.Add(row);
                row.Cells.Add(CreateCheckCell(s, check));
                row.Cells.Add(lb.CreateCell(s.NodeName, 2));
                row.Cells.Add(lb.CreateCell(s.OwnerAccount + "(" + s.OwnerDisplayName + ")", 1));
            }
        }
    }

    protected TableCell CreateCheckCell(BPM.Client.BPMProcStep step, bool check)
    {
        TableCell cell = new TableCell();
        string strChecked = string.Empty;
        if (check)
            strChecked = " checked";
        // The checked attribute is added only when check is true; the cell spans two columns,
        // under the header's check and separator cells.
        cell.Text = "<input id=\"" + step.StepID.ToString() + "\" type=\"checkbox\" onclick=\"checkrow(this);\"" + strChecked + ">";
        cell.ColumnSpan = 2;
        return cell;
    }
}
