namespace WebRoot.PublicInfo.OfficeManagement.HumanResource.Training
{
    public partial class LayoutMono
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.ListBox lstAllUser;
        protected global::System.Web.UI.WebControls.ListBox lstSUser;
    }
}
