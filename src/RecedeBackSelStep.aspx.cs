/*
 * Lists the steps that process pid can be sent back to, as a checkbox table whose boxes carry the
 * step id. The submit button is wired to the client function RecedeBack with pid and slist, so the
 * choice is handled in the browser without a postback.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BPM.Client;

public class Common_RecedeBackSelStep : WebRoot.BasePage
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Button _bc;
    protected Button _bs;
    protected Table _table1;

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.ClientScript.RegisterClientScriptInclude("MyScript",
            ResolveClientUrl("../Scripts/Main.js"));
        Page.ClientScript.RegisterClientScriptInclude("XForm",
            ResolveClientUrl("../Scripts/XForm.js"));

        // pid must be a number in the query, or int.Parse throws.
        int pid = int.Parse(Request.QueryString["pid"]);
        _bc.Text = Resources.BPMResource.RecedeBack_BackToForm;
        _bs.Text = Resources.BPMResource.RecedeBack_Opt;
        // "return false" stops the button from posting the form; for pid 42 the emitted handler is
        // RecedeBack(42,slist);return false;.
        _bs.OnClientClick = string.Format("RecedeBack({0},slist);return false;", pid.ToString());

        TableRow row;
        ListBase lb = new ListBase();
        BPMConnection cn = new BPMConnection();
        BPMStepCollection steps = null;
        try
        {
            cn.WebOpen(this);
            // The steps are fetched and the connection closed before the table is built.
            steps = BPM.Client.BPMProcStep.GetRecedableToSteps(cn, pid);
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
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.SendToSelStep_StepName, 200));
        row.Cells.Add(lb.CreateSepratorColumn());
        row.Cells.Add(lb.CreateColumn(Resources.BPMResource.SendToSelStep_Participant, -200));
        if (steps != null)
        {
            foreach (BPM.Client.BPMProcStep s in steps)
            {
                // Steps whose RecipientAccount is null or empty are skipped, so only steps with a
                // recipient get a row.
                if (!string.IsNullOrEmpty(s.RecipientAccount == null ? "" : s.RecipientAccount.ToString()))
                {
                    row = lb.CreateItemRow();
                    // Each shown row is fixed at 18px high.
                    row.Style.Add(HtmlTextWriterStyle.Height, "18px");
                    _table1.Rows.Add(row);
                    row.Cells.Add(CreateCheckCell(s));
                    row.Cells.Add(lb.CreateCell(s.NodeName, 2));
                    row.Cells.Add(lb.CreateCell(s.RecipientAccount, 1));
                }
            }
        }
    }

    protected TableCell CreateCheckCell(BPM.Client.BPMProcStep step)
    {
        TableCell cell = new TableCell();
        // The box id is the StepID and the cell spans two columns, sitting under the check and
        // separator header cells.
        cell.Text = "<input id=\"" + step.StepID.ToString() + "\" type=\"checkbox\" onclick=\"checkrow(this);\">";
        cell.ColumnSpan = 2;
        return cell;
    }
}
