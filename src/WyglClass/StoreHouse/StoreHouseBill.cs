using System.Data;
using COSystemLib.Base;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 出入库单(Wygl_StoreHouse_Bill)；BusinessFlag 为业务类别，9005 为出库
    /// </summary>
    public class StoreHouseBill
    {
        /// <summary>
        /// 出入库单列表，新的在前；条件中 a 为单据
        /// </summary>
        public DataTable Query(string where)
        {
            return BusinessBase.GetTable(@"Select a.ID,a.BillNo,a.BusinessFlag,a.StoreHouseID,c.StoreHouseName,a.InOutOpDate
From Wygl_StoreHouse_Bill a Left Join Wygl_StoreHouse_StoreHouse c On c.ID=a.StoreHouseID
Where 1=1 " + where + " Order By a.InOutOpDate Desc,a.ID Desc", null);
        }
    }
}
