/*
 * Backs a page that derives from BasePage and does nothing of its own when it loads, so all of its
 * behaviour comes from BasePage.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Web.Security;
using System.Web.UI.HtmlControls;
using HumanResourceLib.HumanInfo;
using COSystemLib.Base;

using AjaxPro;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class BlacklistIndex : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
