using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.Closing
{
    /// <summary>
    /// 月度结薪(HR_MonthClosing)：当前待结薪月份、结薪与最后一次结薪
    /// </summary>
    public partial class Closing
    {
        /// <summary>
        /// 最后一个已结薪的月份(EndDate 为其截止日期)
        /// </summary>
        public DataTable GetLastCloseMonth()
        {
            return BusinessBase.GetTable("Select Top 1 * From HR_MonthClosing Where IsClose=1 Order By EndDate Desc", null);
        }

        /// <summary>
        /// 当前待结薪的月份(CurCloseMonth)
        /// </summary>
        public DataTable GetCloseMonth()
        {
            return BusinessBase.GetTable("Select Top 1 ID, CloseMonth As CurCloseMonth, BeginDate, EndDate From HR_MonthClosing Where IsNull(IsClose,0)=0 Order By BeginDate", null);
        }

        /// <summary>
        /// 结薪：SaveString 中 ID 的月份关账，返回下一个待结薪月份
        /// </summary>
        public DataTable Close(string SaveString)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(PublicFunction.Str2HashTable(SaveString)["ID"]));
            p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
            BusinessBase.Exec("Update HR_MonthClosing Set IsClose=1, CloseUserID=@UserID, CloseDate=GetDate() Where ID=@ID", p);
            return GetCloseMonth();
        }
    }
}
