/*
 * Serves a finance list page with three grids over sale records: Query lists entries from
 * TombBuySearch, Query2 lists paid entries from SalesPaidSearch and Query3 lists refunded entries
 * from QuitPaidSearch. Each query method loads the full result table, pages it in memory and
 * returns an escaped XML-like string. Its rows carry HTML action links, shown or hidden by the
 * Authorization for MenuID and by the row's closing flags. Those links lead to doCancel and
 * doCancel3, which check the Modify right again before reversing a payment or a refund. On a first
 * request with toexcel=1, Page_Load instead streams one of the three lists as an Excel file
 * through a DevExpress grid exporter.
 */
using System;
using System.Linq;
using System.Text;
using AjaxPro;
using LmglClass;
using System.Web;
using COSystemLib.Base;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI.HtmlControls;
using WebRoot.BPMSite.WorkFlow;


namespace WebRoot.MausoleumManagement.Finance
{
    /// <summary>
    /// Page class for the list; its AjaxMethod members are the entry points that browser script
    /// calls once Page_Load has registered the type.
    /// </summary>
    public class SalesList : BasePage
    {
        #region 初始值定义
        /// <summary>
        /// 界面权限控件传入参数
        /// </summary>
        private string MenuID = "202010";//墓位销售新键值
        /// <summary>
        /// Toolbar button list built by InitAuthorization as an array-literal string; it is filled
        /// only on the first, non-postback request and stays empty on postbacks.
        /// </summary>
        public string Toolbar_Top = string.Empty;
        /// <summary>
        /// Set from Session["UserID"] on every request, postbacks included, because Page_Load
        /// assigns it before the IsPostBack test.
        /// </summary>
        protected string UserID = string.Empty;//当前用户
        #endregion

        /// <summary>
        /// Container for the grid and exporter that ToExcel creates at run time; both must sit in
        /// this control tree for the exporter's GridViewID to resolve to the grid.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            ///外部系统注册
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SalesList));
            // Registers three other page types as well, so script on this page can call their
            // AjaxMethods too.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.MausoleumManagement.Sales.TombBuyList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.MausoleumManagement.Sales.ContractCheckList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));

            UserID = HttpContext.Current.Session["UserID"].ToString();
            // toexcel selects the export path and detailType selects which of the three lists is
            // exported.
            string ToExcelFlag = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["toexcel"]);
            string DetailType = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["detailType"]);

            // Toolbar setup and export happen only on the first request; postbacks do neither.
            if (!IsPostBack)
            {
                InitAuthorization();
                if (ToExcelFlag == "1")
                {
                    // The Condition query value is passed as received, and ToExcel URL-decodes it
                    // before searching.
                    ToExcel(COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["Condition"]),DetailType);  
                }
            }
        }

        /// <summary>
        /// 初始化权限
        /// </summary>
        private void InitAuthorization()
        {
            // The rights for MenuID decide which toolbar buttons exist; the same MenuID also
            // governs the row links and the cancel methods.
            COSystemLib.Base.Authorization AC = new COSystemLib.Base.Authorization(MenuID);
            // Builds a list of [id, number, caption] triples. With Read the result is "[
            // [search],[clear],[export]]" and without Read it is "[ [clear]]"; the commas are
            // placed so that both forms stay valid lists.
            Toolbar_Top = "[ ";
            if (AC.Read)
            {
                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            }
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (AC.Read)
            {
                Toolbar_Top +=",[\"btnToExcel\", 4, \"导出Excel\"]";
            }
            Toolbar_Top += "]";
        }

        /// <summary>
        /// Produces the Excel download for one list. detailType "0" exports TombBuySearch results,
        /// "1" SalesPaidSearch results and "2" QuitPaidSearch results, each with search mode 1
        /// where the grids use 0. Any other value leaves an empty DataTable and a file name made of
        /// the date alone.
        /// </summary>
        private void ToExcel(string condition,string detailType) 
        {
            LmglClass.Sales.TombBuy myTombBuy=new LmglClass.Sales.TombBuy();
            DataTable dt_Data = new DataTable();
            string file_name = string.Empty;
            if (detailType == "0")
            {
                file_name = "费用结算待收款明细表";
                // Condition arrives URL-encoded in the query string, so it is decoded here; the
                // grid query methods pass their Condition to the search unchanged.
                dt_Data = myTombBuy.TombBuySearch(HttpUtility.UrlDecode( condition), 1);
                // Status codes are replaced with display names before binding, so the sheet shows
                // names rather than raw codes.
                dt_Data = this.UpdateDataTable(dt_Data);
            }
            if (detailType == "1")
            {
                file_name = "费用结算已收款明细表";
                LmglClass.Finance.Payment myPay = new LmglClass.Finance.Payment();
                dt_Data = myPay.SalesPaidSearch(HttpUtility.UrlDecode( condition), 1);
                dt_Data = this.UpdateDataTable(dt_Data);
            }
            if (detailType == "2")
            {
                file_name = "费用结算已退款明细表";
                LmglClass.Finance.Payment myPay = new LmglClass.Finance.Payment();
                dt_Data = myPay.QuitPaidSearch(HttpUtility.UrlDecode(condition), 1);
                dt_Data = this.UpdateDataTable(dt_Data);
            }
            // ToShortDateString follows the server's current culture. The same string serves as
            // the grid ID, the download name and the sheet name.
            string FileName = file_name + DateTime.Now.ToShortDateString();

            DevExpress.Web.ASPxGridView.ASPxGridView theGridView = new DevExpress.Web.ASPxGridView.ASPxGridView();
            // This ID must equal gridExport.GridViewID below, since that ID is how the exporter
            // locates the data it writes.
            theGridView.ID = FileName;
            theGridView.DataSource = dt_Data;
            theGridView.DataBind();
            // Adding the grid to paramForm puts it in the page's control tree, where the exporter
            // can find it.
            this.paramForm.Controls.Add(theGridView);
            DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter gridExport = new DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter();
            this.paramForm.Controls.Add(gridExport);
            gridExport.GridViewID = FileName;

            DevExpress.XtraPrinting.XlsExportOptions options = new DevExpress.XtraPrinting.XlsExportOptions();
            options.SheetName = FileName;
            // Writes the workbook into the HTTP response as the download, named by FileName.
            gridExport.WriteXlsToResponse(FileName,options);            
        }

        /// <summary>
        /// Rewrites the 墓位状态 column of every row in place, from status code to the name
        /// GetStatusName returns, and returns the same table instance. A table without that column
        /// makes the DataRow indexer throw; an empty table is returned unchanged.
        /// </summary>
        private DataTable UpdateDataTable(DataTable argDataTable)
        {
            string tempRoomStatus = string.Empty;
            foreach (DataRow dr in argDataTable.Rows)
            {
                tempRoomStatus = string.Empty;

                tempRoomStatus = LmglClass.House.HouseInfo.GetStatusName(dr["墓位状态"].ToString());

                dr["墓位状态"] = tempRoomStatus;
            }
            return argDataTable;
        }

        /// <summary>
        /// 查询动作
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder str = new StringBuilder();
            // PageSize below 1 falls back to 20. CurrentPage arrives 1-based and becomes 0-based,
            // floored at 0, so 0 and 1 both mean the first page.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy myTombBuy = new LmglClass.Sales.TombBuy();
            // The whole result set is loaded and paged in memory.
            DataTable DT = myTombBuy.TombBuySearch(Condition, 0);
            // The start row is CurrentPage*PageSize, but past the row count it snaps to the start
            // of the last partial page. Example: 45 rows, PageSize 20, requested page 5 becomes
            // index 4, 80 > 45, so the start is 45 - 45 % 20 = 40 and rows 40 to 44 are returned.
            int intBegin = CurrentPage * PageSize > DT.Rows.Count ? DT.Rows.Count - DT.Rows.Count % PageSize : CurrentPage * PageSize;
            // The end index is exclusive and capped at the row count: 40 + 20 = 60 > 45 gives 45.
            int intEnd = intBegin + PageSize > DT.Rows.Count ? DT.Rows.Count : intBegin + PageSize;
            str.Append("<TABLE>");
            // The header carries the total row count, the effective page size and the 0-based page
            // index as requested, even when intBegin was snapped back.
            str.Append("<Count>" + DT.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
         
            for (int i = intBegin; i < intEnd; i++)
            {
                str.Append("<Item>");
                // Each Item holds one element per column; CLASS selects the column style, and
                // CDATA sections carry raw HTML, such as this checkbox whose value is the row ID.
                str.Append("<ID CLASS=\"Col0\" CID=\"" + DT.Rows[i]["ID"].ToString() + "\">");
                str.Append("<![CDATA[\n<input type=checkbox value='" + DT.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                str.Append("</ID>");
                str.Append("<ContractID CLASS=\"ColC\">");
                // The contract number links to doView with the row ID; the displayed number is
                // HTML-encoded.
                str.Append("<![CDATA[\n <a href=\"#GridList\" onclick=\"javascript:doView('" + DT.Rows[i]["ID"].ToString() + "');\" >" + HttpUtility.HtmlEncode(DT.Rows[i]["ContractID"].ToString()) + "</a>\n]]>");
                str.Append("</ContractID>");
                str.Append("<ContractDate CLASS=\"ColC\">");
                // An empty date renders as an empty cell; any other value is formatted yyyy-MM-dd.
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(DT.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                str.Append("</ContractDate>");
                str.Append("<CustomerName CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerName"])));
                str.Append("</CustomerName>");
              
                str.Append("<CustomerUserNameList CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerUserNameList"])));
                str.Append("</CustomerUserNameList>");

                str.Append("<PaidStatusName  CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["PaidStatusName"].ToString());
                str.Append("</PaidStatusName>");
                str.Append("<ShouldChargeDate CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["ShouldChargeDate"]) == "" ? "" : PublicFuction.CNullToDate(DT.Rows[i]["ShouldChargeDate"]).ToString("yyyy-MM-dd"));
                str.Append("</ShouldChargeDate>");
                str.Append("<HouseName >");
                str.Append(DT.Rows[i]["HouseName"].ToString());
                str.Append("</HouseName>");
                str.Append("<RoomStatus CLASS=\"ColC\">");
                // Converts the RoomStatus code to its display name, as UpdateDataTable does for
                // the export.
                str.Append(LmglClass.House.HouseInfo.GetStatusName(DT.Rows[i]["RoomStatus"].ToString()));
                str.Append("</RoomStatus>");
                str.Append("<ActualChargeSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ActualChargeSum"].ToString());
                str.Append("</ActualChargeSum>");
                str.Append("<EarnestSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["EarnestSum"].ToString());
                str.Append("</EarnestSum>");    
                str.Append("<ContractUserName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["ContractUserName"].ToString());
                str.Append("</ContractUserName>");
              
                str.Append("<OpUserName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["OpUserName"].ToString());
                str.Append("</OpUserName>");     
                str.Append("<Action ><![CDATA[\n");
                str.Append("<a href=\"javascript:doView('" + DT.Rows[i]["ID"].ToString() + "');\" >查看</a>");
                // Authorization is built for each row. With Modify the row gets settle (doPaid)
                // and return (doUnCheck) links after the view link; without it only the view link
                // appears.
                COSystemLib.Base.Authorization modifyAC = new COSystemLib.Base.Authorization(MenuID);
                if (modifyAC.Modify)
                {
                    str.Append(" | <a href=\"javascript:doPaid('" + DT.Rows[i]["ID"].ToString() + "');\" >结算</a>");
                    str.Append(" | <a href=\"javascript:doUnCheck('" + DT.Rows[i]["ID"].ToString() + "');\" >退回</a>");
                }
                str.Append("\n]]></Action>");
                str.Append("</Item>");
            }
            str.Append("</TABLE>");
            // escape applies JavaScript-style percent encoding to the whole text, so the caller
            // has to unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }

        /// <summary>
        /// 查询动作
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query2(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder str = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Finance.Payment myPayment = new LmglClass.Finance.Payment();
            // Same paging and header as Query, but over SalesPaidSearch; the names CID2 and
            // GridList2 keep this grid's checkboxes and anchors apart from the first grid.
            DataTable DT = myPayment.SalesPaidSearch(Condition, 0);
            int intBegin = CurrentPage * PageSize > DT.Rows.Count ? DT.Rows.Count - DT.Rows.Count % PageSize : CurrentPage * PageSize;
            int intEnd = intBegin + PageSize > DT.Rows.Count ? DT.Rows.Count : intBegin + PageSize;
            str.Append("<TABLE>");
            str.Append("<Count>" + DT.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = intBegin; i < intEnd; i++)
            {
                str.Append("<Item>");
                str.Append("<ID CLASS=\"Col0\" CID=\"" + DT.Rows[i]["ID"].ToString() + "\">");
                str.Append("<![CDATA[\n<input type=checkbox value='" + DT.Rows[i]["ID"].ToString() + "' ID=\"CID2\" name=\"CID2\" style=\"border:0:padding:0;background:null;\">\n]]>");
                str.Append("</ID>");
                str.Append("<ContractID CLASS=\"ColC\">");
                str.Append("<![CDATA[\n <a href=\"#GridList2\" onclick=\"javascript:doView('");
                str.Append(DT.Rows[i]["ID"].ToString());
                str.Append("');\" >");
                str.Append(HttpUtility.HtmlEncode(DT.Rows[i]["ContractID"].ToString()));
                str.Append("</a>\n]]>");
                str.Append("</ContractID>");
                str.Append("<ContractDate CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(DT.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                str.Append("</ContractDate>");
                str.Append("<CustomerName CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerName"])));
                str.Append("</CustomerName>");
                str.Append("<CustomerUserNameList CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerUserNameList"])));
                str.Append("</CustomerUserNameList>");
                str.Append("<PaidStatusName  CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["PaidStatusName"].ToString());
                str.Append("</PaidStatusName>");
                str.Append("<HouseName >");
                str.Append(DT.Rows[i]["HouseName"].ToString());
                str.Append("</HouseName>");
                str.Append("<RoomStatus CLASS=\"ColC\">");
                str.Append(LmglClass.House.HouseInfo.GetStatusName(DT.Rows[i]["RoomStatus"].ToString()));
                str.Append("</RoomStatus>");
                str.Append("<ActualChargeSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ActualChargeSum"].ToString());
                str.Append("</ActualChargeSum>");
                str.Append("<ChargePaid CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ChargePaid"].ToString());
                str.Append("</ChargePaid>");

                str.Append("<BillNo CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["BillNo"].ToString());
                str.Append("</BillNo>");
                str.Append("<RealDoDate CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["RealDoDate"].ToString());
                str.Append("</RealDoDate>");
                str.Append("<DealUserName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["DealUserName"].ToString());
                str.Append("</DealUserName>");
                str.Append("<SquareTypeName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["SquareTypeName"].ToString());
                str.Append("</SquareTypeName>");

                str.Append("<IsTombVoucher CLASS=\"ColC\">");
                // "1" shows the issued text; any other value, null included, shows the not-issued
                // text.
                if (DT.Rows[i]["IsTombVoucher"].ToString() == "1")
                {
                    str.Append("发放");
                }
                else
                {
                    str.Append("不发放");
                }
                str.Append("</IsTombVoucher>");

                str.Append("<Remark CLASS=\"WordWarp\"  WIDTH=\"150px\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["Remark"])));
                str.Append("</Remark>");
                
                str.Append("<Action ><![CDATA[\n");
                // The reversal link appears only when IsDayClosing, IsCheck and IsClosing are all
                // "0", Status is "5", PaidStatus is "3" and the user has Modify. In every other
                // case the Action cell is empty.
                if (DT.Rows[i]["IsDayClosing"].ToString() == "0" && DT.Rows[i]["IsCheck"].ToString() == "0" && DT.Rows[i]["IsClosing"].ToString() == "0")
                {
                    if (DT.Rows[i]["Status"].ToString() == "5" && DT.Rows[i]["PaidStatus"].ToString() == "3")
                    {
                         COSystemLib.Base.Authorization ModifyAC = new COSystemLib.Base.Authorization(MenuID);
                        if (ModifyAC.Modify)
                        {
                            // The link calls doCancel with the row ID, which reverses through
                            // SalesCancel.
                            str.Append("<a  href=\"#GridList2\" onclick=\"javascript:doCancel('" + DT.Rows[i]["ID"].ToString() + "');\" >冲销</a>");
                        }
                    }
                }
                str.Append("\n]]></Action>");
                str.Append("</Item>");
            }
            str.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query3(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder str = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Finance.Payment myPayment = new LmglClass.Finance.Payment();
            // Refund records from QuitPaidSearch, paged like Query; CID3 and GridList3 separate
            // this grid from the other two.
            DataTable DT = myPayment.QuitPaidSearch(Condition, 0);
            int intBegin = CurrentPage * PageSize > DT.Rows.Count ? DT.Rows.Count - DT.Rows.Count % PageSize : CurrentPage * PageSize;
            int intEnd = intBegin + PageSize > DT.Rows.Count ? DT.Rows.Count : intBegin + PageSize;
            str.Append("<TABLE>");
            str.Append("<Count>" + DT.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = intBegin; i < intEnd; i++)
            {
                str.Append("<Item>");
                str.Append("<ID CLASS=\"Col0\" CID=\"" + DT.Rows[i]["ID"].ToString() + "\">");
                str.Append("<![CDATA[\n<input type=checkbox value='" + DT.Rows[i]["ID"].ToString() + "' ID=\"CID3\" name=\"CID3\" style=\"border:0:padding:0;background:null;\">\n]]>");
                str.Append("</ID>");
                str.Append("<ContractID CLASS=\"ColC\">");
                str.Append("<![CDATA[\n <a href=\"#GridList3\" onclick=\"javascript:doView('");
                // The view link uses TombBuyID rather than the row ID; the reversal link below
                // passes the row ID to doCancel3.
                str.Append(DT.Rows[i]["TombBuyID"].ToString());
                str.Append("');\" >");
                str.Append(HttpUtility.HtmlEncode(DT.Rows[i]["ContractID"].ToString()));
                str.Append("</a>\n]]>");
                str.Append("</ContractID>");
                str.Append("<ContractDate CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(DT.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                str.Append("</ContractDate>");
                str.Append("<CustomerName CLASS=\"ColC\">");
                // The CustomerName cell is filled from the CustomerUserName column.
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["CustomerUserName"]));
                str.Append("</CustomerName>");
                str.Append("<CustomerUserNameList CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerUserNameList"])));
                str.Append("</CustomerUserNameList>");
                str.Append("<QuitDate CLASS=\"ColC\">");
                str.Append(PublicFuction.CNullToStr(DT.Rows[i]["QuitDate"]) == "" ? "" : PublicFuction.CNullToDate(DT.Rows[i]["QuitDate"]).ToString("yyyy-MM-dd"));
                str.Append("</QuitDate>");
                str.Append("<HouseName >");
                str.Append(DT.Rows[i]["HouseName"].ToString());
                str.Append("</HouseName>");
                str.Append("<RoomStatus CLASS=\"ColC\">");
                str.Append(LmglClass.House.HouseInfo.GetStatusName(DT.Rows[i]["RoomStatus"].ToString()));
                str.Append("</RoomStatus>");
                str.Append("<ActualChargeSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ActualChargeSum"].ToString());
                str.Append("</ActualChargeSum>");
                // When PaidChargeSum is zero, its cell shows PaidEarnestSum instead. Example:
                // PaidChargeSum 0 with PaidEarnestSum 5000 shows 5000. The value must parse as a
                // decimal.
                if (Convert.ToDecimal(DT.Rows[i]["PaidChargeSum"].ToString()) == 0)
                {
                    str.Append("<PaidChargeSum  CLASS=\"ColR\">");
                    str.Append(DT.Rows[i]["PaidEarnestSum"].ToString());
                    str.Append("</PaidChargeSum>");
                }
                else
                {
                    str.Append("<PaidChargeSum  CLASS=\"ColR\">");
                    str.Append(DT.Rows[i]["PaidChargeSum"].ToString());
                    str.Append("</PaidChargeSum>");
                }
                str.Append("<ChargeSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ChargeSum"].ToString());
                str.Append("</ChargeSum>");
                str.Append("<SubjectName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["SubjectName"].ToString());
                str.Append("</SubjectName>");
                str.Append("<PaidQuitSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["PaidQuitSum"].ToString());
                str.Append("</PaidQuitSum>");
                str.Append("<RealDoDate CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["RealDoDate"].ToString());
                str.Append("</RealDoDate>");
                str.Append("<DealUserName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["DealUserName"].ToString());
                str.Append("</DealUserName>");
                str.Append("<SquareTypeName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["SquareTypeName"].ToString());
                str.Append("</SquareTypeName>");
                str.Append("<QuitPaidRemark>");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["QuitPaidRemark"])));
                str.Append("</QuitPaidRemark>");	
                str.Append("<Action ><![CDATA[\n");
                // A row with any closing flag other than "0" gets an empty Action cell. Otherwise
                // every user gets the task view link (doViewTask with TaskID), and Modify holders
                // also get the refund reversal link.
                if (DT.Rows[i]["IsDayClosing"].ToString() == "0" && DT.Rows[i]["IsCheck"].ToString() == "0" && DT.Rows[i]["IsClosing"].ToString() == "0")
                {
                     COSystemLib.Base.Authorization ModifyAC = new COSystemLib.Base.Authorization(MenuID);
                    if (ModifyAC.Modify)
                    {
                        str.Append("<a href=\"javascript:doViewTask('" + DT.Rows[i]["TaskID"].ToString() + "');\" >查看</a>"
                        +" | <a href=\"#GridList3\" onclick=\"javascript:doCancel3('" + DT.Rows[i]["ID"].ToString() + "');\" >冲销</a>");
                    }
                    else {
                        str.Append("<a href=\"javascript:doViewTask('" + DT.Rows[i]["TaskID"].ToString() + "');\" >查看</a>");
                    }
                }
               
                str.Append("\n]]></Action>");
                str.Append("</Item>");
            }
            str.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }

        /// <summary>
        /// 执行单个订单信息
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string doCancel(string ID)
        {
            string strRet = "0";
            // Modify is checked again on the server. Without it, the reply is code 1 with a
            // message and SalesCancel is not called.
            if (!new COSystemLib.Base.AuthorizationNoMsg(MenuID).Modify)
                return "1|没有冲销权限！";
            COSystemLib.Base.ReturnCode rc = new ReturnCode();
            LmglClass.Finance.Payment myPay = new LmglClass.Finance.Payment();
            rc = myPay.SalesCancel(ID);
            // The reply takes the form "Code|Summary" from the ReturnCode, the same shape as the
            // permission-failure reply.
            strRet = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return strRet;
        }

        /// <summary>
        /// 执行退款冲销
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string doCancel3(string ID)
        {
            string strRet = "0";
            // Same Modify check and "1|" reply as doCancel, guarding the refund reversal.
            if (!new COSystemLib.Base.AuthorizationNoMsg(MenuID).Modify)
                return "1|没有冲销权限！";
            COSystemLib.Base.ReturnCode rc = new ReturnCode();
            LmglClass.Finance.Payment myPay = new LmglClass.Finance.Payment();
            // Reverses a refund through QuitCancel for the refund row ID that Query3's link
            // supplies.
            rc = myPay.QuitCancel(ID);
            strRet = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return strRet;
        }
    }
}
