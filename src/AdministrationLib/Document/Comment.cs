/*
 * Stores and reads comments on any business record in System_Comment, where the pair TableName and
 * CID picks the record being commented on. Each write method binds its values as typed parameters
 * and runs the statement through Result, which reduces the outcome to -1 or 100. add stamps the
 * current user and the database clock. Update and Delete act on a single comment chosen by ID,
 * using the list that Id builds.
 */
using System.Data;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 评论(System_Comment)：TableName 为业务(如 Office_Document)，CID 为被评论的记录号
    /// </summary>
    public class Comment : BusinessBase
    {
        public Comment()
            : base("System_Comment", "ID", "ID")
        {
        }

        public DataTable Find(long id)
        {
            return GetTable("Select * From System_Comment Where ID=@ID", Id(id));
        }

        /// <summary>
        /// 记录的评论(先发的在前)：Content、CreateUserID、CreateDate、UserName、AncestorName(评论人部门)
        /// </summary>
        public DataTable FindList(string table, long cid)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TableName", SqlDbType.VarChar, 50, table);
            p.addParameter("@CID", SqlDbType.BigInt, 0, cid);
            // The left joins keep a comment even when its author or the author's department row is
            // missing, and UserName and AncestorName are then null. Sorting by ID after CreateDate
            // keeps comments with equal timestamps in insertion order.
            return GetTable(@"Select A.*,U.UserName,D.AncestorName From System_Comment A Left Join System_Users U On U.UserID=A.CreateUserID
Left Join System_Department D On D.DepartmentID=U.DepartmentID Where A.TableName=@TableName And A.CID=@CID Order By A.CreateDate,A.ID", p);
        }

        /// <summary>
        /// 当前用户评论记录 cid；成功返回 100
        /// </summary>
        public int add(string table, long cid, string content)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TableName", SqlDbType.VarChar, 50, table);
            p.addParameter("@CID", SqlDbType.BigInt, 0, cid);
            p.addParameter("@Content", SqlDbType.NVarChar, 0, content);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            return Result("Insert Into System_Comment(TableName,CID,Content,CreateUserID,CreateDate) Values(@TableName,@CID,@Content,@UserID,GetDate())", p);
        }

        public int Update(long id, string content)
        {
            ParameterList p = Id(id);
            p.addParameter("@Content", SqlDbType.NVarChar, 0, content);
            return Result("Update System_Comment Set Content=@Content Where ID=@ID", p);
        }

        public int Delete(long id)
        {
            return Result("Delete From System_Comment Where ID=@ID", Id(id));
        }

        private static int Result(string sql, ParameterList p)
        {
            // Only the sign of the returned code matters. Any negative value becomes -1 and
            // everything else becomes 100, so callers never learn how many rows changed.
            return COSystemLib.DataSource.Execute(sql, p).Code < 0 ? -1 : 100;
        }

        private static ParameterList Id(long id)
        {
            // A new list is built on every call, so Update can add @Content to it without
            // affecting any other statement.
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return p;
        }
    }
}
