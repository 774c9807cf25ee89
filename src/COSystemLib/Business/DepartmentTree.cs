/*
 * Builds department trees from the rows returned by SystemDepartment.Query. Build indexes the rows
 * by DepartmentID and groups them by parent id. It can mark a scope of departments plus their
 * ancestors. Link then walks down from a root item whose DepartmentId is empty, keeping only
 * children that are in scope and have the wanted status. The subclasses only choose the scope and
 * status they pass to Build.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 部门树的一个结点；Root 的 DepartmentId 为空，顶级部门的 ParentId 为空串
    /// </summary>
    public class DepartmentItem
    {
        public long Id;
        public string DepartmentId = "";
        public string ParentId = "";
        public string DepartmentName = "";
        public string UserId = "";
        public string Remark = "";
        public int Layer;
        internal int Status;
        public DepartmentItem[] Childs = new DepartmentItem[0];
    }

    /// <summary>
    /// 当前人员管理范围(Session["ManageDepartmentsID"]，空为全部)内的在用部门树
    /// </summary>
    public class DepartmentTree
    {
        private DepartmentItem root;

        public DepartmentTree()
        {
            HttpContext c = HttpContext.Current;
            // The session read is guarded, so the constructor also runs without a request or
            // session.
            object scope = c != null && c.Session != null ? c.Session["ManageDepartmentsID"] : null;
            root = Build(1, PublicFuction.CNullToStr(scope));
        }

        protected DepartmentTree(DepartmentItem root)
        {
            this.root = root;
        }

        public DepartmentItem Root
        {
            get { return root; }
        }

        /// <summary>
        /// 状态为 status(小于 0 不限)的部门组成的树；scope 为逗号分隔的部门编号时只含这些部门及其上级部门
        /// </summary>
        internal static DepartmentItem Build(int status, string scope)
        {
            DataTable dt = new SystemDepartment().Query("");
            Dictionary<string, DepartmentItem> items = new Dictionary<string, DepartmentItem>();
            Dictionary<string, List<DepartmentItem>> childs = new Dictionary<string, List<DepartmentItem>>();
            foreach (DataRow r in dt.Rows)
            {
                DepartmentItem item = new DepartmentItem();
                item.Id = PublicFuction.CNullToInt64(r["ID"]);
                item.DepartmentId = PublicFuction.CNullToStr(r["DepartmentID"]);
                item.ParentId = PublicFuction.CNullToStr(r["FatherDepartmentID"]);
                // A "0" parent and an empty parent are both stored as "", which is the key Link
                // uses to look up the root's children.
                if (item.ParentId == "0")
                    item.ParentId = "";
                item.DepartmentName = PublicFuction.CNullToStr(r["DepartmentName"]);
                item.UserId = PublicFuction.CNullToStr(r["UserID"]);
                item.Remark = PublicFuction.CNullToStr(r["Remark"]);
                item.Status = PublicFuction.CNullToInt(r["Status"]);
                // If a DepartmentID repeats, the last row wins.
                items[item.DepartmentId] = item;
            }
            // 上级不在表中的部门作为顶级部门
            foreach (DepartmentItem item in items.Values)
            {
                if (item.ParentId.Length > 0 && !items.ContainsKey(item.ParentId))
                    item.ParentId = "";
                if (!childs.ContainsKey(item.ParentId))
                    childs[item.ParentId] = new List<DepartmentItem>();
                childs[item.ParentId].Add(item);
            }

            HashSet<string> shown = null;
            List<string> ids = new List<string>();
            // For example, scope "'5', '8'" gives ids 5 and 8 once spaces and single quotes are
            // trimmed. An empty scope gives no ids, which leaves shown null and turns off the
            // scope filter.
            foreach (string s in scope.Split(','))
            {
                string id = s.Trim().Trim('\'');
                if (id.Length > 0)
                    ids.Add(id);
            }
            if (ids.Count > 0)
            {
                shown = new HashSet<string>();
                // Each id climbs its parent chain into shown: 5 under 3 under top-level 1 adds 5,
                // 3 and 1. The walk stops at a top-level department, an unknown id, or an id
                // already added, so shared ancestors are visited once.
                foreach (string id in ids)
                    for (string d = id; d.Length > 0 && items.ContainsKey(d) && shown.Add(d); d = items[d].ParentId)
                    {
                    }
            }

            DepartmentItem root = new DepartmentItem();
            // Starting at layer 0 gives top-level departments Layer 1.
            Link(root, childs, shown, status, 0);
            return root;
        }

        /// <summary>
        /// 挂上下级部门；状态不符的部门连同其下级部门不列出
        /// </summary>
        private static void Link(DepartmentItem parent, Dictionary<string, List<DepartmentItem>> childs, HashSet<string> shown, int status, int layer)
        {
            List<DepartmentItem> list = new List<DepartmentItem>();
            List<DepartmentItem> all;
            if (childs.TryGetValue(parent.DepartmentId, out all))
                foreach (DepartmentItem item in all)
                    if ((shown == null || shown.Contains(item.DepartmentId)) && (status < 0 || item.Status == status))
                    {
                        item.Layer = layer + 1;
                        Link(item, childs, shown, status, layer + 1);
                        list.Add(item);
                    }
            parent.Childs = list.ToArray();
        }
    }

    /// <summary>
    /// 当前人员发文部门范围内的在用部门树
    /// </summary>
    public class DepartmentTreeDoc : DepartmentTree
    {
        /// <summary>
        /// The scope string comes from SystemUserPermission.getDocDepartmentsID for the current
        /// user, and only active departments are kept.
        /// </summary>
        public DepartmentTreeDoc()
            : base(Build(1, new SystemUserPermission().getDocDepartmentsID(SystemUsers.UserID.ToString())))
        {
        }
    }

    /// <summary>
    /// 状态为 status 的全部部门的树
    /// </summary>
    public class DepartmentTree1 : DepartmentTree
    {
        /// <summary>
        /// No scope is given, so only the status test applies. A negative status keeps every
        /// department.
        /// </summary>
        public DepartmentTree1(int status)
            : base(Build(status, ""))
        {
        }
    }
}
