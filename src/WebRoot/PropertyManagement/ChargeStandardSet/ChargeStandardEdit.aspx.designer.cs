namespace WebRoot.PropertyManagement.ChargeStandardSet
{
    public partial class ChargeStandardEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        protected global::System.Web.UI.WebControls.HiddenField hdnID;
        protected global::System.Web.UI.WebControls.TextBox txtPrecinctName;
        protected global::System.Web.UI.WebControls.HiddenField hdnPrecinctID;
        protected global::System.Web.UI.WebControls.TextBox txtChargeID;
        protected global::System.Web.UI.WebControls.TextBox txtChargeName;
        protected global::System.Web.UI.WebControls.DropDownList ddlChargeItem;
        protected global::System.Web.UI.WebControls.TextBox txtPrice;
        protected global::System.Web.UI.WebControls.DropDownList ddlPriceUnit;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trValid;
        protected global::System.Web.UI.WebControls.RadioButtonList rblIsValid;
        protected global::System.Web.UI.WebControls.TextBox txtSpecification;
        protected global::System.Web.UI.WebControls.TextBox txtRemark;
    }
}
