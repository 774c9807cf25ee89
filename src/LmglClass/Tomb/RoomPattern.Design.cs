/*
 * Serves the grave-pattern and grave-design screens. It looks up enabled parameter values, lists
 * and sets each grave's design (IsArt) under a node, and reads, adds, updates and deletes patterns
 * in CRM_RoomPattern with their images from System_File. Most methods build a BigInt parameter
 * through Id and pass it to BusinessBase.GetTable or DataSource.Execute. The pattern reads share
 * PatternSql and add only their Where clause. Deleting a pattern first checks that no grave or
 * grave price still refers to it.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Tomb
{
    public partial class RoomPattern
    {
        /// <summary>
        /// Returns a new list holding one BigInt parameter; callers add further parameters to the
        /// returned list.
        /// </summary>
        private static ParameterList Id(string name, long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter(name, SqlDbType.BigInt, 0, id);
            return p;
        }

        /// <summary>
        /// 参数类型的启用值(如 20051005 穴数)
        /// </summary>
        public DataTable GetGraveNum(string paramTypeId)
        {
            ParameterList p = new ParameterList();
            // int.Parse throws on a non-numeric type id. A null Status counts as enabled, so only
            // rows with some other Status value are hidden.
            p.addParameter("@TypeID", SqlDbType.Int, 0, int.Parse(paramTypeId));
            return BusinessBase.GetTable("Select ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=@TypeID And IsNull(Status,1)=1 Order By OrderID", p);
        }

        /// <summary>
        /// 墓式列表(参数 20400505，值为 CRM_RoomInfo.IsArt)
        /// </summary>
        public DataTable GetRoomDesginList()
        {
            // The design list comes from the same parameter query, so it has ParamValue and
            // ParamValueName columns.
            return GetGraveNum("20400505");
        }

        /// <summary>
        /// 结点之下(含本身)的墓位与其墓式
        /// </summary>
        public DataTable GetRoomDesign(int houseId)
        {
            ParameterList p = Id("@ID", houseId);
            // AncestorID holds ancestor IDs between bars, so for houseId 12 the pattern %|12|%
            // finds every descendant, and A.ID=@ID adds the node itself. The bars stop 12 from
            // matching 112 or 120.
            p.addParameter("@Ancestor", SqlDbType.VarChar, 50, "%|" + houseId + "|%");
            return BusinessBase.GetTable(@"Select A.ID,A.HouseName,IsNull(R.IsArt,0) As IsArt,R.RoomStatus,R.GraveNum
From Crm_HouseInfo A Join CRM_RoomInfo R On R.HouseID=A.ID
Where A.ResKind='5' And (A.ID=@ID Or A.AncestorID Like @Ancestor) Order By A.HouseName", p);
        }

        /// <summary>
        /// 设置墓位的墓式
        /// </summary>
        public bool ModifyRoomDesign(int houseId, int isArt)
        {
            ParameterList p = Id("@HouseID", houseId);
            p.addParameter("@IsArt", SqlDbType.SmallInt, 0, isArt);
            DataTable dt = new DataTable();
            // The update and a row count go in one batch so the number of changed rows can be read
            // back. The result is true only when at least one grave row changed.
            DataSource.Query("Update CRM_RoomInfo Set IsArt=@IsArt Where HouseID=@HouseID Select @@ROWCOUNT As N", p, dt);
            return dt.Rows.Count > 0 && PublicFuction.CNullToInt(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// One FileID can carry several System_File rows. Names beginning with front_ go to the F2
        /// columns and the rest to F, so two plain images and one front image give two rows.
        /// P.FileID&gt;0 makes a pattern with no file one row with null file columns.
        /// </summary>
        private const string PatternSql = @"Select P.ID,P.PatternID,P.RoomPatternName,P.BelongHouseName,P.SaleArea,P.GraveNum,P.PriceRange,P.Remark,P.HouseColor,P.HouseID,P.PrecinctID,P.FileID,H.ResName,
F.URL,F.FileName,F.ID As fId,F2.URL As FrontURL,F2.FileName As FrontFileName,F2.ID As FrontId
From CRM_RoomPattern P Left Join Crm_HouseInfo H On H.ID=P.HouseID
Left Join System_File F On F.FileID=P.FileID And P.FileID>0 And F.FileName Not Like 'front_%'
Left Join System_File F2 On F2.FileID=P.FileID And P.FileID>0 And F2.FileName Like 'front_%' ";

        /// <summary>
        /// 结点的墓型
        /// </summary>
        public DataTable GetRoomPatternList(string houseId)
        {
            return BusinessBase.GetTable(PatternSql + "Where P.HouseID=@HouseID Order By P.PatternID,P.ID", Id("@HouseID", PublicFuction.CNullToInt(houseId)));
        }

        /// <summary>
        /// 墓型及其图片
        /// </summary>
        public DataTable GetRoomPatternById(int id)
        {
            return BusinessBase.GetTable(PatternSql + "Where P.ID=@ID", Id("@ID", id));
        }

        /// <summary>
        /// 所属区域名称含 belongName 的墓型
        /// </summary>
        public DataTable GetRoomPatternByBelongName(string belongName)
        {
            ParameterList p = new ParameterList();
            // The name is wrapped in % so it matches anywhere. An empty belongName matches every
            // pattern, and IsNull includes patterns whose BelongHouseName is null.
            p.addParameter("@Name", SqlDbType.VarChar, 200, "%" + belongName + "%");
            return BusinessBase.GetTable("Select ID,PatternID,RoomPatternName,BelongHouseName,PriceRange From CRM_RoomPattern Where IsNull(BelongHouseName,'') Like @Name Order By BelongHouseName,PatternID", p);
        }

        /// <summary>
        /// 删除墓型；有墓位或墓型价格用它时不删
        /// </summary>
        public bool DeleteRoomPattern(int id)
        {
            ParameterList p = Id("@ID", id);
            // The usage check runs first, so a pattern still used by a grave or a grave price is
            // kept and false is returned; the same parameter list is reused for the delete.
            if (BusinessBase.GetTable("Select 1 Where Exists(Select 1 From CRM_RoomInfo Where RoomPatternID=@ID) Or Exists(Select 1 From CRM_RoomPatternPrice Where RoomPatternID=@ID)", p).Rows.Count > 0)
                return false;
            return DataSource.Execute("Delete From CRM_RoomPattern Where ID=@ID", p).Code > 0;
        }

        /// <summary>
        /// 删除墓型的一张图片(System_File 行)
        /// </summary>
        public bool DeleteFile(int id)
        {
            // Removes only the System_File row with this ID and leaves CRM_RoomPattern unchanged,
            // so the pattern keeps any other images under its FileID.
            return DataSource.Execute("Delete From System_File Where ID=@ID", Id("@ID", id)).Code > 0;
        }

        /// <summary>
        /// 添加(flag 0)或按结点与编号修改(flag 1)墓型，返回 "success" 或原因
        /// </summary>
        public string AddRoomPattern(RoomPatternEntity e, int userId, int flag)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PatternID", SqlDbType.VarChar, 50, e.PatternID);
            p.addParameter("@RoomPatternName", SqlDbType.VarChar, 100, e.RoomPatternName);
            p.addParameter("@BelongHouseName", SqlDbType.VarChar, 200, e.BelongHouseName);
            p.addParameter("@SaleArea", SqlDbType.VarChar, 50, e.SaleArea);
            p.addParameter("@GraveNum", SqlDbType.VarChar, 10, e.GraveNum);
            p.addParameter("@PriceRange", SqlDbType.VarChar, 100, e.PriceRange);
            p.addParameter("@Remark", SqlDbType.VarChar, 500, e.Remark);
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, e.HouseId);
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, e.PrecinctID);
            p.addParameter("@HouseColor", SqlDbType.VarChar, 50, e.HouseColor);
            p.addParameter("@FileID", SqlDbType.BigInt, 0, e.FileID);
            // A pattern is identified by node and pattern code. Flag 0 refuses a pair that already
            // exists, and any other flag refuses a missing pair, so an update never creates a
            // pattern.
            bool exists = BusinessBase.GetTable("Select ID From CRM_RoomPattern Where HouseID=@HouseID And PatternID=@PatternID", p).Rows.Count > 0;
            if (flag == 0 && exists)
                return "墓型编号已存在!";
            if (flag != 0 && !exists)
                return "墓型不存在!";
            // The update never writes PatternID, HouseID or PrecinctID. It keeps the old FileID
            // unless the new one exists in System_File, so a FileID that no file row carries
            // leaves the old images attached.
            ReturnCode rc = DataSource.Execute(flag == 0
                ? @"Insert Into CRM_RoomPattern(PatternID,RoomPatternName,BelongHouseName,SaleArea,GraveNum,PriceRange,Remark,HouseID,PrecinctID,HouseColor,FileID,OpUserID,OpDate)
Values(@PatternID,@RoomPatternName,@BelongHouseName,@SaleArea,@GraveNum,@PriceRange,@Remark,@HouseID,@PrecinctID,@HouseColor,@FileID," + userId + ",GetDate())"
                : @"Update CRM_RoomPattern Set RoomPatternName=@RoomPatternName,BelongHouseName=@BelongHouseName,SaleArea=@SaleArea,GraveNum=@GraveNum,PriceRange=@PriceRange,
Remark=@Remark,HouseColor=@HouseColor,FileID=Case When Exists(Select 1 From System_File Where FileID=@FileID) Then @FileID Else FileID End,OpUserID=" + userId + ",OpDate=GetDate() Where HouseID=@HouseID And PatternID=@PatternID", p);
            return rc.Code > 0 ? "success" : rc.Summary;
        }
    }
}
