/*
 * Seeds one new user's rows in the task, calendar, service and message tables, then checks that
 * each desk widget page lists only the rows it should for that user.
 */
using System;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Desk widgets: each lists the current user's own rows from its module's table.</summary>
    public class WidgetTests
    {
        [Fact]
        public void WidgetsListTheUsersTasksScheduleServiceOrdersAndTrainingMessages()
        {
            string account = Site.Unique("widget");
            // The account gets password "admin"; its numeric ID fills @U, while BPM tasks are
            // keyed by the account name in @A.
            long user = Site.NewUser(account, 1, true);
            string u = user.ToString();
            // Seeds two calendar entries, one today and one yesterday, and two service orders, one
            // with Status 0 and one with Status 3, so each widget has a row to show and a row to
            // leave out.
            Site.Query(@"insert into BPM_Task(StepID,ProcessName,StepName,Description,Account) values(1,'请假申请','部门审批','三天年假',@A)
insert into Project_CalendarDaily(UserID,Topic,TypeID,BeginDate) values(@U,'今天的周会',0,getdate())
insert into Project_CalendarDaily(UserID,Topic,TypeID,BeginDate) values(@U,'昨天的例会',0,dateadd(dd,-1,getdate()))
insert into CRM_Service(ServicesID,Title,TitleName,DealUserID,Status) values('GD9','漏水','漏水报修',@U,0)
insert into CRM_Service(ServicesID,Title,TitleName,DealUserID,Status) values('GD8','已修好','已完成的报修',@U,3)
insert into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime) values('培训部',@U,104030,'安全培训','安全培训通知','javascript:void(0)',getdate())",
                "@A", account, "@U", u);
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                Assert.Contains("/OfficeManagement/Main/BPMTask.aspx", site.GetText("/OfficeManagement/Desk/deskindex.aspx"));
                Assert.Contains("请假申请[<span class=\"C\">三天年假</span>](部门审批)", site.GetText("/OfficeManagement/Main/BPMTask.aspx"));
                string calendar = site.GetText("/OfficeManagement/Main/Calendar.aspx");
                Assert.Contains("今天的周会", calendar);
                // The calendar shows today by default; yesterday's entry appears only when a Date
                // of the form yyyy-MM-dd is passed.
                Assert.DoesNotContain("昨天的例会", calendar);
                Assert.Contains("昨天的例会", site.GetText("/OfficeManagement/Main/Calendar.aspx?Date=" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
                string orders = site.GetText("/OfficeManagement/Main/ServiceTome.aspx");
                Assert.Contains("漏水报修", orders);
                // The service order with Status 3 is left out of the list.
                Assert.DoesNotContain("已完成的报修", orders);
                Assert.Contains("安全培训通知", site.GetText("/OfficeManagement/Main/TrainingToMe.aspx"));
            }
        }
    }
}
