/*
 * Lists per-employee welfare amounts and saves new ones from a delimited string. For each row,
 * UserSave logs the old and new amount and then replaces the stored row, so HR_SalaryUserWell
 * keeps one row per employee and item.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace HumanResourceLib.Salary
{
    /// <summary>
    /// 员工的福利金额(HR_SalaryUserWell，每人每项一行)，改动记入 HR_SalaryUserWellLog
    /// </summary>
    public class Welfare
    {
        /// <summary>
        /// 员工福利金额(A)；where 以 " And " 开头
        /// </summary>
        public DataTable UserWell(string where)
        {
            return BusinessBase.GetTable("Select A.* From HR_SalaryUserWell A Where 1=1 " + where + " Order By A.UserID,A.WellID", null);
        }

        /// <summary>
        /// 保存金额：行以 ζ 分隔，每行为 "UserID∝…§WellID∝…§Money∝…"
        /// </summary>
        public void UserSave(string rows)
        {
            foreach (string row in rows.Split('ζ'))
            {
                System.Collections.Hashtable ht = PublicFunction.Str2HashTable(row);
                // Rows without UserID or WellID are skipped, such as the empty segment after a
                // trailing ζ.
                if (ht["UserID"] == null || ht["WellID"] == null)
                    continue;
                ParameterList p = new ParameterList();
                p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["UserID"]));
                p.addParameter("@WellID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["WellID"]));
                p.addParameter("@Money", SqlDbType.Decimal, 0, PublicFuction.CNullToDec(ht["Money"]));
                p.addParameter("@CreateUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
                // The log insert runs before the delete, so its subquery still reads the old
                // Money. On a first save, OldMoney is logged as NULL.
                BusinessBase.Exec(@"Insert Into HR_SalaryUserWellLog(UserID,WellID,OldMoney,NewMoney,CreateUserID)
Select @UserID,@WellID,(Select Money From HR_SalaryUserWell Where UserID=@UserID And WellID=@WellID),@Money,@CreateUserID
Delete From HR_SalaryUserWell Where UserID=@UserID And WellID=@WellID
Insert Into HR_SalaryUserWell(UserID,WellID,Money) Values(@UserID,@WellID,@Money)", p);
            }
        }
    }
}
