namespace WebRoot.BPMSite.WorkFlow
{
    public partial class Business2BPMList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
