/*
 * Serves a page that, on first load, keeps the requested user id and its looked-up record id in
 * view state. It also exposes an AjaxPro method that lets client script ask whether a user id
 * already exists.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using COSystemLib;
    using System;
    using System.Web.UI;
    using COSystemLib.Ado;
    using AjaxPro;
    using System.Data;

    /// <summary>
    /// Page类
    /// </summary>
    public class UserAddGuide : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserAddGuide));
            if (!this.Page.IsPostBack)
            {
                //define user id
                this.ViewState["UserID"] = Request.QueryString["UserID"].ToString();
                this.ViewState["ID"] = new COSystemLib.Ado.SystemUsers().getId(" UserID='" + this.ViewState["UserID"].ToString().Replace("'", "''") + "'");
            }
        }
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CheckUserid(string UserID)
        {
            COSystemLib.Ado.SystemUsers su = new SystemUsers();
            // Quotes are doubled before the id is spliced into the filter, and null is searched as
            // an empty id. The method returns "-100" when no row matches and "100" otherwise.
            System.Data.DataTable dt = su.Query(" and a.userID ='" + (UserID ?? "").Replace("'", "''") + "'"); 
            if (dt.Rows.Count == 0)
            {
                return "-100";
            }
            else
                return "100";
        }
    }
}
