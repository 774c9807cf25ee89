namespace WebRoot.ReportCenter.SaleReport
{
    public partial class SalesPriceReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlPrecinct;

        protected global::System.Web.UI.WebControls.DropDownList ddlHouseName;

        protected global::System.Web.UI.WebControls.TextBox BeginDate;

        protected global::System.Web.UI.WebControls.TextBox EndDate;
    }
}
