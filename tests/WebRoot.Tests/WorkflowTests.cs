/*
 * Tests drive the workflow portal over HTTP through Site sessions and check each outcome twice: in
 * the page or service answer, and by querying the engine's tables directly. Two request shapes
 * recur: XForm or Param XML posted raw as text/xml to Post.aspx or DataProvider.aspx, and
 * name-value posts to CallFunc.aspx, whose answers begin with "success:" or "exception:". Most
 * tests create a fresh account with User, start a leave request with Start, and then act as that
 * account, as admin or as a third account, each in its own session. The task id and waiting step
 * id that Start returns are what the later approve, transfer, jump and reminder calls refer to, so
 * Start must come first.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Workflow portal: sign-in after the application's login, starting a request of the seeded leave process
    /// (two steps: the initiator, then admin), the approver's task list, approving and rejecting through CallFunc, drafts,
    /// attachments, histories, task state and flow chart, and the rules of who may process a step.</summary>
    public class WorkflowTests
    {
        /// <summary>Posts the leave form as its script does (XForm XML to /BPMSite/Post.aspx); returns the answer.</summary>
        static string PostForm(Site site, string method, string title, string pid = "", string draft = "", string upload = "", string comment = "请批准")
        {
            // The header picks the action through Method (Submit, SaveAsDraft, Approve), names an
            // existing step in PID, and carries the draft key and upload guid; an empty element
            // means none, so an empty PID with Submit starts a new task. Days and Reason are
            // fixed, so only the title tells one request from another.
            string xml = "<XForm><Header><Method>" + method + "</Method><PID>" + pid + "</PID><ProcessName>请假申请</ProcessName><DraftGuid>" + draft
                + "</DraftGuid><UploadFileGuid>" + upload + "</UploadFileGuid><Comment>" + comment + "</Comment></Header><FormData><Leave><Title>" + title
                + "</Title><Days>3</Days><Reason>回家</Reason></Leave></FormData></XForm>";
            // The answer is the engine's XML reply, for example one holding
            // <PostResult>GenerateStep</PostResult> when a new step was created.
            return Send(site, "/BPMSite/Post.aspx", xml);
        }

        static string Send(Site site, string path, string xml)
        {
            // The body goes out over the session's own client, so its sign-in goes with it;
            // .Result blocks until the whole answer is read, and the status code is not checked,
            // so callers assert on the text alone.
            return site.Client.PostAsync(Site.Url + path, new StringContent(xml, Encoding.UTF8, "text/xml")).Result.Content.ReadAsStringAsync().Result;
        }

        static string Call(Site site, params string[] nameValues)
        {
            // Names and values alternate, so the count must be even; an odd count makes
            // nameValues[i + 1] throw. A repeated name keeps its last value. For example,
            // Call(admin, "funcname", "taskopt_approve", "sid", "42") posts
            // funcname=taskopt_approve and sid=42.
            var form = new Dictionary<string, string>();
            for (int i = 0; i < nameValues.Length; i += 2)
                form[nameValues[i]] = nameValues[i + 1];
            return site.Post("/BPMSite/XMLService/CallFunc.aspx", form);
        }

        static Site User(out string account)
        {
            // The new account then signs in with the password "admin"; its name is handed back
            // through the out parameter so a test can look for it in answers, as the recede-back
            // test does.
            account = Site.Unique("wf");
            Site.NewUser(account, 1, false);
            Site site = new Site();
            site.Login(account, "admin");
            return site;
        }

        /// <summary>Starts a request as the user; returns its task id and the step that waits at admin.</summary>
        static int[] Start(Site site, string title, string upload = "")
        {
            // The query finds the task by its Description and joins only unfinished steps, so
            // right after the submit it yields the one step waiting at admin; Rows[0] relies on
            // the title being distinct from every other task's.
            Assert.Contains("<PostResult>GenerateStep</PostResult>", PostForm(site, "Submit", title, upload: upload));
            var row = Site.Query("select t.TaskID,s.StepID from BPM_Task t join BPM_TaskStep s on s.TaskID=t.TaskID and s.Finished=0 where t.Description=@D", "@D", title).Rows[0];
            // Index 0 is the task id and index 1 the waiting step id; every test reads ids in that
            // order.
            return new[] { Convert.ToInt32(row[0]), Convert.ToInt32(row[1]) };
        }

        [Fact]
        public void PortalSignInFollowsTheApplicationsLoginAndSignOutEndsIt()
        {
            using (Site site = new Site())
            {
                // Without a session the task list answers with a redirect; after Logout the same
                // request redirects again, which shows that the sign-out ended the session.
                Assert.Equal(HttpStatusCode.Redirect, site.Get("/BPMSite/TaskList/Default.aspx").StatusCode);
                site.Login("admin", "admin");
                Assert.Contains("全部任务", site.GetText("/BPMSite/TaskList/Default.aspx"));
                var logout = site.Get("/BPMSite/Common/Logout.aspx");
                Assert.EndsWith("/BPMSite/Home/Login.aspx", logout.Headers.Location.ToString());
                Assert.Equal(HttpStatusCode.Redirect, site.Get("/BPMSite/TaskList/Default.aspx").StatusCode);
            }
            using (Site site = new Site())
            {
                // Both submits reuse the page from this one GET: the wrong password leaves the
                // login page with its error text, and the right one signs in, after which the task
                // list opens.
                string page = site.GetText("/BPMSite/Home/Login.aspx");
                Assert.Contains("帐号或密码不对", site.Submit("/BPMSite/Home/Login.aspx", page,
                    new Dictionary<string, string> { { "Login1$_txtAccount", "admin" }, { "Login1$_txtPassword", "wrong" }, { "Login1$_btnLogin", "登录" } }));
                site.Submit("/BPMSite/Home/Login.aspx", page,
                    new Dictionary<string, string> { { "Login1$_txtAccount", "admin" }, { "Login1$_txtPassword", "admin" }, { "Login1$_btnLogin", "登录" } });
                Assert.Contains("全部任务", site.GetText("/BPMSite/TaskList/Default.aspx"));
                Assert.EndsWith("/BPMSite/Home/Login.aspx", site.Get("/BPMSite/Common/Logout.aspx").Headers.Location.ToString());
            }
            using (Site site = new Site())
                Assert.Contains("不合法的登录账号", site.GetText("/BPMSite/Forms/Read.aspx?tid=1&session=0123456789ABCDEF"));
        }

        [Fact]
        public void ARequestGoesToTheApproverAndApprovingFinishesItInBothHistories()
        {
            string account, title = Site.Unique("年假");
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                // The application's request page links into the portal's Post form by process
                // name, and that form holds the Title field the leave form posts.
                Assert.Contains("Forms/Post.aspx?pn=", user.GetText("/OfficeManagement/WorkFlow/PostRequest.aspx"));
                Assert.Contains("id=\"Title\"", user.GetText("/BPMSite/Forms/Post.aspx?pn=" + Uri.EscapeDataString("请假申请")));
                int[] ids = Start(user, title);
                admin.Login("admin", "admin");
                Assert.Contains(title, admin.GetText("/OfficeManagement/WorkFlow/TaskList.aspx"));
                // the desk widget shows the approver's seven oldest tasks
                Site.Query("update BPM_Task set CreateDate='2000-01-01' where TaskID=@T", "@T", ids[0].ToString());
                // The desk widget lists only the seven oldest tasks, so the CreateDate set far
                // back just above is what puts this task among them.
                Assert.Contains(title, admin.GetText("/OfficeManagement/Main/BPMTask.aspx"));
                Assert.Contains("id=\"Title\"", admin.GetText("/OfficeManagement/Forms/Process.aspx?tid=" + ids[0] + "&pid=" + ids[1]));
                // GotoNextTask redirects admin, who has a waiting step, to its process form, while
                // the initiator, who has none, gets the message instead.
                Assert.Contains("/Forms/Process.aspx?tid=", admin.Get("/BPMSite/WorkFlow/GotoNextTask.aspx").Headers.Location.ToString());
                Assert.Contains("所有待办流程都已处理", user.GetText("/BPMSite/WorkFlow/GotoNextTask.aspx"));
                // GetFormProcessData by step id returns the submitted form data, so the approver
                // sees the initiator's title.
                Assert.Contains("<Title>" + title + "</Title>", Send(admin, "/BPMSite/DataProvider.aspx", "<Param><Method>GetFormProcessData</Method><PID>" + ids[1] + "</PID></Param>"));
                // The permission check only answers; the approval itself is done by the next call,
                // which needs only the step id.
                Assert.StartsWith("success:", Call(admin, "funcname", "taskopt_permcheck", "tid", ids[0].ToString(), "pid", ids[1].ToString(), "perm", "Approve"));
                Assert.Equal("success:", Call(admin, "funcname", "taskopt_approve", "sid", ids[1].ToString()));
                Assert.DoesNotContain(title, admin.GetText("/BPMSite/TaskList/Default.aspx"));
                // Both the initiator's own history and admin's history show the title followed
                // later by 已通过; (?s) lets .*? run across lines.
                foreach (string page in new[] { user.GetText("/OfficeManagement/WorkFlow/My.aspx"), admin.GetText("/BPMSite/History/Default.aspx") })
                    Assert.Matches("(?s)" + title + ".*?已通过", page);
            }
        }

        [Fact]
        public void TheApproversCommentIsKeptWithTheStepAndShownInTheTaskState()
        {
            string account, title = Site.Unique("意见");
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                int[] ids = Start(user, title);
                admin.Login("admin", "admin");
                // the leave form's 同意 and 拒绝 post the 意见 typed on it
                Assert.Contains("post(reject ? 'Reject' : 'Approve')", admin.GetText("/BPMSite/Forms/Leave.aspx?tid=" + ids[0] + "&pid=" + ids[1]));
                // Posting Approve with the step id in PID carries the comment, and the answer says
                // the task finished approved because admin's step is the last node.
                Assert.Contains("TaskFinishedApproved", PostForm(admin, "Approve", title, ids[1].ToString(), comment: "同意，注意安全"));
                // The comment is stored in the Comments column of that very step, which is where
                // the task state page reads it from.
                Assert.Equal("同意，注意安全", Site.Query("select Comments from BPM_TaskStep where StepID=@S", "@S", ids[1].ToString()).Rows[0][0]);
                Assert.Contains("同意，注意安全", admin.GetText("/BPMSite/Common/TaskState.aspx?tid=" + ids[0]));
            }
        }

        [Fact]
        public void TheStepsMailedLinkApprovesItOnce()
        {
            string account, title = Site.Unique("链接");
            using (Site user = User(out account))
            using (Site anonymous = new Site())
            {
                int[] ids = Start(user, title);
                // The step's ItemGuid is the key of the mailed link; the anonymous session has no
                // sign-in, yet the first click approves the step and names the task by its serial
                // number.
                string item = Site.Query("select ItemGuid from BPM_TaskStep where StepID=@S", "@S", ids[1].ToString()).Rows[0][0].ToString();
                Assert.StartsWith("任务" + Site.Query("select SerialNum from BPM_Task where TaskID=@T", "@T", ids[0].ToString()).Rows[0][0] + "已审批通过",
                    anonymous.GetText("/BPMSite/XMLService/ClickToProcess.aspx?ItemGuid=" + item));
                // A second click on the same link finds the step already handled and answers with
                // that message.
                Assert.StartsWith("该步骤已经处理或不存在", anonymous.GetText("/BPMSite/XMLService/ClickToProcess.aspx?ItemGuid=" + item));
                // The step is recorded as handled by admin, its recipient, although the click came
                // without a session.
                Assert.Equal("admin", Site.Query("select HandlerAccount from BPM_TaskStep where StepID=@S", "@S", ids[1].ToString()).Rows[0][0]);
            }
        }

        [Fact]
        public void RejectingEndsTheRequest()
        {
            string account, title = Site.Unique("事假");
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                int[] ids = Start(user, title);
                admin.Login("admin", "admin");
                // Rejecting takes the task id, not the step id, and ends the whole task: its State
                // becomes Rejected, the history search by the title shows 已拒绝, and admin's list
                // drops it.
                Assert.Equal("success:", Call(admin, "funcname", "taskopt_reject", "tid", ids[0].ToString()));
                Assert.Equal("Rejected", Site.Query("select State from BPM_Task where TaskID=@T", "@T", ids[0].ToString()).Rows[0][0]);
                Assert.Matches("(?s)" + title + ".*?已拒绝", user.GetText("/BPMSite/History/All.aspx?sm=s&kw=" + Uri.EscapeDataString(title)));
                Assert.DoesNotContain(title, admin.GetText("/OfficeManagement/WorkFlow/TaskList.aspx"));
            }
        }

        [Fact]
        public void TheFormsDataServiceReadsTheApplicationsTablesAndRefusesOtherSources()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The Default source reads System_Department ordered by DepartmentID and filtered
                // to 1; the rows come back under an element marked IsRepeatableTable.
                string data = Send(site, "/BPMSite/DataProvider.aspx", "<Param><Method>GetSettingData</Method><DataSource>Default</DataSource><TableName>System_Department</TableName>"
                    + "<OrderBy>DepartmentID</OrderBy><Filters><Filter name=\"DepartmentID\">1</Filter></Filters></Param>");
                Assert.Matches("(?s)<System_Department IsRepeatableTable=\"true\">.*<DepartmentID>1</DepartmentID>", data);
                // Naming the OA source instead of Default is answered with an exception result,
                // not with data.
                Assert.Contains("<Result Type=\"exception\">", Send(site, "/BPMSite/DataProvider.aspx",
                    "<Param><Method>GetSettingData</Method><DataSource>OA</DataSource><TableName>System_Department</TableName><OrderBy></OrderBy></Param>"));
            }
        }

        [Fact]
        public void ADraftIsSavedReopenedAndGoneOnceSubmitted()
        {
            string account, title = Site.Unique("草稿");
            using (Site user = User(out account))
            {
                // SaveAsDraft answers with the new draft's id in <Key>; Groups[1] is that id, or
                // an empty string if no key came back.
                string draft = Regex.Match(PostForm(user, "SaveAsDraft", title), "<Key>(.*?)</Key>").Groups[1].Value;
                Assert.Contains("did=" + draft, user.GetText("/OfficeManagement/WorkFlow/Draft.aspx"));
                Assert.Contains("<Title>" + title + "</Title>", Send(user, "/BPMSite/DataProvider.aspx", "<Param><Method>GetDraftData</Method><DraftID>" + draft + "</DraftID></Param>"));
                // Submitting with the DraftGuid turns the draft into a request, after which the
                // draft list no longer shows it.
                Assert.Contains("<PostResult>GenerateStep</PostResult>", PostForm(user, "Submit", title, draft: draft));
                Assert.DoesNotContain(draft, user.GetText("/BPMSite/TaskList/Draft.aspx"));
                // A second draft is made only to be deleted through CallFunc; the query afterwards
                // proves its BPM_Draft row is gone.
                string other = Regex.Match(PostForm(user, "SaveAsDraft", title + "2"), "<Key>(.*?)</Key>").Groups[1].Value;
                Assert.Equal("success:", Call(user, "funcname", "draftopt_delete", "did", other));
                Assert.Equal(0, Site.Query("select * from BPM_Draft where DraftID=@D", "@D", other).Rows.Count);
            }
        }

        [Fact]
        public void AnAttachmentGoesWithTheRequest()
        {
            string account, title = Site.Unique("附件");
            using (Site user = User(out account))
            {
                // The guid ties the file to the request: the file is sent first under it as block
                // 0, and Start passes the same guid in UploadFileGuid.
                string upload = Guid.NewGuid().ToString();
                var answer = user.Client.PostAsync(Site.Url + "/FileUpload/ReceiveFile.aspx?guid=" + upload + "&filename=note.txt&storepath=&blockindex=0",
                    new ByteArrayContent(Encoding.UTF8.GetBytes("病历"))).Result.Content.ReadAsStringAsync().Result;
                Assert.Equal("Success", answer);
                int[] ids = Start(user, title, upload);
                // Once submitted, the attachment is listed under the task id and downloads by that
                // id with the bytes that were sent.
                Assert.Contains("<FileName>note.txt</FileName>", Send(user, "/BPMSite/DataProvider.aspx",
                    "<Param><Method>GetAttachments</Method><TaskID>" + ids[0] + "</TaskID><DraftID></DraftID><StorePath></StorePath></Param>"));
                Assert.Equal("病历", user.GetText("/FileUpload/DownloadFile.aspx?md=task&tid=" + ids[0] + "&file=note.txt&storepath="));
            }
        }

        [Fact]
        public void AnOfficeDocumentIsNamedSavedOpenedAndDeleted()
        {
            using (Site site = new Site())
            {
                // Without a sign-in, SaveDoc redirects to the timeout page instead of saving.
                var anonymous = new MultipartFormDataContent { { new StringContent("x.doc"), "filename" }, { new ByteArrayContent(new byte[1]), "EDITFILE", "x.doc" } };
                Assert.EndsWith("/timeout.aspx", site.Client.PostAsync(Site.Url + "/FileUpload/SaveDoc.aspx", anonymous).Result.Headers.Location.ToString());
                site.Login("admin", "admin");
                // The create action answers with a path made of the current year and year-month
                // folders, the title and digits, ending in .doc; the regex builds those folders
                // from DateTime.Now in the same "yyyy/yyyyMM" form.
                string file = site.GetText("/FileUpload/AjaxGetDocInfo.aspx?act=create&title=" + Uri.EscapeDataString("请示"));
                Assert.Matches("^" + DateTime.Now.ToString("yyyy/yyyyMM") + "/请示\\d+\\.doc$", file);
                var body = new MultipartFormDataContent();
                body.Add(new StringContent(file), "filename");
                body.Add(new StringContent("请示"), "filetitle");
                body.Add(new StringContent("1"), "savetype");
                body.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("正文")), "EDITFILE", "a.doc");
                // Saving under that path answers with "Files:" followed by the same path.
                Assert.Contains("Files:" + file, site.Client.PostAsync(Site.Url + "/FileUpload/SaveDoc.aspx", body).Result.Content.ReadAsStringAsync().Result);
                // GenDoc links to the saved file relative to its own folder; the href without its
                // leading "../" is fetched from the site root and must hold the saved text.
                string link = Regex.Match(site.GetText("/FileUpload/GenDoc.aspx?title=x&file=" + Uri.EscapeDataString(file)), "<a id=\"doc\" href=\"\\.\\./([^\"]*)\"").Groups[1].Value;
                Assert.Equal("正文", site.GetText("/" + link));
                // After the delete action, ViewDoc for the same path no longer offers the document
                // link.
                site.GetText("/FileUpload/AjaxGetDocInfo.aspx?act=del&file=" + Uri.EscapeDataString(file));
                Assert.DoesNotContain("id=\"doc\"", site.GetText("/FileUpload/ViewDoc.aspx?title=x&file=" + Uri.EscapeDataString(file)));
            }
        }

        [Fact]
        public void TaskStateAndFlowChartShowTheSteps()
        {
            string account, title = Site.Unique("状态");
            using (Site user = User(out account))
            {
                int[] ids = Start(user, title);
                // The state page of a running task shows 处理中, the initiator's row with the action
                // 提交 and PostForm's default comment 请批准, and a row for the waiting step: its id,
                // node 审批 and recipient admin.
                string state = user.GetText("/BPMSite/Common/TaskState.aspx?tid=" + ids[0]);
                Assert.Contains("处理中", state);
                Assert.Matches("(?s)申请.*?提交.*?请批准", state);
                Assert.Matches("<td[^>]*>" + ids[1] + "</td>\\s*<td[^>]*>审批</td>\\s*<td[^>]*>admin\\(", state);
                // The flow chart draws the start node's image and names the approval node.
                string chart = user.GetText("/BPMSite/Common/FlowChart.aspx?tid=" + ids[0]);
                Assert.Contains("Node_StartNode.png", chart);
                Assert.Contains("审批", chart);
            }
        }

        [Fact]
        public void PickersChooseAMemberToTakeOverAStepAndAStepToSendItBackTo()
        {
            // The second account exists before any session starts, so it appears in the member
            // picker and can receive the transfer.
            string account, other = Site.Unique("wf"), title = Site.Unique("移交");
            Site.NewUser(other, 1, false);
            using (Site user = User(out account))
            using (Site admin = new Site())
            using (Site taker = new Site())
            {
                int[] ids = Start(user, title);
                admin.Login("admin", "admin");
                Assert.Contains("ListOUMember.aspx?oupath=1", admin.GetText("/BPMSite/FormSupport/SelUser.aspx?idx=0"));
                Assert.Contains("ListOUMember.aspx?en=n&amp;rt=&amp;oupath=1", admin.GetText("/BPMSite/Common/SelMember.aspx?idx=0"));
                Assert.Contains("<option value=\"" + other + "\">", admin.GetText("/BPMSite/Common/ListOUMember.aspx?oupath=1"));
                string tree = admin.GetText("/BPMSite/FormSupport/SelProcessOrStep.aspx");
                Assert.Contains("行政办公", tree);
                // a folder opens on its callback to the processes in it
                var callback = Site.Form(tree);
                // These are the ASP.NET client callback fields; posting the page's own form with
                // them asks the tree to expand the folder named in the parameter, whose answer
                // lists the processes inside it.
                callback["__CALLBACKID"] = "_treeView";
                callback["__CALLBACKPARAM"] = "1|行政办公|../Images/com_flowfolder.gif||";
                Assert.Contains("请假申请", admin.Post("/BPMSite/FormSupport/SelProcessOrStep.aspx", callback));
                // The transfer moves the waiting step to the other account and answers with that
                // account after "success:".
                Assert.Equal("success:" + other, Call(admin, "funcname", "taskopt_transfer", "sid", ids[1].ToString(), "to", other));
                taker.Login(other, "admin");
                Assert.Contains(title, taker.GetText("/BPMSite/TaskList/Default.aspx"));
                // The step to send back to is the task's smallest StepID, which is the initiator's
                // 申请 step; the picker must offer it as a checkbox.
                string steps = taker.GetText("/BPMSite/Common/RecedeBackSelStep.aspx?pid=" + ids[1]);
                int first = Convert.ToInt32(Site.Query("select min(StepID) from BPM_TaskStep where TaskID=@T", "@T", ids[0].ToString()).Rows[0][0]);
                Assert.Contains("<input id=\"" + first + "\" type=\"checkbox\"", steps);
                // Sending back answers with the target node and its account, so the task returns
                // to the initiator's list and leaves the taker's.
                Assert.Equal("success:申请:" + account, Call(taker, "funcname", "taskopt_recedeback", "fpid", ids[1].ToString(), "tpid", first.ToString()));
                Assert.Contains(title, user.GetText("/BPMSite/TaskList/Default.aspx"));
                Assert.DoesNotContain(title, taker.GetText("/BPMSite/TaskList/Default.aspx"));
            }
        }

        [Fact]
        public void JumpingSendsTheTaskToTheChosenNodeOnlyForItsHandler()
        {
            string account, title = Site.Unique("跳转");
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                int[] ids = Start(user, title);
                // The jump URL names the task, the steps to jump from (fids) and the target node
                // names (tsns); the same URL is tried first by the initiator and then by admin.
                string jump = "/BPMSite/TaskList/JumpToSub.aspx?tid=" + ids[0] + "&fids=" + ids[1] + "&tsns=" + Uri.EscapeDataString("申请");
                // The initiator does not handle the waiting step, so the jump fails; admin, its
                // handler, succeeds and the task reaches the initiator again.
                Assert.Contains("跳转失败", user.GetText(jump));
                admin.Login("admin", "admin");
                // The jump page opens with the current step's row already checked.
                Assert.Contains("type=\"checkbox\" onclick=\"checkrow(this);\" checked", admin.GetText("/BPMSite/TaskList/Jump.aspx?tid=" + ids[0] + "&sid=" + ids[1]));
                Assert.Contains("跳转成功", admin.GetText(jump));
                Assert.Contains(title, user.GetText("/BPMSite/TaskList/Default.aspx"));
            }
        }

        [Fact]
        public void OnlyTheAccountAStepWaitsAtMayProcessItAndTheStepMovesOn()
        {
            string account, title = Site.Unique("规则");
            using (Site user = User(out account))
            using (Site admin = new Site())
            {
                int[] ids = Start(user, title);
                // Right after the submit the task has two steps: the initiator's, finished with
                // the action 提交, and one waiting at admin.
                var steps = Site.Query("select NodeName,RecipientAccount,Finished,SelAction from BPM_TaskStep where TaskID=@T order by StepID", "@T", ids[0].ToString());
                Assert.Equal(2, steps.Rows.Count);
                Assert.Equal("提交", steps.Rows[0]["SelAction"]);
                Assert.Equal("admin", steps.Rows[1]["RecipientAccount"]);
                // the initiator may not approve the approver's step, nor reject it
                Assert.StartsWith("exception:", Call(user, "funcname", "taskopt_approve", "sid", ids[1].ToString()));
                Assert.StartsWith("exception:", Call(user, "funcname", "taskopt_permcheck", "tid", ids[0].ToString(), "pid", ids[1].ToString(), "perm", "Approve"));
                Assert.StartsWith("exception:", Call(user, "funcname", "taskopt_reject", "tid", ids[0].ToString()));
                // The initiator's Submit aimed at admin's step is refused as well.
                Assert.Contains("Type=\"exception\"", PostForm(user, "Submit", title, pid: ids[1].ToString()));
                admin.Login("admin", "admin");
                // only the initiator may abort; resuming puts the step back at admin
                Assert.StartsWith("exception:", Call(admin, "funcname", "taskopt_abort", "tid", ids[0].ToString()));
                Assert.Equal("success:", Call(user, "funcname", "taskopt_abort", "tid", ids[0].ToString()));
                Assert.Equal("success:", Call(user, "funcname", "taskopt_continue", "tid", ids[0].ToString()));
                // The step waiting at admin after resuming is looked up again by its state rather
                // than reusing ids[1].
                int step = Convert.ToInt32(Site.Query("select StepID from BPM_TaskStep where TaskID=@T and Finished=0 and RecipientAccount='admin'", "@T", ids[0].ToString()).Rows[0][0]);
                // approving through the form finishes the last node: the request is approved and nothing waits
                Assert.Contains("<PostResult>TaskFinishedApproved</PostResult>", PostForm(admin, "Submit", title, pid: step.ToString()));
                // Approving that step a second time fails because it is already finished.
                Assert.StartsWith("exception:", Call(admin, "funcname", "taskopt_approve", "sid", step.ToString()));
                Assert.Equal("Approved", Site.Query("select State from BPM_Task where TaskID=@T", "@T", ids[0].ToString()).Rows[0][0]);
                Assert.Equal(0, Site.Query("select * from BPM_TaskStep where TaskID=@T and Finished=0", "@T", ids[0].ToString()).Rows.Count);
            }
        }

        [Fact]
        public void ThePostAndTheDailyRunRemindTheApproverOfWaitingTasks()
        {
            string account, title = Site.Unique("提醒");
            using (Site user = User(out account))
            {
                int[] ids = Start(user, title);
                // the post reminded the approver already; the daily run makes up a missing reminder
                Assert.Equal(1, Site.Query("select * from System_TimeMessage where WorkID=@T and TypeID=10105001", "@T", ids[0].ToString()).Rows.Count);
                // All of the task's messages are deleted so that the stored procedure's run alone
                // must produce the reminder counted next.
                Site.Query("delete from System_TimeMessage where WorkID=@T", "@T", ids[0].ToString());
                Site.Query("exec System_RunTime_ForBPM");
                // The run must leave exactly one unfinished message, sent to admin, whose Location
                // is the process form path, without a leading slash, for the task and its waiting
                // step.
                var wake = Site.Query("select u.Account,m.Location from System_TimeMessage m join System_Users u on u.UserID=m.ToUserID where m.WorkID=@T and m.IsFinish=0", "@T", ids[0].ToString());
                Assert.Equal(1, wake.Rows.Count);
                Assert.Equal("admin", wake.Rows[0]["Account"]);
                Assert.Equal("BPMSite/Forms/Process.aspx?tid=" + ids[0] + "&pid=" + ids[1], wake.Rows[0]["Location"]);
            }
        }
    }
}
