/*
 * Search page for tomb positions. It returns lookup lists for the search form, pages through
 * RoomInfo.SearchRoom results as an escaped XML-like string for the client grid, and can stream
 * the same search as an Excel file. Page_Load registers the AjaxPro methods. On a first load,
 * InitAuthorization sets the toolbar and the sale-only flag, and then any export requested with
 * toexcel=1 is written to the response. Query and the export both call SearchRoom with a condition
 * string; they differ in the boolean flag, and the export URL-decodes the condition first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxGridView;
using AjaxPro;
using Microsoft.JScript;
using System.Text;
using COSystemLib.Base;
using COSystemLib.Ado;
using LmglClass.Tomb;
using DevExpress.Web.ASPxGridView.Export;
using DevExpress.XtraPrinting;
using LmglClass.House;

namespace webroot.MausoleumManagement.Tomb
{
    public class TombSearch : WebRoot.BasePage
    {
        protected HtmlForm paramForm;

        /// <summary>
        /// Key that Authorization uses to look up the current user's rights for this page.
        /// </summary>
        private string MenuID = "201509";
        protected string Toolbar_Top = string.Empty;
        protected string IsCanSaleOnly = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(TombSearch));
            string toexcel = PublicFuction.CNullToStr(Request.QueryString["toexcel"]);
            if (!IsPostBack)
            {
                InitAuthorization();

                // Export happens only on a non-postback request with toexcel=1, after the
                // authorization fields are set.
                if (toexcel == "1")
                {
                    ToExcel(PublicFuction.CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }
        private void InitAuthorization()
        {
            Authorization authorization = new Authorization(MenuID);

            //墓位查询是否只查可售墓位
            IsCanSaleOnly = authorization.Modify ? "0" : "1";

            // Toolbar_Top is a JavaScript array literal of [id, number, caption] entries for the
            // page markup. The last entry has no trailing comma.
            Toolbar_Top = "[ ";
            Toolbar_Top += "[\"btnSearch\", 1, \"查询\"],";
            Toolbar_Top += "[\"btnReset\", 2, \"重置\"],";
            Toolbar_Top += "[\"btnExcel\", 3, \"导出Excel\"]";
            Toolbar_Top += "]";


        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string GetSearchCondition()
        {
            SystemParamValue spv = new SystemParamValue();
            string result = string.Empty;

            // Three parameter lists are loaded by their numeric keys and turned into JSON with
            // Data2Json.
            DataTable dtPrecinct = spv.queryParam(20050510);
            DataTable dtPriceSection = spv.queryParam(20400505);
            DataTable dtRange = spv.queryParam(20051005);

            // The three JSON blocks are joined with "|" in a fixed order: precinct, price section,
            // then range. The client has to split them in that same order.
            result += PublicFunction.Data2Json(dtPrecinct) + "|";
            result += PublicFunction.Data2Json(dtPriceSection) + "|";
            result += PublicFunction.Data2Json(dtRange);

            return result;
        }
        #region
        private void ToExcel(string condition)
        {
            RoomInfo roomInfo = new RoomInfo();

            // The condition from the query string is passed through UrlDecode before the search,
            // and the flag is true here, whereas Query passes false.
            DataTable dt = roomInfo.SearchRoom(System.Web.HttpUtility.UrlDecode(condition), true);

            // The export and sheet name join a fixed title with today's short date, formatted in
            // the server's culture.
            string exportExcel = "墓位查询明细表" + System.DateTime.Now.ToShortDateString();

            #region

            // The grid is bound and added to paramForm so the exporter can find it by ID. The
            // exporter is also added to the form before GridViewID is set, and WriteXlsToResponse
            // then writes the workbook into the response.
            ASPxGridView gridView = new ASPxGridView();
            gridView.ID = exportExcel;
            gridView.DataSource = dt;
            gridView.DataBind();
            paramForm.Controls.Add(gridView);

            ASPxGridViewExporter exporter = new ASPxGridViewExporter();
            paramForm.Controls.Add(exporter);
            exporter.GridViewID = exportExcel;

            XlsExportOptions opt = new XlsExportOptions();
            opt.SheetName = exportExcel;

            exporter.WriteXlsToResponse(exportExcel, opt);
            #endregion
        }
        #endregion

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string condition)
        {
            StringBuilder _Result = new StringBuilder();

            //计算分页开始索引
            PageSize = PageSize > 0 ? PageSize : 20;
            // CurrentPage becomes a 0-based index clamped at 0, and PageSize defaults to 20 when
            // it is not positive.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            RoomInfo roomInfo = new RoomInfo();

            DataTable dt = roomInfo.SearchRoom(condition, false);

            // A page past the end falls back to the last partial page. For example, 45 rows at
            // size 20 on 0-based page 4 gives 80 > 45, so start = 40.
            int start = ((CurrentPage) * PageSize) > dt.Rows.Count
                ? (dt.Rows.Count - dt.Rows.Count % PageSize) : ((CurrentPage) * PageSize);

            int end = ((start + PageSize) > dt.Rows.Count) ? dt.Rows.Count : (start + PageSize);

            _Result.Append("<TABLE>");
            _Result.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            _Result.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            _Result.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // No empty-result item is written here; with no rows, only the Count, PageSize and
            // CurrentPage elements are returned.
            for (int i = start; i < end; i++)
            {
                #region
                _Result.Append("<Item CLASS=\"colorHurry\">");
                // The row ID appears both as a CID attribute and as the value of a checkbox named
                // CID, so the client can collect checked rows.
                _Result.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                _Result.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                _Result.Append("</ID>");
                _Result.Append("<No CLASS=\"ColC\">");
                _Result.Append(i + 1);
                _Result.Append("</No>");
                _Result.Append("<HouseName CLASS=\"ColC\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["HouseName"]));
                _Result.Append("</HouseName>");
                _Result.Append("<RoomDesign CLASS=\"ColC\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["RoomDesign"]));
                _Result.Append("</RoomDesign>");
                _Result.Append("<RoomPattern CLASS=\"ColC\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["RoomPatternName"]));
                _Result.Append("</RoomPattern>");
                _Result.Append("<GraveNum CLASS=\"ColC\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["GraveNumName"]));
                _Result.Append("</GraveNum>");
                string roomStatus = HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString());
                // A status of 已售 (sold) is shown as 预定 (reserved) unless IsPaid is "2".
                if (dt.Rows[i]["IsPaid"].ToString() != "2" && roomStatus =="已售")
                {
                    roomStatus = "预定";
                }
                _Result.Append("<RoomStatus CLASS=\"ColC\">");
                _Result.Append(roomStatus);
                _Result.Append("</RoomStatus>");
                // Price, actual charge and discount rate all use the TombPrice element name, so
                // the client tells them apart only by their position.
                _Result.Append("<TombPrice CLASS=\"ColR\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["Prices"]));
                _Result.Append("</TombPrice>");
                _Result.Append("<TombPrice CLASS=\"ColR\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["ActualChargeSum"]));
                _Result.Append("</TombPrice>");
                _Result.Append("<TombPrice CLASS=\"ColR\">");
                _Result.Append(PublicFuction.CNullToStr(dt.Rows[i]["DiscountRate"]));
                _Result.Append("</TombPrice>");
                _Result.Append("</Item>");
                #endregion
            }
            _Result.Append("</TABLE>");

            return GlobalObject.escape(_Result.ToString());
        }

    }
}
