/*
 * Checks messages and timed reminders the way the main frame sees them, by polling UserOnline.aspx
 * with an action and reading the unescaped answer. Each test makes a new user, so counts start
 * from zero. The message test posts an XML message as admin, then reads it as the recipient. The
 * reminder test seeds one due and one future reminder and follows the due one from pop-up to read
 * to deletion.
 */
using System;
using System.Net.Http;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Messages between users and timed reminders, as the main frame polls them.</summary>
    public class MessageTests
    {
        /// <summary>
        /// The poll answer is escaped text; unescaping lets counts and titles be matched literally.
        /// </summary>
        static string Poll(Site site, string action)
        {
            return Microsoft.JScript.GlobalObject.unescape(site.GetText("/SystemManagement/Message/UserOnline.aspx?action=" + action));
        }

        [Fact]
        public void MessageSentToAUserIsCountedUnreadThenReadInTheChatWindow()
        {
            string account = Site.Unique("msg");
            long user = Site.NewUser(account, 1, false);
            string text = Site.Unique("你好");
            using (Site admin = new Site())
            using (Site site = new Site())
            {
                admin.Login("admin", "admin");
                site.Login(account, "admin");
                Assert.Contains("MessageCount:0", Poll(site, "Online"));
                Assert.Contains("ToUserIDH", admin.GetText("/SystemManagement/Message/Message.aspx?UserID=" + user + "&Name=" + account));
                // The message goes to Receive.aspx as XML naming the recipient's ID and account.
                var xml = "<Message><Content>" + text + "</Content><ToUserID>" + user + "</ToUserID><ByValName>" + account + "</ByValName><SendDate>now</SendDate></Message>";
                Assert.Equal(System.Net.HttpStatusCode.OK, admin.Client.PostAsync(Site.Url + "/SystemManagement/Message/Receive.aspx", new StringContent(xml, System.Text.Encoding.UTF8, "text/xml")).Result.StatusCode);

                Assert.Contains("MessageCount:1", Poll(site, "Online"));
                // Opening the conversation with the sender, user 1, shows the message and marks it
                // read. The unread count drops to 0, the chat no longer shows it, and the history
                // still does.
                string read = site.GetText("/SystemManagement/Message/ReadMessage.aspx?UserID=1");
                Assert.Contains(text, read);
                Assert.Contains("MessageCount:0", Poll(site, "Online"));
                Assert.DoesNotContain(text, site.GetText("/SystemManagement/Message/ReadMessage.aspx?UserID=1"));
                Assert.Contains(text, site.GetText("/SystemManagement/Message/ReadMessageHistory.aspx?UserID=1"));
            }
        }

        [Fact]
        public void DueReminderPopsUpOnceAndIsMarkedRead()
        {
            string account = Site.Unique("wake");
            long user = Site.NewUser(account, 1, true);
            string title = Site.Unique("周会");
            // Seeds one reminder that fell due a minute ago and one due tomorrow, both for the new
            // user.
            Site.Query(@"insert into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime) values('系统管理员',@U,0,@T,@T,'OfficeManagement/NewsIndex.aspx',dateadd(mi,-1,getdate()),dateadd(dd,1,getdate()))
insert into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime) values('系统管理员',@U,0,'明天的提醒','明天的提醒','',dateadd(dd,1,getdate()),dateadd(dd,2,getdate()))",
                "@U", user.ToString(), "@T", title);
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                // Only the reminder already due is counted.
                Assert.Contains("Count:1,WakeShow:1", Poll(site, "WakeCount&TypeID=1"));
                string popup = Poll(site, "TimeWake");
                Assert.Contains(title, popup);
                Assert.Contains("ActionPerform('100580','提醒', 'OfficeManagement/NewsIndex.aspx')", popup);
                // A second TimeWake poll is empty, so the reminder pops up only once.
                Assert.Equal("", Poll(site, "TimeWake"));

                string id = Site.Query("select ID from System_TimeMessage where Title=@T", "@T", title).Rows[0][0].ToString();
                Assert.Contains("value:1", Poll(site, "ReadWake&TimeID=" + id));
                Assert.Equal("1", Site.Query("select IsRead from System_TimeMessage where ID=@I", "@I", id).Rows[0][0].ToString());
                Assert.Contains("Count:0", Poll(site, "WakeCount"));

                string list = Microsoft.JScript.GlobalObject.unescape(site.Ajax("WebRoot.SystemManagement.Desk.TimeMessageList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "" }).ToString());
                Assert.Contains(title, list);
                Assert.Contains("明天的提醒", list);
                // DelAll with the condition IsRead=1 removes only the read reminder, leaving
                // tomorrow's as the one remaining row.
                Assert.Equal("1", site.Ajax("WebRoot.SystemManagement.Desk.TimeMessageList", "DelAll", new { Condition = "A_IsRead_I_=_1§" }).ToString());
                Assert.Equal(1, Site.Query("select * from System_TimeMessage where ToUserID=@U", "@U", user.ToString()).Rows.Count);
            }
        }
    }
}
