/*
 * Lets the signed-in user set their out-of-office state, either normal or a period with from and
 * to times, and then shows a confirmation. Page_Load transfers users who are already out of office
 * to GetBack.aspx. Otherwise it localises the labels and registers a script that enables or
 * disables the date fields with the checkbox. OnPreRender fills the form from the stored state
 * while the edit panel is visible. It builds the confirmation text after _btnOK_Click has swapped
 * the panels and saved. Each step opens its own BPM connection and closes it in finally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.WorkFlow
{
    public class Common_Leave : BasePage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel _pnlLeave;
        protected Label _labCaption;
        protected Label _labAccount;
        protected Label _labPeriod;
        protected CheckBox _chkPeriod;
        protected Label _labFrom;
        protected XFormDesigner.Framework.Web.UI.XDateTimePicker _txtFrom;
        protected RequiredFieldValidator _txtFrom_v1;
        protected Label _labTo;
        protected XFormDesigner.Framework.Web.UI.XDateTimePicker _txtTo;
        protected RequiredFieldValidator _txtTo_v1;
        protected Label _labLeaveSpec;
        protected Button _btnOK;
        protected Panel _pnlLeaveCfm;
        protected Label _labCfmCaption;
        protected Label _labCfmMsg;
        protected Button _btnExit;

        protected void Page_Load(object sender, EventArgs e)
        {
            BPM.Client.UserCommonInfo user = null;
            // The out-of-office lookup runs before the authentication check; with no account, user
            // stays null and the else branch deals with login.
            string account = AspxHelper.LoginUserAccount;
            if (!string.IsNullOrEmpty(account))
            {
                BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
                try
                {
                    cn.WebOpen(this.Page);
                    user = BPM.Client.UserCommonInfo.FromAccount(cn, account);
                }
                finally
                {
                    cn.Close();
                }
            }
            if (user != null && user.IsOutOfOffice)
            {
                // Server.Transfer ends the current request, so none of the form setup below runs.
                this.Server.Transfer("../Common/GetBack.aspx");
            }
            else
            {
                // This branch is reached both by anonymous callers and by signed-in users who are
                // not out of office.
                if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }
                this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

                System.Text.StringBuilder script = new System.Text.StringBuilder();

                // The generated script uses the controls' server IDs as client names, for example
                // _labFrom.disabled. It switches both labels and both date inputs, but toggles
                // only the To validator.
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
                // The final true tells ASP.NET to wrap the text in script tags.
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "PeriodCheckChanged", script.ToString(), true);
                _labPeriod.Text = Resources.BPMResource.Leave_Period;
                _chkPeriod.Text = Resources.BPMResource.Leave_ChkPeriod;
                _labFrom.Text = Resources.BPMResource.Leave_FromDate;
                _labTo.Text = Resources.BPMResource.Leave_ToDate;
                _labLeaveSpec.Text = string.Format("{0}&nbsp;<a href='../Common/TaskRule.aspx'>{1}</a>", Resources.BPMResource.LeaveSub_OKMessage, Resources.BPMResource.LeaveSub_ConfirmRule);

                // When the checkbox is clicked, the date fields follow its checked state on the
                // client.
                _chkPeriod.Attributes.Add("onclick", "javascript:PeriodCheckChanged(this);");
                // OnPreRender checks this panel's visibility to choose between filling the form
                // and building the confirmation.
                this._pnlLeave.Visible = true;
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            // On the postback from _btnOK_Click this panel is hidden, so this block is skipped and
            // the submitted dates stay in the text boxes for the confirmation.
            if (this._pnlLeave.Visible)
            {
                _labAccount.Text = AspxHelper.LoginUserAccount;
                //判断当前用户是否已经处于公休
                BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
                try
                {
                    cn.WebOpen(this);
                    BPM.Client.UserCommonInfo user = BPM.Client.UserCommonInfo.FromAccount(cn, AspxHelper.LoginUserAccount);
                    // A period that has already ended, for example one whose OutOfOfficeTo was
                    // yesterday, falls to the else branch, so the form starts unchecked with From
                    // set to now.
                    if (user.OutOfOfficeState == BPM.OutOfOfficeState.Period && user.OutOfOfficeTo >= DateTime.Now)
                    {
                        _chkPeriod.Checked = true;
                        // Times are formatted to the minute, and DateTime.Parse reads this text
                        // back in _btnOK_Click.
                        _txtFrom.Text = user.OutOfOfficeFrom.ToString("yyyy-MM-dd HH:mm");
                        _txtTo.Text = user.OutOfOfficeTo.ToString("yyyy-MM-dd HH:mm");
                    }
                    else
                    {
                        _txtFrom.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                        _txtTo.Text = string.Empty;

                        // Matches the script's unchecked branch, so the fields start disabled
                        // until the checkbox is ticked.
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
                string period = string.Empty;
                // The range line is added only for a period, as the From text, " -> ", the To text
                // and a line break.
                if (_chkPeriod.Checked) period = _txtFrom.Text + " -> " + _txtTo.Text + "<br/>";

                _labCfmMsg.Text = string.Format("{0}{1}&nbsp;<a href='../Common/TaskRule.aspx'>{2}</a>", period, Resources.BPMResource.LeaveSub_OKMessage, Resources.BPMResource.LeaveSub_ConfirmRule);
                // The exit button is hidden when a period was chosen and shown for the normal
                // state.
                if (_chkPeriod.Checked) _btnExit.Visible = false; else _btnExit.Visible = true;
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// The panels are swapped before saving, so OnPreRender in this same request builds the
        /// confirmation instead of reloading the form.
        /// </summary>
        protected void _btnOK_Click(object sender, EventArgs e)
        {
            this._pnlLeave.Visible = false;
            this._pnlLeaveCfm.Visible = true;

            BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
            try
            {
                BPM.OutOfOfficeState state;
                if (_chkPeriod.Checked) state = BPM.OutOfOfficeState.Period;
                else state = BPM.OutOfOfficeState.Normal;
                // An empty field leaves DateTime.MinValue, which is what gets sent, for example
                // for a blank To date in the normal state.
                DateTime fromDate = DateTime.MinValue;
                DateTime toDate = DateTime.MinValue;
                // DateTime.Parse throws on text it cannot read, and nothing here catches that
                // exception.
                if (!string.IsNullOrEmpty(_txtFrom.Text)) fromDate = DateTime.Parse(_txtFrom.Text);
                if (!string.IsNullOrEmpty(_txtTo.Text)) toDate = DateTime.Parse(_txtTo.Text);
                cn.WebOpen(this);
                BPM.Client.User.SetOutOfOffice(cn, AspxHelper.LoginUserAccount, state, fromDate, toDate);
            }
            finally
            {
                cn.Close();
            }
        }
    }
}
