/*
 * On first load, fills lstAllUser with every row from AssessOfSet.findA, showing AssessListName
 * and using AssessListID as the value; lstSUser is not filled here.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Hr.Assess;

namespace WebRoot.publicInfo.OfficeManagement.HumanResource.Assess
{
    public partial class AssessListMore : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Items are bound only on first load, so postbacks keep the list rather than rebinding
            // it.
            if (!IsPostBack)
            {
                BindData();
            }
        }

        #region BindData 初始化 列表项目
        /// <summary>
        /// 初始化 列表项目
        /// </summary>
        private void BindData()
        {
            DataTable dt = new AssessOfSet().findA();
            lstAllUser.DataSource = dt;
            lstAllUser.DataTextField = "AssessListName";
            lstAllUser.DataValueField = "AssessListID";
            lstAllUser.DataBind();
        }
        #endregion
    }
}
