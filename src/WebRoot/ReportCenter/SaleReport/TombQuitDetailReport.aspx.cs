/*
 * The filter page for the tomb quit detail report sets the current date and the session user's id
 * and name into protected fields. It binds a precinct list, with a preselected "all" entry of
 * value 0, and a house list. This runs on every request, postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombQuitDetailReport : BasePage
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
            // This expects UserID and UserName to already be in the session.
            this.UserID = HttpContext.Current.Session["UserID"].ToString();
            this.UserName = HttpContext.Current.Session["UserName"].ToString();
            this.ddlPrecinct.DataTextField = "ResName";
            this.ddlPrecinct.DataValueField = "ID";
            this.ddlPrecinct.DataSource = new TombManagementLib.TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
            this.ddlPrecinct.DataBind();
            this.ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
            // The appended "all" entry with value 0 is selected by default.
            this.ddlPrecinct.SelectedIndex = this.ddlPrecinct.Items.Count - 1;
            // No text or value field is set, so each item shows the bound item's default string.
            // No "all" entry is added.
            this.ddlHouseName.DataSource = new TombManagementLib.TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            this.ddlHouseName.DataBind();
            
        }
    }
}
