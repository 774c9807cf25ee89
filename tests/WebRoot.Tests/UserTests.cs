/*
 * Drives user administration in two ways: through the AjaxPro methods of UserQueryList, and
 * through WebForms posts of the edit, picker and password pages. Each test then checks
 * System_Users, System_OperationLog and HR_ChangeDetail directly. SaveUser and Grid wrap the two
 * entry points. Some tests seed rows with fixed IDs; the department insert is guarded by not
 * exists, and the temporary user is removed by the test itself, so reruns do not hit duplicates.
 */
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using COSystemLib;
using COSystemLib.Ado;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Users: the operator list and its actions, editing a user, the user pickers and changing one's password.</summary>
    public class UserTests
    {
        /// <summary>
        /// AjaxPro type of the user list, and the edit page URL that ends in the user's ID.
        /// </summary>
        const string List = "WebRoot.SystemManager.system.UserQueryList";
        const string Edit = "/OfficeManagement/SystemManager/system/UserEdit.aspx?id=";

        /// <summary>Opens UserEdit for the user, changes the given fields and presses 保存.</summary>
        static string SaveUser(Site site, string id, Dictionary<string, string> changes)
        {
            // Starts from every field the edit page renders, overrides only the given ones, and
            // names btnSave so the post is taken as a press of that button.
            var form = Site.Form(site.GetText(Edit + id));
            foreach (var c in changes)
                form[c.Key] = c.Value;
            form["btnSave"] = "保存";
            return site.Post(Edit + id, form);
        }

        static string Grid(Site site, string condition)
        {
            // Conditions are "@Field∝value§" pairs. The reply is escaped, so it is unescaped
            // before callers search it.
            return Microsoft.JScript.GlobalObject.unescape(site.Ajax(List, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = condition }).ToString());
        }

        [Fact]
        public void EditingAUsersDepartmentShowsInTheListAndTheLog()
        {
            // Adds department 9101 under department 1 only when it is missing, so the test can run
            // again.
            Site.Query("insert into System_Department (DepartmentID, DepartmentName, FatherDepartmentID, AncestorID, AncestorName, Status) select 9101, '测试部', 1, '|0|1|', '总公司-测试部', 1 where not exists (select 1 from System_Department where DepartmentID = 9101)");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("SystemManager/system/DepartmentUser.aspx", site.GetText("/MainUI/Main.aspx"));
                Assert.Contains("UserQueryList.aspx", site.GetText("/SystemManager/system/DepartmentUser.aspx"));
                // User 2 must be listed, with an edit link, among the active users of department 1
                // before the change.
                Assert.Contains("doEdit(2)", Grid(site, "@DepartmentID∝1§@UserStatus∝1§"));

                // The department is sent both as the hidden ID and as the shown name, as the
                // page's picker would fill them.
                string answer = SaveUser(site, "2", new Dictionary<string, string> { { "hidDepartmentID", "9101" }, { "txtDepartmentName", "测试部" } });
                Assert.Contains("修改成功", answer);
                Assert.Equal("9101", Site.Query("select DepartmentID from System_Users where UserID=2").Rows[0][0].ToString());
                // An empty UserStatus leaves status out of the filter, so user 2 is found under
                // the new department.
                Assert.Contains("张三", Grid(site, "@DepartmentID∝9101§@UserStatus∝§"));
                // The log summary records the old and the new department names, and exactly one
                // such entry must exist.
                Assert.Equal(1, Site.Query("select * from System_OperationLog where Summary like '修改操作员：张三;UserID=2;部门：由%总公司%改为%测试部%'").Rows.Count);
                Assert.NotEqual(0, Site.Query("select * from HR_ChangeDetail where UserID=2 and NewDep=9101").Rows.Count);
            }
        }

        [Fact]
        public void ResetPasswordSetsTheDefaultAndAsksForAChangeAtLogin()
        {
            string account = Site.Unique("nr");
            // NewUser creates an account whose password is "admin", as the Login below shows. That
            // account must not be allowed to reset another user's password.
            Site.NewUser(account, 1, false);
            using (Site plain = new Site())
            {
                plain.Login(account, "admin");
                Assert.Equal("操作失败!", Microsoft.JScript.GlobalObject.unescape(plain.Ajax(List, "ResetPass", new { userID = 3, opUserID = 1 }).ToString()));
            }
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The admin reset reports the default 123456. It stores the encoded form of that
                // default and sets ChargePwdDate to null. A null ChargePwdDate is also the state
                // of the first-login user in ChangeMyPasswordAtFirstLogin.
                Assert.Contains("123456", Microsoft.JScript.GlobalObject.unescape(site.Ajax(List, "ResetPass", new { userID = 3, opUserID = 1 }).ToString()));
                var row = Site.Query("select Password, ChargePwdDate from System_Users where UserID=3").Rows[0];
                Assert.Equal(Util.Encode("123456"), row["Password"]);
                Assert.Equal(System.DBNull.Value, row["ChargePwdDate"]);
                Assert.NotEqual(0, Site.Query("select * from System_OperationLog where Summary='重置员工李四(3)的登录密码'").Rows.Count);
            }
        }

        [Fact]
        public void DeleteOnlyWhenNothingRefersToTheUser()
        {
            // Inserts a bare user that nothing refers to. The test deletes it at the end, so the
            // insert can run again.
            Site.Query("insert into System_Users (ID, UserID, UserName, DepartmentID, UserStatus, IsDifficulty) values (9201, 9201, '临时工', 1, 0, 0)");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // User 1 has rows that refer to it, so Del refuses and names System_OperationLog
                // among them.
                Assert.Contains("System_OperationLog", Microsoft.JScript.GlobalObject.unescape(site.Ajax(List, "Del", new { ID = 1 }).ToString()));
                Assert.Equal("操作成功!", Microsoft.JScript.GlobalObject.unescape(site.Ajax(List, "Del", new { ID = 9201 }).ToString()));
                Assert.Equal(0, Site.Query("select * from System_Users where ID=9201").Rows.Count);
            }
        }

        [Fact]
        public void SavingAnActiveAccountMeetsTheLicenceCheck()
        {
            using (Site site = new Site())
            {
                Assert.False(new Register().IsMaxAccount("1"));
                site.Login("admin", "admin");
                // Saving user 2 as active with an account must meet the licence limit. It answers
                // with the limit message, and Account stays null, so nothing is written.
                string answer = SaveUser(site, "2", new Dictionary<string, string> { { "account", "zhangsan" }, { "userStatus", "1" } });
                Assert.Contains("系统用户已经达到最大用户数，不能再添加系统用户，请联系供应商！", answer);
                Assert.Equal(System.DBNull.Value, Site.Query("select Account from System_Users where UserID=2").Rows[0][0]);
            }
        }

        [Fact]
        public void UserEditRefusesDuplicateAccountAgentAndIdCard()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Each save reuses an ID card number, an account or an agent number that another
                // user already holds. Each is refused with its own message, and user 3's account
                // keeps its old value.
                Assert.Contains("系统中已经存在身份证为：110101199001011234的员工", SaveUser(site, "3", new Dictionary<string, string> { { "postTitle", "110101199001011234" } }));
                Assert.Contains("系统中已经存在账号：admin的员工", SaveUser(site, "3", new Dictionary<string, string> { { "account", "admin" } }));
                Assert.Contains("系统中已经存在坐席工号:8001", SaveUser(site, "3", new Dictionary<string, string> { { "AgentID", "8001" } }));
                Assert.Equal("lisi", Site.Query("select Account from System_Users where UserID=3").Rows[0][0]);
            }
        }

        [Fact]
        public void PickAUserByDepartment()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                const string page = "/publicInfo/OfficeManagement/ShowSelect/UserSelect.aspx";
                var form = Site.Form(site.GetText(page));
                // Setting __EVENTTARGET to the department list makes the post act as that list's
                // auto-postback, which fills lstAllUser with department 1's users.
                form["dorr"] = "1";
                form["__EVENTTARGET"] = "dorr";
                string listed = site.Post(page, form);
                Assert.Contains("<option value=\"1\">系统管理员</option>", listed);
                // The second post starts from the fields of the refreshed page, selects user 1 and
                // presses the add button.
                form = Site.Form(listed);
                form["lstAllUser"] = "1";
                form["btnAdd"] = "添加 >";
                string picked = site.Post(page, form);
                // The hidden uToUserID must hold "1," as a comma-terminated ID list. The pattern
                // accepts the id and value attributes in either order.
                Assert.Matches("id=\"uToUserID\"[^>]*value=\"1,\"|value=\"1,\"[^>]*id=\"uToUserID\"", picked);
                Assert.Contains("<username>系统管理员</username>", site.GetText("/publicInfo/OfficeManagement/ShowSelect/UserQueryXml.aspx?frmCase=0&tempValue=1&Power=ALL"));
            }
        }

        [Fact]
        public void ChangeMyPasswordAtFirstLogin()
        {
            // The seeded user has no ChargePwdDate, so logging in answers with
            // ChangePassword(true).
            Site.Query("insert into System_Users (ID, UserID, Account, UserName, Password, DepartmentID, UserStatus, IsDifficulty) values (9202, 9202, 'wangwu', '王五', @P, 1, 1, 2)", "@P", Util.Encode("wangwu1"));
            using (Site site = new Site())
            {
                Assert.Contains("ChangePassword(true)", site.Login("wangwu", "wangwu1"));
                const string page = "/publicInfo/OfficeManagement/ShowSelect/UserPasswdSelect.aspx";
                var form = Site.Form(site.GetText(page));
                form["txtOldPwd"] = "wangwu1";
                // The new and confirm fields must match; the reply signals success to the opening
                // window, and the stored password becomes the encoded "abc123".
                form["txtNewPwd"] = form["txtOKPwd"] = "abc123";
                form["btnSave"] = "保存";
                Assert.Contains("parent.window.returnValue=true", site.Post(page, form));
                Assert.Equal(Util.Encode("abc123"), Site.Query("select Password from System_Users where UserID=9202").Rows[0][0]);
            }
        }
    }
}
