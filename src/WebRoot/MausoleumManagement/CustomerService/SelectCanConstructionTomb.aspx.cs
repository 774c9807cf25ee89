/*
 * Serves a grid for choosing tomb purchase contracts. The page registers itself with AjaxPro, and
 * client script calls Query to fetch one page of rows from TombBuy.TombBuySearch as an XML string.
 * Each row carries anchors that call the client functions doSelect, ReadNegotiationDetails and
 * doView with the row's IDs. Status codes are turned into display text on the server. The XML is
 * JavaScript-escaped before it is returned, so the caller must unescape it before parsing.
 */
namespace webroot.MausoleumManagement.CustomerService
{
    using System;
    using System.Data;
    using System.Text;
    using COSystemLib.Base;
    using AjaxPro;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Microsoft.JScript;
    using LmglClass.CustomerService;
    using LmglClass.Sales;
    using LmglClass.House;
    public class SelectCanConstructionTomb : BasePage
    {
        protected HtmlForm form1;
        protected PlaceHolder holderPaidStatus;
        protected PlaceHolder holder;
        private string MenuID = "201520"; //选择等待施工的订单页面代码
        /// <summary>
        /// Filled from the SearchSource query-string value only on the first GET; on postbacks it
        /// stays empty.
        /// </summary>
        protected string SearchSource = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every load, postback or not, so the AjaxPro client proxy for
            // the AjaxMethod members below is emitted each time the page renders.
            Utility.RegisterTypeForAjax(typeof(SelectCanConstructionTomb));

            if (!IsPostBack)
            {
                SearchSource = CNullToStr(Request.QueryString["SearchSource"]);
            }
        }

        #region AjaxPro提供函数
        /// <summary>
        /// 查询等待施工的单据
        /// </summary>
        /// <param name="PageSize">每页显示张数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Condition">条件</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sb = new StringBuilder();
            // A page size of zero or less falls back to 20 rows.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number. It is made 0-based and clamped at 0, and
            // this 0-based value is what is echoed back in CurrentPage.
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            //合同的所有合同
            TombBuy TB = new TombBuy();
            DataTable dt = TB.TombBuySearch(Condition, EnumsUtil.OperateType.Query);

            // A page past the end is pulled back to the start of the last partial page. With 45
            // rows, PageSize 20 and page 5, 4*20=80>45, so bg=45-45%20=40. When the count is an
            // exact multiple, such as 40 rows, bg becomes 40 and the page carries no items.
            int bg = (CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize);
            // endRow is exclusive and capped at the row count, so the last page may be short: bg
            // 40 with 45 rows emits rows 40 to 44.
            int endRow = bg + PageSize > dt.Rows.Count ? dt.Rows.Count : bg + PageSize;

            // 填充信息到XML
            sb.Append("<TABLE>");
            // Count is the total of all matching rows, not just this page, so the client can size
            // its pager.
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = bg; i < endRow; i++)
            {

                sb.Append("<Item>");

                // The row ID goes both into the CID attribute and into a CDATA anchor, so the HTML
                // is kept as text by the XML parser.
                sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                sb.Append("<![CDATA[\n" +
                          "<a href=\"#GridList\" onclick=\"javascript:doSelect('" + dt.Rows[i]["ID"].ToString() + "');\" >选择</a>\n" +
                    "]]>");
                sb.Append("</ID>");

                sb.Append("<BusinessID CLASS=\"ColC\">");
                sb.Append("<![CDATA[\n" +
                    "<a href=\"#GridList\" onclick=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                // Only BusinessID and CustomerName are HTML-encoded; the other columns are
                // appended as stored.
                sb.Append(global::System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["BusinessID"].ToString()));
                sb.Append("</a>\n" +
                    "]]>");
                sb.Append("</BusinessID>");

                sb.Append("<CustomerName CLASS=\"ColC\">");
                sb.Append(global::System.Web.HttpUtility.HtmlEncode(CNullToStr(dt.Rows[i]["CustomerName"])));
                sb.Append("</CustomerName>");

                sb.Append("<BusinessDate CLASS=\"ColC\">");
                // A null or empty date gives an empty cell; otherwise the value is shown as
                // yyyy-MM-dd.
                sb.Append((CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</BusinessDate>");

                sb.Append("<StatusName CLASS=\"ColC\">");
                sb.Append(dt.Rows[i]["StatusName"].ToString());
                sb.Append("</StatusName>");

                sb.Append("<PaidStatusName  CLASS=\"ColC\">");
                sb.Append(dt.Rows[i]["PaidStatusName"].ToString());
                sb.Append("</PaidStatusName>");

                sb.Append("<ContractID CLASS=\"ColC\">");
                sb.Append("<![CDATA[\n" +
                          "<a href=\"#GridList\" onclick=\"javascript:doView('" + dt.Rows[i]["ID"] + "')\"  title=\"查看合同细信息\" class=\"Blue\">");
                sb.Append(dt.Rows[i]["ContractID"].ToString());
                sb.Append("</a>\n" +
                    "]]>");
                sb.Append("</ContractID>");

                sb.Append("<ContractDate CLASS=\"ColC\">");
                sb.Append((CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</ContractDate>");

                sb.Append("<ShouldChargeDate CLASS=\"ColC\">");
                sb.Append((CNullToStr(dt.Rows[i]["ShouldChargeDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["ShouldChargeDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</ShouldChargeDate>");

                sb.Append("<HouseName >");
                sb.Append(dt.Rows[i]["HouseName"].ToString());
                sb.Append("</HouseName>");

                sb.Append("<RoomStatus CLASS=\"ColC\">");
                // The raw RoomStatus code is turned into its display name by
                // HouseInfo.GetStatusName.
                sb.Append(HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                sb.Append("</RoomStatus>");

                sb.Append("<ActualChargeSum CLASS=\"ColR\">");
                sb.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                sb.Append("</ActualChargeSum>");

                sb.Append("<EarnestSum CLASS=\"ColR\">");
                sb.Append(dt.Rows[i]["EarnestSum"].ToString());
                sb.Append("</EarnestSum>");

                // IsSubmitCheck "2" shows as audited and "1" as submitted. Any other value,
                // including null, shows as awaiting submission.
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("已审核");
                    sb.Append("</IsSubmitCheck>");
                }
                else if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("已提交");
                    sb.Append("</IsSubmitCheck>");
                }
                else
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("待提交");
                    sb.Append("</IsSubmitCheck>");
                }
                // Only "1" marks the contract as invalid; every other value, null included, shows
                // as valid.
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    sb.Append("<IsCanceled CLASS=\"ColC\">");
                    sb.Append("无效");
                    sb.Append("</IsCanceled>");
                }
                else
                {
                    sb.Append("<IsCanceled CLASS=\"ColC\">");
                    sb.Append("有效");
                    sb.Append("</IsCanceled>");
                }


                sb.Append("<OpDate CLASS=\"ColC\">");
                // DBNull.ToString() yields an empty string, so a missing OpDate also gives an
                // empty cell.
                sb.Append((dt.Rows[i]["OpDate"].ToString() == "" ? "" : CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</OpDate>");

                sb.Append("<OpUserName CLASS=\"ColC\">");
                sb.Append(dt.Rows[i]["OpUserName"].ToString());
                sb.Append("</OpUserName>");

                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");

            // GlobalObject.escape applies JavaScript escape() encoding to the whole XML, so the
            // Chinese labels travel as %uXXXX sequences.
            return GlobalObject.escape(sb.ToString());
        }
        #endregion
    }
}
