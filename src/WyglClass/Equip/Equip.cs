/*
 * Data access for equipment rows, with BusinessBase set to the table and ID key, and a search that
 * takes raw SQL conditions.
 */
using System.Data;
using COSystemLib.Base;

namespace WyglClass.Equip
{
    /// <summary>
    /// 设备(Wygl_Equip_Equip)：EquipID 设备编号，ClassID 设备分类，HouseID 所在房产
    /// </summary>
    public class Equip : BusinessBase
    {
        public Equip()
            : base("Wygl_Equip_Equip", "ID", "ID")
        {
        }

        /// <summary>
        /// 满足条件的设备(ID、EquipName、EquipID)；条件里 A 为设备，B 为其分类
        /// </summary>
        public DataTable QueryEquip(string where)
        {
            // where is appended after "1=1", so it must begin with " And". The left join keeps
            // equipment with no matching class.
            return GetTable("Select A.ID,A.EquipName,A.EquipID From Wygl_Equip_Equip A Left Join Wygl_Equip_Class B On A.ClassID=B.ID Where 1=1 " + where + " Order By A.EquipID,A.ID", null);
        }
    }
}
