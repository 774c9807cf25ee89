/*
 * Reads and updates an employee's HR_ChangeDetail records, ordered by the date they take effect.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class ChangeDetail
    {
        /// <summary>
        /// 变动记录(A)及员工姓名；where 以 " And " 开头，按时间先后
        /// </summary>
        public DataTable Query(string where)
        {
            // Records sharing a ForceDate fall back to ID order.
            return GetTable("Select A.*,U.UserName From HR_ChangeDetail A Left Join System_Users U On U.UserID=A.UserID Where 1=1 " + where + " Order By A.ForceDate,A.ID", null);
        }


        /// <summary>
        /// 修改员工某类(ofTypeId)变动记录的标题、生效日期、备注(为 null 的不改)，成功返回 100
        /// </summary>
        public int update(string typeId, string title, string forceDate, string remark, string opUserId, string ofTypeId, string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TypeID", SqlDbType.Int, 0, typeId);
            p.addParameter("@Title", SqlDbType.NVarChar, 200, title);
            p.addParameter("@ForceDate", SqlDbType.DateTime, 0, forceDate);
            p.addParameter("@Remark", SqlDbType.NVarChar, 500, remark);
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, opUserId);
            p.addParameter("@OfTypeID", SqlDbType.Int, 0, ofTypeId);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // IsNull keeps the current value for any parameter that is null, and TypeID can be
            // moved to a new type as well. OpUserID is always overwritten, and every record of
            // type OfTypeID for the user is changed.
            ReturnCode rc = DataSource.Execute(@"Update HR_ChangeDetail Set TypeID=IsNull(@TypeID,TypeID),Title=IsNull(@Title,Title),ForceDate=IsNull(@ForceDate,ForceDate),
Remark=IsNull(@Remark,Remark),OpUserID=@OpUserID Where UserID=@UserID And TypeID=@OfTypeID", p);
            // Success becomes 100, and a failure passes through the data layer's code.
            return rc.Code >= 0 ? 100 : rc.Code;
        }

    }
}
