/*
 * The filter page for pattern sales fills a precinct list, with a preselected "all" entry of value
 * 0, and a house list for the session user. It rebinds both lists on every request, postbacks
 * included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombPatternSalesReport : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.ddlPrecinct.DataTextField = "ResName";
            this.ddlPrecinct.DataValueField = "ID";
            this.ddlPrecinct.DataSource = new TombManagementLib.TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
            this.ddlPrecinct.DataBind();
            this.ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
            this.ddlPrecinct.SelectedIndex = this.ddlPrecinct.Items.Count - 1;
            // No text or value field is set for this list, so the items come from each bound
            // item's default string.
            this.ddlHouseName.DataSource = new TombManagementLib.TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            this.ddlHouseName.DataBind();
        }
    }
}
