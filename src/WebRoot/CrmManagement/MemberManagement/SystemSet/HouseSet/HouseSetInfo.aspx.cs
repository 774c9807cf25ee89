/*
 * Shows one precinct in a report viewer. On the first request, BindReport loads the house and
 * precinct rows through GetDataSource. It then either shows the no-data message or points the
 * viewer at PrecinctInfo.rdlc with that table.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using WebRoot.MemberCS;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
    public class PrecinctInfoView : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected WebRoot.ExtendControl.ReportViewerControl ReportViewerControl1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Postbacks skip binding.
            if (!IsPostBack)
            {
                BindReport();
            }
        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindReport()
        {
            System.Data.DataTable dt = GetDataSource();

            if (dt == null || dt.Rows.Count <= 0)
            {
                ReportViewerControl1.SetNoDataMessage();
            }
            else
            {
                ReportViewerControl1.SetServerReportPath("PrecinctInfo.rdlc");
                ReportViewerControl1.SetReportData(dt);
            }
        }
        private DataTable GetDataSource()
        {
            string id = Request.QueryString["PrecinctID"];
            long precinctId;
            // A PrecinctID that fails to parse becomes 0.
            long.TryParse(id, out precinctId);
            DataTable dt = new DataTable();
            // The inner join returns rows only when the CRM_HouseInfo entry has a
            // Wygl_Res_Precinct row with that HouseID.
            string sql = @" select * from CRM_HouseInfo a  join Wygl_Res_Precinct b on a.ID=b.HouseID  where a.ID=" + precinctId;
            DataSource.Query(sql, null, dt);
            return dt;
        }
        
    }
}
