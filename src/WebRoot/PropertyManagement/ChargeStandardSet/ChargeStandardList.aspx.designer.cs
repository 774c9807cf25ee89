namespace WebRoot.PropertyManagement.ChargeStandardSet
{
    public partial class ChargeStandardList
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnSave;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton btnAdd;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtChargeID;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtChargeName;
        protected global::System.Web.UI.WebControls.DropDownList ddlChargeItemList;
    }
}
