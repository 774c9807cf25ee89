/*
 * Shows the sales summary in the rvcTombSalesDetail viewer. On the first request it reads
 * precinct, dates and YuanName from the request and runs Report_TombSalesDetail_Summary through
 * GetData. With rows, it binds them and sets the Company, BeginDate and EndDate parameters;
 * otherwise it shows the viewer's no-data message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using Microsoft.Reporting.WebForms;
using COSystemLib.Base;

namespace webroot.ReportCenter.SaleReport
{
    public partial class TombSalesSummaryReportView : WebRoot.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string beginDate = Request["BeginDate"];
                rvcTombSalesDetail.Visible = true;
                string endDate = Request["EndDate"];
                // YuanName must be present in the request; if it is missing, ToString throws, and
                // this page has no catch.
                string yuanName = Request["YuanName"].ToString();
                // Convert.ToInt64 turns a missing PrecinctID into 0 and throws on non-numeric
                // text.
                DataTable dt = GetData(Convert.ToInt64(Request["PrecinctID"]), Convert.ToInt64(Session["UserID"]), beginDate, endDate, yuanName);
                if (dt != null && dt.Rows.Count > 0)
                {
                    rvcTombSalesDetail.SetReportData(dt);
                    ReportParameter Company = new ReportParameter("Company", Session["companyName"].ToString());
                    ReportParameter BeginDate = new ReportParameter("BeginDate", beginDate);
                    // The report receives the raw end date. If it is empty, the report shows it
                    // empty even though GetData queried up to today.
                    ReportParameter EndDate = new ReportParameter("EndDate", endDate);
                    rvcTombSalesDetail.Report.SetParameters(new ReportParameter[] { Company, BeginDate, EndDate });
                }
                else
                {
                    rvcTombSalesDetail.SetNoDataMessage();
                }
            }
        }
        private DataTable GetData(long precinctID, long userID, string beginDate, string endDate, string yuanName)
        {
            ParameterList paraList = new ParameterList();
            paraList.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            paraList.addParameter("@BeginDate", SqlDbType.VarChar, 10, beginDate);
            // Only the empty string is replaced by today's date in yyyy-MM-dd form; a null end
            // date (parameter absent) is passed on unchanged.
            paraList.addParameter("@EndDate", SqlDbType.VarChar, 10, endDate == "" ? DateTime.Now.ToString("yyyy-MM-dd") : endDate);
            paraList.addParameter("@UserID", SqlDbType.BigInt, 0, userID);
            paraList.addParameter("@YuanName", SqlDbType.VarChar, 50, yuanName);
            DataTable data = new DataTable();
            DataSource.RunProc("Report_TombSalesDetail_Summary", paraList, data);
            return data;
        }
    }
}
