/*
 * Renders the sales contract-paid report from query-string filters. SetReport normalises ac to "1"
 * or "2", binds the filters as parameters for Sales_Report_ContractPaid and reads the first result
 * set. It then picks one of two RDLC layouts by ac. Page_Load shows any exception as a viewer
 * message.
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
    public partial class SalesContractPaidReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any exception from SetReport, including a missing result set or a negative procedure
            // code, is shown in the viewer.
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
            //项目ID
            string strPrecinctID = PublicFuction.CNullToStr(Request.QueryString["PrecinctID"]);
            //开始时间            
            string strBeginUsedDate = PublicFuction.CNullToStr(Request.QueryString["BeginUsedDate"]);
            //结束时间            
            string strEndUsedDate = PublicFuction.CNullToStr(Request.QueryString["EndUsedDate"]);
            
            //开始时间            
            string strBeginContractDate = PublicFuction.CNullToStr(Request.QueryString["BeginContractDate"]);
            //结束时间            
            string strEndContractDate = PublicFuction.CNullToStr(Request.QueryString["EndContractDate"]);
            //经办人ID
            string strBusinessUserID = PublicFuction.CNullToStr(Request.QueryString["BusinessUserID"]);
            //合同编号            
            string strContractId = PublicFuction.CNullToStr(Request.QueryString["ContractId"]);
            //客户姓名            
            string strCustomerName = PublicFuction.CNullToStr(Request.QueryString["CustomerName"]);
            //项目名称            
            string strHouseName = PublicFuction.CNullToStr(Request.QueryString["HouseName"]);
            //客户来源
            string strYuanName = PublicFuction.CNullToStr(Request.QueryString["YuanName"]);
            //业务部门
            string strDepartment = PublicFuction.CNullToStr(Request.QueryString["Department"]);
            //类型
            string ac = PublicFuction.CNullToStr(Request.QueryString["ac"]);
            
            // Any ac other than "1" or "2" is forced to "1", so a missing value or "3" gives "1";
            // the same value is bound as @Type and selects the layout.
            if (ac != "1" && ac != "2")
            {
                ac = "1";
            }
            ParameterList Param = new ParameterList();
            ReturnCode erInfo = new ReturnCode();
            //开始账单日期
            Param.addParameter("@BeginUsedDate", SqlDbType.VarChar, 10, strBeginUsedDate);
            //结束账单日期
            Param.addParameter("@EndUsedDate", SqlDbType.VarChar, 10, strEndUsedDate);
            //开始合同日期
            Param.addParameter("@BeginContractDate", SqlDbType.VarChar, 10, strBeginContractDate);
            //结束合同日期
            Param.addParameter("@EndContractDate", SqlDbType.VarChar, 10, strEndContractDate);
            //项目ID
            Param.addParameter("@PrecinctID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(strPrecinctID));
            //经办人 
            Param.addParameter("@BusinessUserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(strBusinessUserID));
            //当前登录用户ID
            Param.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(Session["UserID"].ToString()));
            //类型
            Param.addParameter("@Type", SqlDbType.TinyInt, 0, PublicFuction.CNullToInt(ac));

            // The contract number is bound as VarChar with a size of 20.
            Param.addParameter("@ContractID", SqlDbType.VarChar, 20, strContractId);

            // The customer name is NVarChar with a size of 20.
            Param.addParameter("@CustomerName", SqlDbType.NVarChar, 20, strCustomerName);
            //项目名称
            Param.addParameter("@HouseName", SqlDbType.NVarChar, 200, strHouseName);

            // YuanName is bound as NVarChar with a size of 50.
            Param.addParameter("@YuanName", SqlDbType.NVarChar, 50, strYuanName);

            // Department is passed as the raw query string in a VarChar of size 100.
            Param.addParameter("@Department", SqlDbType.VarChar, 100, strDepartment);
            // A DataSet is filled instead of a DataTable, and only its first table is used below.
            DataSet rsReport = new DataSet();
            //执行存储过程
            erInfo = COSystemLib.DataSource.RunProc("Sales_Report_ContractPaid", Param, rsReport);
            //判断是否成功
            if (erInfo.Code < 0)
            {
                // A negative Code raises the procedure's Summary so that Page_Load displays it.
                throw new Exception(erInfo.Summary);
            }
            // If no result set came back, indexing Tables[0] throws and Page_Load shows that
            // message.
            if (rsReport.Tables[0].Rows.Count > 0)
            {
                // Because ac was normalised above, exactly one of these two branches always sets
                // the report path.
                if (ac == "1")
                {
                    //报表显示位置
                    ReportViewerControl1.ReportPath = "ReportCenter/PropertyReport/SalesContractPaidReport.rdlc";
                }
                else if (ac == "2")
                {
                    //报表显示位置
                    ReportViewerControl1.ReportPath = "ReportCenter/PropertyReport/SalesContractPaidReport2.rdlc";
                }
                //设置报表数据源        
                ReportViewerControl1.SetReportData(rsReport.Tables[0]);
                //设置报表参数
                System.Collections.Hashtable rParams = new Hashtable();
                // All four date bounds, contract and billing, are passed to the layout in both ac
                // cases.
                rParams.Add("BeginContractDate", strBeginContractDate);
                rParams.Add("EndContractDate", strEndContractDate);
                rParams.Add("BeginUsedDate", strBeginUsedDate);
                rParams.Add("EndUsedDate", strEndUsedDate);
                ReportViewerControl1.SetReportParameters(rParams);
            }
            else
            {
                // An empty first table shows the no-data message.
                ReportViewerControl1.SetNoDataMessage();
            }
        }
    }
}
