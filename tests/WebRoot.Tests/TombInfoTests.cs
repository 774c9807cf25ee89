/*
 * Exercises the grave card and the status history through AjaxPro. NewGrave builds a fresh area
 * through the batch-create save string, Control changes a grave's status through the tomb map, and
 * Grid reads the history back as escaped XML whose Count element is parsed by Count. Each test
 * makes its own grave, so its history starts empty no matter what earlier runs left.
 */
using System;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The grave card (HouseInfo) and the grave status history, fed by the tomb map's sales control.</summary>
    public class TombInfoTests
    {
        const string Map = "WebRoot.MausoleumManagement.Tomb.HouseMap";
        const string History = "WebRoot.MausoleumManagement.Tomb.HouseStatusHistory";

        /// <summary>
        /// Answers are escaped, so they are unescaped before any comparison.
        /// </summary>
        static string Call(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        /// <summary>A new area with one row and one grave for sale; returns the grave's ID.</summary>
        static string NewGrave(Site site)
        {
            string area = Site.Unique("墓区");
            // § separates the entries of the save string and ∝ separates the fields within one
            // entry. The grave entry carries status 1000000000, which the history later shows as
            // 可售.
            string row = string.Join("§", "99∝1", "4∝1排", string.Join("∝", "5", "1排1号", "0", "", "", "2", "1.5", "30000", "1000000000", "", "0", "0", "0", "0"));
            site.Ajax("WebRoot.MausoleumManagement.Tomb.BatchCreateTomb", "DoSave", new { tombAreaName = area, tombAreaID = "0", saveString = row });
            // The grave's name is the area name, the row name and the grave name joined with
            // hyphens.
            return Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area + "-1排-1排1号").Rows[0][0].ToString();
        }

        static string Control(Site site, string houseId, string op)
        {
            // Only HouseID and Op vary between calls. The remark is the text the history rows
            // show.
            return Call(site, Map, "SaveHouseRoomStatus", new { HouseID = houseId, Op = op, RoomPattern = "0", Discount = "0", ActualChargeSum = "0", CustomerName = "", BusinessUserID = "1", Remark = "地图销控" });
        }

        static string Grid(Site site, string condition)
        {
            return Call(site, History, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = condition });
        }

        static int Count(string grid)
        {
            // Throws FormatException if the answer has no Count element, because the empty group
            // value cannot be parsed.
            return int.Parse(Regex.Match(grid, "<Count>(\\d+)</Count>").Groups[1].Value);
        }

        [Fact]
        public void StatusHistoryShowsAMapStatusChange()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string grave = NewGrave(site);
                // A change answers starting with 1|. The history then holds one row going from 可售
                // to 销控, with the remark and the operator's name.
                Assert.StartsWith("1|", Control(site, grave, "1001000000"));
                Assert.Contains("HouseStatusHistory", site.GetText("/MausoleumManagement/Tomb/HouseStatusHistory.aspx?HouseID=" + grave));
                string grid = Grid(site, "A_HouseID_I_=_" + grave + "§");
                Assert.Equal(1, Count(grid));
                Assert.Matches("<OrgRoomStatus><!\\[CDATA\\[\\s*可售\\s*\\]\\]></OrgRoomStatus><NowRoomStatus><!\\[CDATA\\[\\s*销控\\s*\\]\\]>", grid);
                Assert.Contains("地图销控", grid);
                Assert.Contains("系统管理员", grid);
            }
        }

        [Fact]
        public void HouseInfoShowsASeededGrave()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // House 3013 is a seeded grave. GetRoomInfo answers key=value pairs that include
                // the parent's name, the pattern, the price and the grave kind.
                Assert.Contains("WebRoot.MausoleumManagement.Tomb.HouseInfo", site.GetText("/MausoleumManagement/Tomb/HouseInfo.aspx?HouseID=3013"));
                string info = Call(site, "WebRoot.MausoleumManagement.Tomb.HouseInfo", "GetRoomInfo", new { HouseID = "3013" });
                Assert.Contains("HouseName=福寿园-松区-1排-3号", info);
                Assert.Contains("ParentName=福寿园-松区-1排", info);
                Assert.Contains("RoomPatternName=立碑", info);
                Assert.Contains("TombPrice=36000.00", info);
                Assert.Contains("GraveNumName=单穴", info);
                // without a grave the page refuses
                Assert.Contains("传入的参数有误", site.GetText("/MausoleumManagement/Tomb/HouseInfo.aspx"));
            }
        }

        /// <summary>Only a change that is made is recorded; the history is filtered by grave and by date.</summary>
        [Fact]
        public void OnlyMadeChangesAreRecordedAndFilteredByDate()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string grave = NewGrave(site);
                Assert.StartsWith("1|", Control(site, grave, "1001000000"));
                // Repeating the current status answers 0| and writes nothing, so three calls leave
                // two history rows. The newest row, back to 可售, is listed first.
                Assert.StartsWith("0|", Control(site, grave, "1001000000"));
                Assert.StartsWith("1|", Control(site, grave, "1000000000"));
                string byGrave = "A_HouseID_I_=_" + grave + "§";
                string grid = Grid(site, byGrave);
                Assert.Equal(2, Count(grid));
                Assert.Matches("<NowRoomStatus><!\\[CDATA\\[\\s*可售\\s*\\]\\]>[\\s\\S]*<NowRoomStatus><!\\[CDATA\\[\\s*销控\\s*\\]\\]>", grid);
                string today = DateTime.Now.ToString("yyyy-MM-dd"), tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                // Date items compare by day, so today on both ends keeps both rows and a start of
                // tomorrow keeps none.
                Assert.Equal(2, Count(Grid(site, byGrave + "A_OpDate_D_>=_" + today + "§A_OpDate_D_<=_" + today + "§")));
                Assert.Equal(0, Count(Grid(site, byGrave + "A_OpDate_D_>=_" + tomorrow + "§")));
            }
        }
            /// <summary>The property lookup finds a house with its owner, or the house of a customer; nothing found is ID -1.</summary>
        [Fact]
        public void GenerIndexFindsAHouseAndItsOwner()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                const string Gener = "WebRoot.MausoleumManagement.Tomb.GenerIndex";
                Assert.Contains("阳光花园->1号楼->1单元->101", site.GetText("/MausoleumManagement/Tomb/GenerIndex.aspx?HouseID=1004"));
                // HouseID and CustomerID are sent as longs. A house ID finds the house with its
                // owner, and a customer ID alone finds that customer's house. Zero for both
                // answers the literal ({ID:-1}).
                string house = Call(site, Gener, "GetHouseInfo", new { HouseID = 1004L, CustomerID = 0L });
                Assert.Contains("王业主", house);
                Assert.Contains("1004", Call(site, Gener, "GetHouseInfo", new { HouseID = 0L, CustomerID = 1001L }));
                Assert.Equal("({ID:-1})", Call(site, Gener, "GetHouseInfo", new { HouseID = 0L, CustomerID = 0L }));
            }
        }
    }
}
