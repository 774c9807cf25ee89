/*
 * Stores probation-to-regular rules, one per post. queryAll lists every post from system parameter
 * 30 with its rule, if it has one. add inserts a rule and update rewrites one by ID. Both build
 * their parameters through Params, so string inputs are converted the same way for each.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.Config
{
    /// <summary>
    /// 岗位转正设置(HumanResource_PostPositiveStaffSet)：每个岗位(系统参数 30，PostID 为 ParamValueID)一条规则。
    /// TypeID 1 试用期按月、2 按天、3 不自动转正；PositiveValue 试用期长度；IsIF/IFDay 提前 IFDay 天提醒；
    /// IsDaySet/OfDay 转正日统一设定(0 当日，99 月末，其他为每月该日)
    /// </summary>
    public class PostPositiveStaffSet
    {
        /// <summary>
        /// 全部岗位及其设置：APostID、PostName 与设置的各字段(未设置为空)；where 以 " And " 开头，岗位别名 A
        /// </summary>
        public DataTable queryAll(string where)
        {
            DataTable dt = new DataTable();
            // The left join keeps posts without a rule, so their rule columns come back null.
            // APostID is always filled, while PostID is filled only for posts that have a rule.
            ReturnCode rc = DataSource.Query(@"Select A.ParamValueID As APostID,A.ParamValueName As PostName,B.ID,B.PostID,B.TypeID,B.PositiveValue,
B.IsIF,B.IFDay,B.IsDaySet,B.OfDay,B.Remark
From System_ParamValue A Left Join HumanResource_PostPositiveStaffSet B On B.PostID=A.ParamValueID
Where A.ParamTypeID=30 " + where + "\nOrder By A.OrderID,A.ParamValueID", null, dt);
            // Failures are raised as exceptions here instead of being returned as a code.
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
            return dt;
        }

        public void add(string PostID, string TypeID, string PositiveValue, string IsIF, string IFDay, string IsDaySet, string OfDay, string Remark)
        {
            // Params gets ID null, so no @ID parameter is added for the insert.
            BusinessBase.Exec(@"Insert Into HumanResource_PostPositiveStaffSet(PostID,TypeID,PositiveValue,IsIF,IFDay,IsDaySet,OfDay,Remark)
Values(@PostID,@TypeID,@PositiveValue,@IsIF,@IFDay,@IsDaySet,@OfDay,@Remark)",
                Params(PostID, TypeID, PositiveValue, IsIF, IFDay, IsDaySet, OfDay, Remark, null));
        }

        public void update(string PostID, string TypeID, string PositiveValue, string IsIF, string IFDay, string IsDaySet, string OfDay, string Remark, string ID)
        {
            // Every column is overwritten, including PostID, so the caller must send all values,
            // not only the changed ones.
            BusinessBase.Exec(@"Update HumanResource_PostPositiveStaffSet Set PostID=@PostID,TypeID=@TypeID,PositiveValue=@PositiveValue,IsIF=@IsIF,IFDay=@IFDay,
IsDaySet=@IsDaySet,OfDay=@OfDay,Remark=@Remark Where ID=@ID",
                Params(PostID, TypeID, PositiveValue, IsIF, IFDay, IsDaySet, OfDay, Remark, ID));
        }

        private static ParameterList Params(string PostID, string TypeID, string PositiveValue, string IsIF, string IFDay, string IsDaySet, string OfDay, string Remark, string ID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PostID", SqlDbType.Int, 0, PublicFuction.CNullToInt(PostID));
            p.addParameter("@TypeID", SqlDbType.Int, 0, PublicFuction.CNullToInt(TypeID));
            p.addParameter("@PositiveValue", SqlDbType.Decimal, 0, PublicFuction.CNullToDec(PositiveValue));
            p.addParameter("@IsIF", SqlDbType.SmallInt, 0, PublicFuction.CNullToInt(IsIF));
            p.addParameter("@IFDay", SqlDbType.Int, 0, PublicFuction.CNullToInt(IFDay));
            p.addParameter("@IsDaySet", SqlDbType.SmallInt, 0, PublicFuction.CNullToInt(IsDaySet));
            // Only OfDay keeps a null input as a database null. The other numeric inputs go
            // through conversion even when they are missing.
            p.addParameter("@OfDay", SqlDbType.Int, 0, OfDay == null ? null : (object)PublicFuction.CNullToInt(OfDay));
            // A null Remark is stored as an empty string.
            p.addParameter("@Remark", SqlDbType.VarChar, 500, Remark ?? "");
            if (ID != null)
                p.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            return p;
        }
    }
}
