/*
 * Reads three date ranges (quit, quit payment and contract), precinct, salesperson and yuan name
 * from the query string, adds the session user id, and runs Sales_Report_QuitTombDetail. The rows
 * are bound to TombQuitDetailReport.rdlc, and the six date strings are passed as report parameters
 * for the header. A negative return code is raised as an exception, and that exception, like any
 * other, is shown as a message inside the report control. An empty result shows the no-data
 * message.
 */
using System;
using System.Collections;
using System.Data;

using System.Web;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombQuitDetailReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                SetReport();
            }
            catch (Exception ex)
            {
                // Any exception from SetReport, including a procedure failure, is shown as text in
                // the viewer, not as an error page.
                this.ReportViewerControl1.SetExceptionMessage(ex.Message);
            }
        }

        private void SetReport()
        {
            string fPrecinctID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);

            // Each pair bounds one kind of date. The strings are passed on unchanged, and empty
            // values are kept.
            string fBeginQuitDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginQuitDate"]);
            string fEndQuitDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndQuitDate"]);

            string fBeginQuitPaidDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginQuitPaidDate"]);
            string fEndQuitPaidDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndQuitPaidDate"]);

            string fBeginContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginContractDate"]);
            string fEndContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndContractDate"]);

            string fBusinessUserID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BusinessUserID"]);
            // The user id comes from the session directly, so it must be set.
            string fUserID = Session["UserID"].ToString();
            string fIsPaid = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["IsPaid"]);
            string fYuanName = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["YuanName"]);

            COSystemLib.Base.ParameterList p = new COSystemLib.Base.ParameterList();
            DataTable dt = new DataTable();
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            // Each date is sent as VarChar(10), which fits yyyy-MM-dd. How an empty bound is read
            // is up to the procedure.
            p.addParameter("@BeginQuitDate", SqlDbType.VarChar, 10, fBeginQuitDate);
            p.addParameter("@EndQuitDate", SqlDbType.VarChar, 10, fEndQuitDate);

            p.addParameter("@BeginQuitPaidDate", SqlDbType.VarChar, 10, fBeginQuitPaidDate);
            p.addParameter("@EndQuitPaidDate", SqlDbType.VarChar, 10, fEndQuitPaidDate);

            p.addParameter("@BeginContractDate", SqlDbType.VarChar, 10, fBeginContractDate);
            p.addParameter("@EndContractDate", SqlDbType.VarChar, 10, fEndContractDate);

            // Numeric ids go through CNullToInt64 before being sent as BigInt.
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fPrecinctID));
            p.addParameter("@BusinessUserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fBusinessUserID));
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fUserID));
            p.addParameter("@YuanName", SqlDbType.VarChar, 50, fYuanName);

            rc = COSystemLib.DataSource.RunProc("Sales_Report_QuitTombDetail", p, dt);
            // A negative Code becomes an exception carrying Summary, which Page_Load shows.
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            if (dt.Rows.Count > 0)
            {
                ReportViewerControl1.ReportPath = "ReportCenter/SaleReport/TombQuitDetailReport.rdlc";
                ReportViewerControl1.SetReportData(dt);
                Hashtable rdp = new Hashtable();
                // These keys are the report parameter names. The values are the original query
                // strings, so an empty bound shows blank in the header.
                rdp.Add("BeginContractDate", fBeginContractDate);
                rdp.Add("EndContractDate", fEndContractDate);
                rdp.Add("BeginQuitDate", fBeginQuitDate);
                rdp.Add("EndQuitDate", fEndQuitDate);
                rdp.Add("BeginQuitPaidDate", fBeginQuitPaidDate);
                rdp.Add("EndQuitPaidDate", fEndQuitPaidDate);
                ReportViewerControl1.SetReportParameters(rdp);
            }

            else
            {
                // This branch runs only for zero rows; procedure errors were thrown earlier.
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
