/*
 * Reads a user's calendar entries from Project_CalendarDaily, either for one day or from that day
 * onward. It can be limited to the given type IDs.
 */
using System;
using System.Data;
using COSystemLib.Base;

namespace ProjectManagerLib
{
    /// <summary>
    /// 日程(Project_CalendarDaily)：用户的日程，TypeID 为日程类别
    /// </summary>
    public class CalendarDaily : BusinessBase
    {
        public CalendarDaily()
            : base("Project_CalendarDaily", "ID", "ID")
        {
        }

        /// <summary>
        /// 用户的日程：action 01 为当天的全部日程，04 为今天起未来的日程(前 8 条)
        /// </summary>
        public DataTable findByDay(DateTime day, long userId, string action)
        {
            // Passes no types, so entries of every type are read.
            return findByDay(day, null, userId, action);
        }

        /// <summary>
        /// 同上，types 非空时只取这些类别(逗号分隔)
        /// </summary>
        public DataTable findByDay(DateTime day, string types, long userId, string action)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // DateTime.MinValue means today, and any time of day is dropped.
            p.addParameter("@Day", SqlDbType.DateTime, 0, day == DateTime.MinValue ? DateTime.Today : day.Date);
            // Action 04 keeps entries that begin on or after the day. Any other action keeps
            // entries that begin on that exact day.
            string where = action == "04" ? "DateDiff(dd,@Day,BeginDate)>=0" : "DateDiff(dd,BeginDate,@Day)=0";
            string list = IdString(types);
            if (list.Length > 0)
                where += " And TypeID In (" + list + ")";
            // Only action 04 is capped at 8 rows. Rows are ordered by begin date, then ID.
            return GetTable("Select " + (action == "04" ? "Top 8 " : "") + "ID,Topic,TypeID,BeginDate,EndDate From Project_CalendarDaily Where UserID=@UserID And "
                + where + " Order By BeginDate,ID", p);
        }
    }
}
