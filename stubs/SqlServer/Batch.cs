// Part of the SQL Server stand-in: runs a T-SQL batch. Control flow (DECLARE, SET, IF, WHILE, BEGIN/END,
// RETURN, EXEC, transactions, TRY/CATCH) is interpreted here with the variables kept in C#; each data
// statement is translated and sent to PostgreSQL, and every result set is kept in order.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;

namespace SqlServer
{
    internal sealed class Var
    {
        public string Name, PgType;
        public object Value = DBNull.Value;
        public Kind Kind;
    }

    internal sealed class Batch
    {
        sealed class Flow : Exception { public readonly int What; public Flow(int what) { What = what; } }
        const int Break = 0, Continue = 1, Return = 2;

        public readonly SqlServerConnection Conn;
        readonly int timeout;
        /// <summary>
        /// One dictionary serves every batch and every EXEC of a string, so a variable stays
        /// visible after GO and inside dynamic SQL, where SQL Server limits it to its own batch.
        /// </summary>
        readonly Dictionary<string, Var> vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> Spellings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<ResultSet> Results = new List<ResultSet>();
        public int RowsAffected = -1, RowCount;
        public object ReturnValue, Identity = DBNull.Value;
        public string LastError;
        public SelectStatement CurrentSelect;

        public Batch(SqlServerConnection conn, int timeout) { Conn = conn; this.timeout = timeout; }

        // ---- variables ----
        static string At(string name) { return "@" + name.TrimStart('@'); }

        public void Declare(string name, object value, DbType type, int size)
        {
            var v = new Var { Name = At(name), Value = value ?? DBNull.Value };
            if (value is string || value is char || value is Guid) v.Kind = Kind.String;
            else if (value is DateTime) v.Kind = Kind.Date;
            else if (value == null || value == DBNull.Value)
            {
                v.PgType = PgTypeOf(type);
                v.Kind = Catalog.KindOf(v.PgType);
            }
            else if (value is bool || value.GetType().IsPrimitive || value is decimal) v.Kind = Kind.Number;
            vars[v.Name] = v;
        }

        static string PgTypeOf(DbType t)
        {
            switch (t)
            {
                case DbType.Int32: case DbType.UInt16: return "integer";
                case DbType.Int64: case DbType.UInt32: return "bigint";
                case DbType.Int16: case DbType.Byte: case DbType.SByte: case DbType.Boolean: return "smallint";
                case DbType.Decimal: case DbType.Currency: case DbType.VarNumeric: case DbType.UInt64: return "numeric";
                case DbType.Double: return "double precision";
                case DbType.Single: return "real";
                case DbType.DateTime: case DbType.DateTime2: case DbType.DateTimeOffset: case DbType.Date: return "timestamp";
                case DbType.Time: return "time";
                case DbType.Binary: return "bytea";
                default: return "varchar";
            }
        }

        public Var Find(string name)
        {
            Var v;
            if (!vars.TryGetValue(At(name), out v)) throw new SqlServerException("Must declare the scalar variable \"" + name + "\".");
            return v;
        }

        public object Get(string name) { Var v; return vars.TryGetValue(At(name), out v) ? v.Value : null; }

        void Assign(Var v, object value, AssignmentKind kind = AssignmentKind.Equals)
        {
            value = ConvertValue(value, v);
            if (kind != AssignmentKind.Equals && v.Value != DBNull.Value && value != DBNull.Value)
            {
                if (v.Kind == Kind.String && kind == AssignmentKind.AddEquals) value = v.Value.ToString() + value;
                else
                {
                    // Compound operators work in decimal and then convert, so an integer @i of 7
                    // with @i /= 2 gives 3.5, which Convert rounds to even as 4, where SQL Server
                    // truncates to 3; dividing by zero throws DivideByZeroException, which no
                    // CATCH block here takes, unlike SQL Server's catchable error.
                    decimal a = Convert.ToDecimal(v.Value), c = Convert.ToDecimal(value);
                    value = ConvertValue(kind == AssignmentKind.AddEquals ? a + c : kind == AssignmentKind.SubtractEquals ? a - c
                        : kind == AssignmentKind.MultiplyEquals ? a * c : a / c, v);
                }
            }
            else if (kind != AssignmentKind.Equals) value = DBNull.Value;
            v.Value = value;
        }

        static object ConvertValue(object value, Var v)
        {
            if (value == null || value == DBNull.Value) return DBNull.Value;
            if (v.PgType == null) return value;
            switch (v.PgType.Split('(')[0])
            {
                case "integer": return Convert.ToInt32(value);
                case "bigint": return Convert.ToInt64(value);
                case "smallint": return Convert.ToInt16(value is bool ? ((bool)value ? 1 : 0) : value);
                case "numeric": return Convert.ToDecimal(value);
                case "double precision": return Convert.ToDouble(value);
                case "real": return Convert.ToSingle(value);
                case "timestamp": case "date": return Convert.ToDateTime(value);
                default:
                    if (v.Kind != Kind.String) return value;
                    // Dates become yyyy-MM-dd HH:mm:ss text here, where SQL Server's default
                    // datetime-to-string conversion (style 0) gives the month-name form.
                    return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value);
            }
        }

        // ---- PostgreSQL ----
        NpgsqlCommand Cmd(string sql, List<NpgsqlParameter> ps)
        {
            var c = new NpgsqlCommand(sql, Conn.Inner, Conn.Transaction == null ? null : Conn.Transaction.Inner) { CommandTimeout = timeout };
            if (ps != null) foreach (var p in ps) c.Parameters.Add(p);
            return c;
        }

        static Exception Wrap(Exception e, string sql)
        {
            var x = SqlServerException.From(e, sql);
            x.Data["Sql"] = sql;
            return x;
        }

        ResultSet Query(string sql, List<NpgsqlParameter> ps)
        {
            try
            {
                using (var c = Cmd(sql, ps))
                using (var r = c.ExecuteReader())
                {
                    var rs = new ResultSet { Names = new string[r.FieldCount], Types = new Type[r.FieldCount], TypeNames = new string[r.FieldCount] };
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        rs.Names[i] = r.GetName(i) == "?column?" ? "" : r.GetName(i);
                        rs.Types[i] = r.GetFieldType(i);
                        rs.TypeNames[i] = r.GetDataTypeName(i);
                    }
                    while (r.Read())
                    {
                        var row = new object[r.FieldCount];
                        r.GetValues(row);
                        rs.Rows.Add(row);
                    }
                    return rs;
                }
            }
            catch (Exception e) when (e is NpgsqlException || e is InvalidCastException) { throw Wrap(e, sql); }
        }

        int NonQuery(string sql, List<NpgsqlParameter> ps)
        {
            try { using (var c = Cmd(sql, ps)) return c.ExecuteNonQuery(); }
            catch (NpgsqlException e) { throw Wrap(e, sql); }
        }

        object Scalar(string sql, List<NpgsqlParameter> ps)
        {
            var rs = Query(sql, ps);
            return rs.Rows.Count > 0 && rs.Names.Length > 0 ? rs.Rows[0][0] : DBNull.Value;
        }

        void Affected(int n) { RowCount = n; RowsAffected = (RowsAffected < 0 ? 0 : RowsAffected) + n; }

        // ---- batches ----
        public void Run(string sql)
        {
            IList<ParseError> errors;
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out errors);
            if (errors.Count > 0)
                throw new SqlServerException(string.Join("\n", errors.Select(e => "Incorrect syntax (line " + e.Line + ", column " + e.Column + "): " + e.Message)));
            // RETURN ends the whole script, including batches after a GO, where SQL Server leaves
            // only the current batch.
            try
            {
                foreach (var b in script.Batches)
                    foreach (var s in b.Statements) Exec(s);
            }
            catch (Flow f) when (f.What == Return) { }
        }

        void Exec(TSqlStatement s)
        {
            if (s is DeclareVariableStatement)
            {
                foreach (var d in ((DeclareVariableStatement)s).Declarations)
                {
                    string pg = Translator.PgType(d.DataType);
                    var v = new Var { Name = d.VariableName.Value, PgType = pg, Kind = Catalog.KindOf(pg) };
                    vars[v.Name] = v;
                    if (d.Value != null) v.Value = Eval(d.Value, v);
                }
            }
            else if (s is SetVariableStatement)
            {
                var st = (SetVariableStatement)s;
                if (st.Expression == null) throw new SqlServerException("SET of this kind is not supported: " + st.Variable.Name);
                var v = Find(st.Variable.Name);
                Assign(v, Eval(st.Expression, v), st.AssignmentKind);
            }
            else if (s is SelectStatement || s is InsertStatement || s is UpdateStatement || s is DeleteStatement)
            {
                try { if (s is SelectStatement) Select((SelectStatement)s); else Dml(s); }
                catch (SqlServerException e) when (Stale(e))
                {
                    // The schema changed since the catalog was read: read it again and retry once.
                    Conn.Refresh();
                    Spellings.Clear();
                    if (s is SelectStatement) Select((SelectStatement)s); else Dml(s);
                }
            }
            else if (s is IfStatement)
            {
                var i = (IfStatement)s;
                if (Test(i.Predicate)) Exec(i.ThenStatement);
                else if (i.ElseStatement != null) Exec(i.ElseStatement);
            }
            else if (s is WhileStatement)
            {
                var w = (WhileStatement)s;
                while (Test(w.Predicate))
                {
                    try { Exec(w.Statement); }
                    catch (Flow f) when (f.What != Return) { if (f.What == Break) break; }
                }
            }
            else if (s is BeginEndBlockStatement)
                foreach (var x in ((BeginEndBlockStatement)s).StatementList.Statements) Exec(x);
            else if (s is ReturnStatement)
            {
                var r = (ReturnStatement)s;
                if (r.Expression != null) ReturnValue = Eval(r.Expression, new Var { PgType = "integer", Kind = Kind.Number });
                throw new Flow(Return);
            }
            else if (s is BreakStatement) throw new Flow(Break);
            else if (s is ContinueStatement) throw new Flow(Continue);
            else if (s is ExecuteStatement) Execute((ExecuteStatement)s);
            else if (s is BeginTransactionStatement)
            {
                // A BEGIN TRANSACTION inside an open one does nothing, so the first COMMIT commits
                // everything, unlike SQL Server's nesting count; COMMIT or ROLLBACK with no
                // transaction open is skipped here, where SQL Server raises an error.
                if (Conn.Transaction == null) Conn.Transaction = new SqlServerTransaction(Conn, Conn.Inner.BeginTransaction());
            }
            else if (s is CommitTransactionStatement) { if (Conn.Transaction != null) Conn.Transaction.Commit(); }
            else if (s is RollbackTransactionStatement) { if (Conn.Transaction != null) Conn.Transaction.Rollback(); }
            else if (s is TryCatchStatement)
            {
                var t = (TryCatchStatement)s;
                try { foreach (var x in t.TryStatements.Statements) Exec(x); }
                catch (SqlServerException e)
                {
                    LastError = e.Message;
                    foreach (var x in t.CatchStatements.Statements) Exec(x);
                }
            }
            else if (s is RaiseErrorStatement)
                throw new SqlServerException(Convert.ToString(Eval(((RaiseErrorStatement)s).FirstParameter, new Var { PgType = "text", Kind = Kind.String })));
            else if (s is ThrowStatement)
            {
                var t = (ThrowStatement)s;
                throw new SqlServerException(t.Message == null ? LastError : Convert.ToString(Eval(t.Message, new Var { PgType = "text", Kind = Kind.String })));
            }
            else if (s is PrintStatement || s is PredicateSetStatement || s is SetRowCountStatement || s is GeneralSetCommand
                || s is SetTransactionIsolationLevelStatement || s is SetIdentityInsertStatement || s is SetCommandStatement) { }
            else if (s is CreateTableStatement || s is DropTableStatement || s is TruncateTableStatement || s is AlterTableStatement
                || s is CreateIndexStatement || s is DropIndexStatement) Ddl(s);
            else throw new SqlServerException("Statement not supported by the SQL Server stand-in: " + s.GetType().Name);
        }

        bool Stale(SqlServerException e)
        {
            var pg = e.InnerException as PostgresException;
            return pg != null && Conn.Transaction == null && (pg.SqlState == "42P01" || pg.SqlState == "42703" || pg.SqlState == "42883");
        }

        object Eval(ScalarExpression e, Var target)
        {
            if (e is NullLiteral) return DBNull.Value;
            var tr = new Translator(this, e);
            string x = tr.Emit(e);
            return ConvertValue(Scalar("SELECT " + (target.PgType != null ? "CAST((" + x + ") AS " + target.PgType + ")" : x), tr.Params), target);
        }

        bool Test(BooleanExpression p)
        {
            var tr = new Translator(this, p);
            return Convert.ToInt32(Scalar("SELECT CASE WHEN " + tr.Emit(p) + " THEN 1 ELSE 0 END", tr.Params)) == 1;
        }

        void Select(SelectStatement s)
        {
            CurrentSelect = s;
            var tr = new Translator(this, s);
            var q = s.QueryExpression as QuerySpecification;
            var setVars = q == null ? new List<SelectSetVariable>() : q.SelectElements.OfType<SelectSetVariable>().ToList();
            // select @s = @s + x from ... accumulates over the rows: select '' + x and add up here.
            var accumulate = new bool[setVars.Count];
            for (int i = 0; i < setVars.Count; i++)
            {
                ScalarExpression e = setVars[i].Expression;
                while (e is BinaryExpression && ((BinaryExpression)e).BinaryExpressionType == BinaryExpressionType.Add) e = ((BinaryExpression)e).FirstExpression;
                var vr = e as VariableReference;
                if (vr == null || e == setVars[i].Expression || setVars[i].AssignmentKind != AssignmentKind.Equals
                    || !string.Equals(vr.Name, setVars[i].Variable.Name, StringComparison.OrdinalIgnoreCase)) continue;
                accumulate[i] = true;
                tr.Replace(vr, Find(vr.Name).Kind == Kind.String ? "''" : "0");
            }
            string sql = tr.Emit(s);
            CurrentSelect = null;
            if (setVars.Count > 0)
            {
                var rs = Query(sql, tr.Params);
                RowCount = rs.Rows.Count;
                if (rs.Rows.Count == 0) return;
                var row = rs.Rows[rs.Rows.Count - 1];
                for (int i = 0; i < setVars.Count; i++)
                    if (accumulate[i]) foreach (var r in rs.Rows) Assign(Find(setVars[i].Variable.Name), r[i], AssignmentKind.AddEquals);
                    else Assign(Find(setVars[i].Variable.Name), row[i], setVars[i].AssignmentKind);
            }
            else if (s.Into != null)
            {
                string name = s.Into.BaseIdentifier.Value;
                bool temp = name.StartsWith("#");
                string table = tr.TableName(s.Into);
                Affected(NonQuery("CREATE " + (temp ? "TEMP " : "") + "TABLE " + table + " AS " + sql, tr.Params));
                Loaded(table, temp);
            }
            else
            {
                var rs = Query(sql, tr.Params);
                RowCount = rs.Rows.Count;
                Results.Add(rs);
            }
        }

        void Loaded(string quoted, bool temp)
        {
            if (temp) Conn.TempTables.LoadTables(Conn.Inner, "n.oid = pg_my_temp_schema()", quoted.Substring(1, quoted.Length - 2).Replace("\"\"", "\""));
            else Conn.Refresh();
        }

        void Dml(TSqlStatement s)
        {
            var tr = new Translator(this, s);
            string sql = tr.Emit(s);
            if (s is InsertStatement && tr.InsertTarget != null && tr.InsertTarget.Identity != null)
            {
                var rs = Query(sql + " RETURNING " + Translator.Quote(tr.InsertTarget.Identity), tr.Params);
                Affected(rs.Rows.Count);
                if (rs.Rows.Count > 0) Identity = rs.Rows[rs.Rows.Count - 1][0];
            }
            else Affected(NonQuery(sql, tr.Params));
        }

        void Ddl(TSqlStatement s)
        {
            var tr = new Translator(this, s);
            string sql = tr.Emit(s);
            var ct = s as CreateTableStatement;
            if (ct != null && ct.SchemaObjectName.BaseIdentifier.Value.StartsWith("#"))
                sql = new Regex(@"^\s*create\s+table", RegexOptions.IgnoreCase).Replace(sql, "CREATE TEMP TABLE");
            if (s is DropTableStatement)
                foreach (var o in ((DropTableStatement)s).Objects) Conn.TempTables.Tables.Remove(o.BaseIdentifier.Value);
            NonQuery(sql, tr.Params);
            if (ct != null) Loaded(tr.TableName(ct.SchemaObjectName), ct.SchemaObjectName.BaseIdentifier.Value.StartsWith("#"));
            else if (!(s is DropTableStatement)) Conn.Refresh();
        }

        // ---- procedures ----
        sealed class Arg { public string Name, Sql; public Var Out; }

        void Execute(ExecuteStatement s)
        {
            var spec = s.ExecuteSpecification;
            var list = spec.ExecutableEntity as ExecutableStringList;
            if (list != null)
            {
                Run(string.Concat(list.Strings.Select(x => Convert.ToString(Eval(x, new Var { PgType = "text", Kind = Kind.String })))));
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            if (pr.ProcedureReference.ProcedureReference == null) throw new SqlServerException("EXEC of a procedure named by a variable is not supported.");
            var tr = new Translator(this, s);
            var args = pr.Parameters.Select(p => new Arg
            {
                Name = p.Variable == null ? null : p.Variable.Name,
                Sql = tr.Emit(p.ParameterValue),
                Out = p.IsOutput && p.ParameterValue is VariableReference ? Find(((VariableReference)p.ParameterValue).Name) : null
            }).ToList();
            Call(pr.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value, args, tr.Params);
            // ReturnValue is not reset per call, so a procedure that returns no value leaves the
            // one from an earlier call here, where SQL Server gives 0.
            if (spec.Variable != null) Assign(Find(spec.Variable.Name), ReturnValue ?? 0);
        }

        public void CallProcedure(string name, SqlServerParameterCollection ps)
        {
            var tr = new Translator(this, null);
            var args = new List<Arg>();
            foreach (SqlServerParameter p in ps)
            {
                if (p.Direction == ParameterDirection.ReturnValue) continue;
                var v = Find(p.ParameterName);
                args.Add(new Arg { Name = p.ParameterName, Sql = tr.Param(v.Value, v.PgType), Out = p.Direction == ParameterDirection.Input ? null : v });
            }
            name = name.Trim();
            int dot = name.LastIndexOf('.');
            Call((dot >= 0 ? name.Substring(dot + 1) : name).Trim('[', ']', '"'), args, tr.Params);
        }

        void Call(string name, List<Arg> args, List<NpgsqlParameter> ps)
        {
            FuncInfo f;
            if (!Conn.Catalog.Functions.TryGetValue(name, out f))
            {
                Conn.Refresh();
                if (!Conn.Catalog.Functions.TryGetValue(name, out f)) throw new SqlServerException("Could not find stored procedure '" + name + "'.");
            }
            var ins = f.Args.Where(a => a.Mode == 'i' || a.Mode == 'b' || a.Mode == 'v').ToList();
            var all = f.Args.Where(a => a.Mode != 't').ToList();
            var call = new List<string>();
            for (int i = 0; i < args.Count; i++)
            {
                var a = args[i];
                var fa = a.Name == null ? (i < all.Count ? all[i] : null)
                    : ins.FirstOrDefault(x => string.Equals(x.Name, a.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                // An argument naming no parameter of the function is dropped silently, where SQL
                // Server raises an error for a parameter the procedure does not have.
                if (fa == null) continue;
                if (a.Name == null) a.Name = fa.Name;
                if (fa.Mode == 'o') continue;
                call.Add(fa.Name == "" ? a.Sql : Translator.Quote(fa.Name) + " => " + a.Sql);
            }
            string text = Translator.Quote(f.Name) + "(" + string.Join(", ", call) + ")";
            if (f.ReturnType == "refcursor")
            {
                bool own = Conn.Transaction == null;
                var tx = own ? Conn.Inner.BeginTransaction() : null;
                try
                {
                    foreach (var row in Query("SELECT * FROM " + text, ps).Rows)
                        Results.Add(Query("FETCH ALL FROM " + Translator.Quote(row[0].ToString()), null));
                    if (own) tx.Commit();
                }
                finally { if (own) tx.Dispose(); }
            }
            else if (f.ReturnsSet) Results.Add(Query("SELECT * FROM " + text, ps));
            else if (f.HasOut)
            {
                var rs = Query("SELECT * FROM " + text, ps);
                if (rs.Rows.Count == 0) return;
                for (int i = 0; i < rs.Names.Length; i++)
                {
                    if (string.Equals(rs.Names[i], "ReturnValue", StringComparison.OrdinalIgnoreCase)) ReturnValue = rs.Rows[0][i];
                    foreach (var a in args)
                        if (a.Out != null && a.Name != null && string.Equals(a.Name.TrimStart('@'), rs.Names[i], StringComparison.OrdinalIgnoreCase))
                            Assign(a.Out, rs.Rows[0][i]);
                }
            }
            else if (f.ReturnType == "void") NonQuery("SELECT " + text, ps);
            else ReturnValue = Scalar("SELECT " + text, ps);
        }
    }
}
