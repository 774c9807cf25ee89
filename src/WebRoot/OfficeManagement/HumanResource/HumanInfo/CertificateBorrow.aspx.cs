/*
 * Page for lending or returning a certificate. The presence of the BorrowID query value decides
 * which panel is shown and which Certificate method the save button calls. The Add right on menu
 * 10400540 gates both showing the button and handling its click. On success the page alerts, asks
 * its opener to refresh and closes itself.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib.HumanInfo;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// 证书借出(?ID=证书)与归还(?BorrowID=借用记录)，由证书管理列表的“借用”“归还”打开
    /// </summary>
    public class CertificateBorrow : BasePage
    {
        protected Panel pnlBorrow;
        protected Panel pnlBack;
        protected DropDownList BorrowUser;
        protected TextBox BorrowDate;
        protected TextBox ExpectGiveBackDate;
        protected TextBox Remark;
        protected TextBox TrueGiveBackDate;
        protected Button btnSave;
        /// <summary>
        /// The menu whose rights are checked on load and again on save.
        /// </summary>
        private string MenuID = "10400540";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Authorization auth = new Authorization(MenuID);
                // Without the Add right the save button is hidden, but the click handler checks
                // the right again on its own.
                btnSave.Visible = auth.Add;
                // With no BorrowID the page is in lend mode, using the ID value; otherwise it is
                // in return mode.
                pnlBorrow.Visible = Request.QueryString["BorrowID"] == null;
                pnlBack.Visible = !pnlBorrow.Visible;
                DataTable dt = new DataTable();
                // The borrower list holds only users with UserStatus 1 and IsDifficulty -1, 1 or
                // 2, ordered by department.
                DataSource.Query("Select UserID,UserName From System_Users Where UserStatus=1 And IsDifficulty In(-1,1,2) Order By DepartmentID,OrderID,UserID", null, dt);
                BorrowUser.DataSource = dt;
                BorrowUser.DataBind();
                // The lend date and the actual return date both default to today in yyyy-MM-dd.
                BorrowDate.Text = TrueGiveBackDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Rechecks the right on postback, so a posted click without Add does nothing.
            if (!new Authorization(MenuID).Add)
                return;
            ReturnCode rc = Request.QueryString["BorrowID"] == null
                ? new Certificate().Borrow(Request.QueryString["ID"], BorrowUser.SelectedValue, BorrowDate.Text, ExpectGiveBackDate.Text, Remark.Text, SystemUsers.UserID)
                : new Certificate().GiveBack(Request.QueryString["BorrowID"], TrueGiveBackDate.Text);
            // A positive Code counts as success. Any other value shows rc.Summary and leaves the
            // window open.
            if (rc.Code > 0)
                PublicFunction.StrToScript("alert('" + rc.Summary + "');if(window.opener&&window.opener.search)window.opener.search();window.close();");
            else
                PublicFuction.PopMsg(rc.Summary);
        }
    }
}
