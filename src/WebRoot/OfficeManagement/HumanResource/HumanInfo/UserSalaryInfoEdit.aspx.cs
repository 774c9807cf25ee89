/*
 * Shows a user's salary settings for the user ID in the query string: whether the user is on
 * payroll, the salary department and the area type. It also exposes the user's work years through
 * WorkYear. setData reads everything once on the first load, and the controls keep the values
 * across postbacks.
 */
#region

using System;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using AjaxPro;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib.HumanInfo;
using WebRoot.SystemManager.system;

#endregion

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserSalaryInfoEdit : BasePage
    {
        protected HtmlForm myForm;
        protected CheckBoxList IsSalary;
        protected HtmlInputText txtDepartmentName;
        protected HtmlInputText SalaryDepartmentID;
        protected HtmlImage cSalaryDepartmentID;
        protected DropDownList AreaType;
        protected HtmlGenericControl chkAreaType;
        protected CompareValidator reqAreaType;

        /// <summary>
        /// Filled by setData from FindUsers.GetWorkYear. Because setData runs only on the first
        /// load, the field is empty on postbacks.
        /// </summary>
        public string WorkYear = String.Empty;//工龄
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(UserSalaryInfoEdit));
             Utility.RegisterTypeForAjax(typeof(DepartmentTree));

            if (!IsPostBack)
            {
                // The query value is passed through CNullToInt64 and then stored as a string for
                // the later lookups.
                ViewState["userID"] = PublicFuction.CNullToInt64(Request.QueryString["userid"].ToString()).ToString();

                setData();
            }
        }
        protected override void setData()
        {
            SystemUsers su = new SystemUsers();
            su.findByUser(ViewState["userID"].ToString());
            // Only the first check-box item is used, and it is ticked when IsSalary is "1".
            IsSalary.Items[0].Selected = su.fieldByName("IsSalary").ToString().Equals("1") ? true : false;
            // An empty or "0" salary department leaves both department fields blank. If the lookup
            // finds no row, only the name stays blank and the ID is still shown.
            if (!su.fieldByName("SalaryDepartmentId").ToString().Equals("") && !su.fieldByName("SalaryDepartmentId").ToString().Equals("0"))
            {
 
                DataTable salaryDepartment = new SystemDepartment().findDepName(su.fieldByName("SalaryDepartmentId").ToString());
                txtDepartmentName.Value = salaryDepartment.Rows.Count > 0 ? salaryDepartment.Rows[0]["AncestorName"].ToString() : "";
                SalaryDepartmentID.Value = su.fieldByName("SalaryDepartmentId").ToString();
            }
            new BindData("10402006", AreaType, 1, su.fieldByName("AreaType").ToString());

            WorkYear = new FindUsers().GetWorkYear(PublicFuction.CNullToInt64(ViewState["userID"]));

            SystemParamValue spv = new SystemParamValue();
            DataTable dt_paramOAConfig = spv.queryParam(10400510);
            // The area-type block is shown only when parameter group 10400510 has a row with
            // ParamValueID 10 and ParamValue '1'.
            chkAreaType.Visible = (dt_paramOAConfig.Select("ParamValueID=10 And ParamValue='1'").Length > 0);
            
        }
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }
        private void InitializeComponent()
        {
        }
    } 
}
