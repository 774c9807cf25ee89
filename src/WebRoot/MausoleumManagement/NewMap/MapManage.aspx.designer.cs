namespace webroot.MausoleumManagement.NewMap
{
    public partial class MapManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
