/*
 * Checks the system settings pages: login screen and company title, parameter values and their
 * duplicate rule, numbering rules, reminder settings and the about page. Tests that change shared
 * rows save the old values first and restore them in finally, so other tests keep the default
 * login and numbering. WebForms pages are driven with Submit, passing the page HTML so its hidden
 * state is posted back. Other tests call the library classes directly after Site.Connect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using COSystemLib.Ado;
using COSystemLib.Base;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>System settings: company and login settings, parameters, numbering rules, reminder settings, about.</summary>
    public class SettingsTests
    {
        private const string Dir = "/OfficeManagement/SystemManager/system/";
        private const string CompanyPage = "WebRoot.OfficeManagement.SystemManager.system.Company";
        private const string WakePage = "WebRoot.OfficeManagement.SystemManager.system.WakeSetup";
        /// <summary>
        /// Parameter type created by the parameter tests if it is missing and shared by them.
        /// </summary>
        private const string TestType = "99999001";

        /// <summary>
        /// Returns the control name that a WebForms link posts back for the link with the given
        /// text, or an empty string if none matches. The quotes are matched in their rendered
        /// &amp;#39; form.
        /// </summary>
        private static string PostBackTarget(string html, string text)
        {
            return Regex.Match(html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + Regex.Escape(text) + "<").Groups[1].Value;
        }

        [Fact]
        public void LoginScreenSavedOnCompanyIsTheOneDefaultOpens()
        {
            // The current title is saved so finally can put it back.
            string title = Site.Query("select Title from System_Company where ID=1").Rows[0][0].ToString();
            string name = Site.Unique("墓园系统");
            try
            {
                using (Site admin = new Site())
                {
                    admin.Login("admin", "admin");
                    string page = admin.GetText(Dir + "Company.aspx");
                    Assert.Contains(CompanyPage + ".Save", page);
                    // LoginUrl picks the login screen and BackgroundColor its color; with IsChk 0
                    // the screen is checked below to have no chkimg element. The answer is a
                    // script object literal whose Code is 1 on success.
                    string answer = GlobalObject.unescape(admin.Ajax(CompanyPage, "Save", new { SaveString = "LoginUrl∝Login2011.aspx§IsChk∝0§BackgroundColor∝#ffeecc§" }).ToString());
                    Assert.StartsWith("({Code:1,", answer);
                    admin.Submit(Dir + "Company.aspx", page, new Dictionary<string, string> { { "title", name }, { "btnSave", "保存" } });
                }
                using (Site visitor = new Site())
                {
                    // Default.aspx now redirects with 302 to the chosen login screen.
                    HttpResponseMessage start = visitor.Get("/Default.aspx");
                    Assert.Equal(HttpStatusCode.Found, start.StatusCode);
                    Assert.StartsWith("/Login2011.aspx", start.Headers.Location.ToString());
                    string screen = visitor.GetText("/Login2011.aspx");
                    Assert.Contains("<title>" + name + "</title>", screen);
                    Assert.Contains("name=\"UserName\"", screen);
                    Assert.DoesNotContain("id=\"chkimg\"", screen);
                    Assert.Contains("bgcolor:\"#ffeecc\"", GlobalObject.unescape(visitor.Ajax("WebRoot.Login2011", "GetSetting", new { }).ToString()));
                    // the screen's script posts its fields to Login.aspx under the names Login.aspx reads
                    Assert.Contains("ExecuteSuccess(d)", visitor.Post("/Login.aspx", new Dictionary<string, string> { { "sAccount", "admin" }, { "sLogPwd", "admin" }, { "sImgTxt", "" }, { "sFlag", "2" } }));
                    // After logging in, LoginLJ shows the account name.
                    Assert.Contains("value=\"admin\"", visitor.GetText("/LoginLJ.aspx"));
                }
            }
            finally
            {
                // Together with the title reset, this returns the site to the state checked below,
                // where Default.aspx answers 200 without redirecting.
                Site.Query("update System_ParamValue set ParamValue='' where ParamTypeID=901001 and ParamValueID=1");
                Site.Query("update System_Company set Title=@T where ID=1", "@T", title);
            }
            using (Site visitor = new Site())
                Assert.Equal(HttpStatusCode.OK, visitor.Get("/Default.aspx").StatusCode);
        }

        [Fact]
        public void ParameterValueIsAddedFromTheParameterListAndADuplicateIsRefused()
        {
            // The insert runs only when the type is missing, so repeated runs reuse it.
            Site.Query("insert into System_ParamType(ParamTypeID,ParamTypeName,ParamInModel,ParamType) select @T,'测试参数','测试',1 where not exists(select 1 from System_ParamType where ParamTypeID=@T)", "@T", TestType);
            string value = Site.Unique("V");
            const string List = "/SystemManager/system/ParamTypeQueryList.aspx";
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                string list = admin.GetText(List);
                // Filters the list to the test type, then posts back its link's target to open the
                // value editor.
                list = admin.Submit(List, list, new Dictionary<string, string> { { "ValueName", "测试参数" }, { "btnQuery", "查询" } });
                string edit = admin.Submit(List, list, new Dictionary<string, string> { { "__EVENTTARGET", PostBackTarget(list, "测试参数") } });
                Assert.Contains("ParamValueEdit.aspx?paramtypeid=" + TestType, edit);
                const string EditPage = Dir + "ParamValueEdit.aspx";
                edit = admin.Submit(EditPage, edit, new Dictionary<string, string> { { "paramValueName", "甲" }, { "paramValue", value }, { "OrderId", "1" }, { "btnSave", "保存" } });
                Assert.Contains(">" + value + "<", edit);
                // The same value under another name is refused with the duplicate message, and
                // only one row with it exists.
                string refused = admin.Submit(EditPage, edit, new Dictionary<string, string> { { "paramValueName", "乙" }, { "paramValue", value }, { "OrderId", "2" }, { "btnSave", "保存" } });
                Assert.Contains("参数值不允许重复", refused);
                Assert.Single(Site.Query("select ID from System_ParamValue where ParamTypeID=@T and ParamValue=@V", "@T", TestType, "@V", value).Rows);
            }
        }

        [Fact]
        public void DuplicateRuleCountsTheSameTypeAndProjectButNotTheValueBeingEdited()
        {
            Site.Connect();
            SystemParamValue values = new SystemParamValue();
            string value = Site.Unique("D");
            // add returns 100 when the value is saved.
            Assert.Equal(100, values.add(TestType, "丙", value, "3", "0"));
            string id = Site.Query("select ID from System_ParamValue where ParamTypeID=@T and ParamValue=@V", "@T", TestType, "@V", value).Rows[0][0].ToString();
            // Flag "0" means the same value already exists for this type and project "0".
            Assert.Equal("0", values.findIsAdd(TestType, value, "0", null).Rows[0]["Flag"]);
            // Passing the row's own ID leaves it out of the count, so editing that value is
            // allowed.
            Assert.Equal("1", values.findIsAdd(TestType, value, "0", id).Rows[0]["Flag"]);
            // Another project or another type does not count, and after the delete the same value
            // is free again.
            Assert.Equal("1", values.findIsAdd(TestType, value, "5", null).Rows[0]["Flag"]);
            Assert.Equal("1", values.findIsAdd("90100515", value, "0", null).Rows[0]["Flag"]);
            values.delete(long.Parse(id));
            Assert.Equal("1", values.findIsAdd(TestType, value, "0", null).Rows[0]["Flag"]);
        }

        [Fact]
        public void NumberingRuleSavedOnCodeRoleIndexGivesTheNextCode()
        {
            Site.Connect();
            // The whole rule row is kept so finally can restore every column that the form
            // changes.
            DataRow old = Site.Query("select * from System_CodeRole where ID=104001").Rows[0];
            const string Index = Dir + "CodeRoleIndex.aspx?ID=104001";
            try
            {
                using (Site admin = new Site())
                {
                    admin.Login("admin", "admin");
                    string list = admin.GetText(Dir + "CodeRoleList.aspx");
                    Assert.Contains("劳动合同编号", list);
                    string page = admin.GetText(Index);
                    // Prefix LD, a yyyy date part, a sequence 3 digits long, the suffix -A and a
                    // start number of 41.
                    admin.Submit(Index, page, new Dictionary<string, string> { { "txtPrefix", "LD" }, { "ddlCodeRole", "yyyy" }, { "txtLength", "3" }, { "txtPostfix", "-A" }, { "txtBeginNo", "41" }, { "btnSave", "保存" } });
                }
                string year = DateTime.Now.ToString("yyyy");
                // GetRoleCode previews the code with the sequence between & marks, padded to 3
                // digits, so 41 gives 041.
                Assert.Equal("LD" + year + "&041&-A", PublicFuction.GetRoleCode("104001"));
                // ConfirmRoleCode returns the code without the marks and uses up the number, so
                // the next preview shows 042.
                Assert.Equal("LD" + year + "041-A", PublicFuction.ConfirmRoleCode("104001"));
                Assert.Equal("LD" + year + "&042&-A", PublicFuction.GetRoleCode("104001"));
            }
            finally
            {
                Site.Query("update System_CodeRole set Prefix=@P,Length=@L,Postfix=@S,BeginNo=@B,CodeRole=@R,Remark=@M where ID=104001",
                    "@P", old["Prefix"], "@L", old["Length"], "@S", old["Postfix"], "@B", old["BeginNo"], "@R", old["CodeRole"], "@M", old["Remark"]);
            }
        }

        [Fact]
        public void ReminderSettingIsAddedAndDeletedOnWakeSetup()
        {
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                Assert.Contains("/ajaxpro/" + WakePage, admin.GetText(Dir + "WakeSetup.aspx"));
                string role = Site.Unique("角色");
                // add returns the new setting's ID, which the grid's delete link must carry.
                string id = admin.Ajax(WakePage, "add", new { WakeType = "4", RolesID = ",1,", RolesName = role, TimeType = "0", BeforeDays = "15" }).ToString();
                // WakeType 4 is listed under the 证书到期 label along with the role name that was
                // sent.
                string grid = GlobalObject.unescape(admin.Ajax(WakePage, "Grid", new { PageSize = 100, CurrentPage = 1, Condition = "A_WakeType_I_=_4§" }).ToString());
                Assert.Contains(role, grid);
                Assert.Contains("证书到期", grid);
                Assert.Contains("doDel(" + id + ")", grid);
                // Del answers "1" on success and "-100" for an empty ID; no row with the role name
                // is left afterward.
                Assert.Equal("1", admin.Ajax(WakePage, "Del", new { ID = id }).ToString());
                Assert.Equal("-100", admin.Ajax(WakePage, "Del", new { ID = "" }).ToString());
                Assert.Empty(Site.Query("select ID from System_WakeSetup where RolesName=@R", "@R", role).Rows);
            }
        }

        [Fact]
        public void AboutShowsAnUnregisteredCopy()
        {
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                string page = admin.GetText(Dir + "Info.aspx");
                // A copy with no registration shows zero as both the maximum account count and the
                // maximum project count.
                Assert.Contains("<td>最大帐号数</td><td>0</td>", page);
                Assert.Contains("<td>最大项目数</td><td>0</td>", page);
            }
        }
    }
}
