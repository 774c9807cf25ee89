/*
 * Fills the given table through DataSource.Query and turns a negative return code into an
 * exception carrying its summary, unlike Fill in BusinessBase.
 */
using System;
using System.Data;

namespace COSystemLib.Base
{
    /// <summary>
    /// 数据库访问
    /// </summary>
    public partial class Database
    {
        /// <summary>
        /// 查询填充 dt，出错时抛出异常
        /// </summary>
        public void ExecuteDataset(string sql, ParameterList p, DataTable dt)
        {
            ReturnCode rc = DataSource.Query(sql, p, dt);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
        }
    }
}
