using System.Data;
using COSystemLib.Base;

namespace WyglClass.Rent
{
    /// <summary>
    /// 租赁合同的交接项(Wygl_Rent_ContractCheckItem)：ParentID 为 0 的是顶级交接项
    /// </summary>
    public class RentContractCheckItem : BusinessBase
    {
        public RentContractCheckItem()
            : base("Wygl_Rent_ContractCheckItem", "ID", "ID")
        {
        }

        /// <summary>
        /// 满足条件(a 为本表)的交接项(ID、ParentID、CheckItemName)，按 OrderID
        /// </summary>
        public DataTable Query(string where)
        {
            return GetTable("Select a.ID,a.ParentID,a.CheckItemName From Wygl_Rent_ContractCheckItem a Where 1=1 " + where + " Order By a.OrderID,a.ID", null);
        }
    }
}
