/*
 * Looks up employees by account, name or PostTitle, and inserts a new employee row from a few of
 * the positional arguments. findUser appends its filters to the shared UserSql query and fills
 * this object, so any matching rows stay loaded in the object afterwards.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 员工：按编号读取、按身份证号查找、登记外部人员
    /// </summary>
    public partial class SystemUsers
    {

        /// <summary>
        /// 是否有员工的账号(account)、姓名(userName)或身份证号(postTitle)为给定值(为 null 的不比较)
        /// </summary>
        public bool findUser(string account, string userName, string postTitle)
        {
            // With every filter absent the query would match all users, so it returns false
            // instead. account and userName are skipped only when null, while an empty postTitle
            // is skipped too.
            if (account == null && userName == null && string.IsNullOrEmpty(postTitle))
                return false;
            ParameterList p = new ParameterList();
            string where = "";
            if (account != null) { p.addParameter("@Account", SqlDbType.NVarChar, 50, account); where += " And A.Account=@Account"; }
            if (userName != null) { p.addParameter("@UserName", SqlDbType.NVarChar, 50, userName); where += " And A.UserName=@UserName"; }
            if (!string.IsNullOrEmpty(postTitle)) { p.addParameter("@PostTitle", SqlDbType.NVarChar, 50, postTitle); where += " And A.PostTitle=@PostTitle"; }
            // A negative Code from Fill counts as not found, and so does an empty result.
            return Fill(UserSql + where, p).Code >= 0 && RowsCount > 0;
        }

        /// <summary>
        /// 登记员工的基本信息(姓名、性别、出生日期、状态、身份证号，公司为最后一项)，返回新员工编号
        /// </summary>
        public long addInfo(string a1, string a2, string a3, string a4, string a5, string a6, string a7, string a8, string userName, string sex,
            string a11, string birthday, string a13, string a14, string a15, string a16, string a17, string isDifficulty, string a19, string a20,
            string a21, string a22, string postTitle, string a24, string a25, string a26, string a27, string a28, string a29, string a30,
            string a31, string a32, string a33, string a34, string a35, string a36, string a37, string a38, string a39, string a40,
            string a41, string a42, string a43, string a44, string a45, string companyId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserName", SqlDbType.NVarChar, 50, userName);
            // An empty sex or birthday is sent as null so the column stays NULL; isDifficulty and
            // postTitle are passed as given.
            p.addParameter("@Sex", SqlDbType.Int, 0, string.IsNullOrEmpty(sex) ? null : sex);
            p.addParameter("@Birthday", SqlDbType.DateTime, 0, string.IsNullOrEmpty(birthday) ? null : birthday);
            p.addParameter("@IsDifficulty", SqlDbType.Int, 0, isDifficulty);
            p.addParameter("@PostTitle", SqlDbType.NVarChar, 50, postTitle);
            // Every new row gets UserStatus 1. SCOPE_IDENTITY in the same batch returns the
            // identity created by this insert, and -1 is returned when no row comes back.
            DataTable dt = GetTable("Insert Into System_Users(UserName,Sex,Birthday,IsDifficulty,PostTitle,UserStatus) Values(@UserName,@Sex,@Birthday,@IsDifficulty,@PostTitle,1) Select SCOPE_IDENTITY() As UserID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : -1;
        }
    }
}
