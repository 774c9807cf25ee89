/*
 * Renders a paged list of workflow tasks the user has handled, along with a simple search bar and
 * a two-part advanced search form. The search buttons never query directly. They write criteria
 * into query-string keys (sm, pn, kw, sn, pu, pdt, pd1, pd2, st, ru, page) and redirect, and
 * OnPreRender on the next request turns those keys into filter expressions for GetHistoryTasks.
 * The _advSearch flag, set only by the advanced-search button during a postback, decides whether
 * OnPreRender shows the form or runs the query and builds the result table. Each result row is
 * checked against the user's own task list to choose between a processing link and a read-only
 * popup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BPM;
using BPM.Client;

/// <summary>
/// Builds every table element through inherited helpers (CreateHeaderRow, CreateColumn, CreateCell,
/// CreateEmptyCell, IsSkins) and overrides only the row factory.
/// </summary>
public class Controls_HistoryList : TaskListBase
{
	protected System.Web.UI.WebControls.Panel _pnlResult;
	protected System.Web.UI.WebControls.Image Image11;
	protected System.Web.UI.WebControls.Image Image12;
	protected System.Web.UI.WebControls.Image Image13;
	protected System.Web.UI.WebControls.Image Image14;
	protected System.Web.UI.WebControls.Image Image15;
	protected System.Web.UI.WebControls.Image Image16;
	protected System.Web.UI.WebControls.Image Image21;
	protected System.Web.UI.WebControls.Image Image22;
	protected System.Web.UI.WebControls.Image Image23;
	protected System.Web.UI.WebControls.Image Image24;
	protected System.Web.UI.WebControls.Image Image25;
	protected System.Web.UI.WebControls.Image Image26;
	protected System.Web.UI.WebControls.Image Image27;
	protected System.Web.UI.WebControls.Image Image28;
	protected System.Web.UI.WebControls.Image Image29;
	protected System.Web.UI.WebControls.DropDownList _cmbProcessNames;
	protected System.Web.UI.WebControls.TextBox _schBox;
	protected System.Web.UI.WebControls.Button _btnSch;
	protected System.Web.UI.WebControls.Button _btnAdvSch;
	protected BPM.WebControls.NavigateBar _navigateBar;
	protected System.Web.UI.WebControls.Label _labTitle;
	protected System.Web.UI.WebControls.Label _labCount;
	protected System.Web.UI.WebControls.Table _table1;
	protected System.Web.UI.WebControls.Panel _pnlAdvSch;
	protected System.Web.UI.WebControls.Label _labCaption1;
	protected System.Web.UI.WebControls.Label _labProcessName;
	protected System.Web.UI.WebControls.Label _labProcessNameDesc;
	protected System.Web.UI.WebControls.DropDownList _cmbAdvProcessNames;
	protected System.Web.UI.WebControls.Label _labSN;
	protected System.Web.UI.WebControls.Label _labSNDesc;
	protected System.Web.UI.WebControls.TextBox _edtSN;
	protected System.Web.UI.WebControls.Label _labPostUser;
	protected System.Web.UI.WebControls.Label _labPostUserDesc;
	protected System.Web.UI.WebControls.TextBox _edtPostUser;
	protected System.Web.UI.WebControls.Label _labDate;
	protected System.Web.UI.WebControls.Label _labDateDesc;
	protected System.Web.UI.WebControls.DropDownList _cmbDate;
	protected XFormDesigner.Framework.Web.UI.XDateTimePicker _edtDate1;
	protected System.Web.UI.WebControls.Label _labDateSp;
	protected XFormDesigner.Framework.Web.UI.XDateTimePicker _edtDate2;
	protected System.Web.UI.WebControls.Label _labStatus;
	protected System.Web.UI.WebControls.Label _labStatusDesc;
	protected System.Web.UI.WebControls.DropDownList _cmbStatus;
	protected System.Web.UI.WebControls.Label _labKeyWord;
	protected System.Web.UI.WebControls.Label _labKeyWordDesc;
	protected System.Web.UI.WebControls.TextBox _edtKeyWord;
	protected System.Web.UI.WebControls.Button _btnAdvSch1;
	protected System.Web.UI.WebControls.Button _btnReset1;
	protected System.Web.UI.WebControls.Button _btnAdvSchBack1;
	protected System.Web.UI.WebControls.Label _labCaption2;
	protected System.Web.UI.WebControls.Label _labRecpUser;
	protected System.Web.UI.WebControls.Label _labRecpUserDesc;
	protected System.Web.UI.WebControls.TextBox _edtRecpUser;
	protected System.Web.UI.WebControls.Button _btnAdvSch2;
	protected System.Web.UI.WebControls.Button _btnReset2;
	protected System.Web.UI.WebControls.Button _btnAdvSchBack2;

	#region Event Handlers
	protected void Page_Load(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Runs after the postback click handlers, so _advSearch already reflects this request, and a
	/// click on the advanced-search button switches the view in the same response.
	/// </summary>
	protected override void OnPreRender(EventArgs e)
	{
		if (_advSearch)
		{
			_pnlResult.Visible = false;
			_pnlAdvSch.Visible = true;

			_labCaption1.Text = Resources.BPMResource.Com_AdvSearch1;
			_labCaption2.Text = Resources.BPMResource.Com_AdvSearch2;

			_labProcessName.Text = Resources.BPMResource.AdvS_ProcessName;
			_labProcessNameDesc.Text = Resources.BPMResource.AdvS_ProcessNameDesc;
			_labSN.Text = Resources.BPMResource.AdvS_SN;
			_labSNDesc.Text = Resources.BPMResource.AdvS_SNDesc;
			_labPostUser.Text = Resources.BPMResource.AdvS_PostUser;
			_labPostUserDesc.Text = Resources.BPMResource.AdvS_PostUserDesc;
			_labRecpUser.Text = Resources.BPMResource.AdvS_RecpUser;
			_labRecpUserDesc.Text = Resources.BPMResource.AdvS_RecpUserDesc;
			_labDate.Text = Resources.BPMResource.AdvS_Date;
			_labDateDesc.Text = Resources.BPMResource.AdvS_DateDesc;
			_labStatus.Text = Resources.BPMResource.AdvS_Status;
			_labStatusDesc.Text = Resources.BPMResource.AdvS_StatusDesc;
			_labKeyWord.Text = Resources.BPMResource.AdvS_KeyWord;
			_labKeyWordDesc.Text = Resources.BPMResource.AdvS_KeyWordDesc;
			_btnAdvSch1.Text = Resources.BPMResource.AdvS_Search;
			_btnAdvSchBack1.Text = Resources.BPMResource.AdvS_Back;
			_btnReset1.Text = Resources.BPMResource.AdvS_Reset;
			_btnAdvSch2.Text = Resources.BPMResource.AdvS_Search;
			_btnAdvSchBack2.Text = Resources.BPMResource.AdvS_Back;
			_btnReset2.Text = Resources.BPMResource.AdvS_Reset;

			// Options are added only when the list is empty, so a render that already holds them
			// does not add them twice. The values "", "date" and "period" are the ones
			// GetFilterString and the date-visibility check compare against.
			if (_cmbDate.Items.Count == 0)
			{
				_cmbDate.Items.Add(new ListItem(Resources.BPMResource.Com_All, ""));
				_cmbDate.Items.Add(new ListItem(Resources.BPMResource.AdvS_DateDate, "date"));
				_cmbDate.Items.Add(new ListItem(Resources.BPMResource.AdvS_DatePeriod, "period"));
			}
			if (_cmbStatus.Items.Count == 0)
			{
				_cmbStatus.Items.Add(new ListItem(Resources.BPMResource.Com_All, ""));
				_cmbStatus.Items.Add(new ListItem(Resources.BPMResource.AdvS_StatusRunning, "Running"));
				_cmbStatus.Items.Add(new ListItem(Resources.BPMResource.AdvS_StatusApproved, "Approved"));
				_cmbStatus.Items.Add(new ListItem(Resources.BPMResource.AdvS_StatusRejected, "Rejected"));
			}

			_edtDate1.Text = AspxHelper.DateToString(DateTime.Today);
			_edtDate2.Text = AspxHelper.DateToString(DateTime.Today);
			// Prefills the form from the query string written by the advanced-search handlers, so
			// reopening the form shows the criteria currently applied.
			_cmbAdvProcessNames.Text = Request.QueryString["pn"];
			_edtSN.Text = Request.QueryString["sn"];
			_edtPostUser.Text = Request.QueryString["pu"];
			_edtRecpUser.Text = Request.QueryString["ru"];
			_cmbDate.Text = Request.QueryString["pdt"];
			_edtDate1.Text = Request.QueryString["pd1"];
			_edtDate2.Text = Request.QueryString["pd2"];
			_cmbStatus.Text = Request.QueryString["st"];
			_edtKeyWord.Text = Request.QueryString["kw"];

			// With "All" selected, both pickers and the separator are hidden. "date" hides only
			// the second picker and the separator. "period" leaves everything visible.
			if (String.IsNullOrEmpty(_cmbDate.Text))
			{
				_edtDate1.Style.Add(HtmlTextWriterStyle.Display, "none");
				_labDateSp.Style.Add(HtmlTextWriterStyle.Display, "none");
				_edtDate2.Style.Add(HtmlTextWriterStyle.Display, "none");
			}
			else if (_cmbDate.Text == "date")
			{
				_edtDate2.Style.Add(HtmlTextWriterStyle.Display, "none");
				_labDateSp.Style.Add(HtmlTextWriterStyle.Display, "none");
			}
		}
		else
		{
			_pnlResult.Visible = true;
			_pnlAdvSch.Visible = false;

			_navigateBar.InitState();

			BPMConnection conn = new BPMConnection();
			BPMTaskCollection taskInfos = null;
			BPMObjectNameCollection processNames = new BPMObjectNameCollection();
			BPMTaskListCollection myTasks = null;
			int count;
			try
			{
				conn.WebOpen(this.Page);
				string _dbProviderName = conn.GetDBProviderName();
				// Both filters take the provider name because date literals differ between SQL
				// Server and other databases. The first filter serves the simple search and the
				// first advanced form; the second serves only the second advanced form.
				string filterString1 = GetFilterString(_dbProviderName);
				string filterString2 = GetFilterString2(_dbProviderName);
				processNames = ProcessNameManager.GetProcessNames(conn);
				// Results are sorted newest task first and cut to the navigate bar's current page,
				// while count receives the total number of matches so the bar can size its paging.
				taskInfos = conn.GetHistoryTasks(
					MyHistoryOnly, filterString1, filterString2, "TaskID DESC",
					_navigateBar.CurPage, _navigateBar.PageSize, out count);
				// The user's own open task list is fetched once per request and then scanned for
				// each row to decide whether a history task is still actionable.
				myTasks = conn.GetMyTaskList("");
				_navigateBar.ItemCount = count;
			}
			finally
			{
				conn.Close();
			}

			_cmbProcessNames.Items.Clear();
			_cmbProcessNames.Items.Add(new ListItem(Resources.BPMResource.Com_All, String.Empty));
			foreach (string processName in processNames)
				_cmbProcessNames.Items.Add(processName);
			// Restores the simple-search selection and keyword from the query string so the bar
			// shows the filter in effect.
			_cmbProcessNames.SelectedValue = Request.QueryString["pn"];
			_schBox.Text = Request.QueryString["kw"];

			// The advanced process list is filled only on this branch; the advanced branch assigns
			// its Text without adding items.
			_cmbAdvProcessNames.Items.Clear();
			_cmbAdvProcessNames.Items.Add(new ListItem(Resources.BPMResource.Com_All, String.Empty));
			foreach (string processName in processNames)
				_cmbAdvProcessNames.Items.Add(processName);

			TableRow row;
			TableCell col;
			// Header cells are added in the same order as the data cells below, with a separator
			// after each column when IsSkins is false. Both sequences must stay aligned or the
			// columns shift.
			row = CreateHeaderRow();
			_table1.Rows.Add(row);

			row.Cells.Add(CreateCheckColumn());
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_TaskDesc, -180);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_SN, 130);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn("<div style='width:120px;'>" + Resources.BPMResource.Com_ProcessName + "</div>", 120);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_Initiator, 80);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_PostAt, 128);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_Status, 60);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());

			// This header and the next use literal text instead of a resource entry.
			col = CreateColumn("<div style='width:100px;'>当前处理人</div>", 120);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());

			col = CreateColumn("<div style='width:100px;'>当前步骤</div>", 100);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);
			if (!IsSkins) row.Cells.Add(CreateSepratorColumn());
			col = CreateColumn(Resources.BPMResource.Com_Action, 60);
			col.Style.Add("text-align", "center");
			row.Cells.Add(col);

			if (taskInfos != null)
			{
				// Shows the total across all pages, not just the rows on this page.
				_labCount.Text = count.ToString();

				foreach (BPMTask taskInfo in taskInfos)
				{
					row = CreateTaskListItemRow(taskInfo.TaskState);
					_table1.Rows.Add(row);

					row.Cells.Add(CreateCheckCell(taskInfo));

					// Linear search of myTasks: a match means the user still holds an open step of
					// this task, and its StepID becomes pid. For example, TaskID 57 found with
					// StepID 310 gives Process.aspx?tid=57&pid=310.
					bool isRunning = false;
					int stepID = 0;
					if (myTasks != null)
					{
						foreach (BPMTaskListItem task in myTasks)
						{
							if (task.TaskID == taskInfo.TaskID)
							{
								isRunning = true;
								stepID = task.StepID;
								break;
							}
						}
					}
					HyperLink txtHL = new HyperLink();
					txtHL.Text = taskInfo.Description;
					if (string.IsNullOrEmpty(taskInfo.Description))
						txtHL.Text = Resources.BPMResource.Com_None;
					// The full description goes into the title attribute as a tooltip. The visible
					// text is cut to 40 characters plus "..." and then HTML-encoded, so a
					// 55-character description shows its first 40 characters and the ellipsis.
					txtHL.Attributes.Add("title", taskInfo.Description);
					txtHL.Text = HttpUtility.HtmlEncode((txtHL.Text.Length > 40) ? (txtHL.Text.Substring(0, 40) + "...") : txtHL.Text);
					if (isRunning)
						txtHL.NavigateUrl = string.Format("../Forms/Process.aspx?tid={0}&pid={1}", taskInfo.TaskID, stepID);
					else
					{
						// Tasks the user cannot act on open Read.aspx in a popup; the href does
						// nothing, so only the onclick acts.
						txtHL.NavigateUrl = "javascript:";
						txtHL.Attributes.Add("OnClick", "window.open('../Forms/Read.aspx?tid=" + taskInfo.TaskID + "', '', 'height=700,width=1024,left=0,top=50,scrollbars=yes,status=yes,toolbar=no,menubar=no,location=no,resizable=yes')");
					}
					col = CreateEmptyCell(1);
					col.Style.Add("text-align", "left");
					col.CssClass = "BDM";
					col.Controls.Add(txtHL);
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					// The serial-number link follows the same target rule as the description link.
					HyperLink snHL = new HyperLink();
					snHL.Text = taskInfo.SerialNum;
					if (isRunning)
						snHL.NavigateUrl = string.Format("../Forms/Process.aspx?tid={0}&pid={1}", taskInfo.TaskID, stepID);
					else
					{
						snHL.NavigateUrl = "javascript:";
						snHL.Attributes.Add("OnClick", "window.open('../Forms/Read.aspx?tid=" + taskInfo.TaskID + "', '', 'height=700,width=1024,left=0,top=50,scrollbars=yes,status=yes,toolbar=no,menubar=no,location=no,resizable=yes')");
					}
					col = CreateEmptyCell(1);
					col.Style.Add("text-align", "left");
					col.CssClass = "BDM";
					col.Controls.Add(snHL);
					row.Cells.Add(col);					

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					col = CreateCell(taskInfo.ProcessName, 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "left");
					col.Style.Add("white-space", "normal");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					col = CreateCell(GetTaskOwnerHTML(taskInfo.OwnerDisplayName, taskInfo.AgentDisplayName), 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					col = CreateCell(taskInfo.CreateAt, 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					col = CreateCell(AspxHelper.GetTaskStatusHTML(taskInfo.TaskState), 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					// Each of these two calls opens and closes its own connection to read the
					// task's in-process steps.
					col = CreateCell(GetCurrStepHandleName(taskInfo.TaskID), 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					col.Style.Add("width", "110px");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));

					col = CreateCell(GetCurrStepName(taskInfo.TaskID), 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					col.Style.Add("width", "110px");
					row.Cells.Add(col);

					if (!IsSkins) row.Cells.Add(CreateEmptyCell(1));
					// The link calls a client-side doState function with the task ID.
					col = CreateCell("<a href=\"javascript:doState(" + taskInfo.TaskID + ")\">状态</a>", 1);
					col.CssClass = "BDM";
					col.Style.Add("text-align", "center");
					row.Cells.Add(col);
				}
			}
			// Add Bottom
			_table1.Rows.Add(CreateHSeprator1(17));
		}

		// The base pre-render runs after either branch has set up its controls.
		base.OnPreRender(e);
	}

	#endregion

	/// <summary>
	/// Joins, with commas, the owner display names of the task's human steps that are not finished,
	/// skipping automatic and finished steps and trimming the trailing comma. Two open human steps
	/// owned by A and B give "A,B"; none gives an empty string.
	/// </summary>
	private string GetCurrStepHandleName(int taskid)
	{
		string retStr = string.Empty;
		BPMConnection conn = new BPMConnection();
		BPMStepCollection steps = null;
		try
		{
			conn.WebOpen(this.Page);
			steps = BPMTask.GetInProcessSteps(conn, taskid);

		}
		finally
		{
			conn.Close();
		}

		foreach (BPMProcStep step in steps)
		{
			if (!step.IsHumanStep || step.Finished)
			{ ;}
			else
				retStr += step.OwnerDisplayName + ",";
		}

		if (retStr.Length > 0)
		{
			retStr = retStr.Substring(0, retStr.Length - 1);
		}

		return retStr;
	}

	/// <summary>
	/// Uses the same step selection as GetCurrStepHandleName but joins node names, so the two
	/// columns list the same steps in the same order.
	/// </summary>
	private string GetCurrStepName(int taskid)
	{
		string retStr = string.Empty;
		BPMConnection conn = new BPMConnection();
		BPMStepCollection steps = null;
		try
		{
			conn.WebOpen(this.Page);
			steps = BPMTask.GetInProcessSteps(conn, taskid);

		}
		finally
		{
			conn.Close();
		}

		foreach (BPMProcStep step in steps)
		{
			if (!step.IsHumanStep || step.Finished)
			{ ;}
			else
				retStr += step.NodeName + ",";
		}

		if (retStr.Length > 0)
		{
			retStr = retStr.Substring(0, retStr.Length - 1);
		}

		return retStr;
	}

	#region Private Methord

	/// <summary>
	/// Returns null unless sm is "s" (simple search) or "as1" (first advanced form). Single quotes
	/// are doubled before values go inside N'...' literals. The keyword matches serial number,
	/// owner account or description by substring, and also process name when no process is chosen.
	/// A numeric keyword also matches TaskID exactly, so kw=123 gives TaskID=123 OR (SerialNum
	/// LIKE(N'%123%') OR ...).
	/// </summary>
	private string GetFilterString(string dbproviderName)
	{
		if (Request.QueryString["sm"] != "as1" &&
			Request.QueryString["sm"] != "s")
			return null;

		string cond1 = string.Empty;
		string processName = Page.Request.QueryString["pn"];
		if (!String.IsNullOrEmpty(processName))
			cond1 = String.Format("ProcessName=N'{0}'", processName.Replace("'", "''"));

		string cond2 = string.Empty;
		string keyWord = Page.Request.QueryString["kw"];
		if (!String.IsNullOrEmpty(keyWord))
		{
			string keyCond = "LIKE(N'%" + keyWord.Replace("'", "''") + "%')";
			cond2 = String.Format(
				"SerialNum {0}" +
				" OR OwnerAccount {0}" +
				" OR Description {0}",
				keyCond);

			if (String.IsNullOrEmpty(cond1))
				cond2 += " OR ProcessName " + keyCond;

			if (AspxHelper.IsNumber(keyWord))
				cond2 = String.Format("TaskID={0} OR ({1})", keyWord, cond2);
		}

		// Advanced mode ANDs the process, serial-number prefix, poster (as owner or agent), date
		// range and state conditions, then merges the keyword condition through CombinCond.
		if (Request.QueryString["sm"] == "as1")
		{
			string combine = cond1;

			string sn = Page.Request.QueryString["sn"];
			if (!String.IsNullOrEmpty(sn))
				combine = AspxHelper.AddAndCond(combine,
					String.Format("SerialNum LIKE(N'{0}%')", sn.Replace("'", "''")));

			string pu = Page.Request.QueryString["pu"];
			if (!String.IsNullOrEmpty(pu))
				combine = AspxHelper.AddAndCond(combine,
					String.Format("(OwnerAccount=N'{0}' OR AgentAccount=N'{0}')", pu.Replace("'", "''")));

			// The upper bound is moved one day past the chosen end so that whole day is included;
			// a single day D yields the range D to D+1. If pd1 fails to parse, TryParse leaves it
			// at MinValue and no date condition is added.
			string pdt = Page.Request.QueryString["pdt"];
			DateTime pd1 = DateTime.MinValue;
			DateTime pd2 = DateTime.MaxValue;
			if (pdt == "date")
			{
				DateTime.TryParse(Page.Request.QueryString["pd1"], out pd1);
				pd2 = pd1.AddDays(1);
			}
			else if (pdt == "period")
			{
				DateTime.TryParse(Page.Request.QueryString["pd1"], out pd1);
				DateTime.TryParse(Page.Request.QueryString["pd2"], out pd2);
				pd2 = pd2.AddDays(1);
			}
			if (pd1 != DateTime.MinValue)
			{
				// SQL Server receives the formatted strings directly; any other provider gets
				// TO_DATE with a matching format mask.
				if (NameCompare.EquName(dbproviderName, "SQL Server"))
					combine = AspxHelper.AddAndCond(combine, String.Format(
						"(CreateAt>='{0}' AND CreateAt<='{1}')",
						AspxHelper.DateToStringL(pd1), AspxHelper.DateToStringL(pd2)));
				else
					combine = AspxHelper.AddAndCond(combine, String.Format(
						"(CreateAt>=TO_DATE('{0}','YYYY-MM-DD HH24:MI:SS') AND CreateAt<=TO_DATE('{1}','YYYY-MM-DD HH24:MI:SS'))",
						AspxHelper.DateToStringL(pd1), AspxHelper.DateToStringL(pd2)));
			}

			string st = Page.Request.QueryString["st"];
			if (!String.IsNullOrEmpty(st))
				combine = AspxHelper.AddAndCond(combine,
					String.Format("State='{0}'", st.Replace("'", "''")));

			return AspxHelper.CombinCond(combine, cond2);
		}

		return AspxHelper.CombinCond(cond1, cond2);
	}

	/// <summary>
	/// Only the second advanced form (sm=as2) yields a filter: tasks with no FinishAt, narrowed to
	/// a receiving user as owner or agent when ru is given. Any other mode returns null.
	/// </summary>
	private string GetFilterString2(string dbproviderName)
	{
		string result = null;

		if (Request.QueryString["sm"] == "as2")
		{
			string ru = Page.Request.QueryString["ru"];
			if (!String.IsNullOrEmpty(ru))
				result = String.Format("(FinishAt IS NULL AND (OwnerAccount=N'{0}' OR AgentAccount=N'{0}'))", ru.Replace("'", "''"));
			else
				result = String.Format("(FinishAt IS NULL)", ru);
		}

		return result;
	}

	#endregion

	/// <summary>
	/// Defaults to true and is passed straight to GetHistoryTasks as its first argument.
	/// </summary>
	private bool _myhistoryOnly = true;
	public bool MyHistoryOnly
	{
		get { return _myhistoryOnly; }
		set { _myhistoryOnly = value; }
	}

	/// <summary>
	/// Hidden and deleted tasks get the gray row style; every other state gets an unstyled row.
	/// </summary>
	protected override TableRow CreateTaskListItemRow(TaskState taskstate)
	{
		TableRow row = new TableRow();

		switch (taskstate)
		{
			case TaskState.Hidden:
			case TaskState.Deleted:
				row.CssClass = "TaskRowGray";
				break;
			default:
				break;
		}

		return row;
	}

	public string Title
	{
		get { return _labTitle.Text; }
		set { _labTitle.Text = value; }
	}

	/// <summary>
	/// Resets to page 1 so a narrower result is not shown on an out-of-range page. The query itself
	/// runs in OnPreRender of the redirected request.
	/// </summary>
	protected void _btnSch_Click(object sender, EventArgs e)
	{
		BPM.WebControls.UrlBuilder urlb = new BPM.WebControls.UrlBuilder(Page);
		urlb.QueryString["sm"] = "s";
		urlb.QueryString["pn"] = _cmbProcessNames.SelectedValue;
		urlb.QueryString["kw"] = _schBox.Text;
		urlb.QueryString["page"] = "1";
		Response.Redirect(urlb.ToString());
	}

	/// <summary>
	/// False on every fresh request and set only during the postback in which the advanced-search
	/// button is clicked, so the form shows for that one render.
	/// </summary>
	public bool _advSearch = false;

	protected void _btnAdvSch_Click(object sender, EventArgs e)
	{
		_advSearch = true;
	}

	protected void _btnAdvSch1_Click(object sender, EventArgs e)
	{
		_advSearch = false;
		BPM.WebControls.UrlBuilder urlb = new BPM.WebControls.UrlBuilder(Page);
		urlb.QueryString["sm"] = "as1";
		urlb.QueryString["pn"] = _cmbAdvProcessNames.SelectedValue;
		urlb.QueryString["sn"] = _edtSN.Text;
		urlb.QueryString["pu"] = _edtPostUser.Text;
		string dateType = _cmbDate.SelectedValue;
		urlb.QueryString["pdt"] = dateType;
		// Dates are written only for the date modes; "All" sets both keys to null instead of
		// keeping earlier values.
		if (dateType == "date")
		{
			urlb.QueryString["pd1"] = _edtDate1.Text;
			urlb.QueryString["pd2"] = "";
		}
		else if (dateType == "period")
		{
			urlb.QueryString["pd1"] = _edtDate1.Text;
			urlb.QueryString["pd2"] = _edtDate2.Text;
		}
		else
		{
			urlb.QueryString["pd1"] = null;
			urlb.QueryString["pd2"] = null;
		}
		urlb.QueryString["st"] = _cmbStatus.Text;
		urlb.QueryString["kw"] = _edtKeyWord.Text;
		urlb.QueryString["page"] = "1";
		Response.Redirect(urlb.ToString());
	}

	/// <summary>
	/// Carries only ru: with sm=as2 GetFilterString returns null and GetFilterString2 supplies the
	/// filter.
	/// </summary>
	protected void _btnAdvSch2_Click(object sender, EventArgs e)
	{
		_advSearch = false;
		BPM.WebControls.UrlBuilder urlb = new BPM.WebControls.UrlBuilder(Page);
		urlb.QueryString["sm"] = "as2";
		urlb.QueryString["ru"] = _edtRecpUser.Text;
		urlb.QueryString["page"] = "1";
		Response.Redirect(urlb.ToString());
	}
}
