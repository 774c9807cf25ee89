/*
 * Renders two task tables for the logged-in user: shared tasks go into _table1 and the user's own
 * tasks into _table2, with their counts in _label1 and _label2. Requests that are not
 * authenticated are redirected to the login page before any other work. The selected tree node's
 * value path, minus its first character, chooses the tasks. Without "@p_" it is passed to the
 * server's my-task and shared-task queries. With it, the text after "@p_" is a process name that
 * filters the full task list locally, split by each task's Share flag. Row and cell helpers come
 * from TaskListBase, and separator columns appear only when IsSkins is false.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BPM;
using BPM.WebControls;
using BPM.Client;

using Resources;

public partial class Controls_TaskList : TaskListBase
{
    /// <summary>
    /// Full task list used by the process-name filter; it is fetched only while still null.
    /// </summary>
    private BPMTaskListCollection taskList = null;

    protected System.Web.UI.WebControls.Image Image21;
    protected System.Web.UI.WebControls.Image Image22;
    protected System.Web.UI.WebControls.Image Image23;
    protected System.Web.UI.WebControls.Image Image24;
    protected System.Web.UI.WebControls.Image Image25;
    protected System.Web.UI.WebControls.Image Image26;
    protected System.Web.UI.WebControls.Image Image27;
    protected System.Web.UI.WebControls.Image Image28;
    protected System.Web.UI.WebControls.Image Image29;
    protected System.Web.UI.WebControls.Image Image30;
    protected System.Web.UI.WebControls.Label _label2;
    protected System.Web.UI.WebControls.Table _table2;
    protected System.Web.UI.WebControls.Image Image11;
    protected System.Web.UI.WebControls.Label _label1;
    protected System.Web.UI.WebControls.Table _table1;

    protected System.Web.UI.WebControls.TreeView _treeView = null;
    public TreeView TreeView
    {
        set
        {
            _treeView = value;
        }

        get
        {
            return _treeView;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Returns before any script registration or server call is made.
        if (!AspxHelper.IsAuthenticated)
            
            {
                FormsAuthentication.RedirectToLoginPage();
                return;
            }

        this.Page.ClientScript.RegisterClientScriptInclude("MyScript",this.ResolveClientUrl("../Scripts/Main.js"));

        TableRow row;
        string path = string.Empty;

        // Without a tree or a selection the path stays empty and is passed unchanged to the server
        // queries.
        if (_treeView != null && _treeView.SelectedNode != null)
        {
            path = _treeView.SelectedNode.ValuePath;
            if (path != null && path.Length >= 1) path = path.Substring(1);
        }

        TableCell cell;

        BPMConnection conn = new BPMConnection();

        BPMTaskListCollection items = null;
        BPMTaskListCollection shareItems = null;

        try
        {
            conn.WebOpen(this.Page);

            // Example: for the path "Finance/@p_Leave", IndexOf gives 8, so strProName starts at
            // index 11 and is "Leave".
            if (path.IndexOf("@p_") == -1)
            {
                items = conn.GetMyTaskList(path);
                shareItems = conn.GetShareTaskList(path);
            }
            else
            {
                string strProName = path.Substring(path.IndexOf("@p_") + 3);
                if (taskList == null)
                    taskList = conn.GetMyTaskList();
                items = new BPMTaskListCollection();
                shareItems = new BPMTaskListCollection();
                for (int i = 0; i < taskList.Count; i++)
                {
                    // Exact match on ProcessName; a matching task goes to exactly one of the two
                    // lists, depending on Share.
                    if (taskList[i].ProcessName.Equals(strProName))
                    {
                        if (taskList[i].Share)
                        {
                            shareItems.Add(taskList[i]);
                        }
                        else
                        {
                            items.Add(taskList[i]);
                        }
                    }
                }

            }
        }
        catch (Exception)
        {
            // Any failure is swallowed, so items and shareItems may stay null or be only partly
            // filled; the null checks below let the tables still render their headers.
            System.Console.Beep();
        }
        finally
        {
            conn.Close();
        }

        // Each count falls back to 0 when its list stayed null after a failure.
        _label1.Text = (shareItems != null ? shareItems.Count : 0).ToString();   // 共享任务个数
        _label2.Text = (items != null ? items.Count : 0).ToString();        // 我的任务个数

        // The header cell order (check, description, serial number, process name, initiator,
        // posted time) must match the data rows below, with separators between them only when
        // IsSkins is false.
        row = CreateHeaderRow();
        _table1.Rows.Add(row);
        row.Cells.Add(CreateCheckColumn());   //Check
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        //--------------作任务描述红头-------------------
        cell = CreateColumn(BPMResource.Com_TaskDesc, -200);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流程标题
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        //----------------作文本内容-----------------------
        cell = CreateColumn(BPMResource.Com_SN, 150);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流水号
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        //------------------作流程名称-------------------
        cell = CreateColumn(BPMResource.Com_ProcessName, 150);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流程名称
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        cell = CreateColumn(BPMResource.Com_Initiator, 70);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //发起人
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        cell = CreateColumn(BPMResource.Com_PostAt, 128);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //送达时间
      
        if(shareItems!=null)
        foreach (BPMTaskListItem item in shareItems)
        {
            // The row's look is chosen from the task's state by CreateTaskListItemRow.
            row = CreateTaskListItemRow(item.TaskState);
            _table1.Rows.Add(row); 
            row.Cells.Add(CreateCheckCell(item));
            HyperLink subjectLink = new HyperLink();
            // Shared-task links carry share=1; the own-task links in the second table omit it.
            subjectLink.NavigateUrl = string.Format
            ("../Forms/Process.aspx?share=1&tid={0}&pid={1}", item.TaskID, item.StepID);
            subjectLink.Text = string.IsNullOrEmpty(item.Description) ? BPMResource.Com_None : item.Description;
            subjectLink.Attributes.Add("title", item.Description);

            // Long text is cut before encoding: a 50-character description shows its first 40
            // characters plus "..."; the title attribute keeps the full description.
            subjectLink.Text = HttpUtility.HtmlEncode((subjectLink.Text.Length > 40) ? subjectLink.Text.Substring(0, 40) + "..." : subjectLink.Text);

            cell = CreateEmptyCell(1); 
            cell.Style.Add("text-align", "left");
            cell.Controls.Add(subjectLink);
            row.Cells.Add(cell);
            // These empty cells line up with the header's separator columns, so they are added
            // only under the same IsSkins condition.
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            //流水号
            HyperLink subjectLink2 = new HyperLink();
            subjectLink2.NavigateUrl = string.Format
            ("../Forms/Process.aspx?share=1&tid={0}&pid={1}", item.TaskID, item.StepID);
            subjectLink2.Text = HttpUtility.HtmlEncode(item.SerialNum);
            subjectLink2.Attributes.Add("title", item.Description);

            cell = CreateEmptyCell(1);
            cell.Style.Add("text-align", "left");
            cell.Controls.Add(subjectLink2);
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            //流程名称
            cell = CreateCell(HttpUtility.HtmlEncode(item.ProcessName), 1);
            cell.Style.Add("text-align", "left");
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            //发起人
            cell = CreateCell(GetTaskOwnerHTML(HttpUtility.HtmlEncode(item.OwnerDisplayName), HttpUtility.HtmlEncode(item.AgentDisplayName)), 1);
            cell.Style.Add("text-align", "center");
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            //送达时间
            cell = CreateCell(item.CreateAt, 1);
            cell.Style.Add("text-align", "center");
            row.Cells.Add(cell);
        }


        // Two spacer rows spanning 17 columns close the shared table: one from the base helper and
        // a 60-pixel one from CreateHSeprator.
        _table1.Rows.Add(CreateHSeprator1(17)); //增加两行
        _table1.Rows.Add(CreateHSeprator(17));

        row = CreateHeaderRow();
        _table2.Rows.Add(row);         //我的任务
        row.Cells.Add(CreateCheckColumn());   //Check
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn()); 
        //作任务描述红头
        cell = CreateColumn(BPMResource.Com_TaskDesc, -200);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流程标题
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        //作文本内容
        cell = CreateColumn(BPMResource.Com_SN, 150);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流水号
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        //作流程名称
        cell = CreateColumn(BPMResource.Com_ProcessName, 150);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //流程名称
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  
        cell = CreateColumn(BPMResource.Com_Initiator, 70);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //发起人
        if (!IsSkins) row.Cells.Add(CreateSepratorColumn());  

        // The posted-time column is 150 wide here, against 128 in the shared table.
        cell = CreateColumn(BPMResource.Com_PostAt, 150);
        cell.Style.Add("text-align", "center");
        row.Cells.Add(cell);          //送达时间

        if(items!=null)
        foreach (BPMTaskListItem item in items)
        {
            row = CreateTaskListItemRow(item.TaskState);

            _table2.Rows.Add(row);
            row.Cells.Add(CreateCheckCell(item));

            //作任务描述单元格  任务描述
            HyperLink subjectLink = new HyperLink();
            subjectLink.NavigateUrl = string.Format
            ("../Forms/Process.aspx?tid={0}&pid={1}", item.TaskID, item.StepID);
            subjectLink.Text = string.IsNullOrEmpty(item.Description) ? BPMResource.Com_None : item.Description;
            subjectLink.Attributes.Add("title", item.Description);

            subjectLink.Text = HttpUtility.HtmlEncode((subjectLink.Text.Length > 40) ? subjectLink.Text.Substring(0, 40) + "..." : subjectLink.Text); 

            cell = CreateEmptyCell(1);
            cell.Style.Add("text-align", "left");
            cell.Controls.Add(subjectLink);
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            // 文本内容单元格  流水号
            HyperLink subjectLink2 = new HyperLink();
            subjectLink2.NavigateUrl = string.Format
            ("../Forms/Process.aspx?tid={0}&pid={1}", item.TaskID, item.StepID);
            subjectLink2.Text = HttpUtility.HtmlEncode(item.SerialNum);
            subjectLink2.Attributes.Add("title", item.Description);

            cell = CreateEmptyCell(1);
            // Own-task cells get the CSS class "BDM", which the shared table's cells do not.
            cell.CssClass = "BDM";
            cell.Style.Add("text-align", "left");
            cell.Controls.Add(subjectLink2);
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            // 流程名称
            cell = CreateCell(HttpUtility.HtmlEncode(item.ProcessName), 1);
            cell.CssClass = "BDM";
            cell.Style.Add("text-align", "left");
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
            // 发起人
            cell = CreateCell(GetTaskOwnerHTML(HttpUtility.HtmlEncode(item.OwnerDisplayName), HttpUtility.HtmlEncode(item.AgentDisplayName)), 1);
            cell.CssClass = "BDM";
            cell.Style.Add("text-align", "center");
            row.Cells.Add(cell);
            if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

            // 送达时间
            cell = CreateCell(item.CreateAt, 1);
            cell.CssClass = "BDM";
            cell.Style.Add("text-align", "center");
            row.Cells.Add(cell);
        }

        // The own-task table ends with the base spacer row only, without the 60-pixel row.
        _table2.Rows.Add(CreateHSeprator1(17));
    }

    /// <summary>
    /// Returns a 60-pixel-high row holding one empty cell spanning span columns, used as vertical
    /// space after the shared table.
    /// </summary>
    TableRow CreateHSeprator(int span)
    {
        TableRow row = new TableRow();
        row.Height = new Unit(60.0, UnitType.Pixel);
        TableCell cell = new TableCell();
        cell.ColumnSpan = span;
        row.Cells.Add(cell);
        return row;
    }
}
