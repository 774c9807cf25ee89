/*
 * The monthly analysis page registers itself with AjaxPro so client script can call Search. On
 * first load it fills a precinct list and a block list, each with a preselected "all" entry of
 * value 0. Search runs Report_TombMonthaAalysisSearch with the project, block and date range it is
 * given. It returns the rows as a JSON string for the client to render.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.SessionState;

namespace webroot.ReportCenter.SaleReport
{
    public partial class TombMonthaAalysisReport : WebRoot.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration happens on every request, postbacks included, so the client proxy for
            // Search is always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombMonthaAalysisReport));
            if (!IsPostBack)
            {
               

                this.ddlPrecinct.DataTextField = "ResName";
                this.ddlPrecinct.DataValueField = "ID";
                this.ddlPrecinct.DataSource = new TombManagementLib.TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
                this.ddlPrecinct.DataBind();
                this.ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
                // The appended "all" entry, value 0, becomes the default.
                this.ddlPrecinct.SelectedIndex = this.ddlPrecinct.Items.Count - 1; 

                this.ddlHouseName.DataTextField = "ResName";
                this.ddlHouseName.DataValueField = "ID";
                this.ddlHouseName.DataSource = new TombManagementLib.TombArea().GetBlockList(Convert.ToInt32(Session["UserID"]));
                this.ddlHouseName.DataBind();
                this.ddlHouseName.Items.Add(new ListItem("全部苑区", "0"));
                // The same pattern is used for blocks: value 0 means no block filter.
                this.ddlHouseName.SelectedIndex=this.ddlHouseName.Items.Count-1;
            }
        }

        /// <summary>
        /// 墓月度分析表搜索
        /// </summary>
        /// <returns>Json格式数据</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Search(int projectId, int blockId, string beginDate, string endDate)
        {
            // The result stays an empty string unless a table was filled.
            string json = string.Empty;

            // Search uses no session or control state; its four arguments alone drive the query.
            COSystemLib.Base.ParameterList pl = new COSystemLib.Base.ParameterList();
            pl.addParameter("@ProjectId", SqlDbType.Int, 0, projectId);
            pl.addParameter("@BlockId", SqlDbType.Int, 0, blockId);
            // Dates are sent as ten-character strings, so the client should send the yyyy-MM-dd
            // form.
            pl.addParameter("@BeginDate", SqlDbType.VarChar, 10, beginDate);
            pl.addParameter("@EndDate", SqlDbType.VarChar, 10, endDate);

            DataTable dt = new DataTable();
            COSystemLib.DataSource.RunProc("Report_TombMonthaAalysisSearch", pl, dt);
            if (dt != null)
            {
                // The whole result table is serialized, so the client receives every column the
                // procedure returns.
                json = COSystemLib.Base.PublicFunction.Data2Json(dt);
            }
            return json;
        }
    }
}
