/*
 * Signs the user out, sets the from-logout flag, and then redirects to the login page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

public class Common_Logout : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        AspxHelper.SignOut();
        AspxHelper.SetFromLogoutFlag();
        Response.Redirect("../Home/Login.aspx");
    }
}
