public partial class Controls_AccountInfoEditor
{
    protected global::System.Web.UI.WebControls.Label _labUInfoCaption;

    protected global::System.Web.UI.WebControls.Label _labAccount;

    protected global::System.Web.UI.WebControls.TextBox _txtFullName;

    protected global::System.Web.UI.WebControls.TextBox _txtDesc;

    protected global::System.Web.UI.WebControls.RadioButtonList _rdoSex;

    protected global::XFormDesigner.Framework.Web.UI.XDateTimePicker _txtBirthday;

    protected global::System.Web.UI.WebControls.TextBox _txtHRID;

    protected global::XFormDesigner.Framework.Web.UI.XDateTimePicker _txtDateHired;

    protected global::System.Web.UI.WebControls.TextBox _txtOffice;

    protected global::System.Web.UI.WebControls.TextBox _txtCostCenter;

    protected global::System.Web.UI.WebControls.TextBox _txtTel;

    protected global::System.Web.UI.WebControls.TextBox _txtHTel;

    protected global::System.Web.UI.WebControls.TextBox _txtMTel;

    protected global::System.Web.UI.WebControls.TextBox _txtEMail;

    protected global::System.Web.UI.WebControls.TextBox _txtWebSite;
}
