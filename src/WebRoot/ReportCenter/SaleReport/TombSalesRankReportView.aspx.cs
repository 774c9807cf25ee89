/*
 * Shows the sales ranking in rvcTombSalesRank. On the first request it requires a begin date and
 * reads the remaining filters from the request. GetData runs Report_TombSalesRank and returns its
 * first result table, widened with constant columns taken from the second. With rows, it binds
 * them and sets the Company, BeginDate and EndDate parameters; otherwise it shows the no-data
 * message.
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

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesRankReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Stops with a popup before the viewer is made visible, because GetData parses the
                // begin date and would throw on a missing one.
                if (string.IsNullOrEmpty(Request["BeginDate"]))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("请选择统计时间范围!");
                    return;
                }
                string beginDate = Request["BeginDate"];
                rvcTombSalesRank.Visible = true;
                string endDate = Request["EndDate"];
                // BlockName, PaidStatus and Department must all be present in the request;
                // ToString on a missing one throws.
                string blockName = Request["BlockName"].ToString();
                string paidStatus = Request["PaidStatus"].ToString();
                string department = Request["Department"].ToString();
                DataTable dt = GetData(Convert.ToInt64(Request["PrecinctID"]), beginDate, endDate, Convert.ToInt64(Session["UserID"]), blockName, department, paidStatus);
                if (dt != null && dt.Rows.Count > 0)
                {
                    rvcTombSalesRank.SetReportData(dt);
                    ReportParameter Company = new ReportParameter("Company", Session["companyName"].ToString());
                    ReportParameter BeginDate = new ReportParameter("BeginDate", beginDate);
                    ReportParameter EndDate = new ReportParameter("EndDate", endDate);
                    rvcTombSalesRank.Report.SetParameters(new ReportParameter[] { Company, BeginDate, EndDate });
                }
                else
                {
                    rvcTombSalesRank.SetNoDataMessage();
                }

            }
        }
        private DataTable GetData(long precinctID, string beginDate, string endDate, long userID, string blockName, string department, string paidStatus)
        {
            // A missing end date becomes the current date and time formatted in the server
            // culture, which DateTime.Parse below reads back in that same culture.
            endDate = string.IsNullOrEmpty(endDate) ? DateTime.Now.ToString() : endDate;
            ParameterList paraList = new ParameterList();
            paraList.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            // Both dates go through DateTime.Parse, so unparseable text throws FormatException.
            paraList.addParameter("@BeginDate", SqlDbType.DateTime, 0, DateTime.Parse(beginDate));
            paraList.addParameter("@EndDate", SqlDbType.DateTime, 0, DateTime.Parse(endDate));
            paraList.addParameter("@UserID", SqlDbType.VarChar, 0, userID);
            // The literal shown here is sent as an empty block name rather than as itself.
            paraList.addParameter("@BlockName", SqlDbType.VarChar, 100, blockName == "全部苑" ? "" : blockName);
            paraList.addParameter("@PaidStatus", SqlDbType.VarChar, 50, paidStatus);
            paraList.addParameter("@Department", SqlDbType.VarChar, 10, department);
            DataSet data = new DataSet();
            DataSource.RunProc("Report_TombSalesRank", paraList, data);
            // The procedure must return at least two result sets; if it returns fewer, Tables[1]
            // throws.
            DataTable table = data.Tables[0];
            DataTable dtDep = data.Tables[1];
            // Each department row i adds the columns DepartSum plus i and FDepartment plus i, with
            // that row's values as defaults. Existing rows take a new column's default, so every
            // report row carries every department. Example: two department rows add DepartSum0,
            // FDepartment0, DepartSum1 and FDepartment1.
            for (int i = 0; i < dtDep.Rows.Count; i++)
            {
                DataColumn dc1 = CreateColumn(dtDep.Rows[i]["DepartSum"], "System.Int32", "DepartSum" + i);
                DataColumn dc2 = CreateColumn(dtDep.Rows[i]["FDepartment"], "System.String", "FDepartment" + i);
                table.Columns.Add(dc1);
                table.Columns.Add(dc2);
            }
            return table;
        }
        /// <summary>
        /// Builds a non-nullable column whose default value is obj, with caption and name both set
        /// to columnName. Type.GetType resolves the type, so a full name such as System.Int32 is
        /// needed.
        /// </summary>
        private DataColumn CreateColumn(object obj, string type, string columnName)
        {
            DataColumn dc = new DataColumn();
            dc.DataType = Type.GetType(type);
            dc.AllowDBNull = false;
            dc.Caption = columnName;
            dc.ColumnName = columnName;
            dc.DefaultValue = obj;
            return dc;
        }
    }
}
