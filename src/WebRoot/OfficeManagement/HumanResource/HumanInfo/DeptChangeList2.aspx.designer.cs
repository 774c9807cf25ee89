namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeList2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm myForm;
    }
}
