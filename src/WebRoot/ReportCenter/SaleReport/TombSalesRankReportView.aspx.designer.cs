namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesRankReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebRoot.ExtendControl.ReportViewerControl rvcTombSalesRank;
    }
}
