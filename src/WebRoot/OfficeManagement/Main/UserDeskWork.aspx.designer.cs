namespace WebRoot.OfficeManagement.Main
{
    public partial class UserDeskWork
    {
        protected global::System.Web.UI.WebControls.PlaceHolder jsPc;
    }
}
