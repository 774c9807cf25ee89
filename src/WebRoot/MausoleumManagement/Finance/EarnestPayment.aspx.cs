/*
 * Serves the page for taking an earnest (deposit) payment on one negotiation, given by the ID
 * query string. Page_Load registers the page with AjaxPro, records the date and the session user,
 * checks that ID was passed and fills the payment-method drop-down. Everything else happens
 * through the AjaxPro methods, which client script calls by name: sales info, customer names,
 * paged XML lists of charge details with ChargeItemID 2 and 4, bill-number checks, and the payment
 * itself, handed to Payment.DoEarnestPayment. Negotiation IDs go through ToSafeID before being
 * joined into SQL text, and most string results are passed through JScript escape, so the client
 * has to unescape them.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data;

using COSystemLib;
using COSystemLib.Base;

using LmglClass;
using LmglClass.Sales;
using LmglClass.Finance;

namespace WebRoot.MausoleumManagement.Finance
{
    public class EarnestPayment : BasePage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlSelect SquareTypeID;
        protected HtmlInputHidden TID;

        protected string CurrDate = string.Empty;  //当前日期
        protected string UserID = string.Empty;   //当前用户编码
        protected string UserName = string.Empty;   //当前用户姓名

        //获得传进的参数
        protected string sID = "0"; //交易ID

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the page's AjaxMethod members stay
            // callable from the client.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(EarnestPayment));

            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // The session must already hold UserID and UserName; a missing key makes ToString
            // throw before any other work happens.
            UserID = Session["UserID"].ToString();
            UserName = Session["UserName"].ToString();

            // sID is only read from the query string on the first load; on a postback it stays
            // "0".
            if (!IsPostBack)
            {
                //传进的参数
                sID = PublicFuction.CNullToStr(Request.QueryString["ID"]);
                if (sID == "")
                {
                    // An empty or missing ID shows an alert and closes the window; Response.End
                    // stops the request here, so BindControl is not reached.
                    Response.Write("<script>alert(\"传入的参数有误！\");window.close();</script>");
                    Response.End();
                }
                BindControl();
            }
        }

        /// <summary>
        /// Fills the SquareTypeID select from System_ParamValue rows of one parameter type, using
        /// the ParamValueName and ParamValue columns.
        /// </summary>
        private void BindControl()
        {
            BindData bd = new BindData();
            //支付方式
            bd.BindDataForHtml(SquareTypeID, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20201005' ");

        }

        //将编号转为数字，防止SQL注入
        private static string ToSafeID(string value)
        {
            // When TryParse fails, id stays 0, so null, empty, non-numeric or out-of-range input
            // all become "0". For example "12abc" gives "0", while " 42" gives "42" because the
            // default integer style allows surrounding spaces. Only an optional minus sign and
            // digits can reach the SQL text.
            long id;
            long.TryParse(value, out id);
            return id.ToString();
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetSalesInfo(string ID)
        {
            // The ID is passed to TombBuy.GetSalesInfo as given, without ToSafeID.
            string strReturn = string.Empty;

            TombBuy TombBuy = new TombBuy();
            System.Collections.Hashtable htSalesInfo = TombBuy.GetSalesInfo(ID);

            // Builds key=value pairs separated by §, for example "A=1§B=2"; the order follows
            // Hashtable enumeration, which is not fixed.
            foreach (string val in htSalesInfo.Keys)
            {
                strReturn += val + "=" + htSalesInfo[val] + "§";
            }
            // Drops the trailing separator; an empty hashtable returns "".
            if (strReturn.Length > 0)
                strReturn = strReturn.Substring(0, strReturn.Length - 1);

            return strReturn;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetCustomerUserNameListByNID(string NID)
        {
            StringBuilder sb_XML = new StringBuilder();

            // Picks the names of the customers linked to the negotiation, in the order the links
            // were added.
            string strSQL = "select b.CustomerName" +
                            " from Lmgl_Charge_NegotiationCustomerUser a" +
                            " inner join Lmgl_Tenement_CustomerInfo b on b.ID = a.CustomerUserID" +
                            " where a.NegotiationID = " + ToSafeID(NID) + "" +
                            " order by a.ID asc" +
                            "";
            DataTable CustomerUserList_dt = new DataTable();
            DataSource.Query(strSQL, null, CustomerUserList_dt);

            string CustomerNames = "";
            // Each name is followed by a space, so the result ends with one; no rows give an empty
            // string.
            for (int i = 0; i < CustomerUserList_dt.Rows.Count; i++)
            {
                CustomerNames += PublicFuction.CNullToStr(CustomerUserList_dt.Rows[i]["CustomerName"]) + " ";
            }
            // Escaped so non-ASCII names survive the trip to the client script.
            return Microsoft.JScript.GlobalObject.escape(CustomerNames);
        }

        //根据NID获得收费标准
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetChargeStandardByNID(int PageSize, int CurrentPage, string NID)
        {
            StringBuilder sb_XML = new StringBuilder();

            // A page size of zero or less falls back to 20.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number; it is turned into a 0-based index, and any
            // value below 1 becomes page 0.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            // Left joins keep charge rows whose item or price-unit lookup is missing; those names
            // then come back empty.
            string strSQL = "select a.*,b.ChargeID as ChargeIDNum,b.ChargeName,b.Specification,e.ParamValueName as ChargeItemName,f.ParamValueName as PriceUnitName" +
                            " from Lmgl_Charge_CustomerChargeDetail a" +
                            " inner join Lmgl_Charge_ChargeStandard b on b.ID = a.ChargeID" +
                            " left join System_ParamValue e on e.ParamValue = b.ChargeItemID and e.ParamTypeID = '20150505'" +
                            " left join System_ParamValue f on f.ParamValue = b.PriceUnit and f.ParamTypeID = '20150510'" +
                            " where a.NegotiationID = " + ToSafeID(NID) + " and a.ChargeItemID = 2 and a.IsFollCharge = 0" +
                            "";
            DataTable ChargeDetail_dt = new DataTable();
            DataSource.Query(strSQL, null, ChargeDetail_dt);

            // If the page would start past the end, it moves to the start of the last partial
            // page. With 45 rows, size 20 and page 4, the offset is 60 > 45, so first = 45 - 5 =
            // 40 and last = 45. With 40 rows the same request gives first = 40, and an offset
            // equal to the count (page 3) also starts at 40, so both return no items.
            int first = (CurrentPage * PageSize) > ChargeDetail_dt.Rows.Count ? ChargeDetail_dt.Rows.Count - (ChargeDetail_dt.Rows.Count % PageSize) : (CurrentPage * PageSize);
            int last = first + PageSize > ChargeDetail_dt.Rows.Count ? ChargeDetail_dt.Rows.Count : first + PageSize;

            sb_XML.Append("<TABLE>");
            // The total row count lets the client work out the number of pages.
            sb_XML.Append("<Count>" + ChargeDetail_dt.Rows.Count.ToString() + "</Count>");
            sb_XML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb_XML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = first; i < last; i++)
            {

                sb_XML.Append("<Item>");
                sb_XML.Append("<ID  CLASS=\"ColC\">");
                // The number is the row's 1-based position in the whole result, not within the
                // page.
                sb_XML.Append((i + 1).ToString());
                sb_XML.Append("</ID>");

                sb_XML.Append("<ChargeID  CLASS=\"ColC\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["ChargeIDNum"]));
                sb_XML.Append("</ChargeID>");

                sb_XML.Append("<ChargeName  CLASS=\"ColL\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["ChargeName"]));
                sb_XML.Append("</ChargeName>");

                sb_XML.Append("<Specification CLASS=\"ColL\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Specification"]));
                sb_XML.Append("</Specification>");

                sb_XML.Append("<PriceUnitName CLASS=\"ColC\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["PriceUnitName"]));
                sb_XML.Append("</PriceUnitName>");

                sb_XML.Append("<Amount CLASS=\"ColR\">");
                // Amount is rounded to a whole number, while the money columns below keep two
                // decimals.
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Amount"])).ToString("0"));
                sb_XML.Append("</Amount>");

                sb_XML.Append("<Price CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Price"])).ToString("0.00"));
                sb_XML.Append("</Price>");

                sb_XML.Append("<Discount CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Discount"])).ToString("0.00"));
                sb_XML.Append("</Discount>");

                sb_XML.Append("<ActualChargeSum CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["ActualChargeSum"])).ToString("0.00"));
                sb_XML.Append("</ActualChargeSum>");

                // IsPaid "2" means paid, "1" partly paid, and any other value, empty included,
                // shows as unpaid.
                if (PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["IsPaid"]) == "2")
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("已付款");
                    sb_XML.Append("</IsPaid>");
                }
                else if (PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["IsPaid"]) == "1")
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("部分付款");
                    sb_XML.Append("</IsPaid>");
                }
                else
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("未付款");
                    sb_XML.Append("</IsPaid>");
                }
                sb_XML.Append("</Item>");
            }

            sb_XML.Append("</TABLE>");
            // The whole XML string is escaped in one piece, so the client unescapes it before
            // parsing.
            return Microsoft.JScript.GlobalObject.escape(sb_XML.ToString());
        }

        //定金交纳
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string DoEarnestPayment(string insert_string)
        {
            // Payment.DoEarnestPayment receives insert_string unchanged and always overwrites this
            // initial value.
            string strReturn = "0";

            ReturnCode rc = new ReturnCode();

            Payment Payment = new Payment();
            rc = Payment.DoEarnestPayment(insert_string);
            // The client gets the return code and summary joined by "|".
            strReturn = rc.Code.ToString() + "|" + rc.Summary.ToString();

            return strReturn;
        }

        //验证票据编号是否可用
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string CheckBillNum(string BillNum, string IsReceipt)
        {
            string strReturn = string.Empty;
            // Sent back unchanged unless the bill number check returns "-3".
            string BillFund = "0.00";
            try
            {
                Payment Payment = new Payment();
                strReturn = Payment.CheckBillNum(BillNum, IsReceipt);

                // Only the "-3" result looks up the amount already recorded for that bill.
                if (strReturn == "-3")
                {
                    BillFund = Payment.GetBillFund(BillNum, IsReceipt);
                }
            }
            catch (Exception ex)
            {
                // On an exception the message replaces the status code, and BillFund keeps
                // whatever value it had, "0.00" if GetBillFund threw.
                strReturn = ex.Message;
            }
            // The reply has the form status§amount and is escaped as a whole.
            return Microsoft.JScript.GlobalObject.escape(strReturn + "§" + BillFund);
        }

        //根据NID获得维护费
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetMaintenanceInfoByNID(int PageSize, int CurrentPage, string NID)
        {
            StringBuilder sb_XML = new StringBuilder();

            // Paging input is normalised as in GetChargeStandardByNID: a size of 20 when none is
            // given, and a 0-based page clamped at 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            // Reads only the detail table; unlike the charge-standard list it joins no lookup
            // tables.
            string strSQL = "select a.*" +
                            " from Lmgl_Charge_CustomerChargeDetail a" +
                            " where a.NegotiationID = " + ToSafeID(NID) + " and a.ChargeItemID = 4 and a.IsFollCharge = 0" +
                            "";
            DataTable ChargeDetail_dt = new DataTable();
            DataSource.Query(strSQL, null, ChargeDetail_dt);

            // Same page bounds as in GetChargeStandardByNID, so a page past the end shows the last
            // partial page, or nothing when the row count divides evenly by the page size.
            int first = (CurrentPage * PageSize) > ChargeDetail_dt.Rows.Count ? ChargeDetail_dt.Rows.Count - (ChargeDetail_dt.Rows.Count % PageSize) : (CurrentPage * PageSize);
            int last = first + PageSize > ChargeDetail_dt.Rows.Count ? ChargeDetail_dt.Rows.Count : first + PageSize;

            sb_XML.Append("<TABLE>");
            sb_XML.Append("<Count>" + ChargeDetail_dt.Rows.Count.ToString() + "</Count>");
            sb_XML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb_XML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = first; i < last; i++)
            {

                sb_XML.Append("<Item>");
                sb_XML.Append("<ID  CLASS=\"ColC\">");
                sb_XML.Append((i + 1).ToString());
                sb_XML.Append("</ID>");

                sb_XML.Append("<CalcStartDate  CLASS=\"ColC\">");
                // Empty start or end dates stay empty; any other value is parsed and written as
                // yyyy-MM-dd.
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["CalcStartDate"]) == "" ? "" : Convert.ToDateTime(ChargeDetail_dt.Rows[i]["CalcStartDate"]).ToString("yyyy-MM-dd"));
                sb_XML.Append("</CalcStartDate>");

                sb_XML.Append("<CalcEndDate  CLASS=\"ColC\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["CalcEndDate"]) == "" ? "" : Convert.ToDateTime(ChargeDetail_dt.Rows[i]["CalcEndDate"]).ToString("yyyy-MM-dd"));
                sb_XML.Append("</CalcEndDate>");

                sb_XML.Append("<Price CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Price"])).ToString("0.00"));
                sb_XML.Append("</Price>");

                sb_XML.Append("<Discount CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Discount"])).ToString("0.00"));
                sb_XML.Append("</Discount>");

                sb_XML.Append("<ActualChargeSum CLASS=\"ColR\">");
                sb_XML.Append(Convert.ToDouble(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["ActualChargeSum"])).ToString("0.00"));
                sb_XML.Append("</ActualChargeSum>");

                sb_XML.Append("<Remark CLASS=\"ColL\">");
                sb_XML.Append(PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["Remark"]));
                sb_XML.Append("</Remark>");

                // Uses the same IsPaid mapping as the charge-standard list.
                if (PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["IsPaid"]) == "2")
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("已付款");
                    sb_XML.Append("</IsPaid>");
                }
                else if (PublicFuction.CNullToStr(ChargeDetail_dt.Rows[i]["IsPaid"]) == "1")
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("部分付款");
                    sb_XML.Append("</IsPaid>");
                }
                else
                {
                    sb_XML.Append("<IsPaid CLASS=\"ColC\">");
                    sb_XML.Append("未付款");
                    sb_XML.Append("</IsPaid>");
                }
                sb_XML.Append("</Item>");
            }

            sb_XML.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(sb_XML.ToString());
        }
    }
}
