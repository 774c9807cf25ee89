/*
 * Integration tests of the sales contract workflow, run through the page Ajax methods and print
 * pages against the database. NewGrave writes a fresh grave with its room info, buyer, grave user,
 * negotiation and choice rows, and returns their ids. Record serializes a contract as key∝value§
 * pairs, and Sign posts it to AddTombBuy. Each test then drives review, change, print, delete or
 * export and reads the resulting rows back through Site.Query. Ajax replies begin with a status:
 * the assertions treat 0| as success, 1| as refusal in the current state and -1| as rejected
 * input.
 */
using System.Collections.Generic;
using System.Data;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Purchase contracts of graves: sign, review, change, print, the exchange and return lists and the
    /// Excel export. Each test makes its own grave under the seeded row 示例陵园-福区-1排 (3502), of pattern 福寿 (3500),
    /// with a buyer, a grave user and a negotiation that chose the grave, as the selection pages leave them.</summary>
    public class ContractTests
    {
        const string Ns = "WebRoot.MausoleumManagement.Sales.";
        const string Dir = "/MausoleumManagement/Sales/";

        /// <summary>
        /// Ids and unique names created by NewGrave. House is the new grave's HouseInfo id, Buyer
        /// is the purchaser's name, and the grave user is named Buyer + "母".
        /// </summary>
        class Grave
        {
            public string House, Negotiation, Customer, Buyer, Name;
        }

        /// <summary>
        /// SCOPE_IDENTITY is appended to the same batch, so it returns the identity of the insert
        /// just run rather than one from another scope. The SQL must therefore end in an insert
        /// into an identity table.
        /// </summary>
        static string Id(string sql, params object[] args)
        {
            return Site.Query(sql + " select SCOPE_IDENTITY()", args).Rows[0][0].ToString();
        }

        /// <summary>
        /// Every name comes from Site.Unique, so repeated runs never collide. The AncestorID path
        /// and parent 3502 put the grave under the seeded row. The negotiation starts at status 2
        /// and links the grave user and a non-reserved choice of this grave, which is what
        /// AddTombBuy looks up.
        /// </summary>
        static Grave NewGrave(string price)
        {
            Grave g = new Grave { Name = Site.Unique("墓"), Buyer = Site.Unique("客") };
            g.House = Id("insert into Crm_HouseInfo(ParentID,ResName,HouseName,AncestorID,ResKind,PrecinctID) values(3502,@N,'示例陵园-福区-1排-'+@N,'|0|3500|3501|3502|','5',3500)", "@N", g.Name);
            Site.Query("insert into CRM_RoomInfo(HouseID,RoomStatus,GraveNum,TombPrice,RoomPatternID) values(@H,'1000000000','2',@P,3500)", "@H", g.House, "@P", price);
            g.Customer = Id("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType,MobilePhone,MailAddress) values(@N,'11000','13900000000','长宁路1号')", "@N", g.Buyer);
            string user = Id("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType,Gender) values(@N,'00100','0')", "@N", g.Buyer + "母");
            g.Negotiation = Id("insert into Lmgl_Charge_Negotiation(CustomerID,BusinessID,Status,OpUserID) values(@C,@N,2,1)", "@C", g.Customer, "@N", Site.Unique("XT"));
            Site.Query("insert into Lmgl_Charge_NegotiationCustomerUser(NegotiationID,CustomerUserID) values(@N,@U)", "@N", g.Negotiation, "@U", user);
            Site.Query("insert into Lmgl_Charge_Choose(NegotiationID,HouseID,RoomPatternID,IsObligate,OpUserID) values(@N,@H,3500,0,1)", "@N", g.Negotiation, "@H", g.House);
            return g;
        }

        /// <summary>The contract record as the purchase page's script sends it.</summary>
        static string Record(Grave g, string contractId, string rate, string charges, string more = "")
        {
            // The more argument is appended as is, so it must already be in key∝value§ form, such
            // as "ID∝5§", when a change needs the contract's id.
            return "NegotiationID∝" + g.Negotiation + "§CustomerID∝" + g.Customer + "§HouseID∝" + g.House + "§RoomPatternID∝3500§ContractID∝" + contractId
                + "§ContractDate∝2026-12-01§Emptor∝" + g.Buyer + "§EmptorPhone∝13900000000§TombPrice∝40000§DiscountRate∝" + rate
                + "§EarnestSum∝0§ContractUserID∝1§DepartmentID∝3500§DiscountApproveUserID∝0§Charges∝" + charges + "§" + more;
        }

        static string Sign(Site site, Grave g, string contractId)
        {
            // Rate 96 and these two charge lines give 39680 on a price of 40000. That is 38400 for
            // the grave plus 200 and 1080, the values that result from reading each line as
            // id,count,price,percent. Returns the status text, or the new id on success.
            return site.Ajax(Ns + "TombBuyDetail", "AddTombBuy", new { insert_string = Record(g, contractId, "96", "3500,10,20,100;3501,1,1200,90;") }).ToString();
        }

        static DataRow Contract(string id)
        {
            // Rows[0] throws when the id does not exist, so a failed sign shows up here as an
            // exception.
            return Site.Query("select * from Lmgl_Charge_TombBuy where ID=@I", "@I", id).Rows[0];
        }

        static string Ajax(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        [Fact]
        public void SignReviewAndChangeAContract()
        {
            Grave g = NewGrave("40000");
            string contractId = Site.Unique("HT");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("TombBuyDetail", site.GetText(Dir + "TombBuyDetail.aspx"));
                Assert.Contains("<NegotiationID>" + g.Negotiation + "</NegotiationID>", Ajax(site, Ns + "TombBuyDetail", "GetCustomerNegotiationListByName", new { CName = g.Buyer }));
                Assert.Contains("<HouseID>" + g.House + "</HouseID>", Ajax(site, Ns + "TombBuyDetail", "GetChooseListByNID", new { NegotiationID = g.Negotiation }));
                string id = Sign(site, g, contractId);
                Assert.Equal("39680.00", Contract(id)["ActualChargeSum"].ToString());

                string list = Ajax(site, Ns + "TombBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + contractId + "§" });
                Assert.Contains("<Count>1</Count>", list);
                Assert.Contains("doSubmiCheck('" + id + "')", list);
                Assert.Contains(g.Buyer + "母", list);
                // Submitting puts the contract on admin's review desk, shown as a BType 4 row of
                // Sales_Desk_NeedCheck(1).
                Assert.StartsWith("0|", site.Ajax(Ns + "TombBuyList", "SubmitCheck", new { ID = id }).ToString());
                Assert.Equal(1, Site.Query("select ID from dbo.Sales_Desk_NeedCheck(1) where BType=4 and ID=@I", "@I", id).Rows.Count);

                string review = Ajax(site, Ns + "ContractCheckList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + contractId + "§A_IsSubmitCheck_I_>_0§" });
                Assert.Contains("doView('" + id + "');\" >审核", review);
                Assert.StartsWith("0|", site.Ajax(Ns + "ContractCheckList", "Check", new { ID = id }).ToString());
                // After approval, the test expects IsSubmitCheck 2, PaidStatus 2 and checker 1,
                // which is admin.
                Assert.Equal("2|2|1", Contract(id)["IsSubmitCheck"] + "|" + Contract(id)["PaidStatus"] + "|" + Contract(id)["CheckedUserID"]);

                Assert.Contains("doChange('" + id + "'", Ajax(site, "Webroot.MausoleumManagement.Sales.ContractChange", "QueryContract", new { PageSize = 20, CurrentPage = 1, condition = "A_ContractID_S_=_" + contractId + "§" }));
                Assert.Contains("ContractChangeDetail", site.GetText(Dir + "ContractChangeDetail.aspx?ID=" + id));
                // The change sends the full record plus its ID, with only the phone replaced.
                // changeStr is the human-readable change line that the change history shows.
                string changed = Record(g, contractId, "96", "3500,10,20,100;3501,1,1200,90;", "ID∝" + id + "§").Replace("13900000000", "13811112222");
                Assert.Equal("0|变更成功！", site.Ajax(Ns + "ContractChangeDetail", "ModifyTombBuy", new { modify_string = changed, changeStr = "购买信息：联系电话 13900000000→13811112222,", chargeChange = "" }).ToString());
                Assert.Equal("13811112222", Contract(id)["EmptorPhone"].ToString());
                // Once the contract has a change, the change list offers doSearchDetail in place
                // of the doChange link checked earlier.
                Assert.Contains("doSearchDetail('" + id + "')", Ajax(site, "Webroot.MausoleumManagement.Sales.ContractChange", "QueryContract", new { PageSize = 20, CurrentPage = 1, condition = "A_ContractID_S_=_" + contractId + "§" }));
                string changes = Ajax(site, "Webroot.MausoleumManagement.Sales.ContractChange", "Query", new { PageSize = 20, CurrentPage = 1, condition = "A_ContractID_I_=_" + id + "§" });
                string changeId = Site.Query("select max(ID) from Lmgl_Charge_ContractChange where ContractID=@I", "@I", id).Rows[0][0].ToString();
                Assert.Contains("doShow(" + changeId + ")", changes);
                var detail = site.Ajax("Webroot.MausoleumManagement.Sales.ShowChangeDetail", "GetChangeDetail", new { id = changeId });
                Assert.Equal(contractId, detail["ContractID"].ToString());
                // The summary splits the stored changeStr at its colon and trailing comma into a
                // bold heading and a line.
                Assert.Equal("<b>购买信息：</b><br/>联系电话 13900000000→13811112222<br/>", detail["ChangeSummary"].ToString());
            }
        }

        [Fact]
        public void PrintAContractWithTheCustomersNameAndTheGrave()
        {
            Grave g = NewGrave("40000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string id = Sign(site, g, Site.Unique("HT"));
                // The page HTML-encodes its output, and decoding it lets the assertions match the
                // key∝value§ fields literally.
                string print = System.Net.WebUtility.HtmlDecode(site.Post(Dir + "PrintContract.aspx", new Dictionary<string, string> { { "TID", id } }));
                Assert.Contains("买受人姓名∝" + g.Buyer + "§", print);
                Assert.Contains("墓位路径∝福区-1排-" + g.Name + "§", print);
                Assert.Contains("使用人姓名1∝" + g.Buyer + "母§使用人性别1∝女§", print);
                // The amount written in words is the contract sum 39680 from Sign, not the list
                // price 40000.
                Assert.Contains("洽谈总价大写∝叁万玖仟陆佰捌拾元整§", print);
                Assert.Contains("示例陵园合同-单穴.doc", print);
                string settings = site.Post(Dir + "PrintContractSettings.aspx", new Dictionary<string, string> { { "TID", id } });
                Assert.Contains("墓位路径：示例陵园-福区-1排-" + g.Name, settings);
                Assert.Contains("碑文刻字", settings);
                // An empty TID is refused with a message rather than printed.
                Assert.Contains("您没有通过正规途径来打印页面", site.Post(Dir + "PrintContract.aspx", new Dictionary<string, string> { { "TID", "" } }));
                // an art grave in block 3500 (base price 80000): the agreement's earnest and balance are 20% and 80% of it
                Site.Query("insert into CRM_BlockSaleInfo(HouseID,BlockID,SaleArea,ResName) values(@H,3500,2.5,@N)", "@H", g.House, "@N", g.Name);
                string treaty = System.Net.WebUtility.HtmlDecode(site.GetText(Dir + "PrintTreaty.aspx?TID=" + id));
                Assert.Contains("买受人姓名∝" + g.Buyer + "§", treaty);
                Assert.Contains("苑名∝福区§墓位名∝1排-" + g.Name + "§面积∝2.50§基价∝捌万元整§基价1∝80000§", treaty);
                // Base 80000 gives an earnest of 80000 × 20% = 16000 and a balance of 80000 −
                // 16000 = 64000.
                Assert.Contains("定金1∝16000§余款∝陆万肆仟元整§余款1∝64000§", treaty);
            }
        }

        [Fact]
        public void ExchangeAndReturnRequestsListWithTheirApprovalAndSettlement()
        {
            // The second grave is the exchange target, and its name must appear as the new house
            // in the exchange list.
            Grave g = NewGrave("40000"), other = NewGrave("45000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string id = Sign(site, g, Site.Unique("HT"));
                // the workflow writes the requests; the lists show them
                string task = Site.Unique("T");
                // Both requests share one task id, so a single TaskID condition finds each in its
                // own list. The contract list then links the contract to its return request by
                // that same task.
                Site.Query("insert into Lmgl_Charge_ChangeTomb(TombBuyID,DraftPerson,OldHouseID,NewHouseID,OldActualChargeSum,NewActualChargeSum,IsSubmitCheck,OpUserID,TaskID) values(@I,'admin',@O,@N,39680,43280,1,1,@T)",
                    "@I", id, "@O", g.House, "@N", other.House, "@T", task);
                Site.Query("insert into Lmgl_Charge_QuitTomb(TombBuyID,DraftPerson,ChargeSum,IsSubmitCheck,PaidStatus,OpUserID,TaskID) values(@I,'admin',1000,2,2,1,@T)", "@I", id, "@T", task);
                Assert.Contains("换墓", site.GetText(Dir + "ChangeTombList.aspx"));
                string change = Ajax(site, Ns + "ChangeTombList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_TaskID_S_=_" + task + "§" });
                Assert.Contains("<OldHouseName", change);
                Assert.Contains("示例陵园-福区-1排-" + other.Name, change);
                Assert.Contains("已拒绝", change);
                Assert.Contains("doView('" + task + "')", change);
                string quit = Ajax(site, Ns + "QuitTombList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_TaskID_S_=_" + task + "§" });
                // For the return request, IsSubmitCheck 2 with PaidStatus 2 is shown as approved
                // and awaiting settlement.
                Assert.Contains("已审批", quit);
                Assert.Contains("待结算", quit);
                Assert.Contains("doTombBuyView('" + id + "')", quit);
                Assert.Contains("doQuitView('" + task + "')", Ajax(site, Ns + "TombBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ID_I_=_" + id + "§" }));
            }
        }

        [Fact]
        public void ExportTheContractsAndListTheSalesDepartments()
        {
            Grave g = NewGrave("40000");
            string contractId = Site.Unique("HT");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Sign(site, g, contractId);
                // The condition is escaped once for the query string, and the reply must carry the
                // Excel media type.
                var answer = site.Get(Dir + "TombBuyList.aspx?toexcel=1&Condition=" + System.Uri.EscapeDataString("A_ContractID_S_=_" + contractId + "§"));
                Assert.Equal("application/vnd.ms-excel", answer.Content.Headers.ContentType.MediaType);
                string xls = answer.Content.ReadAsStringAsync().Result;
                Assert.Contains("<th>墓位状态</th>", xls);
                Assert.Contains("<td>" + contractId + "</td>", xls);
                // A fresh contract shows grave status 预定 and the contract sum 39680.00.
                Assert.Contains("<td>预定</td>", xls);
                Assert.Contains("<td>39680.00</td>", xls);
                Assert.Contains("<option value=\"3500\">墓园销售部</option>", site.GetText(Dir + "AjaxHandler.ashx?Method=GetMultiDept"));
            }
        }

        [Fact]
        public void ReviewApprovesRejectsAndUndoesOnlyFromTheRightState()
        {
            Grave g = NewGrave("40000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string id = Sign(site, g, Site.Unique("HT"));
                // Checking before submission is refused. After submission, the contract is locked
                // against deleting and editing, and both calls return 1|.
                Assert.StartsWith("1|", site.Ajax(Ns + "ContractCheckList", "Check", new { ID = id }).ToString());
                site.Ajax(Ns + "TombBuyList", "SubmitCheck", new { ID = id });
                Assert.StartsWith("1|", site.Ajax(Ns + "TombBuyList", "Delete", new { ID = id }).ToString());
                Assert.StartsWith("1|", site.Ajax(Ns + "TombBuyDetail", "ModifyTombBuy", new { modify_string = "ID∝" + id + "§" }).ToString());
                // reject: back to the seller, who may edit and submit again
                Assert.Equal("0|已退回！", site.Ajax(Ns + "ContractCheckList", "UnSubmitCheck", new { ID = id }).ToString());
                // Rejecting clears the submission and leaves PaidStatus 1, so the seller may edit
                // and submit again.
                Assert.Equal("0|1", Contract(id)["IsSubmitCheck"] + "|" + Contract(id)["PaidStatus"]);
                site.Ajax(Ns + "TombBuyList", "SubmitCheck", new { ID = id });
                Assert.StartsWith("0|", site.Ajax(Ns + "ContractCheckList", "Check", new { ID = id }).ToString());
                // undo an approval while unpaid; not once paid
                Assert.Equal("0|已反审核！", site.Ajax(Ns + "ContractCheckList", "UnCheck", new { ID = id }).ToString());
                // Undoing an approval returns the contract to submitted and unpaid (1|1).
                Assert.Equal("1|1", Contract(id)["IsSubmitCheck"] + "|" + Contract(id)["PaidStatus"]);
                site.Ajax(Ns + "ContractCheckList", "Check", new { ID = id });
                // PaidStatus is set straight in the database to reach the paid state. UnCheck must
                // then refuse.
                Site.Query("update Lmgl_Charge_TombBuy set PaidStatus=3 where ID=@I", "@I", id);
                Assert.StartsWith("1|", site.Ajax(Ns + "ContractCheckList", "UnCheck", new { ID = id }).ToString());
            }
        }

        [Fact]
        public void TheContractSumIsTheDiscountedPricePlusChargesAndADeepDiscountNeedsAnApprover()
        {
            // 33333.33 + 3300 − 300 = 36333.33 with rate 100 and no charge lines. Discounted gives
            // 24691.35 × 50% = 12345.675, which becomes 12345.68 at two decimals.
            Assert.Equal(39680m, LmglClass.Sales.TombBuy.ContractSum(40000m, 96m, "3500,10,20,100;3501,1,1200,90;", 0m, 0m));
            Assert.Equal(36333.33m, LmglClass.Sales.TombBuy.ContractSum(33333.33m, 100m, "", 3300m, 300m));
            Assert.Equal(12345.68m, LmglClass.Sales.TombBuy.Discounted(24691.35m, 50m));
            Grave g = NewGrave("40000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // the seeded default rate is 95
                Assert.Equal("-1|折扣率低于默认折扣率，须选择折扣审批人！", site.Ajax(Ns + "TombBuyDetail", "AddTombBuy", new { insert_string = Record(g, Site.Unique("HT"), "90", "") }).ToString());
                Assert.Equal("-1|折扣率应在 0 到 100 之间！", site.Ajax(Ns + "TombBuyDetail", "AddTombBuy", new { insert_string = Record(g, Site.Unique("HT"), "101", "") }).ToString());
                string id = site.Ajax(Ns + "TombBuyDetail", "AddTombBuy", new { insert_string = Record(g, Site.Unique("HT"), "90", "").Replace("DiscountApproveUserID∝0", "DiscountApproveUserID∝1") }).ToString();
                Assert.Equal("36000.00", Contract(id)["ActualChargeSum"].ToString());
            }
        }

        [Fact]
        public void SigningSellsTheGraveOnceAndDeletingFreesIt()
        {
            Grave g = NewGrave("40000");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string contractId = Site.Unique("HT");
                string id = Sign(site, g, contractId);
                // Signing changes the room status string and moves the negotiation from 2 to 5.
                Assert.Equal("2000000000", Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=@H", "@H", g.House).Rows[0][0].ToString());
                Assert.Equal("5", Site.Query("select Status from Lmgl_Charge_Negotiation where ID=@N", "@N", g.Negotiation).Rows[0][0].ToString());
                // A second contract on the same grave is refused, and so is an existing contract
                // number on another grave.
                Assert.Equal("-1|该墓位已有购买合同！", Sign(site, g, Site.Unique("HT")));
                Assert.Equal("-1|合同编号已存在！", Sign(site, NewGrave("40000"), contractId));
                Assert.Equal("0|删除成功！", site.Ajax(Ns + "TombBuyList", "Delete", new { ID = id }).ToString());
                // Deleting the unsubmitted contract restores both the room status and the
                // negotiation status to their values before signing.
                Assert.Equal("1000000000", Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=@H", "@H", g.House).Rows[0][0].ToString());
                Assert.Equal("2", Site.Query("select Status from Lmgl_Charge_Negotiation where ID=@N", "@N", g.Negotiation).Rows[0][0].ToString());
            }
        }
    }
}
