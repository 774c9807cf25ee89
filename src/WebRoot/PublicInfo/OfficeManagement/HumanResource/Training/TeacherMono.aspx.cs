/*
 * On first load, lists every teacher from TrainingTeacherSet.findA in lstAllUser, with TeacherID
 * as the item value; lstSUser is not filled here.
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
    public partial class TeacherMono : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindDataGrid();
            }
        }

        #region BindDataGrid
        private void BindDataGrid()
        {

            //绑定数据	
            DataTable dt = new TrainingTeacherSet().findA();
            for(int i=0;i<dt.Rows.Count;i++)
            {
                // Teachers whose IsIn is exactly "1" get the suffix (内), so a name A shows as
                // A(内); any other IsIn value leaves the name bare.
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(dt.Rows[i]["TeacherName"].ToString() + (dt.Rows[i]["IsIn"].ToString().Equals("1") ? "(内)" : string.Empty), dt.Rows[i]["TeacherID"].ToString());
                lstAllUser.Items.Add(li);
            }
        }
        #endregion
    }
}
