/*
 * Loads one employee record into an edit form and serves the form's AJAX calls. On the first
 * request Page_Load stores the UserID from the query string in ViewState, and setData then reads
 * that record through the shared `su` object to fill lists, dates, the work number, the photo link
 * and field locks. Later client calls reach the AjaxPro methods: duplicate checks, work-number and
 * record-code generation, bank-account changes with their history, other departments, and date
 * suggestions built from contracts and parameters. Most methods return strings made of a status
 * code, a `§` separator and a payload, escaped for script.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.JScript;
using AjaxPro;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// UserBasicInfoEdit 的摘要说明。
    /// </summary>
    public class UserBasicInfoEdit : BasePage
    {
        /// <summary>
        /// Each protected field is bound by ID to a server control in the page markup, so renaming
        /// a field or a control without the other leaves the field null at runtime.
        /// </summary>
        protected Label fastnessPhoneLab;
        protected TextBox homePhone;
        protected TextBox Textbox1;
        protected CompareValidator Comparevalidator1;
        protected HtmlGenericControl PageT;
        protected HtmlInputButton btnNext;
        protected HtmlSelect NewBankType;
        protected HtmlInputText NewBankCode;
        protected HtmlInputText ChangeDate;
        protected HtmlForm myForm;
        protected TextBox certificateName;
        protected Label WorkNo;
        protected HiddenField hidWorkNo;
        protected HiddenField IsManual;
        protected HiddenField IsManualWorkNo;
        protected HtmlInputText RecordCode;
        protected Label GetRecordCodeLbl;
        protected HiddenField HidCode;
        protected TextBox userName;
        protected RequiredFieldValidator checkUserName;
        protected Label postTitleLab;
        protected TextBox postTitle;
        protected RequiredFieldValidator checkPostTitle;
        protected Label asdf;
        protected Label birthdayLab;
        protected TextBox birthday;
        protected Label Label1;
        protected Label lblAge;
        protected Label sexLab;
        protected DropDownList sex;
        protected Label departmentIdLab;
        protected HtmlInputText txtDepartmentName;
        protected HtmlInputText departmentId;
        protected HtmlImage cDepartmentID;
        protected HtmlImage ImgOtherdepgrid;
        protected Label postLab;
        protected DropDownList post;
        protected CompareValidator checkPost;
        protected Label postTypeLab;
        protected DropDownList postType;
        protected HtmlGenericControl chkpostType;
        protected CompareValidator ComparepostType;
        protected Label Label2;
        protected DropDownList probationPost;
        protected Label businessLab;
        protected DropDownList business;
        protected CompareValidator checkBusiness;
        protected Label teachDutyClassLab;
        protected DropDownList teachDutyClass;
        protected Label workTypeLab;
        protected DropDownList workType;
        protected HtmlGenericControl chkworkType;
        protected CompareValidator CompareworkType;
        protected Label userTypeLab;
        protected DropDownList userType;
        protected HtmlGenericControl chkuserType;
        protected CompareValidator CompareuserType;
        protected Label isDifficultyLab;
        protected DropDownList isDifficulty;
        protected CompareValidator checkIsDifficulty;
        protected Label residenceTypeLab;
        protected DropDownList residenceType;
        protected HtmlGenericControl chkresidenceType;
        protected CompareValidator reqresidenceType;
        protected DropDownList bankType;
        protected HtmlGenericControl chkbankType;
        protected CompareValidator ComparebankType;
        protected HtmlGenericControl BankLock;
        protected TextBox bankCode;
        protected HtmlGenericControl chkbankCode;
        protected CompareValidator reqbankCode;
        protected Label publicCatshLab;
        protected TextBox publicCatsh;
        protected HtmlTableCell TdShow;
        protected DropDownList salaryAccountSet;
        protected DropDownList salaryLevel;
        protected HtmlGenericControl chksalaryLevel;
        protected CompareValidator ComparesalaryLevel;
        protected TextBox fixSalaryDate;
        protected HtmlGenericControl chkfixSalaryDate;
        protected CompareValidator ComparefixSalaryDate;
        protected TextBox workDate;
        protected RequiredFieldValidator checkWorkDate;
        protected TextBox beginWorkDate;
        protected HtmlGenericControl chkbeginWorkDate;
        protected CompareValidator ComparebeginWorkDate;
        protected HtmlInputText BusinessDate;
        protected TextBox Children;
        protected HtmlInputText SalaryEndDate;
        protected TextBox BackupDate;
        protected DropDownList workCompany;
        protected TextBox OrderID;
        protected TextBox fixedPers;
        protected CheckBoxList IsContract;
        protected CheckBoxList assuranceInfo;
        protected TextBox remark;
        protected ValidationSummary ValidationSummary2;

        /// <summary>
        /// Shared between setData, which loads the current employee into it through findByUser, and
        /// the work-number methods CheckWorkNo and GetWorkNo, which only use its lookup calls.
        /// </summary>
        COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();
        /// <summary>
        /// Menu key passed to Authorization, both for the page's edit right and inside
        /// BankChangeDetail.
        /// </summary>
        private string MenuID = "10400510";
        /// <summary>
        /// Page key for the per-field role rights that decide whether the salary-level texts are
        /// masked.
        /// </summary>
        private string PageID = "10400510_01";
        /// <summary>
        /// Set to a fixed label in setData when the employee has a change record of type 5. It
        /// stays empty otherwise.
        /// </summary>
        public string IsReJoin = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registering these types lets client script call their AjaxMethod members, including
            // the ones on this page. It runs on postbacks too, so the proxies are present on every
            // render.
            Utility.RegisterTypeForAjax(typeof(UserBasicInfoEdit));
            Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserList));
            Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.HumanInfo.UserInfo));
            Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
            if (!IsPostBack)
            {
                // The UserID query value must be present: a missing value makes ToString throw. It
                // must also be stored before setData runs, because setData and the photo link read
                // it back from ViewState.
                this.ViewState["userID"] = Request["UserID"].ToString();

                setData();

                //手动编辑档案编号部分显示
                COSystemLib.Ado.SystemParamValue param = new COSystemLib.Ado.SystemParamValue();
                // When parameter 10400530 returns "1" the record-code label and hidden field are
                // shown. The same test in isreadonly and GetRecordCode lets client script reach
                // the same decision.
                if (param.getParamValue("10400530", "1") == "1")
                {
                    GetRecordCodeLbl.Visible = true;
                    HidCode.Visible = true;
                }
                else
                {
                    GetRecordCodeLbl.Visible = false;
                    HidCode.Visible = false;
                }

                // Runs only on the first request, after setData, so the bank-change dialog's list
                // and default date are not reset on postbacks.
                FormInit();
            }
            //查看时不能编辑

            if (Request["View"] != null)
            {
            }
            else
            {
                //判断编辑权限
                COSystemLib.Base.Authorization QXpd = new COSystemLib.Base.Authorization(MenuID);
                // Only the "1"/"0" flag for the menu's Modify right goes into ViewState. With a
                // View parameter present the flag is never written.
                ViewState["EditRighter"] = QXpd.Modify ? "1" : "0";
            }
        }

        /// <summary>
        /// Prepares the separate bank-change inputs. NewBankType uses the same list source "29" as
        /// bankType in setData.
        /// </summary>
        private void FormInit()
        {
            //人力资源类别
            COSystemLib.BindData BankTypeData = new COSystemLib.BindData("29", NewBankType, 1, "");
            // Defaults the change date to today as year-month-day, the same format the other date
            // fields use.
            ChangeDate.Value = DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 为控件设置内容
        /// </summary>
        protected override void setData()
        {
            // Add mode only when the Action parameter is exactly "Add". Any other value, or none,
            // is treated as editing an existing record.
            bool isInsert = Request["Action"] != null && Request["Action"].ToString().Equals("Add");	//是否是新增员工
            PageT.Visible = isInsert;
            // Every later fieldByName call reads from the record loaded here, so this must come
            // first.
            su.findByUser(ViewState["userID"].ToString());                      //根据当前点击的人员信息，填充明细数据
            // A department ID of "" or "0" means none is assigned, and both department inputs are
            // then left blank.
            if (!su.fieldByName("DepartmentId").ToString().Equals("") && !su.fieldByName("DepartmentId").ToString().Equals("0"))
            {
                DataTable departmentInfo = new COSystemLib.Ado.SystemDepartment().findDepName(su.fieldByName("DepartmentId").ToString());
                // Shows the department's full ancestor path, or an empty name when the lookup
                // returns no rows.
                txtDepartmentName.Value = departmentInfo.Rows.Count > 0 ? departmentInfo.Rows[0]["AncestorName"].ToString() : "";
                departmentId.Value = su.fieldByName("DepartmentId").ToString();
            }

            // Each BindData call fills a list from the numbered source and preselects the
            // employee's stored value. The fourth argument is that stored value.
            COSystemLib.BindData sexData = new COSystemLib.BindData("6", sex, 1, su.fieldByName("Sex").ToString());	//性别
            COSystemLib.BindData JuzlxData = new COSystemLib.BindData("10400504", residenceType, 1, su.fieldByName("residenceType").ToString());	//居住地类型
            COSystemLib.BindData PostTypeData = new COSystemLib.BindData("10400532", postType, 1, su.fieldByName("postType").ToString());	//职务类别（注册类型）
            COSystemLib.BindData ProbationPostData = new COSystemLib.BindData("10400533", probationPost, 1, su.fieldByName("probationPost").ToString());	//是否见习上岗
            COSystemLib.BindData bankTypeData = new COSystemLib.BindData("29", bankType, 1, su.fieldByName("BankType").ToString());	//人力资源类别
            COSystemLib.BindData assuranceInfoData = new COSystemLib.BindData("10400503", assuranceInfo, 1, su.fieldByName("AssuranceInfo").ToString());	//保险类型

            postTitle.Text = su.fieldByName("postTitle").ToString();
            RecordCode.Value = su.fieldByName("RecordCode").ToString();//档案编号
            // Blank birthdays stay empty instead of being turned into a default date. The age
            // calculation further down relies on this text being empty when there is no birthday.
            if (!COSystemLib.Base.PublicFuction.CNullToStr(su.fieldByName("birthday")).Equals(""))
            {
                birthday.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("birthday"), "yyyy-MM-dd");
            }
            else
            {
                birthday.Text = "";
            }
            COSystemLib.BindData TeachDutyClassData = new COSystemLib.BindData("17", teachDutyClass, 1, su.fieldByName("TeachDutyClass").ToString());	//教学班级
            COSystemLib.BindData SalaryLevelData = new COSystemLib.BindData("27", salaryLevel, 1, su.fieldByName("SalaryLevel").ToString());	//薪资等级

            //分权控制
            if (!isInsert)
            {
                //分权控制为【薪资等级】字段增加查看权限控制
                COSystemLib.Base.SystemPageControlRoleRights roleRights = new COSystemLib.Base.SystemPageControlRoleRights(PageID, "薪资等级");
                // Without read rights only the visible texts become "***". The item values are
                // kept, so the stored level stays selected and posts back unchanged. Add mode
                // never masks.
                if (!roleRights.Read)
                {
                    //遍历所有薪资等级为“***”
                    for (int i = 0; i < salaryLevel.Items.Count; i++)
                    {
                        salaryLevel.Items[i].Text = "***";
                    }
                }
            }

            COSystemLib.BindData PostData = new COSystemLib.BindData("30", post, 1, su.fieldByName("Post").ToString());	//职务（人员状态）
            COSystemLib.BindData IsDifficultyData = new COSystemLib.BindData("31", isDifficulty, 1, su.fieldByName("IsDifficulty").ToString());	//人员状态（在职人员 离退人员）
            COSystemLib.BindData BusinessData = new COSystemLib.BindData("10400501", business, 1, su.fieldByName("Business").ToString());	//行政职务
            COSystemLib.BindData WorkTypeData = new COSystemLib.BindData("28", workType, 1, su.fieldByName("WorkType").ToString());	//工种
            COSystemLib.BindData UserTypeData = new COSystemLib.BindData("10405009", userType, 1, su.fieldByName("UserType").ToString());	//员工类别
            // Same empty-or-formatted handling as birthday, so a missing date never shows as a
            // default.
            if (!COSystemLib.Base.PublicFuction.CNullToStr(su.fieldByName("BeginWorkDate")).Equals(""))
            {
                beginWorkDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("BeginWorkDate"), "yyyy-MM-dd");
            }
            else
            {
                beginWorkDate.Text = "";
            }
            if (!COSystemLib.Base.PublicFuction.CNullToStr(su.fieldByName("Children")).Equals(""))
            {
                // Children is filled through the date formatter, so it shows as a year-month-day
                // value.
                Children.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("Children"), "yyyy-MM-dd");
            }
            else
            {
                Children.Text = "";
            }

            //花名册编号
            if (string.IsNullOrEmpty(su.fieldByName("CertificateName").ToString()))
            {
                if (isInsert)
                {
                    string strRoleCodeFormat = COSystemLib.Base.PublicFuction.GetRoleCode("10400501");
                    // GetRoleCode returns a format whose parts are separated by '&'. Dropping the
                    // separators gives the candidate work number.
                    string strRoleCode = strRoleCodeFormat.Replace("&", "");

                    //验证是否存在工号，否则：系统再次自动提供新的工号直到不重复
                    while (su.IsWorkNo(strRoleCode))
                    {
                        // The format must split into at least three parts, because three of them
                        // are passed back to ConfirmRoleCode.
                        string[] iMaskDayCount = strRoleCodeFormat.Split('&');  //获得日期位数
                        // The loop ends only when GetRoleCode returns a code that IsWorkNo no
                        // longer reports. Each pass confirms the current parts before asking for
                        // the next code.
                        COSystemLib.Base.PublicFuction.ConfirmRoleCode("10400501", iMaskDayCount[0], iMaskDayCount[1], iMaskDayCount[2]);

                        strRoleCodeFormat = COSystemLib.Base.PublicFuction.GetRoleCode("10400501");
                        strRoleCode = strRoleCodeFormat.Replace("&", "");
                    }

                    certificateName.Text = strRoleCode;
                    // The hidden copy carries the generated or stored number alongside the visible
                    // text box.
                    hidWorkNo.Value = strRoleCode;
                }
            }
            else
            {
                certificateName.Text = su.fieldByName("CertificateName").ToString();
                hidWorkNo.Value = su.fieldByName("CertificateName").ToString();
            }

            // These dates are formatted directly without the empty check used above.
            BusinessDate.Value = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("BusinessDate"), "yyyy-MM-dd");
            userName.Text = su.fieldByName("UserName").ToString();
            workDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("workDate"), "yyyy-MM-dd");
            bankCode.Text = su.fieldByName("BankCode").ToString();
            fixedPers.Text = su.fieldByName("FixedPers").ToString();
            OrderID.Text = su.fieldByName("OrderID").ToString();
            publicCatsh.Text = su.fieldByName("publicCatsh").ToString();
            homePhone.Text = su.fieldByName("HomePhone").ToString();

            fixSalaryDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("fixSalaryDate"), "yyyy-MM-dd");
            BackupDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(su.fieldByName("BackupDate"), "yyyy-MM-dd");
            remark.Text = su.fieldByName("remark").ToString();
            // Only the first checkbox in IsContract is driven, and it is ticked only when the
            // stored flag is exactly "1".
            IsContract.Items[0].Selected = su.fieldByName("IsContract").ToString().Equals("1") ? true : false;	//是否办理合同
            if (!birthday.Text.Equals(""))	//计算年龄
            {
                // Age is the current year minus the birth year, with no month or day adjustment.
                // Someone born late in one year therefore shows 1 early in the next year.
                lblAge.Text = COSystemLib.Base.PublicFuction.CNullToStr(System.DateTime.Now.Year - COSystemLib.Base.PublicFuction.CNullToDate(birthday.Text).Year);
            }

            //如果参数设置【工作日期】不允许修改，但权限为：允许修改。也允许编辑。
            if (!isInsert)
            {
                // The name and post-title boxes are locked only for an existing employee when
                // parameter 10400522 is "0" and special function 17 is not granted. If either
                // condition fails they stay editable.
                if (new COSystemLib.Ado.SystemParamValue().getParamValue("10400522", "1") == "0")
                {
                    if (!COSystemLib.Ado.SystemUserPermission.UserSpecialFunction(17))
                    {
                        userName.Enabled = false;
                        postTitle.Enabled = false;
                    }
                }
            }

            //判断此人是否有过离职记录(离职或者流失)	//因为【复职员工】应该属于人员变化，只在人员变化中记录，不应体现为人员类别。
            DataTable chgRej = new HumanResourceLib.HumanInfo.ChangeDetail().Query("And A.UserID=" + su.fieldByName("UserID").ToString() + " And A.TypeID=5");
            // Any change record of type 5 for this user sets the label. The row contents are not
            // used.
            if (chgRej.Rows.Count > 0)
                IsReJoin = "复职员工";

            //新增代码加载发薪方式
            DataTable SalaryAccountSet = new DataTable();
            // The salary-account list is bound only when the table returns rows, and the
            // placeholder below is added either way.
            COSystemLib.DataSource.Query("select ID,accountName from hr_salaryAccountSet", null, SalaryAccountSet);
            if (SalaryAccountSet.Rows != null && SalaryAccountSet.Rows.Count > 0)
            {
                salaryAccountSet.DataSource = SalaryAccountSet;
                salaryAccountSet.DataValueField = "ID";
                salaryAccountSet.DataTextField = "accountName";
                salaryAccountSet.DataBind();
            }
            // The placeholder with value "0" goes at the end of the list and is selected by
            // default. It is replaced only when the stored value is non-empty, not "0", and
            // present in the list.
            ListItem li = new ListItem("---请选择---", "0");
            salaryAccountSet.Items.Add(li);
            li.Selected = true;
            if (!su.fieldByName("SalaryAccountSet").ToString().Equals("") && !su.fieldByName("SalaryAccountSet").ToString().Equals("0"))
            {
                li = salaryAccountSet.Items.FindByValue(su.fieldByName("SalaryAccountSet").ToString());
                if (li != null)
                {
                    // ClearSelection comes first because a DropDownList cannot render with two
                    // selected items.
                    salaryAccountSet.ClearSelection();
                    li.Selected = true;
                }
            }

            //链接需要区分Add操作
            string strUploadPhotoLink = "UploadPic.aspx?userId=" + Server.UrlEncode(ViewState["userID"].ToString()).Replace("'", "%27")
                + "&Action=" + (Request["Action"] != null ? Server.UrlEncode(Request["Action"].ToString()).Replace("'", "%27") : "");
            if (!COSystemLib.Base.PublicFuction.CNullToStr(su.fieldByName("EmployeePicPath")).Equals(""))
            {
                // With a stored picture path, the image under upload/user is shown and clicking it
                // opens the upload page. Without one, a plain upload link is rendered instead.
                TdShow.InnerHtml = "<DIV align=center><a href='#' title='点击图片，可修改员工图片！' onclick=\"return OpenWindow('" + strUploadPhotoLink + "')\"><IMG src='../../../upload/user/" + su.fieldByName("EmployeePicPath").ToString() + "' height='130px' border='0'></a></div>";
            }
            else
            {
                TdShow.InnerHtml = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;<a href='#'" +
                    "title='点击链接，可上传员工图片！' onclick=\"return OpenWindow('" + strUploadPhotoLink + "')\">上传图片</a>";
            }


            //显示上次离职时间
            if (su.fieldByName("IsDifficulty").ToString().Equals("3"))
            {
                DataTable dt = new HumanResourceLib.HumanInfo.ChangeDetail().LastChargeDetail(ViewState["userID"].ToString(), "4");
                if (dt.Rows.Count > 0)
                {
                    SalaryEndDate.Value = COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[0]["SalaryEndDate"], "yyyy-MM-dd");
                }

            }

            //按照员工的状态，来解锁或者禁用控件
            if (su.fieldByName("IsDifficulty").ToString().Equals("-1"))//未审核状态下
            {
                txtDepartmentName.Attributes.Remove("disabled");//部门
                // Removing the display style shows the department picker image again.
                cDepartmentID.Style.Remove("display");

                post.Enabled = true;//职务 
                business.Enabled = true;//行政级别
                salaryLevel.Enabled = true;//薪资等级
                fixSalaryDate.Enabled = true;//定薪日期
                workDate.Enabled = true;//工作日期

                beginWorkDate.Enabled = true;//入职日期
            }
            else if (su.fieldByName("IsDifficulty").ToString().Equals("1"))//试用状态下
            {
                beginWorkDate.Enabled = true;//入职日期
                workDate.Enabled = true;//工作日期
            }
            else
            {
                workDate.Enabled = false;//工作日期
            }

            //保险类型
            //在表中的保险类型，为逗号分隔符，循环复选框，选中值。
            string assStr = su.fieldByName("AssuranceInfo").ToString();
            // AssuranceInfo holds comma-separated values. Each one found in the checkbox list is
            // ticked, and any value not in the list is skipped.
            if (!assStr.Equals(""))
            {
                string[] assStr1 = assStr.Split(',');
                if (assStr1.Length > 0)
                {
                    // Clearing first drops the preselection BindData made from the whole comma
                    // string, so only the individual matches remain ticked.
                    assuranceInfo.ClearSelection();
                    for (int j = 0; j < assStr1.Length; j++)
                    {
                        ListItem li1 = assuranceInfo.Items.FindByValue(assStr1[j]);
                        if (li1 != null)
                            assuranceInfo.Items.FindByValue(assStr1[j]).Selected = true;

                    }
                }
            }

            //绑定单位名称
            DataTable dtWorkCompany = new DataTable();
            // The company list follows the same placeholder pattern as the salary account list. An
            // unmatched or empty stored company falls back to the "0" placeholder.
            COSystemLib.DataSource.Query(" SELECT WorkCompanyName,ID AS WorkCompanyID from HR_WorkCompany ", null, dtWorkCompany);
            if (dtWorkCompany != null && dtWorkCompany.Rows.Count > 0)
            {
                this.workCompany.DataMember = "HR_WorkCompany";
                this.workCompany.DataSource = dtWorkCompany;
                this.workCompany.DataTextField = "WorkCompanyName";
                this.workCompany.DataValueField = "WorkCompanyID";
                this.workCompany.DataBind();
            }
            ListItem workCompanyli = new ListItem("---请选择---", "0");
            workCompany.Items.Add(workCompanyli);
            ListItem li3 = workCompany.Items.FindByValue(su.fieldByName("WorkCompany").ToString());
            if (li3 != null)
            {
                this.workCompany.ClearSelection();
                li3.Selected = true;
            }
            else
            {
                workCompany.ClearSelection();
                workCompanyli.Selected = true;
            }

            //控制字段是否显示
            DataTable UserInfoVisible = new COSystemLib.Ado.SystemParamValue().queryParam(System.Convert.ToInt64("10400510"));
            this.chkresidenceType.Visible = UserInfoVisible.Select("ParamValueID=9 And ParamValue='1'").Length > 0 ? true : false;
            this.chksalaryLevel.Visible = UserInfoVisible.Select("ParamValueID=13 And ParamValue='1'").Length > 0 ? true : false;
            // ID 13 drives both the salary-level and fix-salary-date markers, and ID 14 below
            // drives both bank markers.
            this.chkfixSalaryDate.Visible = UserInfoVisible.Select("ParamValueID=13 And ParamValue='1'").Length > 0 ? true : false;
            this.chkbankCode.Visible = UserInfoVisible.Select("ParamValueID=14 And ParamValue='1'").Length > 0 ? true : false;
            this.chkbankType.Visible = UserInfoVisible.Select("ParamValueID=14 And ParamValue='1'").Length > 0 ? true : false;
            this.chkworkType.Visible = UserInfoVisible.Select("ParamValueID=15 And ParamValue='1'").Length > 0 ? true : false;

            this.chkpostType.Visible = UserInfoVisible.Select("ParamValueID=21 And ParamValue='1'").Length > 0 ? true : false;
            this.chkuserType.Visible = UserInfoVisible.Select("ParamValueID=22 And ParamValue='1'").Length > 0 ? true : false;
            this.chkbeginWorkDate.Visible = UserInfoVisible.Select("ParamValueID=23 And ParamValue='1'").Length > 0 ? true : false;

            //是否禁用更改银行账户类型
            bool chkBackLock = new COSystemLib.Ado.SystemParamValue().getParamValue("10400541", "1").Equals("1");
            this.BankLock.Visible = chkBackLock;
            if (chkBackLock)
            {
                bankType.Enabled = false;
                bankCode.Enabled = false;
            }


        }


        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit, following the designer pattern, so any
        /// wiring it adds is in place before the base page initialises.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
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

        public UserBasicInfoEdit()
        {
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CheckPostTitle(string PostTitle, string UserID)
        {
            COSystemLib.Ado.SystemUsers dt = new COSystemLib.Ado.SystemUsers();
            // Counts other users holding the same PostTitle, excluding the given UserID. Single
            // quotes are doubled and null inputs become empty strings. A result of "0" means the
            // title is unused.
            DataTable dtLoss = dt.Query(" and A.PostTitle='" + (PostTitle ?? "").Replace("'", "''") + "' and A.userId <> '" + (UserID ?? "").Replace("'", "''") + "' ");
            return dtLoss.Rows.Count.ToString();
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CheckBlackList(string PostTitle, string UserID)
        {
            COSystemLib.Ado.SystemParamValue CheckBlack = new COSystemLib.Ado.SystemParamValue();
            //是否录入员工黑名单
            string isBlackList = CheckBlack.getParamValue("10400550", "1");
            // Black-list lookup happens only when parameter 10400550 is "1". Otherwise the method
            // always answers "0", as if no match existed.
            if (isBlackList == "1")
            {
                HumanResourceLib.HumanInfo.BlackList user = new HumanResourceLib.HumanInfo.BlackList();
                // Matches on PostTitle alone, with the same quote doubling as CheckPostTitle.
                DataTable dtLoss = user.Query(" and A.PostTitle='" + (PostTitle ?? "").Replace("'", "''") + "' ");
                return dtLoss.Rows.Count.ToString();
            }
            return "0";
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string BankSave(string SaveString)
        {
            // SaveString is parsed into a Hashtable and passed to BankChange.Add. The returned
            // code is turned into JSON and escaped for the client.
            Hashtable objH = COSystemLib.Base.PublicFunction.Str2HashTable(SaveString);
            HumanResourceLib.HumanInfo.BankChange chgObj = new HumanResourceLib.HumanInfo.BankChange();
            return COSystemLib.Base.PublicFunction.escape(COSystemLib.Base.PublicFunction.Code2Json(chgObj.Add(objH)));
        }
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string BankBack(long ID)
        {
            // Undoes the bank change with this ID and returns its code in the same JSON-and-escape
            // form as BankSave.
            return COSystemLib.Base.PublicFunction.escape(COSystemLib.Base.PublicFunction.Code2Json(new HumanResourceLib.HumanInfo.BankChange().Back(ID)));
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string BankChangeDetail(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sbxmldoc = new StringBuilder();

            // A PageSize of zero or less falls back to 20. CurrentPage arrives 1-based, is
            // converted to 0-based and clamped at 0, and is echoed back 0-based.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable dt = new HumanResourceLib.HumanInfo.BankChange().Query(COSystemLib.PublicFrame.FormatCondition(Condition));

            // A start past the end falls back to the last partial page. For example, 45 rows with
            // PageSize 20 and CurrentPage 5 give 4*20 = 80 > 45, so iMin = 45 - 5 = 40 and iMax =
            // 45.
            int iMin = (CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize);
            // The end index is clamped to the row count, so the last page can be short.
            int iMax = (iMin + PageSize > dt.Rows.Count ? dt.Rows.Count : iMin + PageSize);

            // The output is an XML-like string with the total, the page size and the 0-based page,
            // followed by one Item per row. Cell values are wrapped in CDATA so HTML such as <br/>
            // survives.
            sbxmldoc.Append("<TABLE>");
            sbxmldoc.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sbxmldoc.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sbxmldoc.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            COSystemLib.Base.Authorization QXpd = new COSystemLib.Base.Authorization(MenuID);	//加载权限
            for (int i = iMin; i < iMax; i++)
            {
                DataRow dr = dt.Rows[i];
                sbxmldoc.Append("<Item>");
                //1.序号
                sbxmldoc.Append("<ID CLASS=\"Col0\">");
                // The sequence number is the absolute row index plus one, so numbering continues
                // across pages.
                sbxmldoc.Append("<![CDATA[\n" + (i + 1));
                sbxmldoc.Append("\n]]></ID>");
                //2.原银行账户类型
                sbxmldoc.Append("<OldBankTypeName><![CDATA[\n");
                // An empty bank type name is shown as "空". Otherwise the name appears in brackets
                // with the account code on the next line.
                sbxmldoc.Append(!dr["OldBankTypeName"].ToString().Equals(string.Empty) ? "[" + dr["OldBankTypeName"].ToString() + "]<br/>" + dr["OldBankCode"].ToString() : "空");
                sbxmldoc.Append("\n]]></OldBankTypeName>");
                //3.新银行账户类型
                sbxmldoc.Append("<NewBankTypeName><![CDATA[\n");
                sbxmldoc.Append(!dr["NewBankTypeName"].ToString().Equals(string.Empty) ? "[" + dr["NewBankTypeName"].ToString() + "]<br/>" + dr["NewBankCode"].ToString() : "空");
                sbxmldoc.Append("\n]]></NewBankTypeName>");
                //4.变动日期
                sbxmldoc.Append("<ChangeDate><![CDATA[\n");
                sbxmldoc.Append(COSystemLib.Base.PublicFuction.CNullToDate(dr["ChangeDate"], "yyyy-MM-dd"));
                sbxmldoc.Append("\n]]></ChangeDate>");
                //5.变动说明
                sbxmldoc.Append("<Remark><![CDATA[\n");
                sbxmldoc.Append(dr["Remark"]);
                sbxmldoc.Append("\n]]></Remark>");
                //6.操作人
                sbxmldoc.Append("<ActionUserName><![CDATA[\n");
                sbxmldoc.Append(dr["ActionUserName"]);
                sbxmldoc.Append("\n]]></ActionUserName>");
                //7.操作时间
                sbxmldoc.Append("<ActionTime><![CDATA[\n");
                sbxmldoc.Append(COSystemLib.Base.PublicFuction.CNullToDate(dr["ActionTime"], "yyyy-MM-dd HH:mm:ss"));
                sbxmldoc.Append("\n]]></ActionTime>");
                //8.操作
                sbxmldoc.Append("<Action><![CDATA[\n");
                // The undo link appears only for row index 0 of the whole result, so only the
                // first page shows it, and on that page only its first row.
                if (i == 0)
                    sbxmldoc.Append("<a href=\"javascript:BankChange.Back(" + dr["ID"] + ")\">撤消</a>");
                sbxmldoc.Append("\n]]></Action>");
                sbxmldoc.Append("</Item>");
            }
            sbxmldoc.Append("</TABLE>");
            return COSystemLib.Base.PublicFunction.escape(sbxmldoc.ToString());

        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string isreadonly()
        {
            string ReadOnlys = "";

            //=====查询是否可以自动生成工号换必须工号
            COSystemLib.Ado.SystemParamValue Param = new COSystemLib.Ado.SystemParamValue();

            // Reports the same parameter 10400530 test as Page_Load: "100§1" when it is "1",
            // "-100§0" otherwise.
            if (Param.getParamValue("10400530", "1") == "1")
            {
                ReadOnlys = "100§1";
            }
            else
            {
                ReadOnlys = "-100§0";
            }

            // GlobalObject.escape applies script-style escaping, so the client must unescape
            // before splitting on §.
            return GlobalObject.escape(ReadOnlys);


        }


        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CheckWorkNo(string WorkNo, string UserID)
        {
            string result = "";
            // Here 100 means the number is already taken. An available number returns "-100§" with
            // an empty message.
            if (su.IsExistsWorkNo(WorkNo, UserID)) //大于0证明已经存在！
            {
                result = "100§员工编号已经存在，请重新输入！";
            }
            else
            {
                result = "-100§";
            }
            return GlobalObject.escape(result);
        }

        /// <summary>
        /// 生成员工编号
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetWorkNo()
        {
            string result = "";
            try
            {
                // Same generation loop as in setData. Any exception, including a format that
                // splits into fewer than three parts, lands in the catch and returns the -100
                // message.
                string strRoleCodeFormat = COSystemLib.Base.PublicFuction.GetRoleCode("10400501");
                string strRoleCode = strRoleCodeFormat.Replace("&", "");

                //验证是否存在工号，否则：系统再次自动提供新的工号直到不重复
                while (su.IsWorkNo(strRoleCode))
                {
                    string[] iMaskDayCount = strRoleCodeFormat.Split('&'); //获得日期位数
                    COSystemLib.Base.PublicFuction.ConfirmRoleCode("10400501", iMaskDayCount[0], iMaskDayCount[1], iMaskDayCount[2]);

                    strRoleCodeFormat = COSystemLib.Base.PublicFuction.GetRoleCode("10400501");
                    strRoleCode = strRoleCodeFormat.Replace("&", "");
                }

                // Success returns "100§" followed by the format with its separators removed, which
                // is the same value as strRoleCode.
                result = "100§" + strRoleCodeFormat.Replace("&", "");
            }
            catch
            {
                result = "-100§取得员工编号失败！请检查设置中心中的编码规则设置！";
            }
            return GlobalObject.escape(result);
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRecordCode(string sdepartmentId)
        {
            string result = "";
            try
            {
                COSystemLib.Ado.SystemParamValue Param = new COSystemLib.Ado.SystemParamValue();
                // Record codes are produced only when parameter 10400530 is "1". Otherwise "999§"
                // tells the client the feature is off. Any exception becomes the generic -100
                // failure.
                if (Param.getParamValue("10400530", "1") == "1")
                {
                    if (sdepartmentId == "")
                    {
                        result = "-100§请先选择部门，再来获取档案编号！否则无法取得部门缩写代码。";
                    }
                    else
                    {
                        HumanResourceLib.HumanInfo.FindUsers FU = new HumanResourceLib.HumanInfo.FindUsers();
                        // A department without an abbreviation returns a two-line -100 message.
                        // Only with an abbreviation is FindUsers asked for the code.
                        if (FU.GetdeptAbb(sdepartmentId) == "")
                            result = "-100§- 无法取得部门缩写代码，请确认部门缩写代码是否已设置！"
                                + "\n- 部门缩写代码在【设置中心->人事管理->部门设置】中设置！";
                        else
                            result = "100§" + FU.GetRecordCode(sdepartmentId);    //通过部门缩写+自增值的方式生成档案代码
                    }

                }
                else
                {
                    result = "999§";
                }
            }
            catch
            {
                result = "-100§取得档案编号失败！";
            }

            return GlobalObject.escape(result);
        }

        /// <summary>
        /// 编辑档案编号
        /// </summary>
        /// <param name="RecordCode"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CheckRecordCode(string RecordCode, string UserID)
        {
            HumanResourceLib.HumanInfo.FindUsers FU = new HumanResourceLib.HumanInfo.FindUsers();
            string result = "";
            // Always prefixed with 100. Whatever FindUsers.CheckRecordCode returns is passed
            // through as the payload, so the client must read the verdict from that payload.
            result = "100§" + FU.CheckRecordCode(RecordCode, UserID);
            return GlobalObject.escape(result);
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetdeptAbb(string sdepartmentId)
        {
            HumanResourceLib.HumanInfo.FindUsers FU = new HumanResourceLib.HumanInfo.FindUsers();
            string result = "";
            // Same abbreviation test as GetRecordCode. On success the abbreviation is read a
            // second time to build the payload.
            if (FU.GetdeptAbb(sdepartmentId) == "")
                result = "-100§- 无法取得部门缩写代码，请确认部门缩写代码是否已设置！"
                    + "\n- 部门缩写代码在【设置中心->人事管理->部门设置】中设置！";
            else
                result = "100§" + FU.GetdeptAbb(sdepartmentId);
            return GlobalObject.escape(result);
        }


        #region 加载除主部门以外的部门
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetOtherDep(long UserID)
        {
            StringBuilder sbObj = new StringBuilder();

            // UserID is a long, so only a number can reach the condition text.
            DataTable dt = new HumanResourceLib.HumanInfo.UserDepartment().Query(" And A.UserID=" + UserID);
            // Wraps the rows as ({Data:[...]}), with commas only between items. No rows give
            // ({Data:[]}).
            sbObj.Append("({Data:[");

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sbObj.Append(Data2Json(dt.Rows[i]));
                if (i < dt.Rows.Count - 1) sbObj.Append(",");
            }
            sbObj.Append("]})");

            return GlobalObject.escape(sbObj.ToString());
        }
        public string Data2Json(DataRow dr)
        {
            StringBuilder JsonStr = new StringBuilder();
            JsonStr.Append("{");
            for (int i = 0; i < dr.Table.Columns.Count; i++)
            {
                JsonStr.Append(i == 0 ? "" : ",");
                // Column names become unquoted keys. Each value passes through Str2Html and then
                // has its double quotes backslash-escaped, so it stays inside its quoted string.
                JsonStr.Append(dr.Table.Columns[i].ColumnName + ":\"" + COSystemLib.Base.PublicFunction.Str2Html(dr[i].ToString()).Replace("\"", "\\\"") + "\"");
            }
            JsonStr.Append("}");
            return JsonStr.ToString();
        }
        #endregion
        #region 删除任职部门
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public int DelOtherDep(long ID)
        {
            //操作日志
            DataTable dtDep = new HumanResourceLib.HumanInfo.UserDepartment().Query(" and A.ID = " + ID);

            COSystemLib.Base.ReturnCode reCode = new COSystemLib.Base.ReturnCode();
            reCode = new HumanResourceLib.HumanInfo.UserDepartment().Del(ID);
            // A log entry is written only when Del returns a code of zero or more and the pre-read
            // found the row. The caller gets the raw Del code either way.
            if (reCode.Code >= 0)
            {
                if (dtDep.Rows.Count > 0)
                {
                    string logContent = "删除员工【" + dtDep.Rows[0]["UserName"].ToString()
                    + "】的任职部门（记录ID为[" + ID + "]）："
                    + "部门：【" + dtDep.Rows[0]["AncestorName"].ToString()
                    + "】，职位：【" + dtDep.Rows[0]["BusinessName"].ToString() + "】.";

                    COSystemLib.Ado.SystemOperationLog li = new COSystemLib.Ado.SystemOperationLog();
                    li.add(logContent, null, "UserID", COSystemLib.Base.PublicFuction.CStrToInt64(dtDep.Rows[0]["UserID"].ToString()));
                }
            }
            return reCode.Code;
        }
        #endregion

        /// <summary>
        /// 是否允许修改工作日期
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string chkSelfBeginWorkDate()
        {
            COSystemLib.Ado.SystemParamValue svp = new COSystemLib.Ado.SystemParamValue();
            // Returns the raw value of parameter 10400531. The client decides from it whether the
            // start date may be edited.
            return svp.getParamValue("10400531", "1");
        }

        /// <summary>
        /// 根据选择的职务类别自动带出工作日期
        /// </summary>
        /// <param name="UserID">员工ID</param>
        /// <param name="workTypeID">职务类别</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string LoadBeginWorkDate(string UserID, int workTypeID, string WorkDate)
        {
            try
            {
                string beginWorkDate = "";

                #region
                long userIdValue;
                // A UserID that is not a number returns an empty string before any lookup runs.
                if (!long.TryParse(UserID, out userIdValue))
                    return "";

                HumanResourceLib.HumanInfo.Contract contract = new HumanResourceLib.HumanInfo.Contract();

                // Only contract rows with Status 1 and SignStatus 1 for this user are used. Each
                // row overwrites beginWorkDate, so the last row decides the result, even when its
                // lookup finds nothing.
                DataTable currentUser = contract.findProbationDate(" and A.[Status] = 1 and A.SignStatus = 1 and A.UserID = " + userIdValue);

                if (currentUser.Rows.Count > 0)
                {
                    for (int j = 0; j < currentUser.Rows.Count; j++)
                    {
                        DataRow dr = currentUser.Rows[j];

                        DateTime dtBegin = COSystemLib.Base.PublicFuction.CNullToDate(dr["BeginDateTime"].ToString());   //合同开始时间
                        DateTime dtEnd = COSystemLib.Base.PublicFuction.CNullToDate(dr["EndDateTime"].ToString());       //合同结束时间
                        // The contract length in months counts one extra month when the end day is
                        // later than the start day. For example, start on day 10 and end twelve
                        // months later on day 15: 12 + 1 = 13.
                        int iYear = ((dtEnd.Year - dtBegin.Year) * 12 + (dtEnd.Month - dtBegin.Month));
                        if (dtEnd.Day > dtBegin.Day)
                        {
                            iYear++;
                        }

                        string ContractLimit = "";

                        // Month buckets: below 3 gives "0", 3 to 12 gives "1", 13 to 24 gives "2",
                        // and more than 24 gives "3". The 13 months in the example above give "2".
                        if (iYear < 3)
                            ContractLimit = "0";
                        else if (iYear <= 12 && iYear >= 3)
                            ContractLimit = "1";
                        else if (iYear > 12 && iYear <= 24)
                            ContractLimit = "2";
                        else
                            ContractLimit = "3";

                        string ContractTypeID = dr["ContractType"].ToString();

                        // Looks up the positive-staff rule for this work type, contract type and
                        // length bucket. Only the first matching row is used.
                        string strWhere = " And A.workTypeID= " + workTypeID +
                                  " and ContractTypeID= " + ContractTypeID + " and ContractLimit = " + ContractLimit + " ";

                        HumanResourceLib.Config.ContractPositiveStaffSet cps = new HumanResourceLib.Config.ContractPositiveStaffSet();

                        DataTable setData = cps.queryAll(strWhere);
                        if (setData.Rows.Count > 0)
                        {
                            DateTime dt = COSystemLib.Base.PublicFuction.CStrToDate(WorkDate);
                            // PositiveValue is the number of days or months to add. When IsIF is
                            // "1" and the work date's day is after IFDay, one more unit is added,
                            // so a day of 20 with IFDay 15 and a value of 3 becomes 4.
                            int timeSize = COSystemLib.Base.PublicFuction.CNullToInt(setData.Rows[0]["PositiveValue"]);
                            if (setData.Rows[0]["IsIF"].ToString().Trim().Equals("1"))
                            {
                                if (dt.Day > COSystemLib.Base.PublicFuction.CNullToInt(setData.Rows[0]["IFDay"]))
                                    timeSize++;
                            }

                            // TypeID "1" adds days. "3" and any other value add months and then go
                            // through MonthFormat to snap to the configured day of the month.
                            switch (setData.Rows[0]["TypeID"].ToString())
                            {
                                case "1": //顺延【日】
                                    dt = dt.AddDays(timeSize);
                                    break;
                                case "3": //顺延【月】
                                    //需要作月结处理
                                    dt = dt.AddMonths(timeSize);
                                    dt = MonthFormat(dt, setData);//对月作出处理
                                    break;
                                default: //顺延【月】
                                    //需要作月结处理
                                    dt = dt.AddMonths(timeSize);
                                    dt = MonthFormat(dt, setData);//对月作出处理
                                    break;
                            }

                            beginWorkDate = dt.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            beginWorkDate = "";
                        }

                    }
                }
                // An empty result means no qualifying contract or rule was found. Any exception,
                // such as an unparsable date, also returns empty through the catch.
                return beginWorkDate;
                #endregion
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 填写入职日期后自动带出试用期日期
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="WorkDate"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string LoadBeginWorkDate2(string UserID, string WorkDate)
        {
            try
            {
                // The probation length defaults to 3 months. It is replaced by the OrderId of the
                // parameter 10400531 row that has ParamValueID 1 and ParamValue 2, when that row
                // exists and its OrderId is non-empty.
                string months = "3";
                COSystemLib.Ado.SystemParamValue spv = new COSystemLib.Ado.SystemParamValue();
                DataTable dtLoss = spv.queryParam(System.Convert.ToInt64("10400531"));
                DataRow[] rowCount = dtLoss.Select("ParamValueID=1 and ParamValue=2");
                if (rowCount.Length > 0)
                {
                    if (rowCount[0]["OrderId"].ToString() != "")
                        months = rowCount[0]["OrderId"].ToString();
                    else
                        months = "3";
                }

                //入职日期+试用期月数-1天为试用期日期
                string beginWorkDate2 = "";
                // Convert.ToDateTime throws on an unparsable WorkDate, and the catch then returns
                // an empty string.
                DateTime dtPositiveDate2 = System.Convert.ToDateTime(WorkDate);
                dtPositiveDate2 = dtPositiveDate2.AddMonths(System.Convert.ToInt32(months));
                // Subtracting a day makes the end date inclusive. Three months from the 1st of a
                // month gives the last day of the third month.
                dtPositiveDate2 = dtPositiveDate2.AddDays(-1);
                beginWorkDate2 = dtPositiveDate2.ToString("yyyy-MM-dd");
                return beginWorkDate2;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 对月结的计算
        /// </summary>
        /// <param name="d"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private DateTime MonthFormat(DateTime d, DataTable dt)
        {
            //如果是月结必须要计算对月的处理
            if (dt.Rows[0]["IsDaySet"].ToString().Trim().Equals("1"))
            {
                // Applies only when IsDaySet is "1"; otherwise the date is returned unchanged.
                // OfDay "0" snaps to the 1st of the month and "99" snaps to the month's last day.
                string str = dt.Rows[0]["OfDay"].ToString().Trim();
                switch (str)
                {
                    case "0"://月头：timeSize+1号
                        return COSystemLib.Base.PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                    case "99"://月尾：timeSize+1号-1天
                        DateTime dtTemp = COSystemLib.Base.PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                        dtTemp = dtTemp.AddMonths(1);
                        return dtTemp.AddDays(-1);
                    default://其它日期：月初+设置日期
                        // Any other OfDay is added as days to the 1st, so OfDay 5 gives the 6th.
                        // Large values can spill into the next month.
                        DateTime dtTemp2 = COSystemLib.Base.PublicFuction.CStrToDate(d.ToString("yyyy-MM-01"));
                        return dtTemp2.AddDays(COSystemLib.Base.PublicFuction.CNullToInt(dt.Rows[0]["OfDay"]));
                }
            }
            return d;
        }

    }
}
