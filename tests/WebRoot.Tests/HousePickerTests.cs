/*
 * Tests for the property pickers, run against the seeded estate. Each test opens its own Site
 * session in a using block and logs in. It then fetches picker pages under Dir or calls Ajax
 * methods addressed as Ns plus a page class name. Markup and returned strings are compared with
 * fragments of the expected output, and Ajax replies are first passed through JScript's
 * GlobalObject.unescape so that %XX and %uXXXX escapes compare as plain text. One test grants an
 * operator a single house before logging in, so the tree it sees depends on that inserted grant
 * row.
 */
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The property pickers on the seeded estate: 阳光花园 (1001) -> 1号楼 (1002) -> 1单元 (1003) -> rooms
    /// 101 (1004, owned by 王业主 1001), 102 (1005, empty), 103 (1006, owned by 王业主, rented by 赵租户 1002),
    /// 卫星收视地址 (1007) under 1001; 翠湖苑 (1011) -> 2号楼 (1012) -> 201 (1013).</summary>
    public class HousePickerTests
    {
        /// <summary>
        /// Requested through the session as a site-relative path, so every page URL below is Dir
        /// plus a page name and query string.
        /// </summary>
        const string Dir = "/publicInfo/OfficeManagement/ShowSelect/";
        /// <summary>
        /// Joined with a page class name, e.g. Ns + "HouseSelect", to name the server class whose
        /// Ajax method Site.Ajax invokes.
        /// </summary>
        const string Ns = "WebRoot.publicInfo.OfficeManagement.ShowSelect.";

        [Fact]
        public void PickARoomFromTheTreeAndGetItsFullNameAndEstate()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The root node pairs a child URL, loaded when the node opens, with a listInfo
                // action that carries the id, kind '1' and the ancestor path '-1001-' in dashes.
                Assert.Contains("\"QueryChildren.aspx?ParentID=1001\", \"javascript:listInfo(1001,'1','-1001-')\"", site.GetText(Dir + "HouseSelect.aspx"));
                string rooms = site.GetText(Dir + "QueryChildren.aspx?ParentID=1003");
                Assert.Contains("action=\"javascript:listInfo(1005,'5')\"", rooms);
                // Room 103 is the one with a renter, so it is the room whose icon is
                // room_rent.gif, and its tooltip names both parties, marked 业 and 租.
                Assert.Contains("text=\"103\" src=\"QueryChildren.aspx?ParentID=1006\" action=\"javascript:listInfo(1006,'5')\" icon=\"../../../images/CrmManagement/MemberManagement/house/room_rent.gif\"", rooms);
                Assert.Contains("title=\"王业主(业) 赵租户(租)\"", rooms);
                // ReturnInfo answers id|full path joined by ->|estate id|estate name. An empty
                // AncestorID still yields the whole path from the estate down to room 102.
                Assert.Equal("1005|阳光花园->1号楼->1单元->102|1001|阳光花园",
                    GlobalObject.unescape(site.Ajax(Ns + "HouseSelect", "ReturnInfo", new { ResID = "1005", AncestorID = "" }).ToString()));
            }
        }

        [Fact]
        public void PickACustomerAndOneOfTheirHouses()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("ShowSelect.CustomerSelect", site.GetText(Dir + "CustomerSelect.aspx"));
                // Equal, not Contains, so the type "1" search on the name fragment 业主 must return
                // exactly one record, encoded as id§code§name.
                Assert.Equal("1001§KH0001§王业主", GlobalObject.unescape(site.Ajax(Ns + "CustomerSelect", "queryajax",
                    new { CustomerID = "", CustomerName = "业主", CustomerKind = "", CustomerType = "1" }).ToString()));
                // The same customer's code searched with type "2" returns an empty string, so the
                // type filter excludes it; nothing to unescape.
                Assert.Equal("", site.Ajax(Ns + "CustomerSelect", "queryajax", new { CustomerID = "KH0001", CustomerName = "", CustomerKind = "", CustomerType = "2" }).ToString());
                string owner = GlobalObject.unescape(site.Ajax(Ns + "CustomerSelect", "showHouse", new { CustomerID = "1001" }).ToString());
                // In the returned HTML each arrow is encoded as -&gt;, and each house row calls
                // House.Select with the house id.
                Assert.Contains("购 房</td></tr><tr><td style='text-align:center;width:100%'><table  CellSpacing=1 CellPadding=1 border=0 width='99%' id='HouseList'><tr><td width='100%' onclick=\"House.Select(1004)\">阳光花园-&gt;1号楼-&gt;1单元-&gt;101</td></tr>", owner);
                string renter = GlobalObject.unescape(site.Ajax(Ns + "CustomerSelect", "showHouse", new { CustomerID = "1002" }).ToString());
                // For the renter, the rented room 1006 appears in HouseList before the 购 房 header
                // row, so rented houses come in a section ahead of purchased ones.
                Assert.Contains("id='HouseList'><tr><td width='100%' onclick=\"House.Select(1006)\">阳光花园-&gt;1号楼-&gt;1单元-&gt;103</td></tr></table></td></tr><tr class='Head'><td style='text-align:center;width:100%'>购 房", renter);
            }
        }

        [Fact]
        public void AnOperatorSeesOnlyTheGrantedHousesTheirAncestorsAndWhatLiesBelow()
        {
            string account = Site.Unique("house");
            // Site.Unique keeps the account name new on every run, so the single grant row
            // inserted next is the only house right this operator has.
            long user = Site.NewUser(account, 1, false);
            // Grants building 1002 with its ancestor path '|0|1001|'. The tree should show that
            // ancestor and what lies below 1002, and nothing beside it.
            Site.Query("insert into CRM_OperatorHouse(OperatorCode,HouseID,AncestorID) values(@U,1002,'|0|1001|')", "@U", user.ToString());
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                string top = site.GetText(Dir + "HouseTree.aspx");
                Assert.Contains("\"1001\",\"阳光花园\"", top);
                // The other estate 1011 has no grant and no granted descendant, so it is absent
                // from the top level.
                Assert.DoesNotContain("翠湖苑", top);
                string below = site.GetText(Dir + "QueryChildren.aspx?ParentID=1001");
                Assert.Contains("text=\"1号楼\"", below);
                // 卫星收视地址 is a sibling of 1002 under 1001 and is not granted, so it is hidden even
                // though their shared parent is shown.
                Assert.DoesNotContain("卫星收视地址", below);
                Assert.Contains("text=\"102\"", site.GetText(Dir + "QueryChildren.aspx?ParentID=1003"));
                string rooms = site.GetText(Dir + "RoomSelectMore.aspx");
                // RoomSelectMore ids read ID_<id>_<parent>_<kind>, so room 1006 under unit 1003
                // with kind 5 is offered; room 1013 of the other estate is not.
                Assert.Contains("'ID_1006_1003_5'", rooms);
                Assert.DoesNotContain("ID_1013", rooms);
            }
        }

        [Fact]
        public void RoomsAreOfferedUnderTheGivenPathOnly()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // %7C is '|', so the path is |0|1011|1012|. Only that branch is built, with the
                // estate hung on item0 under parent 0.
                string rooms = site.GetText(Dir + "RoomSelectMore.aspx?AncestorID=%7C0%7C1011%7C1012%7C");
                Assert.Contains("var item1011 = new WebFXTreeItem('翠湖苑','ID_1011_0_1','','','');item0.add(item1011);", rooms);
                Assert.Contains("new WebFXTreeItem('201','ID_1013_1012_5','','','');item1012.add(item1013);", rooms);
                Assert.DoesNotContain("阳光花园", rooms);
            }
        }

        [Fact]
        public void TheTelerikTreeLoadsChildrenOnExpandAndFiltersByKind()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Dir + "HouseTreeNew.aspx");
                // Only top-level nodes are rendered at first; data-load="1" marks 1001 as having
                // children fetched when it is expanded.
                Assert.Contains("<li data-value=\"1001\" data-load=\"1\" data-reskind=\"1\">", page);
                Assert.DoesNotContain("data-value=\"1002\"", page);
                // Expanding sends RadTreeView and RadTreeNode; the reply holds only that node's
                // children, here the rooms of unit 1003.
                string children = site.GetText(Dir + "HouseTreeNew.aspx?RadTreeView=Tree&RadTreeNode=1003");
                // A room has no toggle, only a blank span, and its title holds the owner's name.
                Assert.Contains("<li data-value=\"1006\" data-reskind=\"5\"><span>　</span> <span class=\"RadText\" title=\"王业主\">103</span></li>", children);
                // QueryLevel=1 renders the first level already expanded: 1001 gets a toggle and a
                // hidden ul holding 1002, which itself still loads on demand.
                Assert.Contains("<li data-value=\"1001\" data-reskind=\"1\"><span class=\"RadToggle\" style=\"cursor:pointer\">+</span> <span class=\"RadText\" title=\"\">阳光花园</span><ul style=\"display:none\"><li data-value=\"1002\" data-load=\"1\"",
                    site.GetText(Dir + "HouseTreeNew.aspx?QueryLevel=1"));
                // Action=Moon narrows the children of 1001 to the 卫星收视地址 node and drops the
                // building.
                string moon = site.GetText(Dir + "HouseTreeNew.aspx?Action=Moon&RadTreeView=Tree&RadTreeNode=1001");
                Assert.Contains("卫星收视地址", moon);
                Assert.DoesNotContain("1号楼", moon);
                Assert.Contains("<input type=\"checkbox\" name=\"Tree\" value=\"1001\"", site.GetText(Dir + "HouseTreeNew.aspx?IsCheckBox=1&Leaf=1005"));
                // Answers kind|status for one house, here 5 for room 1006 followed by its status
                // string.
                Assert.Equal("5|1000100000", site.Ajax(Ns + "HouseTreeNew", "GetResKindAndRoomStatus", new { HouseID = "1006" }).ToString());
            }
        }

        [Fact]
        public void AnOwnerRentsOutOnlyHousesNotRentedYet()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string houses = site.GetText(Dir + "HouseForRentByOwner.aspx?owner=1001");
                // Each offered house carries its full path in houseName and its id. Room 1006,
                // which is already rented, is left out.
                Assert.Contains("houseName='阳光花园->1号楼->1单元->101' id='1004'", houses);
                Assert.DoesNotContain("id='1006'", houses);
                // Customer 1002 has no house to offer, so the page shows the 该业主没有可租房产！ message
                // instead of a list.
                Assert.Contains("该业主没有可租房产！", site.GetText(Dir + "HouseForRentByOwner.aspx?owner=1002"));
            }
        }

        [Fact]
        public void ChargeItemsFollowTheHouseAndTheMeterAndMetersTheHouse()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string all = site.GetText(Dir + "ChargeForSelect.aspx?HouseID=1004");
                // Charge item 1001 is a leaf whose listInfo action carries its name and a 0, and
                // group 1002 gets a child URL served by QueryChargeChildren.
                Assert.Contains("\"javascript:listInfo(1001,'物业管理费',0)\"", all);
                Assert.Contains("\"QueryChargeChildren.aspx?ParentID=1002\"", all);
                Assert.DoesNotContain("物业管理费", site.GetText(Dir + "ChargeForSelect.aspx?MeterID=1"));
                // House 1013 has no charge items, so the page emits no tree.add call at all.
                Assert.DoesNotContain("tree.add(", site.GetText(Dir + "ChargeForSelect.aspx?HouseID=1013"));
                Assert.Contains("action=\"javascript:listInfo(", site.GetText(Dir + "QueryChargeChildren.aspx?ParentID=1002"));

                string meters = GlobalObject.unescape(site.Ajax(Ns + "MeterSelect", "QueryMeterList", new { Condition = "", HouseID = "1003" }).ToString());
                // Meters under unit 1003 are returned as rows separated by $ with fields separated
                // by |, SB-101 first; the ^ anchor makes that order part of the check.
                Assert.Matches(@"^\d+\|SB-101\|阳光花园->1号楼->1单元->101\|1\.00\$\d+\|SB-102\|", meters);
                // A condition is field-op-value ending in §. Meter 102 is not under house 1004, so
                // the filtered list is empty.
                Assert.Equal("", site.Ajax(Ns + "MeterSelect", "QueryMeterList", new { Condition = "A_MeterID_S_like_102§", HouseID = "1004" }).ToString());
                Assert.Matches(@"^\d+\|1号楼公摊水表\(GT-01\)\|阳光花园->1号楼\|1$",
                    GlobalObject.unescape(site.Ajax(Ns + "MeterSelect", "QueryDummyMeterList", new { Condition = "A_DummyMeterID_S_like_GT§", HouseID = "1001" }).ToString()));
                // 未填查询条件时也只列出 1 类虚拟表
                Site.Query("insert into Wygl_Charge_DummyMeter(DummyMeterID,DummyMeterName,HouseID,MeterKind) select 'GT-K2','二类表',1002,2 where not exists (select 1 from Wygl_Charge_DummyMeter where DummyMeterID='GT-K2')");
                Assert.DoesNotContain("GT-K2", GlobalObject.unescape(site.Ajax(Ns + "MeterSelect", "QueryDummyMeterList", new { Condition = "", HouseID = "1001" }).ToString()));
            }
        }
    }
}
