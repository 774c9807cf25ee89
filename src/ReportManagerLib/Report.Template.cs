/*
 * Loads a Report_Definition row into the shared report table and renders data through its Template
 * text. The template is split at <!--row--> markers into a header, a repeated row and a footer.
 * Each {Field} in the row part is replaced with the encoded value of that column. Definitions
 * without a template fall back to the column-list ReportView(id, dt, caption) with no caption.
 */
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using COSystemLib.Base;

namespace ReportManagerLib
{
    /// <summary>
    /// 报表模板(Report_Definition)：模板中以 &lt;!--row--&gt; 分出表头、行、表尾，行中 {字段} 由数据行的值替换；
    /// 没有分隔时整个模板为行。每页 PageSize 行，页间分页
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// Holds the last definition loaded by findReport; it starts empty, so fieldByName returns
        /// an empty string before any load.
        /// </summary>
        private DataTable report = new DataTable();
        private int pageSize = 20;

        public DataTable findDefinitionList(string menuId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MenuID", SqlDbType.VarChar, 20, menuId);
            // The single parameter matches either MenuID or ReportCode, so one value finds
            // definitions by either key.
            return BusinessBase.GetTable("Select ID,ReportName,MenuID From Report_Definition Where MenuID=@MenuID Or ReportCode=@MenuID Order By ID", p);
        }

        public void findReport(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            // Template is also selected as ReportContent, the name the renderer reads.
            report = BusinessBase.GetTable("Select A.*,A.Template As ReportContent From Report_Definition A Where A.ID=@ID", p);
        }

        public object fieldByName(string name)
        {
            if (report.Rows.Count == 0 || !report.Columns.Contains(name))
                return string.Empty;
            return report.Rows[0][name];
        }

        public void SetPageSize(int size)
        {
            // Non-positive sizes are ignored, keeping the previous page size.
            pageSize = size > 0 ? size : pageSize;
        }

        public string ReportView(string id, DataTable data)
        {
            findReport(id);
            if (PublicFuction.CNullToStr(fieldByName("ReportContent")).Length == 0)
                return ReportView(id, data, null);
            string[] parts = Regex.Split(PublicFuction.CNullToStr(fieldByName("ReportContent")), "<!--row-->");
            // Only three or more parts give a header, row and footer. With one or two parts, the
            // first part is the whole row and no header or footer is added; parts after the third
            // are dropped.
            string head = parts.Length > 2 ? parts[0] : "", row = parts.Length > 2 ? parts[1] : parts[0], foot = parts.Length > 2 ? parts[2] : "";
            StringBuilder sb = new StringBuilder(head);
            for (int i = 0; i < data.Rows.Count; i++)
            {
                // Every pageSize rows, the footer closes a page and the header reopens the next;
                // with pageSize 20 this happens before rows 20, 40 and so on.
                if (i > 0 && i % pageSize == 0)
                    sb.Append(foot + "<div style=\"page-break-after:always\"></div>" + head);
                DataRow dr = data.Rows[i];
                // Placeholders naming no column are left as written; DateTime values are formatted
                // as yyyy-MM-dd before encoding.
                sb.Append(Regex.Replace(row, @"\{(\w+)\}", m => data.Columns.Contains(m.Groups[1].Value)
                    ? System.Web.HttpUtility.HtmlEncode(dr[m.Groups[1].Value] is System.DateTime ? PublicFuction.CNullToDate(dr[m.Groups[1].Value], "yyyy-MM-dd") : dr[m.Groups[1].Value].ToString())
                    : m.Value));
            }
            return sb.Append(foot).ToString();
        }
    }
}
