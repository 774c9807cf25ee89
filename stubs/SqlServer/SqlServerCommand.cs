// Part of the SQL Server stand-in: the command and its parameters (in place of SqlCommand and
// SqlParameter). Each execution runs the whole T-SQL batch and keeps its result sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace SqlServer
{
    public sealed class SqlServerCommand : DbCommand
    {
        readonly SqlServerParameterCollection parameters = new SqlServerParameterCollection();
        SqlServerConnection connection;

        public SqlServerCommand() { CommandTimeout = 30; CommandType = CommandType.Text; UpdatedRowSource = UpdateRowSource.None; }
        public SqlServerCommand(string text, SqlServerConnection conn) : this() { CommandText = text; connection = conn; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlServerConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        /// <summary>
        /// Run never reads this Transaction, so a command on a connection with a pending
        /// transaction runs without one set, where SqlCommand throws InvalidOperationException.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Cancel and Prepare do nothing here, unlike SqlCommand, which asks the server to stop a
        /// running command or prepares the statement.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqlServerParameter(); }

        Batch Run()
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            var batch = new Batch(connection, CommandTimeout);
            foreach (SqlServerParameter p in parameters)
                if (p.Direction != ParameterDirection.ReturnValue) batch.Declare(p.ParameterName, p.Value, p.DbType, p.Size);
            if (CommandType == CommandType.StoredProcedure) batch.CallProcedure(CommandText, parameters);
            else batch.Run(CommandText ?? "");
            foreach (SqlServerParameter p in parameters)
            {
                if (p.Direction == ParameterDirection.ReturnValue) p.Value = batch.ReturnValue ?? 0;
                else if (p.Direction != ParameterDirection.Input) p.Value = batch.Get(p.ParameterName) ?? DBNull.Value;
            }
            return batch;
        }

        public override int ExecuteNonQuery() { return Run().RowsAffected; }

        public override object ExecuteScalar()
        {
            foreach (var r in Run().Results)
                if (r.Rows.Count > 0 && r.Names.Length > 0) return r.Rows[0][0];
                else return null;
            return null;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var b = Run();
            return new ResultReader(b.Results, b.RowsAffected, (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
        }
    }

    public sealed class SqlServerParameter : DbParameter
    {
        string name = "";
        object value;
        DbType dbType = DbType.String;
        public bool TypeSet;
        public SqlServerParameter() { Direction = ParameterDirection.Input; }
        public SqlServerParameter(string name, object value) : this() { ParameterName = name; Value = value; }
        /// <summary>
        /// Setting Value never changes DbType, which stays String until it is set, unlike
        /// SqlParameter, which infers the type from the value. TypeSet records whether the caller
        /// set it.
        /// </summary>
        public override DbType DbType { get { return dbType; } set { dbType = value; TypeSet = true; } }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get { return name; } set { name = value ?? ""; } }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get { return value; } set { this.value = value; } }
        public override void ResetDbType() { dbType = DbType.String; TypeSet = false; }
    }

    public sealed class SqlServerParameterCollection : DbParameterCollection
    {
        readonly List<SqlServerParameter> list = new List<SqlServerParameter>();
        static string Bare(string n) { return n.TrimStart('@'); }
        public override int Count { get { return list.Count; } }
        public override object SyncRoot { get { return list; } }
        public override int Add(object value) { list.Add((SqlServerParameter)value); return list.Count - 1; }
        public SqlServerParameter AddWithValue(string name, object value) { var p = new SqlServerParameter(name, value); list.Add(p); return p; }
        public override void AddRange(Array values) { foreach (var v in values) Add(v); }
        public override void Clear() { list.Clear(); }
        public override bool Contains(object value) { return list.Contains((SqlServerParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        protected override DbParameter GetParameter(int index) { return list[index]; }
        protected override DbParameter GetParameter(string parameterName) { int i = IndexOf(parameterName); return i < 0 ? null : list[i]; }
        public override int IndexOf(object value) { return list.IndexOf((SqlServerParameter)value); }
        public override int IndexOf(string parameterName)
        {
            return list.FindIndex(p => string.Equals(Bare(p.ParameterName), Bare(parameterName), StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { list.Insert(index, (SqlServerParameter)value); }
        public override void Remove(object value) { list.Remove((SqlServerParameter)value); }
        public override void RemoveAt(int index) { list.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { list.RemoveAt(IndexOf(parameterName)); }
        protected override void SetParameter(int index, DbParameter value) { list[index] = (SqlServerParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { list[IndexOf(parameterName)] = (SqlServerParameter)value; }
    }
}
