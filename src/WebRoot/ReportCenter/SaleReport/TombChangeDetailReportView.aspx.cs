/*
 * Collects a change date range, a contract date range, precinct, salesperson and yuan name from
 * the query string, adds the session user id, and runs Sales_Report_ChangeTombDetail. The rows are
 * bound to TombChangeDetailReport.rdlc, and the four date strings are passed as report parameters
 * for the header. A negative return code is thrown and, like any other exception, shown as a
 * message in the report control. An empty result shows the no-data message.
 */
using System;
using System.Collections;
using System.Data;

using System.Web;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombChangeDetailReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                SetReport();
            }
            catch (Exception ex)
            {
                // Exceptions from SetReport, including a procedure failure, are shown as text in
                // the viewer.
                this.ReportViewerControl1.SetExceptionMessage(ex.Message);
            }
        }

        private void SetReport()
        {
            string fPrecinctID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);

            // The dates are passed through as strings. Ten characters fits the yyyy-MM-dd form.
            string fBeginChangeDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginChangeDate"]);
            string fEndChangeDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndChangeDate"]);

            string fBeginContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginContractDate"]);
            string fEndContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndContractDate"]);

            string fBusinessUserID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BusinessUserID"]);
            // This reads the user id from the session directly, so it must be set.
            string fUserID = Session["UserID"].ToString();
            string fIsPaid = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["IsPaid"]);
            string fYuanName = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["YuanName"]);

            COSystemLib.Base.ParameterList p = new COSystemLib.Base.ParameterList();
            DataTable dt = new DataTable();
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            // Each date is sent as VarChar(10), so an empty string reaches the procedure unchanged
            // and the procedure decides what an empty bound means.
            p.addParameter("@BeginChangeDate", SqlDbType.VarChar, 10, fBeginChangeDate);
            p.addParameter("@EndChangeDate", SqlDbType.VarChar, 10, fEndChangeDate);

            p.addParameter("@BeginContractDate", SqlDbType.VarChar, 10, fBeginContractDate);
            p.addParameter("@EndContractDate", SqlDbType.VarChar, 10, fEndContractDate);

            // Precinct and salesperson ids go through CNullToInt64 before being sent as BigInt.
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fPrecinctID));
            p.addParameter("@BusinessUserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fBusinessUserID));
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fUserID));
            p.addParameter("@YuanName", SqlDbType.VarChar, 50, fYuanName);

            rc = COSystemLib.DataSource.RunProc("Sales_Report_ChangeTombDetail", p, dt);
            // A negative Code is turned into an exception carrying Summary, which Page_Load then
            // displays.
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            if (dt.Rows.Count > 0)
            {
                ReportViewerControl1.ReportPath = "ReportCenter/SaleReport/TombChangeDetailReport.rdlc";
                ReportViewerControl1.SetReportData(dt);
                Hashtable rdp = new Hashtable();
                // These keys are the report parameter names. The values are the original query
                // strings, empty ones included.
                rdp.Add("BeginContractDate", fBeginContractDate);
                rdp.Add("EndContractDate", fEndContractDate);
                rdp.Add("BeginChangeDate", fBeginChangeDate);
                rdp.Add("EndChangeDate", fEndChangeDate);
                ReportViewerControl1.SetReportParameters(rdp);
            }

            else
            {
                // This branch runs for zero rows only; errors were thrown earlier.
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
