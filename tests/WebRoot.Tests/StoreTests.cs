/*
 * Covers the store-house, material and stock-document pickers and the tomb node panel through
 * their AjaxPro methods, and calls the member-centre classes MemberAudit, MemberPublic and
 * MemberTools directly in the test process. Picker answers come back escaped, so most are passed
 * through GlobalObject.unescape before comparing; a picker list is made of ID:name items joined by
 * &. Tests that need their own rows insert them under names from Site.Unique, so reruns do not
 * collide. The in-process tests build an HttpContext with a fresh session holding UserID, which
 * the member classes read as the current user.
 */
using System.Data;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.SessionState;
using Microsoft.JScript;
using WebRoot.MemberCS;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The store-house, material and stock-document pickers, the tomb-structure node panel, and the member
    /// application audit with the member centre's operator grants.</summary>
    public class StoreTests
    {
        /// <summary>
        /// Dir is the folder of the picker pages. Pickers is the matching type-name prefix that
        /// Site.Ajax addresses.
        /// </summary>
        const string Dir = "/publicInfo/OfficeManagement/ShowSelect/";
        const string Pickers = "WebRoot.publicInfo.OfficeManagement.ShowSelect.";
        const string Tomb = "WebRoot.TombManagement.TombResult";

        /// <summary>
        /// Returns the first column of the first row, so the query must yield at least one row; an
        /// empty result throws IndexOutOfRangeException. It serves both name lookups and inserts
        /// that end in select SCOPE_IDENTITY(), returning the new ID.
        /// </summary>
        static string Id(string sql, params object[] nameValues)
        {
            return Site.Query(sql, nameValues).Rows[0][0].ToString();
        }

        [Fact]
        public void PickAStoreHouseOfADepartmentAndAMaterialOfAClass()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The department tree is written out as JavaScript WebFXTreeItem calls, each
                // carrying the department name and its ID, 8401 here.
                Assert.Contains("var item8401 = new WebFXTreeItem('物业仓储部','8401'", site.GetText(Dir + "StoreHouseSelectMore.aspx"));
                // CID 1 lists every store house. A department ID narrows the list to that
                // department's store houses: for 8401 there is exactly one, written as ID:name
                // with no trailing &.
                string all = GlobalObject.unescape(site.Ajax(Pickers + "StoreHouseSelectMore", "GetStoreHouseNames", new { CID = "1" }).ToString());
                Assert.Contains(":总仓库&", all);
                Assert.Contains(":物业仓库", all);
                Assert.Equal(Id("select ID from Wygl_StoreHouse_StoreHouse where StoreHouseName='物业仓库'") + ":物业仓库",
                    GlobalObject.unescape(site.Ajax(Pickers + "StoreHouseSelectMore", "GetStoreHouseNames", new { CID = "8401" }).ToString()));

                Assert.Contains("new WebFXTreeItem('紧固件'", site.GetText(Dir + "WebForm1.aspx"));
                string hardware = Id("select ID from Wygl_StoreHouse_MaterialClass where ClassName='五金'");
                // Material items read code:name(stock):spec and are joined by &. Listed by class,
                // the screws show 120; listed for the one store house, they show 20. An item with
                // no spec ends in a bare colon.
                string inClass = GlobalObject.unescape(site.Ajax(Pickers + "WebForm1", "GetMaterialNames", new { CID = hardware, StoreHouseID = "" }).ToString());
                Assert.Equal("WJ001:螺丝(120):M6&WJ002:扳手(5):8寸", inClass);
                string store = Id("select ID from Wygl_StoreHouse_StoreHouse where StoreHouseName='物业仓库'");
                Assert.Equal("QJ001:拖把(8):&WJ001:螺丝(20):M6",
                    GlobalObject.unescape(site.Ajax(Pickers + "WebForm1", "GetMaterialNames", new { CID = "", StoreHouseID = store }).ToString()));
                // The name search matches part of a name, and its items leave the spec off.
                Assert.Equal("WJ002:扳手(5)", GlobalObject.unescape(site.Ajax(Pickers + "WebForm1", "GetMaterialNamesByMaterial",
                    new { MaterialCode = "", MaterialName = "扳", StoreHouseID = "" }).ToString()));
            }
        }

        [Fact]
        public void PickAnOutBillAnApprovedApplicationAndAReceiptRange()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The out-bill picker offers only out bills, each as an option whose value is the
                // bill date. The in-bill number never appears.
                string outBills = site.GetText(Dir + "StoreHouseOutBillSelect.aspx");
                Assert.Contains("<option value=\"2026-01-05\">CK202601001</option>", outBills);
                Assert.DoesNotContain("RK202601001", outBills);

                Assert.Contains(">工程材料</option>", site.GetText(Dir + "ApplyBillSelectMone.aspx"));
                // An empty bill-number value leaves the list unfiltered apart from what the picker
                // itself excludes. Each application is shown as number[buy type][department], and
                // one seeded application never appears.
                string approved = site.Ajax(Pickers + "ApplyBillSelectMone", "Query", new { Condition = "A_BillNo_S_like_§" }).ToString();
                Assert.Contains("'SQ202601001[日常][总公司]'", approved);
                Assert.Contains("'SQ202601002[急购][物业仓储部]'", approved);
                Assert.DoesNotContain("SQ202601003", approved);
                // Buy type 2 is the one shown as 急购 (urgent), so only the second application
                // passes this filter.
                string urgent = site.Ajax(Pickers + "ApplyBillSelectMone", "Query", new { Condition = "A_BuyType_I_=_2§A_ApplyDate_D_<=_2026-01-31§" }).ToString();
                Assert.Contains("SQ202601002", urgent);
                Assert.DoesNotContain("SQ202601001", urgent);

                Assert.Contains(">收据</option>", site.GetText(Dir + "BillSelectMore.aspx"));
                // The seeded receipt books hold numbers 1..50 and 51..100, so the range 40..60
                // overlaps both. Each hit is written as ∝name[from..to]§. With bill type 1 no
                // invoice book is listed.
                string ranges = GlobalObject.unescape(site.Ajax(Pickers + "BillSelectMore", "Query", new
                {
                    BillID = "", b_sBillType_e = "1", BeginBillNum = "40", EndBillNum = "60", BeginDate = "", EndDate = "",
                    BeginBillDetailName = "", EndBillDetailName = "", BillCode = "GM2026"
                }).ToString());
                Assert.Contains("∝收据第1本[从NO.1到NO.50]§", ranges);
                Assert.Contains("∝收据第2本[从NO.51到NO.100]§", ranges);
                Assert.DoesNotContain("发票", ranges);
                // A start number beyond every book (101) finds nothing, and the answer is then an
                // empty string.
                Assert.Equal("", site.Ajax(Pickers + "BillSelectMore", "Query", new
                {
                    BillID = "", b_sBillType_e = "1", BeginBillNum = "101", EndBillNum = "", BeginDate = "2026-01-01", EndDate = "2026-01-31",
                    BeginBillDetailName = "", EndBillDetailName = "", BillCode = ""
                }).ToString());
            }
        }

        [Fact]
        public void TheNodePanelOfAGraveOffersNoChildren()
        {
            string grave = Id("select ID from Crm_HouseInfo where HouseName='福寿园-松苑-一区-一排-A01'");
            string row = Id("select ID from Crm_HouseInfo where HouseName='福寿园-松苑-一区-一排'");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // A grave renders with kind 5. Its add-child link is disabled while delete stays
                // enabled; a row node's page has no disabled link at all.
                string page = site.GetText("/TombManagement/TombResult.aspx?TombID=" + grave);
                Assert.Contains("<h3 id=\"name\">福寿园-松苑-一区-一排-A01</h3>", page);
                Assert.Contains("resKind = '5'", page);
                Assert.Contains("id=\"LinkMuWei\" href=\"javascript:addTomb()\" disabled=\"disabled\"", page);
                Assert.Contains("id=\"LinkDel\" href=\"javascript:del()\">", page);
                Assert.DoesNotContain("disabled=\"disabled\"", site.GetText("/TombManagement/TombResult.aspx?TombID=" + row));
            }
        }

        [Fact]
        public void ANodeIsDeletedOnlyWhenNothingHangsOnIt()
        {
            string row = Id("select ID from Crm_HouseInfo where HouseName='福寿园-松苑-一区-一排'");
            string name = Site.Unique("B");
            // Adds two graves under the row. The second is marked sold by a Lmgl_Charge_TombBuy
            // record keyed on its HouseID, and the suffix S keeps the two names apart.
            string free = Id("insert into Crm_HouseInfo(ParentID,ResName,HouseName,ResKind) values (@P,@N,@N,'5') select SCOPE_IDENTITY()", "@P", row, "@N", name);
            string sold = Id("insert into Crm_HouseInfo(ParentID,ResName,HouseName,ResKind) values (@P,@N,@N,'5') select SCOPE_IDENTITY()", "@P", row, "@N", name + "S");
            Site.Query("insert into Lmgl_Charge_TombBuy(ContractID,HouseID) values (@N,@H)", "@N", name, "@H", sold);
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Delete answers -1 for a node that has children (the row) or a purchase (the sold
                // grave). It answers 1 only for the free grave, which is then removed and logged
                // with its name.
                Assert.Equal("-1", site.Ajax(Tomb, "Delete", new { tombID = int.Parse(row) }).ToString());
                Assert.Equal("-1", site.Ajax(Tomb, "Delete", new { tombID = int.Parse(sold) }).ToString());
                Assert.Equal("1", site.Ajax(Tomb, "Delete", new { tombID = int.Parse(free) }).ToString());
            }
            Assert.Equal(0, Site.Query("select ID from Crm_HouseInfo where ID=" + free).Rows.Count);
            Assert.Equal(1, Site.Query("select ID from System_OperationLog where Summary=@S", "@S", "删除墓区结点：" + name).Rows.Count);
            Site.Query("update Lmgl_Charge_TombBuy set IsCanceled=1 where HouseID=" + sold);
        }

        /// <summary>Runs the member-centre code as the user's request would, with a new session.</summary>
        static HttpSessionState SignIn(string userId)
        {
            // Builds an HttpContext for a blank request and attaches an in-process session
            // container to it. Setting HttpContext.Current makes it visible to code that reads the
            // current context. Each call replaces the whole context, so session values from an
            // earlier call are not kept.
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("t", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            context.Session["UserID"] = userId;
            return context.Session;
        }

        /// <summary>
        /// Seeds an applicant: a customer, an individual record with an encrypted mobile number, an
        /// application to the salon with JoinStatus 0, and a card number with status 2. Returns the
        /// customer string, which is used both as CustomerID and as CustomerName.
        /// </summary>
        static string Applicant(out string card)
        {
            string customer = Site.Unique("c");
            card = Site.Unique("FS");
            string id = Id("insert into Wygl_Tenement_CustomerInfo(CustomerID,CustomerName,CustomerKind,CustomerStatus) values (@C,@C,1,1) select SCOPE_IDENTITY()", "@C", customer);
            Site.Query("insert into Wygl_Tenement_IndividualInfo(CustomerID,IDType,MobilePhone) values (@I,1,@M)", "@I", id, "@M", COSystemLib.Base.PublicFuction.Encrypt("13900000000"));
            Site.Query("insert into CRM_CustomerSalon(CustomerID,SalonID,JoinStatus,WhoInput) select @C,ID,0,1 from CRM_SalonInfo where SalonName='福寿会所'", "@C", customer);
            Site.Query("insert into CRM_CardNumberStatus(CardNumber,Status,userID) values (@N,2,1)", "@N", card);
            return customer;
        }

        [Fact]
        public void AuditAMemberApplication()
        {
            string card;
            string customer = Applicant(out card);
            SignIn("1");
            MemberAudit audit = new MemberAudit();
            // The condition is appended to the audit query's where clause and narrows it to this
            // test's customer.
            string condition = " and a.CustomerID='" + customer + "'";
            DataTable applied = audit.Query(condition);
            Assert.Equal(1, applied.Rows.Count);
            // The audit answers the mobile number decrypted.
            Assert.Equal("13900000000", applied.Rows[0]["MobilePhone"]);
            Assert.Equal(1, audit.QueryCount(condition));
            Assert.Equal(customer, audit.Query(10, 0, condition).Rows[0]["CustomerName"]);

            // The audit key is the application ID and the customer-salon ID joined by _, followed
            // after § by an SQL assignment of the card number; Code 1 means success. Afterwards
            // JoinStatus is 1, the card sits on the customer, the card status has moved from 2 to
            // 3, and the application has left the audit list.
            Assert.Equal(1, audit.CustomerSalonAudit(applied.Rows[0]["ID"] + "_" + applied.Rows[0]["csID"] + "§CardNumber='" + card + "'", "1").Code);
            Assert.Equal("1", Id("select JoinStatus from CRM_CustomerSalon where CustomerID=@C", "@C", customer));
            Assert.Equal(card, Id("select CardNumber from Wygl_Tenement_CustomerInfo where CustomerID=@C", "@C", customer));
            Assert.Equal("3", Id("select Status from CRM_CardNumberStatus where CardNumber=@N", "@N", card));
            Assert.Equal(0, audit.QueryCount(condition));
        }

        [Fact]
        public void AnOperatorSeesOnlyTheSalonsAndHousesGrantedToHim()
        {
            string card;
            string customer = Applicant(out card);
            string user = Site.NewUser(Site.Unique("op"), 1, false).ToString();
            string condition = " and a.CustomerID='" + customer + "'";
            SignIn(user);
            // With no salon granted, the granted-salon list is "0", the audit finds nothing, and
            // the room condition is an empty string.
            Assert.Equal("0", new MemberPublic(HttpContext.Current.Session).GetGrantedSalonString());
            Assert.Equal(0, new MemberAudit().QueryCount(condition));
            Assert.Equal("", new MemberTools(HttpContext.Current.Session).GetGrantedRoomsQueryCondition());

            Site.Query("insert into CRM_OperatorSalon(OperatorCode,SalonID) select @U,ID from CRM_SalonInfo where SalonName='福寿会所'", "@U", user);
            Site.Query("insert into CRM_OperatorHouse(OperatorCode,HouseID,AncestorID) select @U,ID,AncestorID from Crm_HouseInfo where HouseName='福寿园-松苑-一区'", "@U", user);
            // Signing in again after the grants gives a fresh session, so nothing read under the
            // first sign-in carries over.
            HttpSessionState session = SignIn(user);
            Assert.Equal(1, new MemberAudit().QueryCount(condition));
            string rooms = new MemberTools(session).GetGrantedRoomsQueryCondition();
            // The room condition is an SQL predicate over x.HouseID. Granting the area yields the
            // graves below it but not the area's parent node.
            DataTable granted = Site.Query("select x.HouseName from (select ID HouseID, HouseName from Crm_HouseInfo) x where " + rooms + " order by x.HouseID");
            Assert.Contains(granted.Rows.Cast<DataRow>(), r => (string)r[0] == "福寿园-松苑-一区-一排-A01");
            Assert.DoesNotContain(granted.Rows.Cast<DataRow>(), r => (string)r[0] == "福寿园-松苑");
            Assert.False(new MemberTools(session).IsSuperOperator());
        }
    }
}
