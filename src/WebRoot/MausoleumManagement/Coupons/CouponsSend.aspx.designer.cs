namespace webroot.MausoleumManagement.Coupons
{
    public partial class CouponsSend
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
