/*
 * Code-behind for the login page; its load handler is empty, so the page does only what its header
 * and login controls do.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Home_Login : System.Web.UI.Page
{
    protected BPM.WebControls.CSSLink CSSLink1;
    protected HtmlForm form1;
    protected Controls_PageHeader PageHeader1;
    protected Controls_Login Login1;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
