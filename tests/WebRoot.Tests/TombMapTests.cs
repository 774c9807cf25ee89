/*
 * Drives the tomb map, tomb search and sales statistics against the seeded cemetery tree. Several
 * tests move the same graves, so each test first writes the statuses it depends on straight into
 * CRM_RoomInfo, and some put them back afterwards. A status is a ten-digit code, and the answers
 * name the codes: 1000000000 is 可售 and 1001100000 is 销控预定. Counted and Searched let a test compare
 * the statistics with the search for the same status.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The tomb map, tomb search and sales statistics on the seeded cemetery 长青园 (4700) -> 柏苑 (4701) -> 一区 (4702)
    /// -> 1排 (4703: graves 4711..4714) and 2排 (4704: 4721 预留, 4722 未开放); negotiation 4700 of customer 周看墓.</summary>
    public class TombMapTests
    {
        const string Map = "WebRoot.MausoleumManagement.Tomb.HouseMap";
        const string Search = "webroot.MausoleumManagement.Tomb.TombSearch";
        const string Graph = "webroot.MausoleumManagement.ComprehensiveQuery.QueryList";

        static void SetStatus(long houseId, string status)
        {
            // Writes the status straight to the table, bypassing the map, so no history row is
            // written.
            Site.Query("update CRM_RoomInfo set RoomStatus=@S where HouseID=" + houseId, "@S", status);
        }

        static string Status(long houseId)
        {
            return Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=" + houseId).Rows[0][0].ToString();
        }

        static string Call(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        static string Control(Site site, long houseId, string op, string customer)
        {
            // Pattern, discount and amount are fixed. The customer name is stored on the history
            // row the change writes.
            return Call(site, Map, "SaveHouseRoomStatus", new { HouseID = houseId.ToString(), Op = op, RoomPattern = "4700", Discount = "95", ActualChargeSum = "30400", CustomerName = customer, BusinessUserID = "1", Remark = "地图销控" });
        }

        static int Searched(Site site, string statusName)
        {
            // The search condition is name∝value§ pairs. Sending IsCanSaleOnly as 1 drops the
            // booked grave, as a later test shows.
            string grid = Call(site, Search, "Query", new { PageSize = 20, CurrentPage = 1, condition = "StatusName∝" + statusName + "§IsCanSaleOnly∝0§" });
            return int.Parse(Regex.Match(grid, "<Count>(\\d+)</Count>").Groups[1].Value);
        }

        /// <summary>已售、可售、预定、预留、不可售 as the statistics count them.</summary>
        static string[] Counted(Site site)
        {
            // InitGraph01 answers |-separated fields. The first five are the counts in the order
            // of the summary, and index 6 holds the HTML detail table.
            return Call(site, Graph, "InitGraph01", new { condition = "" }).Split('|');
        }

        [Fact]
        public void OpenTheMapOfABlockAndActOnAGrave()
        {
            SetStatus(4713, "1000000000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText("/MausoleumManagement/Tomb/HouseMap.aspx");
                Assert.Contains("value=\"销控\" onclick=\"doUnDo()\"", page);
                Assert.Contains("value=\"选购\" onclick=\"doChoose()\"", page);

                // val 0|0 gives the top map, in which each block links through GetHouse(id,'map').
                string map = Call(site, Map, "GetHouseMap", new { val = "0|0" });
                Assert.Contains("HouseID=\"4700\"", map);
                Assert.Contains("url=\"javascript:GetHouse(4703,'map');\"", map);
                // GetHouseData for row 4703 is escaped twice. After one unescape, OpenAction(
                // still reads %28, and only a second unescape shows the grave names.
                string block = Call(site, Map, "GetHouseData", new { val = "4703|0|1" });
                Assert.Contains("OpenAction%284713%29", block);
                Assert.Contains("3号", GlobalObject.unescape(block));

                // Room info is §-separated: the status name followed by the pattern name.
                Assert.Contains("§可售§卧碑§", Call(site, Map, "GetHouseRoomInfo", new { HouseID = "4713" }));
                // A change answers 1| plus the new status name and stores the code. The customer
                // name goes onto the history row, and the grave is set back to for sale at the
                // end.
                Assert.Equal("1|已改为销控预定", Control(site, 4713, "1001100000", "陈先生"));
                Assert.Equal("1001100000", Status(4713));
                Assert.Contains("§销控预定§", Call(site, Map, "GetHouseRoomInfo", new { HouseID = "4713" }));
                Assert.Equal("陈先生", Site.Query("select CustomerName from CRM_RoomStatusHistory where HouseID=4713 and NowRoomStatus='1001100000' order by ID desc").Rows[0][0].ToString());
                Assert.Equal("1|已改为可售", Control(site, 4713, "1000000000", ""));

                Assert.Equal("YX4700§周看墓", Call(site, Map, "GetNegotiationInfo", new { NegotiationID = "4700" }));
                // Each choice adds a Lmgl_Charge_Choose row, so the count is taken before
                // choosing.
                int chosen = Site.Query("select ID from Lmgl_Charge_Choose where NegotiationID=4700 and HouseID=4713").Rows.Count;
                Assert.Equal("1|选购成功", Call(site, Map, "SaveHouseRoomChoose", new { NegotiationID = "4700", HouseID = "4713", IsObligate = "0", ObligateStartDate = "", ObligateEndDate = "", ChooseRemark = "", RoomPattern = "4700" }));
                Assert.Equal(chosen + 1, Site.Query("select ID from Lmgl_Charge_Choose where NegotiationID=4700 and HouseID=4713").Rows.Count);
            }
        }

        [Fact]
        public void TheMapControlsOnlyGravesForSaleOrUnderControl()
        {
            SetStatus(4713, "1000000000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Only for-sale or controlled graves can be controlled. Sold and reserved graves
                // are refused with 0| and a reason, an Op that is not a control status is refused,
                // and setting the current status again is refused with no change.
                Assert.Equal("0|该墓位当前为已售，不能销控", Control(site, 4714, "1001000000", ""));
                Assert.Equal("0|该墓位当前为预留，不能销控", Control(site, 4721, "1001000000", ""));
                Assert.Equal("0|请选择销控状态", Control(site, 4713, "2000000000", ""));
                Assert.Equal("0|墓位已是可售", Control(site, 4713, "1000000000", ""));
                Assert.Equal("1000000000", Status(4713));
                // Choosing refuses a grave that is not open for sale.
                Assert.Equal("0|该墓位当前为未开放，不可销售", Call(site, Map, "SaveHouseRoomChoose", new { NegotiationID = "4700", HouseID = "4722", IsObligate = "0", ObligateStartDate = "", ObligateEndDate = "", ChooseRemark = "", RoomPattern = "" }));
            }
        }

        [Fact]
        public void TheMapSearchFindsGravesByStatusInTheMapShown()
        {
            SetStatus(4711, "1000000000");
            SetStatus(4712, "1000000000");
            SetStatus(4713, "1001000000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("name='roomStatus' value='1001000000'", site.GetText("/MausoleumManagement/Tomb/HouseMapIndex.aspx"));
                // val fields are |-separated, and the status list inside the first field ends with
                // a comma. The answer ends with § and the number of graves found: one grave (4712)
                // under map 4700 here, and three for two statuses under 4702.
                string found = Call(site, Map, "GetSearchHouseMap", new { val = "1000000000,|0,|27000||1|2", curMapId = "4700" });
                Assert.EndsWith("§1", found);
                Assert.Contains("OpenAction(4712)", found);
                Assert.EndsWith("§3", Call(site, Map, "GetSearchHouseMap", new { val = "1000000000,1001000000,||||2|2", curMapId = "4702" }));
            }
            SetStatus(4713, "1000000000");
        }

        [Fact]
        public void UploadAMapForABlock()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                var form = new MultipartFormDataContent();
                form.Add(new StringContent("zoom=\"90%\""), "MapAttribute");
                form.Add(new StringContent(""), "TypeAttribute");
                // The file content is a few bytes. The page stores it under a new GUID name with
                // the .swf extension, not under the name sent.
                form.Add(new ByteArrayContent(new byte[] { 70, 87, 83, 9 }), "MapFile", "block.swf");
                // The upload is posted as multipart form data. A good upload answers
                // saveResult('').
                string answer = site.Client.PostAsync(Site.Url + "/MausoleumManagement/Tomb/FlashUpload.aspx?HouseID=4702&ShowResKind=4,5&MapType=", form).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("saveResult('');", answer);
                string file = Site.Query("select FlashFile from House_MapInfo where HouseID=4702").Rows[0][0].ToString();
                Assert.Matches("^[0-9a-f-]{36}\\.swf$", file);
                string map = Call(site, Map, "GetHouseMap", new { val = "4702|0" });
                // The map attribute sent is copied into the map XML beside the stored file name,
                // and the map lists the actions for its graves.
                Assert.Contains("map_file=\"" + file + "\" HouseID=\"4702\"", map);
                Assert.Contains("zoom=\"90%\"", map);
                Assert.Contains("OpenAction(4721)", map);
            }
        }

        [Fact]
        public void DrawAnHtmlMapAndChooseAGraveOnIt()
        {
            SetStatus(4712, "1000000000");
            string area = "长青园-柏苑-一区-1排";
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("webroot.MausoleumManagement.NewMap.MapManage", site.GetText("/MausoleumManagement/NewMap/MapManage.aspx"));
                string data = "[{\"id\":4712,\"x\":10,\"y\":20}]";
                // SaveMapData takes name∝value§ pairs and answers 1. The JSON is kept per area
                // name and read back unchanged.
                Assert.Equal("1", site.Ajax("webroot.MausoleumManagement.NewMap.MapManage", "SaveMapData", new { data = "HouseName∝" + area + "§MapData∝" + data + "§" }).ToString());
                Assert.Equal(data, site.Ajax("webroot.MausoleumManagement.NewMap.MapManage", "GetMapData", new { houseName = area }).ToString());
                // The index takes the area name URL-escaped and returns each grave with its status
                // name and colour.
                string rows = site.Ajax("webroot.MausoleumManagement.NewMap.Index", "GetMapData", new { houseName = Uri.EscapeDataString(area) }).ToString();
                Assert.Contains("\"HouseID\":\"4712\",\"ResName\":\"2号\",\"RoomStatus\":\"1000000000\",\"StatusName\":\"可售\",\"Color\":\"#33CC33\"", rows);
                // AddChoose answers a positive number for a for-sale grave and 0 for 4714, which
                // the map reports as sold.
                Assert.True(int.Parse(site.Ajax("webroot.MausoleumManagement.NewMap.Index", "AddChoose", new { data = "NegotiationID∝4700§HouseID∝4712§RoomPatternID∝4700§OpUserID∝1§", curMapHouseName = area }).ToString()) > 0);
                Assert.Equal("0", site.Ajax("webroot.MausoleumManagement.NewMap.Index", "AddChoose", new { data = "NegotiationID∝4700§HouseID∝4714§RoomPatternID∝4700§OpUserID∝1§", curMapHouseName = area }).ToString());
            }
        }

        [Fact]
        public void SearchGravesByStatusAndSeeTheStatisticsCountThem()
        {
            SetStatus(4711, "1000000000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("[\"btnExcel\", 3, \"导出Excel\"]", site.GetText("/MausoleumManagement/Tomb/TombSearch.aspx"));
                Assert.Contains("Q.InitGraph01(", site.GetText("/MausoleumManagement/ComprehensiveQuery/QueryList.aspx"));

                // Each statistics count must equal the search total for the same status name, so
                // both sides apply the same rule.
                string[] counted = Counted(site);
                Assert.Equal(Searched(site, "已售"), int.Parse(counted[0]));
                Assert.Equal(Searched(site, "可售"), int.Parse(counted[1]));
                Assert.Equal(Searched(site, "预定"), int.Parse(counted[2]));
                Assert.Equal(Searched(site, "预留"), int.Parse(counted[3]));

                // Controlling one for-sale grave moves it from the for-sale count to the fifth
                // count, and the search follows. The grave is released afterwards.
                Assert.StartsWith("1|", Control(site, 4711, "1001000000", ""));
                string[] after = Counted(site);
                Assert.Equal(int.Parse(counted[1]) - 1, int.Parse(after[1]));
                Assert.Equal(int.Parse(counted[4]) + 1, int.Parse(after[4]));
                Assert.Equal(int.Parse(after[1]), Searched(site, "可售"));
                Assert.StartsWith("1|", Control(site, 4711, "1000000000", ""));

                // toexcel=1 with the same condition returns an HTML table as
                // application/vnd.ms-excel holding only reserved graves.
                HttpResponseMessage excel = site.Get("/MausoleumManagement/Tomb/TombSearch.aspx?toexcel=1&Condition=" + Uri.EscapeDataString("StatusName∝预留§"));
                Assert.Equal("application/vnd.ms-excel", excel.Content.Headers.ContentType.MediaType);
                string sheet = excel.Content.ReadAsStringAsync().Result;
                Assert.Contains("<th>墓位状态</th>", sheet);
                Assert.Contains("<td>长青园-柏苑-一区-2排-1号</td>", sheet);
                Assert.DoesNotContain("1排-1号", sheet);
            }
        }

        [Fact]
        public void EachCemeteryGetsItsSubtotalAndContractsAreRankedAndBanded()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // In the detail table each cemetery ends with a 小计 (subtotal) row and the table
                // ends with 合计 (total). The regex needs the cemeteries in this order.
                string detail = Counted(site)[6];
                Assert.Matches("长青园-柏苑</td>.*小计</td><td[^>]*>0.00<.*松鹤园-鹤苑</td><td[^>]*>48000.00<.*小计</td><td[^>]*>48000.00</td><td[^>]*>48000.00</td><td[^>]*>0.00<.*合计", detail);
                // InitGraph02 lists sales per salesperson. InitGraph03 and InitGraph04 answer one
                // count per band, and contract HT4750 falls in a single band of each.
                Assert.Contains(">系统管理员</td><td style=\"text-align:right;\">48000", Call(site, Graph, "InitGraph02", new { condition = "" }));
                Assert.StartsWith("0|1|0|0|", Call(site, Graph, "InitGraph03", new { condition = "G_ContractID_S_=_HT4750§" }));
                Assert.StartsWith("0|0|0|1|0|", Call(site, Graph, "InitGraph04", new { condition = "G_ContractID_S_=_HT4750§" }));
            }
        }

        [Fact]
        public void AGraveSoldButNotPaidUpIsSearchedAndCountedAsBooked()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // A grave sold but not fully paid is listed as 预定 rather than 已售, and it is
                // dropped once IsCanSaleOnly is 1.
                string grid = Call(site, Search, "Query", new { PageSize = 20, CurrentPage = 1, condition = "StatusName∝预定§" });
                Assert.Contains("<HouseName CLASS=\"ColC\">长青园-柏苑-一区-1排-4号</HouseName>", grid);
                Assert.Contains("<RoomStatus CLASS=\"ColC\">预定</RoomStatus>", grid);
                Assert.DoesNotContain("1排-4号", Call(site, Search, "Query", new { PageSize = 20, CurrentPage = 1, condition = "StatusName∝已售§" }));
                Assert.DoesNotContain("1排-4号", Call(site, Search, "Query", new { PageSize = 20, CurrentPage = 1, condition = "StatusName∝预定§IsCanSaleOnly∝1§" }));
            }
        }

        [Fact]
        public void EditingTheMapIsGrantedByTheMapControlRight()
        {
            long user = Site.NewUser(Site.Unique("map"), 1, false);
            // IsGranted checks right 501 per user: user 1 holds it and a new operator does not.
            // The map page writes the check out as a JavaScript comparison of two quoted values.
            Assert.True(new COSystemLib.SystemUtil().IsGranted("1", "501"));
            Assert.False(new COSystemLib.SystemUtil().IsGranted(user.ToString(), "501"));
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("if ('1' == '1')", site.GetText("/MausoleumManagement/Tomb/HouseMap.aspx"));
            }
        }
    }
}
