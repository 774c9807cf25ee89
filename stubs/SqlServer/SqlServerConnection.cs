// Part of the SQL Server stand-in: the connection (in place of SqlConnection), which takes SQL Server's
// connection string and opens PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace SqlServer
{
    public sealed class SqlServerConnection : DbConnection
    {
        string connectionString = "";
        internal NpgsqlConnection Inner;
        internal SqlServerTransaction Transaction;
        internal Catalog TempTables = new Catalog();
        internal string Key { get { return ToNpgsql(connectionString); } }

        public SqlServerConnection() { }
        public SqlServerConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString { get { return connectionString; } set { connectionString = value ?? ""; } }
        public override string Database { get { return new NpgsqlConnectionStringBuilder(Key).Database; } }
        public override string DataSource { get { return new NpgsqlConnectionStringBuilder(Key).Host; } }
        /// <summary>
        /// A fixed version string, where SqlConnection reports the server's own version and throws
        /// while closed.
        /// </summary>
        public override string ServerVersion { get { return "10.00.1600"; } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        internal Catalog Catalog { get { return Catalog.Get(Inner, Key); } }
        internal void Refresh() { Catalog.Invalidate(Key); }

        // SQL Server's keywords (Data Source=host,port; Initial Catalog; User ID; Password) to Npgsql's.
        internal static string ToNpgsql(string cs)
        {
            var b = new NpgsqlConnectionStringBuilder();
            foreach (var part in cs.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string k = part.Substring(0, eq).Trim().ToLowerInvariant().Replace(" ", ""), v = part.Substring(eq + 1).Trim();
                // Any keyword not listed below is dropped silently, where SqlConnection rejects an
                // unsupported keyword with ArgumentException.
                switch (k)
                {
                    case "datasource": case "server": case "address": case "addr": case "networkaddress": case "host":
                        if (v.StartsWith("tcp:", StringComparison.OrdinalIgnoreCase)) v = v.Substring(4);
                        int comma = v.IndexOf(',');
                        if (comma >= 0) { b.Port = int.Parse(v.Substring(comma + 1).Trim()); v = v.Substring(0, comma); }
                        int slash = v.IndexOf('\\');
                        if (slash >= 0) v = v.Substring(0, slash);
                        if (v == "." || v.Equals("(local)", StringComparison.OrdinalIgnoreCase)) v = "127.0.0.1";
                        b.Host = v; break;
                    case "port": b.Port = int.Parse(v); break;
                    case "initialcatalog": case "database": b.Database = v; break;
                    case "userid": case "uid": case "user": case "username": b.Username = v; break;
                    case "password": case "pwd": b.Password = v; break;
                    case "connecttimeout": case "connectiontimeout": case "timeout": b.Timeout = int.Parse(v); break;
                    case "pooling": b.Pooling = bool.Parse(v); break;
                    case "maxpoolsize": b.MaxPoolSize = int.Parse(v); break;
                    case "minpoolsize": b.MinPoolSize = int.Parse(v); break;
                }
            }
            return b.ConnectionString;
        }

        public override void Open()
        {
            // Opening a connection that is already open returns quietly, where SqlConnection.Open
            // throws InvalidOperationException.
            if (State == ConnectionState.Open) return;
            try
            {
                Inner = new NpgsqlConnection(Key);
                Inner.Open();
                Catalog.Prepare(Inner, Key);
                TempTables = new Catalog();
            }
            catch (Exception e) { Inner = null; throw SqlServerException.From(e, null); }
        }

        public override void Close()
        {
            if (Transaction != null) Transaction.Rollback();
            if (Inner != null) { Inner.Dispose(); Inner = null; }
        }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
        /// <summary>
        /// SqlConnection switches to the named database here; this stub always throws
        /// NotSupportedException.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Transaction != null) throw new SqlServerException("A transaction is already active on this connection.");
            var inner = isolationLevel == IsolationLevel.Unspecified ? Inner.BeginTransaction() : Inner.BeginTransaction(isolationLevel);
            Transaction = new SqlServerTransaction(this, inner);
            return Transaction;
        }

        protected override DbCommand CreateDbCommand() { return new SqlServerCommand { Connection = this }; }
    }
}
