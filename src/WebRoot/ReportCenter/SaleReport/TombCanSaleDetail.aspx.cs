/*
 * The filter page for the can-sale detail report fills a precinct list and a block list for the
 * signed-in user. Each list ends with an "all" entry with value 0, and that entry is preselected.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace webroot.ReportCenter.SaleReport
{
    public partial class TombCanSaleDetail : WebRoot.BasePage
    {
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The lists are bound only on the first request. On postbacks they keep their items
            // and the user's selection from view state.
            if (!IsPostBack)
            {
                this.ddlPrecinct.DataTextField = "ResName";
                this.ddlPrecinct.DataValueField = "ID";
                this.ddlPrecinct.DataSource = new TombManagementLib.TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
                this.ddlPrecinct.DataBind();
                // The "all" entry is added after DataBind, so the bound rows do not replace it.
                // Its value 0 stands for no precinct filter.
                this.ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
                // Selecting the last item picks the entry just added, so the default is
                // unfiltered.
                this.ddlPrecinct.SelectedIndex = this.ddlPrecinct.Items.Count - 1; 

                this.ddlBlockName.DataTextField = "ResName";
                this.ddlBlockName.DataValueField = "ID";
                this.ddlBlockName.DataSource = new TombManagementLib.TombArea().GetResList(Convert.ToInt32(Session["UserID"]));
                
                this.ddlBlockName.DataBind();
                this.ddlBlockName.Items.Add(new ListItem("全部苑", "0"));
                // This works the same way as for precincts: the appended "all" entry with value 0
                // is selected by default.
                this.ddlBlockName.SelectedIndex = this.ddlBlockName.Items.Count - 1; 
                
            }
        }
    }
}
