public partial class Controls_AccountChgPwdEditor
{
    protected global::System.Web.UI.WebControls.Panel _pnlPwd;

    protected global::System.Web.UI.WebControls.Label _labPwdCaption;

    protected global::System.Web.UI.WebControls.Label _labAccount;

    protected global::System.Web.UI.WebControls.TextBox _txtPwdOrg;

    protected global::System.Web.UI.WebControls.TextBox _txtPwdNew;

    protected global::System.Web.UI.WebControls.TextBox _txtPwdCfm;

    protected global::System.Web.UI.WebControls.Panel _pnlPwdCfm;
}
