namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class UserCertificateList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm myForm;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnReset;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnExcel;
        protected global::System.Web.UI.HtmlControls.HtmlSelect certificateType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect certificateName;
        protected global::System.Web.UI.HtmlControls.HtmlSelect certificateLevel;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected global::System.Web.UI.WebControls.TextBox userName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText BusinessName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden BusinessID;
        protected global::System.Web.UI.WebControls.TextBox certificateNo;
    }
}
