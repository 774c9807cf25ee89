/*
 * Serves a coupon-usage list page with Excel export. On first load Page_Load builds the toolbar.
 * When the query string carries toexcel=1, it calls ToExcel with the Condition parameter, which
 * binds the usage rows to a DevExpress grid and writes them out as an XLS file. Otherwise client
 * script calls Query through AjaxPro to page through the same data, rendered as escaped XML-like
 * TABLE and Item markup. Both paths read through GetCouponsUse, passing 1 for the export and 0 for
 * the paged grid.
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
    public partial class CouponsUse : WebRoot.BasePage
    {
        /// <summary>
        /// Menu identifier for Authorization; Query uses the same literal directly, so the two must
        /// be kept equal.
        /// </summary>
        private string MenuID = "201710";
        protected string Toolbar_Top = string.Empty;

        #region 加载事件
        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CouponsUse));

            // The flag is read on every request, but it is acted on only inside the first-load
            // branch below.
            string toExcelFlag = PublicFuction.CNullToStr(Request.QueryString["toexcel"]);
            if (!IsPostBack)
            {
                InitAuthorization(MenuID);
                // Export runs only on a non-postback load whose toexcel parameter equals 1; the
                // page otherwise just prepares its toolbar.
                if (toExcelFlag == "1")
                {
                    ToExcel(PublicFuction.CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }
        #endregion

        #region 导出Excel
        private void ToExcel(string condition)
        {
            LmglClass.Coupons.CouponsBll bll = new LmglClass.Coupons.CouponsBll();

            // The condition is URL-decoded here because it arrives in the query string; Query
            // receives its condition through AjaxPro and passes it on undecoded.
            DataTable dt = bll.GetCouponsUse(HttpUtility.UrlDecode(condition), 1);

            //标签名
            string filename = "渠道编码使用细表" + DateTime.Now.ToShortDateString();
            // The grid ID is set to the file name, and the exporter later finds the grid by that
            // same ID, so the two assignments must stay in step.
            DevExpress.Web.ASPxGridView.ASPxGridView aspxgridview = new ASPxGridView();
            aspxgridview.ID = filename;
            aspxgridview.DataSource = dt;
            aspxgridview.DataBind();

            // The grid and the exporter are both added to paramForm, so they are in the control
            // tree when the exporter looks up its grid.
            paramForm.Controls.Add(aspxgridview);
            ASPxGridViewExporter exporter = new ASPxGridViewExporter();


            paramForm.Controls.Add(exporter);
            exporter.GridViewID = filename;


            DevExpress.XtraPrinting.XlsExportOptions options = new DevExpress.XtraPrinting.XlsExportOptions();
            // The sheet name and the download name both use the label plus the current short date
            // string.
            options.SheetName = filename;

            // Writes the XLS document for the bound grid into the current HTTP response under the
            // given file name.
            exporter.WriteXlsToResponse(filename, options);
        }
        #endregion

        /// <summary>
        /// 初始化权限
        /// </summary>
        private void InitAuthorization(string menuId)
        {
            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization(MenuID);

            // Toolbar entries are search, reset and export to Excel, in the same [id, number,
            // caption] shape as the other list pages; the last entry has no trailing comma.
            Toolbar_Top = "[ ";
            Toolbar_Top += "[\"btnSearch\", 1, \"查询\"],";
            Toolbar_Top += "[\"btnReset\", 2, \"重置\"],";
            Toolbar_Top += "[\"btnToExcel\", 3, \"导出Excel\"]";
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
            // Paging setup matches the other list pages: size defaults to 20, and the one-based
            // page becomes zero-based, clamped at 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Coupons.CouponsBll bll = new LmglClass.Coupons.CouponsBll();
            DataTable dt = bll.GetCouponsUse(condition,0);
            // Worked trace of the clamp: 7 rows, size 5, page 3 gives index 2, 10 > 7, so iMin = 7
            // - 7 % 5 = 5 and iMax = 7.
            int iMin = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int iMax = iMin + PageSize > dt.Rows.Count ? dt.Rows.Count : iMin + PageSize;

            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization("201710");
            string perID;
            int CouponsID;
            for (int i = iMin; i < iMax; i++)
            {
                perID = dt.Rows[i]["ID"].ToString();
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // Here the checkbox value carries only the usage row ID, unlike the send page's
                // 'id|flag' pair.
                sb.AppendFormat("<![CDATA[\n<input type=checkbox value='{0}' ID=\"cbxId{0}\" name=\"cbxId\" style=\"border:0:padding:0;\">\n]]>", perID);
                sb.Append("</ID>");
                sb.Append("<ID CLASS=\"Col0\">");
                sb.AppendFormat("<![CDATA[\n{0}\n]]>", i + 1);
                sb.Append("</ID>");

                sb.Append("<CouponsNo CLASS=\"ColL\"><![CDATA[\n");
                CouponsID = int.Parse(dt.Rows[i]["CouponsId"].ToString());
                // The link text is the ChannelsNo column, while doView receives the row ID.
                sb.AppendFormat("<a href=\"javascript:CouponsUse.doView({0})\">{1}</a>", PublicFuction.CNullToStr(dt.Rows[i]["ID"]), PublicFuction.CNullToStr(dt.Rows[i]["ChannelsNo"]));
                sb.Append("\n]]></CouponsNo>");

                sb.Append("<UseDate CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToDate(dt.Rows[i]["OpDate"], "yyyy-MM-dd"));
                sb.Append("</UseDate>");

                sb.Append("<UsedNumber CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["UsedNumber"]));
                sb.Append("</UsedNumber>");

                sb.Append("<ManageUserName CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ManageUserName"]));
                sb.Append("</ManageUserName>");

                sb.Append("<IsEscort CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["IsEscort"]));
                sb.Append("</IsEscort>");

                sb.Append("<AttendantName CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["AttendantName"]));
                sb.Append("</AttendantName>");

                sb.Append("<ChannelsName CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ChannelsName"]));
                sb.Append("</ChannelsName>");

                sb.Append("<IntroduceName CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["IntroduceName"]));
                sb.Append("</IntroduceName>");

                sb.Append("<HouseName CLASS=\"ColL\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["HouseName"]));
                sb.Append("</HouseName>");

                sb.Append("<ContractID CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContractID"]));
                sb.Append("</ContractID>");

                sb.Append("<ActualChargeSum CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ActualChargeSum"]));
                sb.Append("</ActualChargeSum>");

                sb.Append("<Tombprice CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["TombPrice"]));
                sb.Append("</Tombprice>");

                sb.Append("<DiscountRate CLASS=\"ColR\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["DiscountRate"]));
                sb.Append("</DiscountRate>");

                // Remark is wrapped in CDATA, so its raw text passes through the XML-like payload
                // without entity encoding.
                sb.Append("<Remark CLASS=\"ColL\"><![CDATA[\n");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["Remark"]));
                sb.Append("\n]]></Remark>");

                sb.Append("<Action ><![CDATA[\n");
                if (auth.Read)
                {
                    // TombBuyID and SaleMode are inserted unquoted into the script call, so they
                    // become script literals exactly as their text reads.
                    sb.AppendFormat("<a href=\"javascript:CouponsUse.doViewTombBuy({0},{1})\">查看</a>", dt.Rows[i]["TombBuyID"].ToString(), dt.Rows[i]["SaleMode"].ToString());
                }
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }

            sb.Append("</TABLE>");
            // The whole payload is JScript-escaped, so the client must unescape it before parsing.
            return GlobalObject.escape(sb.ToString());
        }
    }
}
