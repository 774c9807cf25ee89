/*
 * Drives the cemetery module through a signed-in Site and checks the results in the database.
 * Blocks of graves are created in one batch from a delimited save string, then read back through
 * SQL, the search page and the node pages. Designs and models are then set on those graves. The
 * last test uses TombManagementLib and HouseInfo directly to check how node names and ancestor
 * paths are built. Each web test names its area with Site.Unique, so its graves never collide with
 * rows left by earlier runs.
 */
using System.Linq;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Cemetery structure: a block of graves made in a batch, a design set on a grave, the node rules.</summary>
    public class TombTests
    {
        /// <summary>
        /// Path prefix of the tomb pages that the tests open with GetText.
        /// </summary>
        const string Tomb = "/MausoleumManagement/Tomb/";

        /// <summary>
        /// Builds the save string for one row r: a "99∝r" node, a "4∝r排" node, and one ∝-separated
        /// list of fourteen fields per grave, all joined with §. For example, Row(1, 2) gives
        /// "99∝1§4∝1排§5∝1排1号∝0∝…§5∝1排2号∝…". Callers join several rows with ※.
        /// </summary>
        static string Row(int r, int graves)
        {
            var nodes = new System.Collections.Generic.List<string> { "99∝" + r, "4∝" + r + "排" };
            for (int c = 1; c <= graves; c++)
                nodes.Add(string.Join("∝", "5", r + "排" + c + "号", "0", "", "", "2", "1.5", "30000", "1000000000", "", "0", "0", "0", "0"));
            return string.Join("§", nodes);
        }

        [Fact]
        public void CreateABlockOfGravesInABatchAndFindThem()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("DoSave", site.GetText(Tomb + "BatchCreateTomb.aspx"));
                string area = Site.Unique("墓区");
                // Row(1, 3) and Row(2, 2) make 3 + 2 = 5 graves, the count that every later check
                // expects.
                string answer = site.Ajax("WebRoot.MausoleumManagement.Tomb.BatchCreateTomb", "DoSave",
                    new { tombAreaName = area, tombAreaID = "0", saveString = Row(1, 3) + "※" + Row(2, 2) }).ToString();
                // The batch save is accepted only if the reply begins with "2#".
                Assert.StartsWith("2#", answer);
                // The join keeps only nodes that have a CRM_RoomInfo row, so the area and row
                // nodes drop out. The pattern area + "-%" matches because every stored name starts
                // with its ancestors' names. Ordering by name puts row 1's first grave at Rows[0].
                var graves = Site.Query(@"select h.HouseName, h.ResKind, r.RoomStatus, r.GraveNum, r.TombPrice from Crm_HouseInfo h join CRM_RoomInfo r on r.HouseID = h.ID
                    where h.HouseName like @n order by h.HouseName", "@n", area + "-%");
                Assert.Equal(5, graves.Rows.Count);
                // The stored name joins the area, the row node "1排" and the grave "1排1号" with
                // dashes.
                Assert.Equal(area + "-1排-1排1号", graves.Rows[0]["HouseName"]);
                // Every one of the five graves must carry the same RoomStatus that Row wrote into
                // its field list.
                Assert.All(graves.Rows.Cast<System.Data.DataRow>(), g => Assert.Equal("1000000000", g["RoomStatus"]));
                // The area node is found by its bare name, which holds no dash suffix.
                string areaNode = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area).Rows[0][0].ToString();
                // The search condition is a "field∝value§" pair on PrecinctID. The reply is
                // escaped, so it is unescaped before its Count element is checked.
                Assert.Contains("<Count>5</Count>", GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.Tomb.TombSearch", "Query", new { PageSize = 20, CurrentPage = 1, condition = "PrecinctID∝" + areaNode + "§" }).ToString()));

                // the block's node panel and the lower graves for batch editing
                string areaId = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area).Rows[0][0].ToString();
                // The node panel is opened with the area's own ID and must show the area's name.
                Assert.Contains(area, site.GetText("/TombManagement/TombResult.aspx?TombID=" + areaId));
                // GetRoomInfo on the area node must return five §-separated parts, one for each
                // grave beneath it.
                string lower = site.Ajax("webroot.MausoleumManagement.Tomb.BatchModifyTomb", "GetRoomInfo", new { houseId = int.Parse(areaId) }).ToString();
                Assert.Equal(5, lower.Split('§').Length);
            }
        }

        /// <summary>
        /// Creates one row of two graves, sets the art design on the second grave, and checks both
        /// the listing and a refusal.
        /// </summary>
        [Fact]
        public void SetADesignOnAGrave()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string area = Site.Unique("墓区");
                site.Ajax("WebRoot.MausoleumManagement.Tomb.BatchCreateTomb", "DoSave", new { tombAreaName = area, tombAreaID = "0", saveString = Row(1, 2) });
                string areaId = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area).Rows[0][0].ToString();
                // The grave is found by its full path name, which is the area, then "1排", then
                // "1排2号".
                string grave = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area + "-1排-1排2号").Rows[0][0].ToString();
                // The design page is opened for the area node and must offer the 艺术墓 option.
                Assert.Contains("艺术墓", site.GetText(Tomb + "RoomPatternSet.aspx?TombID=" + areaId));
                // SetRoomDesign answers "1" when it stores IsArt on the grave's CRM_RoomInfo row;
                // the next line confirms the stored value.
                Assert.Equal("1", site.Ajax("webroot.MausoleumManagement.Tomb.RoomPatternSet", "SetRoomDesign", new { houseId = int.Parse(grave), isArt = 1 }).ToString());
                Assert.Equal("1", Site.Query("select IsArt from CRM_RoomInfo where HouseID=@h", "@h", grave).Rows[0][0].ToString());
                // With Condition set to the area's ID, both graves are listed. The grave that was
                // set shows 艺术墓, and the untouched one shows 规格墓.
                string list = GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.Tomb.RoomPatternSet", "Query", new { PageSize = 20, CurrentPage = 1, Condition = areaId }).ToString());
                Assert.Contains("<Count>2</Count>", list);
                Assert.Contains("艺术墓", list);
                Assert.Contains("规格墓", list);
                // a node that is no grave has no design to set
                Assert.Equal("0", site.Ajax("webroot.MausoleumManagement.Tomb.RoomPatternSet", "SetRoomDesign", new { houseId = int.Parse(areaId), isArt = 1 }).ToString());
            }
        }

        /// <summary>
        /// Calls the libraries directly, without a Site. Each Add returns the new node's ID, which
        /// becomes the parent argument of the next Add: 0 for the root, root for the row, and row
        /// for the grave.
        /// </summary>
        [Fact]
        public void NodesTakeTheirParentsPathAndRenameCarriesToTheirChildren()
        {
            var area = new TombManagementLib.TombArea();
            string name = Site.Unique("园");
            long root = area.Add(name, 0, "", 1, 0, 1, true, "");
            long row = area.Add("A排", 1, "", 4, root, 1, true, "");
            long grave = new TombManagementLib.Tomb().Add("1号", "", row, 1, 0, "", "1", 1, "", 100, "", 0, 0, 0, 0);
            var info = new LmglClass.House.HouseInfo();
            var g = info.GetHouseInfo((int)grave);
            // The grave's HouseName is its ancestors' names and its own joined by "-". AncestorID
            // lists the ancestor IDs between pipes, for example "|12|13|". PrecinctID is the top
            // node.
            Assert.Equal(name + "-A排-1号", g.HouseName);
            Assert.Equal("|" + root + "|" + row + "|", g.AncestorID);
            Assert.Equal((int)root, g.PrecinctID);
            Assert.Equal("5", info.GetResKind((int)grave).ToString());

            // Renaming only the row node's ResName must rewrite the stored name of the grave below
            // it, so a rename reaches descendants too.
            var r = info.GetHouseInfo((int)row);
            r.ResName = "B排";
            Assert.True(info.ModifyHouseInfo(r));
            Assert.Equal(name + "-B排-1号", info.GetHouseInfo((int)grave).HouseName);
            // An ID with no node yields null rather than throwing.
            Assert.Null(info.GetHouseInfo(-1));
            // a node with children is not deleted
            Assert.Equal(-1, area.Delete((int)row, 1).Code);
        }

        /// <summary>
        /// Defines a model on the area, refuses the same model twice, creates a grave that uses the
        /// model, and checks that a model in use cannot be deleted.
        /// </summary>
        [Fact]
        public void DefineATombModelAndSetItOnAGrave()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string area = Site.Unique("墓区");
                site.Ajax("WebRoot.MausoleumManagement.Tomb.BatchCreateTomb", "DoSave", new { tombAreaName = area, tombAreaID = "0", saveString = Row(1, 1) });
                string areaId = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area).Rows[0][0].ToString();
                string rowId = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area + "-1排").Rows[0][0].ToString();
                const string Info = "WebRoot.MausoleumManagement.Tomb.RoomDetailInfo", Obj = "webroot.MausoleumManagement.Tomb.AddObject";
                // The ten pipe-separated fields of the model carry the area's ID twice; the model
                // name "莲花型" is what the later lookups search for.
                string model = string.Join("|", "M1", "莲花型", area, "2.5", "2", "3-5万", "花岗岩", areaId, areaId, "灰");
                // The first save answers "success". Sending the identical string again must be
                // refused, so a duplicate model is rejected.
                Assert.Equal("success", GlobalObject.unescape(site.Ajax(Info, "AddRoomPattern", new { addString = model, flag = 0 }).ToString()));
                Assert.NotEqual("success", GlobalObject.unescape(site.Ajax(Info, "AddRoomPattern", new { addString = model, flag = 0 }).ToString()));
                // The saved model is tied to the area through its HouseID, and its ID feeds the
                // grave's addString.
                string patternId = Site.Query("select ID from CRM_RoomPattern where HouseID=@h", "@h", areaId).Rows[0][0].ToString();
                Assert.Contains("莲花型", GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.Tomb.RoomDetailSet", "Query", new { PageSize = 20, CurrentPage = 1, Condition = areaId }).ToString()));

                // a new grave in the row with the model at its price
                Assert.Equal("success", site.Ajax(Obj, "AddRoomInfo", new { addString = string.Join("|", rowId, "9号", "2", "0", "1000000000", "2", "36000") + "§0|莲花型|" + patternId + "||38000§" }).ToString());
                // The new grave "9号" hangs under row 1, so its path name is the area, then "1排",
                // then "9号".
                string grave = Site.Query("select ID from Crm_HouseInfo where HouseName=@n", "@n", area + "-1排-9号").Rows[0][0].ToString();
                // The reply is a §-separated record whose first part holds the grave's own fields
                // and whose next part holds the model's name, price and ID.
                string info = GlobalObject.unescape(site.Ajax(Obj, "GetRoomInfo", new { houseId = grave }).ToString());
                Assert.Contains("|9号", info);
                Assert.Contains("莲花型|38000.00|" + patternId, info);
                // The seventh field, at index 6, of the grave part is the "36000" sent as the last
                // grave field, returned with two decimals. The model part instead carries its own
                // 38000 price.
                Assert.Equal("36000.00", info.Split('§')[0].Split('|')[6]);
                // a model in use is kept
                Assert.Equal("false", site.Ajax("webroot.MausoleumManagement.Tomb.RoomDetailSet", "DeletePattern", new { id = patternId }).ToString());
            }
        }
    }
}
