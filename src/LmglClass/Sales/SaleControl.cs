/*
 * Places on-sale houses under sale control, one record per house, and lifts that control later.
 * Each insert or undo is paired with a compare-and-set room move through SalesData.SetRoomStatus,
 * between Choose.OnSale and Controlled. Both actions leave the record with IsChecked 0 until it is
 * reviewed.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 销控(禁售)：可售的墓位在一段时间内禁售(1001000000)，撤控后回到可售。BStatus 0 销控中、1 已撤控；
    /// 销控与撤控都待审核(IsChecked 0)，见桌面待审核
    /// </summary>
    public class SaleControl
    {
        public const string Controlled = "1001000000";

        /// <summary>
        /// StatusName is computed from BStatus: 0 gives 销控中 and any other value gives 已撤控.
        /// </summary>
        private const string SelectSql = @"Select a.*,h.HouseName,u.UserName as BllUserName,uu.UserName as UndoUserName,
case a.BStatus when 0 then '销控中' else '已撤控' end as StatusName
From Lmgl_Sales_SaleControl a
Left Join Crm_HouseInfo h On h.ID=a.HouseID
Left Join System_Users u On u.UserID=a.OpUserID
Left Join System_Users uu On uu.UserID=a.UndoUserID ";

        /// <summary>
        /// 销控 data 的各墓位(HouseID，可逗号分隔)：返回最后一条销控的 ID，没有可售墓位时为 0
        /// </summary>
        public int AddSaleControl(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            int id = 0;
            // HouseID may hold several comma-separated houses, each handled on its own.
            foreach (string house in SalesData.Str(ht["HouseID"]).Split(','))
            {
                long houseId = SalesData.Long(house);
                // Blank or non-numeric entries and rooms not on sale are skipped. With "3,x,5"
                // where room 5 is reserved, only house 3 is controlled.
                if (houseId == 0 || SalesData.RoomStatus(houseId) != Choose.OnSale)
                    continue;
                // A new parameter list is built for each house, because each insert needs its own.
                ParameterList p = SalesData.Params(ht, "SaleControlReason");
                p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
                p.addParameter("@StartDate", SqlDbType.DateTime, 0, SalesData.Date(ht["StartDate"]));
                p.addParameter("@EndDate", SqlDbType.DateTime, 0, SalesData.Date(ht["EndDate"]));
                p.addParameter("@OpUserID", SqlDbType.BigInt, 0, SalesData.Long(ht["OpUserID"]));
                // Unparseable start or end dates are stored as NULL.
                id = (int)SalesData.Long(BusinessBase.GetTable(@"Insert Into Lmgl_Sales_SaleControl(HouseID,StartDate,EndDate,SaleControlReason,BStatus,IsChecked,OpUserID,OpDate)
Values(@HouseID,@StartDate,@EndDate,@SaleControlReason,0,0,@OpUserID,getdate())
Select SCOPE_IDENTITY() as ID", p).Rows[0]["ID"]);
                // The room moves only if it is still OnSale when this update runs.
                SalesData.SetRoomStatus(houseId, Choose.OnSale, Controlled);
            }
            // Only the last inserted ID is returned. It is 0 if every house was skipped.
            return id;
        }

        public DataTable GetSaleControl(int id)
        {
            return BusinessBase.GetTable(SelectSql + "Where a.ID=@ID", SalesData.Id(id));
        }

        public DataTable GetSaleControl(string condition)
        {
            return BusinessBase.GetTable(SelectSql + "Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By a.ID Desc", null);
        }

        /// <summary>
        /// 撤控(ID, UndoReason, UndoUserID)：墓位回到可售
        /// </summary>
        public bool UndoSaleControl(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            DataTable dt = GetSaleControl((int)SalesData.Long(ht["ID"]));
            // Only a record still under control (BStatus 0) can be undone; an unknown or already
            // undone ID returns false.
            if (dt.Rows.Count == 0 || SalesData.Str(dt.Rows[0]["BStatus"]) != "0")
                return false;
            ParameterList p = SalesData.Params(ht, "UndoReason");
            p.addParameter("@ID", SqlDbType.BigInt, 0, SalesData.Long(ht["ID"]));
            p.addParameter("@UndoUserID", SqlDbType.BigInt, 0, SalesData.Long(ht["UndoUserID"]));
            // IsChecked is reset to 0 so the undo waits for review too.
            BusinessBase.Exec("Update Lmgl_Sales_SaleControl Set BStatus=1,IsChecked=0,UndoUserID=@UndoUserID,UndoDate=getdate(),UndoReason=@UndoReason Where ID=@ID", p);
            // The room returns to sale only if it is still Controlled.
            SalesData.SetRoomStatus(SalesData.Long(dt.Rows[0]["HouseID"]), Controlled, Choose.OnSale);
            return true;
        }
    }
}
