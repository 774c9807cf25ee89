/*
 * Serves a coupon-issuing list page. Page_Load registers the class with AjaxPro and, on first load
 * only, builds the toolbar array that the markup reads from Toolbar_Top. Client script then calls
 * Query for one page of coupons as an XML-like string of TABLE, Count, PageSize, CurrentPage and
 * Item elements, encoded with the JScript escape function. It calls SubmitCheck to pass a coupon
 * id and a step to the business layer. Both Ajax methods only read session state and create their
 * own CouponsBll per call.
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
using COSystemLib;
using COSystemLib.Base;
using System.Data.OleDb;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;
using DevExpress.XtraPrinting;
using Microsoft.JScript;
namespace webroot.MausoleumManagement.Coupons
{
    public partial class CouponsSend : WebRoot.BasePage
    {
        /// <summary>
        /// Menu identifier handed to Authorization; Query repeats the same literal rather than
        /// reading this field, so both must change together.
        /// </summary>
        private string MenuID = "201705";
        protected string Toolbar_Top = string.Empty;

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the client proxy for
            // Query and SubmitCheck is always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CouponsSend));

            if (!IsPostBack)
            {
                InitAuthorization(MenuID);
            }
        }
        /// <summary>
        /// 初始化权限
        /// </summary>
        private void InitAuthorization(string menuId)
        {
            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization(MenuID);

            // Toolbar is an array of [button id, number, caption] entries; the last entry has no
            // trailing comma, so adding a button means adding a comma before it.
            Toolbar_Top =  "[ ";
            Toolbar_Top += "[\"btnSearch\", 1, \"查询\"],";
            Toolbar_Top += "[\"btnReset\", 2, \"重置\"],";
            Toolbar_Top += "[\"btnBatchAdd\", 4, \"批量发放\"]";
            Toolbar_Top += "]";
        }

        /// <summary>
        /// 根据查询条件返回查询结果
        /// </summary>
        /// <param name="PageSize">一页显示的行数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="condition">查询条件</param>
        /// <returns>查询结果</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(int PageSize, int CurrentPage, string condition)
        {
            StringBuilder sb = new StringBuilder(258);
            // Non-positive page sizes fall back to 20 rows; the page number arrives one-based and
            // becomes zero-based, clamped at 0.
            PageSize = PageSize > 0 ? PageSize : 20;

            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Coupons.CouponsBll bll = new LmglClass.Coupons.CouponsBll();
            DataTable dt = bll.GetCoupons(condition);
            // When the requested page starts past the last row, iMin snaps to the start of the
            // final partial page: 45 rows, size 20, page 5 gives index 4, 80 > 45, so iMin = 45 -
            // 45 % 20 = 40 and iMax = 45.
            int iMin = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int iMax = iMin + PageSize > dt.Rows.Count ? dt.Rows.Count : iMin + PageSize;

            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The CurrentPage written here is the zero-based value, not the number the client
            // sent.
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization("201705");
            string PageAllId;
            string sIsSubmitCheck;
            for (int i = iMin; i < iMax; i++)
            {
                PageAllId = dt.Rows[i]["ID"].ToString();
                sIsSubmitCheck = dt.Rows[i]["IsSubmitCheck"].ToString();
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // The checkbox value packs the row ID and its IsSubmitCheck flag as 'id|flag', so
                // client script can split on the bar to get both without another call.
                sb.AppendFormat("<![CDATA[\n<input type=checkbox value='{0}|{1}' ID=\"cbxId{0}\" name=\"cbxId\" style=\"border:0:padding:0;\">\n]]>",PageAllId, sIsSubmitCheck);
                sb.Append("</ID>");
                sb.Append("<ID CLASS=\"Col0\">");
                // The running number is the absolute row index plus one, so numbering continues
                // across pages.
                sb.AppendFormat("<![CDATA[\n{0}\n]]>", i + 1);
                sb.Append("</ID>");

                sb.Append("<CouponsNo CLASS=\"ColL\">");
                // Text columns are HTML-encoded so characters such as < or & cannot break the
                // XML-like wrapper; the numeric columns below are written as they are.
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["CouponsNo"])));
                sb.Append("</CouponsNo>");

                sb.Append("<ManageUserName CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["ManageUserName"])));
                sb.Append("</ManageUserName>");

                sb.Append("<ChannelsName CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["ChannelsName"])));
                sb.Append("</ChannelsName>");

                sb.Append("<IntroduceName CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["IntroduceName"])));
                sb.Append("</IntroduceName>");

                sb.Append("<MobilePhone CLASS=\"ColR\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["MobilePhone"])));
                sb.Append("</MobilePhone>");

                sb.Append("<FaceValue CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["FaceValue"]));
                sb.Append("</FaceValue>");

                sb.Append("<Number CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["Number"]));
                sb.Append("</Number>");

                sb.Append("<ValidDate CLASS=\"ColL\">");
                // Validity shows as the begin date, the 至 separator, then the end date, each
                // formatted yyyy-MM-dd.
                sb.AppendFormat("{0}{1}{2}", PublicFuction.CNullToDate(dt.Rows[i]["BeginValidDate"], "yyyy-MM-dd"), "至", PublicFuction.CNullToDate(dt.Rows[i]["EndValidDate"], "yyyy-MM-dd"));
                sb.Append("</ValidDate>");

                sb.Append("<SendDate CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToDate(dt.Rows[i]["SendDate"], "yyyy-MM-dd"));
                sb.Append("</SendDate>");

                sb.Append("<Remark CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["Remark"])));
                sb.Append("</Remark>");

                sb.Append("<Action ><![CDATA[\n");
                // The view link appears only for users with read rights on menu 201705; otherwise
                // the Action cell is an empty CDATA block.
                if (auth.Read)
                {
                    sb.AppendFormat("<a href=\"javascript:UserPointAdd.doView({0})\">查看</a>", PageAllId);
                }
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }

            sb.Append("</TABLE>");
            // The whole payload is encoded with the JScript escape function, so the client must
            // unescape it before parsing.
            return GlobalObject.escape(sb.ToString());
        }


        /// <summary>
        /// 审核or批准点击提交审核
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="checkStep">操作步骤</param>
        /// <returns>成功返回TRUE，失败返回FALSE</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string SubmitCheck(string id, string checkStep)
        {
            string  flag = string.Empty;

            LmglClass.Coupons.CouponsBll Cbll = new LmglClass.Coupons.CouponsBll();            

            // The string from CouponsCheck is returned unchanged; this method adds no checks of
            // its own on id or checkStep.
            flag= Cbll.CouponsCheck(id, checkStep);

            return flag;
        }
    }
}
