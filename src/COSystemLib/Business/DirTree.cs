/*
 * Loads every Knowledge_Directory row into a flat list ordered by OrderID and DirID. The list goes
 * to TreeLink.Link with id, parent-id and child-setter selectors, and what Link returns for id 2
 * becomes the children of a root item built in code.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 信息中心目录树的一个结点
    /// </summary>
    public class DirItem
    {
        public long DirId;
        public long ParentId;
        public string DirName = "";
        public DirItem[] Childs = new DirItem[0];
    }

    /// <summary>
    /// 信息中心的目录树(Knowledge_Directory)：Root 为根目录 2(信息中心)，其下各级目录按 OrderID 排列
    /// </summary>
    public class DirTree
    {
        private const long RootId = 2;
        /// <summary>
        /// The root is not read from the table, so its DirName is empty and its ParentId is 0.
        /// </summary>
        private DirItem root = new DirItem { DirId = RootId };

        public DirTree()
        {
            List<DirItem> items = new List<DirItem>();
            foreach (DataRow dr in BusinessBase.GetTable("Select DirID,ParentID,DirName From Knowledge_Directory Order By OrderID,DirID", null).Rows)
                items.Add(new DirItem { DirId = PublicFuction.CNullToInt64(dr["DirID"]), ParentId = PublicFuction.CNullToInt64(dr["ParentID"]), DirName = PublicFuction.CNullToStr(dr["DirName"]) });
            root.Childs = TreeLink.Link(items, i => i.DirId, i => i.ParentId, (i, c) => i.Childs = c, RootId);
        }

        /// <summary>
        /// 查看(View)或编辑(Edit)用的目录树：目录没有各自的权限，两者都是全部目录
        /// </summary>
        public DirTree(string mode) : this()
        {
        }

        public DirItem Root
        {
            get { return root; }
        }
    }
}
