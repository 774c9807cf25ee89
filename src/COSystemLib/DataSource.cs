/*
 * Runs SQL text and stored procedures through a provider factory chosen once from configuration,
 * funnelling every public method into Run. Run opens a fresh connection per call, binds the
 * ParameterList, adds a return-value parameter for procedures, then either fills the caller's
 * DataTable or DataSet or executes without results. It never throws: any exception is logged and
 * turned into Code -1 with the message in Summary.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using COSystemLib.Base;
using COSystemLib.Log;

namespace COSystemLib
{
    /// <summary>
    /// 数据库访问：执行 SQL 与存储过程
    /// 成功时 Code 为 1(存储过程为其返回值)，失败时 Code 为 -1，Summary 为错误信息
    /// </summary>
    public class DataSource
    {
        /// <summary>
        /// Cached after first use; the lazy check takes no lock, so two first callers may each
        /// build a factory, both from the same setting.
        /// </summary>
        private static DbProviderFactory factory;

        private static DbProviderFactory Factory
        {
            get
            {
                if (factory == null)
                {
                    // A missing or empty DataProvider setting falls back to the SqlClient provider
                    // invariant name.
                    string name = ConfigurationManager.AppSettings["DataProvider"];
                    factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(name) ? "System.Data.SqlClient" : name);
                }
                return factory;
            }
        }

        /// <summary>
        /// 查询，结果填入调用者的 DataTable
        /// </summary>
        public static ReturnCode Query(string sql, ParameterList p, DataTable dt)
        {
            return Run(sql, CommandType.Text, p, dt);
        }

        /// <summary>
        /// 执行(可为多条语句)
        /// </summary>
        public static ReturnCode Execute(string sql, ParameterList p)
        {
            return Run(sql, CommandType.Text, p, null);
        }

        public static ReturnCode Execute(string sql)
        {
            return Run(sql, CommandType.Text, null, null);
        }

        /// <summary>
        /// 执行存储过程，结果集填入 dt，Code 为过程的返回值
        /// </summary>
        public static ReturnCode RunProc(string proc, ParameterList p, DataTable dt)
        {
            return Run(proc, CommandType.StoredProcedure, p, dt);
        }

        public static ReturnCode RunProc(string proc, ParameterList p)
        {
            return Run(proc, CommandType.StoredProcedure, p, null);
        }

        /// <summary>
        /// 执行存储过程，各结果集依次填入 ds
        /// </summary>
        public static ReturnCode RunProc(string proc, ParameterList p, DataSet ds)
        {
            return Run(proc, CommandType.StoredProcedure, p, null, ds);
        }

        /// <summary>
        /// dt and ds are alternatives: ds wins when both are given, and when neither is given the
        /// command runs as a non-query.
        /// </summary>
        private static ReturnCode Run(string text, CommandType type, ParameterList p, DataTable dt, DataSet ds = null)
        {
            ReturnCode rc = new ReturnCode();
            try
            {
                DbProviderFactory f = Factory;
                using (DbConnection conn = f.CreateConnection())
                {
                    conn.ConnectionString = SysConfig.ConnectionString;
                    conn.Open();
                    using (DbCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = text;
                        cmd.CommandType = type;
                        AddParameters(f, cmd, p);
                        // Stays null for plain SQL, which is how the code later knows whether to
                        // take Code from a procedure's return value.
                        DbParameter ret = null;
                        if (type == CommandType.StoredProcedure)
                        {
                            ret = f.CreateParameter();
                            ret.ParameterName = "@RETURN_VALUE";
                            ret.DbType = DbType.Int32;
                            ret.Direction = ParameterDirection.ReturnValue;
                            cmd.Parameters.Add(ret);
                        }
                        if (dt != null || ds != null)
                        {
                            DbDataAdapter da = f.CreateDataAdapter();
                            // Without a data adapter a reader loads the first result set into dt,
                            // or into one new table added to ds, so a DataSet gets a single table
                            // on that path.
                            if (da != null)
                            {
                                da.SelectCommand = cmd;
                                if (ds != null)
                                    da.Fill(ds);
                                else
                                    da.Fill(dt);
                            }
                            else
                            {
                                using (DbDataReader dr = cmd.ExecuteReader())
                                {
                                    (dt ?? ds.Tables.Add()).Load(dr);
                                }
                            }
                        }
                        else
                        {
                            cmd.ExecuteNonQuery();
                        }
                        // Code is 1 for any success; for a procedure it is then replaced by the
                        // return value, with null or DBNull counting as 0, so a procedure
                        // returning -1 cannot be told from an exception by Code alone.
                        rc.Code = 1;
                        if (ret != null)
                            rc.Code = (ret.Value == null || ret.Value is DBNull) ? 0 : Convert.ToInt32(ret.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // The prefix records whether text was a procedure name or a SQL statement.
                new Logger().LogException((type == CommandType.StoredProcedure ? "存储过程 " : "SQL ") + text, ex);
                rc.Code = -1;
                rc.Summary = ex.Message;
            }
            return rc;
        }

        /// <summary>
        /// A null list adds no parameters.
        /// </summary>
        private static void AddParameters(DbProviderFactory f, DbCommand cmd, ParameterList p)
        {
            if (p == null)
                return;
            foreach (ParameterList.Item item in p.Items)
            {
                DbParameter dp = f.CreateParameter();
                dp.ParameterName = item.Name;
                // A throwaway SqlParameter converts the SqlDbType into the generic DbType, e.g.
                // SqlDbType.BigInt becomes DbType.Int64.
                dp.DbType = new System.Data.SqlClient.SqlParameter { SqlDbType = item.Type }.DbType;
                // A size of 0 or less keeps the provider's default size.
                if (item.Size > 0)
                    dp.Size = item.Size;
                // A C# null becomes DBNull.Value so the parameter is sent as SQL NULL.
                dp.Value = item.Value ?? DBNull.Value;
                cmd.Parameters.Add(dp);
            }
        }
    }
}
