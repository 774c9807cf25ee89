/*
 * Tests cemetery finance through the sales and finance Ajax calls, and reads contracts and
 * payments straight from the database to check what each call changed. Reviewed signs a
 * pre-booking or contract and takes it through submit and review. Pay posts a receipt or refund.
 * LastPayment finds the newest payment that is still valid so it can be reversed. The tests follow
 * the flag fields and paid sums step by step: part payment, full payment, reversal and a refund
 * paid in parts.
 */
using System.Data;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Cemetery finance: deposits of pre-bookings, payments and refunds of purchase contracts. Each test makes its own
    /// grave under the seeded row 福寿园-松区-1排 (3002), a negotiation that chose it, and a reviewed pre-booking or contract.</summary>
    public class FinanceTests
    {
        const string Sales = "WebRoot.MausoleumManagement.Sales.", Fin = "WebRoot.MausoleumManagement.Finance.";

        /// <summary>
        /// Appends SCOPE_IDENTITY to the insert so the new row's identity comes back as text.
        /// </summary>
        static string Id(string sql, params object[] args)
        {
            return Site.Query(sql + " select SCOPE_IDENTITY()", args).Rows[0][0].ToString();
        }

        /// <summary>A reviewed (PaidStatus 2) pre-booking or contract on a new grave, saved and reviewed through the sales pages.</summary>
        static string Reviewed(Site site, bool preBooking, string code, string earnest)
        {
            // Each call makes its own grave, priced 40000, under row 3002. Amounts due in the
            // tests are measured against that price.
            string name = Site.Unique("墓");
            string house = Id("insert into Crm_HouseInfo(ParentID,ResName,HouseName,AncestorID,ResKind,PrecinctID) values(3002,@N,@N,'|0|3000|3001|3002|','5',3000)", "@N", name);
            Site.Query("insert into CRM_RoomInfo(HouseID,RoomStatus,GraveNum,TombPrice,RoomPatternID) values(@H,'1000000000','2',40000,3001)", "@H", house);
            string customer = Id("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType) values(@N,'11000')", "@N", Site.Unique("客"));
            string nid = Id("insert into Lmgl_Charge_Negotiation(CustomerID,BusinessID,Status,OpUserID) values(@C,@N,2,1)", "@C", customer, "@N", Site.Unique("XT"));
            // A pre-booking adds IsObligate and an end date to the record. Otherwise the record is
            // an ordinary contract with the given earnest sum.
            string data = "NegotiationID∝" + nid + "§CustomerID∝" + customer + "§HouseID∝" + house + "§ContractID∝" + code + "§TombPrice∝40000§DiscountRate∝100§EarnestSum∝" + earnest
                + "§DiscountApproveUserID∝0§ContractUserID∝1§" + (preBooking ? "IsObligate∝1§ObligateEndDate∝2099-01-01§" : "");
            string id = site.Ajax(Sales + "TombBuyDetail", "AddTombBuy", new { insert_string = data }).ToString();
            // Submit and review must both answer 0|. If either is refused, the test fails here and
            // not later at payment.
            Assert.StartsWith("0|", site.Ajax(Sales + "TombBuyList", "SubmitCheck", new { ID = id }).ToString());
            Assert.StartsWith("0|", site.Ajax(Sales + "ContractCheckList", "Check", new { ID = id }).ToString());
            return id;
        }

        static string Ajax(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        /// <summary>
        /// Posts one payment through the given finance page and method: cash type 1, no receipt,
        /// and an optional bill number. The same call takes a refund when one is pending.
        /// </summary>
        static string Pay(Site site, string type, string method, string id, string amount, string bill = "")
        {
            string s = "TombBuyID∝" + id + "§ChargePaid∝" + amount + "§BillNo∝" + bill + "§SquareTypeID∝1§Remark∝测试§IsReceipt∝0§";
            return site.Ajax(Fin + type, method, new { insert_string = s }).ToString();
        }

        static DataRow Contract(string id)
        {
            // Reads the contract row fresh each time, so every assertion sees the state after the
            // last call.
            return Site.Query("select * from Lmgl_Charge_TombBuy where ID=@I", "@I", id).Rows[0];
        }

        static string LastPayment(string id, int type)
        {
            // Returns the newest payment of the given type that is not cancelled. Type 1 is used
            // with earnest, 2 with sales payments and 3 with refunds. With none, max gives NULL
            // and the text is empty.
            return Site.Query("select max(ID) from Lmgl_Finance_Payment where IsCanceled=0 and PayType=@T and TombBuyID=@I", "@T", type, "@I", id).Rows[0][0].ToString();
        }

        [Fact]
        public void RecordADepositAndSeeItPaid()
        {
            string code = Site.Unique("YD"), bill = Site.Unique("PJ");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // A pre-booking with a deposit of 5000 due.
                string id = Reviewed(site, true, code, "5000");
                Assert.Contains("定金收款", site.GetText("/MausoleumManagement/Finance/EarnestList.aspx"));
                string waiting = Ajax(site, Fin + "EarnestList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsEarnestPaid_I_=_1§A_PaidStatus_I_=_2§A_ContractID_S_=_" + code + "§" });
                Assert.Contains("javascript:doPaid('" + id + "')", waiting);
                Assert.Contains("现金", site.GetText("/MausoleumManagement/Finance/EarnestPayment.aspx?ID=" + id));
                Assert.Contains("ContractID=" + code, site.Ajax(Fin + "EarnestPayment", "GetSalesInfo", new { ID = id }).ToString());

                // The first part, 2000, is paid under a bill number. That bill number is then
                // reported with the sum paid on it.
                Assert.StartsWith("0|", Pay(site, "EarnestPayment", "DoEarnestPayment", id, "2000", bill));
                Assert.Equal("-3§2000.00", Ajax(site, Fin + "EarnestPayment", "CheckBillNum", new { BillNum = bill, IsReceipt = "0" }));
                // Part of the deposit paid sets IsEarnestPaid to 1 and leaves PaidStatus at 2.
                Assert.Equal("1|2", Contract(id)["IsEarnestPaid"] + "|" + Contract(id)["PaidStatus"]);
                Assert.StartsWith("0|", Pay(site, "EarnestPayment", "DoEarnestPayment", id, "3000"));
                // The remaining 3000 completes the 5000, giving flags 2 and 3.
                Assert.Equal("2|3|5000.00", Contract(id)["IsEarnestPaid"] + "|" + Contract(id)["PaidStatus"] + "|" + Contract(id)["PaidEarnestSum"]);

                string paid = Ajax(site, Fin + "EarnestPaidList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + code + "§" });
                // Each of the two deposit payments is a row of its own.
                Assert.Contains("<Count>2</Count>", paid);
                Assert.Contains("定金", paid);
                string preBuy = Ajax(site, Sales + "PreBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_1§A_ID_I_=_" + id + "§" });
                Assert.Contains("已收款", preBuy);
                Assert.Contains("doTombBuy(", preBuy);

                // Reversing the 3000 payment drops the contract back to part paid with 2000.
                Assert.StartsWith("0|", site.Ajax(Fin + "EarnestList", "doCancel", new { ID = LastPayment(id, 1) }).ToString());
                Assert.Equal("1|2|2000.00", Contract(id)["IsEarnestPaid"] + "|" + Contract(id)["PaidStatus"] + "|" + Contract(id)["PaidEarnestSum"]);
            }
        }

        [Fact]
        public void PayAContractInPartAndInFullAndRefundIt()
        {
            // The contract code holds &, so the list must show it HTML-escaped.
            string code = Site.Unique("HT&");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string id = Reviewed(site, false, code, "0");
                Assert.Contains("销售收款", site.GetText("/MausoleumManagement/Finance/SaleList.aspx"));
                string due = Ajax(site, Fin + "SalesList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_0§A_PaidStatus_I_=_2§A_ContractID_S_=_" + code + "§" });
                Assert.Contains("javascript:doPaid('" + id + "')", due);
                Assert.Contains(">" + code.Replace("&", "&amp;") + "</a>", due);
                Assert.Contains("收款", site.GetText("/MausoleumManagement/Finance/SalesPayment.aspx?ID=" + id));

                // A payment of 10000 out of the 40000 due gives IsPaid 1 and leaves PaidStatus at
                // 2.
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "10000"));
                Assert.Equal("1|2|10000.00", Contract(id)["IsPaid"] + "|" + Contract(id)["PaidStatus"] + "|" + Contract(id)["PaidChargeSum"]);
                // The remaining 30000 settles the contract and sets the flags to 2 and 3. The
                // grave is then shown as sold.
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "30000"));
                Assert.Equal("2|3", Contract(id)["IsPaid"] + "|" + Contract(id)["PaidStatus"]);
                string sold = Ajax(site, Sales + "TombBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + code + "§" });
                Assert.Contains("已收款", sold);
                Assert.Contains("<RoomStatus CLASS=\"ColC\">已售</RoomStatus>", sold);
                string collected = Ajax(site, Fin + "SalesPaidList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + code + "§" });
                Assert.Contains("<Count>2</Count>", collected);

                // A refund of 36000 is inserted already reviewed, with PaidStatus 2. With it
                // pending, the same payment call pays out the refund.
                Site.Query("insert into Lmgl_Charge_QuitTomb(TombBuyID,DraftPerson,ChargeSum,IsSubmitCheck,PaidStatus,OpUserID,TaskID) values(@I,'admin',36000,2,2,1,'T1')", "@I", id);
                Assert.Contains("ContractID=" + code, Ajax(site, Fin + "EarnestPayment", "GetSalesInfo", new { ID = id }));
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "36000"));
                // Paying the full 36000 settles the refund.
                Assert.Equal("3", Site.Query("select PaidStatus from Lmgl_Charge_QuitTomb where TombBuyID=@I", "@I", id).Rows[0][0].ToString());
                // settled: the contract is ended, its grave for sale and its money no longer received on the grave
                string house = Contract(id)["HouseID"].ToString();
                // The contract is cancelled, the grave is back to its status at creation, and its
                // paid sum is empty.
                Assert.Equal("1|3", Contract(id)["IsCanceled"] + "|" + Contract(id)["PaidStatus"]);
                var grave = Site.Query("select RoomStatus, PaidChargeSum from Crm_MapRoomView where ID=@H", "@H", house).Rows[0];
                Assert.Equal("1000000000|", grave["RoomStatus"] + "|" + grave["PaidChargeSum"]);
                string refunds = Ajax(site, Fin + "SalesList", "Query3", new { PageSize = 20, CurrentPage = 1, Condition = "A_ContractID_S_=_" + code + "§" });
                Assert.Contains(">36000.00</PaidQuitSum>", refunds);
                // Reversing the refund payment puts the refund back to 2 and restores the
                // contract. The grave is then set to a status other than the one it was created
                // with.
                Assert.StartsWith("0|", site.Ajax(Fin + "SalesList", "doCancel3", new { ID = LastPayment(id, 3) }).ToString());
                Assert.Equal("2", Site.Query("select PaidStatus from Lmgl_Charge_QuitTomb where TombBuyID=@I", "@I", id).Rows[0][0].ToString());
                Assert.Equal("0|3|2000000000", Contract(id)["IsCanceled"] + "|" + Contract(id)["PaidStatus"] + "|" + Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=@H", "@H", house).Rows[0][0]);
            }
        }

        [Fact]
        public void AmountsAreCheckedAgainstWhatIsDueAndPaid()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string deposit = Reviewed(site, true, Site.Unique("YD"), "5000");
                // A zero amount is refused.
                Assert.Equal("1|收款金额应大于 0！", Pay(site, "EarnestPayment", "DoEarnestPayment", deposit, "0"));
                // The deposit is capped at what is due: one cent over 5000 is refused.
                Assert.Equal("1|金额超过应收(退)金额 5000.00！", Pay(site, "EarnestPayment", "DoEarnestPayment", deposit, "5000.01"));

                string id = Reviewed(site, false, Site.Unique("HT"), "0");
                Assert.Equal("1|金额超过应收(退)金额 40000.00！", Pay(site, "SalesPayment", "DoSalesPayment", id, "40001"));
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "40000"));
                // A contract paid in full no longer takes payments.
                Assert.Equal("1|合同不是待收款状态！", Pay(site, "SalesPayment", "DoSalesPayment", id, "1"));
                // A user without rights cannot reverse a payment.
                using (Site other = Site.WithoutRights())
                    Assert.Equal("1|没有冲销权限！", other.Ajax(Fin + "SalesPaidList", "doCancel", new { ID = LastPayment(id, 2) }).ToString());
                Assert.StartsWith("0|", site.Ajax(Fin + "SalesPaidList", "doCancel", new { ID = LastPayment(id, 2) }).ToString());
                // Reversing the full payment returns the contract to unpaid, with a paid sum of
                // 0.00.
                Assert.Equal("0|2|0.00", Contract(id)["IsPaid"] + "|" + Contract(id)["PaidStatus"] + "|" + Contract(id)["PaidChargeSum"]);
                // No valid payment is left, so 0 is sent and the reversal fails.
                Assert.StartsWith("1|", site.Ajax(Fin + "SalesPaidList", "doCancel", new { ID = LastPayment(id, 2) == "" ? "0" : LastPayment(id, 2) }).ToString());

                // 退款不超过应退金额与已收金额，分笔退清后才结算
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "30000"));
                Site.Query("insert into Lmgl_Charge_QuitTomb(TombBuyID,DraftPerson,ChargeSum,IsSubmitCheck,PaidStatus,OpUserID) values(@I,'admin',35000,2,2,1)", "@I", id);
                // 30000 has been received and 35000 is due back, so the lower sum, 30000, caps the
                // refund.
                Assert.Equal("1|金额超过应收(退)金额 30000.00！", Pay(site, "SalesPayment", "DoSalesPayment", id, "30001"));
                // Paying 20000 of the refund leaves it pending at 2, with 10000 still open.
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "20000"));
                Assert.Equal("2", Site.Query("select PaidStatus from Lmgl_Charge_QuitTomb where TombBuyID=@I", "@I", id).Rows[0][0].ToString());
                // The cap is now the 10000 left, so 10000.5 is refused.
                Assert.Equal("1|金额超过应收(退)金额 10000.00！", Pay(site, "SalesPayment", "DoSalesPayment", id, "10000.5"));
                Assert.StartsWith("0|", Pay(site, "SalesPayment", "DoSalesPayment", id, "10000"));
                // The last 10000 settles the refund.
                Assert.Equal("3", Site.Query("select PaidStatus from Lmgl_Charge_QuitTomb where TombBuyID=@I", "@I", id).Rows[0][0].ToString());
            }
        }
    }
}
