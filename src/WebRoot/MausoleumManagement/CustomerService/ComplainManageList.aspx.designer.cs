namespace webroot.MausoleumManagement.CustomerService
{
    public partial class ComplainManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
