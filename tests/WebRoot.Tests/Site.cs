using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using COSystemLib;
using COSystemLib.Base;

// The tests share one site and one database: they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WebRoot.Tests
{
    /// <summary>
    /// A browser's session on the running site (WEB_URL), and the site's database through the
    /// project's own data layer.
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string Url = (Environment.GetEnvironmentVariable("WEB_URL") ?? "http://127.0.0.1:8080").TrimEnd('/');
        public readonly HttpClient Client;
        public readonly CookieContainer Cookies = new CookieContainer();

        static Site()
        {
            Connect();
        }

        /// <summary>Points the project's data layer at the site's database (tests that call the library directly first).</summary>
        public static void Connect()
        {
            SysConfig.ConnectionString = string.Format("Data Source=127.0.0.1,{0};Initial Catalog={1};User ID={2};Password={3}",
                Env("PG_PORT", "5433"), Env("DB_NAME", "cosystem"), Env("DB_USER", "cosystem"), Env("DB_PASSWORD", "cosystem"));
        }

        public Site()
        {
            Client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = false });
            Client.Timeout = TimeSpan.FromMinutes(3);
        }

        private static string Env(string name, string def)
        {
            return Environment.GetEnvironmentVariable(name) ?? def;
        }

        public HttpResponseMessage Get(string path)
        {
            return Client.GetAsync(Url + path).Result;
        }

        public string GetText(string path)
        {
            return Get(path).Content.ReadAsStringAsync().Result;
        }

        public string Post(string path, Dictionary<string, string> form)
        {
            return Client.PostAsync(Url + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the login screen's form to Login.aspx and returns its script answer.</summary>
        public string Login(string account, string password)
        {
            GetText("/Default.aspx");
            return Post("/Login.aspx", new Dictionary<string, string> { { "sAccount", account }, { "sLogPwd", password }, { "sFlag", "3" } });
        }

        /// <summary>Calls a page's AjaxPro method as the page's script does; returns the answer's value.</summary>
        public Newtonsoft.Json.Linq.JToken Ajax(string type, string method, object args)
        {
            HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, Url + "/ajaxpro/" + type + ",WebRoot.ashx");
            req.Headers.Add("X-AjaxPro-Method", method);
            req.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(args), System.Text.Encoding.UTF8, "text/plain");
            var answer = Newtonsoft.Json.Linq.JObject.Parse(Client.SendAsync(req).Result.Content.ReadAsStringAsync().Result);
            if (answer["error"].Type != Newtonsoft.Json.Linq.JTokenType.Null)
                throw new Exception(answer["error"]["Message"].ToString());
            return answer["value"];
        }

        public static DataTable Query(string sql, params object[] nameValues)
        {
            ParameterList param = new ParameterList();
            for (int i = 0; i < nameValues.Length; i += 2)
                param.addParameter((string)nameValues[i], SqlDbType.VarChar, 0, nameValues[i + 1]);
            DataTable dt = new DataTable();
            DataSource.Query(sql, param, dt);
            return dt;
        }

        /// <summary>The fields a browser would post with the page's form (checked boxes, selected options).</summary>
        public static Dictionary<string, string> Form(string html)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input[^>]*>"))
            {
                string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
                if (name == null || type == "button" || type == "submit" || ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")))
                    continue;
                form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match o = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                if (o.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(o.Groups[1].Value);
            }
            foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]+)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            return form;
        }

        static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>Posts the page's form with the changes to the address its form posts to.</summary>
        public string Submit(string path, string html, Dictionary<string, string> changes)
        {
            var form = Site.Form(html);
            foreach (var c in changes)
                form[c.Key] = c.Value;
            string action = Regex.Match(html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value.Replace("&amp;", "&");
            return Post(action.StartsWith("/") ? action : path.Substring(0, path.LastIndexOf('/') + 1) + action, form);
        }

        /// <summary>An active user with an account (password "admin") in the department, inserted directly as activating
        /// accounts through UserEdit needs a licence; with the administrator's role when asked.</summary>
        public static long NewUser(string account, long departmentId, bool administrator)
        {
            Query("delete from System_Users where Account=@A", "@A", account);
            Query("insert into System_Users(Account,UserName,Password,DepartmentID,UserStatus,ChargePwdDate,IsDifficulty) values(@A,@A,'10237440E30D9C64',@D,1,getdate(),2)",
                "@A", account, "@D", departmentId.ToString());
            long id = long.Parse(Query("select UserID from System_Users where Account=@A", "@A", account).Rows[0][0].ToString());
            if (administrator)
                Query("insert into System_RoleUser(RoleID,UserID) values(1,@U)", "@U", id.ToString());
            return id;
        }

        /// <summary>A logged-in session of a new user who holds no role and so no menu rights.</summary>
        public static Site WithoutRights()
        {
            string account = Unique("nr");
            NewUser(account, 1, false);
            Site site = new Site();
            site.Login(account, "admin");
            return site;
        }

        /// <summary>The prefix with a short random suffix, so that runs on one database do not meet.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>A department under the company, made once.</summary>
        public static void Department(long id, string name)
        {
            Query("insert into System_Department(DepartmentID,DepartmentName,FatherDepartmentID,AncestorID,AncestorName,Status) select @D,@N,1,'|0|1|','总公司-'+@N,1 where not exists(select 1 from System_Department where DepartmentID=@D)",
                "@D", id.ToString(), "@N", name);
        }

        public void Dispose()
        {
            Client.Dispose();
        }
    }
}
