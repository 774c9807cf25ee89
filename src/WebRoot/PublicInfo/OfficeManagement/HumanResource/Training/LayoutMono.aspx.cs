/*
 * On first load, lists every training layout from TrainingLayoutSet.findA in lstAllUser, with
 * LayoutID as each item's value; lstSUser is not filled here.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Hr.Training;

namespace WebRoot.PublicInfo.OfficeManagement.HumanResource.Training
{
    public partial class LayoutMono : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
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
            DataTable dt = new TrainingLayoutSet().findA();
            for(int i=0;i<dt.Rows.Count;i++)
            {
                // Item text is "[" + LayoutYear + "年" + LayoutMonth + "月]" + LayoutName, so a row
                // with year Y, month M and name N shows as [Y年M月]N.
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem("[" + dt.Rows[i]["LayoutYear"].ToString() + "年" + dt.Rows[i]["LayoutMonth"].ToString() + "月]" + dt.Rows[i]["LayoutName"].ToString(), dt.Rows[i]["LayoutID"].ToString());
                lstAllUser.Items.Add(li);
            }
        }
        #endregion
    }
}
