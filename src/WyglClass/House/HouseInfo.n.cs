using System.Data;
using COSystemLib.Base;

namespace WyglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 下级节点的建议排序号：现有下级的最大排序号加 1
        /// </summary>
        public string GetMaxOrderID(string ParentID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ParentID));
            DataTable dt = GetTable("Select IsNull(Max(OrderID),0)+1 From Crm_HouseInfo Where ParentID=@ParentID", p);
            return PublicFuction.CNullToStr(dt.Rows[0][0]);
        }

        /// <summary>
        /// 两个节点是否属于同一小区(路径上的顶级节点相同)
        /// </summary>
        public bool IsSamePrecinct(string houseID, string otherHouseID)
        {
            string a = GetPrecinctID(houseID), b = GetPrecinctID(otherHouseID);
            return a.Length > 0 && a == b;
        }

        private string GetPrecinctID(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = GetTable("Select AncestorID From Crm_HouseInfo Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return string.Empty;
            string[] path = (PublicFuction.CNullToStr(dt.Rows[0][0]) + id).Split('|');
            return path.Length > 2 ? path[2] : id;
        }

        /// <summary>
        /// 新节点的全称：上级全称 + "->" + 名称(顶级节点为名称本身)
        /// </summary>
        public string GetHouseName(string ResKind, string ParentID, string ResName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ParentID));
            DataTable dt = GetTable("Select HouseName From Crm_HouseInfo Where ID=@ID", p);
            return dt.Rows.Count > 0 ? dt.Rows[0][0] + "->" + ResName : ResName;
        }

        /// <summary>
        /// 户型模板的收费面积(无模板为 0)
        /// </summary>
        public string GetChargeArea(string RoomDetailID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(RoomDetailID));
            DataTable dt = GetTable("Select ChargeArea From CRM_RoomDetail Where ID=@ID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : "0";
        }

        /// <summary>
        /// 删除节点：有下级或房间已售、入住、出租时拒绝(Code -1)；连同房间属性、小区档案与授权
        /// </summary>
        public ReturnCode Delete(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            if (GetTable("Select 1 From Crm_HouseInfo Where ParentID=@ID", p).Rows.Count > 0)
                return new ReturnCode(-1, "该节点下还有下级，不能删除！");
            if (GetTable("Select 1 From CRM_RoomInfo Where HouseID=@ID And (substring(RoomStatus,1,1)<>'0' Or substring(RoomStatus,4,1)<>'0' Or substring(RoomStatus,5,1)<>'0')", p).Rows.Count > 0)
                return new ReturnCode(-1, "该房间已售出、入住或出租，不能删除！");
            return Exec(@"Delete From CRM_RoomInfo Where HouseID=@ID
Delete From Wygl_Res_Precinct Where HouseID=@ID
Delete From CRM_OperatorHouse Where HouseID=@ID
Delete From Crm_HouseInfo Where ID=@ID", p);
        }
    }
}
