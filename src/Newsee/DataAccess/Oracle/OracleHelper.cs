namespace Newsee.DataAccess.Oracle
{
    /// <summary>
    /// OA(Oracle)数据库访问
    /// </summary>
    public class OracleHelper
    {
        /// <summary>
        /// OA数据库连接串(web.config ConnectionString_OA，未配置时为空)
        /// </summary>
        public static string ConnectionString = string.Empty;
    }
}
