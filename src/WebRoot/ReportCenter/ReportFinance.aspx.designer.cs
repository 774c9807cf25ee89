namespace webroot.ReportCenter
{
    public partial class ReportFinance
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
