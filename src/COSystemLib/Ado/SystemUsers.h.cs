using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    public partial class SystemUsers
    {
        /// <summary>
        /// 员工的档案(一行)
        /// </summary>
        public DataTable findUser(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return GetTable("Select * From System_Users Where UserID=@UserID", p);
        }
    }
}
