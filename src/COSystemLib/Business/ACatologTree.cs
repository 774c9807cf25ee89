/*
 * Loads every Archives_Catalog row into a flat list ordered by OrderID and then ArchivesId. The
 * list goes to TreeLink.Link together with id, parent-id and child-setter selectors. Whatever Link
 * returns for id 2 becomes the children of the fixed root item.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 档案类别树的一个结点
    /// </summary>
    public class ACatologItem
    {
        public long ArchivesId;
        public long ParentId;
        public string ArchivesName = "";
        public ACatologItem[] Childs = new ACatologItem[0];
    }

    /// <summary>
    /// 档案类别(Archives_Catalog)树：Root 为根类别 2(档案类别)，其下各级类别按 OrderID 排列
    /// </summary>
    public class ACatologTree
    {
        private const long RootId = 2;
        /// <summary>
        /// The root is created in code rather than read from the table, so its name is empty and
        /// its ParentId is 0.
        /// </summary>
        private ACatologItem root = new ACatologItem { ArchivesId = RootId };

        public ACatologTree()
        {
            List<ACatologItem> items = new List<ACatologItem>();
            foreach (DataRow dr in BusinessBase.GetTable("Select ArchivesId,ParentId,ArchivesName From Archives_Catalog Order By OrderID,ArchivesId", null).Rows)
                items.Add(new ACatologItem { ArchivesId = PublicFuction.CNullToInt64(dr["ArchivesId"]), ParentId = PublicFuction.CNullToInt64(dr["ParentId"]), ArchivesName = PublicFuction.CNullToStr(dr["ArchivesName"]) });
            root.Childs = TreeLink.Link(items, i => i.ArchivesId, i => i.ParentId, (i, c) => i.Childs = c, RootId);
        }

        public ACatologItem Root
        {
            get { return root; }
        }
    }
}
