/*
 * Checks the pattern sales report page and the complaint and consultation dashboard methods
 * against seeded sales, complaints and consultations. Dates are counted back from today so that
 * the seeded "days ago" rows fall inside or outside each window. Day formats a date some days
 * back. Period builds the @BeginDate/@EndDate condition most dashboard methods take, and Draw
 * unescapes their answers. Report builds the report view URL from precinct, date range, garden
 * name and art flag. The second test of each pair probes each filter's boundary with windows that
 * just miss the seeded rows.
 */
using System;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The pattern sales report on the seeded sales of 统计园 4500 (not among the administrator's operator houses) -> 甲苑 4501 (signed twelve days ago: pattern 卧碑 30000 paid
    /// and 40000 with 5000 earnest, the art grave B01 of block 4500 80000 with 20000 earnest), and the complaint and consultation
    /// dashboards on the seeded complaints (three of the last three days, one forty days ago) and consultations.</summary>
    public class DashboardTests
    {
        /// <summary>
        /// The report page shows this text when no rows match.
        /// </summary>
        const string NoData = "无符合查询统计条件的数据记录！";
        const string Accuse = "WebRoot.DashBorad.AccuseChart";

        static string Day(int daysAgo)
        {
            return DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Both ends are given as days back from today, earlier date first. Period(3, 0) runs from
        /// three days ago to today.
        /// </summary>
        static string Period(int fromDaysAgo, int toDaysAgo)
        {
            return "@BeginDate∝" + Day(fromDaysAgo) + "§@EndDate∝" + Day(toDaysAgo) + "§";
        }

        static string Draw(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        static string Report(Site site, string precinct, int fromDaysAgo, int toDaysAgo, string yuan, string isArt)
        {
            // The garden name is Chinese, so it is URL-escaped. 全部苑 stands for all gardens. IsArt
            // "0" reports pattern graves and "1" art graves.
            return site.GetText("/ReportCenter/SaleReport/TombPatternSalesReportView.aspx?PrecinctID=" + precinct + "&BeginDate=" + Day(fromDaysAgo)
                + "&EndDate=" + Day(toDaysAgo) + "&YuanName=" + Uri.EscapeDataString(yuan) + "&IsArt=" + isArt);
        }

        [Fact]
        public void ThePatternReportSumsTheSalesOfEachPatternAndArtBlock()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("墓型销售统计表", site.GetText("/ReportCenter/ReportCenterIndex1.aspx?MenuID=2030"));
                string form = site.GetText("/ReportCenter/SaleReport/TombPatternSalesReport.aspx");
                Assert.Contains("统计园", form);
                Assert.Contains("甲苑", form);
                // The two 卧碑 sales total 30000 + 40000 = 70000 over 2 graves. Received is 30000
                // paid + 5000 earnest = 35000, which leaves 35000.
                const string row = "<td>统计园</td><td></td><td>4500</td><td>统计园-甲苑</td><td>卧碑</td><td>规格墓</td><td>70000.00</td><td>2</td><td>35000.00</td><td>35000.00</td>";
                Assert.Contains(row, Report(site, "4500", 12, 12, "全部苑", "0"));
                // A wider window filtered to garden 甲苑 gives the same row as the single day.
                Assert.Contains(row, Report(site, "4500", 20, 0, "甲苑", "0"));
                Assert.Contains("<th>BeginDate</th><td>" + Day(12) + "</td>", Report(site, "4500", 12, 12, "全部苑", "0"));
                // For the art grave, precinct 0 with IsArt 1 reports 1 grave at 80000, 20000
                // earnest received and 60000 outstanding.
                Assert.Contains("<td>4501</td><td>统计园-甲苑</td><td>艺术墓</td><td></td><td>1</td><td>80000.00</td><td>20000.00</td><td>60000.00</td>",
                    Report(site, "0", 12, 12, "甲苑", "1"));
            }
        }

        [Fact]
        public void ThePatternReportKeepsToTheContractDatesProjectAndGardenChosen()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // This window ends a day after the sale and the next one ends a day before it, so
                // both find nothing.
                Assert.Contains(NoData, Report(site, "4500", 11, 0, "全部苑", "0"));
                Assert.Contains(NoData, Report(site, "4500", 20, 13, "全部苑", "0"));
                Assert.Contains(NoData, Report(site, "6800", 12, 12, "全部苑", "0"));
                Assert.Contains(NoData, Report(site, "4500", 12, 12, "乙苑", "0"));
                // Precinct 0 leaves out 统计园, since that project is not among the administrator's
                // operator houses.
                Assert.DoesNotContain("统计园-甲苑", Report(site, "0", 12, 12, "全部苑", "0"));
                Assert.DoesNotContain("统计园-甲苑", Report(site, "0", 12, 12, "报苑", "1"));
            }
        }

        [Fact]
        public void AContractSignedOnTheSalesPageCountsUnderItsGravesProjectAndPattern()
        {
            string grave = Site.Unique("墓"), buyer = Site.Unique("客"), pattern = Site.Unique("型");
            // A new pattern is created under garden 4501 of precinct 4500, so that its report row
            // can only come from this test's sale.
            string patternId = Site.Query("insert into CRM_RoomPattern(PatternID,RoomPatternName,BelongHouseName,GraveNum,HouseID,PrecinctID) values(@N,@N,'统计园-甲苑','2',4501,4500) select SCOPE_IDENTITY()", "@N", pattern).Rows[0][0].ToString();
            string house = Site.Query("insert into Crm_HouseInfo(ParentID,ResName,HouseName,AncestorID,ResKind,PrecinctID) values(4501,@N,'统计园-甲苑-'+@N,'|0|4500|4501|','5',4500) select SCOPE_IDENTITY()", "@N", grave).Rows[0][0].ToString();
            Site.Query("insert into CRM_RoomInfo(HouseID,RoomStatus,GraveNum,TombPrice,RoomPatternID) values(@H,'1000000000','2',40000,@P)", "@H", house, "@P", patternId);
            // The buyer is seeded with type '11000'.
            string customer = Site.Query("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType,MobilePhone) values(@N,'11000','13900000000') select SCOPE_IDENTITY()", "@N", buyer).Rows[0][0].ToString();
            string negotiation = Site.Query("insert into Lmgl_Charge_Negotiation(CustomerID,BusinessID,Status,OpUserID) values(@C,@N,2,1) select SCOPE_IDENTITY()", "@C", customer, "@N", Site.Unique("XT")).Rows[0][0].ToString();
            Site.Query("insert into Lmgl_Charge_Choose(NegotiationID,HouseID,RoomPatternID,IsObligate,OpUserID) values(@N,@H,@P,0,1)", "@N", negotiation, "@H", house, "@P", patternId);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                const string ns = "WebRoot.MausoleumManagement.Sales.";
                // The contract is dated 100 days back, away from the other seeded sales, and
                // EarnestSum is 0.
                string record = "NegotiationID∝" + negotiation + "§CustomerID∝" + customer + "§HouseID∝" + house + "§RoomPatternID∝" + patternId + "§ContractID∝" + Site.Unique("HT")
                    + "§ContractDate∝" + Day(100) + "§Emptor∝" + buyer + "§EmptorPhone∝13900000000§TombPrice∝40000§DiscountRate∝100§EarnestSum∝0§ContractUserID∝1§DepartmentID∝3500§DiscountApproveUserID∝0§Charges∝§";
                string id = site.Ajax(ns + "TombBuyDetail", "AddTombBuy", new { insert_string = record }).ToString();
                // AddTombBuy takes the contract's precinct from the chosen grave, here 4500.
                Assert.Equal("4500", Site.Query("select PrecinctID from Lmgl_Charge_TombBuy where ID=@I", "@I", id).Rows[0][0].ToString());
                // The sale is submitted and then approved before the report is read. Both steps
                // must answer "0|".
                Assert.StartsWith("0|", site.Ajax(ns + "TombBuyList", "SubmitCheck", new { ID = id }).ToString());
                Assert.StartsWith("0|", site.Ajax(ns + "ContractCheckList", "Check", new { ID = id }).ToString());
                // The charged sum is read back from the row rather than computed here.
                string sum = Site.Query("select ActualChargeSum from Lmgl_Charge_TombBuy where ID=@I", "@I", id).Rows[0][0].ToString();
                // One grave, with nothing received (no earnest), so all of the sum is outstanding.
                Assert.Contains("<td>" + pattern + "</td><td>规格墓</td><td>" + sum + "</td><td>1</td><td>0.00</td><td>" + sum + "</td>", Report(site, "4500", 100, 100, "甲苑", "0"));
            }
        }

        [Fact]
        public void TheComplaintDashboardCountsTheSeededComplaints()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("WebRoot.DashBorad.AccuseChart", site.GetText("/DashBorad/AccuseChart.aspx"));
                string types = Draw(site, Accuse, "Draw1", new { Condition = Period(3, 0) });
                // 墓位服务 has 3 complaints in the window, and its slice links to the sub-chart for
                // type 4500.
                Assert.Contains("<set name=\"墓位服务\" isSliced=\"0\"  value=\"3\"  link=\"javascript:Draw1_1('4500',", types);
                // 销售服务 has no slice, yet it appears in the table with a link to type 4503.
                Assert.DoesNotContain("销售服务\" isSliced", types);
                Assert.Contains("<tr><td class=\"TdLeft\">销售服务</td><td><a href=\"javascript:Draw1_1('4503',", types);
                Assert.EndsWith("<tr><td class=\"TdLeft\">总计</td><td>3</td></tr>", types);
                string sub = Draw(site, Accuse, "Draw1_1", new { ServicesTypeID = 4500, Condition = Period(3, 0) });
                // Sub-type 墓碑维修 counts 2. Its link carries the window's dates and the sub-type ID
                // 4501.
                Assert.Contains("<set label=\"墓碑维修\"  value=\"2\"  link=\"javascript:ShowComplaintListByServicesTypeID('" + Day(3) + "','" + Day(0) + "','4501','墓碑维修');\" />", sub);
                Assert.Contains("<set label=\"绿化保洁\"  value=\"1\"", sub);
                // Draw3 takes its window as "begin~end", not as a Period condition.
                string upgrade = Draw(site, Accuse, "Draw3", new { Condition = Day(3) + "~" + Day(0) });
                Assert.Contains("<set label='黄色'  value='1' color='f4fe00'  link=\"JavaScript:ShowComplaintList('" + Day(3) + "','" + Day(0) + "','2');\"/>", upgrade);
                Assert.Contains("<tr><td class=\"TdLeft\">橙色</td><td>1</td></tr><tr><td class=\"TdLeft\">红色</td><td>0</td></tr>", upgrade);
                // Repair fees 150 plus company-borne 200 plus contractor-borne 0 total 350.
                Assert.Contains("\"WXFee_XJ\":\"150.00\",\"PCFee_GSCD_XJ\":\"200.00\",\"PCFee_SGDWCD_XJ\":\"0.00\",\"HJ\":\"350.00\"", Draw(site, Accuse, "Draw2", new { Condition = Period(3, 0) }));
                // Of 3 complaints 2 are finished, taking 1.5 days on average.
                Assert.Equal("({\"ComplaintCount\":\"3\",\"FinishedCount\":\"2\",\"AvgDays\":\"1.5\"})", Draw(site, Accuse, "Draw5", new { Condition = Period(3, 0) }));
                // 2 finished of 3 gives 66.7 percent.
                Assert.Equal("({\"TotalCount\":\"3\",\"FinishedCount\":\"2\",\"UnfinishedCount\":\"1\",\"CompleteRate\":\"66.7\"})", Draw(site, Accuse, "Draw4", new { Condition = Period(3, 0) }));
                Assert.Contains("WebRoot.DashBorad.ConsultChart", site.GetText("/DashBorad/ConsultChart.aspx"));
                // The 2 consultations split as one 墓位 and one 价格; the other kinds are 0.
                Assert.Equal("({\"ZXCount\":\"2\",\"MWZX\":\"1\",\"JGZX\":\"1\",\"FWZX\":\"0\",\"QTZX\":\"0\"})", Draw(site, "WebRoot.DashBorad.ConsultChart", "Draw1", new { Condition = Period(3, 0) }));
            }
        }

        [Fact]
        public void TheDashboardProceduresCountTheDaysOfThePeriodOnly()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Draw1's answer is parts joined by ※; the first part holds the chart sets.
                Assert.Contains("value=\"2\"", Draw(site, Accuse, "Draw1", new { Condition = Period(2, 2) }).Split('※')[0]);
                // From forty to four days back only the old complaint counts, so the total is 1.
                Assert.EndsWith("<td>1</td></tr>", Draw(site, Accuse, "Draw1", new { Condition = Period(40, 4) }));
                Assert.Contains("<tr><td class=\"TdLeft\">红色</td><td>1</td></tr>", Draw(site, Accuse, "Draw3", new { Condition = Day(50) + "~" + Day(4) }));
                // The old complaint alone is finished, with an average of 4.0 days.
                Assert.Equal("({\"ComplaintCount\":\"1\",\"FinishedCount\":\"1\",\"AvgDays\":\"4.0\"})", Draw(site, Accuse, "Draw5", new { Condition = Period(40, 40) }));
                // The fees counted in the three-days-to-today window do not fall in the last two
                // days.
                Assert.Contains("\"HJ\":\"0.00\"", Draw(site, Accuse, "Draw2", new { Condition = Period(2, 0) }));
                Assert.Contains("\"ZXCount\":\"1\",\"MWZX\":\"1\"", Draw(site, "WebRoot.DashBorad.ConsultChart", "Draw1", new { Condition = Period(45, 45) }));
                // Neither the consultation of forty-five days back nor the recent ones fall in
                // this window.
                Assert.Equal("({\"ZXCount\":\"0\",\"MWZX\":\"0\",\"JGZX\":\"0\",\"FWZX\":\"0\",\"QTZX\":\"0\"})", Draw(site, "WebRoot.DashBorad.ConsultChart", "Draw1", new { Condition = Period(44, 2) }));
            }
        }
    }
}
