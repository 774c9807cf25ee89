namespace webroot.MausoleumManagement.CustomerService
{
    public partial class RentPlaceManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
