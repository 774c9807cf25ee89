/*
 * Backs a paid-sales list page: Query pages SalesPaidSearch results in memory and returns an
 * escaped XML-like string of rows with HTML links, and doCancel reverses a payment through
 * SalesCancel. Rows offer the reversal link only when none of the closing flags is set and Status
 * is "5". The link is offered regardless of rights, and the Modify check for MenuID happens when
 * doCancel runs.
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

namespace WebRoot.MausoleumManagement.Finance
{
    public class SalesPaidList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;

        /// <summary>
        /// 界面权限控件传入参数
        /// </summary>
        private string MenuID = "202010";//财务销售收款

        /// <summary>
        /// Toolbar list built by InitAuthorization as an array-literal string; it is filled only on
        /// the first, non-postback request.
        /// </summary>
        public string Toolbar_Top = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration lets browser script call Query and doCancel on this page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SalesPaidList));
            if (!IsPostBack)
            {
                InitAuthorization();
            }
        }


        /// <summary>
        /// 初始化权限
        /// </summary>
        private void InitAuthorization()
        {
            COSystemLib.Base.Authorization AC = new COSystemLib.Base.Authorization(MenuID);
            Toolbar_Top = "[ ";
            // The search button needs Read, while reset and close always appear. The result is "[
            // [search],[clear],[close]]" or "[ [clear],[close]]", and the commas after search and
            // after clear keep both forms valid.
            if (AC.Read)
                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"],";

            Toolbar_Top += "[\"button_close\", 3, \"关闭\"]";
            Toolbar_Top += "]";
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
            // PageSize below 1 falls back to 20. CurrentPage arrives 1-based, becomes 0-based and
            // is floored at 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Finance.Payment myPayment = new LmglClass.Finance.Payment();
            DataTable DT = myPayment.SalesPaidSearch(Condition, 0);
            // A start past the end snaps to the last partial page. Example: 45 rows, size 20, page
            // 5 becomes index 4, 80 > 45, so the start is 40 and the end is capped at 45.
            int intBegin = CurrentPage * PageSize > DT.Rows.Count ? DT.Rows.Count - DT.Rows.Count % PageSize : CurrentPage * PageSize;
            int intEnd = intBegin + PageSize > DT.Rows.Count ? DT.Rows.Count : intBegin + PageSize;
            str.Append("<TABLE>");
            str.Append("<Count>" + DT.Rows.Count.ToString() + "</Count>");
            str.Append("<PageSize>" + PageSize.ToString()  + "</PageSize>");
            str.Append("<CurrentPage>" + CurrentPage.ToString()  + "</CurrentPage>");


            for (int i = intBegin; i < intEnd; i++)
            {
                str.Append("<Item>");
                str.Append("<ID CLASS=\"Col0\" CID=\"" + DT.Rows[i]["ID"].ToString() + "\">");
                str.Append("<![CDATA[\n<input type=checkbox value='" + DT.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                str.Append("</ID>");
                str.Append("<BusinessID CLASS=\"ColC\">");
                // The business number opens negotiation details by NegotiationID, while the
                // contract link below opens the record by the row ID.
                str.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:ReadNegotiationDetails('"
                + DT.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                str.Append(HttpUtility.HtmlEncode(DT.Rows[i]["BusinessID"].ToString()));
                str.Append("</a>\n]]>");
                str.Append("</BusinessID>");
                str.Append("<CustomerName CLASS=\"ColC\">");
                str.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(DT.Rows[i]["CustomerName"])));
                str.Append("</CustomerName>");
                str.Append("<StatusName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["StatusName"].ToString());
                str.Append("</StatusName>");
                str.Append("<PaidStatusName  CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["PaidStatusName"].ToString());
                str.Append("</PaidStatusName>");
                str.Append("<HouseName >");
                str.Append(DT.Rows[i]["HouseName"].ToString());
                str.Append("</HouseName>");
                str.Append("<RoomStatus CLASS=\"ColC\">");
                // Converts the RoomStatus code to its display name.
                str.Append(LmglClass.House.HouseInfo.GetStatusName (DT.Rows[i]["RoomStatus"].ToString()));
                str.Append("</RoomStatus>");
                str.Append("<ContractID CLASS=\"ColC\">");
                str.Append("<![CDATA[\n <a href=\"#GridList\" onclick=\"javascript:doView('");
                str.Append(DT.Rows[i]["ID"].ToString());
                str.Append("');\" >");
                str.Append(HttpUtility.HtmlEncode(DT.Rows[i]["ContractID"].ToString()));

                str.Append("</a>\n]]>");
                str.Append("</ContractID>");
                str.Append("<ActualChargeSum CLASS=\"ColR\">");
                str.Append(DT.Rows[i]["ActualChargeSum"].ToString());
                str.Append("</ActualChargeSum>");
                str.Append("<SubjectName CLASS=\"ColC\">");
                str.Append(DT.Rows[i]["SubjectName"].ToString());
                str.Append("</SubjectName>");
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
                 
                str.Append("<Action ><![CDATA[\n");
                // The reversal link needs IsDayClosing, IsCheck and IsClosing all "0" and Status
                // "5"; no Authorization is consulted while the rows are built.
                if (DT.Rows[i]["IsDayClosing"].ToString() == "0" && DT.Rows[i]["IsCheck"].ToString() == "0" && DT.Rows[i]["IsClosing"].ToString() == "0")
                {
                    if (DT.Rows[i]["Status"].ToString() == "5")
                    {
                        str.Append("<a  href=\"#GridList\" onclick=\"javascript:doCancel('"
                            + DT.Rows[i]["ID"].ToString() + "');\" >冲销</a>");
                    }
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
        /// 执行单个业务信息
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string doCancel(string ID)
        {
      
            string strRet = "0";

            // This is the only rights check on the reversal path. Without Modify the reply is "1|"
            // plus a message and nothing is reversed.
            if (!new COSystemLib.Base.AuthorizationNoMsg(MenuID).Modify)
                return "1|没有冲销权限！";
            COSystemLib.Base.ReturnCode rc = new ReturnCode();

            LmglClass.Finance.Payment myPay = new LmglClass.Finance.Payment();

            rc = myPay.SalesCancel(ID);
        
             // The reply takes the form "Code|Summary" from the ReturnCode that SalesCancel
             // returns.
             strRet = rc.Code.ToString() + "|" + rc.Summary.ToString();

              
            return strRet;
        }


    }
}
