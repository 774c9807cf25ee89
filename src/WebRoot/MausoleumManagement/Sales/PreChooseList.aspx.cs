/*
 * Serves a page that lists reservation records, with permission-dependent toolbar buttons and row
 * actions. Page_Load registers the class with AjaxPro so client script can call Query and Delete.
 * On the first load it reads the "action" query value and builds the toolbar array text from the
 * menu's permissions. Query takes a search condition from Choose.ChooseSearch, cuts one page from
 * the result and returns it as escaped XML-like markup. Delete checks the delete permission before
 * calling ChooseDelete and returns "code|message".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using Microsoft.JScript;

using LmglClass;


namespace WebRoot.MausoleumManagement.Sales
{
    public class PreChooseList : BasePage
    {
        protected HtmlForm paramForm;

        //菜单编号
        private string MenuID = "201512";
        /// <summary>
        /// Stays empty on postbacks. On first load it holds the array text built by
        /// InitAuthorization.
        /// </summary>
        public string Toolbar_Top = String.Empty;

        /// <summary>
        /// Only set on the first load. Postbacks keep the empty default.
        /// </summary>
        protected string action = String.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            //获取数据接口
            Utility.RegisterTypeForAjax(typeof(PreChooseList));

            if (!IsPostBack)
            {
                //当前操作: 报表查看
                action = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["action"]);

                //初始化本页面的按钮权限
                InitAuthorization();

            }
        }

        //------------------------------------
        //初始化本页面的按钮权限
        //------------------------------------
        private void InitAuthorization()
        {
            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization(MenuID);
            // With both Read and Add granted, this yields [ ["button_search", 1,
            // "查询"],["button_clear", 2, "重置"],["button_add", 3, "预留"]]. Search carries a trailing
            // comma and add a leading one, so the always-present clear entry keeps the list well
            // formed whichever permissions are missing.
            Toolbar_Top = "[ ";

            if (auth.Read) Toolbar_Top += "[\"button_search\", 1, \"查询\"],";    //查询
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";    //重置
            if (auth.Add) Toolbar_Top += ",[\"button_add\", 3, \"预留\"]";    //添加
            Toolbar_Top += "]";
        }

        //---------------------------
        //获取本页面的列表数据
        //---------------------------
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            // The Add rights of these two other menus decide, per row, whether the 预定 and 购买 links
            // are emitted.
            COSystemLib.Base.AuthorizationNoMsg auth=new COSystemLib.Base.AuthorizationNoMsg("201515");
            COSystemLib.Base.AuthorizationNoMsg auth_Tomb =new COSystemLib.Base.AuthorizationNoMsg("201520");

            System.Text.StringBuilder sbHTML = new System.Text.StringBuilder();

            // Zero or negative page sizes fall back to 20.
            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;    //AspNetPager的CurrentPage从1开始计数
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.Choose sContract = new LmglClass.Sales.Choose();
            DataTable tb = sContract.ChooseSearch(Condition);
            // Example with 45 rows and PageSize 20: a client page of 4 becomes index 3. Then 60 >
            // 45, so _begin = 45 - 45 % 20 = 40 and _end = 45, and the last partial page is
            // served. A page within range, such as index 1, gives rows 20 to 39.
            int _begin = CurrentPage * PageSize > tb.Rows.Count ? tb.Rows.Count - tb.Rows.Count % PageSize : CurrentPage * PageSize;
            int _end = (_begin + PageSize) > tb.Rows.Count ? tb.Rows.Count : (_begin + PageSize);
           
            sbHTML.Append("<TABLE>");
            // Count is the total match count, not the page's row count. CurrentPage is the
            // zero-based index after clamping at 0.
            sbHTML.Append("<Count>" + tb.Rows.Count.ToString() + "</Count>");
            sbHTML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sbHTML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = _begin; i < _end; i++)
            {
                sbHTML.Append("<Item>");
                sbHTML.Append("<ID CLASS=\"ColC\" CID=\"" + tb.Rows[i]["ID"].ToString() + "\">");
                // CDATA lets the checkbox HTML pass through the XML-like wrapper unparsed. The ID
                // value is inserted as is, not HTML-encoded.
                sbHTML.Append("<![CDATA[\n<input type=checkbox value='" + tb.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                sbHTML.Append("</ID>"); 
                sbHTML.Append("<BusinessID CLASS=\"ColC\">");
                sbHTML.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + tb.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                sbHTML.Append(HttpUtility.HtmlEncode(tb.Rows[i]["BusinessID"].ToString()));
                sbHTML.Append("</a>\n]]>");
                sbHTML.Append("</BusinessID>");
                sbHTML.Append("<CustomerName CLASS=\"ColC\">");
                sbHTML.Append(HttpUtility.HtmlEncode(COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["CustomerName"])));
                sbHTML.Append("</CustomerName>");
                sbHTML.Append("<BusinessDate CLASS=\"ColC\">");
                // A null or empty date produces an empty cell instead of a default date.
                sbHTML.Append(((COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["BusinessDate"]) == "") ? "" : COSystemLib.Base.PublicFuction.CNullToDate(tb.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd")));
                sbHTML.Append("</BusinessDate>");
                sbHTML.Append("<HouseName >");
                sbHTML.Append(HttpUtility.HtmlEncode(tb.Rows[i]["HouseName"].ToString()));
                sbHTML.Append("</HouseName>");
                sbHTML.Append("<ObligateDate CLASS=\"ColC\"><![CDATA[\n");
                // The "~" separator is appended only when a start date exists. The end date is
                // appended independently, so a row with only an end date shows it without a
                // separator.
                sbHTML.Append(((COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["ObligateStartDate"]) == "") ? "" :( COSystemLib.Base.PublicFuction.CNullToDate(tb.Rows[i]["ObligateStartDate"]).ToString("yyyy-MM-dd HH:mm")) + "~"));
                sbHTML.Append(((COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["ObligateEndDate"]) == "") ? "" : COSystemLib.Base.PublicFuction.CNullToDate(tb.Rows[i]["ObligateEndDate"]).ToString("yyyy-MM-dd HH:mm")));
                sbHTML.Append("\n]]></ObligateDate>");
                sbHTML.Append("<BllUserName CLASS=\"ColC\">");
                sbHTML.Append(HttpUtility.HtmlEncode(tb.Rows[i]["BllUserName"].ToString()));
                sbHTML.Append("</BllUserName>");
                sbHTML.Append("<OpUserName CLASS=\"ColC\">");
                sbHTML.Append(HttpUtility.HtmlEncode(tb.Rows[i]["OpUserName"].ToString()));
                sbHTML.Append("</OpUserName>");

                sbHTML.Append("<Action ><![CDATA[\n");
                // Only rows with Status "3" and IsCanceled "0" get editable actions. Every other
                // row gets just the 查看 link.
                if (tb.Rows[i]["Status"].ToString() == "3" && tb.Rows[i]["IsCanceled"].ToString() == "0")
                {
                    sbHTML.Append("<a href=\"javascript:doEdit('" + tb.Rows[i]["ID"].ToString() + "');\" >修改</a>");
                    if (auth.Add)
                    {
                        sbHTML.Append(" | <a href=\"javascript:doPreBuy('" + tb.Rows[i]["NegotiationID"].ToString() + "','" + tb.Rows[i]["HouseID"].ToString() + "');\" >预定</a>");
                    }
                    if (auth_Tomb.Add)
                    {
                        sbHTML.Append(" | <a href=\"javascript:doTombBuy('" + tb.Rows[i]["NegotiationID"].ToString() + "','" + tb.Rows[i]["HouseID"].ToString() + "');\" >购买</a>");
                    }
                    sbHTML.Append(" | <a href=\"javascript:doDelete('" + tb.Rows[i]["ID"].ToString() + "');\" >撤销</a>");
                }
                else
                {
                    sbHTML.Append("<a href=\"javascript:doView('" + tb.Rows[i]["ID"].ToString() + "');\" >查看</a>");
                }
                sbHTML.Append("\n]]></Action>");
                sbHTML.Append("</Item>");

            }
            sbHTML.Append("</TABLE>");
            // The whole payload is percent-encoded with JScript escape, so the client must
            // unescape it before parsing.
            return GlobalObject.escape(sbHTML.ToString());
        }

        #region 撤销
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Delete(string ID)
        {
            string result = "0";
           
            // Denied requests return code 1 with a message in the same "code|message" shape that
            // successful calls use.
            if (!new COSystemLib.Base.AuthorizationNoMsg(MenuID).Delete)
                return "1|没有撤销权限！";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.Choose sh = new LmglClass.Sales.Choose();
            rc = sh.ChooseDelete(ID);
            // Passes on the ReturnCode from ChooseDelete as "code|summary" for the client to split
            // on "|".
            result = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return result;
        }
        #endregion


    }
}
