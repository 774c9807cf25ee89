/*
 * Drives the cemetery sales pages end to end over logged-in admin sessions. Each test sets up its
 * graves straight in the database, calls the pages' AjaxPro methods through Site.Ajax, and checks
 * both the answers and the rows and grave status left behind. ForSale puts a grave back into the
 * for-sale state before a test uses it, and Status reads that state back. Negotiation creates the
 * negotiation that choices, reservations and pre-bookings are attached to. The tests reuse the
 * same seeded graves, so each one resets what it needs first rather than relying on the order
 * tests run in.
 */
using System;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Cemetery sales on the seeded cemetery 福寿园 (3000) -> 松区 (3001) -> 1排 (3002) -> graves 3011, 3012, 3013,
    /// for sale (1000000000) with their tomb model and price (3011: 卧碑 3001, 28000); customer 李购墓 (3000).</summary>
    public class SalesTests
    {
        /// <summary>
        /// Namespace prefix of the sales pages' AjaxPro types; Site.Ajax appends ",WebRoot.ashx" to
        /// build the handler path.
        /// </summary>
        const string Ns = "WebRoot.MausoleumManagement.Sales.";

        /// <summary>
        /// Resets a grave so that earlier runs leave nothing holding it. Every choice or
        /// reservation on it is cancelled, every sale control on it is closed and checked, and then
        /// its status is set to for-sale, so the grave's records and its status agree.
        /// </summary>
        static void ForSale(long houseId)
        {
            Site.Query("update Lmgl_Charge_Choose set IsCanceled=1 where HouseID=" + houseId);
            Site.Query("update Lmgl_Sales_SaleControl set BStatus=1, IsChecked=1 where HouseID=" + houseId);
            Site.Query("update CRM_RoomInfo set RoomStatus='1000000000' where HouseID=" + houseId);
        }

        /// <summary>
        /// Reads the grave's status string from the first row; a grave with no room row makes
        /// Rows[0] throw.
        /// </summary>
        static string Status(long houseId)
        {
            return Site.Query("select RoomStatus from CRM_RoomInfo where HouseID=" + houseId).Rows[0][0].ToString();
        }

        static string Negotiation(Site site, string customer)
        {
            // Each field in the insert string is name∝value followed by §. This is a minimal
            // customer in precinct 3000, the seeded cemetery.
            string answer = site.Ajax(Ns + "NegotiationDetail", "AddNegotiation", new { insert_string = "CustomerName∝" + customer + "§IDType∝1§Gender∝1§MobilePhone∝13800000000§DepartmentID∝0§PrecinctID∝3000§BusinessDate∝2026-12-01§NegotiationContent∝看墓§OpUserID∝1§BusinessUserID∝1§" }).ToString();
            Assert.StartsWith("1|", answer);
            // The answer must start with "1|", and Substring(2) drops that prefix, so an answer
            // "1|57" yields the ID "57" as text for building later strings.
            return answer.Substring(2);
        }

        [Fact]
        public void RegisterANegotiationAndSelectAGraveForIt()
        {
            // Grave 3011 may carry a choice from a previous run; resetting it lets AddChoose
            // succeed and lets the last check expect for-sale.
            ForSale(3011);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The list page renders its toolbar as a script array, and the admin must see the
                // add button in it.
                Assert.Contains("[\"button_add\", 3, \"新增\"]", site.GetText("/MausoleumManagement/Sales/NegotiationList.aspx"));
                Assert.Contains("福寿园", site.GetText("/MausoleumManagement/Sales/NegotiationDetail.aspx"));
                // A unique customer name lets the list query below match exactly one negotiation,
                // even on a reused database.
                string customer = Site.Unique("客户"), nid = Negotiation(site, customer);
                Assert.Equal("1|保存成功", site.Ajax(Ns + "NegotiationDetail", "ModifyNegotiation", new { modify_string = "ID∝" + nid + "§CustomerName∝" + customer + "§Address∝南京路§NegotiationContent∝看松区§BusinessDate∝2026-12-02§" }).ToString());
                // Query answers come back escaped, and unescape turns them into the XML checked
                // below. The condition is a like filter on the customer name, ended by §.
                string list = GlobalObject.unescape(site.Ajax(Ns + "NegotiationList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "c_CustomerName_S_like_" + customer + "§" }).ToString());
                Assert.Contains("<Count>1</Count>", list);
                Assert.Contains("看松区", list);
                // The open negotiation's row still carries the link for marking it lost.
                Assert.Contains("流失</a>", list);

                // AddChoose answers with the new choice's ID as a number rather than a "1|"
                // string.
                int id = (int)site.Ajax(Ns + "PreChooseDetail", "AddChoose", new { data = "NegotiationID∝" + nid + "§HouseID∝3011§RoomPatternID∝3001§OpUserID∝1§" });
                Assert.True(id > 0);
                Assert.Contains("福寿园-松区-1排-1号", GlobalObject.unescape(site.Ajax(Ns + "NegotiationDetail", "GetChooseListByNID", new { PageSize = 10, CurrentPage = 1, NID = nid }).ToString()));
                string patterns = GlobalObject.unescape(site.Ajax(Ns + "ChooseDetail", "GetRoomPatternList", new { HouseID = "3011", NegotiationID = nid }).ToString());
                // The pattern picker pre-checks the pattern stored on the choice (3001 for grave
                // 3011) and shows its seeded price.
                Assert.Contains("rdoRoomPattern_3011_3001\" checked", patterns);
                Assert.Contains(">28000.00</label>", patterns);
                // IsObligate 0 keeps plain choices; the reservation list further down filters on
                // IsObligate 1.
                string chosen = GlobalObject.unescape(site.Ajax(Ns + "ChooseList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "a_IsObligate_I_=_0§c_CustomerName_S_like_" + customer + "§" }).ToString());
                Assert.Contains("<StatusName CLASS=\"ColC\">已选购</StatusName>", chosen);
                Assert.Contains("<RoomStatus CLASS=\"ColC\">可售</RoomStatus>", chosen);
                // A plain choice leaves the grave's status at for-sale, unlike the reservation in
                // the tests below.
                Assert.Equal("1000000000", Status(3011));
            }
        }

        [Fact]
        public void MarkANegotiationAsLostWithAReason()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string nid = Negotiation(site, Site.Unique("客户"));
                // The lose-reason page lists the reasons the user picks from.
                Assert.Contains("选择他处", site.GetText("/MausoleumManagement/Sales/LoseReason.aspx?ID=" + nid));
                // Delete on the list marks the negotiation lost rather than removing it, since the
                // row read below still exists.
                Assert.Equal("1|已流失", site.Ajax(Ns + "NegotiationList", "Delete", new { ID = nid }).ToString());
                // Stores the reason text with the negotiation; this method answers "1" rather than
                // a "1|" string.
                Assert.Equal("1", site.Ajax("Webroot.MausoleumManagement.Sales.LoseReason", "AddNegotiation", new { id = nid, description = "价格" }).ToString());
                // Both the cancelled flag and the reason are checked in the table itself, not
                // through a page.
                var row = Site.Query("select IsCanceled, LoseReason from Lmgl_Charge_Negotiation where ID=" + nid).Rows[0];
                Assert.Equal("1", row[0].ToString());
                Assert.Equal("价格", row[1].ToString());
                // A second Delete is refused with a 0| answer once the negotiation is already
                // cancelled.
                Assert.Equal("0|该洽谈已不能流失", site.Ajax(Ns + "NegotiationList", "Delete", new { ID = nid }).ToString());
            }
        }

        [Fact]
        public void ReserveAGraveSeeItReservedThenExpiredByItsEndDate()
        {
            ForSale(3012);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string nid = Negotiation(site, Site.Unique("客户"));
                // The end is half an hour ahead, so the reservation is active now. It is written
                // in the minute format the page uses, so the same text can be found in
                // GetPreChoose's answer.
                string end = DateTime.Now.AddMinutes(30).ToString("yyyy-MM-dd HH:mm");
                string answer = site.Ajax(Ns + "PreChooseDetail", "AddPreChoose", new { insert_string = "NegotiationID∝" + nid + "§HouseID∝3012§RoomPatternID∝3002§ObligateEndDate∝" + end + "§OpUserID∝1§" }).ToString();
                Assert.StartsWith("1|", answer);
                string id = answer.Substring(2);
                // Reserving moves the grave away from the for-sale status string.
                Assert.Equal("1010000000", Status(3012));
                Assert.Contains("预留", GlobalObject.unescape(site.Ajax(Ns + "NegotiationDetail", "GetPreChooseListByNID", new { PageSize = 10, CurrentPage = 1, NID = nid }).ToString()));
                Assert.Contains("ObligateEndDate=" + end, site.Ajax(Ns + "PreChooseDetail", "GetPreChoose", new { ID = id }).ToString());
                
                // The reservation reminder page lists the new reservation with a view link
                // carrying its ID.
                Assert.Contains("ViewPreChoose(" + id + ")", site.GetText("/OfficeManagement/ReminderObligate.aspx"));
                // While it holds the reservation, the negotiation's own status is 3.
                Assert.Equal("3", Site.Query("select Status from Lmgl_Charge_Negotiation where ID=" + nid).Rows[0][0].ToString());

                // Backdates the end to an hour before the database clock. After the reservation
                // list is queried, the grave reads for-sale again.
                Site.Query("update Lmgl_Charge_Choose set ObligateEndDate=dateadd(hh,-1,getdate()) where ID=" + id);
                string list = GlobalObject.unescape(site.Ajax(Ns + "PreChooseList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "a_IsObligate_I_=_1§a_HouseID_I_=_3012§" }).ToString());
                Assert.Contains("CID=\"" + id + "\"", list);
                Assert.Equal("1000000000", Status(3012));
            }
        }

        [Fact]
        public void BlockAGraveAndBeRefusedSellingItUntilReleased()
        {
            // Grave 3013 must start for-sale so that both the block and the final choice after the
            // undo can succeed.
            ForSale(3013);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string nid = Negotiation(site, Site.Unique("客户"));
                // Blocks the grave with a reason; the answer is the new control's ID.
                int id = (int)site.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "AddSaleControl", new { data = "HouseID∝3013§StartDate∝2026-12-01§EndDate∝2027-01-01§SaleControlReason∝保留给家属§OpUserID∝1§" });
                Assert.True(id > 0);
                // The block gives the grave its own status string.
                Assert.Equal("1001000000", Status(3013));
                // The check reminder page names the new block by the grave's full path, 3013 being
                // the third grave of the row.
                Assert.Contains("销控：福寿园-松区-1排-3号", site.GetText("/OfficeManagement/ReminderNeedCheck.aspx"));
                string list = GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.Sales.SaleControlList", "Query", new { PageSize = 20, CurrentPage = 1, condition = "a_HouseID_I_=_3013§a_BStatus_I_=_0§" }).ToString());
                Assert.Contains("保留给家属", list);
                // A block still in force is listed with a view link that offers the undo action.
                Assert.Contains("SaleControlPage.doView(" + id + ",'UnDo')", list);

                // While the block stands, a choice answers 0 and a reservation answers -1 with a
                // message naming the block.
                Assert.Equal(0, (int)site.Ajax(Ns + "PreChooseDetail", "AddChoose", new { data = "NegotiationID∝" + nid + "§HouseID∝3013§OpUserID∝1§" }));
                Assert.Equal("-1|该墓位当前为销控，不可销售", site.Ajax(Ns + "PreChooseDetail", "AddPreChoose", new { insert_string = "NegotiationID∝" + nid + "§HouseID∝3013§ObligateEndDate∝2027-01-01§" }).ToString());
                // Another AddSaleControl on the blocked grave, sent without dates, answers 0.
                Assert.Equal(0, (int)site.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "AddSaleControl", new { data = "HouseID∝3013§OpUserID∝1§" }));

                using (Site other = Site.WithoutRights())
                    Assert.Equal(0, (int)other.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "Undo", new { data = "ID∝" + id + "§UndoReason∝家属放弃§UndoUserID∝1§" }));
                // The admin's undo answers 1, returns the grave to for-sale and adds an undo entry
                // to the check reminders.
                Assert.Equal(1, (int)site.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "Undo", new { data = "ID∝" + id + "§UndoReason∝家属放弃§UndoUserID∝1§" }));
                Assert.Equal("1000000000", Status(3013));
                Assert.Contains("撤控：福寿园-松区-1排-3号", site.GetText("/OfficeManagement/ReminderNeedCheck.aspx"));
                Assert.Contains("已撤控", site.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "GetSaleControl", new { id = id }).ToString());
                // Undoing an already undone control answers 0; after that, a choice on the grave
                // succeeds.
                Assert.Equal(0, (int)site.Ajax("webroot.MausoleumManagement.Sales.SaleControlDetail", "Undo", new { data = "ID∝" + id + "§" }));
                Assert.True((int)site.Ajax(Ns + "PreChooseDetail", "AddChoose", new { data = "NegotiationID∝" + nid + "§HouseID∝3013§OpUserID∝1§" }) > 0);
            }
        }

        [Fact]
        public void GraveStatusMovesWithReservationAndItsCancellation()
        {
            ForSale(3021);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string first = Negotiation(site, Site.Unique("客户")), second = Negotiation(site, Site.Unique("客户"));
                // The first negotiation reserves until far in the future, so the reservation stays
                // active for the whole test.
                Assert.StartsWith("1|", site.Ajax(Ns + "PreChooseDetail", "AddPreChoose", new { insert_string = "NegotiationID∝" + first + "§HouseID∝3021§ObligateEndDate∝2099-01-01§" }).ToString());
                // The second negotiation's reservation of the same grave is refused with -1 and a
                // message naming the reservation.
                Assert.Equal("-1|该墓位当前为预留，不可销售", site.Ajax(Ns + "PreChooseDetail", "AddPreChoose", new { insert_string = "NegotiationID∝" + second + "§HouseID∝3021§ObligateEndDate∝2099-01-01§" }).ToString());
                // A choice of grave 3022 for the second negotiation answers 0.
                Assert.Equal(0, (int)site.Ajax(Ns + "PreChooseDetail", "AddChoose", new { data = "NegotiationID∝" + second + "§HouseID∝3022§" }));
                // The reservation's ID is read from the table, because AddPreChoose's answer was
                // only checked by its prefix.
                string id = Site.Query("select ID from Lmgl_Charge_Choose where IsCanceled=0 and NegotiationID=" + first).Rows[0][0].ToString();
                using (Site other = Site.WithoutRights())
                    Assert.Equal("1|没有撤销权限！", other.Ajax(Ns + "PreChooseList", "Delete", new { ID = id }).ToString());
                Assert.Equal("1|已撤销", site.Ajax(Ns + "PreChooseList", "Delete", new { ID = id }).ToString());
                Assert.Equal("1000000000", Status(3021));
                // Deleting the same reservation again answers 0 because it is already cancelled.
                Assert.Equal("0|该记录已撤销", site.Ajax(Ns + "PreChooseList", "Delete", new { ID = id }).ToString());
            }
        }

        [Fact]
        public void PreBookingWithADepositIsListedAndItsDepositContinued()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains("定金", site.GetText("/MausoleumManagement/Sales/PreBuyDetail.aspx"));
                string nid = Negotiation(site, Site.Unique("客户"));
                // Sets the negotiation to status 4, the value that saving a pre-booking leaves in
                // the last test.
                Site.Query("update Lmgl_Charge_Negotiation set Status=4 where ID=" + nid);
                // Inserts a pre-booking for grave 3011 directly: price 30000, deposit 5000,
                // IsObligate 1. The contract code is built from the negotiation ID, and
                // SCOPE_IDENTITY in the same batch returns the new row's ID.
                string id = Site.Query(@"insert into Lmgl_Charge_TombBuy(NegotiationID,HouseID,CustomerID,ContractID,TombPrice,ActualChargeSum,EarnestSum,IsObligate,SaleMode,IsEarnestPaid,IsPaid,PaidStatus,OpUserID)
select ID,3011,CustomerID,'YD'+convert(varchar(20),ID),30000,30000,5000,1,1,2,0,1,1 from Lmgl_Charge_Negotiation where ID=" + nid + " select SCOPE_IDENTITY()").Rows[0][0].ToString();
                string list = GlobalObject.unescape(site.Ajax(Ns + "PreBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_1§A_ID_I_=_" + id + "§" }).ToString());
                Assert.Contains("javascript:doSubmitCheck('" + id + "')", list);
                Assert.Contains("javascript:doAddEarnest('" + id + "','1')", list);

                // Continuing the deposit by 2000 raises it from 5000 to 7000, as checked below;
                // the same call with an empty material answers 0.
                Assert.Equal(1, (int)site.Ajax(Ns + "PreBuyDetail", "ContinueEarnest", new { tombBuyID = long.Parse(id), continueAmount = "2000", tombMaterial = "汉白玉" }));
                Assert.Equal(0, (int)site.Ajax(Ns + "PreBuyDetail", "ContinueEarnest", new { tombBuyID = long.Parse(id), continueAmount = "2000", tombMaterial = "" }));
                // ChangeArtInfo writes the new price 33000.5, asserted below, into both TombPrice
                // and ActualChargeSum.
                Assert.Equal(1, (int)site.Ajax(Ns + "PreBuyDetail", "ChangeArtInfo", new { tombBuyID = long.Parse(id), basePrice = "12000", saleArea = "2.5", tombMaterial = "3000.5" }));
                var row = Site.Query("select EarnestSum, IsEarnestPaid, TombPrice, ActualChargeSum from Lmgl_Charge_TombBuy where ID=" + id).Rows[0];
                Assert.Equal(7000m, (decimal)row[0]);
                Assert.Equal("1", row[1].ToString());
                Assert.Equal(33000.5m, (decimal)row[2]);
                Assert.Equal(33000.5m, (decimal)row[3]);
                // A booking ID of 0 answers 0.
                Assert.Equal(0, (int)site.Ajax(Ns + "PreBuyDetail", "ChangeArtInfo", new { tombBuyID = 0L, basePrice = "1", saleArea = "1", tombMaterial = "0" }));
            }
        }

        [Fact]
        public void SavingAPreBookingBooksTheGraveWithItsDepositAndDates()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string name = Site.Unique("墓"), nid = Negotiation(site, Site.Unique("客户"));
                // Makes a fresh grave under row 3002 with its ancestor path, so this test never
                // touches a grave that other tests use; the name is passed as a parameter.
                string house = Site.Query("insert into Crm_HouseInfo(ParentID,ResName,HouseName,AncestorID,ResKind,PrecinctID) values(3002,@N,@N,'|0|3000|3001|3002|','5',3000) select SCOPE_IDENTITY()", "@N", name).Rows[0][0].ToString();
                // Gives the new grave a for-sale room row with pattern 3001 and price 28000.
                Site.Query("insert into CRM_RoomInfo(HouseID,RoomStatus,GraveNum,TombPrice,RoomPatternID) values(" + house + ",'1000000000','2',28000,3001)");
                string customer = Site.Query("select CustomerID from Lmgl_Charge_Negotiation where ID=" + nid).Rows[0][0].ToString(), code = Site.Unique("YD");
                string data = "NegotiationID∝" + nid + "§CustomerID∝" + customer + "§HouseID∝" + house + "§ContractID∝" + code + "§TombPrice∝28000§DiscountRate∝100§EarnestSum∝5000"
                    + "§IsObligate∝1§ObligateStartDate∝2026-12-01§ObligateEndDate∝2026-12-31§DiscountApproveUserID∝0§ContractUserID∝1§";
                // AddTombBuy answers the new booking's ID as plain text.
                string id = site.Ajax(Ns + "TombBuyDetail", "AddTombBuy", new { insert_string = data }).ToString();
                var row = Site.Query("select IsObligate, EarnestSum, IsEarnestPaid, ObligateStartDate, ObligateEndDate, PaidStatus from Lmgl_Charge_TombBuy where ID=" + id).Rows[0];
                // Six values are compared in one joined string so that a failure shows them
                // together; the deposit comes back with two decimals.
                Assert.Equal("1|5000.00|1|2026-12-01|2026-12-31|1", row[0] + "|" + row[1] + "|" + row[2] + "|" + ((DateTime)row[3]).ToString("yyyy-MM-dd") + "|" + ((DateTime)row[4]).ToString("yyyy-MM-dd") + "|" + row[5]);
                // Saving the booking sets the grave's booked status string and moves the
                // negotiation to 4.
                Assert.Equal("1100000000", Status(long.Parse(house)));
                Assert.Equal("4", Site.Query("select Status from Lmgl_Charge_Negotiation where ID=" + nid).Rows[0][0].ToString());
                string list = GlobalObject.unescape(site.Ajax(Ns + "PreBuyList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_1§A_ID_I_=_" + id + "§" }).ToString());
                Assert.Contains("javascript:doSubmitCheck('" + id + "')", list);

                // Resends the same fields with a later end date and a 6000 deposit. The answer
                // starts with "0|", while the next checks show the row was updated.
                Assert.StartsWith("0|", site.Ajax(Ns + "TombBuyDetail", "ModifyTombBuy", new { modify_string = "ID∝" + id + "§" + data.Replace("2026-12-31", "2027-01-15").Replace("5000", "6000") }).ToString());
                row = Site.Query("select EarnestSum, ObligateEndDate from Lmgl_Charge_TombBuy where ID=" + id).Rows[0];
                Assert.Equal("6000.00|2027-01-15", row[0] + "|" + ((DateTime)row[1]).ToString("yyyy-MM-dd"));
                // The grave keeps the booked status after the change.
                Assert.Equal("1100000000", Status(long.Parse(house)));
            }
        }
    }
}
