namespace WebRoot.ReportCenter.PropertyReport
{
    public partial class CashDetailReportView
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::WebRoot.ExtendControl.ReportViewerControl ReportViewerControl1;
    }
}
