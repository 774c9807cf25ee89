namespace webroot.MausoleumManagement.CustomerService
{
    public partial class BuryManageList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
