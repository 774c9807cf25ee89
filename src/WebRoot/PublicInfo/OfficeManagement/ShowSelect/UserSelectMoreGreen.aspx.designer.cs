namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class UserSelectMoreGreen
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.WebControls.PlaceHolder jsPc;
    }
}
