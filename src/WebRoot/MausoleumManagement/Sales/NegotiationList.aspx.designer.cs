namespace WebRoot.MausoleumManagement.Sales
{
    public partial class NegotiationList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;

        protected global::System.Web.UI.HtmlControls.HtmlSelect Department;
    }
}
