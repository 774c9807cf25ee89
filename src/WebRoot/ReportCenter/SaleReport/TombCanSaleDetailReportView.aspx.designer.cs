namespace webroot.ReportCenter.SaleReport
{
    public partial class TombCanSaleDetailReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebRoot.ExtendControl.ReportViewerControl ReportViewerControl1;
    }
}
