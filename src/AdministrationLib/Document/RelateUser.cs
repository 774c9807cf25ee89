/*
 * Keeps the set of people, departments, roles and training classes attached to a business record,
 * and turns that set into SQL conditions for other classes. Save replaces a record's whole set in
 * one batch, and getRelateName and getRelateID read it back. Readers and Audience return text
 * fragments that ReadLog and getRelateUserMobile splice into their own queries. In those
 * fragments, the record and the user are given as SQL expressions or parameter names.
 */
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 业务记录的相关人员(System_RelateUser)：TableName 为业务(如 WEB_Resource 信息的阅读范围，Office_Document_C/_M 公文的
    /// 主送/抄送)，RecordID 为业务记录号，TypeID 为对象类型(1 人员，2 部门，3 角色，51 培训班)，CID 为对象编号，RelateName 为其名称
    /// </summary>
    public class RelateUser : BusinessBase
    {
        public RelateUser()
            : base("System_RelateUser", "ID", "ID")
        {
        }

        /// <summary>
        /// 记录的某类对象：返回编号(逗号分隔)，name 为名称(逗号分隔)
        /// </summary>
        public string getRelateID(string relateId, string table, string type, out string name)
        {
            // Passing null as where adds nothing to the SQL, because C# string concatenation
            // treats null as empty.
            DataTable dt = getRelateName(type, null, relateId, table);
            StringBuilder ids = new StringBuilder(), names = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                // Commas go only between items. For example, CIDs 5 and 8 give "5,8", and no rows
                // give an empty string.
                ids.Append(ids.Length == 0 ? "" : ",").Append(dr["CID"]);
                names.Append(names.Length == 0 ? "" : ",").Append(dr["RelateName"]);
            }
            name = names.ToString();
            return ids.ToString();
        }

        /// <summary>
        /// 记录的相关对象(CID、RelateName、TypeID)；typeId 非空时只取该类，where 为附加条件(以 " And ..." 开头)
        /// </summary>
        public DataTable getRelateName(string typeId, string where, string id, string table)
        {
            ParameterList p = Key(table, id);
            string sql = "Select CID,RelateName,TypeID From System_RelateUser Where TableName=@TableName And RecordID=@RecordID";
            if (!string.IsNullOrEmpty(typeId))
            {
                p.addParameter("@TypeID", SqlDbType.Int, 0, PublicFuction.CNullToInt(typeId));
                sql += " And TypeID=@TypeID";
            }
            // where is appended raw before the ordering. Ordering by ID returns objects in the
            // order Save inserted them.
            return GetTable(sql + where + " Order By ID", p);
        }

        /// <summary>
        /// 记录所及人员中有手机号的(UserID、UserName、MobilePhone)：公文(Office_Document)为收件人，其他为阅读范围内的人员
        /// </summary>
        public DataTable getRelateUserMobile(string id, string table)
        {
            // The names "@TableName" and "@RecordID" passed to Readers match the parameters that
            // Key binds.
            return GetTable("Select U.UserID,U.UserName,U.MobilePhone From System_Users U Where U.UserStatus=1 And IsNull(U.MobilePhone,'')<>'' And "
                + Readers(table, "@TableName", "@RecordID", "U.UserID") + " Order By U.UserID", Key(table, id));
        }

        /// <summary>
        /// 设置记录的相关对象：第 i 类 typeIds[i] 为 ids[i](逗号分隔的编号)，名称取自人员、部门、角色或培训班；原有对象删除
        /// </summary>
        public void Save(string table, long recordId, string[] typeIds, string[] ids)
        {
            ParameterList p = Key(table, recordId.ToString());
            // Deleting first makes Save a full replacement: a type with an empty ID list ends up
            // with no rows.
            StringBuilder sql = new StringBuilder("Delete From System_RelateUser Where TableName=@TableName And RecordID=@RecordID\n");
            int n = 0;
            for (int t = 0; t < typeIds.Length; t++)
            {
                string name;
                switch (typeIds[t])
                {
                    case "1": name = "Select UserName From System_Users Where UserID="; break;
                    case "2": name = "Select DepartmentName From System_Department Where DepartmentID="; break;
                    case "3": name = "Select RoleName From System_Roles Where RoleID="; break;
                    case "51": name = "Select TrainingClassName From Register_TrainingClass Where ID="; break;
                    // An unknown type ID is skipped along with its IDs.
                    default: continue;
                }
                foreach (long id in IdList(ids[t]))
                {
                    // The counter n runs across all types, so parameter names stay unique within
                    // the one batch. For typeIds {"1","2"} and ids {"5,6","3"}, @CID0=5 and
                    // @CID1=6 are people, and @CID2=3 is a department.
                    p.addParameter("@CID" + n, SqlDbType.BigInt, 0, id);
                    // The type ID is placed into the SQL as text only after matching one of the
                    // four literal cases. The name comes from a subquery, so an ID with no
                    // matching row is still stored, with a null RelateName.
                    sql.Append("Insert Into System_RelateUser(TableName,RecordID,TypeID,CID,RelateName) Select @TableName,@RecordID," + typeIds[t] + ",@CID" + n
                        + ",(" + name + "@CID" + n + ")\n");
                    n++;
                }
            }
            Exec(sql.ToString(), p);
        }

        /// <summary>
        /// 人员 user 应阅读记录 record 的 SQL 条件(tableParam 为业务名的参数)：公文(Office_Document)为其收件人，其他为在阅读范围内
        /// </summary>
        public static string Readers(string table, string tableParam, string record, string user)
        {
            // table is compared in C#, not in SQL. For documents, a recipient counts as a reader
            // whatever their receive row's IsDel value.
            return table == "Office_Document"
                ? user + " In (Select UserID From Office_Document_Receive Where DocumentID=" + record + ")"
                : Audience(tableParam, record, user);
        }

        /// <summary>
        /// 人员 user 在记录的阅读范围内的 SQL 条件：没有相关对象时为全部人员，否则为其中的人员、部门、角色或培训班的人员
        /// </summary>
        public static string Audience(string table, string record, string user)
        {
            // table and record are SQL expressions such as parameter names, not quoted literals.
            string relate = "From System_RelateUser R Where R.TableName=" + table + " And R.RecordID=" + record;
            // With no related rows, every user qualifies. A record whose only row is type 2 with
            // CID 7 admits exactly the users whose DepartmentID is 7.
            return "(Not Exists(Select 1 " + relate + ") Or Exists(Select 1 " + relate + " And ("
                + "(R.TypeID=1 And R.CID=" + user + ")"
                + " Or (R.TypeID=2 And R.CID=(Select DepartmentID From System_Users Where UserID=" + user + "))"
                + " Or (R.TypeID=3 And R.CID In (Select RoleID From System_RoleUser Where UserID=" + user + "))"
                + " Or (R.TypeID=51 And R.CID In (Select ClassID From Register_ClassSystemUser Where UserID=" + user + ")))))";
        }

        private static ParameterList Key(string table, string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TableName", SqlDbType.VarChar, 50, table);
            p.addParameter("@RecordID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            return p;
        }
    }
}
