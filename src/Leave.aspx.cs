/*
 * Lets the signed-in user declare themselves out of office, either open-ended or for a from/to
 * period. Page_Load sets the texts, registers a script that enables or disables the period inputs
 * when the checkbox changes, and shows the input panel on every request. On postback, _btnOK_Click
 * runs after Page_Load, switches to the confirmation panel and saves the state. OnPreRender then
 * fills whichever panel is visible: it either loads the current settings or composes the
 * confirmation message.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
using XFormDesigner.Framework.Web.UI;
using System.Text;
using BPM;
using BPM.Client;

public class Common_Leave : WebRoot.BasePage
{
    protected HtmlHead Head1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader;
    protected Panel _pnlLeave;
    protected Label _labCaption;
    protected Label _labAccount;
    protected Label _labPeriod;
    protected CheckBox _chkPeriod;
    protected Label _labFrom;
    protected XDateTimePicker _txtFrom;
    protected RequiredFieldValidator _txtFrom_v1;
    protected Label _labTo;
    protected XDateTimePicker _txtTo;
    protected RequiredFieldValidator _txtTo_v1;
    protected Label _labLeaveSpec;
    protected Button _btnOK;
    protected Panel _pnlLeaveCfm;
    protected Label _labCfmCaption;
    protected Label _labCfmMsg;
    protected Button _btnExit;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
            FormsAuthentication.RedirectToLoginPage();

        Page.ClientScript.RegisterClientScriptInclude("MyScript"
            , ResolveClientUrl("../Scripts/Main.js"));

        // The generated function refers to controls by their server IDs, so renaming those
        // controls changes the script it emits.
        StringBuilder script = new StringBuilder();
        script.AppendLine("function PeriodCheckChanged(fobj){");
        script.AppendLine("if(fobj.checked){");
        script.AppendLine(_labFrom.ID + ".disabled=false;");
        script.AppendLine(_labTo.ID + ".disabled=false;");
        script.AppendLine("fobj.form." + _txtFrom.ID + ".disabled=false;");
        script.AppendLine("fobj.form." + _txtTo.ID + ".disabled=false;");
        script.AppendLine(_txtTo_v1.ID + ".enabled=true;");
        script.AppendLine("}else{");
        script.AppendLine(_labFrom.ID + ".disabled=true;");
        script.AppendLine(_labTo.ID + ".disabled=true;");
        script.AppendLine("fobj.form." + _txtFrom.ID + ".disabled=true;");
        script.AppendLine("fobj.form." + _txtTo.ID + ".disabled=true;");
        script.AppendLine(_txtTo_v1.ID + ".enabled=false;");
        script.AppendLine("}");
        script.AppendLine("}");
        // The block is registered under the key PeriodCheckChanged for this page type, so it is
        // emitted once per page.
        Page.ClientScript.RegisterClientScriptBlock(GetType(), "PeriodCheckChanged", script.ToString(), true);

        _labPeriod.Text = Resources.BPMResource.Leave_Period;
        _chkPeriod.Text = Resources.BPMResource.Leave_ChkPeriod;
        _labFrom.Text = Resources.BPMResource.Leave_FromDate;
        _labTo.Text = Resources.BPMResource.Leave_ToDate;
        _labLeaveSpec.Text = string.Format("{0}&nbsp;<a href='../Common/TaskRule.aspx'>{1}</a>",
            Resources.BPMResource.LeaveSub_OKMessage, Resources.BPMResource.LeaveSub_ConfirmRule);

        _chkPeriod.Attributes.Add("onclick", "javascript:PeriodCheckChanged(this);");
        // This is set on every load; a click on OK later in the same request hides the panel
        // again.
        _pnlLeave.Visible = true;
    }

    protected override void OnPreRender(EventArgs e)
    {
        // The current settings are loaded only while the input panel still shows, that is, not
        // after OK was clicked.
        if (_pnlLeave.Visible)
        {
            _labAccount.Text = AspxHelper.LoginUserAccount;

            BPMConnection cn = new BPMConnection();
            try
            {
                cn.WebOpen(this);
                UserCommonInfo info = UserCommonInfo.FromAccount(cn, AspxHelper.LoginUserAccount);
                // A stored period is shown only while its end has not passed. An expired period,
                // or any other state, shows an unchecked box with the start set to now and every
                // period input and validator disabled.
                if (info.OutOfOfficeState == OutOfOfficeState.Period && info.OutOfOfficeTo >= DateTime.Now)
                {
                    _chkPeriod.Checked = true;
                    // This is the same text that _btnOK_Click reads back with DateTime.Parse.
                    _txtFrom.Text = info.OutOfOfficeFrom.ToString("yyyy-MM-dd HH:mm");
                    _txtTo.Text = info.OutOfOfficeTo.ToString("yyyy-MM-dd HH:mm");
                }
                else
                {
                    _txtFrom.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    _txtTo.Text = string.Empty;
                    _labFrom.Enabled = false;
                    _labTo.Enabled = false;
                    _txtFrom.Enabled = false;
                    _txtTo.Enabled = false;
                    _txtFrom_v1.Enabled = false;
                    _txtTo_v1.Enabled = false;
                }
            }
            finally
            {
                cn.Close();
            }
        }

        if (_pnlLeaveCfm.Visible)
        {
            string strTime = string.Empty;
            // The range line appears only for a period leave, as the from text, an arrow, the to
            // text and a line break.
            if (_chkPeriod.Checked)
                strTime = _txtFrom.Text + " -> " + _txtTo.Text + "<br/>";

            _labCfmMsg.Text = string.Format("{0}{1}&nbsp;<a href='../Common/TaskRule.aspx'>{2}</a>",
                strTime, Resources.BPMResource.LeaveSub_OKMessage, Resources.BPMResource.LeaveSub_ConfirmRule);
            // The exit button is hidden for a period leave and shown for an open-ended one.
            if (_chkPeriod.Checked)
                _btnExit.Visible = false;
            else
                _btnExit.Visible = true;
        }

        base.OnPreRender(e);
    }

    protected void _btnOK_Click(object sender, EventArgs e)
    {
        // The panels are switched here, and OnPreRender, which runs after this handler, fills the
        // confirmation panel.
        _pnlLeave.Visible = false;
        _pnlLeaveCfm.Visible = true;
        BPMConnection cn = new BPMConnection();
        try
        {
            OutOfOfficeState state;
            // When the box is checked, the leave is limited to the entered period; when it is
            // unchecked, OutOfOfficeState.Yes is stored.
            if (_chkPeriod.Checked)
                state = OutOfOfficeState.Period;
            else
                state = OutOfOfficeState.Yes;
            // An empty date box leaves its bound at DateTime.MinValue. Non-empty text that cannot
            // be parsed throws FormatException before the connection opens.
            DateTime dtFrom = DateTime.MinValue;
            DateTime dtTo = DateTime.MinValue;
            if (!string.IsNullOrEmpty(_txtFrom.Text))
                dtFrom = DateTime.Parse(_txtFrom.Text);
            if (!string.IsNullOrEmpty(_txtTo.Text))
                dtTo = DateTime.Parse(_txtTo.Text);
            cn.WebOpen(this);
            BPM.Client.User.SetOutOfOffice(cn, AspxHelper.LoginUserAccount, state, dtFrom, dtTo);
        }
        finally
        {
            cn.Close();
        }
    }
}
