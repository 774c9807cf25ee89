/*
 * Supplies the certificate borrow history grid. Its page script calls the AjaxPro Grid method,
 * which passes Condition unchanged to Certificate.QueryBorrowHistory and writes one page of rows
 * in the same escaped XML-like table format as the blacklist grid.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;

using HumanResourceLib.HumanInfo;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class CertificateBorrowSearchList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        private string MenuID = "10400540";//借抄页面的权限编号

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CertificateBorrowSearchList));
            if (!IsPostBack)
            {
            }
        }

        #region "载入数据列表"
        /// <summary>
        /// Uses the same paging rules as the blacklist grid: PageSize defaults to 20, CurrentPage
        /// is turned from 1-based to 0-based, and a page past the end falls back to the last
        /// partial page. For example, with 25 rows, PageSize 10 and page 9: the index is 8, 80 &gt;
        /// 25, so first = 25 - 5 = 20 and last = 25.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder results = new StringBuilder();
            PageSize = (PageSize > 0) ? PageSize : 20;
            //third -1 和JsSet.js信息传递一致
            CurrentPage--;
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;

            //写入数据
            DataTable dt = new Certificate().QueryBorrowHistory(Condition);
            // first is a row index into dt, and last is exclusive and never exceeds the row count.
            int first = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - (dt.Rows.Count % PageSize) : CurrentPage * PageSize;
            int last = (first + PageSize > dt.Rows.Count) ? dt.Rows.Count : first + PageSize;
            results.Append("<TABLE>");
            results.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            results.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            results.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = first; i < last; i++)
            {
                results.Append("<Item>");
                results.Append("<ID CLASS=\"Col0\" >");
                // The ID cell is the row's 1-based position in the whole result, not a database
                // key.
                results.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
                results.Append("\n]]></ID>");

                results.Append("<OwnUserName><![CDATA[\n");
                results.Append(dt.Rows[i]["OwnUserName"].ToString());
                results.Append("\n]]></OwnUserName>");
                results.Append("<CertificateNameName><![CDATA[\n");
                results.Append(dt.Rows[i]["CertificateNameName"].ToString());
                results.Append("\n]]></CertificateNameName>");
                results.Append("<CertificateNo><![CDATA[\n");
                results.Append(dt.Rows[i]["CertificateNo"].ToString());
                results.Append("\n]]></CertificateNo>");
                results.Append("<BorrowUserName><![CDATA[\n");
                results.Append(dt.Rows[i]["BorrowUserName"].ToString());
                results.Append("\n]]></BorrowUserName>");
                results.Append("<DepartmentName><![CDATA[\n");
                // Department cells carry AncestorName as their hover title, and both values are
                // HTML-encoded.
                results.Append(" <span title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["AncestorName"].ToString()) + "\">" + HttpUtility.HtmlEncode(dt.Rows[i]["DepartmentName"].ToString()) + "</span>");
                results.Append("\n]]></DepartmentName>");
                results.Append("<BorrowDate><![CDATA[\n");
                // The borrow, expected-return and actual-return dates all go through CNullToDate
                // with the yyyy-MM-dd format.
                results.Append(PublicFuction.CNullToDate(dt.Rows[i]["BorrowDate"], "yyyy-MM-dd"));
                results.Append("\n]]></BorrowDate>");
                results.Append("<ExpectGiveBackDate><![CDATA[\n");
                results.Append(PublicFuction.CNullToDate(dt.Rows[i]["ExpectGiveBackDate"], "yyyy-MM-dd"));
                results.Append("\n]]></ExpectGiveBackDate>");
                results.Append("<IsGiveBackName><![CDATA[\n");
                results.Append(dt.Rows[i]["IsGiveBackName"].ToString());
                results.Append("\n]]></IsGiveBackName>");

                results.Append("<TrueGiveBackDate><![CDATA[\n");
                results.Append(PublicFuction.CNullToDate(dt.Rows[i]["TrueGiveBackDate"], "yyyy-MM-dd"));
                results.Append("\n]]></TrueGiveBackDate>");
                results.Append("<Remark><![CDATA[\n");
                results.Append(dt.Rows[i]["Remark"].ToString());
                results.Append("\n]]></Remark>");
                results.Append("</Item>");
            }
            results.Append("</TABLE>");
            // The table is escaped before returning, so the client must unescape it before reading
            // the markup.
            return Microsoft.JScript.GlobalObject.escape(results.ToString());
        }

        #endregion
    }
}
