namespace WebRoot.ReportCenter.PropertyReport
{
    public partial class SalesContractPaidReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::WebRoot.ExtendControl.ReportViewerControl ReportViewerControl1;
    }
}
