/*
 * Checks the personal desk through its page and Ajax methods. It uses users from Site.NewUser and
 * calls SystemRoles and SystemUserSetting directly for the role and lock cases. The first test
 * reads a new user's default desk, saves a layout for its tab, then adds a tab with a user module
 * and moves it there. The second gives a role a desk module, checks that the role's user sees it,
 * then locks the desk. The third saves quick-work menu items and reads them back in order.
 */
using System;
using System.Text.RegularExpressions;
using COSystemLib.Ado;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The personal desk: the default desk of a new user, the saved layout, a role's modules, quick work links
    /// and the role's home page.</summary>
    public class DeskTests
    {
        const string Desk = "WebRoot.OfficeManagement.Desk.deskindex";

        [Fact]
        public void NewUserGetsTheRolesDeskOnTheHomePageAndTheSavedLayoutComesBack()
        {
            long user = Site.NewUser(Site.Unique("desk"), 1, true);
            using (Site site = new Site())
            {
                site.Login(Site.Query("select Account from System_Users where UserID=@U", "@U", user.ToString()).Rows[0][0].ToString(), "admin");
                Assert.Contains("src=\"/OfficeManagement/Desk/deskindex.aspx\"", site.GetText("/MainUI/Main.aspx"));
                string desk = site.GetText("/OfficeManagement/Desk/deskindex.aspx");
                Assert.Contains(">我的桌面</span>", desk);
                Assert.Contains("/OfficeManagement/TwoHomeUserInfo.aspx", desk);
                // The first TabID on the page is the default tab that the layout is saved against.
                string tab = Regex.Match(desk, "TabID=\"(\\d+)\"").Groups[1].Value;

                // The layout is desk XML for one tab with module elements; "100" means it was
                // saved.
                Assert.Equal("100", Microsoft.JScript.GlobalObject.unescape(site.Ajax(Desk, "Save",
                    new { UserDeskXML = "<Desk TabID=\"" + tab + "\"><M ModuleID=\"1\" UserModuleID=\"0\" Area=\"2\" OrderID=\"1\" Flag=\"0\" /></Desk>" }).ToString()));
                Assert.Contains("Area=\"2\" ModuleID=\"1\"  UserModuleID=\"0\"  Flag=\"0\"", site.GetText("/OfficeManagement/Desk/deskindex.aspx?TabID=" + tab));

                // TabSave's answer contains "ID:" and the new tab's ID.
                string added = site.Ajax(Desk, "TabSave", new { SaveString = "TabName∝常用§ShowMode∝4§" }).ToString();
                string newTab = Regex.Match(added, "ID:(\\d+)").Groups[1].Value;
                Assert.Contains("公文", Microsoft.JScript.GlobalObject.unescape(site.Ajax(Desk, "UserModuleSave",
                    new { SaveString = "ModuleName∝公文§ModuleUrl∝/OfficeManagement/RoutinelyManager/Document/ReceiveList.aspx§Height∝300§", TabID = long.Parse(newTab) }).ToString()));
                // The user module just saved is the user's only one, so the first row is it.
                string own = Site.Query("select ID from System_UserModule where UserID=@U", "@U", user.ToString()).Rows[0][0].ToString();
                // SID 3 places the user's own module on the new tab, and the answer is "1".
                Assert.Equal("1", site.Ajax(Desk, "UserModuleSet", new { UID = own, SID = "3", TabID = long.Parse(newTab) }).ToString());
                string second = site.GetText("/OfficeManagement/Desk/deskindex.aspx?TabID=" + newTab);
                Assert.Contains("<IFRAME src=\"/OfficeManagement/RoutinelyManager/Document/ReceiveList.aspx\"", second);
                Assert.Contains("/OfficeManagement/NewsIndex.aspx", second);
                Assert.Contains("ShowMode=\"4\">常用</span>", second);
            }
        }

        [Fact]
        public void ModuleChosenForARoleShowsOnItsUsersDeskAndALockedDeskStaysAsItIs()
        {
            Site.Connect();
            string roleName = Site.Unique("桌面角色");
            // add answers 100 when the role is created.
            Assert.Equal(100, new SystemRoles().add(roleName, "", "1", "6", "1", "1"));
            string role = Site.Query("select RoleID from System_Roles where RoleName=@N", "@N", roleName).Rows[0][0].ToString();
            string account = Site.Unique("rd");
            long user = Site.NewUser(account, 1, false);
            Site.Query("insert into System_RoleUser(RoleID,UserID) values(@R,@U)", "@R", role, "@U", user.ToString());
            using (Site admin = new Site())
            using (Site site = new Site())
            {
                admin.Login("admin", "admin");
                // The edit page is keyed by the role's row ID, not by RoleID.
                string edit = "/OfficeManagement/SystemManager/system/RolesEdit.aspx?id=" + Site.Query("select ID from System_Roles where RoleID=@R", "@R", role).Rows[0][0];
                var form = Site.Form(admin.GetText(edit));
                form["btnDesk"] = "桌面";
                // Posting the edit form with btnDesk answers a redirect, and its Location is
                // checked below.
                var answer = admin.Client.PostAsync(Site.Url + edit, new System.Net.Http.FormUrlEncodedContent(form)).Result;
                Assert.EndsWith("/OfficeManagement/RoleDeskSet.aspx?RoleID=" + role, answer.Headers.Location.ToString());
                // Module 5 is given to the role with Flag 1 and OrderID 1.
                Assert.Equal("100", admin.Ajax("WebRoot.OfficeManagement.SystemManager.system.RoleDesk", "Action", new { RoleID = int.Parse(role), ModuleID = 5, Flag = 1, OrderID = 1 }).ToString());
                Assert.Contains("/OfficeManagement/ReminderPayment.aspx", admin.GetText("/OfficeManagement/RoleDeskSet.aspx?RoleID=" + role));

                site.Login(account, "admin");
                string desk = site.GetText("/OfficeManagement/Desk/deskindex.aspx");
                Assert.Contains("/OfficeManagement/ReminderPayment.aspx", desk);
                // This user's desk shows the role's module and not the TwoHomeUserInfo module seen
                // on the first test's desk.
                Assert.DoesNotContain("/OfficeManagement/TwoHomeUserInfo.aspx", desk);

                // Once UserDeskLock is set, TabSave throws and the user still has one tab.
                new SystemUserSetting().Set("UserDeskLock", "1", user);
                Assert.Throws<Exception>(() => site.Ajax(Desk, "TabSave", new { SaveString = "TabName∝锁定后§" }));
                Assert.Equal(1, Site.Query("select * from System_UserDeskTab where UserID=@U", "@U", user.ToString()).Rows.Count);
            }
        }

        [Fact]
        public void QuickWorkChosenFromTheMenuTreeShowsOnTheDesk()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                const string set = "/OfficeManagement/Main/UserDeskWorkSet.aspx";
                // Node 101000 is marked to load its children on demand; they come from the
                // RadTreeNode request below.
                Assert.Contains("data-value=\"101000\" data-load=\"1\"", site.GetText(set));
                string children = site.GetText(set + "?RadTreeView=Tree&RadTreeNode=101000");
                Assert.Contains("value=\"10100020\"", children);
                // Two menu IDs are saved as a comma list. The links page keeps their order.
                Assert.Equal("100", site.Ajax("WebRoot.OfficeManagement.Main.UserDeskWorkSet", "Save", new { MenuID = "10100020,10100005" }).ToString());
                string links = site.GetText("/OfficeManagement/Main/UserDeskWork.aspx");
                Assert.True(links.IndexOf("top.ActionPerform('10100020','发文'") < links.IndexOf("top.ActionPerform('10100005','新闻中心'"));
                // Saved items come back as options on the settings page.
                Assert.Contains("<option value=\"10100020\">发文</option>", site.GetText(set));
            }
        }
    }
}
