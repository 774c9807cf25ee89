/*
 * Shows the progress of one task: a caption with serial number, initiator and status, a link to
 * its flow chart, and two tables of steps. Page_Load parses the task ID and loads the task and its
 * steps over one connection that is closed before rendering. It then builds the in-process table
 * from unfinished human steps and the processed table from finished steps that pass several
 * filters. A ListBase instance serves only as a factory for header, column and cell objects, and
 * the private helpers turn step and user data into encoded HTML.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BPM.Client;

public partial class Common_TaskState : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

        #region 解析参数
        ListBase listBase = new ListBase();
        // int.Parse throws if tid is missing or not an integer, so the page fails before any
        // connection is opened.
        int taskID = int.Parse(Request.QueryString["tid"]);
        #endregion

        #region 加载数据
        BPMConnection con = new BPMConnection();
        BPMStepCollection readySteps = null;
        BPMStepCollection allSteps = null;
        BPMTask task = new BPMTask();
        // All data is read inside this block; the rendering below uses only the loaded objects, so
        // the connection is closed before any table is built.
        try
        {
            con.WebOpen(this);
            readySteps = BPMTask.GetInProcessSteps(con, taskID);
            allSteps = BPMTask.GetAllSteps(con, taskID);
            task.Open(con, taskID);
        }
        finally
        {
            con.Close();
        }
        #endregion

        #region 更新界面
        Title = string.Format(Resources.BPMResource.Trace_Caption, task.TaskID);
        // The serial number and initiator name are HTML-encoded; the status fragment comes from
        // AspxHelper as HTML and is inserted as is.
        _labCaption.Text = Resources.BPMResource.Trace_SN + HttpUtility.HtmlEncode(task.SerialNum) + " | " + 
            Resources.BPMResource.Trace_Initiator + HttpUtility.HtmlEncode(task.OwnerDisplayName) + " | " +
            Resources.BPMResource.Trace_Status + AspxHelper.GetTaskStatusHTML(task.TaskState);
        _lnkFlowChart.Text = Resources.BPMResource.FlowChartTrace;
        _lnkFlowChart.NavigateUrl = string.Format("FlowChart.aspx?tid={0}", taskID);

        #region 活动环节
        // Header for the in-process table: an untitled icon column of width 22, then step ID, step
        // name, owner, agent and received time, with a separator between each pair.
        TableRow listItemRow = listBase.CreateHeaderRow(); _table1.Rows.Add(listItemRow);

        TableCell listItemCell = listBase.CreateColumn("", 22); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Trace_StepID, 64); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_StepName, 100); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_Owner, 120); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_Agent, 100); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());
        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_ReceiveAt, -1); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);

        foreach (BPMProcStep step in allSteps)
        {
            // Only human steps that have not finished are listed here; every other step is left to
            // the processed table's filters.
            if (!step.IsHumanStep || step.Finished)
                continue;

            listItemRow = CreateStepListItemRow(step); _table1.Rows.Add(listItemRow);

            listItemCell = listBase.CreateImageCell("../Images/com_prop16.gif", 2); listItemCell.CssClass = "StepActCol"; listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(step.StepID.ToString(), 2); listItemCell.CssClass = "StepActCol"; listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetNodeNameHTML(step), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetUserNameHTML(step.OwnerAccount, step.OwnerFullName), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetUserNameHTML(step.AgentAccount, step.AgentFullName), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(step.ReceiveAt, 1); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        }
        #endregion

        #region 已处理环节
        // Header for the processed table, with action, processed time and operating user in place
        // of agent and received time.
        listItemRow = listBase.CreateHeaderRow(); _table2.Rows.Add(listItemRow);

        listItemCell = listBase.CreateColumn("", 22); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Trace_StepID, 64); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_StepName, 100); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_Owner, 120); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_Action, 100); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_ProcessAt, 128); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
        listItemRow.Cells.Add(listBase.CreateSepratorColumn());

        listItemCell = listBase.CreateColumn(Resources.BPMResource.Com_OptUser, -1); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);

        foreach (BPMProcStep step in allSteps)
        {
            // Filters for the processed table, applied in order. A step is kept only if it is a
            // human step or has a selected action, is finished, and has a non-empty node name (so
            // sysTaskOpt steps drop out). It must also have an owner position or be shared.
            if (string.IsNullOrEmpty(step.SelAction) && !step.IsHumanStep)
                continue;

            if (!step.Finished)
                continue;

            if (string.IsNullOrEmpty(GetNodeNameHTML(step)))
                continue;

            if (string.IsNullOrEmpty(step.OwnerPosition) && !step.Share)
                continue;

            // Each kept step takes two rows. Because the step is finished, CreateStepListItemRow
            // gives FStepRow, and the appended 1 makes FStepRow1 for the first row, while the
            // comments row keeps FStepRow.
            listItemRow = CreateStepListItemRow(step); listItemRow.CssClass += "1"; _table2.Rows.Add(listItemRow);

            // The icon and step ID cells span both rows, so the second row needs only the comments
            // cell.
            listItemCell = listBase.CreateImageCell("../Images/com_prop16.gif", 2); listItemCell.CssClass = "StepActCol"; listItemCell.RowSpan = 2; listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(step.StepID.ToString(), 2); listItemCell.CssClass = "StepActCol"; listItemCell.RowSpan = 2; listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetNodeNameHTML(step), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetUserNameHTML(step.OwnerAccount, step.OwnerFullName), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetSelActionHTML(step), 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(step.FinishAt, 2); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);
            listItemCell = listBase.CreateCell(GetUserNameHTML(step.HandlerAccount, step.HandlerFullName), 1); listItemCell.Style.Add("text-align", "center"); listItemRow.Cells.Add(listItemCell);

            listItemRow = CreateStepListItemRow(step); _table2.Rows.Add(listItemRow);
            // Empty comments render as a non-breaking space; otherwise the text is HTML-encoded.
            listItemCell = listBase.CreateCell(string.IsNullOrEmpty(step.Comments) ? "&nbsp;" : HttpUtility.HtmlEncode(step.Comments), 9); listItemRow.Cells.Add(listItemCell);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// The row class depends only on Finished: FStepRow for finished steps, RStepRow otherwise. The
    /// processed table appends 1 to its first row's class.
    /// </summary>
    private TableRow CreateStepListItemRow(BPMProcStep step)
    {
        TableRow listItemRow = new TableRow();

        if (step.Finished)
            listItemRow.CssClass = "FStepRow";
        else
            listItemRow.CssClass = "RStepRow";

        return listItemRow;
    }

    /// <summary>
    /// Wraps the display string that AspxHelper builds for the step's selected action in a div.
    /// </summary>
    private string GetSelActionHTML(BPMProcStep step)
    {
        return "<div>" + AspxHelper.GetSelActionDisplayString(step) + "</div>";
    }

    /// <summary>
    /// Both parts are HTML-encoded. With account acct and full name Full the result is acct(Full),
    /// and a null or empty full name gives just acct.
    /// </summary>
    private string GetUserNameHTML(string account, string fullName)
    {
        if (string.IsNullOrEmpty(fullName))
            return HttpUtility.HtmlEncode(account);

        return string.Format("{0}({1})", HttpUtility.HtmlEncode(account), HttpUtility.HtmlEncode(fullName));
    }

    /// <summary>
    /// Builds the encoded step name shown in both tables. A node named sysTaskOpt, compared with
    /// NameCompare.EquName, yields an empty string, which the processed table uses to skip the
    /// step. Otherwise a sub node is joined with a backslash, so node Review and sub node Legal
    /// give Review\Legal. A step whose BelongConsignID is not -1 also gets the localized
    /// dynamic-consign note in parentheses.
    /// </summary>
    private string GetNodeNameHTML(BPMProcStep step)
    {
        if (BPM.NameCompare.EquName(step.NodeName, "sysTaskOpt"))
            return "";

        string nameHTML;

        if (string.IsNullOrEmpty(step.SubNodeName))
            nameHTML = HttpUtility.HtmlEncode(step.NodeName);
        else
            nameHTML = HttpUtility.HtmlEncode(step.NodeName) + "\\" + HttpUtility.HtmlEncode(step.SubNodeName);

        if (step.BelongConsignID != -1)
            nameHTML = nameHTML + "(" + Resources.BPMResource.Com_DynConsign + ")";

        return nameHTML;
    }
}
