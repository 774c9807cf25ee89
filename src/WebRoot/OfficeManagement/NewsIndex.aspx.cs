/*
 * Builds the news index HTML into the public field outHtml on first load. Kinds from queryKind are
 * grouped by the first four characters of KindID. The first kind of each run becomes a header with
 * a "more" link, and the following kinds in the run become sub-links. Each group then lists every
 * item from queryIndex whose KindID shares that prefix.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using HumanResourceLib.Recruitting;
using System.Text;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement
{
    public class NewsIndex : BasePage
	{
        protected System.Web.UI.WebControls.PlaceHolder ph;
        /// <summary>
        /// This stays empty on postbacks, because drawTable only runs on first load and each
        /// request uses a new page instance.
        /// </summary>
        public string outHtml = string.Empty;
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				drawTable();
			}
		}
        private void drawTable()
        {
            StringBuilder sb = new StringBuilder();
            Resource res = new Resource();
            DataTable dt1 = res.queryKind();
            DataTable dt = res.queryIndex();
            // The inner while loop also advances count, so kinds sharing a prefix must be adjacent
            // in the result. For example, kinds 0001, 00010001, 00010002 and 0002 give a header
            // 0001 with two sub-links, then a header 0002. Every KindID needs at least four
            // characters, or Substring throws.
            for (int count = 0; count < dt1.Rows.Count; count++)
            {
                sb.Append("<div class=List><div class=T><span class=N>" + HttpUtility.HtmlEncode(dt1.Rows[count]["KindName"].ToString()) + "</span><span class=M><a href=\"Main/MoreNews.aspx?KindID=" + dt1.Rows[count]["KindID"].ToString() + "\"><img src=\"" + IPATH + "/images/icon/more.gif\" border=0></a></span></div>");
                while (count + 1 < dt1.Rows.Count && dt1.Rows[count + 1]["KindID"].ToString().Substring(0, 4).Equals(dt1.Rows[count]["KindID"].ToString().Substring(0, 4)))
                {
                    count++;
                    sb.Append("<span class=LH><a href=\"Main/MoreNews.aspx?KindID=" + dt1.Rows[count]["KindID"].ToString() + "\" >" + HttpUtility.HtmlEncode(dt1.Rows[count]["KindName"].ToString()) + "</a></span>");
                }
                sb.Append("<TABLE cellSpacing=\"1\" cellPadding=\"1\" width=\"100%\" border=\"0\" class=Grid>");
                // This is read after the inner loop, so it is the run's last kind; it has the same
                // four-character prefix as the header.
                string v = dt1.Rows[count]["KindID"].ToString();
                // Every item is checked again for each group, so the work grows with kinds times
                // items.
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    if (dt.Rows[j]["KindID"].ToString().Substring(0, 4).Equals(v.Substring(0, 4)))
                    {
                        sb.Append("<TR>");
                        // Pinned items (TopPoint above zero) get the pin icon. Other items get an
                        // empty cell so the title and date columns stay aligned.
                        if (PublicFuction.CNullToInt(dt.Rows[j]["TopPoint"]) > 0)
                        {
                            sb.Append("<td class=\"TOP\"><img alt=\"置顶\" src=\"" + IPATH + "/images/icon/top.gif\" /></td>");
                        }
                        else
                        {
                            sb.Append("<td class=\"TOP\"></td>");
                        }
                        // TypeId "2" links to the meeting view and "3" to the document view, both
                        // keyed by FromBy. Any other type links to the news view by ID. Every row
                        // shows its date as yyyy-MM-dd.
                        if (dt.Rows[j]["TypeId"].ToString().Equals("2"))
                        {
                            sb.Append("<TD class=L ><A class='Class' href='Main/MeetingNews.aspx?meetingid=" + dt.Rows[j]["FromBy"].ToString() + "' Target='_blank'>" + HttpUtility.HtmlEncode(dt.Rows[j]["Title"].ToString()) + "</A></TD>");
                            sb.Append("<TD class=D>" + PublicFuction.CNullToDate(dt.Rows[j]["PublicDate"]).ToString("yyyy-MM-dd") + "</TD>");
                        }
                        else if (dt.Rows[j]["TypeId"].ToString().Equals("3"))
                        {
                            sb.Append("<TD class=L><A class='Class' href='Main/DocumentNews.aspx?meetingid=" + dt.Rows[j]["FromBy"].ToString() + "' Target='_blank'>" + HttpUtility.HtmlEncode(dt.Rows[j]["Title"].ToString()) + "</A></TD>");
                            sb.Append("<TD class=D>" + PublicFuction.CNullToDate(dt.Rows[j]["PublicDate"]).ToString("yyyy-MM-dd") + "</TD>");
                        }
                        else
                        {
                            sb.Append("<TD class=L><A class='Class' href='Main/ViewNews.aspx?id=" + dt.Rows[j]["ID"].ToString() + "' Target='_blank'>" + HttpUtility.HtmlEncode(dt.Rows[j]["Title"].ToString()) + "</A></TD>");
                            sb.Append("<TD class=D>" + PublicFuction.CNullToDate(dt.Rows[j]["PublicDate"]).ToString("yyyy-MM-dd") + "</TD>");
                        }
                        sb.Append("</TR>");
                    }
                }
                sb.Append("</TABLE></div>");
            }
            outHtml = sb.ToString();
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
	}
}
