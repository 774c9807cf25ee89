/*
 * Supports list export in two steps: FormatRequest pulls the filter and file name from the current
 * request, then ToExcel streams a DataTable as a spreadsheet download and ends the response. Both
 * read HttpContext.Current, so they only work inside a request.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表导出：以 ?jzr_Grid_ToExcel=1&amp;Condition=&amp;FileName= 请求页面，页面取条件查询后把结果作为电子表格(Excel 2003 XML)下载
    /// </summary>
    public partial class Excel
    {
        /// <summary>
        /// 请求中的条件(jzr_Grid_Condition 或 Condition，escape 编码)与文件名(jzr_Grid_FileName 或 FileName)，没有时保留原值
        /// </summary>
        public void FormatRequest(ref string condition, ref string fileName)
        {
            HttpRequest req = HttpContext.Current.Request;
            // The jzr_Grid_ names take precedence over the plain ones; an empty condition still
            // replaces the caller's value, but an empty file name does not.
            string c = req["jzr_Grid_Condition"] ?? req["Condition"], f = req["jzr_Grid_FileName"] ?? req["FileName"];
            if (c != null)
                condition = PublicFunction.unescape(c);
            if (!string.IsNullOrEmpty(f))
                fileName = PublicFunction.unescape(f);
        }

        /// <summary>
        /// 把 dt 作为电子表格 fileName.xls 输出并结束响应
        /// </summary>
        public void ToExcel(HtmlForm form, DataTable dt, string fileName)
        {
            HttpResponse res = HttpContext.Current.Response;
            res.Clear();
            res.ContentType = "application/vnd.ms-excel";
            res.ContentEncoding = Encoding.UTF8;
            // The name is URL-encoded as UTF-8 so non-ASCII names survive in the header.
            res.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8) + ".xls");
            res.Write(SmartExcel.SmartExcel.Workbook(dt));
            // End stops the rest of the page from being written into the download.
            res.End();
        }
    }
}
