/*
 * Tests for HR records — certificates and their lending, the saved query and roster, the record
 * pages of an employee file, monthly salary closing and the pick lists. Most tests log in as admin
 * and check page markup or Ajax grids, unescaped with Unescape. Two tests call the Certificate and
 * Closing library classes directly to reach return codes the pages hide. Grid filters use
 * field-op-value terms ending in §. QueryResult instead takes a_field_op=value terms ending in |,
 * then ┃ and an optional preset name. The closing tests change the shared closing periods: one
 * closes months up to one it adds, the other adds and then deletes its own periods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using COSystemLib.Base;
using HumanResourceLib.Closing;
using HumanResourceLib.HumanInfo;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>HR records: certificates and their lending, the advanced query and roster, the records on the employee file,
    /// the monthly salary closing and the pick lists (seed employees 2301-2304).</summary>
    public class HrRecordTests
    {
        /// <summary>
        /// Prefix of the HumanInfo pages fetched or posted to.
        /// </summary>
        const string Info = "/OfficeManagement/HumanResource/HumanInfo/";
        const string Page = "WebRoot.OfficeManagement.HumanResource.HumanInfo.";
        /// <summary>
        /// Namespace of the month-closing page classes whose Ajax methods are called.
        /// </summary>
        const string Closing = "WebRoot.OfficeManagement.HumanResource.MonthClosing.";

        static string Unescape(Newtonsoft.Json.Linq.JToken value)
        {
            // Ajax replies come back JavaScript-escaped; JScript's unescape turns %XX and %uXXXX
            // back into text before matching.
            return Microsoft.JScript.GlobalObject.unescape(value.ToString());
        }

        /// <summary>A certificate of employee 2301 with a number of its own; returns its ID.</summary>
        static string NewCertificate(string no)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@No", System.Data.SqlDbType.VarChar, 100, no);
            // The insert runs through the library's DataSource with a typed VarChar(100)
            // parameter. The certificate starts not borrowed and valid until 2030, and Code > 0
            // marks success, with Summary as the failure message.
            ReturnCode rc = COSystemLib.DataSource.Execute("insert into HR_Certificate(UserID,CertificateType,CertificateName,CertificateLevel,CertificateNo,ValidDate,isBorrowed) values(2301,1,2301,2301,@No,'2030-01-01',0)", p);
            Assert.True(rc.Code > 0, rc.Summary);
            // The number comes from Site.Unique, so the lookup by CertificateNo finds exactly this
            // row.
            return Site.Query("select ID from HR_Certificate where CertificateNo=@No", "@No", no).Rows[0][0].ToString();
        }

        [Fact]
        public void ACertificateIsLentFromTheListAndReturned()
        {
            string no = Site.Unique("ZS-"), id = NewCertificate(no);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string grid = Unescape(site.Ajax(Page + "UserCertificateList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_CertificateNo_S_like_" + no + "§" }));
                Assert.Contains("doBorrow('" + id + "'", grid);
                // An unborrowed certificate offers doBorrow with its ID, and the grid rows carry a
                // deductionAmount element.
                Assert.Contains("<deductionAmount>", grid);

                string path = Info + "CertificateBorrow.aspx?ID=" + id;
                string answer = site.Submit(path, site.GetText(path), new Dictionary<string, string> {
                    { "BorrowUser", "2302" }, { "BorrowDate", "2026-02-01" }, { "ExpectGiveBackDate", "2026-02-10" }, { "btnSave", "保存" } });
                Assert.Contains("借出成功", answer);
                Assert.Equal("1", Site.Query("select isBorrowed from HR_Certificate where ID=@ID", "@ID", id).Rows[0][0].ToString());
                // Lending writes a borrow row with IsGiveBack 0, and its BorrowID is what the
                // return page and doBack are keyed by.
                string borrowId = Site.Query("select BorrowID from HR_CertificateBorrow where CertificateNo=@No and BorrowUser=2302 and IsGiveBack=0", "@No", no).Rows[0][0].ToString();
                grid = Unescape(site.Ajax(Page + "UserCertificateList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_CertificateNo_S_like_" + no + "§" }));
                Assert.Contains("doBack('" + borrowId + "'", grid);

                path = Info + "CertificateBorrow.aspx?BorrowID=" + borrowId;
                // Opening the page with BorrowID instead of ID shows the return form, which needs
                // only the actual return date.
                answer = site.Submit(path, site.GetText(path), new Dictionary<string, string> { { "TrueGiveBackDate", "2026-02-08" }, { "btnSave", "保存" } });
                Assert.Contains("归还成功", answer);
                Assert.Equal("0", Site.Query("select isBorrowed from HR_Certificate where ID=@ID", "@ID", id).Rows[0][0].ToString());
                // The history grid filters with C_ID_I_=_id, so it lists only this certificate's
                // borrowings with the return date and borrower.
                string history = Unescape(site.Ajax(Page + "CertificateBorrowSearchList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "C_ID_I_=_" + id + "§" }));
                Assert.Contains("2026-02-08", history);
                Assert.Contains("档案乙", history);
            }
        }

        [Fact]
        public void ALentCertificateCannotBeLentAgainNorReturnedBeforeItWasLent()
        {
            string no = Site.Unique("ZS-"), id = NewCertificate(no);
            Certificate c = new Certificate();
            // Arguments run certificate, borrower, date and then further fields; an empty borrower
            // gives -1.
            Assert.Equal(-1, c.Borrow(id, "", "2026-02-01", "", "", 1).Code);
            Assert.Equal(1, c.Borrow(id, "2303", "2026-02-01", "", "", 1).Code);
            // While it is lent out, a second borrow on the next day gives -1.
            Assert.Equal(-1, c.Borrow(id, "2302", "2026-02-02", "", "", 1).Code);
            string borrowId = Site.Query("select BorrowID from HR_CertificateBorrow where CertificateNo=@No", "@No", no).Rows[0][0].ToString();
            // A return dated 2026-01-31, the day before the lending, gives -1. The same day gives
            // 1, and once it is returned a later return gives -1 again.
            Assert.Equal(-1, c.GiveBack(borrowId, "2026-01-31").Code);
            Assert.Equal(1, c.GiveBack(borrowId, "2026-02-01").Code);
            Assert.Equal(-1, c.GiveBack(borrowId, "2026-02-03").Code);
        }

        [Fact]
        public void TheExpiryReminderListsExpiredCertificatesOnly()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Info + "CertificateSearchList.aspx?action=Wake");
                // Of the two seeded certificate numbers, only ZS-2302 is listed by the expiry
                // reminder.
                Assert.Contains("ZS-2302", page);
                Assert.DoesNotContain("ZS-2301", page);
            }
        }

        [Fact]
        public void ASavedQueryListsTheMatchingEmployeesAndExportsThem()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("QueryCondition.aspx", site.GetText(Info + "UserMuster.aspx"));
                // Saving homeplace∝1 for menu 10400520 adds that column to the result, so
                // GetColumns and the grid both include homeplace.
                Assert.Contains("保存成功", Unescape(site.Ajax(Page + "QueryCondition", "Save", new { SaveString = "MenuID∝10400520§homeplace∝1§" })));
                string columns = Unescape(site.Ajax(Page + "QueryCondition", "GetColumns", new { }));
                Assert.Contains("\"homeplace\"", columns);

                // Three terms, each a_field_op=value ending in |, with ┃ closing the list; the
                // grid then matches 2301 and 2302 but not 2303.
                string condition = "a_username_l=档案|a_isdifficulty_i=1,2|a_departmentId_ee=2301|┃";
                string grid = Unescape(site.Ajax(Page + "QueryResult", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = condition }));
                Assert.Contains("OpenUser(2301)", grid);
                Assert.Contains("OpenUser(2302)", grid);
                Assert.DoesNotContain("OpenUser(2303)", grid);
                Assert.Contains("<homeplace>", grid);

                // 导出所选列：条件页送出的列名(GetColumns 的 ColumnEN)各有其值
                string results = string.Concat(Regex.Matches(columns, "\"ColumnEN\":\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value + "=1|"));
                string path = Info + "QueryResult.aspx?params=" + Uri.EscapeDataString("a_username_l=档案甲|") + "&results=" + Uri.EscapeDataString(results);
                var form = Site.Form(site.GetText(path));
                form["ExportXlsBtn"] = "导出所选列";
                // The export button is posted with the page's own form fields. The reply redirects
                // to the generated file, whose Location uses backslashes that are turned into
                // slashes.
                var exported = site.Client.PostAsync(Site.Url + path, new System.Net.Http.FormUrlEncodedContent(form)).Result;
                string file = site.GetText(exported.Headers.Location.OriginalString.Replace('\\', '/'));
                foreach (string value in new[] { "13900002301", "2020-03-01", "江苏南京" })
                    Assert.Contains(value, file);

                // The condition is escaped with PublicFunction.escape and then URL-escaped for the
                // query string. jzr_Grid_ToExcel=1 returns the grid as an XML workbook.
                var export = site.Get(Info + "QueryResult.aspx?jzr_Grid_ToExcel=1&Condition=" + Uri.EscapeDataString(PublicFunction.escape(condition)));
                Assert.Equal("application/vnd.ms-excel", export.Content.Headers.ContentType.MediaType);
                string sheet = export.Content.ReadAsStringAsync().Result;
                Assert.Contains("<Workbook", sheet);
                Assert.Contains("档案甲", sheet);
                Assert.DoesNotContain("档案丙", sheet);

                string print = site.GetText(Info + "UserMusterPrint.aspx?ReportID=0&title=花名册&sAction=&Condition=" + Uri.EscapeDataString(PublicFunction.escape(condition)));
                Assert.Contains("档案乙", print);
                // The print page ends with a count line; the condition matches two employees, so
                // it reads 共2条记录.
                Assert.Contains("---共2条记录---", print);
            }
        }

        [Fact]
        public void TheDeskPresetsListTheirEmployees()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                var expected = new Dictionary<string, string> { { "Birthday", "2301" }, { "Trial", "2302" }, { "Desk4", "2301" }, { "Desk5", "2302" }, { "Desk6", "2304" }, { "Desk7", "2303" } };
                foreach (var e in expected)
                {
                    // With no terms before ┃, the text after it names a preset, which must list
                    // its seeded employee.
                    string grid = Unescape(site.Ajax(Page + "QueryResult", "Grid", new { PageSize = 50, CurrentPage = 1, Condition = "┃" + e.Key }));
                    Assert.Contains("OpenUser(" + e.Value + ")", grid);
                }
            }
        }

        [Fact]
        public void TheConditionBuilderReadsFieldNamesAsOperations()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Func<string, string> ids = p => string.Join(",", Regex.Matches(Unescape(site.Ajax(Page + "QueryResult", "Grid",
                    new { PageSize = 1000, CurrentPage = 1, Condition = p + "┃" })), @"OpenUser\((230[1-4])\)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(x => x));
                Assert.Equal("2301,2302", ids("a_departmentId_ee=1|"));
                // A birthday from and to pair given as month-day bounds selects only 2302.
                Assert.Equal("2302", ids("a_birthday_ff=05-01|a_birthday_tt=05-31|"));
                Assert.Equal("2302", ids("a_sex_e=2|"));
                Assert.Equal("2301", ids("a_homePlace_l=江苏|"));
                Assert.Equal("2303,2304", ids("a_isdifficulty_i=-1,3|a_departmentId_ee=2301|"));
                // The terms combine with and: post 4, WorkCompany set to on, and workDate up to
                // the end of 2026 leave 2301 and 2302.
                Assert.Equal("2301,2302", ids("a_Post_i=4|a_WorkCompany_nwc=on|a_workDate_t=2026-12-31|"));
            }
        }

        [Fact]
        public void TheRecordPagesOfTheEmployeeFileShowTheSeededRows()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("年度优秀员工", site.GetText(Info + "PerPunishmentsList.aspx?userid=2301"));
                // The view pages are opened by row ID read from the table; userName is passed as
                // x.
                string id = Site.Query("select ID from HR_Punishments where UserID=2301").Rows[0][0].ToString();
                Assert.Contains("全年无差错", site.GetText(Info + "PerPunishmentsView.aspx?id=" + id + "&userid=2301&userName=x"));

                Assert.Contains("2025 年度考核", site.GetText(Info + "UserAssessList.aspx?userid=2301"));
                id = Site.Query("select ID from HR_AssessOf where AssessUserID=2301").Rows[0][0].ToString();
                string view = site.GetText(Info + "UserAssessView.aspx?id=" + id + "&userid=2301&userName=x");
                Assert.Contains("工作业绩", view);
                Assert.Contains("52", view);

                string train = site.GetText(Info + "UserTrainAssess.aspx?userid=2301");
                Assert.Contains("安全生产", train);
                Assert.Contains("StudyClass.aspx?userid=2301", train);
                Assert.Contains("市安全培训中心", site.GetText(Info + "UserTrainAssess2.aspx?userid=2301"));
                Assert.Contains("南京市人才中心", site.GetText(Info + "ProcedureInfo.aspx?userid=2301"));
                Assert.Contains("手机号码改为", Unescape(site.Ajax(Page + "ChangeLogList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_KeyValue_I_=_2301§" })));
                Assert.Contains("新员工学习班", Unescape(site.Ajax(Page + "StudyClass", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_UserID_I_=_2301§" })));
                Assert.Contains("企业文化", Unescape(site.Ajax(Page + "StudyLesson", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_UserID_I_=_2301§" })));
            }
        }

        [Fact]
        public void SavingTheProcedureRowsReplacesThemAndARefusedRowKeepsTheOldOnes()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                long user = Site.NewUser(Site.Unique("sx"), 1, false);
                string path = Info + "ProcedureInfo.aspx?userid=" + user;
                // A form posts nodesnum6 as the row count and fields named type6_<row>_<field>,
                // here a single row 0.
                Func<string, Dictionary<string, string>> row = place => new Dictionary<string, string> { { "btnSave", "保存" }, { "nodesnum6", "1" },
                    { "type6_0_typeId", "1" }, { "type6_0_place", place }, { "type6_0_dealTime", "2024-05-06" }, { "type6_0_inOrOut", "1" }, { "type6_0_remark", "" } };
                site.Submit(path, site.GetText(path), row("市人才中心"));
                // a place longer than the column is refused: the saved row stays
                site.Submit(path, site.GetText(path), row(new string('长', 201)));
                // The user is new, so Rows[0] is the only procedure row and still holds the first
                // save.
                Assert.Equal("市人才中心", Site.Query("select place from HR_ProcedureInfo where userId=@U", "@U", user.ToString()).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void ATrainingEntryKeepsItsResultAndWhoChangedIt()
        {
            string content = Site.Unique("消防");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string path = Info + "UserTrainningEdit2.aspx?userid=2302&isAdd=1";
                site.Submit(path, site.GetText(path), new Dictionary<string, string> {
                    { "departmentId", "2301" }, { "post", "4" }, { "trainingDate", "2026-03-01" }, { "trainingContent", content },
                    { "trainintResult", "优秀" }, { "btnSave", "保存" } });
                var row = Site.Query("select ID, TrainingResult, UpdateUserID from HR_UserTraining where TrainingContent=@C", "@C", content).Rows[0];
                Assert.Equal("优秀", row["TrainingResult"].ToString());
                // UpdateUserID records who saved the entry and is expected to be 1 for the admin
                // login.
                Assert.Equal("1", row["UpdateUserID"].ToString());
                // isAdd=2 with the row ID opens the saved entry for editing, with the result
                // filled in.
                Assert.Contains("value=\"优秀\"", site.GetText(Info + "UserTrainningEdit2.aspx?userid=2302&isAdd=2&id=" + row["ID"]));
            }
        }

        [Fact]
        public void AClosedMonthCannotBeDeletedAddedAgainOrClosedTwice()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // GetLastClose answers text containing LastMonth:<digits>, and that month is added
                // as a one-month period.
                string last = Regex.Match(site.Ajax(Closing + "MonthClosingList", "GetLastClose", new { }).ToString(), @"LastMonth:(\d+)").Groups[1].Value;
                Assert.Contains("Code:1", Unescape(site.Ajax(Closing + "MonthClosingList", "Add", new { SaveString = "BeginMonth∝" + last + "§EndMonth∝" + last + "§CloseDay∝0§" })));
                string id = Site.Query("select ID from HR_MonthClosing where CloseMonth=@M", "@M", last).Rows[0][0].ToString();
                // 依次关账到本月
                for (int i = 0; i < 100 && Site.Query("select 1 from HR_MonthClosing where ID=@ID and IsClose=1", "@ID", id).Rows.Count == 0; i++)
                {
                    // GetCloseMonth names the current open period by ID. Closing it moves on to
                    // the next, and the loop stops once the added period is closed, after at most
                    // 100 rounds.
                    string current = Regex.Match(Unescape(site.Ajax(Closing + "MonthClosing", "GetCloseMonth", new { })), "\"ID\":\"(\\d+)\"").Groups[1].Value;
                    Assert.Contains("\"Code\":\"1\"", Unescape(site.Ajax(Closing + "MonthClosing", "Closing", new { SaveString = "ID∝" + current + "§" })));
                }
                // A closed period refuses deletion with 已关账, a second Add of the same month gives
                // Code:-1, and closing it again gives -1.
                Assert.Contains("已关账", Unescape(site.Ajax(Closing + "MonthClosingList", "Del", new { ID = id })));
                Assert.Contains("Code:-1", Unescape(site.Ajax(Closing + "MonthClosingList", "Add", new { SaveString = "BeginMonth∝" + last + "§EndMonth∝" + last + "§CloseDay∝0§" })));
                Assert.Contains("\"Code\":\"-1\"", Unescape(site.Ajax(Closing + "MonthClosing", "Closing", new { SaveString = "ID∝" + id + "§" })));
                // 人事变动页保存前以 GetCloseMonth 检查：都已关账时它起于最后关账期间的次日，关账月份的日期早于它
                DateTime closedEnd = (DateTime)Site.Query("select max(EndDate) from HR_MonthClosing where IsClose=1").Rows[0][0];
                Assert.Contains("\"BeginDate\":\"" + closedEnd.AddDays(1).ToString("yyyy-MM-dd"), Unescape(site.Ajax(Closing + "MonthClosing", "GetCloseMonth", new { })));
                // The transfer page calls CloseMonth( before saving, the check that compares
                // against this begin date.
                Assert.Contains("return CloseMonth(", site.GetText(Info + "DeptChangeAdd.aspx?userid=2301"));
                Assert.Contains(last, Unescape(site.Ajax(Closing + "MonthClosingLog", "Grid", new { PageSize = 20, CurrentPage = 1, condition = "" })));
            }
        }

        [Fact]
        public void PeriodsFollowEachOtherAndOpenOnesCanBeDeleted()
        {
            Site.Connect();
            Closing c = new Closing();
            var lastRow = c.GetLastClosing();
            // The next month follows the last CloseMonth (yyyyMM), or January 2026 when none
            // exists, so the new periods never overlap closed ones.
            DateTime next = lastRow.Rows.Count > 0 ? DateTime.ParseExact(lastRow.Rows[0]["CloseMonth"].ToString(), "yyyyMM", null).AddMonths(1) : new DateTime(2026, 1, 1);
            // Two months are added, beginning five days before the first month, with CloseDay 25.
            // For next = 2026-01-01 the first period runs from 2025-12-27 to 2026-01-25, and the
            // second begins 2026-01-26.
            Assert.Equal(1, c.Add("BeginMonth∝" + next.ToString("yyyy-MM") + "§EndMonth∝" + next.AddMonths(1).ToString("yyyy-MM") + "§BeginDate∝" + next.AddDays(-5).ToString("yyyy-MM-dd") + "§CloseDay∝25§").Code);
            var added = c.Query(" And A.CloseMonth IN('" + next.ToString("yyyyMM") + "','" + next.AddMonths(1).ToString("yyyyMM") + "')");
            Assert.Equal(2, added.Rows.Count);
            // Query lists the later month first, so Rows[1] is the first month added.
            var first = added.Rows[1];
            Assert.Equal(next.AddDays(24), (DateTime)first["EndDate"]);
            Assert.Equal(next.AddDays(25), (DateTime)added.Rows[0]["BeginDate"]);
            // A month that already exists gives -1.
            Assert.Equal(-1, c.Add("BeginMonth∝" + next.ToString("yyyy-MM") + "§EndMonth∝" + next.ToString("yyyy-MM") + "§").Code);
            // Both open periods are deleted in one call by comma-joined IDs, which leaves no row
            // for the month.
            Assert.Equal(1, c.Del(added.Rows[0]["ID"] + "," + first["ID"]).Code);
            Assert.Equal(0, c.Query(" And A.CloseMonth='" + next.ToString("yyyyMM") + "'").Rows.Count);
        }

        [Fact]
        public void ThePickListsOfferTheirChoices()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The condition page links to PostMore, the post picker checked next.
                Assert.Contains("PostMore.aspx", site.GetText(Info + "QueryCondition.aspx"));
                string posts = site.GetText("/PublicInfo/OfficeManagement/HumanResource/Training/PostMore.aspx");
                Assert.Contains("职员", posts);
                // The post picker returns its choice through selectReturn('PostSelected').
                Assert.Contains("selectReturn('PostSelected')", posts);
                Assert.Contains("年度考核表", site.GetText("/PublicInfo/OfficeManagement/HumanResource/Assess/AssessListMore.aspx"));
                Assert.Contains("[2026年3月]新员工入职培训", site.GetText("/PublicInfo/OfficeManagement/HumanResource/Training/LayoutMono.aspx"));
                Assert.Contains("王讲师(内)", site.GetText("/PublicInfo/OfficeManagement/HumanResource/Training/TeacherMono.aspx"));
                Assert.Contains("外聘赵老师", site.GetText("/PublicInfo/OfficeManagement/HumanResource/Training/TeacherMore.aspx"));
            }
        }
    }
}
