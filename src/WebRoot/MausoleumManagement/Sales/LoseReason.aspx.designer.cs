namespace Webroot.MausoleumManagement.Sales {
    
    
    public partial class LoseReason {
        
        /// <summary>
        /// form1 控件。
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
