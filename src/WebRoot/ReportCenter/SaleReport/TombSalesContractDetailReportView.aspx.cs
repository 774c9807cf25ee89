/*
 * Shows the contract detail sales report. Page_Load runs SetReport on every request, postbacks
 * included, and shows any exception through the viewer's exception message. SetReport reads the
 * filters from the query string and the user from session, runs Sales_Report_ContractDetail, and
 * fills the viewer only when rows come back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using COSystemLib;
using Microsoft.Reporting.WebForms;
using System.Collections;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesContractDetailReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                SetReport();
            }
            catch (Exception ex)
            {
                ReportViewerControl1.SetExceptionMessage(ex.Message);
            }
        }
        private void SetReport()
        {
            // Every input goes through CNullToStr first. The amounts and IDs are converted again
            // below by the matching CNullTo helpers, so what a missing or non-numeric value
            // becomes is decided inside those helpers.
            string PrecinctID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);
            string BeginActualChargeSum = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginActualChargeSum"]);
            string EndActualChargeSum = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndActualChargeSum"]);
            string BeginContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BeginContractDate"]);
            string EndContractDate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["EndContractDate"]);
            string BusinessUserID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["BusinessUserID"]);
            string UserID = COSystemLib.Base.PublicFuction.CNullToStr(Session["UserID"]);
            string YuanName = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["YuanName"]);
            string CheckUserID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["CheckUserId"]);
            string department = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["Department"]);
            string PaidStatus = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["PaidStatus"]);
            string HasDisRate = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["HasDisRate"]);
            // result is overwritten by the RunProc call below; the new instance is only a
            // placeholder until then.
            COSystemLib.Base.ParameterList paraList = new COSystemLib.Base.ParameterList();
            DataTable table = new DataTable();
            COSystemLib.Base.ReturnCode result = new COSystemLib.Base.ReturnCode();
            paraList.addParameter("@BeginActualChargeSum", SqlDbType.Decimal, 0, COSystemLib.Base.PublicFuction.CNullToDec(BeginActualChargeSum));
            paraList.addParameter("@EndActualChargeSum", SqlDbType.Decimal, 0, COSystemLib.Base.PublicFuction.CNullToDec(EndActualChargeSum));
            paraList.addParameter("@BeginContractDate", SqlDbType.VarChar, 10, BeginContractDate);
            paraList.addParameter("@EndContractDate", SqlDbType.VarChar, 10, EndContractDate);
            paraList.addParameter("@PrecinctID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(PrecinctID));
            paraList.addParameter("@BusinessUserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(BusinessUserID));
            paraList.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Base.PublicFuction.CNullToInt64(UserID));
            paraList.addParameter("@YuanName", SqlDbType.NVarChar, 50, YuanName);
            paraList.addParameter("@CheckUserID", SqlDbType.Int, 0, COSystemLib.Base.PublicFuction.CNullToInt64(CheckUserID));
            paraList.addParameter("@Department", SqlDbType.NVarChar, 100, department);
            paraList.addParameter("@PaidStatus", SqlDbType.VarChar, 10, PaidStatus);
            paraList.addParameter("@HasDisRate", SqlDbType.VarChar, 10, HasDisRate);
            result = DataSource.RunProc("Sales_Report_ContractDetail", paraList, table);
            // A negative code is turned into an exception carrying the procedure's summary text.
            // The catch in Page_Load then shows it in the viewer instead of a report.
            if (result.Code < 0)
            {
                throw new Exception(result.Summary);
            }
            if (table.Rows.Count > 0)
            {
                // The report path is set only when rows exist; the no-data branch leaves the
                // viewer's path unchanged.
                ReportViewerControl1.ReportPath = "ReportCenter/SaleReport/TombSalesContractDetailReport.rdlc";
                ReportViewerControl1.SetReportData(table);
                // Only the two contract dates are passed as report parameters; the other filters
                // shape the rows alone. They are passed as the raw query text.
                Hashtable htParas = new Hashtable();
                htParas.Add("BeginContractDate", BeginContractDate);
                htParas.Add("EndContractDate", EndContractDate);
                ReportViewerControl1.SetReportParameters(htParas);
            }
            else
            {
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
