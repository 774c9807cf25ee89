using System.Collections.Generic;
using System.Data;
using COSystemLib.Base;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 物料分类树的一个结点
    /// </summary>
    public class MaterialClassItem
    {
        public int ID;
        public int ParentID;
        public string ClassName = "";
        public MaterialClassItem[] Childs = new MaterialClassItem[0];
    }

    /// <summary>
    /// 物料分类树(Wygl_StoreHouse_MaterialClass)；Root 的 ID 为 0，其下为顶级分类(ParentID 0)
    /// </summary>
    public class MaterialClassTree
    {
        private MaterialClassItem root = new MaterialClassItem();

        public MaterialClassTree()
        {
            DataTable dt = BusinessBase.GetTable("Select ID,ParentID,ClassName From Wygl_StoreHouse_MaterialClass Order By ParentID,ID", null);
            Dictionary<int, List<MaterialClassItem>> childs = new Dictionary<int, List<MaterialClassItem>>();
            foreach (DataRow r in dt.Rows)
            {
                MaterialClassItem item = new MaterialClassItem();
                item.ID = PublicFuction.CNullToInt(r["ID"]);
                item.ParentID = PublicFuction.CNullToInt(r["ParentID"]);
                item.ClassName = PublicFuction.CNullToStr(r["ClassName"]);
                if (!childs.ContainsKey(item.ParentID))
                    childs[item.ParentID] = new List<MaterialClassItem>();
                childs[item.ParentID].Add(item);
            }
            Link(root, childs);
        }

        public MaterialClassItem Root
        {
            get { return root; }
        }

        private static void Link(MaterialClassItem parent, Dictionary<int, List<MaterialClassItem>> childs)
        {
            List<MaterialClassItem> list;
            if (!childs.TryGetValue(parent.ID, out list))
                return;
            foreach (MaterialClassItem item in list)
                Link(item, childs);
            parent.Childs = list.ToArray();
        }
    }
}
