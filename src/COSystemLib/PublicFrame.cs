/*
 * Holds two page helpers: a static translator that turns a client's §-separated filter string into
 * SQL And clauses, and a per-session check for the super operator. FormatCondition matches each
 * item against ConditionItem, drops items that do not match, have an empty value or fail to parse,
 * and renders the rest by type.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace COSystemLib
{
    /// <summary>
    /// 页面框架的公共处理
    /// </summary>
    public class PublicFrame
    {
        /// <summary>
        /// 一个查询条件：别名_字段_类型_运算符_值，类型 I 数字、D 日期(按日比较)、S 文字
        /// </summary>
        private static Regex ConditionItem = new Regex(@"^(\w*?)_(\w+?)_([IDS])_(=|<>|>=|<=|>|<|like)_(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        /// <summary>
        /// 把客户端的查询条件(各项以§结束)转为 SQL 条件，如 "A_MeterKind_I_=_1§" 转为 " And A.MeterKind = 1"
        /// </summary>
        public static string FormatCondition(string Condition)
        {
            StringBuilder sb = new StringBuilder();
            // Null input counts as empty; the empty piece after the final § fails the pattern and
            // is skipped.
            foreach (string item in (Condition ?? "").Split('§'))
            {
                Match m = ConditionItem.Match(item);
                if (!m.Success || m.Groups[5].Value.Length == 0)
                    continue;
                // An empty alias leaves the field unqualified: "_Name_S_like_ab§" yields " And
                // Name like '%ab%'".
                string field = (m.Groups[1].Value.Length > 0 ? m.Groups[1].Value + "." : "") + m.Groups[2].Value;
                string op = m.Groups[4].Value, value = m.Groups[5].Value;
                switch (m.Groups[3].Value.ToUpper())
                {
                    case "I":
                        decimal d;
                        if (!decimal.TryParse(value, out d))
                            continue;
                        // The parsed decimal is written back, so only a number reaches the SQL;
                        // its text follows the current culture.
                        sb.Append(" And " + field + " " + op + " " + d);
                        break;
                    case "D":
                        System.DateTime t;
                        if (!System.DateTime.TryParse(value, out t))
                            continue;
                        // Both sides are cut to yyyy-MM-dd (style 120), so the comparison ignores
                        // the time of day.
                        sb.Append(" And convert(varchar(10)," + field + ",120) " + op + " '" + t.ToString("yyyy-MM-dd") + "'");
                        break;
                    default:
                        // Single quotes are doubled before the value is quoted; like wraps the
                        // value in % on both sides for a contains match.
                        value = value.Replace("'", "''");
                        sb.Append(" And " + field + " " + op + (op.ToLower() == "like" ? " '%" + value + "%'" : " '" + value + "'"));
                        break;
                }
            }
            return sb.ToString();
        }

        private System.Web.SessionState.HttpSessionState session;

        public PublicFrame(System.Web.SessionState.HttpSessionState Session)
        {
            session = Session;
        }

        /// <summary>
        /// 当前用户是否超级操作员(系统管理员，UserID 为 1)：可见全部房产
        /// </summary>
        public bool IsSuperOperator()
        {
            // UserID is compared as text, so only the exact string 1 counts; with no session the
            // answer is false.
            return session != null && Base.PublicFuction.CNullToStr(session["UserID"]) == "1";
        }
    }
}
