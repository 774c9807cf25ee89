namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesDetailReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebRoot.ExtendControl.ReportViewerControl rvcTombSalesDetail;
    }
}
