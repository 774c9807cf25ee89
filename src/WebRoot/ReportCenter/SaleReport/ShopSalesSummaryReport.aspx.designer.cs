namespace webroot.ReportCenter.SaleReport
{
    public partial class TombSalesSummaryReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.DropDownList ddlPrecinct;
        protected global::System.Web.UI.WebControls.DropDownList ddlHouseName;
        protected global::System.Web.UI.WebControls.TextBox BeginContractDate;
        protected global::System.Web.UI.WebControls.TextBox EndContractDate;
    }
}
