/*
 * Builds the data for four statistics charts on a query page. Each chart is an AjaxPro method that
 * the browser calls with a condition string. Page_Load registers the class for AjaxPro and checks
 * read permission. Each Ajax method checks read permission against MenuID, reads the current user
 * id from session and fetches a DataTable from a new GraphQuery. It then totals columns and
 * renders HTML summary tables. Results are joined with "|" and passed through JavaScript-style
 * escape, so the client must unescape and split in the field order each method writes.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using System.Text;
namespace webroot.MausoleumManagement.ComprehensiveQuery
{
    public class QueryList : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Menu identifier used by the Ajax methods' permission checks. It starts as "203015" and
        /// Page_Load replaces it with the MenuID query-string value when one is supplied.
        /// </summary>
        string MenuID = "203015";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering on page load makes AjaxPro emit the client proxies for the AjaxMethod
            // members below.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(QueryList));
            //判断用户权限
            MenuID = Request.QueryString["MenuID"] == null ? "203015" : Request.QueryString["MenuID"].ToString();
            // Read permission here is checked against the menu id "203015". On failure a message
            // is shown and the handler returns early.
            Authorization authorization = new Authorization("203015");
            if (!authorization.Read)
            {
                PublicFuction.PopMsg("您没有权限浏览此页面！");
                return;
            }
        }

        /// <summary>
        /// 统计图01
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string InitGraph01(string condition)
        {
            // A caller without read permission gets an empty string instead of data, so the client
            // must treat an empty result as no access.
            if (!new AuthorizationNoMsg(MenuID).Read) return string.Empty;
            
            // Session["UserID"] must hold an integer string. If it is missing or non-numeric,
            // ToString or int.Parse throws before any query runs.
            int userId = int.Parse(Session["UserID"].ToString());
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            LmglClass.ComprehensiveQuery.GraphQuery query = new LmglClass.ComprehensiveQuery.GraphQuery();
            
            // Each row needs the five status count columns, actualChargeSum, PaidChargeSum,
            // ParentNameId and AreaName. Every value is parsed with int.Parse or decimal.Parse, so
            // a null or non-numeric cell throws.
            dt = query.GetTombSalesDetail(userId);

            int saledCountSum = 0;      //总已售数量
            int canSalesCountSum = 0;   //总可售数量
            int bookedCountSum = 0;     //总预定数量
            int obligateCountSum = 0;   //总预留数量
            int noSalesCountSum = 0;    //总不可售数量

            // These hold only the current row's amounts: they are overwritten on each iteration,
            // not accumulated. They feed the detail row, the running subtotals and the grand
            // totals.
            decimal actualChargeSum = 0.00m; //已售金额
            decimal PaidChargeSum = 0.00m;   //已收金额

            decimal actualChargeTotal = 0.00m; //总已售金额
            decimal paidChargeTotal = 0.00m;   //总已收金额

            // Running subtotal for the current ParentNameId group. It is reset whenever the group
            // changes.
            decimal actualChargeSumChild = 0.00m; //小计已售金额
            decimal PaidChargeSumChild = 0.00m;   //小计已收金额

            StringBuilder sbStatus = new StringBuilder();
            StringBuilder sbDetail = new StringBuilder();
            // When there are no rows, the loop is skipped, every count stays zero and the status
            // table is still written with zeros.
            if (dt != null && dt.Rows.Count > 0)
            {
                sbDetail.Append("<div class=\"title\" style=\" clear:both;text-align:left; margin-left:300px;\"><b>墓位销售情况</b></div><br/>");
                sbDetail.Append("<table class=\"Table\" id=\"Table21\" cellspacing=\"0\" cellpadding=\"0\" width=\"680\" border=\"0\">");
                sbDetail.Append("<tr class=\"Head\"><td class=\"TdLeft\">序号</td><td style=\"text-align:center;\">墓区</td><td style=\"text-align:center;\">已售金额</td>");
                sbDetail.Append("<td style=\"text-align:center;\">已收金额</td><td style=\"text-align:center;\">欠费金额</td></tr>");

                int tmpParentNameId = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //获取墓态状态统计数
                    saledCountSum += int.Parse(dt.Rows[i]["saledCount"].ToString());
                    canSalesCountSum += int.Parse(dt.Rows[i]["canSalesCount"].ToString());
                    bookedCountSum += int.Parse(dt.Rows[i]["bookedCount"].ToString());
                    obligateCountSum += int.Parse(dt.Rows[i]["obligateCount"].ToString());
                    noSalesCountSum += int.Parse(dt.Rows[i]["noSalesCount"].ToString());

                    //获取金额统计数
                    actualChargeSum = decimal.Parse(dt.Rows[i]["actualChargeSum"].ToString());
                    PaidChargeSum = decimal.Parse(dt.Rows[i]["PaidChargeSum"].ToString());
                    //金额总数
                    actualChargeTotal += actualChargeSum;
                    paidChargeTotal += PaidChargeSum;

                    // Subtotals group only consecutive rows, so rows must arrive ordered by
                    // ParentNameId. For example, ParentNameId 1,1,2 gives detail, detail, a
                    // subtotal of the first two rows, detail, then a final subtotal of the third
                    // row.
                    int needLine = int.Parse(dt.Rows[i]["ParentNameId"].ToString());

                    // The first row only seeds the group tracker, so no subtotal row comes before
                    // it.
                    if (i == 0)
                        tmpParentNameId = needLine;

                    // The finished group's subtotal is written before the current row's amounts
                    // are added. That is why the reset happens here and the current amounts are
                    // added to the fresh subtotal just after.
                    if (i != 0 && needLine != tmpParentNameId)
                    {
                        //添加小计行
                        tmpParentNameId = needLine;
                        sbDetail.AppendFormat("<tr ><td class=\"TdLeft\">{0}</td><td style=\"text-align:left;\">{1}</td><td style=\"text-align:right;\">{2}</td>", i + 1, "小计", actualChargeSumChild);
                        sbDetail.AppendFormat("<td style=\"text-align:right;\">{0}</td><td style=\"text-align:right;\">{1}</td></tr>", PaidChargeSumChild, actualChargeSumChild - PaidChargeSumChild);
                        actualChargeSumChild = 0.00m;
                        PaidChargeSumChild = 0.00m;
                    }
                    actualChargeSumChild += actualChargeSum;
                    PaidChargeSumChild += PaidChargeSum;
                    //添加明细行
                    sbDetail.AppendFormat("<tr ><td class=\"TdLeft\">{0}</td><td style=\"text-align:left;\">{1}</td><td style=\"text-align:right;\">{2}</td>", i + 1, dt.Rows[i]["AreaName"].ToString(), actualChargeSum);
                    sbDetail.AppendFormat("<td style=\"text-align:right;\">{0}</td><td style=\"text-align:right;\">{1}</td></tr>", PaidChargeSum, actualChargeSum - PaidChargeSum);

                    //添加区域合计行
                    if(i == dt.Rows.Count-1)
                    {
                        // On the last row no later group change remains to trigger a subtotal, so
                        // the open group's subtotal is written here. When all rows share one
                        // ParentNameId, this is the only subtotal.
                        sbDetail.AppendFormat("<tr ><td class=\"TdLeft\">{0}</td><td style=\"text-align:left;\">{1}</td><td style=\"text-align:right;\">{2}</td>", i + 1, "小计", actualChargeSumChild);
                        sbDetail.AppendFormat("<td style=\"text-align:right;\">{0}</td><td style=\"text-align:right;\">{1}</td></tr>", PaidChargeSumChild, actualChargeSumChild - PaidChargeSumChild);
                    }
                }
            }

            //状态统计
            sbStatus.Append("<div class=\"title\" style=\"text-align:center;\" width=\"160\"><b>墓位状态情况</b></div><br/>");
            sbStatus.Append("<table class=\"Table\" id=\"Table2\" cellspacing=\"0\" cellpadding=\"0\" width=\"160\" border=\"0\">");
            sbStatus.Append("<tr class=\"Head\"><td class=\"TdLeft\">序号</td><td class=\"TdLeft\">墓位状态</td><td style=\"text-align:center;\">数量</td></tr>");
            // Status rows come in a fixed order: sold, available, booked, reserved and not for
            // sale, followed by their sum.
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">1</td><td class=\"TdLeft\">已售</td><td style=\"text-align:right;\">{0}</td></tr>", saledCountSum);
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">2</td><td class=\"TdLeft\">可售</td><td style=\"text-align:right;\">{0}</td></tr>", canSalesCountSum);
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">3</td><td class=\"TdLeft\">预定</td><td style=\"text-align:right;\">{0}</td></tr>", bookedCountSum);
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">4</td><td class=\"TdLeft\">预留</td><td style=\"text-align:right;\">{0}</td></tr>", obligateCountSum);
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">5</td><td class=\"TdLeft\">不可售</td><td style=\"text-align:right;\">{0}</td></tr>", noSalesCountSum);
            sbStatus.AppendFormat("<tr><td class=\"TdLeft\">6</td><td class=\"TdLeft\">合计</td><td style=\"text-align:right;\">{0}</td></tr>",
                                    saledCountSum + canSalesCountSum + bookedCountSum + obligateCountSum + noSalesCountSum);
            sbStatus.Append("</table>");

            //统计金额总数
            sbDetail.AppendFormat("<tr><td class=\"TdLeft\">{0}</td><td style=\"text-align:left;\">合计</td>", dt.Rows.Count +2);
            sbDetail.AppendFormat("<td style=\"text-align:right;\">{0}</td><td style=\"text-align:right;\">{1}</td><td style=\"text-align:right;\">{2}</td></tr>", actualChargeTotal, paidChargeTotal, actualChargeTotal - paidChargeTotal);
            sbDetail.Append("</table>");

            // Colour settings come from a parameter group selected by its numeric code and are
            // matched by display name in GetColorByName.
            IList<LmglClass.ComprehensiveQuery.SysParamValueEntity> ss = query.GetParamValue(20050510);
            //构造数据
            sb.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}", saledCountSum, canSalesCountSum, bookedCountSum, obligateCountSum, noSalesCountSum, sbStatus.ToString(), sbDetail.ToString(), GetColorByName("已售", ss), GetColorByName("可售", ss), GetColorByName("预定", ss), GetColorByName("预留", ss), GetColorByName("不可售", ss));
            // The result has twelve fields: the five status counts, the status table HTML, the
            // detail table HTML, then five colours in the same status order as the counts.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());

        }

        /// <summary>
        /// Returns the ParamValue of the first entry whose ParamValueName equals name exactly. With
        /// no match, or an empty list, it returns "#ffffff".
        /// </summary>
        private string GetColorByName(string name, IList<LmglClass.ComprehensiveQuery.SysParamValueEntity> ls)
        { 
            string result="#ffffff";
            for (int i = 0; i < ls.Count; i++) {
                if (name == ls[i].ParamValueName)
                {
                    result=ls[i].ParamValue; break;
                }
            }
            return result;
        }

        /// <summary>
        /// 统计图02
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string InitGraph02(string condition)
        {
            // The same permission and session rules apply as in InitGraph01.
            if (!new AuthorizationNoMsg(MenuID).Read) return string.Empty;
            int userId = int.Parse(Session["UserID"].ToString());
            StringBuilder strXML = new StringBuilder();
            StringBuilder sbRank = new StringBuilder();
            DataTable dt = new DataTable();
            LmglClass.ComprehensiveQuery.GraphQuery query = new LmglClass.ComprehensiveQuery.GraphQuery();

            // The condition string is passed through unchanged. Each returned row needs UserName
            // and SalesSum.
            dt = query.GetTombSalesRank(condition, userId);
            // salesSum holds the current row's amount, and tmpsalesSumSum accumulates the total
            // shown in the closing row.
            decimal salesSum = 0.0m;
            decimal tmpsalesSumSum = 0.0m;
            // With no rows both parts stay empty, so the method returns just an escaped "|".
            if (dt != null && dt.Rows.Count > 0)
            {
                sbRank.Append("<div class=\"title\" style=\"text-align:center;\" width=\"160\"><b>墓位销售额排名</b></div><br/>");
                sbRank.Append("<table class=\"Table\" id=\"Table2\" cellspacing=\"0\" cellpadding=\"0\" width=\"160\" border=\"0\">");
                sbRank.Append("<tr class=\"Head\"><td class=\"TdLeft\">序号</td><td class=\"TdLeft\">业务员</td><td style=\"text-align:center;\">金额</td></tr>");
 
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    salesSum = decimal.Parse(dt.Rows[i]["SalesSum"].ToString());
                    tmpsalesSumSum += salesSum;
                    //构造数据
                    strXML.AppendFormat("<set label=\"{0}\" value=\"{1}\" />", dt.Rows[i]["UserName"], dt.Rows[i]["SalesSum"]);
                    // Each row adds one chart set element with label and value attributes. The
                    // chart takes the raw SalesSum cell text, while the rank table uses the parsed
                    // decimal.
                    sbRank.AppendFormat("<tr><td class=\"TdLeft\">{2}</td><td class=\"TdLeft\">{0}</td><td style=\"text-align:right;\">{1}</td></tr>", dt.Rows[i]["UserName"], salesSum, i + 1);
                }
               
                // The total row is numbered as row count plus one.
                sbRank.AppendFormat("<tr><td class=\"TdLeft\">{0}</td><td class=\"TdLeft\">合计</td><td style=\"text-align:right;\">{1}</td></tr>", dt.Rows.Count + 1, tmpsalesSumSum);
                sbRank.Append("</table>");
                

            }
            // The result has two fields: the chart set elements, then the rank table HTML.
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString() + "|" + sbRank.ToString());
        }

        /// <summary>
        /// 统计图03
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string InitGraph03(string condition)
        {
            if (!new AuthorizationNoMsg(MenuID).Read) return string.Empty;
            int userId = int.Parse(Session["UserID"].ToString());
            StringBuilder strXML = new StringBuilder();
            StringBuilder sbSource = new StringBuilder();
            DataTable dt = new DataTable();
            LmglClass.ComprehensiveQuery.GraphQuery query = new LmglClass.ComprehensiveQuery.GraphQuery();


            dt = query.GetTombSource(condition, userId);
            // The code indexes positions 0 to 3 of this name list unconditionally, so the list
            // must contain at least four names or an index exception is thrown.
            IList<string> sources = query.GetParamValueName(20150515);
            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            int count4 = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Only rows whose DataType is "数量" (quantity) are counted. A row's SourceCount
                    // is added to every bucket whose name equals its SourceName. A source name
                    // outside the first four list entries adds nothing.
                    if (dt.Rows[i]["DataType"].ToString() == "数量") //统计数量
                    {
                        if (dt.Rows[i]["SourceName"].ToString() == sources[0])
                            count1 += int.Parse(dt.Rows[i]["SourceCount"].ToString());
                        if (dt.Rows[i]["SourceName"].ToString() == sources[1])
                            count2 += int.Parse(dt.Rows[i]["SourceCount"].ToString());
                        if (dt.Rows[i]["SourceName"].ToString() == sources[2])
                            count3 += int.Parse(dt.Rows[i]["SourceCount"].ToString());
                        if (dt.Rows[i]["SourceName"].ToString() == sources[3])
                            count4 += int.Parse(dt.Rows[i]["SourceCount"].ToString());
                    }
                }
            }

            sbSource.Append("<div class=\"title\" style=\"text-align:center;\" width=\"160\"><b>墓位销售渠道分析</b></div><br/>");
            sbSource.Append("<table class=\"Table\" id=\"Table2\" cellspacing=\"0\" cellpadding=\"0\" width=\"160\" border=\"0\">");
            sbSource.Append("<tr class=\"Head\"><td class=\"TdLeft\">序号</td><td class=\"TdLeft\">渠道来源</td><td style=\"text-align:center;\">数量</td></tr>");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">1</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count1, sources[0]);
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">2</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count2, sources[1]);
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">3</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count3, sources[2]);
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">4</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count4, sources[3]);
            // The total row sums the four channel buckets.
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">5</td><td class=\"TdLeft\">合计</td><td style=\"text-align:right;\">{0}</td></tr>", count1 + count2 + count3 + count4);
            sbSource.Append("</table>");

            //构造数据
            strXML.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}", count1, count2, count3, count4, sbSource.ToString(),sources[0],sources[1],sources[2],sources[3]);

            // The result has nine fields: four counts, the channel table HTML, then the four
            // channel names the client uses as chart labels.
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }

        /// <summary>
        /// 统计图04
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string InitGraph04(string condition)
        {
            if (!new AuthorizationNoMsg(MenuID).Read) return string.Empty;
            int userId = int.Parse(Session["UserID"].ToString());
            StringBuilder strXML = new StringBuilder();
            StringBuilder sbSource = new StringBuilder();
            DataTable dt = new DataTable();
            LmglClass.ComprehensiveQuery.GraphQuery query = new LmglClass.ComprehensiveQuery.GraphQuery();


            // Each row carries counts in columns p1 to p5, one per price band. These are summed
            // across all rows.
            dt = query.GetTombSalesPrice(condition, userId);
            int count1 = 0;
            int count2 = 0;
            int count3 = 0;
            int count4 = 0;
            int count5 = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    count1 += int.Parse(dt.Rows[i]["p1"].ToString());
                    count2 += int.Parse(dt.Rows[i]["p2"].ToString());
                    count3 += int.Parse(dt.Rows[i]["p3"].ToString());
                    count4 += int.Parse(dt.Rows[i]["p4"].ToString());
                    count5 += int.Parse(dt.Rows[i]["p5"].ToString());
                }

            }

            sbSource.Append("<div class=\"title\" style=\"text-align:center;\" width=\"160\"><b>墓位销售价格分析</b></div><br/>");
            sbSource.Append("<table class=\"Table\" id=\"Table2\" cellspacing=\"0\" cellpadding=\"0\" width=\"160\" border=\"0\">");
            sbSource.Append("<tr class=\"Head\"><td class=\"TdLeft\">序号</td><td class=\"TdLeft\">合同价格</td><td style=\"text-align:center;\">数量</td></tr>");
            // The band labels are fixed text running from below 30,000 up to above 50,000,
            // matching p1 through p5 in order.
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">1</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count1, "3万以下");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">2</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count2, "3万至4万");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">3</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count3, "4万至4万5");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">4</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count4, "4万5至5万");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">5</td><td class=\"TdLeft\">{1}</td><td style=\"text-align:right;\">{0}</td></tr>", count5, "5万以上");
            sbSource.AppendFormat("<tr><td class=\"TdLeft\">6</td><td class=\"TdLeft\">合计</td><td style=\"text-align:right;\">{0}</td></tr>", count1 + count2 + count3 + count4 + count5);
            sbSource.Append("</table>");

            //构造数据
            strXML.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|", count1, count2, count3, count4, count5, sbSource.ToString());

            // The result has five band counts and then the table HTML. The trailing "|" leaves an
            // empty seventh field after splitting.
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
    }
}
