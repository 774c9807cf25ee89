/*
 * Checks the report centre pages and their Ajax searches against the seeded sale described on the
 * class. Each fact logs in as admin and fills a string.Format template of query-string filters. It
 * then asserts either a row of expected table cells or the no-data message. Dates come from Day
 * relative to today, so the seeded rows must also be dated relative to the day of the run. The
 * month analysis fact first runs the summary procedure itself, then reads the summed months
 * through Ajax.
 */
using System;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The report centre on the seeded sale HT6800 (报表园 6800 -> 报苑 -> 1号, signed 20 days ago by the administrator in
    /// 墓园销售部 3500, 50000 at 90% = 45000, paid) and its payment SJ6800 two days ago.</summary>
    public class ReportTests
    {
        /// <summary>
        /// This is the text every view renders when no row matches, so it is the expected outcome
        /// of each excluding filter.
        /// </summary>
        const string NoData = "无符合查询统计条件的数据记录！";

        static string Day(int daysAgo)
        {
            // Day(0) is today and Day(20) is twenty days earlier, both without time. The
            // yyyy-MM-dd form is what the views take in their date parameters.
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
                // Both Ajax types answer GetSalesReport with no arguments. The cash daily report
                // is expected only in the finance list, not the sales one.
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
                Assert.Contains("报苑", site.GetText("/ReportCenter/SaleReport/TombSalesDetailReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombSalesDetailReportView.aspx?PrecinctID={0}&BeginDate={1}&EndDate={2}&YuanName={3}";
                // A one-day range on the signing day with precinct 6800 and the all-blocks value
                // finds the single sale.
                string report = site.GetText(string.Format(view, 6800, Day(20), Day(20), "全部苑"));
                // The cells are precinct, block, count 1, price 50000, and 45000 twice; 45000 is
                // 50000 at 90%.
                Assert.Contains("<td>报表园</td><td>报苑</td><td>1</td><td>50000.00</td><td>45000.00</td><td>45000.00</td>", report);
                // The view also echoes each filter back as a header and value pair.
                Assert.Contains("<th>BeginDate</th><td>" + Day(20) + "</td>", report);
                // Precinct 0 with a two-day range still finds the sale through the block name
                // alone.
                Assert.Contains("<td>报苑</td><td>1</td><td>50000.00</td>", site.GetText(string.Format(view, 0, Day(21), Day(20), "报苑")));
                // Each of these narrows one filter past the sale: a range starting Day(19),
                // precinct 4700, or a block with another name.
                Assert.Contains(NoData, site.GetText(string.Format(view, 6800, Day(19), Day(0), "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, 4700, Day(20), Day(20), "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, 6800, Day(20), Day(20), "松苑")));
                // The shop summary takes the same parameters, so only the page name in the
                // template is swapped.
                string shop = site.GetText(string.Format(view.Replace("TombSalesDetailReportView", "ShopSalesSummaryReportView"), 6800, Day(20), Day(20), "全部苑"));
                Assert.Contains("<td>报表园</td><td>报苑</td><td>1</td><td>50000.00</td>", shop);
            }
        }

        [Fact]
        public void TheSalesRankRanksSalesmenAndCountsDepartmentsInTheDepartmentChosen()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("墓园销售部", site.GetText("/ReportCenter/SaleReport/TombSalesRankReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombSalesRankReportView.aspx?PrecinctID=6800&BeginDate={0}&EndDate={0}&BlockName=&PaidStatus={1}&Department={2}";
                string report = site.GetText(string.Format(view, Day(20), "", "3500"));
                // Rank 1 comes first with the salesman, department, count 1 and 45000, followed by
                // a department count of 1.
                Assert.Contains("<td>1</td><td>系统管理员</td><td>墓园销售部</td><td>1</td><td>45000.00</td><td>1</td><td>墓园销售部</td>", report);
                Assert.Contains("<th>FDepartment0</th>", report);
                // PaidStatus 3 keeps the sale, while PaidStatus 1, department 1 or the day before
                // the signing each leave no rows.
                Assert.Contains("45000.00", site.GetText(string.Format(view, Day(20), "3", "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(20), "1", "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(20), "", "1")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(21), "", "")));
            }
        }

        [Fact]
        public void TheMonthAnalysisShowsTheMonthsTheDailyRunSummed()
        {
            // This is the month of the signing day in yyyy-MM form, as the procedure and the Ajax
            // results expect.
            string month = DateTime.Today.AddDays(-20).ToString("yyyy-MM");
            Site.Connect();
            COSystemLib.Base.ParameterList param = new COSystemLib.Base.ParameterList();
            param.addParameter("@InitMonth", System.Data.SqlDbType.VarChar, 0, month);
            // The procedure sums that month into the table the Ajax search reads. A negative Code
            // fails the fact, with Summary as the message.
            COSystemLib.Base.ReturnCode rc = COSystemLib.DataSource.RunProc("Report_TombMonthaAalysisSearch", param, new System.Data.DataTable());
            Assert.True(rc.Code >= 0, rc.Summary);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("报表园", site.GetText("/ReportCenter/SaleReport/TombMonthaAalysisReport.aspx"));
                const string type = "webroot.ReportCenter.SaleReport.TombMonthaAalysisReport";
                // Days 01 to 28 exist in every month, so the range holds whatever month the
                // signing falls in. Every value in the reply is a quoted string.
                string found = site.Ajax(type, "Search", new { projectId = 6800, blockId = 6801, beginDate = month + "-01", endDate = month + "-28" }).ToString();
                Assert.Contains("\"Month\":\"" + month + "\",\"PrecinctID\":\"6800\",\"PrecinctName\":\"报表园\",\"BlockID\":\"6801\",\"BlockName\":\"报苑\",\"SaleCount\":\"1\",\"SaleSum\":\"45000.00\",\"PaidSum\":\"45000.00\"", found);
                // Precinct 4700 and a year with no sales must both leave the seeded precinct out.
                Assert.DoesNotContain("报表园", site.Ajax(type, "Search", new { projectId = 4700, blockId = 0, beginDate = month + "-01", endDate = month + "-28" }).ToString());
                Assert.DoesNotContain("报表园", site.Ajax(type, "Search", new { projectId = 0, blockId = 0, beginDate = "2000-01-01", endDate = "2000-12-31" }).ToString());
            }
        }

        [Fact]
        public void TheContractDetailListsTheContractsInTheAmountDiscountAndDepartmentChosen()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("全部部门", site.GetText("/ReportCenter/SaleReport/TombSalesContractDetailReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombSalesContractDetailReportView.aspx?PrecinctID=6800&YuanName=全部苑&BeginContractDate={0}&EndContractDate={0}"
                    + "&BeginActualChargeSum={1}&EndActualChargeSum=&Department={2}&HasDisRate={3}&PaidStatus=&BusinessUserID=&CheckUserId=";
                // The amount lower bound 45000 equals the sale's amount, department 3500 is the
                // seller's, and HasDisRate 1 keeps discounted sales.
                string report = site.GetText(string.Format(view, Day(20), "45000", "3500", "1"));
                Assert.Contains("<td>HT6800</td>", report);
                // The cells are grave path, price 50000, discount 90.00, 45000 twice and the paid
                // label.
                Assert.Contains("<td>钱报表</td><td>报表园-报苑-1号</td><td>50000.00</td><td>90.00</td><td>45000.00</td><td>45000.00</td><td>已收款</td>", report);
                // Raising the lower bound to 45001 excludes the 45000 sale. HasDisRate 0 and
                // department 1 exclude it too.
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(20), "45001", "", "")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(20), "", "", "0")));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(20), "", "1", "")));
            }
        }

        [Fact]
        public void TheSourceAndPriceSummariesCountTheContractsOfTheDates()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("报表园", site.GetText("/ReportCenter/SaleReport/CustomerSourceReport.aspx"));
                string view = "/ReportCenter/SaleReport/{0}ReportView.aspx?PrecinctID={1}&BeginDate={2}&EndDate={2}&YuanName=全部苑";
                // The {0} slot picks the report page. Precinct 4750 holds another seeded contract
                // with one row of 48000 on Day(30), and a range on Day(29) misses it.
                Assert.Contains("<td>来访</td><td>1</td><td>48000.00</td>", site.GetText(string.Format(view, "CustomerSource", 4750, Day(30))));
                Assert.Contains(NoData, site.GetText(string.Format(view, "CustomerSource", 4750, Day(29))));
                // The price summary adds the difference 50000 − 45000 = 5000 between the list
                // price and the actual amount.
                Assert.Contains("<td>报苑</td><td>1</td><td>50000.00</td><td>45000.00</td><td>5000.00</td><td>45000.00</td>",
                    site.GetText(string.Format(view, "SalesPrice", 6800, Day(20))));
            }
        }

        [Fact]
        public void TheQuitDetailListsTheQuitsOfTheDates()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("退墓日期", site.GetText("/ReportCenter/SaleReport/TombQuitDetailReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombQuitDetailReportView.aspx?PrecinctID=6800&YuanName=报苑&BeginQuitDate={0}&EndQuitDate={0}"
                    + "&BeginContractDate={1}&EndContractDate=&BeginQuitPaidDate=&EndQuitPaidDate=&BusinessUserID=";
                // The quit date filter is Day(5), and the contract date lower bound is Day(20),
                // the signing day.
                string report = site.GetText(string.Format(view, Day(5), Day(20)));
                Assert.Contains("<td>HT6800</td><td>钱报表</td><td>报表园-报苑-1号</td>", report);
                Assert.Contains("<td>45000.00</td>", report);
                Assert.Contains("<td>40000.00</td>", report);
                // Moving the quit day to Day(4), or the contract lower bound past the signing to
                // Day(19), leaves no rows.
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(4), Day(20))));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(5), Day(19))));
            }
        }

        [Fact]
        public void TheChangeDetailListsTheChangesOfTheDates()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("换墓日期", site.GetText("/ReportCenter/SaleReport/TombChangeDetailReport.aspx"));
                string view = "/ReportCenter/SaleReport/TombChangeDetailReportView.aspx?PrecinctID=6800&YuanName=全部苑&BeginChangeDate={0}&EndChangeDate={0}"
                    + "&BeginContractDate=&EndContractDate=&BusinessUserID=";
                // The change on Day(3) moves the sale from grave 1 to grave 2 of the same block;
                // Day(2) finds nothing.
                Assert.Contains("<td>HT6800</td><td>钱报表</td><td>报表园-报苑-1号</td><td>报表园-报苑-2号</td>", site.GetText(string.Format(view, Day(3))));
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(2))));
            }
        }

        [Fact]
        public void TheSaleableTombsAreTheGravesForSaleInTheGardenChosen()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("鹤苑", site.GetText("/ReportCenter/SaleReport/TombCanSaleDetail.aspx"));
                // In block 4751 only grave 1 is listed, at 46000, and grave 2 is expected to stay
                // out.
                string report = site.GetText("/ReportCenter/SaleReport/TombCanSaleDetailReportView.aspx?PrecinctID=4750&BlockId=4751");
                Assert.Contains("<td>松鹤园</td><td>鹤苑</td><td>松鹤园-鹤苑-1号</td><td>1</td><td>46000.00</td>", report);
                Assert.DoesNotContain("松鹤园-鹤苑-2号", report);
                // Another block, 4701, must list none of block 4751's graves.
                Assert.DoesNotContain("松鹤园-鹤苑", site.GetText("/ReportCenter/SaleReport/TombCanSaleDetailReportView.aspx?PrecinctID=0&BlockId=4701"));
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
                // The payment SJ6800 is found by a one-day range on Day(2), with UserID 1 and no
                // contract filter.
                string report = site.GetText(string.Format(view, Day(2), ""));
                Assert.Contains("<td>SJ6800</td><td>HT6800</td><td>钱报表</td><td>报表园-报苑-1号</td><td>45000.00</td><td>系统管理员</td>", report);
                Assert.Contains("<th>BeginUsedDate</th><td>" + Day(2) + "</td>", report);
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(1), "")));
                // An unknown contract number empties the list just as Day(1) does.
                Assert.Contains(NoData, site.GetText(string.Format(view, Day(2), "HT9999")));
                // The detail view takes the same parameters, here narrowed to HT6800, and sums
                // that contract's payments.
                string sum = site.GetText(string.Format(view.Replace("CashDailyReportView", "CashDetailReportView"), Day(2), "HT6800"));
                Assert.Contains("<td>HT6800</td><td>钱报表</td><td>报表园-报苑-1号</td><td>0</td><td>45000.00</td><td>0</td><td>45000.00</td>", sum);
                // The ac value switches the view between contract rows (1) and a department row
                // (2) under the same filters.
                string paid = "/ReportCenter/PropertyReport/SalesContractPaidReportView.aspx?ac={0}&PrecinctID=6800&YuanName=全部苑&Department={1}&BeginUsedDate={2}&EndUsedDate={2}"
                    + "&BeginContractDate=&EndContractDate=&BusinessUserID=&ContractId=&CustomerName=&HouseName=";
                Assert.Contains("<td>HT6800</td><td>钱报表</td><td>报表园-报苑-1号</td>", site.GetText(string.Format(paid, 1, "3500", Day(2))));
                // The department row shows count 1, 45000 twice and 0.00.
                Assert.Contains("<td>墓园销售部</td><td>1</td><td>45000.00</td><td>45000.00</td><td>0.00</td>", site.GetText(string.Format(paid, 2, "", Day(2))));
                Assert.Contains(NoData, site.GetText(string.Format(paid, 1, "", Day(1))));
            }
        }
    }
}
