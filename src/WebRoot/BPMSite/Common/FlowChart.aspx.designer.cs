public partial class Common_FlowChart
{
    protected global::System.Web.UI.WebControls.HyperLink _lnkBack;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl _dp;
}
