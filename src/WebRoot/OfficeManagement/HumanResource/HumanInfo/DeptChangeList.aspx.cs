/*
 * Lists one employee's change records (hire, confirmation, transfer, leave, rehire) and lets a
 * user undo the newest one. On the first request, Page_Load stores the signed-in user and the
 * target employee in ViewState. IsWorkFlow then sets the three BPM flags, and Juge uses those
 * flags and the employee's IsDifficulty to choose which add buttons to show, so IsWorkFlow must
 * run first. Client script calls Grid through AjaxPro to get an escaped XML page of records, and
 * calls Del to reverse one record on System_users, delete it and write an operation-log entry. The
 * Add and Back buttons redirect using the IDs held in ViewState.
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
using System.Text;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using HumanResourceLib.HumanInfo;
using AjaxPro;

using Microsoft.JScript;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeList : BasePage
    {
        /// <summary>
        /// Juge loads the target employee into su and reads IsDifficulty from it; Del uses cd to
        /// delete the change record and sol to write the undo message.
        /// </summary>
        SystemUsers su = new SystemUsers();
        ChangeDetail cd = new ChangeDetail();
        SystemOperationLog sol = new SystemOperationLog();

        protected int intCurrentPage = 0;
        private string MenuID = "10400510";
        /// <summary>
        /// IsWorkFlow sets each flag to 1 when workflow is enabled for business code 1003, 1004 or
        /// 1005, and to 0 otherwise; Juge reads the flags to pick the visible buttons.
        /// </summary>
        public int BPM1003 = 0, BPM1004 = 0, BPM1005 = 0;//入职，转正，变动

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering both types exposes this page's Grid and Del, plus the AjaxPro methods of
            // Business2BPMList, to the page's client script.
            Utility.RegisterTypeForAjax(typeof(DeptChangeList));
            Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
            if (!IsPostBack)
            {
                Authorization Auto = new Authorization(MenuID);
                if (!Auto.Modify) btnAdd.Visible = false;
                // The IDs go into ViewState because the button handlers run on postback, when this
                // block is skipped and the query string may no longer be consulted.
                this.ViewState["registerPerson"] = getSession("userid").ToString();
                // A userid query-string value is required here; if it is missing, the ToString
                // call throws.
                this.ViewState["userID"] = Request.QueryString["userid"].ToString();

                // IsWorkFlow has to come before Juge, because Juge reads the BPM flags that
                // IsWorkFlow sets.
                IsWorkFlow();
                Juge();
            }
        }
        /// <summary>
        /// 是否流程控制
        /// </summary>
        private void IsWorkFlow()
        {
            ObteLixBPM.Business2BPM business2BPMProxy = new ObteLixBPM.Business2BPM();
            // A single IsRights call fetches status rows for all three business codes, and each
            // code is then picked out of the same table with Select.
            DataTable dt = business2BPMProxy.IsRights("1003,1004,1005");
            DataRow[] rowArr = dt.Select("BusinessCode=1003");//入职
            // The flag is 1 only when a row for the code exists and its Status converts to 1; a
            // missing row or any other status gives 0.
            BPM1003 = rowArr.Length > 0 && PublicFuction.CNullToInt(rowArr[0]["Status"]) == 1 ? 1 : 0;

            rowArr = dt.Select("BusinessCode=1004");//转正
            BPM1004 = rowArr.Length > 0 && PublicFuction.CNullToInt(rowArr[0]["Status"]) == 1 ? 1 : 0;

            rowArr = dt.Select("BusinessCode=1005");//变动
            BPM1005 = rowArr.Length > 0 && PublicFuction.CNullToInt(rowArr[0]["Status"]) == 1 ? 1 : 0;
        }

        /// <summary>
        /// 权限控制
        /// </summary>
        private void Juge()
        {                 
            su.findByUser(this.ViewState["userID"].ToString());
            // An IsDifficulty of "3" stores jugeVisible 1, and any other value stores 2;
            // btnAdd_Click later forwards this value to the add page.
            if (su.fieldByName("IsDifficulty").ToString().Equals("3"))
            {
                this.ViewState["jugeVisible"] = 1;
            }
            else
            {
                this.ViewState["jugeVisible"] = 2;
            }           
            if (this.ViewState["jugeVisible"].ToString().Equals("1"))
            {
                // This hides the add button even for users whose Authorization grants Modify.
                btnAdd.Visible = false;
            }
            //如果工作流开通
            if (btnAdd.Visible)
            {
                btnBPM1003.Visible = BPM1003 == 1;
                btnBPM1004.Visible = BPM1004 == 1;
                btnBPM1005.Visible = BPM1005 == 1;
                // The plain add button remains only when no workflow is enabled; for example,
                // BPM1004 = 1 shows btnBPM1004 and hides btnAdd.
                btnAdd.Visible = BPM1003 == 0 && BPM1004 == 0 && BPM1005 == 0;
            }

        }

        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public String Del(Int64 ID)
        {
            // Without delete rights the method returns an empty string, while a completed undo
            // returns "100", so the client can tell the two apart.
            if (!new Authorization(MenuID).Delete) return string.Empty;
            // Rows[0] assumes the ID matches a record; the DataRow stays in memory, so its values
            // remain readable after the record is deleted further down.
            DataTable dt = new ChangeDetail().AdvQuery(" And A.ID=" + ID);
            DataRow rows = dt.Rows[0];
            string NowDep = rows["NowDep"].ToString();//所属部门,离职变成无项目
            string NowPost = rows["NowPost"].ToString();//所属岗位
            string NowBusiness = rows["NowBusiness"].ToString();//所属职位
            string NowSalaryLevel = rows["NowSalaryLevel"].ToString(); //薪资级别
            string TypeID = rows["TypeID"].ToString();//员工类型，1-入职、2-转正、3-调动、4-离职、5-复职
            string ForceDate = rows["ForceDate"].ToString();//生效时间
            string UserID = rows["UserID"].ToString();//员工ID
            string UserName = rows["UserName"].ToString();//员工姓名
            string UserStatus = rows["UserStatus"].ToString();//员工状态,9-入职员工、10-离职员工、11-复职员工

            string isCancleWorkNo = rows["isCancleWorkNo"].ToString();//是否撤回工号
            string OtherInfo = rows["OtherInfo"].ToString();

            string enterDate = !string.IsNullOrEmpty(rows["NewDepDate"].ToString()) ? PublicFuction.CNullToDate(rows["NewDepDate"].ToString(), "yyyy-MM-dd") : rows["ForceDate"].ToString();

            // sql2 collects "column=value, " fragments that restore the employee's pre-change
            // values; every fragment ends in a comma so the type-specific UPDATE below can append
            // more assignments after it.
            string sql2 = "";
            // A "Now" value of "0" or empty means there was no previous value: types 2 and 3 then
            // clear the column to Null, and other types leave it unchanged.
            if (!NowDep.Equals("0") && !NowDep.Equals(""))
            {
                sql2 += "DepartmentId='" + NowDep + "', ";
            }
            else if (TypeID == "2" || TypeID == "3")
            {
                sql2 += "DepartmentId=Null, ";
            }
            if (!NowPost.Equals("0") && !NowPost.Equals(""))
            {
                sql2 += "Post='" + NowPost + "', ";
            }
            else if (TypeID == "2" || TypeID == "3")
            {
                sql2 += "Post=Null, ";
            }
            if (!NowBusiness.Equals("0") && !NowBusiness.Equals(""))
            {
                sql2 += "Business='" + NowBusiness + "', ";
            }
            else if (TypeID == "2" || TypeID == "3")
            {
                sql2 += "Business=Null, ";
            }
            DataTable dtt = new ChangeDetail().find(UserID);
            string fixSalaryDate = "";
            // The record-code and salary restoration needs at least two change rows for this user,
            // because fixSalaryDate is read from the second-to-last row.
            if (dtt.Rows.Count > 1)
            {
                // Record-code changes are applied only when this system parameter returns "1".
                if (new SystemParamValue().getParamValue("10400530", "1") == "1")
                {
                    if (TypeID != "5")
                    {
                        //离职录入部门对应的项目代码变为null
                        if (dtt.Rows[dtt.Rows.Count - 1]["NowDep"].ToString() != dtt.Rows[dtt.Rows.Count - 1]["NewDep"].ToString())
                        {
                            if (!NowDep.Equals("0") && !NowDep.Equals(""))
                            {
                                FindUsers FindDepAbb = new FindUsers();
                                // If the previous department has an abbreviation, RecordCode is
                                // set from GetRecordCode; otherwise RecordCode is set to null.
                                if (FindDepAbb.GetdeptAbb(NowDep) != "")
                                    sql2 += " RecordCode='" + FindDepAbb.GetRecordCode(NowDep) + "',";
                                else
                                    sql2 += " RecordCode=null,";
                            }
                        }
                    }
                    else
                    {
                        //复职项目代码变为null
                        sql2 += " RecordCode=null,";

                    }
                }
                // With three change rows, this reads ForceDate from index 1, which is the row just
                // before the newest one.
                fixSalaryDate = dtt.Rows[dtt.Rows.Count - 2]["ForceDate"].ToString();
                if (!NowSalaryLevel.Equals("0") && !NowSalaryLevel.Equals(""))
                {
                    sql2 += "SalaryLevel='" + NowSalaryLevel + "',fixSalaryDate='" + fixSalaryDate + "', ";
                }
                else if (TypeID == "2" || TypeID == "3")
                {
                    sql2 += "SalaryLevel=Null,fixSalaryDate=Null, ";
                }
            }

            if (TypeID == "5")
            {
                #region 复职信息
                // OtherInfo is a '|'-separated list, and single quotes are doubled before the
                // parts are placed inside SQL string literals.
                string[] otherInfoArr = OtherInfo.Split('|');
                for (int k = 0; k < otherInfoArr.Length; k++) otherInfoArr[k] = otherInfoArr[k].Replace("'", "''");
                // Index 1 maps to workDate, 2 to beginWorkDate, 3 to children, 4 to IsSalary, 6 to
                // BankType (as an integer) and 7 to BankCode; for example, a five-part value sets
                // the first four columns and skips the bank fields.
                if (otherInfoArr.Length >= 3)
                {
                    sql2 += " workDate='" + otherInfoArr[1] + "',beginWorkDate='" + otherInfoArr[2] + "',";
                }
                if (otherInfoArr.Length > 3)
                {
                    sql2 += " children='" + otherInfoArr[3] + "',";
                }
                if (otherInfoArr.Length > 4)
                {
                    sql2 += " IsSalary='" + otherInfoArr[4] + "',";
                }

                if (otherInfoArr.Length > 7)
                {
                    sql2 += " BankType='" + PublicFuction.CNullToInt(otherInfoArr[6]) + "',BankCode='" + otherInfoArr[7] + "',";
                }
                #endregion
            }

            // For a leave record, sql2 is replaced rather than appended to, which drops the
            // department, post and salary fragments built above; IsSalary is restored from
            // OldIsSalary, and a blank value becomes 1.
            if (TypeID == "4")
            {
                // IsSalary      是否缴纳保险.1缴纳，2不缴纳
                sql2 = "IsSalary=" + (rows["OldIsSalary"].ToString().Trim().Equals(string.Empty) ? "1" : rows["OldIsSalary"].ToString()) + ",";
                if (new SystemParamValue().getParamValue("10400530", "1") == "1")
                {
                    //离职录入部门对应的项目代码变为null
                    if (dtt.Rows[dtt.Rows.Count - 1]["NowDep"].ToString() != dtt.Rows[dtt.Rows.Count - 1]["NewDep"].ToString())
                    {
                        if (!NowDep.Equals("0") && !NowDep.Equals(""))
                        {
                            FindUsers FindDepAbb = new FindUsers();
                            if (FindDepAbb.GetdeptAbb(NowDep) != "")
                                sql2 += " RecordCode='" + FindDepAbb.GetRecordCode(NowDep) + "',";
                            else
                                sql2 += " RecordCode=null,";
                        }
                    }
                }
            }

            // System_users is changed only when ForceDate is today or earlier, or when IsRun is
            // "1"; a future-dated record that has not run is just deleted and logged.
            if (PublicFuction.CStrToDate(ForceDate) <= PublicFuction.CNullToDate(DateTime.Now.ToString("yyyy-MM-dd")) || rows["IsRun"].ToString().Equals("1"))
            {
                switch (TypeID)
                {
                    case "1":
                        // Undoing a hire only restores IsDifficulty from the record's UserStatus.
                        DataSource.Execute("Update System_users set  IsDifficulty='" + UserStatus + "' Where UserID='" + UserID + "' ");
                        break;
                    case "2":
                        DataSource.Execute("Update System_users set " + sql2 + " IsDifficulty='" + UserStatus + "'  Where UserID='" + UserID + "' ");
                        break;
                    case "3":
                        // The no-op UserID=UserID assignment takes up sql2's trailing comma and
                        // keeps the SET clause non-empty when sql2 is empty.
                        DataSource.Execute("Update System_users set " + sql2 + " UserID=UserID  where UserID='" + UserID + "' ");
                        break;
                    case "4":
                        // Undoing a leave restores IsDifficulty and the sql2 columns, then sets
                        // userStatus to 1 and clears Children.
                        DataSource.Execute("Update System_users set  IsDifficulty='" + UserStatus + "'," + sql2 + "userStatus=1,Children=null Where UserID='" + UserID + "' ");
                        break;
                    case "5":
                        // Undoing a rehire sets IsDifficulty to '3' and userStatus to 2, together
                        // with the restored OtherInfo columns.
                        DataSource.Execute("Update System_users set " + sql2 + " IsDifficulty='3',userStatus=2 Where UserID='" + UserID + "' ");
                        break;
                }
            }
            string changeTypeName = string.Empty;
            // This switch runs whatever the effective date is: it supplies the type name for the
            // log message, and types 6 and 4 also take their own side actions; an unlisted type
            // leaves the name empty.
            switch (TypeID)
            {
                case "6":
                    DataSource.Execute("Update System_users set  FlowStatus=Null Where UserID='" + UserID + "' ");
                    changeTypeName = "离职申请";
                    break;
                case "4":
                    Hashtable hash = new Hashtable();
                    hash.Add("@Action", "Del");
                    hash.Add("@UserID", UserID);
                    hash.Add("@ActionUserID", Session["UserID"].ToString());
                    hash.Add("@ChangeDetailID", ID.ToString());
                    // InsuranceGo is called with Action "Del" and the change-record ID, so the
                    // insurance side of a leave is reversed together with the user row.
                    new FireAdd().InsuranceGo(hash);
                    changeTypeName = "离职";
                    break;
                case "1":
                    changeTypeName = "入职";
                    break;
                case "2":
                    changeTypeName = "转正";
                    break;
                case "3":
                    changeTypeName = "变动";
                    break;
                case "5":
                    changeTypeName = "复职";
                    break;
            }
            // The record is deleted only after the user update, and the message below is still
            // built from the in-memory row.
            cd.delete(System.Convert.ToInt64(ID));

            string NewDepartmentName = rows["NewDepartmentName"].ToString();//新一级部门名称
            string NewPostName = rows["NewPostName"].ToString();//新岗位名称
            string NewBusinessName = rows["NewBusinessName"].ToString();//新职位名称
            string NewSalaryLevelName = rows["NewSalaryLevelName"].ToString();//新薪资级别名称

            string NowDepartmentName = rows["NowDepartmentName"].ToString();//当前一级部门名称
            string NowPostName = rows["NowPostName"].ToString();//当前岗位名称
            string NowBusinessName = rows["NowBusinessName"].ToString();//当前职位名称
            string NowSalaryLevelName = rows["NowSalaryLevelName"].ToString();//当前薪资级别名称

            // The message starts with the employee name, ForceDate and type name, then adds one
            // "New" to "Now" clause for each of department, post, position and salary level whose
            // New name is non-empty.
            string strMessage = "撤消员工" + UserName + ForceDate + "的" + changeTypeName + "记录";

            strMessage += NewDepartmentName.Length > 0 ? ",部门:\"" + NewDepartmentName + "\"调整为\"" + NowDepartmentName + "\"" : string.Empty;
            strMessage += NewPostName.Length > 0 ? ",岗位:\"" + NewPostName + "\"调整为\"" + NowPostName + "\"" : string.Empty;
            strMessage += NewBusinessName.Length > 0 ? ",职位:\"" + NewBusinessName + "\"调整为\"" + NowBusinessName + "\"" : string.Empty;
            strMessage += NewSalaryLevelName.Length > 0 ? ",薪资级别:\"" + NewSalaryLevelName + "\"调整为\"" + NowSalaryLevelName + "\"" : string.Empty;
            strMessage += ".";

            // The log entry is keyed to the employee, with UserID converted to Int64.
            sol.add(strMessage, "1040051056", "UserID", PublicFuction.CNullToInt64(UserID));

            return "100";
        }

        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            // The client-supplied condition passes through FormatIN before ChangeDetail.find uses
            // it.
            Condition = PublicFuction.FormatIN(Condition);
            Authorization Auto = new Authorization(MenuID);
            StringBuilder builder = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number, which is converted to 0-based and clamped at
            // 0; the CurrentPage element returned to the client holds this 0-based value.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            DataTable dt = new ChangeDetail().find(Condition);
            // A page that starts past the end jumps to the last partial page: with 45 rows,
            // PageSize 20 and page 5, 80 > 45 gives StartIndex 45 − 5 = 40.
            int StartIndex = ((CurrentPage * PageSize) > dt.Rows.Count) ? dt.Rows.Count - (dt.Rows.Count % PageSize) : (CurrentPage * PageSize);
            // EndIndex stops at the row count, so the 45-row example emits rows 40 to 44.
            int EndIndex = ((StartIndex + PageSize) > dt.Rows.Count) ? dt.Rows.Count : StartIndex + PageSize;
            builder.Append("<TABLE>");

            // Count, PageSize and CurrentPage come before the Item elements so the client can
            // build its pager.
            builder.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            builder.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            builder.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartIndex; i < EndIndex; i++)
            {
                builder.Append("<Item>");
                builder.Append("<ID CLASS=\"Col0\" >");
                // The displayed number is the row's 1-based position in the whole result, not its
                // position within the page.
                builder.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
                builder.Append("\n]]></ID>");
                builder.Append("<UserName><![CDATA[\n");
                // Text fields are HTML-encoded inside their CDATA sections; OperatorDate is only
                // formatted.
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()));
                builder.Append("\n]]></UserName>");
                builder.Append("<TypeName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["TypeName"].ToString()));
                builder.Append("\n]]></TypeName>");
                builder.Append("<NowDepartmentName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowDepartmentName"].ToString()));
                builder.Append("\n]]></NowDepartmentName>");
                builder.Append("<NowPostName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowPostName"].ToString()));
                builder.Append("\n]]></NowPostName>");
                builder.Append("<NowBusinessName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowBusinessName"].ToString()));
                builder.Append("\n]]></NowBusinessName>");
                builder.Append("<NowSalaryLevelName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowSalaryLevelName"].ToString()));
                builder.Append("\n]]></NowSalaryLevelName>");
                builder.Append("<NewDepartmentName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewDepartmentName"].ToString()));
                builder.Append("\n]]></NewDepartmentName>");
                builder.Append("<NewPostName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewPostName"].ToString()));
                builder.Append("\n]]></NewPostName>");
                builder.Append("<NewBusinessName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewBusinessName"].ToString()));
                builder.Append("\n]]></NewBusinessName>");
                builder.Append("<NewSalaryLevelName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewSalaryLevelName"].ToString()));
                builder.Append("\n]]></NewSalaryLevelName>");
                builder.Append("<ForceDateTime><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ForceDateTime"].ToString()));
                builder.Append("\n]]></ForceDateTime>");
                builder.Append("<Summary><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["Summary"].ToString()));
                builder.Append("\n]]></Summary>");
                builder.Append("<OperatorUserName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["OperatorUserName"].ToString()));
                builder.Append("\n]]></OperatorUserName>");
                builder.Append("<OperatorDate><![CDATA[\n");
                builder.Append(PublicFuction.CNullToDate(dt.Rows[i]["OperatorDate"], "yyyy-MM-dd HH:mm"));
                builder.Append("\n]]></OperatorDate>");
                builder.Append("<Action><![CDATA[\n");
                // Edit and undo links are offered only on the last row of the whole result, and
                // only when Modify or Delete rights allow them; earlier pages never show the
                // links.
                if (i == dt.Rows.Count - 1) // 把最后一条开放
                {
                    if (Auto.Modify)
                        builder.Append("<a href=\"javascript:doEdit({ID:" + dt.Rows[i]["ID"].ToString() + ",TypeID:" + dt.Rows[i]["TypeID"].ToString() + "})\">修改</a>");
                    if (Auto.Delete)
                        builder.Append("<a href=\"javascript:doDel(" + dt.Rows[i]["ID"].ToString() + ")\">撤消</a>");
                }
                builder.Append("\n]]></Action>");
                builder.Append("</Item>");
            }
            builder.Append("</TABLE>");
            // The XML is passed through JScript escape for the AjaxPro string return, and the
            // client has to unescape it.
            return Microsoft.JScript.GlobalObject.escape(builder.ToString());
        }

        /// <summary>
        /// 新增人员异动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // The add page receives both the employee ID and the jugeVisible value that Juge
            // computed.
            Response.Redirect("DeptChangeAdd.aspx?userid=" + ViewState["userID"].ToString() + "&jugeVisible=" + ViewState["jugeVisible"].ToString());
        }

        protected void btnBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("UserInfo.aspx?userid=" + ViewState["userID"].ToString());
        }

    }
}
