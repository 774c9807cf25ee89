/*
 * Code-behind that declares the page's controls, including the Controls_PostRequest control; its
 * Page_Load is empty, so it adds no logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.WorkFlow
{
    public class PostRequest : BasePage
    {
        protected HtmlHead Head1;
        protected BPM.WebControls.CSSLink CSSLink1;
        protected HtmlForm form2;
        protected Controls_PostRequest PostRequest1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
