/*
 * Exercises the coupon module end to end through the site's Ajax calls, and backs each result with
 * direct database reads. A coupon goes through these steps: issued in a batch to the seeded
 * introducer, submitted, approved, then used once on a purchase contract. Before approval and
 * after use, the contract page does not offer it. Contract builds the grave, customers and
 * negotiation in SQL and signs through the sales page. Channel tests add and remove a channel and
 * its introducer. A coupon issued to an introducer keeps that introducer from being deleted.
 */
using System;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Coupons (channels and introducers, batch issue, submit and approve, use on a contract, the usage
    /// ledger) and the customer archive. Graves are made under the seeded row 示例陵园-福区-1排 (3502), the
    /// introducer is the seeded 李推介 (4000).</summary>
    public class CouponTests
    {
        const string Ns = "webroot.MausoleumManagement.Coupons.";
        const string Cs = "webroot.MausoleumManagement.CustomerService.";

        /// <summary>
        /// Appends SCOPE_IDENTITY to the insert in the same batch, so the identity of the row just
        /// inserted comes back as text.
        /// </summary>
        static string Id(string sql, params object[] args)
        {
            return Site.Query(sql + " select SCOPE_IDENTITY()", args).Rows[0][0].ToString();
        }

        /// <summary>
        /// Unescapes the Ajax result before it is matched, as the grids arrive escaped.
        /// </summary>
        static string Ajax(Site site, string type, string method, object args)
        {
            return GlobalObject.unescape(site.Ajax(type, method, args).ToString());
        }

        /// <summary>A grave for sale, a buyer, a grave user and a negotiation that chose it; signs its contract
        /// with the coupon given (none if empty) through the purchase page. Returns buyer id, user id,
        /// negotiation business id and contract id.</summary>
        static string[] Contract(Site site, string buyer, string couponsNo, string couponsSum)
        {
            // Each call makes its own grave, so repeated runs do not collide on seeded rows.
            string name = Site.Unique("墓");
            // The new grave is a child of row 3502, and its ancestor path and name follow that
            // row.
            string house = Id("insert into Crm_HouseInfo(ParentID,ResName,HouseName,AncestorID,ResKind,PrecinctID) values(3502,@N,'示例陵园-福区-1排-'+@N,'|0|3500|3501|3502|','5',3500)", "@N", name);
            // The grave is priced 40000. The coupon test relies on that price, where a 500 coupon
            // leaves 39500 due in the ledger.
            Site.Query("insert into CRM_RoomInfo(HouseID,RoomStatus,GraveNum,TombPrice,RoomPatternID) values(@H,'1000000000','2',40000,3500)", "@H", house);
            // Buyer and grave user are both customer rows, told apart by type: 01000 for the buyer
            // and 00100 for the user. The user is named after the buyer plus 母, so a name search
            // for the buyer finds both.
            string customer = Id("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType,MobilePhone) values(@N,'01000','13900000000')", "@N", buyer);
            string user = Id("insert into Lmgl_Tenement_CustomerInfo(CustomerName,CustomerType,Gender) values(@N,'00100','0')", "@N", buyer + "母");
            string business = Site.Unique("XT");
            // The negotiation is created with status 2. The user and the chosen grave are linked
            // to it in the next two inserts.
            string negotiation = Id("insert into Lmgl_Charge_Negotiation(CustomerID,BusinessID,Status,OpUserID) values(@C,@N,2,1)", "@C", customer, "@N", business);
            Site.Query("insert into Lmgl_Charge_NegotiationCustomerUser(NegotiationID,CustomerUserID) values(@N,@U)", "@N", negotiation, "@U", user);
            Site.Query("insert into Lmgl_Charge_Choose(NegotiationID,HouseID,RoomPatternID,IsObligate,OpUserID) values(@N,@H,3500,0,1)", "@N", negotiation, "@H", house);
            // The record is a list of name∝value pairs, each ended by §, which AddTombBuy reads.
            // An empty CouponsNo with a sum of 0 signs without a coupon.
            string record = "NegotiationID∝" + negotiation + "§CustomerID∝" + customer + "§HouseID∝" + house + "§RoomPatternID∝3500§ContractID∝" + Site.Unique("HT")
                + "§ContractDate∝2026-12-01§Emptor∝" + buyer + "§TombPrice∝40000§DiscountRate∝100§EarnestSum∝0§ContractUserID∝1§DepartmentID∝3500§Charges∝§CouponsNo∝"
                + couponsNo + "§CouponsSum∝" + couponsSum + "§";
            // AddTombBuy answers with the new contract id, which is returned last.
            string id = site.Ajax("WebRoot.MausoleumManagement.Sales.TombBuyDetail", "AddTombBuy", new { insert_string = record }).ToString();
            return new[] { customer, user, business, id };
        }

        static string Issue(Site site, string nos, string begin, string end)
        {
            // Issues one coupon with a face value of 500 to introducer 4000 for each number in
            // nos. The numbers are separated by newlines.
            return site.Ajax(Ns + "CouponsBatchAdd", "Import", new { data = "IntroduceID∝4000§FaceValue∝500§Number∝1§BeginValidDate∝" + begin + "§EndValidDate∝" + end + "§Remark∝测试§CouponsNos∝" + nos + "§" }).ToString();
        }

        static string CouponId(string no)
        {
            // Reads the coupon's row id by its number. If no such coupon exists, Rows[0] throws.
            return Site.Query("select ID from Lmgl_Coupons_Coupons where CouponsNo=@N", "@N", no).Rows[0][0].ToString();
        }

        static string Usable(Site site, string no)
        {
            // The contract page asks for a coupon by number. An empty answer means the coupon
            // cannot be used now, and an answer holding FaceValue means it can.
            return site.Ajax("WebRoot.MausoleumManagement.Sales.TombBuyDetail", "GetCouponsInfo", new { couponsNo = no }).ToString();
        }

        [Fact]
        public void IssueApproveAndUseACouponOnAContract()
        {
            string a = Site.Unique("YH"), b = Site.Unique("YH");
            string today = DateTime.Today.ToString("yyyy-MM-dd"), later = DateTime.Today.AddMonths(3).ToString("yyyy-MM-dd");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("批量发放", site.GetText("/MausoleumManagement/Coupons/CouponsSend.aspx"));
                Assert.Contains("导入", site.GetText("/MausoleumManagement/Coupons/CouponsBatchAdd.aspx"));
                // Two numbers, each ended by a newline, give the count of two in the answer.
                Assert.Equal("0|发放 2 张", Issue(site, a + "\n" + b + "\n", today, later));
                string list = Ajax(site, Ns + "CouponsSend", "Query", new { PageSize = 20, CurrentPage = 1, condition = "a_CouponsNo_S_like_" + a + "§" });
                Assert.Contains("<Count>1</Count>", list);
                Assert.Contains("李推介", list);
                string id = CouponId(a);
                // The list offers the coupon under the value id|0.
                Assert.Contains("value='" + id + "|0'", list);

                // approval branches: a new coupon is not approved and not usable; submitted, then approved, it is
                Assert.Equal("", Usable(site, a));
                // A new coupon cannot go straight to step 2, so the call answers false.
                Assert.Equal("false", site.Ajax(Ns + "CouponsSend", "SubmitCheck", new { id = id, checkStep = "2" }).ToString());
                // Step 1 takes a comma-separated list of ids and submits both coupons at once.
                Assert.Equal("true", site.Ajax(Ns + "CouponsSend", "SubmitCheck", new { id = id + "," + CouponId(b), checkStep = "1" }).ToString());
                // Submitting the same coupon again fails.
                Assert.Equal("false", site.Ajax(Ns + "CouponsSend", "SubmitCheck", new { id = id, checkStep = "1" }).ToString());
                Assert.Equal("", Usable(site, a));
                Assert.Contains("已提交审核", site.Ajax(Ns + "CouponsDetail", "GetCoupons", new { id = int.Parse(id) }).ToString());
                // Only after the step-2 check does the coupon become usable and show its face
                // value.
                Assert.Equal("true", site.Ajax(Ns + "CouponsDetail", "DoCheckAction", new { id = id, checkStep = "2" }).ToString());
                Assert.Contains("\"FaceValue\":\"500.00\"", Usable(site, a));
                Assert.Contains(a, site.GetText("/MausoleumManagement/Sales/AjaxHandler.ashx?Method=GetCouponsCombo&mask=" + a));

                // used on a contract it is in the ledger, and it is used once
                string[] c = Contract(site, Site.Unique("客"), a, "500");
                // The usage ledger is filtered on the exact coupon number, so it finds the single
                // use on contract c[3].
                string ledger = Ajax(site, Ns + "CouponsUse", "Query", new { PageSize = 20, CurrentPage = 1, condition = "t_CouponsNo_S_=_" + a + "§" });
                Assert.Contains("<Count>1</Count>", ledger);
                Assert.Contains("doViewTombBuy(" + c[3] + ",", ledger);
                // 40000 grave price minus the 500 coupon gives 39500 actually charged.
                Assert.Contains("<ActualChargeSum CLASS=\"ColR\">39500.00</ActualChargeSum>", ledger);
                // A used coupon is no longer usable, and the combo no longer offers it.
                Assert.Equal("", Usable(site, a));
                Assert.DoesNotContain(a, site.GetText("/MausoleumManagement/Sales/AjaxHandler.ashx?Method=GetCouponsCombo&mask=" + a));
            }
        }

        [Fact]
        public void ChannelsAndIntroducers()
        {
            string channel = Site.Unique("渠道"), person = Site.Unique("推介");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("ChannelsManage", site.GetText("/MausoleumManagement/Coupons/ChannelsManage.aspx"));
                // DoAdd answers with the new channel's id as an int.
                int cid = (int)site.Ajax(Ns + "ChannelsManage", "DoAdd", new { data = "ParentID∝4000§ChannelsName∝" + channel + "§" });
                // The tree handler lists the children of the given ID, so the new channel appears
                // under 4000. Root 0 reports that it has children.
                Assert.Contains("text=\"" + channel + "\"", site.GetText("/MausoleumManagement/Coupons/AjaxHandler.ashx?ID=4000"));
                Assert.Contains("child=\"1\"", site.GetText("/MausoleumManagement/Coupons/AjaxHandler.ashx?ID=0"));
                // The & in ChannelsNo is stored as given and comes back HTML-escaped in the list.
                // Bank type 1 is shown as 工商银行.
                Assert.StartsWith("0|", site.Ajax(Ns + "ChannelsManage", "DoAddIntroduce", new { data = "ChannelsID∝" + cid + "§UserName∝" + person + "§ChannelsNo∝" + person + "&§BankType∝1§" }).ToString());
                string list = Ajax(site, Ns + "ChannelsManage", "GetIntroduce", new { PageSize = 20, CurrentPage = 1, channelsId = cid.ToString() });
                Assert.Contains("<BankType CLASS=\"ColL\">工商银行</BankType>", list);
                Assert.Contains("<ChannelsNo CLASS=\"ColL\">" + person + "&amp;</ChannelsNo>", list);
                string iid = Site.Query("select ID from Lmgl_Coupons_Introduce where UserName=@N", "@N", person).Rows[0][0].ToString();
                // An introducer with no coupons is listed as editIntroduce(id,1).
                Assert.Contains("editIntroduce(" + iid + ",1)", list);
                // channelsId also accepts the introducer's name, and the list then finds that
                // introducer by name.
                Assert.Contains(person, Ajax(site, Ns + "ChannelsManage", "GetIntroduce", new { PageSize = 20, CurrentPage = 1, channelsId = person }));
                // A channel that still has an introducer cannot be deleted. Deleting the
                // introducer first, which answers 1, lets the channel go.
                Assert.StartsWith("-1|", site.Ajax(Ns + "ChannelsManage", "DoDelete", new { id = cid }).ToString());
                Assert.Equal(1, (int)site.Ajax(Ns + "ChannelsManage", "DoDeleteIntroduce", new { id = int.Parse(iid) }));
                Assert.StartsWith("0|", site.Ajax(Ns + "ChannelsManage", "DoDelete", new { id = cid }).ToString());

                // an introducer who was issued coupons is locked and stays
                Assert.StartsWith("0|", site.Ajax(Ns + "ChannelsManage", "DoAddIntroduce", new { data = "ChannelsID∝4000§UserName∝" + person + "§" }).ToString());
                iid = Site.Query("select ID from Lmgl_Coupons_Introduce where UserName=@N", "@N", person).Rows[0][0].ToString();
                // Once a coupon is issued to the introducer, the list shows editIntroduce(id,0)
                // and the delete answers 0, so the row stays.
                site.Ajax(Ns + "CouponsBatchAdd", "Import", new { data = "IntroduceID∝" + iid + "§FaceValue∝100§Number∝1§BeginValidDate∝2026-01-01§EndValidDate∝2026-12-31§CouponsNos∝" + Site.Unique("YH") + "§" });
                Assert.Contains("editIntroduce(" + iid + ",0)", Ajax(site, Ns + "ChannelsManage", "GetIntroduce", new { PageSize = 20, CurrentPage = 1, channelsId = person }));
                Assert.Equal(0, (int)site.Ajax(Ns + "ChannelsManage", "DoDeleteIntroduce", new { id = int.Parse(iid) }));
            }
        }

        [Fact]
        public void IssueRefusesDuplicateNumbersAndBadDates()
        {
            string a = Site.Unique("YH");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // A begin date after the end date is refused.
                Assert.StartsWith("-1|", Issue(site, a, "2026-12-31", "2026-01-01"));
                // A number repeated within one batch is issued once.
                Assert.Equal("0|发放 1 张", Issue(site, a + "\n" + a, "2026-01-01", "2026-12-31"));
                // Issuing a number that is already stored is refused, and the answer names that
                // number.
                Assert.Equal("-1|优惠券编号 " + a + " 已存在！", Issue(site, a, "2026-01-01", "2026-12-31"));
            }
        }

        [Fact]
        public void OpenACustomersArchiveWithTheirContracts()
        {
            string buyer = Site.Unique("档");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Signed without a coupon: an empty number and a sum of 0.
                string[] c = Contract(site, buyer, "", "0");
                Assert.Contains("客户姓名", site.GetText("/MausoleumManagement/CustomerService/CustomerManageList.aspx"));
                string list = Ajax(site, Cs + "CustomerManageList", "Query", new { PageSize = 20, CurrentPage = 1, condition = "a_CustomerName_S_like_" + buyer + "§" });
                // The like search finds two rows: the buyer and the user, whose name begins with
                // the buyer's.
                Assert.Contains("<Count>2</Count>", list);
                Assert.Contains("doView('" + c[0] + "','01000')", list);
                Assert.Contains("<CustomerType CLASS=\"ColC\">使用人</CustomerType>", list);
                Assert.Contains("id=\"cIDType\"", site.GetText("/MausoleumManagement/CustomerService/CustomerDetail.aspx?ID=" + c[0] + "&Type=01000"));
                // The detail answer is a list of name=value pairs split by §. Adding a final §
                // lets the buyer's name be matched whole at the end as well.
                Assert.Contains("cCustomerName=" + buyer + "§", site.Ajax(Cs + "CustomerDetail", "GetCustomerDetail", new { id = c[0], type = "01000" }).ToString() + "§");
                // Both the buyer and the grave user see the negotiation's business id in their
                // negotiation lists.
                foreach (string who in new[] { c[0], c[1] })
                    Assert.Contains(c[2] + "</a>", Ajax(site, Cs + "CustomerDetail", "GetCustomerNegotiation", new { PageSize = 20, CurrentPage = 1, id = who }));
                // the newest customer of the search comes first: the user is before the buyer
                Assert.Equal(c[0] + ",01000", site.Ajax(Cs + "CustomerDetail", "GetPrevNextPageId", new { condition = "a_CustomerName_S_like_" + buyer + "§", isPrev = false, curId = c[1] }).ToString());
                // The user is first in the search, so there is no previous customer and the answer
                // is empty.
                Assert.Equal("", site.Ajax(Cs + "CustomerDetail", "GetPrevNextPageId", new { condition = "a_CustomerName_S_like_" + buyer + "§", isPrev = true, curId = c[1] }).ToString());
            }
        }
    }
}
