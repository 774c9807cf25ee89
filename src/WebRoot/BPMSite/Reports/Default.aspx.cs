/*
 * Reports landing page that sends signed-out visitors to the login page, selects header tab index
 * 5 and uses that tab's name as the page title.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM;
using BPM.WebControls;
using BPM.Client;

public partial class Reports_Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated)
            FormsAuthentication.RedirectToLoginPage();

        PageHeader.SelectedPageIndex = 5;
        Title = PageHeader.SelectedPageName;
    }
}
