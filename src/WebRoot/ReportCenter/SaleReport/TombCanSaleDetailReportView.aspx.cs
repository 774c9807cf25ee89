/*
 * Runs Report_TombCanSaleDetail for the precinct and block given in the query string, scoped to
 * the session user, and binds the rows to TombCanSaleDetailReport.rdlc. A failure from the
 * procedure or any other exception is shown as a message inside the report control, not as an
 * error page.
 */
using System;
using System.Collections;
using System.Data;

using System.Web;

namespace webroot.ReportCenter.SaleReport
{
    public partial class TombCanSaleDetailReportView : WebRoot.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception is caught here, including the one SetReport throws for a negative
            // return code. Its message is shown inside the viewer.
            try
            {
                SetReport();
            }
            catch (Exception ex)
            {
                this.ReportViewerControl1.SetExceptionMessage(ex.Message);
            }
        }

        private void SetReport()
        {
            string fPrecinctID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);
            // BlockId is kept as a string and given to the Int parameter unchanged.
            string fBlockId = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BlockId"]);

            COSystemLib.Base.ParameterList p = new COSystemLib.Base.ParameterList();
            DataTable dt = new DataTable();
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(fPrecinctID));
            // This report takes no date range, so both date parameters are sent as empty strings.
            p.addParameter("@BeginDate", SqlDbType.VarChar, 10, "");
            p.addParameter("@EndDate", SqlDbType.VarChar, 10, "");
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(Session["UserID"]));
            p.addParameter("@BlockID", SqlDbType.Int, 0, fBlockId);
            rc = COSystemLib.DataSource.RunProc("Report_TombCanSaleDetail", p, dt);
            // A negative Code means the procedure failed. Its Summary becomes the text shown by
            // the catch in Page_Load.
            if (rc.Code < 0)
            {
                throw new Exception(rc.Summary);
            }
            if (dt.Rows.Count > 0)
            {
                // The report path is set before the data, so the rows bind to this rdlc.
                ReportViewerControl1.ReportPath = "ReportCenter/SaleReport/TombCanSaleDetailReport.rdlc";
                ReportViewerControl1.SetReportData(dt);
                // The report takes no parameters, so an empty table is passed.
                Hashtable rdp = new Hashtable();
                ReportViewerControl1.SetReportParameters(rdp);
            }
            else
            {
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
