/*
 * Produces the paged rows of a log of house area changes for a client-side grid. Page_Load only
 * registers the class with AjaxPro. The browser then calls Grid with a page size, a page number
 * and a condition string. Grid splits the condition into a limit and a filter, queries
 * CRM_RoomInfoChangeDetail, and returns escaped row markup built around the Grid helper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WyglClass;
using COSystemLib;
using System.Text;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
    public class HouseAreaChageDetail : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
        protected System.Web.UI.HtmlControls.HtmlInputText txtOperatorBeginDate;
        protected System.Web.UI.HtmlControls.HtmlInputText txtOperatorEndDate;

        /// <summary>
        /// Query object used by every Grid call made on this page instance.
        /// </summary>
        private WyglClass.House.CRM_RoomInfoChangeDetail bllHouseAreaChange = new WyglClass.House.CRM_RoomInfoChangeDetail();
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(HouseAreaChageDetail));
        }

        /// <summary>
        /// The session is available read-only during this call.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sbHtml = new StringBuilder();
            string Upperlimit = "0";

            // Condition is expected as "limit#filter". For "100#abc", Upperlimit becomes "100" and
            // the filter "abc"; without a '#', the whole string serves as both.
            if (!string.IsNullOrEmpty(Condition))
            {
                Upperlimit = Condition.Split('#')[0];
            }
            else
            {
                Upperlimit = "0";
            }

            // With more than one '#', the split gives more than two parts and the full string is
            // kept as the filter.
            if (Condition.Split('#').Length == 2)
            {
                Condition = Condition.Split('#')[1];
            }
            Condition = PublicFrame.FormatCondition(Condition);
            DataTable dt = bllHouseAreaChange.Query(Condition, Upperlimit);
            int iTotalCount = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                // The total is the number of rows returned, so the whole result is loaded and then
                // paged in memory.
                iTotalCount = dt.Rows.Count;
            }


            COSystemLib.Grid g = new COSystemLib.Grid(PageSize, CurrentPage, iTotalCount);

            sbHtml.Append(g.GridHead);
            //创建表格


            for (int i = g.BeginRow; i < g.EndRow; i++)
            {
                sbHtml.Append("<Item>");
                // CID carries the record ID. The visible cell shows i + 1, which is the row's
                // 1-based position in the full result, not within the page.
                sbHtml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\"><![CDATA[\n");
                sbHtml.AppendLine((i + 1).ToString());
                sbHtml.Append("\n]]></ID>");

                // Each value sits in a CDATA section, so characters such as & or < need no
                // escaping.
                sbHtml.Append("<HouseName WIDTH=\"280px\" CLASS=\"WordWarp\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["HouseName"].ToString());
                sbHtml.Append("\n]]></HouseName>");

                sbHtml.Append("<PrevChargeArea WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["PrevChargeArea"].ToString());
                sbHtml.Append("\n]]></PrevChargeArea>");

                sbHtml.Append("<chargeArea WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["chargeArea"].ToString());
                sbHtml.Append("\n]]></chargeArea>");

                sbHtml.Append("<PrevFloorSpace WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["PrevFloorSpace"].ToString());
                sbHtml.Append("\n]]></PrevFloorSpace>");

                sbHtml.Append("<FloorSpace WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["FloorSpace"].ToString());
                sbHtml.Append("\n]]></FloorSpace>");

                sbHtml.Append("<PrevChargeAreaSecond WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["PrevChargeAreaSecond"].ToString());
                sbHtml.Append("\n]]></PrevChargeAreaSecond>");

                sbHtml.Append("<ChargeAreaSecond WIDTH=\"80px\" CLASS=\"ColR\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["ChargeAreaSecond"].ToString());
                sbHtml.Append("\n]]></ChargeAreaSecond>");

                sbHtml.Append("<UserName WIDTH=\"80px\" CLASS=\"WordWarp\"><![CDATA[\n");
                sbHtml.Append(dt.Rows[i]["UserName"].ToString());
                sbHtml.Append("\n]]></UserName>");

                sbHtml.Append("<OperatorDate ><![CDATA[\n");
                // The date is appended as an object, so its text uses the default formatting of
                // its type.
                sbHtml.Append(dt.Rows[i]["OperatorDate"]);
                sbHtml.Append("\n]]></OperatorDate>");

                sbHtml.Append("</Item>");

            }

            sbHtml.Append("</TABLE>");
            // The markup is percent-encoded with JScript escape, so the receiving script has to
            // unescape it.
            return Microsoft.JScript.GlobalObject.escape(sbHtml.ToString());
        }

        public HouseAreaChageDetail()
        {
        }
    }
}
