/*
 * Drives the site as a browser would: each test opens a Site, logs in or fetches pages, and checks
 * both the HTML or script the server answers and the rows that logging in and out leave in the
 * users, online and operation-log tables. All tests use the seeded admin account with password
 * admin. Database checks go straight through the static Site.Query, apart from the session the
 * Site carries.
 */
using System.Data;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The program's start: the login screen, logging in and out, the session check.</summary>
    public class StartTests
    {
        [Fact]
        public void LoginLandsInMainFrameAndRecordsTheLogin()
        {
            using (Site site = new Site())
            {
                // The log count is read before logging in because earlier runs leave their own
                // login rows. The check after login then expects exactly one more.
                string userId = Site.Query("select UserID from System_Users where Account='admin'").Rows[0]["UserID"].ToString();
                int logs = Site.Query("select * from System_OperationLog where UserID=@U and Summary='用户登录成功'", "@U", userId).Rows.Count;

                // A good login answers with script that calls ExecuteSuccess. The next request on
                // the same Site reaches the main frame without being redirected.
                Assert.Contains("ExecuteSuccess(d)", site.Login("admin", "admin"));
                string main = site.GetText("/MainUI/Main.aspx");
                Assert.Contains("name=\"main_fr\"", main);
                Assert.Contains("<b>系统管理</b>", main);
                // Logging in registers admin in System_Online exactly once.
                Assert.Equal(1, Site.Query("select * from System_Online where UserID=@U", "@U", userId).Rows.Count);
                Assert.Equal(logs + 1, Site.Query("select * from System_OperationLog where UserID=@U and Summary='用户登录成功'", "@U", userId).Rows.Count);
            }
        }

        [Fact]
        public void WrongPasswordAnswersExecuteError()
        {
            using (Site site = new Site())
            {
                // A wrong password and an unknown account both answer ExecuteError with code 1.
                // Neither opens a session, so the main frame still answers 302 Found.
                Assert.Contains("ExecuteError('1-请输入合法的用户名和密码！','False')", site.Login("admin", "wrong"));
                Assert.Contains("ExecuteError('1-", site.Login("nobody", "admin"));
                Assert.Equal(System.Net.HttpStatusCode.Found, site.Get("/MainUI/Main.aspx").StatusCode);
            }
        }

        [Fact]
        public void LogoutEndsTheSession()
        {
            using (Site site = new Site())
            {
                Assert.Contains("ExecuteSuccess(d)", site.Login("admin", "admin"));
                string userId = Site.Query("select UserID from System_Users where Account='admin'").Rows[0]["UserID"].ToString();
                // Logging out answers with a jump to timeout.aspx carrying IsCC=0. After that the
                // main frame redirects to timeout.aspx and the online row is gone.
                Assert.Contains("/timeout.aspx?IsCC=0", site.GetText("/SessionEnd.aspx?Action=UnLogin"));
                var after = site.Get("/MainUI/Main.aspx");
                Assert.Equal(System.Net.HttpStatusCode.Found, after.StatusCode);
                Assert.EndsWith("/timeout.aspx", after.Headers.Location.ToString());
                Assert.Equal(0, Site.Query("select * from System_Online where UserID=@U", "@U", userId).Rows.Count);
            }
        }

        [Fact]
        public void PageWithoutSessionLeadsToTimeoutAndBackToLogin()
        {
            using (Site site = new Site())
            {
                // Without a login, a page redirects to timeout.aspx. Its script sends the top
                // window to Default.aspx with outflag=1, which shows the login form that posts
                // sAccount to Login.aspx.
                var answer = site.Get("/MainUI/Main.aspx");
                Assert.Equal(System.Net.HttpStatusCode.Found, answer.StatusCode);
                Assert.EndsWith("/timeout.aspx", answer.Headers.Location.ToString());
                Assert.Contains("top.window.location = '/Default.aspx?outflag=1'", site.GetText("/timeout.aspx"));
                string login = site.GetText("/Default.aspx");
                Assert.Contains("name=\"sAccount\"", login);
                Assert.Contains("action=\"Login.aspx\"", login);
            }
        }
    }
}
