/*
 * Records and lists area changes for rooms. Record writes a change row only when at least one of
 * the three areas differs from what CRM_RoomInfo holds, so it must run before the room is updated.
 */
using System.Data;
using System.Web;
using COSystemLib.Base;

namespace WyglClass.House
{
    /// <summary>
    /// 房间面积变更明细(CRM_RoomInfoChangeDetail)：收费面积、建筑面积、第二收费面积的前后值，操作人与时间
    /// </summary>
    public class CRM_RoomInfoChangeDetail : BusinessBase
    {
        public CRM_RoomInfoChangeDetail()
            : base("CRM_RoomInfoChangeDetail", "ID", "ID")
        {
        }

        /// <summary>
        /// 房间面积将改为新值时记一条明细(面积未变不记)，操作人为当前登录用户
        /// </summary>
        public void Record(string houseID, decimal chargeArea, decimal floorSpace, decimal chargeAreaSecond)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(houseID));
            p.addParameter("@ChargeArea", SqlDbType.Decimal, 0, chargeArea);
            p.addParameter("@FloorSpace", SqlDbType.Decimal, 0, floorSpace);
            p.addParameter("@ChargeAreaSecond", SqlDbType.Decimal, 0, chargeAreaSecond);
            // Outside a request or session the operator is recorded as 0.
            p.addParameter("@OperatorID", SqlDbType.BigInt, 0, HttpContext.Current != null && HttpContext.Current.Session != null ? PublicFuction.CNullToInt64(HttpContext.Current.Session["UserID"]) : 0);
            // Insert…Select copies the current values as the previous ones, and the Where clause
            // writes nothing when all three are unchanged. Null areas compare as 0, so a null
            // ChargeArea and a new value of 0 write no row.
            Exec(@"Insert Into CRM_RoomInfoChangeDetail (HouseID,PrevChargeArea,ChargeArea,PrevFloorSpace,FloorSpace,PrevChargeAreaSecond,ChargeAreaSecond,OperatorID,OperatorDate)
Select HouseID,isnull(ChargeArea,0),@ChargeArea,isnull(FloorSpace,0),@FloorSpace,isnull(ChargeAreaSecond,0),@ChargeAreaSecond,@OperatorID,getdate() From CRM_RoomInfo
Where HouseID=@HouseID And (isnull(ChargeArea,0)<>@ChargeArea Or isnull(FloorSpace,0)<>@FloorSpace Or isnull(ChargeAreaSecond,0)<>@ChargeAreaSecond)", p);
        }

        /// <summary>
        /// 明细列表(最近的在前)，condition 以 " And " 开头(别名 A 为明细)，upperlimit 为最多条数(0 为不限)
        /// </summary>
        public DataTable Query(string condition, string upperlimit)
        {
            // An unparseable or non-positive limit gives no Top clause.
            int top = PublicFuction.CStrToInt(upperlimit);
            // condition is inserted as raw SQL after "1=1". The left joins keep rows whose house
            // or user is missing.
            return GetTable("Select " + (top > 0 ? "Top " + top + " " : "") + @"A.ID,B.HouseName,A.PrevChargeArea,A.ChargeArea,A.PrevFloorSpace,A.FloorSpace,
A.PrevChargeAreaSecond,A.ChargeAreaSecond,U.UserName,convert(varchar(16),A.OperatorDate,120) OperatorDate
From CRM_RoomInfoChangeDetail A Left Join Crm_HouseInfo B On B.ID=A.HouseID Left Join System_Users U On U.UserID=A.OperatorID
Where 1=1 " + condition + " Order By A.OperatorDate Desc,A.ID Desc", null);
        }
    }
}
