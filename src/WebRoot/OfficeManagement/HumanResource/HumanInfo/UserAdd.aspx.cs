/*
 * Second step of adding an employee. It loads a user record that already exists, named by the
 * userId query parameter. It fills the drop-downs and the read-only identity fields from that
 * record and proposes a work number. On Next it writes the employment details back to the same
 * record. Page_Load runs clearData only on first load; getData copies control values into
 * pageData, and save validates them before two su.upInfo calls. LoadBeginWorkDate and MonthFormat
 * answer an AjaxPro call from the client, deriving a date from a post's configured rules and an
 * entry date.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using System.Web.Services;
using AjaxPro;
using HumanResourceLib.Config;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// 员工资料维护－添加页面
    /// </summary>
    public class UserAdd : BasePage
    {
        //系统管理库的模块ID为10400510
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.WebControls.DropDownList departmentId;
        protected System.Web.UI.WebControls.CompareValidator checkDepartmentId;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.Label privadeCashLab;
        protected System.Web.UI.WebControls.TextBox privadeCash;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.Button btnNext;
        protected System.Web.UI.WebControls.Label workNoLab;
        protected System.Web.UI.WebControls.TextBox workNo;
        protected System.Web.UI.WebControls.Label departmentIdLab;
        protected System.Web.UI.WebControls.TextBox txtDepartmentName;
        /// <summary>
        /// Holds the chosen department's ID; getData reads departmentId from this box, not from the
        /// departmentId drop-down.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox hidDepartmentID;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.Label postLab;
        protected System.Web.UI.WebControls.DropDownList post;
        protected System.Web.UI.WebControls.CompareValidator checkPost;
        protected System.Web.UI.WebControls.Label businessLab;
        protected System.Web.UI.WebControls.DropDownList business;
        protected System.Web.UI.WebControls.CompareValidator checkBusiness;
        protected System.Web.UI.WebControls.Label isDifficultyLab;
        protected System.Web.UI.WebControls.DropDownList isDifficulty;
        protected System.Web.UI.WebControls.CompareValidator checkIsDifficulty;
        protected System.Web.UI.WebControls.Label workTypeLab;
        protected System.Web.UI.WebControls.DropDownList workType;
        protected System.Web.UI.WebControls.Label userTypeLab;
        protected System.Web.UI.WebControls.DropDownList userType;
        protected System.Web.UI.WebControls.Label sexLab;
        protected System.Web.UI.WebControls.DropDownList sex;
        protected System.Web.UI.WebControls.Label marriedLab;
        protected System.Web.UI.WebControls.DropDownList married;
        protected System.Web.UI.WebControls.Label eduLevelLab;
        protected System.Web.UI.WebControls.DropDownList eduLevel;
        protected System.Web.UI.WebControls.Label polityLab;
        protected System.Web.UI.WebControls.DropDownList polity;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList teachDutyClass;
        protected System.Web.UI.WebControls.Label residenceTypeLab;
        protected System.Web.UI.WebControls.DropDownList residenceType;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkresidenceType;
        protected System.Web.UI.WebControls.CompareValidator reqresidenceType;
        protected System.Web.UI.WebControls.DropDownList AreaType;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkAreaType;
        protected System.Web.UI.WebControls.CompareValidator reqAreaType;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.RequiredFieldValidator checkUserName;
        protected System.Web.UI.WebControls.TextBox postTitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator checkPostTitle;
        protected System.Web.UI.WebControls.Label asdf;
        protected System.Web.UI.WebControls.TextBox birthday;
        protected System.Web.UI.WebControls.DropDownList salaryAccountSet;
        protected System.Web.UI.WebControls.CompareValidator checksalaryAccountSet;
        protected System.Web.UI.WebControls.DropDownList salaryLevel;
        protected System.Web.UI.WebControls.TextBox salaryLevelDate;
        protected System.Web.UI.WebControls.TextBox workDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator checkWorkDate;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator1;
        protected System.Web.UI.WebControls.TextBox beginWorkDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.TextBox BackupDate;
        protected System.Web.UI.WebControls.TextBox homePlace;
        protected System.Web.UI.WebControls.TextBox speciality;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkspeciality;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqspeciality;
        protected System.Web.UI.WebControls.TextBox school;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkschool;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqschool;
        protected System.Web.UI.WebControls.TextBox OfficePhone;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkOfficePhone;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqOfficePhone;
        protected System.Web.UI.WebControls.TextBox mobilePhone;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkmobilePhone;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqmobilePhone;
        protected System.Web.UI.WebControls.TextBox mobileCutty;
        protected System.Web.UI.HtmlControls.HtmlGenericControl chkmobileCutty;
        protected System.Web.UI.WebControls.RequiredFieldValidator reqmobileCutty;
        protected void Page_Load(object sender, EventArgs e)
        {
            //注册ajax
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            // Exposes this page's AjaxMethod members, such as LoadBeginWorkDate, to client script;
            // the other two lines do the same for the department tree and month-closing types.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserAdd));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
            if (!IsPostBack)
            {
                // The page expects a userId query parameter naming the record to complete; keeping
                // it in ViewState lets the postback that runs save reuse it.
                ViewState["userID"] = Request.QueryString["userId"].ToString();
                //初始化下拉列表框
                clearData();
                Authorization auth = new Authorization("10400510");
                // Without the add right for this module both submit buttons are hidden; save
                // checks the right again on its own.
                if (!auth.Add)
                {
                    btnAdd.Visible = false;
                    btnNext.Visible = false;
                }
            }
        }

        /// <summary>
        /// 绑定指定数据到下拉列表，并且根据session选择项目
        /// </summary>
        protected override void clearData()
        {
            // Loads the user record into su; every su.fieldByName call below reads from this
            // record.
            int rc = su.findByUser(ViewState["userID"].ToString());//查询员工信息
            new BindData("6", sex);//性别
            new BindData("16", polity);//政治面貌
            new BindData("7", married);//婚姻状况
            new BindData("5", eduLevel);//文化程度
            new BindData("10400504", residenceType);//居住类型
            new BindData("27", salaryLevel, 1, "");//薪资级别
            new BindData("30", post);//岗位
            new BindData("31", isDifficulty, 1, "-1");//是非困难（1困难 2非困难）
            // The four-argument form also passes a value, taken from the loaded record for
            // business, workType, userType and AreaType.
            new BindData("10400501", business, 1, su.fieldByName("Business").ToString());//员工分类
            new BindData("17", teachDutyClass, 1, "");//职称
            new BindData("28", workType, 1, su.fieldByName("workType").ToString());//用工性质
            new BindData("10405009", userType, 1, su.fieldByName("userType").ToString());//工种
            new BindData("10402006", AreaType, 1, su.fieldByName("AreaType").ToString());//所属地
            speciality.Text = "";//专长
            homePlace.Text = su.fieldByName("homePlace").ToString();//家庭住址
            mobilePhone.Text = su.fieldByName("mobilePhone").ToString();//移动电话
            school.Text = su.fieldByName("school").ToString();	//毕业学校
            beginWorkDate.Text = "";//参加工作日期
            // GetRoleCode returns a number as '&'-separated parts, at least three since three are
            // split out below. The box shows them joined, so parts P, S and N display as PSN,
            // while ViewState keeps the raw form for ConfirmRoleCode.
            ViewState["WorkNo"] = PublicFuction.GetRoleCode("10400501");//工号
            workNo.Text = ViewState["WorkNo"].ToString().Replace("&", "");
            //由于工号可以修改，因此判断是否存在重复
            while (su.IsWorkNo(workNo.Text))
            {
                // While the displayed number already belongs to an employee, the current parts are
                // passed to ConfirmRoleCode and a new number is fetched; the loop ends only when
                // IsWorkNo returns false.
                PublicFuction.ConfirmRoleCode("10400501", ViewState["WorkNo"].ToString().Split('&')[0], ViewState["WorkNo"].ToString().Split('&')[1], ViewState["WorkNo"].ToString().Split('&')[2]);
                ViewState["WorkNo"] = PublicFuction.GetRoleCode("10400501");
                workNo.Text = ViewState["WorkNo"].ToString().Replace("&", "");
            }
            workNo.Text = ViewState["WorkNo"].ToString().Replace("&", "");
            workDate.Text = "";//入职日期
            salaryLevelDate.Text = "";
            // Name, birthday, postTitle and sex come from the loaded record and are locked; save
            // does not pass any of them to upInfo. The birthday goes through CNullToDate before
            // being formatted as yyyy-MM-dd.
            userName.Text = su.fieldByName("UserName").ToString();
            userName.ReadOnly = true;
            birthday.Text = PublicFuction.CNullToDate(su.fieldByName("birthday").ToString()).ToString("yyyy-MM-dd");//出生年月
            birthday.ReadOnly = true;
            postTitle.Text = su.fieldByName("postTitle").ToString();
            postTitle.ReadOnly = true;
            sex.SelectedValue = su.fieldByName("sex").ToString();
            sex.Enabled = false;
            DataTable dt = new DataTable();
            // Lists every salary account set; an empty result leaves the list unbound, but the
            // placeholder below is still added.
            COSystemLib.DataSource.Query("select ID,accountName,AccountFlag from hr_salaryAccountSet", null, dt);
            if (dt.Rows != null && dt.Rows.Count > 0)
            {
                salaryAccountSet.DataSource = dt;
                salaryAccountSet.DataValueField = "ID";
                salaryAccountSet.DataTextField = "accountName";
                salaryAccountSet.DataBind();
            }
            
            // The placeholder with value 0 is appended after the bound rows and selected, so it
            // stays the choice when no account is flagged.
            ListItem li = new ListItem("---请选择---", "0");
            salaryAccountSet.Items.Add(li);
            li.Selected = true;

            DataRow[] drs = dt.Select(" AccountFlag=1 ");
            if (drs.Length > 0)
            {
                // When a row has AccountFlag=1, the first such row becomes the selection.
                // ClearSelection comes first because a DropDownList throws when more than one item
                // is marked Selected, and the placeholder already is.
                salaryAccountSet.ClearSelection();
                li = salaryAccountSet.Items.FindByValue(drs[0]["ID"].ToString());
                li.Selected = true;
            }
            //显示必填信息的验证
            DataTable dt_paramvalue = new SystemParamValue().queryParam(10400510);
            this.chkspeciality.Visible = dt_paramvalue.Select("ParamValueID=1 And ParamValue='1'").Length > 0;
            this.chkschool.Visible = dt_paramvalue.Select("ParamValueID=2 And ParamValue='1'").Length > 0;
            this.chkOfficePhone.Visible = dt_paramvalue.Select("ParamValueID=3 And ParamValue='1'").Length > 0;
            this.chkmobilePhone.Visible = dt_paramvalue.Select("ParamValueID=4 And ParamValue='1'").Length > 0;
            this.chkmobileCutty.Visible = dt_paramvalue.Select("ParamValueID=5 And ParamValue='1'").Length > 0;
            this.chkresidenceType.Visible = dt_paramvalue.Select("ParamValueID=9 And ParamValue='1'").Length > 0;
            this.chkAreaType.Visible = dt_paramvalue.Select("ParamValueID=10 And ParamValue='1'").Length > 0;
        }

        /// <summary>
        /// 得到页面数据
        /// </summary>
        protected override void getData()
        {
            // Fills pageData under the keys save reads back with getValue. Drop-down values are
            // read through SelectedItem, so each list must have an item selected when this runs.
            pageData.add("departmentId", hidDepartmentID.Text);
            pageData.add("polity", polity.SelectedItem.Value);
            pageData.add("married", married.SelectedItem.Value);
            pageData.add("eduLevel", eduLevel.SelectedItem.Value);
            pageData.add("residenceType", residenceType.SelectedItem.Value);
            pageData.add("salaryLevel", salaryLevel.SelectedItem.Value);
            pageData.add("post", post.SelectedItem.Value);
            pageData.add("isDifficulty", isDifficulty.SelectedItem.Value);
            pageData.add("business", business.SelectedItem.Value);
            pageData.add("teachDutyClass", teachDutyClass.SelectedItem.Value);
            pageData.add("mobilePhone", mobilePhone.Text); //移动电话
            pageData.add("postTitle", postTitle.Text);
            pageData.add("speciality", speciality.Text); //专长
            pageData.add("homePlace", homePlace.Text);//家庭住址
            pageData.add("workType", workType.SelectedItem.Value); //用工性质
            pageData.add("userType", userType.SelectedItem.Value); //工种
            pageData.add("school", school.Text); //毕业学校
            pageData.add("beginWorkDate", beginWorkDate.Text);//参加工作日期
            pageData.add("workDate", workDate.Text);//入职日期
            pageData.add("salaryLevelDate", salaryLevelDate.Text);//薪资级别调整时间
            pageData.add("birthday", birthday.Text);
            pageData.add("workNo", workNo.Text); //工号
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private Int64 save()
        {
            // Returns -1 after showing a message whenever a check fails; otherwise returns the
            // first upInfo result, which btnNext_Click treats as success only when greater than 0.
            Int64 rc = 0;
            // The add right is checked again here, whatever Page_Load did with the buttons.
            if (!new Authorization("10400510").Add)
            {
                PublicFuction.PopMsg("您没有添加权限！");
                return -1;
            }
            getData();
            if (userName.Text.IndexOf("%") > 0 || userName.Text.IndexOf("'") > 0)
            {
                PublicFuction.PopMsg("员工姓名中不能包含特殊字符！");
                return -1;
            }
            // A salary level of "0" counts as none chosen. Level and level date must be given
            // together, so a date without a level, or a level without a date, is refused.
            if (pageData.getValue("salaryLevel").Equals("0") && !pageData.getValue("salaryLevelDate").Equals(""))
            {
                PublicFuction.PopMsg("填写了定级时间,薪资级别不能为空！");
                return -1;
            }
            else if (!pageData.getValue("salaryLevel").Equals("0") && pageData.getValue("salaryLevelDate").Equals(""))
            {
                PublicFuction.PopMsg("选择了薪资级别，则定级日期不能为空！");
                return -1;
            }
            //定级日期不能小于入职日期
            if (!pageData.getValue("salaryLevelDate").Equals(""))
            {
                // Both strings go through CStrToDate, and the level date may not be before the
                // entry date. For example, an entry on the 10th with a level date on the 5th of
                // the same month is refused.
                if (PublicFuction.CStrToDate(pageData.getValue("salaryLevelDate")) < PublicFuction.CStrToDate(pageData.getValue("workDate")))
                {
                    PublicFuction.PopMsg("定级日期不能小于入职日期！");
                    return -1;
                }
            }
            // If the proposed number was left unchanged, its stored parts go to ConfirmRoleCode
            // and its return value becomes the saved number; an edited number is kept as typed.
            // The duplicate check below runs on the final text either way.
            if (workNo.Text == ViewState["WorkNo"].ToString().Replace("&", ""))//系统分配的工号
                workNo.Text = PublicFuction.ConfirmRoleCode("10400501", ViewState["WorkNo"].ToString().Split('&')[0], ViewState["WorkNo"].ToString().Split('&')[1], ViewState["WorkNo"].ToString().Split('&')[2]);
            if (su.IsWorkNo(workNo.Text))
            {
                PublicFuction.PopMsg("存在相同的员工编号，请重新输入！");
                return -1;
            }
            // Positional update of the user named by the ViewState userID; only the fields this
            // page collects are passed, and the rest are null.
            rc = su.upInfo(null, null, pageData.getValue("mobilePhone"), null, null, null, null,
                   null, null, null, pageData.getValue("married"), null,
                   pageData.getValue("homePlace"), pageData.getValue("polity"),
                   null, null, pageData.getValue("eduLevel"), "-1",
                   pageData.getValue("beginWorkDate"), pageData.getValue("workDate"), pageData.getValue("departmentId"),
                   pageData.getValue("post"), pageData.getValue("postTitle"), pageData.getValue("teachDutyClass"),
                   workNo.Text,
                   null, pageData.getValue("salaryLevel"),
                   null, pageData.getValue("workType"),
                   null, null, null, pageData.getValue("business"), pageData.getValue("salaryLevelDate"),
                   null, null, null,
                   null, null, pageData.getValue("residenceType"),
                   null, null, null, pageData.getValue("speciality"), null, null, null, pageData.getValue("userType"), null,
                   null, null, null, null, pageData.getValue("school"), null,
                   null, null, null, PublicFuction.CStrToInt64(ViewState["userID"].ToString()));
            // A column-keyed upInfo overload writes the remaining fields for the same userID. It
            // runs even when the first update returned a negative value, and only mobileCutty goes
            // through CStrToSqlStr.
            Hashtable _htColumns = new Hashtable();
            _htColumns.Add("MobileCutty", PublicFuction.CStrToSqlStr(mobileCutty.Text));
            _htColumns.Add("SalaryAccountSet", salaryAccountSet.SelectedValue);
            _htColumns.Add("OfficePhone", OfficePhone.Text);
            _htColumns.Add("BackupDate", BackupDate.Text);
            _htColumns.Add("AreaType", AreaType.SelectedValue);
            su.upInfo(_htColumns, ViewState["userID"].ToString());
            //记录操作日志
            if (rc >= 0)
            {
                // The operation log entry is written only when the first update returned 0 or
                // more. It records the session user and the client address.
                sol.add(getSession("userid").ToString(), "增加员工信息："
                    + pageData.getValue("userName") + "于"
                    + pageData.getValue("workDate") + "入职于"
                    + pageData.getValue("departmentId") + "部门"
                    + pageData.getValue("post") + "岗位"
                    + "|操作时间：" + PublicFuction.CNullToStr(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()), Request.UserHostAddress);
            }

            return rc;
        }

        /// <summary>
        /// 根据岗位ID和入职日期，计算根据入转调升的起始日期
        /// </summary>
        /// <param name="PostID">岗位ID</param>
        /// <param name="WorkDate">入职日期</param>
        /// <returns>起始日期 yyyy-MM-dd</returns>
        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string LoadBeginWorkDate(int PostID, string WorkDate)
        {
            // Any exception, including the one raised when the post has no setting row, reaches
            // the catch and gives the same default as an empty ID.
            try
            {
                string strSql = " And A.ParamValueID=" + PostID.ToString() + " ";
                HumanResourceLib.Config.PostPositiveStaffSet setting = new HumanResourceLib.Config.PostPositiveStaffSet();
                DataTable dt = setting.queryAll(strSql);

                // Only the first returned setting row is used.
                if (!dt.Rows[0]["ID"].ToString().Equals(""))
                {
                    DateTime tiaoGaiDate = PublicFuction.CStrToDate(WorkDate);
                    // JZ starts at PositiveValue; when IsIF is 1, an entry day after IFDay adds
                    // one more unit. For example, PositiveValue 2, IFDay 15 and an entry on the
                    // 20th give JZ 3.
                    int JZ = PublicFuction.CNullToInt(dt.Rows[0]["PositiveValue"]);
                    if (dt.Rows[0]["IsIF"].ToString().Trim().Equals("1"))
                    {
                        if (tiaoGaiDate.Day > PublicFuction.CNullToInt(dt.Rows[0]["IFDay"]))//判断是否大于指定的天数
                        {
                            JZ = JZ + 1;
                        }
                    }
                    // TypeID 1 adds JZ days and returns that date as is. TypeID 3 and every other
                    // value add JZ months and then pass through MonthFormat.
                    switch (dt.Rows[0]["TypeID"].ToString())
                    {
                        case "1":
                            //日
                            tiaoGaiDate = tiaoGaiDate.AddDays(JZ);
                            break;
                        case "3":
                            tiaoGaiDate = tiaoGaiDate.AddMonths(JZ);
                            tiaoGaiDate = MonthFormat(tiaoGaiDate, dt);
                            break;
                        default:
                            //月
                            tiaoGaiDate = tiaoGaiDate.AddMonths(JZ);
                            tiaoGaiDate = MonthFormat(tiaoGaiDate, dt);
                            break;
                    }
                    return tiaoGaiDate.ToString("yyyy-MM-dd");
                }
                else
                {
                    //默认加3个月
                    DateTime tiaoGaiDate = PublicFuction.CStrToDate(WorkDate);
                    // The default is three months later, plus one more month if that lands after
                    // the 15th, then the first of that month. An entry on the 20th gives the 1st
                    // of the fourth month after; an entry on the 10th gives the 1st of the third
                    // month after.
                    tiaoGaiDate = tiaoGaiDate.AddMonths(3);
                    tiaoGaiDate = tiaoGaiDate.Day > 15 ? tiaoGaiDate.AddMonths(1) : tiaoGaiDate;//若日期大于15号  自动加一个月
                    return tiaoGaiDate.ToString("yyyy-MM-01");
                }
            }
            catch
            {
                //默认加3个月
                DateTime tiaoGaiDate = PublicFuction.CStrToDate(WorkDate);
                tiaoGaiDate = tiaoGaiDate.AddMonths(3);
                tiaoGaiDate = tiaoGaiDate.Day > 15 ? tiaoGaiDate.AddMonths(1) : tiaoGaiDate;//若日期大于15号  自动加一个月
                return tiaoGaiDate.ToString("yyyy-MM-01");
            }
        }

        /// <summary>
        /// 转正日期格式化
        /// </summary>
        /// <param name="d">当前日期</param>
        /// <param name="dt">格式化参数</param>
        DateTime MonthFormat(DateTime d, DataTable dt)
        {
            // This applies only when IsDaySet is 1; otherwise the date is returned unchanged.
            // OfDay 0 moves to the first of the month, 99 to the last day (first of next month
            // minus one day), and any other value adds that many days to the first, so OfDay 10
            // gives the 11th.
            if (dt.Rows[0]["IsDaySet"].ToString().Trim().Equals("1"))
            {
                switch (dt.Rows[0]["OfDay"].ToString().Trim())
                {
                    case "0":
                        return PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                    case "99":
                        DateTime da = PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                        da = da.AddMonths(1);
                        return da.AddDays(-1);
                    default:
                        DateTime day = PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                        return day.AddDays(PublicFuction.CNullToInt(dt.Rows[0]["OfDay"]));

                }
            }
            else
            {
                return d;
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
        #endregion

        /// <summary>
        /// Goes on to PersonalInfoAdd.aspx for the same userID only when save returns a positive
        /// value; otherwise the page stays with the message save showed.
        /// </summary>
        protected void btnNext_Click(object sender, EventArgs e)
        {
             Int64 UserID = save();
            if (UserID > 0)
            {
                Response.Redirect("PersonalInfoAdd.aspx?userId="+ViewState["userID"].ToString());
            }
        }

        /// <summary>
        /// su is shared by clearData, which loads the record, and save, which checks work numbers
        /// and updates the record; sol writes the operation log.
        /// </summary>
        SystemOperationLog sol = new SystemOperationLog();
        SystemUsers su = new SystemUsers();
        HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
        HumanResourceLib.HumanInfo.FixSalary fs = new HumanResourceLib.HumanInfo.FixSalary();
    }
}
