/*
 * Shows the customer-source summary report. On the first load only, Page_Load requires BeginDate
 * and collects the other filters. It calls GetData, which runs Report_CustomerSource_Summary, then
 * binds the table plus company and date parameters to rvcCustomerSource. With no rows it shows the
 * no-data message. There is no try block, so conversion or session errors are not caught here.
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
using COSystemLib.Base;
using Microsoft.Reporting.WebForms;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class CustomerSourceReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Request[...] looks through the query string, the form and other request
                // collections; a missing or empty BeginDate stops processing after the message.
                if (string.IsNullOrEmpty(Request["BeginDate"]))
                {
                    PublicFuction.PopMsg("请选择统计时间范围!");
                    return;
                }
                string beginDate = Request["BeginDate"];
                // The viewer becomes visible only once BeginDate has passed the check above.
                rvcCustomerSource.Visible = true;
                string endDate = Request["EndDate"];
                // A missing YuanName makes ToString throw. A missing PrecinctID becomes 0 in the
                // next line, because Convert.ToInt64 returns 0 for a null string.
                string yuanName = Request["YuanName"].ToString();
                System.Data.DataTable table = GetData(Convert.ToInt64(Request["PrecinctID"]), beginDate, endDate, Convert.ToInt64(Session["UserID"]), yuanName);
                if (table != null && table.Rows.Count > 0)
                {
                    rvcCustomerSource.SetReportData(table);
                    // Session["companyName"] must be set, or ToString throws.
                    ReportParameter reportFirstName = new ReportParameter("Company", Session["companyName"].ToString());
                    ReportParameter reportSecondName = new ReportParameter("BeginDate", beginDate);
                    ReportParameter reportThirdName = new ReportParameter("EndDate", endDate);
                    // These three names must match the parameters declared in the report layout.
                    rvcCustomerSource.Report.SetParameters(new ReportParameter[] { reportFirstName, reportSecondName, reportThirdName });
                }
                else
                {
                    rvcCustomerSource.SetNoDataMessage();
                }
            }
        }

        /// <summary>
        /// 通过查询条件获取客户来源统计数据
        /// </summary>
        /// <param name="precinctID"></param>
        /// <param name="beginDate"></param>
        /// <param name="endDate"></param>
        /// <param name="userID"></param>
        /// <param name="yuanName"></param>
        /// <returns></returns>
        private System.Data.DataTable GetData(long precinctID, string beginDate, string endDate, long userID, string yuanName)
        {
            // An empty or missing end date becomes the current server time formatted by ToString.
            endDate = string.IsNullOrEmpty(endDate) ? DateTime.Now.ToString() : endDate;

            ParameterList pList = new ParameterList();
            pList.addParameter("@BeginDate", SqlDbType.DateTime, 0, beginDate);
            pList.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            pList.addParameter("@EndDate", SqlDbType.DateTime, 0, endDate);
            // The long user ID is bound as a VarChar of size 20, which holds any long;
            // long.MinValue, -9223372036854775808, is exactly 20 characters.
            pList.addParameter("@UserID", SqlDbType.VarChar, 20, userID);
            pList.addParameter("@YuanName", SqlDbType.VarChar, 50, yuanName);
            System.Data.DataTable dtReturn = new DataTable();
            // The ReturnCode from RunProc is not checked; the caller decides between report and
            // no-data message only from the table's row count.
            COSystemLib.DataSource.RunProc("Report_CustomerSource_Summary", pList, dtReturn);
            return dtReturn;
        }
    }
}
