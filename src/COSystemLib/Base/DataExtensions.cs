/*
 * Adds extension shortcuts over PublicFuction conversions for tables, strings and dates, so the
 * same NULL and MinValue rules apply when these are called as methods.
 */
using System;
using System.Data;
using System.Text;

namespace COSystemLib.Base
{
    /// <summary>
    /// 扩展方法：列值拼串、类型转换
    /// </summary>
    public static class DataExtensions
    {
        /// <summary>
        /// 某列各行的值，以逗号分隔
        /// </summary>
        public static string Table2Str(this DataTable dt, string column)
        {
            StringBuilder sb = new StringBuilder();
            // Values are joined with commas and no trailing separator. NULL cells add an empty
            // item, so rows 1, NULL, 3 give "1,,3".
            foreach (DataRow dr in dt.Rows)
                sb.Append(sb.Length == 0 ? "" : ",").Append(PublicFuction.CNullToStr(dr[column]));
            return sb.ToString();
        }

        public static long CNullToInt64(this string str)
        {
            return PublicFuction.CNullToInt64(str);
        }

        /// <summary>
        /// 日期转为 yyyy-MM-dd，空值为空串
        /// </summary>
        public static string CDateToStr(this object obj)
        {
            // Blank text returns empty at once; unparsable text becomes MinValue and so also comes
            // back empty.
            if (obj == null || obj is DBNull || obj.ToString().Trim().Length == 0)
                return string.Empty;
            return PublicFuction.CDateToStr(PublicFuction.CNullToDate(obj));
        }

        public static string CDateToStr(this DateTime date)
        {
            return PublicFuction.CDateToStr(date);
        }
    }
}
