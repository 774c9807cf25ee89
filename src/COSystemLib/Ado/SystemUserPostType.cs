/*
 * Reads and replaces a user's post types: Query joins each stored PostType code to its name in
 * System_ParamValue. Add replaces the whole set from a comma-separated string through the base
 * class's ReplaceUserIds and turns a negative result into an exception.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户的岗位类别(System_UserPostType)，类别名称为系统参数 10400532
    /// </summary>
    public class SystemUserPostType : BusinessBase
    {
        public SystemUserPostType()
            : base("System_UserPostType", "ID", "ID")
        {
        }

        /// <summary>
        /// 用户的岗位类别(PostType, PostTypeName)
        /// </summary>
        public DataTable Query(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // ParamValue is matched as text, so the numeric PostType is converted to varchar
            // first; a code with no parameter row is still returned, with a null PostTypeName.
            return GetTable(@"Select A.PostType,P.ParamValueName As PostTypeName From System_UserPostType A
Left Join System_ParamValue P On P.ParamTypeID=10400532 And P.ParamValue=Convert(varchar(20),A.PostType)
Where A.UserID=@UserID Order By A.ID", p);
        }

        /// <summary>
        /// 以逗号分隔的类别编号替换用户的岗位类别
        /// </summary>
        public void Add(long userId, string postTypes)
        {
            ReturnCode rc = ReplaceUserIds("System_UserPostType", "PostType", userId, postTypes);
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
        }
    }
}
