namespace WebRoot.publicInfo.OfficeManagement.HumanResource.Assess
{
    public partial class AssessListMore
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.ListBox lstAllUser;
        protected global::System.Web.UI.WebControls.ListBox lstSUser;
    }
}
