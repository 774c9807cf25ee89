public partial class Template_SubmitCfm
{
    protected global::BPM.WebControls.CSSLink CSSLink1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.WebControls.Label _labTitle;

    protected global::System.Web.UI.WebControls.Label _labMsg;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
}
