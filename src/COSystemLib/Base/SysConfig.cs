/*
 * Keeps one connection string in a static field shared by the whole application. It stays empty
 * until something assigns it.
 */
namespace COSystemLib.Base
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SysConfig
    {
        private static string connectionString = string.Empty;

        /// <summary>
        /// 数据库连接串(已解密)
        /// </summary>
        public static string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
    }
}
