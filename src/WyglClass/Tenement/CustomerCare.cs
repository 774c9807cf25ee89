using System.Data;
using COSystemLib.Base;

namespace WyglClass.Tenement
{
    /// <summary>
    /// 客户关怀(Wygl_Tenement_CustomerCare)：CareType 为关怀类别，CareDate 为应关怀的日期，IsDone 为已关怀
    /// </summary>
    public class CustomerCare : BusinessBase
    {
        public CustomerCare()
            : base("Wygl_Tenement_CustomerCare", "ID", "ID")
        {
        }

        /// <summary>
        /// 某类别本月内待关怀的客户数
        /// </summary>
        public int GetCustomerCareCountForContract(string careType)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@CareType", SqlDbType.Int, 0, PublicFuction.CStrToInt(careType));
            return PublicFuction.CNullToInt(GetTable("Select Count(*) From Wygl_Tenement_CustomerCare Where CareType=@CareType And IsDone=0 And DateDiff(mm,GetDate(),CareDate)=0", p).Rows[0][0]);
        }
    }
}
