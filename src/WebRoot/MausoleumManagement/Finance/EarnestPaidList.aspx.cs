/*
 * Serves a stand-alone collected-earnest grid with the same paging, XML-like row format and
 * Code|Summary cancel reply as EarnestList. Page_Load registers only this class with AjaxPro and
 * fills Toolbar_Top on first load. Query reads EarnestPaidSearch and emits one page of Item
 * elements, and doCancel passes a row ID to EarnestCancel.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using AjaxPro;
using System.Data;
using BPM.Client;
using Microsoft.JScript;
using COSystemLib.Base;

namespace WebRoot.MausoleumManagement.Finance
{
    public partial class EarnestPaidList : BasePage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;

        /// <summary>
        /// Same menu key as EarnestList, so both pages read the same permission entry.
        /// </summary>
        private string MenuID = "202015";
        public string Toolbar_Top = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(EarnestPaidList));
            if (!IsPostBack)
            {
                InitAuthorization();
            }
        }

        /// <summary>
        /// 按钮事件
        /// </summary>
        private void InitAuthorization()
        {
            // Read gates the search entry, and the close button entry with index 3 ends the array
            // without a trailing comma.
            COSystemLib.Base.Authorization a = new COSystemLib.Base.Authorization(MenuID);

            Toolbar_Top = "[ ";
            if (a.Read)
                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
                Toolbar_Top += "[\"button_clear\", 2, \"重置\"],";

                Toolbar_Top += "[\"button_close\", 3, \"关闭\"]";
             Toolbar_Top += "]";
        }

        /// <summary>
        /// 根据接收到的查询条件查询数 据 并 返回
        /// </summary>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            System.Text.StringBuilder ResultHtml = new System.Text.StringBuilder();
            // Same fallback and one-based to zero-based page conversion as EarnestList.Query; the
            // CurrentPage sent back is zero-based.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Finance.Payment clsData = new LmglClass.Finance.Payment();
            DataTable dt = clsData.EarnestPaidSearch(Condition);
            // Out-of-range pages are clamped to the last partial page: with 25 rows, PageSize 10
            // and page 4, 30 exceeds 25, which gives Start 20 and Stop 25.
            int Start = (CurrentPage * PageSize) > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : (CurrentPage * PageSize);
            int Stop = (Start + PageSize) > dt.Rows.Count ? dt.Rows.Count : (Start + PageSize);

            ResultHtml.Append("<TABLE>");
            ResultHtml.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            ResultHtml.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            ResultHtml.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = Start; i < Stop; i++)
            {
                //和Oracle的格式相同,为了默认添加函数使用了大写的
                ResultHtml.Append("<Item>");
                ResultHtml.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                ResultHtml.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                ResultHtml.Append("</ID>");

                ResultHtml.Append("<BusinessID CLASS=\"ColC\">");
                // NegotiationID is JavaScript-string encoded and then attribute encoded because it
                // sits as a quoted script argument inside an onclick attribute; BusinessID and
                // CustomerName below are HTML encoded.
                ResultHtml.Append("<![CDATA[\n<a href=\"#GridList\" onclick=\"javascript:ReadNegotiationDetails('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dt.Rows[i]["NegotiationID"].ToString())) + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                ResultHtml.Append(HttpUtility.HtmlEncode(dt.Rows[i]["BusinessID"].ToString()));
                ResultHtml.Append("</a>\n]]>");
                ResultHtml.Append("</BusinessID>");

                ResultHtml.Append("<CustomerName CLASS=\"ColC\">");
                ResultHtml.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                ResultHtml.Append("</CustomerName>");

                // This grid shows StatusName, a column the payment grid in EarnestList does not
                // have.
                ResultHtml.Append("<StatusName CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["StatusName"].ToString());
                ResultHtml.Append("</StatusName>");

                ResultHtml.Append("<PaidStatusName  CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["PaidStatusName"].ToString());
                ResultHtml.Append("</PaidStatusName>");

                ResultHtml.Append("<HouseName >");
                ResultHtml.Append(dt.Rows[i]["HouseName"].ToString());
                ResultHtml.Append("</HouseName>");

                ResultHtml.Append("<RoomStatus CLASS=\"ColC\">");
                ResultHtml.Append(LmglClass.House.HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString()));
                ResultHtml.Append("</RoomStatus>");

                ResultHtml.Append("<EarnestSum CLASS=\"ColR\">");
                ResultHtml.Append(dt.Rows[i]["EarnestSum"].ToString());
                ResultHtml.Append("</EarnestSum>");

                ResultHtml.Append("<SubjectName CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["SubjectName"].ToString());
                ResultHtml.Append("</SubjectName>");

                ResultHtml.Append("<ChargePaid CLASS=\"ColR\">");
                ResultHtml.Append(dt.Rows[i]["ChargePaid"].ToString());
                ResultHtml.Append("</ChargePaid>");

                ResultHtml.Append("<BillNo CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["BillNo"].ToString());
                ResultHtml.Append("</BillNo>");

                ResultHtml.Append("<RealDoDate CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["RealDoDate"].ToString());
                ResultHtml.Append("</RealDoDate>");

                ResultHtml.Append("<DealUserName CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["DealUserName"].ToString());
                ResultHtml.Append("</DealUserName>");

                ResultHtml.Append("<SquareTypeName CLASS=\"ColC\">");
                ResultHtml.Append(dt.Rows[i]["SquareTypeName"].ToString());
                ResultHtml.Append("</SquareTypeName>");

                ResultHtml.Append("<Action ><![CDATA[\n");
                // Same three flag tests as EarnestList.Query2, but the Status "5" branch tests
                // IsPaid "0" instead of PaidStatus "2", and the link is added from the row flags
                // alone, with no Authorization lookup.
                if (dt.Rows[i]["IsDayClosing"].ToString() == "0" 
                    && dt.Rows[i]["IsCheck"].ToString() == "0" 
                    && dt.Rows[i]["IsClosing"].ToString() == "0")
                {
                    if (dt.Rows[i]["Status"].ToString() == "4"
                        || (dt.Rows[i]["Status"].ToString() == "5" && dt.Rows[i]["IsPaid"].ToString() == "0"))
                    {
                        ResultHtml.Append("<a href=\"#GridList\" onclick=\"javascript:doCancel('" + dt.Rows[i]["ID"].ToString() + "');\" >冲销</a>");
                    }
                }
                ResultHtml.Append("\n]]></Action>");
                ResultHtml.Append("</Item>");
            }
            ResultHtml.Append("</TABLE>");
            // Escaped with JScript escape as in EarnestList, so the client must unescape the
            // result.
            return GlobalObject.escape(ResultHtml.ToString());
        }

        /// <summary>
        /// 设置冲销的信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string doCancel(string ID)
        {
            string Result = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Finance.Payment clsCI = new LmglClass.Finance.Payment();
            // Unlike EarnestList.doCancel, no permission check comes first; the ID goes straight
            // to EarnestCancel and the reply is its Code and Summary joined by a pipe.
            rc = clsCI.EarnestCancel(ID);
            Result = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return Result;
        }
    }
}
