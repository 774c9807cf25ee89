/*
 * Lists the plans of one department that run during a given month.
 */
using System.Data;
using COSystemLib.Base;

namespace ProjectManagerLib
{
    /// <summary>
    /// 部门计划(Project_DepPlanning)
    /// </summary>
    public class DepPlanning : BusinessBase
    {
        public DepPlanning()
            : base("Project_DepPlanning", "ID", "ID")
        {
        }

        /// <summary>
        /// 部门在某年某月内进行的计划：Content、StartDate、finalDate、JoinPerName；condition 为附加条件(以 " And ..." 开头)
        /// </summary>
        public DataTable findby(string year, string month, string departmentId, string condition)
        {
            ParameterList p = new ParameterList();
            // Year and month become the first day of that month. Only months are compared, so a
            // plan matches when the month lies between its start and final months, inclusive.
            // Example: a plan from March to May matches March, April and May.
            p.addParameter("@Month", SqlDbType.DateTime, 0, new System.DateTime(PublicFuction.CStrToInt(year), PublicFuction.CStrToInt(month), 1));
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentId));
            // condition is added exactly as written, so it must be empty or begin with And.
            return GetTable(@"Select ID,Content,Convert(varchar(10),StartDate,120) As StartDate,Convert(varchar(10),FinalDate,120) As finalDate,JoinPerName
From Project_DepPlanning Where DepartmentID=@DepartmentID And DateDiff(mm,StartDate,@Month)>=0 And DateDiff(mm,@Month,FinalDate)>=0 " + condition + " Order By StartDate,ID", p);
        }
    }
}
