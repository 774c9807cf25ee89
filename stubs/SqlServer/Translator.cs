// Part of the SQL Server stand-in: rewrites one T-SQL statement (parsed by ScriptDom) into PostgreSQL's
// dialect. Tokens pass through unchanged except where a fragment needs rewriting; variables become
// parameters, identifiers are quoted in the spelling PostgreSQL's catalog (or the batch) uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer
{
    internal sealed class Translator
    {
        readonly Batch batch;
        readonly IList<TSqlParserToken> tok;
        readonly Dictionary<int, List<TSqlFragment>> starts = new Dictionary<int, List<TSqlFragment>>();
        // An alias may stand for different tables in different subqueries of one statement.
        readonly Dictionary<string, List<TableInfo>> aliases = new Dictionary<string, List<TableInfo>>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> aliasNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly List<TableInfo> tables = new List<TableInfo>();
        readonly Dictionary<TSqlFragment, string> replace = new Dictionary<TSqlFragment, string>();
        readonly HashSet<int> skipTokens = new HashSet<int>();
        List<KeyValuePair<string, TableInfo>> qualify;
        // Operands of UNION/EXCEPT/INTERSECT: with TOP or ORDER BY they need parentheses in PostgreSQL.
        readonly HashSet<TSqlFragment> setOperands = new HashSet<TSqlFragment>();
        public readonly List<NpgsqlParameter> Params = new List<NpgsqlParameter>();

        sealed class Collector : TSqlFragmentVisitor
        {
            public readonly List<TSqlFragment> All = new List<TSqlFragment>();
            public override void Visit(TSqlFragment node) { All.Add(node); }
        }

        public Translator(Batch batch, TSqlFragment root)
        {
            this.batch = batch;
            if (root == null) return;
            tok = root.ScriptTokenStream;
            var c = new Collector();
            root.Accept(c);
            foreach (var f in c.All)
            {
                if (f.FirstTokenIndex < 0) continue;
                List<TSqlFragment> l;
                if (!starts.TryGetValue(f.FirstTokenIndex, out l)) starts[f.FirstTokenIndex] = l = new List<TSqlFragment>();
                l.Add(f);
                var bq = f as BinaryQueryExpression;
                if (bq != null) { setOperands.Add(bq.FirstQueryExpression); setOperands.Add(bq.SecondQueryExpression); }
                var n = f as NamedTableReference;
                if (n != null)
                {
                    var t = TableFor(n.SchemaObject);
                    if (n.Alias != null) aliasNames.Add(n.Alias.Value);
                    if (t == null) continue;
                    tables.Add(t);
                    foreach (var a in new[] { n.Alias == null ? null : n.Alias.Value, n.SchemaObject.BaseIdentifier.Value })
                    {
                        List<TableInfo> ts;
                        if (a == null) continue;
                        if (!aliases.TryGetValue(a, out ts)) aliases[a] = ts = new List<TableInfo>();
                        ts.Add(t);
                    }
                }
            }
        }

        public void Replace(TSqlFragment f, string text) { replace[f] = text; }

        // ---- names ----
        public static string Quote(string s) { return "\"" + s.Replace("\"", "\"\"") + "\""; }

        string Spell(string name)
        {
            string s;
            if (batch.Conn.Catalog.ColumnNames.TryGetValue(name, out s)) return s;
            if (batch.Conn.Catalog.Tables.ContainsKey(name)) return batch.Conn.Catalog.Tables[name].Name;
            if (!batch.Spellings.TryGetValue(name, out s)) batch.Spellings[name] = s = name;
            return s;
        }

        public TableInfo TableFor(SchemaObjectName so)
        {
            if (so == null || so.BaseIdentifier == null) return null;
            string n = so.BaseIdentifier.Value;
            TableInfo t;
            if (batch.Conn.TempTables.Tables.TryGetValue(n, out t)) return t;
            if (!n.StartsWith("#") && batch.Conn.Catalog.Tables.TryGetValue(n, out t)) return t;
            return null;
        }

        public string TableName(SchemaObjectName so)
        {
            var t = TableFor(so);
            if (t != null) return Quote(t.Name);
            string n = so.BaseIdentifier.Value;
            if (n.StartsWith("@")) throw new SqlServerException("Table variables are not supported: " + n);
            return Quote(Spell(n));
        }

        string Qualifier(Identifier q)
        {
            if (!aliasNames.Contains(q.Value) && batch.Conn.Catalog.Tables.ContainsKey(q.Value)) return Quote(batch.Conn.Catalog.Tables[q.Value].Name);
            TableInfo t;
            if (!aliasNames.Contains(q.Value) && batch.Conn.TempTables.Tables.TryGetValue(q.Value, out t)) return Quote(t.Name);
            return Quote(Spell(q.Value));
        }

        ColumnInfo ColumnFor(ColumnReferenceExpression c)
        {
            if (c.MultiPartIdentifier == null || c.ColumnType != ColumnType.Regular) return null;
            var ids = c.MultiPartIdentifier.Identifiers;
            string name = ids[ids.Count - 1].Value;
            if (ids.Count >= 2)
            {
                List<TableInfo> ts;
                return aliases.TryGetValue(ids[ids.Count - 2].Value, out ts) ? ts.Select(t => t.Column(name)).FirstOrDefault(x => x != null) : null;
            }
            foreach (var t in tables) { var col = t.Column(name); if (col != null) return col; }
            return null;
        }

        // ---- emission ----
        public string Emit(TSqlFragment f)
        {
            if (f == null) return "";
            string r;
            if (replace.TryGetValue(f, out r)) return r;
            return Handle(f) ?? Tokens(f);
        }

        string Tokens(TSqlFragment f) { return Range(f.FirstTokenIndex, f.LastTokenIndex, f); }

        string Range(int a, int z, TSqlFragment self)
        {
            var sb = new StringBuilder();
            for (int i = a; i <= z; i++)
            {
                if (skipTokens.Contains(i)) continue;
                List<TSqlFragment> l;
                TSqlFragment pick = null;
                if (starts.TryGetValue(i, out l))
                {
                    bool pastSelf = self == null || self.FirstTokenIndex != i;
                    foreach (var f in l)
                    {
                        if (!pastSelf) { if (f == self) pastSelf = true; continue; }
                        if (f.LastTokenIndex <= z && IsSpecial(f)) { pick = f; break; }
                    }
                }
                if (pick != null) { sb.Append(Emit(pick)); i = pick.LastTokenIndex; continue; }
                sb.Append(Token(i));
            }
            return sb.ToString();
        }

        bool IsSpecial(TSqlFragment f)
        {
            return replace.ContainsKey(f) || f is Identifier || f is ColumnReferenceExpression || f is NamedTableReference
                || f is QuerySpecification || f is SelectScalarExpression || f is SelectSetVariable || f is SelectStarExpression
                || f is FunctionCall || f is ConvertCall || f is CastCall || f is TryConvertCall || f is TryCastCall
                || f is LeftFunctionCall || f is RightFunctionCall || f is BinaryExpression || f is BooleanComparisonExpression
                || f is LikePredicate || f is UnaryExpression || f is InPredicate || f is DataTypeReference || f is GlobalVariableExpression
                || f is VariableReference || f is IIfCall || f is ParameterlessCall || f is WithCtesAndXmlNamespaces
                || f is UnqualifiedJoin || f is InsertSpecification || f is UpdateSpecification || f is DeleteSpecification
                || f is IdentityOptions || f is SchemaObjectFunctionTableReference || f is TopRowFilter || f is ForClause || f is ExistsPredicate;
        }

        string Token(int i)
        {
            var t = tok[i];
            switch (t.TokenType)
            {
                case TSqlTokenType.SingleLineComment:
                case TSqlTokenType.MultilineComment: return " ";
                case TSqlTokenType.Semicolon: return "";
                case TSqlTokenType.Exists: return "";
                case TSqlTokenType.UnicodeStringLiteral: return t.Text.Substring(1);
                case TSqlTokenType.Integer: case TSqlTokenType.Numeric: case TSqlTokenType.Real: case TSqlTokenType.Money:
                    return i + 1 < tok.Count && !string.IsNullOrEmpty(tok[i + 1].Text) && char.IsLetter(tok[i + 1].Text[0]) ? t.Text + " " : t.Text;
                case TSqlTokenType.Variable: return t.Text.StartsWith("@@") ? Global(t.Text) : Var(t.Text);
                case TSqlTokenType.QuotedIdentifier: return Quote(Spell(t.Text.Substring(1, t.Text.Length - 2)));
                case TSqlTokenType.Identifier:
                    string u = t.Text.ToUpperInvariant();
                    if (u == "CLUSTERED" || u == "NONCLUSTERED") return "";
                    return t.Text;
                case TSqlTokenType.Bang:
                    if (i + 1 < tok.Count && tok[i + 1].TokenType == TSqlTokenType.LessThan) { skipTokens.Add(i + 1); return ">="; }
                    if (i + 1 < tok.Count && tok[i + 1].TokenType == TSqlTokenType.GreaterThan) { skipTokens.Add(i + 1); return "<="; }
                    return t.Text;
                default: return t.Text;
            }
        }

        // ---- parameters ----
        public string Param(object v, string pgType)
        {
            var p = new NpgsqlParameter { ParameterName = "p" + (Params.Count + 1) };
            if (v == null || v == DBNull.Value) { p.Value = DBNull.Value; p.NpgsqlDbType = DbTypeOf(pgType); }
            else if (v is string || v is char) { p.Value = v.ToString(); p.NpgsqlDbType = NpgsqlDbType.Unknown; }
            else if (v is bool) p.Value = (short)((bool)v ? 1 : 0);
            else if (v is DateTime) { p.Value = v; p.NpgsqlDbType = NpgsqlDbType.Timestamp; }
            else if (v is byte || v is sbyte || v is ushort) p.Value = Convert.ToInt16(v);
            else if (v is uint) p.Value = Convert.ToInt64(v);
            else if (v is ulong) p.Value = Convert.ToDecimal(v);
            else p.Value = v;
            Params.Add(p);
            return "@" + p.ParameterName;
        }

        static NpgsqlDbType DbTypeOf(string pgType)
        {
            switch ((pgType ?? "").Split('(')[0].Trim())
            {
                case "integer": return NpgsqlDbType.Integer;
                case "bigint": return NpgsqlDbType.Bigint;
                case "smallint": return NpgsqlDbType.Smallint;
                case "numeric": return NpgsqlDbType.Numeric;
                case "double precision": return NpgsqlDbType.Double;
                case "real": return NpgsqlDbType.Real;
                case "timestamp": case "timestamp without time zone": return NpgsqlDbType.Timestamp;
                case "date": return NpgsqlDbType.Date;
                case "time": return NpgsqlDbType.Time;
                case "uuid": return NpgsqlDbType.Uuid;
                case "bytea": return NpgsqlDbType.Bytea;
                default: return NpgsqlDbType.Unknown;
            }
        }

        string Var(string name)
        {
            var v = batch.Find(name);
            return Param(v.Value, v.PgType);
        }

        string Global(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "@@IDENTITY": return Param(batch.Identity, "numeric");
                case "@@ROWCOUNT": return Param(batch.RowCount, "integer");
                case "@@ERROR": return "0";
                // @@TRANCOUNT here is only 0 or 1, depending on whether a transaction is open. SQL
                // Server counts nested BEGIN TRANSACTION calls, so it can report 2 or more.
                case "@@TRANCOUNT": return batch.Conn.Transaction != null ? "1" : "0";
                case "@@SPID": return "pg_backend_pid()";
                // @@DATEFIRST is fixed at 7 here. SQL Server reports whatever SET DATEFIRST or the
                // session language has chosen.
                case "@@DATEFIRST": return "7";
                case "@@FETCH_STATUS": return "-1";
                // Every global variable not named above gives the same version text, and so does
                // @@VERSION. SQL Server gives each one its own value, such as the server name for
                // @@SERVERNAME.
                default: return Param("Microsoft SQL Server stand-in on " + batch.Conn.Inner.PostgreSqlVersion, null);
            }
        }

        // ---- types ----
        public static string PgType(DataTypeReference dt)
        {
            var s = dt as SqlDataTypeReference;
            if (s == null)
            {
                string n = dt.Name.BaseIdentifier.Value.ToLowerInvariant();
                return n == "sysname" ? "varchar(128)" : n == "xml" ? "text" : n;
            }
            var ps = s.Parameters;
            string len = ps.Count > 0 && !(ps[0] is MaxLiteral) ? "(" + ps[0].Value + ")" : "";
            switch (s.SqlDataTypeOption)
            {
                case SqlDataTypeOption.Int: return "integer";
                case SqlDataTypeOption.BigInt: return "bigint";
                // TINYINT and BIT both become smallint, which holds -32768 to 32767. SQL Server
                // limits TINYINT to 0 to 255 and BIT to 0, 1 or NULL, so values it would reject
                // are accepted here.
                case SqlDataTypeOption.SmallInt: case SqlDataTypeOption.TinyInt: case SqlDataTypeOption.Bit: return "smallint";
                case SqlDataTypeOption.Decimal: case SqlDataTypeOption.Numeric:
                    return ps.Count == 0 ? "numeric(18,0)" : "numeric(" + string.Join(",", ps.Select(p => p.Value)) + ")";
                case SqlDataTypeOption.Money: case SqlDataTypeOption.SmallMoney: return "numeric(19,4)";
                // FLOAT always becomes double precision, and any precision argument is ignored. In
                // SQL Server, FLOAT(1) to FLOAT(24) is a 4-byte real.
                case SqlDataTypeOption.Float: return "double precision";
                case SqlDataTypeOption.Real: return "real";
                case SqlDataTypeOption.DateTime: case SqlDataTypeOption.SmallDateTime: case SqlDataTypeOption.DateTime2:
                // DATETIMEOFFSET becomes a timestamp without a time zone, so the offset is lost.
                // SQL Server keeps the offset with the value.
                case SqlDataTypeOption.DateTimeOffset: return "timestamp";
                case SqlDataTypeOption.Date: return "date";
                case SqlDataTypeOption.Time: return "time";
                case SqlDataTypeOption.Char: case SqlDataTypeOption.NChar: return "char" + (len == "" ? "(1)" : len);
                // VARCHAR or NVARCHAR with no length stays unbounded here. SQL Server treats a
                // missing length as 1 in declarations and 30 in CAST or CONVERT, and truncates to
                // that.
                case SqlDataTypeOption.VarChar: case SqlDataTypeOption.NVarChar: return "varchar" + len;
                case SqlDataTypeOption.Text: case SqlDataTypeOption.NText: return "text";
                case SqlDataTypeOption.Binary: case SqlDataTypeOption.VarBinary: case SqlDataTypeOption.Image:
                // TIMESTAMP and ROWVERSION become plain bytea, which nothing fills in on write.
                // SQL Server sets a new row-version value automatically on every insert and
                // update.
                case SqlDataTypeOption.Timestamp: case SqlDataTypeOption.Rowversion: return "bytea";
                case SqlDataTypeOption.UniqueIdentifier: return "uuid";
                default: return "text";
            }
        }

        public Kind KindOf(ScalarExpression e)
        {
            if (e is StringLiteral) return Kind.String;
            if (e is IntegerLiteral || e is NumericLiteral || e is MoneyLiteral || e is RealLiteral) return Kind.Number;
            if (e is VariableReference) return batch.Find(((VariableReference)e).Name).Kind;
            if (e is GlobalVariableExpression) return Kind.Number;
            if (e is ColumnReferenceExpression) { var c = ColumnFor((ColumnReferenceExpression)e); return c == null ? Kind.Unknown : c.Kind; }
            if (e is ParenthesisExpression) return KindOf(((ParenthesisExpression)e).Expression);
            if (e is UnaryExpression) return KindOf(((UnaryExpression)e).Expression);
            if (e is CastCall) return Catalog.KindOf(PgType(((CastCall)e).DataType));
            if (e is ConvertCall) return Catalog.KindOf(PgType(((ConvertCall)e).DataType));
            if (e is TryCastCall) return Catalog.KindOf(PgType(((TryCastCall)e).DataType));
            if (e is TryConvertCall) return Catalog.KindOf(PgType(((TryConvertCall)e).DataType));
            if (e is LeftFunctionCall || e is RightFunctionCall) return Kind.String;
            if (e is ParameterlessCall) return ((ParameterlessCall)e).ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? Kind.Date : Kind.String;
            if (e is CoalesceExpression) return First(((CoalesceExpression)e).Expressions);
            if (e is NullIfExpression) return KindOf(((NullIfExpression)e).FirstExpression);
            if (e is IIfCall) return First(new[] { ((IIfCall)e).ThenExpression, ((IIfCall)e).ElseExpression });
            if (e is SearchedCaseExpression)
            {
                var c = (SearchedCaseExpression)e;
                return First(c.WhenClauses.Select(w => w.ThenExpression).Concat(new[] { c.ElseExpression }));
            }
            if (e is SimpleCaseExpression)
            {
                var c = (SimpleCaseExpression)e;
                return First(c.WhenClauses.Select(w => w.ThenExpression).Concat(new[] { c.ElseExpression }));
            }
            if (e is ScalarSubquery)
            {
                var q = ((ScalarSubquery)e).QueryExpression as QuerySpecification;
                var s = q == null ? null : q.SelectElements.FirstOrDefault() as SelectScalarExpression;
                return s == null ? Kind.Unknown : KindOf(s.Expression);
            }
            if (e is BinaryExpression)
            {
                var be = (BinaryExpression)e;
                Kind l = KindOf(be.FirstExpression), r = KindOf(be.SecondExpression);
                if (be.BinaryExpressionType == BinaryExpressionType.Add)
                {
                    if (l == Kind.Date || r == Kind.Date) return Kind.Date;
                    if ((l == Kind.String || r == Kind.String) && l != Kind.Number && r != Kind.Number) return Kind.String;
                    return l == Kind.Unknown && r == Kind.Unknown ? Kind.Unknown : Kind.Number;
                }
                if (be.BinaryExpressionType == BinaryExpressionType.Subtract && l == Kind.Date && r != Kind.Date) return Kind.Date;
                return Kind.Number;
            }
            if (e is FunctionCall)
            {
                var f = (FunctionCall)e;
                string n = f.FunctionName.Value.ToLowerInvariant();
                FuncInfo fi;
                if (f.CallTarget != null && batch.Conn.Catalog.Functions.TryGetValue(f.FunctionName.Value, out fi)) return Catalog.KindOf(fi.ReturnType);
                switch (n)
                {
                    case "getdate": case "getutcdate": case "sysdatetime": case "dateadd": return Kind.Date;
                    case "isnull": case "max": case "min": return f.Parameters.Count > 0 ? KindOf(f.Parameters[0]) : Kind.Unknown;
                    case "substring": case "ltrim": case "rtrim": case "upper": case "lower": case "replace": case "reverse":
                    case "replicate": case "space": case "stuff": case "str": case "char": case "nchar": case "newid":
                    case "datename": case "error_message": case "db_name": case "quotename": case "trim": return Kind.String;
                    case "len": case "charindex": case "datediff": case "datepart": case "year": case "month": case "day":
                    case "count": case "count_big": case "row_number": case "rank": case "dense_rank": case "ntile": case "abs":
                    case "round": case "ceiling": case "floor": case "isnumeric": case "isdate": case "scope_identity":
                    case "ident_current": case "sum": case "avg": case "sign": case "power": case "sqrt": case "datalength":
                    case "ascii": case "unicode": case "object_id": case "error_number": return Kind.Number;
                }
                if (batch.Conn.Catalog.Functions.TryGetValue(f.FunctionName.Value, out fi)) return Catalog.KindOf(fi.ReturnType);
            }
            return Kind.Unknown;
        }

        Kind First(IEnumerable<ScalarExpression> es)
        {
            foreach (var e in es) { if (e == null) continue; var k = KindOf(e); if (k != Kind.Unknown) return k; }
            return Kind.Unknown;
        }

        // '' written in the batch, or held by a variable (a command's parameter)
        bool IsEmptyString(ScalarExpression e)
        {
            var s = e as StringLiteral;
            var v = e as VariableReference;
            return s != null ? s.Value == "" : v != null && "".Equals(batch.Get(v.Name));
        }

        // A value assigned to a column of the given kind: SQL Server turns '' into 0 or 1900-01-01.
        string Assigned(ScalarExpression e, Kind target)
        {
            if (IsEmptyString(e) && target == Kind.Number) return "0";
            if (IsEmptyString(e) && target == Kind.Date) return "'1900-01-01'";
            return Emit(e);
        }

        // ---- handlers ----
        string Handle(TSqlFragment f)
        {
            if (f is Identifier) return Quote(Spell(((Identifier)f).Value));
            if (f is VariableReference) return Var(((VariableReference)f).Name);
            if (f is GlobalVariableExpression) return Global(((GlobalVariableExpression)f).Name);
            if (f is ColumnReferenceExpression) return Column((ColumnReferenceExpression)f);
            if (f is NamedTableReference)
            {
                var n = (NamedTableReference)f;
                return TableName(n.SchemaObject) + (n.Alias != null ? " AS " + Quote(Spell(n.Alias.Value)) : "");
            }
            if (f is SchemaObjectFunctionTableReference)
            {
                var n = (SchemaObjectFunctionTableReference)f;
                FuncInfo fi;
                string name = batch.Conn.Catalog.Functions.TryGetValue(n.SchemaObject.BaseIdentifier.Value, out fi) ? fi.Name : n.SchemaObject.BaseIdentifier.Value;
                return Quote(name) + "(" + string.Join(", ", n.Parameters.Select(Emit)) + ")" + (n.Alias != null ? " AS " + Quote(Spell(n.Alias.Value)) : "");
            }
            if (f is QuerySpecification) return Query((QuerySpecification)f);
            // FOR clauses other than FOR XML, such as FOR JSON, emit nothing. The rows come back
            // as an ordinary result set, whereas SQL Server would return the JSON text.
            if (f is TopRowFilter || f is ForClause) return "";
            if (f is SelectScalarExpression)
            {
                var s = (SelectScalarExpression)f;
                string alias = s.ColumnName == null ? null : s.ColumnName.Identifier != null ? s.ColumnName.Identifier.Value
                    : s.ColumnName.ValueExpression is StringLiteral ? ((StringLiteral)s.ColumnName.ValueExpression).Value : s.ColumnName.Value;
                // SQL Server leaves a computed column without a name; "?column?" comes back as "".
                if (alias == null && !(s.Expression is ColumnReferenceExpression)) return Emit(s.Expression) + " AS \"?column?\"";
                return Emit(s.Expression) + (alias != null ? " AS " + Quote(Spell(alias)) : "");
            }
            if (f is SelectSetVariable) return Emit(((SelectSetVariable)f).Expression);
            if (f is SelectStarExpression)
            {
                var s = (SelectStarExpression)f;
                return s.Qualifier == null ? "*" : Qualifier(s.Qualifier.Identifiers.Last()) + ".*";
            }
            if (f is FunctionCall) return Function((FunctionCall)f);
            if (f is ConvertCall) { var c = (ConvertCall)f; return ConvertTo(c.DataType, c.Parameter, c.Style); }
            // TRY_CONVERT and TRY_CAST are emitted as a plain CAST, so a value that cannot be
            // converted raises an error. SQL Server returns NULL in that case.
            if (f is TryConvertCall) { var c = (TryConvertCall)f; return ConvertTo(c.DataType, c.Parameter, c.Style); }
            if (f is CastCall) { var c = (CastCall)f; return ConvertTo(c.DataType, c.Parameter, null); }
            if (f is TryCastCall) { var c = (TryCastCall)f; return ConvertTo(c.DataType, c.Parameter, null); }
            if (f is LeftFunctionCall) { var p = ((LeftFunctionCall)f).Parameters; return "left((" + Emit(p[0]) + ")::text, " + Emit(p[1]) + ")"; }
            if (f is RightFunctionCall) { var p = ((RightFunctionCall)f).Parameters; return "right((" + Emit(p[0]) + ")::text, " + Emit(p[1]) + ")"; }
            if (f is BinaryExpression) return Binary((BinaryExpression)f);
            if (f is UnaryExpression && ((UnaryExpression)f).UnaryExpressionType == UnaryExpressionType.Positive) return Emit(((UnaryExpression)f).Expression);
            if (f is BooleanComparisonExpression) return Comparison((BooleanComparisonExpression)f);
            if (f is LikePredicate)
            {
                var l = (LikePredicate)f;
                var pat = Unparen(l.SecondExpression) as StringLiteral;
                if (pat != null && pat.Value.Contains("[") && l.EscapeExpression == null)
                    return "(" + Emit(l.FirstExpression) + ")::text " + (l.NotDefined ? "!~* '" : "~* '") + LikeRegex(pat.Value).Replace("'", "''") + "'";
                return "(" + Emit(l.FirstExpression) + ")::text" + (l.NotDefined ? " NOT" : "") + " ILIKE " + Emit(l.SecondExpression)
                    + (l.EscapeExpression != null ? " ESCAPE " + Emit(l.EscapeExpression) : "");
            }
            if (f is InPredicate)
            {
                var p = (InPredicate)f;
                if (p.Values != null && KindOf(p.Expression) == Kind.Number)
                    foreach (var v in p.Values)
                        if (IsEmptyString(v)) replace[v] = "0";
                if (p.Values != null && KindOf(p.Expression) == Kind.String)
                {
                    foreach (var v in p.Values)
                        if (v is IntegerLiteral || v is NumericLiteral) replace[v] = "'" + ((Literal)v).Value + "'";
                    if (IsText(p.Expression) && p.Values.All(v => IsText(v) || v is IntegerLiteral || v is NumericLiteral))
                        replace[p.Expression] = CaseInsensitive(p.Expression);
                }
                var sq = p.Subquery == null ? null : p.Subquery.QueryExpression as QuerySpecification;
                var se = sq == null || sq.SelectElements.Count != 1 ? null : sq.SelectElements[0] as SelectScalarExpression;
                if (se != null)
                {
                    Kind l = KindOf(p.Expression), r = KindOf(se.Expression);
                    if (l == Kind.String && r == Kind.Number) replace[p.Expression] = "CAST(nullif(trim(" + Emit(p.Expression) + "), '') AS numeric)";
                    else if (l == Kind.Number && r == Kind.String) replace[se.Expression] = "CAST(nullif(trim(" + Emit(se.Expression) + "), '') AS numeric)";
                }
                return null;
            }
            if (f is DataTypeReference) return PgType((DataTypeReference)f);
            if (f is IIfCall)
            {
                var c = (IIfCall)f;
                return "CASE WHEN " + Emit(c.Predicate) + " THEN " + Emit(c.ThenExpression) + " ELSE " + Emit(c.ElseExpression) + " END";
            }
            if (f is ParameterlessCall)
                return ((ParameterlessCall)f).ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? "LOCALTIMESTAMP(3)" : "current_user";
            if (f is WithCtesAndXmlNamespaces)
                return "WITH RECURSIVE " + string.Join(", ", ((WithCtesAndXmlNamespaces)f).CommonTableExpressions.Select(Emit));
            if (f is UnqualifiedJoin)
            {
                var j = (UnqualifiedJoin)f;
                if (j.UnqualifiedJoinType == UnqualifiedJoinType.CrossApply) return Emit(j.FirstTableReference) + " CROSS JOIN LATERAL " + Emit(j.SecondTableReference);
                if (j.UnqualifiedJoinType == UnqualifiedJoinType.OuterApply) return Emit(j.FirstTableReference) + " LEFT JOIN LATERAL " + Emit(j.SecondTableReference) + " ON TRUE";
                return null;
            }
            if (f is ExistsPredicate) return "EXISTS " + Tokens(f);
            if (f is IdentityOptions) return "GENERATED BY DEFAULT AS IDENTITY";
            if (f is InsertSpecification) return Insert((InsertSpecification)f);
            if (f is UpdateSpecification) return Update((UpdateSpecification)f);
            if (f is DeleteSpecification) return Delete((DeleteSpecification)f);
            return null;
        }

        string Column(ColumnReferenceExpression c)
        {
            if (c.MultiPartIdentifier == null) return c.ColumnType == ColumnType.Wildcard ? "*" : Tokens(c);
            var ids = c.MultiPartIdentifier.Identifiers;
            if (c.ColumnType == ColumnType.Wildcard) return (ids.Count > 0 ? Qualifier(ids.Last()) + "." : "") + "*";
            var col = ColumnFor(c);
            string name = col != null ? Quote(col.Name) : Quote(Spell(ids.Last().Value));
            if (ids.Count >= 2) return Qualifier(ids[ids.Count - 2]) + "." + name;
            if (qualify != null)
                foreach (var q in qualify) if (q.Value != null && q.Value.Column(ids[0].Value) != null) return q.Key + "." + Quote(q.Value.Column(ids[0].Value).Name);
            return name;
        }

        string Query(QuerySpecification q)
        {
            string top = null;
            // TOP n PERCENT produces no LIMIT, so every row is returned, and WITH TIES is never
            // looked at. SQL Server returns only that percentage of rows, plus any tied rows.
            if (q.TopRowFilter != null && !q.TopRowFilter.Percent) top = Emit(q.TopRowFilter.Expression);
            var st = batch.CurrentSelect;
            if (st != null && st.Into != null && st.Into.FirstTokenIndex >= q.FirstTokenIndex && st.Into.LastTokenIndex <= q.LastTokenIndex)
            {
                replace[st.Into] = "";
                for (int i = st.Into.FirstTokenIndex - 1; i >= q.FirstTokenIndex; i--)
                    if (tok[i].TokenType == TSqlTokenType.Into) { skipTokens.Add(i); break; }
            }
            var x = q.ForClause as XmlForClause;
            if (x != null)
                for (int i = x.FirstTokenIndex - 1; i >= q.FirstTokenIndex; i--)
                {
                    skipTokens.Add(i);
                    if (tok[i].TokenType == TSqlTokenType.For) break;
                }
            string sql = Tokens(q) + (top != null ? " LIMIT " + top : "");
            if (setOperands.Contains(q) && (top != null || q.OrderByClause != null)) sql = "(" + sql + ")";
            return x == null ? sql : ForXml(q, x, sql);
        }

        // FOR XML RAW / AUTO [, ROOT]: one element per row with the columns as attributes, as text.
        string ForXml(QuerySpecification q, XmlForClause x, string inner)
        {
            string mode = null, elem = "row", root = null;
            foreach (var o in x.Options)
            {
                string v = o.Value == null ? null : o.Value.Value;
                if (o.OptionKind == XmlForClauseOptions.Raw) { mode = "raw"; elem = v ?? elem; }
                else if (o.OptionKind == XmlForClauseOptions.Auto) mode = "auto";
                else if (o.OptionKind == XmlForClauseOptions.Root) root = v ?? "root";
                else if (o.OptionKind != XmlForClauseOptions.Type) throw new SqlServerException("FOR XML " + o.OptionKind + " is not supported.");
            }
            if (mode == null) throw new SqlServerException("FOR XML needs RAW or AUTO here.");
            var names = q.SelectElements.Select(e =>
            {
                var s = e as SelectScalarExpression;
                if (s == null) throw new SqlServerException("FOR XML needs named columns.");
                if (s.ColumnName != null) return s.ColumnName.Value;
                var c = s.Expression as ColumnReferenceExpression;
                if (c == null) throw new SqlServerException("FOR XML needs named columns.");
                var col = ColumnFor(c);
                return col != null ? col.Name : c.MultiPartIdentifier.Identifiers.Last().Value;
            }).ToList();
            if (mode == "auto") elem = AutoElement(q);
            var cols = names.Select((n, i) => "__c" + i).ToList();
            string agg = "xmlagg(xmlelement(name " + Quote(elem) + ", xmlattributes("
                + string.Join(", ", names.Select((n, i) => "__x." + cols[i] + " AS " + Quote(n))) + ")))";
            if (root != null) agg = "xmlelement(name " + Quote(root) + ", " + agg + ")";
            return "SELECT (" + agg + ")::text FROM (" + inner + ") AS __x(" + string.Join(", ", cols) + ")";
        }

        // FOR XML AUTO names each row's element after the alias (or name) of the first column's table.
        string AutoElement(QuerySpecification q)
        {
            var c = new Collector();
            if (q.FromClause != null) q.FromClause.Accept(c);
            var refs = c.All.OfType<NamedTableReference>().ToList();
            if (refs.Count == 0) throw new SqlServerException("FOR XML AUTO needs a table.");
            Func<NamedTableReference, string> name = r => r.Alias != null ? r.Alias.Value : r.SchemaObject.BaseIdentifier.Value;
            var s = q.SelectElements[0] as SelectScalarExpression;
            var col = s == null ? null : s.Expression as ColumnReferenceExpression;
            if (col != null && col.MultiPartIdentifier != null)
            {
                var ids = col.MultiPartIdentifier.Identifiers;
                if (ids.Count >= 2) return ids[ids.Count - 2].Value;
                var owner = refs.FirstOrDefault(r => { var t = TableFor(r.SchemaObject); return t != null && t.Column(ids[0].Value) != null; });
                if (owner != null) return name(owner);
            }
            return name(refs[0]);
        }

        string Function(FunctionCall f)
        {
            string name = f.FunctionName.Value, n = name.ToLowerInvariant();
            var a = f.Parameters;
            Func<int, string> A = i => Emit(a[i]);
            Func<string> args = () => string.Join(", ", a.Select(Emit));
            Func<string> over = () => f.OverClause != null ? " " + Emit(f.OverClause) : "";
            string distinct = f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            FuncInfo fi;
            if (f.CallTarget != null || (batch.Conn.Catalog.Functions.TryGetValue(name, out fi) && !Builtin(n)))
            {
                return Quote(batch.Conn.Catalog.Functions.TryGetValue(name, out fi) ? fi.Name : name) + "(" + args() + ")";
            }
            switch (n)
            {
                case "isnull":
                    {
                        var k = KindOf(a[0]);
                        var c = a[0] as ColumnReferenceExpression;
                        var col = c == null ? null : ColumnFor(c);
                        string alt = k == Kind.Number || k == Kind.Date ? Assigned(a[1], k) : A(1);
                        // ISNULL takes the type of its first argument (0 for a money column reads 0.00).
                        if (col != null && col.Type.StartsWith("numeric(")) alt = "CAST(" + alt + " AS " + col.Type + ")";
                        return "coalesce(" + A(0) + ", " + alt + ")";
                    }
                case "getdate": case "sysdatetime": return "LOCALTIMESTAMP(3)";
                case "getutcdate": return "(now() at time zone 'utc')";
                case "len": return "length(rtrim((" + A(0) + ")::text))";
                // DATALENGTH counts the bytes of the value's text form. For example,
                // DATALENGTH(12345) gives 5 here, where SQL Server gives 4, the storage size of an
                // int. An nvarchar value also counts 2 bytes per character in SQL Server.
                case "datalength": return "octet_length((" + A(0) + ")::text)";
                case "charindex": return "ts_charindex((" + A(0) + ")::text, (" + A(1) + ")::text" + (a.Count > 2 ? ", " + A(2) : "") + ")";
                case "substring": return "substring((" + A(0) + ")::text, " + A(1) + ", " + A(2) + ")";
                case "ltrim": case "rtrim": case "upper": case "lower": case "reverse": case "trim":
                    return n + "((" + A(0) + ")::text)";
                case "replace": return "replace((" + A(0) + ")::text, " + A(1) + ", " + A(2) + ")";
                case "dateadd": return "ts_dateadd('" + DatePart(a[0]) + "', " + A(1) + ", (" + A(2) + ")::timestamp)";
                case "datediff": return "ts_datediff('" + DatePart(a[0]) + "', (" + A(1) + ")::timestamp, (" + A(2) + ")::timestamp)";
                case "datepart": return "ts_datepart('" + DatePart(a[0]) + "', (" + A(1) + ")::timestamp)";
                case "datename":
                    {
                        string p = DatePart(a[0]);
                        if (p == "month") return "to_char((" + A(1) + ")::timestamp, 'FMMonth')";
                        if (p == "weekday") return "to_char((" + A(1) + ")::timestamp, 'FMDay')";
                        return "CAST(ts_datepart('" + p + "', (" + A(1) + ")::timestamp) AS varchar)";
                    }
                case "year": case "month": case "day": return "date_part('" + n + "', (" + A(0) + ")::timestamp)::int";
                case "count": case "count_big":
                    { string x = args(); return "(count(" + distinct + (x == "" ? "*" : x) + ")" + over() + ")" + (n == "count" ? "::int" : ""); }
                case "newid": return "gen_random_uuid()";
                case "ceiling": return "ceil(" + args() + ")";
                // All arguments are passed to ln. SQL Server's optional second argument of LOG,
                // the base, is therefore not applied the way SQL Server applies it.
                case "log": return "ln(" + args() + ")";
                case "log10": return "log(" + args() + ")";
                case "round":
                    return (a.Count > 2 && A(2).Trim() != "0" ? "trunc" : "round") + "((" + A(0) + ")::numeric, " + (a.Count > 1 ? A(1) : "0") + ")";
                case "str":
                    // When the rounded number is longer than the requested length, lpad cuts it to
                    // that length. SQL Server's STR returns asterisks of that length instead.
                    return "lpad(round((" + A(0) + ")::numeric, " + (a.Count > 2 ? A(2) : "0") + ")::text, " + (a.Count > 1 ? A(1) : "10") + ")";
                case "space": return "repeat(' ', " + A(0) + ")";
                case "replicate": return "repeat((" + A(0) + ")::text, " + A(1) + ")";
                case "stuff": return "overlay((" + A(0) + ")::text placing (" + A(3) + ")::text from " + A(1) + " for " + A(2) + ")";
                case "isnumeric": return "ts_isnumeric((" + A(0) + ")::text)";
                case "isdate": return "ts_isdate((" + A(0) + ")::text)";
                // The table-name argument of IDENT_CURRENT is ignored, and the batch's last
                // identity value is returned. SQL Server returns the last identity generated for
                // the named table in any session or scope.
                case "scope_identity": case "ident_current": return Param(batch.Identity, "numeric");
                case "char": case "nchar": return "chr(" + args() + ")";
                case "unicode": return "ascii(" + args() + ")";
                case "db_name": return "current_database()";
                case "user_name": case "suser_sname": case "suser_name": return "current_user";
                case "error_message": return Param(batch.LastError, null);
                // ERROR_NUMBER always returns 50000. SQL Server returns the number of the error
                // caught by the CATCH block.
                case "error_number": return "50000";
                case "object_id":
                    {
                        var s = a[0] as StringLiteral;
                        if (s == null) return "to_regclass(" + A(0) + ")";
                        string t = s.Value;
                        int dot = t.LastIndexOf('.');
                        if (dot >= 0) t = t.Substring(dot + 1);
                        t = t.Trim('[', ']', '"');
                        TableInfo ti;
                        string real = batch.Conn.Catalog.Tables.TryGetValue(t, out ti) ? ti.Name : Spell(t);
                        return "to_regclass('" + Quote(real).Replace("'", "''") + "')::oid";
                    }
            }
            return n + "(" + distinct + args() + ")" + over();
        }

        static bool Builtin(string n)
        {
            return "|isnull|getdate|len|charindex|substring|ltrim|rtrim|upper|lower|replace|dateadd|datediff|datepart|datename|year|month|day|count|round|".Contains("|" + n + "|");
        }

        static string DatePart(ScalarExpression e)
        {
            string p = (e is Literal ? ((Literal)e).Value : e is ColumnReferenceExpression ? ((ColumnReferenceExpression)e).MultiPartIdentifier.Identifiers.Last().Value : "day").ToLowerInvariant();
            switch (p)
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
                default: return p;
            }
        }

        static string Style(int style)
        {
            switch (style)
            {
                case 1: return "MM/DD/YY"; case 101: return "MM/DD/YYYY";
                case 2: return "YY.MM.DD"; case 102: return "YYYY.MM.DD";
                case 3: return "DD/MM/YY"; case 103: return "DD/MM/YYYY";
                case 4: return "DD.MM.YY"; case 104: return "DD.MM.YYYY";
                case 5: return "DD-MM-YY"; case 105: return "DD-MM-YYYY";
                case 10: return "MM-DD-YY"; case 110: return "MM-DD-YYYY";
                case 11: return "YY/MM/DD"; case 111: return "YYYY/MM/DD";
                case 12: return "YYMMDD"; case 112: return "YYYYMMDD";
                case 8: case 24: case 108: return "HH24:MI:SS";
                case 14: case 114: return "HH24:MI:SS:MS";
                case 23: return "YYYY-MM-DD";
                case 21: case 25: case 121: return "YYYY-MM-DD HH24:MI:SS.MS";
                case 126: case 127: return "YYYY-MM-DD\"T\"HH24:MI:SS.MS";
                // Style codes not listed above, such as 0 and 100, fall back to yyyy-mm-dd
                // hh:mi:ss. SQL Server uses the 'Mon dd yyyy hh:miAM' form for those codes.
                default: return "YYYY-MM-DD HH24:MI:SS";
            }
        }

        string ConvertTo(DataTypeReference dt, ScalarExpression x, ScalarExpression style)
        {
            string t = PgType(dt);
            Kind target = Catalog.KindOf(t), src = KindOf(x);
            string v = Emit(x);
            if (target == Kind.String && style != null && src != Kind.String && src != Kind.Number)
            {
                int st;
                int.TryParse(style is Literal ? ((Literal)style).Value : "120", out st);
                string s = "to_char((" + v + ")::timestamp, '" + Style(st) + "')";
                var sd = dt as SqlDataTypeReference;
                if (sd != null && sd.Parameters.Count > 0 && !(sd.Parameters[0] is MaxLiteral)) s = "left(" + s + ", " + sd.Parameters[0].Value + ")";
                return s;
            }
            // A date converted to a string with no style becomes yyyy-mm-dd hh:mi:ss. SQL Server's
            // CAST of a datetime to varchar uses style 0, for example 'Jan  5 2021 10:30AM'.
            if (target == Kind.String && src == Kind.Date && style == null) v = "to_char(" + v + ", 'YYYY-MM-DD HH24:MI:SS')";
            if ((t == "integer" || t == "bigint" || t == "smallint") && src == Kind.Number) v = "trunc(" + v + ")";
            if (target == Kind.Number && src == Kind.String) v = "nullif(trim(" + v + "), '')";
            return "CAST(" + v + " AS " + t + ")";
        }

        string Binary(BinaryExpression e)
        {
            var t = e.BinaryExpressionType;
            if (t != BinaryExpressionType.Add && t != BinaryExpressionType.Subtract && t != BinaryExpressionType.BitwiseXor) return null;
            Kind l = KindOf(e.FirstExpression), r = KindOf(e.SecondExpression);
            string a = Emit(e.FirstExpression), c = Emit(e.SecondExpression);
            if (t == BinaryExpressionType.BitwiseXor) return "(" + a + " # " + c + ")";
            if (t == BinaryExpressionType.Subtract)
                return l == Kind.Date && r == Kind.Number ? "(" + a + " - (" + c + ") * interval '1 day')" : "(" + a + " - " + c + ")";
            if (l == Kind.Date && r != Kind.Date) return "(" + a + " + (" + c + ") * interval '1 day')";
            if (r == Kind.Date && l != Kind.Date) return "(" + c + " + (" + a + ") * interval '1 day')";
            if (l == Kind.String && r == Kind.Number) return "((" + a + ")::numeric + " + c + ")";
            if (l == Kind.Number && r == Kind.String) return "(" + a + " + (" + c + ")::numeric)";
            if (l == Kind.String || r == Kind.String) return "(" + a + " || " + c + ")";
            if (l == Kind.Number || r == Kind.Number) return "(" + a + " + " + c + ")";
            return "ts_add(" + a + ", " + c + ")";
        }

        string Comparison(BooleanComparisonExpression e)
        {
            Kind l = KindOf(e.FirstExpression), r = KindOf(e.SecondExpression);
            if ((l == Kind.Number || l == Kind.Date) && IsEmptyString(e.SecondExpression)) replace[e.SecondExpression] = Assigned(e.SecondExpression, l);
            else if ((r == Kind.Number || r == Kind.Date) && IsEmptyString(e.FirstExpression)) replace[e.FirstExpression] = Assigned(e.FirstExpression, r);
            else if (l == Kind.String && (e.SecondExpression is IntegerLiteral || e.SecondExpression is NumericLiteral))
                replace[e.SecondExpression] = "'" + ((Literal)e.SecondExpression).Value + "'";
            else if (r == Kind.String && (e.FirstExpression is IntegerLiteral || e.FirstExpression is NumericLiteral))
                replace[e.FirstExpression] = "'" + ((Literal)e.FirstExpression).Value + "'";
            else if (l == Kind.String && r == Kind.Number && !(e.FirstExpression is Literal))
                replace[e.FirstExpression] = "CAST(nullif(trim(" + Emit(e.FirstExpression) + "), '') AS numeric)";
            else if (r == Kind.String && l == Kind.Number && !(e.SecondExpression is Literal))
                replace[e.SecondExpression] = "CAST(nullif(trim(" + Emit(e.SecondExpression) + "), '') AS numeric)";
            else if (l == Kind.String && r == Kind.Date) replace[e.FirstExpression] = "(" + Emit(e.FirstExpression) + ")::timestamp";
            else if (r == Kind.String && l == Kind.Date) replace[e.SecondExpression] = "(" + Emit(e.SecondExpression) + ")::timestamp";
            else if (IsText(e.FirstExpression) && IsText(e.SecondExpression)) replace[e.SecondExpression] = CaseInsensitive(e.SecondExpression);
            return null;
        }

        // SQL Server's default collation compares strings without regard to case.
        string CaseInsensitive(ScalarExpression e) { return "(" + Emit(e) + ") COLLATE ts_ci"; }

        bool IsText(ScalarExpression e)
        {
            e = Unparen(e);
            if (KindOf(e) != Kind.String) return false;
            var c = e as ColumnReferenceExpression;
            var col = c == null ? null : ColumnFor(c);
            var v = e as VariableReference;
            var f = e as FunctionCall;
            return !(col != null && col.Type == "uuid") && !(v != null && (batch.Find(v.Name).PgType == "uuid" || batch.Find(v.Name).Value is Guid))
                && !(f != null && f.FunctionName.Value.Equals("newid", StringComparison.OrdinalIgnoreCase));
        }

        static ScalarExpression Unparen(ScalarExpression e)
        {
            while (e is ParenthesisExpression) e = ((ParenthesisExpression)e).Expression;
            return e;
        }

        // LIKE's pattern (%, _ and [...] classes) as an anchored regular expression.
        static string LikeRegex(string p)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                int close = c == '[' ? p.IndexOf(']', i + 2) : -1;
                if (c == '%') sb.Append(".*");
                else if (c == '_') sb.Append('.');
                else if (close > 0)
                {
                    string cls = p.Substring(i + 1, close - i - 1).Replace("\\", "\\\\");
                    sb.Append('[').Append(cls).Append(']');
                    i = close;
                }
                else sb.Append("\\.^$|()*+?{}[]".IndexOf(c) >= 0 ? "\\" + c : c.ToString());
            }
            return sb.Append('$').ToString();
        }

        // ---- data statements ----
        public TableInfo InsertTarget;

        string Insert(InsertSpecification s)
        {
            var target = s.Target as NamedTableReference;
            if (target == null) throw new SqlServerException("INSERT target not supported: " + Tokens(s.Target));
            var t = TableFor(target.SchemaObject);
            InsertTarget = t;
            var cols = s.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList();
            if (cols.Count == 0 && t != null && !(s.InsertSource is SelectInsertSource && t.Identity == null))
                cols = t.Columns.Where(c => c.Name != t.Identity).Select(c => c.Name).ToList();
            var kinds = cols.Count == 0 && t != null ? t.Columns.Select(c => c.Kind).ToList()
                : cols.Select(c => t == null || t.Column(c) == null ? Kind.Unknown : t.Column(c).Kind).ToList();
            var qs = s.InsertSource is SelectInsertSource ? ((SelectInsertSource)s.InsertSource).Select as QuerySpecification : null;
            if (qs != null)
                for (int i = 0; i < qs.SelectElements.Count && i < kinds.Count; i++)
                {
                    var se = qs.SelectElements[i] as SelectScalarExpression;
                    if (se != null && IsEmptyString(se.Expression)) replace[se.Expression] = Assigned(se.Expression, kinds[i]);
                }
            var sb = new StringBuilder("INSERT INTO " + TableName(target.SchemaObject));
            if (cols.Count > 0)
                sb.Append(" (" + string.Join(", ", cols.Select(c => t != null && t.Column(c) != null ? Quote(t.Column(c).Name) : Quote(Spell(c)))) + ")");
            var vs = s.InsertSource as ValuesInsertSource;
            if (vs != null)
            {
                if (vs.IsDefaultValues) sb.Append(" DEFAULT VALUES");
                else sb.Append(" VALUES " + string.Join(", ", vs.RowValues.Select(rv =>
                    "(" + string.Join(", ", rv.ColumnValues.Select((v, i) => Assigned(v, i < kinds.Count ? kinds[i] : Kind.Unknown))) + ")")));
            }
            else if (s.InsertSource is SelectInsertSource) sb.Append(" " + Emit(((SelectInsertSource)s.InsertSource).Select));
            else throw new SqlServerException("INSERT ... EXEC is not supported.");
            return sb.ToString();
        }

        NamedTableReference FindTarget(TableReference target, FromClause from)
        {
            var nt = target as NamedTableReference;
            if (nt == null || from == null) return null;
            string name = nt.SchemaObject.BaseIdentifier.Value;
            var c = new Collector();
            from.Accept(c);
            var refs = c.All.OfType<NamedTableReference>().ToList();
            return refs.FirstOrDefault(r => r.Alias != null && string.Equals(r.Alias.Value, name, StringComparison.OrdinalIgnoreCase))
                ?? refs.FirstOrDefault(r => r.Alias == null && string.Equals(r.SchemaObject.BaseIdentifier.Value, name, StringComparison.OrdinalIgnoreCase));
        }

        void Qualify(FromClause from)
        {
            var c = new Collector();
            from.Accept(c);
            qualify = c.All.OfType<NamedTableReference>().Select(r => new KeyValuePair<string, TableInfo>(
                r.Alias != null ? Quote(Spell(r.Alias.Value)) : TableName(r.SchemaObject), TableFor(r.SchemaObject))).ToList();
        }

        string RefName(NamedTableReference r) { return r.Alias != null ? Quote(Spell(r.Alias.Value)) : TableName(r.SchemaObject); }

        string Update(UpdateSpecification u)
        {
            var target = u.Target as NamedTableReference;
            if (target == null) throw new SqlServerException("UPDATE target not supported.");
            var r = FindTarget(target, u.FromClause);
            var t = TableFor((r ?? target).SchemaObject);
            if (r != null) Qualify(u.FromClause);
            var sets = new List<string>();
            foreach (var sc in u.SetClauses)
            {
                var a = sc as AssignmentSetClause;
                if (a == null || a.Column == null) throw new SqlServerException("SET clause not supported: " + Tokens(sc));
                string cn = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
                var col = t == null ? null : t.Column(cn);
                string qn = col != null ? Quote(col.Name) : Quote(Spell(cn));
                string val = Assigned(a.NewValue, col == null ? Kind.Unknown : col.Kind);
                if (a.AssignmentKind == AssignmentKind.AddEquals) val = (col != null && col.Kind == Kind.String ? qn + " || " : qn + " + ") + val;
                else if (a.AssignmentKind == AssignmentKind.SubtractEquals) val = qn + " - " + val;
                sets.Add(qn + " = " + val);
            }
            string where = u.WhereClause == null ? null : Emit(u.WhereClause.SearchCondition);
            if (r == null)
                return "UPDATE " + TableName(target.SchemaObject) + " SET " + string.Join(", ", sets)
                    + (u.FromClause != null ? " " + Emit(u.FromClause) : "") + (where != null ? " WHERE " + where : "");
            return "UPDATE " + TableName(r.SchemaObject) + " AS __t SET " + string.Join(", ", sets) + " " + Emit(u.FromClause)
                + " WHERE __t.ctid = " + RefName(r) + ".ctid" + (where != null ? " AND (" + where + ")" : "");
        }

        string Delete(DeleteSpecification d)
        {
            var target = d.Target as NamedTableReference;
            if (target == null) throw new SqlServerException("DELETE target not supported.");
            var r = FindTarget(target, d.FromClause);
            if (r != null) Qualify(d.FromClause);
            string where = d.WhereClause == null ? null : Emit(d.WhereClause.SearchCondition);
            if (d.FromClause == null)
                return "DELETE FROM " + Emit(target) + (where != null ? " WHERE " + where : "");
            string using_ = string.Join(", ", d.FromClause.TableReferences.Select(Emit));
            if (r == null)
                return "DELETE FROM " + Emit(target) + " USING " + using_ + (where != null ? " WHERE " + where : "");
            return "DELETE FROM " + TableName(r.SchemaObject) + " AS __t USING " + using_
                + " WHERE __t.ctid = " + RefName(r) + ".ctid" + (where != null ? " AND (" + where + ")" : "");
        }
    }
}
