// Stand-in for the workflow portal's own shared code used by its report pages: the texts, the joining of a
// name=value map into a string, and the per-report touches of a report's grid after binding.
using System.Collections.Generic;
using System.Text;
using System.Web.UI.WebControls;
using BPM.Client;

namespace Resources
{
    public partial class BPMResource
    {
        public const string Report_ChangeChartType = "更改图表类型";
    }
}

public class StringBuilderHelper
{
    /// <summary>a=1, b=2 as "a=1;b=2" with the given separators.</summary>
    public static string GenString(Dictionary<string, string> values, string separator, string equal)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> p in values)
        {
            if (sb.Length > 0)
                sb.Append(separator);
            sb.Append(p.Key).Append(equal).Append(p.Value);
        }
        return sb.ToString();
    }
}

public class ReportHelper
{
    /// <summary>The reports of the stand-in need no touches after binding.</summary>
    public static void PostProcess(GridView grid, string reportName, Report report, ReportGridView view)
    {
    }
}
