/*
 * Handles employee status changes requested through the query string. Each change is answered with
 * a small XML message declared as GB2312, holding the user name, the user ID, a text answer, a
 * timestamp and an ActionState of 0 for success or -1 for failure. Page_Load reads the action
 * parameter on the first request and routes Join, Formal, Del and Zz to their handlers. Each
 * handler checks UserID, loads the employee row and validates isDifficulty and the required
 * fields, then writes to the database and the operation log before clearing, writing and ending
 * the response. Along the path the code enforces, joining needs isDifficulty -1 and sets 1, Formal
 * and ZhuanZheng need 1 and set 2, and deletion needs -1. Joining can also create a labour
 * contract when a system parameter allows it.
 */
using System;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using System.Data;
using System.Collections;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// A page with no markup output of its own: every handled action replaces the response with the
    /// XML message, so callers read the result from the ActionState element rather than from a
    /// page.
    /// </summary>
    public class UserAction : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        /// <summary>
        /// These fields are created with each page instance, so they live for one request only.
        /// UserJoin uses cd alongside freshly created instances of the same types.
        /// </summary>
        private SystemUsers su = new SystemUsers();
        private HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
        private COSystemLib.Ado.SystemOperationLog sol = new COSystemLib.Ado.SystemOperationLog();
        
        /// <summary>
        /// Dispatch happens only on the first request, never on a postback. A missing or unknown
        /// action writes nothing from this code, and the page then renders normally.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["action"] != null)
                { 
                    string action = Request.QueryString["action"].ToString();
                    // The action value is matched case-sensitively, so "join" or "del" falls
                    // through to the default branch and does nothing.
                    switch (action)
                    {
                        case "Join":
                            UserJoin();
                            break;
                        case "Formal":
                            Formal();
                            break;
                        case "Del":
                            UserDel();
                            break;
                        case "Zz":
                            ZhuanZheng();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a new employee (isDifficulty -1) as joined. It validates the stored fields,
        /// runs the join update and stored procedure, and writes a change record or a rejoin log.
        /// When the parameter the inline comment names is "1", it also tries to create a contract.
        /// All outcomes end in one XML reply.
        /// </summary>
        private void UserJoin()
        {
            // The reply is built as one string; each branch below appends exactly one UserName,
            // UserID, ActionAnswer, ActionDateTime and ActionState set before the shared closing
            // tags.
            string result = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
            result += "<Message>\n";
            result += "<item>\n";
            string id = "";
            // A missing or empty UserID produces the generic error reply with empty name and ID,
            // and the method returns at once without touching the database.
            if (Request.QueryString["UserID"] != null && !Request.QueryString["UserID"].ToString().Equals(""))
            {
                // Single quotes are removed because id is later placed inside quoted SQL literals,
                // so an input of 1'2 is used as 12.
                id = Request.QueryString["UserID"].ToString().Replace("'", "");
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>出错了</ActionAnswer>\n";
                result += "<ActionDateTime>" + DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
                result += "</item>\n";
                result += "</Message>\n";
                // Clear discards anything already buffered, so the reply is the XML alone; End
                // stops the request after writing it.
                Response.Clear();
                Response.Write(result);
                Response.End();
                return;
            }

            // Only the exact text "1" yields "1"; an absent value, "true" or "01" all yield "0".
            // The result goes straight into the IsContract update and decides whether the log
            // mentions a contract.
            string isJoinContractFlag = Request.QueryString["JoinContractFlag"] != null && Request.QueryString["JoinContractFlag"].ToString().Equals("1") ? "1" : "0";//新增入职时扩扰签订合同

            // Only the first returned row is used; an empty table leads to the not-found reply at
            // the end.
            DataTable su_dt = new SystemUsers().Query(" And A.UserID='" + id + "' \n");
            if (su_dt.Rows.Count > 0)
            {
                DataRow su_dr = su_dt.Rows[0];
                // Any isDifficulty other than -1 skips all checks and gives the 'no need to join'
                // failure.
                if (su_dr["isDifficulty"].ToString().Equals("-1"))
                { 
                    // Reasons are appended with a trailing "|" so several can be reported at once;
                    // an empty string after all checks is the only way to reach the update.
                    string meg="";
                    if(su_dr["SalaryLevel"].ToString().Equals(""))
                    {
                    }
                    if (su_dr["DepartmentID"].ToString().Equals(""))
                    {
                        meg += "未设定所在部门|";
                    }
                    if (su_dr["Business"].ToString().Equals(""))
                    {
                        meg += "未设定员工职位|";
                    }
                    if (su_dr["Post"].ToString().Equals(""))
                    {
                        meg += "未设定员工岗位|";
                    }
                    // A workDate later than now is rejected, so a join dated tomorrow fails; a
                    // date equal to or before now passes.
                    if (su_dr["workDate"].ToString().Equals("") || PublicFuction.CNullToDate(su_dr["workDate"]) > DateTime.Now)
                    {
                        meg += "未设定员工入职日期或者入职日期大于当前日期|";
                    }
                    // This check runs against the database state before the update below, which
                    // prevents a second join being recorded for the same user.
                    if (new HumanResourceLib.HumanInfo.ChangeDetail().IsJoin(id))
                    {
                        meg += "员工已经入职|";
                    }
                    if (meg.Equals(""))
                    { 
                        // One batch sets isDifficulty to 1, copies WorkDate into BusinessDate and
                        // stores the contract flag, then runs HR_User_Join with the user and the
                        // acting user from Session. A session without UserID throws here, before
                        // anything is written.
                        DataSource.Execute(" update system_users set isDifficulty=1,BusinessDate=WorkDate, IsContract="+ isJoinContractFlag + " where userId='" + id + "' \n Exec HR_User_Join @UserID='"+ id + "',@AUserID='"+Session["UserID"].ToString()+"' ",  null);

                        // The result only chooses between two paths. When IsReJoin is false a type
                        // "1" change record is added and logged; when it is true nothing is added
                        // and only the rejoin wording is logged.
                        if (!cd.IsReJoin(id))
                        {
                            // The su_dr values were read before the update, so the IsDifficulty
                            // passed here is still the old "-1", not the new 1.
                            cd.add("1", su_dr["UserName"].ToString() + "入职", id, null, null, null, null, su_dr["DepartmentID"].ToString(), su_dr["Post"].ToString(), su_dr["Business"].ToString(), su_dr["SalaryLevel"].ToString(), "员工入职", su_dr["IsDifficulty"].ToString(), isJoinContractFlag, su_dr["workDate"].ToString(), getSession("UserID").ToString());
                            // The contract clause is appended only when the flag is "1"; otherwise
                            // the text ends in ",." because the empty string sits between the
                            // comma and the full stop.
                            string log = "员工" + su_dr["UserName"].ToString() + "入职,部门:" + su_dr["AncestorName"].ToString() + "、岗位:" + su_dr["PostName"].ToString() + "、职位:" + su_dr["BusinessName"].ToString() + "、薪资级别:" + su_dr["SalaryLevelName"].ToString() + "、入职日期:" + PublicFuction.CNullToDate(su_dr["workDate"], "yyyy-MM-dd") + "," + (isJoinContractFlag.Equals("1") ? "需要签订劳动合同" : string.Empty) + ".";
                            new SystemOperationLog().add(log, "1040051056", "UserID", PublicFuction.CNullToInt64(id));
                        } 
                        else
                        {
                            string log = "员工" + su_dr["UserName"].ToString() + "复职后入职,部门:" + su_dr["AncestorName"].ToString() + "、岗位:" + su_dr["PostName"].ToString() + "、职位:" + su_dr["BusinessName"].ToString() + "、薪资级别:" + su_dr["SalaryLevelName"].ToString() + "、入职日期:" + PublicFuction.CNullToDate(su_dr["workDate"], "yyyy-MM-dd") + "," + (isJoinContractFlag.Equals("1") ? "需要签订劳动合同" : string.Empty) + ".";
                            new SystemOperationLog().add(log, "1040051056", "UserID", PublicFuction.CNullToInt64(id));
                        }

                        //自动生成合同
                        COSystemLib.Ado.SystemParamValue CnoSpv = new COSystemLib.Ado.SystemParamValue();
                        // Contract creation runs only for the value "1"; any other value leaves
                        // newContractMsg empty, so the reply shows only the join success.
                        string agreementLimit = CnoSpv.getParamValue("10400529", "1");   //员工入职是否触发生成合同
                        string newContractMsg = "";
                        if (agreementLimit == "1")
                        {
                            string userID = su_dr["userID"].ToString();
                            HumanResourceLib.HumanInfo.Contract a = new HumanResourceLib.HumanInfo.Contract();
                            // userID is placed unquoted into the filter, so it is expected to be
                            // numeric; only probation rows with Status 1 count.
                            DataTable dtProbation = a.findProbationDate(" and A.[Status] = 1 and A.UserID = " + userID);//员工存在有效的试用记录
                            DataTable dtold = a.findLastContract(userID);   //最后一份合同

                            // Default code: the user ID in square brackets followed by the renewal
                            // or new-signing label. For user 42 with no earlier contract this
                            // gives "[42]新签". It stays in use unless the rule check below replaces
                            // it.
                            string ContractCode = '[' + userID + ']' + (dtold.Rows.Count > 0 ? "续签" : "新签");
                            bool isMatchContractCode = false;
                            // A contract is generated only when no active probation row exists;
                            // otherwise the else branch sets the failure message and no contract
                            // is written.
                            if (dtProbation.Rows.Count <= 0)                      //试用期不存在，才自动签订合同
                            {
                                // The table supplies the {DepID} placeholder value that
                                // GetRoleCode uses when building a rule-based code.
                                System.Collections.Hashtable have = new System.Collections.Hashtable();

                                string DepID = su_dr["DepartmentID"].ToString();
                                have.Add("{DepID}", DepID);

                                DataTable dt_checkRuleParam = new DataTable();
                                DataSource.Query("select paramValue from system_paramvalue where paramtypeid='10405015'", null, dt_checkRuleParam);

                                // Only a first row whose paramValue is exactly "1" switches to the
                                // rule-based code. The "&" characters are stripped from it, and
                                // isMatchContractCode is set so the code is confirmed later.
                                if (dt_checkRuleParam.Rows.Count > 0 && dt_checkRuleParam.Rows[0]["paramValue"].ToString().Equals("1"))
                                {
                                    ContractCode = PublicFuction.GetRoleCode(have, "104001").Replace("&", "");
                                    isMatchContractCode = true;
                                }

                                // Both counters start at "1" for a first contract; with an earlier
                                // contract each is that contract's value plus one, so Number 3 and
                                // NumAfter2008 2 become "4" and "3".
                                string Num = "1";
                                string Num2008 = "1";
                                if (dtold.Rows.Count > 0)
                                {
                                    Num = (PublicFuction.CNullToInt64(dtold.Rows[0]["Number"]) + 1).ToString();
                                    Num2008 = (PublicFuction.CNullToInt64(dtold.Rows[0]["NumAfter2008"]) + 1).ToString();
                                }
                                string workType = su_dr["workType"].ToString();
                                HumanResourceLib.Config.ContractPositiveStaffSet cpss = new HumanResourceLib.Config.ContractPositiveStaffSet();
                                // workType is placed unquoted into the filter; only the first
                                // matching settings row is used for the contract term and type.
                                DataTable dt = cpss.queryAll(" and workTypeID=" + workType);
                                if (dt.Rows.Count > 0)
                                {
                                    // The start date falls back to today when WorkDate is empty,
                                    // and is normalised to yyyy-MM-dd either way.
                                    string beginDate = su_dr["WorkDate"].ToString() == "" ? DateTime.Now.ToString("yyyy-MM-dd") : PublicFuction.CNullToDate(su_dr["WorkDate"], "yyyy-MM-dd");
                                    DateTime nowDateTime = PublicFuction.CNullToDate(beginDate);
                                    // The end date is the start plus ContractLimit whole years,
                                    // minus one day, so a limit of 3 ends one day short of three
                                    // full years. A ContractLimit that is empty or not an integer
                                    // makes int.Parse throw here.
                                    nowDateTime = nowDateTime.AddYears(int.Parse(dt.Rows[0]["ContractLimit"].ToString()));
                                    string endDate = PublicFuction.CNullToDateString(nowDateTime.AddDays(-1));

                                    Hashtable newContract = new Hashtable();
                                    // The new ContractID is the current maximum plus one, read
                                    // just before the insert.
                                    newContract.Add("ContractID", new HumanResourceLib.HumanInfo.Contract().getMaxBusinessId() + 1);
                                    newContract.Add("ContractCode", ContractCode);
                                    newContract.Add("Number", Num);
                                    newContract.Add("NumAfter2008", Num2008);
                                    newContract.Add("UserID", userID);
                                    newContract.Add("SignStatus", (dtold.Rows.Count > 0 ? "2" : "1"));  //1：表示新签；2：表示属续签
                                    newContract.Add("signDate", DateTime.Now.ToString("yyyy-MM-dd"));
                                    newContract.Add("beginDate", beginDate);
                                    newContract.Add("endDate", endDate);
                                    newContract.Add("operatorUserID", Session["UserID"].ToString());
                                    newContract.Add("registerDateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    newContract.Add("remark", "自动生成劳动合同！");
                                    newContract.Add("contractType", dt.Rows[0]["ContractTypeID"].ToString());
                                    newContract.Add("contractTimeType", "1");
                                    newContract.Add("isAgreement", "0");
                                    // The probation date is set to the same value as the start
                                    // date.
                                    newContract.Add("probationDate", beginDate);
                                    newContract.Add("Status", "1");

                                    // Add reports through this ref value; only a result above zero
                                    // counts as success and leads to logging and code
                                    // confirmation.
                                    long contractResult = 0;
                                    new HumanResourceLib.HumanInfo.Contract().Add(newContract, ref contractResult);
                                    if (contractResult > 0)
                                    {
                                        // The contract type's display name is taken from the first
                                        // row of this lookup, so it is expected to return at least
                                        // one row; an empty table throws when the log text is
                                        // built.
                                        DataTable dtSysParam = COSystemLib.Ado.SystemParamValue.GetParam("10405011", dt.Rows[0]["ContractTypeID"].ToString());

                                        string log = "新增合同记录,签订类型:" + (dtold.Rows.Count > 0 ? "续签" : "新签") + ",合同编号:" + ContractCode + ",签订次数:" + Num + ",其中2008年后的签订次数:" + Num2008 + ",合同类型:" + dtSysParam.Rows[0]["ParamValueName"].ToString() + "是否固定期限:是合同签订日期:" + DateTime.Now.ToString("yyyy-MM-dd") + "合同开始日期:" + beginDate + (endDate.Length > 0 ? "合同结束日期:" + endDate : "");
                                        new SystemOperationLog().add(log, "1040051050", "UserID", PublicFuction.CNullToInt64(id));

                                        // The rule code is confirmed only after the contract was
                                        // saved, so a failed insert never confirms a code.
                                        if (isMatchContractCode)
                                        {
                                            PublicFuction.ConfirmRoleCode("104001");
                                        }

                                        newContractMsg = " 自动生成劳动合同成功！";
                                    }
                                    else
                                        newContractMsg = " 自动生成劳动合同失败！";
                                }
                                else
                                    newContractMsg = " 自动生成劳动合同失败！原因：未能在【合同转正】中找到相关参数记录！";
                            }
                            else
                                newContractMsg = " 自动生成劳动合同失败！原因：已存在有效的合同记录！";
                        }

                        // ActionAnswer is wrapped in CDATA because it carries a <br /> tag and the
                        // contract message after it.
                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer><![CDATA[\n入职成功！<br />    " + newContractMsg + " \n]]></ActionAnswer>\n";
                        result += "<ActionDateTime>" + DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>0</ActionState>\n";
                    }
                    else
                    {
                        // meg still ends in "|", so the answer reads like "reason1|reason2|！".
                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer>入职失败！原因：" + meg + "！</ActionAnswer>\n";
                        result += "<ActionDateTime>" + DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>-1</ActionState>\n";
                    }
                }
                else
                {
                    // Reached for any isDifficulty other than -1.
                    result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                    result += "<UserID>" + id + "</UserID>\n";
                    result += "<ActionAnswer>入职失败！原因：不是新进员工无需入职！</ActionAnswer>\n";
                    result += "<ActionDateTime>" + DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                    result += "<ActionState>-1</ActionState>\n";
                }
            }
            else
            {
                // This is the only place the reply HTML-encodes the id, since no row supplied a
                // name to echo back.
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>找不到编号为:" + Server.HtmlEncode(id) + "的员工！</ActionAnswer>\n";
                result += "<ActionDateTime>" + DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
            }
            // The closing tags are shared by every branch that did not return early.
            result += "</item>\n";
            result += "</Message>\n";
            Response.Clear();
            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// Confirms a joined employee (isDifficulty 1) as regular and stores the contract flag. A
        /// row with -1 passes the outer test but gets a 'not joined' reason, so its other missing
        /// fields are reported in the same reply.
        /// </summary>
        private void Formal()
        {
            string result = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
            result += "<Message>\n";
            result += "<item>\n";
            string id = "";
            if (Request.QueryString["UserID"] != null && !Request.QueryString["UserID"].ToString().Equals(""))
            {
                id = Request.QueryString["UserID"].ToString().Replace("'", "");
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>出错了</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
                result += "</item>\n";
                result += "</Message>\n";
                Response.Clear();
                Response.Write(result);
                Response.End();
                return;
            }

            // Normalised exactly as in UserJoin: only "1" gives "1".
            string isJoinContractFlag = Request.QueryString["JoinContractFlag"] != null && Request.QueryString["JoinContractFlag"].ToString().Equals("1") ? "1" : "0";//转正时非试用签订合同

            DataTable su_dt = new SystemUsers().Query(" And A.UserID='" + id + "' \n");
            if (su_dt.Rows.Count > 0)
            {
                DataRow su_dr = su_dt.Rows[0];

                // Values other than -1 and 1, such as 2, go straight to the 'only during
                // probation' failure.
                if (su_dr["isDifficulty"].ToString().Equals("-1") || su_dr["isDifficulty"].ToString().Equals("1"))
                { 
                    string meg="";

                    if (!su_dr["isDifficulty"].ToString().Equals("1"))
                    {
                       meg+="员工不是入职状态|";
                    }

                    if (su_dr["DepartmentID"].ToString().Equals(""))
                    {
                        meg += "未设定所在部门|";
                    }
                    if (su_dr["Business"].ToString().Equals(""))
                    {
                        meg += "未设定员工职位|";
                    }
                    if (su_dr["Post"].ToString().Equals(""))
                    {
                        meg += "未设定员工岗位|";
                    }
                    // The confirmation date is the stored beginWorkDate, or today when it is
                    // empty. It may equal the join date but not precede it.
                    string workDate = su_dr["beginWorkDate"].ToString().Equals("") ? DateTime.Now.ToString("yyyy-MM-dd") : su_dr["beginWorkDate"].ToString();
                    if (PublicFuction.CStrToDate(workDate) < PublicFuction.CStrToDate(su_dr["workDate"].ToString()))
                    {
                        meg += "转正日期必须大于入职日期|";
                    }

                    DataTable dt = new DataTable();
                    // Rows are ordered newest first, so only the latest change record is examined.
                    // No rows means no join was ever recorded, and a latest TypeID of "2" means
                    // confirmation already happened.
                    DataSource.Query(" select * from HR_ChangeDetail where UserID ='" + id + "' Order By ID Desc  " ,null, dt);
                    if (dt.Rows.Count == 0)
                    {
                        meg += "员工没有入职记录|";
                    }
                    else if (dt.Rows[0]["TypeID"].ToString().Equals("2"))
                    {
                        meg += "已经做过转正操作|";
                    }
                    if (meg.Equals(""))
                    {
                        // Unlike the join call, the department, post, business and salary values
                        // go into the four positions after id, and the later four are null. The
                        // record is written even when workDate lies in the future.
                        int resultID = cd.add("2", su_dr["UserName"].ToString() + "转正", id, su_dr["DepartmentID"].ToString(), su_dr["Post"].ToString(), su_dr["Business"].ToString(), su_dr["SalaryLevel"].ToString(), null, null, null, null, "批量员工转正", su_dr["IsDifficulty"].ToString(), isJoinContractFlag, workDate, Session["UserID"].ToString());
                        // The user row is updated only when the date is today or earlier. A future
                        // date therefore leaves isDifficulty at 1, and a later retry fails because
                        // the newest change record is already type "2".
                        if (PublicFuction.CStrToDate(workDate) <= PublicFuction.CStrToDate(System.DateTime.Now.ToShortDateString()))
                        {
                            // Besides the status, this writes the chosen workDate back to
                            // beginWorkDate, so an empty column becomes today's date, and stores
                            // the contract flag.
                            DataSource.Execute(" update system_users set isDifficulty='2',beginWorkDate='" + workDate + "',IsContract='" + isJoinContractFlag + "'  where userid='" + id + "'   ", null);
                        }
                        // The logged date comes from the stored BeginWorkDate column read before
                        // the update, not from the workDate fallback used in the reply.
                        string log = "员工" + su_dr["UserName"].ToString() + "转正,部门:" + su_dr["AncestorName"].ToString() + "、岗位:" + su_dr["PostName"].ToString() + "、职位:" + su_dr["BusinessName"].ToString() + "、薪资级别:" + su_dr["SalaryLevelName"].ToString() + "、转正日期:" + PublicFuction.CNullToDate(su_dr["BeginWorkDate"], "yyyy-MM-dd") + "" + (isJoinContractFlag.Equals("1") ? ",需要签订劳动合同" : string.Empty) + ".";
                        new SystemOperationLog().add(log, "1040051056", "UserID", PublicFuction.CNullToInt64(id));

                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer>转正操作成功！转正日期为" + workDate + "</ActionAnswer>\n";
                        result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>0</ActionState>\n";
                    }
                    else
                    {
                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer>转正操作失败！原因：" + meg + "！</ActionAnswer>\n";
                        result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>-1</ActionState>\n";
                    }
                }
                else
                {
                    // Reached when isDifficulty is neither -1 nor 1.
                    result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                    result += "<UserID>" + id + "</UserID>\n";
                    result += "<ActionAnswer>转正失败！原因：只有试用中才能进行转正操作！</ActionAnswer>\n";
                    result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                    result += "<ActionState>-1</ActionState>\n";
                }
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>找不到编号为:" + Server.HtmlEncode(id) + "的员工！</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
            }
            result += "</item>\n";
            result += "</Message>\n";
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        /// <summary>
        /// Deletes an employee who has not yet joined (isDifficulty -1). It checks the UserID, then
        /// the delete permission, then the status. Change records are removed before the user row,
        /// and the deletion is logged with the caller's host address.
        /// </summary>
        private void UserDel()
        {
            string result = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
            result += "<Message>\n";
            result += "<item>\n";
            string id = "";
            if (Request.QueryString["UserID"] != null && !Request.QueryString["UserID"].ToString().Equals(""))
            {
                id = Request.QueryString["UserID"].ToString().Replace("'", "");
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>出错了</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
                result += "</item>\n";
                result += "</Message>\n";
                Response.Clear();
                Response.Write(result);
                Response.End();

                return;
            }
            // 与员工列表的“删除所选”按钮一致：须有员工档案(10400510)的删除权限
            if (!new AuthorizationNoMsg("10400510").Delete)
            {
                // The permission check comes after the UserID check, so a missing ID reports the
                // generic error even for callers without the right.
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>删除失败！原因：您没有删除员工的权限！</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
                result += "</item>\n";
                result += "</Message>\n";
                Response.Clear();
                Response.Write(result);
                Response.End();
                return;
            }
            // RowsCount and fieldByName are read from su right after this lookup, so the lookup
            // must come first.
            su.findByfldName("UserID", id);
            if (su.RowsCount > 0)
            {
                string UserName = su.fieldByName("UserName").ToString();
                // ID is a separate column from UserID; it is converted with Convert.ToInt64, which
                // throws if it is not numeric.
                string ID = su.fieldByName("ID").ToString();
                if (su.fieldByName("isDifficulty").ToString().Equals("-1"))
                {
                    // The change records are removed by UserID first, then the user row by its ID.
                    cd.delete(id);
                    su.delete(System.Convert.ToInt64(ID));
                    // This uses the three-argument log call with the acting user, the message and
                    // the request's host address, unlike the four-argument calls elsewhere. A
                    // session without userid throws here, after both deletes have run.
                    sol.add(getSession("userid").ToString(), "删除人员操作" + id + "于" + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString() + "被" + getSession("userid").ToString() + "删除", Request.UserHostAddress);
                    result += "<UserName>" + UserName + "</UserName>\n";
                    result += "<UserID>" + id + "</UserID>\n";
                    result += "<ActionAnswer>删除成功！</ActionAnswer>\n";
                    result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                    result += "<ActionState>0</ActionState>\n";
                }
                else
                {
                    // Any status other than -1 is refused here, including joined and confirmed
                    // employees.
                    result += "<UserName>" + su.fieldByName("UserName").ToString() + "</UserName>\n";
                    result += "<UserID>" + id + "</UserID>\n";
                    result += "<ActionAnswer>删除失败！原因：不是新进员工不能在此处删除！</ActionAnswer>\n";
                    result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                    result += "<ActionState>-1</ActionState>\n";
                }
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>找不到编号为:" + Server.HtmlEncode(id) + "的员工！</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
            }
            result += "</item>\n";
            result += "</Message>\n";
            Response.Clear();
            Response.Write(result);
            Response.End();
        }
        /// <summary>
        /// Handles the Zz action: the same confirmation checks as Formal, but only isDifficulty 1
        /// is accepted at the outer level. It passes null for the contract flag, logs before
        /// updating, and updates only isDifficulty.
        /// </summary>
        private void ZhuanZheng()
        {
            string result = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
            result += "<Message>\n";
            result += "<item>\n";
            string id = "";
            if (Request.QueryString["UserID"] != null && !Request.QueryString["UserID"].ToString().Equals(""))
            {
                id = Request.QueryString["UserID"].ToString().Replace("'", "");
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>出错了</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
                result += "</item>\n";
                result += "</Message>\n";
                Response.Clear();
                Response.Write(result);
                Response.End();
                return;
            }

            DataTable su_dt = new SystemUsers().Query(" And A.UserID='" + id + "' \n");
            if (su_dt.Rows.Count > 0)
            {
                DataRow su_dr = su_dt.Rows[0];

                string UserName = su_dr["UserName"].ToString();
                string ID = su_dr["ID"].ToString();
                string nowDateTime = su_dr["beginWorkDate"].ToString();

                if (su_dr["isDifficulty"].ToString().Equals("1"))
                {
                    string meg="";
                    if (su_dr["DepartmentID"].ToString().Equals(""))
                    {
                        meg += "未设定所在部门|";
                    }
                    if (su_dr["Business"].ToString().Equals(""))
                    {
                        meg += "未设定员工职位|";
                    }
                    if (su_dr["Post"].ToString().Equals(""))
                    {
                        meg += "未设定员工岗位|";
                    }
                    // Same fallback as in Formal: an empty beginWorkDate becomes today, and the
                    // result may not precede the join date.
                    string workDate = su_dr["beginWorkDate"].ToString().Equals("") ? System.DateTime.Now.ToString("yyyy-MM-dd") : su_dr["beginWorkDate"].ToString();
                    if (PublicFuction.CStrToDate(workDate) < PublicFuction.CStrToDate(su_dr["workDate"].ToString()))
                    {
                        meg += "转正日期必须大于入职日期|";
                    }

                    DataTable dt = new DataTable();
                    // As in Formal, only the newest change record decides whether a join exists or
                    // confirmation was already done.
                    DataSource.Query(" select * from HR_ChangeDetail where UserID ='" + id + "' Order By ID Desc  ", null, dt);
                    if (dt.Rows.Count == 0)
                    {
                        meg += "员工没有入职记录|";
                    }
                    else if (dt.Rows[0]["TypeID"].ToString().Equals("2"))
                    {
                        meg += "已经做过转正操作|";
                    }

                    if (meg.Equals(""))
                    {
                        // The contract argument is null here, so this path records no contract
                        // choice.
                        int resultID = cd.add("2", su_dr["UserName"].ToString() + "转正", id, su_dr["DepartmentID"].ToString(), su_dr["Post"].ToString(), su_dr["Business"].ToString(), su_dr["SalaryLevel"].ToString(), null, null, null, null, "批量员工转正", su_dr["IsDifficulty"].ToString(), null, workDate, Session["UserID"].ToString());
                        string log = "员工" + su_dr["UserName"].ToString() + "转正,部门:" + su_dr["AncestorName"].ToString() + "、岗位:" + su_dr["PostName"].ToString() + "、职位:" + su_dr["BusinessName"].ToString() + "、薪资级别:" + su_dr["SalaryLevelName"].ToString() + "、转正日期:" + PublicFuction.CNullToDate(su_dr["BeginWorkDate"], "yyyy-MM-dd") + ".";
                        new SystemOperationLog().add(log, "1040051056", "UserID", PublicFuction.CNullToInt64(id));

                        // As in Formal, a future date records the change but leaves isDifficulty
                        // at 1. Unlike Formal, beginWorkDate is not written back.
                        if (PublicFuction.CStrToDate(workDate) <= PublicFuction.CStrToDate(System.DateTime.Now.ToShortDateString()))
                        {
                            DataSource.Execute(" update system_users set isDifficulty='2' where userid='" + id + "'   ", null);
                        }
                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer>转正操作成功！转正日期为" + workDate + "</ActionAnswer>\n";
                        result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>0</ActionState>\n";
                    }
                    else
                    {
                        result += "<UserName>" + su_dr["UserName"].ToString() + "</UserName>\n";
                        result += "<UserID>" + id + "</UserID>\n";
                        result += "<ActionAnswer>转正操作失败！原因：" + meg + "！</ActionAnswer>\n";
                        result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                        result += "<ActionState>-1</ActionState>\n";
                    }
                }
                else
                {
                    // Reached for any isDifficulty other than 1, including -1.
                    result += "<UserName>" + UserName + "</UserName>\n";
                    result += "<UserID>" + id + "</UserID>\n";
                    result += "<ActionAnswer>转正失败！原因：只有试用中的员工才能转正！</ActionAnswer>\n";
                    result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                    result += "<ActionState>-1</ActionState>\n";
                }
            }
            else
            {
                result += "<UserName></UserName>\n";
                result += "<UserID></UserID>\n";
                result += "<ActionAnswer>找不到编号为:" + Server.HtmlEncode(id) + "的员工！</ActionAnswer>\n";
                result += "<ActionDateTime>" + System.DateTime.Now.ToLocalTime() + "</ActionDateTime>\n";
                result += "<ActionState>-1</ActionState>\n";
            }
            result += "</item>\n";
            result += "</Message>\n";
            Response.Clear();
            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit so the Load handler is attached before the
        /// page's load stage starts.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Attaches Page_Load to the Load event; without this registration no action would be
        /// dispatched.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
