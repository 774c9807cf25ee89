/*
 * Tests for HR changes — contracts, social insurance, transfers, regularisation, resignation and
 * rehiring, and the blacklist. Each test works through an admin session from Admin() on an
 * employee made fresh by Employee(status). Form pages are driven with Submit, given newly fetched
 * markup of the page and the fields to post. Ajax saves send one string of name∝value pairs, each
 * ending in §. Results are read straight from the tables with Site.Query. Counters on the home
 * overview are read with DeskCount before and after an action, and only the difference is
 * asserted, so other rows in the shared database do not change the outcome.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Contracts, social insurance, staff changes and the blacklist through their pages.</summary>
    public class HrChangeTests
    {
        /// <summary>
        /// Prefix of the HumanInfo form pages posted to with Submit.
        /// </summary>
        const string P = "/OfficeManagement/HumanResource/HumanInfo/";
        /// <summary>
        /// Namespace of the HumanInfo page classes whose Ajax methods are called.
        /// </summary>
        const string NS = "WebRoot.OfficeManagement.HumanResource.HumanInfo.";

        static Site Admin()
        {
            // Connect is called before the session is built, so the Site.Query calls later in each
            // test have a database to run against.
            Site.Connect();
            var s = new Site();
            s.Login("admin", "admin");
            return s;
        }

        /// <summary>The desk overview's count for the title.</summary>
        static int DeskCount(Site s, string title)
        {
            // Matches the title, a full-width parenthesis and the digits inside the following
            // link. For example, 合同到期（<a href=…>3</a> yields 3.
            var m = System.Text.RegularExpressions.Regex.Match(s.GetText("/OfficeManagement/HomePageOverview.aspx"), title + "（<a[^>]*>(\\d+)</a>");
            // The title is the failure message, so a counter missing from the overview fails with
            // its name.
            Assert.True(m.Success, title);
            return int.Parse(m.Groups[1].Value);
        }

        /// <summary>An employee in the seeded department with the given status, hired two years ago.</summary>
        static string Employee(int status)
        {
            long id = Site.NewUser(Site.Unique("hr"), 2200, false);
            // The hire date is 730 days back. PostTitle gets a unique value because the blacklist
            // compares it as the ID-card number, so only this employee can match it.
            Site.Query("update System_Users set IsDifficulty=@S, WorkDate=getdate()-730, Post=4, Business=2, SalaryLevel=1, PostTitle=@T where UserID=@U",
                "@S", status.ToString(), "@T", Site.Unique("ID"), "@U", id.ToString());
            return id.ToString();
        }

        [Fact]
        public void ContractIsAddedRenewedWithTheNextNumberAndFoundInTheExpirySearch()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                int due = DeskCount(s, "合同到期");
                string path = P + "ContractAdd.aspx?UserID=" + u;
                // The first contract is signed and begins 400 days ago and ended 40 days ago. The
                // renewals below begin 39 days ago, the day after it ends.
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "signDate", DateTime.Today.AddDays(-400).ToString("yyyy-MM-dd") },
                    { "beginDate", DateTime.Today.AddDays(-400).ToString("yyyy-MM-dd") }, { "endDate", DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                Assert.Equal("1", Site.Query("select Number from HR_Contract where UserID=@U", "@U", u).Rows[0][0].ToString());
                // renewal: numbering goes on from the last contract; a signing date before the last one is refused
                string html = s.GetText(path);
                s.Submit(path, html, new Dictionary<string, string> { { "signDate", DateTime.Today.AddDays(-500).ToString("yyyy-MM-dd") },
                    { "beginDate", DateTime.Today.AddDays(-39).ToString("yyyy-MM-dd") }, { "endDate", DateTime.Today.AddDays(10).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                // Still one row: the renewal signed 500 days ago predates the first contract's
                // signing and was refused.
                Assert.Equal(1, Site.Query("select * from HR_Contract where UserID=@U", "@U", u).Rows.Count);
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "signDate", DateTime.Today.ToString("yyyy-MM-dd") },
                    { "beginDate", DateTime.Today.AddDays(-39).ToString("yyyy-MM-dd") }, { "endDate", DateTime.Today.AddDays(10).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                // The accepted renewal, signed today, takes Number 2 after the first contract's 1.
                Assert.Equal("2", Site.Query("select max(Number) from HR_Contract where UserID=@U", "@U", u).Rows[0][0].ToString());
                string name = Site.Query("select UserName from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString();
                Assert.Contains(name, s.GetText(P + "ContractSearchList.aspx?action=Wake"));
                // 打印 with no layout chosen comes back to the page
                string search = P + "ContractSearchList.aspx?action=Wake";
                Assert.Contains("报表版式", s.Submit(search, s.GetText(search), new Dictionary<string, string> { { "__EVENTTARGET", "printButton" } }));
                // Before this test the employee had no contract. After it, the employee adds
                // exactly one to the 合同到期 counter, taken at the start.
                Assert.Equal(due + 1, DeskCount(s, "合同到期"));
            }
        }

        [Fact]
        public void ContractDatesMustRunForwardAndAnOpenEndedContractAdmitsNoOther()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                // IsContract=1 is set before the counter is read, and only after that is the
                // unsigned count taken.
                Site.Query("update System_Users set IsContract=1 where UserID=@U", "@U", u);
                int unsigned = DeskCount(s, "合同未签");
                string path = P + "ContractAdd.aspx?UserID=" + u;
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "signDate", DateTime.Today.ToString("yyyy-MM-dd") },
                    { "beginDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "endDate", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                Assert.Equal(0, Site.Query("select * from HR_Contract where UserID=@U", "@U", u).Rows.Count);
                Assert.Equal(unsigned, DeskCount(s, "合同未签"));
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "signDate", DateTime.Today.ToString("yyyy-MM-dd") },
                    { "beginDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "endDate", "9999-12-31" }, { "btnSave", "btnSave" } });
                Assert.Equal(1, Site.Query("select * from HR_Contract where UserID=@U", "@U", u).Rows.Count);
                // Once signed, the employee leaves the 合同未签 count, one fewer than before.
                Assert.Equal(unsigned - 1, DeskCount(s, "合同未签"));
                Assert.Contains("无固定期限合同", s.GetText(path));
            }
        }

        [Fact]
        public void InsuranceIsEnrolledOnceAndWithdrawnAgainstTheEnrolment()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                // AssuranceInfo='1' is set on the employee before the insurance form is posted.
                Site.Query("update System_Users set AssuranceInfo='1' where UserID=@U", "@U", u);
                string path = P + "InsuranceAdd.aspx?userid=" + u + "&isAdd=1";
                var enrol = new Dictionary<string, string> { { "insuranceType", "1" }, { "issuranceInfo", "1" }, { "endDate", DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } };
                s.Submit(path, s.GetText(path), enrol);
                // The same enrolment is posted twice, and the second one adds no row.
                s.Submit(path, s.GetText(path), enrol);
                Assert.Equal(1, Site.Query("select * from HR_Insurance where UserID=@U", "@U", u).Rows.Count);
                // issuranceInfo 2 with today's end date saves a withdrawal against the existing
                // enrolment.
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "insuranceType", "1" }, { "issuranceInfo", "2" }, { "endDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                var rows = Site.Query("select ID, InsuranceInfo, LinkID from HR_Insurance where UserID=@U order by ID", "@U", u).Rows;
                Assert.Equal(2, rows.Count);
                // Ordered by ID, rows[0] is the enrolment and rows[1] the withdrawal; the
                // enrolment's LinkID holds the withdrawal's ID.
                Assert.Equal(rows[1]["ID"].ToString(), rows[0]["LinkID"].ToString());
            }
        }

        [Fact]
        public void TransferMovesTheEmployeeAndOnlyTheLastChangeIsUndone()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                string path = P + "DeptChangeAdd.aspx?userid=" + u;
                // The same dictionary is reused for the transfer back, with only the target
                // department changed.
                var transfer = new Dictionary<string, string> { { "hidNewDepartmentID", "2201" }, { "ForceDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } };
                s.Submit(path, s.GetText(path), transfer);
                // The first transfer moves the employee from 2200 to 2201 and is reflected at once
                // in System_Users.
                Assert.Equal("2201", Site.Query("select DepartmentID from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
                // a second transfer back: the history lists both, and only the newest carries the undo link
                transfer["hidNewDepartmentID"] = "2200";
                s.Submit(path, s.GetText(path), transfer);
                var rows = Site.Query("select ID from HR_ChangeDetail where UserID=@U and TypeID=3 order by ID", "@U", u).Rows;
                Assert.Equal(2, rows.Count);
                // The grid reply is percent-escaped and decoded with Uri.UnescapeDataString.
                // Condition here is the bare user ID.
                string grid = Uri.UnescapeDataString(s.Ajax(NS + "DeptChangeList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = u }).ToString());
                Assert.DoesNotContain("doDel(" + rows[0]["ID"] + ")", grid);
                Assert.Contains("doDel(" + rows[1]["ID"] + ")", grid);
                // Deleting the newest change returns "100". The employee goes back to 2201, the
                // department before that change, and one TypeID 3 row remains.
                Assert.Equal("100", s.Ajax(NS + "DeptChangeList", "Del", new { ID = long.Parse(rows[1]["ID"].ToString()) }).ToString());
                Assert.Equal("2201", Site.Query("select DepartmentID from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
                Assert.Equal(1, Site.Query("select * from HR_ChangeDetail where UserID=@U and TypeID=3", "@U", u).Rows.Count);
                // The undo also writes an operation-log row keyed by the employee's ID.
                Assert.NotEqual(0, Site.Query("select * from System_OperationLog where MenuID='1040051056' and KeyValue=@U", "@U", u).Rows.Count);
            }
        }

        [Fact]
        public void RegularisingAProbationerMakesHimRegularWithAChangeRecord()
        {
            using (var s = Admin())
            {
                // The employee is created with status 1, and BeginWorkDate three days ahead puts
                // him in the 试用期到期 count read next.
                string u = Employee(1);
                Site.Query("update System_Users set BeginWorkDate=getdate()+3 where UserID=@U", "@U", u);
                int due = DeskCount(s, "试用期到期");
                string path = P + "Transport.aspx?userid=" + u;
                // Regularising with today as beginWorkDate takes him out of that count, sets
                // IsDifficulty to 2 and writes one TypeID 2 change row.
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "beginWorkDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                Assert.Equal(due - 1, DeskCount(s, "试用期到期"));
                Assert.Equal("2", Site.Query("select IsDifficulty from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
                Assert.Equal(1, Site.Query("select * from HR_ChangeDetail where UserID=@U and TypeID=2", "@U", u).Rows.Count);
                string name = Site.Query("select UserName from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString();
                // The like pattern matches any message to user 1 that begins with his name
                // followed by " 试用期到期".
                Assert.NotEqual(0, Site.Query("select * from System_TimeMessage where ToUserID=1 and TypeID=10400510 and Content like @C", "@C", name + " 试用期到期%").Rows.Count);
            }
        }

        [Fact]
        public void ResignationIsAppliedForProcessedAndTheFormerEmployeeRehired()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                // The resignation form's fields as one save string of name∝value§ pairs, reused by
                // both the application and the processing below.
                string save = "UserID∝" + u + "§ID∝0§FireType∝1§FireTypeName∝正常离职§DimissionReasonID∝1§DimissionReason∝§WorkEndDate∝" + DateTime.Today.ToString("yyyy-MM-dd")
                    + "§SalaryEndDate∝§Remark∝§IssuranceInfo∝0§IssuranceInfoName∝§InsuranceEndDate∝§IsSalary∝0§SalaryMoney∝§IsBlackList∝0§cancleCN∝0§";
                int applied = DeskCount(s, "离职申请");
                // FireApp.Save only files the application: it raises 离职申请 by one and sets
                // FlowStatus to 61.
                s.Ajax(NS + "FireApp", "Save", new { SaveString = save });
                Assert.Equal(applied + 1, DeskCount(s, "离职申请"));
                Assert.Equal("61", Site.Query("select FlowStatus from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
                // FireAdd.Save with the same string completes the resignation: IsDifficulty 3,
                // UserStatus 2 and one TypeID 4 change row.
                s.Ajax(NS + "FireAdd", "Save", new { SaveString = save });
                var user = Site.Query("select IsDifficulty, UserStatus, FlowStatus from System_Users where UserID=@U", "@U", u).Rows[0];
                Assert.Equal("3", user["IsDifficulty"].ToString());
                Assert.Equal("2", user["UserStatus"].ToString());
                Assert.Equal(1, Site.Query("select * from HR_ChangeDetail where UserID=@U and TypeID=4", "@U", u).Rows.Count);
                string path = P + "UserReback.aspx?userid=" + u;
                // Rehiring with isDifficulty 1 sets both IsDifficulty and UserStatus back to 1 and
                // adds one TypeID 5 change row.
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "rebackDate", DateTime.Today.ToString("yyyy-MM-dd") },
                    { "WorkDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "beginWorkDate", "" }, { "isDifficulty", "1" }, { "btnSave", "btnSave" } });
                user = Site.Query("select IsDifficulty, UserStatus from System_Users where UserID=@U", "@U", u).Rows[0];
                Assert.Equal("1", user["IsDifficulty"].ToString());
                Assert.Equal("1", user["UserStatus"].ToString());
                Assert.Equal(1, Site.Query("select * from HR_ChangeDetail where UserID=@U and TypeID=5", "@U", u).Rows.Count);

                // 没有变动记录的离职人员也能复职
                u = Employee(3);
                // UserStatus is set straight in the table, so this employee has no resignation
                // change row at all.
                Site.Query("update System_Users set UserStatus=2 where UserID=@U", "@U", u);
                path = P + "UserReback.aspx?userid=" + u;
                Assert.Contains("处理成功", s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "rebackDate", DateTime.Today.ToString("yyyy-MM-dd") },
                    { "WorkDate", DateTime.Today.ToString("yyyy-MM-dd") }, { "beginWorkDate", "" }, { "isDifficulty", "1" }, { "btnSave", "btnSave" } }));
                Assert.Equal("1", Site.Query("select UserStatus from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void ResignationEndsTheInsuranceAndItsUndoReopensIt()
        {
            using (var s = Admin())
            {
                string u = Employee(2);
                // With AssuranceInfo='1' the employee is in the 保险未办 count until the enrolment
                // below is saved.
                Site.Query("update System_Users set AssuranceInfo='1' where UserID=@U", "@U", u);
                int notEnrolled = DeskCount(s, "保险未办");
                string path = P + "InsuranceAdd.aspx?userid=" + u + "&isAdd=1";
                s.Submit(path, s.GetText(path), new Dictionary<string, string> { { "insuranceType", "1" }, { "issuranceInfo", "1" }, { "endDate", DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd") }, { "btnSave", "btnSave" } });
                Assert.Equal(notEnrolled - 1, DeskCount(s, "保险未办"));
                // IssuranceInfo∝2 (退保) in the resignation makes FireAdd write a withdrawal row
                // alongside the change row.
                s.Ajax(NS + "FireAdd", "Save", new { SaveString = "UserID∝" + u + "§ID∝0§FireType∝1§FireTypeName∝正常离职§DimissionReasonID∝1§DimissionReason∝§WorkEndDate∝" + DateTime.Today.ToString("yyyy-MM-dd")
                    + "§SalaryEndDate∝§Remark∝§IssuranceInfo∝2§IssuranceInfoName∝退保§InsuranceEndDate∝§IsSalary∝0§SalaryMoney∝§IsBlackList∝0§cancleCN∝0§" });
                var rows = Site.Query("select ID, InsuranceInfo, LinkID from HR_Insurance where UserID=@U order by ID", "@U", u).Rows;
                Assert.Equal(2, rows.Count);
                Assert.Equal("2", rows[1]["InsuranceInfo"].ToString());
                // As with a manual withdrawal, the enrolment's LinkID points at the new row, whose
                // InsuranceInfo is 2.
                Assert.Equal(rows[1]["ID"].ToString(), rows[0]["LinkID"].ToString());
                string fire = Site.Query("select ID from HR_ChangeDetail where UserID=@U and TypeID=4", "@U", u).Rows[0][0].ToString();
                // Deleting the resignation's change row through the transfer list's Del undoes it.
                s.Ajax(NS + "DeptChangeList", "Del", new { ID = long.Parse(fire) });
                var user = Site.Query("select IsDifficulty, UserStatus from System_Users where UserID=@U", "@U", u).Rows[0];
                Assert.Equal("2", user["IsDifficulty"].ToString());
                Assert.Equal("1", user["UserStatus"].ToString());
                rows = Site.Query("select ID, LinkID from HR_Insurance where UserID=@U order by ID", "@U", u).Rows;
                // The undo restores IsDifficulty 2 and UserStatus 1, removes the withdrawal and
                // clears the enrolment's LinkID, read here as an empty string.
                Assert.Equal(1, rows.Count);
                Assert.Equal("", rows[0]["LinkID"].ToString());
            }
        }

        [Fact]
        public void AnOutsidePersonIsBlacklistedOnceAndAnEmployeesIdCardIsRefused()
        {
            using (var s = Admin())
            {
                string card = Site.Unique("BL"), outsider = Site.Unique("黑");
                // An outsider is identified by name and ID card, with the card unique to this run
                // so the row count below counts only this test's saves.
                string save = "userName∝" + outsider + "§postTitle∝" + card + "§remark∝§";
                s.Ajax(NS + "BlacklistAdd", "Save", new { SaveString = save });
                s.Ajax(NS + "BlacklistAdd", "Save", new { SaveString = save });
                // Two identical saves leave one HR_BlackList row for the card.
                Assert.Equal(1, Site.Query("select * from HR_BlackList where postTitle=@P", "@P", card).Rows.Count);
                // The using has no braces, so the session without rights is disposed right after
                // its single Ajax call.
                using (Site other = Site.WithoutRights())
                    Assert.Equal("没有修改权限！", other.Ajax(NS + "BlacklistEdit", "Save", new { SaveString = save.Replace("remark∝", "remark∝改"),
                        ID = long.Parse(Site.Query("select ID from HR_BlackList where postTitle=@P", "@P", card).Rows[0][0].ToString()) }).ToString());
                Assert.Contains("'A_userName_S_like_'", s.GetText(P + "Blacklist.aspx"));
                // The grid condition joins two field-op-value terms with §: blacklisted only, and
                // the name like the outsider's.
                Assert.Contains(outsider, Microsoft.JScript.GlobalObject.unescape(s.Ajax(NS + "Blacklist", "Grid", new { PageSize = 200, CurrentPage = 1, Condition = "A_isBlackList_I_=_1§A_userName_S_like_" + outsider }).ToString()));
                string u = Employee(3);
                string name = Site.Query("select UserName from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString();
                s.Ajax(NS + "Blacklist", "Add", new { CID = u });
                Assert.Equal("1", Site.Query("select IsBlackList from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
                Assert.Contains(name, Uri.UnescapeDataString(s.Ajax(NS + "Blacklist", "Grid", new { PageSize = 200, CurrentPage = 1, Condition = "A_isBlackList_I_=_1§A_userName_S_like_" + name + "§" }).ToString()));
                string pt = Site.Query("select PostTitle from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString();
                // A new blacklist entry with an existing employee's PostTitle is refused with a
                // message containing 已经存在.
                Assert.Contains("已经存在", s.Ajax(NS + "BlacklistAdd", "Save", new { SaveString = "userName∝" + name + "§postTitle∝" + pt + "§remark∝§" }).ToString());
                // Employees are blacklisted and removed by CID on System_Users.IsBlackList, not
                // through HR_BlackList saves.
                s.Ajax(NS + "Blacklist", "Del", new { CID = u });
                Assert.Equal("0", Site.Query("select IsBlackList from System_Users where UserID=@U", "@U", u).Rows[0][0].ToString());
            }
        }
    }
}
