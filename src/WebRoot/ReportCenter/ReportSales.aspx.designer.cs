namespace webroot.ReportCenter
{
    public partial class ReportSales
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
