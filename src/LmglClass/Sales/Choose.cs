/*
 * Records tomb choices and reservations against a negotiation. Refused first checks that the
 * negotiation is valid and the house is on sale, then Insert writes the Lmgl_Charge_Choose row. A
 * choice raises the negotiation to status 2. A reservation also moves the room from OnSale to
 * Obligated and raises the negotiation to 3. ExpireObligate runs before searches and new
 * reservations so that lapsed reservations no longer hold rooms. ChooseDelete cancels a record
 * and, for a reservation, returns the room to on sale. All room moves go through
 * SalesData.SetRoomStatus, which only changes a room still in the expected status.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 墓位选购(IsObligate 0)与预留(IsObligate 1，ObligateStartDate 至 ObligateEndDate)。
    /// 只有可售(1000000000)的墓位能选购或预留；预留使墓位成为预留(1010000000)，撤销或到期回到可售
    /// </summary>
    public partial class Choose
    {
        /// <summary>
        /// These are RoomStatus codes in CRM_RoomInfo, compared as strings; SaleControl also uses
        /// OnSale.
        /// </summary>
        public const string OnSale = "1000000000";
        public const string Obligated = "1010000000";

        /// <summary>
        /// The inner join to the negotiation drops choose records whose negotiation row is missing.
        /// PaidStatusName is always an empty string. The text ends with a space so "Where" can
        /// follow it directly.
        /// </summary>
        private const string SelectSql = @"Select a.*,n.BusinessID,n.BusinessDate,n.Status,c.CustomerName,h.HouseName,r.RoomStatus,s.ParamValueName as StatusName,
'' as PaidStatusName,u.UserName as OpUserName,bu.UserName as BllUserName
From Lmgl_Charge_Choose a
Inner Join Lmgl_Charge_Negotiation n On n.ID=a.NegotiationID
Left Join Lmgl_Tenement_CustomerInfo c On c.ID=n.CustomerID
Left Join Crm_HouseInfo h On h.ID=a.HouseID
Left Join CRM_RoomInfo r On r.HouseID=a.HouseID
Left Join System_ParamValue s On s.ParamTypeID=20150520 And s.ParamValue=convert(varchar(10),n.Status)
Left Join System_Users u On u.UserID=a.OpUserID
Left Join System_Users bu On bu.UserID=n.BusinessUserID ";

        /// <summary>
        /// 结束日期已过的预留，其墓位回到可售
        /// </summary>
        public static void ExpireObligate()
        {
            DataSource.RunProc("Sales_ObligateExpire", null);
        }

        public DataTable ChooseSearch(string condition)
        {
            // Expiry runs before the query so the RoomStatus and reservation rows listed reflect
            // reservations that have already lapsed.
            ExpireObligate();
            return BusinessBase.GetTable(SelectSql + "Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By a.ID Desc", null);
        }

        public Hashtable ChooseGetOne(string ID)
        {
            // SalesData.Row returns an empty Hashtable when no row matches; the edit and delete
            // methods test for this with Count == 0.
            return SalesData.Row(BusinessBase.GetTable(SelectSql + "Where a.ID=@ID", SalesData.Id(ID)));
        }

        /// <summary>
        /// 选购：返回新记录的 ID，墓位不可售或洽谈无效时为 0
        /// </summary>
        public int AddChoose(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            // The reason for a refusal is dropped here; the caller only sees 0.
            if (Refused(ht) != null)
                return 0;
            int id = Insert(ht, 0);
            // The status update runs after the insert. "Status<2" only ever raises the status, so
            // a negotiation already at 3 (reserved) stays at 3.
            BusinessBase.Exec("Update Lmgl_Charge_Negotiation Set Status=2 Where ID=@ID And Status<2", SalesData.Id(ht["NegotiationID"]));
            return id;
        }

        /// <summary>
        /// 修改选购的墓位与墓型：返回 ID，新墓位不可售时为 0
        /// </summary>
        public int EditChoose(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            Hashtable old = ChooseGetOne(SalesData.Str(ht["ID"]));
            // Room status is checked only when the house changes. Keeping HouseID 12 skips the
            // check; moving to house 15 while that room is Obligated returns 0 and updates
            // nothing. An unknown ID also returns 0.
            if (old.Count == 0 || (SalesData.Str(old["HouseID"]) != SalesData.Str(ht["HouseID"]) && SalesData.RoomStatus(SalesData.Long(ht["HouseID"])) != OnSale))
                return 0;
            ParameterList p = SalesData.Id(ht["ID"]);
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, SalesData.Long(ht["HouseID"]));
            p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, SalesData.Long(ht["RoomPatternID"]));
            BusinessBase.Exec("Update Lmgl_Charge_Choose Set HouseID=@HouseID,RoomPatternID=@RoomPatternID Where ID=@ID", p);
            // The ID comes back from the input, narrowed from long to int.
            return (int)SalesData.Long(ht["ID"]);
        }

        /// <summary>
        /// 预留：墓位成为预留，洽谈进入预留
        /// </summary>
        public ReturnCode ChooseAdd(string insert_string)
        {
            // Expiry runs first, so a room whose reservation has just lapsed counts as on sale in
            // Refused.
            ExpireObligate();
            Hashtable ht = PublicFunction.Str2HashTable(insert_string);
            string refused = Refused(ht);
            if (refused != null)
                return new ReturnCode(-1, refused);
            // A missing or unparseable end date is refused here, before anything is written. A
            // missing start date is defaulted later, in Insert.
            if (SalesData.Date(ht["ObligateEndDate"]) == null)
                return new ReturnCode(-1, "请输入预留结束时间");
            int id = Insert(ht, 1);
            // The room only changes if it is still OnSale at the moment of the update. Code 1 with
            // the new ID in the message means success; -1 means refused.
            SalesData.SetRoomStatus(SalesData.Long(ht["HouseID"]), OnSale, Obligated);
            // As with a choice, the status only rises, here to 3.
            BusinessBase.Exec("Update Lmgl_Charge_Negotiation Set Status=3 Where ID=@ID And Status<3", SalesData.Id(ht["NegotiationID"]));
            return new ReturnCode(1, id.ToString());
        }

        /// <summary>
        /// 修改预留的时段与墓型
        /// </summary>
        public ReturnCode ChooseModify(string modify_string)
        {
            Hashtable ht = PublicFunction.Str2HashTable(modify_string);
            ParameterList p = SalesData.Id(ht["ID"]);
            p.addParameter("@ObligateStartDate", SqlDbType.DateTime, 0, SalesData.Date(ht["ObligateStartDate"]));
            p.addParameter("@ObligateEndDate", SqlDbType.DateTime, 0, SalesData.Date(ht["ObligateEndDate"]));
            p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, SalesData.Long(ht["RoomPatternID"]));
            // Only uncancelled records are updated. An unparseable date is written as NULL.
            // IsObligate and the room status are not touched.
            BusinessBase.Exec("Update Lmgl_Charge_Choose Set ObligateStartDate=@ObligateStartDate,ObligateEndDate=@ObligateEndDate,RoomPatternID=@RoomPatternID Where ID=@ID And IsCanceled=0", p);
            // Expiry runs after the save, so an end date moved into the past frees the room at
            // once.
            ExpireObligate();
            return new ReturnCode(1, "保存成功");
        }

        /// <summary>
        /// 撤销选购或预留；撤销预留时墓位回到可售
        /// </summary>
        public ReturnCode ChooseDelete(string ID)
        {
            Hashtable old = ChooseGetOne(ID);
            // A missing record and an already cancelled one both give code 0 with the same
            // message.
            if (old.Count == 0 || SalesData.Str(old["IsCanceled"]) == "1")
                return new ReturnCode(0, "该记录已撤销");
            BusinessBase.Exec("Update Lmgl_Charge_Choose Set IsCanceled=1 Where ID=@ID", SalesData.Id(ID));
            // Only a reservation releases its room, and only if the room is still Obligated. A
            // room that has since moved to another status keeps that status.
            if (SalesData.Str(old["IsObligate"]) == "1")
                SalesData.SetRoomStatus(SalesData.Long(old["HouseID"]), Obligated, OnSale);
            return new ReturnCode(1, "已撤销");
        }

        private static string Refused(Hashtable ht)
        {
            // The negotiation must exist and must not be cancelled (lost).
            DataTable n = BusinessBase.GetTable("Select ID From Lmgl_Charge_Negotiation Where ID=@ID And IsCanceled=0", SalesData.Id(ht["NegotiationID"]));
            if (n.Rows.Count == 0)
                return "请选择有效的意向洽谈";
            // An unknown house gives "", which also fails the OnSale test; the message then gets
            // whatever GetStatusName returns for "".
            string status = SalesData.RoomStatus(SalesData.Long(ht["HouseID"]));
            if (status != OnSale)
                return "该墓位当前为" + House.HouseInfo.GetStatusName(status) + "，不可销售";
            return null;
        }

        private static int Insert(Hashtable ht, int isObligate)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@NegotiationID", SqlDbType.BigInt, 0, SalesData.Long(ht["NegotiationID"]));
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, SalesData.Long(ht["HouseID"]));
            p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, SalesData.Long(ht["RoomPatternID"]));
            p.addParameter("@IsObligate", SqlDbType.SmallInt, 0, isObligate);
            // For a reservation, a missing start date becomes the current time and the end date is
            // taken as given. For a choice (isObligate 0) both dates are NULL.
            p.addParameter("@ObligateStartDate", SqlDbType.DateTime, 0, isObligate == 1 ? SalesData.Date(ht["ObligateStartDate"]) ?? System.DateTime.Now : null);
            p.addParameter("@ObligateEndDate", SqlDbType.DateTime, 0, isObligate == 1 ? SalesData.Date(ht["ObligateEndDate"]) : null);
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, SalesData.Long(ht["OpUserID"]));
            // SCOPE_IDENTITY in the same batch returns the ID of this insert, which is read from
            // the first row and narrowed to int.
            return (int)SalesData.Long(BusinessBase.GetTable(@"Insert Into Lmgl_Charge_Choose(NegotiationID,HouseID,RoomPatternID,IsObligate,ObligateStartDate,ObligateEndDate,IsCanceled,OpUserID,OpDate)
Values(@NegotiationID,@HouseID,@RoomPatternID,@IsObligate,@ObligateStartDate,@ObligateEndDate,0,@OpUserID,getdate())
Select SCOPE_IDENTITY() as ID", p).Rows[0]["ID"]);
        }
    }
}
