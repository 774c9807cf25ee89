using System.Data;
using COSystemLib.Base;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 物料(Wygl_StoreHouse_Material)及其库存(Wygl_StoreHouse_Stock)
    /// </summary>
    public class Material
    {
        /// <summary>
        /// 物料及各仓库合计的库存；条件中 a 为物料，b 为其分类
        /// </summary>
        public DataTable QueryMaterial(string where)
        {
            return Query(where, "Select MaterialID,Sum(LeftAmount) LeftAmount From Wygl_StoreHouse_Stock Group By MaterialID", "Left Join", null);
        }

        /// <summary>
        /// 仓库中有库存记录的物料及其在该仓库的库存
        /// </summary>
        public DataTable QueryMaterial(string where, string storeHouseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@StoreHouseID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(storeHouseId));
            return Query(where, "Select MaterialID,Sum(LeftAmount) LeftAmount From Wygl_StoreHouse_Stock Where StoreHouseID=@StoreHouseID Group By MaterialID", "Join", p);
        }

        /// <summary>
        /// MaterialLeftAmount 为写在名称后的库存，如“(12)”
        /// </summary>
        private static DataTable Query(string where, string stock, string join, ParameterList p)
        {
            DataTable dt = BusinessBase.GetTable(@"Select a.ID,a.MaterialCode,a.MaterialName,a.Spec,a.ClassID,b.ClassName,IsNull(s.LeftAmount,0) LeftAmount
From Wygl_StoreHouse_Material a Left Join Wygl_StoreHouse_MaterialClass b On b.ID=a.ClassID
" + join + " (" + stock + ") s On s.MaterialID=a.ID Where 1=1 " + where + " Order By a.MaterialCode", p);
            dt.Columns.Add("MaterialLeftAmount", typeof(string));
            foreach (DataRow r in dt.Rows)
                r["MaterialLeftAmount"] = "(" + PublicFuction.CNullToDec(r["LeftAmount"]).ToString("0.##") + ")";
            return dt;
        }
    }
}
