/*
 * Renders the cash detail report from query-string filters. SetReport binds them as parameters for
 * Finance_Report_ChargePaymentSum and shows CashDetailReport.rdlc when rows return, or the no-data
 * message when none do. Page_Load turns any exception into a viewer message. Compared with the
 * daily view, it has no contract-date or customer-source parameters.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Base;
using Microsoft.Reporting.WebForms;

namespace WebRoot.ReportCenter.PropertyReport
{
    public partial class CashDetailReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any failure in SetReport, including a negative procedure code, is shown in the
            // viewer.
            try
            {
                SetReport();
            }
            catch (Exception ex)
            {
                ReportViewerControl1.SetExceptionMessage(ex.Message);
            }
        }

        /// <summary>
        /// The user ID comes from session through CNullToStr, not from the query string; both date
        /// bounds are 10-character VarChar values that fit yyyy-MM-dd.
        /// </summary>
        private void SetReport()
        {
            //项目ID
            string strPrecinctID = PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);
            //开始时间            
            string strBeginUsedDate = PublicFuction.CNullToStr(Request.QueryString["BeginUsedDate"]);
            //结束时间            
            string strEndUsedDate = PublicFuction.CNullToStr(Request.QueryString["EndUsedDate"]);
            //经办人ID
            string strDealUserID = PublicFuction.CNullToStr(Request.QueryString["DealUserID"]);
            //登录用户ID
            string strUserID = PublicFuction.CNullToStr(Session["UserID"]);
            
            //合同编号            
            string strContractId = PublicFuction.CNullToStr(Request.QueryString["ContractId"]);
            //客户姓名            
            string strCustomerName = PublicFuction.CNullToStr(Request.QueryString["CustomerName"]);
            //项目名称            
            string strHouseName = PublicFuction.CNullToStr(Request.QueryString["HouseName"]);
            //客户来源
            string strYuanName = PublicFuction.CNullToStr(Request.QueryString["YuanName"]);
            if (strUserID == "" || strUserID == "0")
            {
                strUserID = Session["UserID"].ToString();
            }

            ParameterList Param = new ParameterList();
            DataTable rsReport = new DataTable();
            ReturnCode erInfo = new ReturnCode();
            //开始账单日期
            Param.addParameter("@BeginUsedDate", SqlDbType.VarChar, 10, strBeginUsedDate);
            //结束账单日期
            Param.addParameter("@EndUsedDate", SqlDbType.VarChar, 10, strEndUsedDate);
            //项目ID
            Param.addParameter("@PrecinctID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(strPrecinctID));
            //经办人 
            Param.addParameter("@DealUserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(strDealUserID));
            //登录用户ID
            Param.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(strUserID));

            // The contract number is bound as VarChar with a size of 20.
            Param.addParameter("@ContractID", SqlDbType.VarChar, 20, strContractId);
       
            // The customer name is NVarChar, so non-Latin text is kept, and its size is 20.
            Param.addParameter("@CustomerName", SqlDbType.NVarChar, 20, strCustomerName);
            //项目名称
            Param.addParameter("@HouseName", SqlDbType.NVarChar, 200, strHouseName);

            // YuanName is bound as NVarChar with a size of 50.
            Param.addParameter("@YuanName", SqlDbType.NVarChar, 50, strYuanName);
            //执行存储过程
            erInfo = COSystemLib.DataSource.RunProc("Finance_Report_ChargePaymentSum", Param, rsReport);
            //判断是否成功
            if (erInfo.Code < 0)
            {
                // A negative Code raises the procedure's Summary so that Page_Load displays it.
                throw new Exception(erInfo.Summary);
            }
            // The layout and data are bound only when at least one row exists.
            if (rsReport.Rows.Count > 0)
            {
                //报表显示位置
                ReportViewerControl1.ReportPath = "ReportCenter/PropertyReport/CashDetailReport.rdlc";
                //设置报表数据源        
                ReportViewerControl1.SetReportData(rsReport);
                //设置报表参数
                System.Collections.Hashtable rParams = new Hashtable();
                // Only the billing-date bounds reach the layout as parameters.
                rParams.Add("BeginUsedDate", strBeginUsedDate);
                rParams.Add("EndUsedDate", strEndUsedDate);
                ReportViewerControl1.SetReportParameters(rParams);
            }
            else
            {
                // An empty result shows the viewer's no-data message.
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
