namespace WebRoot.MausoleumManagement.Sales
{
    public partial class ChargeStandardList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
    }
}
