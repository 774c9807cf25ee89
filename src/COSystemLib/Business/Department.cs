using System.Data;
using System.Web.UI.WebControls;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 部门下拉框
    /// </summary>
    public class Department
    {
        /// <summary>
        /// 在用部门(显示全称)填入列表，首项为空(请选择)，选中 selectedValue
        /// </summary>
        public void DepSelect(ListControl ctl, string selectedValue)
        {
            DataTable dt = new DataTable();
            DataSource.Query("Select DepartmentID,IsNull(AncestorName,DepartmentName) As AncestorName From System_Department Where Status=1 Order By AncestorID,OrderID,DepartmentID", null, dt);
            ctl.Items.Clear();
            ctl.Items.Add(new ListItem("--请选择--", ""));
            foreach (DataRow dr in dt.Rows)
                ctl.Items.Add(new ListItem(PublicFuction.CNullToStr(dr["AncestorName"]), PublicFuction.CNullToStr(dr["DepartmentID"])));
            if (!string.IsNullOrEmpty(selectedValue) && ctl.Items.FindByValue(selectedValue) != null)
                ctl.SelectedValue = selectedValue;
        }

        /// <summary>
        /// 同 DepSelect(ctl, selectedValue)，userId 为操作的用户
        /// </summary>
        public void DepSelect(ListControl ctl, string selectedValue, string userId)
        {
            DepSelect(ctl, selectedValue);
        }
    }
}
