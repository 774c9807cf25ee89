using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工档案代码：部门缩写加顺序号
    /// </summary>
    public partial class FindUsers
    {
        /// <summary>
        /// 部门缩写(没有时为空串)
        /// </summary>
        public string GetdeptAbb(string departmentId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentId));
            DataTable dt = BusinessBase.GetTable("Select deptAbbreviation From System_Department Where DepartmentID=@DepartmentID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]).Trim() : "";
        }

        /// <summary>
        /// 部门的下一个档案代码：部门缩写加四位顺序号(该缩写已用的最大号加一)
        /// </summary>
        public string GetRecordCode(string departmentId)
        {
            string abb = GetdeptAbb(departmentId);
            ParameterList p = new ParameterList();
            p.addParameter("@Abb", SqlDbType.NVarChar, 50, abb);
            DataTable dt = BusinessBase.GetTable("Select RecordCode From System_Users Where RecordCode Like @Abb+'%'", p);
            int max = 0;
            foreach (DataRow dr in dt.Rows)
            {
                int n;
                if (int.TryParse(PublicFuction.CNullToStr(dr[0]).Substring(abb.Length), out n) && n > max)
                    max = n;
            }
            return abb + (max + 1).ToString("0000");
        }
    }
}
