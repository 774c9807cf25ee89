/*
 * Serves a picker list of tomb purchase records. On first load it builds the toolbar definition
 * and two rows of filter checkboxes from System_ParamValue lookups. The page's script then calls
 * one of the AjaxPro methods to fetch a page of results. Each Query method takes a 1-based page
 * number, a page size and a condition string, runs TombBuy.TombBuySearch and keeps only that
 * page's rows. It returns an escaped XML-like table whose cells hold HTML links that call client
 * functions. The four query methods share the same paging and envelope and differ only in the
 * columns each item carries.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using COSystemLib.Base;
using System.Text;
using AjaxPro;
using LmglClass.Sales;
using Microsoft.JScript;

namespace WebRoot.MausoleumManagement.Sales
{
    public class SelectTombBuyList : BasePage
    {
        /// <summary>
        /// Key passed to Authorization to look up the current user's rights for this page; only its
        /// Read flag is consulted.
        /// </summary>
        private string MenuID = "201520";
        /// <summary>
        /// Array-literal text of toolbar buttons, each entry an [id, index, caption] triple; it is
        /// filled only on first load and stays empty on postbacks because the page object starts
        /// fresh each request.
        /// </summary>
        public string Toolbar_Top = string.Empty;
        /// <summary>
        /// Value of the SearchSource query-string parameter, read only on the first request, so it
        /// stays empty on postbacks.
        /// </summary>
        protected string SearchSource =  string.Empty;

        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        /// <summary>
        /// Receives the generated PaidStatus checkboxes.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder holderPaidStatus;
        /// <summary>
        /// Receives the generated Status checkboxes.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder holder;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the client proxies for
            // the AjaxMethod members below are always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SelectTombBuyList));
            if (!IsPostBack) 
            {
                SearchSource = PublicFuction.CNullToStr(Request.QueryString["SearchSource"]);
                // The toolbar and both checkbox rows are built only here; postbacks skip this.
                InitAuthorization();
            }
        }
        private void InitAuthorization()
        {
            // Only Read is checked, so every user gets the reset button and only readers also get
            // the search button.
            COSystemLib.Base.Authorization Auth = new COSystemLib.Base.Authorization(MenuID);
            // With Read the result is [ ["button_search", 1, "查询"],["button_clear", 2, "重置"]];
            // without it only the clear entry remains, and the comma after the search entry keeps
            // the list well formed either way.
            Toolbar_Top = "[ ";
            if (Auth.Read) Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            Toolbar_Top += "]";


            // One table is reused for both lookups and is cleared between them.
            DataTable objType = new DataTable();
            // Lookup rows come from System_ParamValue for a fixed ParamTypeID, ordered by OrderID,
            // so the checkboxes render in that order.
            string strSqlType = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            strSqlType += " WHERE ParamTypeID='20150520'";
            strSqlType += " Order By OrderID ";
            //加载墓穴类型
            try
            {
                new COSystemLib.Base.Database().ExecuteDataset(strSqlType, null, objType);

                if (objType != null && objType.Rows.Count > 0)
                {
                    for (int i = 0; i < objType.Rows.Count; i++)
                    {
                        // Each row becomes a checkbox named Status whose value is ParamValue and
                        // whose id is sStatus_ plus that value, followed by a label bound through
                        // for= that shows ParamValueName.
                        string strTempType = "<input type='checkbox' id='sStatus_" + objType.Rows[i]["ParamValue"].ToString() + "' value='" + objType.Rows[i]["ParamValue"].ToString() + "' name='Status'>" +
                        "<label for='sStatus_" + objType.Rows[i]["ParamValue"].ToString() + "'>" + objType.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";

                        this.holder.Controls.Add(new System.Web.UI.LiteralControl(strTempType));
                    }
                }
                else
                    this.holder.Controls.Add(new System.Web.UI.LiteralControl(""));
            }
            catch (Exception ex)
            {
                // A failed query adds an empty literal, so the page still renders, just without
                // these filters.
                this.holder.Controls.Add(new System.Web.UI.LiteralControl(""));

            }
            // Removes the first lookup's rows before the table is filled by the second query.
            objType.Clear();
            //缴费状态查询
            strSqlType = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            // The second parameter set feeds the PaidStatus checkboxes.
            strSqlType += " WHERE ParamTypeID='20150525'";
            strSqlType += " Order By OrderID ";
           
            try
            {
                new COSystemLib.Base.Database().ExecuteDataset(strSqlType, null, objType);

                if (objType != null && objType.Rows.Count > 0)
                {
                    string strdnChecked = "";
                    for (int i = 0; i < objType.Rows.Count; i++)
                    {
                        strdnChecked = "";
                        string strTempType=string.Empty;
                        // Only the option whose display text is exactly 已收款 starts ticked, and
                        // every other option starts clear; because the match is on text, renaming
                        // that option in System_ParamValue drops the default.
                        if (objType.Rows[i]["ParamValueName"].ToString() == "已收款")
                        {
                            strTempType = "<input checked=\"checked\" type='checkbox' id='sPaidStatus_" + objType.Rows[i]["ParamValue"].ToString() + "' " + strdnChecked + " value='" + objType.Rows[i]["ParamValue"].ToString() + "' name='PaidStatus'>" +
                               "<label for='sPaidStatus_" + objType.Rows[i]["ParamValue"].ToString() + "'>" + objType.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";
                        }
                        else
                        {
                            strTempType = "<input type='checkbox' id='sPaidStatus_" + objType.Rows[i]["ParamValue"].ToString() + "' " + strdnChecked + " value='" + objType.Rows[i]["ParamValue"].ToString() + "' name='PaidStatus'>" +
                           "<label for='sPaidStatus_" + objType.Rows[i]["ParamValue"].ToString() + "'>" + objType.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";                                            
                        }
                        
                        

                        // The sPaidStatus_ id prefix keeps these ids distinct from the sStatus_
                        // boxes even when both sets share a ParamValue.
                        this.holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(strTempType));
                    }
                }
                else
                    this.holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));
            }
            catch (Exception ex)
            {
                // On failure the paid-status row is left empty, like the first row.
                this.holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));

            }
           
        }


        /// <summary>
        /// Returns one page with the base columns: select link, contract link, contract date,
        /// customer, user names, house, room status and validity.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query4(int PageSize, int CurrentPage,string Condition)
        {
            StringBuilder strXml = new StringBuilder();

            // A zero or negative page size falls back to 20.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number; it becomes 0-based here, and 0 or a negative
            // number clamps to the first page.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy rp = new LmglClass.Sales.TombBuy();
            // The whole result for the condition is fetched on every call and paged in memory;
            // every query method passes 0 as the second argument.
            System.Data.DataTable dt = rp.TombBuySearch(Condition,0);

            // A page past the end snaps to the start of the last partial page: with 45 rows,
            // PageSize 20 and page 5, 4*20=80 exceeds 45, so StartRow is 45-5=40. With exactly 40
            // rows the same request gives StartRow 40 and no items.
            int StartRow = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            // EndRow is capped at the row count: StartRow 40 gives 40+20=60, which exceeds 45, so
            // EndRow is 45 and five items are emitted.
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            strXml.Append("<TABLE>");
            // Count is the total number of matching rows, not the number on this page, and
            // CurrentPage is echoed back in its 0-based form.
            strXml.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            strXml.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXml.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // Only rows StartRow to EndRow-1 become Item elements; with no matching rows both
            // bounds are 0 and the envelope holds only Count, PageSize and CurrentPage.
            for (int i = StartRow; i < EndRow; i++)
            {
                string strHurryCss = dt.Rows[i]["IsHurry"].ToString() == "1" ? "colorHurry" : "ColC";
                strXml.Append("<Item>");
                // CID carries the record ID as an attribute, and the cell's CDATA holds a link
                // that calls doSelect with the same ID; the CDATA keeps the anchor from being read
                // as child elements.
                strXml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doSelect('" + dt.Rows[i]["ID"].ToString() + "');\" >选择</a>\n]]>");
                strXml.Append("</ID>");

                strXml.Append("<ContractID CLASS=\"ColC\">");
                // The contract link calls doView with the record ID, while its visible text is the
                // HTML-encoded ContractID.
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doView('" + dt.Rows[i]["ID"] + "')\"  title=\"查看合同细信息\" class=\"Blue\">");
                strXml.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ContractID"].ToString()));
                strXml.Append("</a>\n]]>");
                strXml.Append("</ContractID>");
                strXml.Append("<ContractDate CLASS=\"ColC\">");
                // A null or empty date gives an empty cell; any other value is formatted as
                // yyyy-MM-dd.
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</ContractDate>");
                strXml.Append("<CustomerName CLASS=\"ColC\">");
                strXml.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                strXml.Append("</CustomerName>");
                strXml.Append("<CustomerUserNameList CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerUserNameList"]));
                strXml.Append("</CustomerUserNameList>");
                strXml.Append("<HouseName >");
                strXml.Append(dt.Rows[i]["HouseName"].ToString());
                strXml.Append("</HouseName>");

                strXml.Append("<RoomStatus CLASS=\"ColC\">");
                // HouseInfo.GetStatusName turns the stored RoomStatus code into its display text.
                strXml.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                strXml.Append("</RoomStatus>");

                // Only the string 1 shows 无效; any other value, null included, shows 有效.
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("无效");
                    strXml.Append("</IsCanceled>");
                }
                else
                {
                   
                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("有效");
                    strXml.Append("</IsCanceled>");
                }

                strXml.Append("</Item>");
            }

            strXml.Append("</TABLE>");

            // JScript escape turns the XML, Chinese captions included, into %-escaped text, so the
            // caller must unescape it before parsing.
            return GlobalObject.escape(strXml.ToString());
        }
        /// <summary>
        /// Same paging, envelope and columns as Query4, plus an IsHurry cell placed before
        /// validity.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query3(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder strXml = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy rp = new LmglClass.Sales.TombBuy();
            // Like Query4, this re-runs the full search on every page request.
            System.Data.DataTable dt = rp.TombBuySearch(Condition, 0);

            int StartRow = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            strXml.Append("<TABLE>");
            strXml.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            strXml.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXml.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartRow; i < EndRow; i++)
            {
                string strHurryCss = dt.Rows[i]["IsHurry"].ToString() == "1" ? "colorHurry" : "ColC";
                strXml.Append("<Item>");
                strXml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doSelect('" + dt.Rows[i]["ID"].ToString() + "');\" >选择</a>\n]]>");
                strXml.Append("</ID>");
 
                strXml.Append("<ContractID CLASS=\"ColC\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doView('" + dt.Rows[i]["ID"] + "')\"  title=\"查看合同细信息\" class=\"Blue\">");
                strXml.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ContractID"].ToString()));
                strXml.Append("</a>\n]]>");
                strXml.Append("</ContractID>");
                strXml.Append("<ContractDate CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</ContractDate>");
                strXml.Append("<CustomerName CLASS=\"ColC\">");
                strXml.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                strXml.Append("</CustomerName>");
                strXml.Append("<CustomerUserNameList CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerUserNameList"]));
                strXml.Append("</CustomerUserNameList>");
                strXml.Append("<HouseName >");
                strXml.Append(dt.Rows[i]["HouseName"].ToString());
                strXml.Append("</HouseName>");

                strXml.Append("<RoomStatus CLASS=\"ColC\">");
                strXml.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                strXml.Append("</RoomStatus>");

                // Rows with IsHurry equal to 1 get the colorHurry class and the caption 加急; all
                // others get ColC and 普通.
                strXml.AppendFormat("<IsHurry CLASS=\"{0}\">",strHurryCss);
                strXml.AppendFormat("{0}",dt.Rows[i]["IsHurry"].ToString() == "1" ? "加急" : "普通");
                strXml.Append("</IsHurry>");

                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("无效");
                    strXml.Append("</IsCanceled>");
                }
                else
                {

                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("有效");
                    strXml.Append("</IsCanceled>");
                }

                strXml.Append("</Item>");
            }

            strXml.Append("</TABLE>");

            return GlobalObject.escape(strXml.ToString());
        }
        /// <summary>
        /// Same as Query4, with a PaidStatusName cell before validity.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query2(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder strXml = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy rp = new LmglClass.Sales.TombBuy();
            System.Data.DataTable dt = rp.TombBuySearch(Condition, 0);

            int StartRow = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            strXml.Append("<TABLE>");
            strXml.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            strXml.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXml.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartRow; i < EndRow; i++)
            {
                strXml.Append("<Item>");
                strXml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doSelect('" + dt.Rows[i]["ID"].ToString() + "');\" >选择</a>\n]]>");
                strXml.Append("</ID>");

                strXml.Append("<ContractID CLASS=\"ColC\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doView('" + dt.Rows[i]["ID"] + "')\"  title=\"查看合同细信息\" class=\"Blue\">");
                strXml.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ContractID"].ToString()));
                strXml.Append("</a>\n]]>");
                strXml.Append("</ContractID>");
                strXml.Append("<ContractDate CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</ContractDate>");
                strXml.Append("<CustomerName CLASS=\"ColC\">");
                strXml.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                strXml.Append("</CustomerName>");
                strXml.Append("<CustomerUserNameList CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerUserNameList"]));
                strXml.Append("</CustomerUserNameList>");
                strXml.Append("<HouseName >");
                strXml.Append(dt.Rows[i]["HouseName"].ToString());
                strXml.Append("</HouseName>");

                strXml.Append("<RoomStatus CLASS=\"ColC\">");
                strXml.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                strXml.Append("</RoomStatus>");

                strXml.Append("<PaidStatusName  CLASS=\"ColC\">");
                // The paid-status name is emitted as the search returned it, with no lookup.
                strXml.Append(dt.Rows[i]["PaidStatusName"].ToString());
                strXml.Append("</PaidStatusName>");

                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("无效");
                    strXml.Append("</IsCanceled>");
                }
                else
                {

                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("有效");
                    strXml.Append("</IsCanceled>");
                }

                strXml.Append("</Item>");
            }

            strXml.Append("</TABLE>");

            return GlobalObject.escape(strXml.ToString());
        }

        /// <summary>
        /// 意向洽谈查询主列表
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage,string Condition)
        {
            // Builds the widest item, which adds negotiation, status, payment, amount, submission
            // and operator cells; paging and envelope match the other query methods.
            StringBuilder strXml = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy rp = new LmglClass.Sales.TombBuy();
            System.Data.DataTable dt = rp.TombBuySearch(Condition,0);

            int StartRow = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int EndRow = StartRow + PageSize > dt.Rows.Count ? dt.Rows.Count : StartRow + PageSize;

            strXml.Append("<TABLE>");
            strXml.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            strXml.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXml.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartRow; i < EndRow; i++)
            {
                strXml.Append("<Item>");
                strXml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doSelect('" + dt.Rows[i]["ID"].ToString() + "');\" >选择</a>\n]]>");
                strXml.Append("</ID>");
                strXml.Append("<BusinessID CLASS=\"ColC\">");
                // The BusinessID link calls ReadNegotiationDetails with NegotiationID, a different
                // key from the ID used by doSelect and doView.
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                strXml.Append(dt.Rows[i]["BusinessID"].ToString());
                strXml.Append("</a>\n]]>");
                strXml.Append("</BusinessID>");
                strXml.Append("<CustomerName CLASS=\"ColC\">");
                strXml.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                strXml.Append("</CustomerName>");
                strXml.Append("<BusinessDate CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</BusinessDate>");
                strXml.Append("<StatusName CLASS=\"ColC\">");
                // StatusName is emitted as returned by the search, whereas RoomStatus further down
                // goes through GetStatusName.
                strXml.Append(dt.Rows[i]["StatusName"].ToString());
                strXml.Append("</StatusName>");
                strXml.Append("<PaidStatusName  CLASS=\"ColC\">");
                strXml.Append(dt.Rows[i]["PaidStatusName"].ToString());
                strXml.Append("</PaidStatusName>");
                strXml.Append("<ContractID CLASS=\"ColC\">");
                strXml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:doView('" + dt.Rows[i]["ID"] + "')\"  title=\"查看合同细信息\" class=\"Blue\">");
                strXml.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ContractID"].ToString()));
                strXml.Append("</a>\n]]>");
                strXml.Append("</ContractID>");
                strXml.Append("<ContractDate CLASS=\"ColC\">");
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</ContractDate>");
                strXml.Append("<ShouldChargeDate CLASS=\"ColC\">");
                // ShouldChargeDate follows the same empty-or-yyyy-MM-dd rule as the other dates.
                strXml.Append(PublicFuction.CNullToStr(dt.Rows[i]["ShouldChargeDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ShouldChargeDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</ShouldChargeDate>");
                strXml.Append("<HouseName >");
                strXml.Append(dt.Rows[i]["HouseName"].ToString());
                strXml.Append("</HouseName>");
     
                strXml.Append("<RoomStatus CLASS=\"ColC\">");
                strXml.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                strXml.Append("</RoomStatus>");

                

                // Amounts use the default ToString formatting and the ColR class, while the text
                // cells use ColC.
                strXml.Append("<ActualChargeSum CLASS=\"ColR\">");
                strXml.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                strXml.Append("</ActualChargeSum>");
                strXml.Append("<EarnestSum CLASS=\"ColR\">");
                strXml.Append(dt.Rows[i]["EarnestSum"].ToString());
                strXml.Append("</EarnestSum>");
              
                // IsSubmitCheck has three cases: 2 shows 已审核, 1 shows 已提交, and any other value,
                // null included, shows 待提交.
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    strXml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strXml.Append("已审核");
                    strXml.Append("</IsSubmitCheck>");
                    
                }
                else if(dt.Rows[i]["IsSubmitCheck"].ToString()=="1")
                {
                    strXml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strXml.Append("已提交");
                    strXml.Append("</IsSubmitCheck>");
                 
                }
                else
                {
                    strXml.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strXml.Append("待提交");
                    strXml.Append("</IsSubmitCheck>");
                 
                }
                            
                
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("无效");
                    strXml.Append("</IsCanceled>");
                }
                else
                {

                    strXml.Append("<IsCanceled CLASS=\"ColC\">");
                    strXml.Append("有效");
                    strXml.Append("</IsCanceled>");
                }
                strXml.Append("<OpDate CLASS=\"ColC\">");
                // OpDate tests ToString directly rather than CNullToStr; a DBNull also gives an
                // empty string there, so a null still renders as an empty cell.
                strXml.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                strXml.Append("</OpDate>");
                strXml.Append("<OpUserName CLASS=\"ColC\">");
                strXml.Append(dt.Rows[i]["OpUserName"].ToString());
                strXml.Append("</OpUserName>");
                strXml.Append("</Item>");
            }

            strXml.Append("</TABLE>");

            return GlobalObject.escape(strXml.ToString());
        }
    }
}
