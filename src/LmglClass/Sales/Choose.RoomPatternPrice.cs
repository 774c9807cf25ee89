/*
 * Returns the room pattern and tomb price for one house within a negotiation, as
 * column-name-to-string pairs.
 */
using System.Collections;
using System.Data;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class Choose
    {
        /// <summary>
        /// 洽谈所选墓位的墓型与价格(RoomPatternID, TombPrice)
        /// </summary>
        public Hashtable ChooseGetRoomPatternPriceInfo(string nid, string houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@NID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(nid));
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(houseId));
            // When the negotiation has an uncancelled choose record for this house, its
            // RoomPatternID wins through coalesce; otherwise the room's own pattern is used.
            // TombPrice, GraveNum and IsArt always come from the room.
            DataTable dt = BusinessBase.GetTable(@"Select coalesce(A.RoomPatternID,R.RoomPatternID) As RoomPatternID,R.TombPrice,R.GraveNum,R.IsArt From CRM_RoomInfo R
Left Join Lmgl_Charge_Choose A On A.HouseID=R.HouseID And A.NegotiationID=@NID And A.IsCanceled=0 Where R.HouseID=@HouseID", p);
            Hashtable ht = new Hashtable();
            // A house missing from CRM_RoomInfo yields an empty Hashtable. Otherwise every column
            // of the first row is stored as a string.
            if (dt.Rows.Count > 0)
                foreach (DataColumn c in dt.Columns)
                    ht[c.ColumnName] = PublicFuction.CNullToStr(dt.Rows[0][c]);
            return ht;
        }
    }
}
