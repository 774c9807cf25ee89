namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class QueryCondition
    {
        protected global::System.Web.UI.WebControls.CheckBoxList a_isdifficulty_i;
        protected global::System.Web.UI.WebControls.DropDownList a_BusinessID_e;
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_departmentId_ee;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_Post_i;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_postType_i;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_Business_i;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_teachDutyClass_i;
        protected global::System.Web.UI.WebControls.DropDownList a_userType_e;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_residenceType_i;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_SalaryLevel_i;
        protected global::System.Web.UI.HtmlControls.HtmlImage imgSalaryLevel;
        protected global::System.Web.UI.WebControls.TextBox a_username_l;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden a_eduLevel_i;
        protected global::System.Web.UI.WebControls.DropDownList a_sex_e;
        protected global::System.Web.UI.WebControls.DropDownList a_polity_e;
        protected global::System.Web.UI.WebControls.DropDownList a_worktype_e;
        protected global::System.Web.UI.WebControls.DropDownList a_bankType_e;
        protected global::System.Web.UI.WebControls.DropDownList a_bankcode_n;
        protected global::System.Web.UI.WebControls.DropDownList a_WorkCompany_e;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox a_WorkCompany_nwc;
        protected global::System.Web.UI.WebControls.DropDownList a_FertilityPlanning_e;
        protected global::System.Web.UI.WebControls.DropDownList a_isVeteran_ni_Null_2;
        protected global::System.Web.UI.WebControls.DropDownList a_isClub_ni_Null_2;
        protected global::System.Web.UI.WebControls.TextBox a_JoinClubDate_f;
        protected global::System.Web.UI.WebControls.TextBox a_JoinClubDate_t;
        protected global::System.Web.UI.WebControls.DropDownList cd_IsCancleWorkNo_e;
        protected global::System.Web.UI.WebControls.TextBox cd_DimissionReason_l;
        protected global::System.Web.UI.WebControls.TextBox a_Children_f;
        protected global::System.Web.UI.WebControls.TextBox a_Children_t;
        protected global::System.Web.UI.WebControls.TextBox a_homePlace_l;
        protected global::System.Web.UI.WebControls.TextBox a_workDate_f;
        protected global::System.Web.UI.WebControls.TextBox a_workDate_t;
        protected global::System.Web.UI.WebControls.TextBox a_BeginWorkDate_f;
        protected global::System.Web.UI.WebControls.TextBox a_BeginWorkDate_t;
        protected global::System.Web.UI.WebControls.TextBox a_BusinessDate_f;
        protected global::System.Web.UI.WebControls.TextBox a_BusinessDate_t;
        protected global::System.Web.UI.WebControls.TextBox cd_SalaryEndDate_f;
        protected global::System.Web.UI.WebControls.TextBox cd_SalaryEndDate_t;
        protected global::System.Web.UI.WebControls.TextBox a_birthday_f;
        protected global::System.Web.UI.WebControls.TextBox a_birthday_t;
        protected global::System.Web.UI.WebControls.TextBox a_birthday_ff;
        protected global::System.Web.UI.WebControls.TextBox a_birthday_tt;
        protected global::System.Web.UI.WebControls.TextBox hc_BeginDate_f;
        protected global::System.Web.UI.WebControls.TextBox hc_BeginDate_t;
        protected global::System.Web.UI.WebControls.TextBox hc_EndDate_f;
        protected global::System.Web.UI.WebControls.TextBox hc_EndDate_t;
        protected global::System.Web.UI.HtmlControls.HtmlSelect a_State_e;
        protected global::System.Web.UI.HtmlControls.HtmlSelect a_City_e;
        protected global::System.Web.UI.HtmlControls.HtmlSelect a_County_e;
    }
}
