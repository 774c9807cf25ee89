namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class ApplyBillSelectMone
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox txtBillNo;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtBeginDate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtEndDate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected global::System.Web.UI.WebControls.DropDownList ddlBuyClass;
        protected global::System.Web.UI.WebControls.DropDownList ddlBuyType;
        protected global::System.Web.UI.WebControls.ListBox lstAllUser;
        protected global::System.Web.UI.WebControls.ListBox lstSUser;
        protected global::System.Web.UI.WebControls.TextBox tmpValue;
        protected global::System.Web.UI.WebControls.TextBox frmName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonHidden;
    }
}
