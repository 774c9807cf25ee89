using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.House
{
    /// <summary>
    /// 墓位(房产)信息
    /// </summary>
    public class HouseInfo
    {
        /// <summary>
        /// 墓位状态特殊角色的特殊权限类型
        /// </summary>
        public const int SpecialRoleTypeID = 34;

        /// <summary>
        /// 用户所属角色有特殊角色权限时返回1，否则0
        /// </summary>
        public int GetSpecialPermission(int UserID)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@UserID", SqlDbType.BigInt, 0, UserID);
            param.addParameter("@TypeID", SqlDbType.Int, 0, SpecialRoleTypeID);
            DataTable dt = new DataTable();
            DataSource.Query(@"Select 1 From System_RoleSpecialValue Where RoleID In (Select RoleID From System_RoleUser Where UserID=@UserID)
And TypeID=@TypeID And TypeValue='1'", param, dt);
            return dt.Rows.Count > 0 ? 1 : 0;
        }
    }
}
