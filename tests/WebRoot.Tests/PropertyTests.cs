/*
 * Exercises the property tree pages: estates, buildings, units, rooms, car spaces and room
 * templates are made through the save, batch, copy, split, merge and delete pages. Results are
 * checked in the tree HTML and in CRM_HouseInfo, CRM_RoomInfo and related tables. NewEstate gives
 * each test its own top-level estate, Saved pulls a new node id from ExecuteSuccess, and Child
 * finds a node by parent and name, so a test can walk down from an estate to a room a batch made.
 * PostBack builds a WebForms postback from a page's hidden __ fields.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The property tree (房产设置): nodes made, changed, copied, deleted and batch-made through the pages.</summary>
    public class PropertyTests
    {
        /// <summary>
        /// Folder of the save, batch, copy and delete pages; page names are appended directly.
        /// </summary>
        const string Dir = "/CRM/HouseSet/";
        /// <summary>
        /// Tree query URL ending in ParentID=, so a node id is appended. The answer lists that
        /// node's children as text="..." items.
        /// </summary>
        const string Tree = "/CrmManagement/MemberManagement/SystemSet/HouseSet/QueryChildren.aspx?ParentID=";

        /// <summary>
        /// Returns the id inside ExecuteSuccess('n'). It fails with the whole answer when a page
        /// answers anything else, such as ExecuteError.
        /// </summary>
        static string Saved(string answer)
        {
            Match m = Regex.Match(answer, @"ExecuteSuccess\('(\d+)'\)");
            Assert.True(m.Success, answer);
            return m.Groups[1].Value;
        }

        static string NewEstate(Site site, string name)
        {
            // ParentID 0 with ResKind 1 makes an estate with code E. The address, delivery date
            // and type are the values the edit form shows later.
            return Saved(site.Post(Dir + "SaveObject.aspx?HouseID=&ParentID=0&ResKind=1", new Dictionary<string, string> {
                { "sResID", "E" }, { "sResName", name }, { "iOrderID", "99" }, { "sDepartMentID", "1" },
                { "P_Address", "长江路1号" }, { "P_DeliveryDate", "2020-03-01" }, { "P_PrecinctPropertyType", "2" } }));
        }

        /// <summary>
        /// Rows[0] throws when no child has that name, and the lookup relies on names being
        /// distinct under one parent.
        /// </summary>
        static string Child(string id, string name)
        {
            return Site.Query("select ID from CRM_HouseInfo where ParentID=@P and ResName=@N", "@P", id, "@N", name).Rows[0][0].ToString();
        }

        /// <summary>
        /// One batch builds building 5 with two units, two floors and rooms 9 and 10 on each floor.
        /// The test then walks the tree down to room 209 and checks its stored floor, area, help
        /// input and order.
        /// </summary>
        [Fact]
        public void BatchABuildingWithUnitsAndRoomsAndFindThemInTheTree()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string estate = NewEstate(site, Site.Unique("小区"));
                Assert.Contains("ParentID=" + estate, site.GetText("/CrmManagement/MemberManagement/SystemSet/Houset/HouseTree.aspx"));
                Assert.Contains("id=\"sRoomDetailID\"", site.GetText(Dir + "BatchRoom.aspx?ParentID=" + estate));
                // Buildings start at 5 with count 1, units 1 to 2, floors 1 to 2 and rooms 9 to
                // 10, giving 1 building, 2 units and 8 rooms. sRoomDetailID 1 is the template the
                // rooms take.
                string answer = site.GetText(Dir + "SaveBatchRoom.aspx?ParentID=" + estate + "&IsBuilding=1&IsFloor=1&IsLayer=1&iBuildingBegin=5&iBuildingCount=1"
                    + "&sBuildingPostfix=" + Uri.EscapeDataString("号楼") + "&iFloorBegin=1&iFloorCount=2&sFloorPostfix=" + Uri.EscapeDataString("单元")
                    + "&iLayerBegin=1&iLayerCount=2&iRoomBegin=9&iRoomCount=2&sRoomDetailID=1&sHouseType=1");
                // The answer begins with the estate's ancestor path |0|estate|.
                Assert.Contains("ExecuteSuccess('|0|" + estate + "|", answer);
                Assert.Contains("text=\"5号楼\"", site.GetText(Tree + estate));
                string building = Child(estate, "5号楼");
                string units = site.GetText(Tree + building);
                Assert.Contains("text=\"1单元\"", units);
                Assert.Contains("text=\"2单元\"", units);
                // rooms: floor number + room number padded to the width of the last room (10 -> two digits)
                string rooms = site.GetText(Tree + Child(building, "2单元"));
                foreach (string room in new[] { "109", "110", "209", "210" })
                    Assert.Contains("text=\"" + room + "\"", rooms);
                // Room 209 sits under unit 2 of building 5. Its help input E-5-2-209 joins the
                // estate code, building, unit and room, and 89.50 is the area every test expects
                // from template 1.
                var row = Site.Query("select r.BelongFloor, r.ChargeArea, r.HelpInput, h.OrderID from CRM_RoomInfo r join CRM_HouseInfo h on h.ID=r.HouseID where h.ID=@H",
                    "@H", Child(Child(building, "2单元"), "209")).Rows[0];
                Assert.Equal("2", row["BelongFloor"].ToString());
                Assert.Equal(89.50m, (decimal)row["ChargeArea"]);
                Assert.Equal("E-5-2-209", row["HelpInput"].ToString());
                Assert.Equal("209", row["OrderID"].ToString());
            }
        }

        /// <summary>
        /// Creates an estate and a room, renames the estate, and views the room. Delete is then
        /// refused for a node with children and for an occupied room, and succeeds once the room is
        /// emptied and removed first.
        /// </summary>
        [Fact]
        public void CreateEditViewAndDeleteNodes()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string name = Site.Unique("小区");
                string estate = NewEstate(site, name);
                // Saving an estate is expected to add one CRM_OperatorHouse row granting it to
                // operator 1.
                Assert.Equal("1", Site.Query("select count(*) from CRM_OperatorHouse where OperatorCode='1' and HouseID=@H", "@H", estate).Rows[0][0].ToString());
                string form = site.GetText(Dir + "NewObject.aspx?HouseID=" + estate);
                Assert.Contains("value=\"长江路1号\"", form);
                Assert.Contains("value=\"2020-03-01\"", form);
                Assert.Contains("precinctList.style.display = ''", form);

                // The form for a new child node proposes order 1.
                Assert.Contains("id=\"iOrderID\" type=\"text\" value=\"1\"", site.GetText(Dir + "NewObject.aspx?ParentID=" + estate + "&ResKind=5"));
                string room = Saved(site.Post(Dir + "SaveObject.aspx?HouseID=&ParentID=" + estate + "&ResKind=5", new Dictionary<string, string> {
                    { "sResID", "A1" }, { "sResName", "A1室" }, { "iOrderID", "1" }, { "sRoomDetailID", "2" }, { "sChargeArea", "120.5" },
                    { "sHouseType", "1" }, { "IsSales", "on" }, { "IsMoveIn", "on" } }));
                // IsSales and IsMoveIn are set, and the test expects the stored RoomStatus string
                // 1001000000.
                Assert.Equal("1001000000", Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=@H", "@H", room).Rows[0][0].ToString());

                // a new estate name reaches the full names below it
                Saved(site.Post(Dir + "SaveObject.aspx?HouseID=" + estate, new Dictionary<string, string> { { "sResID", "E" }, { "sResName", name + "新" }, { "iOrderID", "99" } }));
                string view = site.GetText(Dir + "NewObject.aspx?IsOnlyView=1&HouseID=" + room);
                Assert.Contains(name + "新-&gt;A1室", view);
                Assert.Contains("id=\"sChargeArea\" type=\"text\" value=\"120.50\"", view);
                Assert.Contains("id=\"IsMoveIn\" type=\"checkbox\" checked=\"checked\"", view);
                // The help input joins the estate code E with the room code A1.
                Assert.Contains("E-A1", view);

                Assert.Contains("ExecuteError('该节点下还有下级，不能删除！')", site.GetText(Dir + "DeleteObject.aspx?HouseID=" + estate));
                // The room is refused while IsSales and IsMoveIn are set. Re-saving it with only
                // IsEmpty set lets the delete through.
                Assert.Contains("ExecuteError('该房间已售出、入住或出租，不能删除！')", site.GetText(Dir + "DeleteObject.aspx?HouseID=" + room));
                Saved(site.Post(Dir + "SaveObject.aspx?HouseID=" + room, new Dictionary<string, string> { { "sResID", "A1" }, { "sResName", "A1室" }, { "IsEmpty", "on" } }));
                // Deleting the room answers with its parent path. Deleting the now childless
                // estate answers |0|.
                Assert.Contains("ExecuteSuccess('|0|" + estate + "|')", site.GetText(Dir + "DeleteObject.aspx?HouseID=" + room));
                Assert.Contains("ExecuteSuccess('|0|')", site.GetText(Dir + "DeleteObject.aspx?HouseID=" + estate));
                // Each union part adds a row if anything is left: the two nodes, the room record,
                // or the estate's Wygl_Res_Precinct row.
                Assert.Equal(0, Site.Query("select 1 from CRM_HouseInfo where ID in (@E,@R) union all select 1 from CRM_RoomInfo where HouseID=@R union all select 1 from Wygl_Res_Precinct where HouseID=@E",
                    "@E", estate, "@R", room).Rows.Count);
            }
        }

        /// <summary>
        /// Copies a building with two rooms under a new code and name. The copies must get new
        /// names, full names and ancestor paths, the template area, and a reset status.
        /// </summary>
        [Fact]
        public void CopyABuildingWithItsSubtree()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string estate = NewEstate(site, Site.Unique("小区"));
                // IsFloor 0 leaves out the unit level, so layer 1 with rooms 1 and 2 gives rooms
                // 101 and 102 directly under 1号楼.
                site.GetText(Dir + "SaveBatchRoom.aspx?ParentID=" + estate + "&IsBuilding=1&IsFloor=0&iBuildingBegin=1&iBuildingCount=1&sBuildingPostfix=" + Uri.EscapeDataString("号楼")
                    + "&iLayerBegin=1&iLayerCount=1&iRoomBegin=1&iRoomCount=2&sRoomDetailID=1&sHouseType=1");
                string building = Child(estate, "1号楼");
                // Changes the source rooms' status so the copy can be shown to reset it to
                // 0000000000 rather than carry it over.
                Site.Query("update CRM_RoomInfo set RoomStatus='1000000000' where HouseID in (select ID from CRM_HouseInfo where ParentID=@B)", "@B", building);
                Assert.Contains("id=\"SourceObjectLabel\"", site.GetText(Dir + "CopyObject.aspx?HouseID=" + building));

                string answer = site.GetText(Dir + "BatchCopy.aspx?SourceID=" + building + "&DestResID=2&DestResName=" + Uri.EscapeDataString("2号楼"));
                string copy = Child(estate, "2号楼");
                // The answer names the estate and the new building, separated by |.
                Assert.Contains("ExecuteSuccess('" + estate + "|" + copy + "')", answer);
                var rooms = Site.Query("select h.ResName, h.HouseName, h.AncestorID, r.RoomStatus, r.ChargeArea from CRM_HouseInfo h join CRM_RoomInfo r on r.HouseID=h.ID where h.ParentID=@C order by h.ResName", "@C", copy);
                Assert.Equal(2, rooms.Rows.Count);
                Assert.Equal("101", rooms.Rows[0]["ResName"].ToString());
                Assert.EndsWith("->2号楼->101", rooms.Rows[0]["HouseName"].ToString());
                // Ancestor paths are rebuilt for the copy: |0|estate|copy| rather than the source
                // building's path.
                Assert.Equal("|0|" + estate + "|" + copy + "|", rooms.Rows[0]["AncestorID"].ToString());
                Assert.Equal("0000000000", rooms.Rows[1]["RoomStatus"].ToString());
                Assert.Equal(89.50m, (decimal)rooms.Rows[1]["ChargeArea"]);
                Assert.Contains("text=\"102\"", site.GetText(Tree + copy));
            }
        }
            /// <summary>
            /// Grants only the second of two buildings to a new operator. The operator must then
            /// see the estate but, below it, only that building; the grant pages and the user grid
            /// are checked along the way.
            /// </summary>
            [Fact]
        public void GrantANodeToAnOperatorWhoThenSeesOnlyIt()
        {
            string account = Site.Unique("prop");
            string user = Site.NewUser(account, 1, false).ToString();
            const string SystemSet = "/CrmManagement/MemberManagement/SystemSet/";
            string estate;
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                estate = NewEstate(site, Site.Unique("小区"));
                // Two buildings, 1号楼 and 2号楼, each with one room and no template.
                site.GetText(Dir + "SaveBatchRoom.aspx?ParentID=" + estate + "&IsBuilding=1&IsFloor=0&iBuildingBegin=1&iBuildingCount=2&sBuildingPostfix=" + Uri.EscapeDataString("号楼")
                    + "&iLayerBegin=1&iLayerCount=1&iRoomBegin=1&iRoomCount=1&sRoomDetailID=&sHouseType=1");
                string first = Child(estate, "1号楼"), second = Child(estate, "2号楼");
                // The user grid must offer a 房产权限 link for the new user.
                Assert.Contains("goUserHouse(" + user + ")' >房产权限", Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.SystemManager.system.UserQueryList", "Grid",
                    new { PageSize = 200, CurrentPage = 1, Condition = "@DepartmentID∝1§@UserStatus∝1§" }).ToString()));
                Assert.Contains("HouseTreeForGrant.aspx?UserID=", site.GetText(SystemSet + "HousePopedomSet.aspx?UserID=" + user));
                Assert.Contains("\"0|", site.GetText(SystemSet + "HouseTreeForGrant.aspx?UserID=" + user));
                // arr holds the granted path, 0_estate_second, which grants only the second
                // building.
                Assert.Contains("success();", site.Post(SystemSet + "SaveOperatorHouseRelation.aspx?UserID=" + user,
                    new Dictionary<string, string> { { "arr", "0_" + estate + "_" + second } }));
                // The stored AncestorID is the path above the granted node: |0|estate|.
                Assert.Equal("|0|" + estate + "|", Site.Query("select AncestorID from CRM_OperatorHouse where OperatorCode=@U and HouseID=@H", "@U", user, "@H", second).Rows[0][0].ToString());
                string granted = site.GetText(SystemSet + "HouseSet/ShowGrantedHouse.aspx?UserID=" + user);
                Assert.Contains("QueryChildren.aspx?ParentID=" + second, granted);
                Assert.DoesNotContain("ParentID=" + first, granted);
                // For this user, the estate's children are expected to include 0|1号楼| and not
                // 0|2号楼|.
                string children = site.GetText(SystemSet + "QueryHouseChildren.aspx?UserID=" + user + "&ParentID=" + estate);
                Assert.Contains("text=\"0|1号楼|", children);
                Assert.DoesNotContain("text=\"0|2号楼|", children);
            }
            // A second session signs in as the operator, so the tree is filtered by the grant.
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                string top = site.GetText("/CrmManagement/MemberManagement/SystemSet/Houset/HouseTree.aspx");
                Assert.Contains("ParentID=" + estate, top);
                Assert.DoesNotContain("翠湖苑", top);
                string below = site.GetText(Tree + estate);
                Assert.Contains("text=\"2号楼\"", below);
                Assert.DoesNotContain("text=\"1号楼\"", below);
            }
        }
        /// <summary>
        /// Copies only hidden inputs named __something whose attributes appear in type, name, id,
        /// value order. Values are HTML-decoded so they go back as the page meant them, and the
        /// target is the button to press.
        /// </summary>
        static Dictionary<string, string> PostBack(string html, string button)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            form["__EVENTTARGET"] = button;
            return form;
        }

        /// <summary>
        /// Splits room 301 of area 100 into 301A (60.5) and 301B (39.5) and moves its meter to
        /// 301B. It then merges 301B back into 301A, checking the summed area and the history
        /// order.
        /// </summary>
        [Fact]
        public void SplitARoomAndMergeItBackWithTheAreasSummed()
        {
            const string HouseSet = "/CrmManagement/MemberManagement/SystemSet/HouseSet/";
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string estate = NewEstate(site, Site.Unique("小区"));
                string room = Saved(site.Post(Dir + "SaveObject.aspx?HouseID=&ParentID=" + estate + "&ResKind=5", new Dictionary<string, string> {
                    { "sResID", "301" }, { "sResName", "301" }, { "sChargeArea", "100" }, { "sBelongFloor", "3" }, { "IsEmpty", "on" } }));
                // A meter on the old room, so the meter split page has a row to move.
                Site.Query("insert into Wygl_Charge_HouseMeter(HouseID,MeterID,MeterTypeID,Position) values(@H,'W-301',1,'厨房')", "@H", room);

                string page = HouseSet + "SplitRoom.aspx?HouseID=" + room;
                var form = PostBack(site.GetText(page), "btnSave");
                // nodesnum1 is the number of new rooms, and each room's fields are named
                // type1_i_Field for i = 0 and 1.
                form["nodesnum1"] = "2";
                string[,] rows = { { "301A", "60.5" }, { "301B", "39.5" } };
                for (int i = 0; i < 2; i++)
                    foreach (var f in new Dictionary<string, string> { { "ResID", rows[i, 0] }, { "ResName", rows[i, 0] }, { "ChargeArea", rows[i, 1] },
                        { "BelongFloor", "3" }, { "RoomDetail", "" }, { "HouseType", "1" }, { "HelpInput", rows[i, 0] } })
                        form["type1_" + i + "_" + f.Key] = f.Value;
                Match saved = Regex.Match(site.Post(page, form), @"save\('(\d+)\\u007c(\d+)','301A\\u007c301B','" + room + @"','5'\)");
                Assert.True(saved.Success);
                string a = saved.Groups[1].Value, b = saved.Groups[2].Value;
                // After the split the old room is expected to hold status 0100010000.
                Assert.Equal("0100010000", Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=@H", "@H", room).Rows[0][0].ToString());
                Assert.Contains("text=\"301B\"", site.GetText(Tree + estate));

                // the old room's meter moves to one of the new rooms
                page = HouseSet + "SplitMeter.aspx?HouseID=" + room + "&ReturnValue=" + a + "|" + b;
                string meters = site.GetText(page);
                Assert.Contains("value='W-301'", meters);
                form = PostBack(meters, "btnSave");
                // The meter row id comes from the hidden input. Assigning it to b with position 阳台
                // moves it to 301B.
                form["hid_0_ID"] = Regex.Match(meters, "name='hid_0_ID' value='(\\d+)'").Groups[1].Value;
                form["sel_0_ResID"] = b;
                form["txt_0_Position"] = "阳台";
                Assert.Contains("back();", site.Post(page, form));
                Assert.Equal("阳台", Site.Query("select Position from Wygl_Charge_HouseMeter where HouseID=@H", "@H", b).Rows[0][0].ToString());

                page = HouseSet + "UniteRoom.aspx?HouseID=" + a;
                string unite = site.GetText(page);
                Assert.Contains("301B", Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.UniteRoom", "PrintRoom",
                    new { queryString = b + "," + room, HouseID = a }).ToString()));
                form = PostBack(unite, "btnSave");
                // nodesnum1 here carries the id of the room to merge into a.
                form["nodesnum1"] = b;
                Assert.Contains("save('" + b + "')", site.Post(page, form));
                var merged = Site.Query("select HouseID, ChargeArea, RoomStatus from CRM_RoomInfo where HouseID in (@A,@B) order by HouseID", "@A", a, "@B", b);
                // Rows are ordered by HouseID with a first: 60.5 + 39.5 = 100 lands on 301A, and
                // 301B takes the merged-away status 0100010000.
                Assert.Equal(100m, (decimal)merged.Rows[0]["ChargeArea"]);
                Assert.Equal("0100010000", merged.Rows[1]["RoomStatus"].ToString());

                // both area changes are in the history, the merge first
                string history = Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.HouseAreaChageDetail", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = "0#A_OperatorDate_D_>=_" + DateTime.Today.ToString("yyyy-MM-dd") + "§" }).ToString());
                // The newline after the name keeps ->301 from matching ->301A. The merge must
                // appear before the first change of 301.
                int merge = history.IndexOf("->301A\n"), create = history.IndexOf("->301\n");
                Assert.True(merge > 0 && create > merge, history);
                // 301A's history row goes from 60.50 to 100.00.
                Assert.Contains("60.50\n]]></PrevChargeArea><chargeArea WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n100.00", history);
            }
        }

        /// <summary>
        /// Adds a room template, sees it listed and opened, then shows that deleting it is refused
        /// while a room uses it and succeeds after that room is deleted.
        /// </summary>
        [Fact]
        public void ARoomTemplateInUseCannotBeDeleted()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string name = Site.Unique("户型");
                // Type 2 with an empty RowID adds a template; params are name=value pairs joined
                // by |.
                Assert.Contains("parent.ExecuteOK(2)", site.Post(Dir + "SaveRoomDetail.aspx?Type=2&RowID=", new Dictionary<string, string> {
                    { "params", "sRoomDetailName=" + name + "|sPatternID=2|sTowardID=2|iChargeArea=70.5|iBuildingArea=80|iUsefulArea=60" } }));
                string id = Site.Query("select ID from CRM_RoomDetail where RoomDetailName=@N", "@N", name).Rows[0][0].ToString();
                // The list shows areas with two decimals, and pattern 2 and toward 2 as their
                // names.
                Assert.Contains("<u>" + name + "</u></a></td><td>70.50</td><td>80.00</td><td>60.00</td><td>三室两厅</td><td>东西</td>", site.GetText(Dir + "RoomDetailSet.aspx"));
                Assert.Contains("value=\"70.50\"", site.GetText(Dir + "RoomDetailInfo.aspx?OP_FLAG=3&RowID=" + id));

                string estate = NewEstate(site, Site.Unique("小区"));
                string room = Saved(site.Post(Dir + "SaveObject.aspx?HouseID=&ParentID=" + estate + "&ResKind=5", new Dictionary<string, string> {
                    { "sResID", "1" }, { "sResName", "1" }, { "sRoomDetailID", id } }));
                // Type 4 deletes a template, refused here because the room uses it.
                Assert.Contains("parent.ExecuteError('已有房产设置为该户型暂不能删除!')", site.GetText(Dir + "SaveRoomDetail.aspx?Type=4&RowID=" + id));
                site.GetText(Dir + "DeleteObject.aspx?HouseID=" + room);
                Assert.Contains("parent.ExecuteOK(4)", site.GetText(Dir + "SaveRoomDetail.aspx?Type=4&RowID=" + id));
                Assert.Equal(0, Site.Query("select 1 from CRM_RoomDetail where ID=@I", "@I", id).Rows.Count);
            }
        }
            /// <summary>
            /// Builds two car areas with three spaces each under a car park, then batch-updates
            /// every space's floor, area and comment while leaving the kind alone.
            /// </summary>
            [Fact]
        public void BatchACarParkAndUpdateItsSpaces()
        {
            const string Ns = "WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.";
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string estate = NewEstate(site, Site.Unique("小区"));
                // ResKind 10 makes a car park node under the estate.
                string park = Saved(site.Post(Dir + "SaveObject.aspx?HouseID=&ParentID=" + estate + "&ResKind=10", new Dictionary<string, string> { { "sResID", "P" }, { "sResName", "停车场" } }));
                Assert.Contains("id=\"sRoomDetailID\"", site.GetText("/CrmManagement/MemberManagement/SystemSet/HouseSet/BatchCar.aspx?ParentID=" + park));
                // Areas 1 and 2 with suffix 区, positions 8 to 10 with suffix 号, so each area gets
                // spaces 08, 09 and 10.
                Assert.Equal("true", site.Ajax(Ns + "BatchCar", "Save", new { sParentID = park, sResKind = "10", ParentResIDs = "P", CarAreaBegin = "1", CarAreaCount = "2",
                    CarAreaPrefix = "", CarAreaPostfix = "区", CarPositionBegin = "8", CarPositionCount = "3", CarPositionPrefix = "", CarPositionPostfix = "号",
                    RoomDetailID = "1", HouseType = "1" }).ToString());
                string area = Child(park, "2区");
                var spaces = Site.Query("select h.ResID, h.ResName, h.ResKind, r.ChargeArea from CRM_HouseInfo h join CRM_RoomInfo r on r.HouseID=h.ID where h.ParentID=@A order by h.ResID", "@A", area);
                Assert.Equal(3, spaces.Rows.Count);
                // Spaces are stored with ResKind 9.
                Assert.Equal("9", spaces.Rows[0]["ResKind"].ToString());
                // codes padded to the width of the last number (8..10 -> two digits)
                Assert.Equal("08", spaces.Rows[0]["ResID"].ToString());
                Assert.Equal("08号", spaces.Rows[0]["ResName"].ToString());
                Assert.Equal("10号", spaces.Rows[2]["ResName"].ToString());
                Assert.Equal(89.50m, (decimal)spaces.Rows[2]["ChargeArea"]);

                Assert.Contains("id=\"sChargeArea\"", site.GetText("/CrmManagement/MemberManagement/SystemSet/HouseSet/BatchUpdate.aspx?HouseID=" + park));
                // Each is flag picks a field to change: floor -1, area 12.5 and comment 地下 are
                // set, and kind, template, type, help input and house kind are kept.
                Assert.Equal("true", site.Ajax(Ns + "BatchUpdate", "batchupdate", new { HouseID = park, isBelongFloor = "1", BelongFloor = "-1", isResKind = "0", ResKind = "5",
                    isRoomDetailID = "0", RoomDetailID = "", isHouseType = "0", HouseType = "", isChargeArea = "1", ChargeArea = "12.5", isHelpInput = "0", HelpInput = "",
                    isResComment = "1", ResComment = "地下", isHouseKind = "0", HouseKind = "" }).ToString());
                // The like on AncestorID catches every node below the park: 2 areas × 3 spaces = 6
                // room rows.
                var updated = Site.Query("select r.BelongFloor, r.ChargeArea, h.ResComment, h.ResKind from CRM_RoomInfo r join CRM_HouseInfo h on h.ID=r.HouseID where h.AncestorID like @P", "@P", "%|" + park + "|%");
                Assert.Equal(6, updated.Rows.Count);
                foreach (System.Data.DataRow r in updated.Rows)
                {
                    Assert.Equal("-1", r["BelongFloor"].ToString());
                    Assert.Equal(12.5m, (decimal)r["ChargeArea"]);
                    Assert.Equal("地下", r["ResComment"].ToString());
                    // ResKind stays 9 because isResKind is 0, so the ResKind 5 sent is ignored.
                    Assert.Equal("9", r["ResKind"].ToString());
                }
                // The area node has no room record and keeps an empty comment, so the comment
                // reached only the spaces.
                Assert.Equal("", Site.Query("select ResComment from CRM_HouseInfo where ID=@A", "@A", area).Rows[0][0].ToString());
            }
        }
    }
}
