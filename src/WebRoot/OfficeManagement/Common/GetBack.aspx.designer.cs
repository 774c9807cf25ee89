public partial class Common_GetBack
{
    protected global::System.Web.UI.WebControls.Label _labCaption;

    protected global::System.Web.UI.WebControls.Label _labMsg;

    protected global::System.Web.UI.WebControls.Button _btnGetBack;
}
