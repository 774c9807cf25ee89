// Part of the SQL Server stand-in: the result sets of a batch and the data reader over them
// (in place of SqlDataReader).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace SqlServer
{
    internal sealed class ResultSet
    {
        public string[] Names;
        public Type[] Types;
        public string[] TypeNames;
        public readonly List<object[]> Rows = new List<object[]>();
    }

    public sealed class ResultReader : DbDataReader
    {
        readonly List<ResultSet> results;
        readonly int affected;
        readonly SqlServerConnection closeWith;
        int set, row = -1;
        bool closed;

        internal ResultReader(List<ResultSet> results, int affected, SqlServerConnection closeWith)
        {
            this.results = results; this.affected = affected; this.closeWith = closeWith;
        }

        ResultSet Cur { get { return set < results.Count ? results[set] : null; } }
        object[] Row
        {
            get
            {
                if (Cur == null || row < 0 || row >= Cur.Rows.Count) throw new InvalidOperationException("Invalid attempt to read when no data is present.");
                return Cur.Rows[row];
            }
        }

        public override bool NextResult() { row = -1; if (set < results.Count) set++; return set < results.Count; }
        /// <summary>
        /// Read and the getters never check the closed flag, so the reader keeps working after
        /// Close, where SqlDataReader throws InvalidOperationException.
        /// </summary>
        public override bool Read() { if (Cur == null) return false; row++; return row < Cur.Rows.Count; }
        public override int Depth { get { return 0; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return affected; } }
        public override bool HasRows { get { return Cur != null && Cur.Rows.Count > 0; } }
        public override int FieldCount { get { return Cur == null ? 0 : Cur.Names.Length; } }
        public override void Close() { closed = true; if (closeWith != null) closeWith.Close(); }
        public override string GetName(int i) { return Cur.Names[i]; }
        public override string GetDataTypeName(int i) { return Cur.TypeNames[i]; }
        public override Type GetFieldType(int i) { return Cur.Types[i]; }
        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < Cur.Names.Length; i++) if (Cur.Names[i] == name) return i;
            for (int i = 0; i < Cur.Names.Length; i++) if (string.Equals(Cur.Names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }
        public override object GetValue(int i) { return Row[i]; }
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            Array.Copy(Row, values, n);
            return n;
        }
        public override bool IsDBNull(int i) { return Row[i] == DBNull.Value; }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        /// <summary>
        /// The typed getters convert through Convert, so GetInt32 on a long or string value
        /// succeeds, where SqlDataReader throws InvalidCastException unless the column already has
        /// that type.
        /// </summary>
        public override bool GetBoolean(int i) { return Convert.ToBoolean(Row[i]); }
        public override byte GetByte(int i) { return Convert.ToByte(Row[i]); }
        public override char GetChar(int i) { return Convert.ToChar(Row[i]); }
        public override DateTime GetDateTime(int i) { return Convert.ToDateTime(Row[i]); }
        public override decimal GetDecimal(int i) { return Convert.ToDecimal(Row[i]); }
        public override double GetDouble(int i) { return Convert.ToDouble(Row[i]); }
        public override float GetFloat(int i) { return Convert.ToSingle(Row[i]); }
        public override Guid GetGuid(int i) { var v = Row[i]; return v is Guid ? (Guid)v : new Guid(v.ToString()); }
        public override short GetInt16(int i) { return Convert.ToInt16(Row[i]); }
        public override int GetInt32(int i) { return Convert.ToInt32(Row[i]); }
        public override long GetInt64(int i) { return Convert.ToInt64(Row[i]); }
        public override string GetString(int i) { return Convert.ToString(Row[i]); }
        public override long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length)
        {
            var b = (byte[])Row[i];
            if (buffer == null) return b.Length;
            int n = (int)Math.Max(0, Math.Min(length, b.Length - offset));
            Array.Copy(b, offset, buffer, bufferOffset, n);
            return n;
        }
        public override long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length)
        {
            var s = GetString(i);
            if (buffer == null) return s.Length;
            int n = (int)Math.Max(0, Math.Min(length, s.Length - offset));
            s.CopyTo((int)offset, buffer, bufferOffset, n);
            return n;
        }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override DataTable GetSchemaTable()
        {
            if (Cur == null) return null;
            var t = new DataTable("SchemaTable");
            t.Columns.Add("ColumnName", typeof(string));
            t.Columns.Add("ColumnOrdinal", typeof(int));
            t.Columns.Add("ColumnSize", typeof(int));
            t.Columns.Add("DataType", typeof(Type));
            t.Columns.Add("AllowDBNull", typeof(bool));
            t.Columns.Add("IsKey", typeof(bool));
            t.Columns.Add("IsUnique", typeof(bool));
            t.Columns.Add("IsAutoIncrement", typeof(bool));
            t.Columns.Add("IsReadOnly", typeof(bool));
            t.Columns.Add("BaseColumnName", typeof(string));
            for (int i = 0; i < Cur.Names.Length; i++)
                t.Rows.Add(Cur.Names[i], i, -1, Cur.Types[i], true, false, false, false, false, Cur.Names[i]);
            return t;
        }
    }
}
