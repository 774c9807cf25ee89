public partial class Controls_ActiveUsersList
{
    protected global::System.Web.UI.WebControls.Label _labCaption1;

    protected global::System.Web.UI.WebControls.Table _table;
}
