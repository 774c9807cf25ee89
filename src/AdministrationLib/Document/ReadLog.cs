/*
 * Tracks which users have read a business record in System_ReadLog, keeping one row per user and
 * record. add refreshes ReadDate on the existing row or inserts one. queryLog lists the users who
 * should read a record, as chosen by RelateUser.Readers, next to their log rows, so unread users
 * show a null ReadDate.
 */
using System.Data;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 阅读记录(System_ReadLog)：TableName 为业务(Office_Document 公文，WEB_Resource 信息)，CID 为记录号，每人一条，ReadDate 为最近阅读时间
    /// </summary>
    public class ReadLog : BusinessBase
    {
        public ReadLog()
            : base("System_ReadLog", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户阅读了记录 id
        /// </summary>
        public void add(string table, string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TableName", SqlDbType.VarChar, 50, table);
            p.addParameter("@CID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // If the update touches no row, @@ROWCOUNT is 0 and the insert creates the user's
            // single row. Otherwise the existing row just gets a new ReadDate.
            Exec(@"Update System_ReadLog Set ReadDate=GetDate() Where TableName=@TableName And CID=@CID And UserID=@UserID
If @@ROWCOUNT=0 Insert Into System_ReadLog(TableName,CID,UserID,ReadDate) Values(@TableName,@CID,@UserID,GetDate())", p);
        }

        /// <summary>
        /// 阅读记录(A 为阅读记录，条件以 " And ..." 开头)：ReadUserName、ReadDate，最近的在前
        /// </summary>
        public DataTable queryReadLog(string condition)
        {
            // No parameters are passed, so condition can only use literals. Where 1=1 lets it
            // begin with " And ".
            return GetTable(@"Select A.ID,A.TableName,A.CID,A.UserID,U.UserName As ReadUserName,A.ReadDate
From System_ReadLog A Left Join System_Users U On U.UserID=A.UserID Where 1=1 " + condition + " Order By A.ReadDate Desc", null);
        }

        /// <summary>
        /// 应阅读记录 cid 的人员(公文为收件人，其他为阅读范围内的人员)及其阅读时间(未读为空)；departmentId 非空时只列该部门
        /// </summary>
        public DataTable queryLog(string cid, string table, string departmentId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TableName", SqlDbType.VarChar, 50, table);
            p.addParameter("@CID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(cid));
            // For Office_Document the recipients are taken as they stand in the receive table. For
            // any other table only active users inside the audience count. For example,
            // WEB_Resource yields "U.UserStatus=1 And (Not Exists(...) Or Exists(...))".
            string users = (table == "Office_Document" ? "" : "U.UserStatus=1 And ") + RelateUser.Readers(table, "@TableName", "@CID", "U.UserID");
            if (PublicFuction.CNullToInt64(departmentId) > 0)
            {
                p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(departmentId));
                users += " And U.DepartmentID=@DepartmentID";
            }
            // The left join on the read log keeps users who never read the record. Rows are sorted
            // by department AncestorName and then UserID.
            return GetTable(@"Select U.UserID,U.UserName,D.AncestorName,L.ReadDate From System_Users U
Left Join System_Department D On D.DepartmentID=U.DepartmentID
Left Join System_ReadLog L On L.TableName=@TableName And L.CID=@CID And L.UserID=U.UserID
Where " + users + " Order By D.AncestorName,U.UserID", p);
        }
    }
}
