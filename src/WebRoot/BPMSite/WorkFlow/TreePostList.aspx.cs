/*
 * Code-behind with an empty Page_Load that derives from Page directly instead of BasePage, so it
 * adds no server-side behaviour.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.BPMSite.WorkFlow
{
    public class TreePostList : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
