/*
 * Tests roles and menu rights against the live site and database. Helpers insert roles, users and
 * rights directly, bypassing pages that cannot be driven in tests; the `Site` client then checks
 * what the pages and Ajax methods show or refuse. `Suffix` keeps role names and accounts unique
 * between runs. The tests cover role save, edit and delete; refusing to delete a role that still
 * has users or rights; rights combined from several roles; and the role picker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using COSystemLib;
using COSystemLib.Ado;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Roles and rights: roles of a department, menu rights per role, and the role picker.</summary>
    public class RoleTests
    {
        /// <summary>
        /// Page path prefix. Some tests request the same pages under /SystemManager/system/ without
        /// this prefix.
        /// </summary>
        private const string Edit = "/OfficeManagement/SystemManager/system/";
        private const string List = "WebRoot.SystemManager.system.RolesQueryList";

        /// <summary>
        /// Drops the leading eight digits of the current ticks and keeps the fast-changing tail, so
        /// names made in different runs do not clash.
        /// </summary>
        private static string Suffix()
        {
            return DateTime.Now.Ticks.ToString().Substring(8);
        }

        /// <summary>
        /// Adds a role in department 1 through SystemRoles.add, which returns 100 on success.
        /// Site.Connect runs first so that call has a connection. The RoleID (a separate column
        /// from the row's ID) is then read back by name.
        /// </summary>
        private static long NewRole(string name)
        {
            Site.Connect();
            Assert.Equal(100, new SystemRoles().add(name, "", "1", "6", "1", "1"));
            return long.Parse(Site.Query("select RoleID from System_Roles where RoleName=@N", "@N", name).Rows[0]["RoleID"].ToString());
        }

        /// <summary>A user of the given roles, inserted directly (activating accounts through UserEdit needs a licence).</summary>
        private static long NewUser(string account, string roleIds)
        {
            // The password is stored through Util.Encode, so logging in later with "pw123456"
            // matches it.
            Site.Query("insert into System_Users(Account,UserName,Password,DepartmentID,UserStatus,ChargePwdDate,IsDifficulty) values(@A,@A,@P,1,1,getdate(),2)",
                "@A", account, "@P", Util.Encode("pw123456"));
            long userId = long.Parse(Site.Query("select UserID from System_Users where Account=@A", "@A", account).Rows[0]["UserID"].ToString());
            // roleIds is a comma-joined list of RoleIDs; a positive Code means the assignment was
            // stored.
            Assert.True(new SystemRoleUser().addPowerRole(userId, roleIds).Code > 0);
            return userId;
        }

        /// <summary>
        /// Writes a right row straight into System_RoleRight with ViewRight 0. right is a
        /// five-character flag string such as "10000".
        /// </summary>
        private static void Right(long roleId, string menuId, string right)
        {
            Site.Query("insert into System_RoleRight(RoleID,MenuID,MenuRight,ViewRight) values(@R,@M,@V,0)", "@R", roleId.ToString(), "@M", menuId, "@V", right);
        }

        /// <summary>
        /// Posts the permission form for one menu, then checks the stored rows and that the role's
        /// user sees that menu's page on the main screen.
        /// </summary>
        [Fact]
        public void MenuRightGivenInPermissionToRoleShowsTheMenuToTheRolesUser()
        {
            string suffix = Suffix();
            long roleId = NewRole("出纳" + suffix);
            NewUser("cn" + suffix, roleId.ToString());
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                string page = admin.GetText(Edit + "PermissionToRole.aspx?roleID=" + roleId);
                Assert.Contains("name='90100510r'", page);
                Dictionary<string, string> form = new Dictionary<string, string>();
                // Copies the ASP.NET hidden fields (names starting with "__") from the page.
                // Without them the postback would not be accepted as the page's own form.
                foreach (Match m in Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                    form[m.Groups[1].Value] = m.Groups[2].Value;
                form["roleID"] = roleId.ToString();
                form["V_ControlsID"] = "";
                form["MenuList"] = "100000";
                form["100000"] = "0";
                form["90100510"] = "1";
                form["90100510r"] = "r";
                form["90100510v"] = "0";
                form["btnSave"] = "保存";
                Assert.Contains("checked id=\"90100510\"", admin.Post(Edit + "PermissionToRole.aspx?roleID=" + roleId, form));
            }
            // The save writes two rows: the listed parent menu 100000 with all five flags set, and
            // menu 90100510 with only the first flag, taken from its "r" box.
            DataTable rights = Site.Query("select MenuID,MenuRight from System_RoleRight where RoleID=@R order by MenuID", "@R", roleId.ToString());
            Assert.Equal(2, rights.Rows.Count);
            Assert.Equal("11111", rights.Rows[0]["MenuRight"]);
            Assert.Equal("10000", rights.Rows[1]["MenuRight"]);
            using (Site user = new Site())
            {
                Assert.Contains("ExecuteSuccess(d)", user.Login("cn" + suffix, "pw123456"));
                string main = user.GetText("/MainUI/Main.aspx");
                Assert.Contains("SystemManager/system/OperationLog.aspx", main);
                Assert.DoesNotContain("DepartmentRole.aspx", main);
            }
        }

        /// <summary>
        /// Adds a role through RolesAdd, where "100" means success, and checks that HomePage 6 was
        /// stored. It edits the name and home page by row ID, then deletes by both ID and RoleID
        /// and confirms the row is gone.
        /// </summary>
        [Fact]
        public void RoleIsAddedEditedAndDeleted()
        {
            string name = "仓管" + Suffix();
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("RolesQueryList.aspx", site.GetText("/SystemManager/system/DepartmentRole.aspx"));
                Assert.Contains("RolesAdd.aspx", site.GetText("/SystemManager/system/RolesQueryList.aspx?departmentid=1"));
                Assert.Equal("100", GlobalObject.unescape(site.Ajax("WebRoot.OfficeManagement.SystemManager.system.RolesAdd", "Save",
                    new { SaveString = "roleName∝" + name + "§description∝盘点§HomePage∝6§DepartmentID∝1§OrderID∝9§" }).ToString()));
                DataRow row = Site.Query("select ID,RoleID,HomePage,DepartmentID from System_Roles where RoleName=@N", "@N", name).Rows[0];
                Assert.Equal("6", row["HomePage"]);
                Assert.Contains(name, GlobalObject.unescape(site.Ajax(List, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_DepartmentID_I_=_1§" }).ToString()));

                Assert.Equal("100", site.Ajax("WebRoot.OfficeManagement.SystemManager.system.RolesEdit", "Save",
                    new { SaveString = "ID∝" + row["ID"] + "§roleName∝" + name + "改§description∝§HomePage∝1§DepartmentID∝1§OrderID∝9§" }).ToString());
                Assert.Equal("1", Site.Query("select HomePage from System_Roles where RoleName=@N", "@N", name + "改").Rows[0]["HomePage"]);
                Assert.Contains(name + "改", site.GetText(Edit + "RolesEdit.aspx?RoleID=" + row["RoleID"]));

                Assert.Equal("操作成功!", GlobalObject.unescape(site.Ajax(List, "Del", new { ID = row["ID"], RoleID = row["RoleID"].ToString() }).ToString()));
                Assert.Equal(0, Site.Query("select * from System_Roles where ID=@I", "@I", row["ID"].ToString()).Rows.Count);
            }
        }

        /// <summary>
        /// The first delete is refused because a user holds the role. Assigning that user an empty
        /// role list frees the role, and a right row is then added, so the second refusal must be
        /// for the existing rights. The role row survives both attempts.
        /// </summary>
        [Fact]
        public void RoleWithUsersOrRightsIsNotDeleted()
        {
            string suffix = Suffix();
            long roleId = NewRole("保安" + suffix);
            long userId = NewUser("ba" + suffix, roleId.ToString());
            string id = Site.Query("select ID from System_Roles where RoleID=@R", "@R", roleId.ToString()).Rows[0]["ID"].ToString();
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("已经存在该角色的员工", GlobalObject.unescape(site.Ajax(List, "Del", new { ID = long.Parse(id), RoleID = roleId.ToString() }).ToString()));
                new SystemRoleUser().addPowerRole(userId, "");
                Right(roleId, "90100510", "10000");
                Assert.Contains("已经存在该角色的权限", GlobalObject.unescape(site.Ajax(List, "Del", new { ID = long.Parse(id), RoleID = roleId.ToString() }).ToString()));
            }
            Assert.Equal(1, Site.Query("select * from System_Roles where ID=@I", "@I", id).Rows.Count);
        }

        /// <summary>
        /// Rights from several roles are OR-ed position by position: the reader role's 10000 and
        /// the adder role's 00100 on menu 90104015 give 10100. A menu neither role has yields
        /// 00000. The user can therefore see the add button but gets no delete links, and every
        /// delete or special-rights action is refused.
        /// </summary>
        [Fact]
        public void RightsAreTheUnionOfTheUsersRolesAndNoReadRightLeadsToNoPower()
        {
            string suffix = Suffix();
            long reader = NewRole("只读" + suffix), adder = NewRole("新增" + suffix);
            Right(reader, "90104015", "10000");
            Right(adder, "90104015", "00100");
            Right(reader, "201510", "10000");
            long userId = NewUser("un" + suffix, reader + "," + adder);
            Assert.Equal("10100", SystemUserPermission.GetMenuRight(userId, "90104015"));
            Assert.Equal("00000", SystemUserPermission.GetMenuRight(userId, "90100510"));
            using (Site site = new Site())
            {
                site.Login("un" + suffix, "pw123456");
                Assert.Contains("id=\"btnAdd\"", site.GetText("/SystemManager/system/RolesQueryList.aspx?departmentid=1"));
                Assert.DoesNotContain("doDel(", GlobalObject.unescape(site.Ajax(List, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_DepartmentID_I_=_1§" }).ToString()));
                long empty = NewRole("空" + suffix);
                string id = Site.Query("select ID from System_Roles where RoleID=@R", "@R", empty.ToString()).Rows[0][0].ToString();
                // The empty role has no users or rights, so the failure here comes from the user's
                // lack of delete rights, not from the checks in the previous test.
                Assert.Equal("删除失败!", GlobalObject.unescape(site.Ajax(List, "Del", new { ID = long.Parse(id), RoleID = empty.ToString() }).ToString()));
                // 读、增权限之外：删除角色、改其桌面与特殊权限都被拒
                var form = Site.Form(site.GetText(Edit + "RolesEdit.aspx?id=" + id));
                form["btnDelete"] = "删除";
                // Posts the edit form with its delete button set, using a raw HttpClient post so
                // the refusal message in the body can be read. The role must still exist
                // afterwards.
                Assert.Contains("没有删除权限", site.Client.PostAsync(Site.Url + Edit + "RolesEdit.aspx?id=" + id, new System.Net.Http.FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
                Assert.Equal(1, Site.Query("select * from System_Roles where ID=@I", "@I", id).Rows.Count);
                Assert.Throws<Exception>(() => site.Ajax("WebRoot.OfficeManagement.SystemManager.system.RoleDesk", "Action", new { RoleID = (int)empty, ModuleID = 5, Flag = 1, OrderID = 1 }));
                Assert.Equal(-1, (int)site.Ajax("WebRoot.OfficeManagement.SystemManager.system.RoleSpecial", "SaveArtPicValue", new { values = "1", roleId = empty }));
                // 页面按自己的菜单查权限，不按传来的菜单
                Assert.Equal("", site.Ajax("webroot.MausoleumManagement.ComprehensiveQuery.QueryList", "InitGraph01", new { condition = "" }).ToString());
                // Passing MenuID=90104015, where the user holds 10100, does not open these pages;
                // they redirect to NoPower.aspx.
                foreach (string page in new[] { "/MausoleumManagement/ComprehensiveQuery/QueryList.aspx", "/MausoleumManagement/Tomb/HouseMap.aspx" })
                    Assert.EndsWith("/NoPower.aspx", site.Get(page + "?MenuID=90104015").Headers.Location.ToString());
                // On its own menu 201510 the reader role gives 10000, so the map turns on only the
                // first right flag (r0) and not r1.
                string map = site.GetText("/MausoleumManagement/Tomb/HouseMap.aspx?MenuID=201510");
                Assert.Contains("_Right.r0=true;", map);
                Assert.DoesNotContain("_Right.r1=true;", map);
                // The operation log page is on a menu the user has no rights for, so it answers
                // 302 to NoPower.aspx.
                var denied = site.Get("/SystemManager/system/OperationLog.aspx");
                Assert.Equal(System.Net.HttpStatusCode.Found, denied.StatusCode);
                Assert.EndsWith("/NoPower.aspx", denied.Headers.Location.ToString());
            }
        }

        /// <summary>
        /// The picker page renders the other roles before ListBox2 and the chosen ones after it.
        /// The new role must appear only in the chosen part, while role 1, the system administrator
        /// of the head office, stays in the other part.
        /// </summary>
        [Fact]
        public void RoleSelectListsTheOtherRolesBesideTheChosenOnes()
        {
            string name = "司机" + Suffix();
            long roleId = NewRole(name);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText("/PublicInfo/OfficeManagement/ShowSelect/RoleSelect.aspx?RoleID=" + roleId + "&RoleName=" + Uri.EscapeDataString(name));
                // Splitting the page at the ListBox2 tag separates the two lists; a position of 0
                // or less means the chosen list was not rendered.
                int chosen = page.IndexOf("id=\"ListBox2\"");
                Assert.True(chosen > 0);
                Assert.Contains("value=\"1\">总公司-&gt;系统管理员", page.Substring(0, chosen));
                Assert.DoesNotContain("value=\"" + roleId + "\"", page.Substring(0, chosen));
                Assert.Contains("value=\"" + roleId + "\">" + name, page.Substring(chosen));
            }
        }
    }
}
