namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class WorkTypeMore
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.ListBox lstAllUser;

        protected global::System.Web.UI.WebControls.ListBox lstSUser;
    }
}
