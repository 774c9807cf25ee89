namespace WebRoot
{
    public partial class OutLogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
