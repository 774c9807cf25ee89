namespace WebRoot.PublicInfo.OfficeManagement.HumanResource.Training
{
    public partial class TeacherMono
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.ListBox lstAllUser;
        protected global::System.Web.UI.WebControls.ListBox lstSUser;
    }
}
