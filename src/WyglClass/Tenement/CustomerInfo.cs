using System;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace WyglClass.Tenement
{
    /// <summary>
    /// 客户信息
    /// </summary>
    public class CustomerInfo
    {
        /// <summary>
        /// 把表 tableName 中满足条件 where 的记录的字段 columnName 改为 value(如图片的附件组)
        /// </summary>
        public void UpdateColumn(string tableName, string columnName, string where, string value)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Value", SqlDbType.VarChar, 0, value);
            ReturnCode rc = DataSource.Execute("Update " + tableName + " Set " + columnName + "=@Value Where " + where, p);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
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
                dt.Columns[name].ReadOnly = false;
                foreach (DataRow r in dt.Rows)
                    if (r[name] is string)
                        r[name] = PublicFuction.Decrypt((string)r[name]);
            }
            return dt;
        }
    }
}
