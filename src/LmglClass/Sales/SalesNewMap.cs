/*
 * Reads and writes the stored map of one area, keyed by HouseName. GetMapData joins the area's map
 * row to its graves, giving each grave's status name and colour. GetParams reads one parameter
 * list by type. SaveMapData parses a "key∝value§" string with PublicFunction.Str2HashTable and
 * replaces the area's map row with the new data.
 */
using System.Collections;
using System.Data;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// HTML 地图：区域(HouseName)的地图数据 MapData，及区域中各墓位的当前状态与颜色
    /// </summary>
    public class SalesNewMap
    {
        /// <summary>
        /// 区域的地图数据与墓位(每个墓位一行：HouseID、ResName、RoomStatus、StatusName、Color)；区域没有地图时为空表
        /// </summary>
        public DataTable GetMapData(string houseName)
        {
            ParameterList p = new ParameterList();
            // A null name is sent as an empty string. SaveMapData never stores an empty name, so
            // that finds no map row.
            p.addParameter("@HouseName", SqlDbType.VarChar, 200, houseName ?? "");
            // The left joins keep the map row even when the area has no HouseInfo row or no
            // graves; the result is then one row with null grave columns. Graves are those with
            // ResKind '5' whose AncestorID contains '|areaID|'. Color is a ParamValue whose Remark
            // equals the grave's ShowStatus.
            return BusinessBase.GetTable(@"Select M.ID,M.HouseName,M.MapData,G.ID As HouseID,G.ResName,G.RoomStatus,dbo.Get_RoomStatusName(G.ShowStatus) As StatusName,
(Select Top 1 ParamValue From System_ParamValue Where ParamTypeID=20050510 And Remark=G.ShowStatus) As Color
From Lmgl_Sales_NewMap M Left Join Crm_HouseInfo H On H.HouseName=M.HouseName
Left Join Crm_MapRoomView G On G.ResKind='5' And G.AncestorID Like '%|'+convert(varchar(20),H.ID)+'|%'
Where M.HouseName=@HouseName Order By G.OrderStr,G.ID", p);
        }

        public DataTable GetParams(int typeId)
        {
            return new SystemParamValue().queryParam(typeId);
        }

        /// <summary>
        /// 保存区域的地图数据(data 为 "HouseName∝区域§MapData∝数据§")：返回 1，没有区域名时为 0
        /// </summary>
        public int SaveMapData(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            string houseName = PublicFuction.CNullToStr(ht["HouseName"]).Trim();
            if (houseName.Length == 0)
                return 0;
            ParameterList p = new ParameterList();
            p.addParameter("@HouseName", SqlDbType.VarChar, 200, houseName);
            p.addParameter("@MapData", SqlDbType.NVarChar, 0, PublicFuction.CNullToStr(ht["MapData"]));
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // Deleting before inserting leaves at most one map row per area name; OpUserID and
            // OpDate hold the current user and the server time.
            BusinessBase.Exec(@"Delete From Lmgl_Sales_NewMap Where HouseName=@HouseName
Insert Into Lmgl_Sales_NewMap(HouseName,MapData,OpUserID,OpDate) Values(@HouseName,@MapData,@OpUserID,getdate())", p);
            return 1;
        }
    }
}
