/*
 * Backs the tomb-change list page. On first load it reads paidstatus from the query string and
 * builds the toolbar from the user's rights for this menu. Client script then calls Query through
 * AjaxPro with a page size, a 1-based page number and a condition string. Query fetches every
 * matching row from ChangeTomb and cuts out one page. It returns that page as an escaped TABLE
 * document whose cells carry CLASS hints, and some cells hold HTML in CDATA for checkboxes and
 * links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Microsoft.JScript;
using WebRoot;
using LmglClass;
using LmglClass.Sales;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.MausoleumManagement.Sales
{
    public partial class ChangeTombList : BasePage
    {
        protected String paidstatus = string.Empty;
        protected String UserID = string.Empty;
        /// <summary>
        /// Passed to Authorization, whose Read and Add flags decide which toolbar buttons appear.
        /// </summary>
        private String MenuID = "201535";
        /// <summary>
        /// JavaScript array text read by the markup; each entry is [id, number, label].
        /// </summary>
        public string Toolbar_Top = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChangeTombList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
            // Requires UserID in session; a missing value throws on null.
            this.UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            if (!IsPostBack)
            {

                paidstatus = PublicFuction.CNullToStr(Request.QueryString["paidstatus"]);
                InitAuthorization();
                
            }
        }

        private void InitAuthorization()
        {
            Authorization auth = new Authorization(MenuID);
            // Search needs Read, reset is always present and add needs Add. The comma placement
            // keeps the array valid in every case. With both rights the result is [
            // ["button_search", 1, "查询"],["button_clear", 2, "重置"],["button_add", 3, "新增"]].
            Toolbar_Top = "[ ";
            if (auth.Read)
                this.Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            this.Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (auth.Add)
                this.Toolbar_Top += ",[\"button_add\", 3, \"新增\"]";

            this.Toolbar_Top += "]";
        }

        #region 数据列表查询
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder str = new StringBuilder();

            // A zero or negative page size falls back to 20.
            PageSize = PageSize > 0 ? PageSize : 20;   //设置默认每页数
            // Converts the 1-based page number to a 0-based index, clamping page 0 or below to the
            // first page.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            ChangeTomb order = new ChangeTomb();
            DataTable dt = order.ChangeTombSearch(Condition);
            int intBegin, intEnd;
            // A page past the end snaps to the start of the last partial page. With 45 rows, size
            // 20 and index 4, 80 > 45, so intBegin = 45 - 45 % 20 = 40. With exactly 40 rows,
            // intBegin becomes 40 and the page is empty.
            intBegin = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            // Clamps the end to the row count, so the 45-row example returns rows 40 to 44.
            intEnd = intBegin + PageSize > dt.Rows.Count ? dt.Rows.Count : intBegin + PageSize;

            str.Append("<TABLE>");
            str.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // Echoes the requested 0-based index, not the page that intBegin may have snapped to.
            str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = intBegin; i < intEnd; i++)
            {
                str.Append("<Item>");
                // The CID attribute and the checkbox value both carry the record ID, linking the
                // checkbox to its row.
                str.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                str.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                str.Append("</ID>");

                str.Append("<BusinessDate CLASS=\"ColC\">");
                // An empty date renders as empty text; any other value renders as yyyy-MM-dd.
                str.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                str.Append("</BusinessDate>");

                str.Append("<DraftPerson CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(dt.Rows[i]["DraftPerson"]));
                str.Append("</DraftPerson>");

                str.Append("<ContractID CLASS=\"ColC\"><![CDATA[\n");
                // The link text shows ContractID, while the doTombBuyView call receives TombBuyID.
                str.Append("<a href=\"javascript:doTombBuyView('" + dt.Rows[i]["TombBuyID"].ToString() + "');\" >" + PublicFuction.CNullToStr(dt.Rows[i]["ContractID"]) + "</a>");
                str.Append("\n]]></ContractID>");

                str.Append("<CustomerName CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"]));
                str.Append("</CustomerName>");

                str.Append("<ContractDate CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                str.Append("</ContractDate>");

                str.Append("<OldHouseName >");
                str.Append(dt.Rows[i]["OldHouseName"].ToString());
                str.Append("</OldHouseName>");

               str.Append("<NewHouseName >");
               str.Append(dt.Rows[i]["NewHouseName"].ToString());
               str.Append("</NewHouseName>");

                str.Append("<OldActualChargeSum CLASS=\"ColR\">");
                 str.Append(dt.Rows[i]["OldActualChargeSum"].ToString());
               str.Append("</OldActualChargeSum>");

               str.Append("<NewActualChargeSum CLASS=\"ColR\">");
               str.Append(dt.Rows[i]["NewActualChargeSum"].ToString());
               str.Append("</NewActualChargeSum>");

                // Value 2 shows approved (已审批) and 1 shows rejected (已拒绝). Any other value,
                // including an empty or null column, shows in approval (审批中).
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    str.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    str.Append("已审批");
                    str.Append("</IsSubmitCheck>");
                }
                else if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    str.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    str.Append("已拒绝");
                    str.Append("</IsSubmitCheck>");
                }
                else
                {
                    str.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    str.Append("审批中");
                    str.Append("</IsSubmitCheck>");
                }

                // Only value 1 shows invalid (无效); anything else, including null, shows valid
                // (有效).
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    str.Append("<IsCanceled CLASS=\"ColC\">");
                    str.Append("无效");
                    str.Append("</IsCanceled>");
                }
                else
                {
                    str.Append("<IsCanceled CLASS=\"ColC\">");
                    str.Append("有效");
                    str.Append("</IsCanceled>");
                }

                str.Append("<OpDate CLASS=\"ColC\">");
                str.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                str.Append("</OpDate>");

                str.Append("<OpUserName CLASS=\"ColC\">");
                str.Append(dt.Rows[i]["OpUserName"].ToString());
                str.Append("</OpUserName>");
                str.Append("<Action ><![CDATA[\n");
                // The view link opens by TaskID, not by the row ID.
                str.Append("<a href=\"javascript:doView('"+dt.Rows[i]["TaskID"].ToString()+"');\" >查看</a>");
                str.Append("\n]]></Action>");

                str.Append("</Item>");
            }
            str.Append("</TABLE>");

            // The whole document is percent-encoded with JScript escape, so the Chinese labels
            // become %u sequences and the caller has to unescape the text before parsing it.
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }
        #endregion


    }
}
