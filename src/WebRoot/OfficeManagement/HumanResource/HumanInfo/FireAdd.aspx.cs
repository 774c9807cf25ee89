namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using AjaxPro;
    using COSystemLib;
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using HumanResourceLib.HumanInfo;
    using System;
    using System.Collections;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using WebRoot.OfficeManagement.HumanResource.MonthClosing;

    public class FireAdd : BasePage
    {
        /// <summary>
        /// Shared ChangeDetail instance. clearData reads the last dismissal through it (and may
        /// replace it), and the private Save calls add or update on it.
        /// </summary>
        private ChangeDetail cd = new ChangeDetail();
        protected CheckBox cancleCN;
        protected CompareValidator Comparevalidator3;
        /// <summary>
        /// Shown or hidden by clearData according to the parameter row with ParamValueID 20 and
        /// ParamValue '1' returned by queryParam(10400510).
        /// </summary>
        protected HtmlGenericControl chksalaryEndDateType;
        protected TextBox DimissionReason;
        protected DropDownList DimissionReasonID;
        protected HtmlForm myForm;
        protected Label fireTypeLab;
        protected DropDownList fireType;
        protected HtmlInputButton btnSave;
        protected HtmlInputButton btnBack;
        protected HtmlInputText InsuranceEndDate;
        protected DropDownList issuranceInfo;
        protected Label Label1;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label remarkLab;
        protected TextBox remark;
        protected HtmlInputText SalaryMoney;
        protected TextBox salaryEndDate;
        /// <summary>
        /// Writes the operation log entry that follows each successful save.
        /// </summary>
        private SystemOperationLog sol = new SystemOperationLog();
        protected Label signDateLab;
        private SystemUsers su = new SystemUsers();
        protected RequiredFieldValidator Requiredfieldvalidator2;
        protected CheckBox IsBlackList;
        protected CheckBox IsSalary;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected CompareValidator salaryEndDateType;
        protected ValidationSummary ValidationSummary1;
        protected TextBox workEndDate;

        /// <summary>
        /// Entry point the client script calls. ReadWrite session access lets SystemUsers.UserID
        /// and the Authorization check see the caller's session.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Save(string SaveString)
        {
            // Every later step reads the submitted fields from this table by key, e.g. UserID, ID,
            // WorkEndDate, FireType, IssuranceInfo and IsSalary.
            Hashtable htRow = PublicFunction.Str2HashTable(SaveString);
            // A missing or non-numeric UserID becomes 0 through CNullToInt64, so the lookup simply
            // finds no user and the not-found branch answers.
            DataTable dataTable = new SystemUsers().findUser(PublicFuction.CNullToInt64(htRow["UserID"]).ToString());
            ReturnCode returnCode = new ReturnCode {
                Code = 100
            };
            // The permission check comes before validation and writing, so a caller without modify
            // rights gets -100 and nothing is written.
            if (!new Authorization("10400510").Modify)
            {
                returnCode.Code = -100;
                returnCode.Summary = "您没有修改权限！";
                return PublicFunction.escape(PublicFunction.Code2Json(returnCode));
            }
            if (dataTable.Rows.Count < 1)
            {
                returnCode.Code = -100;
                returnCode.Summary = "没有找到指定员工！";
                return PublicFunction.escape(PublicFunction.Code2Json(returnCode));
            }
            // Only the first matching row is used. It supplies the join date, department, post and
            // the other snapshot values copied into the record.
            DataRow dr = dataTable.Rows[0];
            // Only validation sits inside this try block. An exception raised while checking comes
            // back as a -100 result carrying the exception message.
            try
            {
                returnCode = this.ChkSave(htRow, dr);
                if (returnCode.Code < 0)
                {
                    return PublicFunction.escape(PublicFunction.Code2Json(returnCode));
                }
            }
            catch (Exception exception)
            {
                returnCode.Code = -100;
                returnCode.Summary = exception.Message;
                return PublicFunction.escape(PublicFunction.Code2Json(returnCode));
            }
            // ChkSave returns 100 on success, so the write runs only after every check has passed.
            if (returnCode.Code > 0)
            {
                returnCode = this.Save(htRow, dr);
            }
            return PublicFunction.escape(PublicFunction.Code2Json(returnCode));
        }
        /// <summary>
        /// Runs cheap checks first, then database checks, and returns at the first failure. Each
        /// failure returns Code -100 and a single message; success returns 100.
        /// </summary>
        private ReturnCode ChkSave(Hashtable ht, DataRow User)
        {
            ReturnCode returnCode = new ReturnCode();
            // 0x7d0 is 2000. GetLength counts encoded bytes, not characters, so the limit applies
            // to the byte size of the trimmed reason text.
            if (this.GetLength(ht["DimissionReason"].ToString()) > 0x7d0)
            {
                returnCode.Code = -100;
                returnCode.Summary = "离职原因内容过长！\n";
                return returnCode;
            }
            if (this.GetLength(ht["Remark"].ToString()) > 100)
            {
                returnCode.Code = -100;
                returnCode.Summary = "备注内容过长！\n";
                return returnCode;
            }
            // Rule: the dismissal date may equal the join date ("workdate") but may not come
            // before it.
            if (PublicFuction.CNullToDate(ht["WorkEndDate"]) < PublicFuction.CNullToDate(User["workdate"]))
            {
                returnCode.Code = -100;
                returnCode.Summary = returnCode.Summary + "离职日期必须大于等于入职日期！\n";
                return returnCode;
            }
            DataTable dataTable = null;
            // A positive ID means an existing record is being edited.
            if (PublicFuction.CNullToInt64(ht["ID"]) > 0L)
            {
                // Builds a filter such as " And A.UserID=5 And A.ID !=12 " so that the record
                // being edited is left out when finding the latest other change.
                object[] objArray = new object[] { " And A.UserID=", PublicFuction.CNullToInt64(ht["UserID"]), " And A.ID !=", PublicFuction.CNullToInt64(ht["ID"]), " " };
                dataTable = new ChangeDetail().QueryLastDetail(string.Concat(objArray));
                // The new end date may not come before the effective date (ForceDate) of the
                // latest other change. With no other change, the check is skipped.
                if ((dataTable.Rows.Count > 0) && (PublicFuction.CNullToDate(ht["WorkEndDate"]) < PublicFuction.CNullToDate(dataTable.Rows[0]["ForceDate"])))
                {
                    returnCode.Code = -100;
                    returnCode.Summary = "离职日期必须大于等于最后一次变动日期！\n";
                    return returnCode;
                }
            }
            else
            {
                if (User["IsDifficulty"].ToString().Equals("3"))
                {
                    returnCode.Code = -100;
                    returnCode.Summary = "员工已经离职！\n";
                    return returnCode;
                }
                dataTable = new ChangeDetail().QueryLastDetail(" And A.UserID=" + PublicFuction.CNullToInt64(ht["UserID"]) + " ");
                // "4" is the same type code the private Save passes to cd.add, so a latest change
                // that is already a dismissal blocks another one.
                if ((dataTable.Rows.Count > 0) && dataTable.Rows[0]["TypeID"].ToString().Equals("4"))
                {
                    returnCode.Code = -100;
                    returnCode.Summary = "已经存在离职记录！\n";
                    return returnCode;
                }
                if ((dataTable.Rows.Count > 0) && (PublicFuction.CNullToDate(ht["WorkEndDate"]) < PublicFuction.CNullToDate(dataTable.Rows[0]["ForceDate"])))
                {
                    returnCode.Code = -100;
                    returnCode.Summary = "离职日期必须大于等于最后一次变动日期！\n";
                    return returnCode;
                }
            }
            // Applies only when an insurance option is chosen. The employee's latest insurance
            // date from UserMaxDate may not be later than the dismissal date.
            if ((PublicFuction.CNullToInt64(ht["IssuranceInfo"]) > 0L) && (new Insurance().UserMaxDate(PublicFuction.CNullToInt64(ht["UserID"])) > PublicFuction.CNullToDate(ht["WorkEndDate"])))
            {
                returnCode.Code = -100;
                returnCode.Summary = "最近一次参保日期大于离职日期，若需要设置当前日期离职请先删除还未发生的参保记录！\n";
                return returnCode;
            }
            returnCode.Code = 100;
            returnCode.Summary = "检查通过！\n";
            return returnCode;
        }

        /// <summary>
        /// Fills the form for ViewState["userId"] on first load. The result is one of three cases:
        /// the current dismissal record for editing (ViewState["ID"] set), a pending application
        /// copied into a new entry, or blank fields.
        /// </summary>
        protected override void clearData()
        {
            new BindData("10405008", this.issuranceInfo, 1, "");
            // Options "1" and "3" are removed from the bound insurance list, so the user can pick
            // only the options that remain.
            this.issuranceInfo.Items.Remove(this.issuranceInfo.Items.FindByValue("1"));
            this.issuranceInfo.Items.Remove(this.issuranceInfo.Items.FindByValue("3"));
            // 0 marks a new record. It is replaced only when an existing dismissal is loaded
            // below.
            this.ViewState["ID"] = 0;
            if ((this.ViewState["userId"] != null) && !this.ViewState["userId"].ToString().Equals(""))
            {
                string[] strArray;
                this.su.findByfldName("UserID", this.ViewState["userId"].ToString());
                this.ViewState["UserName"] = this.su.fieldByName("UserName").ToString();
                this.cd.findLastFire(this.ViewState["userId"].ToString());
                // A dismissal dated before the employee's current join date is ignored. So for
                // someone who rejoined, only a dismissal on or after the latest join date is
                // treated as current and opened for editing.
                if ((this.cd.RowsCount > 0) && (PublicFuction.CNullToDate(this.cd.fieldByName("ForceDate")) >= PublicFuction.CNullToDate(this.su.fieldByName("workdate"))))
                {
                    this.ViewState["ID"] = this.cd.fieldByName("ID").ToString();
                    new BindData("22", this.fireType, 1, this.cd.fieldByName("isCancleWorkNo").ToString());
                    // When isCancleWorkNo is "2", the reason is shown as free text and the reason
                    // list is left unselected. Otherwise the stored DimissionReasonID is selected
                    // and the text box is cleared.
                    if (this.cd.fieldByName("isCancleWorkNo").ToString() == "2")
                    {
                        new BindData("1040051062", this.DimissionReasonID, 1, "");
                        this.DimissionReason.Text = this.cd.fieldByName("DimissionReason").ToString();
                    }
                    else
                    {
                        new BindData("1040051062", this.DimissionReasonID, 1, this.cd.fieldByName("DimissionReasonID").ToString());
                        this.DimissionReason.Text = "";
                    }
                    this.workEndDate.Text = PublicFuction.CNullToDate(this.cd.fieldByName("ForceDate"), "yyyy-MM-dd");
                    this.salaryEndDate.Text = PublicFuction.CNullToDate(this.cd.fieldByName("salaryEndDate"), "yyyy-MM-dd");
                    this.remark.Text = this.cd.fieldByName("summary").ToString();
                    // OtherInfo is read by the positions the private Save writes: index 0 is the
                    // insurance option and index 4 is the insurance end date. For example,
                    // "2|Name|W|B|E" selects option 2 and shows E.
                    strArray = this.cd.fieldByName("OtherInfo").ToString().Split(new char[] { '|' });
                    if ((strArray.Length > 0) && !strArray[0].Equals(""))
                    {
                        this.issuranceInfo.ClearSelection();
                        this.issuranceInfo.Items.FindByValue(strArray[0]).Selected = true;
                    }
                    this.InsuranceEndDate.Value = ((strArray.Length > 4) && !strArray[4].Equals(string.Empty)) ? PublicFuction.CNullToDate(strArray[4], "yyyy-MM-dd") : string.Empty;
                    this.IsSalary.Checked = this.cd.fieldByName("IsSalary").ToString().Equals("1");
                    this.IsBlackList.Checked = this.cd.fieldByName("IsBlackList").ToString().Equals("1");
                    this.SalaryMoney.Value = this.cd.fieldByName("SalaryMoney").ToString();
                    // This branch returns early and skips the common tail at the end of the
                    // method, so it sets chksalaryEndDateType visibility itself.
                    DataTable dataTable = new SystemParamValue().queryParam(10400510L);
                    this.chksalaryEndDateType.Visible = dataTable.Select("ParamValueID=20 And ParamValue='1'").Length > 0;
                    return;
                }
                else if (this.su.fieldByName("FlowStatus").ToString().Equals("61"))
                {
                    // A fresh ChangeDetail replaces the one loaded by findLastFire, so fieldByName
                    // below reads the application row.
                    this.cd = null;
                    this.cd = new ChangeDetail();
                    this.cd.findLastFireApp(this.ViewState["userId"].ToString());
                    if (this.cd.RowsCount > 0)
                    {
                        new BindData("22", this.fireType, 1, this.cd.fieldByName("isCancleWorkNo").ToString());
                        if (this.cd.fieldByName("isCancleWorkNo").ToString() == "2")
                        {
                            new BindData("1040051062", this.DimissionReasonID, 1, "");
                            this.DimissionReason.Text = this.cd.fieldByName("DimissionReason").ToString();
                            // Here the blacklist box follows isCancleWorkNo: checked when it is
                            // "2", cleared otherwise. The existing-record branch instead reads the
                            // stored IsBlackList.
                            this.IsBlackList.Checked = true;
                        }
                        else
                        {
                            new BindData("1040051062", this.DimissionReasonID, 1, this.cd.fieldByName("DimissionReasonID").ToString());
                            this.DimissionReason.Text = "";
                            this.IsBlackList.Checked = false;
                        }
                        this.workEndDate.Text = PublicFuction.CNullToDate(this.cd.fieldByName("ForceDate"), "yyyy-MM-dd");
                        this.salaryEndDate.Text = PublicFuction.CNullToDate(this.cd.fieldByName("salaryEndDate"), "yyyy-MM-dd");
                        this.remark.Text = this.cd.fieldByName("summary").ToString();
                        strArray = this.cd.fieldByName("OtherInfo").ToString().Split(new char[] { '|' });
                        if ((strArray.Length > 0) && !strArray[0].Equals(""))
                        {
                            this.issuranceInfo.ClearSelection();
                            this.issuranceInfo.Items.FindByValue(strArray[0]).Selected = true;
                        }
                    }
                    else
                    {
                        // No application exists although FlowStatus says "61", so FlowStatus is
                        // cleared in the database and the form is shown blank.
                        ParameterList userParameters = new ParameterList();
                        userParameters.addParameter("@UserID", SqlDbType.VarChar, 50, this.ViewState["userId"].ToString());
                        DataSource.Execute("Update System_Users Set FlowStatus=null Where UserID=@UserID \n", userParameters);
                        new BindData("22", this.fireType, 1, "");
                        new BindData("1040051062", this.DimissionReasonID, 1, "");
                        this.DimissionReason.Text = "";
                        this.workEndDate.Text = "";
                        this.salaryEndDate.Text = "";
                        this.remark.Text = "";
                        this.cancleCN.Checked = false;
                        this.IsBlackList.Checked = false;
                        // The blank form selects insurance option "0". Selection of that value is
                        // all that clearData does with it, and ChkSave and the private Save treat
                        // only values above 0 as a chosen insurance option.
                        this.issuranceInfo.Items.FindByValue("0").Selected = true;
                    }
                }
                else
                {
                    new BindData("22", this.fireType, 1, "");
                    new BindData("1040051062", this.DimissionReasonID, 1, "");
                    this.DimissionReason.Text = "";
                    this.workEndDate.Text = "";
                    this.salaryEndDate.Text = "";
                    this.remark.Text = "";
                    this.cancleCN.Checked = false;
                    this.IsBlackList.Checked = false;
                    this.issuranceInfo.Items.FindByValue("0").Selected = true;
                }
            }
            else
            {
                new BindData("22", this.fireType, 1, "");
                new BindData("1040051062", this.DimissionReasonID, 1, "");
                this.DimissionReason.Text = "";
                this.workEndDate.Text = "";
                this.salaryEndDate.Text = "";
                this.remark.Text = "";
                this.cancleCN.Checked = false;
                this.IsBlackList.Checked = false;
                this.issuranceInfo.Items.FindByValue("0").Selected = true;
            }
            // Shared by every path that does not return early. The same parameter rule as above
            // decides whether chksalaryEndDateType is shown.
            DataTable paramValue = new SystemParamValue().queryParam(10400510L);
            this.chksalaryEndDateType.Visible = paramValue.Select("ParamValueID=20 And ParamValue='1'").Length > 0;
        }

        /// <summary>
        /// Returns 0 for the empty string; otherwise the byte count of the trimmed text in the
        /// platform default encoding. For example, "abc" gives 3, while a character outside
        /// single-byte range can count as several bytes.
        /// </summary>
        public int GetLength(string StrLength)
        {
            if (StrLength != "")
            {
                return Encoding.Default.GetByteCount(StrLength.Trim());
            }
            return 0;
        }

        public void InsuranceGo(Hashtable ht)
        {
            if (new SystemParamValue().getParamValue("10400511", "1").Equals("1"))
            {
                try
                {
                    ParameterList list = new ParameterList();
                    IDictionaryEnumerator enumerator = ht.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        // Every value is sent as VarChar of up to 0x7d0 (2000). Values become text
                        // through ToString, so the caller may pass either strings or numbers.
                        list.addParameter(enumerator.Key.ToString(), SqlDbType.VarChar, 0x7d0, enumerator.Value.ToString());
                    }
                    DataSource.RunProc("HumanResource_Insurance_End", list);
                    list.clareParameters();
                }
                catch
                {
                }
            }
        }

        private void InitializeComponent()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// AjaxPro registration runs on every request so that the client proxies for MonthClosing
        /// and FireAdd are emitted. Initialisation runs only on the first request, because later
        /// postbacks keep their state in ViewState.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(MonthClosing));
            Utility.RegisterTypeForAjax(typeof(FireAdd));
            if (!this.IsPostBack)
            {
                Authorization authorization = new Authorization("10400510");
                if (!authorization.Modify)
                {
                    // Hiding the button only affects the page. The public Save repeats the same
                    // authorization check on the server.
                    this.btnSave.Visible = false;
                }
                // The target employee comes from the query string and the registering person from
                // the session. clearData below depends on ViewState["userId"], so it must be set
                // first.
                this.ViewState["userId"] = PublicFuction.CNullToStr(base.Request.QueryString["userid"]);
                this.ViewState["registerPerson"] = base.getSession("userid").ToString();
                this.clearData();
            }
        }

        /// <summary>
        /// Returns an escaped string of the form "code§payload": "100§0" when the parameter value
        /// is "0", "100§1" for any other value, and "-100§message" when the row is missing or the
        /// query fails.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string UsingBlackList()
        {
            string str = "";
            try
            {
                DataTable table = new DataTable();
                ReturnCode code = new ReturnCode();
                string paramTypeId = "10400550";
                // The parameter type id is a fixed constant, and only the row with ParamValueID 1
                // is read.
                code = DataSource.Query("select ParamValue from System_ParamValue where ParamValueID = 1 and ParamTypeID = '" + paramTypeId + "'", null, table);
                if (code.Code > 0)
                {
                    if ((table != null) && (table.Rows.Count > 0))
                    {
                        if (table.Rows[0]["ParamValue"].ToString() == "0")
                        {
                            str = "100§0";
                        }
                        else
                        {
                            str = "100§1";
                        }
                    }
                    else
                    {
                        str = "-100§【是否启用黑名单管理】参数不存在！请联系管理员！";
                    }
                }
                else
                {
                    str = "-100§查询参数时出错，错误原因：" + code.Message;
                }
            }
            catch (Exception exception)
            {
                str = "-100§查询参数时出错，错误原因：" + exception.Message;
            }
            // The JScript escape encodes the result so it can be decoded on the client, in the
            // same way the public Save escapes its JSON.
            return Microsoft.JScript.GlobalObject.escape(str);
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Server.Transfer passes the same employee id on to UserInfo.aspx without a client
            // round trip.
            base.Server.Transfer("UserInfo.aspx?userid=" + this.ViewState["userId"].ToString());
        }
        /// <summary>
        /// Updates the System_users row to match the dismissal. If the end date has been reached,
        /// the employee is marked as left; if it is still ahead, an edited record puts back the
        /// status kept with the change detail. The value passed as IsNoSalary is the form's
        /// IsSalary.
        /// </summary>
        private void todo(long ID, long UserID, int IsNoSalary, string workEndDate, string cancleCN, string IsBlackList)
        {
            string sql = "Declare @OldIsSalary int,@UserStatus int \n";
            if (ID > 0)
            {
                // Only when editing: loads the salary flag and status saved with that
                // change-detail record, so the future-date branch can put them back.
                sql = sql + " Select @OldIsSalary=OldIsSalary,@UserStatus=UserStatus From HR_ChangeDetail Where ID=" + ID + " \n";
            }
            
            sql = sql + " Update System_users Set  FlowStatus=null,IsBlackList=@IsBlackList,  \n";
            // Both sides are compared as dates without time, so an end date equal to today counts
            // as already reached.
            if (PublicFuction.CStrToDate(workEndDate) <= PublicFuction.CStrToDate(System.DateTime.Now.ToShortDateString()))
            {
                // isDifficulty '3' is the value ChkSave later treats as "already left". Children
                // receives the end date through the @WorkEndDate parameter.
                sql = sql + " isDifficulty='3',Children=@WorkEndDate,";

                if (cancleCN == "1")
                {
                    sql = sql + "CertificateName='', ";
                }
                if (IsNoSalary > 0)
                {
                    sql = sql + "IsSalary=0, ";
                }
                else
                {
                    if (ID > 0)
                    {
                        // When editing with no salary settlement, IsSalary falls back to the saved
                        // OldIsSalary, or 0 when that is null.
                        sql = sql + " IsSalary=IsNull(@OldIsSalary,0), \n";
                    }
                }
                sql = sql + "userStatus=" + "2" + ",   \n";
            }
            else
            {
                if (ID > 0)
                {
                    // A future end date on an edited record undoes a status that may have been
                    // applied earlier: IsSalary comes from OldIsSalary, isDifficulty from
                    // UserStatus (2 when null), and Children is cleared.
                    sql = sql + " IsSalary=IsNull(@OldIsSalary,0),isDifficulty=IsNull(@UserStatus,2),Children=Null, \n";
                }
            }
            // Every earlier fragment ends with a comma, so the no-op UserID=UserID closes the SET
            // list. For example, a new record with a future date gives "Update System_users Set
            // FlowStatus=null,IsBlackList=@IsBlackList, UserID=UserID Where UserID='5'".
            sql = sql + "UserID=UserID  Where UserID='" + UserID + "' \n";
            Contract c = new Contract();
            // Contract.Balk receives the end date and user id before the user row is updated.
            c.Balk(workEndDate, UserID.ToString());
            ParameterList parameters = new ParameterList();
            parameters.addParameter("@IsBlackList", SqlDbType.VarChar, 10, IsBlackList);
            parameters.addParameter("@WorkEndDate", SqlDbType.VarChar, 50, workEndDate);
            DataSource.Execute(sql, parameters);
        }

        private COSystemLib.Base.ReturnCode Save(Hashtable ht, DataRow User)
        {
            COSystemLib.Base.ReturnCode code = new COSystemLib.Base.ReturnCode();
            string str = string.Empty;
            if (PublicFuction.CNullToInt(ht["IssuranceInfo"]) > 0)
            {
                // Layout: option|name|workDate|beginWorkDate|InsuranceEndDate. With option 2 this
                // gives "2|Name|W|B|E"; with no option the leading "|" keeps the positions, giving
                // "||W|B|E", so clearData still finds the date at index 4.
                str = str + ht["IssuranceInfo"].ToString() + "|" + ht["IssuranceInfoName"].ToString();
            }
            else
            {
                str = str + "|";
            }
            str = str + "|" + User["workDate"].ToString() + "|" + User["beginWorkDate"].ToString();
            str = str + "|" + ht["InsuranceEndDate"].ToString();
            ht["IssuranceInfoType"] = str;
            // Same branch choice as ChkSave: a positive ID updates that record, otherwise a new
            // record is added.
            if (PublicFuction.CNullToInt64(ht["ID"]) > 0L)
            {
                int num = cd.update("4", User["UserName"].ToString() + "离职" + ht["FireTypeName"].ToString(), ht["UserID"].ToString(), User["DepartmentID"].ToString(), User["Post"].ToString(), User["Business"].ToString(), User["SalaryLevel"].ToString(), null, null, null, null, ht["Remark"].ToString(), null, ht["FireType"].ToString(), User["certificateName"].ToString(), ht["WorkEndDate"].ToString(), ht["SalaryEndDate"].ToString(), ht["IssuranceInfoType"].ToString(), SystemUsers.UserID.ToString(), PublicFuction.CNullToInt64(ht["ID"]).ToString(), ht["DimissionReasonID"].ToString(), ht["DimissionReason"].ToString().Trim());
                if (num == 100)
                {
                    this.todo(PublicFuction.CNullToInt64(ht["ID"]), PublicFuction.CNullToInt64(ht["UserID"]), PublicFuction.CNullToInt(ht["IsSalary"]), ht["WorkEndDate"].ToString(), ht["cancleCN"].ToString(), ht["IsBlackList"].ToString());
                    Hashtable hashtable = new Hashtable();
                    // The insurance end date falls back to the dismissal date when left empty.
                    hashtable.Add("@Date", (ht["InsuranceEndDate"] == null) || ht["InsuranceEndDate"].ToString().Equals(string.Empty) ? ht["WorkEndDate"].ToString() : ht["InsuranceEndDate"].ToString());
                    hashtable.Add("@IssuranceInfo", ht["IssuranceInfo"].ToString());
                    hashtable.Add("@UserID", ht["UserID"].ToString());
                    hashtable.Add("@ActionUserID", SystemUsers.UserID);
                    // On edit, InsuranceGo always runs and also receives the change-detail id. The
                    // new-record path calls it only when an insurance option was chosen.
                    hashtable.Add("@ChangeDetailID", PublicFuction.CNullToInt64(ht["ID"]));
                    this.InsuranceGo(hashtable);
                    Hashtable hashtable1 = new Hashtable();
                    hashtable1.Add("IsSalary", PublicFuction.CNullToInt(ht["IsSalary"]));
                    hashtable1.Add("SalaryMoney", ht["SalaryMoney"].ToString());
                    // Stores the settlement flag and amount against the existing record id.
                    new ChangeDetail().Edit(hashtable1, PublicFuction.CNullToInt64(ht["ID"]), PublicFuction.CNullToInt64(ht["UserID"]));
                    object[] objArray = new object[] { "修改员工", User["UserName"].ToString(), "的离职记录,离职日期:", ht["WorkEndDate"], ht["DimissionReason"].ToString().Length > 0 ? ("离职原因:" + ht["DimissionReason"].ToString().Trim()) : "", ht["SalaryEndDate"].ToString().Length > 0 ? ("最后工作日期:" + ht["SalaryEndDate"].ToString()) : "", (PublicFuction.CNullToInt64(ht["IssuranceInfo"]) > 0L) ? ("退保类型:" + ht["IssuranceInfoName"]) : "", (PublicFuction.CNullToInt(ht["IsSalary"]) > 0) ? ",是否结算工资:是" : "是否结算工资:否", (PublicFuction.CNullToInt(ht["IsBlackList"]) > 0) ? ",是否列入黑名单:是" : "是否列入黑名单:否", !ht["SalaryMoney"].ToString().Equals("") ? (",结算工资:" + ht["SalaryMoney"].ToString()) : "", "." };
                    // The log text lists only the fields that were filled in. It is saved with the
                    // user id so the entry can be found per employee.
                    this.sol.add(string.Concat(objArray), "1040051056", "UserID", PublicFuction.CNullToInt64(ht["UserID"]));
                    code.Code = 100;
                    code.Summary = "处理成功!";
                }
            }
            else
            {
                // A new record also stores the user's current IsDifficulty, which is not passed on
                // update.
                var num = cd.add("4", User["UserName"].ToString() + "离职" + ht["FireTypeName"].ToString(), ht["UserID"].ToString(), User["DepartmentID"].ToString(), User["Post"].ToString(), User["Business"].ToString(), User["SalaryLevel"].ToString(), null, null, null, null, ht["Remark"].ToString(), User["IsDifficulty"].ToString(), ht["FireType"].ToString(), User["CertificateName"].ToString(), ht["WorkEndDate"].ToString(), ht["SalaryEndDate"].ToString(), ht["IssuranceInfoType"].ToString(), SystemUsers.UserID.ToString(), ht["DimissionReasonID"].ToString(), ht["DimissionReason"].ToString().Trim());
                if (num == 100)
                {
                    this.todo(0L, PublicFuction.CNullToInt64(ht["UserID"]), PublicFuction.CNullToInt(ht["IsSalary"]), ht["WorkEndDate"].ToString(), ht["cancleCN"].ToString(), ht["IsBlackList"].ToString());
                    if (PublicFuction.CNullToInt64(ht["IssuranceInfo"]) > 0L)
                    {
                        Hashtable hashtable2 = new Hashtable();
                        hashtable2.Add("@Date", (ht["InsuranceEndDate"] == null) || ht["InsuranceEndDate"].ToString().Equals(string.Empty) ? ht["WorkEndDate"].ToString() : ht["InsuranceEndDate"].ToString());
                        hashtable2.Add("@IssuranceInfo", ht["IssuranceInfo"].ToString());
                        hashtable2.Add("@UserID", ht["UserID"].ToString());
                        hashtable2.Add("@ActionUserID", SystemUsers.UserID.ToString());
                        this.InsuranceGo(hashtable2);
                    }
                    Hashtable hashtable3 = new Hashtable();
                    hashtable3.Add("OldIsSalary", User["IsSalary"].ToString());
                    hashtable3.Add("IsSalary", PublicFuction.CNullToInt(ht["IsSalary"]) > 0 ? "1" : "0");
                    hashtable3.Add("SalaryMoney", ht["SalaryMoney"].ToString());
                    // ID 0 together with the user id is passed for the record just added. The
                    // settlement flag is normalised to "1" or "0".
                    new ChangeDetail().Edit(hashtable3, 0L, PublicFuction.CNullToInt64(ht["UserID"]));
                    string[] strArray = new string[] { "员工", User["UserName"].ToString(), "离职,离职日期:", ht["WorkEndDate"].ToString(), ht["DimissionReason"].ToString().Length > 0 ? ("离职原因:" + ht["DimissionReason"].ToString().Trim()) : "", ht["SalaryEndDate"].ToString().Length > 0 ? (",最后工作日期:" + ht["SalaryEndDate"].ToString()) : "", (PublicFuction.CNullToInt64(ht["IssuranceInfo"]) > 0L) ? (",退保类型:" + ht["IssuranceInfoName"].ToString()) : "", (PublicFuction.CNullToInt(ht["IsSalary"]) > 0) ? ",是否结算工资:是" : "是否结算工资:否", (PublicFuction.CNullToInt(ht["IsBlackList"]) > 0) ? ",是否列入黑名单:是" : "是否列入黑名单:否", !ht["SalaryMoney"].ToString().Equals("") ? (",结算工资:" + ht["SalaryMoney"].ToString()) : "", "." };
                    this.sol.add(string.Concat(strArray), "1040051056", "UserID", PublicFuction.CNullToInt64(ht["UserID"]));
                    code.Code = 100;
                    code.Summary = "处理成功!";
                }
            }
            
            // On success Code is 100; when add or update does not return 100, the ReturnCode
            // created at the start is returned unchanged.
            return code;
        }
    }
}
