/*
 * Edits one task rule. The first request localizes the labels, fills the rule-type list and loads
 * the rule given by the ruleid query value, or starts a new delegation rule for the signed-in
 * account. It writes that rule's process items and delegators into _table1 and _table2 as plain
 * HTML inputs. Any postback builds a fresh rule of the chosen type from the posted controls and
 * form fields, saves it and redirects to TaskRule.aspx, so nothing built on the first request is
 * read back from view state.
 */
using System;

public class Controls_TaskRuleEditor : BPM.WebControls.ListBase
{
	protected System.Web.UI.WebControls.Image Image1;
	protected System.Web.UI.WebControls.Label _labRuleType;
	protected System.Web.UI.WebControls.DropDownList _cmbRuleType;
	protected System.Web.UI.WebControls.TextBox _edtAccount;
	protected System.Web.UI.WebControls.Label _labStatus;
	protected System.Web.UI.WebControls.CheckBox _chkEnabled;
	protected System.Web.UI.WebControls.Label _labProcessDefine;
	protected System.Web.UI.WebControls.RadioButtonList _rdoProcessDefineType;
	protected System.Web.UI.WebControls.Table _table1;
	protected System.Web.UI.WebControls.Label _labDelegator;
	protected System.Web.UI.WebControls.Table _table2;
	protected System.Web.UI.WebControls.Button _btnSaveRule;

	private char[] _split = new char[] { ',' };

	protected void Page_Load(object sender, EventArgs e)
	{
		// Unauthenticated requests go to the forms login page before either the save branch or the
		// load branch runs.
		if (!AspxHelper.IsAuthenticated)
		{
			System.Web.Security.FormsAuthentication.RedirectToLoginPage();
			return;
		}

		// Every postback is treated as a save, whichever control caused it.
		if(IsPostBack)
		{
			
			//修改或新增流程
			BPM.Client.TaskRule _item = BPM.Client.TaskRuleCollection.GetNewTaskRuleItem(_cmbRuleType.Text);

			// DropDownList.Text is the selected value, which is a RuleTypeName, so
			// GetNewTaskRuleItem receives the type name added on the first request.
			_item.Account = _edtAccount.Text;
			_item.Enabled = _chkEnabled.Checked;
			// A non-numeric ruleid makes int.Parse throw, and nothing is saved.
			if (!string.IsNullOrEmpty(Request.QueryString["ruleid"]))
				_item.RuleID = int.Parse(Request.QueryString["ruleid"]);
			
			// Both casts use as, so every selectable rule type must implement ITaskRuleProcess and
			// ITaskRuleDelegators, or the first member access below throws.
			BPM.Client.ITaskRuleProcess _processSupport = _item as BPM.Client.ITaskRuleProcess;
			BPM.Client.ITaskRuleDelegators _delegatorsSupport = _item as BPM.Client.ITaskRuleDelegators;

			// The selected radio value "Include" or "Exclude" maps to its enum member; any other
			// value, including no selection, falls back to All.
			if (_rdoProcessDefineType.Text == "Include")
				_processSupport.ProcessDefine.ProcessDefineType = BPM.TaskRuleProcessDefineType.Include;
			else if (_rdoProcessDefineType.Text == "Exclude")
				_processSupport.ProcessDefine.ProcessDefineType = BPM.TaskRuleProcessDefineType.Exclude;
			else
				_processSupport.ProcessDefine.ProcessDefineType = BPM.TaskRuleProcessDefineType.All;

			//流程列表
			if (_processSupport.ProcessDefine.ProcessDefineType != BPM.TaskRuleProcessDefineType.All)
			{
				// The row count is the number of posted keys starting with PN_Name, and rows are
				// then read by index from 0. For example, three such keys read PN_Name0 to
				// PN_Name2; an index that was not posted gives a null name and condition.
				int _processCount = 0;
				foreach (string _key in Request.Form.AllKeys)
				{
					if (_key.StartsWith("PN_Name"))
						_processCount++;
				}

				for (int _i = 0; _i < _processCount; _i++)
				{
					BPM.Client.TaskRuleProcessItem _proItem = new BPM.Client.TaskRuleProcessItem();
					_proItem.ProcessName = Request.Form["PN_Name" + _i.ToString()];
					_proItem.Condition = Request.Form["PN_Cond" + _i.ToString()];
					_processSupport.ProcessDefine.ProcessItems.Add(_proItem);

				}
			}

			//委托人列表
			int _cDelegator = 0;
			// Delegators are counted the same way by the PT_Type prefix and are read whatever the
			// process scope is.
			foreach (string _key in Request.Form.AllKeys)
			{
				if (_key.StartsWith("PT_Type"))
					_cDelegator++;
			}
			for (int _i = 0; _i < _cDelegator; _i++)
			{
				string _PT_Type = Request.Form["PT_Type" + _i.ToString()];
				string _PT_SP1 = Request.Form["PT_SP1" + _i.ToString()];
				string _PT_SP2 = Request.Form["PT_SP2" + _i.ToString()];
				string _PT_SP3 = Request.Form["PT_SP3" + _i.ToString()];
				string _PT_SP4 = Request.Form["PT_SP4" + _i.ToString()];
				string _PT_SP5 = Request.Form["PT_SP5" + _i.ToString()];
				string _PT_LP1 = Request.Form["PT_LP1" + _i.ToString()];
				string _PT_LP2 = Request.Form["PT_LP2" + _i.ToString()];
				string _PT_LP3 = Request.Form["PT_LP3" + _i.ToString()];
				string _PT_EXP = Request.Form["PT_EXP" + _i.ToString()];
				BPM.Client.Participant _pt = new BPM.Client.Participant();

				// PT_Type must be a ParticipantType member name, as the first request writes it;
				// an unknown or missing name makes Enum.Parse throw and aborts the save.
				_pt.ParticipantType = (BPM.ParticipantType)Enum.Parse(typeof(BPM.ParticipantType), _PT_Type);
				_pt.SParam1 = _PT_SP1;
				_pt.SParam2 = _PT_SP2;
				_pt.SParam3 = _PT_SP3;
				_pt.SParam4 = _PT_SP4;
				_pt.SParam5 = _PT_SP5;
				// An empty or missing value becomes 0: "" gives 0 and "12" gives 12. Any other
				// non-numeric text throws FormatException.
				_pt.LParam1 = string.IsNullOrEmpty(_PT_LP1) ? 0 : int.Parse(_PT_LP1);
				_pt.LParam2 = string.IsNullOrEmpty(_PT_LP2) ? 0 : int.Parse(_PT_LP2);
				_pt.LParam3 = string.IsNullOrEmpty(_PT_LP3) ? 0 : int.Parse(_PT_LP3);
				_pt.Express = _PT_EXP;
				_delegatorsSupport.Delegators.Add(_pt);
			}

			// The connection is closed even if Save throws; in that case the exception propagates
			// and the redirect is skipped.
			BPM.Client.BPMConnection _cn = new BPM.Client.BPMConnection();
			try
			{
				_cn.WebOpen();

				_item.Save(_cn);

			}
			finally
			{
				_cn.Close();
			}
			// Response.Redirect with one argument ends the response, so a postback never renders
			// the tables.
			Response.Redirect("TaskRule.aspx");
			
		}
		else
		{
			// Each script is registered once per key. "~/" resolves from the application root,
			// while "../" is relative to this control's folder.
			if (!Page.ClientScript.IsClientScriptIncludeRegistered("Common"))
				Page.ClientScript.RegisterClientScriptInclude("Common", ResolveClientUrl("~/Scripts/Common.js"));
			if (!Page.ClientScript.IsClientScriptIncludeRegistered("MyScript"))
				Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));
			if (!Page.ClientScript.IsClientScriptIncludeRegistered("SpecFunc1"))
				Page.ClientScript.RegisterClientScriptInclude("SpecFunc1", ResolveClientUrl("../Scripts/SpecFunc1.js"));

			// The radio items are addressed by position, so the markup must list All, Include and
			// Exclude at indices 0 to 2, with those words as their values.
			_labRuleType.Text = Resources.BPMResource.TaskRuleEditor_RuleType;	//规则类型
			_labStatus.Text = Resources.BPMResource.TaskRuleEditor_Status;	//状态
			_chkEnabled.Text = Resources.BPMResource.TaskRuleEditor_Enabled;	//启用
			_labProcessDefine.Text = Resources.BPMResource.TaskRuleEditor_ProcessDefine;	//流程范围
			_rdoProcessDefineType.Items[0].Text = Resources.BPMResource.TaskRuleEditor_ProcessDefine_All;
			_rdoProcessDefineType.Items[1].Text = Resources.BPMResource.TaskRuleEditor_ProcessDefine_Include;
			_rdoProcessDefineType.Items[2].Text = Resources.BPMResource.TaskRuleEditor_ProcessDefine_Exclude;
			_labDelegator.Text = Resources.BPMResource.TaskRuleEditor_Delegator;	//对象列表

			_btnSaveRule.Text = Resources.BPMResource.TaskRuleEditor_Btn_Save;

			//创建规则类型下拉框
			BPM.Client.TaskRuleCollection _items = new BPM.Client.TaskRuleCollection();
			// Only these two rule types are offered; each shows its RuleTypeDesc and posts its
			// RuleTypeName.
			_items.Add(new BPM.Client.DelegationRule());
			_items.Add(new BPM.Client.AssistantRule());

			foreach (BPM.Client.TaskRule _tr in _items)
				_cmbRuleType.Items.Add(new System.Web.UI.WebControls.ListItem(_tr.RuleTypeDesc, _tr.RuleTypeName));

			//对象初始化
			BPM.Client.TaskRule _item = null;
			// An invalid ruleid throws before Open runs, and the connection is still closed.
			if (!string.IsNullOrEmpty(Request.QueryString["ruleid"]))
			{
				BPM.Client.BPMConnection _cn = new BPM.Client.BPMConnection();
				try
				{
					_cn.WebOpen();
					int _ruleid = int.Parse(Request.QueryString["ruleid"]);
					_item = BPM.Client.TaskRule.Open(_cn, _ruleid);
				}
				finally
				{
					_cn.Close();
				}
			}
			else
			{

				// A new rule covers all processes, so both process buttons start disabled below.
				BPM.Client.DelegationRule _rule = new BPM.Client.DelegationRule();
				_rule.Account = AspxHelper.LoginUserAccount;
				_rule.ProcessDefine.ProcessDefineType = BPM.TaskRuleProcessDefineType.All;
				_item = _rule;
				
			}

			
			BPM.Client.ITaskRuleProcess _processSupport = _item as BPM.Client.ITaskRuleProcess;
			BPM.Client.ITaskRuleDelegators _delegatorsSupport = _item as BPM.Client.ITaskRuleDelegators;


			//数据绑定
			_cmbRuleType.SelectedValue = _item.RuleTypeName;
			// Setting Text selects the radio item whose value equals the enum name.
			_rdoProcessDefineType.Text = _processSupport.ProcessDefine.ProcessDefineType.ToString();
			_edtAccount.Text = _item.Account;
			_chkEnabled.Checked = _item.Enabled;

			// Header columns are 1% for the checkbox, 30% for the process name and 69% for the
			// condition, which totals 100%.
			System.Web.UI.WebControls.TableRow _tabRow = new System.Web.UI.WebControls.TableRow();
			_table1.Rows.Add(_tabRow);
			
			_tabRow.CssClass = "HDGT";
			System.Web.UI.WebControls.TableCell _tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.CssClass = "STA";
			_tabCell.Width = new System.Web.UI.WebControls.Unit(1, System.Web.UI.WebControls.UnitType.Percentage);
			_tabCell.Text = "";
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.CssClass = "STA";
			_tabCell.Width = new System.Web.UI.WebControls.Unit(30, System.Web.UI.WebControls.UnitType.Percentage);
			_tabCell.Text = Resources.BPMResource.TaskRuleEditor_ProcessList_ProcessName;
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.CssClass = "STA";
			_tabCell.Width = new System.Web.UI.WebControls.Unit(69, System.Web.UI.WebControls.UnitType.Percentage);
			_tabCell.Text = Resources.BPMResource.TaskRuleEditor_ProcessList_Condition;

			// These are raw inputs rather than server controls, so their values reach the save
			// branch only through Request.Form. HtmlEncode keeps quotes in the data from ending
			// the double-quoted value attribute.
			foreach (BPM.Client.TaskRuleProcessItem _pro in _processSupport.ProcessDefine.ProcessItems)
			{
				_tabRow = new System.Web.UI.WebControls.TableRow();
				_table1.Rows.Add(_tabRow);
				_tabRow.CssClass = "GR";
				_tabRow.Cells.Add(new System.Web.UI.WebControls.TableCell());
				_tabRow.Cells.Add(new System.Web.UI.WebControls.TableCell());
				_tabRow.Cells.Add(new System.Web.UI.WebControls.TableCell());

				_tabRow.Cells[0].Text = "<input type='checkbox'/>";
				_tabRow.Cells[1].Text = string.Format("<input type='text' readonly class='INP' name='PN_Name' style='width:100%;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pro.ProcessName));
				_tabRow.Cells[2].Text = string.Format("<input type='text' class='INP' name='PN_Cond' style='width:98%;margin-left:4px;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pro.Condition));
			}

			//增加、删除按钮
			System.Web.UI.WebControls.Button _btn1 = new System.Web.UI.WebControls.Button();
			// The click opens the process picker and returns false so that it never posts back.
			// The ondataavailable handler then passes the table's ClientID, as an unquoted
			// argument, and the button's mapvalues to TaskRuleEditorOnAddProcesses.
			_btn1.CssClass = "BtnS2";
			_btn1.ID = "_btnAddProcess";
			_btn1.Text = Resources.BPMResource.TaskRuleEditor_Btn_Add;
			_btn1.Attributes.Add("onclick", "ShowDialogN(this,'../Common/SelProcessOrSteps.aspx');this.blur();return false;");
			_btn1.Attributes.Add("ondataavailable", string.Format("TaskRuleEditorOnAddProcesses({0},this.mapvalues)", _table1.ClientID));

			System.Web.UI.WebControls.Button _btn2 = new System.Web.UI.WebControls.Button();
			_btn2.CssClass = "BtnS2";
			_btn2.ID = "_btnDeleteProcess";
			_btn2.Text = Resources.BPMResource.TaskRuleEditor_Btn_Delete;
			// Returning false matters here because any postback would save the rule.
			_btn2.Attributes.Add("onclick", string.Format("TaskRuleEditorOnDeleteItems({0});return false;", _table1.ClientID));

			_tabRow = new System.Web.UI.WebControls.TableRow();
			_table1.Rows.Add(_tabRow);
			_tabRow.CssClass = "SB1";
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.ColumnSpan = 3;
			_tabCell.Controls.Add(_btn1);
			_tabCell.Controls.Add(_btn2);

			// The ClientIDs are read after the buttons join the table, so they carry the
			// naming-container prefix that the radio handler receives.
			if (_processSupport.ProcessDefine.ProcessDefineType == BPM.TaskRuleProcessDefineType.All)	//!不积极设置
			{
				_btn1.Enabled = false;
				_btn2.Enabled = false;
			}
			_rdoProcessDefineType.Attributes.Add("onclick", "TaskRuleProcessDefineTypeChange(this," + _btn1.ClientID + "," + _btn2.ClientID + ")");

			// The delegator table uses a 1% checkbox column and a 99% display column.
			_tabRow = new System.Web.UI.WebControls.TableRow();
			_table2.Rows.Add(_tabRow);
			_tabRow.CssClass = "HDGT";
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.CssClass = "STA";
			_tabCell.Width = new System.Web.UI.WebControls.Unit(1, System.Web.UI.WebControls.UnitType.Percentage);
			_tabCell.Text = "";
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.CssClass = "STA";
			_tabCell.Width = new System.Web.UI.WebControls.Unit(99, System.Web.UI.WebControls.UnitType.Percentage);
			_tabCell.Text = Resources.BPMResource.TaskRuleEditor_Delegator_DisplayString;

			// Each row shows DisplayString and carries every Participant property in hidden inputs
			// named after the fields the save branch reads, so a participant round-trips
			// unchanged. The enum value and the numbers are written unencoded.
			foreach (BPM.Client.Participant _pt in _delegatorsSupport.Delegators)
			{
				_tabRow = new System.Web.UI.WebControls.TableRow();
				_table2.Rows.Add(_tabRow);
				_tabRow.CssClass = "GR";
				_tabRow.Cells.Add(new System.Web.UI.WebControls.TableCell());
				_tabRow.Cells.Add(new System.Web.UI.WebControls.TableCell());

				_tabRow.Cells[0].Text = "<input type='checkbox'/>";
				System.Text.StringBuilder _s = new System.Text.StringBuilder();
				_s.Append(string.Format("<input type='text' readonly class='INP' name='PT_Dsp' style='width:100%;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.DisplayString)));
				_s.Append(string.Format("<input type='text' name='PT_Type' style='display:none;' value=\"{0}\"/>", _pt.ParticipantType));
				_s.Append(string.Format("<input type='text' name='PT_SP1' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.SParam1)));
				_s.Append(string.Format("<input type='text' name='PT_SP2' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.SParam2)));
				_s.Append(string.Format("<input type='text' name='PT_SP3' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.SParam3)));
				_s.Append(string.Format("<input type='text' name='PT_SP4' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.SParam4)));
				_s.Append(string.Format("<input type='text' name='PT_SP5' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.SParam5)));
				_s.Append(string.Format("<input type='text' name='PT_LP1' style='display:none;' value=\"{0}\"/>", _pt.LParam1));
				_s.Append(string.Format("<input type='text' name='PT_LP2' style='display:none;' value=\"{0}\"/>", _pt.LParam2));
				_s.Append(string.Format("<input type='text' name='PT_LP3' style='display:none;' value=\"{0}\"/>", _pt.LParam3));
				_s.Append(string.Format("<input type='text' name='PT_EXP' style='display:none;' value=\"{0}\"/>", System.Web.HttpUtility.HtmlEncode(_pt.Express)));

				_tabRow.Cells[1].Text = _s.ToString();
			}

			//增加、删除按钮
			System.Web.UI.WebControls.Button _btn3 = new System.Web.UI.WebControls.Button();
			// This opens SelUser.aspx in a dialog; its ondataavailable handler gives the result
			// and the table to TaskRuleEditorOnAddUser.
			_btn3.CssClass = "BtnS2";
			_btn3.Text = Resources.BPMResource.TaskRuleEditor_Btn_Add;
			_btn3.OnClientClick = "ShowDialogN(this,'../FormSupport/SelUser.aspx?ms=1');this.blur();return false;";
			_btn3.Attributes.Add("ondataavailable", string.Format("TaskRuleEditorOnAddUser({0},this.mapvalues)", _table2.ClientID));

			System.Web.UI.WebControls.Button _btn4 = new System.Web.UI.WebControls.Button();
			_btn4.CssClass = "BtnS2";
			_btn4.Text = Resources.BPMResource.TaskRuleEditor_Btn_Delete;
			_btn4.OnClientClick = string.Format("TaskRuleEditorOnDeleteItems({0});return false;", _table2.ClientID);

			_tabRow = new System.Web.UI.WebControls.TableRow();
			_table2.Rows.Add(_tabRow);
			_tabRow.CssClass = "SB1";
			_tabCell = new System.Web.UI.WebControls.TableCell();
			_tabRow.Cells.Add(_tabCell);
			_tabCell.ColumnSpan = 2;
			_tabCell.Controls.Add(_btn3);
			_tabCell.Controls.Add(_btn4);
		}
	}
}
