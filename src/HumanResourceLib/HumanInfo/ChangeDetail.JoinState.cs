/*
 * Answers whether an employee's current status comes from joining or rejoining, using the latest
 * of their join, leave and rejoin records. It can also delete all of that employee's change
 * records.
 */
using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class ChangeDetail
    {
        /// <summary>
        /// 删除员工的全部变动记录
        /// </summary>
        public int delete(string userId)
        {
            // Every record for the employee is removed, whatever its type.
            return Exec("Delete From HR_ChangeDetail Where UserID=@UserID", EmployeeParam(userId)).Code;
        }

        /// <summary>
        /// 员工已入职：最近一次入职、离职或复职记录是入职
        /// </summary>
        public bool IsJoin(string userId)
        {
            return LastJoinType(userId) == 1;
        }

        /// <summary>
        /// 员工是复职的：最近一次入职、离职或复职记录是复职
        /// </summary>
        public bool IsReJoin(string userId)
        {
            return LastJoinType(userId) == 5;
        }

        private int LastJoinType(string userId)
        {
            // The latest record is chosen by the highest ID, not by date. Among TypeIDs 1, 4 and
            // 5, the IsJoin and IsReJoin checks treat 1 as a join and 5 as a rejoin.
            DataTable dt = GetTable("Select top 1 TypeID From HR_ChangeDetail Where UserID=@UserID And TypeID In (1,4,5) Order By ID Desc", EmployeeParam(userId));
            // An employee with none of these records gets 0, so both IsJoin and IsReJoin return
            // false.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt(dt.Rows[0][0]) : 0;
        }


        private static ParameterList EmployeeParam(string userId)
        {
            ParameterList p = new ParameterList();
            // The user ID is converted to a number here, so callers can pass it as text.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return p;
        }
    }
}
