/*
 * Inserts a new employee row from seven of the positional arguments and returns that row's UserID,
 * or -1 when the batch returns no row.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    public partial class SystemUsers
    {
        /// <summary>
        /// 新增员工档案，返回员工编号(失败时小于 0)。按位置：9 姓名，10 性别，12 出生日期，18 状态(IsDifficulty)，
        /// 21 部门，23 身份证号，45 公司；其余位置的调用者都传 null
        /// </summary>
        public long addInfo(string a1, string a2, string a3, string a4, string a5, string a6, string a7, string a8, string userName, string sex,
            string a11, string birthday, string a13, string a14, string a15, string a16, string a17, string isDifficulty, string a19, string a20,
            string departmentId, string a22, string postTitle, string a24, string a25, string a26, string a27, string a28, string a29, string a30,
            string a31, string a32, string a33, string a34, string a35, string a36, string a37, string a38, string a39, string a40,
            string a41, string a42, string a43, string a44, string companyId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserName", SqlDbType.NVarChar, 50, userName);
            // An empty sex, birthday or departmentId is sent as null so those columns are stored
            // as NULL; isDifficulty, postTitle and companyId are passed as given.
            p.addParameter("@Sex", SqlDbType.SmallInt, 0, string.IsNullOrEmpty(sex) ? null : sex);
            p.addParameter("@Birthday", SqlDbType.DateTime, 0, string.IsNullOrEmpty(birthday) ? null : birthday);
            p.addParameter("@IsDifficulty", SqlDbType.SmallInt, 0, isDifficulty);
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, string.IsNullOrEmpty(departmentId) ? null : departmentId);
            p.addParameter("@PostTitle", SqlDbType.VarChar, 50, postTitle);
            p.addParameter("@CompanyID", SqlDbType.VarChar, 50, companyId);
            // The insert and the lookup run in one batch so SCOPE_IDENTITY still refers to this
            // insert. It yields the new record's ID, which is then mapped to its UserID column.
            DataTable dt = GetTable(@"Insert Into System_Users(UserName,Sex,Birthday,IsDifficulty,DepartmentID,PostTitle,CompanyID)
Values(@UserName,@Sex,@Birthday,@IsDifficulty,@DepartmentID,@PostTitle,@CompanyID)
Select UserID From System_Users Where ID=SCOPE_IDENTITY()", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : -1;
        }
    }
}
