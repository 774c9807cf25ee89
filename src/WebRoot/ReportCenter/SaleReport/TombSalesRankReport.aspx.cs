/*
 * Filter page for the sales ranking report. It rebinds on every request, postbacks included.
 * Precincts come from TombArea.GetPrecinctList with ResName as text and ID as value, house names
 * from TombArea.GetRes, and departments of TypeID 3 through BindData into the Department select.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using TombManagementLib;
using COSystemLib;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesRankReport : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ddlPrecinct.DataTextField = "ResName";
            ddlPrecinct.DataValueField = "ID";
            ddlPrecinct.DataSource = new TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
            ddlPrecinct.DataBind();
            // Selects the last precinct. With an empty list, Count - 1 is -1, which leaves no item
            // selected.
            ddlPrecinct.SelectedIndex = ddlPrecinct.Items.Count - 1;

            ddlHouseName.DataSource = new TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            ddlHouseName.DataBind();
            BindData bind = new BindData();
            bind.BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
        }
    }
}
