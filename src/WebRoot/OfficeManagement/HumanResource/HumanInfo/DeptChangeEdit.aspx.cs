using System;
using System.Data;
using System.Collections;
using System.Web; 
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeEdit : WebRoot.BasePage
    {
        #region 预先设置数据库对象     
        /// <summary>
        /// Reloaded in btnSave_Click by UserID so the checks see the employee's current stored
        /// values, not the ones shown on the form.
        /// </summary>
        COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();       //员工对象
        /// <summary>
        /// setData fills this instance with findById on the first load. On a postback it is a new
        /// instance, so update is given the record ID explicitly.
        /// </summary>
        HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();       //变动明细对象
        COSystemLib.Ado.SystemOperationLog sol=new COSystemLib.Ado.SystemOperationLog();  //实例化操作日志对象
        HumanResourceLib.HumanInfo.FixSalary fs = new HumanResourceLib.HumanInfo.FixSalary();
        #endregion

        #region Web 窗体设计器生成的代码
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

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // These registrations sit outside the IsPostBack check, so they run on every request
            // and the client script can reach the AjaxPro methods after a save as well.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
            if (!IsPostBack)
            {
                COSystemLib.Base.Authorization authorizat = new COSystemLib.Base.Authorization("10400510"); //传当前页面的功能代码
                // Only the save button depends on this check; the fields stay editable, but
                // without Modify the changes cannot be posted.
                if (authorizat.Modify != true)
                {
                    btnSave.Visible = false;  //修改
                }
                this.ViewState["UserID"] = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["userid"]);
                this.ViewState["ID"] = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["id"]);
                // setData reads ViewState["ID"], so it must run after the line above has stored
                // it.
                setData();
                
            }
        }

        /// <summary>
        /// Loads the change record named by ViewState["ID"] and binds each current/new pair of
        /// lists to the same source so the old and new choices come from one option set. The switch
        /// then shows or hides rows by change type. The isCancleWorkNo column is reused per type: a
        /// 1/0 contract flag for type 2, the fireType value for types 4 and 6, and the isDifficulty
        /// value for type 5.
        /// </summary>
        protected override void setData()
        {

            cd.findById(this.ViewState["ID"].ToString());
            // Row 0 is read without a count check, so the record's UserID must match an existing
            // user.
            DataTable User = new COSystemLib.Ado.SystemUsers().findUser(cd.fieldByName("UserID").ToString());
            ViewState["UserName"] = User.Rows[0]["UserName"].ToString();
            new COSystemLib.BindData("10400507", ChangeTypeID, 1, cd.fieldByName("TypeID").ToString());

            // The current-department list is filled for the record's NowDep and is also given the
            // session user's id, so Session["UserID"] must be set.
            new COSystemLib.Business.Department().DepSelect(nowDepartmentID, cd.fieldByName("NowDep").ToString(), Session["UserID"].ToString());
            // The new department is kept as an id in the hidden field and as a name in the text
            // box; getData reads only the hidden field.
            hidNewDepartmentID.Value = cd.fieldByName("NewDep").ToString();
            try
            {
                // "0" and empty both mean "no new department" and give a blank name. Otherwise the
                // name comes from the first row of the lookup.
                txtNewDepartmentName.Value = !(cd.fieldByName("NewDep").ToString().Equals("0") || cd.fieldByName("NewDep").ToString().Equals("")) ? new COSystemLib.Ado.SystemDepartment().findDepName(cd.fieldByName("NewDep").ToString()).Rows[0]["DepartmentName"].ToString() : "";
            }
            catch
            {
                // A failed lookup, for example one with no rows, leaves the text box with whatever
                // value it already had.
                ;
            }
            new COSystemLib.BindData("30", nowPost, 1, cd.fieldByName("NowPost").ToString());
            new COSystemLib.BindData("30", newPost, 1, cd.fieldByName("NewPost").ToString());
            new COSystemLib.BindData("10400501", nowBusiness, 1, cd.fieldByName("nowBusiness").ToString());
            new COSystemLib.BindData("10400501", newBusiness, 1, cd.fieldByName("newBusiness").ToString());

            new COSystemLib.BindData("27", nowSalaryLevel, 1, cd.fieldByName("NowSalaryLevel").ToString());
            new COSystemLib.BindData("27", newSaleryLevel, 1, cd.fieldByName("NewSalaryLevel").ToString());

            Reamrk.Text = cd.fieldByName("Summary").ToString();
            // The formatted effective date is also kept in ViewState as the value before editing.
            // btnSave_Click uses it to refuse moving an already-passed change into the future.
            ForceDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("ForceDate"), "yyyy-MM-dd");
            ViewState["ForceDate"] = COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("ForceDate"), "yyyy-MM-dd");
            ///根据变动类型
            switch (cd.fieldByName("TypeID").ToString())
            {
                case "1":    //调岗
                    // Type 1 hides N1/NL1 and enables all three "new" lists. Type 2 below leaves
                    // the salary-level list as it was.
                    N1.Visible = false;
                    NL1.Visible = false;
                    newPost.Enabled = true;
                    newBusiness.Enabled = true;
                    newSaleryLevel.Enabled = true;
                    break;
                case "2":      //晋升
                    N1.Visible = false;
                    NL1.Visible = false;
                    newPost.Enabled = true;
                    newBusiness.Enabled = true;
                    Type2L1.Visible = true;
                    Type2L2.Visible = true;
                    // The promotion's contract flag is stored as the string "1"; any other value,
                    // including empty, unchecks the box.
                    if (cd.fieldByName("isCancleWorkNo").ToString().Equals("1"))  //是否转合同工
                    {
                        isToContract.Checked = true;

                    }
                    else
                    {
                        isToContract.Checked = false;
                    }
                    break;
                case "3":   //调整
                    Kind.Visible = true;
                    KindLine.Visible = true;
                    new COSystemLib.BindData("10400514", ChangeKindID, 1, cd.fieldByName("ChangeKindID").ToString());
                    // The checkbox is shown only when system parameter 10400515 returns "1".
                    chkChangeKindID.Visible = new COSystemLib.Ado.SystemParamValue().getParamValue("10400515", "1").Equals("1");
                    break;
                case "4":  //离职
                    // fireType is bound with the isCancleWorkNo column as its selected value,
                    // matching what getData writes back for this type.
                    new COSystemLib.BindData("22", fireType, 1, cd.fieldByName("isCancleWorkNo").ToString());
                    ForceDateLab.Text = "离职日期";
                    // OtherInfo holds "value|text" as written by getData. For example, "3|text"
                    // splits to ["3","text"] and selects item "3". Both "|" (split to ["",""]) and
                    // "" (split to a single empty part) count as empty and select "0".
                    string[] ip = cd.fieldByName("OtherInfo").ToString().Split('|');
                    bool OtherInfoIsNul = false;
                    if (ip.Length > 1)
                        if (ip[0].Equals("")) OtherInfoIsNul = true; else OtherInfoIsNul = false;
                    else OtherInfoIsNul = true;
                    if (OtherInfoIsNul == false)
                    {
                        //目前单位社保投保
                        issuranceInfo.ClearSelection();
                        try
                        {
                            // A stored value missing from the list makes FindByValue return null.
                            // The exception is swallowed, which leaves the list with nothing
                            // selected after the ClearSelection above.
                            issuranceInfo.Items.FindByValue(ip[0]).Selected = true;
                        }
                        catch
                        {
                            ;
                        }
                    }
                    else
                    {
                        issuranceInfo.ClearSelection();
                        // This assumes issuranceInfo always has an item with value "0".
                        issuranceInfo.Items.FindByValue("0").Selected = true;
                    }
                    salaryEndDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("SalaryEndDate"), "yyyy-MM-dd");
                    IsSalary.Checked = cd.fieldByName("IsSalary").ToString().Equals("1");
                    SalaryMoney.Value = cd.fieldByName("SalaryMoney").ToString(); //SalaryMoney
                    N1.Visible = false;
                    N2.Visible = false;
                    N3.Visible = false;
                    N4.Visible = false;
                    // Types 4 and 6 hide the N1–N4 rows and show N5–N7 instead.
                    N5.Visible = true;
                    N6.Visible = true;
                    N7.Visible = true;
                    NL1.Visible = false;
                    NL2.Visible = false;
                    NL3.Visible = false;
                    NL4.Visible = false;
                    NL5.Visible = true;
                    NL6.Visible = true;
                    NL7.Visible = true;
                    T4S.Visible = true;
                    T4SL.Visible = true;
                    T4SalaryMoney.Visible = true;
                    T4SalaryMoneyL.Visible = true;

                    break;
                case "5": //复职
                    N1.Visible = true;
                    N2.Visible = true;
                    N3.Visible = true;
                    N4.Visible = true;
                    NL1.Visible = true;
                    NL2.Visible = true;
                    NL3.Visible = true;
                    NL4.Visible = true;
                    FL8.Visible = true;
                    FL9.Visible = true;
                    F8.Visible = true;
                    F9.Visible = true;
                    FL10.Visible = true;
                    F10.Visible = true;
                    ForceDateLab.Text = "复职日期";

                    // An empty isCancleWorkNo keeps the list's own default selection. Otherwise a
                    // value missing from the list leaves nothing selected, as in type 4.
                    if (!cd.fieldByName("isCancleWorkNo").ToString().Equals(""))
                    {
                        isDifficulty.ClearSelection();
                        try
                        {
                            isDifficulty.Items.FindByValue(cd.fieldByName("isCancleWorkNo").ToString()).Selected = true;
                        }
                        catch
                        {
                            ;
                        }
                    }
                    // For reinstatement the SalaryEndDate column holds the date work begins;
                    // getData writes beginWorkDate back into that key.
                    beginWorkDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("SalaryEndDate"), "yyyy-MM-dd");
                    // NewDepDate is filled by btnSave_Click for type 5 from WorkDate. Until it
                    // exists, the effective date is shown instead.
                    WorkDate.Text = !cd.fieldByName("NewDepDate").ToString().Equals(string.Empty)?COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("NewDepDate"), "yyyy-MM-dd"):COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("ForceDate"), "yyyy-MM-dd");
                    break;
                case "6":   // 辞退、除名
                    new COSystemLib.BindData("22", fireType, 1, cd.fieldByName("isCancleWorkNo").ToString());
                    ForceDateLab.Text = "申请日期";
                    // This reads OtherInfo the same way as type 4, but leaves out the salary
                    // fields and the T4S rows.
                    string[] xx = cd.fieldByName("OtherInfo").ToString().Split('|');
                    bool OtherInfoIsNul2 = false;
                    if (xx.Length > 1)
                        if (xx[0].Equals("")) OtherInfoIsNul2 = true; else OtherInfoIsNul2 = false;
                    else OtherInfoIsNul2 = true;
                    if (OtherInfoIsNul2 == false)
                    {
                        //目前单位社保投保
                        issuranceInfo.ClearSelection();
                        issuranceInfo.Items.FindByValue(xx[0]).Selected = true;
                    }
                    else
                    {
                        issuranceInfo.ClearSelection();
                        issuranceInfo.Items.FindByValue("0").Selected = true;
                    }
                    salaryEndDate.Text = COSystemLib.Base.PublicFuction.CNullToDate(cd.fieldByName("SalaryEndDate"), "yyyy-MM-dd");
                    N1.Visible = false;
                    N2.Visible = false;
                    N3.Visible = false;
                    N4.Visible = false;
                    N5.Visible = true;
                    N6.Visible = true;
                    N7.Visible = true;
                    NL1.Visible = false;
                    NL2.Visible = false;
                    NL3.Visible = false;
                    NL4.Visible = false;
                    NL5.Visible = true;
                    NL6.Visible = true;
                    NL7.Visible = true;
                    break;
            }
        }
        protected override void getData()
        {
            pageData.add("TypeID", ChangeTypeID.SelectedItem.Value);
            pageData.add("NowDepartmentID", nowDepartmentID.SelectedItem.Value);
            pageData.add("NowPost", nowPost.SelectedItem.Value);
            pageData.add("NowBusiness", nowBusiness.SelectedItem.Value);
            pageData.add("NowSalaryLevel", nowSalaryLevel.SelectedItem.Value);
            string newDepartmentID = string.Empty;
            // An empty hidden field becomes "0", so every later test can treat "0" as "no new
            // department".
            newDepartmentID = (hidNewDepartmentID != null && !hidNewDepartmentID.Value.Equals("")) ? hidNewDepartmentID.Value : "0";
            pageData.add("NewDepartmentID", newDepartmentID);
            pageData.add("NewPost", newPost.SelectedItem.Value);
            pageData.add("NewBusiness", newBusiness.SelectedItem.Value);
            pageData.add("NewSalaryLevel", newSaleryLevel.SelectedItem.Value);
            pageData.add("ForceDate", ForceDate.Text);
            pageData.add("Remark", Reamrk.Text);

            // Only types 2, 4, 5 and 6 add isCancleWorkNo. Types 1 and 3 add neither it, OtherInfo
            // nor SalaryEndDate, so cd.update gets whatever pageData returns for keys it never
            // received.
            switch (ChangeTypeID.SelectedItem.Value)   //以下几个参数默认值为0,由控件选项自动计算
            {
                case "1":       //调整
                    break;
                case "2":       //晋升 
                    if (isToContract.Checked)
                    { pageData.add("isCancleWorkNo", "1"); }
                    else
                    { pageData.add("isCancleWorkNo", "0"); }
                    break;
                case "3":       //调动    
                    break;
                case "4":       //离职
                    pageData.add("isCancleWorkNo", fireType.SelectedItem.Value);
                    if (issuranceInfo.SelectedItem.Value.Equals("0"))
                    {
                        // "|" is stored for "none" so that setData's split finds an empty first
                        // part and selects "0".
                        pageData.add("OtherInfo", "|");
                    }
                    else
                    {
                        // Value and display text are joined as "value|text"; setData uses only the
                        // part before the bar.
                        pageData.add("OtherInfo", issuranceInfo.SelectedItem.Value + "|" + issuranceInfo.SelectedItem.Text);
                    }
                    pageData.add("SalaryEndDate", salaryEndDate.Text);
                    break;
                case "5":    //复职   
                    pageData.add("isCancleWorkNo", isDifficulty.SelectedItem.Value);
                    // The reinstatement start date goes into the SalaryEndDate key; setData reads
                    // it back into beginWorkDate.
                    pageData.add("SalaryEndDate", beginWorkDate.Text);
                    break;
                case "6":    //辞退、除名
                    pageData.add("isCancleWorkNo", fireType.SelectedItem.Value);
                    if (issuranceInfo.SelectedItem.Value.Equals("0"))
                    {
                        pageData.add("OtherInfo", "|");
                    }
                    else
                    {
                        pageData.add("OtherInfo", issuranceInfo.SelectedItem.Value + "|" + issuranceInfo.SelectedItem.Text);
                    }
                    pageData.add("SalaryEndDate", salaryEndDate.Text);
                    break;
            }

        }

        /// <summary>
        /// Returns "" for null and otherwise doubles each single quote, so a value can sit inside a
        /// '...' literal in the concatenated SQL. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #region 所有变动类型的操作都在这里
        /// <summary>
        /// Builds one SQL batch per change type and runs it against System_users, but only when the
        /// effective date is not later than now; then it marks the detail as run. Each SET fragment
        /// ends with a comma so the type-specific tail can follow it.
        /// </summary>
        private void todo()
        {
            string txtSql = "";
            // A new value counts as set only when it is not null, "0" or empty. The same test
            // guards each of the four fragments.
            if (pageData.getValue("NewDepartmentID") != null && !pageData.getValue("NewDepartmentID").Equals("0") && !pageData.getValue("NewDepartmentID").Equals(""))
            {
                txtSql = txtSql + "DepartmentId='" + SqlText(pageData.getValue("NewDepartmentID")) + "', ";
            }

            if (pageData.getValue("NewPost") != null && !pageData.getValue("NewPost").Equals("0") && !pageData.getValue("NewPost").Equals(""))
            {
                txtSql = txtSql + "Post='" + SqlText(pageData.getValue("NewPost")) + "', ";
            }

            if (pageData.getValue("NewBusiness") != null && !pageData.getValue("NewBusiness").Equals("0") && !pageData.getValue("NewBusiness").Equals(""))
            {
                // A business change also stamps BusinessDate with the effective date, reformatted
                // to yyyy-MM-dd.
                txtSql = txtSql + "Business='" + SqlText(pageData.getValue("NewBusiness")) + "',BusinessDate='" + COSystemLib.Base.PublicFuction.CNullToDate(pageData.getValue("ForceDate"), "yyyy-MM-dd") + "', ";
            }
            if (pageData.getValue("NewSalaryLevel") != null && !pageData.getValue("NewSalaryLevel").Equals("0") && !pageData.getValue("NewSalaryLevel").Equals(""))
            {
                // A salary-level change also sets fixSalaryDate, here taken from the raw ForceDate
                // text without reformatting.
                txtSql = txtSql + "SalaryLevel='" + SqlText(pageData.getValue("NewSalaryLevel")) + "', fixSalaryDate='" + SqlText(pageData.getValue("ForceDate")) + "',";
            }
            // The variable is declared in every batch, so statements that refer to @OldIsSalary
            // compile whether or not it is assigned.
            string txtAddSql = "Declare @OldIsSalary int \n";
            if (T4S.Visible)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]) > 0)
                {
                    // The previous IsSalary state is read from the change record itself, in the
                    // same batch as the update.
                    txtAddSql += " Select @OldIsSalary=OldIsSalary From HR_ChangeDetail Where ID=" + COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]).ToString()+" \n";
                }
                
               
                if (IsSalary.Checked )
                {
                    // This assignment replaces the fragments built above. When the type-4 rows are
                    // visible, only the IsSalary clause reaches the update.
                    txtSql ="IsSalary=0, ";
                }
                else
                {
                    if (COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]) > 0)
                    {
                        // Unchecking restores the earlier value and uses 0 when it is null. With
                        // no positive ID, txtSql keeps the fragments built above.
                        txtSql = " IsSalary=IsNull(@OldIsSalary,0), \n";
                    }
                }
            }


            //生效日期在当前以后,就不立即执行
            if (COSystemLib.Base.PublicFuction.CStrToDate(pageData.getValue("ForceDate")) <= DateTime.Now)
            {
                // Reached only when ForceDate is not after now. A future change leaves
                // System_users and IsRun untouched.
                switch (ChangeTypeID.SelectedItem.Value)   //以下几个参数默认值为0,由控件选项自动计算
                {
                    case "1":       //调整
                        // Type 1 sets IsDifficulty to 1 and WorkDate to the effective date.
                        COSystemLib.DataSource.Execute(txtAddSql+"Update System_users set  " + txtSql + " IsDifficulty=1 , WorkDate='" + SqlText(pageData.getValue("ForceDate")) + "' Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                    case "2":       //晋升 
                        
                        // Type 2 sets IsDifficulty to 2 and BeginWorkDate to the effective date.
                        COSystemLib.DataSource.Execute(txtAddSql+"Update System_users set "+ txtSql+ " IsDifficulty=2,BeginWorkDate='" + SqlText(pageData.getValue("ForceDate")) + "' Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                    case "3":       //调动
                        // UserID=UserID assigns a column to itself. It closes the SET list after
                        // txtSql's trailing comma and keeps the statement valid when txtSql is
                        // empty.
                        COSystemLib.DataSource.Execute(txtAddSql +"Update System_users set "+txtSql+" UserID=UserID  where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                    case "4":       //离职
                        // Type 4 sets IsDifficulty to 3, writes the effective date into Children,
                        // sets userStatus to 2 and clears FlowStatus.
                        COSystemLib.DataSource.Execute(txtAddSql+"Update System_users set  IsDifficulty=3,Children='" + SqlText(pageData.getValue("ForceDate")) + "'," +txtSql + "userStatus=2,FlowStatus=null  Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                    case "5":    //复职
                        txtSql = txtSql + " BeginWorkDate='" + SqlText(beginWorkDate.Text) + "',WorkDate='" + SqlText(WorkDate.Text) + "',";
                        // Reinstatement takes IsDifficulty from the selected list value and sets
                        // userStatus back to 1.
                        COSystemLib.DataSource.Execute(txtAddSql + "Update System_users set " + txtSql + " IsDifficulty='" + SqlText(isDifficulty.SelectedItem.Value) + "',userStatus=1 Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                    case "6":   // 辞退、除名
                        // Type 6 runs without txtAddSql or txtSql, so only FlowStatus changes for
                        // a dismissal.
                        COSystemLib.DataSource.Execute("Update System_users set  FlowStatus='61'  Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                        break;
                }
                //修改此次变动已执行属性
                Hashtable HashInfo = new Hashtable();
				HashInfo.Add("IsRun", "1");
                // IsRun is set only inside the date check, so a change with a future date stays
                // unrun.
                new HumanResourceLib.HumanInfo.ChangeDetail().Update(HashInfo, ViewState["ID"].ToString());
            }
        }
        #endregion
        #region 添加.修改 保存

        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            getData();

            // Reloads the employee so the ViewState entries below hold the stored values; workDate
            // and userName are used further on.
            su.findByfldName("UserID", ViewState["UserID"].ToString());
            ViewState["UserID"] = su.fieldByName("UserID").ToString();
            ViewState["userName"] = su.fieldByName("userName").ToString();
            ViewState["workDate"] = su.fieldByName("WorkDate").ToString();
            ViewState["BeginWorkDate"] = su.fieldByName("BeginWorkDate").ToString();
            ViewState["userName"] = su.fieldByName("userName").ToString();
            ViewState["NowDepartmentID"] = su.fieldByName("DepartmentID").ToString();
            ViewState["NowPost"] = su.fieldByName("Post").ToString();
            ViewState["NowBusiness"] = su.fieldByName("Business").ToString();
            ViewState["NowSalaryLevel"] = su.fieldByName("SalaryLevel").ToString();
            ViewState["IsDifficulty"] = su.fieldByName("IsDifficulty").ToString();   //赋上员工最初原始属性
            if (ChangeTypeID.SelectedValue.Equals("3"))
            {
                // A type-3 change needs a change kind other than 0.
                if (COSystemLib.Base.PublicFuction.CNullToInt(ChangeKindID.SelectedValue) == 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("请选择变动属性！");
                    return;
                }
            }
            // Apart from type 1, the effective date may not be before the employee's stored
            // WorkDate.
            if (!pageData.getValue("TypeID").Equals("1") && COSystemLib.Base.PublicFuction.CStrToDate(pageData.getValue("ForceDate")) < COSystemLib.Base.PublicFuction.CStrToDate(ViewState["workDate"].ToString()))
            {
                COSystemLib.Base.PublicFuction.PopMsg("生效日期必须大于等于入职日期！");
                return;
            }
            DataTable objTableHistory = new DataTable();
            // Loads the user's other change records, highest ID first, leaving out the one being
            // edited.
            COSystemLib.DataSource.Query(" select * from HR_ChangeDetail where UserID ='" + SqlText(ViewState["UserID"]) + "' And  ID Not IN(" + COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]).ToString() + ") Order By ID Desc  ", null, objTableHistory);
            // The date is compared with the first row, meaning the record with the highest ID, not
            // the latest effective date.
            if (objTableHistory.Rows.Count > 0 && COSystemLib.Base.PublicFuction.CNullToDate(pageData.getValue("ForceDate")) < COSystemLib.Base.PublicFuction.CNullToDate(objTableHistory.Rows[0]["ForceDate"]))
            {
                COSystemLib.Base.PublicFuction.PopMsg("生效日期必须大于等于历史最后一次变动日期！");
                return;
            }
            // A record whose original date has already passed has been applied, so it cannot be
            // moved into the future here.
            if (COSystemLib.Base.PublicFuction.CNullToDate(pageData.getValue("ForceDate")) > DateTime.Now && COSystemLib.Base.PublicFuction.CNullToDate(this.ViewState["ForceDate"]) < DateTime.Now)
            {
                COSystemLib.Base.PublicFuction.PopMsg("当前变动已经执行不能设置为未来日期，若必须设置请先撤消变动后再新增！");
                return;
            }
            if (ChangeTypeID.SelectedValue.Equals("4"))
            {
                if (issuranceInfo.SelectedItem.Value != "" && issuranceInfo.SelectedItem.Value != "0")
                {
                    // For a leave with insurance selected, the newest insurance date for the user
                    // must not be after the leave date.
                    if (new HumanResourceLib.HumanInfo.Insurance().UserMaxDate(COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["UserID"])) > COSystemLib.Base.PublicFuction.CNullToDate(pageData.getValue("ForceDate")))
                    {
                        COSystemLib.Base.PublicFuction.PopMsg("最近一次参保日期大于离职日期，若需要设置当前日期离职请先删除还未发生的参保记录！");
                        return;
                    }
                }
            }
            // Only the salary-level check ignores "0" and empty. For department, post and
            // business, equal current and new values block the save even when both are "0". Type 5
            // skips all four checks.
            if (!ChangeTypeID.SelectedValue.Equals("5") && pageData.getValue("NowDepartmentID").Equals(pageData.getValue("NewDepartmentID")))
            {
                COSystemLib.Base.PublicFuction.PopMsg("新部门不能和原部门相同，如果该员工并且涉及到此项变动请不要选择此项内容！");
                return;
            }
            else if (!ChangeTypeID.SelectedValue.Equals("5") && pageData.getValue("NowPost").Equals(pageData.getValue("NewPost")))
            {
                COSystemLib.Base.PublicFuction.PopMsg("新岗位不能和原岗位相同，如果该员工并且涉及到此项变动请不要选择此项内容！");
                return;
            }
            else if (!ChangeTypeID.SelectedValue.Equals("5") && pageData.getValue("NowBusiness").Equals(pageData.getValue("NewBusiness")))
            {
                COSystemLib.Base.PublicFuction.PopMsg("新职位不能和原职位相同，如果该员工并且涉及到此项变动请不要选择此项内容！");
                return;
            }
            else if (!ChangeTypeID.SelectedValue.Equals("5") && pageData.getValue("NowSalaryLevel").Equals(pageData.getValue("NewSalaryLevel")) && !pageData.getValue("NewSalaryLevel").Equals("0") && !pageData.getValue("NewSalaryLevel").Equals(""))
            {
                COSystemLib.Base.PublicFuction.PopMsg("新薪资级别不能和原薪资级别相同，如果该员工并且涉及到此项变动请不要选择此项内容！");
                return;
            }
            else if (pageData.getValue("TypeID").Equals("3") && pageData.getValue("NewDepartmentID").Equals("0") && pageData.getValue("NewPost").Equals("0") && pageData.getValue("NewBusiness").Equals("0") && pageData.getValue("NewSalaryLevel").Equals("0"))
            {
                COSystemLib.Base.PublicFuction.PopMsg("员工变动不能做无任何目的性操作，请选择一个变动项！");
                return;
            }

            //控制流程不让乱修改
            DataTable objTable = new HumanResourceLib.HumanInfo.ChangeDetail().AdvQuery(" And A.ID=" + COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]).ToString());
 
            // This is the record as stored before this save. Rows[0] assumes the ID exists, and
            // the row's name columns later give the "old" side of the log text.
            DataRow objRow = objTable.Rows[0]; 
            // Once a new department has been saved it cannot be cleared here; the user must cancel
            // the change from the history screen. The same rule holds for post, business and
            // salary level below.
            if (pageData.getValue("NewDepartmentID").Equals("0") || pageData.getValue("NewDepartmentID").Equals(""))
            {
                if (!objRow["NewDep"].ToString().Equals(""))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("不能设置新部门为空，请返回变动历史界面撤消此项变动！");
                    return;
                }
            }

            if (pageData.getValue("NewPost").Equals("0") || pageData.getValue("NewPost").Equals(""))
            {
                if (!objRow["NewPost"].ToString().Equals(""))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("不能设置新岗位为空，请返回变动历史界面撤消此项变动！");
                    return;
                }
            }


            if (pageData.getValue("NewBusiness").Equals("0") || pageData.getValue("NewBusiness").Equals(""))
            {
                if (!objRow["NewBusiness"].ToString().Equals(""))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("不能设置新职位为空，请返回变动历史界面撤消此项变动！");
                    return;
                }
            }

            if (pageData.getValue("NewSalaryLevel").Equals("0") || pageData.getValue("NewSalaryLevel").Equals(""))
            {
                if (!objRow["NewSalaryLevel"].ToString().Equals(""))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("不能设置新薪资级别为空，请返回变动历史界面撤消此项变动！");
                    return;
                }
            }
            switch (ChangeTypeID.SelectedItem.Value)   //处理变动明晰信息
            {
                case "1":       //调整
                    break;
                case "2":       //晋升 
                    break;
                case "3":       //调动

                    Hashtable info3 = new Hashtable();
                    info3.Add("ChangeKindID", ChangeKindID.SelectedValue);
                    // Type 3 saves only the change kind through Edit, passing the record and user
                    // ids.
                    new HumanResourceLib.HumanInfo.ChangeDetail().Edit(info3, COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]), COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["UserID"]));

                    break;
                case "4":       //离职
                    if (!issuranceInfo.SelectedItem.Value.Equals(string.Empty) && !issuranceInfo.SelectedItem.Value.Equals("0"))
                    {
                        Hashtable info = new Hashtable();
                        info.Add("@Date", pageData.getValue("ForceDate"));
                        info.Add("@IssuranceInfo", issuranceInfo.SelectedItem.Value);
                        info.Add("@UserID", ViewState["UserID"].ToString());
                        info.Add("@ActionUserID", Session["UserID"].ToString());
                        info.Add("@ChangeDetailID", ViewState["ID"].ToString());
                        // With insurance chosen, the leave date and insurance value go to
                        // InsuranceGo; otherwise the same call is made with the "Del" action.
                        new FireAdd().InsuranceGo(info);
                    }
                    else
                    {
                        Hashtable info = new Hashtable();
                        info.Add("@Action", "Del");
                        info.Add("@UserID", ViewState["UserID"].ToString());
                        info.Add("@ActionUserID", Session["UserID"].ToString());
                        info.Add("@ChangeDetailID",ViewState["ID"].ToString());
                        new FireAdd().InsuranceGo(info);
                    }
                    Hashtable info4 = new Hashtable();
                    // The title is the user name, then the fire-type text (left out when the value
                    // is "0"), then the leave suffix.
                    info4.Add("IsSalary", IsSalary.Checked ? "1" : "0"); info4.Add("SalaryMoney", SalaryMoney.Value);info4.Add("Title", ViewState["userName"].ToString() + (fireType.SelectedValue.Equals("0") ? "" : fireType.SelectedItem.Text) + "离职");
                    new HumanResourceLib.HumanInfo.ChangeDetail().Edit(info4, COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]), COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["UserID"]));
                    break;
                case "5":    //复职  
                    //离职手续办理结束，更新复职日期字段
                    Hashtable info5 = new Hashtable();
                    // Stores the reinstatement work date, which setData shows as WorkDate on the
                    // next load.
                    info5.Add("NewDepDate", WorkDate.Text);
                    new HumanResourceLib.HumanInfo.ChangeDetail().Edit(info5, COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["ID"]), COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["UserID"]));
                    break;
                case "6":   // 辞退、除名
                    break;
            }
            #region 日期日前执行人事变动
            todo();
            #endregion

            // Nulls leave the fields of the detail record they stand for unchanged, as passed to
            // update. The log and RecordCode steps run only when update returns 100.
            if (cd.update(null, null, null, null, null, null, null, pageData.getValue("NewDepartmentID"), pageData.getValue("NewPost"), pageData.getValue("NewBusiness"), pageData.getValue("NewSalaryLevel"), pageData.getValue("Remark"), null, pageData.getValue("isCancleWorkNo"), null, pageData.getValue("ForceDate"), pageData.getValue("SalaryEndDate"), pageData.getValue("OtherInfo"), getSession("UserID").ToString(), ViewState["ID"].ToString(), null, null) == 100)
            {
                /////写入操作日志
                #region 写入操作日志
                string NewDepartmentName = pageData.getValue("NewDepartmentID").Equals("0") || pageData.getValue("NewDepartmentID").Equals("") ? "" : txtNewDepartmentName.Value;
                // A "0" value gives an empty name, and the log text below leaves out each empty
                // part.
                string newPostName = pageData.getValue("NewPost").Equals("0") ? "" : newPost.SelectedItem.Text; 
                string newBusinessName=pageData.getValue("NewBusiness").Equals("0")?"":newBusiness.SelectedItem.Text; 
                string newSaleryLevelName=pageData.getValue("NewSalaryLevel").Equals("0")?"":newSaleryLevel.SelectedItem.Text;
                string newForceDate = pageData.getValue("ForceDate");
                string oldDepartmentName = objRow["NewDepartmentName"].ToString();
                string oldPostName = objRow["NewPostName"].ToString();
                string oldBusinessName = objRow["NewBusinessName"].ToString();
                string oldSaleryLevelName = objRow["NewSalaryLevelName"].ToString();
                string oldForceDate = COSystemLib.Base.PublicFuction.CNullToDate(objRow["ForceDate"], "yyyy-MM-dd");
                // RecordCode is regenerated only when parameter 10400530 is "1", the change has
                // taken effect and a new department is set.
                if (new COSystemLib.Ado.SystemParamValue().getParamValue("10400530", "1") == "1")
                {
                    if (COSystemLib.Base.PublicFuction.CStrToDate(pageData.getValue("ForceDate"))<=COSystemLib.Base.PublicFuction.CStrToDate(DateTime.Now.ToString()))
                    {
                        if (!pageData.getValue("NewDepartmentID").Equals("0") && !pageData.getValue("NewDepartmentID").Equals(""))
                        {
                            string RecordCode = "";
                            HumanResourceLib.HumanInfo.FindUsers userd = new HumanResourceLib.HumanInfo.FindUsers();
                            // A department with an abbreviation gets a new RecordCode from
                            // GetRecordCode; without one, the user's RecordCode is set to null.
                            if (userd.GetdeptAbb(pageData.getValue("NewDepartmentID")) != "")
                            {
                                RecordCode = userd.GetRecordCode(pageData.getValue("NewDepartmentID"));
                                COSystemLib.DataSource.Execute("Update System_users set RecordCode='" + SqlText(RecordCode) + "' Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                            }
                            else 
                            {
                                COSystemLib.DataSource.Execute("Update System_users set RecordCode=null Where UserID='" + SqlText(ViewState["UserID"]) + "' ", null);
                            }
                        }                        
                    }
                }             
                // Builds one log line naming the employee and only the parts that changed. For
                // example, a post change appends ",岗位:" followed by the old name, "调整为" and the
                // new name.
                string opContent = "调整员工" + ViewState["userName"].ToString() + 
                    "的变动信息" + (ChangeTypeID.SelectedItem.Value.Equals("3") ? (ChangeKindID.SelectedValue != "0" ? (",变动属性:" + ChangeKindID.SelectedItem.Text) : string.Empty) : "") +
                    (newPostName.Length > 0 ? (",岗位:" + oldPostName + "调整为" + newPostName) : string.Empty) +
                    (newBusinessName.Length > 0 ? (",职位:" + oldBusinessName + "调整为" + newBusinessName) : string.Empty) +
                    (newSaleryLevelName.Length > 0 ? (",薪资等级:" + oldSaleryLevelName + "调整为" + newSaleryLevelName) : string.Empty) +
                    (oldForceDate != newForceDate ? (",变动日期:" + oldForceDate + "调整为" + newForceDate) : string.Empty) +
                    ".";
                new COSystemLib.Ado.SystemOperationLog().add(opContent, "1040051056", "UserID", COSystemLib.Base.PublicFuction.CNullToInt64(ViewState["UserID"]));
                #endregion
            }
            // The success message and the doLoad script run whether or not update returned 100.
            COSystemLib.Base.PublicFuction.PopMsg("处理成功!");
            // Queues script that calls doLoad with the user id once the page has loaded again.
            COSystemLib.Base.PublicFunction.StrToScript("window.onload=function(e){doLoad(" + ViewState["UserID"]+");};");
        }
        #endregion

        #region 返回列表
        protected void btnBack_Click(object sender, System.EventArgs e)
        {
            // The list page is given the user id from ViewState, since the query string is no
            // longer available on this postback.
            Response.Redirect("DeptChangeList.aspx?userid=" + ViewState["UserID"].ToString());
        }
        #endregion
    }
}
