using System.Data;

namespace COSystemLib.Base
{
    /// <summary>
    /// 执行查询的对象形式
    /// </summary>
    public partial class Database
    {
        /// <summary>
        /// 查询，结果填入 dt
        /// </summary>
        public ReturnCode ExecuteDataset(string sql, ParameterList p, DataTable dt)
        {
            return DataSource.Query(sql, p, dt);
        }
    }
}
