/*
 * Fills the sales-price report's filters on every request. BindPrecinct fills ddlPrecinct for the
 * session user, and ddlHouseName is bound to that user's resources.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Base;
using TombManagementLib;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class SalesPriceReport : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The session user ID is converted to a long for the precinct and resource lookups.
            new TombArea().BindPrecinct(Convert.ToInt64(Session["UserID"]), ddlPrecinct);
            ddlHouseName.DataSource = new TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            ddlHouseName.DataBind();
        }
    }
}
