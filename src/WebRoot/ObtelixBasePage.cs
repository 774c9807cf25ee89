/*
 * Base page that takes the theme from session, sends users without a login session to the timeout
 * page and, when BasePage.SkinRun is true, adds the skin script.
 */
using System;
using System.Web;
using System.Web.UI;
using COSystemLib.Log;

namespace WebRoot
{
    public class ObtelixBasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Computed once, on first use of the type, from the current request. A root application
        /// gives "" and "/erp" stays "/erp", so appended paths never start with "//".
        /// </summary>
        private static string iPath = HttpContext.Current.Request.ApplicationPath == "/" ? "" : HttpContext.Current.Request.ApplicationPath;
        private static string adminPath = "";
        private static string DefaultThemeName = "NewWindows";
        public ObtelixBasePage()
        {
        }


        protected void Page_PreInit(Object sender, EventArgs e)
        {
            if (Session["Theme"] != null)
                this.Theme = Session["Theme"].ToString();
            else
                this.Theme = DefaultThemeName;

            // Either key being null counts as no login. The path is logged before the redirect,
            // and Response.Redirect ends the response, so the skin script below is not reached.
            if (Session["UserID"] == null || Session["userid"] == null)
            {
                Logger logger = new Logger();
                logger.LogMessage(Request.Path);
                if (!iPath.Equals("/"))//解决URL地址出现重复的问题
                {
                    Response.Redirect(iPath + "/timeout.aspx");
                }
                else
                {
                    Response.Redirect("/timeout.aspx");
                }
            }

            //设置皮肤的引入，需要皮肤运行的页面即可
            if (BasePage.SkinRun)
                this.Page.ClientScript.RegisterClientScriptInclude("skins", IPATH + "/script/skins.js");
        }


        #region   路径变量
        public static string IPATH
        {
            get { return iPath; }
            set { iPath = value; }
        }

        public static string AdminPath
        {
            // Any non-empty stored value yields "admin/", never the stored value itself.
            get { return adminPath == "" ? "" : "admin/"; }
            set { adminPath = value; }
        }
        #endregion 

    }
}
