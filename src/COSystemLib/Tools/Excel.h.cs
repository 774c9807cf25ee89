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
        /// 请求中的条件(Condition，escape 编码)与文件名(FileName)，没有时保留原值
        /// </summary>
        public void FormatRequest(ref string condition, ref string fileName)
        {
            HttpRequest req = HttpContext.Current.Request;
            if (req["Condition"] != null)
                condition = PublicFunction.unescape(req["Condition"]);
            if (!string.IsNullOrEmpty(req["FileName"]))
                fileName = PublicFunction.unescape(req["FileName"]);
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
            res.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8) + ".xls");
            res.Write(SmartExcel.SmartExcel.Workbook(dt));
            res.End();
        }
    }
}
