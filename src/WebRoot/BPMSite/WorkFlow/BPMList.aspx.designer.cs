namespace WebRoot.BPMSite.WorkFlow
{
    public partial class BPMList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnAdd;

        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnBack;
    }
}
