/*
 * Backs a charge-standard picker list. On first load it builds a fixed search-and-select toolbar
 * and reads the Action query value for the markup. Client script calls Query with a page size, a
 * 1-based page number and a condition that may end in a |ForTombConstruction marker. Query strips
 * the marker, fetches the matching charge standards and returns one page as an escaped TABLE
 * document. Each row carries a checkbox plus a hidden VList_<ID> input holding that row's fields
 * joined by ∝.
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
    public partial class ChargeStandardList : BasePage
    {
        private String MenuID = "201515";
        public string Toolbar_Top = string.Empty;
        protected String Action =String.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChargeStandardList));
            if (!IsPostBack)
            {

                InitAuthorization();
                // A missing Action parameter becomes an empty string.
                Action = Request.QueryString["Action"] == null ? "" : Request.QueryString["Action"].ToString();
                
            }
        }

        private void InitAuthorization()
        {
            Authorization auth = new Authorization(MenuID);
            // Every user gets the same buttons: [ ["button_search", 1, "查询"],["button_select", 3,
            // "选择"]].
            Toolbar_Top = "[ ";
            this.Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            this.Toolbar_Top += "[\"button_select\", 3, \"选择\"]";

            this.Toolbar_Top += "]";
        }

        #region 数据列表查询
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder str = new StringBuilder();

            // A zero or negative page size falls back to 20.
            PageSize = PageSize > 0 ? PageSize : 20;   //设置默认每页数
            // Converts the 1-based page number to a 0-based index, clamped at 0.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            ChargeStandard ChargeStandardMain = new ChargeStandard();

            string TombConstuction = string.Empty;

            // The marker counts only after position 0, and it is cut off together with everything
            // after it, so "x|ForTombConstruction" searches on "x". A condition consisting of only
            // the marker passes through unchanged.
            if (Condition.IndexOf("|ForTombConstruction") > 0)
            {
                TombConstuction = "ForTombConstruction";
                Condition = Condition.Substring(0, Condition.IndexOf("|ForTombConstruction"));
            }

            DataTable dt = ChargeStandardMain.ChargeStandardSearch(Condition);
            int intBegin, intEnd;
            // A page past the end snaps to the last partial page: 45 rows, size 20 and index 4
            // give intBegin 40 and intEnd 45.
            intBegin = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            intEnd = intBegin + PageSize > dt.Rows.Count ? dt.Rows.Count : intBegin + PageSize;

            str.Append("<TABLE>");
            str.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = intBegin; i < intEnd; i++)
            {
                string ID = PublicFuction.CNullToStr(dt.Rows[i]["ID"].ToString());
                string ChargeID = PublicFuction.CNullToStr(dt.Rows[i]["ChargeID"].ToString());
                string ChargeName = PublicFuction.CNullToStr(dt.Rows[i]["ChargeName"].ToString());
                string ChargeItemName = PublicFuction.CNullToStr(dt.Rows[i]["ChargeItemName"].ToString());
                string Specification = PublicFuction.CNullToStr(dt.Rows[i]["Specification"].ToString());
                string PriceUnitName = PublicFuction.CNullToStr(dt.Rows[i]["PriceUnitName"].ToString());
                string Price = PublicFuction.CNullToStr(dt.Rows[i]["Price"].ToString());

                // Fields are joined in a fixed order (ID, ChargeID, ChargeName, ChargeItemName,
                // Specification, PriceUnitName, Price). A row would give
                // "7∝C01∝Name∝Item∝Spec∝Unit∝100", and client script splits on ∝ by position.
                string pvalue = ID + "∝" + ChargeID + "∝" + ChargeName + "∝" + ChargeItemName + "∝" + Specification + "∝" + PriceUnitName + "∝" + Price;


                // In tomb-construction mode the checkbox calls singleCheck on click; otherwise it
                // has no handler. Both branches emit the same hidden VList_<ID> input.
                if (TombConstuction == "ForTombConstruction")
                {
                    str.Append("<Item>");
                    str.Append("<ID CLASS=\"ColC\" CID=\"" + ID + "\">");
                    str.Append("<![CDATA[\n<input onclick=\"singleCheck(this);\" type=checkbox value='" + ID + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">"
                                + "<input type=hidden value='" + pvalue + "' id=\"VList_" + ID + "\" >    \n]]>");
                    str.Append("</ID>");
                }
                else
                {
                    str.Append("<Item>");
                    str.Append("<ID CLASS=\"ColC\" CID=\"" + ID + "\">");
                    str.Append("<![CDATA[\n<input type=checkbox value='" + ID + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">"
                                + "<input type=hidden value='" + pvalue + "' id=\"VList_" + ID + "\" >    \n]]>");

                    str.Append("</ID>");
                }
                // ChargeItemName is carried only in the hidden value and never as a visible
                // column.
                str.Append("<ChargeID  CLASS=\"ColC\">");
                str.Append(ChargeID);
                str.Append("</ChargeID>");
                str.Append("<ChargeName>");
                str.Append(ChargeName);
                str.Append("</ChargeName>");
                str.Append("<Specification>");
                str.Append(Specification);
                str.Append("</Specification>");
                str.Append("<PriceUnitName  CLASS=\"ColC\">");
                str.Append(PriceUnitName);

                str.Append("</PriceUnitName>");
                str.Append("<Price  CLASS=\"ColR\">");
                str.Append(Price);
                str.Append("</Price>");

                str.Append("</Item>");
            }
            str.Append("</TABLE>");

            // The document is escaped with JScript escape, so the caller must unescape it before
            // parsing.
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }
        #endregion
    }
}
