#region

using System;
using System.Collections;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxPro;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib;
using HumanResourceLib.HumanInfo;
using WebRoot.SystemManager.system;

#endregion

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserReback : BasePage
    {
        protected Label remarkLab;
        protected Label perLevelLab;
        protected Label Label2;
        protected Label Label1;
        protected HtmlForm myForm;
        protected Button btnSave;
        protected DropDownList isDifficulty;
        protected TextBox rebackDate;
        protected RequiredFieldValidator checkrebackDate;
        protected TextBox WorkDate;
        protected RequiredFieldValidator RequiredfieldvalidatorWorkDate;
        protected TextBox beginWorkDate;
        protected RequiredFieldValidator Requiredfieldvalidator1;
        protected HtmlInputCheckBox IsDelSalaryBank;
        protected HtmlInputText txtNewDepartmentName;
        protected HtmlInputHidden hidNewDepartmentID;
        protected DropDownList newPost;
        protected DropDownList newBusiness;
        protected DropDownList newSaleryLevel;
        protected TextBox remark;
        protected ValidationSummary ValidationSummary1;
        protected PlaceHolder jsPc;

        /// <summary>
        /// Loaded by findByUser in btnSave_Click; its field values are read from there on, after
        /// getData.
        /// </summary>
        private SystemUsers su = new SystemUsers();
        private ChangeDetail cd = new ChangeDetail();
        private SystemOperationLog sol = new SystemOperationLog();
        /// <summary>
        /// Stays empty unless the latest change record is type 5, in which case it holds the edit
        /// page address with that record's id and user id.
        /// </summary>
        public string GoURL = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, because it runs before the
            // IsPostBack check.
            Utility.RegisterTypeForAjax(typeof (DepartmentTree));
            Utility.RegisterTypeForAjax(typeof(MonthClosing.MonthClosing));
            
            if (!IsPostBack)
            {  
                ViewState["userId"] = Request.QueryString["userid"] == null ? 0 : PublicFuction.CNullToInt64(Request.QueryString["userid"]);            
                DataTable LastChargeDetail = cd.LastChargeDetail(ViewState["userId"].ToString());
                // With no change history the form is filled from the current user row and the
                // method returns at once.
                if (LastChargeDetail.Rows.Count == 0)
                {
                    clearData();
                    return;
                }
                if (LastChargeDetail.Rows[0]["TypeID"].ToString().Equals("4"))
                {
                    ViewState["workno"] = PublicFuction.CNullToStr(LastChargeDetail.Rows[0]["WorkNo"]);
                }
                else if (LastChargeDetail.Rows[0]["TypeID"].ToString().Equals("5"))
                {
                    // The method returns here, so for a type 5 record no fields are filled.
                    GoURL = "DeptChangeEdit.aspx?id=" + LastChargeDetail.Rows[0]["ID"].ToString() + "&userid=" + LastChargeDetail.Rows[0]["UserID"].ToString();
                    return;
                }
                clearData();
                //权限
                Authorization au = new Authorization("10400510");
                // Hides the save button when the Modify right is missing.
                if (!au.Modify)
                {
                    btnSave.Visible = false;
                }
            }
        }
        //设置页面信息
        private void setDate(DataRow dr)
        {
            string post = string.Empty;           
            string business = string.Empty;           
            string SalaryLevel = string.Empty;
            string dept = string.Empty;           
            // Fills the form from a change-detail row's new department, post, business and salary
            // level, selecting each in its dropdown.
            post = dr["NewPost"].ToString();
            business = dr["NewBusiness"].ToString();
            SalaryLevel = dr["NewSalaryLevel"].ToString();
            dept = dr["NewDep"].ToString();
            hidNewDepartmentID.Value = dept;
            // A name is looked up only when the id parses above zero, and the lookup's first row
            // is taken. For dept "0" or "" the name is empty.
            txtNewDepartmentName.Value = PublicFuction.CNullToInt64(dept) > 0 ? new SystemDepartment().findDepName(dept).Rows[0]["DepartmentName"].ToString() : String.Empty ; 
            new BindData("30", newPost, 1, post);
            new BindData("10400501", newBusiness, 1, business);
            new BindData("27", newSaleryLevel, 1, SalaryLevel);
            rebackDate.Text = PublicFuction.CNullToDate(dr["ForceDate"], "yyyy-MM-dd");
            // The layout matches the otherInfo string built in btnSave_Click: index 1 is workDate
            // and index 2 is beginWorkDate. For "a|b|c", WorkDate comes from "b". A part that is
            // missing or empty falls back to ForceDate.
            string[] otherinfo = dr["OtherInfo"].ToString().Split('|');
            WorkDate.Text = otherinfo.Length > 1 && !otherinfo[1].Equals(String.Empty) ? PublicFuction.CNullToDate(otherinfo[1], "yyyy-MM-dd") : PublicFuction.CNullToDate(dr["ForceDate"], "yyyy-MM-dd");
            beginWorkDate.Text = otherinfo.Length > 2 && !otherinfo[2].Equals(String.Empty) ? PublicFuction.CNullToDate(otherinfo[2], "yyyy-MM-dd") : PublicFuction.CNullToDate(dr["ForceDate"], "yyyy-MM-dd");
        }       //清空信息
        protected override void clearData()
        {
            SystemUsers su = new SystemUsers();
            // The user id is appended as text to the filter. Unless exactly one row comes back,
            // the four values stay empty and the dropdowns are bound with no current selection.
            DataTable dtEm = su.findCondition(" And A.UserID =" + ViewState["userId"].ToString());
            string post = string.Empty;
            string business = string.Empty;
            string SalaryLevel = string.Empty;
            string dept = string.Empty;
            if (dtEm.Rows.Count == 1)
            {
                dept = dtEm.Rows[0]["DepartmentID"].ToString();
                post = dtEm.Rows[0]["Post"].ToString();
                business = dtEm.Rows[0]["Business"].ToString();
                SalaryLevel = dtEm.Rows[0]["SalaryLevel"].ToString();
                if (!string.IsNullOrEmpty(dtEm.Rows[0]["bankCode"].ToString().Trim()))
                {
                    IsDelSalaryBank.Checked = true;
                }
                //通过变动表查找是否已经发出商调,如果有,入职日期/转正日期不能改变

                DataTable changedetail = new ChangeDetail().LastChargeDetail(ViewState["userId"].ToString());
                if (changedetail.Rows.Count > 0)
                {
                    DataRow row = changedetail.Rows[0];
                    // The two dates are copied from the user row only when the latest change's
                    // Title contains this text. Otherwise the text boxes are left as they are.
                    if (row["Title"].ToString().IndexOf("商调") > -1)//发出过商调
                    {
                        beginWorkDate.Text = PublicFuction.CNullToDate(dtEm.Rows[0]["beginWorkDate"].ToString(), "yyyy-MM-dd");
                        WorkDate.Text = PublicFuction.CNullToDate(dtEm.Rows[0]["WorkDate"].ToString(), "yyyy-MM-dd");
                    }
                }
            }
            hidNewDepartmentID.Value = dept;
            txtNewDepartmentName.Value = PublicFuction.CNullToInt64(dept) > 0 ? new SystemDepartment().findDepName(dept).Rows[0]["DepartmentName"].ToString() : String.Empty;
            new BindData("30", newPost, 1, post);
            new BindData("10400501", newBusiness, 1, business);
            new BindData("27", newSaleryLevel, 1, SalaryLevel);
            // base.clearData runs only after the controls have been filled.
            base.clearData();
        }              //获得页面信息
        protected override void getData()
        {
          
            pageData.add("isDifficulty", isDifficulty.SelectedItem.Value);
            pageData.add("rebackDate", rebackDate.Text);
            pageData.add("beginWorkDate", beginWorkDate.Text);
            pageData.add("remark", remark.Text);            
            pageData.add("DepartmentID", hidNewDepartmentID.Value);
            pageData.add("Post", newPost.SelectedValue);
            pageData.add("Business", newBusiness.SelectedValue);
            pageData.add("SalaryLevel", newSaleryLevel.SelectedValue);
        }         
        private void todo(string rebackDate, string isDifficulty)
        {
            // Collects optional SET assignments. Each fragment ends in a comma so the fixed
            // assignments in the update can follow it.
            string strSql_DepPostBussLev = "";           
            ParameterList pl=new ParameterList();
            // A value of null, "0" or "" leaves that column untouched. For example, DepartmentID
            // "12" with Post "0" adds only "DepartmentId=@DepartmentID, ".
            if (pageData.getValue("DepartmentID") != null && !pageData.getValue("DepartmentID").Equals("0") && !pageData.getValue("DepartmentID").Equals(""))
            {
                strSql_DepPostBussLev = strSql_DepPostBussLev + "DepartmentId=@DepartmentID, ";
                pl.addParameter("@DepartmentID", SqlDbType.NVarChar, 0, pageData.getValue("DepartmentID"));
            }
            if (pageData.getValue("Post") != null && !pageData.getValue("Post").Equals("0") && !pageData.getValue("Post").Equals(""))
            {
                strSql_DepPostBussLev = strSql_DepPostBussLev + "Post=@Post, ";
                pl.addParameter("@Post", SqlDbType.NVarChar, 0, pageData.getValue("Post"));
            }
            if (pageData.getValue("Business") != null && !pageData.getValue("Business").Equals("0") && !pageData.getValue("Business").Equals(""))
            {
                strSql_DepPostBussLev = strSql_DepPostBussLev + "Business=@Business, ";
                pl.addParameter("@Business", SqlDbType.NVarChar, 0, pageData.getValue("Business"));
            }
            if (pageData.getValue("SalaryLevel") != null && !pageData.getValue("SalaryLevel").Equals("0") && !pageData.getValue("SalaryLevel").Equals(""))
            {
                // A new salary level also sets fixSalaryDate to the reinstatement date.
                strSql_DepPostBussLev = strSql_DepPostBussLev + "SalaryLevel=@SalaryLevel, fixSalaryDate=@FixSalaryDate,";
                pl.addParameter("@SalaryLevel", SqlDbType.NVarChar, 0, pageData.getValue("SalaryLevel"));
                pl.addParameter("@FixSalaryDate", SqlDbType.NVarChar, 0, pageData.getValue("rebackDate"));
            }
            if (IsDelSalaryBank.Checked)
            {
                strSql_DepPostBussLev += "BankType=0,BankCode=Null,";
            }
            // The update runs only when the reinstatement date is today or earlier. For a later
            // date, system_users is not changed here, although btnSave_Click has already written
            // the change record.
            if (PublicFuction.CStrToDate(rebackDate) <= PublicFuction.CNullToDate(DateTime.Now.ToString("yyyy-MM-dd")))
            {
            // userStatus and IsReJoin are set to 1. @WorkDate feeds both workDate and
            // BusinessDate. children, which btnSave_Click compares as the leave date, is cleared.
            string sql = " update system_users \nset "
                         + strSql_DepPostBussLev +
                         "isDifficulty=@IsDifficulty,userStatus=1,IsReJoin=1,\n"
                         + "workDate=@WorkDate,beginWorkDate=@BeginWorkDate,\n" +
                         "children=null,certificateName=@CertificateName,\n" +
                         "BusinessDate=@WorkDate \n" +
                         "where userId=@UserID \n";
                // 如果有删除工资银行,并无太好的方法,
                if (IsDelSalaryBank.Checked)
                {
                    // The log insert copies each salary-welfare row with NewMoney 0 and
                    // CreateUserID 1. It must come before the deletes, because it selects the rows
                    // they remove.
                    sql += " Insert Into HR_SalaryUserWellLog(UserID,WellID,OldMoney,NewMoney,CreateUserID) \n" +
                           " Select A.UserID,A.WellID,A.[Money],0,1 From HR_SalaryUserWell A \n" +
                           " Where A.UserID=@UserID \n" +
                           " Delete HR_SalaryUserWell  \n" +
                           " Where UserID=@UserID \n" +
                           " Delete HR_SalaryTotalWelfare \n" +
                           " Where UserID=@UserID \n";
                }
                pl.addParameter("@IsDifficulty", SqlDbType.NVarChar, 0, isDifficulty);
                // An empty WorkDate falls back to the reinstatement date, matching the NewDepDate
                // chosen in btnSave_Click.
                pl.addParameter("@WorkDate", SqlDbType.NVarChar, 0, WorkDate.Text.Equals(string.Empty) ? rebackDate : WorkDate.Text);
                pl.addParameter("@BeginWorkDate", SqlDbType.NVarChar, 0, pageData.getValue("beginWorkDate"));
                pl.addParameter("@CertificateName", SqlDbType.NVarChar, 0, PublicFuction.CNullToStr(ViewState["workno"]));
                pl.addParameter("@UserID",SqlDbType.BigInt,0,ViewState["userId"].ToString());
                DataSource.Execute(sql,pl);
            }
            
        }
        override protected void OnInit(EventArgs e)
        {
          
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // The designer hook runs before base.OnInit.
            base.OnInit(e);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {     
        }        
        //保存按扭
        protected void btnSave_Click(object sender, EventArgs e)
        {
            getData();
            // su is loaded before any update. Every su field read below, including those in
            // otherInfo and the log text, therefore holds the pre-reinstatement value.
            su.findByUser(ViewState["userId"].ToString());
            // The children field is treated as the leave date in the check below.
            string level = su.fieldByName("children").ToString();
            string DepartmentId = su.fieldByName("DepartmentId").ToString();
            string Post = su.fieldByName("post").ToString();
            string oldDifficulty = su.fieldByName("isDifficulty").ToString();

            // A reinstatement date earlier than that stored date shows a message and stops before
            // anything is written.
            if (PublicFuction.CStrToDate(pageData.getValue("rebackDate")) < PublicFuction.CStrToDate(level))
            {
                PublicFuction.PopMsg("复职日期必须大于等于离职日期！");
                return;
            }
            else
            {
                //历史变动表最后一次变动日期,TypeId=5表示复职
                DataTable dtLastCD = new DataTable();
                // Ordered by ID descending, so row 0 is the newest change for the user.
                DataSource.Query(" select * from HR_ChangeDetail where UserID ='" + ViewState["userId"].ToString() + "' Order By ID Desc  ", null, dtLastCD);


                // A date earlier than the newest change's ForceDate is also rejected. With no
                // history this check is skipped.
                if (dtLastCD.Rows.Count > 0 && PublicFuction.CNullToDate(pageData.getValue("rebackDate")) < PublicFuction.CNullToDate(dtLastCD.Rows[0]["ForceDate"]))
                {
                    PublicFuction.PopMsg("复职日期必须大于等于历史最后一次变动日期！");
                    return;
                }
            }
            // Snapshot of old values, joined by "|": isDifficulty, workDate, beginWorkDate,
            // children, IsSalary, the IsDelSalaryBank flag, bankType and BankCode. setDate reads
            // parts 1 and 2.
            string otherInfo = su.fieldByName("isDifficulty") + "|" + su.fieldByName("workDate") + "|" + su.fieldByName("beginWorkDate") + "|" + su.fieldByName("children");
            otherInfo += "|" + su.fieldByName("IsSalary");
            // The flag part carries its own name, for example "IsDelSalaryBank=1". cd.add then
            // records a type 5 change with old and new values. The steps below run only when it
            // returns 100.
            otherInfo += (IsDelSalaryBank.Checked ? "|IsDelSalaryBank=1|" : "|IsDelSalaryBank=0|") + su.fieldByName("bankType") + "|" + su.fieldByName("BankCode");
                //转入人员日志,
            int result = cd.add("5", su.fieldByName("UserName") + "复职", ViewState["userId"].ToString(), su.fieldByName("DepartmentID").ToString(),
                                su.fieldByName("Post").ToString(), su.fieldByName("Business").ToString(), su.fieldByName("SalaryLevel").ToString(),
                                pageData.getValue("DepartmentID"), pageData.getValue("Post"), pageData.getValue("Business"),
                                pageData.getValue("SalaryLevel"), pageData.getValue("remark"), oldDifficulty, pageData.getValue("isDifficulty"), PublicFuction.CNullToStr(ViewState["workno"]),
                                pageData.getValue("rebackDate"), pageData.getValue("beginWorkDate"), otherInfo, getSession("userid").ToString(), null, null);
            //转入人员日志完成状况
            if (result == 100)
            {
                #region 部门系统编号

                SystemParamValue spv = new SystemParamValue();
                // The parameter is read with "1" as its second argument. The record code step runs
                // only when the result equals "1".
                string SchPPLevel = spv.getParamValue("10400530", "1");
                if (SchPPLevel == "1")
                {
                    // The record code is updated only when the reinstatement date is not in the
                    // future and a department was chosen.
                    if (PublicFuction.CStrToDate(pageData.getValue("rebackDate")) <= PublicFuction.CStrToDate(DateTime.Now.ToString()))
                    {
                        if (!pageData.getValue("DepartmentID").Equals("0") && !pageData.getValue("DepartmentID").Equals("")) //有修改人员部门
                        {
                            string recordCode = "";
                            FindUsers users = new FindUsers();
                            // A department with a non-empty abbreviation gives the user a new
                            // record code. Otherwise RecordCode is set to null.
                            if (users.GetdeptAbb(pageData.getValue("DepartmentID")) != "")
                            {
                                recordCode = users.GetRecordCode(pageData.getValue("DepartmentID"));
                                ParameterList plRecordCode = new ParameterList();
                                plRecordCode.addParameter("@RecordCode", SqlDbType.NVarChar, 0, recordCode);
                                plRecordCode.addParameter("@UserID", SqlDbType.BigInt, 0, ViewState["userId"].ToString());
                                DataSource.Execute("Update System_users set RecordCode=@RecordCode Where UserID=@UserID ", plRecordCode);
                            }
                            else
                            {
                                DataSource.Execute("Update System_users set RecordCode=null Where UserID='" + ViewState["userId"].ToString() + "' ", null);
                            }
                        }
                    }
                }

                #endregion
                DataSource.Execute("Update System_users set IsSalary=1 Where UserID='" + ViewState["userId"].ToString() + "' ", null);
                //修改人员状态
                todo(pageData.getValue("rebackDate"), pageData.getValue("isDifficulty"));
                //更新变动表记录
                Hashtable ht = new Hashtable();
                // The change record's NewDepDate becomes WorkDate, or the reinstatement date when
                // WorkDate is empty.
                ht.Add("NewDepDate", WorkDate.Text.Equals(string.Empty) ? pageData.getValue("rebackDate") : this.WorkDate.Text);
                this.cd.Edit(ht, 0, PublicFuction.CNullToInt64(ViewState["userId"]));

                //日志记录
                string sLog = "复职员工" + su.fieldByName("UserName") + ",复职日期:" + pageData.getValue("rebackDate") + ",状态:" + isDifficulty.SelectedItem.Text + ",入职日期:" +  WorkDate.Text + ",转正日期:" + beginWorkDate.Text+ ",部门:" + txtNewDepartmentName.Value + ",岗位:" + newPost.SelectedItem.Text + ",职位:" + newBusiness.SelectedItem.Text + ",薪资级别:" + newSaleryLevel.SelectedItem.Text + (IsDelSalaryBank.Checked ? ",原工资银行:" + su.fieldByName("bankType") + ",工资卡号:" + su.fieldByName("bankCode") : "") + ".";
                // The log text lists the new selections and, when bank deletion was ticked, the
                // old bank type and number taken from su.
                sol.add(sLog, "1040051056", "UserID", PublicFuction.CNullToInt64(ViewState["userId"]));
                PublicFuction.PopMsg("处理成功！");
                // After the success message, emits a script that calls Location on the client.
                jsPc.Controls.Add(new LiteralControl("<script language=javascript>Location();</script>"));

            }            
        }

    }
}
