namespace WebRoot.MausoleumManagement.Finance
{
    public partial class SalesPayment
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect SquareTypeID;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden TID;
    }
}
