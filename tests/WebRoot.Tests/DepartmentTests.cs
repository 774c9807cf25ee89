/*
 * Drives the department tree, department deletion, post head-counts and users' department scope
 * through pages and Ajax, and calls SystemDepartment and SystemUserPermission directly. All
 * department numbers are offsets from Run, so repeated runs on one database do not collide. LogIn
 * seeds and uses a dedicated administrator. SaveString builds the ∝/§ record that Save takes.
 * RowId maps a department number to the row ID that Del and updates need.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using COSystemLib.Ado;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Departments and posts: the department tree, department scope of users, head-counts.</summary>
    public class DepartmentTests
    {
        private const string AddPage = "WebRoot.OfficeManagement.SystemManager.system.DepartmentAdd";
        // department numbers of this run, apart from other runs on the same database
        private static readonly long Run = 900000000 + DateTime.Now.Ticks / 10000000 % 100000 * 100;

        /// <summary>
        /// Logs in as an administrator of its own (role 1, password "admin"), so that the admin
        /// account's login records stay as other tests expect them.
        /// </summary>
        private static void LogIn(Site site)
        {
            // If Not Exists makes repeated calls insert the account and its role-1 link only once.
            Site.Query(@"If Not Exists(Select 1 From System_Users Where Account='depttest')
Begin
  Insert Into System_Users(Account,UserName,Password,DepartmentID,UserStatus,ChargePwdDate,IsDifficulty) Values('depttest','部门测试','10237440E30D9C64',1,1,GetDate(),2)
  Insert Into System_RoleUser(RoleID,UserID) Select 1,UserID From System_Users Where Account='depttest'
End");
            site.Login("depttest", "admin");
        }

        private static string SaveString(long id, string name, long father)
        {
            // An empty @ID saves a new department. Setting @ID to an existing row ID makes the
            // same record an update.
            return "@ID∝§@DepartmentID∝" + id + "§@DepartmentName∝" + name + "§@FatherDepartmentID∝" + father + "§@OrderID∝1§@TypeID∝0§";
        }

        private static long RowId(long departmentId)
        {
            // DepartmentID is compared as varchar against the string parameter. Rows[0] throws if
            // the number is not found.
            return Convert.ToInt64(Site.Query("Select ID From System_Department Where Convert(varchar(20),DepartmentID)=@D", "@D", departmentId.ToString()).Rows[0][0]);
        }

        [Fact]
        public void DepartmentAddedFromTheMenuShowsInTheTree()
        {
            using (Site site = new Site())
            {
                LogIn(site);
                Assert.Contains("OfficeManagement/SystemManager/system/DepartmentPost.aspx", site.GetText("/MainUI/Main.aspx"));
                Assert.Contains("departmentTree.aspx", site.GetText("/OfficeManagement/SystemManager/system/DepartmentPost.aspx"));
                Assert.Contains("/ajaxpro/" + AddPage + ",WebRoot.ashx", site.GetText("/OfficeManagement/SystemManager/system/DepartmentAdd.aspx"));
                // The answer is unescaped before checking Code:1.
                string answer = GlobalObject.unescape(site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 1, "测试部" + Run, 1) }).ToString());
                Assert.Contains("Code:1", answer);
                // The second department's parent is the first one's number, building a two-level
                // branch under department 1.
                site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 2, "测试组" + Run, Run + 1) });

                // The tree lists each child of the parent by name and links listInfo with its
                // department number.
                string top = site.GetText("/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=all&ParentID=1");
                Assert.Contains("text=\"测试部" + Run + "\"", top);
                Assert.Contains("javascript:listInfo(" + (Run + 1) + ")", top);
                Assert.Contains("text=\"测试组" + Run + "\"", site.GetText("/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=all&ParentID=" + (Run + 1)));
                // AncestorName joins the names from the top down with "->".
                Assert.Equal("总公司->测试部" + Run + "->测试组" + Run, Site.Query("Select AncestorName From System_Department Where ID=@ID", "@ID", RowId(Run + 2).ToString()).Rows[0][0]);
            }
        }

        [Fact]
        public void PostHeadCountIsSavedFromTheForm()
        {
            using (Site site = new Site())
            {
                LogIn(site);
                string page = site.GetText("/OfficeManagement/SystemManager/system/DepartmentPostSet.aspx?departmentid=1");
                Dictionary<string, string> form = new Dictionary<string, string>();
                // Only inputs whose name comes before their value are collected. Values are
                // HTML-decoded so that the post sends them back as the page had them.
                foreach (Match m in Regex.Matches(page, "<input[^>]*?name=['\"]([^'\"]+)['\"][^>]*?value=['\"]([^'\"]*)['\"]"))
                    form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
                // Both keys must be present, so the form's first post row exists.
                Assert.True(form.ContainsKey("RowCount") && form.ContainsKey("type_1_PostID"));
                form["type_1_PeopleNumber"] = "6";
                form["type_1_ShijiNum"] = "5";
                form["type_1_Remark"] = "定员" + Run;
                // btnSave is added so that the post is handled as the save button.
                form["btnSave"] = "保存";
                site.Post("/OfficeManagement/SystemManager/system/DepartmentPostSet.aspx?departmentid=1", form);

                var row = Site.Query("Select PeopleNumber,ShijiNum,Remark From System_DepartmentPost Where DepartmentID=1 And PostID=@P", "@P", form["type_1_PostID"]).Rows[0];
                Assert.Equal(6, Convert.ToInt32(row["PeopleNumber"]));
                Assert.Equal(5, Convert.ToInt32(row["ShijiNum"]));
                Assert.Equal("定员" + Run, row["Remark"]);
            }
        }

        [Fact]
        public void DeleteIsRefusedWhileTheDepartmentOrOneBelowHasUsers()
        {
            using (Site site = new Site())
            {
                LogIn(site);
                site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 11, "删除部" + Run, 1) });
                site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 12, "删除组" + Run, Run + 11) });
                // The user is placed only in the child department, so the refusal must come from
                // the department below.
                Site.Query("Insert Into System_Users(Account,UserName,DepartmentID,UserStatus) Values(@A,'在职员工',@D,1)", "@A", "del" + Run, "@D", (Run + 12).ToString());

                string refused = GlobalObject.unescape(site.Ajax(AddPage, "Del", new { id = RowId(Run + 11) }).ToString());
                Assert.Contains("code:-1", refused);
                // After the refusal, both departments are still there.
                Assert.Equal(2, Site.Query("Select ID From System_Department Where DepartmentID IN(@A,@B)", "@A", (Run + 11).ToString(), "@B", (Run + 12).ToString()).Rows.Count);

                Site.Query("Delete From System_Users Where Account=@A", "@A", "del" + Run);
                Assert.Contains("code:1", GlobalObject.unescape(site.Ajax(AddPage, "Del", new { id = RowId(Run + 11) }).ToString()));
                // Once no user is left, deleting the parent also removes its child.
                Assert.Equal(0, Site.Query("Select ID From System_Department Where DepartmentID IN(@A,@B)", "@A", (Run + 11).ToString(), "@B", (Run + 12).ToString()).Rows.Count);
            }
        }

        [Fact]
        public void ParentCannotBeTheDepartmentItselfOrOneBelowIt()
        {
            // Connects before the library classes are used outside a page.
            Site.Connect();
            SystemDepartment sd = new SystemDepartment();
            Assert.Equal(1, sd.Save(Hashtable(SaveString(Run + 21, "上级" + Run, 1))).Code);
            Assert.Equal(1, sd.Save(Hashtable(SaveString(Run + 22, "下级" + Run, Run + 21))).Code);
            Hashtable move = Hashtable(SaveString(Run + 21, "上级" + Run, Run + 22));
            move["@ID"] = RowId(Run + 21).ToString();
            // Moving a department under its own child is refused with -1.
            Assert.Equal(-1, sd.Save(move).Code);
            // A new department that reuses an existing number is refused.
            Assert.Equal(-1, sd.Save(Hashtable(SaveString(Run + 22, "重号" + Run, 1))).Code);
        }

        [Fact]
        public void NewDepartmentInheritsTheScopeOfUsersOverItsParent()
        {
            using (Site site = new Site())
            {
                LogIn(site);
                site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 31, "范围部" + Run, 1) });
                Site.Query("Insert Into System_Users(Account,UserName,DepartmentID,UserStatus) Values(@A,'经理',1,1)", "@A", "mgr" + Run);
                string userId = Site.Query("Select UserID From System_Users Where Account=@A", "@A", "mgr" + Run).Rows[0][0].ToString();
                const string Power = "WebRoot.OfficeManagement.SystemManager.system.DepartmentUserPower";
                // AddPower gives the user manage scope over the department and answers "1".
                Assert.Equal("1", site.Ajax(Power, "AddPower", new { Condition = "@DepartmentID∝" + (Run + 31) + "§@Flag∝Manage§@UserIDs∝" + userId + "§" }).ToString());
                // The Grid condition is ζ, the department number, ζ, then the flag.
                string grid = GlobalObject.unescape(site.Ajax(Power, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "ζ" + (Run + 31) + "ζManage" }).ToString());
                Assert.Contains("经理", grid);

                site.Ajax(AddPage, "Save", new { SaveString = SaveString(Run + 32, "范围组" + Run, Run + 31) });
                // Adding a child under a managed department extends the user's ManageDepartmentsID
                // to both numbers, parent first.
                Assert.Equal((Run + 31) + "," + (Run + 32), Site.Query("Select ManageDepartmentsID From System_Users Where UserID=" + userId).Rows[0][0]);
                Assert.Equal("", new SystemUserPermission().getDocDepartmentsID(userId));
            }
        }

        private static Hashtable Hashtable(string s)
        {
            // Turns the ∝/§ record into a Hashtable keyed by the field names as written, such as
            // "@ID".
            return COSystemLib.Base.PublicFunction.Str2HashTable(s);
        }
    }
}
