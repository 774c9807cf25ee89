/*
 * Reads one room's details into a Hashtable and lists status change records filtered by a
 * condition string.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 墓位的基本信息(名称、上级、状态、穴数、面积、价格、墓型)
        /// </summary>
        public Hashtable GetRoomInfo(string HouseID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(HouseID));
            DataTable dt = BusinessBase.GetTable(@"Select H.ID,H.HouseName,H.ResName,Q.HouseName As ParentName,R.RoomStatus,G.ParamValueName As GraveNumName,
R.SaleArea,R.TombPrice,P.RoomPatternName From Crm_HouseInfo H Join CRM_RoomInfo R On R.HouseID=H.ID Left Join Crm_HouseInfo Q On Q.ID=H.ParentID
Left Join CRM_RoomPattern P On P.ID=R.RoomPatternID Left Join System_ParamValue G On G.ParamTypeID=20051005 And G.ParamValue=R.GraveNum Where H.ID=@HouseID", p);
            Hashtable ht = new Hashtable();
            // An unknown HouseID gives an empty table rather than null.
            if (dt.Rows.Count == 0)
                return ht;
            // Every column is stored as a string with null becoming "", and RoomStatusName is
            // added from the status code through GetStatusName.
            foreach (DataColumn c in dt.Columns)
                ht[c.ColumnName] = PublicFuction.CNullToStr(dt.Rows[0][c]);
            ht["RoomStatusName"] = GetStatusName(ht["RoomStatus"].ToString());
            return ht;
        }

        /// <summary>
        /// 墓位状态变更记录，条件如 "A_HouseID_I_=_1§"，新的在前
        /// </summary>
        public DataTable GetRoomStatusHistory(string Condition)
        {
            // The formatted condition is appended after "Where 1=1", so an empty condition returns
            // every record, highest ID first.
            return BusinessBase.GetTable(@"Select A.ID,A.HouseID,H.HouseName,A.SubjectCode,A.SubjectDate,A.OrgRoomStatus,A.NowRoomStatus,A.Remark,U.UserName,A.OpDate
From CRM_RoomStatusHistory A Join Crm_HouseInfo H On H.ID=A.HouseID Left Join System_Users U On U.UserID=A.OpUserID Where 1=1"
                + PublicFrame.FormatCondition(Condition) + " Order By A.ID Desc", null);
        }
    }
}
