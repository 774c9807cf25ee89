namespace WebRoot.MausoleumManagement.Sales
{
    public partial class PreBuyDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.HtmlControls.HtmlSelect HouseID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect PrecinctID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect CustomerSource;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cIDType;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cGender;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cCountryID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cProvinceID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cCityID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cAreaID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cCareer;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cFamilyIncome;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cEducation;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuIDType;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuGender;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuCountryID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuProvinceID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuCityID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuAreaID;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuCareer;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuFamilyIncome;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuEducation;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuTombUseType;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuIsCenotaph;

        protected global::System.Web.UI.HtmlControls.HtmlSelect cuRelation;

        protected global::System.Web.UI.HtmlControls.HtmlInputHidden TID;
    }
}
