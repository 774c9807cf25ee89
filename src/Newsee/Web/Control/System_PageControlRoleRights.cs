/*
 * Reads and saves one role's read and modify rights on page controls. Get collects the chosen menu
 * and all its descendants and returns every control under them with the role's rights, using 0
 * where none are stored. Save replaces the role's rights for each listed control in one batch and
 * stores a row only when at least one right is granted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace Newsee.Web.Control
{
    /// <summary>
    /// 角色对页面功能控件的浏览/设置权限：控件定义在 System_PageControl，权限在 System_PageControlRoleRights
    /// </summary>
    public class System_PageControlRoleRights
    {
        /// <summary>
        /// 菜单及其下级菜单的页面控件和角色的权限：ID, pageID, pageName, CtrlID, ControlName, ReadRight, ModifyRight
        /// </summary>
        public DataTable Get(int roleId, string menuId)
        {
            // All menus are loaded once and the tree is walked in memory. Because ids grows while
            // it is scanned, each added child is later scanned for its own children: menu 10 with
            // child 11 and grandchild 12 gives 10, 11, 12. The Contains check stops a cycle from
            // looping.
            DataTable menus = BusinessBase.GetTable("Select MenuID,IsNull(FatherMenuID,'') As FatherMenuID From System_Menu", null);
            List<string> ids = new List<string>();
            // A null menuId starts from '', which matches menus whose FatherMenuID is null.
            ids.Add(menuId ?? string.Empty);
            for (int i = 0; i < ids.Count; i++)
                foreach (DataRow dr in menus.Rows)
                    if (dr["FatherMenuID"].ToString() == ids[i] && !ids.Contains(dr["MenuID"].ToString()))
                        ids.Add(dr["MenuID"].ToString());

            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            StringBuilder inList = new StringBuilder();
            for (int i = 0; i < ids.Count; i++)
            {
                // Each menu ID gets its own parameter, so three IDs give the list @M0,@M1,@M2.
                p.addParameter("@M" + i, SqlDbType.VarChar, 20, ids[i]);
                inList.Append(i == 0 ? "@M0" : ",@M" + i);
            }
            return BusinessBase.GetTable(@"Select A.ID,A.PageID As pageID,A.PageName As pageName,A.CtrlID,A.ControlName,
IsNull(B.ReadRight,0) As ReadRight,IsNull(B.ModifyRight,0) As ModifyRight
From System_PageControl A Left Join System_PageControlRoleRights B On B.PageControlID=A.ID And B.RoleID=@RoleID
Where A.MenuID IN(" + inList + ") Order By A.PageID,A.OrderID,A.ID", p);
        }

        /// <summary>
        /// 保存权限：data 为以 | 分隔的 "页面控件ID,控件编号,浏览(0/1),设置(0/1)"
        /// </summary>
        public void Save(int roleId, string data)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            StringBuilder sql = new StringBuilder();
            int n = 0;
            foreach (string item in (data ?? string.Empty).Split('|'))
            {
                // Items with fewer than four fields or a non-numeric first field are skipped, and
                // the control code field is not used. "5,btnAdd,1,0" deletes the role's row for
                // control 5 and inserts read 1 and modify 0, while "5,btnAdd,0,0" only deletes.
                string[] v = item.Trim().Split(',');
                long id;
                if (v.Length < 4 || !long.TryParse(v[0], out id))
                    continue;
                p.addParameter("@ID" + n, SqlDbType.BigInt, 0, id);
                sql.Append("Delete From System_PageControlRoleRights Where RoleID=@RoleID And PageControlID=@ID" + n + "\n");
                if (v[2] == "1" || v[3] == "1")
                {
                    p.addParameter("@R" + n, SqlDbType.SmallInt, 0, v[2] == "1" ? 1 : 0);
                    p.addParameter("@W" + n, SqlDbType.SmallInt, 0, v[3] == "1" ? 1 : 0);
                    sql.Append("Insert Into System_PageControlRoleRights(RoleID,PageControlID,ReadRight,ModifyRight) Values(@RoleID,@ID" + n + ",@R" + n + ",@W" + n + ")\n");
                }
                n++;
            }
            // Nothing runs when no item was valid, so an empty data string leaves the rights
            // unchanged.
            if (n > 0)
                BusinessBase.Exec(sql.ToString(), p);
        }
    }
}
