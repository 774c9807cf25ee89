namespace webroot.MausoleumManagement.Sales
{
    public partial class PrintSelfhoodArtContract
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnAll;
    }
}
