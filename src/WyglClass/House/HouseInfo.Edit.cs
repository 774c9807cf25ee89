/*
 * Edits the house tree in Crm_HouseInfo and the room rows in CRM_RoomInfo. Houses are linked by
 * ParentID and by an AncestorID chain of "|"-separated IDs. Split, merge and batch edits build on
 * smaller helpers: GetHouseName for full names, StopRoom for disabling, and
 * CRM_RoomInfoChangeDetail for area history. Where areas change, the history row is written before
 * the update so it captures the old values.
 */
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
            // With children ordered 1, 2 and 5 the result is "6"; with none it is "1".
            DataTable dt = GetTable("Select IsNull(Max(OrderID),0)+1 From Crm_HouseInfo Where ParentID=@ParentID", p);
            return PublicFuction.CNullToStr(dt.Rows[0][0]);
        }

        /// <summary>
        /// 两个节点是否属于同一小区(路径上的顶级节点相同)
        /// </summary>
        public bool IsSamePrecinct(string houseID, string otherHouseID)
        {
            string a = GetPrecinctID(houseID), b = GetPrecinctID(otherHouseID);
            // Unknown IDs give "", so two missing houses are not reported as the same.
            return a.Length > 0 && a == b;
        }

        private string GetPrecinctID(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = GetTable("Select AncestorID From Crm_HouseInfo Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return string.Empty;
            // The ID is appended to the chain and split. AncestorID "|1|3|" with id "7" gives "",
            // "1", "3", "7", and the result is "3"; with fewer than three pieces the id itself is
            // returned.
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
            // Parent "A->B" and name "101" give "A->B->101". A missing parent gives the bare name.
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
            // Returns the value as text, or "0" when the template does not exist.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : "0";
        }

        /// <summary>
        /// 删除节点：有下级或房间已售、入住、出租时拒绝(Code -1)；连同房间属性、小区档案与授权
        /// </summary>
        public ReturnCode Delete(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            // Children are checked first, so a parent is refused whatever its rooms' status.
            if (GetTable("Select 1 From Crm_HouseInfo Where ParentID=@ID", p).Rows.Count > 0)
                return new ReturnCode(-1, "该节点下还有下级，不能删除！");
            // A room is refused when RoomStatus has a non-'0' at position 1, 4 or 5.
            if (GetTable("Select 1 From CRM_RoomInfo Where HouseID=@ID And (substring(RoomStatus,1,1)<>'0' Or substring(RoomStatus,4,1)<>'0' Or substring(RoomStatus,5,1)<>'0')", p).Rows.Count > 0)
                return new ReturnCode(-1, "该房间已售出、入住或出租，不能删除！");
            // Dependent rows are deleted before the house row itself, in one batch.
            return Exec(@"Delete From CRM_RoomInfo Where HouseID=@ID
Delete From Wygl_Res_Precinct Where HouseID=@ID
Delete From CRM_OperatorHouse Where HouseID=@ID
Delete From Crm_HouseInfo Where ID=@ID", p);
        }

        /// <summary>
        /// 拆分出的一间房：与原房间(houseID)同级、同类，带房间属性；返回新编号
        /// </summary>
        public string SplitRoom(string resID, string resName, decimal chargeArea, int belongFloor, string roomDetail, string houseType, string helpInput, string houseID, string roomName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(houseID));
            // The original house row must exist; the new node copies its parent, chain, kind and
            // ordering, so it sits beside the original.
            DataRow r = GetTable("Select ParentID,AncestorID,ResKind,OrderID,OrderStr From Crm_HouseInfo Where ID=@ID", p).Rows[0];
            string parentID = PublicFuction.CNullToStr(r["ParentID"]), kind = PublicFuction.CNullToStr(r["ResKind"]);
            p = new ParameterList();
            p.addParameter("@ResKind", SqlDbType.VarChar, 10, kind);
            p.addParameter("@ResID", SqlDbType.VarChar, 50, resID);
            p.addParameter("@ResName", SqlDbType.VarChar, 100, resName);
            p.addParameter("@ParentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(parentID));
            p.addParameter("@AncestorID", SqlDbType.VarChar, 1000, PublicFuction.CNullToStr(r["AncestorID"]));
            // The icon is chosen for an all-zero status string.
            p.addParameter("@ResIcon", SqlDbType.VarChar, 100, GetIcon(kind, "0000000000"));
            p.addParameter("@OrderID", SqlDbType.Int, 0, PublicFuction.CNullToInt(r["OrderID"]));
            p.addParameter("@OrderStr", SqlDbType.VarChar, 100, PublicFuction.CNullToStr(r["OrderStr"]));
            p.addParameter("@HouseName", SqlDbType.VarChar, 200, GetHouseName(kind, parentID, resName));
            // Scope_Identity in the same batch returns the ID just inserted.
            DataTable dt = GetTable(@"Insert Into Crm_HouseInfo (ResKind,ResID,ResName,ParentID,AncestorID,ResIcon,OrderID,OrderStr,HouseName)
Values (@ResKind,@ResID,@ResName,@ParentID,@AncestorID,@ResIcon,@OrderID,@OrderStr,@HouseName)
Select Scope_Identity()", p);
            string id = PublicFuction.CNullToStr(dt.Rows[0][0]);
            p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            p.addParameter("@BelongFloor", SqlDbType.VarChar, 20, belongFloor.ToString());
            // An empty roomDetail stores NULL rather than 0.
            p.addParameter("@RoomDetailID", SqlDbType.BigInt, 0, roomDetail.Length > 0 ? (object)PublicFuction.CNullToInt64(roomDetail) : System.DBNull.Value);
            p.addParameter("@HouseType", SqlDbType.VarChar, 20, houseType);
            p.addParameter("@HelpInput", SqlDbType.VarChar, 200, helpInput);
            p.addParameter("@ChargeArea", SqlDbType.Decimal, 0, chargeArea);
            // The new room starts with status "0100000000".
            Exec(@"Insert Into CRM_RoomInfo (HouseID,BelongFloor,RoomDetailID,HouseType,HelpInput,ChargeArea,RoomStatus)
Values (@HouseID,@BelongFloor,@RoomDetailID,@HouseType,@HelpInput,@ChargeArea,'0100000000')", p);
            return id;
        }

        /// <summary>
        /// 停用房间(RoomStatus 第6位为 1)
        /// </summary>
        public void StopRoom(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            // Replaces the sixth character and keeps a ten-character status, so "0100000000"
            // becomes "0100010000".
            Exec("Update CRM_RoomInfo Set RoomStatus=left(RoomStatus,5)+'1'+substring(RoomStatus,7,4) Where HouseID=@ID", p);
        }

        /// <summary>
        /// 仪表改挂到房间 resID，位置为 position
        /// </summary>
        public void UpdateMeter(string meterID, string resID, string position)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(meterID));
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(resID));
            p.addParameter("@Position", SqlDbType.VarChar, 100, position);
            Exec("Update Wygl_Charge_HouseMeter Set HouseID=@HouseID,Position=@Position Where ID=@ID", p);
        }

        /// <summary>
        /// 把 ids(逗号分隔)各房间并入 houseID：面积相加(记入面积变更明细)，并入的房间停用
        /// </summary>
        public void UniteRoom(string ids, string houseID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(houseID));
            // The target room must exist, and its areas are the starting totals.
            DataRow own = GetTable("Select ChargeArea,FloorSpace,ChargeAreaSecond From CRM_RoomInfo Where HouseID=@ID", p).Rows[0];
            decimal chargeArea = PublicFuction.CNullToDec(own["ChargeArea"]), floorSpace = PublicFuction.CNullToDec(own["FloorSpace"]), second = PublicFuction.CNullToDec(own["ChargeAreaSecond"]);
            foreach (string one in ids.Split(','))
            {
                // IDs that convert to 0, and the target itself, are skipped, so "5,,5,8" merged
                // into 5 adds only room 8.
                if (PublicFuction.CNullToInt64(one) == 0 || one.Trim() == houseID)
                    continue;
                ParameterList q = new ParameterList();
                q.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(one));
                DataTable dt = GetTable("Select ChargeArea,FloorSpace,ChargeAreaSecond From CRM_RoomInfo Where HouseID=@ID", q);
                // Rooms without room data are neither added nor stopped.
                if (dt.Rows.Count == 0)
                    continue;
                chargeArea += PublicFuction.CNullToDec(dt.Rows[0]["ChargeArea"]);
                floorSpace += PublicFuction.CNullToDec(dt.Rows[0]["FloorSpace"]);
                second += PublicFuction.CNullToDec(dt.Rows[0]["ChargeAreaSecond"]);
                // Each merged room is stopped as it is added.
                StopRoom(one.Trim());
            }
            // Runs before the update so the history keeps the old areas. A target of 80 merged
            // with 20 and 30 records 80 → 130.
            new CRM_RoomInfoChangeDetail().Record(houseID, chargeArea, floorSpace, second);
            p.addParameter("@ChargeArea", SqlDbType.Decimal, 0, chargeArea);
            p.addParameter("@FloorSpace", SqlDbType.Decimal, 0, floorSpace);
            p.addParameter("@ChargeAreaSecond", SqlDbType.Decimal, 0, second);
            Exec("Update CRM_RoomInfo Set ChargeArea=@ChargeArea,FloorSpace=@FloorSpace,ChargeAreaSecond=@ChargeAreaSecond Where HouseID=@ID", p);
        }

        /// <summary>
        /// 批量修改 HouseID 及其下级各房间的属性：is* 为 "1" 或 "true" 的项改为给定值；收费面积的变更记入面积变更明细
        /// </summary>
        public void BatchUpdate(string HouseID, string isBelongFloor, string BelongFloor, string isResKind, string ResKind, string isRoomDetailID, string RoomDetailID,
            string isHouseType, string HouseType, string isChargeArea, string ChargeArea, string isHelpInput, string HelpInput, string isResComment, string ResComment,
            string isHouseKind, string HouseKind)
        {
            // Selects the rooms of the house and of every house whose chain contains it.
            const string rooms = " Where HouseID In (Select ID From Crm_HouseInfo Where ID=@ID Or AncestorID Like '%|'+convert(varchar(20),@ID)+'|%')";
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(HouseID));
            p.addParameter("@BelongFloor", SqlDbType.VarChar, 20, BelongFloor ?? "");
            p.addParameter("@ResKind", SqlDbType.VarChar, 10, ResKind ?? "");
            // A RoomDetailID of 0 or less, or one that does not parse, is stored as NULL.
            p.addParameter("@RoomDetailID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(RoomDetailID) > 0 ? (object)PublicFuction.CNullToInt64(RoomDetailID) : System.DBNull.Value);
            p.addParameter("@HouseType", SqlDbType.VarChar, 20, HouseType ?? "");
            p.addParameter("@ChargeArea", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(ChargeArea));
            p.addParameter("@HelpInput", SqlDbType.VarChar, 200, HelpInput ?? "");
            p.addParameter("@ResComment", SqlDbType.VarChar, 500, ResComment ?? "");
            p.addParameter("@HouseKind", SqlDbType.VarChar, 20, HouseKind ?? "");
            // Only fields whose flag is set go into the SET list, and each piece starts with a
            // comma that Substring(1) removes.
            string set = (IsSet(isBelongFloor) ? ",BelongFloor=@BelongFloor" : "") + (IsSet(isRoomDetailID) ? ",RoomDetailID=@RoomDetailID" : "")
                + (IsSet(isHouseType) ? ",HouseType=@HouseType" : "") + (IsSet(isChargeArea) ? ",ChargeArea=@ChargeArea" : "")
                + (IsSet(isHelpInput) ? ",HelpInput=@HelpInput" : "") + (IsSet(isHouseKind) ? ",HouseKind=@HouseKind" : "");
            // Only rooms whose charge area will actually change get a history row. Floor space and
            // the second charge area are recorded as unchanged.
            if (IsSet(isChargeArea))
                Exec(@"Insert Into CRM_RoomInfoChangeDetail (HouseID,PrevChargeArea,ChargeArea,PrevFloorSpace,FloorSpace,PrevChargeAreaSecond,ChargeAreaSecond,OperatorID,OperatorDate)
Select HouseID,isnull(ChargeArea,0),@ChargeArea,isnull(FloorSpace,0),isnull(FloorSpace,0),isnull(ChargeAreaSecond,0),isnull(ChargeAreaSecond,0),@OperatorID,getdate() From CRM_RoomInfo"
                    + rooms + " And isnull(ChargeArea,0)<>@ChargeArea", WithOperator(p));
            if (set.Length > 0)
                Exec("Update CRM_RoomInfo Set " + set.Substring(1) + rooms, p);
            // Kind and comment belong to Crm_HouseInfo, so they are updated there, only for houses
            // that have room rows in the range.
            string house = (IsSet(isResKind) ? ",ResKind=@ResKind" : "") + (IsSet(isResComment) ? ",ResComment=@ResComment" : "");
            if (house.Length > 0)
                Exec("Update Crm_HouseInfo Set " + house.Substring(1) + " Where ID In (Select HouseID From CRM_RoomInfo" + rooms + ")", p);
        }

        private static bool IsSet(string flag)
        {
            // Accepts "1" or "true" in any case; null and anything else count as unset.
            return flag == "1" || string.Equals(flag, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        private static ParameterList WithOperator(ParameterList p)
        {
            System.Web.HttpContext c = System.Web.HttpContext.Current;
            // Outside a request or session the operator is 0.
            p.addParameter("@OperatorID", SqlDbType.BigInt, 0, c != null && c.Session != null ? PublicFuction.CNullToInt64(c.Session["UserID"]) : 0);
            return p;
        }
    }
}
