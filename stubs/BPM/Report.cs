// Stand-in for the workflow (BPM) engine's reports: a report (BPM_Report, its path "/folder/name") is a query of
// a data source (the default one is the application's database) with its parameters (BPM_ReportParameter: the
// quick search's, the period's begin and end, ...) and its columns (BPM_ReportColumn: display name, type, a link
// to another report or to a form, or a series of the chart); its default view is a grid or a column chart. The
// report's data source control runs the query on the parameters' values; the quick search, the period picker
// and the Excel export are plain controls over them. Every account may view every report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM.Client;
using BPM.Client.Data.Common;
using COSystemLib;
using COSystemLib.Base;

namespace BPM
{
    public enum QueryParameterUIBindType { QuickSearch, FromDefine, FormTableQuery, PeriodBegin, PeriodEnd }

    public enum ReportViewType { Default, Column }

    public enum ReportLinkType { None, Report, Form }

    public class StringParser
    {
        /// <summary>"a=1;b=2" as a=1, b=2 (pairs without a value are skipped).</summary>
        public static Dictionary<string, string> ParseMapString(string value, char[] separators, char[] equals)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (string pair in (value ?? "").Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(equals, 2);
                if (kv.Length == 2)
                    dict[kv[0].Trim()] = kv[1].Trim();
            }
            return dict;
        }
    }
}

namespace BPM.Client.Data.Common
{
    public class QueryParameter
    {
        public string Name, DisplayName;
        public TypeCode TypeCode;
        public QueryParameterUIBindType ParameterUIBindType;
    }

    public class QueryParameterCollection : List<QueryParameter>
    {
        public bool ContainsPeriodParameter
        {
            get { return Exists(p => p.ParameterUIBindType == QueryParameterUIBindType.PeriodBegin || p.ParameterUIBindType == QueryParameterUIBindType.PeriodEnd); }
        }
    }
}

namespace BPM.Client
{
    public partial class BPMConnection
    {
        /// <summary>The reports of a folder ("" is the root).</summary>
        public ReportCollection GetReportList(string path, BPMPermision permision)
        {
            ReportCollection list = new ReportCollection();
            foreach (DataRow dr in Db.Table("select ReportPath from BPM_Report where FolderName=@F order by OrderID,ReportPath", "@F", (path ?? "").Trim('/')).Rows)
                list.Add(Report.Load(this, dr[0].ToString()));
            return list;
        }
    }

    public class ReportFinanceMonth
    {
        public int MonthDay = 1, MonthOffset;
    }

    public class ReportView
    {
        public ReportViewType ViewType;
    }

    public class GridColumnInfo
    {
        public string ColumnName;
        public bool Visible = true;
    }

    public class ReportGridView : ReportView
    {
        public int PageItems = 20;
        public List<GridColumnInfo> ColumnInfos = new List<GridColumnInfo>();
    }

    public class ReportSeries
    {
        public string Name, DataColumnName;
        public Color Color;
    }

    public class ReportColumnView : ReportView
    {
        public int ReportWidth = 600, ReportHeight = 400;
        public string ReportTitle, XAxisColumnName;
        public List<ReportSeries> Series = new List<ReportSeries>();
    }

    public class ReportColumnInfo
    {
        public string ColumnName, DisplayName, LinkTo, ParameterMaps;
        public Type DataType = typeof(string);
        public ReportLinkType LinkType;
    }

    public class ReportColumnInfoCollection : BPMList<ReportColumnInfo>
    {
        protected override string GetKey(ReportColumnInfo item)
        {
            return item.ColumnName;
        }
    }

    public class ReportCollection : List<Report> { }

    public class Report
    {
        public string Name, Path, DataSourceName, SelectCommand;
        public bool ClientCursor;
        public ReportView DefaultView;
        public ReportFinanceMonth FinanceMonth = new ReportFinanceMonth();
        public ReportColumnInfoCollection ReportColumnInfos = new ReportColumnInfoCollection();
        public QueryParameterCollection QueryParameters = new QueryParameterCollection();

        /// <summary>The path as "/folder/name" ("/name" at the root).</summary>
        private static string Key(string path)
        {
            return "/" + (path ?? "").Trim().Trim('/');
        }

        public static Report Load(BPMConnection cn, string path)
        {
            DataTable dt = Db.Table("select * from BPM_Report where ReportPath=@P", "@P", Key(path));
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "报表" + path + "不存在");
            DataRow dr = dt.Rows[0];
            Report report = new Report();
            report.Path = dr["ReportPath"].ToString();
            report.Name = report.Path.Substring(report.Path.LastIndexOf('/') + 1);
            report.DataSourceName = dr["DataSourceName"].ToString();
            report.SelectCommand = dr["SelectCommand"].ToString();
            report.FinanceMonth.MonthDay = Convert.ToInt32(dr["MonthDay"]);
            report.FinanceMonth.MonthOffset = Convert.ToInt32(dr["MonthOffset"]);
            report.QueryParameters = Parameters(report.Path);
            ReportGridView grid = new ReportGridView { ViewType = ReportViewType.Default, PageItems = Convert.ToInt32(dr["PageItems"]) };
            ReportColumnView chart = new ReportColumnView { ViewType = ReportViewType.Column, ReportTitle = dr["ReportTitle"].ToString(), XAxisColumnName = dr["XAxisColumnName"].ToString(),
                ReportWidth = Convert.ToInt32(dr["ReportWidth"]), ReportHeight = Convert.ToInt32(dr["ReportHeight"]) };
            foreach (DataRow c in Db.Table("select * from BPM_ReportColumn where ReportPath=@P order by OrderID,ID", "@P", report.Path).Rows)
            {
                ReportColumnInfo info = new ReportColumnInfo { ColumnName = c["ColumnName"].ToString(), DisplayName = c["DisplayName"].ToString(), LinkTo = c["LinkTo"].ToString(),
                    ParameterMaps = c["ParameterMaps"].ToString(), DataType = Type.GetType("System." + c["DataType"]) ?? typeof(string) };
                Enum.TryParse(c["LinkType"].ToString(), out info.LinkType);
                report.ReportColumnInfos.Add(info);
                grid.ColumnInfos.Add(new GridColumnInfo { ColumnName = info.ColumnName, Visible = Convert.ToInt32(c["Visible"]) != 0 });
                if (Convert.ToInt32(c["IsSeries"]) != 0)
                    chart.Series.Add(new ReportSeries { Name = info.DisplayName, DataColumnName = info.ColumnName, Color = ColorTranslator.FromHtml(c["SeriesColor"].ToString()) });
            }
            report.DefaultView = dr["ViewType"].ToString() == ReportViewType.Column.ToString() ? (ReportView)chart : grid;
            return report;
        }

        public static QueryParameterCollection GetQueryParameters(BPMConnection cn, string path)
        {
            return Parameters(Key(path));
        }

        private static QueryParameterCollection Parameters(string key)
        {
            QueryParameterCollection list = new QueryParameterCollection();
            foreach (DataRow dr in Db.Table("select * from BPM_ReportParameter where ReportPath=@P order by OrderID,ID", "@P", key).Rows)
            {
                QueryParameter p = new QueryParameter { Name = dr["Name"].ToString(), DisplayName = dr["DisplayName"].ToString() };
                p.TypeCode = (TypeCode)Enum.Parse(typeof(TypeCode), dr["TypeCode"].ToString());
                p.ParameterUIBindType = (QueryParameterUIBindType)Enum.Parse(typeof(QueryParameterUIBindType), dr["BindType"].ToString());
                list.Add(p);
            }
            return list;
        }

        /// <summary>Runs the report's query on the values of its parameters (a missing or empty one is null).</summary>
        public DataTable Select(IDictionary values)
        {
            if (!BPM.Client.Data.Common.TableIdentityHelper.IsDefaultDataSource(DataSourceName))
                throw new BPMException(BPMExceptionType.FormDataInvalid, "数据源" + DataSourceName + "不存在");
            ParameterList p = new ParameterList();
            foreach (QueryParameter q in QueryParameters)
            {
                object v = values.Contains(q.Name) ? values[q.Name] : null;
                if (v is string && ((string)v).Length == 0)
                    v = null;
                SqlDbType type = q.TypeCode == TypeCode.DateTime ? SqlDbType.DateTime : q.TypeCode == TypeCode.Int32 ? SqlDbType.Int : SqlDbType.NVarChar;
                p.addParameter("@" + q.Name, type, 0, v == null ? DBNull.Value : v);
            }
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(SelectCommand, p, dt);
            if (rc.Code < 0)
                throw new BPMException(rc.Summary);
            return dt;
        }
    }
}

namespace BPM.WebControls
{
    public enum BPMDataSourceCommandType { Text, StoredProcedure }

    public enum PeriodPickerType { Year, Quarter, Month, Period }

    /// <summary>A report's data: SelectCommand names the report, SelectParameters give its parameters' values.</summary>
    public class BPMDataSource : DataSourceControl
    {
        public string BPMDataSourceName, SelectCommand;
        public BPMDataSourceCommandType SelectCommandType;
        public bool ClientCursor;
        private ParameterCollection _parameters = new ParameterCollection();
        private View _view;

        public ParameterCollection SelectParameters
        {
            get { return _parameters; }
        }

        protected override DataSourceView GetView(string viewName)
        {
            return _view ?? (_view = new View(this));
        }

        /// <summary>On a post back the parameters may have changed: the bound controls select again.</summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page.IsPostBack)
                ((View)GetView("")).Changed();
        }

        internal DataTable Select()
        {
            BPMConnection cn = new BPMConnection();
            cn.WebOpen(Page);
            Report report = Report.Load(cn, SelectCommand);
            cn.Close();
            return report.Select(_parameters.GetValues(Context, this));
        }

        private class View : DataSourceView
        {
            private BPMDataSource _owner;

            public View(BPMDataSource owner) : base(owner, "DefaultView")
            {
                _owner = owner;
            }

            internal void Changed()
            {
                OnDataSourceViewChanged(EventArgs.Empty);
            }

            public override bool CanSort
            {
                get { return true; }
            }

            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                DataView view = _owner.Select().DefaultView;
                if (!string.IsNullOrEmpty(arguments.SortExpression))
                    view.Sort = arguments.SortExpression;
                return view;
            }
        }
    }

    /// <summary>The report's quick search: a box for each of its quick-search parameters and the search button.</summary>
    public class QuickSearch : Control
    {
        public enum QuickSearchDisplayModel { Tile, Search }

        public QuickSearchDisplayModel DisplayModel { get; set; }
        public QueryParameterCollection QueryParameters = new QueryParameterCollection();

        private string Posted(QueryParameter p)
        {
            return Page.Request.Form[UniqueID + "$" + p.Name];
        }

        /// <summary>A value typed in the box becomes the parameter's value.</summary>
        public void ApplayParameterValue(ParameterCollection parameters)
        {
            foreach (QueryParameter p in QueryParameters)
            {
                string value = Posted(p);
                if (p.ParameterUIBindType == QueryParameterUIBindType.QuickSearch && !string.IsNullOrEmpty(value) && parameters[p.Name] != null)
                    parameters[p.Name].DefaultValue = value.Trim();
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"QuickSearch\">");
            foreach (QueryParameter p in QueryParameters)
                if (p.ParameterUIBindType == QueryParameterUIBindType.QuickSearch)
                    writer.Write(HttpUtility.HtmlEncode(string.IsNullOrEmpty(p.DisplayName) ? p.Name : p.DisplayName) + " <input type=\"text\" name=\"" + UniqueID + "$" + p.Name
                        + "\" value=\"" + HttpUtility.HtmlAttributeEncode(Posted(p) ?? "") + "\"/> ");
            writer.Write("<input type=\"submit\" name=\"" + UniqueID + "$search\" value=\"" + Resources.BPMResource.AdvS_Search + "\"/></div>");
        }
    }

    /// <summary>The report's period: a year, quarter, month (of the finance month) or two dates, posted back with the page.</summary>
    public class PeriodPicker : Control
    {
        public PeriodPickerType PeriodPickerType = PeriodPickerType.Month;
        public int Year = DateTime.Today.Year, Quarter = (DateTime.Today.Month + 2) / 3, Month = DateTime.Today.Month, MonthFirstDay = 1, FinanceMonthOffset;
        public QueryParameterCollection QueryParameters = new QueryParameterCollection();
        private DateTime _begin = DateTime.Today, _end = DateTime.Today;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (!Page.IsPostBack || Page.Request.Form[UniqueID + "$pt"] == null)
                return;
            Enum.TryParse(Page.Request.Form[UniqueID + "$pt"], out PeriodPickerType);
            int.TryParse(Page.Request.Form[UniqueID + "$y"], out Year);
            int.TryParse(Page.Request.Form[UniqueID + "$q"], out Quarter);
            int.TryParse(Page.Request.Form[UniqueID + "$m"], out Month);
            DateTime.TryParse(Page.Request.Form[UniqueID + "$df"], out _begin);
            DateTime.TryParse(Page.Request.Form[UniqueID + "$dt"], out _end);
        }

        /// <summary>The first moment of the period; a month, quarter or year begins on the finance month's first day.</summary>
        public DateTime BeginDate
        {
            get
            {
                if (PeriodPickerType == PeriodPickerType.Period)
                    return _begin.Date;
                int month = PeriodPickerType == PeriodPickerType.Year ? 1 : PeriodPickerType == PeriodPickerType.Quarter ? Quarter * 3 - 2 : Month;
                return new DateTime(Year, month, 1).AddMonths(FinanceMonthOffset).AddDays(MonthFirstDay - 1);
            }
            set { _begin = value; }
        }

        /// <summary>The last second of the period.</summary>
        public DateTime EndDate
        {
            get
            {
                if (PeriodPickerType == PeriodPickerType.Period)
                    return _end.Date.AddDays(1).AddSeconds(-1);
                int months = PeriodPickerType == PeriodPickerType.Year ? 12 : PeriodPickerType == PeriodPickerType.Quarter ? 3 : 1;
                return BeginDate.AddMonths(months).AddSeconds(-1);
            }
            set { _end = value; }
        }

        /// <summary>The period's begin and end become the values of the report's period parameters.</summary>
        public void ApplayParameterValue(ParameterCollection parameters)
        {
            foreach (QueryParameter p in QueryParameters)
            {
                Parameter target = parameters[p.Name];
                if (target == null)
                    continue;
                if (p.ParameterUIBindType == QueryParameterUIBindType.PeriodBegin)
                    target.DefaultValue = BeginDate.ToString("yyyy-MM-dd HH:mm:ss");
                else if (p.ParameterUIBindType == QueryParameterUIBindType.PeriodEnd)
                    target.DefaultValue = EndDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private string Select(string name, int from, int to, int value)
        {
            string html = "<select name=\"" + UniqueID + "$" + name + "\">";
            for (int i = from; i <= to; i++)
                html += "<option" + (i == value ? " selected=\"selected\"" : "") + " value=\"" + i + "\">" + i + "</option>";
            return html + "</select>";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div class=\"PeriodPicker\"><select name=\"" + UniqueID + "$pt\">");
            string[] names = { "年", "季度", "月", "时间段" };
            foreach (PeriodPickerType t in Enum.GetValues(typeof(PeriodPickerType)))
                writer.Write("<option" + (t == PeriodPickerType ? " selected=\"selected\"" : "") + " value=\"" + t + "\">" + names[(int)t] + "</option>");
            writer.Write("</select> <input type=\"text\" size=\"4\" name=\"" + UniqueID + "$y\" value=\"" + Year + "\"/>年 " + Select("q", 1, 4, Quarter) + "季度 " + Select("m", 1, 12, Month)
                + "月 <input type=\"text\" size=\"10\" name=\"" + UniqueID + "$df\" value=\"" + BeginDate.ToString("yyyy-MM-dd") + "\"/> - <input type=\"text\" size=\"10\" name=\""
                + UniqueID + "$dt\" value=\"" + EndDate.ToString("yyyy-MM-dd") + "\"/> <input type=\"submit\" name=\"" + UniqueID + "$go\" value=\"" + Resources.BPMResource.AdvS_Search + "\"/></div>");
        }
    }

    /// <summary>Sends rows of its data source (DataSourceID) as an Excel sheet (an HTML table).</summary>
    public class DataSourceToExcel : Control
    {
        public string DataSourceID { get; set; }

        public void Export(int startRow, int rows)
        {
            BPMDataSource source = (BPMDataSource)NamingContainer.FindControl(DataSourceID);
            DataTable dt = source.Select();
            HttpResponse response = Page.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment;filename=report.xls");
            response.Write("<html><head><meta charset=\"utf-8\"/></head><body><table><tr>");
            foreach (DataColumn c in dt.Columns)
                response.Write("<th>" + HttpUtility.HtmlEncode(c.ColumnName) + "</th>");
            response.Write("</tr>");
            for (int i = Math.Max(0, startRow); i < dt.Rows.Count && i < startRow + rows; i++)
            {
                response.Write("<tr>");
                foreach (object v in dt.Rows[i].ItemArray)
                    response.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(v, CultureInfo.InvariantCulture)) + "</td>");
                response.Write("</tr>");
            }
            response.Write("</table></body></html>");
            response.End();
        }
    }
}
