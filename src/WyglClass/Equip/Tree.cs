/*
 * Turns a class table into Item objects and links them into a tree through TreeLink.Link. The tree
 * hangs under a synthetic root that the constructor builds once.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WyglClass.Equip
{
    /// <summary>
    /// 分类树的一个结点
    /// </summary>
    public class Item
    {
        public int ID;
        public int ParentID;
        public int OrderID;
        public string Name = "";
        public string Remark = "";
        /// <summary>
        /// Starts as an empty array, so leaves have no children rather than null.
        /// </summary>
        public Item[] Childs = new Item[0];
    }

    /// <summary>
    /// 由分类表(ID、ParentID、OrderID、Name、Remark，按行的顺序)建的树；ParentID 为 0 或空的分类挂在 Root 下
    /// </summary>
    public class Tree
    {
        /// <summary>
        /// A placeholder with ID 0; only its Childs is filled.
        /// </summary>
        private Item root = new Item();

        public Tree(DataTable dt)
        {
            List<Item> items = new List<Item>();
            foreach (DataRow dr in dt.Rows)
                items.Add(new Item
                {
                    ID = PublicFuction.CNullToInt(dr["ID"]),
                    ParentID = PublicFuction.CNullToInt(dr["ParentID"]),
                    OrderID = PublicFuction.CNullToInt(dr["OrderID"]),
                    Name = PublicFuction.CNullToStr(dr["Name"]),
                    Remark = PublicFuction.CNullToStr(dr["Remark"])
                });
            // Passes the items, the ID and parent selectors, a setter for children and the root
            // key 0, and stores the result as the root's children.
            root.Childs = TreeLink.Link(items, i => i.ID, i => i.ParentID, (i, c) => i.Childs = c, 0);
        }

        public Item Root
        {
            get { return root; }
        }
    }
}
