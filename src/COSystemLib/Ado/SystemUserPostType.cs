using System.Data;
using System.Text;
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
            return GetTable(@"Select A.PostType,P.ParamValueName As PostTypeName From System_UserPostType A
Left Join System_ParamValue P On P.ParamTypeID=10400532 And P.ParamValue=Convert(varchar(20),A.PostType)
Where A.UserID=@UserID Order By A.ID", p);
        }

        /// <summary>
        /// 以逗号分隔的类别编号替换用户的岗位类别
        /// </summary>
        public void Add(long userId, string postTypes)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            StringBuilder sql = new StringBuilder("Delete From System_UserPostType Where UserID=@UserID\n");
            int i = 0;
            foreach (long id in SystemUsers.IdList(postTypes))
            {
                p.addParameter("@ID" + i, SqlDbType.BigInt, 0, id);
                sql.Append("Insert Into System_UserPostType(UserID,PostType) Values (@UserID,@ID" + i + ")\n");
                i++;
            }
            Exec(sql.ToString(), p);
        }
    }
}
