/*
 * Exercises the employee list and the add-employee wizard as the admin. The list is read through
 * the UserList Grid Ajax method, whose escaped XML answer Grid unescapes. Its condition is made of
 * clauses joined by §, with an optional ζ-prefixed preset at the end. New employees come from
 * AddEmployee, which posts the wizard's first step and returns status, redirect target and body,
 * so a test can read the new UserID from the Location or an error from the page. Action then
 * drives join, regularisation and deletion through UserAction.aspx.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>HR: the employee list with its presets, export and résumé; adding an employee; batch join, confirmation and deletion.</summary>
    public class HrListTests
    {
        const string List = "WebRoot.OfficeManagement.HumanResource.HumanInfo.UserList";
        const string Path = "/OfficeManagement/HumanResource/HumanInfo/";

        static string Grid(Site site, string condition)
        {
            return Microsoft.JScript.GlobalObject.unescape(site.Ajax(List, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = condition }).ToString());
        }

        static Site Admin()
        {
            Site site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        /// <summary>An ID-card number no employee has.</summary>
        static string NewIdCard()
        {
            // Strips the letters from a random GUID's hex, pads with 7s and keeps 14 digits after
            // 1101, giving an 18-digit number. For example, hex beginning 3fa85f64 keeps 38564
            // from that stretch.
            return "1101" + Regex.Replace(Guid.NewGuid().ToString("N"), "[a-f]", "").PadRight(14, '7').Substring(0, 14);
        }

        /// <summary>Fills in the first step of the add-employee wizard as the page's script does and presses 下一步.</summary>
        static HttpResponseMessageInfo AddEmployee(Site site, string name, string idCard, string departmentId)
        {
            var form = Site.Form(site.GetText(Path + "UserAdd0.aspx"));
            form["userName"] = name;
            // escapeUserName receives the URI-escaped name alongside the plain one.
            form["escapeUserName"] = Uri.EscapeDataString(name);
            form["postTitle"] = idCard;
            form["birthday"] = "1996-06-06";
            form["departmentId"] = departmentId;
            form["btnNext"] = "下一步";
            // btnBack is removed so that btnNext is the only button in the post, and the page
            // handles it as 下一步.
            form.Remove("btnBack");
            // Posted through the client directly rather than through Submit, so the status and
            // Location of the redirect can be read. Location is "" when the answer has none.
            var res = site.Client.PostAsync(Site.Url + Path + "UserAdd0.aspx", new System.Net.Http.FormUrlEncodedContent(form)).Result;
            return new HttpResponseMessageInfo { Status = res.StatusCode, Location = res.Headers.Location == null ? "" : res.Headers.Location.ToString(), Text = res.Content.ReadAsStringAsync().Result };
        }

        class HttpResponseMessageInfo
        {
            public HttpStatusCode Status;
            public string Location, Text;
        }

        static string Action(Site site, string action, string userId)
        {
            // JoinContractFlag=1 is sent with every action. The answer is the page text, which
            // holds either a message or an ActionState element.
            return site.GetText(Path + "UserAction.aspx?action=" + action + "&UserID=" + userId + "&JoinContractFlag=1");
        }

        [Fact]
        public void FindsASeededEmployeeByNameAndDepartmentAndThroughTheDeskPresets()
        {
            using (Site site = Admin())
            {
                // The main UI must link the list index, and the index must open the list with
                // action=Null.
                Assert.Contains("UserListIndex.aspx", site.GetText("/MainUI/Main.aspx"));
                Assert.Contains("UserList.aspx?action=Null", site.GetText(Path + "UserListIndex.aspx"));
                // Name and department-path clauses followed by the Null preset. Department 2001 is
                // matched in the path as |2001|.
                string found = Grid(site, "A_UserName_S_like_王芳§A_DeptPath_S_like_|2001|§ζNull");
                Assert.Contains("<Count>1</Count>", found);
                Assert.Contains("人事部", found);
                Assert.Matches("<isDifficultyName[^>]*><!\\[CDATA\\[\\s*<span[^>]*>正式</span>", found);
                // 薪资等级须有页面控件的读权限
                Site.Query("delete from System_PageControlRoleRights where RoleID=1 and PageControlID in (select ID from System_PageControl where PageID='10400510_01')");
                Assert.DoesNotContain("二级", Grid(site, "A_UserName_S_like_王芳§ζNull"));
                Site.Query("insert into System_PageControlRoleRights(RoleID, PageControlID, ReadRight, ModifyRight) select 1, ID, 1, 0 from System_PageControl where PageID='10400510_01'");
                Assert.Contains("二级", Grid(site, "A_UserName_S_like_王芳§ζNull"));
                // The same name under department 2002 finds nothing.
                Assert.Contains("<Count>0</Count>", Grid(site, "A_UserName_S_like_王芳§A_DeptPath_S_like_|2002|§ζNull"));
                // 桌面的离职申请与试用期到期
                string fireApp = Grid(site, "ζFireApp");
                Assert.Contains("吴敏", fireApp);
                Assert.Contains("家庭原因", fireApp);
                Assert.DoesNotContain("王芳", fireApp);
                Assert.Contains("赵强", Grid(site, "ζTrial"));
                // 导出 Excel 与简历
                var excel = site.Get(Path + "UserList.aspx?action=FireApp&jzr_Grid_ToExcel=1&jzr_Grid_Condition=" + Uri.EscapeDataString("┃FireApp"));
                Assert.Equal("application/vnd.ms-excel", excel.Content.Headers.ContentType.MediaType);
                Assert.Contains("吴敏", excel.Content.ReadAsStringAsync().Result);
                // The résumé report is looked up by menu 10400510 and printed for seeded user
                // 2001, whose ID card and school must appear.
                string resume = site.GetText(Path + "UserListPrint.aspx?ReportID=" + Site.Query("select ID from Report_Definition where MenuID='10400510'").Rows[0][0] + "&userID=2001");
                Assert.Contains("110101198805122001", resume);
                Assert.Contains("北京大学", resume);
            }
        }

        [Fact]
        public void AnEmployeeAddedThroughTheWizardIsListedAsNew()
        {
            using (Site site = Admin())
            {
                Assert.Contains("btnAdd", site.GetText("/SystemManager/system/UserQueryList.aspx?departmentid=1"));
                string name = Site.Unique("新员工");
                var res = AddEmployee(site, name, NewIdCard(), "2002");
                // A successful first step answers 302 to the basic-info page with Action=Add, and
                // the new UserID is taken from that address.
                Assert.Equal(HttpStatusCode.Found, res.Status);
                string userId = Regex.Match(res.Location, "UserBasicInfoEdit.aspx\\?UserID=(\\d+)&Action=Add").Groups[1].Value;
                Assert.NotEqual("", userId);
                // The Desk7 preset must list the new employee as 新进, with a UserJoin link for its
                // ID.
                string listed = Grid(site, "A_UserName_S_like_" + name + "§A_DeptPath_S_like_|2002|§ζDesk7");
                Assert.Contains("<Count>1</Count>", listed);
                Assert.Contains("新进", listed);
                Assert.Contains("UserJoin('" + userId + "')", listed);
            }
        }

        [Fact]
        public void JoinWritesTheHireRecordAndMovesTheStatusThenConfirmationAndDeletionFollowTheStatus()
        {
            using (Site site = Admin())
            {
                string userId = Regex.Match(AddEmployee(site, Site.Unique("入职"), NewIdCard(), "2001").Location, "UserID=(\\d+)").Groups[1].Value;
                // Joining before a post is set is refused with 未设定员工岗位.
                Assert.Contains("未设定员工岗位", Action(site, "Join", userId));
                // 基本信息页保存的岗位、职务与入职日期
                Site.Query("update System_Users set Post=4, Business=3, SalaryLevel=1, WorkDate='2026-01-05', BeginWorkDate='2026-04-01' where UserID=@U", "@U", userId);
                // Regularising before joining answers ActionState -1.
                Assert.Contains("<ActionState>-1</ActionState>", Action(site, "Formal", userId));

                // Join then answers ActionState 0, sets IsDifficulty and IsContract to 1, and
                // writes one TypeID 1 row with NewDep 2001, the department chosen in the wizard.
                Assert.Contains("<ActionState>0</ActionState>", Action(site, "Join", userId));
                var user = Site.Query("select IsDifficulty, IsContract, BusinessDate from System_Users where UserID=@U", "@U", userId).Rows[0];
                Assert.Equal("1", user["IsDifficulty"].ToString());
                Assert.Equal("1", user["IsContract"].ToString());
                Assert.Equal(new DateTime(2026, 1, 5), (DateTime)user["BusinessDate"]);
                var hire = Site.Query("select NewDep, NewPost, ForceDate from HR_ChangeDetail where UserID=@U and TypeID=1", "@U", userId);
                Assert.Equal(1, hire.Rows.Count);
                Assert.Equal("2001", hire.Rows[0]["NewDep"].ToString());
                // Once joined, the user is no longer new, so both a second join and the
                // new-employee delete are refused.
                Assert.Contains("不是新进员工无需入职", Action(site, "Join", userId));
                Assert.Contains("不是新进员工不能在此处删除", Action(site, "Del", userId));

                Assert.Contains("转正操作成功", Action(site, "Formal", userId));
                Assert.Equal("2", Site.Query("select IsDifficulty from System_Users where UserID=@U", "@U", userId).Rows[0][0].ToString());
                Assert.Equal(1, Site.Query("select * from HR_ChangeDetail where UserID=@U and TypeID=2", "@U", userId).Rows.Count);

                // A second wizard employee that was never joined can be deleted outright, and its
                // System_Users row is gone.
                string newId = Regex.Match(AddEmployee(site, Site.Unique("删除"), NewIdCard(), "2001").Location, "UserID=(\\d+)").Groups[1].Value;
                Assert.Contains("删除成功", Action(site, "Del", newId));
                Assert.Equal(0, Site.Query("select * from System_Users where UserID=@U", "@U", newId).Rows.Count);
            }
        }

        [Fact]
        public void TheWizardRefusesAnIdCardAlreadyEmployedOrBlacklisted()
        {
            using (Site site = Admin())
            {
                // Comparing the user count before and after shows that none of the refused wizard
                // steps wrote a user.
                int before = Site.Query("select * from System_Users").Rows.Count;
                Assert.Contains("系统中已经存在该身份证编号的员工【王芳】", AddEmployee(site, Site.Unique("重复"), "110101198805122001", "2001").Text);
                // A seeded former employee's ID card is answered with 可复职 and the reason for
                // leaving.
                string resigned = AddEmployee(site, Site.Unique("重复"), "110101199007072004", "2001").Text;
                Assert.Contains("可复职", resigned);
                Assert.Contains("个人发展", resigned);

                string idCard = NewIdCard(), name = Site.Unique("黑名单");
                // A blacklist entry holding only the ID card refuses a new hire with that card.
                Site.Query("insert into HR_BlackList(userName, postTitle) values(@N, @P)", "@N", "某人", "@P", idCard);
                Assert.Contains("已列入黑名单，不予录用", AddEmployee(site, Site.Unique("新人"), idCard, "2001").Text);
                // An entry holding only a name refuses a hire by that name, even with a fresh
                // card.
                Site.Query("insert into HR_BlackList(userName) values(@N)", "@N", name);
                Assert.Contains("姓名为【" + name + "】的人员已被列入黑名单", AddEmployee(site, name, NewIdCard(), "2001").Text);
                Assert.Equal(before, Site.Query("select * from System_Users").Rows.Count);
            }
        }
    }
}
