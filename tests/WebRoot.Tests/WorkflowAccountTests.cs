/*
 * Drives the workflow portal over HTTP as a freshly created user, then checks both the page
 * answers and the database rows they leave behind. User creates a unique account, signs it in and
 * hands the session to the test. Start posts a leave request as XML and finds its task by its
 * unique title, and WaitsAt reads who holds the open step. The out-of-office test changes admin's
 * state and rules, so AdminInOfficeWithoutRules runs before it and again in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Workflow portal: the account's own pages (password, profile, notification channels), out of office with
    /// its task rules (a new task of the approver goes to the delegate), the active users, and the OA and SOA endpoints.</summary>
    public class WorkflowAccountTests
    {
        /// <summary>
        /// ChgPwd is the password page. Pwd is the control-name prefix of that page's editor
        /// fields, and ChangePassword appends each field suffix to it.
        /// </summary>
        const string ChgPwd = "/BPMSite/Common/AccountChgPwd.aspx", Pwd = "AccountChgPwd1$AccountChgPwdEditor1$";

        /// <summary>
        /// Creates an account under a unique name and signs it in with the password "admin". It
        /// returns the open session, which the caller owns and disposes, and passes the name back
        /// through the out parameter.
        /// </summary>
        static Site User(out string account)
        {
            account = Site.Unique("wa");
            Site.NewUser(account, 1, false);
            Site site = new Site();
            site.Login(account, "admin");
            return site;
        }

        static string ChangePassword(Site site, string old, string password, string confirm)
        {
            // Fetches the page first so the post carries its current form. It then fills in the
            // old password, the new one, the confirmation and the button value, and returns the
            // answer page so the test can search it for the message.
            return site.Submit(ChgPwd, site.GetText(ChgPwd), new Dictionary<string, string> {
                { Pwd + "_txtPwdOrg", old }, { Pwd + "_txtPwdNew", password }, { Pwd + "_txtPwdCfm", confirm }, { Pwd + "_btnChgPWD", "修改" } });
        }

        [Fact]
        public void AChangedPasswordSignsInAndTheOldOneNoLonger()
        {
            string account;
            using (Site user = User(out account))
            {
                // The two failing attempts must leave the password at "admin", so the mismatch
                // (Neu1 against Neu2) and the wrong old password are tried before the successful
                // change to Neu1.
                Assert.Contains("两次输入的新密码不一致", ChangePassword(user, "admin", "Neu1", "Neu2"));
                Assert.Contains("原密码不正确", ChangePassword(user, "wrong", "Neu1", "Neu1"));
                Assert.Contains("密码已修改", ChangePassword(user, "admin", "Neu1", "Neu1"));
            }
            // A new session checks the change by signing in afresh, not in the session that made
            // it.
            using (Site site = new Site())
            {
                // The old password is refused with an error script and the new one is accepted.
                // The account name on the page confirms who is signed in.
                Assert.Contains("ExecuteError('1-", site.Login(account, "admin"));
                Assert.Contains("ExecuteSuccess(d)", site.Login(account, "Neu1"));
                Assert.Contains(account, site.GetText(ChgPwd));
            }
            using (Site portal = new Site())
            {
                // Signs in a second way, through the portal's own login form. The task list then
                // opening shows that this form accepts the new password as well.
                string page = portal.GetText("/BPMSite/Home/Login.aspx");
                portal.Submit("/BPMSite/Home/Login.aspx", page,
                    new Dictionary<string, string> { { "Login1$_txtAccount", account }, { "Login1$_txtPassword", "Neu1" }, { "Login1$_btnLogin", "登录" } });
                Assert.Contains("全部任务", portal.GetText("/BPMSite/TaskList/Default.aspx"));
            }
        }

        [Fact]
        public void TheProfileKeepsThePersonnelFieldsAndTheChannelsKeepWhatWasTurnedOff()
        {
            string account, info = "/BPMSite/Common/AccountInfo.aspx", p = "AccountInfo1$AccountInfoEditor1$";
            using (Site user = User(out account))
            {
                // 生日、入职日期未填也能保存
                string mgr = "/BPMSite/Common/AccountMgr.aspx";
                // Empty birthday and hire-date fields must still save. The posted names here carry
                // no editor prefix, unlike those on the info page below.
                Assert.Contains("保存成功", user.Submit(mgr, user.GetText(mgr), new Dictionary<string, string> { { "_txtBirthday", "" }, { "_txtDateHired", "" }, { "_btnSaveUInfo", "保存" } }));
                string answer = user.Submit(info, user.GetText(info), new Dictionary<string, string> {
                    { p + "_txtTel", "0571-1234" }, { p + "_rdoSex", "Female" }, { p + "_txtHRID", "999" }, { p + "_txtBirthday", "1990-05-06" }, { p + "_btnSaveUInfo", "保存" } });
                Assert.Contains("保存成功", answer);
                // The stored row shows how each field maps: the phone goes to OfficePhone, Female
                // is kept as 2, the HR number posted as 999 does not reach UserID, and the date
                // string becomes a date.
                var row = Site.Query("select OfficePhone,Sex,UserID,Birthday from System_Users where Account=@A", "@A", account).Rows[0];
                Assert.Equal("0571-1234", row["OfficePhone"]);
                Assert.Equal("2", row["Sex"].ToString());
                Assert.NotEqual("999", row["UserID"].ToString());
                Assert.Equal(new DateTime(1990, 5, 6), row["Birthday"]);

                string notify = "/BPMSite/Common/AccountNotify.aspx", page = user.GetText(notify);
                // The form is parsed so one field can be dropped. Removing the second provider
                // checkbox posts it unchecked, and after the save RejectedNotifys holds exactly
                // 电子邮件.
                var form = Site.Form(page);
                form.Remove("AccountNotify1$AccountNotifyEditor1$_chksProvider$1");
                form["AccountNotify1$AccountNotifyEditor1$_btnSave"] = "保存";
                Assert.Contains("保存成功", user.Post(notify, form));
                Assert.Equal("电子邮件", Site.Query("select RejectedNotifys from BPM_User where Account=@A", "@A", account).Rows[0][0]);
            }
        }

        /// <summary>Saves a delegation rule of the signed-in account through the rule editor: the processes it covers and the delegate.</summary>
        static void SaveRule(Site site, string scope, string process, string delegate_)
        {
            // These fields fill row 0 of the rule grid. The PN_ fields name the process and its
            // empty condition, and the PT_ fields name the delegate as a specified user.
            string editor = "/BPMSite/Common/TaskRuleEditor.aspx", r = "TaskRuleEditor1$";
            var changes = new Dictionary<string, string> { { r + "_rdoProcessDefineType", scope }, { r + "_btnSaveRule", "保存" },
                { "PN_Name0", process }, { "PN_Cond0", "" }, { "PT_Dsp0", delegate_ }, { "PT_Type0", "SpecifiedUser" }, { "PT_SP10", delegate_ } };
            // The other delegate parameter fields of row 0 are posted as empty strings along with
            // the delegate.
            foreach (string name in new[] { "PT_SP20", "PT_SP30", "PT_SP40", "PT_SP50", "PT_LP10", "PT_LP20", "PT_LP30", "PT_EXP0" })
                changes[name] = "";
            site.Submit(editor, site.GetText(editor), changes);
        }

        /// <summary>
        /// Starts a 请假申请 request as the session's user by posting the form XML with the title as
        /// its Title. It returns the task ID found by matching the task Description to that title.
        /// </summary>
        static int Start(Site site, string title)
        {
            string xml = "<XForm><Header><Method>Submit</Method><PID></PID><ProcessName>请假申请</ProcessName><DraftGuid></DraftGuid><UploadFileGuid></UploadFileGuid>"
                + "<Comment></Comment></Header><FormData><Leave><Title>" + title + "</Title><Days>1</Days><Reason>外出</Reason></Leave></FormData></XForm>";
            // Wait() blocks until the post has answered, so the task row exists before the query
            // runs. The response itself is not read.
            site.Client.PostAsync(Site.Url + "/BPMSite/Post.aspx", new StringContent(xml, Encoding.UTF8, "text/xml")).Wait();
            // The title must be unique, as Site.Unique provides. With no matching task, Rows[0]
            // throws and the test fails here.
            return Convert.ToInt32(Site.Query("select TaskID from BPM_Task where Description=@D", "@D", title).Rows[0][0]);
        }

        static string WaitsAt(int taskID)
        {
            // Reads the recipient of an unfinished step. With one open step per task, this is the
            // person the task waits at.
            return Site.Query("select RecipientAccount from BPM_TaskStep where TaskID=@T and Finished=0", "@T", taskID.ToString()).Rows[0][0].ToString();
        }

        static void AdminInOfficeWithoutRules()
        {
            // The child rows go before the rule rows. Both subqueries find rule IDs through
            // BPM_TaskRule, so deleting that table first would leave the process and delegator
            // rows behind.
            Site.Query("update BPM_User set OutOfOfficeState=0 where Account='admin'");
            Site.Query("delete from BPM_TaskRuleProcess where RuleID in (select RuleID from BPM_TaskRule where Account='admin')");
            Site.Query("delete from BPM_TaskRuleDelegator where RuleID in (select RuleID from BPM_TaskRule where Account='admin')");
            Site.Query("delete from BPM_TaskRule where Account='admin'");
        }

        [Fact]
        public void OutOfOfficeTheApproversNewTaskGoesToTheDelegateOfTheRuleUntilHeIsBack()
        {
            string account, leave = "/OfficeManagement/WorkFlow/Leave.aspx";
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                // Starts from a known state, since an earlier run may have left admin out of
                // office or with rules.
                AdminInOfficeWithoutRules();
                try
                {
                    // a rule for another process only does not take the leave request
                    SaveRule(admin, "Include", "报销申请", account);
                    // Admin is out with a rule only for 报销申请, so a leave request must still go to
                    // admin.
                    Assert.Contains("已设为外出", admin.Submit(leave, admin.GetText(leave), new Dictionary<string, string> { { "_btnOK", "外出" } }));
                    Assert.Equal("admin", WaitsAt(Start(user, Site.Unique("委托"))));

                    SaveRule(admin, "Include", "请假申请", account);
                    Assert.Contains("请假申请", admin.GetText("/BPMSite/Common/TaskRule.aspx"));
                    // This page is taken while admin is out. It shows the delegate notice and is
                    // reused below to submit the get-back button.
                    string getBack = admin.GetText(leave);
                    Assert.Contains("您的新任务将交给" + account + "(" + account + ")处理", getBack);
                    int task = Start(user, Site.Unique("委托"));
                    // The delegate receives the step while admin stays its owner, and the task
                    // shows in the delegate's own list.
                    Assert.Equal(account, WaitsAt(task));
                    Assert.Equal("admin", Site.Query("select OwnerAccount from BPM_TaskStep where TaskID=@T and Finished=0", "@T", task.ToString()).Rows[0][0]);
                    Assert.Contains("Process.aspx?tid=" + task, user.GetText("/BPMSite/TaskList/Default.aspx"));

                    // a rule switched off keeps the task with the approver
                    Site.Query("update BPM_TaskRule set Enabled=0 where Account='admin'");
                    Assert.Equal("admin", WaitsAt(Start(user, Site.Unique("委托"))));
                    Site.Query("update BPM_TaskRule set Enabled=1 where Account='admin'");

                    // back in the office (销假): the next task is the approver's again
                    admin.Submit(leave, getBack, new Dictionary<string, string> { { "_btnGetBack", "销假" } });
                    // The out button being offered again shows admin is back. The following task
                    // goes to admin although the rule still exists.
                    Assert.Contains("_btnOK", admin.GetText(leave));
                    Assert.Equal("admin", WaitsAt(Start(user, Site.Unique("委托"))));
                }
                finally
                {
                    // Restores admin even when an assertion fails, so other tests find admin in
                    // office without rules.
                    AdminInOfficeWithoutRules();
                }
            }
        }

        [Fact]
        public void APeriodOutOfOfficeCountsOnlyWithinItsDates()
        {
            string account, leave = "/BPMSite/Common/Leave.aspx";
            using (Site user = User(out account))
            {
                // Both ends are formatted to the minute, the same form the page echoes as "from ->
                // to". Starting tomorrow means the period has not begun.
                string from = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm"), to = DateTime.Now.AddDays(3).ToString("yyyy-MM-dd HH:mm");
                Assert.Contains(from + " -> " + to, user.Submit(leave, user.GetText(leave),
                    new Dictionary<string, string> { { "_chkPeriod", "on" }, { "_txtFrom", from }, { "_txtTo", to }, { "_btnOK", "外出" } }));
                var row = Site.Query("select OutOfOfficeState,OutOfOfficeFrom from BPM_User where Account=@A", "@A", account).Rows[0];
                // The stored state for a period is 2.
                Assert.Equal("2", row[0].ToString());
                // not yet out: the main application's page offers the form again, with the period
                Assert.Contains(from, user.GetText("/OfficeManagement/WorkFlow/Leave.aspx"));
                // Moving the start into the past, with the end still ahead, makes the page offer
                // the get-back button. So that page checks the stored dates on each request.
                Site.Query("update BPM_User set OutOfOfficeFrom=dateadd(day,-1,getdate()) where Account=@A", "@A", account);
                Assert.Contains("_btnGetBack", user.GetText("/OfficeManagement/WorkFlow/Leave.aspx"));
            }
        }

        [Fact]
        public void TheActiveUsersPageListsASignedInUser()
        {
            string account;
            // The user session only needs to be signed in. Admin reads the list from a second
            // session.
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                string page = admin.GetText("/BPMSite/Admin/ActiveUsers.aspx");
                // The account is matched as whole text between > and <, so a longer name that
                // contains it does not count.
                Assert.Contains(">" + account + "<", page);
                Assert.Contains("活动用户", page);
            }
        }

        [Fact]
        public void TheOAStepAndSOAEndpointsAnswer()
        {
            string account;
            using (Site user = User(out account))
            {
                int task = Start(user, Site.Unique("OA"));
                // The open step of the new leave request gives a valid stepid for the endpoint.
                string step = Site.Query("select StepID from BPM_TaskStep where TaskID=@T and Finished=0", "@T", task.ToString()).Rows[0][0].ToString();
                Assert.Equal("插入成功！", user.GetText("/BPMSite/XMLService/InsertOAStep.aspx?stepid=" + step));
                // A missing stepid and a non-numeric one get two different error texts.
                Assert.Equal("参数错误", user.GetText("/BPMSite/XMLService/InsertOAStep.aspx"));
                Assert.Equal("参数错误或系统错误", user.GetText("/BPMSite/XMLService/InsertOAStep.aspx?stepid=x"));
                // The SOA service page reports a live connection in its XML.
                Assert.Contains("<Connected>true</Connected>", user.GetText("/BPMSite/soaservice/soaserv.aspx"));
            }
        }
    }
}
