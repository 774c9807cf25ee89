using System.Data;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace HumanResourceLib.Closing
{
    /// <summary>
    /// 月度结薪(HR_MonthClosing)：已关账的月份
    /// </summary>
    public partial class Closing
    {
        /// <summary>
        /// 最近关账的月份(CurCloseMonth)，没有时无行
        /// </summary>
        public DataTable GetCloseMonth()
        {
            return BusinessBase.GetTable("Select Top 1 CloseMonth As CurCloseMonth From HR_MonthClosing Order By CloseMonth Desc", null);
        }

        /// <summary>
        /// 关账：键 CloseMonth(yyyy-MM)，返回 Code(100 成功)
        /// </summary>
        public DataTable Close(string saveString)
        {
            System.Collections.Hashtable ht = PublicFunction.Str2HashTable(saveString);
            ParameterList p = new ParameterList();
            p.addParameter("@CloseMonth", SqlDbType.VarChar, 0, PublicFuction.CNullToStr(ht["CloseMonth"]));
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            return BusinessBase.GetTable(@"Insert Into HR_MonthClosing(CloseMonth,CloseUserID,CloseTime) Values(@CloseMonth,@UserID,GetDate())
Select 100 As Code,@CloseMonth As CurCloseMonth", p);
        }
    }
}
