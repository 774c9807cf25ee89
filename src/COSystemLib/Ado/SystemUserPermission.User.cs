/*
 * Reads a user's permission ranges and direct supervisor, and checks special rights held in
 * session state.
 */
using System.Data;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户权限：用户的权限范围与特殊权限
    /// </summary>
    public partial class SystemUserPermission
    {
        /// <summary>
        /// 用户的权限范围：查看部门 DepartmentsID、管理部门 ManageDepartmentsID、发文部门 DocDepartmentsID、
        /// 直属领导 DirectSupervisor/DirectSupervisorUserName(type "1" 为按员工编号)
        /// </summary>
        public DataTable findByUser(string userId, string type)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The self-join supplies the supervisor's name; a supervisor id with no matching user
            // leaves DirectSupervisorUserName null.
            return BusinessBase.GetTable(@"Select A.UserID,A.DepartmentsID,A.ManageDepartmentsID,A.DocDepartmentsID,A.DirectSupervisor,S.UserName As DirectSupervisorUserName
From System_Users A Left Join System_Users S On A.DirectSupervisor=S.UserID Where A.UserID=@UserID", p);
        }

        /// <summary>
        /// 当前用户是否有编号为 id 的特殊权限(System_Users.SpecialFunction 为 ",n,m," 形式，登录时放入会话)
        /// </summary>
        public static bool UserSpecialFunction(int id)
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.Session == null)
                return false;
            // Wrapping the id in commas prevents partial matches: id 1 matches ",1,5," but not
            // ",11,". With no request or no session the result is false.
            return PublicFuction.CNullToStr(context.Session["SpecialFunction"]).IndexOf("," + id + ",") >= 0;
        }
    }
}
