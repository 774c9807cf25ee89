namespace WebRoot.ReportCenter.SaleReport
{
    public partial class CustomerSourceReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::WebRoot.ExtendControl.ReportViewerControl rvcCustomerSource;
    }
}
