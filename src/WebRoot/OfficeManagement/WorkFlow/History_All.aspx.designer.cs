namespace WebRoot.OfficeManagement.WorkFlow
{
    public partial class History_All
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::BPM.WebControls.CSSLink CSSLink1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Controls_HistoryList HistoryList;
    }
}
