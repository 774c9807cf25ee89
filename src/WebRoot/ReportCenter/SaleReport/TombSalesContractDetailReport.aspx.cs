/*
 * The filter page for the sales contract detail report sets the current date and the session
 * user's id and name into protected fields. It binds a precinct list, with a preselected "all"
 * entry of value 0, and a house list. It also fills the Department select from System_Department.
 * All of this runs on every request, postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombSalesContractDetailReport : BasePage
    {
        /// <summary>
        /// These protected fields can be read from the page markup. CurrDate uses the yyyy-MM-dd
        /// form.
        /// </summary>
        protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            this.UserID = HttpContext.Current.Session["UserID"].ToString();
            this.UserName = HttpContext.Current.Session["UserName"].ToString();
            this.ddlPrecinct.DataTextField = "ResName";
            this.ddlPrecinct.DataValueField = "ID";
            this.ddlPrecinct.DataSource = new TombManagementLib.TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
            this.ddlPrecinct.DataBind();
            // The appended "all" entry, value 0, is the default choice.
            this.ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
            this.ddlPrecinct.SelectedIndex = this.ddlPrecinct.Items.Count - 1;
            // No text or value field is set, so the items use the bound item's default string.
            this.ddlHouseName.DataSource = new TombManagementLib.TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            this.ddlHouseName.DataBind();
            // The query fills the select only with departments whose TypeID is 3, ordered by
            // DepartmentID, using their name and ID columns.
            new COSystemLib.BindData().BindDataForHtml(this.Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
        }
    }
}
