/*
 * Serves AJAX calls for a tomb detail page. The page load checks that a HouseID came in on the
 * query string and reads the current user from session. The other public methods are AjaxPro
 * endpoints the browser calls. GetRoomInfo returns a room's attributes as a flat string of
 * key=value pairs. The five search methods share one pattern: fetch a DataTable for a condition
 * string, cut out one page of rows, build an XML string of items whose fields carry CLASS layout
 * hints, and return it in JScript escape form for the client to unescape and render.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Base;
using LmglClass;
using LmglClass.House;
using System.Text;
using LmglClass.Sales;

namespace WebRoot.MausoleumManagement.Tomb
{
    /// <summary>
    /// Page class whose AJAX methods are registered in Page_Load. Each method builds its own
    /// business object per call and keeps no state between calls, so they can be called in any
    /// order.
    /// </summary>
    public class HouseInfo : BasePage
    {
        /// <summary>
        /// Server controls from the page markup, bound by field name. TID is a hidden input on the
        /// form.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlInputHidden TID;

        /// <summary>
        /// Protected so the markup, whose generated class derives from this one, can read them.
        /// They are filled on every request, including postbacks and AJAX calls that run Page_Load.
        /// </summary>
        protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;

        /// <summary>
        /// Stays "0" on postbacks, because only the first load copies the query string value into
        /// it.
        /// </summary>
        protected string HouseID = "0";
        /// <summary>
        /// Every request registers the AJAX proxy and reads the user from session. Only the first
        /// GET checks the HouseID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Emits the client script proxy that lets browser code call the methods marked with
            // AjaxPro.AjaxMethod on this type.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(HouseInfo));
            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // Session must already hold UserID and UserName. If either entry is missing, ToString
            // on null throws before any of the page logic runs.
            UserID = Context.Session["UserID"].ToString(); //获取当前用户ID
            UserName = Context.Session["UserName"].ToString(); //获取当前用户名
            // Postbacks skip the parameter check and binding, so HouseID keeps its default on
            // those requests.
            if (!IsPostBack)
            {
                HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
                // An empty HouseID makes the page write a script that shows an alert and closes
                // the window.
                if (HouseID == "")
                {
                    Response.Write("<script>alert(\"传入的参数有误！\");window.close();</script>");
                    // Response.End stops the request here, so BindControl never runs without a
                    // HouseID.
                    Response.End();
                }

                // Runs only when HouseID is not empty.
                BindControl();

            }
        }


        private void BindControl()
        {
        }


        /// <summary>
        /// 加载房间信息
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetRoomInfo(string HouseID)
        {

            // The result is built by repeated string concatenation. Each pair is appended as
            // key=value followed by the section-sign separator.
            string ret = string.Empty;

            LmglClass.House.HouseInfo house = new LmglClass.House.HouseInfo();
            // The Hashtable comes from the house business object for the given id, so this method
            // does not use the page's HouseID field.
            Hashtable ht = house.GetRoomInfo(HouseID);

            // Hashtable enumeration order is not defined, so the client must find fields by key
            // and not by position. For example, {A=1, B=2} may come back as "B=2§A=1".
            foreach (string key in ht.Keys)
            {
                ret = ret + key + "=" + ht[key] + "§";
            }

            // Drops the trailing separator. An empty Hashtable leaves ret empty, and the guard
            // keeps Substring from being called with length -1.
            if (ret.Length > 0)
                ret = ret.Substring(0, ret.Length - 1);

            return ret;

        }

        /// <summary>
        /// 墓位选购查询
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string ChooseSearch(int PageSize, int CurrentPage, string Condition)
        {
            // The XML is built by hand. Values inside elements are written as they are unless they
            // are HTML-encoded or wrapped in CDATA.
            StringBuilder XmlString = new StringBuilder();

            // A PageSize of zero or less falls back to 20. Besides setting the default, this
            // prevents division by zero in the modulo that follows.
            PageSize = PageSize > 0 ? PageSize : 20;

            // The client sends a 1-based page number and this converts it to 0-based. Values of 0
            // or below clamp to the first page.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            LmglClass.Sales.Choose businessChoose = new LmglClass.Sales.Choose();

            // Start is CurrentPage*PageSize. When that passes the row count, Start snaps to the
            // first row of the last partial page. With 45 rows and PageSize 20, page 3 gives Start
            // 40 and End 45. Page 10 gives 180 > 45, so Start = 45 - 45%20 = 40 and End = 45.
            DataTable dt = businessChoose.ChooseSearch(Condition);
            //获取开始记录
            int Start = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            //获取结束记录
            int End = (Start + PageSize > dt.Rows.Count) ? dt.Rows.Count : Start + PageSize;
            //生成XML串
            XmlString.Append("<TABLE>");
            // Count is the total number of matching rows, not the rows on this page. The client
            // uses it to work out the page count.
            XmlString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            XmlString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The number sent back is the 0-based index after the decrement, so a client that
            // asked for page 3 receives 2. It is not changed when Start was clamped to the last
            // page.
            XmlString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            // Each row becomes one Item element. Child element names are the column keys the
            // client renders, and the CLASS attribute carries the cell alignment class.
            for (int i = Start; i < End; i++)
            {
                XmlString.Append("<Item>");
                // The ID cell holds an HTML link. It sits in CDATA so its markup passes through
                // the XML as text.
                XmlString.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                XmlString.Append("<a href=\"javascript:ViewChoose('" + dt.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位选购详细信息\" >查看</a>");

                XmlString.Append("\n]]></ID>");
                XmlString.Append("<BusinessID CLASS=\"ColC\">");
                // The NegotiationID value is placed straight into the JavaScript call inside the
                // anchor. The visible text is BusinessID.
                XmlString.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                XmlString.Append(dt.Rows[i]["BusinessID"].ToString());
                XmlString.Append("</a>\n]]>");
                XmlString.Append("</BusinessID>");
                XmlString.Append("<CustomerName CLASS=\"ColC\">");
                // CustomerName is HTML-encoded so characters such as < or & in the name do not
                // break the XML.
                XmlString.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                XmlString.Append("</CustomerName>");
                XmlString.Append("<BusinessDate CLASS=\"ColC\">");

                // An empty BusinessDate gives an empty cell. Otherwise the date is parsed and
                // written as yyyy-MM-dd.
                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</BusinessDate>");

                XmlString.Append("<StatusName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["StatusName"].ToString());
                XmlString.Append("</StatusName>");

                XmlString.Append("<PaidStatusName  CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["PaidStatusName"].ToString());
                XmlString.Append("</PaidStatusName>");

                XmlString.Append("<HouseName >");
                XmlString.Append(dt.Rows[i]["HouseName"].ToString());
                XmlString.Append("</HouseName>");

                // Only the string "1" counts as canceled and shows 无效. Any other value, including
                // an empty one, shows 有效.
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("无效");
                    XmlString.Append("</IsCanceled>");
                }
                else
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("有效");
                    XmlString.Append("</IsCanceled>");
                }

                XmlString.Append("<OpDate CLASS=\"ColC\">");
                // OpDate is checked with ToString rather than CNullToStr. A database null value
                // turns into an empty string here, so those rows get an empty cell.
                XmlString.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</OpDate>");

                XmlString.Append("<OpUserName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpUserName"].ToString());
                XmlString.Append("</OpUserName>");

                XmlString.Append("</Item>");
            }
            XmlString.Append("</TABLE>");
            // JScript escape turns non-ASCII characters such as the Chinese labels into %uXXXX
            // sequences. The client must unescape the string before parsing it as XML.
            return Microsoft.JScript.GlobalObject.escape(XmlString.ToString());
        }

        /// <summary>
        /// 墓位预留查询
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string PreChooseSearch(int PageSize, int CurrentPage, string Condition)
        {
            // Builds the same paged XML as ChooseSearch from the same query call. It differs in
            // the view link target and in the extra ObligateDate cell.
            StringBuilder XmlString = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.Choose businessChoose = new LmglClass.Sales.Choose();

            DataTable dt = businessChoose.ChooseSearch(Condition);
            //获取开始记录
            int Start = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            //获取结束记录
            int End = (Start + PageSize > dt.Rows.Count) ? dt.Rows.Count : Start + PageSize;
            //生成XML串
            XmlString.Append("<TABLE>");
            XmlString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            XmlString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            XmlString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            for (int i = Start; i < End; i++)
            {
                XmlString.Append("<Item>");
                XmlString.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The link calls ViewPreChoose with the row ID, unlike ChooseSearch, which calls
                // ViewChoose.
                XmlString.Append("<a href=\"javascript:ViewPreChoose('" + dt.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位预留详细信息\" >查看</a>");

                XmlString.Append("\n]]></ID>");
                XmlString.Append("<BusinessID CLASS=\"ColC\">");
                XmlString.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                XmlString.Append(dt.Rows[i]["BusinessID"].ToString());
                XmlString.Append("</a>\n]]>");
                XmlString.Append("</BusinessID>");
                XmlString.Append("<CustomerName CLASS=\"ColC\">");
                XmlString.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                XmlString.Append("</CustomerName>");
                XmlString.Append("<BusinessDate CLASS=\"ColC\">");

                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</BusinessDate>");

                XmlString.Append("<StatusName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["StatusName"].ToString());
                XmlString.Append("</StatusName>");

                XmlString.Append("<PaidStatusName  CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["PaidStatusName"].ToString());
                XmlString.Append("</PaidStatusName>");

                XmlString.Append("<HouseName >");
                XmlString.Append(dt.Rows[i]["HouseName"].ToString());
                XmlString.Append("</HouseName>");
                // ObligateDate is a range written as start~end in yyyy-MM-dd HH:mm. It is wrapped
                // in CDATA like the link cells.
                XmlString.Append("<ObligateDate CLASS=\"ColC\"><![CDATA[\n");
                // The tilde is appended only when a start date exists. With only an end date, the
                // cell holds just the end date with no separator.
                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["ObligateStartDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ObligateStartDate"]).ToString("yyyy-MM-dd HH:mm") + "~");
                // An empty end date leaves the cell as "start~" when a start date is present, or
                // empty when neither date is set.
                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["ObligateEndDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ObligateEndDate"]).ToString("yyyy-MM-dd HH:mm"));
                XmlString.Append("\n]]></ObligateDate>");
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("无效");
                    XmlString.Append("</IsCanceled>");
                }
                else
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("有效");
                    XmlString.Append("</IsCanceled>");
                }

                XmlString.Append("<OpDate CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</OpDate>");

                XmlString.Append("<OpUserName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpUserName"].ToString());
                XmlString.Append("</OpUserName>");

                XmlString.Append("</Item>");
            }
            XmlString.Append("</TABLE>");
            // The result is escaped in the same way as the other searches, so the client decodes
            // every search result the same way.
            return Microsoft.JScript.GlobalObject.escape(XmlString.ToString());
        }

        /// <summary>
        /// 墓位预定查询
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string PreBuySearch(int PageSize, int CurrentPage, string Condition)
        {
            // Pages through TombBuySearch results using the same Start/End rules as the other
            // searches.
            StringBuilder XmlString = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy businessTombBuy = new LmglClass.Sales.TombBuy();

            // The second argument 0 is passed as it stands. TombBuySearch below makes the same
            // call with the same value.
            DataTable dt = businessTombBuy.TombBuySearch(Condition, 0);
            //获取开始记录
            int Start = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            //获取结束记录
            int End = (Start + PageSize > dt.Rows.Count) ? dt.Rows.Count : Start + PageSize;
            //生成XML串
            XmlString.Append("<TABLE>");
            XmlString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            XmlString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            XmlString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            for (int i = Start; i < End; i++)
            {
                XmlString.Append("<Item>");
                XmlString.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The view link calls ViewPreBuy with the row ID.
                XmlString.Append("<a href=\"javascript:ViewPreBuy('" + dt.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位预定详细信息\" >查看</a>");

                XmlString.Append("\n]]></ID>");
                XmlString.Append("<BusinessID CLASS=\"ColC\">");
                XmlString.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                XmlString.Append(dt.Rows[i]["BusinessID"].ToString());
                XmlString.Append("</a>\n]]>");
                XmlString.Append("</BusinessID>");
                XmlString.Append("<CustomerName CLASS=\"ColC\">");
                XmlString.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                XmlString.Append("</CustomerName>");
                XmlString.Append("<BusinessDate CLASS=\"ColC\">");

                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</BusinessDate>");

                XmlString.Append("<StatusName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["StatusName"].ToString());
                XmlString.Append("</StatusName>");

                XmlString.Append("<PaidStatusName  CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["PaidStatusName"].ToString());
                XmlString.Append("</PaidStatusName>");

                XmlString.Append("<HouseName >");
                XmlString.Append(dt.Rows[i]["HouseName"].ToString());
                XmlString.Append("</HouseName>");
                // EarnestSum is written as the raw ToString of the column, with no number format.
                // ColR marks the cell for right alignment, unlike the centered ColC cells.
                XmlString.Append("<EarnestSum CLASS=\"ColR\">");
                XmlString.Append(dt.Rows[i]["EarnestSum"].ToString());
                XmlString.Append("</EarnestSum>");
                // Same start~end range logic as in PreChooseSearch. The tilde appears only when a
                // start date is present.
                XmlString.Append("<ObligateDate CLASS=\"ColC\"><![CDATA[\n");
                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["ObligateStartDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ObligateStartDate"]).ToString("yyyy-MM-dd HH:mm") + "~");
                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["ObligateEndDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ObligateEndDate"]).ToString("yyyy-MM-dd HH:mm"));
                XmlString.Append("\n]]></ObligateDate>");
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("无效");
                    XmlString.Append("</IsCanceled>");
                }
                else
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("有效");
                    XmlString.Append("</IsCanceled>");
                }

                XmlString.Append("<OpDate CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</OpDate>");

                XmlString.Append("<OpUserName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpUserName"].ToString());
                XmlString.Append("</OpUserName>");

                XmlString.Append("</Item>");
            }
            XmlString.Append("</TABLE>");
            // The result is escaped with JScript escape, as in the other searches.
            return Microsoft.JScript.GlobalObject.escape(XmlString.ToString());
        }


        /// <summary>
        /// 墓位购买查询
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string TombBuySearch(int PageSize, int CurrentPage, string Condition)
        {
            // Shares its data source call with PreBuySearch. It adds the contract number and the
            // price and charge columns, and leaves out the ObligateDate range.
            StringBuilder XmlString = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.TombBuy businessTombBuy = new LmglClass.Sales.TombBuy();

            DataTable dt = businessTombBuy.TombBuySearch(Condition, 0);
            //获取开始记录
            int Start = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            //获取结束记录
            int End = (Start + PageSize > dt.Rows.Count) ? dt.Rows.Count : Start + PageSize;
            //生成XML串
            XmlString.Append("<TABLE>");
            XmlString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            XmlString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            XmlString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            for (int i = Start; i < End; i++)
            {
                XmlString.Append("<Item>");
                XmlString.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The view link calls ViewTombBuy with the row ID.
                XmlString.Append("<a href=\"javascript:ViewTombBuy('" + dt.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位购买详细信息\" >查看</a>");

                XmlString.Append("\n]]></ID>");
                // ContractID has no CLASS attribute, so it gets no alignment hint. HouseName is
                // the same.
                XmlString.Append("<ContractID >");
                XmlString.Append(dt.Rows[i]["ContractID"].ToString());
                XmlString.Append("</ContractID>");
                XmlString.Append("<BusinessID CLASS=\"ColC\">");
                XmlString.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                XmlString.Append(dt.Rows[i]["BusinessID"].ToString());
                XmlString.Append("</a>\n]]>");
                XmlString.Append("</BusinessID>");
                XmlString.Append("<CustomerName CLASS=\"ColC\">");
                XmlString.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                XmlString.Append("</CustomerName>");
                XmlString.Append("<BusinessDate CLASS=\"ColC\">");

                XmlString.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</BusinessDate>");

                XmlString.Append("<StatusName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["StatusName"].ToString());
                XmlString.Append("</StatusName>");

                XmlString.Append("<PaidStatusName  CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["PaidStatusName"].ToString());
                XmlString.Append("</PaidStatusName>");

                XmlString.Append("<HouseName >");
                XmlString.Append(dt.Rows[i]["HouseName"].ToString());
                XmlString.Append("</HouseName>");
                // TombPrice, ActualChargeSum and EarnestSum are raw ToString values in ColR cells,
                // so their decimal format comes from the column type and the server culture.
                XmlString.Append("<TombPrice CLASS=\"ColR\">");
                XmlString.Append(dt.Rows[i]["TombPrice"].ToString());
                XmlString.Append("</TombPrice>");
                XmlString.Append("<ActualChargeSum CLASS=\"ColR\">");
                XmlString.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                XmlString.Append("</ActualChargeSum>");
                XmlString.Append("<EarnestSum CLASS=\"ColR\">");
                XmlString.Append(dt.Rows[i]["EarnestSum"].ToString());
                XmlString.Append("</EarnestSum>");

                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("无效");
                    XmlString.Append("</IsCanceled>");
                }
                else
                {
                    XmlString.Append("<IsCanceled CLASS=\"ColC\">");
                    XmlString.Append("有效");
                    XmlString.Append("</IsCanceled>");
                }

                XmlString.Append("<OpDate CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</OpDate>");

                XmlString.Append("<OpUserName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpUserName"].ToString());
                XmlString.Append("</OpUserName>");

                XmlString.Append("</Item>");
            }
            XmlString.Append("</TABLE>");
            // The result is escaped with JScript escape, as in the other searches.
            return Microsoft.JScript.GlobalObject.escape(XmlString.ToString());
        }

        /// <summary>
        /// 房间修改历史查询
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string RoomStatusHistorySearch(int PageSize, int CurrentPage, string Condition)
        {
            // Lists room status changes. It uses the same paging but puts a row number in place of
            // a view link.
            StringBuilder XmlString = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.House.HouseInfo businessHouseInfo = new LmglClass.House.HouseInfo();

            // The rows come from the house business object rather than a sales object, filtered by
            // the Condition string as the other searches are.
            DataTable dt = businessHouseInfo.GetRoomStatusHistory(Condition);
            //获取开始记录
            int Start = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            //获取结束记录
            int End = (Start + PageSize > dt.Rows.Count) ? dt.Rows.Count : Start + PageSize;
            //生成XML串
            XmlString.Append("<TABLE>");
            XmlString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            XmlString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            XmlString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            for (int i = Start; i < End; i++)
            {
                XmlString.Append("<Item>");
                XmlString.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The ID cell is a running 1-based row number across pages. With PageSize 20, the
                // second page shows 21 to 40.
                XmlString.Append((i + 1).ToString());
                XmlString.Append("\n]]></ID>");
                XmlString.Append("<SubjectCode CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["SubjectCode"].ToString());
                XmlString.Append("</SubjectCode>");
                XmlString.Append("<OrgRoomStatus CLASS=\"ColC\">");
                // The stored status codes for the old and new status are turned into display names
                // by the static GetStatusName before output.
                XmlString.Append(LmglClass.House.HouseInfo.GetStatusName(PublicFuction.CNullToStr(dt.Rows[i]["OrgRoomStatus"])));
                XmlString.Append("</OrgRoomStatus>");


                XmlString.Append("<NowRoomStatus CLASS=\"ColC\">");
                XmlString.Append(LmglClass.House.HouseInfo.GetStatusName(PublicFuction.CNullToStr(dt.Rows[i]["NowRoomStatus"])));
                XmlString.Append("</NowRoomStatus>");

                XmlString.Append("<Remark>");
                // Remark is free text, so it is HTML-encoded like CustomerName to keep the XML
                // well formed.
                XmlString.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["Remark"])));
                XmlString.Append("</Remark>");

                XmlString.Append("<OpDate CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["OpDate"].ToString() == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                XmlString.Append("</OpDate>");

                XmlString.Append("<UserName CLASS=\"ColC\">");
                XmlString.Append(dt.Rows[i]["UserName"].ToString());
                XmlString.Append("</UserName>");

                XmlString.Append("</Item>");
            }
            XmlString.Append("</TABLE>");
            // The result is escaped with JScript escape, as in the other searches.
            return Microsoft.JScript.GlobalObject.escape(XmlString.ToString());
        }
    }
}
