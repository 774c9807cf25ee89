namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombChangeDetailReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::WebRoot.ExtendControl.ReportViewerControl ReportViewerControl1;
    }
}
