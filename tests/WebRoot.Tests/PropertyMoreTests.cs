/*
 * Exercises the property-management pages over HTTP through a logged-in `Site`: the estate profile
 * report, member salons and their linked estates, cemetery charge standards, and the
 * stored-password decode page. `NewEstate` and `NewSalon` create records through the same save
 * pages the UI uses and pull the new id from the script each page returns, using `Match`. Later
 * requests in a test take those ids. `Grid` and `Save` call the charge-standard Ajax methods. Each
 * test uses unique names from `Site.Unique`, so runs do not collide on existing rows.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The rest of 物业管理: the estate profile report, member salons and the estates linked to them, cemetery
    /// charge standards and the decode of a stored member password.</summary>
    public class PropertyMoreTests
    {
        /// <summary>
        /// Base path of the salon pages; every salon request in the tests is built on it.
        /// </summary>
        const string Salon = "/CrmManagement/MemberManagement/SystemSet/MemberSalonSet/";
        /// <summary>
        /// Type-name prefix for the charge-standard Ajax classes, not a URL.
        /// </summary>
        const string Charge = "WebRoot.PropertyManagement.ChargeStandardSet.";

        /// <summary>
        /// Returns capture group 1 of the first match. A failed match fails the test with the whole
        /// response text as the message, so the server's actual reply shows up in the test output.
        /// </summary>
        static string Match(string text, string pattern)
        {
            Match m = Regex.Match(text, pattern);
            Assert.True(m.Success, text);
            return m.Groups[1].Value;
        }

        /// <summary>
        /// Creates a top-level estate (ParentID=0, ResKind=1) through the house save page. The page
        /// answers with a script call such as ExecuteSuccess('123'), and the digits are returned as
        /// the new estate id.
        /// </summary>
        static string NewEstate(Site site, string name, string address)
        {
            return Match(site.Post("/CRM/HouseSet/SaveObject.aspx?HouseID=&ParentID=0&ResKind=1", new Dictionary<string, string> {
                { "sResID", "E" }, { "sResName", name }, { "iOrderID", "99" }, { "sDepartMentID", "1" }, { "P_Address", address } }),
                @"ExecuteSuccess\('(\d+)'\)");
        }

        /// <summary>
        /// Creates a root salon. AncestorID is the URL-encoded "|0|". The fields travel as one
        /// "param" string of name=value pairs joined by "|", and the id comes back inside
        /// InsertSuccess('…').
        /// </summary>
        static string NewSalon(Site site, string name)
        {
            return Match(site.Post(Salon + "SaveAction.aspx?SelfID=&ParentID=0&AncestorID=%7C0%7C", new Dictionary<string, string> {
                { "param", "sSalonName=" + name + "|sAreaCode=025" } }), @"InsertSuccess\('(\d+)'");
        }

        /// <summary>
        /// The result page for an estate links to the profile report, and the report for that
        /// estate fills the data source with its name and address. PrecinctID=0 matches no estate,
        /// so the page switches to the tip report with the no-data message.
        /// </summary>
        [Fact]
        public void EstateProfileReportShowsTheEstateOrTheNoDataTip()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string name = Site.Unique("小区"), estate = NewEstate(site, name, "黄河路8号");
                Assert.Contains("HouseSetInfo.aspx?PrecinctID=", site.GetText("/CRM/HouseSet/HouseResult.aspx?HouseID=" + estate));
                string report = site.GetText("/CrmManagement/MemberManagement/SystemSet/HouseSet/HouseSetInfo.aspx?PrecinctID=" + estate);
                Assert.Contains("data-source=\"dsMetaData\"", report);
                Assert.Contains("<td>" + name + "</td>", report);
                Assert.Contains("<td>黄河路8号</td>", report);
                string none = site.GetText("/CrmManagement/MemberManagement/SystemSet/HouseSet/HouseSetInfo.aspx?PrecinctID=0");
                Assert.Contains("ExtendControl/TipReport.rdlc", none);
                Assert.Contains("无符合查询统计条件的数据记录！", none);
            }
        }

        /// <summary>
        /// Walks a salon through its whole life: create, appear in the tree, rename with a new area
        /// code, link an estate, and delete. A second salon checks that a linked estate is
        /// exclusive to one salon.
        /// </summary>
        [Fact]
        public void SalonTreeAndTheEstatesLinkedToASalon()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("src=SalonTree.aspx", site.GetText(Salon + "MemberSalonSet.aspx"));
                string name = Site.Unique("会所"), salon = NewSalon(site, name);
                Assert.Contains("QueryChildren.aspx?ParentID=" + salon, site.GetText(Salon + "SalonTree.aspx"));
                // The reply echoes the id, the new name and '0' in UpdateSuccess, so one assertion
                // covers both that the rename was saved and what the page reports.
                Assert.Contains("UpdateSuccess('" + salon + "','" + name + "新','0')", site.Post(Salon + "SaveAction.aspx?SelfID=" + salon + "&ParentID=0",
                    new Dictionary<string, string> { { "param", "sSalonName=" + name + "新|sAreaCode=021" } }));
                // After the update the edit form must carry the new area code 021 instead of the
                // 025 set at creation.
                Assert.Contains("value=\"021\"", site.GetText(Salon + "NewObject.aspx?SelfID=" + salon));
                Assert.Contains(">" + name + "新</span>", site.GetText(Salon + "SalonResult.aspx?SelfID=" + salon));

                string estate = NewEstate(site, Site.Unique("小区"), "淮河路1号"), other = NewSalon(site, Site.Unique("会所"));
                // Before linking, the estate is offered as an unchecked box on the salon's estate
                // page; after the relation call the same box is rendered checked.
                Assert.Contains("id=cb" + estate + " name=precincts >", site.GetText(Salon + "SalonHouse.aspx?SelfID=" + salon));
                Assert.Contains("ExecuteSuccess()", site.GetText(Salon + "OperateSalonHouseRelation.aspx?SalonID=" + salon + "&Relations=" + estate));
                Assert.Contains("id=cb" + estate + " name=precincts checked>", site.GetText(Salon + "SalonHouse.aspx?SelfID=" + salon));
                // an estate linked to one salon is not offered to another
                Assert.DoesNotContain("id=cb" + estate + " ", site.GetText(Salon + "SalonHouse.aspx?SelfID=" + other));

                // Deletes both salons and then confirms in the database that neither id is left in
                // CRM_SalonInfo. Deleting the other salon is not asserted on its own; the query
                // covers it.
                Assert.Contains("DeleteSuccess(", site.GetText(Salon + "DeleteObject.aspx?SelfID=" + salon));
                site.GetText(Salon + "DeleteObject.aspx?SelfID=" + other);
                Assert.Equal(0, Site.Query("select ID from CRM_SalonInfo where ID in (@S,@O)", "@S", salon, "@O", other).Rows.Count);
            }
        }

        /// <summary>
        /// A user made through Site.NewUser and logged in is sent by script to the no-rights page,
        /// and the salon frameset is not rendered for them.
        /// </summary>
        [Fact]
        public void OnlyTheSuperOperatorMaintainsSalons()
        {
            using (Site site = new Site())
            {
                string account = Site.Unique("u");
                Site.NewUser(account, 1, true);
                site.Login(account, "admin");
                string page = site.GetText(Salon + "MemberSalonSet.aspx");
                Assert.Contains("self.location = \"../NoPopedom.htm\"", page);
                Assert.DoesNotContain("<frameset", page);
            }
        }

        /// <summary>
        /// Reads one page of up to 20 charge standards matching the condition. The reply comes back
        /// escaped, so it is passed through JScript unescape before any text is searched.
        /// </summary>
        static string Grid(Site site, string condition)
        {
            return GlobalObject.unescape(site.Ajax(Charge + "ChargeStandardList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = condition }).ToString());
        }

        /// <summary>
        /// Saves a charge standard from a field string whose name and value pairs use the
        /// separators seen in the tests. A leading ID field makes it an update instead of an
        /// insert.
        /// </summary>
        static string Save(Site site, string fields)
        {
            return site.Ajax(Charge + "ChargeStandardEdit", "Save", new { saveString = fields }).ToString();
        }

        /// <summary>
        /// Precinct 3500 is expected to be the sample cemetery whose name the edit page shows. The
        /// test inserts a standard with a unique code, checks that a user without rights gets
        /// Code:-1, and finds the row through the grid. It then edits the price and IsExecuting and
        /// deletes the row. Deleting again is rejected because the row no longer exists.
        /// </summary>
        [Fact]
        public void AddEditAndDeleteAChargeStandardOfACemetery()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("value=\"示例陵园\"", site.GetText("/PropertyManagement/ChargeStandardSet/ChargeStandardEdit.aspx?PrecinctID=3500"));
                string code = Site.Unique("F");
                string fields = "PrecinctID∝3500§ChargeID∝" + code + "§ChargeName∝鲜花§ChargeItemID∝2§Specification∝白菊§PriceUnit∝1§Price∝35§Remark∝§";
                Assert.Contains("Code:1,", Save(site, fields));
                using (Site other = Site.WithoutRights())
                    Assert.Contains("Code:-1,", Save(other, fields));

                // Filters by precinct and a like-match on the unique code, so exactly one row is
                // expected; its id is taken from the DoEdit(id) call in the grid.
                string grid = Grid(site, "A_PrecinctID_I_=_3500§A_ChargeID_S_like_" + code + "§");
                Assert.Contains("<Count>1</Count>", grid);
                Assert.Contains("鲜花", grid);
                Assert.Contains("商品", grid);
                string id = Match(grid, @"DoEdit\((\d+)\)");
                Assert.Contains("value=\"" + code + "\"", site.GetText("/PropertyManagement/ChargeStandardSet/ChargeStandardEdit.aspx?ID=" + id));

                // Prepending ID turns the same fields into an update. Price goes from 35 to 40, so
                // the grid then shows 40.00, and IsExecuting∝0 makes the row show the inactive
                // status text.
                Assert.Contains("Code:1,", Save(site, "ID∝" + id + "§" + fields.Replace("Price∝35", "Price∝40") + "IsExecuting∝0§"));
                grid = Grid(site, "A_ChargeID_S_=_" + code + "§");
                Assert.Contains("40.00", grid);
                Assert.Contains("无效", grid);

                Assert.Contains("Code:1,", site.Ajax(Charge + "ChargeStandardList", "DelChargeStandard", new { id = long.Parse(id) }).ToString());
                Assert.Contains("<Count>0</Count>", Grid(site, "A_ChargeID_S_=_" + code + "§"));
                Assert.Contains("收费标准不存在", site.Ajax(Charge + "ChargeStandardList", "DelChargeStandard", new { id = long.Parse(id) }).ToString());
            }
        }

        /// <summary>
        /// Without a login the decode page redirects to timeout.aspx. After login, a password
        /// encoded with COSystemLib.Util.Encode is posted in TextBox1, together with the button
        /// value, through the form fetched first. The answer must show the original plain password.
        /// </summary>
        [Fact]
        public void DecodeAStoredMemberPassword()
        {
            using (Site site = new Site())
            {
                Assert.EndsWith("/timeout.aspx", site.Get("/CRM/decode.aspx").Headers.Location.ToString());
                site.Login("admin", "admin");
                string password = Site.Unique("pw"), html = site.GetText("/CRM/decode.aspx");
                string answer = site.Submit("/CRM/decode.aspx", html, new Dictionary<string, string> {
                    { "TextBox1", COSystemLib.Util.Encode(password) }, { "Button1", "解码" } });
                Assert.Contains("密码: " + password, answer);
            }
        }
    }
}
