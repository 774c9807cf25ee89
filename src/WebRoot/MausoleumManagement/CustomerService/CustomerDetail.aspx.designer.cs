namespace webroot.MausoleumManagement.CustomerService
{
    public partial class CustomerDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cIDType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cGender;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cCountryID;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cProvinceID;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cCityID;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cAreaID;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cCareer;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cFamilyIncome;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cEducation;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cuTombUseType;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cuIsCenotaph;
        protected global::System.Web.UI.HtmlControls.HtmlSelect cuRelation;
    }
}
