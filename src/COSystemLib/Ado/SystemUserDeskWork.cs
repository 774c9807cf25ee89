/*
 * Lists and rewrites the current user's desk shortcuts, each one a System_Menu entry, in the order
 * stored in OrderID.
 */
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 用户的快捷工作(System_UserDeskWork)：桌面上直接打开的菜单
    /// </summary>
    public class SystemUserDeskWork : BusinessBase
    {
        public SystemUserDeskWork()
            : base("System_UserDeskWork", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户的快捷工作：MenuID、MenuName、URL
        /// </summary>
        public DataTable query()
        {
            return GetTable(@"Select W.MenuID,M.MenuName,M.URL From System_UserDeskWork W Inner Join System_Menu M On M.MenuID=W.MenuID
Where W.UserID=@UserID Order By W.OrderID,W.ID", UserParam());
        }

        /// <summary>
        /// 当前用户的快捷工作改为 menuIds(逗号分隔，按顺序；flag 为 1 时)；返回 100
        /// </summary>
        public object Save(string menuIds, string flag)
        {
            ParameterList p = UserParam();
            // The delete and the inserts go to the database as one batch, so the old list is
            // cleared before the new rows are added.
            StringBuilder sql = new StringBuilder("Delete From System_UserDeskWork Where UserID=@UserID\n");
            // Any flag other than "1" only clears the list.
            if (flag == "1")
            {
                int i = 0;
                foreach (string id in (menuIds ?? "").Split(','))
                {
                    if (id.Trim().Length == 0)
                        continue;
                    p.addParameter("@M" + i, SqlDbType.VarChar, 20, id.Trim());
                    // Each id gets its own parameter, and its position becomes OrderID: "5,,7"
                    // inserts 5 with order 0 and 7 with order 1, because blanks are skipped.
                    sql.Append("Insert Into System_UserDeskWork(UserID,MenuID,OrderID) Values(@UserID,@M" + i + "," + i + ")\n");
                    i++;
                }
            }
            Exec(sql.ToString(), p);
            // 100 is returned whatever Exec reports.
            return 100;
        }
    }
}
