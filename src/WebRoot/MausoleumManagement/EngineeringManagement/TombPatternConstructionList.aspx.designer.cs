namespace webroot.MausoleumManagement.EngineeringManagement {
    
    
    public partial class TombPatternConstructionList {
        
        /// <summary>
        /// paramForm control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
    }
}
