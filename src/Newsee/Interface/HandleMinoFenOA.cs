/*
 * Runs the complaint auto-upgrade stored procedure on the workflow database. The ADO.NET provider
 * comes from the DataProvider app setting, with SQL Server when that setting is absent, and the
 * connection uses BPMConnectionString.
 */
using System.Data;
using System.Data.Common;
using System.Configuration;

namespace Newsee.Interface
{
    /// <summary>
    /// 与工作流(BPM)数据库的接口
    /// </summary>
    public partial class HandleMinoFenOA
    {
        /// <summary>
        /// BPM数据库连接串(web.config ConnectionString_BPM，未配置时为空)
        /// </summary>
        public static string BPMConnectionString = string.Empty;

        /// <summary>
        /// 投诉自动升级：在BPM数据库中执行升级过程；未配置BPM数据库时不做任何事
        /// </summary>
        public static void AutoComplaintUpgrade()
        {
            // The connection string starts empty, so the procedure does not run until the field is
            // assigned.
            if (string.IsNullOrEmpty(BPMConnectionString))
                return;
            DbProviderFactory factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DataProvider"] ?? "System.Data.SqlClient");
            using (DbConnection conn = factory.CreateConnection())
            {
                conn.ConnectionString = BPMConnectionString;
                conn.Open();
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "BPM_ComplaintAutoUpgrade";
                // The procedure takes no parameters. A failure to open or execute passes to the
                // caller, and the using block closes the connection either way.
                cmd.ExecuteNonQuery();
            }
        }
    }
}
