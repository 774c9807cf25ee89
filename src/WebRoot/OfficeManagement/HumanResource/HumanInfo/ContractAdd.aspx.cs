/*
 * Code-behind for a page that adds a new employment contract for the employee whose UserID arrives
 * in the query string. On first load, Page_Load stores that UserID in ViewState, clearData
 * pre-fills the form from the employee's last contract (or as a first contract), and a query
 * stores a date window in ViewState. When Save is clicked, getData copies the form into pageData
 * and btnSave_Click runs date checks in order. Only when every check passes does it insert the
 * contract, write a log entry and redirect to the contract list. ViewState carries UserID and the
 * date window between requests.
 */
using System;
using System.Web;
using System.Collections;
using System.Web.Security;
using System.Web.UI;
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using COSystemLib.Ado;
using HumanResourceLib.HumanInfo;
using COSystemLib.Base;
using System.Data.OleDb;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// Relies on NewBasePage for the pageData store and the clearData/setData/getData hooks that
    /// this class overrides.
    /// </summary>
    public class ContractAdd :NewBasePage
    {
        protected HtmlForm myForm;
        protected Button btnSave;
        protected Button btnBack;
        protected DropDownList SignStatus;
        protected CompareValidator CompareValidator2;
        protected ValidationSummary ValidationSummary1;
        protected Label contractCodeLab;
        protected TextBox contractCode;
        protected RequiredFieldValidator Requiredfieldvalidator4;
        protected HtmlTable Tab;
        protected TextBox Number;
        protected RequiredFieldValidator Requiredfieldvalidator14;
        protected TextBox NumAfter2008;
        protected Label contractTypeLab;
        protected DropDownList contractType;
        protected CompareValidator Requiredfieldvalidator9;
        protected Label contractTimeTypeLab;
        protected DropDownList contractTimeType;
        protected CompareValidator CompareValidator3;
        protected Label isAgreementLab;
        protected DropDownList isAgreement;
        protected Label probationDateLab;
        protected TextBox probationDate;
        protected Label signDateLab;
        protected TextBox signDate;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected Label beginDateLab;
        protected TextBox beginDate;
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected CompareValidator Comparevalidator1;
        protected HtmlTableRow endtr0;
        protected Label endDateLab;
        protected TextBox endDate;
        protected HtmlTableRow endtr1;
        protected HtmlInputHidden FileID;
        protected HtmlInputHidden FileName;
        protected Label remarkLab;
        protected TextBox remark;

        //新合同起始日期
        protected string newDate = string.Empty;
        DataTable dtTmp = new DataTable();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registers ContractEdit, not this class, with AjaxPro so its Ajax methods can be
            // called from the rendered page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractEdit));

            // Users without modify rights still see the form, but the Save button is hidden, so
            // nothing can be submitted.
            Authorization au = new Authorization("10400510");
            if (!au.Modify)
            {
                btnSave.Visible = false;
            }
            if (!IsPostBack)
            {
                // A request carrying ID does nothing here; only the no-ID path stores the UserID
                // and pre-fills the form.
                if (Request.QueryString["ID"] != null)
                {
                }
                else
                {
                    // Kept in ViewState because clearData, the date query below and both button
                    // handlers read UserID from there on later postbacks.
                    ViewState["UserID"] = PublicFuction.CNullToStr(Request.QueryString["UserID"]);//UserID
                    clearData();
                }

                #region 获取业委会服务合同的起始截至日期
                // Takes the latest start date and earliest end date of the committee service
                // contracts for the houses tied to this UserID. An aggregate without GROUP BY
                // always yields one row, and ISNULL turns a missing value into today's date.
                string strSQL = @"SELECT ISNULL(MAX([beginDate]),GETDATE()) AS [beginDate],
	ISNULL(MIN([EndDate]),GETDATE()) AS [EndDate]
	FROM (
	SELECT PrecinctID,MAX([ContractBeginDate]) AS beginDate ,MAX([ContractEndDate]) AS endDate
	FROM [Wygl_Owner_CommitteeContract]
	WHERE PrecinctID IN(
	SELECT [HouseID] FROM CRM_OperatorHouse 
	WHERE [OperatorCode]=" + PublicFuction.CNullToInt64(ViewState["UserID"]) + @")		
	GROUP BY [PrecinctID]
	) temp";
                DataTable dt = new DataTable();
                COSystemLib.DataSource.Query(strSQL, null, dt);
                // These two values form the window that btnSave_Click warns about; the MinValue
                // and MaxValue fallbacks apply only when no row comes back.
                ViewState["defBeginDate"] = (dt.Rows.Count > 0) ? dt.Rows[0]["beginDate"].ToString() : DateTime.MinValue.ToString("yyyy-MM-dd");
                ViewState["defEndDate"] = (dt.Rows.Count > 0) ? dt.Rows[0]["endDate"].ToString() : DateTime.MaxValue.ToString("yyyy-MM-dd");


                #endregion
            }
        }
        /// <summary>
        /// Builds the blank form for a new contract. It stops and redirects when the employee has
        /// left or already holds an open-ended contract. Otherwise it presets the sign status,
        /// code, type, start date and counters as a renewal or as a first contract.
        /// </summary>
        protected override void clearData()
        {
            DataTable dt = new SystemUsers().findUser(this.ViewState["UserID"].ToString());
            // dt.Rows[0] is read before any row check, so it needs findUser to return the
            // employee. An IsDifficulty of "3" is shown to the user as already resigned.
            if (dt.Rows[0]["IsDifficulty"].ToString().Trim().Equals("3"))
            {
                PublicFuction.PopMsg("该员工已经离职,不能增加新的合同!");
                this.btnSave.Visible = false;
                PublicFunction.UrlGoTo("ContractList.aspx?userid=" + this.ViewState["UserID"].ToString());
            }
            else
            {
                // Passing null as the second argument asks for the latest contract without
                // excluding any contract ID, unlike the call in setData.
                DataTable dtLast = new Contract().findLastContract(this.ViewState["UserID"].ToString(), null);
                if (dtLast.Rows.Count > 0)
                {
                    DataRow row = dtLast.Rows[0];
                    // Status 1 with an end date in year 9999 is reported as an existing open-ended
                    // contract. The method returns before any defaults are filled in.
                    if (PublicFuction.CNullToInt(row["Status"]) == 1 && PublicFuction.CNullToDate(row["EndDate"]).Year.Equals(9999))
                    {
                        PublicFuction.PopMsg("该员工已经存在无固定期限合同不能再增加合同!");
                        PublicFunction.UrlGoTo("ContractList.aspx?userid=" + this.ViewState["UserID"].ToString());
                        return;
                    }
                    else
                    {
                        ///不是新签合同
                        new BindData("10400509", this.SignStatus, 1, "2");
                        // Keeps the previous sign date in ViewState for this renewal.
                        this.ViewState["UpSignDate"] = row["SignDate"].ToString();
                        // Uses the number of rows returned as the renewal ordinal, e.g. two rows
                        // give a code ending in "第2次续签".
                        this.contractCode.Text = row["UserName"].ToString() + "[" + row["UserID"].ToString() + "]" + row["ContractTypeName"].ToString() + "第" + dtLast.Rows.Count + "次续签";

                        // Preselects the previous contract type. The start date set next is the
                        // day after the previous end date, e.g. 2020-06-30 gives 2020-07-01. An
                        // end year of 9990 or later, or of 1900 or earlier, gives today instead.
                        new BindData("10405011", this.contractType, 1, row["ContractType"].ToString());
                        //下一次员工开始日期
                        this.beginDate.Text = (PublicFuction.CNullToDate(row["EndDate"]).Year >= 9990) ? DateTime.Now.ToString("yyyy-MM-dd") : ((PublicFuction.CNullToDate(row["EndDate"]).Year > 1900) ? PublicFuction.CNullToDate(row["EndDate"]).AddDays(1).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd"));

                        // Both counters continue from the last contract, e.g. a stored Number of 3
                        // becomes 4. The same value goes into an HTML min attribute so the browser
                        // will not accept a lower number.
                        this.Number.Text = (COSystemLib.Base.PublicFuction.CNullToInt64(row["Number"]) + 1).ToString();
                        this.Number.Attributes.Add("min", this.Number.Text);
                        this.NumAfter2008.Text = (COSystemLib.Base.PublicFuction.CNullToInt64(row["NumAfter2008"]) + 1).ToString();
                        this.NumAfter2008.Attributes.Add("min", this.NumAfter2008.Text);
                    }
                }
                else
                {
                    //新签合同
                    new BindData("10400509", this.SignStatus, 1, "1");
                    // First contract: sign status "1" and a code made from the UserID. The start
                    // date below is the employee's WorkDate.
                    this.contractCode.Text = "[" + this.ViewState["UserID"].ToString() + "]新签";
                    new BindData("10405011", this.contractType, 1, "");

                    //员工开始日期为该员工入职日期
                    this.beginDate.Text = dt.Rows.Count > 0 ? COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[0]["WorkDate"], "yyyy-MM-dd") : "";

                    // A first contract starts both counters at 1, with the same lower bound
                    // written to the browser.
                    this.Number.Text = "1";
                    this.Number.Attributes.Add("min", this.Number.Text);
                    this.NumAfter2008.Text = "1";
                    this.NumAfter2008.Attributes.Add("min", this.NumAfter2008.Text);
                }
                new BindData("3", this.contractTimeType, 1, "");
                new BindData("3", this.isAgreement, 1, "");

                //试用开始日期为该员工入职日期
                this.probationDate.Text = dt.Rows.Count > 0 ? COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[0]["WorkDate"], "yyyy-MM-dd") : "";

                //员工签订日期默认为当前日期
                this.signDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

                //设置合同编号
                Hashtable roleValue = new Hashtable();
                // The employee's department fills the {DepID} placeholder when a contract code is
                // generated from the rule.
                string sDepId = dt.Rows[0]["DepartmentID"].ToString();
                roleValue.Add(("{DepID}"), sDepId);

                DataTable dtRule = new DataTable();
                // Auto-numbering applies only when this parameter row exists and holds "1";
                // otherwise the code built above stays editable.
                COSystemLib.DataSource.Query("select paramValue from system_paramvalue where paramtypeid='10405015'", null, dtRule);
                if (dtRule.Rows.Count > 0 && dtRule.Rows[0]["paramValue"].ToString().Equals("1"))
                {
                    // The generated code has every "&" removed and is made read-only.
                    // btnSave_Click uses that read-only flag to decide whether to call
                    // ConfirmRoleCode after saving.
                    this.contractCode.Text = PublicFuction.GetRoleCode(roleValue, "104001").Replace("&", "");
                    this.contractCode.ReadOnly = true;
                }

            }
        }
        /// <summary>
        /// Fills the form from an existing contract found by ViewState["ID"]. It chooses between
        /// showing a termination date (TypeID "3") and showing the stored contract dates.
        /// </summary>
        protected override void setData()
        {
            Contract contract = new Contract();
            contract.findById(this.ViewState["ID"].ToString());
            // TypeID starts as the contract's Status and is switched to "3" below when the
            // employee has left or a later suspension is recorded.
            this.ViewState["TypeID"] = contract.fieldByName("Status").ToString();//合同换签类别，值来源对应数据字典表中的编码ID
            this.contractCode.Text = contract.fieldByName("contractCode").ToString();

            //函数中并没有在第三个参数传"Status",默认查询参数不管员工是否离职都能查询到此人最新合同
            //上次签订日期
            this.ViewState["SignDate"] = contract.fieldByName("SignDate").ToString();
            this.ViewState["BeginDate"] = contract.fieldByName("BeginDate").ToString();
            this.ViewState["EndDate"] = contract.fieldByName("EndDate").ToString();
            this.ViewState["BalkDate"] = contract.fieldByName("BalkDate").ToString();
            DataTable dt = new DataTable();
            // The second argument passes the current contract ID to findLastContract, and the
            // first returned row supplies UpSignDate and UpEndDate.
            dt = contract.findLastContract(this.ViewState["UserID"].ToString(), this.ViewState["ID"].ToString());
            if (dt.Rows.Count > 0)
            {
                this.ViewState["UpSignDate"] = dt.Rows[0]["SignDate"].ToString();
                this.ViewState["UpEndDate"] = dt.Rows[0]["EndDate"].ToString();
            }

            //员工是否离职
            SystemUsers user = new SystemUsers();
            user.findByfldName("UserID", this.ViewState["UserID"].ToString());
            // For a resigned employee, the termination date is taken from the user's Children
            // field and parsed as a date.
            if (user.fieldByName("IsDifficulty").ToString().Equals("3"))
            {
                this.ViewState["TypeID"] = "3";
                this.ViewState["BalkDate"] = COSystemLib.Base.PublicFuction.CNullToDate(user.fieldByName("Children")).ToShortDateString();//中止日期
            }
            else
            {
                //取得最后变动记录判断是否存在中止合同
                DataTable dtF = new DataTable();
                // Reads the employee's latest change record of type "4". Its ForceDate counts only
                // when it falls after the stored sign date.
                dtF = new ChangeDetail().LastChargeDetail(this.ViewState["UserID"].ToString(), "4");
                if (dtF.Rows.Count > 0 && PublicFuction.CNullToDate(dtF.Rows[0]["ForceDate"]) > PublicFuction.CNullToDate(this.ViewState["SignDate"]))//中止合同日期大于合同签订日期，则该员工不能变动合同类型
                {
                    this.ViewState["TypeID"] = "3";
                    this.ViewState["BalkDate"] = COSystemLib.Base.PublicFuction.CNullToDate(dtF.Rows[0]["ForceDate"]).ToShortDateString();//中止日期
                }
            }

            string typeID = this.ViewState["TypeID"].ToString();
            switch (typeID)
            {
                // In the termination case the sign date box shows the termination date under the
                // label "中止日期", the Tab table is hidden and the code cannot be edited.
                case "3":
                    this.signDate.Text = PublicFuction.CNullToDate(this.ViewState["BalkDate"]).ToShortDateString();
                    this.signDateLab.Text = "中止日期";
                    this.Tab.Visible = false;
                    this.contractCode.Enabled = false;//不让改合同编号
                    break;
                default:
                    this.signDate.Text = PublicFuction.CNullToDate(contract.fieldByName("SignDate")).ToShortDateString();
                    this.beginDate.Text = PublicFuction.CNullToDate(contract.fieldByName("BeginDate")).ToShortDateString();
                    this.endDate.Text = PublicFuction.CNullToDate(contract.fieldByName("EndDate")).ToShortDateString();
                    this.remark.Text = contract.fieldByName("Remark").ToString();
                    break;
            }
            //试用期开始日期
            if (contract.fieldByName("ProbationDate") != null && !contract.fieldByName("ProbationDate").ToString().Equals(""))
            {
                // The probation date is formatted only when a non-empty value is stored; otherwise
                // the box is cleared.
                this.probationDate.Text = PublicFuction.CNullToDate(contract.fieldByName("ProbationDate"), "yyyy-MM-dd");
            }
            else
            {
                this.probationDate.Text = "";
            }
            // The dropdowns are bound with the stored values preselected, so an unknown stored
            // value leaves the default choice.
            new BindData("10405011", this.contractType, 1, contract.fieldByName("ContractType").ToString());
            new BindData("3", this.contractTimeType, 1, contract.fieldByName("ContractTimeType").ToString());
            new BindData("3", this.isAgreement, 1, contract.fieldByName("IsAgreement").ToString());
            // A contract that already has a code keeps it read-only; an empty code can still be
            // typed in.
            if (this.contractCode.Text != null && !this.contractCode.Text.Equals(""))
            {
                this.contractCode.ReadOnly = true;
            }
            else
            {
                this.contractCode.ReadOnly = false;
            }
        }
        /// <summary>
        /// Copies the form into pageData, which btnSave_Click reads back. The dropdowns need a
        /// selected item or SelectedItem.Value fails.
        /// </summary>
        protected override void getData()
        {
            pageData.add("contractCode", this.contractCode.Text);
            pageData.add("signDate", this.signDate.Text);
            pageData.add("beginDate", this.beginDate.Text);
            pageData.add("endDate", this.endDate.Text);
            pageData.add("remark", this.remark.Text);
            pageData.add("contractType", this.contractType.SelectedItem.Value);
            pageData.add("contractTimeType", this.contractTimeType.SelectedItem.Value);
            pageData.add("isAgreement", this.isAgreement.SelectedItem.Value);
            pageData.add("probationDate", this.probationDate.Text);
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit, keeping the designer's wiring ahead of
            // the base page's initialization.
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

        protected void btnBack_Click(object sender, System.EventArgs e)
        {
            // Returns to the list for the same employee without saving anything.
            Response.Redirect("ContractList.aspx?userid=" + this.ViewState["UserID"].ToString());
        }//End Function

        /// <summary>
        /// Runs the checks in a fixed order and saves only if all of them pass. getData must run
        /// first because every check reads pageData.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            this.getData();
            // Skipped when the two stored dates are equal. Otherwise, a start date before
            // defBeginDate or an end date after defEndDate only shows a warning, and execution
            // continues to the checks below.
            if (!this.ViewState["defBeginDate"].ToString().Equals(this.ViewState["defEndDate"].ToString())
                && (PublicFuction.CStrToDate(this.pageData.getValue("beginDate")) < PublicFuction.CStrToDate(this.ViewState["defBeginDate"].ToString()) ||
                        PublicFuction.CStrToDate(this.pageData.getValue("endDate")) > PublicFuction.CStrToDate(this.ViewState["defEndDate"].ToString())))
            {
                PublicFuction.PopMsg("警告:业委会服务合同最晚起始日期为[" + this.ViewState["defBeginDate"] + "]最早截止日期为[" + this.ViewState["defEndDate"] + "],员工合同日期的起止时间段不在该时间内!");
            }
            // A start date later than the end date blocks the save.
            if (PublicFuction.CStrToDate(this.pageData.getValue("beginDate")) > PublicFuction.CStrToDate(this.pageData.getValue("endDate")))
            {
                PublicFuction.PopMsg("合同结束日期不能大于合同开始日期!");
            }
            else
            {
                // If the latest change record is type "5", the new start date may not be earlier
                // than that record's ForceDate; the message calls this the reinstatement date.
                DataTable dt = new ChangeDetail().LastChargeDetail(this.ViewState["UserID"].ToString());
                if (dt.Rows.Count > 0 && dt.Rows[0]["TypeID"].ToString().Equals("5") && (PublicFuction.CNullToDate(this.pageData.getValue("beginDate")) < PublicFuction.CNullToDate(dt.Rows[0]["ForceDate"])))
                {
                    PublicFuction.PopMsg("复职员工新签合同开始日期不能小于员工复职日期!");
                }
                else
                {
                    // The new sign date may not be earlier than the sign date of the latest
                    // contract. Equal dates pass.
                    DataTable dtU = new Contract().findLastContract(this.ViewState["UserID"].ToString(), null);
                    if (dtU.Rows.Count > 0 && (PublicFuction.CNullToDate(dtU.Rows[0]["SignDate"]) > PublicFuction.CStrToDate(this.pageData.getValue("signDate"))))
                    {

                        PublicFuction.PopMsg("本次签订日期不能小于上次合同签订日期!");
                    }
                    else if (PublicFuction.CStrToDate(this.pageData.getValue("beginDate")) > PublicFuction.CStrToDate(this.pageData.getValue("endDate")))
                    {
                        PublicFuction.PopMsg("合同结束日期不能大于合同开始日期!");
                    }
                    else
                    {
                        Hashtable parms = new Hashtable();
                        Contract contr = new Contract();
                        // The new ContractID is the current maximum business ID plus one, read
                        // just before the insert.
                        parms.Add("ContractID", (contr.getMaxBusinessId() + 1));
                        parms.Add("ContractCode", this.pageData.getValue("contractCode"));
                        parms.Add("Number", this.Number.Text);
                        parms.Add("NumAfter2008", this.NumAfter2008.Text);
                        parms.Add("UserID", this.ViewState["UserID"].ToString());
                        parms.Add("SignStatus", this.SignStatus.SelectedValue);
                        parms.Add("signDate", this.pageData.getValue("signDate"));
                        parms.Add("beginDate", this.pageData.getValue("beginDate"));
                        parms.Add("endDate", this.pageData.getValue("endDate"));
                        // The operator is the logged-in user from Session, while UserID is the
                        // employee the contract belongs to.
                        parms.Add("operatorUserID", this.Session["UserID"].ToString());
                        parms.Add("registerDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        parms.Add("remark", this.pageData.getValue("remark"));
                        parms.Add("contractType", this.pageData.getValue("contractType"));
                        parms.Add("contractTimeType", this.pageData.getValue("contractTimeType"));
                        parms.Add("isAgreement", this.pageData.getValue("isAgreement"));
                        parms.Add("probationDate", this.pageData.getValue("probationDate"));
                        // Each new contract is stored with Status "1", the value clearData checks
                        // when looking for an open-ended contract.
                        parms.Add("Status", "1");
                        parms.Add("FileID", this.FileID.Value);
                        parms.Add("FileName", this.FileName.Value);

                        long newcontractID = 0;
                        // The new contract ID comes back through the ref parameter, and only a
                        // value above zero is treated as success. With zero, no message is shown
                        // and the page stays as it is.
                        new Contract().Add(parms, ref newcontractID);
                        if (newcontractID > 0)
                        {
                            #region 日志记录
                            string msg = "";
                            // Builds the log text from the visible selections. The fixed-term
                            // choice, the agreement choice and the end date are included only when
                            // they are set.
                            msg = "新增合同记录,签订类型" + SignStatus.SelectedItem.Text + ",合同编号:" +
                                contractCode.Text + ",签订次数:" + Number.Text + ",其中2008年后的签订次数:" + NumAfter2008.Text +
                                ",合同类型:" + contractType.SelectedItem.Text +
                                (PublicFuction.CNullToInt(contractTimeType.SelectedItem.Value) > 0 ? ",是否固定期限:" + contractTimeType.SelectedItem.Text : "") +
                                (PublicFuction.CNullToInt(isAgreement.SelectedItem.Value) > 0 ? ",是否签岗位协议:" + isAgreement.SelectedItem.Text : "") +
                                ",合同签订日期:" + signDate.Text + ",合同开始日期:" + beginDate.Text + (endDate.Text.Length > 0 ? ",合同结束日期:" + endDate.Text : "");
                            new SystemOperationLog().add(msg, "1040051050", "UserID", PublicFuction.CNullToInt64(this.ViewState["UserID"]));
                            #endregion
                            // When the code was generated from the rule (read-only),
                            // ConfirmRoleCode is called for the same rule "104001" after the
                            // insert succeeds.
                            if (this.contractCode.ReadOnly == true)
                            {
                                PublicFuction.ConfirmRoleCode("104001", null, null, null);
                            }

                            PublicFuction.PopMsg("保存成功!");
                            // Shows the success message, then returns to the employee's contract
                            // list.
                            PublicFunction.UrlGoTo("ContractList.aspx?userid=" + this.ViewState["UserID"].ToString());
                        }
                    }
                }
            }

        }
    }
}
