/*
 * Saves one section of an employee's HR record from an edit form and writes a readable log of what
 * changed. Page_Load reads the section number from the query string and the data from the posted
 * form. The basic, contact and pay sections update System_users directly; the education, work,
 * training, certificate and family sections delete the employee's rows and insert the submitted
 * ones. The user row read before any write goes to getChangeText and getFieldsInfo, which turn old
 * and new values into labelled text. GetFields, GetValues and isNodata build and filter the
 * inserts, and every outcome, errors included, is reported through PublicFuction.PopMsg.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Data;
using HumanResourceLib.HumanInfo;
 
using System.Web.UI.WebControls;
using COSystemLib.Base;


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class _do : BasePage
    {
        /// <summary>
        /// Used only by the entry-date branch of section 1. Its update call gets the new date, a
        /// note built from the session user id, that same id, and the edited employee's id.
        /// </summary>
        HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
        /// <summary>
        /// Logs the entry-date change of section 1 against the edited user's id. The other log
        /// writes in this class create their own SystemOperationLog instances.
        /// </summary>
        COSystemLib.Ado.SystemOperationLog sol = new COSystemLib.Ado.SystemOperationLog();
        /// <summary>
        /// Does the whole save on the first request and nothing on a postback. The steps run in a
        /// fixed order inside one try block. First it checks that the employee still exists, then
        /// it dispatches on type, and on success it builds and logs the change text. Only the
        /// missing-employee check and the duplicate-certificate check return early; every other
        /// path ends in a PopMsg call.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                COSystemLib.Base.Authorization psManager = new COSystemLib.Base.Authorization("10400510");


                // type chooses the section: 1 basic info, 2 emergency contact, 13 pay, and 3 to 7
                // the child-record sections named in the case comments. Any other value runs no
                // branch of the switch and falls straight to the result check.
                int type = PublicFuction.CNullToInt(Request.QueryString["type"]);
                string userId = PublicFuction.CNullToStr(Request.QueryString["userId"]);//被修改员工的Id
                long parsedUserId;
                // Any id that is not a whole number becomes the empty string. Every query below
                // and the Int64 conversion used for logging therefore see either digits or
                // nothing.
                if (!long.TryParse(userId, out parsedUserId)) userId = "";
                // The editor's id comes from the session. It is stored as RegisterPerson on every
                // row that sections 3 to 7 insert.
                string userId2 = getSession("userid").ToString();//修改人Id
                // The format of combineStr depends on type. For 1, 2 and 13 it is the body of a
                // SQL SET clause. For 3 to 7 it is pipe-separated entries of the form
                // prefix_row_field=value, one or more entries per record.
                string combineStr = PublicFuction.CNullToStr(Request.Form["combineStr"]);
                // This is the pre-save snapshot of the employee. It must be read before any update
                // below, because getChangeText compares the submitted values against it, and
                // sections 3 to 7 also read UserName and EduLevel from it.
                DataTable dtUsers = new COSystemLib.Ado.SystemUsers().findUser(userId);
                // Stays empty unless type is 13. In that case it holds the welfare rows read
                // before SaveSalary changes them.
                DataTable dtUsersWell = new DataTable();
                // Collects the log text. For sections 3 to 7 it first gets the rows about to be
                // deleted, and after a successful save it gets the rows read back, so one log
                // entry shows both sides.
                string resultString = "";
                // Set when the form submitted no records. Together with rc.Code it decides whether
                // the save counts as a success, so clearing every row of a section is still
                // reported as saved.
                bool noData = false;
                // Maps each existing certificate number to its isBorrowed flag. Only section 6
                // fills it, and the insert loop copies the flag onto re-inserted rows with the
                // same number.
                Hashtable htExamTemp = new Hashtable();//存储证书编号集合
                try
                {
                    COSystemLib.Ado.SystemUsers systemUsers = new COSystemLib.Ado.SystemUsers();
                    // Stops before any write when the employee's row no longer exists, for example
                    // after a concurrent delete.
                    DataTable dtUsers2 = systemUsers.Query(" and a.userID ='" + userId + "'");
                    if (dtUsers2.Rows.Count == 0)
                    {
                        PublicFuction.PopMsg("该员工的记录已不存在，请检查是否已被删除！");
                        return;
                    }
                    // Shared result for every branch; each branch assigns it from
                    // DataSource.Execute. Section 6 may instead set Code to -100 with its own
                    // Summary, which reaches the user through the failure branch at the end.
                    COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
                    switch (type)
                    {
                        case 1:
                            //修改员工基本信息页面
                            string otherInfo = PublicFuction.CNullToStr(Request.Form["otherInfo"]);
                            Hashtable htBaseInfo = new Hashtable();
                            // otherInfo holds key=value pairs joined by pipes. For example
                            // "userName=A|departmentId=12" gives the keys userName and
                            // departmentId. An empty otherInfo yields one piece with no '=', so
                            // the value index throws and the catch block reports it. The later log
                            // step checks for that case instead.
                            string[] otherInfoSplit = otherInfo.Split('|');//以“|”拆分otherInfo字符串用来获得可设置的职员编号
                            foreach (string tempSplit in otherInfoSplit)
                            {
                                string[] spils = tempSplit.Split('=');
                                // Hashtable.Add throws on a repeated key. That exception, like a
                                // pair without '=', ends up in the catch block below. Only the
                                // text between the first and second '=' becomes the value.
                                htBaseInfo.Add(spils[0], spils[1]);
                            }
                            // GetValue returns an empty string for a key that was not submitted,
                            // so the code below never sees null.
                            string userName = GetValue(htBaseInfo, "userName");
                            string departmentId = GetValue(htBaseInfo, "departmentId");
                            string post = GetValue(htBaseInfo, "post");
                            string isDifficulty = GetValue(htBaseInfo, "isDifficulty");
                            string certificateName = GetValue(htBaseInfo, "certificateName");//職員編號
                            string workDate = GetValue(htBaseInfo, "workDate");
                            // Keeps the submitted employee number so the loop below can tell
                            // whether it had to replace it.
                            string oldCertificateName = certificateName;//被修改未验证时封存

                            //验证职员编号是否重复
                            DataTable dt1 = new COSystemLib.Ado.SystemUsers().Query(" and A.certificateName='" + certificateName.Replace("'", "''") + "' and A.userId <> '" + userId + "' ");
                            // Keeps generating a new number through ConfirmRoleCode until no other
                            // user holds it. If the submitted number is free, the loop never runs
                            // and certificateName stays as submitted. The generated number is then
                            // written by the extra statement added further down.
                            while (dt1.Rows.Count > 0)
                            {
                                certificateName = COSystemLib.Base.PublicFuction.ConfirmRoleCode("10400501", "", "", "");
                                dt1 = new COSystemLib.Ado.SystemUsers().Query(" and A.certificateName='" + certificateName + "' and A.userId <> '" + userId + "' ");
                            }
                            //------验证
                            DataTable dt = new COSystemLib.Ado.SystemUsers().findUser(userId);
                            // Both dates are normalised to yyyy-MM-dd before the comparison, so a
                            // time part or a different date format does not count as a change. The
                            // block runs only when findUser still returns the employee.
                            if (dt.Rows.Count > 0 && !PublicFuction.CNullToDate(dt.Rows[0]["workDate"], "yyyy-MM-dd").Equals(PublicFuction.CNullToDate(workDate, "yyyy-MM-dd")))
                            {
                                DataTable dt3 = new DataTable();
                                // Looks for existing change-detail rows with typeId 5 for this
                                // employee. Whether cd.update runs depends on whether any are
                                // found.
                                COSystemLib.DataSource.Query("select * from hr_changedetail where typeId=5 and userid='" + userId + "'", null, dt3);
                                // All three conditions must hold: no typeId 5 record exists yet,
                                // the new date is not empty, and the new date is earlier than now.
                                // Otherwise the change-detail update is skipped, but the operation
                                // log below is still written.
                                if ((dt3 == null || dt3.Rows.Count < 1) && (!workDate.Equals("")) && (COSystemLib.Base.PublicFuction.CStrToDate(workDate) < System.DateTime.Now))
                                {
                                    cd.update(null, null, workDate, Session["UserID"].ToString() + "修改过入职日期", Session["UserID"].ToString(), "1", userId);
                                }
                                // The log line is built and written whenever the date differs,
                                // whether or not cd.update ran.
                                string Describe = "修改员工" + userName + "的入职日期为:" + workDate + ".";
                                sol.add(Describe, "1040051056", "UserID", COSystemLib.Base.PublicFuction.CNullToInt64(userId));
                            }
                            // The client sends the SET clause body itself, so this statement
                            // writes whatever columns the form chose.
                            string pedifSave = "update System_users set " + combineStr + " where UserId = '" + userId + "'";
                            if (certificateName != oldCertificateName)
                                pedifSave += "\n update System_Users Set certificateName = '" + certificateName + "' where UserID ='" + userId + "'";
                            rc = COSystemLib.DataSource.Execute(pedifSave, null);
                            break;

                        // The emergency-contact section only updates System_users columns. Its
                        // change text is built later from otherInfo like sections 1 and 13.
                        case 2://修改员工紧急联系信息

                            string editPersonSave = "update System_users set " + combineStr + " where UserId = '" + userId + "'";
                            rc = COSystemLib.DataSource.Execute(editPersonSave, null);
                            break;
                        case 13://修改员工薪酬信息
                            // The welfare rows are read before SaveSalary runs, so dtUsersWell
                            // holds the old pay data.
                            dtUsersWell = new HumanResourceLib.Salary.Welfare().UserWell(" And A.UserID=" + userId + " ");
                            // SaveSalary saves the UserSalary_ entries through the Welfare class
                            // before this UPDATE is built. The UPDATE receives only the remaining
                            // plain column assignments.
                            string _SaveSQL = "update System_users set " + SaveSalary(combineStr, userId) + " where UserId = '" + userId + "'";
                            rc = COSystemLib.DataSource.Execute(_SaveSQL, null);
                            break;
                        // Sections 3 to 7 share one pattern. Record the existing rows as text,
                        // delete them all, then insert every submitted row that holds data. The
                        // section-specific parts are the table name and, for section 6, the
                        // borrowing checks.
                        case 3://修改教育经历
                        case 4://修改工作经历
                        case 5://修改培训经历
                        case 6://修改资格证书
                        case 7://修改家庭信息
                            #region 教育经历和家庭信息的保存
                            if (type == 3)
                            {
                                // The existing rows are captured before the delete. Without this,
                                // the log would have no record of what was removed.
                                DataTable da = new HumanResourceLib.HumanInfo.Education().findByUserID(userId);
                                if (da.Rows.Count != 0)
                                {
                                    resultString = "删除教育经历：| 起始日期 | 学校名称 | 专业 | 学历 | 学位 | 学历证明 | 详细描述 | 操作员 | 操作时间 | <br /> ";
                                    for (int i = 0; i < da.Rows.Count; i++)
                                    {
                                        resultString = resultString + "第" + (i + 1) + "条记录： | " + da.Rows[i]["GraduateDate"].ToString() + " | " + da.Rows[i]["GraduateSchool"].ToString() + " | " + da.Rows[i]["GraduateMajor"].ToString() + " | " + da.Rows[i]["LevelName"].ToString() + " | " + da.Rows[i]["degreeName"].ToString() + " | " + da.Rows[i]["FileID"].ToString() + " | " + da.Rows[i]["ForeignLang"].ToString() + " | " + da.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(da.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                    }
                                }
                                // Removes every education row for the employee. The submitted rows
                                // inserted below replace them completely.
                                COSystemLib.DataSource.Execute(" delete from hr_education where userId='" + userId + "' ", null);
                            }
                            else if (type == 4)
                            {
                                // Same capture-then-delete pattern as education, using the
                                // work-experience table.
                                DataTable dtWorkExperience = new HumanResourceLib.HumanInfo.Experience().findByUserID(userId);
                                if (dtWorkExperience.Rows.Count != 0)
                                {
                                    resultString = "删除工作经历：| 起始日期 | 工作单位 | 职位 | 工作描述 | 离职原因 | 操作员 | 操作时间 | <br /> ";
                                    for (int i = 0; i < dtWorkExperience.Rows.Count; i++)
                                    {
                                        resultString = resultString + "第" + (i + 1) + "条记录： | " + dtWorkExperience.Rows[i]["WorkDate"].ToString() + " | " + dtWorkExperience.Rows[i]["Dept"].ToString() + " | " + dtWorkExperience.Rows[i]["Job"].ToString() + " | " + dtWorkExperience.Rows[i]["Remark"].ToString() + " | " + dtWorkExperience.Rows[i]["FireReason"].ToString() + " | " + dtWorkExperience.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtWorkExperience.Rows[i]["RegisterDateTime"].ToString()) + " | <br />";
                                    }
                                }
                                COSystemLib.DataSource.Execute(" delete from hr_workexperience where userId='" + userId + "' ", null);
                            }

                            else if (type == 5)
                            {
                                // Same capture-then-delete pattern for training. An empty
                                // reimburseDate is shown blank instead of being passed to the date
                                // formatter.
                                DataTable dtTrainExperience = new HumanResourceLib.HumanInfo.TrainExperience().findByUserID(userId);
                                if (dtTrainExperience.Rows.Count != 0)
                                {
                                    resultString = "删除培训经历：| 起始日期 | 培训名称 | 培训单位 | 证书 | 备注 | 报销金额 | 报销人 | 报销时间 | 报销说明 | 操作员 | 操作时间 | <br /> ";
                                    for (int i = 0; i < dtTrainExperience.Rows.Count; i++)
                                    {
                                        resultString = resultString + "第" + (i + 1) + "条记录： | " + dtTrainExperience.Rows[i]["TrainDate"].ToString() + " | " + dtTrainExperience.Rows[i]["TrainName"].ToString() + " | " + dtTrainExperience.Rows[i]["TrainDep"].ToString() + " | " + dtTrainExperience.Rows[i]["Certificate"].ToString() + " | " + dtTrainExperience.Rows[i]["Remark"].ToString() + " | " + dtTrainExperience.Rows[i]["reimburseAmount"].ToString() + " | " + dtTrainExperience.Rows[i]["reimbursePeople"].ToString() + " | " + (dtTrainExperience.Rows[i]["reimburseDate"].ToString() == "" ? "" : PublicFuction.CNullToDateString(dtTrainExperience.Rows[i]["reimburseDate"].ToString())) + " | " + dtTrainExperience.Rows[i]["reimburseRemark"].ToString() + " | " + dtTrainExperience.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtTrainExperience.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                    }
                                }
                                // Removes all training rows; the loop below inserts the submitted
                                // set.
                                COSystemLib.DataSource.Execute(" delete from hr_trainexperience where userId='" + userId + "' ", null);
                            }
                            else if (type == 6)
                            {
                                // Holds the non-empty certificate numbers found in the submitted
                                // entries, in form order.
                                ArrayList alCertificateNo = new ArrayList();
                                string[] ss = combineStr.Split('|');
                                bool checkOk = true;
                                // String.Split never returns an empty array, so this holds even
                                // for an empty combineStr.
                                if (ss.Length >= 1)
                                {
                                    for (int i = 0; i < ss.Length; i++)
                                    {
                                        // IndexOf greater than zero requires "certificateNo" to
                                        // appear after the start of the entry, which is where the
                                        // prefix_row_ part puts it. The value is everything after
                                        // the first '='.
                                        if (ss[i].IndexOf("certificateNo") > 0)
                                            if (ss[i].Substring(ss[i].IndexOf("=") + 1) != "")
                                                alCertificateNo.Add(ss[i].Substring(ss[i].IndexOf("=") + 1));
                                    }
                                    // Compares every pair of submitted numbers. For example, A, B
                                    // and A stops at the pair (0, 2). The page then shows the
                                    // duplicate message and returns before any delete or insert.
                                    for (int j = 0; j < alCertificateNo.Count - 1; j++)
                                    {
                                        for (int k = j + 1; k < alCertificateNo.Count; k++)
                                        {
                                            if (alCertificateNo[j].ToString() == alCertificateNo[k].ToString())
                                            {
                                                PublicFuction.PopMsg("该员工的证书编号有重复，请检查！");
                                                return;
                                            }
                                        }
                                    }
                                }

                                // Reads the employee's current certificates. These drive the
                                // borrow checks and the deleted-rows log text.
                                DataTable tt = new HumanResourceLib.HumanInfo.Certificate().findByUserID(userId);
                                DataTable t = tt;
                                if (t.Rows.Count != 0)
                                {
                                    if (ss.Length >= 1)
                                    {
                                        for (int i = 0; i < t.Rows.Count; i++)
                                        {
                                            // Reset for each existing certificate. true means this
                                            // certificate is being dropped or renumbered, and
                                            // false means it is still submitted unchanged.
                                            checkOk = true;
                                            if (t.Rows[i]["CertificateNo"].ToString() != "")
                                                htExamTemp.Add(t.Rows[i]["CertificateNo"].ToString(), t.Rows[i]["isBorrowed"].ToString());
                                            if (alCertificateNo.Count != 0)
                                            {
                                                for (int j = 0; j < alCertificateNo.Count; j++)
                                                {
                                                    // A match against the submitted list means the
                                                    // certificate is kept. An existing row with an empty
                                                    // number is also treated as kept, so it needs no
                                                    // borrow check.
                                                    if (alCertificateNo[j].ToString() == t.Rows[i]["CertificateNo"].ToString() || t.Rows[i]["CertificateNo"].ToString() == "")
                                                    {
                                                        checkOk = false;
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // No numbers were submitted, so every existing
                                                // certificate counts as dropped and must pass the
                                                // borrow check.
                                                checkOk = true;
                                            }
                                            if (checkOk)
                                            {
                                                // A dropped certificate that is still on loan blocks
                                                // the whole save. The loop stops here and rc carries
                                                // code -100 and the message.
                                                if (t.Rows[i]["isBorrowed"].ToString() == "1")
                                                {
                                                    rc.Code = -100;
                                                    rc.Summary = "证书编号为【" + t.Rows[i]["CertificateNo"].ToString() + "】的证书当前还处于借用状态，不能修改该证书的证书编号，也不能删除该记录！";
                                                    break;
                                                }
                                                else
                                                {
                                                    // For a dropped certificate that is not on loan, its
                                                    // borrow records are removed before the certificate
                                                    // row itself goes.
                                                    COSystemLib.DataSource.Execute(" delete from HR_CertificateBorrow where OwnUserID='" + userId + "' and CertificateNo='" + t.Rows[i]["CertificateNo"].ToString() + "' ", null);
                                                    checkOk = false;
                                                }
                                            }
                                        }
                                    }
                                    // After the loop, checkOk is still true only if the loop left
                                    // through the borrowed branch. Every other iteration ends with
                                    // it false. Leaving the switch here skips the delete and
                                    // inserts, and rc then sends the -100 message to the user.
                                    if (checkOk)
                                    {
                                        break;
                                    }
                                    resultString = "删除资格证书：| 证书类型 | 证书名称 | 等级 | 证书编号 | 发证日期 | 有效日期 | 证书附件 | 培训协议附件 | 颁发机构 | 备注 | 实际报销费用 | 培训协议扣费规则 | 扣费金额 | 服务期限 | 操作员 | 操作时间 | <br /> ";
                                    for (int i = 0; i < t.Rows.Count; i++)
                                    {
                                        resultString = resultString + "第" + (i + 1) + "条记录： | " + t.Rows[i]["CertificateTypeName"].ToString() + " | " + t.Rows[i]["CertificateNameName"].ToString() + " | " + t.Rows[i]["CertificateLevelName"].ToString() + " | " + t.Rows[i]["CertificateNo"].ToString() + " | " + t.Rows[i]["TransferDate"].ToString() + " | 从" + PublicFuction.CNullToDateString(t.Rows[i]["ValidDateStart"]) + "至" + PublicFuction.CNullToDateString(t.Rows[i]["ValidDate"]) + " | " + t.Rows[i]["FileID"].ToString() + " | " + t.Rows[i]["FileIDByContract"].ToString() + " | " + t.Rows[i]["ByDep"].ToString() + " | " + t.Rows[i]["Remark"].ToString() + " | " + t.Rows[i]["reimburseAmount"].ToString() + " | " + t.Rows[i]["TrainingRule"].ToString() + " | " + t.Rows[i]["deductionAmount"].ToString() + " | 从" + PublicFuction.CNullToDateString(t.Rows[i]["serviceTimeStart"]) + "至" + PublicFuction.CNullToDateString(t.Rows[i]["serviceTimeEnd"]) + " | " + t.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(t.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                    }
                                }
                                // Reached only when no dropped certificate is on loan. All
                                // certificate rows are removed, and the loop below inserts the
                                // submitted ones.
                                COSystemLib.DataSource.Execute(" delete from hr_certificate where userId='" + userId + "' ", null);
                            }
                            else if (type == 7)//修改家庭信息  7
                            {
                                // Same capture-then-delete pattern for family members.
                                DataTable dtFamilyInfo = new HumanResourceLib.HumanInfo.FamilyInfo().findByUserID(userId);
                                if (dtFamilyInfo.Rows.Count != 0)
                                {
                                    resultString = "删除家庭信息：| 姓名 | 关系 | 年龄 | 工作单位 | 固定电话 | 手机 | 操作员 | 操作时间 | <br /> ";
                                    for (int i = 0; i < dtFamilyInfo.Rows.Count; i++)
                                    {
                                        resultString = resultString + "第" + (i + 1) + "条记录： | " + dtFamilyInfo.Rows[i]["MemberName"].ToString() + " | " + dtFamilyInfo.Rows[i]["Relation"].ToString() + " | " + dtFamilyInfo.Rows[i]["Age"].ToString() + " | " + dtFamilyInfo.Rows[i]["WorkDep"].ToString() + " | " + dtFamilyInfo.Rows[i]["Phone"].ToString() + " | " + dtFamilyInfo.Rows[i]["Mobile"].ToString() + " | " + dtFamilyInfo.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtFamilyInfo.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                    }
                                }
                                COSystemLib.DataSource.Execute(" delete from hr_familyInfo where userId='" + userId + "' ", null);
                            }
                            // Receives one INSERT statement per submitted record; each is run on
                            // its own.
                            string sqlStr = string.Empty;
                            // Holds the distinct row numbers, in order, taken from the second part
                            // of each prefix_row_field=value entry.
                            ArrayList listUserId = new ArrayList();
                            int thisRowNo = -1;//对应行号，防止更新条数超过更改条数
                            string[] combineSplitStr = combineStr.Split('|');
                            // A single piece means the form sent one entry at most, usually an
                            // empty string. The section is treated as cleared, and success is
                            // reported without any insert.
                            if (combineSplitStr.Length == 1)
                            {
                                noData = true;
                            }
                            // combineRank keeps the highest education OrderId among the submitted
                            // rows, and combineRankName keeps its display name. MaxLevelID and
                            // MaxLevelName describe the employee's current level for the log text.
                            String MaxLevelID = "0";
                            String MaxLevelName = "";
                            String combineRank = "0";
                            String combineRankName = "";
                            COSystemLib.Ado.SystemParamValue spv = new COSystemLib.Ado.SystemParamValue();
                            // When this setting returns "1", the employee's EduLevel in
                            // System_users is kept in step with the education rows. Any other
                            // value leaves EduLevel alone.
                            String HR_EducationType = spv.getParamValue("10400553", "1");
                            // These are the parameter values of type 5, the same type the EduLevel
                            // update below queries. They are matched on ParamValue and ranked by
                            // OrderId.
                            DataTable dtParamValue = new COSystemLib.Ado.SystemParamValue().queryParam(5);
                            // This assumes findUser returned the employee's row. The existence
                            // check above used Query, not findUser.
                            String strUserName = dtUsers.Rows[0]["UserName"].ToString();
                            // With no education rows left, the stored EduLevel is cleared. Only
                            // the old level's name is looked up, for the log text.
                            if (combineSplitStr.Length <= 1)
                            {
                                if (type == 3)
                                {
                                    if (HR_EducationType == "1")
                                    {
                                        // An empty EduLevel is replaced by -999 before the Select
                                        // filter is built. When no parameter row matches, the old
                                        // level reads as 0 with an empty name.
                                        string tempUserEduLevelID = (dtUsers.Rows[0]["EduLevel"].ToString() == "") ? "-999" : dtUsers.Rows[0]["EduLevel"].ToString();
                                        DataRow[] ParamValue = dtParamValue.Select("ParamValue='" + tempUserEduLevelID + "'");
                                        if (ParamValue.Length > 0)
                                        {
                                            MaxLevelID = ParamValue[0]["OrderId"].ToString();
                                            MaxLevelName = ParamValue[0]["ParamValueName"].ToString();
                                        }
                                        else
                                        {
                                            MaxLevelID = "0";
                                            MaxLevelName = "";
                                        }
                                        // Sets EduLevel to null directly, because no submitted row
                                        // is left to supply a level.
                                        String sqlUpdateEdu = " update System_users set EduLevel = null where System_users.UserID='" + userId + "' ";
                                        rc = COSystemLib.DataSource.Execute(sqlUpdateEdu, null);
                                        if (rc.Code > 0)
                                        {
                                            String updateStrUserEdu = "由于教育经历修改员工信息：姓名：" + strUserName + ",UserID:" + userId + ",最高学历：由" + MaxLevelName + "变为<空>";
                                            COSystemLib.Ado.SystemOperationLog eduLog = new COSystemLib.Ado.SystemOperationLog();
                                        }
                                    }
                                }
                            }
                            //循环修改多条记录的入口
                            if (combineSplitStr.Length > 1)
                            {
                                // Groups entries into records by watching the row number change.
                                // For example,
                                // "e_0_GraduateSchool=A|e_0_GraduateMajor=B|e_1_GraduateSchool=C"
                                // gives the list 0 and 1. Entries of one record must therefore be
                                // adjacent. An entry without '_' throws when its row number is
                                // read.
                                for (int i = 0; i < combineSplitStr.Length; i++)
                                {
                                    string[] combineSingle = combineSplitStr[i].Split('_');
                                    if (PublicFuction.CStrToInt(combineSingle[1]) != thisRowNo)
                                    {
                                        listUserId.Add(combineSingle[1]);
                                        thisRowNo = PublicFuction.CStrToInt(combineSingle[1]);
                                    }
                                }
                                // This stays empty only if every row number parses to -1, the
                                // starting value of thisRowNo. In that case the section is treated
                                // as cleared.
                                if (listUserId.Count == 0)
                                {
                                    noData = true;
                                }

                                // Builds and runs one INSERT per record, in the order the records
                                // first appear in combineStr.
                                for (int j = 0; j < listUserId.Count; j++)//逐条保存
                                {
                                    Hashtable singleHt = new Hashtable();
                                    // UserId is added first so every inserted row belongs to the
                                    // edited employee. isNodata ignores this key when deciding
                                    // whether a row is empty.
                                    singleHt.Add("UserId", userId);
                                    for (int i = 0; i < combineSplitStr.Length; i++)
                                    {
                                        // The limit of 3 parts keeps field names that contain '_'
                                        // whole. The third part is always the full field=value
                                        // text.
                                        string[] combineSingle = combineSplitStr[i].Split(new char[] { '_' }, 3);
                                        if (combineSingle[1].ToString() == listUserId[j].ToString())
                                        {
                                            // The limit of 2 parts keeps any '=' inside the value.
                                            // For example, "Remark=a=b" stores Remark as "a=b". A
                                            // field repeated within one record makes Add throw.
                                            string[] combineSingle2 = combineSingle[2].Split(new char[] { '=' }, 2);
                                            singleHt.Add(combineSingle2[0], combineSingle2[1]);
                                        }
                                    }

                                    // A re-inserted certificate gets the isBorrowed flag it had
                                    // before the delete, keyed by its certificate number.
                                    if (htExamTemp.Count > 0)
                                    {
                                        if (htExamTemp[singleHt["certificateNo"]] != null)
                                            singleHt.Add("isBorrowed", htExamTemp[singleHt["certificateNo"]]);
                                    }
                                    // The empty-row test must run before RegisterPerson and
                                    // RegisterDateTime are added. Those two keys would otherwise
                                    // make every row look filled in.
                                    if (!isNodata(singleHt))
                                    {
                                        singleHt.Add("RegisterPerson", userId2);
                                        // The registration time is stored as the short date string
                                        // of the server's current culture.
                                        singleHt.Add("RegisterDateTime", System.DateTime.Now.ToShortDateString());
                                        if (type == 3)
                                        {
                                            // GetFields and GetValues enumerate the same unchanged
                                            // Hashtable, so the column list and the value list
                                            // come out in the same order.
                                            sqlStr = "insert into hr_education ( " + GetFields(singleHt) + " ) values ( " + GetValues(singleHt) + " ) \n";
                                            #region 教育经历最高学历和取得时间==跟新用户最高学历
                                            // Only a non-empty changeLevel takes part in the
                                            // highest-level calculation, and only when syncing is
                                            // enabled.
                                            if (singleHt.Contains("changeLevel") && singleHt["changeLevel"].ToString() != "")
                                            {
                                                if (HR_EducationType == "1")
                                                {
                                                    DataRow[] ParamValue = dtParamValue.Select("ParamValue='" + singleHt["changeLevel"].ToString() + "'");
                                                    if (ParamValue.Length > 0)
                                                    {
                                                        MaxLevelID = ParamValue[0]["OrderId"].ToString();
                                                    }
                                                    else
                                                    {
                                                        MaxLevelID = "0";
                                                    }
                                                    // Keeps the highest OrderId seen so far. For
                                                    // example, rows with OrderIds 3 and 5 leave
                                                    // combineRank as "5" with the name of the level
                                                    // ranked 5. An unmatched level gives 0 and never
                                                    // replaces the current value.
                                                    if (PublicFuction.CNullToInt(combineRank) < PublicFuction.CNullToInt(MaxLevelID))
                                                    {
                                                        combineRank = MaxLevelID;
                                                        combineRankName = ParamValue[0]["ParamValueName"].ToString();
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                        else if (type == 4)
                                        {
                                            sqlStr = "insert into hr_workexperience ( " + GetFields(singleHt) + " ) values ( " + GetValues(singleHt) + " ) \n";
                                        }
                                        else if (type == 5)
                                        {
                                            // An empty reimbursement date is left out of the
                                            // insert entirely instead of being written as Null.
                                            if (singleHt["reimburseDate"].ToString() == "") singleHt.Remove("reimburseDate");
                                            sqlStr = "insert into hr_trainexperience ( " + GetFields(singleHt) + " ) values ( " + GetValues(singleHt) + " ) \n";
                                        }
                                        else if (type == 6)
                                        {
                                            sqlStr = "insert into hr_certificate ( " + GetFields(singleHt) + " ) values ( " + GetValues(singleHt) + " ) \n";
                                        }
                                        else if (type == 7)//修改家庭信息  7
                                        {
                                            sqlStr = "insert into hr_familyInfo ( " + GetFields(singleHt) + " ) values ( " + GetValues(singleHt) + " ) \n";
                                        }

                                        // Each record is executed separately. On the first failure
                                        // the loop stops and rc keeps the failing result for the
                                        // message. Rows already inserted and the delete above stay
                                        // in place.
                                        rc = COSystemLib.DataSource.Execute(sqlStr, null);
                                        if (rc.Code > 0)
                                        {

                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                // After the inserts, the employee's stored level is compared with
                                // the highest submitted one. The EduLevel update runs only when
                                // the two OrderIds differ.
                                if (type == 3 && HR_EducationType == "1")
                                {
                                    string tempUserEduLevelID = (dtUsers.Rows[0]["EduLevel"].ToString() == "") ? "-999" : dtUsers.Rows[0]["EduLevel"].ToString();
                                    DataRow[] ParamValue = dtParamValue.Select("ParamValue='" + tempUserEduLevelID + "'");
                                    if (ParamValue.Length > 0)
                                    {
                                        MaxLevelID = ParamValue[0]["OrderId"].ToString();
                                        MaxLevelName = ParamValue[0]["ParamValueName"].ToString();
                                    }
                                    else
                                    {
                                        MaxLevelID = "0";
                                        MaxLevelName = "";
                                    }
                                    if (PublicFuction.CNullToInt(MaxLevelID) != PublicFuction.CNullToInt(combineRank))
                                    {
                                        // combineRank is a single OrderId, so the IN list has one
                                        // item. The subquery takes the ParamValueID of the type 5
                                        // value at that rank. If no row has a level, combineRank
                                        // is "0".
                                        String sqlUpdateEdu = " update System_users set EduLevel = (select top 1 ParamValueID from System_ParamValue A where A.ParamTypeID=5 and A.OrderId in (" + combineRank + ") order by  A.OrderID desc) where System_users.UserID='" + userId + "' ";
                                        rc = COSystemLib.DataSource.Execute(sqlUpdateEdu, null);
                                        if (rc.Code > 0)
                                        {
                                            String updateStrUserEdu = "由于教育经历修改员工信息：姓名：" + strUserName + ",UserID:" + userId + ",最高学历：由" + MaxLevelName + "变为" + combineRankName;
                                            COSystemLib.Ado.SystemOperationLog eduLog = new COSystemLib.Ado.SystemOperationLog();
                                        }
                                    }
                                }
                            }
                            #endregion
                            break;
                    }
                    // A positive code from the last Execute, or a section cleared to no records,
                    // counts as success. Any other code shows rc.Summary in the failure branch
                    // instead.
                    if (rc.Code > 0 || noData)
                    {
                        PublicFuction.PopMsg("保存成功!");
                        // After the success message, the parent frame's doLoad runs when this page
                        // finishes loading.
                        PublicFunction.StrToScript("window.onload=function(e){parent.doLoad();};");

                        // For the column-update sections, the change text comes from comparing
                        // otherInfo with the pre-save snapshot. combineStr is not used for this.
                        if (type == 1 || type == 2 || type == 13)
                        {
                            string otherInfo = PublicFuction.CNullToStr(Request.Form["otherInfo"]);
                            Hashtable htBaseInfo = new Hashtable();
                            string[] otherInfoSplit = otherInfo.Split('|');//以“|”拆分otherInfo字符串用来获得可设置的职员编号
                            // This guard is what keeps an empty otherInfo from failing here,
                            // unlike the parse in section 1.
                            if (otherInfoSplit[0].ToString() != "")
                            {
                                foreach (string tempSplit in otherInfoSplit)
                                {
                                    string[] spils = tempSplit.Split('=');
                                    htBaseInfo.Add(spils[0], spils[1]);
                                }
                                // For sections 1, 2 and 13 this replaces resultString; for 3 to 7
                                // the text is appended to the deleted-rows text.
                                resultString = getChangeText(htBaseInfo, dtUsers, dtUsersWell);
                            }
                        }
                        else if (type == 3)//修改教育经历
                        {
                            // Reads the rows back after the inserts, so the log shows the records
                            // as the database holds them, including resolved names.
                            DataTable da = new HumanResourceLib.HumanInfo.Education().findByUserID(userId);
                            if (da.Rows.Count != 0)
                            {
                                resultString += "增加教育经历：| 起始日期 | 学校名称 | 专业 | 学历 | 学位 | 学历证明 | 详细描述 | 操作员 | 操作时间 | <br /> ";
                                for (int i = 0; i < da.Rows.Count; i++)
                                {
                                    resultString = resultString + "第" + (i + 1) + "条记录： | " + da.Rows[i]["GraduateDate"].ToString() + " | " + da.Rows[i]["GraduateSchool"].ToString() + " | " + da.Rows[i]["GraduateMajor"].ToString() + " | " + da.Rows[i]["LevelName"].ToString() + " | " + da.Rows[i]["degreeName"].ToString() + " | " + da.Rows[i]["FileID"].ToString() + " | " + da.Rows[i]["ForeignLang"].ToString() + " | " + da.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(da.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                }
                            }
                        }
                        else if (type == 4)//修改工作经历
                        {
                            // Same read-back for work experience. The added-rows text follows the
                            // deleted-rows text captured before the delete.
                            DataTable dtWorkExperience = new HumanResourceLib.HumanInfo.Experience().findByUserID(userId);
                            if (dtWorkExperience.Rows.Count != 0)
                            {
                                resultString += "增加工作经历：| 起始日期 | 工作单位 | 职位 | 工作描述 | 离职原因 | 操作员 | 操作时间 | <br /> ";
                                for (int i = 0; i < dtWorkExperience.Rows.Count; i++)
                                {
                                    resultString = resultString + "第" + (i + 1) + "条记录： | " + dtWorkExperience.Rows[i]["WorkDate"].ToString() + " | " + dtWorkExperience.Rows[i]["Dept"].ToString() + " | " + dtWorkExperience.Rows[i]["Job"].ToString() + " | " + dtWorkExperience.Rows[i]["Remark"].ToString() + " | " + dtWorkExperience.Rows[i]["FireReason"].ToString() + " | " + dtWorkExperience.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtWorkExperience.Rows[i]["RegisterDateTime"].ToString()) + " | <br />";
                                }
                            }
                        }
                        else if (type == 5)//修改培训经历
                        {
                            // Same read-back for training, again showing an empty reimbursement
                            // date as blank.
                            DataTable dtTrainExperience = new HumanResourceLib.HumanInfo.TrainExperience().findByUserID(userId);
                            if (dtTrainExperience.Rows.Count != 0)
                            {
                                resultString += "增加培训经历：| 起始日期 | 培训名称 | 培训单位 | 证书 | 备注 | 报销金额 | 报销人 | 报销时间 | 报销说明 | 操作员 | 操作时间 | <br /> ";
                                for (int i = 0; i < dtTrainExperience.Rows.Count; i++)
                                {
                                    resultString = resultString + "第" + (i + 1) + "条记录： | " + dtTrainExperience.Rows[i]["TrainDate"].ToString() + " | " + dtTrainExperience.Rows[i]["TrainName"].ToString() + " | " + dtTrainExperience.Rows[i]["TrainDep"].ToString() + " | " + dtTrainExperience.Rows[i]["Certificate"].ToString() + " | " + dtTrainExperience.Rows[i]["Remark"].ToString() + " | " + dtTrainExperience.Rows[i]["reimburseAmount"].ToString() + " | " + dtTrainExperience.Rows[i]["reimbursePeople"].ToString() + " | " + (dtTrainExperience.Rows[i]["reimburseDate"].ToString() == "" ? "" : PublicFuction.CNullToDateString(dtTrainExperience.Rows[i]["reimburseDate"].ToString())) + " | " + dtTrainExperience.Rows[i]["reimburseRemark"].ToString() + " | " + dtTrainExperience.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtTrainExperience.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                }
                            }
                        }
                        else if (type == 6)//修改资格证书
                        {
                            // Read-back of certificates after the inserts, formatted with the same
                            // columns as the deleted-rows text.
                            DataTable tt = new HumanResourceLib.HumanInfo.Certificate().findByUserID(userId);
                            DataTable t = tt;
                            if (t.Rows.Count != 0)
                            {
                                resultString += "增加资格证书：| 证书类型 | 证书名称 | 等级 | 证书编号 | 发证日期 | 有效日期 | 证书附件 | 培训协议附件 | 颁发机构 | 备注 | 实际报销费用 | 培训协议扣费规则 | 扣费金额 | 服务期限 | 操作员 | 操作时间 | <br /> ";
                                for (int i = 0; i < t.Rows.Count; i++)
                                {
                                    resultString = resultString + "第" + (i + 1) + "条记录： | " + t.Rows[i]["CertificateTypeName"].ToString() + " | " + t.Rows[i]["CertificateNameName"].ToString() + " | " + t.Rows[i]["CertificateLevelName"].ToString() + " | " + t.Rows[i]["CertificateNo"].ToString() + " | " + t.Rows[i]["TransferDate"].ToString() + " | 从" + PublicFuction.CNullToDateString(t.Rows[i]["ValidDateStart"]) + "至" + PublicFuction.CNullToDateString(t.Rows[i]["ValidDate"]) + " | " + t.Rows[i]["FileID"].ToString() + " | " + t.Rows[i]["FileIDByContract"].ToString() + " | " + t.Rows[i]["ByDep"].ToString() + " | " + t.Rows[i]["Remark"].ToString() + " | " + t.Rows[i]["reimburseAmount"].ToString() + " | " + t.Rows[i]["TrainingRule"].ToString() + " | " + t.Rows[i]["deductionAmount"].ToString() + " | 从" + PublicFuction.CNullToDateString(t.Rows[i]["serviceTimeStart"]) + "至" + PublicFuction.CNullToDateString(t.Rows[i]["serviceTimeEnd"]) + " | " + t.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(t.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                }
                            }
                        }
                        else if (type == 7)//修改家庭信息  7
                        {
                            // Read-back of family members, appended after the deleted-rows text.
                            DataTable dtFamilyInfo = new HumanResourceLib.HumanInfo.FamilyInfo().findByUserID(userId);
                            if (dtFamilyInfo.Rows.Count != 0)
                            {
                                resultString += "增加家庭信息：| 姓名 | 关系 | 年龄 | 工作单位 | 固定电话 | 手机 | 操作员 | 操作时间 | <br /> ";
                                for (int i = 0; i < dtFamilyInfo.Rows.Count; i++)
                                {
                                    resultString = resultString + "第" + (i + 1) + "条记录： | " + dtFamilyInfo.Rows[i]["MemberName"].ToString() + " | " + dtFamilyInfo.Rows[i]["Relation"].ToString() + " | " + dtFamilyInfo.Rows[i]["Age"].ToString() + " | " + dtFamilyInfo.Rows[i]["WorkDep"].ToString() + " | " + dtFamilyInfo.Rows[i]["Phone"].ToString() + " | " + dtFamilyInfo.Rows[i]["Mobile"].ToString() + " | " + dtFamilyInfo.Rows[i]["RegisterPersonName"].ToString() + " | " + PublicFuction.CNullToDateString(dtFamilyInfo.Rows[i]["RegisterDatetime"].ToString()) + " | <br />";
                                }
                            }
                        }

                        // The employee's name from the pre-save snapshot is put in front as a
                        // heading. A rename saved in this same request still shows the old name.
                        if (!resultString.ToString().Equals(""))
                        {
                            resultString = "修改员工【" + dtUsers.Rows[0]["UserName"] + "】的信息：<br /> " + resultString;
                        }

                        if (!resultString.ToString().Equals(""))
                        {
                            COSystemLib.Ado.SystemOperationLog resultLog = new COSystemLib.Ado.SystemOperationLog();
                            // Only a non-empty change text is logged, against the edited
                            // employee's id. When nothing differs, no log row is written.
                            resultLog.add(resultString, null, "UserID", COSystemLib.Base.PublicFuction.CStrToInt64(userId));
                        }
                    }
                    else
                    {
                        // Failure path. rc.Summary comes from Execute or from the certificate
                        // borrow check, and quote characters are removed from it before it is
                        // shown.
                        PublicFuction.PopMsg(rc.Summary.Replace("'", "").Replace("\"", ""));
                    }
                }
                catch (Exception ex)
                {
                    // Catches every exception in the handler, including the Hashtable and index
                    // errors caused by malformed form strings. Quotes, brackets, commas, colons
                    // and line breaks are removed from the message before it is shown.
                    String str = ex.Message.Replace("'", "").Replace("\"", "").Replace("(", "").Replace(")", "").Replace(",", "").Replace("\r", "").Replace("\n", "").Replace(":", "");
                    PublicFuction.PopMsg(str);
                }
            }
        }
        /// <summary>
        /// 处理工资组合字符串
        /// </summary>
        /// <param name="proc">combineStr</param>
        /// <param name="UserID">UserID</param>
        /// <returns></returns>
        private string SaveSalary(string proc, string UserID)
        {
            // UpdateStr collects the plain column assignments to return. UserWellStr collects the
            // salary entries for Welfare.UserSave, which are separated by the ∝, § and ζ
            // characters.
            StringBuilder UpdateStr = new StringBuilder();
            StringBuilder UserWellStr = new StringBuilder();

            // proc is a comma-separated list of column=value assignments, so a value that contains
            // a comma would be split apart.
            string[] all = proc.Split(',');
            for (int p = 0; p < all.Length; p++)
            {
                string[] field = all[p].Split('=');
                if (field[0].IndexOf("UserSalary_") > -1)
                {
                    // A field named UserSalary_<id> becomes one welfare record. For example,
                    // UserSalary_12='500' with UserID 42 gives UserID∝42§WellID∝12§Money∝500ζ,
                    // with the quotes removed from the amount.
                    UserWellStr.Append("UserID∝" + UserID + "§WellID∝" + field[0].Split('_')[1] + "§Money∝" + field[1].Trim().Replace("'", "") + "ζ");
                }
                else
                {
                    UpdateStr.Append(all[p] + ",");
                }
            }
            if (UserWellStr.Length > 0)
            {
                // The welfare records are saved here, before the caller runs its System_users
                // UPDATE.
                new HumanResourceLib.Salary.Welfare().UserSave(UserWellStr.ToString());
            }
            // Removes the trailing comma. For example, "post='3',UserSalary_12='500'" returns
            // "post='3'".
            return UpdateStr.Length > 0 ? UpdateStr.Remove(UpdateStr.Length - 1, 1).ToString() : UpdateStr.ToString();
        }
        /// <summary>
        /// 从哈希表里获得指定值
        /// </summary>
        /// <param name="container">从中获取值的哈希表</param>
        /// <param name="key">指定关键字</param>
        /// <returns>得到的值</returns>
        private string GetValue(Hashtable container, string key)
        {
            // A missing key returns an empty string instead of null, so callers can compare
            // against "" without a null check.
            string result = string.Empty;
            if (container.ContainsKey(key))
            {
                result = container[key].ToString();
            }
            return result;
        }

        /// <summary>
        /// 从请求中获得字段名称的信息
        /// </summary>
        /// <param name="container">从中获取值的哈希表</param>
        /// <returns>字段字符串</returns>
        private string GetFields(Hashtable container)
        {
            // Joins the keys with commas in Hashtable enumeration order. For example, keys UserId
            // and GraduateSchool give "UserId,GraduateSchool" or the reverse. GetValues relies on
            // the same order.
            string result = string.Empty;
            foreach (string field in container.Keys)
            {
                result += field + ",";
            }
            if (result.Length > 0)
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// 从请求中获得值的信息
        /// </summary>
        /// <param name="container">从中获取值的哈希表</param>
        /// <returns>获取的字符串</returns>
        private string GetValues(Hashtable container)
        {
            // Walks Values in the same order GetFields walks Keys. Every value must be a string,
            // or the foreach cast throws. All values added in this class are strings.
            string result = string.Empty;

            foreach (string value in container.Values)
            {
                // An empty value becomes an unquoted SQL Null instead of an empty string.
                if (value.Equals(""))
                {
                    result += "Null,";
                }
                else
                {
                    // Any other value is quoted with its apostrophes doubled. For example, O'Neil
                    // becomes 'O''Neil'.
                    result += "'" + value.Replace("'", "''") + "',";
                }
            }
            if (result.Length > 0)
            {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is wired up before base.OnInit runs, so it is attached before the page's Load
        /// event fires.
        /// </summary>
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
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        #region 解析获得数据 如果是空值则返回真
        /// <summary>
        /// 解析获得数据 如果是空值则返回真
        /// </summary>
        /// <param name="container">所有值</param>
        /// <returns></returns>
        private bool isNodata(Hashtable container)
        {
            // Returns false as soon as one entry counts as real data, and true only if none does.
            // The FileID keys never count. The level, type, name and degree selectors count unless
            // their value is "0". Every other key except UserId counts when its value is not
            // empty. For example, {UserId: 42, degree: 0, GraduateSchool: ""} is empty.
            IDictionaryEnumerator it = container.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Key.ToString() == "FileID" || it.Key.ToString() == "FileIDByContract")
                {
                    continue;
                }
                else if (!it.Value.ToString().Equals("0") && (it.Key.ToString() == "changeLevel" || it.Key.ToString() == "certificateType" || it.Key.ToString() == "certificateName" || it.Key.ToString() == "certificateLevel" || it.Key.ToString() == "degree"))
                {
                    return false;
                }
                else if (!it.Value.ToString().Equals("") && it.Key.ToString() != "UserId" && it.Key.ToString() != "changeLevel" && it.Key.ToString() != "certificateType" && it.Key.ToString() != "certificateName" && it.Key.ToString() != "certificateLevel" && it.Key.ToString() != "degree")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 根据职员编号获得详细信息
        /// </summary>
        /// <param name="ht"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private string getChangeText(Hashtable ht, DataTable dt, DataTable dtUsersWell)
        {
            // Produces one labelled fragment for each submitted field whose value differs from the
            // snapshot row. Each key must name a column of that row, or the indexer throws and
            // Page_Load's catch reports it. The trailing comma of the last fragment becomes a
            // period.
            string resultStr = "";
            IDictionaryEnumerator it = ht.GetEnumerator();
            // type is read from the query string again, because Page_Load does not pass it in.
            int type = PublicFuction.CNullToInt(Request.QueryString["type"]);
            while (it.MoveNext())
            {
                // In the pay section, salary entries are skipped. SaveSalary stored them in the
                // welfare data, not in System_users.
                if (type == 13 && it.Key.ToString().IndexOf("UserSalary_") > -1) continue;
                DateTime time;
                // Old values that parse as dates are reformatted by CNullToDateString, so a stored
                // date with a time part can match a submitted date. fixedPers and assuranceInfo
                // are never treated as dates.
                string oldData = (it.Key.ToString() != "fixedPers" && it.Key.ToString() != "assuranceInfo") ? (DateTime.TryParse(dt.Rows[0][it.Key.ToString()].ToString(), out time) ? PublicFuction.CNullToDateString(dt.Rows[0][it.Key.ToString()].ToString()) : dt.Rows[0][it.Key.ToString()].ToString().Trim()) : dt.Rows[0][it.Key.ToString()].ToString().Trim();
                string newData = "";
                // Except for OrderID, empty, zero and the text Null are made equal. For example,
                // old "" and new "Null" both become "0", so no change is reported. For OrderID,
                // Null becomes empty and the old value is not defaulted.
                if (it.Key.ToString() != "OrderID")
                {
                    if (oldData == "") oldData = "0";
                    if (it.Value.ToString().Trim() == "") newData = "0";
                    else
                        newData = it.Value.ToString().Replace("Null", "0").Trim();
                }
                else newData = it.Value.ToString().Replace("Null", "").Trim();
                if (oldData != newData)
                {
                    // getFieldsInfo receives the normalised old value but the raw trimmed new
                    // value. The new side may therefore still be empty or contain Null.
                    resultStr += getFieldsInfo(it.Key.ToString(), oldData, it.Value.ToString().Trim());
                }
            }
            if (!resultStr.ToString().Equals(""))
            {
                resultStr = resultStr.Substring(0, resultStr.Length - 1) + ".";
            }
            return resultStr;
        }

        /// <summary>
        /// 返回修改大项中的数据
        /// </summary>
        /// <param name="Fields"></param>
        /// <returns></returns>
        private string getFieldsInfo(string Fields, string OldData, string NewData)
        {
            // Turns one changed field into the label text "由 old 改为 new", ending with a comma.
            // Coded fields are translated to display names through the lookup that belongs to
            // their field. An unknown field name is shown in square brackets.
            string n = "";
            COSystemLib.Ado.SystemParamValue spv = new COSystemLib.Ado.SystemParamValue();
            DataTable dt = new DataTable();
            // Most coded fields use the same steps. An empty value is queried as 0, a matching
            // parameter row gives ParamValueName, an unmatched "0" shows as <空>, and any other
            // unmatched value is shown as it is. Each field uses its own ParamTypeID.
            switch (Fields)
            {
                case "certificateName":
                    n = "员工编号";
                    break;
                case "departmentId":
                    n = "部门";
                    COSystemLib.Ado.SystemDepartment sd = new COSystemLib.Ado.SystemDepartment();
                    DataTable dtt = new DataTable();
                    // Departments are shown with their AncestorName. Any department id that does
                    // not match shows as <空>, whatever its value.
                    dtt = sd.Query(" and a.DepartmentID='" + OldData + "'");

                    OldData = dtt.Rows.Count > 0 ? dtt.Rows[0]["AncestorName"].ToString() : "<空>";

                    COSystemLib.Ado.SystemDepartment sd1 = new COSystemLib.Ado.SystemDepartment();
                    DataTable dtt1 = new DataTable();
                    dtt1 = sd1.Query(" and a.DepartmentID='" + NewData + "'");

                    NewData = dtt1.Rows.Count > 0 ? dtt1.Rows[0]["AncestorName"].ToString() : "<空>";
                    break;
                case "business":
                    n = "职位";
                    // An empty value is replaced by 0 because the ParamValue is put unquoted into
                    // the query.
                    dt = spv.query(" and A.ParamTypeID=10400501 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400501 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "userType":
                    n = "职员类型";
                    dt = spv.query(" and A.ParamTypeID=10405009 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10405009 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "homePlace":
                    n = "籍贯";
                    break;
                case "post":
                    n = "岗位";
                    dt = spv.query(" and A.ParamTypeID=30 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=30 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "residenceType":
                    n = "户籍类型";
                    dt = spv.query(" and A.ParamTypeID=10400504 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400504 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "userName":
                    n = "员工姓名";
                    break;
                case "teachDutyClass":
                    n = "职称";
                    dt = spv.query(" and A.ParamTypeID=17 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=17 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "school":
                    n = "毕业院校";
                    break;
                case "workDate":
                    n = "入职日期";
                    break;
                case "eduLevel":
                    n = "最高学历";
                    dt = spv.query(" and A.ParamTypeID=5 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=5 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "OfficePhone":
                    n = "办公室电话";
                    break;
                case "married":
                    n = "婚姻状况";
                    dt = spv.query(" and A.ParamTypeID=7 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=7 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "workType":
                    n = "用工类型";
                    dt = spv.query(" and A.ParamTypeID=28 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=28 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "salaryAccountSet":
                    n = "工资账套";
                    DataTable dt2 = new DataTable();
                    // Loads every salary account set and filters it in memory with
                    // DataTable.Select. The ID is compared as a number, so the value must be
                    // numeric.
                    COSystemLib.DataSource.Query("select ID,accountName from hr_salaryAccountSet", null, dt2);
                    DataRow[] oldDR = dt2.Select(" ID = " + (OldData == "" ? "0" : OldData));
                    if (oldDR.Length > 0)
                    {
                        OldData = oldDR[0]["accountName"].ToString();
                    }
                    // The <空> substitution runs after the lookup. An ID of 0 that matches an
                    // account therefore keeps the account's name.
                    OldData = OldData == "0" ? "<空>" : OldData;
                    DataRow[] newDR = dt2.Select(" ID = " + (NewData == "" ? "0" : NewData));
                    if (newDR.Length > 0)
                    {
                        NewData = newDR[0]["accountName"].ToString();
                    }
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                case "birthday":
                    n = "出生日期";
                    break;
                case "mobilePhone":
                    n = "手机";
                    break;
                case "postTitle":
                    n = "身份证";
                    break;
                case "beginWorkDate":
                    n = "转正日期";
                    break;
                case "sex":
                    n = "性别";
                    dt = spv.query(" and A.ParamTypeID=6 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=6 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "mobileCutty":
                    n = "虚拟网短号";
                    break;
                case "polity":
                    n = "政治面貌";
                    dt = spv.query(" and A.ParamTypeID=16 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=16 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "speciality":
                    n = "所学专业";
                    break;
                case "fixSalaryDate":
                    n = "定级日期";
                    break;
                case "salaryLevel":
                    n = "薪资级别";
                    dt = spv.query(" and A.ParamTypeID=27 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=27 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "BackupDate":
                    n = "招工备案日期";
                    break;
                case "RecordCode":
                    n = "档案编号";
                    break;
                case "postType":
                    n = "岗位类型";
                    dt = spv.query(" and A.ParamTypeID=10400532 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400532 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "probationPost":
                    n = "见习岗位";
                    dt = spv.query(" and A.ParamTypeID=10400533 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400533 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "educationType":
                    n = "学习类型";
                    dt = spv.query(" and A.ParamTypeID=10400534 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400534 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "degree":
                    n = "学位";
                    dt = spv.query(" and A.ParamTypeID=10400535 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400535 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "traineeSchool":
                    n = "实习生所在学校";
                    break;

                case "companyPhone":
                    n = "公司配备手机";
                    break;

                case "IsClub":
                    n = "是否加入员工互助会(工会)";
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "JoinClubDate":
                    n = "入会日期";
                    break;
                case "workCompany":
                    n = "所属劳务公司";
                    DataTable dtWorkCompany = new DataTable();
                    // Loads all labour companies and matches them in memory by the aliased
                    // WorkCompanyID column, with the same empty and 0 handling as the account
                    // sets.
                    COSystemLib.DataSource.Query(" SELECT WorkCompanyName,ID AS WorkCompanyID from HR_WorkCompany ", null, dtWorkCompany);
                    DataRow[] oldWorkCompany = dtWorkCompany.Select(" WorkCompanyID = " + (OldData == "" ? "0" : OldData));
                    if (oldWorkCompany.Length > 0)
                    {
                        OldData = oldWorkCompany[0]["WorkCompanyName"].ToString();
                    }
                    OldData = OldData == "0" ? "<空>" : OldData;
                    DataRow[] newWorkCompany = dtWorkCompany.Select(" WorkCompanyID = " + (NewData == "" ? "0" : NewData));
                    if (newWorkCompany.Length > 0)
                    {
                        NewData = newWorkCompany[0]["WorkCompanyName"].ToString();
                    }
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                case "isVeteran":
                    n = "是否退伍军人";
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "isPolity":
                    n = "是否政审";
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=3 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "isCrime":
                    n = "有无犯罪记录";
                    dt = spv.query(" and A.ParamTypeID=10405014 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10405014 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "FertilityPlanning":
                    n = "生育状况";
                    dt = spv.query(" and A.ParamTypeID=10405016 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10405016 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "nation":
                    n = "民族";
                    dt = spv.query(" and A.ParamTypeID=10400502 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10400502 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "blood":
                    n = "血型";
                    dt = spv.query(" and A.ParamTypeID=4 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=4 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "height":
                    n = "身高";
                    break;
                case "weight":
                    n = "体重";
                    break;
                case "health":
                    n = "健康状况";
                    break;
                case "DisHistory":
                    n = "病史";
                    break;
                case "joinPartyDate":
                    n = "入党(社团)日期";
                    break;
                case "joinWorkDate":
                    n = "参加工作日期";
                    break;

                case "bankType":
                    n = "银行类别";
                    dt = spv.query(" and A.ParamTypeID=29 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=29 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "bankCode":
                    n = "银行卡号";
                    break;
                case "publicCatsh":
                    n = "公积金账号";
                    break;
                case "IsContract":
                    n = "签订劳动合同";
                    // Only "1" means yes, so an empty value, 0 and any other value all show as no.
                    string contract = (OldData == "1") ? "是" : "否";
                    OldData = contract;
                    NewData = NewData == "1" ? "是" : "否";
                    break;
                case "OrderID":
                    n = "排序编号";
                    break;
                case "fixedPers":
                    n = "定员系数";
                    break;
                case "privadeCash":
                    n = "社会保障号";
                    break;
                case "SocialBase":
                    n = "社保基数";
                    break;
                case "helpLiveNo":
                    n = "援助证编号";
                    break;
                case "tempLiveNo":
                    n = "居住证";
                    break;
                case "email":
                    n = "电子邮件";
                    break;
                case "urgencyContractPer":
                    n = "紧急联系人";
                    break;
                case "urgencyContractPhone":
                    n = "紧急联系电话";
                    break;
                case "HomePhone":
                    n = "家庭电话";
                    break;
                case "OtherPhone":
                    n = "其他电话";
                    break;
                case "nowPlaceAddress":
                    n = "现居地址";
                    break;
                case "nowPlaceAddressCode":
                    n = "现居地邮编";
                    break;
                case "State":
                    n = "户籍所在省份";
                    // Loads the whole area table and matches AreaCode as a quoted string.
                    // Province, city and county are looked up in the same way.
                    COSystemLib.DataSource.Query(" Select A.AreaCode,A.AreaName From System_Area A ", null, dt);
                    DataRow[] oldarea1 = dt.Select(" AreaCode = '" + (OldData == "" ? "0" : OldData) + "'");
                    if (oldarea1.Length > 0)
                    {
                        OldData = oldarea1[0]["AreaName"].ToString();
                    }
                    OldData = OldData == "0" ? "<空>" : OldData;
                    DataRow[] newarea1 = dt.Select(" AreaCode = '" + (NewData == "" ? "0" : NewData) + "'");
                    if (newarea1.Length > 0)
                    {
                        NewData = newarea1[0]["AreaName"].ToString();
                    }
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                case "City":
                    n = "户籍所在城市";
                    // Same area lookup as the province. The code alone decides the name, whatever
                    // level it belongs to.
                    COSystemLib.DataSource.Query(" Select A.AreaCode,A.AreaName From System_Area A ", null, dt);
                    DataRow[] oldarea2 = dt.Select(" AreaCode = '" + (OldData == "" ? "0" : OldData) + "'");
                    if (oldarea2.Length > 0)
                    {
                        OldData = oldarea2[0]["AreaName"].ToString();
                    }
                    OldData = OldData == "0" ? "<空>" : OldData;
                    DataRow[] newarea2 = dt.Select(" AreaCode = '" + (NewData == "" ? "0" : NewData) + "'");
                    if (newarea2.Length > 0)
                    {
                        NewData = newarea2[0]["AreaName"].ToString();
                    }
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                case "County":
                    n = "户籍所在区/县";
                    // Same area lookup as the province and city.
                    COSystemLib.DataSource.Query(" Select A.AreaCode,A.AreaName From System_Area A ", null, dt);
                    DataRow[] oldarea3 = dt.Select(" AreaCode = '" + (OldData == "" ? "0" : OldData) + "'");
                    if (oldarea3.Length > 0)
                    {
                        OldData = oldarea3[0]["AreaName"].ToString();
                    }
                    OldData = OldData == "0" ? "<空>" : OldData;
                    DataRow[] newarea3 = dt.Select(" AreaCode = '" + (NewData == "" ? "0" : NewData) + "'");
                    if (newarea3.Length > 0)
                    {
                        NewData = newarea3[0]["AreaName"].ToString();
                    }
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                case "homeAddress":
                    n = "户籍地址";
                    break;
                case "homeAddressCode":
                    n = "户籍地邮编";
                    break;
                case "policePhone":
                    n = "户籍派出所电话";
                    break;
                case "Archives":
                    n = "档案保存地";
                    break;
                case "strongSuit":
                    n = "特长";
                    break;
                case "remark":
                    n = "备注";
                    break;
                case "assuranceInfo":
                    n = "加金保险信息";
                    // assuranceInfo holds a comma-separated list of parameter values, so it is
                    // queried with IN. The matched names are joined with commas. For example,
                    // "1,3" matching two rows gives "A,B" once the final comma is removed.
                    dt = spv.query(" and A.ParamTypeID=10400503 and A.ParamValue in (" + (OldData == "" ? "0" : OldData) + ")");
                    if (dt.Rows.Count == 0)
                        OldData = OldData == "0" ? "<空>," : OldData;
                    else
                        OldData = "";
                    for (int ip = 0; ip < dt.Rows.Count; ip++)
                    {
                        OldData += dt.Rows[ip]["ParamValueName"].ToString() + ",";
                    }
                    OldData = OldData.Substring(0, OldData.Length - 1);
                    // The new side treats both empty and 0 as <空>. The trailing comma added here
                    // is removed by the Substring below.
                    dt = spv.query(" and A.ParamTypeID=10400503 and A.ParamValue in (" + (NewData == "" ? "0" : NewData) + ")");
                    if (dt.Rows.Count == 0)
                        NewData = (NewData == "" || NewData == "0") ? "<空>," : NewData;
                    else
                        NewData = "";
                    for (int ip = 0; ip < dt.Rows.Count; ip++)
                    {
                        NewData += dt.Rows[ip]["ParamValueName"].ToString() + ",";
                    }
                    NewData = NewData.Substring(0, NewData.Length - 1);
                    break;
                case "joinPartyAddress":
                    n = "入党(社团)地点";
                    break;
                case "insuranceCompany":
                    n = "所属保险公司";
                    break;
                case "IsSalary":
                    n = "是否发放工资";
                    // Same yes/no rule as IsContract: only "1" shows as yes.
                    string dis = (OldData == "1") ? "是" : "否";
                    OldData = dis;
                    NewData = NewData == "1" ? "是" : "否";
                    break;
                case "SalaryDepartmentID":
                    n = "工资发放部门";

                    COSystemLib.Ado.SystemDepartment sd2 = new COSystemLib.Ado.SystemDepartment();
                    DataTable dtt2 = new DataTable();
                    // The salary-paying department uses the same AncestorName lookup as
                    // departmentId. Any id that does not match becomes <空>.
                    dtt2 = sd2.Query(" and a.DepartmentID='" + OldData + "'");
                    if (dtt2.Rows.Count > 0)
                    {
                        OldData = dtt2.Rows[0]["AncestorName"].ToString();
                    }
                    else
                    {
                        OldData = "<空>";
                    }
                    COSystemLib.Ado.SystemDepartment sd3 = new COSystemLib.Ado.SystemDepartment();
                    DataTable dtt3 = new DataTable();
                    dtt3 = sd3.Query(" and a.DepartmentID='" + NewData + "'");

                    NewData = dtt3.Rows.Count > 0 ? dtt3.Rows[0]["AncestorName"].ToString() : "<空>";
                    break;
                case "AreaType":
                    n = "参保地";
                    dt = spv.query(" and A.ParamTypeID=10402006 and A.ParamValue=" + (OldData == "" ? "0" : OldData));
                    OldData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : OldData == "0" ? "<空>" : OldData;
                    dt = spv.query(" and A.ParamTypeID=10402006 and A.ParamValue=" + (NewData == "" ? "0" : NewData));
                    NewData = dt.Rows.Count > 0 ? dt.Rows[0]["ParamValueName"].ToString() : NewData == "0" ? "<空>" : NewData;
                    break;
                case "CompanyCutty":
                    n = "公司配备手机短号";
                    // This field has no lookup; only the value 0 is shown as <空>.
                    OldData = OldData == "0" ? "<空>" : OldData;
                    NewData = NewData == "0" ? "<空>" : NewData;
                    break;
                default:
                    n = "";
                    break;
            }
            // A field with no label keeps its raw name in brackets, so new columns still show up
            // in the log.
            if (n == "") n = "[" + Fields + "]";
            // The text Null is removed from both sides, so a cleared value shows as empty quotes.
            return n + "：由\"" + OldData.Replace("Null", "") + "\"改为：\"" + NewData.Replace("Null", "") + "\",";
        }
        #endregion
    }
}
