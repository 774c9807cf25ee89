using System.Data;
using COSystemLib;
using COSystemLib.Base;
using Newsee.DataAccess.Oracle;

namespace Newsee.Interface
{
    /// <summary>
    /// 与 OA(Oracle)人事系统的组织同步
    /// </summary>
    public class SolvoZaOAOrg
    {
        /// <summary>
        /// 从 OA 同步部门与人员：由本库的同步过程 System_SynDepartmentUsers(@UserID 操作人)经 OA 连接完成；
        /// 未配置 OA 数据库连接时不同步
        /// </summary>
        public ReturnCode SynDepartmentUsers(string userId)
        {
            if (string.IsNullOrEmpty(OracleHelper.ConnectionString))
                return new ReturnCode(-1, "未配置OA数据库连接");
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return DataSource.RunProc("System_SynDepartmentUsers", p);
        }
    }
}
