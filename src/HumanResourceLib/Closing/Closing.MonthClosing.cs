/*
 * Manages monthly payroll closing periods in HR_MonthClosing. Add creates consecutive periods
 * after the last one set. GetCloseMonth finds the earliest open period. Close closes only that
 * period, and Del removes open periods. Periods are chained: each starts the day after the
 * previous one ends, so they must be added in month order. Closing also goes in month order,
 * because Close rejects any ID other than the one GetCloseMonth picks. Every change writes a row
 * to HR_MonthClosingLog through AddLog, stamped with the current user.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.Closing
{
    /// <summary>
    /// 月度结薪(HR_MonthClosing)：按月的结薪期间(CloseMonth yyyyMM，起止日期)，依次关账；已关账的月份不能删除、不能再关账
    /// </summary>
    public partial class Closing
    {
        /// <summary>
        /// Shared base query that callers extend with " And ..." conditions. IsDel is 1 only for
        /// periods not yet closed. CurCloseMonth repeats CloseMonth.
        /// </summary>
        private const string Select = @"Select A.ID,A.CloseMonth,A.CloseMonth As CurCloseMonth,A.BeginDate,A.EndDate,A.IsClose,A.CloseUserID,A.CloseTime,
U.UserName As CloseUserName,Case When IsNull(A.IsClose,0)=1 Then 0 Else 1 End As IsDel
From HR_MonthClosing A Left Join System_Users U On U.UserID=A.CloseUserID Where 1=1 ";

        /// <summary>
        /// 当前要关账的月份：最早的未关账期间；都已关账时为上次关账月份的下一月(尚未设置，没有 ID)，起于上一期间结束的次日
        /// </summary>
        public DataTable GetCloseMonth()
        {
            // Open periods sort by the yyyyMM string, so the first row is the earliest unclosed
            // month.
            DataTable dt = BusinessBase.GetTable("Select Top 1 * From (" + Select + " And IsNull(A.IsClose,0)=0) T Order By CloseMonth", null);
            // The last closed month is read only when no open period exists. If nothing is closed
            // either, the empty table is returned.
            DataTable last = dt.Rows.Count == 0 ? GetLastCloseMonth() : null;
            if (last != null && last.Rows.Count > 0)
            {
                // The synthesized row leaves ID null, and Close uses that null to refuse closing.
                // Example: last closed 202312 ending 2023-12-25 gives CloseMonth 202401 starting
                // 2023-12-26. EndDate stays empty.
                DataRow row = dt.NewRow();
                row["CloseMonth"] = row["CurCloseMonth"] = DateTime.ParseExact(last.Rows[0]["CloseMonth"].ToString(), "yyyyMM", null).AddMonths(1).ToString("yyyyMM");
                row["BeginDate"] = PublicFuction.CNullToDate(last.Rows[0]["EndDate"]).AddDays(1);
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 最后关账的月份
        /// </summary>
        public DataTable GetLastCloseMonth()
        {
            return BusinessBase.GetTable("Select Top 1 * From (" + Select + " And A.IsClose=1) T Order By CloseMonth Desc", null);
        }

        /// <summary>
        /// 已设的最后一个期间
        /// </summary>
        public DataTable GetLastClosing()
        {
            return BusinessBase.GetTable("Select Top 1 * From (" + Select + ") T Order By CloseMonth Desc", null);
        }

        public DataTable Query(string condition)
        {
            return BusinessBase.GetTable(Select + condition + " Order By A.CloseMonth Desc", null);
        }

        public DataTable Log(string condition)
        {
            return BusinessBase.GetTable(@"Select A.*,U.UserName From HR_MonthClosingLog A Left Join System_Users U On U.UserID=A.UserID
Where 1=1 " + condition + " Order By A.ID Desc", null);
        }

        /// <summary>
        /// 关账：SaveString 的 ID 为当前要关账的期间；返回一行 Code(1 成功，-1 不能关账)、Summary
        /// </summary>
        public DataTable Close(string SaveString)
        {
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            DataTable cur = GetCloseMonth();
            ReturnCode rc = new ReturnCode(1, "关账成功");
            // Refuses when there is nothing to close or the next month exists only as the
            // synthesized row with no ID.
            if (cur.Rows.Count == 0 || cur.Rows[0]["ID"] == DBNull.Value)
                rc = new ReturnCode(-1, "没有可以关账的月份");
            else if (PublicFuction.CNullToStr(cur.Rows[0]["ID"]) != PublicFuction.CNullToStr(ht["ID"]))
                rc = new ReturnCode(-1, "只能关账最早未关账的月份" + cur.Rows[0]["CloseMonth"]);
            else
            {
                ParameterList p = new ParameterList();
                p.addParameter("@ID", SqlDbType.BigInt, 0, cur.Rows[0]["ID"]);
                p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
                // The IsClose=0 guard keeps a period closed only once, even if two requests race
                // past the check above.
                BusinessBase.Exec("Update HR_MonthClosing Set IsClose=1,CloseUserID=@UserID,CloseTime=GetDate() Where ID=@ID And IsNull(IsClose,0)=0", p);
                AddLog(cur.Rows[0]["CloseMonth"].ToString(), "关账", PublicFuction.CNullToDate(cur.Rows[0]["BeginDate"], "yyyy-MM-dd") + "至" + PublicFuction.CNullToDate(cur.Rows[0]["EndDate"], "yyyy-MM-dd"));
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("Code", typeof(int));
            dt.Columns.Add("Summary");
            dt.Rows.Add(rc.Code, rc.Summary);
            return dt;
        }

        /// <summary>
        /// 增加期间：BeginMonth 至 EndMonth(yyyy-MM)的各月，每月止于 CloseDay 日(0 为月末)，起于上一期间的次日(首个期间起于 BeginDate)；
        /// 已有的月份和已关账月份之前的月份不能增加
        /// </summary>
        public ReturnCode Add(string SaveString)
        {
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            // Both month inputs are normalized to a first-of-month date, e.g. "2024-03" becomes
            // "202403", then "2024-03-01".
            DateTime month = PublicFuction.CNullToDate(PublicFuction.CNullToStr(ht["BeginMonth"]).Replace("-", "").PadRight(6, '0').Insert(4, "-") + "-01");
            DateTime last = PublicFuction.CNullToDate(PublicFuction.CNullToStr(ht["EndMonth"]).Replace("-", "").PadRight(6, '0').Insert(4, "-") + "-01");
            int closeDay = PublicFuction.CNullToInt(ht["CloseDay"]);
            // The request is rejected when the start month's year is before 1900 or the end month
            // precedes the start. As a result, the loop below runs at least once.
            if (month.Year < 1900 || last < month)
                return new ReturnCode(-1, "月份有误");
            DataTable prev = GetLastClosing();
            DateTime begin = PublicFuction.CNullToDate(ht["BeginDate"]);
            if (prev.Rows.Count > 0)
            {
                // The months compare as yyyyMM strings. New months must come after the last period
                // already set, whether that period is open or closed.
                if (string.Compare(prev.Rows[0]["CloseMonth"].ToString(), month.ToString("yyyyMM")) >= 0)
                    return new ReturnCode(-1, month.ToString("yyyyMM") + "月已设置或在已设置的月份之前");
                // When a period already exists, chaining takes over and the caller's BeginDate is
                // ignored.
                begin = PublicFuction.CNullToDate(prev.Rows[0]["EndDate"]).AddDays(1);
            }
            // The first-ever period with no usable BeginDate starts on the first of its month.
            if (begin.Year < 1900)
                begin = month;
            string months = "";
            for (; month <= last; month = month.AddMonths(1))
            {
                int days = DateTime.DaysInMonth(month.Year, month.Month);
                // closeDay outside 1..days-1 means month end. For example, closeDay 25 in March
                // 2024 gives 2024-03-25, and closeDay 31 in February 2024 gives 2024-02-29.
                DateTime end = month.AddDays((closeDay > 0 && closeDay < days ? closeDay : days) - 1);
                ParameterList p = new ParameterList();
                p.addParameter("@CloseMonth", SqlDbType.VarChar, 6, month.ToString("yyyyMM"));
                p.addParameter("@BeginDate", SqlDbType.DateTime, 0, begin);
                p.addParameter("@EndDate", SqlDbType.DateTime, 0, end);
                p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
                BusinessBase.Exec("Insert Into HR_MonthClosing(CloseMonth,BeginDate,EndDate,IsClose,CreateUserID,CreateTime) Values(@CloseMonth,@BeginDate,@EndDate,0,@UserID,GetDate())", p);
                months += month.ToString("yyyyMM") + ";";
                // The next month starts the day after this one ends, e.g. 2024-03-26.
                begin = end.AddDays(1);
            }
            // The log is keyed by the first month added, and the remark lists all months, e.g.
            // "202403;202404;".
            AddLog(months.Substring(0, 6), "新增", months);
            return new ReturnCode(1, "保存成功");
        }

        /// <summary>
        /// 删除期间(ID 以逗号分隔)：已关账的不能删除
        /// </summary>
        public ReturnCode Del(string ID)
        {
            string ids = "";
            // Entries that don't convert to a positive number are dropped, so only numeric IDs
            // reach the IN list.
            foreach (string id in (ID ?? "").Split(','))
                if (PublicFuction.CNullToInt64(id) > 0)
                    ids += (ids.Length > 0 ? "," : "") + PublicFuction.CNullToInt64(id);
            if (ids.Length == 0)
                return new ReturnCode(-1, "请选择要删除的月份");
            DataTable dt = Query(" And A.ID IN(" + ids + ")");
            string months = "";
            foreach (DataRow dr in dt.Rows)
            {
                // One closed period in the selection refuses the whole batch before anything is
                // deleted.
                if (PublicFuction.CNullToInt(dr["IsClose"]) == 1)
                    return new ReturnCode(-1, dr["CloseMonth"] + "月已关账，不能删除");
                months += dr["CloseMonth"] + ";";
            }
            // The IsClose guard is repeated in the delete itself, so a period closed after the
            // check above survives.
            BusinessBase.Exec("Delete From HR_MonthClosing Where IsNull(IsClose,0)=0 And ID IN(" + ids + ")", null);
            if (dt.Rows.Count > 0)
                AddLog(dt.Rows[0]["CloseMonth"].ToString(), "删除", months);
            return new ReturnCode(1, "删除成功");
        }

        private void AddLog(string month, string action, string remark)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@CloseMonth", SqlDbType.VarChar, 6, month);
            p.addParameter("@ActionName", SqlDbType.VarChar, 50, action);
            p.addParameter("@Remark", SqlDbType.VarChar, 2000, remark);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
            BusinessBase.Exec("Insert Into HR_MonthClosingLog(CloseMonth,ActionName,Remark,UserID,CreateTime) Values(@CloseMonth,@ActionName,@Remark,@UserID,GetDate())", p);
        }
    }
}
