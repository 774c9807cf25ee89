using System.Data;
using COSystemLib.Base;

namespace WyglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 一个房产结点
        /// </summary>
        public DataTable getHouseInfo(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            return GetTable("Select ID,HouseName,ResName,ResKind,ParentID,AncestorID From Crm_HouseInfo Where ID=@ID", p);
        }

        /// <summary>
        /// 房产及其当前业主(TenementStatus '1')
        /// </summary>
        public DataTable QueryHouseCustomer(long HouseID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, HouseID);
            return GetTable(@"Select H.ID,H.HouseName,H.ResName,C.ID As CustomerID,C.CustomerName From Crm_HouseInfo H
Left Join Wygl_Tenement_Sales S On S.HouseID=H.ID And S.TenementStatus='1' Left Join Wygl_Tenement_CustomerInfo C On C.ID=S.CustomerID Where H.ID=@ID", p);
        }
    }
}
