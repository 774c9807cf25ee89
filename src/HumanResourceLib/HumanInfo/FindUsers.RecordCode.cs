/*
 * Builds file numbers for staff from a department's abbreviation plus a four-digit sequence,
 * checks whether a number is already used, and works out years of service. GetRecordCode depends
 * on GetdeptAbb, and every id-based query binds its id through the Id helper as @ID.
 */
using System;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工查询(System_Users A，部门 B)与档案编号、工龄
    /// </summary>
    public partial class FindUsers
    {

        /// <summary>
        /// 部门缩写代码
        /// </summary>
        public string GetdeptAbb(string departmentId)
        {
            // A missing department or NULL abbreviation gives an empty string. Surrounding spaces
            // are trimmed, so the prefix matches the stored codes.
            DataTable dt = BusinessBase.GetTable("Select deptAbbreviation From System_Department Where DepartmentID=@ID", Id(departmentId));
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]).Trim() : string.Empty;
        }

        /// <summary>
        /// 档案编号：部门缩写加该缩写下已用的最大序号加一(4 位)
        /// </summary>
        public string GetRecordCode(string departmentId)
        {
            string abb = GetdeptAbb(departmentId);
            ParameterList p = new ParameterList();
            // @Abb is the plain prefix, and the query adds the % wildcard, so all codes starting
            // with it are read.
            p.addParameter("@Abb", SqlDbType.VarChar, 0, abb);
            DataTable dt = BusinessBase.GetTable("Select RecordCode From System_Users Where RecordCode Like @Abb+'%'", p);
            int max = 0;
            foreach (DataRow dr in dt.Rows)
            {
                int n;
                // The text after the prefix must parse as an integer. Codes like "HRA01" are
                // skipped, and with an empty prefix the whole code is parsed.
                if (int.TryParse(dr[0].ToString().Substring(abb.Length), out n) && n > max)
                    max = n;
            }
            // Example: prefix "HR" with codes "HR0007" and "HR0012" gives max 12 and returns
            // "HR0013". With no matching codes, it returns "HR0001". Numbers above 9999 simply get
            // more digits.
            return abb + (max + 1).ToString("0000");
        }

        /// <summary>
        /// 档案编号已被其他员工使用的人数
        /// </summary>
        public string CheckRecordCode(string recordCode, string userId)
        {
            // The user's own row is excluded through @ID, so re-saving an unchanged code counts 0.
            // A null code is compared as an empty string.
            ParameterList p = Id(userId);
            p.addParameter("@Code", SqlDbType.VarChar, 0, recordCode ?? string.Empty);
            return BusinessBase.GetTable("Select Count(*) From System_Users Where RecordCode=@Code And UserID<>@ID", p).Rows[0][0].ToString();
        }

        /// <summary>
        /// 工龄(年)：从参加工作(无则入职)到今天
        /// </summary>
        public string GetWorkYear(long userId)
        {
            // joinWorkDate is used when set, otherwise WorkDate. No user row or both dates NULL
            // gives "0".
            DataTable dt = BusinessBase.GetTable("Select IsNull(joinWorkDate,WorkDate) From System_Users Where UserID=@ID", Id(userId.ToString()));
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value)
                return "0";
            DateTime from = (DateTime)dt.Rows[0][0];
            // The calendar-year difference is reduced by one when this year's anniversary has not
            // come yet. Example: started in September 14 years ago and today is in June, so 14
            // becomes 13.
            int years = DateTime.Today.Year - from.Year;
            if (from.Date > DateTime.Today.AddYears(-years))
                years--;
            // A start date in the future would give a negative count, which is returned as "0".
            return years < 0 ? "0" : years.ToString();
        }

        private static ParameterList Id(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            return p;
        }
    }
}
