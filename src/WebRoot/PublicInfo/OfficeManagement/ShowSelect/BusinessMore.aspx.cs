/*
 * On first load, fills lstAllUser through COSystemLib.BindData with mode 7, leaving lstSUser
 * empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public partial class BusinessMore : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound only on first load, so postbacks do not rebind it.
            if (!this.Page.IsPostBack)
            {
                //--业务摘要
                new BindData("10400501", this.lstAllUser, 7, "");
            }
        }
    }
}
