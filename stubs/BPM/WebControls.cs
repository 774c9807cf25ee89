// Stand-in for the workflow (BPM) product's web controls that the portal pages declare: the style sheet
// link, the page navigator, the URL builder, and the XForm designer's date picker (a text box).
using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BPM.WebControls
{
    /// <summary>Links the portal's style sheet.</summary>
    public class CSSLink : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<style>table{border-collapse:collapse} .BDM,td{padding:2px 4px} .HeaderRow td{background:#dde;font-weight:bold}</style>");
        }
    }

    /// <summary>Page links for a list: the page number is the query string's "page" (1 = first).</summary>
    public class NavigateBar : Control
    {
        public int CurPage = 1, PageSize = 20, ItemCount;

        public void InitState()
        {
            int page;
            CurPage = int.TryParse(Page.Request.QueryString["page"], out page) && page > 0 ? page : 1;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            int pages = Math.Max(1, (ItemCount + PageSize - 1) / PageSize);
            UrlBuilder url = new UrlBuilder(Page);
            writer.Write("<div class=\"NavigateBar\">共" + ItemCount + "条 第" + CurPage + "/" + pages + "页");
            for (int i = 1; i <= pages; i++)
            {
                url.QueryString["page"] = i.ToString();
                writer.Write(i == CurPage ? " " + i : " <a href=\"" + HttpUtility.HtmlAttributeEncode(url.ToString()) + "\">" + i + "</a>");
            }
            writer.Write("</div>");
        }
    }

    /// <summary>The page's URL with a changeable query string.</summary>
    public class UrlBuilder
    {
        private string _path;
        public NameValueCollection QueryString;

        public UrlBuilder(Page page)
        {
            _path = page.Request.Path;
            QueryString = HttpUtility.ParseQueryString(page.Request.QueryString.ToString());
        }

        public override string ToString()
        {
            string q = QueryString.ToString();
            return q.Length == 0 ? _path : _path + "?" + q;
        }
    }
}

namespace XFormDesigner.Framework.Web.UI
{
    public class XDateTimePicker : TextBox
    {
    }
}
