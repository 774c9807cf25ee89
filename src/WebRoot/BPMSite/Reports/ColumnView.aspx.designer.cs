public partial class Reports_ColumnView
{
    protected global::BPM.WebControls.CSSLink CSSLink1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::BPM.WebControls.BPMDataSource _dsBPMDataSource;

    protected global::BPM.WebControls.DataSourceToExcel _dataSourceToExcel;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl _pnlSearch;

    protected global::BPM.WebControls.QuickSearch _quickSearch;

    protected global::System.Web.UI.HtmlControls.HtmlGenericControl _pnlResult;

    protected global::System.Web.UI.WebControls.Label _labKeyWords;

    protected global::System.Web.UI.WebControls.Label _labReport;

    protected global::BPM.WebControls.PeriodPicker _periodPicker;

    protected global::System.Web.UI.WebControls.Label _labPeriod;

    protected global::System.Web.UI.WebControls.DropDownList _cmbChartType;

    protected global::System.Web.UI.WebControls.Button _btnChangeChartType;

    protected global::System.Web.UI.DataVisualization.Charting.Chart _chart1;

    protected global::System.Web.UI.WebControls.TextBox _edtExpStartRow;

    protected global::System.Web.UI.WebControls.TextBox _edtExpRows;
}
