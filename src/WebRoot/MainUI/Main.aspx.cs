/*
 * Builds the main page's data: the HTML-encoded user name, a nested list of menu links that open
 * in the main_fr frame, and the address that frame loads first. The menu rows and the home page
 * both come from MainUIUtil, which reads them for the current session.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

namespace WebRoot.MainUI
{
    /// <summary>
    /// 主界面：左侧为用户的菜单，右侧内容框架main_fr显示各模块页面
    /// </summary>
    public class Main : BasePage
    {
        protected string UserName = "";
        protected string MenuHtml = "";
        protected string HomePage = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Session["UserName"] must be set before this page loads, because ToString is called
            // on it directly.
            UserName = HttpUtility.HtmlEncode(Session["UserName"].ToString());
            StringBuilder sb = new StringBuilder();
            MainUIUtil util = new MainUIUtil();
            AddMenus(sb, "", util);
            MenuHtml = sb.ToString();
            string home = util.getHomePage();
            // A home value such as "/Office/Home.aspx" has its leading slashes trimmed and becomes
            // IPATH + "/Office/Home.aspx"; an empty value leaves the frame on about:blank.
            HomePage = home.Length > 0 ? IPATH + "/" + home.TrimStart('/') : "about:blank";
        }

        /// <summary>
        /// Recursive: writes one ul for the children of FatherMenuID, and an empty string means the
        /// top level. A menu with no children writes nothing, so leaves carry no empty ul.
        /// </summary>
        private void AddMenus(StringBuilder sb, string FatherMenuID, MainUIUtil util)
        {
            DataTable dt = util.getMenuByUser(FatherMenuID);
            if (dt.Rows.Count == 0)
                return;
            sb.Append("<ul>");
            foreach (DataRow dr in dt.Rows)
            {
                string name = HttpUtility.HtmlEncode(dr["MenuName"].ToString());
                string url = dr["URL"].ToString();
                if (url.Length > 0)
                    sb.Append("<li><a href=\"" + IPATH + "/" + HttpUtility.HtmlAttributeEncode(url.TrimStart('/')) + "\" target=\"main_fr\">" + name + "</a>");
                else
                    sb.Append("<li><b>" + name + "</b>");
                // The child list is written inside the open li, before it closes, so submenus nest
                // under their parent.
                AddMenus(sb, dr["MenuID"].ToString(), util);
                sb.Append("</li>");
            }
            sb.Append("</ul>");
        }
    }
}
