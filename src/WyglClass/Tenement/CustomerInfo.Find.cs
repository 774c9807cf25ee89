using System.Data;
using COSystemLib.Base;

namespace WyglClass.Tenement
{
    public partial class CustomerInfo
    {
        /// <summary>
        /// 一个客户及其当前所有的房产(HouseID)
        /// </summary>
        public DataTable FindCustomer(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            return BusinessBase.GetTable(@"Select C.ID,C.CustomerName,S.HouseID From Wygl_Tenement_CustomerInfo C
Left Join Wygl_Tenement_Sales S On S.CustomerID=C.ID And S.TenementStatus='1' Where C.ID=@ID", p);
        }
    }
}
