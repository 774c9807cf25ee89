public partial class TaskList_Default
{
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

    protected global::BPM.WebControls.CSSLink CSSLink1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::Controls_PageHeader PageHeader;

    protected global::Controls_TaskTree TaskTree;

    protected global::Controls_TaskList TaskList;
}
