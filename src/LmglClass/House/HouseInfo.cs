/*
 * Holds role-based special permissions and the choice of tree icon. Permissions live in
 * System_RoleSpecialValue, keyed by role and type ID. Type 34 marks special roles; type 30 holds
 * the comma-separated art-picture list that HasUploadArtPicPermission reads.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.House
{
    /// <summary>
    /// 墓位(房产)信息
    /// </summary>
    public partial class HouseInfo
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
            // Returns 1 when any of the user's roles has TypeValue exactly '1' for type 34.
            return dt.Rows.Count > 0 ? 1 : 0;
        }

        /// <summary>
        /// 艺术图片权限的特殊权限类型(其值为参数 20150850 中选中的值，逗号分隔)
        /// </summary>
        public const int ArtPicTypeID = 30;

        /// <summary>
        /// 保存角色的艺术图片权限
        /// </summary>
        public ReturnCode AddArtPicPermission(string values, long roleId)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            param.addParameter("@TypeID", SqlDbType.Int, 0, ArtPicTypeID);
            param.addParameter("@TypeValue", SqlDbType.VarChar, 100, values ?? string.Empty);
            // Deleting first keeps one row per role and type, and a null values string is saved as
            // empty.
            return DataSource.Execute(@"Delete From System_RoleSpecialValue Where RoleID=@RoleID And TypeID=@TypeID
Insert Into System_RoleSpecialValue(TypeID,RoleID,TypeValue) Values(@TypeID,@RoleID,@TypeValue)", param);
        }

        /// <summary>
        /// 角色的艺术图片权限(TypeValue)
        /// </summary>
        public DataTable GetArtPicPermission(long roleId)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            param.addParameter("@TypeID", SqlDbType.Int, 0, ArtPicTypeID);
            DataTable dt = new DataTable();
            // No saved row gives an empty table.
            DataSource.Query("Select TypeValue From System_RoleSpecialValue Where RoleID=@RoleID And TypeID=@TypeID", param, dt);
            return dt;
        }

        /// <summary>
        /// 树节点的图标文件名：墓位(5 类)按墓位状态(参数 20050510：第1位 1 可售、2 已售，第2位 1 预定，第3位 1 预留)，其他为目录
        /// </summary>
        public static string GetIcon(string ResKind, string RoomStatus)
        {
            if (PublicFuction.CNullToStr(ResKind) != "5")
                return "folder.gif";
            // Padding to ten characters with '0' keeps short or null codes from indexing past the
            // end, so "2" becomes "2000000000" and shows as sold.
            string s = PublicFuction.CNullToStr(RoomStatus).PadRight(10, '0');
            // Checks run sold, booked, reserved, then for sale, so "1100000000" shows booked even
            // though its first digit is 1. A code with no flags that starts with neither 1 nor 2
            // gives tomb.gif.
            if (s[0] == '2') return "tomb_sold.gif";
            if (s[1] == '1') return "tomb_booked.gif";
            if (s[2] == '1') return "tomb_reserved.gif";
            return s[0] == '1' ? "tomb_sale.gif" : "tomb.gif";
        }
    }
}
