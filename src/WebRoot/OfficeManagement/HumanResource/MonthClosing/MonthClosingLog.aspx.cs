/*
 * Serves the month-closing log page. Page_Load registers the class with AjaxPro, and Grid returns
 * one page of Closing.Log rows for the given condition. The result is an escaped XML-like table
 * string carrying the row count, page size and page index, and it uses the same paging rules as
 * the month-closing list.
 */
namespace WebRoot.OfficeManagement.HumanResource.MonthClosing
{
    using AjaxPro;
    using COSystemLib;
    using COSystemLib.Base;
    using HumanResourceLib.Closing;
    using Microsoft.JScript;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI.HtmlControls;

    public class MonthClosingLog : BasePage
    {
        protected HtmlInputButton btnBack;
        protected HtmlForm myForm;

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string condition)
        {
            StringBuilder sb = new StringBuilder();
            condition = PublicFrame.FormatCondition(condition);
            DataTable dt = new Closing().Log(condition);
            // PageSize defaults to 20; CurrentPage is converted from 1-based to a 0-based index
            // that is never below 0.
            PageSize = (PageSize > 0) ? PageSize : 20;
            CurrentPage--;
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;
            // Requests past the end land on the last partial page. For example, 30 rows with
            // PageSize 20 and CurrentPage 3 give 40 > 30, so l = 30 - 10 = 20 and r = 30.
            int l = (CurrentPage * PageSize > dt.Rows.Count) ? (dt.Rows.Count - (dt.Rows.Count % PageSize)) : (CurrentPage * PageSize);
            int r = (l + PageSize > dt.Rows.Count) ? dt.Rows.Count : (l + PageSize);
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = l; (i < r) && (i < dt.Rows.Count); i++)
            {
                DataRow dr = dt.Rows[i];
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // Row numbers are absolute, so the first row of page two with PageSize 20 shows
                // 21.
                sb.Append(i + 1);
                sb.Append("</ID>");
                sb.Append("<CloseMonth><![CDATA[\n");
                sb.Append(dr["CloseMonth"]);
                sb.Append("\n]]></CloseMonth>");
                sb.Append("<ActionName ><![CDATA[\n");
                sb.Append(dr["ActionName"]);
                sb.Append("\n]]></ActionName>");
                sb.Append("<Remark><![CDATA[\n");
                // A line break is added after each semicolon in Remark, so separate remark entries
                // show on their own lines.
                sb.Append(dr["Remark"].ToString().Replace(";", ";<br/>"));
                sb.Append("\n]]></Remark>");
                sb.Append("<UserName><![CDATA[\n");
                sb.Append(dr["UserName"]);
                sb.Append("\n]]></UserName>");
                sb.Append("<CreateTime><![CDATA[\n");
                sb.Append(PublicFuction.CNullToDate(dr["CreateTime"], "yyyy-MM-dd HH:mm"));
                sb.Append("\n]]></CreateTime>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            return GlobalObject.escape(sb.ToString());
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(MonthClosingLog));
        }
    }
}
