/*
 * First step of adding an employee. It collects name, sex, birthday, postTitle and department,
 * rejects people already on record or blacklisted, and creates the user record. btnNext_Click
 * calls save, which fills pageData through getData and then runs the duplicate checks chosen by
 * parameter 10400550 before su.addInfo inserts the row. A positive new UserID triggers a Unicode
 * name update, the HR_User_Join procedure and a log entry. Parameter 10400542 then picks the
 * follow-up page that receives the UserID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// 员工资料维护－添加页面
    /// </summary>
    public class UserAdd0 : BasePage
    {
        //系统管理库的模块ID为10400510
        protected void Page_Load(object sender, EventArgs e)
        {
            // Lets client script call the department tree's Ajax methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            if (!IsPostBack)
            {
                //初始化下拉列表框
                clearData();
                // Hides the only submit button when the user lacks the add right.
                Authorization auth = new Authorization("10400510");
                if (!auth.Add)
                {
                    btnNext.Visible = false;
                }
            }
        }

        /// <summary>
        /// 绑定指定数据到下拉列表，并且根据session选择项目
        /// </summary>
        protected override void clearData()
        {
            new BindData("6", sex);//性别
            
        }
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


        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.Button btnNext;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.WebControls.Label userNameLab;
        protected System.Web.UI.HtmlControls.HtmlInputText escapeUserName;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.RequiredFieldValidator checkUserName;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Label sexLab;
        protected System.Web.UI.WebControls.DropDownList sex;
        protected System.Web.UI.WebControls.Label departmentIdLab;
        protected System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputText departmentId;
        protected System.Web.UI.HtmlControls.HtmlImage cDepartmentID;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequireddepartmentId;
        protected System.Web.UI.WebControls.Label postTitleLab;
        protected System.Web.UI.WebControls.TextBox postTitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator checkPostTitle;
        protected System.Web.UI.WebControls.Label birthdayLab;
        protected System.Web.UI.WebControls.TextBox birthday;
      

        /// <summary>
        /// 得到页面数据
        /// </summary>
        protected override void getData()
        {
            pageData.add("sex", sex.SelectedItem.Value);//性别
            // The name comes from the escapeUserName input, URL-decoded, not from the userName
            // text box.
            pageData.add("userName", Server.UrlDecode(escapeUserName.Value));//姓名
            pageData.add("birthday", birthday.Text); //出生日期
            pageData.add("postTitle", postTitle.Text);//身份证号
            // departmentId is an HTML input whose Value holds the chosen department ID.
            pageData.add("departmentId", departmentId.Value);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal, so a'b
            // becomes a''b; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private Int64 save()
        {
            // Returns -1 when a check rejects the person; otherwise returns the su.addInfo result.
            getData();

            //员工系统记录员工身份证信息检查并判断员工是否已录在系统中包括黑名单员工 主要判断身份证和姓名
            //判断方式不同不同公司控制
            SystemParamValue sv = new SystemParamValue();
            // When parameter 10400550 is "1", the active-employee, blacklist-by-postTitle and
            // blacklist-by-name checks all run; any other value runs only the active-employee
            // check.
            string paramValue = sv.getParamValue("10400550", "1");
            //员工身份证信息检查
            if (paramValue == "1")//管职的判断
            {
                DataTable dt1 = new DataTable();//在用员工                
                // Any existing user with the same postTitle stops the save, and only the first row
                // decides the message.
                dt1 = su.Query("and A.PostTitle='" + EscapeSql(pageData.getValue("postTitle")) + "' ");
                if (dt1.Rows.Count > 0)
                {
                    // A blacklisted match, a match with IsDifficulty 3 and any other match each
                    // get their own message, but all three return -1.
                    if (dt1.Rows[0]["isBlackList"].ToString() == "1")
                    {
                        PublicFuction.PopMsg("系统中已经存在该身份证编号的员工【" + dt1.Rows[0]["UserName"].ToString() + "】！ 并且【" + dt1.Rows[0]["UserName"].ToString() + "】为黑名单员工，不予录用！");
                    }
                    else
                    {
                        if (dt1.Rows[0]["IsDifficulty"].ToString() == "3")
                        {

                            // This is written as a raw script so the alert can include the
                            // department and reason from the record. Each database value goes
                            // through JavaScriptStringEncode so quotes or line breaks stay inside
                            // the JavaScript string. The doubled backslashes emit \n, which the
                            // browser shows as line breaks.
                            Response.Write("<script type=\"text/javascript\" >alert(\"系统中已经存在该身份证编号的员工【" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["UserName"].ToString())
                                                                                       + "】！ 并且【" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["UserName"].ToString()) + "】可复职，请联系总部！或者进行复职操作！"
                                                                                       + "\\n——离职时所在部门：" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["AncestorName"].ToString())
                                                                                       + "\\n——离职原因：" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["DimissionReason"].ToString())
                                                                                       + "\");</script>");
                        }
                        else
                        {
                            PublicFuction.PopMsg("系统中已经存在该身份证编号的员工【" + dt1.Rows[0]["UserName"].ToString() + "】！");
                        }

                    }
                    return -1;
                }

                DataTable dt2 = new DataTable();//黑名单员工                
                dt2 = new HumanResourceLib.HumanInfo.BlackList().Query(" and A.PostTitle='" + EscapeSql(pageData.getValue("postTitle")) + "' ");
                if (dt2.Rows.Count > 0)
                {
                    PublicFuction.PopMsg("该身份证编号的人员【" + dt2.Rows[0]["UserName"].ToString() + "】已列入黑名单，不予录用！");
                    return -1;
                }

                DataTable dt3 = new DataTable();//黑名单(姓名重复判断)               
                // Only blacklist entries with a null postTitle are matched by name, so a
                // blacklisted name with a recorded postTitle does not block a person with a
                // different postTitle.
                dt3 = new HumanResourceLib.HumanInfo.BlackList().Query(" and A.UserName='" + EscapeSql(pageData.getValue("userName")) + "' and A.PostTitle is null ");
                if (dt3.Rows.Count > 0)
                {
                    PublicFuction.PopMsg("姓名为【" + dt3.Rows[0]["UserName"].ToString() + "】的人员已被列入黑名单，不予录用！");
                    return -1;
                }
            }
            else//默认中心的判断
            {
                DataTable dt1 = new DataTable();
                dt1 = su.Query("and A.PostTitle='" + EscapeSql(pageData.getValue("postTitle")) + "' ");
                if (dt1.Rows.Count > 0)
                {
                    string flagString = "";
                    // The blacklist is not consulted here. Any match returns -1; a match with
                    // IsDifficulty 3 only adds department and reason lines to the alert.
                    if (dt1.Rows[0]["IsDifficulty"].ToString() == "3")
                    {

                        flagString = "\\n但是该员工已离职，可做复职操作！"
                                                                                    + "\\n——离职时所在部门：" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["AncestorName"].ToString())
                                                                                    + "\\n——离职原因：" + HttpUtility.JavaScriptStringEncode(dt1.Rows[0]["DimissionReason"].ToString());

                    }
                    System.Web.HttpContext.Current.Response.Write("<script type=\"text/javascript\" >alert(\"系统中已经存在该身份证编号的员工！" + flagString + "\");</script>");
                    return -1;
                }
            }


            Int64 UserID = 0;
            // Positional insert of the collected fields plus the current company's ID from
            // SystemCompany; only a positive result counts as a created user below.
            UserID = su.addInfo(null, null, null, null, null, null, null, null, pageData.getValue("userName"), pageData.getValue("sex"), null, pageData.getValue("birthday"),
           null, null, null, null, null, "-1", null, null, pageData.getValue("departmentId"), null, pageData.getValue("postTitle"), null, null, null, null, null, null, null,
           null, null, null, null, null, null, null, null, null, null, null, null, null, null, new SystemCompany().CompanyID.ToString());
            if (UserID > 0)
            {
                // Rewrites the name from the decoded value as an N-prefixed Unicode literal, then
                // runs HR_User_Join with the new UserID, the session UserID and ActionType 0.
                COSystemLib.DataSource.Execute(" update System_Users set userName=N'" + EscapeSql(pageData.getValue("userName")) + "' where UserID= '" + UserID + "' ", null);
                COSystemLib.DataSource.Execute(" Exec HR_User_Join @UserID=" + UserID + ",@AUserID='" + Session["UserID"].ToString() + "',@ActionType=0 ", null);

                //记录操作日志
                sol.add(getSession("userid").ToString(), "新增人员：" +                    
                        pageData.getValue("userName") + ";"
                     + "UserID=" + UserID + ";"
                     + "身份证号：" + pageData.getValue("postTitle") + ";"
                     + "部门：" + txtDepartmentName.Value + ";"
                + "操作时间：" + PublicFuction.CNullToStr(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString()), Request.UserHostAddress);

                return UserID;
            }
            else
            {
                return UserID;
            }
            
        }



        protected void btnNext_Click(object sender, EventArgs e)
        {
            Int64 UserID = save();
            if (UserID > 0)
            {
                //业务系统字段配置管理的子系统及参数
                SystemParamValue bll = new SystemParamValue();
                // Parameter 10400542 equal to "1" sends the new user to UserAdd1.aspx, and any
                // other value to UserBasicInfoEdit.aspx; both receive UserID and Action=Add.
                // Nothing happens when save returns 0 or less.
                string _strParam = bll.getParamValue("10400542", "1");
                if (_strParam == "1")
                {
                    Response.Redirect("UserAdd1.aspx?UserID=" + PublicFuction.CNullToStr(UserID)+ "&Action=Add");
                }
                else
                {
                    Response.Redirect("UserBasicInfoEdit.aspx?UserID=" + PublicFuction.CNullToStr(UserID) + "&Action=Add");
                }
            }
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            // Server.Transfer renders UserList.aspx within this request without changing the
            // browser URL, passing the action query value on when one was given.
            if (Request.QueryString["action"] != null)
            {
                Server.Transfer("UserList.aspx?action=" + Request.QueryString["action"]);
            }
            else
            {
                Server.Transfer("UserList.aspx");
            }
        }

        /// <summary>
        /// Helpers used by save for user queries, the insert and the operation log.
        /// </summary>
        SystemUsers su = new SystemUsers();
        SystemOperationLog sol = new SystemOperationLog();

    }
}
