/*
 * Loads one employee's account into an edit form and, on save, validates the changes, writes them
 * back and logs a field-by-field account of what changed. Page_Load reads the record id from the
 * query string into ViewState and calls setData, which fills the visible controls and also keeps a
 * hidden copy of each original value. btnSave_Click calls getData to collect the posted values
 * into pageData, runs duplicate, password and limit checks, rebuilds the comma-delimited
 * SpecialFunction code list from the checkboxes and lists, and writes the user through two update
 * calls plus the rights, role and post-type tables. The hidden originals and a copy of the stored
 * row taken before saving are then compared with the posted values to build the operation log
 * text. ViewState carries the ids, the old account, the old department and the IsPowerArea flag
 * between the load and the save postback.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using AjaxPro;

using System.Collections;
using System.Text;

using SYSUsers = COSystemLib.Ado.SystemUsers;
using RegisterManagerLib;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    /// <summary>
    /// 员工信息
    /// </summary>
    public partial class UserEdit : BasePage
    {
        #region 初始化
        /// <summary>
        /// Shared user record: setData and GetStoredPassword load it with findById, then read
        /// columns through fieldByName.
        /// </summary>
        SYSUsers su = new SYSUsers();

        /// <summary>
        /// Reads the user's department roles (queryRole2) both when loading and before saving.
        /// </summary>
        SystemRoleUser sru = new SystemRoleUser();
        SystemRoles sr = new SystemRoles();

        /// <summary>
        /// Reads the user's permission row (view, manage and document departments, direct
        /// supervisor) in setData.
        /// </summary>
        SystemUserPermission sup = new SystemUserPermission();

        /// <summary>
        /// Writes the operation log entry after a successful save.
        /// </summary>
        COSystemLib.Ado.SystemOperationLog sol = new SystemOperationLog();

        /// <summary>
        /// True only when the current operator lacks Modify but has Delete on this page; that case
        /// gets the restricted view in InitView and keeps the stored password in getData.
        /// </summary>
        public bool IsDelPower = false;

        /// <summary>
        /// Supplies the training-class show setting and each user's class id and name, and stores a
        /// newly chosen class on save.
        /// </summary>
        private ClassSystemUser bllClassUser = new ClassSystemUser();

        /// <summary>
        /// Permission object for this page, built in Page_Load; its Modify and Delete flags drive
        /// button and panel visibility.
        /// </summary>
        public Authorization clsRighter;

        #region 页面控件申明
        protected Label handlePanelLabel;
        protected Label roleIDLab;
        protected Panel handlePanel;
        protected HtmlForm FlowListFrom;
        protected Button btnSave;
        protected HtmlInputButton btnBack;
        protected HtmlInputHidden userid;
        protected Label userNameLab;
        protected HtmlInputText escapeUserName;
        protected TextBox userName;
        protected RequiredFieldValidator vrftxtflowName;
        protected Label accountLab;
        protected TextBox account;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected Label postTitleLab;
        protected TextBox postTitle;
        protected TextBox AgentID;
        protected TextBox AccountForThirdSystem;
        protected Panel pnPassWord;
        protected Label passwordLab;
        protected TextBox password;
        protected RequiredFieldValidator Requiredfieldvalidator3;
        protected Label departmentIdLab;
        protected TextBox txtDepartmentName;
        protected TextBox hidDepartmentID;
        protected HtmlImage chiDep;
        protected RequiredFieldValidator Requiredfieldvalidator12;
        protected HtmlInputHidden hidRolesID;
        protected HtmlInputHidden hidRolesName;
        protected HtmlInputText RolesName;
        protected TextBox RolesID;
        protected HtmlImage chiRole;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected Label userStatusLab;
        protected DropDownList userStatus;
        protected CompareValidator Comparevalidator2;
        protected Label Label3;
        protected TextBox validityDate;
        protected Label Label4;
        /// <summary>
        /// Each hid* field holds the value as loaded by setData, so btnSave_Click can compare it
        /// with the posted value and log only real changes.
        /// </summary>
        protected HtmlInputHidden hidDirectSupervisorName;
        protected HtmlInputHidden hidDirectSupervisorUserID;
        protected TextBox DirectSupervisorName;
        protected HtmlInputHidden DirectSupervisorUserID;
        protected Label underlingLab;
        protected TextBox underling;
        protected HtmlInputHidden toUserID;
        protected Label Label1;
        protected HtmlInputHidden hiddepartmentsName;
        protected HtmlInputHidden hiddepartmentsID;
        protected TextBox departmentsName;
        protected HtmlInputHidden departmentsID;
        protected Label Label2;
        protected HtmlInputHidden hidmanageDepartmentsName;
        protected HtmlInputHidden hidmanageDepartmentsID;
        protected TextBox manageDepartmentsName;
        protected HtmlInputHidden manageDepartmentsID;
        protected Label Label5;
        protected HtmlInputHidden hidDocDepartmentsName;
        protected HtmlInputHidden hidDocDepartmentsID;
        protected TextBox DocDepartmentsName;
        protected HtmlInputHidden DocDepartmentsID;
        protected Panel pnlClass;
        protected Label Label7;
        protected TextBox txtClassName;
        protected HtmlInputHidden hidClassId;
        protected Panel pnBusiness;
        protected HtmlInputHidden hidtxtManageBusinessID;
        protected HtmlInputHidden hidhidManageBusinessID;
        protected HtmlTextArea txtManageBusinessID;
        protected HtmlInputHidden hidManageBusinessID;
        protected Panel pnPowerRole;
        protected HtmlInputHidden hidPowerRoleName;
        protected HtmlInputHidden hidPowerRoleID;
        protected HtmlTextArea PowerRoleName;
        protected HtmlInputHidden PowerRoleID;
        protected Panel pnPostType;
        protected HtmlTextArea PostTypeName;
        protected HtmlInputHidden hidPostType;
        protected Panel pnSpecialFunction;
        protected Label Label6;
        protected HtmlInputHidden hidSpecialFunctionID;
        protected HtmlInputHidden hidSpecialFunctionName;
        /// <summary>
        /// Each cbN checkbox stands for the code N in the user's SpecialFunction list, for example
        /// cb17 for ",17,"; setData ticks it and btnSave_Click writes it back.
        /// </summary>
        protected HtmlInputCheckBox cb1;
        protected HtmlInputCheckBox cb2;
        protected HtmlInputCheckBox cb3;
        protected HtmlInputCheckBox cb8;
        protected HtmlInputCheckBox cb201;
        protected HtmlInputCheckBox cb5;
        protected HtmlInputCheckBox cb6;
        protected HtmlInputCheckBox cb7;
        protected HtmlInputCheckBox cb4;
        protected HtmlInputCheckBox cb301;
        protected HtmlInputCheckBox cb302;
        protected HtmlInputCheckBox cb303;
        protected HtmlInputCheckBox cb311;
        /// <summary>
        /// DiscountType and Satellite items are built at load time from parameter rows, and the
        /// selected item values are added to the same SpecialFunction list.
        /// </summary>
        protected CheckBoxList DiscountType;
        protected CheckBoxList Satellite;
        protected HtmlInputCheckBox cb9;
        protected HtmlInputCheckBox cb10;
        protected HtmlInputCheckBox cb11;
        protected HtmlInputCheckBox cb12;
        protected HtmlInputCheckBox cb13;
        protected HtmlInputCheckBox cb401;
        protected HtmlInputCheckBox cb410;
        protected HtmlInputCheckBox cb420;
        protected HtmlInputCheckBox cb421;
        protected HtmlInputCheckBox cb423;
        protected HtmlInputCheckBox cb425;
        protected HtmlInputCheckBox cb14;
        protected HtmlInputCheckBox cb9502;
        protected HtmlInputCheckBox cb15;
        protected HtmlInputCheckBox ucb01;
        protected Panel pn17;
        protected HtmlInputCheckBox cb17;
        protected HtmlInputCheckBox cb18;
        protected HtmlInputCheckBox cb16;
        #endregion

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers these page types with AjaxPro so the client scripts on this form can call
            // their AJAX methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserAddGuide));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            // All permission checks on this page come from this object.
            this.clsRighter = new Authorization("90104010");
            //账户操作权
            IsDelPower = !this.clsRighter.Modify && this.clsRighter.Delete;
            // Everything below runs only on first load; on postback the controls keep their values
            // through view state and btnSave_Click reads them.
            if (!IsPostBack)
            {
                // Without Modify the save button is hidden; InitView shows it again in the
                // IsDelPower case.
                if (!this.clsRighter.Modify)
                {
                    btnSave.Visible = false;
                }
                // The id query parameter must be present; it is the record id used by findById,
                // not the employee userID, which setData reads from the record.
                this.ViewState["ID"] = COSystemLib.Base.PublicFuction.CNullToInt64(Request.QueryString["id"].ToString()).ToString();
                // setData later overwrites this value with the department stored on the record.
                this.ViewState["departmentID"] = Request.QueryString["departmentid"] != null ? Request.QueryString["departmentid"].ToString() : "";
                setData();

                // Training class panel shows only when the class module reports that it is
                // configured.
                pnlClass.Visible = bllClassUser.IsShowConfig();
                InitView(this.clsRighter);

                // The back button is hidden when the page is opened with an F query parameter.
                btnBack.Visible = Request.QueryString["F"] != null ? false : true;
            }
        }
        #endregion

        #region 函数方法
        /// <summary>
        /// 根据部门ID获取部门名称
        /// </summary>
        /// <param name="DepartmentID">部门ID列表</param>
        /// <returns>部门名称列表</returns>
        public string GetDepartmentName(string DepartmentID)
        {
            // Blank input returns an empty string without querying.
            if (DepartmentID.Trim().Equals(string.Empty))
                return string.Empty;

            //字符串前后添加单引号用于SQL数据库查询
            if (DepartmentID.IndexOf("'") < 0)
            {
                // A plain id list such as "12,15" becomes "'12','15'"; input that already has a
                // quote is used as is.
                DepartmentID = "'" + DepartmentID.Replace(",", "','") + "'";
            }

            // The id list is placed inside an IN clause, so names come back in the order of the
            // result rows, not of the input ids.
            System.Data.DataTable dt = new SystemDepartment().Query(" And A.DepartmentID IN(" + DepartmentID + ") \n");
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Names are joined with commas, with no leading comma before the first.
                sb.Append((i == 0 ? "" : ",") + dt.Rows[i]["DepartmentName"].ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// 调整字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string FormatStrIN(string str)
        {
            // Strips every single and double quote, drops empty items and wraps the rest in single
            // quotes: "a,'b',,c" gives "'a','b','c'"; an input with no items gives an empty
            // string.
            StringBuilder sb = new StringBuilder();
            string[] arr = str.Replace("'", "").Replace("\"", "").Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                if (arr[i] != "")
                {
                    sb.Append("'" + arr[i] + "',");
                }
            }
            // Removes the trailing comma left by the loop.
            return sb.Length > 0 ? sb.Remove(sb.Length - 1, 1).ToString() : string.Empty;
        }

        #region 数据装载
        /// <summary>
        /// 设置页面数据
        /// </summary>
        protected override void setData()
        {
            // Loads the user record by the id taken from the query string; every fieldByName below
            // reads from this record.
            su.findById(this.ViewState["ID"].ToString());

            userid.Value = this.ViewState["ID"].ToString();
            // userID identifies the employee in the permission, role, business, post type and
            // setting tables, and is what btnSave_Click works with.
            this.ViewState["userID"] = su.fieldByName("userID").ToString();//员工ID
            // btnSave_Click runs the account duplicate check only when the posted account differs
            // from this value.
            this.ViewState["OldAccount"] = su.fieldByName("account").ToString();//旧账号；用于修改账号时检察修改后的账号是否重复

            // Compared with the posted department on save; a difference triggers the transfer
            // record.
            this.ViewState["departmentID"] = su.fieldByName("DepartmentID").ToString();//旧部门ID；用于编辑跟踪记录
            this.ViewState["IsDifficulty"] = su.fieldByName("IsDifficulty").ToString();//旧是否困难补助对象；用于编辑跟踪记录
            this.ViewState["NowDepartmentID"] = su.fieldByName("DepartmentID").ToString();//现在部门ID；用于编辑跟踪记录
            this.ViewState["NowPost"] = su.fieldByName("Post").ToString();//现在岗位；用于编辑跟踪记录
            this.ViewState["NowBusiness"] = su.fieldByName("Business").ToString();//现在职务；用于编辑跟踪记录
            this.ViewState["NowSalaryLevel"] = su.fieldByName("SalaryLevel").ToString();//现在薪级；用于编辑跟踪记录
            // Fills the training class id and name for this user.
            SetUserTrainClass(this.ViewState["userID"].ToString());
            // The permission row for the user; when it is missing the department and supervisor
            // fields keep their empty defaults.
            System.Data.DataTable dt = sup.findByUser(this.ViewState["userID"].ToString(), "1");

            // The stored department's AncestorName is shown as the department text; an unknown
            // department gives an empty string.
            System.Data.DataTable dt1 = new SystemDepartment().findDepName(this.ViewState["departmentID"].ToString());
            string DepartmentPost = dt1.Rows.Count > 0 ? dt1.Rows[0]["AncestorName"].ToString() : "";

            if (dt != null && dt.Rows.Count > 0)
            {
                #region 员工控制
                // Quotes are stripped so the hidden field keeps a bare comma list that
                // GetDepartmentName can quote again.
                this.departmentsID.Value = dt.Rows[0]["DepartmentsID"].ToString().Replace("'", "");
                DirectSupervisorName.Text = dt.Rows[0]["DirectSupervisorUserName"].ToString();
                DirectSupervisorUserID.Value = dt.Rows[0]["DirectSupervisor"].ToString();
                departmentsName.Text = GetDepartmentName(this.departmentsID.Value);

                this.manageDepartmentsID.Value = dt.Rows[0]["ManageDepartmentsID"].ToString().Replace("'", "");
                // btnSave_Click uses this to refuse clearing the manage departments in the
                // restricted view.
                this.ViewState["ManageDepartmentsID"] = dt.Rows[0]["ManageDepartmentsID"].ToString().Replace("'", "");
                manageDepartmentsName.Text = GetDepartmentName(this.manageDepartmentsID.Value);

                DocDepartmentsID.Value = dt.Rows[0]["DocDepartmentsID"].ToString().Replace("'", "");
                DocDepartmentsName.Text = GetDepartmentName(DocDepartmentsID.Value);
                this.ViewState["TYPE"] = 1;
                #endregion

                // These hidden copies keep the loaded values for the change log; the visible
                // fields may be edited by the client before saving.
                hidDirectSupervisorName.Value = dt.Rows[0]["DirectSupervisorUserName"].ToString();
                hidDirectSupervisorUserID.Value = dt.Rows[0]["DirectSupervisor"].ToString();
                hiddepartmentsName.Value = GetDepartmentName(this.departmentsID.Value);
                hiddepartmentsID.Value = this.departmentsID.Value;
                hidmanageDepartmentsName.Value = GetDepartmentName(this.manageDepartmentsID.Value);
                hidmanageDepartmentsID.Value = dt.Rows[0]["ManageDepartmentsID"].ToString().Replace("'", "");
                hidDocDepartmentsID.Value = dt.Rows[0]["DocDepartmentsID"].ToString().Replace("'", "");
                hidDocDepartmentsName.Value = GetDepartmentName(DocDepartmentsID.Value);
            }
            else
            {
                this.ViewState["TYPE"] = 0;
            }

            this.hidDepartmentID.Text = this.ViewState["departmentID"].ToString();
            this.txtDepartmentName.Text = DepartmentPost;


            // AgentID may be null on the record, in which case the box is left empty.
            AgentID.Text = su.fieldByName("AgentID") == null ? "" : su.fieldByName("AgentID").ToString();
            // The name is also kept JavaScript-escaped in a plain input for the client scripts.
            escapeUserName.Value = Microsoft.JScript.GlobalObject.escape(su.fieldByName("userName").ToString());
            userName.Text = su.fieldByName("userName").ToString();
            postTitle.Text = su.fieldByName("postTitle").ToString();
            // Name and ID number are locked only when this parameter reads "0" and the current
            // operator does not hold special function 17.
            if (new COSystemLib.Ado.SystemParamValue().getParamValue("10400522", "1") == "0")//如果无修改姓名和身份证的权限时则文本框置灰
            {
                if (!COSystemLib.Ado.SystemUserPermission.UserSpecialFunction(17))
                {
                    userName.Enabled = false;
                    postTitle.Enabled = false;
                }
            }
            account.Text = su.fieldByName("account").ToString();
            String PWD = su.fieldByName("password").ToString();
            // The password box is always rendered empty so the stored value is never sent to the
            // browser.
            this.password.Attributes.Add("value", "");

            //旧密码不回显到页面，密码框留空时保存原密码不变
            this.ViewState["oldPwd"] = "";

            // An empty validity date stays empty; otherwise it is shown as yyyy-MM-dd, for example
            // a stored date of 1 March 2024 appears as 2024-03-01.
            validityDate.Text = su.fieldByName("ValidityDate").ToString().Equals("") ? "" : COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("ValidityDate")).ToString("yyyy-MM-dd");
            // UnderLings holds the subordinate ids and UnderLingName their display names; both are
            // posted back unchanged unless edited.
            toUserID.Value = su.fieldByName("UnderLings").ToString();
            underling.Text = su.fieldByName("UnderLingName").ToString();


            // Business rights panel shows only when this parameter reads "1"; the post type panel
            // below follows the same rule with its own parameter.
            this.pnBusiness.Visible = new COSystemLib.Ado.SystemParamValue().getParamValue("10402004", "1").Equals("1");

            this.pnPostType.Visible = new COSystemLib.Ado.SystemParamValue().getParamValue("10402011", "1").Equals("1");

            // Business rights, power roles and post types are each loaded as a column joined by
            // Table2Str into a visible field and a hidden copy used for change logging.
            System.Data.DataTable userBusiness = new COSystemLib.Ado.SystemUserBusinessRight().Query(COSystemLib.Base.PublicFuction.CNullToInt64(su.fieldByName("userID").ToString()));
            this.txtManageBusinessID.Value = userBusiness.Table2Str("BusinessName");
            this.hidManageBusinessID.Value = userBusiness.Table2Str("BusinessID");
            this.hidtxtManageBusinessID.Value = userBusiness.Table2Str("BusinessName");
            this.hidhidManageBusinessID.Value = userBusiness.Table2Str("BusinessID");

            System.Data.DataTable dtUserRole = new COSystemLib.Ado.SystemRoleUser().Query(COSystemLib.Base.PublicFuction.CNullToInt64(su.fieldByName("userID").ToString()));
            this.PowerRoleID.Value = dtUserRole.Table2Str("RoleID");
            this.PowerRoleName.Value = dtUserRole.Table2Str("RoleName");
            this.hidPowerRoleID.Value = dtUserRole.Table2Str("RoleID");
            this.hidPowerRoleName.Value = dtUserRole.Table2Str("RoleName");

            // AccountForThirdSystem may be null on the record, which is shown as empty.
            AccountForThirdSystem.Text = su.fieldByName("AccountForThirdSystem") == null ? "" : su.fieldByName("AccountForThirdSystem").ToString();

            System.Data.DataTable dtPostType = new COSystemLib.Ado.SystemUserPostType().Query(COSystemLib.Base.PublicFuction.CNullToInt64(su.fieldByName("userID").ToString()));
            this.PostTypeName.Value = dtPostType.Table2Str("PostTypeName");
            this.hidPostType.Value = dtPostType.Table2Str("PostType");

            // Fills the status dropdown and selects the user's stored status.
            BindData data = new BindData("12", userStatus, 1, su.fieldByName("userStatus").ToString());

            // Department roles are joined into matching id and name lists, for example two rows
            // with RoleID 5 and 8 give "5,8".
            DataTable dt2 = this.sru.queryRole2(this.ViewState["userID"].ToString());
            string RoleID = string.Empty, RoleName = string.Empty;
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                RoleID = RoleID + dt2.Rows[i]["RoleID"].ToString() + ",";
                RoleName = RoleName + dt2.Rows[i]["DepartmentRoleName"].ToString() + ",";
            }
            // The trailing comma is trimmed only when at least one role was found, so no roles
            // leaves both lists empty.
            if (!RoleID.Equals(""))
            {
                RoleID = RoleID.Substring(0, RoleID.Length - 1);
                RoleName = RoleName.Substring(0, RoleName.Length - 1);
            }
            hidRolesID.Value = RoleID;
            hidRolesName.Value = RoleName;

            RolesID.Text = RoleID;
            RolesName.Value = RoleName;

            //初始化特殊权限
            string SpecialFunctionName = "";
            // Each parameter value plus 100 becomes a list item id; the left join finds the user
            // only when ",id," appears inside SpecialFunction, so IsChecked is the user's id when
            // set and 0 otherwise.
            string strSql = @"select a.ParamValue + 100 ParamValue, a.ParamValueName, isnull(b.UserID,0) IsChecked
from System_ParamValue a
left join System_Users b on b.UserID = " + this.ViewState["userID"].ToString() + @" and charIndex(',' + convert(varchar(10),a.ParamValue + 100) + ',',b.SpecialFunction) > 0
where a.ParamTypeID = '30350016'";
            dt = new DataTable();
            DataSource.Query(strSql, null, dt);
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["ParamValue"].ToString();
                string name = dr["ParamValueName"].ToString();
                string flag = dr["IsChecked"].ToString();
                ListItem item = new ListItem(name, id);
                // Any non-zero IsChecked marks the item as selected and adds its name to the names
                // used for the change log.
                if (!flag.Equals("0"))
                {
                    SpecialFunctionName += name + ",";
                    item.Selected = true;
                }
                DiscountType.Items.Add(item);
            }

            //OA卫星权限
            strSql = @"select a.ParamValue + 30270001 ParamValue, a.ParamValueName, isnull(b.UserID,0) IsChecked
from System_ParamValue a
left join System_Users b on b.UserID = " + this.ViewState["userID"].ToString() + @" and charIndex(',' + convert(varchar(10),a.ParamValue + 30270001) + ',',b.SpecialFunction) > 0
where a.ParamTypeID = '30270001'";
            dt = new DataTable();
            DataSource.Query(strSql, null, dt);
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["ParamValue"].ToString();
                string name = dr["ParamValueName"].ToString();
                string flag = dr["IsChecked"].ToString();
                ListItem item = new ListItem(name, id);
                if (!flag.Equals("0"))
                {
                    SpecialFunctionName += name + ",";
                    item.Selected = true;
                }
                Satellite.Items.Add(item);
            }

            // The desk lock flag is kept as a user setting, not in SpecialFunction, and counts as
            // set only when it equals "1".
            ucb01.Checked = new SystemUserSetting().Get("UserDeskLock", this.ViewState["userID"].ToString().CNullToInt64()).Equals("1");

            // Reads the raw SpecialFunction list, which btnSave_Click writes with a comma before
            // and after every code, for example ",1,17,".
            strSql = "SELECT SpecialFunction FROM [System_Users] where UserID = " + this.ViewState["userID"].ToString();
            dt = new DataTable();
            DataSource.Query(strSql, null, dt);
            string SpecialFunction = "";

            if (dt.Rows.Count > 0)
            {
                string all = dt.Rows[0][0].ToString();
                // Matching ",1," rather than "1" stops code 1 from matching inside ",17," or
                // ",201,"; every check below uses the same delimited form.
                if (all.IndexOf(",1,") != -1)
                {
                    SpecialFunction += "录入减免金额,";
                    cb1.Checked = true;
                }
                if (all.IndexOf(",2,") != -1)
                {
                    SpecialFunction += "预收款结转,";
                    cb2.Checked = true;
                }
                if (all.IndexOf(",3,") != -1)
                {
                    SpecialFunction += "修改开票人,";
                    cb3.Checked = true;
                }
                if (all.IndexOf(",4,") != -1)
                {
                    SpecialFunction += "保存票据打印设置,";
                    cb4.Checked = true;
                }
                if (all.IndexOf(",5,") != -1)
                {
                    SpecialFunction += "新增票据打印元素,";
                    cb5.Checked = true;
                }
                if (all.IndexOf(",6,") != -1)
                {
                    SpecialFunction += "修改票据打印元素,";
                    cb6.Checked = true;
                }
                if (all.IndexOf(",7,") != -1)
                {
                    SpecialFunction += "删除票据打印元素,";
                    cb7.Checked = true;
                }
                if (all.IndexOf(",8,") != -1)
                {
                    SpecialFunction += "手机短信管理,";
                    cb8.Checked = true;
                }
                if (all.IndexOf(",9,") != -1)
                {
                    SpecialFunction += "明细交账,";
                    cb9.Checked = true;
                }
                if (all.IndexOf(",10,") != -1)
                {
                    SpecialFunction += "明细反交账,";
                    cb10.Checked = true;
                }
                if (all.IndexOf(",11,") != -1)
                {
                    SpecialFunction += "实收补缴,";
                    cb11.Checked = true;
                }
                if (all.IndexOf(",12,") != -1)
                {
                    SpecialFunction += "可以销别人的账,";
                    cb12.Checked = true;
                }
                if (all.IndexOf(",13,") != -1)
                {
                    SpecialFunction += "新建短信时是否显示学员选择按钮,";
                    cb13.Checked = true;
                }
                if (all.IndexOf(",14,") != -1)
                {
                    SpecialFunction += "修改装修批准日期(客户管理-装修管理),";
                    cb14.Checked = true;
                }
                if (all.IndexOf(",15,") != -1)
                {
                    SpecialFunction += "内部邮件发送给所有人,";
                    cb15.Checked = true;
                }
                if (all.IndexOf(",16,") != -1)
                {
                    SpecialFunction += "查看所有会员（会员管理－会员管理）,";
                    cb16.Checked = true;
                }

                // The checkbox for code 17 shows only when this parameter reads "0"; it is still
                // ticked from the stored list when hidden.
                pn17.Visible = new COSystemLib.Ado.SystemParamValue().getParamValue("10400522", "1") == "0";
                if (all.IndexOf(",17,") != -1)
                {
                    SpecialFunction += "修改员工姓名和身份证,";
                    cb17.Checked = true;
                }
                if (all.IndexOf(",18,") != -1)
                {
                    SpecialFunction += "文档中心删除权限,";
                    cb18.Checked = true;
                }

                if (all.IndexOf(",201,") != -1)
                {
                    SpecialFunction += "只能查看下属签订的合同,";
                    cb201.Checked = true;
                }
                if (all.IndexOf(",301,") != -1)
                {
                    SpecialFunction += "修改票据打印元素-业主姓名,";
                    cb301.Checked = true;
                }
                if (all.IndexOf(",302,") != -1)
                {
                    SpecialFunction += "修改票据打印元素-备注,";
                    cb302.Checked = true;
                }
                if (all.IndexOf(",303,") != -1)
                {
                    SpecialFunction += "禁止修改票据打印元素-合计金额,";
                    cb303.Checked = true;
                }

                if (all.IndexOf(",311,") != -1)
                {
                    SpecialFunction += "票据打印-合并预收款收入和缴款金额,";
                    cb311.Checked = true;
                }

                if (all.IndexOf(",401,") != -1)
                {
                    SpecialFunction += "客服记事管理所有记事权限,";
                    cb401.Checked = true;
                }
                if (all.IndexOf(",410,") != -1)
                {
                    SpecialFunction += "修改工作流程表单,";
                    cb410.Checked = true;
                }
                if (all.IndexOf(",420,") != -1)
                {
                    SpecialFunction += "修改交账日期,";
                    cb420.Checked = true;
                }
                if (all.IndexOf(",421,") != -1)
                {
                    SpecialFunction += "不能修改缴款日期,";
                    cb421.Checked = true;
                }
                if (all.IndexOf(",423,") != -1)
                {
                    SpecialFunction += "缴款时修改应收金额,";
                    cb423.Checked = true;
                }
                if (all.IndexOf(",425,") != -1)
                {
                    SpecialFunction += "不允许预收款划转,";
                    cb425.Checked = true;
                }
                if (all.IndexOf(",9502,") != -1)
                {
                    SpecialFunction += "有问必答管理,";
                    cb9502.Checked = true;
                }
                // The raw stored list and the collected names are kept so the save can tell
                // whether the permissions changed and log the old names.
                hidSpecialFunctionID.Value = all;
                hidSpecialFunctionName.Value = SpecialFunction + SpecialFunctionName;
            }
        }
        #endregion
        #region 初始页面模式视图
        /// <summary>
        /// 初始页面模式视图
        /// </summary>
        /// <param name="clsRighter"></param>
        private void InitView(Authorization clsRighter)
        {
            // The flag goes into ViewState so the save postback, which skips this method, still
            // knows whether the restricted view applies.
            this.ViewState["IsPowerArea"] = IsDelPower ? "1" : "0";
            if (!IsDelPower)
                return;
            // IsDelPower implies Modify is false, so from here these panels, the department picker
            // and the business panel are hidden and the department text is disabled.
            pnSpecialFunction.Visible = clsRighter.Modify;
            pnPassWord.Visible = clsRighter.Modify;
            pnPowerRole.Visible = clsRighter.Modify;
            chiDep.Visible = clsRighter.Modify;
            txtDepartmentName.Enabled = clsRighter.Modify;
            if(!clsRighter.Modify)pnBusiness.Visible = false;
            // The role picker is rebound to open with Power=1 in its query.
            chiRole.Attributes.Remove("onclick");
            chiRole.Attributes.Add("onclick", "selectRole(RolesID,RolesName,'&Power=1');");

            // Turns the save button back on, which Page_Load hid for operators without Modify.
            btnSave.Visible = true;

        }
        #endregion

        /// <summary>
        /// 取得页面数据
        /// </summary>
        protected override void getData()
        {
            // Collects the form into pageData; btnSave_Click calls this after its existence check
            // and reads these keys back by name.
            pageData.add("userName", this.userName.Text);
            pageData.add("account", this.account.Text);
            pageData.add("postTitle", this.postTitle.Text);


            //获取密码

            String pwd = (IsDelPower || this.password.Text == null || this.password.Text.Trim().Equals("")) ? GetStoredPassword() : COSystemLib.Util.Encode(this.password.Text);

            pageData.add("password", pwd);
            pageData.add("userStatus", this.userStatus.Items[this.userStatus.SelectedIndex].Value);
            pageData.add("ValidityDate", this.validityDate.Text);
            pageData.add("roleID", this.RolesID.Text);
            pageData.add("underlings", this.toUserID.Value);
            pageData.add("underlingName", this.underling.Text);
            pageData.add("DirectSupervisorUserID", this.DirectSupervisorUserID.Value);

            // Quotes are removed from each department id list before it is stored in pageData.
            string departmentsID = this.departmentsID.Value.Replace("'", "");
            pageData.add("departmentsID", departmentsID);
            // The view and manage department names are stored empty; only the document department
            // name is taken from the form.
            pageData.add("departmentsName", string.Empty);

            string manageDepartmentsID = this.manageDepartmentsID.Value.Replace("'", "");
            pageData.add("manageDepartmentsID", manageDepartmentsID);

            pageData.add("manageDepartmentsName", string.Empty);

            string DocDepartmentsID = this.DocDepartmentsID.Value.Replace("'", "");
            pageData.add("DocDepartmentsID", DocDepartmentsID);
            pageData.add("DocDepartmentsName", DocDepartmentsName.Text);


            //分组主键
            pageData.add("hidClassId", this.hidClassId.Value);
            // The training class id and name go into pageData as posted, and may be empty.
            pageData.add("txtClassName", this.txtClassName.Text);

            pageData.add("AccountForThirdSystem", AccountForThirdSystem.Text.Trim());
        }

        private string GetStoredPassword()
        {
            // Reloads the record by its id so the value returned is the one currently stored, not
            // one from view state.
            su.findById(this.ViewState["ID"].ToString());
            return su.fieldByName("password") == null ? "" : su.fieldByName("password").ToString();
        }
        #endregion
        #region 绑定培训分组
        private void SetUserTrainClass(string userId)
        {
            // Reads the class id and name from the first returned row for this user.
            DataTable dt = bllClassUser.GetClassIdsAndNames(" and a.UserID=" + userId);
            this.hidClassId.Value = dt.Rows[0]["ClassId"].ToString();
            this.txtClassName.Text = dt.Rows[0]["ClassName"].ToString();
        }
        #endregion
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // Runs the designer hook before the base initialization.
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            #region 检查业务权
            // Both values come from ViewState written on first load; IsPowerArea is true when
            // InitView stored "1".
            long userID = COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["userID"]);
            bool IsPowerArea = COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["IsPowerArea"]) > 0;
            #endregion
            SYSUsers sysUser = new SYSUsers();
            // The stored row is read before any update so it can confirm the user still exists and
            // later supply the old values for the change log.
            DataTable dg = sysUser.Query(" and a.userID ='" + userID.ToString() + "'");
            if (dg.Rows.Count == 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("该员工的记录已不存在，请检查是否已被删除！");
                return;
            }
            DataTable dt = this.sru.queryRole2(this.ViewState["userID"].ToString());
            string OldRoleID = string.Empty, OldRoleName = string.Empty;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                OldRoleID = OldRoleID + dt.Rows[i]["RoleID"].ToString() + ",";
                OldRoleName = OldRoleName + dt.Rows[i]["DepartmentRoleName"].ToString() + ",";
            }
            if (!OldRoleID.Equals(""))
            {
                OldRoleID = OldRoleID.Substring(0, OldRoleID.Length - 1);
                OldRoleName = OldRoleName.Substring(0, OldRoleName.Length - 1);
            }

            getData();
            //添加的时候未对所在部门做限制，可能会导致新添加的员工的departmentid为空所以添加如下代码作为限制
            if (this.hidDepartmentID.Text.Equals("") || this.hidDepartmentID.Text.Equals("0"))
            {
                Response.Write("<script language=javascript>alert('请选择所在部门!');</script>");
                return;
            }

            string TrainTypeName = "";

            #region 身份证号重复性检查

            // A non-empty ID number must not belong to any other user; this user's own row is
            // excluded.
            if (pageData.getValue("postTitle").ToString() != "")
            {
                DataTable dtPostTitle = sysUser.Query(" and a.userID <>'" + userID.ToString() + "' and a.postTitle = '" + COSystemLib.Base.PublicFuction.CStrToSqlStr(pageData.getValue("postTitle")) + "'");
                if (dtPostTitle.Rows.Count > 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("添加失败！系统中已经存在身份证为：" + pageData.getValue("postTitle") + "的员工！");
                    return;
                }
            }
            #endregion
            // In the restricted view, manage departments that were set on load cannot be cleared;
            // an empty original places no limit.
            if (IsPowerArea && this.ViewState["ManageDepartmentsID"] != null && !string.IsNullOrEmpty(this.ViewState["ManageDepartmentsID"].ToString()) && string.IsNullOrEmpty(manageDepartmentsID.Value))
            {
                COSystemLib.Base.PublicFuction.PopMsg("管理部门不能为空！");
                return;
            }

            String pwdStr = this.password.Text;// 获取密码
            // oldPwd is always written as empty on load, so an empty box counts as unchanged and
            // skips both password rules.
            String pwdOld = this.ViewState["oldPwd"] != null ? this.ViewState["oldPwd"].ToString() : "";
            // A new password shorter than 6 characters is refused unless the restricted view
            // applies, in which case getData keeps the stored password anyway.
            if (!pwdStr.Equals(pwdOld) && pwdStr.Length < 6 && !IsPowerArea)
            {
                Response.Write("<script language=javascript>alert('密码长度不足6位!');</script>");
                return;
            }

            if (!pwdStr.Equals(pwdOld) && !IsPowerArea)
            {
                bool hasLetter = false;//是否包含字母
                bool hasNumber = false;//是否包含数字
                // Every character must be an ASCII letter or digit and both kinds must appear:
                // "abc123" passes, "abcdef" fails the mix rule and "abc 123" fails on the space.
                for (int i = 0; i < pwdStr.Length; i++)
                {
                    if ((pwdStr[i] >= 'A' && pwdStr[i] <= 'Z') || (pwdStr[i] >= 'a' && pwdStr[i] <= 'z'))
                    {
                        hasLetter = true;
                    }
                    else if (pwdStr[i] >= '0' && pwdStr[i] <= '9')
                    {
                        hasNumber = true;
                    }
                    else
                    {
                        Response.Write("<script language=javascript>alert('密码包含非法字符!');</script>");
                        return;
                    }
                }
                if (!hasLetter || !hasNumber)
                {
                    Response.Write("<script language=javascript>alert('密码应是字母与数字的组合!');</script>");
                    return;
                }
            }

            #region 账号重复性检查
            // The account is checked for duplicates only when it differs from the loaded account,
            // so saving an unchanged account never collides with itself.
            if (!pageData.getValue("account").ToString().Equals(this.ViewState["OldAccount"].ToString()))
            {
                sysUser.findByfldName("Account", pageData.getValue("account"));
                if (sysUser.RowsCount > 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("操作失败！系统中已经存在账号：" + pageData.getValue("account").Replace("'", "'") + "的员工！");
                    return;
                }
                // A second lookup excludes this record's id, so only a different user holding the
                // same account blocks the save.
                if ((pageData.getValue("account").Length > 0) && new SYSUsers().Query(" And A.account='" + COSystemLib.Base.PublicFuction.CStrToSqlStr(pageData.getValue("account")) + "' And A.ID Not IN(" + this.ViewState["ID"].ToString() + ") \n").Rows.Count > 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("操作失败！系统中已经存在账号:" + pageData.getValue("account") + ",的员工！");
                    return;
                }
            }

            // A non-empty agent id must not belong to another user; this record's id is excluded.
            if ((AgentID.Text.Length > 0) && new SYSUsers().Query(" And A.AgentID='" + COSystemLib.Base.PublicFuction.CStrToSqlStr(AgentID.Text) + "' And A.ID Not IN(" + this.ViewState["ID"].ToString() + ") \n").Rows.Count > 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("操作失败！系统中已经存在坐席工号:" + AgentID.Text + ",的员工！");
                return;
            }
            #endregion
            // The user count limit is checked only for a non-empty account with status "1";
            // Register.IsMaxAccount receives this user's id.
            if (!pageData.getValue("account").ToString().Trim().Equals("") && pageData.getValue("userStatus").ToString().Equals("1") && !new COSystemLib.Ado.Register().IsMaxAccount(this.ViewState["userID"].ToString().ToString()))
            {
                COSystemLib.Base.PublicFuction.PopMsg("系统用户已经达到最大用户数，不能再添加系统用户，请联系供应商！");
                return;
            }
            // The direct supervisor cannot be the user being edited.
            if (pageData.getValue("DirectSupervisorUserID").ToString().Equals(this.ViewState["userID"].ToString()))
            {
                COSystemLib.Base.PublicFuction.PopMsg("操作失败！直属领导不能为自己！");
                return;
            }

            string SpecialFunctionName = "";
            // The code list starts with a comma and each code adds "N,", so ticking 1 and 17 gives
            // ",1,17,", the delimited form that setData and the SQL lookups match; with nothing
            // ticked it stays ",".
            string SpecialFunction = ",";

            if (cb1.Checked)
            {
                SpecialFunctionName += "录入减免金额,";
                SpecialFunction += "1,";
            }
            if (cb2.Checked)
            {
                SpecialFunctionName += "预收款结转,";
                SpecialFunction += "2,";
            }
            if (cb3.Checked)
            {
                SpecialFunctionName += "修改开票人,";
                SpecialFunction += "3,";
            }
            if (cb4.Checked)
            {
                SpecialFunctionName += "保存票据打印设置,";
                SpecialFunction += "4,";
            }
            if (cb5.Checked)
            {
                SpecialFunctionName += "新增票据打印元素,";
                SpecialFunction += "5,";
            }
            if (cb6.Checked)
            {
                SpecialFunctionName += "修改票据打印元素,";
                SpecialFunction += "6,";
            }
            if (cb7.Checked)
            {
                SpecialFunctionName += "删除票据打印元素,";
                SpecialFunction += "7,";
            }
            if (cb8.Checked)
            {
                SpecialFunctionName += "手机短信管理,";
                SpecialFunction += "8,";
            }
            if (cb9.Checked)
            {
                SpecialFunctionName += "明细交账,";
                SpecialFunction += "9,";
            }
            if (cb10.Checked)
            {
                SpecialFunctionName += "明细反交账,";
                SpecialFunction += "10,";
            }
            if (cb11.Checked)
            {
                SpecialFunctionName += "实收补缴,";
                SpecialFunction += "11,";
            }
            if (cb12.Checked)
            {
                SpecialFunctionName += "可以销别人的账,";
                SpecialFunction += "12,";
            }
            if (cb13.Checked)
            {
                SpecialFunctionName += "新建短信时是否显示学员选择按钮,";
                SpecialFunction += "13,";
            }
            if (cb14.Checked)
            {
                SpecialFunctionName += "修改装修批准日期(客户管理-装修管理),";
                SpecialFunction += "14,";
            }
            if (cb15.Checked)
            {
                SpecialFunctionName += "内部邮件发送给所有人,";
                SpecialFunction += "15,";
            }
            if (cb16.Checked)
            {
                SpecialFunctionName += "查看所有会员（会员管理－会员管理）,";
                SpecialFunction += "16,";
            }
            if (cb17.Checked)
            {
                SpecialFunctionName += "修改员工姓名和身份证,";
                SpecialFunction += "17,";
            }
            if (cb18.Checked)
            {
                SpecialFunctionName += "文档中心删除权限,";
                SpecialFunction += "18,";
            }

            if (cb201.Checked)
            {
                SpecialFunctionName += "只能查看下属签订的合同,";
                SpecialFunction += "201,";
            }
            if (cb301.Checked)
            {
                SpecialFunctionName += "修改票据打印元素-业主姓名,";
                SpecialFunction += "301,";
            }
            if (cb302.Checked)
            {
                SpecialFunctionName += "修改票据打印元素-备注,";
                SpecialFunction += "302,";
            }
            if (cb303.Checked)
            {
                SpecialFunctionName += "禁止修改票据打印元素-合计金额,";
                SpecialFunction += "303,";
            }

            if (cb311.Checked)
                if (cb311.Checked)
                {
                    SpecialFunctionName += "票据打印-合并预收款收入和缴款金额,";
                    SpecialFunction += "311,";
                }

            if (cb401.Checked)
            {
                SpecialFunctionName += "客服记事管理所有记事权限,";
                SpecialFunction += "401,";
            }
            if (cb410.Checked)
            {
                SpecialFunctionName += "修改工作流程表单,";
                SpecialFunction += "410,";
            }
            if (cb420.Checked)
            {
                SpecialFunctionName += "修改交账日期,";
                SpecialFunction += "420,";
            }
            if (cb421.Checked)
            {
                SpecialFunctionName += "不能修改缴款日期,";
                SpecialFunction += "421,";
            }
            if (cb423.Checked)
            {
                SpecialFunctionName += "缴款时修改应收金额,";
                SpecialFunction += "423,";
            }
            if (cb425.Checked)
            {
                SpecialFunctionName += "不允许预收款划转,";
                SpecialFunction += "425,";
            }

            if (cb9502.Checked)
            {
                SpecialFunctionName += "有问必答管理,";
                SpecialFunction += "9502,";
            }

            // The desk lock goes into the user settings table rather than SpecialFunction: ticked
            // stores "1", unticked deletes the setting; only its name joins the logged names.
            if (ucb01.Checked)
            {
                SpecialFunctionName += "锁定员工自定义桌面,";
                new SystemUserSetting().Set("UserDeskLock", "1", this.ViewState["userID"].ToString().CNullToInt64());
            }
            else
            {
                new SystemUserSetting().Del("UserDeskLock", this.ViewState["userID"].ToString().CNullToInt64());
            }

            // Selected items from both lists are appended after the checkbox codes using their
            // offset ids, keeping the same comma-delimited form.
            foreach (ListItem item in DiscountType.Items)
            {
                if (item.Selected)
                {
                    SpecialFunctionName += item.Text + ",";
                    SpecialFunction += item.Value + ",";
                }
            }
            foreach (ListItem item in Satellite.Items)
            {
                if (item.Selected)
                {
                    SpecialFunctionName += item.Text + ",";
                    SpecialFunction += item.Value + ",";
                }
            }

            string UserName = pageData.getValue("userName");
            string Account = pageData.getValue("account");
            string AgentId = AgentID.Text;
            string Password = pageData.getValue("password");
            string DepartmentID = this.hidDepartmentID.Text.ToString();
            string RoleID = pageData.getValue("roleID");
            string UserStatus = pageData.getValue("userStatus");
            // An empty validity date is passed as DateTime.MinValue; otherwise the text is
            // converted to a date.
            System.DateTime ValidityDate = pageData.getValue("ValidityDate") == "" ? System.DateTime.MinValue : COSystemLib.Base.PublicFuction.CNullToDate(pageData.getValue("ValidityDate"));
            long DirectSupervisor = COSystemLib.Base.PublicFuction.CNullToInt64(pageData.getValue("DirectSupervisorUserID"));
            string UnderLings = pageData.getValue("underlings");
            // The operator id from the session, recorded with the update, not the employee being
            // edited.
            long UserID = COSystemLib.Base.PublicFuction.CNullToInt64(Session["userID"]);
            string IpAddress = Request.UserHostAddress;

            string AccountForThirdSystem = pageData.getValue("AccountForThirdSystem");

            // When operators edit their own account, the session copy of SpecialFunction is
            // refreshed so it matches at once.
            if (SYSUsers.UserID.ToString().Equals(this.ViewState["userID"].ToString()))//如果是自己修改自己锁定的情况
                Session["SpecialFunction"] = SpecialFunction;

            System.Collections.Hashtable htPowerArea = new System.Collections.Hashtable();
            // The IsPowerArea parameter is added only in the restricted view; otherwise the table
            // is passed empty.
            if (IsPowerArea)
                htPowerArea.Add("@IsPowerArea", 1);
            // First write of the user: login, department, role, status, supervisor, department
            // scopes, class and SpecialFunction; its ReturnCode decides whether the log entry is
            // written.
            ReturnCode rt = sysUser.Update(userID, UserName, Account, AgentId, Password, DepartmentID, RoleID, UserStatus, ValidityDate, DirectSupervisor, UnderLings
                , departmentsID.Value, manageDepartmentsID.Value, DocDepartmentsID.Value, hidClassId.Value, SpecialFunction, IpAddress, UserID, htPowerArea);


            #region 更新OA
            // A change listener is created on sysUser before the second update call.
            ObteLixBPM.OUProviders.SystemUserChangeListener listener = new ObteLixBPM.OUProviders.SystemUserChangeListener(sysUser);
            // Second write of the user with name, ID number, underlings and third-party account,
            // located by the record id rather than userID.
            int rt1 = sysUser.update(pageData.getValue("account")
                , pageData.getValue("password")
                , pageData.getValue("userName")
                , pageData.getValue("postTitle")
                , this.hidDepartmentID.Text
                , pageData.getValue("userStatus")
                , pageData.getValue("ValidityDate")
                , pageData.getValue("underlings")
                , pageData.getValue("underlingName")
                , AccountForThirdSystem
                , this.ViewState["ID"].ToString()
            );
            #endregion
            // A transfer record is considered only when the department changed from the one
            // loaded.
            if (this.ViewState["departmentID"].ToString() != this.hidDepartmentID.Text.ToString())
            {
                #region 新增调动跟踪记录

                //如果员工有困难补助对象，而且为在职人员才新增调动跟踪记录
                if (this.ViewState["IsDifficulty"].ToString().Equals("1") || this.ViewState["IsDifficulty"].ToString().Equals("2"))
                {
                    string TraceModelID = "3";

                    //如果新建记录成功，调动部门后岗位类别，子部门被设为空
                    int sta = new HumanResourceLib.HumanInfo.ChangeDetail().add(TraceModelID, pageData.getValue("userName") + "变动"
                        , this.ViewState["userID"].ToString()
                        , this.ViewState["NowDepartmentID"].ToString(), this.ViewState["NowPost"].ToString(), this.ViewState["NowBusiness"].ToString(), this.ViewState["NowSalaryLevel"].ToString()
                        , this.hidDepartmentID.Text.ToString(), null, null, null
                        , "操作员管理中直接调动部门"
                        , pageData.getValue("userStatus"), null, System.DateTime.Now.ToString("yyyy-MM-dd")
                        , getSession("UserID").ToString());

                    // The log entry is written only when the change record was added; the new
                    // department name falls back to its id when the lookup finds nothing.
                    if (sta > 0)
                    {
                        SystemDepartment sysDepart = new SystemDepartment();
                        System.Data.DataTable dtDepartment = sysDepart.findDepName(this.hidDepartmentID.Text.ToString());//转调至的部门

                        string Msg = "员工" + pageData.getValue("userName") + "新增变动(操作员管理中直接调动部门),新部门:" + (dtDepartment.Rows.Count > 0 ? dtDepartment.Rows[0]["DepartmentName"].ToString() : this.hidDepartmentID.Text.ToString())
                            + ",变动日期:" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".";
                        new COSystemLib.Ado.SystemOperationLog().add(Msg, "1040051056", "UserID", COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["userID"].ToString()));
                    }
                }
                #endregion
            }

            // Business rights, power roles and post types are each written from the posted id
            // list, whatever the outcome of the earlier update.
            new SystemUserBusinessRight().Add(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["userID"].ToString()), this.hidManageBusinessID.Value);
            new SystemRoleUser().Add(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["userID"].ToString()), PowerRoleID.Value);
            new SystemUserPostType().Add(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["userID"].ToString()), this.hidPostType.Value);
            // A class is stored only when one is selected.
            if (!string.IsNullOrEmpty(hidClassId.Value))
            {
                bllClassUser.Insert(ViewState["userID"].ToString(), hidClassId.Value.ToString());
            }
            // Each field contributes ";label：由[old]改为[new]" only when it changed, so if just the
            // account moved from a1 to b2 the text holds that single entry before the time stamp.
            if (rt.Code > 0)//如果插入成功则写日志
            {
                string SourceUrl = "修改操作员：" + pageData.getValue("userName") + ";UserID="+COSystemLib.Base.PublicFuction.CNullToStr(userID)

                    + (dg.Rows[0]["UserName"].ToString() == pageData.getValue("userName") ? "" : ";操作员姓名：由[" + dg.Rows[0]["UserName"].ToString() + "]改为[" + pageData.getValue("userName") + "]")
                    + (dg.Rows[0]["account"].ToString() == Account ? "" : ";帐号：由[" + dg.Rows[0]["account"].ToString() + "]改为[" + Account + "]")
                    + (dg.Rows[0]["postTitle"].ToString() == pageData.getValue("postTitle") ? "" : ";身份证号：由[" + dg.Rows[0]["postTitle"].ToString() + "]改为[" + pageData.getValue("postTitle") + "]")
                    + (dg.Rows[0]["agentID"].ToString() == AgentId ? "" : ";坐席工号：由[" + dg.Rows[0]["agentID"].ToString() + "]改为[" + AgentId + "]")
                    + (dg.Rows[0]["accountForThirdSystem"].ToString() == AccountForThirdSystem ? "" : ";第三方系统帐号：由[" + dg.Rows[0]["accountForThirdSystem"].ToString() + "]改为[" + AccountForThirdSystem + "]")

                    + (dg.Rows[0]["password"].ToString() == Password ? "" : ";密码：修改过")
                    + (dg.Rows[0]["DepartmentID"].ToString() == DepartmentID ? "" : ";部门：由[" + dg.Rows[0]["DepartmentName"].ToString() + "]改为[" + txtDepartmentName.Text + "]")
                    + (this.hidRolesID.Value == RoleID ? "" : ";角色：由[" + this.hidRolesName.Value + "]改为[" + this.RolesName.Value + "]")
                    + (dg.Rows[0]["UserStatus"].ToString() == UserStatus ? "" : ";状态：由[" + (dg.Rows[0]["UserStatus"].ToString() == "1" ? "启用" : "禁用") + "]改为[" + (UserStatus == "1" ? "启用" : "禁用") + "]")
                    + (dg.Rows[0]["ValidityDate"].CDateToStr() == ValidityDate.CDateToStr() ? "" : ";有效期：由[" + dg.Rows[0]["ValidityDate"].CDateToStr() + "]改为[" + ValidityDate.CDateToStr() + "]")
                    + (this.hidDirectSupervisorUserID.Value == DirectSupervisorUserID.Value ? "" : ";直属领导：由[" + this.hidDirectSupervisorName.Value + "]改为[" + DirectSupervisorName.Text + "]")
                    + (dg.Rows[0]["UnderLings"].ToString() == this.toUserID.Value ? "" : ";我的下属：由[" + dg.Rows[0]["UnderLingName"].ToString() + "]改为[" + underling.Text + "]")
                    + (this.hiddepartmentsID.Value == departmentsID.Value ? "" : ";查看部门：由[" + this.hiddepartmentsName.Value + "]改为[" + departmentsName.Text + "]")
                    + (this.hidmanageDepartmentsID.Value == manageDepartmentsID.Value ? "" : ";管理部门：由[" + this.hidmanageDepartmentsName.Value + "]改为[" + manageDepartmentsName.Text + "]")
                    + (this.hidDocDepartmentsID.Value == DocDepartmentsID.Value ? "" : ";发文部门：由[" + this.hidDocDepartmentsName.Value + "]改为[" + DocDepartmentsName.Text + "]")
                    + (this.hidhidManageBusinessID.Value == this.hidManageBusinessID.Value ? "" : ";管理职位：由[" + this.hidtxtManageBusinessID.Value + "]改为[" + this.txtManageBusinessID.Value + "]")
                    + (this.hidPowerRoleID.Value == this.PowerRoleID.Value ? "" : ";管理角色：由[" + this.hidPowerRoleName.Value + "]改为[" + this.PowerRoleName.Value + "]")
                    + (this.hidSpecialFunctionID.Value == SpecialFunction ? "" : ";特殊权限控制：由[" + this.hidSpecialFunctionName.Value + "]改为[" + SpecialFunctionName + "]")
                    + ";操作时间：" + COSystemLib.Base.PublicFuction.CNullToStr(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString());
                // Logged under the operator from the session with the client address, then a
                // script alerts and reloads the page so the form shows the saved state.
                sol.add(getSession("userid").ToString(), SourceUrl, Request.UserHostAddress);
                COSystemLib.Base.PublicFunction.StrToScript("alert(\"修改成功！" + TrainTypeName
                    + "\"); window.location=window.location;");
            }

        }

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Returns to the user list filtered by the department loaded with this user.
            Response.Redirect("../../../SystemManager/system/UserQueryList.aspx?departmentid=" + this.ViewState["departmentID"].ToString());
        }
    }
}
