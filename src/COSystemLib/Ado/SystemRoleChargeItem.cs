/*
 * Lists every charge item with a flag showing whether a role has it, and replaces a role's set of
 * charge items. Both methods call DataSource directly, and the class does not derive from
 * BusinessBase.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 角色可用的收费项目(System_RoleChargeItem)
    /// </summary>
    public class SystemRoleChargeItem
    {
        /// <summary>
        /// 收费项目(Wygl_Charge_ChargeItem B)及角色的选择(System_RoleChargeItem A，condition 为 A 的连接条件，
        /// 如 " and a.roleId=1")：ChargeItemID, ChargeItemName, RoleID, Checked；page 从 0 起
        /// </summary>
        public DataTable GetByQuery(int pageSize, int page, string condition, string order)
        {
            DataTable dt = new DataTable();
            // condition goes into the On clause, not a Where, so every charge item stays in the
            // result and Checked is 1 only where a matching role row joins.
            ReturnCode rc = DataSource.Query(@"Select B.ID As ChargeItemID,B.ChargeItemName,A.RoleID,
Case When A.ID Is Null Then 0 Else 1 End As Checked
From Wygl_Charge_ChargeItem B Left Join System_RoleChargeItem A On A.ChargeItemID=B.ID " + condition + @"
Order By " + (string.IsNullOrEmpty(order) ? "B.OrderID,B.ID" : order), null, dt);
            if (rc.Code < 0)
                throw new System.Exception(rc.Summary);
            // Paging happens in memory after every row is loaded; a pageSize of 0 or less, or a
            // result that fits in one page, returns the whole table. With pageSize 10 and page 2,
            // rows 20 to 29 are copied.
            if (pageSize <= 0 || dt.Rows.Count <= pageSize)
                return dt;
            // Clone copies the columns without the rows, so a page past the end gives an empty
            // table with the same schema.
            DataTable result = dt.Clone();
            for (int i = page * pageSize; i < dt.Rows.Count && i < (page + 1) * pageSize; i++)
                result.ImportRow(dt.Rows[i]);
            return result;
        }

        /// <summary>
        /// 设置角色可用的收费项目(逗号分隔的编号，替换原有的)
        /// </summary>
        public ReturnCode Insert(long roleId, string chargeItemIds)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            // Deleting first makes the call a full replacement; a null or empty list leaves the
            // role with no items.
            StringBuilder sql = new StringBuilder("Delete From System_RoleChargeItem Where RoleID=@RoleID\n");
            List<long> done = new List<long>();
            foreach (string s in (chargeItemIds ?? string.Empty).Split(','))
            {
                long id;
                // Entries that are not numbers are skipped, and repeats are inserted once;
                // done.Count numbers the parameters, so "5, x,5,7" binds @C0=5 and @C1=7.
                if (!long.TryParse(s.Trim(), out id) || done.Contains(id))
                    continue;
                p.addParameter("@C" + done.Count, SqlDbType.BigInt, 0, id);
                sql.Append("Insert Into System_RoleChargeItem(RoleID,ChargeItemID) Values(@RoleID,@C" + done.Count + ")\n");
                done.Add(id);
            }
            // The delete and all inserts run as one batch.
            ReturnCode rc = DataSource.Execute(sql.ToString(), p);
            // On a positive Code the Summary is replaced with the success text; other results are
            // returned as they are.
            if (rc.Code > 0)
                rc.Summary = "保存成功！";
            return rc;
        }
    }
}
