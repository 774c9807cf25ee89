namespace WebRoot.MausoleumManagement.Sales
{
    public partial class ChangeTombList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
    }
}
