/*
 * Reads and writes an employee's extra department postings in System_UserDepartment with direct
 * SQL rather than a BusinessBase table mapping. Add and Update take a hashtable keyed by the names
 * in Fields and turn it into parameters through Params. Add hands back the new row's identity
 * through its ref argument.
 */
using System.Collections;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工主部门以外的任职部门(System_UserDepartment)：部门与职位(系统参数 10400501 的值)
    /// </summary>
    public class UserDepartment
    {
        /// <summary>
        /// Each name becomes a BigInt parameter with the same name after '@'. Update reuses this
        /// whole set although it only sets DepartmentID and BusinessID.
        /// </summary>
        private static readonly string[] Fields = { "UserID", "DepartmentID", "BusinessID" };

        /// <summary>
        /// 任职部门(A)及员工姓名、部门全名、职位名；where 以 " And " 开头
        /// </summary>
        public DataTable Query(string where)
        {
            return BusinessBase.GetTable(@"Select A.*,U.UserName,D.DepartmentName,D.AncestorName,P.ParamValueName As BusinessName From System_UserDepartment A
Left Join System_Users U On U.UserID=A.UserID Left Join System_Department D On D.DepartmentID=A.DepartmentID
Left Join System_ParamValue P On P.ParamTypeID=10400501 And P.ParamValue=Convert(varchar(20),A.BusinessID) Where 1=1 " + where + " Order By A.ID", null);
        }

        public ReturnCode Add(Hashtable ht, ref long id)
        {
            ParameterList p = Params(ht);
            DataTable dt = new DataTable();
            // The insert and SCOPE_IDENTITY() run in one batch, so the identity read back is the
            // one this insert produced. id is left unchanged when the code is negative or no row
            // returns.
            ReturnCode rc = DataSource.Query("Insert Into System_UserDepartment(UserID,DepartmentID,BusinessID) Values(@UserID,@DepartmentID,@BusinessID)\nSelect SCOPE_IDENTITY()", p, dt);
            if (rc.Code >= 0 && dt.Rows.Count > 0)
                id = PublicFuction.CNullToInt64(dt.Rows[0][0]);
            return rc;
        }

        public ReturnCode Update(Hashtable ht, long id)
        {
            ParameterList p = Params(ht);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return DataSource.Execute("Update System_UserDepartment Set DepartmentID=@DepartmentID,BusinessID=@BusinessID Where ID=@ID", p);
        }

        public ReturnCode Del(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return DataSource.Execute("Delete From System_UserDepartment Where ID=@ID", p);
        }

        private static ParameterList Params(Hashtable ht)
        {
            ParameterList p = new ParameterList();
            foreach (string f in Fields)
                p.addParameter("@" + f, SqlDbType.BigInt, 0, PublicFuction.CNullToStr(ht[f]).Length > 0 ? (object)PublicFuction.CNullToInt64(ht[f]) : null);
            return p;
        }
    }
}
