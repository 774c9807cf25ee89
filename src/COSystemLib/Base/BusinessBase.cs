/*
 * Provides the table-based data access that the business classes inherit. The constructor fixes a
 * table, a key field and a business id field. The find methods run a query through Fill, which
 * replaces the held DataSet with one result table, and fieldByName then reads that table's first
 * row. Static helpers run ad-hoc SQL and throw on error, turn comma-separated id text into numeric
 * lists, and build insert or update fragments from a Hashtable, checking field names that are
 * concatenated into SQL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace COSystemLib.Base
{
    /// <summary>
    /// 业务类基类：按表读取记录，读取后用 fieldByName 取第一行的字段
    /// </summary>
    public class BusinessBase
    {
        /// <summary>
        /// Allows a letter or underscore followed by letters, digits or underscores: "WakeType"
        /// passes, while "A.ID" or "x y" fails.
        /// </summary>
        private static readonly Regex fieldName = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");

        protected string TableName;
        protected string KeyField;
        protected string BusinessIdField;
        /// <summary>
        /// Starts with one empty table named after TableName, so Datatable and RowsCount work
        /// before any query. Fill swaps in a new DataSet, so a Data or Datatable reference taken
        /// earlier keeps the old rows.
        /// </summary>
        private DataSet data = new DataSet();

        protected BusinessBase(string tableName, string keyField, string businessIdField)
        {
            TableName = tableName;
            KeyField = keyField;
            BusinessIdField = businessIdField;
            data.Tables.Add(new DataTable(tableName));
        }

        public DataSet Data
        {
            get { return data; }
        }

        public DataTable Datatable
        {
            get { return data.Tables[0]; }
        }

        public int RowsCount
        {
            get { return Datatable.Rows.Count; }
        }

        public virtual ReturnCode findAll()
        {
            return Fill("Select * From " + TableName, null);
        }

        public virtual ReturnCode findById(string id)
        {
            ParameterList p = new ParameterList();
            // An empty id becomes NULL, so no row matches and the held table is left empty.
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return Fill("Select * From " + TableName + " Where " + KeyField + "=@ID", p);
        }

        public virtual ReturnCode findByfldName(string field, string value)
        {
            CheckField(field);
            ParameterList p = new ParameterList();
            p.addParameter("@Value", SqlDbType.VarChar, 0, value ?? string.Empty);
            // Both sides are compared as text, so numbers and dates match only in their
            // varchar(200) form.
            return Fill("Select * From " + TableName + " Where Convert(varchar(200)," + field + ")=@Value", p);
        }

        /// <summary>
        /// 第一行的字段值；没有记录或字段时为空串
        /// </summary>
        public object fieldByName(string name)
        {
            DataTable dt = Datatable;
            // Returns an empty string rather than DBNull when the row or column is missing; a
            // column that exists but holds NULL still returns DBNull.
            if (dt.Rows.Count == 0 || !dt.Columns.Contains(name))
                return string.Empty;
            return dt.Rows[0][name];
        }

        /// <summary>
        /// 业务编号的最大值(无记录为 0)
        /// </summary>
        public long getMaxBusinessId()
        {
            DataTable dt = GetTable("Select IsNull(Max(" + BusinessIdField + "),0) As MaxID From " + TableName, null);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// 查询结果作为当前数据
        /// </summary>
        protected ReturnCode Fill(string sql, ParameterList p)
        {
            DataTable dt = new DataTable(TableName);
            // Errors are not thrown here: the DataSet is replaced even when rc reports a failure,
            // so the caller must check rc.
            ReturnCode rc = DataSource.Query(sql, p, dt);
            data = new DataSet();
            data.Tables.Add(dt);
            return rc;
        }

        /// <summary>
        /// 查询，出错时抛出异常
        /// </summary>
        public static DataTable GetTable(string sql, ParameterList p)
        {
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(sql, p, dt);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
            return dt;
        }

        /// <summary>
        /// 执行，出错时抛出异常
        /// </summary>
        public static ReturnCode Exec(string sql, ParameterList p)
        {
            ReturnCode rc = DataSource.Execute(sql, p);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
            return rc;
        }

        /// <summary>
        /// 逗号分隔的编号列表(忽略非数字项)
        /// </summary>
        protected static List<long> IdList(string ids)
        {
            List<long> list = new List<long>();
            foreach (string s in (ids ?? string.Empty).Split(','))
            {
                long id;
                // Spaces and single quotes around each item are dropped and duplicates are
                // skipped, keeping first-seen order: "3, '5',x,3" gives [3,5].
                if (long.TryParse(s.Trim().Trim('\''), out id) && !list.Contains(id))
                    list.Add(id);
            }
            return list;
        }

        /// <summary>
        /// 逗号分隔的编号列表整理为 SQL 的 IN 列表 "1,2,3"(忽略非数字项，没有时为空串)
        /// </summary>
        protected static string IdString(string ids)
        {
            // The result holds only digits, minus signs and commas, such as "3,5". It is empty
            // when no item parses.
            return string.Join(",", IdList(ids).ConvertAll(i => i.ToString()).ToArray());
        }

        /// <summary>
        /// 参数 @UserID 为当前用户
        /// </summary>
        protected static ParameterList UserParam()
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
            return p;
        }

        /// <summary>
        /// 删除用户在表 table 中的原有编号，再逐个插入 ids(逗号分隔)中的编号到列 column
        /// </summary>
        protected static ReturnCode ReplaceUserIds(string table, string column, long userId, string ids)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The delete and all inserts run as one batch with parameters @ID0, @ID1 and so on. An
            // empty ids list only deletes, which clears every row of that user. Execute does not
            // throw, so the returned ReturnCode must be checked.
            StringBuilder sql = new StringBuilder("Delete From " + table + " Where UserID=@UserID\n");
            int i = 0;
            foreach (long id in IdList(ids))
            {
                p.addParameter("@ID" + i, SqlDbType.BigInt, 0, id);
                sql.Append("Insert Into " + table + "(UserID," + column + ") Values (@UserID,@ID" + i + ")\n");
                i++;
            }
            return DataSource.Execute(sql.ToString(), p);
        }

        /// <summary>
        /// 由 ht(键为字段名，空串为 NULL)组成增加用的 "(字段,..) Values(@V_字段,..)" 或修改用的 "字段=@V_字段,.."，参数加入 p
        /// </summary>
        protected static string FieldSql(Hashtable ht, ParameterList p, bool insert)
        {
            List<string> fields = new List<string>(), values = new List<string>();
            foreach (DictionaryEntry e in ht)
            {
                string field = e.Key.ToString();
                CheckField(field);
                object value = e.Value is string && ((string)e.Value).Length == 0 ? null : e.Value;
                // Empty strings are stored as NULL. DateTime maps to DateTime, int, long and short
                // map to BigInt, and everything else, NULL included, maps to NVarChar.
                p.addParameter("@V_" + field, value is DateTime ? SqlDbType.DateTime : value is int || value is long || value is short ? SqlDbType.BigInt : SqlDbType.NVarChar, 0, value);
                fields.Add(field);
                // Fields and values are filled in the same pass, so they stay aligned whatever
                // order the Hashtable enumerates. {Name:"A", Age:5} gives "(Name,Age)
                // Values(@V_Name,@V_Age)" or "Name=@V_Name,Age=@V_Age".
                values.Add(insert ? "@V_" + field : field + "=@V_" + field);
            }
            return insert ? "(" + string.Join(",", fields.ToArray()) + ") Values(" + string.Join(",", values.ToArray()) + ")" : string.Join(",", values.ToArray());
        }

        protected static void CheckField(string field)
        {
            if (field == null || !fieldName.IsMatch(field))
                throw new ArgumentException("字段名无效：" + field);
        }
    }
}
