/*
 * Keeps the headcount quota of each post in a department. Posts come from the values of system
 * parameter type 30, with PostID holding their ParamValueID. findAll joins those values to the
 * saved quotas and counts current staff. add and update share their parameters through Params.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 部门岗位定员(System_DepartmentPost)：岗位为系统参数 30 的各值(PostID 为 ParamValueID)
    /// </summary>
    public class SystemDepartmentPost : BusinessBase
    {
        public SystemDepartmentPost()
            : base("System_DepartmentPost", "ID", "ID")
        {
        }

        /// <summary>
        /// 部门的全部岗位：ID(未设置为空)、PostID、PostName、现有人数 OnPeopleNumber、定员人数 PeopleNumber、实际人数 ShijiNum、Remark
        /// </summary>
        public DataTable findAll(string departmentID)
        {
            // Every post is listed, even without a quota row: the left join leaves ID,
            // PeopleNumber, ShijiNum and Remark null for those. The staff count uses active users
            // (UserStatus 1) whose Post, as text, equals the post's ParamValue, while the quota
            // row is matched on ParamValueID.
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentID));
            return GetTable(@"Select B.ID,A.ParamValueID As PostID,A.ParamValueName As PostName,
(Select Count(*) From System_Users U Where U.DepartmentID=@DepartmentID And U.UserStatus=1 And Convert(varchar(20),U.Post)=A.ParamValue) As OnPeopleNumber,
B.PeopleNumber,B.ShijiNum,B.Remark
From System_ParamValue A Left Join System_DepartmentPost B On B.PostID=A.ParamValueID And B.DepartmentID=@DepartmentID
Where A.ParamTypeID=30 Order By A.OrderID,A.ParamValueID", p);
        }

        public int add(string departmentID, string postID, string peopleNumber, string shijiNum, string remark)
        {
            // The department number and the three counts are parsed from text by Params before the
            // Insert.
            ParameterList p = Params(departmentID, postID, peopleNumber, shijiNum, remark);
            Exec(@"Insert Into System_DepartmentPost(DepartmentID,PostID,PeopleNumber,ShijiNum,Remark)
Values(@DepartmentID,@PostID,@PeopleNumber,@ShijiNum,@Remark)", p);
            return 100;
        }

        public int update(string departmentID, string postID, string peopleNumber, string shijiNum, string remark, string ID)
        {
            ParameterList p = Params(departmentID, postID, peopleNumber, shijiNum, remark);
            // The row to change is chosen by ID; even its department and post can be changed.
            p.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            Exec(@"Update System_DepartmentPost Set DepartmentID=@DepartmentID,PostID=@PostID,PeopleNumber=@PeopleNumber,ShijiNum=@ShijiNum,Remark=@Remark
Where ID=@ID", p);
            return 100;
        }

        /// <summary>
        /// Text numbers are converted by PublicFuction before binding, and a null remark becomes an
        /// empty string.
        /// </summary>
        private static ParameterList Params(string departmentID, string postID, string peopleNumber, string shijiNum, string remark)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentID));
            p.addParameter("@PostID", SqlDbType.Int, 0, PublicFuction.CNullToInt(postID));
            p.addParameter("@PeopleNumber", SqlDbType.Int, 0, PublicFuction.CNullToInt(peopleNumber));
            p.addParameter("@ShijiNum", SqlDbType.Int, 0, PublicFuction.CNullToInt(shijiNum));
            p.addParameter("@Remark", SqlDbType.VarChar, 500, remark ?? "");
            return p;
        }
    }
}
