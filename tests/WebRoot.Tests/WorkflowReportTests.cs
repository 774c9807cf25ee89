using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Workflow reports (the report frame, the grid and the chart over the engine's tasks, their period, quick
    /// search, drill link and export) and the printing of workflow forms and of construction and burial orders, on the
    /// seeded tasks: 请假申请 in March 2020 two approved and one rejected, in April 2020 one running; the construction
    /// orders' tasks 5500 (running), 5501 (finished, every check passed) and the burial 5520.</summary>
    public class WorkflowReportTests
    {
        const string March = "&pt=Month&y=2020&q=1&m=3&df=2020-03-01&dt=2020-03-31";

        static Site Admin()
        {
            Site site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        static string Report(string page, string report)
        {
            return "/BPMSite/Reports/" + page + "?rpt=" + Uri.EscapeDataString(report);
        }

        /// <summary>The cells of the grid's rows, tags dropped: "请假申请|3|0|2|1".</summary>
        static List<string> Rows(string html)
        {
            var rows = new List<string>();
            Match grid = Regex.Match(html, "<table[^>]*id=\"_gridMain\".*?</table>", RegexOptions.Singleline);
            foreach (Match tr in Regex.Matches(grid.Value, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
            {
                var cells = new List<string>();
                foreach (Match td in Regex.Matches(tr.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline))
                    cells.Add(WebUtility.HtmlDecode(Regex.Replace(td.Groups[1].Value, "<[^>]+>", "")).Trim());
                if (cells.Count > 0)
                    rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        [Fact]
        public void AWorkflowReportCountsTheSeededTasksInItsGridAndItsChart()
        {
            using (Site site = Admin())
            {
                string frame = site.GetText("/BPMSite/Reports/Default.aspx");
                Assert.Contains(("DefaultView.aspx?rpt=" + Uri.EscapeDataString("/流程任务统计") + "\"").ToLower(), frame.ToLower());
                Assert.Contains("ColumnView.aspx?rpt=", frame);
                Assert.Contains("_reportBody", frame);

                string grid = site.GetText(Report("DefaultView.aspx", "/流程任务统计") + March);
                Assert.Contains("请假申请|3|0|2|1", Rows(grid));
                Assert.Contains("2020-03-01 00:00:00 → 2020-03-31 23:59:59", grid);

                string chart = site.GetText(Report("ColumnView.aspx", "/流程任务统计图") + March);
                Match table = Regex.Match(chart, "<table class=\"Chart\".*?</table>", RegexOptions.Singleline);
                Assert.Contains("<caption>流程任务统计</caption>", table.Value);
                Assert.Matches("<td>请假申请</td><td><div[^>]*></div> 3</td><td><div[^>]*></div> 2</td>", table.Value);
                Assert.Contains("data-chart-type=\"Column\"", table.Value);
            }
        }

        [Fact]
        public void TheReportsPeriodQuickSearchChartTypeDrillLinkAndExportFilterTheTasks()
        {
            using (Site site = Admin())
            {
                string path = Report("DefaultView.aspx", "/流程任务统计");
                string page = site.GetText(path + March);
                // The period picker: the second quarter holds only the running request of April; the year all four.
                string quarter = site.Submit(path + March, page, new Dictionary<string, string> { { "_periodPicker$pt", "Quarter" }, { "_periodPicker$q", "2" } });
                Assert.Contains("请假申请|1|1|0|0", Rows(quarter));
                string year = site.Submit(path + March, page, new Dictionary<string, string> { { "_periodPicker$pt", "Year" } });
                Assert.Contains("请假申请|4|1|2|1", Rows(year));
                string period = site.Submit(path + March, page, new Dictionary<string, string> { { "_periodPicker$pt", "Period" }, { "_periodPicker$df", "2020-03-10" }, { "_periodPicker$dt", "2020-03-20" } });
                Assert.Contains("请假申请|2|0|1|1", Rows(period));

                // The quick search: a process name that matches none leaves the grid empty.
                string none = site.Submit(path + March, page, new Dictionary<string, string> { { "_quickSearch$ProcessName", "没有这个流程" } });
                Assert.Empty(Rows(none));
                Assert.Contains("没有这个流程", none);

                // The process name links to the detail report of that process and period; its task ids open the read form.
                Match link = Regex.Match(page, "href=\"(DefaultView.aspx\\?rpt=[^\"]*lf=[^\"]*)\"");
                Assert.True(link.Success);
                string detail = site.GetText("/BPMSite/Reports/" + WebUtility.HtmlDecode(link.Groups[1].Value));
                List<string> rows = Rows(detail);
                Assert.Equal(3, rows.Count);
                Assert.StartsWith("6500|QJ202003050001|请假申请|年假|admin|Approved", rows[0]);
                Assert.Contains("../Forms/Read.aspx?tid=6500", detail);

                // The chart type chosen is every series' type.
                string cpath = Report("ColumnView.aspx", "/流程任务统计图") + March;
                string chart = site.GetText(cpath);
                Assert.Contains("data-chart-type=\"Bar\"", site.Submit(cpath, chart, new Dictionary<string, string> { { "_cmbChartType", "Bar" }, { "_btnChangeChartType", "更改图表类型" } }));

                // The export sends the rows from the start row on as an Excel sheet.
                string excel = site.Submit(path + March, page, new Dictionary<string, string> { { "_edtExpStartRow", "1" }, { "_edtExpRows", "10" }, { "_Export", "导出到Excel" } });
                Assert.Contains("<th>ProcessName</th><th>Total</th>", excel);
                Assert.Contains("<td>请假申请</td><td>3</td>", excel);
            }
        }

        static string Print(Site site, string page, int taskID, string bookmarks, string comments)
        {
            return site.Post("/BPMSite/Print/" + page, new Dictionary<string, string> {
                { "taskid", taskID.ToString() }, { "hdnTemplate", "../Forms/请假单.doc" }, { "hdnPrintBookmark", bookmarks }, { "hdnCommentBookmark", comments } });
        }

        [Fact]
        public void AFinishedFormAndAConstructionOrderPrintWithTheirDataAndSignOffs()
        {
            using (Site site = Admin())
            {
                var form = Site.Form(Print(site, "PrintForm.aspx", 6500, "Title,Days", "审批"));
                Assert.StartsWith("Title###年假$$$Days###3$$$审批###同意休假\r\n系统管理员 2020-03-06", form["hdnAll"]);

                string sheet = Print(site, "PrintTombConstructionForm.aspx", 5501, "", "工程施工,工程部验收,营销部验收,客户验收");
                Assert.Contains("<span id=\"lbFrontFile\">慈母之墓</span>", sheet);
                Assert.Contains("<td class=\"newLeftSplit\" id=\"tdChargeItem\" width=\"25%\">碑文刻字</td>", sheet);
                Assert.Matches("<span id=\"lbProjectDutyPerson\">已按设计图完工<br>系统管理员 \\d{4}-\\d\\d-\\d\\d</span>", sheet);
                Assert.Contains("<span id=\"lbCustomerCheckPerson\">客户满意<br>", sheet);
            }
        }

        [Fact]
        public void ConstructionBurialAndConfirmationPrintsCarryTheirRowsPicturesAndLinks()
        {
            using (Site site = Admin())
            {
                var order = Site.Form(Print(site, "PrintTombConstruction.aspx", 5500, "Proposer,TombAddress", ""));
                Assert.Equal("Proposer###钱建墓$$$TombAddress###安息园-安区-1号", order["hdnAll"]);
                Assert.Equal("碑文刻字∝40.00∝20.00∝800.00∝金箔∝§墓盖∝1.00∝400.00∝400.00∝§", order["hdnSubject"]);
                Assert.EndsWith("/FileUpload/DownloadFile.aspx?md=task&tid=5500&did=&storepath=1", order["hdFPath"]);

                Assert.Equal("钱先人∝§钱老太∝§", Site.Form(Print(site, "PrintTombBury.aspx", 5520, "BuryContent", ""))["hdnSubject"]);
                var confirm = Print(site, "PrintTombCustomerConfirm.aspx", 5501, "", "");
                Assert.Equal("正面碑文∝慈母之墓.jpg", Site.Form(confirm)["hdnSubject"]);
                Assert.Contains("../Forms/04_garsano/客户碑文确认单.doc", confirm);
                Assert.Equal("正面碑文∝慈母之墓.jpg", Site.Form(Print(site, "PrintNewTombConstruction.aspx", 5501, "", ""))["hdnSubject"]);

                // Without a task the page says it was not reached the proper way.
                Assert.Contains("没有通过正规途径", Print(site, "PrintForm.aspx", 0, "", ""));
            }
        }
    }
}
