/*
 * Returns one node's Crm_HouseInfo row by ID, with its tree fields (ParentID, AncestorID,
 * OrderStr, Level) and names; an unknown ID gives an empty table.
 */
using System.Data;
using COSystemLib.Base;

namespace LmglClass.Tomb
{
    /// <summary>
    /// 墓型与墓位结点
    /// </summary>
    public partial class RoomPattern
    {
        /// <summary>
        /// 结点的基本信息
        /// </summary>
        public DataTable GetHouseInfo(int houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, houseId);
            return BusinessBase.GetTable(@"Select ID,ResKind,ResID,ResName,OrderID,ResComment,ParentID,AncestorID,OrderStr,HouseName,PrecinctID,DepartmentID,Level,PinYin,PY
From Crm_HouseInfo Where ID=@ID", p);
        }
    }
}
