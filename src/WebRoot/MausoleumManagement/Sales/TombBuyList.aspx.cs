/*
 * Serves the tomb purchase list page. On first load it builds a toolbar string that depends on the
 * user's permissions and fills three checkbox filter groups from parameter values. When the query
 * string asks for it, it instead streams the search result as an Excel file. The grid itself is
 * filled through AjaxPro calls: Query runs the TombBuy search, pages the rows in memory and
 * returns an escaped XML-like string with one Item per purchase, including action links chosen
 * from each row's status fields. Delete and SubmitCheck pass one record ID to TombBuy and reply
 * with its code and summary joined by a pipe; the rule that anything not fully paid shows as 预定
 * lives in both UpdateDataTable and Query, so the two must change together.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Text;

using LmglClass.House;
using LmglClass.Sales;
using LmglClass.Tomb;


namespace WebRoot.MausoleumManagement.Sales
{
    public class TombBuyList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected System.Web.UI.WebControls.PlaceHolder holderRoomStatus;
        protected System.Web.UI.WebControls.PlaceHolder holderPaidStatus;
        protected System.Web.UI.WebControls.PlaceHolder holder;
        protected System.Web.UI.WebControls.HiddenField hidMenuType;

        /// <summary>
        /// Menu ID for the permission check when the request has no MenuType parameter; requests
        /// with MenuType use a fixed different ID in InitAuthorization.
        /// </summary>
        private string MenuID = "201520";
        /// <summary>
        /// Toolbar definition as a bracketed array literal; it stays empty on postbacks because
        /// InitAuthorization only runs on first load.
        /// </summary>
        public string Toolbar_Top = string.Empty;
        /// <summary>
        /// Paid status from the query string; a paid-status checkbox whose value matches it exactly
        /// is rendered checked.
        /// </summary>
        protected string paidstatus = string.Empty;
        protected string UserID = string.Empty;
        
        /// <summary>
        /// 墓位购买列表页面<br/>
        /// 描述：墓位购买列表<br/>
        /// 表名：TombBuy
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Both types are registered so their AjaxPro methods, including Query, Delete and
            // SubmitCheck here, can be called from the page script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombBuyList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
            // Needs a UserID entry in session; if it is missing, ToString on null throws before
            // anything else runs.
            UserID = Session["UserID"].ToString();
            
            string toExcel = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["toexcel"]);
            if (!IsPostBack)
            {
                // Any MenuType value, even an empty one, gives "1"; only its absence gives "0".
                hidMenuType.Value = Request["MenuType"] == null ? "0" : "1";
                paidstatus = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["paidstatus"]);
                InitAuthorization();
                // The export runs during the first GET, so the Excel file takes the place of the
                // normal page output for this request.
                if (toExcel == "1")
                {
                    ToExcel(COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }
        /// <summary>
        /// 导出数据至Excel中
        /// </summary>
        /// <param name="condition">条件</param>
        private void ToExcel(string condition)
        {
            TombBuy objBuy = new TombBuy();
            // Unlike Query, the condition is URL-decoded here and the search runs with mode 1,
            // whose table carries the Chinese column names that UpdateDataTable reads.
            DataTable dtBuy = objBuy.TombBuySearch(HttpUtility.UrlDecode(condition), 1);
            dtBuy = UpdateDataTable(dtBuy);

            // The date part follows the server culture's short date format, so the file name
            // differs between servers.
            string strFileName = "墓位购买明细表"+System.DateTime.Now.ToShortDateString();
            DevExpress.Web.ASPxGridView.ASPxGridView gvExcel = new DevExpress.Web.ASPxGridView.ASPxGridView();
            gvExcel.ID = strFileName;
            gvExcel.DataSource = dtBuy;
            gvExcel.DataBind();
            // The grid must be in the form's control tree with its ID set before the exporter can
            // find it through GridViewID.
            paramForm.Controls.Add(gvExcel);
            DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter AExporter = new DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter();
            paramForm.Controls.Add(AExporter);
            AExporter.GridViewID = strFileName;

            DevExpress.XtraPrinting.XlsExportOptions options = new DevExpress.XtraPrinting.XlsExportOptions();
            options.SheetName = strFileName;

            // Writes the workbook straight into the response, using the same name for the file and
            // the sheet.
            AExporter.WriteXlsToResponse(strFileName, options);
        }

        /// <summary>
        /// 更新DataTable 中的内容
        /// </summary>
        /// <param name="argDataTable">DataTable</param>
        private DataTable UpdateDataTable(DataTable argDataTable)
        {
            string roomStatusName = string.Empty;
            // Rows are changed in place, so the returned table is the same instance that was
            // passed in.
            foreach (DataRow dr in argDataTable.Rows)
            {
                roomStatusName = string.Empty;
                //根据是否缴清 判断状态
                roomStatusName = HouseInfo.GetStatusName(dr["墓位状态"].ToString());//根据状态参数类型获取对应的墓位状态值
                // Any value other than "2", including an empty one, overrides the looked-up name;
                // for example, a paid flag of "1" shows 预定 whatever GetStatusName returned.
                if (dr["是否缴清"].ToString() != "2")//押金状态  
                {
                    roomStatusName = "预定";
                }
                dr["墓位状态"] = roomStatusName;
            }
            return argDataTable;
        }

        /// <summary>
        /// Builds the toolbar and fills the three filter checkbox groups. Each group catches its
        /// own query failure and leaves an empty literal, so one failing lookup does not stop the
        /// others.
        /// </summary>
        private void InitAuthorization()
        {
            COSystemLib.Base.Authorization InfoAuthorization = null;
            // The presence of MenuType picks the permission menu and, further down, whether the
            // purchase button may appear.
            if (Request["MenuType"] == null)
            {
                InfoAuthorization = new COSystemLib.Base.Authorization(MenuID);
            }
            else
            {
                InfoAuthorization = new COSystemLib.Base.Authorization("201605");
            }
            Toolbar_Top = "[ ";
            if (InfoAuthorization.Read)
            {
                // The trailing comma lets the reset item, which is always present, follow. Without
                // Read permission the array starts directly with reset. With Read and Add and no
                // MenuType, the order is search, reset, purchase, export.
                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            }
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (InfoAuthorization.Add && Request["MenuType"]==null)
            {
                Toolbar_Top += ",[\"button_add\", 3, \"购买\"]";
            }
            if (InfoAuthorization.Read)
            {
                Toolbar_Top += ",[\"btnToExcel\", 4, \"导出Excel\"]";
            }
            Toolbar_Top += "]";

            //墓位状态
            DataTable dt = new DataTable();
            string sql = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            sql += " WHERE ParamTypeID='20150520'";
            sql += " Order By OrderID";
            try
            {
                // One DataTable is reused by all three lookups; its rows are read after this call
                // fills it.
                new COSystemLib.Base.Database().ExecuteDataset(sql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Status checkboxes use ParamValue for both the id suffix and the value,
                        // and none is pre-checked.
                        string sRow = "<input type='checkbox' id='sStatus_" + dt.Rows[i]["ParamValue"].ToString() + "' value='" + dt.Rows[i]["ParamValue"].ToString() + "' name='Status'><label for='sStatus_" + dt.Rows[i]["ParamValue"].ToString() + "'>" + dt.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";
                        holder.Controls.Add(new LiteralControl(sRow));
                    }
                }
                else
                    holder.Controls.Add(new LiteralControl(""));
            }
            catch (Exception ex)
            {
                holder.Controls.Add(new LiteralControl(""));
            }
            // Clearing drops the previous lookup's rows so the next query's rows are not added to
            // them.
            dt.Clear();

            //缴费状态
            sql = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            sql += " WHERE ParamTypeID='20150525'";
            sql += " Order By OrderID ";
            try
            {
                new COSystemLib.Base.Database().ExecuteDataset(sql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string checkStr = "";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        checkStr = "";
                        // Exact string match against the paidstatus query value; with no such
                        // value, nothing is checked.
                        if (paidstatus == dt.Rows[i]["ParamValue"].ToString())
                        {
                            checkStr = "checked";
                        }
                        string sRow = "<input type='checkbox' id='sPaidStatus_" + dt.Rows[i]["ParamValue"].ToString() + "' " + checkStr + " value='" + dt.Rows[i]["ParamValue"].ToString() + "' name='PaidStatus'><label for='sPaidStatus_" + dt.Rows[i]["ParamValue"].ToString() + "'>" + dt.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";
                        holderPaidStatus.Controls.Add(new LiteralControl(sRow));
                    }
                }
                else
                    holderPaidStatus.Controls.Add(new LiteralControl(""));
            }
            catch (Exception ex)
            {
                holderPaidStatus.Controls.Add(new LiteralControl(""));
            }
            dt.Clear();

            //房间状态
            sql = "SELECT ParamValueID,ParamValueName FROM System_ParamValue ";
            // This lookup also filters on Status = 1 and selects ParamValueID instead of
            // ParamValue.
            sql += " WHERE ParamTypeID=20050510 and Status = 1";
            sql += " Order By OrderID ";
            try
            {
                new COSystemLib.Base.Database().ExecuteDataset(sql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string checkStr = "";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Here the checkbox value is the display name, while the id suffix uses
                        // ParamValueID; checkStr stays empty, so none is pre-checked.
                        string sRow = "<input type='checkbox' id='sRoomStatus_" + dt.Rows[i]["ParamValueID"].ToString() + "' " + checkStr + " value='" + dt.Rows[i]["ParamValueName"].ToString() + "' name='RoomStatus'><label for='sRoomStatus_" + dt.Rows[i]["ParamValueID"].ToString() + "'>" + dt.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";
                        holderRoomStatus.Controls.Add(new LiteralControl(sRow));
                    }
                }
                else
                    holderRoomStatus.Controls.Add(new LiteralControl(""));
            }
            catch (Exception ex)
            {
                holderRoomStatus.Controls.Add(new LiteralControl(""));
            }
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="PageSize">每页显示行数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Condition">查询条件</param>
        /// <returns>查询列表数据</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            // Plain substring test on the condition text; when true, every row gets only a view
            // link.
            bool isViewForMy = Condition.Contains("MenuType=1");
            StringBuilder sRet = new StringBuilder();
            //PageSize 设置大于0的值
            PageSize = PageSize > 0 ? PageSize : 20;
            //CurrentPage 为0 代表第一页
            CurrentPage--;
            // The client page number is one-based; after the decrement, 0 or less clamps to the
            // first page, so 3 becomes index 2.
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            TombBuy objTombBuy = new TombBuy();
            // Mode 0 returns the English-named columns read below; the whole result is loaded and
            // paged in memory.
            DataTable dtTombBuy = objTombBuy.TombBuySearch(Condition,0);
            // The start row is page index times page size, but a start past the end jumps to the
            // last partial page: with 45 rows and size 20, index 2 gives 40, and index 9 (180 >
            // 45) gives 45 - 5 = 40 as well.
            int iRow = (CurrentPage * PageSize) > dtTombBuy.Rows.Count ? (dtTombBuy.Rows.Count - dtTombBuy.Rows.Count % PageSize) : (CurrentPage * PageSize);
            // The end is exclusive and capped at the row count, so rows 40 to 44 are emitted in
            // that example.
            int iRowEnd = (iRow + PageSize) > dtTombBuy.Rows.Count ? dtTombBuy.Rows.Count : (iRow + PageSize);

            sRet.Append("<TABLE>");
            sRet.Append("<Count>" + dtTombBuy.Rows.Count.ToString() + "</Count>");
            sRet.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The zero-based index after clamping is echoed, not the one-based number that was
            // requested.
            sRet.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = iRow; i < iRowEnd; i++)
            {
                sRet.Append("<Item>");
                sRet.Append("<ID CLASS=\"Col0\" CID=\"" + dtTombBuy.Rows[i]["ID"].ToString() + "\">");
                // The record ID appears both as the CID attribute and as the value of a checkbox
                // named CID, wrapped in CDATA so the markup stays inside the XML-like text.
                sRet.Append("<![CDATA[\n<input type=checkbox value='" + dtTombBuy.Rows[i]["ID"].ToString() +
                    "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                sRet.Append("</ID>");

                sRet.Append("<ContractID CLASS=\"ColC\">");
                sRet.Append(dtTombBuy.Rows[i]["ContractID"].ToString());
                sRet.Append("</ContractID>");

                sRet.Append("<ContractDate CLASS=\"ColC\">");
                // Null or empty dates give an empty cell; other dates are formatted yyyy-MM-dd.
                sRet.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtTombBuy.Rows[i]["ContractDate"]) == "" ? "" : COSystemLib.Base.PublicFuction.CNullToDate(dtTombBuy.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                sRet.Append("</ContractDate>");

                sRet.Append("<CustomerName CLASS=\"ColC\">");
                sRet.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtTombBuy.Rows[i]["CustomerName"]));
                sRet.Append("</CustomerName>");

                sRet.Append("<CustomerUserNameList CLASS=\"ColC\">");
                sRet.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtTombBuy.Rows[i]["CustomerUserNameList"]));
                sRet.Append("</CustomerUserNameList>");

                sRet.Append("<HouseName >");
                sRet.Append(dtTombBuy.Rows[i]["HouseName"].ToString());
                sRet.Append("</HouseName>");

                // Same rule as UpdateDataTable, applied to this mode's RoomStatus and IsPaid
                // columns.
                string strRoomStatus = HouseInfo.GetStatusName(dtTombBuy.Rows[i]["RoomStatus"].ToString());//根据状态参数类型获取对应的墓位状态值
                if (dtTombBuy.Rows[i]["IsPaid"].ToString() != "2")//押金状态
                {
                    strRoomStatus = "预定";
                }
                sRet.Append("<RoomStatus CLASS=\"ColC\">");
                sRet.Append(strRoomStatus);
                sRet.Append("</RoomStatus>");

                sRet.Append("<PaidStatusName  CLASS=\"ColC\">");
                sRet.Append(dtTombBuy.Rows[i]["PaidStatusName"].ToString());
                sRet.Append("</PaidStatusName>");

                //IsSubmitCheck
                if (dtTombBuy.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    // "2" maps to reviewed and "1" to submitted; any other value, including empty,
                    // shows as awaiting submission.
                    sRet.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sRet.Append("已审核");
                    sRet.Append("</IsSubmitCheck>");
                }
                else if (dtTombBuy.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    sRet.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sRet.Append("已提交");
                    sRet.Append("</IsSubmitCheck>");
                }
                else
                {
                    sRet.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sRet.Append("待提交");
                    sRet.Append("</IsSubmitCheck>");
                }

                // Only "1" counts as canceled; every other value shows as valid.
                if (dtTombBuy.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    sRet.Append("<IsCanceled CLASS=\"ColC\">");
                    sRet.Append("无效");
                    sRet.Append("</IsCanceled>");
                }
                else
                {
                    sRet.Append("<IsCanceled CLASS=\"ColC\">");
                    sRet.Append("有效");
                    sRet.Append("</IsCanceled>");
                }

                sRet.Append("<ContractUserName CLASS=\"ColC\">");
                sRet.Append(dtTombBuy.Rows[i]["ContractUserName"].ToString());
                sRet.Append("</ContractUserName>");

                sRet.Append("<OpUserName CLASS=\"ColC\">");
                sRet.Append(dtTombBuy.Rows[i]["OpUserName"].ToString());
                sRet.Append("</OpUserName>");

                sRet.Append("<CheckedUserName CLASS=\"ColC\">");
                // A checker named exactly admin is shown blank.
                sRet.Append(dtTombBuy.Rows[i]["CheckedUserName"].ToString() == "admin" ? "" : dtTombBuy.Rows[i]["CheckedUserName"].ToString());
                sRet.Append("</CheckedUserName>");

                // Action links sit in CDATA so their quotes and tags do not break the surrounding
                // text.
                sRet.Append("<Action ><![CDATA[\n");
                string strID = dtTombBuy.Rows[i]["ID"].ToString();
                string strSaleMode = dtTombBuy.Rows[i]["SaleMode"].ToString();

                if (isViewForMy)//意向查阅
                {
                    // In this mode doView gets only the ID, while the other branches also pass
                    // SaleMode.
                    sRet.AppendFormat("<a href=\"javascript:doView('{0}');\" >查看</a>", strID);
                }
                else
                {
                    // Edit, delete and submit links appear only for Status "5", IsCanceled "0",
                    // PaidStatus "1" and IsSubmitCheck "0"; every other combination gets a view
                    // link.
                    if (dtTombBuy.Rows[i]["Status"].ToString() == "5" && dtTombBuy.Rows[i]["IsCanceled"].ToString() == "0")
                    {
                        //                未缴费 - PaidStatus =1 且 未提交审核 - IsSubmitCheck=0
                        if (dtTombBuy.Rows[i]["PaidStatus"].ToString() == "1" && dtTombBuy.Rows[i]["IsSubmitCheck"].ToString() == "0")
                        {
                            sRet.AppendFormat("<a href=\"javascript:doEdit('{0}','{1}');\" >修改</a>", strID, strSaleMode);
                            sRet.AppendFormat(" | <a href=\"javascript:doDelete('{0}');\" >删除</a>", strID);
                            sRet.AppendFormat(" | <a href=\"javascript:doSubmiCheck('{0}');\" >提交审核</a>", strID);

                        }
                        else
                        {
                            sRet.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", strID, strSaleMode);
                        }
                    }
                    else
                    {
                        sRet.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", strID, strSaleMode);
                    }

                    //退墓业务对墓位购买信息的跳转

                    if (COSystemLib.Base.PublicFuction.CNullToStr(dtTombBuy.Rows[i]["TaskID"]) != "")
                    {
                        // A non-empty TaskID takes the place of the quit action with a link to
                        // view that quit record.
                        sRet.Append("<a href=\"javascript:doQuitView('" + dtTombBuy.Rows[i]["TaskID"].ToString() + "');\" >查看退墓</a>");
                    }
                    else
                    {
                        //缴费金额大于0时 显示退墓按钮
                        if (Convert.ToDecimal(dtTombBuy.Rows[i]["PaidChargeSum"].ToString()) > 0 || Convert.ToDecimal(dtTombBuy.Rows[i]["PaidEarnestSum"].ToString()) > 0)
                        {
                            // The quit link needs PaidChargeSum or PaidEarnestSum above zero; both
                            // are parsed with Convert.ToDecimal, which throws on empty or
                            // non-numeric text.
                            sRet.AppendFormat("<a href=\"javascript:doQuit('{0}');\" >退墓</a>", strID);
                        }
                    }
                    
                }


                sRet.Append("\n]]></Action>");
                sRet.Append("</Item>");
            }
            sRet.Append("</TABLE>");
            // escape percent-encodes the whole text, so the caller has to unescape it before
            // parsing.
            return Microsoft.JScript.GlobalObject.escape(sRet.ToString());
        }

        /// <summary>
        /// 删除墓位购买的记录
        /// </summary>
        /// <param name="ID">墓位购买的记录的ID</param>
        /// <returns>分隔符号"|"分隔  0|和 >0|，结果为0时，则成功，如1|ErrorInfo 以1|开头 则说明失败，Errorinfo 则为失败的原因 </returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string ID)
        {
            string ret = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            TombBuy objTombBuy = new TombBuy();
            // No checks of its own are done here; the ID goes straight to TombBuyDelete, and its
            // ReturnCode decides the reply.
            rc = objTombBuy.TombBuyDelete(ID);
            ret = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return ret;
        }

        /// <summary>
        /// 墓位购买的记录提交审核操作
        /// </summary>
        /// <param name="ID">墓位购买的记录的ID</param>
        /// <returns>分隔符号"|"分隔  0|和 >0|，结果为0时，则成功，如1|ErrorInfo 以1|开头 则说明失败，Errorinfo 则为失败的原因 </returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string SubmitCheck(string ID)
        {
            string ret = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            TombBuy objTombBuy = new TombBuy();
            // As with Delete, the ID is passed unchanged, and the reply comes entirely from the
            // ReturnCode of TombBuySubmitCheck.
            rc = objTombBuy.TombBuySubmitCheck(ID);
            ret = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return ret;
        }
    }
}
