/*
 * Checks the user picker pages and their Ajax handlers under an admin session, plus the Group
 * class called directly. More, Mone and Green are the Ajax type names of the three pickers. Each
 * test loads a picker page, calls its handlers and, for groups, removes what it made. The last
 * test inserts a group for user 1 with SQL and calls Group outside any web session.
 */
using AdministrationLib.Public;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The user pickers with the department tree, search, personal groups and recent choices.</summary>
    public class PickerTests
    {
        const string Dir = "/publicInfo/OfficeManagement/ShowSelect/";
        const string More = "WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMore";
        const string Mone = "WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMone";
        const string Green = "WebRoot.publicInfo.OfficeManagement.ShowSelect.UserSelectMoreGreen";

        /// <summary>
        /// A name and value passed in the query must come back as a preset option. ReturnInfo for
        /// user 1 must answer with four #-separated fields, ending with the department.
        /// </summary>
        [Fact]
        public void PickUsersKeepsTheChosenAndTellsAUsersDepartment()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Dir + "UserSelectMore.aspx?username=%E5%BC%A0%E4%B8%89&uservalue=2");
                Assert.Contains("QueryDepartmentChildren.aspx?Action=&ParentID=1", page);
                Assert.Contains("<option value=\"2\">张三</option>", page);
                Assert.Equal("1#系统管理员#1#总公司", GlobalObject.unescape(site.Ajax(More, "ReturnInfo", new { UserID = "1" }).ToString()));
            }
        }

        [Fact]
        public void SaveAGroupAndListItsMembers()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // GroupID 0 with a name creates a group. The returned text is its id, which every
                // later step uses.
                string id = site.Ajax(Mone, "GroupAction", new { GroupID = "0", GroupName = "值班组" }).ToString();
                // Adding users 1 and 2 is expected to return 2.
                Assert.Equal("2", site.Ajax(Mone, "SetGroupAgent", new { GroupID = id, CID = "1,2" }).ToString());
                Assert.Contains("<option value=\"" + id + "\">值班组</option>", site.GetText(Dir + "UserSelectMone.aspx"));
                string members = site.GetText(Dir + "UserQueryXml.aspx?frmCase=3&tempValue=" + id);
                Assert.Contains("<username>张三</username>", members);
                Assert.DoesNotContain("李四", members);
                Assert.Equal("1", site.Ajax(Mone, "Delete", new { CID = id }).ToString());
                // Deleting the group must also remove its member rows from System_GroupList.
                Assert.Equal(0, Site.Query("select ID from System_GroupList where GroupID=" + id).Rows.Count);
            }
        }

        [Fact]
        public void PickFromAllDepartments()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Dir + "UserSelectMoreAll.aspx");
                Assert.Contains("QueryDepartmentChildren.aspx?Action=all&ParentID=1", page);
                Assert.Contains("ShowSelect.UserSelectMore", page);
                // Action=all in the tree URL and the ALL power in the search both cover every
                // department. The UserName value is URL-encoded text.
                Assert.Contains("<username>李四</username>", site.GetText(Dir + "UserQueryXml.aspx?frmCase=2&UserName=%E6%9D%8E&Power=ALL"));
            }
        }

        [Fact]
        public void FindAUserByTypingAndRememberTheChoice()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // GetUser matches on the typed text and returns user attributes escaped, so the
                // answer is unescaped before checking.
                Assert.Contains("UserName=\"张三\"", GlobalObject.unescape(site.Ajax(Green, "GetUser", new { PageSize = 10, Condition = "张" }).ToString()));
                // Code:1 marks a saved choice. The picker page must then list the admin account
                // among recent choices.
                Assert.Contains("Code:1", GlobalObject.unescape(site.Ajax(Green, "SaveChoiceHistory", new { Accounts = "admin" }).ToString()));
                Assert.Contains("Account=\"admin\"", site.GetText(Dir + "UserSelectMoreGreen.aspx"));
            }
        }

        [Fact]
        public void OnlyTheOwnerChangesAGroup()
        {
            // The test expects Group, called outside a session, to refuse all three changes to a
            // group owned by user 1: -1 from SetGroupAgentUsers and 0 from Delete and update, with
            // the stored name unchanged.
            string id = Site.Query("insert into System_Group (Name, TableName, IsPublic, UserID) values ('他人的组', 'System_Users', 0, 1) select SCOPE_IDENTITY()").Rows[0][0].ToString();
            Group group = new Group();
            Assert.Equal(-1, group.SetGroupAgentUsers("2", id));
            Assert.Equal(0, group.Delete(id));
            Assert.Equal(0, group.update("改名", "System_Users", "0", id));
            Assert.Equal("他人的组", Site.Query("select Name from System_Group where ID=" + id).Rows[0][0]);
        }
    }
}
