/*
 * On first load, binds every post from TrainingLessonSet.PostChoiceAll to lstAllUser, with
 * PostName as text and PostID as value; lstSUser is not filled here.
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
namespace WebRoot.publicInfo.OfficeManagement.HumanResource.Training
{
    public partial class PostMore : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Items are bound only on first load and are not rebound on postback.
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
            DataTable dt = new TrainingLessonSet().PostChoiceAll();
            lstAllUser.DataSource = dt;
            lstAllUser.DataTextField = "PostName";
            lstAllUser.DataValueField = "PostID";
            lstAllUser.DataBind();
        }
        #endregion
    }
}
