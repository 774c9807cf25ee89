/*
 * Checks the operation-log page end to end, from the menu link to its AjaxPro grid, and pins down
 * how PublicFrame.FormatCondition turns alias_field_type_operator_value§ items into SQL.
 */
using System;
using COSystemLib;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>System administration: the operation log and the rules its pages rest on.</summary>
    public class SystemTests
    {
        [Fact]
        public void OperationLogGridFromTheMenuListsTheLogin()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("SystemManager/system/OperationLog.aspx", site.GetText("/MainUI/Main.aspx"));
                string page = site.GetText("/SystemManager/system/OperationLog.aspx");
                Assert.Contains("/ajaxpro/WebRoot.SystemManager.system.OperationLog,WebRoot.ashx", page);
                // The Grid answer is escaped XML with a Count element. Filtering on a user name
                // like 管理 and on today's date finds the admin login made just before.
                string xml = Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.SystemManager.system.OperationLog", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = "B_UserName_S_like_管理§A_OperatorDate_D_>=_" + DateTime.Now.ToString("yyyy-MM-dd") + "§" }).ToString());
                Assert.Contains("用户登录成功", xml);
                Assert.Contains("<Count>", xml);
                // A quote inside the value still gets an answer from the grid, with Count 0.
                string none = Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.SystemManager.system.OperationLog", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = "B_UserName_S_=_nobody'§" }).ToString());
                Assert.Contains("<Count>0</Count>", none);
            }
        }

        [Fact]
        public void FormatConditionBuildsSqlOnlyFromWellFormedItems()
        {
            Assert.Equal(" And A.MeterKind = 1", PublicFrame.FormatCondition("A_MeterKind_I_=_1§"));
            Assert.Equal(" And B.UserName like '%o''k%'", PublicFrame.FormatCondition("B_UserName_S_like_o'k§"));
            Assert.Equal(" And convert(varchar(10),OperatorDate,120) <= '2026-01-02'", PublicFrame.FormatCondition("_OperatorDate_D_<=_2026-1-2§"));
            Assert.Equal("", PublicFrame.FormatCondition("A_ID_I_=_1 or 1=1§A_X_Q_=_1§A_Name_S_=_§"));
        }
    }
}
