using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 物料分类树的一个结点
    /// </summary>
    public class MaterialClassItem
    {
        public long ID;
        public long ParentID;
        public string ClassName = "";
        public MaterialClassItem[] Childs = new MaterialClassItem[0];
    }

    /// <summary>
    /// 物料分类(Wygl_StoreHouse_MaterialClass)树：ParentID 为 0 的是顶级分类，各级按 OrderID 排列
    /// </summary>
    public class MaterialClassTree
    {
        private MaterialClassItem root = new MaterialClassItem();

        public MaterialClassTree()
        {
            List<MaterialClassItem> items = new List<MaterialClassItem>();
            foreach (DataRow dr in BusinessBase.GetTable("Select ID,ParentID,ClassName From Wygl_StoreHouse_MaterialClass Order By OrderID,ID", null).Rows)
                items.Add(new MaterialClassItem { ID = PublicFuction.CNullToInt64(dr["ID"]), ParentID = PublicFuction.CNullToInt64(dr["ParentID"]), ClassName = PublicFuction.CNullToStr(dr["ClassName"]) });
            root.Childs = TreeLink.Link(items, i => i.ID, i => i.ParentID, (i, c) => i.Childs = c, 0L);
        }

        public MaterialClassItem Root
        {
            get { return root; }
        }
    }
}
