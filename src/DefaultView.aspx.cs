/*
 * Renders a report named by the rpt query value. It loads the report definition over a BPM
 * connection, binds the report's query parameters to the BPM data source, and builds grid columns
 * from the report's default grid view. Parameter values arrive in a fixed order: first the lf URL
 * map, then the quick search control, then the period picker when the report has period
 * parameters. Drill-down link columns are created with raw parameter maps, and the RowDataBound
 * handler rewrites those maps for each row using that row's values. The loaded report and view are
 * kept in fields so the DataBound handler can post-process the grid.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using Resources;
using BPM;
using BPM.Client;

using BPM.Client.Data.Common;


using BPM.WebControls;


public partial class Reports_DefaultView : System.Web.UI.Page
{
    /// <summary>
    /// Set only when Page_Load reaches the full grid path. They stay null with no rpt value or in
    /// tile mode, and _gridMain_DataBound then skips post-processing.
    /// </summary>
    private Report _report;
    private ReportGridView _reportView;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.End stops the request here, so nothing below runs for anonymous users.
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            Response.End();
            return;
        }

        String rptName = Request.QueryString["rpt"];
        // With no report name, both panels are hidden and nothing is loaded.
        if (String.IsNullOrEmpty(rptName))
        {
            _pnlSearch.Visible = false;
            _pnlResult.Visible = false;
        }
        else
        {
            _pnlSearch.Visible = true;
            _pnlResult.Visible = true;

            BPMConnection conn;
            QueryParameterCollection query;
            // Tile mode needs only the parameter list for the quick search tiles. The page returns
            // before the data source and grid are set up, so the result panel stays hidden.
            if (_quickSearch.DisplayModel == QuickSearch.QuickSearchDisplayModel.Tile)
            {
                _pnlResult.Visible = false;

                // The connection is opened only for the metadata call, and the finally block
                // closes it even when loading throws.
                conn = new BPMConnection();
                try
                {
                    conn.WebOpen(this.Page);
                    query = Report.GetQueryParameters(conn, rptName);
                }
                finally
                {
                    conn.Close();
                }
                _quickSearch.QueryParameters = query;
                return;
            }

            _pnlResult.Visible = true;

            // On first load only, restores the period picker from the pt, y, q, m, df and dt
            // values that the report drill-down links below write into their URLs. If pt is
            // present, all five other values must parse, or the request throws.
            if (!IsPostBack)
            {
                String pt = Request.QueryString["pt"];
                if (!String.IsNullOrEmpty(pt))
                {
                    _periodPicker.PeriodPickerType = (PeriodPickerType)Enum.Parse(typeof(PeriodPickerType), pt);
                    _periodPicker.Year = int.Parse(Request.QueryString["y"]);
                    _periodPicker.Quarter = int.Parse(Request.QueryString["q"]);
                    _periodPicker.Month = int.Parse(Request.QueryString["m"]);
                    _periodPicker.BeginDate = DateTime.Parse(Request.QueryString["df"]);
                    _periodPicker.EndDate = DateTime.Parse(Request.QueryString["dt"]);
                }
            }

            // Event wiring is not kept across postbacks, so the handler is attached on every
            // request that reaches the grid path.
            _gridMain.RowDataBound += new GridViewRowEventHandler(_gridMain_RowDataBound);

            ReportGridView reportView;
            ReportFinanceMonth financeMonth;
            ReportColumnInfoCollection reportColumns;
            Report report;

            conn = new BPMConnection();
            try
            {
                conn.WebOpen(this.Page);

                report = Report.Load(conn, rptName);
                reportView = report.DefaultView as ReportGridView;
                financeMonth = report.FinanceMonth;
                reportColumns = report.ReportColumnInfos;
                query = report.QueryParameters;

                this._report = report;
                this._reportView = reportView;
            }
            finally
            {
                conn.Close();
            }
            // The report's DefaultView may not be a grid view. In that case the response ends with
            // no grid, although _report has already been set.
            if (reportView == null) {
                Response.End();
                return;
            }

            // The select command is the report name sent as text, and the BPM data source runs it
            // against the report's own data source.
            _dsBPMDataSource.BPMDataSourceName = report.DataSourceName;
            _dsBPMDataSource.SelectCommandType = BPMDataSourceCommandType.Text;
            _dsBPMDataSource.SelectCommand = rptName;
            _dsBPMDataSource.ClientCursor = report.ClientCursor;

            foreach (BPM.Client.Data.Common.QueryParameter param in query)
            {
                //URL给定的参数不应在这里再次添加
                if (param.ParameterUIBindType == BPM.QueryParameterUIBindType.FromDefine)
                    continue; 
                
                // Each parameter starts with a null default. Its value is filled in by the apply
                // calls further down.
                this._dsBPMDataSource.SelectParameters.Add(param.Name, param.TypeCode, null);
            }

            this._quickSearch.QueryParameters = query;

            // Financial-month start day and offset are passed to the picker so it can compute
            // period ranges in fiscal terms.
            if (query.ContainsPeriodParameter)
            {
                this._periodPicker.Visible = true;
                this._periodPicker.MonthFirstDay = financeMonth.MonthDay;
                this._periodPicker.FinanceMonthOffset = financeMonth.MonthOffset;
                this._periodPicker.QueryParameters = query;
            }
            else
            {
                this._periodPicker.Visible = false;
            }

            this._labPeriod.Visible = this._periodPicker.Visible;
            if (this._periodPicker.Visible)
            {
                this._labPeriod.Text = String.Format("{0} → {1}", AspxHelper.DateToStringL(_periodPicker.BeginDate), AspxHelper.DateToStringL(this._periodPicker.EndDate));
            }

            // Order matters. URL values go in first and quick search values second. The keyword
            // label is built before the period picker applies its values, so period values never
            // appear in the keyword text.
            ApplayURLParameterValue(this._dsBPMDataSource.SelectParameters);
            this._quickSearch.ApplayParameterValue(this._dsBPMDataSource.SelectParameters);

            this._labKeyWords.Text = String.Format("{0}:{1}", BPMResource.AdvS_KeyWord, HttpUtility.HtmlEncode(GetKeyWordString(_dsBPMDataSource.SelectParameters)));
            this._labReport.Text = rptName;

            if (this._periodPicker.Visible)
                this._periodPicker.ApplayParameterValue(this._dsBPMDataSource.SelectParameters);

            // Page size comes from the report view, so paging and the export start row both follow
            // that value.
            _gridMain.PageSize = reportView.PageItems;
            _gridMain.Columns.Clear();

            // Hidden grid columns are skipped. A grid column with no matching report column still
            // gets a plain bound field, with its name as header.
            foreach (GridColumnInfo gcl in reportView.ColumnInfos)
            {
                if (!gcl.Visible) continue;
                
                ReportColumnInfo rcl = reportColumns.TryGetItem(gcl.ColumnName);
                DataControlField column;
                if (rcl != null && rcl.LinkType == ReportLinkType.Report && !String.IsNullOrEmpty(rcl.LinkTo))
                {
                    // The URL carries the current period state and, after &lf=, the raw parameter
                    // map text. The map must stay last in the URL because the row handler replaces
                    // everything after &lf= with per-row values.
                    HyperLinkField link = new HyperLinkField();
                    column = link;
                    link.DataTextField = gcl.ColumnName;
                    link.DataNavigateUrlFields = new String[] { gcl.ColumnName };
                    link.DataNavigateUrlFormatString =
                        "DefaultView.aspx?rpt=" + HttpUtility.UrlEncode(rcl.LinkTo, System.Text.Encoding.UTF8) +
                        "&pt=" + _periodPicker.PeriodPickerType.ToString() +
                        "&y=" + _periodPicker.Year.ToString() +
                        "&q=" + _periodPicker.Quarter.ToString() +
                        "&m=" + _periodPicker.Month.ToString() +
                        "&df=" + _periodPicker.BeginDate.ToString("yyyy-MM-dd") +
                        "&dt=" + _periodPicker.EndDate.ToString("yyyy-MM-dd") +
                        "&lf=" + rcl.ParameterMaps.ToString();
                }
                else if (rcl != null && rcl.LinkType == ReportLinkType.Form && !String.IsNullOrEmpty(rcl.LinkTo))
                {
                    // Form links put the raw map after &key=. The row handler later swaps it for a
                    // single URL-encoded key value.
                    HyperLinkField link = new HyperLinkField();
                    column = link;
                    link.DataTextField = gcl.ColumnName;
                    link.DataNavigateUrlFields = new String[] { gcl.ColumnName };
                    link.DataNavigateUrlFormatString = "../Forms/FormApplication.aspx?formstate=Report&app=" +
                        HttpUtility.UrlEncode(rcl.LinkTo, System.Text.Encoding.UTF8) + "&key=" + rcl.ParameterMaps.ToString();
                }
                else if (String.Compare(gcl.ColumnName, "TaskID", true) == 0)
                {
                    HyperLinkField link = new HyperLinkField();
                    column = link;
                    link.DataTextField = gcl.ColumnName;
                    link.DataNavigateUrlFields = new String[] { gcl.ColumnName };
                    link.DataNavigateUrlFormatString = "../Forms/Read.aspx?tid={0}";
                }
                else
                {
                    BoundField link = new BoundField();
                    column = link;
                    link.DataField = gcl.ColumnName;
                    if (rcl != null && rcl.DataType == typeof(DateTime))
                        link.DataFormatString = "{0:yyyy-MM-dd HH:mm:ss}";
                }

                if (rcl != null)
                    column.HeaderText = String.IsNullOrEmpty(rcl.DisplayName) ? rcl.ColumnName : rcl.DisplayName;
                else
                    column.HeaderText = gcl.ColumnName;
                // Sorting is by the grid column name even when the header shows a display name.
                column.SortExpression = gcl.ColumnName;
                column.ItemStyle.Wrap = false;

                _gridMain.Columns.Add(column);
            }

        }
    }

    //载入行时
    private void _gridMain_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header, footer and pager rows are skipped. Data rows must carry a DataRowView as their
        // DataItem for the cast below to work.
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            System.Data.DataRow currentRow = ((System.Data.DataRowView)e.Row.DataItem).Row;

            for (int i = 0; i < e.Row.Cells.Count; i++)
            {
                TableCell cell = e.Row.Cells[i];

                DataControlFieldCell dcfc = cell as DataControlFieldCell;
                // Only cells of hyperlink fields that actually rendered a HyperLink are rewritten.
                // All other cells are left as bound.
                if (dcfc == null) continue;

                HyperLinkField hlf = dcfc.ContainingField as HyperLinkField;
                if (hlf == null) continue;
                if (cell.Controls.Count == 0) continue;

                System.Web.UI.WebControls.HyperLink hl = cell.Controls[0] as System.Web.UI.WebControls.HyperLink;
                if (hl == null) continue;

                // &lf= is checked before &key=. Report links contain only &lf=, and form links
                // contain only &key=.
                if (hl.NavigateUrl.IndexOf("&lf=") != -1)
                {
                    int i1 = hl.NavigateUrl.IndexOf("&lf=") + 4;
                    string maps1 = hl.NavigateUrl.Substring(i1);
                    // The map is parsed with ';' between pairs and '=' inside a pair: target
                    // parameter = source column. For example, map CustID=CustomerID on a row where
                    // CustomerID is 42 becomes &lf= plus the UTF-8 URL-encoding of CustID=42.
                    Dictionary<String, String> dict1 = StringParser.ParseMapString(maps1, new char[] { ';' }, new char[] { '=' });
                    Dictionary<string, string> mapping = new Dictionary<string, string>();

                    foreach (KeyValuePair<String, String> p in dict1)
                    {
                        // A map value that names a column missing from the row throws here.
                        String val = GetURLFilterString(currentRow[p.Value]);
                        mapping.Add(p.Key, val);
                    }

                    String url = StringBuilderHelper.GenString(mapping, ";", "=");
                    url = HttpUtility.UrlEncode(url, System.Text.Encoding.UTF8);
                    hl.NavigateUrl = hl.NavigateUrl.Substring(0, i1) + url;
                }
                else if (hl.NavigateUrl.IndexOf("&key=") != -1)
                {
                    int i1 = hl.NavigateUrl.IndexOf("&key=") + 5;
                    String maps1 = hl.NavigateUrl.Substring(i1);

                    Dictionary<String, String> dict1 = StringParser.ParseMapString(maps1, new char[] { ';' }, new char[] { '=' });
                    Dictionary<string, string> mapping = new Dictionary<string, string>();

                    foreach (KeyValuePair<String, String> p in dict1)
                    {
                        String val = GetURLFilterString(currentRow[p.Value]);
                        mapping.Add(p.Key, val);
                    }

                    String key;
                    // A mapped @key entry wins. Without one, the link's own text column supplies
                    // the key, and any other mapped values are dropped.
                    if (!mapping.TryGetValue("@key", out key))
                        key = GetURLFilterString(currentRow[hlf.DataTextField]);

                    key = HttpUtility.UrlEncode(key, System.Text.Encoding.UTF8);
                    hl.NavigateUrl = hl.NavigateUrl.Substring(0, i1) + key;

                    // The click is routed to the client OpenForm function with the link's href.
                    // Returning false stops normal navigation.
                    hl.Attributes.Add("OnClick", "javascript:OpenForm(this.href);return false;");
                }
                else if (String.Compare(hlf.DataTextField, "TaskID") == 0)
                {
                    hl.Attributes.Add("OnClick", "javascript:OpenForm(this.href);return false;");
                }
            }
        }
    }

    //处理格式化数据
    private String GetURLFilterString(Object value)
    {
        // A null value gives an empty string. DBNull.ToString also yields an empty string, so
        // empty database cells map to empty text as well.
        if (value == null)
            return String.Empty;

        return value.ToString();
    }

    #region 根据URL给参加赋默认值
    /// <summary>
    /// Request["lf"] searches the query string, form, cookies and server variables in turn. Each lf
    /// pair sets the default of every parameter whose name matches the key, ignoring case. For
    /// example, lf=custid=42 sets a parameter named CustID to "42". Unmatched keys are ignored.
    /// </summary>
    private void ApplayURLParameterValue(ParameterCollection parameters)
    {
        String maps = Request["lf"];
        if (String.IsNullOrEmpty(maps)) return;

        Dictionary<string, string> dict = StringParser.ParseMapString(maps, new char[] { ';' }, new char[] { '=' });
        foreach (KeyValuePair<string, string> p in dict)
        {
            foreach(Parameter para in parameters)
            {
                if( String.Compare( para.Name, p.Key, true ) == 0 )
                   para.DefaultValue = p.Value;
            }
        }
    }
    #endregion

    #region 关键字串格式化为字符串

    /// <summary>
    /// Joins the trimmed, non-empty parameter defaults with ';'. For example, defaults "A", null, "
    /// " and "B" give "A;B". With no values the result is an empty string.
    /// </summary>
    private String GetKeyWordString(ParameterCollection parameters)
    {
        StringBuilder builder = new StringBuilder();
        foreach (Parameter param in parameters)
        {
            if (param.DefaultValue == null)
                continue;

            String val = param.DefaultValue.ToString().Trim();
            if (String.IsNullOrEmpty(val)) continue;
            if (builder.Length > 0) builder.Append(";");
            builder.Append(val);
        }

        return builder.ToString();
    }
    #endregion

    //导出EXCEL
    protected void _Export_Click(object sender, EventArgs e)
    {
        // The start row box is 1-based and Export takes a 0-based start. Text that is not a number
        // makes Int32.Parse throw.
        Int32 startRow = Int32.Parse(_edtExpStartRow.Text) - 1;
        Int32 rows = Int32.Parse(_edtExpRows.Text);
        _dataSourceToExcel.Export(startRow, rows);
    }
    protected void _gridMain_PageIndexChanged(object sender, EventArgs e)
    {
        // Points the export start at the first row of the new page. For example, page index 2 with
        // a page size of 20 gives 41.
        _edtExpStartRow.Text = (_gridMain.PageIndex * _gridMain.PageSize + 1).ToString();
    }

    protected void _gridMain_DataBound(object sender, EventArgs e)
    {
        // Export is offered only when the bound result has at least one page.
        if (_gridMain.PageCount == 0)
            _Export.Enabled = false;
        else
            _Export.Enabled = true;

        // Post-processing needs the report and view loaded during this request's Page_Load. After
        // a tile-mode or empty request these fields are null.
        if (this._report != null && this._reportView != null)
        {
            String rptName = Request.QueryString["rpt"];
            ReportHelper.PostProcess(this._gridMain, rptName, this._report, this._reportView);
        }
    }

}
