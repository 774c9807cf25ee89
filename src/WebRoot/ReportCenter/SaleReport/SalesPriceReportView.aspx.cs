/*
 * On the first request this page reads a date range, precinct and yuan name from the request, runs
 * the stored procedure Report_SalesPrice_Summary through GetData, and fills the rvcSalesPrice
 * report control. It then passes Company, BeginDate and EndDate as report parameters. If BeginDate
 * is missing, a popup message is shown and no query runs. If the query returns no rows, the
 * control shows its no-data message. Postbacks do no work at all.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class SalesPriceReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // BeginDate is the only value checked here. An empty EndDate is allowed because
                // GetData replaces it with the current time.
                if (string.IsNullOrEmpty(Request["BeginDate"]))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("请选择统计时间范围!");
                }
                else
                {
                    string beginDate = Request["BeginDate"];
                    // The control is made visible before the data is known, so the no-data message
                    // is shown in the same visible control.
                    this.rvcSalesPrice.Visible = true;
                    // The session user id goes to the procedure together with the request filters.
                    // PrecinctID must convert to a long.
                    DataTable dt = GetData(Convert.ToInt64(Request["PrecinctID"]), beginDate, Request["EndDate"], Convert.ToInt64(Session["UserID"]), Request["YuanName"].ToString());
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        this.rvcSalesPrice.SetReportData(dt);
                        //传值的地方
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterProjectName = new Microsoft.Reporting.WebForms.ReportParameter("Company", Session["companyName"].ToString());
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterOperator = new Microsoft.Reporting.WebForms.ReportParameter("BeginDate", beginDate);
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterState = new Microsoft.Reporting.WebForms.ReportParameter("EndDate", Request["EndDate"]);

                        // The EndDate parameter takes the raw request value, so when EndDate is
                        // empty the report header shows it blank even though the query ran up to
                        // now.
                        this.rvcSalesPrice.Report.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { reportParameterProjectName, reportParameterOperator, reportParameterState });
                    }
                    else
                    {
                        this.rvcSalesPrice.SetNoDataMessage();
                    }
                }

            }
        }
        private DataTable GetData(long precinctID, string beginDate, string endDate, long userID, string yuanName)
        {
            // An empty end date becomes the current time, formatted as text in the server culture.
            // It is then sent as a DateTime parameter.
            endDate = string.IsNullOrEmpty(endDate) ? DateTime.Now.ToString() : endDate;
            COSystemLib.Base.ParameterList pl = new COSystemLib.Base.ParameterList();
            pl.addParameter("@BeginDate", SqlDbType.DateTime, 0, beginDate);
            pl.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            pl.addParameter("@EndDate", SqlDbType.DateTime, 0, endDate);
            // The numeric user id is sent as a VarChar of up to 20 characters, not as a number.
            pl.addParameter("@UserID", SqlDbType.VarChar, 20, userID);
            pl.addParameter("@YuanName", SqlDbType.VarChar, 50, yuanName);
            DataTable dt = new DataTable();
            // Only the filled table is used. Page_Load treats zero rows as the no-data case.
            COSystemLib.DataSource.RunProc("Report_SalesPrice_Summary", pl, dt);
            return dt;
        }
    }
}
