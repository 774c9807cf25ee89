/*
 * Checks whether a work number stored in CertificateName is already taken, optionally ignoring one
 * user, and reads one raw System_Users row by UserID.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    public partial class SystemUsers
    {
        /// <summary>
        /// 员工编号(工号，CertificateName)是否已被使用
        /// </summary>
        public bool IsWorkNo(string workNo)
        {
            // Passing "0" excludes only a user whose UserID is 0, so in practice any row with this
            // work number counts.
            return IsExistsWorkNo(workNo, "0");
        }

        /// <summary>
        /// 员工编号是否已被员工 userId 以外的人使用
        /// </summary>
        public bool IsExistsWorkNo(string workNo, string userId)
        {
            ParameterList p = new ParameterList();
            // A null workNo is matched as an empty string, so it finds users whose CertificateName
            // is empty.
            p.addParameter("@WorkNo", SqlDbType.VarChar, 0, workNo ?? string.Empty);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return GetTable("Select 1 From System_Users Where CertificateName=@WorkNo And UserID<>@UserID", p).Rows.Count > 0;
        }

        /// <summary>
        /// 员工表的一行(全部字段)
        /// </summary>
        public DataTable findUser(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return GetTable("Select * From System_Users Where UserID=@UserID", p);
        }
    }
}
