/*
 * Edits one existing employee contract and saves it back through Contract. On first load the
 * contract ID comes from the query string, and setData copies the stored record into the controls
 * and ViewState. A query then derives a date window from committee service contracts tied to the
 * contract's user. A save postback runs getData into pageData, warns when the dates leave that
 * window, and rejects edits to any contract but the latest or with a sign date before the last
 * one's. It then writes a Hashtable of fields and logs what changed, while Update and BandFile are
 * AjaxPro methods with their own permission checks.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;
using AjaxPro;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using HumanResourceLib.HumanInfo;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class ContractEdit : BasePage
    {
        protected HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList SignStatus;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator15;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Label contractCodeLab;
        protected System.Web.UI.WebControls.TextBox contractCode;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected System.Web.UI.HtmlControls.HtmlTable Tab;
        protected System.Web.UI.WebControls.TextBox Number;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator14;
        protected System.Web.UI.WebControls.TextBox NumAfter2008;
        protected System.Web.UI.WebControls.Label contractTypeLab;
        protected System.Web.UI.WebControls.DropDownList contractType;
        protected System.Web.UI.WebControls.CompareValidator Requiredfieldvalidator5;
        protected System.Web.UI.WebControls.Label contractTimeTypeLab;
        protected System.Web.UI.WebControls.DropDownList contractTimeType;
        protected System.Web.UI.WebControls.Label isAgreementLab;
        protected System.Web.UI.WebControls.DropDownList isAgreement;
        protected System.Web.UI.WebControls.TextBox probationDate;
        protected System.Web.UI.WebControls.Label signDateLab;
        protected System.Web.UI.WebControls.TextBox signDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.Label beginDateLab;
        protected System.Web.UI.WebControls.TextBox beginDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator1;
        protected HtmlTableRow endtr0;
        protected System.Web.UI.WebControls.Label endDateLab;
        protected System.Web.UI.WebControls.TextBox endDate;
        protected HtmlTableRow endtr1;
        protected HtmlInputHidden FileID;
        protected HtmlInputHidden FileName;
        protected System.Web.UI.WebControls.Label remarkLab;
        protected System.Web.UI.WebControls.TextBox remark;
        protected System.Web.UI.WebControls.DropDownList Status;
        protected System.Web.UI.WebControls.TextBox BalkDate;
        protected System.Web.UI.WebControls.TextBox BalkCause;
        protected System.Web.UI.WebControls.TextBox CeaseDate;

        protected string newDate = string.Empty;
        /// <summary>
        /// Menu key passed to Authorization here, in Update and in BandFile, so all three grant or
        /// deny the same modify right.
        /// </summary>
        public string MenuID = "10400510";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Runs on every request, postbacks included, so the client proxies for Update and
            // BandFile are always registered.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractEdit));

            COSystemLib.Base.Authorization jurisdiction = new COSystemLib.Base.Authorization(this.MenuID);
            // Hiding the button only affects the postback path; Update repeats the check itself
            // because Ajax calls never go through this button.
            if (!jurisdiction.Modify)
            {
                btnSave.Visible = false;
            }

            if (!IsPostBack)
            {
                #region 初始化
                // Without an ID nothing is loaded, and ViewState then holds no ID or UserID, which
                // the save, the back button and the window query all read.
                if (Request.QueryString["ID"] != null)
                {
                    this.ViewState.Add("ID", Request.QueryString["ID"]);
                    // setData must run before the query below, because it is what puts UserID into
                    // ViewState for the WHERE clause.
                    setData();
                }
                // The inner query takes the latest committee contract begin and end dates for each
                // precinct whose ID is a HouseID linked to the user in CRM_OperatorHouse. The
                // outer query keeps the latest of those begins and the earliest of those ends, the
                // window named in the save warning. With no matching rows MAX and MIN are NULL and
                // ISNULL turns both into GETDATE(), so the two values come out as the same day.
                string sql = @"SELECT ISNULL(MAX([beginDate]),GETDATE()) AS [beginDate],
	ISNULL(MIN([EndDate]),GETDATE()) AS [EndDate]
	FROM (
	SELECT PrecinctID,MAX([ContractBeginDate]) AS beginDate ,MAX([ContractEndDate]) AS endDate
	FROM [Wygl_Owner_CommitteeContract]
	WHERE PrecinctID IN(
	SELECT [HouseID] FROM CRM_OperatorHouse 
	WHERE [OperatorCode]=" + PublicFuction.CNullToInt64(this.ViewState["UserID"]) + @")		
	GROUP BY [PrecinctID]
	) temp";
                DataTable dt = new DataTable();
                DataSource.Query(sql, null, dt);
                // An aggregate without GROUP BY yields one row, so the MinValue and MaxValue
                // fallbacks are reached only if the query returns no rows at all; both bounds are
                // kept as yyyy-MM-dd strings that btnSave_Click compares.
                this.ViewState["defBeginDate"] = dt.Rows.Count > 0 ? PublicFuction.CNullToDate(dt.Rows[0]["beginDate"], "yyyy-MM-dd") : DateTime.MinValue.ToString("yyyy-MM-dd");
                this.ViewState["defEndDate"] = dt.Rows.Count > 0 ? PublicFuction.CNullToDate(dt.Rows[0]["endDate"], "yyyy-MM-dd") : DateTime.MaxValue.ToString("yyyy-MM-dd");
                #endregion
            }
        }

        /// <summary>
        /// Copies the stored contract into the form and keeps in ViewState what later steps read:
        /// UserID for queries and navigation, and the stored status as TypeID for getData.
        /// </summary>
        protected override void setData()
        {
            #region 界面赋值
            Contract mod = new Contract();
            mod.findById(this.ViewState["ID"].ToString());

            this.ViewState.Add("UserID", mod.fieldByName("UserID").ToString());

            // Each drop-down is bound through BindData with a list key and the record's current
            // value for that field.
            new BindData("10400509", SignStatus, 1, mod.fieldByName("SignStatus").ToString());
            new BindData("10405011", contractType, 1, mod.fieldByName("ContractType").ToString());
            new BindData("3", contractTimeType, 1, mod.fieldByName("ContractTimeType").ToString());
            new BindData("3", isAgreement, 1, mod.fieldByName("IsAgreement").ToString());
            new BindData("10400505", Status, 1, mod.fieldByName("Status").ToString());
            #region 控制合同状态可变情况
            // Only the date fields of the stored status are filled: status 2 fills CeaseDate,
            // status 3 fills BalkDate and BalkCause, any other status leaves all three empty. An
            // empty stored date stays empty instead of going through CNullToDate.
            switch (mod.fieldByName("Status").ToString())
            {
                case "2":
                    CeaseDate.Text = mod.fieldByName("CeaseDate").ToString().Equals("") ? "" : PublicFuction.CNullToDate(mod.fieldByName("CeaseDate"), "yyyy-MM-dd");
                    break;
                case "3":
                    BalkDate.Text = mod.fieldByName("BalkDate").ToString().Equals("") ? "" : PublicFuction.CNullToDate(mod.fieldByName("BalkDate"), "yyyy-MM-dd");
                    BalkCause.Text = mod.fieldByName("BalkCause").ToString();
                    break;
                default:
                    break;
            }
            #endregion
            // Drops the option with value 0 after binding, so the remaining statuses are the only
            // ones the user can pick.
            Status.Items.Remove(Status.Items.FindByValue("0"));

            if (contractCode.Text != null && !contractCode.Text.Equals(""))
            {
                contractCode.ReadOnly = true;

            }
            else
            {
                contractCode.ReadOnly = false;
            }
            Number.Text = mod.fieldByName("Number").ToString();
            NumAfter2008.Text = mod.fieldByName("NumAfter2008").ToString();
            // The stored counts are also rendered as a min attribute on each box; with Number 3
            // the box gets min="3".
            Number.Attributes.Add("min", Number.Text);
            NumAfter2008.Attributes.Add("min", NumAfter2008.Text);

            // TypeID holds the stored status, not the drop-down choice; getData sends this value
            // as status, while btnSave_Click saves Status.SelectedValue.
            this.ViewState.Add("TypeID", mod.fieldByName("Status").ToString());

            contractCode.Text = mod.fieldByName("contractCode").ToString();

            this.ViewState.Add("SignDate", mod.fieldByName("SignDate").ToString());
            this.ViewState.Add("BeginDate", mod.fieldByName("BeginDate").ToString());
            this.ViewState.Add("EndDate", mod.fieldByName("EndDate").ToString());
            this.ViewState.Add("BalkDate", mod.fieldByName("BalkDate").ToString());

            // Dates are shown as yyyy-MM-dd, the same format the change log compares against when
            // saving.
            probationDate.Text = PublicFuction.CNullToDate(mod.fieldByName("probationDate"), "yyyy-MM-dd");

            SystemUsers sysUser = new SystemUsers();
            sysUser.findByfldName("UserID", this.ViewState["UserID"].ToString());

            signDate.Text = PublicFuction.CNullToDate(mod.fieldByName("SignDate"), "yyyy-MM-dd");
            beginDate.Text = PublicFuction.CNullToDate(mod.fieldByName("BeginDate"), "yyyy-MM-dd");
            endDate.Text = PublicFuction.CNullToDate(mod.fieldByName("EndDate"), "yyyy-MM-dd");
            remark.Text = mod.fieldByName("Remark").ToString();

            // The hidden inputs carry the file ID and name through the round trip, and the save
            // writes back whatever values they hold.
            FileID.Value = mod.fieldByName("FileID").ToString();
            FileName.Value = mod.fieldByName("FileName").ToString();

            #endregion
        }

        /// <summary>
        /// Fills pageData from the form; btnSave_Click calls it first and reads beginDate, endDate
        /// and signDate back through getValue for its date checks.
        /// </summary>
        protected override void getData()
        {
            #region 获取界面数据
            // Requires setData to have run on first load, since only it adds TypeID to ViewState.
            pageData.add("status", this.ViewState["TypeID"].ToString());
            pageData.add("contractCode", contractCode.Text);
            pageData.add("signDate", signDate.Text);
            pageData.add("beginDate", beginDate.Text);
            pageData.add("endDate", endDate.Text);
            pageData.add("remark", remark.Text);
            pageData.add("contractType", contractType.SelectedItem.Value);
            pageData.add("contractTimeType", contractTimeType.SelectedItem.Value);
            pageData.add("isAgreement", isAgreement.SelectedItem.Value);
            pageData.add("probationDate", probationDate.Text);
            #endregion
        }

        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
        #region 按钮返回
        protected void btnBack_Click(object sender, System.EventArgs e)
        {
            // Returns to the contract list of the same user, taken from ViewState.
            Response.Redirect("ContractList.aspx?userid=" + this.ViewState["UserID"].ToString());
        }
        #endregion
        #region 按钮保存
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            // Every rejection below shows a message and leaves the method without saving.
            getData();
            int ReturnCode = 0;
            //检测业委会合同起止时间段是否与员工合同冲突
            if (!this.ViewState["defBeginDate"].ToString().Equals(this.ViewState["defEndDate"].ToString()))
            {
                if (PublicFuction.CStrToDate(pageData.getValue("beginDate")) < PublicFuction.CStrToDate(this.ViewState["defBeginDate"].ToString())
                    || PublicFuction.CStrToDate(pageData.getValue("endDate")) > PublicFuction.CStrToDate(this.ViewState["defEndDate"].ToString()))
                    PublicFuction.PopMsg("警告:业委会服务合同最晚起始日期为[" + this.ViewState["defBeginDate"] + "]最早截止日期为[" + this.ViewState["defEndDate"] + "],员工合同日期的起止时间段不在该时间内!");
            }

            // The stored row is read before saving so the log below can compare old values with
            // the new ones.
            DataTable dtObj = new Contract().Query(" And A.ID=" + PublicFuction.CNullToInt64(this.ViewState["ID"]));
            DataTable dt = new Contract().findLastContract(this.ViewState["UserID"].ToString(), this.ViewState["ID"].ToString());
            // Checks run in order and the first failure wins: not the latest contract, begin after
            // end, then a sign date earlier than the last contract's. The row from
            // findLastContract outranks this one when its ID is larger, so editing ID 12 while
            // that row has ID 15 is refused.
            if (dt.Rows.Count > 0 && PublicFuction.CNullToInt64(dt.Rows[0]["ID"]) > PublicFuction.CNullToInt64(this.ViewState["ID"]))
            {
                PublicFuction.PopMsg("只允许修改最后一个合同！");
            }
            else if (PublicFuction.CStrToDate(pageData.getValue("beginDate")) > PublicFuction.CStrToDate(pageData.getValue("endDate")))
            {
                PublicFuction.PopMsg("合同结束日期不能大于合同开始日期!");
            }
            else if (dt.Rows.Count > 0 && PublicFuction.CNullToDate(dt.Rows[0]["SignDate"]) > PublicFuction.CStrToDate(pageData.getValue("signDate")))
            {
                PublicFuction.PopMsg("本次签订日期不能小于上次合同签订日期!");
            }
            else
            {
                #region 保存数据
                // Status 2 keeps only CeaseDate, status 3 keeps BalkDate and BalkCause, and status
                // 1 or any other value saves as 1 with all three cleared, so dates of a status no
                // longer chosen are blanked in the record.
                Hashtable h = new Hashtable();
                //检查合同状态选择，并保存数据
                switch (Status.SelectedValue)
                {
                    case "1":
                        h.Add("Status", "1");
                        h.Add("BalkDate", "");
                        h.Add("BalkCause", "");
                        h.Add("CeaseDate", "");
                        break;
                    case "2":
                        h.Add("Status", "2");
                        h.Add("BalkDate", "");
                        h.Add("BalkCause", "");
                        h.Add("CeaseDate", CeaseDate.Text);
                        break;
                    case "3":
                        h.Add("Status", "3");
                        h.Add("BalkDate", BalkDate.Text);
                        h.Add("BalkCause", BalkCause.Text);
                        h.Add("CeaseDate", "");
                        break;
                    default:
                        h.Add("Status", "1");
                        h.Add("BalkDate", "");
                        h.Add("BalkCause", "");
                        h.Add("CeaseDate", "");
                        break;
                }
                //不定期，将结束日期置为空保存！
                if (contractTimeType.SelectedValue.Equals("2"))
                {
                    // Blanking the box itself, not only the saved value, makes the log comparison
                    // below see the empty end date too.
                    endDate.Text = "";
                }
                h.Add("SignStatus", SignStatus.SelectedValue);
                h.Add("contractCode", contractCode.Text);
                h.Add("signDate", signDate.Text);
                h.Add("beginDate", beginDate.Text);
                h.Add("EndDate", endDate.Text);
                h.Add("Remark", remark.Text);
                h.Add("contractType", contractType.SelectedValue);
                h.Add("contractTimeType", contractTimeType.SelectedValue);
                h.Add("isAgreement", isAgreement.SelectedItem.Value);
                h.Add("Number", Number.Text);
                h.Add("NumAfter2008", NumAfter2008.Text);
                h.Add("FileID", FileID.Value);
                h.Add("FileName", FileName.Value);

                // Code 100 is the only result treated as success; any other code ends the method
                // with no message and no log entry.
                ReturnCode = new Contract().Save(h, this.ViewState["ID"].ToString()).Code;
                if (ReturnCode == 100)
                {
                    //操作日志添加
                    DataRow dr = dtObj.Rows[0];
                    // Each field adds a clause only when it differs from the stored row; if Number
                    // was "2" and the box now reads "3", the text gains ,签订次数:"2"调整为"3". An edit
                    // that changes none of these fields logs just 修改合同信息.
                    string str = "修改合同信息"
                              + (dr["SignStatus"].ToString().Equals(SignStatus.SelectedValue) ? "" : "," + "签订类型改为:" + SignStatus.SelectedItem.Text)
                              + (dr["contractCode"].ToString().Equals(contractCode.Text) ? "" : "," + "合同编号:" + dr["contractCode"].ToString() + "调整为" + contractCode.Text)
                              + (dr["Number"].ToString().Equals(Number.Text) ? "" : ",签订次数:\"" + dr["Number"].ToString() + "\"调整为\"" + Number.Text + "\"")
                              + (dr["NumAfter2008"].ToString().Equals(NumAfter2008.Text) ? "" : ",其中2008年后的签订次数:\"" + dr["NumAfter2008"].ToString() + "\"调整为\"" + NumAfter2008.Text + "\"")
                              + (dr["contractType"].ToString().Equals(contractType.SelectedItem.Value) ? "" : ",合同类型调整为:" + contractType.SelectedItem.Text)
                              + (dr["contractTimeType"].ToString().Equals(contractTimeType.SelectedItem.Value) ? "" : ",是否固定期限调整为:" + contractTimeType.SelectedItem.Text)
                              + (dr["isAgreement"].ToString().Equals(isAgreement.SelectedItem.Value) ? "" : ",是否签岗位协议调整为:" + isAgreement.SelectedItem.Text)
                              + (PublicFuction.CNullToDate(dr["signDate"], "yyyy-MM-dd").Equals(signDate.Text) ? "" : ",合同签订日期:从\"" + PublicFuction.CNullToDate(dr["signDate"], "yyyy-MM-dd") + "\"调整到\"" + signDate.Text + "\"")
                              + (PublicFuction.CNullToDate(dr["endDate"], "yyyy-MM-dd").Equals(endDate.Text) ? "" : ",合同结束日期:从\"" + PublicFuction.CNullToDate(dr["endDate"], "yyyy-MM-dd") + "\"调整到\"" + endDate.Text + "\"");

                    (new SystemOperationLog()).add(str, "1040051050", "UserID", PublicFuction.CNullToInt64(this.ViewState["UserID"]));
                    PublicFuction.PopMsg("保存成功!");
                    Response.Write("<script>window.location=\"ContractList.aspx?userid=" + this.ViewState["UserID"].ToString() + "\";</script>");
                }
                #endregion
            }
        }
        /// <summary>
        /// Ajax save path: SaveString is parsed into the field table by Str2HashTable, and the
        /// ReturnCode goes back as escaped JSON, with refusals using code -100 and a message in
        /// Summary.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Update(string SaveString, long ID)
        {
            Hashtable h = COSystemLib.Base.PublicFunction.Str2HashTable(SaveString);
            COSystemLib.Base.ReturnCode ReturnCode = new COSystemLib.Base.ReturnCode();
            COSystemLib.Base.Authorization jurisdiction = new COSystemLib.Base.Authorization(this.MenuID);
            if (!jurisdiction.Modify)
            {
                ReturnCode.Code = -100;
                ReturnCode.Summary = "没有修改权限！";
                return PublicFunction.escape(PublicFunction.Code2Json(ReturnCode));
            }
            // The latest-contract and sign-date checks run only when the posted fields include
            // UserID; without it the table goes straight to Save, and there is no begin/end or
            // window check on this path.
            if (h["UserID"] != null)
            {
                DataTable dtObj = new Contract().Query(" And A.ID=" + ID);
                DataTable dt = new Contract().findLastContract(h["UserID"].ToString(), ID.ToString());
                if (dt.Rows.Count > 0 && PublicFuction.CNullToInt64(dt.Rows[0]["ID"]) > PublicFuction.CNullToInt64(ID))
                {
                    ReturnCode.Code = -100;
                    ReturnCode.Summary = "只允许修改最后一个合同！";
                    return PublicFunction.escape(PublicFunction.Code2Json(ReturnCode));
                }
                else if (dt.Rows.Count > 0 && PublicFuction.CNullToDate(dt.Rows[0]["SignDate"]) > PublicFuction.CNullToDate(h["signDate"]))
                {
                    ReturnCode.Code = -100;
                    ReturnCode.Summary = "本次签订日期不能小于上次合同签订日期！";
                    return PublicFunction.escape(PublicFunction.Code2Json(ReturnCode));
                }
            }
            ReturnCode = new Contract().Save(h, ID.ToString());
            return PublicFunction.escape(PublicFunction.Code2Json(ReturnCode));
        }
        #endregion

        #region 文件查询
        /// <summary>
        /// With modify rights returns the upload list for the file ID, without them the download
        /// list; both are escaped for the client.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string BandFile(long FileID)
        {

            COSystemLib.Base.Authorization MyRet = new COSystemLib.Base.Authorization(this.MenuID);
            if (MyRet.Modify)
            {
                string condition = " And FileID=" + FileID;
                return Microsoft.JScript.GlobalObject.escape(new SystemFile().GetUploadList(condition));
            }
            else
            {
                return Microsoft.JScript.GlobalObject.escape(new SystemFile().GetDowloadList(FileID));
            }
        }
        #endregion
    }
}
