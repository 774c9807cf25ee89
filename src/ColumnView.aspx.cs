/*
 * Shows a named report as a chart. Page_Load checks sign-in and reads the report name from the
 * "rpt" query string. In search display mode it only loads the report's query parameters into the
 * quick-search control. Otherwise it loads the report, sets up the data source's select command
 * and parameters, and fills parameter defaults from the URL, quick search and period picker. It
 * then builds one chart series per report series, using the chart type picked in the dropdown,
 * binds the chart and labels each point. The static chart-type list fills that dropdown, and
 * _Export_Click pages rows out to Excel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.DataVisualization.Charting;
using BPM;
using BPM.Client;
using BPM.Client.Data.Common;
using BPM.WebControls;

public partial class Reports_ColumnView : System.Web.UI.Page
{
    /// <summary>
    /// Pairs a chart type with the text shown for it and a group number; the dropdown lists only
    /// types whose group equals Column's group (1), so the group-2 types are never offered.
    /// </summary>
    private class SeriesChartTypeItem
    {
        internal SeriesChartType _seriesChartType;
        internal string _displayName;
        internal int _chartGroupID;

        public SeriesChartTypeItem(SeriesChartType seriesChartType, string displayName, int chartGroupID)
        {
            _seriesChartType = seriesChartType;
            _displayName = displayName;
            _chartGroupID = chartGroupID;
        }
    }

    private class SeriesChartTypeItemCollection : BPMList<SeriesChartTypeItem>
    {
        /// <summary>
        /// Linear scan that returns the first item with the given type, or null if that type was
        /// never registered; the Column lookup in Page_Load is used without a null check, so Column
        /// must stay registered.
        /// </summary>
        public SeriesChartTypeItem GetItem(SeriesChartType seriesChartType)
        {
            foreach (SeriesChartTypeItem item in this)
            {
                if (item._seriesChartType == seriesChartType)
                    return item;
            }
            return null;
        }
    }

    /// <summary>
    /// Static, so one list is shared by every request; the static constructor fills it once and
    /// afterwards it is only read.
    /// </summary>
    private static SeriesChartTypeItemCollection _seriesChartTypeItems = new SeriesChartTypeItemCollection();
    /// <summary>
    /// Assigned in Page_Load only when a result view is built, inside the connection's try block;
    /// it stays null in search mode or when no report is named.
    /// </summary>
    private Report _report;
    private ReportColumnView _reportView;

    /// <summary>
    /// Registration order is the order of the dropdown entries, and each display name is the exact
    /// enum name because the selected text is later turned back into a SeriesChartType with
    /// Enum.Parse.
    /// </summary>
    static Reports_ColumnView()
    {
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Area, SeriesChartType.Area.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Bar, SeriesChartType.Bar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.BoxPlot, SeriesChartType.BoxPlot.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Bubble, SeriesChartType.Bubble.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Candlestick, SeriesChartType.Candlestick.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Column, SeriesChartType.Column.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Doughnut, SeriesChartType.Doughnut.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.ErrorBar, SeriesChartType.ErrorBar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.FastLine, SeriesChartType.FastLine.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.FastPoint, SeriesChartType.FastPoint.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Funnel, SeriesChartType.Funnel.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Kagi, SeriesChartType.Kagi.ToString(), 2));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Line, SeriesChartType.Line.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Pie, SeriesChartType.Pie.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Point, SeriesChartType.Point.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.PointAndFigure, SeriesChartType.PointAndFigure.ToString(), 2));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Polar, SeriesChartType.Polar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Pyramid, SeriesChartType.Pyramid.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Radar, SeriesChartType.Radar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Range, SeriesChartType.Range.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.RangeBar, SeriesChartType.RangeBar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.RangeColumn, SeriesChartType.RangeColumn.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Renko, SeriesChartType.Renko.ToString(), 2));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Spline, SeriesChartType.Spline.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.SplineArea, SeriesChartType.SplineArea.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.SplineRange, SeriesChartType.SplineRange.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedArea, SeriesChartType.StackedArea.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedArea100, SeriesChartType.StackedArea100.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedBar, SeriesChartType.StackedBar.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedBar100, SeriesChartType.StackedBar100.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedColumn, SeriesChartType.StackedColumn.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StackedColumn100, SeriesChartType.StackedColumn100.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.StepLine, SeriesChartType.StepLine.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.Stock, SeriesChartType.Stock.ToString(), 1));
        _seriesChartTypeItems.Add(new SeriesChartTypeItem(SeriesChartType.ThreeLineBreak, SeriesChartType.ThreeLineBreak.ToString(), 2));
    }

    #region 事件
    /// <summary>
    /// With no report name both panels are hidden; in search mode only the search panel shows;
    /// otherwise the report is loaded, its data source and parameters are set up, and the chart is
    /// built and bound.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // RedirectToLoginPage does not end the response by itself, so it is ended here for a
        // signed-out visitor.
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
            return;
        }

        string reportName = Request.QueryString["rpt"];
        if (string.IsNullOrEmpty(reportName))
        {
            // Without "rpt" there is nothing to load, so the page renders with both panels hidden.
            _pnlSearch.Visible = false;
            _pnlResult.Visible = false;
        }
        else
        {
            _pnlSearch.Visible = true;
            _pnlResult.Visible = true;

            #region 查询数据模型
            // Search mode needs only the parameter definitions, so the full report is not loaded
            // here.
            if (_quickSearch.DisplayModel == QuickSearch.QuickSearchDisplayModel.Search)
            {
                _pnlResult.Visible = false;

                BPMConnection cn = new BPMConnection();
                QueryParameterCollection parameters;
                try
                {
                    // The connection is closed in the finally block even if opening or loading
                    // throws; the parameters are handed to the control only after the close.
                    cn.WebOpen(this.Page);
                    parameters = Report.GetQueryParameters(cn, reportName);
                }
                finally
                {
                    cn.Close();
                }
                _quickSearch.QueryParameters = parameters;
            }
            #endregion
            else
            {
                _pnlResult.Visible = true;

                // 日历选择器默认值处理        
                if (!IsPostBack)
                {
                    // Runs only on the first request, so later postbacks keep whatever the user
                    // chose in the picker; once "pt" is present, all of "y", "q", "m", "df" and
                    // "dt" must be present and parseable, or the Parse calls throw.
                    string pt = Request.QueryString["pt"];
                    if (!string.IsNullOrEmpty(pt))
                    {
                        _periodPicker.PeriodPickerType = (PeriodPickerType)Enum.Parse(typeof(PeriodPickerType), pt);
                        _periodPicker.Year = int.Parse(Request.QueryString["y"]);
                        _periodPicker.Quarter = int.Parse(Request.QueryString["q"]);
                        _periodPicker.Month = int.Parse(Request.QueryString["m"]);
                        _periodPicker.BeginDate = DateTime.Parse(Request.QueryString["df"]);
                        _periodPicker.EndDate = DateTime.Parse(Request.QueryString["dt"]);
                    }
                }

                BPMConnection cn = new BPMConnection();

                ReportColumnView reportView;
                ReportFinanceMonth finance;
                ReportColumnInfoCollection columnInfos;
                Report report;
                QueryParameterCollection parameters;
                try
                {
                    cn.WebOpen(this.Page);
                    // Every value used after the connection closes is copied into locals here, so
                    // the rest of the method needs no open connection.
                    report = Report.Load(cn, reportName);
                    reportView = report.DefaultView as ReportColumnView;
                    finance = report.FinanceMonth;
                    columnInfos = report.ReportColumnInfos;
                    parameters = report.QueryParameters;
                    _report = report;
                    _reportView = reportView;
                }
                finally
                {
                    cn.Close();
                }

                // "as" returns null when the default view is not a column view; the response is
                // then ended with no chart.
                if (null == reportView)
                {
                    Response.End();
                    return;
                }

                #region 初始化BPMDataSource
                _dsBPMDataSource.BPMDataSourceName = report.DataSourceName;
                _dsBPMDataSource.SelectCommandType = 0;
                // The select command is the report name itself.
                _dsBPMDataSource.SelectCommand = reportName;

                //数据库ClientCursor属性
                _dsBPMDataSource.ClientCursor = report.ClientCursor;

                #region Select参数处理
                //Select参数处理
                foreach (QueryParameter parameter in parameters)
                {
                    // Every other parameter is added with a null default value; the URL,
                    // quick-search and period-picker steps below fill those defaults in.
                    if (parameter.ParameterUIBindType == QueryParameterUIBindType.FormTableQuery)
                    {
                        //只用于Form查询初始参数赋赋值
                    }
                    else
                        _dsBPMDataSource.SelectParameters.Add(parameter.Name, parameter.TypeCode, null);
                }

                #endregion 

                #endregion

                #region Search quick
                //Search quick
                _quickSearch.QueryParameters = parameters;
                #endregion

                #region 日历选择器处理
                // The picker is shown only when the report has a period parameter, and it takes
                // its month start day and offset from the report's financial month settings.
                if (parameters.ContainsPeriodParameter)
                {
                    _periodPicker.Visible = true;
                    _periodPicker.MonthFirstDay = finance.MonthDay;
                    _periodPicker.FinanceMonthOffset = finance.MonthOffset;
                    _periodPicker.QueryParameters = parameters;
                }
                else
                {
                    _periodPicker.Visible = false;
                }
                #endregion

                #region 日历选择期间显示
                _labPeriod.Visible = _periodPicker.Visible;
                if (_periodPicker.Visible)
                {
                    // Shows the picker's current begin and end dates, whether they came from the
                    // URL on the first request or from the user on a postback.
                    _labPeriod.Text = string.Format("{0} → {1}", AspxHelper.DateToStringL(_periodPicker.BeginDate), AspxHelper.DateToStringL(_periodPicker.EndDate));
                }

                #endregion

                #region 根据URL参数进行默认查询条件值

                // URL defaults are applied first, then the quick-search values.
                ApplayURLParameterValue(_dsBPMDataSource.SelectParameters);
                _quickSearch.ApplayParameterValue(_dsBPMDataSource.SelectParameters);

                #endregion

                #region KeyWords
                //KeyWords
                _labKeyWords.Text = string.Format("{0}:{1}", Resources.BPMResource.AdvS_KeyWord, HttpUtility.HtmlEncode(GetKeyWordString(_dsBPMDataSource.SelectParameters)));
                #endregion

                //report name
                _labReport.Text = HttpUtility.HtmlEncode(reportName);

                // The period values are applied after the keyword text is built, so they never
                // appear in the keyword label.
                if (_periodPicker.Visible)
                    _periodPicker.ApplayParameterValue(_dsBPMDataSource.SelectParameters);

                #region 图表样式设置
                _btnChangeChartType.Text = Resources.BPMResource.Report_ChangeChartType;

                // The dropdown is filled only on the first request; on postbacks view state keeps
                // the list and the user's choice.
                if (!IsPostBack)
                {
                    SeriesChartTypeItem defaultSeriesType = _seriesChartTypeItems.GetItem(SeriesChartType.Column);
                    foreach (SeriesChartTypeItem item in _seriesChartTypeItems)
                    {
                        if (item._chartGroupID == defaultSeriesType._chartGroupID)
                            _cmbChartType.Items.Add(item._displayName);
                    }
                    // This works because the display name of the Column item is its enum name.
                    _cmbChartType.SelectedValue = SeriesChartType.Column.ToString();
                }



                // This adds the title and the chart area, so it must run before Titles[0] is used
                // below.
                ApplayChartStyle(_chart1);

                _chart1.Width = new Unit(reportView.ReportWidth, UnitType.Pixel);
                _chart1.Height = new Unit(reportView.ReportHeight, UnitType.Pixel);
                _chart1.Titles[0].Text = reportView.ReportTitle;
                _chart1.Titles[0].Alignment = System.Drawing.ContentAlignment.TopCenter;

                // A legend is added only when there are two or more series; with one series the
                // title is enough.
                if (reportView.Series.Count >= 2)
                {
                    _chart1.Legends.Add(new Legend("Default"));
                    _chart1.Legends[0].Docking = Docking.Bottom;
                    _chart1.Legends[0].BackColor = System.Drawing.Color.Transparent;
                    _chart1.Legends[0].Alignment = System.Drawing.StringAlignment.Center;
                    _chart1.Legends[0].BorderColor = System.Drawing.Color.Black;

                }
                foreach (ReportSeries series in reportView.Series)
                {
                    Series serie1 = new Series(series.Name);
                    _chart1.Series.Add(serie1);
                    // Every series gets the same type, parsed from the dropdown text.
                    serie1.ChartType = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), _cmbChartType.SelectedValue);
                    serie1.ShadowColor = Color.Transparent;
                    serie1.BorderColor = Color.FromArgb(180, 26, 59, 105);
                    // Keeps the report's series color at alpha 180, which makes it partly
                    // transparent.
                    serie1.Color = Color.FromArgb(180, series.Color);

                    serie1.XValueMember = reportView.XAxisColumnName;
                    serie1.YValueMembers = series.DataColumnName;
                }

                // The chart pulls its rows through the data source control, using the select
                // parameters set up above.
                _chart1.DataSourceID = "_dsBPMDataSource";
                _chart1.DataBind();

                // Runs after DataBind because the points exist only then; each label is the first
                // Y value's ToString, so 12.5 becomes "12.5".
                foreach (Series s in _chart1.Series)
                {
                    foreach (DataPoint dp in s.Points)
                        dp.Label = dp.YValues[0].ToString();
                }

                #endregion
            }
        }

    }
    #endregion

    #region 图表设置

    /// <summary>
    /// Adds a new title and a new chart area on each call, so it must be called once per chart;
    /// Page_Load's access to Titles[0] and ChartAreas[0] depends on this.
    /// </summary>
    private void ApplayChartStyle(Chart chart)
    {
        #region 样式设置
        chart.BackColor = System.Drawing.Color.FromArgb(243, 223, 193);
        chart.Palette = ChartColorPalette.Pastel;
        chart.BackGradientStyle = GradientStyle.TopBottom;

        // Set Title
        Title title1 = new Title("title", Docking.Top, new System.Drawing.Font("Tahoma", 14, System.Drawing.FontStyle.Bold), System.Drawing.Color.FromArgb(26, 59, 105)); title1.ShadowColor = System.Drawing.Color.FromArgb(32, 0, 0, 0); title1.ShadowOffset = 3;
        chart.Titles.Add(title1);

        // Set border coloring and shadow features
        chart.BorderSkin.SkinStyle = BorderSkinStyle.Emboss;

        chart.ChartAreas.Add("Default");
        chart.ChartAreas[0].BorderColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
        chart.ChartAreas[0].BackSecondaryColor = System.Drawing.Color.White;
        chart.ChartAreas[0].BackColor = System.Drawing.Color.OldLace;
        chart.ChartAreas[0].ShadowColor = Color.Transparent;

        // Set 3d
        chart.ChartAreas[0].Area3DStyle.Perspective = 1;
        // 3D is off, so the rotation, inclination and other 3D settings below have no effect
        // unless Enable3D is set to true.
        chart.ChartAreas[0].Area3DStyle.Enable3D = false;
        chart.ChartAreas[0].Area3DStyle.Rotation = 30;
        chart.ChartAreas[0].Area3DStyle.Inclination = 18;
        chart.ChartAreas[0].Area3DStyle.IsRightAngleAxes = false;
        chart.ChartAreas[0].Area3DStyle.WallWidth = 0;
        chart.ChartAreas[0].Area3DStyle.IsClustered = false;

        // Set axis labels style
        chart.ChartAreas[0].AxisY.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
        chart.ChartAreas[0].AxisY.IsLabelAutoFit = false;
        chart.ChartAreas[0].AxisY.LabelStyle.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        chart.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);

        chart.ChartAreas[0].AxisX.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
        chart.ChartAreas[0].AxisX.IsLabelAutoFit = false;
        // An interval of 1 with auto-fit off draws a label for every X category instead of letting
        // the chart skip labels.
        chart.ChartAreas[0].AxisX.Interval = 1;
        chart.ChartAreas[0].AxisX.LabelStyle.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
        chart.ChartAreas[0].AxisX.MajorGrid.LineColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
        #endregion
    }
    #endregion

    #region private functions
    /// <summary>
    /// Turns null into an empty string and any other value into its ToString text.
    /// </summary>
    private string GetURLFilterString(object value)
    {
        if (value == null)
            return string.Empty;
        return value.ToString();
    }

    /// <summary>
    /// 根据URL参数进行默认查询条件值的处理 
    /// </summary>
    private void ApplayURLParameterValue(ParameterCollection parameters)
    {
        // The HttpRequest indexer looks in the query string, form, cookies and server variables.
        // The value has the form "name=value;name=value", so "dept=Sales;region=North" sets the
        // defaults of the dept and region parameters.
        string lf = Request["lf"];

        if (string.IsNullOrEmpty(lf))
            return;

        // ';' separates pairs and '=' separates a name from its value.
        Dictionary<string, string> mapString = BPM.StringParser.ParseMapString(lf, new char[] { ';' }, new char[] { '=' });

        foreach (KeyValuePair<string, string> p in mapString)
        {
            foreach (Parameter bp in parameters)
            {
                // Names match case-insensitively; a key with no matching parameter is ignored, and
                // every parameter with a matching name is set.
                if (string.Compare(bp.Name, p.Key, true) == 0)
                    bp.DefaultValue = p.Value;
            }
        }
    }

    /// <summary>
    /// Joins the trimmed, non-empty default values with ';'. For example, defaults "Sales", null, "
    /// " and "North " give "Sales;North".
    /// </summary>
    private string GetKeyWordString(ParameterCollection parameters)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Parameter p in parameters)
        {
            if (p.DefaultValue == null)
                continue;

            string val = p.DefaultValue.ToString().Trim();
            if (string.IsNullOrEmpty(val))
                continue;

            if (sb.Length != 0)
                sb.Append(";");
            sb.Append(val);
        }

        return sb.ToString();
    }
    #endregion

    protected void _Export_Click(object sender, System.EventArgs e)
    {
        // The start-row box is 1-based and Export takes a 0-based start, so entries 1 and 50
        // become Export(0, 50); int.Parse throws on empty or non-numeric text.
        int startRow = int.Parse(_edtExpStartRow.Text) - 1;
        int rows = int.Parse(_edtExpRows.Text);
        _dataSourceToExcel.Export(startRow, rows);
    }
}
