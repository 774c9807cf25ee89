/*
 * Code-behind classes for account and assignment pages, each derived from BasePage. Most Page_Load
 * handlers first check AspxHelper.IsAuthenticated and send anonymous visitors to the forms login
 * page. Common_AccountMgr chooses a user-info panel or a password panel from the "md" query
 * string, fills the info fields from a BPM connection in OnPreRender, and writes changes back
 * through its two button handlers. The two member-selection pages point the memberlist element at
 * the selected tree node's URL. Common_AssignOwnerSelStep lists a task's in-process steps as
 * checkbox rows.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebRoot;

/// <summary>
/// Page that hosts Controls_AccountChgPwd; its own code only checks login.
/// </summary>
public class Common_AccountChgPwd : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Controls_AccountChgPwd AccountChgPwd1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            // RedirectToLoginPage does not end the response by itself, so Response.End is what
            // stops the rest of the page lifecycle for anonymous users.
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
    }
}

public class Common_AccountInfo : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Controls_AccountMgr AccountInfo1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
    }
}

/// <summary>
/// One page with three panels: user info, password change, and password-change confirmation;
/// Page_Load only ever turns a panel on, so the starting visibility comes from the markup.
/// </summary>
public class Common_AccountMgr : BasePage
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected HyperLink HyperLink1;
    protected HyperLink HyperLink2;
    protected Panel _pnlUInfo;
    protected Label _labUInfoCaption;
    protected Label _labAccount;
    protected TextBox _txtFullName;
    protected TextBox _txtDesc;
    protected RadioButtonList _rdoSex;
    protected TextBox _txtBirthday;
    protected XFormDesigner.Framework.Web.UI.XDateTimePicker XDateTimePicker1;
    protected TextBox _txtHRID;
    protected XFormDesigner.Framework.Web.UI.XDateTimePicker _txtDateHired;
    protected TextBox _txtOffice;
    protected TextBox _txtCostCenter;
    protected TextBox _txtTel;
    protected TextBox _txtHTel;
    protected TextBox _txtMTel;
    protected TextBox _txtEMail;
    protected TextBox _txtWebSite;
    protected Button _btnSaveUInfo;
    protected Panel _pnlPwd;
    protected Label _labPwdCaption;
    protected Label _labAccountPwd;
    protected TextBox _txtPwdOrg;
    protected TextBox _txtPwdNew;
    protected TextBox _txtPwdCfm;
    protected Button _btnChgPWD;
    protected Panel _pnlPwdCfm;
    protected Label _labPwdCaptionCfm;
    protected Label _labPwdCfm;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
        //添加js文件
        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));
        //绑定语言种类
        _rdoSex.Items[0].Text = Resources.BPMResource.Com_Male;
        // Only the display text of the first two items is localized; their values must stay
        // BPM.Sex names, because OnPreRender assigns user.Sex.ToString() to SelectedValue and
        // SaveUInfo_Click runs Enum.Parse on it.
        _rdoSex.Items[1].Text = Resources.BPMResource.Com_Female;
        //设置显示面板
        string sOper = Request.QueryString["md"];	//设置显示模式
        // Only the exact, case-sensitive value "chgpwd" opens the password panel; a missing md
        // (null) or any other value shows the user-info panel.
        if (sOper == "chgpwd")
            _pnlPwd.Visible = true;
        else
            _pnlUInfo.Visible = true;	//默认显示用户信息面板
    }

    /// <summary>
    /// Runs after the click handlers, so the fields are reloaded from the server after a save, and
    /// a password change that hid _pnlPwd is already reflected here.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        //显示帐户信息
        if (_pnlUInfo.Visible)
        {
            BPM.Client.BPMConnection conn = new BPM.Client.BPMConnection();
            // The connection is closed in finally even if WebOpen or the user lookup throws.
            try
            {
                conn.WebOpen(this);
                // The record is always looked up by the logged-in account, not by any query-string
                // value.
                BPM.Client.User user = BPM.Client.User.FromAccount(conn, AspxHelper.LoginUserAccount);
                _labAccount.Text = user.Account;
                _txtFullName.Text = user.DisplayName;
                _txtDesc.Text = user.Description;
                _rdoSex.SelectedValue = user.Sex.ToString();
                _txtBirthday.Text = AspxHelper.DateToString(user.Birthday);
                _txtHRID.Text = user.HRID;
                _txtDateHired.Text = AspxHelper.DateToString(user.DateHired);
                _txtOffice.Text = user.Office;
                _txtCostCenter.Text = user.CostCenter;
                _txtTel.Text = user.OfficePhone;
                _txtHTel.Text = user.HomePhone;
                _txtMTel.Text = user.Mobile;
                _txtEMail.Text = user.EMail;
                _txtWebSite.Text = user.WWWHomePage;
            }
            finally
            {
                conn.Close();
            }
        }
        //设置待修改的Account
        if (_pnlPwd.Visible)
        {
            _labAccountPwd.Text = AspxHelper.LoginUserAccount; ;
        }
        // The confirmation panel gets no data here; only its visibility, set in ChgPWD_Click,
        // matters.
        if (_pnlPwdCfm.Visible)
        {
        }
        base.OnPreRender(e);
    }

    /// <summary>
    /// Builds a fresh User from the form fields and sends it to User.Update keyed by the logged-in
    /// account, so every listed field is written, including blank ones.
    /// </summary>
    protected void SaveUInfo_Click(object sender, EventArgs e)
    {
        //创建用户对象，收集修改属性
        BPM.Client.User user = new BPM.Client.User();
        user.Account = AspxHelper.LoginUserAccount;
        user.DisplayName = _txtFullName.Text;
        user.Description = _txtDesc.Text;
        // No selected radio button maps to BPM.Sex.Unassigned; otherwise Enum.Parse throws on a
        // value that is not an enum name.
        if (string.IsNullOrEmpty(_rdoSex.SelectedValue))
            user.Sex = BPM.Sex.Unassigned;
        else
            user.Sex = (BPM.Sex)Enum.Parse(typeof(BPM.Sex), _rdoSex.SelectedValue);
        // A blank box becomes DateTime.MinValue; non-blank text goes through DateTime.Parse with
        // the current culture and throws FormatException if it cannot be read, before any
        // connection is opened.
        user.Birthday = string.IsNullOrEmpty(_txtBirthday.Text) ? DateTime.MinValue : DateTime.Parse(_txtBirthday.Text);
        user.HRID = _txtHRID.Text;
        user.DateHired = string.IsNullOrEmpty(_txtDateHired.Text) ? DateTime.MinValue : DateTime.Parse(_txtDateHired.Text);
        user.Office = _txtOffice.Text;
        user.CostCenter = _txtCostCenter.Text;
        user.OfficePhone = _txtTel.Text;
        user.HomePhone = _txtHTel.Text;
        user.Mobile = _txtMTel.Text;
        user.EMail = _txtEMail.Text;
        user.WWWHomePage = _txtWebSite.Text;

        BPM.Client.BPMConnection conn = new BPM.Client.BPMConnection();
        try
        {
            conn.WebOpen(this);
            // Exceptions from Update propagate after finally closes the connection, so the success
            // caption is set only when Update returns.
            BPM.Client.User.Update(conn, AspxHelper.LoginUserAccount, user);
            _labUInfoCaption.ForeColor = System.Drawing.Color.Red;
            _labUInfoCaption.Text = Resources.BPMResource.MSG_ChgUserInfo_Success;
        }
        finally
        {
            conn.Close();
        }
    }

    /// <summary>
    /// Checks that the new and confirm entries match before contacting the server; on success hides
    /// the password panel and shows the confirmation panel.
    /// </summary>
    protected void ChgPWD_Click(object sender, EventArgs e)
    {
        // Ordinal, case-sensitive comparison; two empty boxes count as a match and go on to the
        // server.
        if (_txtPwdNew.Text != _txtPwdCfm.Text)
        {
            _labPwdCaption.ForeColor = System.Drawing.Color.Red;
            _labPwdCaption.Text = Resources.BPMResource.MSG_ChgPwd_NewPwdErr;
            return;
        }
        BPM.Client.BPMConnection conn = new BPM.Client.BPMConnection();
        try
        {
            conn.WebOpen(this);
            BPM.Client.User.ChangePassword(conn,
                AspxHelper.LoginUserAccount, _txtPwdOrg.Text, _txtPwdNew.Text);
            // Hiding _pnlPwd also keeps OnPreRender from refilling _labAccountPwd on this request.
            _pnlPwd.Visible = false;
            _pnlPwdCfm.Visible = true;
        }
        catch (BPM.BPMException em)
        {
            // Only a wrong old password is shown inline; any other BPMException is rethrown with
            // its stack intact after the connection closes.
            if (em.ExpetionType == BPM.BPMExpetionType.ErrUserOldPasswordIncorrect)
            {
                _labPwdCaption.ForeColor = System.Drawing.Color.Red;
                _labPwdCaption.Text = em.Message;
            }
            else
                throw;
        }
        finally
        {
            conn.Close();
        }
    }

}

public class Common_AccountNotify : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Controls_AccountNotify AccountNotify1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
    }
}

/// <summary>
/// Selection page with an org tree and a member list element beside it.
/// </summary>
public class Common_AgentPostSelMember : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected OrgTreeView OrgTreeView1;
    protected HtmlGenericControl memberlist;

    /// <summary>
    /// The onload script set on memberlist resizes it to its own document's scroll height once its
    /// content loads.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }
        //添加js文件
        Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "MyScript", ResolveClientUrl("../Scripts/Main.js"));
        //根据左边的树型列表自适应调整右边的人员选择列表高度
        memberlist.Attributes.Add("onload", "this.height=memberlist.document.body.scrollHeight;");
    }

    /// <summary>
    /// memberlist gets a src only when the tree has a selected node; with no selection, this code
    /// gives it no src.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        //根据树型列表选择的对象，显示不同的人员列表
        if (OrgTreeView1.TreeView.SelectedNode != null)
            memberlist.Attributes.Add("src", OrgTreeView1.TreeView.SelectedNode.NavigateUrl);
    }
}

/// <summary>
/// Same tree and member-list behaviour as Common_AgentPostSelMember.
/// </summary>
public class Common_AssignOwnerSelMember : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected OrgTreeView OrgTreeView1;
    protected HtmlGenericControl memberlist;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
        }

        //添加js文件
        Page.ClientScript.RegisterClientScriptInclude(this.GetType(), "MyScript", ResolveClientUrl("../Scripts/Main.js"));
        //根据左边的树型列表自适应调整右边的人员选择列表高度
        memberlist.Attributes.Add("onload", "this.height=memberlist.document.body.scrollHeight;");
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
        //根据树型列表选择的对象，显示不同的人员列表
        if (OrgTreeView1.TreeView.SelectedNode != null)
            memberlist.Attributes.Add("src", OrgTreeView1.TreeView.SelectedNode.NavigateUrl);
    }
}

/// <summary>
/// Builds a checkbox table of the in-process steps of one task so steps can be chosen.
/// </summary>
public class Common_AssignOwnerSelStep : BasePage
{
    protected HtmlHead Head1;
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Table _table1;

    /// <summary>
    /// Unlike the other pages, this handler does not check IsAuthenticated; int.Parse throws if
    /// "tid" is missing or not a whole number.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //添加js文件
        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));

        //带选择信息的步骤，可以多选
        TableRow oRow;
        ListBase l = new ListBase();

        //获取待分派的任务
        int iTaskInstID = int.Parse(Request.QueryString["tid"]);

        //获取当前正在进行的任务
        BPM.Client.BPMConnection conn = new BPM.Client.BPMConnection();
        BPM.Client.BPMStepCollection steps = null;
        // The connection is closed before the table is built; only the returned collection is used
        // afterwards.
        try
        {
            conn.WebOpen(this);
            steps = BPM.Client.BPMTask.GetInProcessSteps(conn, iTaskInstID);
        }
        finally
        {
            conn.Close();
        }

        //显示步骤选择列表
        oRow = l.CreateHeaderRow();
        _table1.Rows.Add(oRow);
        oRow.Cells.Add(l.CreateCheckColumn());
        oRow.Cells.Add(l.CreateSepratorColumn());
        oRow.Cells.Add(l.CreateColumn(Resources.BPMResource.SendToSelStep_StepName, 100));
        oRow.Cells.Add(l.CreateSepratorColumn());
        oRow.Cells.Add(l.CreateColumn(Resources.BPMResource.SendToSelStep_Participant, -200));

        // If no collection came back, the table has just its header row.
        if (steps != null)
        {
            // With exactly one step its checkbox is pre-checked; with two or more, every box
            // starts unchecked.
            bool bSingleStep = steps.Count == 1 ? true : false;
            foreach (BPM.Client.BPMProcStep step in steps)
            {
                oRow = l.CreateItemRow();
                _table1.Rows.Add(oRow);
                oRow.Cells.Add(CreateCheckCell(step, bSingleStep));
                // Spans line up with the five header cells: the check cell spans 2 (check plus
                // separator), the name spans 2 (name plus separator), and the participant spans 1.
                oRow.Cells.Add(l.CreateCell(step.NodeName, 2));
                oRow.Cells.Add(l.CreateCell(step.OwnerAccount + "(" + step.OwnerDisplayName + ")", 1));
            }
        }
    }

    //创建选择按钮表格
    protected TableCell CreateCheckCell(BPM.Client.BPMProcStep step, bool check)
    {
        TableCell oCell = new TableCell();
        string sChecked = string.Empty;
        if (check)
            sChecked = " checked";
        // The checkbox id carries the step's StepID, and clicking it calls the client function
        // checkrow.
        oCell.Text = "<input id=\"" + step.StepID.ToString() + "\" type=\"checkbox\" onclick=\"checkrow(this);\"" + sChecked + ">";
        // Covers both the check column and the separator column of the header.
        oCell.ColumnSpan = 2;

        return oCell;
    }
}
