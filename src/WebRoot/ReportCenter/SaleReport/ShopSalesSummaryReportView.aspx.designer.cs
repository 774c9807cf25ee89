namespace webroot.ReportCenter.SaleReport
{
    public partial class TombSalesSummaryReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebRoot.ExtendControl.ReportViewerControl rvcTombSalesDetail;
    }
}
