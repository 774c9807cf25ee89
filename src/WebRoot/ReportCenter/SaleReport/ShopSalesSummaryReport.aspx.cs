/*
 * Filter page for the sales summary report. On the first request it fills the precinct list
 * through TombArea.BindPrecinct and binds the house-name list to TombArea.GetRes, both for the
 * session user. Postbacks keep the lists through view state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TombManagementLib;
using COSystemLib;

namespace webroot.ReportCenter.SaleReport
{
    public partial class TombSalesSummaryReport : WebRoot.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                TombArea tombArea = new TombArea();
                // Convert.ToInt64 gives 0 for a null session value and throws on non-numeric text.
                tombArea.BindPrecinct(Convert.ToInt64(Session["UserID"]), ddlPrecinct);
                ddlHouseName.DataSource = tombArea.GetRes(Convert.ToInt64(Session["UserID"]));
                ddlHouseName.DataBind();
            }
        }
    }
}
