/*
 * Collects static helpers shared across the library: tolerant conversions from database values and
 * text, Chinese uppercase amounts, SQL and script text escaping, business code numbering over
 * System_CodeRole, and a reversible TripleDES string encryption. The conversions never throw on
 * bad input and fall back to 0, DateTime.MinValue or an empty string, and other helpers rely on
 * those fallbacks. Numbering takes two steps: GetRoleCode proposes a code without reserving it,
 * and ConfirmRoleCode moves the stored counter past the number used.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace COSystemLib.Base
{
    /// <summary>
    /// 公共函数：类型转换、提示、业务编码、加密
    /// </summary>
    public partial class PublicFuction
    {
        #region 类型转换
        public static string CNullToStr(object obj)
        {
            if (obj == null || obj is DBNull)
                return string.Empty;
            return obj.ToString();
        }

        public static int CNullToInt(object obj)
        {
            // Values outside the int range give 0, not a clipped or wrapped number: "5000000000"
            // gives 0.
            return (int)ToNumber(obj, int.MinValue, int.MaxValue);
        }

        public static long CNullToInt64(object obj)
        {
            return (long)ToNumber(obj, long.MinValue, long.MaxValue);
        }

        public static decimal CNullToDec(object obj)
        {
            if (obj == null || obj is DBNull)
                return 0;
            if (obj is decimal)
                return (decimal)obj;
            decimal d;
            // NumberStyles.Any with the invariant culture accepts signs, exponents and thousands
            // separators, so "1,234.5" parses to 1234.5. Anything unparsable gives 0.
            if (decimal.TryParse(obj.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                return d;
            return 0;
        }

        private static decimal ToNumber(object obj, decimal min, decimal max)
        {
            // Truncation goes toward zero before the range check: "3.9" gives 3 and "-2.7" gives
            // -2.
            decimal d = decimal.Truncate(CNullToDec(obj));
            if (d < min || d > max)
                return 0;
            return d;
        }

        /// <summary>
        /// 转为日期，无效时为 DateTime.MinValue
        /// </summary>
        public static DateTime CNullToDate(object obj)
        {
            if (obj == null || obj is DBNull)
                return DateTime.MinValue;
            if (obj is DateTime)
                return (DateTime)obj;
            DateTime d;
            // Text is parsed with TryParseDate, so every failure maps to MinValue rather than an
            // exception.
            return TryParseDate(obj.ToString(), out d) ? d : DateTime.MinValue;
        }

        /// <summary>
        /// 按格式输出日期，无效时为空串
        /// </summary>
        public static string CNullToDate(object obj, string format)
        {
            DateTime d = CNullToDate(obj);
            // MinValue counts as invalid here, so a genuine DateTime.MinValue also formats as an
            // empty string.
            if (d == DateTime.MinValue)
                return string.Empty;
            return d.ToString(format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 日期文本 yyyy-MM-dd，无效时为空串
        /// </summary>
        public static string CNullToDateString(object obj)
        {
            return CNullToDate(obj, "yyyy-MM-dd");
        }

        public static DateTime CStrToDate(string str)
        {
            return CNullToDate(str);
        }

        public static int CStrToInt(string str)
        {
            return CNullToInt(str);
        }

        public static long CStrToInt64(string str)
        {
            return CNullToInt64(str);
        }

        public static decimal CStrToDec(string str)
        {
            return CNullToDec(str);
        }

        public static short CStrToSnt(string str)
        {
            return (short)ToNumber(str, short.MinValue, short.MaxValue);
        }

        public static string CDateToStr(DateTime date)
        {
            // MinValue, the fallback of CNullToDate, prints as empty, so failed conversions show
            // nothing.
            if (date == DateTime.MinValue)
                return string.Empty;
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        internal static bool TryParseDate(string s, out DateTime d)
        {
            d = DateTime.MinValue;
            if (s == null)
                return false;
            s = s.Trim();
            if (s.Length == 0)
                return false;
            string[] formats = { "yyyy-MM-dd", "yyyy-M-d", "yyyy-MM-dd HH:mm:ss", "yyyy-M-d H:mm:ss", "yyyy-MM-dd HH:mm", "yyyy/M/d", "yyyy/M/d H:mm:ss", "yyyyMMdd", "yyyy-MM-ddTHH:mm:ss" };
            // Exact year-first formats are tried first so they parse the same on any server. The
            // current culture and then the invariant culture cover other layouts.
            if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                return true;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                return true;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
        }
        #endregion

        #region 金额大写
        private static readonly string cnDigits = "零壹贰叁肆伍陆柒捌玖";
        private static readonly string[] cnPosUnits = { "", "拾", "佰", "仟" };
        private static readonly string[] cnGroupUnits = { "", "万", "亿", "兆", "京" };

        /// <summary>
        /// 金额转中文大写，如 1005.5 -> 壹仟零伍元伍角整
        /// </summary>
        public string ToMoneyCN(decimal money)
        {
            if (money < 0)
                return "负" + ToMoneyCN(-money);
            // Rounding half away from zero to cents makes (money - yuan) * 100 a whole number:
            // 2.345 becomes 2.35, which is 35 cents, 3 jiao and 5 fen.
            money = Math.Round(money, 2, MidpointRounding.AwayFromZero);
            long yuan = (long)decimal.Truncate(money);
            int cents = (int)((money - yuan) * 100);
            int jiao = cents / 10, fen = cents % 10;
            if (yuan == 0 && cents == 0)
                return "零元整";
            StringBuilder sb = new StringBuilder();
            if (yuan > 0)
                sb.Append(IntToCN(yuan)).Append("元");
            // A 零 stands for a missing jiao only between yuan and fen: 1.05 gives 壹元零伍分, while
            // 0.05 gives just 伍分.
            if (jiao > 0)
                sb.Append(cnDigits[jiao]).Append("角");
            else if (yuan > 0 && fen > 0)
                sb.Append("零");
            if (fen > 0)
                sb.Append(cnDigits[fen]).Append("分");
            else
                sb.Append("整");
            return sb.ToString();
        }

        private static string IntToCN(long n)
        {
            string s = n.ToString(CultureInfo.InvariantCulture);
            StringBuilder sb = new StringBuilder();
            // zero remembers skipped zeros so that one 零 is written before the next nonzero digit.
            // groupHasDigit lets a group unit appear only when its four-digit group had a nonzero
            // digit.
            bool zero = false, groupHasDigit = false;
            for (int i = 0; i < s.Length; i++)
            {
                int pos = s.Length - 1 - i;
                int d = s[i] - '0';
                if (d == 0)
                    zero = true;
                else
                {
                    if (zero && sb.Length > 0)
                        sb.Append("零");
                    zero = false;
                    sb.Append(cnDigits[d]).Append(cnPosUnits[pos % 4]);
                    groupHasDigit = true;
                }
                // Group units follow the last digit of each four-digit group: 100000 gives 壹拾万 and
                // 10001 gives 壹万零壹. A long has at most 19 digits, so pos / 4 stays within the five
                // group units.
                if (pos % 4 == 0 && groupHasDigit)
                {
                    sb.Append(cnGroupUnits[pos / 4]);
                    groupHasDigit = false;
                }
            }
            return sb.ToString();
        }
        #endregion

        #region SQL 文本
        /// <summary>
        /// SQL 字符串常量中的单引号转义
        /// </summary>
        public static string CStrToSqlStr(string str)
        {
            // Only quotes are doubled, so the result belongs between quotes in SQL: O'Neil becomes
            // O''Neil.
            return str == null ? string.Empty : str.Replace("'", "''");
        }

        /// <summary>
        /// 逗号分隔的列表转为 IN 列表内容：'a','b'；空串返回空串
        /// </summary>
        public static string FormatIN(string str)
        {
            if (str == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (string s in str.Split(','))
            {
                string v = s.Trim();
                if (v.Length == 0)
                    continue;
                // One pair of surrounding quotes is removed before escaping, so items already
                // quoted are not quoted twice: "a, 'b',,c'd" gives 'a','b','c''d'.
                if (v.Length > 1 && v.StartsWith("'") && v.EndsWith("'"))
                    v = v.Substring(1, v.Length - 2);
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append("'").Append(v.Replace("'", "''")).Append("'");
            }
            return sb.ToString();
        }

        public static string FormatStrIN(string str)
        {
            return FormatIN(str);
        }
        #endregion

        #region 客户端提示
        /// <summary>
        /// 输出 alert 脚本
        /// </summary>
        public static void PopMsg(string msg)
        {
            HttpContext.Current.Response.Write("<script language=\"javascript\">alert('" + JsStr(msg) + "');</script>");
        }

        internal static string JsStr(string s)
        {
            if (s == null)
                return string.Empty;
            // Backslashes are escaped first so the later escapes are not doubled. "</" is broken
            // up so a message containing </script> does not end the script element.
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
        }
        #endregion

        #region 业务编码(System_CodeRole)
        /// <summary>
        /// 取业务编码，格式为 前缀&amp;流水号&amp;后缀(未占用，确认后才占用)
        /// </summary>
        public static string GetRoleCode(string ruleId)
        {
            return GetRoleCode(null, ruleId);
        }

        /// <summary>
        /// 取业务编码，前缀与后缀中的 {键} 以 have 中的值替换
        /// </summary>
        public static string GetRoleCode(Hashtable have, string ruleId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, ruleId);
            DataTable dt = BusinessBase.GetTable("Select Prefix,Length,Postfix,BeginNo,CodeRole From System_CodeRole Where ID=@ID", p);
            // A missing rule yields "&&", which splits into three empty parts; ConfirmRoleCode
            // then returns an empty string.
            if (dt.Rows.Count == 0)
                return "&&";
            DataRow dr = dt.Rows[0];
            string prefix = CNullToStr(dr["Prefix"]);
            string postfix = CNullToStr(dr["Postfix"]);
            string role = CNullToStr(dr["CodeRole"]).Trim();
            // CodeRole is used as a DateTime format only when it contains yy, MM or dd, and the
            // current date text is then appended to the prefix.
            if (role.IndexOf("yy") >= 0 || role.IndexOf("MM") >= 0 || role.IndexOf("dd") >= 0)
                prefix += DateTime.Now.ToString(role, CultureInfo.InvariantCulture);
            if (have != null)
            {
                foreach (DictionaryEntry de in have)
                {
                    // Keys are replaced as plain text after the date part is appended, so a key
                    // must appear in the prefix or postfix exactly as given, such as "{Dept}".
                    prefix = prefix.Replace(de.Key.ToString(), CNullToStr(de.Value));
                    postfix = postfix.Replace(de.Key.ToString(), CNullToStr(de.Value));
                }
            }
            long no = CNullToInt64(dr["BeginNo"]);
            if (no <= 0)
                no = 1;
            int len = CNullToInt(dr["Length"]);
            // Nothing is reserved here. Prefix "HT", BeginNo 7 and Length 4 give "HT&0007&", and a
            // second call before confirmation returns the same code. A BeginNo of 0 or less starts
            // at 1.
            return prefix + "&" + no.ToString().PadLeft(len > 0 ? len : 1, '0') + "&" + postfix;
        }

        /// <summary>
        /// 确认(占用)业务编码
        /// </summary>
        public static string ConfirmRoleCode(string ruleId)
        {
            return ConfirmRoleCode(ruleId, null, null, null);
        }

        /// <summary>
        /// 确认(占用)业务编码：流水号之后才可再分配；不给流水号时占用当前编码。返回完整编码
        /// </summary>
        public static string ConfirmRoleCode(string ruleId, string prefix, string no, string postfix)
        {
            // When no usable number is given, the currently proposed code is taken, with no {key}
            // replacements because GetRoleCode is called without a table.
            if (CNullToInt64(no) <= 0)
            {
                string[] parts = GetRoleCode(ruleId).Split('&');
                prefix = parts[0];
                no = parts[1];
                postfix = parts[2];
                if (no.Length == 0)
                    return string.Empty;
            }
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, ruleId);
            p.addParameter("@No", SqlDbType.BigInt, 0, CNullToInt64(no));
            // The counter only moves forward: with BeginNo 7, confirming 7 stores 8, while
            // confirming 5 changes nothing because 7 <= 5 is false.
            BusinessBase.Exec("Update System_CodeRole Set BeginNo=@No+1 Where ID=@ID And IsNull(BeginNo,0)<=@No", p);
            // The returned code has no & separators, and no keeps the form it was given, so "0007"
            // stays padded.
            return CNullToStr(prefix) + no + CNullToStr(postfix);
        }
        #endregion

        #region 加密
        private static readonly byte[] cryptKey = Encoding.ASCII.GetBytes("CoSys#Web@Conn!Key$2011*");
        private static readonly byte[] cryptIV = Encoding.ASCII.GetBytes("CoSys$IV");

        /// <summary>
        /// 加密(TripleDES，十六进制输出，同一输入结果相同)
        /// </summary>
        public static string Encrypt(string str)
        {
            if (str == null)
                return null;
            // The fixed key and IV make the output the same for the same input. TripleDES pads to
            // whole 8-byte blocks, so the hex text is always a multiple of 16 characters.
            using (TripleDES des = TripleDES.Create())
            using (ICryptoTransform t = des.CreateEncryptor(cryptKey, cryptIV))
            {
                byte[] data = Encoding.UTF8.GetBytes(str);
                return ToHex(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密；不是本系统的密文时原样返回
        /// </summary>
        public static string Decrypt(string str)
        {
            // Text whose length is not a multiple of 16 cannot have come from Encrypt, so it is
            // returned unchanged without any attempt to decrypt.
            if (string.IsNullOrEmpty(str) || str.Length % 16 != 0)
                return str;
            byte[] data = FromHex(str);
            if (data == null)
                return str;
            try
            {
                string plain;
                using (TripleDES des = TripleDES.Create())
                using (ICryptoTransform t = des.CreateDecryptor(cryptKey, cryptIV))
                {
                    // A throwing UTF-8 decoder turns invalid bytes into an ArgumentException,
                    // caught below, instead of replacement characters.
                    plain = new UTF8Encoding(false, true).GetString(t.TransformFinalBlock(data, 0, data.Length));
                }
                // Re-encrypting and comparing rejects text that happens to decrypt but was not
                // produced by Encrypt. The comparison ignores case because the hex input may be
                // lower case.
                if (!string.Equals(Encrypt(plain), str, StringComparison.OrdinalIgnoreCase))
                    return str;
                return plain;
            }
            catch (CryptographicException)
            {
                return str;
            }
            catch (ArgumentException)
            {
                return str;
            }
        }

        internal static string ToHex(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        internal static byte[] FromHex(string s)
        {
            // An odd length or any non-hex character gives null, which Decrypt treats as plain
            // text.
            if (s.Length % 2 != 0)
                return null;
            byte[] data = new byte[s.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                int hi = HexValue(s[2 * i]), lo = HexValue(s[2 * i + 1]);
                if (hi < 0 || lo < 0)
                    return null;
                data[i] = (byte)(hi * 16 + lo);
            }
            return data;
        }

        private static int HexValue(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'A' && c <= 'F') return c - 'A' + 10;
            if (c >= 'a' && c <= 'f') return c - 'a' + 10;
            return -1;
        }
        #endregion
    }
}
