namespace webroot.MausoleumManagement.Coupons
{
    public partial class CouponsUse
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
    }
}
