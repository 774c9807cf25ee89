using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 列表导出到 Excel：请求的 jzr_Grid_Condition 为列表的查询条件，jzr_Grid_FileName 为文件名(可无)
    /// </summary>
    public partial class Excel
    {
        /// <summary>
        /// 从请求中取查询条件与文件名(没有文件名时保留传入的)
        /// </summary>
        public void FormatRequest(ref string condition, ref string fileName)
        {
            HttpRequest request = HttpContext.Current.Request;
            condition = Base.PublicFunction.unescape(request["jzr_Grid_Condition"] ?? string.Empty);
            if (!string.IsNullOrEmpty(request["jzr_Grid_FileName"]))
                fileName = request["jzr_Grid_FileName"];
        }

        /// <summary>
        /// 把数据作为 Excel 可打开的表格下载
        /// </summary>
        public void ToExcel(HtmlForm form, DataTable data, string fileName)
        {
            StringBuilder sb = new StringBuilder("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"/></head><body><table border=\"1\"><tr>");
            foreach (DataColumn c in data.Columns)
                sb.Append("<th>").Append(HttpUtility.HtmlEncode(c.ColumnName)).Append("</th>");
            sb.Append("</tr>");
            foreach (DataRow dr in data.Rows)
            {
                sb.Append("<tr>");
                foreach (DataColumn c in data.Columns)
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(dr[c] is System.DateTime ? ((System.DateTime)dr[c]).ToString("yyyy-MM-dd") : dr[c].ToString())).Append("</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table></body></html>");
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.Charset = "utf-8";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8) + ".xls");
            response.Write(sb.ToString());
            response.End();
        }
    }
}
