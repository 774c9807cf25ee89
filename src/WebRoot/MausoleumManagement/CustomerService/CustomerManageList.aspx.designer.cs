namespace webroot.MausoleumManagement.CustomerService
{
    public partial class CustomerManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
