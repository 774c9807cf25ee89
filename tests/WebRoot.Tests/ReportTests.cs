using System;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The report centre on the seeded sale HT4750 (松鹤园 -> 鹤苑 -> 2号, contract 30 days ago, 48000) and its
    /// payment SJ6800 (two days ago).</summary>
    public class ReportTests
    {
        const string NoData = "无符合查询统计条件的数据记录！";

        static string Day(int daysAgo)
        {
            return DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");
        }

        [Fact]
        public void TheReportMenuListsItsReports()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string index = site.GetText("/ReportCenter/ReportCenterIndex1.aspx?MenuID=2030");
                Assert.Contains("销售报表", index);
                Assert.Contains("linkReport(\"/ReportCenter/SaleReport/TombSalesDetailReport.aspx\")", index);
                Assert.Contains("linkReport(\"/ReportCenter/PropertyReport/CashDailyReport.aspx\")", index);
                string sales = site.Ajax("webroot.ReportCenter.ReportSales", "GetSalesReport", new { }).ToString();
                Assert.Contains("墓位销售汇总表", sales);
                Assert.DoesNotContain("现金日报表", sales);
                Assert.Contains("现金日报表", site.Ajax("webroot.ReportCenter.ReportFinance", "GetSalesReport", new { }).ToString());
            }
        }

        [Fact]
        public void TheSalesReportSumsTheSalesOfEachGardenInTheDatesAndProjectChosen()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("鹤苑", site.GetText("/ReportCenter/SaleReport/TombSalesDetailReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombSalesDetailReportView.aspx?PrecinctID={0}&BeginDate={1}&EndDate={2}&YuanName={3}";
                string report = site.GetText(string.Format(view, 4750, Day(30), Day(30), ""));
                Assert.Contains("<td>松鹤园</td><td>鹤苑</td><td>1</td><td>48000.00</td><td>48000.00</td><td>48000.00</td>", report);
                Assert.Contains("<td>" + Day(30) + "</td>", report);
                Assert.Contains("<td>1</td><td>48000.00</td>", site.GetText(string.Format(view, 0, Day(31), Day(30), "鹤苑")));
                Assert.Contains(NoData, site.GetText(string.Format(view, 4750, Day(29), Day(0), "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, 4700, Day(30), Day(30), "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, 4750, Day(30), Day(30), "松苑")));
            }
        }

        [Fact]
        public void TheCashReportListsThePaymentsOfTheDay()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("现金日报表", site.GetText("/ReportCenter/PropertyReport/CashDailyReport.aspx"));
                string view = "/ReportCenter/PropertyReport/CashDailyReportView.aspx?PrecinctID=0&UserID=1&BeginUsedDate={0}&EndUsedDate={0}&ContractId={1}&YuanName=";
                string report = site.GetText(string.Format(view, Day(2), ""));
                Assert.Contains("<td>SJ6800</td><td>HT4750</td><td>周看墓</td><td>松鹤园-鹤苑-2号</td><td>48000.00</td>", report);
                Assert.Contains("<th>BeginUsedDate</th><td>" + Day(2) + "</td>", report);
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(1), "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(2), "HT9999")));
            }
        }
    }
}
