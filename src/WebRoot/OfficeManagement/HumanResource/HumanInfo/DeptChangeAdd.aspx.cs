using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;
using HumanResourceLib.HumanInfo;
using System.Data.SqlClient;

//加员工变动记录

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// 员工变动新增
    /// </summary>
    public partial class DeptChangeAdd : NewBasePage
    {
        /// <summary>
        /// su is only loaded inside clearData, so on a postback it holds no row, and btnSave_Click
        /// reads the copies saved in ViewState instead.
        /// </summary>
        SystemUsers su = new SystemUsers();//调动使用的是员工表
        /// <summary>
        /// cd inserts the change record, and btnSave_Click treats a return value of 100 from add as
        /// success.
        /// </summary>
        HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
        /// <summary>
        /// sol writes the operation log entry after a change has been saved.
        /// </summary>
        SystemOperationLog sol = new SystemOperationLog();
        HumanResourceLib.HumanInfo.FixSalary fs = new HumanResourceLib.HumanInfo.FixSalary();


        protected void Page_Load(object sender, EventArgs e)
        {
            // These registrations run on every request, postbacks included, so the page's client
            // script can call the Ajax methods of these two types.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));

            // 检查权限
            if (!IsPostBack)
            {
                // When the user lacks the Modify right for this code, the save button is hidden
                // and the page can only be viewed.
                COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization("10400510");
                if (!auth.Modify)
                {
                    btnSave.Visible = false;
                }
                // The employee ID is kept in ViewState because every later query, update and
                // redirect on postback needs it.
                ViewState["UserID"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);//员工ID
                ViewState["registerPerson"] = SystemUsers.UserID;      //业务记录人ID

                // jugeVisible equal to "1" puts the page in view-only mode by hiding save,
                // whatever the permission check decided.
                ViewState["jugeVisible"] = PublicFuction.CNullToStr(Request.QueryString["jugeVisible"]);
                if (ViewState["jugeVisible"].ToString().Equals("1"))
                {
                    btnSave.Visible = false;
                }
                // clearData runs only on the first load, so postbacks keep the user's selections
                // instead of resetting them.
                clearData();

            }
        }

        #region 页面新增,修改,查询以及控件外观设置
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void clearData()
        {
            // The employee row is looked up by UserID, and the ViewState ID is then overwritten
            // with the ID read back from that row.
            su.findByfldName("UserID", ViewState["UserID"].ToString());
            ViewState["UserID"] = su.fieldByName("UserID").ToString();

            //员工姓名
            ViewState["userName"] = su.fieldByName("userName").ToString();

            //入职日期
            ViewState["workDate"] = su.fieldByName("WorkDate").ToString();
            //参加工作日期
            ViewState["BeginWorkDate"] = su.fieldByName("BeginWorkDate").ToString();

            ViewState["userName"] = su.fieldByName("userName").ToString();
            // These Now* values are what cd.add stores as the old values, while the same-value
            // checks in btnSave_Click compare the nowX dropdowns, which the user can change.
            ViewState["NowDepartmentID"] = su.fieldByName("DepartmentID").ToString();
            ViewState["NowPost"] = su.fieldByName("Post").ToString();
            ViewState["NowBusiness"] = su.fieldByName("Business").ToString();
            ViewState["NowSalaryLevel"] = su.fieldByName("SalaryLevel").ToString();

            ViewState["IsDifficulty"] = su.fieldByName("IsDifficulty").ToString();

            // Each BindData call fills a dropdown from the given code; the current-value lists are
            // passed the employee's existing value, and the new-value lists get an empty one.
            new BindData("10400507", ChangeTypeID, 1, "3");//调动类型
            // The current-department list is filled with the employee's department and the
            // logged-in user's ID.
            new COSystemLib.Business.Department().DepSelect(nowDepartmentID, su.fieldByName("departmentId").ToString(), SystemUsers.UserID.ToString());
            new BindData("30", nowPost, 1, su.fieldByName("post").ToString());

            new BindData("10400501", nowBusiness, 1, su.fieldByName("business").ToString());
            new BindData("27", nowSalaryLevel, 1, ViewState["NowSalaryLevel"].ToString());
            new BindData("10400514", ChangeKindID, 1, "");

            new BindData("30", newPost, 1, "");//岗位
            new BindData("10400501", newBusiness, 1, "");//员工职务
            new BindData("27", newSaleryLevel, 1, "");//薪资级别


            //判断上次月度结薪月份
            DataTable dt1 = new HumanResourceLib.Closing.Closing().GetLastCloseMonth(); //上次月度结薪月份
            // MinValue means that when no closing row exists, now is always later, so ForceDate is
            // prefilled with today.
            DateTime lastCloseMonth = DateTime.MinValue;
            DateTime now = DateTime.Now;
            if (dt1.Rows.Count > 0)
            {
                lastCloseMonth = PublicFuction.CNullToDate(dt1.Rows[0]["EndDate"]);
            }
            // When the last closing's EndDate is later than now, ForceDate is not prefilled and
            // the user must type a date.
            if (now > lastCloseMonth)
            {
                ForceDate.Text = now.ToString("yyyy-MM-dd");
            }

          
            ChangeReason.Text = "";
         
           // The change-kind block is shown only when parameter 10400515 returns "1", and its
           // visibility also decides whether btnSave_Click requires a change kind.
           chkChangeKindID.Visible = new SystemParamValue().getParamValue("10400515","1").Equals("1");
            
        }

        /// <summary>
        /// 从页面获取数据
        /// </summary>
        protected override void getData()
        {
            // getData must run before any pageData read in btnSave_Click, and each SelectedItem is
            // null if its list has no items.
            pageData.add("TypeID", ChangeTypeID.SelectedItem.Value);

            // Title is the employee name followed directly by the change-type text, with no
            // separator.
            pageData.add("Title", ViewState["userName"].ToString() + ChangeTypeID.SelectedItem.Text);
            pageData.add("NowDepartmentID", nowDepartmentID.SelectedItem.Value);
            pageData.add("NowPost", nowPost.SelectedItem.Value);
            pageData.add("NowBusiness", nowBusiness.SelectedItem.Value);
            pageData.add("NowSalaryLevel", nowSalaryLevel.SelectedItem.Value);

            // The new department comes from a hidden input, not a dropdown, so it can be "" as
            // well as "0", and both mean no department change.
            pageData.add("NewDepartmentID", hidNewDepartmentID.Value);
            pageData.add("NewPost", newPost.SelectedItem.Value);
            pageData.add("NewBusiness", newBusiness.SelectedItem.Value);
            pageData.add("NewSalaryLevel", newSaleryLevel.SelectedItem.Value);
            pageData.add("ForceDate", ForceDate.Text);
           
            pageData.add("Remark", ChangeReason.Text);

        }
        #endregion

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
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


        /// <summary>
        /// 转义 SQL 字符串中的单引号
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubling single quotes lets a value sit inside a quoted SQL literal, for example a'b
            // becomes a''b, and null becomes "".
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 处理实际员工变动
        /// </summary>
        private void todo()
        {
            // Each fragment ends with a comma, and the trailing UserID=UserID closes the list, so
            // the UPDATE stays valid even when no fragment was added.
            string set = "";

            if (!pageData.getValue("NewDepartmentID").Equals("0")
                && !pageData.getValue("NewDepartmentID").Equals(""))//部门
            {
                set += "DepartmentId='" + SqlText(pageData.getValue("NewDepartmentID")) + "', ";
            }

            if (!pageData.getValue("NewPost").Equals("0"))//岗位
            {
                set += "Post='" + SqlText(pageData.getValue("NewPost")) + "', ";
            }

            if (!pageData.getValue("NewBusiness").Equals("0"))//职位
            {
                // A business change also stamps BusinessDate with ForceDate formatted as
                // yyyy-MM-dd, whereas the salary branch stores the ForceDate text as entered.
                set += "Business='" + SqlText(pageData.getValue("NewBusiness")) + "',BusinessDate='" + SqlText(PublicFuction.CNullToDate(pageData.getValue("ForceDate"), "yyyy-MM-dd")) + "', ";
            }
            if (!pageData.getValue("NewSalaryLevel").Equals("0"))//薪资级别
            {
                set += "SalaryLevel='" + SqlText(pageData.getValue("NewSalaryLevel")) + "', fixSalaryDate='" + SqlText(pageData.getValue("ForceDate")) + "',";

            }

            // Only a change whose effective date is not later than now is written to System_users
            // here; a future-dated change is left only in the change record.
            if (PublicFuction.CStrToDate(pageData.getValue("ForceDate")) <= DateTime.Now)
            {
                DataSource.Execute("Update System_users set " + set + " UserID=UserID where UserID='" + SqlText(ViewState["UserID"]) + "' ");
            }



        }



        /// <summary>
        /// 数据提交
        /// 
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            getData();

            // A change kind is required only while its block is visible, and a value of 0 means
            // none was chosen.
            if (chkChangeKindID.Visible)
            {

                if (PublicFuction.CNullToInt(ChangeKindID.SelectedValue) == 0)
                {
                    PublicFuction.PopMsg("请选择变动属性！");
                    return;
                }
            }

            // An effective date earlier than the hire date is rejected.
            if (PublicFuction.CStrToDate(pageData.getValue("ForceDate")) < PublicFuction.CStrToDate(ViewState["workDate"].ToString()))
            {

                PublicFuction.PopMsg("生效日期必须大于等于入职日期！");
                return;
            }
            DataTable dt = new DataTable();
            // Rows are sorted by ID descending, so row 0 is the employee's most recent change.
            DataSource.Query(" select * from HR_ChangeDetail where UserID ='" + SqlText(ViewState["UserID"]) + "' Order By ID Desc  ", null, dt);

            if (dt != null && dt.Rows.Count > 0)
            {
                if (PublicFuction.CNullToDate(pageData.getValue("ForceDate")) < PublicFuction.CNullToDate(dt.Rows[0]["ForceDate"]))
                {
                    PublicFuction.PopMsg("生效日期必须大于等于历史最后一次变动日期！");
                    return;
                }
                // IsRun is accepted as run when it reads "1" or "True", so a bit column passes in
                // either form, and an unrun last change blocks a new one.
                if (!dt.Rows[0]["IsRun"].ToString().Equals("1") && !dt.Rows[0]["IsRun"].ToString().Equals("True"))
                {
                    PublicFuction.PopMsg("最后一次变动还没有执行不能新增变动！");
                    return;
                }
            }

            if (pageData.getValue("NowDepartmentID").Equals(pageData.getValue("NewDepartmentID")))
            {
                PublicFuction.PopMsg("新部门不能和原部门相同，如果该员工并未涉及到此项变动请不要选择此项内容！"); return;
            }
            if (pageData.getValue("NowPost").Equals(pageData.getValue("NewPost")))
            {
                PublicFuction.PopMsg("新岗位不能和原岗位相同，如果该员工并未涉及到此项变动请不要选择此项内容！"); return;
            }
            if (pageData.getValue("NowBusiness").Equals(pageData.getValue("NewBusiness")))
            {
                PublicFuction.PopMsg("新职位不能和原职位相同，如果该员工并未涉及到此项变动请不要选择此项内容！"); return;
            }
            // Unlike the three checks above, the salary check applies only when a new level was
            // actually chosen.
            if (pageData.getValue("NowSalaryLevel").Equals(pageData.getValue("NewSalaryLevel")) && (!pageData.getValue("NewSalaryLevel").ToString().Equals("0") && !pageData.getValue("NewSalaryLevel").ToString().Equals("")))
            {
                PublicFuction.PopMsg("新薪资级别不能和原薪资级别相同，如果该员工并未涉及到此项变动请不要选择此项内容！"); return;
            }
            // At least one of the four areas must change, otherwise the save is refused.
            if ((pageData.getValue("NewDepartmentID").Equals("0") || pageData.getValue("NewDepartmentID").Equals(""))
                && pageData.getValue("NewPost").Equals("0")
                && pageData.getValue("NewBusiness").Equals("0")
                && pageData.getValue("NewSalaryLevel").Equals("0"))
            {
                PublicFuction.PopMsg("员工变动不能做无任何目的性操作，请选择一个变动项！"); return;
            }

            // Old values come from ViewState and new ones from pageData, and the last argument is
            // the logged-in user's ID from session.
            int result = cd.add(pageData.getValue("TypeID"),
                               pageData.getValue("Title"),
                               ViewState["UserID"].ToString(),
                               ViewState["NowDepartmentID"].ToString(),
                               ViewState["NowPost"].ToString(),
                               ViewState["NowBusiness"].ToString(),
                               ViewState["NowSalaryLevel"].ToString(),
                               pageData.getValue("NewDepartmentID"),
                               pageData.getValue("NewPost"),
                               pageData.getValue("NewBusiness"),
                               pageData.getValue("NewSalaryLevel"),
                               pageData.getValue("Remark"),
                               ViewState["IsDifficulty"].ToString(),
                               null,
                               pageData.getValue("ForceDate"),
                               getSession("UserID").ToString());
            // Any result other than 100 ends the handler with no message shown.
            if (result == 100)
            {

                // Parameter 10400530 equal to "1" turns on record-code regeneration for department
                // changes that are already in effect.
                if (new SystemParamValue().getParamValue("10400530", "1") == "1")
                {

                    if (PublicFuction.CStrToDate(pageData.getValue("ForceDate")) <= PublicFuction.CStrToDate(System.DateTime.Now.ToString()))
                    {
                        if (!pageData.getValue("NewDepartmentID").Equals("0") && !pageData.getValue("NewDepartmentID").Equals(""))
                        {
                            string recordCode = "";
                            FindUsers findUsers = new FindUsers();
                            // When the new department yields no abbreviation, no code can be
                            // built, so RecordCode is set to null rather than kept.
                            if (findUsers.GetdeptAbb(pageData.getValue("NewDepartmentID")) != "")//先判断生成编号的规则是否满足，满足则重新生成，不满足则为空
                            {
                                recordCode = findUsers.GetRecordCode(pageData.getValue("NewDepartmentID"));
                                DataSource.Execute("Update System_users set RecordCode='" + SqlText(recordCode) + "' Where UserID='" + SqlText(ViewState["UserID"]) + "' ");

                            }
                            else
                            {
                                DataSource.Execute("Update System_users set RecordCode=null Where UserID='" + SqlText(ViewState["UserID"]) + "' ");

                            }

                        }

                    }
                }

                
                //更新变动属性
                DataTable dtMaxChangeDetailIDTable = new HumanResourceLib.HumanInfo.ChangeDetail().LastChargeDetail(ViewState["UserID"].ToString());
                // The employee's latest detail row, taken to be the one just inserted, is given
                // the chosen ChangeKindID.
                if (dtMaxChangeDetailIDTable.Rows.Count > 0)
                {
                    Hashtable htupdateChangeDetail = new Hashtable();
                    htupdateChangeDetail.Add("ChangeKindID", ChangeKindID.SelectedValue);
                    new HumanResourceLib.HumanInfo.ChangeDetail().Update(htupdateChangeDetail, dtMaxChangeDetailIDTable.Rows[0]["ID"].ToString());

                }


                todo();

                //员工变动－－记录员工动态－－加工作日志
                string newDepartment = (pageData.getValue("NewDepartmentID").Equals("0") || pageData.getValue("NewDepartmentID").Equals(""))
                                       ?
                                       "" : txtNewDepartmentName.Value;
                // Fields left at "0" become empty strings here and drop out of the log text below.
                string newPost = pageData.getValue("NewPost").Equals("0") ? "" : this.newPost.SelectedItem.Text;
                string newBusiness = pageData.getValue("NewBusiness").Equals("0") ? "" : this.newBusiness.SelectedItem.Text;
                string newSaleryLevel = pageData.getValue("NewSalaryLevel").Equals("0") ? "" : this.newSaleryLevel.SelectedItem.Text;



                // For example, a change with a kind and a department yields the name, then 新增变动,
                // then the kind text, then the new department name.
                string operationDescription = "员工" + ViewState["userName"].ToString()
                                              + "新增变动" + (this.ChangeKindID.SelectedValue != "0" ? ",变动属性:" + ChangeKindID.SelectedItem.Text : "") + (newDepartment.Length > 0 ? ",新部门:" + newDepartment : string.Empty);



                string workInfo = operationDescription + (newPost.Length > 0 ? ",新岗位:" + newPost : string.Empty) + (newBusiness.Length > 0 ? ",新职位:" + newBusiness : string.Empty) + (newSaleryLevel.Length > 0 ? ",新薪资级别:" + newSaleryLevel : string.Empty) + ",变动日期:" + pageData.getValue("ForceDate") + ".";

                // The log entry is filed under this operation code and keyed by the employee's
                // UserID.
                sol.add(workInfo, "1040051056", "UserID", PublicFuction.CNullToInt64(ViewState["UserID"].ToString()));

                PublicFuction.PopMsg("处理成功!");



                // The injected script calls doLoad with the employee ID when the returned page
                // loads.
                PublicFunction.StrToScript("window.onload=function(e){doLoad(" + ViewState["UserID"] + ");};");

            }

        }
        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Going back returns to the change list filtered to the same employee.
            Response.Redirect("DeptChangeList.aspx?userid=" + ViewState["UserID"].ToString());
        }








    }
}
