/*
 * Drives the engineering and customer-service construction lists through the site's Ajax calls and
 * checks what their grids and Excel exports show. Each test logs in as admin and posts a paging
 * query with a condition string of §-terminated filter segments. The returned grid is unescaped
 * and read with regular expressions: Count takes the total and Cells joins every cell of one
 * column. Most tests read the seeded orders named below. The last test inserts its own orders and
 * deletes them afterwards.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Construction and burial orders as the workflow writes them, on the seeded cemetery 安息园 (5500) -> 安区 (5501) -> graves
    /// 5511..5516: contracts HT5500 and HT5501 reviewed and paid, HT5502 not paid, HT5503 not reviewed, HT5504 cancelled, HT5505 a
    /// pre-booking; inscription orders 5500 (started, urgent), 5501 (finished, all accepted), 5502 (returned, void); tomb-model order
    /// 5500; burial order 5500 of 钱先人 and 钱老太.</summary>
    public class ConstructionTests
    {
        const string Engineering = "webroot.MausoleumManagement.EngineeringManagement.";
        const string CustomerService = "webroot.MausoleumManagement.CustomerService.";

        /// <summary>
        /// The grid comes back escaped, so it goes through JScript unescape before any text is
        /// matched. A page of 20 rows is enough for every grid these tests expect.
        /// </summary>
        static string Query(Site site, string type, string condition)
        {
            return GlobalObject.unescape(site.Ajax(type, "Query", new { PageSize = 20, CurrentPage = 1, Condition = condition }).ToString());
        }

        /// <summary>
        /// Reads the total from the first Count element. If the grid has none, the group is empty
        /// and int.Parse throws, which fails the test.
        /// </summary>
        static int Count(string grid)
        {
            return int.Parse(Regex.Match(grid, "<Count>(\\d+)</Count>").Groups[1].Value);
        }

        /// <summary>
        /// Takes the text of each element with this tag in document order, with attributes allowed,
        /// and joins the texts with commas. Two TombPattern cells "a" and "b" give "a,b". A cell
        /// that itself holds a comma cannot be told apart from two cells.
        /// </summary>
        static string Cells(string grid, string tag)
        {
            return string.Join(",", Regex.Matches(grid, "<" + tag + "[^>]*>([^<]*)</" + tag + ">").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        /// <summary>
        /// The caller owns the returned Site and disposes it through using.
        /// </summary>
        static Site Admin()
        {
            Site site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        [Fact]
        public void TheInscriptionListFindsAnOrderByBlockAndStateAndExportsIt()
        {
            using (Site site = Admin())
            {
                Assert.Contains("fillSelect('sBlock'", site.GetText("/MausoleumManagement/EngineeringManagement/TombManageList.aspx"));
                Assert.Contains("\"HouseName\":\"安息园-安区\"", site.Ajax(Engineering + "TombManageList", "InitBlockList", new { pId = 0 }).ToString());
                // The address filter and the process-state filter together leave only order 5500
                // of the seeded orders.
                string grid = Query(site, Engineering + "TombManageList", "A_TombAddress_S_like_安息园-安区§IN_A_ProcessState_3§");
                Assert.Equal(1, Count(grid));
                Assert.Contains("doTombBuyView('5500');\" >HT5500", grid);
                Assert.Equal("安区-1号", Cells(grid, "TombAddress"));
                Assert.Equal("已发起", Cells(grid, "ProcessState"));
                Assert.Equal("加急", Cells(grid, "IsHurry"));
                Assert.Contains("doView('5500')", grid);

                // The condition is escaped twice. Query-string decoding removes one layer, so the
                // page still receives it escaped once.
                var xls = site.Get("/MausoleumManagement/EngineeringManagement/TombManageList.aspx?toexcel=1&Condition=" + Uri.EscapeDataString(Uri.EscapeDataString("A_ContractID_S_like_HT5501§")));
                string sheet = xls.Content.ReadAsStringAsync().Result;
                Assert.Contains("<th>施工内容</th>", sheet);
                Assert.Contains("<td>已完工</td>", sheet);
                // The filter on HT5501 also reaches the returned, void order, whose two cells
                // stand side by side in its row.
                Assert.Contains("<td>已退回</td><td>无效</td>", sheet);
                // The export keeps to the condition, so no order of HT5500 appears.
                Assert.DoesNotContain("HT5500", sheet);
            }
        }

        [Fact]
        public void TheTombModelListShowsItsOrder()
        {
            using (Site site = Admin())
            {
                Assert.Contains("TombPatternConstructionList.aspx", site.GetText("/MausoleumManagement/EngineeringManagement/TombPatternConstructionList.aspx"));
                string grid = Query(site, Engineering + "TombPatternConstructionList", "A_ContractID_S_like_HT5500§");
                Assert.Equal(1, Count(grid));
                Assert.Equal("安宁", Cells(grid, "TombPattern"));
                Assert.Equal("已确认", Cells(grid, "ProcessState"));
                Assert.Contains("doView('5510')", grid);
                Assert.Contains("<Item CLASS=\"ColC\">", grid);
            }
        }

        [Fact]
        public void TheBurialListShowsWhoIsBuriedAndWhen()
        {
            using (Site site = Admin())
            {
                site.GetText("/MausoleumManagement/EngineeringManagement/BuryManageList.aspx");
                string grid = Query(site, Engineering + "BuryManageList", "A_Proposer_S_like_钱建墓§A_IsHurry_I_=_1§");
                Assert.Equal(1, Count(grid));
                // Burial order 5500 is one row, as Count shows, and its two deceased arrive in one
                // cell that already holds the comma.
                Assert.Equal("钱先人,钱老太", Cells(grid, "CustomerUserName"));
                Assert.Equal("规格墓", Cells(grid, "TombDesign"));
                // The seeded burial date lies a week after today, so the expected value is
                // computed from today the same way.
                Assert.Equal(DateTime.Today.AddDays(7).ToString("yyyy-MM-dd"), Cells(grid, "BuryDate"));
                Assert.Equal("已发起", Cells(grid, "ProcessState"));
                // A proposer no seed uses gives an empty grid, and that grid carries a message
                // instead of rows.
                Assert.Contains("没有单据信息！", Query(site, Engineering + "BuryManageList", "A_Proposer_S_like_" + Site.Unique("无人") + "§"));
                // An empty Condition exports every burial order.
                string sheet = site.GetText("/MausoleumManagement/EngineeringManagement/BuryManageList.aspx?toexcel=1&Condition=");
                Assert.Contains("<td>钱先人,钱老太</td>", sheet);
            }
        }

        [Fact]
        public void ThePickerListsOnlyContractsThatMayBeBuiltOn()
        {
            using (Site site = Admin())
            {
                string page = site.GetText("/MausoleumManagement/CustomerService/SelectCanConstructionTomb.aspx?SearchSource=TombManageList");
                // The page holds its fixed filter in the script variable canConstruction. The test
                // copies that filter and puts it in front of its own, as the page does.
                string fixedPart = Regex.Match(page, "var canConstruction = '([^']*)'").Groups[1].Value;
                string grid = Query(site, CustomerService + "SelectCanConstructionTomb", fixedPart + "H_HouseName_S_like_安息园§");
                // With the fixed prefix only the reviewed and paid contracts HT5500 and HT5501
                // remain. Without it, all six seeded contracts under 安息园 are listed, as the last
                // assertion checks.
                Assert.Equal(2, Count(grid));
                Assert.Contains("doSelect('5500')", grid);
                Assert.Contains("doSelect('5501')", grid);
                Assert.Equal("已收款,已收款", Cells(grid, "PaidStatusName"));
                Assert.Equal(6, Count(Query(site, CustomerService + "SelectCanConstructionTomb", "H_HouseName_S_like_安息园§")));
            }
        }

        [Fact]
        public void TheCustomerServiceListShowsConstructionAndAcceptanceOfAContract()
        {
            using (Site site = Admin())
            {
                Assert.Contains("SelectCanConstructionTomb.aspx", site.GetText("/MausoleumManagement/CustomerService/TombManageList.aspx"));
                string grid = Query(site, CustomerService + "TombManageList", "A_TombBuyID_I_=_5501§A_IsCanceled_I_=_0§");
                Assert.Equal(1, Count(grid));
                Assert.Equal("已完工", Cells(grid, "ConstructionState"));
                // The three acceptance columns are joined into one string so that a single
                // assertion covers all of them.
                Assert.Equal("已通过,已通过,已通过", string.Join(",", Cells(grid, "ProjectCheckState"), Cells(grid, "SalesCheckState"), Cells(grid, "CustomerCheckState")));
            }
        }

        /// <summary>Orders of every process state, one void, as the lists name and filter them.</summary>
        [Fact]
        public void StatesAndFiltersOfTheLists()
        {
            // A fresh proposer name keeps the equality filter on Proposer to the five rows
            // inserted here.
            string proposer = Site.Unique("孙");
            // Inserts one order for each state 0 to 4. State N is dated N days back, and only
            // state 2 is cancelled. The construction column and the three check columns all get N
            // mod 3, so the states give 0, 1, 2, 0, 1.
            for (int state = 0; state <= 4; state++)
                Site.Query(@"insert into Lmgl_BPM_TombConstruction(TaskID,OrderID,Proposer,TombAddress,CreateDate,ProcessState,IsCanceled,IsHurry,ConstructionState,ProjectCheckState,SalesCheckState,CustomerCheckState)
values(0,'T',@P,'安息园-安区-1号',@D,@S,case when @S='2' then 1 else 0 end,0,@C,@C,@C,@C)", "@P", proposer, "@D", DateTime.Today.AddDays(-state).ToString("yyyy-MM-dd"), "@S", state.ToString(), "@C", (state % 3).ToString());
            // The finally block removes the inserted rows even when an assertion fails.
            try
            {
                using (Site site = Admin())
                {
                    string all = Query(site, Engineering + "TombManageList", "A_Proposer_S_=_" + proposer + "§");
                    // The expected labels follow the inserted orders from state 0 to state 4.
                    Assert.Equal("已完工,已发起,已退回,已拒绝,已确认", Cells(all, "ProcessState"));
                    Assert.Equal("有效,有效,无效,有效,有效", Cells(all, "IsCanceled"));
                    // IN takes a comma-separated list, so states 1 and 2 give two rows.
                    Assert.Equal(2, Count(Query(site, Engineering + "TombManageList", "A_Proposer_S_=_" + proposer + "§IN_A_ProcessState_1,2§")));
                    // Leaving out the cancelled state-2 row leaves four rows.
                    Assert.Equal(4, Count(Query(site, Engineering + "TombManageList", "A_Proposer_S_=_" + proposer + "§A_IsCanceled_I_=_0§")));
                    // Only the orders dated today and yesterday, states 0 and 1, pass the >=
                    // filter.
                    Assert.Equal(2, Count(Query(site, Engineering + "TombManageList", "A_Proposer_S_=_" + proposer + "§A_CreateDate_D_>=_" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "§")));

                    string cs = Query(site, CustomerService + "TombManageList", "A_Proposer_S_=_" + proposer + "§IN_A_ProcessState_0,1,2§");
                    // Here the values 0, 1 and 2 of the shared column read 已完工, 施工中 and 待施工. The
                    // customer check column reads the same values as 已通过, 未通过 and 待验收.
                    Assert.Equal("已完工,施工中,待施工", Cells(cs, "ConstructionState"));
                    Assert.Equal("已通过,未通过,待验收", Cells(cs, "CustomerCheckState"));
                }
            }
            finally
            {
                Site.Query("delete from Lmgl_BPM_TombConstruction where Proposer=@P", "@P", proposer);
            }
        }
    }
}
