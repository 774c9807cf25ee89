/*
 * Manages the current user's personal groups and their member lists. Every statement is bound
 * through Params, which always adds @UserID for the current user and adds @ID when an id is given.
 * Every write also matches UserID, so rows belonging to other users are left unchanged. update,
 * add and Delete read their return value from a SELECT appended to the same batch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace AdministrationLib.Public
{
    /// <summary>
    /// 个人分组(System_Group)：当前用户自己的分组，TableName 为组员所在的表(人员组为 System_Users)，
    /// 组员在 System_GroupList(GroupID, ContactID)
    /// </summary>
    public class Group : BusinessBase
    {
        public Group()
            : base("System_Group", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户的分组(ID, Name)，where 以 " And " 开头
        /// </summary>
        public DataTable MyGroup(string where)
        {
            // Params(null) binds only @UserID. where is appended raw before the ordering.
            return GetTable("Select ID,Name,TableName,IsPublic From System_Group Where UserID=@UserID " + where + "\nOrder By ID", Params(null));
        }

        /// <summary>
        /// 改名(只改当前用户自己的分组)，返回改动的记录数
        /// </summary>
        public int update(string name, string tableName, string isPublic, string id)
        {
            ParameterList p = Params(id);
            p.addParameter("@Name", SqlDbType.NVarChar, 100, name);
            p.addParameter("@TableName", SqlDbType.VarChar, 50, tableName);
            p.addParameter("@IsPublic", SqlDbType.SmallInt, 0, isPublic);
            // @@ROWCOUNT is read immediately after the update. It is 0 when the ID does not exist
            // or belongs to another user.
            DataTable dt = GetTable(@"Update System_Group Set Name=@Name,TableName=@TableName,IsPublic=@IsPublic Where ID=@ID And UserID=@UserID
Select @@ROWCOUNT", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// 新建当前用户的分组，返回分组编号
        /// </summary>
        public object add(string name, string tableName, string isPublic)
        {
            ParameterList p = Params(null);
            p.addParameter("@Name", SqlDbType.NVarChar, 100, name);
            p.addParameter("@TableName", SqlDbType.VarChar, 50, tableName);
            p.addParameter("@IsPublic", SqlDbType.SmallInt, 0, isPublic);
            DataTable dt = GetTable(@"Insert Into System_Group(Name,TableName,IsPublic,UserID,CreateDate) Values(@Name,@TableName,@IsPublic,@UserID,GetDate())
Select SCOPE_IDENTITY() As ID", p);
            // The identity is returned as a boxed long, and 0 comes back only if the batch
            // returned no row.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// 分组的组员改为 cid(逗号分隔的人员编号)，返回组员数；不是当前用户的分组返回 -1
        /// </summary>
        public object SetGroupAgentUsers(string cid, string groupId)
        {
            ParameterList p = Params(groupId);
            // Ownership is checked before anything is written. A missing group or someone else's
            // group returns -1 and its members are left alone.
            if (GetTable("Select ID From System_Group Where ID=@ID And UserID=@UserID", p).Rows.Count == 0)
                return -1;
            List<long> ids = IdList(cid);
            // Old members are deleted before the new ones are inserted, so an empty cid clears the
            // group.
            StringBuilder sql = new StringBuilder("Delete From System_GroupList Where GroupID=@ID\n");
            for (int i = 0; i < ids.Count; i++)
            {
                // Each member gets its own parameter. For cid "4,9", @C0=4 and @C1=9 are inserted
                // and the method returns 2.
                p.addParameter("@C" + i, SqlDbType.BigInt, 0, ids[i]);
                sql.Append("Insert Into System_GroupList(GroupID,ContactID) Values(@ID,@C" + i + ")\n");
            }
            Exec(sql.ToString(), p);
            return ids.Count;
        }

        /// <summary>
        /// 删除当前用户的分组(cid 为逗号分隔的分组编号)及其组员，返回删除的分组数
        /// </summary>
        public object Delete(string cid)
        {
            ParameterList p = Params(null);
            List<long> ids = IdList(cid);
            if (ids.Count == 0)
                return 0;
            string[] names = new string[ids.Count];
            for (int i = 0; i < ids.Count; i++)
            {
                // Each group ID gets its own parameter, @G0, @G1 and so on, so the IN list
                // contains only parameter names.
                names[i] = "@G" + i;
                p.addParameter(names[i], SqlDbType.BigInt, 0, ids[i]);
            }
            string list = string.Join(",", names);
            // Members are deleted first, while the group rows still exist for the subquery.
            // @@ROWCOUNT then follows the group delete, so it counts groups, not members.
            DataTable dt = GetTable(@"Delete From System_GroupList Where GroupID IN(Select ID From System_Group Where ID IN(" + list + @") And UserID=@UserID)
Delete From System_Group Where ID IN(" + list + @") And UserID=@UserID
Select @@ROWCOUNT", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt(dt.Rows[0][0]) : 0;
        }

        private static ParameterList Params(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            if (id != null)
                p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            return p;
        }
    }
}
