namespace WebRoot.ReportCenter
{
    public partial class ReportCenterIndex1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm myForm;
        protected global::System.Web.UI.WebControls.PlaceHolder jsPc;
    }
}
