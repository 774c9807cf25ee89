/*
 * Two header literals for the current page: the menu shows the page name, and the toolbar shows
 * one button per control configured for the page. Both find the page through CurrentPage, which
 * looks up UI_Page by the request's app-relative path. Both HTML-encode names from the database
 * before writing them.
 */
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using COSystemLib.Base;

namespace Newsee.Web.Control
{
    /// <summary>
    /// 页头菜单：当前页面(UI_Page，按 URL)的名称
    /// </summary>
    public class NewseeMenu : Literal
    {
        internal static DataTable CurrentPage()
        {
            // The leading ~ and slashes are trimmed, so ~/Crm/List.aspx becomes Crm/List.aspx.
            // Quotes are doubled because the URL is placed inside a SQL literal.
            string url = HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.TrimStart('~', '/');
            return new NewseeUIData().GetPage("And A.URL='" + url.Replace("'", "''") + "'");
        }

        public void BindHtmlMenu()
        {
            DataTable dt = CurrentPage();
            Text = "<div class=\"menu\">" + (dt.Rows.Count > 0 ? HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[0]["PageName"])) : "") + "</div>";
        }
    }

    /// <summary>
    /// 页头工具栏：当前页面上受权限控制的控件(UI_Control)，各为一个按钮
    /// </summary>
    public class NewseeToolBar : Literal
    {
        public void BindHtmlToolBar()
        {
            StringBuilder sb = new StringBuilder("<div class=\"toolbar\">");
            DataTable page = NewseeMenu.CurrentPage();
            // When no page matches, the toolbar is only the empty div; each button's id is ctl
            // followed by its ControlID.
            if (page.Rows.Count > 0)
                foreach (DataRow r in new NewseeUIData().GetControl("And A.PageID=" + PublicFuction.CNullToInt64(page.Rows[0]["PageID"])).Rows)
                    sb.AppendFormat("<input type=\"button\" id=\"ctl{0}\" value=\"{1}\" />", r["ControlID"], HttpUtility.HtmlEncode(PublicFuction.CNullToStr(r["ControlName"])));
            Text = sb.Append("</div>").ToString();
        }
    }
}
