/*
 * Reads employees from the HR_UserList view with a caller-supplied " And ..." condition, either as
 * an ordered list or with a photo path for printing.
 */
using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工查询：员工及其部门、岗位、职务、薪资级别、工种、状态的名称与离职原因
    /// </summary>
    public partial class FindUsers
    {
        /// <summary>
        /// 员工列表(视图 HR_UserList，别名 A)：DeptPath 为部门及其上级的路径(|上级|..|部门|)，按部门查含下级
        /// </summary>
        private const string ListSql = "Select A.* From HR_UserList A Where 1=1 ";

        /// <summary>
        /// 按条件(以 " And " 开头)查询员工
        /// </summary>
        public DataTable Query(string where)
        {
            // Rows are ordered by OrderID, then UserID, so employees with the same OrderID keep a
            // stable order.
            return BusinessBase.GetTable(ListSql + where + " Order By A.OrderID,A.UserID", null);
        }

        /// <summary>
        /// 打印简历的员工信息，另有照片地址 EmployeePicFullPath
        /// </summary>
        public DataTable QueryForPrint(string where)
        {
            // A NULL or empty EmployeePicPath gives an empty EmployeePicFullPath. Otherwise the
            // file name is put after a fixed relative upload folder. No ordering is applied.
            return BusinessBase.GetTable("Select A.*,Case When IsNull(A.EmployeePicPath,'')='' Then '' Else '../../../upload/user/'+A.EmployeePicPath End As EmployeePicFullPath From HR_UserList A Where 1=1 " + where, null);
        }
    }
}
