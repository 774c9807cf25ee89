namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class BillSelectMore
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.WebControls.TextBox BeginBillDetailName;
        protected global::System.Web.UI.WebControls.TextBox EndBillDetailName;
        protected global::System.Web.UI.WebControls.TextBox BillID;
        protected global::System.Web.UI.HtmlControls.HtmlSelect b_sBillType_e;
        protected global::System.Web.UI.WebControls.TextBox BeginBillNum;
        protected global::System.Web.UI.WebControls.TextBox EndBillNum;
        protected global::System.Web.UI.WebControls.ListBox lstAllUser;
        protected global::System.Web.UI.WebControls.ListBox lstSUser;
        protected global::System.Web.UI.WebControls.TextBox tmpValue;
        protected global::System.Web.UI.WebControls.TextBox frmName;
        protected global::System.Web.UI.WebControls.LinkButton LinkButtonHidden;
    }
}
