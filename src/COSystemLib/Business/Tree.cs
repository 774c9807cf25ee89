/*
 * Turns a caller-supplied table with ID, FatherID and Name columns into items in row order. The
 * items go to TreeLink.Link with id, parent-id and child-setter selectors, and the result becomes
 * the children of a root built in code.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Business
{
    /// <summary>
    /// 分类树的一个结点
    /// </summary>
    public class Item
    {
        public long ID;
        public long FatherID;
        public string Name = "";
        public Item[] Childs = new Item[0];
    }

    /// <summary>
    /// 由分类表(ID、FatherID、Name，按行的顺序)建的树；FatherID 为 0 或空的分类挂在 Root 下
    /// </summary>
    public class Tree
    {
        private Item root = new Item();

        public Tree(DataTable dt)
        {
            List<Item> items = new List<Item>();
            foreach (DataRow dr in dt.Rows)
                items.Add(new Item { ID = PublicFuction.CNullToInt64(dr["ID"]), FatherID = PublicFuction.CNullToInt64(dr["FatherID"]), Name = PublicFuction.CNullToStr(dr["Name"]) });
            // The root passed to Link is 0L, the same id as the in-code root item.
            root.Childs = TreeLink.Link(items, i => i.ID, i => i.FatherID, (i, c) => i.Childs = c, 0L);
        }

        public Item Root
        {
            get { return root; }
        }
    }
}
