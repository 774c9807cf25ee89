/*
 * Serves the tomb map. It reads nodes from the Crm_MapRoomView view by ID, by tree position or by
 * search filters, changes a tomb's sale-control status with a history record, and starts a choose
 * or reserve for a negotiation. Tree position is tested on AncestorID, a pipe-delimited path
 * matched with LIKE '%|id|%', so one pattern covers every depth. Free-text ID lists pass through
 * IdString before they are pasted into SQL, while status codes and bounds are bound as parameters.
 * The current status always comes from SalesData.RoomStatus and is read before any change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using LmglClass.Sales;
using LmglClass.Tomb;

namespace LmglClass.House
{
    /// <summary>
    /// 墓位地图：结点、墓位与地图(视图 Crm_MapRoomView)，地图上的销控与选购
    /// </summary>
    public partial class HouseInfo
    {
        /// <summary>
        /// Ends in "Where 1=1 " so each caller can append " And ..." clauses without checking
        /// whether a condition came first.
        /// </summary>
        private const string MapSql = "Select * From Crm_MapRoomView A Where 1=1 ";

        /// <summary>
        /// 地图上可由销控改出的状态：可售(撤控)、销控、销控预定、销控已售
        /// </summary>
        public static readonly string[] ControlStatus = { "1000000000", "1001000000", "1001100000", "1001110000" };

        public string GetWelcomePath()
        {
            return "Welcome.aspx";
        }

        /// <summary>
        /// Builds a list with one BigInt parameter; callers add more parameters to the list it
        /// returns.
        /// </summary>
        private static ParameterList Param(string name, object value)
        {
            ParameterList p = new ParameterList();
            p.addParameter(name, SqlDbType.BigInt, 0, value);
            return p;
        }

        /// <summary>
        /// 结点(首行)及其下级：@Map 为地图上的下级(不含结点)(@ResKind 所列类别，空为直接下级)；@Child 为直接下级；
        /// 其他为全部下级(@ChildHouseID 大于 0 时只取该下级及其下级)
        /// </summary>
        public DataTable getChildHouseList(Hashtable ht)
        {
            // Missing keys become 0, and a @ChildHouseID of 0 or less leaves the child branch
            // unused.
            long houseId = PublicFuction.CNullToInt64(ht["@HouseID"]);
            long childId = PublicFuction.CNullToInt64(ht["@ChildHouseID"]);
            ParameterList p = Param("@HouseID", houseId);
            p.addParameter("@ChildID", SqlDbType.BigInt, 0, childId);
            // The node row is selected on its own and joined to the lower rows with Union All; the
            // trailing Order By Level,OrderStr sorts the whole union.
            string sub, node = "Select * From (" + MapSql + "And A.ID=@HouseID) N Union All ";
            if (ht.ContainsKey("@Map"))
            {
                string kinds = IdString(PublicFuction.CNullToStr(ht["@ResKind"]));
                // With kinds "5,7" the filter becomes In ('5','7') over every node below. Only
                // digits reach the literal because IdString drops non-numeric tokens, and an empty
                // list falls back to direct children.
                sub = kinds.Length > 0 ? "A.AncestorID Like '%|'+convert(varchar(20),@HouseID)+'|%' And A.ResKind In ('" + kinds.Replace(",", "','") + "')" : "A.ParentID=@HouseID";
                // The map mode returns lower nodes only, so the node row is dropped.
                node = "";
            }
            else if (PublicFuction.CNullToStr(ht["@Child"]) == "1")
                sub = "A.ParentID=@HouseID";
            else if (childId > 0)
                sub = "(A.ID=@ChildID Or A.AncestorID Like '%|'+convert(varchar(20),@ChildID)+'|%')";
            else
                sub = "A.AncestorID Like '%|'+convert(varchar(20),@HouseID)+'|%'";
            // The pipes on both sides of the ID keep id 12 from matching a path such as |1|123|,
            // while |1|12| matches.
            return BusinessBase.GetTable(node + "Select * From (" + MapSql + "And " + sub + ") C Order By Level,OrderStr", p);
        }

        /// <summary>
        /// Keeps only tokens that parse as long and rewrites them in plain form, so " 007, x,8"
        /// gives "7,8" and null or all-invalid input gives an empty string.
        /// </summary>
        private static string IdString(string ids)
        {
            List<string> list = new List<string>();
            foreach (string s in (ids ?? "").Split(','))
            {
                long l;
                if (long.TryParse(s.Trim(), out l))
                    list.Add(l.ToString());
            }
            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// 结点及其上级中有地图的(近的在前)
        /// </summary>
        public DataTable GetSearchMapInfo(long houseId)
        {
            // A is either the node H itself or any node on H's AncestorID path. Only entries with
            // a non-empty FlashFile count, and Level Desc puts the deepest map first.
            return BusinessBase.GetTable(@"Select A.ID,A.FlashFile From Crm_MapRoomView A, Crm_HouseInfo H Where H.ID=@HouseID
And (A.ID=H.ID Or H.AncestorID Like '%|'+convert(varchar(20),A.ID)+'|%') And A.FlashFile<>'' Order By A.Level Desc", Param("@HouseID", houseId));
        }

        /// <summary>
        /// 地图 curMapId 下合条件的墓位(逗号分隔)：ids 为指定的墓位；mapType 为状态码(逗号分隔，-1000000000 为非可售)；
        /// manner 为墓式(逗号分隔)；min/max 为墓价范围；minNum/maxNum 为穴数范围
        /// </summary>
        public string GetIdsByCondition(string ids, string mapType, string manner, string min, long curMapId, string max, string minNum, string maxNum)
        {
            ParameterList p = Param("@MapID", curMapId);
            // Only ResKind '5' rows that lie under the map node are searched.
            StringBuilder sql = new StringBuilder(MapSql + "And A.ResKind='5' And A.AncestorID Like '%|'+convert(varchar(20),@MapID)+'|%'");
            if (!string.IsNullOrEmpty(ids))
                sql.Append(" And A.ID In (" + (IdString(ids).Length > 0 ? IdString(ids) : "0") + ")");
            // This value is not matched as a code: it selects every status except '1000000000'.
            if (mapType == "-1000000000")
                sql.Append(" And A.RoomStatus<>'1000000000'");
            else if (!string.IsNullOrEmpty(mapType))
            {
                // Each code gets its own parameter, @S0, @S1 and so on, so "1000000000,1001000000"
                // yields In (@S0,@S1).
                int i = 0;
                List<string> codes = new List<string>();
                foreach (string code in mapType.Split(','))
                {
                    p.addParameter("@S" + i, SqlDbType.VarChar, 10, code.Trim());
                    codes.Add("@S" + i++);
                }
                sql.Append(" And A.RoomStatus In (" + string.Join(",", codes.ToArray()) + ")");
            }
            // manner is cleaned by IdString, and an empty result adds no IsArt filter.
            if (IdString(manner).Length > 0)
                sql.Append(" And A.IsArt In (" + IdString(manner) + ")");
            // A bound is added only when it parses as decimal, so blank or bad input leaves that
            // side open; GraveNum is converted to int before comparing.
            AddRange(sql, p, "A.TombPrice", "Price", min, max);
            AddRange(sql, p, "convert(int,A.GraveNum)", "Num", minNum, maxNum);
            DataTable dt = BusinessBase.GetTable(sql.ToString(), p);
            StringBuilder result = new StringBuilder();
            // Joins the IDs with commas, and no matching row gives an empty string.
            foreach (DataRow r in dt.Rows)
                result.Append((result.Length > 0 ? "," : "") + r["ID"]);
            return result.ToString();
        }

        private static void AddRange(StringBuilder sql, ParameterList p, string field, string name, string min, string max)
        {
            decimal d;
            if (decimal.TryParse(min, out d))
            {
                p.addParameter("@Min" + name, SqlDbType.Decimal, 0, d);
                sql.Append(" And " + field + ">=@Min" + name);
            }
            if (decimal.TryParse(max, out d))
            {
                p.addParameter("@Max" + name, SqlDbType.Decimal, 0, d);
                sql.Append(" And " + field + "<=@Max" + name);
            }
        }

        /// <summary>
        /// 地图上的墓位(ids 逗号分隔)
        /// </summary>
        public DataTable GetMapRoomByIds(string ids, int type)
        {
            // Uses the same empty-list guard as GetIdsByCondition; rows come back in OrderStr
            // order and no parameters are bound.
            return BusinessBase.GetTable(MapSql + "And A.ID In (" + (IdString(ids).Length > 0 ? IdString(ids) : "0") + ") Order By A.OrderStr", null);
        }

        /// <summary>
        /// 当前用户管理的陵园，有地图的在前(地图首页打开第一个)
        /// </summary>
        public DataTable getRootHouse()
        {
            // Park rows are ResKind '1' rows that are their own PrecinctID and are linked to the
            // current user in CRM_OperatorHouse, with the user ID compared as text. Parks with a
            // non-empty map file sort first, then by OrderID and ID.
            ParameterList p = Param("@UserID", SystemUsers.UserID);
            return BusinessBase.GetTable(@"Select A.ID,A.HouseName,IsNull(A.Logo,'') As Logo From Crm_HouseInfo A Where A.ResKind='1' And A.ID=A.PrecinctID
And Exists(Select 1 From CRM_OperatorHouse H Where H.OperatorCode=convert(varchar(20),@UserID) And H.HouseID=A.ID)
Order By Case When Exists(Select 1 From House_MapInfo M Where M.HouseID=A.ID And M.FlashFile<>'') Then 0 Else 1 End,A.OrderID,A.ID", p);
        }

        public DataTable getHouseInfo(string houseId)
        {
            // houseId is converted by CStrToInt64 before binding.
            return BusinessBase.GetTable(MapSql + "And A.ID=@ID", Param("@ID", PublicFuction.CStrToInt64(houseId)));
        }

        /// <summary>
        /// 墓位的状态、墓型与当前合同
        /// </summary>
        public DataTable getHouseRoomInfo(string houseId)
        {
            // Some view fields are repeated under extra names (CustomerName, NPrice, Discount,
            // ChargeSum). The ResKind '5' filter returns no row for a node that is not a tomb.
            return BusinessBase.GetTable(@"Select A.*,A.Owner As CustomerName,A.TombPrice As NPrice,A.DiscountRate As Discount,A.TombPrice As ChargeSum,
U.UserName,'' As FrontPicPath From Crm_MapRoomView A Left Join System_Users U On U.UserID=A.BusinessUserID Where A.ID=@ID And A.ResKind='5'",
                Param("@ID", PublicFuction.CStrToInt64(houseId)));
        }

        /// <summary>
        /// 地图上的销控：op 为目标状态(ControlStatus 之一)，只有可售或销控中的墓位可改；记入状态变更记录。返回 "Code|Summary"
        /// </summary>
        public string UpdateRoomStatus(string HouseID, string Op, string RoomPattern, string Discount, string ActualChargeSum, string CustomerName, string BusinessUserID, string Remark)
        {
            // Checks run in order: the target must be one of ControlStatus, the current status
            // must be one too, and the two must differ. Each failure returns "0|" and a message
            // before anything is written.
            long houseId = PublicFuction.CStrToInt64(HouseID);
            string status = SalesData.RoomStatus(houseId);
            if (Array.IndexOf(ControlStatus, Op) < 0)
                return "0|请选择销控状态";
            if (Array.IndexOf(ControlStatus, status) < 0)
                return "0|该墓位当前为" + GetStatusName(status) + "，不能销控";
            if (status == Op)
                return "0|墓位已是" + GetStatusName(Op);
            ParameterList p = Param("@HouseID", houseId);
            p.addParameter("@Org", SqlDbType.VarChar, 10, status);
            p.addParameter("@Now", SqlDbType.VarChar, 10, Op);
            p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(RoomPattern));
            p.addParameter("@Discount", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(Discount));
            p.addParameter("@ActualChargeSum", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(ActualChargeSum));
            p.addParameter("@CustomerName", SqlDbType.VarChar, 100, PublicFuction.CNullToStr(CustomerName));
            p.addParameter("@BusinessUserID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(BusinessUserID));
            p.addParameter("@Remark", SqlDbType.VarChar, 1000, PublicFuction.CNullToStr(Remark));
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // The update only touches the room while RoomStatus still equals the value read above.
            // The same batch writes a history row tagged '销控' with both statuses, the form values
            // and the operator.
            BusinessBase.Exec(@"Update CRM_RoomInfo Set RoomStatus=@Now Where HouseID=@HouseID And RoomStatus=@Org
Insert Into CRM_RoomStatusHistory(HouseID,SubjectCode,SubjectDate,OrgRoomStatus,NowRoomStatus,RoomPatternID,Discount,ActualChargeSum,CustomerName,BusinessUserID,Remark,OpUserID,OpDate)
Values(@HouseID,'销控',getdate(),@Org,@Now,@RoomPatternID,@Discount,@ActualChargeSum,@CustomerName,@BusinessUserID,@Remark,@OpUserID,getdate())", p);
            return "1|已改为" + GetStatusName(Op);
        }

        /// <summary>
        /// 地图上为洽谈选购(isObligate 0)或预留(1)墓位
        /// </summary>
        public ReturnCode DoRoomChoose(string NegotiationID, string HouseID, string IsObligate, string ObligateStartDate, string ObligateEndDate, string ChooseRemark, string RoomPattern)
        {
            // Packs the arguments into name∝value pairs separated by § and adds the current user
            // as OpUserID.
            string data = "NegotiationID∝" + NegotiationID + "§HouseID∝" + HouseID + "§RoomPatternID∝" + RoomPattern + "§ObligateStartDate∝" + ObligateStartDate
                + "§ObligateEndDate∝" + ObligateEndDate + "§Remark∝" + ChooseRemark + "§OpUserID∝" + SystemUsers.UserID + "§";
            Choose choose = new Choose();
            // A reserve ("1") returns the ReturnCode of ChooseAdd directly; any other value takes
            // the choose path.
            if (IsObligate == "1")
                return choose.ChooseAdd(data);
            int id = choose.AddChoose(data);
            if (id > 0)
                return new ReturnCode(1, "选购成功");
            // A failed choose is explained after the fact: if the tomb's status differs from
            // Choose.OnSale, that status is reported; otherwise the negotiation is named as
            // invalid.
            string status = SalesData.RoomStatus(PublicFuction.CStrToInt64(HouseID));
            return new ReturnCode(0, status != Choose.OnSale ? "该墓位当前为" + GetStatusName(status) + "，不可销售" : "请选择有效的意向洽谈");
        }

        /// <summary>
        /// TombNum counts a pattern's view rows with status '1000000000'. The System_File subquery
        /// keeps one URL per FileID, so a file group with several files does not repeat pattern
        /// rows.
        /// </summary>
        private const string PatternSql = @"Select P.ID,P.BelongHouseName As HouseName,P.RoomPatternName,P.SaleArea,P.PriceRange,P.Remark,P.HouseColor,G.ParamValueName As GraveNumName,
IsNull(F.URL,'') As FrontPicPath,(Select Count(1) From Crm_MapRoomView R Where R.RoomPatternID=P.ID And R.RoomStatus='1000000000') As TombNum
From CRM_RoomPattern P Left Join System_ParamValue G On G.ParamTypeID=20051005 And G.ParamValue=P.GraveNum
Left Join (Select FileID,Max(URL) As URL From System_File Group By FileID) F On F.FileID=P.FileID ";

        /// <summary>
        /// 结点下墓位所用的墓型(可售数 TombNum)
        /// </summary>
        public DataTable GetPatternList(string houseId)
        {
            // Lists patterns used by the node itself or by any node under it.
            return BusinessBase.GetTable(PatternSql + @"Where Exists(Select 1 From Crm_MapRoomView R Where R.RoomPatternID=P.ID
And (R.ID=@ID Or R.AncestorID Like '%|'+convert(varchar(20),@ID)+'|%')) Order By P.BelongHouseName,P.ID", Param("@ID", PublicFuction.CStrToInt64(houseId)));
        }

        /// <summary>
        /// 墓型的可售墓位
        /// </summary>
        public DataTable GetTombListByPatternID(string patternId)
        {
            // Only rooms of the pattern with status '1000000000' are listed, in OrderStr order.
            return BusinessBase.GetTable(@"Select R.ID As HouseID,R.HouseName,R.RoomPatternName,P.SaleArea,R.TombPrice,P.Remark,P.HouseColor,R.GraveNumName,'' As FrontPicPath
From Crm_MapRoomView R Join CRM_RoomPattern P On P.ID=R.RoomPatternID Where R.RoomPatternID=@ID And R.RoomStatus='1000000000' Order By R.OrderStr", Param("@ID", PublicFuction.CStrToInt64(patternId)));
        }

        /// <summary>
        /// 用户的角色有上传艺术图片权限(特殊权限 30 的值含 1)
        /// </summary>
        public bool HasUploadArtPicPermission(long userId)
        {
            // ArtPicTypeID is a constant integer, so pasting it into the SQL adds no outside
            // input.
            DataTable dt = BusinessBase.GetTable(@"Select TypeValue From System_RoleSpecialValue Where TypeID=" + ArtPicTypeID + @"
And RoleID In (Select RoleID From System_RoleUser Where UserID=@UserID)", Param("@UserID", userId));
            // A role grants the right only when its comma-separated TypeValue holds the exact
            // token "1", so "11" or " 1" do not count. The first matching role ends the loop.
            foreach (DataRow r in dt.Rows)
                if (Array.IndexOf(PublicFuction.CNullToStr(r[0]).Split(','), "1") >= 0)
                    return true;
            return false;
        }

    }
}
