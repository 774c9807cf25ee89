namespace webroot.ReportCenter.SaleReport
{
    public partial class TombMonthaAalysisReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlPrecinct;
        protected global::System.Web.UI.WebControls.DropDownList ddlHouseName;
    }
}
