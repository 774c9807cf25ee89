namespace WebRoot.OfficeManagement
{
    public partial class UserDesk
    {
        protected global::System.Web.UI.WebControls.PlaceHolder Left;
        protected global::System.Web.UI.WebControls.PlaceHolder Middle;
        protected global::System.Web.UI.WebControls.PlaceHolder Right;
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
