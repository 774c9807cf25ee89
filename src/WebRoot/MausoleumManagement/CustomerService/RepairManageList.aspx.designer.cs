namespace webroot.MausoleumManagement.CustomerService
{
    public partial class RepairManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
