/*
 * Updates and reads customer-related data through DataSource and BusinessBase. UpdateColumn writes
 * one column of one keyed row, getManagerDepart reads a user's managed departments, and
 * DecryptPhone turns the phone columns of a loaded table into plain text in place. Table and
 * column names are bracket-quoted, and values are passed as parameters.
 */
using System;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace WyglClass.Tenement
{
    /// <summary>
    /// 客户信息
    /// </summary>
    public partial class CustomerInfo
    {
        /// <summary>
        /// 把表 tableName 中条件 where("键列=值")所指记录的字段 columnName 改为 value(如图片的附件组)；表名、列名按名称引用，值作参数
        /// </summary>
        public void UpdateColumn(string tableName, string columnName, string where, string value)
        {
            // The split happens only at the first '=': "ID='12'" gives key column ID and value
            // "12" after spaces and quotes are trimmed. Without an '=' the key is NULL.
            string[] key = where.Split(new char[] { '=' }, 2);
            ParameterList p = new ParameterList();
            p.addParameter("@Value", SqlDbType.VarChar, 0, value);
            p.addParameter("@Key", SqlDbType.VarChar, 0, key.Length > 1 ? key[1].Trim().Trim('\'') : null);
            ReturnCode rc = DataSource.Execute("Update " + Name(tableName) + " Set " + Name(columnName) + "=@Value Where " + Name(key[0].Trim()) + "=@Key", p);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
        }

        private static string Name(string name)
        {
            // Any ']' is doubled, as T-SQL quoted names require: "a]b" becomes "[a]]b]".
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 用户管理的部门(System_Users.ManageDepartmentsID，逗号分隔的部门编号，空为不限)；用户不存在时为 "0"
        /// </summary>
        public string getManagerDepart(string UserID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(UserID));
            DataTable dt = BusinessBase.GetTable("Select ManageDepartmentsID From System_Users Where UserID=@UserID", p);
            return dt.Rows.Count == 0 ? "0" : PublicFuction.CNullToStr(dt.Rows[0][0]);
        }

        /// <summary>
        /// 表中的电话列(MobilePhone、HomePhone、WorkPhone、Fax)解密为明文；不是密文的原样保留
        /// </summary>
        public DataTable DecryptPhone(DataTable dt)
        {
            foreach (string name in new string[] { "MobilePhone", "HomePhone", "WorkPhone", "Fax" })
            {
                if (!dt.Columns.Contains(name))
                    continue;
                // Columns from a query may be read-only; this allows the decrypted text to be
                // written back.
                dt.Columns[name].ReadOnly = false;
                // Only string values are decrypted; DBNull cells stay as they are.
                foreach (DataRow r in dt.Rows)
                    if (r[name] is string)
                        r[name] = PublicFuction.Decrypt((string)r[name]);
            }
            return dt;
        }
    }
}
