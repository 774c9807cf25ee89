// Stand-in for the DevExpress grid and its exporter as the list pages use them for "export to Excel": the grid
// keeps its data source; the exporter writes the grid's rows as an HTML table that Excel opens.
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web.ASPxGridView
{
    public class ASPxGridView : Control
    {
        public object DataSource { get; set; }
    }
}

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }

        /// <summary>
        /// Writes an HTML table under an .xls name rather than the binary Excel workbook DevExpress
        /// writes; the options, sheet name included, are ignored, and the columns are every
        /// property of the first row rather than the grid's columns.
        /// </summary>
        public void WriteXlsToResponse(string fileName, DevExpress.XtraPrinting.XlsExportOptions options)
        {
            DevExpress.Web.ASPxGridView.ASPxGridView grid = null;
            foreach (Control c in Parent.Controls)
                if (c is DevExpress.Web.ASPxGridView.ASPxGridView && c.ID == GridViewID)
                    grid = (DevExpress.Web.ASPxGridView.ASPxGridView)c;
            object source = grid.DataSource is IListSource ? ((IListSource)grid.DataSource).GetList() : grid.DataSource;
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\">");
            PropertyDescriptorCollection columns = null;
            foreach (object row in (IEnumerable)source ?? new object[0])
            {
                if (columns == null)
                {
                    columns = TypeDescriptor.GetProperties(row);
                    sb.Append("<tr>");
                    foreach (PropertyDescriptor c in columns)
                        sb.Append("<th>" + HttpUtility.HtmlEncode(c.Name) + "</th>");
                    sb.Append("</tr>");
                }
                sb.Append("<tr>");
                foreach (PropertyDescriptor c in columns)
                    sb.Append("<td>" + HttpUtility.HtmlEncode(System.Convert.ToString(c.GetValue(row))) + "</td>");
                sb.Append("</tr>");
            }
            sb.Append("</table></body></html>");
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.ContentEncoding = Encoding.UTF8;
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(fileName + ".xls"));
            response.Write(sb.ToString());
            response.End();
        }
    }
}

namespace DevExpress.XtraPrinting
{
    public class XlsExportOptions
    {
        public string SheetName { get; set; }
    }
}
