// Stand-in for the workflow portal's own shared code (its App_Code, App_GlobalResources and user controls
// that the portal pages host): the texts, the list table builders, the page header, the sign-in box,
// the lists of startable processes and of drafts, and the organisation tree and member list.
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM;
using BPM.Client;

namespace Resources
{
    public partial class BPMResource
    {
        public const string AdvS_Back = "返回", AdvS_Date = "发起日期", AdvS_DateDate = "某日", AdvS_DateDesc = "按发起日期查找", AdvS_DatePeriod = "时间段",
            AdvS_KeyWord = "关键字", AdvS_KeyWordDesc = "流水号、发起人、说明中含有", AdvS_PostUser = "发起人", AdvS_PostUserDesc = "发起人或代理人的帐号",
            AdvS_ProcessName = "流程", AdvS_ProcessNameDesc = "只查这一流程", AdvS_RecpUser = "处理人", AdvS_RecpUserDesc = "正等待该帐号处理的",
            AdvS_Reset = "重置", AdvS_SN = "流水号", AdvS_SNDesc = "流水号开头", AdvS_Search = "查找", AdvS_Status = "状态", AdvS_StatusApproved = "已通过",
            AdvS_StatusDesc = "任务的状态", AdvS_StatusRejected = "已拒绝", AdvS_StatusRunning = "处理中", AutoStep_StatusWaiting = "等待中",
            Com_Action = "操作", Com_AdvSearch1 = "高级查找", Com_AdvSearch2 = "按处理人查找", Com_Agent = "代理人", Com_All = "全部", Com_AllTasks = "全部任务",
            Com_DynConsign = "加签", Com_Initiator = "发起人", Com_None = "(无)", Com_OptUser = "处理人", Com_Owner = "所有人", Com_PostAt = "送达时间",
            Com_ProcessAt = "处理时间", Com_ProcessName = "流程名称", Com_ReceiveAt = "接收时间", Com_SN = "流水号", Com_Status = "状态", Com_StepName = "步骤",
            Com_TaskDesc = "任务说明", FlowChartTrace = "流程图", HumanStep_StatusRunning = "处理中", Post_MissForm = "该流程没有发起表单",
            Process_MissForm = "该步骤没有处理表单", Read_MissForm = "该流程没有查看表单", SelMember_Msg_AtleastSelOne = "请至少选择一项",
            SelMember_SelOneOnly = "只能选择一项", TaskTrace_Date = "时间", TaskTrace_HandleBy = "处理人", TaskTrace_Index = "序号", TaskTrace_Memo = "意见",
            TaskTrace_Owner = "所有人", TaskTrace_Process = "操作", TaskTrace_StepID = "步骤号", Trace_Caption = "任务{0}的状态", Trace_Initiator = "发起人：",
            Trace_SN = "流水号：", Trace_Status = "状态：", Trace_StepID = "步骤号", SendToSelStep_StepName = "步骤", SendToSelStep_Participant = "处理人",
            RecedeBack_BackToForm = "返回表单", RecedeBack_Opt = "退回", Jump_StepName = "步骤", Jump_StepParticipant = "处理人",
            JumpCfm_Caption = "跳转", JumpCfm_Success_Caption = "跳转成功", JumpCfm_Success_Msg = "任务已跳转到所选步骤。", JumpCfm_Fail_Caption = "跳转失败",
            JumpCfm_Fail_Msg1 = "任务没有跳转。", JumpCfm_Fail_Msg2 = "原因：", PostResult_HasSentToOtherUsers = "任务{0}已送给{1}处理。{2}",
            PostResult_InWaitingOtherUsers = "任务{0}正等待{1}处理。{2}", PostResult_TaskInWaiting = "任务{0}正等待其他步骤。{1}",
            PostResult_TaskFinishedApproved = "任务{0}已审批通过。{1}", PostResult_TaskFinishedRejected = "任务{0}已被拒绝。{1}",
            PostResult_RecedeRestarted = "任务{0}已退回给{1}。{2}";
    }
}

/// <summary>Builds the rows and cells of the portal's list tables.</summary>
public class ListBase : UserControl
{
    public TableRow CreateHeaderRow()
    {
        TableRow row = new TableRow();
        row.CssClass = "HeaderRow";
        return row;
    }

    public TableRow CreateItemRow()
    {
        return new TableRow();
    }

    public TableCell CreateCheckColumn()
    {
        return CreateColumn("", 20);
    }

    public TableCell CreateSepratorColumn()
    {
        return CreateColumn("", 1);
    }

    /// <summary>A header cell; a negative width is a minimum width.</summary>
    public TableCell CreateColumn(string text, int width)
    {
        TableCell cell = new TableCell();
        cell.Text = text;
        if (width > 0)
            cell.Width = new Unit(width, UnitType.Pixel);
        else if (width < -1)
            cell.Style.Add("min-width", -width + "px");
        return cell;
    }

    public TableCell CreateCell(string html, int colspan)
    {
        TableCell cell = CreateEmptyCell(colspan);
        cell.Text = html;
        return cell;
    }

    public TableCell CreateCell(DateTime date, int colspan)
    {
        return CreateCell(date == DateTime.MinValue ? "" : AspxHelperText.DateL(date), colspan);
    }

    public TableCell CreateEmptyCell(int colspan)
    {
        TableCell cell = new TableCell();
        if (colspan > 1)
            cell.ColumnSpan = colspan;
        return cell;
    }

    public TableCell CreateCheckCell()
    {
        TableCell cell = new TableCell();
        CheckBox box = new CheckBox();
        box.ID = "chk" + (++_checks);
        cell.Controls.Add(box);
        return cell;
    }

    private int _checks;

    public TableRow CreateHSeprator1(int span)
    {
        TableRow row = new TableRow();
        row.Cells.Add(CreateEmptyCell(span));
        return row;
    }

    public TableCell CreateImageCell(string url, int span)
    {
        return CreateCell("<img src=\"" + HttpUtility.HtmlAttributeEncode(url) + "\" alt=\"\"/>", span);
    }
}

/// <summary>List tables of tasks: a row per task, its check box carries the task id.</summary>
public class TaskListBase : ListBase
{
    public bool IsSkins
    {
        get { return true; }
    }

    protected virtual TableRow CreateTaskListItemRow(TaskState state)
    {
        TableRow row = CreateItemRow();
        row.CssClass = "Task" + state;
        return row;
    }

    public TableCell CreateCheckCell(BPMTaskListItem item)
    {
        return CheckCell(item.TaskID + "," + item.StepID);
    }

    public TableCell CreateCheckCell(BPMTask task)
    {
        return CheckCell(task.TaskID.ToString());
    }

    private TableCell CheckCell(string value)
    {
        return CreateCell("<input type=\"checkbox\" name=\"chkTask\" value=\"" + value + "\"/>", 1);
    }

    public string GetTaskOwnerHTML(string owner, string agent)
    {
        return string.IsNullOrEmpty(agent) ? owner : owner + "(" + agent + ")";
    }
}

internal static class AspxHelperText
{
    public static string DateL(DateTime date)
    {
        return date.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>The portal root (/BPMSite/) as the browser sees it.</summary>
    public static string Root(Control control)
    {
        return control.ResolveUrl("~/BPMSite/");
    }
}

/// <summary>The portal's page header: its pages as tabs and the sign-out link.</summary>
public class Controls_PageHeader : UserControl
{
    private static readonly string[,] Pages = {
        { "发起流程", "PostRequest/Default.aspx" }, { "草稿", "TaskList/Draft.aspx" }, { "我的待办", "TaskList/Default.aspx" },
        { "我的申请", "History/Default.aspx" }, { "流程查询", "History/All.aspx" } };

    public int SelectedPageIndex { get; set; }

    public string SelectedPageName
    {
        get { return Pages[SelectedPageIndex, 0]; }
    }

    protected override void Render(HtmlTextWriter writer)
    {
        string root = AspxHelperText.Root(this);
        writer.Write("<div class=\"PageHeader\">");
        for (int i = 0; i < Pages.GetLength(0); i++)
            writer.Write(i == SelectedPageIndex ? "<b>" + Pages[i, 0] + "</b> | " : "<a href=\"" + root + Pages[i, 1] + "\">" + Pages[i, 0] + "</a> | ");
        writer.Write(HttpUtility.HtmlEncode(Context.User.Identity.Name) + " <a href=\"" + root + "Common/Logout.aspx\">退出</a></div>");
    }
}

/// <summary>The portal's sign-in box: an account of the application and its password.</summary>
public class Controls_Login : UserControl
{
    protected TextBox _txtAccount, _txtPassword;
    protected Label _labMsg;

    protected void _btnLogin_Click(object sender, EventArgs e)
    {
        string account;
        try
        {
            if (_txtPassword.Text.Length > 0 && BPMConnection.Authenticate(null, _txtAccount.Text.Trim(), _txtPassword.Text, out account))
            {
                FormsAuthentication.SetAuthCookie(account, false);
                HttpCookie cookie = new HttpCookie("bpmFromLogout", "");
                cookie.Expires = new DateTime(1999, 10, 12);
                Response.Cookies.Add(cookie);
                Response.Redirect(AspxHelperText.Root(this) + "TaskList/Default.aspx");
            }
        }
        catch (BPMException)
        {
        }
        _labMsg.Text = "帐号或密码不对";
    }
}

/// <summary>The processes the user may start, by folder; each opens its start form.</summary>
public class Controls_PostRequest : UserControl
{
    protected override void Render(HtmlTextWriter writer)
    {
        BPMConnection cn = new BPMConnection();
        cn.WebOpen(Page);
        writer.Write("<div class=\"PostRequest\">");
        foreach (string folder in cn.GetFolders(StoreZoneType.Private, null, BPMPermision.Post))
        {
            writer.Write("<h4>" + HttpUtility.HtmlEncode(folder) + "</h4><ul>");
            foreach (BPMProcess process in cn.GetProcessList(folder, BPMPermision.Post))
                writer.Write("<li><a href=\"" + AspxHelperText.Root(this) + "Forms/Post.aspx?pn=" + HttpUtility.UrlEncode(process.Name) + "\">" + HttpUtility.HtmlEncode(process.Name) + "</a></li>");
            writer.Write("</ul>");
        }
        writer.Write("</div>");
        cn.Close();
    }
}

/// <summary>The user's drafts: each reopens its form; the delete link removes it.</summary>
public class Controls_DraftList : UserControl
{
    protected override void Render(HtmlTextWriter writer)
    {
        BPMConnection cn = new BPMConnection();
        cn.WebOpen(Page);
        string root = AspxHelperText.Root(this);
        writer.Write("<script type=\"text/javascript\">function DraftList_Delete(id){var x=new XMLHttpRequest();x.open('POST','" + root
            + "XMLService/CallFunc.aspx',false);x.setRequestHeader('Content-Type','application/x-www-form-urlencoded');x.send('funcname=draftopt_delete&did='+id);"
            + "if(x.responseText.indexOf('success:')==0)location.reload();else alert(x.responseText);}</script>");
        writer.Write("<table class=\"DraftList\"><tr class=\"HeaderRow\"><td>任务说明</td><td>流程名称</td><td>保存时间</td><td></td></tr>");
        foreach (DataRow dr in DraftManager.GetDrafts(cn).Rows)
            writer.Write("<tr><td><a href=\"" + root + "Forms/Post.aspx?pn=" + HttpUtility.UrlEncode(dr["ProcessName"].ToString()) + "&did=" + dr["DraftID"] + "\">"
                + HttpUtility.HtmlEncode(dr["Description"].ToString().Length == 0 ? Resources.BPMResource.Com_None : dr["Description"].ToString()) + "</a></td><td>"
                + HttpUtility.HtmlEncode(dr["ProcessName"].ToString()) + "</td><td>" + AspxHelperText.DateL((DateTime)dr["CreateAt"])
                + "</td><td><a href=\"javascript:DraftList_Delete('" + dr["DraftID"] + "')\">删除</a></td></tr>");
        writer.Write("</table>");
        cn.Close();
    }
}

/// <summary>The organisation tree (the application's departments); a department opens its members (NavigateUrl + "oupath=id") in the "memberlist" frame.</summary>
public class OrgTreeView : UserControl
{
    private TreeView _treeView = new TreeView();
    private string _navigateUrl = "../Common/ListOUMember.aspx?";

    public TreeView TreeView
    {
        get { return _treeView; }
    }

    public string NavigateUrl
    {
        set { _navigateUrl = value; }
    }

    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
        _treeView.ID = "_treeView";
        Controls.Add(_treeView);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (_treeView.Nodes.Count == 0)
            Add(_treeView.Nodes, 0, Db.Table("select DepartmentID,DepartmentName,FatherDepartmentID from System_Department where Status=1 order by DepartmentID"));
    }

    private void Add(TreeNodeCollection nodes, long father, DataTable depts)
    {
        foreach (DataRow dr in depts.Select("FatherDepartmentID=" + father))
        {
            TreeNode node = new TreeNode(dr["DepartmentName"].ToString(), dr["DepartmentID"].ToString());
            node.NavigateUrl = _navigateUrl + "oupath=" + dr["DepartmentID"];
            node.Target = "memberlist";
            nodes.Add(node);
            Add(node.ChildNodes, Convert.ToInt64(dr["DepartmentID"]), depts);
        }
    }
}

/// <summary>The active users of the department the query string names (oupath), as the list "mlist": account and name.</summary>
public class MemberListView : UserControl
{
    protected override void Render(HtmlTextWriter writer)
    {
        writer.Write("<select id=\"mlist\" multiple=\"multiple\" size=\"15\" style=\"width:100%\">");
        long dept;
        if (long.TryParse(Page.Request.QueryString["oupath"], out dept))
            foreach (DataRow dr in Db.Table("select Account,UserName from System_Users where DepartmentID=@D and UserStatus='1' order by UserName", "@D", dept.ToString()).Rows)
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(dr["Account"].ToString()) + "\">" + HttpUtility.HtmlEncode(dr["UserName"] + "(" + dr["Account"] + ")") + "</option>");
        writer.Write("</select>");
    }
}
