namespace WebRoot.ReportCenter.PropertyReport
{
    public partial class CashDailyReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddlPrecinct;

        protected global::System.Web.UI.WebControls.DropDownList ddlHouseName;

        protected global::System.Web.UI.HtmlControls.HtmlSelect Department;
    }
}
