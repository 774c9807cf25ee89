using System.Collections.Generic;

namespace WyglClass.House
{
    /// <summary>
    /// 房产树的节点
    /// </summary>
    public class HouseItem
    {
        public long ID;
        public long ParentID;
        public int OrderID;
        public string ResKind = string.Empty;
        public string ResName = string.Empty;

        internal List<HouseItem> List = new List<HouseItem>();

        /// <summary>
        /// 下级节点(按 OrderID、ID)
        /// </summary>
        public HouseItem[] Childs
        {
            get { return List.ToArray(); }
        }
    }
}
