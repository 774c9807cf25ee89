/*
 * Adds nodes to the Crm_HouseInfo tree and lists the top-level precincts a user may manage;
 * Global.TombKind numbers the ResKind levels. TombArea.Add derives a child's full name, ancestor
 * path, precinct and level from its parent in one insert. It then fixes up top-level nodes and
 * grants them to their creator. Tomb.Add builds on it, creating a TOMB node first and then the
 * CRM_RoomInfo row keyed by that node's ID.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace TombManagementLib
{
    /// <summary>
    /// 结点类型(Crm_HouseInfo.ResKind)
    /// </summary>
    public class Global
    {
        public enum TombKind { HOUSE = 1, GARDEN = 2, AREA = 3, ROW = 4, TOMB = 5, BURY = 6, BLOCK = 7 }
    }

    public partial class TombArea
    {
        /// <summary>
        /// 添加结点(parentId 为 0 时为顶级墓区)，返回新结点 ID；全称、祖先与所属墓区取自上级
        /// </summary>
        public long Add(string name, int orderId, string comment, int resKind, long parentId, int userId, bool isEnabled, string resId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ResName", SqlDbType.VarChar, 100, name);
            p.addParameter("@OrderID", SqlDbType.Int, 0, orderId);
            p.addParameter("@ResComment", SqlDbType.VarChar, 500, comment);
            p.addParameter("@ResKind", SqlDbType.VarChar, 10, resKind.ToString());
            p.addParameter("@ParentID", SqlDbType.BigInt, 0, parentId);
            p.addParameter("@ResID", SqlDbType.VarChar, 50, resId);
            // A one-row dummy table left-joined to the parent lets the insert work even when no
            // parent row exists; with no parent, HouseName is the name, AncestorID "|", PrecinctID
            // 0 and Level 1. Under parent 12 with AncestorID "|3|", HouseName "A" and Level 2, the
            // child gets "A-name", "|3|12|", the parent's PrecinctID and Level 3. SCOPE_IDENTITY
            // returns the new ID.
            long id = System.Convert.ToInt64(BusinessBase.GetTable(@"Insert Into Crm_HouseInfo(ParentID,ResName,ResKind,OrderID,ResComment,ResID,HouseName,AncestorID,PrecinctID,Level)
Select @ParentID,@ResName,@ResKind,@OrderID,@ResComment,@ResID,
 Case When P.ID Is Null Then @ResName Else P.HouseName+'-'+@ResName End,
 Case When P.ID Is Null Then '|' Else P.AncestorID+Cast(P.ID As varchar(20))+'|' End,
 Case When P.ID Is Null Then 0 Else P.PrecinctID End,
 Case When P.ID Is Null Then 1 Else P.Level+1 End
From (Select 1 As X) T Left Join Crm_HouseInfo P On P.ID=@ParentID
Select SCOPE_IDENTITY() As ID", p).Rows[0]["ID"]);
            ParameterList q = new ParameterList();
            q.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // A top-level node becomes its own precinct, which the insert could not set before the
            // ID existed; its children later inherit this value.
            DataSource.Execute("Update Crm_HouseInfo Set PrecinctID=ID Where ID=@ID And ParentID=0", q);
            // 新项目(顶级结点)如房产设置中所建，授予建它的用户：墓位查询、综合查询与地图按 CRM_OperatorHouse 列出墓位
            if (parentId == 0)
            {
                // Adds to q so the grant binds both @ID and @UserID.
                q.addParameter("@UserID", SqlDbType.VarChar, 20, userId.ToString());
                DataSource.Execute("Insert Into CRM_OperatorHouse(OperatorCode,HouseID,AncestorID) Values(@UserID,@ID,'|0|')", q);
            }
            new COSystemLib.Ado.SystemOperationLog().add(userId.ToString(), "添加墓区结点：" + name, "");
            return id;
        }

        /// <summary>
        /// 用户可管理的顶级墓区(管理员全部，其他用户按 CRM_OperatorHouse)
        /// </summary>
        public DataTable GetPrecinctList(long userId)
        {
            // User '1' sees every top-level node. Other users see a node when a grant names it
            // directly or when the grant's AncestorID path contains "|id|".
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.VarChar, 20, userId.ToString());
            return BusinessBase.GetTable(@"Select ID,ResName From Crm_HouseInfo A Where ParentID=0
And (@UserID='1' Or Exists(Select 1 From CRM_OperatorHouse H Where H.OperatorCode=@UserID And (H.HouseID=A.ID Or H.AncestorID Like '%|'+Cast(A.ID As varchar(20))+'|%')))
Order By OrderID,ID", p);
        }
    }

    /// <summary>
    /// 墓位(ResKind 5 的结点及其 CRM_RoomInfo)
    /// </summary>
    public class Tomb
    {
        /// <summary>
        /// 在上级结点下添加墓位，返回结点 ID
        /// </summary>
        public long Add(string name, string comment, long parentId, int userId, int roomPatternId, string address, string graveNum, decimal saleArea,
            string status, decimal tombPrice, string belongFloor, decimal showInWhere, int order, decimal salePrice, decimal roomTag)
        {
            // Creates the tree node first so its ID can key the room record.
            long id = new TombArea().Add(name, order, comment, (int)Global.TombKind.TOMB, parentId, userId, true, "");
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, id);
            p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, roomPatternId);
            p.addParameter("@Address", SqlDbType.VarChar, 200, address);
            p.addParameter("@GraveNum", SqlDbType.VarChar, 10, graveNum);
            p.addParameter("@SaleArea", SqlDbType.Decimal, 0, saleArea);
            // An empty status is replaced by a fixed default RoomStatus string.
            p.addParameter("@RoomStatus", SqlDbType.VarChar, 10, string.IsNullOrEmpty(status) ? "1000000000" : status);
            p.addParameter("@TombPrice", SqlDbType.Decimal, 0, tombPrice);
            p.addParameter("@BelongFloor", SqlDbType.VarChar, 50, belongFloor);
            p.addParameter("@ShowInWhere", SqlDbType.Decimal, 0, showInWhere);
            p.addParameter("@SalePrice", SqlDbType.Decimal, 0, salePrice);
            p.addParameter("@RoomTag", SqlDbType.Decimal, 0, roomTag);
            // A RoomPatternID of 0 is stored as NULL.
            DataSource.Execute(@"Insert Into CRM_RoomInfo(HouseID,RoomPatternID,Address,GraveNum,SaleArea,RoomStatus,TombPrice,BelongFloor,ShowInWhere,SalePrice,RoomTag)
Values(@HouseID,Case When @RoomPatternID=0 Then Null Else @RoomPatternID End,@Address,@GraveNum,@SaleArea,@RoomStatus,@TombPrice,@BelongFloor,@ShowInWhere,@SalePrice,@RoomTag)", p);
            return id;
        }
    }
}
