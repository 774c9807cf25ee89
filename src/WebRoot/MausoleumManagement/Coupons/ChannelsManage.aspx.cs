/*
 * Manages sales channels and their referrers, mostly through AjaxPro methods that each create a
 * new CouponsBll and forward to it. Page_Load registers the class for AjaxPro. On a first request
 * with toexcel=1 it streams an Excel file of a referrer query. Lookup methods return Data2Json
 * output, or an empty string when no row matches. GetIntroduce returns a paged, escaped XML-style
 * listing for a client grid. The add, edit and delete methods pass the client's data string or id
 * straight to CouponsBll and return its result unchanged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxGridView.Export;
using System.Drawing.Printing;
using AjaxPro;
using DevExpress.XtraPrinting;

namespace webroot.MausoleumManagement.Coupons
{
    public class ChannelsManage : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChannelsManage));
            string toexcel = PublicFuction.CNullToStr(Request.QueryString["toexcel"]);

            if (!IsPostBack)
            {
                // The export runs only on the initial request, never on postbacks, and only when
                // toexcel is exactly "1".
                if (toexcel == "1")
                {
                    ToExcel(PublicFuction.CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }

        /// <summary>
        /// 导出Excel方法
        /// </summary>
        /// <param name="condition"></param>
        private void ToExcel(string condition)
        {
            // The condition arrives URL-encoded in the query string and is decoded before
            // querying. This call passes 1 as the second argument, while the grid listing in
            // GetIntroduce passes 0.
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            //显示在界面上的查询结果
            DataTable dt = cb.QueryIntroduce(HttpUtility.UrlDecode(condition),1);
            //导出的查询结果
            DataTable dtToExcel = dt;

            // dtToExcel is the same table reference as dt. The name includes the current short
            // date in the server culture's format and serves as grid ID, file name and sheet name.
            string excelName = "推介人信息表" + DateTime.Now.ToShortDateString();
            ASPxGridView toXlsGridView = new ASPxGridView();
            toXlsGridView.ID = excelName;
            toXlsGridView.DataSource = dtToExcel;
            toXlsGridView.DataBind();
            // The grid is added to the form before the exporter, so the exporter can find it
            // through GridViewID.
            paramForm.Controls.Add(toXlsGridView);

            ASPxGridViewExporter exporter = new ASPxGridViewExporter();
            paramForm.Controls.Add(exporter);

            exporter.GridViewID = excelName;

            DevExpress.XtraPrinting.XlsExportOptions xlsExportOptions = new DevExpress.XtraPrinting.XlsExportOptions();
            xlsExportOptions.SheetName = excelName;

            // Writes the workbook into the current response as a download named excelName.
            exporter.WriteXlsToResponse(excelName, xlsExportOptions);
        }

        /// <summary>
        /// 获取渠道信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string GetChannels(int id)
        {
            string result = string.Empty;
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // Returns the rows as JSON, or an empty string when the id matches nothing.
            DataTable dt = cb.GetChannelsById(id);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = PublicFunction.Data2Json(dt);
            }
            return result;
        }

        /// <summary>
        /// 获取推介人
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="channelsId"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string GetIntroduce(int PageSize, int CurrentPage, string channelsId)
        {
            StringBuilder sb = new StringBuilder(258);
            // A non-positive PageSize falls back to 20. CurrentPage is converted from one-based to
            // zero-based and clamped at 0, and this zero-based value is what gets echoed back in
            // CurrentPage.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable dt = new DataTable();
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // A channelsId made only of digits is treated as a channel id. Any other text is
            // trimmed and used as query text with flag 0.
            Regex numRegex = new Regex("^[0-9]+$");
            Match mt = numRegex.Match(channelsId);
            if (mt.Success)
            {
                dt = cb.GetIntroduce(int.Parse(channelsId));
            }
            else
            {
                dt = cb.QueryIntroduce(channelsId.Trim(), 0);
            }
            // Example: 45 rows, PageSize 20, page 3 becomes index 2, giving start 40 and end 45. A
            // page past the end, such as page 10, gives start 45 − 45 % 20 = 40, so the last
            // partial page is shown. When the count is an exact multiple of PageSize, such a
            // request gives start equal to the count and no items.
            int start = ((CurrentPage * PageSize) > dt.Rows.Count) ? (dt.Rows.Count - (dt.Rows.Count) % PageSize) : (CurrentPage * PageSize);
            int end = ((start + PageSize) > dt.Rows.Count) ? dt.Rows.Count : start + PageSize;
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            string id;
            // Each item holds a checkbox cell, a one-based row number, HTML-encoded text fields
            // and an edit link. The Count element lets the client work out how many pages exist.
            for (int idx = start; idx < end; idx++)
            {
                id = dt.Rows[idx]["ID"].ToString();
                sb.Append("<Item>");

                sb.Append("<ID CLASS=\"Col0\">");
                sb.Append("<![CDATA[\n<input type=checkbox value='0' ID=\"cbxId{0}\" name=\"cbxId\" style=\"border:0:padding:0;\">\n]]>");
                sb.Append("</ID>");

                sb.Append("<ID CLASS=\"Col0\">");
                sb.AppendFormat("<![CDATA[\n{0}\n]]>", idx + 1);
                sb.Append("</ID>");

                sb.Append("<UserName CLASS=\"ColL\">");
                // Text values go into element bodies rather than CDATA, so they are HTML-encoded
                // first.
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["UserName"])));
                sb.Append("</UserName>");

                sb.Append("<ChannelsName CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["ChannelsName"])));
                sb.Append("</ChannelsName>");

                sb.Append("<ChannelsNo CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["ChannelsNo"])));
                sb.Append("</ChannelsNo>");

                sb.Append("<CardID CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["CardID"])));
                sb.Append("</CardID>");

                sb.Append("<BankType CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["BankTypeName"])));
                sb.Append("</BankType>");

                sb.Append("<BankNo CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["BankNo"])));
                sb.Append("</BankNo>");

                 sb.Append("<MobilePhone CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["MobilePhone"])));
                sb.Append("</MobilePhone>");

                 sb.Append("<Phone CLASS=\"ColL\">");
                sb.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[idx]["Phone"])));
                sb.Append("</Phone>");

                sb.Append("<Action ><![CDATA[\n");
                // The second argument to editIntroduce is 1 when UserNumber is "0", and 0
                // otherwise.
                int visible = dt.Rows[idx]["UserNumber"].ToString().Equals("0") ? 1 : 0; 
                sb.AppendFormat(@"<a href=""javascript:editIntroduce({0},{1})"">修改</a>", id, visible);
                sb.Append("\n]]></Action>");
                
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The output is JavaScript-style escaped, so the client must unescape it before
            // parsing.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }

        /// <summary>
        /// 获取指定ID推介人信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string GetIntroduceById(int id)
        {
            string result = string.Empty;
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // Follows the same convention as GetChannels: JSON for matching rows, an empty string
            // otherwise.
            DataTable dt = cb.GetIntroduceById(id);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = PublicFunction.Data2Json(dt);
            }
            return result;
        }

        /// <summary>
        /// 执行修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public int DoModify(string data)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // The data string is passed unparsed. Its format and the meaning of the returned
            // integer are defined by CouponsBll.
            int result = cb.ModifyChannels(data);
            return result;
        }

        /// <summary>
        /// 执行添加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public int DoAdd(string data)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            int result = cb.AddChannels(data);
            return result;
        }

        /// <summary>
        /// 删除渠道
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string DoDelete(int id)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            string result = cb.DeleteChannels(id);
            return result;
        }

        /// <summary>
        /// 添加推介人
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string DoAddIntroduce(string data)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // The business layer's result string is returned unchanged to the caller.
            string result = cb.AddIntroduce(data);
            return result;
        }

        /// <summary>
        /// 编辑推介人
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string DoEditIntroduce(int id, string data)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            string result = cb.EditIntroduce(id, data);
            return result;
        }

        /// <summary>
        /// 删除推介人
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public int DoDeleteIntroduce(int id)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            int result = cb.DeleteIntroduce(id);
            return result;
        }

        /// <summary>
        /// 获取账户类型
        /// </summary>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Required)]
        public string GetBankType()
        {
            string result = string.Empty;
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // Returns the account types as JSON, or an empty string when the table is empty or
            // null.
            DataTable dt = cb.GetBankType();
            if (dt != null && dt.Rows.Count > 0)
            {
                result = PublicFunction.Data2Json(dt);
            }
            return result;
        }
    }
}
