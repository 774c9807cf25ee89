/*
 * Fills the filter controls for the cash daily report on every request, including postbacks. It
 * sets CurrDate in yyyy-MM-dd form and copies the user ID and name from session. It fills the
 * precinct and house drop-downs with data scoped to that user and the Department select with the
 * departments of one fixed type.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using COSystemLib.Base;
using TombManagementLib;

namespace WebRoot.ReportCenter.PropertyReport
{
    public partial class CashDailyReport : BasePage
    {
        //当前时间
        protected string CurrDate = string.Empty;
        //用户ID
        protected string UserID = string.Empty;
        //用户名
        protected string UserName = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // A session without UserID or UserName makes ToString throw, so the page needs a
            // logged-in session.
            UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();
            ddlPrecinct.DataTextField = "ResName";
            ddlPrecinct.DataValueField = "ID";
            ddlPrecinct.DataSource = new TombArea().GetPrecinctList(Convert.ToInt64(Session["UserID"]));
            ddlPrecinct.DataBind();
            // The "all projects" entry has value 0 and is added after binding, so it is the last
            // item; the view page converts that value into @PrecinctID 0.
            ddlPrecinct.Items.Add(new ListItem("全部项目", "0"));
            // Count - 1 points at the item added just above, making it the default selection.
            ddlPrecinct.SelectedIndex = ddlPrecinct.Items.Count - 1;
            ddlHouseName.DataSource = new TombArea().GetRes(Convert.ToInt64(Session["UserID"]));
            ddlHouseName.DataBind();
            // Only departments with TypeID 3 are listed, ordered by DepartmentID.
            new BindData().BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
        }
    }
}
