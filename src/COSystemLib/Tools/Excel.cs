using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表导出为 Excel：条件与文件名取自请求(jzr_Grid_ToExcel=1 时列表页把条件放在 Condition，文件名放在 ExcelName)，
    /// 数据以 HTML 表格按 Excel 的类型输出
    /// </summary>
    public partial class Excel
    {
        public void FormatRequest(ref string condition, ref string excelName)
        {
            HttpRequest request = HttpContext.Current.Request;
            if (request["Condition"] != null)
                condition = HttpUtility.UrlDecode(request["Condition"]);
            if (!string.IsNullOrEmpty(request["ExcelName"]))
                excelName = request["ExcelName"];
        }

        public void ToExcel(Control form, DataTable dt, string excelName)
        {
            StringBuilder sb = new StringBuilder("<table border=\"1\"><tr>");
            foreach (DataColumn c in dt.Columns)
                sb.Append("<th>").Append(HttpUtility.HtmlEncode(c.ColumnName)).Append("</th>");
            sb.Append("</tr>");
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                foreach (DataColumn c in dt.Columns)
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr[c].ToString())).Append("</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.ContentEncoding = Encoding.UTF8;
            response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(excelName + ".xls", Encoding.UTF8));
            response.Write("<meta http-equiv=\"content-type\" content=\"application/vnd.ms-excel; charset=utf-8\"/>" + sb);
            response.End();
        }
    }
}
