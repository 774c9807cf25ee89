// Part of the SQL Server stand-in: PostgreSQL's tables, columns and functions, looked up without regard
// to case as SQL Server does, and the helper functions the translated T-SQL calls.
using System;
using System.Collections.Generic;
using Npgsql;

namespace SqlServer
{
    internal enum Kind { Unknown, String, Number, Date, Bool }

    internal sealed class ColumnInfo
    {
        public string Name, Type;
        public Kind Kind { get { return Catalog.KindOf(Type); } }
    }

    internal sealed class TableInfo
    {
        public string Name, Identity;
        public readonly List<ColumnInfo> Columns = new List<ColumnInfo>();
        public ColumnInfo Column(string name)
        {
            foreach (var c in Columns) if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
    }

    internal sealed class ArgInfo { public string Name, Type; public char Mode; }

    internal sealed class FuncInfo
    {
        public string Name, ReturnType;
        public bool ReturnsSet;
        public readonly List<ArgInfo> Args = new List<ArgInfo>();
        public bool HasOut { get { return Args.Exists(a => a.Mode == 'o' || a.Mode == 'b' || a.Mode == 't'); } }
    }

    internal sealed class Catalog
    {
        public readonly Dictionary<string, TableInfo> Tables = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, FuncInfo> Functions = new Dictionary<string, FuncInfo>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, string> ColumnNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        static readonly Dictionary<string, Catalog> cache = new Dictionary<string, Catalog>();
        static readonly HashSet<string> prepared = new HashSet<string>();

        public static Kind KindOf(string pgType)
        {
            if (pgType == null) return Kind.Unknown;
            string t = pgType.ToLowerInvariant();
            if (t.Contains("char") || t == "text" || t == "uuid" || t == "name" || t == "xml" || t == "json" || t == "jsonb") return Kind.String;
            if (t.StartsWith("timestamp") || t == "date" || t.StartsWith("time")) return Kind.Date;
            if (t == "boolean") return Kind.Bool;
            if (t.Contains("int") || t.StartsWith("numeric") || t == "real" || t == "double precision" || t == "money") return Kind.Number;
            return Kind.Unknown;
        }

        public static void Invalidate(string key) { lock (cache) cache.Remove(key); }

        public static Catalog Get(NpgsqlConnection conn, string key)
        {
            lock (cache)
            {
                Catalog c;
                if (cache.TryGetValue(key, out c)) return c;
            }
            var cat = new Catalog();
            cat.LoadTables(conn, "n.nspname not in ('pg_catalog','information_schema') and n.nspname not like 'pg\\_t%'", null);
            using (var cmd = new NpgsqlCommand(@"select p.proname, p.proretset, format_type(p.prorettype, null), p.proargnames, p.proargmodes::text[],
                array(select format_type(x.t, null) from unnest(coalesce(p.proallargtypes, p.proargtypes::oid[])) with ordinality x(t, i) order by x.i)
                from pg_proc p join pg_namespace n on n.oid = p.pronamespace
                where n.nspname not in ('pg_catalog','information_schema') order by p.oid", conn))
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var f = new FuncInfo { Name = r.GetString(0), ReturnsSet = r.GetBoolean(1), ReturnType = r.GetString(2) };
                    var names = r.IsDBNull(3) ? new string[0] : (string[])r.GetValue(3);
                    var modes = r.IsDBNull(4) ? null : (string[])r.GetValue(4);
                    var types = (string[])r.GetValue(5);
                    for (int i = 0; i < types.Length; i++)
                        f.Args.Add(new ArgInfo { Name = i < names.Length ? names[i] : "", Type = types[i], Mode = modes == null ? 'i' : modes[i][0] });
                    // Only the first function met under a name (lowest oid) is kept, so later
                    // PostgreSQL overloads sharing that name are never looked up.
                    if (!cat.Functions.ContainsKey(f.Name)) cat.Functions[f.Name] = f;
                }
            lock (cache) cache[key] = cat;
            return cat;
        }

        // Reads tables (and their columns) matching the condition; with a name, only that table.
        public void LoadTables(NpgsqlConnection conn, string where, string name)
        {
            using (var cmd = new NpgsqlCommand(@"select c.relname, a.attname, format_type(a.atttypid, a.atttypmod),
                a.attidentity <> '' or coalesce(pg_get_expr(d.adbin, d.adrelid), '') like 'nextval(%'
                from pg_class c join pg_namespace n on n.oid = c.relnamespace
                join pg_attribute a on a.attrelid = c.oid and a.attnum > 0 and not a.attisdropped
                left join pg_attrdef d on d.adrelid = c.oid and d.adnum = a.attnum
                where c.relkind in ('r','v','m','p','f') and " + where + (name == null ? "" : " and c.relname = @n") +
                " order by c.relname, a.attnum", conn))
            {
                if (name != null) cmd.Parameters.AddWithValue("n", name);
                var seen = new HashSet<string>();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        TableInfo t;
                        string tn = r.GetString(0);
                        // The seen set compares names with case but Tables ignores it, so when
                        // PostgreSQL holds both Foo and foo, the table read later replaces the
                        // other. SQL Server's usual case-insensitive catalog cannot hold both
                        // names.
                        if (seen.Add(tn)) { t = new TableInfo { Name = tn }; Tables[tn] = t; }
                        else t = Tables[tn];
                        var col = new ColumnInfo { Name = r.GetString(1), Type = r.GetString(2) };
                        t.Columns.Add(col);
                        if (r.GetBoolean(3) && t.Identity == null) t.Identity = col.Name;
                        if (!ColumnNames.ContainsKey(col.Name)) ColumnNames[col.Name] = col.Name;
                    }
            }
        }

        // Creates the functions the translation relies on, once per database.
        public static void Prepare(NpgsqlConnection conn, string key)
        {
            lock (prepared) { if (prepared.Contains(key)) return; }
            using (var tx = conn.BeginTransaction())
            {
                using (var cmd = new NpgsqlCommand("select pg_advisory_xact_lock(734501)", conn, tx)) cmd.ExecuteNonQuery();
                using (var cmd = new NpgsqlCommand(HelperSql, conn, tx)) cmd.ExecuteNonQuery();
                tx.Commit();
            }
            lock (prepared) prepared.Add(key);
        }

        /// <summary>
        /// Two helpers differ from the T-SQL built-ins. ts_isnumeric accepts only plain decimal or
        /// exponent numbers, where SQL Server's ISNUMERIC also gives 1 for strings such as a lone
        /// currency sign. ts_datediff and ts_dateadd treat any part they do not list as
        /// milliseconds, where SQL Server rejects an unknown datepart.
        /// </summary>
        const string HelperSql = @"
create collation if not exists ts_ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
create or replace function ts_add(a text, b text) returns text language sql immutable as 'select a || b';
create or replace function ts_add(a numeric, b numeric) returns numeric language sql immutable as 'select a + b';
create or replace function ts_add(a bigint, b bigint) returns bigint language sql immutable as 'select a + b';
create or replace function ts_add(a integer, b integer) returns integer language sql immutable as 'select a + b';
create or replace function ts_add(a double precision, b double precision) returns double precision language sql immutable as 'select a + b';
create or replace function ts_add(a timestamp, b numeric) returns timestamp language sql immutable as 'select a + b * interval ''1 day''';
create or replace function ts_datediff(p text, a timestamp, b timestamp) returns integer language sql immutable as $$
select case lower(p)
 when 'year' then extract(year from b)::int - extract(year from a)::int
 when 'quarter' then (extract(year from b)::int - extract(year from a)::int) * 4 + extract(quarter from b)::int - extract(quarter from a)::int
 when 'month' then (extract(year from b)::int - extract(year from a)::int) * 12 + extract(month from b)::int - extract(month from a)::int
 when 'week' then ((b::date - extract(dow from b)::int) - (a::date - extract(dow from a)::int)) / 7
 when 'day' then b::date - a::date
 when 'dayofyear' then b::date - a::date
 when 'weekday' then b::date - a::date
 when 'hour' then ((extract(epoch from date_trunc('hour', b)) - extract(epoch from date_trunc('hour', a))) / 3600)::int
 when 'minute' then ((extract(epoch from date_trunc('minute', b)) - extract(epoch from date_trunc('minute', a))) / 60)::int
 when 'second' then (extract(epoch from date_trunc('second', b)) - extract(epoch from date_trunc('second', a)))::int
 else (extract(epoch from b - a) * 1000)::int end $$;
create or replace function ts_dateadd(p text, n numeric, d timestamp) returns timestamp language sql immutable as $$
select case lower(p)
 when 'year' then d + trunc(n)::int * interval '1 year'
 when 'quarter' then d + trunc(n)::int * interval '3 month'
 when 'month' then d + trunc(n)::int * interval '1 month'
 when 'week' then d + trunc(n)::int * interval '7 day'
 when 'day' then d + trunc(n)::int * interval '1 day'
 when 'hour' then d + trunc(n)::int * interval '1 hour'
 when 'minute' then d + trunc(n)::int * interval '1 minute'
 when 'second' then d + trunc(n)::int * interval '1 second'
 else d + trunc(n)::int * interval '1 millisecond' end $$;
create or replace function ts_datepart(p text, d timestamp) returns integer language sql immutable as $$
select case lower(p)
 when 'weekday' then extract(dow from d)::int + 1
 when 'dayofyear' then extract(doy from d)::int
 when 'week' then ((extract(doy from d)::int - 1 + extract(dow from date_trunc('year', d))::int) / 7) + 1
 when 'millisecond' then (extract(milliseconds from d)::int % 1000)
 else date_part(lower(p), d)::int end $$;
create or replace function ts_charindex(s text, t text, start integer default 1) returns integer language sql immutable as $$
select case when t is null or s is null then null when start <= 1 then strpos(t, s)
 else case when strpos(substr(t, start), s) = 0 then 0 else strpos(substr(t, start), s) + start - 1 end end $$;
create or replace function ts_isnumeric(s text) returns integer language sql immutable as $$
select case when s ~ '^\s*[-+]?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][-+]?[0-9]+)?\s*$' then 1 else 0 end $$;
create or replace function ts_isdate(s text) returns integer language plpgsql immutable as $$
begin perform s::timestamp; return case when s is null then 0 else 1 end; exception when others then return 0; end $$;
";
    }
}
