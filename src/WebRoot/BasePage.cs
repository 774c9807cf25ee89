/*
 * Base for the application's pages: at init it works out the application path prefix, may add a
 * skin script, and checks the session. When Session "UserID" is missing, it tries a cookie-based
 * re-login and otherwise logs the path and redirects to the timeout page. It also holds
 * process-wide static settings, session helpers that lowercase keys, and empty virtual hooks for
 * derived pages.
 */
using System;
using System.Web;
using System.Web.UI;

namespace WebRoot
{
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Static fields are shared by all pages and requests; iPath is overwritten by every
        /// OnInit.
        /// </summary>
        private static string iPath;
        private static string adminPath = "";
        private static string _SkinRun = string.Empty;

        protected PageData pageData = new PageData();

        //是否启用皮肤
        public static bool SkinRun
        {
            get
            {
                // Reads the system parameter once with "1" passed as its default and caches it for
                // the process; only the exact value "1" turns skins on.
                if (_SkinRun == string.Empty)
                    _SkinRun = new COSystemLib.Ado.SystemParamValue().getParamValue("108888", "1");
                return _SkinRun.Equals("1");
            }
        }

        public static string IPATH
        {
            get { return iPath; }
            set { iPath = value; }
        }

        public static string AdminPath
        {
            // The stored value is never returned: any non-empty setting, e.g. "x", yields
            // "admin/".
            get { return adminPath == "" ? "" : "admin/"; }
            set { adminPath = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            // A root application "/" becomes "", so the skin script is "/script/skins.js"; for
            // "/bpm" it is "/bpm/script/skins.js".
            iPath = Request.ApplicationPath == "/" ? "" : Request.ApplicationPath;
            if (SkinRun)
                Page.ClientScript.RegisterClientScriptInclude("skins", IPATH + "/script/skins.js");
            //会话超时处理
            if (Session["UserID"] == null)
            {
                // A successful cookie re-login returns without logging or redirecting.
                if (IsLogin())
                    return;
                new COSystemLib.Log.Logger().LogMessage(Request.Path);
                if (!iPath.Equals("/"))
                    Response.Redirect(iPath + "/timeout.aspx");
                else
                    Response.Redirect("/timeout.aspx");
            }
        }

        //根据Cookie重新登录
        private bool IsLogin()
        {
            HttpCookie cookie = Request.Cookies.Get("pusername");
            if (cookie == null)
                return false;

            string userName = Server.UrlDecode(cookie.Value);
            string check = HttpContext.Current.Request.QueryString["CHKUL"] != null
                ? HttpContext.Current.Request.QueryString["CHKUL"].ToString()
                : string.Empty;
            string plain = COSystemLib.Base.PublicFuction.Decrypt(check);
            // The CHKUL query value must decrypt to something other than itself and equal the user
            // name decoded from the "pusername" cookie.
            if (check == plain || plain != userName)
                return false;

            try
            {
                // Any exception while looking up or setting up the user counts as a failed
                // re-login, which leads to the timeout redirect.
                new Login().UserLoginSet(new COSystemLib.Ado.SystemUsers().Login(userName));
            }
            catch
            {
                return false;
            }
            return true;
        }

        protected void setSession(string key, object obj)
        {
            // Keys are lowercased on both set and get, so "UserName" and "username" refer to the
            // same entry.
            Session.Add(key.ToLower(), obj);
        }

        protected object getSession(string key)
        {
            return Session[key.ToLower()];
        }

        protected virtual void getData()
        {
        }

        protected virtual void setData()
        {
        }

        protected virtual void clearData()
        {
        }

        protected virtual void saveStatus()
        {
        }

        protected virtual void editStatus()
        {
        }
    }
}
