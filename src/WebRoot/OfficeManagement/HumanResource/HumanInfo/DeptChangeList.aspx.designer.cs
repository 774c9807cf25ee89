namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm myForm;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnBPM1003;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnBPM1004;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnBPM1005;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnLog;
        protected global::System.Web.UI.WebControls.Button btnBack;
    }
}
