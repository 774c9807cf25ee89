// Part of the SQL Server stand-in: the ADO.NET provider factory (in place of SqlClientFactory) and the
// small provider classes around it.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();
        public override DbConnection CreateConnection() { return new SqlServerConnection(); }
        public override DbCommand CreateCommand() { return new SqlServerCommand(); }
        public override DbParameter CreateParameter() { return new SqlServerParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new SqlServerDataAdapter(); }
        /// <summary>
        /// A plain DbConnectionStringBuilder, not the SqlConnectionStringBuilder with typed keyword
        /// properties that SqlClientFactory returns.
        /// </summary>
        public override DbConnectionStringBuilder CreateConnectionStringBuilder() { return new DbConnectionStringBuilder(); }
    }

    public sealed class SqlServerDataAdapter : DbDataAdapter
    {
        public SqlServerDataAdapter() { }
        public SqlServerDataAdapter(SqlServerCommand select) { SelectCommand = select; }
        public SqlServerDataAdapter(string sql, SqlServerConnection conn) { SelectCommand = new SqlServerCommand(sql, conn); }
    }

    public sealed class SqlServerTransaction : DbTransaction
    {
        readonly SqlServerConnection conn;
        internal NpgsqlTransaction Inner;
        internal SqlServerTransaction(SqlServerConnection conn, NpgsqlTransaction inner) { this.conn = conn; Inner = inner; }
        protected override DbConnection DbConnection { get { return conn; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); conn.Transaction = null; }
        /// <summary>
        /// Rollback on a finished transaction does nothing, where SqlTransaction throws
        /// InvalidOperationException.
        /// </summary>
        public override void Rollback() { if (!Inner.IsCompleted) Inner.Rollback(); conn.Transaction = null; }
        protected override void Dispose(bool disposing)
        {
            if (disposing && conn.Transaction == this) Rollback();
            base.Dispose(disposing);
        }
    }

    // PostgreSQL's (or the translator's) error, as SqlException would carry SQL Server's.
    [Serializable]
    public sealed class SqlServerException : DbException
    {
        public SqlServerException(string message, Exception inner = null) : base(message, inner) { }
        /// <summary>
        /// Always 50000, where SqlException.Number carries the server's error number.
        /// </summary>
        public int Number { get { return 50000; } }
        internal static SqlServerException From(Exception e, string sql)
        {
            var pg = e as PostgresException;
            if (pg != null) return new SqlServerException(pg.MessageText + (pg.Detail != null ? " (" + pg.Detail + ")" : ""), e);
            if (e is SqlServerException) return (SqlServerException)e;
            return new SqlServerException(e.Message, e);
        }
    }
}
