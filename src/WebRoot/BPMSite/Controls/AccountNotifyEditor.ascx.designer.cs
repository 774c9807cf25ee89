public partial class Controls_AccountNotifyEditor
{
    protected global::System.Web.UI.WebControls.Label _labCaption;

    protected global::System.Web.UI.WebControls.Label _labAccount;

    protected global::System.Web.UI.WebControls.CheckBoxList _chksProvider;
}
