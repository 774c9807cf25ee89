/*
 * Binds ChangeDetail to HR_ChangeDetail and adds a shorter add overload. It uses the same
 * NotChosen rule for the four target fields as the fuller insert in the other part of the class.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工变动记录(HR_ChangeDetail)：调动前后的部门、岗位、职务、薪级
    /// </summary>
    public partial class ChangeDetail : BusinessBase
    {
        /// <summary>
        /// The table name and the two "ID" key arguments go to BusinessBase, which the queries and
        /// FieldSql updates of this class rely on.
        /// </summary>
        public ChangeDetail()
            : base("HR_ChangeDetail", "ID", "ID")
        {
        }

        /// <summary>
        /// 新增变动记录，成功返回 100
        /// </summary>
        public int add(string typeId, string title, string userId, string nowDep, string nowPost, string nowBusiness, string nowSalaryLevel,
            string newDep, string newPost, string newBusiness, string newSalaryLevel, string remark, string status, string changeKind,
            string forceDate, string opUserId)
        {
            // Unlike the longer add, the current values, status, kind and date are passed as
            // given, so an empty string is not turned into NULL here.
            ParameterList p = new ParameterList();
            p.addParameter("@TypeID", SqlDbType.Int, 0, typeId);
            p.addParameter("@Title", SqlDbType.NVarChar, 200, title);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@NowDep", SqlDbType.BigInt, 0, nowDep);
            p.addParameter("@NowPost", SqlDbType.BigInt, 0, nowPost);
            p.addParameter("@NowBusiness", SqlDbType.BigInt, 0, nowBusiness);
            p.addParameter("@NowSalaryLevel", SqlDbType.Int, 0, nowSalaryLevel);
            // NotChosen maps "0" or empty to NULL, so an unselected target department, post,
            // business or salary level is stored as NULL.
            p.addParameter("@NewDep", SqlDbType.BigInt, 0, NotChosen(newDep));
            p.addParameter("@NewPost", SqlDbType.BigInt, 0, NotChosen(newPost));
            p.addParameter("@NewBusiness", SqlDbType.BigInt, 0, NotChosen(newBusiness));
            p.addParameter("@NewSalaryLevel", SqlDbType.Int, 0, NotChosen(newSalaryLevel));
            p.addParameter("@Remark", SqlDbType.NVarChar, 500, remark);
            p.addParameter("@Status", SqlDbType.Int, 0, status);
            p.addParameter("@ChangeKind", SqlDbType.Int, 0, changeKind);
            p.addParameter("@ForceDate", SqlDbType.DateTime, 0, forceDate);
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, opUserId);
            // remark is stored in Summary, status in both UserStatus and isDifficulty, changeKind
            // in isCancleWorkNo, and opUserId in OperatorUser. IsRun is 1 only when the effective
            // date is already reached, and 0 for a NULL date.
            ReturnCode rc = DataSource.Execute(@"Insert Into HR_ChangeDetail(TypeID,Title,UserID,NowDep,NowPost,NowBusiness,NowSalaryLevel,NewDep,NewPost,NewBusiness,NewSalaryLevel,
Summary,UserStatus,isDifficulty,isCancleWorkNo,ForceDate,OperatorUser,OperatorDate,IsRun)
Values (@TypeID,@Title,@UserID,@NowDep,@NowPost,@NowBusiness,@NowSalaryLevel,@NewDep,@NewPost,@NewBusiness,@NewSalaryLevel,
@Remark,@Status,@Status,@ChangeKind,@ForceDate,@OpUserID,GetDate(),Case When @ForceDate<=GetDate() Then 1 Else 0 End)", p);
            // Only a Code above zero becomes 100. Other codes are returned as they are.
            return rc.Code > 0 ? 100 : rc.Code;
        }
    }
}
