/*
 * Looks up parks that own at least one room, and the pattern and price of a single room.
 */
using System.Data;
using COSystemLib.Base;

namespace LmglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 陵园(有墓位的园区，ResKind 1)
        /// </summary>
        public DataTable GetManagePrecinct()
        {
            // A park is listed only when some node with a room record has it as PrecinctID.
            return BusinessBase.GetTable("Select ID,ResName From Crm_HouseInfo Where ResKind='1' And ID In (Select H.PrecinctID From Crm_HouseInfo H Join CRM_RoomInfo R On R.HouseID=H.ID) Order By ID", null);
        }

        /// <summary>
        /// 墓位的墓型与价格
        /// </summary>
        public DataTable GetRoomPattern(string houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(houseId));
            // The inner join on CRM_RoomPattern returns no row for a room without a pattern, and a
            // missing grave-count name stays null.
            return BusinessBase.GetTable(@"Select P.ID As RoomPatternID,P.RoomPatternName,G.ParamValueName As GraveNumName,R.TombPrice,P.Remark From CRM_RoomInfo R
Join CRM_RoomPattern P On P.ID=R.RoomPatternID Left Join System_ParamValue G On G.ParamTypeID=20051005 And G.ParamValue=R.GraveNum Where R.HouseID=@HouseID", p);
        }
    }
}
