/*
 * Runs the grave search for the current user. SearchRoom turns the condition string into a
 * hashtable and makes each recognised, non-empty key into a parameterised filter. It appends those
 * filters to UserGraves, which keeps only graves (ResKind '5') that have a precinct and lie in or
 * under a house assigned to the user in CRM_OperatorHouse. The export flag only switches the
 * column list between Chinese captions and the raw column names.
 */
using System.Collections;
using System.Data;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace LmglClass.Tomb
{
    public partial class RoomInfo
    {
        /// <summary>
        /// 用户(@UserID)管理的陵园中的墓位(别名 G，视图 Crm_MapRoomView)
        /// </summary>
        internal const string UserGraves = @" From Crm_MapRoomView G Where G.ResKind='5' And G.PrecinctID>0
And Exists(Select 1 From CRM_OperatorHouse H Where H.OperatorCode=convert(varchar(20),@UserID) And (G.ID=H.HouseID Or G.AncestorID Like '%|'+convert(varchar(20),H.HouseID)+'|%'))";

        /// <summary>
        /// 墓位查询：condition 为 "键∝值§"，键 PrecinctID、StatusName(显示的状态名，已售而未缴清的为预定)、IsArt、GraveNum、
        /// IsCanSaleOnly(1 只查可售)；export 时列为中文
        /// </summary>
        public DataTable SearchRoom(string condition, bool export)
        {
            Hashtable ht = PublicFunction.Str2HashTable(condition);
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // Only the exact value "1" turns on the sellable-only filter; any other value, or a
            // missing key, adds nothing.
            string where = PublicFuction.CNullToStr(ht["IsCanSaleOnly"]) == "1" ? " And G.ShowStatus='1000000000'" : "";
            foreach (string key in new string[] { "PrecinctID", "StatusName", "IsArt", "GraveNum" })
            {
                string value = PublicFuction.CNullToStr(ht[key]);
                if (value.Length == 0)
                    continue;
                // StatusName is matched against the computed status name because ShowStatus holds
                // a code. The other keys compare the column as text, so PrecinctID=12 becomes
                // convert(varchar(20),G.PrecinctID)='12'. Column names come only from the fixed
                // key array, never from the condition.
                p.addParameter("@" + key, SqlDbType.VarChar, 100, value);
                where += key == "StatusName" ? " And dbo.Get_RoomStatusName(G.ShowStatus)=@StatusName" : " And convert(varchar(20),G." + key + ")=@" + key;
            }
            string columns = export
                ? "G.HouseName As 墓位,G.RoomDesign As 墓式,G.RoomPatternName As 墓型,G.GraveNumName As 穴数,dbo.Get_RoomStatusName(G.ShowStatus) As 墓位状态,G.TombPrice As 墓位价格,G.ActualChargeSum As 合同金额,G.DiscountRate As 折扣率"
                : "G.ID,G.HouseName,G.RoomDesign,G.RoomPatternName,G.GraveNumName,G.RoomStatus,G.IsPaid,G.TombPrice As Prices,G.ActualChargeSum,G.DiscountRate";
            return BusinessBase.GetTable("Select " + columns + UserGraves + where + " Order By G.HouseName", p);
        }
    }
}
