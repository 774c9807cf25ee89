using System.Data;
using COSystemLib.Base;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 采购申请单(Wygl_StoreHouse_ApplyBuyBill)；BuyType 1 日常、2 急购，BuyClass 为采购类别(参数 90100655)
    /// </summary>
    public class ApplyBuyBill
    {
        /// <summary>
        /// 可入库的申请单及申请部门；条件中 A 为申请单
        /// </summary>
        public DataTable QueryForInHouse(string where)
        {
            return BusinessBase.GetTable(@"Select A.ID,A.BillNo,A.BuyType,A.BuyClass,A.ApplyDate,A.DepartmentID,B.DepartmentName
From Wygl_StoreHouse_ApplyBuyBill A Left Join System_Department B On B.DepartmentID=A.DepartmentID
Where 1=1 " + where + " Order By A.ApplyDate Desc,A.ID Desc", null);
        }
    }
}
