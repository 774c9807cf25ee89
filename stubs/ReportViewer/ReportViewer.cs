// Stand-in for the report viewer control (Microsoft.Reporting.WebForms): no report engine or report server can be
// had, so a local report shows its path, its parameters and each data source's rows as an HTML table, and a server
// report shows its path and parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public enum ProcessingMode { Local, Remote }

    public class ReportParameter
    {
        public ReportParameter(string name, string value) { Name = name; Value = value; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value) { Name = name; Value = value; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : List<ReportDataSource>
    {
        public ReportDataSource this[string name]
        {
            get { return Find(d => d.Name == name); }
        }
    }

    public abstract class Report
    {
        internal readonly List<ReportParameter> Parameters = new List<ReportParameter>();
        public string ReportPath { get; set; }

        /// <summary>
        /// Keeps any name given, a later parameter replacing an earlier one of the same name; the
        /// real viewer checks each name against the report definition and throws for one it does
        /// not define, which this stub never reads.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters)
            {
                Parameters.RemoveAll(x => x.Name == p.Name);
                Parameters.Add(p);
            }
        }
    }

    public class LocalReport : Report
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();
        public ReportDataSourceCollection DataSources { get { return dataSources; } }
    }

    public class ServerReport : Report
    {
        /// <summary>
        /// Never read here: no request goes to a report server, so a remote report shows only its
        /// path and parameters.
        /// </summary>
        public Uri ReportServerUrl { get; set; }
    }

    public class ReportViewer : WebControl
    {
        private readonly LocalReport localReport = new LocalReport();
        private readonly ServerReport serverReport = new ServerReport();

        public ProcessingMode ProcessingMode { get; set; }
        public LocalReport LocalReport { get { return localReport; } }
        public ServerReport ServerReport { get { return serverReport; } }

        protected override void Render(HtmlTextWriter writer)
        {
            Report report = ProcessingMode == ProcessingMode.Remote ? (Report)serverReport : localReport;
            writer.Write("<div class=\"ReportViewer\" id=\"" + ClientID + "\">");
            writer.Write("<div class=\"ReportPath\">" + HttpUtility.HtmlEncode(report.ReportPath) + "</div>");
            writer.Write("<table class=\"ReportParameters\" border=\"1\">");
            foreach (ReportParameter p in report.Parameters)
                writer.Write("<tr><th>" + HttpUtility.HtmlEncode(p.Name) + "</th><td>" + HttpUtility.HtmlEncode(p.Value) + "</td></tr>");
            writer.Write("</table>");
            if (report == localReport)
            {
                foreach (ReportDataSource ds in localReport.DataSources)
                {
                    DataTable table = ds.Value as DataTable;
                    // Only DataTable values are shown; the real LocalReport also takes other
                    // sources, such as enumerables of objects, which here show no table at all.
                    if (table == null) continue;
                    writer.Write("<table class=\"ReportData\" data-source=\"" + HttpUtility.HtmlAttributeEncode(ds.Name) + "\" border=\"1\"><tr>");
                    foreach (DataColumn c in table.Columns)
                        writer.Write("<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>");
                    writer.Write("</tr>");
                    foreach (DataRow r in table.Rows)
                    {
                        writer.Write("<tr>");
                        foreach (DataColumn c in table.Columns)
                            writer.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(r[c])) + "</td>");
                        writer.Write("</tr>");
                    }
                    writer.Write("</table>");
                }
            }
            writer.Write("</div>");
        }
    }
}
