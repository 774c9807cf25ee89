/*
 * Collects named SQL parameters with their type, size and a value converted up front to match the
 * type. addParameter normalizes the name and the value and appends an Item. The list keeps
 * insertion order and exposes its items only internally, and clareParameters empties it for reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace COSystemLib.Base
{
    /// <summary>
    /// SQL 参数列表
    /// </summary>
    public class ParameterList
    {
        internal class Item
        {
            public string Name;
            public SqlDbType Type;
            public int Size;
            public object Value;
        }

        private List<Item> items = new List<Item>();

        internal List<Item> Items
        {
            get { return items; }
        }

        /// <summary>
        /// 增加参数，值按类型转换(空串的数字、日期参数为 NULL)
        /// </summary>
        public void addParameter(string name, SqlDbType type, int size, object value)
        {
            Item item = new Item();
            // A leading @ is added when missing, so "UserID" and "@UserID" end up as the same
            // name.
            item.Name = name.StartsWith("@") ? name : "@" + name;
            item.Type = type;
            item.Size = size;
            item.Value = ConvertValue(type, value);
            items.Add(item);
        }

        /// <summary>
        /// 清空参数
        /// </summary>
        public void clareParameters()
        {
            items.Clear();
        }

        private static object ConvertValue(SqlDbType type, object value)
        {
            // NULL and DBNull always become DBNull, whatever the type.
            if (value == null || value is DBNull)
                return DBNull.Value;
            CultureInfo ci = CultureInfo.InvariantCulture;
            switch (type)
            {
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.VarChar:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.NText:
                    // Text types keep strings untouched, empty ones included, unlike the numeric
                    // and date types below.
                    if (value is string)
                        return value;
                    if (value is DateTime)
                        return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", ci);
                    return Convert.ToString(value, ci);
            }
            string s = value as string;
            if (s != null)
            {
                s = s.Trim();
                // For all other types text is trimmed and blank text becomes NULL: " 2 " gives 2
                // and "" gives DBNull.
                if (s.Length == 0)
                    return DBNull.Value;
                value = s;
            }
            try
            {
                switch (type)
                {
                    case SqlDbType.BigInt: return Convert.ToInt64(value, ci);
                    case SqlDbType.Int: return Convert.ToInt32(value, ci);
                    case SqlDbType.SmallInt: return Convert.ToInt16(value, ci);
                    case SqlDbType.TinyInt: return Convert.ToByte(value, ci);
                    case SqlDbType.Bit:
                        // Convert.ToBoolean does not accept "1" or "0", so these two are mapped
                        // here.
                        if (s == "1") return true;
                        if (s == "0") return false;
                        return Convert.ToBoolean(value, ci);
                    case SqlDbType.Decimal:
                    case SqlDbType.Money:
                    case SqlDbType.SmallMoney: return Convert.ToDecimal(value, ci);
                    case SqlDbType.Float: return Convert.ToDouble(value, ci);
                    case SqlDbType.Real: return Convert.ToSingle(value, ci);
                    case SqlDbType.DateTime:
                    case SqlDbType.SmallDateTime:
                    case SqlDbType.Date:
                    case SqlDbType.DateTime2:
                        if (s != null)
                        {
                            DateTime d;
                            // Date text goes through the same formats as
                            // PublicFuction.CNullToDate; text that still does not parse is kept as
                            // a string.
                            return PublicFuction.TryParseDate(s, out d) ? (object)d : s;
                        }
                        return Convert.ToDateTime(value, ci);
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            // Failed conversions and types not listed above keep the trimmed value; for example,
            // an Int parameter given "3.5" keeps the string "3.5".
            return value;
        }
    }
}
