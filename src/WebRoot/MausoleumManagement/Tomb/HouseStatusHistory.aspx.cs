/*
 * Serves a paged history of room status changes for one house. Page_Load reads HouseID from the
 * query string on the first load, for use by the page markup. The client then calls Grid through
 * AjaxPro with a page size, a 1-based page number and a condition string. Grid reads the whole
 * history, slices one page out of it, and returns an XML-like document passed through the
 * JavaScript escape function. The document's Count, PageSize and CurrentPage header lets the
 * client draw its pager.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using AjaxPro;
using System.Web.Security;
using System.Data.OleDb;

using COSystemLib.Base;

using COSystemLib.Ado;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using LmglClass.Tomb;
using LmglClass.House;

namespace WebRoot.MausoleumManagement.Tomb
{
    public class HouseStatusHistory : BasePage
    {
        protected HtmlForm FlowListFrom;
        protected HtmlInputButton btnSearch;
        protected HtmlInputText beginDate;
        protected HtmlInputText endDate;
        /// <summary>
        /// Starts as "0" and is replaced with the query value only when the request is not a
        /// postback.
        /// </summary>
        protected string HouseID = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(HouseStatusHistory));
            if (!IsPostBack)
            {
                HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sbInfoText = new StringBuilder();
            //页面初始大小 
            PageSize = PageSize > 0 ? PageSize : 20;
            //当前页从0页开始
            CurrentPage--;
            // The incoming page is 1-based; after the decrement it is 0-based and clamped at 0,
            // and this 0-based value is what goes back in CurrentPage.
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable dt = new LmglClass.House.HouseInfo().GetRoomStatusHistory(Condition);
            // When the requested page starts past the end, the start falls back to the last
            // multiple of PageSize: with 45 rows, PageSize 20 and page 6, 100 > 45, so rows 40 to
            // 44 are returned. The end is always capped at the row count.
            int vBeginNo = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int vEndNo = vBeginNo + PageSize > dt.Rows.Count ? dt.Rows.Count : vBeginNo + PageSize;
            sbInfoText.Append("<TABLE>");
            sbInfoText.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sbInfoText.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sbInfoText.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = vBeginNo; i < vEndNo; i++)
            {
                sbInfoText.Append("<Item>");
                sbInfoText.Append("<ID CLASS=\"Col0\" >");
                // ID is the 1-based position in the full result, not within the page, so page 2
                // with size 20 starts at 21.
                sbInfoText.Append("<![CDATA[\n" + (i + 1).ToString());
                sbInfoText.Append("\n]]></ID>");

                sbInfoText.Append("<HouseName><![CDATA[\n");
                sbInfoText.Append(dt.Rows[i]["HouseName"].ToString());
                sbInfoText.Append("\n]]></HouseName>");

                sbInfoText.Append("<SubjectCode><![CDATA[\n");
                sbInfoText.Append(dt.Rows[i]["SubjectCode"].ToString());
                sbInfoText.Append("\n]]></SubjectCode>");

                sbInfoText.Append("<SubjectDate><![CDATA[\n");
                // Convert.ToDateTime throws on a DBNull value, so both date columns must be
                // filled.
                sbInfoText.Append(Convert.ToDateTime(dt.Rows[i]["SubjectDate"]).ToString("yyyy-MM-dd HH:mm:ss"));
                sbInfoText.Append("\n]]></SubjectDate>");

                sbInfoText.Append("<OrgRoomStatus><![CDATA[\n");
                // Status codes are shown as names through HouseInfo.GetStatusName.
                sbInfoText.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["OrgRoomStatus"].ToString()));
                sbInfoText.Append("\n]]></OrgRoomStatus>");

                sbInfoText.Append("<NowRoomStatus><![CDATA[\n");
                sbInfoText.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["NowRoomStatus"].ToString()));
                sbInfoText.Append("\n]]></NowRoomStatus>");

                sbInfoText.Append("<Remark><![CDATA[\n");
                sbInfoText.Append(PublicFuction.CNullToStr(dt.Rows[i]["Remark"]));
                sbInfoText.Append("\n]]></Remark>");

                sbInfoText.Append("<UserName><![CDATA[\n");
                sbInfoText.Append(dt.Rows[i]["UserName"].ToString());
                sbInfoText.Append("\n]]></UserName>");

                sbInfoText.Append("<OpDate><![CDATA[\n");
                sbInfoText.Append(Convert.ToDateTime(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd HH:mm:ss"));
                sbInfoText.Append("\n]]></OpDate>");

                sbInfoText.Append("</Item>");
            }
            sbInfoText.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(sbInfoText.ToString());
        }
    }
}
