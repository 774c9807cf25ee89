/*
 * Builds the whole System_Menu hierarchy once, then lets a caller load one role's rights onto the
 * items, edit them and write them back. A flat list of all items is kept beside the tree, so
 * assignRight and saveRight can visit every menu without walking the tree. The tree is built in
 * two passes, so a parent may come after its child in query order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 菜单项：MenuRight 为读/改/增/删/印(如 "11111"，null 表示保存时不改动)，ViewRight 为查看范围(0 全部，1 本部门，2 本人)
    /// </summary>
    public class MenuItem
    {
        private List<MenuItem> childs = new List<MenuItem>();

        public string MenuId;
        public string MenuName;
        public string URL;
        /// <summary>
        /// 层次：顶级菜单为 0
        /// </summary>
        public int Layer;
        public bool IsLeaf;

        private string menuRight = "00000";
        private int viewRight;

        public MenuItem[] Childs
        {
            // Returns a new array on each call, so changing that array does not change the tree.
            // Building the tree uses ChildList instead.
            get { return childs.ToArray(); }
        }

        internal List<MenuItem> ChildList
        {
            get { return childs; }
        }

        public string MenuRight
        {
            get { return menuRight; }
            set { menuRight = value; }
        }

        public int ViewRight
        {
            get { return viewRight; }
            set { viewRight = value; }
        }
    }

    /// <summary>
    /// 全部菜单(System_Menu)组成的树，用于给角色分配菜单权限(System_RoleRight)
    /// </summary>
    public class MenuTree
    {
        private MenuItem root = new MenuItem();
        private List<MenuItem> items = new List<MenuItem>();

        public MenuTree()
        {
            root.MenuId = "";
            root.MenuName = "";
            // Layer -1 on the virtual root makes SetLayer give top-level menus Layer 0.
            root.Layer = -1;
            DataTable dt = BusinessBase.GetTable(@"Select MenuID,MenuName,IsNull(FatherMenuID,'') As FatherMenuID,URL,IsLeaf From System_Menu
Order By OrderID,MenuID", null);
            Dictionary<string, MenuItem> byId = new Dictionary<string, MenuItem>();
            foreach (DataRow dr in dt.Rows)
            {
                MenuItem item = new MenuItem();
                item.MenuId = dr["MenuID"].ToString();
                item.MenuName = dr["MenuName"].ToString();
                item.URL = PublicFuction.CNullToStr(dr["URL"]);
                item.IsLeaf = PublicFuction.CNullToInt(dr["IsLeaf"]) == 1;
                byId[item.MenuId] = item;
                items.Add(item);
            }
            // By this second pass every item exists, so the parent lookup works whatever the row
            // order. A null or unknown FatherMenuID attaches the item to the root, and children
            // keep the OrderID order of the query.
            foreach (DataRow dr in dt.Rows)
            {
                MenuItem father;
                if (!byId.TryGetValue(dr["FatherMenuID"].ToString(), out father))
                    father = root;
                father.ChildList.Add(byId[dr["MenuID"].ToString()]);
            }
            SetLayer(root);
        }

        private static void SetLayer(MenuItem item)
        {
            foreach (MenuItem child in item.ChildList)
            {
                child.Layer = item.Layer + 1;
                SetLayer(child);
            }
        }

        /// <summary>
        /// 虚拟的根，Childs 为顶级菜单
        /// </summary>
        public MenuItem Root
        {
            get { return root; }
        }

        /// <summary>
        /// 按角色的权限设置各菜单的 MenuRight/ViewRight(无权限为 "00000")
        /// </summary>
        public MenuTree assignRight(string roleId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            DataTable dt = BusinessBase.GetTable("Select MenuID,MenuRight,ViewRight From System_RoleRight Where RoleID=@RoleID", p);
            Dictionary<string, DataRow> rights = new Dictionary<string, DataRow>();
            foreach (DataRow dr in dt.Rows)
                rights[dr["MenuID"].ToString()] = dr;
            foreach (MenuItem item in items)
            {
                DataRow dr;
                if (rights.TryGetValue(item.MenuId, out dr))
                {
                    // Rights are normalized to five characters, so "101" becomes "10100".
                    item.MenuRight = Normalize(dr["MenuRight"].ToString());
                    item.ViewRight = PublicFuction.CNullToInt(dr["ViewRight"]);
                }
                else
                {
                    // Menus without a record are reset, so values left from an earlier assignRight
                    // or edit do not survive.
                    item.MenuRight = "00000";
                    item.ViewRight = 0;
                }
            }
            // Returns the same tree so the call can be chained.
            return this;
        }

        /// <summary>
        /// 保存角色的权限：MenuRight 为 null 的菜单不改动，没有任何权限的菜单删除其权限记录
        /// </summary>
        public void saveRight(string roleId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoleID", SqlDbType.BigInt, 0, roleId);
            StringBuilder sql = new StringBuilder();
            int n = 0;
            foreach (MenuItem item in items)
            {
                if (item.MenuRight == null)
                    continue;
                string right = Normalize(item.MenuRight);
                // Each menu gets its own numbered parameters: the first uses @M0, @R0 and @V0. All
                // the statements go to Exec as one batch.
                p.addParameter("@M" + n, SqlDbType.VarChar, 20, item.MenuId);
                sql.Append("Delete From System_RoleRight Where RoleID=@RoleID And MenuID=@M" + n + "\n");
                // A right that is all zeros only deletes the existing record, so no all-zero row
                // is ever written.
                if (right.IndexOf('1') >= 0)
                {
                    p.addParameter("@R" + n, SqlDbType.VarChar, 5, right);
                    p.addParameter("@V" + n, SqlDbType.Int, 0, item.ViewRight);
                    sql.Append("Insert Into System_RoleRight(RoleID,MenuID,MenuRight,ViewRight) Values(@RoleID,@M" + n + ",@R" + n + ",@V" + n + ")\n");
                }
                n++;
            }
            // When every MenuRight is null, nothing is sent.
            if (n == 0)
                return;
            BusinessBase.Exec(sql.ToString(), p);
        }

        /// <summary>
        /// 五位 0/1 的权限串
        /// </summary>
        private static string Normalize(string right)
        {
            char[] r = "00000".ToCharArray();
            // Any character other than '1' becomes '0', and characters past the fifth are dropped,
            // so "1x1111" gives "10111". Both callers avoid passing null.
            for (int i = 0; i < r.Length && i < right.Length; i++)
                if (right[i] == '1')
                    r[i] = '1';
            return new string(r);
        }
    }
}
