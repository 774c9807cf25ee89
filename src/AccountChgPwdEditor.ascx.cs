/*
 * Lets the signed-in user change their password. Page_Load includes the shared script and shows
 * the account. On submit, the click handler first checks that the two new-password boxes match,
 * then calls the server over a connection opened for this page. On success it swaps the panels;
 * the only server error shown inline is a wrong old password.
 */
using System;
using System.Web.UI.WebControls;

public partial class Controls_AccountChgPwdEditor : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

        _labAccount.Text = AspxHelper.LoginUserAccount;
    }

    protected void ChgPWD_Click(object sender, EventArgs e)
    {
        // A mismatch stops here, before any connection is opened or any server call is made.
        if (_txtPwdNew.Text != _txtPwdCfm.Text)
        {
            _labPwdCaption.ForeColor = System.Drawing.Color.Red;
            _labPwdCaption.Text = Resources.BPMResource.MSG_ChgPwd_NewPwdErr;
        }
        else
        {
            BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();
            try
            {
                connection.WebOpen(this.Page);
                BPM.Client.User.ChangePassword(connection, AspxHelper.LoginUserAccount, _txtPwdOrg.Text, _txtPwdNew.Text);
                _pnlPwd.Visible = false;
                _pnlPwdCfm.Visible = true;
            }
            catch (BPM.BPMException ex)
            {
                // Only a wrong old password is shown to the user; any other BPM error is rethrown,
                // and finally still closes the connection.
                if (ex.ExpetionType == BPM.ExceptionType.ERR_LOGIN_ChgPwd_OldPwdErr)
                {
                    _labPwdCaption.ForeColor = System.Drawing.Color.Red;
                    _labPwdCaption.Text = ex.Message;
                }
                else
                    throw;
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
