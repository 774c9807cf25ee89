/*
 * Reports the software registration state using fixed values: not registered, no version, company
 * or dates, and zero allowed projects and accounts. Only IsMaxAccount touches the database,
 * counting active accounts and comparing the result with MaxAccount.
 */
using System;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 软件授权检查。
    /// 本系统未附带授权记录，也没有验证授权的密钥，因此报告为未注册：
    /// 最大帐号数、最大项目数为 0，不能再启用帐号。
    /// </summary>
    public class Register
    {
        /// <summary>
        /// 是否已注册
        /// </summary>
        public bool IsReg
        {
            get { return false; }
        }

        public string Ver
        {
            get { return string.Empty; }
        }

        public string CompanyName
        {
            get { return string.Empty; }
        }

        public DateTime UpgradeDate
        {
            get { return DateTime.MinValue; }
        }

        public DateTime ValidityDate
        {
            get { return DateTime.MinValue; }
        }

        /// <summary>
        /// 授权的最大项目(小区)数
        /// </summary>
        public long MaxProject
        {
            get { return 0; }
        }

        /// <summary>
        /// 授权的最大帐号数
        /// </summary>
        public long MaxAccount
        {
            get { return 0; }
        }

        /// <summary>
        /// 启用该用户的帐号后是否仍在授权的帐号数内(其他在用帐号数加上该用户不超过最大帐号数)
        /// </summary>
        public bool IsMaxAccount(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Counts active users with a non-empty Account, leaving out the given user. A null
            // userId becomes 0, so every such user is counted.
            DataTable dt = BusinessBase.GetTable("Select Count(*) From System_Users Where UserStatus=1 And IsNull(Account,'')<>'' And UserID<>IsNull(@UserID,0)", p);
            // Because MaxAccount is 0 and the count is at least 0, count + 1 is at least 1, so
            // this always returns false. With no other accounts, for example, 1 <= 0 is false.
            return PublicFuction.CNullToInt64(dt.Rows[0][0]) + 1 <= MaxAccount;
        }
    }
}
