/*
 * Reads and edits single tree nodes of Crm_HouseInfo. Lookups go through RoomPattern.GetHouseInfo
 * and are copied into a HouseEntity, new nodes are created by TombManagementLib.TombArea, and
 * renames rewrite the full names of the node and every node under it. The tombs under a node can
 * also be exported as §-separated text for batch editing.
 */
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.Tomb;

namespace LmglClass.House
{
    public partial class HouseInfo
    {
        /// <summary>
        /// 结点类型(ResKind)，结点不存在时为空
        /// </summary>
        public object GetResKind(int id)
        {
            // A missing node yields "" rather than null.
            DataTable dt = new RoomPattern().GetHouseInfo(id);
            return dt.Rows.Count > 0 ? dt.Rows[0]["ResKind"] : "";
        }

        /// <summary>
        /// 结点，不存在时为 null
        /// </summary>
        public HouseEntity GetHouseInfo(int id)
        {
            DataTable dt = new RoomPattern().GetHouseInfo(id);
            // The copy uses the CNull converters, so null columns become 0 or empty strings.
            if (dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            HouseEntity h = new HouseEntity();
            h.ID = PublicFuction.CNullToInt(r["ID"]);
            h.ResKind = PublicFuction.CNullToStr(r["ResKind"]);
            h.ResID = PublicFuction.CNullToStr(r["ResID"]);
            h.ResName = PublicFuction.CNullToStr(r["ResName"]);
            h.OrderID = PublicFuction.CNullToInt(r["OrderID"]);
            h.ResComment = PublicFuction.CNullToStr(r["ResComment"]);
            h.ParentID = PublicFuction.CNullToInt(r["ParentID"]);
            h.AncestorID = PublicFuction.CNullToStr(r["AncestorID"]);
            h.OrderStr = PublicFuction.CNullToStr(r["OrderStr"]);
            h.HouseName = PublicFuction.CNullToStr(r["HouseName"]);
            h.PrecinctID = PublicFuction.CNullToInt(r["PrecinctID"]);
            h.DepartmentID = PublicFuction.CNullToStr(r["DepartmentID"]);
            h.Level = PublicFuction.CNullToInt(r["Level"]);
            h.PinYin = PublicFuction.CNullToStr(r["PinYin"]);
            h.PY = PublicFuction.CNullToStr(r["PY"]);
            return h;
        }

        /// <summary>
        /// 在上级结点下添加结点(上级为 0 时为顶级墓区)
        /// </summary>
        public bool AddHouseInfo(HouseEntity h)
        {
            try
            {
                // int.Parse throws on a non-numeric ResKind; that error and any failure inside Add
                // both return false.
                new TombManagementLib.TombArea().Add(h.ResName, h.OrderID, h.ResComment, int.Parse(h.ResKind), h.ParentID, 0, true, h.ResID);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 修改结点的编号、名称、顺序、说明；本结点及下级结点的全称随名称改变
        /// </summary>
        public bool ModifyHouseInfo(HouseEntity h)
        {
            HouseEntity old = GetHouseInfo(h.ID);
            if (old == null) return false;
            // The parent part of the full name is the old HouseName minus the trailing old
            // ResName. "A区B排" with ResName "B排" gives "A区", so a new name "C排" makes "A区C排"; if
            // HouseName is not longer than ResName the prefix is empty.
            string parentName = old.HouseName.Length > old.ResName.Length ? old.HouseName.Substring(0, old.HouseName.Length - old.ResName.Length) : "";
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, h.ID);
            p.addParameter("@ResID", SqlDbType.VarChar, 50, h.ResID);
            p.addParameter("@ResName", SqlDbType.VarChar, 100, h.ResName);
            p.addParameter("@OrderID", SqlDbType.Int, 0, h.OrderID);
            p.addParameter("@ResComment", SqlDbType.VarChar, 500, h.ResComment);
            p.addParameter("@OldName", SqlDbType.VarChar, 200, old.HouseName);
            p.addParameter("@NewName", SqlDbType.VarChar, 200, parentName + h.ResName);
            // Paths of lower nodes begin with this node's AncestorID followed by its ID and a
            // pipe, so this prefix pattern selects every node below it.
            p.addParameter("@Ancestor", SqlDbType.VarChar, 1000, old.AncestorID + h.ID + "|%");
            // The second update swaps the old full-name prefix for the new one in every lower
            // node, turning "A区B排3号" into "A区C排3号". Both updates run in one batch, and a Code
            // above 0 counts as success.
            return DataSource.Execute(@"Update Crm_HouseInfo Set ResID=@ResID,ResName=@ResName,OrderID=@OrderID,ResComment=@ResComment,HouseName=@NewName Where ID=@ID
Update Crm_HouseInfo Set HouseName=@NewName+Substring(HouseName,Len(@OldName)+1,200) Where AncestorID Like @Ancestor", p).Code > 0;
        }

        /// <summary>
        /// 结点之下的墓位(批量修改用)：行以 § 分隔，字段 ID|名称|全称|状态名|穴数|墓型|墓价
        /// </summary>
        public string GetLowerRoomInfo(int houseId)
        {
            ParameterList p = new ParameterList();
            // Includes the node itself or any node whose path contains it, limited to ResKind '5'
            // rows that have a room record.
            p.addParameter("@Ancestor", SqlDbType.VarChar, 50, "%|" + houseId + "|%");
            p.addParameter("@ID", SqlDbType.BigInt, 0, houseId);
            DataTable dt = BusinessBase.GetTable(@"Select A.ID,A.ResName,A.HouseName,R.RoomStatus,R.GraveNum,P.RoomPatternName,R.TombPrice
From Crm_HouseInfo A Join CRM_RoomInfo R On R.HouseID=A.ID Left Join CRM_RoomPattern P On P.ID=R.RoomPatternID
Where A.ResKind='5' And (A.ID=@ID Or A.AncestorID Like @Ancestor) Order By A.HouseName", p);
            StringBuilder sb = new StringBuilder();
            // Rows are joined with § and fields with |, and each row's status name is a separate
            // lookup through GetStatusName.
            foreach (DataRow r in dt.Rows)
                sb.AppendFormat("{0}{1}|{2}|{3}|{4}|{5}|{6}|{7}", sb.Length > 0 ? "§" : "", r["ID"], r["ResName"], r["HouseName"],
                    GetStatusName(PublicFuction.CNullToStr(r["RoomStatus"])), r["GraveNum"], r["RoomPatternName"], r["TombPrice"]);
            return sb.ToString();
        }
    }
}
