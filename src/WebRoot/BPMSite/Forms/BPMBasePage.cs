/*
 * Declares a page base on BasePage whose OnInit only calls the base implementation.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebRoot.BPMSite.Forms
{
    public class BPMBasePage : BasePage
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
    }
}
