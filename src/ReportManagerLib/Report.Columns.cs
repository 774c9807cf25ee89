/*
 * Renders a DataTable as printable HTML pages for one Report_Definition row. The row's ReportName
 * becomes the page title, and its Columns list chooses and labels the data columns. Each page
 * repeats the title, the caption lines and the header row, then holds up to pageSize data rows,
 * with a page-break-after style between pages. pageSize is the field shared with the template
 * renderer, so SetPageSize affects both outputs.
 */
using System.Data;
using System.Text;
using System.Web;
using COSystemLib;
using COSystemLib.Base;

namespace ReportManagerLib
{
    /// <summary>
    /// 报表：报表代码下的版式(Report_Definition)与按版式输出的打印页
    /// </summary>
    public partial class Report
    {




        /// <summary>
        /// 按版式 id 的标题与列(Columns：字段=标题，逗号分隔；为空时输出全部列)把 dt 输出为分页的表格；caption 为 "(名称)=值|..."，值作副标题，名称以 Logo 结尾的为图片
        /// </summary>
        public string ReportView(string id, DataTable dt, string caption)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            // A missing definition row leaves title and columns empty, which falls through to
            // showing every column.
            DataTable def = BusinessBase.GetTable("Select ReportName, Columns From Report_Definition Where ID=@ID", p);
            string title = def.Rows.Count > 0 ? PublicFuction.CNullToStr(def.Rows[0]["ReportName"]) : "";
            string columns = def.Rows.Count > 0 ? PublicFuction.CNullToStr(def.Rows[0]["Columns"]) : "";
            System.Collections.Generic.List<string[]> cols = new System.Collections.Generic.List<string[]>();
            foreach (string c in columns.Split(','))
            {
                // Entries are "Field=Caption". An entry without "=" uses the field name as its
                // caption, and names not present in dt are skipped. Example: "Name=Client,Foo"
                // with only Name in dt gives one column headed Client.
                string[] kv = c.Split('=');
                if (kv[0].Trim().Length > 0 && dt.Columns.Contains(kv[0].Trim()))
                    cols.Add(new string[] { kv[0].Trim(), kv.Length > 1 ? kv[1].Trim() : kv[0].Trim() });
            }
            // When nothing matched, every column of dt is shown under its own name. This includes
            // an empty Columns value, which splits into one empty entry.
            if (cols.Count == 0)
                foreach (DataColumn c in dt.Columns)
                    cols.Add(new string[] { c.ColumnName, c.ColumnName });
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body>");
            // The start == 0 test makes the loop run once even for an empty table, so a titled
            // page with only the header row is still produced. With 45 rows and pageSize 20, the
            // starts are 0, 20 and 40.
            for (int start = 0; start == 0 || start < dt.Rows.Count; start += pageSize)
            {
                sb.Append("<div style=\"page-break-after:always\"><h3 align=\"center\">" + HttpUtility.HtmlEncode(title) + "</h3>");
                foreach (string item in (caption ?? "").Split('|'))
                {
                    // Caption items are split at the first ")=". "(ClientLogo)=/img/a.png" gives
                    // name "ClientLogo" and value "/img/a.png", while an item without ")=" is used
                    // whole as a subtitle value.
                    int eq = item.IndexOf(")=");
                    string name = eq > 0 ? item.Substring(0, eq).TrimStart('(') : "", value = eq > 0 ? item.Substring(eq + 2) : item;
                    if (name.EndsWith("Logo"))
                    {
                        // A Logo value ending in "/" emits no image.
                        if (!value.EndsWith("/"))
                            sb.Append("<img src=\"" + HttpUtility.HtmlAttributeEncode(value) + "\" alt=\"\" />");
                    }
                    else if (value.Length > 0)
                        sb.Append("<div align=\"center\">" + HttpUtility.HtmlEncode(value) + "</div>");
                }
                sb.Append("<table border=\"1\" cellspacing=\"0\" cellpadding=\"2\" width=\"100%\"><tr>");
                foreach (string[] c in cols)
                    sb.Append("<th>" + HttpUtility.HtmlEncode(c[1]) + "</th>");
                sb.Append("</tr>");
                for (int i = start; i < dt.Rows.Count && i < start + pageSize; i++)
                {
                    sb.Append("<tr>");
                    foreach (string[] c in cols)
                    {
                        object v = dt.Rows[i][c[0]];
                        // DateTime cells are shown as yyyy-MM-dd and other values via CNullToStr;
                        // all cell text is HTML-encoded.
                        sb.Append("<td>" + HttpUtility.HtmlEncode(v is System.DateTime ? ((System.DateTime)v).ToString("yyyy-MM-dd") : PublicFuction.CNullToStr(v)) + "</td>");
                    }
                    sb.Append("</tr>");
                }
                sb.Append("</table></div>");
                // Stops after the single page produced for an empty table.
                if (dt.Rows.Count == 0)
                    break;
            }
            return sb.Append("</body></html>").ToString();
        }
    }
}
