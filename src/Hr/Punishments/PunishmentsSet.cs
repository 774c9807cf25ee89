/*
 * Lists one employee's rewards and penalties with their type name and user name, newest first,
 * through BusinessBase on HR_Punishments.
 */
using System.Data;
using COSystemLib.Base;

namespace Hr.Punishments
{
    /// <summary>
    /// 员工的奖惩(HR_Punishments，类型 HR_PunishmentsType)
    /// </summary>
    public class PunishmentsSet : BusinessBase
    {
        public PunishmentsSet()
            : base("HR_Punishments", "ID", "ID")
        {
        }

        public DataTable findByUserId(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Left joins keep records whose type or user row is missing; ID breaks ties between
            // entries on the same date.
            return GetTable(@"Select A.*,T.PunishmentsName,U.UserName From HR_Punishments A Left Join HR_PunishmentsType T On T.PunishmentsTypeID=A.PunishmentsTypeID
Left Join System_Users U On U.UserID=A.UserID Where A.UserID=@UserID Order By A.PunishmentsDate Desc,A.ID Desc", p);
        }
    }
}
