public partial class Common_TaskState
{
    protected global::System.Web.UI.WebControls.Label _labCaption;

    protected global::System.Web.UI.WebControls.HyperLink _lnkFlowChart;

    protected global::System.Web.UI.WebControls.Table _table1;

    protected global::System.Web.UI.WebControls.Table _table2;
}
