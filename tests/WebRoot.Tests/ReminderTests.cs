/*
 * Checks the desk reminders, the overview counters and the daily System_RunTime procedure. The
 * helpers write roles with menu rights, reservation chains and purchase contracts straight into
 * the database. A user then logs in to read pages, or the procedure is run and its output is read.
 * Each row is keyed by a Site.Unique name, and that name is also the text the assertions search
 * for. Every fact builds its own users and rows, so the facts share no state and can run in any
 * order.
 */
using System;
using COSystemLib;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Business reminders on the desk: expiring reservations, payments due, contracts to review, the overview
    /// counters, and the daily procedure that turns due items into reminders.</summary>
    public class ReminderTests
    {
        /// <summary>A role with the given menu rights ("menu:right:viewRight" each) and a user of it in the department.</summary>
        private static long UserWithRights(string account, long departmentId, params string[] rights)
        {
            long user = Site.NewUser(account, departmentId, false);
            string roleName = Site.Unique("提醒角色");
            // The new RoleID is one above the current maximum, computed inside the insert itself.
            // The insert returns nothing, so the next query finds the role again by its unique
            // name.
            Site.Query("insert into System_Roles(RoleID,RoleName,Status) select max(RoleID)+1,@N,1 from System_Roles", "@N", roleName);
            string role = Site.Query("select RoleID from System_Roles where RoleName=@N", "@N", roleName).Rows[0][0].ToString();
            Site.Query("insert into System_RoleUser(RoleID,UserID) values(@R,@U)", "@R", role, "@U", user.ToString());
            foreach (string r in rights)
            {
                // Each right splits on colons into menu, menu right and view right. For example,
                // "201512:10000:1" inserts MenuID 201512, MenuRight 10000 and ViewRight 1. A
                // string with fewer than two colons throws IndexOutOfRangeException.
                string[] p = r.Split(':');
                Site.Query("insert into System_RoleRight(RoleID,MenuID,MenuRight,ViewRight) values(@R,@M,@V,@W)", "@R", role, "@M", p[0], "@V", p[1], "@W", p[2]);
            }
            return user;
        }

        /// <summary>A grave with its status, and a customer's reservation of it by the operator ending in an hour.</summary>
        private static string Reservation(long operatorId, string status)
        {
            string house = Site.Unique("墓位");
            // One batch chains the rows by the unique house name: the grave, its room in the given
            // status, a customer of that name, and a negotiation for the customer. It ends with a
            // choose row that takes the highest negotiation ID as the one just made, sets
            // IsObligate 1, ends an hour from now and records the operator.
            Site.Query(@"insert into Crm_HouseInfo(HouseName) values(@H)
insert into CRM_RoomInfo(HouseID,RoomStatus) select ID,@S from Crm_HouseInfo where HouseName=@H
insert into Lmgl_Tenement_CustomerInfo(CustomerName) values(@H)
insert into Lmgl_Charge_Negotiation(CustomerID) select ID from Lmgl_Tenement_CustomerInfo where CustomerName=@H
insert into Lmgl_Charge_Choose(NegotiationID,HouseID,IsObligate,ObligateEndDate,OpUserID)
select (select max(ID) from Lmgl_Charge_Negotiation),ID,1,dateadd(hh,1,getdate()),@U from Crm_HouseInfo where HouseName=@H",
                "@H", house, "@S", status, "@U", operatorId.ToString());
            return house;
        }

        /// <summary>A purchase contract on a new grave; due in the given days, reviewed state and paid state as given.</summary>
        private static string Contract(long operatorId, int dueDays, int submitCheck, int paid)
        {
            string contract = Site.Unique("HT");
            // dueDays is concatenated into the SQL as an integer, so ShouldChargeDate is today
            // plus that many days: 0 is due now, 2 is due in two days. The contract number also
            // names the grave.
            Site.Query(@"insert into Crm_HouseInfo(HouseName) values(@C)
insert into Lmgl_Charge_TombBuy(ContractID,HouseID,ShouldChargeDate,IsSubmitCheck,IsPaid,OpUserID)
select @C,ID,dateadd(dd," + dueDays + @",getdate()),@S,@P,@U from Crm_HouseInfo where HouseName=@C",
                "@C", contract, "@S", submitCheck.ToString(), "@P", paid.ToString(), "@U", operatorId.ToString());
            return contract;
        }

        [Fact]
        public void ReminderWidgetsListDueItemsWithinTheUsersViewRange()
        {
            // Next(100000) returns 0 to 99999, so the department ID lies between 9000 and 108999,
            // which makes a fresh department with no earlier users likely on each run.
            long department = 9000 + new Random().Next(100000);
            Site.Department(department, Site.Unique("销售部"));
            string account = Site.Unique("rm");
            long me = UserWithRights(account, department, "201512:10000:1", "201520:10000:2", "201610:11000:0");
            long colleague = Site.NewUser(Site.Unique("rm"), department, false);
            long other = Site.NewUser(Site.Unique("rm"), 1, false);
            // Three reservations share one status and differ only in the operator's department;
            // sold is the caller's own grave in another status.
            string mine = Reservation(me, "1010000000"), theirs = Reservation(colleague, "1010000000");
            string elsewhere = Reservation(other, "1010000000"), sold = Reservation(me, "2000000000");
            string myDue = Contract(me, 0, 2, 0), theirDue = Contract(colleague, 0, 2, 0), toReview = Contract(other, 0, 1, 0);
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                string reserved = site.GetText("/OfficeManagement/ReminderObligate.aspx");
                // The reservation page is expected to cover the users of the caller's department,
                // but not department 1's user or the grave in the other status. The payments page
                // is expected to show only the caller's own contract.
                Assert.Contains(mine, reserved);
                Assert.Contains(theirs, reserved);
                Assert.DoesNotContain(elsewhere, reserved);
                Assert.DoesNotContain(sold, reserved);
                string payments = site.GetText("/OfficeManagement/ReminderPayment.aspx");
                Assert.Contains(myDue, payments);
                Assert.DoesNotContain(theirDue, payments);
                Assert.Contains(toReview, site.GetText("/OfficeManagement/ReminderNeedCheck.aspx"));
            }
            using (Site site = new Site())
            {
                string reviewerless = Site.Unique("rm");
                // This user is in the same department, but its right on menu 201610 is 10000
                // instead of 11000, and it must not see the contract awaiting review.
                UserWithRights(reviewerless, department, "201610:10000:0");
                site.Login(reviewerless, "admin");
                Assert.DoesNotContain(toReview, site.GetText("/OfficeManagement/ReminderNeedCheck.aspx"));
            }
        }

        [Fact]
        public void OverviewShowsOnlyTheCountersTheUsersRightsAllow()
        {
            string reader = Site.Unique("ov"), keeper = Site.Unique("ov"), outsider = Site.Unique("ov");
            // Reader holds one menu right, keeper adds two more, and outsider has a role with no
            // rights at all. Each login is therefore expected to show a different set of counters.
            UserWithRights(reader, 1, "104005:10000:0");
            UserWithRights(keeper, 1, "104005:10000:0", "10400510:11000:0", "9005:10000:0");
            UserWithRights(outsider, 1);
            using (Site site = new Site())
            {
                site.Login(reader, "admin");
                string page = site.GetText("/OfficeManagement/HomePageOverview.aspx");
                Assert.Contains("员工生日", page);
                Assert.DoesNotContain("离职申请", page);
                Assert.DoesNotContain("知识管理", page);
            }
            using (Site site = new Site())
            {
                site.Login(keeper, "admin");
                string page = site.GetText("/OfficeManagement/HomePageOverview.aspx");
                Assert.Contains("新进员工", page);
                Assert.Contains("您创建了", page);
            }
            using (Site site = new Site())
            {
                site.Login(outsider, "admin");
                Assert.DoesNotContain("人事管理", site.GetText("/OfficeManagement/HomePageOverview.aspx"));
            }
        }

        [Fact]
        public void DailyRunRemindsTheSettingsRolesOfItemsWithinTheLeadTimeOnce()
        {
            string account = Site.Unique("rt");
            long user = UserWithRights(account, 1);
            string role = Site.Query("select RoleID from System_RoleUser where UserID=@U", "@U", user.ToString()).Rows[0][0].ToString();
            // Both wake settings name the role in a comma-wrapped list and set BeforeDays 3, the
            // lead time this fact tests.
            Site.Query(@"insert into System_WakeSetup(WakeType,Roles,RolesName,TimeType,BeforeDays) values(18,','+@R+',','',0,3)
insert into System_WakeSetup(WakeType,Roles,RolesName,TimeType,BeforeDays) values(1,','+@R+',','',0,3)", "@R", role);
            // Only soon is inside the 3-day lead and unpaid with review state 2. Later is due in
            // 10 days, paid has paid state 2, and unchecked_ has review state 1.
            string soon = Contract(user, 2, 2, 0), later = Contract(user, 10, 2, 0), paid = Contract(user, 1, 2, 2), unchecked_ = Contract(user, 1, 1, 0);
            string today = Site.Unique("生日"), yesterday = Site.Unique("生日");
            Site.NewUser(today, 1, false);
            Site.NewUser(yesterday, 1, false);
            // Both birthdays are thirty years back: one falls on today's day, the other on the day
            // before.
            Site.Query(@"update System_Users set Birthday=dateadd(yy,-30,getdate()) where Account=@T
update System_Users set Birthday=dateadd(dd,-1,dateadd(yy,-30,getdate())) where Account=@Y", "@T", today, "@Y", yesterday);
            // The procedure runs twice, so the exactly-one assertions also prove that a second run
            // adds no duplicate reminder.
            DataSource.RunProc("System_RunTime", null);
            DataSource.RunProc("System_RunTime", null);
            // DataTable.Select() with no filter returns every row. Joining the contents by
            // newlines lets Count test each message as one line.
            string messages = string.Join("\n", Array.ConvertAll(Site.Query("select Content from System_TimeMessage where ToUserID=@U", "@U", user.ToString()).Select(),
                r => r[0].ToString()));
            Assert.Equal(1, Count(messages, soon));
            Assert.Equal(1, Count(messages, today));
            Assert.Equal(0, Count(messages, later) + Count(messages, paid) + Count(messages, unchecked_) + Count(messages, yesterday));
        }

        /// <summary>The lines of the text that hold the part.</summary>
        private static int Count(string text, string part)
        {
            // Counts matching lines, not occurrences: a line holding the part twice counts once,
            // and a message with its own line breaks becomes several lines.
            return Array.FindAll(text.Split('\n'), line => line.Contains(part)).Length;
        }
    }
}
